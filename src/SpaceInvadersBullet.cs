/*
 * A projectile that moves every frame along the speed and direction given to Init; until Init is
 * called it stays still. On a trigger contact it raises OnBulletHit and destroys itself.
 */
using System;
using UnityEngine;

public class SpaceInvadersBullet : MonoBehaviour
{
    private float speed;
    private Vector3 direction;
    public Action OnBulletHit;

    public enum BulletOwner { Player, Invader }
    public BulletOwner owner;

    private void Update()
    {
        transform.Translate(speed * Time.deltaTime * direction); // Moves object
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Invader bullets pass through invaders and other bullets. So when a player bullet meets
        // an invader bullet, only the player bullet is destroyed.
        if (owner == BulletOwner.Invader
            && (collision.GetComponent<SpaceInvader>() || collision.GetComponent<SpaceInvadersBullet>()))
            return;

        OnBulletHit?.Invoke();
        Destroy(this.gameObject);
    }

    public void Init(float speed, Vector3 direction)
    {
        this.speed = speed;
        this.direction = direction;
    }
}
