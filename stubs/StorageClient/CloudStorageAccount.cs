// Stand-in for the storage client library 1.x (namespace Microsoft.WindowsAzure). The storage
// service can't be reached here, so an account is a folder on this machine: one folder per account
// name under the folder that the environment variable STORAGE_STANDIN_DIR names (by default
// "StorageStandIn" in the user's local application data), holding blobs/ and tables/.
using System;
using System.IO;
using Microsoft.WindowsAzure.StorageClient;

namespace Microsoft.WindowsAzure
{
    public class CloudStorageAccount
    {
        private readonly string protocol;
        private readonly StorageCredentials credentials;

        private CloudStorageAccount(string protocol, StorageCredentials credentials)
        {
            this.protocol = protocol;
            this.credentials = credentials;
        }

        /// <summary>
        /// Reads "DefaultEndpointsProtocol=...;AccountName=...;AccountKey=...". A missing or
        /// malformed account name, or a key that is not base64, is a FormatException.
        /// </summary>
        public static CloudStorageAccount Parse(string connectionString)
        {
            string protocol = "https", name = null, key = null;
            foreach (string setting in connectionString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = setting.IndexOf('=');
                if (equals < 0)
                    throw new FormatException("Settings must be of the form \"name=value\".");
                string value = setting.Substring(equals + 1).Trim();
                switch (setting.Substring(0, equals).Trim())
                {
                    case "DefaultEndpointsProtocol": protocol = value; break;
                    case "AccountName": name = value; break;
                    case "AccountKey": key = value; break;
                    default: throw new FormatException("Unknown setting: " + setting);
                }
            }
            if (protocol != "http" && protocol != "https")
                throw new FormatException("DefaultEndpointsProtocol must be http or https.");
            if (string.IsNullOrEmpty(name) || !StorageCredentials.IsAccountName(name))
                throw new FormatException("AccountName is missing or is not an account name.");
            if (string.IsNullOrEmpty(key))
                throw new FormatException("AccountKey is missing.");
            Convert.FromBase64String(key);
            return new CloudStorageAccount(protocol, new StorageCredentials(name));
        }

        public CloudBlobClient CreateCloudBlobClient()
        {
            return new CloudBlobClient(protocol + "://" + credentials.AccountName + ".blob.core.windows.net", credentials);
        }

        public CloudTableClient CreateCloudTableClient()
        {
            return new CloudTableClient(credentials);
        }
    }

    public class StorageCredentials
    {
        internal StorageCredentials(string accountName)
        {
            AccountName = accountName;
        }

        internal string AccountName { get; private set; }

        /// <summary>The folder that holds this account's data.</summary>
        internal string Folder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("STORAGE_STANDIN_DIR");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StorageStandIn");
                return Path.Combine(root, AccountName);
            }
        }

        internal static bool IsAccountName(string name)
        {
            foreach (char c in name)
                if (!(c >= 'a' && c <= 'z') && !(c >= '0' && c <= '9'))
                    return false;
            return name.Length >= 3 && name.Length <= 24;
        }
    }
}
