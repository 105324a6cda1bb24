/*
 * Builds a preconfigured PaneEditor by setting its fields and adding one all-zero NetworkLoader.
 * It then turns each row of a ushort table into a MemoryDesigner and appends four extra codes to
 * ShowIcon.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf{
    internal partial class PaneEditor{
        static PaneEditor JoinDisk(){
            PaneEditor result = new PaneEditor();
            result.RegisterSymbol = ReferenceConverter.ShowStub(607743);
            result.SearchGroup = true;
            result.HideCommand.Add(new NetworkLoader(0, 0, 0));
            ushort[, ] mappings = new ushort[, ]{{8212, 0, 598}, {8230, 0, 599}, {8741, 0, 7708}, {12289, 6, 0}, {12296, 29, 584}, {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708}, {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596}, {65373, 6, 2}, {65507, 0, 7711}};
            int count, i;
            for (count = mappings.GetLength(0), i = 0; i < count; i++){
                // The middle column packs two values. Its low two bits become the PathHelper, and
                // the bits above them become the second argument. For example, 29 yields
                // PathHelper 1 and 7.
                result.SplitAddin.Add(new MemoryDesigner(mappings[i, 0], (ushort)(mappings[i, 1] >> 2 & 65535), (PathHelper)(mappings[i, 1] & 3), mappings[i, 2]));
            }

            ushort[] extraCodes = new ushort[]{575, 574, 597, 7704};
            result.ShowIcon.AddRange((IEnumerable<ushort>)extraCodes);
            return result;
        }
    }
}
