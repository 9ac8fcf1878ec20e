/*
 * Runs one level scene from load to result. It finds the scene's mission or free-flight
 * controller, spawns the player's airplane, and connects the HUD, pause and result screens to the
 * airplane controls. It also turns game events into rewards, fail screens and scene changes. Awake
 * subscribes to screens and controllers and looks up scene objects; the App.LevelLoaded callback
 * then starts the mission or free-flight overview coroutine, which spawns the plane, shows the
 * overview camera, fades and starts play. Update pushes HUD values, checks tutorial triggers,
 * streams scenery regions in and out in bounded batches, and counts down the out-of-bounds and
 * max-altitude timers. The altitude, crosswind and turbulence coroutines loop every 0.05 s while
 * their bool flags stay set, so clearing a flag ends them, and _paused stops Update from doing any
 * of this work.
 */
using UnityEngine;
using System.Collections;
using Framework;
using System.Collections.Generic;
using System.Linq;
 
/// <summary>
/// Scene component that coordinates one level. Start publishes it through AMenu.levelController,
/// and its public screen fields and pause methods can be reached from other scripts.
/// </summary>
public class LevelController : MonoBehaviour
{
    [SerializeField]
	string _spawnPointTag;
	[SerializeField]
	HomeScreen _homeScreen;
	[SerializeField]
	HudScreen _hudScreen;
	[SerializeField]
	PauseScreen _pauseScreen;
    /// <summary>
    /// Public as well as serialized, so other scripts can reach the completion and fail screens
    /// directly.
    /// </summary>
    [SerializeField]
    public MissionCompleteScreen _missionCompleteScreen;
    [SerializeField]
	public MissionFailScreen _missionFailScreen;
	[SerializeField]
	LevelUpPopup _levelUpPopup;
	[SerializeField]
	WarningOutOfBounds _warningOutOfBounds;
	[SerializeField]
	WarningMaxAltitude _warningMaxAltitude;
	[SerializeField]
	RadioMsgController _radio;
	[SerializeField]
	CheckpointController _checkpointController;
	[SerializeField]
	FreeFlightMissionScreen _freeFlightMissionScreen;
	[SerializeField]
	AudioClipInfo _radioAudio;
	[SerializeField]
	AudioClipInfo _checkpointAudio;
	[SerializeField]
	AudioClipInfo _collectStarAudio;
	[SerializeField]
	AudioClipInfo _collectBalloonAudio;
	
	/// <summary>
	/// Looping wind sound for missions with LoudWindSound. MissionOverview starts it, and
	/// MissionCompleted and FailLogic stop it.
	/// </summary>
	[SerializeField]
	AudioSource _strongWindAudio;
	
	/// <summary>
	/// Scenery streaming state. Awake fills it only when the scene has a SpacePartition with
	/// subdivision data; otherwise _navigator stays null and Update skips streaming.
	/// </summary>
	SpaceSubdivisionData _subdivisionData;
	SpaceSubdivisionNavigator _navigator;
	/// <summary>
	/// _surroundingRegions is the current set written by the navigator. _lastSurroundingRegions is
	/// the set from the previous change, which UpdateDiff uses to find regions that dropped out.
	/// </summary>
	List<SpaceSubdivisionData.SubdivisionRegion> _surroundingRegions;
	List<SpaceSubdivisionData.SubdivisionRegion> _lastSurroundingRegions;
	List<SpaceSubdivisionData.SubdivisionRegion> _regionsDiffIn;
	List<SpaceSubdivisionData.SubdivisionRegion> _regionsDiffOut;
	
	FreeFlightController _freeFlightController;
	MissionController _missionController;
	
	/// <summary>
	/// True while the pause screen or the level-up popup holds the game. While it is set, Update
	/// returns before doing any work.
	/// </summary>
	bool _paused;

	Airplane _airplane;
	AirplaneController _airPlaneController;

    AirplaneSpawner _airplaneSpawner;
	MapBounds _mapBounds;
	/// <summary>
	/// Seconds left before an out-of-bounds fail. OutOfBounds resets it to _outOfBoundsTime each
	/// time it fires, and Update counts it down with GameTime.DeltaTime.
	/// </summary>
	float _remaning;

	/// <summary>
	/// Countdown lengths, in seconds, for being outside the map and for staying above the mission's
	/// maximum altitude.
	/// </summary>
	[SerializeField] float _outOfBoundsTime = 20.0f;
	[SerializeField] float _maxAltitudeTime = 10.0f;
	bool _outOfBounds;

	MissionObjective _currentObjective;
	FollowAirplaneTracker _airplaneTracker;
	
	/// <summary>
	/// Set by CheckRegionUnlocked. When it is set, MissionContinue goes to Regions.Top instead of
	/// the selected region.
	/// </summary>
	bool _regionJustUnlocked;
	
	/// <summary>
	/// Passed to the navigator as the radius, in regions, of scenery kept loaded around the
	/// airplane.
	/// </summary>
	[SerializeField] int _mapDetailViewRegions = 1;
    
	/// <summary>
	/// Timer value saved at the last checkpoint, either for the whole mission or for the current
	/// objective. RetryMission writes it back, so a retry resumes with the time the player had at
	/// that checkpoint.
	/// </summary>
	float _currentMissionSavedRemaningTime;
	
	List<VisibleOnRadar> _visibleOnRadar;
	
    /// <summary>
    /// Set in LevelLoaded when App.SavedObjectives exists. It makes free flight start at the saved
    /// spot and skip the home screen, the delay and the fade to black.
    /// </summary>
    bool _returningFromSave;
    
    /// <summary>
    /// Cursors into _regionsDiffIn and _regionsDiffOut and into the current region's element list.
    /// They persist between frames so a batch resumes where the last one stopped.
    /// </summary>
    int _currentInRegionIndex;
	int _currentOutRegionIndex;
	
	int _currentInElementIndex;
	int _currentOutElementIndex;
	
	/// <summary>
	/// These feed the stars in MissionCompleted. The second star needs at least one collected star,
	/// and the third needs zero used retries.
	/// </summary>
	int _collectedStars;
	int _usedRetrys;
	
	
	/// <summary>
	/// Each trigger gets its ResultEvent in Awake and is fed a bool through CheckCondition from
	/// Update or ThrottleChanged. RetryMission resets triggers 5, 6 and 7, and trigger 5's
	/// Activated is a precondition for triggers 6 and 7.
	/// </summary>
	TriggerHelper _tutorial1EndTrigger;
	
	TriggerHelper _tutorial2StartTrigger;
	TriggerHelper _tutorial3StartTrigger;
	
	TriggerHelper _tutorial4StartTrigger;
	
	TriggerHelper _tutorial5StartTrigger;
	TriggerHelper _tutorial6StartTrigger;
	TriggerHelper _tutorial7StartTrigger;
	
	TriggerHelper _tutorial8StartTrigger;
	
	TriggerHelper _tutorial9StartTrigger;
    TriggerHelper _tutorial10StartTrigger;
	
	TriggerHelper _achievementTrigger;
	
	/// <summary>
	/// Every FollowTrackAI in the scene, found in Awake. PauseLogic, ResumeLogic and RetryMission
	/// pause and resume them together with the player.
	/// </summary>
	FollowTrackAI[] _movingObjects;
	
	/// <summary>
	/// Becomes true on the first frame the airplane is in Landing state with brakes off. It clears
	/// when the plane is Flying again or on retry, and while it is set, brake toggles drive the
	/// brake alert.
	/// </summary>
	bool _landing;

	/// <summary>
	/// Price shown on the fail screen for retrying from a checkpoint.
	/// </summary>
	[SerializeField] int _retryMissionPrice = 10;
    /// <summary>
    /// Computed in Awake as 10 × region number + level number, so region 1, level 1 gives 11. The
    /// tutorial checks key off the values 0, 1, 3 and 11.
    /// </summary>
    int _currentLevelNumber;
    
    /// <summary>
    /// Currency at level start. CheckEnoughtCoins raises it to the current balance once it
    /// schedules an affordability popup, so the same purchase threshold does not alert twice.
    /// </summary>
    int _startSoftCurrency;
    
    BalloonManager _balloonManager;
    
    private PushUpAirCurrents _airCurrents;
    private Rain _rain;

	private bool _turbulence;
	private bool _crosswind;
    
    /// <summary>
    /// Loop flag of AltitudeCheck. Update clears it when the altitude countdown expires.
    /// </summary>
    bool _altitudeCheck;
    
    /// <summary>
    /// Maximum number of pooled objects that one call of ProcessIn or ProcessOut creates or
    /// destroys. This spreads streaming work over several frames.
    /// </summary>
    int _InOutAmountPerFrame = 10;

    /// <summary>
    /// Prevents Turbulence from starting a second RestorePlaneModelPosition while turbulence stays
    /// below its threshold.
    /// </summary>
    private bool _restoringModelPosition;
    /// <summary>
    /// Cycles 1 → 2 → 1 in ToggleTimeScale and is copied into Time.timeScale.
    /// </summary>
    private int _timeScale = 1;

    /// <summary>
    /// Landing spots reported by the free-flight controller, kept for OnLandedSpotRandom.
    /// </summary>
    List<MissionSpot> _spots;
    
    /// <summary>
    /// Runs after Awake. It locks screen rotation for flight and publishes this controller through
    /// the static AMenu.levelController.
    /// </summary>
    void Start()
	{
		App.LockRotation();
		AMenu.levelController = this;
	}

	/// <summary>
	/// Starts the altitude watch only in missions with a positive MaxAllowedAltitude and a spawned
	/// airplane, so a limit of zero or below disables the check.
	/// </summary>
	void SetupAltitudeCheck()
	{
		if ( _missionController != null && _missionController.MaxAllowedAltitude > 0.0f && _airplane != null)
		{
			_altitudeCheck = true;
			StartCoroutine (AltitudeCheck());
		}
	}
    
	/// <summary>
	/// The coroutine sets these and Update counts them down. Update fails the mission once
	/// _altitudeTimer drops below zero.
	/// </summary>
	private bool _isOverMaxAltitude;
	private float _altitudeTimer;

	/// <summary>
	/// Polls the plane's relative altitude every 0.05 s. On the first poll above the limit it arms
	/// the full _maxAltitudeTime countdown and shows the warning. Dropping back below hides the
	/// warning, and because Update only decrements the timer while _isOverMaxAltitude is set, the
	/// countdown stops; the next climb re-arms it from the full value.
	/// </summary>
	IEnumerator AltitudeCheck()
	{
		while ( _altitudeCheck && _airplane != null && _missionController != null && _missionController.MaxAllowedAltitude > 0.0f )
		{
			if ( _airplane.GetRelativeAltitude() > _missionController.MaxAllowedAltitude )
			{
				if ( !_isOverMaxAltitude )
				{
					_altitudeTimer = _maxAltitudeTime;
					_isOverMaxAltitude = true;
					_warningMaxAltitude.Show();
				}
			}
			else if ( _isOverMaxAltitude )
			{
				_isOverMaxAltitude = false;
				_warningMaxAltitude.Hide();
			}

			// WaitForSeconds follows Time.timeScale, so at the doubled speed set by
			// ToggleTimeScale a poll happens about every 0.025 s of real time.
			yield return new WaitForSeconds (0.05f);
		}

		// Reached when the flag clears or the plane or mission goes away, so the warning never
		// outlives the check.
		_warningMaxAltitude.Hide();
	}

	/// <summary>
	/// Clears _crosswind when the mission has no crosswind, so any Crosswind loop still running
	/// exits on its next tick.
	/// </summary>
	void SetupCrosswind()
	{
		if ( _missionController != null && _airplane != null && _missionController.Crosswind != null)
		{
            _crosswind = true;
			StartCoroutine (Crosswind());
		}
		else
		{
			_crosswind = false;
		}
	}

