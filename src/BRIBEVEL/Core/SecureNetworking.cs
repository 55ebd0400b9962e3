/*
 * Sends an HTTP POST with a Basic Authorization header and reports the outcome to a callback as a
 * Response. The header is the UTF-8 bytes of user:pass in Base64. The body is either raw bytes
 * labelled as JSON or URL-encoded form fields. Both Post overloads funnel into Send, which blocks
 * on the one shared HttpClient until the answer and its body have been read. So the callback runs
 * on the caller's thread before Post returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace BRIBEVEL.Core
{
	/// <summary>
	/// POSTs to url + path with Basic credentials, and hands the answer to the callback.
	/// </summary>
	public static class SecureNetworking
	{
		public class Response
		{
			/// <summary>The HTTP status, or 0 when the server could not be reached.</summary>
			public int StatusCode;
			public string Text;
			public string Error;
		}

		private static readonly HttpClient m_client = new HttpClient();

		/// <summary>Posts body as JSON.</summary>
		public static void Post(string url, string path, string user, string pass, byte[] body, Action<Response> callback, NameValueCollection headers)
		{
			var content = new ByteArrayContent(body);
			content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
			Send(url + path, user, pass, content, callback, headers);
		}

		/// <summary>Posts the fields as a form.</summary>
		public static void Post(string url, string path, string user, string pass, Dictionary<string, string> fields, Action<Response> callback)
		{
			Send(url + path, user, pass, new FormUrlEncodedContent(fields), callback, null);
		}

		private static void Send(string uri, string user, string pass, HttpContent content, Action<Response> callback, NameValueCollection headers)
		{
			var request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = content };
			request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + pass)));
			if (headers != null)
			{
				foreach (string key in headers.AllKeys)
				{
					// TryAddWithoutValidation skips format checks, but a key that belongs to
					// content headers, such as Content-Type, is refused and silently dropped here.
					request.Headers.TryAddWithoutValidation(key, headers[key]);
				}
			}

			var response = new Response();
			try
			{
				using (HttpResponseMessage answer = m_client.Send(request))
				{
					response.StatusCode = (int)answer.StatusCode;
					response.Text = answer.Content.ReadAsStringAsync().Result;
					// For a non-success status, Text still holds the body, and Error takes the
					// reason phrase.
					if (!answer.IsSuccessStatusCode)
					{
						response.Error = answer.ReasonPhrase;
					}
				}
			}
			catch (HttpRequestException e)
			{
				response.Error = e.Message;
			}

			if (callback != null)
			{
				callback(response);
			}
		}
	}
}
