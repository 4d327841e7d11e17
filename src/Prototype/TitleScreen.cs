/*
 * Runs the title-screen intro and the choice between the tutorial and the main game. Update steps
 * through a timed sequence. After 2 seconds it triggers the hero's title animation. 0.2 seconds
 * later it plays hit sounds and music, shakes the camera and shows the title. 1 second after that
 * it shows the extra elements and waits for ReachDown. ClickBegin fades to white over 1 second,
 * and then a two-option dialog loads the Tutorial scene or the Main scene.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prototype
{
    public class TitleScreen : MonoBehaviour
    {
        private enum State
        {
            Hover,
            Transition,
            Kick,
            Ready,
            FadeToDialog,
            TutorialDialog
        }
        
        public Animator _heroAnimator;

        public GameObject _title;
        public GameObject _uselessBits;

        private State _state;
        /// <summary>
        /// One timer reused by every state; each step replaces it with the next duration.
        /// </summary>
        private Timer _timer;

        private Transform _cameraTransform;
        private Vector3 _baseCameraPosition;
        private Quaternion _baseCameraRotation;
        
		
        public void ClickBegin()
        {
            // The same value sets both the fade length and the wait before the dialog, so the
            // dialog opens once the fade is done.
            float fadeDuration = 1.0f;
            _timer = new Timer(fadeDuration);
            CanvasFader.Instance.FadeOutToColor(Color.white, fadeDuration);

            _uselessBits.SetActive(false);

            // ClickBegin is public and can be called from outside as well as from the Ready state.
            _state = State.FadeToDialog;

            SimpleSounds.Play("sfx_ui_click", 1.0f);
        }

        
        public void StartTutorial()
        {
            SceneManager.LoadScene("Tutorial");
        }
        
        public void StartGame()
        {
            SceneManager.LoadScene("Main");
        }

        /// <summary>
        /// _state defaults to Hover, the first enum value, so Update starts the 2-second wait right
        /// away.
        /// </summary>
        protected void Start()
        {
            _title.SetActive(false);
            _uselessBits.SetActive(false);

            _timer = new Timer(2);

            _cameraTransform = Camera.main.transform;
            _baseCameraPosition = _cameraTransform.position;
            _baseCameraRotation = _cameraTransform.rotation;
        }


        protected void Update()
        {
            // The timer ticks on scaled time in every state, including Ready and TutorialDialog,
            // where its value is not read.
            _timer.Update(Time.deltaTime);

            switch (_state)
            {
                case State.Hover:
                    if (_timer.IsComplete )
                    {
                        _timer = new Timer(0.2f);
                        _state = State.Transition;
                        SimpleSounds.Play("sfx_hero_attack", 1.0f);
                        _heroAnimator.SetTrigger("Title_Screen");
                    }
                    break;

                case State.Transition:
                    if (_timer.IsComplete)
                    {
                        _timer = new Timer(1.0f);
                        _state = State.Kick;
                        SimpleSounds.Play("sfx_hero_attack_hit", 1.0f);
                        SimpleSounds.Play("Gardening Angel Drums", 1.0f);
                        CameraShake.Shake(0.30f, 2.0f, 1.0f, false);
                        _title.SetActive(true);
                    }
                    break;

                case State.Kick:
                    if (_timer.IsComplete)
                    {
                        _state = State.Ready;
                        _uselessBits.SetActive(true);
                    }
                    break;

                case State.Ready:
                    if (PInput.GetInputDown(PAction.ReachDown))
                    {
                        ClickBegin();
                    }
                    break;
                
                case State.FadeToDialog:
                    if (_timer.IsComplete)
                    {
                        // Moving to TutorialDialog before opening the dialog means it opens only
                        // once, because no case handles that state.
                        _state = State.TutorialDialog;
                       
                        PopupDialog.OpenTwoOptions(
                        "", 
                            "Do you want to play the tutorial?\nIt takes less than a minute.", 
                        "Yes", 
                        () => { StartTutorial(); }, 
                        "No",
                        () => { StartGame(); });
                    }
                    break;
            }

            // Every frame, after the state logic, the camera is set back to the pose captured in
            // Start.
            _cameraTransform.position = _baseCameraPosition;
            _cameraTransform.rotation = _baseCameraRotation;
        }
    }
}
