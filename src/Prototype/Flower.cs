/*
 * Runs one planted flower through growing, ripe, shrinking and shattered stages, and turns a
 * harvest into score. Awake randomises yaw and leaf visibility and starts the grow timer at zero
 * scale. Start registers the flower with FlowerManager, and Update drives scale and spin from
 * _timer according to _state. Harvest scores by ripeness, unregisters the flower and destroys its
 * object. Shatter, reached when a non-trigger collider touches a ripe or shrinking flower, turns
 * leaves and stems into physics debris. _state and _timer carry the progress these paths share,
 * and Shattered blocks any repeat of either action.
 */
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Flower : MonoBehaviour 
    {
        // CONFIGURATION
        private const float GROW_TIME = 10;
        /// <summary>
        /// Shrink timer length in seconds. GROW_TIME above sets the grow length the same way, and
        /// both timers are advanced with Time.deltaTime.
        /// </summary>
        private const float SHRINK_TIME = 5;
        /// <summary>
        /// Degrees per second of spin about the vertical axis: forwards while growing, backwards
        /// while shrinking.
        /// </summary>
        private const float ROTATE_SPEED = 30;
        /// <summary>
        /// MIN_SCORE and MAX_SCORE bound the ripeness value that Harvest multiplies by 100, so a
        /// partly ripe harvest earns 100 to 1000 points.
        /// </summary>
        private const float MIN_SCORE = 1;
        private const float MAX_SCORE = 10;

        // COMPONENTS
        public GameObject _leafContainer = null;
        /// <summary>
        /// Hidden by both Harvest and Shatter.
        /// </summary>
        public GameObject _bulbObject = null;
        /// <summary>
        /// Each stem gains a BoxCollider and a Rigidbody when the flower shatters.
        /// </summary>
        public GameObject[] _stems = null;
        /// <summary>
        /// Started when growth completes, and stopped on harvest or shatter.
        /// </summary>
        public ParticleSystem _particleSystem = null;
        public GameObject _base = null;

        // DATA
        private Renderer[] _leafRenderers = null;
        /// <summary>
        /// Starts at Grow. Shattered is terminal, because Harvest and Shatter both return early on
        /// it and no code moves the state away from it.
        /// </summary>
        private State _state = State.Grow;
        /// <summary>
        /// Reused for both growing and shrinking. Harvest swaps in a SHRINK_TIME timer, so t is
        /// grow progress or shrink progress depending on _state.
        /// </summary>
        private Timer _timer = null;

        // PROPERTIES
        public bool IsReadyToHarvest
        {
            // In Shrink or Shattered this is false, whatever the timer says.
            get
            {
                // Growing counts once it is half way grown.
                return _state == State.Ready || ( _state == State.Grow && _timer.t >= 0.5f);
            }
        }

        public void Harvest()
        {
            if (_state == State.Shattered) return;

            // Only flowers past half growth score. Example: t = 0.75 gives interp 0.5 and Lerp(1,
            // 10, 0.5) = 5.5, truncated to 5, so 500 points. A completed grow timer overrides this
            // with 20, giving 2000 points.
            if (_timer.t > 0.5f)
            {
                // How ripe was the flower between 1 and 10
                float interp = (_timer.t - 0.5f) * 2;
                int bonus = (int)Mathf.Lerp(MIN_SCORE, MAX_SCORE, interp);
                if(_timer.IsComplete) bonus = 20;

                bonus = bonus * 100;
                Session.Instance.AdjustScore(bonus);
            }

            SimpleSounds.Play("sfx_harvest", 1);

            _timer = new Timer(SHRINK_TIME);
            _state = State.Shrink;

            // Destroy only takes effect after the current update, so unregistering here stops
            // FlowerManager from returning this flower in the meantime. The later unregister in
            // OnDestroy then finds nothing to remove.
            FlowerManager.Instance.UnregisterFlower(this);
            _bulbObject.SetActive(false);
            _particleSystem.Stop();

            Destroy(gameObject);
        }

        public void Shatter()
        {
            if (_state == State.Shattered) return;

            SimpleSounds.Play("sfx_flower_shatter", 1);

            FlowerManager.Instance.UnregisterFlower(this);

            // Explode!
            Rigidbody rb = null;
            // Each leaf and stem goes on the Debris layer and gains a BoxCollider and a Rigidbody,
            // reusing a Rigidbody it already has. Hidden leaves are included, because
            // _leafRenderers holds every child renderer.
            int layer = LayerMask.NameToLayer("Debris");
            foreach ( Renderer r in _leafRenderers )
            {
                r.gameObject.AddComponent<BoxCollider>();
                r.gameObject.layer = layer;
                rb = r.gameObject.GetComponent<Rigidbody>();
                if ( rb == null )
                {
                    rb = r.gameObject.AddComponent<Rigidbody>();
                }

                // The direction is random, with its vertical part forced non-negative and then
                // lifted by 3. So y ends between 3 and 4 while x and z stay within -1 to 1, and
                // every piece flies upward.
                Vector3 force = Random.insideUnitSphere;
                force.y = Mathf.Abs(force.y);
                force += Vector3.up * 3;

                rb.AddForce(force, ForceMode.Impulse);
                // The torque axis is random, scaled by a random 90 to 360, so each piece tumbles.
                rb.AddTorque(Random.insideUnitSphere * Random.Range(90,360), ForceMode.Impulse);

            }

            // Stems get the same collider, layer, force and torque as leaves.
            foreach(GameObject stem in _stems)
            {
                stem.AddComponent<BoxCollider>();
                stem.layer = layer;
                rb = stem.GetComponent<Rigidbody>();
                if ( rb == null )
                {
                    rb = stem.AddComponent<Rigidbody>();
                }

                Vector3 force = Random.insideUnitSphere;
                force.y = Mathf.Abs(force.y);
                force += Vector3.up * 3;

                rb.AddForce(force, ForceMode.Impulse);
                rb.AddTorque(Random.insideUnitSphere * Random.Range(90,360), ForceMode.Impulse);
            }

            _bulbObject.SetActive(false);
            _particleSystem.Stop();

            // Set last. The flower object itself stays in the scene; only its pieces become
            // physics bodies.
            _state = State.Shattered;
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            // Random starting yaw of 0 to 360 degrees.
            this.transform.Rotate(Vector3.up * Random.Range(0, 360));

            // Randomly hide some leaves
            _leafRenderers = _leafContainer.GetComponentsInChildren<Renderer>();
            foreach ( Renderer renderer in _leafRenderers )
            {
                // Each leaf has a 65% chance of staying visible, decided once here.
                renderer.enabled = Random.Range(0.0f, 1.0f) < 0.65f;
            }

            // Start at grow
            _timer = new Timer(GROW_TIME);
            // Zero scale, so the Grow case in Update scales the flower up from nothing as t rises.
            transform.localScale = Vector3.zero;
        }

        protected void OnDestroy()
        {
            // The Unity bool check skips unregistering when the manager no longer exists.
            if (FlowerManager.Instance)
            {
                FlowerManager.Instance.UnregisterFlower(this);
            }
        }

        protected void OnTriggerEnter(Collider collider)
        {
            // Only solid colliders shatter the flower, and other triggers are ignored. A flower
            // still under half grown is also left alone.
            if ( collider.isTrigger == true ) return;
            if (!IsReadyToHarvest && _state != State.Shrink) return;
            if ( _state != State.Shattered )
            {
                Shatter();
            }
        }

        protected void Start()
        {
            SimpleSounds.Play("sfx_flower_plant", 1);
            // Relies on FlowerManager.Awake having already set Instance and created its list.
            FlowerManager.Instance.RegisterFlower(this);
        }

        protected void Update()
        {
            switch(_state)
            {
                // Scale equals t, so t = 0.4 gives scale 0.4. On completion the particles start
                // and the flower enters Ready, which Update leaves untouched.
                case (State.Grow):
                {
                    _timer.Update(Time.deltaTime);
                    this.transform.localScale = Vector3.one * _timer.t;

                    // Rotate forwards
                    this.transform.Rotate(Vector3.up * ROTATE_SPEED * Time.deltaTime);

                    if(_timer.IsComplete)
                    {
                        _particleSystem.Play();
                        _state = State.Ready;
                    }
                    break;
                }
                case(State.Shrink):
                {
                    _timer.Update(Time.deltaTime);
                    // Scale goes from 1 at t = 0 to 0.5 at t = 1; for example, t = 0.5 gives 0.75.
                    // When the timer is done the flower returns to Ready at half size.
                    float perc = 0.5f + ( (1 - _timer.t) * 0.5f);
                    this.transform.localScale = Vector3.one * perc;

                    // Rotate backwards
                    this.transform.Rotate(Vector3.down * ROTATE_SPEED * Time.deltaTime);

                    if(_timer.IsComplete)
                    {
                        _state = State.Ready;
                    }
                    break;
                }
            }

            // Pressing B through EditorInput shatters the flower in any state.
            if (EditorInput.GetKeyDown(KeyCode.B))
            {
                Shatter();
            }
        }

        // TYPES
        private enum State
        {
            Grow,
            Ready,
            Shrink,
            Shattered
        }
    }
}
