/*
 * Second strike of the hero's combo: it lunges toward a nearby target, enables the attack hitbox
 * for ATTACK_DURATION, and keeps the hero invulnerable until the state exits. A further Attack
 * press during the strike chains into KickFront once the hitbox closes. Otherwise Relax after
 * ATTACK_RELAX_TIME returns the hero to Hover.
 */
using System;
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class Hero_Cross : HeroFiniteState
    {
        // CONFIGURATION
        private const float ATTACK_MOVE_DURATION = 0.2f;
        public float _moveDistance = 0.6f;

        // COMPONENTS
        public HeroCollider _heroCollider;

        // DATA
        private float _attackColliderDistance = 1;
        private Timer _relaxTimer = new Timer(Hero.ATTACK_RELAX_TIME);
        private Timer _attackDuration = new Timer(Hero.ATTACK_DURATION);
        private Timer _moveDuration = new Timer(ATTACK_MOVE_DURATION);
        private bool _attackTriggered = false;

        // PROPERTIES
        public override Enum Name => HeroState.Cross;
        
        // PROTECTED
        protected override void RegisterTransitions()
        {
            AddTransition(HeroTrigger.Relax, HeroState.Hover);
            AddTransition(HeroTrigger.Attack, HeroState.KickFront);
            AddTransition(HeroTrigger.DashForward, HeroState.DashForward);
        }

        protected override void OnEnterEnd()
        {
            // Get a target and distance to them
            (IHeroTarget target, Vector3 moveDir, float distance) = _hero.AwarenessTrigger.GetTarget(_moveDistance + _attackColliderDistance);

            // No target to attack
            if (target == null)
            {
                // The search radius starts at 0.6 + 1 = 1.6. A miss lunges 2 - 1 = 1 unit forward.
                // A target 1.4 away moves the hero 0.4, leaving the hitbox's reach to cover the
                // rest. A target nearer than the reach gives a negative distance and moves the
                // hero back.
                distance = 2;
                moveDir = _hero.transform.forward;
                SimpleSounds.Play("sfx_hero_attack_miss", 1);
            }
            else
            {
                SimpleSounds.Play("sfx_hero_attack", 1);
                CameraController.Instance.ZoomIn();
            }

            // Initiate an attack animation
            _hero.Animation.Cross();
            // The timers are reused across entries, so they are reset each time the state starts.
            _relaxTimer.Reset();
            _attackDuration.Reset();
            _moveDuration.Reset();
            _attackTriggered = false;

            // Lunging towards target until they collide
            _hero.Motion.SetDirection(moveDir, true);
            InitializeMovement(moveDir, distance - _attackColliderDistance, ATTACK_MOVE_DURATION);

            // Expand attack collider
            _heroCollider.Activate();
            // The hero stays invulnerable until OnExitBegin restores CanBeHurt.
            _hero.CanBeHurt = false;
        }

        protected override void OnProcessEnd(float deltaTime)
        {
            ProcessMovement(deltaTime);

            // Buffers an Attack press made at any point during the strike.
            if(_attackTriggered == false) { _attackTriggered = PInput.GetInputDown(PAction.Attack); }

            // Track range of attack collider
            _attackColliderDistance = Mathf.Max(_attackColliderDistance, _heroCollider.Distance);

            // Attack timing 
            _attackDuration.Update(deltaTime);
            // After 0.3 seconds the hitbox is switched off, again on each later frame, and a
            // buffered press chains to KickFront before relax timing is checked.
            // _attackColliderDistance above only grows and is kept across entries, which widens
            // later target searches.
            if(_attackDuration.IsComplete)
            {
                _heroCollider.Deactivate();
                if(_attackTriggered)
                {
                    _fsm.RaiseEvent(HeroTrigger.Attack);
                    return;
                }
            }

            // Relax timing
            _relaxTimer.Update(deltaTime);
            // With no chained attack, 0.5 seconds in the state ends in Hover.
            if(_relaxTimer.IsComplete)
            {  
                _fsm.RaiseEvent(HeroTrigger.Relax);
            }
        }

        protected override void OnExitBegin()
        {
            _heroCollider.Deactivate();
            _hero.CanBeHurt = true;
        }
    }
}
