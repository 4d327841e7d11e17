/*
 * Implements IHeroTarget as a breakable practice target that starts with three health. Any hit
 * that leaves health at 1 or more starts a short horizontal push with a fading jitter, which
 * Update drives from _vibrationTimer. Dropping to exactly 1 swaps the normal model for the cracked
 * one, and reaching 0 or below calls Die, which turns the cracked pieces into physics debris.
 * AwarenessTrigger objects register through EnterAwareness and ExitAwareness, and Die removes the
 * dummy from each of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Bralerix;

namespace Prototype
{
    public class PracticeDummy : MonoBehaviour, IHeroTarget
    {
        /// <summary>
        /// Seconds the push and jitter last after a hit; Awake uses it as the vibration Timer's
        /// duration.
        /// </summary>
        private const float VIBRATION_DURATION = 0.3f;
        /// <summary>
        /// Scales the flattened force direction into the push offset, so a unit direction moves the
        /// dummy 0.3 units.
        /// </summary>
        private const float PUSH_DISTANCE = 0.3f;
        /// <summary>
        /// Largest jitter radius, applied at the start of the vibration and fading to zero by its
        /// end.
        /// </summary>
        private const float VIBRATION_DISTANCE = 0.3f;

        /// <summary>
        /// _normal is shown while health is 2 or more; _cracked replaces it at health 1, and Die
        /// turns its child renderers into debris.
        /// </summary>
        public GameObject _normal;
        public GameObject _cracked;
        
        private bool _isDead;
        /// <summary>
        /// From 3, hits of 1 go 2 (push only), then 1 (push and crack), then 0 (Die).
        /// </summary>
        private int _health = 3;
        private Collider _collider;

        /// <summary>
        /// AwarenessTrigger objects that currently hold this dummy as a target; Die walks this list
        /// to remove the dummy from each one.
        /// </summary>
        private System.Collections.Generic.List<AwarenessTrigger> _awarenessTriggers;

        private Timer _vibrationTimer;
        /// <summary>
        /// Start and end of the current push; each hit recomputes them, and Update lerps between
        /// them.
        /// </summary>
        private Vector3 _startPosition;
        private Vector3 _endPosition;


        /// <summary>
        /// Disables the collider and marks the dummy dead, then gives each cracked child renderer a
        /// BoxCollider, a Rigidbody and two impulses: 5 outward from the dummy's centre and 3 along
        /// forceDirection.
        /// </summary>
        public void Die(Vector3 forceDirection)
        {
            _collider.enabled = false;
            _isDead = true;

            var renderers = _cracked.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.gameObject.AddComponent<BoxCollider>();
                var rigidbody = renderer.gameObject.AddComponent<Rigidbody>();
                rigidbody.AddForce((renderer.transform.position - transform.position).normalized * 5.0f, ForceMode.Impulse);
                rigidbody.AddForce(forceDirection * 3.0f, ForceMode.Impulse);
            }

            // Walking backwards keeps the indices valid if RemoveTarget calls ExitAwareness and
            // shrinks this list during the loop.
            for (int i = _awarenessTriggers.Count - 1; i >= 0; i--)
            {
                _awarenessTriggers[i].RemoveTarget(this);
            }
            _awarenessTriggers.Clear();

            // A stronger and longer camera shake than the per-hit shake in HandleImpact.
            CameraShake.Shake(0.4f, 4, 0.75f);
        }


        public void EnterAwareness(AwarenessTrigger awarenessTrigger)
        {
            // There is no duplicate check, so entering the same trigger twice adds it twice, and
            // List.Remove in ExitAwareness drops only one copy.
            _awarenessTriggers.Add(awarenessTrigger);
        }


        public void ExitAwareness(AwarenessTrigger awarenessTrigger)
        {
            _awarenessTriggers.Remove(awarenessTrigger);
        }
        
        
        public Vector3 GetAttackTargetPosition(Vector3 attackerPosition)
        {
            // The attacker's position is ignored; attacks always aim at the dummy's pivot.
            return transform.position;
        }


        public bool IsAlive()
        {
            return _isDead == false;
        }


        public void TakeDamage(int amount, Vector3 forceDirection)
        {
            // Hits on a dead dummy are ignored, so TakeDamage can lead to Die at most once.
            if (_isDead)
                return;

            // A single hit of 2 from full health lands on 1 and cracks the model at once; a hit of
            // 3 or more skips cracking and kills.
            _health -= amount;

            if (_health >= 2)
            {
                HandleImpact(forceDirection);
            }
            else if (_health == 1)
            {
                HandleImpact(forceDirection);

                _normal.SetActive(false);
                _cracked.SetActive(true);
            }
            else if (_health <= 0)
            {
                Die(forceDirection);
            }
        }


        private void HandleImpact(Vector3 forceDirection)
        {
            // Restarting the timer makes Update replay the push even if an earlier one is still
            // running.
            _vibrationTimer.Reset();

            _startPosition = transform.position;
            // Zeroing y keeps the push horizontal. The push starts from the current position, so a
            // hit during a push continues from wherever the dummy is.
            forceDirection.y = 0.0f;
            _endPosition = _startPosition + forceDirection * PUSH_DISTANCE;

            CameraShake.Shake(0.15f, 1.5f, 0.15f, false);
        }


        protected void Awake()
        {
            _normal.SetActive(true);
            _cracked.SetActive(false);

            _collider = GetComponent<Collider>();
            _collider.enabled = true;

            _awarenessTriggers = new System.Collections.Generic.List<AwarenessTrigger>();

            _vibrationTimer = new Timer(VIBRATION_DURATION);
            // Finishing the timer at once keeps Update from running a push before the first hit.
            _vibrationTimer.FinishNow();
        }


        protected void Update()
        {
            if (_vibrationTimer.IsComplete == false)
            {
                _vibrationTimer.Update(Time.deltaTime);
                // Linear timer progress is reshaped by the Limit curve before it drives the lerp.
                var t = MotionCurve.GetCurveForPercentComplete(_vibrationTimer.t, MotionCurveType.Limit);

                transform.position = Vector3.Lerp(_startPosition, _endPosition, t);

                // On the final frame both models are re-centred, so no jitter offset is left
                // behind.
                if (_vibrationTimer.IsComplete)
                {
                    _normal.transform.localPosition = Vector3.zero;
                    _cracked.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // Random horizontal offset scaled by 1 - t so the shake fades as the push
                    // completes; at t = 0.5 it is at most 0.15. Both models get the same offset,
                    // so a crack mid-shake stays in place.
                    var random = Random.insideUnitSphere * VIBRATION_DISTANCE * (1.0f - t);
                    random.y = 0.0f;

                    _normal.transform.localPosition = random;
                    _cracked.transform.localPosition = random;
                }
            }
        }
    }
}
