/*
 * A distinct Enemy component type that adds no behaviour of its own.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class EnemyShooter : Enemy
    {
    }
}
