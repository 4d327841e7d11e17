/*
 * Seed pickup launched by its Rigidbody on Awake. It registers with SeedManager on Start and
 * unregisters when destroyed. Touching a World-layer collider marks it landed and records the
 * pivot position. The first HeroPickupCollider touching its trigger while the hero is alive starts
 * a 0.3 s delivery that lerps and spins the pivot toward that collider, then adds one seed to the
 * hero and destroys the object. A seed that falls below y = -10 is destroyed.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class PickupSeeds : MonoBehaviour
	{
		public Transform _pivot;

		private float _rotationSpeed = 180f;
		
		private bool _landed;
		private bool _beingDelivered;
		private HeroPickupCollider _heroPickup;
		private Rigidbody _rigidbody;
		private Vector3 _startPosition;
		private Timer _deliveryTimer;

		protected void Awake()
		{
			_deliveryTimer = new Timer(0.3f);
			
			_rigidbody = GetComponent<Rigidbody>();
			// Integer Random.Range excludes its maximum: upward speed 3 or 4, forward speed 3.
			_rigidbody.velocity = (Vector3.up * Random.Range(3, 5)) + (transform.forward * Random.Range(3, 4));
		}

		protected void OnCollisionEnter(Collision collision)
		{
			if (collision.collider.gameObject.layer == LayerMask.NameToLayer("World"))
			{
				_landed = true;
				// Every World contact rewrites the start position, so delivery starts from the
				// latest landing point.
				_startPosition = _pivot.position;
			}
		}

		protected void OnDestroy()
		{
			if (SeedManager.Instance)
			{
				SeedManager.Instance.Unregister(this);
			}
		}

		protected void OnTriggerEnter(Collider collider)
		{
			if (_landed == false)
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

			// Pickup is refused while the hero is dead; with no hero the check passes and the
			// collider is still looked up.
			if (Hero.Instance && Hero.Instance.IsDead)
			{
				return;
			}
			
			_heroPickup = collider.GetComponent<HeroPickupCollider>();
		}
		
		protected void OnTriggerStay(Collider collider)
		{
			if (_landed == false)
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

			if (Hero.Instance && Hero.Instance.IsDead)
			{
				return;
			}
			
			_heroPickup = collider.GetComponent<HeroPickupCollider>();
		}

		protected void Start()
		{
			SeedManager.Instance.Register(this);
		}

		protected void Update()
		{
			if (_beingDelivered)
			{
				_deliveryTimer.Update(Time.deltaTime);
				_pivot.position = Vector3.Lerp(_startPosition,_heroPickup.transform.position,_deliveryTimer.t);
				// Spin during delivery is ten times the idle rate, 180 × 10 = 1800 degrees per
				// second.
				_pivot.Rotate(Vector3.up * _rotationSpeed * 10 * Time.deltaTime, Space.World);
				
				if (_deliveryTimer.IsComplete)
				{
					if (Hero.Instance)
					{
						// The seed is only credited when a hero still exists, but the object is
						// destroyed either way.
						Hero.Instance.AdjustSeeds(1);
					}
					Destroy(gameObject);
				}
			}
			else
			{
				_pivot.Rotate(Vector3.up * _rotationSpeed * Time.deltaTime, Space.World);
				// Delivery starts the frame after a pickup collider is found, since the lerp
				// branch above has already been skipped this frame.
				if (_heroPickup && _landed)
				{
					_rigidbody.useGravity = false;
					_rigidbody.isKinematic = true;
					_beingDelivered = true;
				}
			}

			// Checked in both branches, so a seed that falls off the level is removed without
			// credit, and OnDestroy still unregisters it.
			if (transform.position.y < -10)
			{
				Destroy(gameObject);
			}
		}
	}
}
