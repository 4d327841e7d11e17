/*
 * Base for enemy states. Once initialization ends, it caches the Enemy and EnemyMotion found on
 * this object or a parent, for subclasses to use.
 */
using Bralerix;
using System;

namespace Prototype
{
    public class EnemyFiniteState : FState
    {
        public override System.Enum Name { get { return null; } }

        protected Enemy _enemy;
        protected EnemyMotion _motion;

        protected override void RegisterTransitions()
        {
        }

        protected override void OnInitializeEnd()
        {
            _enemy = GetComponentInParent<Enemy>();
            _motion = GetComponentInParent<EnemyMotion>();
        }
    }
}
