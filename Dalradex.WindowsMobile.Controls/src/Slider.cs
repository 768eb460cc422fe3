/*
 * A touch slider control that maps an integer value between Minimum and Maximum onto a horizontal
 * or vertical track, with a ball bitmap as the thumb. Property setters keep Minimum, Maximum and
 * Value in order and repaint, and OnPaint derives the thumb rectangle from the value on every
 * paint. Dragging runs through three mouse handlers. MouseDown sets leftButtonDown and captures
 * the pointer, MouseMove turns the pointer position into a value and raises ValueChanged, and
 * MouseUp releases capture and raises Scroll. On a VGA screen, CheckVGA scales the thumb, the line
 * and the height by 1.5 once, until ResetAppearance clears its flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;


namespace Dalradex.WindowsMobile.Controls
{
    /// <summary>
    /// Specify The Formality to display Value
    /// </summary>
    public delegate void ValueChangedHandler(object sender, double value);

    public class Slider : UserControl
    {
        private IContainer components;

        #region Constructor

        /// <summary>
        /// Order matters: the bitmap and sizes are set before Height is taken from FitSize, which
        /// reads _trackerSize and the indents. With the 10x10 tracker and zero indents the control
        /// becomes 10 pixels tall, and when DisplayInfo.IsVGA is true the first paint scales it to
        /// 15.
        /// </summary>
        public Slider()
        {
            this.InitializeComponent();

            this.MouseDown += new MouseEventHandler(this.OnMouseDownSlider);
            this.MouseUp += new MouseEventHandler(this.OnMouseUpSlider);
            this.MouseMove += new MouseEventHandler(this.OnMouseMoveSlider);

            // The thumb bitmap is an embedded resource chosen by this class's IsVGA. It is kept
            // for the control's lifetime and disposed in Dispose.
            picball = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(IsVGA() ? "Dalradex.WindowsMobile.Controls.ball2.png" : "Dalradex.WindowsMobile.Controls.ball.png"));

            Font = new Font("Verdana", 8.5f, FontStyle.Regular);
            _trackerColor = Color.Black;
            _trackerSize = new Size(10, 10);
            // Indents start at zero here, replacing the field initializers of 6.
            _indentWidth = 0;
            _indentHeight = 0;
            _trackLineColor = Color.LightGray;
            _trackLineHeight = 3;
            _autoSize = true;
            Height = FitSize.Height;
        }

        #endregion

        #region Event

        /// <summary>
        /// The event notify the value changed
        /// </summary>
        public new event ValueChangedHandler ValueChanged;

        /// <summary>
        /// Occurs when the scroll box has been moved.
        /// </summary>
        public new event EventHandler Scroll;

        #endregion

        #region Override Property

        /// <summary>
        /// Retrieve or set the slider size
        /// </summary>
        public new Size Size 
        { 
            get
            {
                return base.Size;
            }
            set
            {
                // Only the length along the orientation is taken from value; the cross dimension
                // always comes from FitSize. For example, a horizontal slider set to 200x50
                // becomes 200 wide and only as tall as the thumb plus its indents.
                if (this._orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    this.Width = value.Width;
                    this.Height = this.FitSize.Height;
                }
                else
                {
                    this.Width = this.FitSize.Width;
                    this.Height = value.Height;
                }
            }
        }

        #endregion
         
        #region Public properties

        [DefaultValue(4)]
        public bool AutoSize
        {
            get
            {
                return this._autoSize;
            }
            set
            {
                // Turning AutoSize on resizes the control to FitSize at once; turning it off
                // leaves the current size as it is.
                if (this._autoSize != value)
                {
                    this._autoSize = value;
                    if (this._autoSize)
                    {
                        Size = FitSize;
                    }
                }
            }
        }

        private int _maximum = 100;

        /// <summary>
        /// Retrieve or set the Maximum value
        /// </summary>
        public int Maximum
        {
            set
            {
                // Value and Minimum are pulled down so that Minimum <= Value <= Maximum still
                // holds. For example, with Minimum 20 and Value 50, setting Maximum to 10 leaves
                // Value 10 and Minimum 10, and ValueChanged is not raised for this clamp.
                this._maximum = value;
                if (this._maximum < this._value)
                {
                    this._value = this._maximum;
                }
                if (this._maximum < this._minimum)
                {
                    this._minimum = this._maximum;
                }

                this.Invalidate();
            }
            get
            {
                return this._maximum;
            }
        }

        private int _minimum = 0;

        /// <summary>
        /// Retrieve or set the Minimum value
        /// </summary>
        public int Minimum
        {
            set
            {
                // Mirrors Maximum: Maximum and Value are raised so the order still holds. For
                // example, setting Minimum to 150 with Maximum 100 and Value 50 sets all three to
                // 150, without raising ValueChanged.
                this._minimum = value;
                if (this._minimum > this._maximum)
                { 
                    this._maximum = this._minimum;
                }
                if (this._minimum > this._value)
                {
                    this._value = this._minimum;
                }

                this.Invalidate();
            }
            get
            {
                return this._minimum;
            }
        }

        private int _largeChange = 1;

        /// <summary>
        /// Retrieve or set the large change
        /// </summary>
        [DefaultValue(1)]
        public int LargeChange
        {
            set
            {
                // Values below 1 are stored as 1, so PageUp and PageDown step by at least one.
                this._largeChange = value;
                if (this._largeChange < 1)
                {
                    this._largeChange = 1;
                }
            }
            get
            {
                return this._largeChange;
            }
        }

        private int _smallChange = 1;

        /// <summary>
        /// Retrieve or set the small change
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange
        {
            set
            {
                // Clamped the same way; this is the step the arrow keys use.
                this._smallChange = value;
                if (this._smallChange < 1)
                {
                    this._smallChange = 1;
                }
            }
            get
            {
                return this._smallChange;
            }
        }

        private int _trackLineHeight = 3;

        /// <summary>
        /// Retrieve or set the track line Height
        /// </summary>
        [DefaultValue(3)]
        public int TrackLineHeight
        {
            get { return this._trackLineHeight; }
            set
            {
                if (this._trackLineHeight != value)
                {
                    // Kept between 1 and the tracker height, so 20 becomes 10 with a 10x10
                    // tracker. A later change to TrackerSize does not clamp it again.
                    this._trackLineHeight = value;
                    if (this._trackLineHeight < 1)
                    {
                        this._trackLineHeight = 1;
                    }
                    if (this._trackLineHeight > this._trackerSize.Height)
                    {
                        this._trackLineHeight = this._trackerSize.Height;
                    }

                    this.Invalidate();
                }
            }
        }

        private int _tickFrequency = 1;

        /// <summary>
        /// Retrieve or set the tick Frequency
        /// </summary>
        [DefaultValue(1)]
        public int TickFrequency
        {
            set
            {
                if (this._tickFrequency != value)
                {
                    // Values below 1 are stored as 1.
                    this._tickFrequency = value;
                    if (this._tickFrequency < 1)
                    {
                        this._tickFrequency = 1;
                    }

                    this.Invalidate();
                }
            }
            get
            {
                return this._tickFrequency;
            }
        }

        private int _indentHeight = 6;

        /// <summary>
        /// Retrieve or set the indentHeight value
        /// </summary>
        [DefaultValue(0)]
        public int IndentHeight
        {
            get { return this._indentHeight; }
            set
            {
                if (this._indentHeight != value)
                {
                    // Negative indents are stored as 0. With AutoSize on, the control is resized,
                    // because in horizontal mode FitSize adds this indent above and below the
                    // thumb.
                    this._indentHeight = value;
                    if (this._indentHeight < 0)
                    {
                        this._indentHeight = 0;
                    }
                    if (this._autoSize)
                    {
                        Size = FitSize;
                    }

                    this.Invalidate();
                }
            }
        }

        private int _indentWidth = 6;
        
        /// <summary>
        /// Retrieve or set the indentWidth value
        /// </summary>
        [DefaultValue(0)]
        public int IndentWidth
        {
            get { return this._indentWidth; }
            set
            { 
                if(this._indentWidth != value)
                {
                    // Same rule as IndentHeight; in vertical mode FitSize adds this indent on both
                    // sides of the thumb to get the width.
                    this._indentWidth = value;
                    if (this._indentWidth < 0)
                    {
                        this._indentWidth = 0;
                    }
                    if (this._autoSize)
                    {
                        Size = FitSize;
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Retrieve or set the trackerSize value
        /// </summary>
        public Size TrackerSize
        {
            get { return this._trackerSize; }
            set 
            {
                if (this._trackerSize != value)
                {
                    // The height is raised to at least the width, so a 20x10 request is stored as
                    // 20x20. FillPill draws the ball bitmap only for a square thumb rectangle; any
                    // other shape is drawn as a bar.
                    this._trackerSize = value;
                    if (this._trackerSize.Width > this._trackerSize.Height)
                    {
                        this._trackerSize.Height = this._trackerSize.Width;
                    }
                    if (this._autoSize)
                    {
                        Size = FitSize;
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Retrieve or set the trackerColor value
        /// </summary>
        public Color TrackerColor
        {
            get { return this._trackerColor; }
            set
            {
                if (this._trackerColor != value)
                {
                    this._trackerColor = value;

                    this.Invalidate(); 
                }
            }
        }

        private int _value;

        /// <summary>
        /// Retrieve or set the value
        /// </summary>
        public int Value
        {
            set
            {
                // Writes from code are dropped while the user drags, so the finger keeps the thumb
                // until MouseUp clears leftButtonDown.
                if (this.leftButtonDown)
                {
                    return;
                }

                // ValueChanged fires with the clamped value, and only when the argument differs
                // from the current value.
                if (this._value != value)
                {

                    // Out-of-range arguments are clamped; for example, 150 with Maximum 100 stores
                    // 100.
                    if (value < this._minimum)
                    {
                        this._value = this._minimum;
                    }
                    else if (value > this._maximum)
                    {
                        this._value = this._maximum;
                    }
                    else
                    {
                        this._value = value;
                    }

                    this.Invalidate();
                    this.OnValueChanged(this._value);
                }
            }
            get
            {
                return this._value;
            }
        }

        private Orientation _orientation = Orientation.Horizontal;

        /// <summary>
        /// Retrieve or set the slider orientation
        /// </summary>
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            set
            {
                if (value != this._orientation)
                {
                    // Width and height are swapped when needed so the longer side follows the new
                    // orientation, for example 123x27 turns into 27x123 when going vertical. A
                    // control already shaped that way is left alone.
                    this._orientation = value;

                    if (this._orientation == System.Windows.Forms.Orientation.Horizontal)
                    {
                        if (this.Width < this.Height)
                        {
                            int temp = this.Width;
                            this.Width = this.Height;
                            this.Height = temp;
                        }
                    }
                    else
                    {
                        if (this.Width > this.Height)
                        {
                            int temp = this.Width;
                            this.Width = this.Height;
                            this.Height = temp;
                        }
                    }

                    this.Invalidate();
                }
            }
            get
            {
                return this._orientation;
            }
        }

        private Color _borderColor = SystemColors.ActiveBorder;

        /// <summary>
        /// Retrieve or set the border color
        /// </summary>
        public Color BorderColor
        {
            set
            {
                if (value != this._borderColor)
                {
                    this._borderColor = value;

                    this.Invalidate(); 
                }
            }
            get
            {
                return this._borderColor;
            }
        }

        private Color _trackLineColor = SystemColors.Control;

        /// <summary>
        /// Retrieve or set the track line color
        /// </summary>
        public Color TrackLineColor
        {
            set
            {
                if (value != this._trackLineColor)
                {
                    this._trackLineColor = value;

                    this.Invalidate();
                }
            }
            get
            {
                return this._trackLineColor;
            }
        }         

        #endregion

        #region local variable

        /// <summary>
        /// Thumb size in horizontal terms: Width runs along the track and Height across it. The
        /// vertical layout swaps the two when it builds the thumb rectangle.
        /// </summary>
        private Size _trackerSize = new Size(10, 10);

        /// <summary>
        /// OnPaint rebuilds this from the value on every paint, so the move made in
        /// OnMouseDownSlider lasts only until the next repaint.
        /// </summary>
        public Rectangle _trackerRect = Rectangle.Empty;

        private bool _autoSize = true;

        private Color _trackerColor = SystemColors.Control;

        /// <summary>
        /// Set from MouseDown until MouseUp; it gates MouseMove and blocks the Value setter.
        /// </summary>
        private bool leftButtonDown = false;
        
        /// <summary>
        /// No code in this class assigns it, so it stays -1 and adds one pixel to the pointer
        /// coordinate in the drag math.
        /// </summary>
        private float mouseStartPos = -1;

        #endregion

        #region Private properties

        /// <summary>
        /// Retrieve the size that fits the tracker and the indents
        /// </summary>
        private Size FitSize
        {
            get
            {
                Size fitSize;
                Graphics g = this.CreateGraphics();
                Rectangle clientRect = new Rectangle(0, 0, this.Width - this._indentWidth, this.Height - this._indentHeight);
                float offsetPoint = 0;

                // The length along the track is the current client length, and only the cross
                // dimension is computed, as twice the indent plus the tracker Height. For example,
                // a 15x15 tracker with IndentHeight 2 gives a horizontal slider 19 pixels tall. A
                // Graphics object is created and disposed on each read.
                if (this._orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    offsetPoint = this._indentHeight;
                    SizeF drawSize = g.MeasureString(this._maximum.ToString(), this.Font);
                    float fontHeight = drawSize.Height;
                    offsetPoint += this._trackerSize.Height;
                    offsetPoint += this._indentHeight;
                    Rectangle rect = this.ClientRectangle;
                    fitSize = new Size(rect.Width, (int)offsetPoint);
                }
                else  //vertical
                {
                    offsetPoint = this._indentWidth;
                    float fontWidth = g.MeasureString(this._maximum.ToString(), this.Font).Width;
                    offsetPoint += this._trackerSize.Height;
                    offsetPoint += this._indentWidth;
                    fitSize = new Size((int)offsetPoint, this.ClientRectangle.Height);
                }

                g.Dispose();
                return fitSize;
            }
        }

        /// <summary>
        /// Retrieve the tracker rectangle for the current value
        /// </summary>
        private Rectangle TrackerRect
        {
            get
            {
                Rectangle trackerRect;
                Graphics g = this.CreateGraphics();
                Rectangle clientRect = new Rectangle(0, 0, this.Width - this._indentWidth, this.Height - this._indentHeight);
                float offsetPoint = 0;
                float pX;
                float pY;

                if (this._orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    offsetPoint = this._indentHeight;
                    SizeF drawSize = g.MeasureString(this._maximum.ToString(), this.Font);
                    float fontHeight = drawSize.Height;
                    if (this._maximum == this._minimum)
                    {
                        pX = clientRect.Left;
                    }
                    else
                    {
                        pX = (clientRect.Width - this._trackerSize.Width) * (this._value - this._minimum) / (this._maximum - this._minimum) + clientRect.Left;
                    }

                    trackerRect = new Rectangle((int)pX, (int)offsetPoint, this._trackerSize.Width, this._trackerSize.Height);
                    trackerRect.Inflate(0, -1);
                }
                else  //vertical
                {
                    offsetPoint = this._indentWidth;
                    float fontWidth = g.MeasureString(this._maximum.ToString(), this.Font).Width;
                    if (this._maximum == this._minimum)
                    {
                        pY = clientRect.Top;
                    }
                    else
                    {
                        pY = (clientRect.Height - this._trackerSize.Width) * (this._value - this._minimum) / (this._maximum - this._minimum);
                    }

                    trackerRect = new Rectangle((int)offsetPoint, (int)(clientRect.Bottom - pY - this._trackerSize.Width), this._trackerSize.Height, this._trackerSize.Width);
                    trackerRect.Inflate(-1, 0);
                }

                g.Dispose();
                return trackerRect;
            }
        }

        #endregion

        #region Public method

        /// <summary>
        /// Notifies the value changed
        /// </summary>
        /// <param name="value"></param>
        public virtual void OnValueChanged(int value)
        {
            // Raises ValueChanged only when a handler is attached, passing the int on as a double.
            if (ValueChanged != null)
            {
                ValueChanged(this, value);
            }
        }

        /// <summary>
        /// notifies the scroll
        /// </summary>
        public virtual void OnScroll()
        {
            // Called from OnMouseUpSlider when a drag ends.
            if (Scroll != null)
            {
                Scroll(this, new EventArgs());
            }
        }

        /// <summary>
        /// Increment the value of Slider
        /// </summary>
        /// <param name="value"></param>
        public void Increment(int value)
        { 
            // Adds value and caps the result at Maximum; at or above Maximum it just stores
            // Maximum. ValueChanged is raised in every case, even when the value did not move, for
            // example when Right is pressed at the maximum.
            if(this._value < this._maximum)
            {
                this._value += value;
                if (this._value > this._maximum)
                {
                    this._value = this._maximum;
                }
            }
            else
            {
                this._value = this._maximum;
            }

            this.OnValueChanged(this._value);

            this.Invalidate();
        }

        /// <summary>
        /// Decrement the value of Slider
        /// </summary>
        /// <param name="value"></param>
        public void Decrement(int value)
        {
            // Mirror of Increment toward Minimum: Value 3, Minimum 0 and a step of 5 give 0.
            // ValueChanged is raised even when nothing moved.
            if (this._value > this._minimum)
            {
                this._value -= value;
                if (this._value < this._minimum)
                {
                    this._value = this._minimum;
                }
            }
            else
            {
                this._value = this._minimum;
            }

            this.OnValueChanged(this._value);

            this.Invalidate();
        }

        /// <summary>
        /// Set the range for the slider
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public void SetRange(int minValue, int maxValue)
        {
            // Minimum is applied first and raises Value, then Maximum lowers it, then Minimum is
            // pulled down if the range came in reversed. For example, Value 50 with SetRange(60,
            // 40) ends with Minimum 40, Maximum 40 and Value 40, and ValueChanged is not raised.
            this._minimum = minValue;
            if (this._minimum > this._value)
            {
                this._value = this._minimum;
            }
            
            this._maximum = maxValue;
            if (this._maximum < this._value)
            {
                this._value = this._maximum;
            }
            if (this._maximum < this._minimum)
            {
                this._minimum = this._maximum;
            }

            this.Invalidate();            
        }

        /// <summary>
        /// Restores the default look and sets Value to 0 directly, without raising ValueChanged and
        /// without clamping to the range.
        /// </summary>
        public void ResetAppearance()
        {
            Font = new Font("Verdana", 8.25f, FontStyle.Regular);
            _trackerColor = TrackerColor;
            _trackerSize = new Size(10, 10);
            _indentWidth = 0;
            _indentHeight = 0;
            _trackLineColor = TrackLineColor;
            _trackLineHeight = 3;
            _value = 0;
            _borderColor = SystemColors.ActiveBorder;

            // The sizes reset here are scaled again on a VGA screen.
            _hasChecked = false;
            CheckVGA();

            // FitSize runs after CheckVGA, so the scaled tracker size sets the new height.
            if (this._autoSize)
            {
                Size = FitSize;
            }

            this.Invalidate();
        }

        #endregion

        #region Protected method

        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// A click takes the focus so that the key handlers receive the arrow and page keys.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            this.Focus();
            this.Invalidate();
            base.OnClick(e);
        }

        /// <summary>
        /// The arrow keys step the value, so the form must not take them to move the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Left and Down lower the value and Up and Right raise it, so in vertical mode Up
            // moves the thumb up. PageUp and PageDown use LargeChange.
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Down:
                    this.Decrement(this._smallChange);
                    break;
                case Keys.Up:
                case Keys.Right:
                    this.Increment(this._smallChange);
                    break;
                case Keys.PageUp:
                    this.Increment(this._largeChange);
                    break;
                case Keys.PageDown:
                    this.Decrement(this._largeChange);
                    break;
                case Keys.End:
                    break;
                case Keys.Home:
                    break;                
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The ball bitmap belongs to this control and is released with it.
            if (disposing)
                picball.Dispose();
            base.Dispose(disposing);
        }

        public static bool IsVGA()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // True when either screen side is at least 640 pixels, for example 480x640 or 800x480.
            // The constructor uses it to choose the ball bitmap.
            if (bounds.Height >= 640 || bounds.Width >= 640)
                return true;
            return false;
        }

        /// <summary>
        /// A long rectangle is filled as a bar in TrackLineColor, shortened by its own thickness
        /// and starting half that thickness in; a square one gets the ball bitmap stretched into
        /// it. For example, a 123x3 track at the origin is filled from x 1 with width 120.
        /// </summary>
        public void FillPill(Rectangle rect, Graphics g)
        {
            Brush bgBrush = new SolidBrush(BackColor);
            Brush line = new SolidBrush(TrackLineColor);
            if (rect.Width > rect.Height)
            {
                float rectWidth = rect.Width - rect.Height;
                float rectLeft = rect.Left + rect.Height / 2;
                g.FillRectangle(line, new Rectangle((int)rectLeft, rect.Top, (int)rectWidth, rect.Height));
            }
            else if (rect.Width < rect.Height)
            {
                float rectTop = rect.Top + rect.Width / 2;
                float rectHeight = rect.Height - rect.Width;
                g.FillRectangle(line, new Rectangle(rect.Left, (int)rectTop, rect.Width, (int)rectHeight));
            }
            else if (rect.Width == rect.Height)
            {
                ImageAttributes ia = new
                    ImageAttributes();
                // Transparent is the color key, so pixels of that color in the bitmap leave the
                // background showing.
                ia.SetColorKey(Color.Transparent,
                Color.Transparent);
                g.DrawImage(picball, rect, 0, 0, picball.Width, picball.Height, GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }
            bgBrush.Dispose();
            line.Dispose();
        }

        Bitmap picball;

        /// <summary>
        /// Paint the slider
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // On the first paint CheckVGA may scale the tracker, the line and the height. Later
            // paints skip the scaling until ResetAppearance clears _hasChecked.
            CheckVGA();
            Brush bgBrush;
            // The track runs from 0 to the size minus the indent along its axis. The thumb and
            // line are offset by the indent across it, for example IndentHeight pixels down from
            // the top when horizontal.
            Rectangle clientRect = new Rectangle(
                                                  0, 0, this.Width - this._indentWidth, this.Height - this._indentHeight);
            float offsetPoint = 0;

            // fill the client panel
            bgBrush = new SolidBrush(this.BackColor);
            Rectangle rect = this.ClientRectangle;
            // The whole client area is cleared to BackColor first, because FillPill paints only
            // the bar and the ball.
            e.Graphics.FillRectangle(bgBrush, rect);
            bgBrush.Dispose();

            float pX;
            float pY;

            Rectangle drawRect;
            if (this._orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                offsetPoint = this._indentHeight;
                SizeF drawSize = e.Graphics.MeasureString(this._maximum.ToString(), this.Font);
                float fontHeight = drawSize.Height;
                if (this._maximum == this._minimum)
                {
                    pX = clientRect.Left;
                }
                else
                {
                    // All terms are integers, so the division truncates before the float is
                    // stored. With width 123, no indent, a 10 pixel tracker, range 0..100 and
                    // Value 50, pX is 113*50/100 = 56. At Maximum it is 113, leaving the thumb
                    // flush with the right end.
                    pX = (clientRect.Width - this._trackerSize.Width) * (this._value - this._minimum) / (this._maximum - this._minimum) + clientRect.Left;
                }

                this._trackerRect = new Rectangle((int)pX, (int)offsetPoint, this._trackerSize.Width, this._trackerSize.Height);

                //draw the line
                drawRect = new Rectangle(clientRect.Left, (int)(offsetPoint + this._trackerSize.Height / 2 - this._trackLineHeight / 2), clientRect.Width, this._trackLineHeight);
                this.DrawTrackLine(e.Graphics, drawRect);

                offsetPoint += this._trackerSize.Height;
            }
            else  //vertical
            {
                offsetPoint = this._indentWidth;

                SizeF drawSize = e.Graphics.MeasureString(this._maximum.ToString(), this.Font);
                float fontWidth = drawSize.Width;

                if (this._maximum == this._minimum)
                {
                    pY = clientRect.Top;
                }
                else
                {
                    // Measured from the bottom so the value grows upward. The thumb's top is
                    // Bottom - pY - tracker width, which is 0 at Maximum and Bottom minus the
                    // tracker width at Minimum.
                    pY = (clientRect.Height - this._trackerSize.Width) * (this._value - this._minimum) / (this._maximum - this._minimum);
                }

                this._trackerRect = new Rectangle((int)offsetPoint, (int)(clientRect.Bottom - pY - this._trackerSize.Width), this._trackerSize.Height, this._trackerSize.Width);
                
                //draw the line
                drawRect = this._trackerRect;
                // The vertical line is centred in x on the thumb in the same way and spans the
                // full track height.
                drawRect = new Rectangle((int)(offsetPoint + this._trackerSize.Height / 2 - this._trackLineHeight / 2), clientRect.Top, this._trackLineHeight, clientRect.Height);
                this.DrawTrackLine(e.Graphics, drawRect);

                offsetPoint += this._trackerSize.Height;
            }

            //draw tracker
            if (this._maximum != (this._minimum))
            {
                // The thumb is drawn only for a non-empty range; when Maximum equals Minimum, only
                // the line shows.
                this.DrawTracker(e.Graphics, this._trackerRect);

            }
        }


        /// <summary>
        /// Set once the VGA scaling has been applied, so repeated paints do not scale again.
        /// </summary>
        bool _hasChecked = false;
        private void CheckVGA()
        {
            // The test uses DisplayInfo.IsVGA, which matches only a screen side of exactly 640 or
            // 800 pixels.
            if (DisplayInfo.IsVGA() && !_hasChecked)
            {
                // Each size is multiplied by 1.5 and truncated: a 10x10 tracker becomes 15x15, a
                // line height of 3 becomes 4, and a height of 10 becomes 15.
                double scale = 1.5;
                this._trackerSize = new Size((int)(this._trackerSize.Width * scale),
                  (int)(this._trackerSize.Height * scale));
                this._trackLineHeight = (int)(this._trackLineHeight * scale);

                this.Height = (int)(this.Height * scale);

                _hasChecked = true;
            }
        }

        #endregion

        #region private method

        private void DrawTrackLine(Graphics g, Rectangle drawRect)
        {
            // Both the line and the thumb go through FillPill, so their shape alone decides
            // between a bar and the ball bitmap.
            this.FillPill(drawRect, g); 
        }

        private void DrawTracker(Graphics g, Rectangle trackerRect)
        {
            this.FillPill(trackerRect, g); 
        }

        private void OnMouseDownSlider(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);

            if (!this.leftButtonDown)
            {
                // A press starts a drag wherever it lands. Capture keeps MouseMove and MouseUp
                // coming to this control when the finger leaves it.
                this.leftButtonDown = true;

                //SetCapture
                this.Capture = true;

                switch (this._orientation)
                {
                    case Orientation.Horizontal:
                        // Centres the stored thumb rectangle on the press point; Value does not
                        // change until the first MouseMove.
                        this._trackerRect.X = pt.X - this._trackerRect.Width / 2;
                        break;

                    case Orientation.Vertical:
                        this._trackerRect.Y = pt.Y - this._trackerRect.Height / 2;
                        break;
                }
            }
        }

        private void OnMouseUpSlider(object sender, MouseEventArgs e)
        {
            // Ends the drag and raises Scroll on every release, even when no move changed the
            // value.
            this.leftButtonDown = false;
            //ReleaseCapture.
            this.Capture = false;
            this.OnScroll();
        }

        private void OnMouseMoveSlider(object sender, MouseEventArgs e)
        {
            // pos is an offset from Minimum in range units; the finally block turns it into Value.
            int pos = 0;
            Point pt = new Point(e.X, e.Y);
            if (this.leftButtonDown)
            { 
                try
                {
                    switch (this._orientation)
                    {
                        case Orientation.Horizontal:
                            // Pointers near either end snap to the limits. Otherwise the offset is
                            // scaled onto the range and rounded by adding 0.5, in float math
                            // because mouseStartPos is a float. For example, with width 123, no
                            // indent, a 10 pixel tracker, range 0..100 and the pointer at x 60,
                            // (60+1)*100/113 + 0.5 = 54.48, so pos is 54.
                            if (pt.X + this._trackerSize.Width - this.mouseStartPos >= this.Width - this._indentWidth)
                            {
                                pos = this._maximum - this._minimum;
                            }
                            else if (pt.X - this.mouseStartPos <= this._indentWidth)
                            {
                                pos = 0;
                            }
                            else
                            {
                                pos = (int)((pt.X - this.mouseStartPos - this._indentWidth) * (this._maximum - this._minimum)
                                    / (this.Width - 2 * this._indentWidth - this._trackerSize.Width) + 0.5);
                                
                            }
                            break;
                        case Orientation.Vertical:
                            // In vertical mode, the bottom edge maps to the minimum and the top
                            // edge maps to the maximum, matching the upward drawing direction. The
                            // tracker is centred on the finger.
                            if (pt.Y + this._trackerSize.Width / 2 >= this.Height - this._indentHeight)
                            {
                                pos = 0;
                            }
                            else if (pt.Y - this._trackerSize.Width / 2 <= this._indentHeight)
                            {
                                pos = this._maximum - this._minimum;
                            }
                            else
                            { 
                                // With height 123, no indent, a 10 pixel tracker, range 0..100 and
                                // the pointer at y 40, (123-40-5+1)*100/113 + 0.5 = 70.41, so pos
                                // is 70. The half width 10/2 = 5 is an integer taken before the
                                // float math.
                                pos = (int)((this.Height - pt.Y - this._trackerSize.Width / 2 - this.mouseStartPos - this._indentHeight) * (this._maximum - this._minimum)
                                    / (this.Height - 2 * this._indentHeight - this._trackerSize.Width) + 0.5);
                            }
                            break;
                    }
                }
                catch (Exception)
                { 
                
                }
                finally
                {
                    // The value is clamped to the Minimum to Maximum range, as the pointer can
                    // leave the control while it is captured.
                    this._value = Math.Max(this._minimum, Math.Min(this._maximum, this._minimum + pos));
                    this.Invalidate();

                    // Raised on every move while dragging, even when the value stays the same. The
                    // field is written directly, around the Value setter, which drops writes
                    // during a drag.
                    this.OnValueChanged(this._value);
                } 
            }
        }

        #endregion

        #region Auto-Generate Codes

        /// <summary>
        /// initialize every control item
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VMSlider
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "VMSlider";
            this.Size = new System.Drawing.Size(123, 27);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
