/*
 * Rectangle stored as its top-left and bottom-right corners; contains treats both edges as inside.
 */
using java.lang;

namespace pelvabex.util
{
public class Region : ObjectJava
	{
public int mTopLeftX;
public int mTopLeftY;
public int mBottomRightX;
public int mBottomRightY;
private void initMembers()
{
mTopLeftX = 0;
mTopLeftY = 0;
mBottomRightX = 0;
mBottomRightY = 0;
}

public Region()
{
initMembers();
}
public Region(int tl_x, int tl_y, int br_x, int br_y)
{
initMembers();
mTopLeftX = tl_x;
mTopLeftY = tl_y;
mBottomRightX = br_x;
mBottomRightY = br_y;
}

public virtual void updateRegion(int x1, int y1, int x2, int y2)
{
mTopLeftX = x1;
mTopLeftY = y1;
mBottomRightX = x2;
mBottomRightY = y2;
}
/// <summary>
/// Example: x1 10 with width 5 sets the right edge to 15, so contains accepts the six columns 10 to
/// 15.
/// </summary>
public virtual void updateRegionWidth(int x1, int y1, int width, int height)
{
mTopLeftX = x1;
mTopLeftY = y1;
mBottomRightX = x1 + width;
mBottomRightY = y1 + height;
}

/// <summary>
/// Plain difference of the corner coordinates, without adding one for the inclusive edges.
/// </summary>
public virtual int getHeight()
{
return mBottomRightY - mTopLeftY;
}

/// <summary>
/// The corner order is not checked; if the top-left lies beyond the bottom-right, no point is
/// contained.
/// </summary>
public virtual bool contains(int x, int y)
{
if (mTopLeftX <= x && x <= mBottomRightX)
{
if (mTopLeftY <= y && y <= mBottomRightY)
{
return true;
}
else
{
return false;
}
}
else
{
return false;
}
}

public override string ToString()
{
return "#Region(tl-x=" + mTopLeftX + ", tl-y=" + mTopLeftY
+ ", br-x=" + mBottomRightX + ", br-y=" + mBottomRightY + ")";
}
}
}