	/// <summary>
	/// Pushes the airplane along the wind while it is within 3000 units of the Crosswind.Direction
	/// transform, applying an impulse every 0.05 s.
	/// </summary>
	IEnumerator Crosswind()
	{
		while ( _crosswind && _airplane != null && _missionController != null && _missionController.Crosswind != null)
		{
			Transform direction = _missionController.Crosswind.Direction;
			
			if ( Vector3.Distance (direction.position, _airplane.transform.position) < 3000.0f )
			{
				float intensity = _missionController.Crosswind.Intensity * 2500.0f;
				
				// The wind blows along the negative right axis of the direction transform.
				Vector3 forward = -direction.right;
				float cutVel = 20.0f;
				float velocityInForce = Vector3.Dot (_airplane.rigidbody.velocity, forward);
				// The push fades as the plane's speed along the wind nears 20. For example, with
				// Intensity 1 and 19.5 units/s already along the wind, the factor is 0.5 and the
				// impulse is 2500 × 0.5 = 1250; at 20 or more it is 0, and at 19 or less it is the
				// full 2500.
				intensity *= Mathf.Clamp01 (cutVel - velocityInForce);
				
				// The whole impulse is applied at once on each tick, so the effective force
				// depends on the poll rate.
				_airplane.rigidbody.AddForce (forward * intensity, ForceMode.Impulse);
			}

			yield return new WaitForSeconds (0.05f);
		}
	}
	
	/// <summary>
	/// Clears _restoringModelPosition so the new Turbulence loop can start a restore again.
	/// Clearing _turbulence when no turbulence is configured ends any running loop.
	/// </summary>
	void SetupTurbulence()
	{
		if ( _missionController != null && _airplane != null && _missionController.Turbulence != null)
		{
			_turbulence = true;
            _restoringModelPosition = false;
            StartCoroutine (Turbulence());
		}
		else
		{
			_turbulence = false;
		}
	}
	
	/// <summary>
	/// Jitters only the visual model's local position, not the rigidbody. The amplitude comes from
	/// altitude through TurbulenceFactorForAltitude, and below a factor of 0.1 (about 750 relative
	/// altitude) the loop starts one restore of the model and then idles.
	/// </summary>
	IEnumerator Turbulence()
	{
		while ( _turbulence && _airplane != null && _missionController != null && _missionController.Turbulence != null)
		{
		    float factor = TurbulenceFactorForAltitude (_airplane.GetRelativeAltitude());
		    if (factor < 0.1f)
		    {
                if (!_restoringModelPosition)
		        {
                    _restoringModelPosition = true;
                    StartCoroutine (RestorePlaneModelPosition());
		        }
		        
		        yield return new WaitForSeconds (0.05f);
		        continue;
		    }
		    
		    // Re-armed so that the next drop below the threshold starts a fresh restore.
		    _restoringModelPosition = false;
		    
		    // For example, a factor of 1 with Intensity 3 gives vel 1, so each tick adds a random
		    // offset of at most 1 unit. The offsets accumulate through +=, so the model wanders
		    // from its rest position until it is restored.
		    float vel = factor * _missionController.Turbulence.Intensity / 3.0f;
		    Vector2 offset = Random.insideUnitCircle * vel;
		    
		    _airplane.Model.transform.localPosition += new Vector3 (offset.x, offset.y, 0.0f);
			
			yield return new WaitForSeconds (0.05f);
		}
		
		// The loop ended because the flag cleared or the plane or mission went away, so the model
		// is brought back to its rest position.
		StartCoroutine (RestorePlaneModelPosition());
	}

	/// <summary>
	/// Lerps the model's local position from its current offset to zero over 60 steps of 1/60 s,
	/// about one second of scaled time. The last step uses factor 1, so the model ends exactly at
	/// zero.
	/// </summary>
	IEnumerator RestorePlaneModelPosition()
	{
	    Vector3 start = _airplane.Model.transform.localPosition;
		Vector3 end = Vector3.zero;
		
		const int steps = 60;
        
		for (int i = 0; i < steps; i++)
		{
		    float factor = Mathf.Clamp01 ((i + 1.0f) / steps); 
		    _airplane.Model.transform.localPosition = Vector3.Lerp (start, end, factor);
		    
		    yield return new WaitForSeconds (1.0f / 60.0f);
		}
	}
	
	/// <summary>
	/// A quadratic ramp clamped to 0..1. Altitude 500 gives 0.025 + 0.245 − 0.325 &lt; 0, so 0;
	/// 1000 gives 0.1 + 0.49 − 0.325 = 0.265; 2000 gives 1.055, clamped to 1.
	/// </summary>
	float TurbulenceFactorForAltitude (float altitude)
	{
	    return Mathf.Clamp01 (0.0000001f * Mathf.Pow (altitude, 2.0f) + 0.00049f * altitude - 0.325f);
	}

	/// <summary>
	/// Runs before Start and before the level-loaded callback. It restores the global audio volume
	/// and game time, because Pause and LevelUpPause set AudioListener.volume to 0 and that value
	/// is global.
	/// </summary>
	void Awake()
	{
        AudioListener.volume = 1.0f;
        GameTime.Resume();
		// Baseline for CheckEnoughtCoins, taken before any reward from this level.
		_startSoftCurrency = App.User.SoftCurrency;
		_pauseScreen.EventCalibrate += Calibrate;
		_pauseScreen.EventExitMission += ExitMission;
		_pauseScreen.EventRestartMission += RestartMission;
		_pauseScreen.EventTogglePause += ToglePauseGame;
		_pauseScreen.EventSetControlArcade += SetControlArcade;
		_pauseScreen.EventSetControlSimulation += SetControlSimulation;
		_hudScreen.EventThrottleChanged += ThrottleChanged;
		_hudScreen.EventToggleEngines += ToggleEngines;
		_hudScreen.EventToggleBrakes += ToggleBrakes;
		_hudScreen.EventToggleLandingGear += ToggleLandingGear;
		_hudScreen.EventRudderChanged += RudderChanged;
		_hudScreen.EventTogglePause += ToglePauseGame;
		_hudScreen.EventDropPressed += DropPressed;
		_hudScreen.EventToggleTimeScale += ToggleTimeScale;
		
		_hudScreen.EventPowerUpButtonPressed += TogglePowerUp;
		
		_missionCompleteScreen.EventContinue += MissionContinue;
		_missionFailScreen.EventContinue += ExitMission;
		_missionFailScreen.EventRestartMission += RestartMission;
		_missionFailScreen.EventRetryMission += RetryMission;
		
		_checkpointController.OnEnterCheckpoint += OnEnterCheckpoint;

		// FindObjectOfType returns null when no such object exists. The else-if further down gives
		// the mission controller precedence if both controllers are found.
		_missionController = GameObject.FindObjectOfType<MissionController>();
		_freeFlightController = GameObject.FindObjectOfType<FreeFlightController>();
        _airplaneSpawner = GameObject.FindObjectOfType<AirplaneSpawner>();
		_mapBounds = GameObject.FindObjectOfType<MapBounds>();
		_movingObjects = GameObject.FindObjectsOfType<FollowTrackAI>();
		_balloonManager = GameObject.FindObjectOfType<BalloonManager>();
		_airCurrents = GameObject.FindObjectOfType<PushUpAirCurrents>();
		_rain = GameObject.FindObjectOfType<Rain>();

		// Each trigger calls its handler through ResultEvent. The conditions are supplied later
		// through CheckCondition.
		_tutorial1EndTrigger = new TriggerHelper();
		_tutorial1EndTrigger.ResultEvent = OnTutorial1Trigger;
		
		_tutorial2StartTrigger = new TriggerHelper();
		_tutorial2StartTrigger.ResultEvent = OnTutorial2Trigger;
		
		_tutorial3StartTrigger = new TriggerHelper();
		_tutorial3StartTrigger.ResultEvent = OnTutorial3Trigger;
		
		_tutorial4StartTrigger = new TriggerHelper();
		_tutorial4StartTrigger.ResultEvent = OnTutorial4Trigger;
	
		_tutorial5StartTrigger = new TriggerHelper();
		_tutorial5StartTrigger.ResultEvent = OnTutorial5Trigger;
		
		_tutorial6StartTrigger = new TriggerHelper();
		_tutorial6StartTrigger.ResultEvent = OnTutorial6Trigger;
		
		_tutorial7StartTrigger = new TriggerHelper();
		_tutorial7StartTrigger.ResultEvent = OnTutorial7Trigger;
		
		_tutorial8StartTrigger = new TriggerHelper();
		_tutorial8StartTrigger.ResultEvent = OnTutorial8Trigger;
		
		_tutorial9StartTrigger = new TriggerHelper();
		_tutorial9StartTrigger.ResultEvent = OnTutorial9Trigger;
        
		_tutorial10StartTrigger = new TriggerHelper();
		_tutorial10StartTrigger.ResultEvent = OnTutorial10Trigger;

		_achievementTrigger = new TriggerHelper();
		_achievementTrigger.ResultEvent = OnAchievementTrigger;

		if ( _mapBounds != null )
		{
			// Bounds events drive the out-of-bounds countdown that Update runs.
			_mapBounds.EventOutOfBounds += OutOfBounds;
			_mapBounds.EventBackToBounds += BackToBounds;
		}

		_radio.DisplayMessageEvent += OnRadioMessage;
        
		// Streaming is set up only when a SpacePartition with subdivision data exists. The
		// navigator's EventRegionsChanged then feeds UpdateDiff.
		SpacePartition level = GameObject.FindObjectOfType<SpacePartition>();
		if ( level != null )
		{
			_subdivisionData = level.SubdivisionData;
			
			if ( _subdivisionData != null )
			{
				_navigator = new SpaceSubdivisionNavigator (_subdivisionData);
				_navigator.EventRegionsChanged += OnRegionsChanged;
				
				_surroundingRegions = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_lastSurroundingRegions = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_regionsDiffIn = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_regionsDiffOut = new List<SpaceSubdivisionData.SubdivisionRegion>();
			}
		}

		// Copied into a list so the free-flight handlers can toggle each element's enabled flag.
		_visibleOnRadar = new List<VisibleOnRadar>(GameObject.FindObjectsOfType<VisibleOnRadar>());
		
		if ( _missionController != null )
		{
			_missionController.EventMissionCompleted += MissionCompleted;
			_missionController.EventObjectiveCompleted += ObjectiveCompleted;
			_missionController.EventObjectiveStarted += ObjectiveStarted;
			_missionController.EventObjectiveTimeOut += ObjectiveTimeOut;
			_missionController.EventMissionTimeOut += MissionTimeOut;
			_missionController.EventStarCollected += StarCollected;

			// Planes & Hydroplanes
			if ( _missionController.IsRace )
			{
				// A race fail reports the finishing position, which MissionFail turns into the
				// fail text.
				_missionController.EventObjectiveFailRace += MissionFail;
				_missionController.EventChangedRacePosition += ChangedRacePosition;
			}

			// Gliders
			if ( _missionController.IsWingWalking )
			{
				_missionController.EventObjectiveFailWing += MissionFailWing;
			}

			// The HUD gets the mission's objectives and the mission's radar scale.
			_hudScreen.Setup (_missionController.Objectives, _visibleOnRadar, _missionController.RadarViewScale);
			_hudScreen.SetTargetFocusState(false);
		}
		else if ( _freeFlightController != null )
		{
			_freeFlightController.EventObjectiveCompleted += FreeflightObjectiveCompleted;
			_freeFlightController.EventObjectiveStarted += FreeflightObjectiveStarted;
			_freeFlightController.EventObjectiveTimeOut += FreeflightObjectiveTimeOut;
			_freeFlightController.EventObjectiveProgress += FreeflightObjectiveProgress;
			_freeFlightController.EventObjectiveProgressPrepare += FreeflightObjectiveProgressPrepare;
			_freeFlightController.EventSpotsLoaded += MissionSpotsLoaded;
			
			_freeFlightMissionScreen.EventMissionSelected += StartFreeFlightMission;
            
            // The fly-again button is wired only when the selected airplane is a glider.
            if (App.User.SelectedAirplane.IsGlider)
                _hudScreen.EventGliderFlyAgainPressed += ResetGliderFreeFlight;
                
			// Free flight has no fixed objective list and uses radar scale 1.
			_hudScreen.Setup (null, _visibleOnRadar, 1);
			_hudScreen.SetTargetFocusState (false);
		}
		
		if ( _balloonManager != null )
		{
			_balloonManager.EventBalloonAquired += BalloonCollected;
		}
		
		// Example: region 1, level 3 gives 13.
		_currentLevelNumber = 10 * App.User.Regions.Selected.Number + App.User.Regions.SelectedLevel.Number;
		// Gameplay starts in LevelLoaded, not here, because some prefabs exist only after loading.
		App.LevelLoaded += LevelLoaded;
		
		if(Camera.main != null)
		{
			// Spherical layer culling with per-layer distances from the quality settings.
			Camera.main.layerCullSpherical = true;
			Camera.main.layerCullDistances = App.Quality.TerrainDetailLayerDistances;
		}
	}

