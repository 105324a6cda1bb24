/*
 * Splits a PDF byte stream into tokens, one per call to SearchToolbox, which skips whitespace and
 * % comments and then dispatches on the first byte of the token. Names, literal strings, hex
 * strings and numbers are each read by their own method into a buffer the caller supplies, and
 * bare words are matched against a fixed keyword set by CloseLine. All readers share one PdfStream
 * position; a reader that stops on a byte belonging to the next token seeks back one so the next
 * read sees that byte again. The caller gets the decoded byte count as the return value and the
 * token kind as a ComponentFactory out value.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no state besides the stream, so one instance tokenizes one stream and the stream
    /// position is the only record of progress.
    /// </summary>
    class IconHelper
    {
        internal IconHelper(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True only for the bytes '0'-'9', 'A'-'F' and 'a'-'f'; any other int, including -1 for
        /// end of stream, gives false.
        /// </summary>
        internal static bool OrderTextFile(int value)
        {
            if (value >= 0x30 && value <= 0x39 || value >= 0x41 && value <= 0x46 || value >= 0x61 && value <= 0x66)
                return true;
            return false;
        }

        /// <summary>
        /// Maps a hex digit byte to its value, for example 'c' (0x63) gives 0x63 - 0x61 + 10 = 12.
        /// A non-hex byte gives 0, so callers must test the byte first, as ShowBuilder does through
        /// its case list.
        /// </summary>
        internal static int ExitEditor(int value)
        {
            switch (value)
            {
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
                    return value - 0x30;
                case 0x41:
                case 0x42:
                case 0x43:
                case 0x44:
                case 0x45:
                case 0x46:
                    return value - 0x41 + 10;
                case 0x61:
                case 0x62:
                case 0x63:
                case 0x64:
                case 0x65:
                case 0x66:
                    return value - 0x61 + 10;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Classifies a bare word read by IncreaseServer. Only the first length bytes count and
        /// each keyword must match in full, so 'trailer' (length 7) gives categoryID while
        /// 'trailers' or 'True' falls to filterHeader, which is also the result for every other
        /// word and for length 0.
        /// </summary>
        internal static ComponentFactory CloseLine(byte[] buffer, int length)
        {
            if (length > 0)
            {
                // Switching on the first byte narrows the candidates before the full
                // length-and-byte comparison.
                switch (buffer[0])
                {
                    case (byte)'R':
                        if (1 == length && buffer[0] == 'R')
                            return ComponentFactory.cancelInitialized;
                        break;
                    case (byte)'t':
                        if (4 == length && 't' == buffer[0] && 'r' == buffer[1] && 'u' == buffer[2] && 'e' == buffer[3])
                            return ComponentFactory.generatorAvailable;
                        if (7 == length && 't' == buffer[0] && 'r' == buffer[1] && 'a' == buffer[2] && 'i' == buffer[3] && 'l' == buffer[4] && 'e' == buffer[5] && 'r' == buffer[6])
                            return ComponentFactory.categoryID;
                        break;
                    case (byte)'f':
                        if (5 == length && 'f' == buffer[0] && 'a' == buffer[1] && 'l' == buffer[2] && 's' == buffer[3] && 'e' == buffer[4])
                            return ComponentFactory.firstNames;
                        break;
                    case (byte)'n':
                        if (4 == length && 'n' == buffer[0] && 'u' == buffer[1] && 'l' == buffer[2] && 'l' == buffer[3])
                            return ComponentFactory.containerSet;
                        break;
                    case (byte)'o':
                        if (3 == length && 'o' == buffer[0] && 'b' == buffer[1] && 'j' == buffer[2])
                            return ComponentFactory.colorHandle;
                        break;
                    case (byte)'e':
                        if (6 == length && 'e' == buffer[0] && 'n' == buffer[1] && 'd' == buffer[2] && 'o' == buffer[3] && 'b' == buffer[4] && 'j' == buffer[5])
                            return ComponentFactory.valuesList;
                        if (9 == length && 'e' == buffer[0] && 'n' == buffer[1] && 'd' == buffer[2] && 's' == buffer[3] && 't' == buffer[4] && 'r' == buffer[5] && 'e' == buffer[6] && 'a' == buffer[7] && 'm' == buffer[8])
                            return ComponentFactory.syncObjectToken;
                        break;
                    case (byte)'s':
                        if (6 == length && 's' == buffer[0] && 't' == buffer[1] && 'r' == buffer[2] && 'e' == buffer[3] && 'a' == buffer[4] && 'm' == buffer[5])
                            return ComponentFactory.outputAvailable;
                        if (9 == length && 's' == buffer[0] && 't' == buffer[1] && 'a' == buffer[2] && 'r' == buffer[3] && 't' == buffer[4] && 'x' == buffer[5] && 'r' == buffer[6] && 'e' == buffer[7] && 'f' == buffer[8])
                            return ComponentFactory.rootAddress;
                        break;
                    case (byte)'x':
                        if (4 == length && 'x' == buffer[0] && 'r' == buffer[1] && 'e' == buffer[2] && 'f' == buffer[3])
                            return ComponentFactory.queryCache;
                        break;
                }
            }
            return ComponentFactory.filterHeader;
        }

        /// <summary>
        /// Skips a run of bytes for which StoreTable.CloseLine returns true, then seeks back one so
        /// the first byte it rejected is read again by the next reader. At end of stream ReadByte
        /// returns -1 and nothing was consumed, so there is no seek.
        /// </summary>
        internal void OrderQueue()
        {
            int result;
            bool isWhiteSpace;

            do
            {
                result = this.stream.ReadByte();
                isWhiteSpace = StoreTable.CloseLine(result);
            }
            while (isWhiteSpace);

            if (result != -1)
                this.stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Skips the rest of a % comment. It stops after consuming a line feed or a carriage
        /// return, or at end of stream. For CR LF the loop stops after the CR and leaves the LF for
        /// the whitespace skip in SearchToolbox.
        /// </summary>
        internal void EditAction()
        {
            int result;

            do
            {
                result = this.stream.ReadByte();

                if (result == 0x0a)
                    break;
            }
            while (result != 0x0d && result != -1);
        }

        /// <summary>
        /// Reads a number token into buffer and returns its byte count. tokenType stays lineSet
        /// unless a '.' is seen, in which case it becomes colorInitialized. Example '-12.5 ': '-'
        /// starts the integer part, '1' and '2' follow, '.' switches to the fraction part, '5' is
        /// kept and the space is unread, giving 5 bytes and colorInitialized.
        /// </summary>
        internal int FormatAssembly(byte[] buffer, out ComponentFactory tokenType)
        {
            int lineIndex = 0;
            tokenType = ComponentFactory.lineSet;
            bool hasFraction = false;
            bool hasInteger = false;

            int result = this.stream.ReadByte();

            // A first byte that cannot start a number is unread. Neither flag is set, so the
            // method returns 0 with lineSet.
            if (result != -1)
            {
                switch (result)
                {
                    case 0x2E:
                        buffer[lineIndex++] = (byte)result;
                        tokenType = ComponentFactory.colorInitialized;
                        hasFraction = true;
                        break;
                    case 0x2B:
                    case 0x2D:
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
                        buffer[lineIndex++] = (byte)result;
                        hasInteger = true;
                        break;
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Both loops stop when the buffer is full and leave any remaining digits in the
            // stream.
            if (hasInteger)
            {
                bool done = false;

                while (lineIndex < buffer.Length)
                {
                    result = this.stream.ReadByte();

                    if (result != -1)
                    {
                        switch (result)
                        {
                            // The '.' ends the integer loop and sets hasFraction, so the fraction
                            // loop below continues the same token.
                            case 0x2E:
                                buffer[lineIndex++] = (byte)result;
                                tokenType = ComponentFactory.colorInitialized;
                                hasFraction = true;
                                done = true;
                                break;
                            case 0x2B:
                            case 0x2D:
                                buffer[lineIndex++] = (byte)result;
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
                            case 0x39:
                                buffer[lineIndex++] = (byte)result;
                                break;
                            // Any other byte ends the number and is unread for the next token.
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                    {
                        done = true;
                    }

                    if (done)
                        break;
                }
            }

            // Runs both for a token that began with '.' and for one whose integer part reached a
            // '.'.
            if (hasFraction)
            {
                bool done = false;

                while (lineIndex < buffer.Length)
                {
                    result = this.stream.ReadByte();

                    if (result != -1)
                    {
                        switch (result)
                        {
                            case 0x2D:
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
                            case 0x39:
                                buffer[lineIndex++] = (byte)result;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                    {
                        done = true;
                    }

                    if (done)
                        break;
                }
            }

            return lineIndex;
        }

        /// <summary>
        /// Reads a name token into buffer and returns its decoded length. For names, the '/' has
        /// already been consumed; for bare words, reading starts at the first byte. It stops at
        /// whitespace, a delimiter, '%', end of stream or a full buffer, and unreads the stopping
        /// byte. A '#' followed by two hex digits becomes one byte, for example '#20' gives (2
        /// &lt;&lt; 4) + 0 = 32.
        /// </summary>
        internal int IncreaseServer(byte[] buffer)
        {
            int lineIndex = 0;
            bool done = false;

            while (lineIndex < buffer.Length)
            {
                int result = this.stream.ReadByte();

                switch (result)
                {
                    case -1:
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                    case 0x25:
                    case 0x28:
                    case 0x29:
                    case 0x2f:
                    case 0x3c:
                    case 0x3e:
                    case 0x5b:
                    case 0x5d:
                    case 0x7b:
                    case 0x7d:
                        // End of stream consumed nothing, so only a real byte is unread.
                        if (result != -1)
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                        }
                        done = true;
                        break;
                    // The escape path can append up to three bytes in one pass while the loop
                    // checks for only one free slot. It therefore writes through AppendByte, which
                    // drops bytes past the end of the buffer.
                    case 0x23:
                        bool hasHigh = true;
                        int hi = -1;

                        int first = this.stream.ReadByte();
                        switch (first)
                        {
                            case -1:
                                IconHelper.AppendByte(buffer, ref lineIndex, '#');
                                IconHelper.AppendByte(buffer, ref lineIndex, first);
                                done = true;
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
                            case 0x39:
                                hi = (first - 0x30) << 4;
                                break;
                            case 0x41:
                            case 0x42:
                            case 0x43:
                            case 0x44:
                            case 0x45:
                            case 0x46:
                                hi = (first - 0x41 + 10) << 4;
                                break;
                            case 0x61:
                            case 0x62:
                            case 0x63:
                            case 0x64:
                            case 0x65:
                            case 0x66:
                                hi = (first - 0x61 + 10) << 4;
                                break;
                            // When the byte after '#' is not hex, the '#' and that byte are kept
                            // as they are and no second digit is read.
                            default:
                                IconHelper.AppendByte(buffer, ref lineIndex, '#');
                                IconHelper.AppendByte(buffer, ref lineIndex, first);
                                hasHigh = false;
                                break;
                        }

                        if (done)
                            break;

                        if (hasHigh)
                        {
                            int lo = -1;

                            int second = this.stream.ReadByte();
                            switch (second)
                            {
                                case -1:
                                    IconHelper.AppendByte(buffer, ref lineIndex, '#');
                                    IconHelper.AppendByte(buffer, ref lineIndex, first);
                                    done = true;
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
                                case 0x39:
                                    lo = second - 0x30;
                                    break;
                                case 0x41:
                                case 0x42:
                                case 0x43:
                                case 0x44:
                                case 0x45:
                                case 0x46:
                                    lo = second - 0x41 + 10;
                                    break;
                                case 0x61:
                                case 0x62:
                                case 0x63:
                                case 0x64:
                                case 0x65:
                                case 0x66:
                                    lo = second - 0x61 + 10;
                                    break;
                                // A non-hex second digit keeps all three bytes literally. lo stays
                                // -1, so no decoded byte is added below.
                                default:
                                    IconHelper.AppendByte(buffer, ref lineIndex, '#');
                                    IconHelper.AppendByte(buffer, ref lineIndex, first);
                                    IconHelper.AppendByte(buffer, ref lineIndex, second);
                                    break;
                            }

                            if (done)
                                break;

                            // Reached only when both digits are valid; hi already holds the upper
                            // four bits, so adding lo forms the byte.
                            if (hi != -1 && lo != -1)
                                IconHelper.AppendByte(buffer, ref lineIndex, hi + lo);
                        }
                        break;
                    default:
                        buffer[lineIndex++] = (byte)result;
                        break;
                }

                if (done)
                    break;
            }

            return lineIndex;
        }

        /// <summary>
        /// Reads the body of a literal string whose opening '(' is already consumed, so nesting
        /// starts at depth 1. Unescaped parentheses are kept, and only the ')' that brings the
        /// depth back to 0 ends the string. Returns the decoded length; bytes beyond the buffer's
        /// capacity stop the loop with length left at the buffer size.
        /// </summary>
        internal int FindMenu(byte[] buffer)
        {
            int position = 0;
            int length = buffer.Length;
            int parenLevel = 1;
            int octal = 0;
            int n = 0;

            while (position < buffer.Length)
            {
                n = this.stream.ReadByte();

                switch (n)
                {
                    case -1:
                        // Setting position to the buffer size is how each terminating case leaves
                        // the while loop, while length keeps the real count.
                        length = position;
                        position = buffer.Length;
                        break;
                    case '(':
                        parenLevel++;
                        buffer[position++] = (byte)n;
                        break;
                    case ')':
                        parenLevel--;
                        if (parenLevel == 0)
                        {
                            length = position;
                            position = buffer.Length;
                            break;
                        }
                        buffer[position++] = (byte)n;
                        break;
                    // After a backslash, the next byte selects the escape. The named letters map
                    // to control bytes, and '(', ')' and '\\' are kept without changing
                    // parenLevel. Any other byte is kept as is, without the backslash.
                    case '\\':
                        n = this.stream.ReadByte();
                        switch (n)
                        {
                            case -1:
                                length = position;
                                position = buffer.Length;
                                break;
                            case 'n':
                                buffer[position++] = (byte)'\n';
                                break;
                            case 'r':
                                buffer[position++] = (byte)'\r';
                                break;
                            case 't':
                                buffer[position++] = (byte)'\t';
                                break;
                            case 'b':
                                buffer[position++] = (byte)'\b';
                                break;
                            case 'f':
                                buffer[position++] = (byte)'\f';
                                break;
                            case '(':
                                buffer[position++] = (byte)'(';
                                break;
                            case ')':
                                buffer[position++] = (byte)')';
                                break;
                            case '\\':
                                buffer[position++] = (byte)'\\';
                                break;
                            // Reads one to three digits, each multiplying the value so far by 8,
                            // for example '\101' gives 1, then 1*8+0 = 8, then 8*8+1 = 65. A byte
                            // that is not a digit ends the escape and is unread. The (byte) cast
                            // keeps only the low 8 bits of larger values.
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
                                octal = n - '0';
                                n = this.stream.ReadByte();
                                if (n >= '0' && n <= '9')
                                {
                                    octal = (octal * 8) + (n - '0');
                                    n = this.stream.ReadByte();
                                    if (n >= '0' && n <= '9')
                                    {
                                        octal = (octal * 8) + (n - '0');
                                    }
                                    else if (n != -1)
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (n != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                buffer[position++] = (byte)octal;
                                break;
                            // A backslash before a line end joins the lines: LF is dropped, and CR
                            // is dropped together with an LF that directly follows it.
                            case 0x0a:
                                break;
                            case 0x0d:
                                n = this.stream.ReadByte();
                                if (n != 0x0a && n != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            default:
                                buffer[position++] = (byte)n;
                                break;
                        }
                        break;
                    default:
                        buffer[position++] = (byte)n;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (parenLevel > 0 && (n = this.stream.ReadByte()) != -1)
            {
                // An escaped byte is read and dropped, so an escaped parenthesis does not change
                // the depth while skipping.
                if (n == '\\')
                    this.stream.ReadByte();
                else if (n == '(')
                    parenLevel++;
                else if (n == ')')
                    parenLevel--;
            }

            return length;
        }

        /// <summary>
        /// Reads a hex string after its '&lt;' has been consumed and pairs digits into bytes, for
        /// example '4a 6F&gt;' gives 0x4A and 0x6F. Whitespace and any other non-hex byte are
        /// skipped, since the switch has no default. The string ends at '&gt;' or end of stream. A
        /// trailing unpaired digit is dropped, because a byte is only written on the second digit
        /// of a pair.
        /// </summary>
        internal int ShowBuilder(byte[] buffer)
        {
            int lineIndex = 0;
            int length = buffer.Length;
            // Toggles on each hex digit; hi holds the first digit's value until its partner
            // arrives.
            bool secondDigit = false;
            int hi = 0;

            while (lineIndex < buffer.Length)
            {
                int d = this.stream.ReadByte();

                switch (d)
                {
                    case -1:
                    case 0x3e:
                        length = lineIndex;
                        lineIndex = buffer.Length;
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
                        if (secondDigit)
                        {
                            buffer[lineIndex] = (byte)((hi * 16) + IconHelper.ExitEditor(d));
                            lineIndex++;
                        }
                        else
                        {
                            hi = IconHelper.ExitEditor(d);
                        }
                        secondDigit = !secondDigit;
                        break;
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (int d = 0; length == buffer.Length && d != -1 && d != 0x3e; )
                d = this.stream.ReadByte();

            // Returns buffer.Length when the buffer filled before '>', otherwise the count of
            // decoded bytes.
            return length;
        }

        /// <summary>
        /// Returns the next token: its kind goes in tokenType and its decoded byte count is
        /// returned. The count is 0 for delimiters, dictionary markers and end of stream, and -1
        /// only on the lone ')' or lone '&gt;' path. Whitespace and comments send the loop round
        /// again; every other case returns, or ends the loop, on the byte that started the token.
        /// </summary>
        internal int SearchToolbox(byte[] buffer, out ComponentFactory tokenType)
        {
            int length = 0;
            int c = 0;
            bool scanning = true;

            while (scanning)
            {
                c = this.stream.ReadByte();

                switch (c)
                {
                    case -1:
                        tokenType = ComponentFactory.addressPosition;
                        return length;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                        // The first whitespace byte is already consumed; OrderQueue skips the rest
                        // of the run and the loop reads again.
                        OrderQueue();
                        break;
                    // EditAction skips the comment body, then the loop reads the next byte.
                    case 0x25:
                        EditAction();
                        break;
                    // The '/' is consumed, so IncreaseServer reads only the name's own bytes.
                    case 0x2f:
                        length = IncreaseServer(buffer);
                        tokenType = ComponentFactory.rootLock;
                        return length;
                    case 0x28:
                        length = FindMenu(buffer);
                        tokenType = ComponentFactory.previousVariable;
                        return length;
                    case 0x29:
                        tokenType = ComponentFactory.containerLength;
                        scanning = false;
                        break;
                    // A second '<' starts a dictionary. Otherwise the byte is unread and a hex
                    // string follows, reported with the same kind as a literal string.
                    case 0x3c:
                        c = this.stream.ReadByte();
                        if (c == 0x3c)
                        {
                            tokenType = ComponentFactory.nextVariable;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = ShowBuilder(buffer);
                            tokenType = ComponentFactory.previousVariable;
                        }
                        return length;
                    // '>>' ends a dictionary. A lone '>' leaves the loop and returns -1 with
                    // containerLength, as a lone ')' does.
                    case 0x3e:
                        c = this.stream.ReadByte();
                        if (c != 0x3e)
                        {
                            tokenType = ComponentFactory.containerLength;
                            scanning = false;
                            break;
                        }
                        else
                        {
                            tokenType = ComponentFactory.categoryList;
                            return length;
                        }
                    // Array and brace delimiters are one byte long and put nothing in the buffer,
                    // so length is still 0.
                    case 0x5b:
                        tokenType = ComponentFactory.namesLength;
                        return length;
                    case 0x5d:
                        tokenType = ComponentFactory.childSyncObject;
                        return length;
                    case 0x7b:
                        tokenType = ComponentFactory.captionToken;
                        return length;
                    case 0x7d:
                        tokenType = ComponentFactory.parentOutput;
                        return length;
                    // A sign, '.' or digit starts a number. The byte is unread so that
                    // FormatAssembly sees it as its first byte and sets tokenType itself.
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
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = FormatAssembly(buffer, out tokenType);
                            return length;
                        }
                    // Any other byte starts a bare word. It is unread, read with the name rules
                    // and classified by CloseLine, so 'obj' gives colorHandle and an unknown word
                    // gives filterHeader.
                    default:
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = IncreaseServer(buffer);
                            tokenType = IconHelper.CloseLine(buffer, length);
                            return length;
                        }
                }
            }

            tokenType = ComponentFactory.containerLength;

            return -1;
        }

        /// <summary>
        /// Writes value as a byte only while there is room, keeping the escape path inside the
        /// buffer. A dropped byte is not reported to the caller.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int index, int value)
        {
            if (index < buffer.Length)
                buffer[index++] = (byte)value;
        }

        /// <summary>
        /// Read position shared by all readers; the seeks back by one rely on the stream supporting
        /// Seek relative to the current position.
        /// </summary>
        readonly PdfStream stream;
    }
}
