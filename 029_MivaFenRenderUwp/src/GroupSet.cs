/*
 * Splits the bytes of the wrapped stream into tokens following the lexical rules of PDF object
 * syntax. CleanStub is the entry point: it skips whitespace and comments, then dispatches on the
 * first byte to a reader for names, literal strings, hex strings, numbers or bare words. Each
 * reader fills the caller's buffer and returns the byte count, and CleanStub reports the token
 * kind as a ReferenceProvider value. All readers share one stream position and un-read a lookahead
 * byte with Seek(-1), so the stream must support seeking. The static helpers classify hex digits
 * and bare keywords without touching the stream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Render.Uwp;

namespace MivaFen.Render.Uwp;

internal class GroupSet {
    /// <summary>
    /// The one read position shared by every instance method. Readers leave it just after the last
    /// byte that belongs to their token, stepping back one byte to return a lookahead.
    /// </summary>
    private Stream stream;

    /// <summary>
    /// Keeps the stream for all the readers; the class holds no other state.
    /// </summary>
    internal GroupSet(PdfStream stream) {
        this.stream = stream;
    }
    /// <summary>
    /// True for the ASCII hex digits 0-9, A-F and a-f, that is codes 48-57, 65-70 and 97-102.
    /// </summary>
    internal static bool ChangePartition(int value) {
        if (value >= 48 && value <= 57) return true;
        if (value >= 65 && value <= 70) return true;
        return value >= 97 && value <= 102;
    }
    /// <summary>
    /// Gives the value of a hex digit character; for example 'b' (98) gives 98 - 97 + 10 = 11. Any
    /// other code gives 0, so callers must check for a digit first, as ProcessXmlFile does through
    /// its case list.
    /// </summary>
    internal static int BuildStub(int value) {
        if (value >= 48 && value <= 57)
        {
            return value - 48;
        }

        if (value >= 65 && value <= 70)
        {
            return value - 65 + 10;
        }

        if (value >= 97 && value <= 102)
        {
            return value - 97 + 10;
        }

        return 0;
    }
    /// <summary>
    /// Classifies a bare word by comparing its first length bytes with a fixed set of keywords. The
    /// first byte selects the candidate cases, and each when clause requires the exact length and
    /// every byte to match, so a keyword with extra trailing bytes does not match. An empty token
    /// or any other word falls through to rootValues.
    /// </summary>
    internal static ReferenceProvider CleanActivator(byte[] buffer, int length) {
        if (length > 0)
        {
            var firstByte = buffer[0];
            switch (firstByte)
            {
                case 82 when length == 1 && buffer[0] == 82:
                    return ReferenceProvider.nextTimer;
                case 116 when length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101:
                    return ReferenceProvider.wrapperCache;
                case 116 when length == 7 && buffer[0] == 116 && buffer[1] == 114 &&  buffer[2] == 97 && buffer[3] == 105 &&
                               buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114:
                    return ReferenceProvider.uriList;
                case 102 when length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101:
                    return ReferenceProvider.filterCache;
                case 110 when length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108:
                    return ReferenceProvider.versionInstance;
                case 111 when length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106:
                    return ReferenceProvider.activeQuery;
                case 101 when length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 &&
                               buffer[5] == 106:
                    return ReferenceProvider.currentOutput;
                case 101 when length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 &&
                               buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109:
                    return ReferenceProvider.urlID;
                case 115 when length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 &&
                               buffer[5] == 109:
                    return ReferenceProvider.lastHandler;
                case 115 when length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 &&
                               buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102:
                    return ReferenceProvider.currentVersion;
                case 120 when length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102:
                    return ReferenceProvider.windowPosition;
            }
        }

        return ReferenceProvider.rootValues;
    }
    /// <summary>
    /// Skips a run of bytes for which ResourceDesigner.CleanActivator returns true. The loop always
    /// reads one byte past the run, so the Seek puts that byte back for the next reader; at end of
    /// stream there is no byte to put back.
    /// </summary>
    internal void ChangeConfig() {
        int current;
        bool isWhiteSpace;
        do
        {
            current = stream.ReadByte();
            isWhiteSpace = ResourceDesigner.CleanActivator(current);
        } while (isWhiteSpace);

        if (current != -1)
        {
            stream.Seek(-1, SeekOrigin.Current);
        }
    }
    /// <summary>
    /// Skips the rest of a comment line, stopping after it consumes LF, CR or end of stream. For CR
    /// LF only the CR is consumed here, and the LF is skipped as whitespace on the next CleanStub
    /// pass.
    /// </summary>
    internal void ListAspect() {
        int current;
        do
        {
            current = stream.ReadByte();
            if (current == 10)
            {
                break;
            }

        } while (current != 13 && current != -1);
    }
    /// <summary>
    /// Reads a numeric token into buffer and returns its length. tokenType stays captionPosition
    /// for an integer and becomes syncObject once a '.' is seen. For example, '-12.5 ' stores '-',
    /// '1', '2', '.', '5', puts back the space and returns 5 as syncObject. The buffer must hold at
    /// least one byte.
    /// </summary>
    internal int ToggleControl(byte[] buffer, out ReferenceProvider tokenType)
        {
        var count = 0;
        tokenType = ReferenceProvider.captionPosition;
        var isReal = false;
        var isNumber = false;

        var current = stream.ReadByte();
        // The first byte decides the mode: '.' starts a real directly, a sign or digit starts an
        // integer, and anything else is put back so the method returns 0.
        if (current != -1)
            switch (current) {
                case 46:
                    buffer[count++] = (byte)current;
                    tokenType = ReferenceProvider.syncObject;
                    isReal = true;
                    break;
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
                    buffer[count++] = (byte)current;
                    isNumber = true;
                    break;
                default:
                    stream.Seek(-1, SeekOrigin.Current);
                    break;
            }

        if (isNumber)
        {
            var done = false;
            // Integer part: digits and further '+' or '-' signs are stored, while a '.' is stored
            // and hands over to the fraction loop. Any other byte ends the token and is put back.
            // The loop also stops when the buffer is full, leaving any remaining digits in the
            // stream.
            while (count < buffer.Length)
            {
                current = stream.ReadByte();

                if (current != -1)
                {
                    switch (current) {
                        case 46:
                            buffer[count++] = (byte)current;
                            tokenType = ReferenceProvider.syncObject;
                            isReal = true;
                            done = true;
                            break;
                        case 43:
                        case 45:
                            buffer[count++] = (byte)current;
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
                            buffer[count++] = (byte)current;
                            break;
                        default:
                            stream.Seek(-1, SeekOrigin.Current);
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

        if (isReal)
        {
            var done = false;
            // Fraction part: only digits are stored. A '-' is consumed but dropped, so '1.-5'
            // yields '1.5'. Any other byte, including a second '.', is put back to end the token.
            while (count < buffer.Length)
            {
                current = stream.ReadByte();

                if (current != -1)
                {
                    switch (current) {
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
                            buffer[count++] = (byte)current;
                            break;
                        default:
                            stream.Seek(-1, SeekOrigin.Current);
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

        return count;
    }
    /// <summary>
    /// Reads the bytes of a name or bare word until a delimiter, whitespace, end of stream or a
    /// full buffer, and returns the number of bytes stored. The terminating delimiter is put back,
    /// so the caller reads it as the start of the next token.
    /// </summary>
    internal int ConnectEditor(byte[] buffer) {
        var count = 0;
        var done = false;
        while (count < buffer.Length)
        {
            var current = stream.ReadByte();

            switch (current) {
                case -1:
                    done = true;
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
                    stream.Seek(-1, SeekOrigin.Current);
                    done = true;
                    break;
                // A '#' followed by two hex digits stores the single byte they encode; for example
                // '#41' gives (4 << 4) + 1 = 65.
                case 35:
                {
                    var readSecond = true;
                    var high = -1;
                    var low = -1;
                    var first = stream.ReadByte();
                    switch (first) {
                        case -1:
                            buffer[count++] = 35;
                            buffer[count++] = (byte)first;
                            done = true;
                            break;
                        case >= 48 and <= 57:
                            high = (first - 48) << 4;
                            break;
                        case >= 97 and <= 102:
                            high = (first - 97 + 10) << 4;
                            break;
                        case >= 65 and <= 70:
                            high = (first - 65 + 10) << 4;
                            break;
                        // When the byte after '#' is not hex, it is stored literally after the
                        // '#', and no second byte is read.
                        default:
                            buffer[count++] = 35;
                            buffer[count++] = (byte)first;
                            readSecond = false;
                            break;
                    }

                    if (!done)
                    {
                        if (readSecond)
                        {
                            var second = stream.ReadByte();
                            switch (second) {
                                case -1:
                                    buffer[count++] = 35;
                                    buffer[count++] = (byte)first;
                                    done = true;
                                    break;
                                case >= 48 and <= 57:
                                    low = second - 48;
                                    break;
                                case >= 97 and <= 102:
                                    low = second - 97 + 10;
                                    break;
                                case >= 65 and <= 70:
                                    low = second - 65 + 10;
                                    break;
                                // When only the first byte is hex, the '#', the first byte and the
                                // second byte are all stored literally.
                                default:
                                    buffer[count++] = 35;
                                    buffer[count++] = (byte)first;
                                    buffer[count++] = (byte)second;
                                    break;
                            }
                        }

                        // Only a complete pair reaches here with both nibbles set; high already
                        // holds the upper nibble shifted left by 4.
                        if (!done && high != -1 && low != -1)
                        {
                            buffer[count++] = (byte)(high + low);
                        }
                    }

                    break;
                }
                default:
                    buffer[count++] = (byte)current;
                    break;
            }

            if (done)
            {
                break;
            }
        }

        return count;
    }
    /// <summary>
    /// Reads a literal string whose opening '(' the caller has already consumed, so depth starts at
    /// 1. Unescaped '(' and ')' are balanced and kept, and the ')' that brings depth back to 0 ends
    /// the string without being stored. Returns the number of bytes stored.
    /// </summary>
    internal int PublishFunction(byte[] buffer) {
        var count = 0;
        var length = buffer.Length;
        var depth = 1;

        var current = 0;
        var octalValue = 0;
        while (count < buffer.Length)
        {
            current = stream.ReadByte();
            switch (current) {
                // Setting count to buffer.Length ends the loop, so length carries the real byte
                // count out.
                case -1:
                    length = count;
                    count = buffer.Length;
                    break;
                case 40:
                    depth = depth + 1;
                    buffer[count++] = (byte)current;
                    break;
                case 41:
                    depth = depth - 1;
                    if (depth != 0)
                    {
                        buffer[count++] = (byte)current;
                    }
                    else
                    {
                        length = count;
                        count = buffer.Length;
                    }

                    break;
                // In backslash escapes, n, r, t, b and f become LF, CR, TAB, BS and FF. An escaped
                // parenthesis or backslash is stored without its backslash and does not change
                // depth. Any other escaped byte is stored as itself.
                case 92:
                {
                    current = stream.ReadByte();
                    switch (current) {
                        case -1:
                            length = count;
                            count = buffer.Length;
                            break;
                        case 110:
                            buffer[count++] = 0x0a;
                            break;
                        case 114:
                            buffer[count++] = 0x0d;
                            break;
                        case 116:
                            buffer[count++] = 0x09;
                            break;
                        case 98:
                            buffer[count++] = 0x08;
                            break;
                        case 102:
                            buffer[count++] = 0x0c;
                            break;
                        case 10:
                            //end of line returns don't do anything (per Cos mandate)
                            break;
                        // A backslash followed by CR, or by CR LF, is a line continuation that
                        // stores nothing; a byte after the CR that is not LF is put back.
                        case 13:
                            current = stream.ReadByte();
                            if (current != 10 && current != -1)
                            {
                                stream.Seek(-1, SeekOrigin.Current);
                            }
                            break;
                        case 40:
                            buffer[count++] = 0x28;
                            break;
                        case 41:
                            buffer[count++] = 0x29;
                            break;
                        case 92:
                            buffer[count++] = 0x5c;
                            break;
                        // Up to three digits are read in base 8; for example '\101' gives (1 * 8 +
                        // 0) * 8 + 1 = 65. A non-digit after one or two digits ends the escape and
                        // is put back, and the result is cast to a byte.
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
                            //look for 3 digits
                            octalValue = current - 48;
                            current = stream.ReadByte();
                            if (current >= 48 && current <= 57)
                            {
                                octalValue = (octalValue * 8) + (current - 48);
                                current = stream.ReadByte();
                                if (current >= 48 && current <= 57)
                                {
                                    octalValue = (octalValue * 8) + (current - 48);
                                }
                                else
                                {
                                    if (current != -1)
                                        stream.Seek(-1, SeekOrigin.Current);
                                }
                            }
                            else
                            {
                                if (current != -1)
                                    stream.Seek(-1, SeekOrigin.Current);
                            }

                            buffer[count++] = (byte)octalValue;
                            break;
                        }
                        default:
                            buffer[count++] = (byte)current;
                            break;
                    }

                    break;
                }
                default:
                    buffer[count++] = (byte)current;
                    break;
            }
        }
        // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
        while (depth > 0 && (current = stream.ReadByte()) != -1)
        {
            // During the skip, a backslash also consumes the next byte, so an escaped parenthesis
            // does not change depth.
            if (current == 92)
                stream.ReadByte();
            else if (current == 40)
                depth++;
            else if (current == 41)
                depth--;
        }

        // If the buffer fills before the closing ')', length stays at the buffer size.
        return length;
    }
    /// <summary>
    /// Reads a hex string whose opening '&lt;' is already consumed, pairing hex digits into bytes
    /// until '&gt;' or end of stream. Whitespace and any other non-hex bytes are ignored. For
    /// example, '&lt;48 65&gt;' stores 72 and 101 and returns 2. A final unpaired digit is held in
    /// high but never stored.
    /// </summary>
    internal int ProcessXmlFile(byte[] buffer) {
        var count = 0;
        var length = buffer.Length;
        var isLowNibble = false;

        var high = 0;
        while (count < buffer.Length)
        {
            var current = stream.ReadByte();
            switch (current)
            {
                // '>' ends the string and is consumed here. If the buffer fills first, the loop
                // exits before reading the '>', and the skip below consumes it.
                case 62:
                case -1:
                    length = count;
                    count = buffer.Length;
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
                    // isLowNibble alternates on each digit: the first digit of a pair is kept in
                    // high, and the second completes the byte as high * 16 + value.
                    if (isLowNibble)
                    {
                        buffer[count] = (byte)(high * 16 + BuildStub(current));
                        count++;
                    }
                    else
                    {
                        high = BuildStub(current);
                    }

                    isLowNibble = !isLowNibble;
                    break;
                //these chars don't count
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    break;
            }
        }

        // A full buffer leaves the rest of the string, up to '>', unread: skip it.
        for (var current = 0; length == buffer.Length && current != -1 && current != 62; )
            current = stream.ReadByte();

        return length;
    }
    /// <summary>
    /// Returns the next token. Names, strings, numbers and bare words go into buffer, the return
    /// value is their byte count, and tokenType gives the kind. Delimiter tokens and end of stream
    /// return 0 and leave the buffer untouched. A lone ')' or a '&gt;' not followed by another
    /// '&gt;' returns -1 with valuesHeader.
    /// </summary>
    internal int CleanStub(byte[] buffer, out ReferenceProvider tokenType) {
        int length = 0;
        var current = 0;
        var reading = true;

        // Only whitespace and comments loop back; every other case returns or stops the loop.
        while (reading)
        {
            current = stream.ReadByte();
            switch (current) {
                case -1:
                    tokenType = ReferenceProvider.generatorInstance;
                    return length;
                // The first whitespace byte is already consumed; ChangeConfig skips the rest of
                // the run.
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    ChangeConfig();
                    break;
                case 37:
                    ListAspect();
                    break;
                // The '/' itself is not stored, only the name that follows it.
                case 47:
                    length = ConnectEditor(buffer);
                    tokenType = ReferenceProvider.propStoreList;
                    return length;
                case 40:
                    length = PublishFunction(buffer);
                    tokenType = ReferenceProvider.handlerLength;
                    return length;
                case 41:
                    tokenType = ReferenceProvider.valuesHeader;
                    reading = false;
                    break;
                // A second '<' makes the dictionary opener, with length 0. Otherwise the byte is
                // put back and a hex string is read, reported with the same kind, handlerLength,
                // as a literal string.
                case 60:
                    current = stream.ReadByte();
                    if (current == 60)
                    {
                        tokenType = ReferenceProvider.keywordsLength;
                    }
                    else
                    {
                        stream.Seek(-1, SeekOrigin.Current);
                        length = ProcessXmlFile(buffer);
                        tokenType = ReferenceProvider.handlerLength;
                    }

                    return length;
                // '>>' gives parentLog with length 0, while a single '>' ends the loop and yields
                // the -1 result below.
                case 62:
                    current = stream.ReadByte();
                    if (current == 62)
                    {
                        tokenType = ReferenceProvider.parentLog;
                        return length;
                    }

                    tokenType = ReferenceProvider.valuesHeader;
                    reading = false;
                    break;
                case 91:
                    tokenType = ReferenceProvider.outputInstance;
                    return length;
                case 93:
                    tokenType = ReferenceProvider.firstFont;
                    return length;
                case 123:
                    tokenType = ReferenceProvider.dataAvailable;
                    return length;
                case 125:
                    tokenType = ReferenceProvider.parentAddress;
                    return length;
                // Signs, '.' and digits start a number. The byte is put back so that ToggleControl
                // sees it as its first byte and chooses integer or real.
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
                    stream.Seek(-1, SeekOrigin.Current);
                    length = ToggleControl(buffer, out tokenType);
                    return length;
                // Anything else starts a bare word, which is read like a name and then matched
                // against the keywords; unrecognised words come back as rootValues.
                default:
                    stream.Seek(-1, SeekOrigin.Current);
                    length = ConnectEditor(buffer);
                    tokenType = CleanActivator(buffer, length);
                    return length;
            }
        }

        // Reached only through the ')' and single '>' cases, which have already set this kind; -1
        // tells the caller that no token was read.
        tokenType = ReferenceProvider.valuesHeader;

        return -1;
    }
}
