/*
 * Tokenizes PDF-style syntax from a MivaFen.Core.PdfStream one token at a time. ResolveMenu is the
 * entry point. It skips whitespace and '%' comments, looks at the first significant byte, and
 * hands off to a reader for names, literal strings, hex strings or numbers, or checks a bare word
 * against a keyword table, reporting the kind through an EditorInvoker out value. All readers
 * share the single stream position held by the provider, fill a caller-supplied buffer and return
 * how many bytes they stored. A byte that ends a token but belongs to the next one is given back
 * with Seek(-1, Current), so a reader that stops on such a byte leaves it for the next call.
 */
using System.IO;

namespace MivaFen.Render.Win
{
    internal class ImageProvider
    {
        /// <summary>
        /// Source of every byte the readers see; each method reads from and moves this one shared
        /// position, so calls on the same provider see each other's progress.
        /// </summary>
        private MivaFen.Core.PdfStream stream;

        /// <summary>
        /// Readers start wherever the stream currently stands; the provider does not rewind it.
        /// </summary>
        internal ImageProvider(MivaFen.Core.PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True when the value is an ASCII hex digit: '0'-'9' (48-57), 'A'-'F' (65-70) or 'a'-'f'
        /// (97-102); the -1 that marks end of stream is rejected.
        /// </summary>
        internal static bool SplitSolution(int value)
        {
            return ((value >= 48 && value <= 57) ||
                    (value >= 65 && value <= 70) ||
                    (value >= 97 && value <= 102));
        }

        /// <summary>
        /// Converts an ASCII hex digit to its value 0-15, e.g. 'C' (67) gives 67 - 65 + 10 = 12 and
        /// 'f' (102) gives 15. Any other input also yields 0, so a caller that must tell '0' from
        /// junk filters first, as HideGroup does with its case list.
        /// </summary>
        internal static int SaveOptions(int value)
        {
            if (value >= 48 && value <= 57)
            {
                return value - 48;
            }
            else if (value >= 65 && value <= 70)
            {
                return value - 65 + 10;
            }
            else if (value >= 97 && value <= 102)
            {
                return value - 97 + 10;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Classifies the first length bytes of buffer as one of the fixed keywords R, true, false,
        /// null, obj, endobj, stream, endstream, startxref, trailer or xref. It switches on the
        /// first byte and then on the exact length, so at most one full comparison runs. Matches
        /// are case-sensitive and must fill the length exactly, so "True" or "trues" fall through.
        /// </summary>
        internal static EditorInvoker BuildProcess(byte[] buffer, int length)
        {
            if (length > 0)
            {
                // The first byte narrows the candidates to one or two keywords before any length
                // check.
                switch ((char)buffer[0])
                {
                    case 'R':
                        if (length == 1)
                        {
                            if (buffer[0] == 'R')
                            {
                                return EditorInvoker.lockEnabled;
                            }
                        }

                        break;
                    case 't':
                        if (length == 4)
                        {
                            if (buffer[0] == 't' &&
                                buffer[1] == 'r' &&
                                buffer[2] == 'u' &&
                                buffer[3] == 'e')
                            {
                                return EditorInvoker.nextLog;
                            }
                        }
                        else if (length == 7)
                        {
                            if (buffer[0] == 't' &&
                                buffer[1] == 'r' &&
                                buffer[2] == 'a' &&
                                buffer[3] == 'i' &&
                                buffer[4] == 'l' &&
                                buffer[5] == 'e' &&
                                buffer[6] == 'r')
                            {
                                return EditorInvoker.variableCount;
                            }
                        }

                        break;
                    case 'f':
                        if (length == 5)
                        {
                            if (buffer[0] == 'f' &&
                                buffer[1] == 'a' &&
                                buffer[2] == 'l' &&
                                buffer[3] == 's' &&
                                buffer[4] == 'e')
                            {
                                return EditorInvoker.childGenerator;
                            }
                        }

                        break;
                    case 'n':
                        if (length == 4)
                        {
                            if (buffer[0] == 'n' &&
                                buffer[1] == 'u' &&
                                buffer[2] == 'l' &&
                                buffer[3] == 'l')
                            {
                                return EditorInvoker.logCollection;
                            }
                        }

                        break;
                    case 'o':
                        if (length == 3)
                        {
                            if (buffer[0] == 'o' &&
                                buffer[1] == 'b' &&
                                buffer[2] == 'j')
                            {
                                return EditorInvoker.captionCache;
                            }
                        }

                        break;
                    case 'e':
                        if (length == 6)
                        {
                            if (buffer[0] == 'e' &&
                                buffer[1] == 'n' &&
                                buffer[2] == 'd' &&
                                buffer[3] == 'o' &&
                                buffer[4] == 'b' &&
                                buffer[5] == 'j')
                            {
                                return EditorInvoker.firstFont;
                            }
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 'e' &&
                                buffer[1] == 'n' &&
                                buffer[2] == 'd' &&
                                buffer[3] == 's' &&
                                buffer[4] == 't' &&
                                buffer[5] == 'r' &&
                                buffer[6] == 'e' &&
                                buffer[7] == 'a' &&
                                buffer[8] == 'm')
                            {
                                return EditorInvoker.lastTimer;
                            }
                        }

                        break;
                    case 's':
                        if (length == 6)
                        {
                            if (buffer[0] == 's' &&
                                buffer[1] == 't' &&
                                buffer[2] == 'r' &&
                                buffer[3] == 'e' &&
                                buffer[4] == 'a' &&
                                buffer[5] == 'm')
                            {
                                return EditorInvoker.lineDisposed;
                            }
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 's' &&
                                buffer[1] == 't' &&
                                buffer[2] == 'a' &&
                                buffer[3] == 'r' &&
                                buffer[4] == 't' &&
                                buffer[5] == 'x' &&
                                buffer[6] == 'r' &&
                                buffer[7] == 'e' &&
                                buffer[8] == 'f')
                            {
                                return EditorInvoker.generator;
                            }
                        }

                        break;
                    case 'x':
                        if (length == 4)
                        {
                            if (buffer[0] == 'x' &&
                                buffer[1] == 'r' &&
                                buffer[2] == 'e' &&
                                buffer[3] == 'f')
                            {
                                return EditorInvoker.rootContainer;
                            }
                        }

                        break;
                }
            }

            // Reached for length 0, an unknown first byte, or a matching first byte with the wrong
            // length or spelling.
            return EditorInvoker.messageLength;
        }

        /// <summary>
        /// Consumes bytes for as long as OutlineAttribute.BuildProcess returns true for them, then
        /// steps back one so the first byte that failed the test is read again by the next reader.
        /// ResolveMenu calls it right after consuming a whitespace byte.
        /// </summary>
        internal void ExitGroup()
        {
            int num;

            do
            {
                num = this.stream.ReadByte();
            } while (OutlineAttribute.BuildProcess(num));

            // A -1 means no byte was taken, so there is nothing to give back; stepping back anyway
            // would make the last real byte be read twice.
            if (num != -1)
            {
                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips a comment by reading up to and including the first LF or CR, or until end of
        /// stream. The line-end byte itself is consumed; for a CR LF pair the LF is left for the
        /// next read, where ResolveMenu treats it as whitespace.
        /// </summary>
        internal void SaveNetwork()
        {
            int num;

            do
            {
                num = this.stream.ReadByte();
            } while (!(/* LF */
                       num == 10 ||
                       /* CR */
                       num == 13 ||
                       /* EOF */
                       num == -1));
        }

        /// <summary>
        /// Reads a number into buffer and returns its byte count, setting tokenType to rootVariable
        /// when a '.' was seen. It runs in up to three phases: the first byte, an integer part,
        /// then a fraction part. "-12.5x" stores '-', '1' and '2', stops the integer phase at '.',
        /// reads '5' in the fraction phase and gives back 'x', returning 5 with rootVariable. "42 "
        /// returns 2 and keeps nodeDisposed. A first byte that cannot start a number is given back
        /// and 0 is returned.
        /// </summary>
        internal int HideTreeNode(byte[] buffer, out EditorInvoker tokenType)
        {
            int num = 0;
            // Kind for a number without a '.'; changed only when a '.' appears in the first byte
            // or the integer phase.
            tokenType = EditorInvoker.nodeDisposed;
            // processed turns on the fraction phase and isFirst the integer phase; a leading '.'
            // skips straight to the fraction phase, as in ".5".
            bool processed = false;
            bool isFirst = false;

            int currentByte = this.stream.ReadByte();

            if (currentByte != -1)
            {
                switch ((char)currentByte)
                {
                    case '.':
                        buffer[num++] = ((byte)currentByte);
                        tokenType = EditorInvoker.rootVariable;
                        processed = true;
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
                        buffer[num++] = (byte)currentByte;
                        isFirst = true;
                        break;
                    default:
                        // Not a number start: give the byte back so the caller can read it as
                        // something else.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            if (isFirst)
            {
                bool foundBreak = false;

                // The bound keeps writes inside buffer; a number longer than buffer is cut off and
                // its remaining digits stay in the stream.
                while (num < buffer.Length)
                {
                    currentByte = this.stream.ReadByte();

                    if (currentByte != -1)
                    {
                        switch ((char)currentByte)
                        {
                            // A '.' ends the integer part and hands over to the fraction phase,
                            // which accepts no further '.'.
                            case '.':
                                buffer[num++] = (byte)currentByte;
                                tokenType = EditorInvoker.rootVariable;
                                processed = true;
                                foundBreak = true;
                                break;
                            // Signs are kept anywhere in the integer part, so "1-2" is stored as
                            // one token of three bytes.
                            case '+':
                            case '-':
                                buffer[num++] = (byte)currentByte;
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
                                buffer[num++] = (byte)currentByte;
                                break;
                            default:
                                // Any other byte ends the number and is pushed back to start the
                                // next token.
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                foundBreak = true;
                                break;
                        }
                    }
                    else
                    {
                        foundBreak = true;
                    }

                    if (foundBreak)
                    {
                        break;
                    }
                }
            }

            if (processed)
            {
                bool foundBreak = false;

                while (num < buffer.Length)
                {
                    currentByte = this.stream.ReadByte();

                    if (currentByte != -1)
                    {
                        switch ((char)currentByte)
                        {
                            // A '-' inside the fraction is consumed but not stored, so "1.-5" is
                            // stored as "1.5".
                            case '-':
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
                                buffer[num++] = (byte)currentByte;
                                break;
                            default:
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                foundBreak = true;
                                break;
                        }
                    }
                    else
                    {
                        foundBreak = true;
                    }

                    if (foundBreak)
                    {
                        break;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Reads a run of regular bytes into buffer until a whitespace or delimiter byte, which is
        /// given back, or until end of stream, and returns the count. It reads names after '/' and
        /// bare words that BuildProcess then classifies. A '#' followed by two hex digits is
        /// decoded into one byte, so "A#20B" stores 'A', 32, 'B' and returns 3. The loop stops once
        /// num reaches buffer.Length, leaving the rest of a longer run in the stream.
        /// </summary>
        internal int DisconnectSolution(byte[] buffer)
        {
            int num = 0;
            bool processed = false;
            int numA;
            int numB;

            while (num < buffer.Length)
            {
                int currentByte = this.stream.ReadByte();

                switch (currentByte)
                {
                    case /* LF */ '\n':
                    case /* FF */ '\f':
                    case /* CR */ '\r':
                    case ' ':
                    case /* HT */ '\t':
                    case /* NUL */ '\0':
                    case /* % */ '%':
                    case /* ( */ '(':
                    case /* ) */ ')':
                    case /* / */ '/':
                    case /* < */ '<':
                    case /* > */ '>':
                    case /* [ */ '[':
                    case /* ] */ ']':
                    case /* { */ '{':
                    case /* } */ '}':
                        // Give the delimiter back so the next ResolveMenu call sees it; processed
                        // ends the loop after this switch.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        processed = true;
                        break;
                    // At end of stream there is no byte to give back; the run read so far is
                    // returned.
                    case /* EOF */ -1:
                        processed = true;
                        break;
                    case /* # */ '#':
                        {
                            // numA holds the high digit already shifted four bits and numB the low
                            // digit; -1 in either means no byte is decoded.
                            bool isValid = true;
                            numA = -1;
                            numB = -1;

                            currentByte = this.stream.ReadByte();

                            switch (currentByte)
                            {
                                case /* 0 */ '0':
                                case /* 1 */ '1':
                                case /* 2 */ '2':
                                case /* 3 */ '3':
                                case /* 4 */ '4':
                                case /* 5 */ '5':
                                case /* 6 */ '6':
                                case /* 7 */ '7':
                                case /* 8 */ '8':
                                case /* 9 */ '9':
                                    // For example '7' gives (55 - 48) << 4 = 112.
                                    numA = ((currentByte - 48) << 4);
                                    break;
                                case /* a */ 'a':
                                case /* b */ 'b':
                                case /* c */ 'c':
                                case /* d */ 'd':
                                case /* e */ 'e':
                                case /* f */ 'f':
                                    numA = ((currentByte - 97 + 10) << 4);
                                    break;
                                case /* A */ 'A':
                                case /* B */ 'B':
                                case /* C */ 'C':
                                case /* D */ 'D':
                                case /* E */ 'E':
                                case /* F */ 'F':
                                    numA = ((currentByte - 65 + 10) << 4);
                                    break;
                                // A '#' right before end of stream is stored literally along with
                                // the cast of the -1 read value, and the run ends.
                                case /* EOF */ -1:
                                    buffer[num++] = /* # */ 35;
                                    buffer[num++] = ((byte)currentByte);
                                    processed = true;
                                    break;
                                // Not a hex digit: '#' and that byte are stored as they are, and
                                // isValid false skips reading a second digit. "#G1" keeps "#G",
                                // and '1' is read on the next pass.
                                default:
                                    buffer[num++] = /* # */ 35;
                                    buffer[num++] = ((byte)currentByte);
                                    isValid = false;
                                    break;
                            }

                            if (processed == true)
                            {
                                break;
                            }

                            // Kept so the literal fallback can write the first digit back after
                            // the second turns out invalid.
                            int firstByte = currentByte;

                            if (isValid == true)
                            {
                                currentByte = this.stream.ReadByte();

                                switch (currentByte)
                                {
                                    case /* 0 */ '0':
                                    case /* 1 */ '1':
                                    case /* 2 */ '2':
                                    case /* 3 */ '3':
                                    case /* 4 */ '4':
                                    case /* 5 */ '5':
                                    case /* 6 */ '6':
                                    case /* 7 */ '7':
                                    case /* 8 */ '8':
                                    case /* 9 */ '9':
                                        numB = (currentByte - 48);
                                        break;
                                    case /* a */ 'a':
                                    case /* b */ 'b':
                                    case /* c */ 'c':
                                    case /* d */ 'd':
                                    case /* e */ 'e':
                                    case /* f */ 'f':
                                        numB = (currentByte - 97 + 10);
                                        break;
                                    case /* A */ 'A':
                                    case /* B */ 'B':
                                    case /* C */ 'C':
                                    case /* D */ 'D':
                                    case /* E */ 'E':
                                    case /* F */ 'F':
                                        numB = (currentByte - 65 + 10);
                                        break;
                                    case /* EOF */ -1:
                                        buffer[num++] = /* # */ 35;
                                        buffer[num++] = ((byte)firstByte);
                                        processed = true;
                                        break;
                                    // Second byte is not a hex digit: all three bytes are kept
                                    // literally, e.g. "#4Z" stores '#', '4', 'Z'. numB stays -1,
                                    // so nothing is decoded.
                                    default:
                                        buffer[num++] = /* # */ 35;
                                        buffer[num++] = ((byte)firstByte);
                                        buffer[num++] = ((byte)currentByte);
                                        break;
                                }
                            }

                            if (processed == true)
                            {
                                break;
                            }

                            if (numA != -1 && numB != -1)
                            {
                                // Both halves are valid: "#2F" gives 32 + 15 = 47.
                                buffer[num++] = ((byte)(numA + numB));
                            }

                            break;
                        }
                    default:
                        // Any other byte, including those above 127, belongs to the run.
                        buffer[num++] = (byte)currentByte;
                        break;
                }

                if (processed == true)
                {
                    break;
                }
            }

            return num;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' has already been consumed, storing its decoded
        /// bytes in buffer and returning the count. nested starts at 1 for that opening '('. Each
        /// unescaped '(' raises it and each ')' lowers it, and the string ends at 0, so balanced
        /// inner parentheses are kept as data. Backslash escapes are decoded, e.g. "\n" to 10 and
        /// "\101" to 65. End of stream also ends the string with whatever was stored.
        /// </summary>
        internal int EnableNetwork(byte[] buffer)
        {
            int index = 0;
            // end stays buffer.Length only if the buffer fills before the string closes. The
            // closing and end-of-stream cases set it to the real count and stop the loop by
            // setting index to buffer.Length.
            int end = buffer.Length;

            int nested = 1;
            int oct = 0;

            int currentByte = 0;

            while (index < buffer.Length)
            {
                currentByte = this.stream.ReadByte();

                switch (currentByte)
                {
                    case /* ) */ ')':
                        nested--;

                        // The balancing ')' is not stored, but inner ones are: "a(b)c)" stores
                        // "a(b)c", 5 bytes.
                        if (nested == 0)
                        {
                            end = index;
                            index = buffer.Length;
                        }
                        else
                        {
                            buffer[index++] = (byte)currentByte;
                        }

                        break;
                    case /* ( */ '(':
                        nested++;
                        buffer[index++] = (byte)currentByte;
                        break;
                    // A backslash takes the next byte, so escaped parentheses are stored without
                    // changing nested.
                    case /* \ */ '\\':
                        currentByte = this.stream.ReadByte();

                        switch (currentByte)
                        {
                            case /* Backslash: */ '\\':
                                buffer[index++] = /* \ */ 92;
                                break;
                            case /* Left parenthesis: */ '(':
                                buffer[index++] = /* ( */ 40;
                                break;
                            case /* Right parenthesis: */ ')':
                                buffer[index++] = /* ) */ 41;
                                break;
                            case /* Linefeed (LF, 0Ah): */ 'n':
                                buffer[index++] = /* LF */ 10;
                                break;
                            // Backslash before a line end is a line continuation: both bytes are
                            // dropped.
                            case /* LF */ '\n':
                                break;
                            case /* CR */ '\r':
                                // After backslash CR, an LF is swallowed as part of the same line
                                // end; any other byte is given back.
                                currentByte = this.stream.ReadByte();

                                switch (currentByte)
                                {
                                    case /* LF */ '\n':
                                    case /* EOF */ -1:
                                        break;
                                    default:
                                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                        break;
                                }

                                break;
                            case /* Carriage return (CR, 0Dh): */ 'r':
                                buffer[index++] = /* CR */ 13;
                                break;
                            case /* Horizontal tab (HT, 09h): */ 't':
                                buffer[index++] = /* HT */ 9;
                                break;
                            case /* Backspace (BS, 08h): */ 'b':
                                buffer[index++] = /* BS */ 8;
                                break;
                            case /* Form feed (FF, 0Ch): */ 'f':
                                buffer[index++] = /* FF */ 12;
                                break;
                            // A backslash as the last byte of the stream is dropped and the string
                            // ends.
                            case /* EOF */ -1:
                                end = index;
                                index = buffer.Length;
                                break;
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                                // Takes up to three octal digits: "\101" gives (1*8+0)*8+1 = 65,
                                // while "\53x" stops after two digits at 5*8+3 = 43 and gives 'x'
                                // back. Three digits can reach 511, and the byte cast keeps only
                                // the low eight bits, so "\777" becomes 255.
                                oct = (byte)currentByte - 48;

                                // read second
                                currentByte = this.stream.ReadByte();

                                switch (currentByte)
                                {
                                    case '0':
                                    case '1':
                                    case '2':
                                    case '3':
                                    case '4':
                                    case '5':
                                    case '6':
                                    case '7':
                                        oct = oct * 8 + (byte)currentByte - 48;

                                        // read third
                                        currentByte = this.stream.ReadByte();

                                        switch (currentByte)
                                        {
                                            case '0':
                                            case '1':
                                            case '2':
                                            case '3':
                                            case '4':
                                            case '5':
                                            case '6':
                                            case '7':
                                                oct = oct * 8 + (byte)currentByte - 48;
                                                break;
                                            default:
                                                // A non-octal byte ends the escape and is given
                                                // back; at end of stream there is none to give back.
                                                if (currentByte != -1)
                                                {
                                                    this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                                }
                                                break;
                                        }

                                        break;
                                    default:
                                        if (currentByte != -1)
                                        {
                                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                        }
                                        break;
                                }

                                buffer[index++] = (byte)oct;
                                break;
                            default:
                                // Other escaped characters (PDF 32000-1:2008 - 7.3.4.2 Table 3):
                                //     Reverse solidus followed by any other character other than those in the Table 3.
                                buffer[index++] = (byte)currentByte;
                                break;
                        }

                        break;
                    // Unterminated string: return what was stored so far.
                    case /* EOF */ -1:
                        end = index;
                        index = buffer.Length;
                        break;
                    default:
                        buffer[index++] = (byte)currentByte;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread:
            // skip it.
            while (end == buffer.Length && nested > 0 && (currentByte = this.stream.ReadByte()) != -1)
            {
                // An escaped byte is skipped, so "\)" cannot close the string. Unescaped
                // parentheses keep the depth count, so the loop stops right after the balancing
                // ')'.
                if (currentByte == '\\')
                {
                    this.stream.ReadByte();
                }
                else if (currentByte == '(')
                {
                    nested++;
                }
                else if (currentByte == ')')
                {
                    nested--;
                }
            }

            // Never more than buffer.Length; when the buffer filled, the bytes past that point
            // were read and discarded.
            return end;
        }

        // HEXADECIMAL STRING: < ... >
        internal int HideGroup(byte[] buffer)
        {
            // Reads a hex string whose '<' has been consumed, decoding digit pairs into buffer
            // until '>' or end of stream, and returns the count. shouldWriteByte flips on each
            // digit. The first digit of a pair is held in pair, and the second writes pair * 16
            // plus its own value, so "4 8 6F>" gives 72 and 111. Bytes that are not hex digits are
            // skipped. A final unpaired digit is held in pair but not written, so "ABC>" yields 1
            // byte.
            int index = 0;
            // end stays buffer.Length only when the buffer fills; '>' and end of stream set the
            // real count.
            int end = buffer.Length;

            bool shouldWriteByte = false;
            int pair = 0;

            while (index < buffer.Length)
            {
                int currentByte = this.stream.ReadByte();

                switch (currentByte)
                {
                    case /* EOF */ -1:
                        end = index;
                        index = buffer.Length;
                        break;
                    case /* 0 */ '0':
                    case /* 1 */ '1':
                    case /* 2 */ '2':
                    case /* 3 */ '3':
                    case /* 4 */ '4':
                    case /* 5 */ '5':
                    case /* 6 */ '6':
                    case /* 7 */ '7':
                    case /* 8 */ '8':
                    case /* 9 */ '9':
                    case /* A */ 'A':
                    case /* B */ 'B':
                    case /* C */ 'C':
                    case /* D */ 'D':
                    case /* E */ 'E':
                    case /* F */ 'F':
                    case /* a */ 'a':
                    case /* b */ 'b':
                    case /* c */ 'c':
                    case /* d */ 'd':
                    case /* e */ 'e':
                    case /* f */ 'f':
                        if (shouldWriteByte)
                        {
                            buffer[index] = (byte)(pair * 16 + SaveOptions(currentByte));
                            index++;
                        }
                        else
                        {
                            pair = SaveOptions(currentByte);
                        }

                        shouldWriteByte = !shouldWriteByte;
                        break;
                    case /* > */ '>':
                        end = index;
                        index = buffer.Length;
                        break;
                    default:
                        // A PDF parser ignores all space and control characters
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (int currentByte = 0; end == buffer.Length && currentByte != -1 && currentByte != '>'; )
            {
                // Runs only when the buffer filled, reading until '>' or end of stream so the next
                // token starts after the string.
                currentByte = this.stream.ReadByte();
            }

            return end;
        }

        /// <summary>
        /// Reads the next token, storing any text in buffer, and reports its kind through
        /// tokenType. It returns the byte count for names, strings, numbers and bare words. It
        /// returns 0 for tokens that carry no text, such as '[' or '&lt;&lt;', and 0 at end of
        /// stream. It returns -1 for a stray ')' or a single '&gt;'.
        /// </summary>
        internal int ResolveMenu(byte[] buffer, out EditorInvoker tokenType)
        {
            int i = 0;
            int currentByte = 0;

            bool error = true;

            // Loops only to pass over whitespace and comments; every other first byte either
            // returns or leaves the loop.
            while (error == true)
            {
                currentByte = this.stream.ReadByte();

                switch (currentByte)
                {
                    case /* EOF */ -1:
                        // fail
                        tokenType = EditorInvoker.cancelCollection;
                        return i;
                    case /* NUL */ '\0':
                    case /* HT */ '\t':
                    case /* LF */ '\n':
                    case /* FF */ '\f':
                    case /* CR */ '\r':
                    case ' ':
                        // The first whitespace byte is already consumed; ExitGroup then reads on
                        // from the byte after it.
                        ExitGroup();
                        continue;
                    case /* % */ '%':
                        // skip the comment
                        SaveNetwork();
                        continue;
                    case /* / */ '/':
                        // The '/' itself is not stored; an empty name such as "/ " returns 0.
                        i = DisconnectSolution(buffer);
                        tokenType = EditorInvoker.lineList;
                        return i;
                    case /* ( */ '(':
                        // Literal and hex strings report the same kind, so callers cannot tell
                        // them apart by tokenType.
                        i = EnableNetwork(buffer);
                        // We can reuse EditorInvoker.firstColor
                        tokenType = EditorInvoker.firstColor;
                        return i;
                    // A ')' outside a string leaves the loop and ends in the -1 return below.
                    case /* ) */ ')':
                        tokenType = EditorInvoker.syncObjectEnabled;
                        error = false;
                        break;
                    case /* < */ '<':
                        // One byte of lookahead tells '<<' from a hex string. A byte other than
                        // '<' is given back because it is the first digit or space of the hex
                        // string.
                        currentByte = this.stream.ReadByte();

                        switch (currentByte)
                        {
                            case /* < */ '<':
                                tokenType = EditorInvoker.lastManager;
                                break;
                            default:
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);

                                i = HideGroup(buffer);
                                tokenType = EditorInvoker.firstColor;
                                break;
                        }

                        return i;
                    case /* > */ '>':
                        // '>>' returns 0; a single '>' leaves the loop and ends in the -1 return
                        // below.
                        currentByte = this.stream.ReadByte();

                        switch (currentByte)
                        {
                            case /* > */ '>':
                                tokenType = EditorInvoker.filterHeader;
                                return i;
                            default:
                                tokenType = EditorInvoker.syncObjectEnabled;
                                error = false;
                                break;
                        }

                        break;
                    case /* [ */ '[':
                        tokenType = EditorInvoker.generatorLength;
                        return i;
                    case /* ] */ ']':
                        tokenType = EditorInvoker.nodeHandle;
                        return i;
                    case /* { */ '{':
                        tokenType = EditorInvoker.parentMessage;
                        return i;
                    case /* } */ '}':
                        tokenType = EditorInvoker.currentCancel;
                        return i;
                    case /* + */ '+':
                    case /* - */ '-':
                    case /* . */ '.':
                    case /* 0 */ '0':
                    case /* 1 */ '1':
                    case /* 2 */ '2':
                    case /* 3 */ '3':
                    case /* 4 */ '4':
                    case /* 5 */ '5':
                    case /* 6 */ '6':
                    case /* 7 */ '7':
                    case /* 8 */ '8':
                    case /* 9 */ '9':
                        // Give the first byte back so HideTreeNode sees the sign, digit or '.'
                        // itself and sets tokenType.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);

                        i = HideTreeNode(buffer, out tokenType);
                        return i;
                    default:
                        // Any other byte starts a bare word: push it back, read the run, then
                        // classify it. "endobj" gives firstFont, and an unknown word gives
                        // messageLength.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);

                        i = DisconnectSolution(buffer);
                        tokenType = BuildProcess(buffer, i);
                        return i;
                }

                if (error == false)
                {
                    break;
                }
            }

            // Something wrong!

            tokenType = EditorInvoker.syncObjectEnabled;
            // Reached only through the ')' and single '>' cases, which both report
            // syncObjectEnabled.
            return -1;
        }
    }
}
