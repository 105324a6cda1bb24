/*
 * Splits a byte stream into tokens. It skips whitespace and '%' comments, then reads names after
 * '/', parenthesized strings with escapes, angle-bracket hex strings, numbers, bare words and
 * single delimiters. RemoveProject is the entry point: it reads the first significant byte and
 * hands the rest to RegisterView, ExtractResource, Allocate or RebuildActivity. These write the
 * token's decoded bytes into the caller's buffer and return how many they wrote, while
 * RemoveProject reports the token kind as a PaneScope through its out parameter. All readers share
 * the stream position held in the versionID field. A reader that consumes a byte belonging to the
 * next token seeks back one byte, so the next call starts on it.
 */
using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class FormContext
    {
        /// <summary>
        /// Stream that every reader consumes from. ReadByte returning -1 is treated as end of input
        /// throughout.
        /// </summary>
        private PdfStream versionID;

        internal FormContext(PdfStream versionID)
        {
            this.versionID = versionID;
        }

        /// <summary>
        /// True only for the ASCII codes of 0-9, A-F and a-f; for example, 71 ('G') gives false.
        /// </summary>
        internal static bool UnregisterClient(int versionID)
        {
            if ((versionID >= 48 && versionID <= 57) || // 0-9
                (versionID >= 65 && versionID <= 70) || // A-F
                (versionID >= 97 && versionID <= 102))  // a-f
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Value of one hex digit code; for example, 0x62 ('b') gives 0x62 - 0x61 + 10 = 11. Any
        /// other code yields 0, which looks the same as the digit '0'. Allocate therefore calls
        /// this only from cases already limited to hex digits.
        /// </summary>
        internal static int EnableClient(int versionID)
        {
            //48-57
            if (versionID >= 0x30 && versionID <= 0x39)
            {
                return versionID - 0x30;
            }

            //65-70
            if (versionID >= 0x41 && versionID <= 0x46)
            {
                return versionID - 0x41 + 10;
            }

            //97-102
            if (versionID >= 0x61 && versionID <= 0x66)
            {
                return versionID - 0x61 + 10;
            }

            return 0;
        }

        /// <summary>
        /// Classifies the first lastData bytes of a word read by RegisterView. The switch on the
        /// first byte picks the candidates, and each candidate must match both the exact length and
        /// every byte, so a longer word sharing a prefix does not match. A length of 0, or any word
        /// not listed, gives PaneScope.childUri.
        /// </summary>
        internal static PaneScope ToggleView(byte[] versionID, int lastData)
        {
            if (lastData > 0)
            {
                // versionID[0] is read only inside the lastData > 0 guard, so an empty word never
                // touches the buffer.
                int i = (int)versionID[0];

                switch (i)
                {
                    case 82:
                        // This candidate is a single byte, so the length is the only thing to
                        // check beyond the case label.
                        if (lastData == 1 && versionID[0] == 0x52) { return PaneScope.colorInitialized; }
                        break;

                    case 116:
                        if (lastData == 4 && versionID[0] == 0x74 && versionID[1] == 0x72 && versionID[2] == 0x75 && versionID[3] == 0x65) { return PaneScope.reasonHeader; }
                        if (lastData == 7 && versionID[0] == 0x74 && versionID[1] == 0x72 && versionID[2] == 0x61 && versionID[3] == 0x69 && versionID[4] == 0x6c && versionID[5] == 0x65 && versionID[6] == 0x72) { return PaneScope.pathInstance; }
                        break;

                    case 102:
                        if (lastData == 5 && versionID[0] == 0x66 && versionID[1] == 0x61 && versionID[2] == 0x6c && versionID[3] == 0x73 && versionID[4] == 0x65) { return PaneScope.currentData; }
                        break;

                    case 110:
                        if (lastData == 4 && versionID[0] == 0x6e && versionID[1] == 0x75 && versionID[2] == 0x6c && versionID[3] == 0x6c) { return PaneScope.childContainer; }
                        break;

                    case 111:
                        if (lastData == 3 && versionID[0] == 0x6f && versionID[1] == 0x62 && versionID[2] == 0x6a) { return PaneScope.firstOptions; }
                        break;

                    case 101:
                        if (lastData == 6 && versionID[0] == 0x65 && versionID[1] == 0x6e && versionID[2] == 0x64 && versionID[3] == 0x6f && versionID[4] == 0x62 && versionID[5] == 0x6a) { return PaneScope.userDataAvailable; }
                        if (lastData == 9 && versionID[0] == 0x65 && versionID[1] == 0x6e && versionID[2] == 0x64 && versionID[3] == 0x73 && versionID[4] == 0x74 && versionID[5] == 0x72 && versionID[6] == 0x65 && versionID[7] == 0x61 && versionID[8] == 0x6d) { return PaneScope.addressInitialized; }
                        break;

                    case 115:
                        if (lastData == 6 && versionID[0] == 0x73 && versionID[1] == 0x74 && versionID[2] == 0x72 && versionID[3] == 0x65 && versionID[4] == 0x61 && versionID[5] == 0x6d) { return PaneScope.variable; }
                        if (lastData == 9 && versionID[0] == 0x73 && versionID[1] == 0x74 && versionID[2] == 0x61 && versionID[3] == 0x72 && versionID[4] == 0x74 && versionID[5] == 0x78 && versionID[6] == 0x72 && versionID[7] == 0x65 && versionID[8] == 0x66) { return PaneScope.categoryCollection; }
                        break;

                    case 120:
                        if (lastData == 4 && versionID[0] == 0x78 && versionID[1] == 0x72 && versionID[2] == 0x65 && versionID[3] == 0x66) { return PaneScope.nextVersion; }
                        break;

                    default:
                        break;
                }
            }

            // Fallback kind for unknown or empty words.
            return PaneScope.childUri;
        }

        /// <summary>
        /// Skips bytes for as long as TeltanexQueue.ToggleView accepts them. It then steps back one
        /// byte so the first rejected byte is read next. At end of stream there is nothing to step
        /// back over.
        /// </summary>
        internal void CloseConnection()
        {
            int i;

            do
            {
                i = versionID.ReadByte();
            }
            while (TeltanexQueue.ToggleView(i));

            if (i != -1)
            {
                versionID.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Discards bytes up to and including the first LF or CR, or up to end of input.
        /// RemoveProject calls it after '%', so a comment runs to the end of its line. On CR LF
        /// only the CR is consumed, leaving the LF to be skipped as whitespace by the next call.
        /// </summary>
        internal void HideRegistry()
        {
            int i;

            do
            {
                i = versionID.ReadByte();

                if (i == 0x0A)
                {
                    break;
                }
            } while (i != 0x0D && i != -1);
        }

        /// <summary>
        /// Reads a number into versionID and returns its byte count. lastData starts as
        /// PaneScope.versionID and becomes PaneScope.lastData once a '.' is taken. For example,
        /// "-12.5x" writes '-', '1', '2', '.', '5', pushes 'x' back and returns 5 with
        /// PaneScope.lastData, while "42 " returns 2 with PaneScope.versionID.
        /// </summary>
        internal int RebuildActivity(byte[] versionID, out PaneScope lastData)
        {
            int versionTable = 0;

            lastData = PaneScope.versionID;

            bool gotPoint = false;

            bool gotSomeDigits = false;

            // The first byte decides the path: '.' goes straight to the fraction loop, and a sign
            // or digit goes to the integer loop. Anything else is pushed back and 0 is returned.
            // The caller's buffer must hold at least one byte, since this first write has no
            // length check.
            int i = this.versionID.ReadByte();

            if (-1 != i)
            {
                switch (i)
                {
                    case 46: // .
                        versionID[versionTable++] = (byte)i;
                        lastData = PaneScope.lastData;
                        gotPoint = true;
                        break;

                    case 43: // +
                    case 45: // -

                    case 48: // 0
                    case 49: // 1
                    case 50: // 2
                    case 51: // 3
                    case 52: // 4
                    case 53: // 5
                    case 54: // 6
                    case 55: // 7
                    case 56: // 8
                    case 57: // 9
                        versionID[versionTable++] = (byte)i;
                        // A lone sign also sets this flag, so "+" followed by a space comes back
                        // as the one-byte token "+" of kind PaneScope.versionID.
                        gotSomeDigits = true;
                        break;

                    default:
                        this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            // Integer part: digits and further signs are copied until either a '.', which is kept
            // and hands over to the fraction loop, or any other byte, which is pushed back. Both
            // loops also stop when the buffer is full, leaving the rest of the number in the
            // stream.
            if (gotSomeDigits)
            {
                bool stop = false;
                while (versionTable < versionID.Length)
                {
                    i = this.versionID.ReadByte();

                    if (-1 != i)
                    {
                        switch (i)
                        {
                            case 46: // .
                                versionID[versionTable++] = (byte)i;
                                lastData = PaneScope.lastData;
                                gotPoint = true;
                                stop = true;
                                break;

                            case 43: // +
                            case 45: // -
                                versionID[versionTable++] = (byte)i;
                                break;

                            case 48: // 0
                            case 49: // 1
                            case 50: // 2
                            case 51: // 3
                            case 52: // 4
                            case 53: // 5
                            case 54: // 6
                            case 55: // 7
                            case 56: // 8
                            case 57: // 9
                                versionID[versionTable++] = (byte)i;
                                break;

                            default:
                                this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                                stop = true;
                                break;
                        }
                    }
                    else
                    {
                        stop = true;
                    }

                    if (stop)
                    {
                        break;
                    }
                }
            }

            // Fraction part: only digits are copied. A '-' is consumed and dropped, so "1.-5"
            // yields "1.5". Any other byte, including '+' or a second '.', is pushed back and ends
            // the number.
            if (gotPoint)
            {
                bool stop = false;
                while (versionTable < versionID.Length)
                {
                    i = this.versionID.ReadByte();

                    if (-1 != i)
                    {
                        if (i != 45) // -
                        {
                            if (i >= 48 && i <= 57) // 0, 1, .. 9
                            {
                                versionID[versionTable++] = (byte)i;
                            }
                            else
                            {
                                this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                                stop = true;
                            }
                        }
                    }
                    else
                    {
                        stop = true;
                    }

                    if (stop)
                    {
                        break;
                    }
                }
            }

            return versionTable;
        }

        /// <summary>
        /// Reads a word up to the next delimiter or whitespace byte, which is pushed back so the
        /// caller reads it next; end of input also ends the word. A '#' followed by two hex digits
        /// decodes to one byte; for example, "#4F" gives (4 &lt;&lt; 4) + 15 = 79. Returns the
        /// number of bytes written. If the buffer fills first, the rest of the word stays unread.
        /// </summary>
        internal int RegisterView(byte[] versionID)
        {
            int i = 0;
            bool hasReadRegularCharAlready = false;
            while (i < versionID.Length)
            {
                int va2 = this.versionID.ReadByte();

                switch (va2)
                {
                    case 0x2F: // '/'
                    case 0x25: // '%'
                    case 0x28: // '('
                    case 0x29: // ')'
                    case 0x3E: // '>'
                    case 0x3C: // '<'
                    case 0x5B: // '['
                    case 0x5D: // ']'
                    case 0x7B: // '{'
                    case 0x7D: // '}'
                    case 0x0D: // '\r'
                    case 0x0A: // '\n'
                    case 0x20: // ' '
                    case 0x09: // '\t'
                    case 0x0C: // '\f'
                    case 0x00: // NUL
                    case -1:
                        // hasReadRegularCharAlready is the loop's stop flag. At end of input there
                        // is no byte to push back, so only the flag is set.
                        if (va2 == -1)
                        {
                            hasReadRegularCharAlready = true;
                            break;
                        }

                        //is delimiting or white space char are ok to read
                        this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                        hasReadRegularCharAlready = true;
                        break;

                    case 0x23: // '#'
                        // needTerminatingChar says whether a second hex digit is still to be read.
                        // It is cleared when the first byte after '#' is not a hex digit.
                        bool needTerminatingChar = true;
                        //try to decode
                        //next char after '#' must be A-F, a-f or 0-9
                        int B5 = -1;
                        int E6 = -1;

                        va2 = this.versionID.ReadByte();

                        //0-9
                        if (va2 >= '0' && va2 <= '9')
                        {
                            B5 = (va2 - '0') << 4;
                        }
                        else if (va2 >= 'A' && va2 <= 'F') // A-F
                        {
                            B5 = ((va2 - 'A') + 10) << 4;
                        }
                        else if (va2 >= 'a' && va2 <= 'f') // a-f
                        {
                            B5 = ((va2 - 'a') + 10) << 4;
                        }
                        else
                        {
                            //EOF check
                            if (-1 == va2)
                            {
                                PutByte(versionID, ref i, (byte)0x23);
                                PutByte(versionID, ref i, (byte)va2);
                                hasReadRegularCharAlready = true;
                            }
                            else
                            {
                                // The byte after '#' is not a hex digit, so '#' and that byte are
                                // kept as they are and the word continues. For example, "#zq"
                                // stores '#', 'z' and then 'q'.
                                PutByte(versionID, ref i, (byte)0x23);
                                PutByte(versionID, ref i, (byte)va2);
                                needTerminatingChar = false;
                            }
                        }


                        if (!hasReadRegularCharAlready)
                        {
                            if (needTerminatingChar)
                            {
                                int va3 = this.versionID.ReadByte();

                                //0-9
                                if (va3 >= '0' && va3 <= '9')
                                {
                                    E6 = va3 - '0';
                                }
                                else if (va3 >= 'A' && va3 <= 'F') // A-F
                                {
                                    E6 = (va3 - 'A') + 10;
                                }
                                else if (va3 >= 'a' && va3 <= 'f') // a-f
                                {
                                    E6 = (va3 - 'a') + 10;
                                }
                                else
                                {
                                    //EOF check
                                    if (-1 == va3)
                                    {
                                        // End of input after one hex digit stores '#' and that
                                        // digit, then ends the word.
                                        PutByte(versionID, ref i, (byte)0x23);
                                        PutByte(versionID, ref i, (byte)va2);
                                        hasReadRegularCharAlready = true;
                                    }
                                    else
                                    {
                                        // A non-hex byte after one hex digit keeps all three bytes
                                        // literally; for example, "#4z" stores '#', '4', 'z'.
                                        PutByte(versionID, ref i, (byte)0x23);
                                        PutByte(versionID, ref i, (byte)va2);
                                        PutByte(versionID, ref i, (byte)va3);
                                    }
                                }
                            }

                            //EOF
                            if (!hasReadRegularCharAlready && B5 != -1 && E6 != -1)
                            {
                                // Both digits are set only when two hex digits followed '#'. B5
                                // already holds the first digit shifted left by four, so adding E6
                                // completes the byte.
                                versionID[i++] = (byte)(B5 + E6);
                            }
                        }

                        break;

                    default:
                        // Any other byte, including values of 128 and above, is copied unchanged.
                        versionID[i++] = (byte)va2;
                        break;
                }

                if (hasReadRegularCharAlready)
                {
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// Writes the byte and advances index only while index is inside the buffer; a byte that
        /// does not fit is dropped. This keeps the literal '#' fallbacks, which may store up to
        /// three bytes in one pass, within the buffer.
        /// </summary>
        private static void PutByte(byte[] buffer, ref int index, byte value)
        {
            if (index < buffer.Length)
            {
                buffer[index++] = value;
            }
        }

        /// <summary>
        /// Reads a string body whose opening '(' was already consumed by RemoveProject, so the
        /// nesting depth p starts at 1. j receives the byte count when the string ends at its
        /// closing ')' or at end of input. Each ending case leaves the loop by setting i to the
        /// buffer length.
        /// </summary>
        internal int ExtractResource(byte[] versionID)
        {
            int i = 0;
            int j = 0;
            int p = 1;

            while (i < versionID.Length)
            {
                int va = this.versionID.ReadByte();

                switch (va)
                {
                    case -1: // EOF
                        j = i;
                        i = versionID.Length;
                        break;

                    case 0x28: // '('
                        p++;
                        versionID[i++] = (byte)va;
                        break;

                    // Inner parentheses that balance are stored, and the ')' that brings p to 0 is
                    // consumed but not stored. For example, the body a(b)c) moves p through 1, 2,
                    // 1, 0 and stores "a(b)c".
                    case 0x29: // ')'
                        p--;
                        if (p == 0)
                        {
                            j = i;
                            i = versionID.Length;
                        }
                        else
                        {
                            versionID[i++] = (byte)va;
                        }
                        break;

                    case 0x5C: // '\'
                        va = this.versionID.ReadByte();

                        switch (va)
                        {
                            case -1: // EOF
                                j = i;
                                i = versionID.Length;
                                break;

                            // A backslash before LF, CR or CR LF joins lines: the line break is
                            // consumed and nothing is stored.
                            case 10: // LF
                                // just consume the chars
                                break;

                            case 13: // CR 
                                va = this.versionID.ReadByte();
                                // After CR, an LF is also swallowed; any other byte is pushed back
                                // to be read normally.
                                if (va != 10 && va != -1)
                                {
                                    this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                                }
                                break;

                            case 0x6E:
                                versionID[i++] = 10;
                                break;

                            case 0x72:
                                versionID[i++] = 13;
                                break;

                            case 0x74:
                                versionID[i++] = 9;
                                break;

                            case 0x62:
                                versionID[i++] = 8;
                                break;

                            case 0x66:
                                versionID[i++] = 12;
                                break;

                            case 0x28:
                                versionID[i++] = (byte)'(';
                                break;

                            case 0x29:
                                versionID[i++] = (byte)')';
                                break;

                            case 0x5C:
                                versionID[i++] = (byte)'\\';
                                break;

                            // Digit escapes take up to three digit bytes, each folded in base 8,
                            // and the first non-digit is pushed back. For example, \101 gives
                            // 1*8+0 = 8, then 8*8+1 = 65. The cast keeps only the low eight bits
                            // of larger values.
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
                                int B5 = va - '0';

                                va = this.versionID.ReadByte();
                                if (va >= '0' && va <= '9')
                                {
                                    B5 = B5 * 8 + (va - '0');

                                    va = this.versionID.ReadByte();
                                    if (va >= '0' && va <= '9')
                                    {
                                        B5 = B5 * 8 + (va - 0x30);
                                    }
                                    else if (va != -1)
                                    {
                                        this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                }
                                else if (va != -1)
                                {
                                    this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                                }

                                versionID[i++] = (byte)B5;
                                break;

                            // For any other escaped byte, the backslash is dropped and the byte is
                            // kept.
                            default:
                                versionID[i++] = (byte)va;
                                break;
                        }
                        break;

                    default:
                        versionID[i++] = (byte)va;
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Decodes a hex string whose '&lt;' was consumed by RemoveProject. Whitespace and any
        /// non-hex byte are skipped, and digits are paired high then low. A '&gt;' or end of input
        /// ends the string, with the byte count in j. For example, "4 1&gt;" gives 4 * 16 + 1 = 65.
        /// A lone final digit is held in B5 but never written.
        /// </summary>
        internal int Allocate(byte[] versionID)
        {
            int i = 0;
            int j = 0;

            // Loop while we don't hit '>' or we've filled the buffer
            bool high = false;

            int B5 = 0;

            while (i < versionID.Length)
            {
                int va = this.versionID.ReadByte();

                switch (va)
                {
                    case -1: // EOF
                        j = i;
                        i = versionID.Length;
                        break;

                    case 0: // NUL is a white-space
                    case 12: // FF
                    case 13: // CR
                    case 32: // ' '
                    case 9: // t
                    case 0xA: // LF
                        break;

                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39: // 0-9

                    case 0x41:
                    case 0x42:
                    case 0x43:
                    case 0x44:
                    case 0x45:
                    case 0x46: // A-F

                    case 0x61:
                    case 0x62:
                    case 0x63:
                    case 0x64:
                    case 0x65:
                    case 0x66: // a-f
                        if (high)
                        {
                            versionID[i] = (byte)(B5 * 16 + EnableClient(va));
                            i++;
                        }
                        else
                        {
                            B5 = EnableClient(va);
                        }
                        high = !high;
                        break;

                    case 0x3E: // '>'
                        j = i;
                        i = versionID.Length;
                        break;

                    default:
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Reads the next token into versionID and returns its length, reporting its kind through
        /// lastData. Whitespace and comments are skipped in a loop, and every other first byte
        /// returns at once. The exceptions are ')' and a single '&gt;', which leave the loop and
        /// return -1 with PaneScope.uriInstance. Both '(' strings and '&lt;' hex strings report
        /// PaneScope.idCount, so callers cannot tell them apart by kind.
        /// </summary>
        internal int RemoveProject(byte[] versionID, out PaneScope lastData)
        {
            int versionTable = 0;
            int i = 0;

            // shouldStop keeps the loop running while true; clearing it ends the loop.
            bool shouldStop = true;

            while (shouldStop)
            {
                i = this.versionID.ReadByte();

                switch (i)
                {
                    // End of input yields PaneScope.wrapperToken with a length of 0.
                    case -1:
                        lastData = PaneScope.wrapperToken;
                        return versionTable;

                    // skip whitespaces
                    case 0: // NUL 
                    case 9: // TAB
                    case 0xA: // LF
                    case 0xC: // FF
                    case 0xD: // CR
                    case 0x20: // SPACE
                        // The first whitespace byte is already consumed here; CloseConnection
                        // skips the rest of the run.
                        CloseConnection();
                        break;

                    case 0x25: // '%'
                        HideRegistry();
                        break;

                    case 0x2F: // '/'
                        // The '/' is consumed here, so only the name's own bytes reach the buffer.
                        versionTable = RegisterView(versionID);
                        lastData = PaneScope.nodeCollection;
                        return versionTable;

                    case 0x28: // '('
                        versionTable = ExtractResource(versionID);
                        lastData = PaneScope.idCount;
                        return versionTable;

                    case 0x29: // ')'
                        lastData = PaneScope.uriInstance;
                        shouldStop = false;
                        break;

                    case 0x3C: // '<'
                        // "<<" gives PaneScope.timerToken with nothing written. Otherwise the
                        // second byte is pushed back, so Allocate starts on the first hex digit.
                        i = this.versionID.ReadByte();

                        if (0x3C == i) // '<'
                        {
                            lastData = PaneScope.timerToken;
                        }
                        else
                        {
                            this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                            versionTable = Allocate(versionID);
                            lastData = PaneScope.idCount;
                        }
                        return versionTable;

                    case 0x3E: // '>'
                        // ">>" gives PaneScope.handlerCollection; a single '>' ends the loop and
                        // returns -1 below.
                        i = this.versionID.ReadByte();

                        if (0x3E == i) // '>'
                        {
                            lastData = PaneScope.handlerCollection;
                            return versionTable;
                        }

                        lastData = PaneScope.uriInstance;
                        shouldStop = false;
                        break;

                    // Brackets and braces are one-byte tokens whose kind is the only result:
                    // nothing is written and the length is 0.
                    case 0x5B: // '['
                        lastData = PaneScope.activeNode;
                        return versionTable;

                    case 0x5D: // ']'
                        lastData = PaneScope.syncObjectInitialized;
                        return versionTable;

                    case 0x7B: // '{'
                        lastData = PaneScope.linePosition;
                        return versionTable;

                    case 0x7D: // '}'
                        lastData = PaneScope.childPropStore;
                        return versionTable;

                    // '+' and '-'
                    case 0x2B:
                    case 0x2D:
                    // '.'
                    case 0x2E:

                    // 0 - 9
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
                        // Pushed back so RebuildActivity re-reads the sign, point or digit as the
                        // first byte of the number.
                        this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                        versionTable = RebuildActivity(versionID, out lastData);
                        return versionTable;

                    default:
                        // Any other byte starts a bare word. After RegisterView reads it,
                        // ToggleView turns the bytes into a keyword kind, or PaneScope.childUri
                        // when the word is not one it lists.
                        this.versionID.Seek(-1, System.IO.SeekOrigin.Current);
                        versionTable = RegisterView(versionID);
                        lastData = FormContext.ToggleView(versionID, versionTable);
                        return versionTable;
                }
            }

            // Reached only through ')' or a single '>'.
            lastData = PaneScope.uriInstance;
            return -1;
        }
    }
}
