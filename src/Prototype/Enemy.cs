/*
 * Sets up an enemy's look and weapon, and keeps the enemy registered with the EnemyManager from
 * Start until it is destroyed. Awake tints the mesh from the palette, instantiates the weapon and
 * mounts it on the left or right hand with even odds.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class Enemy : MonoBehaviour
    {
        public enum EnemyType
        {
            Shooter,
            Poker,
            Boomer
        }

        public EnemyType Type;

        public ColorPalette _palette;

        public GameObject _weaponPrefab;

        public Transform _handL;
        public Transform _handR;
        public Transform _shoulderL;
        public Transform _shoulderR;

        public float DistanceToHero
        {
            get
            {
                // Returns -1 when no Hero exists, so callers must treat a negative value as
                // unknown.
                if (Hero.Instance == null) { return -1f; }
                return Vector3.Distance(transform.position, Hero.Instance.transform.position);
            }
        }

        public EnemyGun Gun { get; private set; }



        // FRAMEWORK

        protected void Awake()
        {
            _mesh = GetComponent<EnemyMesh>();
            _mesh.SetColors(_palette);

            Gun = Object.Instantiate(_weaponPrefab).GetComponent<EnemyGun>();

            if (Random.Range(0f, 1f) < 0.5f)
            {
                Gun.Initialize(_handL, _shoulderL);
            }
            else
            {
                Gun.Initialize(_handR, _shoulderR);
            }
        }

        protected void OnDestroy()
        {
            if (EnemyManager.Instance)
            {
                EnemyManager.Instance.Unregister(this);
            }
        }

        protected void Start()
        {
            // Registration is skipped if no EnemyManager exists, and OnDestroy checks the same
            // way.
            if (EnemyManager.Instance)
            {
                EnemyManager.Instance.Register(this);
            }
        }

        // PRIVATE

        private EnemyMesh _mesh;
    }
}
