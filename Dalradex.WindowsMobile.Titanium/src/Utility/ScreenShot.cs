using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// Copies screen or window pixels into bitmaps through the device contexts of the native
    /// display.
    /// </summary>
    class ScreenShot
    {
        [DllImport("coredll.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("coredll.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        private System.Threading.Timer timer;

        /// <summary>
        /// Releases only the shared bitmap last returned by SnapDC.
        /// </summary>
        public static void Dispose()
        {
            if (ImgSnapDC != null)
                ImgSnapDC.Dispose();
        }

        public static Image Snap(int width, int height)
        {
            return ScreenShot.Snap(new Rectangle(0, 0, width, height));
        }

        public static Image Snap(Rectangle bounds)
        {
            IntPtr ptr = GetDC(IntPtr.Zero);
            Image result = ScreenShot.SnapDC(ptr, bounds);
            ReleaseDC(IntPtr.Zero, ptr);
            return result;
        }

        public static Image Snap(IntPtr handle, Rectangle bounds)
        {
            IntPtr ptr = GetDC(handle);
            Image result = ScreenShot.SnapDC(ptr, bounds);
            ReleaseDC(handle, ptr);
            return result;
        }
        private struct SnapState
        {
            public Rectangle Bounds;
            public string FileName;
            public ImageFormat ImageFormat;
            public SnapState(Rectangle bounds, string filename, ImageFormat format)
            {
                this.Bounds = bounds;
                this.FileName = filename;
                this.ImageFormat = format;
            }
        }
        /// <summary>
        /// A single shared bitmap is reused. Every call to SnapDC disposes the image it returned
        /// last time, so callers must copy a result before snapping again.
        /// </summary>
        static Image ImgSnapDC;
        private static Image SnapDC(IntPtr srcDC, Rectangle bounds)
        {
            if (ImgSnapDC != null)
                ImgSnapDC.Dispose();
            ImgSnapDC = new Bitmap(bounds.Width, bounds.Height);
            Graphics gpx = Graphics.FromImage(ImgSnapDC);
            IntPtr dstDC = gpx.GetHdc();
            Blitter.Blit(srcDC, dstDC, bounds.X, bounds.Y, 0, 0, bounds.Width, bounds.Height);
            gpx.ReleaseHdc(dstDC);
            gpx.Dispose();
            return ImgSnapDC;
        }

        /// <summary>
        /// Schedules a snap of the active window (not your control), saves it to the given
        /// filename, and uses the given format.
        /// </summary>
        /// <param name="seconds">The delay, in seconds.</param>
        /// <param name="filename">The filename to save the file as.</param>
        /// <param name="format">The format at which to save the screen.</param>
        public void Snap(int seconds, Rectangle bounds, string filename, ImageFormat format)
        {
            ScreenShot.SnapState _state = new ScreenShot.SnapState(bounds, filename, format);

            // The timer is assigned before it is started, so that Tick, which runs once after the
            // delay, can dispose it.
            timer = new System.Threading.Timer(new System.Threading.TimerCallback(Tick), _state, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            timer.Change(1000 * seconds, System.Threading.Timeout.Infinite);
        }

        private void Tick(object state)
        {
            timer.Dispose();
            SnapState _state = (SnapState)state;
            // Copies the shared snapshot so the saved image is not disposed by the next snap.
            Image img = new Bitmap(ScreenShot.Snap(_state.Bounds));
            
            img.Save(_state.FileName, _state.ImageFormat);
            img.Dispose();
        }
    }
}
