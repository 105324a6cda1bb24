/*
 * Converts between strings, bytes, numbers and dates in text form. Strings are encoded as
 * big-endian UTF-16 with a byte-order mark or through NodeStack.ClearToolbox, and are decoded by
 * checking for a UTF-8 or UTF-16 mark. Numbers are parsed right to left from ASCII digits, and
 * formatted with up to eight fractional digits. Dates are written and read with a local UTC offset
 * suffix.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;
namespace MivaFen.Win
{
internal class FormTable
{
private static readonly string hexDigits = TreeNodeStream.RebuildEmulator(484090);
/// <summary>
/// Writes the low 16 bits of value as four table characters, high nibble first. For example, 0x1A2F
/// picks entries 1, 10, 2 and 15.
/// </summary>
internal static void RebuildEmulator(int value, byte[] buffer, int offset)
{
buffer[offset] = (byte)FormTable.hexDigits[value >> 12 & 0xF];
buffer[offset + 1] = (byte)FormTable.hexDigits[value >> 8 & 0xF];
buffer[offset + 2] = (byte)FormTable.hexDigits[value >> 4 & 0xF];
buffer[offset + 3] = (byte)FormTable.hexDigits[value & 0xF];
}
internal static int[] ReplaceReference(string text)
{
// Encoding.UTF32 is little-endian and BlockCopy keeps native byte order, so on a little-endian
// machine each int is one code point, with surrogate pairs already joined.
byte[] bytes = Encoding.UTF32.GetBytes(text);
int[] codePoints = new int[bytes.Length / 4];
Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);
return codePoints;
}
internal static byte[] CopyEmulator(string text)
{
byte[] result = null;
if (text != null)
{
if (PdfEncoding.IncreaseAssistant(text))
{
// Two bytes per UTF-16 unit, plus two for the FE FF mark that FormatReference checks for.
result = new byte[text.Length * 2 + 2];
result[0] = 0xFE;
result[1] = 0xFF;
Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
}
else
{
result = NodeStack.ClearToolbox.SaveToolbox(text);
}
}
return result;
}
internal static string FormatReference(byte[] data, int offset, int count)
{
if (data != null && count > 0)
{
// If the range runs past the array, mark detection is skipped and the bytes go straight to
// EditDialog.
if (offset + count <= data.Length)
{
if (offset + 2 < data.Length && data[offset] == 0xEF && data[offset + 1] == 0xBB && data[offset + 2] == 0xBF)
{
return Encoding.UTF8.GetString(data, offset, count);
}
if (offset + 1 < data.Length)
{
if (data[offset] == 0xFE && data[offset + 1] == 0xFF)
{
return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
}
if (data[offset] == 0xFF && data[offset + 1] == 0xFE)
{
return Encoding.Unicode.GetString(data, offset + 2, count - 2);
}
}
return NodeStack.ClearToolbox.EditDialog(data, offset, count);
}
return NodeStack.ClearToolbox.EditDialog(data, offset, count);
}
return "";
}
internal static string UnregisterPartition(byte[] data)
{
if (data == null)
{
return TreeNodeStream.RebuildEmulator(484009);
}
return UnregisterPartition(data, 0, data.Length);
}
internal static string UnregisterPartition(byte[] data, int offset, int count)
{
StringBuilder builder = new StringBuilder();
builder.Append(TreeNodeStream.RebuildEmulator(24442));
RebuildXmlFile(data, offset, count, builder);
builder.Append(TreeNodeStream.RebuildEmulator(24445));
return builder.ToString();
}
internal static void RebuildXmlFile(byte[] data, int offset, int count, StringBuilder builder)
{
if (data != null)
{
offset = Math.Min(offset, data.Length);
// Offset and count are clamped, so an overlong range dumps only the bytes that exist.
count = Math.Min(count, data.Length - offset);
for (int i = offset;i < offset + count;i++)
{
builder.AppendFormat(CultureInfo.InvariantCulture, TreeNodeStream.RebuildEmulator(71930), data[i]);
}
}
}
internal static double RemoveContext(byte[] data)
{
return RemoveContext(data, 0, data.Length);
}
internal static double RemoveContext(byte[] data, int offset, int count)
{
double value = 0;
double scale = 1;
bool signSeen = false;
// Scanning from the right, each digit is added at the current scale. A '.' divides the sum by that
// scale and resets it. For 12.5 the running values are 5, 0.5, 2.5, then 12.5.
for (int i = offset + count - 1;i >= offset;i--)
{
switch (data[i])
{
case 10:
continue;
case 13:
continue;
case 32:
continue;
case 33:
continue;
case 34:
continue;
case 35:
continue;
case 36:
continue;
case 37:
continue;
case 38:
continue;
case 39:
continue;
case 40:
continue;
case 41:
continue;
case 42:
continue;
case 44:
continue;
case 47:
continue;
case 46:
value /= scale;
scale = 1;
continue;
case 43:
signSeen = true;
continue;
case 45:
// Only the rightmost sign counts: '-' negates only if no sign has been seen yet. All bytes other
// than digits, '.', '+' and '-' are skipped.
if (!signSeen)
{
value = -value;
}
signSeen = true;
continue;
case 48:
case 49:
case 50:
case 51:
case 52:
case 53:
case 54:
case 55:
case 56:
case 57:
value += (data[i] - 48) * scale;
scale *= 10;
continue;
default:
continue;
}
}
return value;
}
/// <summary>
/// Uses the same formatting as AssemblySerializer.ReplaceReference, but writes into output at
/// position with no trailing space and returns the next free position. value is not written back,
/// and scratch is filled from its end.
/// </summary>
internal static int BuildSelection(double value, byte[] output, int position, byte[] scratch)
{
scratch[0] = 48;
scratch[1] = 32;
if (value > 1000000000.0)
{
value = 1000000000;
}
long scaled = (long)(value * 1000000000);
if (scaled < 0)
{
scaled = -scaled;
}
scaled /= 10;
if (scaled == 0)
{
output[position++] = 48;
}
else
{
int index = scratch.Length - 1;
int last = 0;
for (int i = 0;i < 8;i++)
{
byte digit = (byte)(scaled % 10);
scaled /= 10;
scratch[index] = (byte)(digit + 48);
if (digit != 0 && last == 0)
{
last = index;
}
index--;
}
if (last != 0)
{
scratch[index] = 46;
index--;
}
else
{
last = index;
}
while (true)
{
byte digit = (byte)(scaled % 10);
scaled /= 10;
scratch[index] = (byte)(digit + 48);
if (scaled == 0)
{
if (value >= 0)
{
break;
}
index--;
scratch[index] = 45;
break;
}
index--;
}
Array.Copy(scratch, index, output, position, last - index + 1);
position = position + last - index + 1;
}
return position;
}
internal static string QuoteRegistry(DateTime date)
{
if (date == DateTime.MinValue)
{
date = DateTime.Now;
}
string text = date.ToString(TreeNodeStream.RebuildEmulator(484014), CultureInfo.InvariantCulture);
TimeSpan utcOffset = DomainCollection.AllocateTextFile(date);
string sign = utcOffset.Ticks < 0 ? TreeNodeStream.RebuildEmulator(34299) : TreeNodeStream.RebuildEmulator(26366);
int hours = utcOffset.Hours < 0 ? -utcOffset.Hours : utcOffset.Hours;
int minutes = utcOffset.Minutes < 0 ? -utcOffset.Minutes : utcOffset.Minutes;
// The offset is the local zone's offset for this date. The sign is taken from Ticks, and hours and
// minutes are shown as absolute values.
text = text + sign + hours.ToString(TreeNodeStream.RebuildEmulator(34407), CultureInfo.InvariantCulture) + TreeNodeStream.RebuildEmulator(484053) + minutes.ToString(TreeNodeStream.RebuildEmulator(34407), CultureInfo.InvariantCulture);
return text;
}
internal static string UncheckConfig(DateTime date)
{
if (date == DateTime.MinValue)
{
date = DateTime.Now;
}
string text = TreeNodeStream.RebuildEmulator(484056) + date.ToString(TreeNodeStream.RebuildEmulator(484061), CultureInfo.InvariantCulture);
TimeSpan utcOffset = DomainCollection.AllocateTextFile(date);
string sign = utcOffset.Ticks < 0 ? TreeNodeStream.RebuildEmulator(34299) : TreeNodeStream.RebuildEmulator(26366);
int hours = utcOffset.Hours < 0 ? -utcOffset.Hours : utcOffset.Hours;
int minutes = utcOffset.Minutes < 0 ? -utcOffset.Minutes : utcOffset.Minutes;
// Like QuoteRegistry, but adds a fixed prefix, uses a different date pattern, and puts the
// separator after the minutes as well.
text = text + sign + hours.ToString(TreeNodeStream.RebuildEmulator(34407), CultureInfo.InvariantCulture) + TreeNodeStream.RebuildEmulator(84834) + minutes.ToString(TreeNodeStream.RebuildEmulator(34407), CultureInfo.InvariantCulture) + TreeNodeStream.RebuildEmulator(84834);
return text;
}
internal static DateTime TestEditor(string text)
{
DateTime result = DateTime.MinValue;
if (text != "" && text != null)
{
if (text.StartsWith(TreeNodeStream.RebuildEmulator(484056)))
{
// Drops two characters when the text starts with the prefix that UncheckConfig writes.
text = text.Substring(2);
}
// The zone part starts at the first '+', '-' or 'Z'. Without one, a fixed default zone is used.
int zoneIndex = text.IndexOfAny(new char[] {'+', '-', 'Z'});
string zone = "";
if (zoneIndex != -1)
{
zone = text.Substring(zoneIndex);
text = text.Substring(0, zoneIndex);
}
int sign = 1;
if (zone.Length > 0 && !zone.StartsWith(TreeNodeStream.RebuildEmulator(160483)))
{
if (zone.StartsWith(TreeNodeStream.RebuildEmulator(34299)))
{
sign = -1;
}
zone = zone.Substring(1);
zone = zone.Replace(TreeNodeStream.RebuildEmulator(84834), "");
}
else
{
zone = TreeNodeStream.RebuildEmulator(34412);
}
try
{
result = DateTime.ParseExact(text, TreeNodeStream.RebuildEmulator(484061), CultureInfo.InvariantCulture);
// The zone needs four digits after its sign once separators are removed. Subtracting the offset
// moves the time to UTC, and ToLocalTime treats the Unspecified result as UTC. If parsing the zone
// throws, result keeps the unshifted parsed time. If parsing the date throws, result stays
// MinValue.
int hours = sign * int.Parse(zone.Substring(0, 2));
int minutes = sign * int.Parse(zone.Substring(2, 2));
result = result.AddHours(-hours);
result = result.AddMinutes(-minutes);
result = result.ToLocalTime();
}
catch
{
}
}
return result;
}
}
}
