/*
 * Splits a PDF byte stream into tokens. ReadToken reads one byte, skips whitespace and comments,
 * and dispatches on the first significant byte to ReadName, ReadLiteralString, ReadHexString or
 * ReadNumber, with GetKeywordType classifying bare words. Each reader fills a caller-supplied
 * buffer and returns how many bytes it wrote, while the token type goes out separately. The
 * readers share only the stream position: where one must look at the byte after its token, it
 * seeks back one byte so the next read starts there. The buffer's length caps how much of a token
 * is stored.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Uwp {
    internal class PdfLexer {
        /// <summary>
        /// Every reader works on this stream forward one byte at a time and pushes back with
        /// Seek(-1, Current), so the stream has to support seeking.
        /// </summary>
        internal PdfLexer(PdfStream stream) {
            this.stream = stream;
        }

        /// <summary>
        /// The lexer's only state; its position is where the next token begins.
        /// </summary>
        PdfStream stream;

        /// <summary>
        /// Returns if the given value is valid hex character
        /// </summary>
        /// <param name="character">The character</param>
        /// <returns>True if valid hex character, otherwise false.</returns>
        internal static bool IsHexDigit(int character) {
            // The three ranges are '0'–'9', 'A'–'F' and 'a'–'f'; a value is rejected only when it
            // lies outside all three, so -1 for end of stream gives false.
            if ((character < 0x30 || character > 0x39) &&
                (character < 0x41 || character > 0x46) &&
                (character < 0x61 || character > 0x66)) {

                return false;
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Converts one hex digit to 0–15, e.g. 'C' gives 0x43 - 0x41 + 10 = 12; any other input
        /// yields 0, the same as '0', so callers check the digit first, as ReadHexString does with
        /// its case list.
        /// </summary>
        internal static int HexDigitValue(int character) {
            if (character >= 0x30 && character <= 0x39) {
                return character - 0x30;
            }

            if (character >= 0x41 && character <= 0x46) {
                return character - 0x41 + 0x0A;
            }

            if (character >= 0x61 && character <= 0x66) {
                return character - 0x61 + 0x0A;
            }

            // Non-hex input ends here with 0.
            return 0;
        }

        /// <summary>
        /// Maps a keyword held in the first length bytes of the buffer to its token type; anything
        /// unmatched returns Keyword.
        /// </summary>
        internal static PdfTokenType GetKeywordType(byte[] keyword, Int32 length) {
            if (length > 0) {
                // The first byte picks the candidates, then length and every byte must match
                // exactly, so "true" gives True while "True" or "trues" fall through to Keyword.
                Int32 first = keyword[0];

                switch (first) {
                    case 'R':
                        // Only the one-byte word R is the reference marker; "RG" stays a Keyword.
                        if (length == 0x01 && keyword[0] == 'R') {
                            return PdfTokenType.Reference;
                        }
                        break;
                    case 't':
                        if (length == 0x04 &&
                            keyword[0] == 't' &&
                            keyword[1] == 'r' &&
                            keyword[2] == 'u' &&
                            keyword[3] == 'e') {
                            return PdfTokenType.True;
                        }

                        if (length == 0x07 &&
                            keyword[0] == 't' &&
                            keyword[1] == 'r' &&
                            keyword[2] == 'a' &&
                            keyword[3] == 'i' &&
                            keyword[4] == 'l' &&
                            keyword[5] == 'e' &&
                            keyword[6] == 'r') {
                            return PdfTokenType.Trailer;
                        }
                        break;
                    case 'f':
                        if (length == 0x05 &&
                            keyword[0] == 'f' &&
                            keyword[1] == 'a' &&
                            keyword[2] == 'l' &&
                            keyword[3] == 's' &&
                            keyword[4] == 'e') {
                            return PdfTokenType.False;
                        }
                        break;
                    case 'n':
                        if (length == 0x04 &&
                            keyword[0] == 'n' &&
                            keyword[1] == 'u' &&
                            keyword[2] == 'l' &&
                            keyword[3] == 'l') {
                            return PdfTokenType.Null;
                        }
                        break;
                    case 'o':
                        if (length == 0x03 && keyword[0] == 'o' && keyword[1] == 'b' && keyword[2] == 'j') {
                            return PdfTokenType.Obj;
                        }
                        break;
                    case 'e':
                        if (length == 0x06 &&
                            keyword[0] == 'e' &&
                            keyword[1] == 'n' &&
                            keyword[2] == 'd' &&
                            keyword[3] == 'o' &&
                            keyword[4] == 'b' &&
                            keyword[5] == 'j') {
                            return PdfTokenType.EndObj;
                        }

                        // Both nine-byte words are told apart from the six-byte one by length
                        // before any byte comparison.
                        if (length == 0x09 &&
                            keyword[0] == 'e' &&
                            keyword[1] == 'n' &&
                            keyword[2] == 'd' &&
                            keyword[3] == 's' &&
                            keyword[4] == 't' &&
                            keyword[5] == 'r' &&
                            keyword[6] == 'e' &&
                            keyword[7] == 'a' &&
                            keyword[8] == 'm') {
                            return PdfTokenType.EndStream;
                        }
                        break;
                    case 's':
                        if (length == 0x06 &&
                            keyword[0] == 's' &&
                            keyword[1] == 't' &&
                            keyword[2] == 'r' &&
                            keyword[3] == 'e' &&
                            keyword[4] == 'a' &&
                            keyword[5] == 'm') {
                            return PdfTokenType.Stream;
                        }

                        if (length == 0x09 &&
                            keyword[0] == 's' &&
                            keyword[1] == 't' &&
                            keyword[2] == 'a' &&
                            keyword[3] == 'r' &&
                            keyword[4] == 't' &&
                            keyword[5] == 'x' &&
                            keyword[6] == 'r' &&
                            keyword[7] == 'e' &&
                            keyword[8] == 'f') {
                            return PdfTokenType.StartXRef;
                        }
                        break;
                    case 'x':
                        if (length == 0x04 &&
                            keyword[0] == 'x' &&
                            keyword[1] == 'r' &&
                            keyword[2] == 'e' &&
                            keyword[3] == 'f') {
                            return PdfTokenType.XRef;
                        }
                        break;
                }
            }

            // Reached for zero length and for any word not listed, such as BT.
            return PdfTokenType.Keyword;
        }

        /// <summary>
        /// Consumes whitespace up to the first other byte, then steps back so that byte is read
        /// next; IsWhiteSpace(-1) is false, so the loop also ends at end of stream.
        /// </summary>
        internal void SkipWhitespace() {
            Int32 character;
            bool isWhiteSpace;

            do {
                character = this.stream.ReadByte();
                isWhiteSpace = PdfSyntax.IsWhiteSpace(character);
            }
            while (isWhiteSpace);

            // Only a real byte is pushed back; at end of stream there is none to return.
            if (character != -1) {
                this.stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes a comment through its line end, including the '\n' or '\r' that ends it; with
        /// CR LF only the CR is taken, and ReadToken then skips the LF as whitespace.
        /// </summary>
        internal void SkipComment() {
            Int32 character;

            do {
                character = this.stream.ReadByte();

                if (character == '\n') {
                    break;
                }
            } while (character != '\r' && character != -1);
        }

        /// <summary>
        /// Reads a number token into buffer and returns its byte count; tokenType becomes Real
        /// when a point is seen, otherwise Integer.
        /// </summary>
        internal Int32 ReadNumber(byte[] buffer, out PdfTokenType tokenType) {
            Int32 count = 0;
            tokenType = PdfTokenType.Integer;

            bool hasFraction = false;
            bool hasInteger = false;

            // The first byte picks the phase: '.' goes straight to the fraction part, a sign or
            // digit starts the integer part, and anything else starts no number.
            Int32 character = this.stream.ReadByte();

            if (character != -1) {
                switch (character) {
                    case '.':
                        buffer[count++] = (byte)character;
                        tokenType = PdfTokenType.Real;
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
                        buffer[count++] = (byte)character;
                        hasInteger = true;
                        break;
                    default:
                        // Not the start of a number: the byte is pushed back and the method
                        // returns 0 with Integer.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Integer part: digits and signs are stored until a point, which hands over to the
            // fraction part, or any other byte, which is pushed back.
            if (hasInteger) {
                bool done = false;

                // Each pass stores at most one byte, so this bound keeps writes inside the buffer;
                // digits left when it fills stay in the stream.
                while (count < buffer.Length) {
                    character = this.stream.ReadByte();

                    if (character != -1) {
                        switch (character) {
                            // For "12.5", '1' and '2' are stored here, the point switches to Real,
                            // and the fraction loop adds '5' and pushes back the byte after it,
                            // giving 4 bytes.
                            case '.':
                                buffer[count++] = (byte)character;
                                tokenType = PdfTokenType.Real;
                                hasFraction = true;
                                done = true;
                                break;
                            case '+':
                            case '-':
                                buffer[count++] = (byte)character;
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
                                buffer[count++] = (byte)character;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else {
                        done = true;
                    }

                    if (done) {
                        break;
                    }
                }
            }

            // Fraction part: only digits are stored; a '-' is consumed and dropped, and any other
            // byte, including a second point, is pushed back and ends the number.
            if (hasFraction) {
                bool done = false;

                while (count < buffer.Length) {
                    character = this.stream.ReadByte();

                    if (character != -1) {
                        switch (character) {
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
                                buffer[count++] = (byte)character;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else {
                        done = true;
                    }

                    if (done) {
                        break;
                    }
                }
            }

            // Returns the stored byte count; "-.5" gives 3 bytes and Real, and "+" alone gives 1
            // byte and Integer.
            return count;
        }

        /// <summary>
        /// Drops the byte when the buffer is full, so escapes that add two or three bytes never
        /// write past its end.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref Int32 count, byte value) {
            if (count < buffer.Length) {
                buffer[count++] = value;
            }
        }

        /// <summary>
        /// Reads name bytes up to whitespace, a delimiter, '%', end of stream or a full buffer. A
        /// '#' with two hex digits decodes to one byte, so "A#20B" gives 'A', 0x20, 'B'; malformed
        /// escapes keep their bytes literally.
        /// </summary>
        internal Int32 ReadName(byte[] buffer) {
            Int32 count = 0;
            Int32 character;

            bool finished = false;
            bool isEscape;

            while (count < buffer.Length) {
                character = this.stream.ReadByte();

                // End of stream ends the name with what was read.
                if (character == -1) {
                    break;
                }
                else if (PdfSyntax.IsWhiteSpace(character) || PdfSyntax.IsDelimiter(character) || (character == '%')) {
                    // The ending byte is pushed back so it starts the next token.
                    this.stream.Seek(-1, SeekOrigin.Current);
                    break;
                }
                else if (character == '#') {
                    // isEscape is cleared below when the first byte after '#' is not a hex digit.
                    isEscape = true;

                    Int32 high = -1;
                    Int32 low = -1;

                    // The first digit gives the high nibble: '4' gives 0x40 and 'a' gives 0xA0.
                    Int32 first = this.stream.ReadByte();

                    switch (first) {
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
                            high = (first - 0x30) * 0x10;
                            break;
                        case 0x41:
                        case 0x42:
                        case 0x43:
                        case 0x44:
                        case 0x45:
                        case 0x46:
                            high = (first - 0x41 + 0x0A) * 0x10;
                            break;
                        case 0x61:
                        case 0x62:
                        case 0x63:
                        case 0x64:
                        case 0x65:
                        case 0x66:
                            high = (first - 0x61 + 0x0A) * 0x10;
                            break;
                        case -1:
                            AppendByte(buffer, ref count, (byte)'#');
                            AppendByte(buffer, ref count, (byte)first);
                            finished = true;
                            break;
                        // A non-hex byte after '#' is kept with the '#', and no second digit is
                        // read.
                        default:
                            AppendByte(buffer, ref count, (byte)'#');
                            AppendByte(buffer, ref count, (byte)first);
                            isEscape = false;
                            break;
                    }

                    if (finished) {
                        break;
                    }

                    if (isEscape) {
                        // The second digit gives the low nibble; "#41" yields 0x40 + 1 = 0x41.
                        Int32 second = this.stream.ReadByte();

                        switch (second) {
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
                                low = (second - 0x30);
                                break;
                            case 0x41:
                            case 0x42:
                            case 0x43:
                            case 0x44:
                            case 0x45:
                            case 0x46:
                                low = (second - 0x41 + 0x0A);
                                break;
                            case 0x61:
                            case 0x62:
                            case 0x63:
                            case 0x64:
                            case 0x65:
                            case 0x66:
                                low = (second - 0x61 + 0x0A);
                                break;
                            // End of stream after one digit keeps '#' and that digit and ends the
                            // name.
                            case -1:
                                AppendByte(buffer, ref count, (byte)'#');
                                AppendByte(buffer, ref count, (byte)first);
                                finished = true;
                                break;
                            // A non-hex second byte keeps all three bytes, e.g. "#4z" stays "#4z",
                            // and with low still -1 nothing is decoded below.
                            default:
                                AppendByte(buffer, ref count, (byte)'#');
                                AppendByte(buffer, ref count, (byte)first);
                                AppendByte(buffer, ref count, (byte)second);
                                break;
                        }
                    }

                    if (finished) {
                        break;
                    }

                    // Only a complete two-digit escape produces a byte.
                    if (high != -1 && low != -1) {
                        AppendByte(buffer, ref count, (byte)(high + low));
                    }
                }
                else {
                    // The loop check leaves room for this single byte, while escapes go through
                    // AppendByte.
                    buffer[count++] = (byte)character;
                }
            }

            // A name longer than the buffer stops at the buffer's length, and the rest stays in
            // the stream.
            return count;
        }

        /// <summary>
        /// Reads a literal string whose '(' has been consumed, decoding escapes until the ')' that
        /// balances it, which is consumed but not stored. length stays -1 until the string ends and
        /// then holds the byte count; setting count to buffer.Length is how the cases leave the
        /// loop.
        /// </summary>
        internal Int32 ReadLiteralString(byte[] buffer) {
            Int32 count = 0;
            Int32 length = -1;
            Int32 code;
            // Starts at 1 for the '(' already consumed.
            Int32 depth = 1;
            Int32 character = 0;

            while (count < buffer.Length) {
                character = this.stream.ReadByte();

                switch (character) {
                    // End of stream ends the string with the bytes read so far.
                    case -1:
                        length = count;
                        count = buffer.Length;
                        break;
                    // Nested parentheses are stored and counted: "(a(b)c)" gives "a(b)c" as depth
                    // goes 1, 2, 1, 0.
                    case 0x28:
                        depth++;

                        buffer[count++] = (byte)character;
                        break;
                    // Each ')' closes one level; only the one that reaches depth 0 ends the
                    // string.
                    case 0x29:
                        depth--;

                        if (depth == 0) {
                            length = count;
                            count = buffer.Length;
                        }
                        else {
                            buffer[count++] = (byte)character;
                        }
                        break;
                    // After a backslash the next byte selects the escape.
                    case 0x5C:
                        character = this.stream.ReadByte();

                        switch (character) {
                            case 0x5C:
                                buffer[count++] = (byte)'\\';
                                break;
                            case 0x28:
                                buffer[count++] = (byte)'(';
                                break;
                            case 0x29:
                                buffer[count++] = (byte)')';
                                break;
                            case 0x6E:
                                buffer[count++] = (byte)'\n';
                                break;
                            case 0x72:
                                buffer[count++] = (byte)'\r';
                                break;
                            case 0x74:
                                buffer[count++] = (byte)'\t';
                                break;
                            case 0x62:
                                buffer[count++] = (byte)'\b';
                                break;
                            case 0x66:
                                buffer[count++] = (byte)'\f';
                                break;
                            // End of stream right after a backslash ends the string.
                            case -1:
                                length = count;
                                count = buffer.Length;
                                break;
                            // A backslash before a line end is a line continuation: nothing is
                            // stored.
                            case 0x0A:
                                break;
                            // The same holds for CR, and an LF right after it belongs to the line
                            // end; any other byte is pushed back.
                            case 0x0D:
                                character = this.stream.ReadByte();
                                if (character != 0x0A && character != -1) {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case 0x30:
                            case 0x31:
                            case 0x32:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                                // Octal escape of up to three digits; \101 gives 65. Digits 8 and
                                // 9 are not octal and stay literal; the result is truncated to a byte.
                                code = character - 0x30;
                                character = this.stream.ReadByte();
                                if (character >= '0' && character <= '7') {
                                    code = code * 8 + (character - 0x30);
                                    character = this.stream.ReadByte();

                                    if (character >= '0' && character <= '7') {
                                        code = code * 8 + (character - 0x30);
                                    }
                                    else if (character != -1) {
                                        // The byte after the last octal digit is part of the
                                        // string and is pushed back.
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (character != -1) {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                buffer[count++] = (byte)code;
                                break;
                            // An unlisted escape drops the backslash and keeps the byte, so "\q"
                            // gives 'q'.
                            default:
                                buffer[count++] = (byte)character;
                                break;
                        }
                        break;
                    default:
                        // Other bytes, raw line ends included, are stored unchanged; each pass
                        // stores at most one byte, so the loop bound keeps writes in range.
                        buffer[count++] = (byte)character;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (length == -1 && depth > 0 && (character = this.stream.ReadByte()) != -1) {
                // A backslash consumes the byte after it, so escaped parentheses do not change the
                // depth.
                if (character == 0x5C)
                    this.stream.ReadByte();
                else if (character == 0x28)
                    depth++;
                else if (character == 0x29)
                    depth--;
            }

            // When the buffer fills before the string ends, the bytes read are returned.
            return length == -1 ? count : length;
        }

        /// <summary>
        /// Decodes a hex string whose '&lt;' has been consumed: each pair of hex digits becomes one
        /// byte, whitespace and other non-hex bytes are skipped, and '&gt;' or end of stream ends
        /// it, so "48 65&gt;" yields 0x48 0x65.
        /// </summary>
        internal Int32 ReadHexString(byte[] buffer) {
            Int32 count = 0;
            Int32 length = -1;
            bool hasHigh = false;
            // high holds the first digit of a pair, and hasHigh flips on every digit read.
            int high = 0;

            while (count < buffer.Length) {
                var character = this.stream.ReadByte();
                switch (character) {
                    // Whitespace between digits is skipped.
                    case 0x00:
                    case '\x09':
                    case '\x0A':
                    case '\x0C':
                    case '\x0D':
                    case ' ':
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
                        // The second digit completes a byte: '4' then '1' gives 4 * 16 + 1 = 65.
                        if (hasHigh) {
                            buffer[count] = (byte)(high * 0x10 + HexDigitValue(character));
                            count++;
                        }
                        else {
                            high = HexDigitValue(character);
                        }
                        hasHigh = !hasHigh;
                        break;
                    // '>' is consumed and ends the string, the same as end of stream.
                    case -1:
                    case 0x3E:
                        length = count;
                        count = buffer.Length;
                        break;
                    // Other bytes are ignored and do not change which half of a pair comes next.
                    default:
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (Int32 character = 0; length == -1 && character != -1 && character != 0x3E; )
                character = this.stream.ReadByte();

            // As with literal strings, a full buffer before '>' returns the bytes read.
            return length == -1 ? count : length;
        }

        /// <summary>
        /// Returns the next token's byte count and type; only whitespace and comments repeat the
        /// loop, and any other byte returns or ends it.
        /// </summary>
        internal Int32 ReadToken(byte[] buffer, out PdfTokenType tokenType) {
            // Delimiter tokens return with length still 0.
            Int32 length = 0;
            Int32 character = 0;
            bool reading = true;

            while (reading) {
                character = this.stream.ReadByte();

                switch (character) {
                    case ' ':
                    case '\x00':
                    case '\x09':
                    case '\x0A':
                    case '\x0C':
                    case '\x0D':
                        // The first whitespace byte is already consumed; SkipWhitespace takes the
                        // rest.
                        SkipWhitespace();
                        break;
                    case '%':
                        // The comment is consumed and the loop reads on.
                        SkipComment();
                        break;
                    case '/':
                        // The '/' is already consumed, so "/Type" gives "Type" with length 4.
                        length = ReadName(buffer);
                        tokenType = PdfTokenType.Name;
                        return length;
                    case '(':
                        // A literal string is decoded into the buffer after its '('.
                        length = ReadLiteralString(buffer);
                        tokenType = PdfTokenType.String;
                        return length;
                    // A ')' with no open string is Invalid; the loop ends and the method returns
                    // -1.
                    case ')':
                        tokenType = PdfTokenType.Invalid;
                        reading = false;
                        break;
                    case '<':
                        // A second '<' makes "<<" a dictionary start, with both bytes consumed.
                        character = this.stream.ReadByte();
                        if (character == '<') {
                            tokenType = PdfTokenType.DictionaryStart;
                        }
                        else {
                            // Pushes back the byte after '<' so ReadHexString sees it as the
                            // string's first byte.
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = ReadHexString(buffer);
                            tokenType = PdfTokenType.String;
                        }
                        return length;
                    case '>':
                        // Only ">>" closes a dictionary.
                        character = this.stream.ReadByte();
                        if (character == '>') {
                            tokenType = PdfTokenType.DictionaryEnd;
                            return length;
                        }
                        else {
                            // A single '>' is Invalid and also returns -1.
                            tokenType = PdfTokenType.Invalid;
                            reading = false;
                        }
                        break;
                    case '[':
                        tokenType = PdfTokenType.ArrayStart;
                        return length;
                    case ']':
                        tokenType = PdfTokenType.ArrayEnd;
                        return length;
                    case '{':
                        tokenType = PdfTokenType.ProcedureStart;
                        return length;
                    case '}':
                        tokenType = PdfTokenType.ProcedureEnd;
                        return length;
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
                        // Pushes back the sign, digit or point so ReadNumber reads it as the
                        // number's first byte.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = ReadNumber(buffer, out tokenType);
                        return length;
                    case -1:
                        // End of stream returns length 0 with EndOfStream.
                        tokenType = PdfTokenType.EndOfStream;
                        return length;
                    default:
                        // A bare word is read with the name rules, ending at whitespace or a
                        // delimiter, then classified: "obj" gives Obj and "BT" gives Keyword.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = ReadName(buffer);
                        tokenType = GetKeywordType(buffer, length);
                        return length;
                }
            }

            // Reached only after a stray ')' or a lone '>', and -1 keeps these apart from valid
            // tokens of length 0.
            tokenType = PdfTokenType.Invalid;
            return -1;
        }
    }
}
