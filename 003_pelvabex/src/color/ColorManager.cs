/*
 * Keeps the application's colour list: a fixed set of built-in entries followed by user-defined
 * ones, restored from and saved to the property color.usercolors. Entries live in the Vector
 * mColors. After every change, updateColorArrays copies them into the array mColorEntries, which
 * getColors, getColorByIdx, findByHexString and getUserColorsAsString read, so that copy must run
 * before those calls see a change. The single shared instance is made lazily by getInstance. Its
 * constructor resets to the built-ins, then loads the saved user colours, logging rather than
 * throwing if that fails.
 */
namespace pelvabex.color
{

    using System;
    using StringBuffer = java.lang.StringBuffer;
    using PropertyManagerMe = pelvabex.util.PropertyManagerMe;
    using Vector = global::java.util.Vector;


    /// <summary>
    /// This class manages the registration and usage of colors used in this
    /// application.
    /// </summary>
    public class ColorManager : global::java.lang.ObjectJava
    {

        public const string PropertyUserDefinedColors = "color.usercolors";
        /// <summary>
        /// Creates the backing vector; it must exist before reset, which empties and refills it.
        /// </summary>
        private new void initMembers()
        {
            this.mColors = new global::java.util.Vector();
        }
        internal ColorManager()
        {
            this.initMembers();
            // reset fills in the built-ins even when no saved user colours exist;
            // setUserColorsFromString resets again before adding its own entries.
            this.reset();
            try
            {
                // Any failure while reading or applying the saved colours is caught below and
                // logged, so construction still completes.
                string str = global::pelvabex.util.PropertyManagerMe.getInstance().getProperty(ColorManager.PropertyUserDefinedColors);
                if (str != null && str.Length > 0)
                {
                    this.setUserColorsFromString(str);
                }
            }
            catch (System.Exception e)
            {
                global::pelvabex.util.Log.logErrorNoUi("#getUserColors", e);
            }
        }
        public static global::pelvabex.color.ColorManager getInstance()
        {
            // Created on first use; later calls return the same object.
            if (global::pelvabex.color.ColorManager.mInstance == null)
            {
                global::pelvabex.color.ColorManager.mInstance = new global::pelvabex.color.ColorManager();
            }

            return global::pelvabex.color.ColorManager.mInstance;
        }

        /// <summary>
        /// Adds the entry unless an equal one is already in mColors, rebuilds the array, then
        /// stores all user-defined entries as one string under color.usercolors. A duplicate
        /// returns false, yet the rebuild and the save still run. An empty string (no user-defined
        /// entries) is not written, and a storage error is logged, not thrown.
        /// </summary>
        public virtual bool registerColor(global::pelvabex.color.ColorEntry newEntry)
        {
            bool res = this.registerColorInternal(newEntry);
            this.updateColorArrays();
            try
            {
                string asString = this.getUserColorsAsString();
                if (asString.Length > 0)
                {
                    global::pelvabex.util.PropertyManagerMe.getInstance().setProperty(global::pelvabex.color.ColorManager.PropertyUserDefinedColors, asString);
                }
            }
            catch (System.Exception e)
            {
                global::pelvabex.util.Log.logErrorNoUi("#setUserColors", e);
            }

            return res;
        }

        public virtual bool unregisterColor(global::pelvabex.color.ColorEntry color)
        {
            // Removes the first element equal to color and returns false if none matched; the
            // array is then rebuilt.
            bool res = this.mColors.removeElement(color);
            this.updateColorArrays();
            return res;
        }

        public virtual global::pelvabex.color.ColorEntry[] getColors()
        {
            // Returns the array from the latest updateColorArrays call; each rebuild makes a new
            // array, so one handed out earlier is not changed by later registrations.
            return this.mColorEntries;
        }

