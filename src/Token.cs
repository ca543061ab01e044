/*
 * ChangeSprite replaces the token's image with the miss sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Token : MonoBehaviour
{
    [SerializeField] private Image tokenImage;
    [SerializeField] private Sprite missSprite;

    public void ChangeSprite()
    {
        tokenImage.sprite = missSprite;
    }
}
