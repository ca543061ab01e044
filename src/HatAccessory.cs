using UnityEngine;

/// <summary>
/// Empty component with no state.
/// </summary>
public class HatAccessory : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
