using System;

namespace BRIBEVEL.Modules.AdsModule
{
	/// <summary>
	/// Interstitial contract on top of IProvider: show by placement with a completion callback,
	/// readiness check, cache.
	/// </summary>
	public interface IInterstitial : IProvider
	{
		void Show(string placement, Action<bool> completed);
		bool IsReady();
		void Cache();
	}
}
