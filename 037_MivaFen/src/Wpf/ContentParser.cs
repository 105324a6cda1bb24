/*
 * Splits a PDF byte stream into tokens. JoinNode skips whitespace and % comments, then uses the
 * first significant byte to pick a reader for numbers, names, literal strings, hex strings,
 * delimiters or bare keywords. Each reader fills a caller-supplied buffer and reports a
 * MemoryDictionary token type. All readers share one stream position: they advance it as they
 * consume bytes and seek back one byte to return a delimiter that belongs to the next token, so
 * the stream must support Seek. The static helpers test and convert ASCII hex digits and map
 * keyword spellings to token types.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class RegistryResolver
    {
        /// <summary>
        /// The shared read position for every reader method. Each reader leaves it just after the
        /// token it consumed, or on the single byte it pushed back.
        /// </summary>
        private PdfStream stream;

        internal RegistryResolver(MivaFen.Core.PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True only for ASCII 0-9, A-F and a-f. AllocateContext uses it to decide whether the
        /// bytes after a # form a hex escape.
        /// </summary>
        internal static bool RebuildConfig(int value)
        {
            return (value >= 48 && value <= 57) || (value >= 65 && value <= 70) || (value >= 97 && value <= 102);
        }

        /// <summary>
        /// Returns the value of one hex digit: '7' (55) gives 7, 'B' (66) gives 66-65+10 = 11 and
        /// 'f' (102) gives 15. Any other byte gives 0, so callers test with RebuildConfig first
        /// where that matters.
        /// </summary>
        internal static int DeployPartition(int value)
        {
            if (value >= 48 && value <= 57)
            {
                return value - 48;
            }
            if (value >= 65 && value <= 70)
            {
                return value - 65 + 10;
            }
            if (value >= 97 && value <= 102)
            {
                return value - 97 + 10;
            }
            return 0;
        }

        /// <summary>
        /// Maps the first length bytes of a bare keyword to a token type by comparing ASCII codes.
        /// Only length bounds the match, so stale bytes past it in the buffer are ignored. The
        /// recognised spellings are R, null, obj, false, true, trailer, endobj, endstream, stream,
        /// startxref and xref. An empty or unknown keyword falls through to colorMap.
        /// </summary>
        internal static MemoryDictionary DeleteBookmark(byte[] keyword, int length)
        {
            if (length > 0)
            {
                // The switch on the first byte narrows the candidates, but each case still checks
                // the full length, so that 'nul' or 'nulls' does not match null.
                switch (keyword[0])
                {
                    case 82:
                        if (length == 1 && keyword[0] == 82)
                        {
                            return MemoryDictionary.handlerToken;
                        }
                        break;
                    case 110:
                        if (length == 4 && keyword[0] == 110 && keyword[1] == 117 && keyword[2] == 108 && keyword[3] == 108)
                        {
                            return MemoryDictionary.lineLength;
                        }
                        break;
                    case 111:
                        if (length == 3 && keyword[0] == 111 && keyword[1] == 98 && keyword[2] == 106)
                        {
                            return MemoryDictionary.rootKeywords;
                        }
                        break;
                    case 102:
                        if (length == 5 && keyword[0] == 102 && keyword[1] == 97 && keyword[2] == 108 && keyword[3] == 115 && keyword[4] == 101)
                        {
                            return MemoryDictionary.managerDisposed;
                        }
                        break;
                    case 116:
                        if (length == 4 && keyword[0] == 116 && keyword[1] == 114 && keyword[2] == 117 && keyword[3] == 101)
                        {
                            return MemoryDictionary.dataCount;
                        }
                        if (length == 7 && keyword[0] == 116 && keyword[1] == 114 && keyword[2] == 97 && keyword[3] == 105 && keyword[4] == 108 && keyword[5] == 101 && keyword[6] == 114)
                        {
                            return MemoryDictionary.currentGenerator;
                        }
                        break;
                    case 101:
                        if (length == 6 && keyword[0] == 101 && keyword[1] == 110 && keyword[2] == 100 && keyword[3] == 111 && keyword[4] == 98 && keyword[5] == 106)
                        {
                            return MemoryDictionary.uriInstance;
                        }
                        if (length == 9 && keyword[0] == 101 && keyword[1] == 110 && keyword[2] == 100 && keyword[3] == 115 && keyword[4] == 116 && keyword[5] == 114 && keyword[6] == 101 && keyword[7] == 97 && keyword[8] == 109)
                        {
                            return MemoryDictionary.propStoreHandle;
                        }
                        break;
                    case 115:
                        if (length == 6 && keyword[0] == 115 && keyword[1] == 116 && keyword[2] == 114 && keyword[3] == 101 && keyword[4] == 97 && keyword[5] == 109)
                        {
                            return MemoryDictionary.parentFilter;
                        }
                        if (length == 9 && keyword[0] == 115 && keyword[1] == 116 && keyword[2] == 97 && keyword[3] == 114 && keyword[4] == 116 && keyword[5] == 120 && keyword[6] == 114 && keyword[7] == 101 && keyword[8] == 102)
                        {
                            return MemoryDictionary.childUserData;
                        }
                        break;
                    case 120:
                        if (length == 4 && keyword[0] == 120 && keyword[1] == 114 && keyword[2] == 101 && keyword[3] == 102)
                        {
                            return MemoryDictionary.childId;
                        }
                        break;
                }
            }
            return MemoryDictionary.colorMap;
        }

        /// <summary>
        /// Consumes bytes while ContextContext.DeleteBookmark accepts them, then steps back one so
        /// the first rejected byte is read again by the next reader. At end of stream (-1) nothing
        /// was read past the end, so no seek is made.
        /// </summary>
        internal void DeleteConnection()
        {
            int readByte;
            bool flag;
            do
            {
                readByte = this.stream.ReadByte();
                flag = ContextContext.DeleteBookmark(readByte);
            }
            while (flag);
            if (readByte != -1)
            {
                this.stream.Seek(-1L, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips the rest of a line after a %. Reading stops after an LF, or after a CR. An LF that
        /// follows that CR stays in the stream, and JoinNode later skips it as whitespace.
        /// </summary>
        internal void OrderAssistant()
        {
            int num;
            do
            {
                num = this.stream.ReadByte();
                if (num == 10)
                {
                    break;
                }
            }
            while (num != 13 && num != -1);
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its length. tokenType stays activeCancel
        /// for a number without a decimal point and becomes optionsHandle once a '.' is seen.
        /// Example: '-12.5 ' stores '-','1','2','.','5' and returns 5 with optionsHandle; '42]'
        /// stores two bytes, pushes back ']' and keeps activeCancel.
        /// </summary>
        internal int PrintResource(byte[] buffer, out MemoryDictionary tokenType)
        {
            int num = 0;
            tokenType = MemoryDictionary.activeCancel;
            bool flag = false;
            bool flag2 = false;
            int readByte = this.stream.ReadByte();
            if (readByte != -1)
            {
                // The first byte picks the phase: a sign or digit starts the integer part (flag2),
                // and a '.' goes straight to the fraction part (flag). Any other byte is pushed
                // back and 0 is returned.
                switch (readByte)
                {
                    case 43:
                    case 45:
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
                        buffer[num++] = (byte)readByte;
                        flag2 = true;
                        break;
                    case 46:
                        buffer[num++] = (byte)readByte;
                        tokenType = MemoryDictionary.optionsHandle;
                        flag = true;
                        break;
                    default:
                        this.stream.Seek(-1L, SeekOrigin.Current);
                        break;
                }
            }
            if (flag2)
            {
                bool flag4 = false;
                // Integer phase: signs and digits are copied until a '.', a non-numeric byte
                // (pushed back), end of stream or a full buffer. A sign is accepted at any
                // position here, not only first.
                while (num < buffer.Length)
                {
                    readByte = this.stream.ReadByte();
                    switch (readByte)
                    {
                        case -1:
                            flag4 = true;
                            break;
                        case 43:
                        case 45:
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
                            buffer[num++] = (byte)readByte;
                            break;
                        case 46:
                            buffer[num++] = (byte)readByte;
                            tokenType = MemoryDictionary.optionsHandle;
                            flag = true;
                            flag4 = true;
                            break;
                        default:
                            this.stream.Seek(-1L, SeekOrigin.Current);
                            flag4 = true;
                            break;
                    }
                    if (flag4)
                    {
                        break;
                    }
                }
            }
            // Fraction phase: digits are copied, a '-' byte is consumed but not stored, and any
            // other byte is pushed back. A full buffer ends both loops, and the remaining digits
            // stay unread in the stream.
            if (flag)
            {
                bool flag5 = false;
                while (num < buffer.Length)
                {
                    readByte = this.stream.ReadByte();
                    if (readByte != -1)
                    {
                        if (readByte != 45)
                        {
                            if (readByte >= 48 && readByte <= 57)
                            {
                                buffer[num++] = (byte)readByte;
                            }
                            else
                            {
                                this.stream.Seek(-1L, SeekOrigin.Current);
                                flag5 = true;
                            }
                        }
                    }
                    else
                    {
                        flag5 = true;
                    }
                    if (flag5)
                    {
                        break;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Reads a name body (JoinNode has already consumed the '/') into buffer and returns the
        /// number of bytes stored. It stops before any PDF whitespace or delimiter byte, which is
        /// pushed back, or at end of stream or a full buffer.
        /// </summary>
        internal int AllocateContext(byte[] buffer)
        {
            int i = 0;
            bool flag = false;
            while (i < buffer.Length)
            {
                int num = this.stream.ReadByte();
                switch (num)
                {
                    case -1:
                        flag = true;
                        break;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case 37:
                    case 40:
                    case 41:
                    case 47:
                    case 60:
                    case 62:
                    case 91:
                    case 93:
                    case 123:
                    case 125:
                        this.stream.Seek(-1L, SeekOrigin.Current);
                        flag = true;
                        break;
                    // A '#' followed by two hex digits is stored as the single byte they encode:
                    // '#41' gives (4 << 4) + 1 = 65. If a byte after the '#' is not a hex digit,
                    // the '#' and the bytes read so far are stored as they are, and the name
                    // continues.
                    case 35:
                        {
                            bool readSecond = true;
                            int high = -1;
                            int low = -1;
                            int first = this.stream.ReadByte();
                            if (first == -1)
                            {
                                // Bytes that no longer fit in buffer are dropped.
                                buffer[i++] = 35;
                                if (i < buffer.Length) buffer[i++] = (byte)first;
                                flag = true;
                            }
                            else if (RebuildConfig(first))
                            {
                                high = DeployPartition(first) << 4;
                            }
                            else
                            {
                                buffer[i++] = 35;
                                if (i < buffer.Length) buffer[i++] = (byte)first;
                                readSecond = false;
                            }
                            // readSecond is cleared when the first byte already failed the hex
                            // test, so no second byte is consumed and the stream is left for the
                            // next loop iteration.
                            if (!flag && readSecond)
                            {
                                int second = this.stream.ReadByte();
                                if (second == -1)
                                {
                                    buffer[i++] = 35;
                                    if (i < buffer.Length) buffer[i++] = (byte)first;
                                    flag = true;
                                }
                                else if (RebuildConfig(second))
                                {
                                    low = DeployPartition(second);
                                }
                                else
                                {
                                    buffer[i++] = 35;
                                    if (i < buffer.Length) buffer[i++] = (byte)first;
                                    if (i < buffer.Length) buffer[i++] = (byte)second;
                                }
                            }
                            // Both nibbles are set only on the fully valid path; every other
                            // branch has already stored the raw bytes instead.
                            if (!flag && high != -1 && low != -1)
                            {
                                buffer[i++] = (byte)(high + low);
                            }
                            break;
                        }
                    default:
                        buffer[i++] = (byte)num;
                        break;
                }
                if (flag)
                {
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Reads a literal string body after the opening '(' that JoinNode consumed, undoing
        /// escapes, and returns the number of bytes stored. num2 is the parenthesis depth, starting
        /// at 1 for that opening '('. Nested '(' and ')' pairs are kept in the text, and only the
        /// ')' that brings the depth to 0 ends the string. Setting num to buffer.Length is how each
        /// end case leaves the loop.
        /// </summary>
        internal int LoadView(byte[] buffer)
        {
            int num = 0;
            int result = 0;
            int num2 = 1;
            int num3 = 0;
            int num4 = 0;
            while (num < buffer.Length)
            {
                num4 = this.stream.ReadByte();
                switch (num4)
                {
                    case -1:
                        result = num;
                        num = buffer.Length;
                        break;
                    case 40:
                        num2++;
                        buffer[num++] = (byte)num4;
                        break;
                    case 41:
                        num2--;
                        if (num2 == 0)
                        {
                            result = num;
                            num = buffer.Length;
                        }
                        else
                        {
                            buffer[num++] = (byte)num4;
                        }
                        break;
                    // A backslash followed by LF, CR or CRLF joins lines and stores nothing.
                    // Backslash-n, r, t, b and f store bytes 10, 13, 9, 8 and 12. An escaped '(',
                    // ')' or backslash stores that character, and any other escaped byte is stored
                    // as itself.
                    case 92:
                        num4 = this.stream.ReadByte();
                        switch (num4)
                        {
                            case -1:
                                result = num;
                                num = buffer.Length;
                                break;
                            case 10:
                                break;
                            case 13:
                                num4 = this.stream.ReadByte();
                                if (num4 != 10 && num4 != -1)
                                {
                                    this.stream.Seek(-1L, SeekOrigin.Current);
                                }
                                break;
                            case 40:
                                buffer[num++] = 40;
                                break;
                            case 41:
                                buffer[num++] = 41;
                                break;
                            case 92:
                                buffer[num++] = 92;
                                break;
                            // Up to three digits form a base-8 value: backslash 1 0 1 gives
                            // (1*8+0)*8+1 = 65. The first non-digit after the escape is pushed
                            // back. A value above 255 keeps only its low byte through the byte
                            // cast.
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
                                num3 = num4 - 48;
                                num4 = this.stream.ReadByte();
                                if (num4 >= 48 && num4 <= 57)
                                {
                                    num3 = num3 * 8 + (num4 - 48);
                                    num4 = this.stream.ReadByte();
                                    if (num4 >= 48 && num4 <= 57)
                                    {
                                        num3 = num3 * 8 + (num4 - 48);
                                    }
                                    else if (num4 != -1)
                                    {
                                        this.stream.Seek(-1L, SeekOrigin.Current);
                                    }
                                }
                                else if (num4 != -1)
                                {
                                    this.stream.Seek(-1L, SeekOrigin.Current);
                                }
                                buffer[num++] = (byte)num3;
                                break;
                            case 98:
                                buffer[num++] = 8;
                                break;
                            case 102:
                                buffer[num++] = 12;
                                break;
                            case 110:
                                buffer[num++] = 10;
                                break;
                            case 114:
                                buffer[num++] = 13;
                                break;
                            case 116:
                                buffer[num++] = 9;
                                break;
                            default:
                                buffer[num++] = (byte)num4;
                                break;
                        }
                        break;
                    default:
                        buffer[num++] = (byte)num4;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a hex string body after the '&lt;' and returns the number of decoded bytes. flag
        /// records that a high nibble is pending in num2, so digits pair up: '4A' gives 4*16+10 =
        /// 74. Bytes that are not hex digits, such as spaces, are skipped, and a '&gt;' or end of
        /// stream ends the string.
        /// </summary>
        internal int FormatResource(byte[] buffer)
        {
            int num = 0;
            int result = 0;
            bool flag = false;
            int num2 = 0;
            while (num < buffer.Length)
            {
                int num3 = this.stream.ReadByte();
                switch (num3)
                {
                    case -1:
                    case 62:
                        result = num;
                        num = buffer.Length;
                        break;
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
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                    case 97:
                    case 98:
                    case 99:
                    case 100:
                    case 101:
                    case 102:
                        if (flag)
                        {
                            buffer[num] = (byte)(num2 * 16 + RegistryResolver.DeployPartition(num3));
                            num++;
                        }
                        else
                        {
                            num2 = RegistryResolver.DeployPartition(num3);
                        }
                        flag = !flag;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the next token. It loops past leading whitespace and comments, then the first
        /// significant byte selects a reader. It returns the number of bytes placed in buffer, or 0
        /// for tokens without text such as brackets. A lone ')' or '&gt;' ends the loop with
        /// reasonAvailable and -1.
        /// </summary>
        internal int JoinNode(byte[] buffer, out MemoryDictionary tokenType)
        {
            int result = 0;
            int num = 0;
            bool flag = true;
            while (flag)
            {
                num = this.stream.ReadByte();
                switch (num)
                {
                    // End of stream yields rootPath with a length of 0.
                    case -1:
                        tokenType = MemoryDictionary.rootPath;
                        return result;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        // Whitespace and comments only advance the stream; the loop then reads the
                        // next byte.
                        this.DeleteConnection();
                        break;
                    case 37:
                        this.OrderAssistant();
                        break;
                    case 40:
                        result = this.LoadView(buffer);
                        tokenType = MemoryDictionary.childOutput;
                        return result;
                    case 41:
                        tokenType = MemoryDictionary.reasonAvailable;
                        flag = false;
                        break;
                    // The first byte of a number is pushed back because PrintResource reads it
                    // again to choose between its integer and fraction phases.
                    case 43:
                    case 45:
                    case 46:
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
                        this.stream.Seek(-1L, SeekOrigin.Current);
                        result = this.PrintResource(buffer, out tokenType);
                        return result;
                    case 47:
                        result = this.AllocateContext(buffer);
                        tokenType = MemoryDictionary.lastOutput;
                        return result;
                    // '<<' and '<' share their first byte, so one more byte is read. If it is not
                    // a second '<', it is pushed back so that FormatResource sees the first hex
                    // digit. Hex strings and literal strings both report childOutput.
                    case 60:
                        num = this.stream.ReadByte();
                        if (num == 60)
                        {
                            tokenType = MemoryDictionary.uriSet;
                        }
                        else
                        {
                            this.stream.Seek(-1L, SeekOrigin.Current);
                            result = this.FormatResource(buffer);
                            tokenType = MemoryDictionary.childOutput;
                        }
                        return result;
                    // A '>>' reports containerMap; a single '>' leaves the loop with
                    // reasonAvailable and -1.
                    case 62:
                        num = this.stream.ReadByte();
                        if (num == 62)
                        {
                            tokenType = MemoryDictionary.containerMap;
                            return result;
                        }
                        tokenType = MemoryDictionary.reasonAvailable;
                        flag = false;
                        break;
                    case 91:
                        tokenType = MemoryDictionary.propStoreToken;
                        return result;
                    case 93:
                        tokenType = MemoryDictionary.reasonEnabled;
                        return result;
                    case 123:
                        tokenType = MemoryDictionary.rootData;
                        return result;
                    case 125:
                        tokenType = MemoryDictionary.nextLock;
                        return result;
                    // Any other byte starts a bare keyword. It is pushed back, read like a name
                    // body, and classified by DeleteBookmark from the stored length.
                    default:
                        this.stream.Seek(-1L, SeekOrigin.Current);
                        result = this.AllocateContext(buffer);
                        tokenType = RegistryResolver.DeleteBookmark(buffer, result);
                        return result;
                }
            }
            tokenType = MemoryDictionary.reasonAvailable;
            return -1;
        }
    }

    internal class RegistryContext
    {
        internal int activeCancel;

        internal int optionsHandle;

        internal int handlerToken;

        internal int dataCount;

        internal int managerDisposed;
    }

    /// <summary>
    /// A table of low-bit masks: entry n equals (1 &lt;&lt; n) - 1 for n from 0 to 16, so index 3
    /// is 7 and index 16 is 65535.
    /// </summary>
    internal static class OptionsSite
    {
        internal static readonly int[] activeCancel = new int[]
        {
            0,
            1,
            3,
            7,
            15,
            31,
            63,
            127,
            255,
            511,
            1023,
            2047,
            4095,
            8191,
            16383,
            32767,
            65535
        };
    }
}
