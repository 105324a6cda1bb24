/*
 * Builds and returns a preset ImageTable from fixed data: a page picked by number, one
 * ComponentEditor, EmulatorStream entries unpacked from a three-column table, and four trailing
 * values. Each call creates a new instance, and no state is shared between calls.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ImageTable
    {
        private static ImageTable SelectStub()
        {
            var i = new ImageTable();

            i.HideStub = AspectStack.SelectPage(1466);

            i.IncreasePackage = true;

            i.SplitAspect.Add(new ComponentEditor(0, 0, 0));

            ushort[,] toBeInsertAfter = {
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

            // GetLength(0) counts the rows, so rows can be added or removed without changing the
            // loop.
            var count = toBeInsertAfter.GetLength(0);
            for (int idx = 0; idx < count; ++idx)
            {
                // The middle column packs two values. Because shift binds tighter than &, the
                // first is (v >> 2) & 0xFFFF and the StreamDesigner is v & 3. For example, row
                // {12296, 29, 584} gives EmulatorStream(12296, 7, (StreamDesigner)1, 584).
                i.SaveOutline.Add(new EmulatorStream(toBeInsertAfter[idx, 0], (ushort)(toBeInsertAfter[idx, 1] >> 2 & 0xFFFF), (StreamDesigner)(toBeInsertAfter[idx, 1] & 0x0003), toBeInsertAfter[idx, 2]));
            }
            ushort[] toBeInsertAfterEnd = { 575, 574, 597, 7704 };

            // AddRange appends these four values in the order listed.
            i.UncheckBookmark.AddRange(toBeInsertAfterEnd);
            return i;
        }
    }
}
