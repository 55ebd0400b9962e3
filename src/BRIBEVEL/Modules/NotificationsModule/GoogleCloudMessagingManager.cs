/*
 * Singleton listener that turns Google Cloud Messaging callbacks into static events. Initialize
 * creates the instance and renames its GameObject. NotificationReceived parses a bundle string
 * into a key/value dictionary only when a subscriber exists. The registration callbacks pass their
 * string unchanged to RegistrationSucceededEvent or RegistrationFailedEvent.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL.Core;
using UnityEngine;

namespace BRIBEVEL.Modules.NotificationsModule
{
	public class GoogleCloudMessagingManager : AutoCreateManager<GoogleCloudMessagingManager>
	{
		/// <summary>
		/// A remote notification has been received while the app is running.
		/// </summary>
		public static event Action<IDictionary<string, object>> NotificationReceivedEvent;

		/// <summary>
		/// BRIBEVEL Internal use only.
		/// </summary>
		public static event Action<string> RegistrationSucceededEvent;

		/// <summary>
		/// BRIBEVEL Internal use only
		/// </summary>
		public static event Action<string> RegistrationFailedEvent;


		public static void Initialize()
		{
			Create();
			Instance.gameObject.name = "GoogleCloudMessagingListener";
		}
		
		public void NotificationReceived(string bundle)
		{
			Debug.Log("Remote notification received! " + bundle);
			if (NotificationReceivedEvent != null)
			{
				string bundlePrefix = "Bundle[{";
				// Takes the text between the first "Bundle[{" and the last "}]"; for example
				// "Bundle[{title=Hi, body=Yo}]" yields "title=Hi, body=Yo", which the comma split
				// turns into two pairs.
				int initIndex = bundle.IndexOf(bundlePrefix) + bundlePrefix.Length;
				int lastIndex = bundle.LastIndexOf("}]");
				string dataString = bundle.Substring(initIndex, lastIndex - initIndex);

				string[] objects = dataString.Split(',');
				var dataDictionary = new Dictionary<string, object>();
				foreach (string obj in objects)
				{
					if(string.IsNullOrEmpty(obj))
					{
						continue;
					}

					// Only the text before a second '=' becomes the value, a pair without '=' gets
					// an empty value, and a repeated key makes Add throw.
					string[] par = obj.Split('=');
					string parKey = par[0];
					string parValue = string.Empty;
					if (par.Length > 1)
					{
						parValue = par[1];
					}

					dataDictionary.Add(parKey.Trim(), parValue.Trim());
				}
				
				NotificationReceivedEvent(dataDictionary);
			}
		}
		
		public void RegistrationSucceeded(string registrationId)
		{
	        if(RegistrationSucceededEvent != null)
	        {
	            RegistrationSucceededEvent(registrationId);
	        }
	    }
		
		public void RegistrationFailed(string error)
		{
	        if(RegistrationFailedEvent != null)
	        {
	            RegistrationFailedEvent(error);
	        }
		}
	}
}
