using UnityEngine;

public static class ReferenceChecker
{
	public static void Check<T>(GameObject owner, T reference) where T : Object
	{
		if (reference == null)
		{
			Debug.LogError(owner.name + ": reference of type " + typeof(T).Name + " is not set");
		}
	}
}
