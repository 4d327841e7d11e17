/*
 * Moves an enemy in a straight line toward a target set by StartMovement, advancing once per
 * ProcessMovement call, and turns it toward the Hero.
 */
using UnityEngine;

namespace Prototype
{
    public class EnemyMotion : MonoBehaviour
    {
        public bool HasArrived { get; private set; }

        private float _speed;
        private float _arriveDistance;
        private Vector3 _targetPosition;


        public void ProcessMovement(float deltaTime)
        {
            transform.position = Vector3.MoveTowards(transform.position, _targetPosition, _speed * deltaTime);
            // The test is strict, so arriveDistance must be above zero for HasArrived to turn
            // true. Once true, it stays true until the next StartMovement.
            if (Vector3.Distance(transform.position, _targetPosition) < _arriveDistance)
            {
                HasArrived = true;
            }
        }

        public void StartMovement(Vector3 targetPosition, float speed, float arriveDistance)
        {
            _targetPosition = targetPosition;
            _speed = speed;
            _arriveDistance = arriveDistance;

            HasArrived = false;
        }

        public void TurnTowardsPlayer()
        {
           if (Hero.Instance)
            {
                Quaternion rotation = Quaternion.LookRotation((Hero.Instance.transform.position - transform.position).normalized, Vector3.up);
                // Closes 10% of the angle per call, and the look direction keeps its vertical
                // part.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.1f);
            }
        }
    }
}
