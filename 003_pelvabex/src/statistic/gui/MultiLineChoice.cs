/*
 * Shows one check box per name, labelled with its name and value, and can replace the values later
 * while keeping the ticks. Index i of the names, values, enabled flags and choice items refers to
 * the same entry.
 */
using javax.microedition.lcdui;

namespace pelvabex.statistic.gui
{
    /// <summary>
    /// A list of check boxes, one per statistic value, each showing the name and the current value.
    /// </summary>
    public class MultiLineChoice : ChoiceGroup
    {
        public string[] mNames;

        public MultiLineChoice(string[] names, bool[] enabled, string[] values) : base(null, Choice.MULTIPLE)
        {
            mNames = names;
            for (int i = 0; i < names.Length; i++)
            {
                append(line(i, values), null);
                // With a null or too short enabled array, the extra boxes start unticked.
                setSelectedIndex(i, enabled != null && i < enabled.Length && enabled[i]);
            }
        }

        /// <summary>
        /// A missing value, or one equal to the name, shows the name alone; for example "Speed"
        /// with "12.3" gives "Speed: 12.3".
        /// </summary>
        private string line(int i, string[] values)
        {
            string v = values != null && i < values.Length ? values[i] : null;
            return v == null || v.Equals(mNames[i]) ? mNames[i] : mNames[i] + ": " + v;
        }

        public virtual bool[] isCheckBoxEnabled()
        {
            bool[] res = new bool[size()];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = isSelected(i);
            }
            return res;
        }

        /// <summary>Shows new values; the check boxes keep their state.</summary>
        public virtual void update(string[] values)
        {
            // The ticks are read before relabelling and put back per index after each set.
            bool[] sel = isCheckBoxEnabled();
            for (int i = 0; i < mNames.Length && i < size(); i++)
            {
                set(i, line(i, values), null);
                setSelectedIndex(i, sel[i]);
            }
        }
    }
}
