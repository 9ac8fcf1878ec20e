using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static readonly string[][] Places =
	{
		new[] { "Airfield", "Bay", "Farm", "Harbor" },
		new[] { "Valley", "Lake", "Pass", "Reservoir" },
		new[] { "Airstrip", "Lagoon", "Village", "Reef" }
	};

	/// <summary>
	/// A region's free-flight world (region 1 to 3): the main camera; the controller with four spots
	/// at the corners of a 2 km square, named after the region's places, ground and water in turn, each
	/// with its spawn point; the overview camera position and a glider's start in flight; three hidden
	/// balloons; two thermals; a 3x3 grid of 1 km terrain regions of three trees each (the tree prefab
	/// kept inactive) over the square; and the airplane spawner.
	/// </summary>
	public static FreeFlightController FreeFlightWorld(int region)
	{
		Make<Camera>("Main Camera", camera => { });
		Make<AirplaneSpawner>("AirplaneSpawner", spawner => { });
		Make<BalloonManager>("Balloons", balloons =>
		{
			balloons.transform.position = new Vector3(0, 300, 0);
			List<GameObject> loons = new List<GameObject>();
			for (int i = 1; i <= 3; i++)
				loons.Add(Node(balloons, "Balloon" + i));
			loons.ForEach(loon => loon.SetActive(false));
			Set(balloons, "_balloons", loons, "_extents", new Vector3(1500, 200, 1500));
		});
		Make<PushUpAirCurrents>("AirCurrents", currents => Children<PushUpAirTrigger>(Set(currents, "_extents", new Vector3(1500, 0, 1500)), "Thermal", 2));

		GameObject tree = new GameObject("Tree");
		tree.SetActive(false);
		List<SpaceSubdivisionData.SubdivisionRegion> regions = new List<SpaceSubdivisionData.SubdivisionRegion>();
		for (int cell = 0; cell < 9; cell++)
		{
			List<SpaceSubdivisionData.SubdivisionElement> trees = new List<SpaceSubdivisionData.SubdivisionElement>();
			for (int i = 0; i < 3; i++)
				trees.Add(Set(new SpaceSubdivisionData.SubdivisionElement(), "_object", tree, "_position", new Vector3(cell % 3 * 1000 - 1300 + 300 * i, 0, cell / 3 * 1000 - 1000), "_rotation", Quaternion.identity));
			regions.Add(Set(new SpaceSubdivisionData.SubdivisionRegion(), "_elements", trees));
		}
		Make<SpacePartition>("Terrain", terrain => Set(terrain, "_subdivisionData", Data<SpaceSubdivisionData>("_origin", new Vector3(-1500, 0, -1500), "_cellSize", 1000f, "_columns", 3, "_regions", regions)));

		return Make<FreeFlightController>("FreeFlight", controller =>
		{
			List<MissionSpot> spots = new List<MissionSpot>();
			for (int i = 0; i < 4; i++)
			{
				MissionSpot spot = Child<MissionSpot>(controller, Places[region - 1][i]);
				spot.transform.position = new Vector3(i % 2 * 2000 - 1000, 0, i / 2 * 2000 - 1000);
				spots.Add(Set(spot, "_spotType", (MissionSpot.SpotPlaceType)(i % 2), "_airplaneSpawnPoint", Node(spot, "AirplaneSpawnPoint").transform));
			}
			Transform overview = Node(controller, "OverviewCameraPosition").transform;
			overview.position = new Vector3(0, 800, -2500);
			overview.rotation = Quaternion.Euler(20, 0, 0);
			AirplaneSnapshot glider = Set(new AirplaneSnapshot(), "_position", new Vector3(0, 400, -1500), "_rotation", Quaternion.identity, "_speed", 45f, "_state", global::Airplane.State.Flying);
			Set(controller, "_spots", spots, "_overviewCameraPosition", overview, "_airplaneStart", Set(Child<AirplaneStart>(controller, "GliderStart"), "_airplaneSnapshot", glider));
		});
	}
}
