using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localizer : SingletonMonoBehaviour<Localizer>
{
	const string LANGUAGE = "English";

	static Dictionary<string, string> _texts;

	public string currentLanguage
	{
		get { return LANGUAGE; }
	}

	public static string Text(string key)
	{
		if (_texts == null)
		{
			_Load();
		}
		string text;
		if (_texts.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogWarning("Localizer: no text for '" + key + "'");
		return key;
	}

	// Lines "KEY=text", "\n" for a line break.
	static void _Load()
	{
		_texts = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", LANGUAGE + ".txt")))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				_texts[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
			}
		}
	}
}
