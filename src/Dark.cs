/*
 * Lets the user capture a dark frame from the live image stream or load one from disk, check its
 * noise, and hand its path to the settings form. The main form pushes frames through load_image
 * into BM. The save button copies BM to a file that becomes Sample, while the load button sets
 * Sample from an existing file, and both record path. The noise button asks the main form for the
 * spot points of the file at path and draws them into Spots, with testveiw and the button text
 * tracking which image is shown. While the form is open the main form's dark setting is off, and
 * it is restored on closing; the wheel, a double-click and Ctrl+PageUp/PageDown resize the picture
 * box, and resize_me refits the form around it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace b_IxviVan
{
    public partial class Dark : Form
    {
        private main pForm;
        /// <summary>
        /// The main form's dark setting as it was on opening, put back by Dark_FormClosing.
        /// </summary>
        private bool dark_save = false;
        /// <summary>
        /// Own copy of the latest live frame, replaced and disposed on each load_image call.
        /// </summary>
        private Bitmap BM;
        /// <summary>
        /// Dark frame saved or loaded from file; while it is set, live frames no longer reach the
        /// picture box.
        /// </summary>
        private Bitmap Sample;
        private Bitmap Spots;
        /// <summary>
        /// True while the spot map is shown; it also stops live frames from replacing the picture.
        /// </summary>
        bool testveiw = false;
        int spotlevel;
        /// <summary>
        /// File of the current sample, read by get_SPOTs and passed to dark_accept.
        /// </summary>
        string path;
        Point[] SPOTs;
        Size Darksize;
        settingform  F;
        /// <summary>
        /// Picture box size from the designer (320 x 240), the size that PageDown and a
        /// double-click return to.
        /// </summary>
        Size org_size;
        /// <summary>
        /// Whether the pointer was last over the picture box; set by the form's MouseMove and read
        /// on double-click.
        /// </summary>
        bool on_Darkfram = false;

        public Dark(main form)
        {
            InitializeComponent();
            pForm = form;
            F = pForm.SETFORM;

            //文言の多言語化対応
            this.Text = Application.ProductName + " " + pForm.LC.get_massage("ダークフレーム取得");
            org_size = Darkfram.Size;
            pForm.LC.convert(this.Controls, toolTip);
        }

        /// <summary>
        /// Copies the frame, so the caller keeps ownership of B. The copy is shown only in the live
        /// state, with no sample and no spot view.
        /// </summary>
        public void load_image(Bitmap B)
        {
            if (this.BM != null)
                this.BM.Dispose();
            this.BM = new Bitmap(B);
            if (testveiw == false && this.Sample == null && this.BM != null)
            {
                Darkfram.Image = this.BM;
            }
        }

        private void Dark_Load(object sender, EventArgs e)
        {
            // The setting is switched off for as long as the form is open, and the old value is
            // kept to be restored on closing.
            dark_save = pForm.setting.current.dark;
            pForm.setting.current.dark = false;
            // The noise view, accept and clear buttons need a sample, so they stay hidden until
            // one is saved or loaded.
            button2.Visible = false;
            button3.Visible = false;
            button5.Visible = false;
        }

        private void Dark_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Restores the dark setting before the main form is notified, then frees all three
            // bitmaps.
            pForm.setting.current.dark = dark_save;
            pForm.DarkToolStripMenuItem_Click("owari", e);

            if (BM != null)
                BM.Dispose();
            if (Sample != null)
                Sample.Dispose();
            if (Spots != null)
                Spots.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (BM == null)
            {
                return;
            }
            // A separate copy, because load_image disposes BM on every new frame. It becomes the
            // sample only once saved, so a cancelled or failed save leaves the box as it was.
            Bitmap copy = new Bitmap(BM);

            string Filters;
            Filters = "Image files(*.BMP)|*.bmp|" + "All files (*.*)|*.*";
            //ダイアログボックスのファイルのフィルタを設定する
            saveFile.Filter = Filters;
            //ダイアログボックスでフィルタボックスに表示する選択肢を設定する
            saveFile.FilterIndex = 1;			//ダイアログの初期ディレクトリを設定する
            saveFile.InitialDirectory = Setting.myfolder();
            //ダイアログボックスのタイトルを設定する
            saveFile.Title = "ダークフレームの格納";
            //ダークフレームファイルの格納

            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                this.path = saveFile.FileName;
                try
                {
                    copy.Save(path);
                    // The copy replaces and frees the old sample, and becomes the shown image,
                    // only after the file has been written.
                    if (this.Sample != null)
                        this.Sample.Dispose();
                    this.Sample = copy;
                    Darkfram.Image = this.Sample;
                    button2.Visible = true;
                    button5.Visible = true;
                    MessageBox.Show("ダークフレーム・ファイルを作成しました");
                }
                catch
                {
                    MessageBox.Show("！！！ダークフレーム・ファイルを作成出来ませんでした！！！");
                }
            }
            // The copy is freed when the dialog was cancelled or the save threw; once it is
            // Sample, the form owns it.
            if (this.Sample != copy)
                copy.Dispose();
            return;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The button text is the toggle state, compared in the user's language since convert
            // has turned the designer text.
            if (button2.Text == pForm.LC.get_massage("ダークノイズ表示"))
            {
                // With the settings form open, its spot level is used and the accept button
                // appears; otherwise the stored level is used and the result can only be viewed.
                if (F != null && F.Visible == true)
                {
                    spotlevel = (int)F.spotlevel.Value;
                    button3.Visible = true;
                }
                else
                {
                    spotlevel = pForm.setting.current.spotlevel;
                }
                // get_SPOTs also fills Darksize with the image size. A null result returns before
                // anything changes, leaving the view and the button text as they were.
                SPOTs = pForm.get_SPOTs(path, spotlevel, ref Darksize);
                if (SPOTs == null)
                {
                    return;
                }
                if (Spots != null)
                    Spots.Dispose();
                // The spot map is drawn at the dark frame's own size, and the picture box
                // stretches it.
                Spots = new Bitmap(Darksize.Width, Darksize.Height);
                Graphics G = Graphics.FromImage(Spots);
                //ダークノイズ（白)の切り出し表示
                G.Clear(Color.Black);
                Pen pn = new Pen(Color.White);
                for (int i = 0; i < SPOTs.Length;i++ )
                {
                    // A 1 x 1 outline drawn with a one-pixel pen covers a 2 x 2 block, so a spot
                    // at (5, 7) lights x 5-6 and y 7-8.
                    G.DrawRectangle(pn, (float)SPOTs[i].X, (float)SPOTs[i].Y, 1, 1);
                }
                pn.Dispose();
                noofspots.Text = "スポット数 " + SPOTs.Length.ToString();
                noofspots.Visible = true;
                G.Dispose();
                testveiw = true;
                Darkfram.Image = this.Spots;
                // The text now marks the spot view, so the next click takes the else branch back
                // to the sample.
                button2.Text = pForm.LC.get_massage("ダークノイズ終了");
            }
            else
            {
                testveiw = false;
                Darkfram.Image = this.Sample;
                button2.Text = pForm.LC.get_massage("ダークノイズ表示");
            }
        }

        //設定値擬へ導入
        private void button3_Click(object sender, EventArgs e)
        {
            // Needs a noise check to have run and a file path.
            if (SPOTs == null || path == "")
            {
                return;
            }
            // The path goes to the settings form only if it is open; the form closes either way,
            // which restores the dark setting.
            if (F != null && F.Visible == true)
            {
                F.dark_accept(path);
            }
            Close();
        }

        /// <summary>
        /// KeyPreview lets the form see these keys. Ctrl+PageUp shows the live frame at its native
        /// size and Ctrl+PageDown returns to the designer size; other keys return without
        /// refitting.
        /// </summary>
        private void Dark_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && BM != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.PageUp:
                        if (!Darkfram.Size.Equals(BM.Size))
                        {
                            Darkfram.Size = BM.Size;
                        }
                        break;
                    case Keys.PageDown:
                        if (!Darkfram.Size.Equals(org_size))
                        {
                            Darkfram.Size = org_size;
                        }
                        break;
                    default: return;
                }
                resize_me();
            }
        }

        private void Darkfram_MouseMove(object sender, MouseEventArgs e)
        {
            // The handler is attached to the form, so e is in form client coordinates and is
            // tested against the picture box bounds, edges included.
            on_Darkfram = (Darkfram.Left <= e.X && e.X <= Darkfram.Left + Darkfram.Width
                            && Darkfram.Top <= e.Y && e.Y <= Darkfram.Top + Darkfram.Height);
        }

        private void Darkfram_DoubleClick(object sender, EventArgs e)
        {
            // Toggles between the native and designer sizes; when the two are equal there is
            // nothing to switch, so the form is not refitted.
            if (on_Darkfram && BM != null)
            {
                if (!Darkfram.Size.Equals(BM.Size))
                {
                    Darkfram.Size = BM.Size;
                }
                else if (!Darkfram.Size.Equals(org_size))
                {
                    Darkfram.Size = org_size;
                }
                else
                {
                    return;
                }
                resize_me();
            }
        }

        private void Darkfram_MouseWheel(object sender, MouseEventArgs e)
        {
            // Width moves by a tenth of Delta and height follows the current ratio. From 320 x 240
            // (ratio 0.75), one notch with Delta +120 gives width 308 and height 231; width is
            // held between 100 and 2000.
            double r = (double)Darkfram.Height / (double)Darkfram.Width;
            int w = Darkfram.Width;
            w -= e.Delta / 10;
            if (w < 100)
            {
                w = 100;
            }
            else if (2000 < w)
            {
                w = 2000;
            }
            Darkfram.Size = new Size(w, (int)(w * r));
            resize_me();
        }

        private void resize_me()
        {
            this.SuspendLayout();
            // The panel goes 6 pixels below the picture box, which sits at top 12, and the client
            // area adds 12-pixel margins. For 320 x 240 this gives a panel top of 258 and a client
            // size of 344 x 375, the designer's layout.
            panel1.Location = new Point(12, Darkfram.Height + 18);
            ClientSize = new Size(Darkfram.Width + 24, panel1.Top + panel1.Height + 12);
            this.ResumeLayout();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            string Filters;
            Filters = "Image files(*.BMP)|*.bmp|" + "All files (*.*)|*.*";
            //ダイアログボックスのファイルのフィルタを設定する
            loadFile.Filter = Filters;
            //ダイアログボックスでフィルタボックスに表示する選択肢を設定する
            loadFile.FilterIndex = 1;			//ダイアログの初期ディレクトリを設定する
            loadFile.InitialDirectory = Setting.myfolder();
            //ダイアログボックスのタイトルを設定する
            loadFile.Title = "ダークフレームの参照";

            // An empty file name is treated like a cancel.
            if (loadFile.ShowDialog() == DialogResult.OK && loadFile.FileName != "")
            {
                // Read before the shown sample is disposed, so a file that is no image leaves it.
                Bitmap loaded;
                try
                {
                    loaded = new Bitmap(loadFile.FileName);
                }
                catch
                {
                    MessageBox.Show("！！！ダークフレーム・ファイルを読込出来ませんでした！！！");
                    return;
                }
                this.path = loadFile.FileName;
                if(Sample!=null)
                    Sample.Dispose();
                this.Sample = loaded;
                button2.Visible = true;
                Darkfram.Image = this.Sample;
                button5.Visible = true;
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Clearing the sample lets load_image show live frames again, so the box shows the
            // live frame (or nothing) before the sample is disposed. path is kept.
            Darkfram.Image = BM;
            if (Sample != null)
                Sample.Dispose();
            Sample=null;
            // Hides the noise controls and resets the toggle text, so the next sample begins in
            // the sample view.
            button2.Visible = false;
            button3.Visible = false;
            noofspots.Visible = false;
            testveiw = false;
            button2.Text = pForm.LC.get_massage("ダークノイズ表示");
        }
    }
}
