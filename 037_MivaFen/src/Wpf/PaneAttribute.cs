/*
 * Looks up a string's position in one static array and returns the entry at that same position in
 * another array, or an empty string if it is absent.
 */
using System;

namespace MivaFen.Wpf
{
    internal partial class PaneAttribute
    {
        internal static string UncheckActivity(string dataPosition)
        {
            string result = "";
            var dataPositionIdx = Array.IndexOf(PaneAttribute.dataPosition, dataPosition);

            if (dataPositionIdx >= 0 && dataPositionIdx < activeNode.Length)
            {
                result = activeNode[dataPositionIdx];
            }

            return result;
        }
    }
}
