/*
 * Turns the bytes of a Core.PdfStream into PDF tokens for a caller that supplies the output
 * buffer. ReadToken skips whitespace and comments, then dispatches on the first byte: to ReadName,
 * ReadString, ReadHexString or ReadNumber, or it classifies structural punctuation itself; bare
 * words go through ReadName and then GetKeywordToken. Each reader writes into the buffer, returns
 * the number of bytes written and leaves the stream just after what it consumed. When it has read
 * one byte belonging to the next token, it steps back with Seek(-1), so the stream must support
 * seeking.
 */
using System.IO;

namespace SeldaZo
{
    internal class PdfLexer
    {
        /// <summary>
        /// Read after a cast to Stream; every method advances its position and none rewinds it
        /// further than one byte.
        /// </summary>
        private readonly Core.PdfStream stream;

        internal PdfLexer(Core.PdfStream stream)
        {
            this.stream = stream;
        }

        internal static bool IsHexDigit(int value)
        {
            return (value >= '0' && value <= '9') ||
                    (value >= 'A' && value <= 'F') ||
                        (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// Gives 0 to 15 for a hex digit and 0 for any other byte, so ReadName and ReadHexString
        /// check IsHexDigit first.
        /// </summary>
        internal static int HexDigitValue(int value)
        {
            if (value >= '0' && value <= '9')
            {
                return value - '0';
            }

            if (value >= 'A' && value <= 'F')
            {
                return value - 'A' + 10;
            }

            if (value >= 'a' && value <= 'f')
            {
                return value - 'a' + 10;
            }

            return 0;
        }

        /// <summary>
        /// Matches the first length bytes against fixed keywords. The switch on the first byte
        /// narrows the candidates, and then the length and every byte must match exactly. Example:
        /// "true" gives firstUserData, while "truex" and a length of 0 fall through to firstName.
        /// </summary>
        internal static EditorToken GetKeywordToken(byte[] buffer, int length)
        {
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case (byte)'R':
                        if (length == 1 && buffer[0] == 'R')
                        {
                            return EditorToken.previousVersion;
                        }

                        break;
                    case (byte)'t':
                        if (length == 4 &&
                            buffer[0] == 't' &&
                            buffer[1] == 'r' &&
                            buffer[2] == 'u' &&
                            buffer[3] == 'e')
                        {
                            return EditorToken.firstUserData;
                        }

                        if (length == 7 &&
                            buffer[0] == 't' &&
                            buffer[1] == 'r' &&
                            buffer[2] == 'a' &&
                            buffer[3] == 'i' &&
                            buffer[4] == 'l' &&
                            buffer[5] == 'e' &&
                            buffer[6] == 'r')
                        {
                            return EditorToken.parentLock;
                        }

                        break;
                    case (byte)'f':
                        if (length == 5 &&
                            buffer[0] == 'f' &&
                            buffer[1] == 'a' &&
                            buffer[2] == 'l' &&
                            buffer[3] == 's' &&
                            buffer[4] == 'e')
                        {
                            return EditorToken.syncObjectHeader;
                        }

                        break;
                    case (byte)'n':
                        if (length == 4 &&
                            buffer[0] == 'n' &&
                            buffer[1] == 'u' &&
                            buffer[2] == 'l' &&
                            buffer[3] == 'l')
                        {
                            return EditorToken.pathSet;
                        }

                        break;
                    case (byte)'o':
                        if (length == 3 &&
                            buffer[0] == 'o' &&
                            buffer[1] == 'b' &&
                            buffer[2] == 'j')
                        {
                            return EditorToken.queryCache;
                        }

                        break;
                    case (byte)'e':
                        if (length == 6 &&
                            buffer[0] == 'e' &&
                            buffer[1] == 'n' &&
                            buffer[2] == 'd' &&
                            buffer[3] == 'o' &&
                            buffer[4] == 'b' &&
                            buffer[5] == 'j')
                        {
                            return EditorToken.currentReason;
                        }

                        if (length == 9 &&
                            buffer[0] == 'e' &&
                            buffer[1] == 'n' &&
                            buffer[2] == 'd' &&
                            buffer[3] == 's' &&
                            buffer[4] == 't' &&
                            buffer[5] == 'r' &&
                            buffer[6] == 'e' &&
                            buffer[7] == 'a' &&
                            buffer[8] == 'm')
                        {
                            return EditorToken.syncObjectList;
                        }

                        break;
                    case (byte)'s':
                        if (length == 6 &&
                            buffer[0] == 's' &&
                            buffer[1] == 't' &&
                            buffer[2] == 'r' &&
                            buffer[3] == 'e' &&
                            buffer[4] == 'a' &&
                            buffer[5] == 'm')
                        {
                            return EditorToken.reasonHandle;
                        }

                        if (length == 9 &&
                            buffer[0] == 's' &&
                            buffer[1] == 't' &&
                            buffer[2] == 'a' &&
                            buffer[3] == 'r' &&
                            buffer[4] == 't' &&
                            buffer[5] == 'x' &&
                            buffer[6] == 'r' &&
                            buffer[7] == 'e' &&
                            buffer[8] == 'f')
                        {
                            return EditorToken.sessionToken;
                        }

                        break;
                    case (byte)'x':
                        if (length == 4 &&
                            buffer[0] == 'x' &&
                            buffer[1] == 'r' &&
                            buffer[2] == 'e' &&
                            buffer[3] == 'f')
                        {
                            return EditorToken.reasonPosition;
                        }

                        break;
                }
            }

            return EditorToken.firstName;
        }

