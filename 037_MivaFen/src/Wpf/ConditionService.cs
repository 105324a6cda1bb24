/*
 * Stores per-code character sequences longer than one character in its own dictionary, so
 * UpdateWindow returns a stored array first and otherwise falls back to the base table.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class ConditionService : XmlFileSite
    {
        Dictionary<int, Char[]> multiCharCodes;
        internal ConditionService()
        {
            multiCharCodes = new Dictionary<int, char[]>();
            name = FunctionContext.SearchEditor(609647);
        }
        internal override void CleanBuilder(int code, string text)
        {
            if (text.Length == 1)
            {
                base.CleanBuilder(code, text);
                return;
            }

            // Empty text also ends up here as an empty array, and a repeated code overwrites its
            // earlier entry.
            multiCharCodes[code] = text.ToCharArray();
        }
        internal override char[] UpdateWindow(int code)
        {
            if (multiCharCodes.ContainsKey(code))
                return multiCharCodes[code];
            return base.UpdateWindow(code);
        }
    }
}
