/*
 * Plays the hero's death. On entry it disables every hero collider, notifies the session and the
 * camera, and makes the hero invulnerable. Each frame it spins and sinks the body and drops up to
 * eight seeds at the death spot, one per interval. After DIE_DURATION it calls HandlePlayerDieEnd
 * on the Session.
 */
using System;
using UnityEngine;

namespace Prototype
{
    public class Hero_Die : HeroFiniteState
    {
        private const float ROTATION_SPEED = 360;
        private const float SINK_DISTANCE = 3;
        private const int MAX_SEED_RELEASE = 8;

        // DATA 
        private float _sinkSpeed = 0;
        private Bralerix.Timer _seedSpawnTimer;
        private int _seedSpawnCount;
        private Bralerix.Timer _timer = null;
        private Vector3 _deathPosition;
        public override Enum Name => HeroState.Die;

        protected override void RegisterTransitions() { }

        protected override void OnInitializeEnd()
        {
            base.OnInitializeEnd();
        }

        protected override void OnEnterEnd()
        {
            // Disable all colliders
            foreach(Collider c in _hero.transform.GetComponentsInChildren<Collider>())
            {
                c.enabled = false;
            }

            // Play death animation
            _hero.Animation.Hurt();
            _timer = new Bralerix.Timer(Hero.DIE_DURATION);

            // The body sinks at one unit per second while spinning at 360 degrees per second.
            _sinkSpeed = 1;

            Session.Instance.HandlePlayerDieBegin();
            _hero.CanBeHurt = false;
            CameraController.Instance.StopFollowingHero();
            // Seeds drop over about two seconds: 4 seeds give a 0.5 second interval, and 10 seeds
            // are capped to 8 at 0.25 seconds. FinishNow makes the first drop happen on the first
            // processed frame.
            _seedSpawnCount = Mathf.Min(_hero.Seeds, MAX_SEED_RELEASE);
            if(_seedSpawnCount > 0)
            {
                float spawnDuration = 2f / _seedSpawnCount; 
                _seedSpawnTimer = new Bralerix.Timer(spawnDuration);
                _deathPosition = _motion.transform.position + Vector3.up * 0.5f;
                _seedSpawnTimer.FinishNow();
            }
            else
            {
                // A timer exists even with no seeds, so OnProcessEnd can update it
                // unconditionally.
                _seedSpawnTimer = new Bralerix.Timer(1);
            }
        }

        protected override void OnProcessEnd(float deltaTime)
        {
            // Advance time
            _timer.Update(deltaTime);

            // Sink and spin
            _motion.transform.Rotate(Vector3.up * ROTATION_SPEED * deltaTime);
            _motion.transform.position += Vector3.down * _sinkSpeed * deltaTime;

            _seedSpawnTimer.Update(deltaTime);
            if(_seedSpawnCount > 0 && _seedSpawnTimer.IsComplete)
            {
                // Each drop spawns a seed and takes one from the hero, so the seeds held and the
                // seeds released stay in step.
                Session.Instance.SpawnSeed(_deathPosition, _motion.transform.forward);
                Hero.Instance.AdjustSeeds(-1);
                _seedSpawnCount--;
                _seedSpawnTimer.Reset();
            }

            // Death sequence complete
            if(_timer.IsComplete)
            {
                Session.Instance.HandlePlayerDieEnd();
            }
        }

        protected override void OnExitBegin() { }
    }
}
