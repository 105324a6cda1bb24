/*
 * Reads tokens of PDF syntax from a PdfStream, one token per call to RemoveOptions. RemoveOptions
 * skips whitespace and comments, then looks at the first byte and hands off to a reader:
 * BuildBuilder for names and bare words, IncreasePlugin for literal strings, DisableOutline for
 * hex strings and FormatImage for numbers. Bare words are then mapped to an AssistantSite value by
 * ReplaceAddin. Each reader fills the caller's buffer, returns how many bytes it stored, and
 * leaves the stream just after its token. When a reader reads a byte that belongs to the next
 * token, it steps back one byte with Seek, so the stream must support seeking. The stream position
 * is the only state the methods share.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FormResolver
    {
        /// <summary>
        /// Source of every byte the readers consume; its current position is the lexer's whole
        /// state between calls.
        /// </summary>
        private PdfStream stream;

        internal FormResolver(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True only for the ASCII hex digits 0-9, A-F and a-f. The parameter is an int, so a
        /// ReadByte result of -1 (end of stream) simply yields false.
        /// </summary>
        internal static bool QuoteComponent(int value)
        {
            if ((value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f'))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts one hex digit to its value 0-15 by offsetting from the range's first character,
        /// e.g. 'c' gives 'c' - 'a' + 10 = 12. Any non-hex input, including -1, returns 0;
        /// DisableOutline calls it only for hex digits, so that fallback is not reached there.
        /// </summary>
        internal static int DisposeImage(int value)
        {
            if (value >= '0' && value <= '9')
            {
                return (value - '0');
            }
            else if (value >= 'A' && value <= 'F')
            {
                return (value - 'A' + 10);
            }
            else if (value >= 'a' && value <= 'f')
            {
                return (value - 'a' + 10);
            }

            return 0;
        }

        /// <summary>
        /// Classifies the first length bytes of buffer as one of the fixed PDF keywords R, true,
        /// trailer, false, null, obj, endobj, endstream, stream, startxref and xref. Switching on
        /// the first byte narrows the candidates, then the exact length and every byte must match.
        /// Bytes past length are ignored. Example: "endobj" with length 6 gives categoryDisposed,
        /// while "end" with length 3 falls through to namesDisposed. A length of 0 or any unmatched
        /// word also gives namesDisposed.
        /// </summary>
        internal static AssistantSite ReplaceAddin(byte[] buffer, int length)
        {
            if (length > 0)
            {
                switch ((char)buffer[0])
                {
                    case 'R':
                        {
                            if (length == 1 && buffer[0] == 'R')
                            {
                                return AssistantSite.nodeAvailable;
                            }
                        }
                        break;
                    case 't':
                        {
                            if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                            {
                                return AssistantSite.lineList;
                            }
                            else if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                            {
                                return AssistantSite.rootId;
                            }	
                        }
                        break;
                    case 'f':
                        {
                            if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                            {
                                return AssistantSite.rootManager;
                            }
                        }
                        break;
                    case 'n':
                        {
                            if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                            {
                                return AssistantSite.parentCategory;
                            }
                        }
                        break;
                    case 'o':
                        {
                            if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                            {
                                return AssistantSite.captionID;
                            }
                        }
                        break;
                    case 'e':
                        {
                            if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                            {
                                return AssistantSite.categoryDisposed;
                            }
                            else if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                            {
                                return AssistantSite.childManager;
                            }
                        }
                        break;
                    case 's':
                        {
                            if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                            {
                                return AssistantSite.lockDisposed;
                            }
                            else if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                            {
                                return AssistantSite.currentVariable;
                            }
                        }
                        break;
                    case 'x':
                        {
                            if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                            {
                                return AssistantSite.cancelInitialized;
                            }
                        }
                        break;
                }
            }

            // Result for anything that is not one of the keywords above, including an empty token.
            return AssistantSite.namesDisposed;
        }

        /// <summary>
        /// Consumes a run of whitespace (NUL, tab, LF, FF, CR, space as tested by
        /// StreamContext.ReplaceAddin), then steps back over the first non-whitespace byte so the
        /// next read returns it.
        /// </summary>
        internal void RemoveForm()
        {
            int b;
            bool isWhiteSpace;

            do
            {
                b = stream.ReadByte();
                isWhiteSpace = StreamContext.ReplaceAddin(b);
            }
            while (isWhiteSpace);

            // At end of stream nothing past the whitespace was read, so there is nothing to give
            // back. Stepping back here would make RemoveOptions re-read the last whitespace byte
            // and call this again, forever.
            if(b != -1)
                stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Skips a comment: every byte up to and including the next LF or CR, or to end of stream.
        /// The line-end byte is consumed. With CRLF only the CR is taken, and the LF is later
        /// skipped as whitespace.
        /// </summary>
        internal void SortIcon()
        {
            int b;

            do
            {
                b = stream.ReadByte();
                switch (b)
                {
                    case 10:
                    case 13:
                    case -1:
                        return;
                }
            } while (true);
        }

        /// <summary>
        /// Reads a numeric token into buffer in up to three phases: the first byte, an integer
        /// part, then a fraction part after a dot. tokenType starts as wrapperPosition and becomes
        /// managerHeader once a dot is stored. Example: "-12.50 " stores "-12.50", returns 6 with
        /// managerHeader, and leaves the space unread. "42]" stores "42" with wrapperPosition and
        /// pushes the ']' back.
        /// </summary>
        internal int FormatImage(byte[] buffer, out AssistantSite tokenType)
        {
            int nb = 0;
            tokenType = AssistantSite.wrapperPosition;

            bool end = false;
            bool dotDetected = false;
            bool firstDigitsDetected = false;
            // RemoveOptions steps back before calling, so this re-reads the sign, dot or digit it
            // saw.
            int b = stream.ReadByte();

            if (b != -1)
            {
                switch (b)
                {
                    // A leading dot skips the integer phase and goes straight to the fraction
                    // loop, so ".5" is stored as ".5".
                    case '.':
                        buffer[nb++] = (byte)b;
                        tokenType = AssistantSite.managerHeader;
                        dotDetected = true;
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
                        buffer[nb++] = (byte)b;
                        firstDigitsDetected = true;
                        break;
                    // A first byte that cannot start a number is given back and 0 is returned with
                    // wrapperPosition; end of stream at this point also returns 0.
                    default:
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Runs only when the token began with a sign or digit.
            if (firstDigitsDetected)
            {
                // The bound on nb stops at a full buffer; any remaining digits stay in the stream
                // as the start of the next token.
                while (nb < buffer.Length && !end)
                {
                    b = stream.ReadByte();
                    if (b != -1)
                    {
                        switch (b)
                        {
                            case '.':
                                buffer[nb++] = (byte)b;
                                tokenType = AssistantSite.managerHeader;
                                // A dot both marks the number as managerHeader and ends the
                                // integer loop, handing control to the fraction loop below.
                                dotDetected = end = true;
                                break;
                            // Signs are stored wherever they occur in the integer part, so "1-2"
                            // is kept as the three bytes "1-2".
                            case '+':
                            case '-':
                                buffer[nb++] = (byte)b;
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
                                buffer[nb++] = (byte)b;
                                break;
                            // Any other byte ends the number and is given back for the next token.
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                end = true;
                                break;
                        }
                    }
                    else
                        end = true;
                }
            }

            if (dotDetected)
            {
                // Reset because the integer loop set end when it met the dot.
                end = false;
                while (nb < buffer.Length && !end)
                {
                    b = stream.ReadByte();
                    if (b != -1)
                    {
                        switch (b)
                        {
                            // In the fraction part a minus sign is consumed but not stored, so
                            // "1.-5" yields "1.5".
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
                                buffer[nb++] = (byte)b;
                                break;
                            // A second dot also lands here and is given back, so "1.2.3" yields
                            // "1.2" and leaves ".3" for the next call.
                            default:
                                stream.Seek(-1, SeekOrigin.Current);
                                end = true;
                                break;
                        }
                    }
                    else
                        end = true;
                }
            }

            // Count of stored bytes; 0 means no number was found at the current position.
            return nb;
        }

        /// <summary>
        /// Bounded write used for the raw '#' fallbacks, which may append up to three bytes at
        /// once; bytes that do not fit are silently dropped.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int nb, byte value)
        {
            if (nb < buffer.Length)
                buffer[nb++] = value;
        }

        /// <summary>
        /// Reads a name body (after '/') or a bare word until a delimiter, whitespace or end of
        /// stream. A terminating delimiter or whitespace byte is given back for the next token. "#"
        /// followed by two hex digits becomes one byte, e.g. "A#20B" stores 'A', 0x20, 'B'.
        /// Malformed escapes are copied as raw bytes. If the buffer fills, the loop stops and the
        /// rest of the word stays unread.
        /// </summary>
        internal int BuildBuilder(byte[] buffer)
        {
            int nb = 0;
            bool end = false;

            while (nb < buffer.Length)
            {
                int b = stream.ReadByte();
                switch (b)
                {
                    case -1:
                        end = true;
                        break;
                    case '%':
                    case '>':
                    case '/':
                    case '<':
                    case ')':
                    case '(':
                    case ']':
                    case '[':
                    case '}':
                    case '{':
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Null character.
                    case 0:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Horizontal Tab.
                    case 9:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Line Feed.
                    case 10:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Form Feed.
                    case 12:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Carriage Return.
                    case 13:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    //Space.
                    case 32:
                        stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    case '#':
                        {
                            // -1 marks a nibble that has not been read or was not a hex digit;
                            // decoding happens only when both are set.
                            int n1 = -1;
                            int n2 = -1;
                            int b1 = stream.ReadByte();
                            bool pair = true;
                            switch (b1)
                            {
                                case -1:
                                    AppendByte(buffer, ref nb, (byte)'#');
                                    AppendByte(buffer, ref nb, (byte)b1);
                                    end = true;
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
                                    {
                                        // High nibble is shifted into place, e.g. '4' gives 0x40;
                                        // a following 'A' (10) completes it as 0x4A.
                                        n1 = (b1 - '0') << 4;
                                    }
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    {
                                        n1 = (b1 - 'a' + 10) << 4;
                                    }
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    {
                                        n1 = (b1 - 'A' + 10) << 4;
                                    }
                                    break;
                                // A non-hex byte after '#' is kept literally together with the
                                // '#', e.g. "#z" stores "#z"; the second byte is then not read as
                                // part of the escape.
                                default:
                                    AppendByte(buffer, ref nb, (byte)'#');
                                    AppendByte(buffer, ref nb, (byte)b1);
                                    pair = false;
                                    break;
                            }
                            // The second digit is read only when the first was a valid hex digit
                            // and the stream has not ended.
                            if (!end && pair)
                            {
                                int b2 = stream.ReadByte();
                                switch (b2)
                                {
                                    // End of stream after one valid digit keeps the '#' and that
                                    // digit as raw bytes.
                                    case -1:
                                        AppendByte(buffer, ref nb, (byte)'#');
                                        AppendByte(buffer, ref nb, (byte)b1);
                                        end = true;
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
                                        {
                                            n2 = (b2 - '0');
                                        }
                                        break;
                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        {
                                            n2 = (b2 - 'a' + 10);
                                        }
                                        break;
                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        {
                                            n2 = (b2 - 'A' + 10);
                                        }
                                        break;
                                    // An invalid second byte keeps all three raw, e.g. "#4g"
                                    // stores "#4g"; n2 stays -1, so no decoded byte is added.
                                    default:
                                        AppendByte(buffer, ref nb, (byte)'#');
                                        AppendByte(buffer, ref nb, (byte)b1);
                                        AppendByte(buffer, ref nb, (byte)b2);
                                        break;
                                }
                            }
                            // Both nibbles valid: their sum is the decoded byte.
                            if (!end && n1 != -1 && n2 != -1)
                            {
                                // No bound check is needed here: nb was below buffer.Length at the
                                // top of the loop, and this path appends nothing before this
                                // write.
                                buffer[nb++] = (byte)(n1 + n2);
                            }
                        }
                        break;
                    default:
                        buffer[nb++] = (byte)b;
                        break;
                }
                // Leaves the loop on a terminator; otherwise reading continues while the buffer
                // has room.
                if (end)
                    break;
            }
            return nb;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' was already consumed, which is why parLevel
        /// starts at 1. Unescaped nested parentheses are counted and stored; the ')' that brings
        /// the depth to 0 ends the string and is not stored. Backslash escapes are decoded as they
        /// are read. Example: "a(b)c)" stores "a(b)c" and returns 5.
        /// </summary>
        internal int IncreasePlugin(byte[] buffer)
        {
            int nb = 0;
            // Stays at buffer.Length if the buffer fills before the closing parenthesis; otherwise
            // it is overwritten with the real count.
            int end = buffer.Length;
            int parLevel = 1;
            int characterCode = 0;
            int b = 0;

            while (nb < buffer.Length)
            {
                b = stream.ReadByte();
                switch (b)
                {
                    case -1:
                        // Setting nb to buffer.Length is how a case leaves the while loop; end
                        // keeps the true number of stored bytes.
                        end = nb;
                        nb = buffer.Length;
                        break;
                    case '(':
                        {
                            parLevel++;
                            buffer[nb++] = (byte)b;
                        }
                        break;
                    case ')':
                        {
                            parLevel--;
                            // Only the outermost closing parenthesis ends the string; inner ones
                            // are text.
                            if (parLevel == 0)
                            {
                                end = nb;
                                nb = buffer.Length;
                            }
                            else
                            {
                                buffer[nb++] = (byte)b;
                            }
                        }
                        break;
                    case '\\':
                        {
                            // The byte after a backslash decides the escape; end of stream here
                            // ends the string with what was stored so far.
                            b = stream.ReadByte();
                            switch (b)
                            {
                                case -1:
                                    end = nb;
                                    nb = buffer.Length;
                                    break;
                                case 'n':
                                    buffer[nb++] = 10;
                                    break;
                                case 'r':
                                    buffer[nb++] = 13;
                                    break;
                                case 't':
                                    buffer[nb++] = 9;
                                    break;
                                case 'b':
                                    buffer[nb++] = 8;
                                    break;
                                case 'f':
                                    buffer[nb++] = 12;
                                    break;
                                case '(':
                                    buffer[nb++] = (byte)'(';
                                    break;
                                case ')':
                                    buffer[nb++] = (byte)')';
                                    break;
                                case '\\':
                                    buffer[nb++] = (byte)'\\';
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
                                    {
                                        // Up to three digits are combined in base 8, e.g. "\101"
                                        // gives 1*64 + 0*8 + 1 = 65. The byte cast keeps the low 8
                                        // bits, so "\777" (511) stores 255.
                                        characterCode = b - '0';
                                        b = stream.ReadByte();
                                        if (b >= '0' && b <= '9')
                                        {
                                            characterCode = characterCode * 8 + (b - '0');
                                            b = stream.ReadByte();
                                            if (b >= '0' && b <= '9')
                                            {
                                                characterCode = characterCode * 8 + (b - '0');
                                            }
                                            else if (b != -1)
                                            {
                                                // A non-digit after the escape digits is given back
                                                // to be read as ordinary text; at end of stream
                                                // there is nothing to give back.
                                                stream.Seek(-1, SeekOrigin.Current);
                                            }
                                        }
                                        else if (b != -1)
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                        buffer[nb++] = (byte)characterCode;
                                    }
                                    break;
                                // Backslash followed by LF is a line continuation: nothing is
                                // stored.
                                case 10:
                                    break;
                                // Backslash followed by CR also skips an LF right after it, so a
                                // CRLF line break counts as one continuation.
                                case 13:
                                    {
                                        b = stream.ReadByte();
                                        if (b != 10 && b != -1)
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                    break;
                                // An unrecognised escape stores the character alone and drops the
                                // backslash, e.g. "\q" stores "q".
                                default:
                                    buffer[nb++] = (byte)b;
                                    break;
                            }
                        }
                        break;
                    default:
                        buffer[nb++] = (byte)b;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (parLevel > 0 && (b = stream.ReadByte()) != -1)
            {
                if (b == '\\')
                    stream.ReadByte();
                else if (b == '(')
                    parLevel++;
                else if (b == ')')
                    parLevel--;
            }
            // Returns the number of stored bytes, not the number of bytes consumed from the
            // stream.
            return end;
        }

        /// <summary>
        /// Reads a hex string. RemoveOptions has consumed the '&lt;' and given back the byte after
        /// it. Whitespace and '&lt;' are skipped, pairs of hex digits become bytes, and '&gt;' ends
        /// the string. Any other byte has no case and is silently ignored. Example: "48 65&gt;"
        /// stores 0x48, 0x65 and returns 2. In "486&gt;" the unpaired '6' is never written, so one
        /// byte results.
        /// </summary>
        internal int DisableOutline(byte[] buffer)
        {
            int nb = 0;
            int end = buffer.Length;
            // True while a high nibble is waiting in lastByte for its partner digit.
            bool firstBraket = false;
            int lastByte = 0;
            int b;

            while (nb < buffer.Length)
            {
                b = stream.ReadByte();
                switch (b)
                {
                    case -1:
                        end = nb;
                        nb = buffer.Length;
                        break;
                    //Null character.
                    case 0:
                        break;
                    //Horizontal Tab.
                    case 9:
                        break;
                    //Line Feed.
                    case 10:
                        break;
                    //Form Feed.
                    case 12:
                        break;
                    //Carriage Return.
                    case 13:
                        break;
                    //Space.
                    case 32:
                        break;
                    case '<':
                        break;
                    case '>':
                        // Same loop exit as in IncreasePlugin: end records the count and nb is
                        // pushed to the limit.
                        end = nb;
                        nb = buffer.Length;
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
                        {
                            if (firstBraket)
                            {
                                // Combines the pending high nibble with this digit, e.g. lastByte
                                // 4 and 'A' give 4*16 + 10 = 74 (0x4A).
                                buffer[nb++] = (byte)((lastByte * 16) + DisposeImage(b));
                            }
                            else
                            {
                                lastByte = DisposeImage(b);
                            }
                            firstBraket = !firstBraket;
                        }
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (b = 0; end == buffer.Length && b != -1 && b != '>'; )
                b = stream.ReadByte();
            return end;
        }

        /// <summary>
        /// Entry point that returns the next token. It skips whitespace and comments, fills buffer
        /// for names, strings, numbers and bare words, and reports the kind through tokenType. The
        /// return value is the count of bytes in buffer: 0 for pure punctuation tokens such as '['
        /// or "&lt;&lt;", and -1 for a lone ')' or '&gt;'.
        /// </summary>
        internal int RemoveOptions(byte[] buffer, out AssistantSite tokenType)
        {
            int nb = 0;
            int b = 0;
            bool isWhiteSpace = true;

            while (isWhiteSpace)
            {
                b = stream.ReadByte();
                switch (b)
                {
                    case -1:
                        {
                            // End of stream is reported as its own token type with 0 bytes.
                            tokenType = AssistantSite.dataLength;
                            return nb;
                        }
                    case 0:
                    case 9:
                    case 12:
                    case 32:
                    case 10:
                    case 13:
                        {
                            // This whitespace byte is already consumed; RemoveForm takes the rest
                            // of the run and gives back the next byte, so the loop continues
                            // there.
                            RemoveForm();
                        }
                        break;
                    case '%':
                        {
                            // The '%' is consumed here and SortIcon drops the rest of the line,
                            // then the loop looks for the real token.
                            SortIcon();
                        }
                        break;
                    case '/':
                        {
                            // The '/' is consumed, so the buffer holds the name without its slash.
                            nb = BuildBuilder(buffer);
                            tokenType = AssistantSite.lineCollection;
                            return nb;
                        }
                    case '(':
                        {
                            // The '(' is consumed first because IncreasePlugin's depth count
                            // already includes it.
                            nb = IncreasePlugin(buffer);
                            tokenType = AssistantSite.session;
                            return nb;
                        }
                    case ')':
                        {
                            // A stray ')' ends the loop and falls through to the -1 return below.
                            tokenType = AssistantSite.activeLine;
                            isWhiteSpace = false;
                        }
                        break;
                    case '<':
                        {
                            b = stream.ReadByte();
                            // "<<" is a single token with no buffer content; a single '<' starts a
                            // hex string.
                            if (b == '<')
                                tokenType = AssistantSite.idEnabled;
                            else
                            {
                                stream.Seek(-1, SeekOrigin.Current);
                                nb = DisableOutline(buffer);
                                // Hex strings get the same token type as literal strings, so
                                // callers treat both as byte strings.
                                tokenType = AssistantSite.session;
                            }
                            return nb;
                        }
                    case '>':
                        {
                            b = stream.ReadByte();
                            // ">>" is one token; a single '>' is reported like the stray ')' case
                            // and returns -1.
                            if (b == '>')
                            {
                                tokenType = AssistantSite.rootMessage;
                                return nb;
                            }
                            else
                            {
                                tokenType = AssistantSite.activeLine;
                                isWhiteSpace = false;
                            }
                        }
                        break;
                    case '[':
                        tokenType = AssistantSite.categoryID;
                        return nb;
                    case ']':
                        tokenType = AssistantSite.rootWrapper;
                        return nb;
                    case '{':
                        tokenType = AssistantSite.pathHandle;
                        return nb;
                    case '}':
                        tokenType = AssistantSite.nameAvailable;
                        return nb;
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
                            // Given back so FormatImage sees the sign, dot or digit itself.
                            stream.Seek(-1, SeekOrigin.Current);
                            nb = FormatImage(buffer, out tokenType);
                            return nb;
                        }
                    default:
                        {
                            // Any other byte starts a bare word. It is given back, read whole by
                            // BuildBuilder, then classified. Example: "obj" gives captionID; an
                            // unknown word gives namesDisposed with its bytes still in buffer.
                            stream.Seek(-1, SeekOrigin.Current);
                            nb = BuildBuilder(buffer);
                            tokenType = ReplaceAddin(buffer, nb);
                            return nb;
                        }
                }
            }
            // Reached only after a lone ')' or '>', which end the loop instead of returning from
            // it.
            tokenType = AssistantSite.activeLine;
            return -1;
        }
    }
}
