/*
 * NavBrowser variant that overrides two settings with fixed values: plugin support 31 and a menu
 * item size of 3.
 */
namespace pelvabex.apps.navBrowserTour
{
	using NavBrowser = pelvabex.apps.navBrowser.NavBrowser;


	public class NavBrowserTour : NavBrowser
	{
		public const int AUTO_CONST_11 = -207826253;
		public override int getPluginSupport()
		{
			NavBrowserTour me = this;
			return 31;
		}

		public override int getMenuItemSize()
		{
			NavBrowserTour me = this;
			return 3;
		}

		public NavBrowserTour()
		{
			NavBrowserTour me = this;
		}
	}
}