	/// <summary>
	/// The name and number arguments are not used. Tips are enabled only for levels 0, 1, 2, 3 and
	/// 11 and for any free flight.
	/// </summary>
	void LevelLoaded (string name, int number)
	{
        TipSystemManager.Enabled = (_currentLevelNumber == 0 || _currentLevelNumber == 1 || _currentLevelNumber == 2 || _currentLevelNumber == 3 || _currentLevelNumber == 11 || _freeFlightController != null);
        
        // Recorded before the overview coroutines start, because FreeFlightOverview reads it.
        if (App.SavedObjectives != null)
            _returningFromSave = true;
		
		// Some subscriptions should happen here as the prefabs are generated on loading
		if ( _missionController != null )
			StartCoroutine( MissionOverview () );

		if ( _freeFlightController != null ) 
		{
			StartCoroutine( FreeFlightOverview () );	
            Analytics.StartFreeFlight(0, App.User.TotalLoons);
		}
		
		if(_balloonManager != null)
		{
			_balloonManager.PlaceLoonsRandom();
		}
		
		if(_airCurrents != null)
		{
			// mostrar si es planeador
			if (App.User.SelectedAirplane.IsGlider)
			{
				// The mission picker opens for gliders right after load, before any landing.
				_freeFlightMissionScreen.ShowWindow(true);
				_airCurrents.PlaceCurrentsRandom();
			}
			else // si no es planeador desactivar todas
			{
				_airCurrents.DeactivateAllCurrents();
			}
		}
		
		
		// Creo que no estan reseteando los objetivos al hacer Retry on hydro, restaurarlos
        if (_returningFromSave)
		{	
			// Rebuilds the saved objectives at the spot recorded in the first saved entry, then
			// reopens the mission picker with them.
			List<FreeFlightObjective> objectives = _freeFlightController.GetMissionSpot( App.SavedObjectives[0]._from ).RestoreObjectives( App.SavedObjectives, _freeFlightController);
			if(objectives.Count > 0)
			{
				_freeFlightMissionScreen.ShowWindow(true);
				_freeFlightMissionScreen.SetUpList(objectives);
			}
			
			// Cleared so that a later load does not restore the same objectives again.
			App.SavedObjectives = null;
		}
	}

	/// <summary>
	/// Removes the handlers added in Awake for the screens, HUD and mission events, and detaches
	/// from App.LevelLoaded.
	/// </summary>
	void OnDisable()
	{
		_pauseScreen.EventCalibrate -= Calibrate;
		_pauseScreen.EventExitMission -= ExitMission;
		_pauseScreen.EventTogglePause -= ToglePauseGame;
		_pauseScreen.EventSetControlArcade -= SetControlArcade;
		_pauseScreen.EventSetControlSimulation -= SetControlSimulation;
		_hudScreen.EventThrottleChanged -= ThrottleChanged;
		_hudScreen.EventToggleEngines -= ToggleEngines;
		_hudScreen.EventToggleBrakes -= ToggleBrakes;
		_hudScreen.EventToggleLandingGear -= ToggleLandingGear;
		_hudScreen.EventRudderChanged -= RudderChanged;
		_hudScreen.EventTogglePause -= ToglePauseGame;
		_hudScreen.EventToggleTimeScale -= ToggleTimeScale;
		_hudScreen.EventPowerUpButtonPressed -= TogglePowerUp;

		// Resets the global time scale so the doubled speed from ToggleTimeScale does not carry
		// into the next scene.
		Time.timeScale = 1.0f;

		_missionCompleteScreen.EventContinue -= MissionContinue;
		_missionFailScreen.EventContinue -= ExitMission;
		_missionFailScreen.EventRestartMission -= RestartMission;
		_missionFailScreen.EventRetryMission -= RetryMission;

		if ( _missionController != null )
		{
			_missionController.EventMissionCompleted -= MissionCompleted;
			_missionController.EventObjectiveCompleted -= ObjectiveCompleted;
			_missionController.EventObjectiveStarted -= ObjectiveStarted;
			_missionController.EventObjectiveTimeOut -= ObjectiveTimeOut;
			_missionController.EventMissionTimeOut -= MissionTimeOut;
		}

		App.LevelLoaded -= LevelLoaded;
	}

	/// <summary>
	/// Called by MissionOverview while the screen is black. It starts the mission controller,
	/// configures the HUD for the timer, wing angle, glider throttle, landing gear and altitude,
	/// then shows the tutorial or the HUD, and finally starts the environment coroutines, which
	/// need _airplane.
	/// </summary>
	void StartMission()
	{
		_landing = false;
		_missionController.StartMission();
		_hudScreen.SetTargetTimeVisible(_missionController.IsTimedMission);
		if (_missionController.IsTimedMission) {
			_hudScreen.SetTargetTime(_missionController.RemaningTime);
		}
		if(_missionController.IsWingWalking)
		{
			_hudScreen.SetWingAngleState(true, _missionController.MaxWingAngle);
		}
		if (App.User.SelectedAirplane.IsGlider)
		{
			// Gliders follow every air-current trigger in the scene so the HUD shows when the
			// plane is inside rising air.
			PushUpAirTrigger[] airTriggers = GameObject.FindObjectsOfType<PushUpAirTrigger>();
			
			for (int i = 0; i < airTriggers.Length; i++)
			{
				PushUpAirTrigger airTrigger = airTriggers[i];
				airTrigger.EventEnterAirCurrent += EnterAirCurrent;
				airTrigger.EventExitAirCurrent += ExitAirCurrent;
			}
			// Gliders have no engine, so the throttle control is hidden.
			_hudScreen.SetThrottleState(false);
		}
		
		_hudScreen.SetLandingGearButtonActive(!App.User.SelectedAirplane.FixedLandingGear);
		_hudScreen.SetMaxRelativeAltitude(_missionController.MaxAllowedAltitude);
		
		// Draws the radar once before the first Update.
		UpdateRadar();
		
		// reset en selección de planos de nivel
		_hudScreen.SetupPowerup(App.User.SelectedAirplane.PowerupData);

		// On level 0, the take-off tutorial runs instead of showing the HUD at once, until the
		// HoldDevice tip has been done.
		if (_currentLevelNumber == 0 && !TipSystemManager.IsTipDone ("HoldDevice"))
		{
			StartTakeOffTutorial ();
		}
		else
		{
			ShowHud();
	
			if (_missionController.IsRace)
			{
				_hudScreen.StartRaceCountdown(3,0);
			}
		}
		// Each setup checks its own mission configuration and does nothing when that effect is
		// absent.
		SetupTurbulence();
		SetupCrosswind();
		SetupAltitudeCheck();
	}
	#region TUTORIAL

	/// <summary>
	/// Shows the HoldDevice tip, schedules its hide, and after 3 s of scaled time calls
	/// StartAccelerateTutorial through Invoke. The HUD stays hidden until then.
	/// </summary>
	void StartTakeOffTutorial()
	{
		// Tips
		TipSystemManager.ShowTip ("HoldDevice", 0);
		TipSystemManager.Hide ("HoldDevice", 3);
		
		Invoke ("StartAccelerateTutorial", 3);
	}
	
	void StartAccelerateTutorial()
	{
	    // Repeats the level check because this method runs through Invoke after a delay.
	    if (!TipSystemManager.IsTipDone ("Accelerate") && _currentLevelNumber == 0)
		{
            TipSystemManager.ShowTip ("Accelerate", 1);   
		}

        ShowHud ();
	}


	/// <summary>
	/// Free-flight counterpart of StartMission, called by FreeFlightOverview while the screen is
	/// black. It hides mission-only HUD parts, queues the opening radio messages, shows the HUD,
	/// and wires glider air currents and tips.
	/// </summary>
	void StartFreeFlight()
	{
        _landing = false;
		_hudScreen.SetTargetTimeVisible(false);
		_hudScreen.SetTargetDistanceVisible(false);
		_hudScreen.SetTargetFocusState(false);
		_hudScreen.SetMissionProgressVisible(false);
		_hudScreen.SetLandingGearButtonActive(!App.User.SelectedAirplane.FixedLandingGear);
		
        // Main radio messages
		RadioMsg freeflightRadioMessage1_1 = ScriptableObject.CreateInstance<RadioMsg>();
		freeflightRadioMessage1_1.Init("FreeFlightRadioMessage1_1", 10, false, false, false, false);
		_radio.EnqueueMsg(freeflightRadioMessage1_1);
		
		RadioMsg freeflightRadioMessage1_2 = ScriptableObject.CreateInstance<RadioMsg>();
		freeflightRadioMessage1_2.Init("FreeFlightRadioMessage1_2", 10, false, false, false, false);
		_radio.EnqueueMsg(freeflightRadioMessage1_2);

		RadioMsg freeflightRadioMessage1_3 = ScriptableObject.CreateInstance<RadioMsg>();
		string messageExtra13 =  "FreeFlightRadioMessage1_3";
		// Gliders get a different third message.
		if (App.User.SelectedAirplane.IsGlider) messageExtra13 = "FreeFlightRadioMessage1_4";
		freeflightRadioMessage1_3.Init(messageExtra13, 60, false, true, false, false);
		_radio.EnqueueMsg(freeflightRadioMessage1_3);

		UpdateRadar();
		
		ShowHud();
		
		if (App.User.SelectedAirplane.IsGlider)
		{
			PushUpAirTrigger[] airTriggers = GameObject.FindObjectsOfType<PushUpAirTrigger>();
			
			for (int i = 0; i < airTriggers.Length; i++)
			{
				PushUpAirTrigger airTrigger = airTriggers[i];
				airTrigger.EventEnterAirCurrent += EnterAirCurrent;
				airTrigger.EventExitAirCurrent += ExitAirCurrent;
			}
			
			_hudScreen.SetThrottleState (false);
		}
		
		string tip = "FreeFlight";
		// Gliders get the "FreeFlightGlider" tip key instead of "FreeFlight".
		if ( App.User.SelectedAirplane.IsGlider )
			tip += "Glider";
		TipSystemManager.ShowTip (tip, 0);
		TipSystemManager.Hide(tip, 5f);
		
		TipSystemManager.ShowTip ("FreeFlightLeaveTip", 30);
		TipSystemManager.Hide ("FreeFlightLeaveTip", 35);
		
		_hudScreen.SetupPowerup(App.User.SelectedAirplane.PowerupData);
	}
	#endregion

