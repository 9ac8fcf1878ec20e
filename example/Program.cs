using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one session as the host: boots the game and prints what it shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Boot");
		Engine.Run(0.5f);

		User.Profile user = App.User;
		Console.WriteLine("== Profile");
		Console.WriteLine("Level " + user.Level + ", " + user.Rank + ", XP " + user.XP + " (" + Mathf.RoundToInt(user.XpProgress() * 100) + "% to the next level)");
		Console.WriteLine("Coins " + user.SoftCurrency + ", lottery tickets " + user.LotteryTickets + ", stars " + user.TotalStars());
		Console.WriteLine("Airplanes owned: " + string.Join(", ", user.Inventory.GetItemsData<AirplaneData>().Where(x => user.Inventory.Contains(x)).Select(x => x.Name)));
		Console.WriteLine("Next lottery: " + user.LotteryRewardDate.ToString("u"));
	}
}
