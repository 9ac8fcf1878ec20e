// Stand-ins for the rewarded-video networks: no video is fetched or shown; a network has a video
// ready when the host says so.
using UnityEngine;

public class VideoNetwork : Ads.Video
{
	[SerializeField] private bool _ready;

	public override bool IsReady { get { return _ready; } }
}

// The survey network, told apart by its class name.
public class BRIBEVELPickFu : VideoNetwork
{
}
