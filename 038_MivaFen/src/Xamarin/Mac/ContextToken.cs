/*
 * Splits a byte stream into tokens. RebuildSolution is the entry point: it reads one byte to pick
 * the token kind, then hands off to a helper that fills the caller's buffer and returns how many
 * bytes it wrote. The kind is reported through an ActivityType out value. Whitespace and '%'
 * comments are skipped by CheckNode and OrderMenuItem. Numbers go to BuildAspect, parenthesised
 * strings to NavigateGroup, '<' hex strings to FindPane, and '/' names and bare words to
 * CheckVector; IncreaseDevice then matches bare words against fixed keywords. All helpers share
 * the instance's stream position, and helpers that stop on a byte of the next token seek back one
 * byte.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Keeps no state other than the stream, so where one token ends and the next begins is held
    /// only in the stream's current position.
    /// </summary>
    internal class ContextToken
    {
        /// <summary>
        /// Stream shared by every instance method; each read advances it, and Seek(-1) steps back
        /// one byte so a peeked byte can be read again.
        /// </summary>
        private PdfStream activeOptions;

        internal ContextToken(PdfStream activeOptions)
        {
            this.activeOptions = activeOptions;
        }

        /// <summary>
        /// True only for the ASCII codes of hex digits: '0'-'9' (48-57), 'A'-'F' (65-70) and
        /// 'a'-'f' (97-102).
        /// </summary>
        internal static bool ClearVector(int activeOptions)
        {
            return ((activeOptions >= 48) && (activeOptions <= 57)) || ((activeOptions >= 65) && (activeOptions <= 70)) || ((activeOptions >= 97) && (activeOptions <= 102));
        }

        /// <summary>
        /// Returns the numeric value of an ASCII hex digit in either case, e.g. 'c' (99) gives 99 -
        /// 97 + 10 = 12 and '7' (55) gives 7.
        /// </summary>
        internal static int UpdateSelection(int activeOptions)
        {
            if ((activeOptions >= 48) && (activeOptions <= 57))
            {
                return activeOptions - 48;
            }
            else if ((activeOptions >= 65) && (activeOptions <= 70))
            {
                return activeOptions - 65 + 10;
            }
            else if ((activeOptions >= 97) && (activeOptions <= 102))
            {
                return activeOptions - 97 + 10;
            }
            // Any non-hex input also gives 0, the same as '0', so a caller must know the byte is a
            // hex digit before relying on the result.
            return 0;
        }

        /// <summary>
        /// Classifies the first parentFilter bytes of a bare word by exact, case-sensitive
        /// comparison with a fixed keyword set. The length test comes first in each condition, so
        /// because &amp;&amp; short-circuits, no index past that length is read. The array must
        /// hold at least parentFilter bytes.
        /// </summary>
        internal static ActivityType IncreaseDevice(byte[] activeOptions, int parentFilter)
        {
            // A zero or negative length matches nothing and falls through to idHandle.
            if (parentFilter > 0)
            {
                switch (activeOptions[0])
                {
                    // Matches only the one-byte word "R".
                    case 82: // R
                        if ((parentFilter == 1) && activeOptions[0] == 82)
                        {
                            return ActivityType.messageCount;
                        }
                        break;
                    // The length picks between "true" (4 bytes) and "trailer" (7 bytes); a word
                    // such as "tru" matches neither.
                    case 116: // t
                        if ((parentFilter == 4) && (activeOptions[0] == 116) && (activeOptions[1] == 114) && (activeOptions[2] == 117) && (activeOptions[3] == 101))
                        {
                            return ActivityType.cancelID;
                        }
                        else if ((parentFilter == 7) && (activeOptions[0] == 116) && (activeOptions[1] == 114) && (activeOptions[2] == 97) && (activeOptions[3] == 105) && (activeOptions[4] == 108) && (activeOptions[5] == 101) && (activeOptions[6] == 114))
                        {
                            return ActivityType.pathSet;
                        }
                        break;
                    // Matches "false".
                    case 102: // f
                        if ((parentFilter == 5) && (activeOptions[0] == 102) && (activeOptions[1] == 97) && (activeOptions[2] == 108) && (activeOptions[3] == 115) && (activeOptions[4] == 101))
                        {
                            return ActivityType.versionPosition;
                        }
                        break;
                    // Matches "null".
                    case 110: // n
                        if ((parentFilter == 4) && (activeOptions[0] == 110) && (activeOptions[1] == 117) && (activeOptions[2] == 108) && (activeOptions[3] == 108))
                        {
                            return ActivityType.lastFilter;
                        }
                        break;
                    // Matches "obj".
                    case 111: // o
                        if ((parentFilter == 3) && (activeOptions[0] == 111) && (activeOptions[1] == 98) && (activeOptions[2] == 106))
                        {
                            return ActivityType.namesInstance;
                        }
                        break;
                    // Length 6 tests for "endobj" and length 9 for "endstream".
                    case 101: // e
                        if ((parentFilter == 6) && (activeOptions[0] == 101) && (activeOptions[1] == 110) && (activeOptions[2] == 100) && (activeOptions[3] == 111) && (activeOptions[4] == 98) && (activeOptions[5] == 106))
                        {
                            return ActivityType.pathInitialized;
                        }
                        else if ((parentFilter == 9) && (activeOptions[0] == 101) && (activeOptions[1] == 110) && (activeOptions[2] == 100) && (activeOptions[3] == 115) && (activeOptions[4] == 116) && (activeOptions[5] == 114) && (activeOptions[6] == 101) && (activeOptions[7] == 97) && (activeOptions[8] == 109))
                        {
                            return ActivityType.userDataHeader;
                        }
                        break;
                    // Length 6 tests for "stream" and length 9 for "startxref".
                    case 115: // s
                        if ((parentFilter == 6) && (activeOptions[0] == 115) && (activeOptions[1] == 116) && (activeOptions[2] == 114) && (activeOptions[3] == 101) && (activeOptions[4] == 97) && (activeOptions[5] == 109))
                        {
                            return ActivityType.activePropStore;
                        }
                        else if ((parentFilter == 9) && (activeOptions[0] == 115) && (activeOptions[1] == 116) && (activeOptions[2] == 97) && (activeOptions[3] == 114) && (activeOptions[4] == 116) && (activeOptions[5] == 120) && (activeOptions[6] == 114) && (activeOptions[7] == 101) && (activeOptions[8] == 102))
                        {
                            return ActivityType.urlEnabled;
                        }
                        break;
                    // Matches "xref".
                    case 120: // x
                        if ((parentFilter == 4) && (activeOptions[0] == 120) && (activeOptions[1] == 114) && (activeOptions[2] == 101) && (activeOptions[3] == 102))
                        {
                            return ActivityType.queryToken;
                        }
                        break;
                }
            }
            // Any word not in the set, and any longer word that only starts with a keyword, is
            // reported as idHandle.
            return ActivityType.idHandle;
        }

        /// <summary>
        /// Reads bytes for as long as WindowLayout.IncreaseDevice returns true for them.
        /// </summary>
        internal void CheckNode()
        {
            int activeOptions;
            bool parentFilter;
            do
            {
                activeOptions = this.activeOptions.ReadByte();
                parentFilter = WindowLayout.IncreaseDevice(activeOptions);
            } while (parentFilter);
            // The byte that ended the run belongs to the next token, so the position steps back to
            // it. At end of stream ReadByte returned -1 without advancing, so no step back is
            // made.
            if (activeOptions != -1)
            {
                this.activeOptions.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips to the end of the current line and consumes the first LF or CR it meets. For a CR
        /// LF pair only the CR is consumed, and the LF is seen by the next read.
        /// </summary>
        internal void OrderMenuItem()
        {
            int activeOptions;
            do
            {
                activeOptions = this.activeOptions.ReadByte();
                if ((activeOptions == 10) || (activeOptions == 13))
                {
                    break;
                }
            } while (activeOptions != -1);
        }

        /// <summary>
        /// Reads a number into the buffer and returns its length. The out value is
        /// ActivityType.parentFilter if a '.' was read and ActivityType.activeOptions otherwise.
        /// Reading runs in up to three phases: a first byte, then an integer part, then a fraction
        /// part.
        /// </summary>
        internal int BuildAspect(byte[] activeOptions, out ActivityType parentFilter)
        {
            int serviceEvent = 0;
            // Default kind, kept when no '.' is seen, including when nothing is read.
            parentFilter = ActivityType.activeOptions;
            bool tabIndex = false;
            bool independentPointer = false;
            int shapeIndex = this.activeOptions.ReadByte();
            if (shapeIndex != -1)
            {
                switch (shapeIndex)
                {
                    // A number that starts with '.' skips the integer phase and goes straight to
                    // the fraction phase.
                    case 46:
                        {
                            activeOptions[serviceEvent++] = (byte)shapeIndex;
                            parentFilter = ActivityType.parentFilter;
                            tabIndex = true;
                        }
                        break;
                    // A sign or digit starts the integer phase.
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
                        {
                            activeOptions[serviceEvent++] = (byte)shapeIndex;
                            independentPointer = true;
                        }
                        break;
                    default:
                        {
                            // A byte that cannot start a number is pushed back and the result is 0
                            // bytes.
                            this.activeOptions.Seek(-1, SeekOrigin.Current);
                        }
                        break;
                }
            }
            // Integer phase, bounded by the buffer length. It ends on '.', on any other non-number
            // byte or at end of stream.
            if (independentPointer)
            {
                bool syncFocus = false;
                while (serviceEvent < activeOptions.Length)
                {
                    shapeIndex = this.activeOptions.ReadByte();
                    if (shapeIndex != -1)
                    {
                        switch (shapeIndex)
                        {
                            // The '.' is stored, switches the kind, and hands over to the fraction
                            // phase.
                            case 46:
                                {
                                    activeOptions[serviceEvent++] = (byte)shapeIndex;
                                    parentFilter = ActivityType.parentFilter;
                                    tabIndex = true;
                                    syncFocus = true;
                                }
                                break;
                            // Signs are accepted after the first byte too, so input such as "1-2"
                            // is copied as one token.
                            case 43:
                            case 45:
                                {
                                    activeOptions[serviceEvent++] = (byte)shapeIndex;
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
                                    activeOptions[serviceEvent++] = (byte)shapeIndex;
                                }
                                break;
                            // The ending byte is pushed back so it starts the next token.
                            default:
                                {
                                    this.activeOptions.Seek(-1, SeekOrigin.Current);
                                    syncFocus = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        syncFocus = true;
                    }
                    if (syncFocus)
                    {
                        break;
                    }
                }
            }
            // Fraction phase. It stores digits only and stops at the first other byte or at end of
            // stream.
            if (tabIndex)
            {
                bool actionValue = false;
                while (serviceEvent < activeOptions.Length)
                {
                    shapeIndex = this.activeOptions.ReadByte();
                    if (shapeIndex != -1)
                    {
                        switch (shapeIndex)
                        {
                            // A '-' here is consumed but not stored.
                            case 45:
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
                                    activeOptions[serviceEvent++] = (byte)shapeIndex;
                                }
                                break;
                            default:
                                {
                                    // The byte after the fraction is pushed back for the next
                                    // read.
                                    this.activeOptions.Seek(-1, SeekOrigin.Current);
                                    actionValue = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        actionValue = true;
                    }
                    if (actionValue)
                    {
                        break;
                    }
                }
            }
            // Example: "-12.5x" stores '-', '1', '2', '.', '5', pushes back 'x', returns 5 and
            // sets the kind to ActivityType.parentFilter.
            return serviceEvent;
        }

        /// <summary>
        /// Copies a run of regular bytes into the buffer and returns how many were written,
        /// decoding "#" plus two hex digits into one byte. The run ends at whitespace, a delimiter,
        /// end of stream or a full buffer.
        /// </summary>
        internal int CheckVector(byte[] activeOptions)
        {
            int serviceEvent = 0;
            bool tabIndex = false;
            while (serviceEvent < activeOptions.Length)
            {
                int independentPointer = this.activeOptions.ReadByte();
                switch (independentPointer)
                {
                    // End of stream ends the run. Nothing is pushed back because nothing was
                    // consumed.
                    case -1: // Eof
                        tabIndex = true;
                        break;
                    case 0x0a: // Line Feed
                    case 0x0d: // Carriage Return
                    case 0x20:
                    case 0x09: // Tab
                    case 0x0c: // Form Feed
                    case 0x00: // NULL
                        // Whitespace ends the run and is pushed back so the caller's next read
                        // sees it.
                        this.activeOptions.Seek(-1, SeekOrigin.Current);
                        tabIndex = true;
                        break;
                    case 40: //(
                    case 41: //)
                    case 0x3c: // <
                    case 0x3e: // >
                    case 91: // [
                    case 0x5d: // ]
                    case 123: // {
                    case 125: // }
                    case 47: // /
                    case 0x25: // %
                        // Delimiters also end the run and are pushed back, so in "/A/B" the second
                        // '/' starts a new token.
                        this.activeOptions.Seek(-1, SeekOrigin.Current);
                        tabIndex = true;
                        break;
                    // '#' introduces a two-digit hex escape. outputOp holds the high digit times
                    // 16, and independentPointer holds the low digit.
                    case 35: // #
                        {
                            bool shapeIndex = true;
                            int outputOp = -1;
                            // independentPointer is reset here so that the combining step runs
                            // only when a second hex digit is actually decoded.
                            independentPointer = -1;
                            int syncFocus = this.activeOptions.ReadByte();
                            switch (syncFocus)
                            {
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
                                        // First digit, weighted by 16: '2' gives 32.
                                        outputOp = (syncFocus - 48) * 16;
                                    }
                                    break;
                                case 97:
                                case 98:
                                case 99:
                                case 100:
                                case 101:
                                case 102:
                                    {
                                        outputOp = ((syncFocus - 97) + 10) * 16;
                                    }
                                    break;
                                case 65:
                                case 66:
                                case 67:
                                case 68:
                                case 69:
                                case 70:
                                    {
                                        outputOp = ((syncFocus - 65) + 10) * 16;
                                    }
                                    break;
                                case -1: // EOF
                                    activeOptions[serviceEvent++] = (byte)35;
                                    activeOptions[serviceEvent++] = (byte)syncFocus;
                                    tabIndex = true;
                                    break;
                                // If the first byte after '#' is not hex, '#' and that byte are
                                // both kept literally, and the second digit is not read.
                                default:
                                    {
                                        activeOptions[serviceEvent++] = (byte)35;
                                        activeOptions[serviceEvent++] = (byte)syncFocus;
                                        shapeIndex = false;
                                    }
                                    break;
                            }
                            if (!tabIndex)
                            {
                                if (shapeIndex)
                                {
                                    // Second digit, read only when the first was hex.
                                    int nextDigit = this.activeOptions.ReadByte();
                                    switch (nextDigit)
                                    {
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
                                                independentPointer = nextDigit - 48;
                                            }
                                            break;
                                        case 97:
                                        case 98:
                                        case 99:
                                        case 100:
                                        case 101:
                                        case 102:
                                            {
                                                independentPointer = (nextDigit - 97) + 10;
                                            }
                                            break;
                                        case 65:
                                        case 66:
                                        case 67:
                                        case 68:
                                        case 69:
                                        case 70:
                                            {
                                                independentPointer = (nextDigit - 65) + 10;
                                            }
                                            break;
                                        // End of stream after one hex digit keeps '#' and that
                                        // digit literally and ends the run.
                                        case -1: // EOF
                                            activeOptions[serviceEvent++] = (byte)35;
                                            activeOptions[serviceEvent++] = (byte)syncFocus;
                                            tabIndex = true;
                                            break;
                                        // If the second byte is not hex, all three bytes are kept
                                        // literally and nothing is combined.
                                        default:
                                            {
                                                activeOptions[serviceEvent++] = (byte)35;
                                                activeOptions[serviceEvent++] = (byte)syncFocus;
                                                activeOptions[serviceEvent++] = (byte)nextDigit;
                                            }
                                            break;
                                    }
                                }
                                // Example: "#2F" gives outputOp 32 and independentPointer 15,
                                // which are stored as one byte of value 47.
                                if (!tabIndex && (outputOp != -1) && (independentPointer != -1))
                                {
                                    activeOptions[serviceEvent++] = (byte)(outputOp + independentPointer);
                                }
                            }
                        }
                        break;
                    default:
                        // Any other byte is copied as is.
                        activeOptions[serviceEvent++] = (byte)independentPointer;
                        break;
                }
                if (tabIndex)
                {
                    break;
                }
            }
            return serviceEvent;
        }

        /// <summary>
        /// Reads the body of a parenthesised string; the caller has already consumed the opening
        /// '('. It writes the decoded bytes and returns their count, which is set when the matching
        /// ')' or end of stream ends the loop.
        /// </summary>
        internal int NavigateGroup(byte[] activeOptions)
        {
            int serviceEvent = 0;
            int tabIndex = 0;
            // Nesting depth starts at 1 to count the '(' the caller consumed.
            int independentPointer = 1;
            int shapeIndex = 0;
            int outputOp;
            while (serviceEvent < activeOptions.Length)
            {
                outputOp = this.activeOptions.ReadByte();
                switch (outputOp)
                {
                    case -1: // EOF
                        // Setting serviceEvent to the buffer length is how the loop is left; the
                        // real count is kept in tabIndex first.
                        tabIndex = serviceEvent;
                        serviceEvent = activeOptions.Length;
                        break;
                    // A ')' lowers the depth. Only the one that brings it to 0 ends the string,
                    // and that one is not stored; inner ones are kept, so "a(b)c)" yields "a(b)c".
                    case 0x29: // )
                        independentPointer--;
                        if (independentPointer == 0)
                        {
                            tabIndex = serviceEvent;
                            serviceEvent = activeOptions.Length;
                        }
                        else
                        {
                            activeOptions[serviceEvent++] = (byte)outputOp;
                        }
                        break;
                    // An unescaped '(' raises the depth and is kept.
                    case 0x28: // (
                        independentPointer++;
                        activeOptions[serviceEvent++] = (byte)outputOp;
                        break;
                    // Backslash escape: the byte after it decides what, if anything, is written.
                    case 0x5c: // '\' (backslash)
                        outputOp = this.activeOptions.ReadByte();
                        switch (outputOp)
                        {
                            case -1:
                                tabIndex = serviceEvent;
                                serviceEvent = activeOptions.Length;
                                break;
                            // A backslash before a line end continues the line and writes nothing.
                            case 10: // Line Feed
                                break;
                            // After a CR, a following LF is consumed as part of the same line end;
                            // any other byte is pushed back.
                            case 13: // Carriage Return, maybe with a Line Feed after it
                                outputOp = this.activeOptions.ReadByte();
                                if ((outputOp == 10) || (outputOp == -1))
                                {
                                    break;
                                }
                                this.activeOptions.Seek(-1, SeekOrigin.Current);
                                break;
                            // The letter escapes n, r, t, b and f become the control codes 10, 13,
                            // 9, 8 and 12.
                            case 0x6e: // n Line Feed
                                activeOptions[serviceEvent++] = 10;
                                break;
                            case 0x72: // r Carriage Return
                                activeOptions[serviceEvent++] = 13;
                                break;
                            case 0x74: // t Tab
                                activeOptions[serviceEvent++] = 9;
                                break;
                            case 0x62: // b backspace
                                activeOptions[serviceEvent++] = 8;
                                break;
                            case 0x66: // f form feed
                                activeOptions[serviceEvent++] = 12;
                                break;
                            case 0x28: // (
                                activeOptions[serviceEvent++] = 40;
                                break;
                            case 0x29: // )
                                activeOptions[serviceEvent++] = 41;
                                break;
                            case 0x5C: // '\' (backslash)
                                activeOptions[serviceEvent++] = 92;
                                break;
                            // Octal escape of up to three digits; a shorter run stops at a
                            // non-digit, which is pushed back. Example: "\101" gives 1, then 1*8+0
                            // = 8, then 8*8+1 = 65.
                            case 0x30: // 0 Octal
                            case 0x31: // 1 Octal
                            case 50: // 2 Octal
                            case 0x33: // 3 Octal
                            case 0x34: // 4 Octal
                            case 0x35: // 5 Octal
                            case 0x36: // 6 Octal
                            case 0x37: // 7 Octal
                            case 0x38: // 8
                            case 0x39: // 9
                                shapeIndex = (int)(outputOp - 48);
                                outputOp = this.activeOptions.ReadByte();
                                if ((outputOp >= 48) && (outputOp <= 57))
                                {
                                    shapeIndex = (shapeIndex * 8) + (outputOp - 48);
                                    outputOp = this.activeOptions.ReadByte();
                                    if ((outputOp >= 48) && (outputOp <= 57))
                                    {
                                        shapeIndex = (shapeIndex * 8) + (outputOp - 48);
                                    }
                                    else if (outputOp != -1)
                                    {
                                        this.activeOptions.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                else
                                {
                                    if (outputOp != -1)
                                    {
                                        this.activeOptions.Seek(-1, SeekOrigin.Current);
                                    }
                                }
                                // The cast keeps only the low 8 bits, so "\777" (511) is stored as
                                // 255.
                                activeOptions[serviceEvent++] = (byte)shapeIndex;
                                break;
                            // For any other escaped byte the backslash is dropped and the byte is
                            // kept.
                            default:
                                activeOptions[serviceEvent++] = (byte)outputOp;
                                break;
                        }
                        break;
                    default:
                        activeOptions[serviceEvent++] = (byte)outputOp;
                        break;
                }
            }
            return tabIndex;
        }

        /// <summary>
        /// Reads the body of an angle-bracket hex string; the caller has already consumed the
        /// opening '&lt;'. Pairs of hex digits become one byte each, and the count is returned when
        /// '&gt;' or end of stream is reached.
        /// </summary>
        internal int FindPane(byte[] activeOptions)
        {
            int serviceEvent = 0;
            int tabIndex = 0;
            bool independentPointer = false;
            int shapeIndex = 0;
            while (serviceEvent < activeOptions.Length)
            {
                int outputOp = this.activeOptions.ReadByte();
                switch (outputOp)
                {
                    case -1: // EOF
                        tabIndex = serviceEvent;
                        serviceEvent = activeOptions.Length;
                        break;
                    // The closing '>' is consumed here and not pushed back.
                    case 62: // >
                        tabIndex = serviceEvent;
                        serviceEvent = activeOptions.Length;
                        break;
                    case 0x30: // 0
                    case 0x31: // 1
                    case 50: // 2
                    case 0x33: // 3
                    case 0x34: // 4
                    case 0x35: // 5
                    case 0x36: // 6
                    case 0x37: // 7
                    case 0x38: // 8
                    case 0x39: // 9
                    case 0x61: // a
                    case 0x62: // b
                    case 0x63: // c
                    case 100: // d
                    case 0x65: // e
                    case 0x66: // f
                    case 0x41: // A
                    case 0x42: // B
                    case 0x43: // C
                    case 0x44: // D
                    case 0x45: // E
                    case 0x46: // F
                        // independentPointer flips with each hex digit. The first digit of a pair
                        // is held in shapeIndex, and the second completes the byte.
                        if (independentPointer)
                        {
                            // Example: "4A" gives 4 * 16 + 10 = 74.
                            activeOptions[serviceEvent] = (byte)((shapeIndex * 16) + UpdateSelection(outputOp));
                            serviceEvent++;
                        }
                        else
                        {
                            shapeIndex = UpdateSelection(outputOp);
                        }
                        independentPointer = !independentPointer;
                        break;
                    // Whitespace between digits is skipped, so "4 A" decodes the same as "4A".
                    case 12: // Form feed
                    case 13: // Carriage return
                    case 0x20: // Space
                    case 9: // Tab
                        break;
                    // Every other byte is skipped as well, and it does not break up a digit pair.
                    default: // anything else untouched
                        {
                        }
                        break;
                }
            }
            return tabIndex;
        }

        /// <summary>
        /// Reads the next token into the buffer, returns the number of bytes written, and reports
        /// its kind through parentFilter. Tokens with no content, such as brackets and braces,
        /// return 0 with only the kind set.
        /// </summary>
        internal int RebuildSolution(byte[] activeOptions, out ActivityType parentFilter)
        {
            int serviceEvent = 0;
            int tabIndex = 0;
            bool independentPointer = true;
            // The loop repeats only after skipping whitespace or a comment; every other branch
            // returns or clears the flag.
            while (independentPointer)
            {
                tabIndex = this.activeOptions.ReadByte();
                switch (tabIndex)
                {
                    // End of stream before any token gives ActivityType.variableHandle and 0
                    // bytes.
                    case -1: // EOF
                        parentFilter = ActivityType.variableHandle;
                        return serviceEvent;
                    case 0x00:
                    case 0x0a: // Line Feed
                    case 0x0d: // Carriage Return
                    case 0x20: // Space
                    case 0x09: // Tab
                    case 0x0c: // Form Feed
                        // The first whitespace byte is already consumed; CheckNode handles the
                        // rest of the run.
                        CheckNode();
                        break;
                    case 0x25: // %
                        // A '%' starts a comment running to the end of the line, after which
                        // scanning goes on.
                        OrderMenuItem();
                        break;
                    case 0x2b: // +
                    case 45: // -
                    case 0x2e: // .
                    case 0x30: // 0
                    case 0x31: // 1
                    case 50: // 2
                    case 0x33: // 3
                    case 0x34: // 4
                    case 0x35: // 5
                    case 0x36: // 6
                    case 0x37: // 7
                    case 0x38: // 8
                    case 0x39: // 9
                        {
                            // The first byte of a number is pushed back so BuildAspect can read
                            // and classify it from the start.
                            this.activeOptions.Seek(-1, SeekOrigin.Current);
                            serviceEvent = BuildAspect(activeOptions, out parentFilter);
                            return serviceEvent;
                        }
                    case 40: // (
                        {
                            // The '(' is already consumed, which NavigateGroup's starting depth of
                            // 1 relies on.
                            serviceEvent = NavigateGroup(activeOptions);
                            parentFilter = ActivityType.currentAddress;
                            return serviceEvent;
                        }
                    // A stray ')' ends the loop and gives ActivityType.currentNames with a result
                    // of -1.
                    case 41: // ) should not be here
                        parentFilter = ActivityType.currentNames;
                        independentPointer = false;
                        break;
                    // One byte of lookahead tells a "<<" opener from a hex string.
                    case 0x3c: // <
                        tabIndex = this.activeOptions.ReadByte();
                        switch (tabIndex)
                        {
                            // "<<" is reported as ActivityType.uriCount with 0 bytes; both '<'
                            // bytes stay consumed.
                            case 0x3c: // <
                                parentFilter = ActivityType.uriCount;
                                break;
                            default:
                                // The peeked byte belongs to the hex string, so it is pushed back
                                // before FindPane reads it.
                                this.activeOptions.Seek(-1, SeekOrigin.Current);
                                serviceEvent = FindPane(activeOptions);
                                parentFilter = ActivityType.currentAddress;
                                break;
                        }
                        return serviceEvent;
                    // ">>" gives ActivityType.parentLine. A lone '>' gives
                    // ActivityType.currentNames with a result of -1, and the byte read after it
                    // stays consumed.
                    case 0x3e: // >
                        tabIndex = this.activeOptions.ReadByte();
                        switch (tabIndex)
                        {
                            case 0x3e: // >
                                parentFilter = ActivityType.parentLine;
                                return serviceEvent;
                            default: // handle as symbol
                                parentFilter = ActivityType.currentNames;
                                independentPointer = false;
                                break;
                        }
                        break;
                    // '[' and ']' give handlerPosition and firstAddress, and '{' and '}' give
                    // currentWrapper and nameHeader, each with 0 bytes.
                    case 0x5b: // [ array
                        parentFilter = ActivityType.handlerPosition;
                        return serviceEvent;
                    case 0x5d: // ] array
                        parentFilter = ActivityType.firstAddress;
                        return serviceEvent;
                    case 123: // { procedure
                        parentFilter = ActivityType.currentWrapper;
                        return serviceEvent;
                    case 125: // } procedure
                        parentFilter = ActivityType.nameHeader;
                        return serviceEvent;
                    // The '/' itself is not stored; the buffer receives only the name's bytes,
                    // with '#' escapes decoded.
                    case 47: // /
                        serviceEvent = CheckVector(activeOptions);
                        parentFilter = ActivityType.lastAddress;
                        return serviceEvent;
                    // Any other byte starts a bare word. It is pushed back, read whole by
                    // CheckVector, and then classified by IncreaseDevice, e.g. "null" gives
                    // lastFilter and an unknown word gives idHandle.
                    default:
                        {
                            this.activeOptions.Seek(-1, SeekOrigin.Current);
                            serviceEvent = CheckVector(activeOptions);
                            parentFilter = IncreaseDevice(activeOptions, serviceEvent);
                        }
                        return serviceEvent;
                }
            }
            // Reached only after a stray ')' or a lone '>'; the -1 lets callers tell these apart
            // from a real byte count.
            parentFilter = ActivityType.currentNames;
            return -1;
        }

    }
}
