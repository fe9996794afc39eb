/*
 * Draws a row of page markers, filling all of them in the inactive colour and then the current
 * page's marker in the active colour. An observable pushes page state through update, which can
 * rebuild the markers and repaint this item's frame. init lays the markers out and runs from
 * setFrame and setNumberOfPages, so markers exist only once a frame is set.
 */
using java;
using javax.microedition.lcdui;
using pelvabex.statistic.helper;
using pelvabex.util;

namespace pelvabex.statistic.gui.renderitems {

public class PageNumberDisplay : RenderItem, pelvabex.util.Observer {
public const int DEFAULT_NUMBER = 5;
public Position [] mPageIcons;
public pelvabex.gui.CanvasLayer mCanvasLayer;
public int mNumberOfPages;
public int mCurPage;
public int mActiveColor;
public int mInactiveColor;
private void initMembers(){
mPageIcons = null;
mCanvasLayer = null;
mNumberOfPages = 0;
mCurPage = 1;
mActiveColor = COLOUR_WHITE;
mInactiveColor = COLOUR_WHITE;
}
public PageNumberDisplay(pelvabex.gui.CanvasLayer _canvas) {
initMembers();
mCanvasLayer = _canvas;
mNumberOfPages = DEFAULT_NUMBER;
mPageIcons = new Position[mNumberOfPages];
}
public virtual  void update(Observable o, object arg) {
// Expects exactly three ints: the 1-based current page, the page count, and 1 to request a
// repaint; arrays of any other length are ignored.
int [] data = (int[]) arg;
if (data.Length == 3) {
mCurPage = data[0];
setNumberOfPages(data[1]);
if (data[2] == 1) {
mCanvasLayer.repaint(mFrame.mStart_XPosition, mFrame.mStart_YPosition, mFrame.mEnd_XPosition, mFrame.mEnd_YPosition);
}
}
}
public override  void draw(Graphics _g) {
_g.setColor(mInactiveColor);
for (int i = 0; i < mPageIcons.Length; i++) {
_g.fillRect(mPageIcons[i].mStart_XPosition, mPageIcons[i].mStart_YPosition, mPageIcons[i].mWidth, mPageIcons[i].mHeight);
}
// mCurPage is 1-based, so page 3 fills marker index 2; a page beyond the marker count gets no
// highlight.
if (mCurPage <= mPageIcons.Length) {
_g.setColor(mActiveColor);
_g.fillRect(mPageIcons[mCurPage - 1].mStart_XPosition, mPageIcons[mCurPage - 1].mStart_YPosition, mPageIcons[mCurPage - 1].mWidth, mPageIcons[mCurPage - 1].mHeight);
}
}
public virtual  void setNumberOfPages(int _number) {
if (mNumberOfPages != _number) {
mNumberOfPages = _number;
mPageIcons = new Position[mNumberOfPages];
init();
}
}
public virtual  void setInactivePageColor(int _color) {
mInactiveColor = _color;
}
public virtual  void setActivePageColor(int _color) {
mActiveColor = _color;
}
public override  void init() {
if (mFrame != null) {
// Example: a frame starting at x 0, width 100, with 5 pages gives slices of 20, so markers start
// at x 5, 25, 45 and so on, each 10 wide.
int width = mFrame.mWidth / mNumberOfPages;
int xoffset = mFrame.mStart_XPosition + 5;
for (int i = 0; i < mPageIcons.Length; i++) {
mPageIcons[i] = new Position(xoffset + (width * i), mFrame.mStart_YPosition, xoffset + (width * i) +(width / 2), mFrame.mEnd_YPosition);
}
}
}
}
}
