/*
 * A named menu-bar alignment with an offset. withOffset(0) returns the same object; any other
 * offset gives a new one with the same name, whose mRootAlignment is the object withOffset was
 * called on.
 */
using java.io;
using java.lang;

namespace pelvabex.gui {
	public class MenuBarAlignment : java.lang.ObjectJava
	{
		public string mName;
		public int mOffset;
		public MenuBarAlignment mRootAlignment;
		
		public MenuBarAlignment(string name)
		{
			mName = name;
			mRootAlignment = this;
		}
		public override string ToString()
		{
			return "#Alignment: " + mName;
		}
		
		public virtual MenuBarAlignment withOffset(int offset)
		{
			if(offset == 0)
				return this;
			return new MenuBarAlignment(mName) {mOffset=offset, mRootAlignment=this};
		}
		
	}


}
