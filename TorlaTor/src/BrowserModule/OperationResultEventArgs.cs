using System;
using TorlaTor.BrowserModule;

namespace TorlaTor
{
    /// <summary>
    /// Result of one storage operation, or its progress while Result is InProgress.
    /// </summary>
    public class OperationResultEventArgs : EventArgs
    {
        public OperationResultEventArgs(string path, EOperationResult result, int progress, int transactionId)
        {
            Path = path;
            Result = result;
            Progress = progress;
            TransactionId = transactionId;
        }

        public string Path { get; private set; }

        public EOperationResult Result { get; private set; }

        /// <summary>
        /// Percent of the item done; -1 when the provider does not tell.
        /// </summary>
        public int Progress { get; set; }

        public int TransactionId { get; private set; }
    }

    /// <summary>
    /// Items of the listed folder; Path is the folder as the caller passed it.
    /// </summary>
    public class ListDirEventArgs : EventArgs
    {
        public ListDirEventArgs(string path, CStorageItem[] items, EOperationResult result)
        {
            Path = path;
            Items = items;
            Result = result;
        }

        public string Path { get; private set; }

        public CStorageItem[] Items { get; private set; }

        public EOperationResult Result { get; private set; }
    }
}
