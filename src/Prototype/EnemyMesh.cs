/*
 * Controls an enemy's visible armor stage and colours. SetState shows the armored-only renderers
 * only when Armored, the cracked armor pieces only when Cracked, and the outer pants in every
 * state except Naked. SetColors tints each renderer group from one palette slot through a shared
 * MaterialPropertyBlock.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
    public class EnemyMesh : MonoBehaviour
    {
        public enum State
        {
            Armored,
            Cracked,
            Naked
        }

        public GameObject _crackedArmor;
        public Renderer _normalArmor;
        public Renderer _crackedUnderArmor;
        public GameObject[] _outerLayer;
        public Renderer[] _primary;
        public Renderer[] _secondary;
        public Renderer _glasses;
        public Renderer[] _bodyParts;
        public Renderer[] _armoredOnlyRenderers;

        public GameObject _outerPants;
        

        public void SetState(State newState)
        {
            // Repeating the current state does nothing. Because _state starts as Armored, the
            // initial armored look comes from the scene setup, not from this method.
            if (_state != newState)
            {
                _state = newState;

                foreach (var renderer in _armoredOnlyRenderers)
                {
                    renderer.enabled = _state == State.Armored;
                }

                _crackedArmor.SetActive(_state == State.Cracked);
                _crackedUnderArmor.gameObject.SetActive(_state == State.Cracked);
                _outerPants.SetActive(_state != State.Naked);
            }
        }

        public void SetColors(ColorPalette palette)
        {
            // The palette slots are 0 for armor (intact and cracked), 1 for the under-armor, 2 for
            // primary, 3 for secondary, 4 for glasses and 5 for body parts.
            s_crackedRenderers = _crackedArmor.GetComponentsInChildren<Renderer>();

            SetColor(_normalArmor, palette.GetColor(0));
            foreach (var renderer in s_crackedRenderers)
            {
                SetColor(renderer, palette.GetColor(0));
            }
            SetColor(_crackedUnderArmor, palette.GetColor(1));
            foreach (var renderer in _primary)
            {
                SetColor(renderer, palette.GetColor(2));
            }
            foreach (var renderer in _secondary)
            {
                SetColor(renderer, palette.GetColor(3));
            }
            SetColor(_glasses, palette.GetColor(4));
            foreach (var renderer in _bodyParts)
            {
                SetColor(renderer, palette.GetColor(5));
            }
        }

        private static void SetColor(Renderer renderer, Color color)
        {
            if (s_propertyBlock == null)
            {
                s_propertyBlock = new MaterialPropertyBlock();
            }
            // Reading the renderer's current block first keeps any other properties it holds. Only
            // _Color is overwritten, and no material copy is made.
            renderer.GetPropertyBlock(s_propertyBlock);

            s_propertyBlock.SetColor("_Color", color);

            renderer.SetPropertyBlock(s_propertyBlock);
        }

        protected void Awake()
        {
        }

        protected void Update()
        {
            // Number keys 2 and 3 force the Cracked and Naked looks on every enemy mesh in the
            // scene.
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetState(State.Cracked);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetState(State.Naked);
            }
        }

        private static MaterialPropertyBlock s_propertyBlock;

        static Renderer[] s_crackedRenderers;
        private State _state;
    }
}
