/*
 * Banner provider contract: show for a placement, check readiness, hide.
 */
namespace BRIBEVEL.Modules.AdsModule
{
	public interface IBanner : IProvider
	{
		void Show(string placement);
	    bool IsReady();
        void Hide();
	}
}
