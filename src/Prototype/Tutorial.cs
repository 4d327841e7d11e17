/*
 * Runs the in-scene tutorial as a chain of popup dialogs shown while time is paused. Start hides
 * the crate, seeds and skip button and calls Activate, which spawns the hero and opens the first
 * dialog. GoToState opens the dialog for a state and then pauses time. Each dialog button either
 * chains to the next dialog, or unpauses and reveals an object. In the unpaused states, Update
 * watches the hero's seeds, the flower count, the score and the crate to move on. ClickSkip, which
 * the final dialog also calls, closes dialogs, unpauses, hides the props, fades to black and loads
 * Main after 1.4 seconds.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prototype
{
    public class Tutorial : MonoBehaviour
    {
        private enum State
        {
            Inactive,
            GardeningAngel,
            KungFu,
            GatherSeeds,
            PlantFlowers,
            HarvestFlowers,
            OpenCrates,
            Ready,
            Fadeout,
            BrokeFlower
        }

        public GameObject _skipButton;
        public GameObject _crate;
        public GameObject _seeds;
        public GameObject _seedPrefab;

        /// <summary>
        /// Inactive until Activate runs; Update does nothing for states without a case.
        /// </summary>
        private State _state = State.Inactive;
        /// <summary>
        /// Used for the harvest grace period and the fadeout delay, both on scaled time.
        /// </summary>
        private Timer _timer;


        public void Activate()
        {
            _skipButton.SetActive(true);
            
            // Uses up one of the session's lives; the return value is ignored.
            Session.Instance.SpawnHero();
            
            GoToState(State.GardeningAngel);
        }


        public void ClickSkip()
        {
            PopupDialog.Close();
            // Unpausing is needed because the skip can happen while a dialog holds time at 0.
            App.Instance.Unpause();

            if (_seeds)
            {
                _seeds.SetActive(false);
            }

            if (_crate)
            {
                _crate.SetActive(false);
            }

            // The 1.4-second wait outlasts the 1.0-second fade, so the screen stays black briefly
            // before Main loads.
            _timer = new Timer(1.4f);
            _state = State.Fadeout;
            CanvasFader.Instance.FadeOutToColor(Color.black, 1.0f);
            _skipButton.SetActive(false);
        }


        /// <summary>
        /// Sets the state before opening its dialog and pauses time after the switch in every case,
        /// including states without a dialog. Callbacks that call GoToState again open the next
        /// dialog and pause again, while the others unpause so that Update can check progress.
        /// </summary>
        private void GoToState(State newState)
        {
            _state = newState;
            switch (_state)
            {
                case State.GardeningAngel:
                    PopupDialog.OpenOneOption("Gardening Angel", "Welcome to Cloud 8!\n<i>(It's one below Cloud 9, where nobody has to work)</i>\nAre you ready to grow and harvest beautiful Glass Flowers?", "Yes?",
                        () => { GoToState(State.KungFu); });
                    break;
                
                case State.KungFu:
                    PopupDialog.OpenOneOption("Kung Fu?", "Oh, you're gonna punch stuff at some point.\nBut let's learn how to grow flowers first.", "K", () =>
                    {
                        GoToState(State.GatherSeeds);
                    });
                    break;
                
                // The seed packet appears only when the button is pressed, and time stays paused
                // until then.
                case State.GatherSeeds:
                    PopupDialog.OpenOneOption("Gather Seeds", "Walk over to that seed packet to pick it up.\n\nKeyboard: Arrows   Gamepad: Left Stick", "Yup", () =>
                    {
                        _seeds.SetActive(true);
                        App.Instance.Unpause();
                    });
                    break;
                
                case State.PlantFlowers:
                    PopupDialog.OpenOneOption("Plant Flowers", "Find an open space (shouldn't be hard!) and plant the seeds.\n\nKeyboard: (X)   Gamepad: (A)", "Hmm", () =>
                    {
                        App.Instance.Unpause();
                    });
                    break;

                // The 1-second timer made here is the grace period Update waits, once no flowers
                // remain and the score is still 0, before it shows BrokeFlower.
                case State.HarvestFlowers:
                    PopupDialog.OpenOneOption("Harvest Flowers", "You can pluck flowers after they are halfway grown, but wait until it's fully grown for the most points!\n\nKeyboard: (X)   Gamepad: (A)", "Sure", () =>
                    {
                        _timer = new Timer(1.0f);
                        App.Instance.Unpause();
                    });
                    break;
                
                case State.OpenCrates:
                    PopupDialog.OpenOneOption("Open Crates", "You can get more seed packets from crates. Guess how you open them up?\n\nKeyboard: (Z)   Gamepad: (X)", "Yeehaw!", () =>
                    {
                        _crate.SetActive(true);
                        App.Instance.Unpause();
                    });
                    break;
                
                // The final button goes through ClickSkip, so finishing and skipping end the same
                // way.
                case State.Ready:
                    PopupDialog.OpenOneOption("You're Ready", "Except for the aliens, that's about it.\n\nHave fun!", "Aliens?", () =>
                    {
                        ClickSkip();
                    });
                    break;
                
                // Recovery path: spawns a new seed packet at the origin and sets _state back to
                // GatherSeeds directly, without reopening that dialog.
                case State.BrokeFlower:
                    PopupDialog.OpenOneOption("Careful!", "Whoah, champ! Those flowers are made of <i>glass</i> and shatter at the slightest touch. Try again!", "OK", () =>
                    {
                        Instantiate(_seedPrefab, Vector3.zero, Quaternion.Euler(Vector3.back));
                        App.Instance.Unpause();
                        _state = State.GatherSeeds;
                    });
                    break;
            }

            App.Instance.Pause();
        }


        protected void Start()
        {
            _crate.SetActive(false);
            _seeds.SetActive(false);
            _skipButton.SetActive(false);

            // Activate runs only after the props are hidden, so the first dialog opens with the
            // scene cleared.
            Activate();
        }


        protected void Update()
        {
            switch (_state)
            {
                case State.GatherSeeds:
                    // Any seeds held move the tutorial on to planting, and once the seeds are all
                    // used it moves on to harvesting.
                    if (Hero.Instance.Seeds > 0)
                    {
                        GoToState(State.PlantFlowers);
                    }
                    break;
                
                case State.PlantFlowers:
                    if (Hero.Instance.Seeds == 0)
                    {
                        GoToState(State.HarvestFlowers);
                    }
                    break;

                case State.HarvestFlowers:
                    // Once no flowers remain, a positive score means a harvest counted and crates
                    // come next. Otherwise the 1-second timer runs and the broken-flower dialog
                    // follows.
                    if (FlowerManager.Instance.FlowerCount == 0)
                    {
                        if (Session.Instance.Score > 0)
                        {
                            GoToState(State.OpenCrates);
                        }
                        else
                        {
                            _timer.Update(Time.deltaTime);
                            if (_timer.IsComplete)
                            {
                                GoToState(State.BrokeFlower);
                            }
                        }
                    }
                    break;
                
                case State.OpenCrates:
                    // Unity's == null is true once the crate object has been destroyed, and that
                    // counts as opening it.
                    if (_crate == null)
                    {
                        GoToState(State.Ready);
                    }
                    break;
                
                case State.Fadeout:
                    // ClickSkip has unpaused time, so this scaled-time timer advances.
                    _timer.Update(Time.deltaTime);
                    if (_timer.IsComplete)
                    {
                        SceneManager.LoadScene("Main");
                    }
                    break;
            }
        }
    }
}
