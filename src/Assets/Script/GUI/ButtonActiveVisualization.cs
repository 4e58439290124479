/*
 * Swaps a sprite to a pressed look while a finger is down on its collider, and exposes wasPressed
 * for each press. Its public finger handlers do nothing while the object is inactive in the
 * hierarchy.
 */
using UnityEngine;

public class ButtonActiveVisualization : MonoBehaviour {

	public string buttonActiveID;
	
	[HideInInspector]
	public bool wasPressed = false;
	private bool deactivateWasButtonPressed = false;
	
	private tk2dSprite _sprite;
	private int originalSpriteID;
	
	void Start () {
		_sprite = GetComponent<tk2dSprite>();
		if (_sprite == null) {
			Debug.LogWarning("No tk2dSprite component attached to " + this.name);
		}
		// Kept so that finger up, or a press that misses, can restore the sprite.
		originalSpriteID = _sprite.spriteId;
	}
	
	// LateUpdate is called once per frame, after Update() and animations
	void LateUpdate () {
		if (deactivateWasButtonPressed == true) {
			wasPressed = false;
			deactivateWasButtonPressed = false;
		}
	}
	
	public void OnFingerDown(int fingerIndex, Vector2 fingerPosition) {
		if (this.gameObject.activeInHierarchy == false) {
			return;
		}
		
		// Hit testing needs Ingame's GUI camera; with no Ingame instance, finger down changes
		// nothing.
		if(Ingame.DoesInstanceExist()){
			Ray ray = Ingame.Instance.mouseOverGUICamera.ScreenPointToRay(fingerPosition);
			RaycastHit hit;
		    if (this.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity))
		    {
				_sprite.SetSpriteIdByName(buttonActiveID);
				wasPressed = true;
		    } else {
				_sprite.spriteId = originalSpriteID;
			}
		}
	}
	
	public void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)	{
		if (this.gameObject.activeInHierarchy == false) {
			return;
		}
		
		_sprite.spriteId = originalSpriteID;
		// wasPressed is cleared at the next LateUpdate instead of here, so code that runs later in
		// the same frame still sees the press.
		deactivateWasButtonPressed = true;
	}
}
