/*
 * Asset holding a list of client entries, each pairing name, package, scripting symbol and URL
 * strings with a logo sprite; it can be created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClientsListSO", menuName = "ScriptableObjects/ClientsListSO", order = 1)]
public class ClientsListSO : ScriptableObject
{
    public List<ClientData> clients = new List<ClientData>();
}


[System.Serializable]
public class ClientData
{
    public string name;
    public string companyName;
    public string productName;
    public string packageName;
    public string scriptingSymbol;
    public string url;
    public Sprite logo;

}
