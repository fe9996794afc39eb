/*
 * Lays out a tokenized markup page into its own Vector of positioned elements, then serves drawing
 * and focus navigation over them. The constructor picks the shared fonts, optionally installs a
 * head, runs buildPage and gives focus to the first link marker. buildPage reads tags and words,
 * and each add method moves a shared layout cursor (mXPos, mWPos, mYPos, the margins mCurWL and
 * mCurWR, and the floating image bounds). Each add method returns a state that tells buildPage
 * when the page is full; buildPage then resets the tokenizer and stops, leaving the remaining text
 * unread.
 */
namespace pelvabex.gui.doc
{
	public class Page : java.util.Vector
	{
		//constants:
		public const string PAGE_DELIM = "><| \n\r";
		/// <summary>
		/// These values equal the add states used below: 1 nothing fits, 2 a text element was
		/// added, 3 one was added and no further line fits.
		/// </summary>
		public const int OVER_ELM = 1;
		public const int ADD_ELM = 2;
		public const int ADD_OVER_ELM = 3;
		
		//members:
		public static int mLastNewPagePos;
		public int mWidth;
		public int mHeight;
		public int mFileMode;
		public int mPageSizeMode;
		public string mDocPath;
		public HeadElement mHeadElm;
		public LinkElement mReturnLink;
		/// <summary>
		/// Stays true unless a LinkElement exists; while true, keyAction hands the arrow keys back
		/// to the caller.
		/// </summary>
		public bool mOnlyPageEvents;
		/// <summary>
		/// Index into this Vector; mPreFocusElement keeps the earlier index while a return link
		/// holds focus.
		/// </summary>
		public int mCurFocusElement;
		public int mPreFocusElement;
		public bool debug;
		/// <summary>
		/// Set by a '|' token so the next word joins the previous one without a space; a line
		/// broken inside such a word gets a hyphen.
		/// </summary>
		public bool mConj;
		public bool mLastTxtImg;
		/// <summary>
		/// Height of the inline image on the current line; when the line ends, mYPos advances by
		/// this height instead of the text height.
		/// </summary>
		public int mImgH;
		/// <summary>
		/// mXPos is where the pending line text starts, mWPos is its running right end, and mYPos
		/// is the top of the current line.
		/// </summary>
		public int mXPos;
		public int mYPos;
		public int mWPos;
		/// <summary>
		/// Current left and right margins, narrowed by floating images that overlap the line.
		/// </summary>
		public int mCurWL;
		public int mCurWR;
		public int mCurColor;
		/// <summary>
		/// Extents of the left and right floating images. The right bounds are also reused for the
		/// head's page index box through initPageIdxBounding.
		/// </summary>
		public int mElmWL;
		public int mElmWR;
		public int mElmHRTop;
		public int mElmHRBot;
		public int mElmHLTop;
		public int mElmHLBot;
		public string mToken;
		public string mPath;
		/// <summary>
		/// Words of the current line that are not yet emitted as a TxtElement.
		/// </summary>
		public java.lang.StringBuffer mFormatedLine;
		/// <summary>
		/// Static, so the fonts chosen by the last constructed page apply to every page.
		/// </summary>
		public static javax.microedition.lcdui.Font mFontHL;
		public static javax.microedition.lcdui.Font mFontLINK;
		public static javax.microedition.lcdui.Font mFontTXT;
		public javax.microedition.lcdui.Font mCurFont;
		
		private void initMembers()
		{
			mOnlyPageEvents = true;
		}
		
