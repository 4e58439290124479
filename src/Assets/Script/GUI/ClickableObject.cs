/*
 * Turns taps by finger 0 into messages on its GameObject. A finger down whose ray from the tagged
 * camera hits this object's collider sends OnClickableObjectClicked with the screen position, and
 * the next finger-0 up sends OnClickableObjectUp. The camera is found by tag in Start, and the
 * finger handlers are registered only while the component is enabled.
 */
using UnityEngine;
using OldFingerGestures;

/// <summary>
/// This MonoBehaviour must be used by GameObjects with a Collider Component attached to it
/// </summary>
public class ClickableObject : MonoBehaviour {

	public string cameraTag = "GUICamera";
	
	private Camera _cam;
	/// <summary>
	/// Set only by a hit, so a finger up without an earlier hit sends nothing.
	/// </summary>
	private bool _isClicked = false;
	
	public Camera GetCamera() {
		return _cam;
	}
	
	void Start() {
		GameObject camObj = GameObject.FindGameObjectWithTag(cameraTag);
		if (camObj == null) {
			Debug.LogError("No GameObject with Tag " + cameraTag + " found in the scene.");
		}
		else {
			_cam = camObj.GetComponent<Camera>();
			if (_cam == null) {
				Debug.LogError("The GameObject found is not a Camera");
			}
		}
	}
	
	// Called when first enabled or re-enabled.
	void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
	}
	
	// Called when disabled.
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}
	
	void OnFingerUp(int fingerIndex, Vector2 fingerPosition, float timeHeldDown)
	{
		if (fingerIndex == 0 && _isClicked)
			{
				_isClicked = false;
				
				// SendMessage reaches every component on this GameObject that has a method with
				// this name.
				this.gameObject.SendMessage("OnClickableObjectUp");
			}
	}
	
	public void OnFingerDown(int fingerIndex, Vector2 fingerPosition)
	{
		if (fingerIndex == 0 && !_isClicked)
		{
		// Checked on every press, before any ray is cast.
		if (this.GetComponent<Collider>() == null)
		{
			Debug.LogError("A GameObject using a ClickableObject Component needs a Collider Component attached to it");
			return;
		}
		Ray ray = _cam.ScreenPointToRay(fingerPosition);
		RaycastHit hit;
		    if (this.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity))
		    {
		      this.gameObject.SendMessage("OnClickableObjectClicked", fingerPosition);
		        _isClicked = true;
		    }
		}
	}
}
