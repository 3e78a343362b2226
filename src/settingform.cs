using System;
using System.Windows.Forms;

namespace b_IxviVan
{
    public partial class settingform : Form
    {
        private main pForm;

        public settingform(main form)
        {
            InitializeComponent();
            pForm = form;

            //文言の多言語化対応
            this.Text = Application.ProductName + " " + pForm.LC.get_massage("設定");
            pForm.LC.convert(this.Controls, toolTip);
        }

        /// <summary>
        /// Dark's 取得ファイル確定 hands over the dark frame it has just checked; OK stores it.
        /// </summary>
        public void dark_accept(string path)
        {
            darkfile.Text = path;
        }

        // Each time the form is shown it shows the current values.
        private void settingform_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                spotlevel.Value = pForm.setting.current.spotlevel;
                darkfile.Text = pForm.setting.current.darkfile;
                livefilefolder.Text = pForm.setting.current.livefilefolder;
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            pForm.setting.current.spotlevel = (int)spotlevel.Value;
            pForm.setting.current.darkfile = darkfile.Text;
            pForm.setting.current.livefilefolder = livefilefolder.Text;
            Hide();
        }

        // main keeps the one instance: the close box hides the form without applying.
        private void settingform_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
