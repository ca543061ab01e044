using System;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// Answer of POST /signin and GET /data.
    /// </summary>
    [Serializable]
    public class LoginResponse
    {
        public string access_token;
        public bool devMode;
        public LoginResponseData data;
    }
}
