/*
 * Produces a name, a detail string and a detail tail from source strings.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface FileDetailView
	{
		string getName(string src);
		string getDetail(string src);
		string getDetailTail(string tar, string src);
	}
}
