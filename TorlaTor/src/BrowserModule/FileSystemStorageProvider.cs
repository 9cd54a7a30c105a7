/*
 * Implements the storage provider contract directly on the local disk. Each method named Async
 * does its work synchronously and calls the handler with Completed before returning, so a batch
 * driven by CBatchCommand advances recursively inside the same call. Failures reach the caller as
 * exceptions from the System.IO calls, never as a non-Completed result through the handler.
 */
using System.Collections.Generic;
using System.IO;

namespace TorlaTor.BrowserModule
{
    public partial class FileSystemStorageProvider : IStorageProvider
    {
        public string StorageName
        { get { return "File system";} }

        /// <summary>
        /// Fixed local folder used as the storage root.
        /// </summary>
        public string StorageRoot
        { get { return @"c:\_SF storage\"; } }

        public void CreateDirAsync(OperationResultEventHandler handler, string path)
        {
            Directory.CreateDirectory(path);
            handler(this, new OperationResultEventArgs(path, EOperationResult.Completed, 0, 0));
        }

        public void CopyAsync(OperationResultEventHandler handler, string fromPath, string toPath)
        {
            // File.Copy without the overwrite flag throws if toPath already exists.
            File.Copy(fromPath, toPath);
            handler(this, new OperationResultEventArgs(fromPath, EOperationResult.Completed, 0, 0));
        }

        public void MoveAsync(OperationResultEventHandler handler, string fromPath, string toPath)
        {
            // The attribute check picks Directory.Move or File.Move; a missing fromPath throws
            // here.
            if ((File.GetAttributes(fromPath) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                Directory.Move(fromPath, toPath);
            }
            else
            {
                File.Move(fromPath, toPath);
            }

            handler(this, new OperationResultEventArgs(fromPath, EOperationResult.Completed, 0, 0));
        }

        public void DeleteAsync(OperationResultEventHandler handler, string path)
        {
            if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                // Without the recursive flag Directory.Delete throws for a non-empty directory.
                Directory.Delete(path);
            }
            else
            {
                File.Delete(path);
            }

            handler(this, new OperationResultEventArgs(path, EOperationResult.Completed, 0, 0));
        }

        public void ListDirAsync(ListDirEventArgsEventHandler handler, string path, bool includeSubdirs)
        {
            List<CStorageItem> items = new List<CStorageItem>();
            // With includeSubdirs every nested directory and file ends up in one flat array, all
            // directories before all files.
            SearchOption option = includeSubdirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            // A missing path still reports Completed, with an empty array.
            if (Directory.Exists(path))
            {
                foreach (string dir in Directory.GetDirectories(path, "*", option))
                {
                    DirectoryInfo di = new DirectoryInfo(dir);
                    // Directories carry size 0.
                    items.Add(new CStorageItem(this, EStorageItemType.Directory, di.Name,
                        di.FullName, 0, 0));
                }
                foreach (string file in Directory.GetFiles(path, "*", option))
                {
                    FileInfo fi = new FileInfo(file);
                    items.Add(new CStorageItem(this, EStorageItemType.File, fi.Name,
                        fi.FullName, fi.Length, 0));
                }
            }
            handler(this, new ListDirEventArgs(path, items.ToArray(), EOperationResult.Completed));
        }

        /// <summary>
        /// Nothing to cancel, since each operation has finished before its method returns.
        /// </summary>
        public void CancelOperation(int transactionId)
        {
            // do nothing
        }

        /// <summary>
        /// Example: code 5 gives "Error: 5".
        /// </summary>
        public string GetErrorMessage(int errorCode)
        {
            // there's no error codes here, only exceptions
            return string.Format("Error: {0}", errorCode);
        }
    }
}
