/*
 * Reads a ushort count followed by that many PageProvider pairs stored back to back; a count of 0
 * gives an empty array.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class StreamProvider : MivaFen.Graphics.Fonts.Otf.OtfTable {
private ushort itemCount;
private PageProvider[] items;
internal StreamProvider() : base() {}
internal ushort AllocateLine { get { return itemCount; }set { itemCount = value; } }
internal PageProvider[] GeneratePane { get { return items; }set { items = value; } }
internal static StreamProvider FreeBookmark(Stream stream, int length) {StreamProvider table = new StreamProvider();
if (length > 0) {
table.IsValid = stream.Position + length <= stream.Length;
}
table.itemCount = CloseDomain(stream, ref table.isValid);
table.items = new PageProvider[table.itemCount];
for (int i = 0; i < table.itemCount; i++) {
// Items are read with length 0, so only the outer length is bounds-checked.
table.items[i] = PageProvider.FreeBookmark(stream, 0);
}
return table;}}
}
