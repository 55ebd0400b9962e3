/*
 * Declares a class with no fields, methods or behavior of its own.
 */
using UnityEngine;


namespace BRIBEVEL.Modules.NotificationsModule
{
	public class NotificationsiOSWrapper
	{
	}
}
