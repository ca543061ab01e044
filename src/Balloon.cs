using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A balloon of Eye in the Sky, on the object of its Animator. It counts in
/// EyeInTheSkyFunctions.idleBalloons from the end of its Hello clip to the end of its Goodbye
/// clip: each clip calls the matching method below as an animation event (in the stand-in, the
/// host or a test calls them).
/// </summary>
public class Balloon : MonoBehaviour
{
    public Transform burstPos;
    /// <summary>The balloon itself; the game switches it off when the balloon pops.</summary>
    public Image sprite;

    public Animator anim { get; private set; }

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>Animation event at the end of Hello: the balloon floats idle.</summary>
    public void OnHelloEnd()
    {
        EyeInTheSkyFunctions.idleBalloons++;
    }

    /// <summary>
    /// Animation event at the end of Goodbye: the balloon has left; a popped one is made whole
    /// again, out of sight, for its next Hello.
    /// </summary>
    public void OnGoodbyeEnd()
    {
        EyeInTheSkyFunctions.idleBalloons--;
        sprite.gameObject.SetActive(true);
    }
}
