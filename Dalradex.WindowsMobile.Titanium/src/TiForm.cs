/*
 * A form that composes its background once into an off-screen bitmap and copies that bitmap to the
 * screen on every paint. PrepareBackground picks the source: a stretched BackgroundImage;
 * otherwise, for a Transparent or WhiteSmoke BackColor, the screen area under the form on Windows
 * CE or a texture fill elsewhere; otherwise a solid BackColor fill, with the Glass skin drawn on
 * top in every case. The prepared flag caches the result and is cleared by resizes and by the
 * background-related setters. The buffer is allocated in OnResize, so it must have run before
 * PrepareBackground draws.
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
    /// <summary>
    /// A TiForm is a Form that has a cool, glassish background.
    /// </summary>
    public class TiForm : Form, IImageBackground
    {
        /// <summary>
        /// True while BufferImage holds an up-to-date background; clearing it makes the next
        /// PrepareBackground redraw.
        /// </summary>
        private bool prepared;
        private Image screenShot;
        private TexturePainter hatchPainter = new TexturePainter();
        /// <summary>
        /// Evaluated once per process and shared by all instances.
        /// </summary>
        private static bool IsWinCE = Environment.OSVersion.Platform == PlatformID.WinCE;

        public Image BufferImage { get; set; }
        public Graphics BufferGraphics { get; set; }

        private Image backgroundImage;
        /// <summary>
        /// Sets the background image. If it's null, it draws it's internal background.
        /// </summary>
        public Image BackgroundImage
        {
            get { return this.backgroundImage; }
            // The form owns the assigned image: the previous one is disposed here and the current
            // one in Dispose.
            set
            {
                try
                {
                    if (this.backgroundImage != null)
                    {
                        this.backgroundImage.Dispose();
                        this.backgroundImage = null;
                    }
                }
                catch
                {
                    // Nothing here
                }
                this.backgroundImage = value;
                this.prepared = false;

                this.Invalidate();
            }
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

        private GlassFile glass;
        /// <summary>
        /// TiForm's can have a glass skin applied to them.
        /// </summary>
        public GlassFile Glass
        {
            get { return this.glass; }
            set
            {
                this.glass = value;
                this.prepared = false;

                this.Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // When the size is unchanged, the existing buffer and cached background are kept.
            if (this.BufferImage != null && this.BufferImage.Size == this.Size)
            {
                return;
            }
            // Free the old screen shot
            if (this.screenShot != null)
                this.screenShot.Dispose();
            if (this.BufferGraphics != null)
                this.BufferGraphics.Dispose();
            if (this.BufferImage != null)
                this.BufferImage.Dispose();
            // Allocate the new buffer
            this.BufferImage = new Bitmap(this.Width, this.Height);
            this.BufferGraphics = Graphics.FromImage(this.BufferImage);
            // Allocate the new screen shot
            this.screenShot = new Bitmap(this.Width, this.Height);
            // Forces the background to be redrawn into the freshly allocated buffer.
            this.prepared = false;

        }

        protected override void OnActivated(EventArgs e)
        {
            // Captures the whole screen before the form paints itself over it, giving the
            // see-through effect. The form keeps its own copy of the snapshot that ScreenShot
            // shares and reuses on the next snap.
            if (this.screenShot != null)
                this.screenShot.Dispose();
            this.screenShot = new Bitmap(ScreenShot.Snap(Screen.PrimaryScreen.Bounds));
            // PrepareBackground redraws only while prepared is false, so the new snapshot reaches
            // the buffer once a resize or a property change has cleared the flag.
            this.PrepareBackground();
            base.OnActivated(e);
        }

        /// <summary>
        /// Each release sits in its own try block so that one failure does not stop the rest. The
        /// form owns the assigned background image and glass, and the static ScreenShot snapshot is
        /// released here as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.backgroundImage != null)
                    this.backgroundImage.Dispose();
            }
            catch
            {
                // nothing here
            }
            try
            {
                if (this.screenShot != null)
                    this.screenShot.Dispose();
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
            try
            {
                if (this.glass != null)
                    this.glass.Dispose();
            }
            catch
            {
                // nothing here
            }
            try
            {
                // Frees the shared snapshot that ScreenShot keeps for its next snap.
                ScreenShot.Dispose();
            } catch
            {}
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
                    // PrepareBackground returns immediately when the cache is valid, so a normal
                    // paint only copies the whole buffer at 1:1 scale.
                    this.PrepareBackground();
                
            Blitter.Blit(this.BufferImage, e.Graphics, 0, 0, 0, 0, this.Width, this.Height);
        }

        private void PrepareBackground()
        {
            if (this.prepared)
                return;
            // Paint the background
            SolidBrush brush = new SolidBrush(this.BackColor);
            if (this.BackgroundImage != null)
            {
                // The whole image is stretched to the client size, ignoring its aspect ratio.
                this.BufferGraphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height), GraphicsUnit.Pixel);
            } else if (this.BackColor == Color.Transparent || this.BackColor == Color.WhiteSmoke)
            {
                if (IsWinCE)
                {
                    // Bounds gives the form's position on screen, so this copies the part of the
                    // activation snapshot that lies under the form.
                    this.BufferGraphics.DrawImage(this.screenShot, new Rectangle(0, 0, this.Width, this.Height), this.Bounds, GraphicsUnit.Pixel);
                }
                else
                {
                    // Off Windows CE, a texture fill stands in for the see-through effect.
                    this.hatchPainter.FillRectangle(this.BufferGraphics, new Rectangle(0, 0, this.Width, this.Height));
                }
            } else
                this.BufferGraphics.FillRectangle(brush, new Rectangle(0, 0, this.Width, this.Height));

            if (this.Glass != null)
            {
                // The glass skin is drawn over whichever background was chosen.
                this.Glass.Render(this.BufferGraphics, new Rectangle(0, 0, this.Width, this.Height));
            }
            brush.Dispose();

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
