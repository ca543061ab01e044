/*
 * Third-person camera that turns the player with the mouse and follows behind it. In Update, a
 * left-button drag that starts off UI while input is enabled yaws the player and builds up a
 * clamped pitch. In LateUpdate, the camera yaw lags the player's yaw within a maximum gap. The
 * camera then sits behind a look point above the player and is pulled in when geometry blocks the
 * view. Rotation state resets on scene change and when disabled. While the avatar UI is open, the
 * camera hands over to its edit view instead.
 */
using UnityEngine;
using ralriro.belterio.player;
using UnityEngine.EventSystems;
using DG.Tweening;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Game;
using UnityEngine.SceneManagement;

namespace ralriro.belterio.player
{
    [DefaultExecutionOrder(10000)] //For lookVector
    public class PlayerCamera : MonoBehaviour
    {
        [SerializeField] private Transform player;
        [SerializeField] private float followDistance;
        [SerializeField] private float offsetToLook;


        [Header("Rotate Options")]
        [SerializeField] private float sensitivityX;

        [SerializeField] private float sensitivityY;
        [SerializeField] private float rotationFollowSpeed;

        [SerializeField]private float maxRotationDifference;
        private float mouseY;
        private float currentAngle;

        public Camera cam { get; private set; }
        private Vector3 lookPos => player.position + offsetToLook * Vector3.up;

        public static PlayerCamera instance { get; private set; }

        private bool rotating;
        private PlayerController playerController;

        private void Awake()
        {
            instance = this;
            cam = GetComponent<Camera>();
            playerController = player.GetComponent<PlayerController>();
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        /// <summary>
        /// Clearing rotating here and in OnDisable keeps a drag from resuming if the button release
        /// was never seen.
        /// </summary>
        private void OnActiveSceneChanged(Scene previous, Scene next) => rotating = false;

        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        private void OnDisable()
        {
            rotating = false;
        }

        private void Update()
        {
            RotatePlayer();
        }

        private void LateUpdate()
        {
            FollowPlayer();
        }

        private void RotatePlayer()
        {
            bool IsPointerOverUIObject() {
                return EventSystem.current.IsPointerOverGameObject();
 
            }
            if (Input.GetMouseButtonDown(0) && !playerController.disableInput && !IsPointerOverUIObject())
            {
                rotating = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                rotating = false;
            }

            if (Input.GetMouseButtonUp(0))
            {
                rotating = false;
            }

            if (rotating)
            {
                var mouseX = Input.GetAxis("Mouse X");
                if (mouseX != 0)
                {
                    player.Rotate(0, mouseX * sensitivityX, 0);
                    // The raw horizontal mouse delta, scaled by 25, is passed to the player
                    // controller on each frame the mouse moves.
                    playerController.rotationX = Input.GetAxisRaw("Mouse X") * 25f;
                }

                // Moving the mouse up lowers mouseY; the pitch is held between -12 and 12 degrees
                // and only changes while dragging.
                mouseY -= Input.GetAxis("Mouse Y") * sensitivityY;
                mouseY = Mathf.Clamp(mouseY, -12, 12);
            }

            
        }


        private void FollowPlayer()
        {
            // Skipped entirely while the avatar UI is open; in that case the edit view is
            // re-entered on every LateUpdate instead.
            if (!AvatarUI.instance.isOpen)
            {
                var playerAngle = player.eulerAngles.y;
                 // Keeps the camera yaw within maxRotationDifference of the player before easing.
                 // With a gap of 30, camera at 0 and player at 50, it jumps to 20, then moves
                 // toward 50 at rotationFollowSpeed degrees per second.
                 if (Mathf.DeltaAngle (currentAngle, playerAngle) > maxRotationDifference)
                 {
                                currentAngle = playerAngle - maxRotationDifference;
                 }
                 
                 if (Mathf.DeltaAngle (currentAngle, playerAngle) < -maxRotationDifference)
                 {
                                currentAngle = playerAngle + maxRotationDifference;
                 }
                 currentAngle = Mathf.MoveTowardsAngle(currentAngle, playerAngle, rotationFollowSpeed * Time.deltaTime);


                transform.rotation = Quaternion.Euler(mouseY, currentAngle, 0);
                var dir = Quaternion.Euler(mouseY, currentAngle, 0) * Vector3.forward;
                //Cache this with Camera's layer
                int mask = ~(1 << LayerManager.Character | 1 << LayerManager.SubCharacter | 1 << LayerManager.Interactable);


                var dist = followDistance;
                // The ray goes backward from the look point, skipping character, sub-character and
                // interactable layers; a hit at 3 with followDistance 5 places the camera at 2.9.
                if (Physics.Raycast(lookPos, -dir, out var hit, followDistance, mask))
                    dist = hit.distance - 0.1f;

                transform.position = lookPos - dir * dist;

                //HACK: to remove NaN error. Kind of unnecessary since making near clip smaller will remove invisible walls..
                cam.nearClipPlane = 0.01f;
            }
            else
                AvatarUI.instance.EnterCameraEditView();
        }
    }
}
