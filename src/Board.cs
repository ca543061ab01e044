using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Word Ride signboard: the word's picture and its text; the correct-answer particles burst
/// at pos.
/// </summary>
public class Board : MonoBehaviour
{
    public Transform pos;
    public Image img;
    public TextMeshProUGUI txt;
}
