using System;
using System.Diagnostics;

namespace TorlaTor.BrowserModule
{
    public static class ExplorerFolderView
    {
        /// <summary>
        /// Opens the file. With <paramref name="useShellExecute"/> the shell opens it with the
        /// program associated with its type; without, the file itself is started as a program.
        /// </summary>
        public static void Launch(string path, bool useShellExecute)
        {
            var info = new ProcessStartInfo(path) { UseShellExecute = useShellExecute };

            // Mono's shell execute tries to run a document itself (and fails): xdg-open finds
            // its program there.
            if (useShellExecute && Environment.OSVersion.Platform == PlatformID.Unix)
                info = new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false };

            Process.Start(info)?.Dispose();
        }
    }
}
