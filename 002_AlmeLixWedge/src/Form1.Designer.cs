namespace AlmeLixWedge
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.mnuDeviceInfo = new System.Windows.Forms.MenuItem();
            this.mnuContinuousScan = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSetup = new System.Windows.Forms.TabPage();
            this.tbCharsPost = new System.Windows.Forms.TextBox();
            this.tbCharsPre = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlConnect = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.bConnect = new System.Windows.Forms.Button();
            this.rbConnectManual = new System.Windows.Forms.RadioButton();
            this.rbConnectAuto = new System.Windows.Forms.RadioButton();
            this.pnlMode = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbModeClipboard = new System.Windows.Forms.RadioButton();
            this.rbModeKeyboard = new System.Windows.Forms.RadioButton();
            this.cbDevices = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabTest = new System.Windows.Forms.TabPage();
            this.tbTestField = new System.Windows.Forms.TextBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.notification1 = new Microsoft.WindowsCE.Forms.Notification();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.tabControl1.SuspendLayout();
            this.tabSetup.SuspendLayout();
            this.pnlConnect.SuspendLayout();
            this.pnlMode.SuspendLayout();
            this.tabTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.mnuAbout);
            this.menuItem1.MenuItems.Add(this.mnuDeviceInfo);
            this.menuItem1.MenuItems.Add(this.mnuContinuousScan);
            this.menuItem1.MenuItems.Add(this.mnuExit);
            this.menuItem1.Text = "Menu";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Text = "About";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuDeviceInfo
            // 
            this.mnuDeviceInfo.Enabled = false;
            this.mnuDeviceInfo.Text = "Device Info";
            this.mnuDeviceInfo.Click += new System.EventHandler(this.mnuDeviceInfo_Click);
            // 
            // mnuContinuousScan
            // 
            this.mnuContinuousScan.Enabled = false;
            this.mnuContinuousScan.Text = "Continuous Scanning";
            this.mnuContinuousScan.Click += new System.EventHandler(this.mnuContinuousScan_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSetup);
            this.tabControl1.Controls.Add(this.tabTest);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 268);
            this.tabControl1.TabIndex = 13;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabSetup
            // 
            this.tabSetup.AutoScroll = true;
            this.tabSetup.Controls.Add(this.tbCharsPost);
            this.tabSetup.Controls.Add(this.tbCharsPre);
            this.tabSetup.Controls.Add(this.label5);
            this.tabSetup.Controls.Add(this.label4);
            this.tabSetup.Controls.Add(this.pnlConnect);
            this.tabSetup.Controls.Add(this.pnlMode);
            this.tabSetup.Controls.Add(this.cbDevices);
            this.tabSetup.Controls.Add(this.label1);
            this.tabSetup.Location = new System.Drawing.Point(0, 0);
            this.tabSetup.Name = "tabSetup";
            this.tabSetup.Size = new System.Drawing.Size(240, 241);
            this.tabSetup.Text = "Setup";
            // 
            // tbCharsPost
            // 
            this.tbCharsPost.Location = new System.Drawing.Point(7, 208);
            this.tbCharsPost.Name = "tbCharsPost";
            this.tbCharsPost.Size = new System.Drawing.Size(223, 21);
            this.tbCharsPost.TabIndex = 24;
            this.tbCharsPost.Validated += new System.EventHandler(this.tbCharsPost_Validated);
            this.tbCharsPost.GotFocus += new System.EventHandler(this.insertChars_GotFocus);
            // 
            // tbCharsPre
            // 
            this.tbCharsPre.Location = new System.Drawing.Point(7, 161);
            this.tbCharsPre.Name = "tbCharsPre";
            this.tbCharsPre.Size = new System.Drawing.Size(223, 21);
            this.tbCharsPre.TabIndex = 23;
            this.tbCharsPre.Validated += new System.EventHandler(this.tbCharsPre_Validated);
            this.tbCharsPre.GotFocus += new System.EventHandler(this.insertChars_GotFocus);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 188);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(223, 20);
            this.label5.Text = "Insert Text After Scan:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 142);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(223, 20);
            this.label4.Text = "Insert Text Before Scan:";
            // 
            // pnlConnect
            // 
            this.pnlConnect.Controls.Add(this.label3);
            this.pnlConnect.Controls.Add(this.bConnect);
            this.pnlConnect.Controls.Add(this.rbConnectManual);
            this.pnlConnect.Controls.Add(this.rbConnectAuto);
            this.pnlConnect.Location = new System.Drawing.Point(5, 33);
            this.pnlConnect.Name = "pnlConnect";
            this.pnlConnect.Size = new System.Drawing.Size(228, 53);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 17);
            this.label3.Text = "Connect Mode:";
            // 
            // bConnect
            // 
            this.bConnect.Enabled = false;
            this.bConnect.Location = new System.Drawing.Point(151, 27);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(75, 25);
            this.bConnect.TabIndex = 8;
            this.bConnect.Text = "Connect";
            this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
            // 
            // rbConnectManual
            // 
            this.rbConnectManual.Checked = true;
            this.rbConnectManual.Location = new System.Drawing.Point(85, 26);
            this.rbConnectManual.Name = "rbConnectManual";
            this.rbConnectManual.Size = new System.Drawing.Size(67, 20);
            this.rbConnectManual.TabIndex = 7;
            this.rbConnectManual.Text = "Manual";
            this.rbConnectManual.CheckedChanged += new System.EventHandler(this.connectionMode_CheckedChanged);
            // 
            // rbConnectAuto
            // 
            this.rbConnectAuto.Enabled = false;
            this.rbConnectAuto.Location = new System.Drawing.Point(6, 26);
            this.rbConnectAuto.Name = "rbConnectAuto";
            this.rbConnectAuto.Size = new System.Drawing.Size(79, 20);
            this.rbConnectAuto.TabIndex = 6;
            this.rbConnectAuto.TabStop = false;
            this.rbConnectAuto.Text = "Auto";
            this.rbConnectAuto.CheckedChanged += new System.EventHandler(this.connectionMode_CheckedChanged);
            // 
            // pnlMode
            // 
            this.pnlMode.Controls.Add(this.label2);
            this.pnlMode.Controls.Add(this.rbModeClipboard);
            this.pnlMode.Controls.Add(this.rbModeKeyboard);
            this.pnlMode.Location = new System.Drawing.Point(5, 92);
            this.pnlMode.Name = "pnlMode";
            this.pnlMode.Size = new System.Drawing.Size(228, 47);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 17);
            this.label2.Text = "Wedge Mode:";
            // 
            // rbModeClipboard
            // 
            this.rbModeClipboard.Location = new System.Drawing.Point(85, 20);
            this.rbModeClipboard.Name = "rbModeClipboard";
            this.rbModeClipboard.Size = new System.Drawing.Size(79, 20);
            this.rbModeClipboard.TabIndex = 7;
            this.rbModeClipboard.TabStop = false;
            this.rbModeClipboard.Text = "Clipboard";
            // 
            // rbModeKeyboard
            // 
            this.rbModeKeyboard.Checked = true;
            this.rbModeKeyboard.Location = new System.Drawing.Point(6, 20);
            this.rbModeKeyboard.Name = "rbModeKeyboard";
            this.rbModeKeyboard.Size = new System.Drawing.Size(79, 20);
            this.rbModeKeyboard.TabIndex = 6;
            this.rbModeKeyboard.Text = "Keyboard";
            // 
            // cbDevices
            // 
            this.cbDevices.Items.Add("Search...");
            this.cbDevices.Location = new System.Drawing.Point(96, 5);
            this.cbDevices.Name = "cbDevices";
            this.cbDevices.Size = new System.Drawing.Size(137, 22);
            this.cbDevices.TabIndex = 14;
            this.cbDevices.SelectedIndexChanged += new System.EventHandler(this.cbDevices_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Choose Device:";
            // 
            // tabTest
            // 
            this.tabTest.AutoScroll = true;
            this.tabTest.Controls.Add(this.tbTestField);
            this.tabTest.Location = new System.Drawing.Point(0, 0);
            this.tabTest.Name = "tabTest";
            this.tabTest.Size = new System.Drawing.Size(232, 239);
            this.tabTest.Text = "Test";
            // 
            // tbTestField
            // 
            this.tbTestField.AcceptsReturn = true;
            this.tbTestField.AcceptsTab = true;
            this.tbTestField.ContextMenu = this.contextMenu1;
            this.tbTestField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTestField.Location = new System.Drawing.Point(0, 0);
            this.tbTestField.Multiline = true;
            this.tbTestField.Name = "tbTestField";
            this.tbTestField.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTestField.Size = new System.Drawing.Size(232, 239);
            this.tbTestField.TabIndex = 0;
            this.tbTestField.WordWrap = false;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.Add(this.mnuPaste);
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // mnuPaste
            // 
            this.mnuPaste.Text = "Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // notification1
            // 
            this.notification1.Caption = "Insert Special Characters";
            this.notification1.InitialDuration = 5;
            this.notification1.Text = "";
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "ALMELIX Wedge";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.tabControl1.ResumeLayout(false);
            this.tabSetup.ResumeLayout(false);
            this.pnlConnect.ResumeLayout(false);
            this.pnlMode.ResumeLayout(false);
            this.tabTest.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuAbout;
        private System.Windows.Forms.MenuItem mnuDeviceInfo;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSetup;
        private System.Windows.Forms.TabPage tabTest;
        private System.Windows.Forms.Panel pnlConnect;
        private System.Windows.Forms.Button bConnect;
        private System.Windows.Forms.RadioButton rbConnectManual;
        private System.Windows.Forms.RadioButton rbConnectAuto;
        private System.Windows.Forms.Panel pnlMode;
        private System.Windows.Forms.RadioButton rbModeClipboard;
        private System.Windows.Forms.RadioButton rbModeKeyboard;        
        private System.Windows.Forms.ComboBox cbDevices;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbTestField;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbCharsPost;
        private System.Windows.Forms.TextBox tbCharsPre;
        private Microsoft.WindowsCE.Forms.Notification notification1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem mnuPaste;
        private System.Windows.Forms.MenuItem mnuContinuousScan;
    }
}
