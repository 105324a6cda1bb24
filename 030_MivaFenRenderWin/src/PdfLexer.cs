/*
 * Splits PDF syntax read from a PdfStream into tokens, writing each token's bytes into a buffer
 * the caller supplies. ReadToken skips whitespace and comments, then dispatches on the first byte
 * to ReadName, ReadLiteralString, ReadHexString or ReadNumber, and GetKeywordType classifies bare
 * words. Each result is the number of bytes written plus a ProcessResolver token type. The only
 * shared state is the stream position: readers consume their opening delimiter, and a byte that
 * ends a token is pushed back with Seek(-1) so the next call starts on it.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class PdfLexer
    {
        /// <summary>
        /// Every read advances this stream; the lexer keeps no other position, so callers must not
        /// move it between calls they expect to continue.
        /// </summary>
        private PdfStream _stream;

        internal PdfLexer(PdfStream stream)
        {
            _stream = stream;
        }

        internal static bool IsHexDigit(int value)
        {
            // Accepts ASCII 0-9, A-F and a-f; -1 (end of stream) fails all ranges.
            return (
                value >= (int)'0' && value <= (int)'9' ||
                value >= (int)'A' && value <= (int)'F' ||
                value >= (int)'a' && value <= (int)'f'
                );
        }

        /// <summary>
        /// Maps a hex digit to 0..15, e.g. 'c' gives 12; any other value gives 0, so callers check
        /// IsHexDigit first when 0 must be told apart.
        /// </summary>
        internal static int HexDigitValue(int value)
        {
            if (value >= (int)'0' && value <= '9')
            {
                return value - '0';
            }

            if (value >= (int)'A' && value <= (int)'F')
            {
                return value - 'A' + 10;
            }

            if (value >= (int)'a' && value <= (int)'f')
            {
                return value - 'a' + 10;
            }

            return 0;
        }

        /// <summary>
        /// currentPosition is the length of the word in buffer. Only bytes 0..currentPosition-1 are
        /// compared, and each keyword also needs an exact length match, so "objx" (length 4) is not
        /// "obj". An empty word or any unlisted word gives versionList.
        /// </summary>
        internal static ProcessResolver GetKeywordType(byte[] buffer, int currentPosition)
        {
            if (currentPosition > 0)
            {
                switch (buffer[0])
                {
                    case (int)'R':
                        if (currentPosition == 1 && buffer[0] == (int)'R')
                            return ProcessResolver.queryID;
                        break;
                    case (int)'t':
                        if (currentPosition == 4 && buffer[0] == (int)'t' && buffer[1] == (int)'r' && buffer[2] == (int)'u' && buffer[3] == (int)'e')
                            return ProcessResolver.containerHeader;
                        else if (currentPosition == 7 && buffer[0] == (int)'t' && buffer[1] == (int)'r' && buffer[2] == (int)'a' && buffer[3] == (int)'i' && buffer[4] == (int)'l' && buffer[5] == (int)'e' && buffer[6] == (int)'r')
                            return ProcessResolver.dataPosition;
                        break;
                    case (int)'f':
                        if (currentPosition == 5 && buffer[0] == (int)'f' && buffer[1] == (int)'a' && buffer[2] == (int)'l' && buffer[3] == (int)'s' && buffer[4] == (int)'e')
                            return ProcessResolver.valuesSet;
                        break;
                    case (int)'n':
                        if (currentPosition == 4 && buffer[0] == (int)'n' && buffer[1] == (int)'u' && buffer[2] == (int)'l' && buffer[3] == (int)'l')
                            return ProcessResolver.nodeSet;
                        break;
                    case (int)'o':
                        if (currentPosition == 3 && buffer[0] == (int)'o' && buffer[1] == (int)'b' && buffer[2] == (int)'j')
                            return ProcessResolver.messageMap;
                        break;
                    case (int)'e':
                        if (currentPosition == 6 && buffer[0] == (int)'e' && buffer[1] == (int)'n' && buffer[2] == (int)'d' && buffer[3] == (int)'o' && buffer[4] == (int)'b' && buffer[5] == (int)'j')
                            return ProcessResolver.colorToken;
                        else if (currentPosition == 9 && buffer[0] == (int)'e' && buffer[1] == (int)'n' && buffer[2] == (int)'d' && buffer[3] == (int)'s' && buffer[4] == (int)'t' && buffer[5] == (int)'r' && buffer[6] == (int)'e' && buffer[7] == (int)'a' && buffer[8] == (int)'m')
                            return ProcessResolver.keywordsSet;
                        break;
                    case (int)'s':
                        if (currentPosition == 6 && buffer[0] == (int)'s' && buffer[1] == (int)'t' && buffer[2] == (int)'r' && buffer[3] == (int)'e' && buffer[4] == (int)'a' && buffer[5] == (int)'m')
                            return ProcessResolver.variableLength;
                        else if (currentPosition == 9 && buffer[0] == (int)'s' && buffer[1] == (int)'t' && buffer[2] == (int)'a' && buffer[3] == (int)'r' && buffer[4] == (int)'t' && buffer[5] == (int)'x' && buffer[6] == (int)'r' && buffer[7] == (int)'e' && buffer[8] == (int)'f')
                            return ProcessResolver.containerToken;
                        break;
                    case (int)'x':
                        if (currentPosition == 4 && buffer[0] == (int)'x' && buffer[1] == (int)'r' && buffer[2] == (int)'e' && buffer[3] == (int)'f')
                            return ProcessResolver.session;
                        break;
                }
            }

            return ProcessResolver.versionList;
        }

        internal void SkipWhitespace()
        {
            int value;
            bool isWhitespace;

            do
            {
                // IsWhitespace(-1) is false, so the loop also ends at end of stream.
                value = _stream.ReadByte();
                isWhitespace = PdfHelper.IsWhitespace(value);
            }
            while (isWhitespace);

            // Steps back over the first non-whitespace byte so the next reader sees it; at end of
            // stream there is nothing to step back over.
            if (value != -1)
                _stream.Seek(-1, SeekOrigin.Current);
        }

        internal void SkipComment()
        {
            int value;

            do
            {
                // Consumes through the first CR or LF, which is not pushed back, or to end of
                // stream.
                value = _stream.ReadByte();
            }
            while (value != '\n' && value != '\r' && value != -1);
        }

        /// <summary>
        /// Reads an optional sign, digits and at most one '.' into buffer and returns the count.
        /// The token type starts as reasonSet and switches to wrapperSet once a '.' is seen.
        /// Example: "-12.5 " stores "-12.5", returns 5 with wrapperSet, and leaves the space
        /// unread.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out ProcessResolver tokenType)
        {
            int index = 0;
            tokenType = ProcessResolver.reasonSet;

            bool isFloatingPoint = false;
            bool hasDigits = false;

            /* optional sign */
            int value = _stream.ReadByte();
            if (value != -1)
            {
                // The first byte decides the path: a sign or digit enters the integer loop, a
                // leading '.' (as in ".5") goes straight to the fractional loop, and anything else
                // is pushed back and 0 is returned.
                switch (value)
                {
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
                        buffer[index++] = (byte)value;
                        hasDigits = true;
                        break;
                    case '.':
                        buffer[index++] = (byte)value;
                        tokenType = ProcessResolver.wrapperSet;
                        isFloatingPoint = true;
                        break;
                    // At end of stream nothing is pushed back; both flags stay false and 0 is
                    // returned.
                    default:
                        _stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (hasDigits)
            {
                bool stop = false;
                while (index < buffer.Length)
                {
                    value = _stream.ReadByte();

                    if (value != -1)
                    {
                        switch (value)
                        {
                            // The first '.' ends the integer part and hands over to the fractional
                            // loop below; the '.' itself is stored.
                            case '.':
                                buffer[index++] = (byte)value;
                                tokenType = ProcessResolver.wrapperSet;
                                isFloatingPoint = true;
                                stop = true;
                                break;
                            // Signs inside the integer part are stored as read, so "1-2" comes out
                            // as one three-byte token.
                            case '+':
                            case '-':
                                buffer[index++] = (byte)value;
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
                                buffer[index++] = (byte)value;
                                break;
                            default:
                                // The terminating byte is pushed back so the next token starts
                                // with it.
                                _stream.Seek(-1, SeekOrigin.Current);
                                stop = true;
                                break;
                        }
                    }
                    else
                        stop = true;

                    if (stop)
                        break;
                }
            }

            if (isFloatingPoint)
            {
                bool stop = false;

                // A full buffer ends either loop without pushing anything back, so the rest of a
                // long number stays in the stream.
                while (index < buffer.Length)
                {
                    value = _stream.ReadByte();

                    if (value != -1)
                    {
                        switch (value)
                        {
                            // A '-' after the '.' is consumed but not stored; a second '.' ends
                            // the number through the default case.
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
                                buffer[index++] = (byte)value;
                                break;
                            default:
                                _stream.Seek(-1, SeekOrigin.Current);
                                stop = true;
                                break;
                        }
                    }
                    else
                        stop = true;

                    if (stop)
                        break;
                }
            }

            return index;
        }

        /// <summary>
        /// Reads a name body (the '/' is already consumed by ReadToken) until whitespace, a
        /// delimiter or '%', which is pushed back, or until end of stream or a full buffer. '#'
        /// followed by two hex digits stores one decoded byte, so "A#42" gives "AB".
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int index = 0;

            var flag = false;
            while (index < buffer.Length)
            {
                var value = _stream.ReadByte();

                switch (value)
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
                    // 91 and 93 are '[' and ']'.
                    case 91:
                    case 93:
                    case '/':
                    case '%':
                    case '(':
                    case ')':
                    case '<':
                    case '>':
                    case '{':
                    case '}':
                        _stream.Seek(-1, SeekOrigin.Current);
                        flag = true;
                        break;
                    // 35 is '#'. high starts at 0 and low at -1, so a byte is decoded only when
                    // the second digit is valid too.
                    case 35:
                        int high = 0;
                        int low = -1;

                        bool mustCompute = true;
                        var b1 = _stream.ReadByte();
                        switch (b1)
                        {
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
                                // First digit gives the high nibble: '4' gives 64, and then '2' as
                                // the low nibble makes 66, 'B'.
                                high = (b1 - '0') * 16;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                high = (b1 - 'A' + 10) * 16;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                high = (b1 - 'a' + 10) * 16;
                                break;
                            case -1:
                                buffer[index++] = (byte)'#';
                                buffer[index++] = (byte)b1;
                                flag = true;
                                mustCompute = false;
                                break;
                            // A non-hex byte after '#' is kept with the '#', and no decoding is
                            // attempted.
                            default:
                                buffer[index++] = (byte)'#';
                                buffer[index++] = (byte)b1;
                                mustCompute = false;
                                break;
                        }

                        if (flag)
                            break;

                        if (mustCompute)
                        {

                            var b2 = _stream.ReadByte();

                            switch (b2)
                            {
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
                                    low = b2 - '0';
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    low = b2 - 'A' + 10;
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    low = b2 - 'a' + 10;
                                    break;
                                case -1:
                                    buffer[index++] = (byte)'#';
                                    buffer[index++] = (byte)b1;
                                    flag = true;
                                    break;
                                // Second digit invalid: '#', the first digit and the byte read are
                                // all stored as written; low stays -1, so nothing is decoded.
                                default:
                                    buffer[index++] = (byte)'#';
                                    buffer[index++] = (byte)b1;
                                    buffer[index++] = (byte)b2;
                                    break;
                            }
                        }

                        if (flag)
                            break;

                        if (high != -1 && low != -1)
                            buffer[index++] = (byte)(high + low);
                        break;
                    default:
                        buffer[index++] = (byte)value;
                        break;
                }

                if (flag)
                    break;
            }

            return index;
        }

        /// <summary>
        /// Reads a literal string body after its opening '(' and returns the byte count. level
        /// starts at 1 for that opening paren; balanced inner parens are kept, and the ')' that
        /// brings level to 0 ends the string without being stored. position records the count when
        /// the string ends or the stream runs out, and stays -1 if the buffer fills first.
        /// </summary>
        internal int ReadLiteralString(byte[] buffer)
        {
            int index = 0;
            int position = -1;
            int level = 1;
            int octValue = 0;
            int value;

            while (index < buffer.Length)
            {
                value = _stream.ReadByte();
                switch (value)
                {
                    // End of stream: keep what was read and leave the loop by filling index.
                    case -1:
                        position = index;
                        index = buffer.Length;
                        break;
                    case '(':
                        level++;
                        buffer[index++] = (byte)value;
                        break;
                    case ')':
                        level--;
                        if (level == 0)
                        {
                            position = index;
                            index = buffer.Length;
                        }
                        else
                            buffer[index++] = (byte)value;
                        break;
                    // Escapes: \n, \r, \t, \b and \f map to control bytes, and \(, \) and \\ to
                    // the character itself. A backslash before a line end (LF, CR or CRLF) joins
                    // lines and stores nothing. Any other escaped byte is stored without its
                    // backslash.
                    case '\\':
                        value = _stream.ReadByte();

                        switch (value)
                        {
                            case -1:
                                position = index;
                                index = buffer.Length;
                                break;
                            case 10:
                                break;
                            case 13:
                                // After a CR, one following LF is also part of the line end; any
                                // other byte is pushed back.
                                value = _stream.ReadByte();
                                if (value != '\n' && value != -1)
                                    _stream.Seek(-1, SeekOrigin.Current);
                                break;
                            case 'n':
                                buffer[index++] = (byte)'\n';
                                break;
                            case 'r':
                                buffer[index++] = (byte)'\r';
                                break;
                            case 't':
                                buffer[index++] = (byte)'\t';
                                break;
                            case 'b':
                                buffer[index++] = (byte)'\b';
                                break;
                            case 'f':
                                buffer[index++] = (byte)'\f';
                                break;
                            case '(':
                                buffer[index++] = (byte)'(';
                                break;
                            case ')':
                                buffer[index++] = (byte)')';
                                break;
                            case '\\':
                                buffer[index++] = (byte)'\\';
                                break;
                            // Up to three digits are read and combined in base 8, so "\101" gives
                            // (1*8 + 0)*8 + 1 = 65, 'A'. The first non-digit after them is pushed
                            // back; the cast keeps the low 8 bits of the result.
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
                                octValue = value - '0';
                                value = _stream.ReadByte();
                                if (value >= '0' && value <= '9')
                                {
                                    octValue = (octValue << 3) + (value - '0');
                                    value = _stream.ReadByte();
                                    if (value >= '0' && value <= '9')
                                        octValue = (octValue << 3) + (value - '0');
                                    else if (value != -1)
                                        _stream.Seek(-1, SeekOrigin.Current);
                                }
                                else if (value != -1)
                                    _stream.Seek(-1, SeekOrigin.Current);

                                buffer[index++] = (byte)octValue;
                                break;
                            default:
                                buffer[index++] = (byte)value;
                                break;
                        }
                        break;
                    default:
                        buffer[index++] = (byte)value;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (position < 0 && level > 0 && (value = _stream.ReadByte()) != -1)
            {
                if (value == '\\')
                    _stream.ReadByte();
                else if (value == '(')
                    level++;
                else if (value == ')')
                    level--;
            }

            // When the string ended in the loop, position is its length; after a full buffer,
            // index equals the buffer length.
            return position < 0 ? index : position;
        }

        /// <summary>
        /// Decodes hex digits after '&lt;' (the byte after '&lt;' is pushed back by ReadToken, so
        /// reading starts there) up to '&gt;' or end of stream. Digits pair into bytes, so "48
        /// 65&gt;" gives 0x48 and 0x65. Whitespace and any non-hex byte are skipped.
        /// </summary>
        internal int ReadHexString(byte[] buffer)
        {
            int index = 0;
            int position = 0;
            var unpaired = false;

            int temp = 0;

            while (index < buffer.Length)
            {
                var value = _stream.ReadByte();

                switch (value)
                {
                    case -1:
                        position = index;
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
                        // unpaired is true while a first digit waits in temp. A final digit with
                        // no partner is never written.
                        if (unpaired)
                        {
                            buffer[index] = (byte)(temp * 16 + PdfLexer.HexDigitValue(value));
                            index++;
                        }
                        else
                            temp = PdfLexer.HexDigitValue(value);

                        unpaired = !unpaired;

                        break;
                    case ' ':
                        break;
                    case '>':
                        // position is set to the decoded count only here and at end of stream.
                        position = index;
                        index = buffer.Length;
                        break;
                    case '\n':
                    case '\r':
                        break;
                    default:
                        break;
                }
            }

            return position;
        }

        /// <summary>
        /// Returns one token: its byte count in buffer and its kind in tokenType. Structural
        /// delimiters ([, ], {, }, &lt;&lt; and &gt;&gt;) return 0 bytes with a kind of their own.
        /// Literal and hex strings share the managerSet kind. End of stream gives parentCaption
        /// with 0. A stray ')' or a single '&gt;' gives rootLine and -1.
        /// </summary>
        internal int ReadToken(byte[] buffer, out ProcessResolver tokenType)
        {
            int position = 0;
            int index;
            var stop = true;

            // The loop continues only past whitespace and comments; every other case returns or
            // clears stop.
            while (stop)
            {
                index = _stream.ReadByte();

                switch (index)
                {
                    case -1:
                        tokenType = ProcessResolver.parentCaption;
                        return position;
                    case '\r':
                    case '\n':
                    case '\t':
                    case '\f':
                    case '\0':
                    case ' ':
                        // The byte just read is whitespace; SkipWhitespace consumes the rest of
                        // the run.
                        SkipWhitespace();
                        break;
                    case '%':
                        SkipComment();
                        break;
                    case '/':
                        position = ReadName(buffer);
                        tokenType = ProcessResolver.lastFont;
                        return position;
                    case '(':
                        position = ReadLiteralString(buffer);
                        tokenType = ProcessResolver.managerSet;
                        return position;
                    case ')':
                        tokenType = ProcessResolver.rootLine;
                        stop = false;
                        break;
                    case '<':
                        // Looks ahead one byte to tell a dictionary start "<<" from a hex string.
                        index = _stream.ReadByte();
                        if (index == '<')
                        {
                            tokenType = ProcessResolver.currentCaption;
                            return position;
                        }

                        // Not "<<": the look-ahead byte is pushed back so ReadHexString starts on
                        // it.
                        _stream.Seek(-1, SeekOrigin.Current);
                        position = ReadHexString(buffer);
                        tokenType = ProcessResolver.managerSet;
                        return position;
                    case '>':
                        index = _stream.ReadByte();
                        if (index == '>')
                        {
                            tokenType = ProcessResolver.querySet;
                            return position;
                        }

                        tokenType = ProcessResolver.rootLine;
                        stop = false;
                        break;
                    case '[':
                        tokenType = ProcessResolver.activeVersion;
                        return position;
                    case ']':
                        tokenType = ProcessResolver.outputToken;
                        return position;
                    case '{':
                        tokenType = ProcessResolver.sessionToken;
                        return position;
                    case '}':
                        tokenType = ProcessResolver.rootName;
                        return position;
                    case '+':
                    case '-':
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
                        // The first byte is pushed back so ReadNumber sees the sign, digit or '.'
                        // itself.
                        _stream.Seek(-1, SeekOrigin.Current);
                        position = ReadNumber(buffer, out tokenType);
                        return position;
                    default:

                        // Every byte at which ReadName stops is handled by an earlier case, so
                        // this pushed-back byte always begins the word, which is then checked
                        // against the keyword list.
                        _stream.Seek(-1, SeekOrigin.Current);
                        position = ReadName(buffer);
                        tokenType = GetKeywordType(buffer, position);
                        return position;
                }
            }

            // Reached only after ')' or a '>' that is not followed by '>'.
            tokenType = ProcessResolver.rootLine;
            return -1;
        }
    }
}
