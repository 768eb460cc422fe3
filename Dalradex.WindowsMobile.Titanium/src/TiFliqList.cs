/*
 * A vertically scrolling list of fixed-height items drawn from ItemList, scrolled by dragging and
 * flinging. A press records the start point, each drag moves yOffset through ChangeYOffset and
 * starts the timer, and each AnimationTick adds flickSpeed to yOffset, decays it and samples the
 * pointer's screen movement into flickVelocity. On Click, a gesture that stayed within half an
 * item height selects the item under lastY, and any longer one turns flickVelocity into
 * flickSpeed. OnPaint composes background, items, scroll marker and glass bands in a BackBuffer
 * before copying it out, and PaintItems stops the timer once motion ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Titanium;
using Dalradex.WindowsMobile.Titanium.Utility;
using System.Collections.Generic;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// This is obsolete. Please use TiList instead
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Obsolete("TiFliqList is obsolete. Please use TiList instead")]
    public class TiFliqList<T> : Control
    {
        /// <summary>
        /// Stays true only while the pointer has not moved more than half an item height from the
        /// press point; Click uses it to choose between selecting and flinging.
        /// </summary>
        private bool isClicking;
        /// <summary>
        /// Pointer position in screen coordinates at the last sample, which AnimationTick subtracts
        /// from the current screen position.
        /// </summary>
        private Point mousePrevious;
        private Point mouseDown;
        /// <summary>
        /// Scroll position in pixels: 0 shows the first item at the top, and more negative values
        /// scroll further down the list; item i is drawn at i * ItemHeight + yOffset.
        /// </summary>
        private int yOffset;
        /// <summary>
        /// The offset at the moment of the press, so a drag sets the position relative to where it
        /// started rather than accumulating per-move deltas.
        /// </summary>
        private int yDownOffset = 0;
        /// <summary>
        /// Pixels added to yOffset per tick; its magnitude drops by one every second tick and it is
        /// zeroed when the list hits either end.
        /// </summary>
        private int flickSpeed = 0;
        private int flickVelocity = 0;
        /// <summary>
        /// Counts ticks so the fling decays on every second tick only.
        /// </summary>
        private int tickCount = 0;
        /// <summary>
        /// Width ratio used to stretch a glass band to the control width while keeping its aspect
        /// ratio.
        /// </summary>
        private float scaleFactor;

        private BackBuffer Buffer;


        /// <summary>
        /// Raised by every assignment to SelectedIndex, even with an unchanged value, but from a
        /// tap only when the index actually changes.
        /// </summary>
        public event EventHandler<TiFliqListEventArgs> SelectedIndexChanged;

        public GlassFile GlassHead { get; set; }
        public GlassFile GlassFoot { get; set; }

        public int MaxFlickSpeed { get; set; }

        public int ItemHeight { get; set; }

        public IList<T> ItemList { get; set; }

        public Color HighlightColor { get; set; }

        public T SelectedItem { get { return this.ItemList[this.selectedIndex]; } }

        /// <summary>
        /// A width of 0 or less suppresses the scroll marker in PaintItems.
        /// </summary>
        public float ScrollIndicatorWidth
        {
            get { return this.scrollPen.Width; }
            set { this.scrollPen.Width = value; }
        }

        private int selectedIndex = -1;
        /// <summary>
        /// Assigning stores the index and raises the event without repainting or scrolling; call
        /// EnsureVisible and Invalidate as needed.
        /// </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                this.selectedIndex = value;
                if (this.SelectedIndexChanged != null)
                    this.SelectedIndexChanged(this, new TiFliqListEventArgs(value));
            }
        }

        /// <summary>
        /// Fires every 50 ms while a drag or fling is in progress; mouse moves enable it and
        /// PaintItems disables it.
        /// </summary>
        private Timer timer = new Timer();
        private Pen scrollPen = new Pen(Color.Gray, 1.0f);

        public TiFliqList()
        {
            this.ItemHeight = 20;
            this.MaxFlickSpeed = 15;

            this.timer.Interval = 50;
            this.timer.Tick += new EventHandler(this.AnimationTick);
            this.timer.Enabled = false;

            this.Buffer = new BackBuffer(this);
        }

        public bool Remove(T item) { return this.ItemList.Remove(item); }
        public void Clear() { this.ItemList.Clear(); }

        /// <summary>
        /// Scrolls just enough to bring the selection fully into view. For ItemHeight 20, Height
        /// 100, index 10 and yOffset 0: the item sits at 200, which is past 0 + 100 - 20 = 80, so
        /// yOffset becomes -(200 - 100 + 20) = -120 and the item fills rows 80 to 100. It sets
        /// yOffset directly, without ChangeYOffset's clamping or a repaint.
        /// </summary>
        public void EnsureVisible()
        {
            if (this.selectedIndex == -1)
                return;

            int absoluteYOffset = this.selectedIndex * this.ItemHeight;
            bool before = absoluteYOffset < (-this.yOffset);
            bool after = absoluteYOffset > (-this.yOffset) + this.Height - this.ItemHeight;

            if (before)
                this.yOffset = -(this.selectedIndex) * this.ItemHeight;
            if (after)
                this.yOffset = -(this.selectedIndex * this.ItemHeight - this.Height + this.ItemHeight);
        }

        protected void OnSelectedIndexChanged()
        {
            TiFliqListEventArgs e = new TiFliqListEventArgs(this.selectedIndex);
            if (this.SelectedIndexChanged != null)
                this.SelectedIndexChanged(this, e);
        }

        /// <summary>
        /// Zeroing flickSpeed stops a running fling, so touching the list catches it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            this.isClicking = true;
            this.yDownOffset = yOffset;
            this.flickSpeed = 0;
            this.mouseDown = new Point(e.X, e.Y);
            // Stored in screen coordinates because AnimationTick compares it with
            // Control.MousePosition, which is also in screen coordinates.
            this.mousePrevious = this.PointToScreen(new Point(e.X, e.Y));
            this.lastY = e.Y;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A touch screen only moves while pressed; a mouse also moves over the control.
            if (e.Button != MouseButtons.Left) return;


            // For example, with yDownOffset -40, a press at Y 100 and the pointer now at 130, the
            // offset becomes -10 before clamping.
            this.ChangeYOffset(this.yDownOffset + e.Y - this.mouseDown.Y);

            // With ItemHeight 20, moving more than 10 pixels turns the gesture into a drag.
            if (Math.Abs(this.mouseDown.Y - e.Y) > this.ItemHeight / 2)
                this.isClicking = false;

            this.lastY = e.Y;
            this.timer.Enabled = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Client Y of the last press or move; the tap handler maps it to an item.
        /// </summary>
        int lastY = -1;

        /// <summary>
        /// For a tap, the index is (lastY - yOffset) / ItemHeight, for example (50 - (-40)) / 20 =
        /// 4. Indices past the end are ignored, and base.OnClick runs only for taps, so Click
        /// subscribers never see drags. For a drag, half the last sampled velocity is clamped to
        /// ±MaxFlickSpeed, so a velocity of 40 gives 20, which is clamped to 15.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (this.isClicking)
            {
                int value = (lastY - this.yOffset) / this.ItemHeight;
                if (value >= ItemList.Count)
                    return; // Ignore clicks that don't contain an item.
                if (value != this.selectedIndex)
                {
                    this.selectedIndex = value;
                    this.OnSelectedIndexChanged();
                }
                this.Invalidate();
                base.OnClick(e);
            }
            else
                this.flickSpeed = Math.Max(Math.Min(this.flickVelocity / 2, this.MaxFlickSpeed), -this.MaxFlickSpeed);
        }

        /// <summary>
        /// A speed of 15 takes 30 ticks, 1.5 seconds at 50 ms, to reach zero. Math.Sign of 0 is 0,
        /// so a stopped list stays stopped.
        /// </summary>
        private void AnimationTick(object sender, EventArgs e)
        {
            if (++this.tickCount % 2 == 0)
                this.flickSpeed -= Math.Sign(this.flickSpeed);
            this.ChangeYOffset(this.yOffset + this.flickSpeed);

            // The velocity is the pointer's vertical screen movement since the previous tick, so
            // it reflects the last 50 ms of the drag when Click reads it.
            this.flickVelocity = Control.MousePosition.Y - this.mousePrevious.Y;
            this.mousePrevious = new Point(Control.MousePosition.X, Control.MousePosition.Y);

            this.Invalidate();
        }

        /// <summary>
        /// The lowest allowed offset is Height minus the total list height, or 0 when the list
        /// fits. For example, 10 items of 20 pixels in a 100-pixel control give a minimum of -100.
        /// Reaching either limit zeroes flickSpeed so the fling stops at the edge.
        /// </summary>
        private void ChangeYOffset(int value)
        {
            int min = Math.Min(-this.ItemHeight * this.ItemList.Count + this.Height, 0);
            this.yOffset = value;
            if ((this.yOffset < min) || (this.yOffset > 0))
            {
                this.flickSpeed = 0;
                this.yOffset = Math.Max(Math.Min(this.yOffset, 0), min);
            }
        }

        /// <summary>
        /// Order matters: the background and items go first, the glass bands are drawn on top of
        /// them, and only then is the buffer copied to the screen. The ItemHeight and Count guard
        /// keeps PaintItems from dividing by zero.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Buffer == null)
                return;
            this.Buffer.PrepareBuffer();

            this.Buffer.PaintBackground();

            if (this.ItemHeight != 0 && this.ItemList.Count > 0)
            {
                this.PaintItems(this.Buffer.gpxBuffer);
            }
            if (this.GlassHead != null)
            {
                // For a 240-pixel-wide control and a glass image 120 wide and 30 tall, the factor
                // is 2 and the band is drawn 60 pixels tall.
                this.scaleFactor = (float)this.Width / this.GlassHead.Width;
                this.GlassHead.Render(this.Buffer.gpxBuffer, new Rectangle(0, 0, this.Width, (int)(this.scaleFactor * this.GlassHead.Height)));
            }
            if (this.GlassFoot != null)
            {
                this.scaleFactor = (float)this.Width / this.GlassFoot.Width;
                // The foot band is stretched the same way and placed so its bottom edge sits one
                // pixel above the control's bottom.
                this.GlassFoot.Render(this.Buffer.gpxBuffer, new Rectangle(0, this.Height - (int)(this.GlassFoot.Height * this.scaleFactor) - 1, this.Width, (int)(this.GlassFoot.Height * this.scaleFactor)));
            }
            this.Buffer.Paint(e);
        }

        protected void PaintItems(Graphics gpx)
        {
            // The first item drawn is |yOffset| / ItemHeight, and Height / ItemHeight + 2 items
            // cover partially visible rows at both edges. For yOffset -50, ItemHeight 20 and
            // Height 100, items 2 through 8 are drawn, and indices past the end are skipped.
            int itemToDraw = (int)Math.Floor((double)(Math.Abs(this.yOffset) / this.ItemHeight));
            int toDraw = (int)Math.Ceiling((double)(this.Height / this.ItemHeight)) + 2;
            toDraw = toDraw > this.ItemList.Count ? this.ItemList.Count : toDraw;
            for (int i = itemToDraw; i < itemToDraw + toDraw; i++)
            {
                if (i <= this.ItemList.Count - 1)
                {
                    // Each item's bounds are passed as the clip rectangle, which OnPaintItem
                    // treats as the item's area.
                    Rectangle rect = new Rectangle(0, i * this.ItemHeight + this.yOffset, this.Width, this.ItemHeight);
                    PaintEventArgs p = new PaintEventArgs(gpx, rect);
                    this.OnPaintItem(p, this.ItemList[i], this.selectedIndex == i, i);
                }
            }

            // Draw scroll marker.
            if (!this.isClicking && ((this.flickVelocity != 0 || this.flickSpeed != 0) && this.scrollPen.Width > 0))
            {
                // The marker's length is proportional to the visible fraction of the list. For
                // Height 100, a list of 200 pixels and yOffset -50: the length is 50, y is 100 *
                // 150 / 200 = 75, and the line runs from 25 to 75. OnPaint's guard keeps the list
                // height nonzero here.
                int listHeightPixels = this.ItemHeight * this.ItemList.Count;
                int markerHeight = this.Height * this.Height / listHeightPixels;
                int y = this.Height * (listHeightPixels + this.yOffset) / listHeightPixels;
                gpx.DrawLine(this.scrollPen, this.Width - 1, this.Height - y, this.Width - 1, this.Height - y + markerHeight);
            }
            else
                this.timer.Enabled = false;
        }

        /// <summary>
        /// DO NOT CALL. Handles UI mode changes for Glass mode.
        /// </summary>
        public void HanldeModeChange()
        {
            // Applies one step of the current fling and repaints, but only when the timer is not
            // already animating.
            if (this.timer.Enabled)
                return;

            this.ChangeYOffset(this.yOffset + this.flickSpeed);
            this.Invalidate();
        }

        /// <summary>
        /// Left empty; OnPaint fills the whole buffer's background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Override to customize item drawing. By default, the item's rectangle is filled with
        /// HighlightColor when selected, ToString() is drawn vertically centered, and lines are
        /// drawn along the item's top and along top + ItemHeight.
        /// </summary>
        protected virtual void OnPaintItem(PaintEventArgs e, T dataItem, bool selected, int itemIndex)
        {
            if (selected)
            {
                using (Brush backBrush = new SolidBrush(this.HighlightColor))
                {
                    e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
                }
            }
            Brush textBrush = new SolidBrush(this.ForeColor);
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(dataItem.ToString(), this.Font, textBrush, e.ClipRectangle, format);

            Pen stroke = new Pen(this.ForeColor, 1f);
            e.Graphics.DrawLine(stroke, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.X + e.ClipRectangle.Width, e.ClipRectangle.Y);
            e.Graphics.DrawLine(stroke, e.ClipRectangle.X, e.ClipRectangle.Y + this.ItemHeight, e.ClipRectangle.X + e.ClipRectangle.Width, e.ClipRectangle.Y + this.ItemHeight);
            textBrush.Dispose(); stroke.Dispose();
            textBrush = null; stroke = null;
        }

        /// <summary>
        /// The back buffer is released on both paths; the timer and pen are released only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.Buffer != null)
            {
                this.Buffer.Dispose();
            }
            if (disposing)
            {
                this.timer.Dispose();
                this.scrollPen.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Carries the selected index to SelectedIndexChanged handlers.
    /// </summary>
    public class TiFliqListEventArgs : EventArgs
    {
        private int index;
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public TiFliqListEventArgs(int index)
        {
            this.index = index;
        }
    }
}
