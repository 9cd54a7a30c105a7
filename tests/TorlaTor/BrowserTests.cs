/*
 * Drives the browser through Gui. Most tests start from Gui.Unlocked, a freshly created and
 * unlocked storage. They import local files by invoking the browser's private ImportFiles command,
 * then wait with Gui.Pump for the listing to change, since storage work finishes through events
 * handled on the message loop. Some tests run a CBatchCommand directly. They either call Execute
 * and wait until no ProgressForm is open, or call ExecuteSyncrounous on a separate thread. Each
 * using block disposes the Gui, which closes the window and deletes its folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorlaTor.BrowserModule;
using Xunit;

namespace TorlaTor.Tests
{
    /// <summary>
    /// The browser's commands, each run through CBatchCommand and the storage, as the browser
    /// starts them.
    /// </summary>
    public class BrowserTests
    {
        /// <summary>
        /// A fixed UTC time with whole seconds, so comparing it with the stored item's date and the
        /// saved file's write time can be exact.
        /// </summary>
        private static readonly DateTime Modified = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);

        private static void Import(Gui gui, params string[] names)
        {
            // The string[] is wrapped in an object[] so that ImportFiles receives it as its one
            // argument; passed bare, it would become the params array itself and be spread into
            // separate arguments.
            gui.Command("ImportFiles", new object[] { names.Select(n => gui.LocalFile(n, "text of " + n, Modified)).ToArray() });
            // Waits until every imported name is listed, because the import completes through
            // later events.
            Gui.Pump(() => names.All(gui.Names().Contains));
        }

        [Fact]
        public void ImportedFilesAppearWithTheirTimesAndSelectedFolderOpensOnDoubleClickAndGoesUp()
        {
            using (var gui = Gui.Unlocked())
            {
                Assert.Empty(gui.Names());
                gui.Command("NewFolder");
                Gui.Pump(() => gui.Names().Contains("New folder"));
                bool editing = false;
                // The flag records any label edit that begins, since a double-click on the
                // selected folder must open it rather than start a rename.
                gui.List.BeforeLabelEdit += delegate { editing = true; };
                gui.DoubleClick("New folder");
                Gui.Settle();
                Assert.False(editing);

                Import(gui, "a.txt", "b.txt");

                CStorageItem a = gui.Item("a.txt");
                Assert.Equal(Modified, a.ModifiedDate);
                // 13 is the length of "text of a.txt", the text that LocalFile wrote for this
                // name.
                Assert.Equal(13, a.FileSize);
                // The parent path shows that the import went into the opened folder, not into the
                // root.
                Assert.Equal("/storage/New folder", a.ParentPath);
                gui.Command("GoUp");
                // After GoUp only the folder is listed, because the files live inside it.
                Gui.Pump(() => gui.Names().SequenceEqual(new[] { "New folder" }));
            }
        }

        [Fact]
        public void SaveWritesTheSameBytesAndTimes()
        {
            using (var gui = Gui.Unlocked())
            {
                Import(gui, "a.txt", "b.txt");
                // The target lies under gui.Root, so the Gui's Dispose removes it.
                string target = Path.Combine(gui.Root, "saved");
                Directory.CreateDirectory(target);

                var batch = new CBatchCommand(CBatchCommand.ECommandType.Save);
                batch.SrcItems.AddRange(new[] { gui.Item("a.txt"), gui.Item("b.txt") });
                batch.DstPath = target;
                batch.Execute();
                // Execute returns before the work is done; the test treats the closing of every
                // ProgressForm as the end of the batch.
                Gui.Pump(() => Application.OpenForms.OfType<ProgressForm>().Count() == 0);

                Assert.Equal("text of b.txt", File.ReadAllText(Path.Combine(target, "b.txt")));
                // The stored modified time must be written back onto the saved file, not just the
                // contents.
                Assert.Equal(Modified, File.GetLastWriteTimeUtc(Path.Combine(target, "a.txt")));
            }
        }

        [Fact]
        public void DragOutExportsToTheTempFolderOnAWorkerThread()
        {
            using (var gui = Gui.Unlocked())
            {
                Import(gui, "a.txt");
                // The temp storage folder is where drag-out exports are written.
                string temp = gui.Login.TempStorage.RootFolder;

                var batch = new CBatchCommand(CBatchCommand.ECommandType.Export);
                batch.SrcItems.Add(gui.Item("a.txt"));
                batch.DstPath = temp;
                // ExecuteSyncrounous blocks until done, so it runs on its own thread and leaves
                // the test thread free to pump messages.
                var worker = new Thread(batch.ExecuteSyncrounous);
                worker.Start();
                Gui.Pump(() => !worker.IsAlive);

                Assert.Equal("text of a.txt", File.ReadAllText(Path.Combine(temp, "a.txt")));
            }
        }

        [Fact]
        public void CopyCutPasteRenameAndNewFolder()
        {
            using (var gui = Gui.Unlocked())
            {
                Import(gui, "a.txt", "b.txt");
                gui.Command("NewFolder");
                Gui.Pump(() => gui.Names().Contains("New folder"));
                gui.Command("NewFolder");
                // A second NewFolder in the same place is expected to get the suffix " (2)".
                Gui.Pump(() => gui.Names().Contains("New folder (2)"));

                // Copy and then Cut each take the current selection. After Paste into New folder,
                // b.txt must appear there, and going up must show b.txt gone from the root while
                // a.txt stays.
                gui.Select("a.txt");
                gui.Command("CopyOrCut", CBatchCommand.ECommandType.Copy);
                gui.Select("b.txt");
                gui.Command("CopyOrCut", CBatchCommand.ECommandType.Cut);
                gui.Open("New folder");
                gui.Command("Paste");
                Gui.Pump(() => gui.Names().Contains("b.txt"));
                gui.Command("GoUp");
                Gui.Pump(() => !gui.Names().Contains("b.txt"));
                Assert.Contains("a.txt", gui.Names());

                gui.Select("a.txt");
                gui.Command("Rename");
                // Escape cancels the edit: label editing is switched off and the name stays
                // unchanged.
                gui.EndEdit("x.txt", Keys.Escape);
                Assert.False(gui.List.LabelEdit);
                gui.Command("Rename");
                // Enter commits the new name, which reaches the listing only after the storage's
                // rename completes, hence the pump.
                gui.EndEdit("c.txt", Keys.Enter);
                Gui.Pump(() => gui.Names().Contains("c.txt") && !gui.Names().Contains("a.txt"));
            }
        }

        [Fact]
        public void DeletingANonEmptyFolderShowsTheStorageErrorAndCancelClosesIt()
        {
            using (var gui = Gui.Unlocked())
            {
                gui.Command("NewFolder");
                Gui.Pump(() => gui.Names().Contains("New folder"));
                gui.Open("New folder");
                Import(gui, "a.txt");
                gui.Command("GoUp");
                // Settle is used instead of a condition, because the root listing shows New folder
                // both before and after GoUp.
                Gui.Settle();

                var batch = new CBatchCommand(CBatchCommand.ECommandType.Delete);
                batch.SrcItems.Add(gui.Item("New folder"));
                batch.Execute();
                // The error text comes from the storage; the form is expected to stay open showing
                // it instead of closing.
                Gui.Pump(() => Application.OpenForms.OfType<ProgressForm>().Any(f => f.Visible
                    && Gui.Field<Label>(f, "uxLabelError").Text == "Directory is not empty"));

                ProgressForm form = Application.OpenForms.OfType<ProgressForm>().Single();
                // Cancel on the error form ends the batch and closes the form.
                Gui.Field<Button>(form, "uxButtonCancel").PerformClick();
                Gui.Pump(() => Application.OpenForms.OfType<ProgressForm>().Count() == 0);

                gui.Open("New folder");
                batch = new CBatchCommand(CBatchCommand.ECommandType.Delete);
                batch.SrcItems.Add(gui.Item("a.txt"));
                batch.Execute();
                // With its one file deleted, the folder's listing becomes empty.
                Gui.Pump(() => gui.Names().Length == 0);
            }
        }
    }
}
