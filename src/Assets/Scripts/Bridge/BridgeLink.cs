using UnityEngine;

/**
 *  A built link of the bridge between two plane points.
 */
public class BridgeLink : BridgeConstructionElement
{
	public BridgeLinkType type;
	public Vector2 posFrom;
	public Vector2 posTo;

	protected override void Awake()
	{
		base.Awake();
		_brCtrl = BridgeController.Instance;
	}

	// the current load ratio: the largest joint force relative to its break force
	public float GetBreakFactorColor()
	{
		float factor = 0f;
		foreach (Joint joint in GetComponents<Joint>())
		{
			factor = Mathf.Max(factor, joint.currentForce.magnitude / joint.breakForce);
		}
		return factor;
	}
}
