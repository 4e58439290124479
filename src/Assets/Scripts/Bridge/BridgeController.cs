using System.Collections.Generic;
using UnityEngine;

/**
 *  Builds the bridge of links, keeps its undo history and runs the simulation with vehicles.
 */
public class BridgeController : SingletonMonoBehaviour<BridgeController>
{
	public float RigidbodyDragStrength = 1f;
	// indexed by (int)BridgeLinkType
	public BridgeLink[] linkPrefabs;
	public int[] pricePerUnit = { 100, 200, 300, 150 };
	public float[] breakForce = { 1000f, 2000f, 3000f, 1500f };
	public GameObject carPrefab;
	public GameObject truckPrefab;
	public GameInputController inputCtrl;

	private const float LINK_THICKNESS = 0.2f;
	private const float REMOVE_DISTANCE = 0.5f;

	private class UndoStep
	{
		public bool added;
		public BridgeLinkSaveData data;
	}

	private List<BridgeLink> _links = new List<BridgeLink>();
	private List<UndoStep> _undo = new List<UndoStep>();
	private List<BridgeLinkSaveData> _storedBridge = new List<BridgeLinkSaveData>();
	private List<GameObject> _vehicles = new List<GameObject>();
	private BridgeLinkType? _storedBuildType;
	private bool _showStress;
	private bool _isFogEnabled = true;
	private bool _truckTookPart;
	private bool _hasPassed;
	private bool _vehiclesPassedEvent;

	public BridgeLinkType? currentBuildType { get; private set; } = BridgeLinkType.Wood;
	public bool isSimulating { get; private set; }
	public bool isSimulationPaused { get; private set; }
	public bool isMouseOverGUI { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		inputCtrl = GetComponent<GameInputController>();
	}

	private void Start()
	{
		int region = RegionLoader.Instance.currentRegion;
		int level = LevelLoader.Instance.currentLevel;
		SavegameController savegameController = SavegameController.Instance;
		if (savegameController.HasAutosave(region, level))
		{
			savegameController.LoadAutosave(region, level);
		}
	}

	private void Update()
	{
		if (!isSimulating || isSimulationPaused || _hasPassed || _vehicles.Count == 0)
		{
			return;
		}
		foreach (GameObject v in _vehicles)
		{
			if (v == null || v.transform.position.x < LevelController.Instance.goalX)
			{
				return;
			}
		}
		_hasPassed = true;
		_vehiclesPassedEvent = true;
		LevelController.Instance.NotifyVehiclesPassed(_truckTookPart ? 2 : 1);
	}

	// the flag is always false in the callers; its meaning isn't known
	public List<BridgeLink> GetLinkList(bool b)
	{
		_links.RemoveAll(l => l == null);
		return _links;
	}

	public int GetTotalLinkCount()
	{
		return GetLinkList(false).Count;
	}

	public List<BridgeLinkSaveData> GetCurrentBridgeLinks()
	{
		List<BridgeLinkSaveData> result = new List<BridgeLinkSaveData>();
		foreach (BridgeLink l in GetLinkList(false))
		{
			result.Add(new BridgeLinkSaveData { type = l.type, posFrom = l.posFrom, posTo = l.posTo });
		}
		return result;
	}

	public int GetMoneySpent()
	{
		int money = 0;
		foreach (BridgeLink l in GetLinkList(false))
		{
			money += _GetPrice(l.type, l.posFrom, l.posTo);
		}
		return money;
	}

	private int _GetPrice(BridgeLinkType type, Vector2 from, Vector2 to)
	{
		return Mathf.RoundToInt(pricePerUnit[(int)type] * Vector2.Distance(from, to));
	}

	public void AddLink(BridgeLinkType type, Vector2 from, Vector2 to)
	{
		LevelController levelController = LevelController.Instance;
		int price = _GetPrice(type, from, to);
		if (!levelController.freeBuildMode && GetMoneySpent() + price > levelController.MoneyTotalAvailable)
		{
			Debug.Log("Not enough money for a " + type + " link costing " + price);
			return;
		}
		BridgeLinkSaveData data = new BridgeLinkSaveData { type = type, posFrom = from, posTo = to };
		_BuildLink(data);
		_undo.Add(new UndoStep { added = true, data = data });
	}

