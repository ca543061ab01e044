/*
 * Turns the object about z by a random whole degree from 0 to 359.
 */
#region

using UnityEngine;

#endregion

public class InitRandomDirection : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        float angle = Random.Range(0, 360);
        transform.Rotate(0, 0, angle);
    }
}
