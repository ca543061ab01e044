/*
 * Loads every sprite under Resources/StoryIcons once, when constructed, and looks the sprites up
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconManager
{
    private Dictionary<string, Sprite> iconsDictionary;

    private string path = "StoryIcons/";

    public IconManager()
    {
        Sprite[] allIcons = Resources.LoadAll<Sprite>(path);
        iconsDictionary = new Dictionary<string, Sprite>();

        foreach (Sprite icon in allIcons)
        {
            // Add throws if two sprites in the folder share a name.
            iconsDictionary.Add(icon.name, icon);
        }
    }

    public Sprite GetIcon(string targetID)
    {
        Sprite icon;
        // A missing ID logs an error and returns null; a null ID throws inside TryGetValue.
        if (iconsDictionary.TryGetValue(targetID, out icon))
        {
            return icon;
        }

        Debug.LogError("no icon found for target id " + targetID);
        return null;
    }
}
