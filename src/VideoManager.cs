/*
 * Fetches a video by target ID, downloading it once into persistentDataPath and reusing the saved
 * file after that.
 */
using System.IO;
using ralriro.belterio.DTOs;
using UnityEngine;

public class VideoManager
{
    private ServerRequestHandler handler = new ServerRequestHandler();
    
    public void GetVideo(string targetID, System.Action<string> onDownloadComplete)
    {
        string savePath = $"{Application.persistentDataPath}/{targetID}.mp4";
        // A cached file returns its path right away without a request; the callback may be null.
        if (File.Exists(savePath))
        {
            onDownloadComplete?.Invoke(savePath);
            return;
        }

        handler.GET(
            ServerControl.QuasavelURL + "/assets/" + targetID + ".mp4",
            null,
            (data) =>
            {
                File.WriteAllBytes(savePath, data);
                onDownloadComplete?.Invoke(savePath);
            });
    }
}
