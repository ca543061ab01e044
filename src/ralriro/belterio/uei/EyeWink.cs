using System.Collections;
using UnityEngine;

namespace ralriro.belterio.uei
{
    /// <summary>
    /// Makes the avatar blink by briefly putting the closed-eyes face on the face renderer.
    /// </summary>
    public class EyeWink : MonoBehaviour
    {
        [SerializeField] private Renderer face;
        [SerializeField] private float minInterval = 2f;
        [SerializeField] private float maxInterval = 5f;
        [SerializeField] private float blinkDuration = 0.15f;

        private Texture openEyes;
        private Texture closedEyes;

        /// <summary>
        /// Called on every redraw of the avatar with the faces of the current look.
        /// </summary>
        public void UpdateSprites(Texture openEyesFace, Texture closedEyesFace)
        {
            openEyes = openEyesFace;
            closedEyes = closedEyesFace;
        }

        private void OnEnable()
        {
            StartCoroutine(Blink());
        }

        private IEnumerator Blink()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
                // Nothing to swap before the first redraw.
                if (!closedEyes) continue;

                face.material.mainTexture = closedEyes;
                yield return new WaitForSeconds(blinkDuration);
                face.material.mainTexture = openEyes;
            }
        }
    }
}
