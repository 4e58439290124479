using UnityEngine;

namespace TordeRel.UnlockCode
{
	public static class ServiceCodeHandler
	{
		public delegate void AllLevelsUpToGivenLevelUnlockedHandler(int package, int level);

		public static event AllLevelsUpToGivenLevelUnlockedHandler AllLevelsUpToGivenLevelUnlocked;

		// A code "UNLOCK-{package}-{level}" (both 1-based) unlocks every level before that level.
		public static bool HandleServiceCode(string code)
		{
			string[] parts = (code ?? "").Split('-');
			int package, level;
			if (parts.Length != 3 || parts[0] != "UNLOCK" || !int.TryParse(parts[1], out package) || !int.TryParse(parts[2], out level) || package < 1 || level < 1)
			{
				Debug.Log("ServiceCodeHandler: unknown code '" + code + "'");
				return false;
			}

			Debug.Log("ServiceCodeHandler: unlocking all levels up to package " + package + " level " + level);
			if (AllLevelsUpToGivenLevelUnlocked != null)
				AllLevelsUpToGivenLevelUnlocked(package, level);
			return true;
		}
	}
}
