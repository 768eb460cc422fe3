using System;
using System.Drawing;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// A skin image loaded from a file and drawn, scaled, over a control or form.
    /// </summary>
    public class GlassFile : IDisposable
    {
        private readonly Image image;

        public GlassFile(string fileName)
        {
            this.image = new Bitmap(fileName);
        }

        public int Width { get { return this.image.Width; } }

        public int Height { get { return this.image.Height; } }

        /// <summary>
        /// Draws the whole skin scaled into the rectangle; its alpha channel lets what lies
        /// beneath show through.
        /// </summary>
        public void Render(Graphics gpx, Rectangle rect)
        {
            gpx.DrawImage(this.image, rect);
        }

        public void Dispose()
        {
            this.image.Dispose();
        }
    }
}
