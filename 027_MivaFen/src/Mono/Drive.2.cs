/*
 * Builds a preconfigured Drive from constant tables: it sets two properties, seeds one
 * DiskDictionary entry, expands a packed ushort table into ComponentLoader entries and appends
 * four ushort values to ListOutline.
 */
namespace MivaFen.Mono {
    
    internal partial class Drive {
        
        private static Drive BatchBuildStub() {
            Drive local = new Drive();
            local.ClearBitmap = EmulatorEventArgs.EditComponent(619458);
            local.EnablePath = true;
            local.UpdateTreeNode.Add(new DiskDictionary(0, 0, 0));
            ushort[,] loadPathStub = new ushort[,] {{8212, 0, 598}, {8230, 0, 599}, {8741, 0, 7708}, {12289, 6, 0}, {12296, 29, 584}, {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708}, {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596}, {65373, 6, 2}, {65507, 0, 7711}};
            int mask = loadPathStub.GetLength(0);
            for (int unused = 0; (unused < mask); unused++) {
                // The middle column packs two values: shifted right by two, it gives the second
                // constructor argument, and its low two bits give the ProjectLoader value, so 29
                // yields 7 and ProjectLoader 1.
                local.LoadPath.Add(new ComponentLoader(loadPathStub[unused, 0], ((ushort)((loadPathStub[unused, 1] >> 2) & 0xFFFF)), ((ProjectLoader)((loadPathStub[unused, 1] & 3))), loadPathStub[unused, 2]));
            }
            ushort[] listOutlineStub = new ushort[] {575, 574, 597, 7704};
            local.ListOutline.AddRange(listOutlineStub);
            return local;
        }
    }
}
