/*
 * Reads PDF-style lexical tokens byte by byte from one shared stream. DeleteNode is the entry
 * point: it skips whitespace and % comments, then classifies the next token by its first byte. It
 * hands the token body to a reader for names, literal strings, hex strings or numbers, and each
 * reader writes decoded bytes into the caller's buffer and returns the count. Readers that look
 * one byte past a token seek back one position, so the stream is left on the first unconsumed
 * byte; this needs a seekable stream. Bare words are matched against fixed keywords to pick a
 * GroupManager value.
 */
namespace MivaFen.Render.Mono
{
    using System.IO;
    using MivaFen;
    using MivaFen.Core;

    internal class FileConverter
    {
        /// <summary>
        /// Shared read position for every method; each reader leaves it on the first byte it did
        /// not consume.
        /// </summary>
        private PdfStream md_stream;

        internal FileConverter(PdfStream stream)
        {
            this.md_stream = stream;
        }

        /// <summary>
        /// Skips a run of whitespace bytes as tested by PaneQueue.DeployDatabase (NUL, tab, LF, FF,
        /// CR, space).
        /// </summary>
        internal void AddOutline()
        {
            int ch;
            do
            {
                ch = this.md_stream.ReadByte();
            }
            while (PaneQueue.DeployDatabase(ch));
            // The byte that ended the run is not whitespace, so the stream steps back to leave it
            // for the next reader; at end of stream there is nothing to put back.
            if (ch != -1)
            {
                this.md_stream.Seek((long) -1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// True only for ASCII hex digits 0-9, A-F and a-f; 70 is 'F' written in decimal.
        /// </summary>
        internal static bool CloneDirectory(int c)
        {
            if ((((c < 0x30) || (c > 0x39)) && ((c < 0x41) || (c > 70))) && ((c < 0x61) || (c > 0x66)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a bare word to its token type by exact, case-sensitive comparison of the first
        /// length bytes; any other word, including an empty one, yields
        /// GroupManager.variableCollection. Because lengths must match, the order of checks does
        /// not matter, so "xref" never matches "startxref".
        /// </summary>
        internal static GroupManager DeployDatabase(byte[] token, int length)
        {
            if (IsKeyword(token, length, "R"))
            {
                return GroupManager.nodeInstance;
            }
            if (IsKeyword(token, length, "true"))
            {
                return GroupManager.handlerID;
            }
            if (IsKeyword(token, length, "trailer"))
            {
                return GroupManager.lastCaption;
            }
            if (IsKeyword(token, length, "false"))
            {
                return GroupManager.nodeID;
            }
            if (IsKeyword(token, length, "null"))
            {
                return GroupManager.nodePosition;
            }
            if (IsKeyword(token, length, "obj"))
            {
                return GroupManager.optionsLength;
            }
            if (IsKeyword(token, length, "endobj"))
            {
                return GroupManager.outputList;
            }
            if (IsKeyword(token, length, "endstream"))
            {
                return GroupManager.colorCount;
            }
            if (IsKeyword(token, length, "stream"))
            {
                return GroupManager.nodeAvailable;
            }
            if (IsKeyword(token, length, "startxref"))
            {
                return GroupManager.filterHeader;
            }
            if (IsKeyword(token, length, "xref"))
            {
                return GroupManager.rootTimer;
            }
            return GroupManager.variableCollection;
        }

        /// <summary>
        /// Each byte is compared with the char's code, so only keywords in the 0-255 range can
        /// match; token must hold at least length bytes.
        /// </summary>
        private static bool IsKeyword(byte[] token, int length, string keyword)
        {
            if (length != keyword.Length)
            {
                return false;
            }
            for (int i = 0; i < length; i++)
            {
                if (token[i] != keyword[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one token into token and returns its byte count, with the kind in tokenType.
        /// Whitespace and comments before it are skipped by looping. Delimiter tokens such as [, ],
        /// {, }, &lt;&lt; and &gt;&gt; return the count 0 with no bytes stored. A stray ) or a
        /// single &gt; returns -1 with GroupManager.urlInstance, so the result is not always a
        /// length.
        /// </summary>
        internal int DeleteNode(byte[] token, out GroupManager tokenType)
        {
            int length = 0;
            while (true)
            {
                int ch = this.md_stream.ReadByte();
                switch (ch)
                {
                    // At end of stream the type is GroupManager.childWrapper and length is still
                    // 0.
                    case -1:
                        tokenType = GroupManager.childWrapper;
                        return length;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 0x20:
                        // The byte just read was whitespace; AddOutline then consumes the rest of
                        // the run.
                        AddOutline();
                        continue;

                    case 0x25:
                        // A comment runs to the end of the line and produces no token.
                        ListPage();
                        continue;

                    case 0x2f:
                        // The slash is consumed here, so the stored name bytes exclude it.
                        length = DisposeMethod(token);
                        tokenType = GroupManager.containerLength;
                        return length;

                    case 0x28:
                        // The opening parenthesis is already consumed; SelectTreeNode reads up to
                        // the matching close.
                        length = SelectTreeNode(token);
                        tokenType = GroupManager.nextGenerator;
                        return length;

                    case 0x29:
                        tokenType = GroupManager.urlInstance;
                        return -1;

                    case 0x3c:
                        {
                            // One byte of look-ahead separates a dictionary opener << from a hex
                            // string <...>.
                            int next = this.md_stream.ReadByte();
                            if (next == 0x3c)
                            {
                                tokenType = GroupManager.activeColor;
                            }
                            else
                            {
                                // The byte is not a second <, so it is put back; it is the first
                                // hex digit or the closing >.
                                this.md_stream.Seek((long) -1, SeekOrigin.Current);
                                length = UncheckNode(token);
                                tokenType = GroupManager.nextGenerator;
                            }
                            return length;
                        }

                    case 0x3e:
                        {
                            int next = this.md_stream.ReadByte();
                            if (next == 0x3e)
                            {
                                // Two > bytes close a dictionary; a lone > cannot start any token.
                                tokenType = GroupManager.firstLine;
                                return length;
                            }
                            tokenType = GroupManager.urlInstance;
                            return -1;
                        }

                    case 0x5b:
                        tokenType = GroupManager.propStoreCollection;
                        return length;

                    case 0x5d:
                        tokenType = GroupManager.activeNode;
                        return length;

                    case 0x7b:
                        tokenType = GroupManager.logCount;
                        return length;

                    case 0x7d:
                        tokenType = GroupManager.valuesSet;
                        return length;

                    case 0x2b:
                    case 0x2d:
                    case 0x2e:
                    case 0x30:
                    case 0x31:
                    case 50:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        // A sign, point or digit starts a number; stepping back lets
                        // DisconnectFile see that first byte too.
                        this.md_stream.Seek((long) -1, SeekOrigin.Current);
                        return DisconnectFile(token, out tokenType);

                    default:
                        // Any other byte begins a bare word. It is read with the same routine as
                        // names, so #xx escapes are decoded there too, and is then classified as a
                        // keyword.
                        this.md_stream.Seek((long) -1, SeekOrigin.Current);
                        length = DisposeMethod(token);
                        tokenType = DeployDatabase(token, length);
                        return length;
                }
            }
        }

        /// <summary>
        /// Reads a numeric token: an optional run of signs and digits, then, after at most one
        /// point, a run of digits. tokenType becomes GroupManager.firstNode once a point is seen
        /// and otherwise stays GroupManager.syncObjectHandle. For -12.5 the token holds the five
        /// bytes -12.5 with type firstNode; for 42 it holds 42 with syncObjectHandle. Reading stops
        /// at the first other byte, which is pushed back, or when token is full.
        /// </summary>
        internal int DisconnectFile(byte[] token, out GroupManager tokenType)
        {
            int length = 0;
            tokenType = GroupManager.syncObjectHandle;
            bool hasFraction = false;
            bool hasIntegerPart = false;
            int character = this.md_stream.ReadByte();
            if (character == 0x2e)
            {
                token[length++] = (byte)character;
                tokenType = GroupManager.firstNode;
                hasFraction = true;
            }
            else if ((character == 0x2b) || (character == 0x2d) || ((character >= 0x30) && (character <= 0x39)))
            {
                token[length++] = (byte)character;
                hasIntegerPart = true;
            }
            else if (character != -1)
            {
                this.md_stream.Seek((long) -1, SeekOrigin.Current);
            }
            if (hasIntegerPart)
            {
                // Signs are accepted anywhere in this run, not only first; a point ends the
                // integer part and moves on to the fraction loop.
                while (length < token.Length)
                {
                    character = this.md_stream.ReadByte();
                    if (character == -1)
                    {
                        break;
                    }
                    if (character == 0x2e)
                    {
                        token[length++] = (byte)character;
                        tokenType = GroupManager.firstNode;
                        hasFraction = true;
                        break;
                    }
                    if ((character == 0x2b) || (character == 0x2d) || ((character >= 0x30) && (character <= 0x39)))
                    {
                        token[length++] = (byte)character;
                        continue;
                    }
                    this.md_stream.Seek((long) -1, SeekOrigin.Current);
                    break;
                }
            }
            if (hasFraction)
            {
                while (length < token.Length)
                {
                    character = this.md_stream.ReadByte();
                    if (character == -1)
                    {
                        break;
                    }
                    // A minus inside the fraction is consumed and left out of the token.
                    if (character == 0x2d)
                    {
                        continue;
                    }
                    if ((character >= 0x30) && (character <= 0x39))
                    {
                        token[length++] = (byte)character;
                    }
                    else
                    {
                        this.md_stream.Seek((long) -1, SeekOrigin.Current);
                        break;
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// Reads regular bytes until the next whitespace or delimiter (which is pushed back), the
        /// end of stream, or a full token, and returns the count. Each #xx with two hex digits
        /// becomes one byte, so A#20B yields the three bytes A, space, B. Invalid escapes keep
        /// their raw bytes, written through AppendByte so they never overrun token.
        /// </summary>
        internal int DisposeMethod(byte[] token)
        {
            int length = 0;
            bool done = false;
            while (length < token.Length)
            {
                int character = this.md_stream.ReadByte();
                switch (character)
                {
                    case -1:
                        done = true;
                        break;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 0x20:
                    // Percent and the other delimiters end the word just as whitespace does.
                    case 0x25:
                    case 0x28:
                    case 0x29:
                    case 0x2f:
                    case 0x3c:
                    case 0x3e:
                    case 0x5b:
                    case 0x5d:
                    case 0x7b:
                    case 0x7d:
                        this.md_stream.Seek((long) -1, SeekOrigin.Current);
                        done = true;
                        break;

                    case 0x23:
                        {
                            int high = -1;
                            int low = -1;
                            int first = this.md_stream.ReadByte();
                            if (first == -1)
                            {
                                AppendByte(token, ref length, 0x23);
                                AppendByte(token, ref length, (byte)first);
                                done = true;
                            }
                            else if (CloneDirectory(first))
                            {
                                // The first hex digit gives the upper four bits. For #4A, 4 << 4 =
                                // 0x40, and A then adds 10 to make 0x4A.
                                high = Register(first) << 4;
                                int second = this.md_stream.ReadByte();
                                if (second == -1)
                                {
                                    AppendByte(token, ref length, 0x23);
                                    AppendByte(token, ref length, (byte)first);
                                    done = true;
                                }
                                else if (CloneDirectory(second))
                                {
                                    low = Register(second);
                                }
                                else
                                {
                                    // The second byte is not hex, so both bytes after # are kept
                                    // as typed: #4G stays literal.
                                    AppendByte(token, ref length, 0x23);
                                    AppendByte(token, ref length, (byte)first);
                                    AppendByte(token, ref length, (byte)second);
                                }
                            }
                            else
                            {
                                AppendByte(token, ref length, 0x23);
                                AppendByte(token, ref length, (byte)first);
                            }
                            // Raw bytes of an invalid escape that do not fit in token are
                            // dropped.
                            if (!done && (high != -1) && (low != -1))
                            {
                                token[length++] = (byte)(high + low);
                            }
                            break;
                        }

                    default:
                        token[length++] = (byte)character;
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
        /// Writes value only while token has room; extra bytes are dropped.
        /// </summary>
        private static void AppendByte(byte[] token, ref int length, byte value)
        {
            if (length < token.Length)
            {
                token[length++] = value;
            }
        }

        /// <summary>
        /// Returns the value of hex digit c. 'c' (0x63) gives 0x63 - 0x61 + 10 = 12, and any
        /// non-hex byte gives 0, so callers test with CloneDirectory first.
        /// </summary>
        internal static int Register(int c)
        {
            if (((c >= 0x30) && (c <= 0x39)))
            {
                return (c - 0x30);
            }
            if ((c >= 0x41) && (c <= 70))
            {
                return ((c - 0x41) + 10);
            }
            if ((c >= 0x61) && (c <= 0x66))
            {
                return ((c - 0x61) + 10);
            }
            return 0;
        }

        /// <summary>
        /// Consumes a comment body through its line end. It stops after LF, after CR, or at end of
        /// stream, so for CR LF the LF is left and later skipped as whitespace.
        /// </summary>
        internal void ListPage()
        {
            int ch;
            do
            {
                ch = this.md_stream.ReadByte();
                if (ch == 10)
                {
                    break;
                }
            }
            while ((ch != 13) && (ch != -1));
        }

        /// <summary>
        /// Reads a literal string body after its opening parenthesis and returns the decoded byte
        /// count. Depth starts at 1, and nested ( and ) are kept in the token; only the balancing )
        /// ends it, so (a(b)c) yields a(b)c. length stays -1 until the string ends, and each case
        /// leaves the loop by setting index to token.Length.
        /// </summary>
        internal int SelectTreeNode(byte[] token)
        {
            int index = 0;
            int length = -1;
            int depth = 1;
            int octalValue = 0;
            int character = 0;
            while (index < token.Length)
            {
                character = this.md_stream.ReadByte();
                switch (character)
                {
                    case -1:
                        length = index;
                        index = token.Length;
                        continue;

                    case 0x28:
                        depth++;
                        token[index++] = (byte)character;
                        continue;

                    case 0x29:
                        depth--;
                        if (depth == 0)
                        {
                            length = index;
                            index = token.Length;
                        }
                        else
                        {
                            token[index++] = (byte)character;
                        }
                        continue;

                    // In a backslash escape, a listed letter maps to its control byte and any
                    // other escaped byte is kept as is; a backslash before a line end stores
                    // nothing.
                    case 0x5c:
                        character = this.md_stream.ReadByte();
                        switch (character)
                        {
                            case -1:
                                length = index;
                                index = token.Length;
                                break;

                            case 10:
                                break;

                            // Line continuation: CR alone or CR LF is consumed as one break, and a
                            // non-LF byte after CR is pushed back.
                            case 13:
                                character = this.md_stream.ReadByte();
                                if ((character != 10) && (character != -1))
                                {
                                    this.md_stream.Seek((long) -1, SeekOrigin.Current);
                                }
                                break;

                            case 110:
                                token[index++] = 10;
                                break;

                            case 0x72:
                                token[index++] = 13;
                                break;

                            case 0x74:
                                token[index++] = 9;
                                break;

                            case 0x62:
                                token[index++] = 8;
                                break;

                            case 0x66:
                                token[index++] = 12;
                                break;

                            case 0x28:
                                token[index++] = 40;
                                break;

                            case 0x29:
                                token[index++] = 0x29;
                                break;

                            case 0x5c:
                                token[index++] = 0x5c;
                                break;

                            // Up to three digits are combined in base 8, so a backslash followed
                            // by 101 gives 1*64 + 0*8 + 1 = 65. A non-digit after one or two
                            // digits is pushed back, and values above 255 keep only their low byte
                            // when cast.
                            case 0x30:
                            case 0x31:
                            case 50:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                                octalValue = character - 0x30;
                                character = this.md_stream.ReadByte();
                                if ((character >= 0x30) && (character <= 0x39))
                                {
                                    octalValue = (octalValue * 8) + (character - 0x30);
                                    character = this.md_stream.ReadByte();
                                    if ((character >= 0x30) && (character <= 0x39))
                                    {
                                        octalValue = (octalValue * 8) + (character - 0x30);
                                    }
                                    else if (character != -1)
                                    {
                                        this.md_stream.Seek((long) -1, SeekOrigin.Current);
                                    }
                                }
                                else if (character != -1)
                                {
                                    this.md_stream.Seek((long) -1, SeekOrigin.Current);
                                }
                                token[index++] = (byte)octalValue;
                                break;

                            default:
                                token[index++] = (byte)character;
                                break;
                        }
                        continue;

                    default:
                        token[index++] = (byte)character;
                        continue;
                }
            }
            // The buffer filled before the closing parenthesis, so what fits is kept and the rest
            // of the string is discarded, leaving the stream just after it.
            if (length < 0)
            {
                length = index;
                SkipLiteralRest(depth);
            }
            return length;
        }

        /// <summary>
        /// Consumes bytes until depth open parentheses are balanced or the stream ends. A backslash
        /// skips the next byte, so an escaped ) does not close a level.
        /// </summary>
        private void SkipLiteralRest(int depth)
        {
            while (depth > 0)
            {
                int character = this.md_stream.ReadByte();
                if (character == -1)
                {
                    break;
                }
                if (character == 0x5c)
                {
                    if (this.md_stream.ReadByte() == -1)
                    {
                        break;
                    }
                }
                else if (character == 0x28)
                {
                    depth++;
                }
                else if (character == 0x29)
                {
                    depth--;
                }
            }
        }

        /// <summary>
        /// Reads a hex string body after the &lt; and returns the decoded byte count. Hex digits
        /// are taken in pairs, high then low, so 48 69 yields 0x48 and 0x69. Whitespace and any
        /// other non-hex byte are skipped, and &gt; or end of stream ends the string.
        /// </summary>
        internal int UncheckNode(byte[] token)
        {
            int index = 0;
            int length = -1;
            bool hasHighDigit = false;
            int highDigit = 0;
            int character = 0;
            while (index < token.Length)
            {
                character = this.md_stream.ReadByte();
                switch (character)
                {
                    case -1:
                        length = index;
                        index = token.Length;
                        continue;

                    case 0x30:
                    case 0x31:
                    case 50:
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
                    case 70:
                    case 0x61:
                    case 0x62:
                    case 0x63:
                    case 100:
                    case 0x65:
                    case 0x66:
                        // A hex digit breaks out of the switch to the pairing step below; every
                        // other case continues the loop.
                        break;

                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 0x20:
                        continue;

                    case 0x3e:
                        length = index;
                        index = token.Length;
                        continue;

                    default:
                        continue;
                }
                if (hasHighDigit)
                {
                    token[index++] = (byte)((highDigit * 0x10) + Register(character));
                }
                else
                {
                    highDigit = Register(character);
                }
                // hasHighDigit alternates so that every second digit completes a byte.
                hasHighDigit = !hasHighDigit;
            }
            // The buffer filled before >, so the reader skips ahead through the closing > and the
            // next token starts after the string.
            if (length < 0)
            {
                length = index;
                do
                {
                    character = this.md_stream.ReadByte();
                }
                while ((character != 0x3e) && (character != -1));
            }
            return length;
        }
    }
}
