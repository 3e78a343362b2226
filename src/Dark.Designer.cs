namespace b_IxviVan
{
    partial class Dark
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dark));
            this.Darkfram = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            this.label57 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.noofspots = new System.Windows.Forms.Label();
            this.loadFile = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Darkfram)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Darkfram
            // 
            this.Darkfram.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Darkfram.Enabled = false;
            this.Darkfram.Location = new System.Drawing.Point(12, 12);
            this.Darkfram.Name = "Darkfram";
            this.Darkfram.Size = new System.Drawing.Size(320, 240);
            this.Darkfram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Darkfram.TabIndex = 1;
            this.Darkfram.TabStop = false;
            this.toolTip.SetToolTip(this.Darkfram, "Ctrl+PageUPで原寸表示\u3000Ctrl+PageDownで元に戻ります （もしくはダブルクリックで切換え）");
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 14);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(121, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "現在の画像を取得";
            this.toolTip.SetToolTip(this.button1, "現在表示中の画像をファイルとして取得します");
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(199, 76);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(121, 25);
            this.button2.TabIndex = 5;
            this.button2.Text = "ダークノイズ表示";
            this.toolTip.SetToolTip(this.button2, "取得したファイルのダークノイズ検出結果を表示します");
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(0, 76);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(121, 25);
            this.button3.TabIndex = 3;
            this.button3.Text = "取得ファイル確定";
            this.toolTip.SetToolTip(this.button3, "取得したファイルをダークフレームとして確定します");
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.BackColor = System.Drawing.Color.Transparent;
            this.label57.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label57.Location = new System.Drawing.Point(0, 0);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(207, 11);
            this.label57.TabIndex = 75;
            this.label57.Text = "完全にアイリスを閉じたダーク条件にしてください";
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(0, 45);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(121, 25);
            this.button4.TabIndex = 2;
            this.button4.Text = "既存の画像を読込";
            this.toolTip.SetToolTip(this.button4, "既存のファイルをダークフレームとして取得します");
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(197, 14);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(121, 25);
            this.button5.TabIndex = 4;
            this.button5.Text = "サンプルをクリア";
            this.toolTip.SetToolTip(this.button5, "表示中の取得画像を破棄します");
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // noofspots
            // 
            this.noofspots.BackColor = System.Drawing.Color.Transparent;
            this.noofspots.Location = new System.Drawing.Point(197, 51);
            this.noofspots.Name = "noofspots";
            this.noofspots.Size = new System.Drawing.Size(121, 19);
            this.noofspots.TabIndex = 76;
            this.toolTip.SetToolTip(this.noofspots, "ダークノイズのPixcel数");
            // 
            // loadFile
            // 
            this.loadFile.FileName = "openFileDialog1";
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.noofspots);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button5);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button4);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.label57);
            this.panel1.Location = new System.Drawing.Point(12, 258);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 105);
            this.panel1.TabIndex = 77;
            // 
            // Dark
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(344, 375);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Darkfram);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dark";
            this.ShowInTaskbar = false;
            this.Text = "ダークフレーム取得";
            this.Load += new System.EventHandler(this.Dark_Load);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Darkfram_MouseWheel);
            this.DoubleClick += new System.EventHandler(this.Darkfram_DoubleClick);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dark_FormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Darkfram_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dark_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.Darkfram)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox Darkfram;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.SaveFileDialog saveFile;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label noofspots;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.OpenFileDialog loadFile;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Panel panel1;
    }
}
