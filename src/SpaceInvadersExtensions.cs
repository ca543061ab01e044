/*
 * Gives a rightward bound equal to half the screen's x scale plus half the object's x scale.
 */
using UnityEngine;

public static class SpaceInvadersExtensions
{
    public static Vector3 CalculateRigthBound(Transform screen, Vector3 objScale)
    {
        return Vector3.right * (screen.localScale.x / 2 + objScale.x / 2);
    }
}
