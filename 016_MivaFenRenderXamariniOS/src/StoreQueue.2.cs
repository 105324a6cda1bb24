/*
 * Builds a new StoreQueue from fixed data: it sets two fields, adds one MethodSerializer, turns
 * each row of a three-column ushort table into a ControlOptions entry in LoadToolbox, and appends
 * four values to UpdatePath.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class StoreQueue
    {
        /// <summary>
        /// Each call allocates and fills a separate instance, so callers never share one.
        /// </summary>
        private static StoreQueue CloseStore()
        {
            StoreQueue VarAttribute = new StoreQueue();
            VarAttribute.ReduceDeployment = ToolbarType.UnregisterClient(1466);
            VarAttribute.ListNetwork = true;
            VarAttribute.SortDevice.Add(new MethodSerializer(0, 0, 0));
            ushort[,] dic = new ushort[,]
            {
                { 0x2014, 0, 598 },
                { 0x2026, 0, 599 },
                { 0x2225, 0, 0x1e1c },
                { 0x3001, 0x06, 0 },
                { 0x3008, 0x1d, 584 },
                { 0x3010, 0x05, 594 },
                { 0x3013, 0, 0x1e1a },
                { 0x3014, 0x05, 582 },
                { 0x3016, 0x05, 592 },
                { 0xff01, 0, 578 },
                { 0xff08, 0x05, 580 },
                { 0xff0c, 0, 573 },
                { 0xff0e, 0, 0x1e1b },
                { 0xff1a, 0x05, 576 },
                { 0xff1d, 0, 0x1e1c },
                { 0xff1f, 0, 579 },
                { 0xff3b, 0, 0x1e1d },
                { 0xff3d, 0, 0x1e1e },
                { 0xff3f, 0, 600 },
                { 0xff5b, 0, 596 },
                { 0xff5d, 0x06, 0x02 },
                { 0xffe3, 0, 0x1e1f }
            };
            int i, num;
            // GetLength(0) is the row count, so the table's rows are added to LoadToolbox in table
            // order.
            for (i = 0, num = dic.GetLength(0); i < num; i++)
            {
                // The middle column packs two values. Bits above the lowest two become the second
                // argument, and the lowest two become the BitmapTable. For 0x1d that gives 7 and
                // 1.
                VarAttribute.LoadToolbox.Add(new ControlOptions(dic[i, 0], (ushort)((dic[i, 1] >> 2) & 0xffff), (BitmapTable)(dic[i, 1] & 0x03), dic[i, 2]));
            }

            ushort[] opponent = { 575, 574, 597, 0x1E18 };
            VarAttribute.UpdatePath.AddRange(opponent);
            return VarAttribute;
        }
    }
}
