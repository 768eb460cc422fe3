/*
 * Keeps an offscreen bitmap the size of its control and draws into it before copying to the
 * screen. A paint calls PrepareBuffer, then PaintBackground, then draws on gpxBuffer, then calls
 * Paint, which copies only the clip rectangle. A BackColor of Color.WhiteSmoke is read as "show
 * what is behind": the parent's buffer image if the parent implements IImageBackground, else the
 * parent's BackColor. Dispose releases the bitmap, its Graphics and both brushes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// This class manages the back buffer of the control
    /// </summary>

    public class BackBuffer:IDisposable
    {
        Control control;
        Image imgBuffer;
        Rectangle bounds;
        public Graphics gpxBuffer;
        SolidBrush foreBrush = new SolidBrush(Color.Black);
        internal SolidBrush backBrush = new SolidBrush(Color.White);

        /// <summary>
        /// 构造函数
        /// </summary>
        public BackBuffer(Control control)    
        {
            this.control = control;
        }

        /// <summary>
        /// make sure the back buffer is not null of the correct size,准备背景阶段，初始化内部变量，并做好准备。
        /// called in onpaint of the onpaint of titanium list ,matrix
        /// </summary>
        public void PrepareBuffer()
        {

            // The bitmap is rebuilt on the first paint and after each resize; the old Graphics is
            // released before the image it draws on.
            if (this.imgBuffer == null || control.Size != imgBuffer.Size)
            {
                
                if (gpxBuffer!=null)
                    gpxBuffer.Dispose();
                if (imgBuffer != null)
                    imgBuffer.Dispose();
                  
                
                imgBuffer = new Bitmap(control.Width,control.Height);
                gpxBuffer = Graphics.FromImage( imgBuffer);
                bounds = new Rectangle(0, 0, imgBuffer.Width, imgBuffer.Height);
            }
            // The text brush picks up the control's current ForeColor on each paint.
            foreBrush.Color = control.ForeColor;

        }
        public void PaintBackground() 
        {

            IImageBackground parentitem = control.Parent as IImageBackground;
            // WhiteSmoke is handled specially here; any other BackColor is painted as a solid
            // fill.
            if (control.BackColor == Color.WhiteSmoke && parentitem != null)
            {
                // control.Bounds is in the parent's coordinates, so this copies the part of the
                // parent's image that lies behind the control.
                gpxBuffer.DrawImage(parentitem.BufferImage, bounds, control.Bounds, GraphicsUnit.Pixel);
            }
            else if (control.BackColor == Color.WhiteSmoke && parentitem == null)
            {
                backBrush.Color = control.Parent.BackColor;
                gpxBuffer.FillRectangle(backBrush, bounds);
            }
            else if (control.BackColor != Color.WhiteSmoke)
            {
                backBrush.Color = control.BackColor;
                gpxBuffer.FillRectangle(backBrush, bounds);
            }
        }

        /// <summary>
        /// free the .net resources
        /// </summary>
        public void Dispose()
        {
            if(gpxBuffer!=null)
                gpxBuffer.Dispose();
            if(imgBuffer!=null)
                imgBuffer.Dispose();
            if (foreBrush != null)
                foreBrush.Dispose();
            if (backBrush != null)
                backBrush.Dispose();
        }

        internal void DrawString(string text, Font font, StringFormat format)
        {
            // Text is laid out over the whole buffer with the given format.
            gpxBuffer.DrawString(text, font, foreBrush, bounds, format);
        }

        public void DrawImage(Image image)
        {
            DrawImage(image, 0, 0);
        }
        public void DrawImage(Image image, int x, int y)
        {

            ImageAttributes attribute = new ImageAttributes();
            // Pixels of exactly Color.Transparent are not drawn, so the image keeps the background
            // behind those pixels.
            attribute.SetColorKey(Color.Transparent, Color.Transparent);
            gpxBuffer.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attribute);
            attribute.Dispose();
        }
        /// <summary>
        /// 在用户层的onpaint直接paint出区域，或者结束titaniumlist的onpaint。最后输出到屏幕
        /// </summary>
        public void Paint(PaintEventArgs e)
        {

            // Copies the clip rectangle from the buffer to the same place on the screen.
            Blitter.Blit(imgBuffer,e.Graphics,e.ClipRectangle.X,e.ClipRectangle.Y,e.ClipRectangle.X,e.ClipRectangle.Y,e.ClipRectangle.Width,e.ClipRectangle.Height);
        }
        private static bool IsWinCE = (Environment.OSVersion.Platform == PlatformID.WinCE);
  
    }
}
