/*
 * Runs Revit, found through the REVIT environment variable, for one group per call. playjournal
 * overwrites a one-line journal in the temp folder, logs the request, and starts Revit with the
 * quoted journal path as its only argument. It then blocks until Revit exits and sleeps wait
 * milliseconds. Save and reload differ only in the request word and their closing message, which
 * is printed only when final is true.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace rvtGroups
{
    internal static class RvtGroups
    {
        public static string getTempFolder()
        {
            // GetTempPath ends in a separator; trimming it lets callers append @"\name" without
            // doubling it.
            return Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
        }

        public static void writeboth(string s)
        {
            Console.WriteLine(s);
            File.AppendAllText(getTempFolder() + @"\groupsLog.txt", s + "\r\n");
        }

        public static void saveGroups(string group, bool final, string path, int wait)
        {
            playjournal("SaveGroup", group, path, wait);
            if (final) writeboth("All groups saved");
        }

        public static void reloadGroups(string group, bool final, string path, int wait)
        {
            playjournal("ReloadGroup", group, path, wait);
            if (final) writeboth("All groups reloaded");
        }

        //# Revit plays a journal of one request, given as its argument, and exits
        private static void playjournal(string request, string group, string path, int wait)
        {
            string revit = Environment.GetEnvironmentVariable("REVIT");
            string journal = getTempFolder() + @"\groupsJournal.txt";
            // Group Core with path C:\g\ gives SaveGroup, Core and C:\g\Core.rvt joined by tabs;
            // trimming first keeps a trailing backslash from doubling.
            File.WriteAllText(journal, request + "\t" + group + "\t" + path.TrimEnd('\\') + @"\" + group + ".rvt" + "\r\n");
            writeboth("Revit " + ExtensionsModule.myRevitversion(FileVersionInfo.GetVersionInfo(revit).ProductName) + ": " + request + " " + group);
            Process.Start(new ProcessStartInfo(revit, "\"" + journal + "\"") { UseShellExecute = false }).WaitForExit();
            Thread.Sleep(wait);
        }
    }
}
