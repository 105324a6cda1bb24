using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    internal partial class EditorScope
    {
        private static string[] tokens;
        private static string[] selections;
        /// <summary>
        /// Returns the entry of selections at the position where token occurs in tokens, or an
        /// empty string when the token is absent or has no matching entry.
        /// </summary>
        internal static string ListSelection(string token)
        {
            string selection = "";

            int selectionIndex = Array.IndexOf(EditorScope.tokens, token);

            if (selectionIndex >= 0 && selectionIndex < EditorScope.selections.Length)
            {
                selection = EditorScope.selections[selectionIndex];
            }

            return selection;
        }
    }
}
