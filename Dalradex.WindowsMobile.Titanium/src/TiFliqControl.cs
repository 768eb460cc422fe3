/*
 * A panel the user drags with a finger or the mouse, which glides on release and then springs back
 * toward its parent's edges. Press, move and release handlers, also attached to the child controls
 * on the first press, move Top and Left by the pointer's offset from the press point while a
 * MousePath records the drag. Release takes a Vector from that path and starts a 10 ms timer whose
 * ticks run Flicking, then RubberBanding, then Stopped, at which point the timer turns off. The
 * glide moves only Top.
 */
using System;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Titanium.Utility;
using System.Drawing;


namespace Dalradex.WindowsMobile.Titanium
{
    public class TiFliqControl : UserControl
    {
        /// <summary>
        /// Begin is called at each press, Push at each move with the left button held, and
        /// GetVector at release.
        /// </summary>
        MousePath mousepath = new MousePath();

        private const int tickInterval = 10;

        /// <summary>
        /// Set once the first press has hooked the child controls, so their handlers are added only
        /// once; only direct children present at that first press are hooked.
        /// </summary>
        bool initFinished = false;

        public TiFliqControl()
        {
            timer = new Timer();
            TravelHorizontal = true;
            TravelVertical = true;
            
            timer.Interval = tickInterval;
            timer.Tick += new EventHandler(this.timer_Tick);

            this.MouseDown += new MouseEventHandler(this.Control_MouseDown);
            this.MouseUp += new MouseEventHandler(this.Control_MouseUp);
            this.MouseMove += new MouseEventHandler(this.Control_MouseMove);
        }

        /// <summary>
        /// Screen position of the press and the panel's Top and Left at that moment; a move sets
        /// the position to the start minus the pointer's travel, e.g. pressed at Y 200 with Top 0,
        /// a pointer at Y 150 gives Top -50.
        /// </summary>
        Point mouseDown;
        Point thisDown;

        Timer timer;

        private void Control_MouseDown(object sender, MouseEventArgs e) {

            if (!initFinished)
            {
                foreach (Control c in Controls)
                {
                    c.MouseDown +=new MouseEventHandler(this.Control_MouseDown);
                    c.MouseMove +=new MouseEventHandler(this.Control_MouseMove);
                    c.MouseUp +=new MouseEventHandler(this.Control_MouseUp);
                }

                initFinished = true;
            }

            // A press stops a glide or a spring back, so the panel follows only the finger.
            timer.Enabled = false;
            mousepath.Begin();
            // MousePosition is in screen coordinates, so the offset stays right while the panel
            // moves under the pointer.
            mouseDown = MousePosition;
            thisDown = new Point(this.Left, this.Top);
        }

        private void Control_MouseMove(object sender, MouseEventArgs e) {
            // A touch screen only moves while pressed; a mouse also moves over the control.
            if (e.Button != MouseButtons.Left) return;
            mousepath.Push();

            if (TravelVertical) { Top = thisDown.Y - (mouseDown.Y - MousePosition.Y); }
            if (TravelHorizontal) { Left = thisDown.X - (mouseDown.X - MousePosition.X); }
        }

        /// <summary>
        /// Tick count of the previous glide step, so each step scales with the real elapsed
        /// milliseconds rather than the nominal interval.
        /// </summary>
        int lasttick;

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            thisDown = new Point(this.Left, this.Top);

            vector = mousepath.GetVector();
            state = ActionState.Flicking;
            timer.Enabled = true;
            
            // Starts the elapsed-time clock so the first tick's step is measured from the release.
            lasttick = Environment.TickCount;
        }

        ActionState state;
        Vector vector;

        private void timer_Tick(object sender, System.EventArgs e)
        {
            switch (state)
            {
                case ActionState.RubberBanding:
                    if (!this.RubberBand()) { state = ActionState.Stopped; }
                    break;
                case ActionState.Flicking:
                    int ticksago = Environment.TickCount - lasttick;
                    lasttick = Environment.TickCount;

                    Top += (int)vector.CalculateYSpeed(ticksago);
                    // Friction of 0.2 per tick toward zero; a speed of 3 drops below 1 after about
                    // eleven ticks, and a speed of 0 stays 0 because Math.Sign gives 0.
                    vector.YSpeed += 0.2f * -Math.Sign(vector.YSpeed);

                    if (Math.Abs(vector.YSpeed) < 1) { state = ActionState.RubberBanding; }

                    break;
                // Stopped and Dragging turn the timer off; the panel is still invalidated on this
                // last tick.
                default:
                    timer.Enabled = false;
                    break;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Returns whether either axis moved; each call closes a third of the gap plus one pixel,
        /// so Top 30 goes 19, 12, 7, 4, 2, 1, 0 and never overshoots. It reads Parent, so the panel
        /// must be in a container when a glide ends.
        /// </summary>
        private bool RubberBand()
        {
            bool ret = false;

            // A panel smaller than the parent cannot satisfy both edges, so it is pulled back only
            // while scrolled, and it stops at the top or left edge.
            if (Top > 0) {
                Top -= (Top / 3) + 1;
                ret = true;
            } else if (Bottom < Parent.Height && Top < 0) {
                Top += ((Parent.Height - Bottom) / 3) + 1;
                ret = true;
            }

            if (Left > 0) {
                Left -= (Left / 3) + 1;
                ret = true;
            } else if (Right < Parent.Width && Left < 0) {
                Left +=((Parent.Width - Right) / 3) + 1;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Stops the timer, so that no tick moves a panel that has left its parent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both default to true in the constructor and gate only dragging.
        /// </summary>
        bool travelVert;
        public bool TravelVertical { get { return travelVert; } set { travelVert = value; } }

        bool travelHor;
        public bool TravelHorizontal { get { return travelHor; } set { travelHor = value; } }
    }
}
