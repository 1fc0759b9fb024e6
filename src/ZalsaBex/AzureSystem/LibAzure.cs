/*
 * Wraps the Windows Azure StorageClient library in static helpers that list, create and delete
 * blob containers and tables, test, delete, upload and download block blobs, and cut storage URIs
 * into blob address, directory and file-name parts. Container and table create and delete report
 * failure as false and drop the exception. Most blob helpers instead write the exception message
 * to the Windows event log through kvp_SysLog and rethrow it, while failed argument checks return
 * false or return early without logging. GetBlobAddress is the base that GetDirectory,
 * GetLastDirectory and GetFileName slice further, and blob lookups first trim one leading and one
 * trailing slash with DeleteFirstLastSlash. The class holds no mutable state, so calls need no
 * order.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using System.Diagnostics;

namespace ZalsaBex.AzureSystem
{
    public static class LibAzure
    {
        const string myError = "LibAzure";


        // ____________________________________________________________________
        // blob container

        public static List<string> GetBlobContainers(CloudBlobClient pClient)
        {
            List<string> tResult = new List<string>();

            // Copies the lazily listed container names into a list; listing errors are not caught
            // here and reach the caller.
            foreach (CloudBlobContainer tContainer in pClient.ListContainers("", ContainerListingDetails.Metadata))
                tResult.Add(tContainer.Name);

            return tResult;
        }

        /// <summary>
        /// Returns true both when the container is created and when it already exists, and false
        /// for a null client or any exception.
        /// </summary>
        public static bool CreateContainer(CloudBlobClient pClient, string pName)
        {
            try
            {
                if (pClient == null) return false;

                CloudBlobContainer tContainer = pClient.GetContainerReference(pName);
                tContainer.CreateIfNotExist();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Any failure, including a null client or a container that cannot be deleted, is caught
        /// and returned as false.
        /// </summary>
        public static bool DeleteContainer(CloudBlobClient pClient, string pName)
        {
            try
            {
                CloudBlobContainer tContainer = pClient.GetContainerReference(pName);
                tContainer.Delete();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // ____________________________________________________________________
        // table

        public static List<string> GetTableNames(CloudTableClient pClient)
        {
            List<string> tResult = new List<string>();

            // Listing errors are not caught and propagate to the caller.
            foreach (string tTable in pClient.ListTables())
                tResult.Add(tTable);

            return tResult;
        }

        /// <summary>
        /// Returns true whether or not the table already existed.
        /// </summary>
        public static bool CreateTable(CloudTableClient pClient, string pName)
        {
            try
            {
                if (pClient == null) return false;

                pClient.CreateTableIfNotExist(pName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true whether or not the table existed, since DeleteTableIfExist tolerates a
        /// missing table.
        /// </summary>
        public static bool DeleteTable(CloudTableClient pClient, string pName)
        {
            try
            {
                pClient.DeleteTableIfExist(pName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        // ____________________________________________________________________
        // blob

        public static bool BlobExists(CloudBlobContainer pContainer, string pAddress)
        {
            try
            {
                if (pContainer == null) return false;
                if (pAddress == "") return false;

                // Trims one slash from each end, so "/dir/a.txt/" is looked up as "dir/a.txt".
                string tAddress = DeleteFirstLastSlash(pAddress);
                CloudBlockBlob tBlob = pContainer.GetBlockBlobReference(tAddress);
                // Fetching attributes is the existence probe: it succeeds only for an existing
                // blob and otherwise throws.
                tBlob.FetchAttributes();

                return true;
            }
            catch (StorageClientException error)
            {
                // Only a not-found error means "absent"; other storage errors are logged and
                // rethrown, and non-storage exceptions such as one from a null address are neither
                // caught nor logged.
                if (error.ErrorCode == StorageErrorCode.ResourceNotFound)
                    return false;
                else
                {
                    kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                    throw;
                }
            }
        }

        public static void DeleteBlobIfExists(CloudBlobContainer pContainer, string pAddress)
        {
            try
            {
                // A null container or empty address is a silent no-op, while a missing blob is
                // tolerated by DeleteIfExists.
                if (pContainer == null) return;
                if (pAddress == "") return;

                string tAddress = DeleteFirstLastSlash(pAddress);
                CloudBlockBlob tBlob = pContainer.GetBlockBlobReference(tAddress);
                tBlob.DeleteIfExists();
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static void DeleteAllBlob(CloudBlobContainer pContainer)
        {
            try
            {
                // Lists only the container's top level; each directory is emptied recursively
                // through DeleteAllBlobSub and each blob is deleted by its full URI string.
                IEnumerable<IListBlobItem> tItems = pContainer.ListBlobs();
                foreach (IListBlobItem tItem in tItems)
                    if (tItem is CloudBlobDirectory)
                    {
                        CloudBlobDirectory tSubDir = pContainer.GetDirectoryReference(tItem.Uri.ToString());
                        DeleteAllBlobSub(pContainer, tSubDir);
                    }
                    else
                    {
                        DeleteBlobIfExists(pContainer, tItem.Uri.ToString());
                    }
            }
            catch (Exception error)
            {
                // Because every level of the recursion logs before rethrowing, one failure deep in
                // the tree is written to the event log once per enclosing call.
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        /// <summary>
        /// Walks one directory level, recursing into subdirectories through the container, so blobs
        /// are deleted depth-first.
        /// </summary>
        public static void DeleteAllBlobSub(CloudBlobContainer pContainer, CloudBlobDirectory Dir)
        {
            try
            {
                IEnumerable<IListBlobItem> tItems = Dir.ListBlobs();
                foreach (IListBlobItem tItem in tItems)
                    if (tItem is CloudBlobDirectory)
                    {
                        CloudBlobDirectory tSubDir = pContainer.GetDirectoryReference(tItem.Uri.ToString());
                        DeleteAllBlobSub(pContainer, tSubDir);
                    }
                    else
                    {
                        DeleteBlobIfExists(pContainer, tItem.Uri.ToString());
                    }
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static bool UploadBlob(CloudBlobContainer pContainer, string pLocalFileName, string pDirName)
        {
            if (pContainer == null) return false;
            if (pLocalFileName == "") return false;
            // These checks run before the try, so a null container, empty or missing local file
            // returns false without logging.
            if (!File.Exists(pLocalFileName)) return false;

            try
            {
                // Only the local file's name is kept, so "C:\data\a.txt" uploads as "a.txt" at the
                // container root or under pDirName.
                string _BlobName = Path.GetFileName(pLocalFileName);

                if (pDirName == "")
                {
                    CloudBlockBlob Blob = pContainer.GetBlockBlobReference(_BlobName);
                    Blob.UploadFile(pLocalFileName);
                }
                else
                {
                    CloudBlobDirectory Dir = pContainer.GetDirectoryReference(pDirName);
                    CloudBlockBlob Blob = Dir.GetBlockBlobReference(_BlobName);
                    Blob.UploadFile(pLocalFileName);
                }

                return true;
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static bool DownloadBlob(CloudBlobContainer pContainer, string pBlobAddress, string pLocalFileName)
        {
            if (pContainer == null) return false;
            if (pBlobAddress == "") return false;
            if (pLocalFileName == "") return false;
            if (!Directory.Exists(Path.GetDirectoryName(pLocalFileName))) return false;
            // The existing local file is deleted before the download starts, so it is gone even if
            // the download later fails.
            if (File.Exists(pLocalFileName)) File.Delete(pLocalFileName);

            try
            {
                string tAddress = DeleteFirstLastSlash(pBlobAddress);
                CloudBlockBlob tBlob = pContainer.GetBlockBlobReference(tAddress);
                tBlob.DownloadToFile(pLocalFileName);
                Thread.Sleep(10);

                return true;
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static string GetBlobAddress(string UriAddress, string AccountName)
        {
            int tIndex;
            try
            {
                if (AccountName != "")
                {
                    tIndex = UriAddress.IndexOf(AccountName);
                    // A URI that does not contain the account name yields an empty address rather
                    // than an exception.
                    if (tIndex < 0) return "";
                    tIndex = tIndex + AccountName.Length + 1;
                    return UriAddress.Substring(tIndex);
                }
                else
                {
                    // Without an account name, the address starts after the fourth slash: in the
                    // same URI the slashes sit at 5, 6, 11 and 16, giving index 17 and again
                    // "cont/dir/a.txt".
                    tIndex = GetSlashAddress(UriAddress);
                    if (tIndex < 0) return "";
                    return UriAddress.Substring(tIndex);
                }
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static string GetDirectory(string UriAddress, string AccountName)
        {
            try
            {
                string BlobAddress = GetBlobAddress(UriAddress, AccountName);
                // Keeps everything up to and including the last slash, so "cont/dir/a.txt" gives
                // "cont/dir/" and an address with no slash gives "".
                int Index = BlobAddress.LastIndexOf('/');
                if (Index < 0) return "";
                return BlobAddress.Substring(0, Index + 1);
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static string GetLastDirectory(string UriAddress, string AccountName)
        {
            try
            {
                string BlobAddress = GetBlobAddress(UriAddress, AccountName);
                int Index = BlobAddress.LastIndexOf('/');
                if (Index < 0) return "";

                BlobAddress = BlobAddress.Substring(0, Index + 1);

                // Searching backwards from the character before the trailing slash finds the
                // previous slash: "cont/dir/" finds index 4 and returns "dir/", while "cont/"
                // finds none and is returned whole.
                int sIndex = BlobAddress.LastIndexOf('/', BlobAddress.Length - 2);
                if (sIndex < 0)
                    return BlobAddress;
                else
                    return BlobAddress.Substring(sIndex + 1);
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        public static string GetFileName(string UriAddress, string AccountName)
        {
            try
            {
                string BlobAddress = GetBlobAddress(UriAddress, AccountName);
                // No slash returns the whole address, a trailing slash means a directory and
                // returns "", otherwise the text after the last slash is returned.
                int Index = BlobAddress.LastIndexOf('/');
                if (Index < 0)
                    return BlobAddress;

                if (Index == BlobAddress.Length - 1)
                    return "";

                return BlobAddress.Substring(Index + 1);
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        private static int GetSlashAddress(string Address)
        {
            int tIndex = 0;
            try
            {
                if (Address == "") return -1;

                // The search starts at index 1, so a slash at index 0 is never counted; fewer than
                // four slashes returns -1.
                for (int i = 1; i <= 4; i = i + 1)
                {
                    tIndex = Address.IndexOf('/', tIndex + 1);
                    if (tIndex < 0) return -1;
                }

                return tIndex + 1;
            }
            catch (Exception error)
            {
                kvp_SysLog(error.Message, EventLogEntryType.Error, 0, 0);
                throw;
            }
        }

        /// <summary>
        /// Same slicing as GetFileName but on the raw string, without address extraction or
        /// logging.
        /// </summary>
        public static string GetLastToken(string UriAddress)
        {
            int tIndex = UriAddress.LastIndexOf('/');
            if (tIndex < 0)
                return UriAddress;

            if (tIndex == UriAddress.Length - 1)
                return "";

            return UriAddress.Substring(tIndex + 1);
        }

        /// <summary>
        /// Removes at most one slash from each end, so "//a//" becomes "/a/" and "/" becomes ""; a
        /// null argument throws.
        /// </summary>
        public static string DeleteFirstLastSlash(string UriAddress)
        {
            string tResult = UriAddress;
            if (tResult.Length > 0 && tResult[0] == '/')
                tResult = tResult.Substring(1);

            if (tResult.Length > 0 && tResult[tResult.Length - 1] == '/')
                tResult = tResult.Substring(0, tResult.Length - 1);

            return tResult;
        }

        public static string GetParentDirectory(string pAddress)
        {
            // After trimming, the parent keeps its trailing slash: "/cont/dir/a.txt/" becomes
            // "cont/dir/a.txt" and returns "cont/dir/", while a single segment returns "".
            string tAddress = DeleteFirstLastSlash(pAddress);

            int tIndex = tAddress.LastIndexOf('/');
            if (tIndex != -1)
            {
                return tAddress.Substring(0, tIndex + 1);
            }

            return "";
        }

        private static void kvp_SysLog(string pMsg, EventLogEntryType pLogType, int pEventID, Int16 pCategoryID)
        {

            // The source is created only when absent because CreateEventSource throws for a source
            // that is already registered.
            if (!System.Diagnostics.EventLog.SourceExists(""))
            {
                System.Diagnostics.EventLog.CreateEventSource("", "");
            }

            System.Diagnostics.EventLog.WriteEntry("", pMsg, pLogType, pEventID, pCategoryID);
        }

    }
}
