/*
 * Shows a track graph in a boxed overlay on the upper half of the canvas and lets the user scroll
 * it sideways. Only one layer exists at a time: a new one removes the previous layer recorded in
 * the static mThis, and close clears that field. Key presses, drags and taps all end up in
 * evalKeyPressed. It moves the graph's mOffset by half the screen width, clamped between 0 and the
 * graph width minus the screen width. Arrow icons in the title strip show which directions are
 * still open, and a press below the box closes the layer.
 */
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.gui.widget;
using pelvabex.location;
using pelvabex.lang;
using pelvabex.apps.common;

namespace pelvabex.track
{
    public class GraphLayer : CanvasLayer, TrackInfo
    {
        /// <summary>
        /// The layer currently on screen; each new GraphLayer replaces it, and close and initStatic
        /// clear it.
        /// </summary>
        public static CanvasLayer mThis;
        public TrackGraph mGraph;
        public int mPointerX;
        public int mPointerY;
        /// <summary>
        /// Height of the move icon, refreshed on each paint; pointerReleased uses it, so it relies
        /// on a paint having happened.
        /// </summary>
        public int mIH;

        private void initMembers()
        {
            this.mGraph = null;
        }

        public GraphLayer(Track track)
        {
            this.initMembers();
            if (mThis != null)
                mThis.remove();
            mThis = this;
            // The graph is sized to the box: 8 pixels narrower than the canvas, and half the
            // canvas height minus two small-font lines and 3 pixels.
            this.mGraph = new TrackGraph(track, 0, 0, -1, this.getHeight() / 2 - GuiMaster.FONT_SMALL.getHeight() * 2 - 3, this.getWidth() - 8, (string)null);
        }

        public static void initStatic()
        {
            mThis = (CanvasLayer)null;
        }

        public virtual void setPos(Coordinate location)
        {
        }

        /// <summary>
        /// Bottom edge of the box that paint draws, which is half the canvas height plus the title
        /// strip; presses below it close the layer.
        /// </summary>
        public virtual int getDrawHeight()
        {
            Image icon = pelvabex.util.Icons.getIcon("move.png");
            return this.getHeight() / 2 + icon.getHeight();
        }

        public override void paint(Graphics g)
        {
            Image icon = pelvabex.util.Icons.getIcon("move.png");
            this.mIH = icon.getHeight();
            int width = this.getWidth();
            // Largest scroll offset; it is zero or negative when the graph fits on screen.
            int maxOffset = this.mGraph.mW - width;
            int boxHeight = this.getHeight() / 2 + this.mIH;
            int left = 4;
            int top = 4;
            int boxWidth = width - 8;
            g.setColor(16777215);
            g.fillRect(left, top, boxWidth, boxHeight);
            g.setColor(13684944);
            g.drawRect(left, top, boxWidth, boxHeight);
            g.fillRect(left, top, boxWidth, this.mIH);
            g.setColor(37119);
            g.setFont(GuiMaster.FONT_LARGE);
            g.drawString(StringTable.mTrackStatistic_AltModel, left + 4, top + (this.mIH - GuiMaster.FONT_LARGE.getHeight()) / 2, Graphics.TOP | Graphics.LEFT);
            // At offset 0 scrolling can only go forward, so one arrow is drawn at the right edge.
            // At the far end only the mirrored arrow is drawn there, and in between both arrows
            // sit side by side.
            if (this.mGraph.mOffset == 0)
            {
                g.drawRegion(icon, 0, 0, this.mIH, this.mIH, javax.microedition.lcdui.Sprite.TRANS_ROT270, boxWidth - this.mIH, top, Graphics.TOP | Graphics.LEFT);
            }
            else if (this.mGraph.mOffset == maxOffset)
            {
                g.drawRegion(icon, 0, 0, this.mIH, this.mIH, javax.microedition.lcdui.Sprite.TRANS_MIRROR_ROT90, boxWidth - this.mIH, top, Graphics.TOP | Graphics.LEFT);
            }
            else
            {
                g.drawRegion(icon, 0, 0, this.mIH, this.mIH, javax.microedition.lcdui.Sprite.TRANS_ROT270, boxWidth - this.mIH, top, Graphics.TOP | Graphics.LEFT);
                g.drawRegion(icon, 0, 0, this.mIH, this.mIH, javax.microedition.lcdui.Sprite.TRANS_MIRROR_ROT90, boxWidth - this.mIH * 2, top, Graphics.TOP | Graphics.LEFT);
            }
            // Draws the graph inside the box, below the title strip.
            this.mGraph.draw(12, this.mIH + 12, g);
        }

