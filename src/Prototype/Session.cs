/*
 * Holds the game session, reached through Instance: lives, score, hero and seed spawning, and a
 * small state machine. Awake starts a new game with 3 lives and 0 score. Update moves Start
 * straight to Play. HandlePlayerDieBegin and HandlePlayerDieEnd move to Die and then Dead, and
 * after a 2-second wait Update returns to Start if lives remain. SpawnHero spends one life for
 * each hero. EndGame removes the hero, sets the screen solid white and shows the game-over HUD.
 */
using UnityEngine;
using Bralerix;

namespace Prototype
{
    public class Session : MonoBehaviour
    {
        public enum State
        {
            Start,
            Play,
            Die,
            Dead
        }

        /// <summary>
        /// Seconds spent in Dead before the session can return to Start.
        /// </summary>
        private const float POST_DIE_DURATION = 2.0f;

        public GameObject _heroPrefab;
        public GameObject _seedPrefab;
        public HudGameOver _hudGameOver;
        
        private Hero _hero;
        private int _score;
        private int _lives;
        
        private State _state = State.Start;
        private Timer _timer;
        
        public static Session Instance { get; private set; }
        
        public int Lives => _lives;
        public int Score => _score;


        protected void Awake()
        {
            Instance = this;
            StartNewGame();
        }


        protected void Update()
        {
            switch (_state)
            {
                case State.Start:
                    _state = State.Play;
                    break;

                // The timer runs on scaled time, so a paused game holds the Dead state.
                case State.Dead:
                    _timer.Update(Time.deltaTime);
                    if (_timer.IsComplete)
                    {
                        // With no lives left the session stays in Dead indefinitely.
                        if (_lives > 0)
                        {
                            _state = State.Start;
                        }
                    }
                    break;
            }

            // Pressing 0, read through EditorInput, adds 100 to the score.
            if (EditorInput.GetKeyDown(KeyCode.Alpha0))
            {
                AdjustScore(100);
            }
        }


        /// <summary>
        /// The score is not clamped, so negative values can take it below zero.
        /// </summary>
        public void AdjustScore(int value)
        {
            _score += value;
        }
        
        
        public void EndGame()
        {
            if (_hero)
            {
                Destroy(_hero.gameObject);
            }

            CanvasFader.Instance.SetSolid(Color.white);


            _hudGameOver.Show(_score, _lives);
        }


        public void HandlePlayerDieBegin()
        {
            _state = State.Die;
        }


        public void HandlePlayerDieEnd()
        {
            _state = State.Dead;
            // Each death creates a fresh timer, so the 2-second wait always restarts.
            _timer = new Timer(POST_DIE_DURATION);

            if (_hero)
            {
                Destroy(_hero.gameObject);
            }
        }


        public bool SpawnHero()
        {
            // From a new game, three calls succeed (lives 2, 1, 0) and a fourth returns false
            // without spawning. Heroes appear at the origin facing -Z.
            if (_lives > 0)
            {
                _hero = Instantiate(_heroPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.back, Vector3.up)).GetComponent<Hero>();
                _lives--;
                return true;
            }

            return false;
        }


        public void SpawnSeed(Vector3 position, Vector3 direction)
        {
            // Zeroing y keeps the seed's rotation level, turning it only about the vertical axis.
            direction.y = 0.0f;
            Instantiate(_seedPrefab, position, Quaternion.LookRotation(direction, Vector3.up));
        }


        /// <summary>
        /// Resets only lives and score; it neither changes _state nor spawns a hero.
        /// </summary>
        public void StartNewGame()
        {
            _lives = 3;
            _score = 0;
        }


        private void ProcessPlay()
        {
            if (_hero.IsDead)
            {
            }
        }
    }
}
