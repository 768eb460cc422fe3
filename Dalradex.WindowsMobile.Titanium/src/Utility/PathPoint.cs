/*
 * One sample of a pointer path: screen X and Y plus a millisecond tick count, either passed in or
 * taken from the current mouse position and Environment.TickCount.
 */
using System;
using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    public class PathPoint
    {
        private int x;
        public int X { get { return x; } set { x = value; } } 

        private int y;
        public int Y { get { return y; } set { y = value; } }

        private long ticks;
        public long Ticks { get { return ticks; } set { ticks = value; } }

        public PathPoint()
        {
            X = Control.MousePosition.X;
            Y = Control.MousePosition.Y;
            // TickCount is an int of milliseconds, widened to long here with its sign kept.
            Ticks = Environment.TickCount;
        }

        public PathPoint(int x, int y, long ticks)
        {
            X = x;
            Y = y;
            Ticks = ticks;
        }

        public override string ToString()
        {
            // E.g. "x=10, y=20, t=5000".
            return String.Format("x={0}, y={1}, t={2}", X, Y, Ticks);
        }
    }
}
