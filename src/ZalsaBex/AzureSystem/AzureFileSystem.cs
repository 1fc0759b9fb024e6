using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using Microsoft.WindowsAzure.StorageClient;
using Microsoft.WindowsAzure;
using App.CloudStorage;

namespace ZalsaBex.AzureSystem
{
    /**************************************************************************
     * [LOCAL] & [CLOUD] : Local path and Cloud path
     *
     * Local path is represented as a Windows path.
     * [Example]
     * Root Path --> C:\
     * Sub  Path --> C:\Folder1\Folder2\
     *
     * Cloud path is represented as 'FOLDERNAME/Filename'.
     * [Example]
     * Root Path --> /
     * Sub  Path --> Folder1/Folder2/Example.txt
     ***************************************************************************/

    #region AzureFileSystem Class
    /// <summary>
    /// AzureFileSystem class provides functions comparable to the Windows File System on a cloud storage.
    /// </summary>
    public class AzureFileSystem
    {
        private const string CONST_ROOTPATH = "SELF";
        private const string CONST_DATATABLENAME = "~AzureFileSystem";
        /// <summary>
        /// Suffix added to a folder's path to form the cloud path of the folder's table row, so the
        /// row's hashed key differs from that of a file with the same path: for folder docs the row
        /// is stored under docs&lt;DUMMY&gt;, so CloudFileExists("docs") does not find it and
        /// GetCloudPathKind goes on to the folder check.
        /// </summary>
        private const string CONST_FOLDER_KEY = "<DUMMY>";
        private const string CONST_EVT_SOURCE = "AzureFileSystem";

        /// <summary>
        /// Largest accepted upload size in bytes; only a longer file is refused, and one of exactly
        /// this length is uploaded. Only the three-argument constructor sets it, so under the
        /// one-argument constructor it stays 0 and every non-empty file counts as too large.
        /// </summary>
        private long m_lFileSizeLimitation;
        /// <summary>
        /// Root name as given to the constructor. This copy names the container and is handed to
        /// LibAzure when blob URIs are turned into cloud paths, while m_szRelPath_Root, holding the
        /// same string, names the table queried for file rows.
        /// </summary>
        private string m_szAzurePath_Root;
        private string m_szRelPath_Root;
        private CloudStorageAccount m_StorageAccount;
        private CloudBlobClient m_CloudBlobClient;
        private CloudBlobContainer m_CloudBlobContainer;
        private CloudTableClient m_CloudTableClient;
        /// <summary>
        /// Data context kept for the lifetime of the object and used only by CloudFileExists; the
        /// methods that insert or delete rows each open a fresh context from m_CloudTableClient.
        /// </summary>
        private TableServiceContext m_CloudDataServiceContext;
        /// <summary>
        /// Worker running the current batch, stored by the two batch thread functions. UploadFolder
        /// and DownloadFolder report progress and read the cancel flag only when this is not null,
        /// so a direct call made before any batch skips that work.
        /// </summary>
        private BackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// Paths of the current batch, passed from UploadFiles or DownloadFiles to the worker
        /// through this field because a DoWork handler receives only its sender and event
        /// arguments. It holds local paths for uploads and cloud paths for downloads. Since it, the
        /// counters and the stored worker belong to the instance, one instance can run only one
        /// batch at a time.
        /// </summary>
        private List<string> m_szSourcePaths;
        private string m_szCloudPath;
        private string m_szDownloadPath;
        /// <summary>
        /// Overwrite choice of the running batch. The worker passes this field by ref to every
        /// single-item call, so a for-all answer picked in the dialog for one file is seen by every
        /// later file of the batch.
        /// </summary>
        private ENUM_OVERWRITEKIND _myOverwriteKind;
        /// <summary>
        /// The caller's own list object, so entries added by the worker and by the methods it calls
        /// show up in the list the caller passed in.
        /// </summary>
        private List<EventInfo> m_arrEventLog;
        /// <summary>
        /// Event arguments of the running worker, kept so that UploadFolder and DownloadFolder can
        /// set Cancel from deep inside their recursion when they see a pending cancellation.
        /// </summary>
        private DoWorkEventArgs m_WorkerEventArg;
        /// <summary>
        /// Files visited so far in the batch; against m_iFileCount, the precounted total, it gives
        /// the reported percentage, so 3 visited of 12 gives 25.
        /// </summary>
        private int m_iSumFileCount;
        /// <summary>
        /// Bytes of the files visited so far. Divided by whole seconds since m_StartTime it gives
        /// the transfer rate, and subtracted from m_lTotalFileSize it gives the bytes still to go.
        /// </summary>
        private long m_lSumFileSize;
        private int m_iFileCount;
        private long m_lTotalFileSize;
        private DateTime m_StartTime;
        private bool m_fDebug;
        private int m_iOpenedIconIndex;
        private int m_iClosedIconIndex;
        /// <summary>
        /// One dialog instance reused for every overwrite conflict: the caller sets its file name
        /// and direction fields, shows it, and reads the chosen kind from it after it closes.
        /// </summary>
        private OverwriteDialog m_overwriteDlg = new OverwriteDialog();
        // The thread that made the overwrite dialog, which shows it for the upload and download workers.
        private SynchronizationContext m_UIContext = SynchronizationContext.Current;

        // Type of Enumerations.
        public enum ENUM_PATHKIND
        {
            /// <summary>
            /// Also returned when a check throws, so NONE can mean that nothing exists at the path
            /// or that the path could not be examined.
            /// </summary>
            NONE = 0,     // Not exist
            FILE = 1,     // Path kind is file
            FOLDER = 2,    // Path kind is folder
        }


        /// <summary>
        /// Connects to the storage and opens the root container and its table.
        /// </summary>
        public AzureFileSystem(string szConnectString, string szRootPath, long lMaxFileSize)
        {
            // Every step runs inside this one try block, so any failure, including the
            // FileSystemException thrown by the null check below, is caught by the handler at the
            // end and wrapped again, putting the connection-failure text in front of the message a
            // second time.
            try
            {
                Debug = false;

                // Clarify the relative path.
                m_szRelPath_Root = szRootPath;
                // One name serves as the blob container name and as the table name, so the root
                // must be valid under the naming rules of both services.
                m_szAzurePath_Root = szRootPath;

                // Size limitation
                m_lFileSizeLimitation = lMaxFileSize;

                // Parse a storage account connection string.
                m_StorageAccount = CloudStorageAccount.Parse(szConnectString);

                if (null == m_StorageAccount)
                {
                    throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Connection_Fail") + szConnectString);
                }

                // Create the BLOB service client.
                m_CloudBlobClient = m_StorageAccount.CreateCloudBlobClient();
                // Set retry policy
                m_CloudBlobClient.RetryPolicy = RetryPolicies.Retry(1, TimeSpan.FromMilliseconds(250f));
                // The reference is only a handle; CreateIfNotExist makes the container on the
                // service when it is missing and leaves an existing one as it is.
                m_CloudBlobContainer = m_CloudBlobClient.GetContainerReference(m_szAzurePath_Root);
                // Create the container if it doesn't already exist.
                m_CloudBlobContainer.CreateIfNotExist();
                // Keep the container private; blobs are reached through the storage account.
                BlobContainerPermissions sessionFolderPermissions = new BlobContainerPermissions();
                // Off removes anonymous read access, so the container and its blobs can be read
                // only with the account credentials from the connection string.
                sessionFolderPermissions.PublicAccess = BlobContainerPublicAccessType.Off;
                m_CloudBlobContainer.SetPermissions(sessionFolderPermissions);

                // Create the table service client.
                m_CloudTableClient = m_StorageAccount.CreateCloudTableClient();
                // Set retry policy
                m_CloudTableClient.RetryPolicy = RetryPolicies.Retry(1, TimeSpan.FromMilliseconds(250f));
                // Create the table if it doesn't already exist.
                m_CloudTableClient.CreateTableIfNotExist(m_szRelPath_Root);

                // Set retry policy
                m_CloudTableClient.RetryPolicy = RetryPolicies.Retry(1, TimeSpan.FromMilliseconds(250f));
                // Get the data service context
                m_CloudDataServiceContext = m_CloudTableClient.GetDataServiceContext();
            }
            catch (Exception ex)
            {
                // A construction failure surfaces only as this exception, so the caller never
                // holds a partly built object.
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Connection_Fail") + ex.Message);
            }

        }

        /// <summary>
        /// Connects to the storage without opening a container.
        /// </summary>
        public AzureFileSystem(string szConnectString)
        {
            // Sets up only the blob and table clients. The container, the table data context and
            // the size limit stay unset, so an instance built this way suits the methods that work
            // on whole containers, such as GetContainers, CheckContainerName and DeleteContainer,
            // but not the file and folder methods.
            try
            {
                Debug = false;

                // Parse a storage account connection string.
                m_StorageAccount = CloudStorageAccount.Parse(szConnectString);


                if (null == m_StorageAccount)
                {
                    throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Connection_Fail") + szConnectString);
                }

                // Create the BLOB service client.
                m_CloudBlobClient = m_StorageAccount.CreateCloudBlobClient();
                // Set retry policy
                m_CloudBlobClient.RetryPolicy = RetryPolicies.Retry(1, TimeSpan.FromMilliseconds(250f));

                // Create the table service client.
                m_CloudTableClient = m_StorageAccount.CreateCloudTableClient();
                // Set retry policy
                m_CloudTableClient.RetryPolicy = RetryPolicies.Retry(1, TimeSpan.FromMilliseconds(250f));
            }
            catch (Exception ex)
            {
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Connection_Fail") + ex.Message);
            }
        }

        /// <summary>
        /// Enable function of trace debug.
        /// </summary>
        public bool Debug
        {
            get
            {
                return m_fDebug;
            }
            set
            {
                m_fDebug = value;
            }
        }

        /// <summary>
        /// The icon index for OpenFolder.
        /// </summary>
        public int OpenFolderIconIndex
        {
            get
            {
                return m_iOpenedIconIndex;
            }
            set
            {
                m_iOpenedIconIndex = value;
            }
        }

        /// <summary>
        /// The icon index for CloseFolder.
        /// </summary>
        public int CloseFolderIconIndex
        {
            get
            {
                return m_iClosedIconIndex;
            }
            set
            {
                m_iClosedIconIndex = value;
            }
        }

