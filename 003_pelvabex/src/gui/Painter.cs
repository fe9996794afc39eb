
/*
 * Painter implements Paintable and ILayerPos, but every member either does nothing or returns a
 * fixed default of false, 0 or null, and the constructor ignores its layer. Only two methods pass
 * calls on: the two-argument setAnimation goes to the one-argument version, and repaintAnim goes
 * to the parameterless repaint.
 */
using pelvabex.apps.common;
using pelvabex.util;

using javax.microedition.lcdui;
using java.util;
using java.io;
using javax.microedition.midlet;
using onyx.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.gui
{
public class Painter : Paintable,ILayerPos
{
	public Painter(CanvasLayer layer)
	{
	}
	public bool enableNativeMoveInOutAnimation(int animationHeight)
	{
		return false;
	}
	public bool isShown()
	{
		return false;
	}
	public void serviceRepaints()
	{
	}
	public void repaintSerially()
	{
	}
	public void repaint()
	{
	}
	public void repaint(int x, int y, int w, int h)
	{
	}
	public virtual void setAnimation(object a)
	{
	}
	/// <summary>
	/// The layer argument is dropped, so a subclass that overrides only the one-argument overload
	/// changes what both overloads do.
	/// </summary>
	public virtual void setAnimation(object a, ICanvasLayer l)
	{
		setAnimation(a);
	}
	public virtual object getCurrentAnimation()
	{
		return null;
	}
	public virtual bool isAnimationRunning()
	{
		return false;
	}
	public virtual void stopAnimation()
	{
	}
	/// <summary>
	/// The parameterless repaint is not virtual and is empty here, so this call has no effect
	/// unless a subclass overrides repaintAnim itself.
	/// </summary>
	public virtual void repaintAnim()
	{
		repaint();
	}
	/// <summary>
	/// No native view backs this painter, so the canvas stays the layer's painter.
	/// </summary>
	public virtual bool isView()
	{
		return false;
	}
	public virtual bool hasBg()
	{
		return false;
	}
	/// <summary>
	/// Width and height are both 0, so any layout that divides by or scales to these values gets
	/// zero.
	/// </summary>
	public virtual int getScreenWidth()
	{
		return 0;
	}
	public virtual int getScreenHeight()
	{
		return 0;
	}
	public void paint(javax.microedition.lcdui.Graphics gr)
	{
	}
	public void onPaint(javax.microedition.lcdui.Graphics g)
	{
	}
	public int getLayerZPosition()
	{
		return 0;
	}
	public bool isVisible()
	{
		return false;
	}
	public bool isClosed()
	{
		return false;
	}
}
}
