/*
 * Runs mission scenes through the stepped engine and checks the ordered event log. Fly resets the
 * engine and loads a mission. It spawns the airplane, routes every mission and airplane event into
 * _log as a short string, and then starts the mission. At moves the airplane and advances one 0.1
 * s step so the mission sees the new position. Logged compares the whole log in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionWorldTests
{
	Airplane _airplane;
	MissionController _mission;
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with an empty log.
	/// </summary>
	List<string> _log = new List<string>();

	/// <summary>
	/// Mission region-number with the airplane at its spawn point, its events logged, started as the level starts it.
	/// </summary>
	void Fly(int region, int number)
	{
		Engine.Reset();
		GameTime.Resume();
		_mission = Scenes.MissionWorld(region, number);
		_airplane = Object.FindObjectOfType<AirplaneSpawner>().SpawnAirplane(Scenes.Data<AirplaneData>("_name", "Cub"), _mission.AirplaneSpawnPoint);
		_mission.Init(_airplane);
		// Handlers are attached after Init and before StartMission, so the first objective's start
		// is logged.
		_mission.EventObjectiveStarted = o => _log.Add("start " + o.name);
		// Gives e.g. "done TakeOff>Drop"; when next is null or destroyed the arrow part is left
		// off.
		_mission.EventObjectiveCompleted = (o, next) => _log.Add("done " + o.name + (next ? ">" + next.name : ""));
		_mission.EventMissionCompleted = () => _log.Add("mission done");
		_mission.EventObjectiveTimeOut = o => _log.Add("timeout " + o.name);
		_mission.EventMissionTimeOut = () => _log.Add("mission timeout");
		_mission.EventStarCollected = s => _log.Add("star");
		_mission.EventChangedRacePosition = p => _log.Add("position " + p);
		_mission.EventObjectiveFailRace = p => _log.Add("lost " + p);
		_mission.EventObjectiveFailWing = () => _log.Add("fell");
		_airplane.EventEnterDropZone = () => _log.Add("enter");
		_airplane.EventExitDropZone = () => _log.Add("exit");
		_mission.StartMission();
	}

	void At(float x, float y, float z)
	{
		_airplane.transform.position = new Vector3(x, y, z);
		Engine.Step(0.1f);
	}

	void Logged(params string[] events)
	{
		// The comparison is element by element, so both order and count of events matter.
		Assert.Equal(events, _log);
	}

	[Fact]
	public void TheObjectiveTimerRunsOutOnceOnGameTime()
	{
		Fly(1, 3);
		// The 200 s spent paused must not count. The 59 s run after resuming stays under the
		// limit, the first 2 s step crosses it, and the second step must not log it again.
		GameTime.Pause();
		Engine.Step(200);
		GameTime.Resume();
		Engine.Step(59);
		Logged("start TakeOff");
		Engine.Step(2);
		Engine.Step(2);
		Logged("start TakeOff", "timeout TakeOff");
	}

	[Fact]
	public void StarIsCollectedOnceWithinReach()
	{
		Fly(1, 1);
		// Over the whole approach the star is logged exactly once.
		At(0, 80, 1100);
		At(0, 80, 1010);
		At(0, 80, 1000);
		Logged("start TakeOff", "star");
	}

	[Fact]
	public void WingWalkerFallsEachTimeTheRollPassesTheMaxAngle()
	{
		Fly(3, 1);
		// A -20 roll stays within the limit and -40 passes it. Swinging straight to 50 logs
		// nothing new; only after going level again does 40 log a second fall.
		_airplane.transform.rotation = Quaternion.Euler(0, 0, -20);
		Engine.Step(0.1f);
		Logged("start TakeOff");
		_airplane.transform.rotation = Quaternion.Euler(0, 0, -40);
		Engine.Step(0.1f);
		_airplane.transform.rotation = Quaternion.Euler(0, 0, 50);
		Engine.Step(0.1f);
		Logged("start TakeOff", "fell");
		_airplane.transform.rotation = Quaternion.identity;
		Engine.Step(0.1f);
		_airplane.transform.rotation = Quaternion.Euler(0, 0, 40);
		Engine.Step(0.1f);
		Logged("start TakeOff", "fell", "fell");
	}

	[Fact]
	public void DropsCountOnlyInsideTheZone()
	{
		Fly(2, 1);
		// The drop at z 600 is outside the zone. The two objects dropped at z 1800 count, and 2/3
		// means the objective needs three. The one at z 2100 is outside again, and the last one
		// back inside completes Drop.
		At(0, 50, 600);
		_airplane.DropObject(1, 0);
		At(500, 50, 1800);
		_airplane.DropObject(2, 0.5f);
		Engine.Run(1);
		Assert.Equal(2 / 3f, _mission.Objectives[1].GetProgress(), 3);
		At(500, 50, 2100);
		_airplane.DropObject(1, 0);
		At(500, 50, 1800);
		_airplane.DropObject(1, 0);
		Engine.Step(0.1f);
		Logged("start TakeOff", "done TakeOff>Drop", "start Drop", "enter", "exit", "enter", "done Drop>Land", "start Land");
	}

	[Fact]
	public void TheFollowObjectiveEndsWithTheTrack()
	{
		Fly(2, 2);
		// Reaching this point completes TakeOff, and 80 s is long enough for the follow track to
		// end.
		At(0, 50, 600);
		Engine.Run(80);
		Logged("start TakeOff", "done TakeOff>Follow", "start Follow", "done Follow>Land", "start Land");
	}

	[Fact]
	public void WithoutACheckpointAutoRestoreGoesBackToTheStart()
	{
		Fly(1, 1);
		CheckpointController checkpoints = Object.FindObjectOfType<CheckpointController>();
		checkpoints.Init(_airplane);
		At(0, 100, 1000);
		// No checkpoint has been passed, so this returns null and leaves the airplane at z 1000;
		// AutoRestore also returns null but moves it back to the start.
		Assert.Null(checkpoints.RestoreLastCheckPoint());
		Assert.Equal(1000, _airplane.Position.z);
		Assert.Null(checkpoints.AutoRestore());
		Assert.Equal(0, _airplane.Position.z);
	}
}
