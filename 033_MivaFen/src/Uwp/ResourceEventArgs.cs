/*
 * Builds one fixed lookup description: a name, a flag, one PageService and two lists. The private
 * factory fills these from an in-code table, unpacking each packed row into a ConditionType and
 * then appending a separate list of extra values.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp {
    internal class ResourceEventArgs {
        internal string NavigateEditor { get; set; }

        internal bool JoinToolbox { get; set; }

        internal List<PageService> CopyImage { get; } = new List<PageService>();

        internal List<ConditionType> CheckEmulator { get; } = new List<ConditionType>();

        internal List<ushort> ExtractSelection { get; } = new List<ushort>();

        private static ResourceEventArgs DetachDirectory() {
            ResourceEventArgs result = new ResourceEventArgs();
            result.NavigateEditor = "UniGB-UCS2-V";
            result.JoinToolbox = true;
            result.CopyImage.Add(new PageService(0, 0, 0));
            ushort[,] entries = new ushort[,] { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
            for (int c = entries.GetLength(0), i = 0; i < c; i++) {
                // The middle column packs two fields. The bits above the lowest two become the
                // second argument, and the low two bits become the ReferenceContext. For the row
                // {12296, 29, 584}, 29 >> 2 gives 7 and 29 & 3 gives 1.
                result.CheckEmulator.Add(new ConditionType(entries[i, 0], (ushort)(entries[i, 1] >> 2 & 0xFFFF), (ReferenceContext)(entries[i, 1] & 3), entries[i, 2]));
            }
            ushort[] extraGlyphs = {575, 574, 597, 7704};
            result.ExtractSelection.AddRange(extraGlyphs);
            return result;
        }
    }
}