        /// <summary>
        /// Open a specified cloud file with its associated application.
        /// </summary>
        public bool OpenFile(string szCloudPath, bool fSynchronize)
        {
            // Starting in the ask state means DownloadFile shows the overwrite dialog should a
            // file already sit at the temporary name.
            ENUM_OVERWRITEKIND eOverwriteKind = ENUM_OVERWRITEKIND.OVERWRITE;
            // GetTempFileName creates an empty file with a unique name; that file is deleted and
            // only its name kept, with the extension swapped for the cloud file's so the shell
            // picks the matching program. For a temporary name ending in .tmp and the cloud path
            // docs/report.pdf, the copy is written under the same name ending in .pdf.
            string szTemp = System.IO.Path.GetTempFileName();
            File.Delete(szTemp);
            szTemp = Path.ChangeExtension(szTemp, Path.GetExtension(szCloudPath));
            // Events of the download are gathered in this local list and dropped; the caller
            // learns only success or failure through the return value.
            List<EventInfo> arrEventLog = new List<EventInfo>();

            try
            {
                if (false == DownloadFile(szCloudPath, szTemp, ref eOverwriteKind, ref arrEventLog))
                {
                    return false;
                }

                FileAttributes attributes;
                try
                {
                    attributes = File.GetAttributes(szTemp);
                    // The downloaded copy is made read-only, so the opened program cannot save
                    // changes over it.
                    File.SetAttributes(szTemp, attributes | FileAttributes.ReadOnly);
                    // Starting a document path opens it with the program associated with its
                    // extension. Process.Start can return null when the document is handed to a
                    // program that is already running; with fSynchronize set, the wait then throws
                    // and the method returns false.
                    Process p = Process.Start(szTemp);

                    // Wait for exit?
                    if (true == fSynchronize)
                    {
                        p.WaitForExit();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // Wait for exit?
                    if (true == fSynchronize)
                    {
                        // The finally block runs after the success and the failure return alike.
                        // Only in the synchronous case is the read-only flag cleared, which
                        // File.Delete needs, and the copy deleted; an asynchronous open leaves the
                        // copy in the temporary folder. An exception here, for example while the
                        // file is still in use, reaches the outer catch and turns the result into
                        // false.
                        attributes = File.GetAttributes(szTemp);
                        File.SetAttributes(szTemp, attributes & ~FileAttributes.ReadOnly);
                        File.Delete(szTemp);
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Upload one single file to the cloud storage.
        /// </summary>
        public bool UploadFile(string szLocalPath, string szCloudPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            int iEventID = 1000;
            // Leading and trailing slashes are stripped, so the root / becomes the empty string
            // tested below and a sub path such as /docs/sub/ is handled as docs/sub.
            string szTrimmedCloudPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Upload_File_Function_Call") + szLocalPath + StringLookup.LoadString("-") + szTrimmedCloudPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

                // If local path is not existent, return false.
                if (false == File.Exists(szLocalPath))
                {
                    WriteErrorEvent(StringLookup.LoadString("String_Log_File_Local_Not_Exist"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_EXISTS);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_EXISTS, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Local_Not_Exist"), szLocalPath)));
                    return false;
                }

                // Size limitation
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(szLocalPath);
                // Only a length greater than the limit is refused: with a limit of 1,048,576
                // bytes, a file of exactly that length is uploaded and one of 1,048,577 bytes is
                // refused with an event entry.
                if (fileInfo.Length > m_lFileSizeLimitation)
                {
                    WriteErrorEvent(StringLookup.LoadString("String_Log_File_Size_Limitation"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_MAXSIZE);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_MAXSIZE, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Size_Limitation"), szLocalPath)));
                    return false;
                }

                // Build the blob address.
                string szBlobAddress;
                // The address names the blob for the existence check, the delete and the table
                // row: at the root it is the bare file name, otherwise the trimmed folder path,
                // the separator text from StringLookup and the file name. It has to name the same
                // blob that LibAzure.UploadBlob creates from the folder path and the local file,
                // or row and blob fall out of step.
                if ("" == szTrimmedCloudPath)
                {
                    // root path
                    szBlobAddress = System.IO.Path.GetFileName(szLocalPath);
                }
                else
                {
                    // sub path
                    szBlobAddress = szTrimmedCloudPath + StringLookup.LoadString(".") + System.IO.Path.GetFileName(szLocalPath);
                }


                // If specified file exists already in the container..
                if (true == LibAzure.BlobExists(m_CloudBlobContainer, szBlobAddress))
                {
                    // Ask the user unless a choice for all files was made before.
                    ENUM_OVERWRITEKIND eKind = eOverwriteKind;
                    // OVERWRITE doubles as the ask state, and only then is the dialog shown. Any
                    // other incoming value is a for-all answer given earlier in the batch, or
                    // passed in by the caller, and is applied without asking. A plain overwrite
                    // answer from the dialog matches no case below, so it falls through to the
                    // delete and upload and leaves the state at ask, and the next conflict asks
                    // again.
                    if (ENUM_OVERWRITEKIND.OVERWRITE == eKind)
                    {
                        // Show the overwrite dialog and receive the selection result.
                        m_overwriteDlg._myFileName = System.IO.Path.GetFileName(szLocalPath);
                        m_overwriteDlg._myUpload = true;
                        // Send runs the dialog on the captured context's thread and blocks this
                        // thread until it closes. The context is read when the object is built, so
                        // the object has to be built on a thread that has one, such as a Windows
                        // Forms UI thread, for the dialog to appear.
                        m_UIContext.Send(delegate { m_overwriteDlg.ShowDialog(); }, null);
                        eKind = m_overwriteDlg._myOverwriteKind;
                    }

                    // Select one between overwrite and cancel.
                    switch (eKind)
                    {
                        // Cancel skips this file and reports it as handled with true. Stored as
                        // the batch state, it makes every later conflict skip without a dialog,
                        // while files without a conflict are still uploaded. The guard writes only
                        // while the state is still ask; otherwise eKind already equals the stored
                        // value.
                        case ENUM_OVERWRITEKIND.CANCEL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            return true;

                        // Stored so that later conflicts overwrite without asking; leaving the
                        // switch leads to the delete and upload below.
                        case ENUM_OVERWRITEKIND.OVERWRITEALL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            break;

                        // Newer-only for this file alone: the state is left at ask, so the next
                        // conflict asks again. With a local time of 10:00 and a stored cloud time
                        // of 10:05 the file is skipped, at 10:10 it is uploaded; equal times count
                        // as not newer, and a null result from CloudFileExists means it is
                        // uploaded.
                        case ENUM_OVERWRITEKIND.OVERWRITEIFNEW:
                            {
                                // If local file is not newer than cloud file, skip it.
                                DateTime localTime = File.GetLastWriteTime(szLocalPath);
                                // The cloud time comes from the table row rather than from the
                                // blob, and CloudFileExists returns null unless the row and the
                                // blob both exist.
                                FileInfo cloudFile = CloudFileExists(szBlobAddress);
                                if (null != cloudFile && localTime <= cloudFile.LastWriteTime)
                                {
                                    return true;
                                }
                                break;
                            }

                        // Same newer-only test, but the choice is first stored for the rest of the
                        // batch, so later conflicts apply the test without a dialog.
                        case ENUM_OVERWRITEKIND.OVERWRITEIFNEWALL:
                            {
                                // Apply for all.
                                if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                {
                                    eOverwriteKind = eKind;
                                }

                                // If local file is not newer than cloud file, skip it.
                                DateTime localTime = File.GetLastWriteTime(szLocalPath);
                                FileInfo cloudFile = CloudFileExists(szBlobAddress);
                                if (null != cloudFile && localTime <= cloudFile.LastWriteTime)
                                {
                                    return true;
                                }
                                break;
                            }

                        // Skips only this file; the state stays at ask.
                        case ENUM_OVERWRITEKIND.SKIP:
                            return true;

                        // Stored so that every later conflict is skipped without a dialog; this
                        // file is skipped as well.
                        case ENUM_OVERWRITEKIND.SKIPALL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            return true;
                    }

                    // After overwrite kind decision, delete a specified file.
                    LibAzure.DeleteBlobIfExists(m_CloudBlobContainer, szBlobAddress);
                }

                // Upload a file.
                if (false == LibAzure.UploadBlob(m_CloudBlobContainer, szLocalPath, szTrimmedCloudPath))
                {
                    // Reached when LibAzure.UploadBlob reports failure. If the target existed, its
                    // old blob was already deleted just before, and no new table row is written
                    // for this address.
                    WriteErrorEvent(StringLookup.LoadString("String_Log_File_Upload_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_BLOB);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_BLOB, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Upload_Error"), szLocalPath)));
                    return false;
                }

                // Create a file information which for a new uploaded file.
                FileInfo fileInfoDB = new FileInfo(szLocalPath, szBlobAddress);

                // Upload the file information to the database.
                if (false == AddData(m_CloudTableClient, fileInfoDB))
                {
                    // The blob is uploaded but its row could not be written. CloudFileExists then
                    // returns null for the path, so it is not found as a file and cannot be
                    // downloaded, although folder listings, which read blobs, still show it.
                    WriteErrorEvent(StringLookup.LoadString("String_Log_File_Upload_DB_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_TABLE);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG_TABLE, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Upload_DB_Error"), szLocalPath)));
                    return false;
                }

                WriteEvent(StringLookup.LoadString("String_Log_File_Upload_Complete"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_UPLOADFILE_OK);
                return true;
            }
            catch (Exception ex)
            {
                // The event entry goes into the caller's list before the exception is rethrown, so
                // the file is still recorded. The upload worker does not catch this exception, so
                // a failure here ends the whole batch rather than only this file.
                WriteErrorEvent(StringLookup.LoadString("String_Log_File_Upload_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILE_NG, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Upload_Error"), szLocalPath)));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }

        /// <summary>
        /// Upload one single directory to the cloud storage.
        /// </summary>
        public bool UploadFolder(String szLocalPath, String szCloudPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            // Uploads the files of this folder level first and then recurses into each subfolder,
            // so the cloud tree is built depth-first with files before subfolders. Unlike
            // UploadFile, a problem with one file is logged and the loop moves on; only an
            // exception ends the walk.
            int iEventID = 1010;
            string szTrimmedCloudPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Upload_Folder_Function_Call") + szLocalPath + StringLookup.LoadString("-") + szTrimmedCloudPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

                // If local path is not existent, return false.
                if (false == Directory.Exists(szLocalPath))
                {
                    WriteErrorEvent(StringLookup.LoadString("String_Log_Folder_Local_Not_Exist"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_EXISTS);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_EXISTS, szLocalPath, string.Format(StringLookup.LoadString("String_Log_Folder_Local_Not_Exist"), szLocalPath)));
                    return false;
                }

                // Create a folder.
                if (false == CreateCloudDirectory(szCloudPath))
                {
                    // CreateCloudDirectory returns true when the folder already exists, so
                    // reaching here means the marker blob or its table row could not be made; then
                    // no file of this folder is uploaded.
                    WriteErrorEvent(StringLookup.LoadString("String_Log_Folder_Cloud_Exist"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_CLOUDDIR);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_CLOUDDIR, szCloudPath, string.Format(StringLookup.LoadString("String_Log_Folder_Cloud_Exist"), szCloudPath)));
                    return false;
                }

                // Enumerate file.
                string[] files = Directory.GetFiles(szLocalPath);
                // Only the files directly in this folder are listed here; subfolders are handled
                // after this loop.
                foreach (string filename in files)
                {
                    // Analysis des folders.
                    m_iSumFileCount++;
                    // The file counts as visited before the cancel check and before any upload, so
                    // skipped, oversized and failed files all advance the progress figures. For
                    // files inside folders this is where the counters grow, since the worker adds
                    // nothing for a folder item.
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
                    m_lSumFileSize += fileInfo.Length;

                    // If there is a backgroundWorker and cancel is pending, stop.
                    if (null != m_BackgroundWorker)
                    {
                        // Cancellation is checked once per file. Setting Cancel on the stored
                        // worker arguments marks the whole batch as cancelled, and the break
                        // leaves the file loop of this folder level.
                        if (true == m_BackgroundWorker.CancellationPending)
                        {
                            m_WorkerEventArg.Cancel = true;
                            break;
                        }

                        // Report a progress state.
                        int iProgress;
                        // Percentage of the precounted total in whole numbers, so 3 visited of 12
                        // gives 25; a total of 0 gives 0 instead of a division by zero.
                        if (0 != m_iFileCount)
                        {
                            iProgress = (m_iSumFileCount * 100) / m_iFileCount;
                        }
                        else
                        {
                            iProgress = 0;
                        }

                        // Rate in bytes per second since the batch started, with the elapsed time
                        // cut to whole seconds, so during the first second it is 0.
                        TimeSpan elapsedTime = DateTime.Now.Subtract(m_StartTime);
                        long seconds = (long)elapsedTime.TotalSeconds;
                        long bytesPerSecond;
                        if (0 != seconds)
                        {
                            bytesPerSecond = m_lSumFileSize / seconds;
                        }
                        else
                        {
                            bytesPerSecond = 0;
                        }

                        double kbps = bytesPerSecond;
                        // The remaining size is shown in whole units of 1024 bytes with a format
                        // text from StringLookup, and the rate divided by 1024 with two decimals:
                        // 5,242,880 bytes after 10 seconds give 524,288 bytes per second, shown as
                        // 512.00. The worker's own report formats the remaining size with
                        // GetExplorerFileSizeString instead.
                        m_BackgroundWorker.ReportProgress(iProgress, string.Format(StringLookup.LoadString("String_Status_Upload"), (m_iFileCount - m_iSumFileCount).ToString(), ((m_lTotalFileSize - m_lSumFileSize) / 1024).ToString(StringLookup.LoadString("&ĨȠ̡б")), (kbps / 1024).ToString("#,##0.00")));
                    }

                    // Confirm if filesize is less than the maximum availability.
                    System.IO.FileInfo fileInfoEnum = new System.IO.FileInfo(filename);
                    // An oversized file is logged and skipped and the loop goes on, where
                    // UploadFile returns false instead.
                    if (fileInfoEnum.Length > m_lFileSizeLimitation)
                    {
                        WriteErrorEvent(StringLookup.LoadString("String_Log_File_Size_Limitation"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_MAXSIZE);
                        arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_MAXSIZE, filename, string.Format(StringLookup.LoadString("String_Log_File_Size_Limitation"), filename)));
                        continue;
                    }

                    // Build the blob address.
                    string szBlobAddress;
                    // Same address rule as in UploadFile, with this folder's trimmed cloud path as
                    // prefix.
                    if ("" == szTrimmedCloudPath)
                    {
                        // root path
                        szBlobAddress = System.IO.Path.GetFileName(filename);
                    }
                    else
                    {
                        // sub path
                        szBlobAddress = szTrimmedCloudPath + StringLookup.LoadString(".") + System.IO.Path.GetFileName(filename);
                    }


                    // If specified file exists already in the container..
                    if (true == LibAzure.BlobExists(m_CloudBlobContainer, szBlobAddress))
                    {
                        // Ask the user unless a choice for all files was made before.
                        ENUM_OVERWRITEKIND eKind = eOverwriteKind;
                        // Same ask logic as in UploadFile, except that each outcome that skips a
                        // file continues with the next file instead of returning.
                        if (ENUM_OVERWRITEKIND.OVERWRITE == eKind)
                        {
                            // Show the overwrite dialog and receive the selection result.
                            m_overwriteDlg._myFileName = System.IO.Path.GetFileName(filename);
                            m_overwriteDlg._myUpload = true;
                            m_UIContext.Send(delegate { m_overwriteDlg.ShowDialog(); }, null);
                            eKind = m_overwriteDlg._myOverwriteKind;
                        }

                        // Select one between overwrite and cancel.
                        switch (eKind)
                        {
                            // Cancel skips this file only; once stored as the batch state it skips
                            // every later conflict, in this folder and in every folder visited
                            // afterwards.
                            case ENUM_OVERWRITEKIND.CANCEL:
                                // Apply for all.
                                if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                {
                                    eOverwriteKind = eKind;
                                }
                                continue;

                            case ENUM_OVERWRITEKIND.OVERWRITEALL:
                                // Apply for all.
                                if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                {
                                    eOverwriteKind = eKind;
                                }
                                break;

                            case ENUM_OVERWRITEKIND.OVERWRITEIFNEW:
                                {
                                    // If local file is not newer than cloud file, skip it.
                                    DateTime localTime = File.GetLastWriteTime(filename);
                                    FileInfo cloudFile = CloudFileExists(szBlobAddress);
                                    if (null != cloudFile && localTime <= cloudFile.LastWriteTime)
                                    {
                                        continue;
                                    }

                                    break;
                                }

                            case ENUM_OVERWRITEKIND.OVERWRITEIFNEWALL:
                                {
                                    // Apply for all.
                                    if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                    {
                                        eOverwriteKind = eKind;
                                    }

                                    // If local file is not newer than cloud file, skip it.
                                    DateTime localTime = File.GetLastWriteTime(filename);
                                    FileInfo cloudFile = CloudFileExists(szBlobAddress);
                                    if (null != cloudFile && localTime <= cloudFile.LastWriteTime)
                                    {
                                        continue;
                                    }
                                    break;
                                }

                            case ENUM_OVERWRITEKIND.SKIP:
                                continue;

                            case ENUM_OVERWRITEKIND.SKIPALL:
                                // Apply for all.
                                if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                {
                                    eOverwriteKind = eKind;
                                }
                                continue;
                        }

                        // After overwrite kind decision, delete a specified file.
                        LibAzure.DeleteBlobIfExists(m_CloudBlobContainer, szBlobAddress);
                    }

                    // Upload a file.
                    if (false == LibAzure.UploadBlob(m_CloudBlobContainer, filename, szTrimmedCloudPath))
                    {
                        // The failure is logged and the next file is tried; if the target existed,
                        // its old blob was already deleted before this upload failed.
                        WriteErrorEvent(StringLookup.LoadString("String_Log_File_Upload_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_BLOB);
                        arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_BLOB, filename, string.Format(StringLookup.LoadString("String_Log_File_Upload_Error"), filename)));
                        continue;
                    }

                    // Create a file information which for a new uploaded file.
                    FileInfo fileInfoDB = new FileInfo(filename, szBlobAddress);

                    // Upload the file information to the database.
                    if (false == AddData(m_CloudTableClient, fileInfoDB))
                    {
                        // The blob stays without a table row, so CloudFileExists does not find it;
                        // the loop simply moves on.
                        WriteErrorEvent(StringLookup.LoadString("String_Log_File_Upload_DB_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_TABLE);
                        arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG_TABLE, filename, string.Format(StringLookup.LoadString("String_Log_File_Upload_DB_Error"), filename)));
                    }
                }

