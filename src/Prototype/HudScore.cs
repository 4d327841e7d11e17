/*
 * Score display. Each frame it compares the session score with last frame's value. On a change, it
 * resets a 2 s alert showing the difference rising 50 units from its start position, and rewrites
 * the total with group separators. Differences of 2000 or more switch on the rainbow effect. It
 * also shows the help object or the matching input instructions depending on whether any flowers
 * exist.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.UI;

namespace Prototype
{
	public class HudScore : MonoBehaviour
	{
		public Text _score;
		public GameObject _instructionsGamepad;
		public GameObject _instructionsKeyboard;
		public GameObject _help;

		public RectTransform _scoreAlertTransform;
		
		private int _previousScore;
		private Text _scoreAlert;
		private Vector3 _scoreAlertBeginPosition;
		private Vector3 _scoreAlertEndPosition;
		private Timer _scoreAlertTimer;
		private Color _scoreAlertBaseColor;
		private RainbowText _scoreAlertRainbow;

		protected void Awake()
		{
			_scoreAlert = _scoreAlertTransform.GetComponent<Text>();
			_scoreAlertRainbow = _scoreAlertTransform.GetComponent<RainbowText>();
			_scoreAlertBaseColor = _scoreAlert.color;
			_scoreAlertBeginPosition = _scoreAlertTransform.anchoredPosition;
			_scoreAlertEndPosition = _scoreAlertBeginPosition + Vector3.up * 50f;
			_scoreAlertTimer = new Timer(2f);
			// Finished at once so the alert stays hidden until the first score change.
			_scoreAlertTimer.FinishNow();
			_score.text = "0";
		}

		protected void Update()
		{
			int currentScore = Session.Instance.Score;
			if (currentScore != _previousScore)
			{
				_scoreAlertTimer.Reset();
				int diff = currentScore - _previousScore;
				_scoreAlert.text = diff.ToString();
				// The rainbow branch leaves the color to the effect. The other branch restores the
				// color captured in Awake, e.g. after a 2500 bonus followed by a 100 gain.
				if (diff >= 2000) {
					_scoreAlertRainbow.enabled = true;
				} else {
					_scoreAlert.color = _scoreAlertBaseColor;
					_scoreAlertRainbow.enabled = false;
				}
				_score.text = Session.Instance.Score.ToString("N0");
			}
			// Visibility is read before the timer advances, so the alert appears on the frame of
			// the change and hides after the 2 s run completes.
			_scoreAlert.gameObject.SetActive(!_scoreAlertTimer.IsComplete);
			_scoreAlertTimer.Update(Time.deltaTime);

			// The alert moves from the start position toward 50 units above it, following the
			// timer's t through the Limit curve.
			_scoreAlertTransform.anchoredPosition = Vector3.Lerp(_scoreAlertBeginPosition, _scoreAlertEndPosition, MotionCurve.GetCurveForPercentComplete(_scoreAlertTimer.t, MotionCurveType.Limit));
			_previousScore = currentScore;

			if (FlowerManager.Instance.FlowerCount > 0)
			{
				_help.SetActive(false);
				_instructionsGamepad.SetActive(PInput.IsUsingGamepad);
				_instructionsKeyboard.SetActive(!PInput.IsUsingGamepad);
			}
			else
			{
				_help.SetActive(true);
				_instructionsGamepad.SetActive(false);
				_instructionsKeyboard.SetActive(false);
			}
		}
	}
}
