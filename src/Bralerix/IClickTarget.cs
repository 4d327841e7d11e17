/*
 * Contract for objects that expose a transform and react to a Pointer click.
 */
using UnityEngine;

namespace Bralerix
{
    public interface IClickTarget
    {
        Transform GetTransform();
        void HandleClick(Pointer pointer);
    }
}
