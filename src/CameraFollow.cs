using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera that follows the average position of its points of interest, at a fixed offset.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Vector3 offset;
    [SerializeField] private float followSpeed = 5f;

    private readonly List<Transform> pointsOfInterest = new();

    public static CameraFollow GetDefaultCamera() => FindObjectOfType<CameraFollow>();

    /// <summary>
    /// CameraPointOfInterest registers in both OnEnable and Start, so a point is kept once.
    /// </summary>
    public void AddPOI(Transform poi)
    {
        if (!pointsOfInterest.Contains(poi)) pointsOfInterest.Add(poi);
    }

    public void RemovePOI(Transform poi)
    {
        pointsOfInterest.Remove(poi);
    }

    private void LateUpdate()
    {
        if (pointsOfInterest.Count == 0) return;

        Vector3 centre = Vector3.zero;
        foreach (var poi in pointsOfInterest) centre += poi.position;
        centre /= pointsOfInterest.Count;

        transform.position = Vector3.Lerp(transform.position, centre + offset, followSpeed * Time.deltaTime);
    }
}
