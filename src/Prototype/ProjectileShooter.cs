/*
 * A projectile that, on Awake, launches along its forward axis at 10 units per second and
 * registers with LevelManager when one exists. Each frame it cycles its hue through a shared
 * MaterialPropertyBlock and ages a 4-second lifetime. It destroys itself on any collision or when
 * the lifetime ends. When it hits a HeroHealthCollider, it first passes the launch velocity on as
 * the impact direction.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class ProjectileShooter : MonoBehaviour
    {
        private Timer _lifetime;
        private Vector3 _velocity;
        /// <summary>
        /// Saturation, brightness and alpha stay fixed; only the hue cycles.
        /// </summary>
        private HSBColor _hsbColor;
        
        private Renderer _renderer;
        /// <summary>
        /// One block shared by every projectile and created by the first one to wake. Each Update
        /// reads the renderer's block into it, sets the colours and writes it back, which avoids
        /// creating material instances.
        /// </summary>
        private static MaterialPropertyBlock s_propertyBlock;

        /// <summary>
        /// Hue change per second of real time; 1.0 makes one full colour cycle each second.
        /// </summary>
        private float _colorSpeed = 1.0f;
        

        protected void Awake()
        {
            _hsbColor = new HSBColor(0.0f, 0.83f, 0.84f, 1.0f);

            _velocity = transform.forward * 10.0f;
            // The launch velocity is kept in _velocity and used later as the impact direction
            // instead of being read back from the Rigidbody.
            GetComponent<Rigidbody>().velocity = _velocity;

            _lifetime = new Timer(4.0f);

            if (s_propertyBlock == null)
            {
                s_propertyBlock = new MaterialPropertyBlock();
            }

            _renderer = GetComponent<Renderer>();

            if (LevelManager.Instance)
            {
                LevelManager.Instance.AddProjectile(gameObject);
            }
        }


        protected void OnCollisionEnter(Collision collision)
        {
            // GetComponentInParent lets a hit on any child collider of the hero reach its
            // HeroHealthCollider.
            var healthCollider = collision.collider.GetComponentInParent<HeroHealthCollider>();
            if (healthCollider)
            {
                healthCollider.HandleImpact(_velocity);
            }

            Destroy(gameObject);
        }


        protected void Update()
        {
            // Unscaled time keeps the colour cycling while Time.timeScale is 0, but the lifetime
            // below uses scaled time and freezes during a pause.
            _hsbColor.h += _colorSpeed * Time.unscaledDeltaTime;
            // Wraps the hue back into range, so 0.98 + 0.05 = 1.03 becomes 0.03.
            if (_hsbColor.h > 1.0f)
                _hsbColor.h -= 1.0f;

            _renderer.GetPropertyBlock(s_propertyBlock);
            s_propertyBlock.SetColor("_Color", _hsbColor.ToColor());
            s_propertyBlock.SetColor("_EmissionColor", _hsbColor.ToColor());
            _renderer.SetPropertyBlock(s_propertyBlock);

            _lifetime.Update(Time.deltaTime);
            if (_lifetime.IsComplete)
            {
                Destroy(gameObject);
            }
        }
    }
}
