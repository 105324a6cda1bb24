/*
 * Splits the bytes of a PdfStream into PDF-style tokens, one per call to BatchBuildTextFile. That
 * method skips whitespace and comments, looks at the next byte and hands off to a reader for
 * names, literal strings, hex strings, numbers or bare keywords. Each reader copies the token's
 * bytes into the caller's buffer and returns how many it wrote, while BatchBuildTextFile reports
 * the token's kind through a BookmarkInvoker out value. The stream position is the only state the
 * methods share: a reader that has read one byte too far steps back with Seek, so that byte begins
 * the next token.
 */
using MivaFen.Core;
using System.IO;

namespace MivaFen.Render.Win
{
    internal class MethodSet
    {
        /// <summary>
        /// Read position shared by every method. Lookahead is undone with Seek(-1,
        /// SeekOrigin.Current), so the stream has to allow seeking back one byte.
        /// </summary>
        private PdfStream stream;

        internal MethodSet(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Consumes a run of bytes for which ActivityStack.DisconnectMethod returns true and leaves
        /// the stream on the first byte that fails the test, so the next read starts there.
        /// BatchBuildTextFile calls it after it has already read one whitespace byte, to drop the
        /// rest of the run.
        /// </summary>
        internal void QuoteNode()
        {
            int c;
            bool isWhiteSpace;

            do
            {
                c = this.stream.ReadByte();
                isWhiteSpace = ActivityStack.DisconnectMethod(c);
            } while (isWhiteSpace);

            // A -1 from ReadByte means nothing past the run was read, so there is no byte to step
            // back over.
            if (c != -1)
            {
                this.stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Drops the rest of a line by consuming bytes up to and including the first 10 or 13, or
        /// up to the end of the stream. After a 13, a following 10 stays unread; in
        /// BatchBuildTextFile it then lands in the whitespace case and is skipped there.
        /// </summary>
        internal void QuoteVector()
        {
            int c;

            do
            {
                c = this.stream.ReadByte();
                if (c == 10)
                {
                    break;
                }
            }
            while (c != 13 && c != -1);
        }

        /// <summary>
        /// True only for the bytes of the hexadecimal digits 0-9, A-F and a-f; -1 and every other
        /// value give false.
        /// </summary>
        internal static bool AllocateConnection(int c)
        {
            if ((c >= 48 && c <= 57) || (c >= 65 && c <= 70) || (c >= 97 && c <= 102))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the value of a hexadecimal digit byte by subtracting the start of its range: byte
        /// 65 gives 65 - 55 = 10, and byte 102 gives 102 - 87 = 15. Any other input returns 0,
        /// which cannot be told apart from the digit 0, so callers test with AllocateConnection
        /// first.
        /// </summary>
        internal static int NavigateDomain(int c)
        {
            if (c >= 48 && c <= 57)
            {
                return (c - 48);
            }

            if (c >= 65 && c <= 70)
            {
                return (c - (65 - 10));
            }

            if (c >= 97 && c <= 102)
            {
                return (c - (97 - 10));
            }

            return 0;
        }

        /// <summary>
        /// Classifies the first length bytes of keyword as one of a fixed set of keywords. It
        /// branches on the first byte, then requires an exact length and a match of every byte.
        /// Bytes past length are never read, so leftovers from a longer earlier token in a reused
        /// buffer do not matter. A length of 0, an unknown first byte or any near miss, such as a
        /// matching prefix of the wrong length, returns keywordsCount.
        /// </summary>
        internal static BookmarkInvoker DisconnectMethod(byte[] keyword, int length)
        {
            if (length > 0)
            {
                int first = keyword[0];
                if (first == 82)
                {
                    if (length == 1 && keyword[0] == 82)
                    {
                        return BookmarkInvoker.firstId;
                    }
                }
                else if (first == 116)
                {
                    if (length == 4 && keyword[0] == 116 && keyword[1] == 114 && keyword[2] == 117 && keyword[3] == 101)
                    {
                        return BookmarkInvoker.categoryToken;
                    }

                    if (length == 7 && keyword[0] == 116 && keyword[1] == 114 && keyword[2] == 97 && keyword[3] == 105 && keyword[4] == 108 && keyword[5] == 101 && keyword[6] == 114)
                    {
                        return BookmarkInvoker.versionEnabled;
                    }
                }
                else if (first == 102)
                {
                    if (length == 5 && keyword[0] == 102 && keyword[1] == 97 && keyword[2] == 108 && keyword[3] == 115 && keyword[4] == 101)
                    {
                        return BookmarkInvoker.activeFont;
                    }
                }
                else if (first == 110)
                {
                    if (length == 4 && keyword[0] == 110 && keyword[1] == 117 && keyword[2] == 108 && keyword[3] == 108)
                    {
                        return BookmarkInvoker.addressInitialized;
                    }
                }
                else if (first == 111)
                {
                    if (length == 3 && keyword[0] == 111 && keyword[1] == 98 && keyword[2] == 106)
                    {
                        return BookmarkInvoker.nodeMap;
                    }
                }
                else if (first == 101)
                {
                    if (length == 6 && keyword[0] == 101 && keyword[1] == 110 && keyword[2] == 100 && keyword[3] == 111 && keyword[4] == 98 && keyword[5] == 106)
                    {
                        return BookmarkInvoker.outputInstance;
                    }

                    if (length == 9 && keyword[0] == 101 && keyword[1] == 110 && keyword[2] == 100 && keyword[3] == 115 && keyword[4] == 116 && keyword[5] == 114 && keyword[6] == 101 && keyword[7] == 97 && keyword[8] == 109)
                    {
                        return BookmarkInvoker.containerAvailable;
                    }
                }
                else if (first == 115)
                {
                    if (length == 6 && keyword[0] == 115 && keyword[1] == 116 && keyword[2] == 114 && keyword[3] == 101 && keyword[4] == 97 && keyword[5] == 109)
                    {
                        return BookmarkInvoker.timerEnabled;
                    }

                    if (length == 9 && keyword[0] == 115 && keyword[1] == 116 && keyword[2] == 97 && keyword[3] == 114 && keyword[4] == 116 && keyword[5] == 120 && keyword[6] == 114 && keyword[7] == 101 && keyword[8] == 102)
                    {
                        return BookmarkInvoker.variableEnabled;
                    }
                }
                else if (first == 120)
                {
                    if (length == 4 && keyword[0] == 120 && keyword[1] == 114 && keyword[2] == 101 && keyword[3] == 102)
                    {
                        return BookmarkInvoker.urlMap;
                    }
                }
            }

            return BookmarkInvoker.keywordsCount;
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its length. tokenType is set to
        /// previousWindow for an integer, or to childManager once a '.' has been seen. Reading has
        /// up to three phases: a first byte that must be a sign, a digit or '.', then a run of
        /// signs and digits, then a run of fraction digits after the '.'. For example, 12.5
        /// followed by a space stores four bytes, sets childManager and leaves the space unread.
        /// </summary>
        internal int UncheckMemory(byte[] buffer, out BookmarkInvoker tokenType)
        {
            int count = 0;
            tokenType = BookmarkInvoker.previousWindow;
            bool isReal = false;
            bool isNumber = false;

            int current = this.stream.ReadByte();
            // At end of stream none of the phases run, and the result is 0 with tokenType still
            // previousWindow.
            if (current != -1)
            {
                switch (current)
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
                        // This first write has no capacity check, so buffer needs room for at
                        // least one byte.
                        buffer[count++] = (byte)current;
                        isNumber = true;
                        break;
                    // A leading '.' skips the integer phase and goes straight to the fraction
                    // digits, so .5 is read as a real.
                    case '.':
                        buffer[count++] = (byte)current;
                        tokenType = BookmarkInvoker.childManager;
                        isReal = true;
                        break;
                    default:
                        // A first byte that cannot start a number is put back, and 0 is returned
                        // as an integer token.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Integer phase: signs and digits are appended until another byte, the buffer limit or
            // the end of the stream stops it.
            if (isNumber)
            {
                bool flag = false;

                // A full buffer ends the phase without reading further, leaving the remaining
                // bytes in the stream.
                while (count < buffer.Length)
                {
                    current = this.stream.ReadByte();
                    if (current != -1)
                    {
                        switch (current)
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
                                buffer[count++] = (byte)current;
                                break;
                            // The '.' is kept in the token and ends this phase; the fraction phase
                            // below takes over because isReal is now set.
                            case '.':
                                buffer[count++] = (byte)current;
                                tokenType = BookmarkInvoker.childManager;
                                isReal = true;
                                flag = true;
                                break;
                            default:
                                // The terminating byte is put back so that it starts the next
                                // token.
                                this.stream.Seek(-1, SeekOrigin.Current);
                                flag = true;
                                break;
                        }
                    }
                    else
                    {
                        flag = true;
                    }

                    if (flag)
                    {
                        break;
                    }
                }
            }

            // Fraction phase: only digits are stored. Any other byte except '-' ends it and is put
            // back.
            if (isReal)
            {
                bool flag = false;

                while (count < buffer.Length)
                {
                    current = this.stream.ReadByte();
                    if (current != -1)
                    {
                        switch (current)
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
                                buffer[count++] = (byte)current;
                                break;
                            // A '-' here is consumed but not stored, so it neither ends the token
                            // nor appears in it.
                            case '-':
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
                                flag = true;
                                break;
                        }
                    }
                    else
                    {
                        flag = true;
                    }

                    if (flag)
                    {
                        break;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Reads a run of regular bytes, as for a name or a keyword, until whitespace, a delimiter,
        /// end of stream or a full buffer, and returns how many bytes it stored. The stopping
        /// delimiter is put back, so it is not part of this token.
        /// </summary>
        internal int BatchBuild(byte[] buffer)
        {
            int count = 0;
            bool done = false;

            // Only the default case writes without AppendByte, and this loop condition is what
            // keeps that write in range. The '#' case can add up to three bytes at once, so it
            // goes through AppendByte, which drops whatever does not fit.
            while (count < buffer.Length)
            {
                int current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        done = true;
                        break;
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
                        done = true;
                        break;
                    // A '#' escape. For #41 the high digit gives 4 << 4 = 64 and the low digit
                    // gives 1, so one byte, 65, is stored. When a digit is missing or is not
                    // hexadecimal, byte 35 and the bytes read after it are stored as they are
                    // instead.
                    case '#':
                        bool isValid = true;
                        int high = -1;
                        int low = -1;
                        int first = this.stream.ReadByte();
                        if (first == -1)
                        {
                            count = AppendByte(buffer, count, 35);
                            count = AppendByte(buffer, count, first);
                            done = true;
                        }
                        else if (AllocateConnection(first))
                        {
                            // The first digit forms the upper four bits of the byte.
                            high = NavigateDomain(first) << 4;
                        }
                        else
                        {
                            count = AppendByte(buffer, count, 35);
                            count = AppendByte(buffer, count, first);
                            isValid = false;
                        }

                        if (!done)
                        {
                            if (isValid)
                            {
                                int second = this.stream.ReadByte();
                                if (second == -1)
                                {
                                    count = AppendByte(buffer, count, 35);
                                    count = AppendByte(buffer, count, first);
                                    done = true;
                                }
                                else if (AllocateConnection(second))
                                {
                                    low = NavigateDomain(second);
                                }
                                else
                                {
                                    count = AppendByte(buffer, count, 35);
                                    count = AppendByte(buffer, count, first);
                                    count = AppendByte(buffer, count, second);
                                }
                            }

                            // The decoded byte is stored only when both digits were valid;
                            // otherwise high or low is still -1.
                            if (!done && high != -1 && low != -1)
                            {
                                count = AppendByte(buffer, count, high + low);
                            }
                        }
                        break;
                    default:
                        buffer[count++] = (byte)current;
                        break;
                }

                if (done)
                {
                    break;
                }
            }

            return count;
        }

        /// <summary>
        /// Appends value only if there is room and returns the new count, so an overflowing token
        /// is truncated rather than throwing. The byte cast keeps only the low eight bits of value.
        /// </summary>
        private static int AppendByte(byte[] buffer, int count, int value)
        {
            if (count < buffer.Length)
            {
                buffer[count++] = (byte)value;
            }

            return count;
        }

        /// <summary>
        /// Reads the body of a literal string whose opening parenthesis the caller has already
        /// consumed, which is why depth starts at 1. Nested parentheses raise and lower depth and
        /// are kept as content; the parenthesis that brings depth back to 0 ends the string and is
        /// not stored. Backslash escapes are decoded as they are read. The return value is the
        /// number of bytes stored, and end of stream also ends the string.
        /// </summary>
        internal int AllocateDirectory(byte[] buffer)
        {
            int count = 0;
            int length = -1;
            int depth = 1;
            int code = 0;
            int current = 0;

            while (length < 0)
            {
                current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        length = count;
                        // Setting length exits the loop. Bytes beyond the buffer length are read
                        // and dropped, so the result is truncated to the buffer length.
                        break;
                    case '(':
                        depth++;
                        count = AppendByte(buffer, count, current);
                        break;
                    case ')':
                        depth--;
                        if (depth == 0)
                        {
                            length = count;
                        }
                        else
                        {
                            count = AppendByte(buffer, count, current);
                        }
                        break;
                    // Escape: the byte after the backslash decides what, if anything, is stored.
                    // An escaped parenthesis falls into the default case, so it is stored without
                    // changing depth.
                    case '\\':
                        current = this.stream.ReadByte();
                        switch (current)
                        {
                            case -1:
                                length = count;
                                break;
                            // A backslash before an end of line is a line continuation: a 10, a
                            // 13, or a 13 followed by 10 is consumed, and nothing is stored.
                            case 10:
                                break;
                            case 13:
                                // Looks ahead for a 10 that completes a 13 10 pair; any other byte
                                // is put back.
                                current = this.stream.ReadByte();
                                if (current != 10 && current != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case 'n':
                                count = AppendByte(buffer, count, 10);
                                break;
                            case 'r':
                                count = AppendByte(buffer, count, 13);
                                break;
                            case 't':
                                count = AppendByte(buffer, count, 9);
                                break;
                            case 'b':
                                count = AppendByte(buffer, count, 8);
                                break;
                            case 'f':
                                count = AppendByte(buffer, count, 12);
                                break;
                            // Octal escape of up to three digits, with each step multiplying by 8:
                            // \101 gives (1 * 8 + 0) * 8 + 1 = 65. Reading stops early at a
                            // non-digit, which is put back, so \7 yields 7.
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
                                code = current - 48;

                                current = this.stream.ReadByte();
                                if (current >= 48 && current <= 57)
                                {
                                    code = code * 8 + (current - 48);
                                    current = this.stream.ReadByte();
                                    if (current >= 48 && current <= 57)
                                    {
                                        code = code * 8 + (current - 48);
                                    }
                                    else if (current != -1)
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (current != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }

                                count = AppendByte(buffer, count, code);
                                break;
                            default:
                                count = AppendByte(buffer, count, current);
                                break;
                        }
                        break;
                    default:
                        count = AppendByte(buffer, count, current);
                        break;
                }
            }

            return length;
        }

        /// <summary>
        /// Reads the body of a hexadecimal string whose opening '&lt;' the caller has consumed,
        /// pairing digits into bytes until '&gt;' or end of stream; the '&gt;' itself is consumed.
        /// Bytes that are not hexadecimal digits, such as whitespace, are skipped, so &lt;48 49&gt;
        /// gives the bytes 72 and 73.
        /// </summary>
        internal int CleanDeployment(byte[] buffer)
        {
            int count = 0;
            int length = 0;
            bool hasHighNibble = false;
            int high = 0;

            while (count < buffer.Length)
            {
                int current = this.stream.ReadByte();
                // At the terminator or end of stream the length is recorded, and count is pushed
                // to the buffer size so the loop ends.
                if (current == -1 || current == '>')
                {
                    length = count;
                    count = buffer.Length;
                }
                else if (AllocateConnection(current))
                {
                    if (hasHighNibble)
                    {
                        // The second digit of a pair completes the byte as high * 16 plus its own
                        // value, so 4 then 8 give 72.
                        buffer[count] = (byte)(high * 16 + NavigateDomain(current));
                        count++;
                    }
                    else
                    {
                        high = NavigateDomain(current);
                    }
                    // Alternates between expecting a high and a low digit; skipped bytes do not
                    // change it.
                    hasHighNibble = !hasHighNibble;
                }
            }

            return length;
        }

        /// <summary>
        /// Returns the next token: its bytes go into buffer, their count is returned and its kind
        /// goes to tokenType. Whitespace and comments are skipped first, then the first byte picks
        /// the reader, and each reader leaves the stream just past the token. Single and doubled
        /// delimiter tokens store nothing and return 0 with their own kind. End of stream returns 0
        /// with parentUserData.
        /// </summary>
        internal int BatchBuildTextFile(byte[] buffer, out BookmarkInvoker tokenType)
        {
            int count = 0;
            int current = 0;
            bool reading = true;

            while (reading)
            {
                current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        tokenType = BookmarkInvoker.parentUserData;
                        return count;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        // The first whitespace byte has already been consumed; QuoteNode drops the
                        // rest of the run and the loop reads again.
                        QuoteNode();
                        continue;
                    case 37:
                        // A comment runs to the end of its line and is dropped like whitespace.
                        QuoteVector();
                        continue;
                    case 47:
                        // The introducing byte is not stored; BatchBuild reads the name that
                        // follows it.
                        count = BatchBuild(buffer);
                        tokenType = BookmarkInvoker.handlerLength;
                        return count;
                    case 40:
                        // AllocateDirectory starts at depth 1 to account for the byte just
                        // consumed.
                        count = AllocateDirectory(buffer);
                        tokenType = BookmarkInvoker.previousPropStore;
                        return count;
                    case 41:
                        tokenType = BookmarkInvoker.pathID;
                        reading = false;
                        continue;
                    case 60:
                        // One byte of lookahead tells a doubled 60 apart from the start of a hex
                        // string; for a hex string that byte is put back for CleanDeployment.
                        current = this.stream.ReadByte();
                        if (current == 60)
                        {
                            tokenType = BookmarkInvoker.currentOutput;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            count = CleanDeployment(buffer);
                            tokenType = BookmarkInvoker.previousPropStore;
                        }
                        return count;
                    case 62:
                        current = this.stream.ReadByte();
                        // A doubled 62 is a token of its own; a single one leaves the loop the way
                        // 41 does.
                        if (current == 62)
                        {
                            tokenType = BookmarkInvoker.childQuery;
                            return count;
                        }
                        tokenType = BookmarkInvoker.pathID;
                        reading = false;
                        continue;
                    case 91:
                        tokenType = BookmarkInvoker.parentUri;
                        return count;
                    case 93:
                        tokenType = BookmarkInvoker.filterHandle;
                        return count;
                    case 123:
                        tokenType = BookmarkInvoker.valuesHeader;
                        return count;
                    case 125:
                        tokenType = BookmarkInvoker.categoryID;
                        return count;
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
                        // The first byte is put back because UncheckMemory has to see it to choose
                        // its phase; UncheckMemory also sets tokenType.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        count = UncheckMemory(buffer, out tokenType);
                        return count;
                    default:
                        // The byte is put back so that BatchBuild stores it too, then the stored
                        // bytes are matched against the keyword list. A run that matches no
                        // keyword comes back as keywordsCount.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        count = BatchBuild(buffer);
                        tokenType = DisconnectMethod(buffer, count);
                        return count;
                }
            }

            // Reached only from the two cases that clear reading, a 41 or a single 62. The -1
            // tells the caller that no token was produced.
            tokenType = BookmarkInvoker.pathID;
            return -1;
        }
    }
}
