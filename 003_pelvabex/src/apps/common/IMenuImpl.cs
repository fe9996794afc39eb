/*
 * Holds one string constant, NoDescription, whose value is null.
 */
namespace pelvabex.apps.common
{
    public class IMenuImpl
    {
        public const string NoDescription = null;
    }
}
