/*
 * Draws the control's Text into a BackBuffer with one StringFormat and copies it to the screen.
 * Changing Text or the alignment invalidates the label so it repaints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dalradex.WindowsMobile.Titanium.Utility;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Represents a static text label
    /// </summary>
    public class TiLabel : Control
    {
        StringFormat stringFormat = new StringFormat();
        protected BackBuffer Buffer;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Crates a new instance of the TiLabel class
        /// </summary>
        public TiLabel()
        {
            // Text starts aligned to the near edge.
            this.stringFormat.Alignment = StringAlignment.Near;
            Buffer = new BackBuffer(this);
            this.Size=new Size(100,20);
        }
        /// <summary>
        /// Gets or set the alignment 
        /// </summary>
        public StringAlignment StringAlignment
        {
            get { return this.stringFormat.Alignment; }
            set
            {
                this.stringFormat.Alignment = value;
                // The same value sets both axes, so Center centres the text horizontally and
                // vertically.
                this.stringFormat.LineAlignment = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Buffer == null)
                return;
            // Same order as the other controls: size the buffer, fill the background, draw the
            // text, copy to the screen.
            Buffer.PrepareBuffer();
            Buffer.PaintBackground();
            Buffer.DrawString(this.Text, this.Font,stringFormat);
            Buffer.Paint(e);
            // The Paint event is raised after the buffer has been copied, so handlers draw on top
            // of the text.
            base.OnPaint(e);
            
        }
        /// <summary>
        /// Left empty so nothing erases the control before OnPaint; the buffer fills the whole
        /// area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
        protected override void Dispose(bool disposing)
        {
            // The buffer and the format are released whatever the value of disposing.
            if(Buffer!=null)
            Buffer.Dispose();
        
            if(stringFormat!=null)
                stringFormat.Dispose();
            base.Dispose (disposing);
        }
    }

   
}
