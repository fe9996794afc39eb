/*
 * Holds a rectangle as start and end corners, plus a width and height derived from them.
 * setPosition recomputes the size from the corners, so writing the public corner fields directly
 * leaves mWidth and mHeight out of step.
 */
using javax.microedition.lcdui;
using java.lang;
using pelvabex.statistic.helper;
namespace pelvabex.statistic.helper {
    public class Position : ObjectJava {
        public int mStart_XPosition;
        public int mStart_YPosition;
        public int mEnd_XPosition;
        public int mEnd_YPosition;
        public int mWidth;
        public int mHeight;
        private void initMembers() {
            mStart_XPosition = 0;
            mStart_YPosition = 0;
            mEnd_XPosition = 0;
            mEnd_YPosition = 0;
            mWidth = 0;
            mHeight = 0;
        }
        public Position() : base() {
            initMembers();
        }
        public Position(int _x1, int _y1, int _x2, int _y2) : base() {
            initMembers();
            setPosition(_x1, _y1, _x2, _y2);
        }
        public virtual void setPosition(int _x1, int _y1, int _x2, int _y2) {
            mStart_XPosition = _x1;
            mStart_YPosition = _y1;
            mEnd_XPosition = _x2;
            mEnd_YPosition = _y2;
            // End minus start, with no clamping: corners (10,5) and (30,25) give width 20 and
            // height 20, and a start past its end gives a negative size.
            mWidth = mEnd_XPosition - mStart_XPosition;
            mHeight = mEnd_YPosition - mStart_YPosition;
        }
    }
}
