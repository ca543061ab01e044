/*
 * Gives static access to one interaction prompt: Awake stores the instance, Show sets its text and
 * reveals the panel, and Hide conceals it.
 */
using TMPro;
using UnityEngine;

public class InteractPanelUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private GameObject panel;
    private static InteractPanelUI instance;
    private void Awake()
    {
        instance = this;
    }

    public static void Show(string Text)
    {
        instance.text.text = Text;
        instance.panel.SetActive(true);
    }

    public static void Hide()
    {
        instance.panel.SetActive(false);
    }
}
