using System.Windows.Forms;
using System.Drawing;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Provides a default renderer for a TiListControl. Renders strings as items.
    /// </summary>
    public class StringAdapter : ListAdapter
    {
        /// <summary>
        /// The brush and pen take ForeColor on each paint.
        /// </summary>
        private Brush brush;
        private StringFormat format;
        private string[] list;
        private Pen pen;

        private int itemSize;
        /// <summary>
        /// The size of each item within the length.
        /// </summary>
        public int ItemSize
        {
            get { return itemSize; }
            set { itemSize = value; }
        }

        private Color foreColor;
        /// <summary>
        /// The color of items within the list when unselected.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        private Color selectedColor;
        /// <summary>
        /// The color of items within the list when selected.
        /// </summary>
        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        private Font font;
        /// <summary>
        /// The font used to render list items.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        private int horizontalPadding;
        /// <summary>
        /// The margin on each side of the list item's text.
        /// </summary>
        public int HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }

        /// <summary>
        /// Specifies the orientation of the list. Horizontal orientation makes the
        /// list's item size refer to its width; vertical refers to its height.
        /// </summary>
        public enum ControlOrientation
        {
            Vertical,
            Horizontal
        }
        private ControlOrientation orientation;
        /// <summary>
        /// The orientation of the list.
        /// </summary>
        public ControlOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
            }
        }

        /// <summary>
        /// Creates a new StringAdapater.
        /// </summary>
        /// <param name="list">A collection of Strings</param>
        public StringAdapter(string[] list)
        {
            this.list = list;

            this.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            // Assigns the field its own default value of zero. ItemSize is set to 40 a few lines
            // below.
            this.ItemSize = this.ItemSize;
            this.ForeColor = Color.DarkGray;
            this.SelectedColor = Color.Gainsboro;

            this.pen = new Pen(this.ForeColor);
            this.brush = new SolidBrush(this.ForeColor);

            this.HorizontalPadding = 10;
            this.ItemSize = 40;

            this.format = new StringFormat();
            this.format.Alignment = StringAlignment.Center;
            this.format.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Creates a new StringAdapter.
        /// </summary>
        /// <param name="list">A colleciton of Strings</param>
        /// <param name="itemSize">The size of each item</param>
        /// <param name="orientation">The orientation of the list</param>
        public StringAdapter(string[] list, int itemSize, ControlOrientation orientation)
            : this(list)
        {
            this.Orientation = orientation;
            this.ItemSize = itemSize;
        }

        public override int ItemCount
        {
            get { return this.list.Length; }
        }

        /// <summary>
        /// ItemSize is scaled by the factor along the list: the width factor for a horizontal
        /// list, the height factor for a vertical one. For example, an ItemSize of 40 at a factor
        /// of 1.5 becomes 60, and the result is truncated to an int.
        /// </summary>
        public override void ScaleControl(SizeF factor)
        {
            this.ItemSize = (int)(ItemSize * (this.Orientation == ControlOrientation.Horizontal ? factor.Width : factor.Height));
            this.HorizontalPadding = (int)(HorizontalPadding * factor.Width);
        }

        /// <summary>
        /// The item spans the whole control across the list and ItemSize along it. For example, a
        /// vertical list in a 240-pixel-wide control measures each item as 240 by 40.
        /// </summary>
        public override Size Measure(bool selected, int itemIndex, Rectangle bounds)
        {
            if (this.Orientation == ControlOrientation.Horizontal)
                return new Size(ItemSize, bounds.Height);
            else
                return new Size(bounds.Width, ItemSize);
        }

        public override void PaintItem(PaintEventArgs e, bool selected, bool focused, int itemIndex)
        {
            // The clip rectangle is taken as the item's origin and its extent across the list. Its
            // length along the list is replaced by ItemSize.
            Rectangle rect = e.ClipRectangle;

            if (this.Orientation == ControlOrientation.Horizontal)
                rect.Width = ItemSize;
            else
                rect.Height = ItemSize;

            if (selected)
            {
                using (Brush back = new SolidBrush(this.SelectedColor))
                {
                    e.Graphics.FillRectangle(back, rect);
                }
            }

            // Draw text
            {
                // The padding is removed from both sides. For example, a 240-pixel item with 10
                // pixels of padding leaves 220 pixels for the text, starting at x + 10.
                Rectangle textRect = new Rectangle(rect.X + this.HorizontalPadding, rect.Y, rect.Width - 2 * this.HorizontalPadding, rect.Height);
                ((SolidBrush)this.brush).Color = this.ForeColor;
                this.pen.Color = this.ForeColor;
                e.Graphics.DrawString(this.list[itemIndex], this.Font, this.brush, textRect, this.format);
                // Width and height are reduced by one so the right and bottom edges of the outline
                // fall inside the item.
                e.Graphics.DrawRectangle(this.pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
        }
    }
}