        /// <summary>
        /// Text starting with '#' becomes a colour value that is matched against the registered
        /// entries; without a match, a fresh, unregistered entry named by colorToHex of that value
        /// is returned. Any other text is parsed as a decimal index and looked up on the shared
        /// instance, e.g. "2" gives Blue after a reset.
        /// </summary>
        public virtual global::pelvabex.color.ColorEntry findByHexString(string hexColor)
        {
            if (global::System.StringEx.startsWith(hexColor, "#"))
            {
                int colValue = global::pelvabex.color.ColorEntry.hexColorToInt(hexColor);
                pelvabex.color.ColorEntry[] allCols = this.getColors();
                for (int i = 0; i < allCols.Length; i++)
                {
                    if (allCols[i].mColorValue == colValue)
                    {
                        return allCols[i];
                    }
                }

                return new global::pelvabex.color.ColorEntry(colValue, global::pelvabex.color.ColorEntry.colorToHex(colValue));
            }
            else
            {
                return global::pelvabex.color.ColorManager.getInstance().getColorByIdx(global::java.lang.IntegerJava.parseInt(hexColor));
            }
        }

        /// <summary>
        /// Indices at or beyond the array length return Default instead of failing; with only the
        /// 13 built-ins, index 13 gives Default.
        /// </summary>
        public virtual global::pelvabex.color.ColorEntry getColorByIdx(int idx)
        {
            if (idx < this.mColorEntries.Length)
            {
                return this.mColorEntries[idx];
            }
            else
            {
                return global::pelvabex.color.ColorManager.Default;
            }
        }

        /// <summary>
        /// Drops every entry, user-defined ones included, and registers the built-ins in a fixed
        /// order, which fixes their indices for getColorByIdx.
        /// </summary>
        public virtual void reset()
        {
            this.mColors.removeAllElements();
            this.registerColors(new global::pelvabex.color.ColorEntry[]{global::pelvabex.color.ColorManager.Magenta, global::pelvabex.color.ColorManager.Red, global::pelvabex.color.ColorManager.Blue, global::pelvabex.color.ColorManager.Green, global::pelvabex.color.ColorManager.Yellow, global::pelvabex.color.ColorManager.Orange, global::pelvabex.color.ColorManager.Black, global::pelvabex.color.ColorManager.White, global::pelvabex.color.ColorManager.Tuerkis, global::pelvabex.color.ColorManager.TuerkisLight, global::pelvabex.color.ColorManager.YellowGreen, global::pelvabex.color.ColorManager.Lila, global::pelvabex.color.ColorManager.Menu});
        }

        /// <summary>
        /// Duplicates are detected with Vector.contains. The array is not rebuilt here, so
        /// updateColorArrays has to follow, as it does in registerColor, registerColors and
        /// setUserColorsFromString.
        /// </summary>
        public virtual bool registerColorInternal(global::pelvabex.color.ColorEntry newEntry)
        {
            if (this.mColors.contains(newEntry))
            {
                return false;
            }

            this.mColors.addElement(newEntry);
            return true;
        }

        public virtual void registerColors(global::pelvabex.color.ColorEntry[] color)
        {
            // i holds the length and ii is the index; duplicates are skipped without notice.
            for (int i = color.Length, ii = 0; ii < i; ii++)
            {
                this.registerColorInternal(color[ii]);
            }

            this.updateColorArrays();
        }

        /// <summary>
        /// Copies mColors into a new array in the same order and swaps it in.
        /// </summary>
        public virtual void updateColorArrays()
        {
            int size = this.mColors.size();
            global::pelvabex.color.ColorEntry[] allEntries = new global::pelvabex.color.ColorEntry[size];
            for (int i = 0; i < size; i++)
            {
                global::pelvabex.color.ColorEntry curEntry = ((global::pelvabex.color.ColorEntry)this.mColors.elementAt(i));
                allEntries[i] = (global::pelvabex.color.ColorEntry)curEntry;
            }

            this.mColorEntries = allEntries;
        }

