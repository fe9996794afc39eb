/*
 * Holds a named color packed into one int, with alpha in the top byte and blue in the lowest.
 * Static helpers build and edit that int, and convert it to and from a "#"-prefixed hex string.
 * serialize appends the entry to a shared buffer, so repeated calls on one buffer build a list.
 */
using pelvabex.util;

using java.lang;

namespace pelvabex.color
{
	public class ColorEntry: ObjectJava
	{
		public const int ChannelAlpha = 24; //highest byte
		public const int ChannelRed = 16;
		public const int ChannelGreen = 8;
		public const int ChannelBlue = 0; //lowest byte
		
		public int mColorValue;
		public string mColorName;
		public bool mUserDefined;
		
		/// <summary>
		/// The two-argument form always marks the entry as user-defined.
		/// </summary>
		public ColorEntry(int color, string name):this(color, name, true)
		{
		}
		
		public ColorEntry(int color, string name, bool userDefined)
		{

			mColorValue = color;
			mColorName = name;
			mUserDefined = userDefined;
		}
		
		public virtual void  serialize(StringBuffer sb)
		{
			// Entries are joined by ";" and each is "value,name"; the value is written in decimal,
			// so a ";" in the name is written as a space to keep the entries apart when read back.
			if (sb.Length() > 0)
			{
				sb.append(";");
			}
			sb.append(StringJava.valueOf(mColorValue));
			sb.append(",");
			sb.append(mColorName == null ? mColorName : mColorName.Replace(";", " "));
		}
		
		public virtual string getColorHex()
		{
			return colorToHex(mColorValue);
		}
		
		/// <summary>
		/// Channels are added, not masked, so a value outside 0..255 spills into the next channel
		/// up: green 256 adds 65536, the same as red 1.
		/// </summary>
		public static int composeColor(int red, int green, int blue, int alpha)
		{
			return blue + (green * 256) + (red * 256 * 256) + (alpha * 256 * 256 * 256);
		}
		
		/// <summary>
		/// The mask clears the target byte and the new value is cut to its low byte before it is
		/// shifted in; e.g. 0x112233 with ChannelGreen and 0xAB gives 0x110033 + 0xAB00 = 0x11AB33.
		/// </summary>
		public static int setColorChannel(int origColor, int channel, int value)
		{
			int x = channel;
			int mask = ~(0xff << x);
			int result = (origColor & mask) + ((value & 0xff) << x);
			return result;
		}
		
		public virtual int getRed()
		{
			return (mColorValue >> ChannelRed) & 0xff;
		}
		
		public virtual int getGreen()
		{
			return (mColorValue >> ChannelGreen) & 0xff;
		}
		
		public virtual int getBlue()
		{
			return (mColorValue >> ChannelBlue) & 0xff;
		}
		
		public virtual int getAlpha()
		{
			return (mColorValue >> ChannelAlpha) & 0xff;
		}

		public static int hexColorToInt(string hexColor)
		{
			//
			// convert hex string (#123456)
			// to an integer
			//
			return StringHelper.hex2int(hexColor.substring(1));
		}

		/// <summary>
		/// The four bytes are handed over in alpha, red, green, blue order.
		/// </summary>
		public static string colorToHex(int color)
		{
			int alpha = (color >> ChannelAlpha) & 0xff;
			int red = (color >> ChannelRed) & 0xff;
			int green = (color >> ChannelGreen) & 0xff;
			int blue = (color >> ChannelBlue) & 0xff;

			return "#" + StringHelper.bytes2hex(new[] {(byte) alpha, (byte) red, (byte) green, (byte) blue});
		}
	}
}
