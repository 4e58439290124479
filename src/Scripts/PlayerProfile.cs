/*
 * Keeps the player's saved progress as a single profile object that is loaded from disk in Awake
 * and written back on quit, pause or an explicit save. On load it creates a new profile, or backs
 * up an unreadable one, and applies version upgrades in order. Per-level progress lives in one
 * flat array indexed by the global level index. Notification methods update that array, report
 * scores to the leaderboards and raise one-shot flags that the read-and-reset methods hand out
 * once. All instance members read _persistentProfile, so they depend on Awake having loaded it
 * first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using TordeRel;


[AddComponentMenu("TordeRel/Bridge/Profile/PlayerProfile")]
public class PlayerProfile : SingletonMonoBehaviour<PlayerProfile>
{
	/// <summary>
	/// Profile file name, joined under a base directory by GetPersistentProfilePath for both the
	/// main data path and the additional one.
	/// </summary>
	public const string persistentProfileFilename = "Profile.dat";

	/// <summary>
	/// The loaded save data. Every instance accessor indexes into it, so it is null until Awake has
	/// run _InitializePersistentProfile.
	/// </summary>
	private PersistentProfile _persistentProfile;
	public bool isDebugLogging = false;
	/// <summary>
	/// Result of the last NotifyLevelAccomplished: 0 means no new high score, 1 means the first
	/// score above zero on that level, and 2 means an earlier positive high score was beaten.
	/// </summary>
	private int _isNewHighScore;
	/// <summary>
	/// One-shot flag, set when the last global level is newly accomplished.
	/// IsLastLevelFinishedAndReset consumes it.
	/// </summary>
	private bool _hasFinishedGame;
	/// <summary>
	/// One-shot flag, set when a normal-mode truck pass makes every level truck-accomplished.
	/// IsGameCompletedWithTrucksAndReset consumes it.
	/// </summary>
	private bool _hasFinishedCompleteGame;
	private BridgeConstructorApplication bridgeConstructorApplication;

	public bool allLevelsUnlocked = false;

	/// <summary>
	/// Credits granted to a new profile, and granted again by the v2 upgrade.
	/// </summary>
	private const int numberOfFreeCreditsForNewPlayer = 2;

	public int ingameCredits {
		get { 
			int result = 0;
			// Get reports whether the stored value is valid. On failure the error is logged and
			// the stored value is overwritten with 0, so later reads succeed.
			if (!_persistentProfile.ingameCredits.Get(out result))
			{
				Debug.LogError("Invalid inGameCredits value");
				_persistentProfile.ingameCredits.Set(0);
			}
			return result;
		}
		set { 
			_persistentProfile.ingameCredits.Set(value); 
		}
	}
	public int cheatedBadges {
		get { return _persistentProfile.cheatedBadges; }
		set { _persistentProfile.cheatedBadges = value; }
	}
	public bool hasShownAllBadgesAccomplishedMessage {
		get { return _persistentProfile.hasShownAllBadgesAccomplishedMessage; }
		set { _persistentProfile.hasShownAllBadgesAccomplishedMessage = value; }
	}
		
	/// <summary>
	/// The order of steps matters here. The free-version profile has to be copied before
	/// _InitializePersistentProfile runs, so that loading finds the copied file instead of creating
	/// a new one.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		// When an additional savegame is written, its directory is created now so that Serialize
		// can place a second copy of the profile there.
		if (SavegameController.WriteAdditionalSavegame())
		{
			System.IO.Directory.CreateDirectory(SavegameController.GetAdditionalFreeVersionDataPath());
		}
		else if (!DoesProfileExist() && DoesFreeVersionAdditionalProfileExist())
		{
			Debug.Log("No profile exists but found profile of Free Version. Copying profile of Free Version.");
			string source = SavegameController.GetAdditionalFreeVersionDataPath();
			string destination = SavegameController.GetPersistentDataPath();
			Debug.Log("Copying from " + source + " to " + destination);
			CopyDirectory(source, destination);
		}

		bridgeConstructorApplication = BridgeConstructorApplication.Instance;
		// Saving on quit and on pause keeps the on-disk profile current without explicit saves
		// after every change.
		bridgeConstructorApplication.ApplicationQuitEvent += OnMyApplicationQuit;
		bridgeConstructorApplication.ApplicationPauseEvent += OnMyApplicationPause;

		_InitializePersistentProfile();

		// pack and level are 1-based and mark only the levels before the given one. For example,
		// pack 2 and level 3 mark (1,1) and (1,0). Setting level to the pack size plus one then
		// makes every lower region mark all of its levels. Passes are recorded with vehicle 1 in
		// normal mode.
		TordeRel.UnlockCode.ServiceCodeHandler.AllLevelsUpToGivenLevelUnlocked += (int pack, int level) =>
			{
				int currentRegionIndex = pack - 1;
				for (int r = currentRegionIndex; r >= 0; r--)
				{
					int numberOfLevelsPerPack = LevelLoader.NUMBER_OF_LEVELS_PER_PACK;
					int currentLevelIndex = level - 1;
					for (int l = currentLevelIndex - 1; l >= 0; l--)
					{
						_SetVehiclePassed(r, l, 1, false);
						Debug.Log("Level " + (r + 1) + "-" + (l + 1) + " accomplished");
					}
					level = numberOfLevelsPerPack + 1;
				}
				SaveProfile();
			};
    }

	void Start()
	{
		StartMenuButtonHandler.PlayMusicIfEnabled();
		// Unlocking uses free build mode passes (see UnlockAllLevels), so normal-mode progress and
		// scores stay untouched.
		if (allLevelsUnlocked)
		{
			UnlockAllLevels();
		}
	}

    /// <summary>
    /// Loading also writes a new or upgraded profile back to disk, through LoadPersistentProfile.
    /// </summary>
    void _InitializePersistentProfile()
	{
		LoadPersistentProfile();
        if (isDebugLogging)
		{
			Debug.Log("Loaded/created profile:\n" + _persistentProfile.ToString());
        }
    }
    void OnMyApplicationQuit()
	{
		SaveProfile();
	}
	/// <summary>
	/// Only the pause transition triggers a save. Resuming does not.
	/// </summary>
	void OnMyApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			SaveProfile();
		}
	}
	
	/// <summary>
	/// Writes only when the game was started from the entry scene. Otherwise changes stay in memory
	/// and are lost when the session ends.
	/// </summary>
	public void SaveProfile()
	{
		if (EntryScene.IsRunningFromEntryScene())
		{
			Serialize(_persistentProfile);
			if (isDebugLogging)
			{
				Debug.Log ("Stored profile:\n" + _persistentProfile.ToString ());
			}
		}
	}

	public void NotifyCurrentLevelAccomplished(int vehicleIndex, int score, bool doneWithFreeBuildModeCheating)
	{
		int currentRegion = RegionLoader.Instance.currentRegion;
		int currentLevel = LevelLoader.Instance.currentLevel;
		NotifyLevelAccomplished(currentRegion, currentLevel, vehicleIndex, score, doneWithFreeBuildModeCheating);
	}

	/// <summary>
	/// Returns null when either the region or the level index is negative. Otherwise it returns the
	/// live LevelProfile, so edits to it change the saved profile.
	/// </summary>
	public LevelProfile GetCurrentLevelProfile()
	{
		int region = RegionLoader.Instance.currentRegion;
		int level = LevelLoader.Instance.currentLevel;
		if (region < 0 || level < 0)
		{
			return null;
		}
		LevelProfile levelProfile = GetLevelProfile(region, level);
		return levelProfile;
	}

	public LevelProfile GetLevelProfile(int region, int level)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		return levelProfile;
	}

	/// <summary>
	/// vehicleIndex must be at least 1 and score must not be negative, or an ArgumentException is
	/// thrown. The previous accomplishment state is captured before _SetVehiclePassed changes it,
	/// because _SetGameAccomplishments needs the before and after values to detect new milestones.
	/// </summary>
	public void NotifyLevelAccomplished(int region, int level, int vehicleIndex, int score, bool doneWithFreeBuildModeCheating)
	{
		if (vehicleIndex <= 0)
			throw new ArgumentException("Invalid vehicleIndex");
		if (score < 0)
			throw new ArgumentException("Invalid score");
		int globalLevel = GetGlobalLevelIndex(region, level);
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		// Level is accomplished if it was accomplished before in free build mode
		bool wasAccomplishedLevel = _IsAccomplished(levelProfile, true);
		bool wasTruckAccomplishedLevel = _IsTruckAccomplished(levelProfile, false);
		_SetVehiclePassed(region, level, vehicleIndex, doneWithFreeBuildModeCheating);
        // Example: with a stored maxScore of 0, a score of 50 sets the flag to 1. With a stored
        // maxScore of 40, the same score sets it to 2. With a stored maxScore of 60, it sets 0.
        if (score > levelProfile.maxScore)
			if (levelProfile.maxScore > 0)
				_isNewHighScore = 2;
			else
				_isNewHighScore = 1;
        else
            _isNewHighScore = 0;
        levelProfile.maxScore = Mathf.Max(levelProfile.maxScore, score);

        // The region leaderboard receives the sum of the best scores of that region. The overall
        // leaderboard receives the sum over all levels.
        BridgeLeaderboard leadeboard = Leaderboards.Instance.GetRegionLevelLeaderboard(region);
		if (leadeboard != null)
			leadeboard.Report(_GetTotalRegionScore(region));
		else
			Debug.LogError("Leaderboard for region " + region + " not found");
		Leaderboards.Instance.GetOverallLeadeboard().Report(Instance.GetGlobalScore());

		_SetGameAccomplishments(globalLevel, wasAccomplishedLevel, wasTruckAccomplishedLevel);
	}

	/// <summary>
	/// Only raises the stored vehicle index and never lowers it. Free build mode and normal mode
	/// keep separate fields. An analytics event fires for each improvement, plus an extra per-level
	/// event the first time the level is passed in normal mode.
	/// </summary>
	private void _SetVehiclePassed(int region, int level, int vehicleIndex, bool doneWithFreeBuildModeCheating) {
		int globalLevel = GetGlobalLevelIndex(region, level);
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		bool isNewAccomplishment = false;
		if (doneWithFreeBuildModeCheating)
		{
			if (vehicleIndex > levelProfile.vehiclePassedID_freeBuildMode)
			{
				levelProfile.vehiclePassedID_freeBuildMode = vehicleIndex;
				isNewAccomplishment = true;
			}
		}
		else
		{
			if (vehicleIndex > levelProfile.vehiclePassedID)
			{
				if (levelProfile.vehiclePassedID == 0)
				{
					var firstLevelParameters = new Dictionary<string, string>();
					firstLevelParameters.Add("vehicle", string.Format("{0}", vehicleIndex));
					Flurry.LogEvent(string.Format ("AccomplishedLevelR{0}L{1}", region, level), firstLevelParameters);
				}
				levelProfile.vehiclePassedID = vehicleIndex;
				isNewAccomplishment = true;
			}
		}
		if (isNewAccomplishment)
		{
			var resultParameters = new Dictionary<string, string>();
			resultParameters.Add("level", string.Format("R{0}L{1}", region, level));
			resultParameters.Add("vehicle", string.Format("{0}", vehicleIndex));
			Flurry.LogEvent ("AccomplishedLevel", resultParameters);
		}
	}

	/// <summary>
	/// Sums maxScore over every level of the region. Levels never scored add 0.
	/// </summary>
	private int _GetTotalRegionScore(int region)
	{
		int totalRegionScore = 0;
		for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
		{
			int globalLevel = GetGlobalLevelIndex(region, l);
			LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
			totalRegionScore += levelProfile.maxScore;
		}
		return totalRegionScore;
	}

	/// <summary>
	/// Clears normal-mode progress and score only. The free build mode field is kept.
	/// Unaccomplishing the final level of the final region also withdraws any pending end-of-game
	/// flags.
	/// </summary>
	public void NotifyLevelUnaccomplished(int region, int level)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		levelProfile.vehiclePassedID = 0;
		levelProfile.maxScore = 0;
		if (RegionLoader.Instance.IsLastRegion(region)
		 && LevelLoader.Instance.IsLastLevel(level))
		{
			_hasFinishedGame = false;
			_hasFinishedCompleteGame = false;
		}
	}

	public void NotifyDoubleTapTutorialDisplayed()
	{
		_persistentProfile.wasDoubleTapReminderTutorialDisplayed = true;
	}

	public bool WasDoubleTapTutorialDisplayed()
	{
		return _persistentProfile.wasDoubleTapReminderTutorialDisplayed;
	}


	/// <summary>
	/// The last global level is the last array slot. For example, with 4 regions of N levels it is
	/// index 4N-1.
	/// </summary>
	private bool _IsLastLevel(int globalLevel)
	{
		return globalLevel == _persistentProfile.levelProfiles.Length - 1;
	}

	/// <summary>
	/// A truck pass made in normal mode that is new either completes the whole game with trucks or
	/// falls through to the finished-game check. Any other accomplished state, including free build
	/// mode, only runs the finished-game check, which fires only for a newly accomplished last
	/// level.
	/// </summary>
	private void _SetGameAccomplishments(int globalLevel, bool wasAccomplishedLevel, bool wasTruckAccomplishedLevel)
	{
		bool isAccomplishedLevel = _IsAccomplished(globalLevel, true);
		bool isTruckAccomplishedLevel = _IsTruckAccomplished(globalLevel, false);
		if (isTruckAccomplishedLevel)
		{
			if (!wasTruckAccomplishedLevel)
			{
				if (IsGameCompletedWithTrucks())
				{
					_hasFinishedCompleteGame = true;
				}
				else
				{
					_CheckHasFinishedGameBranch(globalLevel, wasAccomplishedLevel);
				}
			}
		}
		else if (isAccomplishedLevel)
		{
			_CheckHasFinishedGameBranch(globalLevel, wasAccomplishedLevel);
		}
	}

	/// <summary>
	/// wasAccomplishedLevel was taken with free build mode allowed. A last level already passed in
	/// free build mode therefore does not raise the flag again.
	/// </summary>
	private void _CheckHasFinishedGameBranch(int globalLevel, bool wasAccomplishedLevel)
	{
		if (!wasAccomplishedLevel && _IsLastLevel(globalLevel))
		{
			_hasFinishedGame = true;
		}
	}

	/// <summary>
	/// Lets a caller read the flag once. Passing doReset false peeks without consuming it.
	/// </summary>
	public bool IsLastLevelFinishedAndReset(bool doReset = true)
	{
		bool result = _hasFinishedGame;
		if (doReset)
		{
			_hasFinishedGame = false;
		}
		return result;
	}

	public bool IsGameCompletedWithTrucksAndReset(bool doReset = true)
	{
		bool result = _hasFinishedCompleteGame;
		if (doReset)
		{
			_hasFinishedCompleteGame = false;
		}
		return result;
	}
	
	/// <summary>
	/// Always consumes the value, so a second call returns 0 until the next
	/// NotifyLevelAccomplished.
	/// </summary>
	public int IsNewHighScoreAndReset()
	{
		int result = _isNewHighScore;
		_isNewHighScore = 0;
		return result;
	}

	public bool IsOverviewTutorialPassed()
	{
		return _persistentProfile.hasPassedOverviewTutorial;
	}

	public void NotifyOverviewTutorialPassed()
	{
		_persistentProfile.hasPassedOverviewTutorial = true;
	}

	/// <summary>
	/// Flattens (region, level) into an array index. For example, region 2, level 3 gives 2 *
	/// levels-per-pack + 3. Out-of-range input is logged and mapped to 0, so callers then silently
	/// operate on the first level.
	/// </summary>
	public static int GetGlobalLevelIndex(int region, int level)
	{
		if (region >= RegionLoader.NUMBER_OF_REGIONS || level >= LevelLoader.NUMBER_OF_LEVELS_PER_PACK ||
			region < 0 || level < 0)
		{
			Debug.LogError(String.Format("Invalid region/level: {0}/{1}", region, level));
			return 0;
		}
		return region * LevelLoader.NUMBER_OF_LEVELS_PER_PACK + level;
	}

	/// <summary>
	/// Layout of savegame versions below 3, which used 6 levels per region. It is used only by the
	/// upgrade. For example, old (1,2) maps to 1*6+2 = 8.
	/// </summary>
	private static int GetGlobalLevelIndex_v2(int region, int level)
	{
		const int number_OF_LEVELS_PER_REGION_v2 = 6;
		return region * number_OF_LEVELS_PER_REGION_v2 + level;
	}

	private int _GetCurrentGlobalLevelIndex()
	{
		int currentRegion = RegionLoader.Instance.currentRegion;
		int currentLevel = LevelLoader.Instance.currentLevel;
		int index = GetGlobalLevelIndex(currentRegion, currentLevel);
		return index;
	}

	/// <summary>
	/// True only when every level of the region passes. It stops at the first level that does not.
	/// </summary>
	public bool IsRegionAccomplished(int region, bool allowFreeBuildMode)
	{
		for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
		{
			int globalLevel = GetGlobalLevelIndex(region, l);
			bool isAccomplished = _IsAccomplished(globalLevel, allowFreeBuildMode);
			if (!isAccomplished)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsRegionTruckAccomplished(int region, bool allowFreeBuildMode)
	{
		for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
		{
			int globalLevel = GetGlobalLevelIndex(region, l);
			bool isAccomplished = _IsTruckAccomplished(globalLevel, allowFreeBuildMode);
			if (!isAccomplished)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsAccomplished(int region, int level, bool allowFreeBuildMode)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		return _IsAccomplished(globalLevel, allowFreeBuildMode);
	}

	public bool IsTruckAccomplished(int region, int level, bool allowFreeBuildMode)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		return _IsTruckAccomplished(globalLevel, allowFreeBuildMode);
	}

	/// <summary>
	/// With free build mode allowed, vehiclePassedID_Max is checked. Otherwise only the normal-mode
	/// vehiclePassedID is checked. Any vehicle index above 0 counts as accomplished.
	/// </summary>
	private bool _IsAccomplished(LevelProfile levelProfile, bool allowFreeBuildMode)
	{
		if (allowFreeBuildMode)
		{
			return levelProfile.vehiclePassedID_Max > 0;
		}
		return levelProfile.vehiclePassedID > 0;
	}

	private bool _IsAccomplished(int globalLevel, bool allowFreeBuildMode)
	{
		if (_persistentProfile == null)
		{
			Debug.LogError("_persistentProfile == null");
			return false;
		}
		if (_persistentProfile.levelProfiles == null)
		{
			Debug.LogError("_persistentProfile.levelProfiles == null");
			return false;
		}
		var levelProfile = _persistentProfile.levelProfiles[globalLevel];
		if (levelProfile == null)
		{
			Debug.LogError("levelProfile == null");
			return false;
		}
		return _IsAccomplished(levelProfile, allowFreeBuildMode);
	}

	/// <summary>
	/// Same as _IsAccomplished, but requires a vehicle index above 1, so the first vehicle does not
	/// qualify.
	/// </summary>
	private bool _IsTruckAccomplished(LevelProfile levelProfile, bool allowFreeBuildMode)
	{
		if (allowFreeBuildMode)
		{
			return levelProfile.vehiclePassedID_Max > 1;
		}
		return levelProfile.vehiclePassedID > 1;
	}

	private bool _IsTruckAccomplished(int globalLevel, bool allowFreeBuildMode)
	{
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		return _IsTruckAccomplished(levelProfile, allowFreeBuildMode);
	}

	public int GetHighScore(int region, int level)
	{
		return _GetHighScore(GetGlobalLevelIndex(region, level));
	}

	private int _GetHighScore(int globalLevel)
	{
		LevelProfile levelProfile = _persistentProfile.levelProfiles[globalLevel];
		return levelProfile.maxScore;
	}

	/// <summary>
	/// Region 0 is always active. Any later region becomes active once the last level of the
	/// previous region is accomplished, in either mode.
	/// </summary>
	public bool IsActiveRegion(int region)
	{
		if (region < 0 || region >= RegionLoader.NUMBER_OF_REGIONS)
		{
			throw new ArgumentException("Invalid region", "region");
		}

		if (region == 0)
			return true;

		int globalLevelEnd = GetGlobalLevelIndex(region - 1, LevelLoader.NUMBER_OF_LEVELS_PER_PACK - 1);
		return _IsAccomplished(globalLevelEnd, true);
	}
	
	/// <summary>
	/// Credits are read before the profile is deleted, because the recreated profile starts with
	/// the free credits. They are restored only when keepInAppPurchses is true. The level and
	/// region loaders are reset afterwards.
	/// </summary>
	public void Reset(bool keepInAppPurchses)
	{
		if (isDebugLogging)
		{
			Debug.Log("Deleting profile");
		}
		int tmpCredits = 0;
		_persistentProfile.ingameCredits.Get (out tmpCredits);
		DeletePersistentProfile();
        _InitializePersistentProfile();
		if (keepInAppPurchses)
		{
			_persistentProfile.ingameCredits.Set(tmpCredits);
		}

		LevelLoader.Instance.Reset();
		RegionLoader.Instance.Reset();
    }

    /// <summary>
    /// Returns a fraction between 0 and 1, not a value scaled by 100.
    /// </summary>
    public float GetCompletionPercentage(int region)
	{
		int globalStartLevel = GetGlobalLevelIndex(region, 0);
		int globalEndLevel = globalStartLevel + LevelLoader.NUMBER_OF_LEVELS_PER_PACK - 1;
		float result = _GetCompletionPercentage(globalStartLevel, globalEndLevel);
		return result;
    }

	/// <summary>
	/// Each level can earn up to 1 point. A normal-mode vehicle 2 earns 1 and vehicle 1 earns 3/4.
	/// Without a normal pass, free build mode vehicle 2 or higher earns 1/2 and vehicle 1 earns
	/// 1/4. Example: four levels worth 1, 3/4, 1/4 and 0 give 2/4 = 0.5.
	/// </summary>
	private float _GetCompletionPercentage(int globalStartLevel, int globalEndLevel)
	{
		if (globalEndLevel < globalStartLevel)
		{
			Debug.LogError("Invalid level completion lookup, end level is smaller than start level!");
		}
		int numberOfLevels = globalEndLevel - globalStartLevel + 1;
		float oneLevelFreeBuildMode = 1f / 4;
		float oneLevelNormalMode = 1f / 2;
		float oneLevelTruckMode = 3f / 4;
		float oneLevelTruck = 1;
		float maximumLevelPoints = numberOfLevels * oneLevelTruck;
		float currentLevelResultPoints = 0;
		for (int g = globalStartLevel; g <= globalEndLevel; g++)
		{
			LevelProfile levelProfile = _persistentProfile.levelProfiles[g];
			switch (levelProfile.vehiclePassedID)
			{
				case 0:
					// check free build mode
					if (levelProfile.vehiclePassedID_freeBuildMode >= 2)
					{
						// truck reached in free build mode
						currentLevelResultPoints += oneLevelNormalMode;
					}
					else if (levelProfile.vehiclePassedID_freeBuildMode >= 1)
					{
						// normal car reached in free build mode
						currentLevelResultPoints += oneLevelFreeBuildMode;
					}
					break;
				case 1:
					currentLevelResultPoints += oneLevelTruckMode;
					break;
				case 2:
					currentLevelResultPoints += oneLevelTruck;
					break;
			}
		}
		float completionPercentage = currentLevelResultPoints / maximumLevelPoints;
		return completionPercentage;
	}

	public int GetGlobalScore()
	{
		int currentScore = 0;
		foreach (var levelProfile in _persistentProfile.levelProfiles)
			currentScore += levelProfile.maxScore;

		return currentScore;
	}

	/// <summary>
	/// Requires every level to be passed with a vehicle index above 1 in normal mode. Free build
	/// mode passes do not count.
	/// </summary>
	public bool IsGameCompletedWithTrucks()
	{
		bool isCompleted = true;
		for (int i = 0; i < _persistentProfile.levelProfiles.Length; i++)
		{
			if (!_IsTruckAccomplished(i, false))
			{
				isCompleted = false;
				break;
			}
        }

        return isCompleted;
    }

	/// <summary>
	/// Records vehicle 2 in free build mode for every level. This satisfies the free-build-allowed
	/// checks without touching normal-mode progress. Both finish flags are then cleared, so
	/// unlocking does not trigger end-of-game messages.
	/// </summary>
	public void UnlockAllLevels()
	{
		for (int p = 0; p < RegionLoader.NUMBER_OF_REGIONS; p++)
			for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
				_SetVehiclePassed(p, l, 2, true);
		_hasFinishedCompleteGame = false;
		_hasFinishedGame = false;
	}

	public static string GetPersistentProfilePath(string baseDirectory)
	{
		return baseDirectory + "/" + persistentProfileFilename;
	}

	/// <summary>
	/// Always writes the main path. It also writes a second copy under the additional data path
	/// when that is enabled.
	/// </summary>
	public static void Serialize(PersistentProfile profile)
	{
		Serialize(GetPersistentProfilePath(SavegameController.GetPersistentDataPath()), profile);
		if (SavegameController.WriteAdditionalSavegame())
		{
			string path = GetPersistentProfilePath(SavegameController.GetAdditionalFreeVersionDataPath());
			Serialize (path, profile);
		}
	}

	/// <summary>
	/// FileMode.Create truncates an existing file. The profile is written with a Base128 length
	/// prefix and field number 0, and Deserialize must read it with the same settings. Exceptions
	/// are logged and swallowed, so a failed write is not reported to the caller.
	/// </summary>
	public static void Serialize(string path, PersistentProfile profile)
    {
        try
		{
			using (var file = File.Open(path, FileMode.Create))
			{
				if (file == null)
				{
					Debug.LogError("Can not create profile at: " + path);
					return;
				}
				var pbSerializer = new BridgeConstructorSerializer();
				pbSerializer.SerializeWithLengthPrefix(file, profile, profile.GetType(), PrefixStyle.Base128, 0);
			}
        }
        catch (Exception e)
		{
			Debug.LogError("Exception during Serialize Profile: " + e.Message);
        }
    }


    public static bool Deserialize(out PersistentProfile profile)
	{
		return Deserialize(GetPersistentProfilePath(SavegameController.GetPersistentDataPath()), out profile);
	}

	/// <summary>
	/// Returns false when the file cannot be opened or parsed. In that case profile stays null,
	/// because exceptions are caught and logged.
	/// </summary>
	public static bool Deserialize(string path, out PersistentProfile profile)
    {
        profile = null;
        try
		{
			using (var file = File.Open(path, FileMode.Open))
			{
				if (file == null)
				{
					Debug.LogError("Can not open profile at: " + path);
					return false;
				}
				var pbSerializer = new BridgeConstructorSerializer();
				profile = pbSerializer.DeserializeWithLengthPrefix(file, null, typeof(PersistentProfile), PrefixStyle.Base128, 0) as PersistentProfile;
			}
        }
        catch (Exception e)
		{
			Debug.LogError("Exception during Deserialize Profile: " + e.Message);
        }

        return !object.ReferenceEquals(profile, null);
    }


    public static bool DoesProfileExist()
	{
		string path = GetPersistentProfilePath(SavegameController.GetPersistentDataPath());
        return File.Exists(path);
	}

	/// <summary>
	/// The read permission for external storage is checked before the file, so the second path is
	/// tested only once access is granted.
	/// </summary>
	private bool DoesFreeVersionAdditionalProfileExist()
	{
		return AndroidHelper.CheckSelfPermission("android.permission.READ_EXTERNAL_STORAGE") && File.Exists(GetPersistentProfilePath(SavegameController.GetAdditionalFreeVersionDataPath()));
	}

	/// <summary>
	/// A file that cannot be read is kept as a .bak copy, overwriting an older one, and is replaced
	/// by a new profile. The upgrades then run in sequence: one from below version 3 sets version
	/// 3, so the version 4 step runs right after it. Any change triggers a save.
	/// </summary>
	private void LoadPersistentProfile()
	{
		string path = GetPersistentProfilePath(SavegameController.GetPersistentDataPath());
		bool mustSavePersistentProfile = false;
		if (File.Exists(path))
		{
			bool isSaveProfileSerializable = Deserialize(out _persistentProfile);
			if (!isSaveProfileSerializable)
			{
				Debug.LogError("Deserializing persistent profile failed! Keeping it as " + path + ".bak, creating new Profile.");
				File.Copy(path, path + ".bak", true);
				_persistentProfile = _CreateNewProfile();
				mustSavePersistentProfile = true;
			}
			if (_persistentProfile.saveGameVersion < 3)
			{
				UpgradeSaveGameFrom_v2(_persistentProfile);
				mustSavePersistentProfile = true;
			}
			if (_persistentProfile.saveGameVersion < 4)
			{
				MoveBadgesIntoProfile(_persistentProfile);
				mustSavePersistentProfile = true;
			}
		}
		else
		{
			_persistentProfile = _CreateNewProfile();
			mustSavePersistentProfile = true;
		}
		if (mustSavePersistentProfile)
		{
			SaveProfile();
		}
	}

	/// <summary>
	/// The profile is sized to the current number of regions and levels, and the free credits are
	/// granted.
	/// </summary>
	private static PersistentProfile _CreateNewProfile()
	{
		var profile = new PersistentProfile();
		profile.Initialize(RegionLoader.NUMBER_OF_REGIONS, LevelLoader.NUMBER_OF_LEVELS_PER_PACK);
		profile.ingameCredits.Set(numberOfFreeCreditsForNewPlayer);
		return profile;
	}

	/// <summary>
	/// Rebuilds the level array in the current layout from the old 6-per-region layout. Slots not
	/// covered by the match table get empty profiles. The per-level savegame directories are moved
	/// to match, and credits are reset to the free amount.
	/// </summary>
	private static void UpgradeSaveGameFrom_v2(PersistentProfile profile)
	{
		Debug.Log("Upgrading savegames from v1.2 or earlier to v1.3");
		// changed number of levels per region which changes the globalLevelIndex, so we have to copy the saved profiles
		var oldLevelProfiles = profile.levelProfiles;
		profile.levelProfiles = new LevelProfile[RegionLoader.NUMBER_OF_REGIONS * LevelLoader.NUMBER_OF_LEVELS_PER_PACK];
		var matchTable = _Create_v2_LevelMatchTable();

		_MatchLevelProfiles_v2(profile.levelProfiles, oldLevelProfiles, matchTable);
		
		// changed order of planets, we have to copy the savegame files
		_MatchLevelDirectories_v2(matchTable);

		profile.saveGameVersion = 3;
		profile.ingameCredits.Set(numberOfFreeCreditsForNewPlayer);

	}

	/// <summary>
	/// The first four region directories are renamed with an _old suffix and recreated empty. Each
	/// mapped level directory is then moved into its new slot, and the _old trees are deleted along
	/// with anything left in them. Directory.Move throws when a mapped source directory is missing.
	/// </summary>
	private static void _MatchLevelDirectories_v2(Dictionary<RegionAndLevel, RegionAndLevel> table)
	{
		SavegameController.Instance.CreateSavegameDirectoryStructure();
		const int STANDARD_NUMBER_OF_LEVEL_PACKS = 4;

		var savegameDirectory = SavegameController.GetPersistentDataPath();
		for (int p = 0; p < STANDARD_NUMBER_OF_LEVEL_PACKS; p++)
		{
			var regionPath = SavegameController.GetSavegameRegionPath(savegameDirectory, p);
			Directory.Move(regionPath, regionPath + "_old");
			Directory.CreateDirectory(regionPath);
		}
		foreach (var tableEntry in table)
		{
			var sourcePacksDirectory = SavegameController.GetSavegameRegionPath(savegameDirectory, tableEntry.Key.region) + "_old";
			var destinationPacksDirectory = SavegameController.GetSavegameRegionPath(savegameDirectory, tableEntry.Value.region);
			var sourcePath = sourcePacksDirectory + SavegameController.GetSavegameLevelPath(tableEntry.Key.level);
			var destinationPath = destinationPacksDirectory + SavegameController.GetSavegameLevelPath(tableEntry.Value.level);
			Directory.Move(sourcePath, destinationPath);
		}
		for (int p = 0; p < STANDARD_NUMBER_OF_LEVEL_PACKS; p++)
		{
			var sourcePacksDirectory = SavegameController.GetSavegameRegionPath(savegameDirectory, p) + "_old";
			DirectoryInfo directory = new DirectoryInfo(sourcePacksDirectory);
			if (directory.Exists)
				directory.Delete(true);
		}
	}

	/// <summary>
	/// The new array is indexed with GetGlobalLevelIndex and the old one with
	/// GetGlobalLevelIndex_v2. For example, old (0,3) at index 3 lands at new index 7 in region 0.
	/// </summary>
	private static void _MatchLevelProfiles_v2(LevelProfile[] levelProfile, LevelProfile[] oldLevelProfile, Dictionary<RegionAndLevel, RegionAndLevel> table)
	{
		foreach (var tableEntry in table)
		{
			levelProfile[GetGlobalLevelIndex(tableEntry.Value.region, tableEntry.Value.level)] = oldLevelProfile[GetGlobalLevelIndex_v2(tableEntry.Key.region, tableEntry.Key.level)];
		}
		for (int g = 0; g < levelProfile.Length; g++)
		{
			if (levelProfile[g] == null)
			{
				levelProfile[g] = new LevelProfile();
			}
		}
	}

	/// <summary>
	/// Maps each old (region, level) to its new position, with six old levels per region for four
	/// regions. New level indices reach 7, and each region keeps level 0 in place.
	/// </summary>
	private static Dictionary<RegionAndLevel, RegionAndLevel> _Create_v2_LevelMatchTable()
	{
		Dictionary<RegionAndLevel, RegionAndLevel> levelMatchTable = new Dictionary<RegionAndLevel, RegionAndLevel>();
		levelMatchTable.Add(new RegionAndLevel(0, 0), new RegionAndLevel(0, 0));
		levelMatchTable.Add(new RegionAndLevel(0, 1), new RegionAndLevel(0, 2));
		levelMatchTable.Add(new RegionAndLevel(0, 2), new RegionAndLevel(0, 1));
		levelMatchTable.Add(new RegionAndLevel(0, 3), new RegionAndLevel(0, 7));
		levelMatchTable.Add(new RegionAndLevel(0, 4), new RegionAndLevel(0, 6));
		levelMatchTable.Add(new RegionAndLevel(0, 5), new RegionAndLevel(0, 4));
		
		levelMatchTable.Add(new RegionAndLevel(1, 0), new RegionAndLevel(1, 0));
		levelMatchTable.Add(new RegionAndLevel(1, 1), new RegionAndLevel(1, 1));
		levelMatchTable.Add(new RegionAndLevel(1, 2), new RegionAndLevel(1, 5));
		levelMatchTable.Add(new RegionAndLevel(1, 3), new RegionAndLevel(1, 3));
		levelMatchTable.Add(new RegionAndLevel(1, 4), new RegionAndLevel(1, 6));
		levelMatchTable.Add(new RegionAndLevel(1, 5), new RegionAndLevel(1, 7));
		
		levelMatchTable.Add(new RegionAndLevel(2, 0), new RegionAndLevel(2, 0));
		levelMatchTable.Add(new RegionAndLevel(2, 1), new RegionAndLevel(2, 1));
		levelMatchTable.Add(new RegionAndLevel(2, 2), new RegionAndLevel(2, 3));
		levelMatchTable.Add(new RegionAndLevel(2, 3), new RegionAndLevel(2, 4));
		levelMatchTable.Add(new RegionAndLevel(2, 4), new RegionAndLevel(2, 6));
		levelMatchTable.Add(new RegionAndLevel(2, 5), new RegionAndLevel(2, 7));
		
		levelMatchTable.Add(new RegionAndLevel(3, 0), new RegionAndLevel(3, 0));
		levelMatchTable.Add(new RegionAndLevel(3, 1), new RegionAndLevel(3, 2));
		levelMatchTable.Add(new RegionAndLevel(3, 2), new RegionAndLevel(3, 4));
		levelMatchTable.Add(new RegionAndLevel(3, 3), new RegionAndLevel(3, 5));
		levelMatchTable.Add(new RegionAndLevel(3, 4), new RegionAndLevel(3, 6));
		levelMatchTable.Add(new RegionAndLevel(3, 5), new RegionAndLevel(3, 7));
		return levelMatchTable;
	}

	/// <summary>
	/// Copies badge flags from PlayerPrefs keys such as Region0Level2_ followed by the badge name,
	/// where a nonzero value means earned. It also copies the cheated-badge count and the
	/// message-shown flags into the profile. The PlayerPrefs keys themselves are left in place.
	/// </summary>
	void MoveBadgesIntoProfile(PersistentProfile persistentProfile)
	{
		var badges = Enum.GetValues(typeof(BadgeManager.Badge));
		for (int region = 0; region < RegionLoader.NUMBER_OF_REGIONS; region++)
		{
			for (int level = 0; level < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; level++)
			{
				foreach (var badgeObject in badges)
				{
					var badge = (BadgeManager.Badge)badgeObject;
					string keyname = "Region" + region + "Level" + level + "_" + badge.ToString();
					bool isBadgeAccomplished = PlayerPrefs.GetInt(keyname, 0) != 0;
					int globalLevel = GetGlobalLevelIndex(region, level);
					persistentProfile.levelProfiles[globalLevel].badges[(int)badge] = isBadgeAccomplished;
				}
			}
		}
		persistentProfile.cheatedBadges = PlayerPrefs.HasKey("cbs") ? PlayerPrefs.GetInt("cbs") : 0;
		persistentProfile.hasShownAllBadgesAccomplishedMessage = PlayerPrefs.GetInt("AllBadgesAccomplishedMessageShown", 0) != 0;
		for (int rank = 0; rank < BadgeManager.Instance.GetRankCount(); rank++)
		{
			// Ranks are 0-based here but 1-based in the keys. Rank 0 reads
			// ReachedRankMessageShown1.
			bool value = PlayerPrefs.GetInt("ReachedRankMessageShown" + (rank + 1), 0) != 0;
			persistentProfile.hasShownRankAccomplishedMessage[rank] = value;
		}

		persistentProfile.saveGameVersion = 4;
	}

    /// <summary>
    /// Deletes the main profile file and, when enabled, the copy under the additional data path.
    /// The in-memory profile is not touched.
    /// </summary>
    public static void DeletePersistentProfile()
	{
		string path = GetPersistentProfilePath(SavegameController.GetPersistentDataPath());
		File.Delete(path);
		
		if (SavegameController.WriteAdditionalSavegame())
		{
			File.Delete (GetPersistentProfilePath(SavegameController.GetAdditionalFreeVersionDataPath()));
		}
    }

	/// <summary>
	/// Copies recursively. Existing target files are not overwritten: CopyTo throws, the exception
	/// is logged, and the rest of that directory level is skipped.
	/// </summary>
	static void CopyDirectory(string source, string destination)
	{
		var diSource = new DirectoryInfo(source);
		
		if (!diSource.Exists)
		{
			Debug.LogError ("Source directory does not exist or could not be found: " + source);
			return;
		}

		try
		{
			if (!Directory.Exists(destination))
			{
				Directory.CreateDirectory(destination);
			}
			var files= diSource.GetFiles();
			foreach (var fi in files) {
				var targetFileName = Path.Combine(destination, fi.Name);
				fi.CopyTo(targetFileName, false);
			}
			
			DirectoryInfo[] dis= diSource.GetDirectories();
			foreach (var di in dis)
			{
				var newDestination = Path.Combine (destination, di.Name);
				CopyDirectory (di.FullName, newDestination);
			}
		}
		catch (Exception e)
		{
			Debug.LogError (e);
		}
	}

	/// <summary>
	/// The badge enum value is used directly as an index into the per-level badges array.
	/// </summary>
	public void SetIsBadgeAccomplished(int region, int level, BadgeManager.Badge badge, bool isAccomplished)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		_persistentProfile.levelProfiles[globalLevel].badges[(int)badge] = isAccomplished;
	}
	
	public bool IsBadgeAccomplished(int region, int level, BadgeManager.Badge badge)
	{
		int globalLevel = GetGlobalLevelIndex(region, level);
		return _persistentProfile.levelProfiles[globalLevel].badges[(int)badge];
	}
	
	public bool HasShownRankAccomplishedMessage(int index)
	{
		return _persistentProfile.hasShownRankAccomplishedMessage[index];
	}
	
	public void SetHasShownRankAccomplishedMessage(int index, bool hasShown)
	{
		_persistentProfile.hasShownRankAccomplishedMessage[index] = hasShown;
	}

	/// <summary>
	/// Used as a dictionary key in the upgrade table. The default struct equality compares both
	/// fields, so equal pairs match.
	/// </summary>
	public struct RegionAndLevel
	{
		public int region;
		public int level;
		public RegionAndLevel(int region, int level)
		{
			this.region = region;
			this.level = level;
		}
	}
}
