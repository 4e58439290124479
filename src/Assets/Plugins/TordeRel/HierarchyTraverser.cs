using System;
using System.Collections.Generic;
using UnityEngine;

public static class HierarchyTraverser
{
	// Visits root and all its descendants, inactive ones too.
	public static void Traverse(GameObject root, Action<GameObject> visitor)
	{
		List<GameObject> objects = new List<GameObject>();
		_Collect(root.transform, objects);
		foreach (GameObject o in objects)
		{
			visitor(o);
		}
	}

	static void _Collect(Transform t, List<GameObject> objects)
	{
		objects.Add(t.gameObject);
		foreach (Transform child in t)
		{
			_Collect(child, objects);
		}
	}
}
