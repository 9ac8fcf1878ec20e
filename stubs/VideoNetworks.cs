// Stand-ins for the rewarded-video networks: no video is fetched or shown; a network has a video
// ready when the host says so, and a video it is asked to show counts as watched.
using UnityEngine;

public class VideoNetwork : Ads.Video
{
	[SerializeField] private bool _ready;

	public override bool IsReady { get { return _ready; } }

	public override void Show(System.Action watched)
	{
		watched();
	}
}

// The survey network, told apart by its class name.
public class BRIBEVELPickFu : VideoNetwork
{
}
