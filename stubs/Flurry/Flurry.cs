// Stand-in for the Flurry analytics SDK: logs each event with its parameters; sends nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Flurry
{
	public static void LogEvent(string eventName)
	{
		LogEvent(eventName, null, false);
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		LogEvent(eventName, parameters, false);
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		string text = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Debug.Log("Flurry: event " + eventName + text);
	}
}
