/*
 * The pause menu. It forwards each button as an event, and hides the restart button in free
 * flight.
 */
using UnityEngine;

public class PauseScreen : UIScreen
{
	[SerializeField] private GameObject _restartButton;

	public System.Action EventTogglePause;
	public System.Action EventRestartMission;
	public System.Action EventExitMission;
	public System.Action EventCalibrate;
	public System.Action EventSetControlArcade;
	public System.Action EventSetControlSimulation;

	public void Show(bool isFreeFlight)
	{
		Show();
		_restartButton.SetActive(!isFreeFlight);
	}

	/// <summary>
	/// Raises the toggle event instead of a resume event, so the listener decides whether it
	/// unpauses.
	/// </summary>
	public void Resume()
	{
		if (EventTogglePause != null)
			EventTogglePause();
	}

	public void Restart()
	{
		if (EventRestartMission != null)
			EventRestartMission();
	}

	public void Exit()
	{
		if (EventExitMission != null)
			EventExitMission();
	}

	public void Calibrate()
	{
		if (EventCalibrate != null)
			EventCalibrate();
	}

	public void Arcade()
	{
		if (EventSetControlArcade != null)
			EventSetControlArcade();
	}

	public void Simulation()
	{
		if (EventSetControlSimulation != null)
			EventSetControlSimulation();
	}
}
