/*
 * Splits a byte stream into PDF-style tokens. QuoteSymbol reads the first significant byte,
 * consumes whitespace and '%' comments, and hands off to a reader for names, literal strings, hex
 * strings, numbers or bare words. Each reader fills the caller's buffer and returns a length. All
 * readers share one stream and stop at a delimiter by seeking back one byte, so the next call
 * starts exactly on that byte. BuildXmlFile sorts bare words into BitmapCollection values, and
 * AddConnection and ViewProject test and convert hex digit characters.
 */
namespace MivaFen.Xamarin.iOS {
    using MivaFen.Core;

    internal class ProjectTable
    {
        /// <summary>
        /// Every instance method reads from this stream. Each one leaves the position just after
        /// the token it consumed, or on the delimiter that ended it.
        /// </summary>
        private PdfStream stream;

        internal ProjectTable(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Returns true only for the character codes of 0-9, A-F and a-f, which are the inputs for
        /// which ViewProject gives a real digit value; any other int, including -1 for end of
        /// stream, gives false.
        /// </summary>
        internal static bool AddConnection(int value)
        {
            return value >= (int)'0' && value <= (int)'9'
                || value >= (int)'A' && value <= (int)'F'
                || value >= (int)'a' && value <= (int)'f';
        }

        /// <summary>
        /// Converts one hex digit character by subtracting the base code of its range, so 'c' (99)
        /// gives 99 - 97 + 10 = 12 and '7' gives 7. Non-hex input returns 0, which looks the same
        /// as '0', so callers check the byte first with AddConnection or a case list.
        /// </summary>
        internal static int ViewProject(int value)
        {
            if (value >= (int)'0' && value <= (int)'9')
            {
                return value - (int)'0';
            }
            else if (value >= (int)'A' && value <= (int)'F')
            {
                return value - (int)'A' + 10;
            }
            else if (value >= (int)'a' && value <= (int)'f')
            {
                return value - (int)'a' + 10;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Matches the first length bytes of buffer against a fixed keyword set (R, true, trailer,
        /// false, null, obj, endobj, endstream, stream, startxref, xref). It switches on the first
        /// byte, then requires the exact length and every byte, so 'truex' or 'True' do not match.
        /// </summary>
        internal static BitmapCollection BuildXmlFile(byte[] buffer, int length)
        {
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case (byte)'R':
                        if (length == 1 && buffer[0] == 'R')
                            return BitmapCollection.fontPosition;

                        break;
                    case (byte)'t':
                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                            return BitmapCollection.previousCancel;

                        if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a'
                            && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                            return BitmapCollection.wrapperAvailable;

                        break;
                    case (byte)'f':
                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                            return BitmapCollection.childWrapper;

                        break;
                    case (byte)'n':
                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                            return BitmapCollection.queryCache;

                        break;
                    case (byte)'o':
                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                            return BitmapCollection.keywordsMap;

                        break;
                    case (byte)'e':
                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd'
                            && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                            return BitmapCollection.previousMessage;

                        if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd'
                            && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e'
                            && buffer[7] == 'a' && buffer[8] == 'm')
                            return BitmapCollection.reasonCount;

                        break;
                    case (byte)'s':
                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e'
                            && buffer[4] == 'a' && buffer[5] == 'm')
                            return BitmapCollection.colorMap;

                        if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r'
                            && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                            return BitmapCollection.queryLength;

                        break;
                    case (byte)'x':
                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                            return BitmapCollection.categoryLength;

                        break;
                }
            }

            // Reached for length 0 and for every word that is not an exact keyword match.
            return BitmapCollection.rootManager;
        }

