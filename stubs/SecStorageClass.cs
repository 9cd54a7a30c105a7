// STAND-IN for the native secure-storage COM server (the coclass behind SecStorage), which
// can't be had here and needs COM. It is not the real server and encrypts nothing: the index
// file holds a salted hash of the password and the storage's files stay plain files under the
// data folder. It does the work for real so that the program runs: see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Threading;

namespace SecStorageComLib
{
    /// <summary>
    /// Server stand-in. Each call returns at once; its events follow through the
    /// SynchronizationContext current at the call (as COM delivers an apartment's events through
    /// its message loop), or before the call returns when there is none.
    /// </summary>
    public class SecStorageClass : SecStorage, IConnectionPointContainer, IConnectionPoint
    {
        private const int KErrBadPin = -5232;
        private const int KErrLogin = -5239;
        private const int KErrFileNotExist = -9000;
        private const int KerrInvalidPath = -10012;
        private const int KerrFileOrDirectoryAlreadyExist = -10013;
        private const int KerrFileLock = -10015;
        private const int KerrDirectoryIsNotEmpty = -10016;
        private const int KerrRootDirectory = -10017;
        private const string RootName = "storage";

        private readonly _ISecStorageEvents_EventProvider _events;
        private readonly Dictionary<int, _ISecStorageEvents> _sinks = new Dictionary<int, _ISecStorageEvents>();
        private readonly HashSet<int> _pending = new HashSet<int>();
        private int _nextCookie = 1;

        private string _indexFile;
        private string _dataDir;
        private byte[] _salt;
        private byte[] _hash;
        private bool _loggedIn;

        public SecStorageClass()
        {
            // The runtime creates the event provider with the COM object as its container.
            _events = new _ISecStorageEvents_EventProvider(this);
        }

        #region ISecStorage
        public void GenerateAndInit(string indexFile, string dataDir, byte[] password, int transactionId)
        {
            Run(transactionId, () =>
            {
                int status = Guard(() =>
                {
                    string dir = TrimDir(dataDir);
                    Directory.CreateDirectory(Path.Combine(dir, RootName));
                    _indexFile = indexFile;
                    _dataDir = dir;
                    _loggedIn = false;
                    WriteIndex(password);
                    return 0;
                });
                Raise(s => s.OnGeneratedAndInit(status, transactionId));
            });
        }

        public void Init(string indexFile, byte[] password, int transactionId, string dataDir)
        {
            Run(transactionId, () =>
            {
                int status = Guard(() =>
                {
                    if (!File.Exists(indexFile)) return KErrFileNotExist;
                    byte[] index = File.ReadAllBytes(indexFile);
                    byte[] salt = index.Take(16).ToArray();
                    byte[] hash = index.Skip(16).ToArray();
                    if (!Hash(salt, password).SequenceEqual(hash)) return KErrBadPin;
                    _indexFile = indexFile;
                    _dataDir = TrimDir(dataDir);
                    _salt = salt;
                    _hash = hash;
                    _loggedIn = false;
                    return 0;
                });
                Raise(s => s.OnInit(status, transactionId));
            });
        }

        public void Login(byte[] password)
        {
            Run(null, () =>
            {
                int status = _hash == null ? KErrLogin : CheckPassword(password);
                _loggedIn = status == 0;
                Raise(s => s.OnLogin(status));
            });
        }

        public void Logout()
        {
            Run(null, () =>
            {
                _loggedIn = false;
                Raise(s => s.OnLogOut(0));
            });
        }

        public void ChangePinByPin(byte[] oldPin, byte[] newPin, int pinType)
        {
            Run(null, () =>
            {
                int status = _hash == null ? KErrLogin : CheckPassword(oldPin);
                if (status == 0) status = Guard(() => { WriteIndex(newPin); return 0; });
                Raise(s => s.OnChangePin(status));
            });
        }

        public void Import(string localFile, string storageDir, DateTime createdUtc, DateTime modifiedUtc, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnImport(st, transactionId), () =>
            {
                if (!File.Exists(localFile)) return KErrFileNotExist;
                string dir = ToLocal(storageDir);
                if (!Directory.Exists(dir)) return KerrInvalidPath;
                string target = Path.Combine(dir, Path.GetFileName(localFile));
                if (Exists(target)) return KerrFileOrDirectoryAlreadyExist;
                CopyWithProgress(localFile, target, transactionId);
                File.SetCreationTimeUtc(target, createdUtc);
                File.SetLastWriteTimeUtc(target, modifiedUtc);
                return 0;
            });
        }

