/*
 * Records pointer samples for gesture detection. It keeps at most the three most recent samples in
 * a queue, plus the last one dropped from it. IsClick turns false once any sample lies more than
 * ClickThreshold pixels from the first point, and GetVector spans from the dropped sample to the
 * head of the queue. Begin must run before Push, because it creates the first point that distances
 * are measured from.
 */
using System;
using System.Collections.Generic;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// Processes mouse move events and generates information about the mouse cursors
    /// location and direction. Useful for implementing flick gestures.
    /// </summary>
    public class MousePath
    {
        private Queue<PathPoint> queue = new Queue<PathPoint>(3);
        public int ClickThreshold = 15;

        private bool isClick;
        public bool IsClick
        {
            get { return isClick; }
            set { isClick = value; }
        }

        private PathPoint oldest;
        private PathPoint first;
        private double distance;

        public PathPoint First { get {return this.first;} }
        /// <summary>
        /// Returns the queue head, which is the earliest of the retained samples.
        /// </summary>
        public PathPoint Last { get { return this.queue.Peek(); } }

        public void Begin()
        {
            this.IsClick = true;
            this.oldest = new PathPoint();
            this.first = new PathPoint();
            this.queue.Clear();
            this.Push(oldest);
        }

        public void Push()
        {
            this.Push(new PathPoint());
        }

        public void Push(PathPoint timepoint)
        {
            // Once three samples are queued, the one dequeued becomes the start point for
            // GetVector.
            if (this.queue.Count == 3)
                this.oldest = this.queue.Dequeue();
            // The distance is measured from first, so with first at (0,0) a sample at (9,12) is
            // exactly 15 away and still counts as a click.
            this.distance = Math.Sqrt(Math.Pow(this.first.X - timepoint.X, 2) + Math.Pow(this.first.Y - timepoint.Y, 2));
            if (this.IsClick && this.distance > ClickThreshold)
            {
                this.IsClick = false;
            }
            this.queue.Enqueue(timepoint);
        }
        
        public Vector GetVector()
        {
            return new Vector(this.oldest, this.queue.Peek());
        }
    }
}