        /// <summary>
        /// Consumes bytes for as long as ActivityProvider.BuildXmlFile accepts them, then steps
        /// back one byte so the first rejected byte is read again by whoever reads next.
        /// </summary>
        internal void UnregisterActivator()
        {
            int value;
            bool isWhiteSpace;

            while (true)
            {
                value = this.stream.ReadByte();
                isWhiteSpace = ActivityProvider.BuildXmlFile(value);

                if (!isWhiteSpace)
                {
                    break;
                }
            }

            // At end of stream the last read returned -1 and consumed nothing, so seeking back
            // here would land on the previous real byte.
            if (value != -1)
            {
                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Discards bytes up to and including the first LF (10) or CR (13), or until end of stream;
        /// QuoteSymbol calls this after '%' to drop the rest of the line. For a CR LF pair only the
        /// CR is consumed here, and the LF is left for QuoteSymbol's whitespace case.
        /// </summary>
        internal void ToggleServer()
        {
            int value;

            while (true)
            {
                value = this.stream.ReadByte();

                if (value == 10)
                {
                    break;
                }
                else if (value == 13)
                {
                    break;
                }
                else if (value == -1)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a number token into buffer and returns its length. A sign or digit starts the
        /// integer part, and a '.' switches tokenType from messageHandle to idLength and moves on
        /// to the fraction loop. For '-12.5 ' the bytes '-', '1' and '2' are stored, '.' is stored
        /// and ends the integer loop, '5' is stored, the space is pushed back, and the result is 5
        /// with idLength.
        /// </summary>
        internal int BatchBuildTreeNode(byte[] buffer, out BitmapCollection tokenType)
        {
            var position = 0;

            tokenType = BitmapCollection.messageHandle;
            var isReal = false;
            var isNumber = false;

            var value = this.stream.ReadByte();

            if (value != -1)
            {
                switch (value)
                {
                    case (int)'.':
                        buffer[position++] = (byte)value;
                        tokenType = BitmapCollection.idLength;
                        isReal = true;
                        break;
                    case (int)'-':
                    case (int)'+':
                    case (int)'0':
                    case (int)'1':
                    case (int)'2':
                    case (int)'3':
                    case (int)'4':
                    case (int)'5':
                    case (int)'6':
                    case (int)'7':
                    case (int)'8':
                    case (int)'9':
                        buffer[position++] = (byte)value;
                        isNumber = true;
                        break;
                    // Any other first byte is pushed back, and the method returns 0 with tokenType
                    // still messageHandle.
                    default:
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            // The integer loop stops on a non-digit (pushed back), on end of stream, on '.', or
            // when the buffer is full. Signs are accepted at any point in this loop, not only
            // first.
            if (isNumber)
            {
                var done = false;

                while (position < buffer.Length)
                {
                    value = this.stream.ReadByte();

                    if (value != -1)
                    {
                        switch (value)
                        {
                            // The '.' ends this loop but hands over to the fraction loop below, so
                            // only one decimal point is taken.
                            case (int)'.':
                                buffer[position++] = (byte)value;
                                tokenType = BitmapCollection.idLength;
                                isReal = true;
                                done = true;
                                break;
                            case (int)'-':
                            case (int)'+':
                                buffer[position++] = (byte)value;
                                break;
                            case (int)'0':
                            case (int)'1':
                            case (int)'2':
                            case (int)'3':
                            case (int)'4':
                            case (int)'5':
                            case (int)'6':
                            case (int)'7':
                            case (int)'8':
                            case (int)'9':
                                buffer[position++] = (byte)value;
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

            // The fraction loop stores digits until some other byte appears and pushes that byte
            // back. A '-' here is read and dropped; it is neither stored nor treated as the end.
            if (isReal)
            {
                var done = false;

                while (position < buffer.Length)
                {
                    value = this.stream.ReadByte();

                    if (value != -1)
                    {
                        if (value == (int)'-')
                            continue;

                        if (value >= (int)'0' && value <= (int)'9')
                        {
                            buffer[position++] = (byte)value;
                            continue;
                        }
                        else
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                            done = true;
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

            return position;
        }

        /// <summary>
        /// Reads a run of regular bytes (a name body or bare word) into buffer and returns the
        /// count stored. A '#' followed by two hex digits is decoded into one byte, so '#20' gives
        /// (2 &lt;&lt; 4) + 0 = 32.
        /// </summary>
        internal int LoadComponent(byte[] buffer)
        {
            var position = 0;
            var done = false;

            while (position < buffer.Length)
            {
                var value = this.stream.ReadByte();

                switch (value)
                {
                    case (int)'#':
                        var hasHexDigits = true;
                        var high = -1;
                        var low = -1;
                        // The first hex digit is stored already shifted into the high nibble, so
                        // 'A' gives 10 << 4 = 160.
                        var first = this.stream.ReadByte();

                        switch (first)
                        {
                            case (int)'0':
                            case (int)'1':
                            case (int)'2':
                            case (int)'3':
                            case (int)'4':
                            case (int)'5':
                            case (int)'6':
                            case (int)'7':
                            case (int)'8':
                            case (int)'9':
                                high = (first - (int)'0') << 4;
                                break;
                            case (int)'a':
                            case (int)'b':
                            case (int)'c':
                            case (int)'d':
                            case (int)'e':
                            case (int)'f':
                                high = (first - (int)'a' + 10) << 4;
                                break;
                            case (int)'A':
                            case (int)'B':
                            case (int)'C':
                            case (int)'D':
                            case (int)'E':
                            case (int)'F':
                                high = (first - (int)'A' + 10) << 4;
                                break;
                            // Reaching end of stream right after '#' ends the token.
                            case -1:
                                buffer[position++] = (byte)'#';
                                buffer[position++] = (byte)first;
                                done = true;
                                break;
                            // A non-hex byte after '#' is not an escape: '#' and that byte are
                            // kept as read, and reading continues.
                            default:
                                buffer[position++] = (byte)'#';
                                buffer[position++] = (byte)first;
                                hasHexDigits = false;
                                break;
                        }

                        if (done)
                        {
                            break;
                        }

                        if (hasHexDigits)
                        {
                            var second = this.stream.ReadByte();

                            switch (second)
                            {
                                case (int)'0':
                                case (int)'1':
                                case (int)'2':
                                case (int)'3':
                                case (int)'4':
                                case (int)'5':
                                case (int)'6':
                                case (int)'7':
                                case (int)'8':
                                case (int)'9':
                                    low = second - (int)'0';
                                    break;
                                case (int)'a':
                                case (int)'b':
                                case (int)'c':
                                case (int)'d':
                                case (int)'e':
                                case (int)'f':
                                    low = second - (int)'a' + 10;
                                    break;
                                case (int)'A':
                                case (int)'B':
                                case (int)'C':
                                case (int)'D':
                                case (int)'E':
                                case (int)'F':
                                    low = second - (int)'A' + 10;
                                    break;
                                case -1:
                                    buffer[position++] = (byte)'#';
                                    buffer[position++] = (byte)first;
                                    done = true;
                                    break;
                                // When only the second byte is not hex, all three bytes are stored
                                // as read, and no decoded byte is added because low stays -1.
                                default:
                                    buffer[position++] = (byte)'#';
                                    buffer[position++] = (byte)first;
                                    buffer[position++] = (byte)second;
                                    break;
                            }
                        }

                        // high or low stays -1 whenever either digit was missing, so a decoded
                        // byte is only written for a full two-digit escape.
                        if (done || high == -1 || low == -1)
                        {
                            break;
                        }

                        buffer[position++] = (byte)(high + low);
                        break;
                    // These bytes end the token without being consumed. Seeking back leaves them
                    // for QuoteSymbol's next call.
                    case (int)'\0':
                    case (int)'\t':
                    case (int)'\n':
                    case (int)'\f':
                    case (int)'\r':
                    case (int)'\x20':
                    case (int)'%':
                    case (int)'/':
                    case (int)'(':
                    case (int)')':
                    case (int)'<':
                    case (int)'>':
                    case (int)'[':
                    case (int)']':
                    case (int)'{':
                    case (int)'}':
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        done = true;
                        break;
                    case -1:
                        done = true;
                        break;
                    default:
                        buffer[position++] = (byte)value;
                        break;
                }

                if (done)
                {
                    break;
                }
            }

            return position;
        }

        /// <summary>
        /// Reads a literal string body and returns the decoded byte count. It is called after the
        /// opening '(' was already consumed, which is why depth starts at 1. Balanced inner
        /// parentheses are kept, and the matching ')' ends the string without being stored. For
        /// 'a(b)c)' the result is the 5 bytes 'a(b)c'.
        /// </summary>
        internal int SortProcess(byte[] buffer)
        {
            var position = 0;
            var length = buffer.Length;
            var depth = 1;
            var code = 0;
            var value = 0;

            // If the buffer fills before the closing ')', the stored bytes are kept and the rest
            // of the string is skipped below.
            while (position < buffer.Length)
            {
                value = this.stream.ReadByte();

                switch (value)
                {
                    // At end of stream the bytes read so far are kept, and setting position to the
                    // buffer length forces the loop to exit.
                    case -1:
                        length = position;
                        position = buffer.Length;
                        break;
                    case (int)'(':
                        depth++;
                        buffer[position++] = (byte)value;
                        break;
                    case (int)')':
                        // Only the parenthesis that brings depth back to 0 closes the string;
                        // inner ones are stored like ordinary bytes.
                        if (--depth == 0)
                        {
                            length = position;
                            position = buffer.Length;
                        }
                        else
                            buffer[position++] = (byte)value;

                        break;
                    // Named escapes map to their control or literal byte, and an unknown character
                    // is stored without its backslash. A backslash before a line end stores
                    // nothing.
                    case (int)'\\':
                        value = this.stream.ReadByte();

                        switch (value)
                        {
                            case -1:
                                length = position;
                                position = buffer.Length;
                                break;
                            // A CR LF pair after a backslash is consumed as one line break. For a
                            // lone CR, the byte read after it is pushed back.
                            case (int)'\r':
                                value = this.stream.ReadByte();

                                if (value == (int)'\n' || value == -1)
                                    break;

                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                break;
                            case (int)'\n':
                                break;
                            case (int)'n':
                                buffer[position++] = (byte)'\n';
                                break;
                            case (int)'r':
                                buffer[position++] = (byte)'\r';
                                break;
                            case (int)'t':
                                buffer[position++] = (byte)'\t';
                                break;
                            case (int)'b':
                                buffer[position++] = (byte)'\b';
                                break;
                            case (int)'f':
                                buffer[position++] = (byte)'\f';
                                break;
                            case (int)'(':
                                buffer[position++] = (byte)'(';
                                break;
                            case (int)')':
                                buffer[position++] = (byte)')';
                                break;
                            case (int)'\\':
                                buffer[position++] = (byte)'\\';
                                break;
                            default:
                                // Up to three decimal digit characters are combined in base 8,
                                // each step being code = code * 8 + digit, so '\101' gives (1 * 8
                                // + 0) * 8 + 1 = 65. The cast to byte keeps the low 8 bits. A
                                // non-digit that ends the run early is pushed back.
                                if (value >= (int)'0' && value <= (int)'9')
                                {
                                    code = value - (int)'0';
                                    value = this.stream.ReadByte();

                                    if (value >= (int)'0' && value <= (int)'9')
                                    {
                                        code = code * 8 + (value - (int)'0');
                                        value = this.stream.ReadByte();

                                        if (value >= (int)'0' && value <= (int)'9')
                                            code = code * 8 + (value - (int)'0');
                                        else if (value != -1)
                                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                    else if (value != -1)
                                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);

                                    buffer[position++] = (byte)code;
                                }
                                else
                                    buffer[position++] = (byte)value;
                                break;
                        }
                        break;
                    default:
                        buffer[position++] = (byte)value;
                        break;
                }
            }

            // A backslash makes the byte after it skipped too, so an escaped parenthesis does not
            // change depth. When the closing ')' was already found, depth is 0 and nothing more is
            // read.
            while (depth > 0 && (value = this.stream.ReadByte()) != -1)
            {
                if (value == (int)'\\')
                    this.stream.ReadByte();
                else if (value == (int)'(')
                    depth++;
                else if (value == (int)')')
                    depth--;
            }

            return length;
        }

        /// <summary>
        /// Decodes a hex string body until '&gt;' or end of stream. It is called after a '&lt;'
        /// that did not start '&lt;&lt;'. Digits pair into bytes with the high digit first, so
        /// '4a&gt;' gives (4 &lt;&lt; 4) + 10 = 74. Bytes that are not hex digits are skipped
        /// without breaking a pair. A final unpaired digit is never written.
        /// </summary>
        internal int ExitOptions(byte[] buffer)
        {
            var position = 0;
            var length = 0;
            var isSecondDigit = false;
            var high = 0;

            while (position < buffer.Length)
            {
                var value = this.stream.ReadByte();
                switch (value)
                {
                    case -1:
                        length = position;
                        position = buffer.Length;
                        break;
                    case (int)'0':
                    case (int)'1':
                    case (int)'2':
                    case (int)'3':
                    case (int)'4':
                    case (int)'5':
                    case (int)'6':
                    case (int)'7':
                    case (int)'8':
                    case (int)'9':
                    case (int)'A':
                    case (int)'B':
                    case (int)'C':
                    case (int)'D':
                    case (int)'E':
                    case (int)'F':
                    case (int)'a':
                    case (int)'b':
                    case (int)'c':
                    case (int)'d':
                    case (int)'e':
                    case (int)'f':
                        if (isSecondDigit)
                        {
                            buffer[position] = (byte)((high << 4) + ViewProject(value));
                            ++position;
                        }
                        else
                            high = ViewProject(value);

                        // isSecondDigit flips on every hex digit, so high is only combined with
                        // the next digit when that digit arrives.
                        isSecondDigit = !isSecondDigit;
                        break;
                    case (int)'>':
                        length = position;
                        position = buffer.Length;
                        break;
                }
            };
            return length;
        }

        /// <summary>
        /// Reads the next token and returns its length, with its kind in tokenType. Whitespace and
        /// '%' comments are consumed and the loop reads again; every other byte leads to a return.
        /// Single-byte delimiters and '&lt;&lt;' or '&gt;&gt;' return 0 without writing to buffer.
        /// A stray ')' or a lone '&gt;' returns -1 with idAvailable.
        /// </summary>
        internal int QuoteSymbol(byte[] buffer, out BitmapCollection tokenType)
        {
            int length = 0;
            int value = 0;
            var more = true;
            while (more)
            {
                value = this.stream.ReadByte();

                switch (value)
                {
                    // End of stream before any token gives reasonSet and length 0.
                    case -1:
                        tokenType = BitmapCollection.reasonSet;
                        return length;
                    case (int)'\x0':
                    case (int)'\t':
                    case (int)'\n':
                    case (int)'\x0c':
                    case (int)'\r':
                    case (int)'\x20':
                        // UnregisterActivator reads on from here, and the loop then reads the byte
                        // it left behind.
                        UnregisterActivator();
                        break;
                    case (int)'%':
                        ToggleServer();
                        break;
                    // The '/' is already consumed, so the name that LoadComponent stores does not
                    // include it.
                    case (int)'/':
                        length = LoadComponent(buffer);
                        tokenType = BitmapCollection.colorInitialized;
                        return length;
                    case (int)'(':
                        length = SortProcess(buffer);
                        tokenType = BitmapCollection.nextAddress;
                        return length;
                    case (int)')':
                        tokenType = BitmapCollection.idAvailable;
                        return -1;
                    // One byte of lookahead tells '<<' from a hex string. For a hex string that
                    // byte is pushed back so that ExitOptions sees the first digit. Literal
                    // strings and hex strings both report nextAddress.
                    case (int)'<':
                        value = this.stream.ReadByte();

                        if (value == (int)'<')
                        {
                            tokenType = BitmapCollection.activeId;
                            return length;
                        }
                        else
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                            length = ExitOptions(buffer);
                            tokenType = BitmapCollection.nextAddress;
                            return length;
                        }
                    // The byte after a lone '>' is consumed and not pushed back.
                    case (int)'>':
                        value = this.stream.ReadByte();

                        if (value == (int)'>')
                        {
                            tokenType = BitmapCollection.valuesInitialized;
                            return length;
                        }
                        else
                        {
                            tokenType = BitmapCollection.idAvailable;
                            return -1;
                        }
                    case (int)'[':
                        tokenType = BitmapCollection.queryPosition;
                        return length;
                    case (int)']':
                        tokenType = BitmapCollection.urlPosition;
                        return length;
                    case (int)'{':
                        tokenType = BitmapCollection.generatorInitialized;
                        return length;
                    case (int)'}':
                        tokenType = BitmapCollection.handlerToken;
                        return length;
                    // A sign, '.' or digit starts a number; anything else is read as a bare word
                    // and classified by BuildXmlFile. Both paths push the first byte back so the
                    // reader sees it.
                    default:
                        if (value == (int)'+' || value == (int)'-' || value == (int)'.'
                            || value >= (int)'0' && value <= (int)'9')
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                            length = BatchBuildTreeNode(buffer, out tokenType);
                            return length;
                        }
                        else
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                            length = LoadComponent(buffer);
                            tokenType = BuildXmlFile(buffer, length);
                            return length;
                        }
                }
            }

            tokenType = BitmapCollection.idAvailable;
            return -1;
        }
    }
}
