/*
 * Splits a PDF byte stream into tokens. SplitTextFile skips whitespace and '%' comments, then
 * chooses a reader by the first byte (name, literal or hex string, number, or bare word), and
 * reports a MenuManager type and the number of bytes written into the caller's buffer. All readers
 * share one PdfStream position and use Seek(-1, SeekOrigin.Current) to put back the byte that
 * ended a token, so the stream must support seeking and the next call starts at the following
 * token. Readers stop once the buffer is full.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Потоковий токенізатор.
    /// </summary>
    internal class ViewInvoker
    {
        /// <summary>
        /// Shared read position for every reader; each one advances it and may step back by one
        /// byte.
        /// </summary>
        PdfStream stream;

        internal ViewInvoker(PdfStream iterator)
        {
            stream = iterator;
        }

        /// <summary>
        /// Перевіряє, чи є символ шістнадцятковим.
        /// </summary>
        /// <param name="rect">Символ.</param>
        /// <returns>Результат оцінки.</returns>
        internal static bool OpenNode(int rect)
        {
            // ASCII 0-9, A-F and a-f.
            return
                (rect >= 0x30 && rect <= 0x39) ||
                (rect >= 0x41 && rect <= 0x46) ||
                (rect >= 0x61 && rect <= 0x66);
        }

        /// <summary>
        /// Перетворення шістнадцяткового символу в число.
        /// </summary>
        /// <param name="rect">Символ.</param>
        /// <returns>Ціле число.</returns>
        internal static int NavigateMenuItem(int rect)
        {
            // Non-hex input yields 0, the same as '0', so callers feed only hex bytes; 'b' gives
            // 0x62 - 0x61 + 10 = 11.
            int value = 0;

            if ((rect >= 0x30) && (rect <= 0x39))
            {
                value = rect - 0x30;
            }
            else if ((rect >= 0x41) && (rect <= 0x46))
            {
                value = rect - 0x41 + 10;
            }
            else if ((rect >= 0x61) && (rect <= 0x66))
            {
                value = rect - 0x61 + 10;
            }

            return value;
        }

        /// <summary>
        /// Визначає тип маркера.
        /// </summary>
        /// <param name="rect">Буфер.</param>
        /// <param name="length">Довжина.</param>
        /// <returns>Тип жетон.</returns>
        internal static MenuManager OrderMenuItem(byte[] rect, int length)
        {
            // Matches the ASCII bytes of a bare word against the keywords R, true, trailer, false,
            // null, obj, endobj, stream, endstream, xref and startxref, branching on the first
            // byte and then checking the exact length. Any other word, or an empty one, maps to
            // MenuManager.messageCount.
            if (length > 0)
            {
                switch (rect[0])
                {
                    // R
                    case 0x52:
                        // Only the one-byte word "R" qualifies; "Rx" falls through to the default
                        // type.
                        if (length == 1 && rect[0] == 0x52)
                        {
                            return MenuManager.containerCache;
                        }

                        break;
                    // t
                    case 0x74:
                        // The length is checked with the bytes, so "tru" or "trueX" do not count
                        // as true and end with messageCount.
                        if (length == 0x04 && rect[0] == 0x74 && rect[1] == 0x72 && rect[2] == 0x75 && rect[3] == 0x65)
                        {
                            return MenuManager.cancelEnabled;
                        }

                        if (length == 0x07 && rect[0] == 0x74 && rect[1] == 0x72 && rect[2] == 0x61 && rect[3] == 0x69 && rect[4] == 0x6C && rect[5] == 0x65 && rect[6] == 0x72)
                        {
                            return MenuManager.activeCancel;
                        }

                        break;
                    // f
                    case 0x66:
                        if (length == 0x05 && rect[0] == 0x66 && rect[1] == 0x61 && rect[2] == 0x6C && rect[3] == 0x73 && rect[4] == 0x65)
                        {
                            return MenuManager.outputList;
                        }

                        break;
                    // n
                    case 0x6E:
                        if (length == 0x04 && rect[0] == 0x6E && rect[1] == 0x75 && rect[2] == 0x6C && rect[3] == 0x6C)
                        {
                            return MenuManager.pathEnabled;
                        }

                        break;
                    // o
                    case 0x6F:
                        if (length == 0x03 && rect[0] == 0x6F && rect[1] == 0x62 && rect[2] == 0x6A)
                        {
                            return MenuManager.optionsMap;
                        }

                        break;
                    // e
                    case 0x65:
                        if (length == 0x06 && rect[0] == 0x65 && rect[1] == 0x6E && rect[2] == 0x64 && rect[3] == 0x6F && rect[4] == 0x62 && rect[5] == 0x6A)
                        {
                            return MenuManager.reasonHeader;
                        }

                        if (length == 0x09 && rect[0] == 0x65 && rect[1] == 0x6E && rect[2] == 0x64 && rect[3] == 0x73 && rect[4] == 0x74 && rect[5] == 0x72 && rect[6] == 0x65 && rect[7] == 0x61 && rect[8] == 0x6D)
                        {
                            return MenuManager.parentValues;
                        }

                        break;
                    // s
                    case 0x73:
                        if (length == 0x06 && rect[0] == 0x73 && rect[1] == 0x74 && rect[2] == 0x72 && rect[3] == 0x65 && rect[4] == 0x61 && rect[5] == 0x6D)
                        {
                            return MenuManager.lastName;
                        }

                        if (length == 0x09 && rect[0] == 0x73 && rect[1] == 0x74 && rect[2] == 0x61 && rect[3] == 0x72 && rect[4] == 0x74 && rect[5] == 0x78 && rect[6] == 0x72 && rect[7] == 0x65 && rect[8] == 0x66)
                        {
                            return MenuManager.nextOptions;
                        }

                        break;
                    // x
                    case 0x78:
                        if (length == 0x04 && rect[0] == 0x78 && rect[1] == 0x72 && rect[2] == 0x65 && rect[3] == 0x66)
                        {
                            return MenuManager.nextManager;
                        }

                        break;
                }
            }

            return MenuManager.messageCount;
        }

        /// <summary>
        /// Переходить в потік, щоб пропустити білий простір.
        /// </summary>
        internal void QuoteSolution()
        {
            int character = 0;
            bool condition = false;

            // Consumes whitespace up to the first other byte, then steps back so that byte is read
            // next. -1 is not whitespace, so end of stream also ends the loop.
            do
            {
                character = stream.ReadByte();
                condition = SolutionInvoker.OrderMenuItem(character);
            } while (condition);

            // After -1 nothing was consumed, so there is nothing to put back.
            if (character != -1)
            {
                // перейти до попереднього неспійованого байту.
                stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Читання символів до нової лінії
        /// </summary>
        internal void ExtractDisk()
        {
            // Skips the rest of a '%' comment, up to and including the first CR or LF. For a CRLF
            // ending only the CR is consumed; the LF is left as whitespace for the next skip.
            int character = 0;
            while ((character = stream.ReadByte()) != -1)
            {
                if (character == 0x0A ||
                    character == 0x0D)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Зчитує число.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <param name="type">Тип числа.</param>
        /// <returns>Лічильник буферу.</returns>
        internal int EnableMenu(byte[] buffer, out MenuManager type)
        {
            // Reads a numeric token into buffer as ASCII and returns how many bytes were stored;
            // the value itself is not computed here. type starts as versionCache and becomes
            // rootContainer once a '.' is seen. Reading runs in up to two phases: an integer part,
            // then a fraction part.
            int bufferCounter = 0;
            type = MenuManager.versionCache;

            bool dot = false;
            bool isReal = false;

            // The first byte picks the phases: '.' starts straight in the fraction part, a sign or
            // digit starts the integer part, and anything else is put back, so the method returns
            // 0.
            int character = stream.ReadByte();
            if (character != -1)
            {
                switch (character)
                {
                    case 0x2E: // .
                        buffer[bufferCounter++] = (byte)character;
                        type = MenuManager.rootContainer;
                        dot = true;
                        break;
                    case 0x2B: // +
                    case 0x2D: // -
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        buffer[bufferCounter++] = (byte)character;
                        isReal = true;
                        break;
                    default:
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Integer part: digits and further '+' or '-' are stored; a '.' is stored, switches
            // type and hands over to the fraction loop; any other byte is put back. For "-42]" the
            // buffer holds "-42", type stays versionCache, and ']' is read next.
            if (isReal)
            {
                var exit = false;
                while (bufferCounter < buffer.Length)
                {
                    character = stream.ReadByte();
                    if (character != -1)
                    {
                        switch (character)
                        {
                            case 0x2E: // .
                                buffer[bufferCounter++] = (byte)character;
                                type = MenuManager.rootContainer;
                                dot = true;
                                exit = true;
                                break;
                            case 0x2B: // +
                            case 0x2D: // -
                                buffer[bufferCounter++] = (byte)character;
                                break;
                            case 0x30:
                            case 0x31:
                            case 0x32:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                                buffer[bufferCounter++] = (byte)character;
                                break;
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                exit = true;
                                break;
                        }
                    }
                    else
                    {
                        exit = true;
                    }

                    // The exit flag is needed because break inside the switch leaves only the
                    // switch.
                    if (exit)
                    {
                        break;
                    }
                }
            }

            // Fraction part: digits are stored, a '-' is consumed but not stored, and anything
            // else is put back. "12.5 " stores "12.5" with type rootContainer, and ".5" stores
            // ".5".
            if (dot)
            {
                var exit = false;
                // Both loops stop once the buffer is full and leave any remaining digits in the
                // stream.
                while (bufferCounter < buffer.Length)
                {
                    character = stream.ReadByte();
                    if (character != -1)
                    {
                        switch (character)
                        {
                            case 0x2D: // -
                                break;
                            case 0x30:
                            case 0x31:
                            case 0x32:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                                buffer[bufferCounter++] = (byte)character;
                                break;
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                exit = true;
                                break;
                        }
                    }
                    else
                    {
                        exit = true;
                    }

                    if (exit)
                    {
                        break;
                    }
                }
            }

            // The count of bytes written; 0 means the first byte did not start a number.
            return bufferCounter;
        }

        /// <summary>
        /// Зчитує ім'я.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <returns>Лічильник буферу.</returns>
        internal int RebuildToolbar(byte[] buffer)
        {
            // Reads a name body after its '/' has been consumed, or a bare word whose first byte
            // was put back, up to whitespace, a delimiter, end of stream or a full buffer. The
            // byte that ends it is put back, so "Type /Page" gives "Type", count 4, and leaves the
            // space in the stream.
            int bufferCounter = 0;
            bool exit = false;

            while (bufferCounter < buffer.Length)
            {
                int character = stream.ReadByte();
                switch (character)
                {
                    case -1:
                        exit = true;
                        break;
                    // special characters
                    case 0: // NUL
                    case 9: // ht
                    case 10: //lf
                    case 12: //ff
                    case 13: //cr
                    case 32: // space
                    // delimiters
                    case 0x25: // %
                    case 0x28: // (
                    case 0x29: // )
                    case 0x2F: // /
                    case 0x3C: // <
                    case 0x3E: // >
                    case 0x5B: // [
                    case 0x5D: // ]
                    case 0x7B: // {
                    case 0x7D: // }
                        // '%' ends a name here as well, since it starts a comment;
                        // SolutionInvoker.QuoteSolution does not include it.
                        stream.Seek(-1, SeekOrigin.Current);
                        exit = true;
                        break;
                    // A '#' followed by two hex digits stores one byte: for "A#20B", firstDigit =
                    // 2 << 4 = 32 and secondDigit = 0, giving 'A', 0x20, 'B'. When no valid pair
                    // follows, the '#' and what was read after it go through AppendByte instead of
                    // being decoded.
                    case 35: // #
                        {
                            bool isCorrect = true;
                            int firstDigit = -1;
                            int secondDigit = -1;
                            int value = stream.ReadByte();
                            switch (value)
                            {
                                case -1:
                                    AppendByte(buffer, ref bufferCounter, 0x23); // #
                                    AppendByte(buffer, ref bufferCounter, (byte)value);
                                    exit = true;
                                    break;
                                case 0x30:
                                case 0x31:
                                case 0x32:
                                case 0x33:
                                case 0x34:
                                case 0x35:
                                case 0x36:
                                case 0x37:
                                case 0x38:
                                case 0x39:
                                    // The first digit is shifted into the high nibble, so the
                                    // second only needs to be added.
                                    firstDigit = (value - 0x30) << 4;
                                    break;
                                case 0x41:
                                case 0x42:
                                case 0x43:
                                case 0x44:
                                case 0x45:
                                case 0x46:
                                    firstDigit = (value - 0x41 + 10) << 4;
                                    break;
                                case 0x61:
                                case 0x62:
                                case 0x63:
                                case 0x64:
                                case 0x65:
                                case 0x66:
                                    firstDigit = (value - 0x61 + 10) << 4;
                                    break;
                                default:
                                    AppendByte(buffer, ref bufferCounter, 0x23);  // #
                                    AppendByte(buffer, ref bufferCounter, (byte)value);
                                    isCorrect = false;
                                    break;
                            }

                            // End of stream straight after '#' ends the name.
                            if (exit)
                            {
                                break;
                            }

                            if (isCorrect)
                            {
                                int nextValue = stream.ReadByte();
                                switch (nextValue)
                                {
                                    case -1:
                                        AppendByte(buffer, ref bufferCounter, 0x23); // #
                                        AppendByte(buffer, ref bufferCounter, (byte)value);
                                        exit = true;
                                        break;
                                    case 0x30:
                                    case 0x31:
                                    case 0x32:
                                    case 0x33:
                                    case 0x34:
                                    case 0x35:
                                    case 0x36:
                                    case 0x37:
                                    case 0x38:
                                    case 0x39:
                                        secondDigit = nextValue - 0x30;
                                        break;
                                    case 0x41:
                                    case 0x42:
                                    case 0x43:
                                    case 0x44:
                                    case 0x45:
                                    case 0x46:
                                        secondDigit = nextValue - 0x41 + 10;
                                        break;
                                    case 0x61:
                                    case 0x62:
                                    case 0x63:
                                    case 0x64:
                                    case 0x65:
                                    case 0x66:
                                        secondDigit = nextValue - 0x61 + 10;
                                        break;
                                    default:
                                        AppendByte(buffer, ref bufferCounter, 0x23); // #
                                        AppendByte(buffer, ref bufferCounter, (byte)value);
                                        AppendByte(buffer, ref bufferCounter, (byte)nextValue);
                                        break;
                                }
                            }

                            // Only a complete pair goes on to the store below; every other outcome
                            // has already written its bytes or stopped. This break leaves the
                            // outer switch, not the loop.
                            if (exit || firstDigit == -1 || secondDigit == -1)
                            {
                                break;
                            }

                            // A plain store is enough here: nothing else was written in this pass,
                            // and the loop condition left room for one byte.
                            buffer[bufferCounter++] = (byte)(firstDigit + secondDigit);
                        }

                        break;
                    default:
                        buffer[bufferCounter++] = (byte)character;
                        break;
                }

                if (exit)
                {
                    break;
                }
            }

            return bufferCounter;
        }

        /// <summary>
        /// Used where one input step can emit up to three bytes; bytes past the end of buffer are
        /// dropped instead of throwing.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int bufferCounter, byte value)
        {
            if (bufferCounter < buffer.Length)
            {
                buffer[bufferCounter++] = value;
            }
        }

        /// <summary>
        /// Зчитує рядок-літерал.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <returns>Лічильник буферу.</returns>
        internal int NavigateRegistry(byte[] buffer)
        {
            // Reads a literal string whose opening '(' was already consumed. length counts open
            // parentheses, starting at 1: nested '(' and ')' are stored as content, and only the
            // matching ')' ends the string without being stored, so "a(b)c)" yields "a(b)c", count
            // 5.
            int bufferCounter = 0;
            bool exit = false;

            int length = 1;
            int octalCode = 0;
            int character = 0;
            // Each pass writes at most one byte, so the loop condition alone keeps every write
            // inside buffer.
            while (bufferCounter < buffer.Length)
            {
                character = stream.ReadByte();
                switch (character)
                {
                    case -1:
                        exit = true;
                        break;
                    case 0x28: // (
                        length++;
                        buffer[bufferCounter++] = (byte)character;
                        break;
                    case 0x29: // )
                        length--;
                        if (length == 0)
                        {
                            exit = true;
                        }
                        else
                        {
                            buffer[bufferCounter++] = (byte)character;
                        }

                        break;
                    // Escapes: n, r, t, b and f become their control bytes; '(', ')' and '\'
                    // become themselves without changing the nesting count; any other byte after
                    // '\' is stored without the backslash.
                    case 0x5C: // '\'
                        character = stream.ReadByte();
                        switch (character)
                        {
                            case -1:
                                exit = true;
                                break;
                            // A backslash before a line end is a continuation, so nothing is
                            // stored; after CR, an optional following LF is swallowed as well.
                            case 0x0A:
                                break;
                            case 0x6E: // n
                                buffer[bufferCounter++] = 0x0A;
                                break;
                            case 0x72: // r
                                buffer[bufferCounter++] = 0x0D;
                                break;
                            case 0x74: // t
                                buffer[bufferCounter++] = 0x09;
                                break;
                            case 0x62: // b
                                buffer[bufferCounter++] = 0x08;
                                break;
                            case 0x66: // f
                                buffer[bufferCounter++] = 0x0C;
                                break;
                            case 0x28: // (
                                buffer[bufferCounter++] = 0x28;
                                break;
                            case 0x29: // )
                                buffer[bufferCounter++] = 0x29;
                                break;
                            case 0x5C: // '\'
                                buffer[bufferCounter++] = 0x5C;
                                break;
                            case 0x0D:
                                character = stream.ReadByte();
                                // Any byte other than LF is put back, unless the stream ended.
                                if (character != 0x0A && character != -1)
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                }

                                break;
                            case 0x30:
                            case 0x31:
                            case 0x32:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                                {
                                    // Up to three digits form a base-8 code, so \101 gives (1 * 8
                                    // + 0) * 8 + 1 = 65. A shorter run ends at the first
                                    // non-digit, which is put back, and the cast keeps only the
                                    // low eight bits.
                                    octalCode = character - 0x30;
                                    character = stream.ReadByte();
                                    if (character >= 0x30 && character <= 0x39)
                                    {
                                        octalCode = (octalCode * 8) + character - 0x30;
                                        character = stream.ReadByte();
                                        if (character >= 0x30 && character <= 0x39)
                                        {
                                            octalCode = (octalCode * 8) + character - 0x30;
                                        }
                                        else if (character != -1)
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                    else if (character != -1)
                                    {
                                        stream.Seek(-1, SeekOrigin.Current);
                                    }

                                    buffer[bufferCounter++] = (byte)octalCode;
                                }
                                break;
                            default:
                                buffer[bufferCounter++] = (byte)character;
                                break;
                        }

                        break;
                    default:
                        buffer[bufferCounter++] = (byte)character;
                        break;
                }

                if (exit)
                {
                    break;
                }
            }

            // The count is returned when the closing ')' or the end of stream was reached, and 0
            // when the buffer filled first; the stream has advanced in both cases.
            return exit ? bufferCounter : 0;
        }

        /// <summary>
        /// Зчитує шістнадцятковий рядок.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <returns>Лічильник буферу.</returns>
        internal int RemoveStream(byte[] buffer)
        {
            // Reads a hex string whose '<' was already consumed, up to the closing '>'. Digits
            // pair up as high nibble then low nibble, and whitespace and any other byte are
            // skipped, so "48 6 5>" gives 0x48, 0x65, count 2.
            int bufferCounter = 0;
            bool exit = false;

            bool isSecond = false;
            int first = 0;
            int character = 0;
            while (bufferCounter < buffer.Length)
            {
                character = stream.ReadByte();
                switch (character)
                {
                    case -1:
                        exit = true;
                        break;
                    // special characters (white spaces)
                    case 0: // NUL
                    case 9: // ht
                    case 10: //lf
                    case 12: //ff
                    case 13: //cr
                    case 32: // space
                        break;
                    // Digits
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                    // A - F
                    case 0x41:
                    case 0x42:
                    case 0x43:
                    case 0x44:
                    case 0x45:
                    case 0x46:
                    // a - f
                    case 0x61:
                    case 0x62:
                    case 0x63:
                    case 0x64:
                    case 0x65:
                    case 0x66:
                        // isSecond flips on every digit, and a byte is written only on the second
                        // digit of a pair, so an odd final digit is not written when '>' arrives.
                        if (isSecond)
                        {
                            buffer[bufferCounter] = (byte)((first * 16) + NavigateMenuItem(character));
                            bufferCounter++;
                        }
                        else
                        {
                            first = NavigateMenuItem(character);
                        }

                        isSecond = !isSecond;
                        break;
                    case 0x3E: // >
                        exit = true;
                        break;
                    default:
                        break;
                }

                if (exit)
                {
                    break;
                }
            }

            // As with literal strings, 0 means the buffer filled before '>' was seen; end of
            // stream still returns the count.
            return exit ? bufferCounter : 0;
        }

        /// <summary>
        /// Returns the next token: its bytes in buffer, its kind in type, and the byte count.
        /// Structural tokens such as '[', '{', '&lt;&lt;' and '&gt;&gt;' report a count of 0, and
        /// -1 comes only from a stray ')' or a lone '&gt;', so callers must go by type.
        /// </summary>
        internal int SplitTextFile(byte[] buffer, out MenuManager type)
        {
            int bufferCounter = 0;
            int character = 0;
            bool cycle = true;

            // Only whitespace and comments go round again; every other case returns or ends the
            // loop.
            while (cycle)
            {
                character = stream.ReadByte();
                switch (character)
                {
                    // special characters
                    case 0: // NUL
                    case 9: // HT
                    case 10: // LF
                    case 12: // FF
                    case 13: // CR
                    case 32: // SPACE
                        // The byte just read was whitespace; QuoteSolution skips the rest of the
                        // run.
                        QuoteSolution();
                        break;
                    case 0x25: // %
                        // A comment runs to the end of the line and produces no token.
                        ExtractDisk();
                        break;
                    case 0x2F: // /
                        {
                            // The '/' itself is not stored; the buffer holds only the name body.
                            bufferCounter = RebuildToolbar(buffer);
                            type = MenuManager.optionsHandle;
                            return bufferCounter;
                        }

                    case 0x28: // (
                        {
                            bufferCounter = NavigateRegistry(buffer);
                            type = MenuManager.fontCache;
                            return bufferCounter;
                        }

                    case 0x29: // )
                        type = MenuManager.address;
                        cycle = false;
                        break;
                    case 0x3C: // <
                        // A second '<' gives nodeID with an empty buffer. Otherwise the byte is
                        // put back as the first hex digit, and the hex string is reported with the
                        // same type as a literal string.
                        character = stream.ReadByte();
                        if (character == 0x3C) // <
                        {
                            type = MenuManager.nodeID;
                        }
                        else
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            bufferCounter = RemoveStream(buffer);
                            type = MenuManager.fontCache;
                        }

                        return bufferCounter;
                    case 0x3E: // >
                        // '>>' gives colorAvailable with count 0; a lone '>' leaves the loop with
                        // type address.
                        character = stream.ReadByte();
                        if (character == 0x3E) // >
                        {
                            type = MenuManager.colorAvailable;
                            return bufferCounter;
                        }

                        type = MenuManager.address;
                        cycle = false;
                        break;
                    case 0x5B: // [
                        type = MenuManager.generatorEnabled;
                        return bufferCounter;
                    case 0x5D: // ]
                        type = MenuManager.namePosition;
                        return bufferCounter;
                    case 0x7B: // {
                        type = MenuManager.childSession;
                        return bufferCounter;
                    case 0x7D: // }
                        type = MenuManager.optionsDisposed;
                        return bufferCounter;
                    case 0x2B: // +
                    case 0x2D: // -
                    case 0x2E: // .
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        {
                            // A sign, '.' or digit is put back so that EnableMenu sees the whole
                            // number and sets its type.
                            stream.Seek(-1, SeekOrigin.Current);
                            bufferCounter = EnableMenu(buffer, out type);
                            return bufferCounter;
                        }

                    case -1:
                        {
                            // End of stream gives lastGenerator with count 0.
                            type = MenuManager.lastGenerator;
                            return bufferCounter;
                        }
                    default:
                        // Any other byte starts a bare word: it is put back, read like a name, and
                        // OrderMenuItem maps recognised keywords to their types.
                        stream.Seek(-1, SeekOrigin.Current);
                        bufferCounter = RebuildToolbar(buffer);
                        type = OrderMenuItem(buffer, bufferCounter);
                        return bufferCounter;
                }
            }

            // Reached only after ')' or a lone '>' ends the loop; type is assigned again because
            // the compiler cannot see that every path out of the loop already set it.
            type = MenuManager.address;
            return -1;
        }
    }
}
