/*
 * Holds a fill color and builds a SolidBrush from it only on the first Brush read, then reuses it
 * until the property view reports an edit and clears it, so the next read rebuilds it with the
 * current color.
 */
using amgui.Gui.property;

using System.Drawing;

namespace amgui.map
{
    public class FillStyle : IPropertyViewChanged
    {
        private Brush brush;

        private Color color;
        [Gui.property.Configurable(Name = "Farbe")]
        public Color Color { get => color; set => color = value; }
        public FillStyle(Color color)
        {
            this.Color = color;
        }

        public Brush Brush { get
            {
                if (brush == null)
                {
                    brush = new SolidBrush(this.Color);
                }
                return brush;
            }
        }

        public void PropertyValueChanged(object instance, System.Reflection.PropertyInfo pi)
        {
            // Clearing the cached brush here is what lets a color edited in the property view take
            // effect.
            brush = null;
        }
    }
}
