/*
 * A serializable pair of an item and a count, used both in the editor data and in the player's
 * inventory copy.
 */
using UnityEngine;

[System.Serializable]
public class InventoryEntry
{
	[SerializeField] private ItemData _item;
	[SerializeField] private int _amount;

	public InventoryEntry(ItemData item, int amount)
	{
		_item = item;
		_amount = amount;
	}

	public ItemData Item { get { return _item; } }

	public int Amount
	{
		get { return _amount; }
		set { _amount = value; }
	}
}
