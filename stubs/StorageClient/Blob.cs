// Stand-in for the storage client library 1.x: the blob service, kept on this machine's disk.
// A container is a folder under the account's blobs/. Blob names are flat strings in which "/"
// only makes virtual folders, and a name may end in "/" while others start with it ("docs/" and
// "docs/a.txt"); so every part of a name before a "/" is stored as a folder with "d" put before its
// name, and the last part as a file with "f" put before it ("docs/" is ddocs/f, "docs/a.txt" is
// ddocs/fa.txt). Blob URIs are {protocol}://{account}.blob.core.windows.net/{container}/{name}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.WindowsAzure;

namespace Microsoft.WindowsAzure.StorageClient
{
    public interface IListBlobItem
    {
        Uri Uri { get; }
    }

    public enum ContainerListingDetails
    {
        None,
        Metadata
    }

    public enum BlobContainerPublicAccessType
    {
        Off,
        Container,
        Blob
    }

    public class BlobContainerPermissions
    {
        public BlobContainerPublicAccessType PublicAccess { get; set; }
    }

    public class CloudBlobClient
    {
        private readonly string baseUri;
        private readonly StorageCredentials credentials;

        internal CloudBlobClient(string baseUri, StorageCredentials credentials)
        {
            this.baseUri = baseUri;
            this.credentials = credentials;
        }

        /// <summary>
        /// This stub stores the RetryPolicy but no operation reads it, whereas the library retries
        /// failed requests according to it.
        /// </summary>
        public RetryPolicy RetryPolicy { get; set; }

        internal string BaseUri
        {
            get { return baseUri; }
        }

        internal string Folder
        {
            get { return Path.Combine(credentials.Folder, "blobs"); }
        }

        public CloudBlobContainer GetContainerReference(string containerAddress)
        {
            return new CloudBlobContainer(this, containerAddress);
        }

