/*
 * Shows one blob container as a folder tree and a file list, and runs connect, upload, download
 * and delete through the AzureFileSystem held in _FileSystem. Connect builds that object from the
 * saved settings. UpdateMenus enables the operation menu only while the object is set, and
 * disconnecting just drops it. Each change to the container ends with RefreshTree, which rebuilds
 * the whole tree and reselects a folder; selecting a node fills the list through
 * treeFolders_AfterSelect. Uploads and downloads gather EventInfo entries in a log that ShowLog
 * displays afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AzureExplorer;
using AzureExplorerApp.Properties;
using ZalsaBex.AzureSystem;

namespace AzureExplorerApp
{
    /// <summary>
    /// The main window: the container's folders in the tree, the selected folder's folders and
    /// files in the list. A node's Name and a row's Tag hold the cloud path ("" is the root, a
    /// folder's path ends in "/").
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Indices into imageIcons. The constructor adds images 0 through IMAGE_FOLDER_OPEN, six in
        /// all, so every index used here exists.
        /// </summary>
        private const int IMAGE_FILE = 0;
        private const int IMAGE_FOLDER_CLOSE = 4;    // ListViewSorter puts rows of this image first
        private const int IMAGE_FOLDER_OPEN = 5;

        /// <summary>
        /// Null while disconnected. UpdateMenus and the settings dialog test it for null to tell
        /// whether a connection is open.
        /// </summary>
        private AzureFileSystem _FileSystem;
        /// <summary>
        /// The same instance becomes listFiles.ListViewItemSorter, so a column click changes its
        /// Column and resorts the rows.
        /// </summary>
        private ListViewSorter _Sorter = new ListViewSorter();

        public frmMain()
        {
            InitializeComponent();

            // Blank placeholder images.
            for (int i = 0; i <= IMAGE_FOLDER_OPEN; i++)
            {
                // With i running from 0 to 5, imageIcons ends up holding six 16x16 bitmaps, one
                // for each index the constants name.
                imageIcons.Images.Add(new Bitmap(16, 16));
            }

            // Entry i is the mode for column i, in the order the designer adds the columns: name,
            // size, date.
            _Sorter.ColumnModes = new ListViewSorter.ComparerMode[] {
                ListViewSorter.ComparerMode.FileAndDir,
                ListViewSorter.ComparerMode.FileName,
                ListViewSorter.ComparerMode.FileAndDir };
            listFiles.ListViewItemSorter = _Sorter;
            // Called here so the menus start in the disconnected state before Load runs.
            UpdateMenus();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // With AutoConnect on, this skips the missing-settings check that menuConnect_Click
            // makes. Any exception from building the file system then shows in Connect's error
            // box.
            if (Settings.Default.AutoConnect)
            {
                Connect();
            }
        }

        private void UpdateMenus()
        {
            bool connected = (_FileSystem != null);
            menuConnect.Enabled = !connected;
            menuDisconnect.Enabled = connected;
            menuOperation.Enabled = connected;
        }

        private void menuConnect_Click(object sender, EventArgs e)
        {
            // When a setting is missing, the settings dialog opens first. If the container name is
            // still empty after the dialog closes, nothing is connected.
            if (Settings.Default.AccountName == "" || Settings.Default.AccountKey == "" || Settings.Default.ContainerName == "")
            {
                menuSetting_Click(sender, e);
                if (Settings.Default.ContainerName == "")
                {
                    return;
                }
            }
            Connect();
        }

        private void Connect()
        {
            // A storage connection string of key=value pairs separated by ';'. The AzureFileSystem
            // constructor receives it together with the container name and the size limit.
            string connString = "DefaultEndpointsProtocol=https;AccountName=" + Settings.Default.AccountName + ";AccountKey=" + Settings.Default.AccountKey;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                _FileSystem = new AzureFileSystem(connString, Settings.Default.ContainerName, Settings.Default.MaxSize);
                _FileSystem.CloseFolderIconIndex = IMAGE_FOLDER_CLOSE;
                _FileSystem.OpenFolderIconIndex = IMAGE_FOLDER_OPEN;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips UpdateMenus and RefreshTree, so the menus are not updated.
                // The finally block still resets the cursor.
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            UpdateMenus();
            RefreshTree("");
        }

        private void menuDisconnect_Click(object sender, EventArgs e)
        {
            // Only the reference is dropped; no method of the file system is called.
            _FileSystem = null;
            treeFolders.Nodes.Clear();
            listFiles.Items.Clear();
            UpdateMenus();
        }

        private void menuSetting_Click(object sender, EventArgs e)
        {
            frmSetting dlg = new frmSetting();
            dlg._AccountName = Settings.Default.AccountName;
            dlg._AccountKey = Settings.Default.AccountKey;
            dlg._ContainerName = Settings.Default.ContainerName;
            dlg._MaxSize = Settings.Default.MaxSize;
            dlg._AutoConnect = Settings.Default.AutoConnect;
            // Tells the dialog whether a connection is open. New settings are saved, but an open
            // connection is not rebuilt with them.
            dlg._Connected = (_FileSystem != null);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                Settings.Default.AccountName = dlg._AccountName;
                Settings.Default.AccountKey = dlg._AccountKey;
                Settings.Default.ContainerName = dlg._ContainerName;
                Settings.Default.MaxSize = dlg._MaxSize;
                Settings.Default.AutoConnect = dlg._AutoConnect;
                // Persists the user settings, so the next start, including AutoConnect, uses them.
                Settings.Default.Save();
            }
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so Dispose is
            // called here.
            dlg.Dispose();
        }

        /// <summary>
        /// Fills the tree below a root node for the container, then selects the folder at the
        /// cloud path, or the root where it is gone.
        /// </summary>
        private void RefreshTree(string cloudPath)
        {
            treeFolders.Nodes.Clear();
            listFiles.Items.Clear();
            // The root's key is "", matching the root's cloud path, so SelectedFolder gives ""
            // when the root is selected.
            TreeNode root = treeFolders.Nodes.Add("", Settings.Default.ContainerName, IMAGE_FOLDER_CLOSE, IMAGE_FOLDER_OPEN);
            // Find in the steps below depends on these nodes being keyed by their cloud path.
            _FileSystem.AddCloudDirectoryTree(root.Nodes, "");
            root.Expand();

            // TreeNodeCollection.Find throws on an empty key, so the root path is answered here
            // without a search. For "docs/", the first node keyed "docs/" anywhere in the tree is
            // picked; if that folder is gone, the root is.
            TreeNode[] found = (cloudPath == "") ? new TreeNode[0] : treeFolders.Nodes.Find(cloudPath, true);
            // Clear left no node selected, so this assignment always raises AfterSelect, which
            // refills the emptied list.
            treeFolders.SelectedNode = (found.Length > 0) ? found[0] : root;
        }

        private string SelectedFolder()
        {
            // No selection counts as the root path "", so new folders and uploads then go to the
            // container's top level.
            return (treeFolders.SelectedNode == null) ? "" : treeFolders.SelectedNode.Name;
        }

        private void treeFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            listFiles.BeginUpdate();
            listFiles.Items.Clear();
            // FileInfo here is the file system's type, not System.IO.FileInfo, since System.IO is
            // not imported.
            foreach (FileInfo info in _FileSystem.GetCloudFileInfos(e.Node.Name))
            {
                if (info == null)
                {
                    continue;
                }
                ListViewItem item = new ListViewItem(info.CloudName);
                // The Tag keeps the full cloud path for double-click, download and delete, since
                // the row text is only the name.
                item.Tag = info.CloudPath;
                if (info.IsDirectory)
                {
                    item.ImageIndex = IMAGE_FOLDER_CLOSE;
                    // Folders get two empty subitems, so every row has the size and date columns.
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                }
                else
                {
                    item.ImageIndex = IMAGE_FILE;
                    item.SubItems.Add(_FileSystem.GetExplorerFileSizeString(info.FileSize, false, true));
                    // Year first, so that the logical comparison of the sorter orders by time.
                    item.SubItems.Add(info.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss"));
                }
                listFiles.Items.Add(item);
            }
            // Sorts the new rows by the sorter's current column. BeginUpdate and EndUpdate keep
            // the list from redrawing for each added row.
            listFiles.Sort();
            listFiles.EndUpdate();
        }

        private void listFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sets which column _Sorter compares, then resorts the current rows with it.
            _Sorter.Column = e.Column;
            listFiles.Sort();
        }

        private void listFiles_DoubleClick(object sender, EventArgs e)
        {
            if (listFiles.SelectedItems.Count == 0)
            {
                return;
            }
            string cloudPath = (string)listFiles.SelectedItems[0].Tag;
            // A trailing "/" marks a folder. Selecting its tree node raises AfterSelect, which
            // opens it in the list; a folder with no node in the tree is ignored.
            if (cloudPath.EndsWith("/"))
            {
                TreeNode[] found = treeFolders.Nodes.Find(cloudPath, true);
                if (found.Length > 0)
                {
                    treeFolders.SelectedNode = found[0];
                }
            }
            else if (false == _FileSystem.OpenFile(cloudPath, false))
            {
                MessageBox.Show("ファイルを開けませんでした：" + cloudPath, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void menuNewFolder_Click(object sender, EventArgs e)
        {
            // InputBox returns "" both for an empty entry and for Cancel, so both stop at the
            // check below.
            string name = Microsoft.VisualBasic.Interaction.InputBox("フォルダ名を入力してください", "新しいフォルダ", "");
            if (name == "")
            {
                return;
            }
            // The selected path ends in "/" or is "", so appending the name gives the new path:
            // folder "docs/" and name "x" give "docs/x".
            string cloudPath = SelectedFolder() + name;
            if (false == _FileSystem.CreateCloudDirectory(cloudPath))
            {
                MessageBox.Show("フォルダを作成できませんでした：" + cloudPath, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Rebuilds the tree even after a failure, and reselects the same folder by its path.
            RefreshTree(SelectedFolder());
        }

        private void menuUploadFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Upload(new List<string>(dlg.FileNames));
                }
            }
        }

        private void menuUploadFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // A single chosen folder goes through the same Upload as picked files, as a
                    // one-entry list of local paths.
                    Upload(new List<string> { dlg.SelectedPath });
                }
            }
        }

        private void Upload(List<string> localPaths)
        {
            string cloudPath = SelectedFolder();
            // kind and log are passed by ref and start fresh for each Upload call, so a choice
            // made in one upload does not carry over to the next.
            ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
            List<EventInfo> log = new List<EventInfo>();
            try
            {
                _FileSystem.UploadFiles(localPaths, cloudPath, ref kind, ref log);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after an exception too, so the tree is refreshed and any log entries gathered
            // before the failure are still shown.
            RefreshTree(cloudPath);
            ShowLog(log);
        }

        private void menuDownload_Click(object sender, EventArgs e)
        {
            // Paths come from the list's selected rows; folder paths end in "/" and are passed
            // along with file paths.
            List<string> cloudPaths = SelectedPaths();
            if (cloudPaths.Count == 0)
            {
                return;
            }
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
                List<EventInfo> log = new List<EventInfo>();
                try
                {
                    _FileSystem.DownloadFiles(cloudPaths, dlg.SelectedPath, ref kind, ref log);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The tree is not refreshed here, since a download writes only local files.
                ShowLog(log);
            }
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            List<string> cloudPaths = SelectedPaths();
            if (cloudPaths.Count == 0)
            {
                return;
            }
            List<EventInfo> log = new List<EventInfo>();
            FileListInfo info = _FileSystem.GetFileListInfo(cloudPaths, ref log);
            if (info == null)
            {
                MessageBox.Show("削除する項目の情報を取得できませんでした", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // {0} is the number of files found, {1} their total size as text, and {2} is
            // SumFolderCount.
            string question = string.Format("ファイル {0} 個（{1}）、フォルダ {2} 個を削除します\r\nよろしいですか？",
                info.FileList.Count, _FileSystem.GetExplorerFileSizeString(info.SumFileSize, false, true), info.SumFolderCount);
            if (MessageBox.Show(question, "問い合わせ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            List<string> failed = new List<string>();
            foreach (string cloudPath in cloudPaths)
            {
                // Each path is deleted on its own, with a trailing "/" choosing DeleteFolder. A
                // failure is recorded and the loop goes on, so one failed item does not stop the
                // rest.
                bool deleted = cloudPath.EndsWith("/") ? _FileSystem.DeleteFolder(cloudPath) : _FileSystem.DeleteFile(cloudPath);
                if (!deleted)
                {
                    failed.Add(cloudPath);
                }
            }
            // Refreshed before the failures are listed, so the tree already shows what was
            // deleted.
            RefreshTree(SelectedFolder());
            if (failed.Count > 0)
            {
                MessageBox.Show("削除できませんでした：\r\n" + string.Join("\r\n", failed), "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void menuDeleteAll_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("コンテナ（" + Settings.Default.ContainerName + "）内のデータを全て削除します\r\nよろしいですか？",
                "問い合わせ", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            if (false == _FileSystem.DeleteAll())
            {
                MessageBox.Show("全てのデータを削除できませんでした", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs whether or not DeleteAll succeeded, showing whatever is left under the root.
            RefreshTree("");
        }

        private List<string> SelectedPaths()
        {
            List<string> cloudPaths = new List<string>();
            foreach (ListViewItem item in listFiles.SelectedItems)
            {
                // Tags are set only in treeFolders_AfterSelect, always to a cloud path string, so
                // this cast holds.
                cloudPaths.Add((string)item.Tag);
            }
            return cloudPaths;
        }

        private void ShowLog(List<EventInfo> log)
        {
            // An empty log means there is nothing to report, so no message box appears.
            if (log.Count == 0)
            {
                return;
            }
            // The messages are joined one per line, in log order, into a single box.
            List<string> messages = log.ConvertAll(info => info.Message);
            MessageBox.Show(string.Join("\r\n", messages), "結果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
