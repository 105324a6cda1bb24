/*
 * Splits a byte stream into tokens, one token per ExitView call. ExitView skips whitespace and
 * comment lines, picks a reader by the first byte, and returns the number of bytes that reader
 * wrote into the caller's buffer, with the token kind in tokenType; delimiter tokens return a kind
 * and no bytes. The readers are CloneXmlFile for numbers, BatchBuildForm for parenthesised
 * strings, Build for hex strings and HideActivity for slash-prefixed and bare words. They all
 * share the stream position, and each leaves it just past its own token, pushing a lookahead byte
 * back with Seek(-1).
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Core;

    internal class ComponentCollection
    {
        /// <summary>
        /// Shared read position: every reader relies on the previous one having left it on the
        /// first unread byte of the next token.
        /// </summary>
        private PdfStream stream;

        internal ComponentCollection(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Returns true only for ASCII hex digits ('0'-'9', 'A'-'F', 'a'-'f'); because the
        /// parameter is an int, the end-of-stream value -1 simply yields false.
        /// </summary>
        internal static bool ViewDomain(int value)
        {
            if ((((value < '0') || (value > '9')) && ((value < 'A') || (value > 'F'))) && ((value < 'a') || (value > 'f')))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a hex digit byte to its value, using the same ranges as ViewDomain; for example
        /// 0x62 gives 0x62 - 0x61 + 10 = 11. Any other byte yields 0, which looks the same as the
        /// digit zero, so callers test ViewDomain first.
        /// </summary>
        internal static int SearchTextFile(int value)
        {
            if ((value >= 0x30) && (value <= 0x39))
            {
                return (value - 0x30);
            }
            if ((value >= 0x41) && (value <= 70))
            {
                return ((value - 0x41) + 10);
            }
            if ((value >= 0x61) && (value <= 0x66))
            {
                return ((value - 0x61) + 10);
            }
            return 0;
        }

        /// <summary>
        /// Classifies a bare word already read into buffer by matching it against a fixed set of
        /// keywords, each mapped to its own DiskSettings value. Only the first length bytes are
        /// examined, so stale bytes further along the reused buffer don't matter. The switch
        /// narrows candidates by the first byte, and each candidate then needs both the exact
        /// length and every byte to agree, so a prefix or an extension of a keyword doesn't match.
        /// Empty input or no match gives DiskSettings.optionsHeader.
        /// </summary>
        internal static DiskSettings ExtractIcon(byte[] buffer, int length)
        {
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case 0x52:
                        if ((length == 1) && (buffer[0] == 0x52))
                        {
                            return DiskSettings.currentMessage;
                        }
                        break;

                    case 0x74:
                        if ((length == 4) && (buffer[0] == 0x74) && (buffer[1] == 0x72) && (buffer[2] == 0x75) && (buffer[3] == 0x65))
                        {
                            return DiskSettings.currentLog;
                        }
                        if ((length == 7) && (buffer[0] == 0x74) && (buffer[1] == 0x72) && (buffer[2] == 0x61) && (buffer[3] == 0x69) && (buffer[4] == 0x6c) &&
                            (buffer[5] == 0x65) && (buffer[6] == 0x72))
                        {
                            return DiskSettings.parentFilter;
                        }
                        break;

                    case 0x66:
                        if ((length == 5) && (buffer[0] == 0x66) && (buffer[1] == 0x61) && (buffer[2] == 0x6c) && (buffer[3] == 0x73) && (buffer[4] == 0x65))
                        {
                            return DiskSettings.firstId;
                        }
                        break;

                    case 110:
                        if ((length == 4) && (buffer[0] == 0x6e) && (buffer[1] == 0x75) && (buffer[2] == 0x6c) && (buffer[3] == 0x6c))
                        {
                            return DiskSettings.activeCategory;
                        }
                        break;

                    case 0x6f:
                        if ((length == 3) && (buffer[0] == 0x6f) && (buffer[1] == 0x62) && (buffer[2] == 0x6a))
                        {
                            return DiskSettings.colorHandle;
                        }
                        break;

                    case 0x65:
                        if ((length == 6) && (buffer[0] == 0x65) && (buffer[1] == 0x6e) && (buffer[2] == 100) && (buffer[3] == 0x6f) && (buffer[4] == 0x62) &&
                            (buffer[5] == 0x6a))
                        {
                            return DiskSettings.fontInitialized;
                        }
                        if ((length == 9) && (buffer[0] == 0x65) && (buffer[1] == 0x6e) && (buffer[2] == 100) && (buffer[3] == 0x73) && (buffer[4] == 0x74) &&
                            (buffer[5] == 0x72) && (buffer[6] == 0x65) && (buffer[7] == 0x61) && (buffer[8] == 0x6d))
                        {
                            return DiskSettings.parentAddress;
                        }
                        break;

                    case 0x73:
                        if ((length == 6) && (buffer[0] == 0x73) && (buffer[1] == 0x74) && (buffer[2] == 0x72) && (buffer[3] == 0x65) && (buffer[4] == 0x61) &&
                            (buffer[5] == 0x6d))
                        {
                            return DiskSettings.syncObject;
                        }
                        if ((length == 9) && (buffer[0] == 0x73) && (buffer[1] == 0x74) && (buffer[2] == 0x61) && (buffer[3] == 0x72) && (buffer[4] == 0x74) &&
                            (buffer[5] == 120) && (buffer[6] == 0x72) && (buffer[7] == 0x65) && (buffer[8] == 0x66))
                        {
                            return DiskSettings.urlDisposed;
                        }
                        break;

                    case 120:
                        if ((length == 4) && (buffer[0] == 120) && (buffer[1] == 0x72) && (buffer[2] == 0x65) && (buffer[3] == 0x66))
                        {
                            return DiskSettings.urlLength;
                        }
                        break;
                }
            }
            return DiskSettings.optionsHeader;
        }

        /// <summary>
        /// Consumes bytes for as long as ProcessConverter.ExtractIcon accepts them, then pushes the
        /// first rejected byte back so the next reader starts on it. At end of stream there is
        /// nothing to push back, so the seek is skipped.
        /// </summary>
        internal void AddDatabase()
        {
            int num;
            bool isWhiteSpace;
            do
            {
                num = stream.ReadByte();
                isWhiteSpace = ProcessConverter.ExtractIcon(num);
            }
            while (isWhiteSpace);
            if (num != -1)
            {
                stream.Seek(-1L, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips the rest of a comment line: a LF (10), a CR (13) or end of stream ends it, and the
        /// terminator itself is consumed. After a CR LF pair only the CR is consumed, leaving the
        /// LF for the next read.
        /// </summary>
        internal void ChangeGroup()
        {
            int num;
            do
            {
                if ((num = stream.ReadByte()) == 10)
                {
                    return;
                }
            }
            while ((num != 13) && (num != -1));
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its length. tokenType starts as
        /// DiskSettings.valuesEnabled and becomes DiskSettings.optionsCollection once a '.' is
        /// stored. Scanning runs in three phases: the first byte, an integer part of digits and
        /// signs, and a digit-only fraction part entered at the first '.'. Each phase pushes back
        /// the byte that ends it; for example "-12.5 " stores five bytes, returns 5 with
        /// optionsCollection and leaves the space unread.
        /// </summary>
        internal int CloneXmlFile(byte[] buffer, out DiskSettings tokenType)
        {
            int num = 0;
            tokenType = DiskSettings.valuesEnabled;
            bool flag = false;
            bool flag2 = false;
            int num2 = stream.ReadByte();
            if (num2 != -1)
            {
                if (num2 == 0x2e)
                {
                    // The first byte is stored without a bounds check, so buffer must have room
                    // for at least one byte.
                    buffer[num++] = (byte)num2;
                    tokenType = DiskSettings.optionsCollection;
                    flag = true;
                }
                else if ((num2 == 0x2b) || (num2 == 0x2d) || ((num2 >= 0x30) && (num2 <= 0x39)))
                {
                    buffer[num++] = (byte)num2;
                    flag2 = true;
                }
                else
                {
                    // Not the start of a number: the byte is pushed back, so a result of 0 means
                    // nothing was consumed.
                    stream.Seek(-1L, SeekOrigin.Current);
                }
            }
            if (flag2)
            {
                bool flag3 = false;
                // Both digit loops stop once buffer is full, and any digits still unread are left
                // in the stream.
                while (num < buffer.Length)
                {
                    num2 = stream.ReadByte();
                    if (num2 != -1)
                    {
                        switch (num2)
                        {
                            case 0x2e:
                                buffer[num++] = (byte)num2;
                                tokenType = DiskSettings.optionsCollection;
                                flag = true;
                                flag3 = true;
                                break;

                            case 0x2b:
                            case 0x2d:
                                // Signs are accepted anywhere in the integer part, not only first,
                                // and are stored as read.
                                buffer[num++] = (byte)num2;
                                break;

                            case 0x30:
                            case 0x31:
                            case 50:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                                buffer[num++] = (byte)num2;
                                break;

                            default:
                                stream.Seek(-1L, SeekOrigin.Current);
                                flag3 = true;
                                break;
                        }
                    }
                    else
                    {
                        flag3 = true;
                    }
                    if (flag3)
                    {
                        break;
                    }
                }
            }
            if (flag)
            {
                bool flag4 = false;
                while (num < buffer.Length)
                {
                    num2 = stream.ReadByte();
                    if (num2 == -1)
                    {
                        flag4 = true;
                    }
                    else if (num2 != 45)
                    {
                        if ((num2 >= 0x30) && (num2 <= 0x39))
                        {
                            buffer[num++] = (byte)num2;
                        }
                        else
                        {
                            stream.Seek(-1L, SeekOrigin.Current);
                            flag4 = true;
                        }
                    }
                    if (flag4)
                    {
                        break;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Reads a run of regular bytes into buffer and returns its length; it serves both
        /// slash-prefixed tokens (ExitView has already consumed the slash) and bare words. The
        /// whitespace and delimiter bytes listed below end the run and are pushed back, and end of
        /// stream ends it too. A '#' followed by two hex digits is stored as the single byte they
        /// encode, e.g. "#41" gives (4 &lt;&lt; 4) + 1 = 65.
        /// </summary>
        internal int HideActivity(byte[] buffer)
        {
            int num = 0;
            bool flag = false;
            while (num < buffer.Length)
            {
                int num2 = stream.ReadByte();
                switch (num2)
                {
                    case -1:
                        flag = true;
                        break;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 0x20:
                    case 0x25:
                    case 40:
                    case 0x29:
                    case 0x2f:
                    case 0x3c:
                    case 0x3e:
                    case 0x5b:
                    case 0x5d:
                    case 0x7b:
                    case 0x7d:
                        stream.Seek(-1L, SeekOrigin.Current);
                        flag = true;
                        break;

                    case 0x23:
                        bool hasHigh = true;
                        int high = -1;
                        int low = -1;
                        int num3 = stream.ReadByte();
                        if (num3 == -1)
                        {
                            AppendByte(buffer, ref num, 0x23);
                            AppendByte(buffer, ref num, (byte)num3);
                            flag = true;
                        }
                        else if (ViewDomain(num3))
                        {
                            high = SearchTextFile(num3) << 4;
                        }
                        else
                        {
                            // A '#' not followed by a hex digit is kept literally, together with
                            // the byte after it.
                            AppendByte(buffer, ref num, 0x23);
                            AppendByte(buffer, ref num, (byte)num3);
                            hasHigh = false;
                        }
                        if (flag)
                        {
                            break;
                        }
                        if (hasHigh)
                        {
                            int num4 = stream.ReadByte();
                            if (num4 == -1)
                            {
                                AppendByte(buffer, ref num, 0x23);
                                AppendByte(buffer, ref num, (byte)num3);
                                flag = true;
                            }
                            else if (ViewDomain(num4))
                            {
                                low = SearchTextFile(num4);
                            }
                            else
                            {
                                // With only one hex digit after '#', all three bytes are kept
                                // literally and nothing is decoded.
                                AppendByte(buffer, ref num, 0x23);
                                AppendByte(buffer, ref num, (byte)num3);
                                AppendByte(buffer, ref num, (byte)num4);
                            }
                        }
                        // A byte is decoded only when both digits were read; on every malformed
                        // path high or low is still -1.
                        if ((!flag && (high != -1)) && (low != -1))
                        {
                            AppendByte(buffer, ref num, (byte)(high + low));
                        }
                        break;

                    default:
                        // The loop condition guarantees room for this one byte; the '#' branch may
                        // add up to three, which is why it goes through AppendByte.
                        buffer[num++] = (byte)num2;
                        break;
                }
                if (flag)
                {
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Stores value only if there is room; when buffer is full the byte is dropped and count
        /// stays unchanged.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int count, byte value)
        {
            if (count < buffer.Length)
            {
                buffer[count++] = value;
            }
        }

        /// <summary>
        /// Reads a parenthesised string whose opening '(' ExitView has already consumed, unescaping
        /// it into buffer, and returns the length. num3 is the nesting depth, starting at 1 for
        /// that consumed '('. Balanced inner parentheses are stored, and the ')' that brings the
        /// depth to 0 ends the string without being stored. num2 starts at buffer.Length, so a
        /// buffer that fills first returns its full length and the rest of the string is skipped
        /// afterwards.
        /// </summary>
        internal int BatchBuildForm(byte[] buffer)
        {
            int num = 0;
            int num2 = buffer.Length;
            int num3 = 1;
            int num4 = 0;
            int num5 = 0;
            while (num < buffer.Length)
            {
                num5 = stream.ReadByte();
                switch (num5)
                {
                    case -1:
                        // End of stream: the length so far is recorded and num is set to
                        // buffer.Length to end the loop; continue is used because break would only
                        // leave the switch.
                        num2 = num;
                        num = buffer.Length;
                        continue;

                    case 0x28:
                        num3 = num3 + 1;
                        buffer[num++] = (byte)num5;
                        continue;

                    case 0x29:
                        num3 = num3 - 1;
                        if (num3 == 0)
                        {
                            num2 = num;
                            num = buffer.Length;
                            continue;
                        }
                        buffer[num++] = (byte)num5;
                        continue;

                    case 0x5c:
                        // A backslash leaves the switch and reaches the escape handling below;
                        // every other case continues the loop.
                        break;

                    default:
                        buffer[num++] = (byte)num5;
                        continue;
                }
                num5 = stream.ReadByte();
                switch (num5)
                {
                    case -1:
                        num2 = num;
                        num = buffer.Length;
                        break;

                    // A backslash before a line end is a line continuation: the backslash and a
                    // following LF, CR or CR LF are all dropped.
                    case 10:
                        break;

                    case 13:
                        num5 = stream.ReadByte();
                        if ((num5 != 10) && (num5 != -1))
                        {
                            stream.Seek(-1L, SeekOrigin.Current);
                        }
                        break;

                    // Escaped parentheses and backslashes are stored as they are and never change
                    // the depth.
                    case 40:
                        buffer[num++] = 40;
                        break;

                    case 0x29:
                        buffer[num++] = 0x29;
                        break;

                    case 0x5c:
                        buffer[num++] = 0x5c;
                        break;

                    case 0x30:
                    case 0x31:
                    case 50:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        // Up to three digits are combined base 8, as num4 * 8 + digit at each
                        // step; \101 gives 1*64 + 0*8 + 1 = 65. A byte that ends the code early is
                        // pushed back, and the cast to byte keeps only the low eight bits of a
                        // larger value.
                        num4 = num5 - 0x30;
                        num5 = stream.ReadByte();
                        if ((0x30 <= num5) && (num5 <= 0x39))
                        {
                            num4 = (num4 * 8) + (num5 - 0x30);
                            num5 = stream.ReadByte();
                            if ((0x30 <= num5) && (num5 <= 0x39))
                            {
                                num4 = (num4 * 8) + (num5 - 0x30);
                            }
                            else if (num5 != -1)
                            {
                                stream.Seek(-1L, SeekOrigin.Current);
                            }
                        }
                        else if (num5 != -1)
                        {
                            stream.Seek(-1L, SeekOrigin.Current);
                        }
                        buffer[num++] = (byte)num4;
                        break;

                    // Letter escapes map to the control bytes 8, 12, 10, 13 and 9; any other
                    // escaped byte is stored as itself, without the backslash.
                    case 0x62:
                        buffer[num++] = 8;
                        break;

                    case 0x66:
                        buffer[num++] = 12;
                        break;

                    case 110:
                        buffer[num++] = 10;
                        break;

                    case 0x72:
                        buffer[num++] = 13;
                        break;

                    case 0x74:
                        buffer[num++] = 9;
                        break;

                    default:
                        buffer[num++] = (byte)num5;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (num3 > 0 && (num5 = stream.ReadByte()) != -1)
            {
                // A backslash removes the byte after it from the depth count, so escaped
                // parentheses don't stop the skip early; when the string closed normally, num3 is
                // 0 and this loop doesn't run.
                if (num5 == 0x5c)
                {
                    stream.ReadByte();
                }
                else if (num5 == 0x28)
                {
                    num3++;
                }
                else if (num5 == 0x29)
                {
                    num3--;
                }
            }
            // buffer.Length is returned whenever the buffer filled, including when the string
            // fitted exactly.
            return num2;
        }

        /// <summary>
        /// Reads a hex string whose opening '&lt;' ExitView has already consumed and returns the
        /// number of bytes decoded into buffer. Hex digits are paired into bytes, high digit first,
        /// and '&gt;' or end of stream ends the string. flag tells whether a high digit is waiting
        /// in num3, so an odd final digit is never written: "4a6&gt;" gives the single byte 0x4a.
        /// </summary>
        internal int Build(byte[] buffer)
        {
            int num = 0;
            int num2 = buffer.Length;
            bool flag = false;
            int num3 = 0;
            while (num < buffer.Length)
            {
                int num4 = stream.ReadByte();
                if ((num4 == -1) || (num4 == 0x3e))
                {
                    num2 = num;
                    num = buffer.Length;
                    continue;
                }
                if (!ViewDomain(num4))
                {
                    // Non-hex bytes such as whitespace are dropped without toggling flag, so
                    // digits separated by spaces still pair up.
                    continue;
                }
                if (flag)
                {
                    buffer[num] = (byte)((num3 * 0x10) + SearchTextFile(num4));
                    num++;
                }
                else
                {
                    num3 = SearchTextFile(num4);
                }
                flag = !flag;
            }
            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (int num4 = 0; num2 == buffer.Length && num4 != -1 && num4 != 0x3e; )
            {
                num4 = stream.ReadByte();
            }
            return num2;
        }

        /// <summary>
        /// Reads the next token, returning the number of bytes placed in buffer and its kind in
        /// tokenType. Whitespace and comments are skipped by looping, and content tokens go to
        /// their readers. Brackets, braces and the doubled angle markers return 0 with a kind only.
        /// A ')' or a single '&gt;' sets DiskSettings.syncObjectDisposed and leaves the loop, so
        /// the method returns -1.
        /// </summary>
        internal int ExitView(byte[] buffer, out DiskSettings tokenType)
        {
            int num = 0;
            int num2 = 0;
            bool flag = true;
            while (flag)
            {
                num2 = stream.ReadByte();
                switch (num2)
                {
                    case -1:
                        tokenType = DiskSettings.keywordsID;
                        return num;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 0x20:
                        // One whitespace byte is already consumed here; AddDatabase skips the rest
                        // of the run before the next token is tried.
                        AddDatabase();
                        continue;

                    case 0x25:
                        ChangeGroup();
                        continue;

                    case 40:
                        num = BatchBuildForm(buffer);
                        tokenType = DiskSettings.dataCount;
                        return num;

                    case 0x29:
                        tokenType = DiskSettings.syncObjectDisposed;
                        flag = false;
                        continue;

                    case 60:
                        num2 = stream.ReadByte();
                        if (num2 == 60)
                        {
                            tokenType = DiskSettings.colorAvailable;
                            return num;
                        }
                        // Not a second '<': the byte is pushed back so that Build starts on the
                        // string's first content byte.
                        stream.Seek(-1L, SeekOrigin.Current);
                        num = Build(buffer);
                        tokenType = DiskSettings.dataCount;
                        return num;

                    case 0x3e:
                        num2 = stream.ReadByte();
                        if (num2 != 0x3e)
                        {
                            tokenType = DiskSettings.syncObjectDisposed;
                            flag = false;
                            continue;
                        }
                        tokenType = DiskSettings.captionHandle;
                        return num;

                    case 0x2f:
                        num = HideActivity(buffer);
                        tokenType = DiskSettings.parentSession;
                        return num;

                    case 0x5b:
                        tokenType = DiskSettings.optionsLength;
                        return num;

                    case 0x5d:
                        tokenType = DiskSettings.logSet;
                        return num;

                    case 0x7b:
                        tokenType = DiskSettings.childCategory;
                        return num;

                    case 0x7d:
                        tokenType = DiskSettings.outputHeader;
                        return num;

                    case 0x2b:
                    case 0x2d:
                    case 0x2e:
                    case 0x30:
                    case 0x31:
                    case 50:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        // The first byte is pushed back so that CloneXmlFile can classify it and
                        // set tokenType itself.
                        stream.Seek(-1L, SeekOrigin.Current);
                        num = CloneXmlFile(buffer, out tokenType);
                        return num;

                    default:
                        // A bare word is read like a slash-prefixed token, and then ExtractIcon
                        // tells keywords apart from other words.
                        stream.Seek(-1L, SeekOrigin.Current);
                        num = HideActivity(buffer);
                        tokenType = ExtractIcon(buffer, num);
                        return num;
                }
            }
            tokenType = DiskSettings.syncObjectDisposed;
            return -1;
        }
    }
}
