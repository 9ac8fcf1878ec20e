/*
 * Keeps a mutable copy of the item amounts taken from InventoryData, and saves and loads those
 * amounts keyed by item UniqueId. The data's own entries are never changed; GetItemsData lists
 * item types from the data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Framework;

/// <summary>
/// How many of each item the player holds, starting from the amounts in the data.
/// </summary>
public class Inventory : ISaveable
{
	[System.Serializable]
	public class InventoryData
	{
		[SerializeField] private List<InventoryEntry> _items;

		public List<InventoryEntry> Items { get { return _items; } }

		public ItemData FindItem(string uniqueId)
		{
			InventoryEntry entry = _items.Find(x => x.Item.UniqueId == uniqueId);
			return entry != null ? entry.Item : null;
		}
	}

	private InventoryData _data;
	/// <summary>
	/// A per-player copy: the constructor clones each data entry, so changing Amount here leaves
	/// the serialized data untouched.
	/// </summary>
	private List<InventoryEntry> _entries = new List<InventoryEntry>();

	public Inventory(InventoryData data)
	{
		_data = data;
		foreach (InventoryEntry entry in data.Items)
			_entries.Add(new InventoryEntry(entry.Item, entry.Amount));
	}

	/// <summary>
	/// Compares by reference. An item missing from the data returns null, so Add and Contains then
	/// throw; callers must pass items that come from the data.
	/// </summary>
	public InventoryEntry this[ItemData item]
	{
		get { return _entries.Find(x => x.Item == item); }
	}

	public IEnumerable<T> GetItemsData<T>() where T : ItemData
	{
		return _data.Items.Select(x => x.Item).OfType<T>();
	}

	/// <summary>
	/// An airplane is held once.
	/// </summary>
	public bool CanAdd(ItemData item)
	{
		// Items that are not airplanes can always be added, however many are held.
		return !(item is AirplaneData) || !Contains(item);
	}

	public void Add(ItemData item, int amount = 1)
	{
		this[item].Amount += amount;
	}

	public bool Contains(ItemData item)
	{
		return this[item].Amount > 0;
	}

	public SaveValue Save(SaveDocument document)
	{
		SaveObject obj = new SaveObject();
		foreach (InventoryEntry entry in _entries)
			obj.Add(entry.Item.UniqueId, entry.Amount);
		return obj;
	}

	/// <summary>
	/// Only entries whose UniqueId is in the save are updated. Others keep their starting amounts,
	/// and save keys with no matching entry are ignored.
	/// </summary>
	public void Load(SaveValue saveValue, SaveDocument document)
	{
		SaveObject obj = (SaveObject)saveValue;
		foreach (InventoryEntry entry in _entries)
		{
			if (obj.Has(entry.Item.UniqueId))
				entry.Amount = (int)obj[entry.Item.UniqueId];
		}
	}
}
