/*
 * Defines small support types for a display and list layer: a visualisation mode type with a few
 * shared instances, integer constant holders for list and widget-display options, and a list entry
 * that holds data. Every ListItem constructor passes its arguments to init, which fills the fields
 * in one place.
 */
using System;

namespace onyx.microedition.lcdui
{
	// iOS API helpers
	public class VisualisationMode : java.lang.ObjectJava
	{
		public String mInfo;
		
		internal VisualisationMode(String info)
		{
			mInfo = info;
		}
		
		public override string ToString ()
		{
			return "visualisation: " + mInfo;
		}
		
		/// <summary>
		/// Default is null, so the default mode is held as no object and is tested by comparing
		/// with null.
		/// </summary>
		public static VisualisationMode Default = null;
		public static VisualisationMode TransparentOverlay = new VisualisationMode("TransparentOverlay");
		public static VisualisationMode DisplayAsWidget = new VisualisationMode("DisplayAsWidget");

		/// <summary>
		/// Compares references, so two modes built separately with the same info are not equal;
		/// only a shared static instance matches itself.
		/// </summary>
		public virtual bool isEqual(VisualisationMode other)
		{
			return this == other;
		}
	}

	public class ListExImpl
	{
		public const int DIALOG = 0;
		public const int EXPAND = 2;
	}
	
	
	public class ListItem : java.lang.ObjectJava
	{
		public ListItem mParent;
		public javax.microedition.lcdui.Image mIcon;
		public String mText;
		public String mDescriptionText;
		public bool mAligned;
		public int mRating;
		public int mDifficulty;
		public javax.microedition.lcdui.Command[] mCommands;
		public javax.microedition.lcdui.Image mRightIcon;
		public bool mOptions;
		public int mId;

		/// <summary>
		/// Each constructor calls init; any value not passed becomes -1 for numbers, null for
		/// rightIcon and false for opt and aligned.
		/// </summary>
		public ListItem(String text, javax.microedition.lcdui.Image icon)
		{ init(text,icon,"",-1,null,-1,false,-1,false); }
		
		public ListItem(String text, javax.microedition.lcdui.Image icon, String descriptionText)
		{ init(text,icon,descriptionText,-1,null,-1,false,-1,false); }
		
		public ListItem(String text, javax.microedition.lcdui.Image icon, String descriptionText, int rating)
		{ init(text,icon,descriptionText,rating,null,-1,false,-1,false); }

		/// <summary>
		/// Difficulty goes in as init's eighth argument, after id and opt, not next to rating.
		/// </summary>
		public ListItem(String text, javax.microedition.lcdui.Image icon, String descriptionText, int rating, int difficulty)
		{ init(text,icon,descriptionText,rating,null,-1,false,difficulty,false); }

		public ListItem(String text, javax.microedition.lcdui.Image icon, String descriptionText, int rating, bool opt)
		{ init(text,icon,descriptionText,rating,null,-1,opt,-1,false); }
		
		public ListItem(String text, javax.microedition.lcdui.Image icon, String descriptionText, int rating, bool opt, bool aligned)
		{ init(text,icon,descriptionText,rating,null,-1,opt,-1,aligned); }
		
		/// <summary>
		/// Leaves mParent and mCommands untouched, so they stay null unless assigned directly.
		/// </summary>
		public virtual void init(string text, javax.microedition.lcdui.Image icon, String descriptionText, int rating, javax.microedition.lcdui.Image rightIcon, int id, bool opt, int difficulty, bool aligned) {
	        mText = text;
	        mIcon = icon;
	        mDescriptionText = descriptionText;
	        mRating = rating;
	        mRightIcon = rightIcon;
	        mId = id;
	        mOptions = opt;
	        mAligned = aligned;
	        mDifficulty = difficulty;
    }
    
    	/// <summary>
    	/// Returns only the item's text, without the description or other fields.
    	/// </summary>
    	public override string ToString ()
		{
			return mText;
		}
    
	}	
	
	public class IDisplayExImpl
	{
		public const int SHOW_WIDGET_NO = 0;
		public const int SHOW_WIDGET_QUARTER = 1;
		public const int SHOW_WIDGET_HALF = 2;
	}
	
}
