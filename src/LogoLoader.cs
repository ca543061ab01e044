/*
 * On Start, sets the image to the client logo matching the server's scripting symbol, and leaves
 * the sprite as it is when no symbol is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LogoLoader : MonoBehaviour
{
    [SerializeField]
    private Image logoIMG;

    private void Start()
    {
        LoadLogo();
    }

    private void LoadLogo()
    {
        if (!string.IsNullOrEmpty(ServerControl.ClientScriptingSymbol))
        {
            logoIMG.sprite = ClientsManager.GetLogoByScriptingSymbol(ServerControl.ClientScriptingSymbol);
        }
    }
}
