/*
 * A WinForms control that shows one storage folder at a time and turns user actions into
 * CBatchCommand runs. ListDir asks the provider for an asynchronous listing, and OnListDir fills
 * the list only if that answer is for the folder still held in _currentPath. Toolbar buttons,
 * context-menu items and keys all call the same command methods, and UpdateCommands enables those
 * commands from the selection and the recorded clipboard items. Copy and Cut only record items,
 * while Paste builds the batch against the folder shown at that time. Dragging out first exports
 * the files to the temp folder on a worker thread, and _draggingOut keeps those copies from being
 * dropped back in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Utils;

namespace TorlaTor.BrowserModule
{
    /// <summary>
    /// Lists one folder of the storage and starts the batch commands on its items.
    /// </summary>
    public class Browser : UserControl
    {
        /// <summary>
        /// Set by the constructor to the most recently created Browser, and returned by Instance to
        /// code outside the control.
        /// </summary>
        private static Browser _instance;

        /// <summary>
        /// Shown folder with '/' separators; null while nothing of the storage is shown.
        /// </summary>
        private string _currentPath;
        /// <summary>
        /// Items recorded by Copy or Cut. Each copy or cut replaces the list rather than adding to
        /// it, and pasting after a Cut empties it.
        /// </summary>
        private List<CStorageItem> _clipboardItems = new List<CStorageItem>();
        /// <summary>
        /// The command type that Paste runs on the recorded items; it matters only while
        /// _clipboardItems is not empty.
        /// </summary>
        private CBatchCommand.ECommandType _clipboardCommand;
        /// <summary>
        /// Set while items are dragged out, so that they are not dropped back in as an import.
        /// </summary>
        private bool _draggingOut;

        public static Browser Instance
        {
            get { return _instance; }
        }

        public Browser()
        {
            InitializeComponent();
            // Set after InitializeComponent, so Instance never returns a control whose child
            // controls do not exist yet.
            _instance = this;
        }

        /// <summary>
        /// Read on every use, so it follows whatever provider LoginControl holds at that moment.
        /// </summary>
        private static SecStorageProvider Provider
        {
            get { return LoginControl.Instance.StorageProvider; }
        }

        private bool IsRoot
        {
            // False while _currentPath is null, because SamePath fails when either side is null.
            get { return SamePath(_currentPath, Provider.StorageRoot); }
        }

        #region Public methods

        /// <summary>
        /// Lists the shown folder, or the storage root when none is shown yet.
        /// </summary>
        public void ShowStorage()
        {
            if (_currentPath == null)
            {
                // Normalized so that the later cuts at the last '/' work on a path that uses '/'
                // separators.
                _currentPath = SecStorageProvider.NormalizePathSeparator(Provider.StorageRoot);
            }
            ListDir(_currentPath);
            uxListView.Focus();
        }

        /// <summary>
        /// Lists the shown folder again when it is either path; both can be null.
        /// </summary>
        public void RefreshLists(string path, string otherPath)
        {
            if (_currentPath != null && (SamePath(path, _currentPath) || SamePath(otherPath, _currentPath)))
            {
                ListDir(_currentPath);
            }
        }

        public void ClearBrowser()
        {
            // Null here makes ShowStorage start again at the storage root, and makes OnListDir
            // drop any listing that arrives late.
            _currentPath = null;
            uxListView.Items.Clear();
            uxStatusLabel.Text = string.Empty;
        }

        public void ClearClipboard()
        {
            _clipboardItems.Clear();
            UpdateCommands();
        }

        #endregion

        #region Listing

        private static bool SamePath(string path, string otherPath)
        {
            // Trailing '/' characters are trimmed after normalizing, so 'x/y/' and 'x/y' compare
            // equal. The comparison is ordinal and case-sensitive.
            return path != null && otherPath != null
                && SecStorageProvider.NormalizePathSeparator(path).TrimEnd('/') == SecStorageProvider.NormalizePathSeparator(otherPath).TrimEnd('/');
        }

        private static string CombinePath(string folder, string name)
        {
            // Trims any trailing '/' on the folder, so 'x/' plus 'n' gives 'x/n' rather than
            // 'x//n'.
            return SecStorageProvider.NormalizePathSeparator(folder).TrimEnd('/') + "/" + name;
        }

        private void ListDir(string path)
        {
            // Shows the requested path until the listing arrives; OnListDir then shows either an
            // error text or the path again.
            uxStatusLabel.Text = path;
            // Returns at once and OnListDir handles the result, which may arrive after the user
            // has moved to another folder.
            Provider.ListDirAsync(OnListDir, path, false);
        }

        private void OnListDir(object sender, ListDirEventArgs e)
        {
            // A listing of a folder that is no longer shown is dropped.
            if (!SamePath(e.Path, _currentPath))
            {
                return;
            }
            // The failure code is passed to the provider's message lookup as an int.
            if (e.Result != EOperationResult.Completed)
            {
                uxStatusLabel.Text = Provider.GetErrorMessage((int)e.Result);
                return;
            }

            uxListView.BeginUpdate();
            uxListView.Items.Clear();
            // Sorted by whether the item is a file, with false first, so folders come before
            // files, and each group is sorted by name, ignoring case, in the current culture.
            foreach (CStorageItem item in e.Items.OrderBy(i => i.ItemType == EStorageItemType.File)
                                                 .ThenBy(i => i.FileName, StringComparer.CurrentCultureIgnoreCase))
            {
                bool isFile = item.ItemType == EStorageItemType.File;
                // Image index 0 is the folder icon and 1 the file icon, in the order
                // InitializeComponent adds them. Folders get an empty size column, and sizes round
                // up to whole KB: 1 byte shows 1 KB, 1025 bytes show 2 KB and 0 shows 0 KB.
                ListViewItem listItem = new ListViewItem(new[]
                                                             {
                                                                 item.FileName,
                                                                 isFile ? string.Format("{0:N0} KB", (item.FileSize + 1023) / 1024) : string.Empty,
                                                                 item.ModifiedDate.ToLocalTime().ToString("g")
                                                             }, isFile ? 1 : 0);
                // The Tag keeps the CStorageItem, so the selection helpers and the label-edit
                // handler can recover it.
                listItem.Tag = item;
                uxListView.Items.Add(listItem);
            }
            uxListView.EndUpdate();

            uxStatusLabel.Text = _currentPath;
            // The old selection disappeared with the cleared items, so the command states are
            // recomputed.
            UpdateCommands();
        }

        private List<CStorageItem> SelectedItems()
        {
            return uxListView.SelectedItems.Cast<ListViewItem>().Select(i => (CStorageItem)i.Tag).ToList();
        }

        private List<CStorageItem> SelectedFiles()
        {
            return SelectedItems().Where(i => i.ItemType == EStorageItemType.File).ToList();
        }

        /// <summary>
        /// The shown folder as the destination of Import and Paste.
        /// </summary>
        private CStorageItem CurrentFolder()
        {
            // Needs a folder to be shown, because _currentPath must not be null. The name is the
            // text after the last '/', the type is Root at the storage root and Directory
            // elsewhere, and both sizes are 0.
            return new CStorageItem(Provider, IsRoot ? EStorageItemType.Root : EStorageItemType.Directory,
                                    _currentPath.Substring(_currentPath.LastIndexOf('/') + 1), _currentPath, 0, 0);
        }

        private void UpdateCommands()
        {
            int count = uxListView.SelectedItems.Count;
            bool files = SelectedFiles().Count > 0;

            // Up is disabled when nothing is shown or when the root is shown. Save needs at least
            // one selected file, because selected folders alone do not count, and Open and Rename
            // need exactly one item.
            uxButtonUp.Enabled = _currentPath != null && !IsRoot;
            uxButtonSave.Enabled = uxMenuSave.Enabled = files;
            uxMenuOpen.Enabled = count == 1;
            uxButtonCopy.Enabled = uxMenuCopy.Enabled = count > 0;
            uxButtonCut.Enabled = uxMenuCut.Enabled = count > 0;
            // Paste depends only on the recorded items, not on the current selection.
            uxButtonPaste.Enabled = uxMenuPaste.Enabled = _clipboardItems.Count > 0;
            uxButtonRename.Enabled = uxMenuRename.Enabled = count == 1;
            uxButtonDelete.Enabled = uxMenuDelete.Enabled = count > 0;
        }

        #endregion

        #region Commands

        private void GoUp()
        {
            if (_currentPath != null && !IsRoot)
            {
                // Cuts the path at the last '/' after trimming trailing ones: 'root/a/b/' becomes
                // 'root/a'. The IsRoot check keeps this from going above the storage root.
                _currentPath = _currentPath.Substring(0, _currentPath.TrimEnd('/').LastIndexOf('/'));
                ListDir(_currentPath);
            }
        }

        /// <summary>
        /// Opens the selected folder, or exports the selected file to the temp folder and opens it.
        /// </summary>
        private void OpenSelected()
        {
            if (uxListView.SelectedItems.Count != 1)
            {
                return;
            }
            CStorageItem item = (CStorageItem)uxListView.SelectedItems[0].Tag;
            if (item.ItemType == EStorageItemType.File)
            {
                // A file is handed to the Open command with the temp folder as its destination,
                // instead of being shown in the list.
                CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Open, item);
                batch.DstPath = LoginControl.Instance.TempStorage.RootFolder;
                batch.Execute();
            }
            else
            {
                // The folder's path is normalized before it becomes the shown path, so SamePath
                // and the cuts in GoUp work on '/' separators.
                _currentPath = SecStorageProvider.NormalizePathSeparator(item.FilePath);
                ListDir(_currentPath);
            }
        }

        private void ImportFiles(IEnumerable<string> files)
        {
            CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Import);
            batch.DstItem = CurrentFolder();
            // Paths that are not existing files, such as dropped folders, are skipped.
            foreach (string file in files.Where(File.Exists))
            {
                batch.SrcFiles.Add(new FileInfo(file));
            }
            batch.Execute();
        }

        private void Import()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Title = "Import files";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ImportFiles(dialog.FileNames);
                }
            }
        }

        private void Save()
        {
            List<CStorageItem> files = SelectedFiles();
            // Only files are saved; any selected folders are left out.
            if (files.Count == 0)
            {
                return;
            }
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Save the selected files to:";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Save);
                    batch.SrcItems.AddRange(files);
                    batch.DstPath = dialog.SelectedPath;
                    batch.Execute();
                }
            }
        }

        private void CopyOrCut(CBatchCommand.ECommandType commandType)
        {
            List<CStorageItem> items = SelectedItems();
            if (items.Count > 0)
            {
                // Stores a new list built from the selection, so later changes to the selection do
                // not alter the recorded items.
                _clipboardItems = items;
                _clipboardCommand = commandType;
                UpdateCommands();
            }
        }

        private void Paste()
        {
            if (_clipboardItems.Count == 0)
            {
                return;
            }
            // Runs the recorded Copy or Cut, with the folder shown now as its destination, which
            // may not be the folder the items were taken from.
            CBatchCommand batch = new CBatchCommand(_clipboardCommand);
            batch.SrcItems.AddRange(_clipboardItems);
            batch.DstItem = CurrentFolder();
            // Moved items are no longer where they were cut from.
            if (_clipboardCommand == CBatchCommand.ECommandType.Cut)
            {
                _clipboardItems = new List<CStorageItem>();
                UpdateCommands();
            }
            batch.Execute();
        }

        private void Rename()
        {
            if (uxListView.SelectedItems.Count == 1)
            {
                // Label editing is on only while Rename edits a name: Mono starts an edit on any
                // click on a selected item, which would take a double-click's place.
                uxListView.LabelEdit = true;
                // Starts the in-place edit; uxListView_AfterLabelEdit turns LabelEdit off again
                // when the edit ends.
                uxListView.SelectedItems[0].BeginEdit();
            }
        }

        private void Delete()
        {
            List<CStorageItem> items = SelectedItems();
            if (items.Count == 0)
            {
                return;
            }
            string text = (items.Count == 1)
                              ? string.Format("Do you want to delete \"{0}\"?", items[0].FileName)
                              : string.Format("Do you want to delete these {0} items?", items.Count);
            // Nothing is deleted unless the user answers Yes.
            if (MsgBox.Show(this, text, "IxroTo", MsgBox.Buttons.YesNo, MsgBox.Icon.Question) == DialogResult.Yes)
            {
                CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Delete);
                batch.SrcItems.AddRange(items);
                batch.Execute();
            }
        }

        private void NewFolder()
        {
            string name = "New folder";
            // Tries 'New folder', then 'New folder (2)', '(3)' and so on, until no name in the
            // current list matches it ignoring case. For example, with 'New folder' and 'new
            // folder (2)' listed, the result is 'New folder (3)'.
            for (int i = 2; uxListView.Items.Cast<ListViewItem>().Any(item => string.Equals(item.Text, name, StringComparison.OrdinalIgnoreCase)); i++)
            {
                name = string.Format("New folder ({0})", i);
            }
            // The path is built with CombinePath from the shown folder, and both sizes are 0.
            CStorageItem folder = new CStorageItem(Provider, EStorageItemType.Directory, name, CombinePath(_currentPath, name), 0, 0);
            new CBatchCommand(CBatchCommand.ECommandType.CreateDir, folder).Execute();
        }

        #endregion

        #region ListView events

        private void uxListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Turned off first, on every path out of this handler, so that later clicks do not
            // start edits.
            uxListView.LabelEdit = false;
            CStorageItem item = (CStorageItem)uxListView.Items[e.Item].Tag;
            // An empty or unchanged name cancels the edit, so the item text stays as it was and no
            // command runs.
            if (string.IsNullOrEmpty(e.Label) || e.Label == item.FileName)
            {
                e.CancelEdit = true;
                return;
            }
            // Only the name of DstItem is used by the Rename command.
            CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Rename, item);
            // The new path is built from the item's ParentPath, which may not be the shown
            // folder's path string.
            batch.DstItem = new CStorageItem(Provider, item.ItemType, e.Label, CombinePath(item.ParentPath, e.Label), 0, 0);
            // Started after the edit ends, as its refresh replaces the list items.
            BeginInvoke((MethodInvoker)batch.Execute);
        }

        private void uxListView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Delete: Delete(); break;
                case Keys.F2: Rename(); break;
                case Keys.Control | Keys.C: CopyOrCut(CBatchCommand.ECommandType.Copy); break;
                case Keys.Control | Keys.X: CopyOrCut(CBatchCommand.ECommandType.Cut); break;
                case Keys.Control | Keys.V: Paste(); break;
                case Keys.Enter: OpenSelected(); break;
                case Keys.Back: GoUp(); break;
                // Any other key returns without setting Handled, so the list view's default
                // handling still runs.
                default: return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Exports the dragged files to the temp folder on a worker thread, since the synchronous
        /// export blocks until done, and then drags those copies.
        /// </summary>
        private void uxListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            List<CStorageItem> files = SelectedFiles();
            // A second drag is ignored while an earlier export is still running.
            if (files.Count == 0 || _draggingOut)
            {
                return;
            }
            _draggingOut = true;
            // Read on the UI thread; the worker thread uses only the captured string.
            string tempPath = LoginControl.Instance.TempStorage.RootFolder;
            Thread thread = new Thread(delegate()
            {
                CBatchCommand batch = new CBatchCommand(CBatchCommand.ECommandType.Export);
                batch.SrcItems.AddRange(files);
                batch.DstPath = tempPath;
                // Blocks only the worker thread until the export ends.
                batch.ExecuteSyncrounous();

                // BeginInvoke returns to the UI thread, where the list view and DoDragDrop are
                // used.
                BeginInvoke((MethodInvoker)delegate
                {
                    // Only files that now exist in the temp folder under their names are dragged,
                    // so failed exports drop out.
                    string[] paths = files.Select(f => Path.Combine(tempPath, f.FileName)).Where(File.Exists).ToArray();
                    if (paths.Length > 0)
                    {
                        DoDragDrop(new DataObject(DataFormats.FileDrop, paths), DragDropEffects.Copy);
                    }
                    // Cleared only after DoDragDrop returns, so a drop onto this list during the
                    // drag is refused by DragEnter and DragDrop.
                    _draggingOut = false;
                });
            });
            // A background thread does not keep the process alive if the application exits during
            // an export.
            thread.IsBackground = true;
            thread.Start();
        }

        private void uxListView_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts only file drops that did not start in this control, and always as copies.
            e.Effect = (!_draggingOut && e.Data.GetDataPresent(DataFormats.FileDrop))
                           ? DragDropEffects.Copy
                           : DragDropEffects.None;
        }

        private void uxListView_DragDrop(object sender, DragEventArgs e)
        {
            if (!_draggingOut && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                ImportFiles((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        #endregion

        #region Component code

        private static Bitmap MakeIcon(bool folder)
        {
            // Draws the 16 by 16 icons at run time: a gold folder with a tab, or a white page with
            // a gray border.
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                if (folder)
                {
                    g.FillRectangle(Brushes.Goldenrod, 1, 2, 6, 3);
                    g.FillRectangle(Brushes.Gold, 1, 4, 14, 10);
                }
                else
                {
                    g.FillRectangle(Brushes.White, 3, 1, 10, 14);
                    g.DrawRectangle(Pens.Gray, 3, 1, 10, 14);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Adds a command both to the tool strip (when button is not null) and to the context menu.
        /// </summary>
        private ToolStripMenuItem AddCommand(ToolStripButton button, string text, string keys, MethodInvoker action)
        {
            // One handler is shared by the button and the menu item, so both run the same action.
            EventHandler click = delegate { action(); };
            if (button != null)
            {
                button.Text = text;
                button.Click += click;
                uxToolStrip.Items.Add(button);
            }
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, null, click);
            // This text is only displayed; the keys themselves are handled in uxListView_KeyDown.
            menuItem.ShortcutKeyDisplayString = keys;
            uxContextMenu.Items.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Builds the controls in code. The order of the AddCommand calls sets the order of buttons
        /// and menu items, and the image list order fixes the icon indexes used in OnListDir. The
        /// list view is added first so that, with WinForms docking, the tool strip and status strip
        /// take their edges and the list fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.uxToolStrip = new System.Windows.Forms.ToolStrip();
            this.uxContextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.uxListView = new System.Windows.Forms.ListView();
            this.uxStatusStrip = new System.Windows.Forms.StatusStrip();
            this.uxStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.uxImageList = new System.Windows.Forms.ImageList();
            this.uxButtonUp = new System.Windows.Forms.ToolStripButton("Up", null, delegate { GoUp(); });
            this.uxButtonSave = new System.Windows.Forms.ToolStripButton();
            this.uxButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.uxButtonCut = new System.Windows.Forms.ToolStripButton();
            this.uxButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.uxButtonRename = new System.Windows.Forms.ToolStripButton();
            this.uxButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.uxToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxToolStrip, uxContextMenu
            // 
            this.uxToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.uxToolStrip.Items.Add(this.uxButtonUp);
            this.uxToolStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            this.uxMenuOpen = AddCommand(null, "Open", "Enter", OpenSelected);
            AddCommand(new System.Windows.Forms.ToolStripButton(), "Import...", null, Import);
            this.uxMenuSave = AddCommand(this.uxButtonSave, "Save to...", null, Save);
            AddCommand(new System.Windows.Forms.ToolStripButton(), "New folder", null, NewFolder);
            this.uxToolStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            this.uxContextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            this.uxMenuCopy = AddCommand(this.uxButtonCopy, "Copy", "Ctrl+C", delegate { CopyOrCut(CBatchCommand.ECommandType.Copy); });
            this.uxMenuCut = AddCommand(this.uxButtonCut, "Cut", "Ctrl+X", delegate { CopyOrCut(CBatchCommand.ECommandType.Cut); });
            this.uxMenuPaste = AddCommand(this.uxButtonPaste, "Paste", "Ctrl+V", Paste);
            this.uxMenuRename = AddCommand(this.uxButtonRename, "Rename", "F2", Rename);
            this.uxMenuDelete = AddCommand(this.uxButtonDelete, "Delete", "Del", Delete);
            this.uxContextMenu.Opening += delegate { UpdateCommands(); };
            // 
            // uxImageList
            // 
            this.uxImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.uxImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.uxImageList.Images.Add(MakeIcon(true));
            this.uxImageList.Images.Add(MakeIcon(false));
            // 
            // uxListView
            // 
            this.uxListView.AllowDrop = true;
            this.uxListView.Columns.Add("Name", 420);
            this.uxListView.Columns.Add("Size", 100, System.Windows.Forms.HorizontalAlignment.Right);
            this.uxListView.Columns.Add("Modified", 160);
            this.uxListView.ContextMenuStrip = this.uxContextMenu;
            this.uxListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uxListView.FullRowSelect = true;
            this.uxListView.HideSelection = false;
            this.uxListView.SmallImageList = this.uxImageList;
            this.uxListView.View = System.Windows.Forms.View.Details;
            this.uxListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.uxListView_AfterLabelEdit);
            this.uxListView.DoubleClick += delegate { OpenSelected(); };
            this.uxListView.SelectedIndexChanged += delegate { UpdateCommands(); };
            this.uxListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxListView_KeyDown);
            this.uxListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.uxListView_ItemDrag);
            this.uxListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.uxListView_DragEnter);
            this.uxListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.uxListView_DragDrop);
            // 
            // uxStatusStrip
            // 
            this.uxStatusStrip.Items.Add(this.uxStatusLabel);
            this.uxStatusStrip.SizingGrip = false;
            // 
            // Browser
            // 
            this.Controls.Add(this.uxListView);
            this.Controls.Add(this.uxToolStrip);
            this.Controls.Add(this.uxStatusStrip);
            this.Name = "Browser";
            this.Size = new System.Drawing.Size(800, 600);
            this.uxToolStrip.ResumeLayout(false);
            this.uxToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            UpdateCommands();
        }

        private System.Windows.Forms.ToolStrip uxToolStrip;
        /// <summary>
        /// uxButtonUp gets its click handler when it is created, while the other buttons get theirs
        /// through AddCommand.
        /// </summary>
        private System.Windows.Forms.ToolStripButton uxButtonUp;
        private System.Windows.Forms.ToolStripButton uxButtonSave;
        private System.Windows.Forms.ToolStripButton uxButtonCopy;
        private System.Windows.Forms.ToolStripButton uxButtonCut;
        private System.Windows.Forms.ToolStripButton uxButtonPaste;
        private System.Windows.Forms.ToolStripButton uxButtonRename;
        private System.Windows.Forms.ToolStripButton uxButtonDelete;
        private System.Windows.Forms.ContextMenuStrip uxContextMenu;
        /// <summary>
        /// Open has only a menu item, so UpdateCommands enables no button for it.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem uxMenuOpen;
        private System.Windows.Forms.ToolStripMenuItem uxMenuSave;
        private System.Windows.Forms.ToolStripMenuItem uxMenuCopy;
        private System.Windows.Forms.ToolStripMenuItem uxMenuCut;
        private System.Windows.Forms.ToolStripMenuItem uxMenuPaste;
        private System.Windows.Forms.ToolStripMenuItem uxMenuRename;
        private System.Windows.Forms.ToolStripMenuItem uxMenuDelete;
        private System.Windows.Forms.ListView uxListView;
        private System.Windows.Forms.ImageList uxImageList;
        private System.Windows.Forms.StatusStrip uxStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel uxStatusLabel;

        #endregion
    }
}
