/*
 * Plant state. The hero reaches down and becomes invulnerable, and its cached colliders are
 * switched off. A timer runs in two phases: after 0.2 s one seed is spent and a plant is spawned
 * 0.5 units ahead, then a 0.1 s timer starts and its completion raises Relax. Exit restores
 * vulnerability and the colliders.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class Hero_Plant : HeroFiniteState
	{
		private const float TRANSITION_DURATION = 0.2f;
		private const float PLANT_DURATION = 0.1f;
		private const float PLANT_DISTANCE = 0.5f;

		public GameObject _plantPrefab;

		private bool _hasPlanted;
		private Collider[] _colliders;
		private Timer _timer;

		public override Enum Name
		{
			get { return HeroState.Plant; }
		}

		protected override void RegisterTransitions()
		{
			AddTransition(HeroTrigger.Relax, HeroState.Hover);
			AddTransition(HeroTrigger.Hurt, HeroState.Hurt);
		}

		protected override void OnInitializeEnd()
		{
			base.OnInitializeEnd();
			// Cached once and includes every child collider; they are switched off while planting
			// and back on in OnExitBegin, except the attack colliders, which only attacks switch on.
			_colliders = _hero.transform.GetComponentsInChildren<Collider>();
		}

		protected override void OnEnterEnd()
		{
			_hero.Animation.ReachDown();
			_timer = new Timer(TRANSITION_DURATION);
			_hasPlanted = false;
			_hero.CanBeHurt = false;
			foreach (Collider col in _colliders)
			{
				col.enabled = false;
			}
		}

		protected override void OnProcessEnd(float deltaTime)
		{
			_timer.Update(deltaTime);

			if (_timer.IsComplete)
			{
				// _hasPlanted selects the phase: the first completion plants and the second ends
				// the state, so one plant is spawned per entry.
				if (_hasPlanted)
				{
					_fsm.RaiseEvent(HeroTrigger.Relax);
					return;
				}

				Hero.Instance.AdjustSeeds(-1);
				// Spawned at the motion transform's position plus 0.5 along its forward, with no
				// rotation.
				GameObject.Instantiate(_plantPrefab, _motion.transform.position + _motion.transform.forward * PLANT_DISTANCE, Quaternion.identity);
				_hasPlanted = true;
				_timer = new Timer(PLANT_DURATION);
			}
		}

		protected override void OnExitBegin()
		{
			_hero.CanBeHurt = true;
			foreach (Collider col in _colliders)
			{
				// Colliders carrying a HeroCollider stay off whatever their state was before
				// entry.
				col.enabled = !col.GetComponent<HeroCollider>();
			}
		}
	}
}
