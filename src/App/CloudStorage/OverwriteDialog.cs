/*
 * Asks the user what to do with a file that already exists at the destination, and hands the
 * answer back through public fields. The caller sets _myFileName and _myUpload before showing the
 * form. Each time the form becomes visible, msg_VisibleChanged draws the system question icon and
 * writes English message and option texts over the designer texts. Picking any radio button
 * enables Use. Use returns OK after btnUse_Click has turned the chosen option plus the
 * apply-to-all box into an ENUM_OVERWRITEKIND value, and Cancel returns Cancel and stores CANCEL.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaBex.AzureSystem;

namespace App.CloudStorage
{
    internal class OverwriteDialog : Form
    {

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.picMessIcon = new System.Windows.Forms.PictureBox();
            this.lblMess = new System.Windows.Forms.Label();
            this.radSKIP = new System.Windows.Forms.RadioButton();
            this.radReplaceIfNew = new System.Windows.Forms.RadioButton();
            this.radReplaceAll = new System.Windows.Forms.RadioButton();
            this.lblFileAlreadyExist = new System.Windows.Forms.Label();
            this.chkApplyToAll = new System.Windows.Forms.CheckBox();
            this.btnUse = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picBack = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picMessIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picMessIcon
            // 
            this.picMessIcon.BackColor = System.Drawing.Color.White;
            this.picMessIcon.Location = new System.Drawing.Point(12, 12);
            this.picMessIcon.Name = "picMessIcon";
            this.picMessIcon.Size = new System.Drawing.Size(32, 32);
            this.picMessIcon.TabIndex = 0;
            this.picMessIcon.TabStop = false;
            // 
            // lblMess
            // 
            this.lblMess.BackColor = System.Drawing.Color.White;
            this.lblMess.Location = new System.Drawing.Point(50, 12);
            this.lblMess.Name = "lblMess";
            this.lblMess.Size = new System.Drawing.Size(313, 24);
            this.lblMess.TabIndex = 1;
            this.lblMess.Text = "File";
            this.lblMess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radSKIP
            // 
            this.radSKIP.BackColor = System.Drawing.Color.White;
            this.radSKIP.Location = new System.Drawing.Point(52, 72);
            this.radSKIP.Name = "radSKIP";
            this.radSKIP.Size = new System.Drawing.Size(284, 24);
            this.radSKIP.TabIndex = 0;
            this.radSKIP.Text = "&Bỏ qua";
            this.radSKIP.UseVisualStyleBackColor = false;
            this.radSKIP.CheckedChanged += new System.EventHandler(radOverwriteKind_CheckedChanged);
            // 
            // radReplaceIfNew
            // 
            this.radReplaceIfNew.BackColor = System.Drawing.Color.White;
            this.radReplaceIfNew.Location = new System.Drawing.Point(52, 102);
            this.radReplaceIfNew.Name = "radReplaceIfNew";
            this.radReplaceIfNew.Size = new System.Drawing.Size(284, 24);
            this.radReplaceIfNew.TabIndex = 1;
            this.radReplaceIfNew.Text = "Ghi đị&e mới nếu như file đích cũ hơn";
            this.radReplaceIfNew.UseVisualStyleBackColor = false;
            this.radReplaceIfNew.CheckedChanged += new System.EventHandler(radOverwriteKind_CheckedChanged);
            // 
            // radReplaceAll
            // 
            this.radReplaceAll.BackColor = System.Drawing.Color.White;
            this.radReplaceAll.Location = new System.Drawing.Point(52, 132);
            this.radReplaceAll.Name = "radReplaceAll";
            this.radReplaceAll.Size = new System.Drawing.Size(284, 24);
            this.radReplaceAll.TabIndex = 2;
            this.radReplaceAll.Text = "Ghi &đe";
            this.radReplaceAll.UseVisualStyleBackColor = false;
            this.radReplaceAll.CheckedChanged += new System.EventHandler(radOverwriteKind_CheckedChanged);
            // 
            // lblFileAlreadyExist
            // 
            this.lblFileAlreadyExist.BackColor = System.Drawing.Color.White;
            this.lblFileAlreadyExist.Location = new System.Drawing.Point(50, 36);
            this.lblFileAlreadyExist.Name = "lblFileAlreadyExist";
            this.lblFileAlreadyExist.Size = new System.Drawing.Size(313, 24);
            this.lblFileAlreadyExist.TabIndex = 5;
            this.lblFileAlreadyExist.Text = "File_Name đã tồn tại. Bạn muốn làm gì?";
            this.lblFileAlreadyExist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkApplyToAll
            // 
            this.chkApplyToAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkApplyToAll.AutoSize = true;
            this.chkApplyToAll.Location = new System.Drawing.Point(12, 191);
            this.chkApplyToAll.Name = "chkApplyToAll";
            this.chkApplyToAll.Size = new System.Drawing.Size(153, 16);
            this.chkApplyToAll.TabIndex = 3;
            this.chkApplyToAll.Text = "Áp dụng cho tất cả các file";
            this.chkApplyToAll.UseVisualStyleBackColor = true;
            // 
            // btnUse
            // 
            this.btnUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUse.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUse.Enabled = false;
            this.btnUse.Location = new System.Drawing.Point(218, 187);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(75, 23);
            this.btnUse.TabIndex = 4;
            this.btnUse.Text = "&Dùng";
            this.btnUse.UseVisualStyleBackColor = true;
            this.btnUse.Click += new System.EventHandler(btnUse_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(307, 187);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Huỷ bỏ";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // picBack
            // 
            this.picBack.BackColor = System.Drawing.Color.White;
            this.picBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.picBack.Location = new System.Drawing.Point(0, 0);
            this.picBack.Name = "picBack";
            this.picBack.Size = new System.Drawing.Size(394, 172);
            this.picBack.TabIndex = 9;
            // 
            // OverwriteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 222);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUse);
            this.Controls.Add(this.chkApplyToAll);
            this.Controls.Add(this.lblFileAlreadyExist);
            this.Controls.Add(this.radReplaceAll);
            this.Controls.Add(this.radReplaceIfNew);
            this.Controls.Add(this.radSKIP);
            this.Controls.Add(this.lblMess);
            this.Controls.Add(this.picMessIcon);
            this.Controls.Add(this.picBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OverwriteQuestionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "File exist!";
            this.Load += new System.EventHandler(msg_Load);
            this.VisibleChanged += new System.EventHandler(msg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.picMessIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.PictureBox picMessIcon;
        private System.Windows.Forms.Label lblMess;
        private System.Windows.Forms.RadioButton radSKIP;
        private System.Windows.Forms.RadioButton radReplaceIfNew;
        private System.Windows.Forms.RadioButton radReplaceAll;
        private System.Windows.Forms.Label lblFileAlreadyExist;
        private System.Windows.Forms.CheckBox chkApplyToAll;
        private System.Windows.Forms.Button btnUse;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel picBack;

        public OverwriteDialog()
        {
            InitializeComponent();
        }
        private void msg_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Inputs the caller sets before showing: the file name appears in the message, and
        /// _myUpload picks the upload wording over the destination-path wording.
        /// </summary>
        public string _myFileName;
        /// <summary>
        /// Output, written only by btnUse_Click or btnCancel_Click; otherwise it keeps whatever
        /// value the caller assigned.
        /// </summary>
        public ENUM_OVERWRITEKIND _myOverwriteKind;
        public bool _myUpload;
        private void msg_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires on hide, so this guard limits the work to becoming
            // visible, and the icon and texts are rebuilt on every showing.
            if (this.Visible == true)
            {
                // The question icon is drawn into a 32x32 bitmap to match picMessIcon's size; the
                // Graphics is disposed, while the bitmap stays with the picture box.
                Bitmap icon = new Bitmap(32, 32);
                Graphics g = Graphics.FromImage(icon);
                g.DrawIcon(SystemIcons.Question, 0, 0);
                g.Dispose();
                picMessIcon.Image = icon;
                if (_myUpload)
                {
                    lblMess.Text = "Already have file in Windows Azure \"" + _myFileName + "\"";
                }
                else
                {
                    lblMess.Text = "Destination path already have file \"" + _myFileName + "\"";
                }

                // These texts replace the designer texts at run time, so option wording edited in
                // the designer never appears.
                radSKIP.Text = "Don't Copy this file";
                radReplaceIfNew.Text = "Overwrite destination file if Datetime Modified is later than job item";
                radReplaceAll.Text = "Overwrite destination file with job item";
            }
        }
        /// <summary>
        /// Each option has a single-file value and an apply-to-all value; for example,
        /// overwrite-if-newer with the box ticked gives OVERWRITEIFNEWALL. The radio buttons share
        /// one container, so at most one branch runs.
        /// </summary>
        private void btnUse_Click(object sender, EventArgs e)
        {
            if (radSKIP.Checked == true)
            {
                if ((chkApplyToAll.Checked == true))
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.SKIPALL;
                }
                else
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.SKIP;
                }
            }
            else if (radReplaceIfNew.Checked == true)
            {
                if ((chkApplyToAll.Checked == true))
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.OVERWRITEIFNEWALL;
                }
                else
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.OVERWRITEIFNEW;
                }
            }
            else if (radReplaceAll.Checked == true)
            {
                if ((chkApplyToAll.Checked == true))
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.OVERWRITEALL;
                }
                else
                {
                    _myOverwriteKind = ENUM_OVERWRITEKIND.OVERWRITE;
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _myOverwriteKind = ENUM_OVERWRITEKIND.CANCEL;
        }
        /// <summary>
        /// Shared by all three radio buttons; Use starts disabled, so the dialog cannot be
        /// confirmed before an option is chosen.
        /// </summary>
        private void radOverwriteKind_CheckedChanged(object sender, EventArgs e)
        {
            this.btnUse.Enabled = true;
        }
    }
}
