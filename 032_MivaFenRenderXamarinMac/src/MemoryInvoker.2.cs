/*
 * Builds a new MemoryInvoker and fills it with fixed data: a SelectProcess value from
 * ServerFactory.InsertToolbox, the ExtractStore flag, one zeroed PaneTree, one OutlineType per row
 * of a constant table, and four DetachContext entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class MemoryInvoker
    {

        static MemoryInvoker TestAssistant()
        {
            var contextRepo = new MemoryInvoker();
            contextRepo.SelectProcess = ServerFactory.InsertToolbox(1466);
            contextRepo.ExtractStore = true;
            contextRepo.InsertPlugin.Add(new PaneTree(0, 0, 0));

            // Each row holds three values; the middle one packs two fields that are split apart
            // when the OutlineType is built.
            var items = new ushort[,]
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
                { 65507, 0, 7711 }
            };

            // GetLength(0) counts rows, 22 here, so every row becomes exactly one OutlineType.
            int num = items.GetLength(0);
            for (int i = 0; i < num; i++)
            {
                // The low two bits of the middle value become the BuilderTree and the rest,
                // shifted right by two, the second argument; for example 29 gives 7 and 1, and 6
                // gives 1 and 2.
                contextRepo.ProcessPackage.Add(new OutlineType(items[i, 0], (ushort)((items[i, 1] >> 2) & 0xffff), (BuilderTree)(items[i, 1] & 0x3), items[i, 2]));
            }

            var rg = new ushort[]
            {
                575,
                574,
                597,
                7704,
            };

            // AddRange appends all four values in array order.
            contextRepo.DetachContext.AddRange(rg);

            return contextRepo;
        }



    }
}
