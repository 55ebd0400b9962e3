namespace BRIBEVEL.Modules.AdsModule
{
	/// <summary>
	/// An ad network: its id, and Initialize, which Ads calls when the provider is registered.
	/// </summary>
	public interface IProvider
	{
		string Id { get; }
		void Initialize();
	}
}
