/*
 * Registers this object's transform as a point of interest with a CameraFollow (the default camera
 * when none is assigned), adding it on enable and start and removing it on disable.
 */
using UnityEngine;

public class CameraPointOfInterest : MonoBehaviour
{
    public CameraFollow Cam;

    Transform trans;

    /// <summary>
    /// Caches the transform here because Unity runs OnEnable before Start, and OnEnable passes it
    /// to AddPOI.
    /// </summary>
    private void Awake()
    {
        trans = transform;
    }

    public void SetFollowCamera(CameraFollow _cam)
    {
        Cam = _cam;
    }

    void Start()
    {
        trans = transform;
        if (Cam == null)
        {
            GetDefaultCamera();
        }
        if (Cam)
        {
            Cam.AddPOI(trans);
        }
    }

    void GetDefaultCamera()
    {
        Cam = CameraFollow.GetDefaultCamera();
    }

    private void OnEnable()
    {
        if (Cam == null)
        {
            GetDefaultCamera();
        }

        if (Cam)
        {
            Cam.AddPOI(trans);
        }
    }
    
    private void OnDisable()
    {
        if (Cam == null)
        {
            GetDefaultCamera();
        }
        if (Cam)
        {
            Cam.RemovePOI(trans);
        }
    }
}
