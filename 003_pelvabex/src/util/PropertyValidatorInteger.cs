/*
 * Checks that a string parses as an integer and optionally lies within a range. The range applies
 * only when the minimum is below the maximum, and zeroReset lets 0 pass anyway. On failure it
 * stores a localized message through setLastErrorInfo and returns false; parse errors get the
 * unknown-value message along with the exception text.
 */
using System;
using java.lang;
using pelvabex.lang;

namespace pelvabex.util
{
    public class PropertyValidatorInteger : PropertyValidator
    {
        /// <summary>
        /// Min and max both stay 0, so only the parse is checked.
        /// </summary>
        public PropertyValidatorInteger()
        {
            initMembers();
        }

        public PropertyValidatorInteger(int min_value, int max_value)
        {
            initMembers();
            this.mMinValue = min_value;
            this.mMaxValue = max_value;
        }

        public PropertyValidatorInteger(int min_value, int max_value, bool zeroReset)
        {
            initMembers();
            this.mMinValue = min_value;
            this.mMaxValue = max_value;
            this.mZeroReset = zeroReset;
        }

        private void initMembers()
        {
            mMinValue = 0;
            mMaxValue = 0;
        }

        /// <summary>
        /// Example with range 10..100 and zeroReset: "0" passes, "5" fails with the too-small text
        /// filled from "5" and "10", "150" fails as too big, and "abc" fails in the catch.
        /// </summary>
        public override bool validateValue(string value_str)
        {
            try
            {
                int i = IntegerJava.parseInt(value_str);

                // When min is not below max, e.g. (5,5) or the defaults (0,0), every parseable
                // value passes.
                if (mMinValue < mMaxValue)
                {
                    if (mZeroReset && i == 0)
                        return true;
                    if (i < mMinValue)
                    {
                        string o1 = value_str;
                        string o2 = mMinValue.ToString();
                        setLastErrorInfo(StringHelper.replaceVariables(StringTable.mPropVal_Integer_TooSmall, new string[] { o1, o2 }));
                        return false;
                    }
                    if (i > mMaxValue)
                    {
                        string o1 = value_str;
                        string o2 = mMaxValue.ToString();
                        setLastErrorInfo(StringHelper.replaceVariables(StringTable.mPropVal_Integer_TooBig, new string[] { o1, o2 }));
                        return false;
                    }
                }
            }
            catch (System.Exception e)
            {
                setLastErrorInfo(StringHelper.replaceVariables(StringTable.mPropVal_Integer_Unkown, new string[] { value_str, e.getMessage() }));
                return false;
            }
            return true;
        }

        public int mMinValue;
        public int mMaxValue;
        /// <summary>
        /// Set only by the three-argument constructor; otherwise false.
        /// </summary>
        public bool mZeroReset;
    }
}
