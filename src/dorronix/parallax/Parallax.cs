using UnityEngine;

namespace dorronix.parallax
{
	public class Parallax : MonoBehaviour 
	{
		public float ParallaxSpeed;
		public float width;
		public float height;

		public enum PossibleDirections { Left, Right, Up, Down };
		public PossibleDirections ParallaxDirection;

		protected RectTransform _transform;
		protected RectTransform _cloneTransform;
		protected Vector2 _movement;
		protected Vector2 _initialPosition;
		protected Vector2 _newPosition;
		protected Vector2 _direction;

		protected float _size;

		/// <summary>
		/// On Start we setup our initial position 
		/// and duplicate our ui background
		/// that will act as the secondary background
		/// </summary>
		protected virtual void Start () 
		{
			// we get the rect transform of ui
			_transform = transform as RectTransform;
			_newPosition = _transform.anchoredPosition;

			// The copy starts one size away on the side opposite the movement, so it scrolls in as
			// this one scrolls out.
			switch(ParallaxDirection)
			{
				case PossibleDirections.Down:
					_direction = Vector3.down;
					_size = height;
					_newPosition.y += _size;
					break;
				case PossibleDirections.Up:
					_direction = Vector3.up;
					_size = height;
					_newPosition.y -= _size;
					break;
				case PossibleDirections.Left:
					_direction = Vector3.left;
					_size = width;
					_newPosition.x += _size;
					break;
				case PossibleDirections.Right:
					_direction = Vector3.right;
					_size = width;
					_newPosition.x -= _size;
					break;
			}

			// _newPosition is a copy, so the edits above leave this unchanged.
			_initialPosition = _transform.anchoredPosition;

			// The copy is a sibling, not a child, so Update must move both. Taking this index puts
			// the copy just before this object, so it draws behind it.
			var cloneGameObject = Instantiate(gameObject, transform.parent);
			cloneGameObject.transform.SetSiblingIndex(transform.GetSiblingIndex());
			_cloneTransform = cloneGameObject.transform as RectTransform;
			_cloneTransform.anchoredPosition = _newPosition;
			Destroy(cloneGameObject.GetComponent<Parallax>());

		}
		
		/// <summary>
		/// On Update we soft loop our background
		/// </summary>
		protected virtual void Update () 
		{
			// Calculate the movement.
			_movement = _direction * ParallaxSpeed * Time.deltaTime;

			// We can update the position before knowing if we'll have to reset.
			_transform.anchoredPosition += _movement;
			_cloneTransform.anchoredPosition += _movement;

			// Both shift back by one size and keep the overshoot: moving left with width 800 from
			// x 0, x -801 becomes -1 and the copy 799.
			if(ShouldResetPosition())
			{
				// We've moved a full size, so shift both backgrounds back.
				Vector2 offset = -_direction * _size;
				_transform.anchoredPosition += offset;
				_cloneTransform.anchoredPosition += offset;
			}
		}

		protected virtual bool ShouldResetPosition()
		{
			switch(ParallaxDirection)
			{
			case PossibleDirections.Down:
				return _transform.anchoredPosition.y + _size < _initialPosition.y;
			case PossibleDirections.Up:
				return _transform.anchoredPosition.y - _size > _initialPosition.y;
			case PossibleDirections.Left:
				return _transform.anchoredPosition.x + _size < _initialPosition.x;
			case PossibleDirections.Right:
				return _transform.anchoredPosition.x - _size > _initialPosition.x;
			default:
				return false;
			}
		}
	}
}
