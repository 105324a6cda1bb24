/*
 * Builds a preset DeviceList: CloneDisk sets two properties, adds one zeroed ComponentStack,
 * unpacks a fixed three-column table into BookmarkTable entries on QuoteMethod, then appends four
 * codes to AllocateProject.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace MivaFen.Wpf
{
    internal partial class DeviceList
    {
        private static DeviceList CloneDisk()
        {
            DeviceList result = new DeviceList();
            result.SearchAspect = CommanselneNoer.TestPartition(607743);
            result.AllocateStub = true;
            result.UncheckPlugin.Add(new ComponentStack(0, 0, 0));
            // Each row holds a first value, a packed middle value and a third value, passed in
            // that order to BookmarkTable.
            ushort[,] mappings = new ushort[,] {
                { 8212, 0, 598 },
                { 8230, 0, 599 },
                { 8741, 0, 7708 },
                { 12289, 6, 0 },
                { 12296, 29, 584 },
                { 12304, 5, 594 },
                { 12307, 0, 7706 },
                { 12308, 5, 582 },
                { 12310, 5, 592 },
                { 65281, 0, 578 },
                { 65288, 5, 580 },
                { 65292, 0, 573 },
                { 65294, 0, 7707 },
                { 65306, 5, 576 },
                { 65309, 0, 7708 },
                { 65311, 0, 579 },
                { 65339, 0, 7709 },
                { 65341, 0, 7710 },
                { 65343, 0, 600 },
                { 65371, 0, 596 },
                { 65373, 6, 2 },
                { 65507, 0, 7711 },
            };
            int count, index;
            for (count = mappings.GetLength(0), index = 0; index < count; index++)
            {
                // The low two bits of the middle column become the ProjectSettings value and the
                // rest, shifted down by two, the second argument; for example 29 gives 29 >> 2 = 7
                // and 29 & 3 = 1.
                result.QuoteMethod.Add(new BookmarkTable(mappings[index, 0], (ushort)(mappings[index, 1] >> 2 & ushort.MaxValue), (ProjectSettings)(mappings[index, 1] & 3), mappings[index, 2]));
            }
            // These codes go into AllocateProject as they are, with no unpacking.
            ushort[] extraCodes = new ushort[] { 575, 574, 597, 7704 };
            result.AllocateProject.AddRange(extraCodes);
            return result;
        }
    }
}
