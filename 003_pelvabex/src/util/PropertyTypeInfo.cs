/*
 * Describes one property: its group bit, value type, flag bits, title, info text, an optional
 * validator and an optional listener. The shorter constructors chain to the seven-argument one,
 * which marks platform-specific properties hidden unless the iPhone flag is set and gives integer
 * properties a default integer validator. validate accepts a value unless a validator rejects it,
 * and getTypeString gives the type's name as text.
 */
using System;

namespace pelvabex.util
{
	using AlertBox = pelvabex.gui.AlertBox;

	/// <summary>
	/// access to type information of a property
	/// </summary>
	public class PropertyTypeInfo : java.lang.ObjectJava
	{
		public const int TYPE_STRING = 1;
		public const int TYPE_BOOLEAN = 2;
		public const int TYPE_INTEGER = 3;
		public const int TYPE_FILE = 4;
		public const int TYPE_COLOR = 5;
		public const int TYPE_DIRECTORY = 6;

		/// <summary>
		/// Flags are bit values combined with |; FLAG_PLATFORMS is FLAG_ANDROID | FLAG_IPHONE |
		/// FLAG_J2ME (32 + 64 + 128).
		/// </summary>
		public const int FLAG_NONE = 0;
		public const int FLAG_HIDDEN = 1;
		public const int FLAG_NO_DELETE = 2;
		public const int FLAG_NO_EDIT = 4;
		public const int FLAG_REQUIRES_RESTART = 8;
		public const int FLAG_EXPLICIT_EDIT = 20;
		public const int FLAG_ANDROID = 32;
		public const int FLAG_IPHONE = 64;
		public const int FLAG_J2ME = 128;
		public const int FLAG_PLATFORMS = 224;

		public const byte USED_GRP = 1;

		/// <summary>
		/// Groups are single bits except GRP_ANY (-1, all bits set) and GRP_NO (0).
		/// </summary>
		public const int GRP_ANY = -1;
		public const int GRP_NO = 0;
		public const int GRP_TRACK = 2;
		public const int GRP_WAYPOINT = 4;
		public const int GRP_GPS = 8;
		public const int GRP_MAP = 16;
		public const int GRP_COM = 32;
		public const int GRP_DEFAULT = 64;
		public const int GRP_PLUGIN = 128;
		public const int GRP_GUI = 256;
		public const int GRP_STATISTIC = 512;
		public const int GRP_LIC = 1024;
		public const int GRP_MEM = 2048;
		public const int GRP_SOUNDS = 4096;
		public const int GRP_MAP3D = 8192;
		public const int GRP_EX_INC = 16384;

		public int mGroupId;
		public int mType;
		public int mFlags;
		public string mInfo;
		public string mTitle;
		public PropertyValidator mValidator;
		public IPropertyListener mListener;




		//Factory Methods:
		public static PropertyTypeInfo ListenerOnly(int type, IPropertyListener listener)
		{
			// Group 0, FLAG_NO_DELETE, empty title and info and no validator, so an integer type
			// still receives mIntegerValidator.
			return new PropertyTypeInfo(0, type, FLAG_NO_DELETE, "", "", NoValidator, listener);
		}


		public static void initStatic()
		{
			// Sets both arrays back to empty, the same values their field initializers give.
			GRP_EX = new int[0];
			GRP_EX_CMD = new javax.microedition.lcdui.Command[0];
		}



		public PropertyTypeInfo(int group_id, int type, int flags, string title, string info, PropertyValidator property_validator, IPropertyListener listener)
		{
			mGroupId = group_id;
			mType = type;
			int newD = 0;
			// Example: FLAG_ANDROID (32) has a platform bit but not 64, so mFlags becomes 33 with
			// FLAG_HIDDEN; FLAG_IPHONE (64) or 0 stays as given.
			if ((flags & (FLAG_PLATFORMS)) != 0 && (flags & 64) == 0)
			{
				newD = FLAG_HIDDEN;
			}
			mFlags = flags | newD;
			mInfo = info;
			mTitle = title;
			mValidator = property_validator;
			if (mValidator == null && mType == TYPE_INTEGER)
			{
				// Only integer properties without their own validator get the shared integer
				// validator.
				mValidator = mIntegerValidator;
			}
			mListener = listener;
		}

		public PropertyTypeInfo(int group_id, int type, int flags, string title, string info, PropertyValidator property_validator) : this(group_id, type, flags, title, info, property_validator, null)
		{
		}

		public PropertyTypeInfo(int group_id, int type, int flags, string title, string info) : this(group_id, type, flags, title, info,null)
		{
		}

		public PropertyTypeInfo() : this(0, TYPE_STRING, FLAG_NO_EDIT, "", "")
		{
		}

		public virtual string getTypeString()
		{
			switch (mType)
			{
			case PropertyTypeInfo.TYPE_STRING:
				return "String";
			case PropertyTypeInfo.TYPE_BOOLEAN:
				return "Boolean";
			case PropertyTypeInfo.TYPE_INTEGER:
				return "Integer";
			case PropertyTypeInfo.TYPE_FILE:
				return "Filename";
			case PropertyTypeInfo.TYPE_COLOR:
				return "Color";
			// Any type without a case, including TYPE_DIRECTORY (6), gives text such as
			// "Unkown(6)".
			default:
				return "Unkown("+ mType +")";
			}
		}

		/// <returns> the validator </returns>
		public virtual PropertyValidator getValidator()
		{
			return mValidator;
		}

		public virtual bool validate(string value)
		{
			// With no validator every value, including null, passes.
			if (mValidator != null && mValidator.validateValue(value)==false)
			{
				return false;
			}
			return true;
		}

		public static PropertyValidator NoValidator=null;
		/// <summary>
		/// TYPE_STRING, so building it does not read mIntegerValidator, which is initialized later
		/// in textual order.
		/// </summary>
		public static PropertyTypeInfo NoGrp = new PropertyTypeInfo(0, TYPE_STRING, FLAG_NO_EDIT, "", "");
		public static int[] GRP_EX = new int[0];
		public static javax.microedition.lcdui.Command[] GRP_EX_CMD = new javax.microedition.lcdui.Command[0];

		public static PropertyValidatorInteger mIntegerValidator = new PropertyValidatorInteger();
	}

}
