using UnityEngine;

namespace UnityTest
{
	
public class Vector3Comparer : VectorComparerBase<Vector3>
{
	public Vector3Comparer()
	{
		// This is the tolerance used when comparing magnitudes.
		floatingPointError = 1e-4f;
	}
	protected override bool Compare(Vector3 a, Vector3 b)
	{
		// Only magnitudes are compared, so vectors with the same length but different directions
		// count as equal.
		switch (compareType)
		{
			case CompareType.MagnitudeEquals:
				{
					return AreVectorMagnitudeEqual(a.magnitude, b.magnitude, floatingPointError);
				}
			case CompareType.MagnitudeNotEquals:
				{
					return !(AreVectorMagnitudeEqual(a.magnitude, b.magnitude, floatingPointError));
				}			
			default:
				// Any other compare type throws.
				throw new System.Exception(); // this should never happen
		}
	}
}

}
