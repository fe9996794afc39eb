/*
 * Wraps a host command under its own id, name and info, and forwards execution to that host,
 * passing the proxy itself. Execution can be direct or as a Runnable. Each new proxy registers
 * itself in two static collections: a Vector kept in registration order for access by position,
 * and a Hashtable keyed by boxed id for lookup. initStatic empties both collections.
 */
namespace pelvabex.apps.common
{
	using Dbg = pelvabex.apps.Dbg;
	using Log = pelvabex.util.Log;
	using ObjectJava = java.lang.ObjectJava;
	using Runnable = java.lang.Runnable;
	using Integer = java.lang.Integer;
	using Vector = java.util.Vector;
	using Hashtable = java.util.Hashtable;

	public class AppCommandProxy : ObjectJava, IAppCommand, Runnable
	{
		/// <summary>
		/// The command that does the work; execute and run both hand it this proxy, so the host can
		/// read the proxy's id.
		/// </summary>
		public IAppCommand mHost;
		public int mId;
		public string mName;
		public string mInfo;
		public static Vector mRegisteredCommands = new Vector();
		public static Hashtable mRegisteredCommandsIdx = new Hashtable();

		public AppCommandProxy(IAppCommand host, int id, string name, string info)
		{
			mHost = host;
			mId = id;
			mName = name;
			mInfo = info;
			registerAppCommand(this);
		}

		/// <summary>
		/// The cmd argument is ignored; the host always receives this proxy.
		/// </summary>
		public virtual object execute(IAppCommand cmd)
		{
			return this.mHost.execute(this);
		}

		/// <summary>
		/// Exceptions from the host are logged without UI and swallowed, so they never leave the
		/// thread running this.
		/// </summary>
		public virtual void run()
		{
			try
			{
				this.mHost.execute(this);
			}
			catch (System.Exception t)
			{
				Log.logErrorNoUi("processKey", t);
			}
		}

		public virtual string getName()
		{
			return this.mName;
		}

		public virtual string getInfo()
		{
			return this.mInfo;
		}

		public virtual int getId()
		{
			return this.mId;
		}

		public static void initStatic()
		{
			if (null != mRegisteredCommands) mRegisteredCommands.removeAllElements();
			if (null != mRegisteredCommandsIdx) mRegisteredCommandsIdx.clear();
		}

		/// <summary>
		/// A second command with an existing id replaces the first in the index, but both stay in
		/// the Vector, so count and position include duplicates.
		/// </summary>
		public static void registerAppCommand(IAppCommand cmd)
		{
			AppCommandProxy.mRegisteredCommands.addElement(cmd);
			AppCommandProxy.mRegisteredCommandsIdx.put(new Integer(cmd.getId()), cmd);
		}

		/// <summary>
		/// Returns null when no command is registered under that id.
		/// </summary>
		public static IAppCommand findAppCommand(int cmd_id)
		{
			Integer id = new Integer(cmd_id);
			return (IAppCommand)AppCommandProxy.mRegisteredCommandsIdx.get(id);
		}

		public static int getAppCommandCount()
		{
			return AppCommandProxy.mRegisteredCommands.size();
		}

		/// <summary>
		/// nr runs from 0 to getAppCommandCount() - 1, in registration order.
		/// </summary>
		public static IAppCommand getAppCommand(int nr)
		{
			return (IAppCommand)AppCommandProxy.mRegisteredCommands.elementAt(nr);
		}
	}
}
