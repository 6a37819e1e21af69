/*
 * Starts on a single-threaded apartment thread and hands every command-line argument unchanged to
 * Main.run.
 */
using System;

namespace rvtGroups
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            rvtGroups.Main.run(args);
        }
    }
}
