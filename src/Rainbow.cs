/*
 * Plays a timed rainbow on this object's Animator, with a sound and a star shown from spawn until
 * shortly after despawn starts, and offers two calls that each start a cloud-dust and effect
 * particle pair.
 */
using System.Collections;
using UnityEngine;

public class Rainbow : MonoBehaviour {
    [SerializeField] private ParticleSystem ConfettiRain;
    [SerializeField] private ParticleSystem Magic;
    [SerializeField] private ParticleSystem CloudDustLeft;
    [SerializeField] private ParticleSystem CloudDustRight;

    [SerializeField] private AudioClip clip;
    [SerializeField] private GameObject star;
    private Animator anim;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    public void SpawnRainbow(float t) {
        // Each call starts its own coroutine, so overlapping calls each hide the star when they
        // finish.
        StartCoroutine(PlayRainbowAnimation(t));
    }

    private IEnumerator PlayRainbowAnimation(float t) {
        AudioManager.instance.PlaySFXClip(clip);
        star.SetActive(true);
        anim.Play("Spawn Rainbow");
        yield return new WaitForSeconds(t);
        anim.Play("Despawn Rainbow");
        // This delay gives the despawn animation time to play before the star is hidden.
        yield return new WaitForSeconds(0.3f);
        star.SetActive(false);
    }

    public void SpawnConfettiRain() {
        CloudDustLeft.Play();
        ConfettiRain.Play();
    }

    public void SpawnMagic() {
        CloudDustRight.Play();
        Magic.Play();
    }
}
