/*
 * Plays Clip once on any 2D or 3D collision, then ignores further hits for Cooldown seconds.
 * mCooling is nonzero while cooling and is cleared by the ResetCooldown coroutine. OnEnable also
 * clears it, because deactivating the object stops a running coroutine before it can reset the
 * value.
 */
#region

using System.Collections;

using UnityEngine;

#endregion

[RequireComponent(typeof(AudioSource))]
public class SoundOnHit : MonoBehaviour
{
    private AudioSource mAudio;

    public float Cooldown = 0.03f;
    private float mCooling;

    public AudioClip Clip;

    // Use this for initialization
    private void Start()
    {
        mAudio = gameObject.GetComponent<AudioSource>();

        if (mAudio == null)
            Debug.LogError("AudioSource component is missing");

        if (Clip == null)
            Debug.LogError("No audio clip selected");
    }

    private IEnumerator ResetCooldown()
    {
        yield return new WaitForSeconds(Cooldown);
        mCooling = 0;
    }

    private void OnEnable()
    {
        mCooling = 0;
    }

    private void OnCollisionEnter2D(Collision2D _col)
    {
        if (mCooling == 0)
        {
            mAudio.PlayOneShot(Clip);
            mCooling = Cooldown;
            StartCoroutine(ResetCooldown());
        }
    }

    private void OnCollisionEnter(Collision _col)
    {
        if (mCooling == 0)
        {
            mAudio.PlayOneShot(Clip);
            mCooling = Cooldown;
            StartCoroutine(ResetCooldown());
        }
    }
}