	/// <summary>
	/// If the selected airplane is not ready, it requests it, returns to mode select and leaves
	/// _airplane null; both overview coroutines check for null and stop. Otherwise it spawns the
	/// plane at the given transform, subscribes to its events, starts the engines and applies
	/// arcade control.
	/// </summary>
	void SpawnAirplane (Transform spawnPoint)
	{
        if(!App.User.SelectedAirplane.IsReady)
        {
            App.User.SelectedAirplane.Request();
            Debug.LogWarning ("[Bundles] Selected plane is not ready. Returning to Region selection.");
            App.GotoModeSelect(App.User.Regions.Selected);
            
            // Añado return para que no continue la ejecución
            return;
        }
        
		_airplane = _airplaneSpawner.SpawnAirplane(App.User.SelectedAirplane, spawnPoint);
        _airplane.EventStateChanged += AiplaneStateChanged;
		_airplane.EventEnterDropZone += AiplaneEnterDropZone;
		_airplane.EventExitDropZone += AiplaneExitDropZone;
		_airplane.EventObjectDropped += AiplaneObjectDropped;
		_airplane.StartEngines();
		
		// Must run after _airplane is assigned, because the spawner attaches the controller to
		// that airplane.
		SetControlArcade();
		
		// On the first level, before the Accelerate tip is done, all control surfaces start
		// disabled. Tutorial triggers 2 and 3 enable them again.
		if ( !TipSystemManager.IsTipDone ("Accelerate") && _currentLevelNumber == 0)
		{
			_airplane.SteerEnabled = false;
			_airplane.AileronEnabled = false;
			_airplane.RudderEnabled = false;
			_airplane.ElevatorEnabled = false;
		}
	}

	/// <summary>
	/// Raised by the navigator when the set of surrounding regions changes. The resulting queues
	/// are drained over the following frames.
	/// </summary>
	void OnRegionsChanged()
	{
		UpdateDiff();
	}
	
	/// <summary>
	/// Returns the pooled instances of regions that left the surroundings, resuming at the saved
	/// cursors. Only elements that had an instance count toward the budget, because an empty
	/// element widens the window by one. For example, with a budget of 10 and 3 empty slots among
	/// the first 13 elements, indices 0..12 are walked, 10 are destroyed, and the next call resumes
	/// at 13.
	/// </summary>
	void ProcessOut()
	{
		int unitsProcessed = 0;

		while (_currentOutRegionIndex < _regionsDiffOut.Count)
		{
			// Get the next object to activate
			SpaceSubdivisionData.SubdivisionRegion region = _regionsDiffOut[_currentOutRegionIndex];
			
			// The window ends after the budget still unused in this call, clamped to the region's
			// element count.
			int max = Mathf.Clamp (_currentOutElementIndex + _InOutAmountPerFrame - unitsProcessed, 0, region.Elements.Count);
			
			while (_currentOutElementIndex < max)
			{
				SpaceSubdivisionData.SubdivisionElement element = region.Elements[_currentOutElementIndex];
				
				if (element.Instance == null)
                {
                    max = Mathf.Clamp (max + 1, 0, region.Elements.Count);
                }
				else
				{
					SceneGameObjectPool.Pool.Destroy (element.Instance);
					// Cleared so that ProcessIn sees the element as unloaded and recreates it if
					// the region comes back.
					element.Instance = null;
					
					unitsProcessed++;
				}
				
				_currentOutElementIndex++;
			}
			
			// Move to next region (if complete)
			if (_currentOutElementIndex == region.Elements.Count)
			{
				// A region is finished only when its element cursor reaches the end. The cursor
				// then restarts at 0 for the next region, and any budget left over is spent on
				// that region.
				_currentOutElementIndex = 0;
				
				_currentOutRegionIndex++;
			}
			
			// Check whether we have reached the maximum processing rate
			if (unitsProcessed == _InOutAmountPerFrame)
				break;
		}
	}
	
	/// <summary>
	/// Mirror of ProcessOut. It instantiates pooled objects for elements without an instance, and
	/// elements that already have one widen the window without using budget. Because UpdateDiff
	/// refills the in-queue with every current region, regions that stayed loaded are walked but
	/// cost nothing.
	/// </summary>
	void ProcessIn()
	{
		int unitsProcessed = 0;
		
		while (_currentInRegionIndex < _regionsDiffIn.Count)
		{
			// Get the next object to activate
			SpaceSubdivisionData.SubdivisionRegion region = _regionsDiffIn[_currentInRegionIndex];
			
			int max = Mathf.Clamp (_currentInElementIndex + _InOutAmountPerFrame - unitsProcessed, 0, region.Elements.Count);
			
			while (_currentInElementIndex < max)
			{
				SpaceSubdivisionData.SubdivisionElement element = region.Elements[_currentInElementIndex];
				
				if (element.Instance != null)
				{
				    max = Mathf.Clamp (max + 1, 0, region.Elements.Count);
				}
				else
				{
					// The element keeps the pooled instance so ProcessOut can later return it.
					element.Instance = SceneGameObjectPool.Pool.Instantiate(element.Object, element.Position, element.Rotation) as GameObject;
					
					unitsProcessed++;
				}
				
				_currentInElementIndex++;
				
			}
			
			// Move to next region (if complete)
			if (_currentInElementIndex == region.Elements.Count)
			{
				_currentInElementIndex = 0;
				
				_currentInRegionIndex++;
			}
			
			// Check whether we have reached the maximum processing rate
			if (unitsProcessed == _InOutAmountPerFrame)
				break;
		}
	}
	
	/// <summary>
	/// Rebuilds the work queues after a region change. The out-queue is reset only once it has
	/// drained, so regions that leave while it is still working are appended. The in-queue always
	/// restarts with every current region. For example, going from {A, B} to {B, C} gives an
	/// in-queue of {B, C} and adds A to the out-queue.
	/// </summary>
	void UpdateDiff()
	{
		
		if (_currentOutRegionIndex == _regionsDiffOut.Count)
		{
			_regionsDiffOut.Clear();
			
			_currentOutElementIndex = 0;
			_currentOutRegionIndex = 0;
		}
		
		_regionsDiffIn.Clear();
		
		_currentInElementIndex = 0;
		_currentInRegionIndex = 0;
		
		if ( _surroundingRegions != null )
		{
			foreach (SpaceSubdivisionData.SubdivisionRegion region in _surroundingRegions)
			{
				_regionsDiffIn.Add (region);
			}
		}
		
		if ( _lastSurroundingRegions != null )
		{
			foreach (SpaceSubdivisionData.SubdivisionRegion region in _lastSurroundingRegions)
			{
				if ( _surroundingRegions == null || !_surroundingRegions.Contains (region) )
					_regionsDiffOut.Add (region);
			}
		}
		
		// AddRange copies the elements, so later writes to _surroundingRegions do not change the
		// remembered previous set.
		_lastSurroundingRegions.Clear ();
		if ( _surroundingRegions != null )
			_lastSurroundingRegions.AddRange(_surroundingRegions);
	}

	/// <summary>
	/// Places the camera at the overview viewpoint, picks the start spot (random, or the saved
	/// one), spawns the plane and prepares it. It then fades to black, starts free flight, switches
	/// to the plane's camera and fades back in.
	/// </summary>
	IEnumerator FreeFlightOverview()
	{
		Camera.main.transform.position = _freeFlightController.OverviewCameraPosition.position;
		Camera.main.transform.rotation = _freeFlightController.OverviewCameraPosition.rotation;
		
		MissionSpot start;
		
		if(!_returningFromSave)
		{
			_homeScreen.Show();
			_homeScreen.SetLocationDescription(((MissionData)App.User.Regions.SelectedLevel).Location);
			start = _freeFlightController.RandomMissionSpot;			
		}
		else
		{
			// Returning from a save starts at the spot recorded in the first saved objective.
			start = _freeFlightController.GetMissionSpot( App.SavedObjectives[0]._from );
		}

		// SpawnAirplane can return without a plane and leave the scene; then the overview ends here.
		SpawnAirplane (start.AirplaneSpawnPoint);
		if (_airplane == null)
			yield break;
		
		// An amphibious plane starting on water toggles its landing gear from the initial state
		// through the HUD.
		if(start.SpotType == MissionSpot.SpotPlaceType.Water && App.User.SelectedAirplane.IsAmphibius )
		    _hudScreen.ToggleLandingGear();
		
		if(App.User.SelectedAirplane.IsWater)
		{
		    // Water planes hide the brake controls.
		    _hudScreen.SetBreaksGroupState(false);
		}

		if(App.User.SelectedAirplane.IsGlider)
		{
			// Gliders start from the free-flight start snapshot at full throttle, with the gear
			// toggled unless it is fixed.
			_airplane.RestoreSnapshot(_freeFlightController.AirplaneStart.AirplaneSnapshot);
			ThrottleChanged (1.0f);
			_hudScreen.SetThrottle (1.0f);
			if (!App.User.SelectedAirplane.FixedLandingGear )
			    _hudScreen.ToggleLandingGear();
		}

		// The bounds watcher and both controllers get the airplane only after it exists.
		_mapBounds.SetTarget(_airplane.transform);
		_freeFlightController.Init(_airplane);
		_checkpointController.Init(_airplane);
        start.ClearMission();
        
		// When returning from a save, the home screen, the 2.5 s delay and the fade to black are
		// skipped, but the fade from black at the end still runs.
		if(!_returningFromSave)
		{
			yield return new WaitForSeconds(2.5f);
        	
    		yield return App.ScreenOverlay.FadeToBlack();
		}
        	
		// Hide overview layout
		_homeScreen.Hide();
		// ----
		StartFreeFlight();
		
		// Start player camera
		_airplane.Aircraft.ChangeCamera();
		// Reset after switching to the plane's camera, so the view starts from its default
		// position.
		_airplane.Aircraft.AircraftCamera.Reset();
        
		if (_rain != null)
			_rain.InitAirplaneRain(_airplane);

		yield return App.ScreenOverlay.FadeFromBlack();
	}
	
	/// <summary>
	/// Same sequence as FreeFlightOverview, but always for the mission's spawn point. An
	/// AirplaneStart snapshot, if present, puts the plane into its start state at full throttle
	/// before the fade.
	/// </summary>
	IEnumerator MissionOverview()
	{
		Camera.main.transform.position = _missionController.OverviewCameraPosition.position;
		Camera.main.transform.rotation = _missionController.OverviewCameraPosition.rotation;
		
		_homeScreen.Show();
		_homeScreen.SetLocationDescription(((MissionData) App.User.Regions.SelectedLevel).Location);
		
		SpawnAirplane (_missionController.AirplaneSpawnPoint);
		if (_airplane == null)
			yield break;
		
		// The mission controller gets the airplane right after spawning and before any snapshot is
		// restored.
		_missionController.Init(_airplane);
		
		if(App.User.SelectedAirplane.IsWater)
		{
		    _hudScreen.SetBreaksGroupState(false);
		}

		if ( _missionController.AirplaneStart != null )
		{
			_airplane.RestoreSnapshot(_missionController.AirplaneStart.AirplaneSnapshot);
			ThrottleChanged (1.0f);
			_hudScreen.SetThrottle (1.0f);
			if (!App.User.SelectedAirplane.FixedLandingGear )
			    _hudScreen.ToggleLandingGear();
		}
		
		_mapBounds.SetTarget(_airplane.transform);
		_checkpointController.Init(_airplane);
		
		if ( _missionController != null && _airplane != null && _missionController.LoudWindSound)
		{
			_strongWindAudio.Play();			
		}
		
		// The overview is shown for 2.5 s before the fade.
		yield return new WaitForSeconds(2.5f);
		
		yield return App.ScreenOverlay.FadeToBlack();
		
		// Hide overview layout
		_homeScreen.Hide();
		// ----
		StartMission();
		
		// Start player camera
		_airplane.Aircraft.ChangeCamera();
		_airplane.Aircraft.AircraftCamera.Reset();

		if (_rain != null)
			_rain.InitAirplaneRain(_airplane);

		yield return App.ScreenOverlay.FadeFromBlack();
	}
	
