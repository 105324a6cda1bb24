/*
 * Tokenizes PDF syntax from a PdfStream and feeds raw bytes into an encoder that wraps an output
 * stream. QuoteMethod is the entry point of ImageType: it skips whitespace and comments, then
 * hands off to a reader for the kind of token it sees. Those readers handle names and keywords,
 * literal strings, hex strings and numbers, and each fills a caller-supplied buffer. QuoteMethod
 * returns the byte count and reports the kind through a VectorTree value. Every reader shares the
 * one stream position and pushes back a byte it should not consume by seeking one byte back.
 * TreeNodeCollection copies input through its encoder in 16 KB chunks, and SortBookmark closes the
 * encoder calls and rewinds the output stream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Byte-level lexer over a single PdfStream; each instance keeps no state of its own besides
    /// that stream, so the read position is the only thing carried between calls.
    /// </summary>
    internal class ImageType
    {
        /// <summary>
        /// All readers below consume from and seek back within this stream, so token boundaries
        /// depend on calls happening in sequence on the same position.
        /// </summary>
        PdfStream stream = null;


        internal ImageType(PdfStream stream)
        {
            this.stream = stream;
        }



        /// <summary>
        /// True for the 22 hex digit characters 0-9, A-F and a-f; it has the same ranges as
        /// NavigateForm, so a caller can test a byte before converting it.
        /// </summary>
        internal static bool TestPartition(int ch)
        {
            return ((ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f'));
        }

        /// <summary>
        /// Converts one hex digit to its value, for example 'c' gives 99 - 97 + 10 = 12. Any
        /// non-hex byte, including -1 for end of stream, yields 0, which is indistinguishable from
        /// '0', so callers must filter input first, as UncheckPlugin does with its case list.
        /// </summary>
        internal static int NavigateForm(int ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                return ch - '0';
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                return ch - 'A' + 10;
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                return ch - 'a' + 10;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Classifies a bare word read by DisconnectPage by comparing its exact length and bytes
        /// against fixed PDF keywords such as true, false, null, obj, endobj, stream, endstream,
        /// xref, startxref, trailer and R. The switch on the first byte only narrows the
        /// comparisons. A prefix or extension such as "truex" (length 5) does not match, and an
        /// empty buffer or any other word falls through to currentCategory.
        /// </summary>
        internal static VectorTree ConnectOptions(byte[] buffer, int length)
        {
            if (length > 0)
            {
                // Only the first length bytes are meaningful; the buffer may hold leftovers from
                // earlier tokens beyond that point.
                int first = buffer[0];
                switch (first)
                {
                    case 'R':
                        if (length == 1 && buffer[0] == 'R')
                        {
                            return VectorTree.propStoreAvailable;
                        }

                        break;

                    case 't':
                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                        {
                            return VectorTree.nodeCount;
                        }
                        else if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                        {
                            return VectorTree.keywordsCache;
                        }

                        break;

                    case 'f':
                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                        {
                            return VectorTree.activeVersion;
                        }

                        break;

                    case 'n':
                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                        {
                            return VectorTree.lastId;
                        }

                        break;

                    case 'o':
                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                        {
                            return VectorTree.keywordsPosition;
                        }

                        break;

                    case 'e':
                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                        {
                            return VectorTree.currentWrapper;
                        }
                        else if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                        {
                            return VectorTree.firstData;
                        }

                        break;

                    case 's':
                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                        {
                            return VectorTree.lastPath;
                        }
                        else if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                        {
                            return VectorTree.filterCollection;
                        }

                        break;

                    case 'x':
                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                        {
                            return VectorTree.messageInstance;
                        }

                        break;

                    default:
                        break;
                }
            }
            // Reached for length 0, for an unknown first byte and for every near miss that breaks
            // out of a case.
            return VectorTree.currentCategory;
        }

        /// <summary>
        /// Skips a run of bytes accepted by AssemblyEditor.ConnectOptions. The loop has to read one
        /// byte past the run to see where it ends, so that byte is pushed back for the next token.
        /// </summary>
        internal void SortBookmark()
        {
            int ch = 0;
            do
            {
                ch = this.stream.ReadByte();
            } while (AssemblyEditor.ConnectOptions(ch));
            // At end of stream nothing was consumed past the data, so seeking back would move onto
            // the last real byte instead.
            if (ch != -1)
            {
                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Discards the rest of a comment line after a '%' that the caller already consumed. It
        /// stops after a line feed, a carriage return or end of stream. For a CR LF pair only the
        /// CR is consumed, and the LF is later skipped as whitespace by QuoteMethod.
        /// </summary>
        internal void ListBitmap()
        {
            int v = 0;
            do
            {
                v = this.stream.ReadByte();
                if (v == 10)
                {
                    break;
                }
            } while (v != 13 && v != -1);
        }
        /// <summary>
        /// Reads a numeric token, starting at its first character, and returns its byte count.
        /// tokenType starts as urlList for an integer and changes to colorHeader once a '.'
        /// appears. For example "-12.5 " reads '-', '1', '2', then '.' ends the integer phase, the
        /// fraction phase adds '5', and the space is pushed back, giving length 5 and colorHeader.
        /// "42]" gives length 2, urlList, with ']' left unread.
        /// </summary>
        internal int SearchAspect(byte[] buffer, out VectorTree tokenType)
        {
            int length = 0;
            // If the first byte is neither a sign, a digit nor '.', it is pushed back and the
            // method returns 0 with this default kind.
            tokenType = VectorTree.urlList;
            bool isReal = false;
            bool isNumber = false;
            int ch = this.stream.ReadByte();
            if (ch != -1)
            {
                switch (ch)
                {
                    // A leading '.' skips the integer phase and goes straight to collecting
                    // fraction digits.
                    case '.':
                        buffer[length++] = (byte)ch;
                        tokenType = VectorTree.colorHeader;
                        isReal = true;
                        break;

                    // The first sign or digit is stored and the integer phase below continues the
                    // token.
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
                        buffer[length++] = (byte)ch;
                        isNumber = true;
                        break;

                    default:
                        // Puts back a byte that cannot start a number so the caller still sees it.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }
            // Integer phase: signs and digits are stored in any order until '.', a non-numeric
            // byte, end of stream or a full buffer ends it.
            if (isNumber)
            {
                bool done = false;
                while (length < buffer.Length)
                {
                    ch = this.stream.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            // The '.' is kept in the buffer and hands control to the fraction
                            // phase through isReal.
                            case '.':
                                buffer[length++] = (byte)ch;
                                tokenType = VectorTree.colorHeader;
                                isReal = true;
                                done = true;
                                break;

                            // Signs are accepted at any position here, not only the first, so
                            // "1-2" is collected as one three-byte token.
                            case '+':
                            case '-':
                                buffer[length++] = (byte)ch;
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
                                buffer[length++] = (byte)ch;
                                break;

                            // The byte that ends the number is left in the stream for the next
                            // token.
                            default:
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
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
            // Fraction phase: only digits are stored, and it also stops when the buffer is full.
            if (isReal)
            {
                bool done = false;
                while (length < buffer.Length)
                {
                    ch = this.stream.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            // A minus inside the fraction is consumed and dropped without being
                            // stored or ending the token.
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
                                buffer[length++] = (byte)ch;
                                break;

                            default:
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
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
            // The result is the count of bytes stored, with no terminator; the buffer is not
            // cleared past this length.
            return length;
        }
        /// <summary>
        /// Reads a run of regular characters for a name (after '/' was consumed by the caller) or a
        /// bare keyword, and returns its byte count. It ends at end of stream, at a full buffer, or
        /// at whitespace or a delimiter, which stays in the stream. A '#' followed by two hex
        /// digits is decoded to one byte, so "A#20B" becomes 'A', 32, 'B'.
        /// </summary>
        internal int DisconnectPage(byte[] buffer)
        {
            int length = 0;
            bool done = false;
            while (length < buffer.Length)
            {
                int ch = this.stream.ReadByte();
                // -1 is handled as its own case because ReadByte reports end of stream that way
                // rather than throwing.
                switch (ch)
                {
                    case -1:
                        done = true;
                        break;

                    // These are whitespace bytes (NUL, tab, LF, FF, CR, space) and the PDF
                    // delimiters; pushing them back lets QuoteMethod start the next token on them.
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
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        done = true;
                        break;

                    // Hex escape: high and low stay -1 until a valid digit is seen, and a byte is
                    // emitted from them only when both are set.
                    case '#':
                        {
                            bool isHex = true;
                            int high = -1;
                            int low = -1;
                            int first = this.stream.ReadByte();
                            switch (first)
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
                                    // Shift binds more loosely than subtraction, so this is (first
                                    // - '0') << 4; for '2' that gives 2 << 4 = 32.
                                    high = first - '0' << 4;
                                    break;

                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    high = first - 'A' + 10 << 4;
                                    break;

                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    high = first - 'a' + 10 << 4;
                                    break;

                                // End of stream straight after '#' stores the '#' and the cast of
                                // -1, then ends the token.
                                case -1:
                                    buffer[length++] = (byte)'#';
                                    buffer[length++] = (byte)first;
                                    done = true;
                                    break;

                                // Not a hex digit: the '#' and the byte after it are kept
                                // literally and the second digit is not read.
                                default:
                                    buffer[length++] = (byte)'#';
                                    buffer[length++] = (byte)first;
                                    isHex = false;
                                    break;
                            }

                            if (!done)
                            {
                                if (isHex)
                                {
                                    int second = this.stream.ReadByte();
                                    // Second digit of the escape; for "#4a", high is 64 and low is
                                    // 10, so byte 74 is stored.
                                    switch (second)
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
                                            low = second - '0';
                                            break;

                                        case 'A':
                                        case 'B':
                                        case 'C':
                                        case 'D':
                                        case 'E':
                                        case 'F':
                                            low = second - 'A' + 10;
                                            break;

                                        case 'a':
                                        case 'b':
                                        case 'c':
                                        case 'd':
                                        case 'e':
                                        case 'f':
                                            low = second - 'a' + 10;
                                            break;

                                        case -1:
                                            buffer[length++] = (byte)'#';
                                            buffer[length++] = (byte)first;
                                            done = true;
                                            break;

                                        // A first hex digit without a valid second one keeps all
                                        // three bytes as they were read, and high alone does not
                                        // produce a decoded byte.
                                        default:
                                            buffer[length++] = (byte)'#';
                                            buffer[length++] = (byte)first;
                                            buffer[length++] = (byte)second;
                                            break;
                                    }
                                }

                                // Both halves are required; done guards the end-of-stream cases
                                // above, which already stored their bytes.
                                if (!done && high > -1 && low > -1)
                                {
                                    buffer[length++] = (byte)(high + low);
                                }
                            }
                        }
                        break;

                    // Any other byte is part of the word and copied unchanged.
                    default:
                        buffer[length++] = (byte)ch;
                        break;
                }
                if (done)
                {
                    break;
                }
            }
            return length;
        }
        /// <summary>
        /// Reads a literal string after the opening '(' was consumed by the caller, so depth starts
        /// at 1. Balanced inner parentheses are copied literally, and the ')' that brings depth to
        /// 0 ends the string without being stored. Escapes are decoded into single bytes. The
        /// return value is set only on that closing paren or at end of stream.
        /// </summary>
        internal int AllocateStub(byte[] buffer)
        {
            int count = 0;
            int result = 0;
            // Each unescaped '(' adds one level and each unescaped ')' removes one, so "a(b)c)"
            // stores "a(b)c" and returns 5.
            int depth = 1;
            int octal = 0;
            int ch = 0;
            while (count < buffer.Length)
            {
                ch = this.stream.ReadByte();
                // Setting count to the buffer length is how every exit path leaves the while loop
                // while keeping the length in result.
                if (ch == -1)
                {
                    result = count;
                    count = buffer.Length;
                    continue;
                }

                switch (ch)
                {
                    case '(':
                        depth++;
                        buffer[count++] = (byte)ch;
                        continue;

                    // An inner ')' that does not close the string is stored like any other byte.
                    case ')':
                        depth--;
                        if (depth == 0)
                        {
                            result = count;
                            count = buffer.Length;
                            continue;
                        }

                        buffer[count++] = (byte)ch;
                        continue;

                    // A backslash escape is never stored itself; the byte after it chooses what,
                    // if anything, goes into the buffer.
                    case '\\':
                        ch = this.stream.ReadByte();
                        switch (ch)
                        {
                            case -1:
                                result = count;
                                count = buffer.Length;
                                continue;
                            // Backslash followed by a line end is a line continuation, so neither
                            // byte is stored.
                            case 10:
                                continue;
                            // For backslash CR the next byte is consumed only if it is LF, so CR
                            // LF counts as one line end; anything else is pushed back.
                            case 13:
                                ch = this.stream.ReadByte();
                                if (ch == 10 || ch == -1)
                                {
                                    continue;
                                }

                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                continue;

                            // Escaped parentheses are stored but do not change depth, so they
                            // cannot close the string.
                            case '(':
                                buffer[count++] = (byte)'(';
                                continue;

                            case ')':
                                buffer[count++] = (byte)')';
                                continue;

                            case '\\':
                                buffer[count++] = (byte)'\\';
                                continue;

                            case 'n':
                                buffer[count++] = (byte)'\n';
                                continue;
                            case 'r':
                                buffer[count++] = (byte)'\r';
                                continue;
                            case 't':
                                buffer[count++] = (byte)'\t';
                                continue;
                            case 'b':
                                buffer[count++] = (byte)'\b';
                                continue;

                            case 'f':
                                buffer[count++] = (byte)'\f';
                                continue;

                            // Octal escape of up to three digits: "\101" gives 1*8*8 + 0*8 + 1 =
                            // 65, which is 'A'. In "\12x" the 'x' is pushed back after 1*8 + 2 =
                            // 10.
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
                                octal = ch - '0';
                                ch = this.stream.ReadByte();
                                // A byte that is not a digit ends the escape early and is returned
                                // to the stream so the string loop reads it next.
                                if (ch >= '0' && ch <= '9')
                                {
                                    octal = octal * 8 + (ch - '0');
                                    ch = this.stream.ReadByte();
                                    if (ch >= '0' && ch <= '9')
                                    {
                                        octal = octal * 8 + (ch - '0');
                                    }
                                    else if (ch != -1)
                                    {
                                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                }
                                else if (ch != -1)
                                {
                                    this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                }

                                // The cast keeps only the low eight bits of the accumulated value.
                                buffer[count++] = (byte)octal;
                                continue;
                            // Any other escaped byte is stored without its backslash.
                            default:
                                buffer[count++] = (byte)ch;
                                continue;
                        }

                    default:
                        buffer[count++] = (byte)ch;
                        continue;
                }
            }

            // Holds the stored length set at the closing paren or at end of stream.
            return result;
        }

        /// <summary>
        /// Reads a hex string after its '&lt;' was consumed and packs each pair of hex digits into
        /// one byte. It ignores every other byte, such as whitespace, and ends at '&gt;' or end of
        /// stream. For example "48 6" followed by '&gt;' stores only 72, because a trailing single
        /// digit never completes a pair.
        /// </summary>
        internal int UncheckPlugin(byte[] buffer)
        {
            int count = 0;
            int result = 0;
            bool hasHigh = false;
            int high = 0;
            while (count < buffer.Length)
            {
                int ch = this.stream.ReadByte();
                // hasHigh flips on every hex digit, so digits pair up across any ignored bytes
                // between them.
                switch (ch)
                {
                    case -1:
                    // The closing '>' is consumed here and not pushed back, since it belongs to
                    // this token.
                    case '>':
                        result = count;
                        count = buffer.Length;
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
                        if (hasHigh)
                        {
                            // First digit times 16 plus the second, for example "4F" gives 4*16 +
                            // 15 = 79.
                            buffer[count] = (byte)(high * 16 + NavigateForm(ch));
                            count++;
                        }
                        else
                        {
                            high = NavigateForm(ch);
                        }

                        hasHigh = !hasHigh;
                        break;

                    // Bytes other than hex digits are skipped without affecting pairing.
                    default:
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Reads the next token, fills buffer with its bytes and returns their count, reporting the
        /// kind through tokenType. Whitespace and comments are skipped in a loop before any token
        /// starts. Delimiters that carry no bytes return 0. A ')' or a '&gt;' not followed by
        /// '&gt;' leaves the loop and returns -1 with optionsInitialized.
        /// </summary>
        internal int QuoteMethod(byte[] buffer, out VectorTree tokenType)
        {
            int length = 0;
            int ch = 0;
            bool reading = true;
            while (reading)
            {
                ch = this.stream.ReadByte();
                switch (ch)
                {
                    // End of stream is reported as its own kind, with length 0 when nothing has
                    // been read.
                    case -1:
                        tokenType = VectorTree.variableCount;
                        return length;

                    // The first whitespace byte is already consumed; SortBookmark skips the rest
                    // of the run, then the loop reads the next byte.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        SortBookmark();
                        continue;

                    // Comments are dropped to the end of the line and tokenizing continues on the
                    // next line.
                    case '%':
                        ListBitmap();
                        continue;

                    // The '/' itself is not stored; the buffer holds only the decoded name bytes.
                    case '/':
                        length = DisconnectPage(buffer);
                        tokenType = VectorTree.dataAvailable;
                        return length;

                    // The literal and hex string readers both report namesToken, so callers see
                    // them as the same kind.
                    case '(':
                        length = AllocateStub(buffer);
                        tokenType = VectorTree.namesToken;
                        return length;

                    // A stray closing paren outside a literal string is not a token here and ends
                    // the loop.
                    case ')':
                        tokenType = VectorTree.optionsInitialized;
                        reading = false;
                        continue;

                    // "<<" is a two-byte token with no payload; a single '<' starts a hex string,
                    // so the byte after it is pushed back for UncheckPlugin.
                    case '<':
                        ch = this.stream.ReadByte();
                        if (ch == '<')
                        {
                            tokenType = VectorTree.outputAvailable;
                        }
                        else
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                            length = UncheckPlugin(buffer);
                            tokenType = VectorTree.namesToken;
                        }
                        return length;

                    // The second byte is consumed in both branches; only ">>" returns a token.
                    case '>':
                        ch = this.stream.ReadByte();
                        if (ch == '>')
                        {
                            tokenType = VectorTree.optionsToken;
                            return length;
                        }

                        tokenType = VectorTree.optionsInitialized;
                        reading = false;
                        continue;

                    // Array and brace delimiters return at once with length 0 and nothing stored.
                    case '[':
                        tokenType = VectorTree.captionCount;
                        return length;

                    case ']':
                        tokenType = VectorTree.activeNode;
                        return length;

                    case '{':
                        tokenType = VectorTree.captionHandle;
                        return length;

                    case '}':
                        tokenType = VectorTree.uriInstance;
                        return length;

                    // The first byte is pushed back because SearchAspect decides between integer
                    // and real from that first character itself.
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
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        length = SearchAspect(buffer, out tokenType);
                        return length;

                    // Anything else is read as a bare word and then classified by ConnectOptions,
                    // so unknown words come back as currentCategory.
                    default:
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        length = DisconnectPage(buffer);
                        tokenType = ConnectOptions(buffer, length);
                        return length;
                }
            }
            // Only the ')' and single '>' cases leave the loop, and -1 tells callers there is no
            // valid length.
            tokenType = VectorTree.optionsInitialized;
            return -1;
        }
    }
    /// <summary>
    /// Field holder with no behaviour; each array is created with four slots.
    /// </summary>
    internal class ConnectionDictionary
    {
        internal int colorHeader;
        internal int activeVersion;
        internal int keywordsCache;
        internal int keywordsPosition;
        internal int currentWrapper;
        internal bool[] urlList = new bool[4];
        internal int[] propStoreAvailable = new int[4];
        internal int[] nodeCount = new int[4];
    }

    /// <summary>
    /// Streams bytes into an ActivityToken that wraps the given output stream, reusing one buffer
    /// for copying.
    /// </summary>
    class TreeNodeCollection
    {
        private System.IO.Stream stream = null;
        private ActivityToken encoder = null;
        /// <summary>
        /// Reused scratch space; each copy from an input stream moves at most 16384 bytes per Read
        /// call.
        /// </summary>
        private byte[] buffer = new byte[16384];

        /// <summary>
        /// The encoder writes to the same stream this class later rewinds in SortBookmark.
        /// </summary>
        internal TreeNodeCollection(System.IO.Stream stream)
        {
            this.stream = stream;
            encoder = new ActivityToken(stream, AspectInfo.urlList, XmlFileSet.lastId);
        }


        /// <summary>
        /// Copies input to the encoder chunk by chunk until Read returns 0, which is the usual
        /// Stream end-of-data signal; only the read bytes of each chunk are passed on.
        /// </summary>
        internal void ConnectOptions(System.IO.Stream input)
        {
            {
                int read = input.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    this.encoder.ChangeDialog(buffer, 0, read);
                    read = input.Read(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>
        /// Passes a caller-owned slice straight to the encoder with no copy through the internal
        /// buffer.
        /// </summary>
        internal void ConnectOptions(byte[] data, int offset, int count)
        {
            this.encoder.ChangeDialog(data, offset, count);
        }

        /// <summary>
        /// Completes the encoder with EditRegistry and then FormatRegistry before moving the output
        /// stream back to its start. Setting Position requires a seekable stream.
        /// </summary>
        internal void SortBookmark()
        {
            encoder.EditRegistry();
            encoder.FormatRegistry();
            stream.Position = 0;
        }

    }
}
