/*
 * Moves and turns an object that carries a Hero component. Callers shift its position directly or
 * per frame, and SetDirection stores a target facing that Update eases toward while the hero is
 * alive. LateUpdate then clamps the position to the level's radius around the world origin.
 */
using UnityEngine;

namespace Prototype
{
	public class HeroMotion : MonoBehaviour
	{
		public const float INPUT_SPRINT_MAGNITUDE = 0.7f;
		
		private Hero _hero;
		private Quaternion _targetRotation;

		public void MoveDistance(Vector3 direction, float distance)
		{
			transform.position += direction * distance;
		}
		
		public void MoveSpeed(Vector3 direction, float speed)
		{
			// Scaling by Time.deltaTime makes speed a per-second rate, so this must be called
			// every frame.
			transform.position += direction * speed * Time.deltaTime;
		}

		public void Move(Vector3 direction)
		{
			transform.position += direction * Hero.MOVE_SPEED * Time.deltaTime;
		}

		public void Sprint(Vector3 direction)
		{
			transform.position += direction * Hero.SPRINT_SPEED * Time.deltaTime;
		}

		public void SetDirection(Vector3 direction, bool instantly = false)
		{
			// A zero vector has no facing, so the stored target stays unchanged.
			if (direction.sqrMagnitude > 0)
			{
				_targetRotation = Quaternion.LookRotation(direction, Vector3.up);
				
				if (instantly)
				{
					transform.rotation = _targetRotation;
				}
			}
		}

		public void SetPosition(Vector3 position)
		{
			transform.position = position;
		}
		
		protected void Awake()
		{
			Bralerix.PInput.DeadzoneLeft = 0.3f;
			_targetRotation = transform.rotation;

			// Update reads IsDead from this, so the Hero component must sit on the same object.
			_hero = GetComponent<Hero>();
		}
		
		protected void Update()
		{
			if (!_hero.IsDead)
			{
				// Each frame covers a tenth of the remaining turn, so turning speed depends on
				// frame rate.
				transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, 0.1f);
			}
		}

		protected void LateUpdate()
		{
			if (LevelManager.Instance)
			{
				// With radius 10, position (12,0,16) has magnitude 20 and is pulled back to
				// (6,0,8).
				if (transform.position.magnitude > LevelManager.Instance.Radius)
				{
					transform.position = transform.position.normalized * LevelManager.Instance.Radius;
				}
			}
		}
	}
}
