// Stand-in for the platform's achievements service: it records the progress reported for each
// achievement and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Social
{
	public class AchievementManager
	{
		public enum AchievementType
		{
			SpeedOfSound
		}

		public Dictionary<AchievementType, float> Progress = new Dictionary<AchievementType, float>();

		public void RegisterAchievement(AchievementType type, float progress)
		{
			Progress[type] = progress;
			Debug.Log("[Achievements] " + type + " " + progress);
		}
	}
}
