using System.Drawing;
using System.Drawing.Imaging;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// Draws an image over a surface at a given opacity.
    /// </summary>
    public static class Blender
    {
        /// <summary>
        /// Draws src at (x, y) with opacity alpha / 256: 0 leaves dst as it was, 256 covers it.
        /// </summary>
        public static void Blend(Image src, Graphics dst, int x, int y, int alpha)
        {
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = alpha / 256f;
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                dst.DrawImage(src, new Rectangle(x, y, src.Width, src.Height), 0, 0, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
