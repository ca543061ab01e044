/*
 * Plays an exercise video in a panel. Open asks the video manager for the file and starts a
 * coroutine that fades in every child graphic, then the video image. The coroutine then plays the
 * video and enables close when playback ends. Start and completion signals with the video ID go
 * out through SignalControl, and closing resumes the music.
 */
using System.Collections;
using System.Linq;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private Button close;

    [SerializeField] private GameObject videoPanel;
    [SerializeField] private RawImage videoImage;

    private VideoPlayer videoPlayer;
    private string videoID;
    
    public  bool    isOpen => videoPanel.activeInHierarchy;

    bool waiting;
    
    // Lerp Values
    private Graphic[] graphics;
    private float[]   alphas;

    void Awake()
    {
        close.onClick.AddListener(Close);
        videoPlayer = videoPanel.GetComponent<VideoPlayer>();
        videoImage.color = Color.white;

        graphics = GetComponentsInChildren<Graphic>(true);
        // Each child graphic's designed alpha is stored by index, so the fade can scale it up from
        // 0.
        alphas   = graphics.Select(x => x.color.a).ToArray();

        close.interactable = false;
    }

    // Called inside inspector editor
    public void DebugCloseButton()
    {
        close.interactable = true;
        Debug.LogWarning("DEBUG: Toggled Close button ON");
    }

    public void Open(string videoID, bool enableCloseButton)
    {
        // This stops any earlier fade or playback wait, so only one sequence drives the panel.
        StopAllCoroutines();
        waiting = true;
        GameManager.instance.videoManager.GetVideo(videoID, (string filePath) =>
        {
            SignalControl.GameSignal.Dispatch("exercise_started:"+videoID);
            waiting = false;
            videoPlayer.url = filePath;
        });
        StartCoroutine(InitiatePlayVideo(videoID, enableCloseButton));
    }

    public void Close()
    {
        videoPanel.SetActive(false);
        videoPlayer.targetTexture.Release();
        videoPlayer.enabled = false;
        SoundManager.instance.PlayMusic(SoundType.Music);
        SignalControl.GameSignal.Dispatch("exercise_completed:"+this.videoID);
    }

    IEnumerator InitiatePlayVideo(string videoID, bool enableCloseButton)
    {
        label.text = videoID;
        this.videoID = videoID;

        videoPanel.SetActive(true);
        videoPlayer.enabled = false;
        SoundManager.instance.StopMusic();

        if (enableCloseButton)
        {
            close.interactable = true;
        }
        else
        {
            close.interactable = false;
        }

        // Fade in
        float w = 0;

        while (w != 1)
        {
            if (waiting)
            {
                // While waiting, w eases toward 0.9 and never reaches it, so the loop cannot end
                // before the file arrives. At 60 fps, each frame closes about 0.33% of the gap.
                w = Mathf.Lerp(w, 0.9f, 0.2f * Time.deltaTime);
            }
            else
            {
                // Once the file is ready, w climbs at one unit per second to exactly 1, which ends
                // the loop; from 0.5 it takes half a second.
                w = Mathf.MoveTowards(w, 1, Time.deltaTime);
            }

            for (int i = 0; i < graphics.Length; i++)
            {
                Color tempColor = graphics[i].color;
                tempColor.a = Mathf.Lerp(0, alphas[i], w);
                graphics[i].color = tempColor;
            }

            yield return null;
        }

        videoImage.color = Color.white;
        videoPlayer.enabled = true;
        videoPlayer.Play();

        w = 0;

        while (w != 1)
        {
            // Fades the video image in over half a second.
            w = Mathf.MoveTowards(w, 1, 2 * Time.deltaTime);
            videoImage.color = Color.Lerp(Color.clear, Color.white, w);

            yield return null;
        }

        // This first waits until the player reports a length and is playing, so the next loop
        // cannot end before playback starts.
        while (videoPlayer.length == 0 || !videoPlayer.isPlaying)
            yield return null;
        
        while (videoPlayer.isPlaying)
            yield return null;
        
        close.interactable = true;
    }
}
