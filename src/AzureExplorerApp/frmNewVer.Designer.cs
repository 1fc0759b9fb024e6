namespace AzureExplorerApp
{
    partial class frmNewVer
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
            this.labelMessage = new System.Windows.Forms.Label();
            this.cmdDownload = new System.Windows.Forms.Button();
            this.cmdLater = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(336, 48);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "新しいバージョンが公開されています。\r\nダウンロードページを開きますか？";
            // 
            // cmdDownload
            // 
            this.cmdDownload.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.cmdDownload.Location = new System.Drawing.Point(192, 66);
            this.cmdDownload.Name = "cmdDownload";
            this.cmdDownload.Size = new System.Drawing.Size(75, 23);
            this.cmdDownload.TabIndex = 0;
            this.cmdDownload.Text = "ダウンロード";
            this.cmdDownload.UseVisualStyleBackColor = true;
            // 
            // cmdLater
            // 
            this.cmdLater.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdLater.Location = new System.Drawing.Point(273, 66);
            this.cmdLater.Name = "cmdLater";
            this.cmdLater.Size = new System.Drawing.Size(75, 23);
            this.cmdLater.TabIndex = 1;
            this.cmdLater.Text = "後で";
            this.cmdLater.UseVisualStyleBackColor = true;
            // 
            // frmNewVer
            // 
            this.AcceptButton = this.cmdDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdLater;
            this.ClientSize = new System.Drawing.Size(360, 101);
            this.Controls.Add(this.cmdLater);
            this.Controls.Add(this.cmdDownload);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewVer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "新しいバージョン";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button cmdDownload;
        private System.Windows.Forms.Button cmdLater;
    }
}
