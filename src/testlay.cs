/*
 * Every frame, places the listed objects along x, spacing units apart from the origin; for
 * example, 0, 2 and 4 with spacing 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class testlay : MonoBehaviour
{
    [SerializeField]
    private int spacing = 2;
    [SerializeField]
    private List<GameObject> objects;

    private void Update()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].transform.position = Vector3.right * spacing * i;
        }
    }
}
