/*
 * Drives the touch controls with real X pointer and key events from Helpers, inside hosted forms.
 * Checks selection events, scrolling, gliding, snapping and rubber-banding by reading private
 * fields such as state, yTop, xLeft, yOffset, itemzones and timer, and by reading painted pixels.
 * List and Gallery build controls with "item n" strings and record every SelectedIndexChanged
 * index in a list. Stopped and Centred read the animation state and which item sits at the
 * gallery's centre. Painting of forms, labels, picture boxes and transitions is also checked, as
 * are the adapter, the curves and MousePath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Titanium;
using Dalradex.WindowsMobile.Titanium.Curves;
using Dalradex.WindowsMobile.Titanium.Utility;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class TitaniumTests
    {
        static string[] Items(int count)
        {
            // Items(3) gives "item 0", "item 1" and "item 2".
            return Enumerable.Range(0, count).Select(i => "item " + i).ToArray();
        }

        static TiList List(out List<int> selections)
        {
            TiList list = new TiList { Bounds = new Rectangle(0, 0, 240, 200) };
            list.SetListAdapter(new StringAdapter(Items(20)));
            // A lambda cannot capture an out parameter, so it records into the local seen, which
            // is the same list as selections.
            List<int> seen = selections = new List<int>();
            list.SelectedIndexChanged += (s, e) => seen.Add(e.Index);
            return list;
        }

        static bool Stopped(Control control)
        {
            // Unboxes the private state field; a control is at rest once it reads Stopped.
            return (ActionState)Field(control, "state") == ActionState.Stopped;
        }

        [Fact]
        public void TiListTapSelectsTheItemUnderIt()
        {
            TiList list = List(out List<int> selections);
            using (Host(list))
            {
                Tap(list, 10, 90);
                // A second tap on the item already selected raises no event; with
                // RealIndexChangeFlag set, the same tap raises it again.
                Tap(list, 10, 90);
                list.RealIndexChangeFlag = true;
                Tap(list, 10, 90);
                Tap(list, 10, 130);
                // Taps at y 90, 90, 90 and 130 give 2, nothing, 2 (flag set), then 3.
                Assert.Equal(new[] { 2, 2, 3 }, selections);
                Assert.Equal(3, list.SelectedIndex);
            }
        }

        [Fact]
        public void TiListDragScrollsAndAFlickGlidesThenRubberBands()
        {
            TiList list = List(out List<int> selections);
            using (Host(list))
            {
                // An upward drag of 180 pixels in nine 20-pixel steps, released while moving, so
                // the list glides on after the release.
                Drag(list, Line(10, 190, 10, 10, 9));
                Assert.True(RunUntil(() => Stopped(list)));
                Tap(list, 10, 5);
                // After the glide the top row shows item 3 or a later one.
                Assert.True(selections.Last() >= 3);

                // Pulled down past the top, the list glides on, then springs back to its first item.
                list.EnsureVisible(0);
                DoEvents();
                // Drags 50 pixels down from the top, past the first item.
                Drag(list, Line(10, 10, 10, 60, 5));
                // yTop at the release starts the maximum; furthest grows only if the list keeps
                // moving down after the finger lifts.
                int released = (int)Field(list, "yTop"), furthest = released;
                Assert.True(RunUntil(() => { furthest = Math.Max(furthest, (int)Field(list, "yTop")); return Stopped(list); }));
                Assert.True(furthest > released);
                Tap(list, 10, 5);
                // After springing back the top row holds item 0 again.
                Assert.Equal(0, selections.Last());
            }
        }

        [Fact]
        public void TiListEnsureVisibleAndRubberBandRules()
        {
            TiList list = List(out List<int> selections);
            using (Host(list))
            {
                list.EnsureVisible(15); // lands at the bottom of the view
                // The tap at y 180 hits item 15 and the one at y 10 hits item 11, the top row
                // while 15 sits at the bottom.
                Tap(list, 10, 180);
                Tap(list, 10, 10);
                list.EnsureVisible(2); // lands at the top
                Tap(list, 10, 10);
                Assert.Equal(new[] { 15, 11, 2 }, selections);

                // A short list is not pushed off the top, and a tap below the last item selects nothing.
                list.SetListAdapter(new StringAdapter(Items(2)));
                // Two items fill less than the view, so RubberBand leaves item 0 at the top; the
                // tap at y 150 is below it and adds no index.
                list.RubberBand();
                Assert.True(RunUntil(() => Stopped(list)));
                Tap(list, 10, 10);
                Tap(list, 10, 150);
                Assert.Equal(new[] { 15, 11, 2, 0 }, selections);
            }
        }

        [Fact]
        public void TiListDrawsItsGlassOverTheItems()
        {
            TiList list = List(out _);
            // Red head and lime foot skins, 50 by 20, checked near the top and bottom of the
            // 200-pixel list.
            list.GlassHead = new GlassFile(SkinFile(Color.Red, 50, 20));
            list.GlassFoot = new GlassFile(SkinFile(Color.Lime, 50, 20));
            using (Host(list))
            using (Bitmap bitmap = Paint(list))
            {
                // The skins are scaled across the list's width.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(200, 10).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(200, 190).ToArgb());
                // The middle of the list shows items, not the head skin.
                Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(100, 100).ToArgb());
            }
        }

        static TiGallery Gallery(out List<int> selections, int width = 250)
        {
            // 60 pixels high with ten 100-pixel items side by side; the width defaults to 250.
            TiGallery gallery = new TiGallery { Bounds = new Rectangle(0, 0, width, 60) };
            gallery.SetListAdapter(new StringAdapter(Items(10), 100, StringAdapter.ControlOrientation.Horizontal));
            List<int> seen = selections = new List<int>();
            gallery.SelectedIndexChanged += (s, e) => seen.Add(e.Index);
            return gallery;
        }

        static int Centred(TiGallery gallery)
        {
            Rectangle[] zones = (Rectangle[])Field(gallery, "itemzones");
            // Integer centres: with width 250 the centre is 125, met by a zone with Left 75 and
            // Width 100. Returns -1 when no zone is centred.
            return Array.FindIndex(zones, z => z.Left + z.Width / 2 == gallery.Width / 2);
        }

        [Fact]
        public void TiGalleryTapSelectsAndCentresTheItem()
        {
            TiGallery gallery = Gallery(out List<int> selections);
            using (Host(gallery, 250))
            {
                Tap(gallery, 220, 30); // item 2, right of the item nearest the centre
                DoEvents();
                // The tapped item is moved to the centre and reported once.
                Assert.Equal(2, Centred(gallery));
                Assert.Equal(new[] { 2 }, selections);
            }
        }

        [Fact]
        public void TiGalleryShowsItsDefaultItemsThenANewAdapterFromItsFirstItem()
        {
            // No adapter is set, so the gallery shows its default items and the tap at x 20
            // selects 0.
            TiGallery plain = new TiGallery { Bounds = new Rectangle(0, 0, 240, 60) };
            using (Host(plain))
            {
                Tap(plain, 20, 30);
                Assert.Equal(0, plain.SelectedIndex);
            }

            TiGallery gallery = Gallery(out List<int> selections);
            using (Host(gallery, 250))
            {
                // Each tap moves the gallery on by one item, from 2 to 7.
                for (int item = 2; item <= 7; item++)
                    Tap(gallery, 220, 30); // scrolls forward to item 7
                // The three-item adapter is shown from its first item, not from item 7, so the tap
                // at x 50 selects 0.
                gallery.SetListAdapter(new StringAdapter(Items(3), 100, StringAdapter.ControlOrientation.Horizontal));
                gallery.Invalidate();
                DoEvents();
                Tap(gallery, 50, 30);
                Assert.Equal(0, selections.Last());
            }
        }

        [Fact]
        public void TiGalleryTapOnAnEdgeOfThePaintedItemsSelectsNothing()
        {
            // At width 300 the centre is 150.
            TiGallery gallery = Gallery(out List<int> selections, 300);
            using (Host(gallery, 300))
            {
                for (int item = 2; item <= 7; item++)
                    Tap(gallery, 250, 30); // centres the item right of the centre
                Assert.Equal(7, Centred(gallery));
                // A slow drag whose steps leave item 7 last painted at 151..251, then off the view.
                Drag(gallery, new Point(20, 30), new Point(70, 30), new Point(71, 30), new Point(220, 30),
                    new Point(221, 30), new Point(222, 30), new Point(223, 30), new Point(224, 30));
                // Waits for the snap after the slow drag to finish.
                Assert.True(RunUntil(() => Stopped(gallery)));
                DoEvents();
                Assert.Equal(5, Centred(gallery)); // items 4, 5 and 6 are painted
                Tap(gallery, 200, 30); // on the edge of 5 and 6
                // A tap that hits no painted item reports -1.
                Assert.Equal(-1, selections.Last());
            }
        }

        [Fact]
        public void TiGalleryFlickGlidesAndSnapsTheNearestItem()
        {
            TiGallery gallery = Gallery(out List<int> selections);
            using (Host(gallery))
            {
                // A quick 170-pixel leftward flick in five steps glides on past item 2.
                Drag(gallery, Line(230, 30, 60, 30, 5));
                Assert.True(RunUntil(() => Stopped(gallery)));
                DoEvents();
                Assert.True(gallery.SelectedIndex > 2);
                Assert.Equal(gallery.SelectedIndex, Centred(gallery));
                // The gallery snaps to the selected item and reports only that one index.
                Assert.Equal(new[] { gallery.SelectedIndex }, selections);

                // With ThrowAllIndexChanges the selection follows each item that passes the centre.
                gallery.ThrowAllIndexChanges = true;
                // A rightward flick with ThrowAllIndexChanges set.
                Drag(gallery, Line(10, 30, 230, 30, 5));
                Assert.True(RunUntil(() => Stopped(gallery)));
                Assert.True(selections.Count > 2);
                Assert.Equal(gallery.SelectedIndex, Centred(gallery));
            }
        }

        [Fact]
        public void TiGallerySnapsBackAfterEnsureVisibleOrSetFirstIndexAndADrag()
        {
            // Both calls start the gallery at items that were never painted, taking the given size for them.
            Action<TiGallery>[] starts = { g => g.EnsureVisible(7, new Rectangle(0, 0, 100, 60)), g => g.SetFirstIndex(6, 0, new Rectangle(0, 0, 100, 60)) };
            // Each start sets the view to item 7 or 6 before a drag, using the given 100 by 60
            // size for items not painted yet.
            foreach (Action<TiGallery> start in starts)
            {
                TiGallery gallery = Gallery(out List<int> selections, 300);
                using (Host(gallery, 300))
                {
                    start(gallery);
                    // A 30-pixel drag in ten steps, held at its end for four points, so the
                    // release flicks nothing and the gallery only snaps.
                    Drag(gallery, Line(150, 30, 180, 30, 10).Concat(Enumerable.Repeat(new Point(180, 30), 4)).ToArray());
                    Assert.True(RunUntil(() => Stopped(gallery)));
                    DoEvents();
                    Assert.Equal(7, Centred(gallery)); // still the nearest to the centre
                    // Only the snapped item 7 is reported.
                    Assert.Equal(new[] { 7 }, selections);
                }
            }
        }

        [Fact]
        public void TiFliqListSelectsAndScrollsWithinBounds()
        {
            // 100 pixels high, twenty items, red highlight.
            TiFliqList<string> list = new TiFliqList<string> { Bounds = new Rectangle(0, 0, 240, 100), ItemList = Items(20).ToList(), HighlightColor = Color.Red };
            List<int> selections = new List<int>();
            list.SelectedIndexChanged += (s, e) => selections.Add(e.Index);
            using (Host(list))
            {
                Tap(list, 10, 30);
                DoEvents();
                Assert.Equal(Color.Red.ToArgb(), ScreenPixel(list, 230, 30)); // shown without another repaint

                // Held still before the release, a drag flicks nothing.
                Point[] Held(Point[] line) => line.Concat(Enumerable.Repeat(line[line.Length - 1], 8)).ToArray();
                // Four upward drags of 80 pixels each would move 320 pixels, but yOffset stops at
                // -300.
                for (int i = 0; i < 4; i++)
                    Drag(list, Held(Line(10, 90, 10, 10, 4)));
                Assert.Equal(-300, (int)Field(list, "yOffset")); // its last item at the bottom
                // Four downward drags bring it back, and it stops at 0 rather than passing it.
                for (int i = 0; i < 4; i++)
                    Drag(list, Held(Line(10, 10, 10, 90, 4)));
                Assert.Equal(0, (int)Field(list, "yOffset"));

                // Setting SelectedIndex reports 15; after EnsureVisible the tap at y 70 reports
                // 14.
                list.SelectedIndex = 15;
                list.EnsureVisible();
                Tap(list, 10, 70);
                Assert.Equal(new[] { 1, 15, 14 }, selections);
            }
        }

        [Fact]
        public void TiFliqListGlidesOnUpAfterAQuickFlickUp()
        {
            TiFliqList<string> list = new TiFliqList<string> { Bounds = new Rectangle(0, 150, 240, 100), ItemList = Items(10).ToList() };
            // The Forms timer that drives the glide, read from a private field.
            Timer timer = (Timer)Field(list, "timer");
            // After its first tick the timer waits, so that exactly one tick runs between the last
            // move and the release.
            EventHandler wait = (s, e) => timer.Interval = 60000;
            // Sets a 60-second interval from the first tick on.
            timer.Tick += wait;
            using (Host(list))
            {
                // Moves 30 pixels up in two steps, then holds at y 50 for four points before the
                // release.
                Drag(list, Line(10, 80, 10, 50, 2).Concat(Enumerable.Repeat(new Point(10, 50), 4)).ToArray());
                // Restores a 50 ms interval so the glide runs to its end.
                timer.Tick -= wait;
                timer.Interval = 50;
                // The timer is disabled once the glide ends.
                Assert.True(RunUntil(() => !timer.Enabled));
                // Ten items in a 100-pixel list glide up until the offset stops at -100.
                Assert.Equal(-100, (int)Field(list, "yOffset")); // its last item at the bottom
            }
        }

        [Fact]
        public void TiFliqControlFollowsADragThenRubberBandsToCoverItsParent()
        {
            // A 400 by 600 panel in a 240 by 200 form, moving only up and down.
            TiFliqControl panel = new TiFliqControl { Bounds = new Rectangle(0, 0, 400, 600), TravelHorizontal = false };
            using (Host(panel, 240, 200))
            {
                Drag(panel, Line(10, 150, 10, 100, 5));
                // A 50-pixel drag moves the panel up between 40 and 50 pixels.
                Assert.InRange(panel.Top, -50, -40);
                // After the timer stops, the panel covers the whole form: its top at or above 0
                // and its bottom at or below 200.
                Assert.True(RunUntil(() => !(bool)((Timer)Field(panel, "timer")).Enabled));
                Assert.True(panel.Top <= 0 && panel.Bottom >= 200);

                int shown = -panel.Top; // the first of the panel's rows that the form shows
                // Dragged 60 pixels down from the row shown at the top, the panel is pulled below
                // 0 and springs back to exactly 0.
                Drag(panel, Line(10, shown + 10, 10, shown + 70, 3));
                Assert.True(RunUntil(() => !(bool)((Timer)Field(panel, "timer")).Enabled));
                Assert.Equal(0, panel.Top);

                // Pressed while it glides, it stays under the finger held still.
                bool held = false;
                int moves = 0;
                panel.MouseDown += (s, e) => held = true;
                panel.MouseUp += (s, e) => held = false;
                // Only moves made while the button is held are counted.
                panel.LocationChanged += (s, e) => moves += held ? 1 : 0;
                // An upward flick starts a glide; the next drag presses while the panel is still
                // gliding.
                Drag(panel, Line(10, 150, 10, 100, 5));
                moves = 0;
                Drag(panel, Enumerable.Repeat(new Point(10, 100), 8).ToArray());
                // Eight still points under the press produce no move.
                Assert.Equal(0, moves);
                Assert.True(RunUntil(() => !(bool)((Timer)Field(panel, "timer")).Enabled));

                // A pull past the top, held and released, starts a spring-back that is still
                // running when the form is disposed.
                Drag(panel, Line(10, 10, 10, 70, 3).Concat(Enumerable.Repeat(new Point(10, 70), 4)).ToArray());
            }
            // Closed while the panel springs back, no tick moves it any more.
            for (int i = 0; i < 5; i++)
            {
                System.Threading.Thread.Sleep(20);
                // DoEvents rethrows what a control threw in the message loop, so a tick after
                // disposal fails the test here.
                DoEvents();
            }
        }

        [Fact]
        public void AReleaseAfterFewerThanThreeMovesFlicksNothing()
        {
            TiList list = List(out List<int> selections);
            TiGallery gallery = Gallery(out _);
            gallery.Top = 200;
            TiFliqControl panel = new TiFliqControl { Bounds = new Rectangle(0, 0, 240, 300), TravelHorizontal = false };
            // A 60-pixel window at y 260 shows part of the 300-pixel panel.
            Panel window = new Panel { Bounds = new Rectangle(0, 260, 240, 60) };
            window.Controls.Add(panel);
            using (Form form = Host(list, 250, 320))
            {
                form.Controls.AddRange(new Control[] { gallery, window });
                int moves = 0;
                panel.LocationChanged += (s, e) => moves++;

                // Two points make one press, one move and one release, fewer than three moves.
                Drag(list, new Point(10, 10), new Point(10, 70));
                Drag(gallery, new Point(100, 30), new Point(130, 30));
                // A tap on the panel: press and release with no move between.
                Tap(panel, 10, 10);
                Assert.True(RunUntil(() => Stopped(list) && Stopped(gallery) && !((Timer)Field(panel, "timer")).Enabled));
                DoEvents();

                Tap(list, 10, 5);
                Assert.Equal(0, selections.Last()); // the list still shows its first item
                Assert.Equal(1, Centred(gallery)); // the item nearest the centre, as before
                // The panel never moved.
                Assert.Equal(0, moves);
            }
        }

        [Fact]
        public void TouchControlsIgnoreAMouseMovingWithoutAPress()
        {
            TiGallery gallery = Gallery(out _);
            TiFliqList<string> list = new TiFliqList<string> { Bounds = new Rectangle(0, 60, 240, 100), ItemList = Items(20).ToList() };
            TiFliqControl panel = new TiFliqControl { Bounds = new Rectangle(0, 160, 400, 600) };
            using (Form form = Host(gallery))
            {
                form.Controls.AddRange(new Control[] { list, panel });
                // Moving without a press leaves the gallery's xLeft at 0.
                Hover(gallery, Line(10, 10, 200, 10, 4));
                Assert.Equal(0, (int)Field(gallery, "xLeft"));
                // A tap first, so the hover comes after a press and release; it still leaves
                // yOffset at 0.
                Tap(list, 10, 90);
                Hover(list, Line(10, 90, 10, 10, 4));
                Assert.Equal(0, (int)Field(list, "yOffset"));
                Hover(panel, Line(10, 10, 10, 90, 4));
                // The panel stays at y 160.
                Assert.Equal(160, panel.Top);
            }
        }

        [Fact]
        public void TiFormPaintsItsTextureImageOrColourUnderItsGlass()
        {
            using (TiForm form = new TiForm { ClientSize = new Size(200, 200), BackColor = Color.WhiteSmoke })
            {
                form.Show();
                Call(form, "OnActivated", EventArgs.Empty); // snaps the screen through coredll
                DoEvents();
                // With WhiteSmoke, after activation, the centre is expected to be grey 128, 128,
                // 128, not WhiteSmoke.
                Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), Pixel(form));
                form.BackColor = Color.Red;
                // Any other colour is painted as it is.
                Assert.Equal(Color.Red.ToArgb(), Pixel(form));
                Bitmap blue = new Bitmap(10, 10);
                using (Graphics g = Graphics.FromImage(blue))
                    g.Clear(Color.Blue);
                // A background image is painted in place of the colour.
                form.BackgroundImage = blue;
                Assert.Equal(Color.Blue.ToArgb(), Pixel(form));
                form.Glass = new GlassFile(SkinFile(Color.FromArgb(128, 255, 0, 0), 20, 20));
                Color mixed = Color.FromArgb(Pixel(form));
                // Half-transparent red glass over blue leaves both red and blue above 100.
                Assert.True(mixed.R > 100 && mixed.B > 100, mixed.ToString());
            }
        }

        static int Pixel(Control control)
        {
            using (Bitmap bitmap = Paint(control))
                return bitmap.GetPixel(control.ClientSize.Width / 2, control.ClientSize.Height / 2).ToArgb();
        }

        [Fact]
        public void TiVVMFormPicksItsImageByItsShape()
        {
            using (TiVVMForm form = new TiVVMForm { ClientSize = new Size(200, 300) })
            {
                Bitmap portrait = new Bitmap(4, 4), landscape = new Bitmap(4, 4);
                using (Graphics g = Graphics.FromImage(portrait))
                    g.Clear(Color.Red);
                using (Graphics g = Graphics.FromImage(landscape))
                    g.Clear(Color.Blue);
                // The 200 by 300 form is taller than wide and shows the red portrait image; after
                // resizing to 300 by 200 it shows the blue landscape image.
                form.SetBackGroundImage(portrait, landscape);
                form.Show();
                DoEvents();
                Assert.Equal(Color.Red.ToArgb(), Pixel(form));
                form.ClientSize = new Size(300, 200);
                DoEvents();
                Assert.Equal(Color.Blue.ToArgb(), Pixel(form));
                // With both images null the back colour shows.
                form.SetBackGroundImage(null, null);
                form.BackColor = Color.Lime; // no image: the colour
                Assert.Equal(Color.Lime.ToArgb(), Pixel(form));
            }
        }

        [Fact]
        public void TiLabelAndTiPictureBoxPaintThroughTheirBuffers()
        {
            // "WWWW" at 14 points in a 200-pixel label; Ink checks each half for text.
            TiLabel label = new TiLabel { Bounds = new Rectangle(0, 0, 200, 40), Text = "WWWW", ForeColor = Color.Black, BackColor = Color.White, Font = new Font(FontFamily.GenericSansSerif, 14) };
            TiPictureBox picture = new TiPictureBox { Bounds = new Rectangle(0, 50, 100, 100), Glass = new GlassFile(SkinFile(Color.Lime, 10, 10)) };
            using (Form form = Host(label))
            {
                form.Controls.Add(picture);
                // Default alignment puts the text in the left half; Far moves it to the right
                // half.
                Assert.True(Ink(label, 0, 100) && !Ink(label, 100, 200));
                label.StringAlignment = StringAlignment.Far;
                Assert.True(!Ink(label, 0, 100) && Ink(label, 100, 200));
                // The picture box shows its lime glass.
                Assert.Equal(Color.Lime.ToArgb(), Pixel(picture));
            }
        }

        /// <summary>Whether dark text shows between the two columns.</summary>
        static bool Ink(Control control, int from, int to)
        {
            using (Bitmap bitmap = Paint(control))
                for (int x = from; x < to; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).R < 100)
                            return true;
            // No dark pixel in the columns from to to - 1.
            return false;
        }

        [Theory]
        [InlineData(TiTransitionStyle.SlideLeft)]
        [InlineData(TiTransitionStyle.SlideRight)]
        [InlineData(TiTransitionStyle.CrossFade)]
        public void TiTransitionPlaysOverTheRectangleAndRemovesItsBox(TiTransitionStyle style)
        {
            using (Form form = new Form { ClientSize = new Size(240, 200) })
            {
                form.Show();
                Bitmap next = new Bitmap(120, 80);
                using (Graphics g = Graphics.FromImage(next))
                    g.Clear(Color.Red);
                // Four steps over a 120 by 80 rectangle at (10, 20), ending on a red image.
                TiTransition transition = new TiTransition { Left = 10, Top = 20, Width = 120, Height = 80, AnimationSteps = 4, Image = next };
                transition.Animate(form, style);
                // Animate adds its box as the form's first control, on the given rectangle.
                Control box = form.Controls[0];
                Assert.Equal(new Rectangle(10, 20, 120, 80), box.Bounds);
                Bitmap last = null;
                // Copies the box's back buffer when it is removed.
                form.ControlRemoved += (s, e) => last = new Bitmap((Image)Field(e.Control, "backbuffer"));
                // Waits for the box to remove itself when the animation ends.
                Assert.True(RunUntil(() => form.Controls.Count == 0));
                using (last)
                    Assert.Equal(Color.Red.ToArgb(), last.GetPixel(60, 40).ToArgb());
                // The box releases its buffer once it is removed.
                Assert.Throws<ArgumentException>(() => ((Image)Field(box, "backbuffer")).Width);
            }
        }

        [Fact]
        public void StringAdapterScalesItsItemsAndPaintsTheSelection()
        {
            Rectangle bounds = new Rectangle(0, 0, 240, 60);
            // Vertical by default, painting the selected item red.
            StringAdapter vertical = new StringAdapter(Items(3)) { SelectedColor = Color.Red };
            StringAdapter horizontal = new StringAdapter(Items(3), 80, StringAdapter.ControlOrientation.Horizontal);
            horizontal.ScaleControl(new SizeF(1.5f, 1)); // along a horizontal list: the width's factor
            // An 80-pixel item scaled by 1.5 along the horizontal list is 120 wide; its height,
            // 60, is the height of the bounds.
            Assert.Equal(new Size(120, 60), horizontal.Measure(false, 0, bounds));

            using (Bitmap bitmap = new Bitmap(240, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Paints item 1, selected, into the 50-pixel rectangle at y 50.
                vertical.PaintItem(new PaintEventArgs(g, new Rectangle(0, 50, 240, 50)), true, false, 1);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, 55).ToArgb());
                // y 95 stays transparent (0), below the rows the item paints.
                Assert.Equal(0, bitmap.GetPixel(5, 95).ToArgb()); // only ItemSize rows are painted
            }
        }

        [Fact]
        public void CurvesGiveTheirValues()
        {
            ICurve cubic = new Cubic(), linear = new Linear();
            // The asserted values fit 3t² - 2t³: at 0.25 that is 0.1875 - 0.03125 = 0.15625.
            Assert.Equal(new[] { 0f, 0.15625f, 0.5f, 1f }, new[] { 0f, 0.25f, 0.5f, 1f }.Select(cubic.GetValue));
            Assert.Equal(0.3f, linear.GetValue(0.3f));
        }

        [Fact]
        public void MousePathTellsAClickFromADrag()
        {
            MousePath path = new MousePath();
            path.Begin();
            PathPoint first = path.First;
            // A point 15 pixels from the start still counts as a click.
            path.Push(new PathPoint(first.X + 15, first.Y, first.Ticks + 10));
            Assert.True(path.IsClick);
            // One pixel more, 16, makes the path a drag.
            path.Push(new PathPoint(first.X + 16, first.Y, first.Ticks + 20));
            Assert.False(path.IsClick);
            path.Push(new PathPoint(first.X, first.Y, first.Ticks + 30)); // back at the start: still a drag
            Assert.False(path.IsClick);
            Assert.Equal(15, path.GetVector().XSpeed); // from the point pushed out to the earliest one kept
        }

        [Fact]
        public void BackBufferShowsThroughOnlyForWhiteSmoke()
        {
            TiLabel label = new TiLabel { Bounds = new Rectangle(0, 0, 50, 20), BackColor = Color.WhiteSmoke };
            // A WhiteSmoke label on a plain form shows the form's red through it; a blue label
            // paints blue.
            using (Form plain = Host(label))
            {
                plain.BackColor = Color.Red;
                Assert.Equal(Color.Red.ToArgb(), Pixel(label));
                label.BackColor = Color.Blue;
                Assert.Equal(Color.Blue.ToArgb(), Pixel(label));
            }
            // A WhiteSmoke label on a lime TiForm shows the form's lime.
            using (TiForm glass = new TiForm { ClientSize = new Size(100, 100), BackColor = Color.Lime })
            {
                TiLabel through = new TiLabel { Bounds = new Rectangle(0, 0, 50, 20), BackColor = Color.WhiteSmoke };
                glass.Controls.Add(through);
                glass.Show();
                DoEvents();
                // Paints the form once before the label is read; the result is not used.
                Pixel(glass);
                Assert.Equal(Color.Lime.ToArgb(), Pixel(through));
            }
        }
    }
}
