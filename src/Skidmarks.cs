using UnityEngine;

public partial class Skidmarks : MonoBehaviour
{
    #region INTERNAL STRUCTURAL CLASS

    /**
     * Struct containing the data needed for a mark section.
     */
    private partial struct markSection
    {
        public float lifeTime;
        public Vector3 pos;
        public Vector3 poslA;
        public Vector3 posrA;
        public Vector3 poslB;
        public Vector3 posrB;

        /**
         *	Section constructor that sets its starting time and resets its positions.
         */
        public markSection(float time)
        {
            // The time passed in becomes the section's lifeTime.
            lifeTime = time;
            // Every position starts at zero, so a new section never carries corner points left
            // from earlier data.
            pos = Vector3.zero;
            poslA = Vector3.zero;
            posrA = Vector3.zero;
            poslB = Vector3.zero;
            posrB = Vector3.zero;
        }
    }

    #endregion
}
