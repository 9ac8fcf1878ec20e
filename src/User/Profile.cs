/*
 * Holds a player's persistent progress: regions, inventory, selected airplane, currency, XP and
 * level, lottery tickets and reward date, powerup unlocks and play counters. It is built from a
 * ProfileData asset that supplies the region list, inventory data, a per-level table and lottery
 * reward lists. Every level-derived value (badges, rank, rewards, progress) is read from the
 * UserLevelsData rows, indexed by level minus one and clamped to the table. Setting XP recomputes
 * the level and, outside Load, grants that level's ticket and gold rewards through setters that
 * fire change events. Save writes each field under a SaveTag key, and Load restores whichever keys
 * are present before patching older saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Framework;

using P31RestKit;

namespace User
{
    public class Profile : ISaveable
    {
        /// <summary>
        /// Arguments are the new balance and the difference from the old one.
        /// </summary>
        public event System.Action<int, int> EventSoftCurrencyChanged;

        /// <summary>
        /// Arguments are the new XP total and the difference from the old total; the argument to
        /// EventLevelUP is the new level.
        /// </summary>
        public event System.Action<int, int> EventXPChanged;
        public event System.Action<int>      EventLevelUP;

        /// <summary>
        /// Argument is the new ticket count.
        /// </summary>
        public event System.Action<int> EventLotteryTickesChanged;

        /// <summary>
        /// Arguments are the new total flight time and the difference from the old total.
        /// </summary>
        public event System.Action<float, float> EventFlightTimeChanged;

        /// <summary>
        /// Each value maps to one of the four _unlocked…PowerUp flags.
        /// </summary>
        public enum PowerupType {SMOKE, WATER, FLARES, DROP}

        /// <summary>
        /// Keys under which Save writes each value and from which Load reads it back.
        /// </summary>
        private enum SaveTag
        {
            Regions,
            Inventory,
            SelectedAirplane,
            SoftCurrency,
            TotalLoons,
            TotalFlightTime,
            ControlTypeArcade,
            Buyer,
            CompatibilityVersion,
            XP,
            Level,
            LotteryTickets,
            CurrentLotteryPrize,
            LotteryRewardDate,
            SmokePowerup,
            WaterPowerup,
            FlaresPowerup,
            DropPowerup
        }

        /// <summary>
        /// Version stamped on new profiles; Load runs ApplySaveCompatibility1 to raise older saves
        /// to this version.
        /// </summary>
        private static int MaxCompatility = 1;

        private ProfileData  _data;
        private RegionList   _regions;
        private Inventory    _inventory;

        private bool         _started;
        private AirplaneData _selectedAirplane;

        private int _softCurrency;

        private int _totalLoons;        
        private float _totalFlightTime;

        private bool _controlTypeArcade;
        private bool _buyer;

        private             int   _compatibilityVersion;

        private bool _videoRewardAvailable;
		private bool _hasCompletedMission;
        
		private int _xp;
		/// <summary>
		/// Levels start at 1, matching LevelFromXP's minimum result.
		/// </summary>
		private int _userLevel = 1;
		/// <summary>
		/// Set to true by the XP setter on a level gain and stays true until a caller resets it
		/// through LeveledUp.
		/// </summary>
		private bool _leveledUp;

		private int _currentLotteryPrize;
		private int _lotteryTickets;

		/// <summary>
		/// DateTime.MinValue serves as the "not yet set" marker that SetRewardDate checks.
		/// </summary>
		private DateTime _lotteryRewardDate = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
		
		private bool _unlockedSmokePowerUp;
		private bool _unlockedWaterPowerUp;
		private bool _unlockedFlaresPowerUp;
		private bool _unlockedDropPowerUp;		

        /// <summary>
        /// True only while Load runs, so that restoring XP does not grant level-up rewards.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// The inventory data must contain at least one AirplaneData, because First() throws on an
        /// empty sequence.
        /// </summary>
        public Profile(ProfileData data)
        {	
            _data = data;

            _regions  = new RegionList(_data.Regions);

            _inventory = new Inventory(_data.Inventory);

            // Default selection; Load replaces it when the save holds a non-empty airplane id.
            _selectedAirplane = _inventory.GetItemsData<AirplaneData>().First();

            _controlTypeArcade = true;
            _buyer = false;

            _compatibilityVersion = MaxCompatility;

            _videoRewardAvailable = false;
            _hasCompletedMission = false;

			// On each server time update, SetRewardDate may fill in an unset lottery date.
			App.RemoteConfig.ServerDateTimeUpdated += SetRewardDate;
        }

        /// <summary>
        /// Any value outside the four cases returns false.
        /// </summary>
        public bool HasUnlockedPowerup(PowerupType type)
        {
            bool unlocked = false;
            switch (type)
            {
				case PowerupType.SMOKE:
                    unlocked = _unlockedSmokePowerUp;
                    break;
                case PowerupType.WATER:
                    unlocked = _unlockedWaterPowerUp;
                    break;
                case PowerupType.FLARES:
                    unlocked = _unlockedFlaresPowerUp;
                    break;
                case PowerupType.DROP:
                    unlocked = _unlockedDropPowerUp;
                    break;
            }
            return unlocked;
        }

        /// <summary>
        /// Any value outside the four cases changes nothing.
        /// </summary>
        public void SetUnlockedPowerup(PowerupType type, bool unlocked)
        {
            switch (type)
            {
				case PowerupType.SMOKE:
                    _unlockedSmokePowerUp = unlocked;
                    break;
                case PowerupType.WATER:
                    _unlockedWaterPowerUp = unlocked;
                    break;
                case PowerupType.FLARES:
                    _unlockedFlaresPowerUp = unlocked;
                    break;
                case PowerupType.DROP:
                    _unlockedDropPowerUp = unlocked;
                    break;
            }
        }

		public List<LotteryRewardData> LotteryRewardsData { get { return _data.LotteryRewardsData; } }
	    public List<LotteryRewardData> LotteryRewardsOrder { get { return _data.LotteryRewardsOrder; } }

        public RegionList Regions { get { return _regions; } }

	    public DateTime LotteryRewardDate
	    {
		    get { return _lotteryRewardDate; }
			set { _lotteryRewardDate = value; }
	    }
		public bool VideoRewardAvailable
		{
			get { return _videoRewardAvailable; }
			set { _videoRewardAvailable = value; }
		}

		public bool HasCompletedMission
		{
			get { return _hasCompletedMission; }
			set { _hasCompletedMission = value; }
		}

        /// <summary>
        /// The event fires on every set, even when the value is unchanged. Example: going from 100
        /// to 150 raises (150, 50).
        /// </summary>
        public int SoftCurrency
        {
            get { return _softCurrency; }
            set
            {
                int diff = value - _softCurrency;
                _softCurrency = value;

                if (EventSoftCurrencyChanged != null)
                    EventSoftCurrencyChanged(_softCurrency, diff);
            }
        }

		/// <summary>
		/// The event fires on every set with the new count only.
		/// </summary>
		public int LotteryTickets
		{
            get { return _lotteryTickets; }
            set
            {
                _lotteryTickets = value;
                if (EventLotteryTickesChanged != null)
                    EventLotteryTickesChanged(_lotteryTickets);
            }
        }
        
		/// <summary>
		/// EventXPChanged fires first, then the level is checked once. A jump over several levels
		/// assigns the final level and grants one reward, read from the new level's row because
		/// Level is assigned before GoldReward and LotteryTicketsReward are read. Example: with Xp
		/// thresholds [0, 100, 250], Level 1 and XP set to 300, the level becomes 3 and the row at
		/// index 2 pays out. Events then fire in the order EventLevelUP, EventLotteryTickesChanged,
		/// EventSoftCurrencyChanged.
		/// </summary>
		public int XP
		{
			get { return _xp; }
			set
			{
				int diff = value - _xp;
				_xp = value;

				if( EventXPChanged != null )
					EventXPChanged(_xp, diff);

				int newLevel = LevelFromXP(_xp);
				// During Load the level comes from the saved Level key instead, and no rewards are
				// granted.
				if (newLevel > Level && !_isLoading)
				{
					Level = newLevel;
					LeveledUp = true;

					if( EventLevelUP != null )
						EventLevelUP(Level);


					// The rewards go through the property setters so their change events fire.
					LotteryTickets += LotteryTicketsReward;

					SoftCurrency += GoldReward;
				}
			}
        }
		
		public int CurrentLotteryPrize
		{
			get { return _currentLotteryPrize; }
			set
			{
				_currentLotteryPrize = value;
			}
        }

		public bool LeveledUp
		{
			get { return _leveledUp; }
			set { _leveledUp = value; }
        }

        /// <summary>
        /// Counts the rows from index 1 whose Xp is at or below xp and stops at the first row above
        /// it, which assumes the thresholds ascend. Row 0 is never compared. Example with [0, 100,
        /// 250]: xp 99 gives 1, xp 100 gives 2 and xp 1000 gives 3, capped at the row count.
        /// </summary>
        public int LevelFromXP(int xp)
        {
			int level = 1;
			for(int i = 1; i < _data.UserLevelsData.Count(); ++i)
	        {
				if(_data.UserLevelsData[i].Xp > xp)
					break;
		        level++;
	        }
	        return level;
        }

		public Texture2D SmallBadgeForXP(int xp)
		{
			// The level is converted to a zero-based row and clamped, so levels past the table
			// reuse the last row.
			int userLevel = Mathf.Clamp(LevelFromXP(xp) - 1, 0, _data.UserLevelsData.Count() - 1);
			return _data.UserLevelsData[userLevel].SmallBadge;
		}
		
		public string RankForXP(int xp)
		{
			int userLevel = Mathf.Clamp(LevelFromXP(xp) - 1, 0, _data.UserLevelsData.Count() - 1);
			return _data.UserLevelsData[userLevel].Rank;
		}
		
		public Texture2D BigBadge {
			get {
				int userLevel = Mathf.Clamp(Level - 1, 0, _data.UserLevelsData.Count() - 1);
				return _data.UserLevelsData[userLevel].BigBadge;
			}
		}

		/// <summary>
		/// Uses Level minus 2, so levels 1 and 2 both resolve to row 0.
		/// </summary>
		public Texture2D PreviousBigBadge {
			get {
				int userLevel = Mathf.Clamp(Level - 2, 0, _data.UserLevelsData.Count() - 1);
				return _data.UserLevelsData[userLevel].BigBadge;
			}
		}

		public Texture2D SmallBadge {
			get {
				int userLevel = Mathf.Clamp(Level - 1, 0, _data.UserLevelsData.Count() - 1);
				return _data.UserLevelsData[userLevel].SmallBadge;
			}
		}
	    
		public string Rank
		{
			get {
				int userLevel = Mathf.Clamp(Level - 1, 0, _data.UserLevelsData.Count() - 1);
				// Passes the stored string through Localization.Get; RankForXP returns it
				// unchanged.
				return Localization.Get(_data.UserLevelsData[userLevel].Rank);
			}
		}
		
		public int GoldReward
		{
			get {
				int userLevel = Mathf.Clamp(Level - 1, 0, _data.UserLevelsData.Count() - 1);
				return _data.UserLevelsData[userLevel].GoldReward;
			}
		}
		
		public int LotteryTicketsReward
		{
			get {
				int userLevel = Mathf.Clamp(Level - 1, 0, _data.UserLevelsData.Count() - 1);
				return _data.UserLevelsData[userLevel].LotteryTicketsReward;
			}
		}

		/// <summary>
		/// Maps a level to its row's Xp threshold. Levels at or below 1 use row 0, and levels past
		/// the table use the last row. As a result, LevelXP(Count + 1) equals LevelXP(Count), which
		/// is how the progress methods detect the top level.
		/// </summary>
		public int LevelXP(int level)
		{
			if (level <= 1)
			{
				return (_data.UserLevelsData[0].Xp);
			}
			else if (level > _data.UserLevelsData.Count())
			{
				return (_data.UserLevelsData[_data.UserLevelsData.Count() - 1].Xp);
			}
			else
			{
				return (_data.UserLevelsData[level - 1].Xp);
			}
		}
		
		/// <summary>
		/// Returns the fraction of the way from the current level's threshold to the next one.
		/// Example with [0, 100, 250] and xp 175: level 2, 100 to 250, giving 0.5. At the top level
		/// both thresholds are equal, so the result is 1. xp is truncated to an int only for the
		/// level lookup.
		/// </summary>
		public float ProgressForXP(float xp)
		{
			int level = LevelFromXP((int) xp);
			
			float levelXP = LevelXP(level);
			
			float nextLevelXP = LevelXP(level + 1);
			
			float ret = 1f;
			
			if (nextLevelXP != levelXP)
			{
				ret = (xp - levelXP) / (nextLevelXP - levelXP);
			}
			
			return ret;
		}

		/// <summary>
		/// Uses the stored Level rather than deriving it from XP. If a loaded Level and XP
		/// disagree, the result can fall outside 0 to 1.
		/// </summary>
		public float XpProgress()
		{
			float levelXP = LevelXP(Level);
			float nextLevelXP = LevelXP(Level + 1);
			float diff = nextLevelXP - levelXP;
			if (diff == 0f)
				return 1f;
			
			return (XP - levelXP) / diff;
		}
		
		/// <summary>
		/// Plain storage with no event; level-up handling lives in the XP setter.
		/// </summary>
		public int Level
		{
			get { return _userLevel; }
			set { _userLevel = value; }
        }
        
        public int TotalLoons
        {
            get { return _totalLoons; }
            set { _totalLoons = value; }
        }

        public float TotalFlightTime
        {
            get { return _totalFlightTime; }
            set
            {
                float diff = value - _totalFlightTime;
                _totalFlightTime = value;

                if (EventFlightTimeChanged != null)
                    EventFlightTimeChanged(_totalFlightTime, diff);
            }
        }

        public bool ControlTypeArcade
        {
            get { return _controlTypeArcade; }
            set { _controlTypeArcade = value; }
        }

        public bool Buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }

        /// <summary>
        /// Lazily yields every level, region by region, in list order.
        /// </summary>
        public IEnumerable<LevelData> AllLevels
        {
            get
            {
                foreach (RegionData region in Regions)
                {
                    foreach (LevelData level in region.Levels)
                    {
                        yield return level;
                    }
                }
            }
        }

        public int TotalStars()
        {
            int stars = 0;
            foreach (RegionData region in Regions)
            {
                stars += region.CollectedStars();
            }
            return stars;
        }

        public Inventory Inventory { get { return _inventory; } }

        /// <summary>
        /// Serialized configuration passed to the constructor. UserLevelsData rows are indexed by
        /// level minus one, and their Xp values must ascend for LevelFromXP.
        /// </summary>
        [System.Serializable]
        public class ProfileData
        {
            [SerializeField] private List<RegionData> _regionsData;
            public List<RegionData> Regions { get { return _regionsData; } }

            [SerializeField] private Inventory.InventoryData _inventoryData;
            public Inventory.InventoryData Inventory { get { return _inventoryData; } }

			[SerializeField] private List<UserLevelData> _userLevelsData;
            public List<UserLevelData> UserLevelsData { get { return _userLevelsData; } }

			[SerializeField] private List<LotteryRewardData> _lotteryRewardsData;
            public List<LotteryRewardData> LotteryRewardsData { get { return _lotteryRewardsData; } }

            [SerializeField] private List<LotteryRewardData> _lotteryRewardsOrder;
            public List<LotteryRewardData> LotteryRewardsOrder { get { return _lotteryRewardsOrder; } }
        }

		/// <summary>
		/// Acts only while the date still holds the MinValue marker and AppDateTime reports
		/// validated time. DateTime equality compares ticks and ignores Kind. It then sets the date
		/// to one day after the validated UTC now.
		/// </summary>
		private void SetRewardDate()
		{
			if(_lotteryRewardDate == DateTime.MinValue && AppDateTime.Validated)
			{
				var tomorrowDate = AppDateTime.UtcNow.AddDays(1);
				LotteryRewardDate = tomorrowDate;
			}
        }

        /// <summary>
        /// Assigns only when the value differs, which behaves the same as a plain assignment.
        /// </summary>
        public AirplaneData SelectedAirplane
        {
            get { return _selectedAirplane; }
            set
            {
                if (_selectedAirplane != value)
                {
                    _selectedAirplane = value;
                }
            }
        }

        /// <summary>
        /// The date is written in UTC with its offset so DateTime.Parse in Load can read it back as
        /// UTC. An unset date is saved as DateTime.MinValue.
        /// </summary>
        public SaveValue Save(SaveDocument document)
        {
            // The selected airplane is stored by UniqueId, or as an empty string when none is
            // selected; Load skips an empty id and keeps the constructor's default.
            return new SaveObject
            {
                { SaveTag.Regions,           _regions.Save(document) },
                { SaveTag.Inventory,         _inventory.Save(document) },
                { SaveTag.SelectedAirplane,  _selectedAirplane != null ? _selectedAirplane.UniqueId : string.Empty },
                { SaveTag.SoftCurrency,      _softCurrency },
                { SaveTag.TotalLoons,        _totalLoons },
                { SaveTag.TotalFlightTime,   _totalFlightTime },
                { SaveTag.ControlTypeArcade, _controlTypeArcade},
                { SaveTag.Buyer, _buyer},
                { SaveTag.CompatibilityVersion, _compatibilityVersion },
                { SaveTag.XP, _xp },
                { SaveTag.Level, _userLevel },
                { SaveTag.LotteryTickets, _lotteryTickets },
                { SaveTag.CurrentLotteryPrize, _currentLotteryPrize },
                { SaveTag.LotteryRewardDate, _lotteryRewardDate.ToString( "yyyy-MM-ddTHH:mm:sszzz" ) },
				{ SaveTag.SmokePowerup, _unlockedSmokePowerUp },
				{ SaveTag.WaterPowerup, _unlockedWaterPowerUp },
				{ SaveTag.DropPowerup, _unlockedDropPowerUp },
				{ SaveTag.FlaresPowerup, _unlockedFlaresPowerUp }
			};
        }

        /// <summary>
        /// Returns without changes if the value is not a SaveObject. SoftCurrency, XP,
        /// LotteryTickets and TotalFlightTime are restored through their setters, so their events
        /// fire with the difference from the current values. Level is read after XP, so the saved
        /// level overrides anything the XP setter would derive.
        /// </summary>
        public void Load(SaveValue saveValue, SaveDocument document)
        {
			SaveObject obj = saveValue as SaveObject;
            if (obj == null) return;
			_isLoading = true;
			
            if (obj.Has(SaveTag.Regions))           _regions.Load(obj[SaveTag.Regions], document);
            if (obj.Has(SaveTag.Inventory))         _inventory.Load(obj[SaveTag.Inventory], document);

            string selectedAirplaneId = (string)obj[SaveTag.SelectedAirplane];
            if (!string.IsNullOrEmpty(selectedAirplaneId))
            {
                // The as cast yields null when the found item is not an AirplaneData.
                _selectedAirplane = _data.Inventory.FindItem(selectedAirplaneId) as AirplaneData;
            }

            if (obj.Has(SaveTag.SoftCurrency))      SoftCurrency = (int)obj[SaveTag.SoftCurrency];

			if( obj.Has( SaveTag.XP ) )
				XP = (int)obj[ SaveTag.XP ];
			
			if( obj.Has( SaveTag.Level ) )
				Level = (int)obj[ SaveTag.Level ];

            if (obj.Has(SaveTag.LotteryTickets))    LotteryTickets = (int)obj[SaveTag.LotteryTickets];

			// AdjustToUniversal uses the offset written by Save to convert the text into a UTC
			// DateTime.
			if(obj.Has(SaveTag.LotteryRewardDate)) LotteryRewardDate = DateTime.Parse((string)obj[SaveTag.LotteryRewardDate], null, System.Globalization.DateTimeStyles.AdjustToUniversal);

			if (obj.Has(SaveTag.CurrentLotteryPrize))        CurrentLotteryPrize = (int)obj[SaveTag.CurrentLotteryPrize];
            if (obj.Has(SaveTag.TotalLoons))        TotalLoons = (int)obj[SaveTag.TotalLoons];

            if (obj.Has(SaveTag.TotalFlightTime))   TotalFlightTime = (float)obj[SaveTag.TotalFlightTime];

            if (obj.Has(SaveTag.ControlTypeArcade))   ControlTypeArcade = (bool)obj[SaveTag.ControlTypeArcade];

            if (obj.Has(SaveTag.Buyer))   Buyer = (bool)obj[SaveTag.Buyer];

			if (obj.Has(SaveTag.SmokePowerup)) _unlockedSmokePowerUp = (bool)obj[SaveTag.SmokePowerup];
			if (obj.Has(SaveTag.WaterPowerup)) _unlockedWaterPowerUp = (bool)obj[SaveTag.WaterPowerup];
			if (obj.Has(SaveTag.DropPowerup)) _unlockedDropPowerUp = (bool)obj[SaveTag.DropPowerup];
			if (obj.Has(SaveTag.FlaresPowerup)) _unlockedFlaresPowerUp = (bool)obj[SaveTag.FlaresPowerup];
            
            // A missing key marks a save written before versioning; version 0 makes the
            // compatibility step run.
            if (obj.Has(SaveTag.CompatibilityVersion))
            {
                _compatibilityVersion = (int)obj[SaveTag.CompatibilityVersion];
            }
            else
            {
                _compatibilityVersion = 0;
            }

            ApplySaveCompatibility1();

            _isLoading = false;
        }

        /// <summary>
        /// For saves below version 1, if the second entry of region 0 is complete but that of
        /// region 1 is not, region 1's entry receives the star rewards for each star earned in
        /// region 0. It also adds its FixedReward through App.User.SoftCurrency and records a win
        /// with the same stars. The version is raised before the check, so this runs at most once
        /// per profile, and the next Save writes 1. It assumes at least two regions with index-1
        /// entries.
        /// </summary>
        private void ApplySaveCompatibility1()
        {
            if (_compatibilityVersion < 1)
            {
                _compatibilityVersion = 1;
                if (_regions[0][1].IsCompleted && !_regions[1][1].IsCompleted)
                {
                    //By some reason some player saves doesn't include on of the mission of the new region. This will fix it. The player will get the gold rewards
                    MissionData md = _regions[1][1] as MissionData;
                    if (_regions[0][1].Star1IsCompleted) md.ApplyRewardForStar(0);
                    if (_regions[0][1].Star2IsCompleted) md.ApplyRewardForStar(1);
                    if (_regions[0][1].Star3IsCompleted) md.ApplyRewardForStar(2);
                    App.User.SoftCurrency += md.FixedReward;

                    _regions[1][1].Win(_regions[0][1].Star1IsCompleted, _regions[0][1].Star2IsCompleted, _regions[0][1].Star3IsCompleted);
                }
            }
        }

        /// <summary>
        /// Also unlocks each region's gating level when one is set.
        /// </summary>
        public void UnlockAllRegions()
        {
            foreach (RegionData region in _regions)
            {
                region.Unlock();
                if (region.LevelRequiredToUnlock != null)
                {
                    region.LevelRequiredToUnlock.Unlock();
                }
            }
        }

        public void UnlockAllAirplanes()
        {
            // The items are copied into a new list first, so Inventory.Add runs with no enumerator
            // open over the inventory's own sequence. Only items that CanAdd accepts are added.
            foreach (AirplaneData item in new List<AirplaneData>(Inventory.GetItemsData<AirplaneData>()))
            {
                if (Inventory.CanAdd(item))
                    Inventory.Add(item);
            }
        }

        /// <summary>
        /// Adds the first airplane whose Name matches and that CanAdd accepts, then stops. A null
        /// name throws, because Equals is called on it.
        /// </summary>
        public void UnlockAirplane(string name)
        {
            foreach (AirplaneData item in new List<AirplaneData>(Inventory.GetItemsData<AirplaneData>()))
            {
                if (name.Equals(item.Name) && Inventory.CanAdd(item))
                {
                    Inventory.Add(item);
                    return;
                }
            }
        }
    }
}
