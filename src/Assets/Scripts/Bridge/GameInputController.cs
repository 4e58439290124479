using UnityEngine;

/**
 *  Turns screen input into building on the plane's 1-unit grid, link removal and camera zoom/pan.
 */
public class GameInputController : MonoBehaviour
{
	public Vector2 lastBuildPos;

	private const int MAX_LINK_LENGTH = 4;
	private const float MIN_ZOOM = 2f;
	private const float MAX_ZOOM = 10f;
	private const float ZOOM_STEP = 1f;
	private const float PINCH_ZOOM_FACTOR = 0.1f;

	private BridgeController _brCtrl;
	private bool _isPlacing;
	// pressed on a joint: the drag that follows places an element (Ingame shows the crosshair at its begin)
	private bool _isPressedOnJoint;
	private Vector2 _startPos;
	private Vector2 _endPos;

	private void Awake()
	{
		_brCtrl = GetComponent<BridgeController>();
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_isPressedOnJoint = PrepareStartBuildingElement(Input.mousePosition);
		}
		else if (!Input.GetMouseButton(0))
		{
			_isPressedOnJoint = false;
		}
	}

	public bool IsCursorPosOnPlaneValid
	{
		get
		{
			return new Rect(0, 0, Screen.width, Screen.height).Contains(Input.mousePosition);
		}
	}

	public static bool IsPlatformWhereFoldoutsHide()
	{
		return false;
	}

	public static bool IsPlatformWithTouchInput()
	{
		return Application.isMobilePlatform;
	}

	private Vector2 _ScreenToPlane(Vector2 screenPosition)
	{
		return Camera.main.ScreenPointToRay(screenPosition).origin;
	}

	private bool _CanEdit()
	{
		return _brCtrl.currentBuildType.HasValue && !_brCtrl.isSimulating && !_brCtrl.isMouseOverGUI;
	}

	public bool IsPlacingElement()
	{
		return _isPlacing || _isPressedOnJoint;
	}

	public bool IsPlacingElementInBuildMode()
	{
		return _isPlacing;
	}

	public bool IsThereAlreadyAJoint()
	{
		return _brCtrl.IsJoint(lastBuildPos);
	}

	public bool PrepareStartBuildingElement(Vector2 screenPosition)
	{
		Vector2 pos = _ScreenToPlane(screenPosition);
		_startPos = new Vector2(Mathf.Round(pos.x), Mathf.Round(pos.y));
		return _CanEdit() && _brCtrl.IsJoint(_startPos);
	}

	public void StartBuildingElement()
	{
		_isPlacing = true;
		_endPos = _startPos;
		_SelectLinksAtStart(true);
	}

	// the grid point nearest to the pointer within a link's reach of the start
	public void UpdateElementEndPoint(Vector2 screenPosition)
	{
		Vector2 pos = _ScreenToPlane(screenPosition);
		float nearest = float.MaxValue;
		for (int x = -MAX_LINK_LENGTH; x <= MAX_LINK_LENGTH; x++)
		{
			for (int y = -MAX_LINK_LENGTH; y <= MAX_LINK_LENGTH; y++)
			{
				Vector2 gridPos = _startPos + new Vector2(x, y);
				float distance = (gridPos - pos).sqrMagnitude;
				if (x * x + y * y <= MAX_LINK_LENGTH * MAX_LINK_LENGTH && distance < nearest)
				{
					nearest = distance;
					_endPos = gridPos;
				}
			}
		}
	}

	public void EndBuildingElement(Vector2 screenPosition)
	{
		_isPressedOnJoint = false;
		if (!_isPlacing)
		{
			return;
		}
		UpdateElementEndPoint(screenPosition);
		if (_endPos != _startPos && _brCtrl.FindLink(_startPos, _endPos) == null)
		{
			_brCtrl.AddLink(_brCtrl.currentBuildType.Value, _startPos, _endPos);
		}
		lastBuildPos = _endPos;
		CancelBuild();
	}

	public void CancelBuild()
	{
		_isPlacing = false;
		_isPressedOnJoint = false;
		_SelectLinksAtStart(false);
	}

	// the links at the point a build starts from are selected while it lasts
	private void _SelectLinksAtStart(bool select)
	{
		foreach (BridgeLink l in _brCtrl.GetLinkList(false))
		{
			if (select && (l.posFrom == _startPos || l.posTo == _startPos))
			{
				l.Select();
			}
			else
			{
				l.Deselect();
			}
		}
	}

	public void RemoveElement(Vector2 screenPosition)
	{
		if (_CanEdit())
		{
			_brCtrl.RemoveLinkNear(_ScreenToPlane(screenPosition));
		}
	}

	public void PinchZoom(float delta)
	{
		_Zoom(-delta * PINCH_ZOOM_FACTOR);
	}

	public void ZoomIn()
	{
		_Zoom(-ZOOM_STEP);
	}

	public void ZoomOut()
	{
		_Zoom(ZOOM_STEP);
	}

	private void _Zoom(float delta)
	{
		Camera cam = Camera.main;
		cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + delta, MIN_ZOOM, MAX_ZOOM);
	}

	// moves the view with the pointer: delta in pixels
	public void PanCamera(Vector2 delta)
	{
		Camera cam = Camera.main;
		cam.transform.position -= (Vector3)(delta * (2f * cam.orthographicSize / Screen.height));
	}
}
