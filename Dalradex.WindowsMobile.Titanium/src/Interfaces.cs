/*
 * Declares two internal contracts: a list control that takes a ListAdapter and keeps a selected
 * index, and a control exposing a buffer Image with its Graphics.
 */
namespace Dalradex.WindowsMobile.Titanium
{
    internal interface IListControl
    {
        void SetListAdapter(ListAdapter adapter);
        int SelectedIndex { get; set; }

    }

    internal interface IImageBackground {
        System.Drawing.Image BufferImage { get; set; }
        System.Drawing.Graphics BufferGraphics { get; set; }
    }
}
