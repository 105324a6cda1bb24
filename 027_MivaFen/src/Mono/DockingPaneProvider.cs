/*
 * Maps a code to the string at the same index in a parallel array.
 */
using System;

namespace MivaFen.Mono
{
    internal partial class DockingPaneProvider
    {
        private static string[] activeUserData;

        private static string[] generatorHandle;

        internal static string ClearPlugin(string code)
        {
            string text = "";
            int index = Array.IndexOf(DockingPaneProvider.activeUserData, code);
            if (index >= 0)
            {
                // Returns an empty string when the code is absent or its index exceeds the second
                // array.
                if (index < generatorHandle.Length)
                {
                    text = generatorHandle[index];
                }
            }
            return text;

        }
    }
}
