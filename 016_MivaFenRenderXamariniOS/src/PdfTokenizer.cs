/*
 * Splits a PdfStream into PDF lexical tokens, one call to ReadToken at a time. ReadToken skips
 * white space and comments, then picks a reader from the first byte. ReadName handles names and
 * bare keywords, ReadLiteralString handles "(...)", ReadHexString handles "<...>", and ReadNumber
 * handles numbers. The token text goes into a buffer the caller owns, the return value is its
 * length, and the token kind comes back as a ProcessConverter value. Each reader stops by reading
 * one byte too far and stepping back with Seek(-1, Current), so the stream must support relative
 * seeking.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.IO;
    using MivaFen.Core;

    internal class PdfTokenizer
    {
        /// <summary>
        /// The stream is shared with the caller. Each read moves its position, so tokens must be
        /// read in order.
        /// </summary>
        private PdfStream stream;

        internal PdfTokenizer(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Accepts 0–9, A–F and a–f. Any other value, including -1 for end of stream, is false.
        /// </summary>
        internal static bool IsHexDigit(int value)
        {
            return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// Gives the 0–15 value of a hex digit, and 0 for anything else. For example, 'c' gives 2 +
        /// 10 = 12.
        /// </summary>
        internal static int HexValue(int value)
        {
            if (value >= '0' && value <= '9')
                return (value - '0');

            if (value >= 'A' && value <= 'F')
                return (value - 'A') + 10;

            if (value >= 'a' && value <= 'f')
                return (value - 'a') + 10;

            return 0;
        }

        /// <summary>
        /// Matches the first length bytes of buffer exactly against the keywords R, true, trailer,
        /// false, null, obj, endobj, endstream, stream, startxref and xref. Both the length and
        /// every byte must agree: "true" gives cancelPosition, but "truex" or a zero length falls
        /// through to lastValues.
        /// </summary>
        internal static ProcessConverter GetKeywordType(byte[] buffer, int length)
        {
            if (length > 0)
            {
                int first = buffer[0];
                // Switching on the first byte limits each token to comparing against the keywords
                // that start with that letter.
                switch (first)
                {
                    case 'R':
                        if (length == 1 && buffer[0] == 'R')
                            return ProcessConverter.handlerInitialized;
                        break;
                    case 't':
                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                            return ProcessConverter.cancelPosition;
                        if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                            return ProcessConverter.timerMap;
                        break;
                    case 'f':
                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                            return ProcessConverter.idCache;
                        break;
                    case 'n':
                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                            return ProcessConverter.firstMessage;
                        break;
                    case 'o':
                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                            return ProcessConverter.handlerCache;
                        break;
                    case 'e':
                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                            return ProcessConverter.containerCount;
                        if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                            return ProcessConverter.rootKeywords;
                        break;
                    case 's':
                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                            return ProcessConverter.previousCancel;
                        if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                            return ProcessConverter.nodeList;
                        break;
                    case 'x':
                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                            return ProcessConverter.dataPosition;
                        break;
                }
            }

            return ProcessConverter.lastValues;
        }

        /// <summary>
        /// Consumes bytes while they are white space. At the first other byte it steps back one, so
        /// that byte is read next. At end of stream there is nothing to step back over.
        /// </summary>
        internal void SkipWhitespace()
        {
            int counter;
            bool flag;
            do
            {
                counter = this.stream.ReadByte();
                flag = PdfHelper.IsWhitespace(counter);
            } while (flag);
            if (counter != -1)
                this.stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Consumes bytes up to and including the first CR or LF, or to end of stream. For a CRLF
        /// ending only the CR is taken, and the LF is later skipped as white space.
        /// </summary>
        internal void SkipComment()
        {
            int value;
            do
            {
                value = this.stream.ReadByte();
                switch (value)
                {
                    case 0x0a:
                    case 0x0d:
                    case -1:
                        return;
                }
            } while (true);
        }

        /// <summary>
        /// Copies a number into buffer and returns its length. tokenType stays managerCache for
        /// integers and becomes uriCache once a '.' is seen. If the first byte cannot start a
        /// number, it is stepped back over and 0 is returned.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out ProcessConverter tokenType)
        {
            int counter = 0;
            tokenType = ProcessConverter.managerCache;
            bool flag1 = false, flag2 = false;
            int value = this.stream.ReadByte();
            // A leading '.' jumps straight to the fraction loop. A sign or digit starts the
            // integer loop first.
            if (value != -1)
            {
                switch (value)
                {
                    case '.':
                        buffer[counter++] = (byte)value;
                        tokenType = ProcessConverter.uriCache;
                        flag1 = true;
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
                        buffer[counter++] = (byte)value;
                        flag2 = true;
                        break;
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Integer part: signs and digits are copied. A '.' is stored, switches tokenType and
            // hands over to the fraction loop. Any other byte is stepped back over and ends the
            // number.
            if (flag2)
            {
                bool flag = false;
                // A full buffer also ends the read, and any remaining digits stay in the stream.
                while (counter < buffer.Length)
                {
                    value = this.stream.ReadByte();
                    if (value != -1)
                    {
                        switch (value)
                        {
                            case '.':
                                buffer[counter++] = (byte)value;
                                tokenType = ProcessConverter.uriCache;
                                flag1 = true;
                                flag = true;
                                break;
                            case '+':
                            case '-':
                                buffer[counter++] = (byte)value;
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
                                buffer[counter++] = (byte)value;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                flag = true;
                                break;
                        }
                    }
                    else
                        flag = true;

                    if (flag)
                        break;
                }
            }

            // Fraction part: digits are copied until a non-digit, which is stepped back over. For
            // "-12.5 ", the buffer gets "-12.5", tokenType is uriCache, 5 is returned, and the
            // space is read next.
            if (flag1)
            {
                bool flag = false;

                while (counter < buffer.Length)
                {
                    value = this.stream.ReadByte();
                    if (value != -1)
                    {
                        if (value != '-')
                        {
                            if (value >= '0' && value <= '9')
                                buffer[counter++] = (byte)value;
                            else
                            {
                                this.stream.Seek(-1, SeekOrigin.Current);
                                flag = true;
                            }
                        }
                    }
                    else
                        flag = true;

                    if (flag)
                        break;
                }
            }

            return counter;
        }

        /// <summary>
        /// Copies a name or bare word into buffer and returns its length. It reads until white
        /// space, '%' or a delimiter, which is stepped back over so the next token starts there, or
        /// until end of stream or a full buffer. The leading '/' of a name has already been
        /// consumed by the caller.
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int counter = 0;
            bool flag = false;

            while (counter < buffer.Length)
            {
                int value = this.stream.ReadByte();
                switch (value)
                {
                    case -1:
                        flag = true;
                        break;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                    case '%':
                    case '(':
                    case ')':
                    case '/':
                    case '<':
                    case '>':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                        this.stream.Seek(-1, SeekOrigin.Current);
                        flag = true;
                        break;
                    // A '#' followed by two hex digits becomes one byte: the first digit gives the
                    // high nibble (value2) and the second the low nibble (value). For "A#20B", the
                    // stored bytes are 'A', 0x20 and 'B', so 3 is returned.
                    case '#':
                        bool flag2 = true;
                        int value2 = -1;
                        value = -1;
                        int value3 = this.stream.ReadByte();
                        switch (value3)
                        {
                            case -1:
                                buffer[counter++] = (byte)'#';
                                buffer[counter++] = (byte)value3;
                                flag = true;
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
                                value2 = ((value3 - 48) << 4);
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                value2 = ((((value3 - 97) + 10) << 4));
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                value2 = ((((value3 - 65) + 10) << 4));
                                break;
                            // If the byte after '#' is not a hex digit, the '#' and that byte are
                            // stored as they are and no escape is decoded.
                            default:
                                buffer[counter++] = (byte)'#';
                                buffer[counter++] = (byte)value3;
                                flag2 = false;
                                break;
                        }

                        if (!flag && flag2)
                        {
                            int value4 = this.stream.ReadByte();
                            switch (value4)
                            {
                                case -1:
                                    buffer[counter++] = (byte)'#';
                                    buffer[counter++] = (byte)value3;
                                    flag = true;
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
                                    value = value4 - 48;
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    value = (value4 - 97) + 10;
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    value = (value4 - 65) + 10;
                                    break;
                                // If the second byte is not a hex digit, all three bytes are kept
                                // literally. value stays -1, so no byte is decoded below.
                                default:
                                    buffer[counter++] = (byte)'#';
                                    buffer[counter++] = (byte)value3;
                                    buffer[counter++] = (byte)value4;
                                    break;
                            }
                        }

                        // A byte is decoded only when both nibbles were read and the stream did
                        // not end in between.
                        if (!flag && value2 != -1 && value != -1)
                            buffer[counter++] = (byte)(value2 + value);
                        break;
                    default:
                        buffer[counter++] = (byte)value;
                        break;
                }

                if (flag)
                    break;
            }

            return counter;
        }

        /// <summary>
        /// Reads a literal string after its opening '(' into buffer, unescaped, and returns its
        /// length. parCount tracks nesting, so unescaped inner pairs like "(a(b)c)" are kept. Only
        /// the balancing ')' ends the string. litDepth holds the result length and stays -1 until
        /// an end is reached.
        /// </summary>
        internal int ReadLiteralString(byte[] buffer)
        {
            int counter = 0, litDepth = -1, parCount = 1, foundValue = 0, prevValue = 0;

            while (counter < buffer.Length)
            {
                prevValue = this.stream.ReadByte();

                switch (prevValue)
                {
                    // Setting counter to buffer.Length is how each case leaves the loop. litDepth
                    // has already captured the real count.
                    case -1:
                        litDepth = counter;
                        counter = buffer.Length;
                        break;
                    case '(':
                        parCount++;
                        buffer[counter++] = (byte)prevValue;
                        break;
                    case ')':
                        parCount--;
                        // if it is a balanced closing parethesis then it is not included, otherwise, we lose balancing
                        if (parCount == 0)
                        {
                            litDepth = counter;
                            counter = buffer.Length;
                        }
                        else
                            buffer[counter++] = (byte)prevValue;
                        break;
                    // After a backslash, the escapes \n, \r, \t, \b, \f, \(, \) and \\ each store
                    // one byte. Backslash plus a line ending (CR, LF or CRLF) is a continuation
                    // and stores nothing. For any other escaped byte, that byte is stored and the
                    // backslash dropped.
                    case '\\':
                        prevValue = this.stream.ReadByte();
                        switch (prevValue)
                        {
                            case -1:
                                litDepth = counter;
                                counter = buffer.Length;
                                break;
                            case '(':
                                buffer[counter++] = (byte)'(';
                                break;
                            case ')':
                                buffer[counter++] = (byte)')';
                                break;
                            case '\\':
                                buffer[counter++] = (byte)'\\';
                                break;
                            case '\r':
                                // After a CR, a following LF is consumed as part of the same line
                                // ending. Any other byte is stepped back over.
                                prevValue = this.stream.ReadByte();
                                if (prevValue != (byte)'\n' && prevValue != -1)
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                break;
                            case '\n':
                                break;
                            case 'n':
                                buffer[counter++] = (byte)'\n';
                                break;
                            case 'r':
                                buffer[counter++] = (byte)'\r';
                                break;
                            case 't':
                                buffer[counter++] = (byte)'\t';
                                break;
                            case 'b':
                                buffer[counter++] = (byte)'\b';
                                break;
                            case 'f':
                                buffer[counter++] = (byte)'\f';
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
                                // Up to three digits are read as a base-8 value. "\101" gives 1,
                                // then 1*8+0 = 8, then 8*8+1 = 65, and one byte 65 is stored. A
                                // non-digit ends the sequence early and is stepped back over.
                                foundValue = prevValue - 48;
                                prevValue = this.stream.ReadByte();
                                if (prevValue >= 48 && prevValue <= 57)
                                {
                                    foundValue = (foundValue * 8) + (prevValue - 48);
                                    prevValue = this.stream.ReadByte();
                                    if (prevValue >= 48 && prevValue <= 57)
                                        foundValue = (foundValue * 8) + (prevValue - 48);
                                    else if (prevValue != -1)
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                else if (prevValue != -1)
                                    this.stream.Seek(-1, SeekOrigin.Current);

                                // Values above 255 keep only their low 8 bits in the cast.
                                buffer[counter++] = (byte)foundValue;
                                break;
                            default:
                                buffer[counter++] = (byte)prevValue;
                                break;
                        }
                        break;
                    default:
                        buffer[counter++] = (byte)prevValue;
                        break;
                }
            }

            // If litDepth is still -1, the buffer filled before the string ended. Escapes and
            // nesting are still honoured here, so the stream ends up after the string's real end.
            // The returned length is then the truncated buffer length.
            if (litDepth < 0)
            {
                // The buffer is full; the rest of the string is read up to its balancing ')'.
                while (parCount > 0)
                {
                    prevValue = this.stream.ReadByte();
                    if (prevValue == -1)
                        break;
                    if (prevValue == '\\')
                        this.stream.ReadByte();
                    else if (prevValue == '(')
                        parCount++;
                    else if (prevValue == ')')
                        parCount--;
                }
                litDepth = counter;
            }

            return litDepth;
        }

        /// <summary>
        /// Reads a hex string after its opening '&lt;' into buffer and returns the number of
        /// decoded bytes. White space and any non-hex byte are ignored. Each pair of hex digits
        /// becomes one byte, with flag marking that a high nibble is waiting in prevValue. For "48
        /// 65&gt;", the stored bytes are 0x48 and 0x65, and 2 is returned.
        /// </summary>
        internal int ReadHexString(byte[] buffer)
        {
            int counter = 0, litDepth = -1, foundValue = 0, prevValue = 0;
            bool flag = false;

            while (counter < buffer.Length)
            {
                int value = this.stream.ReadByte();
                switch (value)
                {
                    // '>' or end of stream ends the string. A high nibble still waiting at that
                    // point is not stored.
                    case -1:
                    case '>':
                        litDepth = counter;
                        counter = buffer.Length;
                        break;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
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
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        if (flag)
                        {
                            buffer[counter] = (byte)((prevValue << 4) + HexValue(value));
                            counter++;
                        }
                        else
                            prevValue = HexValue(value);
                        flag = !flag;
                        break;
                    default:
                        break;
                }
            }

            // The buffer filled first, so bytes up to and including '>' are consumed, leaving the
            // stream after the string.
            if (litDepth < 0)
            {
                // The buffer is full; the rest of the string is read up to '>'.
                do
                    prevValue = this.stream.ReadByte();
                while (prevValue != -1 && prevValue != '>');
                litDepth = counter;
            }

            return litDepth;
        }

        /// <summary>
        /// Returns the next token and its kind. White space and comments are skipped within this
        /// one call. End of stream gives pathInitialized and a length of 0. The single-byte
        /// structure tokens "&lt;&lt;", "&gt;&gt;", "[", "]", "{" and "}" return a length of 0 and
        /// write nothing to buffer.
        /// </summary>
        internal int ReadToken(byte[] buffer, out ProcessConverter tokenType)
        {
            int counter = 0;
            int value = 0;
            bool flag = true;

            while (flag)
            {
                value = this.stream.ReadByte();
                switch (value)
                {
                    case -1:
                        tokenType = ProcessConverter.pathInitialized;
                        return counter;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                        // The first white-space byte was already consumed by the ReadByte above.
                        // SkipWhitespace takes the rest, and the loop then reads the token's first
                        // byte.
                        SkipWhitespace();
                        break;
                    case '%':
                        SkipComment();
                        break;
                    case '/':
                        counter = ReadName(buffer);
                        tokenType = ProcessConverter.activeCancel;
                        return counter;
                    case '(':
                        counter = ReadLiteralString(buffer);
                        tokenType = ProcessConverter.cancelDisposed;
                        return counter;
                    // A stray ')' or a lone '>' ends the loop with dataLength, and -1 is returned
                    // instead of a length.
                    case ')':
                        tokenType = ProcessConverter.dataLength;
                        flag = false;
                        continue;
                    case '<':
                        // One byte of look-ahead tells the dictionary opener "<<" from a hex
                        // string. For a hex string the byte is stepped back over, so ReadHexString
                        // sees the first digit.
                        value = this.stream.ReadByte();
                        if (value == (byte)'<')
                        {
                            tokenType = ProcessConverter.childLog;
                            return counter;
                        }
                        this.stream.Seek(-1, SeekOrigin.Current);
                        counter = ReadHexString(buffer);
                        tokenType = ProcessConverter.cancelDisposed;
                        return counter;
                    case '>':
                        value = this.stream.ReadByte();
                        if (value == (byte)'>')
                        {
                            tokenType = ProcessConverter.parentData;
                            return counter;
                        }
                        tokenType = ProcessConverter.dataLength;
                        flag = false;
                        continue;
                    case '[':
                        tokenType = ProcessConverter.childData;
                        return counter;
                    case ']':
                        tokenType = ProcessConverter.reasonAvailable;
                        return counter;
                    case '{':
                        tokenType = ProcessConverter.url;
                        return counter;
                    case '}':
                        tokenType = ProcessConverter.logAvailable;
                        return counter;
                    case '-':
                    case '+':
                    case '.':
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
                        // The first byte is stepped back over so ReadNumber can decide from it
                        // between an integer and a leading '.'.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        counter = ReadNumber(buffer, out tokenType);
                        return counter;
                    default:
                        // Any other byte starts a bare word. It is read the same way as a name and
                        // then classified by GetKeywordType, so unknown words come back as
                        // lastValues.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        counter = ReadName(buffer);
                        tokenType = GetKeywordType(buffer, counter);
                        return counter;
                }
            }

            tokenType = ProcessConverter.dataLength;
            return -1;
        }
    }
}
