#region

using UnityEngine;

#endregion

public class SimpleRotate : MonoBehaviour
{
    public Vector3 rotation = new Vector3(0, 0, 0.02f);

    // Update is called once per frame
    private void Update()
    {
        // Fixed degrees per frame, so the spin speed follows the frame rate.
        gameObject.transform.Rotate(rotation);
    }
}
