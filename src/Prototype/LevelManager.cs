/*
 * Runs one level at a time through a small state machine. LoadLevel spawns a crate at every
 * SpawnLocationCrate under the current level container, moves the hero to the origin or spawns
 * one, and enters Intro, which pauses the app behind a solid white fader until Attack is pressed.
 * Play unpauses and activates enemies. A dead hero leads to Die, which fades to black and after 4
 * s respawns or ends the game. Holding no crates, flowers or seeds for 1 s leads to LevelComplete,
 * which clears the level and loads the next or ends the game.
 */
using System.Collections.Generic;
using Bralerix;
using UnityEngine;

namespace Prototype
{
	public class LevelManager : MonoBehaviour
	{
		private enum State
		{
			Inactive,
			Intro,
			Play,
			Die,
			LevelComplete,
		}

		public static LevelManager Instance { get; private set; }

		private const float DEAD_TIME = 1f;
		private const float WAIT_TO_COMPLETE_LEVEL = 1f;

		public GameObject _cratePrefab;
		public GameObject _shooterPrefab;
		public HudLevel _hudLevel;

		private const float ENEMY_SPAWN_RADIUS = 15f;
		private const float LEVEL_RADIUS = 12f;

		public GameObject[] _levelContainers;

		/// <summary>
		/// Indexes _levelContainers and only advances in LevelComplete.
		/// </summary>
		private int _id;
		private List<Crate> _crates;
		/// <summary>
		/// Filled through AddProjectile so these objects can be destroyed when the level is cleared
		/// or completed.
		/// </summary>
		private List<GameObject> _projectiles;
		private SpawnLocationCrate[] _crateLocations;
		private State _state;
		private Timer _timer;
		private Timer _completeLevelTimer;

		public float Radius
		{
			get { return LEVEL_RADIUS; }
		}
		
		public int LevelId
		{
			get { return _id; }
		}
		
		public void AddProjectile(GameObject gameObject)
		{
			_projectiles.Add(gameObject);
		}
		
		public void ClearLevel()
		{
			foreach (Crate crate in _crates)
			{
				// The list can hold crates that were already destroyed; Unity's overloaded null
				// check skips them.
				if (crate != null && crate.gameObject != null)
				{
					GameObject.Destroy(crate.gameObject);
				}
			}
			_crates.Clear();

			FlowerManager.Instance.ClearAll();
			SeedManager.Instance.ClearAll();
			EnemyManager.Instance.Clear();

			foreach (GameObject projectile in _projectiles)
			{
				if (projectile != null)
				{
					GameObject.Destroy(projectile);
				}
			}
			_projectiles.Clear();
		}
		
		/// <summary>
		/// Only crates are tested, and distance is horizontal because position.y is set to each
		/// crate's height, so a crate 3 units across and 5 up counts as 3 away.
		/// </summary>
		public bool HasObjectInRange(Vector3 position, float radius)
		{
			foreach (Crate crate in _crates)
			{
				if (crate)
				{
					position.y = crate.transform.position.y;
					if (Vector3.Distance(position, crate.transform.position) < radius)
					{
						return true;
					}
				}
			}
			return false;
		}

		public void LoadLevel()
		{
			// Crate positions come from the container at index _id, so _id must be below
			// _levelContainers.Length when this runs.
			_crateLocations = _levelContainers[_id].GetComponentsInChildren<SpawnLocationCrate>();
			_crates.Clear();
			foreach (SpawnLocationCrate location in _crateLocations)
			{
				_crates.Add(GameObject.Instantiate(_cratePrefab, location.transform.position, location.transform.rotation).GetComponent<Crate>());
			}
			if (Hero.Instance)
			{
				Hero.Instance.transform.position = Vector3.zero;
			}
			else
			{
				Session.Instance.SpawnHero();
			}
			// A new timer per level makes the 1 s completion wait start from zero.
			_completeLevelTimer = new Timer(WAIT_TO_COMPLETE_LEVEL);
			
			GoToState(State.Intro);
		}

		private void GoToState(State newState)
		{
			_state = newState;
			switch (_state)
			{
				case State.Die:
					CanvasFader.Instance.FadeOutToColor(Color.black, 3f);
					_timer = new Timer(4f);
					break;
				
				case State.Intro:
					// The flag is true only for the last container, e.g. _id 2 with 3 containers.
					_hudLevel.Show(_id, _id >= _levelContainers.Length - 1);
					CanvasFader.Instance.SetSolid(Color.white);
					App.Instance.Pause();
					break;
				
				case State.Play:
					_hudLevel.Hide();
					CanvasFader.Instance.Clear();
					App.Instance.Unpause();
					// Runs on every entry to Play, both after Intro and after a respawn from Die.
					EnemyManager.Instance.Activate(_id, ENEMY_SPAWN_RADIUS);
					break;

				case State.LevelComplete:
					// Level objects are cleared before _id advances. Once _id passes the last
					// container, the game ends instead of loading.
					ClearLevel();
					_id++;
					if (_id >= _levelContainers.Length)
					{
						Session.Instance.EndGame();
					}
					else
					{
						LoadLevel();
					}
					break;
			}
		}
		
		protected void Awake()
		{
			_crates = new List<Crate>();
			_projectiles = new List<GameObject>();
			Instance = this;
		}

		protected void Start()
		{
			LoadLevel();
		}

		protected void Update()
		{
			switch (_state)
			{
				case State.Die:
					_timer.Update(Time.deltaTime);
					if (_timer.IsComplete)
					{
						// Enemies are cleared before the respawn attempt. A false result from
						// SpawnHero ends the game and parks the manager in Inactive, which Update
						// ignores.
						EnemyManager.Instance.Clear();
						
						if (Session.Instance.SpawnHero())
						{
							GoToState(State.Play);
						}
						else
						{
							Session.Instance.EndGame();
							GoToState(State.Inactive);
						}
					}
					break;
				
				case State.Intro:
					if (PInput.GetInputDown(PAction.Attack))
					{
						GoToState(State.Play);
					}
					break;
				
				case State.Play:
					// Destroyed crates are dropped first so the count below only sees live ones.
					_crates.RemoveAll(item => item == null);
					if (Hero.Instance && Hero.Instance.IsDead)
					{
						GoToState(State.Die);
					}
					else if (_crates.Count == 0 && FlowerManager.Instance.FlowerCount == 0 && SeedManager.Instance.SeedCount == 0 && Hero.Instance.Seeds == 0)
					{
						// The completion branch requires no crates, flowers, loose seeds or seeds
						// held by the hero. Enemies and projectiles are cleared every frame of the
						// 1 s wait. The timer only advances while all of this holds and is not
						// reset if it stops holding.
						EnemyManager.Instance.Clear();
						foreach (GameObject projectile in _projectiles)
						{
							if (projectile != null)
							{
								GameObject.Destroy(projectile);
							}
						}
						_projectiles.Clear();

						_completeLevelTimer.Update(Time.deltaTime);

						if (_completeLevelTimer.IsComplete)
						{
							GoToState(State.LevelComplete);
						}
					}
					
					break;
			}
		}
	}
}
