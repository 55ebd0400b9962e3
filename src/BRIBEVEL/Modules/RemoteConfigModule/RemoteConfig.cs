using Newtonsoft.Json.Linq;
using BRIBEVEL.Modules.RemoteConfigModule;
using UnityEngine;

namespace BRIBEVEL.Modules
{
	/// <summary>
	/// Reads the sections of the JSON configs in RemoteConfigData.
	/// </summary>
	public static class RemoteConfig
	{
		/// <summary>
		/// The section key of the first config that has it, or fallback.
		/// </summary>
		public static T Get<T>(string key, T fallback)
		{
			foreach (TextAsset config in RemoteConfigData.Data.DebugConfigs)
			{
				JToken section = JObject.Parse(config.text)[key];
				if (section != null)
				{
					return section.ToObject<T>();
				}
			}
			return fallback;
		}
	}
}
