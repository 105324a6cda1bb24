/*
 * Maps a name to a value through two parallel arrays: the name's index in rootSyncObject selects
 * the childReason entry at that same index.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal partial class VectorHelper
    {
        internal static string UpdateWindow(string abiName)
        {
            string result = "";
            // Array.IndexOf compares with Equals, so the match is exact and case-sensitive.
            int index = Array.IndexOf(rootSyncObject, abiName);
            if (index >= 0)
            {
                if (index < childReason.Length)
                {
                    result = childReason[index];
                }
            }

            // Stays "" when the name is absent or its index falls beyond childReason.
            return result;
        }
    }
}
