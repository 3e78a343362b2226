namespace b_IxviVan
{
    partial class settingform
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.spotlevel = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.darkfile = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.livefilefolder = new System.Windows.Forms.TextBox();
            this.ok = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spotlevel)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "スポットレベル";
            // 
            // spotlevel
            // 
            this.spotlevel.Location = new System.Drawing.Point(130, 12);
            this.spotlevel.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.spotlevel.Name = "spotlevel";
            this.spotlevel.Size = new System.Drawing.Size(80, 19);
            this.spotlevel.TabIndex = 1;
            this.toolTip.SetToolTip(this.spotlevel, "この明るさを超える画素をダークノイズとします");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "ダークフレーム・ファイル";
            // 
            // darkfile
            // 
            this.darkfile.Location = new System.Drawing.Point(130, 41);
            this.darkfile.Name = "darkfile";
            this.darkfile.ReadOnly = true;
            this.darkfile.Size = new System.Drawing.Size(330, 19);
            this.darkfile.TabIndex = 3;
            this.toolTip.SetToolTip(this.darkfile, "ダークフレーム取得で確定したファイル");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "動画ファイルのフォルダ";
            // 
            // livefilefolder
            // 
            this.livefilefolder.Location = new System.Drawing.Point(130, 71);
            this.livefilefolder.Name = "livefilefolder";
            this.livefilefolder.Size = new System.Drawing.Size(330, 19);
            this.livefilefolder.TabIndex = 5;
            this.toolTip.SetToolTip(this.livefilefolder, "録画と変換のファイル・ダイアログが開くフォルダ");
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(385, 104);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 25);
            this.ok.TabIndex = 6;
            this.ok.Text = "OK";
            this.toolTip.SetToolTip(this.ok, "設定を反映して閉じます");
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // settingform
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(472, 141);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.livefilefolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.darkfile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.spotlevel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "settingform";
            this.ShowInTaskbar = false;
            this.Text = "設定";
            this.VisibleChanged += new System.EventHandler(this.settingform_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.settingform_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.spotlevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.NumericUpDown spotlevel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox darkfile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox livefilefolder;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
