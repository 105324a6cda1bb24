/*
 * Tokenizer that reads PDF syntax byte by byte from a PdfStream. TestProcess is the entry point:
 * it skips white space and '%' comments, then hands off to a reader for names, literal strings,
 * hex strings or numbers, or reads a bare word and classifies it through the keyword table. Each
 * reader fills the caller's buffer and returns the byte count, and the token kind comes back as a
 * DiskSite value. All readers share the stream position and give back a lookahead byte with
 * Seek(-1) when it belongs to the next token, so each call starts exactly where the previous token
 * ended. Names and numbers longer than the buffer stop at its length with the rest left unread,
 * while the string readers skip the rest of the string.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class NodeHelper
    {
        /// <summary>
        /// Source of every byte. Readers advance it and rewind one byte to return lookahead.
        /// </summary>
        private PdfStream m_pdfStream;

        internal NodeHelper(PdfStream sourceStream)
        {
            this.m_pdfStream = sourceStream;
        }



        /// <summary>
        /// True when activeValue is an ASCII hex digit: 0-9, A-F or a-f.
        /// </summary>
        internal static bool HideConnection(int activeValue)
        {
            if (((activeValue < 48) || (activeValue > 57)) && ((activeValue < 65) || (activeValue > 70)) && ((activeValue < 97) || (activeValue > 102)))
                return false;

            return true;
        }



        /// <summary>
        /// Value of an ASCII hex digit, so 'B' and 'b' both give 11. A non-hex byte gives 0, the
        /// same as '0'.
        /// </summary>
        internal static int CloseView(int activeValue)
        {
            if ((activeValue >= 0x30) && (activeValue <= 0x39))
                return (activeValue - 0x30);

            if ((activeValue >= 0x41) && (activeValue <= 0x46))
                return (activeValue - 0x41 + 10);

            if ((activeValue >= 0x61) && (activeValue <= 0x66))
                return (activeValue - 0x61 + 10);

            return 0;
        }


        /// <summary>
        /// Maps a bare word to its keyword kind. The first byte picks a case, and then the length
        /// and every byte must match exactly: the 3 bytes "obj" give parentReason, and "R" alone
        /// gives activeLock. Anything else, including an empty word (payload 0) or a longer word
        /// like "objx", gives lastReason. Only the first payload bytes are examined, so leftover
        /// bytes beyond payload in the buffer don't matter.
        /// </summary>
        internal static DiskSite CheckPath(byte[] byteArray, int payload)
        {
            if (payload > 0)
            {
                int condition = byteArray[0];
                switch (condition)
                {
                    // "R"
                    case 82:
                        if ((payload == 1) && (byteArray[0] == 82))
                            return DiskSite.activeLock;

                        break;




                    // "t"
                    case 116:
                        // "true"
                        if ((payload == 4) && (byteArray[0] == 116) && (byteArray[1] == 114) && (byteArray[2] == 117) && (byteArray[3] == 101))
                            return DiskSite.caption;

                        // "trailer"
                        if ((payload == 7) && (byteArray[0] == 116) && (byteArray[1] == 114) && (byteArray[2] == 97) && (byteArray[3] == 105) && (byteArray[4] == 108) && (byteArray[5] == 101) && (byteArray[6] == 114))
                            return DiskSite.@lock;

                        break;

                    // "f"
                    case 102:
                        // "false"
                        if ((payload == 5) && (byteArray[0] == 102) && (byteArray[1] == 97) && (byteArray[2] == 108) && (byteArray[3] == 115) && (byteArray[4] == 101))
                            return DiskSite.colorAvailable;

                        break;


                    // "n"
                    case 110:
                        // "null"
                        if ((payload == 4) && (byteArray[0] == 110) && (byteArray[1] == 117) && (byteArray[2] == 108) && (byteArray[3] == 108))
                            return DiskSite.activeColor;

                        break;


                    // "o"
                    case 111:
                        // "obj"
                        if ((payload == 3) && (byteArray[0] == 111) && (byteArray[1] == 98) && (byteArray[2] == 106))
                            return DiskSite.parentReason;

                        break;

                    // "e"
                    case 101:
                        // "endobj"
                        if ((payload == 6) && (byteArray[0] == 101) && (byteArray[1] == 110) && (byteArray[2] == 100) && (byteArray[3] == 111) && (byteArray[4] == 98) && (byteArray[5] == 106))
                            return DiskSite.currentMessage;


                        // "endstream"
                        if ((payload == 9) && (byteArray[0] == 101) && (byteArray[1] == 110) && (byteArray[2] == 100) && (byteArray[3] == 115) && (byteArray[4] == 116) && (byteArray[5] == 114) && (byteArray[6] == 101) && (byteArray[7] == 97) && (byteArray[8] == 109))
                            return DiskSite.containerAvailable;

                        break;

                    // "s"
                    case 115:
                        // "stream"
                        if ((payload == 6) && (byteArray[0] == 115) && (byteArray[1] == 116) && (byteArray[2] == 114) && (byteArray[3] == 101) && (byteArray[4] == 97) && (byteArray[5] == 109))
                            return DiskSite.childFont;

                        // "startxref"
                        if ((payload == 9) && (byteArray[0] == 115) && (byteArray[1] == 116) && (byteArray[2] == 97) && (byteArray[3] == 114) && (byteArray[4] == 116) && (byteArray[5] == 120) && (byteArray[6] == 114) && (byteArray[7] == 101) && (byteArray[8] == 102))
                            return DiskSite.nodeDisposed;

                        break;

                    // "x"
                    case 120:
                        // "xref"
                        if ((payload == 4) && (byteArray[0] == 120) && (byteArray[1] == 114) && (byteArray[2] == 101) && (byteArray[3] == 102))
                            return DiskSite.userDataID;

                        break;
                }
            }

            return DiskSite.lastReason;
        }








        /// <summary>
        /// Skips a run of white space by reading until a non-white-space byte, which is pushed back
        /// so the next read sees it. At end of stream ReadByte returns -1, which is not white
        /// space, so the loop stops.
        /// </summary>
        internal void GeneratePane()
        {
            int activeValue = 0;
            do
            {
                activeValue = this.m_pdfStream.ReadByte();
            } while (MemoryStack.CheckPath(activeValue));

            // At end of stream no byte was taken, so there is nothing to rewind.
            if (activeValue != -1)
            {
                long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
            }
        }




        /// <summary>
        /// Skips a '%' comment by consuming bytes through the first CR or LF, or to end of stream.
        /// With CR LF only the CR is consumed; the LF is then read as white space on TestProcess's
        /// next pass.
        /// </summary>
        internal void RemoveFunction()
        {
            int activeValue = 0;
            while (true)
            {
                activeValue = this.m_pdfStream.ReadByte();
                if (activeValue == 10)
                {
                    break;
                }

                if (activeValue == 13)
                {
                    break;
                }

                if (activeValue == -1)
                {
                    return;
                }
            }
        }



        /// <summary>
        /// Reads a number whose first byte is still in the stream. The integer loop takes digits
        /// and signs; a '.' sets tokenType to nextReason and switches to the fraction loop, which
        /// stores digits only. The byte that ends the number is pushed back. Trace "-12.5x": '-',
        /// '1', '2' and '.' are stored, then '5', then 'x' is rewound, and 5 is returned with
        /// tokenType nextReason.
        /// </summary>
        internal int FindFunction(byte[] buffer, out DiskSite tokenType)
        {
            int index = 0;

            // Kind for a number with no '.'; only a '.' changes it.
            tokenType = DiskSite.activeMessage;

            bool isFractionPart = false;
            bool isNumber = false;

            int activeValue = this.m_pdfStream.ReadByte();

            if (activeValue != -1)
            {
                // A leading '.' goes straight to the fraction loop, and a sign or digit starts the
                // integer loop. Anything else is pushed back and 0 is returned.
                switch (activeValue)
                {
                    case 0x2E: /* '.' */
                        buffer[index++] = (byte)activeValue;
                        tokenType = DiskSite.nextReason;
                        isFractionPart = true;
                        break;

                    case 0x2B: /* '+' */
                    case 0x2D: /* '-' */
                    case 0x30: /* '0' */
                    case 0x31: /* '1' */
                    case 0x32: /* '2' */
                    case 0x33: /* '3' */
                    case 0x34: /* '4' */
                    case 0x35: /* '5' */
                    case 0x36: /* '6' */
                    case 0x37: /* '7' */
                    case 0x38: /* '8' */
                    case 0x39: /* '9' */
                        buffer[index++] = (byte)activeValue;
                        isNumber = true;
                        break;


                    default:
                        long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (isNumber)
            {
                bool isEndOfNumber = false;
                // Stops when the buffer is full, leaving any further digits unread in the stream.
                while (index < buffer.Length)
                {
                    activeValue = this.m_pdfStream.ReadByte();
                    if (activeValue != -1)
                    {
                        switch (activeValue)
                        {
                            case 0x2E: /* '.' */
                                buffer[index++] = (byte)activeValue;
                                tokenType = DiskSite.nextReason;
                                isFractionPart = true;
                                isEndOfNumber = true;
                                break;

                            // Signs after the first byte are stored inside the number text, so
                            // "1-2" is read as one 3-byte token.
                            case 0x2B: /* '+' */
                            case 0x2D: /* '-' */
                                buffer[index++] = (byte)activeValue;
                                break;

                            case 0x30: /* '0' */
                            case 0x31: /* '1' */
                            case 0x32: /* '2' */
                            case 0x33: /* '3' */
                            case 0x34: /* '4' */
                            case 0x35: /* '5' */
                            case 0x36: /* '6' */
                            case 0x37: /* '7' */
                            case 0x38: /* '8' */
                            case 0x39: /* '9' */
                                buffer[index++] = (byte)activeValue;
                                break;

                            default:
                                long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                                isEndOfNumber = true;
                                break;
                        }
                    }
                    else
                    {
                        isEndOfNumber = true;
                    }

                    if (isEndOfNumber)
                    {
                        break;
                    }
                }
            }

            if (isFractionPart)
            {
                bool isEndOfInt = false;
                while (index < buffer.Length)
                {
                    activeValue = this.m_pdfStream.ReadByte();
                    if (activeValue != -1)
                    {
                        switch (activeValue)
                        {
                            // A '-' in the fraction is consumed but not stored, so "1.-5" yields
                            // "1.5".
                            case 0x2D: /* '-' */
                                break;

                            case 0x30: /* '0' */
                            case 0x31: /* '1' */
                            case 0x32: /* '2' */
                            case 0x33: /* '3' */
                            case 0x34: /* '4' */
                            case 0x35: /* '5' */
                            case 0x36: /* '6' */
                            case 0x37: /* '7' */
                            case 0x38: /* '8' */
                            case 0x39: /* '9' */
                                buffer[index++] = (byte)activeValue;
                                break;

                            // Any other byte, including '+' or a second '.', ends the fraction and
                            // is pushed back.
                            default:
                                long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                                isEndOfInt = true;
                                break;
                        }
                    }
                    else
                    {
                        isEndOfInt = true;
                    }

                    if (isEndOfInt)
                    {
                        break;
                    }
                }
            }

            return index;
        }





        /// <summary>
        /// Reads a name whose '/' TestProcess already consumed, and also the bare words from
        /// TestProcess's default branch. Bytes are copied until white space, a delimiter, '%' or
        /// end of stream. A '#' followed by two hex digits becomes the single byte they encode, so
        /// "A#41B" gives "AAB".
        /// </summary>
        internal int ExtractOutline(byte[] buffer)
        {
            int index = 0;
            bool tokenFilled = false;
            int value1;

            int activeValue, activeValue2;

            while (index < buffer.Length)
            {
                activeValue = this.m_pdfStream.ReadByte();

                switch (activeValue)
                {
                    case -1:
                        tokenFilled = true;
                        break;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case 0x25: /* '%' */
                    case 0x28: /* '(' */
                    case 0x29: /* ')' */
                    case 0x2F: /* '/' */
                    case 0x3C: /* '<' */
                    case 0x3E: /* '>' */
                    case 0x5B: /* '[' */
                    case 0x5D: /* ']' */
                    case 0x7B: /* '{' */
                    case 0x7D: /* '}' */
                        {
                            // The terminator is rewound so TestProcess sees it as the start of the
                            // next token; "/Type/Page" stops before the second '/'.
                            long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                            tokenFilled = true;
                        }

                        break;

                    case 0x23: /* '#' */
                        {
                            // value2 holds the first digit shifted left by 4 and temp3 the second
                            // digit. Both must be set for the decoded byte to be stored, and -1
                            // marks one as unset.
                            bool validSequence = true;
                            int value2 = -1;
                            int temp3 = -1;

                            activeValue2 = this.m_pdfStream.ReadByte();

                            switch (activeValue2)
                            {
                                case 0x30: /* '0' */
                                case 0x31: /* '1' */
                                case 0x32: /* '2' */
                                case 0x33: /* '3' */
                                case 0x34: /* '4' */
                                case 0x35: /* '5' */
                                case 0x36: /* '6' */
                                case 0x37: /* '7' */
                                case 0x38: /* '8' */
                                case 0x39: /* '9' */
                                    value2 = activeValue2 - 0x30;
                                    value2 <<= 4;
                                    break;

                                case 0x61: /* 'a' */
                                case 0x62: /* 'b' */
                                case 0x63: /* 'c' */
                                case 0x64: /* 'd' */
                                case 0x65: /* 'e' */
                                case 0x66: /* 'f' */
                                    value2 = activeValue2 - 0x61 + 10;
                                    value2 <<= 4;
                                    break;

                                case 0x41: /* 'A' */
                                case 0x42: /* 'B' */
                                case 0x43: /* 'C' */
                                case 0x44: /* 'D' */
                                case 0x45: /* 'E' */
                                case 0x46: /* 'F' */
                                    value2 = activeValue2 - 0x41 + 10;
                                    value2 <<= 4;
                                    break;

                                // End of stream right after '#' ends the token.
                                case -1:
                                    AppendByte(buffer, ref index, 0x23);
                                    AppendByte(buffer, ref index, (byte)activeValue2);
                                    tokenFilled = true;
                                    break;


                                // The byte after '#' is not hex, so '#' and that byte are stored
                                // literally and reading continues: "#zq" gives "#zq", with 'q'
                                // read on the next loop pass.
                                default:
                                    AppendByte(buffer, ref index, 0x23);
                                    AppendByte(buffer, ref index, (byte)activeValue2);
                                    validSequence = false;
                                    break;
                            }

                            if (!tokenFilled)
                            {
                                if (validSequence)
                                {
                                    value1 = this.m_pdfStream.ReadByte();

                                    switch (value1)
                                    {
                                        case 0x30: /* '0' */
                                        case 0x31: /* '1' */
                                        case 0x32: /* '2' */
                                        case 0x33: /* '3' */
                                        case 0x34: /* '4' */
                                        case 0x35: /* '5' */
                                        case 0x36: /* '6' */
                                        case 0x37: /* '7' */
                                        case 0x38: /* '8' */
                                        case 0x39: /* '9' */
                                            temp3 = value1 - 0x30;
                                            break;

                                        case 0x61: /* 'a' */
                                        case 0x62: /* 'b' */
                                        case 0x63: /* 'c' */
                                        case 0x64: /* 'd' */
                                        case 0x65: /* 'e' */
                                        case 0x66: /* 'f' */
                                            temp3 = value1 - 0x61 + 10;
                                            break;

                                        case 0x41: /* 'A' */
                                        case 0x42: /* 'B' */
                                        case 0x43: /* 'C' */
                                        case 0x44: /* 'D' */
                                        case 0x45: /* 'E' */
                                        case 0x46: /* 'F' */
                                            temp3 = value1 - 0x41 + 10;
                                            break;

                                        case -1:
                                            AppendByte(buffer, ref index, 0x23);
                                            AppendByte(buffer, ref index, (byte)activeValue2);
                                            tokenFilled = true;
                                            break;


                                        // The second byte is not hex, so '#', the first digit and
                                        // that byte are stored literally: "#4z" stays "#4z".
                                        default:
                                            AppendByte(buffer, ref index, 0x23);
                                            AppendByte(buffer, ref index, (byte)activeValue2);
                                            AppendByte(buffer, ref index, (byte)value1);
                                            break;
                                    }
                                }

                                // Both digits are valid, so "#2F" stores 0x20 + 15 = 0x2F.
                                if ((!tokenFilled && (value2 != -1)) && (temp3 != -1))
                                {
                                    AppendByte(buffer, ref index, (byte)(value2 + temp3));
                                }
                            }
                        }
                        break;

                    default:
                        buffer[index++] = (byte)activeValue;
                        break;
                }

                if (tokenFilled)
                {
                    break;
                }
            }

            return index;
        }


        /// <summary>
        /// Writes one byte only while space remains. One escape pass can emit up to three bytes, so
        /// bytes past the end are dropped instead of overflowing.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int index, byte value)
        {
            if (index < buffer.Length)
            {
                buffer[index++] = value;
            }
        }



        /// <summary>
        /// Reads a literal string whose opening '(' TestProcess already consumed. Nested '(' and
        /// ')' are copied and counted; the ')' that brings depth to 0 ends the string and is not
        /// stored. After a backslash, \n, \r, \t, \b, \f, \(, \) and \\ become their bytes and up
        /// to three digits form an octal value. A line break after a backslash produces nothing,
        /// and any other escaped byte is stored without its backslash. Returns the number of bytes
        /// stored.
        /// </summary>
        internal int ConnectToolbox(byte[] buffer)
        {
            int index = 0;
            int endPosition = -1;
            // The already consumed '(' counts as level 1.
            int depth = 1;
            int temp1 = 0;

            int activeValue;

            while (index < buffer.Length)
            {
                activeValue = this.m_pdfStream.ReadByte();

                switch (activeValue)
                {
                    case -1:
                        // Setting index to buffer.Length is what ends the while loop, and
                        // endPosition keeps the real count. This matters for an empty string,
                        // where endPosition is 0 and the endPosition > 0 check below does not
                        // fire.
                        endPosition = index;
                        index = buffer.Length;

                        break;

                    case 0x29: /* ')' */
                        depth--;

                        if (depth == 0)
                        {
                            endPosition = index;
                            index = buffer.Length;
                        }
                        else
                        {
                            buffer[index++] = (byte)activeValue;
                        }

                        break;

                    case 92: /* '\' */
                        activeValue = this.m_pdfStream.ReadByte();
                        switch (activeValue)
                        {
                            case -1:
                                endPosition = index;
                                index = buffer.Length;

                                // continue retests the loop condition, which fails because index
                                // now equals buffer.Length.
                                continue;

                            // A backslash before LF is a line continuation, so nothing is stored.
                            case 10:
                                continue;

                            case 110: /* 'n' */
                                buffer[index++] = 10;

                                continue;

                            case 114: /* 'r' */
                                buffer[index++] = 13;

                                continue;

                            case 116: /* 't' */
                                buffer[index++] = 9;

                                continue;

                            case 98: /* 'b' */
                                buffer[index++] = 8;

                                continue;

                            case 102: /* 'f' */
                                buffer[index++] = 12;

                                continue;

                            case 40: /* '(' */
                                buffer[index++] = 0x28;

                                continue;

                            case 0x5C: /* '\' */
                                buffer[index++] = 92;

                                continue;

                            case 41: /* ')' */
                                buffer[index++] = 0x29;

                                continue;

                            case 0x30: /* '0' */
                            case 0x31: /* '1' */
                            case 0x32: /* '2' */
                            case 0x33: /* '3' */
                            case 0x34: /* '4' */
                            case 0x35: /* '5' */
                            case 0x36: /* '6' */
                            case 0x37: /* '7' */
                            case 0x38: /* '8' */
                            case 0x39: /* '9' */
                                // Octal escape: each further digit multiplies the value by 8, and
                                // a non-digit after one or two digits is pushed back. "\101" gives
                                // 1*64 + 0*8 + 1 = 65, and "\12x" gives 10 with 'x' left unread.
                                temp1 = activeValue - 0x30;

                                activeValue = this.m_pdfStream.ReadByte();
                                if ((activeValue >= 0x30) && (activeValue <= 0x39))
                                {
                                    temp1 = temp1 * 8 + (activeValue - 0x30);

                                    activeValue = this.m_pdfStream.ReadByte();
                                    if ((activeValue >= 0x30) && (activeValue <= 0x39))
                                    {
                                        temp1 = temp1 * 8 + (activeValue - 0x30);
                                    }
                                    else
                                    {
                                        if (activeValue != -1)
                                        {
                                            long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                }
                                else
                                {
                                    if (activeValue != -1)
                                    {
                                        long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                                    }
                                }

                                buffer[index++] = (byte)temp1;
                                continue;

                            // A backslash before CR or CR LF is a line continuation; a byte after
                            // the CR other than LF is pushed back.
                            case 13:
                                activeValue = this.m_pdfStream.ReadByte();
                                if ((activeValue != 10) && (activeValue != -1))
                                {
                                    long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);
                                }

                                continue;
                        }

                        // Unknown escape: the escaped byte is stored without the backslash, so
                        // "\q" gives 'q'.
                        buffer[index++] = (byte)activeValue;

                        break;

                    case 0x28: /* '(' */
                        depth++;

                        buffer[index++] = (byte)activeValue;

                        break;

                    default:
                        buffer[index++] = (byte)activeValue;
                        break;
                }

                // Stops once an end was recorded; when endPosition is 0 the loop has already been
                // ended through index.
                if (endPosition > 0)
                {
                    break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (endPosition < 0 && depth > 0 && (activeValue = this.m_pdfStream.ReadByte()) != -1)
            {
                // A backslash consumes the next byte, so an escaped parenthesis does not change
                // depth.
                if (activeValue == 92)
                    this.m_pdfStream.ReadByte();
                else if (activeValue == 0x28)
                    depth++;
                else if (activeValue == 0x29)
                    depth--;
            }

            // endPosition is set when the string closed or the stream ran out; otherwise the
            // buffer filled and index equals its length.
            return (endPosition >= 0) ? endPosition : index;
        }


        /// <summary>
        /// Reads a hex string whose opening '&lt;' TestProcess already consumed. Pairs of hex
        /// digits become bytes, so "48 65&gt;" gives 0x48 and 0x65, and non-hex bytes such as white
        /// space are skipped. A '&gt;' or end of stream ends the string, and the '&gt;' is not
        /// stored.
        /// </summary>
        internal int DisconnectControl(byte[] buffer)
        {
            int index = 0;
            int activeValue = 0;

            int endPosition = -1;
            // True while the first digit of a pair waits in temp1; it flips on every hex digit.
            bool isFirstChar = false;
            int temp1 = 0;

            while (index < buffer.Length)
            {
                activeValue = this.m_pdfStream.ReadByte();
                switch (activeValue)
                {
                    // EOF
                    case -1:
                        endPosition = index;
                        index = buffer.Length;
                        break;

                    case 0x30: /* '0' */
                    case 0x31: /* '1' */
                    case 0x32: /* '2' */
                    case 0x33: /* '3' */
                    case 0x34: /* '4' */
                    case 0x35: /* '5' */
                    case 0x36: /* '6' */
                    case 0x37: /* '7' */
                    case 0x38: /* '8' */
                    case 0x39: /* '9' */
                    case 0x41: /* 'A' */
                    case 0x42: /* 'B' */
                    case 0x43: /* 'C' */
                    case 0x44: /* 'D' */
                    case 0x45: /* 'E' */
                    case 0x46: /* 'F' */
                    case 0x61: /* 'a' */
                    case 0x62: /* 'b' */
                    case 0x63: /* 'c' */
                    case 0x64: /* 'd' */
                    case 0x65: /* 'e' */
                    case 0x66: /* 'f' */
                        if (isFirstChar)
                        {
                            // Combines the waiting digit with this one, so '4' then '8' gives (4
                            // << 4) + 8 = 0x48.
                            buffer[index] = (byte)((temp1 << 4) + CloseView(activeValue));
                            index++;
                        }
                        else
                        {
                            temp1 = CloseView(activeValue);
                        }

                        isFirstChar = !isFirstChar;
                        break;

                    case 0x3E: /* '>' */
                        endPosition = index;
                        index = buffer.Length;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            while (endPosition < 0 && (activeValue = this.m_pdfStream.ReadByte()) != -1 && activeValue != 0x3E)
            {
            }

            return (endPosition >= 0) ? endPosition : index;
        }



        /// <summary>
        /// Returns the next token's byte count, with its kind in tokenType. White space and
        /// comments are skipped and the loop reads again. Names, strings and numbers fill buffer
        /// through their readers, while '&lt;&lt;', '&gt;&gt;', brackets and braces return 0 bytes
        /// with their own kind. Any other byte starts a bare word, which is read like a name and
        /// classified by CheckPath. A ')' or a single '&gt;' outside a string gives fontMap and -1.
        /// </summary>
        internal int TestProcess(byte[] buffer, out DiskSite tokenType)
        {
            int index = 0;
            int activeValue = 0;
            bool tokenFilled = false;

            while (!tokenFilled)
            {
                // Get next character
                activeValue = this.m_pdfStream.ReadByte();
                switch (activeValue)
                {
                    // EOF
                    case -1:
                        // End of stream before any token gives pathMap and the current count.
                        tokenType = DiskSite.pathMap;
                        return index;

                        case 0:
                        case 9:
                        case 10:
                        case 12:
                        case 13:
                        case 32:



                        // The first white-space byte is already consumed; GeneratePane consumes
                        // the rest of the run and the loop reads again.
                        this.GeneratePane();
                        break;

                        case 0x25: /* '%' */
                        // The rest of the comment line is discarded and the loop reads again.
                        this.RemoveFunction();
                        break;

                        case 0x2F: /* '/' */
                        // The '/' is consumed and not stored, so the buffer gets only the decoded
                        // name.
                        index = this.ExtractOutline(buffer);
                        tokenType = DiskSite.propStoreInitialized;
                        return index;

                        case 0x28: /* '(' */
                        // The '(' is consumed here, which is why ConnectToolbox starts its depth
                        // at 1.
                        index = this.ConnectToolbox(buffer);
                        tokenType = DiskSite.previousColor;
                        return index;

                        case 0x29: /* ')' */
                        tokenFilled = true;
                        break;

                        case 0x3C: /* '<' */
                        // One byte of lookahead tells '<<' from the start of a hex string. For a
                        // hex string that byte is pushed back so DisconnectControl reads the first
                        // digit itself.
                        activeValue = this.m_pdfStream.ReadByte();
                        if (activeValue == 0x3C /* '<' */)
                        {
                            tokenType = DiskSite.urlHandle;
                            return index;
                        }

                        long newPos = this.m_pdfStream.Seek(-1, SeekOrigin.Current);

                        index = this.DisconnectControl(buffer);
                        tokenType = DiskSite.previousColor;
                        return index;

                        case 0x3E: /* '>' */
                        activeValue = this.m_pdfStream.ReadByte();

                        if (activeValue == 0x3E /* '>' */)
                        {
                            tokenType = DiskSite.wrapperDisposed;
                            return index;
                        }

                        tokenFilled = true;
                        break;

                        case 0x5B: /* '[' */
                        // Bracket and brace tokens are single bytes with no text, so index stays
                        // 0.
                        tokenType = DiskSite.lockHeader;
                        return index;

                        case 0x5D: /* ']' */
                        tokenType = DiskSite.dataCount;
                        return index;

                        case 0x7B: /* '{' */
                        tokenType = DiskSite.versionHeader;
                        return index;

                        case 0x7D: /* '}' */
                        tokenType = DiskSite.generatorAvailable;
                        return index;

                        case 0x2B: /* '+' */
                        case 0x2D: /* '-' */
                        case 0x2E: /* '.' */
                        case 0x30: /* '0' */
                        case 0x31: /* '1' */
                        case 0x32: /* '2' */
                        case 0x33: /* '3' */
                        case 0x34: /* '4' */
                        case 0x35: /* '5' */
                        case 0x36: /* '6' */
                        case 0x37: /* '7' */
                        case 0x38: /* '8' */
                        case 0x39: /* '9' */
                        // The first byte is pushed back because FindFunction reads the sign, digit
                        // or '.' itself.
                        long newPos2 = this.m_pdfStream.Seek(-1, SeekOrigin.Current);

                        index = this.FindFunction(buffer, out tokenType);

                        return index;

                    default:
                        // Bare word: the byte is pushed back, the word is read by the name reader,
                        // and its bytes are looked up in the keyword table. Unknown words give
                        // lastReason with their bytes still in buffer.
                        long newPos3 = this.m_pdfStream.Seek(-1, SeekOrigin.Current);

                        index = this.ExtractOutline(buffer);

                        tokenType = CheckPath(buffer, index);

                        return index;
                }
            }

            // Reached only after ')' or a single '>'; -1 tells the caller no token was read.
            tokenType = DiskSite.fontMap;
            return -1;
        }
    }
}
