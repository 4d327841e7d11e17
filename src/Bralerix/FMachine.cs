/*
 * Works as a state machine over the FState components on this object and its children. Awake
 * initializes each state and enters the first one that is initial. Update passes frame time to the
 * current state, and RaiseEvent follows the current state's transition for a trigger.
 */
using UnityEngine;

namespace Bralerix
{
    public class FMachine : MonoBehaviour
    {
        // DATA
        private FState[] _states;
        private FState _current;

        // PUBLIC
        public void RaiseEvent(System.Enum trigger)
        {
            System.Enum next = _current ? _current.GetTransition(trigger) : null;
            if (next == null) return;

            _current.Exit();
            // Exit runs before the lookup. If no state's Name equals the target, _current becomes
            // null and the machine stops responding.
            _current = System.Array.Find(_states, state => next.Equals(state.Name));
            if (_current) _current.Enter();
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            _states = GetComponentsInChildren<FState>();
            foreach (FState state in _states)
            {
                state.Initialize(this);
            }

            _current = System.Array.Find(_states, state => state.IsInitialState);
            if (_current) _current.Enter();
        }

        protected void Update()
        {
            if (_current) _current.Process(Time.deltaTime);
        }
    }
}
