using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	/// <summary>
	/// The maker's List with rich rows (ListItem) and an overlay mode. A row shows its text and
	/// icon, and its item commands join the list's menu, acting on the selected row. Shown as an
	/// overlay (showTopAnimated) the list takes the display until hideAnimated gives it back. The
	/// style bits are the rich list's own; a row is chosen by selecting it (IMPLICIT).
	/// </summary>
	public class ListEx : List, IDisplayableEx
	{
		public VisualisationMode mVisualisationMode = VisualisationMode.Default;
		/// <summary>
		/// What was shown when the list came up as an overlay; null while it is no overlay.
		/// </summary>
		public Displayable mOverlayParent;

		public ListEx(string title, int style) : base(title, IMPLICIT)
		{
		}

		public virtual int append(ListItem item)
		{
			if (item.mCommands != null)
			{
				foreach (Command c in item.mCommands)
				{
					if (c != null)
					{
						addCommand(c);
					}
				}
			}
			return append(item.mText, item.mIcon);
		}

		/// <summary>
		/// The index of the first row with this text, -1 if there is none.
		/// </summary>
		public virtual int getItemIdByItemName(string name)
		{
			for (int i = 0, n = size(); i < n; i++)
			{
				if (getString(i).Equals(name))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The rows keep the plain List layout.
		/// </summary>
		public virtual bool isLayoutChanged()
		{
			return false;
		}

		/// <summary>
		/// Shows the list over parent. The list fills the window, so top (where the overlay starts)
		/// changes nothing.
		/// </summary>
		public virtual void showTopAnimated(Displayable parent, int top)
		{
			mOverlayParent = parent;
			javax.microedition.lcdui.Display.getDisplay(null).setCurrent(this);
		}

		public virtual bool isVisibleAsOverlay()
		{
			return mOverlayParent != null && javax.microedition.lcdui.Display.getDisplay(null).getCurrent() == this;
		}

		/// <summary>
		/// Gives the display back to what was shown under the overlay; a list not shown as an
		/// overlay stays as it is.
		/// </summary>
		public virtual void hideAnimated()
		{
			Displayable parent = mOverlayParent;
			mOverlayParent = null;
			if (parent != null && javax.microedition.lcdui.Display.getDisplay(null).getCurrent() == this)
			{
				javax.microedition.lcdui.Display.getDisplay(null).setCurrent(parent);
			}
		}

		/// <summary>
		/// A list carries no widget.
		/// </summary>
		public virtual IWidget getWidget()
		{
			return null;
		}

		public virtual void setVisualisationMode(VisualisationMode mode)
		{
			mVisualisationMode = mode;
		}

		public virtual VisualisationMode getVisualisationMode()
		{
			return mVisualisationMode;
		}
	}
}
