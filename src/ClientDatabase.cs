/*
 * Serializable pairing of a client's domain with its logo sprite.
 */
using UnityEngine;

[System.Serializable]
public class ClientDatabase
{
    public string domain;
    public Sprite logo;
}
