/*
 * In Awake, collects the direct children of this object, in hierarchy order, into transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class Task : MonoBehaviour
{
    [HideInInspector] public List<Transform> transforms;
    public string question;
    public AudioClip instructionsClip;
    private void Awake()
    {
        for(int i=0;i<transform.childCount;i++)
        {
            transforms.Add(transform.GetChild(i));
        }
    }
}
