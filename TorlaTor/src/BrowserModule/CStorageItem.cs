using System;
using System.IO;
using SecStorageComLib;

namespace TorlaTor.BrowserModule
{
    /// <summary>
    /// A file or folder of a storage provider, as listed by ListDirAsync.
    /// </summary>
    public class CStorageItem
    {
        /// <summary>
        /// attributes: provider specific flags (FileAttributes for the file system), 0 for none.
        /// Items of the file system provider take their dates from the disk.
        /// </summary>
        public CStorageItem(IStorageProvider provider, EStorageItemType type, string name, string path, long size, int attributes)
        {
            StorageProvider = provider;
            ItemType = type;
            FileName = name;
            FilePath = path;
            FileSize = size;
            Attributes = attributes;

            if (provider is FileSystemStorageProvider)
            {
                FileSystemInfo info = (type == EStorageItemType.File) ? (FileSystemInfo)new FileInfo(path) : new DirectoryInfo(path);
                CreatedDate = info.CreationTimeUtc;
                ModifiedDate = info.LastWriteTimeUtc;
            }
        }

        public CStorageItem(SecStorageProvider provider, SecStorageItem item)
            : this(provider, item.IsDirectory ? EStorageItemType.Directory : EStorageItemType.File,
                   item.Name, item.Path, item.Size, 0)
        {
            CreatedDate = item.CreatedUtc;
            ModifiedDate = item.ModifiedUtc;
        }

        public IStorageProvider StorageProvider { get; private set; }

        public EStorageItemType ItemType { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Full path of the item in its storage.
        /// </summary>
        public string FilePath { get; private set; }

        public long FileSize { get; private set; }

        public int Attributes { get; private set; }

        /// <summary>
        /// UTC
        /// </summary>
        public DateTime CreatedDate { get; private set; }

        /// <summary>
        /// UTC
        /// </summary>
        public DateTime ModifiedDate { get; private set; }

        /// <summary>
        /// The folder that holds the item, e.g. "/storage/docs" for "/storage/docs/a.txt"; both
        /// separators are accepted, the path's own is kept.
        /// </summary>
        public string ParentPath
        {
            get
            {
                string path = FilePath.TrimEnd('/', '\\');
                int index = path.LastIndexOfAny(new[] { '/', '\\' });
                return (index > 0) ? path.Substring(0, index) : path.Substring(0, index + 1);
            }
        }
    }
}
