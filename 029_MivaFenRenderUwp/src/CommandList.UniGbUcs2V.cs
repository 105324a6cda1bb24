/*
 * Builds a new CommandList named "UniGB-UCS2-V" with the activator flag set, one zeroed
 * AddinCollection, one ComponentOptions per table row, and four fixed OpenDrive values.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal partial class CommandList
    {
        private static CommandList UpdateControl()
        {
            CommandList cmapCidDef = new CommandList();

            cmapCidDef.DisposeOutline = "UniGB-UCS2-V";
            cmapCidDef.DetachActivator = true;
            cmapCidDef.IncreaseStub.Add(new AddinCollection(0, 0, 0));

            // Each row holds a first value, a packed value and a last value; the first and last
            // pass into ComponentOptions unchanged.
            ushort[,] vectorPools = new ushort[,]
            {
                {8212, 0, 598},
                {8230, 0, 599},
                {8741, 0, 7708},
                {12289, 6, 0},
                {12296, 29, 584},
                {12304, 5, 594},
                {12307, 0, 7706},
                {12308, 5, 582},
                {12310, 5, 592},
                {65281, 0, 578},
                {65288, 5, 580},
                {65292, 0, 573},
                {65294, 0, 7707},
                {65306, 5, 576},
                {65309, 0, 7708},
                {65311, 0, 579},
                {65339, 0, 7709},
                {65341, 0, 7710},
                {65343, 0, 600},
                {65371, 0, 596},
                {65373, 6, 2},
                {65507, 0, 7711}
            };
            int NumberOfRows = vectorPools.GetLength(0);
            for (int n = 0; n < NumberOfRows; n++)
            {
                // The middle column splits into the bits above the low two and the low two bits,
                // so 29 gives 7 and VectorStack 1; rows are added in table order.
                cmapCidDef.AddContext.Add(new ComponentOptions(vectorPools[n, 0], (ushort)(vectorPools[n, 1] >> 2 & 0xFFFF), (VectorStack)(vectorPools[n, 1] & 3), vectorPools[n, 2]));
            }

            // AddRange appends these values in the order written.
            ushort[] pairs = { 575, 574, 597, 7704 };
            cmapCidDef.OpenDrive.AddRange(pairs);

            return cmapCidDef;
        }
    }
}
