using UnityEngine;

namespace Utils 
{
    public static class ExtensionMethods
    {
        //2D cross product，the return value is the area of parallelogram, which can also be used to judge the rotation direction
        public static float CrossProduct(this Vector2 _a, Vector2 _b)
        {
            // Positive when _b lies counterclockwise of _a, negative when clockwise, zero when the
            // two are parallel.
            return _a.x * _b.y - _a.y * _b.x;
        }

        //Projection of vector b on vector a
        public static Vector2 Projection(this Vector2 _a, Vector2 _b)
        {
            // A zero-length _a normalizes to the zero vector, so the result is then zero.
            Vector2 unitVector = _a.normalized;
            return Vector2.Dot(unitVector, _b) * unitVector;
        }

        //获得向量之前两点之间的距离
        public static float DistanceTo(this Vector2 _a, Vector2 _b)
        {
            return (_b - _a).magnitude;
        }

        public static void ResetTransformation(this Transform trans)
        {
            trans.position = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
