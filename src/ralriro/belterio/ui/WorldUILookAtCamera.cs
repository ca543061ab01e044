/*
 * Each LateUpdate, points this object's forward axis at the player camera, after Update-driven
 * movement has run.
 */
using ralriro.belterio.player;
using UnityEngine;

namespace ralriro.belterio.ui {
    
    public class WorldUILookAtCamera : MonoBehaviour
    {
        Transform cam => PlayerCamera.instance.transform;

        void LateUpdate()
        {
            if(cam != null) transform.LookAt(cam.transform);
        }
    }
}
