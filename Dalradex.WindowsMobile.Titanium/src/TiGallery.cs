/*
 * Shows a horizontal strip of items from a ListAdapter that can be dragged, flicked and tapped,
 * painted through a BackBuffer. The pointer handlers record a MousePath: dragging moves xLeft
 * directly, and a release either selects and centres the tapped item or starts a flick. A 10 ms
 * timer runs AnimationTick over the ActionState: flicking moves xLeft by the vector's speed and
 * slows it, then rubber-banding eases the item nearest the centre into the centre and selects it.
 * PaintItems lays items out left to right from first, stores each rectangle in itemzones and sets
 * last and nearestIndex. GetIndex, Snap and RubberBand read those stored rectangles, so they rely
 * on an earlier paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Dalradex.WindowsMobile.Titanium.Utility;
using Vector=Dalradex.WindowsMobile.Titanium.Utility.Vector;
using MousePath=Dalradex.WindowsMobile.Titanium.Utility.MousePath;
using BackBuffer=Dalradex.WindowsMobile.Titanium.Utility.BackBuffer;
using ActionState=Dalradex.WindowsMobile.Titanium.Utility.ActionState;
using Dalradex.WindowsMobile.Titanium;

namespace Dalradex.WindowsMobile.Titanium
{
    /// <summary>
    /// Represents a Titanium list
    /// </summary>
	public class TiGallery : Control, IListControl
    {
        int focusedIndex=-1;                                    //表示处于mousedown的索引
        int selectedIndex = -1;                             //表示被选中的item的索引
        /// <summary>
        /// xLeft is the x of the left edge of item first; xRight is set while painting to the right
        /// edge of the last painted item; xLeftDown holds xLeft at the press, so a drag is measured
        /// from it.
        /// </summary>
        int xLeft, xRight, xLeftDown;
        /// <summary>
        /// Range of indices painted by the latest PaintItems; GetIndex scans only this range.
        /// </summary>
        int first, last;
        MousePath mousepath = new MousePath();
        Timer timer = new Timer();
        Vector vector;
        ActionState state;
        Rectangle itemRect = new Rectangle();                   //临时变量，用于paintitem
        PaintEventArgs pea;                                     //临时变量，用于paintitem
        /// <summary>
        /// Environment.TickCount at the previous flick step, so each step moves by the time
        /// actually elapsed.
        /// </summary>
        int lasttick;
        ListAdapter adapter;
        Rectangle[] itemzones;                      //显示每个item的矩形画面区域
        //绘制时的缩放比例，通过scalecontrol获取
        SizeF scaleFactor = new SizeF(1, 1);
        /// <summary>
        /// Set by PaintItems to the painted item whose centre is closest to the control's centre;
        /// read by Snap() and RubberBand.
        /// </summary>
        int nearestIndex;
        /// <summary>
        /// Set by Dispose so that timer ticks arriving afterwards return at once.
        /// </summary>
        volatile bool disposing;
        Size size;


        /// <summary>
        /// Offscreen surface: each paint draws into it and then copies it to the screen.
        /// </summary>
        protected BackBuffer Buffer;

        private event EventHandler<TiFliqListEventArgs> SelectedIndexChangedEvent;

        /// <summary>
        /// The accessors are synchronized on the instance, so handlers added or removed from
        /// different threads do not interleave.
        /// </summary>
        public event EventHandler<TiFliqListEventArgs> SelectedIndexChanged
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

        float decellerationRate;
        public float DecellerationRate
        {
            get { return decellerationRate; }
            set { decellerationRate = value; }
        }


        /// <summary>
        /// Setting raises SelectedIndexChanged every time, even when the value is unchanged; the
        /// tap path in OnMouseUp writes the field instead and raises only on a change.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex;}
            set 
            {
                selectedIndex = value;
                if(this.SelectedIndexChangedEvent != null)
                    this.SelectedIndexChangedEvent(this, new TiFliqListEventArgs( value));
            }
        }

        /// <summary>
        /// When true, every paint selects the item nearest the centre, so scrolling raises the
        /// event as items pass the centre; when false the selection changes only on a tap or when
        /// rubber-banding ends.
        /// </summary>
        bool throwAllIndexChanges;

        public bool ThrowAllIndexChanges
        {
            get { return throwAllIndexChanges; }
            set { throwAllIndexChanges = value; }
        }

        public TiGallery()
        {
            // Starts with a seven-item string adapter, so the control has items to show before
            // SetListAdapter is called.
            string[] days={"sun","mon","tue","wed","thu","fri","sat"};
            SetListAdapter(new StringAdapter(days));

            this.DecellerationRate = 0.5F;
            // The timer runs from construction at 10 ms; the first tick in a state other than
            // RubberBanding or Flicking turns it off.
            this.timer.Interval = 10;
            this.timer.Tick += new EventHandler(AnimationTick);
            this.timer.Enabled = true;
            // Created last; OnPaint returns early while Buffer is null.
            Buffer = new BackBuffer(this);
            ThrowAllIndexChanges = false;
        }

        /* Use this function to run list adapter*/
        public void SetListAdapter(ListAdapter adapter)
        {
            this.adapter = adapter;
            // Must run before the first paint: PaintItems and GetIndex read itemzones. The new
            // items are shown from the first.
            itemzones = new Rectangle[adapter.ItemCount];
            first = 0;
            xLeft = 0;
            // Passes the stored scale, so an adapter set after ScaleControl still measures items
            // at the scaled size.
            adapter.ScaleControl(scaleFactor);
        }

        /// <summary>
        /// 窗体缩放，连同decellerationrate一起处理
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The click threshold and the deceleration scale by the vertical factor; a factor of 2
            // doubles both. The factor is kept for later adapters.
            this.mousepath.ClickThreshold = (int)(this.mousepath.ClickThreshold * factor.Height);
            this.DecellerationRate *= factor.Height;
            this.scaleFactor = factor;
            base.ScaleControl(factor, specified);
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

        }

        #region Mouse Handling
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mousepath.Begin();
            // PaintItems moves xLeftDown together with xLeft whenever it shifts first, so this
            // snapshot stays a valid base for the drag.
            xLeftDown = xLeft;
            // The item under the press is painted as focused until the finger moves beyond the
            // click threshold.
            focusedIndex = GetIndex(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A touch screen only moves while pressed; a mouse also moves over the control.
            if (e.Button != MouseButtons.Left) return;
            mousepath.Push();
            // The strip follows the finger: pressing at x=100 and moving to x=60 with xLeftDown 0
            // gives xLeft = 0 - (100 - 60) = -40.
            xLeft = xLeftDown - (mousepath.First.X - mousepath.Last.X);
            state = ActionState.Dragging;

            if (!mousepath.IsClick)
                focusedIndex = -1;


            Invalidate();


        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Updates the selection from the tapped position and centres the tapped item, or the
            // nearest item when the tap is beside the items.
            if (mousepath.IsClick)
            {
                state = ActionState.Stopped;
                int index = GetIndex(e.X);
                if (index != selectedIndex)
                {
                    this.selectedIndex = index;
                    OnSelectedIndexChanged();
                }
                state = ActionState.Stopped;
                // Snap(index) centres the tapped item at once; a tap beside the items centres
                // nearestIndex from the last paint.
                if (index >= 0)
                    Snap(index);
                else
                    Snap();
                // Raises Click from here; the class's own OnClick is empty, so clicks are raised
                // only for taps.
                base.OnClick(e);
               
            }
            else
            {
                // A release that moved too far for a click becomes a flick with the speed taken
                // from the recorded path.
                vector = mousepath.GetVector();
                state = ActionState.Flicking;

            }
            // Restarting the timer runs the flick, or after a tap gives one repaint before the
            // timer turns itself off; lasttick is reset so the first flick step counts from the
            // release.
            timer.Enabled = true;
            lasttick = Environment.TickCount;


        }

        /// <summary>
        /// Shifts xLeft so the item's centre meets the control's centre: with Width 240, an item at
        /// Left 150 and Width 60 has centre 180, so distance is 120 - 180 = -60 and the strip moves
        /// 60 pixels left.
        /// </summary>
        private void Snap(int index)
        {
            int hwidth = this.itemzones[index].Width / 2;
            int center = itemzones[index].Left + hwidth;
            int distance = (this.Width / 2) - center;
            this.xLeft += distance;
            Invalidate();

        }





        #endregion

        #region Layout

        /// <summary>
        /// Tests only the painted items, from first to last, with strict bounds, so a tap exactly
        /// on an edge returns -1.
        /// </summary>
        public int GetIndex(int mouseX)
        {
            for (int i = first; i <= last; i++)
            {
                if (mouseX > itemzones[i].Left && mouseX < itemzones[i].Right)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Fills zones 0 to index with the estimated rectangle so PaintItems has widths to step
        /// over, then picks first and xLeft that centre item index. With Width 240 and estimated
        /// width 60: left starts at 90; index 5 gives 4 with left 30, then 3 with left -30, so item
        /// 5 spans 90 to 150, centred on 120. index must be below the adapter's item count.
        /// </summary>
        public void EnsureVisible(int index, Rectangle estimated)
        {
            int i = 0;
            for (i = 0; i <= index; i++)
            {
                this.itemzones[i] = estimated;
               
            }
            int cur = this.Width / 2;
            int left = cur - (estimated.Width / 2);
            while (left > 0 && index > 0)
            {
                index--;
                left -= estimated.Width;
            }
            this.first = index;
            this.xLeft = left;



        }

        /// <summary>
        /// Sets the scroll position directly; zones before first take oldrect, whose width
        /// PaintItems subtracts when it steps back towards item 0.
        /// </summary>
        public void SetFirstIndex(int index,int offset,Rectangle oldrect)
        {
            first = index;
            xLeft = offset;
            for (int i = 0; i < first; i++)
            {
                this.itemzones[i] = oldrect;
            }

            
        }

        /// <summary>
        /// Raises the event with the current value without changing it.
        /// </summary>
        protected void OnSelectedIndexChanged()
        {
            TiFliqListEventArgs e = new TiFliqListEventArgs( this.SelectedIndex);
            if (this.SelectedIndexChangedEvent != null)
                this.SelectedIndexChangedEvent(this, e);
        }

        /// <summary>
        /// 无index，tamp，回弹直居中
        /// </summary>
        private void Snap()
        {
            
            int hwidth = this.itemzones[nearestIndex].Width / 2;
            int center = this.itemzones[nearestIndex].Left + hwidth;
            int distance = (this.Width / 2) - center;
            // Unlike Snap(int), this does not invalidate; the caller restarts the timer, whose
            // tick repaints.
            this.xLeft += distance;
        }
        /// <summary>
        /// Closes a quarter of the gap, and at least a pixel, each tick. Motion ends once the
        /// centre is exact.
        /// </summary>
        public bool RubberBand()
        {
            bool anymotion = false;
            int hwidth = this.itemzones[nearestIndex].Width / 2;
            int center = this.itemzones[nearestIndex].Left + hwidth;
            int distance = (this.Width / 2) - center;
            // Integer division rounds toward zero, so a gap of 40 moves 10 + 1 = 11, a gap of -3
            // moves -1, and a gap of 0 moves nothing.
            this.xLeft += distance / 4 + Math.Sign(distance);
            if (center != this.Width / 2)
                anymotion = true;
            return anymotion;

        }
        private void AnimationTick(object sender, EventArgs e)
        {
            // Ticks can still arrive while the control is being disposed.
            if (disposing) return;
            switch (state)
            {
                case ActionState.RubberBanding:
                    // When the centring finishes, the nearest item becomes selected through the
                    // property, which raises the event.
                    if (!RubberBand())
                    {
                        state = ActionState.Stopped;
                        if (nearestIndex != selectedIndex)
                            SelectedIndex = nearestIndex;
                    }
                    break;
                case ActionState.Flicking:
                    // Milliseconds since the previous step; the vector turns this into a distance.
                    int delta = (Environment.TickCount - lasttick);
                    lasttick = Environment.TickCount;
                    this.xLeft += (int)vector.CalculateXSpeed(delta);
                    // The speed moves half a unit toward zero each tick; Math.Sign of 0 is 0, so a
                    // stopped vector stays stopped.
                    vector.XSpeed += .5F * -Math.Sign(vector.XSpeed);
                    // The flick ends when it is slow, or when the strip has left the view (xLeft
                    // past the right edge, or xRight from the last paint below 0); rubber-banding
                    // then brings the nearest item back to the centre.
                    if (Math.Abs(vector.XSpeed) < 5 ||(xLeft>Width) || xRight < 0)
                        state = ActionState.RubberBanding;
                    break;
                default:
                    timer.Enabled = false;
                    break;
            }
            // Repaints on every tick, including the one that turns the timer off.
            Invalidate();
        }
        #endregion

        #region Rendering

        /// <summary>
        /// Left empty so the framework's own click calls raise nothing; OnMouseUp raises Click only
        /// for taps.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            if (Buffer == null)
                return;

            // Order matters: size the buffer, fill the background, draw the items, then copy to
            // the screen.
            Buffer.PrepareBuffer();
            Buffer.PaintBackground();
            if (adapter != null && adapter.ItemCount > 0)
            PaintItems(Buffer.gpxBuffer);
 

          Buffer.Paint(e);
          
        }



        //一次性绘制多层item并获得item坐标
        private void PaintItems(Graphics gpx)
        {
            // Moves first right while its item lies wholly left of the control, adding its width
            // to xLeft and xLeftDown so the visible position and any drag in progress stay
            // aligned. The widths come from the previous paint or from estimates.
            while (itemzones[first].Right < 0 && first < adapter.ItemCount - 1)
            {
                this.xLeft += itemzones[first].Width;
                this.xLeftDown += itemzones[first].Width;
                ++first;

            }
            // Moves first left while a gap shows on the left, taking each earlier item's width off
            // the offsets.
            while (xLeft > 0 && first > 0)
            {
                --first;
                this.xLeft -= itemzones[first].Width;
                this.xLeftDown -= itemzones[first].Width;
            }

            adapter.BeginPaintItems(new PaintEventArgs(gpx, this.Bounds), first);
            int index = first;
            xRight = xLeft;
            // Lays items out from xLeft until the right edge passes Width or the items run out;
            // the selected item is measured with its selected flag, so it may have a different
            // size.
            while (xRight < Width && index < itemzones.Length)
            {
                // Every item starts at y = 0; its width and height come from the adapter.
                this.size = adapter.Measure(index == this.selectedIndex, index, this.Bounds);
                itemRect.Y = 0;
                itemRect.Width = size.Width;
                itemRect.X = xRight;
                itemRect.Height = size.Height;

                pea = new PaintEventArgs(gpx, itemRect);
                
                
                // Stored before painting so GetIndex, Snap and RubberBand see this paint's layout.
                itemzones[index] = itemRect;
                adapter.PaintItem(pea, selectedIndex == index, focusedIndex == index, index);
                xRight += itemzones[index].Width;
                ++index;
            }
            last = index - 1;

            // Finds the item whose centre is nearest the control centre. The running minimum
            // stores a signed value, so once an item right of centre is found no later item
            // replaces it; the items lie left to right, so those later ones are further away.
            int nMinCenterDiff = Width;
            for (index = first; index <= last; index++)
            {
                int nCenterDiff = Math.Abs((Width / 2) - (itemzones[index].Left + (itemzones[index].Width / 2)));
                if (nMinCenterDiff > nCenterDiff)
                {
                    nMinCenterDiff = (Width / 2) - (itemzones[index].Left + (itemzones[index].Width / 2));
                    nearestIndex = index;
                }
            }


            // Assigning through the property raises SelectedIndexChanged on each paint that moves
            // the centre onto another item.
            if (selectedIndex != nearestIndex && this.ThrowAllIndexChanges)
                SelectedIndex = nearestIndex;

            adapter.EndPaintItems(new PaintEventArgs(gpx, this.Bounds), last);
            


        }



        protected virtual void OnPaintItem(PaintEventArgs e, bool selected, bool focused, int itemIndex)
        {
            adapter.PaintItem(e, selected, focused, itemIndex);
        }
        /// <summary>
        /// Left empty so the control is not erased before OnPaint; the back buffer covers the whole
        /// area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
        protected override void Dispose(bool disposing)
        {
            // The flag is set first, so timer ticks that arrive during disposal return early; the
            // timer itself is released only when disposing is true.
            this.disposing = true;
            if (Buffer != null)
                Buffer.Dispose();
            if (disposing)
                timer.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }

    /// <summary>
    /// Carries an item index; TiList raises its SelectedIndexChanged event with it.
    /// </summary>
    public class ListEventArgs : EventArgs
    {
        int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public ListEventArgs(int index)
        {
            this.index = index;
        }
    }
}
