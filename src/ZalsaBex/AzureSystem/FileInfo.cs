/*
 * Describes one cloud file or folder as an Azure table entity, keyed in a single fixed partition
 * by the lowercase SHA-1 hex of its cloud path, so each path maps to one row. It can be built
 * empty, from a cloud path only, or from an existing local file whose size and times it copies.
 * Setting CloudPath derives the name and directory flag, and the time properties store values in
 * UTC but return local time.
 */
using System;
using System.Linq;
using System.Web.Security;
using ZalsaBex;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace ZalsaBex.AzureSystem
{
    public class FileInfo : TableServiceEntity
    {
        const string SELF = "SELF";

        public FileInfo()
        {
        }

        public FileInfo(string cloudPath)
        {
            this.PartitionKey = SELF;
            // HashPasswordForStoringInConfigFile returns uppercase hex, so lowercasing keeps each
            // path producing one fixed RowKey.
            this.RowKey = FormsAuthentication.HashPasswordForStoringInConfigFile(cloudPath, "sha1").ToLower();
            this.FilePath = "";
            this.CloudPath = cloudPath;

            this.FileSize = 0;
            this.creationTime_ = DateTime.MinValue;
            this.lastWriteTime_ = DateTime.MinValue;
            this.lastAccessTime_ = DateTime.MinValue;
        }

        public FileInfo(string filePath, string cloudPath)
        {
            // If the local file is missing, nothing is set: keys, CloudPath, CloudName, size and
            // times stay at their defaults.
            if (System.IO.File.Exists(filePath))
            {
                this.PartitionKey = SELF;
                this.RowKey = FormsAuthentication.HashPasswordForStoringInConfigFile(cloudPath, "sha1").ToLower();

                this.FilePath = filePath;
                this.CloudPath = cloudPath;

                System.IO.FileInfo info = new System.IO.FileInfo(filePath);
                this.FileSize = info.Length;
                // The local times are written to the fields directly, bypassing the setters, so
                // they keep Local kind and the getters return them unchanged.
                this.creationTime_ = info.CreationTime;
                this.lastWriteTime_ = info.LastWriteTime;
                this.lastAccessTime_ = info.LastAccessTime;
            }
        }
        #region プロパティ

        private string cloudPath_;  // ファイルパス（パスはWindowsのもの）

        private string name_;  // ファイル名

        private bool isDir_;  // ディレクトリならtrue

        private DateTime creationTime_;  // ファイルやディレクトリの作成日
        private DateTime lastWriteTime_;  // ファイルやディレクトリの最終書き込み決定
        private DateTime lastAccessTime_;  // ファイルの読み込み/実行決定

        internal bool isInternalFlag;

        private string filePath_;
        private long fileSize_;

        internal string FilePath
        {
            get { return filePath_; }
            set { filePath_ = value; }
        }

        public string CloudPath
        {
            get { return cloudPath_; }
            set 
            {
                cloudPath_ = value;
                string[] segments = cloudPath_.Split('/');

                // A null path throws at the Split above. A trailing slash marks a folder:
                // "docs/a.txt" gives name "a.txt" as a file, while "docs/sub/" splits into docs,
                // sub and an empty last part, so the name is "sub" and IsDirectory is true.
                // Because this overwrites CloudName and IsDirectory, set those after CloudPath to
                // keep other values.
                if (cloudPath_.Substring(cloudPath_.Length - 1) != "/")
                {
                    this.name_ = segments[segments.Count() - 1];
                    isDir_ = false;
                }
                else
                {
                    name_ = segments[segments.Count() - 2];
                    isDir_ = true;
                }
            }
        }

        public string CloudName
        {
            get { return name_; }
            set { name_ = value; }
        }

        public bool IsDirectory
        {
            get { return isDir_; }
            set { isDir_ = value; }
        }

        public long FileSize
        {
            get { return fileSize_; }
            set { fileSize_ = value; }
        }

        public DateTime CreationTime
        {
            // Local values are returned as stored; UTC or unspecified values are converted to
            // local time, the latter treated as UTC by ToLocalTime.
            get { return (creationTime_.Kind == DateTimeKind.Local)? creationTime_ : creationTime_.ToLocalTime(); }
            set 
            {
                // Local input is stored as UTC, e.g. 09:00 local at UTC+9 is kept as 00:00 UTC and
                // read back as 09:00; other kinds are stored unchanged.
                if (value.Kind == DateTimeKind.Local)
                {
                    this.creationTime_ = value.ToUniversalTime();
                }
                else
                {
                    this.creationTime_ = value;
                }
            }
        }

        /// <summary>
        /// Follows the same storage and conversion rules as CreationTime.
        /// </summary>
        public DateTime LastWriteTime
        {
            get { return (lastWriteTime_.Kind == DateTimeKind.Local)? lastWriteTime_ : lastWriteTime_.ToLocalTime(); }
            set 
            {
                if (value.Kind == DateTimeKind.Local)
                {
                    this.lastWriteTime_ = value.ToUniversalTime();
                }
                else
                {
                    this.lastWriteTime_ = value;
                }
            }
        }

        public DateTime LastAccessTime
        {
            get { return (lastAccessTime_.Kind == DateTimeKind.Local)? lastAccessTime_ : lastAccessTime_.ToLocalTime(); }
            set 
            {
                if (value.Kind == DateTimeKind.Local)
                {
                    this.lastAccessTime_ = value.ToUniversalTime();
                }
                else
                {
                    this.lastAccessTime_ = value;
                }
            }
        }
        #endregion
    }
}
