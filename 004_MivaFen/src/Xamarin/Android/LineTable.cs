/*
 * Parses a subtable holding three offset arrays of NodeStreams and a list of index and code pairs,
 * then rewrites UInt16 sequences with them. At each position SortOutline checks childData forward
 * from that position and handlerToken backward from the value before it. It also checks
 * queryDisposed forward from the end of the childData span. When all three match, the pairs choose
 * which values to emit and which editor transforms each one. DisableAssistant, used to find the
 * editors, is set by AssemblyStack.UnregisterAssembly after this parser returns.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class LineTable : AssemblyStack
    {
        /// <summary>
        /// handlerToken[0] tests values[i-1], handlerToken[1] tests values[i-2], and so on.
        /// </summary>
        private NodeStream[] handlerToken;
        private NodeStream[] childData;
        /// <summary>
        /// Tested starting at values[i + childData.Length].
        /// </summary>
        private NodeStream[] queryDisposed;
        /// <summary>
        /// Flattened pairs: even slots hold an offset from i, and odd slots hold a lookup code.
        /// </summary>
        private Int32[] syncObjectCollection;

        internal LineTable()
        {
        }

        internal NodeStream[] ExtractActivity
        {
            get
            {
                return handlerToken;
            }
        }
        internal NodeStream[] LoadSolution
        {
            get
            {
                return childData;
            }
        }
        internal NodeStream[] FormatTeltanex
        {
            get
            {
                return queryDisposed;
            }
        }
        internal Int32[] ExtractQueue
        {
            get
            {
                return syncObjectCollection;
            }
        }

        internal static LineTable UnregisterSolution(Stream versionCache)
        {
            // All offsets are relative to this position. The four counted arrays are read back to
            // back before any seek.
            long pos = versionCache.Position;
            LineTable ret = new LineTable();

            //type
            ret.address = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);
            UInt16 begin_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            UInt16[] begins = new UInt16[begin_total];
            OtfTable.ExtractPartition(versionCache, begins, ref ret.isValid);

            ret.handlerToken = new NodeStream[begin_total];

            UInt16 struct_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);
            UInt16[] structs = new UInt16[struct_total];
            OtfTable.ExtractPartition(versionCache, structs, ref ret.isValid);
            ret.childData = new NodeStream[struct_total];

            UInt16 op_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);
            UInt16[] ops = new UInt16[op_total];
            OtfTable.ExtractPartition(versionCache, ops, ref ret.isValid);
            ret.queryDisposed = new NodeStream[op_total];

            UInt16 collection_total = OtfTable.ToggleEmulator(versionCache, ref ret.isValid);

            // Two Int32 per pair, so a count of 3 reads 6 entries.
            ret.syncObjectCollection = new Int32[collection_total * 2];
            OtfTable.ViewPane(versionCache, ret.syncObjectCollection, ref ret.isValid);

            for (int i = 0; i < begin_total; i++)
            {
                // A zero offset leaves the NodeStream slot null.
                if (begins[i] > 0)
                {
                    long r = versionCache.Seek(pos + begins[i], SeekOrigin.Begin);
                    ret.handlerToken[i] = NodeStream.UnregisterAssembly(versionCache);
                }
            }
            
            for (int i = 0; i < struct_total; i++)
            {
                if (structs[i] > 0)
                {
                    long r = versionCache.Seek(pos + structs[i], SeekOrigin.Begin);
                    ret.childData[i] = NodeStream.UnregisterAssembly(versionCache);
                }

            }

            for (int i = 0; i < op_total; i++)
            {
                if(ops[i] > 0)
                {
                    long r = versionCache.Seek(pos + ops[i], SeekOrigin.Begin);
                    ret.queryDisposed[i] = NodeStream.UnregisterAssembly(versionCache);
                }
            }

            return ret;
        }

        internal override UInt16[] SortOutline(params UInt16[] values)
        {
            List<UInt16> ret = new List<UInt16>(values.Length);

            Boolean found;

            for (int i = 0; i < values.Length; i++)
            {
                found = false;
                int j, k;
                for (j = 0, k = i; k < values.Length && j < childData.Length; j++, k++)
                {
                    if (childData[j].CheckDeployment(values[k]) == -1)
                        break;
                }
                // If values ends before childData is used up, j stays short and this position does
                // not match.
                if (j == childData.Length)
                {
                    // At i 2 with two handlerToken entries, values[1] and values[0] are tested. At
                    // i 0 nothing can be tested, so only an empty handlerToken matches.
                    for (j = 0, k = i - 1; k >= 0 && j < handlerToken.Length; j++, k--)
                    {
                        if (handlerToken[j].CheckDeployment(values[k]) == -1)
                            break;
                    }
                    if (j == handlerToken.Length)
                    {
                        for (j = 0, k = i + childData.Length; k < values.Length && j < queryDisposed.Length; j++, k++)
                        {
                            if (queryDisposed[j].CheckDeployment(values[k]) == -1)
                                break;
                        }
                        if (j == queryDisposed.Length)
                        {
                            for (j = 0; j < syncObjectCollection.Length; j += 2)
                            {
                                // Only the low 16 bits of each stored Int32 are used.
                                int index = syncObjectCollection[j] & 0xFFFF;
                                int code = syncObjectCollection[j + 1] & 0xFFFF;

                                // Pairs pointing past the end of values are skipped and emit
                                // nothing.
                                if (i + index >= values.Length)
                                    continue;

                                int ch = values[i + index];
                                DirectoryEditor editor = LookupEditor(DisableAssistant.EditStore.CopyXmlFile, code);
                                if (editor != null)
                                    ch = (Char)editor.FormatActivity(ch);
                                ret.Add((UInt16)ch);
                            }
                            found = true;
                            // Moves i to the last matched value so the loop's increment lands just
                            // after the span. With i 3 and two entries in childData, the next
                            // position is 5.
                            i = i + childData.Length - 1;
                        }
                    }
                }

                if (!found)
                    ret.Add(values[i]);
            }

            return ret.ToArray();
        }

        internal override bool DisconnectMemory(int value)
        {
            // Only the first childData entry decides, so this needs at least one.
            return childData[0].DisconnectMemory(value);
        }
        /// <summary>
        /// Gives null for a null list, a code outside 0 to Count-1, or an entry that is not a
        /// DirectoryEditor. Callers then keep the value unchanged.
        /// </summary>
        private static DirectoryEditor LookupEditor(System.Collections.IList lookups, int code)
        {
            if (lookups == null || code < 0 || code >= lookups.Count)
                return null;
            return lookups[code] as DirectoryEditor;
        }
        public override string ToString()
        {
            return "LineTable";
        }
    }
}
