/*
 * Groups a position, a delta, a time step and an IPS value.
 */
using UnityEngine;

namespace Gesture
{
	struct Fingerprint
	{
		public Vector2 Position;
		public Vector2 Delta;
		public float DeltaTime;
		public float IPS;
	}
}
