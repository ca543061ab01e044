using System;
using ralriro.belterio.managers;
using UnityEngine;

/// <summary>
/// Turns the signal "unlock:&lt;Feature&gt;" into the saved key "is&lt;Feature&gt;Unlocked" (as JetpackUI does for
/// "unlock:Jetpack"), stored before OnFeatureUnlock is raised, since listeners read it from save data.
/// </summary>
public class FeatureUnlock : Singleton<FeatureUnlock>
{
    private const string UnlockPrefix = "unlock:";

    public event Action OnFeatureUnlock;

    protected override void Awake()
    {
        base.Awake();
        SignalControl.GameSignal.AddListener(OnSignal);
    }

    private void OnDestroy() => SignalControl.GameSignal.RemoveListener(OnSignal);

    public bool IsFeatureUnlocked(string key) => SaveLoadManager.data.ContainsKey(key);

    private void OnSignal(string signal)
    {
        if (!signal.StartsWith(UnlockPrefix)) return;

        var keys = SaveLoadManager.data.characterData.Keys;
        var key = "is" + signal.Substring(UnlockPrefix.Length) + "Unlocked";
        if (!keys.Contains(key)) keys.Add(key);
        OnFeatureUnlock?.Invoke();
    }
}
