/*
 * Makes the object a root object at start by clearing its parent.
 */
#region

using UnityEngine;

#endregion

public class Detach : MonoBehaviour
{
    private void Start()
    {
        transform.parent = null;
    }
}
