/*
 * Declares the DashBack hero state, with no transitions and empty enter, process and exit hooks.
 */
using System;
using UnityEngine;

namespace Prototype
{
    public class Hero_DashBack : HeroFiniteState
    {
        public override Enum Name => HeroState.DashBack;

        protected override void RegisterTransitions() { }

        protected override void OnEnterEnd() { }

        protected override void OnProcessEnd(float deltaTime) { }

        protected override void OnExitBegin() { }
    }
}
