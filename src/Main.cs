/*
 * Runs one step of a resumable batch that saves or reloads groups, handling a single group per
 * invocation. The arguments are echoed, optionally split on '/', then read for a base path and a
 * reload flag. Two control files in the temp folder hold the current group list and the last group
 * started, so a later run with the same list skips past that group and handles the next one. Each
 * run passes one group to RvtGroups.saveGroups or RvtGroups.reloadGroups and returns, and reaching
 * the last group deletes the control files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using Microsoft.VisualBasic;

namespace rvtGroups
{
    static class Main
    {
        [STAThread]
        public static void run(string[] args)
        {

        string tempFolder = RvtGroups.getTempFolder();

        RvtGroups.writeboth("Temp Folder: " + tempFolder);

        //# Set the values used to track where we are in the import

        string lastArgs = tempFolder + @"\lastargs.log";
        // lastArgs stores the whole group list of the current batch and lastVal the group most
        // recently started; together they let the next run resume.
        string lastVal = tempFolder + @"\lastVal.log";
        string logFile = tempFolder + @"\groupsLog.txt";

        for (var a = 0; a <= args.GetUpperBound(0); a++)
        {
            RvtGroups.writeboth(a + " : " + args[a]);
        }
        bool slash = false;
        // A single argument is treated as one combined string, e.g. "A{B/pC:\dir" becomes ["A{B",
        // "pC:\dir"]; slash records this for the base-path parsing below.
        if (args.GetUpperBound(0) == 0)
        {
            args = args[0].Split('/');
            slash = true;
            for (var a = 0; a <= args.GetUpperBound(0); a++)
            {
                RvtGroups.writeboth(a + " : " + args[a]);
            }
        }

        //# Tidy up the log file

        if (System.IO.File.Exists(logFile) && My.MyProject.Computer.FileSystem.GetFileInfo(logFile).Length > 10000)
            {
                // Keeps the log small by deleting it once it grows past 10000 bytes.
                System.IO.File.Delete(logFile);
                Console.WriteLine("Deleting large log file");
            }

        //# set up some default variables

        string tmpStr = "";
        string tmpArg = "";
        bool reload = false;

        if (args.Count() == 0)
        {
            Microsoft.VisualBasic.Interaction.MsgBox("Command requires a group name to be saved", MsgBoxStyle.OkOnly, null);
            return;
        }

        //# Tell the user what Groups are in Play this time

        Console.WriteLine("Groups to process: " + args[0]);

        //# Pull out the base path from path

        string basePath = "";
        // In the separate-argument form, e.g. "/pC:\dir /r", the /p prefix, any " /r" flag and all
        // quotes are stripped, and a trailing backslash is added.
        if (args.GetUpperBound(0) > 0 && args[1].IndexOf("/p") == 0)
        {
            basePath = args[1].Replace("/p", "").Replace(" /r", "").Replace(@"""", "");
            basePath += @"\";
        }

        if (slash && args.GetUpperBound(0) > 0)
        {
            // After a '/' split the leading character is dropped, e.g. "pC:\dir" gives "C:\dir";
            // no backslash is appended on this path.
            basePath = args[1].Substring(1);
        }

        // Three or more elements switch to reload mode, as does any element containing " /r" in
        // the loop below.
        if (args.GetUpperBound(0) > 1)
        {
            Console.WriteLine(args[1]);
            reload = true;
            Console.WriteLine("Reloading Groups");
        }

        for (var a = 0; a <= args.GetUpperBound(0); a++)
        {
            if (args[a].Contains(" /r"))
            {
                args[a] = args[a].Replace(" /r", "");
                Console.WriteLine("Reloading Groups");
                reload = true;
            }
        }

        if (!reload) RvtGroups.writeboth("Saving Groups");

        //# sort out the start/continue process

        if (System.IO.File.Exists(lastArgs))
        {
            tmpArg = System.IO.File.ReadAllText(lastArgs);
            // When the list matches the stored one, the run resumes from the last group started; a
            // different list starts over by storing the new list and clearing lastVal.
            if (string.CompareOrdinal(tmpArg, args[0]) == 0)
            {
                if (System.IO.File.Exists(lastVal)) tmpStr = System.IO.File.ReadAllText(lastVal);
            }
            else
            {
                System.IO.File.WriteAllText(lastArgs, args[0]);
                if (System.IO.File.Exists(lastVal)) System.IO.File.Delete(lastVal);
            }
        }
        else
        {
            System.IO.File.AppendAllText(logFile, "### Processing Start ###" + "\r\n");
            System.IO.File.WriteAllText(lastArgs, args[0]);
        }

        if (args.Count()>0)
        {List<string>  toCheck = args[0].Split(new char[] { '{' }).ToList();

        foreach (string group in toCheck)
            //# save the current value
            {
                // With no resume point the group is recorded as started; otherwise groups are
                // skipped up to and including the stored one, so the group after it is handled.
                if (String.IsNullOrEmpty(tmpStr))
                    System.IO.File.WriteAllText(lastVal, group);
                else
                {
                    //# cycle until its in sync
                    if (string.CompareOrdinal(group, tmpStr) != 0) continue;
                    //# shut off previous processing bit
                    tmpStr = "";
                    continue;
                }
                //# write to the log
                System.IO.File.AppendAllText(logFile, "Processing: " + group + "\r\n");
                //# Check if we're done yet
                //'- Catch the final Run
                bool final = false;
                // An ordinal match with the list's final entry marks the last step, so the control
                // files are deleted before that group's work is done.
                if (string.CompareOrdinal(group, toCheck.Last()) == 0)
                {
                    //' write to the log
                    System.IO.File.AppendAllText(logFile, "Processed all items. Deleting control files" + "\r\n");
                    //' Cleanup the control files
                    if (System.IO.File.Exists(lastArgs))
                        System.IO.File.Delete(lastArgs);
                    if (System.IO.File.Exists(lastVal))
                        System.IO.File.Delete(lastVal);
                    Console.WriteLine("About to process last item");
                    final = true;
                }
                // Only one group is handled per run; the return leaves the remaining groups to
                // later invocations.
                if (!reload)
                {
                    //# save the current item in the group list
                    RvtGroups.saveGroups(group, final, basePath.TrimEnd('"'), 2000);
                    return;
                }
                else
                {
                    //# reload the Group we've just saved
                    RvtGroups.reloadGroups(group, final, basePath.TrimEnd('"'), 2000);
                    return;
                }
            }
        }
        else {
            Microsoft.VisualBasic.Interaction.MsgBox("Command requires a group name to be saved", MsgBoxStyle.OkOnly, null);
        }
    }
    }
}
