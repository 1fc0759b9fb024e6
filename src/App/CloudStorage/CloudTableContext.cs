/*
 * Wraps a table service context created from a storage base address and credentials, and exposes
 * FileInfo entities as a LINQ query source that callers filter and execute.
 */
using System.Data.Services.Client;
using System.Linq;
using System.Web.Security;
using System.Windows.Forms;
using ZalsaBex.AzureSystem;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
namespace App.CloudStorage
{
    class CloudTableContext : TableServiceContext
    {
        public CloudTableContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials)
        {
        }

        public IQueryable<FileInfo> FileInfos
        {
            get
            {
                return this.CreateQuery<FileInfo>("");
            }
        }
    }
}
