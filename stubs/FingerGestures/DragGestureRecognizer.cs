// Stand-in for FingerGestures' DragGestureRecognizer: a drag of finger 0 (the mouse) once it moved past a few pixels.
using UnityEngine;

namespace OldFingerGestures
{
	public class DragGestureRecognizer : MonoBehaviour
	{
		public delegate void DragGestureEventHandler(DragGestureRecognizer source);

		public event DragGestureEventHandler OnDragBegin;
		public event DragGestureEventHandler OnDragMove;
		public event DragGestureEventHandler OnDragEnd;

		const float MOVE_TOLERANCE = 5f;

		bool _isDown;
		bool _isDragging;

		public Vector2 StartPosition { get; private set; }
		public Vector2 Position { get; private set; }
		public Vector2 MoveDelta { get; private set; }

		void Update()
		{
			Vector2 position = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				_isDown = true;
				StartPosition = Position = position;
			}
			if (!_isDown)
				return;

			MoveDelta = position - Position;
			Position = position;
			if (!_isDragging && (position - StartPosition).magnitude > MOVE_TOLERANCE)
			{
				_isDragging = true;
				OnDragBegin?.Invoke(this);
			}
			else if (_isDragging && MoveDelta != Vector2.zero)
				OnDragMove?.Invoke(this);

			if (!Input.GetMouseButton(0))
			{
				_isDown = false;
				if (_isDragging)
				{
					_isDragging = false;
					OnDragEnd?.Invoke(this);
				}
			}
		}
	}
}
