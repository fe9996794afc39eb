/*
 * Plain holder for a line's width and colour; ToString shows the colour in hex through
 * StringHelper.int2hexColor, followed by the width.
 */
namespace pelvabex.map.overlay.style
{
    public class LineStyle : global::java.lang.ObjectJava
    {

        public override string ToString()
        {
            return string.Concat(new object[]{"#LineStyle(", global::pelvabex.util.StringHelper.int2hexColor(this.mLineColor), ", ", this.mLineWidth, ")"});
        }

        public int mLineWidth;

        public int mLineColor;
    }
}
