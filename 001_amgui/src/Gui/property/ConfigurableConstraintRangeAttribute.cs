/*
 * Attribute holding an inclusive integer range; validate unboxes the value and throws an Exception
 * when it lies below Min or above Max.
 */
using System;

namespace amgui.Gui.property
{
    public class ConfigurableConstraintRangeAttribute : AConfigurableConstraintAttribute
    {
        private int f_min;

        public int Min
        {
            get { return f_min; }
            set { f_min = value; }
        }
        private int f_max;

        public int Max
        {
            get { return f_max; }
            set { f_max = value; }
        }

        public ConfigurableConstraintRangeAttribute(int minValue, int maxValue):base()
        {
            this.Min = minValue;
            this.Max = maxValue;
        }

        public override void  validate(object value)
        {
 	        // Unboxing needs a boxed int, so null or another type such as long throws before any
 	        // range check.
 	        int  i=(int)value;
            if (i < Min) {
                throw new Exception("Wert muss mindestens \""+Min+"\" sein!" + value);
            }
            // Both bounds are inclusive: with Min 1 and Max 10, the values 1 and 10 pass and 11
            // throws here.
            if (i > Max)
            {
                throw new Exception("Wert darf maximal \"" + Max + "\" sein!" + value);
            }
        }
    }
}