		public Page(pelvabex.util.StringTokenizer tokenizer, string path, int fileMode, int pageSizeMode, int txtSize, Element head)
		{
			initMembers();
			try
			{
				mPageSizeMode = pageSizeMode;
				mFileMode = fileMode;
				mDocPath = path;
				mFormatedLine = null;
				mConj = false;
				mImgH = 0;
				mXPos = 0;
				mYPos = 0;
				mWPos = 0;
				mCurWL = 0;
				mToken = null;
				mElmWL = 0;
				mElmWR = 0;
				mElmHRTop = 0;
				mElmHRBot = 0;
				mElmHLTop = 0;
				mElmHLBot = 0;
				// A txtSize other than 1 to 3 keeps the fonts set by an earlier page, since these
				// fields are static.
				switch(txtSize)
				{
					case 1:
						Page.mFontTXT = pelvabex.gui.GuiMaster.FONT_SMALL;
						Page.mFontLINK = pelvabex.gui.GuiMaster.FONT_SMALL_UNDERLINED;
						Page.mFontHL = pelvabex.gui.GuiMaster.FONT_SMALL_BOLD;
						break;
					case 2:
						Page.mFontTXT = pelvabex.gui.GuiMaster.FONT_MEDIUM;
						Page.mFontLINK = pelvabex.gui.GuiMaster.FONT_MEDIUM_UNDERLINED;
						Page.mFontHL = pelvabex.gui.GuiMaster.FONT_MEDIUM_BOLD;
						break;
					case 3:
						Page.mFontTXT = pelvabex.gui.GuiMaster.FONT_LARGE;
						Page.mFontLINK = pelvabex.gui.GuiMaster.FONT_LARGE_UNDERLINED;
						Page.mFontHL = pelvabex.gui.GuiMaster.FONT_LARGE_BOLD;
						break;
				}
				mCurFont = Page.mFontTXT;
				// Without a head here, a head tag in the text creates one in addHeadElement.
				if (head != null)
				{
					setHead(head);
				}
				buildPage(tokenizer);
				// Focus starts on the first LinkElement, and a closing marker also counts; without
				// any, mOnlyPageEvents stays true.
				int anz = size();
				for (int n = 0; n < anz; n++)
				{
					Element elm = (Element)elementAt(n);
					if (elm is LinkElement)
					{
						mOnlyPageEvents = false;
						mCurFocusElement = n;
						elm.setFocus(true);
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
				// Drops any elements added before the failure, then rethrows.
				removeAllElements();
				throw ex;
			}
		}
		
		public virtual bool isMultiPage()
		{
			// Requires a head, since the page count comes from it.
			return mHeadElm.mPageCount > 1;
		}
		
		public virtual bool hasOnlyPageEvents()
		{
			return mOnlyPageEvents;
		}
		
		public virtual bool isValid()
		{
			return size() > 0;
		}
		
		public virtual javax.microedition.lcdui.Image getImage(string fn)
		{
			java.io.InputStream stream = null;
			javax.microedition.lcdui.Image image = null;
			try
			{
				// Names starting with '#' are built in. A dotless name starting with "profil"
				// renders a track graph sized from the page, other dotless names leave the image
				// null, and dotted names come from Icons.
				if (fn[0] == '#')
				{
				string str = System.StringEx.substring(fn, 1);
				if (System.StringEx.indexOf(str, '.') == -1)
				{
				if (System.StringEx.startsWith(str, "profil"))
				{
				try
				{
				// A failure while building the graph is swallowed and leaves the image null, so
				// addImageElement then skips the tag.
				image = new pelvabex.track.TrackGraph(pelvabex.apps.common.Application.getInstance().getTrack().getOpenedTrackApp(), 0, 0, mWidth - 20, mHeight / 4, mWidth, pelvabex.lang.StringTable.mTrackStatistic_AltModel).getImage();
				}
				catch (System.Exception)
				{
				}
				}
				}
				else
				{
				image = pelvabex.util.Icons.getIcon(str);
				}
				}
				else
				{
				// Other names are relative to mDocPath: with "res:/doc/" and "a.png" the resource
				// read is "/doc/a.png"; otherwise the file comes from FileDB.
				if (System.StringEx.startsWith(mDocPath, "res:"))
				{
				stream = this.getClass().getResourceAsStream(System.StringEx.substring(mDocPath, 4) + fn);
				image = pelvabex.util.ImageUtil.getImage(stream);
				}
				else
				{
				pelvabex.io.FileInputStream fis = pelvabex.io.FileDB.getFile(mDocPath + fn, (pelvabex.io.FileInputStream)null, mFileMode | 8);
				stream = fis;
				image = pelvabex.util.ImageUtil.getImage(fis.readFully());
				}
				}
			}
			catch (System.Exception ex)
			{
				System.ExceptionEx.printStackTrace(ex);
				throw ex;
			}
			finally
			{
				// The stream is closed whether or not reading failed, and errors from close are
				// ignored.
				try
				{
				if (stream != null)
				{
				stream.close();
				}
				}
				catch (System.Exception)
				{
				}
			}
			return image;
		}
		
		/// <summary>
		/// The return link is kept as the last element and takes focus. The index focused before is
		/// saved and restored when the link is replaced or cleared.
		/// </summary>
		public virtual void setReturnLink(LinkElement elm)
		{
			if (mReturnLink != null)
			{
				// If the old return link has focus, focus returns to the saved index before the
				// link is removed.
				if (getFocusElement() == mReturnLink)
				{
					mReturnLink.setFocus(false);
					mCurFocusElement = mPreFocusElement;
				}
				removeElement((object)mReturnLink);
			}
			mReturnLink = elm;
			Element focusElm;
			Element prevElm;
			if (mReturnLink != null)
			{
				focusElm = getFocusElement();
				if (focusElm != null)
				{
					focusElm.setFocus(false);
				}
				mPreFocusElement = mCurFocusElement;
				// size() before addElement is the index the link is about to get.
				mCurFocusElement = size();
				mReturnLink.setFocus(true);
				addElement((object)mReturnLink);
			}
			else
			{
				mCurFocusElement = mPreFocusElement;
				prevElm = getFocusElement();
				if (prevElm != null)
				{
					prevElm.setFocus(true);
				}
			}
		}
		
		public virtual LinkElement getReturnLink()
		{
			return mReturnLink;
		}
		
		public virtual bool hasReturnLink()
		{
			return mReturnLink != null;
		}
		
		/// <summary>
		/// Resets layout to the head's size. Text starts 5 pixels below the head bar, which is
		/// recorded as a left float of zero width so that a separator placed above the bar moves
		/// below it.
		/// </summary>
		public virtual void setHead(Element head)
		{
			mHeadElm = (HeadElement)head;
			mWidth = mHeadElm.mW;
			mHeight = mHeadElm.mH;
			mCurWL = 0;
			mCurWR = mWidth;
			mXPos = 0;
			mWPos = 0;
			mYPos = mHeadElm.mHH + 5;
			mElmWL = 0;
			mElmHLTop = 0;
			mElmHLBot = mHeadElm.mHH;
			addElement((object)mHeadElm);
		}
		
		public virtual HeadElement getHead()
		{
			return mHeadElm;
		}
		
		public virtual void buildPage(pelvabex.util.StringTokenizer t)
		{
			if (t != null)
			{
				mFormatedLine = new java.lang.StringBuffer();
				try
				{
				while (t.hasMoreTokens())
				{
				int addState = 0;
				// Position before this token, used to lay out a whole tag or word again on the
				// next page when it does not fit.
				int mark = t.getTokenPos();
				mToken = t.nextToken();
				if (mToken[0] == '<')
				{
				mToken = t.nextToken();
				if (System.StringEx.startsWith(mToken, "img"))
				{
				addState = addImageElement(t);
				// The image did not fit; the tag start is marked so the image begins the next
				// page.
				if (addState == 1)
				{
				t.markToken(mark);
				}
				}
				else if (System.StringEx.startsWith(mToken, "a"))
				{
				// Pending text is flushed in the old font before the font switches.
				addState = addTxtElement("");
				addLinkElement(t);
				mCurFont = Page.mFontLINK;
				}
				else if (System.StringEx.startsWith(mToken, "/a"))
				{
				addState = addTxtElement("");
				addLinkElement((pelvabex.util.StringTokenizer)null);
				mCurFont = Page.mFontTXT;
				}
				else if (System.StringEx.startsWith(mToken, "br") || System.StringEx.startsWith(mToken, "cr"))
				{
				// A line break on an empty page is ignored.
				if (size() > 0)
				{
				addState = addTxtElement((string)null);
				if (addState == 1)
				{
				t.markToken();
				}
				}
				}
				else if (System.StringEx.startsWith(mToken, "n"))
				{
				// <n> ends the page unless the page holds one element or less, or this same tag
				// already ended the previous page.
				if (Page.mLastNewPagePos != t.getTokenPos() && size() > 1)
				{
				Page.mLastNewPagePos = t.getTokenPos();
				addState = 1;
				}
				}
				else if (System.StringEx.startsWith(mToken, "b"))
				{
				addState = addTxtElement("");
				mCurFont = Page.mFontHL;
				}
				else if (System.StringEx.startsWith(mToken, "/b"))
				{
				addState = addTxtElement("");
				mCurFont = Page.mFontTXT;
				}
				else if (System.StringEx.startsWith(mToken, "sep"))
				{
				addState = addSeparatorElement(t);
				}
				else if (System.StringEx.startsWith(mToken, "head"))
				{
				addState = addHeadElement(t);
				}
				else if (System.StringEx.startsWith(mToken, "sound"))
				{
				addState = addSoundElement(t);
				}
				else if (System.StringEx.startsWith(mToken, "font"))
				{
				while (t.hasMoreTokens())
				{
				mToken = t.nextToken();
				if (System.StringEx.startsWith(mToken, "color"))
				{
				// The character after '=' is skipped, so "color=#FF0000" parses "FF0000" as hex
				// 0xFF0000. Pending text is flushed first so it keeps the old color.
				int val = java.lang.IntegerJava.parseInt(Page.getColorValue(mToken), 16);
				addState = addTxtElement("");
				if (addState == 1)
				{
				t.markToken();
				}
				mCurColor = val;
				}
				else if (mToken[0] == '>')
				{
				break;
				}
				}
				}
				else if (System.StringEx.startsWith(mToken, "/font"))
				{
				addState = addTxtElement("");
				if (addState == 1)
				{
				t.markToken();
				}
				// Closing a font tag returns to color 0.
				mCurColor = 0;
				}
				if (addState == 2)
				{
				t.markToken();
				}
				}
				else if (mToken[0] != '>' && mToken[0] != ' ')
				{
				// A '|' token only sets the joining flag for the next word.
				if (mToken[0] == '|')
				{
				mConj = true;
				continue;
				}
				// Words longer than 40 characters are dropped.
				if (System.StringEx.Length(mToken) > 40)
				{
				continue;
				}
				addState = addTxtElement(mToken);
				// When this word closed the previous line, its start is marked so it is read again
				// if the page ends here.
				if (addState == 2 || addState == 3)
				{
				t.markToken(mark);
				}
				mConj = false;
				}
				// States 1 and 3 end the page: the tokenizer is reset and building stops.
				if (addState == 1 || addState == 3)
				{
				lastElement();
				t.resetToken();
				return ;
				}
				}
				// Flushes the last pending line when the tokens run out.
				addTxtElement((string)null);
				}
				catch (System.Exception ex)
				{
					throw new System.Exception(ex + " parsing faild at '" + mToken + "'");
				}
			}
		}
		
		public virtual int addHeadElement(pelvabex.util.StringTokenizer t)
		{
			// Reads head attributes up to '>'. A title takes the rest of the tag: its value plus
			// every token up to '>' is appended to id.
			string id = null;
			javax.microedition.lcdui.Image icon = null;
			while (t.hasMoreTokens())
			{
			mToken = t.nextToken();
			if (System.StringEx.startsWith(mToken, "icon"))
			{
			string tmp = Page.getValue(mToken);
			if (System.StringEx.startsWith(tmp, "guide"))
			{
			icon = pelvabex.util.Icons.getIcon("file.png");
			}
			else if (System.StringEx.startsWith(tmp, "wp"))
			{
			icon = pelvabex.util.Icons.getIcon("wp.png");
			}
			else
			{
			icon = getImage(tmp);
			}
			}
			else if (System.StringEx.startsWith(mToken, "size"))
			{
			string tmp = Page.getValue(mToken);
			if (System.StringEx.startsWith(tmp, "full"))
			{
			mPageSizeMode = 0;
			}
			else if (System.StringEx.startsWith(tmp, "half"))
			{
			mPageSizeMode = 1;
			}
			}
			else if (System.StringEx.startsWith(mToken, "title"))
			{
			id = Page.getValue(mToken);
			while (t.hasMoreTokens())
			{
			mToken = t.nextToken();
			if (mToken[0] == '>')
			{
			break;
			}
			id = id + mToken;
			}
			break;
			}
			else if (mToken[0] == '>')
			{
			break;
			}
			}
			// The page is the screen minus 8 pixels; in half size mode the height is half the
			// screen minus 8.
			mWidth = pelvabex.gui.GuiMaster.This.mLayerCanvas.getScreenWidth() - 8;
			if (mPageSizeMode == 0)
			{
				mHeight = pelvabex.gui.GuiMaster.This.mLayerCanvas.getScreenHeight() - 8;
			}
			else
			{
				mHeight = pelvabex.gui.GuiMaster.This.mLayerCanvas.getScreenHeight() / 2 - 8;
			}
			// A head is created only once and only with a title; setHead then resets the layout to
			// the new head.
			if (id != null && mHeadElm == null)
			{
				if (icon != null)
				{
					mHeadElm = new HeadElement(id, icon, mWidth, mHeight);
				}
				else
				{
					mHeadElm = new HeadElement(id, (javax.microedition.lcdui.Image)null, mWidth, mHeight);
				}
				setHead(mHeadElm);
			}
			return 0;
		}
		
		public virtual int addLinkElement(pelvabex.util.StringTokenizer t)
		{
			if (t == null)
			{
				addElement((object)new LinkElement(mXPos, mYPos, Page.mFontLINK.getHeight(), (string)null));
			}
			else
			{
				// The target is the href value plus any other tokens before '>'; the marker sits
				// at the current cursor.
				string link = "";
				while (t.hasMoreTokens())
				{
				mToken = t.nextToken();
				if (System.StringEx.startsWith(mToken, "href"))
				{
				link = Page.getValue(mToken);
				}
				else if (mToken[0] == '>')
				{
				break;
				}
				else
				{
				link = link + mToken;
				}
				}
				addElement((object)new LinkElement(mXPos, mYPos, Page.mFontLINK.getHeight(), link));
			}
			return 0;
		}
		
		public virtual int addSoundElement(pelvabex.util.StringTokenizer t)
		{
			// Consumes the sound tag up to '>' without adding an element.
			while (t.hasMoreTokens())
			{
			mToken = t.nextToken();
			if (System.StringEx.startsWith(mToken, "src"))
			{
			string source = Page.getValue(mToken);
			}
			else if (mToken[0] == '>')
			{
			break;
			}
			}
			return 0;
		}
		
		public virtual int addSeparatorElement(pelvabex.util.StringTokenizer t)
		{
			int h = 0;
			while (t.hasMoreTokens())
			{
			mToken = t.nextToken();
			if (System.StringEx.startsWith(mToken, "size"))
			{
			h = java.lang.IntegerJava.parseInt(Page.getValue(mToken));
			}
			else if (mToken[0] == '>')
			{
			break;
			}
			}
			int addState = addTxtElement((string)null);
			// The gap is h / 2 + 1 on each side. With mYPos 50 and size=6, dh is 4, so the line is
			// drawn at y 50 and text resumes at 54.
			int dh = h / 2 + 1;
			int aY = mYPos + dh;
			// Skipped when flushing filled the page or when the gap would pass the bottom.
			if (addState != 1 && aY < mHeight)
			{
				if (aY < mElmHLBot)
				{
					mYPos = mElmHLBot + dh;
					addElement((object)new SeparatorElement(mElmHLBot - dh, mCurWR - 2));
				}
				else
				{
					mYPos += dh;
					addElement((object)new SeparatorElement(aY - dh, mCurWR - 2));
				}
				initWidthBounding(h);
				mXPos = mCurWL;
				mWPos = mXPos;
			}
			return addState;
		}
		
		public virtual int addImageElement(pelvabex.util.StringTokenizer t)
		{
			string imgId = null;
			string alignment = null;
			while (t.hasMoreTokens())
			{
			mToken = t.nextToken();
			if (System.StringEx.startsWith(mToken, "src"))
			{
			imgId = Page.getValue(mToken);
			}
			else if (System.StringEx.startsWith(mToken, "align"))
			{
			alignment = Page.getValue(mToken);
			}
			else if (mToken[0] == '>')
			{
			break;
			}
			}
			// Both src and align are needed. An image wider than the page, or taller than the
			// space below the head minus 10, is dropped with state 0.
			if (imgId != null && alignment != null)
			{
			javax.microedition.lcdui.Image img = getImage(imgId);
			if (img != null)
			{
			int imgW = img.getWidth() + 2;
			int imgH = img.getHeight();
			if (imgW > mWidth || imgH > mHeight - mHeadElm.mHH - 10)
			{
			return 0;
			}
			if (alignment.Equals("right"))
			{
			object last = lastElement();
			// For two floating images in a row, the line is flushed first; if that fills the page,
			// the image waits for the next page.
			if (last is ImageElement && !((ImageElement)last).mTxt && 1 == addTxtElement((string)null))
			{
				return 1;
			}
			// The image goes below the previous right float, except when the bounds still hold the
			// page index box. When it fits beside the current text, it goes at mYPos and narrows
			// the right margin. Example: width 200 and a 40 pixel image give imgW 42 and hx 158.
			int hy = mElmHRBot != mHeight ? mElmHRBot : 0;
			int hx = mWidth - imgW;
			if (mWidth - mWPos > imgW)
			{
			hy = mYPos;
			mCurWR = hx;
			}
			if (hy < mYPos)
			{
			hy = mYPos + mCurFont.getHeight();
			}
			mElmHRTop = hy;
			mElmHRBot = hy + imgH;
			mElmWR = hx;
			mImgH = imgH;
			if (mElmHRBot > mHeight)
			{
			return 1;
			}
			addElement((object)new ImageElement(hx, hy, img));
			}
			else if (alignment.Equals("left"))
			{
			object last = lastElement();
			if (last is ImageElement && !((ImageElement)last).mTxt && 1 == addTxtElement((string)null))
			{
			return 1;
			}
			// The image goes below the previous left float, except when the bounds still hold the
			// page index box. When it fits beside the current text, it goes at mYPos and pushes
			// the line start and left margin to imgW.
			int hy = mElmHLBot != mHeight ? mElmHLBot : 0;
			int hx = 0;
			if (mWidth - mWPos > imgW)
			{
			hy = mYPos;
			mXPos = imgW;
			mWPos += imgW;
			mCurWL = imgW;
			}
			if (hy < mYPos)
			{
			hy = mYPos + mCurFont.getHeight();
			}
			mElmHLTop = hy;
			mElmHLBot = hy + imgH;
			mElmWL = imgW;
			mImgH = imgH;
			if (mElmHLBot > mHeight)
			{
			return 1;
			}
			addElement((object)new ImageElement(hx, hy, img));
			}
			else if (alignment.Equals("center"))
			{
			// The image takes its own line: with width 200 and a 40 pixel image, hx = (200 - 42 +
			// 2) / 2 = 80, which centers it between 80 and 120.
			mXPos = 0;
			mWPos = 0;
			initWidthBounding(imgH);
			addTxtElement((string)null);
			int hy = mYPos;
			int hx = (mWidth - imgW + 2) / 2;
			mImgH = 0;
			mLastTxtImg = true;
			if (hy + imgH > mHeight)
			{
			return 1;
			}
			mYPos += imgH;
			addElement((object)new ImageElement(hx, hy, img));
			}
			else
			{
			// Inline image: the line is as tall as the larger of text and image, and the line
			// wraps first when the image does not fit the remaining width.
			int th = mCurFont.getHeight();
			int h = th > imgH ? th : imgH;
			if (imgW >= mCurWR - mCurWL)
			{
			mXPos = 0;
			mWPos = 0;
			initWidthBounding(h);
			}
			else
			{
			initWidthBounding(h);
			}
			if (imgW < mCurWR - mCurWL)
			{
			if (mWPos + imgW < mCurWR)
			{
			if (mFormatedLine.Length() > 0)
			{
			addTxtElement("");
			}
			}
			else
			{
			addTxtElement((string)null);
			}
			mImgH = imgH;
			mLastTxtImg = true;
			int hx = mWPos;
			int hy = mYPos;
			// An image shorter than the text is centered vertically: text 12 and image 8 move it
			// down 2, and the line stays 12 tall. A taller image adds 1 pixel.
			if (th >= mImgH)
			{
			hy += (th - mImgH) / 2;
			mImgH = th;
			}
			else
			{
			mImgH++;
			}
			mXPos = hx + imgW;
			mWPos = mXPos;
			if (hy + mImgH > mHeight)
			{
			return 1;
			}
			addElement((object)new ImageElement(hx, hy, img, true));
			}
			}
			}
			}
			return 0;
		}
		
		/// <summary>
		/// A word is appended to mFormatedLine, or it emits the pending line and starts a new one
		/// when it passes mCurWR. Null flushes the line and moves to the next; "" flushes but keeps
		/// the same line for a font or color change. Returns 0, 1 when nothing fits, 2 when an
		/// element was added, 3 when one was added but another line would not fit.
		/// </summary>
		public virtual int addTxtElement(string t)
		{
			int addState = 0;
			if (t != null && System.StringEx.Length(t) > 0)
			{
			mToken = t + " ";
			int tHeight = mCurFont.getHeight();
			int tWidth = mCurFont.stringWidth(mToken);
			mWPos += tWidth;
			if (mWPos > mCurWR)
			{
			// With an empty buffer nothing is emitted. If an inline image is on the line and the
			// word is wider than the margins, the cursor first drops below the image.
			if (mFormatedLine.Length() == 0)
			{
			if (mImgH != 0 && mCurWR - mCurWL < tWidth)
			{
			mYPos += mImgH;
			mImgH = 0;
			tHeight = 0;
			}
			initWidthBounding(tHeight);
			mXPos = mCurWL;
			mWPos = mCurWL + tWidth;
			}
			else
			{
			if (mYPos + tHeight > mHeight)
			{
			return 1;
			}
			string txt = System.StringEx.trim(mFormatedLine.ToString());
			int txtWidth = mCurFont.stringWidth(txt);
			// Drops line by line until the pending text fits between margins narrowed by floats.
			while (mCurWR - mCurWL < txtWidth)
			{
			mYPos += tHeight;
			if (mYPos + tHeight > mHeight)
			{
			return 1;
			}
			initWidthBounding(tHeight);
			}
			// A line broken inside a joined word gets a hyphen and 7 extra pixels of width.
			if (mConj)
			{
			txt += "-";
			addElement((object)new TxtElement(mXPos, mYPos, txtWidth + 7, tHeight, txt, mCurFont, mCurColor));
			}
			else
			{
			addElement((object)new TxtElement(mXPos, mYPos, txtWidth, tHeight, txt, mCurFont, mCurColor));
			}
			if (mYPos + tHeight * 2 > mHeight)
			{
			return 3;
			}
			addState = 2;
			}
			mFormatedLine = new java.lang.StringBuffer(mToken);
			// The new line starts below the inline image when the finished line held one.
			if (mLastTxtImg && mImgH != 0)
			{
			mYPos += mImgH;
			}
			else
			{
			mYPos += tHeight;
			}
			initWidthBounding(tHeight);
			if (tWidth > mCurWR && mImgH != 0 && !mLastTxtImg)
			{
			mYPos += mImgH;
			}
			mImgH = 0;
			mXPos = mCurWL;
			mWPos = tWidth + mCurWL;
			mLastTxtImg = false;
			}
			else
			{
			if (mYPos + tHeight > mHeight)
			{
			return 1;
			}
			if (mConj)
			{
			// For a joined word, the trailing space is removed so the word attaches to the
			// previous one.
			int idx = mFormatedLine.Length() - 1;
			if (idx != -1 && mFormatedLine.charAt(idx) == ' ')
			{
			mFormatedLine.deleteCharAt(idx);
			}
			}
			mFormatedLine.append(mToken);
			initWidthBounding(tHeight);
			}
			}
			else
			{
			int tHeight = mCurFont.getHeight();
			mToken = System.StringEx.trim(mFormatedLine.ToString());
			if (mYPos + tHeight > mHeight)
			{
			return 1;
			}
			if (System.StringEx.Length(mToken) > 0)
			{
			addElement((object)new TxtElement(mXPos, mYPos, mCurFont.stringWidth(mToken), tHeight, mToken, mCurFont, mCurColor));
			mFormatedLine = new java.lang.StringBuffer();
			addState = 2;
			}
			// Only a null flush needs room for a following line.
			if (mYPos + tHeight * 2 > mHeight && t == null)
			{
			return 1;
			}
			if (t == null)
			{
			if (mLastTxtImg && mImgH != 0)
			{
			mYPos += mImgH;
			}
			else
			{
			mYPos += tHeight;
			}
			initWidthBounding(tHeight);
			mImgH = 0;
			mWPos = mCurWL;
			mXPos = mCurWL;
			}
			else
			{
			// After "" the next text continues right after the flushed text.
			mXPos = mWPos;
			}
			}
			return addState;
		}
		
		/// <summary>
		/// Sets the margins for a line of height h at mYPos. A float overlapping [mYPos, mYPos + h)
		/// narrows its side: right top 20 and bottom 50 with a line at 40 and h 12 overlap. Returns
		/// 0 for none, 1 for right, 2 for left, 3 for both.
		/// </summary>
		public virtual int initWidthBounding(int h)
		{
			int state = 0;
			if (mElmHRTop < mYPos + h && mElmHRBot > mYPos)
			{
			mCurWR = mElmWR;
			state = 1;
			}
			else
			{
			mCurWR = mWidth;
			// Once the right float lies above the line, the right bounds switch to the page index
			// box so the lowest lines wrap around it.
			if (mElmHRBot < mYPos)
			{
			initPageIdxBounding();
			if (mElmHRTop < mYPos + h)
			{
			mCurWR = mElmWR;
			state = 1;
			}
			}
			}
			if (mElmHLTop < mYPos + h && mElmHLBot > mYPos)
			{
			mCurWL = mElmWL;
			state += 2;
			}
			else
			{
			mCurWL = 0;
			}
			return state;
		}
		
		public virtual void initPageIdxBounding()
		{
			// The head's mPW by mPH box at the bottom right is treated as a right float.
			if (mHeadElm != null)
			{
				mElmWR = mWidth - mHeadElm.mPW;
				mElmHRTop = mHeight - mHeadElm.mPH;
				mElmHRBot = mHeight;
			}
		}
		
		public static string getValue(string s)
		{
			// Returns the text after the first '=', so "size=6" gives "6"; without '=' it returns
			// "0".
			int pos = System.StringEx.indexOf(s, '=');
			if (pos == -1)
			{
			return "0";
			}
			return System.StringEx.substring(s, pos + 1);
		}
		
		public static string getColorValue(string s)
		{
			int pos = System.StringEx.indexOf(s, '=');
			if (pos == -1)
			{
			return "0";
			}
			return System.StringEx.substring(s, pos + 2);
		}
		
		public virtual void draw(int px, int py, javax.microedition.lcdui.Graphics g)
		{
			// Elements are drawn in order. Text after a focused opening link marker is drawn with
			// a gray background, or plain on touch screens, until the next LinkElement. The head
			// is drawn last, on top, and the return link is lent to it only for that draw.
			bool inHlArea = false;
			HeadElement head = null;
			int anz = size();
			for (int n = 0; n < anz; n++)
			{
			Element e = (Element)elementAt(n);
			if (e is TxtElement)
			{
			if (!inHlArea)
			{
			e.draw(px, py, g);
			}
			else if (pelvabex.apps.common.Application.isTouchSrceen())
			{
			e.draw(px, py, g);
			}
			else
			{
			((TxtElement)e).drawBg(px, py, g);
			}
			}
			else if (e is LinkElement)
			{
			LinkElement link = (LinkElement)e;
			inHlArea = link.hasFocus() && link.isBegin();
			}
			else if (e is HeadElement)
			{
			head = (HeadElement)e;
			if (mReturnLink != null)
			{
			head.mReturnLink = mReturnLink;
			}
			}
			else
			{
			e.draw(px, py, g);
			}
			}
			if (head != null)
			{
				head.draw(px, py, g);
				head.mReturnLink = null;
			}
		}
		
		public virtual Element getFocusElement()
		{
			return (Element)elementAt(mCurFocusElement);
		}
		
		public virtual void setFocusElement(int idx)
		{
			((Element)elementAt(mCurFocusElement)).mFocus = false;
			mCurFocusElement = idx;
			((Element)elementAt(mCurFocusElement)).mFocus = true;
		}
		
		/// <summary>
		/// Key 3 moves focus forward and key 2 backward, wrapping: with 5 elements, forward from 4
		/// checks 0. The target is the next element with focus events. The key is returned to the
		/// caller when there are no links, the head has focus or the search reaches the head;
		/// otherwise 0 is returned. Key 1 returns the key only when the focused element is
		/// focusable.
		/// </summary>
		public virtual int keyAction(int key)
		{
			int tmp = mCurFocusElement;
			int anz = size();
			Element el = (Element)elementAt(tmp);
			Element oel = el;
			int action = key;
			switch(action)
			{
				case 3:
					if (mOnlyPageEvents || mHeadElm.hasFocus())
					{
					mHeadElm.setFocus(false);
					return key;
					}
					for (int n = 0; n < anz; n++)
					{
					// The first pass always fails because tmp still equals the current index; a
					// full loop with no other target leaves focus unchanged.
					if (el.hasFocusEvents() && mCurFocusElement != tmp)
					{
					if (el == mHeadElm)
					{
					return key;
					}
					oel.setFocus(false);
					el.setFocus(true);
					mCurFocusElement = tmp;
					break;
					}
					else
					{
					tmp = (tmp + 1) % anz;
					el = (Element)elementAt(tmp);
					}
					}
					break;
				case 2:
					if (mOnlyPageEvents)
					{
					return key;
					}
					for (int n = 0; n < anz; n++)
					{
					if (el.hasFocusEvents() && mCurFocusElement != tmp)
					{
					if (el == mHeadElm)
					{
					return key;
					}
					oel.setFocus(false);
					el.setFocus(true);
					mCurFocusElement = tmp;
					break;
					}
					else
					{
					tmp = tmp == 0 ? anz - 1 : tmp - 1;
					el = (Element)elementAt(tmp);
					}
					}
					break;
				case 1:
					if (el.hasFocusEvents())
					{
					return key;
					}
					break;
			}
			return 0;
		}
	}
}
