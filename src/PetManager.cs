using System.Collections.Generic;
using ralriro.belterio.characters.other;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using UnityEngine;

/// <summary>
/// Keeps the player's pet: the prefab named after the saved currentPetId, spawned once the world is set up and
/// again through SpawnPet when another pet is bought.
/// </summary>
public class PetManager : Singleton<PetManager>
{
    [SerializeField] private List<Pet> petPrefabs;

    private Pet pet;

    protected override void Awake()
    {
        base.Awake();
        LocationManager.OnInitialized += SpawnPet;
    }

    private void OnDestroy() => LocationManager.OnInitialized -= SpawnPet;

    /// <summary>
    /// Replaces the pet with the one for currentPetId; an empty or unknown ID leaves no pet.
    /// </summary>
    public void SpawnPet()
    {
        if (pet) Destroy(pet.gameObject);
        var prefab = petPrefabs.Find(p => p.name == SaveLoadManager.data.characterData.inventoryData.currentPetId);
        pet = prefab ? Instantiate(prefab) : null;
        if (pet) pet.Initialize(PlayerController.instance);
    }

    public void WarpPet(Vector3 position)
    {
        if (pet) pet.Warp(position);
    }
}
