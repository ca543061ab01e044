/*
 * Button that, when a star is given, tilts the star to -7 degrees, then to +7, then back to zero
 * every 5 to 10 seconds, for as long as the coroutine runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropObject : CustomButton
{
    public GameObject correctImage;
    public GameObject star;
    private void Start()
    {
        
        if(star!=null)
            StartCoroutine(PlayStarTwinkleAnim());
    }
    IEnumerator PlayStarTwinkleAnim()
    {
        if(star==null)
            yield return null;

        Vector3 firstTilt = new Vector3(0,0,-7);
        Vector3 secondTilt = new Vector3(0,0,7);

        while (true)
        {
                float delay = Random.Range(5f, 10f);

                yield return new WaitForSeconds(delay);

                // Each tween starts the next when it completes, so one twinkle takes 0.2 + 0.2 +
                // 0.3 = 0.7 s.
                star.transform.DORotate(firstTilt, 0.2f).OnComplete(() =>
                {
                    star.transform.DORotate(secondTilt, 0.2f).OnComplete(() =>
                    {
                        star.transform.DORotate(Vector3.zero, 0.3f);

                    });

                });

                // The next random wait begins 0.2 s after the twinkle starts, while the twinkle is
                // still playing.
                yield return new WaitForSeconds(0.2f);
        }

    }
}
