/*
 * Front kick attack state. Entry finds a target within the kick distance plus collider reach and
 * lunges toward it, or straight ahead on a miss, then switches on the attack collider and makes
 * the hero invulnerable. It registers no Attack transition and reads no input, so the only exit it
 * raises itself is Relax to Hover after the relax timer. The collider is switched off once the
 * attack duration ends and again on exit, where vulnerability is restored.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class Hero_KickFront : HeroFiniteState
	{
		private const float ATTACK_MOVE_DURATION = 0.2f;
		public float _moveDistance = 1f;

		public HeroCollider _heroCollider;
		private float _attackColliderDistance = 1f;

		private Timer _relaxTimer = new Timer(Hero.ATTACK_RELAX_TIME);
		private Timer _attackDuration = new Timer(Hero.ATTACK_DURATION);
		private Timer _moveDuration = new Timer(ATTACK_MOVE_DURATION);

		private bool _attackTriggered;

		public override Enum Name
		{
			get { return HeroState.KickFront; }
		}

		protected override void RegisterTransitions()
		{
			AddTransition(HeroTrigger.Relax, HeroState.Hover);
			AddTransition(HeroTrigger.DashForward, HeroState.DashForward);
		}

		protected override void OnEnterEnd()
		{
			(IHeroTarget target, Vector3 direction, float magnitude) = _hero.AwarenessTrigger.GetTarget(_moveDistance + _attackColliderDistance);

			// Reach searched is 1 + 1 = 2 by default. A miss uses magnitude 2, so the lunge is 2 -
			// 1 = 1 along the current facing.
			if (target == null)
			{
				magnitude = 2f;
				direction = _hero.transform.forward;
				SimpleSounds.Play("sfx_hero_attack_miss");
			}
			else
			{
				SimpleSounds.Play("sfx_hero_attack");
				CameraController.Instance.ZoomIn();
			}

			_hero.Animation.KickFront();

			_relaxTimer.Reset();
			_attackDuration.Reset();
			_moveDuration.Reset();
			_attackTriggered = false;

			_hero.Motion.SetDirection(direction, true);
			// The lunge ends the collider reach short of the target's measured distance, e.g. a
			// target at 1.8 gives 0.8.
			InitializeMovement(direction, magnitude - _attackColliderDistance, ATTACK_MOVE_DURATION);

			_heroCollider.Activate();
			_hero.CanBeHurt = false;
		}

		protected override void OnProcessEnd(float deltaTime)
		{
			ProcessMovement(deltaTime);
			// Only ever grows and persists across entries, so later searches reach further and
			// later lunges stop earlier.
			_attackColliderDistance = Mathf.Max(_attackColliderDistance, _heroCollider.Distance);
			_attackDuration.Update(deltaTime);

			if (_attackDuration.IsComplete)
			{
				_heroCollider.Deactivate();
			}

			_relaxTimer.Update(deltaTime);

			if (_relaxTimer.IsComplete)
			{
				_fsm.RaiseEvent(HeroTrigger.Relax);
				return;
			}
		}

		protected override void OnExitBegin()
		{
			_heroCollider.Deactivate();
			_hero.CanBeHurt = true;
		}
	}
}
