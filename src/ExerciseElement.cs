/*
 * Asset pairing a sprite with its letter clip, created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class ExerciseElement : ScriptableObject
{
    public Sprite sprite;
    public AudioClip letterClip;
}
