/*
 * Splits a seekable PdfStream into PDF lexical tokens, one token per IncreaseStub call.
 * IncreaseStub reads the next byte and passes control to the reader for that token class: names go
 * to DisposeOutline, literal strings to RegisterConnection, hex strings to DetachActivator and
 * numbers to OpenCondition. Any other run of bytes goes to DisposeOutline and is then classified
 * by QuotePlugin. Every reader shares the one stream field and advances its position, so where one
 * call stops is where the next token starts. When a reader has read one byte past its token it
 * steps back with Seek(-1, SeekOrigin.Current), so the stream must support seeking; each reader
 * fills the caller's buffer and returns how many of its bytes are valid.
 */
using System;
using System.IO;
using MivaFen.Core;

// ReSharper disable CheckNamespace
namespace MivaFen.Render.Uwp
// ReSharper restore CheckNamespace
{
    /// <summary>
    ///     Parse the lexical tokens in a PDF content stream.
    ///     Parse the lexical tokens.
    /// </summary>
    internal class StubLoader
    {
        /// <summary>
        /// The only state in the class. Every reader method moves this stream's position, and no
        /// method saves or restores it.
        /// </summary>
        private PdfStream stream;

        /// <summary>
        ///     Initializes a new instance of the StubLoader class
        ///     Create the object.
        /// </summary>
        /// <param name="stream">
        ///     Stream containing the content stream syntax
        /// </param>
        internal StubLoader(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        ///     Returns true if the given intparam is a hex digit (i.e. [0-9a-fA-F])
        ///     Hex digit?
        /// </summary>
        /// <param name="c">
        ///     The integer
        /// </param>
        /// <returns>true if the integer is a character that is legal as a hex digit</returns>
        internal static bool ConnectView(int c)
        {
            // Only the ASCII codes of 0-9, A-F and a-f pass; any other int, including -1, returns
            // false.
            return c >= '0' && c <= '9' || c >= 'A' && c <= 'F' ||
                   c >= 'a' && c <= 'f';
        }

        /// <summary>
        ///     Get the number in the inputstream corresponding to the
        ///     hex value in the integer.  For example, 'A' -> 10
        ///     Hex digit number.
        /// </summary>
        /// <param name="c">
        ///     Hex digit
        /// </param>
        /// <returns>The value of the hex number</returns>
        internal static int CloseEmulator(int c)
        {
            // Digits map to 0-9, so '7' gives 7.
            if (c >= '0' && c <= '9')
                return c - '0';

            // Upper and lower case letters both map to 10-15: 'C' gives 'C' - 'A' + 10 = 12, and
            // 'c' also gives 12.
            if (c >= 'A' && c <= 'F')
                return c - 'A' + 0xa;

            if (c >= 'a' && c <= 'f')
                return c - 'a' + 0xa;

            // A non-hex input yields 0, which cannot be told apart from '0'; DetachActivator only
            // calls this for bytes its switch has already matched as hex digits.
            return 0;
        }

        /// <summary>
        ///     Get a keyword token type for the passed in data.
        ///     Token type.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer containing the data
        /// </param>
        /// <param name="length">
        ///     Number of bytes for the keyword
        /// </param>
        /// <returns>TokenType appropriate for the given keyword</returns>
        internal static ConfigList QuotePlugin(byte[] buffer, int length)
        {
            // A zero length or an unrecognised spelling falls through to colorEnabled at the end.
            if (length > 0)
            {
                int first = buffer[0];
                // The first byte picks the candidate spellings, and a candidate matches only when
                // the length and every byte agree exactly. "true" with length 4 gives filterSet,
                // while "truex" with length 5 and "True" both fall through.
                switch (first)
                {
                    case 'R':
                        // A single 'R' is a keyword of its own, but any longer run that starts
                        // with 'R' is not.
                        if (length == 1 && buffer[0] == 'R')
                            return ConfigList.currentUrl;
                        break;
                    case 't':
                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' &&
                            buffer[3] == 'e')
                            return ConfigList.filterSet;
                        if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' &&
                            buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                            return ConfigList.nextReason;
                        break;
                    case 'f':
                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' &&
                            buffer[3] == 's' && buffer[4] == 'e')
                            return ConfigList.nextName;
                        break;
                    case 'n':
                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' &&
                            buffer[3] == 'l')
                            return ConfigList.lineID;
                        break;
                    case 'o':
                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                            return ConfigList.optionsCache;
                        break;
                    case 'e':
                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' &&
                            buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                            return ConfigList.managerCollection;
                        if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' &&
                            buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' &&
                            buffer[7] == 'a' && buffer[8] == 'm')
                            return ConfigList.reasonPosition;
                        break;
                    case 's':
                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' &&
                            buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                            return ConfigList.captionLength;
                        if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' &&
                            buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' &&
                            buffer[7] == 'e' && buffer[8] == 'f')
                            return ConfigList.filterHeader;
                        break;
                    case 'x':
                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' &&
                            buffer[3] == 'f')
                            return ConfigList.optionsCollection;
                        break;
                }
            }

            // Every byte run that is not one of the listed spellings, such as an operator like
            // "BT", gets this type.
            return ConfigList.colorEnabled;
        }

        /// <summary>
        ///     Consume the whitespace in the stream.
        ///     Consume the whitespace.
        /// </summary>
        internal void RegisterMemory()
        {
            int c;
            do
            {
                // Reads bytes for as long as TeltanexSettings.QuotePlugin returns true for them,
                // so the loop stops on the first byte that method rejects.
                c = stream.ReadByte();
            } while (TeltanexSettings.QuotePlugin(c));

            // The stopping byte belongs to the next token, so it is pushed back; at end of stream
            // nothing was consumed and the position stays where it is.
            if (c != -1)
                stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        ///     Consume all characters till a new line or feed.
        ///     Consume the comment.
        /// </summary>
        internal void ReduceOptions()
        {
            // Reads up to and including the first CR or LF, so the line break is consumed along
            // with the comment, or stops at end of stream.
            int c;
            do
            {
                c = stream.ReadByte();
            } while (c != '\r' && c != '\n' && c != -1);
        }

        /// <summary>
        ///     Get a number token type for the passed in data.
        ///     Get a number token.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer containing the data
        /// </param>
        /// <param name="tokenType">
        ///     Token type in the stream that is the number
        /// </param>
        /// <returns>Number of bytes for the number</returns>
        internal int OpenCondition(byte[] buffer, out ConfigList tokenType)
        {
            // A number is read in two phases: an integer part if the first byte is a sign or a
            // digit, then a fraction part once a '.' is seen. Both phases stop when the buffer is
            // full, and any remaining digits stay in the stream.
            int count = 0;
            bool hasFraction;
            // The type stays parentLine unless a '.' is stored, which switches it to childLock.
            tokenType = ConfigList.parentLine;
            hasFraction = false;
            var hasInteger = false;
            // If this read returns -1, count stays 0, the type stays parentLine and there is no
            // seek.
            var c = stream.ReadByte();
            if (c != -1)
                switch ((char) c)
                {
                    // A leading '.' skips the integer phase, so ".5" goes straight to the fraction
                    // loop and returns 2 bytes.
                    case '.':
                        buffer[count++] = (byte) c;
                        tokenType = ConfigList.childLock;
                        hasFraction = true;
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
                        buffer[count++] = (byte) c;
                        hasInteger = true;
                        break;
                    default:
                        // A byte that cannot start a number is pushed back, and the method returns
                        // 0.
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }

            // Trace for "-12.5 ": '-' is stored, '1' and '2' are added here, '.' is stored and
            // sets childLock, the fraction loop adds '5', and the space is pushed back. The result
            // is 5 bytes, "-12.5".
            if (hasInteger)
            {
                var done = false;
                while (count < buffer.Length)
                {
                    c = stream.ReadByte();
                    if (c != -1)
                    {
                        switch ((char) c)
                        {
                            // The '.' ends the integer phase, and the fraction loop below
                            // continues from the next byte.
                            case '.':
                                buffer[count++] = (byte) c;
                                tokenType = ConfigList.childLock;
                                hasFraction = true;
                                done = true;
                                break;
                            // Signs are stored wherever they appear in the integer part, so "1-2"
                            // comes back as three bytes.
                            case '+':
                            case '-':
                                buffer[count++] = (byte) c;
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
                                buffer[count++] = (byte) c;
                                break;
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                    {
                        done = true;
                    }

                    if (done) break;
                }
            }

            // Runs after a leading '.' or after a '.' found in the integer part.
            if (hasFraction)
            {
                bool done = false;
                while (count < buffer.Length)
                {
                    c = stream.ReadByte();
                    if (c != -1)
                    {
                        switch ((char) c)
                        {
                            // A '-' in the fraction part is read but not stored, so "1.-5" yields
                            // "1.5". A '+' here ends the number like any other non-digit byte.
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
                                buffer[count++] = (byte) c;
                                break;
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                    {
                        done = true;
                    }

                    if (done) break;
                }
            }

            // The caller reads the number's text from buffer[0] up to buffer[count - 1].
            return count;
        }

        /// <summary>
        ///     Get a regular keyword token type for the passed in data.
        ///     Get a regular keyword.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer containing the data
        /// </param>
        /// <returns>Number of bytes for the keyword</returns>
        internal int DisposeOutline(byte[] buffer)
        {
            // Reads a run of regular bytes until a whitespace or delimiter byte, end of stream or
            // a full buffer. When the run is a name, IncreaseStub has already consumed its leading
            // '/'.
            var count = 0;
            var done = false;
            while (count < buffer.Length)
            {
                var c = stream.ReadByte();
                switch (c)
                {
                    case -1:
                        done = true;
                        break;
                    case 0:
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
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
                        // The stopping byte starts the next token or is whitespace, so it is
                        // pushed back instead of stored.
                        stream.Seek(-1, SeekOrigin.Current);
                        done = true;
                        break;
                    // A '#' followed by two hex digits is stored as the one byte they encode:
                    // "#2F" gives high = 2 << 4 = 32 and low = 15, which stores 47.
                    case '#':
                        var valid = true;
                        var high = -1;
                        var low = -1;
                        var first = stream.ReadByte();
                        switch (first)
                        {
                            // A '#' at end of stream is kept as a literal, and the run ends.
                            case -1:
                                buffer[count++] = (byte) '#';
                                if (count < buffer.Length) buffer[count++] = (byte) first;
                                done = true;
                                break;
                            case >= '0' and <= '9':
                                high = (first - '0') << 4;
                                break;
                            case >= 'a' and <= 'f':
                                high = (first - 'a' + 10) << 4;
                                break;
                            case >= 'A' and <= 'F':
                                high = (first - 'A' + 10) << 4;
                                break;
                            default:
                                // A non-hex byte after '#' makes both bytes literal. Clearing
                                // valid means no second digit is read and no decoded byte is
                                // added. Each extra write checks count against the buffer size,
                                // because the '#' may have used the last slot.
                                buffer[count++] = (byte) '#';
                                if (count < buffer.Length) buffer[count++] = (byte) first;
                                valid = false;
                                break;
                        }

                        if (!done)
                        {
                            if (valid)
                            {
                                // Only reached when the first digit was valid, so high already
                                // holds that digit shifted into the upper four bits.
                                var second = stream.ReadByte();
                                switch (second)
                                {
                                    case -1:
                                        buffer[count++] = (byte) '#';
                                        if (count < buffer.Length) buffer[count++] = (byte) first;
                                        done = true;
                                        break;
                                    case >= '0' and <= '9':
                                        low = second - '0';
                                        break;
                                    case >= 'a' and <= 'f':
                                        low = second - 'a' + 10;
                                        break;
                                    case >= 'A' and <= 'F':
                                        low = second - 'A' + 10;
                                        break;
                                    // If the second byte is not a hex digit, '#', the first digit
                                    // and that byte are stored as read. low stays -1, so no
                                    // decoded byte follows.
                                    default:
                                        buffer[count++] = (byte) '#';
                                        if (count < buffer.Length) buffer[count++] = (byte) first;
                                        if (count < buffer.Length) buffer[count++] = (byte) second;
                                        break;
                                }
                            }
                        }

                        // The decoded byte is written only when both nibbles parsed; every
                        // fallback path above leaves high or low at -1 or sets done.
                        if (!done && high != -1 && low != -1)
                            buffer[count++] = (byte) (high + low);

                        break;
                    default:
                        // Any other byte, including non-ASCII values, is copied unchanged.
                        buffer[count++] = (byte) c;
                        break;
                }

                if (done) break;
            }

            return count;
        }

        /// <summary>
        ///     Get a string token type for the passed in data.
        ///     Get a string character.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer containing the data
        /// </param>
        /// <returns>Number of bytes for the string</returns>
        internal int RegisterConnection(byte[] buffer)
        {
            // Decodes a literal string into buffer. The loop is ended by setting count to
            // buffer.Length, after the real byte count has been saved in length.
            var count = 0;
            var length = buffer.Length;
            // The opening '(' was already consumed, so depth starts at 1. Nested pairs are kept as
            // data, and only the ')' that brings depth back to 0 ends the string: "(a(b)c)" yields
            // "a(b)c", which is 5 bytes.
            var depth = 1;
            var octal = 0;
            var c = 0;
            // If the buffer fills before the string closes, length stays at the buffer size.
            while (count < buffer.Length)
            {
                c = stream.ReadByte();
                switch (c)
                {
                    // End of stream ends the string with whatever bytes were collected so far.
                    case -1:
                        length = count;
                        count = buffer.Length;
                        continue;
                    case '(':
                        depth++;
                        buffer[count++] = (byte) c;
                        continue;
                    case ')':
                        depth--;
                        if (depth == 0)
                        {
                            length = count;
                            count = buffer.Length;
                        }
                        else
                            buffer[count++] = (byte) c;

                        continue;
                    // A backslash escape decodes to one byte, or to none for a line continuation.
                    case '\\':
                        c = stream.ReadByte();
                        switch (c)
                        {
                            case -1:
                                length = count;
                                count = buffer.Length;
                                continue;
                            case 'r':
                                buffer[count++] = (byte) '\r';
                                continue;
                            // A backslash before CR, CRLF or LF is a line continuation: nothing is
                            // stored, and an LF after the CR is consumed as part of it.
                            case '\r':
                                c = stream.ReadByte();
                                if (c != '\n' && c != -1)
                                    stream.Seek(-1, SeekOrigin.Current);
                                continue;
                            case '\n':
                                continue;
                            case '\\':
                                buffer[count++] = (byte) '\\';
                                continue;
                            case '(':
                                buffer[count++] = (byte) '(';
                                continue;
                            case ')':
                                buffer[count++] = (byte) ')';
                                continue;
                            case 'n':
                                buffer[count++] = (byte) '\n';
                                continue;
                            case 'b':
                                buffer[count++] = (byte) '\b';
                                continue;
                            case 'f':
                                buffer[count++] = (byte) '\f';
                                continue;
                            case 't':
                                buffer[count++] = (byte) '\t';
                                continue;
                            // Up to three digits are read as octal, each one shifting the total
                            // left by 3 bits. "\101" gives 1, then 8, then 65, stored as 'A'. A
                            // shorter run such as "\5" gives 5, and the non-digit after it is
                            // pushed back. The cast to byte keeps only the low 8 bits.
                            case >= '0' and <= '9':
                                octal = c - '0';
                                c = stream.ReadByte();
                                if (c >= '0' && c <= '9')
                                {
                                    octal = (octal << 3) + (c - '0');
                                    c = stream.ReadByte();
                                    if (c >= '0' && c <= '9') octal = (octal << 3) + (c - '0');
                                    else if (c != -1)
                                        stream.Seek(-1, SeekOrigin.Current);
                                }
                                else if (c != -1) stream.Seek(-1, SeekOrigin.Current);

                                buffer[count++] = (byte) octal;
                                break;
                            // Any other escaped byte is stored without its backslash, so "\q"
                            // gives 'q'.
                            default:
                                buffer[count++] = (byte) c;
                                continue;
                        }

                        continue;
                    default:
                        buffer[count++] = (byte) c;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (depth > 0 && (c = stream.ReadByte()) != -1)
            {
                // In the skipped text a backslash also consumes the byte after it, so an escaped
                // parenthesis does not change depth.
                if (c == '\\')
                    stream.ReadByte();
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
            }

            // length is below buffer.Length when the string closed or the stream ended early, and
            // equal to it when the buffer filled.
            return length;
        }

        /// <summary>
        ///     Get a hex string token type for the passed in data.
        ///     Get a hex string character.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer containing the data
        /// </param>
        /// <returns>Number of bytes for the string</returns>
        internal int DetachActivator(byte[] buffer)
        {
            // Decodes a hex string whose opening '<' was already consumed. Pairs of hex digits
            // become bytes, whitespace is skipped, and '>' or end of stream ends the string.
            var count = 0;
            var length = buffer.Length;
            // True while value holds a high nibble waiting for its partner. "<48 65>" gives 0x48
            // and 0x65 even with a space between the digits. In "<486>" the final 6 is held in
            // value but never stored, so 1 byte is returned.
            var hasHighNibble = false;
            var value = 0;
            while (count < buffer.Length)
            {
                var c = stream.ReadByte();
                // Bytes that are not whitespace, hex digits, '>' or -1 match no case and are
                // dropped.
                switch (c)
                {
                    case -1:
                        length = count;
                        count = buffer.Length;
                        break;
                    case 0:
                    case '\f':
                    case '\n':
                    case '\r':
                    case '\t':
                    case ' ':
                        continue;
                    case '>':
                        length = count;
                        count = buffer.Length;
                        continue;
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
                        if (hasHighNibble)
                        {
                            // Stores the high nibble times 16 plus the low nibble: '4' then '8'
                            // gives 4 * 16 + 8 = 72.
                            buffer[count] = (byte) (value * 16 +
                                                    CloseEmulator(c));
                            count++;
                        }
                        else
                        {
                            value = CloseEmulator(c);
                        }

                        // Toggles on every hex digit, so digits pair up across any whitespace
                        // between them.
                        hasHighNibble = !hasHighNibble;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (var c = 0; length == buffer.Length && c != -1 && c != '>'; )
                c = stream.ReadByte();

            return length;
        }

        /// <summary>
        ///     Get the next token in the stream.
        ///     Token type.
        /// </summary>
        /// <param name="buffer">
        ///     Buffer to hold the token data
        /// </param>
        /// <param name="tokenType">
        ///     The type of the token in the buffer
        /// </param>
        /// <returns>Number of bytes in the token</returns>
        internal int IncreaseStub(byte[] buffer, out ConfigList tokenType)
        {
            // Returns the byte count of the next token and sets its type. Delimiter tokens return
            // 0, and a lone ')' or '>' returns -1.
            var count = 0;
            var c = 0;
            var running = true;
            while (running)
            {
                c = stream.ReadByte();
                switch (c)
                {
                    case -1:
                        tokenType = ConfigList.logCollection;
                        return count;
                    // Whitespace runs and comments produce no token; once they are skipped the
                    // loop reads the next byte.
                    case 0:
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                        RegisterMemory();
                        break;
                    case '%':
                        ReduceOptions();
                        break;
                    case '/':
                        // The '/' has been consumed and is not part of the stored name.
                        count = DisposeOutline(buffer);
                        tokenType = ConfigList.messageInstance;
                        return count;
                    case '(':
                        count = RegisterConnection(buffer);
                        tokenType = ConfigList.activeAddress;
                        return count;
                    // A ')' outside a literal string leaves the loop with optionsInstance and
                    // returns -1.
                    case ')':
                        tokenType = ConfigList.optionsInstance;
                        running = false;
                        break;
                    case '<':
                        // One byte of lookahead tells "<<" apart from a hex string.
                        c = stream.ReadByte();
                        if (c == '<')
                        {
                            tokenType = ConfigList.generatorToken;
                        }
                        else
                        {
                            // For a hex string the byte is pushed back so that DetachActivator
                            // sees the first digit.
                            stream.Seek(-1, SeekOrigin.Current);
                            count = DetachActivator(buffer);
                            tokenType = ConfigList.activeAddress;
                        }

                        return count;
                    case '>':
                        // ">>" gives currentNode with count 0; a single '>' leads to the -1 return
                        // below.
                        c = stream.ReadByte();
                        if (c == '>')
                        {
                            tokenType = ConfigList.currentNode;
                            return count;
                        }

                        tokenType = ConfigList.optionsInstance;
                        running = false;
                        break;
                    case '[':
                        tokenType = ConfigList.syncObjectDisposed;
                        return count;
                    case ']':
                        tokenType = ConfigList.generatorCollection;
                        return count;
                    case '{':
                        tokenType = ConfigList.valuesMap;
                        return count;
                    case '}':
                        tokenType = ConfigList.activeCaption;
                        return count;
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
                        // The first byte is pushed back so that OpenCondition stores the sign,
                        // digit or '.' itself and chooses the type.
                        stream.Seek(-1, SeekOrigin.Current);
                        count = OpenCondition(buffer, out tokenType);
                        return count;
                    default:
                        // Anything else is read as a run of regular bytes, the same way as a name,
                        // and then classified. "true" becomes filterSet, and an unlisted run
                        // becomes colorEnabled.
                        stream.Seek(-1, SeekOrigin.Current);
                        count = DisposeOutline(buffer);
                        tokenType = QuotePlugin(buffer, count);
                        return count;
                }
            }

            // Reached only after a ')' or a single '>'; -1 tells the caller no token bytes were
            // read.
            tokenType = ConfigList.optionsInstance;
            return -1;
        }
    }
}
