/*
 * Declares the result, item-type and blocker-state enums, the handler delegates, and the
 * IStorageProvider contract that SecStorageProvider implements. Most contract methods return void
 * and report through the handler they receive, possibly preceded by InProgress events, with a
 * completion status last. DeleteStorage instead returns its result directly.
 */
using System;
using System.IO;

namespace TorlaTor
{
    public enum EOperationResult
    { 
        Completed = 0,
        /// <summary>
        /// Used only for progress reports, whose progress value carries the percentage or step.
        /// </summary>
        InProgress = 1,
        Failed = 2,
        Canceled = 3,
        /// <summary>
        /// An alias with the same value as Completed, so a status of 0 compares equal to both.
        /// </summary>
        Success = Completed,
        /// <summary>
        /// Takes its value from the provider's bad-PIN constant, so casting that COM status yields
        /// this named member.
        /// </summary>
        ResultWrongPassword = BrowserModule.SecStorageProvider.KErrBadPin
    }

    public enum EStorageItemType
    {
        Root,
        Directory,
        File
    }

    public enum EPasswordBlockerState
    { 
        Unlocked = 0,
        Locked = 1,
        Terminated = 2
    }

    public delegate void OperationResultEventHandler(object sender, OperationResultEventArgs e);
    public delegate void ListDirEventArgsEventHandler(object sender, ListDirEventArgs e);
    public delegate void PwdBlockerStateEventHandler(object sender, PwdBlockerStateEventArgs e);
        
    public interface IStorageProvider 
    {
        string StorageName { get; }
        string StorageRoot { get; }

        #region login/logout methods
        void CreateStorage(OperationResultEventHandler handler, string indexfilePath, string dataDirPath, string password);
        EOperationResult DeleteStorage();
        void InitStorage(OperationResultEventHandler handler, string indexfilePath, string password);
        void Login(OperationResultEventHandler handler, string password);
        void Logout(OperationResultEventHandler handler);
        void ChangePassword(OperationResultEventHandler handler, string oldPassword, string newPassword);
        #endregion

        #region asynchronous exchange methods
        void ImportFile(OperationResultEventHandler handler, FileInfo file, string storageDirPath);
        void ExportFile(OperationResultEventHandler handler, string storagePath, string localDirPath);
        void CreateDirAsync(OperationResultEventHandler handler, string path);
        void CopyAsync(OperationResultEventHandler handler, string fromPath, string toPath);
        void MoveAsync(OperationResultEventHandler handler, string fromPath, string toPath);
        void RenameAsync(OperationResultEventHandler handler, string path, string name);
        void DeleteAsync(OperationResultEventHandler handler, string path);
        void ListDirAsync(ListDirEventArgsEventHandler handler, string path, bool includeSubdirs);
        /// <summary>
        /// Expects the transaction id carried by the operation's result events.
        /// </summary>
        void CancelOperation(Int32 transactionId);
        #endregion
        // error handling
        string GetErrorMessage(Int32 errorCode);
    }
}
