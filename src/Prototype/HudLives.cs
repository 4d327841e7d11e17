/*
 * Each frame enables the first Lives icons and hides the rest, e.g. 2 lives shows icons 0 and 1.
 * Nothing changes while no session exists.
 */
using UnityEngine;

namespace Prototype
{
	public class HudLives : MonoBehaviour
	{
		public GameObject[] _icons;

		protected void Update()
		{
			if (Session.Instance)
			{
				for (int i = 0; i < _icons.Length; i++)
				{
					_icons[i].SetActive(i < Session.Instance.Lives);
				}
			}
		}
	}
}
