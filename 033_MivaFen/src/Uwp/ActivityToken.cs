/*
 * Parses a font table of color palettes from a stream and looks up a uint color by palette and
 * entry, where each palette is a start offset into one shared color array.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class ActivityToken : MivaFen.Graphics.Fonts.Otf.OtfTable {
private ushort version;
private ushort entryCount;
private uint[] colors;
private ushort[] paletteStarts;
internal ActivityToken() : base() {tag = 1129333068;
}
internal uint[] ReplaceMemory { get { return colors; } }
internal static ActivityToken FreeBookmark(Stream stream, uint length) {long start = stream.Position;
ActivityToken table = new ActivityToken();
if (length > 0) {
// A zero length skips this bounds check, leaving the validity flag to the individual reads.
table.IsValid = start + length <= stream.Length;
}
table.version = CloseDomain(stream, ref table.isValid);
table.entryCount = CloseDomain(stream, ref table.isValid);
ushort paletteCount = CloseDomain(stream, ref table.isValid);
table.paletteStarts = new ushort[paletteCount];
ushort colorCount = CloseDomain(stream, ref table.isValid);
table.colors = new uint[colorCount];
uint colorsOffset = FormatDomain(stream, ref table.isValid);
SearchTemplate(stream, table.paletteStarts, ref table.isValid);
// The color array does not follow the header: it sits at colorsOffset from the table start, while
// the palette starts are read straight after the header.
stream.Seek(start + colorsOffset, SeekOrigin.Begin);
DetachToolbox(stream, table.colors, ref table.isValid);
return table;}
internal uint ProcessCommand(int palette, int entry) {if (paletteStarts == null || colors == null || palette < 0 || palette >= paletteStarts.Length || entry < 0) {
return 0;
}
// Entry is checked only against the shared color array, not against entryCount; e.g. paletteStarts
// {0, 4} with palette 1 and entry 2 reads colors[6], and any index out of range returns 0.
int index = paletteStarts[palette] + entry;
if (index >= colors.Length) {
return 0;
}
return colors[index];}}
}
