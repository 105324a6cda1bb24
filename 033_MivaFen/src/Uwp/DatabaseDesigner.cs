/*
 * Reads a fixed header of two ushort values and a uint from the current stream position; the first
 * value is the format that EmulatorTree dispatches on. A nonzero length also records whether the
 * whole table fits in the stream.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class DatabaseDesigner : MivaFen.Graphics.Fonts.Otf.OtfTable {
private ushort format;
private ushort secondValue;
private uint tableValue;
internal DatabaseDesigner() : base() {}
internal ushort UnregisterDatabase { get {return format; } }
internal ushort IncreasePackage { get {return secondValue; } }
internal uint ShowTextFile { get {return tableValue; } }
internal static DatabaseDesigner FreeBookmark(Stream stream, uint length) {long start = stream.Position;
DatabaseDesigner table = new DatabaseDesigner();
if (length > 0) {
table.IsValid = start + length <= stream.Length;
}
table.format = CloseDomain(stream, ref table.isValid);
table.secondValue = CloseDomain(stream, ref table.isValid);
table.tableValue = FormatDomain(stream, ref table.isValid);
return table;}}
}