        public void Export(string storagePath, string localDir, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnExport(st, transactionId), () =>
            {
                string source = ToLocal(storagePath);
                if (!Exists(source) || source == Root) return KErrFileNotExist;
                CopyTree(source, Path.Combine(localDir, Path.GetFileName(source)), transactionId);
                return 0;
            });
        }

        public void CreateDirectoryInStorage(string path, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnCreateDirectoryInStorage(st, transactionId), () =>
            {
                string dir = ToLocal(path);
                if (!Directory.Exists(Path.GetDirectoryName(dir))) return KerrInvalidPath;
                if (Exists(dir)) return KerrFileOrDirectoryAlreadyExist;
                Directory.CreateDirectory(dir);
                return 0;
            });
        }

        public void CopyInStorage(string fromPath, string toDir, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnCopyInStorage(st, transactionId), () =>
                Transfer(fromPath, toDir, (from, to) => CopyTree(from, to, null)));
        }

        public void MoveInStorage(string fromPath, string toDir, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnMoveInStorage(st, transactionId), () =>
                Transfer(fromPath, toDir, Move));
        }

        public void Rename(string path, string newName, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnRename(st, transactionId), () =>
            {
                string source = ToLocal(path);
                if (source == Root) return KerrRootDirectory;
                if (!Exists(source) || newName.IndexOfAny(new[] { '/', '\\' }) >= 0) return KerrInvalidPath;
                string target = Path.Combine(Path.GetDirectoryName(source), newName);
                if (Exists(target)) return KerrFileOrDirectoryAlreadyExist;
                Move(source, target);
                return 0;
            });
        }

        public void DeleteInStorage(string path, int transactionId)
        {
            RunInStorage(transactionId, (s, st) => s.OnDeleteInStorage(st, transactionId), () =>
            {
                string target = ToLocal(path);
                if (target == Root) return KerrRootDirectory;
                if (File.Exists(target)) File.Delete(target);
                else if (!Directory.Exists(target)) return KerrInvalidPath;
                else if (Directory.EnumerateFileSystemEntries(target).Any()) return KerrDirectoryIsNotEmpty;
                else Directory.Delete(target);
                return 0;
            });
        }

        public void GetItemsForDirectory(string path, int transactionId, int includeSubdirs)
        {
            Run(transactionId, () =>
            {
                var items = new List<object>();
                int status = !_loggedIn ? KErrLogin : Guard(() =>
                {
                    string dir = ToLocal(path);
                    if (!Directory.Exists(dir)) return KerrInvalidPath;
                    ListItems(dir, includeSubdirs != 0, items);
                    return 0;
                });
                Raise(s => s.OnGetItems(items.ToArray(), status, transactionId));
            });
        }

        public void CancelOperation(int transactionId)
        {
            bool stopped;
            lock (_pending)
            {
                stopped = _pending.Remove(transactionId);
            }
            // A stopped operation raises only OnCancelOperation; one that already ran can't be undone.
            Run(null, () => Raise(s => s.OnCancelOperation(stopped ? 0 : KerrFileLock, transactionId)));
        }

        public void SecureDeleteFile(string localPath, int transactionId)
        {
            Run(transactionId, () =>
            {
                int status = Guard(() =>
                {
                    // A folder is taken whole: each file it holds is wiped, then the folder goes.
                    if (Directory.Exists(localPath))
                    {
                        foreach (string file in Directory.GetFiles(localPath, "*", SearchOption.AllDirectories)) Wipe(file);
                        Directory.Delete(localPath, true);
                        return 0;
                    }
                    if (!File.Exists(localPath)) return KErrFileNotExist;
                    Wipe(localPath);
                    return 0;
                });
                Raise(s => s.OnSecureDeleteFile(status, transactionId));
            });
        }

        public void GeneratePartialPassword(out Array partialPassword)
        {
            partialPassword = RandomBytes(32);
        }
        #endregion

        #region Events through _ISecStorageEvents_EventProvider
        public event _ISecStorageEvents_OnInitEventHandler OnInit { add { _events.add_OnInit(value); } remove { _events.remove_OnInit(value); } }
        public event _ISecStorageEvents_OnGeneratedAndInitEventHandler OnGeneratedAndInit { add { _events.add_OnGeneratedAndInit(value); } remove { _events.remove_OnGeneratedAndInit(value); } }
        public event _ISecStorageEvents_OnLoginEventHandler OnLogin { add { _events.add_OnLogin(value); } remove { _events.remove_OnLogin(value); } }
        public event _ISecStorageEvents_OnLogOutEventHandler OnLogOut { add { _events.add_OnLogOut(value); } remove { _events.remove_OnLogOut(value); } }
        public event _ISecStorageEvents_OnImportEventHandler OnImport { add { _events.add_OnImport(value); } remove { _events.remove_OnImport(value); } }
        public event _ISecStorageEvents_OnExportEventHandler OnExport { add { _events.add_OnExport(value); } remove { _events.remove_OnExport(value); } }
        public event _ISecStorageEvents_OnDeleteInStorageEventHandler OnDeleteInStorage { add { _events.add_OnDeleteInStorage(value); } remove { _events.remove_OnDeleteInStorage(value); } }
        public event _ISecStorageEvents_OnCreateDirectoryInStorageEventHandler OnCreateDirectoryInStorage { add { _events.add_OnCreateDirectoryInStorage(value); } remove { _events.remove_OnCreateDirectoryInStorage(value); } }
        public event _ISecStorageEvents_OnMoveInStorageEventHandler OnMoveInStorage { add { _events.add_OnMoveInStorage(value); } remove { _events.remove_OnMoveInStorage(value); } }
        public event _ISecStorageEvents_OnCopyInStorageEventHandler OnCopyInStorage { add { _events.add_OnCopyInStorage(value); } remove { _events.remove_OnCopyInStorage(value); } }
        public event _ISecStorageEvents_OnRenameEventHandler OnRename { add { _events.add_OnRename(value); } remove { _events.remove_OnRename(value); } }
        public event _ISecStorageEvents_OnSecureDeleteFileEventHandler OnSecureDeleteFile { add { _events.add_OnSecureDeleteFile(value); } remove { _events.remove_OnSecureDeleteFile(value); } }
        public event _ISecStorageEvents_OnChangePinEventHandler OnChangePin { add { _events.add_OnChangePin(value); } remove { _events.remove_OnChangePin(value); } }
        public event _ISecStorageEvents_OnGetItemsEventHandler OnGetItems { add { _events.add_OnGetItems(value); } remove { _events.remove_OnGetItems(value); } }
        public event _ISecStorageEvents_OnCancelOperationEventHandler OnCancelOperation { add { _events.add_OnCancelOperation(value); } remove { _events.remove_OnCancelOperation(value); } }
        public event _ISecStorageEvents_OnProgressChangedEventHandler OnProgressChanged { add { _events.add_OnProgressChanged(value); } remove { _events.remove_OnProgressChanged(value); } }
        #endregion

        #region IConnectionPointContainer, IConnectionPoint
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_ISecStorageEvents).GUID) throw new ArgumentException("No such connection point.");
            ppCP = this;
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(_ISecStorageEvents).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (_sinks)
            {
                pdwCookie = _nextCookie++;
                _sinks.Add(pdwCookie, (_ISecStorageEvents)pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (_sinks)
            {
                _sinks.Remove(dwCookie);
            }
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Work
        /// <summary>
        /// Runs the work through the caller's SynchronizationContext, or at once without one. Work
        /// with a transaction id can be stopped by CancelOperation until it runs.
        /// </summary>
        private void Run(int? transactionId, Action work)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null)
            {
                work();
                return;
            }
            if (transactionId.HasValue)
            {
                lock (_pending) { _pending.Add(transactionId.Value); }
            }
            context.Post(_ =>
            {
                if (transactionId.HasValue)
                {
                    lock (_pending)
                    {
                        if (!_pending.Remove(transactionId.Value)) return;
                    }
                }
                work();
            }, null);
        }

        /// <summary>
        /// Runs a storage operation, which needs a login, and raises its completion event.
        /// </summary>
        private void RunInStorage(int transactionId, Action<_ISecStorageEvents, int> completion, Func<int> operation)
        {
            Run(transactionId, () =>
            {
                int status = _loggedIn ? Guard(operation) : KErrLogin;
                Raise(s => completion(s, status));
            });
        }

        /// <summary>
        /// Overwrites a file with zeros and deletes it.
        /// </summary>
        private static void Wipe(string file)
        {
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Write))
            {
                stream.Write(new byte[stream.Length], 0, (int)stream.Length);
                stream.Flush(true);
            }
            File.Delete(file);
        }

        private static int Guard(Func<int> operation)
        {
            try
            {
                return operation();
            }
            catch (ArgumentException)
            {
                return KerrInvalidPath;
            }
            catch (IOException)
            {
                return KerrFileLock;
            }
            catch (UnauthorizedAccessException)
            {
                return KerrFileLock;
            }
        }

        private void Raise(Action<_ISecStorageEvents> raise)
        {
            _ISecStorageEvents[] sinks;
            lock (_sinks)
            {
                sinks = _sinks.Values.ToArray();
            }
            foreach (var sink in sinks)
            {
                raise(sink);
            }
        }

        private int Transfer(string fromPath, string toDir, Action<string, string> transfer)
        {
            string source = ToLocal(fromPath);
            string dir = ToLocal(toDir);
            if (source == Root) return KerrRootDirectory;
            if (!Exists(source) || !Directory.Exists(dir)) return KerrInvalidPath;
            // A folder can't go into itself or its own subfolders.
            if ((dir + Path.DirectorySeparatorChar).StartsWith(source + Path.DirectorySeparatorChar)) return KerrInvalidPath;
            string target = Path.Combine(dir, Path.GetFileName(source));
            if (Exists(target)) return KerrFileOrDirectoryAlreadyExist;
            transfer(source, target);
            return 0;
        }

        private void CopyTree(string source, string target, int? transactionId)
        {
            if (Directory.Exists(source))
            {
                Directory.CreateDirectory(target);
                foreach (string entry in Directory.GetFileSystemEntries(source))
                {
                    CopyTree(entry, Path.Combine(target, Path.GetFileName(entry)), transactionId);
                }
                return;
            }
            if (transactionId.HasValue) CopyWithProgress(source, target, transactionId.Value);
            else File.Copy(source, target);
            File.SetCreationTimeUtc(target, File.GetCreationTimeUtc(source));
            File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(source));
        }

        private void CopyWithProgress(string source, string target, int transactionId)
        {
            using (var input = File.OpenRead(source))
            using (var output = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                var buffer = new byte[1 << 20];
                long done = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    done += read;
                    int percent = (int)(done * 100 / input.Length);
                    Raise(s => s.OnProgressChanged(percent, transactionId));
                }
            }
        }

        private void ListItems(string dir, bool includeSubdirs, List<object> items)
        {
            foreach (string entry in Directory.GetFileSystemEntries(dir).OrderBy(e => e, StringComparer.Ordinal))
            {
                var info = Directory.Exists(entry) ? (FileSystemInfo)new DirectoryInfo(entry) : new FileInfo(entry);
                bool isDirectory = info is DirectoryInfo;
                items.Add(new SecStorageItem
                {
                    Name = info.Name,
                    Path = ToStorage(entry),
                    IsDirectory = isDirectory,
                    Size = isDirectory ? 0 : ((FileInfo)info).Length,
                    CreatedUtc = info.CreationTimeUtc,
                    ModifiedUtc = info.LastWriteTimeUtc
                });
                if (isDirectory && includeSubdirs) ListItems(entry, true, items);
            }
        }

        private int CheckPassword(byte[] password)
        {
            return Hash(_salt, password).SequenceEqual(_hash) ? 0 : KErrBadPin;
        }

        private void WriteIndex(byte[] password)
        {
            byte[] salt = RandomBytes(16);
            byte[] hash = Hash(salt, password);
            File.WriteAllBytes(_indexFile, salt.Concat(hash).ToArray());
            _salt = salt;
            _hash = hash;
        }

        private static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }

        private static void Move(string source, string target)
        {
            if (Directory.Exists(source)) Directory.Move(source, target);
            else File.Move(source, target);
        }

        private static byte[] Hash(byte[] salt, byte[] password)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(salt.Concat(password).ToArray());
            }
        }
        #endregion

        #region Paths
        private string Root
        {
            get { return Path.Combine(_dataDir, RootName); }
        }

        /// <summary>
        /// Maps a storage path ("/storage/docs/a.txt") to its file under the data folder.
        /// </summary>
        private string ToLocal(string storagePath)
        {
            string[] parts = storagePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0] != RootName || parts.Contains("..") || parts.Contains("."))
            {
                throw new ArgumentException("Not a storage path: " + storagePath);
            }
            return Path.Combine(new[] { _dataDir }.Concat(parts).ToArray());
        }

        private string ToStorage(string localPath)
        {
            return "/" + localPath.Substring(_dataDir.Length).Trim(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        private static bool Exists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        private static string TrimDir(string dir)
        {
            return Path.GetFullPath(dir.TrimEnd('\\', '/'));
        }
        #endregion
    }
}
