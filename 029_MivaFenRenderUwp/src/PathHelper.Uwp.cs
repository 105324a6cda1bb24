/*
 * Byte and string utilities for PDF data: searching and comparing byte ranges, classifying PDF
 * whitespace and delimiter bytes, escaping and unescaping names with #XX sequences, filling
 * buffers, generating random bytes or text, and mapping names to enum values. ExtractAssembly
 * relies on HideBookmark and AllocateSymbol to decide which bytes to escape, and AllocateTreeNode
 * reverses that escaping. All members are static and only the letter table is shared.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using static System.Math;

namespace MivaFen.Render.Uwp;

internal class PathHelper
{
    /// <summary>
    /// Private so the class is used only through its static members.
    /// </summary>
    private PathHelper()
    {
    }

    /// <summary>
    /// The 62 characters that ReduceCommand picks from.
    /// </summary>
    private static string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// Finds the first index at or after startIndex where pattern occurs in data, or returns -1.
    /// </summary>
    internal static int ResolveControl(byte[] data, int startIndex, byte[] pattern)
    {
        int retVal = 0, start = 0;

        var map_local = new byte[256];

        start = 0;
        while (start < pattern.Length)
        {
            // Records each byte's distance from the pattern end, measured from its last
            // occurrence; for "abc" that gives a=2, b=1, c=0, and bytes absent from the pattern
            // stay 0.
            map_local[pattern[start]] = (byte)(pattern.Length - start - 1);
            ++start;
        }

        start = startIndex;

        while (start <= (data.Length - pattern.Length))
        {
            int i = pattern.Length - 1;

            // Compares from the pattern's last byte backwards; i ends below zero only on a full
            // match.
            while (i >= 0 && pattern[i] == data[start + i])
            {
                --i;
            }

            if (i < 0)
            {
                return start;
            }

            {
                // Shifts so the last pattern occurrence of the mismatched byte lines up with the
                // mismatch position, advancing at least one byte so the loop always progresses.
                start += Max(map_local[data[start + i]] - pattern.Length + 1 + i, 1);
            }
        }

        retVal = -1;

        return retVal;
    }

    /// <summary>
    /// Returns true when length bytes match from both offsets, including when length is zero.
    /// </summary>
    internal static bool CheckToolbox(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
    {
        bool retVal = true;

        for (int i = 0; i < length; ++i)
        {
            if (first[firstOffset + i] != second[secondOffset + i])
            {
                retVal = false;
                break;
            }
        }

        return retVal;
    }

    internal static bool HideBookmark(int value)
    {
        // The six PDF whitespace bytes: NUL, tab, line feed, form feed, carriage return and space.
        return value is 0 or 9 or 10 or 12 or 13 or 32;
    }

    internal static bool AllocateSymbol(int value)
    {
        // PDF delimiter bytes < > [ ] { } ( ) and /. The percent sign is handled separately by
        // ExtractAssembly.
        return value is 60 or 62 or 91 or 93 or 123 or 125 or 40 or 41 or 47;
    }

    internal static string ExtractAssembly(string name)
    {
        return ExtractAssembly(name, false);
    }

    /// <summary>
    /// Encodes the name as UTF-8 and writes delimiters, whitespace, non-ASCII bytes, '#' and '%' as
    /// #XX, so "A B" becomes "A#20B". With hasLeadingSlash the first byte is replaced by a literal
    /// "/".
    /// </summary>
    internal static string ExtractAssembly(string name, bool hasLeadingSlash)
    {
        var output = new StringBuilder(hasLeadingSlash ? "/" : "");

        var data = Encoding.UTF8.GetBytes(name);

        for (int index = hasLeadingSlash ? 1 : 0; index < data.Length; ++index)
        {
            if (AllocateSymbol(data[index]) || HideBookmark(data[index]) || data[index] > 127 || data[index] == '#' || data[index] == '%')
            {
                output.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", data[index]);
                continue;
            }

            output.Append((char)data[index]);
        }
            

        return output.ToString();
    }

    internal static string AllocateTreeNode(string name)
    {
        if (name == null)
        {
            return "";
        }

        var builder = new StringBuilder();
        for (int i = 0; i < name.Length; ++i)
        {
            // Both hex digits must exist. Text that fails to parse keeps its '#' and the following
            // characters are copied as they are.
            if (name[i] == '#' && i + 2 < name.Length)
            {
                int value;
                if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                {
                    // Each decoded byte becomes one char directly, so multi-byte UTF-8 sequences
                    // are not recombined.
                    builder.Append((char)value);
                    i += 2;
                    continue;
                }

                builder.Append(name[i]);
                continue;
            }

            builder.Append(name[i]);
        }
            

        return builder.ToString();
    }

    /// <summary>
    /// Fills the whole buffer with value.
    /// </summary>
    internal static void InsertAssembly(byte[] buffer, byte value)
    {
        int count = 32, start = 0, remainingCount = Min(count, buffer.Length);

        while (start < remainingCount)
        {
            buffer[start++] = value;
        }

        remainingCount = buffer.Length;
        while (start < remainingCount)
        {
            // The filled prefix always equals start, so copying count bytes from offset 0 doubles
            // it. A 100-byte buffer gets 32 bytes set directly, then copies of 32 and 36 bytes.
            Buffer.BlockCopy(buffer, 0, buffer, start, Min(count, remainingCount - start));

            start += count;
            count *= 2;
        }
    }

    /// <summary>
    /// Bytes come from the platform's cryptographic random number generator.
    /// </summary>
    internal static byte[] FreePane(int length)
    {
        var result = new byte[length];

        using (var generator = RandomNumberGenerator.Create())
        {
            generator.GetBytes(result);
        }

        return result;
    }

    internal static string ReduceCommand(int length)
    {
        // Seeded from memory use, clock ticks and uptime. The unchecked cast keeps only the low 32
        // bits of the sum.
        var rndGenerator = new Random(unchecked((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount)));

        var output = new StringBuilder();

        for (int i = 0; i < length; ++i)
        {
            output.Append(PathHelper.alphabet[rndGenerator.Next(62)]);
        }

        return output.ToString();
    }

    /// <summary>
    /// Drops the first character, such as the slash of "/Foo". The rest must exactly match a
    /// defined member name, since Enum.IsDefined is case-sensitive. Otherwise, or when the name has
    /// one character or fewer, defaultValue is returned.
    /// </summary>
    internal static T SearchMenuItem<T>(string name, T defaultValue)
    {
        T respGrid = defaultValue;
        if (name.Length > 1)
        {
            name = name.Substring(1);

            if (Enum.IsDefined(typeof(T), name))
            {
                respGrid = (T)Enum.Parse(typeof(T), name, true);
            }
        }

        return respGrid;
    }
}
