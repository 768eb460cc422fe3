using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program's state (UserState, the registry, the device settings) is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Helpers
    {
        /// <summary>What a control threw in the message loop, which hands it to ThreadException.</summary>
        static Exception thrown;

        static Helpers()
        {
            Application.ThreadException += (s, e) => thrown = thrown ?? e.Exception;
        }

        /// <summary>Runs the message loop once, and throws what a control threw there.</summary>
        public static void DoEvents()
        {
            Application.DoEvents();
            Exception exception = thrown;
            thrown = null;
            if (exception != null)
                throw new TargetInvocationException(exception);
        }

        /// <summary>Calls a protected method, such as a form's OnActivated.</summary>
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

        /// <summary>Shows a form holding the control and returns the form.</summary>
        public static Form Host(Control control, int width = 240, int height = 268)
        {
            Form form = new Form { ClientSize = new Size(width, height) };
            form.Controls.Add(control);
            form.Show();
            form.Refresh();
            DoEvents();
            return form;
        }

        public static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        /// <summary>The colour that the display shows at a point of the control.</summary>
        public static int ScreenPixel(Control control, int x, int y)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return bitmap.GetPixel(0, 0).ToArgb();
            }
        }

        /// <summary>A press and release at one point of the control, as a finger's tap.</summary>
        public static void Tap(Control control, int x, int y)
        {
            Drag(control, new Point(x, y));
        }

        /// <summary>
        /// A press at the first point of the control, moves through the others and a release at
        /// the last, made with the display's pointer, so that they reach the control as a user's
        /// do. The points are taken from where the control stands at the press.
        /// </summary>
        public static void Drag(Control control, params Point[] points)
        {
            Pointer(control, true, points);
        }

        /// <summary>The display's pointer moved through points of the control, with no press.</summary>
        public static void Hover(Control control, params Point[] points)
        {
            Pointer(control, false, points);
        }

        static void Pointer(Control control, bool press, Point[] points)
        {
            Point origin = control.PointToScreen(Point.Empty);
            for (int i = 0; i <= points.Length; i++)
            {
                Point point = points[Math.Min(i, points.Length - 1)];
                XTestFakeMotionEvent(Display, -1, origin.X + point.X, origin.Y + point.Y, IntPtr.Zero);
                if (press && (i == 0 || i == points.Length))
                    XTestFakeButtonEvent(Display, 1, i == 0, IntPtr.Zero);
                XSync(Display, false);
                Thread.Sleep(15);
                DoEvents();
            }
        }

        public static Point[] Line(int x1, int y1, int x2, int y2, int steps)
        {
            Point[] points = new Point[steps + 1];
            for (int i = 0; i <= steps; i++)
                points[i] = new Point(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            return points;
        }

        static IntPtr display;
        static IntPtr Display { get { return display == IntPtr.Zero ? display = XOpenDisplay(IntPtr.Zero) : display; } }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XStringToKeysym(string name);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, IntPtr delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, IntPtr delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);

        /// <summary>
        /// Presses and releases keys (X key names, such as "Right" or "Prior") on the display's
        /// keyboard, so that they reach the focused control through the form's key handling.
        /// </summary>
        public static void PressKeys(params string[] keys)
        {
            foreach (string key in keys)
            {
                byte code = XKeysymToKeycode(Display, XStringToKeysym(key));
                XTestFakeKeyEvent(Display, code, true, IntPtr.Zero);
                XTestFakeKeyEvent(Display, code, false, IntPtr.Zero);
            }
            XSync(Display, false);
        }

        /// <summary>
        /// Runs the message loop until the condition holds, for at most five seconds. Given a form,
        /// it runs the program's own loop, which hands keys to the form's key handling (DoEvents
        /// does not), and closes the form.
        /// </summary>
        public static bool RunUntil(Func<bool> done, Form form = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            if (form != null)
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 10, Enabled = true })
                {
                    timer.Tick += (s, e) => { if (done() || watch.ElapsedMilliseconds > 5000) form.Close(); };
                    Application.Run(form);
                    DoEvents();
                }
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                DoEvents();
                Thread.Sleep(5);
            }
            return done();
        }

        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>What the device stand-in writes on standard error while the action runs.</summary>
        public static string DeviceOutput(Action action)
        {
            string path = Path.GetTempFileName();
            int saved = dup(2), file = open(path, 1); // O_WRONLY
            dup2(file, 2);
            close(file);
            try
            {
                action();
            }
            finally
            {
                dup2(saved, 2);
                close(saved);
            }
            return File.ReadAllText(path);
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
