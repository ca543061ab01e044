/*
 * A loading panel with fill bars. Once it has fully faded in, it eases its images toward 0.9 until
 * other code sets isCompleted. It then fills them to 1 and hides. When the fade-out finishes, it
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ExerciseLoadingPanel : ToggleablePanel
{
    [SerializeField] private List<Image> fillImages;

    public bool isCompleted = false;

    protected override void OnFadeCompleted()
    {
        if (this.IsFullyVisible)
        {
            StartCoroutine(this.StartFillingImages());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private IEnumerator StartFillingImages()
    {
        while (!this.isCompleted)
        {
            // Lerping by 0.2*deltaTime per frame moves each fill toward 0.9 without ever quite
            // reaching it.
            this.fillImages.ForEach(x => x.fillAmount = Mathf.Lerp(x.fillAmount, 0.9f, 0.2f * Time.deltaTime));
            yield return null;
        }

        // All images restart from the first image's fill. For example, 0.6 sets t to 0.6, so every
        // bar is full after about 0.4 seconds.
        var t = Mathf.InverseLerp(0f, 1f, this.fillImages[0].fillAmount);

        while (t < 1f)
        {
            t += Time.deltaTime;
            this.fillImages.ForEach(x => x.fillAmount = Mathf.Lerp(0f, 1f, t));
            yield return null;
        }

        Hide();
    }
}
