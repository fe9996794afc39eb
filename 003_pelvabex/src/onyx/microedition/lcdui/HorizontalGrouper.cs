/*
 * Groups two to four lcdui items in a row through HorizontalGrouperBase. The create overloads
 * spare the caller from building the array. Each wraps its items, in argument order, as
 * GrouperItem with the same second argument 1 and passes them to the constructor, which hands them
 * straight to the base class.
 */
namespace onyx.microedition.lcdui
{

    using Item = global::javax.microedition.lcdui.Item;

    public class HorizontalGrouper : global::onyx.microedition.lcdui.HorizontalGrouperBase
    {

        /// <summary>
        /// Takes a prepared array, for item counts or second values that the create overloads do
        /// not cover.
        /// </summary>
        public HorizontalGrouper(global::onyx.microedition.lcdui.GrouperItem[] groupedItems) : base(groupedItems)
        {
        }

        /// <summary>
        /// Array order follows argument order, and every item gets the value 1, so none is set
        /// apart from the others.
        /// </summary>
        public static global::onyx.microedition.lcdui.HorizontalGrouper create(global::javax.microedition.lcdui.Item item0, global::javax.microedition.lcdui.Item item1)
        {
            return new global::onyx.microedition.lcdui.HorizontalGrouper(new global::onyx.microedition.lcdui.GrouperItem[]{new global::onyx.microedition.lcdui.GrouperItem(item0, 1), new global::onyx.microedition.lcdui.GrouperItem(item1, 1)});
        }

        public static global::onyx.microedition.lcdui.HorizontalGrouper create(global::javax.microedition.lcdui.Item item0, global::javax.microedition.lcdui.Item item1, global::javax.microedition.lcdui.Item item2)
        {
            return new global::onyx.microedition.lcdui.HorizontalGrouper(new global::onyx.microedition.lcdui.GrouperItem[]{new global::onyx.microedition.lcdui.GrouperItem(item0, 1), new global::onyx.microedition.lcdui.GrouperItem(item1, 1), new global::onyx.microedition.lcdui.GrouperItem(item2, 1)});
        }

        public static global::onyx.microedition.lcdui.HorizontalGrouper create(global::javax.microedition.lcdui.Item item0, global::javax.microedition.lcdui.Item item1, global::javax.microedition.lcdui.Item item2, global::javax.microedition.lcdui.Item item3)
        {
            return new global::onyx.microedition.lcdui.HorizontalGrouper(new global::onyx.microedition.lcdui.GrouperItem[]{new global::onyx.microedition.lcdui.GrouperItem(item0, 1), new global::onyx.microedition.lcdui.GrouperItem(item1, 1), new global::onyx.microedition.lcdui.GrouperItem(item2, 1), new global::onyx.microedition.lcdui.GrouperItem(item3, 1)});
        }
    }
}
