using UnityEngine;

/// <summary>
/// Looks up the client (branding and server URL) the build is made for, by its scripting symbol, in
/// Resources/ClientsListSO.
/// </summary>
public static class ClientsManager
{
    private static ClientsListSO clientsList;

    private static ClientsListSO ClientsList => clientsList ??= Resources.Load<ClientsListSO>("ClientsListSO");

    public static string GetUrlByScriptingSymbol(string symbol) => GetClient(symbol)?.url;

    public static Sprite GetLogoByScriptingSymbol(string symbol) => GetClient(symbol)?.logo;

    private static ClientData GetClient(string symbol) => ClientsList.clients.Find(client => client.scriptingSymbol == symbol);
}
