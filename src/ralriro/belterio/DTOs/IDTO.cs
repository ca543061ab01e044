namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// Marks a request body sent to the server; Extensions.ToJson/ToBytes serialize it with JsonUtility.
    /// </summary>
    public interface IDTO { }
}
