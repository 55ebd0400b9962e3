using System.Collections.Generic;
using UnityEngine;

namespace BattleTanks.Controllers
{
	/// <summary>
	/// The fingers on the screen in this frame.
	/// </summary>
	public class TouchDrag
	{
		public class Finger
		{
			public int TrackId;
			public Vector2 LastPosition;
			public Vector2 InputDelta;
			public float DeltaTime;
			public TouchPhase Phase;
		}

		public List<Finger> Fingers { get; private set; } = new List<Finger>();

		public bool IsDragging
		{
			get { return Fingers.Count > 0; }
		}

		/// <summary>
		/// Reads this frame's touches; a lifted finger is no longer one of the Fingers.
		/// </summary>
		public void Update()
		{
			Fingers.Clear();
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					continue;
				}

				Fingers.Add(new Finger { TrackId = touch.fingerId, LastPosition = touch.position, InputDelta = touch.deltaPosition, DeltaTime = touch.deltaTime, Phase = touch.phase });
			}
		}
	}
}
