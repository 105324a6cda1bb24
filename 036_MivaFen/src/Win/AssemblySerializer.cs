/*
 * Writes numbers and text to a stream as one byte per character. ReplaceReference prints doubles
 * with at most eight fractional digits, and CopyEmulator prints longs, each number followed by a
 * space. AllocateTextFile adds a trailing string that depends on the count. FormatReference writes
 * a versioned header and a comment line. UnregisterPartition draws two lines of digit glyphs into
 * a PdfCosStream and then refilters it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
namespace MivaFen.Win
{
internal class AssemblySerializer
{
internal static void AllocateTextFile(Stream stream, double[] values, int offset, int count, bool alternate)
{
ReplaceReference(stream, values, offset, count);
// Only counts 1, 3 and 4 add a trailing string. For 2 and any other count, only the numbers are
// written.
switch (count)
{
default:
return;
case 1:
RebuildEmulator(stream, alternate ? TreeNodeStream.RebuildEmulator(76991) : TreeNodeStream.RebuildEmulator(76986));
return;
case 2:
return;
case 3:
RebuildEmulator(stream, alternate ? TreeNodeStream.RebuildEmulator(77090) : TreeNodeStream.RebuildEmulator(77083));
return;
case 4:
RebuildEmulator(stream, alternate ? TreeNodeStream.RebuildEmulator(77037) : TreeNodeStream.RebuildEmulator(77032));
return;
}
}
internal static void RebuildEmulator(Stream stream, string text)
{
byte[] bytes = new byte[text.Length];
for (int i = 0;i < text.Length;i++)
{
// Each char is narrowed to its low 8 bits, so only characters up to 255 are written unchanged.
bytes[i] = (byte)text[i];
}
stream.Write(bytes, 0, bytes.Length);
}
internal static void ReplaceReference(Stream stream, params double[] values)
{
ReplaceReference(stream, values, 0, values.Length);
}
internal static void ReplaceReference(Stream stream, double[] values, int offset, int count)
{
byte[] buffer = new byte[128];
buffer[0] = 48;
buffer[1] = 32;
for (int i = 0;i < count;i++)
{
// Values above 1e9 are clamped, and the clamp is written back into the caller's array. Negative
// values are not clamped.
if (values[i + offset] > 1000000000.0)
{
values[i + offset] = 1000000000;
}
// Scaling by 1e9 and then dividing by 10 keeps eight fractional digits, so 1.5 becomes 150000000.
// Magnitudes under 1e-8 become 0 and print as a bare '0' with no sign.
long scaled = (long)(values[i + offset] * 1000000000);
if (scaled < 0)
{
scaled = -scaled;
}
scaled /= 10;
if (scaled == 0)
{
stream.Write(buffer, 0, 1);
}
else
{
int index = buffer.Length - 1;
int last = 0;
// The eight fractional digits are filled first. last marks the rightmost nonzero digit, which
// drops trailing zeros: for 150000000 the low digits are seven zeros and then 5, so last points at
// the 5.
for (int j = 0;j < 8;j++)
{
byte digit = (byte)(scaled % 10);
scaled /= 10;
buffer[index] = (byte)(digit + 48);
if (digit != 0 && last == 0)
{
last = index;
}
index--;
}
if (last != 0)
{
buffer[index] = 46;
index--;
}
else
{
last = index;
}
// The integer part always yields at least one digit, so 0.25 prints as 0.25. A minus sign is
// placed in front when the stored value is negative.
while (true)
{
byte digit = (byte)(scaled % 10);
scaled /= 10;
buffer[index] = (byte)(digit + 48);
if (scaled == 0)
{
if (!(values[i + offset] < 0))
{
break;
}
index--;
buffer[index] = 45;
break;
}
index--;
}
stream.Write(buffer, index, last - index + 1);
}
stream.Write(buffer, 1, 1);
}
}
internal static void CopyEmulator(Stream stream, params long[] values)
{
byte[] buffer = new byte[128];
for (int i = 0;i < values.Length;i++)
{
long remaining = values[i];
if (remaining == 0)
{
stream.WriteByte(48);
}
else
{
int index = buffer.Length;
while (remaining != 0)
{
// Taking the absolute value of each remainder, rather than negating the whole number, keeps
// long.MinValue from overflowing. For -42 this gives digits 2 and 4, then the sign.
byte digit = (byte)System.Math.Abs(remaining % 10);
remaining /= 10;
index--;
buffer[index] = (byte)(digit + 48);
}
if (values[i] < 0)
{
index--;
buffer[index] = 45;
}
stream.Write(buffer, index, buffer.Length - index);
}
stream.WriteByte(32);
}
}
internal static void FormatReference(Stream stream, string version)
{
byte[] header = new byte[] {
37,
80,
68,
70,
45,
0,
0,
0,
13,
10};
// Only the first three characters of version are used, in slots 5 to 7. A shorter string throws.
header[5] = (byte)version[0];
header[6] = (byte)version[1];
header[7] = (byte)version[2];
stream.Write(header, 0, header.Length);
string comment = TreeNodeStream.RebuildEmulator(493408);
byte[] commentBytes = new byte[comment.Length + 3];
commentBytes[0] = 37;
for (int i = 0;i < comment.Length;i++)
{
// Each character is raised by 128, so the comment line is made of high bytes, with byte 37 before
// it and 13, 10 after it.
commentBytes[i + 1] = (byte)(128 + comment[i]);
}
commentBytes[commentBytes.Length - 2] = 13;
commentBytes[commentBytes.Length - 1] = 10;
stream.Write(commentBytes, 0, commentBytes.Length);
}
internal static void UnregisterPartition(PdfCosStream stream, PdfStandardRectangle bounds)
{
string prefix = TreeNodeStream.RebuildEmulator(493449);
// Glyph text and advance widths share the same eleven keys: the ten digits and '.'. Any other
// character in the drawn string throws KeyNotFoundException.
Dictionary<char, string> glyphs = new Dictionary<char, string>();
glyphs['0'] = TreeNodeStream.RebuildEmulator(507353);
glyphs['1'] = TreeNodeStream.RebuildEmulator(508695);
glyphs['2'] = TreeNodeStream.RebuildEmulator(508750);
glyphs['3'] = TreeNodeStream.RebuildEmulator(509978);
glyphs['4'] = TreeNodeStream.RebuildEmulator(511830);
glyphs['5'] = TreeNodeStream.RebuildEmulator(512216);
glyphs['6'] = TreeNodeStream.RebuildEmulator(513274);
glyphs['7'] = TreeNodeStream.RebuildEmulator(515004);
glyphs['8'] = TreeNodeStream.RebuildEmulator(515170);
glyphs['9'] = TreeNodeStream.RebuildEmulator(517554);
glyphs['.'] = TreeNodeStream.RebuildEmulator(519144);
Dictionary<char, double> widths = new Dictionary<char, double>();
widths['0'] = 14.0625;
widths['1'] = 3.125;
widths['2'] = 13.8125;
widths['3'] = 11.515626;
widths['4'] = 14.71875;
widths['5'] = 12.421874;
widths['6'] = 13.46875;
widths['7'] = 14.125;
widths['8'] = 13.9375045;
widths['9'] = 13.593752;
widths['.'] = 3.8125045;
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(519736));
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(519767));
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(519778));
RebuildEmulator(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, TreeNodeStream.RebuildEmulator(519885), bounds.LLX + 2, bounds.URY - 25));
RebuildEmulator(stream.InternalStream, prefix);
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(519956));
int i = 0;
while (i < TreeNodeStream.RebuildEmulator(519993).Length)
{
string glyph = glyphs[TreeNodeStream.RebuildEmulator(519993)[i]];
RebuildEmulator(stream.InternalStream, glyph);
// After each glyph, the advance is its table width plus 1.5, so a '1' advances 4.625.
RebuildEmulator(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, TreeNodeStream.RebuildEmulator(520010), widths[TreeNodeStream.RebuildEmulator(519993)[i]] + 1.5));
i++;
}
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(520061));
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(26255));
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(520068));
RebuildEmulator(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, TreeNodeStream.RebuildEmulator(519885), bounds.LLX + 2, bounds.LLY + 5));
RebuildEmulator(stream.InternalStream, prefix);
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(519956));
int j = 0;
while (j < TreeNodeStream.RebuildEmulator(519993).Length)
{
string glyph = glyphs[TreeNodeStream.RebuildEmulator(519993)[j]];
RebuildEmulator(stream.InternalStream, glyph);
RebuildEmulator(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, TreeNodeStream.RebuildEmulator(520010), widths[TreeNodeStream.RebuildEmulator(519993)[j]] + 1.5));
j++;
}
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(520061));
RebuildEmulator(stream.InternalStream, TreeNodeStream.RebuildEmulator(26255));
// The stream is rewound so it is handed to Filter.QuoteRegistry positioned at the start of the
// content. The result replaces InternalStream, and the Filter entry is set to FlateDecode.
stream.InternalStream.Position = 0;
stream.InternalStream = Filter.QuoteRegistry(stream.InternalStream);
stream[PdfNames.Filter] = PdfNames.FlateDecode;
}
}
}
