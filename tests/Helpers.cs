using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program's state (UserState, the registry, the device settings) is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Helpers
    {
        /// <summary>Calls a control's own handler, such as OnMouseDown, as Windows Forms does.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        public static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        public static MouseEventArgs Mouse(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>Shows a form holding the control and returns the form.</summary>
        public static Form Host(Control control, int width = 240, int height = 268)
        {
            Form form = new Form { ClientSize = new Size(width, height) };
            form.Controls.Add(control);
            form.Show();
            form.Refresh();
            Application.DoEvents();
            return form;
        }

        public static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        /// <summary>A press and release at one point, as a finger's tap.</summary>
        public static void Tap(Control control, int x, int y)
        {
            Call(control, "OnMouseDown", Mouse(x, y));
            Call(control, "OnMouseUp", Mouse(x, y));
        }

        /// <summary>
        /// A press, moves through the points and a release, through the control's own handlers.
        /// The pointer, which the gesture code reads, moves alike but off the form, so that
        /// Windows Forms adds no hover moves that no touch screen has.
        /// </summary>
        public static void Drag(Control control, params Point[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Cursor.Position = new Point(320 + points[i].X, points[i].Y);
                Thread.Sleep(15);
                Call(control, i == 0 ? "OnMouseDown" : "OnMouseMove", Mouse(points[i].X, points[i].Y));
            }
            Point last = points[points.Length - 1];
            Call(control, "OnMouseUp", Mouse(last.X, last.Y));
        }

        public static Point[] Line(int x1, int y1, int x2, int y2, int steps)
        {
            Point[] points = new Point[steps + 1];
            for (int i = 0; i <= steps; i++)
                points[i] = new Point(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            return points;
        }

        /// <summary>Runs the message loop until the condition holds, for at most five seconds.</summary>
        public static bool RunUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return done();
        }

        /// <summary>A skin file of one colour.</summary>
        public static string SkinFile(Color color, int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), "skin-" + color.ToArgb().ToString("x8") + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }
    }
}
