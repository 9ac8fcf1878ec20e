/*
 * Saves the unlock state of each region and each level's own save, matched by position and
 * UniqueId. It also saves the selection as an index and a level id. The constructor needs at least
 * one region that has at least one level. Load pairs saved regions with current ones by position,
 * and only ever unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework;

/// <summary>
/// The game's regions in order, with the selected region and level.
/// </summary>
public class RegionList : IEnumerable<RegionData>, ISaveable
{
	private List<RegionData> _regions;

	public RegionList(List<RegionData> regions)
	{
		_regions = regions;
		Selected = _regions[0];
		SelectedLevel = Selected[0];
	}

	public RegionData Selected { get; set; }

	public LevelData SelectedLevel { get; set; }

	/// <summary>
	/// The unlocked region of the highest number.
	/// </summary>
	public RegionData Top
	{
		// Returns null when no region is unlocked.
		get { return _regions.FindAll(x => x.IsUnlocked).OrderBy(x => x.Number).LastOrDefault(); }
	}

	public RegionData this[int index] { get { return _regions[index]; } }

	public IEnumerator<RegionData> GetEnumerator()
	{
		return _regions.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public SaveValue Save(SaveDocument document)
	{
		SaveList regions = new SaveList();
		foreach (RegionData region in _regions)
		{
			SaveObject levels = new SaveObject();
			foreach (LevelData level in region.Levels)
				levels.Add(level.UniqueId, level.Save());
			// Regions are saved as a list in order, so loading depends on the region order staying
			// the same.
			regions.Add(new SaveObject { { "Unlocked", region.IsUnlocked }, { "Levels", levels } });
		}
		return new SaveObject
		{
			{ "Regions", regions },
			{ "Selected", _regions.IndexOf(Selected) },
			{ "SelectedLevel", SelectedLevel.UniqueId }
		};
	}

	public void Load(SaveValue saveValue, SaveDocument document)
	{
		SaveObject obj = (SaveObject)saveValue;
		SaveList regions = (SaveList)obj["Regions"];
		// Only as many regions as both lists hold are read; extra regions on either side are
		// ignored.
		for (int i = 0; i < _regions.Count && i < regions.Count; ++i)
		{
			SaveObject region = (SaveObject)regions[i];
			// A false value leaves the region as it is, so a region unlocked in the data stays
			// unlocked.
			if ((bool)region["Unlocked"])
				_regions[i].Unlock();
			SaveObject levels = (SaveObject)region["Levels"];
			foreach (LevelData level in _regions[i].Levels)
			{
				if (levels.Has(level.UniqueId))
					level.Load((SaveObject)levels[level.UniqueId]);
			}
		}
		// The selected region is restored by index. The level is matched by UniqueId within that
		// region, and it keeps its previous value if no id matches.
		Selected = _regions[(int)obj["Selected"]];
		foreach (LevelData level in Selected.Levels)
		{
			if (level.UniqueId == (string)obj["SelectedLevel"])
				SelectedLevel = level;
		}
	}
}
