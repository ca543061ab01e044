/*
 * Holds a single sprite in a public, inspector-settable field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageIcon : MonoBehaviour
{
    public Sprite spriteIcon;
}
