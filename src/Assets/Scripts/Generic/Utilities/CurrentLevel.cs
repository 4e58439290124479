/*
 * Returns the active scene's name, rewriting names shaped like RegionXLevelY into that exact
 * casing.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.SceneManagement;

public static class CurrentLevel {

	public static string name {
		get {
			string levelName = SceneManager.GetActiveScene().name;
			// Only 13-character names that start with Region, in any case, are rewritten; others
			// come back unchanged. Positions 6 and 12 are copied into the template, so
			// REGION2LEVEL5 becomes Region2Level5.
			if ( levelName.Length != "RegionXLevelY".Length || !levelName.StartsWith( "Region", true, CultureInfo.InvariantCulture ) ) {
				return levelName;
			}
			string newLevelName = "RegionXLevelY";
			char[] chars = newLevelName.ToCharArray();
			chars[6] = levelName[6];
			chars[12] = levelName[12];
			return new string( chars );
		}
	}
}
