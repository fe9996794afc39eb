/*
 * Subclasses WmList with only a parameterless constructor that calls the base one.
 */
namespace pelvabex.gui
{
    public class WmListNative : WmList
    {
        public WmListNative() : base()
        {
        }
    }

}
