/*
 * Holds an ordered list of child render objects and draws them, looks them up and passes keys to
 * them as one unit. Children join through add, which also sets their parent and style. size and
 * getChild(int) number only the non-null enabled children, and draw walks that numbering from
 * mStartItem to mEndItem inside a clip rectangle, shifted by the scroll offsets. Screen width and
 * height are read from GuiMaster into static fields, refreshed on construction and on every draw.
 * A lookup by text that finds nothing returns a shared do-nothing object instead of null.
 */
using System;
using pelvabex.util;

namespace pelvabex.gui
{
    public class WmRenderObjectCollection : WmRenderObject
    {
        public VectorNS mChildren;
        public WmRenderObject mActionComponent = null;
        public Style mStyle;

        /// <summary>
        /// The scroll offsets are added to the drawing origin of every child. mStartItem and
        /// mEndItem bound the drawn range by enabled-child number, and an mEndItem of 0 means draw
        /// to the end.
        /// </summary>
        public int mScrollPosX = 0, mScrollPosY = 0;
        public int mStartItem = 0, mEndItem = 0;
        /// <summary>
        /// These are static, so every collection sees the screen size last read by any instance.
        /// </summary>
        public static int mH, mW;

        private void initMembers()
        {
            mChildren = new VectorNS();
        }

        public WmRenderObjectCollection()
        {
            initMembers();
            mW = GuiMaster.This.getWidth();
            mH = GuiMaster.This.getHeight();
        }

        public virtual void setStartItem(int item)
        {
            // Negative values clamp to 0. There is no upper bound, and a start past the last
            // enabled child draws nothing because getChild returns null there.
            if (item < 0)
            {
                mStartItem = 0;
            }
            else
            {
                mStartItem = item;
            }
        }

        public virtual void setEndItem(int item)
        {
            // Clamps to the last index. With an empty list this stores -1, which draw treats like
            // 0 by looping up to the child count.
            int num = mChildren.size() - 1;
            if (item >= num)
            {
                mEndItem = num;
            }
            else
            {
                mEndItem = item;
            }
        }

        /// <summary>
        /// Counts only non-null enabled children, which matches the numbering that getChild(int)
        /// uses.
        /// </summary>
        public virtual int size()
        {
            Object[] all = mChildren.getAllElements();
            int ct = 0;
            for (int i = 0, count = mChildren.size(); i < count; i++)
            {
                WmRenderObject c = (WmRenderObject)all[i];
                if (c != null&&c.isEnabled())
                    ct++;
            }
            return ct;
        }

        public virtual WmRenderObject getChild(int item_nr)
        {
            Object[] all = mChildren.getAllElements();
            int count = mChildren.size();
            // ct counts only enabled children. For children [enabled, disabled, enabled], item_nr
            // 1 returns the third element, and out-of-range numbers return null.
            int ct = 0;
            for (int i = 0; i < count; ++i)
            {
                WmRenderObject c = (WmRenderObject)all[i];
                if (c ==null||!c.isEnabled())
                    continue;

                if (item_nr == ct)
                {
                    return c;
                }
                ct++;
            }
            return null;
        }

        public virtual WmRenderObject getChild(String text)
        {
            for (int i = 0, count = mChildren.size(); i < count; i++)
            {
                WmRenderObject eo = (WmRenderObject)mChildren.elementAt(i);
                if (eo != null && eo.ToString().Equals(text))
                    return eo;
            }
            // When no child's ToString matches, this returns the shared mDummyObject instead of
            // null, so the caller gets an object whose draw and keyAction do nothing.
            return mDummyObject;
        }

        public override void  setStyle(Style s)
        {
            // Only stores the style. Children added earlier keep the style they were given in add.
            mStyle = s;
        }

        public override Style getStyle()
        {
            return mStyle;
        }

        public virtual void add(WmRenderObject child)
        {
            add(child, false);
        }

        public virtual void add(WmRenderObject child, bool top)
        {
            // Removing the child first moves one that is already listed instead of adding it
            // twice. Passing top puts it at index 0, so it is drawn first.
            mChildren.removeElement(child);
            if (top)
            {
                mChildren.insertElementAt(child, 0);
            }
            else
            {
                mChildren.addElement(child);
            }
            child.mParent=this;
            child.setStyle(mStyle);
        }

