/*
 * On each physics step, turns the puck's trail emission on only while its speed exceeds
 * TrailSpeed. Every collision plays HitSound and, when the relative speed exceeds HitEffectSpeed,
 * spawns a hit effect at the first contact, parented to the puck.
 */
using UnityEngine;

public class Puck : MonoBehaviour
{

    #region EDITOR
    public float TrailSpeed = 4f;
    public float HitEffectSpeed = 5f;
    public Transform HitEffectPrefab;
    public AudioClip HitSound;
    public ParticleSystem Trail;
    public Rigidbody2D rb2d;
    #endregion

    #region UNITY EVENTS

    private void OnEnable()
    {
        // Replaces any rb2d assigned in the inspector with the attached component.
        rb2d = GetComponent<Rigidbody2D>();
        if (rb2d == null)
        {
            Debug.LogError("Missing rigidbody2d component");
        }
    }

    private void FixedUpdate()
    {
        if (Trail == null)
            return;

        if (rb2d.velocity.magnitude > TrailSpeed)
            Trail.enableEmission = true;
        else
            Trail.enableEmission = false;
    }

    private void OnCollisionEnter2D(Collision2D _col)
    {
        MiniGameAudioManager.instance.PlaySFXOnce(HitSound);
        if (HitEffectPrefab != null)
        {            
            if (_col.relativeVelocity.magnitude > HitEffectSpeed)
            {
                Vector3 dir = (Vector2)transform.position - _col.contacts[0].point;

                dir.Normalize();
                Transform t = Instantiate(HitEffectPrefab, _col.contacts[0].point, Quaternion.identity, transform);
                t.up = Utils.VectorHelp.Rotate(dir, 1.5734266f);
            }
        }
    }
    #endregion
}
