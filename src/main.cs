/*
 * The main window shows a live capture in the monitor panel and drives it from the menu: recording
 * to a file, replaying a file in its place, and the capture's property dialogs. Live capture and
 * replay are not kept running together: replay disposes the capture, and ending replay rebuilds it
 * through start_capture from the stored format, rate and size. Bitmaps from the capture's
 * CaptureCompleted event go to the Dark dialog while one is open. get_SPOTs lists the bright
 * pixels of a dark-frame image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace b_IxviVan
{
    public partial class main : Form
    {
        /// <summary>
        /// settingform's OK writes into setting.current, and the record and replay dialogs read
        /// livefilefolder from it.
        /// </summary>
        public Setting setting = new Setting();
        /// <summary>
        /// Field initializers run before the constructor body, so LC is ready when settingform's
        /// constructor uses it.
        /// </summary>
        public LanguageConverter LC = new LanguageConverter();
        // Created once and hidden, not disposed, when closed, so Dark always reads the live instance.
        public settingform SETFORM;
        private Dark dark;
        private DirectShowCapture capture;
        private DirectShowCapture replay;
        // "" and 0 keep the device's defaults until ビデオの基本設定 returns other values.
        private string format = "";
        private double frameRate = 0;
        private int width = 0;
        private int height = 0;

        public main()
        {
            InitializeComponent();
            SETFORM = new settingform(this);

            //文言の多言語化対応
            this.Text = Application.ProductName;
            // The menu items are translated too, because convert walks into the MenuStrip as a
            // ToolStrip.
            LC.convert(this.Controls, toolTip);
        }

        private void main_Load(object sender, EventArgs e)
        {
            // On the first load format is "" and the other values are 0.
            start_capture();
        }

        private void start_capture()
        {
            // Every call makes a new capture object, so a caller must dispose the previous one
            // first.
            capture = new DirectShowCapture(this, monitor, 0, format, frameRate, width, height);
            capture.CaptureCompleted += new DirectShowCapture.CaptureCompletedEventHandler(capture_CaptureCompleted);
            // Callers should check isActive: the capture items need a running live capture.
            enable_capture_items(capture.isActive);
        }

        /// <summary>
        /// The replay item is left out, so a running replay can still be ended.
        /// </summary>
        private void enable_capture_items(bool enabled)
        {
            RecToolStripMenuItem.Enabled = enabled;
            PinToolStripMenuItem.Enabled = enabled;
            DetailToolStripMenuItem.Enabled = enabled;
            CrossbarToolStripMenuItem.Enabled = enabled;
            TunerToolStripMenuItem.Enabled = enabled;
        }

        private void capture_CaptureCompleted(Bitmap b)
        {
            // Frames are dropped while no Dark dialog is open.
            if (dark != null)
                dark.load_image(b);
        }

        private void main_Resize(object sender, EventArgs e)
        {
            if (capture != null)
                capture.ResizeVideoWindow();
        }

        private void main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (capture != null)
                capture.Dispose();
            if (replay != null)
                replay.Dispose();
        }

        /// <summary>
        /// ダークフレーム取得: opens one Dark dialog and keeps it so that live frames reach it. Dark
        /// calls this with the sender "owari" when it closes: then main forgets it.
        /// </summary>
        public void DarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Equals is true only when sender is that exact string, so a menu item sender never
            // matches.
            if ("owari".Equals(sender))
            {
                dark = null;
                return;
            }
            // A second click brings the open dialog forward instead of opening another one.
            if (dark != null)
            {
                dark.Activate();
                return;
            }
            dark = new Dark(this);
            dark.Show(this);
        }

        /// <summary>
        /// The dark-noise spots of the image at path: the pixels whose largest red, green or blue
        /// value is above spotlevel. size gets the image's size; null when the file can't be read.
        /// </summary>
        public Point[] get_SPOTs(string path, int spotlevel, ref Size size)
        {
            Bitmap B;
            try
            {
                B = new Bitmap(path);
            }
            catch
            {
                // An unreadable or non-image file gives null and leaves size unchanged.
                return null;
            }
            using (B)
            {
                size = B.Size;
                // Locking as Format24bppRgb gives 3 bytes a pixel whatever the file's format, with
                // rows Stride bytes apart; a width of 10 uses 30 bytes and has a Stride of 32.
                BitmapData data = B.LockBits(new Rectangle(Point.Empty, B.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] pixels = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                B.UnlockBits(data);
                List<Point> spots = new List<Point>();
                for (int y = 0; y < size.Height; y++)
                {
                    for (int x = 0; x < size.Width; x++)
                    {
                        // For x = 2, y = 1 and Stride 32, i = 32 + 6 = 38.
                        int i = y * data.Stride + x * 3;
                        // The test is strict: with spotlevel 128, a pixel whose brightest channel
                        // is 128 is not a spot, but 129 is.
                        if (Math.Max(pixels[i], Math.Max(pixels[i + 1], pixels[i + 2])) > spotlevel)
                            spots.Add(new Point(x, y));
                    }
                }
                return spots.ToArray();
            }
        }

        private void RecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checked holds the recording state.
            if (!RecToolStripMenuItem.Checked)
            {
                // The MPEG choice is offered only when capture.MPEG2 is true.
                saveFile.Filter = "AVI files(*.AVI)|*.avi" + (capture.MPEG2 ? "|MPEG files(*.MPG)|*.mpg" : "");
                saveFile.InitialDirectory = setting.current.livefilefolder;
                saveFile.Title = RecToolStripMenuItem.Text;
                if (saveFile.ShowDialog() != DialogResult.OK)
                    return;
                capture.AVIfilename = saveFile.FileName;
                capture.AVI_capture(true);
                // Stopping makes the same two calls in reverse order.
                capture.AVI_capture_start(true);
            }
            else
            {
                capture.AVI_capture_start(false);
                capture.AVI_capture(false);
            }
            // A cancelled dialog returns above, so the state flips only when recording really
            // starts or stops.
            RecToolStripMenuItem.Checked = !RecToolStripMenuItem.Checked;
        }

        private void ReplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (replay == null)
            {
                openFile.Filter = "Video files(*.AVI;*.MPG)|*.avi;*.mpg|" + "All files (*.*)|*.*";
                openFile.InitialDirectory = setting.current.livefilefolder;
                openFile.Title = ReplayToolStripMenuItem.Text;
                if (openFile.ShowDialog() != DialogResult.OK)
                    return;
                // The disposed live capture still reports isActive, so its items are disabled here.
                capture.Dispose();
                enable_capture_items(false);
                // The replay object uses the same stored format, rate and size as the live
                // capture, plus the chosen file.
                replay = new DirectShowCapture(this, monitor, 0, format, frameRate, width, height, openFile.FileName, true);
                replay.AVI_replay_start(true);
            }
            else
            {
                replay.Dispose();
                replay = null;
                // start_capture makes a new live capture and enables its items again from
                // isActive.
                start_capture();
            }
            ReplayToolStripMenuItem.Checked = (replay != null);
        }

        private void PinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog writes its choices into the four fields by ref, and the capture is then
            // rebuilt from them.
            capture.ShowCapPinDialog(ref format, ref frameRate, ref width, ref height);
            capture.Dispose();
            start_capture();
        }

        private void DetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            capture.ShowDetailProperty();
        }

        private void CrossbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            capture.ShowCrossbarDialog(CrossbarToolStripMenuItem.Text);
        }

        private void TunerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            capture.ShowTunerPinDialog(TunerToolStripMenuItem.Text);
        }

        private void Bmp2aviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click opens another bmp2avi window owned by main.
            new bmp2avi(this).Show(this);
        }

        private void SettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form is only hidden between uses, so Show makes it visible again and its
            // VisibleChanged reloads the current values.
            SETFORM.Show();
            SETFORM.Activate();
        }
    }
}
