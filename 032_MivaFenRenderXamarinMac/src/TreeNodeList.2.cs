/*
 * Builds a preconfigured TreeNodeList from fixed data: it sets two properties, seeds ClonePackage
 * with one ServerStream built from zeros, turns each row of a three-column table into a
 * FormManager entry, and appends four values to DisposeMenuItem.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TreeNodeList
    {
        private static TreeNodeList FreeServer()
        {
            var list = new TreeNodeList();
            list.ToggleBuilder = ComponentLoader.AttachToolbar(1466);
            list.SearchDeployment = true;
            list.ClonePackage.Add(new ServerStream(0, 0, 0));
            var unicodeMap = new ushort[,] { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
            for (int row = 0, count = unicodeMap.GetLength(0); row < count; row++)
            {
                // The middle column packs two values: the bits above the lowest two become the
                // second argument, and the lowest two bits become the BookmarkDesigner; for
                // example, 6 gives 1 and 2.
                list.DisconnectPartition.Add(new FormManager(
                unicodeMap[row, 0],
                (ushort)(unicodeMap[row, 1] >> 2 & ushort.MaxValue),
                (BookmarkDesigner)(unicodeMap[row, 1] & 3),
                unicodeMap[row, 2]));
            }
            list.DisposeMenuItem.AddRange(new ushort[] { 575, 574, 597, 7704 });
            return list;
        }
    }
}
