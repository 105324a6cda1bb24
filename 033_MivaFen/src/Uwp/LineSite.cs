/*
 * Looks up a key in versionID and returns the string at the same position in lastData, treating
 * the two as parallel arrays.
 */
using System;

namespace MivaFen.Uwp
{
    internal partial class LineSite
    {

        static string[] versionID;
        static string[] lastData;

        internal static string EnableClient(string key)
        {

            string results = "";
            int idx = Array.IndexOf(versionID, key);

            // A key that is absent, or whose position lies beyond the end of lastData, returns an
            // empty string.
            if (idx >= 0)
            {
                if (idx < lastData.Length)
                {
                    results = lastData[idx];
                }
            }


            return results;

        }

    }
}
