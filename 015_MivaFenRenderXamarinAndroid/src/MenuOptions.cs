/*
 * Static helpers for byte and name handling: a byte-pattern search, a range compare, PDF
 * whitespace and delimiter tests, name escaping and unescaping, a doubling buffer fill, and random
 * bytes and text. Several of their strings come from the table served by PaneStream.ListDevice.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuOptions
	{
	private MenuOptions()
	{
	}
	/// <summary>
	/// UpdateMethod indexes this with 0 to 61, so the table entry must hold at least 62 characters.
	/// </summary>
	private static string alphanumericCharacters = PaneStream.ListDevice(19);

	/// <summary>
	/// Bad-character search: a mismatch at pattern index j on byte c shifts by skip[c] - length + 1
	/// + j, at least 1. For pattern abc, a mismatch at j = 2 on byte a shifts 2 - 3 + 1 + 2 = 2.
	/// Bytes absent from the pattern keep skip 0 and move by 1; -1 means no match.
	/// </summary>
	internal static int ListDevice(byte[] data, int startIndex, byte[] pattern)
	{
	int position = 0;
	byte[] skipTable = new byte[256];
	for (position = 0; position < pattern.Length; position++)
	{
		skipTable[pattern[position]] = (byte)(pattern.Length - position - 1);
	}
	position = startIndex;
	while (position <= data.Length - pattern.Length)
	{
		int patternIndex;
		for (patternIndex = pattern.Length - 1; patternIndex >= 0 && pattern[patternIndex] == data[position + patternIndex]; patternIndex--)
		{
		}
		if (patternIndex < 0)
		{
			return position;
		}
		position += System.Math.Max((int)skipTable[data[position + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
	}
	return -1;
	}

	/// <summary>
	/// A zero length compares nothing and returns true.
	/// </summary>
	internal static bool LoadCommand(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
	{
	bool equal = true;
	for (int index = 0; index < length; index++)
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
	/// ASCII codes of NUL, tab, line feed, form feed, carriage return and space.
	/// </summary>
	internal static bool RebuildConfig(int value)
	{
	switch (value)
	{
	case 0:
	case 9:
	case 10:
	case 12:
	case 13:
	case 32: return true;
	default: return false;
	}
	}

	/// <summary>
	/// Codes of the delimiters ( ) &lt; &gt; [ ] { } and /.
	/// </summary>
	internal static bool EditToolbox(int value)
	{
	switch (value)
	{
	case 40:
	case 41:
	case 60:
	case 62:
	case 91:
	case 93:
	case 123:
	case 125:
	case 47: return true;
	default: return false;
	}
	}

	internal static string DeleteOptions(string name)
	{
	return DeleteOptions(name, false);
	}

	/// <summary>
	/// Each byte that is a delimiter, whitespace, non-ASCII, # or % goes through the format stored
	/// at table offset 4; with hasPrefix the first byte is replaced by the table string at offset
	/// 1.
	/// </summary>
	internal static string DeleteOptions(string name, bool hasPrefix)
	{
	StringBuilder builder = new StringBuilder((hasPrefix) ? PaneStream.ListDevice(1) : "");
	byte[] nameBytes = Encoding.UTF8.GetBytes(name);
	for (int index = (hasPrefix) ? 1 : 0; index < nameBytes.Length; index++)
	{
		if (EditToolbox(nameBytes[index]) || RebuildConfig(nameBytes[index]) || nameBytes[index] > 127 || nameBytes[index] == '#' || nameBytes[index] == '%')
		{
			builder.AppendFormat(CultureInfo.InvariantCulture, PaneStream.ListDevice(4), nameBytes[index]);
		}
		else
		{
			builder.Append((char)nameBytes[index]);
		}
	}
	return builder.ToString();
	}

	/// <summary>
	/// Turns each # plus two hex digits back into one char, so A#20B becomes A B; a # without two
	/// parsable digits is kept as is.
	/// </summary>
	internal static string DisableBitmap(string name)
	{
	if (name == null)
		return "";
	StringBuilder builder = new StringBuilder();
	for (int index = 0; index < name.Length; index++)
	{
		if (name[index] == '#')
		{
			// ASCII hex formatted data
			if (index + 2 < name.Length)
			{
				string hexCode = name.Substring(index + 1, 2);
				int charCode;
				if (int.TryParse(hexCode, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out charCode))
				{
					builder.Append((char)charCode);
					index += 2;
				}
				else
				{
					builder.Append(name[index]);
				}
			}
			else
			{
				builder.Append(name[index]);
			}
		}
		else
		{
			builder.Append(name[index]);
		}
	}
	return builder.ToString();
	}

	/// <summary>
	/// The first 32 bytes are set directly; after that index always equals blockSize, so each copy
	/// reads an already filled prefix and doubles it. For 100 bytes, 32 are copied to offset 32,
	/// then 36 to offset 64.
	/// </summary>
	internal static void AllocateTemplate(byte[] buffer, byte value)
	{
	int blockSize = 32;
	int index = 0;
	int count = System.Math.Min(blockSize, buffer.Length);
	while (index < count)
	{
		buffer[index++] = value;
	}
	count = buffer.Length;
	while (index < count)
	{
		System.Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockSize, count - index));
		index += blockSize;
		blockSize *= 2;
	}
	}

	internal static byte[] RemoveAssistant(int length)
	{
	byte[] randomBytes = new byte[length];
	using (RandomNumberGenerator random = RandomNumberGenerator.Create())
	{
		random.GetBytes(randomBytes);
	}
	return randomBytes;
	}

	internal static string UpdateMethod(int length)
	{
	System.Random random = new System.Random((int)(System.GC.GetTotalMemory(false) + System.DateTime.Now.Ticks + System.Environment.TickCount));
	StringBuilder builder = new StringBuilder();
	for (int index = 0; index < length; index++)
	{
		builder.Append(MenuOptions.alphanumericCharacters[random.Next(62)]);
	}
	return builder.ToString();
	}

	/// <summary>
	/// Drops the first character and parses the rest as a name of T, returning defaultValue when
	/// that name is not defined or value has one character or fewer.
	/// </summary>
	internal static T OpenMenuItem<T>(string value, T defaultValue)
	{
	T result = defaultValue;
	if (value.Length > 1)
	{
		value = value.Substring(1);
		if (System.Enum.IsDefined(typeof(T), value))
			result = (T)System.Enum.Parse(typeof(T), value, true);
	}
	return result;
	}
	}
}
