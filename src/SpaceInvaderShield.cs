/*
 * A shield block. Each trigger contact costs one health, and contact with an invader empties it at
 * once. At zero health the object is hidden until ResetShield brings back three health and shows
 * it again.
 */
using UnityEngine;

public class SpaceInvaderShield : MonoBehaviour
{
    public int healthAmount { get; set; } = 3;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<SpaceInvader>()) healthAmount = 0;
        else healthAmount--;

        if (healthAmount <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ResetShield()
    {
        healthAmount = 3;
        this.gameObject.SetActive(true);
    }
}
