/*
 * Drives the main window from start to finish. A new container gets the folders docs and docs/sub,
 * and the saved settings are pointed at it with AutoConnect on, so showing the form should connect
 * without any click. The test then checks the tree's single root with an empty Name, the names of
 * nested nodes ending in a slash, and the list for the selected folder. It also checks that
 * Disconnect on the Connection menu clears both controls.
 */
using System.Linq;
using System.Windows.Forms;
using AzureExplorerApp.Properties;
using Xunit;
using ZalsaBex.AzureSystem;

namespace AzureExplorerApp.Tests
{
    /// <summary>Connect, the folder tree and the list through the main window, as Program.Main creates it.</summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Searches nested controls too; indexing [0] throws if no control has that name, which
        /// fails the test.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ConnectAtStart_FillsTreeAndList_AndDisconnectEmptiesThem()
        {
            string container = TestStorage.NewContainerName();
            AzureFileSystem fs = TestStorage.Open(container);
            fs.CreateCloudDirectory("docs");
            fs.CreateCloudDirectory("docs/sub");
            Settings.Default.AccountName = TestStorage.AccountName;
            Settings.Default.AccountKey = TestStorage.AccountKey;
            Settings.Default.ContainerName = container;
            // These settings must be in place before frmMain is created and shown, because the
            // connection happens during Show.
            Settings.Default.AutoConnect = true;

            using (frmMain form = new frmMain())
            {
                form.Show();
                TreeView tree = Find<TreeView>(form, "treeFolders");
                ListView list = Find<ListView>(form, "listFiles");

                TreeNode root = Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Equal("", root.Name);
                Assert.Same(root, tree.SelectedNode);
                // The first child of the root is docs, and its first child is the full path of the
                // subfolder with a trailing slash.
                Assert.Equal("docs/sub/", root.Nodes[0].Nodes[0].Name);
                Assert.Equal(new[] { "docs" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Changing the selection should refill the list with that folder's contents.
                tree.SelectedNode = root.Nodes[0];
                ListViewItem sub = Assert.Single(list.Items.Cast<ListViewItem>());
                Assert.Equal("sub", sub.Text);
                // The row shows the short name, and its Tag keeps the full path.
                Assert.Equal("docs/sub/", sub.Tag);
                // 4 is the folder image, as in the sorter test.
                Assert.Equal(4, sub.ImageIndex);

                ((ToolStripMenuItem)form.MainMenuStrip.Items["menuConnection"]).DropDownItems["menuDisconnect"].PerformClick();
                Assert.Empty(tree.Nodes);
                Assert.Empty(list.Items);
            }
        }
    }
}
