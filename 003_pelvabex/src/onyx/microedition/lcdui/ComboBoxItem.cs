/*
 * Offers arbitrary objects in a popup ChoiceGroup, showing each by its ToString text. It remembers
 * the row index of every object so that selections can be read and set as objects rather than as
 * indices.
 */
using System;

namespace onyx.microedition.lcdui
{
    using pelvabex.util;
    using javax.microedition.lcdui;
    using java.util;
    using java.lang;

    public class ComboBoxItem : ChoiceGroup
    {
        // Index to object map
        public Hashtable<Integer, Object> mIndex2Item;

        private void initMembers()
        {
            mIndex2Item = new Hashtable<Integer, Object>();
        }

        public ComboBoxItem(String title, Object[] items)
            : base(title, Choice.POPUP)
        {
            initMembers();
            foreach (Object item in items)
            {
                addItem(item);
            }
        }

        public virtual void addItem(Object object2)
        {
            // append returns the new row's index, which becomes the key back to the object.
            int idx = append(object2.ToString(), null);
            mIndex2Item.put(idx, object2);
        }

        public virtual Object getSelectedObject()
        {
            int idx = getSelectedIndex();
            return mIndex2Item.@get(idx);
        }

        /// <summary>
        /// Compares by reference (==), not equals; when no stored object matches, the selection
        /// stays as it was.
        /// </summary>
        public virtual void setSelectedObject(Object obj)
        {
            Enumeration<Integer> allIdx = mIndex2Item.keys();
            while (allIdx.hasMoreElements())
            {
                Integer curIdx = allIdx.nextElement();
                Object curObj = mIndex2Item.@get(curIdx);
                if (curObj == obj)
                {
                    setSelectedIndex(curIdx.intValue(), true);
                    return;
                }
            }
        }
    }
}
