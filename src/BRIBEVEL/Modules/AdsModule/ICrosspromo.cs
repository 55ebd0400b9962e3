using System;

namespace BRIBEVEL.Modules.AdsModule
{
	/// <summary>
	/// A provider of the game's own ads, which tells through the handler when it has cached one.
	/// </summary>
	public interface ICrosspromo
	{
		void SetCacheEventHandler(Action callback);
	}

	public interface IVideoCrosspromo : IVideo, ICrosspromo
	{
	}

	public interface IInterstitialCrosspromo : IInterstitial, ICrosspromo
	{
	}
}
