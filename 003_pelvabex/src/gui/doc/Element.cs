/*
 * Base type for laid-out page parts: each subclass draws itself at an offset and carries a shared
 * focus flag.
 */
namespace pelvabex.gui.doc
{
	public abstract class Element : java.lang.ObjectJava
	{
		public bool mFocus;
		
		public abstract void draw(int x, int y, javax.microedition.lcdui.Graphics g);
		
		public virtual bool hasFocusEvents()
		{
			return false;
		}
		
		public virtual void setFocus(bool focus)
		{
			mFocus = focus;
		}
		
		public virtual bool hasFocus()
		{
			return mFocus;
		}
	}
}
