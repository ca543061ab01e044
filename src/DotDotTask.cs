/*
 * Holds the parts of one connect-the-dots picture, and on Awake collects its dot buttons and may
 * stretch its coloured background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

/// <summary>
/// The very high order makes this Awake run after the Awake of scripts with a lower order.
/// </summary>
[DefaultExecutionOrder(1000000)] 
public class dotDotTask : MonoBehaviour
{
      [HideInInspector] public List<dotButton> dots;
      public Image spriteLine, backgroundColored, spriteColored, spriteFill;
      public TextMeshProUGUI wordText;
      public Image wordTextImage;
      public Animator textAnimator;
      public AudioClip wordClip;

      private void Awake()
      {
            // Dots are collected in hierarchy order, and that order becomes their numbering.
            dots = gameObject.GetComponentsInChildren<dotButton>().ToList();

            SetBackgroundAspectRatio();
      }

      void SetBackgroundAspectRatio()
      {
            // On non-wide screens the background gets an aspect fitter that keeps a fixed ratio
            // while covering its parent.
            if(!UIUtilities.instance.isWideScreen)
            {
                  AspectRatioFitter fitter = backgroundColored.gameObject.AddComponent<AspectRatioFitter>();
                  fitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
                  fitter.aspectRatio = 1.775385f;
            }
      }
}
