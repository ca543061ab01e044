/*
 * Removes this component as soon as Start runs, including in the editor.
 */
#region

using UnityEngine;

#endregion

[ExecuteInEditMode]
public class DetachPrefab : MonoBehaviour
{
    private void Start()
    {
        DestroyImmediate(this);
    }
}
