using System;

namespace amgui.Gui.property
{
    /// <summary>
    /// Marks a property that a property view shows and edits, under the given display Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurableAttribute : System.Attribute
    {
        public string Name;
    }
}
