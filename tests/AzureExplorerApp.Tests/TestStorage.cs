using System;
using System.IO;
using Xunit;
using ZalsaBex.AzureSystem;

// The forms and the storage folder are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AzureExplorerApp.Tests
{
    /// <summary>Points the storage stand-in at a new folder and opens containers in it.</summary>
    static class TestStorage
    {
        public static readonly string AccountName = "testaccount";
        public static readonly string AccountKey = "dGVzdGtleQ==";
        public static readonly string ConnectionString = "DefaultEndpointsProtocol=https;AccountName=" + AccountName + ";AccountKey=" + AccountKey;

        static TestStorage()
        {
            Environment.SetEnvironmentVariable("STORAGE_STANDIN_DIR", NewFolder());
        }

        public static string NewContainerName()
        {
            return "c" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public static AzureFileSystem Open(string containerName, long maxSize = 1000000)
        {
            return new AzureFileSystem(ConnectionString, containerName, maxSize);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aet-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
