/*
 * Describes one tour whose attributes are packed into its file name. An example is
 * "Alm+bHut_3_2_4_1200_15_240_473015112230_44.kml". fromUrl strips the directory and extension and
 * splits the rest on '_'. Field 0 is the escaped name; then come a 1-based type bit position,
 * difficulty, experience, altitude, length, duration in minutes, latitude and longitude as packed
 * degree-minute-second digits, and the flags. toUrl writes the same layout back. The name must be
 * parsed before the flags, because cryptFlags XORs the flags with the first two name characters in
 * both directions. mSort selects the key compareTo uses.
 */
namespace pelvabex.track.tour
{
    using System;
    using pelvabex.util;
    using pelvabex.location;
    using pelvabex.lang;

    using java.lang;

    using NumberFormatException = java.lang.NumberFormatException;
    using StringBuffer = java.lang.StringBuffer;

public class TrackItem : ObjectJava
{
    //-----------------------------------------------------------------
    //metadata_tour/APK_2_4_30015_13_10_15_4.95_11153_17000_12000&2312,7206.kml
    public const int NAME = 0;
    /// <summary>
    /// Positions of the '_'-separated fields. fromUrl's switch cases 0 to 8 use the same numbers.
    /// </summary>
    public const int TYPE = 1;
    public const int DIFFICULTY = 2;
    public const int EXPERIENCE = 3;
    public const int ALT = 4;
    public const int LENGTH = 5;
    public const int DURATION = 6; // Länge in Minuten
    public const int LOCATION = 7;
    public const int FLAGS = 8;
    //-----------------------------------------------------------------
    public const int FLAG_FREE_TOUR = 1;

    public string mUrl;
    public string mFromUrl;
    public string mName;
    /// <summary>
    /// Chooses the compareTo key (1 name, 2 difficulty, 3 altitude, 4 experience). Parsing never
    /// sets it.
    /// </summary>
    public int mSort;
    public int mType;
    /// <summary>
    /// Zero-based bit number of the type; mType holds the matching single-bit mask.
    /// </summary>
    public int mTypeIdx;
    public int mDifficulty;
    public int mExperience;
    public int mAlt;
    public int mLength;
    public int mDuration;
    public Coordinate mLocation;
    public int mFlags;

    //	-----------------------------------------------------------------
    public TrackItem(string name, string url)
    {
        // The first argument is parsed as the encoded file name and becomes mUrl. The second is
        // only stored in mFromUrl.
        fromUrl(name);
        mUrl = name;
        this.mFromUrl = url;
    }

    //	-----------------------------------------------------------------
    public TrackItem(string url)
    {
        fromUrl(url);
    }

    //	-----------------------------------------------------------------
    protected TrackItem()
    {
    }

    /// <summary>
    /// Sets or clears bit FLAG_FREE_TOUR and keeps all other flag bits.
    /// </summary>
    public virtual void setFreeTour(bool f)
    {
        if (f)
        {
            mFlags |= TrackItem.FLAG_FREE_TOUR;
        }
        else
        {
            mFlags &= ~TrackItem.FLAG_FREE_TOUR;
        }
    }

    //	-----------------------------------------------------------------
    public virtual bool isFreeTour()
    {
        return ((mFlags & TrackItem.FLAG_FREE_TOUR) != 0);
    }

    //	-----------------------------------------------------------------
    public virtual string toUrl()
    {
        // mLocation must be set before this runs. Example: name "Alm Hut", type 4, difficulty 2,
        // experience 4, alt 1200, length 15, duration 240, location 47.5042/11.375 and flags 1
        // give "Alm+bHut_3_2_4_1200_15_240_473015112230_44".
        StringBuffer sb = new StringBuffer();
        escapeString(sb, mName);
        sb.append('_');
        sb.append(int2bitpos(mType) + 1);
        sb.append('_');
        sb.append((int)mDifficulty);
        sb.append('_');
        sb.append((int)mExperience);
        sb.append('_');
        sb.append((int)mAlt);
        sb.append('_');
        sb.append((int)mLength);
        sb.append('_');
        sb.append((int)mDuration);
        sb.append('_');
        // Latitude and longitude are written back-to-back with no separator. fromUrl's case 7
        // depends on the fixed digit positions to split them.
        toDdmmss(sb, mLocation.getLatitude());
        toDdmmss(sb, mLocation.getLongitude());
        sb.append('_');
        // Flags are stored XORed with the name characters, and fromUrl applies the same XOR to
        // undo it.
        sb.append(cryptFlags(mFlags));

        return sb.ToString();
    }

    //	-----------------------------------------------------------------
    public virtual int cryptFlags(int f)
    {
        if (StringEx.Length(mName) >= 2)
        {
            byte c1 = (byte)StringEx.charAt(mName, 0);
            byte c2 = (byte)StringEx.charAt(mName, 1);
            f ^= c1;
            f ^= c2;
        }
        return f;
    }

