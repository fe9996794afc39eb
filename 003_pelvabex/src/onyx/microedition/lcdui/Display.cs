namespace onyx.microedition.lcdui
{
	/// <summary>
	/// The maker's name for the Display; it adds nothing to it.
	/// </summary>
	public class Display : javax.microedition.lcdui.Display
	{
	}
}
