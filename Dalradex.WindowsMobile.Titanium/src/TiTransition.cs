/*
 * Animates a rectangle of a form from its current look to a supplied Image. Animate snapshots the
 * form under the Left, Top, Width and Height rectangle, lays a private AnimationBox over it, and a
 * 10 ms timer repaints the box and advances its Frame. The box's OnPaint composes the old and new
 * images into a back buffer by slide or cross-fade, then copies that to the screen. When Frame
 * reaches AnimationSteps, EndSlide stops the timer and removes and disposes the box. Image, the
 * rectangle and a non-zero AnimationSteps must be set before Animate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Dalradex.WindowsMobile.Titanium.Utility;


namespace Dalradex.WindowsMobile.Titanium
{
    public class TiTransition : Component
    {
        private Image image;
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        private int top;
        public int Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        private int left;
        public int Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        private int width;
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        private int height;
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Number of frames; OnPaint divides by it, so zero throws there.
        /// </summary>
        private int animationSteps;
        public int AnimationSteps
        {
            get { return this.animationSteps; }
            set { this.animationSteps = value; }
        }

        private float speedValue;
        private float speed
        {
            get { return this.speedValue; }
            set { this.speedValue = value; }
        }

        private Form parentForm;
        private Form Parent
        {
            get { return this.parentForm; }
            set { this.parentForm = value; }
        }


        /// <summary>
        /// Image is disposed with this component, so a caller hands it over on assignment; each
        /// release is guarded so one failure does not skip the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try { if (this.Image != null) { this.Image.Dispose(); } }
            catch { }

            try { if (this.box != null) { this.box.Dispose(); } }
            catch { }

            try { if (this.timer != null) { this.timer.Dispose(); } }
            catch { }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        System.Windows.Forms.Timer timer = new Timer();
        AnimationBox box;
        private IContainer components;

        public TiTransition() 
        {
            this.InitializeComponent();
            timer.Interval = 10;
            timer.Tick += new EventHandler(this.timer_Tick);
        }

        public TiTransition(System.ComponentModel.IContainer container) 
        {
            // Registering with the container lets it dispose this component with the form.
            container.Add(this);
            
            this.InitializeComponent();
            timer.Interval = 10;
            timer.Tick += new EventHandler(this.timer_Tick);
        }

        /// <summary>
        /// Enabling the timer before the box exists is harmless: a Forms timer ticks on the UI
        /// thread, so no tick runs before this method returns.
        /// </summary>
        public void Animate(Form parent, TiTransitionStyle style)
        {
            this.Parent = parent;
            timer.Enabled = true;

            // A call during a running animation replaces the box and its snapshot.
            if (box != null) { box.Dispose(); }

            box = new AnimationBox(Left, Top, Width, Height);
            this.Parent.Controls.Add(box);

            box.BringToFront();

            // The snapshot is copied into a new Bitmap that the box owns and disposes.
            box.OldImage = new Bitmap(ScreenShot.Snap(parent.Handle, box.Bounds));
            // Shared with this component, not copied; the box does not dispose it.
            box.NewImage = this.Image;
            box.Frame = 0;
            box.Style = style;
            box.AnimationSteps = AnimationSteps;
        }

        private void EndSlide() {

            timer.Enabled = false;
            this.Parent.Controls.Remove(box);
            box.Dispose();
        }


        /// <summary>
        /// Frames count up from 0, so the box is removed on the tick where Frame equals
        /// AnimationSteps; the increment after that only touches a field of the disposed box.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            box.Invalidate();

            if (box.Frame == this.AnimationSteps) { EndSlide(); }

            box.Frame++;
        }


        /// <summary>
        /// Holds the old snapshot and a back buffer of its own size; the transition fills its
        /// public fields after construction and before the first tick.
        /// </summary>
        private class AnimationBox : Control, IDisposable
        {
            public AnimationBox(int left, int top, int width, int height)
            {

                this.Top = top;
                this.Width = width;
                this.Height = height;
                this.Left = left;

                // Each frame is composed here and copied to the screen in one blit, so no
                // half-drawn frame is shown.
                backbuffer = new Bitmap(width, height);
                gpxBuffer = Graphics.FromImage(this.backbuffer);
            }
            
            Image backbuffer;
            Graphics gpxBuffer;

            public int Frame;
            public int AnimationSteps;

            public Image OldImage;
            public Image NewImage;

            public TiTransitionStyle Style;

            protected override void OnPaint(PaintEventArgs e)
            {
                switch (Style)
                {
                    case TiTransitionStyle.CrossFade:
                        {
                            // Integer division comes first: with 10 steps each frame adds 25, so
                            // the last frame reaches 250, not 256.
                            int alpha = (256 / this.AnimationSteps) * this.Frame;

                            Blitter.Blit(OldImage, gpxBuffer, 0, 0, 0, 0, this.Width, this.Height);
                            Blender.Blend(NewImage, gpxBuffer, 0, 0, alpha);
                            break;
                        }
                    case TiTransitionStyle.SlideLeft:
                        {
                            // The two blits' widths, Width − offset and offset, add up to Width;
                            // with Width 240 and 7 steps the offset grows by 34, so the last frame
                            // still takes 2 columns from OldImage.
                            int offset = (Width / AnimationSteps) * Frame;

                            Blitter.Blit(OldImage, gpxBuffer, offset, 0, 0, 0, this.Width - offset, this.Height);
                            Blitter.Blit(NewImage, gpxBuffer, 0, 0, this.Width - offset, 0, offset, this.Height);
                            break;
                        }
                    case TiTransitionStyle.SlideRight:
                        {
                            int offset = (Width / AnimationSteps) * Frame;

                            Blitter.Blit(OldImage, gpxBuffer, 0, 0, offset, 0, this.Width - offset, this.Height);
                            Blitter.Blit(NewImage, gpxBuffer, this.Width - offset, 0, 0, 0, offset, this.Height);
                            break;
                        }
                }

                

                Blitter.Blit(backbuffer, e.Graphics, 0, 0, 0, 0, this.Width, this.Height);
            }

            protected override void OnPaintBackground(PaintEventArgs e) { /* leave this function empty so that the .Net framework doesn't paint over what we just did above. */}

            #region IDisposable Members

            /// <summary>
            /// Runs on every Dispose of the box. NewImage is the owning transition's Image, which
            /// the transition disposes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try { OldImage.Dispose(); } catch { }
                try { gpxBuffer.Dispose(); } catch { }
                try { backbuffer.Dispose(); } catch { }
                base.Dispose(disposing);
            }

            #endregion
        }
    }
    

    /// <summary>
    /// Any value outside these three leaves the back buffer as the previous frame.
    /// </summary>
    public enum TiTransitionStyle {
        SlideLeft = 0,
        SlideRight = 1,
        CrossFade = 2
    }
}
