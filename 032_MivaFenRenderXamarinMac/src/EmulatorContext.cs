/*
 * Splits a byte stream in PDF syntax into tokens. RebuildForm is the entry point: it skips
 * whitespace and %-comments, then picks a reader by the first significant byte. Names go through
 * DetachFunction, literal strings through SelectAspect, hex strings through TestOutline and
 * numbers through TestVector. Bare words go through DetachFunction and then DetachSelection, which
 * maps known keywords to ComponentTable values. All readers share one cursor, the position of
 * m_IncSignature, and peek by reading a byte and seeking back one, so a reader can stop just
 * before the byte that ends its token. Callers supply the buffer, which readers fill from index 0,
 * and each returns how many bytes it stored.
 */
using System;
using System.IO;

using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The only instance state is the source stream; the static helpers work on their arguments
    /// alone and can be called without an instance.
    /// </summary>
    internal class EmulatorContext
    {
        /// <summary>
        /// Shared cursor for every reader. The pushback idiom Seek(-1, SeekOrigin.Current) relies
        /// on this stream being able to move backwards by one byte.
        /// </summary>
        private PdfStream m_IncSignature = null;

        internal EmulatorContext(PdfStream p_Source)
        {
            this.m_IncSignature = p_Source;
        }

        /// <summary>
        /// True for an ASCII hex digit in either case: 'c' and 'C' pass, while 'g' and ' ' fail.
        /// </summary>
        internal static bool PublishPlugin(int c)
        {
            return ((c >= '0' && c <= '9') ||
                    (c >= 'A' && c <= 'F') ||
                    (c >= 'a' && c <= 'f'));
        }

        /// <summary>
        /// Gives the value of one hex digit, so 'B' and 'b' both yield 11. Any other byte yields 0,
        /// which cannot be told apart from '0', so callers must test the byte first; TestOutline
        /// does this through its case list before calling here.
        /// </summary>
        internal static int ConnectXmlFile(int c)
        {
            if ((c >= '0') && (c <= '9'))
                return (c - '0');

            if ((c >= 'A') && (c <= 'F'))
                return ((Int32)(c - 'A') + 10);

            if ((c >= 'a') && (c <= 'f'))
                return ((Int32)(c - 'a') + 10);

            return 0;
        }

        /// <summary>
        /// Maps a bare word to its keyword kind. It first switches on the first byte, then requires
        /// an exact length and an exact byte-by-byte match, so a prefix or a longer word such as
        /// "trues" or "objx" does not match. Only the first p_KeywordLength bytes are read, so the
        /// length must not exceed the buffer.
        /// </summary>
        internal static ComponentTable DetachSelection(byte[] p_Keyword, Int32 p_KeywordLength)
        {
            // An empty word skips the switch and gets the default kind at the end.
            if (p_KeywordLength > 0)
            {
                switch ((Int32)p_Keyword[0])
                {
                    case 'R':
                        {
                            if ((p_KeywordLength == 1) && (p_Keyword[0] == 'R'))
                                return ComponentTable.handler;
                        }
                        break;

                    case 't':
                        {
                            // Two keywords start with 't', and the length test keeps "true" (4)
                            // and "trailer" (7) from clashing; 'e' and 's' below work the same
                            // way.
                            if ((p_KeywordLength == 4) &&
                                (p_Keyword[0] == 't') && (p_Keyword[1] == 'r') &&
                                (p_Keyword[2] == 'u') && (p_Keyword[3] == 'e'))
                                return ComponentTable.valuesCache;

                            if ((p_KeywordLength == 7) &&
                                (p_Keyword[0] == 't') && (p_Keyword[1] == 'r') &&
                                (p_Keyword[2] == 'a') && (p_Keyword[3] == 'i') &&
                                (p_Keyword[4] == 'l') && (p_Keyword[5] == 'e') && (p_Keyword[6] == 'r'))
                                return ComponentTable.containerID;
                        }
                        break;

                    case 'f':
                        {
                            if ((p_KeywordLength == 5) &&
                                (p_Keyword[0] == 'f') && (p_Keyword[1] == 'a') &&
                                (p_Keyword[2] == 'l') && (p_Keyword[3] == 's') && (p_Keyword[4] == 'e'))
                                return ComponentTable.messageEnabled;
                        }
                        break;

                    case 'n':
                        {
                            if ((p_KeywordLength == 4) &&
                                (p_Keyword[0] == 'n') && (p_Keyword[1] == 'u') &&
                                (p_Keyword[2] == 'l') && (p_Keyword[3] == 'l'))
                                return ComponentTable.firstLine;
                        }
                        break;

                    case 'o':
                        {
                            if ((p_KeywordLength == 3) &&
                                (p_Keyword[0] == 'o') && (p_Keyword[1] == 'b') && (p_Keyword[2] == 'j'))
                                return ComponentTable.syncObjectAvailable;
                        }
                        break;

                    case 'e':
                        {
                            if ((p_KeywordLength == 6) &&
                                (p_Keyword[0] == 'e') && (p_Keyword[1] == 'n') &&
                                (p_Keyword[2] == 'd') && (p_Keyword[3] == 'o') &&
                                (p_Keyword[4] == 'b') && (p_Keyword[5] == 'j'))
                                return ComponentTable.outputToken;

                            if ((p_KeywordLength == 9) &&
                                (p_Keyword[0] == 'e') && (p_Keyword[1] == 'n') &&
                                (p_Keyword[2] == 'd') && (p_Keyword[3] == 's') &&
                                (p_Keyword[4] == 't') && (p_Keyword[5] == 'r') &&
                                (p_Keyword[6] == 'e') && (p_Keyword[7] == 'a') &&
                                (p_Keyword[8] == 'm'))
                                return ComponentTable.containerDisposed;
                        }
                        break;

                    case 's':
                        {
                            if ((p_KeywordLength == 6) &&
                                (p_Keyword[0] == 's') && (p_Keyword[1] == 't') &&
                                (p_Keyword[2] == 'r') && (p_Keyword[3] == 'e') &&
                                (p_Keyword[4] == 'a') && (p_Keyword[5] == 'm'))
                                return ComponentTable.captionSet;

                            if ((p_KeywordLength == 9) &&
                                (p_Keyword[0] == 's') && (p_Keyword[1] == 't') &&
                                (p_Keyword[2] == 'a') && (p_Keyword[3] == 'r') &&
                                (p_Keyword[4] == 't') && (p_Keyword[5] == 'x') &&
                                (p_Keyword[6] == 'r') && (p_Keyword[7] == 'e') &&
                                (p_Keyword[8] == 'f'))
                                return ComponentTable.parentUri;
                        }
                        break;

                    case 'x':
                        {
                            if ((p_KeywordLength == 4) &&
                                (p_Keyword[0] == 'x') && (p_Keyword[1] == 'r') &&
                                (p_Keyword[2] == 'e') && (p_Keyword[3] == 'f'))
                                return ComponentTable.line;
                        }
                        break;
                }
            }

            // Result for an empty word, an unknown first byte, or a word that matches no keyword
            // exactly; RebuildForm returns it for any unrecognised bare word.
            return ComponentTable.syncObjectHeader;
        }

        /// <summary>
        /// Reads bytes for as long as LineLoader.DetachSelection returns true for them. RebuildForm
        /// calls this after it has already consumed one whitespace byte, so the whole run is used
        /// up in one step.
        /// </summary>
        internal void ListActivity()
        {
            int num;
            do
            {
                num = m_IncSignature.ReadByte();
            }
            while (LineLoader.DetachSelection(num));

            // Steps back over the byte that ended the run so the next reader starts on it; at end
            // of stream there is no byte to give back.
            if (num != -1)
                m_IncSignature.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Consumes the rest of a comment line after RebuildForm has read the '%', stopping at a
        /// line end or at end of stream.
        /// </summary>
        internal void ConnectEmulator()
        {
            int num1 = 0;
            do
            {
                num1 = this.m_IncSignature.ReadByte();
                // LF ends the line and is consumed. CR ends it too, so for a CR LF pair the LF
                // stays in the stream, and RebuildForm later reads it as whitespace.
                if (num1 == 10)
                    break;
            }
            while ((num1 != 13) && (num1 != -1));
        }

        /// <summary>
        /// Reads a number in up to two phases, an integer part and then a fraction part, and
        /// returns the count of bytes stored. Example: "-12.5 " stores "-12.5", returns 5 with kind
        /// optionsAvailable and leaves the space in the stream; "42]" stores "42" and keeps kind
        /// activeWindow. If the buffer fills, the loops stop and the remaining digits stay in the
        /// stream.
        /// </summary>
        internal Int32 TestVector(byte[] buffer, out ComponentTable p_Token)
        {
            Int32 position = 0;
            // An integer keeps this first kind; only a decimal point switches it to
            // optionsAvailable. A non-number also returns with this kind and length 0.
            p_Token = ComponentTable.activeWindow;
            bool flag1 = false;
            bool flag2 = false;

            Int32 c = m_IncSignature.ReadByte();
            if (c != -1)
            {
                // The first byte is stored without a length check, so the buffer must hold at
                // least one byte.
                switch (c)
                {
                    // A leading point, as in ".5", skips the integer phase and goes straight to
                    // the fraction phase.
                    case '.':
                        buffer[position++] = (byte)c;
                        p_Token = ComponentTable.optionsAvailable;
                        flag1 = true;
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
                        buffer[position++] = (byte)c;
                        flag2 = true;
                        break;

                    default:
                        // Not a number: the byte is pushed back, so nothing is consumed and 0 is
                        // returned.
                        m_IncSignature.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            // Integer phase, entered only when the first byte was a sign or a digit.
            if (flag2)
            {
                bool endOfEmu = false;
                while (position < buffer.Length)
                {
                    c = m_IncSignature.ReadByte();
                    if (c != -1)
                    {
                        switch (c)
                        {
                            // A point ends the integer phase and sets flag1, so the fraction loop
                            // below continues from the next byte.
                            case '.':
                                buffer[position++] = (byte)c;
                                p_Token = ComponentTable.optionsAvailable;
                                flag1 = true;
                                endOfEmu = true;
                                break;

                            // A sign is accepted anywhere in this phase, so "1-2" is stored whole
                            // as one token.
                            case '-':
                            case '+':
                                buffer[position++] = (byte)c;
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
                                buffer[position++] = (byte)c;
                                break;

                            default:
                                // Any other byte ends the number and is given back for the next
                                // token.
                                m_IncSignature.Seek(-1, SeekOrigin.Current);
                                endOfEmu = true;
                                break;
                        }
                    }
                    else
                        endOfEmu = true;

                    if (endOfEmu)
                        break;
                }
            }

            // Fraction phase, reached through a leading point or a point after the integer digits.
            if (flag1)
            {
                bool endOfEmu = false;
                while (position < buffer.Length)
                {
                    c = m_IncSignature.ReadByte();
                    if (c != -1)
                    {
                        // A '-' here is read and dropped, so "1.-5" is stored as "1.5"; any other
                        // non-digit, including '+', ends the number.
                        if (c != '-')
                        {
                            if ((c >= '0') && (c <= '9'))
                                buffer[position++] = (byte)c;
                            else
                            {
                                // The byte that ended the fraction is pushed back, as in the
                                // integer phase.
                                m_IncSignature.Seek(-1, SeekOrigin.Current);
                                endOfEmu = true;
                            }
                        }
                    }
                    else
                        endOfEmu = true;

                    if (endOfEmu)
                        break;
                }
            }

            return position;
        }

        /// <summary>
        /// Bounded write used by the '#' escapes: when the buffer is full the byte is dropped and
        /// position does not change.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref Int32 position, byte value)
        {
            if (position < buffer.Length)
                buffer[position++] = value;
        }

        /// <summary>
        /// Reads a name or a bare word up to whitespace, a delimiter, end of stream or a full
        /// buffer, and returns the count stored. Whitespace and delimiters are pushed back for the
        /// next call. For a name, RebuildForm has already consumed the '/', so it is not stored. A
        /// '#' followed by two hex digits is stored as the single byte they encode.
        /// </summary>
        internal Int32 DetachFunction(byte[] buffer)
        {
            Int32 position = 0;
            bool endOfBuffer = false;
            while (position < buffer.Length)
            {
                Int32 c = m_IncSignature.ReadByte();
                switch (c)
                {
                    case -1:
                        endOfBuffer = true;
                        break;

                    // NUL, tab, LF, FF, CR and space end the token; the byte is pushed back so
                    // RebuildForm skips it as whitespace later.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        m_IncSignature.Seek(-1, SeekOrigin.Current);
                        endOfBuffer = true;
                        break;

                    // '#' escape: high holds the first digit shifted into the top four bits and
                    // low holds the second; both stay -1 until a valid digit is seen.
                    case 35:
                        {
                            bool endOfToken = false;
                            Int32 high = -1;
                            Int32 low = -1;
                            Int32 hex = m_IncSignature.ReadByte();
                            switch (hex)
                            {
                                case -1:
                                    AppendByte(buffer, ref position, (byte)'#');
                                    AppendByte(buffer, ref position, (byte)hex);
                                    endOfBuffer = true;
                                    endOfToken = true;
                                    break;
                                case (Int32)'0':
                                case (Int32)'1':
                                case (Int32)'2':
                                case (Int32)'3':
                                case (Int32)'4':
                                case (Int32)'5':
                                case (Int32)'6':
                                case (Int32)'7':
                                case (Int32)'8':
                                case (Int32)'9':
                                    // '3' gives high = 3 << 4 = 48.
                                    high = (Int32)(hex - '0') << 4;
                                    break;
                                case (Int32)'a':
                                case (Int32)'b':
                                case (Int32)'c':
                                case (Int32)'d':
                                case (Int32)'e':
                                case (Int32)'f':
                                    // In C# '+' binds tighter than '<<', so this is ((hex - 'a') +
                                    // 10) << 4; 'f' gives 15 << 4 = 240.
                                    high = (Int32)(hex - 'a') + 10 << 4;
                                    break;
                                case (Int32)'A':
                                case (Int32)'B':
                                case (Int32)'C':
                                case (Int32)'D':
                                case (Int32)'E':
                                case (Int32)'F':
                                    high = (Int32)(hex - 'A') + 10 << 4;
                                    break;
                                // A non-hex byte after '#' is stored literally together with the
                                // '#', and reading continues with the next byte.
                                default:
                                    AppendByte(buffer, ref position, (byte)'#');
                                    AppendByte(buffer, ref position, (byte)hex);
                                    endOfToken = true;
                                    break;
                            }

                            if (!endOfBuffer)
                            {
                                if (!endOfToken)
                                {
                                    // Second digit, read only when the first one was valid.
                                    Int32 next = m_IncSignature.ReadByte();
                                    switch (next)
                                    {
                                        // End of stream after one digit: '#' and that digit are
                                        // kept as read, and the token ends.
                                        case -1:
                                            AppendByte(buffer, ref position, (byte)'#');
                                            AppendByte(buffer, ref position, (byte)hex);
                                            endOfBuffer = true;
                                            break;

                                        case (Int32)'0':
                                        case (Int32)'1':
                                        case (Int32)'2':
                                        case (Int32)'3':
                                        case (Int32)'4':
                                        case (Int32)'5':
                                        case (Int32)'6':
                                        case (Int32)'7':
                                        case (Int32)'8':
                                        case (Int32)'9':
                                            low = (Int32)(next - '0');
                                            break;
                                        case (Int32)'a':
                                        case (Int32)'b':
                                        case (Int32)'c':
                                        case (Int32)'d':
                                        case (Int32)'e':
                                        case (Int32)'f':
                                            low = (Int32)(next - 'a') + 10;
                                            break;
                                        case (Int32)'A':
                                        case (Int32)'B':
                                        case (Int32)'C':
                                        case (Int32)'D':
                                        case (Int32)'E':
                                        case (Int32)'F':
                                            low = (Int32)(next - 'A') + 10;
                                            break;
                                        // An invalid second digit is kept with the '#' and the
                                        // first digit, three bytes in all, and low stays -1, so no
                                        // byte is combined.
                                        default:
                                            AppendByte(buffer, ref position, (byte)'#');
                                            AppendByte(buffer, ref position, (byte)hex);
                                            AppendByte(buffer, ref position, (byte)next);
                                            break;
                                    }
                                }

                                // Only when both digits are valid are they combined: "#fF" gives
                                // 240 + 15 = 255, and "#20" gives 32, a space.
                                if (!endOfBuffer && (high != -1) && (low != -1))
                                    AppendByte(buffer, ref position, (byte)(high + low));
                            }
                        }
                        break;

                    // Delimiters end the token and are pushed back so that RebuildForm dispatches
                    // on them next.
                    case (Int32)'(':
                    case (Int32)')':
                    case (Int32)'<':
                    case (Int32)'>':
                    case (Int32)'[':
                    case (Int32)']':
                    case (Int32)'{':
                    case (Int32)'}':
                    case (Int32)'/':
                    case (Int32)'%':
                        m_IncSignature.Seek(-1, SeekOrigin.Current);
                        endOfBuffer = true;
                        break;

                    default:
                        // A plain write is enough here because the loop test guarantees a free
                        // slot at this point.
                        buffer[position++] = (byte)c;
                        break;
                }

                if (endOfBuffer)
                    break;
            }

            return position;
        }

        /// <summary>
        /// Reads a literal string body after RebuildForm has consumed the opening '(', decoding
        /// backslash escapes, and returns the count of bytes stored.
        /// </summary>
        internal Int32 SelectAspect(byte[] buffer)
        {
            Int32 length = 0;
            Int32 end = 0;
            // Level starts at 1 for the '(' that was already read; the string ends when the level
            // drops back to 0.
            Int32 level = 1;
            Int32 w = 0;
            Int32 value = 0;
            while (length < buffer.Length)
            {
                value = this.m_IncSignature.ReadByte();
                switch (value)
                {
                    // end is set only here, at the closing parenthesis and at end of stream after
                    // a backslash; setting length to buffer.Length forces the loop to exit.
                    case -1:
                        end = length;
                        length = buffer.Length;
                        break;

                    // Only the matching ')' closes the string and it is not stored; nested pairs
                    // are kept, so "(a(b)c)" yields "a(b)c".
                    case (Int32)')':
                        --level;
                        if (level == 0)
                        {
                            end = length;
                            length = buffer.Length;
                        }
                        else
                            buffer[length++] = (byte)value;
                        break;

                    // An unescaped '(' raises the level so that its matching ')' is stored rather
                    // than ending the string.
                    case (Int32)'(':
                        ++level;
                        buffer[length++] = (byte)value;
                        break;

                    case (Int32)'\\':
                        value = this.m_IncSignature.ReadByte();
                        switch (value)
                        {
                            case -1:
                                end = length;
                                length = buffer.Length;
                                break;

                            // A backslash before LF is a line continuation: both bytes are
                            // dropped.
                            case (Int32)'\n':
                                break;

                            case (Int32)'n':
                                buffer[length++] = 0x0a;
                                break;

                            case (Int32)'r':
                                buffer[length++] = 0x0d;
                                break;

                            case (Int32)'t':
                                buffer[length++] = 0x09;
                                break;

                            case (Int32)'b':
                                buffer[length++] = 0x08;
                                break;

                            case (Int32)'f':
                                buffer[length++] = 0x0c;
                                break;

                            case (Int32)'(':
                                buffer[length++] = (byte)'(';
                                break;

                            case (Int32)')':
                                buffer[length++] = (byte)')';
                                break;

                            case (Int32)'\\':
                                buffer[length++] = (byte)'\\';
                                break;

                            case (Int32)'0':
                            case (Int32)'1':
                            case (Int32)'2':
                            case (Int32)'3':
                            case (Int32)'4':
                            case (Int32)'5':
                            case (Int32)'6':
                            case (Int32)'7':
                            case (Int32)'8':
                            case (Int32)'9':
                                // Octal escape of up to three digits built in base 8: "\101" gives
                                // 1, then 1*8+0 = 8, then 8*8+1 = 65, which is 'A'.
                                w = value - 48;
                                value = this.m_IncSignature.ReadByte();
                                // A byte that is not a digit is pushed back, so "\12x" stores 10
                                // and leaves x for the next iteration.
                                if (value >= 48 && value <= 57)
                                {
                                    w = (w * 8) + (value - 48);
                                    value = this.m_IncSignature.ReadByte();
                                    if (value >= 48 && value <= 57)
                                        w = (w * 8) + (value - 48);
                                    else
                                    if (value != -1)
                                        this.m_IncSignature.Seek(-1, SeekOrigin.Current);
                                }
                                else if (value != -1)
                                    this.m_IncSignature.Seek(-1, SeekOrigin.Current);
                                buffer[length++] = (byte)w;
                                break;

                            // A backslash before CR, with or without a following LF, is also a
                            // continuation; a byte other than LF is pushed back.
                            case (Int32)'\r':
                                value = this.m_IncSignature.ReadByte();
                                if (value != 10 && value != -1)
                                    this.m_IncSignature.Seek(-1, SeekOrigin.Current);
                                break;

                            // For an unknown escape the backslash is dropped and the byte is kept,
                            // so "\q" yields "q".
                            default:
                                buffer[length++] = (byte)value;
                                break;
                        }
                        break;

                    default:
                        buffer[length++] = (byte)value;
                        break;
                }
            }

            return end;
        }

        /// <summary>
        /// Reads a hex string body after RebuildForm has consumed the '&lt;', pairing digits into
        /// bytes until '&gt;', and returns the count stored.
        /// </summary>
        internal Int32 TestOutline(byte[] buffer)
        {
            Int32 length = 0;
            Int32 end = 0;
            bool oddNumberOfBytes = false;
            Int32 firstHexValue = 0;
            while (length < buffer.Length)
            {
                Int32 value = m_IncSignature.ReadByte();
                switch (value)
                {
                    case -1:
                        end = length;
                        length = buffer.Length;
                        break;

                    // Whitespace inside the hex string is skipped, so "<48 65>" and "<4865>" give
                    // the same two bytes.
                    case (Int32)' ':
                    case 13:
                    case 10:
                    case 9:
                    case 12:
                    case 0:
                        break;

                    // '>' ends the string. A pending odd digit is never written, so "<4>" yields 0
                    // bytes.
                    case (Int32)'>':
                        end = length;
                        length = buffer.Length;
                        break;

                    case (Int32)'0':
                    case (Int32)'1':
                    case (Int32)'2':
                    case (Int32)'3':
                    case (Int32)'4':
                    case (Int32)'5':
                    case (Int32)'6':
                    case (Int32)'7':
                    case (Int32)'8':
                    case (Int32)'9':
                    case (Int32)'a':
                    case (Int32)'b':
                    case (Int32)'c':
                    case (Int32)'d':
                    case (Int32)'e':
                    case (Int32)'f':
                    case (Int32)'A':
                    case (Int32)'B':
                    case (Int32)'C':
                    case (Int32)'D':
                    case (Int32)'E':
                    case (Int32)'F':
                        // oddNumberOfBytes is true while a first digit waits for its partner; the
                        // flag toggles on every digit.
                        if (oddNumberOfBytes)
                        {
                            // '4' then '8' gives 4*16 + 8 = 72.
                            buffer[length] = (byte)((firstHexValue * 16) + ConnectXmlFile(value));
                            ++length;
                        }
                        else
                            firstHexValue = ConnectXmlFile(value);
                        oddNumberOfBytes = !oddNumberOfBytes;
                        break;

                    // Other bytes are ignored without ending the string, so "<4G8>" still yields
                    // 0x48.
                    default:
                        break;
                }
            }

            return end;
        }

        /// <summary>
        /// Reads the next token into buffer, sets p_Token to its kind, and returns the byte count.
        /// Delimiter tokens store nothing and return 0. The loop repeats only for whitespace and
        /// comments; every other first byte returns a value or ends the loop.
        /// </summary>
        internal Int32 RebuildForm(byte[] buffer, out ComponentTable p_Token)
        {
            Int32 length = 0;
            Int32 value = 0;
            bool doReadWhiteSpace = true;

            while (doReadWhiteSpace)
            {
                value = m_IncSignature.ReadByte();
                switch (value)
                {
                    // End of stream gives kind versionMap and length 0.
                    case -1:
                        p_Token = ComponentTable.versionMap;
                        return length;

                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        // The first whitespace byte is already consumed; ListActivity takes the
                        // rest of the run before the loop reads again.
                        ListActivity();
                        break;

                    case 37:
                        // '%' starts a comment that runs to the end of the line; the loop then
                        // looks for a token on the next line.
                        ConnectEmulator();
                        break;

                    // Name token: the '/' is not stored, so "/Type" stores "Type".
                    case (Int32)'/':
                        length = DetachFunction(buffer);
                        p_Token = ComponentTable.nodePosition;
                        return length;

                    // Literal string: SelectAspect reads up to the matching ')', and the
                    // parentheses are not stored.
                    case (Int32)'(':
                        length = SelectAspect(buffer);
                        p_Token = ComponentTable.currentUrl;
                        return length;

                    // A ')' outside a string leaves the loop and the method returns -1 with kind
                    // nextNames.
                    case (Int32)')':
                        p_Token = ComponentTable.nextNames;
                        doReadWhiteSpace = false;
                        break;

                    // '<<' gives lockAvailable with length 0. A single '<' starts a hex string,
                    // and the peeked byte is pushed back so that TestOutline reads it as the first
                    // digit.
                    case (Int32)'<':
                        value = m_IncSignature.ReadByte();
                        if (value == (Int32)'<')
                            p_Token = ComponentTable.lockAvailable;
                        else
                        {
                            m_IncSignature.Seek(-1, SeekOrigin.Current);
                            length = TestOutline(buffer);
                            p_Token = ComponentTable.currentUrl;
                        }
                        return length;

                    // '>>' gives lockEnabled; a lone '>' leaves the loop like ')' and gives -1.
                    case (Int32)'>':
                        value = m_IncSignature.ReadByte();
                        if (value == (Int32)'>')
                        {
                            p_Token = ComponentTable.lockEnabled;
                            return length;
                        }
                        else
                        {
                            p_Token = ComponentTable.nextNames;
                            doReadWhiteSpace = false;
                        }
                        break;

                    // Brackets and braces are one-byte tokens: nothing is stored and 0 is returned
                    // with the matching kind.
                    case (Int32)'[':
                        p_Token = ComponentTable.activeOptions;
                        return length;

                    case (Int32)']':
                        p_Token = ComponentTable.childCancel;
                        return length;

                    case (Int32)'{':
                        p_Token = ComponentTable.firstUrl;
                        return length;

                    case (Int32)'}':
                        p_Token = ComponentTable.wrapperDisposed;
                        return length;

                    case (Int32)'-':
                    case (Int32)'+':
                    case (Int32)'.':
                    case (Int32)'0':
                    case (Int32)'1':
                    case (Int32)'2':
                    case (Int32)'3':
                    case (Int32)'4':
                    case (Int32)'5':
                    case (Int32)'6':
                    case (Int32)'7':
                    case (Int32)'8':
                    case (Int32)'9':
                        // The first byte is pushed back so that TestVector sees the sign, digit or
                        // point as its first byte.
                        m_IncSignature.Seek(-1, SeekOrigin.Current);
                        length = TestVector(buffer, out p_Token);
                        return length;

                    default:
                        // A bare word: pushing the byte back lets DetachFunction store it, then
                        // DetachSelection classifies the stored bytes, giving syncObjectHeader for
                        // an unknown word.
                        m_IncSignature.Seek(-1, SeekOrigin.Current);
                        length = DetachFunction(buffer);
                        p_Token = DetachSelection(buffer, length);
                        return length;
                }
            }

            // Reached only after a stray ')' or a lone '>'; -1 tells these apart from the
            // zero-length delimiter tokens.
            p_Token = ComponentTable.nextNames;
            return -1;
        }
    }
}
