/*
 * Remote config module settings holding debug config text assets, loaded once and cached through
 * Data.
 */
using UnityEngine;

namespace BRIBEVEL.Modules.RemoteConfigModule
{
	public class RemoteConfigData : ModuleData 
	{
		[Header("Used to serialize multiple configs. For debug proposes")]
		public TextAsset[] DebugConfigs;

		private static RemoteConfigData m_data;

		public static RemoteConfigData Data
		{
			get
			{
				// Reloads whenever the cache is null.
				if (m_data == null)
				{
					m_data = ModuleData.Load<RemoteConfigData>();
				}

				return m_data;
			}
		}
	}
}
