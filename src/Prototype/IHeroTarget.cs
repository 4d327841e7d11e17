/*
 * Contract for things the hero can attack: where to aim, whether it is alive, awareness-trigger
 * entry and exit, and directional damage.
 */
using UnityEngine;

namespace Prototype
{
    public interface IHeroTarget
    {
        Vector3 GetAttackTargetPosition(Vector3 attackerPosition);
        bool IsAlive();
        void EnterAwareness(AwarenessTrigger awarenessTrigger);
        void ExitAwareness(AwarenessTrigger awarenessTrigger);
        void TakeDamage(int amount, Vector3 direction);
    }
}
