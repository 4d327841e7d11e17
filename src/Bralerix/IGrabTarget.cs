/*
 * Contract for objects that expose a transform and react to Pointer grab and release.
 */
using UnityEngine;

namespace Bralerix
{
	public interface IGrabTarget
	{
		Transform GetTransform();
		void HandleGrab(Pointer pointer);
		void HandleRelease(Pointer pointer);
	}
}
