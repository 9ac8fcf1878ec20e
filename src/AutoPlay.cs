/*
 * Manager that exposes two mission data slots to the Unity inspector.
 */
using UnityEngine;
using Framework;

public class AutoPlay : Manager<AutoPlay>
{
	[SerializeField] MissionData _mission2Data;
	[SerializeField] MissionData _mission3Data;
	
	TestDroidScreenshot _screenshot;
}
