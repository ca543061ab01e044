/*
 * Holds a balloon's number text and its reveal and rain particle systems.
 */
using TMPro;
using UnityEngine;

public class FunWithNumbersBalloon : MonoBehaviour {
    public TextMeshProUGUI txt;
    public ParticleSystem revealPS;
    public ParticleSystem rainPS;
}