	// a saved link: built whatever the budget, and not an undo step
	public void LoadLink(BridgeLinkType type, Vector2 from, Vector2 to)
	{
		_BuildLink(new BridgeLinkSaveData { type = type, posFrom = from, posTo = to });
	}

	private void _BuildLink(BridgeLinkSaveData data)
	{
		BridgeLink link = Instantiate(linkPrefabs[(int)data.type]);
		link.gameObject.name = "BridgeLink";
		link.type = data.type;
		link.posFrom = data.posFrom;
		link.posTo = data.posTo;
		_PlaceLink(link);
		_links.Add(link);
	}

	// puts a link where it was built (the simulation may have moved or turned it)
	private void _PlaceLink(BridgeLink link)
	{
		Vector2 span = link.posTo - link.posFrom;
		link.transform.position = CoordWorld((link.posFrom + link.posTo) / 2f);
		link.transform.rotation = Quaternion.identity;
		link.transform.localScale = new Vector3(Mathf.Max(Mathf.Abs(span.x), LINK_THICKNESS), Mathf.Max(Mathf.Abs(span.y), LINK_THICKNESS), LINK_THICKNESS);
	}

	private void _RemoveLink(BridgeLink link)
	{
		_links.Remove(link);
		Destroy(link.gameObject);
	}

	private void _RemoveAllLinks()
	{
		foreach (BridgeLink l in GetLinkList(false))
		{
			Destroy(l.gameObject);
		}
		_links.Clear();
	}

	public BridgeLink FindLink(Vector2 a, Vector2 b)
	{
		foreach (BridgeLink l in GetLinkList(false))
		{
			if ((l.posFrom == a && l.posTo == b) || (l.posFrom == b && l.posTo == a))
			{
				return l;
			}
		}
		return null;
	}