	/// <summary>
	/// If the mission defines an end cutscene camera, it moves the plane between the cutscene
	/// points for 2.5 s while a fixed camera watches with the HUD hidden. Afterwards, or at once
	/// without a camera, it freezes the game and shows the result screen.
	/// </summary>
	IEnumerator EndMissionCutscene (bool star1, bool star2, bool star3, int reward, int videoReward, int previousXP,int xpReward)
	{
		// Si end cutscene camera position está asignado, animar cámara.
		if (_missionController.EndCutseneCameraPosition != null)
		{
			// The 2.5 s duration matches the wait below, so the screen appears as the move ends.
			_airplane.StartCutseneState (_missionController.EndCutseneStartPosition, _missionController.EndCutseneEndPosition, 2.5f);
			
		    _airplane.Aircraft.DisableAllCameras ();
			Camera.main.transform.position = _missionController.EndCutseneCameraPosition.position;
		    Camera.main.transform.rotation = _missionController.EndCutseneCameraPosition.rotation;

		    // Ocultar el Hud
		    _hudScreen.Hide();

			if (_rain != null)
				_rain.InitCameraRain();
		
			yield return new WaitForSeconds (2.5f);
		}

		// Freezes the game without setting _paused, so the result screen sits over a stopped
		// scene.
		PauseLogic();
  		_missionCompleteScreen.Show (star1, star2, star3, reward, videoReward, previousXP,xpReward);		
	}
	
