/*
 * Builds a new ContextType with fixed settings, filling its QuoteMethod list from a constant table
 * and AllocateProject from a fixed code array.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Generic;

    internal partial class ContextType
    {
        private static ContextType CloneDisk()
        {
            ContextType context = new ContextType();
            context.SearchAspect = NodeResolver.TestPartition(1466);
            context.AllocateStub = true;
            context.UncheckPlugin.Add(new DeviceInvoker(0, 0, 0));
            UInt16[,] table = { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 }, };
            System.Int32 count;
            System.UInt16[] codes;
            {
                // GetLength(0) counts rows, 22 here, not the 66 cells that Length would give.
                count = table.GetLength(0);
                System.Int32 index = 0;
                for (; index < count; index++)
                {
                    // Each row's middle value packs two fields: the value shifted right by two,
                    // and its low two bits as the OptionsCollection; for example 29 gives 7 and 1.
                    context.QuoteMethod.Add(new QueueLoader(table[index, 0], (System.UInt16)((table[index, 1]) >> (2) & 65535), (OptionsCollection)((table[index, 1]) & 3), table[index, 2]));
                }
            }
            codes = new System.UInt16[] { 575, 574, 597, 7704 };
            // AddRange keeps the array's order, so 575 comes first.
            context.AllocateProject.AddRange(codes);
            return context;
        }
    }
}
