/*
 * Declares a class with no members beyond an empty constructor.
 */
namespace pelvabex.map
{
	public class Map3D : java.lang.ObjectJava
	{

		public Map3D()
		{
		}
	}

}
