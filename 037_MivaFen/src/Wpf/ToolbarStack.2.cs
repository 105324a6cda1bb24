/*
 * Looks up a string by key through two parallel static arrays.
 */
using System;

namespace MivaFen.Wpf
{
    internal partial class ToolbarStack
    {
        private static string[] valuesEnabled;

        private static string[] optionsCollection;

        internal static string SearchTextFile(string key)
        {
            string output = "";
            int index = Array.IndexOf(ToolbarStack.valuesEnabled, key);


            // IndexOf returns -1 for an absent key, so an absent key, or an index past
            // optionsCollection, returns the empty string.
            if (index >= default(int))
            {
                if (index < optionsCollection.Length)
                {
                    output = optionsCollection[index];
                }

            }

            return output;
        }
    }
}
