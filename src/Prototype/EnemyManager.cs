/*
 * Spawns shooter enemies around the world origin and keeps a list of the live ones. Awake empties
 * the list and deactivates the object. Activate sets the level's enemy cap and spawn delay, then
 * turns the object back on. Update waits two seconds, then spawns whenever the delay timer
 * finishes and the cap is not reached. Enemies add themselves through Register and remove
 * themselves through Unregister, which also restarts the delay.
 */
using Bralerix;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prototype
{
    public class EnemyManager : MonoBehaviour
    {
        public static EnemyManager Instance;

        public GameObject _shooterPrefab;

        public int EnemyCount { get { return _enemies.Count; } }

        private float _maxEnemies;
        private float _maxSpawnDelay;
        private float _spawnRadius;

        private List<Enemy> _enemies;

        private Bralerix.Timer _initialSpawnDelayTimer;
        private Bralerix.Timer _spawnDelayTimer;



        public void Activate(int levelId, float spawnRadius)
        {
            _initialSpawnDelayTimer = new Bralerix.Timer(2f);

            _spawnRadius = spawnRadius;

            switch(levelId)
            {
                case 0:
                    _maxEnemies = 2;
                    _maxSpawnDelay = 5f;
                    break;
                case 1:
                    _maxEnemies = 4;
                    _maxSpawnDelay = 4f;
                    break;
                case 2:
                    _maxEnemies = 5;
                    _maxSpawnDelay = 4f;
                    break;
                default:
                    // Levels past 2 allow twice the level id, so level 3 allows 6 enemies.
                    _maxEnemies = levelId * 2;
                    _maxSpawnDelay = 4f;
                    break;
            }
            _spawnDelayTimer = new Bralerix.Timer(_maxSpawnDelay);
            // The timer is finished at once, so the first spawn follows right after the initial
            // two-second delay.
            _spawnDelayTimer.FinishNow();

            gameObject.SetActive(true);
        }

        public void Clear()
        {
            foreach (var enemy in _enemies)
            {
                // Destroy is deferred to the end of the frame, so each enemy's own Unregister runs
                // after the list is already empty and finds nothing to remove.
                if (enemy && enemy.gameObject)
                {
                    Destroy(enemy.gameObject);
                }
            }
            _enemies.Clear();
            // Deactivating the object stops Update until Activate runs again.
            gameObject.SetActive(false);
        }

        public bool HasObjectInRange(Vector3 position, float radius)
        {
            foreach (var enemy in _enemies)
            {
                if (enemy)
                {
                    // Copying each enemy's height makes the check use horizontal distance only.
                    position.y = enemy.transform.position.y;
                    if (Vector3.Distance(position, enemy.transform.position) < radius)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Register(Enemy enemy)
        {
            if (enemy == null)
            {
                // A null argument only prunes destroyed entries and logs a warning. Nothing is
                // added.
                _enemies.RemoveAll((item) => item == null);
                Debug.LogWarning("Null value passed to EnemyManager");
                return;
            }

            if (!_enemies.Contains(enemy))
            {
                _enemies.Add(enemy);
            }
        }

        public void Unregister(Enemy enemy)
        {
            _spawnDelayTimer.Reset();

            if (enemy == null)
            {
                _enemies.RemoveAll((item) => item == null);
                Debug.LogWarning("Null value passed to EnemyManager");
                return;
            }

            if (_enemies.Contains(enemy))
            {
                _enemies.Remove(enemy);
            }
        }

        protected void Awake()
        {
            Instance = this;
            _enemies = new List<Enemy>();
            Clear();
        }

        protected void Update()
        {
            if (!_initialSpawnDelayTimer.IsComplete)
            {
                _initialSpawnDelayTimer.Update(Time.deltaTime);
            }
            else
            {
                _spawnDelayTimer.Update(Time.deltaTime);

                if (_spawnDelayTimer.IsComplete && EnemyCount < _maxEnemies)
                {
                    // The delay shrinks as enemies fill up. With a cap of 4 and a 4-second delay,
                    // 0 enemies give 4 s, 1 gives 0.75 × 4 = 3 s and 3 give 1 s.
                    float normal = 1f - (EnemyCount / _maxEnemies);
                    _spawnDelayTimer = new Bralerix.Timer(normal * _maxSpawnDelay);

                    // Picks a point within the spawn radius on the ground plane.
                    Vector3 position = UnityEngine.Random.insideUnitSphere * _spawnRadius;
                    position.y = 0f;

                    const float radius = 2f;
                    const int tries = 30;
                    // A free point stays unchanged for the remaining tries, so the first free roll
                    // is kept. If all 30 rolls are blocked, the last one is used anyway.
                    for (int i = 0; i < tries; ++i)
                    {
                        if (LevelManager.Instance.HasObjectInRange(position, radius) ||
                            FlowerManager.Instance.HasObjectInRange(position, radius) ||
                            SeedManager.Instance.HasObjectInRange(position, radius) ||
                            HasObjectInRange(position, radius))
                        {
                            position = UnityEngine.Random.insideUnitSphere * _spawnRadius;
                            position.y = 0f;
                        }
                    }

                    Instantiate(_shooterPrefab, position, Quaternion.identity);
                }
            }
        }
    }
}
