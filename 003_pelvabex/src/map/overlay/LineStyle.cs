/*
 * Plain data holder with public int fields for line width and line color.
 */
namespace pelvabex.map.overlay {
    public class LineStyle : java.lang.ObjectJava { 
        public int mLineWidth;
        public int mLineColor;
    }
}
