namespace AzureExplorerApp
{
    partial class frmMain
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
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.menuConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUploadFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUploadFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.treeFolders = new System.Windows.Forms.TreeView();
            this.imageIcons = new System.Windows.Forms.ImageList(this.components);
            this.listFiles = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnSize = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.menuMain.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuConnection,
            this.menuOperation});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(784, 24);
            this.menuMain.TabIndex = 0;
            // 
            // menuConnection
            // 
            this.menuConnection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuConnect,
            this.menuDisconnect,
            this.menuSetting});
            this.menuConnection.Name = "menuConnection";
            this.menuConnection.Text = "接続(&C)";
            // 
            // menuConnect
            // 
            this.menuConnect.Name = "menuConnect";
            this.menuConnect.Text = "接続(&C)";
            this.menuConnect.Click += new System.EventHandler(this.menuConnect_Click);
            // 
            // menuDisconnect
            // 
            this.menuDisconnect.Name = "menuDisconnect";
            this.menuDisconnect.Text = "切断(&D)";
            this.menuDisconnect.Click += new System.EventHandler(this.menuDisconnect_Click);
            // 
            // menuSetting
            // 
            this.menuSetting.Name = "menuSetting";
            this.menuSetting.Text = "設定(&S)...";
            this.menuSetting.Click += new System.EventHandler(this.menuSetting_Click);
            // 
            // menuOperation
            // 
            this.menuOperation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewFolder,
            this.menuUploadFiles,
            this.menuUploadFolder,
            this.menuDownload,
            this.menuDelete,
            this.menuDeleteAll});
            this.menuOperation.Name = "menuOperation";
            this.menuOperation.Text = "操作(&O)";
            // 
            // menuNewFolder
            // 
            this.menuNewFolder.Name = "menuNewFolder";
            this.menuNewFolder.Text = "新しいフォルダ(&N)...";
            this.menuNewFolder.Click += new System.EventHandler(this.menuNewFolder_Click);
            // 
            // menuUploadFiles
            // 
            this.menuUploadFiles.Name = "menuUploadFiles";
            this.menuUploadFiles.Text = "ファイルのアップロード(&U)...";
            this.menuUploadFiles.Click += new System.EventHandler(this.menuUploadFiles_Click);
            // 
            // menuUploadFolder
            // 
            this.menuUploadFolder.Name = "menuUploadFolder";
            this.menuUploadFolder.Text = "フォルダのアップロード(&F)...";
            this.menuUploadFolder.Click += new System.EventHandler(this.menuUploadFolder_Click);
            // 
            // menuDownload
            // 
            this.menuDownload.Name = "menuDownload";
            this.menuDownload.Text = "ダウンロード(&W)...";
            this.menuDownload.Click += new System.EventHandler(this.menuDownload_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Text = "削除(&D)";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuDeleteAll
            // 
            this.menuDeleteAll.Name = "menuDeleteAll";
            this.menuDeleteAll.Text = "全て削除(&A)";
            this.menuDeleteAll.Click += new System.EventHandler(this.menuDeleteAll_Click);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 24);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.treeFolders);
            this.splitMain.Panel2.Controls.Add(this.listFiles);
            this.splitMain.Size = new System.Drawing.Size(784, 437);
            this.splitMain.SplitterDistance = 240;
            this.splitMain.TabIndex = 1;
            // 
            // treeFolders
            // 
            this.treeFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeFolders.HideSelection = false;
            this.treeFolders.ImageList = this.imageIcons;
            this.treeFolders.Name = "treeFolders";
            this.treeFolders.TabIndex = 0;
            this.treeFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFolders_AfterSelect);
            // 
            // imageIcons
            // 
            this.imageIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // listFiles
            // 
            this.listFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnSize,
            this.columnDate});
            this.listFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listFiles.FullRowSelect = true;
            this.listFiles.HideSelection = false;
            this.listFiles.Name = "listFiles";
            this.listFiles.SmallImageList = this.imageIcons;
            this.listFiles.TabIndex = 0;
            this.listFiles.UseCompatibleStateImageBehavior = false;
            this.listFiles.View = System.Windows.Forms.View.Details;
            this.listFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listFiles_ColumnClick);
            this.listFiles.DoubleClick += new System.EventHandler(this.listFiles_DoubleClick);
            // 
            // columnName
            // 
            this.columnName.Text = "名前";
            this.columnName.Width = 280;
            // 
            // columnSize
            // 
            this.columnSize.Text = "サイズ";
            this.columnSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnSize.Width = 100;
            // 
            // columnDate
            // 
            this.columnDate.Text = "更新日時";
            this.columnDate.Width = 140;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CloudExplorer";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuConnection;
        private System.Windows.Forms.ToolStripMenuItem menuConnect;
        private System.Windows.Forms.ToolStripMenuItem menuDisconnect;
        private System.Windows.Forms.ToolStripMenuItem menuSetting;
        private System.Windows.Forms.ToolStripMenuItem menuOperation;
        private System.Windows.Forms.ToolStripMenuItem menuNewFolder;
        private System.Windows.Forms.ToolStripMenuItem menuUploadFiles;
        private System.Windows.Forms.ToolStripMenuItem menuUploadFolder;
        private System.Windows.Forms.ToolStripMenuItem menuDownload;
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
        private System.Windows.Forms.ToolStripMenuItem menuDeleteAll;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.TreeView treeFolders;
        private System.Windows.Forms.ImageList imageIcons;
        private System.Windows.Forms.ListView listFiles;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnSize;
        private System.Windows.Forms.ColumnHeader columnDate;
    }
}
