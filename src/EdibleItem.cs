using UnityEngine;

/// <summary>
/// Food: buying it shows an eating or thank-you popup.
/// </summary>
[CreateAssetMenu(fileName = "EdibleItem", menuName = "ScriptableObjects/Shop/EdibleItem")]
public class EdibleItem : ShopItem { }
