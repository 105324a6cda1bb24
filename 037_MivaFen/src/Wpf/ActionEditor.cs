/*
 * Adds per-code overrides on top of the DirectoryTable mapping. Single-character replacements go
 * into the inherited table, and longer strings are kept in a dictionary that lookups check first.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class ActionEditor : DirectoryTable
    {
        private Dictionary<int, char[]> uriHeader;

        internal ActionEditor()
        {
            uriHeader = new Dictionary<int, char[]>();
            name = MemoryInfo.BatchBuildMethod(609647);
        }

        internal override void CopyDevice(int handlerHeader, string timerID)
        {
            // A one-character value fits the one slot per code in the base string. Any other
            // length, including empty, is stored aside so the base table's positions stay aligned.
            if (timerID.Length == 1)
            {
                base.CopyDevice(handlerHeader, timerID);
            }
            else
            {
                uriHeader[handlerHeader] = timerID.ToCharArray();
            }
        }

        internal override char[] OpenToolbar(int handlerHeader)
        {
            if (uriHeader.ContainsKey(handlerHeader))
            {
                return uriHeader[handlerHeader];
            }
            else
            {
                return base.OpenToolbar(handlerHeader);
            }
        }
    }
}
