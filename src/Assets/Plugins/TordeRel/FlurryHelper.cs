using System.Collections.Generic;

public static class FlurryHelper
{
	public static void LogButtonPressed(string buttonName)
	{
		Flurry.LogEvent("ButtonPressed", new Dictionary<string, string> { { "button", buttonName } });
	}
}
