using System;
using System.Globalization;
using UnityEngine;

namespace BRIBEVEL.Core
{
	public static class BuildInfo
	{
		public static string BuildNumber
		{
			get { return Application.version; }
		}
	}

	/// <summary>
	/// The device's language, time zone and region, from the platform.
	/// </summary>
	public static class Region
	{
		public static string Locale
		{
			get { return CultureInfo.CurrentCulture.Name; }
		}

		public static string TimeZone
		{
			get { return TimeZoneInfo.Local.Id; }
		}

		public static string Id
		{
			get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
		}
	}
}
