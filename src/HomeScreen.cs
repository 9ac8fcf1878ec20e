/*
 * Shows a location text in the home screen's label.
 */
using UnityEngine;

public class HomeScreen : UIScreen
{
	[SerializeField] private UILabel _locationLabel;

	public void SetLocationDescription(string location)
	{
		_locationLabel.text = location;
	}
}
