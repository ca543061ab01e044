/*
 * Bobs a collectible's canvas up and down, and offers public pickup actions: a sound, spawning an
 * object at its position, and deactivation.
 */
using System;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using UnityEngine;


public class CollectibleAnimation : MonoBehaviour
{
    [SerializeField] float upAmount;
    [SerializeField] float speed;
    [SerializeField] GameObject canvas;

    [SerializeField] GameObject SpawnOnCollect;

    float t;
    Vector3 originalPosition;

    private void Start()
    {
        originalPosition =  canvas.transform.position;
        // A random start phase keeps nearby collectibles from bobbing in step.
        t += UnityEngine.Random.Range(0f,1f);
    }
    void Update()
    {
        t += speed * Time.deltaTime;
        // PingPong folds t into the range 0 to upAmount; with upAmount 0.5, a t of 0.7 gives 0.3.
        Vector3 yOffset = Vector3.up * (Mathf.PingPong(t, upAmount));

        canvas.transform.position = originalPosition + yOffset;
    }

    public void PlayCollectSound()
    {
        SoundManager.instance.PlaySound(SoundType.PickUp);
    }

    public void SpawnPlusOne()
    {
        var go = GameObject.Instantiate(SpawnOnCollect);
        go.transform.position = this.transform.position;

    }

    public void DespawnOnCollect()
    {
        this.gameObject.SetActive(false);
    }
}
