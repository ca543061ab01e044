using System;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// Body of POST /signin; the user name is an e-mail address.
    /// </summary>
    [Serializable]
    public class LoginData : IDTO
    {
        public string username;
        public string password;

        public LoginData(string username, string password)
        {
            this.username = username;
            this.password = password;
        }
    }
}
