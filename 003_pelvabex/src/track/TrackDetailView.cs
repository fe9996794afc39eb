/*
 * Handles track file names that carry statistics between the first '#' and the last '.', as in
 * "tour#12#450#130.kml". getName removes that section for display. getDetail turns it into
 * labelled length, height and duration text. getDetailTail copies the section from one name onto
 * another name.
 */
using System;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.util;
namespace pelvabex.track
{
    using java.lang;

public class TrackDetailView : ObjectJava, FileDetailView
{
    /// <summary>
    /// Example: "tour#12#450#130.kml" gives prefix "tour" and suffix ".kml", so the result is
    /// "tour.kml". A name lacking either '#' or '.' is returned unchanged.
    /// </summary>
    public virtual string getName(string src)
    {
        if (src == null)
        {
            return "";
        }

        int hash_idx = StringEx.indexOf(src, '#');
        int suffix_idx = StringEx.lastIndexOf(src, '.');

        if (hash_idx != -1 && suffix_idx != -1)
        {
            string prefix = StringEx.substring(src, 0, hash_idx);
            string suffix = StringEx.substring(src, suffix_idx);

            return prefix + suffix;
        }
        else
        {
            return src;
        }
    }

    public virtual string getDetail(string src)
    {
        if (src == null)
        {
            return "";
        }

        // Any exception while parsing is logged and treated like a name without statistics, giving
        // "".
        try
        {
            int hash_idx = StringEx.indexOf(src, '#');
            int suffix_idx = StringEx.lastIndexOf(src, '.');

            if (hash_idx != -1 && suffix_idx != -1)
            {
                // For "tour#12#450#130.kml" the substring is "#12#450#130". The tokenizer yields
                // "12", "450" and "130". These become "Length:12 Height:450 Duration:130", with
                // the labels taken from StringTable. Missing tokens simply shorten the text.
                StringTokenizer st = new StringTokenizer(StringEx.substring(src, hash_idx, suffix_idx), "#");

                StringBuffer buf = new StringBuffer();

                if (st.hasMoreTokens())
                {
                    buf.append(StringTable.mTrackStatistic_Length); buf.append(":"); buf.append(st.nextToken());
                }
                if (st.hasMoreTokens())
                {
                    buf.append(" "); buf.append(StringTable.mTrackStatistic_Height); buf.append(":"); buf.append(st.nextToken());
                }
                if (st.hasMoreTokens())
                {
                    buf.append(" "); buf.append(StringTable.mTrackStatistic_Duration); buf.append(":"); buf.append(st.nextToken());
                }

                return buf.ToString();
            }
        }
        catch (System.Exception exc)
        {
            Log.logErrorNoUi("TrackDetailView.getDetail()" + src, exc);
        }

        return "";
    }

    /// <summary>
    /// Example: tar "new.kml" with src "tour#12#450#130.kml" gives "new" + "#12#450#130.kml", which
    /// is "new#12#450#130.kml". Without a '.' in tar or a '#' in src, tar is returned as is.
    /// </summary>
    public virtual string getDetailTail(string tar, string src)
    {
        int suffix_idx_tar = StringEx.lastIndexOf(tar, '.');
        int hash_idx_src = StringEx.indexOf(src, '#');

        if (hash_idx_src != -1 && suffix_idx_tar != -1)
        {
            return StringEx.substring(tar, 0, suffix_idx_tar) + StringEx.substring(src, hash_idx_src);
        }
        else
        {
            return tar;
        }
    }
}

}
