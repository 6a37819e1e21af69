/*
 * Exposes one shared Visual Basic Computer instance, created once when the class loads.
 */
using Microsoft.VisualBasic.Devices;

namespace rvtGroups.My
{
    internal static class MyProject
    {
        public static readonly Computer Computer = new Computer();
    }
}
