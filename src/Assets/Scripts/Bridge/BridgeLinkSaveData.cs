using UnityEngine;

public class BridgeLinkSaveData
{
	public BridgeLinkType type;
	public Vector2 posFrom;
	public Vector2 posTo;
}
