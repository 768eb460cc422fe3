/*
 * A control that paints through a BackBuffer: each paint prepares the buffer, fills its
 * background, stretches the optional Glass skin over the whole client area, and then copies the
 * buffer to the screen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using Dalradex.WindowsMobile.Titanium;
using Dalradex.WindowsMobile.Titanium.Utility;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Display pictures on a glass like finish.
    /// </summary>
    public class TiPictureBox : Control
    {
        protected BackBuffer Buffer;
        public TiPictureBox()
        {
            this.Buffer = new BackBuffer(this);
        }

        /// <summary>
        /// Set this value to supply a skin file.
        /// </summary>
        public GlassFile Glass { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a buffer or a target Graphics there is nothing to draw.
            if (this.Buffer == null || e.Graphics == null)
                return;

            this.Buffer.PrepareBuffer();
            this.Buffer.PaintBackground();

            if (this.Glass != null)
                this.Glass.Render(this.Buffer.gpxBuffer, new Rectangle(0, 0, this.Width, this.Height));

            this.Buffer.Paint(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The control disposes its Glass, so a GlassFile assigned here is owned by this
            // control.
            if (this.Glass != null)
                this.Glass.Dispose();
            if (this.Buffer != null)
                this.Buffer.Dispose();
            base.Dispose(disposing);
        }
    }
}