    //	-----------------------------------------------------------------
    public virtual void fromUrl(string url)
    {
        // mUrl always keeps the full input. Only the part between the last '/' and the last '.' is
        // parsed.
        this.mUrl = url;

        int idx1 = StringEx.lastIndexOf(mUrl, '/');
        int idx2 = StringEx.lastIndexOf(mUrl, '.');
        string url2 = url;
        // With both '/' and '.', the directory and extension are cut off. With only '.', just the
        // extension is cut. Otherwise the whole string is parsed.
        if (idx1 != -1 && idx2 != -1)
        {
            url2 = StringEx.substring(mUrl, idx1 + 1, idx2);
        }
        else if (idx1 == -1 && idx2 != -1)
        {
            url2 = StringEx.substring(mUrl, 0, idx2);
        }

        string[] splitted = StringHelper.split(url2, '_', 99);

        // Fields beyond index 8 are ignored. Missing trailing fields leave their members at their
        // previous values.
        for (int i = 0; i < splitted.Length; i++)
        {
            string s = splitted[i];
            switch (i)
            {
                case 0:
                    {
                        StringBuffer sb=new StringBuffer();
                        unescapeString(sb, s);
                        mName = sb.ToString();
                        break;
                    }
                case 1:
                    {
                        // Type "3" gives mTypeIdx 2 and mType 4. toUrl writes int2bitpos(4) + 1 =
                        // 3 back.
                        mTypeIdx = IntegerJava.parseInt(s) - 1;
                        mType = 1 << mTypeIdx;
                        break;
                    }
                case 2:
                    {
                        mDifficulty = IntegerJava.parseInt(s);
                        break;
                    }
                case 3:
                    {
                        mExperience = IntegerJava.parseInt(s);
                        break;
                    }
                case 4:
                    {
                        mAlt = IntegerJava.parseInt(s);
                        break;
                    }
                case 5:
                    {
                        mLength = IntegerJava.parseInt(s);
                        break;
                    }
                case 6:
                    {
                        mDuration = IntegerJava.parseInt(s);
                        break;
                    }
                case 7:
                    {
                        // Inserts ':' and ',' to turn the digits into "dd:mm:ss,dd:mm:ss", which
                        // is then given to Coordinate. Each coordinate must have two degree digits
                        // after an optional '-'. Example: "473015112230" becomes
                        // "47:30:15,11:22:30".
                        StringBuffer buf = new StringBuffer(s);
                        int ptr=buf.charAt(0)=='-'?3:2;
                        buf.insert(ptr, ':');
                        ptr+=3;
                        buf.insert(ptr, ':');
                        ptr+=3;
                        buf.insert(ptr, ',');
                        // Looks past the inserted ',' to see whether the longitude starts with
                        // '-', which shifts its degree digits by one.
                        ptr+=buf.charAt(ptr+1)=='-'?4:3;
                        buf.insert(ptr, ':');
                        ptr+=3;
                        buf.insert(ptr, ':');

                        mLocation = new Coordinate(buf.ToString());
                        break;
                    }
                case 8:
                    {
                        // mName must already be parsed from field 0, since cryptFlags reads it.
                        mFlags = cryptFlags(IntegerJava.parseInt(s));
                        break;
                    }
            }
        }
    }

    //	-----------------------------------------------------------------
    public static void escapeString(StringBuffer sb, string str)
    {
        for (int i = StringEx.Length(str), j = 0; j < i; j++)
        {
            char c = StringEx.charAt(str, j);
            if (c == (char)0xC4)
            {
                sb.append('+');
                sb.append('A');
            }
            else if (c == (char)0xE4)
            {
                sb.append('+');
                sb.append('a');
            }
            else if (c == (char)0xD6)
            {
                sb.append('+');
                sb.append('O');
            }
            else if (c == (char)0xF6)
            {
                sb.append('+');
                sb.append('o');
            }
            else if (c == (char)0xDC)
            {
                sb.append('+');
                sb.append('U');
            }
            else if (c == (char)0xFC)
            {
                sb.append('+');
                sb.append('u');
            }
            else if (c == (char)0xDF)
            {
                sb.append('+');
                sb.append('s');
            }
            else if (c == ' ')
            {
                sb.append('+');
                sb.append('b');
            }
            else if (c == '_')
            {
                sb.append('+');
                sb.append('l');
            }
            else if (c == '+')
            {
                sb.append('+');
                sb.append('p');
            }
            else if (c == '.')
            {
                sb.append('+');
                sb.append('d');
            }
            else if ('A' <= c && c <= 'Z' || 'a' <= c && c <= 'z' || '0' <= c && c <= '9')
            {
                sb.append(c);
            }
            else
            {
                // though, nothing unkwon shuld be found ...
                sb.append('+');
                sb.append('b'); // whitepace
            }
        }
    }

