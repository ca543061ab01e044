using System;
using System.Collections.Generic;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// The account's saved game (null for a new account) and the level IDs it is subscribed to.
    /// </summary>
    [Serializable]
    public class LoginResponseData
    {
        public GameData json;
        public List<string> subscriptions;
    }
}
