// A plain stand-in for Autodesk Revit, the CAD host that these machines lack; it is not Revit.
// Like Revit given a journal as its one argument, it plays the journal and exits. Each line is a
// request, "SaveGroup" or "ReloadGroup", the group and its group file, split by tabs. A save
// writes the group file, a reload reads it; each request is printed and appended to Revit.log
// beside the journal. A reload whose file is missing is refused with exit code 1.
using System;
using System.IO;

static class Revit
{
    static int Main(string[] args)
    {
        string log = args[0].Substring(0, args[0].LastIndexOfAny(new[] { '\\', '/' }) + 1) + "Revit.log";
        foreach (string line in File.ReadAllLines(args[0]))
        {
            string[] request = line.Split('\t');
            string done;
            if (request[0] == "SaveGroup")
            {
                File.WriteAllText(request[2], request[1]);
                done = "Saved group " + request[1] + " to " + request[2];
            }
            else if (File.Exists(request[2]))
                done = "Reloaded group " + File.ReadAllText(request[2]) + " from " + request[2];
            else
                done = "Refused: no group file " + request[2];
            Console.WriteLine(done);
            File.AppendAllText(log, done + "\r\n");
            if (done.StartsWith("Refused")) return 1;
        }
        return 0;
    }
}
