/*
 * Maps a key string to a companion one-character string by position: the key's index in one static
 * table selects the entry at the same index in the other.
 */
using System;

namespace MivaFen.Inspector
{
    internal partial class AssemblyInvoker
    {
        private static string[] lineAvailable = new string[] { "\0\0\0", "\0", "\0\0", "FRwP", "\0\0\0\0", "Ex~" };
        private static string[] managerInitialized = new string[] { "\x1", "\x7", "\x3", "\x1", "\x3", "\x7" };

        internal static string SaveLine(string key)
        {
            string result = string.Empty;
            int index = Array.IndexOf(AssemblyInvoker.lineAvailable, key);
            // A missing key gives -1 from IndexOf, and any index that fails these bounds yields
            // string.Empty.
            if ((index >= PaneManagerContextEditor.SaveLine(1642784)) && (index < managerInitialized.Length))
            {
                result = managerInitialized[index];
            }
            return result;
        }
    }
}
