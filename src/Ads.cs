using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewarded-video networks, in the order they are asked for a video.
/// </summary>
public class Ads : MonoBehaviour
{
	/// <summary>
	/// A video network: ready when the network has a video to show.
	/// </summary>
	public abstract class Video : MonoBehaviour
	{
		public abstract bool IsReady { get; }

		/// <summary>
		/// Shows the video; watched is called once it has been watched to the end.
		/// </summary>
		public abstract void Show(System.Action watched);
	}

	[SerializeField] private List<Video> _videos;
	[SerializeField] private float _videoBonusPercentage = 0.5f;

	/// <summary>
	/// The share of a mission's reward that a rewarded video adds.
	/// </summary>
	public float VideoBonusPercentage { get { return _videoBonusPercentage; } }

	public Video GetFirstIncentivizedVideoToShow()
	{
		return _videos.Find(x => x.IsReady);
	}
}
