using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class AwarenessTrigger : MonoBehaviour
    {
        // COMPONENTS
        private Hero _hero;

        // DATA
        private List<IHeroTarget> _targets = new List<IHeroTarget>();

        // PUBLIC
        public (IHeroTarget, Vector3, float) GetTarget(float maxDistance)
        {
            Vector3 heroPosition = _hero.transform.position;
            (IHeroTarget, Vector3, float) result = (null, _hero.transform.forward, 0);
            float nearest = maxDistance;
            foreach (IHeroTarget target in _targets)
            {
                if (!target.IsAlive()) continue;

                Vector3 toTarget = target.GetAttackTargetPosition(heroPosition) - heroPosition;
                toTarget.y = 0;
                float distance = toTarget.magnitude;
                if (distance <= nearest)
                {
                    result = (target, toTarget.normalized, distance);
                    nearest = distance;
                }
            }
            return result;
        }

        public void RemoveTarget(IHeroTarget target)
        {
            if (_targets.Remove(target))
            {
                target.ExitAwareness(this);
            }
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            _hero = GetComponentInParent<Hero>();
        }

        protected void OnTriggerEnter(Collider other)
        {
            IHeroTarget target = other.GetComponentInParent<IHeroTarget>();
            if (target != null && !_targets.Contains(target))
            {
                _targets.Add(target);
                target.EnterAwareness(this);
            }
        }

        protected void OnTriggerExit(Collider other)
        {
            IHeroTarget target = other.GetComponentInParent<IHeroTarget>();
            if (target != null)
            {
                RemoveTarget(target);
            }
        }
    }
}