        /// <summary>
        /// Consumes whitespace until a non-whitespace byte or the end, then steps back so the next
        /// ReadByte returns that byte.
        /// </summary>
        internal void SkipWhitespace()
        {
            int current;
            bool isWhitespace;

            do
            {
                current = ((Stream)stream).ReadByte();
                isWhitespace = LexerUtility.IsWhitespace(current);
            } while (isWhitespace);

            // At end of stream ReadByte returned -1 without consuming anything, so there is no
            // step back.
            if (current != -1)
            {
                ((Stream)stream).Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes up to and including the first '\n' or '\r', or to the end. For "\r\n" only '\r'
        /// is consumed; ReadToken then skips the '\n' as whitespace.
        /// </summary>
        internal void SkipComment()
        {
            int current;

            do
            {
                current = ((Stream)stream).ReadByte();

                if (current == '\n')
                {
                    break;
                }
            } while (current != '\r' && current != -1);
        }

        /// <summary>
        /// Reads a signed integer or real. The token starts as dataPosition and becomes activeNode
        /// once a '.' is stored. Example: "-12.5 " stores '-', '1', '2', '.', '5', pushes back the
        /// space and returns 5. If the first byte is not a sign, digit or point, it is pushed back
        /// and 0 is returned.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out EditorToken token)
        {
            var length = 0;
            token = EditorToken.dataPosition;
            var isFloat = false;
            var isSign = false;
            var current = ((Stream)stream).ReadByte();

            if (current != -1)
            {
                switch (current)
                {
                    case '.':
                        buffer[length++] = (byte)current;
                        token = EditorToken.activeNode;
                        isFloat = true;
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
                        buffer[length++] = (byte)current;
                        // Set for digits as well as signs; it only means the integer-part loop
                        // runs.
                        isSign = true;
                        break;
                    default:
                        {
                            ((Stream)stream).Seek(-1, SeekOrigin.Current);
                            break;
                        }
                }
            }

            if (isSign)
            {
                var stop = false;

                // '+' and '-' are accepted at any position here; a '.' is stored and hands over to
                // the fraction loop. When the buffer is full the remaining bytes stay unread.
                while (length < buffer.Length)
                {
                    current = ((Stream)stream).ReadByte();

                    if (current != -1)
                    {
                        switch (current)
                        {
                            case '.':
                                buffer[length++] = (byte)current;
                                token = EditorToken.activeNode;
                                isFloat = true;
                                stop = true;
                                break;
                            case '+':
                            case '-':
                                buffer[length++] = (byte)current;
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
                                buffer[length++] = (byte)current;
                                break;
                            default:
                                ((Stream)stream).Seek(-1, SeekOrigin.Current);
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

            // Takes digits only; a '-' is consumed without being stored and the loop continues,
            // and any other byte is pushed back.
            if (isFloat)
            {
                var stop = false;
                while (length < buffer.Length)
                {
                    current = ((Stream)stream).ReadByte();

                    if (current != -1)
                    {
                        if (current != '-')
                        {
                            if (current >= '0' && current <= '9')
                            {
                                buffer[length++] = (byte)current;
                            }
                            else
                            {
                                ((Stream)stream).Seek(-1, SeekOrigin.Current);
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
            return length;
        }

        /// <summary>
        /// Reads name bytes until whitespace, a delimiter or '%' (pushed back), or the end.
        /// ReadToken calls this after consuming '/', so the slash is not stored. '#' followed by
        /// two hex digits stores one byte; if the byte after '#' is not hex, '#' and that byte are
        /// stored as they are; if only the second byte is not hex, all three are stored.
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int length = 0;
            bool isDone = false;

            while (length < buffer.Length)
            {
                int current = ((Stream)stream).ReadByte();

                if (current == -1)
                {
                    isDone = true;
                }
                else if (LexerUtility.IsWhitespace(current) || LexerUtility.IsDelimiter(current) || current == '%')
                {
                    ((Stream)stream).Seek(-1, SeekOrigin.Current);
                    isDone = true;
                }
                else if (current == '#')
                {
                    // When isFirstByteRead turns false, the first byte has already been stored
                    // literally; the nibbles stay -1, so nothing more is written for this '#'.
                    var isFirstByteRead = true;
                    var leftNibble = -1;
                    var rightNibble = -1;
                    var first = ((Stream)stream).ReadByte();

                    if (first == -1)
                    {
                        AppendByte(buffer, ref length, (byte)'#');
                        AppendByte(buffer, ref length, (byte)first);
                        isDone = true;
                    }
                    else if (IsHexDigit(first))
                    {
                        leftNibble = HexDigitValue(first) << 4;
                    }
                    else
                    {
                        AppendByte(buffer, ref length, (byte)'#');
                        AppendByte(buffer, ref length, (byte)first);
                        isFirstByteRead = false;
                    }

                    if (!isDone && isFirstByteRead)
                    {
                        var second = ((Stream)stream).ReadByte();

                        if (second == -1)
                        {
                            AppendByte(buffer, ref length, (byte)'#');
                            AppendByte(buffer, ref length, (byte)first);
                            isDone = true;
                        }
                        else if (IsHexDigit(second))
                        {
                            rightNibble = HexDigitValue(second);
                        }
                        else
                        {
                            AppendByte(buffer, ref length, (byte)'#');
                            AppendByte(buffer, ref length, (byte)first);
                            AppendByte(buffer, ref length, (byte)second);
                        }
                    }

                    if (!isDone && leftNibble != -1 && rightNibble != -1)
                    {
                        // Example: "#4F" gives 0x40 + 0x0F = 0x4F.
                        AppendByte(buffer, ref length, (byte)(leftNibble + rightNibble));
                    }
                }
                else
                {
                    buffer[length++] = (byte)current;
                }

                if (isDone)
                {
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Drops value once the buffer is full, so escape handling never writes past the end; the
        /// returned length then stays at buffer.Length.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int length, byte value)
        {
            if (length < buffer.Length)
            {
                buffer[length++] = value;
            }
        }

        /// <summary>
        /// Reads a literal string body after ReadToken has consumed the opening '('. depth counts
        /// unescaped parentheses: nested pairs are kept, and the ')' that brings depth to 0 ends
        /// the string without being stored. Example: "a(b)c)x" stores "a(b)c", returns 5 and leaves
        /// the stream at 'x'. If the buffer fills first, buffer.Length is returned and the rest is
        /// unread.
        /// </summary>
        internal int ReadString(byte[] buffer)
        {
            var i = 0;
            var length = buffer.Length;
            var depth = 1;
            var octal = 0;
            var current = 0;
            while (i < buffer.Length)
            {
                current = ((Stream)stream).ReadByte();

                switch (current)
                {
                    case -1:
                        // Setting i to buffer.Length ends the while loop, and length keeps the
                        // count.
                        length = i;
                        i = buffer.Length;
                        break;
                    case '\\':
                        {
                            current = ((Stream)stream).ReadByte();

                            switch (current)
                            {
                                case -1:
                                    {
                                        length = i;
                                        i = buffer.Length;
                                        break;
                                    }
                                // A backslash before a line end is a continuation: \LF, \CR and
                                // \CRLF all produce nothing.
                                case '\n':
                                    {
                                        break;
                                    }
                                case '\r':
                                    {
                                        current = ((Stream)stream).ReadByte();

                                        // Only an LF right after the CR is consumed with it; any
                                        // other byte is pushed back.
                                        if (current != '\n' && current != -1)
                                        {
                                            ((Stream)stream).Seek(-1, SeekOrigin.Current);
                                        }

                                        break;
                                    }
                                case '(':
                                    {
                                        buffer[i++] = (byte)'(';
                                        break;
                                    }
                                case ')':
                                    {
                                        buffer[i++] = (byte)')';
                                        break;
                                    }
                                case '\\':
                                    {
                                        buffer[i++] = (byte)'\\';
                                        break;
                                    }
                                case 'n':
                                    {
                                        buffer[i++] = (byte)'\n';
                                        break;
                                    }
                                case 'r':
                                    {
                                        buffer[i++] = (byte)'\r';
                                        break;
                                    }
                                case 't':
                                    {
                                        buffer[i++] = (byte)'\t';
                                        break;
                                    }
                                case 'b':
                                    {
                                        buffer[i++] = (byte)'\b';
                                        break;
                                    }
                                case 'f':
                                    {
                                        buffer[i++] = (byte)'\f';
                                        break;
                                    }
                                default:
                                    {
                                        // Up to three digits are combined in base 8: "\101" gives
                                        // 1·64 + 0·8 + 1 = 65. The byte cast keeps the low eight
                                        // bits. A non-digit that ends a shorter sequence is pushed
                                        // back.
                                        if (current >= '0' && current <= '9')
                                        {
                                            octal = current - '0';
                                            current = ((Stream)stream).ReadByte();

                                            if (current >= '0' && current <= '9')
                                            {
                                                octal = (octal * 8) + (current - '0');
                                                current = ((Stream)stream).ReadByte();

                                                if (current >= '0' && current <= '9')
                                                {
                                                    octal = (octal * 8) + (current - '0');
                                                }
                                                else if (current != -1)
                                                {
                                                    ((Stream)stream).Seek(-1, SeekOrigin.Current);
                                                }
                                            }
                                            else if (current != -1)
                                            {
                                                ((Stream)stream).Seek(-1, SeekOrigin.Current);
                                            }

                                            buffer[i++] = (byte)octal;
                                        }
                                        else
                                        {
                                            // Any other escaped byte is stored without its
                                            // backslash.
                                            buffer[i++] = (byte)current;
                                        }

                                        break;
                                    }
                            }
                            break;
                        }
                    case '(':
                        depth++;
                        buffer[i++] = (byte)current;
                        break;
                    case ')':
                        depth--;

                        if (depth == 0)
                        {
                            length = i;
                            i = buffer.Length;
                        }
                        else
                        {
                            buffer[i++] = (byte)current;
                        }
                        break;
                    default:
                        // Unescaped bytes, including raw line ends, are stored unchanged.
                        buffer[i++] = (byte)current;
                        break;
                }
            }
            return length;
        }

        /// <summary>
        /// Reads a hex string body after '&lt;'. Digits are paired, high then low, into one byte,
        /// and any non-hex byte such as whitespace is skipped. Ends at '&gt;' (consumed), at the
        /// end of the stream or when the buffer is full. Example: "48 65&gt;" stores 0x48 and 0x65
        /// and returns 2.
        /// </summary>
        internal int ReadHexString(byte[] buffer)
        {
            int i = 0;
            var length = buffer.Length;
            var isSecondDigit = false;
            var highDigit = 0;
            while (i < buffer.Length)
            {
                int current = ((Stream)stream).ReadByte();

                if (current == -1 || current == '>')
                {
                    length = i;
                    i = buffer.Length;
                }
                else if (IsHexDigit(current))
                {
                    if (isSecondDigit)
                    {
                        buffer[i] = (byte)(highDigit * 16 + HexDigitValue(current));
                        i++;
                    }
                    else
                    {
                        highDigit = HexDigitValue(current);
                    }

                    // Toggling once per digit means bytes between digits do not break a pair: "4
                    // 8" decodes the same as "48".
                    isSecondDigit = !isSecondDigit;
                }
            }
            return length;
        }

        /// <summary>
        /// Puts the kind of the next token in token and returns the bytes written to buffer;
        /// punctuation tokens return 0 bytes. The loop repeats only after whitespace or a comment.
        /// </summary>
        internal int ReadToken(byte[] buffer, out EditorToken token)
        {
            int length = 0;
            int current = 0;
            var readMore = true;

            while (readMore)
            {
                current = ((Stream)stream).ReadByte();

                switch (current)
                {
                    // length is still 0 here, because only branches that return assign it.
                    case -1:
                        token = EditorToken.messagePosition;
                        return length;
                    case 0:
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                        // The first whitespace byte is already consumed; SkipWhitespace takes the
                        // rest.
                        SkipWhitespace();
                        break;
                    case '%':
                        SkipComment();
                        break;
                    case '/':
                        length = ReadName(buffer);
                        token = EditorToken.windowSet;
                        return length;
                    case '(':
                        length = ReadString(buffer);
                        token = EditorToken.optionsEnabled;
                        return length;
                    case ')':
                        // A ')' outside a string (ReadString consumes the one that closes its
                        // string) and a lone '>' both leave the loop and return -1 with
                        // versionSet.
                        token = EditorToken.versionSet;
                        readMore = false;
                        break;
                    case '<':
                        // Looks ahead one byte: "<<" gives optionsLength with both bytes consumed;
                        // otherwise the byte is pushed back and a hex string is read, which shares
                        // optionsEnabled with literal strings.
                        current = ((Stream)stream).ReadByte();

                        if (current == '<')
                        {
                            token = EditorToken.optionsLength;
                        }
                        else
                        {
                            ((Stream)stream).Seek(-1, SeekOrigin.Current);
                            length = ReadHexString(buffer);
                            token = EditorToken.optionsEnabled;
                        }
                        return length;
                    case '>':
                        {
                            current = ((Stream)stream).ReadByte();

                            if (current == '>')
                            {
                                token = EditorToken.rootWrapper;
                                return length;
                            }

                            token = EditorToken.versionSet;
                            readMore = false;
                            break;
                        }
                    case '[':
                        {
                            token = EditorToken.queryInstance;
                            return length;
                        }
                    case ']':
                        {
                            token = EditorToken.lockList;
                            return length;
                        }
                    case '{':
                        {
                            token = EditorToken.propStoreLength;
                            return length;
                        }
                    case '}':
                        {
                            token = EditorToken.nextVersion;
                            return length;
                        }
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
                        ((Stream)stream).Seek(-1, SeekOrigin.Current);
                        // The byte was pushed back so ReadNumber sees the sign, point or first
                        // digit itself.
                        length = ReadNumber(buffer, out token);
                        return length;
                    default:
                        {
                            ((Stream)stream).Seek(-1, SeekOrigin.Current);
                            // Every other byte starts a bare word; it is read as a name and then
                            // classified, and unknown words give firstName.
                            length = ReadName(buffer);
                            token = GetKeywordToken(buffer, length);
                            return length;
                        }
                }
            }
            token = EditorToken.versionSet;
            return -1;
        }
    }
}
