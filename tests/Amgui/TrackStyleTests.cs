/*
 * Checks the track point style: the range attribute on its Size property accepts 0 and 20 and
 * rejects -1, 21 and a non-number; its brush keeps the old colour until the property view reports
 * the change; and a point of size 5 is drawn centred on the given point.
 */
using System;
using System.Drawing;
using amgui.Gui.property;
using amgui.map;
using Xunit;

namespace Tests.Amgui
{
    public class TrackStyleTests
    {
        [Fact]
        public void RangeConstraintOfPointSizeAcceptsBothBoundsAndRejectsOthers()
        {
            var range = (ConfigurableConstraintRangeAttribute)Attribute.GetCustomAttribute(
                typeof(TrackPointStyle).GetProperty("Size"), typeof(ConfigurableConstraintRangeAttribute));
            range.validate(0);
            range.validate(20);
            // xUnit's Assert.Throws matches the exact type, so validate must throw a plain
            // Exception here, not a subclass of it.
            Assert.Throws<Exception>(() => range.validate(-1));
            Assert.Throws<Exception>(() => range.validate(21));
            // A string argument fails with InvalidCastException rather than with a range error.
            Assert.Throws<InvalidCastException>(() => range.validate("5"));
        }

        [Fact]
        public void BrushIsRebuiltFromTheNewColourAfterPropertyValueChanged()
        {
            var style = new TrackPointStyle(Color.Red, 4);
            Assert.Equal(Color.Red.ToArgb(), ((SolidBrush)style.Brush).Color.ToArgb());
            style.Color = Color.Blue;
            // Setting Color alone leaves the brush red; the PropertyValueChanged call below is
            // what rebuilds it.
            Assert.Equal(Color.Red.ToArgb(), ((SolidBrush)style.Brush).Color.ToArgb());
            ((IPropertyViewChanged)style).PropertyValueChanged(style, typeof(FillStyle).GetProperty("Color"));
            Assert.Equal(Color.Blue.ToArgb(), ((SolidBrush)style.Brush).Color.ToArgb());
        }

        [Fact]
        public void DrawCentresThePointOfATrackStyle()
        {
            var points = new TrackPointStyle(Color.Black, 5);
            var track = new TrackStyle(new TrackLineStyle(), points, points);
            using (var bitmap = new Bitmap(20, 20))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    track.Points.draw(g, new Point(10, 10));
                }
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
                // With size 5, pixels 4 away on each axis stay white while those 1 away are drawn,
                // so the point is centred on (10,10).
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 14).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(14, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 6).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(6, 10).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(9, 10).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(11, 10).ToArgb());
            }
        }
    }
}
