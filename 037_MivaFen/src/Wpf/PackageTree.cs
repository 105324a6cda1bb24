/*
 * Builds and returns a new PackageTree from fixed tables: it sets two properties, adds one
 * MemoryStream entry, turns each row of a three-column table into a LineCollection in PrintDisk,
 * and appends four values to DeployOutline.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal partial class PackageTree
    {
        private static PackageTree RebuildTeltanex()
        {
            PackageTree obj = new PackageTree();
            obj.ProcessAssistant = FunctionContext.SearchEditor(607743);
            obj.BatchBuildPage = true;
            obj.SelectControl.Add(new MemoryStream(0, 0, 0));
            // Each row holds a first value, a packed middle value and a third value that is passed
            // through unchanged.
            ushort[,] array = new ushort[,]
            {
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
            // GetLength(0) gives the row count, 22, rather than the 66 elements.
            var count = array.GetLength(0);
            for (var i = 0; i < count; i++)
            {
                // The middle column is split: its low two bits become the XmlFileCollection and
                // the remaining bits, shifted right by two, become the second argument, so the row
                // {12296, 29, 584} yields 7 and 1.
                obj.PrintDisk.Add(new LineCollection(
                    array[i, 0], (ushort)((array[i, 1] >> 2) & 0xFFFF), (XmlFileCollection)(array[i, 1] & 0x03), array[i, 2]));
            }
            ushort[] array2 = new ushort[] { 575, 574, 597, 7704 };
            obj.DeployOutline.AddRange(array2);
            return obj;
        }
    }
}
