using System.Collections.Generic;

namespace BRIBEVEL.Modules.AdsModule
{
	/// <summary>
	/// Keeps the ad providers that register themselves, and initializes each.
	/// </summary>
	public static class Ads
	{
		private static readonly List<IProvider> m_providers = new List<IProvider>();

		public static void RegisterProvider(IProvider provider)
		{
			m_providers.Add(provider);
			provider.Initialize();
		}
	}
}
