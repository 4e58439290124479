using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// Bridge savegames: "<path>.bridge" holds one line "type x1 y1 x2 y2" per link; "<path>.png" its screenshot.
public class SavegameController : SingletonMonoBehaviour<SavegameController>
{
	public const int NUMBER_OF_SAVEGAMES = 4;
	private const int AUTOSAVE = -1;

	// the free version mirrors its data where the full version can import it
	public static bool WriteAdditionalSavegame()
	{
		return Application.platform == RuntimePlatform.Android && TordeRelApplication.Instance.isDemoVersion;
	}

	public static string GetPersistentDataPath()
	{
		return Application.persistentDataPath;
	}

	public static string GetAdditionalFreeVersionDataPath()
	{
		return Path.Combine(Application.persistentDataPath, "FreeVersion");
	}

	public static string GetSavegameRegionPath(string baseDirectory, int region)
	{
		return baseDirectory + "/Region" + region;
	}

	public static string GetSavegameLevelPath(int level)
	{
		return "/Level" + level;
	}

	public void CreateSavegameDirectoryStructure()
	{
		for (int r = 0; r < RegionLoader.NUMBER_OF_REGIONS; r++)
		{
			for (int l = 0; l < LevelLoader.NUMBER_OF_LEVELS_PER_PACK; l++)
			{
				Directory.CreateDirectory(GetSavegameRegionPath(GetPersistentDataPath(), r) + GetSavegameLevelPath(l));
			}
		}
	}

	public string GetAutosavePath(string baseDirectory, int region, int level)
	{
		return GetSavegameRegionPath(baseDirectory, region) + GetSavegameLevelPath(level) + "/Autosave";
	}

	public string GetSavegamePath(string baseDirectory, int region, int level, int savegame)
	{
		return GetSavegameRegionPath(baseDirectory, region) + GetSavegameLevelPath(level) + "/Savegame" + savegame;
	}

	public bool HasAutosave(int region, int level)
	{
		return _Has(region, level, AUTOSAVE);
	}

	public void CreateAutosave(int region, int level)
	{
		_Create(region, level, AUTOSAVE);
	}

	public void LoadAutosave(int region, int level)
	{
		_Load(region, level, AUTOSAVE);
	}

	public bool HasSavegame(int region, int level, int savegame)
	{
		return _Has(region, level, savegame);
	}

	public void CreateSavegame(int region, int level, int savegame)
	{
		_Create(region, level, savegame);
	}

	public void LoadSavegame(int region, int level, int savegame)
	{
		_Load(region, level, savegame);
	}

	private string _GetBridgePath(string baseDirectory, int region, int level, int savegame)
	{
		string path = savegame == AUTOSAVE ? GetAutosavePath(baseDirectory, region, level) : GetSavegamePath(baseDirectory, region, level, savegame);
		return path + ".bridge";
	}

	private bool _Has(int region, int level, int savegame)
	{
		return File.Exists(_GetBridgePath(GetPersistentDataPath(), region, level, savegame));
	}

	private void _Create(int region, int level, int savegame)
	{
		var lines = new List<string>();
		foreach (BridgeLinkSaveData link in BridgeController.Instance.GetCurrentBridgeLinks())
		{
			lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}", link.type, link.posFrom.x, link.posFrom.y, link.posTo.x, link.posTo.y));
		}
		_Write(_GetBridgePath(GetPersistentDataPath(), region, level, savegame), lines);
		if (WriteAdditionalSavegame())
		{
			_Write(_GetBridgePath(GetAdditionalFreeVersionDataPath(), region, level, savegame), lines);
		}
	}

	private void _Write(string path, List<string> lines)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines);
		Debug.Log("Saved bridge (" + lines.Count + " links): " + path);
	}

	private void _Load(int region, int level, int savegame)
	{
		string path = _GetBridgePath(GetPersistentDataPath(), region, level, savegame);
		string[] lines = File.ReadAllLines(path);
		BridgeController bridgeController = BridgeController.Instance;
		bridgeController.ResetBridge();
		foreach (string line in lines)
		{
			string[] v = line.Split(' ');
			BridgeLinkType type = (BridgeLinkType)Enum.Parse(typeof(BridgeLinkType), v[0]);
			bridgeController.LoadLink(type, new Vector2(_ParseFloat(v[1]), _ParseFloat(v[2])), new Vector2(_ParseFloat(v[3]), _ParseFloat(v[4])));
		}
		Debug.Log("Loaded bridge (" + lines.Length + " links): " + path);
	}

	private static float _ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
