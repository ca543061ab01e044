using UnityEngine;

/// <summary>
/// Tab of the avatar customiser: shows its page while selected and tells AvatarUI when selected.
/// </summary>
public class AvatarTabUI : TabUI
{
    [SerializeField] private GameObject page;

    protected override void OnToggle(bool isOn)
    {
        page.SetActive(isOn);
        if (isOn) AvatarUI.instance.SelectTab();
    }
}
