/*
 * Base class for drawable items placed in a rectangular frame: it holds the frame, the enabled and
 * moveable flags, the background colour and offsets, and leaves draw and init to subclasses.
 * Changing the frame or an offset calls init, so subclasses recompute their layout there.
 */
using java;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.statistic.helper;

namespace pelvabex.statistic.gui.renderitems {

public abstract class RenderItem : java.lang.ObjectJava {
public const int COLOUR_WHITE = 0xFFFFFF;
public const int COLOUR_GRAY = 0xD1D1D1;
public Position mFrame;
public bool mMoveable;
public bool mEnabled;
public int mBG_Colour;
public int mOffset_X;
public int mOffset_Y;
private void initMembers(){
mFrame = null;
mMoveable = false;
mEnabled = false;
mBG_Colour = COLOUR_WHITE;
mOffset_X = 0;
mOffset_Y = 0;
}
public RenderItem() {
initMembers();
}
public virtual  bool isEnabled() {
return mEnabled;
}
public virtual  bool isMoveable() {
return mMoveable;
}
/// <summary>
/// Edges count as inside; with no frame set, every point is outside.
/// </summary>
public virtual  bool contains(int _x, int _y) {
bool dummy = false;
if (mFrame != null) {
dummy =( mFrame.mStart_XPosition <= _x && _x <= mFrame.mEnd_XPosition);
dummy &= (mFrame.mStart_YPosition <= _y && _y <= mFrame.mEnd_YPosition);
}
return dummy;
}
public virtual  bool pointerPressed(int x, int y) {
return false;
}
public virtual  bool pointerDragged(int x, int y) {
return false;
}
public virtual  bool pointerReleased(int x, int y) {
return false;
}
/// <summary>
/// The two corners become a new Position, and init runs right after, so a subclass's init must cope
/// with being called again on every frame change.
/// </summary>
public virtual  void setFrame(int _x1, int _y1, int _x2, int _y2) {
mFrame = new Position(_x1, _y1, _x2, _y2);
init();
}
public virtual  void setFrame(Position _position) {
mFrame = _position;
init();
}
public virtual  void setEnabled(bool _enable) {
mEnabled = _enable;
}
public virtual  void setMoveable(bool _move) {
mMoveable = _move;
}
public virtual  void setBGColour(int _colour) {
mBG_Colour = _colour;
}
public virtual  void setOffsetX(int _offset) {
// Setting the same offset again skips init.
if (mOffset_X != _offset) {
mOffset_X = _offset;
init();
}
}
public virtual  void setOffsetY(int _offset) {
if (mOffset_Y != _offset) {
mOffset_Y = _offset;
init();
}
}
public virtual  Position getFrame() {
return mFrame;
}
public virtual  int getBGColour() {
return mBG_Colour;
}
public abstract void draw(Graphics _g);
public abstract void init();
}
}
