/*
 * Runs one file operation over a list of storage items or local files, one item at a time, with a
 * progress window and progress events. Execute sets up the window and calls ProcessNextStep, which
 * advances ProcessingIndex and starts the provider call for that item with OnOperationResult as
 * callback. A Completed result in that callback starts the next step, so the batch is a chain of
 * callbacks rather than a loop. Every window and event touch is routed through BrowserInvoker.
 * Dispose marks the batch as over and releases ExecuteSyncrounous, which blocks on a wait handle
 * until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Utils;

namespace TorlaTor.BrowserModule
{
    /// <summary>
    /// A batch is single use: ProcessingIndex only moves forward and is never reset, so a second
    /// Execute lands past the end and disposes at once.
    /// </summary>
    public class CBatchCommand : IDisposable
    {
        /// <summary>
        /// Created on the UI thread; stays null for Export until a failure or cancel result forces
        /// it into being in NotifyAboutProgress.
        /// </summary>
        private ProgressForm _progressForm;
        /// <summary>
        /// Exists only while ExecuteSyncrounous runs; Dispose sets it to release the blocked
        /// caller.
        /// </summary>
        private EventWaitHandle _waitSignal;
        /// <summary>
        /// Set by Dispose; keeps OnOperationResult from starting another step after Cancel or
        /// completion.
        /// </summary>
        private bool _disposing = false;

        /// <summary>
        /// Source storage items, read at ProcessingIndex by every command except Import.
        /// </summary>
        public List<CStorageItem> SrcItems
        { get; private set; }
        
        /// <summary>
        /// Destination folder for Copy, Cut and Import; for Rename only its FileName is used, as
        /// the new name.
        /// </summary>
        public CStorageItem DstItem
        { get; set; }

        /// <summary>
        /// Local files to upload, read only by Import. Commands index SrcItems or SrcFiles with the
        /// same ProcessingIndex while the loop bound is their summed count, so a batch fills just
        /// one of the two lists.
        /// </summary>
        public List<FileInfo> SrcFiles
        { get; private set; }

        /// <summary>
        /// Local folder that Export, Save and Open write into; each file lands at DstPath combined
        /// with the item's FileName.
        /// </summary>
        public String DstPath
        { get; set; }

        public CBatchCommand(ECommandType CommandType)
        {
            this.CommandType = CommandType;

            SrcItems = new List<CStorageItem>();
            SrcFiles = new List<FileInfo>();
        }
        /// <summary>
        /// Starts the batch with one source item already in SrcItems.
        /// </summary>
        public CBatchCommand(ECommandType CommandType, CStorageItem item)
        {
            this.CommandType = CommandType;

            SrcItems = new List<CStorageItem>();
            SrcItems.Add(item);

            SrcFiles = new List<FileInfo>();
        }

        #region IDisposable member

        /// <summary>
        /// Does not close the progress window; it only flags the batch as over and, when a
        /// synchronous caller is waiting, wakes it.
        /// </summary>
        public void Dispose()
        {
            _disposing = true;
            if (_waitSignal != null)
            {
                _waitSignal.Set();    
            }
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Returns only after Dispose runs, through normal completion, an empty batch or Cancel;
        /// when the login state is anything but Unlocked nothing runs and it returns at once.
        /// </summary>
        public void ExecuteSyncrounous()
        {
            if (LoginControl.Instance.LoginState == LoginControl.ELoginState.Unlocked)
            {
                // Created before Execute and in manual reset mode because a provider that calls
                // back synchronously can finish the whole batch, and call Dispose, before Execute
                // returns; the signal then stays set and WaitOne returns immediately.
                _waitSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
                this.Execute();
                _waitSignal.WaitOne();
                _waitSignal.Close();
            }
        }

        public void Execute()
        {
            // An empty batch is disposed at once so a synchronous caller is not left waiting.
            if (SrcItems.Count == 0 && SrcFiles.Count == 0)
            {
                this.Dispose();
                return;
            }
            
            // UI-Thread
            if (CommandType != ECommandType.Export)
            {
                // Export runs without a window; every other command gets one, created on the UI
                // thread.
                BrowserInvoker.InvokeIfRequired(delegate
                                                    {
                                                        _progressForm = new ProgressForm(this);
                                                    });
            }
            // CreateDir and Rename get a window that stays hidden unless a failure or cancel shows
            // it in NotifyAboutProgress.
            if (CommandType != ECommandType.CreateDir
                && CommandType != ECommandType.Rename
                && CommandType != ECommandType.Export)
            {
                BrowserInvoker.InvokeIfRequired(delegate
                                                    {
                                                        // Shown with the main window as owner.
                                                        _progressForm.Show(MainForm.Instance);
                                                    }
                );
            }

            // Starts the first item; ProcessingIndex goes from -1 to 0.
            ProcessNextStep();

            // Reports 0% InProgress after the first provider call has started; if the batch
            // already finished synchronously, ProcessingIndex is past both lists and no event is
            // raised.
            NotifyAboutProgress(new OperationResultEventArgs("", EOperationResult.InProgress, 0, 0));
        }

        public void Skip()
        {
            // do nothing
        }

        /// <summary>
        /// Stops the batch at the current item: asks the source and destination providers to cancel
        /// the last transaction id reported, then reports Canceled and disposes, which keeps a
        /// later Completed callback from starting further steps.
        /// </summary>
        public void Cancel()
        {
            if (ProcessingIndex
                < SrcItems.Count + SrcFiles.Count)
            {
                // Taken from SrcItems whenever that list is non-empty.
                CStorageItem srcItem = (SrcItems.Count > 0)
                                     ? SrcItems[ProcessingIndex]
                                     : null;

                // cancel operation if necessary
                if (srcItem != null)
                {
                    srcItem.StorageProvider.CancelOperation(ProcessingTransactionId);
                }
                if (DstItem != null)
                {
                    DstItem.StorageProvider.CancelOperation(ProcessingTransactionId);
                }
            }

            NotifyAboutProgress(new OperationResultEventArgs("", EOperationResult.Canceled, 0, 0));
            Dispose();
        }

        /// <summary>
        /// Id from the latest provider callback, passed to CancelOperation; stays -1 until the
        /// first callback arrives.
        /// </summary>
        private int ProcessingTransactionId = -1;
        /// <summary>
        /// Index of the item in flight; starts at -1 so the first ProcessNextStep lands on 0, and
        /// equals the item count once all are done.
        /// </summary>
        private int ProcessingIndex = -1;
        /// <summary>
        /// Each provider call gets OnOperationResult, which calls back here on Completed; when the
        /// provider invokes the handler before returning, as FileSystemStorageProvider does, the
        /// whole batch recurses through this method within one call.
        /// </summary>
        public void ProcessNextStep()
        {
            ProcessingIndex++; // next item;

            // Example: three source items give indexes 0, 1 and 2; the fourth call sees 3, which
            // is not below 3, and takes the finishing branch.
            if (ProcessingIndex // current index
                < SrcItems.Count + SrcFiles.Count // items 2 process
                )
            {

                CStorageItem srcItem;
                FileInfo srcFile;
                switch (CommandType)
                {
                    case ECommandType.Copy:
                        srcItem = SrcItems[ProcessingIndex];

                        // Every item is copied to the same DstItem.FilePath.
                        srcItem.StorageProvider.CopyAsync(OnOperationResult,
                            srcItem.FilePath, DstItem.FilePath);
                        break;
                    case ECommandType.Cut:
                        srcItem = SrcItems[ProcessingIndex];

                        srcItem.StorageProvider.MoveAsync(OnOperationResult,
                            srcItem.FilePath, DstItem.FilePath);
                        break;
                    case ECommandType.Delete:
                        srcItem = SrcItems[ProcessingIndex];

                        srcItem.StorageProvider.DeleteAsync(OnOperationResult,
                            srcItem.FilePath);
                        break;
                    case ECommandType.Rename:
                        srcItem = SrcItems[ProcessingIndex];

                        // The new name is DstItem.FileName, not a path.
                        srcItem.StorageProvider.RenameAsync(OnOperationResult,
                            srcItem.FilePath, DstItem.FileName);
                        break;
                    case ECommandType.CreateDir:
                        srcItem = SrcItems[ProcessingIndex];

                        srcItem.StorageProvider.CreateDirAsync(OnOperationResult,
                            srcItem.FilePath);
                        break;

                    case ECommandType.Import:
                        // Import reads SrcFiles and uses the destination item's provider, since
                        // the source is a local file.
                        srcFile = SrcFiles[ProcessingIndex];

                        DstItem.StorageProvider.ImportFile(OnOperationResult,
                            srcFile, DstItem.FilePath);
                        break;

                    case ECommandType.Export:
                    // Export, Save and Open share one download; they differ in window handling and
                    // in what OnOperationResult does after completion.
                    case ECommandType.Save:
                    case ECommandType.Open:
                        srcItem = SrcItems[ProcessingIndex];

                        // delete file if exist
                        File.Delete(Path.Combine(DstPath, srcItem.FileName));

                        // Any earlier local copy is removed first; File.Delete raises no error
                        // when the file is absent.
                        srcItem.StorageProvider.ExportFile(OnOperationResult,
                            srcItem.FilePath, DstPath);
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // all operation complete
                if (_progressForm != null)
                {
                    // Closes the window on the UI thread, then Dispose releases any waiting
                    // ExecuteSyncrounous caller.
                    BrowserInvoker.InvokeIfRequired(delegate
                    {
                        _progressForm.Close();
                    }
                    );
                }
                Dispose();
            }
        }

        /// <summary>
        /// Turns a provider result into progress for the item at ProcessingIndex, raises
        /// OnBatchCommandProgress on the UI thread, and brings the window up for any final result
        /// other than Completed.
        /// </summary>
        private void NotifyAboutProgress(OperationResultEventArgs e)
        {
            // virtual view does not implement srcItem
            CStorageItem srcItem = (SrcItems.Count > ProcessingIndex)
                                     ? SrcItems[ProcessingIndex]
                                     : null;
            FileInfo srcFile = (SrcFiles.Count > ProcessingIndex)
                                     ? SrcFiles[ProcessingIndex]
                                     : null;

            // Counts finished items: with three items, completing index 1 reports 2 of 3, while
            // progress on index 1 still reports 1.
            int actualItemOrder = (e.Result == EOperationResult.Completed)
                                      ? ProcessingIndex + 1
                                      : ProcessingIndex;
            // A Completed result reports 100 whatever Progress the provider sent.
            e.Progress = (e.Result == EOperationResult.Completed)
                             ? 100
                             : e.Progress;
            // Failures and cancels show the window, creating it first when Export skipped it, so
            // the outcome is visible even for commands that keep it hidden.
            if (e.Result != EOperationResult.InProgress
                && e.Result != EOperationResult.Completed)
            {
                if (_progressForm == null)
                {
                    BrowserInvoker.InvokeIfRequired(delegate
                                                        {
                                                            _progressForm = new ProgressForm(this);
                                                        });
                }
                BrowserInvoker.InvokeIfRequired(delegate
                                                    {
                                                        _progressForm.Show();
                                                    });
            }
            // The event is raised once for each list that has an item at this index, with that
            // list's count as the total.
            if (OnBatchCommandProgress != null)
            {
                // forms can implement source item
                if (srcItem != null)
                {
                    // Raised on the UI thread, so handlers may update controls directly.
                    BrowserInvoker.InvokeIfRequired(delegate
                                                        {
                                                            OnBatchCommandProgress(this,
                                                                                   new BatchCommandProgressEventArgs(
                                                                                       CommandType, e.Result,
                                                                                       srcItem.FileName,
                                                                                       srcItem.FileSize, actualItemOrder,
                                                                                       e.Progress, SrcItems.Count));
                                                        });
                }

                // virtual view does not implement srcItem, but implement srcFile
                if (srcFile != null)
                {
                    BrowserInvoker.InvokeIfRequired(delegate
                                                        {
                                                            OnBatchCommandProgress(this,
                                                                                   new BatchCommandProgressEventArgs(
                                                                                       CommandType, e.Result,
                                                                                       srcFile.Name,
                                                                                       srcFile.Length, actualItemOrder,
                                                                                       e.Progress, SrcFiles.Count));
                                                        });
                }
            }
        }

        /// <summary>
        /// Provider callback for the item in flight: records the transaction id, reports progress,
        /// refreshes browser lists once the item reaches a final result, and on Completed finishes
        /// download work and moves on. Any other final result leaves the batch stopped at this item
        /// until Cancel or Dispose.
        /// </summary>
        private void OnOperationResult(object sender, OperationResultEventArgs e)
        {
            CStorageItem srcItem = (SrcItems.Count > ProcessingIndex)
                                     ? SrcItems[ProcessingIndex]
                                     : null;
            FileInfo srcFile = (SrcFiles.Count > ProcessingIndex)
                                     ? SrcFiles[ProcessingIndex]
                                     : null;

            // Kept so Cancel can pass this operation's id back to the provider.
            ProcessingTransactionId = e.TransactionId;
            NotifyAboutProgress(e);
            if (e.Result != EOperationResult.InProgress)
            {
                // Runs for every final result, not only Completed: source-side commands refresh
                // the source's parent listing, Copy and Import refresh the destination, and Cut
                // refreshes both.
                switch (CommandType)
                {
                    case ECommandType.CreateDir:
                    case ECommandType.Delete:
                    case ECommandType.Rename:
                        if (srcItem != null)
                        {
                            Browser.Instance.RefreshLists(srcItem.ParentPath, null);
                        }
                        break;
                    case ECommandType.Copy:
                    case ECommandType.Import:
                        Browser.Instance.RefreshLists(DstItem.FilePath, null);
                        break;
                    case ECommandType.Cut:
                        if (srcItem != null)
                        {
                            Browser.Instance.RefreshLists(DstItem.FilePath, srcItem.ParentPath);
                        }
                        break;
                    default:
                        // nothing to do
                        break;
                }
            }

            if (e.Result == EOperationResult.Completed)
            {
                switch (CommandType)
                {
                    case ECommandType.Export:
                    case ECommandType.Save:
                    case ECommandType.Open:
                        if (srcItem != null)
                        {
                            // Same path that ProcessNextStep deleted before the export.
                            string dstItemPath = Path.Combine(DstPath, srcItem.FileName);

                            // The local copy gets the storage item's creation and modification
                            // times, in UTC.
                            File.SetCreationTimeUtc(dstItemPath, srcItem.CreatedDate);
                            File.SetLastWriteTimeUtc(dstItemPath, srcItem.ModifiedDate);

                            if (CommandType == ECommandType.Open)
                            {
                                // Open then hands the downloaded file to the system.
                                TryOpenFile(dstItemPath);
                            }
                        }
                        break;
                }

                // Cancel may have disposed the batch while this operation finished; the flag ends
                // the chain here.
                if (!_disposing)
                {
                    ProcessNextStep();
                }
            }
        }

        /// <summary>
        /// With a registered program for the file type the file is launched; otherwise the user is
        /// asked and, on Yes, FileUtils.SaveToFile gets the path.
        /// </summary>
        private void TryOpenFile(string filePath)
        {
            if (!FileUtils.ExistFileAssociation(filePath))
            {
                if (MsgBox.Show(null, "There isn't any program associated with this file type. Do You want to save this file to disk?",
                    "IxroTo", MsgBox.Buttons.YesNo, MsgBox.Icon.Question) == DialogResult.Yes)
                {
                    FileUtils.SaveToFile(filePath);
                }
            }
            else
            {
                ExplorerFolderView.Launch(filePath, true);
            }
        }

        #endregion // Method(s)

        #region BatchCommandProgressEventArgs

        /// <summary>
        /// One progress report; every value is fixed at construction.
        /// </summary>
        public class BatchCommandProgressEventArgs : EventArgs
        {
            public BatchCommandProgressEventArgs(ECommandType CommandType, EOperationResult OperationResult,
                                                 string ActualItemName, long ActualItemSize, int ActualItemOrder,
                                                 int ActualItemProgress,
                                                 int TotalItemsCount)
            {
                this.CommandType = CommandType;
                this.OperationResult = OperationResult;
                this.ActualItemName = ActualItemName;
                this.ActualItemProgress = ActualItemProgress;
                this.ActualItemOrder = ActualItemOrder;
                this.ActualItemSize = ActualItemSize;
                this.TotalItemsCount = TotalItemsCount;
            }

            public ECommandType CommandType
            { get; private set; }

            public EOperationResult OperationResult
            { get; private set; }

            public string ActualItemName
            { get; private set; }

            /// <summary>
            /// Progress of the current item; forced to 100 when OperationResult is Completed.
            /// </summary>
            public int ActualItemProgress
            { get; private set; }

            /// <summary>
            /// One-based count of finished items, read against TotalItemsCount.
            /// </summary>
            public int ActualItemOrder
            { get; private set; }

            /// <summary>
            /// FileSize of a storage item or Length of a local file.
            /// </summary>
            public long ActualItemSize
            { get; private set; }

            /// <summary>
            /// Count of whichever list the item came from, SrcItems or SrcFiles.
            /// </summary>
            public int TotalItemsCount
            { get; private set; }

        }

        #endregion // BatchCommandProgressEventArgs

        #region BatchCommandProgressEventHandler

        public delegate void BatchCommandProgressEventHandler(object sender, BatchCommandProgressEventArgs e);
        /// <summary>
        /// Raised through BrowserInvoker; not raised when ProcessingIndex is past both lists.
        /// </summary>
        public event BatchCommandProgressEventHandler OnBatchCommandProgress;

        #endregion // BatchCommandProgressEventHandler

        #region ECommandType

        /// <summary>
        /// Import is the only command that reads SrcFiles; Export, Save and Open share one download
        /// branch.
        /// </summary>
        public enum ECommandType
        {
            Import,
            Export,
            Save,
            Open,
            Copy,
            Cut,
            Rename,
            Delete,
            CreateDir
        }

        /// <summary>
        /// Selects the branch in ProcessNextStep and OnOperationResult and whether the window is
        /// created and shown; changing it mid-batch changes how the remaining callbacks are
        /// handled.
        /// </summary>
        public ECommandType CommandType
        { get; set; }

        #endregion // ECommandType
    }
}
