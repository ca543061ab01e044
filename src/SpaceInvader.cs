/*
 * Controls a single enemy in the space invaders minigame: it fires downward missiles and dies when
 * a player bullet enters its trigger. Death is routed through a static event that every invader
 * listens to. Each invader checks whether it is the target before hiding itself and playing an
 * explosion and a sound.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SpaceInvader : MonoBehaviour
{
    [SerializeField] SpriteRenderer sprite;
    [SerializeField] BoxCollider2D col2D;
    [SerializeField] SpriteRenderer explosion;
    [SerializeField] SpaceInvadersBullet missile;

    [SerializeField] float missileSpeed = 2f;

    /// <summary>
    /// Tied to the sprite's visibility, so a killed invader reports itself inactive.
    /// </summary>
    public bool isActive => sprite.enabled;

    private void Start()
    {
        MinigamesEventManager.OnInvaderDeath += OnKilled;

    }

    public void Init(Sprite spr)
    {
        sprite.sprite = spr;
    }

    /// <summary>
    /// Collider and sprite switch together, so a hidden invader cannot be hit again.
    /// </summary>
    public void ToggleInvader(bool isActive)
    {
        this.col2D.enabled = isActive;
        this.sprite.enabled = isActive;
        
    }

    public void Attack()
    {
        SpaceInvadersBullet bullet = Instantiate(missile, transform.position, Quaternion.identity);
        bullet.Init(missileSpeed, Vector3.down);
    }

    private void OnKilled(SpaceInvader invader)
    {

        // Every invader receives every death event; only the invader named in it reacts.
        if (invader != this) return;

        ToggleInvader(false);
        PlayDeathAnim(transform.position);

        MiniGameAudioManager.instance.PlaySFXOnce(
            MiniGameAudioManager.instance.playerGoalSound);
    }

    public void PlayDeathAnim(Vector3 position)
    {
        StartCoroutine(DeathAnim());
    }

    /// <summary>
    /// Four steps of 0.2 s, each scaling almost instantly to 1, 1.5, 2 and back to 1, for about 0.8
    /// s in total.
    /// </summary>
    IEnumerator DeathAnim()
    {
        explosion.enabled = true;

        explosion.transform.DOScale(1, .01f);
        yield return new WaitForSeconds(.2f);

        explosion.transform.DOScale(1.5f, .01f);
        yield return new WaitForSeconds(.2f);

        explosion.transform.DOScale(2f, .01f);
        yield return new WaitForSeconds(.2f);

        explosion.transform.DOScale(1, .01f);
        yield return new WaitForSeconds(.2f);

        explosion.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        SpaceInvadersBullet bullet = collision.GetComponent<SpaceInvadersBullet>();
        
        // Bullets with any other owner have no effect here.
        if(bullet != null && bullet.owner == SpaceInvadersBullet.BulletOwner.Player)
        {
            MinigamesEventManager.TriggerInvaderDeath(this);
        }
    }
}