        /// <summary>
        /// Reads the array, not the vector, so it reflects the last updateColorArrays call. Only
        /// entries with mUserDefined set are serialized, each appending its own text to the buffer;
        /// with none, the result is an empty string.
        /// </summary>
        public virtual global::System.String getUserColorsAsString()
        {
            global::java.lang.StringBuffer sb = new global::java.lang.StringBuffer();
            for (int i = 0; i < this.mColorEntries.Length; i++)
            {
                global::pelvabex.color.ColorEntry entry = this.mColorEntries[i];
                if (entry.mUserDefined)
                {
                    entry.serialize(sb);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses getUserColorsAsString. It resets to the built-ins, splits the text on character
        /// 59 into up to 9999 entries, and splits each entry on character 44 into at most two
        /// parts: a decimal colour value and a description.
        /// </summary>
        public virtual void setUserColorsFromString(string str)
        {
            this.reset();
            string[] entries = global::pelvabex.util.StringHelper.split(str, 59, 9999);
            foreach (string curEntryStr in entries)
            {
                string[] entry = global::pelvabex.util.StringHelper.split(curEntryStr, 44, 2);
                int colorValue = global::java.lang.IntegerJava.parseInt(entry[0]);
                string desc = entry[1];
                // Built with the two-argument constructor, so ColorEntry decides whether these
                // count as user-defined.
                this.registerColorInternal(new global::pelvabex.color.ColorEntry(colorValue, desc));
            }

            this.updateColorArrays();
        }

        /// <summary>
        /// Declared before the colour entries so it is already set when their static initializers
        /// run.
        /// </summary>
        public static bool NotUserDefined = false;
        /// <summary>
        /// Shared instance, assigned only by getInstance.
        /// </summary>
        public static ColorManager mInstance;

        /// <summary>
        /// Built-in entries: colour values as given, names from the string table, and
        /// NotUserDefined as the third argument.
        /// </summary>
        public static ColorEntry Magenta = new ColorEntry(unchecked((int)0xA0F020F0), pelvabex.lang.StringTable.mColorMagenta, NotUserDefined);

        public static ColorEntry Red = new ColorEntry(unchecked((int)0xA0F01F03), pelvabex.lang.StringTable.mColorRed, NotUserDefined);

        public static ColorEntry Blue = new ColorEntry(unchecked((int)0xA00000F0), pelvabex.lang.StringTable.mColorBlue, NotUserDefined);

        public static ColorEntry Green = new ColorEntry(unchecked((int)0xA04BFF04), pelvabex.lang.StringTable.mColorGreen, NotUserDefined);

        public static ColorEntry Yellow = new ColorEntry(unchecked((int)0xA0F9F003), pelvabex.lang.StringTable.mColorYellow, NotUserDefined);

        public static ColorEntry Orange = new ColorEntry(unchecked((int)0xFFFD7B1C), pelvabex.lang.StringTable.mColorOrange, NotUserDefined);

        public static ColorEntry Black = new ColorEntry(unchecked((int)0xFF000000), pelvabex.lang.StringTable.mColorBlack, NotUserDefined);

        public static ColorEntry White = new ColorEntry(unchecked((int)0xFFFFFFFF), pelvabex.lang.StringTable.mColorWhite, NotUserDefined);

        public static ColorEntry Tuerkis = new ColorEntry(unchecked((int)0xFF00A2E8), pelvabex.lang.StringTable.mColorTuerkis, NotUserDefined);

        public static ColorEntry TuerkisLight = new ColorEntry(unchecked((int)0xFF99D9EA), pelvabex.lang.StringTable.mColorTuerkisLight, NotUserDefined);

        public static ColorEntry YellowGreen = new ColorEntry(unchecked((int)0xFFB5E61D), pelvabex.lang.StringTable.mColorYellowGreen, NotUserDefined);

        public static ColorEntry Lila = new ColorEntry(unchecked((int)0xFFA349A4), pelvabex.lang.StringTable.mColorLila, NotUserDefined);

        /// <summary>
        /// Sets every bit of the top byte and ORs in GuiMaster.MENU_COLOR, so the top byte is full
        /// whatever that constant carries there.
        /// </summary>
        public static ColorEntry Menu = new ColorEntry(unchecked((int)0xFF000000) | pelvabex.gui.GuiMaster.MENU_COLOR, pelvabex.lang.StringTable.mColorMenu, NotUserDefined);

        /// <summary>
        /// Fallback for out-of-range indices; the same object as Magenta, not a separate entry.
        /// </summary>
        public static ColorEntry Default = Magenta;

        /// <summary>
        /// Master list changed by registration and removal, kept in registration order.
        /// </summary>
        public global::java.util.Vector mColors;

        /// <summary>
        /// Array copy of mColors used by every reader; it lags behind until updateColorArrays runs.
        /// </summary>
        public ColorEntry[] mColorEntries;
    }
}
