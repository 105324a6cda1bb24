/*
 * Reads a format header and then hands the rest of the stream to the subclass parser chosen by
 * format 1 to 5, attaching the header to the result; any other format yields null.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class EmulatorTree : MivaFen.Graphics.Fonts.Otf.OtfTable {
protected DatabaseDesigner lockSet;
internal EmulatorTree() : base() {}
internal DatabaseDesigner CleanMemory { get { return lockSet; } }
internal static EmulatorTree FreeBookmark(Stream stream, uint length) {EmulatorTree table = null;
// Length 0 skips the header's own bounds check; the chosen subclass reader continues from the
// position just after the header.
DatabaseDesigner header = DatabaseDesigner.FreeBookmark(stream, 0);
switch (header.UnregisterDatabase)
{case 1:
table = ComponentList.FreeBookmark(stream, length);
break;
case 2:
table = NetworkInfo.FreeBookmark(stream);
break;
case 3:
table = StubTable.FreeBookmark(stream, length);
break;
case 4:
table = DriveService.FreeBookmark(stream);
break;
case 5:
table = BuilderType.FreeBookmark(stream);
break;
}
if (table != null) {
table.lockSet = header;
}
return table;}
internal virtual uint ExitConfig(ushort first, ushort second) {return 0;}}
}
