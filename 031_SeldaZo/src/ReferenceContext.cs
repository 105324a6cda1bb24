using MivaFen.Core;
using System.IO;

namespace SeldaZo
{
    /// <summary>
    /// Tokenizer over a PdfStream. Several methods step back with Seek(-1), so the stream must be
    /// seekable.
    /// </summary>
    internal class ReferenceContext
    {
        private PdfStream stream;

        internal ReferenceContext(PdfStream stream)
        {
            this.stream = stream;
        }

        #region HexDigit

        internal static bool SearchEditor(int value)
        {
            return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// Value of one hex digit. Any non-hex input gives 0, so callers check with SearchEditor
        /// first when that matters.
        /// </summary>
        internal static int SortAddin(int value)
        {
            if (value >= '0' && value <= '9')
                return value - '0';

            if (value >= 'A' && value <= 'F')
                return value - 'A' + 10;

            if (value >= 'a' && value <= 'f')
                return value - 'a' + 10;

            return 0;
        }

        #endregion

        #region ScanKeyword

        /// <summary>
        /// Maps an exact keyword in the first length bytes to its token type. Any other text, and
        /// length 0, gives valuesDisposed. Matching is case-sensitive.
        /// </summary>
        internal static AssistantAttribute CopyAddin(byte[] buffer, int length)
        {
            if (length > 0)
            {
                int c = buffer[0];

                switch (c)
                {
                    case 'R':

                        if (length == 1 && buffer[0] == 'R')
                        {
                            return AssistantAttribute.pathHeader;
                        }
                        break;

                    case 't':

                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                        {
                            return AssistantAttribute.firstWindow;
                        }

                        if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                        {
                            return AssistantAttribute.generatorDisposed;
                        }
                        break;

                    case 'f':

                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                        {
                            return AssistantAttribute.lockMap;
                        }
                        break;

                    case 'n':

                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                        {
                            return AssistantAttribute.filterMap;
                        }
                        break;

                    case 'o':

                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                        {
                            return AssistantAttribute.nextPath;
                        }
                        break;

                    case 'e':

                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                        {
                            return AssistantAttribute.addressInstance;
                        }

                        if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                        {
                            return AssistantAttribute.nextHandler;
                        }
                        break;

                    case 's':

                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                        {
                            return AssistantAttribute.nextReason;
                        }

                        if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                        {
                            return AssistantAttribute.keywordsList;
                        }
                        break;
 
                    case 'x':

                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                        {
                            return AssistantAttribute.currentNames;
                        }
                        break;
                }
            }

            return AssistantAttribute.valuesDisposed;
        }
        #endregion

        #region Scanner methods

        /// <summary>
        /// Skips whitespace and then steps back one byte, so the next read sees the first
        /// non-whitespace byte. At end of stream there is nothing to step back over.
        /// </summary>
        internal void ProcessSelection()
        {
            int b;

            do
            {
                b = stream.ReadByte();
            }
            while (PartitionSet.CopyAddin(b));

            if (b != -1)
            {
                stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips a comment up to and including the first CR or LF. For CRLF the LF is left in the
        /// stream and is skipped later as whitespace.
        /// </summary>
        internal void ShowCondition()
        {
            int b;

            do
            {
                b = stream.ReadByte();

                if (b == '\n')
                {
                    break;
                }
            }
            while (b != '\r' && b != -1);
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its length. The type is logPosition for
        /// integers and managerInitialized once a '.' is seen. Example: "-12.5x" stores "-12.5" as
        /// a real and leaves the stream at 'x'. The first write has no bounds check, so buffer must
        /// hold at least one byte.
        /// </summary>
        internal int ProcessAssistant(byte[] buffer, out AssistantAttribute tokenType)
        {
            int i = 0;

            // Default type is integer
            tokenType = AssistantAttribute.logPosition;

            // Whether we've already found a '.'
            bool hasDecimalPoint = false;

            // Whether the character could potentially be a number
            bool isNumChar = false;


            int b;

            b = this.stream.ReadByte();
            if (b != -1)
            {
                switch (b)
                {
                    case '.':
                        buffer[i++] = (byte) b;
                        tokenType = AssistantAttribute.managerInitialized;
                        hasDecimalPoint = true;
                        break;

                    case '-':
                    case '+':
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
                        buffer[i++] = (byte) b;
                        isNumChar = true;
                        break;

                    // Not numeric: the byte is put back and 0 is returned with the integer type.
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (isNumChar)
            {
                bool done = false;
                while (i < buffer.Length)
                {
                    b = this.stream.ReadByte();

                    if (b != -1)
                    {
                        switch (b)
                        {
                            case '.':
                                buffer[i++] = (byte) b;

                                // Change the type to be a real number
                                tokenType = AssistantAttribute.managerInitialized;

                                hasDecimalPoint = true;
                                done = true;
                                break;

                            // A sign is accepted after digits too and kept as written, so "1-2" is
                            // stored whole.
                            case '+':
                            case '-':
                                buffer[i++] = (byte) b;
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
                                buffer[i++] = (byte) b;
                                break;

                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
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

            // The fraction loop also runs for a leading '.', since hasDecimalPoint is set there
            // while isNumChar stays false.
            if (hasDecimalPoint)
            {
                bool done = false;
                while (i < buffer.Length)
                {
                    b = this.stream.ReadByte();

                    if (b != -1)
                    {
                        switch (b)
                        {
                            // Only the '-' is dropped; the digits after it are still appended.
                            case '-':

                                // A dash after the decimal point is skipped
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
                                buffer[i++] = (byte) b;
                                break;

                            default:
                                this.stream.Seek(-1, SeekOrigin.Current);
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

            return i;
        }

        /// <summary>
        /// Reads a name after its leading '/', which the caller has already consumed. It stops at
        /// whitespace, a delimiter, '%' or end of stream, and leaves the stopping byte in the
        /// stream. At most buffer.Length bytes are kept.
        /// </summary>
        internal int PublishComponent(byte[] buffer)
        {
            int i = 0;
            bool done = false;
            while (i < buffer.Length)
            {
                int ch = this.stream.ReadByte();

                switch (ch)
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
                        done = true;
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;

                    // #xx becomes one byte. Example: "A#20B" gives 'A', 0x20, 'B'. When the hex
                    // pair is malformed, the bytes read are written literally instead.
                    case '#':
                    {
                        bool c1IsNumber = true;
                        int c1Value = -1, c2Value = -1;

                        ch = this.stream.ReadByte();

                        switch (ch)
                        {
                            case -1:
                                AppendByte(buffer, ref i, (byte) '#');
                                AppendByte(buffer, ref i, (byte) ch);
                                done = true;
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
                                c1Value = (ch - '0') << 4;
                                break;

                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                c1Value = (ch - 'A' + 10) << 4;
                                break;

                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                c1Value = (ch - 'a' + 10) << 4;
                                break;

                            default:
                                AppendByte(buffer, ref i, (byte) '#');
                                AppendByte(buffer, ref i, (byte) ch);
                                c1IsNumber = false;
                                break;
                        }

                        if (done)
                            break;

                        if (c1IsNumber)
                        {
                            int ch2 = this.stream.ReadByte();

                            switch (ch2)
                            {
                                case -1:
                                    AppendByte(buffer, ref i, (byte) '#');
                                    AppendByte(buffer, ref i, (byte) ch);
                                    done = true;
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
                                    c2Value = (ch2 - '0');
                                    break;

                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    c2Value = (ch2 - 'A' + 10);
                                    break;

                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    c2Value = (ch2 - 'a' + 10);
                                    break;

                                default:
                                    AppendByte(buffer, ref i, (byte) '#');
                                    AppendByte(buffer, ref i, (byte) ch);
                                    AppendByte(buffer, ref i, (byte) ch2);
                                    break;
                            }

                            if (!done)
                            {
                                if (c1Value != -1 && c2Value != -1)
                                {
                                    AppendByte(buffer, ref i, (byte) (c1Value + c2Value));
                                }
                            }
                        }

                        break;
                    }
                    
                    case '/':
                    case '>':
                    case '<':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                    case '(':
                    case ')':
                    case '%':
                        done = true;
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;

                    default:
                        buffer[i++] = (byte) ch;
                        break;
                }

                if (done)
                {
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// Writes past the end of the buffer are dropped, not thrown, because escape handling can
        /// add up to three bytes in one step.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int index, byte value)
        {
            if (index < buffer.Length)
            {
                buffer[index++] = value;
            }
        }

        /// <summary>
        /// Reads a literal string after its opening '(', which is why the nesting depth k starts at
        /// 1. Balanced inner parentheses are kept. The closing ')' is consumed. Returns the length,
        /// or 0 when the buffer fills before the string ends, since j is set only at the close or
        /// at end of stream.
        /// </summary>
        internal int BatchBuildPage(byte[] buffer)
        {
            int i = 0;
            int j = 0;
            int k = 1;
            int d = 0;
            int ch = 0;
            while (i < buffer.Length)
            {
                ch = this.stream.ReadByte();

                switch (ch)
                {
                    case -1:
                        j = i;
                        i = buffer.Length;
                        break;

                    case '(':
                        ++k;
                        buffer[i++] = (byte) ch;
                        break;

                    case ')':
                        k--;

                        if (k == 0)
                        {
                            j = i;
                            i = buffer.Length;
                            break;
                        }

                        buffer[i++] = (byte) ch;
                        break;

                    case '\\':
                        ch = this.stream.ReadByte();

                        switch (ch)
                        {
                            case -1:
                                j = i;
                                i = buffer.Length;
                                break;

                            case 'n':
                                buffer[i++] = (byte) '\n';
                                break;

                            case 'r':
                                buffer[i++] = (byte) '\r';
                                break;

                            case 't':
                                buffer[i++] = (byte) '\t';
                                break;

                            case 'b':
                                buffer[i++] = (byte) '\b';
                                break;

                            case 'f':
                                buffer[i++] = (byte) '\f';
                                break;

                            case '\\':
                                buffer[i++] = (byte) '\\';
                                break;

                            case '(':
                                buffer[i++] = (byte) '(';
                                break;

                            case ')':
                                buffer[i++] = (byte) ')';
                                break;

                            // Octal escape of one to three digits. Example: \101 gives 65. A byte
                            // that ends the escape early is put back. Values over 255 are
                            // truncated by the byte cast.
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
                                d = (ch - '0');

                                ch = this.stream.ReadByte();

                                if (ch >= '0' && ch <= '9')
                                {
                                    d = (d * 8) + (ch - '0');

                                    ch = this.stream.ReadByte();

                                    if (ch >= '0' && ch <= '9')
                                    {
                                        d = (d * 8) + (ch - '0');
                                    }
                                    else if (ch != -1)
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (ch != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }

                                buffer[i++] = (byte) d;

                                break;

                            // A backslash before a line end is a line continuation: CR, LF or CRLF
                            // adds nothing to the string.
                            case '\r':
                                ch = this.stream.ReadByte();

                                if (ch == '\n' || ch == -1)
                                {
                                    // do nothing
                                }
                                else
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }

                                break;

                            case '\n':
                                break;

                            default:
                                buffer[i++] = (byte) ch;
                                break;
                        }

                        break;

                    default:
                        buffer[i++] = (byte) ch;
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Reads a hex string after its '&lt;'. Whitespace and non-hex bytes are ignored, and
        /// digits pair into bytes. A lone last digit before '&gt;' is dropped; for example, "48
        /// 6&gt;" gives one byte, 0x48. Returns 0 when the buffer fills first.
        /// </summary>
        internal int SelectControl(byte[] buffer)
        {
            int i = 0;
            int j = 0;
            bool isOdd = false;
            int firstDigit = 0;
            while (i < buffer.Length)
            {
                int ch = this.stream.ReadByte();
                switch (ch)
                {
                    case -1:
                        j = i;
                        i = buffer.Length;
                        break;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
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
                        if (isOdd)
                        {
                            buffer[i] = (byte) ((firstDigit * 16) + SortAddin(ch));
                            ++i;
                        }
                        else
                        {
                            firstDigit = SortAddin(ch);
                        }

                        isOdd = !isOdd;
                        break;

                    case '>':
                        j = i;
                        i = buffer.Length;
                        break;

                    default:
                        // ignore all other characters
                        break;
                }

            }

            return j;
        }

        /// <summary>
        /// Reads the next token into buffer and returns its length, with its kind in tokenType.
        /// Whitespace and comments are skipped first. Delimiter tokens return 0 bytes.
        /// </summary>
        internal int PrintDisk(byte[] buffer, out AssistantAttribute tokenType)
        {
            int byteIndex = 0;
            int currentByte;
            bool done = true;

            // The loop keeps going while done is true. A stray ')' or single '>' clears it, which
            // leads to the -1 return below.
            while (done)
            {
                currentByte = this.stream.ReadByte();

                switch (currentByte)
                {
                    case -1:
                        tokenType = AssistantAttribute.caption;
                        return byteIndex;

                    case '\0':
                    case '\t':
                    case ' ':
                    case '\r':
                    case '\f':
                    case '\n':
                        this.ProcessSelection();
                        break;

                    case '%':
                        this.ShowCondition();
                        break;

                    case '/':
                        byteIndex = this.PublishComponent(buffer);
                        tokenType = AssistantAttribute.nameMap;
                        return byteIndex;

                    case '(':
                        byteIndex = this.BatchBuildPage(buffer);
                        tokenType = AssistantAttribute.currentNode;
                        return byteIndex;

                    case ')':
                        tokenType = AssistantAttribute.pathHandle;
                        done = false;
                        break;

                    // "<<" opens a dictionary. A single '<' starts a hex string: the byte after it
                    // is put back for SelectControl to read.
                    case '<':
                        currentByte = this.stream.ReadByte();
                        if (currentByte == '<')
                        {
                            tokenType = AssistantAttribute.lineSet;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            byteIndex = this.SelectControl(buffer);
                            tokenType = AssistantAttribute.currentNode;
                        }

                        return byteIndex;

                    case '>':
                        currentByte = this.stream.ReadByte();
                        if (currentByte == '>')
                        {
                            tokenType = AssistantAttribute.uriHeader;
                            return byteIndex;
                        }
                        tokenType = AssistantAttribute.pathHandle;
                        done = false;
                        break;

                    case '[':
                        tokenType = AssistantAttribute.messageEnabled;
                        return byteIndex;

                    case ']':
                        tokenType = AssistantAttribute.handlerPosition;
                        return byteIndex;

                    case '{':
                        tokenType = AssistantAttribute.syncObjectList;
                        return byteIndex;

                    case '}':
                        tokenType = AssistantAttribute.firstId;
                        return byteIndex;

                    // A number start is put back so ProcessAssistant sees the sign, dot or first
                    // digit itself.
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
                        this.stream.Seek(-1, SeekOrigin.Current);
                        byteIndex = this.ProcessAssistant(buffer, out tokenType);
                        return byteIndex;

                    // Anything else is read like a name and then classified as a keyword. Unknown
                    // words come back as valuesDisposed.
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        byteIndex = this.PublishComponent(buffer);
                        tokenType = CopyAddin(buffer, byteIndex);
                        return byteIndex;
                }
            }

            tokenType = AssistantAttribute.pathHandle;
            return -1;
        }
        #endregion
    }
}
