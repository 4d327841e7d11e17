/*
 * Keeps the list of live flowers for the scene and answers spatial queries over it. Awake
 * publishes the single Instance and creates the list. RegisterFlower and UnregisterFlower are
 * called from each Flower's Start, Harvest, Shatter and OnDestroy, so they need that Awake to have
 * run first. GetNearestFlower picks the hero's harvest target, and HasObjectInRange checks for
 * flowers near a point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class FlowerManager : MonoBehaviour
    {
        // DATA
        private List<Flower> _flowers;

        // PROPERTIES
        public static FlowerManager Instance { get; private set; }
        public int FlowerCount { get { return _flowers.Count; } }

        // PUBLIC
        public void ClearAll()
        {
            // Destroy is deferred, so the list is not changed while it is being iterated. Each
            // flower's OnDestroy later calls UnregisterFlower on the already cleared list, which
            // removes nothing.
            foreach (Flower f in _flowers)
            {
                if (f)
                {
                    Destroy(f.gameObject);
                }
            }
            _flowers.Clear();
        }

        public Flower GetNearestFlower(Vector3 position, float maxDistance, Vector3 direction, float minDot, bool onlyReadyToHarvest)
        {
            Flower nearest = null;
            float minDistance = float.MaxValue;
            foreach( Flower flower in _flowers )
            {
                // With onlyReadyToHarvest false, unripe flowers are candidates too.
                if ( flower.IsReadyToHarvest == false && onlyReadyToHarvest == true ) continue;

                float distance = Vector3.Distance(position, flower.transform.position);
                if(distance < maxDistance && distance < minDistance)
                {
                    Vector3 toTarget = ( flower.transform.position- position ).normalized;
                    // The flower must lie inside a cone around direction. With minDot -0.3 and a
                    // unit direction, that allows up to about 107 degrees off-axis. A closer
                    // flower outside the cone does not lower minDistance, so a farther one inside
                    // the cone can still win.
                    float dot = Vector3.Dot(toTarget, direction);
                    if(dot > minDot)
                    {
                        nearest = flower;
                        minDistance = distance;
                    }
                }
            }

            return nearest;
        }

        public bool HasObjectInRange(Vector3 position, float radius)
        {
            foreach ( Flower f in _flowers )
            {
                if (f)
                {
                    // Ignore Y for a distance check.
                    position.y = f.transform.position.y;

                    // position is a by-value copy, so rewriting its y for each flower never
                    // reaches the caller.
                    if ( Vector3.Distance(position, f.transform.position) < radius )
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
        
        public void RegisterFlower(Flower flower)
        {
            if (flower == null)
            {
                // Unity treats destroyed objects as equal to null, so this purges destroyed
                // flowers as well as real nulls before warning.
                _flowers.RemoveAll((item) => item == null);
                Debug.LogWarning("Null value passed to FlowerManager");
                return;
            } 
            // Duplicates are ignored, so a flower appears in the list at most once.
            if (!_flowers.Contains(flower))
            {
                _flowers.Add(flower);
            }
        }

        public void UnregisterFlower(Flower flower)
        {
            if (flower == null)
            {
                _flowers.RemoveAll((item) => item == null);
                Debug.LogWarning("Null value passed to FlowerManager");
                return;
            } 
            // Unregistering a flower that is not in the list does nothing. This is what happens
            // when OnDestroy follows Harvest or Shatter.
            if (_flowers.Contains(flower))
            {
                _flowers.Remove(flower);
            }
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            Instance = this;
            _flowers = new List<Flower>();
        }
    }
}
