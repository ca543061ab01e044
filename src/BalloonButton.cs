using TMPro;
using UnityEngine.UI;

/// <summary>
/// A balloon of the Up and Away games. The games match it by the name of its letter object. In
/// Up and Away Unit 2 the word is a sprite in an Image on that same object and wordImg shows the
/// word's picture; the letter games leave wordImg empty.
/// </summary>
public class BalloonButton : CustomButton
{
    public TextMeshProUGUI letter;
    public Image wordImg;
}
