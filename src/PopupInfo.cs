/// <summary>
/// Title and message of a popup, edited inline on missions, tasks and areas; an empty Title means no popup.
/// </summary>
[System.Serializable]
public class PopupInfo
{
    public string Title;
    public string Message;
}
