using UnityEngine;

public class AnimationCurvesManager : SingletonMonoBehaviour<AnimationCurvesManager>
{
	// scale factor of a highlighted tutorial button: pulses 1 -> 1.2 -> 1 each second
	public AnimationCurve tutorialHighLightButton = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.2f), new Keyframe(1f, 1f));
}
