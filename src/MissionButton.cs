/*
 * Shows one mission as a selectable button: star colors from its star count, its image, title and
 * remaining reward, and a green tint when it is the user's selected level. Clicks pass the stored
 * MissionData to EventMissionSelected.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour 
{
	public System.Action<MissionData> EventMissionSelected;

	public MissionData MissionData { get; private set; }

	[SerializeField] private UIWidget _buttonBG;
	[SerializeField] private UITexture _image;
	[SerializeField] private UISprite _star1;
	[SerializeField] private UISprite _star2;
	[SerializeField] private UISprite _star3;
	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _reward;

	public void SetInfo(MissionData missionData)
	{
		MissionData = missionData;

		// Earned stars are white and the rest black; a count outside 1 to 3 leaves all three
		// black.
		switch (missionData.NumberOfStars)
		{
			case 1:
			{
				_star1.color = Color.white;
				_star2.color = Color.black;
				_star3.color = Color.black;
				break;
			}
			case 2:
			{
				_star1.color = Color.white;
				_star2.color = Color.white;
				_star3.color = Color.black;
				break;
			}
			case 3:
			{
				_star1.color = Color.white;
				_star2.color = Color.white;
				_star3.color = Color.white;
				break;
			}
			default:
			{
				_star1.color = Color.black;
				_star2.color = Color.black;
				_star3.color = Color.black;
				break;
			}
		}
		
		_image.mainTexture = missionData.Image;
		_title.text = missionData.Name;
		_reward.text = "+" + string.Format("{0:N0}", missionData.RemaningReward);
		
		Selected(App.User.Regions.SelectedLevel.UniqueId == missionData.UniqueId);
	}

	public void Selected(bool selected)
	{
		// Green tint for the selected mission, plain white otherwise.
		_buttonBG.color = selected ? new Color(155 / 255f, 255 / 255f, 86 / 255f) : Color.white;
	}
	
	protected virtual void OnClick()
	{
		if (EventMissionSelected != null)
		{
			EventMissionSelected(MissionData);
		}
	}
}
