/*
 * Keeps a scene-wide registry of PickupSeeds, reached through Instance once Awake has set it.
 * Callers register and unregister seeds. Destroyed seeds can stay in the list as Unity-null
 * entries, so queries skip them and a null argument purges them. HasObjectInRange tests horizontal
 * distance against each live seed, and ClearAll destroys every registered seed and empties the
 * list.
 */
using System.Collections.Generic;
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class SeedManager : MonoBehaviour
    {
        private List<PickupSeeds> _seeds;
        
        public static SeedManager Instance { get; private set; }
        /// <summary>
        /// Also counts destroyed entries that are still listed, until a null Register or Unregister
        /// call purges them.
        /// </summary>
        public int SeedCount => _seeds.Count;


        public void ClearAll()
        {
            foreach (var item in _seeds)
            {
                if (item)
                {
                    Destroy(item.gameObject);
                }
            }
            _seeds.Clear();
        }
        
        
        public bool HasObjectInRange(Vector3 position, float radius)
        {
            foreach (var item in _seeds)
            {
                if (item)
                {
                    // Copying the seed's height into the local copy of position makes the test
                    // ignore y. For example, (0,5,0) against a seed at (3,0,4) gives distance 5,
                    // which is not less than a radius of 5.
                    position.y = item.transform.position.y;

                    var distance = Vector3.Distance(position, item.transform.position);
                    if (distance < radius)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        public void Register(PickupSeeds seed)
        {
            if (seed == null)
            {
                // A null argument is treated as a cue to remove every destroyed or null entry
                // before warning.
                _seeds.RemoveAll(item => item == null);
                Debug.LogWarning($"Null value passed to {nameof(SeedManager)}");
                return;
            }

            // The Contains check keeps each seed in the list at most once.
            if (_seeds.Contains(seed) == false)
            {
                _seeds.Add(seed);
            }
        }


        public void Unregister(PickupSeeds seed)
        {
            if (seed == null)
            {
                _seeds.RemoveAll(item => item == null);
                Debug.LogWarning($"Null value passed to {nameof(SeedManager)}");
                return;
            }

            if (_seeds.Contains(seed))
            {
                _seeds.Remove(seed);
            }
        }


        protected void Awake()
        {
            Instance = this;
            _seeds = new List<PickupSeeds>();
        }
    }
}
