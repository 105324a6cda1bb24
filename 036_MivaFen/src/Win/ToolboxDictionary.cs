/*
 * A lookup table whose subtables are parsed by kind and then applied as a chain. PrintComponent
 * reads the shared header through DirectoryContext.AttachCommand, seeks to each subtable offset
 * and picks the parser from the kind value. DisableClient and CloseReference pass a glyph, or a
 * glyph array, through every subtable in order, each one taking the previous one's output.
 * AspectSerializer reaches these tables by index when it applies its rule records.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ToolboxDictionary : DirectoryContext
    {
        /// <summary>
        /// One parsed subtable per header offset, in header order.
        /// </summary>
        FunctionQueue[] logHeader;

        internal ToolboxDictionary()
        {
        }

        internal FunctionQueue[] ProcessPackage
        {
            get { return logHeader; }
            set { logHeader = value; }
        }

        internal static ToolboxDictionary PrintComponent(Stream activeMessage, int nextReason, MemoryDictionary activeLock)
        {
            long ruleID = activeMessage.Position;
            ToolboxDictionary prvPvgScript = new ToolboxDictionary();
            // Optional bounds check: a positive length resets validity to whether the table fits
            // in the stream.
            if (nextReason > 0)
            {
                prvPvgScript.IsValid = ruleID + nextReason <= activeMessage.Length;
            }

            DirectoryContext.AttachCommand(prvPvgScript, activeMessage);

            // Set only by kind 7, whose parser reports the kind of the subtable it wraps through
            // this out value.
            ushort searchClient = 0;
            prvPvgScript.logHeader = new FunctionQueue[prvPvgScript.childUri.Length];
            for (int i = 0; i < prvPvgScript.childUri.Length; i++)
            {
                // Subtable offsets are relative to the table start recorded before the header was
                // read.
                long visiblePartition = activeMessage.Seek(ruleID + prvPvgScript.childUri[i], SeekOrigin.Begin);
                switch (prvPvgScript.childCancel)
                {
                    case 1:
                        prvPvgScript.logHeader[i] = TextFile.PrintComponent(activeMessage);
                        break;
                    case 2:
                        prvPvgScript.logHeader[i] = GroupManager.PrintComponent(activeMessage);
                        break;
                    case 3:
                        prvPvgScript.logHeader[i] = NetworkCollection.PrintComponent(activeMessage);
                        break;
                    case 4:
                        prvPvgScript.logHeader[i] = ResourceProvider.PrintComponent(activeMessage);
                        break;
                    case 5:
                        prvPvgScript.logHeader[i] = BuilderLoader.PrintComponent(activeMessage, activeLock);
                        break;
                    case 6:
                        prvPvgScript.logHeader[i] = ConnectionAttribute.PrintComponent(activeMessage, activeLock);
                        break;
                    case 7:
                        prvPvgScript.logHeader[i] = RegistryContext.PrintComponent(activeMessage, activeLock, out searchClient);
                        break;
                    // Kind 8 is not parsed; reading such a table throws NotSupportedException.
                    case 8:
                        throw new NotSupportedException();
                }

                // ClonePane records the effective kind: the wrapped kind for kind 7, otherwise the
                // table's own kind. Example: a kind 7 table wrapping kind 1 stores 1 in each
                // subtable.
                prvPvgScript.logHeader[i].ClonePane = prvPvgScript.childCancel == 7 ? searchClient : prvPvgScript.childCancel;
            }
            return prvPvgScript;
        }

        /// <summary>
        /// True when the effective kind is 8, either directly or through kind 7 whose first
        /// subtable recorded 8. A kind 7 table with no subtables gives false.
        /// </summary>
        internal override bool UpdateEditor()
        {
            if (childCancel == 7)
            {
                if (logHeader.Length != 0)
                {
                    return logHeader[0].ClonePane == 8; 
                }
                return false;
            }
            else
            {
                return childCancel == 8; 
            }
        }

        /// <summary>
        /// Stops at the first subtable that returns true. Returns false when there are no subtables
        /// or none of them accepts the value.
        /// </summary>
        internal override bool ConnectPlugin(int activeMessage)
        {
            bool removeFunction = false;
            for (int index = 0; index < logHeader.Length; index++)
            {
                removeFunction = logHeader[index].ConnectPlugin(activeMessage);
                if (removeFunction)
                {
                    break;
                }
            }

            return removeFunction;
        }

        /// <summary>
        /// Passes the value through every subtable in order. Example: if the first maps 10 to 20
        /// and the second maps 20 to 30, the result for 10 is 30. With no subtables the input comes
        /// back unchanged.
        /// </summary>
        internal int DisableClient(int activeMessage)
        {
            int findFunction = activeMessage;
            for (int index = 0; index < logHeader.Length; index++)
            {
                findFunction = logHeader[index].DisableClient(findFunction);
            }
            return findFunction;
        }

        /// <summary>
        /// Chains a whole array the same way: each subtable receives the previous result, and the
        /// input is returned as it is when there are no subtables.
        /// </summary>
        internal ushort[] CloseReference(ushort[] activeMessage)
        {
            ushort[] childCancel = activeMessage;
            for (int index = 0; index < logHeader.Length; index++)
            {
                childCancel = logHeader[index].CloseReference(childCancel);
            }

            return childCancel;
        }

        /// <summary>
        /// Returns a string from ImageEditor.HideConnection chosen by the kind value; any kind
        /// outside 1 to 8 keeps the default string.
        /// </summary>
        public override String ToString()
        {
            String namesSet = ImageEditor.HideConnection(163634);
            switch (childCancel)
            {
                case 1:
                    namesSet = ImageEditor.HideConnection(164765);
                    break;
                case 2:
                    namesSet = ImageEditor.HideConnection(164778);
                    break;
                case 3:
                    namesSet = ImageEditor.HideConnection(164795);
                    break;
                case 4:
                    namesSet = ImageEditor.HideConnection(164814);
                    break;
                case 5:
                    namesSet = ImageEditor.HideConnection(164831);
                    break;
                case 6:
                    namesSet = ImageEditor.HideConnection(164846);
                    break;
                case 7:
                    namesSet = ImageEditor.HideConnection(164877);
                    break;
                case 8:
                    namesSet = ImageEditor.HideConnection(164920);
                    break;
            }

            return namesSet;
        }
    }
}
