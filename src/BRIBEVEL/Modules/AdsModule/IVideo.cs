using System;

namespace BRIBEVEL.Modules.AdsModule
{
	/// <summary>
	/// Video contract on top of IProvider: show by placement with a completion callback that
	/// tells whether it was watched, readiness check.
	/// </summary>
	public interface IVideo : IProvider
	{
		void Show(string placement, Action<bool> completed);
		bool IsReady();
	}
}
