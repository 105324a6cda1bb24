/*
 * Reads tokens written in the PDF syntax from the PdfStream kept in the stream field, one token
 * for each call to EnableForm. EnableForm skips whitespace through EnableToolbar and comments
 * through DisposeDialog, then picks a reader from the first significant byte. LoadDialog reads
 * names and bare words, FindClient reads parenthesised strings, OpenAddin reads hex strings and
 * BatchBuildAction reads numbers; AttachServer then sorts bare words into keywords. Each reader
 * fills the caller's buffer and returns the number of bytes written, and the token kind goes back
 * as an ImageResolver value. Only the stream position is shared; where a token ends on a byte of
 * the next one, the reader seeks back one byte.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
    internal class ViewDesigner
    {
        /// <summary>
        /// The reading position of this stream is the only state the instance methods share. Each
        /// method leaves it just after, or exactly at, the last byte it handled.
        /// </summary>
        PdfStream stream;

        internal ViewDesigner(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Returns true when the character code is an ASCII hex digit (0-9, A-F or a-f). Any other
        /// code, including -1, gives false.
        /// </summary>
        internal static bool SplitClient(int character)
        {
            if (character < 48 || character > 57) // 0-9
            {
                if (character < 65 || character > 70) // A-F
                {
                    if (character < 97 || character > 102) // a-f
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Turns one ASCII hex digit into its value; for example 'c' (99) gives 99 - 97 + 10 = 12.
        /// Any code outside the three ranges gives 0, so callers should test the digit first.
        /// </summary>
        internal static Int32 UncheckTemplate(Int32 character)
        {
            if (character >= 48 && character <= 57) // 0-9
            {
                return (character - 48);
            }
            else if (character >= 65 && character <= 70) // A-F
            {
                return (character - 65 + 10);
            }
            else if (character >= 97 && character <= 102) // a-f
            {
                return (character - 97 + 10);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Matches the first length bytes of buffer against a fixed set of keywords. The switch on
        /// the first byte narrows the choices, then the exact length and every byte must match.
        /// </summary>
        internal static ImageResolver AttachServer(byte[] buffer, Int32 length)
        {
            // A length of 0 skips matching and falls through to the default kind.
            if (length > 0)
            {
                int i = buffer[0];

                switch (i)
                {
                    case 82: // R 
                        if (length == 1 && buffer[0] == 82)
                        {
                            return ImageResolver.filterInitialized;
                        }
                        break;
                    case 116: // t
                        if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101) // true
                        {
                            return ImageResolver.parentQuery;
                        }
                        else if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114) // trailer
                        {
                            return ImageResolver.parentFilter;
                        }
                        break;
                    case 102: // f
                        if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101) // false
                        {
                            return ImageResolver.optionsCollection;
                        }
                        break;
                    case 110: // n
                        if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108) // null
                        {
                            return ImageResolver.lastNames;
                        }
                        break;
                    case 111: // o
                        if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106) // obj
                        {
                            return ImageResolver.logToken;
                        }
                        break;
                    case 101: // e
                        if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106) // endobj
                        {
                            return ImageResolver.urlSet;
                        }
                        else if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109) // endstream
                        {
                            return ImageResolver.nextPropStore;
                        }
                        break;
                    case 115: // s
                        if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109) // stream
                        {
                            return ImageResolver.wrapper;
                        }
                        else if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102) // startxref
                        {
                            return ImageResolver.colorToken;
                        }
                        break;
                    case 120: // x
                        if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102) // xref
                        {
                            return ImageResolver.previousGenerator;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Any word that is not one of the listed keywords, such as "abc" or "Truex", gets this
            // kind.
            return ImageResolver.propStoreHandle;
        }

        /// <summary>
        /// Skips bytes for which TeltanexConverter.AttachServer is true, then steps back one byte so
        /// the next read sees the first byte that failed the test.
        /// </summary>
        internal void EnableToolbar()
        {
            int i;
            bool isControlChr;

            do
            {
                i = stream.ReadByte();
                isControlChr = TeltanexConverter.AttachServer(i);
            }
            while (isControlChr);

            // A result of -1 means the stream ended and no byte was read, so there is nothing to
            // step back over.
            if (i != -1)
            {
                stream.Seek(-1, SeekOrigin.Current); // resume previous (not whitespace) character read
            }
        }

        /// <summary>
        /// Skips the rest of a line: it stops after consuming a LF, after consuming a CR, or at the
        /// end of the stream.
        /// </summary>
        internal void DisposeDialog()
        {
            int value;
            do
            {
                value = stream.ReadByte();
                // A CR ends the loop without reading further. For CR LF, the LF is left in the
                // stream and is handled on the next read, for example as whitespace by EnableForm.
                if (value == 10)
                    break;
            }
            while (value != 13 && value != -1);
        }

        /// <summary>
        /// Reads a number into buffer and returns its byte count; tokenType keeps sessionCount
        /// unless a '.' is met, which sets activePath. "-12.5" fills "-12.5" and returns 5 as
        /// activePath, while "42)" gives "42" and 2, and the ')' is pushed back.
        /// </summary>
        internal Int32 BatchBuildAction(byte[] buffer, out ImageResolver tokenType)
        {
            int i = 0;
            // This default kind is also returned, with a count of 0, when the first byte cannot
            // start a number.
            tokenType = ImageResolver.sessionCount;

            bool isReal = false;
            bool readNumber = false;

            int value = this.stream.ReadByte();

            if (value != -1)
            {
                switch (value)
                {
                    // A leading '.' goes straight to the fraction loop below, skipping the integer
                    // loop.
                    case 46: // .
                        buffer[i++] = (byte)value;
                        tokenType = ImageResolver.activePath;
                        isReal = true;
                        break;
                    case 43: // +
                    case 45: // -
                    case 48: // 0
                    case 49: // 1
                    case 50: // 2
                    case 51: // 3
                    case 52: // 4
                    case 53: // 5
                    case 54: // 6
                    case 55: // 7
                    case 56: // 8
                    case 57: // 9
                        buffer[i++] = (byte)value;
                        readNumber = true;
                        break;
                    default:
                        // The byte is not part of a number and is pushed back for the next reader,
                        // so the method returns 0.
                        this.stream.Seek(-1, SeekOrigin.Current); // resume previous (not whitespace) character read
                        break;
                }
            }

            // sign
            if (readNumber)
            {
                bool exitLoop = false;

                // Each pass writes at most one byte, so checking i against buffer.Length keeps
                // writes inside the buffer. A full buffer ends the number early.
                while (i < buffer.Length)
                {
                    value = this.stream.ReadByte();

                    if (value != -1)
                    {
                        switch (value)
                        {
                            // On the decimal point this loop ends and the fraction loop below
                            // takes over, because isReal is now true.
                            case 46: // .
                                buffer[i++] = (byte)value;
                                tokenType = ImageResolver.activePath;
                                isReal = true;
                                exitLoop = true;
                                break;
                            // A sign is accepted anywhere in the integer part, so "1-2" is stored
                            // as written.
                            case 43: // +
                            case 45: // -
                                buffer[i++] = (byte)value;
                                break;
                            case 48: // 0
                            case 49: // 1
                            case 50: // 2
                            case 51: // 3
                            case 52: // 4
                            case 53: // 5
                            case 54: // 6
                            case 55: // 7
                            case 56: // 8
                            case 57: // 9
                                buffer[i++] = (byte)value;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current); // resume previous (not whitespace) character read
                                exitLoop = true;
                                break;
                        }
                    }
                    else
                    {
                        exitLoop = true;
                    }

                    if (exitLoop)
                    {
                        break;
                    }
                }
            }

            // Reached both from a leading '.' and from a '.' found after digits. Only digits are
            // stored from here on.
            if (isReal)
            {
                bool exitLoop = false;
                while (i < buffer.Length)
                {
                    value = this.stream.ReadByte();
                    if (value != -1)
                    {
                        switch (value)
                        {
                            // A '-' after the point is read and dropped, so "1.-5" is stored as
                            // "1.5".
                            case 45: // -
                                break;
                            case 48: // 0
                            case 49: // 1
                            case 50: // 2
                            case 51: // 3
                            case 52: // 4
                            case 53: // 5
                            case 54: // 6
                            case 55: // 7
                            case 56: // 8
                            case 57: // 9
                                buffer[i++] = (byte)value;
                                break;
                            default:
                                this.stream.Seek(-1, SeekOrigin.Current); // resume previous (not whitespace) character read
                                exitLoop = true;
                                break;
                        }
                    }
                    else
                    {
                        exitLoop = true;
                    }

                    if (exitLoop)
                    {
                        break;
                    }
                }
            }

            // i counts the stored bytes and is 0 when nothing was read.
            return i;
        }

        /// <summary>
        /// Reads a name or bare word up to the next whitespace or delimiter and returns its byte
        /// count. A '#' followed by two hex digits is stored as the single byte they encode.
        /// </summary>
        internal Int32 LoadDialog(byte[] buffer)
        {
            int i = 0;
            bool exitLoop = false;

            while (i < buffer.Length)
            {
                int value = this.stream.ReadByte();

                switch (value)
                {
                    // The end of the stream ends the token; bytes already stored are kept.
                    case -1:
                        exitLoop = true;
                        break;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case 37:
                    case 40:
                    case 41:
                    case 47:
                    case 60:
                    case 62:
                    case 91:
                    case 93:
                    case 123:
                    case 125:
                        // These are the whitespace and delimiter codes. The byte is pushed back,
                        // so the caller sees it as the start of the next token.
                        this.stream.Seek(-1, SeekOrigin.Current); // whitespace or delimiter starts the next token
                        exitLoop = true;
                        break;
                    // One pass of this case can append up to three bytes, which is why it writes
                    // through AppendByte instead of indexing the buffer directly.
                    case 35:
                        {
                            bool writeToBuffer = true;

                            int value1 = -1;
                            int value2 = -1;

                            int first = this.stream.ReadByte();

                            switch (first)
                            {
                                case -1:
                                    AppendByte(buffer, ref i, 35);
                                    AppendByte(buffer, ref i, (byte)first);
                                    exitLoop = true;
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
                                    // The first hex digit gives the high nibble. For "#4A", value1
                                    // = 4 << 4 = 64, and the second digit adds 10, giving 74.
                                    value1 = (first - 48) << 4;
                                    break;
                                case 65:
                                case 66:
                                case 67:
                                case 68:
                                case 69:
                                case 70:
                                    value1 = (first - 65 + 10) << 4;
                                    break;
                                case 97:
                                case 98:
                                case 99:
                                case 100:
                                case 101:
                                case 102:
                                    value1 = (first - 97 + 10) << 4;
                                    break;
                                // When no hex digit follows '#', both bytes are kept as read, and
                                // the second is not pushed back even if it is a delimiter.
                                default:
                                    AppendByte(buffer, ref i, 35);
                                    AppendByte(buffer, ref i, (byte)first);
                                    writeToBuffer = false;
                                    break;
                            }

                            if (!exitLoop)
                            {
                                if (writeToBuffer)
                                {
                                    int second = this.stream.ReadByte();

                                    switch (second)
                                    {
                                        case -1:
                                            AppendByte(buffer, ref i, 35);
                                            AppendByte(buffer, ref i, (byte)first);
                                            exitLoop = true;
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
                                            value2 = second - 48;
                                            break;
                                        case 65:
                                        case 66:
                                        case 67:
                                        case 68:
                                        case 69:
                                        case 70:
                                            value2 = second - 65 + 10;
                                            break;
                                        case 97:
                                        case 98:
                                        case 99:
                                        case 100:
                                        case 101:
                                        case 102:
                                            value2 = second - 97 + 10;
                                            break;
                                        // When the second byte is not a hex digit, '#', the first
                                        // digit and that byte are all kept, and value2 stays -1,
                                        // so no decoded byte is added.
                                        default:
                                            AppendByte(buffer, ref i, 35);
                                            AppendByte(buffer, ref i, (byte)first);
                                            AppendByte(buffer, ref i, (byte)second);
                                            break;
                                    }
                                }

                                // A byte is decoded only when both nibbles were read and the
                                // stream did not end between them.
                                if (!exitLoop && value1 != -1 && value2 != -1)
                                {
                                    AppendByte(buffer, ref i, (byte)(value1 + value2));
                                }
                            }
                        }
                        break;
                    default:
                        buffer[i++] = (byte)value;
                        break;
                }

                if (exitLoop)
                {
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// Drops the byte once the buffer is full, so bytes beyond the buffer size are lost rather
        /// than written past its end.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int index, byte value)
        {
            if (index < buffer.Length)
            {
                buffer[index++] = value;
            }
        }

        /// <summary>
        /// Reads a parenthesised string body after the opening '(' has been consumed, decoding
        /// escapes. Nested parentheses are kept, and the closing ')' is neither stored nor pushed
        /// back. It returns the length held in j.
        /// </summary>
        internal Int32 FindClient(byte[] buffer)
        {
            int i = 0;
            int j = 0;
            // The count starts at 1 for the '(' the caller already consumed, and the string ends
            // when the count drops back to 0.
            int loopCount = 1;

            int result = 0;

            // Every path through one pass stores at most one byte, so the loop test keeps each
            // write inside the buffer.
            while (i < buffer.Length)
            {
                result = this.stream.ReadByte();
                switch (result)
                {
                    case -1:
                        // Setting i to buffer.Length ends the loop, and j records how many bytes
                        // were stored.
                        j = i;
                        i = buffer.Length;
                        break;
                    case 92: //escape character \
						result = this.stream.ReadByte();
                        switch (result)
                        {
                            case -1:
                                j = i;
                                i = buffer.Length;
                                break;
                            // A backslash before a line break continues the line: CR, CR LF and LF
                            // are all skipped and nothing is stored. A byte after the CR that is
                            // not LF is pushed back.
                            case 13:
                                // ignore
                                result = this.stream.ReadByte();
                                if (result != 10 && result != -1) // ignore
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case 10:
                                // ignore
                                break;
                            case 110:
                                buffer[i++] = 10;
                                break;
                            case 114:
                                buffer[i++] = 13;
                                break;
                            case 116:
                                buffer[i++] = 9;
                                break;
                            case 98:
                                buffer[i++] = 8;
                                break;
                            case 102:
                                buffer[i++] = 12;
                                break;
                            case 40:
                                buffer[i++] = 40;
                                break;
                            case 41:
                                buffer[i++] = 41;
                                break;
                            case 92:
                                buffer[i++] = 92;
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
                                    // Up to three digits are read as octal: "\101" gives 1, then
                                    // (1 << 3) + 0 = 8, then (8 << 3) + 1 = 65. A digit that is
                                    // not taken is pushed back.
                                    result -= 48;
                                     
                                    int value = this.stream.ReadByte();
                                    if (value >= 48 && value <= 57)
                                    {
                                        result = (result << 3) + (value - 48);

                                        value = this.stream.ReadByte();
                                        if (value >= 48 && value <= 57)
                                        {
                                            result = (result << 3) + (value - 48);
                                        }
                                        else if (value != -1)
                                        {
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                    else if (value != -1)
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }

                                    buffer[i++] = (byte)result;
                                }
                                break;
                            // For an escaped character with no special meaning the backslash is
                            // dropped, so "\q" stores 'q'.
                            default:
                                buffer[i++] = (byte)result;
                                break;
                        }
                        break;
                    // Unescaped nested parentheses are stored and counted so that they stay
                    // balanced; "(a(b)c)" yields "a(b)c".
                    case 40:
                        loopCount ++;
                        buffer[i++] = (byte)result;
                        break;
                    case 41:
                        loopCount--;
                        if (loopCount == 0)
                        {
                            j = i;
                            i = buffer.Length;
                        }
                        else
                        {
                            buffer[i++] = (byte)result;
                        }
                        break;
                    default:
                        buffer[i++] = (byte)result;
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Reads a hex string body after the '&lt;' and pairs the digits into bytes, so "48 65&gt;"
        /// yields 0x48 and 0x65, which are 72 and 101. It stops at '&gt;' or at the end of the
        /// stream, and returns the count in j.
        /// </summary>
        internal Int32 OpenAddin(byte[] buffer)
        {
            int i = 0;
            int j = 0;
            // isSubsequent flips on each hex digit. The first digit of a pair is held in value and
            // written only when the second arrives.
            bool isSubsequent = false;
            int value = 0;

            while (i < buffer.Length)
            {
                int result = this.stream.ReadByte();

                switch (result)
                {
                    case -1:
                    case 62:
                        j = i;
                        i = buffer.Length;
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
                        if (isSubsequent)
                        {
                            buffer[i] = (byte)((value * 16) + UncheckTemplate(result));
                            i++;
                        }
                        else
                        {
                            value = UncheckTemplate(result);
                        }

                        isSubsequent = !isSubsequent;
                        break;
                    // All bytes that are neither hex digits nor '>' are skipped, through these
                    // cases and through default alike, tab and LF included.
                    case 12:
                    case 13:
                    case 32:
                        break;
                    default:
                        break;
                }
            }

            return j;
        }

        /// <summary>
        /// Returns the next token and its kind. Readers that fill buffer return its byte count,
        /// delimiter tokens return 0, and ')' or a lone '&gt;' return -1 with managerList.
        /// </summary>
        internal Int32 EnableForm(byte[] buffer, out ImageResolver tokenType)
        {
            Int32 result = 0;
            int value = 0;
            // exitLoop stays true while bytes are being skipped; setting it false ends the loop
            // and leads to the -1 result below.
            bool exitLoop = true;

            while (exitLoop)
            {
                value = this.stream.ReadByte();

                switch (value)
                {
                    case -1:
                        // result is still 0 here, because every path that assigns it returns
                        // straight away.
                        tokenType = ImageResolver.childLine;
                        return result;
                    case 0: // <NUL>
                    case 9: // <HT>
                    case 10: // <LF>
                    case 12: // <FF>
                    case 13: // <CR>
                    case 32: // <SP>
                        // The first whitespace byte is already consumed; EnableToolbar then skips
                        // the bytes after it while TeltanexConverter.AttachServer accepts them.
                        EnableToolbar();
                        break;
                    case 37: // %
                        // A '%' starts a comment that runs to the end of the line. Scanning then
                        // goes on with the next line.
                        DisposeDialog();
                        break;
                    case 47: // /
                        // The '/' is consumed here, so the name stored in buffer does not include
                        // it.
                        result = LoadDialog(buffer);
                        tokenType = ImageResolver.cancelPosition;
                        return result;
                    case 40: // (
                        // FindClient expects the '(' to have been consumed already, which is why
                        // it starts its nesting count at 1.
                        result = FindClient(buffer);
                        tokenType = ImageResolver.currentCancel;
                        return result;
                    case 41: // )
                        tokenType = ImageResolver.managerList;
                        exitLoop = false;
                        break;
                    case 60: // <
                        value = this.stream.ReadByte();
                        // "<<" and "<" are told apart by reading one more byte. For "<<" nothing
                        // is stored and 0 is returned.
                        if (value == 60) // <<
                        {
                            tokenType = ImageResolver.parentManager;
                        }
                        else
                        {
                            // The byte after '<' belongs to the hex string, so it is pushed back
                            // before OpenAddin reads it.
                            this.stream.Seek(-1, SeekOrigin.Current);

                            result = OpenAddin(buffer);

                            tokenType = ImageResolver.currentCancel;
                        }

                        return result;
                    case 62: // >
                        value = this.stream.ReadByte();
                        if (value == 62) // >>
                        {
                            tokenType = ImageResolver.urlInstance;
                            return result;
                        }
                        else
                        {
                            tokenType = ImageResolver.managerList;
                            exitLoop = false;
                            break;
                        }
                    case 91: // [
                        tokenType = ImageResolver.activeQuery;
                        return result;
                    case 93: // ]
                        tokenType = ImageResolver.idPosition;
                        return result;
                    case 123: // {
                        tokenType = ImageResolver.outputList;
                        return result;
                    case 125: // }
                        tokenType = ImageResolver.addressPosition;
                        return result;
                    case 43: // +
                    case 45: // -
                    case 46: // .
                    case 48: // 0
                    case 49: // 1
                    case 50: // 2
                    case 51: // 3
                    case 52: // 4
                    case 53: // 5
                    case 54: // 6
                    case 55: // 7
                    case 56: // 8
                    case 57: // 9
                        // The first byte is pushed back so that BatchBuildAction can use it to
                        // choose a sign, digit or decimal point start.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        result = BatchBuildAction(buffer, out tokenType);
                        return result;
                    default: // regular or invalid characters
                        this.stream.Seek(-1, SeekOrigin.Current);
                        // Any other byte starts a bare word. It is pushed back so LoadDialog
                        // stores it as the word's first byte.
                        result = LoadDialog(buffer);
                        // The word just read is turned into a keyword kind: "obj" gives logToken,
                        // and an unknown word gives propStoreHandle.
                        tokenType = AttachServer(buffer, result);
                        return result;
                }
            }

            tokenType = ImageResolver.managerList;
            return -1;
        }
    }
}
