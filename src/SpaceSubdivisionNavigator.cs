/*
 * Asks the shared subdivision data for the regions within viewRegions of a position, filling the
 * caller's list in place, and raises EventRegionsChanged only when that set differs in count or
 * members from the private copy kept from the last change.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpaceSubdivisionNavigator
{
	public System.Action EventRegionsChanged;

	private SpaceSubdivisionData _data;
	private List<SpaceSubdivisionData.SubdivisionRegion> _last = new List<SpaceSubdivisionData.SubdivisionRegion>();

	public SpaceSubdivisionNavigator(SpaceSubdivisionData data)
	{
		_data = data;
	}

	public void UpdateSurroundingRegions(Vector3 position, int viewRegions, ref List<SpaceSubdivisionData.SubdivisionRegion> surrounding)
	{
		_data.FindRegions(position, viewRegions, surrounding);
		if (surrounding.Count == _last.Count && surrounding.TrueForAll(_last.Contains))
			return;
		_last = new List<SpaceSubdivisionData.SubdivisionRegion>(surrounding);
		if (EventRegionsChanged != null)
			EventRegionsChanged();
	}
}
