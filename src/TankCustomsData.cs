using UnityEngine;

/// <summary>
/// A pattern that can be painted on a tank.
/// </summary>
public class TankPatternData : ScriptableObject
{
	public class Item
	{
		public Texture2D Texture;
	}
}

/// <summary>
/// A decal that can be put on a tank.
/// </summary>
public class TankDecalData : ScriptableObject
{
	public class Item
	{
		public Texture2D Texture;
	}
}