    //	-----------------------------------------------------------------
    public static void unescapeString(StringBuffer sb, string str)
    {
        for (int i = StringEx.Length(str), j = 0; j < i; j++)
        {
            char c = StringEx.charAt(str, j);
            if (c == '+')
            {
                j++;
                c = StringEx.charAt(str, j);
                switch (c)
                {
                    case 'A':
                        {
                            sb.append('Ä');
                            break;
                        }
                    case 'a':
                        {
                            sb.append('ä');
                            break;
                        }
                    case 'O':
                        {
                            sb.append('Ö');
                            break;
                        }
                    case 'o':
                        {
                            sb.append('ö');
                            break;
                        }
                    case 'U':
                        {
                            sb.append('Ü');
                            break;
                        }
                    case 'u':
                        {
                            sb.append('ü');
                            break;
                        }
                    case 's':
                        {
                            sb.append('ß');
                            break;
                        }
                    case 'b':
                        {
                            sb.append(' ');
                            break;
                        }
                    case 'l':
                        {
                            sb.append('_');
                            break;
                        }
                    case 'p':
                        {
                            sb.append('+');
                            break;
                        }
                    case 'd':
                        {
                            sb.append('.');
                            break;
                        }
                    default:
                        {
                            sb.append(c);
                            break;
                        }
                }
            }
            else
            {
                sb.append(c);
            }
        }
    }


    //	-----------------------------------------------------------------
    public static int int2bitpos(int value)
    {
        // Returns the position of the highest set bit. 1 gives 0, 4 gives 2, and 6 also gives 2.
        // Negative input gives 0, and 0 throws IllegalArgumentException.
        int result = 0;

        if (value < 0)
        {
            return 0;
        }

        while (true)
        {
            if (value == 1)
            {
                return result;
            }
            if (value == 0)
            {
                throw new IllegalArgumentException("int2bytepos - Ungültiger Wert " + value);
            }
            value = value >> 1;
            result++;
        }
    }

    /// <summary>
    /// Writes the absolute value as truncated degrees, minutes and seconds, each zero-padded to at
    /// least two digits, after a '-' for negatives. Example: 47.5042 gives d 47, m 30 (30.252
    /// truncated) and s 15 (15.12 truncated), so the output is "473015". Degrees of 100 or more
    /// give three digits.
    /// </summary>
    public static void toDdmmss(StringBuffer sb, double value)
    {
        string negative = "";
        if (value < 0)
        {
            negative = "-";
            value = -1 * value;
        }
        int d = (int)value;
        int m = (int)((value - d) * 60);
        int s = (int)((((value - d) * 60) - m) * 60);

        sb.append(negative);

        if (d < 10)
        {
            sb.append('0');
        }
        sb.append(d);

        if (m < 10)
        {
            sb.append('0');
        }
        sb.append(m);

        if (s < 10)
        {
            sb.append('0');
        }
        sb.append(s);
    }

    //	-----------------------------------------------------------------
    public virtual string toString2()
    {
        return StringTable.mNmsAdrDlg_Name + " " + mName
            + " " + StringTable.mNmsAdrDlg_Type + " " + mType
            + " " + StringTable.mTrackStatistic_Duration + ": " + mDuration
            + " " + StringTable.mTrackStatistic_Height + ": " + mAlt
            + " " + StringTable.mDifficulty + ": " + mDifficulty
            + " " + StringTable.mSortErlebnis + ": " + mExperience
            + " " + StringTable.mPositionShort + ": " + mLocation
            + " " + StringTable.mFlag + ": " + mFlags
            ;
    }

    public override string ToString()
    {
        // Shows the duration as hours '.' minutes from the stored minutes. For example, 135 gives
        // "2.15".
        return StringTable.mTrackStatistic_DurationHours + (mDuration / 60) + "." + (mDuration % 60)
        + " " + StringTable.mTrackStatistic_HeightM + mAlt
        ;
    }

    //	-----------------------------------------------------------------
    public virtual int compareTo(TrackItem another)
    {
        // Name sorts ascending. Difficulty, altitude and experience sort descending, since
        // another's value comes first in the subtraction. Any other mSort makes all items equal.
        switch (mSort)
        {
            case 1:
                {
                    return StringEx.compareTo(mName, another.mName);
                }
            case 2:
                {
                    return another.mDifficulty - mDifficulty;
                }
            case 3:
                {
                    return another.mAlt - mAlt;
                }
            case 4:
                {
                    return another.mExperience - mExperience;
                }
            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Equality uses only the name. An item without a name equals nothing.
    /// </summary>
    public override bool Equals(object another)
    {
        if (mName == null)
        {
            return false;
        }

        return mName.Equals(((TrackItem)another).mName);
    }
}

}
