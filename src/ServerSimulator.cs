/*
 * Exposes the character's token count from the save data as a static property.
 */
using UnityEngine;

public class ServerSimulator : MonoBehaviour
{
    public static int tokenAmount {
        get => SaveLoadManager.data.characterData.TokenAmount;
        set => SaveLoadManager.data.characterData.TokenAmount = value;
    }
}