        public virtual void close()
        {
            this.remove();
            this.mGraph = (TrackGraph)null;
            mThis = (CanvasLayer)null;
        }

        public override bool pointerPressed(int x, int y)
        {
            this.mPointerX = x;
            this.mPointerY = y;
            // A press outside the box closes the layer; the recorded point starts drag tracking.
            if (y > this.getDrawHeight())
                this.close();
            return true;
        }

        public override bool pointerDragged(int x, int y)
        {
            if (this.mPointerX != -1)
            {
                int dx = this.mPointerX - x;
                int dy = this.mPointerY - y;
                // A drag of more than 32 pixels left or up scrolls forward (8), and one right or
                // down scrolls back (4). Setting mPointerX to -1 allows only one scroll per press.
                if (dx > 32 || dy > 32)
                {
                    this.mPointerX = -1;
                    this.evalKeyPressed(8);
                }
                else if (dx < -32 || dy < -32)
                {
                    this.mPointerX = -1;
                    this.evalKeyPressed(4);
                }
            }
            return true;
        }

        public override bool pointerReleased(int x, int y)
        {
            if (this.mGraph != null)
            {
                int width = this.getWidth();
                int maxOffset = this.mGraph.mW - width;
                int right = width - 8;
                // A tap in the title area, up to twice the icon height, scrolls. At the far end
                // any tap goes back; otherwise a tap over the rightmost icon goes forward and
                // anywhere else goes back, matching the arrows that paint drew.
                if (y < this.mIH * 2)
                {
                    if (this.mGraph.mOffset == maxOffset)
                    {
                        this.evalKeyPressed(4);
                    }
                    else
                    {
                        if (x > right - this.mIH)
                            this.evalKeyPressed(8);
                        else
                            this.evalKeyPressed(4);
                    }
                }
            }
            return true;
        }

        public override bool keyPressed(int keyCode)
        {
            this.evalKeyPressed(this.getGameAction(keyCode));
            return true;
        }

        public virtual void evalKeyPressed(int key)
        {
            if (this.mGraph != null)
            {
                int width = this.getWidth();
                // Example: width 240 and graph width 600 give a step of 120 and maxOffset 360, so
                // forward presses move through 0, 120, 240 and 360, then stay at 360.
                int step = width / 2;
                int maxOffset = this.mGraph.mW - width;
                switch (key)
                {
                    case 4:
                        // Scrolls back only while there is room; the subtraction can overshoot
                        // below 0, which the clamp catches.
                        if (maxOffset > 0 && this.mGraph.mOffset > 0)
                        {
                            this.mGraph.mOffset -= step;
                            if (this.mGraph.mOffset < 0)
                            {
                                this.mGraph.mOffset = 0;
                                break;
                            }
                            break;
                        }
                        break;
                    case 8:
                        if (maxOffset > 0 && this.mGraph.mOffset <= maxOffset)
                        {
                            this.mGraph.mOffset += step;
                            if (this.mGraph.mOffset >= maxOffset)
                            {
                                this.mGraph.mOffset = maxOffset;
                                break;
                            }
                            break;
                        }
                        break;
                    // Any other code, such as an unmapped game action, closes the layer.
                    default:
                        this.close();
                        break;
                }
                this.repaint();
            }
        }
    }
}
