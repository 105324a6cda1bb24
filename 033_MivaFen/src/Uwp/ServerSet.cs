/*
 * Reads three ushort values in order from the current stream position, first recording, when
 * length is positive, whether that many bytes remain.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class ServerSet : MivaFen.Graphics.Fonts.Otf.OtfTable {
private ushort firstValue;
private ushort secondValue;
private ushort thirdValue;
internal ServerSet() : base() {}
internal ushort ChangeOutline { get { return firstValue; } }
internal ushort DisconnectControl { get { return secondValue; } }
internal ushort ViewEditor { get { return thirdValue; } }
internal static ServerSet FreeBookmark(Stream stream, uint length) {ServerSet table = new ServerSet();
if (length > 0) {
table.IsValid = stream.Position + length <= stream.Length;
}
table.firstValue = CloseDomain(stream, ref table.isValid);
table.secondValue = CloseDomain(stream, ref table.isValid);
table.thirdValue = CloseDomain(stream, ref table.isValid);
return table;}}
}
