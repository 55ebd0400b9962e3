using System;
using UnityEngine;

namespace UnityTest
{
	public class Vector3Comparer : VectorComparerBase<Vector3>
	{
		public Vector3Comparer()
		{
			// Tolerance for comparing magnitudes.
			floatingPointError = 0.0001f;
		}

		protected override bool Compare(Vector3 a, Vector3 b)
		{
			// Compares only lengths, so (1,0,0) equals (0,1,0). Any other compare type throws.
			switch (compareType)
			{
			case CompareType.MagnitudeEquals:
				return AreVectorMagnitudeEqual(a.magnitude, b.magnitude, floatingPointError);
			case CompareType.MagnitudeNotEquals:
				return !AreVectorMagnitudeEqual(a.magnitude, b.magnitude, floatingPointError);
			default:
				throw new Exception();
			}
		}
	}

}
