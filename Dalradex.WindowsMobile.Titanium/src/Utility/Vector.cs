/*
 * Holds the change in X, Y and ticks between two path points, and scales those changes linearly to
 * any other tick span.
 */
namespace Dalradex.WindowsMobile.Titanium.Utility
{
    public class Vector
    {
        private PathPoint timePoint1;
        private PathPoint timePoint2;
        private float xSpeed;
        private float ySpeed;
        private long ticks;

        public PathPoint TimePoint1
        {
            get { return timePoint1; }
            set { timePoint1 = value; }
        }
        public PathPoint TimePoint2
        {
            get { return timePoint2; }
            set { timePoint2 = value; }
        }
        public float XSpeed
        {
            get { return xSpeed; }
            set { xSpeed = value; }
        }
        public float YSpeed
        {
            get { return ySpeed; }
            set { ySpeed = value; }
        }
        public long Ticks
        {
            get { return ticks; }
            set { ticks = value; }
        }

        /// <summary>
        /// Stores raw differences, not rates: from (0,0) at tick 100 to (20,40) at tick 110 gives
        /// XSpeed 20, YSpeed 40 and Ticks 10. Setting the point properties later does not recompute
        /// these values.
        /// </summary>
        public Vector(PathPoint tp1, PathPoint tp2)
        {
            TimePoint1 = tp1;
            TimePoint2 = tp2;
            XSpeed = tp2.X - tp1.X;
            YSpeed = tp2.Y - tp1.Y;
            Ticks = tp2.Ticks - tp1.Ticks;
        }
        public float CalculateYSpeed(long ticks)
        {
            // Scales the stored Y change to the given span: e.g. YSpeed 30 over Ticks 10, asked
            // for 5 ticks, gives 15. A vector of zero Ticks has no speed.
            return Ticks == 0 ? 0 : (YSpeed * ticks) / Ticks;
        }
        /// <summary>
        /// Uses the same linear scaling as the Y version, but with an int span: XSpeed 20 over
        /// Ticks 10, asked for 3 ticks, gives 6.
        /// </summary>
        public float CalculateXSpeed(int ticks)
        {
            return Ticks == 0 ? 0 : (XSpeed * ticks) / Ticks;
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}",TimePoint1,TimePoint2);
        }
    }
}
