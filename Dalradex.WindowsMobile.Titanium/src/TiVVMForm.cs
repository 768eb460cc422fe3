/*
 * A form with separate portrait and landscape background images, chosen by comparing width with
 * height. The chosen image is cached in an off-screen bitmap and copied to the screen on each
 * paint. A BackColor change or a resize clears the cache, and a resize rebuilds it immediately
 * when the form is active; otherwise the rebuild waits for the next paint or activation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using Dalradex.WindowsMobile.Titanium;
using Dalradex.WindowsMobile.Titanium.Utility;

namespace Dalradex.WindowsMobile.Titanium
{
    public class TiVVMForm : Form, IImageBackground
    {
        private bool prepared;
        /// <summary>
        /// Set by OnActivated and cleared by OnDeactivate; decides whether a resize rebuilds the
        /// background immediately.
        /// </summary>
        private bool isactive;

        private Image backgroundImage_portrait;
        private Image backgroundImage_landscape;
        public Image BufferImage { get; set; }
        public Graphics BufferGraphics { get; set; }

        public Image BackgroundImagePortrait { get { return this.backgroundImage_portrait; } }
        public Image BackgroundImageLandscape { get { return this.backgroundImage_landscape; } }

        /// <summary>
        /// The form takes ownership of both images and disposes the previous pair. It neither
        /// clears prepared nor invalidates, so the new images show only after something else resets
        /// the cache.
        /// </summary>
        public void SetBackGroundImage(Image portrait, Image landscape)
        {
            try
            {
                if (this.backgroundImage_portrait != null)
                    this.backgroundImage_portrait.Dispose();
                if (this.backgroundImage_landscape != null)
                    this.backgroundImage_landscape.Dispose();
            }
            catch
            {
                // Nothing here
            }
            this.backgroundImage_portrait = portrait;
            this.backgroundImage_landscape = landscape;
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                this.prepared = false;

                this.Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // When the size matches the buffer, this returns before base.OnResize, so Resize
            // handlers do not run in that case.
            if (this.BufferImage != null && this.BufferImage.Size == this.Size)
            {
                return;
            }

            // Free the old buffer
            if (this.BufferGraphics != null)
                this.BufferGraphics.Dispose();
            if (this.BufferImage != null)
                this.BufferImage.Dispose();
            // Allocate the new buffer
            this.BufferImage = new Bitmap(this.Width, this.Height);
            this.BufferGraphics = Graphics.FromImage(this.BufferImage);
            // Both branches clear the cache, but only an active form redraws it straight away; an
            // inactive one redraws at the next paint or activation.
            if (this.isactive)
            {
                this.prepared = false;
                this.PrepareBackground();
            }
            else
            {
                this.prepared = false;
            }
            base.OnResize(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            // Runs before isactive is set, building the background for the current orientation.
            this.PrepareBackground();
            this.isactive = true;
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            this.isactive = false;
        }

        private TexturePainter hatchPainter = new TexturePainter();
        private static bool IsWinCE = Environment.OSVersion.Platform == PlatformID.WinCE;

        /// <summary>
        /// Each release is wrapped separately so that one failure does not skip the rest; the
        /// form's buffer and both orientation images are freed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.backgroundImage_portrait != null)
                    this.backgroundImage_portrait.Dispose();
                if (this.backgroundImage_landscape != null)
                    this.backgroundImage_landscape.Dispose();
            }
            catch
            {
                // Nothing here
            }
            try
            {
                if (BufferGraphics != null)
                    this.BufferGraphics.Dispose();
            }
            catch
            {
                // nothing here
            }
            try
            {
                if (BufferImage != null)
                    this.BufferImage.Dispose();
            }
            catch
            {
                // nothing here
            }
            try
            {
                if (this.hatchPainter != null)
                    this.hatchPainter.Dispose();
            }
            catch
            {
                // nothing here
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.PrepareBackground();

            Blitter.Blit(this.BufferImage, e.Graphics, 0, 0, 0, 0, this.Width, this.Height);
        }

        /// <summary>
        /// Clearing with BackColor first fills any area a missing or transparent image leaves.
        /// Width &lt; Height selects portrait, so 240x320 is portrait while both 320x240 and a
        /// square 240x240 use the landscape image, which is stretched to the full client size.
        /// </summary>
        private void PrepareBackground()
        {
            if (this.prepared)
                return;

            // Paint the background
            this.BufferGraphics.Clear(this.BackColor);
            if (this.Width < this.Height)
            {
                if (this.backgroundImage_portrait != null)
                    this.BufferGraphics.DrawImage(this.backgroundImage_portrait, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.backgroundImage_portrait.Width, this.backgroundImage_portrait.Height), GraphicsUnit.Pixel);
            }
            else
            {
                if (this.backgroundImage_landscape != null)
                    this.BufferGraphics.DrawImage(this.backgroundImage_landscape, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.BackgroundImageLandscape.Width, this.BackgroundImageLandscape.Height), GraphicsUnit.Pixel);
            }

            this.prepared = true;
        }

        /// <summary>
        /// Left empty because OnPaint copies a full buffer over the whole client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Not calling base.Paint, to avoid flicker on CE.
        }
    }
}
