/*
 * Copies a rectangle of pixels from an image to a Graphics at 1:1 scale. On Windows CE, the public
 * overloads funnel through device contexts into the native BitBlt with a plain source copy.
 * Elsewhere, the copy uses DrawImage with equal-sized source and destination rectangles.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// Optimized BitBlt for Windows CE.
    /// </summary>
    public static class Blitter
    {
        /// <summary>
        /// The raster operation that copies source pixels to the destination unchanged.
        /// </summary>
        private const uint SRCCOPY = 0x00CC0020;
        private static bool IsWinCE = Environment.OSVersion.Platform == PlatformID.WinCE;

        [DllImport("coredll.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwROP);

        public static void Blit(Image srcImage, Graphics dstGpx, Rectangle srcRect, int dstX, int dstY)
        {
            Blit(srcImage, dstGpx, srcRect.X, srcRect.Y, dstX, dstY, srcRect.Width, srcRect.Height);
        }

        public static void Blit(Image srcImage, Graphics dstGpx, int srcX, int srcY, int dstX, int dstY, int width, int height)
        {
            if (IsWinCE)
            {
                // A Graphics over the source image supplies its device context and is disposed
                // once the copy is done.
                Graphics srcGpx = Graphics.FromImage(srcImage);
                Blit(srcGpx, dstGpx, srcX, srcY, dstX, dstY, width, height);
                srcGpx.Dispose();
                
                return;
            }
            dstGpx.DrawImage(srcImage, new Rectangle(dstX, dstY, width, height), new Rectangle(srcX, srcY, width, height), GraphicsUnit.Pixel);
        }

        private static void Blit(Graphics srcGpx, Graphics dstGpx, int srcX, int srcY, int dstX, int dstY, int width, int height)
        {
            // Both device contexts are released after the copy, so the Graphics objects can be
            // drawn with again.
            IntPtr dstDC = dstGpx.GetHdc();
            IntPtr srcDC = srcGpx.GetHdc();
            Blitter.Blit(srcDC, dstDC, srcX, srcY, dstX, dstY, width, height);
            dstGpx.ReleaseHdc(dstDC);
            srcGpx.ReleaseHdc(srcDC);
        }

        /// <summary>
        /// Copies from one device context to another; width and height apply to both, so nothing is
        /// stretched.
        /// </summary>
        public static void Blit(IntPtr srcDC, IntPtr dstDC, int srcX, int srcY, int dstX, int dstY, int width, int height)
        {
            Blitter.BitBlt(dstDC, dstX, dstY, width, height, srcDC, srcX, srcY, SRCCOPY);
        }
    }
}
