/*
 * Fills rectangles with a brush tiled from an image embedded in the assembly, loaded once in the
 * constructor; Dispose releases the brush.
 */
using System;
using System.Reflection;
using System.Drawing;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    internal class TexturePainter : IDisposable
    {
        private readonly TextureBrush brush;
       
        public TexturePainter()
        {
            Image img = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dalradex.WindowsMobile.Titanium.Images.hatch.png"));
            brush = new TextureBrush(img);
            img.Dispose();
        }

        public void FillRectangle(Graphics gpx, Rectangle rect)
        {
            gpx.FillRectangle(brush, rect);
        }
        public void Dispose()
        {
            if (brush != null)
                brush.Dispose();
        }
    }
}
