/*
 * Static helpers that forward drawing calls to the lcdui Graphics object, giving callers one place
 * for pen size, path mode, scaling centre and alpha colour. The pen size last set through
 * setPenSize is kept in a static field shared by all callers and reused by the shorter drawLine
 * overload. Several helpers have empty bodies, so calls to them have no effect. hasPathMode
 * reports true unconditionally.
 */
namespace pelvabex.gui {
    using java.lang;
    using javax.microedition.lcdui;

    public class GraphicsEx : ObjectJava {
        /// <summary>
        /// Holds the last pen size passed to setPenSize. It starts at 1 and is read by the
        /// five-argument drawLine.
        /// </summary>
        public static int mPenSize = 1;

        public static void setAlphaColor(Graphics g, int c) {
            // Does nothing when the GuiMaster instance has no back-light object.
            if (GuiMaster.This.mBackLight != null) {
                GuiMaster.This.mBackLight.setAlphaColor(g, c);
            }
        }

        public static bool hasPathMode() {
            return true;
        }

        public static void click() {
        }

        /// <summary>
        /// The mode argument is accepted but not passed on, so this overload draws exactly like the
        /// one without it.
        /// </summary>
        public static void drawString(Graphics g, string str, int size, int x, int y, int angle, int mode) {
            g.drawString(str, size, x, y, angle);
        }

        public static void drawString(Graphics g, string str, int size, int x, int y, int angle) {
            g.drawString(str, size, x, y, angle);
        }

        public static void startPathMode(Graphics g, int x, int y) {
            g.startPathMode(x, y);
        }
        public static void endPathMode(Graphics g) {
            g.endPathMode();
        }

        public static void drawPath(Graphics g, Path p) {
        }
        public static void movePath(Graphics g, int x, int y) {
            g.movePath(x, y);
        }

        public static void setShadowLayer(Graphics g, bool on) {
        }

        public static void setAntiAlias(Graphics g, bool f) {
        }

        public static int setPenSize(Graphics g, int penSize) {
            // mPenSize is updated before the Graphics call, and the method returns whatever that
            // call returns.
            mPenSize = penSize;
            return g.setPenSize(penSize);
        }

        public static void drawLine(Graphics g, int x1, int y1, int x2, int y2) {
            drawLine(g, x1, y1, x2, y2, mPenSize);
        }

        /// <summary>
        /// Sets the pen on g for this one line without touching mPenSize. Afterwards g keeps the
        /// given size, while the shorter overload still uses the stored one.
        /// </summary>
        public static void drawLine(Graphics g, int x1, int y1, int x2, int y2, int penSize) {
            g.setPenSize(penSize);
            g.drawLine(x1, y1, x2, y2);
        }

        public static void disposeImage(Image img) {
            img.Dispose();
        }

        public static void drawPerspectiveOn(Graphics g) {
        }

        public static void drawPerspectiveOff(Graphics g) {
        }

        public static void initPerspective(int width, int height, int offset) {
        }

        public static void setScalingCenter(Graphics g, int x, int y) {
            g.setScalingCenter(x, y);
        }

        public static void clearScalingCenter(Graphics g) {
            g.clearScalingCenter();
        }

        public static void disableScalingOnce(Graphics g) {
            g.disableScalingOnce();
        }
    }
}
