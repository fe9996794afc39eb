/*
 * Extends the fill style with a point size limited to 0–20 and draws filled circles with the
 * inherited cached brush.
 */
using amgui.Gui.property;

using System.Drawing;

namespace amgui.map
{
    public class TrackPointStyle : FillStyle, IPropertyViewChanged
    {
        private int size;
        [Gui.property.Configurable(Name = "Größe")]
        [ConfigurableConstraintRange(0, 20)]
        public int Size { get => size; set => size = value; }

        public TrackPointStyle(Color col, int size) : base(col)
        {
            this.Size = size;
        }

        public void draw(Graphics gr, Point p)
        {
            // Offsets by half the size to center the circle on p; size 5 at (10,10) gives 5/2=2,
            // so a 5x5 box from (8,8).
            gr.FillEllipse(this.Brush, p.X-this.Size/2, p.Y-this.Size/2, this.Size, this.Size);
        }
    }
}
