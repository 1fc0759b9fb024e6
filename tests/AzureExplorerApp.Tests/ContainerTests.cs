/*
 * Tests how AzureFileSystem handles containers on the account that TestStorage's connection string
 * names, using names from TestStorage.NewContainerName. Some tests go to the blob service directly
 * through LibAzure, either to set up a container that AzureFileSystem did not make or to see what
 * it leaves behind.
 */
using Microsoft.WindowsAzure;
using Xunit;
using ZalsaBex.AzureSystem;

namespace AzureExplorerApp.Tests
{
    /// <summary>The settings dialog's container check, list and delete.</summary>
    public class ContainerTests
    {
        private readonly AzureFileSystem account = new AzureFileSystem(TestStorage.ConnectionString);

        [Fact]
        public void CheckContainerName_CreatesANewContainerAndRefusesAnInvalidName()
        {
            string name = TestStorage.NewContainerName();
            Assert.True(account.CheckContainerName(name, true));
            Assert.Contains(name, account.GetContainers());
            // Checking a name that exists already still answers true.
            Assert.True(account.CheckContainerName(name, true));

            // Upper case and an underscore are refused.
            Assert.False(account.CheckContainerName("Bad_Name", true));
            // A name that only the blob service takes is refused, and the container made for it
            // is removed again.
            Assert.False(account.CheckContainerName("with-hyphen", true));
            // Both lists are checked, because GetContainers only shows names that also have a
            // table and so would hide a leftover blob container.
            Assert.DoesNotContain("with-hyphen", account.GetContainers());
            Assert.DoesNotContain("with-hyphen", LibAzure.GetBlobContainers(CloudStorageAccount.Parse(TestStorage.ConnectionString).CreateCloudBlobClient()));
        }

        [Fact]
        public void GetContainers_ListsOnlyNamesThatAreBothContainerAndTable()
        {
            string both = TestStorage.NewContainerName();
            string blobOnly = TestStorage.NewContainerName();
            account.CheckContainerName(both, true);
            // This makes a blob container with no table beside it.
            LibAzure.CreateContainer(CloudStorageAccount.Parse(TestStorage.ConnectionString).CreateCloudBlobClient(), blobOnly);

            Assert.Contains(both, account.GetContainers());
            Assert.DoesNotContain(blobOnly, account.GetContainers());
        }

        [Fact]
        public void DeleteContainer_RemovesItAndFailsForAMissingOne()
        {
            string name = TestStorage.NewContainerName();
            account.CheckContainerName(name, true);

            Assert.True(account.DeleteContainer(name));
            Assert.DoesNotContain(name, account.GetContainers());
            // A second delete of the same name answers false.
            Assert.False(account.DeleteContainer(name));
        }
    }
}
