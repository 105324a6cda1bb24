/*
 * Reads a pair of double values back to back, first recording, when length is positive, whether
 * length bytes remain from the current position.
 */
using System.IO;

namespace MivaFen.Uwp {
internal class PageProvider : MivaFen.Graphics.Fonts.Otf.OtfTable {
private double firstValue;
private double secondValue;
internal PageProvider() : base() {}
internal double SearchContext  { get { return firstValue; }set { firstValue = value; } }
internal double DisconnectDevice { get { return secondValue; }set { secondValue = value; } }
internal static PageProvider FreeBookmark(Stream stream, int length) {PageProvider table = new PageProvider();
if (length > 0) {
table.IsValid = stream.Position + length <= stream.Length;
}
table.firstValue = DisableActivator(stream, ref table.isValid);
table.secondValue = DisableActivator(stream, ref table.isValid);
return table;}}
}
