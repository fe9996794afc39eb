/*
 * Routes document command strings: the overview command goes to a menu callback held in static
 * fields, web and phone links go to the platform, and anything else is reported as unhandled.
 * setCallback must run first for the overview command to reach a listener, and all callers share
 * that one registration.
 */
using System;
using pelvabex.apps.common;
using pelvabex.util;

namespace pelvabex.gui.doc
{
    public class Document : java.lang.ObjectJava
    {

        public const int SIZE_MODE_FULL_SIZE = 0;
        public const int SIZE_MODE_HALF_SIZE_TOP = 1;
        public const int SIZE_MODE_HALF_SIZE_BOTTOM = 2;

        public const String OVERVIEW = "OVERVIEW";

        /// <summary>
        /// Stored together by setCallback; the id is passed back unchanged when the overview
        /// command fires.
        /// </summary>
        public static IMenuCallback mDocListCallback = null;
        public static java.lang.Integer mDocListCallbackId = null;

        public static void setCallback(pelvabex.apps.common.IMenuCallback cb, java.lang.Integer id)
        {
            mDocListCallback = cb;
            mDocListCallbackId = id;
        }

        // returns true if the document was handeled in this method
        public static bool fireCommand(String c)
        {
            // Ignores case, so "overview" also matches.
            if (StringEx.equalsIgnoreCase(OVERVIEW, c))
            {
                if (mDocListCallback != null)
                {
                    mDocListCallback.onMenuItemSelected(mDocListCallbackId);
                }
                // Returns true even with no callback registered, so the command is consumed
                // silently.
                return true;
            }
            else if (StringEx.startsWith(c, "http://") || StringEx.startsWith(c, "tel:"))
            {
                try
                {
                    pelvabex.apps.common.Application.getInstance().getMidlet().platformRequest(c);
                    return true;
                }
                catch (System.Exception e)
                {
                    // A failed platform request is logged, then falls through to return false.
                    Log.logErrorNoUi("Starting Url " + c, e);
                }
            }
            return false;
        }

        public static void buildDocument(String fn, int size_mode)
        {
        }

        public static void buildAndShowDocumentAsync(String fn, int size_mode, javax.microedition.lcdui.Image typeIcon, String typeString)
        {
        }

    }
}
