/*
 * Defines three fixed visibility values, each an integer id with a German display name, and maps
 * stored ids back to them through fromId. Equality and hashCode both use only the id, so two
 * instances with the same id compare equal.
 */
using java.lang;

namespace pelvabex.apps.common
{
	public class AppCommandVisibility : java.lang.ObjectJava
	{
		public static AppCommandVisibility Hidden = new AppCommandVisibility ( 0, "Nicht sichtbar" );
		public static AppCommandVisibility BottomLeft = new AppCommandVisibility ( 1, "Links" );
		public static AppCommandVisibility BottomRight = new AppCommandVisibility ( 2, "Rechts" );

		public static AppCommandVisibility[] AllVisibilities = new AppCommandVisibility[] { Hidden, BottomLeft, BottomRight};

		/// <summary>
		/// Scans AllVisibilities in order and returns the first entry whose id matches, so 2 yields
		/// BottomRight; any id other than 0, 1 or 2 yields null, which callers must handle.
		/// </summary>
		public static AppCommandVisibility fromId ( int id )
		{
			foreach ( AppCommandVisibility visibility in AppCommandVisibility.AllVisibilities )
			{
				if ( visibility.getId( ) == id )
				{
					return visibility;
				}
			}

			return null;
		}

		//
		// Instance members
		//

		public int mId;
		public string mName = null;

		internal AppCommandVisibility ( int id, string displayName )
		{
			mId = id;
			mName = displayName;
		}

		public virtual int getId ()
		{
			return mId;
		}

		public virtual string getName ()
		{
			return mName;
		}

		public override string ToString()
		{
			return mName;
		}

		public virtual int hashCode ()
		{
			return getId( );
		}

		public override bool Equals ( object other )
		{
			return ( ( other is AppCommandVisibility ) && ( getId( ) == ((AppCommandVisibility)other).getId( ) ) );
		}
	}
}
