/*
 * Exercises Main.run end to end against the Revit.exe built beside the tests, checking what runs
 * leave in the temp folder and the group folder. The constructor points REVIT at that executable
 * and clears the control files, logs and group folder. xUnit builds a new instance per test, so
 * each test starts with no run in progress. Runs carry progress between calls in lastargs.log and
 * lastVal.log, so the order of Main.run calls within a test matters.
 */
using System;
using System.IO;
using Xunit;

namespace rvtGroups.Tests
{
    // Runs Main.run as the program does, against the Revit stand-in built beside the tests.
    public class GroupsTests
    {
        /// <summary>
        /// This is the same folder RvtGroups writes its journal and log to, so the tests read what
        /// a run leaves there.
        /// </summary>
        static readonly string temp = RvtGroups.getTempFolder();
        static readonly string groups = Path.Combine(temp, "groups");

        public GroupsTests()
        {
            Environment.SetEnvironmentVariable("REVIT", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Revit.exe"));
            // A leftover lastargs.log and lastVal.log for the same list would make the first run
            // continue that list instead of starting at its first group.
            foreach (string name in new[] { "lastargs.log", "lastVal.log", "groupsLog.txt", "Revit.log" })
                File.Delete(Path.Combine(temp, name));
            if (Directory.Exists(groups)) Directory.Delete(groups, true);
            Directory.CreateDirectory(groups);
        }

        static string read(string name)
        {
            return File.ReadAllText(Path.Combine(temp, name));
        }

        [Fact]
        public void SavesOneGroupPerRunAndDeletesControlFilesAfterTheLast()
        {
            // Groups are split on '{', and each run handles only the next one, recording it in
            // lastVal.log.
            Main.run(new[] { "Core{Stair", "/p" + groups });
            Assert.True(File.Exists(Path.Combine(groups, "Core.rvt")));
            Assert.False(File.Exists(Path.Combine(groups, "Stair.rvt")));
            Assert.Equal("Core", read("lastVal.log"));

            // With the same arguments again, the run moves on to Stair, the last group, so it
            // removes both control files and logs the closing line.
            Main.run(new[] { "Core{Stair", "/p" + groups });
            Assert.Equal("Stair", File.ReadAllText(Path.Combine(groups, "Stair.rvt")));
            Assert.False(File.Exists(Path.Combine(temp, "lastargs.log")));
            Assert.False(File.Exists(Path.Combine(temp, "lastVal.log")));
            Assert.Contains("All groups saved", read("groupsLog.txt"));
        }

        [Fact]
        public void ReloadsASavedGroupFromItsFile()
        {
            Main.run(new[] { "Core", "/p" + groups });
            Main.run(new[] { "Core", "/p" + groups + " /r" });
            Assert.Contains("Reloaded group Core from", read("Revit.log"));
            Assert.Contains("All groups reloaded", read("groupsLog.txt"));
        }

        [Fact]
        public void OneArgumentFormSplitsOnSlash()
        {
            // Forward slashes in the path are replaced so that the only '/' left is the one before
            // p.
            Main.run(new[] { "Core{Stair/p" + groups.Replace('/', '\\') });
            Assert.True(File.Exists(Path.Combine(groups, "Core.rvt")));

            // No path in it: the group is still processed, to a group file at the root.
            Main.run(new[] { "Lift{Roof" });
            // With no path, the group file lands at the root, so the test removes it.
            File.Delete(@"\Lift.rvt");
            Assert.Equal("Lift", read("lastVal.log"));
        }

        [Fact]
        public void NoArgumentsGoToTheMessageBox()
        {
            // No display here, so the message box throws where a desktop would show it.
            Assert.IsNotType<IndexOutOfRangeException>(Record.Exception(() => Main.run(new string[0])));
            Assert.False(File.Exists(Path.Combine(temp, "lastargs.log")));
        }

        [Fact]
        public void NewGroupListRestartsFromItsFirstGroup()
        {
            Main.run(new[] { "A{B", "/p" + groups });
            Main.run(new[] { "C{D", "/p" + groups });
            Assert.True(File.Exists(Path.Combine(groups, "C.rvt")));
            Assert.False(File.Exists(Path.Combine(groups, "B.rvt")));
            // A list that differs from lastargs.log replaces it, and the run starts over at C
            // rather than continuing with B.
            Assert.Equal("C{D", read("lastargs.log"));
            Assert.Equal("C", read("lastVal.log"));
        }

        [Fact]
        public void DeletesALogOverTenThousandBytes()
        {
            // 10001 bytes is just over the size at which the log is dropped before the run writes
            // to it.
            File.WriteAllText(Path.Combine(temp, "groupsLog.txt"), new string('x', 10001));
            Main.run(new[] { "Core", "/p" + groups });
            string log = read("groupsLog.txt");
            Assert.DoesNotContain("xxx", log);
            Assert.Contains("Processing: Core", log);
        }
    }
}
