using UnityEngine;
using Framework;

/// <summary>
/// The game's entry point in the boot scene, kept across scenes: the player's profile and the services.
/// </summary>
public class App : Manager<App>
{
	private const string SaveKey = "SaveGame";

	[SerializeField] private User.Profile.ProfileData _profileData;

	private static User.Profile _user;
	private static StoreService _store;
	private static RemoteConfigService _remoteConfig;

	public static User.Profile User { get { return _user; } }
	public static StoreService Store { get { return _store; } }
	public static RemoteConfigService RemoteConfig { get { return _remoteConfig; } }

	protected override void Awake()
	{
		base.Awake();
		_remoteConfig = new RemoteConfigService();
		_store = new StoreService();
		// The profile is App.User before it loads, as Profile.Load pays through App.User.
		_user = new User.Profile(_profileData);
		string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
		if (saved.Length > 0)
		{
			SaveDocument document = new SaveDocument();
			_user.Load(document.Read(saved), document);
		}
	}

	private void Start()
	{
		_remoteConfig.UpdateServerDateTime();
	}

	public static void SaveGame()
	{
		SaveDocument document = new SaveDocument();
		PlayerPrefs.SetString(SaveKey, document.Write(_user.Save(document)));
		PlayerPrefs.Save();
	}
}
