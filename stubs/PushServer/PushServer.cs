// Replacement for the push server that the notifications module posts to. It runs on 127.0.0.1 on
// a free port, checks the Basic credentials it was started with, keeps each user's device tokens,
// takes notifications for users who have a device and prints what it receives. Delivery to the
// phones (GCM) is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PushServerReplacement
{
	public sealed class PushServer : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		readonly string _authorization;
		readonly Dictionary<string, List<string>> _devices = new Dictionary<string, List<string>>();
		readonly List<string> _notifications = new List<string>();

		public PushServer(string user, string pass)
		{
			_authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + pass));
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public string Url { get; }

		/// <summary>The device tokens posted for the user.</summary>
		public IReadOnlyList<string> DevicesOf(string userId)
		{
			lock (_devices)
				return _devices.TryGetValue(userId, out List<string> tokens) ? tokens.ToList() : new List<string>();
		}

		/// <summary>The bodies of the notifications taken, in order, each after its user's id and a colon.</summary>
		public IReadOnlyList<string> Notifications
		{
			get { lock (_devices) return _notifications.ToList(); }
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				int status = Handle(context.Request);
				context.Response.StatusCode = status;
				context.Response.Close();
			}
		}

		int Handle(HttpListenerRequest request)
		{
			if (request.Headers["Authorization"] != _authorization)
			{
				Console.WriteLine("PushServer: 401 for " + request.Url.AbsolutePath);
				return 401;
			}
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
			lock (_devices)
			{
				// apps/{project}/notifiers/gcm/device with the form fields token and user_id
				if (request.HttpMethod == "POST" && path.Length == 5 && path[0] == "apps" && path[2] == "notifiers" && path[4] == "device")
				{
					var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
					if (!form.TryGetValue("token", out string token) || !form.TryGetValue("user_id", out string user))
						return 400;
					if (!_devices.ContainsKey(user))
						_devices[user] = new List<string>();
					_devices[user].Add(token);
					Console.WriteLine("PushServer: device of project " + path[1] + ": " + string.Join(", ", form.Select(p => p.Key + "=" + p.Value)));
					return 201;
				}
				// apps/{project}/users/{user}/notifications with the JSON message
				if (request.HttpMethod == "POST" && path.Length == 5 && path[0] == "apps" && path[2] == "users" && path[4] == "notifications")
				{
					if (!_devices.ContainsKey(path[3]))
					{
						Console.WriteLine("PushServer: 404, user " + path[3] + " has no device");
						return 404;
					}
					_notifications.Add(path[3] + ":" + body);
					Console.WriteLine("PushServer: notification for " + path[3] + ": " + body);
					return 201;
				}
			}
			return 404;
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
