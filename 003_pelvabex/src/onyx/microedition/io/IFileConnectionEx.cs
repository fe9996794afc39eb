/*
 * File connection extension that sets a last-modified timestamp.
 */
namespace onyx.microedition.io
{
	public interface IFileConnectionEx
	{
		void setLastModified(long timestamp);
	}
}
