/*
 * First attack of a combo. Entry looks for a target within reach and lunges toward it, or straight
 * ahead on a miss, then switches on the attack collider and makes the hero invulnerable. While
 * processing, it records an Attack press. Once the attack duration ends, the collider is switched
 * off and a recorded press chains into Cross. Otherwise the relax timer returns the hero to Hover.
 * Exit switches the collider off and restores vulnerability.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class Hero_Jab : HeroFiniteState
	{
		private const float ATTACK_MOVE_DURATION = 0.2f;
		public float _moveDistance = 0.8f;

		public HeroCollider _heroCollider;
		private float _attackColliderDistance = 1f;

		private Timer _relaxTimer = new Timer(Hero.ATTACK_RELAX_TIME);
		private Timer _attackDuration = new Timer(Hero.ATTACK_DURATION);
		private Timer _moveDuration = new Timer(ATTACK_MOVE_DURATION);

		private bool _attackTriggered;

		public override Enum Name
		{
			get { return HeroState.Jab; }
		}

		protected override void RegisterTransitions()
		{
			AddTransition(HeroTrigger.Relax, HeroState.Hover);
			AddTransition(HeroTrigger.Attack, HeroState.Cross);
			AddTransition(HeroTrigger.DashForward, HeroState.DashForward);
		}

		protected override void OnEnterEnd()
		{
			(IHeroTarget target, Vector3 direction, float magnitude) = _hero.AwarenessTrigger.GetTarget(_moveDistance + _attackColliderDistance);

			// Search reach is the lunge distance plus collider reach, 0.8 + 1 = 1.8 by default. On
			// a miss, magnitude is forced to 2, so the lunge below is 2 - 1 = 1 along the hero's
			// facing.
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

			_hero.Animation.Jab();

			_relaxTimer.Reset();
			_attackDuration.Reset();
			_moveDuration.Reset();
			_attackTriggered = false;

			_hero.Motion.SetDirection(direction, true);
			// The lunge stops the collider reach short of the target's measured distance: a target
			// at 1.5 gives 1.5 - 1 = 0.5.
			InitializeMovement(direction, magnitude - _attackColliderDistance, ATTACK_MOVE_DURATION);

			_heroCollider.Activate();
			_hero.CanBeHurt = false;
		}

		protected override void OnProcessEnd(float deltaTime)
		{
			ProcessMovement(deltaTime);

			if (!_attackTriggered)
			{
				// Once set, it stays true for the rest of the state. A single press at any point
				// chains into Cross on the first frame the attack duration is complete.
				_attackTriggered = PInput.GetInputDown(PAction.Attack);
			}

			// This value only grows, keeping the largest Distance the collider has reported. It is
			// not reset on entry, so it widens later target searches and shortens later lunges.
			_attackColliderDistance = Mathf.Max(_attackColliderDistance, _heroCollider.Distance);
			_attackDuration.Update(deltaTime);

			if (_attackDuration.IsComplete)
			{
				_heroCollider.Deactivate();

				if (_attackTriggered)
				{
					_fsm.RaiseEvent(HeroTrigger.Attack);
					return;
				}
			}

			// The relax timer runs from entry alongside the attack timer. If it completes before
			// an Attack press is recorded, the combo ends in Hover.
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
