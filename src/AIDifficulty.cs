/*
 * Maps each difficulty level to its tuning values. The serialized array is indexed into a
 * dictionary on both Awake and OnEnable, and GetDifficultySetting reads from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 Purpose: Helper class to store the specific settings for the two difficulty variants.
 */

[System.Serializable]
public class DifficultySetting
{
    public DifficultyLevel Difficulty;

    public float WonderWeight = 0.2f;
    public float ChargeSpeed = 0.3f;
    public float ChargeDistance = 2.5f;
    public float MovementSpeed = 8f;
    public float MovementAcceleration = 0.3f;
}

public class AIDifficulty : MonoBehaviour
{
    [SerializeField]
    private DifficultySetting[] DifficultySettings;

    private Dictionary<DifficultyLevel, DifficultySetting> SettingsLookup;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        SettingsLookup = new Dictionary<DifficultyLevel, DifficultySetting>();

        // Init builds a fresh dictionary on each call, so running it twice is harmless, but two
        // array entries with the same Difficulty make Add throw.
        for (int i = 0; i < DifficultySettings.Length; i++)
        {
            SettingsLookup.Add(DifficultySettings[i].Difficulty, DifficultySettings[i]);
        }
    }

    private void OnEnable()
    {
        Init();
    }

    public DifficultySetting GetDifficultySetting(DifficultyLevel _level)
    {
        if (SettingsLookup.ContainsKey(_level))
        {
            return SettingsLookup[_level];
        }

        // A level with no entry in the array yields null, so callers must check the result.
        return null;
    }
}