        public virtual void removeAll()
        {
            mChildren.removeAllElements();
        }

        public virtual bool remove(Object o)
        {
            return mChildren.removeElement(o);
        }

        public virtual bool contains(Object o)
        {
            return mChildren.contains(o);
        }

        public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
        {
            mLastDrawX = x;
            mLastDrawY = y;

            mW = GuiMaster.This.getWidth();
            mH = GuiMaster.This.getHeight();

            if(!isEnabled())
                return;

            Object gg = g;
            onyx.microedition.lcdui.IGraphicsEx gr = null;
            if (gg is onyx.microedition.lcdui.IGraphicsEx)
                gr = (onyx.microedition.lcdui.IGraphicsEx)gg;
            int cx = g.getClipX();
            int cy = g.getClipY();
            int cw = g.getClipWidth();
            int ch = g.getClipHeight();

            int h = getHeight();
            // A width or height of zero or less falls back to the current clip size.
            int wid = mWidth > 0 ? mWidth : cw;
            int hit = h > 0 ? h : ch;

            bool useClip = true;
            if (gr != null)
            {
                // With extended graphics, clipping is skipped while an animation runs, and the
                // graphics state is saved here to be restored at the end.
                useClip = GuiMaster.getInstance().mLayerCanvas.mAnimationRunning == null;
                gr.saveState();
            }

            if (useClip)
            {
                y += mY;

                // Trims the clip so it stops at the screen bottom. For example, mH 320, y 300 and
                // hit 50 give hit 20.
                if (hit + y > mH)
                {
                    hit = mH - y;
                }

                g.setClip(x + mX, y, wid, hit);
            }

            x = x + mX + mScrollPosX;
            // When clipping, mY was already added to y above, so it is added here only in the
            // non-clip case.
            y = y + (useClip ? 0 : mY) + mScrollPosY;
            // An mEndItem above 0 makes the loop include that item. Otherwise the loop runs to the
            // raw child count, and numbers with no enabled child get null from getChild and are
            // skipped.
            int mEnde = mEndItem > 0 ? (mEndItem + 1) : mChildren.size();
            for (int i = mStartItem; i < mEnde; ++i)
            {
                WmRenderObject ro = getChild(i);
                if (ro != null && ro.isEnabled())
                {
                    ro.draw(x, y, g);
                }
            }

            if (gr != null)
            {
                gr.restoreState();
            }
            else if (useClip)
            {
                // Without extended graphics, the clip saved at entry is put back by hand.
                g.setClip(cx, cy, cw, ch);
            }
        }

        public static WmRenderObject mDummyObject = new DummyRenderObject();
        public class DummyRenderObject : WmRenderObject
        {
            
            public DummyRenderObject()
            {
            }

            public override void draw(int x, int y, javax.microedition.lcdui.Graphics g)
            {
            }

            public override int keyAction(int key)
            {
                return 0;
            }
        }
        

        public override int keyAction(int key)
        {
            // Sums the keyAction results of every child, enabled or not, but only while this
            // collection is enabled. A disabled collection returns 0.
            int keyret = 0;
            if (isEnabled())
            {
                for (int i = 0, count = mChildren.size(); i < count; i++)
                {
                    keyret += ((WmRenderObject)mChildren.elementAt(i)).keyAction(key);
                }
            }
            return keyret;
        }

        public virtual void setActionComp(WmRenderObject c)
        {
            // The action component is enabled before it is stored, and passing null just clears
            // it.
            if (c != null)
            {
                c.setEnabled(true);
            }
            mActionComponent = c;
        }

        public virtual WmRenderObject getActionComp()
        {
            return mActionComponent;
        }

        public override void setEnabled(bool en)
        {
            base.setEnabled(en);
            // Every enable change calls initIdx(-1), a hook that is empty here and can be
            // overridden by subclasses.
            initIdx(-1);
        }

        public virtual void initIdx(int idx)
        {
        }
    }
}
