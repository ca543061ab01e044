/*
 * Makes an interactable desk act as a shop entrance that opens the shop UI and moves the camera to
 * a fixed viewpoint. Interact records the camera pose, animates to the desk's camera point and
 * hides the Character layer. Closing the UI triggers ResetCamera, which animates back to the
 * recorded pose, restores all layers and unsubscribes itself. The player camera component stays
 * disabled from the start of the opening animation until the end of the closing one.
 */
using System.Collections;
using UnityEngine;
using ralriro.belterio.interactions;
using ralriro.belterio.player;
using ralriro.belterio.managers;

public class ShopDesk : InteractibleObject
{
	[SerializeField] Shop shop;
	[SerializeField] private Transform cameraPosition;
	[SerializeField] private AnimationCurve animationCurve;
	[SerializeField] private float lerpDuration = .8f;

    Vector3 lastCameraPos;
    Quaternion lastCameraRot;

    Transform camTransform => PlayerCamera.instance.transform;

	public override bool CanInteract => canInteract && enabled;

    public override string InteractMessage => shop != null ? shop.shopName : "shop";

	public override void Interact()
	{
		ShopUI.instance.Open(shop);
		// Subscribed on each interaction and removed in ResetCamera, so each close restores the
		// camera once.
		ShopUI.instance.OnClose += ResetCamera;

		ChangeCameraOnInteract();
	}

    public void ChangeCameraOnInteract()
    {
        lastCameraPos = camTransform.position;
        lastCameraRot = camTransform.rotation;

        StartCoroutine(CameraLerp(true, 
            camTransform.position, cameraPosition.position, 
            camTransform.rotation, cameraPosition.rotation));

        // The bitwise complement of the Character mask keeps every other layer visible.
        PlayerCamera.instance.GetComponent<Camera>().cullingMask = ~LayerMask.GetMask("Character");
    }

    private void ResetCamera()
    {
		StartCoroutine(CameraLerp(false, 
            camTransform.position, lastCameraPos, 
            camTransform.rotation, lastCameraRot));

        // -1 sets all bits, so every layer renders again.
        PlayerCamera.instance.GetComponent<Camera>().cullingMask = -1;

		ShopUI.instance.OnClose -= ResetCamera;
    }

    private IEnumerator CameraLerp(bool isOpening,
        Vector3 startPos, Vector3 endPos,
        Quaternion starRot, Quaternion endRot)
    {
		float timeElapsed = 0;

        // Disabled so the player camera component does not move the transform during the lerp and
        // while the shop view is open.
        if(isOpening)
            PlayerCamera.instance.enabled = false;

        while (timeElapsed < lerpDuration)
        {
            // Progress runs from 0 to just under 1 and is reshaped by the curve. For example, with
            // lerpDuration 0.8, at 0.4 s the curve is sampled at 0.5.
            camTransform.position = Vector3.Lerp(startPos, endPos, animationCurve.Evaluate(timeElapsed / lerpDuration));
            camTransform.rotation = Quaternion.Lerp(starRot, endRot, animationCurve.Evaluate(timeElapsed / lerpDuration));

            timeElapsed += Time.deltaTime;

            yield return null;
        }

        // The loop stops before the fraction reaches 1, so the pose is snapped to the exact target
        // here.
        camTransform.position = endPos;
        camTransform.rotation = endRot;

		if (!isOpening) PlayerCamera.instance.enabled = true;
    }
}
