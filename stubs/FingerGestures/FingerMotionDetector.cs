// Stand-in for FingerGestures' FingerMotionDetector: reports its finger (the mouse) moving while down.
using UnityEngine;

namespace OldFingerGestures
{
	public class FingerMotionDetector : MonoBehaviour
	{
		public delegate void FingerMotionEventHandler(FingerMotionDetector source);

		public event FingerMotionEventHandler OnMove;

		public FingerGestures.Finger Finger { get; set; }

		Vector2 _lastPosition;

		void Update()
		{
			Vector2 position = Input.mousePosition;
			if (Finger != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && position != _lastPosition)
				OnMove?.Invoke(this);
			_lastPosition = position;
		}
	}
}
