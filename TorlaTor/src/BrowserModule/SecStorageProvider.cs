/*
 * Wraps a SecStorage COM object behind IStorageProvider, turning each storage request into a COM
 * call and each COM event back into a .NET handler call. Most operations register their handler in
 * the static TransactionList and pass the returned id to COM. The matching On… callback then
 * removes that entry and invokes the handler with the COM status cast to EOperationResult. Login,
 * Logout and ChangePassword instead keep one handler each in a field, so only the most recent
 * caller hears the result. Storage-side paths are converted to forward slashes before reaching
 * COM, while local paths are passed as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using SecStorageComLib;
using log4net;

namespace TorlaTor.BrowserModule
{
    /// <summary>
    /// Secure storage provider class using SecStoragerCom interface
    /// </summary>
    public class SecStorageProvider : IStorageProvider
    {
        #region constants
        // From secstore_errors.h
        public const Int32 KErrSecStoreBadDataIntegrity = -5060; // Data integrity check failed, file open or Device lock
        /// <summary>
        /// A Login callback with this status casts to EOperationResult.ResultWrongPassword, because
        /// that enum member takes its value from this constant.
        /// </summary>
        public const Int32 KErrBadPin = -5232;
        public const Int32 KErrLogin = -5239;
        // Calvitia error codes
        public const Int32 KErrFileNotExist = -9000;
        /// <summary>
        /// These Calvitia codes share the negative space with the secstore codes, so every case in
        /// GetErrorMessage must stay distinct or the switch will not compile.
        /// </summary>
        public const Int32 KerrInvalidPath = -10012;
        /// <summary>
        /// These are consecutive codes from -10012 to -10017, and each is matched by its own case
        /// in GetErrorMessage.
        /// </summary>
        public const Int32 KerrFileOrDirectoryAlreadyExist = -10013;
        public const Int32 KerrUnableToSaveFile = -10014;
        public const Int32 KerrFileLock = -10015;
        public const Int32 KerrDirectoryIsNotEmpty = -10016;
        public const Int32 KerrRootDirectory = -10017;
        #endregion

        #region public interface
        #region Public properties

        /// <summary>
        /// Name of storage
        /// </summary>
        public string StorageName { get { return "IxroTo"; } }

        /// <summary>
        /// Root directory for storing user files
        /// </summary>
        public string StorageRoot { get { return @"\storage"; } }

        /// <summary>
        /// Data directory /Tellabex/IxroTo in the application data folder, created if missing
        /// </summary>
        public static string StorageDataDirectory
        {
            // Each read touches the file system: the path is rebuilt from the current user's
            // application-data folder, and the folder is created when missing, so callers can
            // write into the result without checking.
            get
            {
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tellabex", "IxroTo");
                // if destination directory doesn't exist we will create it.
                if (!System.IO.Directory.Exists(path))
                {
                    // CreateDirectory also creates the missing "Tellabex" parent in one call.
                    System.IO.Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// Reading this also goes through StorageDataDirectory, so the containing folder exists by
        /// the time the index path is returned.
        /// </summary>
        public static string StorageIndexFilePath
        {
            get
            {
                return System.IO.Path.Combine(StorageDataDirectory, "storage.dat");
            }
        }
        #endregion
        /// <summary>
        /// Storage paths use forward slashes, so "\docs\a.txt" becomes "/docs/a.txt"; a null path
        /// throws NullReferenceException from Replace.
        /// </summary>
        public static string NormalizePathSeparator(string path)
        {
            return path.Replace('\\', '/');
        }
        /// <summary>
        /// The handler is registered with an empty path, so its result arguments carry "" as the
        /// path; completion arrives through OnGeneratedAndInit. The password is converted to bytes
        /// by UserProfile before crossing into COM.
        /// </summary>
        public void CreateStorage(OperationResultEventHandler handler, string indexfilePath, string dataDirPath, string password)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            Byte[] pwBytes = UserProfile.GetCombinedPasswordArray(password);
            _interface.GenerateAndInit(indexfilePath, dataDirPath, pwBytes, transactionId);
        }

        /// Will be used only on cancel of new operation
        public EOperationResult DeleteStorage()
        {
            // Any exception from deleting or logging out is swallowed and reported as Failed.
            // Reading StorageDataDirectory inside the Exists check recreates the folder if it was
            // missing, so the check passes and Delete then removes the folder.
            try
            {
                // delete directory
                if (System.IO.Directory.Exists(StorageDataDirectory))
                    System.IO.Directory.Delete(StorageDataDirectory, true);
                // logout also, without reporting to an earlier Logout's handler
                _logoutEventHandler = null;
                // No logout result reaches any caller here, because the handler field was just
                // cleared. The value returned is synchronous and reflects only whether these calls
                // threw.
                _interface.Logout();
                return EOperationResult.Completed;
            }
            catch
            {
                return EOperationResult.Failed;
            }
        }

        /// <summary>
        /// The data directory comes from StorageDataDirectory with a trailing backslash appended,
        /// not from a parameter; completion arrives through OnInit.
        /// </summary>
        public void InitStorage(OperationResultEventHandler handler, string indexfilePath, string password)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            Byte[] pwBytes = UserProfile.GetCombinedPasswordArray(password);
            _interface.Init(indexfilePath, pwBytes, transactionId, StorageDataDirectory + @"\");

        }
        /// <summary>
        /// Login does not use TransactionList: the handler is kept in a field, and OnLogin reports
        /// with path "", progress -1 and transaction id 0. A second Login before the first callback
        /// replaces the stored handler.
        /// </summary>
        public void Login(OperationResultEventHandler handler, string password)
        {
            _loginEventHandler = handler;
            Byte[] pwBytes = UserProfile.GetCombinedPasswordArray(password);
            _interface.Login(pwBytes);

        }
        /// <summary>
        /// As with Login, the handler stays in _logoutEventHandler until it is replaced or cleared
        /// by DeleteStorage, and OnLogOut invokes it.
        /// </summary>
        public void Logout(OperationResultEventHandler handler)
        {
            _logoutEventHandler = handler;
            // Logout is mandatory operation we will not pass any handler
            _interface.Logout();
        }
        /// <summary>
        /// The result arrives through OnChangePin via _changePasswordEventHandler. Both passwords
        /// go through the same byte conversion used by Login and InitStorage.
        /// </summary>
        public void ChangePassword(OperationResultEventHandler handler, string oldPassword, string newPassword)
        {
            _changePasswordEventHandler = handler;
            Byte[] oldPwBytes = UserProfile.GetCombinedPasswordArray(oldPassword);
            Byte[] newPwBytes = UserProfile.GetCombinedPasswordArray(newPassword);
            _interface.ChangePinByPin(oldPwBytes, newPwBytes, 1);

        }
        public void ImportFile(OperationResultEventHandler handler, System.IO.FileInfo file, string storageDirPath)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            storageDirPath = NormalizePathSeparator(storageDirPath);

            // The local file keeps its native path, and its UTC creation and last-write times
            // travel with it. The transaction path is empty, so progress and completion events
            // carry "" rather than the file name.
            _interface.Import(file.FullName, storageDirPath, file.CreationTimeUtc, file.LastWriteTimeUtc, transactionId);

        }
        public void ExportFile(OperationResultEventHandler handler, string storagePath, string localDirPath)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            storagePath = NormalizePathSeparator(storagePath);

            // COM receives the local directory with a trailing separator, so "C:\out" becomes
            // "C:\out\"; a path already ending in one gets a second. OnExport reports completion
            // with progress 100.
            localDirPath += System.IO.Path.DirectorySeparatorChar;
            _interface.Export(storagePath, localDirPath, transactionId);
        }
        public void CreateDirAsync(OperationResultEventHandler handler, string path)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            path = NormalizePathSeparator(path);

            _interface.CreateDirectoryInStorage(path, transactionId);
        }
        /// <summary>
        /// Both arguments are storage paths and are normalized; the result arrives through
        /// OnCopyInStorage with an empty transaction path.
        /// </summary>
        public void CopyAsync(OperationResultEventHandler handler, string fromPath, string toPath)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            fromPath = NormalizePathSeparator(fromPath);
            toPath = NormalizePathSeparator(toPath);

            _interface.CopyInStorage(fromPath, toPath, transactionId);
        }
        /// <summary>
        /// Works like CopyAsync, with completion through OnMoveInStorage.
        /// </summary>
        public void MoveAsync(OperationResultEventHandler handler, string fromPath, string toPath)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, "");
            fromPath = NormalizePathSeparator(fromPath);
            toPath = NormalizePathSeparator(toPath);

            _interface.MoveInStorage(fromPath, toPath, transactionId);
        }
        public void RenameAsync(OperationResultEventHandler handler, string path, string name)
        {
            // The transaction records the path before normalization, so the handler sees the
            // caller's original form. The new name is passed to COM unchanged.
            Int32 transactionId = TransactionList.AddTransaction(handler, path);
            path = NormalizePathSeparator(path);

            _interface.Rename(path, name, transactionId);

        }
        public void DeleteAsync(OperationResultEventHandler handler, string path)
        {
            // As in RenameAsync, the reported path is the one the caller gave, not the normalized
            // one.
            Int32 transactionId = TransactionList.AddTransaction(handler, path);
            path = NormalizePathSeparator(path);

            _interface.DeleteInStorage(path, transactionId);
        }
        public void ListDirAsync(ListDirEventArgsEventHandler handler, string path, bool includeSubdirs)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, path);
            path = NormalizePathSeparator(path);

            // The bool becomes an integer flag, 1 when subdirectories are wanted and 0 otherwise.
            // Results arrive through OnGetItems, which uses the list-directory handler stored in
            // the transaction.
            _interface.GetItemsForDirectory(path, transactionId, includeSubdirs ? 1 : 0);
        }
        /// <summary>
        /// Takes an id returned by TransactionList.AddTransaction. Whichever of OnCancelOperation
        /// or the operation's own completion callback arrives first removes the entry and notifies
        /// the handler; a later one finds no entry and does nothing.
        /// </summary>
        public void CancelOperation(Int32 transactionId)
        {
            _interface.CancelOperation(transactionId);
        }
        public void SecureDeleteFileAsync(OperationResultEventHandler handler, string path)
        {
            Int32 transactionId = TransactionList.AddTransaction(handler, path);

            // The path goes to COM as given, and completion arrives through OnSecureDeleteFile.
            _interface.SecureDeleteFile(path, transactionId);
        }


        public Array GeneratePartialPassword()
        {
            Array pwArray;
            // COM fills pwArray through the out parameter, and the array is returned as received.
            _interface.GeneratePartialPassword(out pwArray);
            return pwArray;
        }
        #endregion

        /// <summary>
        /// Holds one pending request. Exactly one of handler and listDirHandler is set, depending
        /// on which constructor ran, plus the path to report back. Each callback checks the field
        /// it needs, so a mismatched callback invokes nothing.
        /// </summary>
        public class Transaction
        {
            public OperationResultEventHandler handler { get; private set; }
            public ListDirEventArgsEventHandler listDirHandler { get; private set; }
            public string path { get; private set; }
            public Transaction(OperationResultEventHandler handler, string path)
            {
                this.handler = handler;
                this.listDirHandler = null;
                this.path = path;
            }
            public Transaction(ListDirEventArgsEventHandler handler, string path)
            {
                this.handler = null;
                this.listDirHandler = handler;
                this.path = path;
            }
        }

        /// <summary>
        /// Static and shared by every provider instance. Ids start at 0, and AddTransaction returns
        /// the value before incrementing, so the first two calls return 0 and 1. Ids stay distinct
        /// as the counter rises, which keeps Dictionary.Add from throwing on a duplicate key.
        /// </summary>
        public static class TransactionList
        {
            static int transactionId = 0;
            static Dictionary<int, Transaction> transactionList = new Dictionary<int, Transaction>();
            public static int AddTransaction(OperationResultEventHandler handler, string path)
            {
                transactionList.Add(transactionId, new Transaction(handler, path));
                return transactionId++;
            }
            public static int AddTransaction(ListDirEventArgsEventHandler handler, string path)
            {
                transactionList.Add(transactionId, new Transaction(handler, path));
                return transactionId++;
            }
            /// <summary>
            /// Leaves the entry in place, which lets OnProgressChanged report repeatedly before a
            /// completion callback removes it; an unknown id gives null.
            /// </summary>
            public static Transaction GetTransaction(int transId)
            {
                Transaction t = null;
                if (transactionList.ContainsKey(transId))
                {
                    t = transactionList[transId];
                }
                return t;
            }
            /// <summary>
            /// Returns null for an id that is unknown or already removed, so each transaction's
            /// handler receives at most one completion.
            /// </summary>
            public static Transaction RemoveTransaction(int transId)
            {
                Transaction t = null;
                if (transactionList.ContainsKey(transId))
                {
                    t = transactionList[transId];
                    transactionList.Remove(transId);
                }
                return t;
            }
        }
        #region callbacks
        /// <summary>
        /// The completion callbacks share one pattern: remove the transaction, then invoke its
        /// handler if present, with the COM status cast to EOperationResult. Status 0 becomes
        /// Completed, 2 becomes Failed and -5232 becomes ResultWrongPassword. Other negative codes
        /// keep their number as unnamed enum values, which GetErrorMessage can translate.
        /// </summary>
        private void OnGeneratedAndInit(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, 0, transactionId));
            }
        }
        private void OnInit(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, 0, transactionId));
            }
        }
        /// <summary>
        /// Reports with path "", progress -1 and transaction id 0, since login has no transaction
        /// entry.
        /// </summary>
        private void OnLogin(Int32 status)
        {
            if (_loginEventHandler != null)
            {
                _loginEventHandler(this, new OperationResultEventArgs("", (EOperationResult)status, -1, 0));
            }
        }
        private void OnLogOut(Int32 status)
        {
            if (_logoutEventHandler != null)
            {
                _logoutEventHandler(this, new OperationResultEventArgs("", (EOperationResult)status, -1, 0));
            }
        }
        private void OnChangePin(Int32 status)
        {
            if (_changePasswordEventHandler != null)
            {
                _changePasswordEventHandler(this, new OperationResultEventArgs("", (EOperationResult)status, -1, 0));
            }
        }
        private void OnCopyInStorage(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        private void OnMoveInStorage(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        private void OnCreateDirectoryInStorage(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        private void OnRename(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        private void OnDeleteInStorage(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        /// <summary>
        /// Export completion carries progress 100, unlike the -1 used by most other completions.
        /// </summary>
        private void OnExport(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, 100, transactionId));
            }
        }
        private void OnImport(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }

        /// <summary>
        /// Each element of the COM array is cast to SecStorageItem and wrapped in a CStorageItem
        /// that keeps a reference to this provider. The list is built only when a list handler is
        /// waiting; an element of another type would throw InvalidCastException in the foreach.
        /// </summary>
        private void OnGetItems(Array list, Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.listDirHandler != null)
            {
                var items = new List<CStorageItem>();
                foreach (SecStorageItem item in list)
                {
                    items.Add(new CStorageItem(this, item));
                }
                transaction.listDirHandler(this, new ListDirEventArgs(transaction.path, items.ToArray(), (EOperationResult)status));
            }
        }
        private void OnSecureDeleteFile(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        /// <summary>
        /// Uses GetTransaction rather than RemoveTransaction so the entry survives for later
        /// progress and completion. Progress goes only to the operation handler, so list-directory
        /// requests get no progress reports.
        /// </summary>
        private void OnProgressChanged(Int32 progress, Int32 transactionId)
        {
            var transaction = TransactionList.GetTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                transaction.handler(this, new OperationResultEventArgs(transaction.path, EOperationResult.InProgress, progress, transactionId));
            }
        }
        private void OnCancelOperation(Int32 status, Int32 transactionId)
        {
            var transaction = TransactionList.RemoveTransaction(transactionId);
            if (transaction != null && transaction.handler != null)
            {
                // SecStorage is using 0 to signal complete cancel - diferentiate from complete
                status = status == 0 ? (int)EOperationResult.Canceled : status;
                transaction.handler(this, new OperationResultEventArgs(transaction.path, (EOperationResult)status, -1, transactionId));
            }
        }
        #endregion

        #region private members
        /// <summary>
        /// Each provider owns one COM instance whose events are wired in the constructor, while
        /// transaction ids come from the static TransactionList.
        /// </summary>
        private SecStorageComLib.SecStorage _interface;

        /// <summary>
        /// Each callback method in this class is attached to its COM event here, before the
        /// instance can issue any request.
        /// </summary>
        public SecStorageProvider()
        {
            _interface = new SecStorage();
            _interface.OnInit += OnInit;
            _interface.OnGeneratedAndInit += OnGeneratedAndInit;
            _interface.OnLogin += OnLogin;
            _interface.OnLogOut += OnLogOut;
            _interface.OnImport += OnImport;
            _interface.OnExport += OnExport;
            _interface.OnDeleteInStorage += OnDeleteInStorage;
            _interface.OnCreateDirectoryInStorage += OnCreateDirectoryInStorage;
            _interface.OnMoveInStorage += OnMoveInStorage;
            _interface.OnCopyInStorage += OnCopyInStorage;
            _interface.OnRename += OnRename;
            _interface.OnSecureDeleteFile += OnSecureDeleteFile;
            _interface.OnChangePin += OnChangePin;
            _interface.OnGetItems += OnGetItems;
            _interface.OnCancelOperation += OnCancelOperation;
            _interface.OnProgressChanged += OnProgressChanged;
        }

        // login and passwd event handlers
        private OperationResultEventHandler _loginEventHandler;
        /// <summary>
        /// Each field holds the latest caller's handler; while a field is null, the matching COM
        /// event is ignored.
        /// </summary>
        private OperationResultEventHandler _logoutEventHandler;
        private OperationResultEventHandler _changePasswordEventHandler;

        #endregion

        /// <summary>
        /// Maps known storage codes to messages. Unknown codes, including non-negative
        /// EOperationResult values, fall back to "Error: " followed by the number, so 2 gives
        /// "Error: 2".
        /// </summary>
        public string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case KErrFileNotExist:
                    return "File not exist.";
                case KerrInvalidPath:
                    return "Selected path doesn't exist.";
                case KerrFileOrDirectoryAlreadyExist:
                    return "File or directory already exist.";
                case KerrUnableToSaveFile:
                    return "Unable to save file.";
                case KerrFileLock:
                    return "Directory or file is locked.";
                case KerrDirectoryIsNotEmpty:
                    return "Directory is not empty";
                case KerrRootDirectory:
                    return "Selected path is root of storage.";
                case KErrSecStoreBadDataIntegrity:
                    return "Bad file integrity.";
                case KErrBadPin:
                    return "Wrong password.";
                case KErrLogin:
                    return "Storage is locked.";
                default:
                    // Nezname chyby - toto by nemalo nastat.
                    return string.Format("Error: {0}", errorCode);
            } 
        }
    }
}
