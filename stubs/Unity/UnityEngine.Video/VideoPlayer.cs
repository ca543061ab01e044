// Stand-in for UnityEngine.Video.VideoPlayer: no decoding; Play runs for `length` seconds of unscaled simulated time, then stops.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public RenderTexture targetTexture { get; set; }
        /// <summary>Length in seconds; settable here only (no file is read), 0 meaning unknown: such a video plays until stopped.</summary>
        public double length { get; set; }
        public double time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying) Engine.frameUpdate += Step;
            isPlaying = true;
        }

        public void Pause()
        {
            if (isPlaying) Engine.frameUpdate -= Step;
            isPlaying = false;
        }

        public void Stop()
        {
            Pause();
            time = 0;
        }

        // Disabling the component or its object stops playback, as in Unity.
        void Step()
        {
            if (destroyed || !isActiveAndEnabled) { Stop(); return; }
            time += Time.unscaledDeltaTime;
            if (length > 0 && time >= length) Stop();
        }
    }
}
