/*
 * Lays out and draws one statistic value in a slot: its icon on the left, the name near the bottom
 * and the formatted value beside the icon. init computes offsets relative to the slot frame, and
 * draw adds the caller's x and y to them. contains hit-tests a separate image rectangle set by
 * setImagePosition, not the slot frame.
 */
using java;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.statistic.helper;

namespace pelvabex.statistic.gui.renderitems {

public class StatisticValueSlot : java.lang.ObjectJava {
/// <summary>
/// Offsets are expressed in thousandths of the slot width or height.
/// </summary>
public const int SCALE = 1000;
public const int ICON_OFFSET_X = 50;
public const int NAME_OFFSET_Y = 100;
public AStatisticValue mValue;
public Position mFrame;
public int IconX;
public int IconY;
public int NameX;
public int NameY;
public int ValueX;
public int ValueY;
public int mNextSlots;
public Position mImagePosition;
private void initMembers(){
mValue = null;
mFrame = null;
IconX = 0;
IconY = 0;
NameX = 0;
NameY = 0;
ValueX = 0;
ValueY = 0;
mNextSlots = 0;
mImagePosition = null;
}
public StatisticValueSlot(AStatisticValue _value, Position _frame) {
initMembers();
mImagePosition = new Position();
init(_value, _frame);
}
public virtual  void init(AStatisticValue _value, Position _frame) {
mValue = _value;
mFrame = _frame;
// Example: a slot 200 wide and 60 high with a 32 by 32 icon gives IconX 10, IconY 14, NameX 52,
// NameY 54, ValueX 52 and ValueY 14.
IconX = mFrame.mWidth * ICON_OFFSET_X / SCALE;
IconY = (mFrame.mHeight / 2) - (mValue.getImage().getHeight()/ 2);
// An icon taller than the slot is pinned to the top instead of getting a negative offset.
IconY = (IconY < 0) ? 0 : IconY;
NameX = IconX * 2 + mValue.getImage().getWidth();
NameY = mFrame.mHeight - mFrame.mHeight * NAME_OFFSET_Y / SCALE;
ValueX = NameX;
ValueY = IconY;
}
public virtual  void draw(bool shortname, int fontsize, int x, int y, Graphics g) {
g.drawImage(mValue.getImage(), x + IconX, y + IconY, Graphics.TOP | Graphics.LEFT);
g.setColor(GuiMaster.MENU_COLOR);
GraphicsEx.drawString(g, (shortname) ? mValue.getShortName() : mValue.getName() , fontsize, x + NameX, y + NameY, 0);
g.setFont(GuiMaster.FONT_LARGE_BOLD);
g.drawString(mValue.getFromatedValue() , x + ValueX, y + ValueY, Graphics.TOP | Graphics.LEFT);
}
public virtual  void setImagePosition(int _x, int _y, int _width, int _height) {
mImagePosition.setPosition(_x, _y, _x + _width, _y + _height);
}
public virtual  void setNumberOfNextSlots(int _slots) {
mNextSlots = _slots;
}
public virtual  AStatisticValue getStatisticValue() {
return mValue;
}
public virtual  Position getImagePosition() {
return mImagePosition;
}
public virtual  int getNumberOfNextSlots() {
return mNextSlots;
}
public virtual  bool contains(int _x, int _y) {
if ((mImagePosition.mStart_XPosition <= _x) && (_x <= mImagePosition.mEnd_XPosition)
&& (mImagePosition.mStart_YPosition <= _y) && (_y <= mImagePosition.mEnd_YPosition)) {
return true;
}
return false;
}
}
}
