/// <summary>
/// Contract for HUD panels: report whether open, and open or close them.
/// </summary>
public interface IBaseHUDElement
{
    public abstract bool isOpen { get; }

    public abstract void Open();

    public abstract void Close();

}
