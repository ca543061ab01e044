/*
 * A loading panel tied to location changes. Awake stores a static instance and subscribes to
 * LocationManager: the start of a scene change picks that location's sprite and shows the panel,
 * and completion hides it. OnDestroy clears the instance and both subscriptions. After every fade,
 * if the travel UI reports that space was traveled, it asks the scene's rocket cutscene to play
 * its landing sequence.
 */
using System.Linq;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : ToggleablePanel
{
    [SerializeField] private Sprite defaultSprite;
    [SerializeField] private LoadingImages[] loadingImages;

    [SerializeField] public float customFadeInOutWaitTime = 2f;
    [Space]
    [SerializeField] public string path = "Assets/BelteRio/Art/Sprites/Backgrounds/";

    public static LoadingPanel instance { get; private set; }

    protected override void Awake()
    {
        instance = this;
        base.Awake();
        LocationManager.onSceneChangeComplete += Hide;
        LocationManager.onSceneChangeStart += SetSpriteAndShow;
    }

    protected override void OnFadeCompleted()
    {
        // Runs at the end of every fade, in or out, and looks up the cutscene in the currently
        // loaded scene each time.
        var cutscene = FindObjectOfType<RocketLauncherCutscene>();
        if (GameManager.instance.mainUI.travel.spaceTraveled)
        {
            cutscene.PlayLandSequence();
        }
    }

    private void SetSpriteAndShow(Location newLocation)
    {
        // A location with no entry gives a default struct, whose null image shows the default sprite.
        this.GetComponentInChildren<Image>().sprite = this.loadingImages.FirstOrDefault(x => x.location == newLocation).image ?? defaultSprite;
        // The sprite is set before Show, so the panel appears with the new location's image.
        Show();
    }

    private void OnDestroy()
    {
        instance = null;
        LocationManager.onSceneChangeComplete -= Hide;
        LocationManager.onSceneChangeStart -= SetSpriteAndShow;
    }

    [System.Serializable]
    private struct LoadingImages
    {
        public Location location;
        public Sprite image;
    }
}
