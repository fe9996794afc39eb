namespace onyx.microedition.lcdui
{
	/// <summary>
	/// An item whose colours can be set (0xAARRGGBB / 0xRRGGBB).
	/// </summary>
	public interface IItemEx
	{
		void setItemBackgroundColor(int color);
		void setItemTextColor(int color);
	}
}
