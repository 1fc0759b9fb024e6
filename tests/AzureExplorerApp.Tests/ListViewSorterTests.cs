/*
 * Checks the list's column sorter in FileAndDir mode: rows with image index 4 sort ahead of rows
 * with image 0, and names with digits compare by numeric value. Setting Column to 0 should switch
 * Order to Descending, after which the same pair compares the other way round.
 */
using System.Windows.Forms;
using AzureExplorer;
using Xunit;

namespace AzureExplorerApp.Tests
{
    /// <summary>The list's column sort, with StrCmpLogicalW from the native stand-in.</summary>
    public class ListViewSorterTests
    {
        /// <summary>
        /// The sorter tells folders (4) from files (0) by ImageIndex alone, not by the name.
        /// </summary>
        private static ListViewItem Row(string name, int image)
        {
            ListViewItem item = new ListViewItem(name);
            item.ImageIndex = image;
            return item;
        }

        [Fact]
        public void FileAndDir_PutsFoldersFirstAndNumbersByValue_AndTheSameColumnAgainReverses()
        {
            ListViewSorter sorter = new ListViewSorter();
            sorter.ColumnModes = new[] { ListViewSorter.ComparerMode.FileAndDir };
            ListViewItem file2 = Row("file2", 0), file10 = Row("File10", 0), folder = Row("zfolder", 4);

            // Comparing strings ordinally would put "File10" first, so a negative result shows
            // that 2 and 10 are compared by value.
            Assert.True(sorter.Compare(file2, file10) < 0);
            // The folder "zfolder" still comes first despite its leading 'z'.
            Assert.True(sorter.Compare(folder, file2) < 0);
            Assert.True(sorter.Compare(file10, folder) > 0);

            sorter.Column = 0;
            Assert.Equal(SortOrder.Descending, sorter.Order);
            Assert.True(sorter.Compare(file2, file10) > 0);
        }
    }
}
