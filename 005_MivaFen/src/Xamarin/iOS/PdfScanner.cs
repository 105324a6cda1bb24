/*
 * Splits raw PDF bytes into lexical tokens, one per NextToken call, writing any token text into a
 * caller-supplied byte buffer and reporting its kind through an out parameter. NextToken reads one
 * byte from the shared PdfStream to classify the token, then hands off to SkipWhiteSpace,
 * SkipComment, ParseKeyword, ParseString, ParseHex or ParseNumber, which keep reading from the
 * same stream position. Each of them steps back one byte with Seek(-1, SeekOrigin.Current), so the
 * byte that ends a token stays in the stream for the next call. The return value is the number of
 * bytes written, 0 for tokens that carry no text and -1 for an error.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
    // Parser for low level syntactic objects
    // Can parse the pdf bytes to separate low level syntactic objects
    // As Numbers, Hex Strings, Text Strings, PdfObject References, Names, Operators, Flags, etc.

    internal class PdfScanner
    {
        /// <summary>
        /// Source of bytes shared by every parsing method. Each method leaves the position just
        /// after what it consumed, so calls on one instance must run in sequence.
        /// </summary>
        private PdfStream stream = null;

        /// <summary>
        /// Reading starts wherever the stream is currently positioned.
        /// </summary>
        internal PdfScanner(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Accepts 0-9, A-F and a-f. ParseKeyword uses it to decide whether a '#' in a name starts
        /// an escape.
        /// </summary>
        internal static bool IsHexChar(int c)
        {
            return ((c >= '0') && (c <= '9')) || ((c >= 'A') && (c <= 'F')) || ((c >= 'a') && (c <= 'f'));
        }

        /// <summary>
        /// Converts one hex digit to 0 through 15; for example 'c' gives 12. Any other byte yields
        /// 0, so callers first check IsHexChar or switch on the digit.
        /// </summary>
        internal static int HexValue(int c)
        {
            if ((c >= '0') && (c <= '9'))
                return c - '0';

            if ((c >= 'A') && (c <= 'F'))
                return c - 'A' + 10;

            if ((c >= 'a') && (c <= 'f'))
                return c - 'a' + 10;

            return 0;
        }

        /// <summary>
        /// Maps a word read by ParseKeyword to a dedicated token type by comparing its first length
        /// bytes exactly against each known word. For example 'obj' with length 3 gives Obj, while
        /// 'objx' falls through. Because only the first length bytes are examined, bytes left in
        /// the buffer from earlier tokens don't matter. An empty word and any unmatched word, such
        /// as a content-stream operator, give Keyword.
        /// </summary>
        internal static PdfLexerTokenType GetKeywordType(byte[] keyword, int length)
        {
            if (length > 0)
                switch (keyword[0])
                {
                    case (byte)'R':
                        // Only a lone 'R' is the reference operator that ends an 'n g R' triple;
                        // longer words starting with R are plain keywords.
                        if (length == 1)
                            return PdfLexerTokenType.Reference;
                        break;
                    case (byte)'t':
                        if (length == 4 && keyword[1] == 'r' && keyword[2] == 'u' && keyword[3] == 'e')
                            return PdfLexerTokenType.True;
                        if (length == 7 && keyword[1] == 'r' && keyword[2] == 'a' && keyword[3] == 'i'
                            && keyword[4] == 'l' && keyword[5] == 'e' && keyword[6] == 'r')
                            return PdfLexerTokenType.Trailer;
                        break;
                    case (byte)'f':
                        if (length == 5 && keyword[1] == 'a' && keyword[2] == 'l' && keyword[3] == 's' && keyword[4] == 'e')
                            return PdfLexerTokenType.False;
                        break;
                    case (byte)'n':
                        if (length == 4 && keyword[1] == 'u' && keyword[2] == 'l' && keyword[3] == 'l')
                            return PdfLexerTokenType.Null;
                        break;
                    case (byte)'o':
                        if (length == 3 && keyword[1] == 'b' && keyword[2] == 'j')
                            return PdfLexerTokenType.Obj;
                        break;
                    case (byte)'e':
                        if (length == 6 && keyword[1] == 'n' && keyword[2] == 'd' && keyword[3] == 'o'
                            && keyword[4] == 'b' && keyword[5] == 'j')
                            return PdfLexerTokenType.EndObj;
                        if (length == 9 && keyword[1] == 'n' && keyword[2] == 'd' && keyword[3] == 's'
                            && keyword[4] == 't' && keyword[5] == 'r' && keyword[6] == 'e' && keyword[7] == 'a' && keyword[8] == 'm')
                            return PdfLexerTokenType.EndStream;
                        break;
                    case (byte)'s':
                        if (length == 6 && keyword[1] == 't' && keyword[2] == 'r' && keyword[3] == 'e'
                            && keyword[4] == 'a' && keyword[5] == 'm')
                            return PdfLexerTokenType.Stream;
                        if (length == 9 && keyword[1] == 't' && keyword[2] == 'a' && keyword[3] == 'r'
                            && keyword[4] == 't' && keyword[5] == 'x' && keyword[6] == 'r' && keyword[7] == 'e' && keyword[8] == 'f')
                            return PdfLexerTokenType.StartXRef;
                        break;
                    case (byte)'x':
                        if (length == 4 && keyword[1] == 'r' && keyword[2] == 'e' && keyword[3] == 'f')
                            return PdfLexerTokenType.XRef;
                        break;
                }

            return PdfLexerTokenType.Keyword;
        }

        /// <summary>
        /// Consumes whitespace as judged by PdfLexerHelper.IsWhiteSpace, then steps back over the
        /// first other byte so it is read again. At end of stream there is no step back, because
        /// ReadByte consumed nothing.
        /// </summary>
        internal void SkipWhiteSpace()
        {
            int bytebuffer = 0;

            while (PdfLexerHelper.IsWhiteSpace(bytebuffer = this.stream.ReadByte()))
            {
            }

            if (bytebuffer != -1)
            {
                this.stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes a comment after its '%' up to and including the first line feed or carriage
        /// return, or up to end of stream. With CR LF only the CR is consumed; NextToken then skips
        /// the remaining LF as whitespace.
        /// </summary>
        internal void SkipComment()
        {
            int bytebuffer;

            do
            {
                bytebuffer = this.stream.ReadByte();

                if (bytebuffer == 10)
                    break;

            } while ((bytebuffer != 13) && (bytebuffer != -1));
        }

        /// <summary>
        /// Reads a numeric token into outputBuffer and returns its length, setting tokenBuffer to
        /// Integer, or to Real once a '.' is seen. The first byte picks the path: '.' goes straight
        /// to the fraction loop, a sign or digit goes to the integer loop, and anything else is
        /// pushed back with nothing written. The byte that ends the number is pushed back too. For
        /// example '-12.5 ' writes '-12.5' and returns 5 as Real, leaving the space unread. The
        /// first byte is written without a size check, so outputBuffer must hold at least one byte.
        /// </summary>
        internal int ParseNumber(byte[] outputBuffer, out PdfLexerTokenType tokenBuffer)
        {
            int value = 0;
            int bytebuffer;
            tokenBuffer = PdfLexerTokenType.Integer;
            // Set once a decimal point has been read, so that the fraction loop runs.
            bool flag1 = false;
            // Set when the first byte is a sign or digit, so that the integer loop runs.
            bool flag2 = false;

            bytebuffer = this.stream.ReadByte();

            if (bytebuffer != -1)
            {
                // parse
                switch (bytebuffer)
                {
                    // A leading '.', as in '.5', skips the integer loop entirely.
                    case '.':
                        {
                            outputBuffer[value++] = (byte)bytebuffer;
                            tokenBuffer = PdfLexerTokenType.Real;
                            flag1 = true;
                            break;
                        }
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
                        {
                            outputBuffer[value++] = (byte)bytebuffer;
                            flag2 = true;
                            break;
                        }
                    default:
                        {
                            // seek back 1
                            this.stream.Seek(-1, SeekOrigin.Current);

                            break;
                        }
                }
            }

            if (flag2)
            {
                // Ends the integer loop, either at a '.' that hands over to the fraction loop or
                // at a byte that can't belong to the number.
                bool flag3 = false;
                // Both loops stop when the buffer is full, leaving any remaining digits in the
                // stream for the next call.
                while (value < outputBuffer.Length)
                {
                    bytebuffer = this.stream.ReadByte();

                    if (bytebuffer != -1)
                    {
                        switch (bytebuffer)
                        {
                            case '.':
                                // A '.' switches the token to Real and ends the integer loop; the
                                // fraction loop below carries on after it.
                                outputBuffer[value++] = (byte)bytebuffer;
                                tokenBuffer = PdfLexerTokenType.Real;
                                flag1 = true;
                                flag3 = true;
                                break;

                            // Signs are accepted anywhere in the integer part, not only in first
                            // position.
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
                                outputBuffer[value++] = (byte)bytebuffer;
                                break;

                            default:
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                    flag3 = true;
                                    break;
                                }
                        }
                    }
                    else
                        flag3 = true;

                    if (flag3)
                        break;
                }
            }

            if (flag1)
            {
                bool flag4 = false;
                while (value < outputBuffer.Length)
                {
                    bytebuffer = this.stream.ReadByte();

                    if (bytebuffer != -1)
                    {
                        switch (bytebuffer)
                        {
                            // A '-' inside the fraction is consumed but not written, so '1.-5'
                            // yields '1.5'.
                            case '-':
                                {
                                    break;
                                }
                            default:
                                {
                                    // The unsigned cast turns the range test into a single
                                    // compare: bytes below '0' wrap to large values, so only '0'
                                    // to '9' pass.
                                    if (((uint)(bytebuffer - '0') <= 9u))
                                    {
                                        outputBuffer[value++] = (byte)bytebuffer;
                                        break;
                                    }

                                    this.stream.Seek(-1, SeekOrigin.Current);

                                    flag4 = true;
                                    break;
                                }
                        }
                    }
                    else
                        flag4 = true;

                    if (flag4)
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Reads a name or keyword body into outputBuffer until whitespace, a delimiter, end of
        /// stream or a full buffer, and returns its length. The byte that ends the word is pushed
        /// back so NextToken sees it next. NextToken calls this after a '/' for names, with the
        /// slash not stored, and also for bare words such as 'obj' or operators.
        /// </summary>
        internal int ParseKeyword(byte[] outputBuffer)
        {
            int length = 0;
            bool stop = false;

            // Stops when the buffer is full even if the word continues; the rest stays in the
            // stream.
            while (length < outputBuffer.Length)
            {
                int byteBuffer = this.stream.ReadByte();

                switch (byteBuffer)
                {
                    case -1:
                        stop = true;
                        break;

                    // Whitespace and PDF delimiters end the word.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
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
                        stop = true;
                        break;

                    // A '#' starts a two-digit hex escape, so 'A#20B' yields the three bytes 'A',
                    // space, 'B'. If a byte after '#' is not a hex digit, the bytes read are
                    // copied as they are and no escape is decoded.
                    case '#':
                        {
                            bool readSecond = true;
                            int high = -1;
                            int low = -1;

                            int first = this.stream.ReadByte();
                            if (first == -1)
                            {
                                outputBuffer[length++] = (byte)'#';
                                outputBuffer[length++] = (byte)first;
                                stop = true;
                            }
                            else if (IsHexChar(first))
                            {
                                // The first digit becomes the high nibble: '2' gives 2 << 4 = 32,
                                // and the second digit's value is added to it.
                                high = HexValue(first) << 4;
                            }
                            else
                            {
                                outputBuffer[length++] = (byte)'#';
                                outputBuffer[length++] = (byte)first;
                                // The byte after '#' was not a hex digit, so no second byte is
                                // read; the next loop pass continues with whatever follows.
                                readSecond = false;
                            }

                            if (!stop && readSecond)
                            {
                                int second = this.stream.ReadByte();
                                if (second == -1)
                                {
                                    outputBuffer[length++] = (byte)'#';
                                    outputBuffer[length++] = (byte)first;
                                    stop = true;
                                }
                                else if (IsHexChar(second))
                                {
                                    low = HexValue(second);
                                }
                                else
                                {
                                    outputBuffer[length++] = (byte)'#';
                                    outputBuffer[length++] = (byte)first;
                                    outputBuffer[length++] = (byte)second;
                                }
                            }

                            // The decoded byte is written only when both digits were hex. Each
                            // failure branch above has already written its literal bytes and
                            // leaves high or low at -1.
                            if (!stop && high != -1 && low != -1)
                            {
                                outputBuffer[length++] = (byte)(high + low);
                            }

                            break;
                        }

                    default:
                        outputBuffer[length++] = (byte)byteBuffer;
                        break;
                }

                if (stop)
                    break;
            }

            return length;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' has already been consumed, and returns the
        /// number of decoded bytes written; the closing ')' is consumed but not written. openBrace
        /// counts unescaped parentheses, so balanced pairs inside, as in '(a(b)c)', are kept as
        /// text. Only the ')' that brings the count to zero ends the string. Escapes are decoded as
        /// they are read, and end of stream returns what was decoded so far.
        /// </summary>
        internal int ParseString(byte[] outputBuffer)
        {
            int length = 0;
            // Starts at 1 for the '(' that NextToken already consumed.
            int openBrace = 1;
            int octalValue = 0;
            int byteBuffer = 0;

            while (length < outputBuffer.Length)
            {
                byteBuffer = this.stream.ReadByte();

                switch (byteBuffer)
                {
                    case -1:
                        {
                            return length;
                        }

                    case '(':
                        {
                            openBrace++;
                            outputBuffer[length++] = (byte)byteBuffer;

                            continue;
                        }

                    case ')':
                        {
                            openBrace--;

                            if (openBrace == 0)
                            {
                                return length;
                            }

                            outputBuffer[length++] = (byte)byteBuffer;

                            continue;
                        }

                    case '\\':
                        {
                            byteBuffer = this.stream.ReadByte();

                            switch (byteBuffer)
                            {
                                case -1:
                                    {
                                        return length;
                                    }

                                // A backslash before a line feed is a line continuation: both
                                // bytes are dropped and nothing is written.
                                case '\n':
                                    {
                                        continue;
                                    }

                                // A CR, or CR LF, after a backslash is likewise dropped. A
                                // following byte other than LF is pushed back so it is read as
                                // string content.
                                case '\r':
                                    {
                                        byteBuffer = this.stream.ReadByte();

                                        if (byteBuffer != 10 && byteBuffer != -1)
                                        {
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }

                                        continue;
                                    }

                                // Up to three digits after the backslash are read as an octal
                                // code, and the byte that stops it is pushed back. For example
                                // '\101' gives 1*64 + 0*8 + 1 = 65, the byte 'A'.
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
                                    {
                                        octalValue = byteBuffer - '0';

                                        byteBuffer = this.stream.ReadByte();
                                        if (byteBuffer >= '0' && byteBuffer <= '9')
                                        {
                                            octalValue = (octalValue * 8) + (byteBuffer - '0');
                                            byteBuffer = this.stream.ReadByte();

                                            if (byteBuffer >= '0' && byteBuffer <= '9')
                                            {
                                                octalValue = (octalValue * 8) + (byteBuffer - '0');
                                            }
                                            else if (byteBuffer != -1)
                                            {
                                                this.stream.Seek(-1, SeekOrigin.Current);
                                            }
                                        }
                                        else if (byteBuffer != -1)
                                        {
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }

                                        outputBuffer[length++] = (byte)octalValue;

                                        continue;
                                    }

                                case 'b':
                                    {
                                        outputBuffer[length++] = (byte)'\x0008';

                                        continue;
                                    }

                                case 'f':
                                    {
                                        outputBuffer[length++] = (byte)'\x000c';

                                        continue;
                                    }

                                case 'n':
                                    {
                                        outputBuffer[length++] = (byte)'\n';

                                        continue;
                                    }

                                case 'r':
                                    {
                                        outputBuffer[length++] = (byte)'\r';

                                        continue;
                                    }

                                case 't':
                                    {
                                        outputBuffer[length++] = (byte)'\t';

                                        continue;
                                    }

                                case '(':
                                    {
                                        outputBuffer[length++] = (byte)'(';

                                        continue;
                                    }

                                case ')':
                                    {
                                        outputBuffer[length++] = (byte)')';

                                        continue;
                                    }

                                case '\\':
                                    {
                                        outputBuffer[length++] = (byte)'\\';

                                        continue;
                                    }

                                // For any other escaped byte, the backslash is dropped and the
                                // byte itself is kept.
                                default:
                                    {
                                        outputBuffer[length++] = (byte)byteBuffer;
                                        break;
                                    }
                            }

                            continue;
                        }

                    default:
                        {
                            outputBuffer[length++] = (byte)byteBuffer;
                            break;
                        }
                }
            }

            // Reached only when the buffer filled before the string closed. The rest of the string
            // is consumed without being stored, still counting nesting and skipping the byte after
            // each backslash, so the next token starts after the closing ')'.
            while (openBrace > 0 && (byteBuffer = this.stream.ReadByte()) != -1)
            {
                if (byteBuffer == '\\')
                    this.stream.ReadByte();
                else if (byteBuffer == '(')
                    openBrace++;
                else if (byteBuffer == ')')
                    openBrace--;
            }

            return length;
        }

        /// <summary>
        /// Decodes a hex string after its '&lt;' and returns the number of bytes written. Digits
        /// are paired high then low, so '&lt;48 65&gt;' gives 0x48 and 0x65; whitespace and any
        /// other non-hex byte are skipped. A '&gt;' or end of stream ends the string. An unpaired
        /// last digit, as the C in '&lt;ABC&gt;', is never written.
        /// </summary>
        internal int ParseHex(byte[] outputBuffer)
        {
            int value = 0;
            // Holds the high nibble until its partner digit arrives; numberDetected tells whether
            // one is pending.
            int number = 0;
            bool numberDetected = false;
            int byteArrayBuffer = 0;

            while (value < outputBuffer.Length)
            {
                byteArrayBuffer = this.stream.ReadByte();

                switch (byteArrayBuffer)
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

                        if (numberDetected)
                        {
                            outputBuffer[value] = (byte)(number * 0x10 + HexValue(byteArrayBuffer));
                            value++;
                        }
                        else
                        {
                            number = HexValue(byteArrayBuffer);
                        }

                        numberDetected = !numberDetected;
                        break;
                    case '>':
                    case -1:
                        return value;
                    default:
                        break;
                }
            }

            // Reached when the buffer is full: the remaining bytes up to and including the closing
            // '>' are discarded, so the next token starts after it.
            while (byteArrayBuffer != '>' && byteArrayBuffer != -1)
                byteArrayBuffer = this.stream.ReadByte();

            return value;
        }

        /// <summary>
        /// Returns the next token after skipping any whitespace and comments. tokenBuffer receives
        /// the kind, and the return value is the count of bytes written to outputBuffer. That count
        /// is 0 for end of stream and for brackets, braces and dictionary delimiters, and -1 with
        /// Error for a stray ')' or a single '&gt;'. For numbers and keywords the first byte is
        /// pushed back so the sub-parser reads it as part of the token; after '/', '(' and '&lt;'
        /// it stays consumed.
        /// </summary>
        internal int NextToken(byte[] outputBuffer, out PdfLexerTokenType tokenBuffer)
        {
            int bytebuffer = 0;

            while (true)
            {
                bytebuffer = this.stream.ReadByte();

                switch (bytebuffer)
                {
                    case -1:
                        {
                            tokenBuffer = PdfLexerTokenType.EndOfFile;
                            return 0;
                        }

                    // Whitespace bytes: NUL, tab, LF, FF, CR and space.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        {
                            this.SkipWhiteSpace();
                            continue;
                        }

                    case 37:
                        {
                            this.SkipComment();
                            continue;
                        }

                    case 47:
                        {
                            int valueLength = this.ParseKeyword(outputBuffer);
                            tokenBuffer = PdfLexerTokenType.Name;
                            return valueLength;
                        }

                    case 40:
                        {
                            int valueLength = this.ParseString(outputBuffer);
                            tokenBuffer = PdfLexerTokenType.String;
                            return valueLength;
                        }

                    case 41:
                        {
                            tokenBuffer = PdfLexerTokenType.Error;
                            return -1;
                        }

                    // A '<' followed by another '<' opens a dictionary. Otherwise the byte after
                    // '<' is pushed back and a hex string is read, reported as String just like a
                    // literal string.
                    case 60:
                        {
                            bytebuffer = this.stream.ReadByte();

                            if (bytebuffer == 60)
                            {
                                tokenBuffer = PdfLexerTokenType.OpenDictionary;
                            }
                            else
                            {
                                this.stream.Seek(-1, SeekOrigin.Current);

                                int valueLength = this.ParseHex(outputBuffer);

                                tokenBuffer = PdfLexerTokenType.String;
                                return valueLength;
                            }

                            return 0;
                        }

                    case 62:
                        {
                            bytebuffer = this.stream.ReadByte();
                            if (bytebuffer == 62)
                            {
                                tokenBuffer = PdfLexerTokenType.CloseDictionary;
                                return 0;
                            }

                            // The byte after a lone '>' has already been consumed when this error
                            // is returned.
                            tokenBuffer = PdfLexerTokenType.Error;
                            return -1;
                        }

                    case 91:
                        {
                            tokenBuffer = PdfLexerTokenType.OpenBracket;
                            return 0;
                        }

                    case 93:
                        {
                            tokenBuffer = PdfLexerTokenType.CloseBracket;
                            return 0;
                        }

                    case 123:
                        {
                            tokenBuffer = PdfLexerTokenType.OpenBrace;
                            return 0;
                        }

                    case 125:
                        {
                            tokenBuffer = PdfLexerTokenType.CloseBrace;
                            return 0;
                        }

                    // '+', '-', '.' and the digits start a number.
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
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);

                            int length = this.ParseNumber(outputBuffer, out tokenBuffer);

                            return length;
                        }

                    // Anything else is a bare word; GetKeywordType turns it into True, Obj,
                    // Reference and so on, or leaves it as Keyword.
                    default:
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);

                            int length = this.ParseKeyword(outputBuffer);

                            tokenBuffer = GetKeywordType(outputBuffer, length);

                            return length;
                        }
                }
            }
        }
    }
}