        /// <summary>
        /// detailsIncluded is ignored in this stub, while the library fetches each container's
        /// metadata when Metadata is requested.
        /// </summary>
        public IEnumerable<CloudBlobContainer> ListContainers(string prefix, ContainerListingDetails detailsIncluded)
        {
            if (!Directory.Exists(Folder))
                return new CloudBlobContainer[0];
            return Directory.GetDirectories(Folder)
                .Select(d => Path.GetFileName(d))
                .Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
                .OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => new CloudBlobContainer(this, n))
                .ToList();
        }
    }

    public class CloudBlobContainer
    {
        private static readonly Regex ContainerName = new Regex("^[a-z0-9](?:[a-z0-9]|-(?=[a-z0-9])){2,62}$");

        private readonly CloudBlobClient client;

        internal CloudBlobContainer(CloudBlobClient client, string name)
        {
            this.client = client;
            Name = name;
        }

        public string Name { get; private set; }

        private string Folder
        {
            get
            {
                if (!ContainerName.IsMatch(Name))
                    throw new StorageClientException(StorageErrorCode.BadRequest, "Not a container name: " + Name);
                return Path.Combine(client.Folder, Name);
            }
        }

        internal void CheckExists()
        {
            if (!Directory.Exists(Folder))
                throw new StorageClientException(StorageErrorCode.ResourceNotFound, "The container does not exist: " + Name);
        }

        public bool CreateIfNotExist()
        {
            if (Directory.Exists(Folder))
                return false;
            Directory.CreateDirectory(Folder);
            return true;
        }

        public void Delete()
        {
            CheckExists();
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// The permissions argument is dropped here, whereas the library sets the container's
        /// public access level from it.
        /// </summary>
        public void SetPermissions(BlobContainerPermissions permissions)
        {
            // Nothing here is reached other than through the account, so only the container's
            // existence is checked.
            CheckExists();
        }

        public IEnumerable<IListBlobItem> ListBlobs()
        {
            return List("");
        }

        public CloudBlockBlob GetBlockBlobReference(string blobAddress)
        {
            return new CloudBlockBlob(this, blobAddress);
        }

        public CloudBlobDirectory GetDirectoryReference(string relativeAddress)
        {
            return new CloudBlobDirectory(this, relativeAddress);
        }

        internal Uri UriOf(string name)
        {
            return new Uri(client.BaseUri + "/" + Name + "/" + string.Join("/", name.Split('/').Select(Uri.EscapeDataString)));
        }

        internal string PathOf(string name)
        {
            if (name.Length == 0 || name.Length > 1024)
                throw new StorageClientException(StorageErrorCode.BadRequest, "Not a blob name: " + name);
            string[] parts = name.Split('/');
            StringBuilder path = new StringBuilder(Folder);
            for (int i = 0; i < parts.Length; i++)
                path.Append(Path.DirectorySeparatorChar).Append(i < parts.Length - 1 ? 'd' : 'f').Append(parts[i]);
            return path.ToString();
        }

        /// <summary>
        /// One level below the prefix: a directory for each distinct next part that ends in "/",
        /// a blob for each name with no further "/", in name order.
        /// </summary>
        internal List<IListBlobItem> List(string prefix)
        {
            CheckExists();
            string folder = Folder;
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string[] parts = file.Substring(folder.Length + 1).Split(Path.DirectorySeparatorChar);
                names.Add(string.Join("/", parts.Select(p => p.Substring(1))));
            }
            names.Sort(StringComparer.Ordinal);

            List<IListBlobItem> items = new List<IListBlobItem>();
            string lastDirectory = null;
            foreach (string name in names.Where(n => n.StartsWith(prefix, StringComparison.Ordinal)))
            {
                int slash = name.IndexOf('/', prefix.Length);
                if (slash < 0)
                {
                    items.Add(new CloudBlockBlob(this, name));
                }
                else if (name.Substring(0, slash + 1) != lastDirectory)
                {
                    lastDirectory = name.Substring(0, slash + 1);
                    items.Add(new CloudBlobDirectory(this, lastDirectory));
                }
            }
            return items;
        }
    }

    public class CloudBlobDirectory : IListBlobItem
    {
        private readonly CloudBlobContainer container;
        private readonly string prefix;

        internal CloudBlobDirectory(CloudBlobContainer container, string prefix)
        {
            this.container = container;
            this.prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
        }

        public Uri Uri
        {
            get { return container.UriOf(prefix); }
        }

        public IEnumerable<IListBlobItem> ListBlobs()
        {
            return container.List(prefix);
        }

        public CloudBlockBlob GetBlockBlobReference(string itemName)
        {
            return new CloudBlockBlob(container, prefix + itemName);
        }

        public CloudBlobDirectory GetSubdirectory(string itemName)
        {
            return new CloudBlobDirectory(container, prefix + itemName);
        }
    }

    public class CloudBlockBlob : IListBlobItem
    {
        private readonly CloudBlobContainer container;
        private readonly string name;

        internal CloudBlockBlob(CloudBlobContainer container, string name)
        {
            this.container = container;
            this.name = name;
        }

        public Uri Uri
        {
            get { return container.UriOf(name); }
        }

        /// <summary>
        /// This stub only checks that the blob exists. The library also fills the blob's properties
        /// and metadata from the service, which this stub does not keep.
        /// </summary>
        public void FetchAttributes()
        {
            container.CheckExists();
            if (!File.Exists(container.PathOf(name)))
                throw new StorageClientException(StorageErrorCode.ResourceNotFound, "The blob does not exist: " + name);
        }

        public bool DeleteIfExists()
        {
            container.CheckExists();
            string path = container.PathOf(name);
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

        public void UploadFile(string fileName)
        {
            File.Copy(fileName, PathToWrite(), true);
        }

        public void UploadText(string content)
        {
            File.WriteAllText(PathToWrite(), content, new UTF8Encoding(false));
        }

        public void DownloadToFile(string fileName)
        {
            FetchAttributes();
            File.Copy(container.PathOf(name), fileName, true);
        }

        private string PathToWrite()
        {
            container.CheckExists();
            string path = container.PathOf(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}
