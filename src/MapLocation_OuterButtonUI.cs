/*
 * Drives one map marker whose toggle reveals a line and a circular confirm button by animating
 * their fill amounts. Turning the toggle on resets everything and plays the expand animation.
 * Turning it off, or any toggle of the world map, hides both images and zeroes their fill.
 * Clicking the inner button blocks map raycasts, plays the collapse, then loads the target
 * location and restores the map.
 */
using ralriro.belterio.db;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MapLocation_OuterButtonUI : MonoBehaviour {
    [SerializeField]
    private Location targetLocation;
    [SerializeField]
    private SubLocation targetSublocation;

    [SerializeField, Header("References")]
    private Image line;
    [SerializeField]
    private Button innerButton;
    [SerializeField]
    private GameObject text;
    [SerializeField, Header("Animation settings")]
    private float lineExpandTime = 0.2f;
    [SerializeField]
    private float circleFillTime = 0.5f;

    private Image innerButtonImage;
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
        innerButton.onClick.AddListener(OnLocationConfirmed);
        innerButton.enabled = false;
        innerButtonImage = innerButton.GetComponent<Image>();
        // Starts the marker hidden. innerButtonImage must be fetched first because ResetState
        // writes to it.
        OnValueChanged(false);

        WorldMapUI.instance.OnToggle += (bool _) => ResetState(false);
    }

    private void OnValueChanged(bool active)
    {
        ResetState(active);
        StopAllCoroutines();
        if (active)
            StartCoroutine(ExpandCollapse(active));
    }

    private void ResetState(bool active)
    {
        text.gameObject.SetActive(active);
        innerButton.enabled = active;
        innerButtonImage.enabled = active;
        line.enabled = active;
        innerButtonImage.fillAmount = 0;
        line.fillAmount = 0;
    }

    private void OnLocationConfirmed()
    {
        WorldMapUI.instance.GetComponent<GraphicRaycaster>().enabled = false;
        StartCoroutine(ExpandCollapse(false, () =>
        {
            WorldMapUI.instance.LoadScene(targetLocation, targetSublocation);
            text.gameObject.SetActive(false);
            innerButton.enabled = false;
            // Clears the toggle without raising onValueChanged, so OnValueChanged does not run
            // ResetState again.
            toggle.SetIsOnWithoutNotify(false);
            WorldMapUI.instance.GetComponent<GraphicRaycaster>().enabled = true;
        }));
    }

    private IEnumerator ExpandCollapse(bool expand, System.Action OnComplete = null)
    {
        // Each phase runs for its set time, lerping fill from start to target. With lineExpandTime
        // 0.2 at 60 frames per second, the line fills in about 12 frames, and Mathf.Lerp clamps a
        // final ratio above 1 to the target.
        int startFill = expand ? 0 : 1;
        int targetFill = expand ? 1 : 0;
        float t = 0;
        while (t < lineExpandTime)
        {
            t += Time.deltaTime;
            line.fillAmount = Mathf.Lerp(startFill, targetFill, t / lineExpandTime);
            yield return null;
        }
        t = 0;
        while (t < circleFillTime)
        {
            t += Time.deltaTime;
            innerButtonImage.fillAmount = Mathf.Lerp(startFill, targetFill, t / circleFillTime);
            yield return null;
        }
        OnComplete?.Invoke();
    }
}
