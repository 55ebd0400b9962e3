using UnityEngine;

namespace NORMETO.MENU.Garage
{
	/// <summary>
	/// Puts the pattern and the decal the player chose on the tank's material; a null item clears
	/// them.
	/// </summary>
	public class TankVisualCustoms : MonoBehaviour
	{
		public const string PatternTexture = "_PatternTex";
		public const string DecalTexture = "_DecalTex";

		[SerializeField] private Renderer _renderer;

		public void ApplyPattern(TankPatternData.Item pattern)
		{
			_renderer.material.SetTexture(PatternTexture, pattern != null ? pattern.Texture : null);
		}

		public void ApplyDecal(TankDecalData.Item decal)
		{
			_renderer.material.SetTexture(DecalTexture, decal != null ? decal.Texture : null);
		}
	}
}
