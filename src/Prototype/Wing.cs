/*
 * Animates a wing by reparenting it to _parent on Awake and, on a repeating 1-second timer,
 * swinging its local X angle from the start of _angleRange to its end and back. _inverse flips the
 * fixed 90-degree Y and Z angles to -90.
 */
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Wing : MonoBehaviour
    {
        public Transform _parent;

        public FloatRange _angleRange;
        public bool _inverse;
        
        private Timer _timer;


        protected void Awake()
        {
            transform.parent = _parent;

            _timer = new Timer(1);
        }


        protected void Update()
        {
            _timer.Update(Time.deltaTime);
            
            // sin(t·π) rises and falls once per cycle: t = 0.5 gives 1, the far end of the range,
            // and t = 0 or 1 gives the start.
            var t = Mathf.Sin(_timer.t * Mathf.PI);
            var angle = _angleRange.Lerp(t);
            var inverse = 90 * (_inverse ? -1 : 1);

            transform.localRotation = Quaternion.Euler(new Vector3(angle, inverse, inverse));

            if (_timer.IsComplete)
            {
                _timer.Reset();
            }
        }
    }
}
