/*
 * Drag-to-move for a single finger. The first one-finger frame enters Capturing. Capturing
 * raycasts the tank's collider under the finger every 0.3 seconds of accumulated time. After a
 * hit, the next frame enters Translating, which then places the tank under the finger on every
 * frame. Any frame that is not a one-finger drag returns to None.
 */
using BattleTanks.Controllers;
using UnityEngine;

public class RaycastTranslate
{
	private enum State
	{
		None = -1,
		Capturing,
		Captured,
		Translating
	}
	
	private State _currentState = State.None;

	private float _captureRoutineTimer = 0;
	private float _translatingRoutineTimer = 0;
	
	public void Update (TouchDrag touchDrag, Snapshot.SnapshotTankController tankController, float deltaTime)
	{
		if (tankController && touchDrag.IsDragging && touchDrag.Fingers.Count == 1)
		{
			switch (_currentState)
			{
				case State.None:
					_currentState = State.Capturing;
					break;
				case State.Capturing:
					CaptureRoutine(touchDrag, tankController.Collider, deltaTime);
					break;
				case State.Captured:
					_currentState = State.Translating;
					break;
				case State.Translating:
					TranslatingRoutine(touchDrag, tankController, deltaTime);
					break;
			}
		}
		else
		{
			_currentState = State.None;
		}
	}
	
	private void CaptureRoutine (TouchDrag touchDrag, Collider collider, float deltaTime)
	{
		_captureRoutineTimer += deltaTime;

		// The raycast is tried only after more than 0.3 seconds have accumulated; the timer then
		// restarts whether or not the ray hit.
		if (_captureRoutineTimer > 0.3f)
		{
			TouchDrag.Finger touch0 = touchDrag.Fingers[0];

			Ray ray = Camera.main.ScreenPointToRay(touch0.LastPosition);

			// Only hits within 100 world units of the camera count.
			if (collider.Raycast(ray, out RaycastHit hitInfo, 100f))
			{
				_currentState = State.Captured;
			}

			_captureRoutineTimer = 0;
		}
	}
	
	private void TranslatingRoutine (TouchDrag touchDrag, Snapshot.SnapshotTankController tank, float deltaTime)
	{
		InstantTranslate(touchDrag.Fingers[0].LastPosition, tank);
	}

	/// <summary>
	/// Moves the tank to where the ray through the tap meets the ground the tank stands on.
	/// </summary>
	public void InstantTranslate (Vector2 tapPosition, Snapshot.SnapshotTankController tank)
	{
		Ray ray = Camera.main.ScreenPointToRay(tapPosition);
		// A horizontal plane through the tank's current position, so the tank keeps its height as
		// it moves.
		Plane ground = new Plane(Vector3.up, tank.transform.position);

		// Raycast returns false when the ray is parallel to the plane or points away from it, and
		// the tank is then left where it is.
		if (ground.Raycast(ray, out float distance))
		{
			tank.transform.position = ray.GetPoint(distance);
		}
	}
}
