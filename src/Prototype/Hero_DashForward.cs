/*
 * Dashes the hero one unit along its facing over 0.3 seconds while playing the dash animation,
 * then raises Relax to return to Hover.
 */
using System;
using UnityEngine;

namespace Prototype
{
    public class Hero_DashForward : HeroFiniteState
    {
        private const float MOVE_DURATION = 0.3f;
        private const float MOVE_DISTANCE = 1.0f;

        public override Enum Name => HeroState.DashForward;

        protected override void RegisterTransitions()
        {
            AddTransition(HeroTrigger.Relax, HeroState.Hover);
        }

        protected override void OnEnterEnd()
        {
            _hero.Animation.DashForward();
            // The direction is read once on entry, so turning during the dash does not bend the
            // path.
            InitializeMovement(_hero.transform.forward, MOVE_DISTANCE, MOVE_DURATION);
        }

        protected override void OnProcessEnd(float deltaTime)
        {
            ProcessMovement(deltaTime);

            if(IsMovementComplete)
            {
                _fsm.RaiseEvent(HeroTrigger.Relax);
            }
        }

        protected override void OnExitBegin() { }
    }
}
