using UnityEngine;

/// <summary>
/// Base of the HUD panels (shop, console, map, options, mission log, ...); MainUI.CloseAll closes every open one.
/// </summary>
public abstract class BaseHUDElement : MonoBehaviour, IBaseHUDElement
{
    public abstract bool isOpen { get; }

    public abstract void Open();

    public abstract void Close();
}
