/*
 * Sets up the game's shared services and player profile when the boot object wakes, then opens the
 * menu from Start. The services live in static fields behind static properties, so any scene reads
 * them through App while the object is kept across scenes. The profile is restored from one
 * PlayerPrefs string in Awake and written back to it by SaveGame, both through a SaveDocument.
 * Scene changes go through GotoModeSelect and PlayLevel, and LevelLoaded is raised after each
 * level load.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

/// <summary>
/// The game's entry point in the boot scene, kept across scenes: the player's profile and the services.
/// </summary>
public class App : Manager<App>
{
	private const string SaveKey = "SaveGame";

	[SerializeField] private User.Profile.ProfileData _profileData;
	[SerializeField] private List<Offer> _offers;
	[SerializeField] private QualityService _quality;

	private static User.Profile _user;
	private static StoreService _store;
	private static RemoteConfigService _remoteConfig;
	private static Ads _ads;
	private static OffersService _offersService;
	private static PlayedLevelInfo _lastPlayedLevel;
	private static QualityService _qualityService;
	private static ScreenOverlayService _screenOverlay;
	private static Social.AchievementManager _achievements;

	/// <summary>
	/// A level scene is built: its name and build index.
	/// </summary>
	public static event System.Action<string, int> LevelLoaded;

	public static User.Profile User { get { return _user; } }
	public static StoreService Store { get { return _store; } }
	public static RemoteConfigService RemoteConfig { get { return _remoteConfig; } }
	public static Ads Ads { get { return _ads; } }
	public static OffersService Offers { get { return _offersService; } }
	public static PlayedLevelInfo LastPlayedLevel { get { return _lastPlayedLevel; } }
	public static QualityService Quality { get { return _qualityService; } }
	public static ScreenOverlayService ScreenOverlay { get { return _screenOverlay; } }
	public static Social.AchievementManager Achievements { get { return _achievements; } }
	public static List<SavedObjective> SavedObjectives { get; set; }

	protected override void Awake()
	{
		base.Awake();
		_remoteConfig = new RemoteConfigService();
		_store = new StoreService();
		_ads = GetComponent<Ads>();
		_offersService = new OffersService(_offers);
		_qualityService = _quality;
		_screenOverlay = GetComponent<ScreenOverlayService>();
		_achievements = new Social.AchievementManager();
		// The profile is App.User before it loads, as Profile.Load pays through App.User.
		_user = new User.Profile(_profileData);
		// An empty or absent save leaves the profile with its serialized starting data.
		string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
		if (saved.Length > 0)
		{
			SaveDocument document = new SaveDocument();
			_user.Load(document.Read(saved), document);
		}
	}

	private void Start()
	{
		// Start runs after every Awake, so the profile and services exist before the menu loads.
		_remoteConfig.UpdateServerDateTime();
		GotoModeSelect(null);
	}

	private void OnLevelWasLoaded(int level)
	{
		if (LevelLoaded != null)
			LevelLoaded(Application.loadedLevelName, level);
	}

	public static void LockRotation()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	public static void EnableRotation()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// The menu, on the given region when there is one.
	/// </summary>
	public static void GotoModeSelect(RegionData region)
	{
		// A null region keeps the current selection.
		if (region != null)
			_user.Regions.Selected = region;
		Application.LoadLevel("Menu");
	}

	public static void GotoAirplaneSelect()
	{
		// Needs a ScreenController in the loaded scene.
		ScreenController screens = FindObjectOfType<ScreenController>();
		screens.GetScreen<MissionBriefingController>().Hide();
		screens.GetScreen<AirplaneSelectScreen>().Show();
	}

	public static void PlayLevel(LevelData level)
	{
		// The last played level, the selected level and its region are recorded before the scene
		// loads.
		_lastPlayedLevel = new PlayedLevelInfo(level);
		_user.Regions.SelectedLevel = level;
		_user.Regions.Selected = level.Region;
		Application.LoadLevel(level.SceneName);
	}

	public static void SaveGame()
	{
		SaveDocument document = new SaveDocument();
		// Uses the same key and document format that Awake reads, and PlayerPrefs.Save writes the
		// data to storage at once.
		PlayerPrefs.SetString(SaveKey, document.Write(_user.Save(document)));
		PlayerPrefs.Save();
	}
}
