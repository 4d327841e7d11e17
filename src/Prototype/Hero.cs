/*
 * Holds the hero's health and seed count, its tuning constants, and links to its animation, motion
 * and awareness components, and exposes them to the hero states as a singleton. Damage goes
 * through AdjustHealth, which raises Hurt on the FMachine found in Awake. States switch CanBeHurt
 * off to make the hero invulnerable during attacks and death. Update offers editor-key shortcuts
 * for changing health and seeds.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class Hero : MonoBehaviour
    {
        // CONFIGURATION
        public const float ATTACK_DURATION = 0.3f;
        public const float ATTACK_RELAX_TIME = 0.5f;

        public const int START_HEALTH = 3;
        public const int MAX_HEALTH = 3;
        public const float MOVE_SPEED = 2.5f;
        public const float SPRINT_SPEED = 7;

        public const float HARVEST_DISTANCE = 1.5f;
        /// <summary>
        /// A flower counts as in front of the hero if its direction, dotted with the hero's
        /// forward, exceeds -0.3.
        /// </summary>
        public const float HARVEST_MIN_DOT_PRODUCT = -0.3f;

        public const float DIE_DURATION = 3f;

        // SINGLETON
        public static Hero Instance;

        // COMPONENTS
        public HeroAnimation Animation;
        public HeroMotion Motion;
        public AwarenessTrigger AwarenessTrigger;

        // DATA
        private FMachine _fsm = null;
        private int _health = 0;
        private int _seeds = 0;
        private Flower _targetFlower = null;

        // PROPERTIES
        public bool CanBeHurt { get; set; }
        public bool IsDead => _health <= 0;
        public int Health => _health;
        public int Seeds => _seeds;
        public Vector3 ImpactDirection => transform.forward;
        public Flower TargetFlower => _targetFlower;
        /// <summary>
        /// True on the frame a popup opened and the two frames after it, since the difference must
        /// be 0, 1 or 2. States check it before acting on Attack or ReachDown input.
        /// </summary>
        public bool WasPopupOpenThisFrame => Time.frameCount - PopupDialog.LastOpenFrame < 3;

        // PUBLIC
        public void AdjustHealth(int value)
        {
            // Negative values damage, and anything else heals. Example: at 1 health,
            // AdjustHealth(-3) clamps to 0 and raises Hurt. Hurt is raised even when health was
            // already 0.
            if ( value < 0 )
            {
                // Can't take damage?
                if ( CanBeHurt == false ) return;

                _health = Mathf.Max(_health + value, 0);
                _fsm.RaiseEvent(HeroTrigger.Hurt);
            }
            else
            {
                Debug.Log("Heal for " + value);
                // Healing caps at MAX_HEALTH, so 2 + 5 gives 3.
                _health = Mathf.Min(_health + value, MAX_HEALTH);
            }
        }

        public void AdjustSeeds(int value)
        {
            if(value > 0)
            {
                SimpleSounds.Play("sfx_seed_pickup", 1);
            }

            _seeds += value;
            // Seeds never go below zero, and the pickup sound plays only for gains.
            if(_seeds < 0) _seeds = 0;
        }

        public void SetTargetFlower(Flower flower)
        {
            _targetFlower = flower;
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            Instance = this;
            _health = START_HEALTH;
            // The FMachine must sit on the same GameObject, because AdjustHealth raises its Hurt
            // event through it.
            _fsm = GetComponent<FMachine>();
            
            CanBeHurt = true;
        }

        protected void Start()
        {
            // Camera will follow hero by default
            if(CameraController.Instance)
            {
                CameraController.Instance.FollowHero(true);
            }
        }

        protected void Update()
        {
            if(EditorInput.GetKeyDown(KeyCode.H))
            {
                AdjustHealth(-1);
            }

            if(EditorInput.GetKeyDown(KeyCode.J))
            {
                AdjustHealth(1);
            }

            if(EditorInput.GetKeyDown(KeyCode.Alpha8))
            {
                AdjustSeeds(1);
            }
        }
    }
}
