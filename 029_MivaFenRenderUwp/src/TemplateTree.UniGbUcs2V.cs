/*
 * Builds and returns a TemplateTree filled from fixed tables: it sets its name string and flag,
 * adds one OutlineTable, turns each row of a three-column table into a DomainService, and appends
 * a short number list to DisconnectDatabase.
 */
namespace MivaFen.Render.Uwp;

using System.Collections.Generic;

internal partial class TemplateTree
{
    static TemplateTree SortCondition()
    {
        var cmap = new TemplateTree();
        cmap.OrderStore = "UniGB-UCS2-V";
        cmap.CloseServer = true;

        cmap.ReplaceTreeNode.Add(new OutlineTable(0, 0, 0));

        ushort[,] data =
        {
            { 0x2014, 0, 598 }, { 0x2026, 0, 599 }, { 0x2225, 0, 7708 }, { 0x3001, 6, 0 }, { 0x3008, 29, 584 },
            { 0x3010, 5, 594 }, { 0x3013, 0, 7706 }, { 0x3014, 5, 582 }, { 0x3016, 5, 592 }, { 0xFF01, 0, 578 },
            { 0xFF08, 5, 580 }, { 0xFF0C, 0, 573 }, { 0xFF0E, 0, 7707 }, { 0xFF1A, 5, 576 }, { 0xFF1D, 0, 7708 },
            { 0xFF1F, 0, 579 }, { 0xFF3B, 0, 7709 }, { 0xFF3D, 0, 7710 }, { 0xFF3F, 0, 600 }, { 0xFF5B, 0, 596 },
            { 0xFF5D, 6, 2 }, { 0xFFE3, 0, 7711 },
        };

        for (int x = 0, xC = data.GetLength(0); x < xC; ++x)
        {
            // The middle column packs two values, the bits above the lowest two and the low two
            // bits as the MethodCollection, so 29 yields 7 and 1.
            cmap.DisconnectStream.Add(new DomainService(data[x, 0], ((ushort)((data[x, 1] >> 2) & 0xFFFF)), (MethodCollection)(data[x, 1] & 3), data[x, 2]));
        }

        ushort[] arr =
        {
            575, 574, 597, 7704
        };
        cmap.DisconnectDatabase.AddRange(arr);
        return cmap;
    }
}
