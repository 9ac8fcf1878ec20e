/*
 * Store item granting its ticket amount times the quantity, e.g. 5 × 3 = 15 tickets.
 */
using UnityEngine;

public class LotteryTicketsStoreItem : StoreItem
{
	[SerializeField] private int _amount = 5;

	public int Amount { get { return _amount; } }

	public override bool Apply(int quantity)
	{
		App.User.LotteryTickets += _amount*quantity;
		return true;
	}
}
