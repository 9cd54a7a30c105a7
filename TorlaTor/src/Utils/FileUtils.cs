using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Tells whether a program is associated with the type of the file: on Windows the
        /// extension's entry under HKEY_CLASSES_ROOT names a program, elsewhere xdg-mime knows a
        /// default application for the file's MIME type.
        /// </summary>
        public static bool ExistFileAssociation(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                string ext = Path.GetExtension(path);
                if (string.IsNullOrEmpty(ext))
                    return false;
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ext))
                    return !string.IsNullOrEmpty(key?.GetValue(null) as string);
            }

            string mime = XdgMime("query filetype \"" + path + "\"");
            return !string.IsNullOrEmpty(mime) && !string.IsNullOrEmpty(XdgMime("query default " + mime));
        }

        /// <summary>
        /// Asks where to save a copy of the file and copies it there, overwriting.
        /// </summary>
        public static void SaveToFile(string path)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.FileName = Path.GetFileName(path);
                if (dialog.ShowDialog() == DialogResult.OK)
                    File.Copy(path, dialog.FileName, true);
            }
        }

        /// <summary>
        /// Runs xdg-mime and returns its trimmed output, or null when it can't be run.
        /// </summary>
        private static string XdgMime(string arguments)
        {
            try
            {
                var info = new ProcessStartInfo("xdg-mime", arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                };
                using (Process process = Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode == 0 ? output.Trim() : null;
                }
            }
            catch (Win32Exception)
            {
                return null;
            }
        }
    }
}
