/*
 * Subclasses check a value in validate and throw if it fails.
 */
using System;

namespace amgui.Gui.property
{
    public abstract class AConfigurableConstraintAttribute : System.Attribute
    {
        public abstract void validate(object value);
    }

}
