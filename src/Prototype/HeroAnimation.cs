/*
 * Maps each hero action to an Animator trigger, so states call a named method instead of setting
 * trigger strings themselves.
 */
using UnityEngine;

namespace Prototype
{
    public class HeroAnimation : MonoBehaviour
    {
        /// <summary>
        /// Each method sets one trigger, and each trigger name must match a parameter in this
        /// Animator's controller.
        /// </summary>
        public Animator _animator = null;

        public void DashBackward()
        {
            _animator.SetTrigger("Dash_Back");
        }

        public void DashForward()
        {
            _animator.SetTrigger("Dash_Forward");
        }

        public void Cross()
        {
            _animator.SetTrigger("Cross_Right");
        }

        public void Hurt()
        {
            _animator.SetTrigger("Hurt");
        }

        public void Jab()
        {
            _animator.SetTrigger("Jab_Left");
        }

        public void KickFront()
        {
            _animator.SetTrigger("Kick_Front");
        }

        public void Hover()
        {
            _animator.SetTrigger("Hover");
        }

        public void ReachDown()
        {
            _animator.SetTrigger("Reach_Down");
        }
    }
}
