/*
 * Menu commands that carry a numeric id, so a handler can switch on ids instead of comparing
 * Command objects. convertCommand2Id maps any incoming Command to such an id, giving -99 for null
 * and -98 for a Command not created through this class.
 */
using System;
using java.lang;
using java.util;
using javax.microedition.io;
using pelvabex.io;
using pelvabex.gui;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	public class myCommandMe:Command
	{
		public const int ID_ERROR = -99;
		public const int ID_UNKNOWN = -98;
		public const int ID_CANCEL = -1;
		public const int ID_OK  = 1;
		public const int ID_YES = 2;
		public const int ID_NO = 3;
		public const int ID_SELECT = 4;
		
		public int mId;
		public myCommandMe(System.String label, int commandType, int priority, int id):base(label, commandType, priority)
		{
			mId = id;
		}
		
		public virtual int getId()
		{
			return mId;
		}
		
		/**
		*  Convert command event to its unique id.
		*/
		public static int convertCommand2Id(Command cmd)
		{
			if (cmd == null)
				return ID_ERROR;
			else if (cmd is myCommandMe)
				return ((myCommandMe) cmd).getId();
			else
				return ID_UNKNOWN;
		}
	}
}
