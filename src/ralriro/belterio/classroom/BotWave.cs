/*
 * When a collider tagged Player enters this trigger, the bot waves and plays its greeting, and the
 * camera's current pose is saved before the camera tweens to a fixed pose over one second.
 * OnExitGame tweens the camera back to the saved pose.
 */
using DG.Tweening;
using UnityEngine;

namespace ralriro.belterio.classroom
{
	public class BotWave : MonoBehaviour
	{
		public Animator botAnimator;
		public AudioSource greetings;
		public Transform cameraTransform;

		Vector3 camPosOriginal;
		Quaternion camRotOriginal;
		readonly Vector3 camPos = new Vector3(2.23f, 1.79f, 7.001f);
		readonly Vector3 camRot = new Vector3(9.07f, 77.77f, 0);

		void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag("Player"))
			{
				botAnimator.Play("wave");
				greetings.Play();
				// This captures the pose at each entry, so a second entry during or after the
				// tween overwrites the earlier saved pose.
				camPosOriginal = cameraTransform.position;
				camRotOriginal = cameraTransform.rotation;
				cameraTransform.DOMove(camPos, 1);
				cameraTransform.DORotate(camRot, 1, RotateMode.Fast);
			}
		}

		public void OnExitGame()
		{
			cameraTransform.DOMove(camPosOriginal, 1);
			cameraTransform.DORotateQuaternion(camRotOriginal, 1).OnComplete(() =>
			{
			});
		}
	}
}
