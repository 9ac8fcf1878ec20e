// Stand-in for the analytics service: each event is one log line with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Analytics
{
	public static void LogEvent(string name, Dictionary<string, string> data)
	{
		Debug.Log("[Analytics] " + name + " " + string.Join(", ", data.Select(x => x.Key + "=" + x.Value)));
	}

	public static void StartFreeFlight(int a, int totalLoons) { Log("StartFreeFlight", a, totalLoons); }
	public static void WinLevel(LevelData level, int stars, int retries) { Log("WinLevel", level, stars, retries); }
	public static void CurrencyVariation(string reason, string item, int amount) { Log("CurrencyVariation", reason, item, amount); }
	public static void ObjectiveCompleted(LevelData level, int objectiveNumber) { Log("ObjectiveCompleted", level, objectiveNumber); }
	public static void CompleteMissionFreeFlight(FreeFlightObjective objective, int a) { Log("CompleteMissionFreeFlight", objective, a); }
	public static void AirportLandFreeFlight(MissionSpot spot) { Log("AirportLandFreeFlight", spot); }
	public static void StarMissionFreeFlight(FreeFlightObjective objective) { Log("StarMissionFreeFlight", objective); }
	public static void FailLevel(LevelData level) { Log("FailLevel", level); }
	public static void CrashedFreeFlight() { Log("CrashedFreeFlight"); }
	public static void ExitFreeFlight() { Log("ExitFreeFlight"); }
	public static void RetryLevel(LevelData level, CheckpointTrigger checkpoint) { Log("RetryLevel", level, checkpoint); }
	public static void RespawnAirplaneFreeFlight(FreeFlightObjective objective) { Log("RespawnAirplaneFreeFlight", objective); }

	static void Log(string name, params object[] values)
	{
		Debug.Log("[Analytics] " + name + " " + string.Join(", ", values.Select(x => x is LevelData ? ((LevelData)x).UniqueId : x is Object ? ((Object)x).name : x)));
	}
}
