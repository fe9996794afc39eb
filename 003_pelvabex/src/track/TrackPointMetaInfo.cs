/*
 * Holds the metadata attached to a track point as a list of decoded strings plus flag bits. On a
 * stream the list is one UTF string: items are joined with ';' after encodeString escapes newlines
 * and ';'. create(DataInputStream) splits that string and decodes each part, and ToString/toStream
 * produce it. The constructor sets FlagTempMetaData when the only item is "START" or "END". It
 * sets FlagCommand when the only item starts with "#CMD".
 */
namespace pelvabex.track
{
    using System;
    
    using pelvabex.util;

    using java.lang;
    using java.io;

    using NumberFormatException = java.lang.NumberFormatException;
    using StringBuffer = java.lang.StringBuffer;

public class TrackPointMetaInfo : ObjectJava
{
    public const int DocIndex = 0;
    public const int TitleIndex = 1;
    public const int FlagsIndex = 2;

    public const int FlagTempMetaData = 1;
    public const int FlagCommand = 2;

    public string mTrackPath;
    public string[] mParts = null;

    public int mFlags = 0;


    /// <summary>
    /// Escapes '\n' as the two characters "\n" and ';' as "\x" so that an item never contains the
    /// ';' used to join items. Every other character is copied unchanged.
    /// </summary>
    public static string encodeString(string str)
    {
        StringBuffer str_buf = new StringBuffer();

        for (int i = 0, length = StringEx.Length(str); i < length; i++)
        {
            char c = StringEx.charAt(str, i);

            switch (c)
            {
                case '\n':
                    str_buf.append("\\n");
                    break;
                case ';':
                    str_buf.append("\\x");
                    break;
                default:
                    {
                        str_buf.append(c);
                        break;
                    }
            }
        }

        return str_buf.ToString();
    }

    public static string decodeString(string str)
    {
        StringBuffer str_buf = new StringBuffer();

        // The loop stops one character short, so a backslash always has a following character to
        // pair with. The last character is handled after the loop.
        int length = StringEx.Length(str) - 1;

        int i = 0;
        for (; i < length; i++)
        {
            char c = StringEx.charAt(str, i);

            if (c == '\\')
            {
                char c2 = StringEx.charAt(str, i + 1);

                switch (c2)
                {
                    case 'n':
                        str_buf.append("\n");
                        break;
                    case 'x':
                        str_buf.append(";");
                        break;
                    default:
                        {
                            str_buf.append('\\');
                            str_buf.append(c2);
                            break;
                        }
                }
                // Skips the character consumed as the second half of the escape pair.
                i++;
            }
            else
            {
                str_buf.append(c);
            }
        }

        // The last character is appended only if the loop ended exactly on it, meaning it was not
        // eaten by an escape. Example: "ab" ends with i == 1 == length, so 'b' is added. "a\x"
        // ends with i == 3, so nothing is added and the result is "a;". For "" length is -1, so
        // the result is "".
        if (length >= 0 && i == length)
        {
            str_buf.append(StringEx.charAt(str, length));
        }

        return str_buf.ToString();
    }


    public virtual int getItemCount()
    {
        return mParts.Length;
    }

    /// <summary>
    /// Indexes at or past the end yield null instead of throwing.
    /// </summary>
    public virtual string getItem(int nr)
    {
        if (nr >= mParts.Length)
        {
            return null;
        }
        return mParts[nr];
    }

    //	-------------------------------------------------------------------------------

    public TrackPointMetaInfo(string[] parts, int part_offset)
        : this(parts, parts.Length, part_offset)
    {
    }

    //	-------------------------------------------------------------------------------
    private void initMembers()
    {
        mParts = null;
        mFlags = 0;
    }
    /// <summary>
    /// Copies and decodes parts[part_offset] up to parts[Length - 1]. Length - part_offset must not
    /// be negative; the create factories check this and return null instead.
    /// </summary>
    public TrackPointMetaInfo(string[] parts, int Length, int part_offset)
    {
        initMembers();
        mParts = new string[Length - part_offset];

        for (int i = part_offset; i < Length; i++)
        {
            mParts[i - part_offset] = decodeString(parts[i]);
        }

        // Flags are derived only when exactly one item exists. Multi-item metadata keeps mFlags at
        // 0.
        if (mParts.Length == 1)
        {
            if (mParts[0].Equals("START") || mParts[0].Equals("END"))
            {
                mFlags |= FlagTempMetaData;
            }
            if (StringEx.startsWith(mParts[0], "#CMD"))
            {
                mFlags |= FlagCommand;
            }
        }
    }

    //	-------------------------------------------------------------------------------

    public TrackPointMetaInfo(string part) : this(new string[] { part }, 0)
    {
    }



    public static TrackPointMetaInfo createTempTrackPointMetaInfo(string part)
    {
        // The object initializer runs after the constructor. So mFlags becomes exactly
        // FlagTempMetaData, replacing any FlagCommand the constructor set for a "#CMD" part.
        return new TrackPointMetaInfo(part) { mFlags = FlagTempMetaData };
    }

    /// <summary>
    /// Produces the inverse of create(DataInputStream): encoded items joined by ';'. Zero items
    /// give "".
    /// </summary>
    public override string ToString()
    {
        StringBuffer str_buf = new StringBuffer();

        for (int i = getItemCount(), j = 0; j < i; j++)
        {
            if (j != 0)
            {
                str_buf.append(";");
            }
            str_buf.append(encodeString(getItem(j)));
        }

        return str_buf.ToString();
    }

    public virtual void toStream(DataOutputStream dout)
    {
        // writeUTF writes the string with a two-byte length prefix. It rejects strings whose
        // encoded form exceeds 65535 bytes.
        dout.writeUTF(ToString());
    }

    //	-------------------------------------------------------------------------------

    public static TrackPointMetaInfo create(string[] parts, int part_offset)
    {
        // An offset equal to parts.Length is accepted and gives an instance with zero items.
        if (parts == null || parts.Length - part_offset < 0)
        {
            return null;
        }

        return new TrackPointMetaInfo(parts, part_offset);
    }

    public static TrackPointMetaInfo create(string[] parts, int Length, int part_offset)
    {
        if (parts == null || Length - part_offset < 0)
        {
            return null;
        }
        return new TrackPointMetaInfo(parts, Length, part_offset);
    }

    //	-------------------------------------------------------------------------------
    public static TrackPointMetaInfo create(DataInputStream dis)
    {
        string str = dis.readUTF();

        // An empty stored string means no metadata, so null is returned.
        if (str == null || StringEx.Length(str) <= 0)
        {
            return null;
        }

        string[] parts = StringHelper.split(str, ';', -1);

        return create(parts, 0);
    }

    public static TrackPointMetaInfo createCommandMetaInfo(string command)
    {
        // The flags depend on the text: FlagCommand is set only if command starts with "#CMD".
        return new TrackPointMetaInfo(command);
    }
}

}
