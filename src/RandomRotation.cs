/*
 * Rotates the object about z by a random whole degree, 0 to 359, once at start.
 */
#region

using UnityEngine;

#endregion

public class RandomRotation : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        gameObject.transform.Rotate(0, 0, Random.Range(0, 360));
    }
}
