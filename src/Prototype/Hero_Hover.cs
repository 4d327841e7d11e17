/*
 * The hero's initial state, where it stands or walks. Each frame it checks sprint input, then,
 * after a short delay, attack, harvest and plant input, and finally faces and moves along the
 * stick. Entering resets the delay and zooms the camera out, and leaving hides the selection ring.
 */
using System;
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Hero_Hover : HeroFiniteState
    {
        /// <summary>
        /// ProcessMainStateLogic waits 0.1 seconds after each entry. Because ReachDown is read as
        /// held, this stops a button still held from harvesting from firing again at once.
        /// </summary>
        private Timer _waitTimer = new Timer(0.1f);

        public override Enum Name => HeroState.Hover;
        public override bool IsInitialState => true;

        protected override void RegisterTransitions()
        {
            AddTransition(HeroTrigger.Attack, HeroState.Jab);
            AddTransition(HeroTrigger.Hurt, HeroState.Hurt);
            AddTransition(HeroTrigger.Plant, HeroState.Plant);
            AddTransition(HeroTrigger.Harvest, HeroState.Harvest);
            AddTransition(HeroTrigger.Sprint, HeroState.Sprint);
        }

        protected override void OnEnterEnd()
        {
            _hero.Animation.Hover();
            _waitTimer.Reset();
            CameraController.Instance.ZoomOut();
        }

        protected override void OnProcessEnd(float deltaTime)
        {
            _waitTimer.Update(deltaTime);

            // Movement Input
            Vector3 move = PInput.GetWorldMove();

            // Sprint input override moving
            if(!PInput.GetInput(PAction.StopSprint))
            {
                // A strong enough stick push switches to Sprint unless StopSprint is held.
                // Returning skips this frame's facing and movement.
                if(move.magnitude > HeroMotion.INPUT_SPRINT_MAGNITUDE)
                {
                    _fsm.RaiseEvent(HeroTrigger.Sprint);
                    return;
                }
            }

            if (_waitTimer.IsComplete)
            {
                // Main States - interrupt movement for grabbing things and attacking
                ProcessMainStateLogic(deltaTime, move);
            }

            // Always face movement direction
            _motion.SetDirection(move, false);

            // Always update movement
            _motion.Move(move);
        }

        protected override void OnExitBegin()
        {
            if(SelectionRing.Instance)
            {
                SelectionRing.Instance.Hide();
            }
        }
    }
}
