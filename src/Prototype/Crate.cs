/*
 * A breakable crate the Hero can attack. TakeDamage counts three health points down, playing a
 * push and vibration on each surviving hit and swapping the intact model for the cracked one when
 * one point is left. At zero, Die turns each cracked piece into a physics body flung outward,
 * detaches the crate from every awareness trigger, spawns seeds in a ring and starts a
 * three-second timer, after which Update destroys the object. Until then, Update plays the
 * vibration by sliding the crate and jittering both models until the timer finishes.
 */
using Bralerix;
using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class Crate : MonoBehaviour, IHeroTarget
    {
        public GameObject _normal;
        public GameObject _cracked;
        public GameObject _crackedInternal;

        public GameObject _seedsPrefab;

        public PhysicMaterial _debrisMaterial;

        // IHeroTarget

        public void Die(Vector3 forceDirection)
        {
            _collider.enabled = false;
            _isDead = true;

            Renderer[] renderers = _cracked.GetComponentsInChildren<Renderer>();
            int debrisLayer = LayerMask.NameToLayer("Debris");
            // Each crate gets its own copy of the debris material, which OnDestroy frees.
            _debrisMaterialInstance = Instantiate(_debrisMaterial);
            foreach (var renderer in renderers)
            {
                // Add collider
                BoxCollider boxCollider = renderer.gameObject.AddComponent<BoxCollider>();
                boxCollider.material = _debrisMaterialInstance;

                renderer.gameObject.layer = debrisLayer;

                // Add rigidbody
                Rigidbody rigidbody = renderer.gameObject.AddComponent<Rigidbody>();
                // Each piece gets an outward impulse of 5 from the crate centre, plus 3 along the
                // hit direction, plus a random spin.
                rigidbody.AddForce((renderer.transform.position - transform.position).normalized * 5f, ForceMode.Impulse);
                rigidbody.AddForce(forceDirection * 3f, ForceMode.Impulse);
                rigidbody.AddTorque(Random.insideUnitSphere * Random.Range(90, 360), ForceMode.Impulse);
            }

            // Walks backward so the indices stay valid even if RemoveTarget calls back into
            // ExitAwareness and shrinks the list.
            for (int iTrigger = _awarenessTriggers.Count - 1; iTrigger >= 0; --iTrigger)
            {
                _awarenessTriggers[iTrigger].RemoveTarget(this);
            }
            _awarenessTriggers.Clear();

            _crackedInternal.SetActive(false);

            CameraShake.Shake(0.4f, 4f, 0.75f, true);

            // Spawn seeds
            float deltaAngle = 360f / SEED_COUNT;
            // A SEED_COUNT of 6 gives a 60 degree step, so the seeds face 0, 60 and so on up to
            // 300 degrees around the vertical axis.
            for (int iSeed = 0; iSeed < SEED_COUNT; ++iSeed)
            {
                Quaternion rotation = Quaternion.AngleAxis(deltaAngle * iSeed, Vector3.up);
                GameObject.Instantiate(_seedsPrefab, transform.position + Vector3.up * 0.5f, rotation);
            }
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
            Vector3 vectorFromTarget = (attackerPosition - transform.position).normalized;
            vectorFromTarget.y = 0f;
            // The direction is normalized before y is cleared, so a height difference shortens it.
            // The point lies at most 0.25 horizontally from the centre, toward the attacker.
            return transform.position + vectorFromTarget * 0.25f;
        }

        public bool IsAlive()
        {
            return !_isDead;
        }

        public void TakeDamage(int amount, Vector3 forceDirection)
        {
            if (_isDead) { return; }

            _health -= amount;

            // Starting at 3, a damage of 1 leaves 2 (push only), the next leaves 1 (cracked model
            // shown) and the next leaves 0 (destroyed). A single damage of 3 goes straight to
            // destruction.
            if (_health >= 2)
            {
                HandleImpact(forceDirection);
                SimpleSounds.Play("sfx_crate_hit", 1f);
            }
            else if (_health == 1)
            {
                HandleImpact(forceDirection);
                _normal.SetActive(false);
                _cracked.SetActive(true);
                SimpleSounds.Play("sfx_crate_hit", 1f);
            }
            else if (_health <= 0)
            {
                _normal.SetActive(false);
                _cracked.SetActive(true);
                SimpleSounds.Play("sfx_crate_hit", 1f);
                SimpleSounds.Play("sfx_crate_destroy", 1f);
                Die(forceDirection);
            }
        }



        private void HandleImpact(Vector3 forceDirection)
        {
            _vibrationTimer.Reset();

            _startPosition = transform.position;
            forceDirection.y = 0f;
            // The push length scales with the flattened force vector and is 0.3 for a unit
            // horizontal direction.
            _endPosition = _startPosition + forceDirection * PUSH_DISTANCE;

            CameraShake.Shake(0.15f, 1.5f, 0.15f);
        }

        // FRAMEWORK

        protected void Awake()
        {
            _normal.SetActive(true);
            _cracked.SetActive(false);

            _collider = GetComponent<Collider>();
            _collider.enabled = true;

            _awarenessTriggers = new List<AwarenessTrigger>();

            _vibrationTimer = new Bralerix.Timer(VIBRATION_DURATION);
            // The timer is finished from the start, so Update plays no vibration until the first
            // hit resets it.
            _vibrationTimer.FinishNow();

            _dieTimer = new Bralerix.Timer(3f);
        }

        protected void Update()
        {
            // Once dead, only the die timer runs, and the object is destroyed three seconds after
            // Die.
            if (_isDead)
            {
                _dieTimer.Update(Time.deltaTime);
                if (_dieTimer.IsComplete)
                {
                    GameObject.Destroy(this.gameObject);
                }

                return;
            }

            if (!_vibrationTimer.IsComplete)
            {
                _vibrationTimer.Update(Time.deltaTime);

                float motionCurve = MotionCurve.GetCurveForPercentComplete(_vibrationTimer.t, MotionCurveType.Limit);
                transform.position = Vector3.Lerp(_startPosition, _endPosition, motionCurve);

                if (_vibrationTimer.IsComplete)
                {
                    _normal.transform.localPosition = Vector3.zero;
                    _cracked.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // This is a horizontal jitter of up to 0.3, scaled by one minus the curve, so
                    // it fades as the push completes. y is cleared to keep both models at their
                    // rest height.
                    Vector3 errors = Random.insideUnitSphere * VIBRATION_DISTANCE * (1f - motionCurve);
                    errors.y = 0f;
                    _normal.transform.localPosition = errors;
                    _cracked.transform.localPosition = errors;
                }
            }
        }

        protected void OnDestroy()
        {
            Destroy(_debrisMaterialInstance);
        }

        // PRIVATE

        private const float VIBRATION_DURATION = 0.3f;
        private const float PUSH_DISTANCE = 0.3f;
        private const float VIBRATION_DISTANCE = 0.3f;
        private const int SEED_COUNT = 6;

        private int _health = 3;
        private bool _isDead = false;

        private Collider _collider;

        private List<AwarenessTrigger> _awarenessTriggers;

        private PhysicMaterial _debrisMaterialInstance;

        private Bralerix.Timer _vibrationTimer;
        private Bralerix.Timer _dieTimer;
        private Vector3 _startPosition;
        private Vector3 _endPosition;
    }
}
