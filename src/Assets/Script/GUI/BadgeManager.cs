/*
 * Tracks which of five badges the player has earned for each region and level, and stores those
 * flags in PlayerProfile. It also gives the badge menu the per-level badge limits. Start first
 * copies limit values from the LevelController under each levelControllers entry into private
 * arrays indexed by GetOneDimensionalIndex, then subscribes to the unlock-code event. SaveBadge
 * reads region and level digits from a level id, logs a telemetry event the first time a badge is
 * earned, and sets the profile flag. The overall total also adds PlayerProfile.cheatedBadges, and
 * that total picks the current rank from badgesRequiredForRegion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using Bridge.Plugins.Telemetry;


public class BadgeManager : SingletonMonoBehaviour<BadgeManager> {
	[HideInInspector]
	public const int badgeCount = 5 * 8 * 4;
	
	/// <summary>
	/// Values run without gaps from 0 to MATERIAL, so the counting loops cast
	/// 0..GetBadgeCountPerLevel()-1 straight to Badge; a member added after MATERIAL must stay the
	/// highest value or it will not be counted.
	/// </summary>
	public enum Badge {
		CARPROOF = 0,
		TRUCKPROOF,
		MONEYSAVER,
		SAFETY,
		MATERIAL
	}
	
	[Serializable]
	public struct BadgeData {
		public Badge badge;
		public bool accomplished;
	}
	
	/// <summary>
	/// Derived from the last enum value, so it gives 5 while MATERIAL is the highest member.
	/// </summary>
	public int GetBadgeCountPerLevel() {
		return (int)Badge.MATERIAL + 1;
	}
	/// <summary>
	/// Slot i must hold the level whose GetOneDimensionalIndex is i, because
	/// _UpdateBadgeDescriptions writes that level's limits to index i; a null slot leaves 0 and
	/// false in the limit arrays.
	/// </summary>
	public Transform[] levelControllers = new Transform[32];
	
	/// <summary>
	/// Badge thresholds per rank, scanned in index order by GetCurrentRankIndex; entry k is also
	/// the requirement for region k+1.
	/// </summary>
	public int[] badgesRequiredForRegion = new int[4];
	
	public int GetRankCount() {
		return badgesRequiredForRegion.Length;
	}
	
	/// <summary>
	/// Per-level limit tables, indexed by GetOneDimensionalIndex and filled only in Start.
	/// </summary>
	private int[] moneyBadgeMaxMoney = new int[32];
	
	private float[] safetyBadgeMaxForce = new float[32];
	private int[] safetyBadgeMaxMoney = new int[32];
	
	private int[] materialBadgeMaxMoney = new int[32];
	private int[] materialBadgeMaxElements = new int[32];
	private bool[] materialBadgeCanUseWood = new bool[32];
	private bool[] materialBadgeCanUseSteel = new bool[32];
	private bool[] materialBadgeCanUseConcrete = new bool[32];
	private bool[] materialBadgeCanUseCable = new bool[32];
	
	private void Start() {
		_UpdateBadgeDescriptions();
		TordeRel.UnlockCode.ServiceCodeHandler.AllLevelsUpToGivenLevelUnlocked += ServiceCodeHandler_AllLevelsUpToGivenLevelUnlocked;
	}
	
	/// <summary>
	/// Runs when an unlock code opens levels up to a package. It adds to cheatedBadges so the total
	/// reaches the requirement of region package-1. For example, a requirement of 20 with 12
	/// counted badges adds 8; if the count already meets it, Mathf.Max keeps the addition at 0. The
	/// count already includes earlier cheated badges, so repeated unlocks do not stack.
	/// </summary>
	private void ServiceCodeHandler_AllLevelsUpToGivenLevelUnlocked (int package, int level) {
		int numBadgesForNeedingToUnlockRegion = GetBadgesRequiredForRegion(package - 1);
		int badgesAccomplished = GetAllAccomplishedBadgeCount ();
		PlayerProfile.Instance.cheatedBadges += Mathf.Max(0, numBadgesForNeedingToUnlockRegion - badgesAccomplished);
	}
	
	/// <summary>
	/// Logs only while the badge is not yet accomplished, so SaveBadge must call this before
	/// setting the flag for the event to fire once per badge.
	/// </summary>
	private void _SendFlurryEventForSavingBadge(Badge badge, string id, int region, int level) {
		if (false == PlayerProfile.Instance.IsBadgeAccomplished(region, level, badge)) {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			// Uses the first 13 characters of the id, the length of a name such as Region2Level5.
			parameters.Add("level", id.Substring(0, 13));
			if (badge == Badge.CARPROOF) {
				Flurry.LogEvent("Badge CarProof", parameters, false);
			} else if (badge == Badge.TRUCKPROOF) {
				Flurry.LogEvent("Badge TruckProof", parameters, false);
			} else if (badge == Badge.MONEYSAVER) {
				Flurry.LogEvent("Badge MoneySaver", parameters, false);
			} else if (badge == Badge.SAFETY) {
				Flurry.LogEvent("Badge Safety", parameters, false);
			} else if (badge == Badge.MATERIAL) {
				Flurry.LogEvent("Badge Material", parameters, false);
			}
		}
	}
	
	/// <summary>
	/// Reads the single character after "LEVEL" and the one after "REGION" as level and region,
	/// ignoring case. For example, "Region2Level5_SAFETY" becomes "REGION2LEVEL5_SAFETY"; "LEVEL"
	/// is at 7, so 7+5=12 gives '5', and "REGION" is at 0, so 6 gives '2'.
	/// </summary>
	public void SaveBadge(Badge badge, string id) {
		int region = 0;
		int level = 0;
		
		string idU = id.ToUpperInvariant ();
		int levelIndexL = idU.IndexOf("LEVEL");
		int levelIndexR = idU.IndexOf("REGION");
		if (levelIndexL < 0 || levelIndexR < 0) {
			Debug.LogError("_UpdateBadge: Invalid id: " + id);
			return;
		}
		levelIndexL += 5;
		levelIndexR += 6;
		// Protects the one-character Substring calls when a keyword ends the id.
		if (levelIndexL >= idU.Length || levelIndexR >= idU.Length) {
			Debug.LogError("_UpdateBadge: Invalid id: " + id);
			return;
		}
		string levelNumber = idU.Substring(levelIndexL, 1);
		string regionNumber = idU.Substring(levelIndexR, 1);
		
		// A non-digit fails TryParse and leaves that index at 0 instead of rejecting the id.
		int parsedInt = 0;
		if (int.TryParse (levelNumber, out parsedInt)) {
			level = parsedInt;
		}
		if (int.TryParse (regionNumber, out parsedInt)) {
			region = parsedInt;
		}
		
		_SendFlurryEventForSavingBadge(badge, id, region, level);
		
		PlayerProfile.Instance.SetIsBadgeAccomplished(region, level, badge, true);
	}
	
	/// <summary>
	/// Joins a level name and the badge's enum name with an underscore, e.g. Region2Level5_SAFETY,
	/// a shape SaveBadge can parse.
	/// </summary>
	public static string GetBadgeId(string level, Badge badge) {
		return level + "_" + badge.ToString();
	}
	private void OnGUI() {
	}
	
	/// <summary>
	/// Counts set flags over every region, level and badge, then adds cheatedBadges, so the result
	/// can be higher than the number of flags actually set.
	/// </summary>
	public int GetAllAccomplishedBadgeCount() {
		int accomplishedBadgeCount = 0;
		PlayerProfile playerProfile = PlayerProfile.Instance;
		for (int region = 0; region < RegionLoader.NUMBER_OF_REGIONS; ++region) {
			for (int level = 0; level < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; ++level) {
				for (int b = 0; b < GetBadgeCountPerLevel(); ++b) {
					if(playerProfile.IsBadgeAccomplished(region, level, (Badge)b)){
						++accomplishedBadgeCount;	
					}
				}
			}
		}
		return accomplishedBadgeCount + PlayerProfile.Instance.cheatedBadges;
	}
	
	public bool AllBadgesAccomplished () {
		int accomplishedBadgeCount = GetAllAccomplishedBadgeCount();
		return (accomplishedBadgeCount >= badgeCount);
	}
	
	/// <summary>
	/// Counts one region's flags only and, unlike GetAllAccomplishedBadgeCount, does not add
	/// cheatedBadges.
	/// </summary>
	public int GetAccomplishedBadgeCount(int region) {
		int accomplishedBadgeCount = 0;
		PlayerProfile playerProfile = PlayerProfile.Instance;
		for (int level = 0; level < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; ++level) {
			for (int b = 0; b < GetBadgeCountPerLevel(); ++b) {
				if(playerProfile.IsBadgeAccomplished(region, level, (Badge)b)){
					++accomplishedBadgeCount;	
				}
			}
		}
		return accomplishedBadgeCount;
	}
	
	public int GetBadgeCountPerRegion () {
		return LevelLoader.NUMBER_OF_LEVELS_PER_PACK * GetBadgeCountPerLevel();
	}
	
	/// <summary>
	/// Sets every flag but leaves cheatedBadges as it is, so the overall total becomes all flags
	/// plus any cheated badges.
	/// </summary>
	public void AccomplishAllBadges () {
		PlayerProfile playerProfile = PlayerProfile.Instance;
		for (int region = 0; region < RegionLoader.NUMBER_OF_REGIONS; ++region) {
			for (int level = 0; level < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; ++level) {
				for (int b = 0; b < GetBadgeCountPerLevel(); ++b) {
					playerProfile.SetIsBadgeAccomplished(region, level, (Badge)b, true);
				}
			}
		}
	}
	
	public static bool IsRankAccomplishedMessageShown(int rankIndex) {
		return PlayerProfile.Instance.HasShownRankAccomplishedMessage(rankIndex);
	}
	
	public static void SetIsRankAccomplishedMessageShown(int rankIndex, bool value) {
		PlayerProfile.Instance.SetHasShownRankAccomplishedMessage(rankIndex, value);
	}
	
	/// <summary>
	/// Clears the shown flag for every rank index from 0 to GetRankCount()-1, plus the all-badges
	/// flag, so these messages can appear again.
	/// </summary>
	private void _ResetAllBadgesAccomplishedMessageShown() {
		for(int rankIndex = 0; rankIndex < GetRankCount(); rankIndex++) {
			SetIsRankAccomplishedMessageShown(rankIndex,false);
		}
		PlayerProfile.Instance.hasShownAllBadgesAccomplishedMessage = false;
	}
	
	/// <summary>
	/// Clears every flag and sets cheatedBadges to 0, which brings the overall total back to 0.
	/// </summary>
	private void _ResetBadges () {
		System.Array Badges = Enum.GetValues(typeof(Badge));
		PlayerProfile playerProfile = PlayerProfile.Instance;
		for (int region = 0; region < RegionLoader.NUMBER_OF_REGIONS; ++region) {
			for (int level = 0; level < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; ++level) {
				foreach (object o in Badges) {
					Badge badge = (Badge)o;
					playerProfile.SetIsBadgeAccomplished (region, level, badge, false);
				}
			}
		}
		PlayerProfile.Instance.cheatedBadges = 0;
	}
	
	public void ResetBadges () {
		_ResetAllBadgesAccomplishedMessageShown ();
		_ResetBadges ();
	}
	
	public int GetAccomplishedBadgeCountForLevel(int region, int level) {
		int count = 0;
		PlayerProfile playerProfile = PlayerProfile.Instance;
		for (int badgeIndex = 0;badgeIndex < GetBadgeCountPerLevel(); ++ badgeIndex) {
			if(playerProfile.IsBadgeAccomplished(region, level, (Badge)badgeIndex)){
				++count;	
			}
		}
		return count;
	}
	
	
	public bool IsBadgeAccomplished(int region, int level, Badge badge) {
		return PlayerProfile.Instance.IsBadgeAccomplished(region, level, badge);
	}
	
	public int GetMoneyBadgeMaxMoney(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return moneyBadgeMaxMoney[oDLevelIndex];
	}
	
	public float GetSafetyBadgeMaxForce(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return safetyBadgeMaxForce[oDLevelIndex];	
	}
	
	public int GetSafetyBadgeMaxMoney(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return safetyBadgeMaxMoney[oDLevelIndex];	
	}
	
	public int GetMaterialBadgeMaxMoney(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeMaxMoney[oDLevelIndex];
	}
	
	public int GetMaterialBadgeMaxElements(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeMaxElements[oDLevelIndex];
	}
	
	public bool GetMaterialBadgeCanUseWood(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeCanUseWood[oDLevelIndex];
	}
	
	public bool GetMaterialBadgeCanUseSteel(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeCanUseSteel[oDLevelIndex];
	}
	
	public bool GetMaterialBadgeCanUseConcrete(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeCanUseConcrete[oDLevelIndex];
	}
	
	public bool GetMaterialBadgeCanUseCable(int region, int level) {
		int oDLevelIndex = GetOneDimensionalIndex(region,level);
		return materialBadgeCanUseCable[oDLevelIndex];
	}
	
	/// <summary>
	/// Turns region and level into one index for the limit arrays and levelControllers: with N
	/// levels per pack, region 1 level 2 maps to N+2.
	/// </summary>
	public int GetOneDimensionalIndex(int region, int level) {
		return level + region * LevelLoader.NUMBER_OF_LEVELS_PER_PACK;
	}
	
	/// <summary>
	/// Region 0 needs no badges. Region r needs badgesRequiredForRegion[r-1], and regions past the
	/// end reuse the last entry. With 4 entries, region 2 reads index 1 and region 7 reads index 3.
	/// </summary>
	public int GetBadgesRequiredForRegion(int regionIndex) {
		if (regionIndex <= 0) {
			return 0;
		}
		int rankCount = GetRankCount();
		int rankIndex = regionIndex -1;
		if (rankIndex >= rankCount) {
			return badgesRequiredForRegion[rankCount - 1];
		}
		return badgesRequiredForRegion[rankIndex];
	}
	
	/// <summary>
	/// Returns the first rank whose threshold the total has not reached, or the array length once
	/// all are met. For example, thresholds {10, 25, 45, 70} with a total of 30 give 2. The scan
	/// stops at the first unmet threshold, so the entries must go up in order.
	/// </summary>
	public int GetCurrentRankIndex() {
		int totalAccomplishedBadgeCount = GetAllAccomplishedBadgeCount();
		int i = 0;
		for (; i < badgesRequiredForRegion.Length; i++) {
			if (totalAccomplishedBadgeCount < badgesRequiredForRegion[i]) {
				return i;
			}
		}
		return i;
	}
	/// <summary>
	/// Reads the localized key LC_Rank followed by the index; GetCurrentRankIndex can return the
	/// array length, so that one extra index is requested too.
	/// </summary>
	public string GetRankFromIndex(int index) {
		if (index < 0) {
			return string.Empty;
		}
		return Localizer.Text ( string.Format("LC_Rank{0}", index));
	}
	public string GetCurrentRank () {
		int rankIndex = GetCurrentRankIndex ();
		return GetRankFromIndex (rankIndex);
	}
	
	/// <summary>
	/// Runs once from Start, so the limit getters return 0 or false before then. The material
	/// option chooses which limits apply, and a 0 for money or elements marks that limit as unused,
	/// which BadgeText shows as empty text.
	/// </summary>
	private void _UpdateBadgeDescriptions() {
		for (int i = 0; i < levelControllers.Length; i++) {
			if (levelControllers[i] != null) {
				// Each levelControllers entry needs a child named LevelController that carries the
				// LevelController component.
				LevelController levelController = levelControllers[i].FindChild("LevelController").GetComponent<LevelController>();
				moneyBadgeMaxMoney[i] = levelController.MoneyTotalAvailable;
				
				safetyBadgeMaxForce[i] = levelController.maxForceForSavetyBadge;
				safetyBadgeMaxMoney[i] = levelController.maxMoneyForSavetyBadge;
				
				if (levelController.materialBadgeOptions == LevelController.MaterialBadgeOptions.ONLY_MONEY) {
					materialBadgeMaxMoney[i] = levelController.maxMoneyForMaterialBadge;
					materialBadgeMaxElements[i] = 0;
				} else if (levelController.materialBadgeOptions == LevelController.MaterialBadgeOptions.USE_ELEMENTS) {
					materialBadgeMaxMoney[i] = 0;
					materialBadgeMaxElements[i] = levelController.maxElementsForMaterialBadge;
				} else if (levelController.materialBadgeOptions == LevelController.MaterialBadgeOptions.USE_BOTH) {
					materialBadgeMaxMoney[i] = levelController.maxMoneyForMaterialBadge;
					materialBadgeMaxElements[i] = levelController.maxElementsForMaterialBadge;
				} else if (levelController.materialBadgeOptions == LevelController.MaterialBadgeOptions.USE_NONE) {
					materialBadgeMaxMoney[i] = 0;
					materialBadgeMaxElements[i] = 0;
				}

				materialBadgeCanUseWood[i] = levelController.canUseWoodForMaterialBadge;
				materialBadgeCanUseSteel[i] = levelController.canUseSteelForMaterialBadge;
				materialBadgeCanUseConcrete[i] = levelController.canUseConcreteForMaterialBadge;
				materialBadgeCanUseCable[i] = levelController.canUseCableForMaterialBadge;
			}
		}
	}
}
