/*
 * Tokenizes PDF syntax from a PdfStream one token at a time. ReadToken reads a byte, skips
 * whitespace and comments, and dispatches to ReadName, ReadLiteralString, ReadHexString or
 * ReadNumber, or reports a delimiter, keyword or end of data. Each reader writes token bytes into
 * a caller-supplied buffer and returns how many it wrote, with the token kind as a
 * NetworkSerializer value. The stream position is the only shared state: a byte that ends one
 * token but belongs to the next is pushed back with Seek(-1, SeekOrigin.Current), so the next call
 * starts exactly at it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Objects;

using System;
using System.IO;

namespace MivaFen.Render.Uwp
{
    internal class PartitionLoader
    {
        /// <summary>
        /// The read position of this stream carries over between calls. Every push-back requires it
        /// to seek back one byte.
        /// </summary>
        private PdfStream stream;

        internal PartitionLoader(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Accepts ASCII 0-9, A-F and a-f.
        /// </summary>
        internal static bool IsHexDigit(int value)
        {
            if ((value >= 0x30 && value <= 0x39) || (value >= 0x41 && value <= 0x46) || (value >= 0x61 && value <= 0x66))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps an ASCII hex digit to 0-15, so 'c' gives 12. Any other value gives 0, the same as
        /// '0'; ReadHexString only calls it from its hex-digit cases.
        /// </summary>
        internal static int HexValue(int value)
        {
            if (value >= 0x30 && value <= 0x39)
            {
                return value - 0x30;
            }

            if (value >= 0x41 && value <= 0x46)
            {
                return value - 0x41 + 0x0A;
            }

            if (value >= 0x61 && value <= 0x66)
            {
                return value - 0x61 + 0x0A;
            }

            return 0x00;
        }

        /// <summary>
        /// Compares the first length bytes of buffer with a fixed keyword list and requires an
        /// exact length match, so "true" matches but "trueX" does not. Any other word, or length 0,
        /// gives messageCount.
        /// </summary>
        internal static NetworkSerializer GetKeywordType(byte[] buffer, int length)
        {
            if (length > 0x00)
            {
                // The first byte narrows the candidates, and each case then checks the length and
                // every byte.
                switch (buffer[0x00])
                {
                    case (byte)'R':
                        if (length == 0x01 && buffer[0x00] == (byte)'R') // R
                        {
                            return NetworkSerializer.manager;
                        }
                        break;

                    case (byte)'t':
                        if (length == 0x04 && buffer[0x00] == (byte)'t' && buffer[0x01] == (byte)'r' && buffer[0x02] == (byte)'u' && buffer[0x03] == (byte)'e') // true
                        {
                            return NetworkSerializer.idToken;
                        }
                        if (length == 0x07 && buffer[0x00] == (byte)'t' && buffer[0x01] == (byte)'r' && buffer[0x02] == (byte)'a' && buffer[0x03] == (byte)'i' && buffer[0x04] == (byte)'l' && buffer[0x05] == (byte)'e' && buffer[0x06] == (byte)'r') // trailer
                        {
                            return NetworkSerializer.lastReason;
                        }
                        break;

                    case (byte)'f':
                        if (length == 0x05 && buffer[0x00] == (byte)'f' && buffer[0x01] == (byte)'a' && buffer[0x02] == (byte)'l' && buffer[0x03] == (byte)'s' && buffer[0x04] == (byte)'e') // false
                        {
                            return NetworkSerializer.userDataToken;
                        }
                        break;

                    case (byte)'n':
                        if (length == 0x04 && buffer[0x00] == (byte)'n' && buffer[0x01] == (byte)'u' && buffer[0x02] == (byte)'l' && buffer[0x03] == (byte)'l') // null
                        {
                            return NetworkSerializer.managerHandle;
                        }
                        break;

                    case (byte)'o':
                        if (length == 0x03 && buffer[0x00] == (byte)'o' && buffer[0x01] == (byte)'b' && buffer[0x02] == (byte)'j') // obj
                        {
                            return NetworkSerializer.captionMap;
                        }
                        break;

                    case (byte)'e':
                        if (length == 0x06 && buffer[0x00] == (byte)'e' && buffer[0x01] == (byte)'n' && buffer[0x02] == (byte)'d' && buffer[0x03] == (byte)'o' && buffer[0x04] == (byte)'b' && buffer[0x05] == (byte)'j') // endobj
                        {
                            return NetworkSerializer.idAvailable;
                        }
                        if (length == 0x09 && buffer[0x00] == (byte)'e' && buffer[0x01] == (byte)'n' && buffer[0x02] == (byte)'d' && buffer[0x03] == (byte)'s' && buffer[0x04] == (byte)'t' && buffer[0x05] == (byte)'r' && buffer[0x06] == (byte)'e' && buffer[0x07] == (byte)'a' && buffer[0x08] == (byte)'m') // endstream
                        {
                            return NetworkSerializer.lockToken;
                        }
                        break;

                    case (byte)'s':
                        if (length == 0x06 && buffer[0x00] == (byte)'s' && buffer[0x01] == (byte)'t' && buffer[0x02] == (byte)'r' && buffer[0x03] == (byte)'e' && buffer[0x04] == (byte)'a' && buffer[0x05] == (byte)'m') // stream
                        {
                            return NetworkSerializer.generatorHeader;
                        }
                        if (length == 0x09 && buffer[0x00] == (byte)'s' && buffer[0x01] == (byte)'t' && buffer[0x02] == (byte)'a' && buffer[0x03] == (byte)'r' && buffer[0x04] == (byte)'t' && buffer[0x05] == (byte)'x' && buffer[0x06] == (byte)'r' && buffer[0x07] == (byte)'e' && buffer[0x08] == (byte)'f') // startxref
                        {
                            return NetworkSerializer.userDataLength;
                        }
                        break;

                    case (byte)'x':
                        if (length == 0x04 && buffer[0x00] == (byte)'x' && buffer[0x01] == (byte)'r' && buffer[0x02] == (byte)'e' && buffer[0x03] == 0x66) // xref
                        {
                            return NetworkSerializer.captionLength;
                        }
                        break;
                }
            }

            return NetworkSerializer.messageCount;
        }

        /// <summary>
        /// Consumes a run of whitespace, then steps back one byte so the next read returns the
        /// first non-whitespace byte. At end of data (-1) there is nothing to push back.
        /// </summary>
        internal void SkipWhiteSpace()
        {
            int current;

            do
            {
                current = stream.ReadByte();
            } while (MivaFen.Render.Uwp.PartitionEditor.IsWhiteSpace(current));

            if (current != -0x01)
            {
                long position = stream.Seek(-0x01, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes up to and including the first LF or CR, or to the end of data. For CR LF only
        /// the CR is consumed here, and ReadToken then skips the LF as whitespace.
        /// </summary>
        internal void SkipComment()
        {
            int current;

            do
            {
                current = this.stream.ReadByte();

                if (current == 0x0A)
                {
                    break;
                }
            } while (current != 0x0D && current != -0x01);
        }

        /// <summary>
        /// Reads an optional sign, digits and at most one '.', writing the characters into buffer
        /// and returning their count. type stays activeCategory for integers and for input that is
        /// not a number, where length is 0 and the byte is pushed back; it becomes nextLine once a
        /// '.' is seen. Example: "12.5 " gives "12.5", length 4, type nextLine, with the space
        /// pushed back; "-3]" gives "-3" with ']' pushed back.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out NetworkSerializer type)
        {
            int length = 0;

            type = NetworkSerializer.activeCategory;

            bool isReal = false;

            bool isInteger = false;

            int current = this.stream.ReadByte();

            // The first byte picks the phase: '.' starts the fractional phase directly, and a sign
            // or digit starts the integer phase.
            if (current != -0x01)
            {
                switch (current)
                {
                    case (byte)'.':
                        buffer[length++] = (byte)current;

                        type = NetworkSerializer.nextLine;

                        isReal = true;
                        break;

                    case (byte)'-':
                    case (byte)'+':
                    case (byte)'0':
                    case (byte)'1':
                    case (byte)'2':
                    case (byte)'3':
                    case (byte)'4':
                    case (byte)'5':
                    case (byte)'6':
                    case (byte)'7':
                    case (byte)'8':
                    case (byte)'9':
                        buffer[length++] = (byte)current;

                        isInteger = true;
                        break;

                    default:
                        long position = this.stream.Seek(-0x01, SeekOrigin.Current);
                        break;
                }
            }

            if (isInteger)
            {
                bool done = false;

                // Both phases stop when buffer is full, leaving any further digits in the stream.
                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    if (current != -0x01)
                    {
                        switch (current)
                        {
                            // A '.' ends the integer phase and hands over to the fractional phase
                            // below, which keeps appending to the same buffer.
                            case (byte)'.':
                                buffer[length++] = (byte)current;

                                type = NetworkSerializer.nextLine;

                                isReal = true;

                                done = true;
                                break;

                            case (byte)'-':
                            case (byte)'+':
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

                            // Any other byte ends the number and is pushed back for the next
                            // token.
                            default:
                                long integerPosition = this.stream.Seek(-0x01, SeekOrigin.Current);

                                done = true;
                                break;
                        }
                    }
                    else
                    {
                        done = true;
                    }

                    if (done)
                    {
                        break;
                    }
                }
            }

            if (isReal)
            {
                bool done = false;

                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    if (current != -0x01)
                    {
                        // Digits extend the fraction. A byte that is neither a digit nor '-' ends
                        // the number and is pushed back.
                        if (current != (byte)'-')
                        {
                            if (current >= '0' && current <= '9')
                            {
                                buffer[length++] = (byte)current;

                                continue;
                            }

                            long realPosition = this.stream.Seek(-0x01, SeekOrigin.Current);

                            done = true;
                        }
                    }
                    else
                    {
                        // End of data also ends the number, with nothing to push back.
                        done = true;
                    }

                    if (done)
                    {
                        break;
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Reads name bytes until whitespace, '%' or a delimiter (which is pushed back), until end
        /// of data, or until buffer is full. #XX sequences decode to one byte, so "A#20B" gives A,
        /// space, B. A leading '/' must already be consumed, as ReadToken does; bare keywords such
        /// as obj are read the same way.
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int length = 0;
            bool done = false;
            while (length < buffer.Length)
            {
                int current = this.stream.ReadByte();
                if (current == 0x00 || current == 0x09 || current == 0x0A || current == 0x0C || current == 0x0D || current == 0x20 || current == '%' || current == '(' || current == ')' || current == '/' || current == '<' || current == '>' || current == '[' || current == ']' || current == '{' || current == '}')
                {
                    long position = this.stream.Seek(-0x01, SeekOrigin.Current);

                    done = true;

                    break;
                }

                if (current == -0x01)
                {
                    done = true;
                    break;
                }

                // Ordinary bytes are stored directly, and the loop condition guarantees room for
                // them.
                if (current != '#')
                {
                    buffer[length++] = (byte)current;
                    continue;
                }

                // handling '#'
                bool validFirst = true;
                // A value of -1 marks a nibble not yet decoded; the combined byte is appended only
                // when both nibbles are set.
                int high = -0x01, low = -0x01;
                current = this.stream.ReadByte();
                if (current >= '0' && current <= '9')
                {
                    // The first hex digit gives the high nibble already multiplied by 16, so 'A'
                    // gives 160.
                    high = (byte)(((byte)current - 0x30) * 0x10);
                }
                else if (current >= 'A' && current <= 'F')
                {
                    high = (byte)(((byte)current - 0x41 + 0x0A) * 0x10);
                }
                else if (current >= 'a' && current <= 'f')
                {
                    high = (byte)(((byte)current - 0x61 + 0x0A) * 0x10);
                }
                else if (current == -0x01)
                {
                    // we are at the end and this wasn't a valid escape sequence
                    AppendByte(buffer, ref length, (byte)'#');
                    // we can write a # here as even if this weren't a valid escape sequence we already started
                    // escaping
                    AppendByte(buffer, ref length, (byte)current);
                    done = true;
                }
                else
                {
                    // not a valid escape sequence so we have to write the # and we also have to write the
                    // current character
                    AppendByte(buffer, ref length, (byte)'#');
                    AppendByte(buffer, ref length, (byte)current);
                    validFirst = false;
                }

                if (!done)
                {
                    // The second byte is read only after a valid first digit. After an invalid
                    // one, high stays -1 and nothing is decoded.
                    if (validFirst)
                    {
                        int second = this.stream.ReadByte();

                        if (second >= '0' && second <= '9')
                        {
                            low = (byte)((byte)second - 0x30);
                        }
                        else if (second >= 'A' && second <= 'F')
                        {
                            low = (byte)((byte)second - 0x41 + 0x0A);
                        }
                        else if (second >= 'a' && second <= 'f')
                        {
                            low = (byte)((byte)second - 0x61 + 0x0A);
                        }
                        else if (second == -0x01)
                        {
                            // we are at the end and this wasn't a valid escape sequence
                            AppendByte(buffer, ref length, (byte)'#');
                            // we can write a # here as even if this weren't a valid escape sequence we already
                            // started escaping
                            AppendByte(buffer, ref length, (byte)current);
                            done = true;
                        }
                        else
                        {
                            // not a valid escape sequence so we have to write the # and we also have to write the
                            // current character
                            AppendByte(buffer, ref length, (byte)'#');
                            AppendByte(buffer, ref length, (byte)current);
                            AppendByte(buffer, ref length, (byte)second);
                        }
                    }

                    // When both nibbles are set, high + low is appended, so "#4a" gives 64 + 10 =
                    // 74.
                    if (!done && high != -1 && low != -1)
                    {
                        AppendByte(buffer, ref length, (byte)(high + low));
                    }
                }

                if (done)
                {
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Appends only while buffer has room and drops the byte otherwise. This keeps the escape
        /// paths, which may write up to three bytes in one pass, within the buffer.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int length, byte value)
        {
            if (length < buffer.Length)
            {
                buffer[length++] = value;
            }
        }

        /// <summary>
        /// Reads a literal string whose opening '(' was already consumed, decoding escapes into
        /// buffer and returning the decoded length. Balanced inner parentheses are kept as data,
        /// and the ')' that brings depth to 0 ends the string without being stored. Each pass
        /// writes at most one byte, so the loop guard keeps every write inside buffer. Example:
        /// "a(b)c)" gives "a(b)c", length 5.
        /// </summary>
        internal int ReadLiteralString(byte[] buffer)
        {
            int position = 0;
            int length = buffer.Length;
            // depth counts open parentheses, starting at 1 for the one consumed before this call.
            int depth = 1;
            int octal = 0, current = 0;

            while (position < buffer.Length)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    // Setting position to buffer.Length is how each terminating case leaves the
                    // loop, while length keeps the real count. End of data keeps whatever was read
                    // so far.
                    case -0x01:
                        length = position;
                        position = buffer.Length;
                        break;

                    case '(':
                        depth++;
                        buffer[position++] = (byte)current;
                        break;

                    case ')':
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

                    // \n, \r, \t, \b, \f, \(, \) and \\ map to single bytes. An unknown escape
                    // keeps just the byte after the backslash, so "\q" gives "q".
                    case '\\':
                        current = this.stream.ReadByte();
                        switch (current)
                        {
                            case -0x01:
                                length = position;
                                position = buffer.Length;
                                break;

                            // A backslash before a line end is a continuation and writes nothing.
                            // After a CR, an LF is consumed too, and any other byte is pushed
                            // back.
                            case '\n':
                                break;

                            case '\r':
                                current = this.stream.ReadByte();
                                if (current != '\n' && current != -0x01)
                                {
                                    long lineEndPosition = this.stream.Seek(-0x01, SeekOrigin.Current);
                                }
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
                                buffer[position++] = (byte)'\u0008'; //Backspace
                                break;

                            case 'f':
                                buffer[position++] = (byte)'\u000C';  //formfeed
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
                                    // Up to three digits are read as an octal code and stored in
                                    // one byte, and a non-digit ending it early is pushed back.
                                    // Example: "\101" gives (1 * 8 + 0) * 8 + 1 = 65, and "\5x"
                                    // gives 5 with 'x' pushed back.
                                    octal = current - '0';
                                    current = this.stream.ReadByte();
                                    if (current >= '0' && current <= '9')
                                    {
                                        octal = (octal * 0x08) + (current - '0');
                                        current = this.stream.ReadByte();
                                        if (current >= '0' && current <= '9')
                                        {
                                            octal = (octal * 0x08) + (current - '0');
                                        }
                                        else if (current != -0x01)
                                        {
                                            long octalPosition = this.stream.Seek(-0x01, SeekOrigin.Current);
                                        }
                                    }
                                    else if (current != -0x01)
                                    {
                                        this.stream.Seek(-0x01, SeekOrigin.Current);
                                    }
                                    // The cast keeps the low 8 bits, so codes above 255 wrap.
                                    buffer[position++] = (byte)octal;
                                }
                                break;

                            default:
                                buffer[position++] = (byte)current;
                                break;
                        }
                        break;

                    default:
                        buffer[position++] = (byte)current;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (depth > 0 && (current = this.stream.ReadByte()) != -1)
            {
                // An escaped byte is consumed together with its backslash, so "\)" or "\(" does
                // not change depth. When the string ended normally, depth is already 0 and nothing
                // is read.
                if (current == '\\')
                    this.stream.ReadByte();
                else if (current == '(')
                    depth++;
                else if (current == ')')
                    depth--;
            }
            // If the buffer filled, length is buffer.Length and the excess bytes have been read
            // and discarded.
            return length;
        }

        /// <summary>
        /// Reads a hex string whose '&lt;' was already consumed, pairing hex digits into bytes
        /// until '&gt;' or end of data. Any other byte, whitespace included, is ignored. Example:
        /// "48 6 5&gt;" gives 0x48, 0x65. A final unpaired digit is not written.
        /// </summary>
        internal int ReadHexString(byte[] buffer)
        {
            int position = 0;
            int length = buffer.Length;
            bool hasHighNibble = false;
            int highNibble = 0;

            while (position < buffer.Length)
            {
                int current = this.stream.ReadByte();

                switch (current)
                {
                    case -0x01:
                        length = position;
                        position = buffer.Length;
                        break;

                    // These whitespace cases do the same as default: both just skip the byte.
                    case 0x0C:
                    case 0x0D:
                    case 0x09:
                    case 0x0A:
                    case 0x00:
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
                        // The first digit of a pair is held in highNibble and the second completes
                        // the byte, so '4' then '8' gives (4 << 4) + 8 = 72.
                        if (hasHighNibble)
                        {
                            buffer[position] = (byte)(((highNibble << 4) + PartitionLoader.HexValue(current)));
                            position++;
                        }
                        else
                        {
                            highNibble = PartitionLoader.HexValue(current);
                        }
                        hasHighNibble = !hasHighNibble;
                        break;

                    // The '>' is consumed here. Because position was below buffer.Length, the skip
                    // loop after the while does not run.
                    case '>':
                        length = position;
                        position = buffer.Length;
                        break;

                    default:
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (int current = 0; length == buffer.Length && current != -1 && current != '>'; )
                current = this.stream.ReadByte();
            // If the buffer filled, length equals buffer.Length and the rest up to '>' was
            // discarded; otherwise it counts the bytes written.
            return length;
        }

        /// <summary>
        /// Reads the next token, returning its byte count and kind. Whitespace and comments are
        /// skipped and the loop reads on, while names, strings, numbers and bare words are read
        /// into buffer. Delimiters such as '[' or '&lt;&lt;' return length 0 with their own kind.
        /// End of data gives childOutput and 0, and a stray ')' or a single '&gt;' gives pathID and
        /// -1.
        /// </summary>
        internal int ReadToken(byte[] buffer, out NetworkSerializer type)
        {
            int length = 0;

            int current = 0;

            bool reading = true;

            while (reading)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -0x01:
                        type = NetworkSerializer.childOutput;
                        return length;

                    // The first whitespace byte is already consumed here; SkipWhiteSpace takes the
                    // rest.
                    case 0x00:
                    case 0x09:
                    case 0x0A:
                    case 0x0C:
                    case 0x0D:
                    case 0x20:
                        SkipWhiteSpace();
                        break;

                    // Comments are skipped like whitespace and do not end the loop.
                    case '%':
                        SkipComment();
                        break;

                    case '/':
                        length = ReadName(buffer);
                        type = NetworkSerializer.reasonList;

                        return length;

                    // Literal and hex strings share the childMessage kind, so a caller sees only
                    // the decoded bytes, not which form was used.
                    case '(':
                        length = ReadLiteralString(buffer);
                        type = NetworkSerializer.childMessage;

                        return length;

                    case ')':
                        type = NetworkSerializer.pathID;

                        reading = false;
                        break;

                    // One byte of lookahead separates '<<' from a hex string. In the hex case the
                    // byte is pushed back so ReadHexString sees the first digit.
                    case '<':
                        current = this.stream.ReadByte();
                        if (current == '<')
                        {
                            type = NetworkSerializer.childCaption;
                        }
                        else
                        {
                            long hexPosition = this.stream.Seek(-0x01, SeekOrigin.Current);

                            length = ReadHexString(buffer);

                            type = NetworkSerializer.childMessage;
                        }

                        return length;

                    // '>>' gives lineCollection with length 0. A lone '>' instead falls through to
                    // the pathID result after the loop.
                    case '>':
                        current = this.stream.ReadByte();

                        if (current == '>')
                        {
                            type = NetworkSerializer.lineCollection;

                            return length;
                        }
                        else
                        {
                            type = NetworkSerializer.pathID;

                            reading = false;
                        }
                        break;

                    case '[':
                        type = NetworkSerializer.propStoreInstance;

                        return length;

                    case ']':
                        type = NetworkSerializer.nextLock;

                        return length;

                    case '{':
                        type = NetworkSerializer.windowMap;

                        return length;

                    case '}':
                        type = NetworkSerializer.rootCaption;

                        return length;

                    // Number starts are pushed back so ReadNumber sees the sign, digit or '.'
                    // itself.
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
                        long numberPosition = this.stream.Seek(-0x01, SeekOrigin.Current);

                        length = ReadNumber(buffer, out type);
                        return length;

                    // Any other byte starts a bare word: it is pushed back, read as a name, and
                    // matched against the keywords. That byte is never whitespace, '%', a
                    // delimiter or end of data, since those have their own cases, so at least one
                    // byte is read into a non-empty buffer.
                    default:
                        long namePosition = this.stream.Seek(-0x01, SeekOrigin.Current);

                        length = ReadName(buffer);

                        type = GetKeywordType(buffer, length);

                        return length;
                }
            }

            // Only the ')' and lone '>' cases set reading to false and reach this line. The -1
            // sets them apart from every other result, which is at least 0.
            type = NetworkSerializer.pathID;
            return -0x01;
        }
    }
}
