/*
 * Drives the in-flight HUD from calls made by gameplay code, and turns the HUD's button callbacks
 * back into events. Setup must run first, because the radar methods read the lists it stores.
 * Short notices run as coroutines that show a label and hide it two seconds later. The throttle,
 * rudder and toggle buttons raise events only when a listener is attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flight HUD: readouts, radar, notices, and the controls its buttons call.
/// </summary>
public class HudScreen : UIScreen
{
	[SerializeField] private UILabel _hudInfoLabel;
	[SerializeField] private UILabel _maxAltitudeLabel;
	[SerializeField] private UILabel _targetTimeLabel;
	[SerializeField] private UILabel _targetDistanceLabel;
	[SerializeField] private GameObject _tooCloseMark;
	[SerializeField] private GameObject _tooFarMark;
	[SerializeField] private GameObject _targetFocus;
	[SerializeField] private UIProgressBar _missionProgress;
	[SerializeField] private UIProgressBar _wingAngle;
	[SerializeField] private GameObject _radarPlayer;
	[SerializeField] private UILabel _radarObjectivesLabel;
	[SerializeField] private GameObject _radarAlert;
	[SerializeField] private UILabel _objectiveLabel;
	[SerializeField] private GameObject _enginesOn;
	[SerializeField] private GameObject _brakesOn;
	[SerializeField] private GameObject _landingGearDown;
	[SerializeField] private GameObject _breakAlert;
	[SerializeField] private GameObject _landingGearAlert;
	[SerializeField] private GameObject _breaksGroup;
	[SerializeField] private GameObject _landingGearButton;
	[SerializeField] private GameObject _dropButton;
	[SerializeField] private GameObject _powerupButton;
	[SerializeField] private GameObject _flyAgainButton;
	[SerializeField] private GameObject _engineFailLabel;
	[SerializeField] private GameObject _gliderWind;
	[SerializeField] private UIProgressBar _throttle;
	[SerializeField] private UIProgressBar _rudder;
	[SerializeField] private UILabel _passengerLabel;
	[SerializeField] private UILabel _cashLabel;
	[SerializeField] private UILabel _xpLabel;
	[SerializeField] private UILabel _noticeLabel;
	[SerializeField] private UILabel _countdownLabel;
	[SerializeField] private UILabel _racePositionLabel;

	private float _radarScale;
	private float _maxWingAngle;
	/// <summary>
	/// Transforms counted as objectives on the radar: the mission's objectives, plus free-flight
	/// spots added later.
	/// </summary>
	private List<Transform> _radarObjectives;
	private List<VisibleOnRadar> _radar;

	public System.Action<float> EventThrottleChanged;
	public System.Action<bool> EventToggleEngines;
	public System.Action<bool> EventToggleBrakes;
	public System.Action<bool> EventToggleLandingGear;
	public System.Action<float> EventRudderChanged;
	public System.Action EventTogglePause;
	public System.Action EventDropPressed;
	public System.Action EventToggleTimeScale;
	public System.Action EventPowerUpButtonPressed;
	public System.Action EventGliderFlyAgainPressed;

	public void Setup(List<MissionObjective> objectives, List<VisibleOnRadar> radar, float radarViewScale)
	{
		_radarScale = radarViewScale;
		_radar = radar;
		// A null objective list becomes an empty list, so AddFreeFlightObjective and
		// ClearRadarObjectives still work in free flight.
		_radarObjectives = objectives == null ? new List<Transform>() : objectives.ConvertAll(o => o.transform);
	}

	public void SetHudInfo(float knots, float relativeAltitude, float rateOfClimbFpm)
	{
		// Each value is rounded to a whole number, e.g. 120.6 knots shows as "121 kt".
		_hudInfoLabel.text = string.Format("{0:0} kt  {1:0}  {2:0} fpm", knots, relativeAltitude, rateOfClimbFpm);
	}

	public void SetMaxRelativeAltitude(float altitude)
	{
		_maxAltitudeLabel.text = altitude.ToString("0");
	}

	public void SetTargetTimeVisible(bool visible)
	{
		_targetTimeLabel.gameObject.SetActive(visible);
	}

	public void SetTargetTime(float time)
	{
		// The seconds are truncated before splitting, e.g. 125.7 becomes 125, which shows as
		// "2:05".
		_targetTimeLabel.text = string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
	}

	public void SetTargetDistanceVisible(bool visible)
	{
		_targetDistanceLabel.gameObject.SetActive(visible);
	}

	public void SetTargetDistance(float distanceFeet, bool tooClose, bool tooFar)
	{
		_targetDistanceLabel.text = distanceFeet.ToString("0") + " ft";
		_tooCloseMark.SetActive(tooClose);
		_tooFarMark.SetActive(tooFar);
	}

	public void SetTargetFocusState(bool state)
	{
		_targetFocus.SetActive(state);
	}

	public void UpdateTargetFocus(Vector3 targetPosition)
	{
		_targetFocus.transform.position = targetPosition;
	}

	public void SetMissionProgressVisible(bool visible)
	{
		_missionProgress.gameObject.SetActive(visible);
	}

	public void SetMissionProgress(float progress)
	{
		_missionProgress.value = progress;
	}

	public void SetWingAngleState(bool state, float maxAngle)
	{
		_wingAngle.gameObject.SetActive(state);
		_maxWingAngle = maxAngle;
	}

	public void UpdateWingAngle(float angle)
	{
		// Folds roll angles above 180 back into 0–180 and scales the result by the max angle. With
		// a roll of 350 and a max of 30, the value is 10/30 ≈ 0.33. SetWingAngleState must set a
		// non-zero max first.
		_wingAngle.value = (angle > 180 ? 360 - angle : angle) / _maxWingAngle;
	}

	public void UpdateRadar(Vector2 position, float headingDegrees)
	{
		// The world position is multiplied by the radar scale from Setup. The marker turns against
		// the heading about z.
		_radarPlayer.transform.localPosition = new Vector3(position.x, position.y, 0) * _radarScale;
		_radarPlayer.transform.rotation = Quaternion.Euler(0, 0, -headingDegrees);
		// The count starts with the objectives, then adds each enabled radar element whose
		// transform is not already one of them, so a spot is never counted twice.
		int shown = _radarObjectives.Count;
		foreach (VisibleOnRadar element in _radar)
			if (element.enabled && !_radarObjectives.Contains(element.transform))
				shown++;
		_radarObjectivesLabel.text = shown.ToString();
	}

	public void AddFreeFlightObjective(FreeFlightObjective objective)
	{
		// Nothing prevents adding the same spot twice; a duplicate is counted twice.
		_radarObjectives.Add(objective.MissionSpot.transform);
	}

	public void ClearRadarObjectives()
	{
		_radarObjectives.Clear();
	}

	public void SetCurrentObjectiveDescription(string message, bool radarAlert)
	{
		_objectiveLabel.text = message;
		_radarAlert.SetActive(radarAlert);
	}

	public void SetBreakAlertState(bool state)
	{
		_breakAlert.SetActive(state);
	}

	public void SetLandingGearAlertState(bool state)
	{
		_landingGearAlert.SetActive(state);
	}

	public void SetBreaksGroupState(bool state)
	{
		_breaksGroup.SetActive(state);
	}

	public void SetLandingGearButtonActive(bool active)
	{
		_landingGearButton.SetActive(active);
	}

	public void SetDropButtonActive(bool active)
	{
		_dropButton.SetActive(active);
	}

	public void SetThrottleState(bool state)
	{
		_throttle.gameObject.SetActive(state);
	}

	public void ShowRudder(bool show)
	{
		_rudder.gameObject.SetActive(show);
	}

	public void SetupPowerup(PowerupData powerup)
	{
		// The power-up button appears only when a power-up is given.
		_powerupButton.SetActive(powerup != null);
	}

	public void SetEngineFailLabelState(bool state)
	{
		_engineFailLabel.SetActive(state);
	}

	public void SetGliderWindState(bool state)
	{
		_gliderWind.SetActive(state);
	}

	public void GliderFlyAgainState(bool state)
	{
		_flyAgainButton.SetActive(state);
	}

	public void SetPassengerCounterState(bool state)
	{
		_passengerLabel.gameObject.SetActive(state);
	}

	public void UpdatePassengerCounter(int partial, int total)
	{
		_passengerLabel.text = partial + "/" + total;
	}

	public void ShowPassengerFlux(int amount, bool prepare)
	{
		// Preparing shows a minus sign and otherwise a plus sign, e.g. 3 passengers shows "-3" or
		// "+3".
		StartCoroutine(Notice(_noticeLabel, (prepare ? "-" : "+") + amount));
	}

	public void ChangePosition(int position)
	{
		_racePositionLabel.text = position.ToString();
	}

	public void StartRaceCountdown(int from, int to)
	{
		StartCoroutine(Countdown(from, to));
	}

	private IEnumerator Countdown(int from, int to)
	{
		_countdownLabel.gameObject.SetActive(true);
		// Counts down inclusively: from 3 to 1 shows 3, 2 and 1 for a second each. If from is
		// below to, the label is shown and hidden at once.
		for (int i = from; i >= to; --i)
		{
			_countdownLabel.text = i.ToString();
			yield return new WaitForSeconds(1.0f);
		}
		_countdownLabel.gameObject.SetActive(false);
	}

	public void GainedCash(int amount)
	{
		StartCoroutine(Notice(_cashLabel, "+" + amount));
	}

	public void GainedXp(int amount)
	{
		StartCoroutine(Notice(_xpLabel, "+" + amount + " XP"));
	}

	public void ShowCollectStar()
	{
		StartCoroutine(Notice(_noticeLabel, Localization.Get("HudCollectStar")));
	}

	public void ShowCheckPoint()
	{
		StartCoroutine(Notice(_noticeLabel, Localization.Get("HudCheckPoint")));
	}

	public void ShowTryAgain()
	{
		StartCoroutine(Notice(_noticeLabel, Localization.Get("HudTryAgain")));
	}

	public void ShowMissionCompleted(int coins, int xp)
	{
		// The localized text is used as a format string, with coins filled in as argument 0 and xp
		// as argument 1.
		StartCoroutine(Notice(_noticeLabel, string.Format(Localization.Get("HudMissionCompleted"), coins, xp)));
	}

	private IEnumerator Notice(UILabel label, string text)
	{
		label.text = text;
		label.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		// The label is hidden only if no newer notice has replaced its text. If "+5" is followed a
		// second later by "+8", the first coroutine leaves "+8" showing for its own two seconds.
		if (label.text == text)
			label.gameObject.SetActive(false);
	}

	/// <summary>
	/// If the object is deactivated mid-notice, Unity stops the coroutine before it can hide its
	/// label. These labels are therefore hidden here so they don't reappear with the screen.
	/// </summary>
	void OnDisable()
	{
		_noticeLabel.gameObject.SetActive(false);
		_cashLabel.gameObject.SetActive(false);
		_xpLabel.gameObject.SetActive(false);
		_countdownLabel.gameObject.SetActive(false);
	}

	public void OnThrottleChanged()
	{
		if (EventThrottleChanged != null)
			EventThrottleChanged(_throttle.value);
	}

	public void SetThrottle(float value)
	{
		_throttle.value = value;
		OnThrottleChanged();
	}

	public void OnRudderChanged()
	{
		if (EventRudderChanged != null)
			EventRudderChanged(_rudder.value * 2 - 1);
	}

	public void ToggleEngines()
	{
		if (EventToggleEngines != null)
			EventToggleEngines(Toggle(_enginesOn));
	}

	public void ToggleBrakes()
	{
		if (EventToggleBrakes != null)
			EventToggleBrakes(Toggle(_brakesOn));
	}

	public void ToggleLandingGear()
	{
		if (EventToggleLandingGear != null)
			EventToggleLandingGear(Toggle(_landingGearDown));
	}

	/// <summary>
	/// Flips the indicator object's own active flag and returns the new value as the on/off state.
	/// </summary>
	private static bool Toggle(GameObject state)
	{
		state.SetActive(!state.activeSelf);
		return state.activeSelf;
	}

	public void TogglePause()
	{
		if (EventTogglePause != null)
			EventTogglePause();
	}

	public void Drop()
	{
		if (EventDropPressed != null)
			EventDropPressed();
	}

	public void ToggleTimeScale()
	{
		if (EventToggleTimeScale != null)
			EventToggleTimeScale();
	}

	public void PowerUp()
	{
		if (EventPowerUpButtonPressed != null)
			EventPowerUpButtonPressed();
	}

	public void GliderFlyAgain()
	{
		if (EventGliderFlyAgainPressed != null)
			EventGliderFlyAgainPressed();
	}
}
