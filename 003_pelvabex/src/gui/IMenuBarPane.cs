namespace pelvabex.gui
{
	/// <summary>
	/// A menu bar that opens sub-menus (ISubMenuList.setMenuBar tells a sub-menu its bar).
	/// </summary>
	public interface IMenuBarPane
	{
	}
}
