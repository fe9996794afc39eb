/*
 * Carries one root name, such as "/Phone", returned by getRoots.
 */
namespace onyx.fileaccess
{
    public class WpdRootEntry
    {
        public string Name { get; private set; }

        public WpdRootEntry(string name)
        {
            this.Name = name;
        }
    }
}
