using System;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// Error body of a failed request, e.g. {"name":"Unauthorized","message":"..."}.
    /// </summary>
    [Serializable]
    public class ErrorResponse
    {
        public string name;
        public string message;
    }
}
