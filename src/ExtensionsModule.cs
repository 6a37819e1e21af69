/*
 * Returns the four characters that start at index 15 of the given string.
 */
using System.Windows;
using Microsoft.VisualBasic;
namespace rvtGroups
{
    internal static class ExtensionsModule
    {
        public static string myRevitversion(string s)
        {
            return s.Substring(15, 4);
        }
    }
}
