/*
 * Validates a property against a list of allowed names, also accepting a number as an index into
 * that list, and maps a value to its index.
 */
using System;

namespace pelvabex.util
{
	public class PropertyValidatorChoice: PropertyValidator
	{
		public string[] mAllowedValues;
		
		public PropertyValidatorChoice()
		{
			mAllowedValues = null;
		}
		
		public PropertyValidatorChoice(string[] allowed_values)
		{
			mAllowedValues = allowed_values;
		}
		
		public virtual string[] getAllowedValues()
		{
			return mAllowedValues;
		}
		
		
		/// <summary>
		/// Returns the first case-insensitive match; otherwise the parsed number, with no range
		/// check, or 0 when parsing fails.
		/// </summary>
		public virtual int value2idx(string value)
		{
			string[] allowed_values = getAllowedValues();
			for(int n = 0; n < allowed_values.Length; n++)
			{
				if(value.equalsIgnoreCase(allowed_values[n]))
				{
					return n;
				}
			}
			try {
                return java.lang.IntegerJava.parseInt(value);
			}
			catch(System.Exception)
			{
				return 0;
			}
		}
		
		public override bool validateValue(string value_str)
		{
			string[] allowed_values = getAllowedValues();
			// A null list accepts every value.
			if (allowed_values == null)
				return true;

			for(int n = 0; n < allowed_values.Length; n++)
			{
				if(value_str.equalsIgnoreCase(allowed_values[n]))
				{
					return true;
				}
			}

			//check, ob value_str eine gueltige implizite nummer beinhaltet
			try {
				int value = java.lang.IntegerJava.parseInt(value_str);

				// Numbers count only as indices from 0 to one less than the list length; with
				// three names, 2 passes and 3 fails without setting error info.
				if (value >= 0 && value < allowed_values.Length)
				{
					return true;
				}
			}
			catch(System.Exception)
			{
                setLastErrorInfo(pelvabex.util.StringHelper.replaceVariables(pelvabex.lang.StringTable.mPropVal_Choice_Error, new string[] { value_str }));
				return false;
			}
			return false;
		}
	}
}
