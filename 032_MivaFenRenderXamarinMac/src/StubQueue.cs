/*
 * Reads PDF tokens from a PdfStream one byte at a time. RebuildSolution is the entry point: it
 * skips whitespace and % comments, then uses the token's first byte to pick a reader for names,
 * literal strings, hex strings or numbers, or it classifies a bare word against fixed keywords.
 * The token kind comes back through a DeploymentConverter out parameter. Each reader fills a
 * buffer supplied by the caller, returns the byte count and stops when the buffer is full. A byte
 * that ends a token but belongs to the next one is pushed back with Seek(-1, Current), so the
 * stream must support seeking.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StubQueue
    {
        /// <summary>
        /// Stores the stream that every instance reader consumes and seeks on. The class keeps no
        /// other state, so the token position is simply the stream position.
        /// </summary>
        internal StubQueue(PdfStream stream)
        {
            parent = stream;
        }

        private PdfStream parent;

        /// <summary>
        /// True for the byte values of 0-9, A-F and a-f.
        /// </summary>
        internal static bool ClearVector(int value)
        {
            if ((value >= 48 && value <= 57) || (value >= 65 && value <= 70) || (value >= 97 && value <= 102))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts a hex digit byte to 0-15, e.g. 'c' (99) gives 99-97+10 = 12. Any other value
        /// gives 0, so callers check the digit first.
        /// </summary>
        internal static int UpdateSelection(int value)
        {
            if (value >= 48 && value <= 57)
            {
                return value - 48;
            }

            if (value >= 65 && value <= 70)
            {
                return (value - 65) + 10;
            }

            if (value >= 97 && value <= 102)
            {
                return (value - 97) + 10;
            }

            return 0;
        }

        /// <summary>
        /// Maps a bare word to a keyword kind by comparing its first length bytes exactly. The
        /// first byte narrows the candidates and length chooses among them, so only whole matches
        /// count.
        /// </summary>
        internal static DeploymentConverter IncreaseDevice(byte[] buffer, int length)
        {
            // An empty word skips all checks and falls through to idHandle.
            if (length > 0)
            {
                switch (buffer[0])
                {
                    // The single byte R.
                    case 82:
                        if (length == 1)
                        {
                            if (buffer[0] == 82)
                            {
                                return DeploymentConverter.messageCount;
                            }
                        }
                        break;

                    // true with 4 bytes, or trailer with 7.
                    case 116:
                        if (length == 4)
                        {
                            if (buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
                            {
                                return DeploymentConverter.cancelID;
                            }
                        }
                        else if (length == 7)
                        {
                            if (buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
                            {
                                return DeploymentConverter.pathSet;
                            }
                        }
                        break;

                    // false.
                    case 102:
                        if (length == 5)
                        {
                            if (buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
                            {
                                return DeploymentConverter.versionPosition;
                            }
                        }
                        break;

                    // null.
                    case 110:
                        if (length == 4)
                        {
                            if (buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
                            {
                                return DeploymentConverter.lastFilter;
                            }
                        }
                        break;

                    // obj.
                    case 111:
                        if (length == 3)
                        {
                            if (buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
                            {
                                return DeploymentConverter.namesInstance;
                            }
                        }
                        break;

                    // endobj with 6 bytes, or endstream with 9.
                    case 101:
                        if (length == 6)
                        {
                            if (buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
                            {
                                return DeploymentConverter.pathInitialized;
                            }
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
                            {
                                return DeploymentConverter.userDataHeader;
                            }
                        }
                        break;

                    // stream with 6 bytes, or startxref with 9.
                    case 115:
                        if (length == 6)
                        {
                            if (buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
                            {
                                return DeploymentConverter.activePropStore;
                            }
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
                            {
                                return DeploymentConverter.urlEnabled;
                            }
                        }
                        break;

                    // xref.
                    case 120:
                        if (length == 4)
                        {
                            if (buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
                            {
                                return DeploymentConverter.queryToken;
                            }
                        }
                        break;
                }
            }

            // Any other word, including a prefix such as tru, is idHandle.
            return DeploymentConverter.idHandle;
        }

        /// <summary>
        /// Skips whitespace, as tested by AspectInvoker.IncreaseDevice, and leaves the stream on
        /// the first other byte. The loop has to read that byte to see it, so the byte is pushed
        /// back.
        /// </summary>
        internal void CheckNode()
        {
            int value;
            do
            {
                value = parent.ReadByte();
            }
            while (AspectInvoker.IncreaseDevice(value));

            // At end of stream no byte was consumed, and a Seek(-1) would step back onto the last
            // real byte.
            if (value != -1)
            {
                long position = parent.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips to the end of the line, consuming the LF or CR that ends it, or stops at end of
        /// stream. After a CR LF pair the LF remains and is read later as whitespace.
        /// RebuildSolution uses this for % comments.
        /// </summary>
        internal void OrderMenuItem()
        {
            int value;
            do
            {
                value = parent.ReadByte();
            }
            while (value != 0x0a && value != 0x0d && value != -1);
        }

        /// <summary>
        /// Reads a number that starts at the current byte into buffer and returns its length. A
        /// sign or digit starts the integer part. A '.' at the start or later switches to the
        /// fraction part and sets type to parentFilter; otherwise type stays activeOptions.
        /// Example: -12.5 followed by a space stores the five bytes -12.5, sets parentFilter and
        /// leaves the space next. buffer must hold at least one byte.
        /// </summary>
        internal int BuildAspect(byte[] buffer, out DeploymentConverter type)
        {
            int length = 0;
            type = DeploymentConverter.activeOptions;

            bool hasFraction = false;
            bool hasInteger = false;

            int value = parent.ReadByte();
            if (value != -1)
            {
                switch (value)
                {
                    case (byte)'.':
                        buffer[length++] = (byte)value;
                        type = DeploymentConverter.parentFilter;
                        hasFraction = true;
                        break;

                    case 43:
                    case 45:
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
                        buffer[length++] = (byte)value;
                        hasInteger = true;
                        break;

                    // Not a number start: the byte is pushed back, and 0 is returned with type
                    // activeOptions.
                    default:
                        parent.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            if (hasInteger)
            {
                bool integerDone = false;

                // Stops once the buffer is full; any further digits stay in the stream.
                while (length < buffer.Length)
                {
                    value = parent.ReadByte();
                    if (value != -1)
                    {
                        switch (value)
                        {
                            case (byte)'.':
                                buffer[length++] = (byte)value;
                                type = DeploymentConverter.parentFilter;
                                hasFraction = true;
                                integerDone = true;
                                break;

                            // Signs are accepted anywhere in the integer part, so 1-2 is stored as
                            // three bytes.
                            case 43:
                            case 45:
                                buffer[length++] = (byte)value;
                                break;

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
                                buffer[length++] = (byte)value;
                                break;

                            // Any other byte ends the number and is pushed back for the next
                            // token.
                            default:
                                long position = parent.Seek(-1, System.IO.SeekOrigin.Current);
                                integerDone = true;
                                break;
                        }
                    }
                    else
                    {
                        integerDone = true;
                    }

                    if (integerDone)
                    {
                        break;
                    }
                }
            }

            if (hasFraction)
            {
                bool fractionDone = false;
                while (length < buffer.Length)
                {
                    value = parent.ReadByte();
                    if (value != -1)
                    {
                        // A '-' inside the fraction is consumed and dropped; it is neither stored
                        // nor treated as the end.
                        if (value != 0x2d)
                        {
                            if (value >= (byte)'0' && value <= (byte)'9')
                            {
                                buffer[length++] = (byte)value;
                            }
                            else
                            {
                                // Any non-digit ends the fraction and is pushed back.
                                long position = parent.Seek(-1, System.IO.SeekOrigin.Current);
                                fractionDone = true;
                            }
                        }
                    }
                    else
                    {
                        fractionDone = true;
                    }

                    if (fractionDone)
                    {
                        break;
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Stores value only while there is room and returns the new length; when the buffer is
        /// full, the byte is dropped. Used where one step can write up to three bytes.
        /// </summary>
        private static int AppendByte(byte[] buffer, int length, byte value)
        {
            if (length < buffer.Length)
            {
                buffer[length++] = value;
            }

            return length;
        }

        /// <summary>
        /// Reads a name or bare word into buffer, decoding #xx hex escapes, and returns its length.
        /// Whitespace, delimiters and '%' end it and are pushed back, and end of stream ends it
        /// too. Example: with the stream after '/' at A#20B followed by a space, it stores 'A',
        /// 0x20, 'B', returns 3 and leaves the space next.
        /// </summary>
        internal int CheckVector(byte[] buffer)
        {
            int length = 0;
            bool done = false;

            // A plain or decoded byte needs one slot, which this bound guarantees; writes of
            // several bytes go through AppendByte.
            while (length < buffer.Length)
            {
                int value = parent.ReadByte();
                switch (value)
                {
                    case -1:
                        {
                            done = true;
                        }
                        break;

                    // Token terminators: whitespace, '%' and the delimiters.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case 37:
                    case 40:
                    case 41:
                    case 47:
                    case 60:
                    case 62:
                    case 91:
                    case 93:
                    case 123:
                    case 125:
                        {
                            long position = parent.Seek(-1, System.IO.SeekOrigin.Current);
                            done = true;
                        }
                        break;

                    // A '#' starts a two-digit hex escape. high holds the first digit shifted into
                    // the upper nibble and value the second digit; both stay -1 until read.
                    case 35:
                        {
                            bool isHex = true;
                            int high = -1;

                            value = -1;

                            int first = parent.ReadByte();
                            switch (first)
                            {
                                // End of stream right after '#' ends the word.
                                case -1:
                                    {
                                        length = AppendByte(buffer, length, (byte)'#');
                                        length = AppendByte(buffer, length, (byte)first);
                                        done = true;
                                    }
                                    break;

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
                                        // Upper nibble, e.g. 'f' gives (5+10)<<4 = 240; a second
                                        // digit 'f' then adds 15, giving 0xFF.
                                        high = (first - 48) << 4;
                                    }
                                    break;

                                case 97:
                                case 98:
                                case 99:
                                case 100:
                                case 101:
                                case 102:
                                    {
                                        high = ((first - 97) + 10) << 4;
                                    }
                                    break;

                                case 65:
                                case 66:
                                case 67:
                                case 68:
                                case 69:
                                case 70:
                                    {
                                        high = ((first - 65) + 10) << 4;
                                    }
                                    break;

                                // Not a hex digit: '#' and this byte are kept as read, and no
                                // second digit is read.
                                default:
                                    {
                                        length = AppendByte(buffer, length, (byte)'#');
                                        length = AppendByte(buffer, length, (byte)first);
                                        isHex = false;
                                    }
                                    break;
                            }

                            if (!done && isHex)
                            {
                                int second = parent.ReadByte();

                                switch (second)
                                {
                                    // End of stream after one digit keeps '#' and that digit, and
                                    // ends the word.
                                    case -1:
                                        {
                                            length = AppendByte(buffer, length, (byte)'#');
                                            length = AppendByte(buffer, length, (byte)first);
                                            done = true;
                                        }
                                        break;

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
                                            value = second - 48;
                                        }
                                        break;

                                    case 97:
                                    case 98:
                                    case 99:
                                    case 100:
                                    case 101:
                                    case 102:
                                        {
                                            value = (second - 97) + 10;
                                        }
                                        break;

                                    case 65:
                                    case 66:
                                    case 67:
                                    case 68:
                                    case 69:
                                    case 70:
                                        {
                                            value = (second - 65) + 10;
                                        }
                                        break;

                                    // Invalid second digit: all three bytes are kept as read.
                                    default:
                                        {
                                            length = AppendByte(buffer, length, (byte)'#');
                                            length = AppendByte(buffer, length, (byte)first);
                                            length = AppendByte(buffer, length, (byte)second);
                                        }
                                        break;
                                }
                            }

                            // Only a complete pair produces a byte. On every other path the raw
                            // bytes were already appended above, so nothing is added here.
                            if (!done && high != -1)
                            {
                                if (value != -1)
                                {
                                    buffer[length++] = (byte)(high + value);
                                }
                            }
                        }
                        break;

                    // Any other byte is part of the word as it is.
                    default:
                        {
                            buffer[length++] = (byte)value;
                        }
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
        /// Reads a literal string whose opening '(' has already been consumed and returns the
        /// decoded length. depth starts at 1 for that '('. Unescaped inner parentheses change it
        /// and are kept, and the ')' that brings it to 0 is consumed but not stored. If the buffer
        /// fills first, buffer.Length is returned and the rest of the string stays unread.
        /// </summary>
        internal int NavigateGroup(byte[] buffer)
        {
            int position = 0;
            int length = buffer.Length;

            int depth = 1;

            int octal = 0;

            int value = 0;

            while (position < buffer.Length)
            {
                value = parent.ReadByte();

                switch (value)
                {
                    // End of stream returns what was read so far.
                    case -1:
                        {
                            length = position;
                            position = buffer.Length;
                        }
                        break;

                    case 40:
                        {
                            depth++;

                            buffer[position++] = (byte)value;
                        }
                        break;

                    case 41:
                        {
                            depth--;

                            if (depth == 0)
                            {
                                length = position;
                                position = buffer.Length;
                            }
                            else
                            {
                                buffer[position++] = (byte)value;
                            }
                        }
                        break;

                    // Backslash escapes: \n \r \t \b \f and the escaped parentheses and backslash
                    // map to their bytes. A backslash before a line end drops both, and any other
                    // escaped byte is kept without the backslash.
                    case 92:
                        {
                            value = parent.ReadByte();

                            switch (value)
                            {
                                case -1:
                                    {
                                        length = position;
                                        position = buffer.Length;
                                    }
                                    break;

                                // Backslash followed by LF is a line continuation and adds
                                // nothing.
                                case 10:
                                    break;

                                case 110:
                                    {
                                        buffer[position++] = 0x0a;
                                    }
                                    break;

                                case 114:
                                    {
                                        buffer[position++] = 0x0d;
                                    }
                                    break;

                                case 116:
                                    {
                                        buffer[position++] = 0x09;
                                    }
                                    break;

                                case 98:
                                    {
                                        buffer[position++] = 0x08;
                                    }
                                    break;

                                case 102:
                                    {
                                        buffer[position++] = 0x0c;
                                    }
                                    break;

                                case 40:
                                    {
                                        buffer[position++] = (byte)'(';
                                    }
                                    break;

                                case 41:
                                    {
                                        buffer[position++] = (byte)')';
                                    }
                                    break;

                                case 92:
                                    {
                                        buffer[position++] = (byte)'\\';
                                    }
                                    break;

                                // Up to three digits are combined in base 8, e.g. \101 gives
                                // 1*64+0*8+1 = 65. A shorter run stops at the first non-digit,
                                // which is pushed back.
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
                                        octal = value - 48;

                                        value = parent.ReadByte();
                                        if (value >= 48 && value <= 57)
                                        {
                                            octal = (octal * 8) + (value - 48);

                                            value = parent.ReadByte();
                                            if (value >= 48 && value <= 57)
                                            {
                                                octal = (octal * 8) + (value - 48);
                                            }
                                            else
                                            {
                                                if (value != -1)
                                                {
                                                    long streamPosition = parent.Seek(-1, System.IO.SeekOrigin.Current);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (value != -1)
                                            {
                                                long streamPosition = parent.Seek(-1, System.IO.SeekOrigin.Current);
                                            }
                                        }

                                        // Only the low byte is kept, so \777 (511) becomes 0xFF.
                                        buffer[position++] = (byte)octal;
                                    }
                                    break;

                                // Backslash followed by CR, with an optional LF after it, is also
                                // a continuation; any byte other than LF after the CR is pushed
                                // back.
                                case 13:
                                    {
                                        value = parent.ReadByte();
                                        if (value != 0x0a && value != -1)
                                        {
                                            long streamPosition = parent.Seek(-1, System.IO.SeekOrigin.Current);
                                        }
                                    }
                                    break;

                                default:
                                    {
                                        buffer[position++] = (byte)value;
                                    }
                                    break;
                            }
                        }
                        break;

                    default:
                        buffer[position++] = (byte)value;
                        break;
                }
            }

            return length;
        }

        /// <summary>
        /// Reads a hex string whose opening '&lt;' has been consumed and returns the decoded
        /// length. Whitespace is skipped, each pair of hex digits becomes one byte, and '&gt;' ends
        /// the string. Bytes not listed in the switch are ignored. Example: 48 65&gt; gives 0x48,
        /// 0x65 and returns 2.
        /// </summary>
        internal int FindPane(byte[] buffer)
        {
            int position = 0;
            int length = buffer.Length;

            bool hasHigh = false;
            int high = 0;

            while (position < buffer.Length)
            {
                int value = parent.ReadByte();

                switch (value)
                {
                    case -1:
                        {
                            length = position;
                            position = buffer.Length;
                        }
                        break;

                    // Whitespace between digits is skipped without breaking a pair.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        break;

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
                    case 97:
                    case 98:
                    case 99:
                    case 100:
                    case 101:
                    case 102:
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                        {
                            // high holds a pair's first digit until the second arrives; hasHigh
                            // flips on every digit.
                            if (hasHigh)
                            {
                                buffer[position] = (byte)((high * 16) + UpdateSelection(value));
                                position++;
                            }
                            else
                            {
                                high = UpdateSelection(value);
                            }

                            hasHigh = !hasHigh;
                        }
                        break;

                    // '>' ends the string; a single pending digit left by an odd digit count is
                    // not stored.
                    case 62:
                        {
                            length = position;
                            position = buffer.Length;
                        }
                        break;
                }
            }

            return length;
        }

        /// <summary>
        /// Reads the next token, returns its byte length and sets the kind in type. Whitespace and
        /// comments are skipped inside the loop. Delimiter tokens return length 0; names, strings,
        /// numbers and words return what their reader stored. A lone ')' or a single '&gt;' returns
        /// -1 with currentNames.
        /// </summary>
        internal int RebuildSolution(byte[] buffer, out DeploymentConverter type)
        {
            int length = 0;
            int value = 0;
            bool reading = true;

            while (reading)
            {
                value = parent.ReadByte();

                switch (value)
                {
                    // Whitespace: CheckNode skips the rest of the run, then the loop reads the
                    // next byte.
                    case 0:
                    case 9:
                    case 32:
                    case 10:
                    case 12:
                    case 13:
                        {
                            CheckNode();
                            break;
                        }

                    // End of stream: variableHandle with length 0.
                    case -1:
                        {
                            type = DeploymentConverter.variableHandle;
                            return length;
                        }

                    // A % comment runs to the end of the line.
                    case 37:
                        {
                            OrderMenuItem();
                            break;
                        }

                    // The '/' is already consumed, so the name reader gets only the bytes after
                    // it.
                    case 47:
                        {
                            length = CheckVector(buffer);
                            type = DeploymentConverter.lastAddress;
                            return length;
                        }

                    // Literal string; the '(' is already consumed, as NavigateGroup expects.
                    case 40:
                        {
                            length = NavigateGroup(buffer);
                            type = DeploymentConverter.currentAddress;
                            return length;
                        }

                    case 41:
                        {
                            type = DeploymentConverter.currentNames;
                            reading = false;
                        }
                        break;

                    // Two '<' in a row give uriCount with length 0. A single '<' starts a hex
                    // string, so the byte after it is pushed back for FindPane.
                    case 60:
                        {
                            value = parent.ReadByte();
                            if (value == 60)
                            {
                                type = DeploymentConverter.uriCount;
                            }
                            else
                            {
                                parent.Seek(-1, System.IO.SeekOrigin.Current);

                                length = FindPane(buffer);
                                type = DeploymentConverter.currentAddress;
                            }
                            return length;
                        }

                    // Two '>' give parentLine; a single '>' ends the loop with -1.
                    case 62:
                        {
                            value = parent.ReadByte();
                            if (value == 62)
                            {
                                type = DeploymentConverter.parentLine;
                                return length;
                            }
                            else
                            {
                                type = DeploymentConverter.currentNames;
                                reading = false;
                            }
                        }
                        break;

                    // Brackets and braces return length 0, each with its own kind.
                    case 91:
                        {
                            type = DeploymentConverter.handlerPosition;
                            return length;
                        }

                    case 93:
                        {
                            type = DeploymentConverter.firstAddress;
                            return length;
                        }

                    case 123:
                        {
                            type = DeploymentConverter.currentWrapper;
                            return length;
                        }

                    case 125:
                        {
                            type = DeploymentConverter.nameHeader;
                            return length;
                        }

                    // Sign, '.' or digit: pushed back so BuildAspect sees the number's first
                    // character.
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
                            parent.Seek(-1, System.IO.SeekOrigin.Current);

                            length = BuildAspect(buffer, out type);

                            return length;
                        }

                    // Any other byte starts a bare word. It is pushed back, read up to a
                    // terminator by CheckVector and matched against the keywords, giving idHandle
                    // when none matches.
                    default:
                        {
                            parent.Seek(-1, System.IO.SeekOrigin.Current);

                            length = CheckVector(buffer);
                            type = IncreaseDevice(buffer, length);

                            return length;
                        }
                }
            }

            // Reached only through a lone ')' or a single '>'.
            type = DeploymentConverter.currentNames;

            return -1;
        }
    }
}
