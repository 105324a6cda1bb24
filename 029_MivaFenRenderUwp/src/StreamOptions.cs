/*
 * Splits a byte stream into PDF-style tokens: numbers, names, literal and hex strings, keywords,
 * and the delimiters for arrays, dictionaries and braces. SelectImage is the entry point. It skips
 * whitespace and comments, looks at the first significant byte, and hands off to one reader per
 * token form; each reader fills a caller-supplied buffer and returns how many bytes it wrote. The
 * only state shared between calls is the position of the wrapped stream: each reader consumes its
 * token and uses Seek(-1, SeekOrigin.Current) to give back the byte that ended it, so the next
 * call starts exactly there. Token kinds come back as BuilderManager values through an out
 * parameter.
 */
using MivaFen;
using MivaFen.Core;
using System.IO;

namespace MivaFen.Render.Uwp {
    internal class StreamOptions {
        /// <summary>
        /// The single stream every reader consumes. Its position is the lexer's only state between
        /// calls, and it must support stepping back one byte with Seek.
        /// </summary>
        private PdfStream currentCaption;
        /// <summary>
        /// Wraps the stream to be tokenized; reading starts at its current position.
        /// </summary>
        internal StreamOptions(PdfStream currentCaption) {
            this.currentCaption = currentCaption;
        }
        /// <summary>
        /// Reports whether a character code is an ASCII hex digit: 48–57 are '0'–'9', 65–70 are
        /// 'A'–'F' and 97–102 are 'a'–'f'. Any other value, including -1 for end of stream, gives
        /// false.
        /// </summary>
        internal static bool RegisterToolbox(int currentCaption) {
            switch (currentCaption) {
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
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:
                    return (true);
                default:
                    return (false);
            }
        }
        /// <summary>
        /// Converts an ASCII hex digit to its value: 'c' (99) gives 99 - 97 + 10 = 12, and '7' (55)
        /// gives 7. A non-hex code returns 0, the same as '0', so callers must check the byte
        /// first; PrintProject does this by calling it only from its hex-digit cases.
        /// </summary>
        internal static int ViewResource(int currentCaption) {
            switch (currentCaption) {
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
                    return (currentCaption - 48);
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                    return (currentCaption - 65 + 10);
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:
                    return (currentCaption - 97 + 10);
                default:
                    return (0);
            }
        }
        /// <summary>
        /// Maps the first filterCount bytes of the buffer to a keyword kind, comparing
        /// case-sensitively, so "true" matches but "True" does not. Bytes past filterCount are
        /// ignored, which lets SelectImage pass a reused buffer with the count AddEmulator
        /// returned. Anything unmatched falls through to wrapperDisposed, and a zero count never
        /// indexes the buffer.
        /// </summary>
        internal static BuilderManager SearchRegistry(byte[] currentCaption, int filterCount ) {
            if (filterCount > 0) {
                char buffer = (char)currentCaption[0];
                // Switching on the first byte narrows the candidates; the length and every byte
                // must then match exactly.
                switch (buffer) {
                    case 'f':
                        if (filterCount == 5 && currentCaption[0] == (byte)'f' && currentCaption[1] == (byte)'a' &&
                            currentCaption[2] == (byte)'l' && currentCaption[3] == (byte)'s' &&
                            currentCaption[4] == (byte)'e') {
                            return (BuilderManager.queryHeader);
                        }
                        break;
                    case 't':
                        if (filterCount == 4 && currentCaption[0] == (byte)'t' && currentCaption[1] == (byte)'r' &&
                            currentCaption[2] == (byte)'u' && currentCaption[3] == (byte)'e') {
                            return (BuilderManager.keywordsInstance);
                        }
                        // "true" and "trailer" share a first byte, so the length test tells them
                        // apart before any bytes are compared.
                        if (filterCount == 7 && currentCaption[0] == (byte)'t' && currentCaption[1] == (byte)'r' &&
                            currentCaption[2] == (byte)'a' && currentCaption[3] == (byte)'i' &&
                            currentCaption[4] == (byte)'l' && currentCaption[5] == (byte)'e' &&
                            currentCaption[6] == (byte)'r') {
                            return (BuilderManager.containerCount);
                        }
                        break;
                    case 'n':
                        if (filterCount == 4 && currentCaption[0] == (byte)'n' && currentCaption[1] == (byte)'u' &&
                            currentCaption[2] == (byte)'l' && currentCaption[3] == (byte)'l') {
                            return (BuilderManager.previousVariable);
                        }
                        break;
                    // 'R' is the only one-byte keyword and matches only when the token is exactly
                    // that single byte.
                    case 'R':
                        if (filterCount == 1 && currentCaption[0] == (byte)'R') {
                            return (BuilderManager.filterInitialized);
                        }
                        break;
                    case 'o':
                        if (filterCount == 3 && currentCaption[0] == (byte)'o' && currentCaption[1] == (byte)'b' &&
                            currentCaption[2] == (byte)'j') {
                            return (BuilderManager.childSession);
                        }
                        break;
                    case 'e':
                        if (filterCount == 6 && currentCaption[0] == (byte)'e' && currentCaption[1] == (byte)'n' &&
                            currentCaption[2] == (byte)'d' && currentCaption[3] == (byte)'o' &&
                            currentCaption[4] == (byte)'b' && currentCaption[5] == (byte)'j') {
                            return (BuilderManager.timerID);
                        }
                        // "endobj" and "endstream" both start with 'e' and differ in length, 6
                        // against 9.
                        if (filterCount == 9 && currentCaption[0] == (byte)'e' && currentCaption[1] == (byte)'n' &&
                            currentCaption[2] == (byte)'d' && currentCaption[3] == (byte)'s' &&
                            currentCaption[4] == (byte)'t' && currentCaption[5] == (byte)'r' &&
                            currentCaption[6] == (byte)'e' && currentCaption[7] == (byte)'a' &&
                            currentCaption[8] == (byte)'m') {
                            return (BuilderManager.userDataToken);
                        }
                        break;
                    case 's':
                        if (filterCount == 6 && currentCaption[0] == (byte)'s' && currentCaption[1] == (byte)'t' &&
                            currentCaption[2] == (byte)'r' && currentCaption[3] == (byte)'e' &&
                            currentCaption[4] == (byte)'a' && currentCaption[5] == (byte)'m') {
                            return (BuilderManager.previousLine);
                        }
                        // "stream" and "startxref" both start with 's' and differ in length, 6
                        // against 9.
                        if (filterCount == 9 && currentCaption[0] == (byte)'s' && currentCaption[1] == (byte)'t' &&
                            currentCaption[2] == (byte)'a' && currentCaption[3] == (byte)'r' &&
                            currentCaption[4] == (byte)'t' && currentCaption[5] == (byte)'x' &&
                            currentCaption[6] == (byte)'r' && currentCaption[7] == (byte)'e' &&
                            currentCaption[8] == (byte)'f') {
                            return (BuilderManager.dataInitialized);
                        }
                        break;
                    case 'x':
                        if (filterCount == 4 && currentCaption[0] == (byte)'x' && currentCaption[1] == (byte)'r' &&
                            currentCaption[2] == (byte)'e' && currentCaption[3] == (byte)'f') {
                            return (BuilderManager.lastWindow);
                        }
                        break;
                }
            }
            return (BuilderManager.wrapperDisposed);
        }
        /// <summary>
        /// Skips a run of bytes for which ReferenceType.SearchRegistry returns true, then steps
        /// back one so the first byte that failed the test is the next one read. At end of stream
        /// ReadByte returns -1 and consumes nothing, so no step back is made.
        /// </summary>
        internal void SaveIcon() {
            int vectorSize;
            bool emitter;
            do {
                vectorSize = this.currentCaption.ReadByte();
                emitter = ReferenceType.SearchRegistry(vectorSize);
            } while (emitter);
            if (vectorSize != -1) {
                this.currentCaption.Seek(-1, SeekOrigin.Current);
            }
        }
        /// <summary>
        /// Discards the rest of a comment line by reading until it has consumed a '\n' or '\r', or
        /// reaches end of stream. Only the first terminator is consumed, so in "\r\n" the '\n' is
        /// left for SelectImage, which treats it as whitespace on its next pass.
        /// </summary>
        internal void EditClient() {
            int vectorSize;
            do {
                vectorSize = this.currentCaption.ReadByte();
                if (vectorSize == '\n') {
                    break;
                }
            } while (vectorSize != '\r' && vectorSize != -1);
        }
        /// <summary>
        /// Reads a numeric token into the buffer and returns its byte count. The kind starts as
        /// BuilderManager.currentCaption and becomes BuilderManager.filterCount once a '.' is read.
        /// Reading runs in up to three phases: a first byte, an integer part if that byte was a
        /// sign or digit, and a fraction part after a '.'. For "-12.5 " the buffer gets "-12.5",
        /// the result is 5, the kind is filterCount, and the space is the next byte read.
        /// </summary>
        internal int JoinIcon(byte[] currentCaption, out BuilderManager filterCount) {
            int operand = 0;
            filterCount = BuilderManager.currentCaption;
            bool messageSendStack = false;
            bool challengeSupports = false;
            // The first byte is stored without checking the buffer's length, so the buffer must
            // hold at least one byte.
            int vectorSize = this.currentCaption.ReadByte();
            if (vectorSize != -1) {
                switch (vectorSize) {
                    case '.':
                        currentCaption[operand++] = (byte)vectorSize;
                        filterCount = BuilderManager.filterCount;
                        messageSendStack = true;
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
                        currentCaption[operand++] = (byte)vectorSize;
                        challengeSupports = true;
                        break;
                    // Not a number start: the byte is given back and 0 is returned with the
                    // initial kind.
                    default:
                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }
            // Integer part. Further signs are stored like digits, and a '.' switches to the
            // fraction phase through messageSendStack.
            if (challengeSupports) {
                bool query = false;
                // Stops when the buffer is full, leaving the rest of the number unread in the
                // stream.
                for (; operand < currentCaption.Length; ) {
                    vectorSize = this.currentCaption.ReadByte();
                    if (vectorSize != -1) {
                        switch (vectorSize) {
                            case '.':
                                currentCaption[operand++] = (byte)vectorSize;
                                filterCount = BuilderManager.filterCount;
                                messageSendStack = true;
                                query = true;
                                break;
                            case '+':
                            case '-':
                                currentCaption[operand++] = (byte)vectorSize;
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
                                currentCaption[operand++] = (byte)vectorSize;
                                break;
                            default:
                                this.currentCaption.Seek(-1, SeekOrigin.Current);
                                query = true;
                                break;
                        }
                    }
                    else {
                        query = true;
                    }
                    if (query) {
                        break;
                    }
                }
            }
            // Fraction part, entered from a leading '.' or from one met in the integer part. Only
            // digits are stored, and a second '.' ends the number and is given back.
            if (messageSendStack) {
                bool query = false;
                for (; operand < currentCaption.Length; ) {
                    vectorSize = this.currentCaption.ReadByte();
                    if (vectorSize != -1) {
                        if (vectorSize != '-') {
                            if (vectorSize >= '0' && vectorSize <= '9') {
                                currentCaption[operand++] = (byte)vectorSize;
                            }
                            else {
                                this.currentCaption.Seek(-1, SeekOrigin.Current);
                                query = true;
                            }
                        }
                    }
                    else {
                        query = true;
                    }
                    if (query) {
                        break;
                    }
                }
            }
            return (operand);
        }
        /// <summary>
        /// Reads a regular token, such as a name after its '/' or a bare keyword, and returns the
        /// bytes stored. It stops at whitespace, a delimiter, end of stream or a full buffer, and
        /// pushes back the stopping whitespace or delimiter so SelectImage sees it next. A '#'
        /// followed by two hex digits is stored as one byte: "#41" gives (4 &lt;&lt; 4) + 1 = 65.
        /// </summary>
        internal int AddEmulator(byte[] currentCaption) {
            int operand = 0;
            bool emitter = false;
            for (; operand < currentCaption.Length; ) {
                int vectorSize = this.currentCaption.ReadByte();
                switch (vectorSize) {
                    case -1:
                        emitter = true;
                        break;
                    // These are the whitespace codes NUL, tab, line feed, form feed, carriage
                    // return and space.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case ' ':
                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                        emitter = true;
                        break;
                    case '(':
                    case ')':
                    case '<':
                    case '>':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                    case '/':
                    case '%':
                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                        emitter = true;
                        break;
                    // Hex escape: vectorLength holds the high nibble already shifted, operand1
                    // holds the low nibble, and -1 in either means no valid digit was read.
                    case '#':
                        bool messageCallbackSize = true;
                        int vectorLength = -1;
                        int operand1 = -1;
                        int vector1 = this.currentCaption.ReadByte();
                        switch (vector1) {
                            case -1:
                                AppendByte(currentCaption, ref operand, (byte)'#');
                                AppendByte(currentCaption, ref operand, (byte)vector1);
                                emitter = true;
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
                                vectorLength = (vector1 - '0') << 4;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                vectorLength = (vector1 - 'a' + 10) << 4;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                vectorLength = (vector1 - 'A' + 10) << 4;
                                break;
                            // The byte after '#' is not hex, so '#' and that byte are kept as they
                            // are and no second digit is read.
                            default:
                                AppendByte(currentCaption, ref operand, (byte)'#');
                                AppendByte(currentCaption, ref operand, (byte)vector1);
                                messageCallbackSize = false;
                                break;
                        }
                        // The low digit is read only when the high digit was valid and the stream
                        // has not ended.
                        if (!emitter) {
                            if (messageCallbackSize) {
                                int vector2 = this.currentCaption.ReadByte();
                                switch (vector2) {
                                    case -1:
                                        AppendByte(currentCaption, ref operand, (byte)'#');
                                        AppendByte(currentCaption, ref operand, (byte)vector1);
                                        emitter = true;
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
                                        operand1 = vector2 - '0';
                                        break;
                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        operand1 = vector2 - 'a' + 10;
                                        break;
                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        operand1 = vector2 - 'A' + 10;
                                        break;
                                    // An invalid second digit leaves operand1 at -1, so all three
                                    // bytes are stored literally and no decoded byte is added.
                                    default:
                                        AppendByte(currentCaption, ref operand, (byte)'#');
                                        AppendByte(currentCaption, ref operand, (byte)vector1);
                                        AppendByte(currentCaption, ref operand, (byte)vector2);
                                        break;
                                }
                            }
                        }
                        // Both nibbles are valid: for "#2F", vectorLength is 2 << 4 = 32 and
                        // operand1 is 15, so 47 is stored.
                        if (!emitter && operand1 != -1 && vectorLength != -1) {
                            AppendByte(currentCaption, ref operand, (byte)(vectorLength + operand1));
                        }
                        break;
                    default:
                        currentCaption[operand++] = (byte)vectorSize;
                        break;
                }
                if (emitter) {
                    break;
                }
            }
            return (operand);
        }
        /// <summary>
        /// Stores a byte only if there is room, so the up to three bytes an escape writes in one
        /// pass cannot run past the buffer; any extra bytes are dropped.
        /// </summary>
        private static void AppendByte(byte[] currentCaption, ref int operand, byte vectorSize) {
            if (operand < currentCaption.Length) {
                currentCaption[operand++] = vectorSize;
            }
        }
        /// <summary>
        /// Reads a literal string whose opening '(' SelectImage has already consumed, which is why
        /// the nesting depth messageSendSize starts at 1. Balanced inner parentheses are kept as
        /// data; the ')' that brings the depth to 0 ends the string and is not stored. Returns the
        /// byte count, or the full buffer length when the buffer fills before the string ends.
        /// </summary>
        internal int ToggleControl(byte[] currentCaption) {
            int operand = 0;
            int vectorLength = currentCaption.Length;
            int messageSendSize = 1;
            int operand1 = 0;
            int vectorSize = 0;
            // End of stream and the closing ')' leave this loop by setting operand to the buffer
            // length, after vectorLength has recorded the real count.
            while (operand < currentCaption.Length) {
                vectorSize = this.currentCaption.ReadByte();
                switch (vectorSize) {
                    case -1:
                        vectorLength = operand;
                        operand = currentCaption.Length;
                        break;
                    case '(':
                        messageSendSize++;
                        currentCaption[operand++] = (byte)vectorSize;
                        break;
                    case ')':
                        messageSendSize--;
                        if (messageSendSize == 0) {
                            vectorLength = operand;
                            operand = currentCaption.Length;
                        } else {
                            currentCaption[operand++] = (byte)vectorSize;
                        }
                        break;
                    // Backslash escapes: known letters map to control bytes, an escaped
                    // parenthesis or backslash is stored as itself, and any other escaped byte is
                    // stored without its backslash.
                    case '\\':
                        vectorSize = this.currentCaption.ReadByte();
                        switch (vectorSize) {
                            case -1:
                                vectorLength = operand;
                                operand = currentCaption.Length;
                                break;
                            // A backslash before a line end joins the lines and stores nothing.
                            // For "\r\n" both bytes are consumed, while after a lone '\r' the next
                            // byte is given back.
                            case 10:
                                break;
                            case 13:
                                vectorSize = this.currentCaption.ReadByte();
                                if (vectorSize == '\n' || vectorSize == -1) {
                                    break;
                                }
                                this.currentCaption.Seek(-1, SeekOrigin.Current);
                                break;
                            case '(':
                                currentCaption[operand++] = (byte)'(';
                                break;
                            case ')':
                                currentCaption[operand++] = (byte)')';
                                break;
                            case '\\':
                                currentCaption[operand++] = (byte)'\\';
                                break;
                            case 'n':
                                currentCaption[operand++] = 10;
                                break;
                            case 'r':
                                currentCaption[operand++] = 13;
                                break;
                            case 't':
                                currentCaption[operand++] = 9;
                                break;
                            case 'b':
                                currentCaption[operand++] = 8;
                                break;
                            case 'f':
                                currentCaption[operand++] = 12;
                                break;
                            // Up to three digits are read as an octal code, each step multiplying
                            // by 8: "\101" gives (1*8 + 0)*8 + 1 = 65. A non-digit after fewer
                            // than three digits is pushed back, and the (byte) cast keeps only the
                            // low eight bits.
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
                                operand1 = vectorSize - '0';
                                vectorSize = this.currentCaption.ReadByte();
                                if (vectorSize >= '0' && vectorSize <= '9') {
                                    operand1 = operand1 * 8 + (vectorSize - '0');
                                    vectorSize = this.currentCaption.ReadByte();
                                    if (vectorSize >= '0' && vectorSize <= '9') {
                                        operand1 = operand1 * 8 + (vectorSize - '0');
                                    }
                                    else if (vectorSize != -1) {
                                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (vectorSize != -1) {
                                    this.currentCaption.Seek(-1, SeekOrigin.Current);
                                }
                                currentCaption[operand++] = (byte)operand1;
                                break;
                            default:
                                currentCaption[operand++] = (byte)vectorSize;
                                break;
                        }
                        break;
                    default:
                        currentCaption[operand++] = (byte)vectorSize;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (messageSendSize > 0 && (vectorSize = this.currentCaption.ReadByte()) != -1) {
                if (vectorSize == '\\')
                    this.currentCaption.ReadByte();
                else if (vectorSize == '(')
                    messageSendSize++;
                else if (vectorSize == ')')
                    messageSendSize--;
            }
            // For the input a(b)c) after the opening parenthesis, the depth goes 1, 2, 1, 0. The
            // buffer then holds "a(b)c", 5 is returned, and the stream is just past the final ')'.
            return (vectorLength);
        }
        /// <summary>
        /// Reads a hex string whose opening '&lt;' has been consumed, up to '&gt;'. Digits are
        /// taken in pairs: the first is held in operand1 as the high nibble and the second
        /// completes the byte, with messageSendStack marking which half is due. Any other byte,
        /// such as whitespace, is skipped. "48 65&gt;" stores 0x48 and 0x65 and returns 2. A final
        /// unpaired digit is dropped, so "486&gt;" returns 1.
        /// </summary>
        internal int PrintProject(byte[] currentCaption) {
            int operand = 0;
            int vectorLength = currentCaption.Length;
            bool messageSendStack = false;
            int operand1 = 0;
            int vectorSize = 0;
            while (operand < currentCaption.Length) {
                vectorSize = this.currentCaption.ReadByte();
                switch (vectorSize) {
                    case -1:
                        vectorLength = operand;
                        operand = currentCaption.Length;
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
                        if (messageSendStack) {
                            currentCaption[operand] = (byte)(operand1 * 16 + ViewResource(vectorSize));
                            operand++;
                        } else {
                            operand1 = ViewResource(vectorSize);
                        }
                        messageSendStack = !messageSendStack;
                        break;
                    // The closing '>' is consumed and not stored.
                    case '>':
                        vectorLength = operand;
                        operand = currentCaption.Length;
                        break;
                    default:
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            while (vectorLength == currentCaption.Length && vectorSize != -1 && vectorSize != '>')
                vectorSize = this.currentCaption.ReadByte();
            // Returns the stored byte count, or the buffer length if the buffer filled first.
            return (vectorLength);
        }
        /// <summary>
        /// Reads the next token, writing its bytes to the buffer and its kind to filterCount, and
        /// returns the byte count. Whitespace and '%' comments are skipped in a loop; any other
        /// first byte picks a reader or a delimiter kind and returns at once. Delimiters store no
        /// bytes and return 0. A stray ')' or a single '&gt;' reports rootManager and returns -1.
        /// </summary>
        internal int SelectImage(byte[] currentCaption, out BuilderManager filterCount) {
            int operand = 0;
            int vectorSize = 0;
            bool emitter = true;
            while (emitter) {
                vectorSize = this.currentCaption.ReadByte();
                switch (vectorSize) {
                    case -1:
                        // End of stream before any token gives kind containerEnabled with count 0.
                        filterCount = BuilderManager.containerEnabled;
                        return (operand);
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case ' ':
                        SaveIcon();
                        break;
                    case '%':
                        EditClient();
                        break;
                    // The '/' is consumed here, so the name's bytes are stored without it.
                    case '/':
                        operand = AddEmulator(currentCaption);
                        filterCount = BuilderManager.lineDisposed;
                        return (operand);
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
                        // The first byte is given back because JoinIcon decides the kind from it,
                        // including whether it is a '.'.
                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                        operand = JoinIcon(currentCaption, out filterCount);
                        return (operand);
                    // Literal and hex strings both report generatorEnabled; only their bytes
                    // differ.
                    case '(':
                        operand = ToggleControl(currentCaption);
                        filterCount = BuilderManager.generatorEnabled;
                        return (operand);
                    case ')':
                        filterCount = BuilderManager.rootManager;
                        emitter = false;
                        break;
                    // "<<" is a single token. Otherwise the byte after '<' is given back as the
                    // first byte of a hex string.
                    case '<':
                        vectorSize = this.currentCaption.ReadByte();
                        if (vectorSize == '<') {
                            filterCount = BuilderManager.messagePosition;
                        }
                        else {
                            this.currentCaption.Seek(-1, SeekOrigin.Current);
                            operand = PrintProject(currentCaption);
                            filterCount = BuilderManager.generatorEnabled;
                        }
                        return (operand);
                    // ">>" is a single token; a lone '>' clears emitter and falls through to the
                    // -1 result below.
                    case '>':
                        vectorSize = this.currentCaption.ReadByte();
                        if (vectorSize == '>') {
                            filterCount = BuilderManager.syncObjectHeader;
                            return (operand);
                        }
                        filterCount = BuilderManager.rootManager;
                        emitter = false;
                        break;
                    case '[':
                        filterCount = BuilderManager.valuesCollection;
                        return (operand);
                    case ']':
                        filterCount = BuilderManager.cancelCache;
                        return (operand);
                    case '{':
                        filterCount = BuilderManager.fontInitialized;
                        return (operand);
                    case '}':
                        filterCount = BuilderManager.generatorHeader;
                        return (operand);
                    // Any other byte starts a regular token. It is given back, the token is read,
                    // and its bytes are checked against the keyword table: "obj" yields
                    // childSession, and an unknown word yields wrapperDisposed with its bytes
                    // still in the buffer.
                    default:
                        this.currentCaption.Seek(-1, SeekOrigin.Current);
                        operand = AddEmulator(currentCaption);
                        filterCount = SearchRegistry(currentCaption, operand);
                        return (operand);
                }
            }
            // Reached only through the ')' and single '>' cases, which clear emitter.
            filterCount = BuilderManager.rootManager;
            return -1;
        }
    }
}
