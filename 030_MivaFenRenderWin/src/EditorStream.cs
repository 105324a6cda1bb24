/*
 * Builds one preconfigured EditorStream by filling its collections from a fixed table and a fixed
 * code list, then returns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class EditorStream
    {
        private static EditorStream ListDockingPane()
        {
            var result = new EditorStream
            {
                AttachLine = ActivityQueue.FindBitmap(45844),
                ListMethod = true,
            };

            result.PublishAssembly.Add(new ToolboxResolver(0, 0, 0));
            var tableDef = new ushort[,]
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
            // GetLength(0) counts the 22 rows rather than the 66 cells, so each three-column row
            // yields one ToolbarStack.
            var rows = tableDef.GetLength(0);
            for (var i = 0; i < rows; i++)
            {
                // The middle column packs two values: the bits above the lowest two become the
                // second argument, and the lowest two bits become the TeltanexProvider. So 29
                // gives 7 and 1, 6 gives 1 and 2, and 5 gives 1 and 1.
                result.EditConfig.Add(new ToolbarStack(tableDef[i, 0], (ushort)((tableDef[i, 1] >> 2) & 0xFFFF), (TeltanexProvider)(tableDef[i, 1] & 0x3), tableDef[i, 2]));
            }

            // These four codes are appended to ProcessTreeNode in the order listed.
            var exclusions = new ushort[] {575, 574, 597, 7704};
            result.ProcessTreeNode.AddRange(exclusions);
            return result;
        }
    }
}
