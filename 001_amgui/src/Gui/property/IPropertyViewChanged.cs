namespace amgui.Gui.property
{
    /// <summary>
    /// Told by a property view after it changed one of the object's configurable properties.
    /// </summary>
    public interface IPropertyViewChanged
    {
        void PropertyValueChanged(object instance, System.Reflection.PropertyInfo pi);
    }
}
