/*
 * Moves a paddle's Rigidbody2D toward TargetPoint on each physics step and clamps the target into
 * Bounds, a rectangle computed from the assigned Area sprite. Unless IsAI is set, mouse or touch
 * input first refreshes the target; otherwise the target keeps whatever value was last assigned to
 * the public field. Collisions play a sound, may spawn a hit effect, and raise BatHitPuckEvent for
 * colliders tagged Puck.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Utils;

public class Bat : MonoBehaviour
{
    #region CUSTOM EVENTS
    public event EventHandler BatHitPuckEvent;
    #endregion

    #region CACHE COMPONENTS
    #endregion
    #region PARAMETERS
    public Player OwnedBy = Player.None;
    public int HitEffectSpeed;
    public Transform HitEffectPrefab;
    public AudioClip HitEffectSound;
    public Transform Area = null;
    public bool IsAI = false;
    public AirHockeyController Controller;
    public Rect Bounds;

    #endregion
    #region VALUES

    //public values
    public int speed = 8;
    public int MaxSpeed = 120, MinSpeed = 60;

    //local values
    bool touch = false;
    Vector3 pos;
    Vector3 Velocity;
    public Vector3 TargetPoint;

    Rigidbody2D rb2d;
    #endregion

    #region UNITY EVENTS
    private void OnEnable()
    {
        rb2d = GetComponent<Rigidbody2D>();
        if (rb2d == null)
        {
            Debug.LogError("Missing rigidbody2d component");
        }
        TargetPoint = transform.position;
    }
    #endregion
    #region METHODS
    /// <summary>
    /// Shrinks Area's sprite bounds by half this bat's sprite size on each side. For example, an
    /// area spanning x from -4 to 4 with a 100-pixel sprite at 100 pixels per unit gives xMin -3.5
    /// and xMax 3.5. Transform scale is not applied to the sprite size.
    /// </summary>
    public void CalculateBounding()
    {
        Renderer r = Area.gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer s = gameObject.GetComponent<SpriteRenderer>();
        Vector3 realSize = new Vector3(s.sprite.rect.width / s.sprite.pixelsPerUnit, s.sprite.rect.height / s.sprite.pixelsPerUnit, 0);

        Vector3 topRight = r.bounds.max - realSize / 2;
        Vector3 bottomLeft = r.bounds.min + realSize / 2;

        Bounds.xMin = bottomLeft.x;
        Bounds.yMin = bottomLeft.y;

        Bounds.xMax = topRight.x;
        Bounds.yMax = topRight.y;
    }

    void GetPlayerInput()
    {
  
        pos = transform.position;
        // With touch input, the first touch inside Bounds is used; when no touch is inside, the
        // bat targets its own position and stays put.
        if (touch)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                pos = Input.GetTouch(i).position;
                // Screen points have z 0, so z becomes the distance from the camera (10 for a
                // camera at z -10) before conversion; the bat's own z is restored afterwards.
                pos.z = pos.z - Camera.main.transform.position.z;
                pos = Camera.main.ScreenToWorldPoint(pos);
                pos.z = transform.position.z;
                if (Bounds.Contains(pos))
                {
                    break;
                }
            }

            if (!Bounds.Contains(pos))
            {
                pos = transform.position;
            }

        }
        else
        {
            pos = Input.mousePosition;
            pos.z = pos.z - Camera.main.transform.position.z;
            pos = Camera.main.ScreenToWorldPoint(pos);
            pos.z = transform.position.z;
        }

        TargetPoint = pos;      
    }

    void FixedUpdate()
    {
        if (!IsAI)
        {
            GetPlayerInput();
        }

        if (!Bounds.Contains(TargetPoint))
        {
            TargetPoint.x = Mathf.Clamp(TargetPoint.x, Bounds.xMin, Bounds.xMax);
            TargetPoint.y = Mathf.Clamp(TargetPoint.y, Bounds.yMin, Bounds.yMax);
        }

        Vector3 Dir = TargetPoint - transform.position;



        // The current speed is turned toward the target and boosted by speed squared times the
        // step: speed 8 at 0.02 s adds 1.28. The result is clamped to MinSpeed..MaxSpeed and then
        // scaled by distance under one unit, so 60 at 0.5 units becomes 30.
        Vector3 v = rb2d.velocity.magnitude * Dir.normalized;
        v += Dir.normalized * (speed * speed * Time.deltaTime);
        if (v.magnitude > MaxSpeed)
        {
            v = v.normalized * MaxSpeed;
        }
        else if (v.magnitude < MinSpeed)
        {
            v = v.normalized * MinSpeed;
        }
        float mag = Dir.magnitude;
        // A zero distance already yields a zero direction and zero velocity, so that case is
        // skipped.
        if (mag < 1f && mag != 0f)
        {
            v *= mag;
        }

        rb2d.velocity = v;

        rb2d.drag = 4.9f;
    }


    void OnDraw()
    {
        Debug.DrawLine(transform.position, pos);
    }
    #endregion

    private void OnCollisionEnter2D(Collision2D _col)
    {
        MiniGameAudioManager.instance.PlaySFXOnce(HitEffectSound);
        if (HitEffectPrefab != null)
        {
            // The effect spawns at the first contact, is turned from the contact-to-center
            // direction through VectorHelp.Rotate, and is parented to the bat so it follows the
            // bat.
            if (_col.relativeVelocity.magnitude > HitEffectSpeed)
            {
                Vector3 dir = (Vector2)transform.position - _col.contacts[0].point;

                dir.Normalize();
                Transform t = Instantiate(HitEffectPrefab, _col.contacts[0].point, Quaternion.identity);
                t.up = VectorHelp.Rotate(dir, 1.5734266f);
                t.parent = transform;
            }
        }

        if (_col.collider.tag == "Puck")
        {
            if (BatHitPuckEvent != null)
            {
                BatHitPuckEvent(this, EventArgs.Empty);
            }
        }
    }
}
