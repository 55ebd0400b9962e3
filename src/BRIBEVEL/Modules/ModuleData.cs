using UnityEngine;

namespace BRIBEVEL.Modules
{
	/// <summary>
	/// A module's settings asset, kept in Resources under the type's name.
	/// </summary>
	public class ModuleData : ScriptableObject
	{
		public static T Load<T>() where T : ModuleData
		{
			return Resources.Load<T>(typeof(T).Name);
		}
	}
}
