/*
 * Represents up to four image views of a split map, each anchored to one corner, and computes
 * where each is drawn for a given rotation code. transform sorts the views by mAnchor into one
 * slot per corner; a later view with the same anchor replaces an earlier one. It then writes
 * mXPosition and mYPosition from the views' sizes, the viewport size, an offset and whether the
 * viewport is landscape. mX, mY, mCol and mRow are left untouched.
 */
using javax.microedition.lcdui;

namespace pelvabex.map
{
    public class TiledView : java.lang.ObjectJava
    {
        /// <summary>
        /// Corner codes stored in mAnchor and matched by transform.
        /// </summary>
        public const int TOP_LEFT = 0;
        public const int TOP_RIGHT = 1;
        public const int BOTTOM_LEFT = 2;
        public const int BOTTOM_RIGHT = 3;

        public int mX;
        public int mY;
        /// <summary>
        /// View size; transform places neighbouring views by these values and never changes them.
        /// </summary>
        public int mWidth;
        public int mHeight;
        public int mAnchor;
        /// <summary>
        /// Output of transform: draw position relative to the viewport, which may be negative.
        /// </summary>
        public int mXPosition;
        public int mYPosition;
        public Image mImage;
        /// <summary>
        /// Column and row of the shown tile, compared by hasCR.
        /// </summary>
        public int mCol;
        public int mRow;

        public TiledView()
        {
        }

        public TiledView(Image image, int col, int row)
        {
            mImage = image;
            mCol = col;
            mRow = row;
        }

        public virtual bool hasCR(int col, int row)
        {
            return mCol == col && mRow == row;
        }

        public override string ToString()
        {
            return "Image:" + mImage + " X:" + mX + " Y:" + mY + " Width:" + mWidth + " Height:" + mHeight + " XPosition:" + mXPosition + " YPosition:" + mYPosition + " Col:" + mCol + " Row:" + mRow;
        }

