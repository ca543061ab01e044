/*
 * Passes URLs to the platform's opener; Dismiss does nothing.
 */
using UnityEngine;

public static class UrlHandler
{
    public static void OpenURL(string url)
    {
        // Open URL in Platform
        Application.OpenURL(url);
    }

    public static void Dismiss()
    {
    }  
}
