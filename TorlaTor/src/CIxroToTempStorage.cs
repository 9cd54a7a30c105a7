/*
 * Empties a folder under the temp path by passing each of its entries, one at a time, to the
 * storage provider's asynchronous secure delete, then recreates the folder and calls EncryptFile
 * on it. SecureDeleteDirectory queues every file and subfolder. Each final result from the
 * provider starts the next wipe, so the queue drains through callbacks rather than a loop. The
 * constructor and Dispose both empty the folder, and Dispose then pumps messages until no wipe is
 * pending.
 */
using TorlaTor.BrowserModule;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TorlaTor
{
    public class CIxroToTempStorage : IDisposable
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool EncryptFile(
            string path);
        public string RootFolder;
        private SecStorageProvider StorageProvider { get; set; }

        public CIxroToTempStorage(SecStorageProvider StorageProvider)
        {
            this.StorageProvider = StorageProvider;
            // The folder is emptied at once, so any entries left from an earlier run are queued
            // for wiping.
            RootFolder = Path.Combine(Path.GetTempPath(), "IxroToTempFolder");
            DeleteStorage();
        }

        private List<FileSystemInfo> _deleteFileList = new List<FileSystemInfo>();

        // Wipes started and not yet answered by the server.
        private int _pendingWipes;

        public void Dispose()
        {
            DeleteStorage();
            // The server's replies, which start each next wipe, come through the message loop; the
            // loop ends with the window, so they are pumped here until the last one is in.
            while (_pendingWipes > 0)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public void DeleteStorage()
        {
            if (Directory.Exists(RootFolder))
            {
                try
                {
                    // This returns as soon as the first wipe is requested, so the folder can still
                    // exist when the check below runs.
                    SecureDeleteDirectory(RootFolder);
                }
                catch (Exception)
                {
                }
            }

            // creates folder if not exists, toggle folder encrypted flag
            if (!Directory.Exists(RootFolder))
            {
                Directory.CreateDirectory(RootFolder);
            }
            // This runs on every call, whether or not the folder was just created, and its return
            // value is ignored.
            EncryptFile(RootFolder);
        }

        public void SecureDeleteDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };
            // All files and subfolders at every depth are queued. For three entries, three wipes
            // run one after another, each taken from the front.
            _deleteFileList.AddRange(directory.GetFileSystemInfos("*", SearchOption.AllDirectories));
            foreach (FileSystemInfo fileSystemInfo in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                fileSystemInfo.Attributes = FileAttributes.Normal;
            }
            DoNextWipingStep();
        }

        private void DoNextWipingStep()
        {
            if (_deleteFileList.Count > 0)
            {
                string path = _deleteFileList[0].FullName;
                _deleteFileList.RemoveAt(0);
                _pendingWipes++;
                // Only one wipe is started here at a time. The next one starts from
                // OnWipingResult.
                StorageProvider.SecureDeleteFileAsync(OnWipingResult, path);
            }
        }

        private void OnWipingResult(object sender, OperationResultEventArgs e)
        {
            // InProgress replies do not end the wipe. Any other result lowers the count and moves
            // on to the next entry.
            if (e.Result != EOperationResult.InProgress)
            {
                _pendingWipes--;
                DoNextWipingStep();
            }
        }
    }
}
