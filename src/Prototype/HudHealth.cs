/*
 * Health display. Awake enables one empty slot per point of Hero.MAX_HEALTH and hides every full
 * marker. Each frame, while a living hero exists, the containers are shown and the first Health
 * full markers are enabled; otherwise the containers are hidden.
 */
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class HudHealth : MonoBehaviour
	{
		public GameObject[] _empty;
		public GameObject[] _full;
		public GameObject[] _containers;

		public void Hide()
		{
			foreach (GameObject container in _containers)
			{
				container.SetActive(false);
			}
		}

		public void Show()
		{
			foreach (GameObject container in _containers)
			{
				container.SetActive(true);
			}
		}

		protected void Awake()
		{
			for (int i = 0; i < _empty.Length; i++)
			{
				_empty[i].SetActive(i < Hero.MAX_HEALTH);
			}

			for (int i = 0; i < _full.Length; i++)
			{
				_full[i].SetActive(false);
			}
		}

		protected void Update()
		{
			if (Hero.Instance)
			{
				if (Hero.Instance.IsDead)
				{
					Hide();
					return;
				}

				Show();

				for (int i = 0; i < _full.Length; i++)
				{
					// With Health 2, markers 0 and 1 are active and every later one is inactive.
					_full[i].SetActive(i < Hero.Instance.Health);
				}
			}
			else
			{
				Hide();
			}
		}
	}
}
