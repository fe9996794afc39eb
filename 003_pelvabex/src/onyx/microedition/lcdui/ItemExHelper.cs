/*
 * Casts an LCDUI Item to IItemEx with as, returning null when it does not implement it.
 */
using System;

namespace onyx.microedition.lcdui
{
    using pelvabex.util;
    using javax.microedition.lcdui;

    public class ItemExHelper : java.lang.ObjectJava
    {
        public static IItemEx toItemEx(Item item)
        {
            Object asItemEx = item;
            return asItemEx as IItemEx;
        }
    }
}
