/*
 * Sprint state. Each frame it reads world-space move input and returns to Hover when StopSprint is
 * held or the input magnitude drops below the sprint threshold. Otherwise it faces and sprints
 * along that input, and runs the shared main state logic only once the wait timer completes. Exit
 * hides the selection ring when one exists.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class Hero_Sprint : HeroFiniteState
	{
		/// <summary>
		/// Reset on every entry, so each sprint waits 0.1 s before the main state logic.
		/// </summary>
		private Timer _waitTimer = new Timer(0.1f);

		public override Enum Name
		{
			get { return HeroState.Sprint; }
		}

		protected override void RegisterTransitions()
		{
			AddTransition(HeroTrigger.Attack, HeroState.Jab);
			AddTransition(HeroTrigger.Hurt, HeroState.Hurt);
			AddTransition(HeroTrigger.Relax, HeroState.Hover);
			AddTransition(HeroTrigger.Plant, HeroState.Plant);
			AddTransition(HeroTrigger.Harvest, HeroState.Harvest);
		}

		protected override void OnInitializeEnd()
		{
			base.OnInitializeEnd();
		}

		protected override void OnEnterEnd()
		{
			_hero.Animation.DashForward();
			_waitTimer.Reset();
		}

		protected override void OnProcessEnd(float deltaTime)
		{
			_waitTimer.Update(deltaTime);

			Vector3 moveDirection = PInput.GetWorldMove();
			// This check runs before the wait gate, so releasing input ends a sprint even during
			// its first 0.1 s.
			if (PInput.GetInput(PAction.StopSprint) || moveDirection.magnitude < HeroMotion.INPUT_SPRINT_MAGNITUDE)
			{
				_fsm.RaiseEvent(HeroTrigger.Relax);
				return;
			}

			if (_waitTimer.IsComplete)
			{
				ProcessMainStateLogic(deltaTime, moveDirection);
			}
			// Facing and sprint movement are applied on every frame, whether or not the wait is
			// over.
			_motion.SetDirection(moveDirection, false);
			_motion.Sprint(moveDirection);
		}

		protected override void OnExitBegin()
		{
			if (SelectionRing.Instance)
			{
				SelectionRing.Instance.Hide();
			}
		}
	}
}
