/*
 * Splits a seekable PdfStream into PDF-syntax tokens. CloneVector is the entry point: it skips
 * whitespace and % comments, then uses the first significant byte to choose a reader for names,
 * literal strings, hex strings, numbers or bare keywords. It usually returns the token's byte
 * length, and it gives the token's PathInvoker kind through an out parameter. All readers share
 * one stream position, and each consumes its token. Where a reader must look one byte past the
 * token's end, it seeks back one byte so the next call starts on that byte. Decoded bytes go into
 * a buffer the caller supplies, and the buffer's length caps how much of a token is kept.
 */
using MivaFen.Core;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BitmapOptions
    {
        /// <summary>
        /// Shared read cursor for every reader below. The code un-reads a byte with Seek(-1,
        /// SeekOrigin.Current), so the stream must support seeking backwards.
        /// </summary>
        private PdfStream stream;
        internal BitmapOptions(PdfStream stream)
        {
            this.stream = stream;
        }
        /// <summary>
        /// Tests for an ASCII hex digit in either case. DisposeResource uses it to decide which
        /// bytes carry nibbles; it ignores every other byte.
        /// </summary>
        internal static bool ExtractTreeNode(int value)
        {
            if (((value >= '0') && (value <= '9')) || ((value >= 'A') && (value <= 'F')) || ((value >= 'a') && (value <= 'f')))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Converts one hex digit to its value: 'c' gives 12 and '7' gives 7. Any non-hex byte
        /// yields 0, so callers check ExtractTreeNode first.
        /// </summary>
        internal static int RemoveXmlFile(int value)
        {
            if ((value >= '0') && (value <= '9'))
            {
                return (value - '0');
            }
            if ((value >= 'A') && (value <= 'F'))
            {
                return ((value - 'A') + 10);
            }
            if ((value >= 'a') && (value <= 'f'))
            {
                return ((value - 'a') + 10);
            }
            return 0;
        }
        /// <summary>
        /// Maps the first length bytes of a bare word read by CleanNode to a keyword kind. Each
        /// case first matches on the leading byte, then requires both the exact length and every
        /// byte. So "trueX" (length 5), or a prefix such as "end", falls through to
        /// previousOptions, which is also the result for length 0. Bytes past length in the buffer
        /// are ignored, so a reused buffer need not be cleared.
        /// </summary>
        internal static PathInvoker TestCommand(byte[] keyword, int length)
        {
            if (length > 0)
            {
                int first = keyword[0];
                switch (first)
                {
                    case 'R':
                        {
                            if ((length == 1) && (keyword[0] == 'R'))
                            {
                                return PathInvoker.urlID;
                            }
                            break;
                        }
                    case 't':
                        {
                            if ((length == 4) && ((keyword[0] == 't') && (keyword[1] == 'r') && (keyword[2] == 'u') && (keyword[3] == 'e')))
                            {
                                return PathInvoker.parentKeywords;
                            }
                            if ((length == 7) && ((keyword[0] == 't') && (keyword[1] == 'r') && (keyword[2] == 'a') && (keyword[3] == 'i') && (keyword[4] == 'l') && (keyword[5] == 'e') && (keyword[6] == 'r')))
                            {
                                return PathInvoker.childColor;
                            }
                            break;
                        }
                    case 'f':
                        {
                            if ((length == 5) && ((keyword[0] == 'f') && (keyword[1] == 'a') && (keyword[2] == 'l') && (keyword[3] == 's') && (keyword[4] == 'e')))
                            {
                                return PathInvoker.activeUrl;
                            }
                            break;
                        }
                    case 'n':
                        {
                            if ((length == 4) && ((keyword[0] == 'n') && (keyword[1] == 'u') && (keyword[2] == 'l') && (keyword[3] == 'l')))
                            {
                                return PathInvoker.nextLog;
                            }
                            break;
                        }
                    case 'o':
                        {
                            if ((length == 3) && ((keyword[0] == 'o') && (keyword[1] == 'b') && (keyword[2] == 'j')))
                            {
                                return PathInvoker.firstAddress;
                            }
                            break;
                        }
                    case 'e':
                        {
                            if ((length == 6) && ((keyword[0] == 'e') && (keyword[1] == 'n') && (keyword[2] == 'd') && (keyword[3] == 'o') && (keyword[4] == 'b') && (keyword[5] == 'j')))
                            {
                                return PathInvoker.previousUri;
                            }
                            if ((length == 9) && ((keyword[0] == 'e') && (keyword[1] == 'n') && (keyword[2] == 'd') && (keyword[3] == 's') && (keyword[4] == 't') && (keyword[5] == 'r') && (keyword[6] == 'e') && (keyword[7] == 'a') && (keyword[8] == 'm')))
                            {
                                return PathInvoker.keywordsAvailable;
                            }
                            break;
                        }
                    case 's':
                        {
                            if ((length == 6) && ((keyword[0] == 's') && (keyword[1] == 't') && (keyword[2] == 'r') && (keyword[3] == 'e') && (keyword[4] == 'a') && (keyword[5] == 'm')))
                            {
                                return PathInvoker.currentVersion;
                            }
                            if ((length == 9) && ((keyword[0] == 's') && (keyword[1] == 't') && (keyword[2] == 'a') && (keyword[3] == 'r') && (keyword[4] == 't') && (keyword[5] == 'x') && (keyword[6] == 'r') && (keyword[7] == 'e') && (keyword[8] == 'f')))
                            {
                                return PathInvoker.containerList;
                            }
                            break;
                        }
                    case 'x':
                        {
                            if ((length == 4) && ((keyword[0] == 'x') && (keyword[1] == 'r') && (keyword[2] == 'e') && (keyword[3] == 'f')))
                            {
                                return PathInvoker.currentQuery;
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            return PathInvoker.previousOptions;
        }
        /// <summary>
        /// Skips a run of whitespace bytes as classified by FunctionSet.TestCommand. The loop has
        /// to read the first non-whitespace byte, so it seeks back one to leave that byte unread.
        /// At end of stream nothing extra was consumed, so no seek is done.
        /// </summary>
        internal void QuoteDomain()
        {
            int current;
            bool isWhitespace;
            do
            {
                current = stream.ReadByte();
                isWhitespace = FunctionSet.TestCommand(current);
            }
            while (isWhitespace == true);
            if (current != -1)
            {
                stream.Seek(-1, SeekOrigin.Current);
            }
        }
        /// <summary>
        /// Discards a comment up to and including the first CR or LF, or up to end of stream. For a
        /// CRLF pair only the CR is consumed; the LF is left and is later skipped as whitespace.
        /// </summary>
        internal void SearchImage()
        {
            int current;
            do
            {
                current = stream.ReadByte();
                if (current == '\n')
                {
                    break;
                }
            }
            while ((current != '\r') && (current != -1));
        }
        /// <summary>
        /// Reads a numeric token into buffer and returns its byte count. A leading '.' goes
        /// straight to the fractional loop, while a leading sign or digit goes to the integer loop.
        /// The integer loop appends digits and signs until it meets a '.', which is kept and
        /// switches to the fractional loop, or any other byte, which is pushed back. Example: "12.5
        /// " yields "12.5" with length 4 and categoryHeader, leaving the space unread. "-7]" yields
        /// "-7" with variableID, leaving ']' for the next call.
        /// </summary>
        internal int ToggleDockingPane(byte[] buffer, out PathInvoker token)
        {
            int count = 0;
            // variableID is the default kind and is returned unchanged for input that has no '.'.
            token = PathInvoker.variableID;
            bool isReal = false;
            bool isInteger = false;
            int current = stream.ReadByte();
            if (current != -1)
            {
                switch (current)
                {
                    case '.':
                        {
                            // A leading '.' means a fractional number with no integer digits, such
                            // as ".5".
                            buffer[count++] = (byte)current;
                            token = PathInvoker.categoryHeader;
                            isReal = true;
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
                            buffer[count++] = (byte)current;
                            isInteger = true;
                            break;
                        }
                    // Not the start of a number: the byte is un-read and the method returns 0 with
                    // token still variableID.
                    default:
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            break;
                        }
                }
            }
            // The check count < buffer.Length bounds every append in both loops. A number longer
            // than the buffer is cut off at that point, and its remaining bytes stay in the
            // stream.
            if (isInteger)
            {
                bool finished = false;
                while (count < buffer.Length)
                {
                    current = stream.ReadByte();
                    if (current != -1)
                    {
                        switch (current)
                        {
                            // The '.' ends integer scanning, and the fractional loop below carries
                            // on from the same count.
                            case '.':
                                {
                                    buffer[count++] = (byte)current;
                                    token = PathInvoker.categoryHeader;
                                    isReal = true;
                                    finished = true;
                                    break;
                                }
                            case '+':
                            case '-':
                                {
                                    buffer[count++] = (byte)current;
                                    break;
                                }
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
                                    buffer[count++] = (byte)current;
                                    break;
                                }
                            default:
                                {
                                    // The first byte that is not part of a number is un-read so it
                                    // starts the next token.
                                    stream.Seek(-1, SeekOrigin.Current);
                                    finished = true;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        finished = true;
                    }
                    if (finished)
                    {
                        break;
                    }
                }
            }
            // Fractional part: digits are appended, and a '-' is consumed without being stored.
            // The first other byte is pushed back as the end of the token.
            if (isReal)
            {
                bool finished = false;
                while (count < buffer.Length)
                {
                    current = stream.ReadByte();
                    if (current != -1)
                    {
                        switch (current)
                        {
                            case '-':
                                {
                                    break;
                                }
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
                                    buffer[count++] = (byte)current;
                                    break;
                                }
                            default:
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                    finished = true;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        finished = true;
                    }
                    if (finished)
                    {
                        break;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Bounded append used by the '#' escape paths in CleanNode, which can add up to three
        /// bytes in one loop pass. When the buffer is full the byte is dropped and count is
        /// returned unchanged.
        /// </summary>
        private static int AppendByte(byte[] buffer, int count, byte value)
        {
            if (count < buffer.Length)
            {
                buffer[count++] = value;
            }
            return count;
        }
        /// <summary>
        /// Reads a run of regular bytes, either a name after '/' or a bare keyword, into buffer and
        /// returns its length. It stops at end of stream, or before any whitespace or delimiter
        /// byte, which it pushes back. A '#' followed by two hex digits is decoded into one byte.
        /// Plain bytes are written directly, because the loop condition already guarantees room for
        /// one.
        /// </summary>
        internal int CleanNode(byte[] buffer)
        {
            int count = 0;
            bool finished = false;
            while (count < buffer.Length)
            {
                int current = stream.ReadByte();
                switch (current)
                {
                    // End of stream ends the token with whatever has been collected.
                    case -1:
                        {
                            finished = true;
                            break;
                        }
                    // Whitespace ends the token. The byte is un-read and left for QuoteDomain to
                    // skip on the next call.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            finished = true;
                            break;
                        }
                    // A '#' followed by a non-hex byte is not decoded. The '#' and the bytes read
                    // after it are appended literally, and because high or low then stays -1, no
                    // decoded byte is added.
                    case '#':
                        {
                            bool isHex = true;
                            int high = -1;
                            int low = -1;
                            int first = stream.ReadByte();
                            switch (first)
                            {
                                case -1:
                                    {
                                        count = BitmapOptions.AppendByte(buffer, count, (byte)'#');
                                        count = BitmapOptions.AppendByte(buffer, count, (byte)first);
                                        finished = true;
                                        break;
                                    }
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
                                        // Subtraction binds tighter than <<, so high is the
                                        // digit's value times 16. For "#41", high = ('4' - 48) <<
                                        // 4 = 64 and low = 1, so byte 65 is stored.
                                        high = first - 48 << 4;
                                        break;
                                    }
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    {
                                        high = first - 97 + 10 << 4;
                                        break;
                                    }
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    {
                                        high = first - 65 + 10 << 4;
                                        break;
                                    }
                                default:
                                    {
                                        count = BitmapOptions.AppendByte(buffer, count, (byte)'#');
                                        count = BitmapOptions.AppendByte(buffer, count, (byte)first);
                                        isHex = false;
                                        break;
                                    }
                            }
                            // When the stream ends right after '#', this break leaves the switch,
                            // and the finished check after the switch then ends the loop.
                            if (finished)
                            {
                                break;
                            }
                            if (isHex)
                            {
                                int second = stream.ReadByte();
                                switch (second)
                                {
                                    case -1:
                                        {
                                            count = BitmapOptions.AppendByte(buffer, count, (byte)'#');
                                            count = BitmapOptions.AppendByte(buffer, count, (byte)first);
                                            finished = true;
                                            break;
                                        }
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
                                            low = second - 48;
                                            break;
                                        }
                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        {
                                            low = second - 97 + 10;
                                            break;
                                        }
                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        {
                                            low = second - 65 + 10;
                                            break;
                                        }
                                    default:
                                        {
                                            count = BitmapOptions.AppendByte(buffer, count, (byte)'#');
                                            count = BitmapOptions.AppendByte(buffer, count, (byte)first);
                                            count = BitmapOptions.AppendByte(buffer, count, (byte)second);
                                            break;
                                        }
                                }
                            }
                            // A byte is decoded only when both nibbles were hex and the stream did
                            // not end. high already holds the upper nibble shifted left by 4, so
                            // adding low forms the byte.
                            if (!finished && ((high != -1) && (low != -1)))
                            {
                                count = BitmapOptions.AppendByte(buffer, count, (byte)(high + low));
                            }
                            break;
                        }
                    // Delimiters end the token and are un-read, so CloneVector sees them as the
                    // start of the next token.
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
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            finished = true;
                            break;
                        }
                    default:
                        {
                            buffer[count++] = (byte)current;
                            break;
                        }
                }
                if (finished)
                {
                    break;
                }
            }
            return count;
        }
        /// <summary>
        /// Reads a literal string whose opening '(' the caller already consumed, and returns its
        /// decoded length. depth starts at 1 and counts unescaped parentheses. Balanced inner pairs
        /// are kept as text, and only the ')' that brings depth back to 0 ends the string; that ')'
        /// is not stored. Each loop pass stores at most one byte, so the loop condition bounds
        /// every write. The cases leave the loop by setting position to buffer.Length after
        /// recording length.
        /// </summary>
        internal int ProcessTemplate(byte[] buffer)
        {
            int position = 0;
            int length = 0;
            int depth = 1;
            int octal = 0;
            int current = 0;
            while (position < buffer.Length)
            {
                current = stream.ReadByte();
                switch (current)
                {
                    // If the stream ends before the closing ')', the method still returns what was
                    // read.
                    case -1:
                        {
                            length = position;
                            position = buffer.Length;
                            break;
                        }
                    // Nested parentheses are kept: input a(b)c) yields a(b)c with length 5.
                    case '(':
                        {
                            depth++;
                            buffer[position++] = (byte)current;
                            break;
                        }
                    case ')':
                        {
                            depth--;
                            if (depth == 0)
                            {
                                length = position;
                                position = buffer.Length;
                            }
                            else
                            {
                                buffer[position++] = (byte)current;
                            }
                            break;
                        }
                    case '\\':
                        {
                            // The byte after the backslash selects the escape. If the stream ends
                            // here, the string ends without the backslash being stored.
                            current = stream.ReadByte();
                            switch (current)
                            {
                                case -1:
                                    {
                                        length = position;
                                        position = buffer.Length;
                                        break;
                                    }
                                // A backslash before a line end is a line continuation, so nothing
                                // is stored. After a CR, a following LF is consumed as part of the
                                // same break, and any other byte is pushed back.
                                case '\n':
                                    {
                                        break;
                                    }
                                case '\r':
                                    {
                                        current = stream.ReadByte();
                                        if ((current != '\n') && (current != -1))
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                        break;
                                    }
                                case '(':
                                    {
                                        buffer[position++] = (byte)'(';
                                        break;
                                    }
                                case ')':
                                    {
                                        buffer[position++] = (byte)')';
                                        break;
                                    }
                                case '\\':
                                    {
                                        buffer[position++] = (byte)'\\';
                                        break;
                                    }
                                case 'n':
                                    {
                                        buffer[position++] = (byte)'\n';
                                        break;
                                    }
                                case 'r':
                                    {
                                        buffer[position++] = (byte)'\r';
                                        break;
                                    }
                                case 't':
                                    {
                                        buffer[position++] = (byte)'\t';
                                        break;
                                    }
                                case 'b':
                                    {
                                        buffer[position++] = (byte)'\b';
                                        break;
                                    }
                                case 'f':
                                    {
                                        buffer[position++] = (byte)'\f';
                                        break;
                                    }
                                // Octal escape of up to three digits, multiplying by 8 at each
                                // step. "\101" gives 1, then 1*8+0 = 8, then 8*8+1 = 65, which is
                                // stored as 'A'. Reading stops at the first non-digit, which is
                                // pushed back, so "\7x" stores 7 and leaves 'x'. The (byte) cast
                                // keeps only the low 8 bits of larger results.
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
                                        octal = current - 48;
                                        current = stream.ReadByte();
                                        if ((current >= '0') && (current <= '9'))
                                        {
                                            octal = (octal * 8) + (current - 48);
                                            current = stream.ReadByte();
                                            if ((current >= '0') && (current <= '9'))
                                            {
                                                octal = (octal * 8) + (current - 48);
                                            }
                                            else if (current != -1)
                                            {
                                                stream.Seek(-1, SeekOrigin.Current);
                                            }
                                        }
                                        else if (current != -1)
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                        buffer[position++] = (byte)octal;
                                        break;
                                    }
                                // Any other escaped byte is stored as itself, and the backslash is
                                // dropped.
                                default:
                                    {
                                        buffer[position++] = (byte)current;
                                        break;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            buffer[position++] = (byte)current;
                            break;
                        }
                }
            }
            return length;
        }
        /// <summary>
        /// Reads a hex string whose '&lt;' the caller consumed, packing pairs of hex digits into
        /// bytes until '&gt;' or end of stream. Whitespace and '&lt;' are skipped, and any other
        /// non-hex byte is ignored without breaking a pair. haveHigh flips on each digit: the first
        /// digit of a pair is held in high and the second completes the byte. Example: "4 8 69&gt;"
        /// stores 0x48 and 0x69 and returns 2.
        /// </summary>
        internal int DisposeResource(byte[] buffer)
        {
            int position = 0;
            int length = 0;
            bool haveHigh = false;
            int high = 0;
            while (position < buffer.Length)
            {
                int current = stream.ReadByte();
                switch (current)
                {
                    case -1:
                        {
                            length = position;
                            position = buffer.Length;
                            break;
                        }
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        {
                            break;
                        }
                    case '<':
                        {
                            break;
                        }
                    case '>':
                        {
                            length = position;
                            position = buffer.Length;
                            break;
                        }
                    default:
                        {
                            if (BitmapOptions.ExtractTreeNode(current))
                            {
                                if (haveHigh)
                                {
                                    // The byte is high * 16 plus this digit's value; 'A' then '3'
                                    // gives 10*16+3 = 163.
                                    buffer[position] = (byte)((high * 16) + BitmapOptions.RemoveXmlFile(current));
                                    position++;
                                }
                                else
                                {
                                    high = BitmapOptions.RemoveXmlFile(current);
                                }
                                haveHigh = !haveHigh;
                            }
                            break;
                        }
                }
            }
            return length;
        }
        /// <summary>
        /// Reads the next token, returning its byte length in buffer and its kind in token.
        /// Whitespace and % comments are skipped inside the loop, and every other first byte
        /// chooses the reader. Structural tokens such as '[', '{', '&lt;&lt;' and '&gt;&gt;' return
        /// length, which is still 0 because nothing was read into buffer. For numbers and bare
        /// words the first byte is pushed back, so ToggleDockingPane and CleanNode read it
        /// themselves.
        /// </summary>
        internal int CloneVector(byte[] buffer, out PathInvoker token)
        {
            int length = 0;
            int current = 0;
            bool reading = true;
            while (reading == true)
            {
                current = stream.ReadByte();
                switch (current)
                {
                    case -1:
                        {
                            token = PathInvoker.windowLength;
                            return length;
                        }
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        {
                            // The first whitespace byte is already consumed. QuoteDomain skips the
                            // rest and un-reads the next significant byte, and the loop continues.
                            QuoteDomain();
                            break;
                        }
                    case '%':
                        {
                            // A comment runs to the end of its line, after which the loop keeps
                            // looking for a token.
                            SearchImage();
                            break;
                        }
                    case '/':
                        {
                            // The '/' itself is not stored. CleanNode collects the name bytes
                            // after it and decodes '#' escapes.
                            length = CleanNode(buffer);
                            token = PathInvoker.activePropStore;
                            return length;
                        }
                    case '(':
                        {
                            // ProcessTemplate starts just after the '(' and consumes the matching
                            // ')'.
                            length = ProcessTemplate(buffer);
                            token = PathInvoker.captionSet;
                            return length;
                        }
                    case ')':
                        {
                            token = PathInvoker.userDataEnabled;
                            reading = false;
                            break;
                        }
                    // One lookahead byte tells '<<' apart from a hex string. Otherwise the stream
                    // seeks back one byte so DisposeResource starts on the first hex digit. Hex
                    // strings get captionSet, the same kind as literal strings.
                    case '<':
                        {
                            current = stream.ReadByte();
                            if (current == '<')
                            {
                                token = PathInvoker.nextHandler;
                            }
                            else
                            {
                                stream.Seek(-1, SeekOrigin.Current);
                                length = DisposeResource(buffer);
                                token = PathInvoker.captionSet;
                            }
                            return length;
                        }
                    // '>>' yields categoryHandle, while a single '>' leaves the loop like ')'
                    // does.
                    case '>':
                        {
                            current = stream.ReadByte();
                            if (current == '>')
                            {
                                token = PathInvoker.categoryHandle;
                                return length;
                            }
                            token = PathInvoker.userDataEnabled;
                            reading = false;
                            break;
                        }
                    case '[':
                        {
                            token = PathInvoker.activeVariable;
                            return length;
                        }
                    case ']':
                        {
                            token = PathInvoker.logInstance;
                            return length;
                        }
                    case '{':
                        {
                            token = PathInvoker.activeSession;
                            return length;
                        }
                    case '}':
                        {
                            token = PathInvoker.activeQuery;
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
                        {
                            // The sign, dot or digit is un-read so ToggleDockingPane can classify
                            // the number from its first byte.
                            stream.Seek(-1, SeekOrigin.Current);
                            length = ToggleDockingPane(buffer, out token);
                            return length;
                        }
                    default:
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            length = CleanNode(buffer);
                            // Bare words use the same reader as names, so '#' escapes are decoded
                            // in keywords too. The bytes are then matched against the fixed
                            // keyword list, and unrecognized words get previousOptions.
                            token = TestCommand(buffer, length);
                            return length;
                        }
                }
            }
            // This is reached only from ')' or a single '>', the two cases that clear reading; -1
            // marks that no token was produced.
            token = PathInvoker.userDataEnabled;
            return -1;
        }
    }
}
