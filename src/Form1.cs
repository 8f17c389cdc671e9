/*
 * Runs a picture-button wizard that installs an input method editor together with its fonts,
 * configuration files and tools. Each wizard page is a set of controls made visible plus a
 * background image; the first page leads to an agreement page, where accepting enables the next
 * step, and then to a directory page. The directory page starts a BackgroundWorker whose
 * install_ime extracts an embedded zip, copies configuration and bin files, installs fonts, places
 * and registers the IME files, writes registry keys and builds Start menu shortcuts, reporting
 * fixed percentages that UpdateProgress turns into status text. The worker field bw, the
 * imeReplaceFlag set while copying IME files, and the complete flag read by OnClosing are the
 * state shared across these steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using IWshRuntimeLibrary;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using System.Management;
using File = System.IO.File;
namespace oyvnInstall
{
    /// <summary>
    /// Form1 的摘要说明。
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Registers an IME file under a layout display text; it returns a keyboard layout handle,
        /// or zero on failure, which regedit_ime checks and system32redirect ignores.
        /// </summary>
        [DllImport("imm32.dll")]
        public static extern Int32 ImmInstallIME(String lpszIMEFileName, string lpszLayoutText);
        /// <summary>
        /// Writes a value into the Fonts section of the per-user profile; installFont uses it to
        /// map each font's face name to its file name.
        /// </summary>
        [DllImport("kernel32.dll",SetLastError=true)]
        static extern Int32 WriteProfileString(String lpszSection, String lpszKeyName, string lpszString)
            ;
        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);
        /// <summary>
        /// Adds a font file to the system font table for the current session, so the font can be
        /// used without a restart.
        /// </summary>
        [DllImport("gdi32")]
        public static extern int AddFontResource(string lpFileName);
        /// <summary>
        /// Takes a font file out of the system font table; removeFont calls it before deleting the
        /// file.
        /// </summary>
        [DllImport("gdi32")]
        public static extern int RemoveFontResource(string lpFileName);

        /// <summary>
        /// Button on the first page; clicking it disposes the form and ends the wizard.
        /// </summary>
        private System.Windows.Forms.PictureBox protocolButton;
        /// <summary>
        /// Next button on the first page; it sits at the same spot as prePB and completePB, so only
        /// one of them is ever visible.
        /// </summary>
        private System.Windows.Forms.PictureBox nextButton;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the install directory. nextPB_Click fills it with a default, the folder dialog can
        /// replace it, and installPB_Click passes it to the worker.
        /// </summary>
        private System.Windows.Forms.TextBox installDirTBox;
        private System.Windows.Forms.PictureBox dirInstallPB;
        private System.Windows.Forms.PictureBox prePB;
        private System.Windows.Forms.PictureBox installPB;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox completePB;
        private System.Windows.Forms.LinkLabel linkLabel1;
        /// <summary>
        /// Next button on the agreement page; it stays disabled until RBtrue is checked.
        /// </summary>
        private System.Windows.Forms.PictureBox nextPB;
        private System.Windows.Forms.PictureBox rtnPB;
        /// <summary>
        /// Back button on the directory page, leading to the agreement page.
        /// </summary>
        private System.Windows.Forms.PictureBox prePB2;
        /// <summary>
        /// Exit button on the directory page; it shares rtnPB_Click with rtnPB.
        /// </summary>
        private System.Windows.Forms.PictureBox rtnPB2;
        private System.Windows.Forms.PictureBox helpPB;
        /// <summary>
        /// Read-only multiline box that shows the agreement text loaded from the form resources.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// Accept choice on the agreement page; checking it enables nextPB.
        /// </summary>
        private System.Windows.Forms.RadioButton RBtrue;
        /// <summary>
        /// Decline choice on the agreement page; checking it disables nextPB again.
        /// </summary>
        private System.Windows.Forms.RadioButton RBfalse;
        /// <summary>
        /// Status line shown once the worker reports progress; UpdateProgress sets its text for
        /// each stage.
        /// </summary>
        private System.Windows.Forms.Label label2;
        // 替换写，true是可以的始终用oyvn.IME，false是不可以的，需要替换
        public bool imeReplaceFlag;
        /// <summary>
        /// Runs install_ime away from the UI thread; it is created and wired once in the
        /// constructor and started by installPB_Click.
        /// </summary>
        private BackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// Set from the sender in DoWork; install_ime and CopyFilesToSpecifyDec call ReportProgress
        /// on it, so it is null until the worker has started.
        /// </summary>
        private BackgroundWorker bw;
        /// <summary>
        /// Relative folder below the system drive root; CopyFilesToSpecifiedDir puts the root in
        /// front of it, for example "C:\" plus this value gives C:\ProgramData\oyvn.
        /// </summary>
        private string prodataPath = "ProgramData\\oyvn";
        /// <summary>
        /// Replaced by install_dir plus "bin\" in CopyFilesToSpecifiedDir before it is used.
        /// </summary>
        private string binPath = "Program Files\\oyvn\\bin";
        /// <summary>
        /// Version tag written into the registry keys and handed to the Win32 helper, which passes
        /// it on to Utility.
        /// </summary>
        private string version = "v1.1";
        /// <summary>
        /// Helper that copies and registers the 64-bit IME with WOW64 file-system redirection
        /// turned off.
        /// </summary>
        private Win32 win32 = new Win32();
        /// <summary>
        /// Set to true by CompletedWork only when the worker finished without an error, so that
        /// OnClosing lets the window close without asking.
        /// </summary>
        private bool complete = false;

        /// <summary>
        /// Shows only the first page: every control that belongs to a later page is hidden, and the
        /// worker is set up before the user can reach the install button.
        /// </summary>
        public Form1()
        {
            // Starts as true; only a failed IME copy in CopyImeFiles, CopyFilesToSpecifiedDir or
            // system32redirect sets it to false, and that later adds a Run entry and a logoff
            // prompt.
            imeReplaceFlag = true;
            InitializeComponent();

            // Hides the agreement, directory and progress controls, leaving protocolButton,
            // nextButton and the background image as the first page.
            nextPB.Visible = false;
            rtnPB.Visible = false;
            helpPB.Visible = false;
            prePB2.Visible = false;
            rtnPB2.Visible = false;
            installDirTBox.Visible = false;
            installPB.Visible = false;
            dirInstallPB.Visible = false;
            prePB.Visible= false;
            progressBar1.Visible = false;
            label1.Visible = false;
            completePB.Visible = false;
            textBox1.Visible = false;
            RBtrue.Visible = false;
            RBfalse.Visible=false;
            //加入安装进度条
            m_BackgroundWorker = new BackgroundWorker();
            // Must be true because the helpers call ReportProgress; BackgroundWorker throws
            // InvalidOperationException from ReportProgress when progress reporting is off.
            m_BackgroundWorker.WorkerReportsProgress = true;
            m_BackgroundWorker.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread, while ProgressChanged and RunWorkerCompleted
            // come back on the UI thread that started the worker, so only those two handlers touch
            // controls.
            m_BackgroundWorker.DoWork += new DoWorkEventHandler(DoWork);
            m_BackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(UpdateProgress);
            m_BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompletedWork);
            
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer code creates a container, so the check avoids
            // a NullReferenceException.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Confirms a cancel before closing, unless installation has completed. Choosing OK goes on
        /// through base.OnClosing; choosing Cancel sets e.Cancel, which keeps the window open, even
        /// while the worker is running.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            // After a successful install the confirmation is skipped and nothing cancels the
            // close.
            if (complete) 
            { 
            } else if (DialogResult.OK ==
                    MessageBox.Show("您确定要取消输入法的安装吗？",
                    "终止程序安装", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                base.OnClosing(e);   
            } 
            else 
            {
            // Cancelling the dialog stops the form from closing.
            e.Cancel = true;
            }       
        }
        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. Buttons of different pages share positions: nextButton, prePB and
        /// completePB are at (650,35); installPB and nextPB are near (650,164); rtnPB and rtnPB2
        /// are near (651,291). The page that is showing is decided only by which of them is
        /// visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.protocolButton = new System.Windows.Forms.PictureBox();
            this.nextButton = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.installDirTBox = new System.Windows.Forms.TextBox();
            this.dirInstallPB = new System.Windows.Forms.PictureBox();
            this.prePB = new System.Windows.Forms.PictureBox();
            this.installPB = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.completePB = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.nextPB = new System.Windows.Forms.PictureBox();
            this.rtnPB = new System.Windows.Forms.PictureBox();
            this.prePB2 = new System.Windows.Forms.PictureBox();
            this.rtnPB2 = new System.Windows.Forms.PictureBox();
            this.helpPB = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.RBtrue = new System.Windows.Forms.RadioButton();
            this.RBfalse = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.protocolButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirInstallPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prePB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.installPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.completePB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prePB2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnPB2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPB)).BeginInit();
            this.SuspendLayout();
            // 
            // protocolButton
            // 
            this.protocolButton.BackColor = System.Drawing.Color.White;
            this.protocolButton.Image = ((System.Drawing.Image)(resources.GetObject("protocolButton.Image")));
            this.protocolButton.Location = new System.Drawing.Point(651, 252);
            this.protocolButton.Name = "protocolButton";
            this.protocolButton.Size = new System.Drawing.Size(37, 117);
            this.protocolButton.TabIndex = 3;
            this.protocolButton.TabStop = false;
            this.protocolButton.Click += new System.EventHandler(this.protocolButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.BackColor = System.Drawing.Color.White;
            this.nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextButton.Image = ((System.Drawing.Image)(resources.GetObject("nextButton.Image")));
            this.nextButton.Location = new System.Drawing.Point(650, 35);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(37, 121);
            this.nextButton.TabIndex = 4;
            this.nextButton.TabStop = false;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(80, 410);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "安装路径";
            // 
            // installDirTBox
            // 
            this.installDirTBox.Location = new System.Drawing.Point(139, 401);
            this.installDirTBox.Name = "installDirTBox";
            this.installDirTBox.Size = new System.Drawing.Size(323, 21);
            this.installDirTBox.TabIndex = 6;
            // 
            // dirInstallPB
            // 
            this.dirInstallPB.Image = ((System.Drawing.Image)(resources.GetObject("dirInstallPB.Image")));
            this.dirInstallPB.Location = new System.Drawing.Point(482, 402);
            this.dirInstallPB.Name = "dirInstallPB";
            this.dirInstallPB.Size = new System.Drawing.Size(24, 21);
            this.dirInstallPB.TabIndex = 7;
            this.dirInstallPB.TabStop = false;
            this.dirInstallPB.Click += new System.EventHandler(this.dirInstallPB_Click);
            // 
            // prePB
            // 
            this.prePB.BackColor = System.Drawing.Color.White;
            this.prePB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prePB.Image = ((System.Drawing.Image)(resources.GetObject("prePB.Image")));
            this.prePB.Location = new System.Drawing.Point(650, 35);
            this.prePB.Name = "prePB";
            this.prePB.Size = new System.Drawing.Size(36, 115);
            this.prePB.TabIndex = 8;
            this.prePB.TabStop = false;
            this.prePB.Click += new System.EventHandler(this.prePB_Click);
            // 
            // installPB
            // 
            this.installPB.BackColor = System.Drawing.Color.White;
            this.installPB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.installPB.Image = ((System.Drawing.Image)(resources.GetObject("installPB.Image")));
            this.installPB.Location = new System.Drawing.Point(650, 164);
            this.installPB.Name = "installPB";
            this.installPB.Size = new System.Drawing.Size(36, 121);
            this.installPB.TabIndex = 9;
            this.installPB.TabStop = false;
            this.installPB.Click += new System.EventHandler(this.installPB_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(82, 402);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(551, 32);
            this.progressBar1.TabIndex = 10;
            this.progressBar1.Visible = false;
            // 
            // completePB
            // 
            this.completePB.BackColor = System.Drawing.Color.White;
            this.completePB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.completePB.Image = ((System.Drawing.Image)(resources.GetObject("completePB.Image")));
            this.completePB.Location = new System.Drawing.Point(650, 35);
            this.completePB.Name = "completePB";
            this.completePB.Size = new System.Drawing.Size(36, 121);
            this.completePB.TabIndex = 12;
            this.completePB.TabStop = false;
            this.completePB.Visible = false;
            this.completePB.Click += new System.EventHandler(this.completePB_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.linkLabel1.Location = new System.Drawing.Point(80, 437);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(131, 12);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://ime.example";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // nextPB
            // 
            this.nextPB.BackColor = System.Drawing.Color.White;
            this.nextPB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextPB.Image = ((System.Drawing.Image)(resources.GetObject("nextPB.Image")));
            this.nextPB.Location = new System.Drawing.Point(650, 164);
            this.nextPB.Name = "nextPB";
            this.nextPB.Size = new System.Drawing.Size(36, 125);
            this.nextPB.TabIndex = 15;
            this.nextPB.TabStop = false;
            this.nextPB.Click += new System.EventHandler(this.nextPB_Click);
            // 
            // rtnPB
            // 
            this.rtnPB.BackColor = System.Drawing.Color.White;
            this.rtnPB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rtnPB.Image = ((System.Drawing.Image)(resources.GetObject("rtnPB.Image")));
            this.rtnPB.Location = new System.Drawing.Point(653, 291);
            this.rtnPB.Name = "rtnPB";
            this.rtnPB.Size = new System.Drawing.Size(36, 115);
            this.rtnPB.TabIndex = 16;
            this.rtnPB.TabStop = false;
            this.rtnPB.Click += new System.EventHandler(this.rtnPB_Click);
            // 
            // prePB2
            // 
            this.prePB2.BackColor = System.Drawing.Color.White;
            this.prePB2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prePB2.Image = ((System.Drawing.Image)(resources.GetObject("prePB2.Image")));
            this.prePB2.Location = new System.Drawing.Point(650, 36);
            this.prePB2.Name = "prePB2";
            this.prePB2.Size = new System.Drawing.Size(36, 115);
            this.prePB2.TabIndex = 17;
            this.prePB2.TabStop = false;
            this.prePB2.Click += new System.EventHandler(this.prePB2_Click);
            // 
            // rtnPB2
            // 
            this.rtnPB2.BackColor = System.Drawing.Color.White;
            this.rtnPB2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rtnPB2.BackgroundImage")));
            this.rtnPB2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rtnPB2.Location = new System.Drawing.Point(651, 291);
            this.rtnPB2.Name = "rtnPB2";
            this.rtnPB2.Size = new System.Drawing.Size(36, 115);
            this.rtnPB2.TabIndex = 18;
            this.rtnPB2.TabStop = false;
            this.rtnPB2.Click += new System.EventHandler(this.rtnPB_Click);
            // 
            // helpPB
            // 
            this.helpPB.BackColor = System.Drawing.Color.White;
            this.helpPB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpPB.Image = ((System.Drawing.Image)(resources.GetObject("helpPB.Image")));
            this.helpPB.Location = new System.Drawing.Point(651, 254);
            this.helpPB.Name = "helpPB";
            this.helpPB.Size = new System.Drawing.Size(36, 115);
            this.helpPB.TabIndex = 19;
            this.helpPB.TabStop = false;
            this.helpPB.Click += new System.EventHandler(this.helpPB_Click);
            // 
            // textBox1
            // 
            this.textBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Font = new System.Drawing.Font("幼圆", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.ForeColor = System.Drawing.Color.Black;
            this.textBox1.Location = new System.Drawing.Point(255, 19);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(302, 387);
            this.textBox1.TabIndex = 20;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // RBtrue
            // 
            this.RBtrue.AutoSize = true;
            this.RBtrue.BackColor = System.Drawing.Color.White;
            this.RBtrue.Location = new System.Drawing.Point(586, 55);
            this.RBtrue.Name = "RBtrue";
            this.RBtrue.Size = new System.Drawing.Size(14, 13);
            this.RBtrue.TabIndex = 21;
            this.RBtrue.TabStop = true;
            this.RBtrue.UseVisualStyleBackColor = false;
            this.RBtrue.CheckedChanged += new System.EventHandler(this.RBtrue_CheckedChanged);
            // 
            // RBfalse
            // 
            this.RBfalse.AutoSize = true;
            this.RBfalse.BackColor = System.Drawing.Color.White;
            this.RBfalse.Location = new System.Drawing.Point(586, 228);
            this.RBfalse.Name = "RBfalse";
            this.RBfalse.Size = new System.Drawing.Size(14, 13);
            this.RBfalse.TabIndex = 22;
            this.RBfalse.TabStop = true;
            this.RBfalse.UseVisualStyleBackColor = false;
            this.RBfalse.CheckedChanged += new System.EventHandler(this.RBfalse_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(82, 384);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 23;
            this.label2.Text = "label2";
            this.label2.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(700, 450);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.RBfalse);
            this.Controls.Add(this.RBtrue);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.helpPB);
            this.Controls.Add(this.rtnPB2);
            this.Controls.Add(this.prePB2);
            this.Controls.Add(this.rtnPB);
            this.Controls.Add(this.nextPB);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.completePB);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.installPB);
            this.Controls.Add(this.prePB);
            this.Controls.Add(this.dirInstallPB);
            this.Controls.Add(this.installDirTBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.protocolButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(716, 489);
            this.MinimumSize = new System.Drawing.Size(716, 489);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "奥云蒙古文输入法";
            ((System.ComponentModel.ISupportInitialize)(this.protocolButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirInstallPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prePB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.installPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.completePB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prePB2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtnPB2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPB)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Worker entry point; e.Argument is the install directory text given to RunWorkerAsync.
        /// Any exception thrown by install_ime ends the work and arrives as e.Error in
        /// CompletedWork.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // bw must be set before install_ime runs, since every stage reports through it.
            bw = sender as BackgroundWorker;
            install_ime((string)e.Argument);
        }
        /// <summary>
        /// Maps each reported percentage to a background image and status text. Values without a
        /// case, such as 85 and 95, only move the bar; for example 60 shows back5 with the font
        /// message, and 100 shows back6 and hides the bar.
        /// </summary>
        private void UpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            label2.Visible = true;
            progressBar1.Visible = true;
            int getValue = e.ProgressPercentage;
            // The reported values 5 to 100 all lie within the bar's default 0–100 range.
            progressBar1.Value = getValue;
            switch (getValue)
            {
                case 5:
                    this.BackgroundImage = Properties.Resources.back3;
                    label2.Text = "正在创建目录....";
                    break;
                case 10:
                    this.BackgroundImage = Properties.Resources.back3;
                    label2.Text = "正在解压DLL资源文件....";
                    break;
                case 20:
                    this.BackgroundImage = Properties.Resources.back3;
                    label2.Text = "正在解压资源文件....";
                    break;
                case 30:
                    this.BackgroundImage = Properties.Resources.back5;
                    label2.Text = "正在创建输入法目录....";
                    break;
                case 40:
                    this.BackgroundImage = Properties.Resources.back5;
                    label2.Text = "正在创建配置文件....";
                    break;
                case 60:
                    this.BackgroundImage = Properties.Resources.back5;
                    label2.Text = "正在安装字体文件....";
                    break;
                case 70:
                    this.BackgroundImage = Properties.Resources.back4;
                    label2.Text = "正在复制输入法IME文件....";
                    break;
                case 80:
                    this.BackgroundImage = Properties.Resources.back4;
                    label2.Text = "正在对输入法进行注册....";
                    break;
                case 90:
                    this.BackgroundImage = Properties.Resources.back4;
                    label2.Text = "正在创建快捷方式....";
                    break;
                case 100:
                    this.BackgroundImage = Properties.Resources.back6;
                    label2.Text = "输入法安装完成，欢迎使用....";
                    progressBar1.Visible = false;
                    break;
            }
        }
        /// <summary>
        /// Runs on the UI thread after install_ime returns or throws. Only a run with no error and
        /// no cancellation sets complete, so after a failure closing the window still asks for
        /// confirmation.
        /// </summary>
        private void CompletedWork(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) // if an exception occurred during DoWork,
                MessageBox.Show(("Error" + e.Error.Message));
            else if (e.Cancelled)
                MessageBox.Show("Canceled");
            else
            {
                complete = true;
            }
            
        }
        /// <summary>
        /// 下一步按钮事件，显示安装目录选择界面，同时隐藏上一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nextButton_Click(object sender, System.EventArgs e)
        {
            // Moves to the agreement page: the first-page and directory controls are hidden, and
            // the agreement text, radio buttons, back, exit and next buttons are shown.
            label1.Visible = false;
            installDirTBox.Visible = false;
            installPB.Visible = false;
            dirInstallPB.Visible = false;
            prePB.Visible = true;
            protocolButton.Visible = false;
            rtnPB.Visible = true;
            nextPB.Visible = true;
            this.BackgroundImage = Properties.Resources.back2;
            nextButton.Visible = false;
            textBox1.Visible = true;
            RBtrue.Visible = true;
            RBfalse.Visible = true;
            // Next is disabled until the accept radio button is checked.
            nextPB.Enabled = false;
        

        }

        /// <summary>
        /// 安装目录选定对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dirInstallPB_Click(object sender, System.EventArgs e)
        {
            // Shows a folder picker; only OK copies the choice, so cancelling leaves the text box
            // as it was. The path it returns has no trailing backslash, which install_ime adds.
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                installDirTBox.Text = folderDlg.SelectedPath;
            }
        }

        /// <summary>
        /// Returns from the agreement page to the first page by hiding every agreement control and
        /// showing protocolButton and nextButton again.
        /// </summary>
        private void prePB_Click(object sender, System.EventArgs e)
        {
            label1.Visible = false;
            installDirTBox.Visible = false;
            installPB.Visible = false;
            dirInstallPB.Visible = false;
            prePB.Visible = false;
            rtnPB.Visible = false;
            nextPB.Visible = false;
            RBtrue.Visible = false;
            RBfalse.Visible = false;
            textBox1.Visible = false;
            this.BackgroundImage = Properties.Resources.back1;
            protocolButton.Visible = true;
            nextButton.Visible = true;
        }

        /// <summary>
        /// Writes the embedded zip resource to install_path + "resource.zip" and extracts it into
        /// install_path + "resource". install_path must end with a backslash because names are
        /// joined by plain concatenation, and install_ime makes sure of that. Callers read the
        /// contents from "resource\resource\", so the archive holds its own top-level resource
        /// folder. It returns 0 when the resource cannot be found and 1 after extraction.
        /// </summary>
        private int Extracting_resource_files(string install_path)
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            Stream s = null;
            try
            {
                // GetManifestResourceStream returns null for a missing name, which the check below
                // turns into 0; an exception also yields 0.
                s = entryAssembly.GetManifestResourceStream("oyvnInstall.resource.zip");
            }
            catch
            {
                return 0;
            }

            if (s == null)
                return 0;
            
            // The whole resource is read into one byte array in a single Read, so the zip's length
            // must fit in an int.
            int iFileLength = (int)s.Length;

            byte[] b = new byte[iFileLength];
            s.Read(b, 0, iFileLength);
            // A failure to create the folder is swallowed; WriteAllBytes then throws, and the
            // exception reaches the worker's error result.
            if (!Directory.Exists(install_path))
            {
                try
                {
                    Directory.CreateDirectory(install_path);
                }
                catch
                {
                }
            }
            // WriteAllBytes replaces any zip left by an earlier run. ExtractToDirectory, by
            // contrast, throws when an extracted file already exists, which is why install_ime
            // deletes the resource folder before extracting.
            File.WriteAllBytes(install_path + "resource.zip", b);
            s.Close();
            // 使用 ZipFile 解压缩
            ZipFile.ExtractToDirectory(install_path + "resource.zip", install_path + "resource");
            return 1;
            
        
        }

        /// <summary>
        /// Mirrors a folder tree recursively: the destination is wiped and recreated, then
        /// subfolders are copied through recursive calls and files are copied one by one. It
        /// returns 0 when the destination cannot be created or the source is missing, and 1
        /// otherwise; results of the recursive calls and failed file copies are ignored. Because
        /// the wipe runs before the source check, a missing source leaves an empty destination.
        /// </summary>
        private int CopyFiles(string varFromDirectory, string varToDirectory)
        {

            if (Directory.Exists(varToDirectory))
            {
                try
                {
                    // Deleting first removes files that are no longer in the source and lets
                    // File.Copy below run without overwrite.
                    Directory.Delete(varToDirectory, true);
                }
                catch
                {

                }
            }
            try
            {
                Directory.CreateDirectory(varToDirectory);
            }
            catch
            {
            }
            if (!Directory.Exists(varToDirectory))
            {
                return 0;
            }
            if (!Directory.Exists(varFromDirectory))
            {
                return 0;
            }
            // Example: with source "X\oyvn" holding a subfolder "skin", the recursive call copies
            // "X\oyvn\skin" to destination + "\skin".
            string[] directories = Directory.GetDirectories(varFromDirectory);
            if (directories.Length > 0)
            {
                foreach(string d in directories)
                {
                    CopyFiles(d, varToDirectory + "\\" + Path.GetFileName(d));

                }
            }
            string[] files = Directory.GetFiles(varFromDirectory);
            if (files.Length > 0)
            {
                foreach (string s in files)
                {
                    try
                    {
                        // Copies without overwrite; a failure such as a locked or leftover file
                        // skips that file and copying carries on.
                        File.Copy(s, varToDirectory + "\\" + Path.GetFileName(s));
                    }
                    catch
                    {
                    }

                }
            }
            return 1;
        }
        /// <summary>
        /// Registers the IME file in %WINDIR%\System32 and shows a message when the returned handle
        /// is zero. It returns true in every case, and install_ime ignores the result. On 64-bit
        /// systems system32redirect has already called ImmInstallIME for the same path with
        /// redirection turned off.
        /// </summary>
        private bool regedit_ime()
        {
            int rep = ImmInstallIME(Environment.GetEnvironmentVariable("WINDIR") + "\\System32\\oyvn.ime", "奥云蒙古文输入法");

            if (rep == 0)
            {
                MessageBox.Show("语言栏显示失败");
            }
            
            return true;
        }
        #region 是否是64位机器
       /// <summary>
       /// Asks WMI for Win32_Processor.AddressWidth, which is 64 on a 64-bit operating system. With
       /// several processors the last one wins. If WMI throws or returns no rows, int.Parse of the
       /// empty string throws FormatException, and the catch returns false, so the machine is
       /// treated as 32-bit.
       /// </summary>
       public bool Is64BitSystem()
        {
            try
            {
                string addressWidth = string.Empty;

                ConnectionOptions connOptions = new System.Management.ConnectionOptions();
                ManagementScope scope = new ManagementScope("\\\\localhost", connOptions);
                ObjectQuery sqlquery = new System.Management.ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, sqlquery);
                ManagementObjectCollection managementObjectCollection = searcher.Get();

                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    addressWidth = managementObject["AddressWidth"].ToString();
                }

                int result = int.Parse(addressWidth);

                if (result == 64)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        #endregion 是否是64位机器

       #region 判断是否是win8或win8.1
       /// <summary>
       /// Compares the reported OS version with 6.2. For example 6.1.7601 compares below and gives
       /// false, while 6.2.9200 and 10.0 compare equal or above and give true. install_ime uses the
       /// result to offer a logoff.
       /// </summary>
       public bool IsWin8OrLater()
       {
          
           Version osVersion = System.Environment.OSVersion.Version;
           Version compareVersion = new Version(6, 2);
           if (osVersion.CompareTo(compareVersion) >= 0)
           {
               return true;
           }
           else
           {
               return false;
           }
       }
       #endregion
        /// <summary>
        /// Installs nine fonts from install_dir + "resource\resource\font\" into %WINDIR%\Fonts.
        /// For each font the file is copied, loaded with AddFontResource and recorded under its
        /// face name with WriteProfileString. When a file of the same name is already there,
        /// removeFont unloads and deletes it first.
        /// </summary>
        private void installFont(string install_dir)
        {
            string system_font_dir = Environment.GetEnvironmentVariable("WINDIR") + "\\Fonts";
            string text1 = "LD-MONG-HT.ttf";
            string text2 = "LD-MONG-KT.ttf";
            string text3 = "LD-MONG-XWT.ttf";
            string text4 = "LD-MONG-BT.ttf";
            string text5 = "LD-MONG-CHT.ttf";
            string text6 = "LD-MONG-HWT.ttf";
            string text7 = "LD-MONG-SGT.ttf";
            string text8 = "LD-MONG-AGLT.ttf";
            string text9 = "LD-MONG-MBT.ttf";
            string fontName1 = "Oyun Har_a Tig";
            string fontName2 = "Oyun Gar Biqimel Tig";
            string fontName3 = "Oyun Sonin Tig";
            string fontName4 = "Oyun Qagan Tig";
            string fontName5 = "Oyun Garqag Tig";
            string fontName6 = "Oyun Hawang Tig";
            string fontName7 = "Oyun Gurban Ulus Tig";
            string fontName8 = "Oyun Agula Tig";
            string fontName9 = "Oyun MBT";
            // The loop body runs exactly once: both the success path and the catch end in break.
            // The loop only serves as a way to jump out on the first failure.
            while (true)
            {
                try
                {
                    string str = system_font_dir + "\\" + text1;
                    if (!File.Exists(str))
                    {
                        File.Copy(install_dir+"resource\\resource\\font\\"+text1, str);
                        AddFontResource(str);
                        WriteProfileString("Fonts", fontName1, text1);
                    }
                    else
                    {
                        // removeFont's result is not checked; if the old file could not be
                        // deleted, the File.Copy below throws because it does not overwrite, and
                        // the remaining fonts are skipped.
                        removeFont(str);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text1, str);
                        AddFontResource(str);
                        WriteProfileString("Fonts", fontName1, text1);
                    }
                    string str2 = system_font_dir + "\\" + text2;
                    if (!File.Exists(str2))
                    {
                        File.Copy(install_dir+"resource\\resource\\font\\"+text2, str2);
                        AddFontResource(str2);
                        WriteProfileString("Fonts", fontName2, text2);
                    }
                    else
                    {
                        removeFont(str2);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text2, str2);
                        AddFontResource(str2);
                        WriteProfileString("Fonts", fontName2, text2);
                    }
                    string str3 = system_font_dir + "\\" + text3;
                    if (!File.Exists(str3))
                    {
                        File.Copy(install_dir+"resource\\resource\\font\\"+text3, str3);
                        AddFontResource(str3);
                        WriteProfileString("Fonts", fontName3, text3);
                    }
                    else
                    {
                        removeFont(str3);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text3, str3);
                        AddFontResource(str3);
                        WriteProfileString("Fonts", fontName3, text3);
                    }
                    string str4 = system_font_dir + "\\" + text4;
                    if (!File.Exists(str4))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text4, str4);
                        AddFontResource(str4);
                        WriteProfileString("Fonts", fontName4, text4);
                    }
                    else
                    {
                        removeFont(str4);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text4, str4);
                        AddFontResource(str4);
                        WriteProfileString("Fonts", fontName4, text4);
                    }
                    string str5 = system_font_dir + "\\" + text5;
                    if (!File.Exists(str5))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text5, str5);
                        AddFontResource(str5);
                        WriteProfileString("Fonts", fontName5, text5);
                    }
                    else
                    {
                        removeFont(str5);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text5, str5);
                        AddFontResource(str5);
                        WriteProfileString("Fonts", fontName5, text5);
                    }
                    string str6 = system_font_dir + "\\" + text6;
                    if (!File.Exists(str6))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text6, str6);
                        AddFontResource(str6);
                        WriteProfileString("Fonts", fontName6, text6);
                    }
                    else
                    {
                        removeFont(str6);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text6, str6);
                        AddFontResource(str6);
                        WriteProfileString("Fonts", fontName6, text6);
                    }
                    string str7 = system_font_dir + "\\" + text7;
                    if (!File.Exists(str7))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text7, str7);
                        AddFontResource(str7);
                        WriteProfileString("Fonts", fontName7, text7);
                    }
                    else
                    {
                        removeFont(str7);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text7, str7);
                        AddFontResource(str7);
                        WriteProfileString("Fonts", fontName7, text7);
                    }
                    string str8 = system_font_dir + "\\" + text8;
                    if (!File.Exists(str8))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text8, str8);
                        AddFontResource(str8);
                        WriteProfileString("Fonts", fontName8, text8);
                    }
                    else
                    {
                        removeFont(str8);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text8, str8);
                        AddFontResource(str8);
                        WriteProfileString("Fonts", fontName8, text8);
                    }
                    string str9 = system_font_dir + "\\" + text9;
                    if (!File.Exists(str9))
                    {
                        File.Copy(install_dir + "resource\\resource\\font\\" + text9, str9);
                        AddFontResource(str9);
                        WriteProfileString("Fonts", fontName9, text9);
                    }
                    else
                    {
                        removeFont(str9);
                        File.Copy(install_dir + "resource\\resource\\font\\" + text9, str9);
                        AddFontResource(str9);
                        WriteProfileString("Fonts", fontName9, text9);
                    }

                    break;
                }
                catch
                {
                    // Any failure leaves the fonts handled so far installed and skips the rest,
                    // and no error is shown.
                    break;
                }
            }
            
        }
        /// <summary>
        /// Unloads a font from the session and then deletes its file. It returns 0 only when
        /// File.Delete throws, such as for a locked file; File.Delete on a missing file does not
        /// throw, so that case returns 1.
        /// </summary>
        public static int removeFont(string fontpath)
        {
            RemoveFontResource(fontpath);
            try
            {

                File.Delete(fontpath);
            }
            catch (Exception)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The copy stage that install_ime runs: configuration, then bin files, then fonts, then
        /// IME files, with progress 30, 40, 60 and 70 reported after each. installDirStr ends with
        /// a backslash; for "D:\oyvn\" the bin files go to "D:\oyvn\bin" and the configuration goes
        /// to the common application data folder plus "\oyvn".
        /// </summary>
        private void CopyFilesToSpecifyDec(string installDirStr)
        {
            string resourceDir = "resource\\resource";
            // CommonApplicationData is the machine-wide data folder, commonly C:\ProgramData, so
            // the configuration is shared by all users.
            string configDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            configDir += "\\oyvn";
            // The return value of CopyFiles is ignored here, so a missing source leaves an empty
            // folder without any message.
            CopyFiles( installDirStr+resourceDir+ "\\oyvn", configDir);
            bw.ReportProgress(30);
            CopyFiles(installDirStr + resourceDir + "\\bin", installDirStr + "bin");
            bw.ReportProgress(40);
            installFont(installDirStr);
            bw.ReportProgress(60);
            CopyImeFiles(installDirStr);
            bw.ReportProgress(70);

        }
        /// <summary>
        /// On 64-bit systems this places the 64-bit IME in the real System32 and the 32-bit IME in
        /// SysWoW64, both named oyvn.ime. On 32-bit systems only the 32-bit IME goes to System32.
        /// A failed copy sets imeReplaceFlag to false, as CopyFilesToSpecifiedDir does.
        /// </summary>
        private void CopyImeFiles(string installDirStr)
        {
            // Paths are built from %WINDIR%; Windows paths ignore case, so "SysWoW64" matches the
            // SysWOW64 folder.
            string windirPath = Environment.GetEnvironmentVariable("WINDIR");
            string strSysWow64Path = windirPath + "\\SysWoW64\\";
            string strSystem32Path = windirPath + "\\System32\\";
            // On 64-bit systems the real System32 can only be reached with WOW64 redirection
            // turned off, so that copy goes through system32redirect, while the 32-bit IME is
            // copied to SysWOW64 directly.
            if (Is64BitSystem())
            {
                try
                {
                    // The version must be set before system32redirect, which passes it on to
                    // Utility.
                    win32.setVersion(version);
                    // Replaces the default true with the result of the 64-bit copy; the SysWOW64
                    // copy below can then only lower it to false.
                    imeReplaceFlag = win32.system32redirect(installDirStr, strSystem32Path);
                    if (Directory.Exists(strSysWow64Path))
                    {
                        // The old file is deleted first, but a failed delete is ignored; the
                        // overwriting Copy below is still tried, and its failure is what marks the
                        // replacement as failed.
                        if (File.Exists(strSysWow64Path + "oyvn.ime"))
                        {
                            try
                            {
                                File.Delete(strSysWow64Path + "oyvn.ime");
                            }
                            catch
                            {
                            }
                        }

                        try
                        {
                            File.Copy(installDirStr + "resource\\resource\\oyvn32.ime", strSysWow64Path + "oyvn.ime", true);
                        }
                        catch
                        {
                            imeReplaceFlag = false;
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // On 32-bit systems only oyvn32.ime is placed, as oyvn.ime in System32, with the
                // same delete-then-overwrite order.
                try
                {
                    if (Directory.Exists(strSystem32Path))
                    {
                        if (File.Exists(strSystem32Path + "oyvn.ime"))
                        {
                            try
                            {
                                File.Delete(strSystem32Path + "oyvn.ime");
                            }
                            catch
                            {
                            }
                        }
                        // 拷贝
                        try
                        {
                            File.Copy(installDirStr + "resource\\resource\\oyvn32.ime", strSystem32Path + "oyvn.ime", true);
                        }
                        catch
                        {
                            imeReplaceFlag = false;
                        }
                    }
                }
                catch
                {
                }
            }


        }
        /// <summary>
        /// Another copy stage with its own paths: configuration goes to prodataPath on the system
        /// drive and bin files go to install_dir + "bin\". The copies, the font install and the IME
        /// placement run, with progress 30, 40, 60 and 70, in the branch where prodataPath already
        /// existed, which then returns 1. When the folder was missing it is only created and 0 is
        /// returned.
        /// </summary>
        private int CopyFilesToSpecifiedDir(string install_dir)
        {
            //复制文件到安装目录
            string WindirPath = System.Environment.GetEnvironmentVariable("windir");
            string systemPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            string strSystem32Path = WindirPath + "\\System32\\";
            string strSysWow64Path = WindirPath + "\\SysWOW64\\"; //syswow64
            // Substring(0, 3) keeps the drive root of the System folder; for "C:\Windows\system32"
            // this is "C:\", which gives "C:\ProgramData\oyvn".
            prodataPath = systemPath.Substring(0, 3) + prodataPath;
          
            binPath = install_dir + "bin\\";

            int flag = 0;
            // Queried once before any copying so both IME branches below use the same answer.
            bool is64BitSys = Is64BitSystem();
            if (!Directory.Exists(prodataPath))
            {
                try
                {
                    Directory.CreateDirectory(prodataPath);
                }
                catch
                {
                }
            }
            else
            {

                try
                {
                    // The folder is deleted and recreated to start empty; failures are swallowed,
                    // and CopyFiles wipes the destination again anyway.
                    Directory.Delete(prodataPath, true);
                    Directory.CreateDirectory(prodataPath);

                }
                catch
                {
                }
                // The source ends with a backslash; Directory.GetDirectories still returns full
                // child paths, so the recursive names in CopyFiles come out as plain folder names.
                flag = CopyFiles(install_dir + "resource\\resource\\oyvn\\", prodataPath);
                if (flag == 0)
                {
                    MessageBox.Show("拷贝失败！");
                }// 拷贝文件 配置等相关信息
                // Reported only when bw is set, so this method can only run on the worker thread
                // after DoWork.
                bw.ReportProgress(30);
                if (!Directory.Exists(binPath))
                {
                    try
                    {
                        Directory.CreateDirectory(binPath);
                    }
                    catch
                    {
                    }
                }
                flag = 0;
                flag = CopyFiles(install_dir + "resource\\resource\\bin\\", binPath);
                if (flag == 0)
                {
                    MessageBox.Show("拷贝失败！");
                }// 拷贝文件 配置等相关信息  bin目录
                bw.ReportProgress(40);
                installFont(install_dir);
                bw.ReportProgress(60);
                if (is64BitSys)
                {

                    try
                    {
                        win32.setVersion(version);
                        // Like CopyImeFiles, the 64-bit copy result becomes the flag and the
                        // SysWOW64 copy can only set it to false.
                        imeReplaceFlag = win32.system32redirect(install_dir, strSystem32Path);
                        if (Directory.Exists(strSysWow64Path))
                        {
                            if (File.Exists(strSysWow64Path + "oyvn.ime"))
                            {
                                try
                                {
                                    File.Delete(strSysWow64Path + "oyvn.ime");
                                }
                                catch
                                {
                                }
                            }
                            try
                            {
                                File.Copy(install_dir + "resource\\resource\\oyvn32.ime", strSysWow64Path + "oyvn.ime", true);
                            }
                            catch
                            {
                                imeReplaceFlag = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        if (Directory.Exists(strSystem32Path))
                        {
                            if (File.Exists(strSystem32Path + "oyvn.ime"))
                            {
                                try
                                {
                                    File.Delete(strSystem32Path + "oyvn.ime");
                                }
                                catch
                                {
                                }
                            }
                            // 拷贝IME到system32目录
                            try
                            {
                                File.Copy(install_dir + "resource\\resource\\oyvn32.ime", strSystem32Path + "oyvn.ime", true);
                            }
                            catch
                            {
                                imeReplaceFlag = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Reported only after the IME placement in either branch.
                bw.ReportProgress(70);
                return 1;
            }
            return 0;
        }
        /// <summary>
        ///启动菜单快捷设置
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private int StartMenu(string path)
        {
            // Rebuilds the product's folder in the current user's Start menu Programs folder: the
            // old folder is deleted, then shortcuts are created for the uninstaller (in a
            // subfolder), the help file, the about tool and the repair tool, all under path +
            // "bin\". path must end with a backslash. Every failure is swallowed and 1 is always
            // returned.
            string menu_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Programs);
            try
            {
                // Deleting the old folder first removes shortcuts from an earlier install that are
                // no longer created.
                if (Directory.Exists(menu_path + "\\奥云输入法"))
                {
                    try
                    {
                        Directory.Delete(menu_path + "\\奥云输入法", true);

                    }
                    catch
                    {
                    }
                }
                // The parent folder must be created before the uninstall subfolder; if creation
                // throws, the outer catch skips every shortcut and the Run entry.
                Directory.CreateDirectory(menu_path + "\\奥云输入法");
                Directory.CreateDirectory(menu_path + "\\奥云输入法\\输入法卸载");
                //目录下建立输入法卸载文件夹
                string uninstallPath = menu_path + "\\奥云输入法\\输入法卸载\\";
                //创建卸载快捷方式
                WshShell shell = new WshShellClass();
                IWshShortcut wsc;
                // CreateShortcut only prepares a shortcut object for that .lnk path; nothing is
                // written until Save.
                wsc = (IWshShortcut)shell.CreateShortcut(uninstallPath + "输入法卸载.lnk");
                wsc.TargetPath = path + "bin\\Uninstall.exe";
                wsc.Arguments = "";
                wsc.Description = "输入法卸载";
                wsc.WorkingDirectory = path + "bin\\";
                wsc.IconLocation = path + "bin\\Uninstall.exe,0";
                // In Windows Script Host shortcuts, 1 means the target opens in a normal window.
                wsc.WindowStyle = 1;
                wsc.Save();// 创建快捷方式
                //在此文件夹下重新创建使用向导
                uninstallPath = menu_path + "\\奥云输入法\\";
                shell = new WshShellClass();
                wsc = (IWshShortcut)shell.CreateShortcut(uninstallPath + "奥云输入法使用向导.lnk");
                wsc.TargetPath = path + "bin\\奥云输入法使用向导.chm";
                wsc.Arguments = "";
                wsc.Description = "奥云输入法使用向导";
                wsc.WorkingDirectory = path + "bin\\";
                wsc.WindowStyle = 1;
                wsc.Save();// 创建快捷方式

                shell = new WshShellClass();
                wsc = (IWshShortcut)shell.CreateShortcut(uninstallPath + "关于输入法.lnk");
                wsc.TargetPath = path + "bin\\aboutOyvn.exe";
                wsc.Arguments = "";
                wsc.Description = "关于输入法";
                wsc.WorkingDirectory = path + "bin\\";
                wsc.IconLocation = path + "bin\\aboutOyvn.exe,0";
                wsc.WindowStyle = 1;
                wsc.Save();// 创建快捷方式

                shell = new WshShellClass();
                wsc = (IWshShortcut)shell.CreateShortcut(uninstallPath + "输入法修复器.lnk");
                wsc.TargetPath = path + "bin\\imeRepair.exe";
                wsc.Arguments = "";
                wsc.Description = "修复输入法";
                wsc.WorkingDirectory = path + "bin\\";
                wsc.IconLocation = path + "bin\\imeRepair.exe,0";
                wsc.WindowStyle = 1;
                wsc.Save();// 创建快捷方式
                // When an IME file could not be replaced, a Run value under HKCU is added so that
                // imeReplace.exe from the bin folder starts at this user's next logon; install_ime
                // then offers a logoff.
                if (!imeReplaceFlag)
                {
                    try
                    {
                        RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser;
                        // OpenSubKey returns null for a missing key; SetValue would then throw
                        // NullReferenceException, which the empty catch absorbs.
                        RegistryKey run = hkcu.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

                        run.SetValue("oyunImeReplace", path + "bin\\imeReplace.exe");
                      
                        run.Flush();
                        run.Close();


                    }
                    catch
                    {
                        
                    }
                }
            }
            catch
            {
            }
            return 1;
        }
        /// <summary>
        /// Runs the whole installation on the worker thread in this order: prepare the folder,
        /// extract (5, 10, 20), copy stage (30–70), register the IME (80), registry keys (85),
        /// Start menu (90, then 95 and 100), then clean-up or logoff prompts. It returns 0 only
        /// when the folder cannot be created; that path returns normally, so the worker still
        /// completes without an error.
        /// </summary>
        private int install_ime(string path)
        {
            int flag = 0;
  
            // Adds the trailing backslash every later concatenation relies on; for example
            // "D:\oyvn" becomes "D:\oyvn\".
            if (path.EndsWith("\\"))
            {
            }
            else
            {
                path = path + "\\";
            }
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch
                {
                    MessageBox.Show("安装失败！");
                    return 0;
                }
            }
            else
            {
                try
                {
                    // Only the folder extracted by an earlier install is deleted before extraction.
                    Directory.Delete(path + "resource", true);
                    // Deleting throws when no resource folder exists yet and the catch ignores it;
                    // CreateDirectory on an existing path does nothing.
                    Directory.CreateDirectory(path);
                }
                catch
                {
                }
            }
            // 5 and 10 are reported one after the other; UpdateProgress handles both in order on
            // the UI thread, so the second message replaces the first at once.
            bw.ReportProgress(5);
                //先判断文件目录是否存在，如果已存在，则删除。
            bw.ReportProgress(10);

            // Only this first call's result is stored in flag; the calls below ignore their
            // results.
            flag = Extracting_resource_files(path);
            // When the extracted folder exists, it is deleted and extracted once more.
            if (!Directory.Exists(path+"resource"))
            {
                Extracting_resource_files(path);// 解压文件 
            }
            else
            {
                try
                {
                    Directory.Delete(path + "resource", true);
                    Extracting_resource_files(path);
                }
                catch
                {
                }
            }
            // Tries up to five more extractions while the stored flag is 0, that is, while the
            // first call found no embedded resource.
            for (int kk = 0; kk < 5;kk++ )
            {
                if (flag == 0)
                {
                    Extracting_resource_files(path);// 解压文件 
                }
                else
                {
                    break;
                }
            }
            bw.ReportProgress(20);
            // Fonts and files are copied before the IME is registered, because regedit_ime expects
            // oyvn.ime already in System32.
            CopyFilesToSpecifyDec(path);// 拷贝文件 配置等相关信息
            regedit_ime();
            bw.ReportProgress(80);
            // Writes HKLM keys, which needs administrator rights; an exception here ends the
            // worker and shows up as e.Error in CompletedWork.
            WriteToRegedit2(path);// 注册表操作
            bw.ReportProgress(85);
            StartMenu(path);// 开始菜单
            bw.ReportProgress(90);
            bw.ReportProgress(95);
            bw.ReportProgress(100);

       
            // When the flag is false the extracted files and zip are kept and a logoff is offered.
            // When it is true, both are deleted.
            if (!imeReplaceFlag)
            {
                if (DialogResult.OK ==
                    MessageBox.Show(null, "需要注销系统才能完成安装，是否立即注销？",
                    "安装输入法", MessageBoxButtons.OKCancel))
                {
                    // LogOff ends the user's session; this runs on the worker thread while the
                    // wizard is still open.
                    ExitWindowsEx(ExitWindows.LogOff, ShutdownReason.MajorOther);
                }
            }
            else
            {
                Directory.Delete(path + "resource", true);
                File.Delete(path + "resource.zip");
            }
            //判断是否是win8.1或者是win8 如果是则添加重启
            if (IsWin8OrLater())
            {
                if (DialogResult.OK ==
                    MessageBox.Show(null, "需要注销系统才能完成安装，是否立即注销？",
                    "安装输入法", MessageBoxButtons.OKCancel))
                {
                    ExitWindowsEx(ExitWindows.LogOff, ShutdownReason.MajorOther);
                }
            }
            
            return 1;
        }

        /// <summary>
        /// Flag values for ExitWindowsEx; 0 is the log-off request.
        /// </summary>
        public enum ExitWindows : uint
        {
            LogOff = 0x00,
        }
        /// <summary>
        /// Shutdown reason codes; 0 stands for the "other" major and minor reasons, and both names
        /// have the same value.
        /// </summary>
        public enum ShutdownReason : uint
        {
            MajorOther = 0x00,
            MinorOther = 0x00000000
        }
        [DllImport("user32.dll")]
        private static extern bool ExitWindowsEx(ExitWindows uFlags, ShutdownReason dwReason);

        /// <summary>
        /// Writes three sets of keys: HKLM\SOFTWARE\oyvn\&lt;version&gt; with name, install
        /// directory (with trailing backslash) and version; an Uninstall entry that the system's
        /// program list reads for the display name, uninstall command, icon and version; and
        /// HKCU\SOFTWARE\oyvn\&lt;version&gt; with the theme and install directory (without
        /// trailing backslash).
        /// </summary>
        private void WriteToRegedit2(string install_path){
              RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
            // LocalMachine表示HKEY_LOCAL_MACHINE，CurrentUser表示HKEY_CURRENT_USER ，Users表示 HKEY_USERS ，ClassesRoot表示HKEY_CLASSES_ROOT，CurrentConfig表示HKEY_CURRENT_CONFIG
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", true);
            try
            {

                // DeleteSubKey throws when the key has subkeys, and the oyvn key written below
                // does have a version subkey, so on reinstall the throw is swallowed and
                // CreateSubKey opens the existing keys, where SetValue overwrites the values.
                software.DeleteSubKey("oyvn");
            }
            catch
            {
            }


            // Strips every trailing backslash; "D:\oyvn\" becomes "D:\oyvn", and the HKLM and
            // Uninstall values add "\" or "\bin\..." back explicitly.
            while (install_path.EndsWith("\\"))
            {
                install_path = install_path.Substring(0, install_path.Length - 1);
            }
            //----------------写 HKLM
            RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey software1 = hklm.OpenSubKey("SOFTWARE", true);

            // CreateSubKey creates the path "oyvn\<version>" in one call, or opens it if it is
            // already there.
            RegistryKey aimdir1 = software1.CreateSubKey("oyvn\\" + version);
            aimdir1.SetValue("Name", "奥云输入法");
            aimdir1.SetValue("InstallDir", install_path + "\\");
            aimdir1.SetValue("version", version);
            aimdir1.Flush();
            aimdir1.Close();
            RegistryKey software3 = hklm.OpenSubKey("SOFTWARE", true);
            RegistryKey uninstall = software3.OpenSubKey(@"Microsoft\Windows\CurrentVersion\Uninstall", true);
            try
            {

                // The Uninstall entry has no subkeys, so this delete normally succeeds and the
                // entry is rebuilt from scratch.
                uninstall.DeleteSubKey("oyvn");
            }
            catch
            {
            }
            RegistryKey uninstall1 = uninstall.CreateSubKey("oyvn");
            uninstall1.SetValue("DisplayName", "奥云输入法");
            uninstall1.SetValue("UninstallString", install_path + "\\bin\\Uninstall.exe");
            uninstall1.SetValue("DisplayIcon", install_path + "\\bin\\Uninstall.exe");
            uninstall1.SetValue("DisplayVersion", version);
            uninstall1.SetValue("URLInfoAbout", "http://ime.example");
            uninstall1.SetValue("Publisher", "示例软件工作室");
            uninstall1.Flush();
            // Closing the HKLM base key comes after every HKLM write above.
            hklm.Close();
            RegistryKey software2 = hkcu.OpenSubKey("SOFTWARE", true);
            // CreateSubKey opens the per-user key if it exists, so repeat installs overwrite the
            // same two values.
            RegistryKey oyvn2 = software2.CreateSubKey("oyvn");
            RegistryKey ouyang_dir1 = oyvn2.CreateSubKey(version);
            ouyang_dir1.SetValue("ConfigTheme", "蔚蓝的故乡");
            ouyang_dir1.SetValue("InstallDir", install_path);
            ouyang_dir1.Flush();
            software2.Close();
        }
        /// <summary>
        /// Makes the same key deletions and writes, in the same order, as WriteToRegedit2.
        /// </summary>
        private void WriteToRegedit(string install_path)
        {
            RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
            // LocalMachine表示HKEY_LOCAL_MACHINE，CurrentUser表示HKEY_CURRENT_USER ，Users表示 HKEY_USERS ，ClassesRoot表示HKEY_CLASSES_ROOT，CurrentConfig表示HKEY_CURRENT_CONFIG
            RegistryKey software = hklm.OpenSubKey("SOFTWARE", true);
            try
            {

                software.DeleteSubKey("oyvn");
            }
            catch
            {
            }


            // Same trailing-backslash removal as in WriteToRegedit2, for example "D:\oyvn\\"
            // becomes "D:\oyvn".
            while (install_path.EndsWith("\\"))
            {
                install_path = install_path.Substring(0, install_path.Length - 1);
            }
                //----------------写 HKLM
                RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey software1 = hklm.OpenSubKey("SOFTWARE", true);

                RegistryKey aimdir1 = software1.CreateSubKey("oyvn\\" + version);
                aimdir1.SetValue("Name", "奥云输入法");
                aimdir1.SetValue("InstallDir", install_path + "\\");
                aimdir1.SetValue("version", version);
                aimdir1.Flush();
                aimdir1.Close();
                RegistryKey software3 = hklm.OpenSubKey("SOFTWARE", true);
                RegistryKey uninstall = software3.OpenSubKey(@"Microsoft\Windows\CurrentVersion\Uninstall", true);
                try
                {

                    uninstall.DeleteSubKey("oyvn");
                }
                catch
                {
                }
                RegistryKey uninstall1 = uninstall.CreateSubKey("oyvn");
                uninstall1.SetValue("DisplayName", "奥云输入法");
                uninstall1.SetValue("UninstallString", install_path + "\\bin\\Uninstall.exe");
                uninstall1.SetValue("DisplayIcon", install_path + "\\bin\\Uninstall.exe");
                uninstall1.SetValue("DisplayVersion", version);



                uninstall1.SetValue("URLInfoAbout", "http://ime.example");
                uninstall1.SetValue("Publisher", "示例软件工作室");
                uninstall1.Flush();
                hklm.Close();
                RegistryKey software2 = hkcu.OpenSubKey("SOFTWARE", true);
                RegistryKey oyvn2 = software2.CreateSubKey("oyvn");
                RegistryKey ouyang_dir1 = oyvn2.CreateSubKey(version);
                ouyang_dir1.SetValue("ConfigTheme", "蔚蓝的故乡");
                ouyang_dir1.SetValue("InstallDir", install_path);
                ouyang_dir1.Flush();
                software2.Close();
        }
        /// <summary>
        /// 开始安装键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void installPB_Click(object sender, System.EventArgs e)
        {
            // Checks the chosen directory before starting: a missing folder is created, and a
            // creation failure shows a message and stops. A path that still does not exist or is
            // not rooted, for example "oyvn", gets the same message and nothing starts.
            if (!Directory.Exists(installDirTBox.Text))
            {
                try
                {
                    Directory.CreateDirectory(installDirTBox.Text);
                }
                catch
                {
                    MessageBox.Show("安装目录不存在，请重新选择目录");
                    return;

                }
            }
            if (!Directory.Exists(installDirTBox.Text))
            {
                MessageBox.Show("安装目录不存在，请重新选择目录");
            
            }
            else if (!Path.IsPathRooted(installDirTBox.Text))
            {
                MessageBox.Show("安装目录不存在，请重新选择目录");

            }
            else
            {
                // 安装进度条
                prePB2.Visible = false;
                rtnPB2.Visible = false;
                installPB.Visible = false;
                progressBar1.Visible = true;

                label1.Visible = false;
                installDirTBox.Visible = false;
                installPB.Visible = false;
                dirInstallPB.Visible = false;
                prePB.Visible = false;
                protocolButton.Visible = false;
                nextButton.Visible = false;
                // Starts the bar at zero because the same controls show the installation from its
                // first report on.
                progressBar1.Value = 0;
                progressBar1.Step = 1;
                // RunWorkerAsync returns at once, so the finish page is shown while installation
                // continues, and completePB does nothing until it ends. installPB is already
                // hidden, which prevents a second start while busy, since that would throw.
                m_BackgroundWorker.RunWorkerAsync(installDirTBox.Text);
                // The bar is hidden again here, and UpdateProgress shows it once the worker
                // reports its first percentage.
                progressBar1.Visible = false;
                installPB.Visible = false;
                linkLabel1.Visible = true;
                completePB.Visible = true;
                helpPB.Visible = true;
            }
        }

        /// <summary>
        /// Ignores clicks while the worker is still busy; afterwards it opens the web page and
        /// disposes the form.
        /// </summary>
        private void completePB_Click(object sender, System.EventArgs e)
        {
            if (m_BackgroundWorker.IsBusy)
                return;
            System.Diagnostics.Process.Start("http://ime.example/");
            // Dispose tears the form down directly, ending the wizard after installation.
            this.Dispose();
            
        }

        /// <summary>
        /// Opens the same web address that completePB and helpPB open.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://ime.example/");
        }


        /// <summary>
        /// Disposing the form ends the application from the first page.
        /// </summary>
        private void protocolButton_Click(object sender, System.EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Moves from the agreement page to the directory page and fills in the default install
        /// directory.
        /// </summary>
        private void nextPB_Click(object sender, System.EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.back3;
            prePB2.Visible = true;
            rtnPB2.Visible = true;
            installPB.Visible =true;
            prePB.Visible = false;
            rtnPB.Visible = false;
            nextPB.Visible = false;
            RBtrue.Visible= false;
            RBfalse.Visible = false;
            textBox1.Visible = false;
            label1.Visible = true;
            installDirTBox.Visible = true;
            dirInstallPB.Visible = true;
            string programFilesDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            // Each time this page is entered, any earlier chosen directory is replaced by
            // ProgramFiles + "\oyvn\", for example "C:\Program Files\oyvn\"; a 32-bit process on
            // 64-bit Windows gets the x86 Program Files folder from SpecialFolder.ProgramFiles.
            installDirTBox.Text = programFilesDir + "\\oyvn\\";

        }

        /// <summary>
        /// Handles both rtnPB and rtnPB2, so both exit buttons dispose the form.
        /// </summary>
        private void rtnPB_Click(object sender, System.EventArgs e)
        {
            // 退出
            Dispose();
        }

        /// <summary>
        /// Returns to the agreement page and clears both radio buttons, disabling next with its
        /// grey image, so acceptance must be given again.
        /// </summary>
        private void prePB2_Click(object sender, System.EventArgs e)
        {
            nextPB.Image = Properties.Resources.next_bad;
            prePB2.Visible = false;
            rtnPB2.Visible = false;
            installPB.Visible = false;
            prePB.Visible = true;
            rtnPB.Visible = true;
            nextPB.Visible = true;
            RBfalse.Visible= true;
            RBtrue.Visible= true;
            textBox1.Visible = true;
            // Unchecking raises CheckedChanged, but both handlers only act when their button
            // becomes checked, so the state here is set explicitly.
            RBtrue.Checked = false;
            RBfalse.Checked  = false;
            this.BackgroundImage = Properties.Resources.back2;
            nextPB.Enabled = false;

        }

        /// <summary>
        /// Opens the web page in the default browser from the finish page.
        /// </summary>
        private void helpPB_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://ime.example/");
        }

        /// <summary>
        /// The two radio buttons are in the same container, so checking one unchecks the other;
        /// both raise CheckedChanged, and only the newly checked one changes nextPB.
        /// </summary>
        private void RBtrue_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RBtrue.Checked)
            {
                // Swaps to the enabled image and lets the user go on to the directory page.
                nextPB.Image = Properties.Resources.next;
                nextPB.Enabled = true;
            }
            
        }

        /// <summary>
        /// A checked decline sets the grey image and disables next.
        /// </summary>
        private void RBfalse_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RBfalse.Checked)
            {
                nextPB.Image = Properties.Resources.next_bad;
                nextPB.Enabled = false;
            }
        }

        /// <summary>
        /// Places the 64-bit IME into the native System32 folder by turning WOW64 file-system
        /// redirection off around the copy.
        /// </summary>
        public class Win32
        {
            /// <summary>
            /// Version set through setVersion; system32redirect hands it to Utility.
            /// </summary>
            string version;
           /// <summary>   
           /// 执行重定向   
           /// </summary>   
           /// <returns></returns>   
           [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "Wow64DisableWow64FsRedirection")]
           public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);
           /// <summary>   
           /// 停止重定向   
           /// </summary>   
           /// <returns></returns>   
           [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "Wow64RevertWow64FsRedirection")]
           public static extern bool Wow64RevertWow64FsRedirection(ref IntPtr ptr);

           /// <summary>
           /// Must be called before system32redirect, otherwise Utility receives a null version.
           /// </summary>
           public void setVersion(string str)
           {
               version = str;  
           }
           /// <summary>
           /// With redirection turned off, sys32 refers to the native 64-bit System32 even from a
           /// 32-bit process; the 64-bit IME is copied there and registered, redirection is
           /// restored, and Utility is given the version and install directory. It returns false
           /// only when the copy fails; other exceptions are caught and leave the flag as it was.
           /// </summary>
           public bool system32redirect(string install_dir,string sys32)
           {
               bool flag = true;
               // Receives the previous redirection state from the disable call, which the revert
               // call needs in order to restore it.
               IntPtr ptr = new IntPtr();
               try
               {
                   Win32.Wow64DisableWow64FsRedirection(ref ptr);
                   try
                   {
                       File.Copy(install_dir + "resource\\resource\\oyvn64.ime", sys32 + "oyvn.ime", true);
                   }
                   catch
                   {
                       flag = false;
                   }
                   // The handle returned here is not checked; regedit_ime registers the same path
                   // again later and reports a zero result.
                   Form1.ImmInstallIME(sys32 + "oyvn.ime", "奥云蒙古文输入法");
                   // Redirection is per thread, so it is restored before further work; later file
                   // calls on the worker thread, such as the SysWOW64 copy in CopyImeFiles, then
                   // resolve System32 paths normally again.
                   Win32.Wow64RevertWow64FsRedirection(ref ptr);
                   // 创建前缀文件夹
                   Utility util = new Utility();
                   util.setVersion(version);
                   util.createWOW(install_dir);
               }
               catch
               {
               }
               return flag;
           }
        }

    }

}