                // Enumerate Directory.
                string[] dirs = Directory.GetDirectories(szLocalPath);
                foreach (string dirname in dirs)
                {
                    // Path.GetFileName on a folder path without a trailing separator gives the
                    // last folder name: C:\data\photos gives photos.
                    string dirnameNoBar = System.IO.Path.GetFileName(dirname);
                    // The local subfolder path is rebuilt from the parent path, the separator text
                    // from StringLookup and the name, so it must match the enumerated path for the
                    // recursive call's Directory.Exists check to pass.
                    string dirnameFullLocalPath = szLocalPath + StringLookup.LoadString("]") + dirnameNoBar;
                    string dirnameFullCloudPath;
                    // Cloud paths nest by prefix: under the root the subfolder photos becomes
                    // photos, under docs it becomes docs, the separator text and photos.
                    if ("" == szTrimmedCloudPath)
                    {
                        // root path
                        dirnameFullCloudPath = dirnameNoBar;
                    }
                    else
                    {
                        // sub path
                        dirnameFullCloudPath = szTrimmedCloudPath + StringLookup.LoadString(".") + dirnameNoBar;
                    }

                    // The recursive call shares the overwrite state and the event list, and its
                    // result is ignored. An exception from a subfolder passes out through this
                    // method's own catch, which logs this folder too and wraps the message again,
                    // so each enclosing folder level adds another prefix.
                    UploadFolder(dirnameFullLocalPath, dirnameFullCloudPath, ref eOverwriteKind, ref arrEventLog);
                }

