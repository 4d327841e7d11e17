/*
 * Serves as the hero's attack hitbox, pinned to a bone of the rig. Awake reparents it and leaves
 * its collider as a disabled trigger. An attack state calls Activate, which also forgets earlier
 * hits, and calls Deactivate when the strike ends. While active, each collider it touches deals
 * one damage to its IHeroTarget, once per activation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class HeroCollider : MonoBehaviour
    {
        // COMPONENTS
        public Transform _targetBone = null;

        // DATA
         private Collider _collider = null;
        private HashSet<Collider> _hitColliders;
        private Hero _hero = null;

        // PROPERTIES
        public float Distance
        {
            // Horizontal distance from the hero's origin to this hitbox; height is ignored by
            // copying the hero's y.
            get
            {
                Vector3 ourFlatPosition = transform.position;
                ourFlatPosition.y = _hero.transform.position.y;
                return Vector3.Distance(ourFlatPosition, _hero.transform.position);
            }
        }

        // PUBLIC

        public void Activate()
        {
            _collider.enabled = true;
            // Clearing the hit set lets every collider be hit again, once, during the new
            // activation.
            _hitColliders.Clear();
        }

        public void Deactivate()
        {
            _collider.enabled = false;
        }

        // PRIVATE
        private void Hit(Collider collider)
        {
            // Searches the touched collider's object and its parents for a target, then deals 1
            // damage along the hero's forward.
            IHeroTarget target = collider.GetComponentInParent<IHeroTarget>();
			if( target != null )
			{
				target.TakeDamage(1, _hero.ImpactDirection);
			}
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            _hero = GetComponentInParent<Hero>();

            // Fix up our position and rotation to the target bone
            transform.parent = _targetBone;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            // Cache components
            _collider = GetComponent<Collider>();
            _collider.enabled = false;
            _collider.isTrigger = true;
            _hitColliders = new HashSet<Collider>();
        }

        protected void OnTriggerEnter(Collider collider)
        {
            // HashSet.Add returns false for a collider already hit, so Enter and Stay together hit
            // each collider at most once per activation.
            if(_hitColliders.Add(collider)) { Hit(collider); }
        }

        protected void OnTriggerStay(Collider collider)
        {
            if (_hitColliders.Add(collider)) { Hit(collider); }
        }
    }
}
