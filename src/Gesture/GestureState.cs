/*
 * Names gesture states, with None at -1 so Identifying is zero.
 */
using UnityEngine;

namespace Gesture
{
	public enum GestureState
	{
		None = -1,
		Identifying = 0,
		Zooming,
		Rotating,
	}
}