                WriteEvent(StringLookup.LoadString("String_Log_Folder_Upload_Complete"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_OK);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in this folder, its files or its subfolders lands here; the event
                // entry is added to the caller's list before the exception is wrapped and
                // rethrown.
                WriteErrorEvent(StringLookup.LoadString("String_Log_Folder_Upload_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFOLDER_NG, szLocalPath, string.Format(StringLookup.LoadString("String_Log_File_Upload_Error"), szLocalPath)));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }

        /// <summary>
        /// Upload files to the cloud storage. (All of selected files)
        /// </summary>
        public bool UploadFiles(List<string> szLocalPath, string szCloudPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            // The arguments are copied into fields before the dialog starts the worker, which
            // reads them from there.
            m_szSourcePaths = szLocalPath;
            m_szCloudPath = szCloudPath;
            _myOverwriteKind = eOverwriteKind;
            m_arrEventLog = arrEventLog;
            // Only a Cancel result from the dialog turns the result into false; problems with
            // single items show up in the event list, not in this value.
            bool fSucceed = true;

            int iEventID = 1050;
            WriteEvent(StringLookup.LoadString("String_Log_Upload_Files_Function_Call") + szLocalPath.Count.ToString() + StringLookup.LoadString("-") + szCloudPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

            try
            {
                // ProgressDialog receives UploadFilesThreadFunc as its DoWork handler, and the
                // handler casts its sender to BackgroundWorker. ShowDialog blocks this thread
                // until the dialog closes; when this runs on the UI thread, the modal loop keeps
                // that thread free to show overwrite dialogs sent from the worker.
                ProgressDialog progressDialog = new ProgressDialog(StringLookup.LoadString("逶襏炴激"), new DoWorkEventHandler(UploadFilesThreadFunc), 100, 1);
                DialogResult dialogResult = progressDialog.ShowDialog();
                if (System.Windows.Forms.DialogResult.Cancel == dialogResult)
                {
                    // If dialog is cancel by clicking Cancel button..
                    // no more procedure is executed.
                    fSucceed = false;
                }
                else if (System.Windows.Forms.DialogResult.OK == dialogResult)
                {
                    int iError = (int)progressDialog.Result;
                }
                progressDialog.Dispose();
                return fSucceed;
            }
            catch (Exception ex)
            {
                WriteErrorEvent(StringLookup.LoadString("String_Log_Uploading_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_UPLOADFILES_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILES_NG, StringLookup.LoadString("String_Unknown"), StringLookup.LoadString("String_Unknown")));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }
        /// <summary>
        /// Runs on the worker thread: it counts the files and bytes the batch will cover, resets
        /// the progress counters and start time, hands each top-level path to UploadFile or
        /// UploadFolder, and finally reports completion or cancellation.
        /// </summary>
        private void UploadFilesThreadFunc(object sender, DoWorkEventArgs e)
        {
            int iProgress = 0;
            int iEventID = 1050;

            // If count is 0, no more procedure is executed.
            int iFilesCount = m_szSourcePaths.Count();
            // An empty list returns at once, with no progress report and e.Result left unset.
            if (0 == iFilesCount)
            {
                return;
            }

            // The first and the last / are truncated
            string szTrimmedCloudPath = LibAzure.DeleteFirstLastSlash(m_szCloudPath);

            // Stored before any upload so that UploadFolder can flag cancellation on these
            // arguments.
            m_WorkerEventArg = e;

            // Precheck on list. Statistic.
            m_iFileCount = 0;
            m_lTotalFileSize = 0;

            // The precount walks folders recursively so that percentages and remaining sizes cover
            // the whole batch. Oversized files are counted too, matching UploadFolder, which
            // counts them as visited when it skips them. A path that is neither file nor folder is
            // logged here, once; the main loop passes over it silently.
            foreach (string strLocalPath in m_szSourcePaths)
            {
                switch (GetLocalPathKind(strLocalPath))
                {
                    case ENUM_PATHKIND.FILE:
                        m_iFileCount++;
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(strLocalPath);
                        m_lTotalFileSize += fileInfo.Length;
                        break;

                    case ENUM_PATHKIND.FOLDER:
                        // The search pattern comes from StringLookup; with
                        // SearchOption.AllDirectories the count takes in files at every depth
                        // below the folder.
                        string[] files = Directory.GetFiles(strLocalPath, StringLookup.LoadString("+"), SearchOption.AllDirectories);
                        m_iFileCount += files.Count();
                        foreach (string filename in files)
                        {
                            System.IO.FileInfo secondFileInfo = new System.IO.FileInfo(filename);
                            m_lTotalFileSize += secondFileInfo.Length;
                        }
                        break;

                    case ENUM_PATHKIND.NONE:
                        // unknown
                        m_arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_UPLOADFILES_NG_EXISTS, strLocalPath, string.Format(StringLookup.LoadString("String_Log_EET_Unnown"), strLocalPath)));
                        break;
                }
            }


            // Status variable initialize.
            // Uploading confirmed file count.
            m_iSumFileCount = 0;
            // Total confirmed upload file size.
            m_lSumFileSize = 0;
            // Start time
            m_StartTime = DateTime.Now;

            // BackgroundWorker delivery.
            m_BackgroundWorker = (BackgroundWorker)sender;

            // Execute uploading for each list.
            foreach (string szLocalPath in m_szSourcePaths)
            {
                // Check if cancel pending is issued in system.
                if (true == m_BackgroundWorker.CancellationPending)
                {
                    // Cancellation is checked before each top-level path; folder uploads also
                    // check it before each of their files.
                    e.Cancel = true;
                    break;
                }

                // Report a progress state.
                if (null != m_BackgroundWorker)
                {
                    // Progress is reported before the item is handled, so the figures describe the
                    // items finished before it.
                    if (0 != m_iFileCount)
                        iProgress = (m_iSumFileCount * 100) / m_iFileCount;
                    else
                        iProgress = 0;

                    TimeSpan elapsedTime = DateTime.Now.Subtract(m_StartTime);
                    long seconds = (long)elapsedTime.TotalSeconds;
                    long bytesPerSecond = 0;
                    if (0 != seconds)
                    {
                        bytesPerSecond = m_lSumFileSize / seconds;
                    }
                    else
                    {
                        bytesPerSecond = 0;
                    }
                    double kbps = bytesPerSecond;
                    kbps /= 1024;
                    // The remaining bytes go to GetExplorerFileSizeString without round-up and
                    // with a unit: 1,536,000 remaining bytes fall in the range up to 1,048,575,999
                    // and become 146 hundredths of 1,048,576, the value 1.46 before trimming and
                    // the unit text.
                    m_BackgroundWorker.ReportProgress(iProgress,
                                    string.Format(StringLookup.LoadString("String_Status_Upload"),
                                    (m_iFileCount - m_iSumFileCount).ToString(),
                                    GetExplorerFileSizeString(m_lTotalFileSize - m_lSumFileSize, false, true),
                                    kbps.ToString("#,##0.00")
                                    ));
                }


                // File system enumeration
                switch (GetLocalPathKind(szLocalPath))
                {
                    case ENUM_PATHKIND.FILE:
                        // The result is ignored: skipped and failed files count as done alike, and
                        // their reasons go to the event list. An exception from UploadFile is not
                        // caught here and ends the batch.
                        UploadFile(szLocalPath, szTrimmedCloudPath, ref _myOverwriteKind, ref m_arrEventLog);
                        m_iSumFileCount++;
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(szLocalPath);
                        m_lSumFileSize += fileInfo.Length;
                        break;

                    // A folder item adds nothing to the counters here, because UploadFolder counts
                    // each of its files itself.
                    case ENUM_PATHKIND.FOLDER:
                        // The local folder's last name is added to the target cloud path, so
                        // uploading C:\data\photos into docs creates the cloud folder docs,
                        // separator text, photos.
                        string szFolderName = System.IO.Path.GetFileName(szLocalPath);
                        string szCloudPath;
                        if ("" == szTrimmedCloudPath)
                        {
                            // Root
                            szCloudPath = szFolderName;
                        }
                        else
                        {
                            // Sub
                            szCloudPath = szTrimmedCloudPath + StringLookup.LoadString(".") + szFolderName;
                        }
                        UploadFolder(szLocalPath, szCloudPath, ref _myOverwriteKind, ref m_arrEventLog);
                        break;

                    // Already logged during the precount, so nothing more is done.
                    case ENUM_PATHKIND.NONE:
                        break;
                }
            }

            // e.Cancel is true only when a cancellation was seen in this loop or inside
            // UploadFolder; then the last computed percentage is reported with the cancel text
            // instead of 100.
            if (false == e.Cancel)
            {
                m_BackgroundWorker.ReportProgress(100, StringLookup.LoadString("String_Progress_Uploading_Complete"));
            }
            else
            {
                m_BackgroundWorker.ReportProgress(iProgress, StringLookup.LoadString("String_Progress_Uploading_Cancel"));
            }

            // The worker stays alive two more seconds after the final report, which delays the
            // worker's completion by that much.
            Thread.Sleep(2000);
            // The result is 0 whether or not items failed; per-item problems exist only in the
            // event list.
            e.Result = 0; // OK
        }


        /// <summary>
        /// Download one single file from the cloud storage to local file system.
        /// </summary>
        public bool DownloadFile(string szCloudPath, string szLocalPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            int iEventID = 2000; // EVT 2000  ~ 2999
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Download_File_Function_Call") + szCloudPath + StringLookup.LoadString("-") + szLocalPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);
                // If specified file does not exist, return false.
                if (false == LibAzure.BlobExists(m_CloudBlobContainer, szCloudPath))
                {
                    // A missing blob ends the download before any dialog or local change, with an
                    // event entry.
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_NG_BLOBEXISTS, szCloudPath, string.Format(StringLookup.LoadString("String_Log_File_Cloud_Not_Exist"), szCloudPath)));
                    return false;
                }
                // The table row must exist as well, since its stored times are later stamped onto
                // the local file; a blob without a row is reported as a separate failure.
                FileInfo file = CloudFileExists(szCloudPath);
                if (null == file)
                {
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_NG_TABLEEXISTS, szCloudPath, string.Format(StringLookup.LoadString("String_Log_File_Cloud_Tablename"), szCloudPath)));
                    return false;    // database is not exist.
                }


                // If local file is already exist..
                if (true == File.Exists(szLocalPath))
                {
                    // Conflict handling mirrors UploadFile: OVERWRITE is the ask state, other
                    // values are for-all answers applied without a dialog, and a plain overwrite
                    // answer falls through to replace the file while leaving the state at ask.
                    ENUM_OVERWRITEKIND eKind = eOverwriteKind;
                    // Ask the user unless a choice for all files was made before.
                    if (ENUM_OVERWRITEKIND.OVERWRITE == eKind)
                    {
                        // Show the overwrite dialog and receive the selection result.
                        m_overwriteDlg._myFileName = System.IO.Path.GetFileName(szLocalPath);
                        // false marks the conflict as a download for the shared dialog.
                        m_overwriteDlg._myUpload = false;
                        m_UIContext.Send(delegate { m_overwriteDlg.ShowDialog(); }, null);
                        eKind = m_overwriteDlg._myOverwriteKind;
                    }

                    // Select one between overwrite and cancel.
                    switch (eKind)
                    {
                        // Cancel returns true without touching the local file; stored as the batch
                        // state it skips every later conflicting download.
                        case ENUM_OVERWRITEKIND.CANCEL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            return true;

                        case ENUM_OVERWRITEKIND.OVERWRITEALL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            break;

                        // Download only when the cloud copy is newer: with a local time of 10:05
                        // and a stored cloud time of 10:00 the file is skipped, and equal times
                        // are skipped too. The row was already found above, so cloudFile is that
                        // stored record looked up again.
                        case ENUM_OVERWRITEKIND.OVERWRITEIFNEW:
                            {
                                // If cloud file is not newer than local file, skip it.
                                DateTime localTime = File.GetLastWriteTime(szLocalPath);
                                FileInfo cloudFile = CloudFileExists(szCloudPath);
                                if (localTime >= cloudFile.LastWriteTime)
                                {
                                    return true;
                                }
                                break;
                            }

                        case ENUM_OVERWRITEKIND.OVERWRITEIFNEWALL:
                            {
                                // Apply for all.
                                if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                                {
                                    eOverwriteKind = eKind;
                                }

                                // If cloud file is not newer than local file, skip it.
                                DateTime localTime = File.GetLastWriteTime(szLocalPath);
                                FileInfo cloudFile = CloudFileExists(szCloudPath);
                                if (localTime >= cloudFile.LastWriteTime)
                                {
                                    return true;
                                }
                                break;
                            }

                        case ENUM_OVERWRITEKIND.SKIP:
                            return true;

                        case ENUM_OVERWRITEKIND.SKIPALL:
                            // Apply for all.
                            if (ENUM_OVERWRITEKIND.OVERWRITE == eOverwriteKind)
                            {
                                eOverwriteKind = eKind;
                            }
                            return true;
                    }
                }

                // If sub folder is not existent, create it.
                string szLocalPath_ForStatic = System.IO.Path.GetDirectoryName(szLocalPath);
                // The parent folder of the target is created when missing;
                // Directory.CreateDirectory also makes any missing folders above it.
                if (false == Directory.Exists(szLocalPath_ForStatic))
                {
                    Directory.CreateDirectory(szLocalPath_ForStatic);
                }

                // Download a file.
                szLocalPath_ForStatic = System.IO.Path.GetDirectoryName(szLocalPath) + StringLookup.LoadString("String_Backslash") + System.IO.Path.GetRandomFileName();
                // The blob is first written to a random name in the target's own folder, so an
                // existing local file is replaced only after a successful download and the final
                // File.Move stays within one folder. On failure the method returns false and the
                // existing file is untouched.
                if (false == LibAzure.DownloadBlob(m_CloudBlobContainer, szCloudPath, szLocalPath_ForStatic))
                {
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_NG_TEMP, szCloudPath, string.Format(StringLookup.LoadString("String_Log_File_Download_Error"), szCloudPath)));
                    return false;
                }

                // Stamp the stored time stamps on the downloaded file before moving it to its place.
                System.Threading.Thread.Sleep(10);
                // The creation, write and access times from the table row are applied to the
                // downloaded copy, so the local file carries the stored times rather than the time
                // of the download.
                File.SetCreationTime(szLocalPath_ForStatic, file.CreationTime);
                System.Threading.Thread.Sleep(10);
                File.SetLastWriteTime(szLocalPath_ForStatic, file.LastWriteTime);
                System.Threading.Thread.Sleep(10);
                File.SetLastAccessTime(szLocalPath_ForStatic, file.LastAccessTime);

                // Copy.
                System.Threading.Thread.Sleep(10);
                // File.Move throws when the destination exists, so an existing target is deleted
                // first; if that delete fails, for example on a read-only file, the exception
                // reaches the catch below and the random-named copy stays in the folder.
                if (true == File.Exists(szLocalPath))
                {
                    File.Delete(szLocalPath);
                }
                File.Move(szLocalPath_ForStatic, szLocalPath);
                System.Threading.Thread.Sleep(10);
                // The creation time is set once more on the final name; Windows can carry a
                // just-deleted file's creation time over to a new file of the same name, and this
                // call overrides that.
                File.SetCreationTime(szLocalPath, file.CreationTime);


                // Log acknowledgement
                WriteEvent(
                    string.Format(
                    StringLookup.LoadString("String_Log_EDF_OK"),
                    szCloudPath,
                    szLocalPath
                    )
                    , EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_OK);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged, added to the event list and wrapped; DownloadFolder's
                // handler wraps it again and rethrows, and the download worker does not catch it,
                // so it ends the whole batch.
                WriteErrorEvent(StringLookup.LoadString("String_Log_Downloading_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILE_NG, szCloudPath, StringLookup.LoadString("String_Unknown")));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }

        /// <summary>
        /// Download one single directory from the cloud storage to local file system.
        /// </summary>
        public bool DownloadFolder(String szCloudPath, String szLocalPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            // Downloads one cloud folder level: files are fetched in listing order, and each
            // subfolder entry triggers a recursive call into a local subfolder of the same last
            // name. Failures of single files are logged and the loop goes on.
            int iEventID = 2020;
            // Prefix for local targets: the local folder path, passed through
            // LibAzure.DeleteFirstLastSlash, plus the separator text from StringLookup; each
            // file's last token is added to it.
            string localFolderPrefix = LibAzure.DeleteFirstLastSlash(szLocalPath) + StringLookup.LoadString("]");
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Download_Folder_Function_Call") + szCloudPath + StringLookup.LoadString("-") + szLocalPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

                // If specified folder is not exist, return false.
                if (false == CloudDirectoryExists(szCloudPath))
                {
                    // The folder check ignores case and looks only at blob prefixes, so a folder
                    // without its table row still passes.
                    WriteErrorEvent(StringLookup.LoadString("String_Log_Folder_Cloud_Not_Exist"), EventLogEntryType.Warning, iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_NG_EXISTS);
                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_NG_EXISTS, szCloudPath, string.Format(StringLookup.LoadString("String_Log_Folder_Cloud_Not_Exist"), szCloudPath)));
                    return false;
                }

                // Creates the local folder and any missing parents; an existing folder is left as
                // it is.
                Directory.CreateDirectory(szLocalPath);

                // recursive call
                List<string> filenames = GetCloudFileAndDirectory(szCloudPath, true, true);
                // GetCloudFileAndDirectory with both flags set returns the full cloud paths of the
                // files and subfolders directly in this folder. A subfolder is told apart by its
                // trailing '/' and handed to a recursive call whose local target is this folder
                // plus LibAzure.GetLastToken of the trimmed subfolder path.
                foreach (string filename in filenames)
                {
                    // The most in right letter is / sub group
                    if (filename.ToCharArray()[filename.Length - 1] == '/')
                    {
                        // It is folder then its subfolder will be downloaded
                        DownloadFolder(filename, szLocalPath + '\\' + LibAzure.GetLastToken(LibAzure.DeleteFirstLastSlash(filename)), ref eOverwriteKind, ref arrEventLog);
                        continue;
                    }

                    // Analysis the numbering and activate callback to notify progress state.
                    m_iSumFileCount++;
                    // The file counts as visited before its download; its size comes from the
                    // table row, so a file without a row adds to the count but not to the bytes.
                    FileInfo fileInfoEnum = CloudFileExists(filename);
                    if (null != fileInfoEnum)
                    {
                        m_lSumFileSize += fileInfoEnum.FileSize;
                    }

                    // If there is a backgroundWorker and cancel is pending, stop.
                    if (null != m_BackgroundWorker)
                    {
                        // Same per-file cancel check as in UploadFolder: the batch is marked
                        // cancelled and only this folder's loop is left.
                        if (true == m_BackgroundWorker.CancellationPending)
                        {
                            m_WorkerEventArg.Cancel = true;
                            break;
                        }

                        // Report a progress state.
                        int iProgress;
                        if (0 != m_iFileCount)
                        {
                            iProgress = (m_iSumFileCount * 100) / m_iFileCount;
                        }
                        else
                        {
                            iProgress = 0;
                        }

                        TimeSpan elapsedTime = DateTime.Now.Subtract(m_StartTime);
                        long seconds = (long)elapsedTime.TotalSeconds;
                        long bytesPerSecond;
                        if (0 != seconds)
                        {
                            bytesPerSecond = m_lSumFileSize / seconds;
                        }
                        else
                        {
                            bytesPerSecond = 0;
                        }

                        double kbps = bytesPerSecond;
                        // Same figures as the upload report, with the download status text; the
                        // remaining size is shown in whole units of 1024 bytes.
                        m_BackgroundWorker.ReportProgress(iProgress,
                                        string.Format(StringLookup.LoadString("String_Status_Download"),
                                        (m_iFileCount - m_iSumFileCount).ToString(),
                                        ((m_lTotalFileSize - m_lSumFileSize) / 1024).ToString(StringLookup.LoadString("&ĨȠ̡б")),
                                        (kbps / 1024).ToString("#,##0.00")
                                        ));
                    }

                    // If exist delete the target path/file
                    string localPathFile = localFolderPrefix + LibAzure.GetLastToken(filename);
                    if (true == File.Exists(filename))
                    {
                        File.Delete(filename);
                    }

                    // Download
                    // Even thought some error happened with single or some file downloading
                    // there is no stop the functionality, 
                    // instead logger will take place of notifying the error.
                    if (false == DownloadFile(filename, localPathFile, ref eOverwriteKind, ref arrEventLog))
                    {
                        // DownloadFile adds its own event entry on each false result, so only the
                        // log call is made here before the loop goes on.
                        WriteErrorEvent(StringLookup.LoadString("String_Log_File_Download_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_NG_BLOB);
                    }
                }

                WriteEvent(StringLookup.LoadString("String_Log_Folder_Download_Complete"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_OK);
                return true;
            }
            catch (Exception ex)
            {
                WriteErrorEvent(StringLookup.LoadString("String_Log_Downloading_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFOLDER_NG, szCloudPath, StringLookup.LoadString("String_Unknown")));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }

        /// <summary>
        /// Download files from the cloud storage to local file system. (All of selected files)
        /// </summary>
        public bool DownloadFiles(List<string> szCloudPath, string szLocalPath, ref ENUM_OVERWRITEKIND eOverwriteKind, ref List<EventInfo> arrEventLog)
        {
            // Same pattern as UploadFiles: the cloud paths, the local target folder, the overwrite
            // state and the event list are put in fields for DownloadFilesThreadFunc.
            m_szSourcePaths = szCloudPath;
            m_szDownloadPath = szLocalPath;
            _myOverwriteKind = eOverwriteKind;
            m_arrEventLog = arrEventLog;
            bool fSucceed = true;

            int iEventID = 2050;
            WriteEvent(StringLookup.LoadString("String_Log_Download_Files_Function_Call") + szCloudPath.Count.ToString() + StringLookup.LoadString("-") + szLocalPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

            try
            {
                // ShowDialog blocks until the dialog closes; a Cancel result gives false and any
                // other result true.
                ProgressDialog progressDialog = new ProgressDialog(StringLookup.LoadString("逶襏炴激"), new DoWorkEventHandler(DownloadFilesThreadFunc), 100, 1);
                DialogResult dialogResult = progressDialog.ShowDialog();
                if (System.Windows.Forms.DialogResult.Cancel == dialogResult)
                {
                    // If dialog is cancel by clicking Cancel button..
                    // no more procedure is executed.
                    fSucceed = false;
                }
                else if (System.Windows.Forms.DialogResult.OK == dialogResult)
                {
                    int iError = (int)progressDialog.Result;
                }
                progressDialog.Dispose();
                return fSucceed;
            }
            catch (Exception ex)
            {
                WriteErrorEvent(StringLookup.LoadString("String_Log_Downloading_Error"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DOWNLOADFILES_NG);
                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILES_NG, StringLookup.LoadString("String_Unknown"), StringLookup.LoadString("String_Unknown")));
                throw new AzureFileSystem.FileSystemException(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message);
            }
        }
        /// <summary>
        /// Worker for DownloadFiles: precounts files and bytes from the table rows, resets the
        /// counters, downloads each top-level path as a file or folder into m_szDownloadPath, and
        /// reports completion or cancellation.
        /// </summary>
        private void DownloadFilesThreadFunc(object sender, DoWorkEventArgs e)
        {
            // Scratch list for the precount; it is cleared before each folder so its count holds
            // that folder's files only.
            List<string> arrFilenames = new List<string>();

            int iProgress = 0;
            int iEventID = 2050;

            // If count is 0, no more procedure is executed.
            int iFilesCount = m_szSourcePaths.Count();
            if (0 == iFilesCount)
            {
                return;
            }

            m_WorkerEventArg = e;

            // Precheck on list. Statistic.
            m_lTotalFileSize = 0;
            m_iFileCount = 0;
            // Each path is classified with GetCloudPathKind. For a file, the size comes from its
            // row; CloudFileExists has just found that row inside GetCloudPathKind, so fileInfo is
            // null only if the row or blob vanished in between.
            foreach (string strCloudPath in m_szSourcePaths)
            {
                switch (GetCloudPathKind(strCloudPath))
                {
                    case ENUM_PATHKIND.FILE:
                        m_iFileCount++;
                        FileInfo fileInfo = CloudFileExists(strCloudPath);
                        m_lTotalFileSize += fileInfo.FileSize;
                        break;

                    case ENUM_PATHKIND.FOLDER:
                        arrFilenames.Clear();
                        // GetCloudFiles walks the folder recursively, adding each file's address
                        // to the list and returning the sum of the sizes stored in the rows;
                        // addresses containing '~' are left out of both.
                        m_lTotalFileSize += GetCloudFiles(strCloudPath, ref arrFilenames);
                        m_iFileCount += arrFilenames.Count();
                        break;

                    // Unlike the upload worker, missing paths are not logged in the precount but
                    // in the main loop.
                    case ENUM_PATHKIND.NONE:
                        break;
                }
            }

            // Status variable initialize.
            // Download confirmed file count.
            m_iSumFileCount = 0;

            // Total confirmed download file size.
            m_lSumFileSize = 0;

            // Start time
            m_StartTime = DateTime.Now;

            // Execute downloading for each list. recursively.
            // It have to check whether directory or file.
            m_BackgroundWorker = (BackgroundWorker)sender;
            foreach (string szCloudPath in m_szSourcePaths)
            {
                // Check if cancel pending is issued in system.
                if (true == m_BackgroundWorker.CancellationPending)
                {
                    // set this thread to cancel status and return to force finish.
                    e.Cancel = true;
                    break;
                }

                // Report a progress state.
                if (null != m_BackgroundWorker)
                {
                    if (0 != m_iFileCount)
                    {
                        iProgress = (m_iSumFileCount * 100) / m_iFileCount;
                    }
                    else
                    {
                        iProgress = 0;
                    }

                    TimeSpan elapsedTime = DateTime.Now.Subtract(m_StartTime);
                    long seconds = (long)elapsedTime.TotalSeconds;
                    long bytesPerSecond = 0;
                    if (0 != seconds)
                    {
                        bytesPerSecond = m_lSumFileSize / seconds;
                    }
                    else
                    {
                        bytesPerSecond = 0;
                    }
                    double kbps = bytesPerSecond;
                    kbps /= 1024;
                    m_BackgroundWorker.ReportProgress(iProgress,
                                    string.Format(StringLookup.LoadString("String_Status_Download"),
                                    (m_iFileCount - m_iSumFileCount).ToString(),
                                    GetExplorerFileSizeString(m_lTotalFileSize - m_lSumFileSize, false, true),
                                    kbps.ToString("#,##0.00")
                                    ));
                }


                // Cloud enumeration
                switch (GetCloudPathKind(szCloudPath))
                {
                    // The target is the download folder, the separator text from StringLookup and
                    // the last token of the cloud path. The file is counted and its row size added
                    // after DownloadFile returns, whether it was downloaded or skipped.
                    case ENUM_PATHKIND.FILE:
                        {
                            string strDownload = m_szDownloadPath + StringLookup.LoadString("]") + LibAzure.GetLastToken(szCloudPath);
                            DownloadFile(szCloudPath, strDownload, ref _myOverwriteKind, ref m_arrEventLog);
                            m_iSumFileCount++;
                            FileInfo fileInfo = CloudFileExists(szCloudPath);
                            m_lSumFileSize += fileInfo.FileSize;
                            break;
                        }

                    // The folder lands in a local subfolder named by the last token of the trimmed
                    // cloud path; DownloadFolder advances the counters for its own files.
                    case ENUM_PATHKIND.FOLDER:
                        {
                            string strDownload = m_szDownloadPath + StringLookup.LoadString("]") + LibAzure.GetLastToken(LibAzure.DeleteFirstLastSlash(szCloudPath));
                            DownloadFolder(szCloudPath, strDownload, ref _myOverwriteKind, ref m_arrEventLog);
                            break;
                        }

                    // The only place where a missing download path is logged.
                    case ENUM_PATHKIND.NONE:
                        // unknown
                        m_arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_DOWNLOADFILES_NG_EXISTS, szCloudPath, string.Format(StringLookup.LoadString("String_Log_EET_Unnown"), szCloudPath)));
                        break;
                }
            }

            // Update UI information to notify download end up.
            if (false == e.Cancel)
            {
                m_BackgroundWorker.ReportProgress(100, StringLookup.LoadString("String_Progress_Downloading_Complete"));
            }
            else
            {
                m_BackgroundWorker.ReportProgress(iProgress, StringLookup.LoadString("String_Progress_Downloading_Cancel"));
            }

            // Same two-second delay and constant result as in the upload worker.
            Thread.Sleep(2000);
            e.Result = 0; // OK
        }

        /// <summary>
        /// Delete one file from the cloud storage.
        /// </summary>
        public bool DeleteFile(string szCloudPath)
        {
            // Deletes the table row first and the blob only when that worked. DeleteTable returns
            // false when no row matches, so a blob without a row cannot be removed through this
            // method.
            int iEventID = 3000;
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Delete_File_Function_Call") + szCloudPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);
                if (true == DeleteTable(m_CloudTableClient, szCloudPath))
                {
                    // The table data deleted.
                    LibAzure.DeleteBlobIfExists(m_CloudBlobContainer, szCloudPath);

                    WriteEvent(string.Format(StringLookup.LoadString("String_Log_File_Delete_OK"), szCloudPath), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DELETE_OK);
                    return true;
                }
                else
                {
                    WriteErrorEvent(string.Format(StringLookup.LoadString("String_Log_File_Delete_Error"), szCloudPath), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DELETE_NG_TABLE);
                    return false; // error
                }

            }
            catch (Exception)
            {
                WriteErrorEvent(string.Format(StringLookup.LoadString("String_Log_File_Delete_Error"), szCloudPath), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_DELETE_NG);
                return false; // error
            }
        }

        /// <summary>
        /// Delete one folder with all files in the cloud storage.
        /// </summary>
        public bool DeleteFolder(string szCloudPath)
        {
            // For a non-root folder, every row whose path lies below the folder is removed
            // together with its blob; for the root, DeleteAll clears everything.
            int iEventID = 3010;
            string szTrimmedCloudPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Delete_Folder_Function_Call") + szTrimmedCloudPath + StringLookup.LoadString("("), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);
                if ("" != szTrimmedCloudPath)
                {
                    // Deletes a specified folder..
                    TableServiceContext context = m_CloudTableClient.GetDataServiceContext();
                    // All rows of the fixed partition are fetched and then filtered with the
                    // string tests below.
                    var files = from f in context.CreateQuery<FileInfo>(m_szRelPath_Root)
                                where f.PartitionKey == StringLookup.LoadString("WņɎ͇")
                                select f;
                    foreach (FileInfo file in files)
                    {
                        // A row belongs to the folder when its path starts with the folder path
                        // and the next character equals the separator text from StringLookup: for
                        // folder docs, a path of docs, separator, a.txt matches, while docs2,
                        // separator, a.txt fails because the character after docs is 2.
                        if (0 == file.CloudPath.IndexOf(szTrimmedCloudPath))
                        {
                            if (file.CloudPath.Substring(szTrimmedCloudPath.Length, 1) == StringLookup.LoadString("."))
                            {
                                // Row deletions are only queued on the context until SaveChanges,
                                // while each blob is deleted at once; an exception before
                                // SaveChanges leaves the blobs gone and their rows in place.
                                context.DeleteObject(file);
                                LibAzure.DeleteBlobIfExists(m_CloudBlobContainer, file.CloudPath);
                            }
                        }
                    }
                    context.SaveChanges();
                }
                else
                {
                    // Deletes all folders.
                    DeleteAll();
                }

                WriteEvent(string.Format(StringLookup.LoadString("String_Log_Folder_Delete_OK"), szTrimmedCloudPath), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DELETEDIR_OK);
                return true; // ok
            }
            catch (Exception)
            {
                WriteErrorEvent(string.Format(StringLookup.LoadString("String_Log_Folder_Delete_Error"), szTrimmedCloudPath), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DELETEDIR_NG);
                return false; // error
            }
        }

        /// <summary>
        /// Delete all files and folders in the cloud storage.
        /// </summary>
        public bool DeleteAll()
        {
            // Removes every row of the fixed partition and the blob named by each row's cloud
            // path, then commits all row deletions in one SaveChanges call; as in DeleteFolder, an
            // exception before that call leaves rows whose blobs are already gone.
            int iEventID = 3030;
            try
            {
                WriteEvent(StringLookup.LoadString("String_Log_Delete_All_Function_Call"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_START);

                TableServiceContext context = m_CloudTableClient.GetDataServiceContext();
                var files = from f in context.CreateQuery<FileInfo>(m_szRelPath_Root)
                            where f.PartitionKey == StringLookup.LoadString("WņɎ͇")
                            select f;
                foreach (FileInfo file in files)
                {
                    context.DeleteObject(file);
                    LibAzure.DeleteBlobIfExists(m_CloudBlobContainer, file.CloudPath);
                }
                context.SaveChanges();
                WriteEvent(StringLookup.LoadString("String_Log_Folder_Delete_OK"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DELETEALL_OK);
                return true; // ok
            }
            catch (Exception)
            {
                WriteErrorEvent(StringLookup.LoadString("ゴㇳ㊿㏑䨝㕸坽㟓㣯㦭㩿奚驫㵥圼橛⁜ⅴ≞⍗\uEB0F媍伓❈湹氝\uE508"), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_DELETEALL_NG);
                return false; // error
            }
        }


        /// <summary>
        /// Confirm if a specified directory is existent.
        /// The root, "/" is always available.
        /// </summary>
        public bool CloudDirectoryExists(String szCloudPath)
        {
            // Checks blob prefixes only, not table rows, and compares without regard to case.
            string szCmpPath;

            try
            {
                // Trimmed and upper-cased: /Docs/Sub/ becomes DOCS/SUB, which splits into DOCS and
                // SUB.
                szCmpPath = LibAzure.DeleteFirstLastSlash(szCloudPath).ToUpper();

                // Root?
                // When you access to root path, it is available without confirm.
                if ("" == szCmpPath)
                {
                    // The root counts as existing without any listing.
                    return true;
                }

                // Splits by /.
                string[] szGetedPath = szCmpPath.Split(new Char[] { '/' });

                // Enumerate the directories in the container.
                foreach (IListBlobItem blobItem in m_CloudBlobContainer.ListBlobs())
                {
                    // Only the container's top-level prefixes are examined; blobs at the root are
                    // passed over.
                    if (blobItem is CloudBlobDirectory)
                    {
                        string szCmpDBPath = LibAzure.GetDirectory(blobItem.Uri.ToString(), m_szAzurePath_Root);

                        szCmpDBPath = LibAzure.DeleteFirstLastSlash(szCmpDBPath).ToUpper();

                        // A one-part path is found when it equals a top-level prefix.
                        if (szCmpPath == szCmpDBPath)
                        {
                            return true;
                        }

                        string[] szDBPath = szCmpDBPath.Split(new Char[] { '/' });
                        // When the first part matches a top-level prefix, the answer comes from
                        // searching that prefix's children for the remaining parts, starting at
                        // index 2, and no other top-level prefix is tried. For DOCS/SUB, DOCS
                        // matches here and SUB is checked one level down.
                        if (szGetedPath[0] == szDBPath[0])
                        {
                            return RecursiveDirectoryExists((CloudBlobDirectory)blobItem, szCmpPath, 2);
                        }
                    }
                }

                // No top-level prefix matched; any exception also gives false.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Confirm if a specified directory is existent below a directory.
        /// </summary>
        private bool RecursiveDirectoryExists(CloudBlobDirectory blobDirectory, String szCloudPath, int iIndex)
        {
            // Receives the caller's upper-cased path. iIndex is the number of parts already
            // matched plus one, so at each level part iIndex - 1 of the listed prefix is compared
            // with the same part of the path.
            try
            {
                // Splits by /.
                string[] szGetedPath = szCloudPath.Split(new Char[] { '/' });

                // Enumerate the sub directories.
                foreach (IListBlobItem blobItem in blobDirectory.ListBlobs())
                {
                    if (blobItem is CloudBlobDirectory)
                    {
                        string szCmpDBPath = LibAzure.GetDirectory(blobItem.Uri.LocalPath, m_szAzurePath_Root);

                        szCmpDBPath = LibAzure.DeleteFirstLastSlash(szCmpDBPath);

                        string[] szDBPath = szCmpDBPath.ToUpper().Split(new Char[] { '/' });
                        // For DOCS/SUB at index 2, a child prefix docs/sub/ becomes DOCS and SUB
                        // after trimming and upper-casing, and its part 1, SUB, matches.
                        if (szDBPath[iIndex - 1] == szGetedPath[iIndex - 1])
                        {
                            // All parts matched, so the path exists; otherwise the search goes one
                            // level deeper under this child and, if that fails, tries the next
                            // sibling.
                            if (iIndex == szGetedPath.Count())
                            {
                                return true;
                            }

                            if (true == RecursiveDirectoryExists((CloudBlobDirectory)blobItem, szCloudPath, iIndex + 1))
                            {
                                return true;
                            }
                        }
                    }
                }

                // No child matched at this level; an exception, such as a listed prefix with fewer
                // parts than iIndex, also gives false.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Create directory instead of cloud storage directory. (Variation of a file)
        /// </summary>
        public bool CreateCloudDirectory(string szCloudPath)
        {
            // Makes a folder by writing an empty blob under the folder prefix and a table row
            // marked as a directory; an existing folder is left alone and reported as success.
            int iEventID = 4010;
            try
            {
                if (true == CloudDirectoryExists(szCloudPath))
                {
                    return true;
                }

                string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);

                // make a new directory
                CloudBlobDirectory CloudBlobDirectory = m_CloudBlobContainer.GetDirectoryReference(szPath);
                // Blob storage has no real folders: an empty block blob with an empty name under
                // the prefix, for docs/sub a blob named docs/sub/, makes the prefix appear as a
                // directory in listings, and both listing methods skip this marker. Creating
                // docs/sub while docs is missing also makes docs appear as a prefix, though only
                // docs/sub gets a row.
                CloudBlockBlob CloudBlockBlobFile_t = CloudBlobDirectory.GetBlockBlobReference("");
                CloudBlockBlobFile_t.UploadText("");

                // Update database
                FileInfo fileInfoDB = new FileInfo(szPath + CONST_FOLDER_KEY);

                // Create a new date/time stamp for a new directory.
                fileInfoDB.CreationTime = DateTime.Now;
                // All three times on the row are the moment of creation.
                fileInfoDB.LastWriteTime = fileInfoDB.CreationTime;
                fileInfoDB.LastAccessTime = fileInfoDB.CreationTime;
                fileInfoDB.IsDirectory = true;

                // When the row cannot be written the marker blob stays, and since
                // CloudDirectoryExists looks only at blobs, the folder still counts as existing.
                if (false == AddData(m_CloudTableClient, fileInfoDB))
                {
                    WriteErrorEvent(string.Format(StringLookup.LoadString("String_Log_Directory_Create_Error"), szCloudPath), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_CREATEDIR_NG_TABLE);
                    return false;
                }

                WriteEvent(string.Format(StringLookup.LoadString("String_Log_Directory_Create_OK"), szCloudPath), EventLogEntryType.Information, iEventID, CloudTransferCodes.FSN_CREATEDIR_OK);
                return true;
            }
            catch (Exception)
            {
                WriteErrorEvent(string.Format(StringLookup.LoadString("String_Log_Directory_Create_Error"), szCloudPath), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_CREATEDIR_NG);
                return false; // error
            }
        }


        /// <summary>
        /// Create the tree structure to UI class from a root node.
        /// </summary>
        public void AddCloudDirectoryTree(System.Windows.Forms.TreeNodeCollection Component, string szCloudPath)
        {
            // Fills a TreeView node collection with cloud folders. At the root, every top-level
            // folder becomes a node with its subfolders beneath; otherwise the container is
            // searched for the folder equal to szCloudPath, whose subfolders become the top-level
            // nodes. Exceptions are swallowed, which can leave a partly filled tree.
            try
            {
                // Cleared first, so repeated calls rebuild the tree instead of adding to it.
                Component.Clear(); // clear for a initial time

                // The requested path with one trailing '/', compared with the directory paths from
                // LibAzure.GetDirectory below: docs gives docs/ and the root gives /.
                String szCompareString = LibAzure.DeleteFirstLastSlash(szCloudPath) + '/';
                foreach (IListBlobItem blobItem in m_CloudBlobContainer.ListBlobs())
                {
                    if (blobItem is CloudBlobDirectory)
                    {
                        // The URI's local path and the root name go to LibAzure to get the full
                        // folder path, used as a node's Name and for lookups, and the last folder
                        // name, used as its Text.
                        string szCmpDBPath = blobItem.Uri.LocalPath;
                        // Retrieve reference to a previously created container.

                        string szDirectoryPath = LibAzure.GetDirectory(szCmpDBPath, m_szAzurePath_Root);

                        string szLastPath = LibAzure.GetLastDirectory(szCmpDBPath, m_szAzurePath_Root);

                        // If szCloudPath is "/".
                        if ("" == szCloudPath || StringLookup.LoadString(".") == szCloudPath)
                        {
                            // Find a same directory.
                            TreeNode[] fullfilepath = Component.Find(szDirectoryPath, false);
                            if (null != fullfilepath)
                            {
                                Trace.WriteLine(StringLookup.LoadString("String_Find_Cloud_Path") + szDirectoryPath);
                            }

                            // Each top-level folder becomes a node with the closed-folder icon in
                            // both states; its Name holds the full folder path, so Find can look
                            // it up by path.
                            TreeNode node = new TreeNode();
                            node.Text = LibAzure.DeleteFirstLastSlash(szLastPath);
                            node.Name = szDirectoryPath;
                            node.ImageIndex = m_iClosedIconIndex;
                            node.SelectedImageIndex = m_iClosedIconIndex;
                            Component.Add(node);

                            // Directory subroutine.
                            CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szDirectoryPath);
                            // Subfolders are added under the new node by the recursive helper,
                            // given the path text looked up by StringLookup; with an empty text
                            // each level adds its children as nodes.
                            RecursiveAddCloudDirectoryTree(node.Nodes, StringLookup.LoadString("String_EmptyString"), dblob);
                            continue;
                        }
                        // If specified folder is just same with szCloudPath...
                        // Add node is omitted.
                        else if (szCompareString == szDirectoryPath)
                        {
                            // Directory subroutine in szDirectoryPath
                            CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szDirectoryPath);
                            // The requested folder itself gets no node; its subfolders are added
                            // straight to the collection, so it acts as the tree's root.
                            RecursiveAddCloudDirectoryTree(Component, StringLookup.LoadString("String_EmptyString"), dblob);
                            continue;
                        }
                        // default
                        else
                        {
                            // Directory subroutine in szDirectoryPath
                            CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szDirectoryPath);
                            // Neither the root nor the requested folder, so the search goes on one
                            // level down in this folder, still carrying szCloudPath.
                            RecursiveAddCloudDirectoryTree(Component, szCloudPath, dblob);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Create the tree structure to UI class recursively from a root node.
        /// </summary>
        private void RecursiveAddCloudDirectoryTree(System.Windows.Forms.TreeNodeCollection Component, string szCloudPath, CloudBlobDirectory CloudBlobDirectory)
        {
            // Same three cases one level down: with an empty path each child folder becomes a node
            // and its own children are added beneath it; a child equal to the requested path has
            // its children added to the current collection; any other child is searched further.
            // Exceptions are not caught here and reach AddCloudDirectoryTree's handler.
            String szCompareString = LibAzure.DeleteFirstLastSlash(szCloudPath) + '/';
            foreach (IListBlobItem blobDirItem in CloudBlobDirectory.ListBlobs())
            {
                if (blobDirItem is CloudBlobDirectory)
                {
                    string szCmpDBDirPath = blobDirItem.Uri.LocalPath;
                    // Retrieve reference to a previously created container.

                    string szSubDirectoryPath = LibAzure.GetDirectory(szCmpDBDirPath, m_szAzurePath_Root);

                    string szDirLastPath = LibAzure.GetLastDirectory(szCmpDBDirPath, m_szAzurePath_Root);


                    // If szCloudPath is "/".
                    if ("" == szCloudPath)
                    {
                        TreeNode node = new TreeNode();
                        node.Text = LibAzure.DeleteFirstLastSlash(szDirLastPath);
                        node.Name = szSubDirectoryPath;
                        node.ImageIndex = m_iClosedIconIndex;
                        node.SelectedImageIndex = m_iClosedIconIndex;
                        Component.Add(node);

                        // hierarchical calling the subroutine.
                        CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szSubDirectoryPath);
                        RecursiveAddCloudDirectoryTree(node.Nodes, StringLookup.LoadString("String_EmptyString"), dblob);
                        continue;
                    }
                    // If szSubDirectoryPath is same to the root, force the call without any varation.
                    else if (szCompareString == szSubDirectoryPath)
                    {
                        // hierarchical calling the subroutine.
                        CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szSubDirectoryPath);
                        RecursiveAddCloudDirectoryTree(Component, StringLookup.LoadString("String_EmptyString"), dblob);
                        continue;
                    }

                    // Directory subroutine.
                    CloudBlobDirectory dblobb = m_CloudBlobContainer.GetDirectoryReference(szSubDirectoryPath);
                    RecursiveAddCloudDirectoryTree(Component, szCloudPath, dblobb);
                }
            }
        }

        /// <summary>
        /// Check the kind of specified cloud path.
        /// </summary>
        public ENUM_PATHKIND GetCloudPathKind(String szCloudPath)
        {
            // Database compare with path...
            FileInfo fileInfo = CloudFileExists(szCloudPath);
            // A path counts as a file only when its row and blob both exist; this test comes
            // first, so a path that is a file and a folder prefix at once is reported as a file. A
            // folder's own row is stored under its path plus CONST_FOLDER_KEY, so a folder is not
            // found here.
            if (null != fileInfo)
            {
                return ENUM_PATHKIND.FILE;
            }
            String szRootCheckPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            if (true == CloudDirectoryExists(szRootCheckPath))
            {
                return ENUM_PATHKIND.FOLDER;
            }
            // Also the answer when both checks fail with an exception, since each of them swallows
            // errors.
            return ENUM_PATHKIND.NONE;
        }

        /// <summary>
        /// Confirm if a specified file is existent by comparing the row key, which is the hash
        /// of the cloud path.
        /// </summary>
        public FileInfo CloudFileExists(String szCloudPath)
        {
            // Returns the stored row only when the row and the blob both exist, and null in every
            // other case, errors included.
            try
            {
                // The root dir is nothing.
                if ("" == szCloudPath)
                {
                    // Only the exact empty string is treated as the root here; / goes on to the
                    // lookup after trimming.
                    return null;
                }
                // Get path without the last directory symbol
                string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);

                // Get a hash string of a specified path for search a specified file.
                string szRowKey = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(szPath, StringLookup.LoadString("nŦȴ")).ToLower();

                // The row key is the lower-cased hash of the trimmed path from
                // FormsAuthentication.HashPasswordForStoringInConfigFile, with the format name
                // looked up by StringLookup, under a fixed looked-up partition key. AddData,
                // DeleteTable and RestoreData build the same key, so this lookup is case-sensitive
                // on the path, unlike CloudDirectoryExists. First throws when no row matches, and
                // the catch turns that into null.
                var fileInfo = (from f in m_CloudDataServiceContext.CreateQuery<FileInfo>(m_szRelPath_Root)
                                where f.PartitionKey == StringLookup.LoadString("WņɎ͇") && f.RowKey == szRowKey
                                select f).First();

                if (null == fileInfo)
                    return null; // failed

                // if the blob file is not exist, return null.
                if (false == LibAzure.BlobExists(m_CloudBlobContainer, szPath))
                {
                    // A row without its blob counts as missing.
                    return null; // failed
                }

                return fileInfo; // succeed
            }
            catch (System.Data.Services.Client.DataServiceClientException)
            {
                // access is denied..
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Make a file-list that listed by files and sum of file size &
        /// and sum of the number of folders.
        /// </summary>
        public FileListInfo GetFileListInfo(List<string> szCloudPath, ref List<EventInfo> arrEventLog)
        {
            // Builds the list of file paths, the total stored size and the number of folders for a
            // selection, recursing into folders by calling itself on their listings.
            FileListInfo fileListInfo = new FileListInfo();
            {
                int iEventID = 4030;
                try
                {
                    foreach (string szCloudPathList in szCloudPath)
                    {
                        // Each path is classified and, for a file, looked up again; a file whose
                        // second lookup returns null is logged as unknown.
                        switch (GetCloudPathKind(szCloudPathList))
                        {
                            case ENUM_PATHKIND.FILE:
                                FileInfo fileInfo = CloudFileExists(szCloudPathList);
                                if (null != fileInfo)
                                {
                                    fileListInfo.FileList.Add(szCloudPathList);
                                    fileListInfo.SumFileSize = fileListInfo.SumFileSize + fileInfo.FileSize;
                                }
                                else
                                {
                                    arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_GETFILELISTINFO_NG_EXISTS, szCloudPathList, string.Format(StringLookup.LoadString("String_Log_EET_Unnown"), szCloudPathList)));
                                }
                                break;

                            // Example: folder a holding a/x.txt of 10 bytes and subfolder a/b
                            // holding a/b/y.txt of 5 bytes. The outer call counts a; the nested
                            // call finds x.txt, counts b and, one level deeper, y.txt. The result
                            // lists both files, 15 bytes and 2 folders.
                            case ENUM_PATHKIND.FOLDER:
                                fileListInfo.SumFolderCount = fileListInfo.SumFolderCount + 1;
                                List<string> filenames = GetCloudFileAndDirectory(szCloudPathList, true, true);
                                FileListInfo fileListInfoSub = GetFileListInfo(filenames, ref arrEventLog);
                                foreach (string filename in fileListInfoSub.FileList)
                                {
                                    fileListInfo.FileList.Add(filename);
                                }
                                fileListInfo.SumFileSize += fileListInfoSub.SumFileSize;
                                fileListInfo.SumFolderCount += fileListInfoSub.SumFolderCount;
                                break;

                            case ENUM_PATHKIND.NONE:
                                arrEventLog.Add(new EventInfo(iEventID, CloudTransferCodes.FSN_GETFILELISTINFO_NG_EXISTS, szCloudPathList, string.Format(StringLookup.LoadString("String_Log_EET_Unnown"), szCloudPathList)));
                                break;
                        }
                    }

                    return fileListInfo;
                }
                catch (Exception)
                {
                    // Any exception gives null. A nested call that returns null makes this level
                    // throw when reading its FileList, so the null also comes out of every
                    // enclosing level.
                    return null; 
                }
            }
        }

        /// <summary>
        /// Get all file properties in the specified folder path.
        /// </summary>
        public long GetCloudFiles(String szCloudPath, ref List<string> filenames)
        {

            // Adds the full address of every file below the folder, at any depth, to filenames and
            // returns the sum of their stored sizes.
            long iTotalSize = 0;

            // Get path without the last directory symbol
            string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);

            // check if request folder is exist... or maybe can exist.
            if (false == CloudDirectoryExists(szPath))
            {
                // A folder that is not found gives 0 and leaves the list as it was.
                return 0;
            }

            try
            {
                IEnumerable<IListBlobItem> enumeration;

                // Root
                if ("" == szPath)
                {
                    // The root is listed from the container and any other folder from its prefix;
                    // each listing holds one level only, so deeper levels are reached by
                    // recursion.
                    enumeration = m_CloudBlobContainer.ListBlobs();
                }
                // sub
                else
                {
                    CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szPath);
                    enumeration = dblob.ListBlobs();
                }

                // Enumerate the items of the folder.
                foreach (IListBlobItem blobItem in enumeration)
                {
                    // An empty file name comes from a subfolder prefix or from a folder's marker
                    // blob; the marker is a block blob and is skipped, while a prefix is followed
                    // recursively with its path from LibAzure.GetDirectory.
                    string szFileName = LibAzure.GetFileName(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                    // The blob that marks the folder itself ("docs/") is not one of its items.
                    if (szFileName == "" && blobItem is CloudBlockBlob)
                    {
                        continue;
                    }
                    // Check if object is a directory...
                    if (szFileName == "")
                    {
                        // Enter into a recursive routine.
                        iTotalSize = iTotalSize + GetCloudFiles(LibAzure.GetDirectory(blobItem.Uri.LocalPath, m_szAzurePath_Root), ref filenames);
                    }
                    else
                    {
                        // Check if object is a file in here...
                        string szAddress = LibAzure.GetBlobAddress(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                        // Any address containing '~' is left out of the list and the size.
                        if (-1 < szAddress.IndexOf("~"))
                        {
                            continue;
                        }
                        // Provide a filename and its size.
                        filenames.Add(szAddress);
                        // The address is listed even without a row; only files with a row add to
                        // the size.
                        FileInfo fileInfo = CloudFileExists(szAddress);
                        if (null != fileInfo)
                        {
                            iTotalSize = iTotalSize + fileInfo.FileSize;
                        }
                    }
                }
                return iTotalSize;
            }
            catch (Exception)
            {
                // On an exception the size found so far is discarded and 0 returned, while
                // addresses already added stay in the list.
                return 0;
            }
        }

        /// <summary>
        /// Get the files and, optionally, the directories of a folder.
        /// </summary>
        public List<string> GetCloudFileAndDirectory(String szCloudPath, bool fIncludeDirectories, bool fFullPath)
        {
            // Get path without the last directory symbol
            List<string> filenames = new List<string>();
            // Lists one folder level only: fIncludeDirectories decides whether subfolders appear,
            // and fFullPath chooses between full cloud paths and bare last names.
            string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            try
            {
                IEnumerable<IListBlobItem> enumeration;

                // Root
                if ("" == szPath)
                {
                    enumeration = m_CloudBlobContainer.ListBlobs();
                }
                // sub
                else
                {
                    CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szPath);
                    enumeration = dblob.ListBlobs();
                }

                // Enumerate the items of the folder.
                foreach (IListBlobItem blobItem in enumeration)
                {
                    // As in GetCloudFiles, an empty name marks a subfolder prefix or, when the
                    // item is a block blob, the folder's own marker, which is skipped.
                    string szFileName = LibAzure.GetFileName(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                    // The blob that marks the folder itself ("docs/") is not one of its items.
                    if (szFileName == "" && blobItem is CloudBlockBlob)
                    {
                        continue;
                    }
                    if (szFileName == "")
                    {
                        // Directory
                        if (false == fIncludeDirectories)
                        {
                            continue;
                        }

                        // With fFullPath a subfolder's path comes from LibAzure.GetDirectory,
                        // whose trailing '/' DownloadFolder uses to tell subfolders from files;
                        // otherwise only the last folder name is returned.
                        if (true == fFullPath)
                        {
                            szFileName = LibAzure.GetDirectory(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                        }
                        else
                        {
                            szFileName = LibAzure.GetLastDirectory(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                        }

                        // Names containing '~' are left out, for folders and files alike.
                        if (-1 < szFileName.IndexOf("~"))
                        {
                            continue;
                        }
                        filenames.Add(szFileName);
                    }
                    else
                    {
                        // File
                        if (true == fFullPath)
                        {
                            szFileName = LibAzure.GetBlobAddress(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                        }
                        else
                        {
                            szFileName = LibAzure.GetFileName(blobItem.Uri.LocalPath, m_szAzurePath_Root);
                        }

                        if (-1 < szFileName.IndexOf("~"))
                        {
                            continue;
                        }
                        filenames.Add(szFileName);
                    }
                }
                return filenames;
            }
            catch (Exception)
            {
                // Errors are not reported: the list holds whatever was collected before the
                // exception.
                return filenames;
            }
        }

        /// <summary>
        /// Get all file and directory info's properties.
        /// </summary>
        public List<FileInfo> GetCloudFileInfos(String szCloudPath)
        {
            // Get path without the last directory symbol
            List<FileInfo> cFileInfo = new List<FileInfo>();
            // Returns a FileInfo for each item of the requested folder. Folder entries carry only
            // their CloudPath, and file entries are the stored rows, which are null when a row or
            // blob is missing, so callers must expect null items.
            string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);

            // The trimmed path split into parts; the root gives a single empty part.
            string[] szGetedPath = szPath.Split(new Char[] { '/' });
            try
            {
                // Enumerate the items of the container.
                foreach (IListBlobItem blobItem in m_CloudBlobContainer.ListBlobs())
                {

                    // If szCloudPath is "/" directory.
                    if ("" == szPath)
                    {
                        // At the root each prefix becomes a bare FileInfo holding only its path,
                        // and each blob is looked up, adding null when its row or blob check
                        // fails.
                        if (blobItem is CloudBlobDirectory)
                        {
                            FileInfo fileInfo = new FileInfo();
                            fileInfo.CloudPath = LibAzure.GetBlobAddress(blobItem.Uri.ToString(), m_szAzurePath_Root);
                            cFileInfo.Add(fileInfo);
                        }
                        else
                        {
                            FileInfo fileInfo = CloudFileExists(LibAzure.GetBlobAddress(blobItem.Uri.ToString(), m_szAzurePath_Root));
                            cFileInfo.Add(fileInfo);
                        }
                    }
                    // sub directory
                    else
                    {
                        if (blobItem is CloudBlobDirectory &&
                            0 < szGetedPath.Count())
                        {
                            string szBlobUri = blobItem.Uri.LocalPath;
                            string[] szCompareGetedPath = szBlobUri.Split(new Char[] { '/' });
                            // The URI's local path starts with '/', so splitting it gives an empty
                            // part 0, the container name at 1 and the first folder at 2:
                            // /files/docs/ gives an empty part, files, docs and a final empty
                            // part. docs is then compared with the first requested part, ignoring
                            // case.
                            if (szGetedPath[0].ToUpper() == szCompareGetedPath[2].ToUpper()) // 0 is empty because of statring with '/'
                            {
                                // If the path has more parts, search recursively.
                                if (1 == szGetedPath.Count())
                                {
                                    // The directory reference uses the second-to-last part, which
                                    // for a prefix ending in '/' is its own name, docs in the
                                    // example. A one-part request lists its contents by passing an
                                    // empty path; otherwise the full path goes on with index 1 to
                                    // match the next part.
                                    CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szCompareGetedPath[szCompareGetedPath.Length - 2]);
                                    RecursiveGetCloudFileInfos("", 1, dblob, cFileInfo);
                                }
                                else
                                {
                                    CloudBlobDirectory dblob = m_CloudBlobContainer.GetDirectoryReference(szCompareGetedPath[szCompareGetedPath.Length - 2]);
                                    RecursiveGetCloudFileInfos(szCloudPath, 1, dblob, cFileInfo);
                                }
                            }
                        }
                    }
                }
                return cFileInfo;
            }
            catch (Exception)
            {
                return cFileInfo;
            }
        }
        /// <summary>
        /// Same scheme one level down: with an empty path it lists every item of the directory;
        /// otherwise it looks for the child prefix whose URI part iIndex + 2 matches part iIndex of
        /// the path.
        /// </summary>
        private void RecursiveGetCloudFileInfos(string szCloudPath, int iIndex, CloudBlobDirectory CloudBlobDirectory, List<FileInfo> cFileInfo)
        {
            string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
            string[] szGetedPath = szPath.Split(new Char[] { '/' });

            // Enumerate the items of the directory.
            foreach (IListBlobItem blobDirItem in CloudBlobDirectory.ListBlobs())
            {

                // If szCloudPath is "/" directory.
                if ("" == szPath)
                {
                    if (blobDirItem is CloudBlobDirectory)
                    {
                        FileInfo fileInfo = new FileInfo();
                        fileInfo.CloudPath = LibAzure.GetBlobAddress(blobDirItem.Uri.ToString(), m_szAzurePath_Root);
                        cFileInfo.Add(fileInfo);
                    }
                    else
                    {
                        FileInfo fileInfo = CloudFileExists(LibAzure.GetBlobAddress(blobDirItem.Uri.ToString(), m_szAzurePath_Root));
                        cFileInfo.Add(fileInfo);
                    }
                }
                // sub directory
                else
                {
                    if (blobDirItem is CloudBlobDirectory &&
                        0 < szGetedPath.Count())
                    {
                        string szBlobUri = blobDirItem.Uri.LocalPath;
                        string[] szCompareGetedPath = szBlobUri.Split(new Char[] { '/' });
                        // For the request docs/img at index 1, the child /files/docs/img/ splits
                        // into an empty part, files, docs, img and an empty part; part 3, img,
                        // matches part 1 of the request.
                        if (szGetedPath[iIndex].ToUpper() == szCompareGetedPath[iIndex + 2].ToUpper()) // 0 is empty because of statring with '/'
                        {
                            // If the path has more parts, search recursively.
                            if (szGetedPath.Count() == iIndex + 1)
                            {
                                // GetSubdirectory takes the child's own name, the second-to-last
                                // URI part; when the matched part is the request's last, its
                                // contents are listed, otherwise the search goes one level deeper.
                                CloudBlobDirectory dblob = CloudBlobDirectory.GetSubdirectory(szCompareGetedPath[szCompareGetedPath.Length - 2]);
                                RecursiveGetCloudFileInfos("", iIndex + 1, dblob, cFileInfo);
                            }
                            else
                            {
                                CloudBlobDirectory dblob = CloudBlobDirectory.GetSubdirectory(szCompareGetedPath[szCompareGetedPath.Length - 2]);
                                RecursiveGetCloudFileInfos(szCloudPath, iIndex + 1, dblob, cFileInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check the kind of specified local path.
        /// </summary>
        public ENUM_PATHKIND GetLocalPathKind(String szLocalPath)
        {
            // A path that is a file is reported as FILE before the folder check; any exception
            // gives NONE.
            int iEventID = 6000;

            try
            {
                if (true == File.Exists(szLocalPath))
                {
                    // FILE
                    return ENUM_PATHKIND.FILE;
                }

                if (true == Directory.Exists(szLocalPath))
                {
                    // FOLDER
                    return ENUM_PATHKIND.FOLDER;
                }

                return ENUM_PATHKIND.NONE;
            }
            catch (Exception ex)
            {
                WriteErrorEvent(StringLookup.LoadString("String_Log_Exception_Reason") + ex.Message + StringLookup.LoadString("String_Bracket"), EventLogEntryType.Error, iEventID, CloudTransferCodes.FSN_END);
                return ENUM_PATHKIND.NONE;
            }
        }

        /// <summary>
        /// Get the names that exist both as a blob container and as a table.
        /// </summary>
        public List<System.String> GetContainers()
        {
            // Names present both as a blob container and as a table; a name with only one of the
            // two is left out, and the comparison is exact and case-sensitive.
            List<System.String> szContainerNames = new List<System.String>();

            if (null != m_CloudBlobClient && null != m_CloudTableClient)
            {
                List<System.String> szDirectoryNames = LibAzure.GetBlobContainers(m_CloudBlobClient);
                List<System.String> szTableNames = LibAzure.GetTableNames(m_CloudTableClient);
                for (int i = 0; i < szDirectoryNames.Count; ++i)
                {
                    for (int j = 0; j < szTableNames.Count; ++j)
                    {
                        if (szDirectoryNames[i] == szTableNames[j])
                        {
                            szContainerNames.Add(szDirectoryNames[i]);
                        }
                    }
                }
            }

            return szContainerNames;
        }

        /// <summary>
        /// Check whether a container name can be used, keeping the new container if requested.
        /// </summary>
        public bool CheckContainerName(string szContainerName, bool fUsePrevious)
        {
            // Returns true at once for a name that already exists as both container and table.
            // Otherwise it tries to create both: with fUsePrevious they are kept, without it they
            // are deleted again, so the call only tests whether the name can be created.
            bool fContainerCreated = false;
            bool fTableCreated = false;

            List<System.String> szContainerNames = GetContainers();
            foreach (string szStoredContainerName in szContainerNames)
            {
                if (szContainerName == szStoredContainerName)
                {
                    // Same container is already exist...
                    return true;
                }
            }


            // Create a new blob container.
            fContainerCreated = LibAzure.CreateContainer(m_CloudBlobClient, szContainerName);

            // Create a new table.
            fTableCreated = LibAzure.CreateTable(m_CloudTableClient, szContainerName);

            // Success needs both creates to report true.
            if (true == fContainerCreated &&
                true == fTableCreated)
            {
                // Using Previously
                if (true == fUsePrevious)
                {
                    return true;
                }
                else
                {
                    LibAzure.DeleteContainer(m_CloudBlobClient, szContainerName);
                    LibAzure.DeleteTable(m_CloudTableClient, szContainerName);
                    return true;
                }
            }
            else
            {
                // If either create failed, the container and the table of that name are both
                // deleted, whatever each create returned, and false is returned.
                LibAzure.DeleteContainer(m_CloudBlobClient, szContainerName);
                LibAzure.DeleteTable(m_CloudTableClient, szContainerName);
                return false;
            }
        }

        /// <summary>
        /// Delete the blob and table container.
        /// </summary>
        public bool DeleteContainer(string szContainerName)
        {
            // Both deletes are attempted even when the first fails, and the result is true only
            // when both report success.
            bool fContainerDeleted = LibAzure.DeleteContainer(m_CloudBlobClient, szContainerName);
            bool fTableDeleted = LibAzure.DeleteTable(m_CloudTableClient, szContainerName);

            if (fContainerDeleted && fTableDeleted)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converting function that change number from byte to KB or MB or GB.
        /// </summary>
        public string GetExplorerFileSizeString(long lLength, bool fFormat, bool fUnitSize)
        {
            // Formats a byte count for display. With fFormat the value is rounded up to whole
            // units of 1024 bytes; otherwise the unit is chosen by size, the value truncated to
            // two decimals and trimmed by GetExplorerStringNonEx. fUnitSize adds the unit text
            // from StringLookup.
            string sz = "";

            // Round-up mode: 1,500 bytes give 1,500 / 1,024 = 1.46, rounded up to 2, and 0 bytes
            // give 0.
            if (true == fFormat)
            {
                Double dbValue = Math.Ceiling(lLength / 1024.0);
                sz = dbValue.ToString(StringLookup.LoadString("&ĨȠ̡б"));
                if (true == fUnitSize)
                {
                    sz = sz + StringLookup.LoadString("#ŉɃ");
                }
            }
            else if (lLength <= 1023)
            {
                // Up to 1,023 bytes the count is shown unscaled.
                sz = lLength.ToString(StringLookup.LoadString("&ĨȠ̡б"));
                if (true == fUnitSize)
                {
                    sz = sz + StringLookup.LoadString("$㇓㊦㏉");
                }
            }
            else if (lLength <= 1023999)
            {
                // Scaling by 100, dividing, flooring and dividing by 100 truncates to two
                // decimals: 5,000 bytes give 500,000 / 1,024 = 488.28, floored to 488, then 4.88.
                // The bound 1,023,999 is 1,000 units less one byte, so 1,023,999 bytes give 999.99
                // and 1,024,000 bytes move to the next unit as 0.97.
                double dblVal = lLength * 100;
                dblVal = Math.Floor(dblVal / 1024.0);
                dblVal = dblVal / 100.0;
                sz = GetExplorerStringNonEx(dblVal.ToString());
                if (true == fUnitSize)
                {
                    sz = sz + StringLookup.LoadString("#ŉɃ");
                }
            }
            else if (lLength <= 1048575999)
            {
                // Units of 1,048,576 bytes, up to 1,000 of them less one byte: 1,536,000 bytes
                // give 153,600,000 / 1,048,576 = 146.48, floored to 146, then 1.46.
                double dblVal = lLength * 100;
                dblVal = Math.Floor(dblVal / 1048576.0);
                dblVal = dblVal / 100.0;
                sz = GetExplorerStringNonEx(dblVal.ToString());
                if (true == fUnitSize)
                {
                    sz = sz + StringLookup.LoadString("#ŏɃ");
                }
            }
            else
            {
                // Anything larger is divided by 1,073,741,824, the next power of 1,024:
                // 1,048,576,000 bytes give 0.97.
                double dblVal = lLength * 100;
                dblVal = Math.Floor(dblVal / 1073741824.0);
                dblVal = dblVal / 100.0;
                sz = GetExplorerStringNonEx(dblVal.ToString());
                if (true == fUnitSize)
                {
                    sz = sz + StringLookup.LoadString("#ŅɃ");
                }
            }
            return sz;
        }
        /// <summary>
        /// Cuts a number string by the position of a text looked up by StringLookup: found at index
        /// 2 in a string longer than four characters, it keeps the two characters before it, its
        /// first character and one more; found at index 3, it keeps only the three characters
        /// before it; anywhere else, or when missing, the string is returned unchanged.
        /// </summary>
        static private string GetExplorerStringNonEx(String str)
        {
            String ret = str;
            int idx = str.IndexOf(StringLookup.LoadString("/"));
            if (idx == 2 && ret.Length > idx + 2)
            {
                ret = ret.Substring(0, idx + 2);
            }
            else if (idx == 3)
            {
                ret = ret.Substring(0, idx);
            }

            return ret;
        }

        #region Partial Functions

        /// <summary>
        /// Add file info using FileInfo instance to a server.
        /// </summary>
        private bool AddData(CloudTableClient tableStorage, FileInfo myFileInfo)
        {
            // Writes the row for a file, first deleting any row already stored under the same path
            // so the insert does not clash with an existing key.
            try
            {
                // If the data is already exist, delete it.
                if (true == RestoreData(tableStorage, myFileInfo.CloudPath))
                {
                    DeleteTable(tableStorage, myFileInfo.CloudPath);
                }

                // Insert a new data.
                TableServiceContext context = tableStorage.GetDataServiceContext();
                // The row is queued for the table named by the root and written by the synchronous
                // SaveChanges below; any failure, including a key clash, returns false.
                context.AddObject(m_szRelPath_Root, myFileInfo);

                // Not use async and save changes.
                context.SaveChanges();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Delete specified data from the table storage using the cloud path. (Table)
        /// </summary>
        private bool DeleteTable(CloudTableClient tableStorage, string szCloudPath)
        {
            try
            {
                // Makes sure the table exists on every call, at the cost of a request each time.
                tableStorage.CreateTableIfNotExist(m_szRelPath_Root);

                // Get path without the last directory symbol
                TableServiceContext context = tableStorage.GetDataServiceContext();
                string szPath = LibAzure.DeleteFirstLastSlash(szCloudPath);
                string szRowKey = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(szPath, StringLookup.LoadString("nŦȴ")).ToLower();
                // Same key as CloudFileExists. First throws when no row matches, so a missing row
                // gives false, and DeleteFile then leaves the blob alone.
                var fileinfo = (from f in context.CreateQuery<FileInfo>(m_szRelPath_Root)
                                where f.PartitionKey == StringLookup.LoadString("WņɎ͇") && f.RowKey == szRowKey
                                select f).First();
                if (null != fileinfo)
                {
                    // Select specified item and delete it as soon as possible.
                    context.DeleteObject(fileinfo);
                    // The deletion is committed at once with its own SaveChanges.
                    context.SaveChanges();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checking whether the current path is already saved in the table.
        /// </summary>
        private bool RestoreData(CloudTableClient tableStorage, string szCloudPath)
        {
            // Reports whether a row exists for the path; errors give false as well, so AddData
            // then goes straight to the insert.
            try
            {
                tableStorage.CreateTableIfNotExist(m_szRelPath_Root);

                // Retrive a data
                TableServiceContext context = tableStorage.GetDataServiceContext();

                // The path is hashed as given, without trimming, so callers have to pass it in
                // trimmed form to get the same key as the other lookups.
                string szRowKey = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(szCloudPath, StringLookup.LoadString("nŦȴ")).ToLower();
                var fileInfo = (from f in context.CreateQuery<FileInfo>(m_szRelPath_Root)
                                where f.PartitionKey == StringLookup.LoadString("WņɎ͇") && f.RowKey == szRowKey
                                select f).First();
                if (null != fileInfo)
                    return true; // already exist

                return false; // not exist.
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Hook for warning and error events. Nothing is written.
        /// </summary>
        private void WriteErrorEvent(string szMessage, EventLogEntryType Type, int iEventID, short iCategory)
        {
        }

        /// <summary>
        /// Hook for information events. Nothing is written.
        /// </summary>
        private void WriteEvent(string szMessage, EventLogEntryType Type, int iEventID, short iCategory)
        {
        }

        // Special Exception 
        private class FileSystemException : System.ApplicationException
        {
            /// <summary>
            /// Prefixes the message with a text from StringLookup. Each catch in this class wraps
            /// ex.Message in a new instance, so nested calls stack prefixes. The class is private,
            /// so code outside it can catch it only as ApplicationException or Exception.
            /// </summary>
            public FileSystemException(String szMessage)
                : base(StringLookup.LoadString("String_Exception") + szMessage)
            {
            }
        }
        #endregion
    }
    #endregion
}
