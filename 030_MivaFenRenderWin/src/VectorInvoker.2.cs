/*
 * Builds a preconfigured VectorInvoker. It sets two properties, seeds JoinBuilder with one zeroed
 * entry, turns each row of a fixed table into a NetworkConverter in ExtractMemory, and appends
 * four further codes to TestControl.
 */
using MivaFen.Render.Win;

namespace MivaFen.Render.Win
{
    internal partial class VectorInvoker
    {
        private static VectorInvoker AllocateDevice()
        {
            VectorInvoker invoker;
            invoker = new VectorInvoker();
            invoker.LoadRegistry = Addin.NavigateActivity(45844);
            invoker.ReduceMemory = true;
            invoker.JoinBuilder.Add(new ImageEventArgs(0, 0, 0));

            // Each row holds three values, and the middle one packs two fields that the loop below
            // splits apart.
            ushort[,] entries = new ushort[,]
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

            int count;
            ushort[] extraCodes;
            count = entries.GetLength(0);

            for (int index = 0; index < count; index++)
            {
                // Bits above the lowest two become the second argument, and the low two bits
                // select the NetworkCollection; for row {12296, 29, 584}, 29 >> 2 gives 7 and 29 &
                // 3 gives 1.
                invoker.ExtractMemory.Add(new NetworkConverter(entries[index, 0], (ushort)(entries[index, 1] >> 2 & 65535), (NetworkCollection)(entries[index, 1] & 3), entries[index, 2]));
            }

            extraCodes = new ushort[] { 575, 574, 597, 7704 };
            // These codes are added after the table, so they come after anything TestControl
            // already holds.
            invoker.TestControl.AddRange(extraCodes);

            return invoker;
        }
    }
}
