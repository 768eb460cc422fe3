/*
 * Shows a vertical list of items from a ListAdapter that can be dragged, flicked and tapped,
 * painted through a BackBuffer with optional glass overlays at top and bottom. yTop is the y of
 * item first's top edge; item sizes are asked from the adapter each time they are needed rather
 * than stored. Pointer handlers record a MousePath and, while FlickEnabled, move yTop during a
 * drag; a release selects the tapped item or starts a flick. A 40 ms timer steps the ActionState:
 * flicking moves yTop and slows down, then rubber-banding closes any gap left above the first item
 * or below the last. PaintItems sets first, last and yBot, which GetIndex, EnsureVisible and
 * RubberBandTick then use.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Vector=Dalradex.WindowsMobile.Titanium.Utility.Vector;
using MousePath=Dalradex.WindowsMobile.Titanium.Utility.MousePath;
using ActionState=Dalradex.WindowsMobile.Titanium.Utility.ActionState;
using BackBuffer=Dalradex.WindowsMobile.Titanium.Utility.BackBuffer;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Represents a Titanium list
    /// </summary>
    public class TiList: Control, IListControl
    {
        int focusedIndex=-1;
        int selectedIndex = -1;
        /// <summary>
        /// yTop is the y of item first's top edge, yBot the bottom of the last painted item, and
        /// yTopDown the yTop at the press that drags are measured from.
        /// </summary>
        int yTop, yBot, yTopDown;
        Timer timer = new Timer();
        /// <summary>
        /// Colour and width of the scroll indicator; a width of 0 hides it.
        /// </summary>
        Pen scrollPen = new Pen(Color.Gray, 1.0f);
        Vector vector;
        ActionState state;
        SizeF scaleFactor = new SizeF(1, 1);
        MousePath mousepath = new MousePath();
        int first, last;
        PaintEventArgs pea;
        int lasttick;
        ListAdapter adapter;
        Rectangle itemRect = new Rectangle();
        volatile bool disposing;
        Size size;
        /// <summary>
        /// When true a tap raises SelectedIndexChanged only if the index changes; when false every
        /// tap raises it.
        /// </summary>
        bool realindexflag;
        /// <summary>
        /// Move and release are handled only after a press in this control.
        /// </summary>
        bool mousePressed;
        protected BackBuffer Buffer;

        private event EventHandler<ListEventArgs> SelectedIndexChangedEvent;

        public event EventHandler<ListEventArgs> SelectedIndexChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                SelectedIndexChangedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                SelectedIndexChangedEvent -= value;
            }
        }
        #region Properties
        /// <summary>
        /// Drawn over the items at the top and bottom edges, each at its own height.
        /// </summary>
        GlassFile glassHead, glassFoot;
        public GlassFile GlassHead
        {
            get { return glassHead; }
            set { glassHead = value; }
        }
        public GlassFile GlassFoot
        {
            get { return glassFoot; }
            set { glassFoot = value; }
        }
        float decellerationRate;
        public float DecellerationRate
        {
            get { return decellerationRate; }
            set { decellerationRate = value; }
        }
        /// <summary>
        /// When false, dragging does not move the list and a release does not start a flick; taps
        /// still select.
        /// </summary>
        bool flickEnabled;
        /// <summary>
        /// Gets or sets a value representing wheter the list control should respond to finger flicking 
        /// or not.
        /// </summary>
        public bool FlickEnabled
        {
            get { return flickEnabled; }
            set { flickEnabled = value; }
        }
        /// <summary>
        /// Gets or sets an idividual mouse threshold value for reporting mouse clicks
        /// </summary>
        public int ClickThreshold
        {
            get { return mousepath.ClickThreshold; }
            set { mousepath.ClickThreshold = value; }
        }
        /// <summary>
        /// Gets or sets the scroll indicator width
        /// </summary>
        public float ScrollIndicatorWidth
        {
            get { return scrollPen.Width; }
            set { scrollPen.Width = value; }
        }
        /// <summary>
        /// Gets or set the selected index.
        /// </summary>
        public int SelectedIndex
        {
            // Setting raises the event every time, even when the value is unchanged.
            get { return selectedIndex;}
            set 
            { 
                selectedIndex = value;
                if(SelectedIndexChangedEvent != null)
                    SelectedIndexChangedEvent(this, new ListEventArgs(value));
            }
        }
        public bool RealIndexChangeFlag
        {
            get { return realindexflag; }
            set { realindexflag=value; }
        }
        
        #endregion

        public TiList()
        {
            string[] days={"sun","mon","tue","wed","thu","fri","sat"};
            this.SetListAdapter(new StringAdapter(days));
            this.DecellerationRate = 3;
            // The timer starts at 40 ms, and the deceleration is 3 units of speed per tick.
            this.timer.Interval = 40;
            this.timer.Tick += new EventHandler(AnimationTick);
            this.timer.Enabled = true;
            this.FlickEnabled = true;
            Buffer = new BackBuffer(this);
        }
        public void SetListAdapter(ListAdapter adapter)
        {
            this.adapter = adapter;
            // The adapter gets the stored scale, and the list returns to the top of the new items.
            adapter.ScaleControl(scaleFactor);
            first=0;
            yTop=0;
        }
        /// <summary>
        /// Measures through the adapter on each call, passing whether the item is selected; layout
        /// and hit testing call this repeatedly, so Measure should give the same size for the same
        /// arguments.
        /// </summary>
        Size ItemSize(int index)
        {
            return this.adapter.Measure(index == selectedIndex, index, this.Bounds);
        }
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The indicator width scales by the horizontal factor and is truncated to a whole
            // number; the click threshold and the deceleration scale by the vertical factor.
            this.ScrollIndicatorWidth = (int)(this.ScrollIndicatorWidth * factor.Width);
            this.mousepath.ClickThreshold = (int)(this.mousepath.ClickThreshold * factor.Height);
            this.DecellerationRate *= factor.Height;
            this.scaleFactor = factor;
            base.ScaleControl(factor, specified);
        }
        public void EnsureVisible()
        {
            EnsureVisible(0, 0);
        }
        public void EnsureVisible(int index)
        {
            // Writes the field directly, so no SelectedIndexChanged is raised.
            selectedIndex = index;
            EnsureVisible(0, 0);
        }
        /// <summary>
        /// Ensures that the selected index is visible
        /// </summary>
        public void EnsureVisible(int topOffset, int bottomOffset)
        {
            // With nothing selected the list stays where it is.
            if (selectedIndex == -1) return;

            if (selectedIndex < first)
            {
                // An item above the view becomes the first item, topOffset below the top edge.
                first = selectedIndex;
                this.yTop = 0+topOffset;
            }
            else if (selectedIndex > last)
            {
                // An item below the view is placed with its bottom bottomOffset above the bottom
                // edge, then first steps back while space remains above. With Height 300, 40-pixel
                // items and offset 0: yTop is 260, and seven steps back bring it to -20. last
                // comes from the previous paint.
                first = selectedIndex;
                this.yTop = (this.Height - ItemSize(selectedIndex).Height)-bottomOffset;

                while (yTop > 0 && first > 0)
                    yTop -= ItemSize(--first).Height;
            }
            // The jump happens in one step and any animation stops.
            state = ActionState.Stopped;
            this.Invalidate();
        }
        protected void OnSelectedIndexChanged()
        {
            ListEventArgs e = new ListEventArgs( SelectedIndex);
            if (this.SelectedIndexChangedEvent != null)
                SelectedIndexChangedEvent(this, e);
        }
        #region Mouse Handling
        protected override void OnMouseDown(MouseEventArgs e)
        {
            mousePressed = true;
            base.OnMouseDown(e);
            mousepath.Begin();
            // A press during a flick never counts as a click, so catching the moving list does not
            // select the item under the finger.
            if (state == ActionState.Flicking)
                mousepath.IsClick = false;
            yTopDown = this.yTop;
            focusedIndex = GetIndex(e.Y);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!mousePressed)
                return;
            base.OnMouseMove(e);
            mousepath.Push();

            // Once the finger has moved beyond the click threshold, the pressed highlight is
            // removed.
            if (!mousepath.IsClick)
                focusedIndex = -1;

            if (FlickEnabled)
            {
                state = ActionState.Dragging;
                // The list follows the finger: a press at y=200 moving to y=150 with yTopDown 0
                // gives yTop = -50.
                yTop = this.yTopDown - (mousepath.First.Y - mousepath.Last.Y);
            }
            Invalidate();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!mousePressed)
                return;
            mousePressed = false;
            base.OnMouseUp(e);
            focusedIndex = -1;

            if (mousepath.IsClick)
            {
                // A tap also lets a list that was dragged past its end settle back.
                state = ActionState.RubberBanding;
                int index = GetIndex(e.Y);
                // A tap below the last item changes nothing and returns before the timer restarts
                // or a repaint is requested.
                if (index < 0) return;
                if (realindexflag)
                {
                    if (index != selectedIndex)
                    {
                        this.selectedIndex = index;
                        OnSelectedIndexChanged();
                    }
                }
                else
                {
                    this.selectedIndex = index;
                    OnSelectedIndexChanged();
                }
                base.OnClick(e);
            }
            else
            {
                // The vector is taken even when flicking is off; the state is then left unchanged.
                vector = mousepath.GetVector();
                if (FlickEnabled)
                    state = ActionState.Flicking;
            }
            // The timer restarts for the flick or the rubber-band; lasttick is reset so the first
            // flick step counts from the release.
            timer.Enabled = true;
            lasttick = Environment.TickCount;
            Invalidate();

        }
        /// <summary>
        /// Left empty so the framework's own click calls raise nothing; Click is raised only for
        /// taps.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
        }


        /// <summary>
        /// A missing path counts as a click.
        /// </summary>
        protected bool IsClick()
        {
            return mousepath == null || mousepath.IsClick;
        }
        #endregion

        #region Layout
        /// <summary>
        /// Adds item heights from yTop, starting at first, and returns the first item whose bottom
        /// lies below mouseY; a point above yTop also returns first, and a point below the last
        /// item returns -1. With yTop -10, 40-pixel items and mouseY 20, the first item's bottom is
        /// 30, so it matches.
        /// </summary>
        private int GetIndex(int mouseY)
        {
            int top = this.yTop;
            for (int i = first; i < adapter.ItemCount; i++)
            {
                top+= ItemSize(i).Height;
                if (top > mouseY)
                    return i;
            }
            return -1;
        }
        private bool RubberBandTick()
        {
            bool anymotion = false;
            // A gap above the first item closes by half plus one each tick: 20, 9, 4, 1, 0.
            if (yTop > 0)
            {
                yTop -= yTop / 2 + 1;
                anymotion = true;
            }
            else if (yBot < Height)
            {
                // A gap below the last item is closed only when the list is scrolled, so a list
                // shorter than the control is not pulled up; with Height 300 and yBot 260, yTop
                // grows by 21. yBot comes from the last paint.
                if (first > 0 || (first == 0 && yTop < 0))
                {
                    yTop += (Height - yBot) / 2 + 1;
                    anymotion = true;
                }
            }
            // Returns false once neither gap is being closed, which ends rubber-banding.
            return anymotion;
        }

        private void AnimationTick(object sender, EventArgs e)
        {
            if (disposing) return;
            switch (state)
            {
                case ActionState.RubberBanding:
                    if (!RubberBandTick())
                        state = ActionState.Stopped;
                    break;
                case ActionState.Flicking:
                    // Milliseconds since the previous step; the vector turns this into a distance.
                    int delta = (Environment.TickCount - lasttick);
                    lasttick = Environment.TickCount;
                    this.yTop += (int)vector.CalculateYSpeed(delta);
                    // The speed moves DecellerationRate toward zero each tick.
                    vector.YSpeed += DecellerationRate * -Math.Sign(vector.YSpeed);
                    // The flick ends when it is slow, when the top of the list comes down more
                    // than a third of the height, or when its bottom rises above two thirds;
                    // rubber-banding then closes the gap.
                    if (Math.Abs(vector.YSpeed) < 5 || yTop > this.Height / 3 || yBot < (Height / 3) * 2)
                        state = ActionState.RubberBanding;
                    break;
                default:
                    timer.Enabled = false;
                    break;
            }
            Invalidate();
        }

        #endregion

        #region Rendering
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Buffer == null)
                return;
            Buffer.PrepareBuffer();
            Buffer.PaintBackground();
            if (adapter != null && adapter.ItemCount > 0)
                PaintItems(Buffer.gpxBuffer);

            // The glass overlays are drawn after the items, so they cover them.
            if (GlassHead != null)
            {
                GlassHead.Render(Buffer.gpxBuffer, new Rectangle(0, 0, Width, GlassHead.Height));
            }
            if (GlassFoot != null)
            {
                GlassFoot.Render(Buffer.gpxBuffer, new Rectangle(0, Height - GlassFoot.Height, Width, GlassFoot.Height));
            }
            Buffer.Paint(e);
        }

        protected void PaintItems(Graphics gpx)
        {
            // Moves first down while its item lies wholly above the control, adding its height to
            // yTop and yTopDown so a drag in progress stays aligned.
            while (yTop + ItemSize(first).Height < 0 && first < adapter.ItemCount - 1)
            {
                yTop += ItemSize(first).Height;
                yTopDown += ItemSize(first).Height;
                first++;
            }
            // Moves first up while a gap shows at the top.
            while (yTop > 0 && first > 0)
            {
                --first;
                yTop -= ItemSize(first).Height;
                yTopDown -= ItemSize(first).Height;
            }

            adapter.BeginPaintItems(new PaintEventArgs(gpx, this.Bounds), first);
            int index = first;
            yBot = yTop;
            // Lays items out from yTop until the bottom passes Height or the items run out; every
            // item starts at x = 0 with the width the adapter gives.
            while (yBot < Height && index < adapter.ItemCount)
            {
                this.size = adapter.Measure(index == this.selectedIndex, index, this.Bounds);
                itemRect.X = 0;
                itemRect.Width = size.Width;
                itemRect.Y = yBot;
                itemRect.Height = size.Height;

                pea = new PaintEventArgs(gpx, itemRect);

                adapter.PaintItem(pea, selectedIndex == index, focusedIndex==index, index);
                yBot += itemRect.Height;
                ++index;
            }
            // The indicator shows only while the list is longer than the visible items, is moving,
            // and the gesture is not a click. last still holds the previous paint's value here.
            // With 20 items, first 5, last 9 and Height 200, the line runs from y=50 to y=100.
            if (scrollPen.Width > 0 && adapter.ItemCount > last - first + 1 && state != ActionState.Stopped && !mousepath.IsClick)
            {
                int top = first * Height / adapter.ItemCount;
                int height = (last - first + 1) * Height / adapter.ItemCount;
                int bottom = top + height;
                gpx.DrawLine(scrollPen, this.Width - 1, top, this.Width - 1, bottom);
            }
            // index has run one past the last painted item.
            --index;
            last = index;
            adapter.EndPaintItems(new PaintEventArgs(gpx,this.Bounds), last);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set first, so timer ticks that arrive during disposal return early; the
            // timer and the pen are released only when disposing is true.
            this.disposing = true;
            if (Buffer != null)
                Buffer.Dispose();
            if (disposing)
            {
                timer.Dispose();
                scrollPen.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Starts the settle animation from outside the control, for example after the items
        /// change.
        /// </summary>
        public void RubberBand()
        {
            state = ActionState.RubberBanding;
            timer.Enabled = true;
        }
    }
}
