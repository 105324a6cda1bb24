/*
 * Reads an index subtable body holding a uint size per entry, a GroupProvider and a list of ushort
 * ids. ClearToolbox answers with the id's position in that list times the size.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ToolboxSerializer : Connection
    {
        private uint nextVersion;

        private GroupProvider windowPosition;

        private ushort[] lastFont;

        internal ToolboxSerializer()
        {

        }

        internal static ToolboxSerializer SelectMenu(Stream namesList)
        {
            ToolboxSerializer table = new ToolboxSerializer();

            table.nextVersion = OrderToolbox(namesList, ref table.isValid);
            table.windowPosition = GroupProvider.SelectMenu(namesList, 0);
            uint lookupListCount = OrderToolbox(namesList, ref table.isValid);
            table.lastFont = new ushort[lookupListCount];
            DisconnectSymbol(namesList, table.lastFont, ref table.isValid);

            return table;
        }

        internal override uint ClearToolbox(ushort namesList, ushort nextUri)
        {
            int index = Array.IndexOf(lastFont, namesList);
            // Example: ids 5, 9, 12 with size 40 give 80 for id 12. An unlisted id gives 0, the
            // same as the first listed id, and the second parameter is not used.
            return index != -1? (uint)(index * nextVersion) : 0;
        }
    }
}
