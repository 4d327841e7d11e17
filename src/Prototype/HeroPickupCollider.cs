/*
 * Declares a component with no fields or methods of its own.
 */
using UnityEngine;

namespace Prototype
{
    public class HeroPickupCollider : MonoBehaviour
    {

    }
}
