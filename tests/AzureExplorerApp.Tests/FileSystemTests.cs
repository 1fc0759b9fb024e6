/*
 * Runs the main window's commands through AzureFileSystem on a container. xUnit builds the class
 * anew for each test, so each test gets a fresh container name and a file system opened on it. The
 * tests check results through AzureFileSystem and also directly against the storage, downloading
 * blobs or editing the container's table through a separate table context.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.CloudStorage;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using Xunit;
using ZalsaBex.AzureSystem;

namespace AzureExplorerApp.Tests
{
    /// <summary>The commands of the main window on a container.</summary>
    public class FileSystemTests
    {
        private readonly string container = TestStorage.NewContainerName();
        private readonly AzureFileSystem fs;

        public FileSystemTests()
        {
            // The upload test relies on 10 as the size limit: a ten-character file is taken and an
            // eleven-character one is refused.
            fs = TestStorage.Open(container, 10);
        }

        private static string LocalFile(string folder, string name, string content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The blob is downloaded through the storage client instead of AzureFileSystem, so the
        /// test sees what was actually stored.
        /// </summary>
        private string BlobText(string blobName)
        {
            string copy = Path.GetTempFileName();
            CloudStorageAccount.Parse(TestStorage.ConnectionString).CreateCloudBlobClient()
                .GetContainerReference(container).GetBlockBlobReference(blobName).DownloadToFile(copy);
            return File.ReadAllText(copy);
        }

        [Fact]
        public void AddCloudDirectoryTree_ShowsNestedFolders()
        {
            // This must be set before the tree is built, because the deepest node's ImageIndex is
            // checked against it.
            fs.CloseFolderIconIndex = 4;
            fs.CreateCloudDirectory("docs");
            fs.CreateCloudDirectory("docs/sub");
            fs.CreateCloudDirectory("docs/sub/deep");
            fs.CreateCloudDirectory("photos");

            TreeView tree = new TreeView();
            // An empty path builds the tree from the container's root.
            fs.AddCloudDirectoryTree(tree.Nodes, "");

            Assert.Equal(new[] { "docs", "photos" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode deep = tree.Nodes[0].Nodes[0].Nodes[0];
            // A node's Name is its full cloud path with a trailing slash, and its Text is the last
            // segment only.
            Assert.Equal("docs/sub/deep/", deep.Name);
            Assert.Equal("deep", deep.Text);
            Assert.Equal(4, deep.ImageIndex);
        }

        [Fact]
        public void CreateCloudDirectory_MakesAFolderInsideAFolderOnce()
        {
            Assert.True(fs.CreateCloudDirectory("docs"));
            Assert.True(fs.CreateCloudDirectory("docs/new"));
            // Making the same folder again still answers true.
            Assert.True(fs.CreateCloudDirectory("docs/new"));

            Assert.True(fs.CloudDirectoryExists("docs/new"));
            // The list can hold null entries, which the test leaves out.
            List<ZalsaBex.AzureSystem.FileInfo> infos = fs.GetCloudFileInfos("docs/").Where(i => i != null).ToList();
            // Listing "docs/" gives only its direct child, not "docs/" itself.
            ZalsaBex.AzureSystem.FileInfo folder = Assert.Single(infos);
            Assert.Equal("docs/new/", folder.CloudPath);
            Assert.Equal("new", folder.CloudName);
            Assert.True(folder.IsDirectory);
        }

        [Fact]
        public void UploadFiles_UploadsIntoTheRootAndRefusesAFilePastTheSizeLimit()
        {
            string local = TestStorage.NewFolder();
            string small = LocalFile(local, "small.txt", "0123456789");
            string big = LocalFile(local, "big.txt", "0123456789A");
            ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
            List<EventInfo> log = new List<EventInfo>();

            // The call still answers true, because the oversized file is reported in the log
            // instead of failing the batch.
            Assert.True(fs.UploadFiles(new List<string> { small, big }, "", ref kind, ref log));

            Assert.Equal(new[] { "small.txt" }, fs.GetCloudFileAndDirectory("", true, false));
            EventInfo refused = Assert.Single(log);
            Assert.Equal(CloudTransferCodes.FSN_UPLOADFILE_NG_MAXSIZE, refused.CategoryID);
            Assert.Equal(big, refused.Info);
            // The log entry carries the local path, both as Info and in the formatted message.
            Assert.Equal(string.Format(CloudTransferCodes.FT_UPLOADFILE_NG_MAXSIZE, big), refused.Message);
        }

        [Fact]
        public void UploadFile_OverAnExistingFileSkipsOrOverwritesAsChosen()
        {
            string local = TestStorage.NewFolder();
            string file = LocalFile(local, "a.txt", "old");
            ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
            List<EventInfo> log = new List<EventInfo>();
            // The first upload stores "old" in the root under the name a.txt.
            fs.UploadFile(file, "", ref kind, ref log);
            File.WriteAllText(file, "new");

            kind = ENUM_OVERWRITEKIND.SKIPALL;
            // With SKIPALL, the existing blob is kept and the call still answers true.
            Assert.True(fs.UploadFile(file, "", ref kind, ref log));
            Assert.Equal("old", BlobText("a.txt"));

            // Another copy of the program removed the file's record meanwhile: it is written anew.
            TableServiceContext other = CloudStorageAccount.Parse(TestStorage.ConnectionString).CreateCloudTableClient().GetDataServiceContext();
            // The container's table has the container's name, and a file in the root has a
            // CloudPath with no leading slash.
            other.DeleteObject(other.CreateQuery<ZalsaBex.AzureSystem.FileInfo>(container).ToList().Single(f => f.CloudPath == "a.txt"));
            other.SaveChanges();
            kind = ENUM_OVERWRITEKIND.OVERWRITEALL;
            Assert.True(fs.UploadFile(file, "", ref kind, ref log));
            Assert.Equal("new", BlobText("a.txt"));
            // The caller's choice comes back unchanged.
            Assert.Equal(ENUM_OVERWRITEKIND.OVERWRITEALL, kind);
        }

        [Fact]
        public void UploadFiles_AsksTheOverwriteQuestionOnTheThreadThatMadeTheDialog()
        {
            string file = LocalFile(TestStorage.NewFolder(), "a.txt", "old");
            ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
            List<EventInfo> log = new List<EventInfo>();
            fs.UploadFile(file, "", ref kind, ref log);
            File.WriteAllText(file, "new");

            // This thread answers "overwrite" as soon as the question shows.
            bool shownHere = false;
            // A Windows Forms timer ticks only while this thread pumps messages, so it fires only
            // if UploadFiles runs the dialog's message loop on this thread.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += delegate
            {
                // The timer keeps polling until a visible OverwriteDialog is open.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is OverwriteDialog && f.Visible);
                if (dialog == null)
                    return;
                // Stopping first makes sure the question is answered only once.
                answer.Stop();
                // InvokeRequired is false only when the dialog's window belongs to the calling
                // thread, here the test thread.
                shownHere = !dialog.InvokeRequired;
                // The clicks run on the dialog's own thread, choosing "replace all" and confirming
                // by the controls' names.
                dialog.Invoke(new MethodInvoker(delegate
                {
                    ((RadioButton)dialog.Controls["radReplaceAll"]).Checked = true;
                    ((Button)dialog.Controls["btnUse"]).PerformClick();
                }));
            };
            answer.Start();

            Assert.True(fs.UploadFiles(new List<string> { file }, "", ref kind, ref log));
            answer.Dispose();
            Assert.True(shownHere);
            Assert.Equal("new", BlobText("a.txt"));
        }

        [Fact]
        public void DownloadFiles_OfAFolderWithSubfolders_Finishes()
        {
            fs.CreateCloudDirectory("docs");
            fs.CreateCloudDirectory("docs/sub");
            string target = TestStorage.NewFolder();
            ENUM_OVERWRITEKIND kind = ENUM_OVERWRITEKIND.OVERWRITE;
            List<EventInfo> log = new List<EventInfo>();

            // A folder is named with its trailing slash; the test expects the call to return with
            // nothing logged.
            Assert.True(fs.DownloadFiles(new List<string> { "docs/" }, target, ref kind, ref log));
            Assert.Empty(log);
        }

        [Fact]
        public void GetFileListInfo_CountsAFolderAndItsSubfolders_ThenDeleteRuns()
        {
            fs.CreateCloudDirectory("docs");
            fs.CreateCloudDirectory("docs/sub");
            List<EventInfo> log = new List<EventInfo>();

            FileListInfo info = fs.GetFileListInfo(new List<string> { "docs/" }, ref log);

            // Two folders are counted, "docs/" itself and "docs/sub/".
            Assert.Equal(2, info.SumFolderCount);
            Assert.Empty(info.FileList);
            // Deleting the folder and then everything must still work after the listing.
            Assert.True(fs.DeleteFolder("docs/"));
            Assert.True(fs.DeleteAll());
        }
    }
}
