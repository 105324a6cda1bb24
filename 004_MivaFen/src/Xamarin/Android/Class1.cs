/*
 * Byte- and name-level helpers for PDF syntax, plus an attribute type that only stores options.
 * PdfUtils holds only static members. IndexOf and BytesEqual scan raw byte buffers. IsWhiteSpace
 * and IsDelimiter classify single bytes, and EscapeName uses both to decide which bytes of a name
 * it writes out through a format. UnescapeName decodes '#' followed by two hex digits. Fill, the
 * random generators and ParseEnum stand alone; the only shared state is the randomChars string.
 * ConnectionLoader keeps four settable options with defaults and has no behaviour of its own.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;



namespace MivaFen.Xamarin.Android {
    /// Internal type
    internal class PdfUtils
    {
        /// <summary>
        /// A private constructor with every member static means the type is never instantiated.
        /// </summary>
        private PdfUtils()
        {
        }
        /// <summary>
        /// GenerateRandomString indexes this with random.Next(62), which returns 0 to 61, so it
        /// must hold at least 62 characters.
        /// </summary>
        private static string randomChars = ReferenceFactory.SelectSymbol(487153);

        /// <summary>
        /// Searches the pattern in the source data using the Boyer-Moore algorithm.
        /// </summary>
        /// <param name="source">Source data bytes.</param>
        /// <param name="startIndex">Source array start index.</param>
        /// <param name="pattern">Compared to source data.</param>
        /// <returns>Source array position or -1 if pattern is not present in the array.</returns>
        internal static int IndexOf(byte[] source, int startIndex, byte[] pattern)
        {
            int position = 0;
            // Bad-character table: each byte in the pattern maps to its distance from the
            // pattern's last occurrence to the end, and absent bytes stay 0; for pattern "abc",
            // a=2, b=1 and c=0.
            byte[] shifts = new byte[256];
            position = 0;
            for (; position < pattern.Length; position++)
            {
                shifts[pattern[position]] = (byte)(pattern.Length - position - 1);
            }
            position = startIndex;
            while (position <= source.Length - pattern.Length)
            {
                int index = pattern.Length - 1;
                // Compares right to left; an empty pattern leaves index at -1, so startIndex is
                // returned while it is no more than source.Length.
                for (; index >= 0 && pattern[index] == source[position + index]; index--)
                {
                }
                if (index < 0)
                {
                    return position;
                }
                // Aligns the mismatched source byte with its last occurrence in the pattern: for
                // "abc" mismatching at index 2 on an 'a', the shift is 2-3+1+2 = 2; Math.Max keeps
                // every step moving forward by at least 1.
                position += Math.Max(shifts[source[position + index]] - pattern.Length + 1 + index, 1);
            }
            return -1;
        }
        /// <summary>
        /// No bounds checks, so both ranges must lie inside their arrays; a count of 0 returns
        /// true.
        /// </summary>
        internal static bool BytesEqual(byte[] first, int firstIndex, byte[] second, int secondIndex, int count)
        {
            bool equal = true;
            for (int i = 0; i < count; i++)
            {
                if (first[firstIndex + i] != second[secondIndex + i])
                {
                    equal = false;
                    break;
                }
            }
            return equal;
        }
        internal static bool IsWhiteSpace(int value)
        {
            // These are the six PDF whitespace bytes: NUL, tab, line feed, form feed, carriage
            // return and space.
            switch (value)
            {
                case 0:
                case 9:
                case 0xa:
                case 0xc:
                case 0xd:
                case 0x20:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        internal static bool IsDelimiter(int value)
        {
            switch (value)
            {
                case 0x28:
                case 0x29:
                case 0x3c:
                case 0x3e:
                case 0x5b:
                case 0x5d:
                case 0x7b:
                case 0x7d:
                case 0x2f:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        internal static string EscapeName(string name)
        {
            return EscapeName(name, false);
        }
        internal static string EscapeName(string name, bool hasPrefix)
        {
            // With hasPrefix the first byte of name is skipped, and this symbol is written in its
            // place.
            StringBuilder result = new StringBuilder(hasPrefix ? ReferenceFactory.SelectSymbol(131) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            for (int i = hasPrefix ? 1 : 0; i < bytes.Length; i++)
            {
                // Non-ASCII bytes, '#', '%', delimiters and whitespace go through the format;
                // every other byte is copied as a single character.
                if (IsDelimiter(bytes[i]) || IsWhiteSpace(bytes[i]) || bytes[i] > 0x7f || bytes[i] == 0x23 || bytes[i] == 0x25)
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, ReferenceFactory.SelectSymbol(487138), bytes[i]);
                }
                else
                {
                    result.Append((char)bytes[i]);
                }
            }
            return result.ToString();
        }
        internal static string UnescapeName(string name)
        {
            if (name == null)
            {
                return "";
            }
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < name.Length)
            {
                // The check needs two characters after '#', so a trailing "#2" is kept literally;
                // for "A#20" at i=1, 3 < 4 passes.
                if (name[i] == '#' && i + 2 < name.Length)
                {
                    string hex = name.Substring(i + 1, 2);
                    int code;
                    if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        // Each decoded code becomes one char, and i moves past both hex digits
                        // along with the increment below.
                        result.Append((char)code);
                        i += 2;
                    }
                    else
                    {
                        result.Append(name[i]);
                    }
                }
                else
                {
                    result.Append(name[i]);
                }
                i++;
            }
            return result.ToString();
        }
        internal static void Fill(byte[] buffer, byte value)
        {
            int blockSize = 0x20;
            int index = 0;
            // Writes the value directly into at most the first 32 bytes, then doubles the filled
            // prefix with block copies.
            int length = Math.Min(blockSize, buffer.Length);
            while (index < length)
            {
                buffer[index++] = value;
            }
            length = buffer.Length;
            while (index < length)
            {
                // Here index always equals blockSize, so the source range 0 to index is already
                // filled and does not overlap the target; for 100 bytes, 32 bytes are copied to
                // 32, then 36 bytes to 64.
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, length - index));
                index += blockSize;
                blockSize *= 2;
            }
        }
        internal static byte[] GenerateRandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return bytes;
        }
        internal static string GenerateRandomString(int length)
        {
            // Uses System.Random with a seed from memory use and two clocks. The long sum is cast
            // to int, which keeps its low 32 bits, so the seed can be negative; this is unlike the
            // RandomNumberGenerator used above.
            Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                result.Append(PdfUtils.randomChars[random.Next(62)]);
            }
            return result.ToString();
        }
        internal static T ParseEnum<T>(string text, T defaultValue)
        {
            T result = defaultValue;
            // The first character is dropped, so "XFoo" is looked up as "Foo". Text of length 0 or
            // 1 gives defaultValue, and null text throws.
            if (text.Length > 1)
            {
                text = text.Substring(1);
                // Enum.IsDefined matches names case-sensitively, so the case-insensitive Parse
                // only runs on exact names.
                if (Enum.IsDefined(typeof(T), text))
                {
                    result = (T)Enum.Parse(typeof(T), text, true);
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Can be applied many times to almost any target, is not inherited, and is hidden from editor
    /// completion.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ConnectionLoader : Attribute
    {
        /// <summary>
        /// All three flags default to true, and Feature defaults to a symbol from ReferenceFactory.
        /// </summary>
        bool _applyToMembers = true;
        bool _exclude = true;
        string _feature = ReferenceFactory.SelectSymbol(487278);

        bool _strip = true;

        /// <summary>
        /// Preserve class, method or field. Apply to assembly to preserve all types in it.
        /// </summary>
        public ConnectionLoader()
        {
        }

        public bool Exclude
        {
            get
            {
                return _exclude;
            }
            set
            {
                _exclude = value;
            }
        }

        public string Feature
        {
            get
            {
                return _feature;
            }
            set
            {
                _feature = value;
            }
        }

        public bool ApplyToMembers
        {
            get
            {
                return _applyToMembers;
            }
            set
            {
                _applyToMembers = value;
            }
        }

        public bool StripAfterObfuscation
        {
            get
            {
                return _strip;
            }
            set
            {
                _strip = value;
            }
        }
    }
}
