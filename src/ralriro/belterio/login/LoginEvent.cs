namespace ralriro.belterio.login
{
    /// <summary>
    /// Event called when a login attempt is made.
    /// </summary>
    public delegate void LoginEvent(string username, string password, bool rememberMe, bool resetProgress,
        bool useCachedLogin);
}
