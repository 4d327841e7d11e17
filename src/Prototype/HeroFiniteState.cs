/*
 * Base class for the hero's states on the FState machine; it caches the Hero and HeroMotion in
 * OnInitializeEnd. It supplies timed straight-line moves: InitializeMovement fixes a start, an end
 * and a duration. ProcessMovement, called each frame, then eases the hero between them until
 * IsMovementComplete. ProcessMainStateLogic is the shared per-frame input check that raises
 * Attack, Harvest or Plant and shows or hides the selection ring.
 */
using System;
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class HeroFiniteState : FState
    {
        // COMPONENT
        protected Hero _hero;
        protected HeroMotion _motion;

        // DATA
        private Timer _moveTimer = null;
        private Vector3 _startPosition;
        protected Vector3 _endPosition;

        public override Enum Name => null;

        /// <summary>
        /// Only valid after InitializeMovement has created the timer.
        /// </summary>
        protected bool IsMovementComplete => _moveTimer.IsComplete;

        // PROTECTED
        protected override void RegisterTransitions() { }

        protected override void OnInitializeEnd()
        {
            _hero = GetComponentInParent<Hero>();
			_motion = GetComponentInParent<HeroMotion>();
        }

        protected void InitializeMovement(Vector3 direction, float distance, float duration)
        {
            // The start is read from the Hero's transform, and a negative distance moves against
            // direction. Example: direction (0,0,1) and distance 1 from (2,0,0) ends at (2,0,1).
            _startPosition = GetComponentInParent<Hero>().transform.position;
            _endPosition = _startPosition + direction * distance;
            _moveTimer = new Timer(duration);
        }

        protected void ProcessMovement(float deltaTime)
        {
            _moveTimer.Update(deltaTime);
            // The Limit curve reshapes the timer's linear progress before the lerp, and the
            // position is set through HeroMotion rather than the transform.
            float curvePerc = MotionCurve.GetCurveForPercentComplete(_moveTimer.t, MotionCurveType.Limit);
            _motion.SetPosition(Vector3.Lerp(_startPosition, _endPosition, curvePerc));
        }

        protected void ProcessMainStateLogic(float deltaTime, Vector3 move)
        {
            // A fresh Attack press takes priority over harvesting and planting in the same frame.
            if(PInput.GetInputDown(PAction.Attack) && !_hero.WasPopupOpenThisFrame)
            {
                _fsm.RaiseEvent(HeroTrigger.Attack);
            }
            else
            {
                // Unripe flowers are included, so an unripe flower in front of the hero hides the
                // ring and returns before the plant branch, which blocks planting there.
                Flower flower = FlowerManager.Instance.GetNearestFlower(_motion.transform.position, Hero.HARVEST_DISTANCE, _motion.transform.forward, Hero.HARVEST_MIN_DOT_PRODUCT, false);
                if(flower != null)
                {
                    if ( flower.IsReadyToHarvest )
                    {
                        SelectionRing.Instance.Show(flower.transform.position);
                        if (PInput.GetInput(PAction.ReachDown) && !_hero.WasPopupOpenThisFrame)
                        {
                            _hero.SetTargetFlower(flower);
                            _fsm.RaiseEvent(HeroTrigger.Harvest);
                        }
                    }
                    else
                    {
                        SelectionRing.Instance.Hide();
                        return;
                    }
                }
                else
                {
                    SelectionRing.Instance.Hide();
                    // Planting needs at least one seed and ReachDown held, not just pressed, with
                    // no popup opened in the last few frames.
                    if(_hero.Seeds > 0 && PInput.GetInput(PAction.ReachDown) && !_hero.WasPopupOpenThisFrame)
                    {
                        _fsm.RaiseEvent(HeroTrigger.Plant);
                    }
                }
            }
        }
    }
}
