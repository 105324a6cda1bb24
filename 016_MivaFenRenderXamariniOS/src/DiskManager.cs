/*
 * Creates a DiskManager with fixed settings and one FormDesigner, then fills ListDirectory from a
 * table of character mappings and adds four extra codes to DetachAspect.
 */
namespace MivaFen.Render.Xamarin.iOS { 
internal partial class DiskManager { 
static DiskManager UnregisterServer() {
DiskManager
manager = new DiskManager();
manager.AttachView = DiskCollection.ToggleOptions(1370);
manager.SplitDirectory = true;
manager.JoinDeployment.Add(new FormDesigner(0, 0, 0));
// Start of character mappings
ushort[,]mappings = new ushort[,] {
{ 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 },
{ 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, {12308, 5, 582 },
{ 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 },
{ 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 },
{ 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 },
{ 65373, 6, 2 }, { 65507, 0, 7711 }
};
// End of character mappings
int mappingCount = mappings.GetLength(0);
// Each row holds a character, a packed value and a code; the packed value's low two bits become
// the PathContext and the rest becomes the second argument, so 29 gives 7 with context 1.
for (int i = 0; i < mappingCount; i++)
manager.ListDirectory.Add(new AspectOptions(mappings[i, 0], (ushort)((mappings[i, 1] >> 2) & 0xFFFF), (PathContext)(mappings[i, 1] & 3), mappings[i, 2]));
ushort[] extraCodes = new ushort[] {
575, 574, 597, 7704
};
manager.DetachAspect.AddRange(extraCodes);
return manager;
}
}
}
