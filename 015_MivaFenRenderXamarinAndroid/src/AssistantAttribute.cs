/*
 * Splits a PDF byte stream into lexical tokens. DisableFile reads one token per call: it skips
 * whitespace through DisableFunction and comments through HideConnection, then hands names,
 * literal strings, hex strings and numbers to AllocatePath, DeleteDockingPane, ExitIcon and
 * RebuildQueue. Each reader writes decoded bytes into a buffer supplied by the caller and returns
 * a count. When a reader stops on a byte that belongs to the next token, it steps back over it
 * with Seek(-1, SeekOrigin.Current), so the stream must support seeking backwards. Bare words are
 * classified by LoadControl, and the kind of each token comes back as a RegistryCollection value.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssistantAttribute
    {
        /// <summary>
        /// All instance readers share this read position, and each one continues where the previous
        /// call stopped. Token results therefore depend on the order in which the calls are made.
        /// </summary>
        private PdfStream stream;

        internal AssistantAttribute(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True for the 22 ASCII hex digit codes 0-9, A-F and a-f. Any other int gives false,
        /// including -1 for end of stream.
        /// </summary>
        internal static bool PrintDevice(int code)
        {
            return (((code >= '0') && (code <= '9')) || ((code >= 'A') && (code <= 'F'))) || ((code >= 'a') && (code <= 'f'));
        }

        /// <summary>
        /// Converts one hex digit code to its value 0-15; for example, both 'C' and 'c' give 12.
        /// Codes that are not hex digits fall through to 0, so callers filter the input first, as
        /// ExitIcon does with its case labels.
        /// </summary>
        internal static int ClearMemory(int code)
        {
            if ((code >= '0') && (code <= '9'))
            {
                return code - '0';
            }
            if ((code >= 'A') && (code <= 'F'))
            {
                return (code - 'A') + 10;
            }
            if ((code >= 'a') && (code <= 'f'))
            {
                return (code - 'a') + 10;
            }
            return 0;
        }


        /// <summary>
        /// Classifies a bare word by comparing the first length bytes of token against a fixed set
        /// of keywords. The switch on the first byte narrows the candidates, and each candidate
        /// then needs an exact length and exact byte values. Bytes beyond length are never looked
        /// at, so stale bytes left in a reused buffer do not change the result.
        /// </summary>
        internal static RegistryCollection LoadControl(byte[] token, int length)
        {
            // An empty word never indexes token and goes straight to the fallback below.
            if (length > 0)
            {
                switch (token[0])
                {
                    case 82:
                        if ((length == 1) && (token[0] == 82))
                        {
                            return RegistryCollection.activeLog;
                        }
                        break;

                    // Two keywords share this first byte, so they are told apart by their length
                    // before the remaining bytes are compared; the same holds for the next two
                    // cases with two candidates.
                    case 116:
                        if (((length == 4) && (token[0] == 116)) && ((token[1] == 0x72) && (token[2] == 0x75)) && (token[3] == 0x65))
                        {
                            return RegistryCollection.userDataPosition;
                        }
                        if ((((length == 7) && (token[0] == 0x74)) && (((token[1] == 0x72) && (token[2] == 0x61)) && ((token[3] == 0x69) && (token[4] == 0x6c)))) && ((token[5] == 0x65) && (token[6] == 0x72)))
                        {
                            return RegistryCollection.valuesMap;
                        }
                        break;

                    case 102:
                        if ((((length == 5) && (token[0] == 0x66)) && (((token[1] == 0x61) && (token[2] == 0x6c)) && (token[3] == 0x73))) && (token[4] == 0x65))
                        {
                            return RegistryCollection.generatorToken;
                        }
                        break;

                    case 110:
                        if ((((length == 4) && (token[0] == 0x6e)) && (((token[1] == 0x75) && (token[2] == 0x6c)) && (token[3] == 0x6c))))
                        {
                            return RegistryCollection.rootGenerator;
                        }
                        break;

                    case 111:
                        if ((((length == 3) && (token[0] == 0x6f)) && (token[1] == 0x62)) && (token[2] == 0x6a))
                        {
                            return RegistryCollection.containerEnabled;
                        }
                        break;

                    case 101:
                        if (((length == 6) && (token[0] == 0x65)) && ((((token[1] == 110) && (token[2] == 100)) && ((token[3] == 111) && (token[4] == 98))) && (token[5] == 106)))
                        {
                            return RegistryCollection.nameCount;
                        }
                        if (((length == 9) && (token[0] == 0x65)) && ((((((token[1] == 110) && (token[2] == 100)) && ((token[3] == 115) && (token[4] == 0x74))) && ((token[5] == 0x72) && (token[6] == 0x65))) && (token[7] == 0x61)) && (token[8] == 0x6d)))
                        {
                            return RegistryCollection.reasonList;
                        }
                        break;

                    case 115:
                        if (((length == 6) && (token[0] == 0x73)) && ((((token[1] == 0x74) && (token[2] == 0x72)) && ((token[3] == 0x65) && (token[4] == 0x61))) && (token[5] == 0x6d)))
                        {
                            return RegistryCollection.timerCache;
                        }
                        if (((length == 9) && (token[0] == 0x73)) && ((((((token[1] == 0x74) && (token[2] == 0x61)) && ((token[3] == 0x72) && (token[4] == 0x74))) && ((token[5] == 120) && (token[6] == 0x72))) && (token[7] == 0x65)) && (token[8] == 0x66)))
                        {
                            return RegistryCollection.filterCollection;
                        }
                        break;

                    case 120:
                        if ((((length == 4) && (token[0] == 120)) && (((token[1] == 0x72) && (token[2] == 0x65)) && (token[3] == 0x66)))) return RegistryCollection.addressAvailable;
                        break;
                }
            }
            // Fallback for length zero or for any word that matches no keyword. DisableFile
            // returns it unchanged, and the word's bytes remain in the caller's buffer.
            return RegistryCollection.cancelEnabled;
        }

        /// <summary>
        /// Remove whitespaces from the begin of stream.
        /// Functions stops when first non whitespace character is hit.
        /// Stream position indicates first non whitespace character.
        /// </summary>
        internal void DisableFunction()
        {
            int key;
            bool isWhiteSpace;

            // Each pass reads one byte and tests it with PartitionManager.LoadControl, which
            // accepts codes 0, 9, 10, 12, 13 and 32. The -1 returned at end of stream is not among
            // them, so the loop also ends there.
            do
            {
                key = stream.ReadByte();
                isWhiteSpace = PartitionManager.LoadControl(key);
            } while (isWhiteSpace);

            // push back none whitespace key
            if (key != -1)
            {
                // Skipped at end of stream because no byte was read; stepping back then would
                // re-read the last real byte.
                stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips a comment body up to and including the first line feed or carriage return, or up
        /// to end of stream. For a CR LF pair only the CR is consumed here, and the LF is left for
        /// the whitespace skipping in DisableFile.
        /// </summary>
        internal void HideConnection()
        {
            int key;
            do
            {
                key = stream.ReadByte();
            } while ((key != 10 && key != 13) && key != -1);
        }

        /// <summary>
        /// Parses numbers
        /// +1
        /// -1
        /// 1.0
        /// .1
        /// 1.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="tokenType"></param>
        /// <returns></returns>
        internal int RebuildQueue(byte[] buffer, out RegistryCollection tokenType)
        {
            // Scans in up to three steps: a first byte (sign, digit or '.'), an integer part, and
            // a fraction part after a '.'. tokenType starts as windowCount and becomes logSet as
            // soon as a '.' is seen. A result of 0 means the first byte was not a number character
            // and was pushed back.
            int j = 0;
            tokenType = RegistryCollection.windowCount;
            bool done = false;
            bool isNumber = false;

            int key = stream.ReadByte();

            if (key != -1)
            {
                switch (key)
                {
                    // A leading '.' skips the integer part and goes straight to the fraction part,
                    // so '.5' is returned as the two bytes '.5' with logSet.
                    case '.':
                        buffer[j++] = (byte)key;
                        tokenType = RegistryCollection.logSet;
                        done = true;
                        break;

                    // The first byte is stored before any buffer length check, so the buffer needs
                    // room for at least one byte.
                    case '+':
                    case '-':
                        buffer[j++] = (byte)key;
                        isNumber = true;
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
                        buffer[j++] = (byte)key;
                        isNumber = true;
                        break;

                    // Not a number byte: it is pushed back and j stays 0. Because isNumber and
                    // done are both still false, neither loop below runs.
                    default:
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (isNumber)
            {
                bool breakWhile = false;
                // The integer part ends on a '.', on a non-number byte (pushed back), at end of
                // stream, or when the buffer is full. In the last case the remaining digits stay
                // in the stream for the next read.
                while (j < buffer.Length)
                {
                    key = stream.ReadByte();

                    if (key != -1)
                    {
                        switch (key)
                        {

                            case '.':
                                buffer[j++] = (byte)key;
                                tokenType = RegistryCollection.logSet;
                                done = true;
                                breakWhile = true;
                                break;

                            // Signs are accepted anywhere in the integer part, so '1-2' comes back
                            // as the three bytes '1-2' with windowCount.
                            case '+':
                            case '-':
                                buffer[j++] = (byte)key;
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
                                buffer[j++] = (byte)key;
                                break;

                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                breakWhile = true;
                                break;
                        }
                    }
                    else
                    {
                        breakWhile = true;
                    }

                    if (breakWhile)
                        break;
                }
            }


            // Fraction part, entered from a leading '.' or from a '.' in the integer part. Worked
            // example: '-12.5]' stores '-', '1', '2', '.' and '5', returns 5 with logSet, and
            // leaves ']' as the next byte in the stream.
            if (done)
            {
                bool breakWhile1 = false;
                while (j < buffer.Length)
                {
                    key = stream.ReadByte();

                    if (key != -1)
                    {
                        switch (key)
                        {
                            // A '-' here is read and dropped, so '1.-5' yields '1.5'. A second '.'
                            // or a '+' falls to the default case, which ends the number and pushes
                            // that byte back.
                            case '-':
                                // skipped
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
                                buffer[j++] = (byte)key;
                                break;

                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                breakWhile1 = true;
                                break;
                        }
                    }
                    else
                    {
                        breakWhile1 = true;
                    }

                    if (breakWhile1)
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Parses names. 
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        internal int AllocatePath(byte[] buffer)
        {
            // Copies name bytes until a whitespace or delimiter byte, end of stream, or a full
            // buffer. DisableFile consumes a leading '/' before calling, so the slash is never
            // stored. Its default branch instead pushes the first byte back, so that byte is read
            // here.
            int j = 0;
            bool break1 = false;

            while (j < buffer.Length)
            {
                int current = this.stream.ReadByte();

                if (current != -1)
                {

                    switch (current)
                    {
                        // Each stop byte is pushed back so that DisableFile sees it as the start
                        // of the next token. For '/Type/Page', the first call returns the 4 bytes
                        // 'Type' and leaves the stream at the second '/'.
                        case 0:
                        case 9:
                        case 10:
                        case 12:
                        case 13:
                        case 32:  // whitespaces
                        case '%': // comment
                        case '/': // next name
                        case '(': // literal string
                        case ')': // literal string
                        case '<': // hex string or dictionary
                        case '>': // hex string or dictionary
                        case '[': // array
                        case ']': // array
                        case '{': // procedure
                        case '}': // procedure
                            this.stream.Seek(-1, SeekOrigin.Current);
                            break1 = true;
                            break;

                        // A '#' followed by two hex digits becomes one byte. For '#20', high = 2
                        // << 4 = 32 and low = 0, so 32 (a space) is stored and j advances by one.
                        case '#':
                            // hex code or CC (control chars)
                            bool parseName = true;
                            int high = -1, low = -1;

                            int firstChar = this.stream.ReadByte();

                            switch (firstChar)
                            {
                                case -1:
                                    buffer[j++] = (byte)'#';
                                    buffer[j++] = (byte)firstChar;
                                    break1 = true;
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
                                    high = (firstChar - '0') << 4;
                                    break;

                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    high = ((firstChar - 'a') + 10) << 4;
                                    break;

                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    high = ((firstChar - 'A') + 10) << 4;
                                    break;

                                // A first byte that is not a hex digit is kept literally after the
                                // '#'. Setting parseName to false skips the second read, so '#zz'
                                // stores '#z' and leaves the second 'z' for the next pass of the
                                // loop.
                                default:
                                    buffer[j++] = (byte)'#';
                                    buffer[j++] = (byte)firstChar;
                                    parseName = false;
                                    break;
                            }

                            // This break leaves the outer switch, and the loop then stops on the
                            // break1 test at its end.
                            if (break1)
                                break;

                            // if byte 2 of hex
                            if (parseName)
                            {
                                int secondChar = this.stream.ReadByte();

                                switch (secondChar)
                                {
                                    case -1:
                                        buffer[j++] = (byte)'#';
                                        buffer[j++] = (byte)firstChar;
                                        break1 = true;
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
                                        low = secondChar - '0';
                                        break;

                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        low = (secondChar - 'a') + 10;
                                        break;

                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        low = (secondChar - 'A') + 10;
                                        break;

                                    // Second byte not a hex digit: all three bytes are stored as
                                    // read, so '#4z' stays '#4z'. low stays -1, so no byte is
                                    // built below.
                                    default:
                                        buffer[j++] = (byte)'#';
                                        buffer[j++] = (byte)firstChar;
                                        buffer[j++] = (byte)secondChar;
                                        break;
                                }
                            }

                            // build byte
                            if (!(break1 || high == -1 || low == -1))
                            {
                                // Reached only when both digits were valid and end of stream was
                                // not hit. high already holds the upper nibble shifted left by 4,
                                // so OR with low completes the byte.
                                buffer[j++] = (byte)(high | low);
                            }

                            break;

                        default:
                            // Every other byte, including bytes above 127, is copied unchanged.
                            buffer[j++] = (byte)current;
                            break;
                    }
                }
                else
                {
                    break1 = true;
                }
                if (break1)
                    break;
            }
            return j;
        }


        internal int DeleteDockingPane(byte[] buffer)
        {
            // Reads a literal string whose opening '(' DisableFile already consumed, which is why
            // depth starts at 1. The result length is recorded only at the closing ')' or at end
            // of stream. Setting j to buffer.Length is how both of those exits leave the loop.
            int j = 0;
            int length = 0;
            int depth = 1;
            int octal = 0;

            int current = 0;


            while (j < buffer.Length)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1:
                        length = j;
                        j = buffer.Length;
                        break;

                    // Unescaped parentheses are counted and kept. For '(a(b)c)' after the first
                    // '(', depth rises to 2 and falls back to 1 while 'a(b)c' is stored. The final
                    // ')' brings depth to 0, is not stored, and the result is 5.
                    case '(':
                        depth++;
                        buffer[j++] = (byte)current;
                        break;

                    case ')':
                        depth--;
                        if (depth == 0)
                        {
                            // done parsing
                            length = j;
                            j = buffer.Length;
                        }
                        else
                        {
                            buffer[j++] = (byte)current;
                        }
                        break;

                    case '\\':
                        current = this.stream.ReadByte();
                        switch (current)
                        {
                            case -1:
                                length = j;
                                j = buffer.Length;
                                break;

                            // reverse solidus followed by end of line is a line continuation, nothing is added

                            case 10:
                                break;

                            // A continuation that starts with CR also swallows a following LF, so
                            // CR LF counts as one line end. Any other byte after the CR is pushed
                            // back.
                            case 13:
                                current = this.stream.ReadByte();
                                if ((current != 10) && (current != -1))
                                {
                                    // not a line feed, push it back
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case '(':
                                buffer[j++] = (byte)'(';
                                break;
                            case ')':
                                buffer[j++] = (byte)')';
                                break;
                            case '\\':
                                buffer[j++] = (byte)'\\';
                                break;
                            case 'n':
                                buffer[j++] = (byte)'\n';
                                break;
                            case 'r':
                                buffer[j++] = (byte)'\r';
                                break;
                            case 't':
                                buffer[j++] = (byte)'\t';
                                break;
                            case 'b':
                                buffer[j++] = (byte)'\b';
                                break;
                            case 'f':
                                buffer[j++] = (byte)'\f';
                                break;

                            // Octal escape of one to three digits, each adding 3 bits: '\101'
                            // gives (1*8 + 0)*8 + 1 = 65. The cast keeps only the low 8 bits, so
                            // '\777' (511) stores 255.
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
                                octal = current - '0';
                                current = this.stream.ReadByte();
                                // A non-digit that ends the escape early is pushed back, so '\53x'
                                // stores 5*8 + 3 = 43 and leaves 'x' to be read next.
                                if (current >= '0' && current <= '9')
                                {
                                    octal = ((octal << 3) + (current - '0'));
                                    current = this.stream.ReadByte();
                                    if (current >= '0' && current <= '9')
                                    {
                                        octal = ((octal << 3) + (current - '0'));
                                    }
                                    else if (current != -1)
                                    {
                                        // backtrace char
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (current != -1)
                                {
                                    // backtrace char
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }

                                buffer[j++] = (byte)octal;
                                break;

                            default:
                                // no reverse solidus, add it
                                buffer[j++] = (byte)current;
                                break;
                        }
                        break;

                    // Every other byte is stored unchanged, including line ends that are not
                    // escaped.
                    default:
                        buffer[j++] = (byte)current;
                        break;
                }
            }

            return length;
        }


        internal int ExitIcon(byte[] buffer)
        {
            // Called after DisableFile has consumed '<' and pushed back the byte that followed it.
            // Digits are paired into bytes, and any other byte, such as whitespace, is ignored.
            // The count is recorded at '>' or at end of stream, and a trailing unpaired digit is
            // not written.
            int j = 0;
            int length = 0;
            int nextChar;
            bool parseSecond = false;
            int high = 0;

            while (j < buffer.Length)
            {
                nextChar = this.stream.ReadByte();

                switch (nextChar)
                {
                    case -1:
                        length = j;
                        j = buffer.Length;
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
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':

                        if (parseSecond)
                        {
                            // high * 16 is the same upper-nibble shift that AllocatePath does with
                            // << 4. For example, '4' then '1' gives 4*16 + 1 = 65.
                            buffer[j] = (byte)(high * 16 + AssistantAttribute.ClearMemory(nextChar));
                            j++;
                        }
                        else
                        {
                            high = AssistantAttribute.ClearMemory(nextChar);
                        }

                        // parseSecond flips on every digit, so whitespace between the two digits
                        // of a pair does not break it: '<4 1>' still yields 65.
                        parseSecond = !parseSecond;
                        break;

                    case '>':
                        length = j;
                        j = buffer.Length;
                        break;
                }
            }

            return length;
        }

        /// <summary>
        /// Read token as byte array 
        /// 
        /// Stream position is placed 1 character after token
        /// Tokens:
        ///  20 ( ) < > [ ] { } / %
        /// </summary>
        /// <returns></returns>
        internal int DisableFile(byte[] buffer, out RegistryCollection tokenType)
        {
            // The loop only repeats to skip whitespace and comments; every other first byte picks
            // a reader and returns. The result is the byte count placed in buffer, or 0 for end of
            // stream, single-character tokens, '<<' and '>>'. A stray ')' or a '>' not followed by
            // '>' gives -1 with syncObjectHeader.
            int j = 0;
            int current = 0;
            bool search = true;
            
            while (search)
            {

                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1:
                        tokenType = RegistryCollection.childSession;
                        return j;

                    // The first whitespace byte is already consumed here, and DisableFunction
                    // skips the rest of the run before the loop reads again.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        // white space, continue
                        DisableFunction();
                        break;

                    case '%':
                        // comment
                        HideConnection();
                        break;

                    // The buffer holds the name without its '/', already decoded from '#xx'
                    // escapes. It is typed previousWindow without any keyword lookup.
                    case '/':
                        j = AllocatePath(buffer);
                        tokenType = RegistryCollection.previousWindow;
                        return j;
                        
                    // Literal strings and hex strings both come back as lockInstance with their
                    // decoded bytes in buffer.
                    case '(':
                        j = DeleteDockingPane(buffer);
                        tokenType = RegistryCollection.lockInstance;
                        return j;
                        
                    case ')':
                        // parsing error
                        tokenType = RegistryCollection.syncObjectHeader;
                        search = false;

                        break;

                    // One byte of lookahead decides between '<<' and a hex string. For a hex
                    // string the byte is pushed back so ExitIcon reads it as data.
                    case '<':
                        current = this.stream.ReadByte();
                        if (current == '<')
                        {
                            // dictionary begin
                            tokenType = RegistryCollection.keywordsSet;
                        }
                        else
                        {
                            // hex string
                            this.stream.Seek(-1, SeekOrigin.Current);
                            j = ExitIcon(buffer);
                            tokenType = RegistryCollection.lockInstance;
                        }
                        return j;


                    // A '>' without a second '>' sets the error kind and leaves the loop to the -1
                    // return below.
                    case '>':
                        current = this.stream.ReadByte();
                        if (current == '>')
                        {
                            // dictionary end
                            tokenType = RegistryCollection.logHeader;
                            return j;
                        }
                        else
                        {
                            // parsing error
                            tokenType = RegistryCollection.syncObjectHeader;
                            search = false;
                        }
                        break;

                    // Array and procedure brackets carry no data: buffer is untouched and 0 is
                    // returned.
                    case '[':
                        tokenType = RegistryCollection.valuesHeader;
                        return j;

                    case ']':
                        tokenType = RegistryCollection.valuesSet;
                        return j;

                    case '{':
                        tokenType = RegistryCollection.syncObjectCount;
                        return j;

                    case '}':
                        tokenType = RegistryCollection.managerID;
                        return j;

                    // PDF grammar number 
                    // [+-.0123456789]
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

                        // The first byte is pushed back so that RebuildQueue sees the sign, digit
                        // or '.' itself.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        return RebuildQueue(buffer, out tokenType);


                    default:
                        // assume it must be name

                        // Parse name, do not read last character it could be edge character of other token
                        this.stream.Seek(-1, SeekOrigin.Current);
                        j = AllocatePath(buffer);
                        // Bare words go through the keyword table. For a word not in it,
                        // LoadControl gives cancelEnabled, and the bytes stay in buffer for the
                        // caller.
                        tokenType = LoadControl(buffer, j);

                        return j;
                }
            }

            // error parsing
            tokenType = RegistryCollection.syncObjectHeader;
            // Reached only through the two error cases that set search to false; -1 keeps them
            // apart from an empty token, which returns 0.
            return -1;
        }
    }
}
