/*
 * Converts a list of same-size image files into an AVI, one frame per file, through AviWriter.
 * out_ref sets the output name and in_ref the input list, and the start button is enabled only
 * once both are set. start_Click reads the first file for the frame size and opens the writer at
 * the chosen rate. It then loads, flips and appends each file in the dialog's order, pumping
 * messages after every frame so the cancel button can set Cancel. The writer is closed in every
 * case, and one message reports failure, cancellation or completion.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace b_IxviVan
{
    public partial class bmp2avi : Form
    {
        private main pForm;
        private string AVIfilename;
        private string[] BMPfilenames;
        private Bitmap BM;
        /// <summary>
        /// Set by the cancel button during a run, read after each frame and cleared when the run
        /// ends.
        /// </summary>
        bool Cancel=false;

        public bmp2avi(main F)
        {
            InitializeComponent();
            pForm = F;
        }

        private void out_ref_Click(object sender, EventArgs e)
        {
            string Filters;
            Filters = "AVI files(*.AVI)|*.avi|" + "All files (*.*)|*.*";
            //ダイアログボックスのファイルのフィルタを設定する
            saveFileDialog.Filter = Filters;
            //ダイアログボックスでフィルタボックスに表示する選択肢を設定する
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.InitialDirectory = pForm.setting.current.livefilefolder;
            //ダイアログボックスのタイトルを設定する
            saveFileDialog.Title = "出力先AVIファイル";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                AVIfilename = saveFileDialog.FileName;
                AVIfile.Text = AVIfilename;
                // Either dialog may be used first, so each one checks that the other value is
                // present.
                start.Enabled =
                       (BMPfilenames!=null && BMPfilenames.Length >0 && !string.IsNullOrEmpty(AVIfilename));

            }
        }

        private void in_ref_Click(object sender, EventArgs e)
        {
            // 画像ファイルを読み取り専用で開く
            string Filters;
            Filters = "Image files(*.BMP;*.JPG)|*.bmp;*.jpg;*.jpeg;*.tif;*.tiff;*.png|" + "All files (*.*)|*.*";
            //ダイアログボックスのファイルのフィルタを設定する
            openFileDialog.Filter = Filters;
            //ダイアログボックスでフィルタボックスに表示する選択肢を設定する
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = true;
            openFileDialog.InitialDirectory = pForm.setting.current.livefilefolder;
            //ダイアログボックスのタイトルを設定する
            openFileDialog.Title = "入力BMPファイル";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                BMPfilenames = openFileDialog.FileNames;
                // Files are written in the order FileNames returns them; the boxes show only the
                // first and the last.
                BMPfiletop.Text = BMPfilenames[0];
                BMPfilebottom.Text = BMPfilenames[BMPfilenames.Length - 1];

                totalframs.Text = BMPfilenames.Length.ToString();
                // progressBar.Value is set to the frame index, so the top is Length - 1; with five
                // files it runs from 0 to 4.
                progressBar.Maximum = BMPfilenames.Length - 1;
                progressBar.Minimum = 0;
                progressBar.Value = 0;
                start.Enabled =
                       (BMPfilenames != null && BMPfilenames.Length > 0 && !string.IsNullOrEmpty(AVIfilename));
            }

        }

        private void start_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(AVIfilename))
                return;
            if (BMPfilenames.Length == 0)
                return;

            cancel.Enabled = true;
            // Off while converting, so no second run starts and the form stays until the loop ends.
            start.Enabled = close.Enabled = in_ref.Enabled = out_ref.Enabled = false;
            progressBar.Visible = true;

            Stream fs = null;
            bool failed = false;
            AviWriter w = new AviWriter();
            try
            {
                // The first file is opened here only for its width and height, which fix the AVI
                // frame size; it is read again as frame 0 in the loop.
                fs = new System.IO.FileStream(BMPfilenames[0],
                                    System.IO.FileMode.Open,
                                    System.IO.FileAccess.Read);
                BM= new Bitmap(fs, false);
                fs.Close();
                // AVI ファイルのオープン
                w.Open( AVIfilename,  (uint)Framrate.Value, BM.Width, BM.Height);
                for (int i = 0; i < BMPfilenames.Length; i++)
                {
                    // ビットマップのロード
                    fs = new System.IO.FileStream(BMPfilenames[i],
                                        System.IO.FileMode.Open,
                                        System.IO.FileAccess.Read);
                    // Frees the previous frame, including the size probe on the first pass.
                    BM.Dispose();
                    BM = new Bitmap(fs, false);
                    //AVI用に上下を反転する
                    BM.RotateFlip(RotateFlipType.Rotate180FlipX);
                    w.AddFrame(BM);                     // フレームの追加
                    // Closed only now, since the bitmap may read its stream until it is decoded.
                    fs.Close();
                    progressBar.Value = i;
                    // DoEvents lets a cancel click run; the flag is checked only after AddFrame,
                    // so the current frame is written before the loop stops.
                    Application.DoEvents();
                    if (Cancel == true) break;
                }
            }
            catch  { failed = true; }
            finally
            {
                // Closes a stream left open by an exception; closing a FileStream that is already
                // closed does nothing.
                if (fs != null)
                    fs.Close();
                // AVI ファイルのクローズ
                try { w.Close(); }
                catch { failed = true; }
            }
            if (BM != null)
                BM.Dispose();
            if (failed)
                MessageBox.Show("AVI変換出力に失敗しました。");
            else if(Cancel==true)
                MessageBox.Show("AVI変換出力を中止しました。");
            else
                MessageBox.Show("AVI変換出力を完了しました。");
            // Cancel is cleared so that the next run is not stopped after its first frame.
            Cancel = false;
            cancel.Enabled = false;
            start.Enabled = close.Enabled = in_ref.Enabled = out_ref.Enabled = true;
            progressBar.Value = 0;
            progressBar.Visible = false;
        }

        private void close_Click(object sender, EventArgs e)
        {
            // ControlBox is off in the designer, so this button is the way to dismiss the form,
            // and it is disabled during a conversion.
            this.Dispose();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the loop in start_Click stops after the frame it is handling.
            Cancel = true;
        }            


    }
}
