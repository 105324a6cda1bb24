/*
 * Static helpers for byte and name handling: a skip-table forward search, range comparison,
 * whitespace and delimiter tests on byte values, escaping and unescaping of names with '#' codes,
 * a doubling buffer fill, random byte and string generation, and enum parsing of a name after its
 * first character.
 */
namespace MivaFen.Mono
{
    using MivaFen;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Linq;

    internal class ComponentTable
    {
	    private ComponentTable()
	    {
	    }
	    private static string characters = ClientSettings.CloneDirectory(486846);
	    /// <summary>
	    /// Returns the first match position at or after startIndex, or -1. shifts[b] holds the
	    /// distance from b's last occurrence to the pattern end, and unseen bytes get 0. Bytes are
	    /// compared right to left. For pattern "abc" (a=2, b=1, c=0), a mismatch at index 2 on data
	    /// byte 'a' moves 2-3+1+2 = 2 places, and the move is never less than 1.
	    /// </summary>
	    internal static int CloneDirectory(byte[] data, int startIndex, byte[] pattern)
	    {
		    int position=0;
		    byte[] shifts=new byte[256];
            for (position = 0; position < pattern.Length; position++)
            {
                shifts[(int)pattern[position]] = (byte)(pattern.Length - position - 1);
            }
            position = startIndex;
            while (position <= data.Length - pattern.Length)
            {
                int index = pattern.Length - 1;
                for (; index >= 0 && pattern[index] == data[position + index]; index--)
                {
                }
                if (index < 0)
                {
                    return position;
                }
                position += Math.Max(shifts[(int)data[position + index]] - pattern.Length + 1 + index, 1);
            }
            return -1;
	    }
	    /// <summary>
	    /// True when count bytes match from both offsets; a count of zero or less gives true, and
	    /// offsets are not range-checked.
	    /// </summary>
	    internal static bool Register(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
	    {
		    bool equal = true;
            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    equal = false;
                    break;
                }
            }
            return equal;
	    }
	    /// <summary>
	    /// Matches the ASCII whitespace values NUL, tab, line feed, form feed, carriage return and
	    /// space.
	    /// </summary>
	    internal static bool DeployDatabase(int value)
	    {
		    return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
	    }
	    /// <summary>
	    /// Matches the ASCII delimiters ( ) &lt; &gt; [ ] { } and /.
	    /// </summary>
	    internal static bool AddOutline(int value)
	    {
		    return value == 40 || value == 0x29 || value == 60 || value == 0x3e || value == 0x5b || value == 0x5d || value == 0x7b || value == 0x7d || value == 0x2f;
	    }
	    internal static string ListPage(string name)
	    {
		    return ComponentTable.ListPage(name, false);
	    }
	    /// <summary>
	    /// Works on UTF-8 bytes, so a non-ASCII character becomes several escaped bytes. With
	    /// addPrefix, the builder starts with a configured string and input byte 0 is skipped.
	    /// Delimiters, whitespace, bytes above 0x7F, '#' and '%' go through a format string, and
	    /// other bytes are kept as characters.
	    /// </summary>
	    internal static string ListPage(string name, bool addPrefix)
	    {
		    StringBuilder builder = new StringBuilder(addPrefix?ClientSettings.CloneDirectory(131):"");
		    byte[] bytes = Encoding.UTF8.GetBytes(name);
		    for (int i = addPrefix!=false?1:0; i < bytes.Length; i++)
		    {
			    if (AddOutline(bytes[i]) || DeployDatabase(bytes[i]) || bytes[i] > 0x7f || bytes[i] == 0x23 || bytes[i] == 0x25)
			    {
				    builder.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(486831), bytes[i]);
			    }
			    else
			    {
				    builder.Append((char)bytes[i]);
			    }
		    }
		    return builder.ToString();
	    }
	    /// <summary>
	    /// Turns '#' plus two hex digits into one character, so "a#20b" gives "a b". A '#' without
	    /// two valid hex digits after it stays as it is, and null gives an empty string.
	    /// </summary>
	    internal static string DisconnectFile(string name)
	    {
		    if (name == null)
		    {
			    return "";
		    }
		    StringBuilder builder = new StringBuilder();
		    for (int i = 0; i < name.Length; i++)
		    {
			    if (name[i] == 35 && i + 2 < name.Length)
			    {
				    int code;
				    if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
				    {
					    builder.Append((char)code);
					    i += 2;
				    }
				    else
				    {
					    builder.Append(name[i]);
				    }
			    }
			    else
			    {
				    builder.Append(name[i]);
			    }
		    }
		    return builder.ToString();
	    }
	    /// <summary>
	    /// Sets up to 32 bytes directly, then copies the filled prefix onto the rest in doubling
	    /// blocks. For 100 bytes, 32 are set, then 32 are copied to reach 64, then the last 36.
	    /// </summary>
	    internal static void DisposeMethod(byte[] buffer, byte value)
	    {
		    int blockSize = 32;
		    int position = 0;
		    int count = Math.Min(blockSize, buffer.Length);
		    while (position < count)
		    {
			    buffer[position++] = value;
		    }
		    count = buffer.Length;
		    while (position < count)
		    {
                System.Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, count - position));
			    position += blockSize;
			    blockSize *= 2;
		    }
	    }
	    /// <summary>
	    /// Filled from the platform's cryptographic random generator.
	    /// </summary>
	    internal static byte[] SelectTreeNode(int length)
	    {
		    byte[] bytes = new byte[length];
		    using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
		    {
			    generator.GetBytes(bytes);
		    }
		    return bytes;
	    }
	    internal static string UncheckNode(int length)
	    {
		    // The seed mixes heap size, clock ticks and uptime, truncated to int; characters are
		    // drawn from the first 62 of the configured set.
		    Random random = new Random((int)(GC.GetTotalMemory(false)+DateTime.Now.Ticks+Environment.TickCount));
		    StringBuilder builder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                builder.Append(ComponentTable.characters[random.Next(62)]);
            }
            return builder.ToString();
	    }
	    /// <summary>
	    /// Drops the first character and parses the rest only if Enum.IsDefined matches it exactly,
	    /// otherwise returns defaultValue. Names of length 0 or 1 give defaultValue, and a T that
	    /// is not an enum makes IsDefined throw.
	    /// </summary>
	    internal static T DeleteNode<T>(string name, T defaultValue)
	    {
		    T result=defaultValue;
		    if (name.Length > 1)
		    {
			    name = name.Substring(1);
			    if (Enum.IsDefined(typeof(T),name))
			    {
				    result = (T)Enum.Parse(typeof(T), name, true);
			    }
		    }
		    return result;
	    }
    }
}
