/*
 * Builds a preconfigured PathSet in a private static factory: it sets a name string and a flag,
 * seeds one all-zero VectorStack, turns each row of a three-column table into a DatabaseLayout,
 * and appends four extra codes.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    partial class PathSet
    {
        private static PathSet FreeOutline()
        {
            PathSet result = new PathSet();
            result.AllocateTreeNode = "UniGB-UCS2-V";
            result.FreePane = true;

            result.ReduceCommand.Add(new VectorStack(0, 0, 0));

            ushort[,] mappings = new ushort[,] { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };

            // GetLength(0) gives the row count, 22 here, so each three-value row yields one entry.
            int count = mappings.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // The middle column packs two values: its low two bits become the ViewStream and
                // the rest, shifted right by two, the second argument; 29 gives 7 and 1.
                result.SearchMenuItem.Add(new DatabaseLayout(mappings[i, 0], (ushort)((mappings[i, 1] >> 2) & 0xFFFF), (ViewStream)(mappings[i, 1] & 3), mappings[i, 2]));
            }


            ushort[] extraCodes = new ushort[] { 575, 574, 597, 7704 };
            result.QuoteIcon.AddRange(extraCodes);

            return result;
        }
    }
}
