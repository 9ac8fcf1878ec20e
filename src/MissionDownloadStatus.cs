using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the missions selected while their assets are not on the device, and tells when each is ready.
/// </summary>
public class MissionDownloadStatus : MonoBehaviour
{
	public System.Action<MissionData> EventMissionIsReady;

	private MissionData _selectedMission;
	private List<MissionData> _downloading = new List<MissionData>();

	public MissionData SelectedMission
	{
		get { return _selectedMission; }
		set
		{
			_selectedMission = value;
			if (value != null && !value.IsReady && !_downloading.Contains(value))
			{
				value.Request();
				_downloading.Add(value);
			}
		}
	}

	void Update()
	{
		foreach (MissionData mission in _downloading.ToArray())
		{
			if (mission.IsReady)
			{
				_downloading.Remove(mission);
				if (EventMissionIsReady != null)
					EventMissionIsReady(mission);
			}
		}
	}
}
