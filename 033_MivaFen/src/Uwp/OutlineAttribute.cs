/*
 * Parses a table header of offsets, a record count, two boxes, two ushort values and four bytes,
 * then reads an array of fixed-size records located relative to a caller-supplied base offset.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class OutlineAttribute : MivaFen.Graphics.Fonts.Otf.OtfTable {
private uint secondOffset;
private uint recordCount;
private PaneEditor firstBox;
private PaneEditor secondBox;
private ushort firstValue;
private ushort secondValue;
private byte firstByte;
private byte secondByte;
private byte thirdByte;
private byte fourthByte;
private AspectDesigner[] records;
internal OutlineAttribute() : base() {}
internal ushort UpdateGroup { get { return firstValue; } }
internal ushort FreeDomain { get { return secondValue; } }
internal AspectDesigner[] CloseMemory { get { return records; } }
internal static OutlineAttribute FreeBookmark(Stream stream, uint length, uint baseOffset) {long start = stream.Position;
OutlineAttribute table = new OutlineAttribute();
if (length > 0) {
table.IsValid = start + length <= stream.Length;
}
uint recordsOffset = FormatDomain(stream, ref table.isValid);
table.secondOffset = FormatDomain(stream, ref table.isValid);
table.recordCount = FormatDomain(stream, ref table.isValid);
// This uint is read only to move past it; its value is discarded.
FormatDomain(stream, ref table.isValid);
// Both boxes are read with length 0, so they get no bounds check of their own.
table.firstBox = PaneEditor.FreeBookmark(stream, 0);
table.secondBox = PaneEditor.FreeBookmark(stream, 0);
table.firstValue = CloseDomain(stream, ref table.isValid);
table.secondValue = CloseDomain(stream, ref table.isValid);
table.firstByte = ChangeSolution(stream, ref table.isValid);
table.secondByte = ChangeSolution(stream, ref table.isValid);
table.thirdByte = ChangeSolution(stream, ref table.isValid);
table.fourthByte = ChangeSolution(stream, ref table.isValid);
stream.Seek(baseOffset + recordsOffset, SeekOrigin.Begin);
table.records = new AspectDesigner[table.recordCount];
for (uint i = 0; i < table.recordCount; i++) {
// Records are 8 bytes apart starting at baseOffset plus recordsOffset, not at this table's start;
// with baseOffset 0 and recordsOffset 100, record 2 begins at 116, and each record resolves its
// own offsets against that array start.
stream.Seek(baseOffset + recordsOffset + i * 8, SeekOrigin.Begin);
table.records[i] = AspectDesigner.FreeBookmark(stream, 0, baseOffset + recordsOffset);
}
return table;}}
}
