// Stand-in for the storage client library 1.x: the errors that the storage service answers with,
// and the retry policy setting (nothing here fails for a moment and needs a retry).
using System;

namespace Microsoft.WindowsAzure.StorageClient
{
    public enum StorageErrorCode
    {
        ResourceNotFound,
        ResourceAlreadyExists,
        BadRequest
    }

    public class StorageClientException : Exception
    {
        internal StorageClientException(StorageErrorCode errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public StorageErrorCode ErrorCode { get; private set; }
    }

    /// <summary>Kept by the clients; nothing on this machine's disk fails for a moment, so nothing retries.</summary>
    public sealed class RetryPolicy
    {
        internal RetryPolicy()
        {
        }
    }

    public static class RetryPolicies
    {
        public static RetryPolicy Retry(int retryCount, TimeSpan intervalBetweenRetries)
        {
            return new RetryPolicy();
        }
    }
}
