/*
 * Logs notification analytics events for permission answers, token sending, and app opens from
 * local or remote notifications; app opens carry the tag, last session epoch time, remote flag and
 * message.
 */
using System.Collections.Generic;
using BRIBEVEL.Core;

namespace BRIBEVEL.Modules.NotificationsModule
{
	public class NotificationAnalytics
	{
		public static void PermissionAccepted(bool accepted)
		{
			LogEvent(accepted ? "NotificationPermissionYes" : "NotificationPermissionNo");
		}
			
		public static void RemoteNotificationTokenSent()
		{
			LogEvent("NotificationTokenSent");
		}
		
		public static void AppOpenedThroughLocalNotification(string message, string notificationTag)
		{
			AppOpenedThroughNotification(message, notificationTag, false);
		}
		
		public static void AppOpenedThroughRemoteNotification(string message, string notificationTag)
		{
			AppOpenedThroughNotification(message, notificationTag, true);
		}

		private static void AppOpenedThroughNotification(string message, string notificationTag, bool isRemote)
		{
			var parameters = new Dictionary<string, object>();

			// The Id entry is left out when the tag is null or empty, so consumers cannot assume
			// it is present.
			if(!string.IsNullOrEmpty(notificationTag))
			{
				parameters.Add("Id", notificationTag);
			}

			parameters.Add("LastSessionTime", Analytics.LastSession.ToEpoch());
			parameters.Add("IsRemote", isRemote);
			parameters.Add("Message", message);
			
			LogEvent("NotificationAccepted", parameters);
		}

		/// <summary>
		/// Every event in this class goes through here, with no parameters unless a dictionary is
		/// passed.
		/// </summary>
		private static void LogEvent(string eventId, Dictionary<string, object> parameters = null)
		{
			Analytics.LogEvent(eventId, parameters, false);
		}
	}
}
