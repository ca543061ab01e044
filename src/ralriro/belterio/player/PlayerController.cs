/*
 * Drives the CharacterController from keyboard or mobile input: vertical input moves along the
 * facing and horizontal input turns the body. MoveDir.y carries vertical speed between frames
 * through gravity, a held-jump boost and jetpack thrust. A ground raycast plus a short grace
 * period decide isGrounded, and the animator parameters follow. Position and rotation are written
 * to save data whenever no location transition is running.
 */
using Opsive.UltimateCharacterController.Game;
using ralriro.belterio.main;
using System;
using UnityEngine;

namespace ralriro.belterio.player
{
    [RequireComponent(typeof(CharacterController))]
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Replaces the next frame's movement once and is then cleared, with vertical speed and air
        /// time reset.
        /// </summary>
        public static Action UpdateOverride;

        [SerializeField] private float speed;
        [SerializeField] private float rotateSpeed;
        [SerializeField] private float jumpForce;
        [SerializeField] private float gravity;
        [SerializeField] private float jetpackForce;
        [Space, SerializeField] private Animator animator;
        [SerializeField] private Jetpack jetpack;

		public const float Height = 1.2f;

		public static PlayerController instance { get; private set; }

		public CharacterController characterController { get; private set; }
		public bool isFlying => jetpack.isEnabled && !isGrounded;

		private const float groundedTimeThreshold = 0.15f;
		private const float maxJumpTime = .3f;
		[Header("DEBUG")]
		public Vector3 MoveDir;

		[SerializeField] private float jumpT;
		[SerializeField] private float airT;

		public bool isGrounded;
		public bool disableInput { get; set; }

		public float rotationX;

		public Action PlayerMoved;

		private void Awake()
		{
			instance = this;
			characterController = GetComponent<CharacterController>();
		}

        private void Start()
        {
            MoveDir.y = -1;
            isGrounded = true;

            var dialogueUI = FindObjectOfType<DialogueUI>();
            dialogueUI.OnStartDialogue += () => disableInput = true;
            dialogueUI.OnEndDialogue += () => disableInput = false;
        }

        private void Update()
		{
			if (!animator.isInitialized) return;

			if (UpdateOverride != null)
			{
				UpdateOverride();
				UpdateOverride = null;
				MoveDir.y = -1;
				airT = 0;
				return;
			}

			// Horizontal movement is rebuilt each frame, while vertical speed carries over; y is
			// not scaled by speed.
			MoveDir = new Vector3(0, MoveDir.y, 0);

			HandleHorizontalMovement();

			Vector3 velocity = MoveDir * speed;
			velocity.y = MoveDir.y;
			CollisionFlags flags = characterController.Move(velocity * Time.deltaTime);
			// Hitting a ceiling while rising cancels the upward speed.
			if ((flags & CollisionFlags.Above) != 0 && MoveDir.y > 0)
			{
				MoveDir.y = 0;
			}

			HandleGrounded();

			if (!jetpack.isEnabled)
			{
				HandleGravity();
				HandleJump();
			}
			else
			{
				if (!isGrounded) 
				{
					animator.Play("MidAir");
				}
			}

			if (!managers.LocationManager.InTransition)
			{
				SaveLoadManager.data.currentGameSessionData.PlayerPosition = transform.position;
				SaveLoadManager.data.currentGameSessionData.PlayerRotation = transform.rotation;
			}
		}

		private void HandleHorizontalMovement()
		{
			float inputX, inputZ;
			if (!MobileUIController.instance.shouldBeActive)
			{
				inputX = Input.GetAxis("Horizontal");
				inputZ = Input.GetAxis("Vertical");
			}
			else
			{
				(inputX, inputZ) = MobileUIController.instance.InputVector;
			}
			

			if (disableInput)
			{
				inputX = inputZ = 0;
			}

			if (inputZ != 0 || inputX != 0)
			{
				PlayerMoved?.Invoke();
			}

			// rotationX is set below from this frame's input, so the parameter eases at 100 per
			// second toward the previous frame's inputX * 25. For example, full right input gives
			// a target of 25.
			animator.SetFloat("inputX", Mathf.MoveTowards(animator.GetFloat("inputX"), rotationX, 100 * Time.deltaTime));
			animator.SetFloat("inputZ", inputZ);

			animator.SetBool("isMoving", inputZ != 0);

			rotationX = inputX * 25;

			MoveDir += transform.forward * inputZ;

			transform.Rotate(0, inputX * rotateSpeed * Time.deltaTime, 0);
		}

		private void HandleJump()
		{
			// Without the isJetpackUnlocked save key there is no jump and no boost.
			if (!SaveLoadManager.data.ContainsKey("isJetpackUnlocked")) return;

			if (!disableInput)
			{
				if (isGrounded && Input.GetKeyDown(KeyCode.Space))
				{
					MoveDir.y = jumpForce;
					jumpT = maxJumpTime;
					animator.CrossFade("StartJump", 0.25f, 0, 0.25f);
				}
				else if (!isGrounded)
				{
					if (jetpack.isEnabled)
					{
						jumpT = 0;
						
						if (Input.GetKey(KeyCode.Space))
						{
							MoveDir.y += jetpackForce * Time.deltaTime;
						}
					}

					if (Input.GetKeyUp(KeyCode.Space))
					{
						jumpT = 0;
					}
				}
			}
			
			// While jumpT counts down from 0.3 seconds, holding jump adds up to 0.2 * jumpForce
			// per second, fading linearly to zero. Releasing Space zeroes jumpT and ends the boost
			// early.
			if (jumpT > 0)
			{
				float t = Mathf.InverseLerp(0, maxJumpTime, jumpT);
				MoveDir.y += Mathf.Lerp(0, 0.2f * jumpForce, t) * Time.deltaTime;
				jumpT -= Time.deltaTime;
			}
		}

		private void HandleGravity()
		{
			if (isGrounded)
			{
				if (MoveDir.y <= 0)
				{
					// On the ground, downward speed is held at -gravity instead of accumulating.
					MoveDir.y = -gravity;
				}
			}
			else
			{
				MoveDir.y -= Time.deltaTime * gravity;
			}
		}

		private void HandleGrounded()
		{
			// The ray ignores the Character and SubCharacter layers and triggers, and only reaches
			// 0.1 units down.
			int layerMask = ~((1 << LayerManager.Character) | (1 << LayerManager.SubCharacter));

			isGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, 0.1f, layerMask, QueryTriggerInteraction.Ignore);
			
			if (!jetpack.isEnabled)
			{
				airT = characterController.isGrounded ? 0 : airT + Time.deltaTime;
				// Without the jetpack, the player still counts as grounded for 0.15 seconds after
				// the CharacterController last touched ground, so a jump just after leaving a
				// ledge still works.
				isGrounded = airT <= groundedTimeThreshold || isGrounded;

				animator.SetBool("isGrounded", isGrounded);
			}
			else
			{
				airT = 0;

				isGrounded = characterController.isGrounded || isGrounded;

				animator.SetBool("isGrounded", isGrounded);
			}

			animator.SetFloat("speedY", MoveDir.y);
		}

		public void SetFlightStateAnimation()
		{
			animator.SetFloat("JetpackState", jetpack.isEnabled ? 1 : 0);

			if (!isGrounded)
			{
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("MidAir"))
				{
					animator.CrossFade("MidAir", groundedTimeThreshold);
				}
			}
		}
	}
}
