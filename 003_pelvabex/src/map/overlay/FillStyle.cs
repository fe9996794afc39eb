/*
 * Plain data holder with one public int line color and no behavior of its own.
 */
namespace pelvabex.map.overlay {
    public class FillStyle : java.lang.ObjectJava { 
        public int mLineColor;
    }
}
