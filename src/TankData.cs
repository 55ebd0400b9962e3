/*
 * Configuration asset for a tank type, created through the Unity asset menu, with a serialized
 * unique id and name exposed through read-only properties. A nested Item class groups a prefab
 * AssetId with pattern and decal items, and a nested serializable struct keeps camera zoom limits
 * and a position offset.
 */
using AssetSystem;
using BRIBEVEL.Modules.IAPModule;
using UnityEngine;

[CreateAssetMenu(fileName = "Base Tank Data", menuName = "Configuration/Units/Base Tank Data")]
public partial class TankData : ScriptableObject, IUniquelyIdentified, INamed, IOverridable, RankData.IUnlockable, IThumbnail, IItemData<TankData, TankData.Item>
{
    /// <summary>
    /// Private serialized fields are filled from the asset data, and the getters below only return
    /// them.
    /// </summary>
    [SerializeField] private string _uniqueId;
    [SerializeField] private string _name;

    public string UniqueId { get { return _uniqueId; } }
    public string Name { get { return _name; } }

    /// <summary>
    /// A tank the player owns: its visual prefab and the pattern and decal equipped on it.
    /// </summary>
    public class Item
    {
        public AssetId PrefabVisual;
        public TankPatternData.Item EquippedPattern;
        public TankDecalData.Item EquippedDecal;
    }

    #region INTERNAL STRUCTS

    /// <summary>
    /// Simple camera zoom constraints.
    /// </summary>
    [System.Serializable]
    public partial struct CamDistance
    {
        /// <summary>
        /// Values come only from serialization; nothing here clamps them or orders min against max.
        /// </summary>
        [SerializeField] private float _minDistance;
        [SerializeField] private float _maxDistance;
        [SerializeField] private float _minYDistance;
        [SerializeField] private float _maxYDistance;
        [SerializeField] private Vector3 _posOffset;

        public float MinDistance { get { return _minDistance; } }
        public float MaxDistance { get { return _maxDistance; } }
        public float MinYDistance { get { return _minYDistance; } }
        public float MaxYDistance { get { return _maxYDistance; } }
        public Vector3 PosOffset { get { return _posOffset; } }
    }

    #endregion
}
