using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
namespace SeldaZo
{
 /// <summary>
 /// Byte search, PDF character classes, name encoding and random helpers.
 /// </summary>
 internal class ServerResolver
 {
 private ServerResolver()
 {
 }
 private static string alphabet = FormInvoker.ViewDomain(19);
 /// <summary>
 /// Boyer-Moore-Horspool style search from startIndex; returns the match index or -1. The skip
 /// table stores bytes, so patterns longer than 256 bytes wrap those values.
 /// </summary>
 internal static int ViewDomain(byte[] data, int startIndex, byte[] pattern)
 {
 int index = 0;
 byte[] skipTable = new byte[256];
 for (index = 0; index < pattern.Length; index++)
 {
 skipTable[pattern[index]] = (byte)(pattern.Length - index - 1);
 }
 index = startIndex;
 while (index <= data.Length - pattern.Length)
 {
 int patternIndex;
 for (patternIndex = pattern.Length - 1; patternIndex >= 0 && pattern[patternIndex] == data[index + patternIndex]; patternIndex--)
 {
 }
 if (patternIndex < 0)
 {
 return index;
 }
 // The shift is never less than one byte, so the loop always advances.
 index += Math.Max(skipTable[data[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
 }
 return -1;
 }
 /// <summary>
 /// Compares count bytes at the given offsets; both ranges must be in bounds. A count of zero gives
 /// true.
 /// </summary>
 internal static bool SearchTextFile(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
 {
 bool equal = true;
 for (int index = 0; index < count; index++)
 {
 if (first[firstOffset + index] != second[secondOffset + index])
 {
 equal = false;
 break;
 }
 }
 return equal;
 }
 /// <summary>
 /// PDF whitespace: NUL, tab, LF, FF, CR and space.
 /// </summary>
 internal static bool ExtractIcon(int value)
 {
 switch (value)
 {
 case 0:
 case 9:
 case 10:
 case 12:
 case 13:
 case 32:
 return true;
 default:
 return false;
 }
 }
 /// <summary>
 /// PDF delimiters: ( ) / &lt; &gt; [ ] { }.
 /// </summary>
 internal static bool AddDatabase(int value)
 {
 switch (value)
 {
 case 40:
 case 41:
 case 47:
 case 60:
 case 62:
 case 91:
 case 93:
 case 123:
 case 125:
 return true;
 default:
 return false;
 }
 }
 internal static string ChangeGroup(string value)
 {
 return ChangeGroup(value, false);
 }
 /// <summary>
 /// When withPrefix is set, the first byte of value is skipped and a prefix from FormInvoker is
 /// written in its place.
 /// </summary>
 internal static string ChangeGroup(string value, bool withPrefix)
 {
 StringBuilder builder = new StringBuilder(withPrefix ? FormInvoker.ViewDomain(1) : "");
 byte[] bytes = Encoding.UTF8.GetBytes(value);
 for (int index = withPrefix ? 1 : 0; index < bytes.Length; index++)
 {
 // Delimiters, whitespace, non-ASCII bytes, '#' and '%' are written through the format string
 // instead of as a plain character.
 if (AddDatabase(bytes[index]) || ExtractIcon(bytes[index]) || bytes[index] > 127 || bytes[index] == 35 || bytes[index] == 37)
 {
 builder.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(4), bytes[index]);
 }
 else
 {
 builder.Append((char)bytes[index]);
 }
 }
 return builder.ToString();
 }
 /// <summary>
 /// Decodes #XX hex escapes; a '#' not followed by two hex digits is kept as is. A null input gives
 /// an empty string.
 /// </summary>
 internal static string CloneXmlFile(string value)
 {
 if (value == null)
 {
 return "";
 }
 var builder = new StringBuilder();
 for (int index = 0; index < value.Length; index++)
 {
 // Requires a character after the two digits, so an escape in the last two positions is left
 // undecoded.
 if (value[index] == '#' && index + 2 < value.Length)
 {
 int code;
 if (int.TryParse(value.Substring(index + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
 {
 builder.Append((char)code);
 index += 2;
 continue;
 }
 builder.Append(value[index]);
 continue;
 }
 builder.Append(value[index]);
 }
 return builder.ToString();
 }
 /// <summary>
 /// Fills the buffer with value by writing 32 bytes, then copying the filled prefix in doubling
 /// blocks: 32, 64, 128 and so on.
 /// </summary>
 internal static void HideActivity(byte[] buffer, byte value)
 {
 int blockSize = 32;
 int index = 0;
 int end = Math.Min(blockSize, buffer.Length);
 while (index < end)
 {
 buffer[index++] = value;
 }
 end = buffer.Length;
 while (index < end)
 {
 Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, end - index));
 index += blockSize;
 blockSize *= 2;
 }
 }
 internal static byte[] BatchBuildForm(int length)
 {
 byte[] randomBytes = new byte[length];
 using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
 {
 generator.GetBytes(randomBytes);
 }
 return randomBytes;
 }
 /// <summary>
 /// Draws four random bytes per character; a negative length gives an empty string.
 /// </summary>
 internal static string Build(int length)
 {
 byte[] randomBytes = BatchBuildForm(Math.Max(length, 0) * 4);
 var builder = new StringBuilder();
 for (int index = 0; index < length; index++)
 {
 uint randomValue = BitConverter.ToUInt32(randomBytes, index * 4);
 // Modulo 62 on a 32-bit value is very slightly biased toward lower indexes.
 builder.Append(alphabet[(int)(randomValue % 62)]);
 }
 return builder.ToString();
 }
 /// <summary>
 /// Drops the first character of text, e.g. a leading '/', and parses the rest as a TEnum,
 /// returning defaultValue if it is not defined.
 /// </summary>
 internal static TEnum ExitView<TEnum>(string text, TEnum defaultValue)
 {
 TEnum result = defaultValue;
 if (text.Length > 1)
 {
 text = text.Substring(1);
 if (Enum.IsDefined(typeof(TEnum), text))
 {
 result = (TEnum)Enum.Parse(typeof(TEnum), text, true);
 }
 }
 return result;
 }
 }
}
