/*
 * A weapon held by an enemy. Initialize mounts it on a hand and raises the matching shoulder,
 * AimAtPosition turns it toward a point, and Fire spawns a projectile facing the gun's direction.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class EnemyGun : MonoBehaviour
    {
        public GameObject _projectilePrefab;
        public Transform _spawnLocation;

        public Vector3 _offset;
        public Vector3 _rotation;

        public float _shoulderRotation = 90f;

        private Transform _shoulder;

        private Quaternion _baseShoulderRotation;

        public void AimAtPosition(Vector3 targetPosition)
        {
            // Setting the target to the gun's height limits aiming to a turn around the vertical
            // axis.
            targetPosition.y = transform.position.y;
            transform.rotation = Quaternion.LookRotation((targetPosition - transform.position).normalized, Vector3.up);
        }

        public void Fire()
        {
            SimpleSounds.Play("sfx_enemy_shoot", 1f);
            Instantiate(_projectilePrefab, _spawnLocation.position, transform.rotation);
        }

        public void ResetRotation()
        {
            transform.localRotation = Quaternion.Euler(_rotation);
        }

        // PUBLIC INSTANCE

        public void Initialize(Transform hand, Transform shoulder)
        {
            transform.parent = hand;

            _shoulder = shoulder;
            _baseShoulderRotation = _shoulder.localRotation;
            // The shoulder is turned _shoulderRotation degrees about its local X axis, relative to
            // the rotation it had before mounting.
            _shoulder.localRotation = _baseShoulderRotation * Quaternion.Euler(Vector3.right * _shoulderRotation);

            transform.localPosition = _offset;
            transform.localRotation = Quaternion.Euler(_rotation);
        }

        protected void Update()
        {
        }
    }
}
