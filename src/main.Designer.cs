namespace b_IxviVan
{
    partial class main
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.CaptureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CrossbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TunerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Bmp2aviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitor = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CaptureToolStripMenuItem,
            this.ToolToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(640, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // CaptureToolStripMenuItem
            // 
            this.CaptureToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RecToolStripMenuItem,
            this.ReplayToolStripMenuItem,
            this.PinToolStripMenuItem,
            this.DetailToolStripMenuItem,
            this.CrossbarToolStripMenuItem,
            this.TunerToolStripMenuItem});
            this.CaptureToolStripMenuItem.Name = "CaptureToolStripMenuItem";
            this.CaptureToolStripMenuItem.Text = "キャプチャ";
            // 
            // RecToolStripMenuItem
            // 
            this.RecToolStripMenuItem.Name = "RecToolStripMenuItem";
            this.RecToolStripMenuItem.Text = "録画";
            this.RecToolStripMenuItem.Click += new System.EventHandler(this.RecToolStripMenuItem_Click);
            // 
            // ReplayToolStripMenuItem
            // 
            this.ReplayToolStripMenuItem.Name = "ReplayToolStripMenuItem";
            this.ReplayToolStripMenuItem.Text = "再生";
            this.ReplayToolStripMenuItem.Click += new System.EventHandler(this.ReplayToolStripMenuItem_Click);
            // 
            // PinToolStripMenuItem
            // 
            this.PinToolStripMenuItem.Name = "PinToolStripMenuItem";
            this.PinToolStripMenuItem.Text = "ビデオの基本設定";
            this.PinToolStripMenuItem.Click += new System.EventHandler(this.PinToolStripMenuItem_Click);
            // 
            // DetailToolStripMenuItem
            // 
            this.DetailToolStripMenuItem.Name = "DetailToolStripMenuItem";
            this.DetailToolStripMenuItem.Text = "詳細設定";
            this.DetailToolStripMenuItem.Click += new System.EventHandler(this.DetailToolStripMenuItem_Click);
            // 
            // CrossbarToolStripMenuItem
            // 
            this.CrossbarToolStripMenuItem.Name = "CrossbarToolStripMenuItem";
            this.CrossbarToolStripMenuItem.Text = "クロスバー";
            this.CrossbarToolStripMenuItem.Click += new System.EventHandler(this.CrossbarToolStripMenuItem_Click);
            // 
            // TunerToolStripMenuItem
            // 
            this.TunerToolStripMenuItem.Name = "TunerToolStripMenuItem";
            this.TunerToolStripMenuItem.Text = "チューナー";
            this.TunerToolStripMenuItem.Click += new System.EventHandler(this.TunerToolStripMenuItem_Click);
            // 
            // ToolToolStripMenuItem
            // 
            this.ToolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DarkToolStripMenuItem,
            this.Bmp2aviToolStripMenuItem,
            this.SettingToolStripMenuItem});
            this.ToolToolStripMenuItem.Name = "ToolToolStripMenuItem";
            this.ToolToolStripMenuItem.Text = "ツール";
            // 
            // DarkToolStripMenuItem
            // 
            this.DarkToolStripMenuItem.Name = "DarkToolStripMenuItem";
            this.DarkToolStripMenuItem.Text = "ダークフレーム取得";
            this.DarkToolStripMenuItem.Click += new System.EventHandler(this.DarkToolStripMenuItem_Click);
            // 
            // Bmp2aviToolStripMenuItem
            // 
            this.Bmp2aviToolStripMenuItem.Name = "Bmp2aviToolStripMenuItem";
            this.Bmp2aviToolStripMenuItem.Text = "BMP→AVI変換";
            this.Bmp2aviToolStripMenuItem.Click += new System.EventHandler(this.Bmp2aviToolStripMenuItem_Click);
            // 
            // SettingToolStripMenuItem
            // 
            this.SettingToolStripMenuItem.Name = "SettingToolStripMenuItem";
            this.SettingToolStripMenuItem.Text = "設定";
            this.SettingToolStripMenuItem.Click += new System.EventHandler(this.SettingToolStripMenuItem_Click);
            // 
            // monitor
            // 
            this.monitor.BackColor = System.Drawing.Color.Black;
            this.monitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monitor.Location = new System.Drawing.Point(0, 24);
            this.monitor.Name = "monitor";
            this.monitor.Size = new System.Drawing.Size(640, 480);
            this.monitor.TabIndex = 1;
            this.toolTip.SetToolTip(this.monitor, "ライブ映像");
            // 
            // main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(640, 504);
            this.Controls.Add(this.monitor);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "main";
            this.Text = "main";
            this.Load += new System.EventHandler(this.main_Load);
            this.Resize += new System.EventHandler(this.main_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.main_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem CaptureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RecToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ReplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DetailToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CrossbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem TunerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DarkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Bmp2aviToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SettingToolStripMenuItem;
        private System.Windows.Forms.Panel monitor;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.SaveFileDialog saveFile;
        private System.Windows.Forms.OpenFileDialog openFile;
    }
}
