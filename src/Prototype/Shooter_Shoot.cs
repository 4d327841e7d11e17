/*
 * Sets up the shooter enemy's Shoot state. Each entry rolls a 0.25 to 0.5 second warm-up and a 0.5
 * to 1.0 second cooldown. While it has not fired and a hero exists, it aims the gun at the hero
 * and fires once the warm-up ends. After that it runs the cooldown and raises Wander to return to
 * Move. Leaving the state resets the gun's rotation.
 */
using System;
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Shooter_Shoot : EnemyFiniteState
    {
        private FloatRange _warmUpDuration = new FloatRange(0.25f, 0.5f);
        private FloatRange _cooldownDuration = new FloatRange(0.5f, 1.0f);

        private bool _hasFired;
        private Timer _warmUpTimer;
        private Timer _cooldownTimer;


        public override Enum Name => ShooterState.Shoot;


        protected override void RegisterTransitions()
        {
            AddTransition(ShooterTrigger.Wander, ShooterState.Move);
        }


        protected override void OnInitializeEnd()
        {
            base.OnInitializeEnd();
        }


        protected override void OnEnterEnd()
        {
            // New timers on each entry give every visit its own random durations.
            _warmUpTimer = new Timer(_warmUpDuration.Random);
            _cooldownTimer = new Timer(_cooldownDuration.Random);
            // Clearing the flag allows exactly one shot per visit.
            _hasFired = false;
        }


        protected override void OnProcessEnd(float deltaTime)
        {
            // Without a hero, the else branch runs the cooldown without firing, so the enemy
            // returns to Move.
            if (_hasFired == false && Hero.Instance)
            {
                _warmUpTimer.Update(deltaTime);

                // The gun keeps tracking the hero every frame of the warm-up, so the shot aims at
                // the hero's position on the frame it fires.
                _enemy.Gun.AimAtPosition(Hero.Instance.transform.position);

                if (_warmUpTimer.IsComplete)
                {
                    _enemy.Gun.Fire();
                    _hasFired = true;
                }
            }
            else
            {
                _cooldownTimer.Update(deltaTime);

                if (_cooldownTimer.IsComplete)
                {
                    _fsm.RaiseEvent(ShooterTrigger.Wander);
                }
            }
        }


        protected override void OnExitBegin()
        {
            _enemy.Gun.ResetRotation();
        }
	}
}
