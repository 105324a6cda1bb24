/*
 * Loads a string table from an embedded resource and tokenizes PDF syntax read from a PdfStream.
 * The FileResolver type initializer reads the resource through IconTree.EnableStore, which drops a
 * short header and may bit-invert the payload. FileResolver.TestAction then pulls length-prefixed
 * UTF-16 strings out of that table by byte offset. RegistryScope's character set and format
 * strings come from this table, and the runtime runs the initializer on first access. StubTree
 * wraps one stream: UncheckImage skips whitespace and comments, then dispatches on the first byte
 * to the name, string, hex-string, number or keyword readers, which fill the caller's buffer and
 * return a byte count.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Owns the decoded string table shared by every other class here; strings are addressed by the
    /// byte offset of their length prefix.
    /// </summary>
    internal class FileResolver
    {
        /// <summary>
        /// Decoded resource payload filled once by the type initializer; TestAction indexes into it
        /// directly with no bounds check, so offsets must point at a valid length prefix.
        /// </summary>
        internal static byte[] versionAvailable;

        /// <summary>
        /// Runs before the first access to FileResolver, including the static field initializer of
        /// RegistryScope. If the resource is missing, GetManifestResourceStream returns null and
        /// EnableStore throws, which callers see as a TypeInitializationException.
        /// </summary>
        static FileResolver()
        {
            if (versionAvailable == null)
            {
                // The manifest resource name is stored Base64-encoded and turned back into text
                // with UTF-8 before lookup.
                string asm = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
                byte[] b = Convert.FromBase64String(asm);
                asm = Encoding.UTF8.GetString(b, 0, b.Length);

                var assembly = Assembly.GetExecutingAssembly();
                var stream = assembly.GetManifestResourceStream(asm);

                // The returned array becomes the table for all later TestAction lookups.
                versionAvailable = IconTree.EnableStore(97L, stream);
            }
        }

        /// <summary>
        /// Reads a variable-length byte count at offset, then decodes that many bytes after the
        /// prefix as UTF-16 little-endian, so the count is in bytes, not characters. A clear top
        /// bit means a 1-byte count; the top bits 10 mean a 14-bit count in 2 bytes; the top bits
        /// 11 mean a 30-bit count in 4 bytes.
        /// </summary>
        internal static string TestAction(int offset)
        {
            int len = 0;

            // Example: a byte of 0x0A gives len 10 (five UTF-16 characters) starting at offset +
            // 1.
            if ((FileResolver.versionAvailable[offset] & 128) == 0)
            {
                len = FileResolver.versionAvailable[offset];
                offset += 1;
            }
            else if ((FileResolver.versionAvailable[offset] & 64) == 0)
            {
                // Example: the bytes 0x81 0x02 give ((0x81 & 0x7F) << 8) | 0x02 = 258, with the
                // text starting at offset + 2.
                len = (FileResolver.versionAvailable[offset] & ~128) << 8;
                len |= FileResolver.versionAvailable[offset + 1];
                offset += 2;
            }
            else
            {
                // Masking with ~192 clears both marker bits, leaving 6 high bits plus three
                // following bytes for a 30-bit length.
                len = (FileResolver.versionAvailable[offset] & ~192) << 24;
                len |= FileResolver.versionAvailable[offset + 1] << 16;
                len |= FileResolver.versionAvailable[offset + 2] << 8;
                len |= FileResolver.versionAvailable[offset + 3];
                offset += 4;
            }

            // A zero count yields an empty string without calling the decoder.
            if (len < 1) return string.Empty;
            string ret = Encoding.Unicode.GetString(FileResolver.versionAvailable, offset, len);

            return ret;
        }
    }

    /// <summary>
    /// Turns the raw embedded resource into the byte table that FileResolver reads.
    /// </summary>
    internal class IconTree
    {
        /// <summary>
        /// The stream must support Length and Position, because the payload size is computed as the
        /// bytes remaining after the header.
        /// </summary>
        internal static byte[] EnableStore(long key, Stream stream)
        {
            // The first three header bytes are read and discarded.
            for (int n = 1; n < 4; n++)
            {
                int b = stream.ReadByte();
            }

            // The fourth header byte is complemented. Bit 0x20 of the result is set exactly when
            // bit 0x20 of the stored byte was clear. Example: a stored 0x00 gives 0xFFFF, so the
            // payload is inverted; a stored 0x20 gives 0xFFDF, so it is left as read.
            ushort k = (ushort)stream.ReadByte();
            k = (ushort)(~k);

            // Sized from the current position, so it holds every byte after the four-byte header.
            byte[] ret = new byte[stream.Length - stream.Position];

            int read = stream.Read(ret, 0, ret.Length);

            // When the flag is set, each payload byte is bitwise complemented in place before the
            // table is used.
            if ((k & 0x20) != 0)
            {
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = (byte)(~ret[i]);
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Stateless helpers, kept static by the private constructor, for byte searching, PDF character
    /// classes, name escaping, buffer filling and random values.
    /// </summary>
    internal class RegistryScope
    {
        private RegistryScope() { }


        /// <summary>
        /// Its first 62 characters are the alphabet that AttachControl draws from, so the table
        /// string at offset 19 must be at least that long.
        /// </summary>
        static string characters = FileResolver.TestAction(19);

        /// <summary>
        /// Searches buffer for pattern starting at offset with a right-to-left comparison and a
        /// skip table, and returns the first match index or -1. The table holds, for each byte in
        /// the pattern, its distance from the last occurrence to the pattern end; bytes absent from
        /// the pattern stay 0.
        /// </summary>
        internal static int TestAction(byte[] buffer, int offset, byte[] pattern)
        {
            int i, j;
            byte[] t = new byte[256];

            // skipt to preprocess
            for (j = 0; j < pattern.Length; j++)
                t[pattern[j]] = (byte)((pattern.Length) - j - 1);

            // Example with pattern "ab" (t['a']=1, t['b']=0) and buffer "xab": at i=0, 'b' fails
            // against 'a' at j=1, so the shift is max(1-2+1+1, 1) = 1; at i=1 both bytes match and
            // 1 is returned.
            i = offset;
            // The loop bound stops before a window would run past the buffer end, so an empty
            // buffer or an offset past the last possible start returns -1 at once.
            while (i <= buffer.Length - pattern.Length)
            {
                j = pattern.Length - 1;
                for (; j >= 0 && pattern[j] == buffer[i + j]; j--) ;
                if (j < 0) return i;
                // The shift is derived from the mismatched buffer byte and clamped to at least 1,
                // so the scan always advances and cannot loop forever.
                i += Math.Max(t[buffer[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }

        /// <summary>
        /// Compares a part of the buffer with a part of the pattern.
        /// </summary>
        /// <param name="buffer">The buffer to search within.</param>
        /// <param name="offset">The offset into the buffer to start comparing from.</param>
        /// <param name="pattern">The pattern to compare with.</param>
        /// <param name="patternOffset">The offset into the pattern of its first character.</param>
        /// <param name="count">The number of characters to compare.</param>
        /// <returns>True if a match detected, false otherwise.</returns>
        internal static bool EnableDialog(byte[] buffer, int offset,
                                         byte[] pattern, int patternOffset, int count)
        {
            // No bounds checks are made, so callers must ensure both offset + count and
            // patternOffset + count are inside their arrays. A count of 0 returns true.
            bool b = true;
            for (int i = 0; i < count; i++)
            {
                if (buffer[offset + i] != pattern[patternOffset + i])
                {
                    b = false;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Returns whether the value is a white space character.
        /// </summary>
        /// <param name="value">The character value.</param>
        /// <returns>If true, the value is a white space. Otherwise, false.</returns>
        internal static bool SaveMenu(int value)
        {
            // This is the PDF whitespace set. StubTree uses it to skip runs of whitespace and
            // AttachControl repeats the same values inline.
            return
                    value == 0x00 ||       // null
                    value == 0x09 ||       // \t
                    value == 0x0A ||       // \n
                    value == 0x0D ||       // \r
                    value == 0x0C ||       // feed
                    value == 0x20;         // space
        }

        /// <summary>
        /// Returns whether the given value is a delimited.
        /// </summary>
        /// <param name="value">(int) The casted byte object into the integer value</param>
        internal static bool RemoveProject(int value)
        {
            // The PDF delimiters except '%'. ShowAssembly escapes '%' separately, and
            // StubTree.EnableComponent lists it among its stop bytes.
            return
                    value == 0x28 ||          // (
                    value == 0x29 ||          // )
                    value == 0x3C ||          // <
                    value == 0x3E ||          // >
                    value == 0x5B ||          // [
                    value == 0x5D ||          // ]
                    value == 0x7B ||          // {
                    value == 0x7D ||          // }
                    value == 0x2F;            // /
        }

        /// <summary>
        /// Escapes every byte, including the first.
        /// </summary>
        internal static string ShowAssembly(string value)
        {
            return ShowAssembly(value, false);
        }

        /// <summary>
        /// Produces a name whose delimiter, whitespace, non-ASCII, '#' and '%' bytes are written
        /// through the table format string at offset 4, with the byte value as the format argument;
        /// all other bytes are copied as characters.
        /// </summary>
        internal static string ShowAssembly(string value, bool skipFirst)
        {
            // With skipFirst, the output begins with the table string at offset 1 in place of the
            // first input byte.
            StringBuilder builder = new StringBuilder(skipFirst ? FileResolver.TestAction(1) : "");

            // The work is done on UTF-8 bytes, so one non-ASCII character becomes several escaped
            // bytes.
            byte[] result = Encoding.UTF8.GetBytes(value);

            // skipFirst drops the first UTF-8 byte, not the first character, of the input.
            for (int i = skipFirst ? 1 : 0; i < result.Length; i++)
            {
                if (RemoveProject((byte)result[i]) || SaveMenu((byte)result[i]) || result[i] > 127 ||
                    result[i] == '#' || result[i] == '%')
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, FileResolver.TestAction(4), (byte)result[i]);
                }
                else
                {
                    builder.Append((char)result[i]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reverses #xx escapes: '#' followed by two hex digits becomes one char with that code,
        /// and anything else is copied. Example: "A#20B" gives "A B", and "#zz" stays literal. Each
        /// escape yields one char, so multi-byte UTF-8 sequences are not joined back into one
        /// character. Null returns an empty string.
        /// </summary>
        internal static string BatchBuildActivator(string value)
        {
            if (value == null) return "";

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '#')
                {
                    // Requires both digits to be present; a '#' in either of the last two
                    // positions is copied as is.
                    if ((i + 2) < value.Length)
                    {
                        int number;
                        if (int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number))
                        {
                            // Skips the two digits just consumed; the loop increment then moves
                            // past the last of them.
                            builder.Append((char)number);
                            i += 2;
                        }
                        else
                        {
                            builder.Append(value[i]);
                        }
                    }
                    else
                    {
                        builder.Append(value[i]);
                    }
                }
                else
                {
                    builder.Append(value[i]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sets every byte of buffer to value by filling the first 32 bytes directly, then
        /// repeatedly copying the filled prefix onto itself with doubling sizes. Example for 100
        /// bytes: fill 0..31, copy 32 bytes to 32, copy the remaining 36 to 64.
        /// </summary>
        internal static void EnableComponent(byte[] buffer, byte value)
        {
            int step = 32;
            int index = 0;
            // A buffer shorter than 32 bytes is filled entirely by this first loop, and the copy
            // loop is skipped.
            int length = Math.Min(step, buffer.Length);

            while (index < length)
            {
                buffer[index++] = value;
            }

            length = buffer.Length;

            while (index < length)
            {
                // step equals index on every pass, so the source range [0, step) is already filled
                // and never overlaps the destination.
                Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(step, length - index));
                index += step;
                step *= 2;
            }
        }

        /// <summary>
        /// Fills a new array with bytes from the platform's cryptographic random generator; a
        /// negative length makes the array allocation throw.
        /// </summary>
        internal static byte[] ChangeIcon(int length)
        {
            byte[] result = new byte[length];

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(result);
            }

            return result;
        }


        /// <summary>
        /// Builds a string of length characters, each picked from the first 62 characters of the
        /// table-derived alphabet. A length of 0 or less returns an empty string.
        /// </summary>
        internal static string AttachControl(int length)
        {
            // The seed combines current heap size, wall-clock ticks and the tick count; the
            // explicit cast keeps only the low 32 bits of the sum.
            Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));

            StringBuilder value = new StringBuilder();
            for (int i = 0; i < length; i++)
                value.Append(RegistryScope.characters[random.Next(62)]);

            return value.ToString();
        }

        /// <summary>
        /// Drops the first character of name and parses the rest as a member of enum T, falling
        /// back to defaultValue. Names of one character or fewer return the default, a null name
        /// throws, and a T that is not an enum makes IsDefined throw.
        /// </summary>
        internal static T UncheckImage<T>(string name, T defaultValue)
        {
            T result = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);

                // IsDefined matches case-sensitively, so a name differing only in case returns the
                // default even though Parse is told to ignore case.
                if (Enum.IsDefined(typeof(T), name))
                {
                    result = (T)Enum.Parse(typeof(T), name, true);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Lexer over one PdfStream. Every reader advances the shared stream position, and unreads with
    /// Seek(-1) the byte that ended a token without belonging to it, so the next call starts on
    /// that byte.
    /// </summary>
    internal class StubTree
    {
        private PdfStream _stream;

        internal StubTree(PdfStream stream)
        {
            this._stream = stream;
        }

        /// <summary>
        /// True for ASCII hex digits 0-9, A-F and a-f.
        /// </summary>
        internal static bool TestAction(int value)
        {
            return value >= 0x30 && value <= 0x39 ||  // 0-9
                                      value >= 0x41 && value <= 0x46 ||  // A-F
                                      value >= 0x61 && value <= 0x66;    // a-f
        }

        /// <summary>
        /// Converts one hex digit to 0..15 (for example 'c', 0x63, gives 12). Non-hex input gives
        /// 0, so callers test with TestAction or their own cases first.
        /// </summary>
        internal static int EnableDialog(int value)
        {
            if (value >= 0x30 && value <= 0x39) return value - 0x30;
            if (value >= 0x41 && value <= 0x46) return value - 0x41 + 10;
            if (value >= 0x61 && value <= 0x66) return value - 0x61 + 10;
            return 0;
        }

        /// <summary>
        /// Returns the keyword type of the given token.
        /// </summary>
        internal static BuilderContext SaveMenu(byte[] buffer, int length)
        {
            // Matches the first length bytes of buffer exactly against the PDF keywords R, true,
            // trailer, false, null, obj, endobj, endstream, stream, startxref and xref, switching
            // first on the leading byte. An empty token, any other word, or a word that only
            // starts like a keyword (such as "trueX") gives queryDisposed.
            if (length <= 0) return BuilderContext.queryDisposed;

            switch (buffer[0])
            {
                case (byte)'R':
                    if (length != 1 || buffer[0] != 'R') return BuilderContext.queryDisposed;
                    return BuilderContext.valuesID;

                case (byte)'t':
                    if (length == 4)
                    {
                        if (buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' &&
                                buffer[3] == 'e')
                            return BuilderContext.addressAvailable;
                    }
                    else if (length == 7)
                    {
                        if (buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' &&
                                buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' &&
                                buffer[6] == 'r')
                        {
                            return BuilderContext.handlerHandle;
                        }
                    }
                    break;
                case (byte)'f':
                    if (length != 5) return BuilderContext.queryDisposed;
                    if (buffer[0] != 'f' || buffer[1] != 'a' || buffer[2] != 'l' ||
                        buffer[3] != 's' || buffer[4] != 'e')
                        return BuilderContext.queryDisposed;
                    return BuilderContext.currentCaption;

                case (byte)'n':
                    if (length != 4) return BuilderContext.queryDisposed;
                    if (buffer[0] != 'n' || buffer[1] != 'u' || buffer[2] != 'l' ||
                        buffer[3] != 'l')
                        return BuilderContext.queryDisposed;
                    return BuilderContext.firstGenerator;
                case (byte)'o':
                    if (length != 3) return BuilderContext.queryDisposed;
                    if (buffer[0] != 'o' || buffer[1] != 'b' || buffer[2] != 'j')
                        return BuilderContext.queryDisposed;
                    return BuilderContext.queryHeader;

                case (byte)'e':
                    if (length == 6)
                    {
                        if (buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' &&
                                buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                        {
                            return BuilderContext.keywordsCollection;
                        }
                    }
                    else if (length == 9)
                    {
                        if (buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' &&
                                buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' &&
                                buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                        {
                            return BuilderContext.generatorHeader;
                        }
                    }
                    break;
                case (byte)'s':
                    if (length == 6)
                    {
                        if (buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' &&
                                buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                        {
                            return BuilderContext.colorInitialized;
                        }
                    }
                    else if (length == 9)
                    {
                        if (buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' &&
                                buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' &&
                                buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                        {
                            return BuilderContext.logInstance;
                        }
                    }
                    break;
                case (byte)'x':
                    if (length != 4) return BuilderContext.queryDisposed;
                    if (buffer[0] != 'x' || buffer[1] != 'r' || buffer[2] != 'e' ||
                        buffer[3] != 'f')
                        return BuilderContext.queryDisposed;
                    return BuilderContext.lastId;
            }

            return BuilderContext.queryDisposed;
        }

        /// <summary>
        /// Consumes a run of whitespace. The first non-whitespace byte is stepped back over, so it
        /// is the next byte read; at end of stream nothing is stepped back.
        /// </summary>
        internal void RemoveProject()
        {
            //read until no more whitespace
            int ch;
            do
            {
                ch = _stream.ReadByte();
            }
            while (RegistryScope.SaveMenu(ch));

            //restore last character after
            if (ch != -1) _stream.Seek(-1, SeekOrigin.Current);
        }


        /// <summary>
        /// Skips a comment up to and including the first CR or LF, or to end of stream. For a CR LF
        /// pair only the CR is consumed, and the LF is later skipped as whitespace.
        /// </summary>
        internal void ShowAssembly()
        {
            int ch;
            do
            {
                ch = _stream.ReadByte();

                if (ch == 10)
                    break;
            }
            while (ch != 13 && ch != -1);
        }

        /// <summary>
        /// Reads the next number from the stream.
        /// </summary>
        /// <returns>The number of bytes read into the buffer.</returns>
        internal int BatchBuildActivator(
            byte[] buffer, out BuilderContext tokenType)
        {
            // tokenType stays versionAvailable for an integer and becomes previousCancel once a
            // '.' is seen. A first byte that cannot start a number is unread and 0 is returned.
            // Example "-12.5x": '-', '1', '2', '.', '5' are stored, 'x' is unread, and 5 is
            // returned with previousCancel.
            int index = 0;
            tokenType = BuilderContext.versionAvailable;
            bool continueOuter = false;
            bool isFloat = false;

            // A leading '.' skips the integer phase and goes straight to the fraction phase.
            int ch = _stream.ReadByte();
            switch (ch)
            {
                case '.':
                    buffer[index++] = (byte)ch;
                    tokenType = BuilderContext.previousCancel;
                    isFloat = true;
                    break;

                case '+':
                case '-':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    buffer[index++] = (byte)ch;
                    continueOuter = true;
                    break;

                default:
                    {
                        if (ch != -1)
                        {
                            _stream.Seek(-1, SeekOrigin.Current);
                        }
                    }
                    break;
            }
            // Integer phase: digits, '+' and '-' are stored in any order until a '.', another byte
            // or end of stream. If the buffer fills first, the rest of the number stays in the
            // stream.
            if (continueOuter)
            {
                bool bOuter = false;
                while (index < buffer.Length)
                {
                    ch = _stream.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            case '.':
                                buffer[index++] = (byte)ch;
                                tokenType = BuilderContext.previousCancel;
                                isFloat = true;
                                bOuter = true;
                                break;

                            case '+':
                            case '-':
                                buffer[index++] = (byte)ch;
                                break;

                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                buffer[index++] = (byte)ch;
                                break;

                            default:
                                _stream.Seek(-1, SeekOrigin.Current);
                                bOuter = true;
                                break;
                        }
                    }
                    else
                        bOuter = true;

                    if (bOuter)
                        break;
                }
            }

            // Fraction phase: only digits are stored. A '-' is consumed and dropped, and a second
            // '.' or any other byte ends the number and is unread.
            if (isFloat)
            {
                bool quit = false;
                while (index < buffer.Length)
                {

                    ch = _stream.ReadByte();
                    if (ch != -1)
                    {
                        if (ch != '-') // minus signs after the point are skipped
                        {
                            if (ch >= 0x30 && ch <= 0x39) // numbers
                            {
                                buffer[index++] = (byte)ch;
                            }
                            else
                            {
                                _stream.Seek(-1, SeekOrigin.Current);
                                quit = true;
                            }
                        }
                    }
                    else
                        quit = true;

                    if (quit)
                        break;
                }
            }
            return index;
        }

        /// <summary>
        /// Reads a regular word, used for names and for keyword candidates, until whitespace, '%'
        /// or a delimiter, which is unread. Returns the byte count, and stops at end of stream or
        /// when the buffer is full.
        /// </summary>
        internal int EnableComponent(byte[] buffer)
        {
            int outResult = 0;
            bool quit = false;

            while (outResult < buffer.Length)
            {
                int i = _stream.ReadByte();
                switch (i)
                {
                    case -1:
                        quit = true;
                        break;

                    case (int)'\x00':
                    case (int)'\t':
                    case (int)'\n':
                    case (int)'\f':
                    case (int)'\r':
                    case (int)' ':
                    case (int)'%':
                    case (int)'/':
                    case (int)'(':
                    case (int)')':
                    case (int)'<':
                    case (int)'>':
                    case (int)'[':
                    case (int)']':
                    case (int)'{':
                    case (int)'}':
                        _stream.Seek(-1, SeekOrigin.Current);
                        quit = true;
                        break;

                    // A '#' followed by two hex digits is decoded to one byte. Example "A#20B"
                    // stores 'A', 0x20, 'B'.
                    case (int)'#':
                        {
                            int n1 = -1;
                            int n2 = -1;
                            bool isNum = true;

                            // The first hex digit is stored pre-shifted into the high nibble, so
                            // adding the second digit gives the byte directly.
                            int ch = _stream.ReadByte();

                            switch (ch)
                            {
                                case -1:
                                    buffer[outResult++] = (byte)'#';
                                    if (outResult < buffer.Length) buffer[outResult++] = (byte)ch;
                                    quit = true;
                                    break;

                                case '0':
                                case '1':
                                case '2':
                                case '3':
                                case '4':
                                case '5':
                                case '6':
                                case '7':
                                case '8':
                                case '9':
                                    n1 = (ch - '0') << 4;
                                    break;

                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    n1 = ((ch - 'a') + 10) << 4;
                                    break;

                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    n1 = ((ch - 'A') + 10) << 4;
                                    break;

                                // A non-hex byte after '#' keeps both bytes literally. The inner
                                // bounds check stops a second write past a buffer that had room
                                // for only the '#'.
                                default:
                                    buffer[outResult++] = (byte)'#';
                                    if (outResult < buffer.Length) buffer[outResult++] = (byte)ch;
                                    isNum = false;
                                    break;
                            }

                            if (quit) break; // need to break from outer
                            if (isNum)
                            {
                                int ch2 = _stream.ReadByte();
                                switch (ch2)
                                {
                                    case -1:
                                        buffer[outResult++] = (byte)'#';
                                        if (outResult < buffer.Length) buffer[outResult++] = (byte)ch;
                                        quit = true;
                                        break;

                                    case '0':
                                    case '1':
                                    case '2':
                                    case '3':
                                    case '4':
                                    case '5':
                                    case '6':
                                    case '7':
                                    case '8':
                                    case '9':
                                        n2 = ch2 - '0';
                                        break;

                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        n2 = (ch2 - 'a') + 10;
                                        break;

                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        n2 = (ch2 - 'A') + 10;
                                        break;

                                    // A valid first digit followed by a non-hex byte keeps '#',
                                    // the digit and that byte literally, and the byte is not
                                    // unread.
                                    default:
                                        buffer[outResult++] = (byte)'#';
                                        if (outResult < buffer.Length) buffer[outResult++] = (byte)ch;
                                        if (outResult < buffer.Length) buffer[outResult++] = (byte)ch2;
                                        break;
                                }

                                if (quit) break;

                                // Both nibbles are known only when neither default branch ran,
                                // which is the only case where one decoded byte is written.
                                if (n1 != -1 && n2 != -1)
                                    buffer[outResult++] = (byte)(n1 + n2);
                            }

                            if (quit) break;
                        }
                        break;

                    default:
                        buffer[outResult++] = (byte)i;
                        break;
                }
                if (quit) break;
            }
            return outResult;
        }

        /// <summary>
        /// Reads a literal string after its opening '(' has been consumed, so the nesting depth
        /// starts at 1. Balanced inner parentheses are kept, and the ')' that brings the depth to 0
        /// ends the string and is consumed. Returns the bytes written, or buffer.Length if the
        /// buffer filled before the string closed.
        /// </summary>
        internal int ChangeIcon(byte[] buffer)
        {
            int outResult = 0;
            // The result stays buffer.Length unless end of stream or the closing parenthesis
            // records the actual count here.
            int markerResult = buffer.Length;
            int parenCount = 1;
            int octalValue = 0;

            int i = 0;
            while (outResult < buffer.Length)
            {
                i = _stream.ReadByte();
                switch (i)
                {
                    // Setting outResult to buffer.Length is how every end condition leaves the
                    // while loop.
                    case -1:
                        markerResult = outResult;
                        outResult = buffer.Length;
                        break;

                    case (int)'(':
                        parenCount++;
                        buffer[outResult++] = (byte)i;
                        break;

                    case (int)')':
                        parenCount--;
                        if (0 == parenCount)
                        {
                            markerResult = outResult;
                            outResult = buffer.Length;
                            continue;
                        }
                        else
                        {
                            buffer[outResult++] = (byte)i;
                        }
                        break;

                    // Backslash escapes: n, r, t, b, f, parentheses and backslash map to their
                    // bytes. A backslash before a line end joins the lines and writes nothing, and
                    // any other escaped byte is kept without the backslash.
                    case (int)'\\':

                        i = _stream.ReadByte();
                        switch (i)
                        {
                            case -1:
                                markerResult = outResult;
                                outResult = buffer.Length;
                                break;

                            case (int)'\n':
                                break;

                            // A backslash before CR or CR LF is a line continuation. The byte
                            // after a lone CR is unread, so it is kept in the string.
                            case (int)'\r':
                                i = _stream.ReadByte();
                                if (i == -1)
                                {
                                    markerResult = outResult;
                                    outResult = buffer.Length;
                                    break;
                                }
                                else if (i != '\n')
                                {
                                    _stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;

                            case (int)'n':
                                buffer[outResult++] = (byte)'\n';
                                break;

                            case (int)'r':
                                buffer[outResult++] = (byte)'\r';
                                break;

                            case (int)'t':
                                buffer[outResult++] = (byte)'\t';
                                break;

                            case (int)'b':
                                buffer[outResult++] = (byte)'\b';
                                break;

                            case (int)'f':
                                buffer[outResult++] = (byte)'\f';
                                break;

                            case (int)'(':
                                buffer[outResult++] = (byte)'(';
                                break;

                            case (int)')':
                                buffer[outResult++] = (byte)')';
                                break;

                            case (int)'\\':
                                buffer[outResult++] = (byte)'\\';
                                break;

                            // Up to three digits combine in base 8. For example \101 gives 1*64 +
                            // 0*8 + 1 = 65. The byte that stops the sequence is unread, and the
                            // cast keeps the low 8 bits.
                            case (int)'0':
                            case (int)'1':
                            case (int)'2':
                            case (int)'3':
                            case (int)'4':
                            case (int)'5':
                            case (int)'6':
                            case (int)'7':
                            case (int)'8':
                            case (int)'9':
                                octalValue = i - '0';
                                i = _stream.ReadByte();
                                if (i >= '0' && i <= '9')
                                {
                                    octalValue <<= 3;
                                    octalValue += i - '0';
                                    i = _stream.ReadByte();
                                    if (i >= '0' && i <= '9')
                                    {
                                        octalValue <<= 3;
                                        octalValue += i - '0';
                                    }
                                    else if (i != -1)
                                    {
                                        _stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else
                                {
                                    if (i != -1) _stream.Seek(-1, SeekOrigin.Current);
                                }
                                buffer[outResult++] = (byte)octalValue;
                                break;

                            default:
                                buffer[outResult++] = (byte)i;
                                break;
                        }
                        break;

                    default:
                        buffer[outResult++] = (byte)i;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (parenCount > 0 && (i = _stream.ReadByte()) != -1)
            {
                if (i == '\\')
                    _stream.ReadByte();
                else if (i == '(')
                    parenCount++;
                else if (i == ')')
                    parenCount--;
            }
            // After the drain loop the stream sits just past the string's closing parenthesis,
            // unless end of stream came first.
            return markerResult;
        }


        /// <summary>
        /// Reads a hex string whose opening '&lt;' has been consumed, pairing digits high nibble
        /// first. Whitespace and all other non-hex bytes are ignored, and '&gt;' ends the string.
        /// Example "48 65&gt;" stores 0x48, 0x65 and returns 2. A last unpaired digit is not
        /// written.
        /// </summary>
        internal int AttachControl(byte[] buffer)
        {
            int index = 0;
            // Stays buffer.Length when the buffer fills before '>', which is also the condition
            // for the drain loop below.
            int extracted = buffer.Length;
            // bLeft is true while a high nibble is held in outValue and waiting for its partner
            // digit.
            bool bLeft = false;
            int outValue = 0;

            while (index < buffer.Length)
            {
                int ch = _stream.ReadByte();
                switch (ch)
                {
                    case -1:
                        extracted = index;
                        index = buffer.Length;
                        break;

                    case 0x00: case 0x09: case 0x0A: case 0x0C: case 0x0D: case 0x20:
                        continue;

                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                    case 0x41:
                    case 0x42:
                    case 0x43:
                    case 0x44:
                    case 0x45:
                    case 0x46:
                    case 0x61:
                    case 0x62:
                    case 0x63:
                    case 0x64:
                    case 0x65:
                    case 0x66:
                        if (bLeft)
                        {
                            buffer[index] = (byte)(outValue * 16 + EnableDialog(ch));
                            index++;
                        }
                        else
                        {
                            outValue = EnableDialog(ch);
                        }
                        bLeft = !bLeft;
                        break;

                    case (int)('>'):
                        extracted = index;
                        index = buffer.Length;
                        break;

                    default:
                        continue;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (int ch = 0; extracted == buffer.Length && ch != -1 && ch != '>'; )
                ch = _stream.ReadByte();

            // Without a full buffer, the stream sits just past the '>' or at end of stream.
            return extracted;
        }

        /// <summary>
        /// Reads the next token and returns its byte count in buffer, with its kind in tokenType.
        /// Whitespace and comments are skipped in a loop, and every other first byte either returns
        /// at once or, for a stray ')' or single '&gt;', ends the loop with -1.
        /// </summary>
        internal int UncheckImage(byte[] buffer, out BuilderContext tokenType)
        {
            int outValue = 0;
            int ch = 0;
            bool quit = false;

            while (true)
            {
                ch = _stream.ReadByte();

                switch (ch)
                {
                    // End of stream returns managerMap with 0, since skipping whitespace and
                    // comments never changes outValue.
                    case -1: tokenType = BuilderContext.managerMap; return outValue;

                    case 0x00:
                    case 0x09:
                    case 0x0A:
                    case 0x0C:
                    case 0x0D:
                    case 0x20:
                        RemoveProject();
                        break;

                    case 0x25: ShowAssembly(); break;

                    // The '/' is consumed here, so the name bytes in buffer exclude it.
                    case 0x2F: outValue = EnableComponent(buffer); tokenType = BuilderContext.nextData; return outValue;

                    // Literal strings and, below, hex strings both report handlerHeader, so
                    // callers cannot tell the two apart by token type.
                    case 0x28: outValue = ChangeIcon(buffer); tokenType = BuilderContext.handlerHeader; return outValue;

                    // A ')' outside a string is an error token: the loop ends and -1 is returned
                    // below.
                    case 0x29: tokenType = BuilderContext.parentId; quit = true; break;

                    // A second '<' opens a dictionary and returns 0. Otherwise the peeked byte is
                    // unread and the hex string reader starts right after the first '<'.
                    case 0x3C:
                        if (_stream.ReadByte() == 0x3C) // < <
                        {
                            tokenType = BuilderContext.firstUserData;
                        }
                        else
                        {
                            _stream.Seek(-1, SeekOrigin.Current);
                            outValue = AttachControl(buffer);
                            tokenType = BuilderContext.handlerHeader;
                        }
                        return outValue;

                    // ">>" closes a dictionary. A single '>' yields parentId and -1, and the byte
                    // after it has already been consumed.
                    case 0x3E:
                        if (_stream.ReadByte() == 0x3E) // >
                        {
                            tokenType = BuilderContext.containerHeader; return outValue;

                        }
                        tokenType = BuilderContext.parentId;
                        quit = true;
                        break;

                    // Array and brace delimiters return their own token types with 0 bytes,
                    // because the delimiter itself is not copied.
                    case 0x5B: tokenType = BuilderContext.containerHandle; return outValue;

                    case 0x5D: tokenType = BuilderContext.rootValues; return outValue;

                    case 0x7B: tokenType = BuilderContext.sessionPosition; return outValue;

                    case 0x7D: tokenType = BuilderContext.categoryPosition; return outValue;

                    // A sign, '.' or digit starts a number; the byte is unread so that
                    // BatchBuildActivator can classify it.
                    case 0x2B:
                    case 0x2D:
                    case 0x2E:
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        _stream.Seek(-1, SeekOrigin.Current);
                        outValue = BatchBuildActivator(buffer, out tokenType);
                        return outValue;

                    // Any other byte starts a bare word. It is read like a name, then SaveMenu
                    // classifies it against the keyword list, and unknown words give
                    // queryDisposed.
                    default:
                        _stream.Seek(-1, SeekOrigin.Current);
                        outValue = EnableComponent(buffer);
                        tokenType = SaveMenu(buffer, outValue);
                        return outValue;
                }

                if (quit)
                    break;
            }

            // Reached only by the break on a stray ')' or '>'.
            tokenType = BuilderContext.parentId;
            return -1;
        }
    }
}
