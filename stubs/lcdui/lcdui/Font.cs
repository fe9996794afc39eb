// Stands in for javax.microedition.lcdui.Font (Java ME): a System.Drawing font measured in pixels.
using System.Drawing;
using SD = System.Drawing;

namespace javax.microedition.lcdui
{
    public sealed class Font
    {
        public const int FACE_SYSTEM = 0;
        public const int FACE_MONOSPACE = 32;
        public const int FACE_PROPORTIONAL = 64;
        public const int STYLE_PLAIN = 0;
        public const int STYLE_BOLD = 1;
        public const int STYLE_ITALIC = 2;
        public const int STYLE_UNDERLINED = 4;
        public const int SIZE_SMALL = 8;
        public const int SIZE_MEDIUM = 0;
        public const int SIZE_LARGE = 16;
        public const int FONT_STATIC_TEXT = 0;
        public const int FONT_INPUT_TEXT = 1;

        internal static readonly StringFormat sFormat = makeFormat();
        private static readonly SD.Graphics sMeasure = SD.Graphics.FromImage(new Bitmap(1, 1));
        private static readonly System.Collections.Generic.Dictionary<int, Font> sFonts = new System.Collections.Generic.Dictionary<int, Font>();

        internal readonly SD.Font mFont;
        private readonly int mHeight, mAscent;

        private static StringFormat makeFormat()
        {
            var f = (StringFormat)StringFormat.GenericTypographic.Clone();
            f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return f;
        }

        private Font(int face, int style, int size)
        {
            FontFamily family = face == FACE_MONOSPACE ? FontFamily.GenericMonospace : FontFamily.GenericSansSerif;
            FontStyle fs = FontStyle.Regular;
            if ((style & STYLE_BOLD) != 0) fs |= FontStyle.Bold;
            if ((style & STYLE_ITALIC) != 0) fs |= FontStyle.Italic;
            if ((style & STYLE_UNDERLINED) != 0) fs |= FontStyle.Underline;
            float px = size == SIZE_SMALL ? 12f : size == SIZE_LARGE ? 18f : 14f;
            mFont = new SD.Font(family, px, fs, GraphicsUnit.Pixel);
            float em = family.GetEmHeight(fs);
            mAscent = (int)System.Math.Ceiling(px * family.GetCellAscent(fs) / em);
            mHeight = (int)System.Math.Ceiling(px * family.GetLineSpacing(fs) / em);
        }

        public static Font getFont(int face, int style, int size)
        {
            // Java ME throws IllegalArgumentException for an unknown face, style or size, but this
            // stub takes any value and builds a font for it.
            int key = face | (style << 8) | (size << 16);
            lock (sFonts)
            {
                Font f;
                if (!sFonts.TryGetValue(key, out f))
                    sFonts[key] = f = new Font(face, style, size);
                return f;
            }
        }

        public static Font getFont(int fontSpecifier)
        {
            // Java ME's getFont(int) returns the font for FONT_STATIC_TEXT or FONT_INPUT_TEXT and
            // throws IllegalArgumentException for other values, but this stub ignores
            // fontSpecifier and always returns the default font.
            return getDefaultFont();
        }

        public static Font getDefaultFont()
        {
            return getFont(FACE_SYSTEM, STYLE_PLAIN, SIZE_MEDIUM);
        }

        public int getHeight()
        {
            return mHeight;
        }

        public int getBaselinePosition()
        {
            return mAscent;
        }

        public int stringWidth(string str)
        {
            // A null str gives 0 here, whereas Java ME's stringWidth throws NullPointerException.
            if (string.IsNullOrEmpty(str))
                return 0;
            lock (sMeasure)
                return (int)System.Math.Ceiling(sMeasure.MeasureString(str, mFont, PointF.Empty, sFormat).Width);
        }

        public int charWidth(char ch)
        {
            return stringWidth(ch.ToString());
        }

        /// <summary>Height of the text wrapped to width pixels (for the form views).</summary>
        internal int wrappedHeight(string str, int width)
        {
            if (string.IsNullOrEmpty(str))
                return 0;
            lock (sMeasure)
                return (int)System.Math.Ceiling(sMeasure.MeasureString(str, mFont, width).Height);
        }
    }
}
