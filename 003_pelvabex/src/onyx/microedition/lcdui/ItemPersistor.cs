/*
 * Saves and restores the contents of ChoiceGroup and TextField controls as one string property. On
 * store, the per-control states are joined with '@'; on load, the string is split and each piece
 * is applied to the control at the same index. The controls array must be passed in the same order
 * on both sides. Failures are logged, never thrown.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.util;

namespace onyx.microedition.lcdui
{
    public class ItemPersistor : java.lang.ObjectJava
    {
        public const char MultiStateSeparator = '@';

        /// <summary>
        /// A missing or empty property leaves every control unchanged.
        /// </summary>
        public static void loadStateFromProperty(string propertyName, object[] controls)
        {
            try
            {
                string mProperty = PropertyManagerMe.getInstance().getProperty(propertyName);
                if (mProperty != null && mProperty.Length > 0)
                {
                    applyState(controls, mProperty);
                }
            }
            catch (Exception ex)
            {
                Log.logErrorNoUi("#loadState(" + propertyName + ")", ex);
            }
        }

        public static void storeStateInProperty(string propertyName, object[] controls)
        {
            try
            {
                string state = extractState(controls);
                Log.println("storeState: " + state);
                PropertyManagerMe.getInstance().setProperty(propertyName, state);
            }
            catch (Exception ex)
            {
                Log.logErrorNoUi("#storeState(" + propertyName + ")", ex);
            }
        }

        /// <summary>
        /// States are joined in array order and no escaping is done, so an '@' inside a text field
        /// breaks the split on reload. Every state after the first is preceded by a separator,
        /// even when a state is empty.
        /// </summary>
        public static string extractState(object[] controls)
        {
            java.lang.StringBuffer stringBuffer = new java.lang.StringBuffer();
            for (int i = 0; i < controls.Length; i++)
            {
                if (i > 0)
                {
                    stringBuffer.append('@');
                }
                // For example, a choice group showing "Walk" followed by a text field holding
                // "abc" gives "Walk@abc".
                stringBuffer.append(createStateManager(controls[i]).extractState(controls[i]));
            }
            return stringBuffer.ToString();
        }

        public static void applyState(object[] controls, string state)
        {
            // Pieces beyond the number of controls are ignored. When there are fewer pieces than
            // controls, the remaining controls are left untouched.
            string[] array = StringHelper.split(state, '@', controls.Length);
            for (int i = 0; i < array.Length; i++)
            {
                if (i < controls.Length)
                {
                    createStateManager(controls[i]).applyState(controls[i], array[i]);
                }
            }
        }

        /// <summary>
        /// Any other control type throws. The store and load wrappers catch this, so one
        /// unsupported control stops the whole store, or stops a load after the earlier controls
        /// are already applied.
        /// </summary>
        public static IItemStateManager createStateManager(object control)
        {
            if (control is ChoiceGroup)
            {
                return new ChoiceGroupStateManager();
            }
            if (control is TextField)
            {
                return new TextFieldStateManager();
            }
            throw new java.lang.RuntimeException("#Could not create IItemStateManager for \"" + control.GetType().FullName + "\"!");
        }

        public class ChoiceGroupStateManager : java.lang.ObjectJava, IItemStateManager
        {
            /// <summary>
            /// The selected item's text is saved rather than its index, so the state survives a
            /// reordering of items. With no selection, the state is "".
            /// </summary>
            public virtual string extractState(object item)
            {
                ChoiceGroup choiceGroup = (ChoiceGroup)item;
                int selectedIndex = choiceGroup.getSelectedIndex();
                if (selectedIndex >= 0)
                {
                    return choiceGroup.getString(selectedIndex);
                }
                return "";
            }

            /// <summary>
            /// Text that matches no item produces an index outside the range, and the current
            /// selection is kept.
            /// </summary>
            public virtual void applyState(object item, string state)
            {
                ChoiceGroup choiceGroup = (ChoiceGroup)item;
                int indexFromString = ChoiceGroupUtility.getIndexFromString(choiceGroup, state);
                if (indexFromString >= 0 && indexFromString < choiceGroup.size())
                {
                    choiceGroup.setSelectedIndex(indexFromString, true);
                }
            }
        }

        public class TextFieldStateManager : java.lang.ObjectJava, IItemStateManager
        {
            public virtual string extractState(object item)
            {
                TextField textField = (TextField)item;
                return textField.getString();
            }

            /// <summary>
            /// The stored text is written back exactly as it is.
            /// </summary>
            public virtual void applyState(object item, string state)
            {
                TextField textField = (TextField)item;
                textField.setString(state);
            }
        }

        public interface IItemStateManager
        {
            string extractState(object item);

            void applyState(object item, string state);
        }
    }
}