	/// <summary>
	/// Each control setter replaces _airPlaneController through the spawner. The arcade and
	/// simulation schemes hide the rudder control, and the keyboard scheme shows it.
	/// </summary>
	void SetControlArcade()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<ArcadeAirplaneController>(_airplane);
		_hudScreen.ShowRudder(false);
	}
	
	void SetControlSimulation()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<SimulationAirplaneController>(_airplane);
		_hudScreen.ShowRudder(false);
	}

	void SetControlKeyboard()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<KeyboardAirplaneController>(_airplane);
		_hudScreen.ShowRudder(true);
	}

	/// <summary>
	/// Forwards the value to the controller, releases the brakes when a landed plane accelerates,
	/// and feeds the throttle tutorials. For example, 0.9 meets trigger 1's "above 0.8"; trigger 7
	/// needs trigger 5 activated and a value below 0.2.
	/// </summary>
	void ThrottleChanged (float value)
	{
		_airPlaneController.SetThrottle (value);
		
		// Quitar los frenos al acelerar
		if (_airplane.GetCurrentState () == Airplane.State.Landed && _airplane.BrakesEnabled)
		{
			// Goes through the HUD rather than calling the controller directly.
			_hudScreen.ToggleBrakes();
		}
		
		_tutorial1EndTrigger.CheckCondition (value > 0.8f);
		_tutorial7StartTrigger.CheckCondition (_tutorial5StartTrigger.Activated && value < 0.2f);
	}
	
	void RudderChanged (float value)
	{
		_airPlaneController.SetRudder (value);
	}

	void ToggleEngines (bool enabled)
	{
		if (enabled)
			_airPlaneController.StartEngines();
		else
			_airPlaneController.StopEngines();
	}

	/// <summary>
	/// During a landing, applying the brakes hides the brake alert and releasing them shows it
	/// again.
	/// </summary>
	void ToggleBrakes (bool enabled)
	{
		if (enabled)
		{
			_airPlaneController.ActivateWheelsBrake();
			if(_landing)
			{
				_hudScreen.SetBreakAlertState(false);
			}
		}
		else
		{
			_airPlaneController.ReleaseWheelsBrake();
			if(_landing)
			{
				_hudScreen.SetBreakAlertState(true);
			}
		}
	}

	void TogglePowerUp ()
	{
		_airPlaneController.TogglePowerUp();
	}

	void ToggleLandingGear (bool enabled)
	{
		if (enabled)
			_airPlaneController.OpenLandingGear();
		else
			_airPlaneController.CloseLandingGear();
	}

	void Calibrate ()
	{
		_airPlaneController.Calibrate();
	}
	
	/// <summary>
	/// Ignored after a crash. Otherwise it restarts the countdown from the full _outOfBoundsTime
	/// each time the plane leaves the map.
	/// </summary>
	void OutOfBounds()
	{
		if ( _airplane.GetCurrentState() != Airplane.State.Crashed )
		{
			_remaning = _outOfBoundsTime;
			_outOfBounds = true;
			
			_warningOutOfBounds.Show();
		}
	}

	/// <summary>
	/// Also called from MissionCompleted and ShowMissionFail, so the countdown cannot fail a
	/// mission that has already ended.
	/// </summary>
	void BackToBounds()
	{
		_outOfBounds = false;
		
		_warningOutOfBounds.Hide();
	}
	
    /// <summary>
    /// Turbulence stops outside Flying, and a crosswind keeps acting through Landing. A crash
    /// freezes the game, hides the HUD and shows the crash fail screen after 2 s.
    /// </summary>
    void AiplaneStateChanged (Airplane aiplane, Airplane.State previous, Airplane.State current)
    {
    	if ( current != Airplane.State.Flying )
    	{
    		_turbulence = false;
    	}
    	
    	if ( _crosswind )
    	{
    		if ( current != Airplane.State.Flying && current != Airplane.State.Landing )
    		{
    			_crosswind = false;
    		}
    	}

		// cuando el avion se ha crasheado no se muestra nada
        if (current == Airplane.State.Crashed)
        {
        	PauseLogic();
        	_hudScreen.Hide();
       		Invoke ("ShowMissionFailCrash", 2.0f);
        }
        else if(current == Airplane.State.LandingReduceSpeed)
        {
			// Cuts the throttle on both the HUD slider and the controller.
			_hudScreen.SetThrottle(0.0f);
			ThrottleChanged (0.0f);
        }
    }

	void AiplaneEnterDropZone()
	{
		_hudScreen.SetDropButtonActive (true);
	}

	void AiplaneExitDropZone()
	{
		_hudScreen.SetDropButtonActive (false);
	}
	
	public void AiplaneObjectDropped (DropObject dropObject)
	{
		_hudScreen.SetDropButtonActive (false);
	}

	/// <summary>
	/// Computes the stars: the first is always earned, the second needs a collected star, and the
	/// third needs no retries. It then applies the XP and currency rewards plus any video bonus,
	/// checks for unlocked regions, saves, updates counters and analytics, and starts the end
	/// cutscene.
	/// </summary>
	public void MissionCompleted ()
	{
		// Misión fin
        // Para que deje de sonar el viento fuerte si interrumpen la cutscene de fin
        if (_missionController != null && _airplane != null && _missionController.LoudWindSound)
		{
			_strongWindAudio.Stop();	
		}

        _hudScreen.Hide ();
		BackToBounds();
		
		bool star1 = true;
		bool star2 = _collectedStars > 0;
		bool star3 = _usedRetrys == 0;
		
		// Captured before ApplyXpReward changes App.User.XP, so the result screen gets both
		// values.
		int previousXP = App.User.XP;
		int xpReward = ApplyXpReward ();
		int reward = ApplyReward (star1,star2,star3);
		int videoReward = 0;
		if (App.User.VideoRewardAvailable)
		{
			App.User.VideoRewardAvailable = false;
			// For example, with a bonus percentage of 0.5 and a reward of 200, the bonus is 100; a
			// negative result becomes 0.
			videoReward = Mathf.RoundToInt (App.Ads.VideoBonusPercentage * reward);
			videoReward = Mathf.Max (0, videoReward);
			App.User.SoftCurrency += videoReward;
		}

		// Runs after ApplyReward has recorded the win, so this level's result counts toward
		// unlocks.
		CheckRegionUnlocked ();

		App.SaveGame ();
        
        
		// Two per-completion counters kept in PlayerPrefs, each incremented by one.
		int count = PlayerPrefs.GetInt("OneTimeOfferCount", 0);
		PlayerPrefs.SetInt("OneTimeOfferCount", (count + 1));
        
        
		count = PlayerPrefs.GetInt("RouletteCount", 0);
		PlayerPrefs.SetInt("RouletteCount", (count + 1));
		
        
        Analytics.WinLevel(App.LastPlayedLevel.Level, App.LastPlayedLevel.Level.NumberOfStars, _usedRetrys);
        Analytics.CurrencyVariation("MissionReward", null, reward + videoReward);

        // StartCoroutine returns at the cutscene's first yield, so the lines below run before the
        // result screen appears.
        StartCoroutine (EndMissionCutscene (star1, star2, star3, reward, videoReward, previousXP,xpReward));
		
		App.User.HasCompletedMission = true;
		AMenu.mInstance.showInterstitial (5, 1);
	}
	
	/// <summary>
	/// A region with a required level unlocks once that level is completed. Any other region
	/// unlocks once the total stars reach StarsNeeded. Each unlock sets _regionJustUnlocked.
	/// </summary>
	void CheckRegionUnlocked ()
	{
		int currentStars = App.User.TotalStars();
		
		
		foreach ( RegionData region in App.User.Regions )
		{
			if ( region.LevelRequiredToUnlock != null )
			{
				if ( !region.IsUnlocked && region.LevelRequiredToUnlock.IsCompleted )
				{
					region.Unlock ();
					_regionJustUnlocked = true;
				}
			}
			else if ( currentStars >= region.StarsNeeded && !region.IsUnlocked )
			{
				region.Unlock ();
				_regionJustUnlocked = true;
			}
		}
	}
	
	/// <summary>
	/// The returned total is FixedReward plus the reward for each star earned now that was not
	/// already completed, so a replay earns only the fixed part unless a new star is won. For
	/// example, a fixed 100 plus newly earned stars 1 and 3 worth 50 each returns 200.
	/// </summary>
	int ApplyReward (bool star1, bool star2, bool star3)
	{
		MissionData mission = App.User.Regions.SelectedLevel as MissionData;
		
		int reward = mission.FixedReward;
		
		if ( star1 && !mission.Star1IsCompleted )
		{
			reward += mission.ApplyRewardForStar (0);
		}
		
		if ( star2 && !mission.Star2IsCompleted )
		{
			reward += mission.ApplyRewardForStar (1);
		}
		
		if ( star3 && !mission.Star3IsCompleted )
		{
			reward += mission.ApplyRewardForStar (2);
		}
		
		// Only FixedReward is added to SoftCurrency here; star amounts enter the returned total
		// through ApplyRewardForStar.
		App.User.SoftCurrency += mission.FixedReward;
		// Called after the star checks, so those checks see the star state from before this win.
		App.User.Regions.SelectedLevel.Win (star1, star2, star3);
		
		return reward;
	}
	
	/// <summary>
	/// Adds the fixed XP on every completion, plus XpReward while the mission's xpAwarded flag is
	/// false, and returns the sum that was added.
	/// </summary>
	int ApplyXpReward ()
	{
		MissionData mission = App.User.Regions.SelectedLevel as MissionData;
       
		
		int reward = mission.FixedXpReward;
		
		if ( !mission.xpAwarded )
		{
			reward += mission.XpReward;
        }
		App.User.XP += reward;
		return reward;
	}
	
    /// <summary>
    /// Each radio message replaces the HUD objective text and plays the radio sound.
    /// </summary>
    void OnRadioMessage (RadioMsg msg)
    {
		_hudScreen.SetCurrentObjectiveDescription (msg.Message, msg.RadarAlert);
		audio.PlayOneShot(_radioAudio);
    }
    
    /// <summary>
    /// Makes the objective current, queues its radio messages, and configures the timer,
    /// follow-distance and progress parts of the HUD for it.
    /// </summary>
    void ObjectiveStarted (MissionObjective started)
    {
		_currentObjective = started;
		

        foreach ( RadioMsg msg in started.RadioMessages )
        {
			_radio.EnqueueMsg (msg);
        }
		
		// We display a message with the description of the mission even when no director message has been given
		if ( started.RadioMessages.Count == 0 )
		{
			RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg> ();
			msg.Init (started.Description, 4.0f, false, false, false, false);
			_radio.EnqueueMsg (msg);
		}
		
		
		_hudScreen.SetTargetDistanceVisible (false);
		
		// Follow objectives show distance instead of a countdown.
		if ( started.IsTimedObjective && !(started is FollowTargetMissionObjective) )
		{
			_hudScreen.SetTargetTimeVisible (true);
			_hudScreen.SetTargetTime (started.RemaningTime);
		}
		
		if ( started is FollowTargetMissionObjective )
		{
			FollowTargetMissionObjective follow = started as FollowTargetMissionObjective;
			// The tracker compares the player with the target against the objective's distance
			// band. UpdateDistanceTotarget evaluates it every frame.
			_airplaneTracker = new FollowAirplaneTracker (_airplane.transform, follow.Target, follow.MinDistance, follow.MaxDistance, follow.ToleranceNear, follow.ToleranceFar);
			_hudScreen.SetTargetDistanceVisible (true);
			_hudScreen.SetTargetFocusState (true);
			UpdateDistanceTotarget ();
		}
		
		_hudScreen.SetMissionProgressVisible(started.IsProgressMission);
		if ( started.IsProgressMission )
			_hudScreen.SetMissionProgress(_currentObjective.GetProgress());
    }
    
    /// <summary>
    /// Clears the current objective and tracker, and shows the engine-fail label only when the
    /// completed objective was an engine-fail one.
    /// </summary>
    void ObjectiveCompleted (MissionObjective completed, MissionObjective next)
    {
		_currentObjective = null;
		_airplaneTracker = null;
		_hudScreen.SetTargetDistanceVisible(false);
		_hudScreen.SetTargetFocusState(false);
		if(completed.IsEngineFail)
		{	
			_hudScreen.SetEngineFailLabelState(true);
		}
		else
		{
			_hudScreen.SetEngineFailLabelState(false);
		}
		
		// Falls back to the mission-wide timer visibility between objectives.
		_hudScreen.SetTargetTimeVisible (_missionController.IsTimedMission);		
        
		Analytics.ObjectiveCompleted(App.LastPlayedLevel.Level, completed.Number);
    }
    
    void EnterAirCurrent()
    {
    	_hudScreen.SetGliderWindState(true);
    }
    
    void ExitAirCurrent()
    {
    	_hudScreen.SetGliderWindState(false);
    }
    
    void ObjectiveTimeOut (MissionObjective objective)
    {
		_currentObjective = null;
		
		ShowMissionFailOutOfTime ();
    }
    
    void MissionTimeOut ()
    {
		ShowMissionFailOutOfTime ();
    }
    
    /// <summary>
    /// Subscribes to landing and leaving on every spot, and keeps the list for OnLandedSpotRandom.
    /// </summary>
    void MissionSpotsLoaded(List<MissionSpot> spots)
    {
	 	_spots = spots;
	 	
	 	foreach(MissionSpot spot in spots)
	 	{
	 		spot.LandedSpotEvent += OnLandedSpot;
			spot.LeaveSpotEvent += OnLeaveSpot;
	 	}
    }

	/// <summary>
	/// Pays the objective reward and the region's free-flight XP, saves, updates the HUD and radar,
	/// and queues the follow-up radio messages.
	/// </summary>
	void FreeflightObjectiveCompleted(FreeFlightObjective objective)
	{
		App.User.SoftCurrency += objective.GetReward();
		
		int reward = App.User.Regions.Selected.FreeFlight.MissionXpReward;
		
		if(reward > 0)
		{
			// LevelUp is subscribed only around this XP change, so the popup appears only for a
			// level gained here.
			App.User.EventLevelUP += LevelUp;
			App.User.XP += reward;
			App.User.EventLevelUP -= LevelUp;
		}
		
		App.SaveGame();
		
		_hudScreen.ShowMissionCompleted(objective.GetReward(), reward);
		
	    Analytics.CurrencyVariation("FreeflightMissionReward", null, objective.GetReward());
		CheckEnoughtCoins();
		
		// Restores every radar marker that FreeflightObjectiveStarted had narrowed to one spot.
		foreach(VisibleOnRadar radarElement in _visibleOnRadar)
	 	{
	 		radarElement.enabled = true;
	 	}
	 	
	 	_hudScreen.ClearRadarObjectives();
		
		if(objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(false);
		}
		_radio.Clear(); // Clear any queued messages
        // Main radio messages
		RadioMsg freeflightRadioMessage1_5 = ScriptableObject.CreateInstance<RadioMsg>();
		freeflightRadioMessage1_5.Init("FreeFlightRadioMessage1_5", 10, false, false, false, false);
		_radio.EnqueueMsg(freeflightRadioMessage1_5);
		
		RadioMsg freeflightRadioMessage1_6 = ScriptableObject.CreateInstance<RadioMsg>();
		// Reuses the FreeFlightRadioMessage1_3 key with a 30 instead of a 60.
		freeflightRadioMessage1_6.Init("FreeFlightRadioMessage1_3", 30, false, true, false, false);
		_radio.EnqueueMsg(freeflightRadioMessage1_6);
		
		Analytics.CompleteMissionFreeFlight(objective, 0);
	}
	
	/// <summary>
	/// Leaves only the objective's own spot visible on the radar and replaces any queued radio
	/// messages with the objective's own.
	/// </summary>
	void FreeflightObjectiveStarted(FreeFlightObjective objective)
	{
		foreach(VisibleOnRadar radarElement in _visibleOnRadar)
	 	{
	 		radarElement.enabled = radarElement.gameObject == objective.MissionSpot.gameObject;
	 	}
	 	
		_hudScreen.AddFreeFlightObjective(objective);
		_radio.Clear();
		foreach(RadioMsg msg in objective.RadioMessages())
		{
			_radio.EnqueueMsg(msg);
		}
	}
	
	void FreeflightObjectiveTimeOut(FreeFlightObjective objective)
	{
		foreach(VisibleOnRadar radarElement in _visibleOnRadar)
	 	{
	 		radarElement.enabled = true;
	 	}
	 	
	 	_hudScreen.ClearRadarObjectives();
		if(objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(false);
		}
	}
	
	/// <summary>
	/// The passenger flux is shown for the plane's capacity until partial reaches total.
	/// </summary>
	void FreeflightObjectiveProgress(int partial, int total)
	{
		_hudScreen.UpdatePassengerCounter(partial, total);
		
		int max = App.User.SelectedAirplane.PassengersCapacity;
       	if(partial != total)
		{
			_hudScreen.ShowPassengerFlux(max, false);
		}
	}
	
	void FreeflightObjectiveProgressPrepare(int partial)
	{
		_hudScreen.ShowPassengerFlux(partial, true);
	}
	
	/// <summary>
	/// Simulates a landing at a random spot. Random.Range with integers excludes the upper bound,
	/// so the index runs from 0 to Count − 1, and _spots must be loaded and non-empty.
	/// </summary>
	public void OnLandedSpotRandom()
	{
		OnLandedSpot(_spots[Random.Range(0, _spots.Count)]);
	}
	
	/// <summary>
	/// Without an active objective, a coin spot pays flight-time money and is cleared, and any
	/// objectives the spot offers open the mission picker. Gliders also get the fly-again button.
	/// </summary>
	void OnLandedSpot(MissionSpot spot)
	{
		if (App.User.SelectedAirplane.IsGlider)
        {
            _hudScreen.GliderFlyAgainState(true);
		}

		if(!_freeFlightController.IsObjectiveActive())
		{
			if(spot.CurrentType == MissionSpot.MissionType.Coin)
			{
				int gain =  _freeFlightController.GetRewardFlightTime();
				App.User.SoftCurrency += gain;
				_hudScreen.GainedCash(gain);
				CheckEnoughtCoins();
				spot.ClearMission();
		        Analytics.CurrencyVariation("FreeflightMissionReward", null, gain);

			}
			
			List<FreeFlightObjective> objectives = spot.GetObjectives();
			
			if(objectives.Count > 0)
			{
				_freeFlightMissionScreen.ShowWindow(true);
				_freeFlightMissionScreen.SetUpList(objectives);
			}
		}
		
		Analytics.AirportLandFreeFlight(spot);
	}
	
	/// <summary>
	/// Closes the picker and starts the objective. Passenger objectives also show the counter with
	/// their starting values.
	/// </summary>
	void StartFreeFlightMission(FreeFlightObjective objective)
	{
		_freeFlightMissionScreen.HideWindow();
		_freeFlightController.StartObjective(objective);
		
		
		if(objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(true);
			_hudScreen.UpdatePassengerCounter(objective.ProgressPartial, objective.ProgressTotal);
		}

		Analytics.StarMissionFreeFlight(objective);
	}
	
	
	void OnLeaveSpot(MissionSpot spot)
	{
		_freeFlightMissionScreen.HideWindow();
	}
	
	/// <summary>
	/// Each pickup adds toward the second star in MissionCompleted.
	/// </summary>
	void StarCollected (CollectableStar star)
	{
		_collectedStars++;

		audio.PlayOneShot(_collectStarAudio);
		
		_hudScreen.ShowCollectStar ();
	}
	
	/// <summary>
	/// Common start of every fail path. It stops the wind sound, freezes the game, hides the HUD,
	/// and hides and resets the landing tips so they can appear again after a retry.
	/// </summary>
	void FailLogic()
	{
		if ( _airplane != null && _missionController != null && _missionController.LoudWindSound)
		{
			_strongWindAudio.Stop();			
		}
		
		PauseLogic();
		_hudScreen.Hide();
		TipSystemManager.Hide ("SlowDown", 0);
		TipSystemManager.Reset ("SlowDown");

		TipSystemManager.Hide ("WheelBrake", 0);
		TipSystemManager.Reset ("WheelBrake");
	}
	
	void ShowMissionFailCrash ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailCauseCrash"));
	}
	
	void ShowMissionFailOutOfTime ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailCauseOutOfTime"));
	}
	
	void ShowMissionFailDistance ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailCheckDistance"));
	}
	
	public void ShowMissionFailAngle ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailCheckAngle"));
	}
	
	/// <summary>
	/// Out-of-bounds and max-altitude fails pass false, so no checkpoint retry is offered for them.
	/// </summary>
	void ShowMissionFailOutOfBounds ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailOutOfBounds"), false);
	}
	
	void ShowMissionFailMaxAltitude ()
	{
		FailLogic();
		ShowMissionFail (Localization.Get ("MissionFailMaxAltitude"), false);
	}
	
	/// <summary>
	/// Builds an ordinal such as "2" plus the second-place abbreviation. Every position above 3
	/// uses the HudRaceAbreviationForth suffix.
	/// </summary>
	void MissionFail (int position)
	{
		FailLogic();
		
		string positionString = position.ToString();
		if (position == 1)
			positionString += Localization.Get ("HudRaceAbreviationFirst");
		else if (position == 2)
		    positionString += Localization.Get ("HudRaceAbreviationSecond");
		else if (position == 3)
		    positionString += Localization.Get ("HudRaceAbreviationThird");
		else
		    positionString += Localization.Get ("HudRaceAbreviationForth");
        
		ShowMissionFail (string.Format (Localization.Get ("MissionFailRacePlace"), positionString));
	}
	
	void MissionFailWing ()
	{
		FailLogic();
		
		ShowMissionFail (Localization.Get ("MissionFailWingWalkerFell"));
	}
	
	/// <summary>
	/// A checkpoint retry is offered only when a checkpoint exists and canRetry is true. The fail
	/// screen's Restart reloads the level, and its Retry calls RetryMission.
	/// </summary>
	void ShowMissionFail(string cause, bool canRetry = true)
	{
		_missionFailScreen.Show ( _retryMissionPrice, _checkpointController.HasCheckpoint () && canRetry, cause);
		BackToBounds();
		Analytics.FailLevel(App.LastPlayedLevel.Level);
		if(_freeFlightController != null) Analytics.CrashedFreeFlight();
		AMenu.mInstance.showInterstitial (5,0);
	}
	
	void ChangedRacePosition (int obj)
	{
		_hudScreen.ChangePosition (obj);
	}

	void ShowHud ()
	{
		_homeScreen.Hide();
		_hudScreen.Show();
	}

	void ShowHome()
	{
		_homeScreen.Show();
		_hudScreen.Hide();
	}

	void ExitMission ()
	{
		if(_freeFlightController != null) Analytics.ExitFreeFlight();
		App.SaveGame();
		App.GotoModeSelect(App.User.Regions.Selected);
	}

	/// <summary>
	/// If a region was unlocked during this run, the player goes to the top region instead of the
	/// selected one.
	/// </summary>
	void MissionContinue ()
	{
		if (_regionJustUnlocked)
		{
			App.GotoModeSelect(App.User.Regions.Top);
		}
		else
		{
			App.GotoModeSelect(App.User.Regions.Selected);
		}
	}

	/// <summary>
	/// Reloads the last played level from scratch, which resets retries, stars and timers.
	/// </summary>
	void RestartMission()
	{
		App.PlayLevel (App.LastPlayedLevel.Level);
	}

	/// <summary>
	/// Continues from the last checkpoint without reloading. It counts the retry (which forfeits
	/// the third star), unfreezes the game and the AI planes, and restores the saved timer.
	/// </summary>
	void RetryMission()
	{
		_usedRetrys++;
		_landing = false;
		GameTime.Resume ();
		_airPlaneController.Calibrate ();
		_airPlaneController.Resume ();

		foreach (FollowTrackAI aiAirplane in _movingObjects)
			aiAirplane.Resume ();

		_missionFailScreen.Hide ();
		_hudScreen.Show();

		CheckpointTrigger checkPoint;
		if(_freeFlightController == null)
		{
			// Missions restore the last checkpoint they passed; free flight uses AutoRestore.
			checkPoint = _checkpointController.RestoreLastCheckPoint();
			
		}
		else
		{
			checkPoint = _checkpointController.AutoRestore();
		}
		
		_hudScreen.SetThrottle(1.0f);
	
		// Only one timer is restored: the mission-wide one first, otherwise the current
		// objective's.
		if ( _missionController != null && _missionController.IsTimedMission )
			_missionController.RemaningTime = _currentMissionSavedRemaningTime;
		else if ( _currentObjective != null && _currentObjective.IsTimedObjective )
			_currentObjective.RemaningTime = _currentMissionSavedRemaningTime;
		
		if ( checkPoint != null )
			Analytics.RetryLevel(App.LastPlayedLevel.Level, checkPoint);
		
		if(_freeFlightController != null)
			Analytics.RespawnAirplaneFreeFlight(_freeFlightController.GetObjective());

		// These landing-tip triggers are reset so they can fire again on the next approach.
		_tutorial5StartTrigger.Reset();
		_tutorial7StartTrigger.Reset();
		_tutorial6StartTrigger.Reset();
	}
	
	/// <summary>
	/// Runs RetryMission while the screen is black, then shows the try-again banner.
	/// </summary>
	IEnumerator RetryMissionFade ()
	{
		// Show overview layout
		yield return App.ScreenOverlay.FadeToBlack ();
		RetryMission ();
		yield return App.ScreenOverlay.FadeFromBlack ();
		
		_hudScreen.ShowTryAgain();
		// ----
	}

	/// <summary>
	/// Saves the remaining time for RetryMission, preferring the mission-wide timer over the
	/// objective's.
	/// </summary>
	void OnEnterCheckpoint ()
	{
		_hudScreen.ShowCheckPoint();
		
		if ( _missionController.IsTimedMission )
			_currentMissionSavedRemaningTime = _missionController.RemaningTime ;
		else if ( _currentObjective != null && _currentObjective.IsTimedObjective )
			_currentMissionSavedRemaningTime = _currentObjective.RemaningTime ;
		
		audio.PlayOneShot(_checkpointAudio);
	}

	void ToglePauseGame()
	{
		if (_paused)
			Resume();
		else
			Pause();
	}
	
	/// <summary>
	/// With an active objective, the count and interval come from it as a DropMissionObjective.
	/// Without one, a single object is dropped with a 0.1 interval.
	/// </summary>
	void DropPressed ()
	{
		if ( _airplane != null )
		{
			if ( _currentObjective )
			{
				DropMissionObjective dropObjective = (DropMissionObjective) _currentObjective;
				_airplane.DropObject (dropObjective.NumberOfObjects, dropObjective.DropsInterval);
			}
			else
			{
				_airplane.DropObject (1, 0.1f);
			}
		}
	}

	/// <summary>
	/// Freezes game time, controls, the airplane and the AI planes without changing _paused or any
	/// UI. The implicit Unity object checks skip a controller or airplane that does not exist.
	/// </summary>
	public void PauseLogic ()
	{
		// Pausar juego
		GameTime.Pause();
		
		if ( _airPlaneController )
			_airPlaneController.Pause ();
		
		if ( _airplane )
			_airplane.Pause ();
		
		foreach (FollowTrackAI aiAirplane in _movingObjects)
			aiAirplane.Pause ();
	}
	
	/// <summary>
	/// Also clears the turbulence and crosswind flags, which ends those coroutines. Resume starts
	/// them again, while the altitude check keeps running.
	/// </summary>
	public void Pause ()
	{
		_paused = true;
		PauseLogic();
		_pauseScreen.Show(_freeFlightController != null);
		_hudScreen.Hide();
		AudioListener.volume = 0.0f;
		
		App.EnableRotation ();
		
		_turbulence = false;
		_crosswind = false;
	}
	
	/// <summary>
	/// Like Pause, but without the pause screen or the rotation change, and turbulence and
	/// crosswind keep their flags.
	/// </summary>
	public void LevelUpPause ()
	{
		_paused = true;
		PauseLogic();
		_hudScreen.Hide();
		AudioListener.volume = 0.0f;
	}
	
	public void LevelUpResume ()
	{
		_paused = false;
		ResumeLogic();
		_hudScreen.Show();
		AudioListener.volume = 1.0f;
	}
	
	/// <summary>
	/// Unlike PauseLogic, it expects both the controller and the airplane to exist.
	/// </summary>
	public void ResumeLogic ()
	{
		GameTime.Resume();
		_airPlaneController.Calibrate();
		_airPlaneController.Resume();
		_airplane.Resume();

		foreach (FollowTrackAI aiAirplane in _movingObjects)
			aiAirplane.Resume ();
	}
	
	/// <summary>
	/// Sets up turbulence and crosswind again, because Pause stopped them.
	/// </summary>
	public void Resume ()
	{
		_paused = false;
		ResumeLogic();
		_pauseScreen.Hide();
		_hudScreen.Show();
		AudioListener.volume = 1.0f;
		
		App.LockRotation ();
		
		SetupTurbulence();
		SetupCrosswind();
	}

	/// <summary>
	/// The radar uses the plane's ground-plane position (x, z) and its heading.
	/// </summary>
	void UpdateRadar ()
	{
		if ( _hudScreen != null )
			_hudScreen.UpdateRadar (new Vector2 (_airplane.Position.x, _airplane.Position.z), _airplane.Aircraft.GetHeadingDegrees());
	}
	
	/// <summary>
	/// The HUD gets the distance in feet plus too-close and too-far flags.
	/// </summary>
	void UpdateDistanceTotarget ()
	{
		if ( _airplaneTracker != null )
		{
			float distance = 0.0f;
			FollowAirplaneTracker.State state = _airplaneTracker.Calculate (out distance);
			_hudScreen.SetTargetDistance (distance * Conversions.MetersToFeet, (state == FollowAirplaneTracker.State.TooClose), (state == FollowAirplaneTracker.State.TooFar));
			_hudScreen.UpdateTargetFocus (_airplaneTracker.GetTargetPosition());
			if ( state == FollowAirplaneTracker.State.Fail )
			{
				// The tracker is dropped before failing, so the fail fires only once.
				_airplaneTracker = null;
				_hudScreen.SetTargetFocusState (false);
				ShowMissionFailDistance ();
			}
		}
	}
	
	void UpdateMissionProgress()
	{
		if ( _currentObjective == null )
			return;
		
		if ( _currentObjective.IsProgressMission )
		{
			_hudScreen.SetMissionProgress(_currentObjective.GetProgress());
		}
	}

	/// <summary>
	/// Trigger handlers called through each TriggerHelper's ResultEvent. Triggers 2 and 3 together
	/// re-enable the control surfaces that SpawnAirplane disabled on the first level.
	/// </summary>
	void OnTutorial1Trigger()
	{
		TipSystemManager.Hide ("Accelerate", 0);
	}

	void OnTutorial2Trigger()
	{
		_airplane.ElevatorEnabled = true;
		TipSystemManager.ShowTip ("TiltToPull", 0);
	}

	void OnTutorial3Trigger()
	{
		TipSystemManager.Hide ("TiltToPull", 0);
		TipSystemManager.ShowTip ("TiltSideways", 1);
		TipSystemManager.Hide ("TiltSideways", 6);
		_airplane.SteerEnabled = true;
		_airplane.AileronEnabled = true;
		_airplane.RudderEnabled = true;
	}

	void OnTutorial4Trigger()
	{
		TipSystemManager.ShowTip ("Objectives", 0);
		TipSystemManager.Hide ("Objectives", 7);
	}

	void OnTutorial5Trigger()
	{
		TipSystemManager.ShowTip ("SlowDown", 0);
	}

	void OnTutorial6Trigger()
	{
		TipSystemManager.ShowTip ("WheelBrake", 0);
		TipSystemManager.Hide ("WheelBrake", 8);
	}

	void OnTutorial7Trigger()
	{
		TipSystemManager.Hide ( "SlowDown", 0);
	}

	void OnTutorial8Trigger()
	{
		TipSystemManager.ShowTip("LandingGear", 0);
		TipSystemManager.Hide("LandingGear", 8);
	}

	void OnTutorial9Trigger()
	{
		TipSystemManager.ShowTip("Checkpoints", 0);
		TipSystemManager.Hide("Checkpoints", 8);
	}

	void OnTutorial10Trigger()
	{
		TipSystemManager.ShowTip("GameSpeed", 2);
		TipSystemManager.Hide("GameSpeed", 8);
	}

	void OnAchievementTrigger ()
	{
		// Reports the SpeedOfSound achievement at 100 once airspeed exceeds 659 knots.
		App.Achievements.RegisterAchievement (Social.AchievementManager.AchievementType.SpeedOfSound, 100.0f);
	}

	/// <summary>
	/// Level 0 only. Distances are measured to the first objective: trigger 2 needs take-off or
	/// climb above 70 knots, trigger 3 needs more than 700 away or above 40 altitude, and triggers
	/// 9 and 10 need more than 1200 and 2700 away.
	/// </summary>
	void CheckTutorial1Conditions()
	{
		if ( _currentLevelNumber == 0 )
		{
			float distanceToParkingArea = Vector3.Distance (_airplane.Position, _missionController.GetFirstObjective().transform.position);

			_tutorial2StartTrigger.CheckCondition (((_airplane.GetCurrentState () == Airplane.State.Takeoff || _airplane.GetCurrentState () == Airplane.State.GainAltitude) && _airplane.Aircraft.GetAirspeedKnots () > 70));
			_tutorial3StartTrigger.CheckCondition ((distanceToParkingArea > 700  || _airplane.GetRelativeAltitude() > 40));
			_tutorial9StartTrigger.CheckCondition ((distanceToParkingArea > 1200));
			_tutorial10StartTrigger.CheckCondition ((distanceToParkingArea > 2700));
		}
	}

	/// <summary>
	/// Level 11 only. Trigger 5 fires within 2000 of the last objective, and trigger 6 then waits
	/// for a landing, taxi or take-off state.
	/// </summary>
	void CheckTutorial2Conditions()
	{
		if ( _currentLevelNumber == 11 )
		{
			float distanceToArea = Vector3.Distance (_airplane.Position, _missionController.GetLastObjective().transform.position);
			
			_tutorial5StartTrigger.CheckCondition (distanceToArea < 2000);    
			_tutorial6StartTrigger.CheckCondition (_tutorial5StartTrigger.Activated &&(_airplane.GetCurrentState () == Airplane.State.Landing || _airplane.GetCurrentState () == Airplane.State.Taxing || _airplane.GetCurrentState () == Airplane.State.Takeoff));
		}
	}
	
	void CheckTutorial3Conditions()
	{
		if ( _currentLevelNumber == 3 )
		{
			float distanceToArea = Vector3.Distance (_airplane.Position, _missionController.GetFirstObjective().transform.position);

			_tutorial8StartTrigger.CheckCondition (distanceToArea > 700 && _airplane.GetCurrentState () == Airplane.State.Flying);
		}
	}

	void CheckTutorial4Conditions()
	{
		if ( _currentLevelNumber == 1 )
		{
			float distanceToArea = Vector3.Distance (_airplane.Position, _missionController.GetFirstObjective().transform.position);

			_tutorial4StartTrigger.CheckCondition ((distanceToArea > 900));
		}
	}

	/// <summary>
	/// Per-frame work in order: HUD readouts and triggers, streaming, gear and brake alerts, the
	/// bounds and altitude countdowns, the timers, follow distance, progress and wing angle.
	/// </summary>
	void Update()
	{
		if ( _paused )
			return;
		
		if(  _airplane != null )
		{
			float knots = _airplane.Aircraft.GetAirspeedKnots();
			_hudScreen.SetHudInfo (knots, _airplane.GetRelativeAltitude(), _airplane.Aircraft.GetRateOfClimbFPM());

			_achievementTrigger.CheckCondition (knots > 659);

			if ( TipSystemManager.Enabled )
			{
				CheckTutorial1Conditions();
				CheckTutorial2Conditions();
				CheckTutorial3Conditions();
				CheckTutorial4Conditions();
			}
			UpdateRadar();
			
			// Streaming runs only with the TerrainDetail quality option. Out runs before in, so
			// instances are returned to the pool before new ones are taken.
			if ( _navigator != null && App.Quality.TerrainDetail )
			{
				// Change to distance values relative to new real scale
				_navigator.UpdateSurroundingRegions (_airplane.Position, _mapDetailViewRegions, ref _surroundingRegions);
				
				ProcessOut ();
				ProcessIn ();
			}
			
			// Low, slow and descending (10 to 250 altitude, under 80% of CruiseSpeedEnd) alerts
			// when the gear is up; above 250 and under 70% alerts when it is down. For example, a
			// CruiseSpeedEnd of 100 gives thresholds of 80 and 70 knots.
			if ( _airplane.GetRelativeAltitude () > 10 && _airplane.GetRelativeAltitude () < 250 && knots < App.User.SelectedAirplane.CruiseSpeedEnd * 0.8f && _airplane.Aircraft.GetRateOfClimbFPM () < 0.0f )
			{
				if ( !_airplane.LandingGearEnabled )
					_hudScreen.SetLandingGearAlertState (true);
				else
					_hudScreen.SetLandingGearAlertState (false);
			}
			else if ( _airplane.GetRelativeAltitude () > 250 && knots < App.User.SelectedAirplane.CruiseSpeedEnd * 0.7f )
			{
				if ( _airplane.LandingGearEnabled )
					_hudScreen.SetLandingGearAlertState (true);
				else
					_hudScreen.SetLandingGearAlertState (false);
			}
			else
			{
				_hudScreen.SetLandingGearAlertState (false);
			}
			if(!_landing)
			{
				_hudScreen.SetBreakAlertState (false);
			}
			// Raises the brake alert once per approach, on the first Landing frame with brakes
			// off.
			if(_airplane.GetCurrentState () == Airplane.State.Landing && !_landing
				       && !_airplane.BrakesEnabled)
			{
					_hudScreen.SetBreakAlertState (true);
					_landing = true;
			}
			if(_airplane.GetCurrentState () == Airplane.State.Flying)
			{
				_landing = false;
			}
		}
		
		if ( _outOfBounds )
		{
			_remaning -= GameTime.DeltaTime;
			
			if ( _remaning < 0.0f )
			{
				_outOfBounds = false;
				ShowMissionFailOutOfBounds ();
			}
			else
			{
				// Rounds up, so 4.2 seconds left shows as 5.
				_warningOutOfBounds.SetCountDownValue (Mathf.CeilToInt (_remaning));
			}
		}
		if(_isOverMaxAltitude)
		{
			_altitudeTimer -= GameTime.DeltaTime;

			if(_altitudeTimer < 0 )
			{
				_isOverMaxAltitude =  false;
				// Clearing _altitudeCheck ends the AltitudeCheck coroutine, so the fail is not
				// raised twice.
				_altitudeCheck = false;

				_warningMaxAltitude.Hide();
				ShowMissionFailMaxAltitude();
			}
			else
			{
				_warningMaxAltitude.SetCountDownValue(Mathf.CeilToInt(_altitudeTimer));

			}
		}
		
		
		
		// An objective's own timer takes precedence over the mission-wide timer on the HUD.
		if ( _currentObjective != null && _currentObjective.IsTimedObjective )
		{
			_hudScreen.SetTargetTime (_currentObjective.RemaningTime);
		}
		else if ( _missionController != null && _missionController.IsTimedMission )
		{
			_hudScreen.SetTargetTime (_missionController.RemaningTime);
		}
		
		UpdateDistanceTotarget ();
		UpdateMissionProgress ();

		if ( _missionController != null && _airplane != null && _missionController.IsWingWalking )
		{
			_hudScreen.UpdateWingAngle(_airplane.transform.eulerAngles.z);
		}
	}

	/// <summary>
	/// Switches between normal and double speed. Switching to double also asks AMenu to show a
	/// video.
	/// </summary>
	void ToggleTimeScale()
	{
		if(_timeScale < 2)
		{
			_timeScale++;
		}
		else
		{
			_timeScale = 1;
		}

		Time.timeScale = _timeScale;
		
		if(_timeScale >= 2)
		{
			AMenu.mInstance.showVideo (11,0);
		}
	}

	/// <summary>
	/// Unity passes false when the app returns from the background. The game is then paused, unless
	/// a result screen is already showing.
	/// </summary>
	void OnApplicationPause (bool paused)
	{
		//if mission is active/need a fail a complete screen already
		if(!paused && !_missionFailScreen.IsActive() && !_missionCompleteScreen.IsActive())
		{
			Pause ();			
		}
	}
	
	/// <summary>
	/// The currency reward is at least 100, and XP is clamped to 0..10. For example, a
	/// BalloonReward of 50 pays 100, and a BalloonXpReward of 25 gives 10.
	/// </summary>
	void BalloonCollected()
	{
		int rewardAmount = Mathf.Max(100, App.User.Regions.Selected.FreeFlight.BalloonReward);
		_hudScreen.GainedCash(rewardAmount);
		App.User.SoftCurrency += rewardAmount;
		Analytics.CurrencyVariation("FreeflightBalloon", null, rewardAmount);
		audio.PlayOneShot(_collectBalloonAudio);
		CheckEnoughtCoins();
		
		int xp = Mathf.Clamp(App.User.Regions.Selected.FreeFlight.BalloonXpReward, 0, 10);
		if(xp > 0)
		{
			App.User.EventLevelUP += LevelUp;
			App.User.XP += xp;
			_hudScreen.GainedXp(xp);
			App.User.EventLevelUP -= LevelUp;
		}
	}
	
	/// <summary>
	/// Shows the level-up popup and freezes play until the popup reports it has closed.
	/// </summary>
	void LevelUp(int level)
	{
		_levelUpPopup.EventPopUpClosed += LevelUpPopUpClose;
		_levelUpPopup.Show();
		LevelUpPause();
	}
	
	void LevelUpPopUpClose()
	{
		_levelUpPopup.EventPopUpClosed -= LevelUpPopUpClose;
		LevelUpResume();
	}
	
	/// <summary>
	/// Looks at the airplanes of the mission at index 3 of the top region. For a non-IAP plane the
	/// user does not own, whose cost was above the starting balance and is now affordable, it
	/// schedules a popup. For example, with a start of 900, a balance of 1100 and a cost of 1000 it
	/// alerts, and the baseline becomes 1100 so that plane will not alert again.
	/// </summary>
	void CheckEnoughtCoins()
	{
		MissionData mission = App.User.Regions.Top[3] as MissionData;
		int current = App.User.SoftCurrency;
		bool hasItem = false;
		foreach(AirplaneData plain in mission.MissionAirplanes)
		{
			if(plain.StoreItem.IapId == null && !App.User.Inventory.Contains(plain) && _startSoftCurrency < plain.StoreItem.SoftCurrencyCost && current >= plain.StoreItem.SoftCurrencyCost )
			{
				_startSoftCurrency = current;
				hasItem = true;	
				break;
			}			
		}
		
		if(hasItem)
		{
			Invoke("AlertEnoughCoins", 2);
		}
	}
	
	/// <summary>
	/// Freezes the game without setting _paused, so CancelPopup resumes play through ResumeLogic
	/// only.
	/// </summary>
	void AlertEnoughCoins()
	{
		PauseLogic();
		InfoPopupScreen popup = GameObject.FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen >();
		popup.Show();
		popup.Setup(Localization.Get("PopupTitlePilot"), string.Format(Localization.Get("FreeFlightEnoughtCoins"), App.User.Regions.Top.Title ), InfoPopupScreen.PopupButtonNo, InfoPopupScreen.PopupButtonYes);
		popup.EventButtonPressed += GotoSpecialMission;
		popup.EventCancelPressed += CancelPopup;
	}
	
	/// <summary>
	/// Detaches both popup handlers, then leaves for mode select with no region given.
	/// </summary>
	void GotoSpecialMission()
	{
		InfoPopupScreen popup = GameObject.FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen >();
		popup.EventButtonPressed -= GotoSpecialMission;
		popup.EventCancelPressed -= CancelPopup;
		
        App.GotoModeSelect (null);
	}
	
	void CancelPopup()
	{
		InfoPopupScreen popup = GameObject.FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen >();
		popup.EventButtonPressed -= GotoSpecialMission;
		popup.EventCancelPressed -= CancelPopup;

		// If the popup appeared over the pause screen, the pause menu is toggled off.
		if ( _paused ) //Pausa: "If Popup closed go back to menu"
		    ToglePauseGame();
	    else           //Game Over: "Resume game if i close the popup"
	        ResumeLogic();
	}
	
	void ResetGliderFreeFlight()
	{
		_freeFlightController.ResetGlider();
	}
}
