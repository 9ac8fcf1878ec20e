/*
 * Builds a mission scene in code: a camera and one Mission object carrying the controller,
 * airplane spawner, map bounds and checkpoint, then named nodes placed at fixed points for the
 * objectives, AI tracks, star, spawn point and camera marks. MissionWorld chooses the extras from
 * a single mission index, and Objective, Track and At are its building blocks, each creating a
 * node through Node and positioning it. Private fields are filled through Set with name and value
 * pairs, and the finished objective list goes to the controller last.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The camera, a mission with its spawner, bounds, checkpoint, star and objectives: take off, what it asks,
	/// land. 1-1 plain; 1-2 timed; 1-3 timed take-off, altitude cap; 2-1 drop; 2-2 follow AI;
	/// 2-3 race 2 AIs; 3-1 wing walk; 3-2 crosswind, turbulence, loud wind, rain, in-flight start; 3-3 in-flight start.
	/// </summary>
	public static MissionController MissionWorld(int region, int number)
	{
		// The mission index counts from 1 across regions of three: region 1 number 1 gives 1,
		// region 2 number 3 gives 6, and region 3 number 2 gives 8.
		int mission = region * 3 + number - 3;
		new GameObject("Main Camera").AddComponent<Camera>();
		MissionController m = new GameObject("Mission").AddComponent<MissionController>();
		m.gameObject.AddComponent<AirplaneSpawner>();
		Set(m.gameObject.AddComponent<MapBounds>(), "_size", new Vector2(4000, 8000));
		At(m.gameObject.AddComponent<CheckpointController>(), "Checkpoint", V(0, 100, 1500)).gameObject.AddComponent<CheckpointTrigger>();
		// Take-off always comes first, and only mission 3 gives it a 60 second limit.
		List<MissionObjective> objectives = new List<MissionObjective> { Set(Objective<MissionObjective>(m, "TakeOff", V(0, 50, 600), 100), "_time", mission == 3 ? 60.0f : 0.0f) };
		if (mission == 2)
			Set(m, "_missionTime", 180.0f);
		if (mission == 3)
			Set(m, "_maxAllowedAltitude", 300.0f);
		if (mission == 4)
			objectives.Add(Set(Objective<DropMissionObjective>(m, "Drop", V(500, 0, 1800), 200), "_numberOfObjects", 3));
		if (mission == 5)
			objectives.Add(Set(Objective<FollowTargetMissionObjective>(m, "Follow", V(0, 100, 700), 100), "_target", Track(m, "Target", 25, V(0, 100, 700), V(0, 100, 2500)).transform,
				"_minDistance", 50.0f, "_maxDistance", 300.0f, "_toleranceNear", 30.0f, "_toleranceFar", 200.0f));
		if (mission == 6)
			Set(m, "_opponents", new List<FollowTrackAI> { Track(m, "Racer1", 45, V(-30, 0, 0), V(0, 0, 3000)), Track(m, "Racer2", 30, V(30, 0, 0), V(0, 0, 3000)) });
		if (mission == 7)
			Set(m, "_maxWingAngle", 30.0f);
		if (mission == 8)
			Child<Rain>(Set(m, "_crosswind", Set(Child<CrosswindInfo>(m, "Crosswind"), "_direction", Node(m, "Wind").transform, "_intensity", 0.5f),
				"_turbulence", Set(Child<TurbulenceInfo>(m, "Turbulence"), "_intensity", 1.0f), "_loudWindSound", true), "Rain");
		// Missions 8 and 9 both start in flight, 150 m up and 200 m behind the origin, at speed
		// 90.
		if (mission >= 8)
			Set(m, "_airplaneStart", Set(Child<AirplaneStart>(m, "Start"), "_airplaneSnapshot",
				Set(new AirplaneSnapshot(), "_position", V(0, 150, -200), "_rotation", Quaternion.identity, "_speed", 90.0f, "_state", global::Airplane.State.Flying)));
		// Landing is added after every mission-specific objective, so it is always the last entry
		// in the list.
		objectives.Add(Objective<MissionObjective>(m, "Land", V(0, 0, 3000), 100));
		At(m, "Star", V(0, 80, 1000)).gameObject.AddComponent<CollectableStar>();
		return Set(m, "_objectives", objectives, "_airplaneSpawnPoint", At(m, "Spawn", V(0, 0, 0)), "_overviewCameraPosition", At(m, "Overview", V(0, 300, -800)),
			"_endCutseneCameraPosition", At(m, "EndView", V(200, 20, 2900)), "_endCutseneStartPosition", At(m, "EndStart", V(0, 0, 3000)), "_endCutseneEndPosition", At(m, "EndEnd", V(0, 0, 3300)));
	}

	public static T Objective<T>(Component parent, string name, Vector3 position, float radius) where T : MissionObjective
	{
		// Arguments are evaluated left to right, so the count runs after AddComponent and includes
		// the new objective.
		return Set(At(parent, name, position).gameObject.AddComponent<T>(), "_radius", radius, "_description", name, "_number", parent.GetComponentsInChildren<MissionObjective>(true).Length);
	}

	public static FollowTrackAI Track(Component parent, string name, float speed, params Vector3[] points)
	{
		// Every point, the first included, becomes a waypoint while the AI also starts at
		// points[0], so FollowTrackAI reaches its first waypoint at once and heads on to the
		// second.
		List<Transform> waypoints = new List<Transform>();
		foreach (Vector3 point in points)
			waypoints.Add(At(parent, name + "Waypoint", point));
		FollowTrackAI ai = At(parent, name, points[0]).gameObject.AddComponent<FollowTrackAI>();
		ai.gameObject.AddComponent<VisibleOnRadar>();
		return Set(ai, "_waypoints", waypoints, "_speed", speed);
	}

	public static Transform At(Component parent, string name, Vector3 position)
	{
		Transform transform = Node(parent, name).transform;
		transform.position = position;
		return transform;
	}

	static Vector3 V(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}
}
