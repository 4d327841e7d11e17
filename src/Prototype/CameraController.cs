/*
 * Keeps the camera on a pitched pivot that tracks the Hero from a fixed angle. Awake builds the
 * pivot and parents the camera to it, and Start attaches to the Hero. Each LateUpdate eases the
 * camera's distance toward the close or far value chosen by ZoomIn and ZoomOut, then moves the
 * pivot onto the followed transform.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    // A simple third-person camera controller designed for static fixed-angle viewing of the 
    // Hero, with the ability to zoom in/out.
    public class CameraController : MonoBehaviour
    {
        // PUBLIC INSTANCE

        public static CameraController Instance { get; private set; }

        // INTERFACE

        public void FollowHero(bool instantly = false)
        {
            if (Hero.Instance)
            {
                // Only the transform is kept. If no Hero exists yet, the pivot stays where it is
                // until FollowHero is called again.
                _followTransform = Hero.Instance.transform;
            }
        }

        public void StopFollowingHero()
        {
            _followTransform = null;
        }

        public void ZoomIn()
        {
            _zoom = true;
        }

        public void ZoomOut()
        {
            _zoom = false;
        }

        // FRAMEWORK

        protected void Awake()
        {
            Instance = this;
            _pivot = new GameObject("Camera Pivot").transform;
            transform.parent = _pivot;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        protected void Start()
        {
            FollowHero();
            // Starting at the far distance means the first frames show no zoom-out animation.
            _distance = _farDistance;
        }

        protected void LateUpdate()
        {
            _pivot.transform.rotation = Quaternion.Euler(Vector3.right * _pitchAngle);

            // Follow zoom logic
            if (_zoom)
            {
                // Each frame closes 10% of the remaining gap, so going from 12 toward 5 gives 11.3
                // on the first frame. Zooming out closes 2%, so it is slower, and both rates
                // depend on frame rate.
                _distance = Mathf.Lerp(_distance, _closeDistance, 0.1f);
            }
            else
            {
                _distance = Mathf.Lerp(_distance, _farDistance, 0.02f);
            }

            transform.localPosition = Vector3.back * _distance;

            // Follow position
            if (_followTransform)
            {
                _pivot.position = _followTransform.position + Vector3.up * _heroHeight + _heroOffset;
            }

            // Keep level in world space, in case pivot/camera rotations don't intend this
            transform.localRotation = Quaternion.identity;
        }

        // PRIVATE

        [Header("Hero Settings")]
        public float _heroHeight = 1f;
        public Vector3 _heroOffset = Vector3.zero;

        public float _pitchAngle = 30f;
        public float _closeDistance = 5f;
        public float _farDistance = 12f;

        private bool _zoom;
        private float _distance;

        private Transform _followTransform;
        private Transform _pivot;
    }
}
