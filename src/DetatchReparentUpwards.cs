/*
 * At start, moves the object up one level to its grandparent.
 */
#region

using UnityEngine;

#endregion

internal class DetatchReparentUpwards : MonoBehaviour
{
    public void Start()
    {
        transform.parent = transform.parent.parent;
    }
}
