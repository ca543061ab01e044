#region

using UnityEngine;

#endregion

public class DestroyThisTimed : MonoBehaviour
{
    public float Time;

    // Use this for initialization
    private void Start()
    {
        // Time is a delay in seconds here. The field hides UnityEngine.Time inside this class.
        Destroy(gameObject, Time);
    }
}
