// Stand-in for the storage client library 1.x: the table service, kept on this machine's disk.
// A table is an XML file under the account's tables/, one element per entity holding its public
// read/write properties in declaration order; dates are kept as UTC. An entity is known by its
// PartitionKey and RowKey: inserting one that the table holds already fails, as does deleting one
// that it does not hold. A context also refuses to insert an entity whose keys it tracks already
// under another object, such as one that it inserted or read before.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Microsoft.WindowsAzure;

namespace Microsoft.WindowsAzure.StorageClient
{
    public class TableServiceEntity
    {
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
    }

    public class CloudTableClient
    {
        private readonly StorageCredentials credentials;

        internal CloudTableClient(StorageCredentials credentials)
        {
            this.credentials = credentials;
        }

        public RetryPolicy RetryPolicy { get; set; }

        public bool CreateTableIfNotExist(string tableName)
        {
            string file = TableFile(credentials, tableName);
            if (File.Exists(file))
                return false;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(new XElement("entities")).Save(file);
            return true;
        }

        public bool DeleteTableIfExist(string tableName)
        {
            string file = TableFile(credentials, tableName);
            if (!File.Exists(file))
                return false;
            File.Delete(file);
            return true;
        }

        public IEnumerable<string> ListTables()
        {
            string folder = Path.Combine(credentials.Folder, "tables");
            if (!Directory.Exists(folder))
                return new string[0];
            return Directory.GetFiles(folder, "*.xml")
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .OrderBy(n => n, StringComparer.Ordinal)
                .ToList();
        }

        public TableServiceContext GetDataServiceContext()
        {
            return new TableServiceContext("https://" + credentials.AccountName + ".table.core.windows.net", credentials);
        }

        internal static string TableFile(StorageCredentials credentials, string tableName)
        {
            if (!Regex.IsMatch(tableName, "^[A-Za-z][A-Za-z0-9]{2,62}$"))
                throw new StorageClientException(StorageErrorCode.BadRequest, "Not a table name: " + tableName);
            return Path.Combine(Path.Combine(credentials.Folder, "tables"), tableName + ".xml");
        }
    }

    public class TableServiceContext
    {
        private readonly StorageCredentials credentials;
        // The table of each entity that a query gave or AddObject was handed.
        private readonly Dictionary<object, string> tracked = new Dictionary<object, string>(new SameObject());
        private readonly List<KeyValuePair<bool, object>> pending = new List<KeyValuePair<bool, object>>();

        /// <summary>
        /// The base address is ignored in this stub; every table is read from and written to the
        /// account's folder on this machine, whereas the real context sends its requests to that
        /// address.
        /// </summary>
        public TableServiceContext(string baseAddress, StorageCredentials credentials)
        {
            this.credentials = credentials;
        }

        public IQueryable<T> CreateQuery<T>(string entitySetName)
        {
            return Read<T>(entitySetName).AsQueryable();
        }

        public void AddObject(string entitySetName, object entity)
        {
            // Handing over an object that the context tracks already just records it again here,
            // whereas the real DataServiceContext throws an InvalidOperationException.
            tracked[entity] = entitySetName;
            pending.Add(new KeyValuePair<bool, object>(true, entity));
        }

        public void DeleteObject(object entity)
        {
            if (!tracked.ContainsKey(entity))
                throw new InvalidOperationException("The context is not currently tracking the entity.");
            pending.Add(new KeyValuePair<bool, object>(false, entity));
        }

        /// <summary>
        /// Writes what was queued, in order; the first insert or delete that fails stops it with
        /// an error, and what was queued is dropped.
        /// </summary>
        public void SaveChanges()
        {
            // A failed insert or delete is thrown here as a StorageClientException or
            // InvalidOperationException, whereas the real context wraps a failed request in a
            // DataServiceRequestException.
            List<KeyValuePair<bool, object>> changes = new List<KeyValuePair<bool, object>>(pending);
            pending.Clear();
            foreach (KeyValuePair<bool, object> change in changes)
            {
                string file = ExistingTable(tracked[change.Value]);
                XDocument document = XDocument.Load(file);
                TableServiceEntity entity = (TableServiceEntity)change.Value;
                XElement stored = document.Root.Elements().FirstOrDefault(e =>
                    (string)e.Element("PartitionKey") == entity.PartitionKey && (string)e.Element("RowKey") == entity.RowKey);
                if (change.Key)
                {
                    if (stored != null)
                        throw new StorageClientException(StorageErrorCode.ResourceAlreadyExists, "The entity already exists.");
                    if (tracked.Keys.OfType<TableServiceEntity>().Any(other => other != entity && tracked[other] == tracked[entity]
                            && other.PartitionKey == entity.PartitionKey && other.RowKey == entity.RowKey))
                        throw new InvalidOperationException("The context is already tracking a different entity with the same key.");
                    document.Root.Add(Write(entity));
                }
                else
                {
                    if (stored == null)
                        throw new StorageClientException(StorageErrorCode.ResourceNotFound, "The entity does not exist.");
                    stored.Remove();
                    tracked.Remove(entity);
                }
                document.Save(file);
            }
        }

        private string ExistingTable(string tableName)
        {
            string file = CloudTableClient.TableFile(credentials, tableName);
            if (!File.Exists(file))
                throw new StorageClientException(StorageErrorCode.ResourceNotFound, "The table does not exist: " + tableName);
            return file;
        }

        private IEnumerable<T> Read<T>(string tableName)
        {
            XDocument document = XDocument.Load(ExistingTable(tableName));
            foreach (XElement element in document.Root.Elements())
            {
                // Each read makes a new object, even for keys that the context tracks already,
                // whereas the real context, by default, hands back the instance it tracks.
                T entity = (T)Activator.CreateInstance(typeof(T));
                foreach (PropertyInfo property in Properties(typeof(T)))
                {
                    XElement value = element.Element(property.Name);
                    if (value == null)
                        continue;
                    if (property.PropertyType == typeof(DateTime))
                        property.SetValue(entity, XmlConvert.ToDateTime(value.Value, XmlDateTimeSerializationMode.Utc), null);
                    else
                        property.SetValue(entity, Convert.ChangeType(value.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
                tracked[entity] = tableName;
                yield return entity;
            }
        }

        private static XElement Write(object entity)
        {
            XElement element = new XElement("entity");
            foreach (PropertyInfo property in Properties(entity.GetType()))
            {
                object value = property.GetValue(entity, null);
                if (value is DateTime)
                {
                    DateTime time = (DateTime)value;
                    time = time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
                    element.Add(new XElement(property.Name, XmlConvert.ToString(time, XmlDateTimeSerializationMode.Utc)));
                }
                else if (value != null)
                {
                    element.Add(new XElement(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture)));
                }
            }
            return element;
        }

        /// <summary>Public read/write properties, each type's in the order it declares them.</summary>
        private static IEnumerable<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                            && p.GetGetMethod() != null && p.GetSetMethod() != null)
                .OrderBy(p => p.MetadataToken);
        }

        private sealed class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
