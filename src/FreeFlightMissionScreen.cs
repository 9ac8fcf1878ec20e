/*
 * Lists a spot's objectives as label rows and reports the one picked through EventMissionSelected.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objectives offered at a spot, a row each: destination and reward.
/// </summary>
public class FreeFlightMissionScreen : UIScreen
{
	private List<UILabel> _rows = new List<UILabel>();
	private List<FreeFlightObjective> _objectives;

	public System.Action<FreeFlightObjective> EventMissionSelected;

	public void ShowWindow(bool show)
	{
		// Toggles the object directly instead of going through Hide.
		gameObject.SetActive(show);
	}

	public void HideWindow()
	{
		Hide();
	}

	public void SetUpList(List<FreeFlightObjective> objectives)
	{
		_objectives = objectives;
		// Rows are created only when more are needed and are never removed; the spare rows are
		// deactivated below.
		while (_rows.Count < objectives.Count)
		{
			GameObject row = new GameObject("Row" + _rows.Count);
			row.transform.parent = transform;
			_rows.Add(row.AddComponent<UILabel>());
		}
		for (int i = 0; i < _rows.Count; ++i)
		{
			_rows[i].gameObject.SetActive(i < objectives.Count);
			if (i < objectives.Count)
				_rows[i].text = objectives[i].MissionSpot.name + "  " + objectives[i].GetReward();
		}
	}

	public void Select(int index)
	{
		// Indexes the list from the last SetUpList call.
		if (EventMissionSelected != null)
			EventMissionSelected(_objectives[index]);
	}
}
