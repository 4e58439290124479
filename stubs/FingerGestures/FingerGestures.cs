// Stand-in for FingerGestures (old 2.x API): the mouse's left button is finger 0; two-finger gestures never happen.
using UnityEngine;

namespace OldFingerGestures
{
	public class FingerGestures : MonoBehaviour
	{
		public class Finger
		{
			public readonly int index;

			public Finger(int index)
			{
				this.index = index;
			}
		}

		public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
		public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
		public delegate void TwoFingerDragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
		public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

		public static event FingerDownEventHandler OnFingerDown;
		public static event FingerUpEventHandler OnFingerUp;
		public static event TwoFingerDragMoveEventHandler OnTwoFingerDragMove { add { } remove { } }
		public static event PinchMoveEventHandler OnPinchMove { add { } remove { } }

		static readonly Finger _finger0 = new Finger(0);

		float _downTime;

		public static Finger GetFinger(int index)
		{
			return index == 0 ? _finger0 : null;
		}

		void Update()
		{
			Vector2 position = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				_downTime = Time.time;
				OnFingerDown?.Invoke(0, position);
			}
			if (Input.GetMouseButtonUp(0))
				OnFingerUp?.Invoke(0, position, Time.time - _downTime);
		}
	}
}
