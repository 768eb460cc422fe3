/*
 * Checks Slider and SliderX through their behaviour: keyboard stepping, dragging, the clamping of
 * range and value, the events raised, and the colours painted at chosen pixels. Each test hosts a
 * control on a form with the shared helpers, drives it with keys, drags or property sets, then
 * compares values, event logs or pixels. The pixel checks rest on both controls painting their
 * ball in exactly the Ball colour.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Controls;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// The ball is found by exact ARGB match, so any change to its colour breaks the pixel
        /// searches below.
        /// </summary>
        static readonly Color Ball = Color.FromArgb(40, 90, 200);

        [Fact]
        public void SliderStepsWithArrowAndPageKeys()
        {
            Slider slider = new Slider { Maximum = 10, SmallChange = 1, LargeChange = 5 };
            using (Form form = Host(slider))
            {
                form.Controls.Add(new Button { Top = 50 }); // where the form would move the focus
                List<double> changes = new List<double>();
                slider.ValueChanged += (s, v) => changes.Add(v);
                Cursor.Position = slider.PointToScreen(new Point(5, 5)); // keys go to the window under it
                slider.Focus();
                PressKeys("Right", "Prior", "Prior", "Left", "Next", "Down", "Up");
                RunUntil(() => changes.Count == 7, form);
                // Traced from 0: Right gives 1, and each Prior adds 5, giving 6 and then 11 capped
                // to 10. Left gives 9, Next takes 5 away to give 4, Down gives 3 and Up gives 4.
                Assert.Equal(new double[] { 1, 6, 10, 9, 4, 3, 4 }, changes);
                Assert.Equal(4, slider.Value);
            }
        }

        [Fact]
        public void SliderFollowsADragWithinItsRange()
        {
            Slider slider = new Slider { Width = 123, Maximum = 10 };
            Slider vertical = new Slider { Orientation = Orientation.Vertical, Location = new Point(200, 20) };
            using (Form form = Host(slider))
            {
                form.Controls.Add(vertical);
                int scrolls = 0;
                slider.Scroll += (s, e) => scrolls++;
                Drag(slider, Line(20, 5, slider.Width / 2, 5, 4));
                // A drag to x 61, half of 123 pixels, gives 5 of 10. The drag runs over several
                // steps, yet a single Scroll is expected.
                Assert.Equal(5, slider.Value);
                Assert.Equal(1, scrolls);
                // Dragging far past either end clamps the value to Maximum, then to the default
                // Minimum of 0.
                Drag(slider, new Point(60, 5), new Point(500, 5));
                Assert.Equal(10, slider.Value);
                Drag(slider, new Point(60, 5), new Point(-20, 5));
                Assert.Equal(0, slider.Value);

                // Dragged to its middle, the tracker's centre follows the finger.
                Drag(vertical, Line(5, vertical.Height - 5, 5, vertical.Height / 2, 6));
                // The vertical slider keeps the default range of 0 to 100, so its middle is about
                // 50. The allowed range absorbs pixel rounding.
                Assert.InRange(vertical.Value, 49, 52);

                // Dragged up past its top, the value passes no row above its Maximum.
                List<double> values = new List<double>();
                vertical.ValueChanged += (s, v) => values.Add(v);
                Drag(vertical, Line(5, 100, 5, -20, 12));
                // Taking the largest reported value, not only the final one, shows that no value
                // above 100 was raised at any point of the drag.
                Assert.Equal(100, values.Max());
                Assert.Equal(100, vertical.Value);
            }
        }

        [Fact]
        public void SliderPaintsItsTrackAndBall()
        {
            Slider slider = new Slider { Width = 200, Value = 0 };
            using (Host(slider))
            {
                // At Value 0 the first Ball pixel must exist, and its column is kept for
                // comparison with Value 100.
                Assert.Equal(Ball.ToArgb(), FindBallColumn(slider, out int left).ToArgb());
                slider.Value = 100;
                FindBallColumn(slider, out int right);
                // On a 200-wide slider, moving from 0 to 100 must shift the ball more than 100
                // pixels right.
                Assert.True(right > left + 100);
                // With the ball at the far right, column 30 at the tracker's mid-height must show
                // bare track in light gray.
                using (Bitmap bitmap = Paint(slider))
                    Assert.Equal(Color.LightGray.ToArgb(), bitmap.GetPixel(30, slider._trackerRect.Top + slider.TrackerSize.Height / 2).ToArgb());
            }
        }

        /// <summary>
        /// Scans column by column, top to bottom within each, and returns the first pixel that
        /// matches Ball. If none does, it returns Color.Empty with column left at the bitmap's
        /// width.
        /// </summary>
        static Color FindBallColumn(Slider slider, out int column)
        {
            using (Bitmap bitmap = Paint(slider))
                for (column = 0; column < bitmap.Width; column++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(column, y).ToArgb() == Ball.ToArgb())
                            return bitmap.GetPixel(column, y);
            return Color.Empty;
        }

        [Fact]
        public void SliderRangeRules()
        {
            Slider slider = new Slider();
            using (Host(slider))
            {
                slider.Value = 150;
                Assert.Equal(100, slider.Value);
                slider.Value = -5;
                Assert.Equal(0, slider.Value);

                slider.Minimum = 120; // pushes Maximum and Value up
                Assert.Equal(new[] { 120, 120, 120 }, new[] { slider.Minimum, slider.Maximum, slider.Value });
                slider.Maximum = 50; // pulls Minimum and Value down
                Assert.Equal(new[] { 50, 50, 50 }, new[] { slider.Minimum, slider.Maximum, slider.Value });

                slider.SetRange(10, 20);
                // The value, 50 before this call, is pulled down to the new Maximum of 20.
                Assert.Equal(new[] { 10, 20, 20 }, new[] { slider.Minimum, slider.Maximum, slider.Value });
                slider.SetRange(30, 25);
                // With reversed bounds, all three end at 25, the second argument.
                Assert.Equal(new[] { 25, 25, 25 }, new[] { slider.Minimum, slider.Maximum, slider.Value });

                slider.SetRange(0, 10);
                int changes = 0;
                slider.ValueChanged += (s, v) => changes++;
                slider.Increment(7);
                slider.Increment(7);
                Assert.Equal(10, slider.Value);
                slider.Decrement(4);
                slider.Decrement(20);
                slider.Decrement(1);
                Assert.Equal(0, slider.Value);
                // Five calls give five changes, though Decrement(1) at 0 leaves the value where it
                // is. So ValueChanged is expected on every Increment and Decrement call, whether
                // or not the value moved.
                Assert.Equal(5, changes);

                slider.Value = 8;
                slider.ResetAppearance();
                // ResetAppearance is expected to put Value back to 0, here also the Minimum.
                Assert.Equal(0, slider.Value);
            }
        }

        [Fact]
        public void SliderXFollowsADragAndSlidesOnRelease()
        {
            SliderX slider = new SliderX { Width = 200, Height = 30, Max = 10 };
            using (Host(slider))
            {
                // The image's left edge can move over Width minus the image width. That span maps
                // onto 0 to Max.
                double travel = slider.Width - slider.SliderImage.Width;
                List<double> moves = new List<double>(), slides = new List<double>();
                slider.PositionChanged += (s, e) =>
                {
                    moves.Add(e.Position);
                    if (moves.Count == 1)
                    {
                        slider.Position = 1; // ignored while dragging
                        Assert.Equal(e.Position, slider.Position);
                    }
                };
                slider.Slide += (s, e) => slides.Add(e.Position);

                Drag(slider, new Point(0, 15), new Point(100, 15), new Point(500, 15), new Point(-50, 15));
                // The finger at x 100 centres the image there, so its left edge is 100 minus half
                // its width, scaled over the travel. With a 20-wide image, the travel is 180 and
                // the position is 90 * 10 / 180 = 5.
                Assert.Equal((100 - slider.SliderImage.Width / 2) * 10 / travel, moves[0], 6);
                // Past the right end the position clamps to Max 10, and past the left end to 0.
                Assert.Equal(new double[] { 10, 0 }, moves.Skip(1).Distinct());
                // Slide is expected once, on release, carrying the final position.
                Assert.Equal(new double[] { 0 }, slides);

                int count = moves.Count;
                slider.Position = 2.5;
                // Position 2.5 of 10 becomes a whole-pixel offset, (int)(travel * 0.25), and is
                // read back from it. With a travel of 180 that is 45 pixels, giving exactly 2.5.
                // With 181 it is still 45, giving about 2.486.
                Assert.Equal((int)(travel * 0.25) * 10 / travel, slider.Position, 6);
                // A Position set from code raises PositionChanged exactly once.
                Assert.Equal(count + 1, moves.Count);

                using (Bitmap bitmap = Paint(slider))
                {
                    // At mid-height, 5 pixels from the right edge, right of the ball, the test
                    // expects blue. The ball's colour is expected 3 pixels into the image, at the
                    // truncated offset.
                    Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(slider.Width - 5, 15).ToArgb());
                    Assert.Equal(Ball.ToArgb(), bitmap.GetPixel((int)(travel * 0.25) + 3, 15).ToArgb());
                }
            }
        }

        [Fact]
        public void SliderXPositionRules()
        {
            SliderX slider = new SliderX { Width = 100, Min = 5, Max = 5 };
            slider.Position = 3;
            Assert.Equal(0, slider.Position); // an empty range has no position
            slider.Max = 10; // the range is Min to Max
            slider.Position = 10;
            Assert.Equal(10, slider.Position, 6);
            // Position 10 is the far end of the range 5 to 10, so the private sliderX offset
            // equals the full travel.
            Assert.Equal(slider.Width - slider.SliderImage.Width, Field(slider, "sliderX"));
            slider.Position = 5;
            // Position 5 equals Min and reads back as 5 at offset 0.
            Assert.Equal(5, slider.Position, 6);
        }
    }
}
