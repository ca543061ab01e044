/*
 * Static 2D vector helpers that give the turn direction between two vectors and rotate a vector by
 * an angle.
 */
using UnityEngine;

namespace Utils 
{
    public class VectorHelp
    {
        //2D向量的叉积
        public static int Sign(Vector2 _a, Vector2 _b)
        {
            // Returns -1 when the cross product a.x*b.y - a.y*b.x is negative (b clockwise of a);
            // parallel vectors give 1.
            if (_a.y * _b.x > _a.x * _b.y)
            {
                return -1;
            }
            return 1;
        }

        // 向量旋转的函数
        public static Vector2 Rotate(Vector2 _a, float _angle)
        {
            // 应用旋转矩阵
            Vector2 r;
            // Angle is in radians; positive values rotate counterclockwise.
            r.x = _a.x * Mathf.Cos(_angle) - _a.y * Mathf.Sin(_angle);
            r.y = _a.x * Mathf.Sin(_angle) + _a.y * Mathf.Cos(_angle);
            return r;
        }
    }
}
