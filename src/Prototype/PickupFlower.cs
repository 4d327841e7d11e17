/*
 * Flower pickup launched upward and forward by its Rigidbody on Awake. After SetReadyForPickup
 * records the pivot's position, the first HeroPickupCollider touching its trigger is kept. Update
 * then freezes physics, calls Flower.Harvest, and over 0.3 s lerps the pivot from the recorded
 * position to that collider before destroying the pivot's object.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class PickupFlower : MonoBehaviour
	{
		public Transform _pivot;

		private bool _readyForPickup;
		private bool _beingDelivered;
		private HeroPickupCollider _heroPickup;
		private Rigidbody _rigidbody;
		private Vector3 _startPosition;
		private Timer _deliveryTimer;

		public void SetReadyForPickup()
		{
			_startPosition = _pivot.position;
			_readyForPickup = true;
		}

		protected void Awake()
		{
			_deliveryTimer = new Timer(0.3f);
			
			_rigidbody = GetComponent<Rigidbody>();
			// With int arguments, Random.Range excludes the maximum, so upward speed is 3 or 4 and
			// forward speed is always 3.
			_rigidbody.velocity = (Vector3.up * Random.Range(3, 5)) + (transform.forward * Random.Range(3, 4));
		}

		protected void OnTriggerEnter(Collider collider)
		{
			if (_readyForPickup == false)
			{
				return;
			}
			
			if (_beingDelivered)
			{
				return;
			}

			if (_heroPickup != null)
			{
				return;
			}
			
			// Colliders without a HeroPickupCollider yield null, leaving the flower waiting for
			// the next contact.
			_heroPickup = collider.GetComponent<HeroPickupCollider>();
		}
		
		protected void OnTriggerStay(Collider collider)
		{
			if (_readyForPickup == false)
			{
				return;
			}
			
			if (_beingDelivered)
			{
				return;
			}

			if (_heroPickup != null)
			{
				return;
			}
			
			_heroPickup = collider.GetComponent<HeroPickupCollider>();
		}

		protected void Update()
		{
			// The timer completes once, so after the pivot is destroyed this branch stops running,
			// and the else branch is skipped because _beingDelivered stays true.
			if (_beingDelivered && !_deliveryTimer.IsComplete)
			{
				_deliveryTimer.Update(Time.deltaTime);
				_pivot.position = Vector3.Lerp(_startPosition,_heroPickup.transform.position,_deliveryTimer.t);
				
				if (_deliveryTimer.IsComplete)
				{
					Destroy(_pivot.gameObject);
				}
			}
			else if (_heroPickup && _readyForPickup)
			{
				_rigidbody.useGravity = false;
				_rigidbody.isKinematic = true;
				// Set here, so the lerp begins on the next frame and Harvest is called only once.
				_beingDelivered = true;

				GetComponent<Flower>().Harvest();
			}
		}
	}
}
