/*
 * Hurt state of the hero's state machine. On entry it plays the hurt animation and sound, makes
 * the hero invulnerable and starts a 0.3 s push along the hero's backward direction. Each step
 * advances that movement and the timer. When the timer completes it raises Die if the hero is
 * dead, otherwise Relax back to Hover, and exit restores vulnerability.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class Hero_Hurt : HeroFiniteState
	{
		private const float HURT_TIME = 0.3f;
		public float _moveDistance = 0.4f;

		private Timer _timer;

		public override Enum Name
		{
			get { return HeroState.Hurt; }
		}

		protected override void RegisterTransitions()
		{
			AddTransition(HeroTrigger.Relax, HeroState.Hover);
			AddTransition(HeroTrigger.Die, HeroState.Die);
		}

		protected override void OnInitializeEnd()
		{
			base.OnInitializeEnd();
		}

		protected override void OnEnterEnd()
		{
			_hero.Animation.Hurt();
			_timer = new Timer(HURT_TIME);
			_hero.CanBeHurt = false;
			// The push gets the same duration as the state timer, so movement and state end
			// together.
			InitializeMovement(-_hero.Motion.transform.forward, _moveDistance, HURT_TIME);
			SimpleSounds.Play("sfx_hero_hurt");
		}

		protected override void OnProcessEnd(float deltaTime)
		{
			ProcessMovement(deltaTime);
			_timer.Update(deltaTime);

			if (_timer.IsComplete)
			{
				if (_hero.IsDead)
				{
					_fsm.RaiseEvent(HeroTrigger.Die);
				}
				else
				{
					_fsm.RaiseEvent(HeroTrigger.Relax);
				}
				return;
			}
		}

		protected override void OnExitBegin()
		{
			_hero.CanBeHurt = true;
		}
	}
}
