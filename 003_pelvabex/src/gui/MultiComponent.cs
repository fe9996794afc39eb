/*
 * Composite Component that holds child components in a Vector and forwards drawing, sizing,
 * pointer and key events to them. Drawing walks the children from first to last, so later children
 * paint on top. Pointer and key events walk from last to first, so the topmost child sees them
 * first. Single-point events and key actions stop at the first child that claims them, while the
 * two-point variants reach every child. mSize caches the vector size and is refreshed only by
 * addComponent and removeComponent, so all changes must go through them.
 */
using javax.microedition.lcdui;

namespace pelvabex.gui
{
    public class MultiComponent : java.lang.ObjectJava, Component
    {
        public java.util.Vector mComponents = new java.util.Vector();
        public int mWidth;
        public int mHeight;
        /// <summary>
        /// Loop bound for every traversal; it matches the vector's size only as long as changes go
        /// through addComponent and removeComponent.
        /// </summary>
        public int mSize;

        public virtual void addComponent(Component comp)
        {
            // Removing first keeps a component from appearing twice; re-adding an existing child
            // moves it to the end, making it the topmost.
            removeComponent(comp);
            // A child added after sizing gets the current size at once. Before the first initSize,
            // mWidth is 0 and the child is sized later by initSize(width, height).
            if (mWidth > 0)
            {
                comp.initSize(mWidth, mHeight);
            }
            ((java.util.Vector<object>)mComponents).addElement(comp);
            mSize = ((java.util.Vector<object>)mComponents).size();
        }

        public virtual void removeComponent(Component comp)
        {
            ((java.util.Vector<object>)mComponents).removeElement(comp);
            mSize = ((java.util.Vector<object>)mComponents).size();
        }

        // implements Component
        public virtual bool draw(Graphics g)
        {
            bool wasChanged = false;
            for (int i = 0; i < mSize; i++)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                // Disabled children are skipped; the result is true if any drawn child reported a
                // change.
                if (comp.isEnabled() && comp.draw(g))
                {
                    wasChanged = true;
                }
            }
            return wasChanged;
        }

        // implements Component
        public virtual void initSize()
        {
            // Re-applies the last size to all children and does nothing until a size has been set.
            if (mWidth > 0)
            {
                initSize(mWidth, mHeight);
            }
        }

        // implements Component
        public virtual bool initSizeWasCalled()
        {
            return mWidth > 0;
        }

        // implements Component
        public virtual void initSize(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            for (int i = 0; i < mSize; i++)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                comp.initSize(width, height);
            }
        }

        // implements Component
        public virtual bool pointerPressed(int x, int y)
        {
            // Starts with the last-added child and returns at the first child that reports the
            // press as handled.
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                if (comp.pointerPressed(x, y))
                {
                    return true;
                }
            }
            return false;
        }

        // implements Component
        public virtual bool pointerReleased(int x, int y)
        {
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                if (comp.pointerReleased(x, y))
                {
                    return true;
                }
            }
            return false;
        }

        // implements Component
        public virtual void setEnabled(bool en)
        {
        }

        // implements Component
        public virtual bool isEnabled()
        {
            // Reports enabled regardless of setEnabled, which ignores its argument, unless a
            // subclass overrides both.
            return true;
        }

        // implements Component
        public virtual int keyAction(int key, int key_code)
        {
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                int action = comp.keyAction(key, key_code);
                // Only a positive action stops the search. Zero and negative results, such as
                // BlueButton's -1, fall through to lower children, and 0 is returned when no child
                // claims the key.
                if (action > 0)
                {
                    return action;
                }
            }
            return (0);
        }

        // implements Component
        public virtual string getTxt()
        {
            return null;
        }

        // implements Component
        public virtual void update()
        {
        }

        // implements Component
        public virtual bool pointerDragged(int x, int y)
        {
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                if (comp.pointerDragged(x, y))
                {
                    return true;
                }
            }
            return false;
        }

        // implements Component
        public virtual void pointerPressed(int x1, int y1, int x2, int y2)
        {
            // The two-point variants return nothing, so every child receives them, again topmost
            // first.
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                comp.pointerPressed(x1, y1, x2, y2);
            }
        }

        // implements Component
        public virtual void pointerReleased(int x1, int y1, int x2, int y2)
        {
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                comp.pointerReleased(x1, y1, x2, y2);
            }
        }

        // implements Component
        public virtual void pointerDragged(int x1, int y1, int x2, int y2)
        {
            for (int i = mSize - 1; i >= 0; i--)
            {
                Component comp = (Component)((java.util.Vector<object>)mComponents).elementAt(i);
                comp.pointerDragged(x1, y1, x2, y2);
            }
        }
    }
}
