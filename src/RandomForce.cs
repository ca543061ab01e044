/*
 * Applies one force at start to a Rigidbody2D (x and y only), a 3D Rigidbody, or both if present.
 * Each axis is drawn uniformly from -ForceMax to +ForceMax.
 */
#region

using UnityEngine;

#endregion

public class RandomForce : MonoBehaviour
{
    public Vector3 ForceMax;

    // Use this for initialization
    private void Start()
    {
        Rigidbody2D _body = GetComponent<Rigidbody2D>();

        if (_body != null)
        {
            _body.AddForce(new Vector2(Random.Range(-ForceMax.x, ForceMax.x),
                Random.Range(-ForceMax.y, ForceMax.y)));
        }

        Rigidbody _body3D = GetComponent<Rigidbody>();

        if (_body3D != null)
        {
            _body3D.AddForce(new Vector3(Random.Range(-ForceMax.x, ForceMax.x),
                Random.Range(-ForceMax.y, ForceMax.y),
                Random.Range(-ForceMax.z, ForceMax.z)));
        }
    }
}
