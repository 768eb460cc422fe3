using System.Drawing;
using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Provides methods necessary to measure and render items within a TiListControl
    /// </summary>
    public abstract class ListAdapter
    {
        /// <summary>
        /// The number of items within a ListAdapter
        /// </summary>
        public abstract int ItemCount { get; }

        /// <summary>
        /// Paints an item within the control
        /// </summary>
        /// <param name="e">The render context</param>
        /// <param name="selected">Whether or not the item is selected</param>
        /// <param name="focused">Whether or not the item is focused (highlighted)</param>
        /// <param name="itemIndex">The index of the item to render</param>
        public abstract void PaintItem(PaintEventArgs e, bool selected, bool focused, int itemIndex);

        /// <summary>
        /// Returns the size of a given item.
        /// </summary>
        /// <param name="selected">Whether or not the item is selected</param>
        /// <param name="itemIndex">The index of the item to measure</param>
        /// <param name="controlBounds">The bounds of the given control. Item width/height should be relative to control width/height.</param>
        /// <returns></returns>
        public abstract Size Measure(bool selected, int itemIndex, Rectangle controlBounds);

        /// <summary>
        /// Scales the control by the given factor. 
        /// </summary>
        /// <param name="factor">The percentage scale (relative to the control's dimensions)</param>
        public virtual void ScaleControl(SizeF factor)
        { }

        /// <summary>
        /// A function called before the list paints the contents of the control,
        /// </summary>
        /// <param name="e">The render context.</param>
        /// <param name="firstIndex">The index of the first visible item.</param>
        public virtual void BeginPaintItems(PaintEventArgs e, int firstIndex)
        { }

        /// <summary>
        /// A function called after the list paints the contents of the control,
        /// </summary>
        /// <param name="e">The render context</param>
        /// <param name="lastIndex">The index of the last visible item.</param>
        public virtual void EndPaintItems(PaintEventArgs e, int lastIndex)
        { }
    }
}
