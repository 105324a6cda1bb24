/*
 * Splits a byte stream into PDF-style lexical tokens. PrintControl is the entry point: it skips
 * whitespace and % comments, looks at one byte, and hands off to a reader for names, literal
 * strings, hex strings, numbers or bare keywords. It reports the token kind through an Options out
 * value and the decoded bytes through the caller's buffer. Every reader shares the read position
 * of the single propStore stream. The opening '/', '(' or '<' is consumed before its reader runs,
 * while number and keyword starts are pushed back so the reader sees them; readers then step back
 * one byte after a delimiter so the next call starts on it.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no state besides the stream, so a token is read correctly only when a call starts
    /// exactly where the previous token ended.
    /// </summary>
    class ProjectTree
    {
        /// <summary>
        /// Byte source for every instance method; ReadByte returning -1 is treated everywhere as
        /// end of input, and Seek(-1, Current) is the one way a read byte is given back.
        /// </summary>
        Core.PdfStream propStore;
        
        internal ProjectTree(Core.PdfStream propStore)
        {
            this.propStore = propStore;
        }

        /// <summary>
        /// True only for the bytes 0-9, A-F and a-f; 'g' or -1 give false.
        /// </summary>
        internal static bool ShowSelection(int ch)
        {
            return (ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f');
        }

        /// <summary>
        /// Value of one hex digit byte, e.g. 'c' gives (99 - 97) + 10 = 12. Any other byte gives 0,
        /// the same as '0', so ExtractTeltanex only calls it after its switch has already matched a
        /// hex digit.
        /// </summary>
        internal static int AllocateVector(int ch)
        {
            if (ch >= '0' && ch <= '9')
                return ch - '0';
            if (ch >= 'A' && ch <= 'F')
                return (ch - 'A') + 10;
            if (ch >= 'a' && ch <= 'f')
                return (ch - 'a') + 10;
            return 0;
        }

        /// <summary>
        /// Classifies the first currentNames bytes of a keyword read by ClearCommand; bytes past
        /// that count are ignored, so a reused buffer with leftover data still compares correctly.
        /// Each case checks the exact length before any index, so a short token never reads past
        /// what was filled.
        /// </summary>
        internal static Options ViewConfig(byte[] ch, int currentNames)
        {
            // A zero length skips the switch, so ch[0] is never touched for an empty token and the
            // result is urlAvailable.
            if (currentNames > 0)
            {
                switch (ch[0])
                {
                    case (byte)'R':
                        // The single byte R maps to firstLock; any longer token starting with R
                        // falls through to the default.
                        if (currentNames == 1 && ch[0] == 'R')
                            return Options.firstLock;
                        break;
                    case (byte)'t':
                        if (currentNames == 4 && ch[0] == 't' && ch[1] == 'r' && ch[2] == 'u' 
                        && ch[3] == 'e')
                            return Options.sessionCache;
                        else if (currentNames == 7 && ch[0] == 't' && ch[1] == 'r' && ch[2] == 'a' && ch[3] == 'i' && ch[4] == 'l' && ch[5] == 'e' && ch[6] == 'r')
                            return Options.propStoreAvailable;
                        break;
                    case (byte)'f':
                        if (currentNames == 5 && ch[0] == 'f' && ch[1] == 'a' && ch[2] == 'l'
                        && ch[3] == 's' && ch[4] == 'e')
                            return Options.userDataCache;
                        break;
                    case (byte)'n':
                        if (currentNames == 4 && ch[0] == 'n' && ch[1] == 'u' && ch[2] == 'l'
                        && ch[3] == 'l')
                            return Options.nodeEnabled;
                        break;
                    case (byte)'o':
                        if (currentNames == 3 && ch[0] == 'o' && ch[1] == 'b' && ch[2] == 'j')
                            return Options.optionsID;
                        break;
                    case (byte)'e':
                        if (currentNames == 6 && ch[0] == 'e' && ch[1] == 'n' && ch[2] == 'd'
                        && ch[3] == 'o' && ch[4] == 'b' && ch[5] == 'j')
                            return Options.generatorDisposed;
                        else if (currentNames == 9 && ch[0] == 'e' && ch[1] == 'n' && ch[2] == 'd'
                        && ch[3] == 's' && ch[4] == 't' && ch[5] == 'r' && ch[6] == 'e' && ch[7] == 'a' && ch[8] == 'm')
                            return Options.windowHeader;
                        break;
                    case (byte)'s':
                        if (currentNames == 6 && ch[0] == 's' && ch[1] == 't' && ch[2] == 'r'
                        && ch[3] == 'e' && ch[4] == 'a' && ch[5] == 'm')
                            return Options.captionDisposed;
                        else if (currentNames == 9 && ch[0] == 's' && ch[1] == 't' && ch[2] == 'a' && ch[3] == 'r' && ch[4] == 't' && ch[5] == 'x' && ch[6] == 'r' && ch[7] == 'e' && ch[8] == 'f')
                            return Options.keywordsMap;
                        break;
                    case (byte)'x':
                        if (currentNames == 4 && ch[0] == 'x' && ch[1] == 'r' && ch[2] == 'e'
                        && ch[3] == 'f')
                            return Options.cancelAvailable;
                        break;
                }
            }
            // Any byte sequence not matched above, including lengths that match but letters that
            // differ, lands here.
            return Options.urlAvailable;
        }

        
        /// <summary>
        /// Skips a run of bytes for which DiskLoader.ViewConfig returns true. PrintControl calls it
        /// after it has already consumed one whitespace byte itself.
        /// </summary>
        internal void RegisterServer()
        {
            int ch;
            do
            {
                ch = propStore.ReadByte();
            } while (DiskLoader.ViewConfig(ch));            

            // The loop always reads one byte too many, so it is given back unless input ended;
            // this leaves the first non-skipped byte as the next one read.
            if (ch != -1)
                propStore.Seek(-1, System.IO.SeekOrigin.Current);
        }


        /// <summary>
        /// Skips the rest of a comment line. It stops after LF, after CR, or at end of input. For
        /// CR LF, the LF stays unread, and PrintControl then treats it as whitespace on its next
        /// pass.
        /// </summary>
        internal void RebuildDevice()
        {
            int ch;
            do
            {
                ch = propStore.ReadByte();
                if (ch == '\n')
                    break;
            } while (ch != '\r' && ch != -1);
        }
        

        /// <summary>
        /// Copies a numeric token into value and returns its byte count. currentNames stays
        /// nextPropStore unless a '.' is seen, which switches it to Options.currentNames. Example:
        /// input "-12.5x" stores "-12.5", returns 5 with currentNames, and leaves x unread; "42 "
        /// stores "42" and returns 2 with nextPropStore.
        /// </summary>
        internal int PublishDialog(byte[] value, out Options currentNames)
        {
            int i = 0;
            currentNames = Options.nextPropStore;
            bool found = false;

            // read optional sign, + or -
            bool digit = false;
            // The first byte decides the path. A leading '.' jumps straight to the fraction loop;
            // a sign or digit enters the integer loop. Anything else is given back and the method
            // returns 0 with nextPropStore.
            int ch = propStore.ReadByte();
            if (ch != -1)
            {
                switch (ch)
                {
                    case '.':
                        // This first write has no length check, unlike the loops below, which stop
                        // at value.Length.
                        value[i++] = (byte)ch;
                        currentNames = Options.currentNames;
                        found = true;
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
                        value[i++] = (byte)ch;
                        digit = true;
                        break;
                    default:
                        // A byte that cannot start a number is returned to the stream so the
                        // caller's next read still sees it.
                        propStore.Seek(-1, System.IO.SeekOrigin.Current); 
                        break;
                }
            }

            // Integer part: collects digits and also accepts '+' or '-' at any position, not only
            // first. It stops at a '.', at a byte that is not a digit or sign, at end of input, or
            // when value is full.
            if (digit)
            {
                bool done = false;
                while (i < value.Length)
                {
                    ch = propStore.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            // The '.' is stored and ends this loop, handing over to the fraction
                            // loop through found.
                            case '.':
                                value[i++] = (byte)ch;
                                currentNames = Options.currentNames;
                                found = true;
                                done = true;
                                break;

                            case '+':
                            case '-':
                                value[i++] = (byte)ch;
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
                                value[i++] = (byte)ch;
                                break;

                            // The terminating byte is given back so a following delimiter or
                            // keyword is read as its own token.
                            default:
                                propStore.Seek(-1, System.IO.SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                        done = true;
                    if (done)
                        break;
                }
            }

            // Fraction part: stores digits only. It runs after a leading '.' or after a '.' in the
            // integer part, and stops on the first other byte, at end of input, or at a full
            // buffer.
            if (found)
            {
                bool done = false;
                while (i < value.Length)
                {
                    ch = propStore.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            // A '-' after the point is consumed but not stored and does not end
                            // the number, so "1.-5" yields "1.5".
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
                                value[i++] = (byte)ch;
                                break;

                            default:
                                propStore.Seek(-1, System.IO.SeekOrigin.Current);
                                done = true;
                                break;
                        }
                    }
                    else
                        done = true;
                    if (done)
                        break;
                }
            }
            // i counts only stored bytes, so skipped '-' bytes in the fraction are not included.
            return i;
        }


        /// <summary>
        /// Bounded append used by the '#' escape path. Once len reaches result.Length, further
        /// bytes are dropped silently rather than written.
        /// </summary>
        private static void AppendByte(byte[] result, ref int len, byte b)
        {
            if (len < result.Length)
                result[len++] = b;
        }


        /// <summary>
        /// Reads a name or keyword until whitespace, a delimiter or end of input and returns the
        /// stored length. The calling '/' or first keyword byte handling is done by PrintControl.
        /// The loop also stops quietly when result fills, leaving the rest of the token in the
        /// stream.
        /// </summary>
        internal int ClearCommand(byte[] result)
        {
            int len = 0;
            bool found = false;
            while (len < result.Length)
            {
                int ch = propStore.ReadByte();
                switch (ch)
                {
                    // End of input ends the token normally; nothing is pushed back.
                    case -1: // EOF
                        found = true;
                        break;

                    // NUL, whitespace and every delimiter end the token and are given back, so
                    // PrintControl sees them next; none of them is stored.
                    case 0:
                    case '\x09':
                    case '\x0A':
                    case '\x0D':
                    case '\x0C':
                    case ' ':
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
                        propStore.Seek(-1, System.IO.SeekOrigin.Current);
                        found = true;
                        break;

                    // A '#' followed by two hex digits becomes one byte: "#41" gives hi = 4 << 4 =
                    // 64 and low = 1, storing 65.
                    case '#':
                        {
                            bool done = true;
                            int hi = -1, low = -1;
                            ch = propStore.ReadByte();
                            switch (ch)
                            {
                                case -1:
                                    AppendByte(result, ref len, (byte)'#');
                                    AppendByte(result, ref len, (byte)ch);
                                    found = true;
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    // hi already holds the high nibble shifted into place, so the
                                    // final byte is just hi + low.
                                    hi = ((ch - 'a') + 10) << 4;
                                    break;

                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    hi = ((ch - 'A') + 10) << 4;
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
                                    hi = (ch - '0') << 4;
                                    break;

                                // When the byte after '#' is not hex, both '#' and that byte are
                                // stored as they are and no second digit is read, since done is
                                // false.
                                default:
                                    AppendByte(result, ref len, (byte)'#');
                                    AppendByte(result, ref len, (byte)ch);
                                    done = false;
                                    break;
                            }

                            // The second digit is read only when the first one was hex and input
                            // did not end.
                            if (!found && done)
                            {

                                // Reads the second hex digit of the '#' escape. The matched digit
                                // sets low, while end of input or a non-hex byte stores the raw
                                // bytes instead of a decoded one.
                                int ch2 = propStore.ReadByte();
                                switch (ch2)
                                {
                                    case -1:
                                        AppendByte(result, ref len, (byte)'#');
                                        AppendByte(result, ref len, (byte)ch);
                                        found = true;
                                        break;

                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        low = (ch2 - 'a') + 10;
                                        break;

                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        low = (ch2 - 'A') + 10;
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
                                        low = ch2 - '0';
                                        break;

                                    // A non-hex second digit stores '#', the first digit and this
                                    // byte verbatim; the byte is consumed, not given back.
                                    default:
                                        AppendByte(result, ref len, (byte)'#');
                                        AppendByte(result, ref len, (byte)ch);
                                        AppendByte(result, ref len, (byte)ch2);
                                        break;
                                }
                            }


                            // A decoded byte is written only when both digits were hex and input
                            // did not end in between.
                            if (!found && hi != -1 && low != -1)
                                AppendByte(result, ref len, (byte)(hi + low));
                        }
                        break;

                    // Ordinary bytes are stored directly; the while condition guarantees len is
                    // still below result.Length here.
                    default:
                        result[len++] = (byte)ch;
                        break;
                }

                if (found)
                    break;
            }
            return len;
        }


        /// <summary>
        /// Decodes a literal string whose opening '(' has already been consumed, and returns the
        /// length up to the matching ')' or end of input. If data fills before either happens, end
        /// stays 0 and the method returns 0 even though bytes were written.
        /// </summary>
        internal int InsertMenuItem(byte[] data)
        {
            int len = 0;
            int end = 0;
            // Starts at 1 to count the '(' consumed by PrintControl; nested pairs raise and lower
            // it and are kept as literal bytes.
            int open = 1;

            int buf = 0;
            int e = 0;

            while (len < data.Length)
            {
                e = propStore.ReadByte();
                switch (e)
                {
                    // Setting len to data.Length is how every terminating case leaves the while
                    // loop after recording end.
                    case -1:
                        end = len;
                        len = data.Length;
                        continue;

                    case '(':
                        open++;
                        data[len++] = (byte)e;
                        continue;

                    case ')':
                        {
                            // Only the ')' that brings the depth back to zero ends the string; it
                            // is not stored. Inner ones are kept.
                            if (--open == 0)
                            {
                                end = len;
                                len = data.Length;
                            }
                            else
                                data[len++] = (byte)e;
                        }
                        continue;

                    // Backslash escapes: the byte after the backslash picks the output byte, and
                    // any unlisted byte is stored as itself without the backslash.
                    case '\\':
                        {
                            e = propStore.ReadByte();
                            switch (e)
                            {
                                // A backslash before a line break joins lines; LF, CR or CR LF
                                // after it store nothing.
                                case '\n':
                                    continue;

                                case '\r':
                                    {
                                        
                                        e = propStore.ReadByte();
                                        // After CR, a following LF is consumed as part of the same
                                        // break, while any other byte is given back.
                                        if (e != '\n' && e != -1)
                                            propStore.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                    continue;

                                case -1:
                                    end = len;
                                    len = data.Length;
                                    continue;

                                case 'n':
                                    data[len++] = (byte)'\n';
                                    continue;

                                case 'r':
                                    data[len++] = (byte)'\r';
                                    continue;

                                case 't':
                                    data[len++] = (byte)'\t';
                                    continue;

                                case 'b':
                                    data[len++] = (byte)'\b';
                                    continue;

                                case 'f':
                                    data[len++] = (byte)'\f';
                                    continue;

                                case '(':
                                    data[len++] = (byte)'(';
                                    continue;

                                case ')':
                                    data[len++] = (byte)')';
                                    continue;

                                case '\\':
                                    data[len++] = (byte)'\\';
                                    continue;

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

                                    // Reads up to three digit bytes and combines them in base 8,
                                    // then keeps the low 8 bits: "\101" gives 1*64 + 0*8 + 1 = 65.
                                    // The first byte that is not a digit is given back.
                                    buf = e - '0';
                                    e = propStore.ReadByte();
                                    if (e >= '0' && e <= '9')
                                    {
                                        buf = (buf * 8) + e - '0';
                                        e = propStore.ReadByte();
                                        if (e >= '0' && e <= '9')
                                            buf = (buf * 8) + e - '0';
                                        else if (e != -1)
                                            propStore.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                    else if (e != -1)
                                        propStore.Seek(-1, System.IO.SeekOrigin.Current);

                                    // The cast to byte keeps only the low 8 bits of buf.
                                    data[len++] = (byte)buf;
                                    break;

                                default:
                                    data[len++] = (byte)e;
                                    break;
                            }

                        }
                        continue;

                    default:
                        data[len++] = (byte)e;
                        continue;
                }
            }
            return end;
        }


        /// <summary>
        /// Decodes a hex string whose opening '&lt;' has already been consumed, pairing digits into
        /// bytes until '&gt;' or end of input. Every other byte, including whitespace, is skipped.
        /// Example: "4A6&gt;" stores 0x4A (74) and returns 1. The trailing 6 is held in curByte but
        /// never written.
        /// </summary>
        internal int ExtractTeltanex(byte[] data)
        {
            // read hex string
            int len = 0;
            int end = 0;

            // Tracks whether a high nibble is waiting. It flips on each hex digit, so a byte is
            // written on every second digit.
            bool nibbles = false;
            int curByte = 0;

            while (len < data.Length)
            {
                int ch = propStore.ReadByte();
                switch (ch)
                {
                    case -1:
                        end = len;
                        len = data.Length;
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
                        {
                            if (nibbles)
                            {
                                // Combines the held high nibble with this digit, e.g. 4 then 'A'
                                // gives 4*16 + 10 = 74.
                                data[len] = (byte)((curByte * 16) + ProjectTree.AllocateVector(ch));
                                len++;
                            }
                            else
                                curByte = ProjectTree.AllocateVector(ch);
                            nibbles = !nibbles;
                        }
                        break;

                    // The '>' is consumed here, so the caller does not see it again.
                    case '>':
                        {
                            end = len;
                            len = data.Length;
                        }
                        break;

                    case '\x0C':
                    case '\x0D':
                        break;

                    case ' ':
                    default:
                        break;
                }
            }
            // As with InsertMenuItem, end is set only on '>' or end of input, so a buffer that
            // fills first gives 0.
            return end;
        }

        

        /// <summary>
        /// Reads the next token into result and returns its length, with its kind in currentNames.
        /// The loop repeats only for whitespace and comments. Every other byte returns at once,
        /// except ')' and a lone '&gt;', which return -1 with namesEnabled.
        /// </summary>
        internal int PrintControl(byte[] result, out Options currentNames)
        {
            bool keepgoing = true;
            int ch = 0;
            int len = 0;

            while (keepgoing)
            {
                ch = propStore.ReadByte();
                switch (ch)
                {
                    case -1: // EOF
                        currentNames = Options.idPosition;
                        return len;

                    case 0:
                    case '\x09':
                    case '\x0A':
                    case '\x0D':
                    case '\x0C':
                    case ' ':
                        // The first whitespace byte has already been consumed by the switch read;
                        // RegisterServer skips what follows.
                        RegisterServer();
                        break;

                    // The '%' is already consumed, so RebuildDevice only has to skip to the line
                    // end before the loop looks for the next token.
                    case '%':
                        RebuildDevice();
                        break;

                    // The '/' is not stored; result holds only the name bytes after it.
                    case '/':
                        len = ClearCommand(result);
                        currentNames = Options.uriAvailable;
                        return len;

                    // Literal and hex strings both report outputMap, so the kind does not tell
                    // which syntax was used.
                    case '(':
                        len = InsertMenuItem(result);
                        currentNames = Options.outputMap;
                        return len;

                    case ')':
                        keepgoing = false;   // happens for unbalanced strings.
                        currentNames = Options.namesEnabled;
                        break;

                    // Two '<' bytes make a messageSet token with length 0. len is still 0 here
                    // because only whitespace and comment passes can precede this case.
                    case '<':
                        {
                            ch = propStore.ReadByte();
                            if (ch == '<')
                                currentNames = Options.messageSet;
                            else
                            {
                                // The byte after a single '<' belongs to the hex string, so it is
                                // given back before ExtractTeltanex reads.
                                propStore.Seek(-1, System.IO.SeekOrigin.Current);
                                len = ExtractTeltanex(result);
                                currentNames = Options.outputMap;
                            }
                            return len;
                        }
                    case '>':
                        {
                            ch = propStore.ReadByte();
                            // Two '>' bytes make a queryLength token with length 0.
                            if (ch == '>')
                            {
                                currentNames = Options.queryLength;
                                return len;
                            }
                            else
                            {
                                // The byte after a lone '>' has been consumed and is not given
                                // back; the method then falls to the -1 return.
                                currentNames = Options.namesEnabled;           // happens for unbalanced strings.
                                keepgoing = false;
                            }
                        }
                        break;
                
                
                
                
                    // Bracket and brace tokens carry no bytes, so their length is always 0.
                    case '[':
                        currentNames = Options.lineCache;
                        return len;

                    case ']':
                        currentNames = Options.dataLength;
                        return len;

                    case '{':  
                        currentNames = Options.messageEnabled;
                        return len;

                    case '}':
                        currentNames = Options.windowLength;
                        return len;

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
                        {
                            // The sign, dot or digit is given back so PublishDialog sees the whole
                            // number and chooses currentNames itself.
                            propStore.Seek(-1, System.IO.SeekOrigin.Current);
                            len = PublishDialog(result, out currentNames);
                            return len;
                        }
                    default:
                    {
                        // Token
                        propStore.Seek(-1, System.IO.SeekOrigin.Current);
                        // A bare keyword is read in full by ClearCommand, then its bytes are
                        // matched against the fixed words in ViewConfig.
                        len = ClearCommand(result);
                        currentNames = ViewConfig(result, len);
                        return len;
                    }
                }
            }
            // Reached only through the ')' and lone '>' cases, which already set namesEnabled; the
            // -1 length sets these apart from real tokens.
            currentNames = Options.namesEnabled;
            return -1;
        }
    }
}
