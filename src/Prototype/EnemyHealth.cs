/*
 * Takes hits on an enemy and tracks its three health points. Each hit plays a sound. Surviving
 * hits push and vibrate the enemy and switch the EnemyMesh to its cracked look, then its naked
 * one. Reaching zero detaches the enemy from every awareness trigger, shakes the camera and
 * destroys the object at once. Update runs the vibration, sliding the enemy and jittering its
 * _origin child.
 */
using Bralerix;
using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class EnemyHealth : MonoBehaviour, IHeroTarget
    {
        public float _heroAttackRadius = 1f;

        public Collider _collider;
        public Transform _origin;

        // IHeroTarget

        public void Die(Vector3 forceDirection)
        {
            _collider.enabled = false;
            _isDead = true;

            // Walking backward keeps the indices valid even if RemoveTarget shrinks the list
            // through ExitAwareness.
            for (int iTrigger = _awarenessTriggers.Count - 1; iTrigger >= 0; --iTrigger)
            {
                _awarenessTriggers[iTrigger].RemoveTarget(this);
            }
            _awarenessTriggers.Clear();

            CameraShake.Shake(0.4f, 4f, 0.75f, true);

            Destroy(this.gameObject);
        }

        // IHeroTarget

        public void EnterAwareness(AwarenessTrigger awarenessTrigger)
        {
            _awarenessTriggers.Add(awarenessTrigger);
        }

        public void ExitAwareness(AwarenessTrigger awarenessTrigger)
        {
            _awarenessTriggers.Remove(awarenessTrigger);
        }

        public Vector3 GetAttackTargetPosition(Vector3 attackerPosition)
        {
            // Height is matched before normalizing, so the point is always _heroAttackRadius away
            // horizontally. An attacker straight above gives a zero vector, so the enemy's own
            // position is returned.
            attackerPosition.y = transform.position.y;
            Vector3 vectorFromTarget = (attackerPosition - transform.position).normalized;
            return transform.position + vectorFromTarget * _heroAttackRadius;
        }

        public bool IsAlive()
        {
            return !_isDead;
        }

        public void TakeDamage(int amount, Vector3 forceDirection)
        {
            if (_isDead) { return; }

            _health -= amount;

            SimpleSounds.Play("sfx_hero_attack_hit", 1f);

            // Only the exact values 2 and 1 change the look. A damage of 2 from full health lands
            // on 1 and goes straight to Naked, and damage that leaves health at 3 or more plays
            // just the hit sound.
            if (_health == 2)
            {
                HandleImpact(forceDirection);
                _mesh.SetState(EnemyMesh.State.Cracked);
            }
            else if (_health == 1)
            {
                HandleImpact(forceDirection);
                _mesh.SetState(EnemyMesh.State.Naked);
            }
            else if (_health <= 0)
            {
                SimpleSounds.Play("sfx_enemy_die", 1f);
                Die(forceDirection);
            }
        }

        // PRIVATE

        private void HandleImpact(Vector3 forceDirection)
        {
            _vibrationTimer.Reset();

            _startPosition = transform.position;
            forceDirection.y = 0f;
            // The push is 0.5 along the flattened force direction.
            _endPosition = _startPosition + forceDirection * PUSH_DISTANCE;

            CameraShake.Shake(0.15f, 1.5f, 0.15f);
        }

        private const float VIBRATION_DURATION = 0.3f;
        private const float PUSH_DISTANCE = 0.5f;
        private const float VIBRATION_DISTANCE = 0.3f;
        private const float BASE_HEIGHT = 0.6f;

        private int _health = 3;
        private bool _isDead = false;
        private EnemyMesh _mesh;

        private List<AwarenessTrigger> _awarenessTriggers;

        private Bralerix.Timer _vibrationTimer;
        private Vector3 _startPosition;
        private Vector3 _endPosition;


        // FRAMEWORK

        protected void Awake()
        {
            _mesh = GetComponent<EnemyMesh>();

            _collider.enabled = true;

            _awarenessTriggers = new List<AwarenessTrigger>();

            _vibrationTimer = new Bralerix.Timer(VIBRATION_DURATION);
            // The timer is finished from the start, so no vibration plays before the first hit.
            _vibrationTimer.FinishNow();
        }

        protected void Update()
        {
            if (!_vibrationTimer.IsComplete)
            {
                _vibrationTimer.Update(Time.deltaTime);

                float motionCurve = MotionCurve.GetCurveForPercentComplete(_vibrationTimer.t, MotionCurveType.Limit);
                transform.position = Vector3.Lerp(_startPosition, _endPosition, motionCurve);

                if (_vibrationTimer.IsComplete)
                {
                    _origin.transform.localPosition = Vector3.up * BASE_HEIGHT;
                }
                else
                {
                    Vector3 errors = Random.insideUnitSphere * VIBRATION_DISTANCE * (1f - motionCurve);
                    // y holds BASE_HEIGHT, the same 0.6 offset that is restored when the timer
                    // completes, so only the horizontal position shakes.
                    errors.y = BASE_HEIGHT;
                    _origin.transform.localPosition = errors;
                }
            }
        }
    }
}
