/*
 * Tests of the free-flight world: a mission spot's landed and leave events, how flight time is
 * counted and rewarded, the subdivision navigator's region-change event, and the scene object
 * pool. World goes back to the menu, resumes game time, clears the shared event log, loads
 * free-flight world 1 and spawns the user's selected airplane at the Airfield spot. Land and Fly
 * then drive that one shared airplane through its states, each followed by an engine step so the
 * world reacts to the change. The statics carry over between tests, so every test begins with
 * World or Engine.Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FreeFlightWorldTests
{
	/// <summary>
	/// Handlers append to this list; World clears it so one test's entries never reach the next.
	/// </summary>
	static List<string> events = new List<string>();
	static Airplane airplane;

	static FreeFlightController World()
	{
		Game.Menu();
		GameTime.Resume();
		events.Clear();
		FreeFlightController world = Scenes.FreeFlightWorld(1);
		// The airplane is spawned at the Airfield spot's spawn point before Init receives it, so
		// the world starts with it already placed there.
		airplane = Object.FindObjectOfType<AirplaneSpawner>().SpawnAirplane(App.User.SelectedAirplane, world.GetMissionSpot("Airfield").AirplaneSpawnPoint);
		world.Init(airplane);
		Engine.Step(0.1f);
		return world;
	}

	static void Land(Component place, float away = 0)
	{
		// The offset is along x only; passing 300 puts the airplane down outside a spot's reach.
		airplane.transform.position = place.transform.position + new Vector3(away, 0, 0);
		airplane.SetState(Airplane.State.Landed);
		Engine.Step(0.1f);
	}

	static void Fly(float seconds)
	{
		// The airplane goes through Takeoff before Flying, with a step between them, so each state
		// change is seen on its own before the flight time runs.
		airplane.SetState(Airplane.State.Takeoff);
		Engine.Step(0.1f);
		airplane.SetState(Airplane.State.Flying);
		Engine.Run(seconds);
	}

	[Fact]
	public void ASpotTellsOnceOfLandingInReachAndOfLeaving()
	{
		MissionSpot bay = World().GetMissionSpot("Bay");
		bay.LandedSpotEvent += spot => events.Add("landed");
		bay.LeaveSpotEvent += spot => events.Add("left");

		// Sequence: a landing out of reach adds nothing; two landings in reach add a single
		// "landed"; landing 300 away counts as leaving; landing back adds "landed"; flying off
		// adds the final "left".
		Land(bay, 300);
		Land(bay);
		Land(bay);
		Land(bay, 300);
		Land(bay);
		Fly(1);

		Assert.Equal(new[] { "landed", "left", "landed", "left" }, events);
	}

	[Fact]
	public void FlyingCountsFlightTimeAndPaysForTheLastFlight()
	{
		FreeFlightController world = World();
		float flightTime = App.User.TotalFlightTime;

		Fly(121);
		Land(world.GetMissionSpot("Bay"));
		Fly(61);
		Land(world.GetMissionSpot("Farm"));

		// The reward is handed out once, so a second call straight after returns 0.
		Assert.Equal(50, world.GetRewardFlightTime());
		Assert.Equal(0, world.GetRewardFlightTime());
		// Both flights add up, 121 + 61 = 182 seconds, compared at precision 0.
		Assert.Equal(flightTime + 182, App.User.TotalFlightTime, 0);
	}

	[Fact]
	public void TheNavigatorTellsOnlyOfChangedRegions()
	{
		Engine.Reset();
		Scenes.FreeFlightWorld(1);
		SpaceSubdivisionNavigator navigator = new SpaceSubdivisionNavigator(Object.FindObjectOfType<SpacePartition>().SubdivisionData);
		List<SpaceSubdivisionData.SubdivisionRegion> regions = new List<SpaceSubdivisionData.SubdivisionRegion>();
		List<int> counts = new List<int>();
		// The handler reads the count from the list passed by ref, so the list is already filled
		// when the event fires.
		navigator.EventRegionsChanged += () => counts.Add(regions.Count);

		// Five updates raise only three events, so two of them leave the region set as it was; the
		// first three use range 1 and the last two use range 2.
		float[] x = { 0, 400, 1200, 1200, -1200 };
		for (int i = 0; i < x.Length; i++)
			navigator.UpdateSurroundingRegions(new Vector3(x[i], 0, 0), i < 3 ? 1 : 2, ref regions);

		Assert.Equal(new[] { 9, 6, 9 }, counts);
	}

	[Fact]
	public void ThePoolReusesUnusedCopiesOfAPrefab()
	{
		Engine.Reset();
		SceneGameObjectPool pool = SceneGameObjectPool.Pool;
		Quaternion none = Quaternion.identity;
		GameObject tree = new GameObject("Tree"), first = pool.Instantiate(tree, Vector3.zero, none) as GameObject;
		// Destroy deactivates the copy and keeps it in the pool rather than removing it.
		pool.Destroy(first);
		Assert.False(first.activeSelf);

		// A different prefab never receives the pooled Tree copy.
		Assert.NotSame(first, pool.Instantiate(new GameObject("Rock"), Vector3.zero, none));
		// The same prefab gets the unused copy back, active again and moved to the new position.
		Assert.Same(first, pool.Instantiate(tree, Vector3.right, none));
		Assert.True(first.activeSelf);
		Assert.Equal(Vector3.right, first.transform.position);
		// Once the copy is in use again, a further request for Tree creates a new object.
		Assert.NotSame(first, pool.Instantiate(tree, Vector3.zero, none));
	}
}
