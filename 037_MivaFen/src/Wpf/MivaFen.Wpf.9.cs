/*
 * Looks up a string's position in one static array and returns the string at that position in a
 * parallel array, or empty.
 */
using System;

namespace MivaFen.Wpf
{
    internal partial class BookmarkQueue
    {
        private static string[] activeCancel;
        private static string[] optionsHandle;
        internal static string DeployPartition(string activeCancel)
        {
            string result = "";
            // Class-qualified because the parameter shadows the field; -1 when absent.
            int index = System.Array.IndexOf(BookmarkQueue.activeCancel, activeCancel);
            if (index >= 0)
            {
                if (index < optionsHandle.Length)
                {
                    result = optionsHandle[index];
                }
            }
            return result;
        }
    }
}
