/*
 * Empty component that only tags a GameObject.
 */
using UnityEngine;

namespace Prototype
{
    public class SpawnLocationCrate : MonoBehaviour
    {
    }
}
