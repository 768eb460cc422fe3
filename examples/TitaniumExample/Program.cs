/*
 * Builds one TiForm that holds a list and a gallery of weekdays, and a label that reports what
 * each selects. It also holds a skinned picture box, a drag-or-flick control inside a smaller
 * panel, and a flick list of the same days. The menu gets one item per transition style, and each
 * item plays that transition over the form's right-hand part with a freshly drawn image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Titanium;

namespace TitaniumExample
{
    /// <summary>
    /// A TiForm holding each Titanium control, with menu items that play the transitions.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
            // The skin file is looked up beside the executable. GlassFile loads it with new
            // Bitmap, so the file must exist when the picture box is built.
            string skin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "skin.png");
            TiForm form = new TiForm { Text = "Titanium example", ClientSize = new Size(480, 320), BackColor = Color.WhiteSmoke };

            TiList list = new TiList { Bounds = new Rectangle(10, 10, 150, 200) };
            list.SetListAdapter(new StringAdapter(days));
            TiGallery gallery = new TiGallery { Bounds = new Rectangle(170, 10, 300, 60) };
            gallery.SetListAdapter(new StringAdapter(days, 100, StringAdapter.ControlOrientation.Horizontal));
            TiLabel label = new TiLabel { Bounds = new Rectangle(170, 80, 300, 20), Text = "Tap or flick a list", BackColor = Color.WhiteSmoke };
            // The handler indexes days directly, so it relies on the list reporting indexes within
            // the seven days.
            list.SelectedIndexChanged += (s, e) => label.Text = "List: " + days[e.Index];
            // A tap beside the gallery's items deselects: the index is then -1.
            gallery.SelectedIndexChanged += (s, e) => label.Text = "Gallery: " + (e.Index < 0 ? "no day" : days[e.Index]);
            TiPictureBox picture = new TiPictureBox { Bounds = new Rectangle(170, 110, 60, 100), Glass = new GlassFile(skin) };

            // The fliq control is 300 pixels high inside a 100-high panel, so the panel shows only
            // its top part while it is dragged. TravelHorizontal is off.
            Panel window = new Panel { Bounds = new Rectangle(240, 110, 230, 100) };
            TiFliqControl fliq = new TiFliqControl { Bounds = new Rectangle(0, 0, 230, 300), BackColor = Color.LightSteelBlue, TravelHorizontal = false };
            fliq.Controls.Add(new Label { Text = "Drag or flick me", Location = new Point(10, 10) });
            window.Controls.Add(fliq);
            TiFliqList<string> fliqList = new TiFliqList<string> { Bounds = new Rectangle(10, 220, 460, 90), ItemList = days.ToList(), HighlightColor = Color.LightBlue };
            form.Controls.AddRange(new Control[] { list, gallery, label, picture, window, fliqList });

            MainMenu menu = new MainMenu();
            foreach (TiTransitionStyle style in new[] { TiTransitionStyle.SlideLeft, TiTransitionStyle.SlideRight, TiTransitionStyle.CrossFade })
                menu.MenuItems.Add(style.ToString(), (s, e) => Play(form, style));
            form.Menu = menu;
            Application.Run(form);
        }

        /// <summary>
        /// Plays the transition over the form's right-hand part, towards a plain coloured image.
        /// </summary>
        static void Play(Form form, TiTransitionStyle style)
        {
            // A new 300 by 200 bitmap is drawn on each click: it is filled with SteelBlue and
            // labelled with the style's name.
            Bitmap next = new Bitmap(300, 200);
            using (Graphics g = Graphics.FromImage(next))
            {
                g.Clear(Color.SteelBlue);
                g.DrawString(style.ToString(), form.Font, Brushes.White, 10, 10);
            }
            // The transition's area, 300 by 200 at (170, 10), matches the bitmap. It covers the
            // gallery, the label, the picture box and part of the panel, but not the list.
            TiTransition transition = new TiTransition { Left = 170, Top = 10, Width = 300, Height = 200, AnimationSteps = 25, Image = next };
            transition.Animate(form, style);
        }
    }
}
