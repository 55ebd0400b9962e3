using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIBEVEL.Core
{
	/// <summary>
	/// Logs the game's events. The analytics service itself is not part of these scripts.
	/// </summary>
	public static class Analytics
	{
		/// <summary>
		/// When this session began.
		/// </summary>
		public static DateTime LastSession { get; private set; } = DateTime.UtcNow;

		public static void LogEvent(string eventId, Dictionary<string, object> parameters, bool timed)
		{
			string text = parameters == null ? string.Empty : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
			Debug.Log("Analytics event " + eventId + (timed ? " (timed)" : string.Empty) + text);
		}

		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static long ToEpoch(this DateTime date)
		{
			return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}
	}
}
