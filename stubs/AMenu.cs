// Stand-in for the ad network's menu helper (interstitials and videos): it shows no ad; it records
// and logs each request.
using System.Collections.Generic;
using UnityEngine;

public class AMenu : MonoBehaviour
{
	public static AMenu mInstance;
	public static bool ads_ctr;
	public static GUIStyle Bg3DMsy = new GUIStyle();
	public static LevelController levelController;

	public List<string> Requests = new List<string>();

	void Awake()
	{
		mInstance = this;
	}

	public void showInterstitial(int a, int b)
	{
		Request("showInterstitial(" + a + ", " + b + ")");
	}

	public void showVideo(int a, int b)
	{
		Request("showVideo(" + a + ", " + b + ")");
	}

	void Request(string request)
	{
		Requests.Add(request);
		Debug.Log("[AMenu] " + request);
	}
}
