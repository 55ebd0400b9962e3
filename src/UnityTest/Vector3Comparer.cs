/*
 * Test comparer that judges two Vector3 values only by their magnitudes, within a tolerance of
 * 0.0001.
 */
namespace UnityTest
{
  public class Vector3Comparer : VectorComparerBase<UnityEngine.Vector3>
  {
    public Vector3Comparer()
    {
      this.floatingPointError = 0.0001f;
    }

    protected override bool Compare(UnityEngine.Vector3 a, UnityEngine.Vector3 b)
    {
      switch(this.compareType)
      {
        case CompareType.MagnitudeEquals:
          return this.AreVectorMagnitudeEqual(a.magnitude, b.magnitude, (double) this.floatingPointError);
        case CompareType.MagnitudeNotEquals:
          return !this.AreVectorMagnitudeEqual(a.magnitude, b.magnitude, (double) this.floatingPointError);
        default:
          // Any compare type other than the two magnitude checks throws.
          throw new System.Exception();
      }
    }
  }
}
