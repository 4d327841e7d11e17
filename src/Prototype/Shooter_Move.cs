/*
 * Sets up the shooter enemy's initial state, in which it walks to a random point while turning to
 * face the player. More than 10 units from the hero, it heads to a point 2.5 to 7.5 units around
 * the hero; otherwise it wanders 2 to 5 units from where it stands. On arrival it raises Attack,
 * which leads to Shoot, when within 10 units of the hero, and otherwise raises Wander, which maps
 * back to Move.
 */
using System;

using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Shooter_Move : EnemyFiniteState
    {
        /// <summary>
        /// Movement speed passed to _motion; it counts as arrived within ARRIVE_DISTANCE of the
        /// target.
        /// </summary>
        private const float SPEED = 3.0f;
        private const float ARRIVE_DISTANCE = 0.1f;
        private const float MAX_ATTACK_DISTANCE = 10.0f;

        /// <summary>
        /// Range for wander distance when the hero is already within attack distance.
        /// </summary>
        private FloatRange _moveDistance = new FloatRange(2.0f, 5.0f);
        private bool _isMoving;
        private Vector3 _targetPosition;
        

        public override Enum Name => ShooterState.Move;
		public override bool IsInitialState => true;
		
		
		protected override void RegisterTransitions()
		{
			AddTransition(ShooterTrigger.Attack, ShooterState.Shoot);
			AddTransition(ShooterTrigger.Wander, ShooterState.Move);
        }


		protected override void OnInitializeEnd()
		{
			base.OnInitializeEnd();
		}


		protected override void OnEnterEnd()
		{
            var target = Vector3.zero;
            // With y zeroed, a point inside the unit sphere has a length below 1, so actual
            // offsets are at most the rolled distance and can be close to zero.
            var randomDirection = UnityEngine.Random.insideUnitSphere;
            randomDirection.y = 0.0f;
            // At exactly 10 units this picks a local wander point, and on arrival the strict check
            // below raises Wander rather than Attack.
            if (_enemy.DistanceToHero > MAX_ATTACK_DISTANCE)
            {
                target = Hero.Instance.transform.position + randomDirection * UnityEngine.Random.Range(2.5f, 7.5f);
            }
            else
            {
                target = transform.position + randomDirection * _moveDistance.Random;
            }

            _motion.StartMovement(target, SPEED, ARRIVE_DISTANCE);
		}


		protected override void OnProcessEnd(float deltaTime)
        {
            _motion.ProcessMovement(deltaTime);
            _motion.TurnTowardsPlayer();

            if (_motion.HasArrived)
            {
                // The distance is checked on arrival, so a hero who moves away during the walk
                // leads to another Move instead of a shot.
                if (_enemy.DistanceToHero < MAX_ATTACK_DISTANCE)
                {
                    _fsm.RaiseEvent(ShooterTrigger.Attack);
                }
                else
                {
                    _fsm.RaiseEvent(ShooterTrigger.Wander);
                }
            }
        }


		protected override void OnExitBegin()
		{
		}
	}
}
