namespace pelvabex.gui
{

	/// <summary>
	/// Toggle Button which toggles the pressed state of the icon by pointerPressed method  
	/// </summary>
	/// <seealso cref= MenuBarButtonBase </seealso>
	public class MenuBarToggleButton : MenuBarButtonBase
	{

		/// <summary>
		/// Constructor, sets member vars
		/// </summary>
		/// <param name="id"> item ID
		/// </param>
		/// <param name="iconNameNormal"> normal icon name
		/// </param>
		/// <param name="iconNamePressed"> pressed icon name
		/// </param>
		/// <param name="rightAligned"> true if item is right aligned
		/// </param>
		/// <param name="tag">
		///            Tag to associate with the MenuBarButtonBase </param>
		public MenuBarToggleButton(int id, string iconNameNormal, string iconNamePressed, bool rightAligned, object tag) : base(id, iconNameNormal, iconNamePressed, rightAligned, tag)
		{
		}

		/// <summary>
		/// Notification function: Called if pointer was pressed on location x,y
		/// inside the MenuButtonBar.  
		/// </summary>
		/// <param name="x">
		///            x coordinate </param>
		/// <param name="y">
		///            y coordinate  </param>
		public override void onPointerPressed(int x, int y)
		{
		  // The base handler runs first, for every press, even one outside the button.
		  base.onPointerPressed(x,y);
          // A press outside the button's area leaves the toggle state and the long-press timer
          // untouched.
          if(!contains(x, y))
          { 
            return;
          }
          // The timer is started before the state flips, so a long press is tracked from the same
          // press that toggled the button.
          startLongPressTimer();
          setPressed(!getPressed(), true);
		}
	}

}
