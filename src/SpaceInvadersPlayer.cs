/*
 * The player cannon. While the game runs, it moves sideways from the Horizontal input axis and is
 * clamped inside the play area. It fires one bullet at a time on Space or left click. Any trigger
 * contact kills it: the body is hidden, the defeat sound plays and the player-death event is
 * raised. ResetPlayer shows the body again and puts it back at its starting position.
 */
using UnityEngine;

public class SpaceInvadersPlayer : MonoBehaviour
{
    [SerializeField]
    private float speed = 10f;

    [SerializeField]
    private float padding = .5f;

    [SerializeField]
    private GameObject body;
    [SerializeField]
    private SpaceInvadersBullet bullet;

    [SerializeField]
    private Camera cam;

    [SerializeField]
    private Transform playArea;

    [SerializeField]
    private AudioClip bulletShoot;

    private float bulletOffset;
    private Vector3 initPos;

    private SpaceInvadersBullet activeBullet;
    private bool hasActiveBullet;

    private void Start()
    {
        // Bullets spawn above the centre by half the height plus 0.4.
        bulletOffset = transform.localScale.y / 2 + .4f;
        initPos = transform.position;
    }

    void Update()
    {
        Move();
        Shoot();
    }

    private void Move()
    {
        if (!MinigamesEventManager.isGameRunning) return;

        Vector3 movement = Input.GetAxis("Horizontal") * speed * Time.deltaTime * Vector3.right;

        transform.Translate(movement);

        ConstrainPosition();
    }

    private void ConstrainPosition()
    {
        var scale = transform.lossyScale;
        Vector3 pos = transform.position;

        var rightBound = SpaceInvadersExtensions.CalculateRigthBound(playArea, scale);

        // Clamps x to the bound minus the player's own width plus padding. For example, a play
        // area 20 wide with width 1 gives a bound of 10.5, and with padding 0.5 the limits are ±9.
        if (transform.position.x < -rightBound.x + (scale.x + padding)) pos.x = -rightBound.x + (scale.x + padding);
        if (transform.position.x > rightBound.x - (scale.x + padding)) pos.x = rightBound.x - (scale.x + padding);

        transform.position = pos;
    }

    private void Shoot()
    {
        if (!MinigamesEventManager.isGameRunning) return;
        
        // Only one player bullet may exist at a time. The flag is cleared only by that bullet's
        // hit callback.
        if (!hasActiveBullet)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) // Space key or left Click
            {
                var pos = transform.position;
                pos.y = transform.position.y + bulletOffset;
                activeBullet = Instantiate(bullet, pos, Quaternion.identity);
                // The bullet speed is fixed at 10 here, separate from the movement speed field.
                activeBullet.Init(speed: 10f, direction: Vector3.up);
                activeBullet.OnBulletHit += () => hasActiveBullet = false;
                MiniGameAudioManager.instance.PlaySFXOnce(bulletShoot);
                hasActiveBullet = true;
            }
        }
    }

    private void OnPlayerKilled()
    {
        body.SetActive(false);
        MiniGameAudioManager.instance.PlaySFXOnce(MiniGameAudioManager.instance.DefeatSound);
        MinigamesEventManager.TriggerPlayerDeath();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any trigger contact, whatever its source, counts as a kill.
        OnPlayerKilled();
    }

    public void ResetPlayer()
    {
        body.SetActive(true);
        transform.position = initPos;
    }
}
