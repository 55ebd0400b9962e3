using UnityEngine;

namespace BRIBEVEL.Modules.NotificationsModule
{
	public class NotificationsData : ModuleData
	{
		public string GoogleCloudManagerAppId;
		public string PushAuthUser;
		public string PushAuthPass;
		public string ProjectId;

		[Header("The push server's address")]
		public string PushServerUrl = "https://push-api.analytics.example/";

		private static NotificationsData m_data;

		/// <summary>
		/// Loaded through ModuleData.Load on first read and cached in m_data; reloaded only while
		/// m_data is null.
		/// </summary>
		public static NotificationsData Data
		{
			get
			{
				if (m_data == null)
				{
					m_data = ModuleData.Load<NotificationsData>();
				}
				return m_data;
			}
		}
	}
}
