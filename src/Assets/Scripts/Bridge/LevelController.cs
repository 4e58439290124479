using UnityEngine;

/**
 *  A level's budget, layout and badge limits, and the results of the round.
 */
public class LevelController : SingletonMonoBehaviour<LevelController>
{
	public enum MaterialBadgeOptions
	{
		ONLY_MONEY,
		USE_ELEMENTS,
		USE_BOTH,
		USE_NONE
	}

	public int MoneyTotalAvailable = 2000;
	public float maxForceForSavetyBadge = 0.5f;
	public int maxMoneyForSavetyBadge = 1500;
	public MaterialBadgeOptions materialBadgeOptions = MaterialBadgeOptions.ONLY_MONEY;
	public int maxMoneyForMaterialBadge = 1000;
	public int maxElementsForMaterialBadge = 8;
	public bool canUseWoodForMaterialBadge = true;
	public bool canUseSteelForMaterialBadge = true;
	public bool canUseConcreteForMaterialBadge = true;
	public bool canUseCableForMaterialBadge = true;

	public Vector2[] anchorPoints = { new Vector2(-4f, 0f), new Vector2(4f, 0f) };
	public Vector2 vehicleStart = new Vector2(-6f, 0.5f);
	public float goalX = 6f;
	public bool freeBuildMode;

	[HideInInspector]
	public int scoreThisRound;
	[HideInInspector]
	public bool carBadgeAccomplishedBeforeThisRound;
	[HideInInspector]
	public bool truckBadgeAccomplishedBeforeThisRound;
	[HideInInspector]
	public bool moneyBadgeAccomplishedBeforeThisRound;
	[HideInInspector]
	public bool safetyBadgeAccomplishedBeforeThisRound;
	[HideInInspector]
	public bool materialBadgeAccomplishedBeforeThisRound;
	[HideInInspector]
	public bool carBadgeAccomplishedThisRound;
	[HideInInspector]
	public bool truckBadgeAccomplishedThisRound;
	[HideInInspector]
	public bool moneyBadgeAccomplishedThisRound;
	[HideInInspector]
	public bool safetyBadgeAccomplishedThisRound;
	[HideInInspector]
	public bool materialBadgeAccomplishedThisRound;

	public float GetTweakedMaxForceForSavetyBadge()
	{
		return maxForceForSavetyBadge;
	}

	// vehicleId: 1 = cars passed, 2 = a truck took part
	public void NotifyVehiclesPassed(int vehicleId)
	{
		BridgeController bridgeController = BridgeController.Instance;
		PlayerProfile profile = PlayerProfile.Instance;
		int region = RegionLoader.Instance.currentRegion;
		int level = LevelLoader.Instance.currentLevel;
		int moneySpent = bridgeController.GetMoneySpent();
		scoreThisRound = Mathf.Max(0, MoneyTotalAvailable - moneySpent);

		MaterialBadgeOptions o = materialBadgeOptions;
		bool material = (o == MaterialBadgeOptions.USE_ELEMENTS || o == MaterialBadgeOptions.USE_NONE || moneySpent <= maxMoneyForMaterialBadge)
			&& (o == MaterialBadgeOptions.ONLY_MONEY || o == MaterialBadgeOptions.USE_NONE || bridgeController.GetTotalLinkCount() <= maxElementsForMaterialBadge);
		bool[] canUse = { canUseWoodForMaterialBadge, canUseSteelForMaterialBadge, canUseConcreteForMaterialBadge, canUseCableForMaterialBadge };
		foreach (BridgeLinkSaveData link in bridgeController.GetCurrentBridgeLinks())
		{
			material = material && canUse[(int)link.type];
		}
		bool safety = Ingame.Instance.maxSimulateForceOfCurrentLevel <= maxForceForSavetyBadge && moneySpent <= maxMoneyForSavetyBadge;
		// indexed by BadgeManager.Badge; a bridge built in free build mode earns no badge
		bool[] earned = { true, vehicleId == 2, moneySpent <= MoneyTotalAvailable, safety, material };
		bool[] before = new bool[earned.Length];
		for (int b = 0; b < earned.Length; b++)
		{
			BadgeManager.Badge badge = (BadgeManager.Badge)b;
			before[b] = profile.IsBadgeAccomplished(region, level, badge);
			earned[b] = earned[b] && !freeBuildMode;
			if (earned[b])
			{
				BadgeManager.Instance.SaveBadge(badge, BadgeManager.GetBadgeId(CurrentLevel.name, badge));
			}
		}
		carBadgeAccomplishedBeforeThisRound = before[0];
		truckBadgeAccomplishedBeforeThisRound = before[1];
		moneyBadgeAccomplishedBeforeThisRound = before[2];
		safetyBadgeAccomplishedBeforeThisRound = before[3];
		materialBadgeAccomplishedBeforeThisRound = before[4];
		carBadgeAccomplishedThisRound = earned[0] && !before[0];
		truckBadgeAccomplishedThisRound = earned[1] && !before[1];
		moneyBadgeAccomplishedThisRound = earned[2] && !before[2];
		safetyBadgeAccomplishedThisRound = earned[3] && !before[3];
		materialBadgeAccomplishedThisRound = earned[4] && !before[4];

		profile.NotifyCurrentLevelAccomplished(vehicleId, scoreThisRound, freeBuildMode);
	}
}
