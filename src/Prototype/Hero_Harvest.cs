/*
 * Moves the hero to a flower and harvests it in two timed phases. Entry picks the target flower
 * or, without one, a point half a unit ahead, turns the hero to face it, plays the reach animation
 * and disables every hero collider. A 0.2 second approach eases the hero to half a unit short of
 * the target. A 0.1 second hold then ends with Relax and a Harvest call on the flower, and exit
 * switches the colliders back on.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class Hero_Harvest : HeroFiniteState
    {
        private const float TRANSITION_DURATION = 0.2f;
        private const float ACTION_DURATION = 0.1f;
        private const float ACTION_DISTANCE = 0.5f;

        // DATA 
        private bool _hasStartedAction = false;
        private Collider[] _colliders = null;
        private Timer _timer;
        private Vector3 _beginPosition;

        // PROPERTIES
        public override Enum Name => HeroState.Harvest;

        // PROTECTED
        protected override void RegisterTransitions()
        {
            AddTransition(HeroTrigger.Relax, HeroState.Hover);
        }

        protected override void OnInitializeEnd()
        {
            base.OnInitializeEnd();
            // Collected once, after the base class has set _hero, and reused for disabling and
            // re-enabling.
            _colliders = _hero.transform.GetComponentsInChildren<Collider>();
        }

        protected override void OnEnterEnd()
        {
            _hasStartedAction = false;
            _timer = new Timer(TRANSITION_DURATION);

            Vector3 targetPosition = _motion.transform.position + _motion.transform.forward * ACTION_DISTANCE;
            if(_hero.TargetFlower != null)
            {
                targetPosition = _hero.TargetFlower.transform.position;
            }
            Vector3 dir = (targetPosition - _motion.transform.position).normalized;
            _motion.SetDirection(dir, true);
            _beginPosition = _motion.transform.position;
            // Stops ACTION_DISTANCE short of the target. With no flower the target is already that
            // far ahead, so _endPosition equals the current position and the hero only turns.
            _endPosition = targetPosition - dir * ACTION_DISTANCE;

            _hero.Animation.ReachDown();

            foreach(Collider c in _colliders)
            {
                c.enabled = false;
            }
        }

        protected override void OnProcessEnd(float deltaTime)
        {
            // Run animation state
            _timer.Update(deltaTime);

            // Position is driven only during the approach phase; the hold phase leaves the hero
            // where it stopped.
            if(!_hasStartedAction)
            {
                // Move towards target
                float curvePerc = MotionCurve.GetCurveForPercentComplete(_timer.t, MotionCurveType.Limit);
                _motion.SetPosition(Vector3.Lerp(_beginPosition, _endPosition, curvePerc));
            }

            // Completion Logic
            if(_timer.IsComplete)
            {
                if(_hasStartedAction)
                {
                    // Harvest logic to trigger actual harvest
                    _fsm.RaiseEvent(HeroTrigger.Relax);
                    // Relax is raised before the flower is harvested.
                    if(_hero.TargetFlower != null)
                    {
                        _hero.TargetFlower.Harvest();
                    }
                }
                else
                {
                    // The first completion switches to the hold phase with a fresh ACTION_DURATION
                    // timer.
                    _hasStartedAction = true;
                    _timer = new Timer(ACTION_DURATION);
                }
            }
        }

        protected override void OnExitBegin()
        {
            foreach(Collider c in _colliders)
            {
                // Attack colliders stay off until an attack switches them on.
                c.enabled = !c.GetComponent<HeroCollider>();
            }
        }
    }
}