	public bool IsAnchor(Vector2 pos)
	{
		foreach (Vector2 a in LevelController.Instance.anchorPoints)
		{
			if (a == pos)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsJoint(Vector2 pos)
	{
		if (IsAnchor(pos))
		{
			return true;
		}
		foreach (BridgeLink l in GetLinkList(false))
		{
			if (l.posFrom == pos || l.posTo == pos)
			{
				return true;
			}
		}
		return false;
	}

	// removes the link nearest to a plane point (double tap), as an undoable step
	public void RemoveLinkNear(Vector2 pos)
	{
		BridgeLink nearest = null;
		float nearestDistance = REMOVE_DISTANCE;
		foreach (BridgeLink l in GetLinkList(false))
		{
			Vector2 span = l.posTo - l.posFrom;
			float t = Mathf.Clamp01(Vector2.Dot(pos - l.posFrom, span) / span.sqrMagnitude);
			float distance = (l.posFrom + span * t - pos).magnitude;
			if (distance <= nearestDistance)
			{
				nearest = l;
				nearestDistance = distance;
			}
		}
		if (nearest != null)
		{
			_undo.Add(new UndoStep { added = false, data = new BridgeLinkSaveData { type = nearest.type, posFrom = nearest.posFrom, posTo = nearest.posTo } });
			_RemoveLink(nearest);
		}
	}

	public bool CanUndoLastConstructionStep()
	{
		// drop steps whose link is gone (e.g. destroyed by Ingame)
		while (_undo.Count > 0 && _undo[_undo.Count - 1].added && FindLink(_undo[_undo.Count - 1].data.posFrom, _undo[_undo.Count - 1].data.posTo) == null)
		{
			_undo.RemoveAt(_undo.Count - 1);
		}
		return _undo.Count > 0;
	}

	public bool UndoLastConstructionStep()
	{
		if (!CanUndoLastConstructionStep())
		{
			return false;
		}
		UndoStep step = _undo[_undo.Count - 1];
		_undo.RemoveAt(_undo.Count - 1);
		if (step.added)
		{
			_RemoveLink(FindLink(step.data.posFrom, step.data.posTo));
		}
		else
		{
			_BuildLink(step.data);
		}
		return true;
	}

	public void ResetBridge()
	{
		_RemoveAllLinks();
		_undo.Clear();
	}

	public void SetCurrentBuildType(BridgeLinkType type)
	{
		currentBuildType = type;
	}

	public void StoreAndClearMaterialSelection()
	{
		if (currentBuildType.HasValue)
		{
			_storedBuildType = currentBuildType;
			currentBuildType = null;
		}
	}

	public void RestoreMaterialSelection()
	{
		if (_storedBuildType.HasValue)
		{
			currentBuildType = _storedBuildType;
			_storedBuildType = null;
		}
	}

	public void StoreBridge()
	{
		_storedBridge = GetCurrentBridgeLinks();
	}

	public void RestoreBridge()
	{
		_RemoveAllLinks();
		foreach (BridgeLinkSaveData data in _storedBridge)
		{
			_BuildLink(data);
		}
	}

	public void EnableSimulation()
	{
		isSimulating = true;
		_hasPassed = false;
		_truckTookPart = false;
		List<BridgeLink> links = GetLinkList(false);
		for (int i = 0; i < links.Count; i++)
		{
			links[i].EnableRigidbody(true, true);
			foreach (Vector2 end in new Vector2[] { links[i].posFrom, links[i].posTo })
			{
				if (IsAnchor(end))
				{
					_AddJoint(links[i], end, null);
				}
				for (int k = 0; k < i; k++)
				{
					if (links[k].posFrom == end || links[k].posTo == end)
					{
						_AddJoint(links[i], end, links[k]);
					}
				}
			}
		}
	}

	// a joint at a plane point, to another link or (other == null) to the world
	private void _AddJoint(BridgeLink link, Vector2 pos, BridgeLink other)
	{
		HingeJoint joint = link.gameObject.AddComponent<HingeJoint>();
		joint.anchor = link.transform.InverseTransformPoint(CoordWorld(pos));
		joint.breakForce = breakForce[(int)link.type];
		if (other != null)
		{
			joint.connectedBody = other.GetComponent<Rigidbody>();
		}
	}

	public void DisableSimulation()
	{
		foreach (GameObject v in _vehicles)
		{
			if (v != null)
			{
				Destroy(v);
			}
		}
		_vehicles.Clear();
		foreach (BridgeLink l in GetLinkList(false))
		{
			foreach (Joint j in l.GetComponents<Joint>())
			{
				Destroy(j);
			}
			l.EnableRigidbody(false, false);
			_PlaceLink(l);
		}
		isSimulating = false;
		isSimulationPaused = false;
	}

	public void SetSimulationPaused(bool paused)
	{
		isSimulationPaused = paused;
		foreach (BridgeLink l in GetLinkList(false))
		{
			_SetKinematic(l.gameObject);
		}
		foreach (GameObject v in _vehicles)
		{
			_SetKinematic(v);
		}
	}

	private void _SetKinematic(GameObject o)
	{
		Rigidbody body = o != null ? o.GetComponent<Rigidbody>() : null;
		if (body != null)
		{
			body.isKinematic = isSimulationPaused;
		}
	}

	public void AddCars()
	{
		_AddVehicle(carPrefab, "Car");
	}

	public void AddTrucks()
	{
		_AddVehicle(truckPrefab, "Truck");
		_truckTookPart = true;
	}

	private void _AddVehicle(GameObject prefab, string vehicleName)
	{
		GameObject vehicle = Instantiate(prefab, CoordWorld(LevelController.Instance.vehicleStart), Quaternion.identity);
		vehicle.name = vehicleName;
		_vehicles.Add(vehicle);
		SetSimulationPaused(false);
	}

	public bool CheckAndResetVehiclesPassedEvent()
	{
		bool hasPassed = _vehiclesPassedEvent;
		_vehiclesPassedEvent = false;
		return hasPassed;
	}

	public bool GetShowStress()
	{
		return _showStress;
	}

	public void SetShowStress(bool show)
	{
		_showStress = show;
	}

	public void CancelBuild()
	{
		inputCtrl.CancelBuild();
	}

	public void SetMouseOverGUI(bool isOverGUI)
	{
		isMouseOverGUI = isOverGUI;
	}

	public Vector3 CoordWorld(Vector2 pos)
	{
		return new Vector3(pos.x, pos.y, 0f);
	}

	public void _SetFogParameters(bool b)
	{
		_isFogEnabled = b;
	}
}
