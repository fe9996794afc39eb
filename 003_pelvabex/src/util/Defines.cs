namespace pelvabex.util
{
	/// <summary>
	/// Build switches of the program; map/MenuButton.cs names it, none of its values is read.
	/// </summary>
	public class Defines : java.lang.ObjectJava
	{
	}
}
