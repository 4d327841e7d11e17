/*
 * Takes impacts on the hero's body. It is pinned to a bone in Awake, and HandleImpact turns the
 * hero toward where the hit came from and takes one health.
 */
using UnityEngine;

namespace Prototype
{
    public class HeroHealthCollider : MonoBehaviour
    {
        // COMPONENTS
        public Transform _bone = null;
        public Vector3 _offset = Vector3.zero;
        public Vector3 _rotation = Vector3.zero;

        // DATA
        private Hero _hero = null;

        // PUBLIC
        public void HandleImpact(Vector3 velocity)
        {
            // Keep only planar impacts
            velocity.y = 0;
            // Faces opposite the flattened velocity; for example, velocity (2, 5, 0) becomes (2,
            // 0, 0) and the hero faces (-1, 0, 0). The turn happens even when CanBeHurt makes
            // AdjustHealth ignore the damage.
            GetComponentInParent<HeroMotion>().SetDirection(-velocity.normalized, true);
            _hero.AdjustHealth(-1);
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            // Fix up our position and rotation to the target bone
            if ( _bone != null )
            {
                transform.parent = _bone;
                transform.localPosition = _offset;
                transform.localRotation = Quaternion.Euler(_rotation);
            }
            
            _hero = GetComponentInParent<Hero>();
        }
    }
}
