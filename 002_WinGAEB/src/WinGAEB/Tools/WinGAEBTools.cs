/*
 * Shortens a path for display as root + "...\" + the tail of the path.
 */
using System;
using System.IO;

namespace WinGAEB.Tools
{
    class WinGAEBTools
    {
        public static string GetShortPathString(string path, int maxChars)
        {
            if (maxChars < 6)
            {
                // Values below 6 are refused outright.
                throw new ArgumentException();
            }

            string displayString = "";

            if (path.Length <= maxChars)
            {
                displayString = path;
            }
            else
            {
                var root = new DirectoryInfo(path);
                displayString += root.Root.Name + @"...\";
                // Keeps the last maxChars characters of the full path, which may start partway
                // through a folder name.
                var wholeLastDirectoryName = path.Substring(path.Length - maxChars);

                // maybe we cut off the beginning of the directory name
                var indexOfBackSlash = wholeLastDirectoryName.IndexOf(@"\") + 1;
                if (indexOfBackSlash == 0)
                {
                    displayString += wholeLastDirectoryName;
                }
                else
                {
                    // Drops the partial segment up to the first backslash. For example,
                    // "C:\Projects\Alpha\Beta\file.gaeb" with 12 gives the tail "ta\file.gaeb" and
                    // the result "C:\...\file.gaeb".
                    displayString += wholeLastDirectoryName.Substring(indexOfBackSlash);
                }
            }

            return displayString;
        }
    }
}
