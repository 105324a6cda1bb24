/*
 * Keeps, for each integer code, a glyph name and a numeric mark, and answers lookups from them.
 * Names come from the seeding constructor or CloneReference, and marks come from seeding or
 * CloseDockingPane. Enable and ResolveAspect test the marks. FindPlugin returns the stored name as
 * characters, but swaps single ligature characters for ClientSettings strings. The overrides that
 * convert strings or bytes return fixed empty results.
 */
using System.Collections.Generic;



using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    internal class BuilderToken : ActivatorToken
    {

        /// <summary>
        /// Mark per code. A code missing from this map makes both Enable and ResolveAspect return
        /// false.
        /// </summary>
        private Dictionary<int, int> nodePosition;
        private Dictionary<int, string> lastCaption;

        /// <summary>
        /// Mark that replaces every CloseDockingPane argument. The value -1 means no override, so
        /// the caller's value is stored.
        /// </summary>
        private int outputList = -1;

        internal BuilderToken()
        {
            lastCaption = new Dictionary<int, string>();
            nodePosition = new Dictionary<int, int>();
        }

        /// <summary>
        /// A TeltanexTable seeds names and mark 1 for all codes 0..255; an IconInfo instead forces
        /// mark 2 on every later CloseDockingPane call.
        /// </summary>
        internal BuilderToken(PdfEncoding syncObjectHandle)
            : this()
        {
            if (syncObjectHandle is TeltanexTable)
            {
                char[] firstNode = null;
                // Each of the 256 codes gets its own string copy of the table's name and mark 1.
                // Enable is then true for all of them, and ResolveAspect stays false until a later
                // CloseDockingPane changes a mark.
                for (int nodeInstance = 0; nodeInstance < 256; nodeInstance++)
                {
                    firstNode = ((TeltanexTable)syncObjectHandle).FindPlugin(nodeInstance);
                    lastCaption[nodeInstance] = new string(firstNode);
                    nodePosition[nodeInstance] = 1;
                }
            }
            else if (syncObjectHandle is IconInfo)
            {
                outputList = 2;
            }
        }

        internal bool ReduceResource
        {
            // True while no code has a glyph name, e.g. before seeding or after construction from
            // a non-TeltanexTable encoding.
            get { return lastCaption.Count == 0; }
        }

        internal bool Enable(int syncObjectHandle)
        {
            bool returnValue = false;
            // Mark 1 is enough on its own, while any other mark, such as 2, also needs a stored
            // name. For example, mark 2 with no CloneReference for that code gives false.
            if (nodePosition.ContainsKey(syncObjectHandle))
            {
                if (nodePosition[syncObjectHandle] == 1)
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = lastCaption.ContainsKey(syncObjectHandle);
                }
            }
            return returnValue;
        }

        internal bool ResolveAspect(int syncObjectHandle)
        {
            bool returnValue = false;
            if (nodePosition.ContainsKey(syncObjectHandle))
            {
                if (nodePosition[syncObjectHandle] == 2)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        internal void CloseDockingPane(int syncObjectHandle, int firstNode)
        {
            if (outputList == -1)
            {
                nodePosition[syncObjectHandle] = firstNode;
            }
            else
            {
                // After construction from an IconInfo, CloseDockingPane(65, 1) stores 2, so
                // ResolveAspect(65) becomes true.
                nodePosition[syncObjectHandle] = outputList;
            }
        }

        internal override void CloneReference(int syncObjectHandle, string firstNode)
        {
            // Replaces any earlier name for the code, so ReduceResource turns false after the
            // first call.
            lastCaption[syncObjectHandle] = firstNode;
        }

        internal override int UncheckGroup(char syncObjectHandle)
        {
            // Every character maps to -1, and no reverse lookup through lastCaption is done.
            return -1;
        }

        internal override char[] FindPlugin(int syncObjectHandle)
        {
            string sync = "";
            // A code without a name falls through as an empty string and yields an empty array.
            if (lastCaption.ContainsKey(syncObjectHandle))
                sync = lastCaption[syncObjectHandle];

            // Only code 0 compares its name against this ClientSettings value and clears it on a
            // match.
            if (syncObjectHandle == 0)
                if (sync == ClientSettings.CloneDirectory(127024)) sync = "";

            if (sync != null)
                switch (sync.Length)
                {
                    // A name is replaced by a ClientSettings string only when it is exactly one of
                    // these seven Unicode ligature characters. Longer names and other single
                    // characters are returned unchanged.
                    case 1:
                        switch (sync[0])
                        {
                            case 'ﬀ':
                                sync = ClientSettings.CloneDirectory(499289);
                                break;
                            case 'ﬁ':
                                sync = ClientSettings.CloneDirectory(129310);
                                break;
                            case 'ﬂ':
                                sync = ClientSettings.CloneDirectory(129315);
                                break;
                            case 'ﬃ':
                                sync = ClientSettings.CloneDirectory(499294);
                                break;
                            case 'ﬄ':
                                sync = ClientSettings.CloneDirectory(499301);
                                break;
                            case 'ﬅ':
                                sync = ClientSettings.CloneDirectory(619815);
                                break;
                            case 'ﬆ':
                                sync = ClientSettings.CloneDirectory(499308);
                                break;
                        }
                        break;
                }
            return sync.ToCharArray();
        }

        /// <summary>
        /// Returns null for every name, so this type gives no byte form for a string.
        /// </summary>
        internal override byte[] DisableDevice(string syncObjectHandle)
        {
            return null;
        }

        internal override int DisableDevice(string syncObjectHandle, byte[] firstNode, int nodeInstance)
        {
            return 0;
        }

        /// <summary>
        /// Byte input likewise yields null here, and the overload above always reports 0.
        /// </summary>
        internal override string NavigateLine(byte[] syncObjectHandle, int firstNode, int nodeInstance)
        {
            return null;
        }
    }
}