        /// <summary>
        /// Codes 4, 5, 6 and 7 are handled and any other code changes nothing. In 4 and 5 the
        /// offset applies only when quat is true. In 6 and 7 it always applies, and when quat is
        /// false the same amount is also added on the other axis as yOffset. In landscape the
        /// offset is subtracted on y, in portrait on x. Each handled code writes topLeft, so a
        /// top-left view must be present.
        /// </summary>
        public static void transform(TiledView[] views, int vw, int vh, int offset, int rot, bool quat)
        {
            int xOffset = 0;
            int yOffset = 0;
            TiledView topLeft = null;
            TiledView topRight = null;
            TiledView botLeft = null;
            TiledView botRight = null;

            // Strictly wider than high counts as landscape; a square viewport counts as portrait.
            bool landscape = vw > vh;

            // Null entries are skipped, and an anchor outside 0 to 3 matches no slot.
            for (int i = 0; i < views.Length; i++)
            {
                TiledView v = views[i];
                if (v != null)
                {
                    switch (v.mAnchor)
                    {
                        case TOP_LEFT:
                            topLeft = v;
                            break;
                        case TOP_RIGHT:
                            topRight = v;
                            break;
                        case BOTTOM_LEFT:
                            botLeft = v;
                            break;
                        case BOTTOM_RIGHT:
                            botRight = v;
                            break;
                    }
                }
            }

            switch (rot)
            {
                // Plain grid: topLeft sits at the origin, with right views past its width and
                // lower views past its height. For example, portrait, quat true, offset 10 and
                // topLeft 300x200 give topLeft (-10, 0), topRight (290, 0), botLeft (-10, 200) and
                // botRight (290, 200).
                case 4:
                    xOffset = quat ? offset : 0;

                    if (landscape)
                    {
                        topLeft.mXPosition = 0;
                        topLeft.mYPosition = -xOffset;
                    }
                    else
                    {
                        topLeft.mXPosition = -xOffset;
                        topLeft.mYPosition = 0;
                    }

                    if (topRight != null)
                    {
                        if (landscape)
                        {
                            topRight.mXPosition = topLeft.mWidth;
                            topRight.mYPosition = -xOffset;
                        }
                        else
                        {
                            topRight.mXPosition = topLeft.mWidth - xOffset;
                            topRight.mYPosition = 0;
                        }
                    }

                    if (botLeft != null)
                    {
                        if (landscape)
                        {
                            botLeft.mXPosition = 0;
                            botLeft.mYPosition = topLeft.mHeight - xOffset;
                        }
                        else
                        {
                            botLeft.mXPosition = -xOffset;
                            botLeft.mYPosition = topLeft.mHeight;
                        }
                    }
                    if (botRight != null)
                    {
                        if (landscape)
                        {
                            botRight.mXPosition = topLeft.mWidth;
                            botRight.mYPosition = topLeft.mHeight - xOffset;
                        }
                        else
                        {
                            botRight.mXPosition = topLeft.mWidth - xOffset;
                            botRight.mYPosition = topLeft.mHeight;
                        }
                    }
                    break;

                // Rotated layout in which widths run along y and heights along x. For example,
                // portrait, quat false, offset 10 and botLeft 300x200 give offsets of 10 each:
                // botLeft (-10, 10), topLeft (190, 10), topRight (190, 310) and botRight (-10,
                // 310).
                case 7:
                    xOffset = offset;
                    yOffset = quat ? 0 : xOffset;
                    // Trapez
                    if (botLeft != null)
                    {
                        // With a bottom-left view, topLeft sits past botLeft's height on x, and
                        // topRight and botRight sit past botLeft's width on y.
                        if (landscape)
                        {
                            topLeft.mXPosition = botLeft.mHeight + yOffset;
                            topLeft.mYPosition = -xOffset;
                            botLeft.mXPosition = yOffset;
                            botLeft.mYPosition = -xOffset;
                        }
                        else
                        {
                            topLeft.mXPosition = botLeft.mHeight - xOffset;
                            topLeft.mYPosition = yOffset;
                            botLeft.mXPosition = -xOffset;
                            botLeft.mYPosition = yOffset;
                        }
                        if (topRight != null)
                        {
                            if (landscape)
                            {
                                topRight.mXPosition = topLeft.mXPosition;
                                topRight.mYPosition = botLeft.mWidth - xOffset;
                            }
                            else
                            {
                                topRight.mXPosition = topLeft.mXPosition;
                                topRight.mYPosition = botLeft.mWidth + yOffset;
                            }
                        }
                        if (botRight != null)
                        {
                            if (landscape)
                            {
                                botRight.mXPosition = yOffset;
                                botRight.mYPosition = botLeft.mWidth - xOffset;
                            }
                            else
                            {
                                botRight.mXPosition = -xOffset;
                                botRight.mYPosition = botLeft.mWidth + yOffset;
                            }
                        }
                    }
                    // Rechteck
                    else
                    {
                        // Without a bottom-left view only topLeft and topRight are placed, the
                        // latter past topLeft's width on y; any bottom-right view keeps its
                        // earlier position.
                        if (landscape)
                        {
                            topLeft.mXPosition = yOffset;
                            topLeft.mYPosition = -xOffset;
                        }
                        else
                        {
                            topLeft.mXPosition = -xOffset;
                            topLeft.mYPosition = yOffset;
                        }
                        if (topRight != null)
                        {
                            if (landscape)
                            {
                                topRight.mXPosition = yOffset;
                                topRight.mYPosition = topLeft.mWidth - xOffset;
                            }
                            else
                            {
                                topRight.mXPosition = -xOffset;
                                topRight.mYPosition = topLeft.mWidth + yOffset;
                            }
                        }
                    }
                    break;

                // Mirrored grid: topLeft is aligned to the viewport's right and bottom edges, and
                // its neighbours move toward the origin. For example, portrait, vw 480, vh 800,
                // quat true, offset 10 and topLeft 300x200 give topLeft (190, 600), topRight (-10,
                // 600), botLeft (190, 0) and botRight (-10, 0).
                case 5:
                    xOffset = quat ? offset : 0;

                    if (landscape)
                    {
                        topLeft.mXPosition = vw - topLeft.mWidth;
                        topLeft.mYPosition = vh - (topLeft.mHeight - xOffset);
                    }
                    else
                    {
                        topLeft.mXPosition = vw - (topLeft.mWidth - xOffset);
                        topLeft.mYPosition = vh - topLeft.mHeight;
                    }
                    if (topRight != null)
                    {
                        if (landscape)
                        {
                            topRight.mXPosition = 0;
                            topRight.mYPosition = vh - (topLeft.mHeight - xOffset);
                        }
                        else
                        {
                            topRight.mXPosition = -xOffset;
                            topRight.mYPosition = vh - topLeft.mHeight;
                        }
                    }
                    if (botLeft != null)
                    {
                        if (landscape)
                        {
                            botLeft.mXPosition = vw - topLeft.mWidth;
                            botLeft.mYPosition = -xOffset;
                        }
                        else
                        {
                            botLeft.mXPosition = vw - (topLeft.mWidth - xOffset);
                            botLeft.mYPosition = 0;
                        }
                    }
                    if (botRight != null)
                    {
                        if (landscape)
                        {
                            botRight.mXPosition = 0;
                            botRight.mYPosition = -xOffset;
                        }
                        else
                        {
                            botRight.mXPosition = -xOffset;
                            botRight.mYPosition = 0;
                        }
                    }
                    break;

                // Rotated layout keyed on topRight. When it is present, topRight takes the start
                // position, topLeft sits past its width on y, and the bottom views sit past a
                // height on x. For example, landscape, quat true, offset 10 and topRight 300x200
                // give topRight (0, -10), topLeft (0, 290) and botRight (200, -10).
                case 6:
                    xOffset = offset;
                    yOffset = quat ? 0 : xOffset;
                    if (topRight != null)
                    {
                        if (landscape)
                        {
                            topLeft.mXPosition = yOffset;
                            topLeft.mYPosition = topRight.mWidth - xOffset;
                            topRight.mXPosition = yOffset;
                            topRight.mYPosition = -xOffset;
                        }
                        else
                        {
                            topLeft.mXPosition = -xOffset;
                            topLeft.mYPosition = topRight.mWidth + yOffset;
                            topRight.mXPosition = -xOffset;
                            topRight.mYPosition = yOffset;
                        }
                        if (botRight != null)
                        {
                            if (landscape)
                            {
                                botRight.mXPosition = topRight.mHeight + yOffset;
                                botRight.mYPosition = -xOffset;
                            }
                            else
                            {
                                botRight.mXPosition = topRight.mHeight - xOffset;
                                botRight.mYPosition = yOffset;
                            }
                        }
                        if (botLeft != null)
                        {
                            if (landscape)
                            {
                                // botLeft is placed past topLeft's height on x, while botRight
                                // uses topRight's height.
                                botLeft.mXPosition = topLeft.mHeight + yOffset;
                                botLeft.mYPosition = topRight.mWidth - xOffset;
                            }
                            else
                            {
                                botLeft.mXPosition = topLeft.mHeight - xOffset;
                                botLeft.mYPosition = topRight.mWidth + yOffset;
                            }
                        }
                    }
                    else
                    {
                        // Without a top-right view, topLeft takes the start position, botLeft goes
                        // past topLeft's height on x, and any bottom-right view keeps its earlier
                        // position.
                        if (landscape)
                        {
                            topLeft.mXPosition = yOffset;
                            topLeft.mYPosition = -xOffset;
                        }
                        else
                        {
                            topLeft.mXPosition = -xOffset;
                            topLeft.mYPosition = yOffset;
                        }
                        if (botLeft != null)
                        {
                            if (landscape)
                            {
                                botLeft.mXPosition = topLeft.mHeight + yOffset;
                                botLeft.mYPosition = -xOffset;
                            }
                            else
                            {
                                botLeft.mXPosition = topLeft.mHeight - xOffset;
                                botLeft.mYPosition = yOffset;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
