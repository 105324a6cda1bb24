/*
 * Splits a seekable byte stream into PDF-style tokens, one token per call to LoadSelection,
 * writing each token's bytes into a caller-supplied buffer. LoadSelection reads a first byte and
 * picks a path from it. It skips whitespace with FreeToolbar and comments with SelectDevice, hands
 * names to AddConfig, literal strings to CleanDatabase, hex strings to ReplaceWindow and numbers
 * to DisconnectBookmark, and turns bare words into keyword token types through ProcessToolbar. All
 * readers share one stream position and step back one byte with Seek whenever they have read a
 * byte that belongs to the next token, so each call starts exactly where the last one stopped.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
    //tokenizer
    internal class DomainContext
    {
        /// <summary>
        /// The only state; every reader advances this stream's position and several move it back by
        /// one, so the stream must support seeking backwards.
        /// </summary>
        PdfStream stream;

        internal DomainContext(PdfStream stream)
        {
            this.stream = stream;
        }
        // check hex digit character
        internal static bool UnregisterIcon(int value)
        {
            // True for the ASCII ranges '0'-'9', 'A'-'F' and 'a'-'f'; any other value, including
            // -1 for end of stream, gives false.
            return (value >= 48 && value <= 57) || (value >= 65 && value <= 70) || (value >= 97 && value <= 102);
        }
        // calculate hex digit value
        internal static int ReduceTeltanex(int value)
        {
            // Maps an ASCII hex digit to 0-15: '7' (55) gives 7, 'C' (67) gives 67-65+10 = 12, 'c'
            // (99) gives 99-97+10 = 12.
            if (value >= 48 && value <= 57) return value - 48;
            if (value >= 65 && value <= 70) return value - 65 + 10;
            if (value >= 97 && value <= 102) return value - 97 + 10;
            // Bytes that are not hex digits yield 0 rather than an error, so callers must check
            // the byte first; ReplaceWindow only calls this after its switch has accepted a hex
            // digit.
            return 0;
        }

        /// <summary>
        /// Turns the first length bytes of a bare word into a keyword token type by exact,
        /// case-sensitive comparison; the switch on the first byte narrows the candidates and the
        /// length test rejects longer or shorter words, so "trueX" (length 5) is not matched as
        /// "true".
        /// </summary>
        internal static GroupInvoker ProcessToolbar(byte[] buffer, int length)
        {
            // An empty word skips the switch and gets the same fallback as an unknown word.
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case (byte)'R':
                        // A single 'R' is a keyword of its own, while a longer word starting with
                        // 'R' falls through to the fallback.
                        if (length == 1 && buffer[0] == (byte)'R') return GroupInvoker.activeSession;
                        break;
                    case (byte)'t':
                        if (length == 4 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' && buffer[2] == (byte)'u' && buffer[3] == (byte)'e') return GroupInvoker.session;
                        if (length == 7 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' && buffer[2] == (byte)'a' && buffer[3] == (byte)'i' && buffer[4] == (byte)'l' && buffer[5] == (byte)'e' && buffer[6] == (byte)'r') return GroupInvoker.nodeDisposed;
                        break;
                    case (byte)'f':
                        if (length == 5 && buffer[0] == (byte)'f' && buffer[1] == (byte)'a' && buffer[2] == (byte)'l' && buffer[3] == (byte)'s' && buffer[4] == (byte)'e') return GroupInvoker.containerDisposed;
                        break;
                    case (byte)'n':
                        if (length == 4 && buffer[0] == (byte)'n' && buffer[1] == (byte)'u' && buffer[2] == (byte)'l' && buffer[3] == (byte)'l') return GroupInvoker.valuesMap;
                        break;
                    case (byte)'o':
                        if (length == 3 && buffer[0] == (byte)'o' && buffer[1] == (byte)'b' && buffer[2] == (byte)'j') return GroupInvoker.activeReason;
                        break;
                    case (byte)'e':
                        if (length == 6 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' && buffer[2] == (byte)'d' && buffer[3] == (byte)'o' && buffer[4] == (byte)'b' && buffer[5] == (byte)'j') return GroupInvoker.wrapperCount;
                        if (length == 9 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' && buffer[2] == (byte)'d' && buffer[3] == (byte)'s' && buffer[4] == (byte)'t' && buffer[5] == (byte)'r' && buffer[6] == (byte)'e' && buffer[7] == (byte)'a' && buffer[8] == (byte)'m') return GroupInvoker.managerHandle;
                        break;
                    case (byte)'s':
                        if (length == 6 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' && buffer[2] == (byte)'r' && buffer[3] == (byte)'e' && buffer[4] == (byte)'a' && buffer[5] == (byte)'m') return GroupInvoker.activeTimer;
                        if (length == 9 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' && buffer[2] == (byte)'a' && buffer[3] == (byte)'r' && buffer[4] == (byte)'t' && buffer[5] == (byte)'x' && buffer[6] == (byte)'r' && buffer[7] == (byte)'e' && buffer[8] == (byte)'f') return GroupInvoker.rootUrl;
                        break;
                    case (byte)'x':
                        if (length == 4 && buffer[0] == (byte)'x' && buffer[1] == (byte)'r' && buffer[2] == (byte)'e' && buffer[3] == (byte)'f') return GroupInvoker.categoryCount;
                        break;
                }
            }
            // Any word not listed above, including one that shares a prefix with a keyword, maps
            // to this fallback type.
            return GroupInvoker.lockCache;
        }

        /// <summary>
        /// Consumes a run of bytes for which ToolboxStream.ProcessToolbar returns true, then steps
        /// back one byte so the first rejected byte is read again by the next reader.
        /// </summary>
        internal void FreeToolbar()
        {
            int read;

            do
            {
                read = stream.ReadByte();
            } while (ToolboxStream.ProcessToolbar(read));

            // At end of stream nothing was read past the run, so stepping back there would move
            // the position onto the last real byte.
            if (read != -1) stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Skips the rest of a comment line after '%'. The byte that ends the line, LF (10) or CR
        /// (13), is consumed too; for a CR LF pair only the CR is taken here and the LF is later
        /// read as whitespace.
        /// </summary>
        internal void SelectDevice()
        {
            int read;

            do
            {
                read = stream.ReadByte();
                if (read == 10) { break; } //newline
            } while (read != 13 && read != -1); //CR
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its byte count. The type starts as the
        /// integer-style default and is switched to the real-number type as soon as a '.' is seen;
        /// if the first byte cannot start a number it is pushed back and 0 is returned.
        /// </summary>
        internal int DisconnectBookmark(byte[] buffer, out GroupInvoker tokenType)
        {
            int length = 0;
            tokenType = GroupInvoker.lockHeader;
            bool isReal = false;
            bool isNumber = false;
            bool endNumber;
            int read;

            // The first byte decides the path: a leading '.' goes straight to the fraction loop,
            // while a sign or digit goes to the integer loop first.
            read = stream.ReadByte();
            if (read != -1)
            {
                switch (read)
                {
                    case (byte)'.':
                        buffer[length++] = (byte)read;
                        tokenType = GroupInvoker.lastVariable;
                        isReal = true;
                        break;
                    case (byte)'+':
                    case (byte)'-':
                    case (byte)'0':
                    case (byte)'1':
                    case (byte)'2':
                    case (byte)'3':
                    case (byte)'4':
                    case (byte)'5':
                    case (byte)'6':
                    case (byte)'7':
                    case (byte)'8':
                    case (byte)'9':
                        buffer[length++] = (byte)read;
                        isNumber = true;
                        break;
                    default:
                        // Pushing the byte back leaves the stream unchanged for the caller when no
                        // number begins here.
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // read integer part
            if (isNumber)
            {
                endNumber = false;
                // Both loops also stop when the buffer is full, so a number longer than
                // buffer.Length is cut short and its remaining bytes stay in the stream.
                while (length < buffer.Length)
                {
                    read = stream.ReadByte();
                    if (read != -1)
                    {
                        switch (read)
                        {
                            // A '.' ends the integer part and is kept in the buffer; isReal then
                            // lets the fraction loop below continue reading, e.g. "12.5" fills
                            // "12." here and "5" below.
                            case (byte)'.':
                                buffer[length++] = (byte)read;
                                tokenType = GroupInvoker.lastVariable;
                                isReal = true;
                                endNumber = true;
                                break;
                            // Signs are stored even after the first byte, so input like "1-2" is
                            // read as a single three-byte token.
                            case (byte)'+':
                            case (byte)'-':
                                buffer[length++] = (byte)read;
                                break;
                            case (byte)'0':
                            case (byte)'1':
                            case (byte)'2':
                            case (byte)'3':
                            case (byte)'4':
                            case (byte)'5':
                            case (byte)'6':
                            case (byte)'7':
                            case (byte)'8':
                            case (byte)'9':
                                buffer[length++] = (byte)read;
                                break;
                            default:
                                // The delimiter is put back so it becomes the start of the next
                                // token.
                                stream.Seek(-1, SeekOrigin.Current);
                                endNumber = true;
                                break;
                        }
                    }
                    else
                    {
                        endNumber = true;
                    }

                    if (endNumber) break;
                }
            }

            // Runs after a leading '.' or after the integer loop met a '.'; it stores only digits.
            if (isReal)
            {
                endNumber = false;
                while (length < buffer.Length)
                {
                    read = stream.ReadByte();
                    if (read != -1)
                    {
                        switch (read)
                        {
                            // A '-' in the fraction part is consumed without being stored and
                            // without ending the number.
                            case (byte)'-':
                                break;
                            case (byte)'0':
                            case (byte)'1':
                            case (byte)'2':
                            case (byte)'3':
                            case (byte)'4':
                            case (byte)'5':
                            case (byte)'6':
                            case (byte)'7':
                            case (byte)'8':
                            case (byte)'9':
                                buffer[length++] = (byte)read;
                                break;
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                endNumber = true;
                                break;
                        }
                    }
                    else
                    {
                        endNumber = true;
                    }

                    if (endNumber) break;
                }
            }

            // length is the number of bytes written; the buffer is not terminated, so callers must
            // use this count.
            return length;
        }

        /// <summary>
        /// Reads a name or bare word until whitespace, a delimiter or end of stream, and returns
        /// how many bytes it stored. The starting '/' of a name has already been consumed by
        /// LoadSelection, and the delimiter that ends the word is pushed back for the next call.
        /// </summary>
        internal int AddConfig(byte[] buffer)
        {
            int length = 0;
            bool endName = false;
            int read;

            // Plain bytes are stored directly only while length < buffer.Length, so a word longer
            // than the buffer is cut off and the rest stays in the stream.
            while (length < buffer.Length)
            {
                read = stream.ReadByte();
                // The bytes listed below are whitespace or delimiters; none of them is stored.
                switch (read)
                {
                    case -1:
                        endName = true;
                        break;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case (int)'%':
                    case (int)'(':
                    case (int)')':
                    case (int)'/':
                    case (int)'<':
                    case (int)'>':
                    case (int)'[':
                    case (int)']':
                    case (int)'{':
                    case (int)'}':
                        stream.Seek(-1, SeekOrigin.Current);
                        endName = true;
                        break;
                    // '#' starts a two-digit hex escape: "#41" gives digit1 = 4 << 4 = 64 and
                    // digit2 = 1, so one byte 65 ('A') is stored.
                    case (int)'#':
                        // #
                        int digit1;
                        int digit2;
                        int second;
                        bool endEscape = false;

                        // Both digits start at -1 so the code after the two switches can tell
                        // whether a full pair was read.
                        digit2 = -1;
                        digit1 = -1;
                        read = stream.ReadByte();
                        switch (read)
                        {
                            case -1:
                                AppendByte(buffer, ref length, (byte)'#');
                                AppendByte(buffer, ref length, (byte)read);
                                endName = true;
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
                                // The first digit is shifted left by 4 bytes' worth of bits, i.e.
                                // multiplied by 16, so that adding the second digit forms the
                                // byte.
                                digit1 = (read - 48) << 4;
                                break;
                            case (int)'A':
                            case (int)'B':
                            case (int)'C':
                            case (int)'D':
                            case (int)'E':
                            case (int)'F':
                                digit1 = (read - 65 + 10) << 4;
                                break;
                            case (int)'a':
                            case (int)'b':
                            case (int)'c':
                            case (int)'d':
                            case (int)'e':
                            case (int)'f':
                                digit1 = (read - 97 + 10) << 4;
                                break;
                            default:
                                // A '#' not followed by a hex digit is kept literally together
                                // with that byte, e.g. "#G" stores '#' and 'G', and the name
                                // continues.
                                AppendByte(buffer, ref length, (byte)'#');
                                AppendByte(buffer, ref length, (byte)read);
                                endEscape = true;
                                break;
                        }

                        // Leaves the switch case at once when the stream ended right after '#';
                        // the outer check then stops the whole name.
                        if (endName) break;

                        if (!endEscape)
                        {
                            // The second byte is read only after a valid first digit; for "#4G"
                            // the default branch below keeps '#', '4' and 'G' as three literal
                            // bytes.
                            second = stream.ReadByte();
                            switch (second)
                            {
                                case -1:
                                    AppendByte(buffer, ref length, (byte)'#');
                                    AppendByte(buffer, ref length, (byte)read);
                                    endName = true;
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
                                    digit2 = second - 48;
                                    break;
                                case (int)'A':
                                case (int)'B':
                                case (int)'C':
                                case (int)'D':
                                case (int)'E':
                                case (int)'F':
                                    digit2 = second - 65 + 10;
                                    break;
                                case (int)'a':
                                case (int)'b':
                                case (int)'c':
                                case (int)'d':
                                case (int)'e':
                                case (int)'f':
                                    digit2 = second - 97 + 10;
                                    break;
                                default:
                                    AppendByte(buffer, ref length, (byte)'#');
                                    AppendByte(buffer, ref length, (byte)read);
                                    AppendByte(buffer, ref length, (byte)second);
                                    break;
                            }
                        }

                        // The decoded byte is written only when both digits were valid and the
                        // stream did not end inside the escape.
                        if (!endName && digit1 != -1 && digit2 != -1)
                        {
                            AppendByte(buffer, ref length, (byte)(digit1 + digit2));
                        }

                        break;
                    default:
                        buffer[length++] = (byte)read;
                        break;
                }

                if (endName) break;
            }

            return length;
        }

        /// <summary>
        /// Escape handling can write up to three bytes in one loop pass, so each write checks the
        /// limit here and extra bytes are dropped instead of overrunning the buffer.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int length, byte value)
        {
            if (length < buffer.Length) buffer[length++] = value;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' has already been consumed, decoding escapes,
        /// and returns the number of bytes stored. Balanced inner parentheses are kept as content,
        /// so "a(b)c)" yields "a(b)c".
        /// </summary>
        internal int CleanDatabase(byte[] buffer)
        {
            int length = 0;
            int end = 0;
            // Starts at 1 for the already consumed '('; each unescaped '(' raises it and each
            // unescaped ')' lowers it, and the string ends when it returns to 0.
            int depth = 1; //nested parentheses
            int read = 0;
            int digit;

            // Each pass stores at most one byte, so the loop test alone keeps writes inside the
            // buffer.
            while (length < buffer.Length)
            {
                read = stream.ReadByte();
                switch (read)
                {
                    case -1:
                        // The result is taken from end, which is recorded only here, at the
                        // closing parenthesis and at end of stream; setting length to
                        // buffer.Length is what leaves the loop.
                        end = length;
                        length = buffer.Length;
                        break;
                    case (byte)')':
                        depth--;
                        if (depth == 0)
                        {
                            end = length;
                            length = buffer.Length;
                        }
                        else
                        {
                            buffer[length++] = (byte)read;
                        }
                        break;
                    // A backslash takes the next byte as an escape code; that byte is never
                    // counted for nesting, so "\)" adds a ')' without closing the string.
                    case (byte)'\\':
                        read = stream.ReadByte();
                        switch (read)
                        {
                            case -1:
                                end = length;
                                length = buffer.Length;
                                break;
                            case (int)'n':
                                buffer[length++] = (byte)'\n';
                                break;
                            case (int)'r':
                                buffer[length++] = (byte)'\r';
                                break;
                            case (int)'t':
                                buffer[length++] = (byte)'\t';
                                break;
                            case (int)'b':
                                buffer[length++] = (byte)'\b';
                                break;
                            case (int)'f':
                                buffer[length++] = (byte)'\f';
                                break;
                            // Backslash followed by CR, or by CR LF, is a line continuation:
                            // nothing is stored, and a byte after the CR that is not LF is pushed
                            // back.
                            case (int)'\r':
                                read = stream.ReadByte();
                                if (read == (byte)'\n' || read == -1) { } //ignore EOL
                                else
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case (int)'\n':
                                break; //ignore EOL
                            case (int)'\\':
                                buffer[length++] = (byte)'\\';
                                break;
                            case (int)'(':
                                buffer[length++] = (byte)'(';
                                break;
                            case (int)')':
                                buffer[length++] = (byte)')';
                                break;
                            //octal character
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
                                // Reads up to three digits in base 8, stopping early at a
                                // non-digit, which is pushed back: "\101" gives (1*8 + 0)*8 + 1 =
                                // 65, and "\7x" stores 7 and leaves 'x' to be read next.
                                digit = read - 48;
                                read = stream.ReadByte();
                                if (read >= 48 && read <= 57)
                                {
                                    digit = digit * 8 + (read - 48);
                                    read = stream.ReadByte();
                                    if (read >= 48 && read <= 57)
                                    {
                                        digit = digit * 8 + (read - 48);
                                    }
                                    else if (read != -1)
                                    {
                                        stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else if (read != -1)
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                }

                                // The value is cast to byte, so only its low 8 bits are stored.
                                buffer[length++] = (byte)digit;
                                break;
                            default:
                                // Any other escaped byte is stored without the backslash, e.g.
                                // "\q" stores 'q'.
                                buffer[length++] = (byte)read;
                                break;
                        }
                        break;
                    case (byte)'(':
                        depth++;
                        buffer[length++] = (byte)read;
                        break;
                    default:
                        buffer[length++] = (byte)read;
                        break;
                }
            }
            return end;
        }

        /// <summary>
        /// Reads a hex string whose opening '&lt;' has already been consumed, up to '&gt;' or end
        /// of stream, and returns the number of decoded bytes. Bytes that are not hex digits, such
        /// as spaces and line breaks, are skipped, so "4A 6" + "2&gt;" gives 0x4A = 74 and 0x62 =
        /// 98.
        /// </summary>
        internal int ReplaceWindow(byte[] buffer)
        {
            int length = 0;
            int end = 0;
            bool secondDigit = false;
            int digit = 0;
            int read;

            while (length < buffer.Length)
            {
                read = stream.ReadByte();
                switch (read)
                {
                    case -1:
                        end = length;
                        length = buffer.Length;
                        break;
                    case (byte)'0':
                    case (byte)'1':
                    case (byte)'2':
                    case (byte)'3':
                    case (byte)'4':
                    case (byte)'5':
                    case (byte)'6':
                    case (byte)'7':
                    case (byte)'8':
                    case (byte)'9':
                    case (byte)'A':
                    case (byte)'B':
                    case (byte)'C':
                    case (byte)'D':
                    case (byte)'E':
                    case (byte)'F':
                    case (byte)'a':
                    case (byte)'b':
                    case (byte)'c':
                    case (byte)'d':
                    case (byte)'e':
                    case (byte)'f':
                        // secondDigit alternates on each hex digit: the first of a pair is held in
                        // digit and the second completes it as digit * 16 + value. A final digit
                        // without a partner writes nothing.
                        if (secondDigit)
                        {
                            buffer[length] = (byte)(digit * 16 + ReduceTeltanex(read));
                            length++;
                        }
                        else
                        {
                            digit = ReduceTeltanex(read);
                        }
                        secondDigit = !secondDigit;
                        break;
                    case (byte)'>':
                        // As in CleanDatabase, the count is recorded in end and length is set to
                        // the buffer size only to leave the loop.
                        end = length;
                        length = buffer.Length;
                        break;
                    default:
                        break;
                }
            }
            return end;
        }

        // reads the next token from the stream into the buffer.
        // the token type is returned through the out parameter and the token length is returned.
        internal int LoadSelection(byte[] buffer, out GroupInvoker tokenType)
        {
            // length stays 0 for tokens that carry no bytes, such as brackets, braces and "<<" /
            // ">>".
            int length = 0, read = 0;
            bool reading = true;

            // Loops only while skipping whitespace and comments; every other first byte returns a
            // token or ends the loop.
            while (reading)
            {
                read = stream.ReadByte();
                switch (read)
                {
                    case -1:
                        // End of stream gives its own token type and returns whatever length is,
                        // which is 0 on this path.
                        tokenType = GroupInvoker.lockDisposed;
                        return length;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        // The first whitespace byte is already consumed; FreeToolbar takes the
                        // rest of the run before the next byte is read.
                        FreeToolbar();
                        break;
                    case (byte)'%':
                        SelectDevice();
                        break;
                    case (byte)'/':
                        // The '/' is not stored; AddConfig reads only the name that follows it.
                        length = AddConfig(buffer);
                        tokenType = GroupInvoker.versionHeader;
                        return length;
                    case (byte)'(':
                        length = CleanDatabase(buffer);
                        tokenType = GroupInvoker.pathSet;
                        return length;
                    case (byte)')':
                        // A ')' here has no matching '(' because CleanDatabase consumes the
                        // closing one; it leaves the loop and returns -1.
                        tokenType = GroupInvoker.userDataDisposed;
                        reading = false;
                        break;
                    case (byte)'<':
                        read = stream.ReadByte();
                        // "<<" is a dictionary-open token; a single '<' starts a hex string, so
                        // the byte after it is put back for ReplaceWindow to read.
                        if (read == (byte)'<')
                        {
                            tokenType = GroupInvoker.nextManager;
                        }
                        else
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            length = ReplaceWindow(buffer);
                            // Hex strings get the same token type as literal strings, so a caller
                            // sees only decoded bytes and cannot tell the two forms apart.
                            tokenType = GroupInvoker.pathSet;
                        }
                        return length;
                    case (byte)'>':
                        read = stream.ReadByte();
                        if (read == (byte)'>')
                        {
                            tokenType = GroupInvoker.captionList;
                            return length;
                        }
                        else
                        {
                            // A lone '>' is not a token on its own; the byte after it has been
                            // consumed and the method returns -1 like an unmatched ')'.
                            tokenType = GroupInvoker.userDataDisposed;
                            reading = false;
                        }
                        break;
                    case (byte)'[':
                        tokenType = GroupInvoker.nameDisposed;
                        return length;
                    case (byte)']':
                        tokenType = GroupInvoker.childLock;
                        return length;
                    case (byte)'{':
                        tokenType = GroupInvoker.childFilter;
                        return length;
                    case (byte)'}':
                        tokenType = GroupInvoker.colorPosition;
                        return length;
                    case (byte)'+':
                    case (byte)'-':
                    case (byte)'.':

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
                        // The sign, dot or digit is pushed back because DisconnectBookmark reads
                        // the number from its first byte; it also sets the token type itself.
                        stream.Seek(-1, SeekOrigin.Current); //reread digit
                        length = DisconnectBookmark(buffer, out tokenType);
                        return length;
                    default:
                        // Any other byte begins a bare word: it is pushed back so AddConfig stores
                        // it, then ProcessToolbar turns the word into a keyword type, with the
                        // fallback type for unknown words.
                        stream.Seek(-1, SeekOrigin.Current); //reread first character
                        length = AddConfig(buffer);
                        tokenType = ProcessToolbar(buffer, length);
                        return length;
                }
            }

            // Reached only through the unmatched ')' and lone '>' cases; the -1 length tells the
            // caller that no token bytes were read.
            tokenType = GroupInvoker.userDataDisposed;
            return -1;
        }
    }
}
