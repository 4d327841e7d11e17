using UnityEngine;

namespace Bralerix
{
    public class SelectionRing : MonoBehaviour
    {
        // SINGLETON
        public static SelectionRing Instance;

        // PUBLIC
        public void Show(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        // MONOBEHAVIOUR
        protected void Awake()
        {
            Instance = this;
            Hide();
        }
    }
}
