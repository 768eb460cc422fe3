/*
 * A horizontal slider that draws a line across the middle of the control with a thumb image on it,
 * and tracks the thumb as a pixel offset, sliderX, from the left edge. Position converts between
 * that offset and a double between Min and Max in both directions. Dragging sets sliderX from the
 * pointer, raises PositionChanged on each move and Slide on release, and both events carry the
 * converted Position. Each frame is painted into an off-screen bitmap and copied to the screen in
 * one step.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Controls
{
    public class SliderX : Control
    {
        private EventHandler<SlideEventArgs> _slide;
        private EventHandler<SlideEventArgs> _positionChanged;
        private bool dragging;
        private Image image;
        private float lineWidth;
        /// <summary>
        /// Left edge of the thumb in pixels, which the drag handler keeps between 0 and Width minus
        /// the image width; Position and the events are derived from it.
        /// </summary>
        private int sliderX;
        private Color lineColor;
        private double max;
        private double min;

        /// <summary>
        /// Handlers are kept in the private delegate field and combined or removed by hand, and
        /// OnSlide reads that field.
        /// </summary>
        public event EventHandler<SlideEventArgs> Slide
        {
            add { this._slide = (EventHandler<SlideEventArgs>)Delegate.Combine(this._slide, value); }
            remove { this._slide = (EventHandler<SlideEventArgs>)Delegate.Remove(this._slide, value); }
        }

        public event EventHandler<SlideEventArgs> PositionChanged
        {
            add { this._positionChanged = (EventHandler<SlideEventArgs>)Delegate.Combine(this._positionChanged, value); }
            remove { this._positionChanged = (EventHandler<SlideEventArgs>)Delegate.Remove(this._positionChanged, value); }
        }

        #region Public properties

        public Image SliderImage
        {
            get { return image; }
            set { image = value; }
        }

        public float LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        public double Max
        {
            get { return max; }
            set { max = value; }
        }

        public double Min
        {
            get { return min; }
            set { min = value; }
        }

        public double Position
        {
            get
            {
                // Returns 0, not Min, when the range is empty or reversed or no image is set.
                if (Max <= Min || SliderImage == null)
                    return 0;
                int width = this.Width - SliderImage.Width;
                // Position runs from Min to Max. For example, with Max 10, Min 0, travel 90 and
                // sliderX 45, it returns 5.
                return Min + sliderX * (Max - Min) / width;
            }
            set
            {
                // Writes are ignored during a drag, for an empty range and with no image.
                // Otherwise this inverts the getter, truncated to whole pixels: Min 0, Max 10,
                // travel 90 and value 3.33 give sliderX 29, which reads back as about 3.22.
                if (dragging || Max <= Min || SliderImage == null)
                    return;
                int width = this.Width - SliderImage.Width;
                sliderX = (int)(width * ((value - Min) / (Max - Min)));
                this.OnPositionChanged(sliderX);
                Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public SliderX()
        {
            // Default line and thumb. The thumb bitmap is picked with DisplayInfo.IsVGA, which
            // needs a screen side of exactly 640 or 800 pixels for the larger image.
            LineWidth = 3;
            LineColor = Color.Blue;
            if (SliderImage == null)
            {
                SliderImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(DisplayInfo.IsVGA() ? "Dalradex.WindowsMobile.Controls.hzslidervga.png" : "Dalradex.WindowsMobile.Controls.hzslider.png"));
            }
        }

        /// <summary>
        /// override the OnPaint method
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The frame is built in a bitmap the size of the control and copied with one
            // DrawImage. The background comes from the parent's BackColor, so a Parent must be set
            // before painting.
            Image offScreenImage = new Bitmap(Width, Height);
            Graphics offScreenGraphic = Graphics.FromImage(offScreenImage);
            int lineY = Height / 2;
            Brush bgBrush = new SolidBrush(Parent.BackColor);
            offScreenGraphic.FillRectangle(bgBrush, 0, 0, Width, Height);
            Pen pen = new Pen(LineColor, LineWidth);
            offScreenGraphic.DrawLine(pen, 0, lineY, Width, lineY);
            if (SliderImage != null)
            {
                ImageAttributes ia = new ImageAttributes();
                ia.SetColorKey(Color.Transparent, Color.Transparent);
                // The thumb is centred vertically on the line at sliderX. Transparent is the color
                // key, so those pixels leave the line and background visible.
                Rectangle drawRect = new Rectangle(sliderX, lineY - SliderImage.Height / 2, SliderImage.Width, SliderImage.Height);
                offScreenGraphic.DrawImage(SliderImage, drawRect, 0, 0, SliderImage.Width, SliderImage.Height,
                    GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }
            pen.Dispose();
            pe.Graphics.DrawImage(offScreenImage, 0, 0);
            offScreenGraphic.Dispose();
            offScreenImage.Dispose();
            bgBrush.Dispose();
            offScreenGraphic = null;
            offScreenImage = null;
            bgBrush = null;
        }

        /// <summary>
        /// override the OnPaintBackground method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// override the OnMouseDown method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press anywhere starts the drag; the thumb does not jump to the pointer until the
            // first move.
            dragging = true;
        }

        /// <summary>
        /// override the OnMouseMove method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragging == false)
                return;

            // Centres the thumb on the pointer and clamps it: with Width 100 and a 10 pixel image,
            // x 3 gives 0 and x 98 gives 90.
            sliderX = e.X - SliderImage.Width / 2;
            if (sliderX < 0)
                sliderX = 0;
            if (sliderX > (Width - SliderImage.Width))
                sliderX = Width - SliderImage.Width;

            this.OnPositionChanged(sliderX);
            Invalidate();
        }

        /// <summary>
        /// override the OnMouseUp method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends the drag and raises Slide with the final Position, even when the pointer did
            // not move.
            dragging = false;
            this.OnSlide();
        }

        #region Auto-Generate Codes and Local Event

        private void OnPositionChanged(double value)
        {
            if (_positionChanged != null)
            {
                // The event carries Position as read from the property, so it is 0 when the range
                // is empty or no image is set.
                _positionChanged(this, new SlideEventArgs(Position));
            }
        }

        private void OnSlide()
        {
            if (_slide != null)
            {
                _slide(this, new SlideEventArgs(Position));
            }
        }

        #endregion
    }
    /// <summary>
    /// Carries the slider position, in Min to Max units, to Slide and PositionChanged handlers.
    /// </summary>
    public class SlideEventArgs : EventArgs
    {
        private double position;

        public double Position
        {
            get { return position; }
            set { position = value; }
        }

        public SlideEventArgs(double position)
        {
            this.Position = position;
        }
    }
}
