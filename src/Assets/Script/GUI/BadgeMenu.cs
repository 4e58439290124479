/*
 * Holds the region and level that the badge menu's icons and texts read. When registerFingerEvents
 * is set, a tap closes the menu: a finger down anywhere arms it and the next finger up destroys
 * the GameObject.
 */
using UnityEngine;
using OldFingerGestures;

public class BadgeMenu : MonoBehaviour {
	
	public bool registerFingerEvents;
	
	[HideInInspector]
	public int region;
	[HideInInspector]
	public int level;
	
	void Start () {
	}
			
	// Called when first enabled or re-enabled.
	void OnEnable() {
		// registerFingerEvents must not change while enabled, so that OnDisable removes the same
		// handlers OnEnable added.
		if (registerFingerEvents) {
			FingerGestures.OnFingerDown += OnFingerDown;
			FingerGestures.OnFingerUp += OnFingerUp;
		}
	}

	// Called when disabled.
	void OnDisable() {
		if (registerFingerEvents) {
			FingerGestures.OnFingerDown -= OnFingerDown;
			FingerGestures.OnFingerUp -= OnFingerUp;
		}
	}

	private bool _isClicked = false;
	
	void OnFingerUp(int fingerIndex, Vector2 fingerPosition, float timeHeldDown)
	{
			if (_isClicked)
				{
				_isClicked = false;
				Destroy(gameObject);
			}
	}
	
		public void OnFingerDown(int fingerIndex, Vector2 fingerPosition)
	{
		if (!_isClicked)
		{
		        _isClicked = true;
		}
	}
	
	/// <summary>
	/// Empty methods with the message names ClickableObject sends.
	/// </summary>
	private void OnClickableObjectClicked (Vector2 fingerPosition) {
	}
	
	private void OnClickableObjectUp () {
	}
}
