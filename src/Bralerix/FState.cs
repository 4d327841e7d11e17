/*
 * The base for a state. A subclass gives its Name, may mark itself initial, adds trigger-to-state
 * pairs in RegisterTransitions, and overrides the hooks FMachine calls on enter, every frame and
 * on exit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bralerix
{
    public abstract class FState : MonoBehaviour
    {
        // DATA
        protected FMachine _fsm;
        /// <summary>
        /// Enum keys compare with Equals, which also checks the type, so a trigger from a different
        /// enum with the same number does not match.
        /// </summary>
        private Dictionary<System.Enum, System.Enum> _transitions = new Dictionary<System.Enum, System.Enum>();

        // PROPERTIES
        public abstract System.Enum Name { get; }
        public virtual bool IsInitialState => false;

        // PUBLIC
        public void Initialize(FMachine fsm)
        {
            _fsm = fsm;
            // Transitions are registered before OnInitializeEnd runs, so that hook can already
            // rely on them.
            RegisterTransitions();
            OnInitializeEnd();
        }

        public System.Enum GetTransition(System.Enum trigger)
        {
            // Null means no transition, and FMachine then leaves the state unchanged.
            return _transitions.TryGetValue(trigger, out System.Enum state) ? state : null;
        }

        public void Enter()
        {
            OnEnterEnd();
        }

        public void Process(float deltaTime)
        {
            OnProcessEnd(deltaTime);
        }

        public void Exit()
        {
            OnExitBegin();
        }

        // PROTECTED
        protected virtual void RegisterTransitions() { }
        protected virtual void OnInitializeEnd() { }
        protected virtual void OnEnterEnd() { }
        protected virtual void OnProcessEnd(float deltaTime) { }
        protected virtual void OnExitBegin() { }

        protected void AddTransition(System.Enum trigger, System.Enum state)
        {
            // Adding the same trigger again replaces its target.
            _transitions[trigger] = state;
        }
    }
}
