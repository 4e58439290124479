using UnityEngine;

public class BadgeIconIdentifier : MonoBehaviour
{
	public BadgeManager.Badge badge;
	public string activeSpriteID;
	public string deactiveSpriteID;
}
