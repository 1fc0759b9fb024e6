namespace AzureExplorerApp
{
    partial class frmSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetting));
            this.groupSetting = new System.Windows.Forms.GroupBox();
            this.comboContainerName = new System.Windows.Forms.ComboBox();
            this.numMaxSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.labelContainerName = new System.Windows.Forms.Label();
            this.editAccountKey = new System.Windows.Forms.TextBox();
            this.editAccountName = new System.Windows.Forms.TextBox();
            this.labelAccountKey = new System.Windows.Forms.Label();
            this.labelAccountName = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.chkAutoConnect = new System.Windows.Forms.CheckBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdDeleteContainer = new System.Windows.Forms.Button();
            this.groupSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSize)).BeginInit();
            this.SuspendLayout();
            // 
            // groupSetting
            // 
            this.groupSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSetting.Controls.Add(this.cmdDeleteContainer);
            this.groupSetting.Controls.Add(this.comboContainerName);
            this.groupSetting.Controls.Add(this.numMaxSize);
            this.groupSetting.Controls.Add(this.label1);
            this.groupSetting.Controls.Add(this.labelContainerName);
            this.groupSetting.Controls.Add(this.editAccountKey);
            this.groupSetting.Controls.Add(this.editAccountName);
            this.groupSetting.Controls.Add(this.labelAccountKey);
            this.groupSetting.Controls.Add(this.labelAccountName);
            this.groupSetting.Location = new System.Drawing.Point(12, 12);
            this.groupSetting.Name = "groupSetting";
            this.groupSetting.Size = new System.Drawing.Size(526, 121);
            this.groupSetting.TabIndex = 2;
            this.groupSetting.TabStop = false;
            // 
            // comboContainerName
            // 
            this.comboContainerName.FormattingEnabled = true;
            this.comboContainerName.Location = new System.Drawing.Point(111, 68);
            this.comboContainerName.Name = "comboContainerName";
            this.comboContainerName.Size = new System.Drawing.Size(97, 20);
            this.comboContainerName.TabIndex = 2;
            this.comboContainerName.DropDown += new System.EventHandler(this.comboContainerName_DropDown);
            this.comboContainerName.TextUpdate += new System.EventHandler(this.comboContainerName_TextUpdate);
            // 
            // numMaxSize
            // 
            this.numMaxSize.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMaxSize.Location = new System.Drawing.Point(111, 93);
            this.numMaxSize.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numMaxSize.Name = "numMaxSize";
            this.numMaxSize.Size = new System.Drawing.Size(97, 19);
            this.numMaxSize.TabIndex = 4;
            this.numMaxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numMaxSize.ThousandsSeparator = true;
            this.numMaxSize.Value = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "最大サイズ(バイト)：";
            // 
            // labelContainerName
            // 
            this.labelContainerName.AutoSize = true;
            this.labelContainerName.Location = new System.Drawing.Point(6, 71);
            this.labelContainerName.Name = "labelContainerName";
            this.labelContainerName.Size = new System.Drawing.Size(59, 12);
            this.labelContainerName.TabIndex = 4;
            this.labelContainerName.Text = "コンテナ名：";
            // 
            // editAccountKey
            // 
            this.editAccountKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editAccountKey.Location = new System.Drawing.Point(111, 43);
            this.editAccountKey.Name = "editAccountKey";
            this.editAccountKey.PasswordChar = '●';
            this.editAccountKey.Size = new System.Drawing.Size(409, 19);
            this.editAccountKey.TabIndex = 1;
            // 
            // editAccountName
            // 
            this.editAccountName.Location = new System.Drawing.Point(111, 18);
            this.editAccountName.Name = "editAccountName";
            this.editAccountName.Size = new System.Drawing.Size(97, 19);
            this.editAccountName.TabIndex = 0;
            // 
            // labelAccountKey
            // 
            this.labelAccountKey.AutoSize = true;
            this.labelAccountKey.Location = new System.Drawing.Point(6, 46);
            this.labelAccountKey.Name = "labelAccountKey";
            this.labelAccountKey.Size = new System.Drawing.Size(75, 12);
            this.labelAccountKey.TabIndex = 1;
            this.labelAccountKey.Text = "アカウントキー：";
            // 
            // labelAccountName
            // 
            this.labelAccountName.AutoSize = true;
            this.labelAccountName.Location = new System.Drawing.Point(6, 21);
            this.labelAccountName.Name = "labelAccountName";
            this.labelAccountName.Size = new System.Drawing.Size(67, 12);
            this.labelAccountName.TabIndex = 0;
            this.labelAccountName.Text = "アカウント名：";
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(382, 139);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // chkAutoConnect
            // 
            this.chkAutoConnect.AutoSize = true;
            this.chkAutoConnect.Location = new System.Drawing.Point(20, 143);
            this.chkAutoConnect.Name = "chkAutoConnect";
            this.chkAutoConnect.Size = new System.Drawing.Size(112, 16);
            this.chkAutoConnect.TabIndex = 3;
            this.chkAutoConnect.Text = "起動時に接続する";
            this.chkAutoConnect.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(463, 139);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "キャンセル";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdDeleteContainer
            // 
            this.cmdDeleteContainer.Location = new System.Drawing.Point(214, 66);
            this.cmdDeleteContainer.Name = "cmdDeleteContainer";
            this.cmdDeleteContainer.Size = new System.Drawing.Size(75, 23);
            this.cmdDeleteContainer.TabIndex = 3;
            this.cmdDeleteContainer.Text = "コンテナ削除";
            this.cmdDeleteContainer.UseVisualStyleBackColor = true;
            this.cmdDeleteContainer.Click += new System.EventHandler(this.cmdDeleteContainer_Click);
            // 
            // frmSetting
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 174);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.chkAutoConnect);
            this.Controls.Add(this.groupSetting);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Azure設定";
            this.Load += new System.EventHandler(this.frmSetting_Load);
            this.groupSetting.ResumeLayout(false);
            this.groupSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupSetting;
        private System.Windows.Forms.NumericUpDown numMaxSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label labelContainerName;
        private System.Windows.Forms.TextBox editAccountKey;
        private System.Windows.Forms.TextBox editAccountName;
        private System.Windows.Forms.Label labelAccountKey;
        private System.Windows.Forms.Label labelAccountName;
        private System.Windows.Forms.CheckBox chkAutoConnect;
        private System.Windows.Forms.ComboBox comboContainerName;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdDeleteContainer;
    }
}
