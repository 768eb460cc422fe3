/*
 * Puts a Slider and a SliderX on one form and writes into a label whatever either of them last
 * reported.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalradex.WindowsMobile.Controls;

namespace ControlsExample
{
    /// <summary>
    /// A Slider and a SliderX, with a label that shows what they report.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "Controls example", ClientSize = new Size(240, 160) };
            Label label = new Label { Bounds = new Rectangle(10, 110, 220, 40), Text = "Drag a slider" };
            // The Slider's range ends at 10 and the SliderX's at 100, so their reports are on
            // different scales.
            Slider slider = new Slider { Location = new Point(10, 20), Width = 220, Maximum = 10 };
            SliderX sliderX = new SliderX { Bounds = new Rectangle(10, 60, 220, 30), Max = 100 };
            slider.ValueChanged += (s, value) => label.Text = "Slider value: " + value;
            // PositionChanged and Slide both write to the same label, so the event that fired last
            // wins. Positions are shown with one decimal.
            sliderX.PositionChanged += (s, e) => label.Text = "SliderX position: " + e.Position.ToString("0.0");
            sliderX.Slide += (s, e) => label.Text = "SliderX slid to: " + e.Position.ToString("0.0");
            form.Controls.AddRange(new Control[] { slider, sliderX, label });
            Application.Run(form);
        }
    }
}
