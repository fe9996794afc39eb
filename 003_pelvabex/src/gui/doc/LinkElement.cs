/*
 * Marks where a link starts or ends in a page's element list; it draws nothing and only splits its
 * link string into a path, a quoted text mark or a command.
 */
namespace pelvabex.gui.doc
{
	public class LinkElement : Element
	{
		public string mLink;
		public int mX;
		public int mY;
		public int mHeight;
		public int mPage;
		
		public LinkElement(int x, int y, int height, string link) : this(x, y, height, link, -1)
		{
		}
		
		public LinkElement(int x, int y, int height, string link, int page)
		{
			mLink = link;
			mX = x;
			mY = y;
			mHeight = height;
			mPage = page;
		}
		
		/// <summary>
		/// Focusable when it opens a link or points to a page; a closing marker with neither is
		/// skipped when focus moves.
		/// </summary>
		public override bool hasFocusEvents()
		{
			return this.isBegin() || mPage != -1;
		}
		
		public virtual bool isBegin()
		{
			return mLink != null;
		}
		
		public virtual string getLink()
		{
			return mLink;
		}
		
		/// <summary>
		/// A link without a dot counts as a command: "back" gives "back", while "a.txt" gives null.
		/// </summary>
		public virtual string getCmd()
		{
			if (mLink == null || System.StringEx.indexOf(mLink, '.') != -1)
			{
			return null;
			}
			return mLink;
		}
		
		public virtual void setLink(string link)
		{
			mLink = link;
		}
		
		public virtual void setPage(int page)
		{
			mPage = page;
		}
		
		public virtual int getPage()
		{
			return mPage;
		}
		
		/// <summary>
		/// For "a'Home'" the quotes sit at 1 and 6, so substring(2, 6) gives "Home"; a single quote
		/// gives an empty mark.
		/// </summary>
		public virtual string getTxtMark()
		{
			int start = System.StringEx.indexOf(mLink, '\'');
			int end = System.StringEx.lastIndexOf(mLink, '\'');
			if (start != -1 && end != -1)
			{
			return start == end ? "" : System.StringEx.substring(mLink, start + 1, end);
			}
			return null;
		}
		
		/// <summary>
		/// The path is the trimmed text before the first quote, so "doc.txt'Top'" gives "doc.txt";
		/// a link that starts with a quote gives an empty path, which becomes null.
		/// </summary>
		public virtual string getPath()
		{
			string path = null;
			if (mLink != null)
			{
			int textLinkStart = System.StringEx.indexOf(mLink, '\'');
			path = System.StringEx.trim(mLink);
			if (textLinkStart != -1)
			{
			path = System.StringEx.substring(path, 0, textLinkStart);
			}
			if (System.StringEx.Length(path) == 0)
			{
			path = null;
			}
			}
			return path;
		}
		
		public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
		{
		}
	}
}
