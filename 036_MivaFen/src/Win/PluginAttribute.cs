/*
 * Parses a CBLC-tagged header of two ushorts and a uint count, then parses that many FunctionTable
 * entries, each given the table's start position. ProcessCommand searches the parsed tree: first a
 * FunctionTable whose range holds the element, then a FileLayout inside it whose range holds it.
 * It then asks that FileLayout's subtable for the value.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class PluginAttribute : OtfTable
    {

        private ushort wrapperCount;
        private ushort propStoreHeader;

        private FunctionTable[] handlerHandle;

        internal PluginAttribute()
        {
            tag = (int)OtfTableTag.CBLC;
        }

        internal static PluginAttribute CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            PluginAttribute result = new PluginAttribute();

            if (length > 0)
            {
                result.IsValid = ((startPosition + length) <= value.Length);
            }

            result.wrapperCount = DetachMethod(value, ref result.isValid);
            result.propStoreHeader = DetachMethod(value, ref result.isValid);

            uint scriptListOffset = EnableFile(value, ref result.isValid);
            // The count is capped by the bytes left in the stream. A larger count marks the table
            // invalid and parses no entries: with 40 bytes left, a count of 50 gives an empty
            // array.
            if (scriptListOffset > value.Length - value.Position)
            {
                result.isValid = false;
                scriptListOffset = 0;
            }
            result.handlerHandle = new FunctionTable[scriptListOffset];

            for (int i = 0; i < scriptListOffset; i++)
            {
                result.handlerHandle[i] = FunctionTable.CheckDialog(value, 0, (uint)startPosition);
            }

            return result;
        }

        internal void ProcessCommand(ushort element, out uint value, out ushort error)
        {
            value = 0;
            error = 0;

            // Both ranges are inclusive at each end, and the first match wins. If an outer range
            // holds the element but none of its FileLayouts do, the search moves on to the next
            // FunctionTable. With no match, both outputs stay 0.
            for (int i = 0; i < handlerHandle.Length; i++)
            {
                if (handlerHandle[i].ResolveRegistry <= element)
                {
                    if (element <= handlerHandle[i].ReplaceServer)
                    {
                        FileLayout[] subtables = handlerHandle[i].DisconnectReference;

                        for (int j = 0; j < subtables.Length; j++)
                        {
                            if (subtables[j].ExtractComponent <= element && element <= subtables[j].AddAddin)
                            {
                                // value is the header's OrderSelection plus the subtable's
                                // TestMethod result for the element's offset from
                                // ExtractComponent, which is never above element here.
                                value = subtables[j].EditMenuItem.DeleteAssistant.OrderSelection + subtables[j].EditMenuItem.TestMethod(element, subtables[j].ExtractComponent);
                                error = subtables[j].EditMenuItem.DeleteAssistant.DeploySelection;
                                return;
                            }
                        }
                    }
                }
            }            
        }
    }
}
