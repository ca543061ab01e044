using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{	
	public class ParallaxRandom : MonoBehaviour 
	{
		[HideInInspector]
		public RectTransform rectTransform;
		public float ParallaxSpeedMin;
		public float ParallaxSpeedMax;
		public float HeightMod;
		public float CustomWidth; 

		protected Vector2 _initialPosition;
		protected float _width;
		protected float _speed;
		protected float _heightTick;
		private const float sinMod = 0.01f;

		/// <summary>
		/// On Start we setup our initial position 
		/// and duplicate our ui background
		/// that will act as the secondary background
		/// </summary>
		protected virtual void Start () 
		{
			// we get the rect transform of ui
			rectTransform = GetComponent<RectTransform>();
			// A CustomWidth of 0 means the rect's own width is the loop length.
			_width = CustomWidth == 0 ? rectTransform.sizeDelta.x : CustomWidth;
			_heightTick = 0.0f;
			_initialPosition = rectTransform.anchoredPosition;
			_speed = RandomSpeed();
			// The copy is a child placed one width to the right, so it follows every move and bob.
			var cloneRectTransform = Instantiate(gameObject, rectTransform).GetComponent<RectTransform>();
			cloneRectTransform.anchoredPosition = new Vector2(_width, 0);
			// The copy must not carry this script, or it would drive itself too.
			Destroy(cloneRectTransform.GetComponent<ParallaxRandom>());
		}
		
		/// <summary>
		/// On Update we soft loop our background
		/// </summary>
		protected virtual void Update () 
		{
			// Calculate the movement.
			var movement = -(_speed * Time.deltaTime);

			// This grows per frame, not per second, so a full bob takes about 628 frames (2π /
			// 0.01).
			_heightTick += sinMod; 
			var heightMovement = HeightMod * Mathf.Sin(_heightTick);

			// We can update the position before knowing if we'll have to reset.
			rectTransform.anchoredPosition = new Vector2(
				rectTransform.anchoredPosition.x + movement,
				_initialPosition.y +  heightMovement);

			if(rectTransform.anchoredPosition.x < _initialPosition.x - _width)
			{
				// This keeps the overshoot: with start x 0 and width 500, x -503 becomes -3.
				rectTransform.anchoredPosition = new Vector2(
					rectTransform.anchoredPosition.x + _width,
					_initialPosition.y);
				_speed = RandomSpeed();
			}
		}

		private float RandomSpeed()
		{
			return Random.Range(ParallaxSpeedMin, ParallaxSpeedMax);
		}
	}
}
