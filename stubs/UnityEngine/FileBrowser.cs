// Stands in for Simple File Browser; it is not Simple File Browser.
using System;
using System.Collections;
using System.IO;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        private static string filter;

        public enum PickMode
        {
            Files
        }

        public static bool Success { get; private set; }

        public static string[] Result { get; private set; }

        public static void SetDefaultFilter(string defaultFilter)
        {
            filter = defaultFilter;
        }

        /// <summary>
        /// Reads a path from the console and ignores all arguments but title, instead of showing a
        /// dialog.
        /// </summary>
        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            Console.WriteLine($"{title} ({filter}): a file's path, or an empty line to cancel");
            string path = Console.ReadLine();
            Success = File.Exists(path);
            Result = new[] { path };
            yield break;
        }
    }
}
