/*
 * Checks HKEY_CLASSES_ROOT for which GAEB file extensions are not registered to WinGAEB's ProgIds.
 * It then starts a separate regwriter.exe, with elevation on newer Windows, passing the short
 * codes of the extensions to fix.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;

namespace WinGAEB.Tools
{
    class Elevator
    {
        /// <summary>
        /// Ext, ProgId and shortExt are parallel arrays. Index i in each refers to the same format,
        /// so entries must stay aligned and equal in length.
        /// </summary>
        static string[] Ext = {".x81", ".x82", ".x83", ".x84", ".x85", ".x86", 
            ".d81", ".d82", ".d83", ".d84", ".d85", ".d86"};
        static string[] ProgId = {"WinGAEB Leistungsbeschreibung", "WinGAEB Kostenansatz", "WinGAEB Anfrage", "WinGAEB Angebot",
                      "WinGAEB Nebenangebot", "WinGAEB Auftragserteilung","WinGAEB GAEB90 Leistungsbeschreibung",
                      "WinGAEB GAEB90 Kostenansatz", "WinGAEB GAEB90 Anfrage", "WinGAEB GAEB90 Angebot",
                      "WinGAEB GAEB90 Nebenangebot", "WinGAEB GAEB90 Auftragserteilung"};
        static string[] shortExt = { "x1", "x2", "x3", "x4", "x5", "x6", "d1", "d2", "d3", "d4", "d5", "d6" };
        /// <summary>
        /// Returns the short codes of the extensions whose key is missing or whose default value
        /// differs from the expected ProgId. For example, a missing ".x83" adds "x3". The method
        /// returns null, not an empty list, when every extension matches.
        /// </summary>
        public static List<string> ReadRegistryStrings()
        {            
            List<string> shortcuts = null;
            RegistryKey rk = Registry.ClassesRoot;
            for (int i = 0; i < Ext.Length; i++)
            {
                RegistryKey subkey = rk.OpenSubKey(Ext[i]);

                if (subkey == null)
                {
                        if (shortcuts == null) shortcuts = new List<string>();
                        shortcuts.Add(shortExt[i]);
                    continue;
                }                

                // Passing null as the name reads the key's default value.
                string value = (string)subkey.GetValue(null, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                if (value != ProgId[i])
                {
                    if (shortcuts == null) shortcuts = new List<string>();
                    shortcuts.Add(shortExt[i]);
                }

            }

            return shortcuts;
        }

        public static void WriteRegistryStrings(List<string> shortcuts)
        {
            try
            {
                // Joins the codes with spaces, leaving a trailing space. For example, ["x1","d3"]
                // gives "x1 d3 ".
                string args = "";
                foreach (string shortcut in shortcuts)
                    args += shortcut + " ";
                string commandLine = Assembly.GetEntryAssembly().Location;
                commandLine = commandLine.ToLower();
                // The helper is expected next to the entry executable. The path is lowercased
                // first so the replacement matches regardless of case.
                commandLine = commandLine.Replace("wingaebx.exe", "regwriter.exe");

                ProcessStartInfo startInfo = new ProcessStartInfo(commandLine, args);
                /* under Windows XP we do not need elevations */
                if (System.Environment.OSVersion.Version.Major > 5)
                {
                    startInfo.Verb = "runas";
                    
                }

                Process elevated = new Process();
                elevated.EnableRaisingEvents = true;
                elevated.StartInfo = startInfo;
                elevated.Start();
                // Blocks until the helper exits, so the registry writes are finished before this
                // returns.
                elevated.WaitForExit();
            }
            catch (System.Exception ex)
            {
                // Failures such as a refused elevation prompt are logged, not rethrown.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "WriteRegistryStrings", ex);
            }
        }

        public static bool IsElevated
        {
            get
            {
                // True only if the current Windows identity is in the Administrators role.
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
