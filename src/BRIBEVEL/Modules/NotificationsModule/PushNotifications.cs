/*
 * Registers the device with Google Cloud Messaging and, once a registration token arrives, posts
 * that token with build, user and region details to the push server. It can also build a JSON
 * notification and post it to another user. Awake initializes the messaging manager and subscribes
 * OnRegistrationSucceeded. RegisterForPushNotification stores the user id and then starts
 * registration, so that id is in place before the token is sent. An empty token triggers a new
 * registration. After a token is posted the component destroys itself, and OnDestroy unsubscribes
 * from the event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BRIBEVEL.Core;
using UnityEngine;

namespace BRIBEVEL.Modules.NotificationsModule
{
    /// <summary>
    /// Script responsaable de registrarse al cloud manager y esperar a la respuesta de Registration ID
    /// Cuando lo recibe manda dicho ID al servidor.
    /// </summary>
    public class PushNotifications : MonoBehaviour
    {

        private const string m_tagAlert = "alert";

        private string m_userId;

        /// <summary>
        /// These getters read NotificationsData.Data on every access, so each post uses the current
        /// server URL and credentials.
        /// </summary>
        private static string m_url { get { return NotificationsData.Data.PushServerUrl; } }

        public void RegisterForPushNotification(string userId)
        {
            this.m_userId = userId;
            GoogleCloudMessaging.Register(NotificationsData.Data.GoogleCloudManagerAppId);
        }

        private static string AuthUser
        {
            get { return NotificationsData.Data.PushAuthUser; }
        }

        private static string AuthPass
        {
            get { return NotificationsData.Data.PushAuthPass; }
        }

        /// <summary>
        /// The body is built by string concatenation. For example, messageName "hi", senderName
        /// "Ann" and parameters {k: v} give {"notification": { "message": { "name": "hi",
        /// "params":{"from_user":"Ann","k":"v"}}}}.
        /// </summary>
        public static void PushRemoteNotificationToUser(string userId, string messageName, string senderName, IDictionary<string, string> parameters)
        {
            string postParams = "\"params\":";

            postParams += "{";

            postParams = postParams+ "\"from_user\":\"" + JsonEscape(senderName) + "\"";

            // With null parameters, "params" holds only from_user.
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    postParams = postParams+ ",\"" + JsonEscape(pair.Key) + "\":\"" + JsonEscape(pair.Value) + "\"";
                }
            }

            postParams += "}";

            string textParams =
                "{\"notification\": { \"message\": { \"name\": \"" + JsonEscape(messageName) + "\", " +
                postParams +
                "}}}";

            var bytes = Encoding.UTF8.GetBytes(textParams);
            // userId goes into the path as given, without JSON escaping.
            var path = "apps/" + NotificationsData.Data.ProjectId + "/users/" + userId + "/notifications";

            SecureNetworking.Post(m_url, path, AuthUser, AuthPass, bytes, null, null);
        }

        private static string JsonEscape(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        public void OnRegistrationSucceeded(string token)
        {
            // An empty token leads to a new registration request instead of being sent. Its result
            // comes back through this same handler.
            if (String.IsNullOrEmpty(token))
            {
                GoogleCloudMessaging.Register(NotificationsData.Data.GoogleCloudManagerAppId);
                return;
            }

            this.SendDeviceToken(token);
        }

        private void Awake()
        {
            GoogleCloudMessagingManager.Initialize();
            GoogleCloudMessagingManager.RegistrationSucceededEvent += OnRegistrationSucceeded;
        }

        void OnDestroy()
        {
            GoogleCloudMessagingManager.RegistrationSucceededEvent -= OnRegistrationSucceeded;
        }

        void SendDeviceToken(string p_token)
        {

            // If ProjectId is empty, the component only logs a warning. It stays alive and
            // subscribed, so a later registration event can send the token.
            if (string.IsNullOrEmpty(NotificationsData.Data.ProjectId))
            {
                Debug.LogWarning("Notifications: ProjectId is empty. Cant send push notifications without one");
            }
            else
            {
                string path = "apps/" + NotificationsData.Data.ProjectId + "/notifiers/gcm/device";

                var dict = new Dictionary<string, string>();
                dict.Add("token", p_token);
                dict.Add("build_n", Core.BuildInfo.BuildNumber);
                // m_userId is whatever RegisterForPushNotification last stored. It is null if that
                // method was never called.
                dict.Add("user_id", m_userId);
                dict.Add("locale", Core.Region.Locale);
                dict.Add("tz", Core.Region.TimeZone);
                dict.Add("region", Core.Region.Id);

                SecureNetworking.Post(m_url, path, AuthUser, AuthPass, dict, SendTokenPostCallback);

                NotificationAnalytics.RemoteNotificationTokenSent();

                // This removes only this component, not its GameObject. OnDestroy then
                // unsubscribes, so later registration events are not handled.
                UnityEngine.Object.Destroy(this);
            }
        }

        void SendTokenPostCallback(SecureNetworking.Response response)
        {

        }
    }
}
