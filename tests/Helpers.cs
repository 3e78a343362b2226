using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using b_IxviVan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace b_IxviVan.Tests
{
    /// <summary>Reaches the forms' private parts the way their own handlers would.</summary>
    static class Helpers
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Any).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
        }

        public static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>main as the program starts it, with the given UI language; not shown.</summary>
        public static main NewMain(string culture)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            try { return new main(); }
            finally { Thread.CurrentThread.CurrentUICulture = saved; }
        }

        /// <summary>Opens Dark from main's menu item.</summary>
        public static Dark OpenDark(main m)
        {
            m.DarkToolStripMenuItem_Click(null, EventArgs.Empty);
            return Get<Dark>(m, "dark");
        }

        /// <summary>What button4_Click leaves once its dialog has answered with path.</summary>
        public static void LoadDarkFrame(Dark d, string path)
        {
            Set(d, "path", path);
            Bitmap sample = Get<Bitmap>(d, "Sample");
            if (sample != null)
                sample.Dispose();
            Set(d, "Sample", new Bitmap(path));
            Get<Button>(d, "button2").Visible = true;
            Get<PictureBox>(d, "Darkfram").Image = Get<Bitmap>(d, "Sample");
            Get<Button>(d, "button5").Visible = true;
        }

        /// <summary>A w x h image file whose pixel (x, y) is color(x, y).</summary>
        public static string Image(string name, int w, int h, Func<int, int, Color> color)
        {
            string path = Path.Combine(Path.GetTempPath(), "b_IxviVan_" + Guid.NewGuid().ToString("N") + "_" + name);
            using (Bitmap b = new Bitmap(w, h))
            {
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        b.SetPixel(x, y, color(x, y));
                b.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            return path;
        }

        /// <summary>
        /// Runs action, closing each message box it opens and cancelling each file dialog; returns
        /// the message boxes' texts.
        /// </summary>
        public static List<string> ClosingDialogs(Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    string type = f.GetType().Name;
                    if (type == "MessageBoxForm" || type == "DialogForm")
                    {
                        if (type == "MessageBoxForm")
                            texts.Add(Get<string>(f, "msgbox_text"));
                        f.Close();
                        break;
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return texts;
        }
    }
}
