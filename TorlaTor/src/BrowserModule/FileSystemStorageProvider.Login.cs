using System.IO;

namespace TorlaTor.BrowserModule
{
    public partial class FileSystemStorageProvider
    {
        // The plain disk is never locked, so the login methods only report Completed.

        public void CreateStorage(OperationResultEventHandler handler, string indexfilePath, string dataDirPath, string password)
        {
            // Nothing is created on disk and the password is ignored; the handler receives
            // dataDirPath.
            handler(this, new OperationResultEventArgs(dataDirPath, EOperationResult.Completed, 0, 0));
        }

        public EOperationResult DeleteStorage()
        {
            return EOperationResult.Completed;
        }

        public void InitStorage(OperationResultEventHandler handler, string indexfilePath, string password)
        {
            handler(this, new OperationResultEventArgs(indexfilePath, EOperationResult.Completed, 0, 0));
        }

        public void Login(OperationResultEventHandler handler, string password)
        {
            handler(this, new OperationResultEventArgs("", EOperationResult.Completed, 0, 0));
        }

        public void Logout(OperationResultEventHandler handler)
        {
            handler(this, new OperationResultEventArgs("", EOperationResult.Completed, 0, 0));
        }

        public void ChangePassword(OperationResultEventHandler handler, string oldPassword, string newPassword)
        {
            handler(this, new OperationResultEventArgs("", EOperationResult.Completed, 0, 0));
        }

        public void ImportFile(OperationResultEventHandler handler, FileInfo file, string storageDirPath)
        {
            // CopyTo without overwrite throws when the name already exists in the target folder,
            // and the handler is then never called.
            string path = Path.Combine(storageDirPath, file.Name);
            file.CopyTo(path);
            handler(this, new OperationResultEventArgs(path, EOperationResult.Completed, 0, 0));
        }

        public void ExportFile(OperationResultEventHandler handler, string storagePath, string localDirPath)
        {
            // This throws if the file already exists in localDirPath. The result reports the
            // source path, not the new local file.
            File.Copy(storagePath, Path.Combine(localDirPath, Path.GetFileName(storagePath)));
            handler(this, new OperationResultEventArgs(storagePath, EOperationResult.Completed, 0, 0));
        }

        public void RenameAsync(OperationResultEventHandler handler, string path, string name)
        {
            // Only the platform separator is trimmed, e.g. "c:\a\b\" becomes "c:\a\b", so the
            // result is "c:\a\name". For a root path GetDirectoryName returns null, and
            // Path.Combine throws.
            string newPath = Path.Combine(Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar)), name);
            if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                Directory.Move(path, newPath);
            }
            else
            {
                File.Move(path, newPath);
            }

            // The handler receives the old path, not newPath.
            handler(this, new OperationResultEventArgs(path, EOperationResult.Completed, 0, 0));
        }
    }
}
