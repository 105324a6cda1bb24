/*
 * Finds key in nodeInitialized and returns the entry at the same index in nextData, or an empty
 * string when the key is missing or out of range.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal partial class ProcessStream
    {
        static String[] nodeInitialized;
        static String[] nextData;

        internal static string DisconnectForm(string key)
        {
            string result = "";
            int index = Array.IndexOf(nodeInitialized, key);
            if (index >= 0)
            {
                if (index < nextData.Length) result = nextData[index];
            }
            return result;
        }

    }
}
