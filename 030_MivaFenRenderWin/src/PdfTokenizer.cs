/*
 * Splits a PdfStream into PDF lexical tokens, one per ReadToken call. Each token's bytes are
 * copied into a caller-supplied buffer and its kind is reported as a TeltanexSettings value.
 * ReadToken skips whitespace and comments, looks at the first significant byte, and then either
 * returns a delimiter token with no bytes or calls ReadName, ReadLiteralString, ReadHexString or
 * ReadNumber; bare words are read as names and classified by GetKeywordType. The only state is the
 * stream position: each reader stops on a delimiter by seeking back one byte, so the next call
 * sees it. Content is capped at the buffer length.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Win;

internal class PdfTokenizer
{
    /// <summary>
    /// The one shared cursor; every reader advances it, and Seek(-1) un-reads a terminating byte.
    /// </summary>
    private PdfStream stream;

    internal PdfTokenizer(PdfStream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Accepts the byte values of ASCII 0-9, A-F and a-f; the end-of-stream value -1 gives false.
    /// </summary>
    internal static bool IsHexDigit(int value)
    {
        return (value >= '0' && value <= '9' || value >= 'A' && value <= 'F' ||
                value >= 'a' && value <= 'f');
    }

    /// <summary>
    /// Maps an ASCII hex digit to 0-15 (for example, 'c' gives 12). Any other value yields 0, so a
    /// caller has to check the digit first.
    /// </summary>
    internal static int GetHexDigitValue(int value)
    {
        if (value >= '0' && value <= '9')
            return value - '0';
        if (value >= 'A' && value <= 'F')
            return value - 'A' + 10;
        if (value >= 'a' && value <= 'f')
            return value - 'a' + 10;
        else
            return 0;
    }

    /// <summary>
    /// Compares the first length bytes of a bare word with the keywords R, true, trailer, false,
    /// null, obj, endobj, endstream, stream, startxref and xref. It switches on the first byte,
    /// then requires an exact length match, so 'tru' or 'trueX' does not match. Any other word, or
    /// length 0, gives TeltanexSettings.currentReason.
    /// </summary>
    internal static TeltanexSettings GetKeywordType(byte[] buffer, int length)
    {
        if (length > 0)
        {
            switch (buffer[0])
            {
                case (byte)'R':
                    if (length == 1 && buffer[0] == (byte)'R')
                        return TeltanexSettings.valuesEnabled;
                    break;
                case (byte)'t':
                    if (length == 4 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' &&
                        buffer[2] == (byte)'u' && buffer[3] == (byte)'e')
                        return TeltanexSettings.rootUrl;
                    if (length == 7 && buffer[0] == (byte)'t' && buffer[1] == (byte)'r' &&
                        buffer[2] == (byte)'a' && buffer[3] == (byte)'i' && buffer[4] == (byte)'l' &&
                        buffer[5] == (byte)'e' && buffer[6] == (byte)'r')
                        return TeltanexSettings.variableCount;
                    break;
                case (byte)'f':
                    if (length == 5 && buffer[0] == (byte)'f' && buffer[1] == (byte)'a' &&
                        buffer[2] == (byte)'l' && buffer[3] == (byte)'s' && buffer[4] == (byte)'e')
                        return TeltanexSettings.firstPath;
                    break;
                case (byte)'n':
                    if (length == 4 && buffer[0] == (byte)'n' && buffer[1] == (byte)'u' &&
                        buffer[2] == (byte)'l' && buffer[3] == (byte)'l')
                        return TeltanexSettings.syncObject;
                    break;
                case (byte)'o':
                    if (length == 3 && buffer[0] == (byte)'o' && buffer[1] == (byte)'b' &&
                        buffer[2] == (byte)'j')
                        return TeltanexSettings.idSet;
                    break;
                case (byte)'e':
                    if (length == 6 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' &&
                        buffer[2] == (byte)'d' && buffer[3] == (byte)'o' && buffer[4] == (byte)'b' &&
                        buffer[5] == (byte)'j')
                        return TeltanexSettings.captionID;
                    if (length == 9 && buffer[0] == (byte)'e' && buffer[1] == (byte)'n' &&
                        buffer[2] == (byte)'d' && buffer[3] == (byte)'s' && buffer[4] == (byte)'t' &&
                        buffer[5] == (byte)'r' && buffer[6] == (byte)'e' && buffer[7] == (byte)'a' &&
                        buffer[8] == (byte)'m')
                        return TeltanexSettings.syncObjectCollection;
                    break;
                case (byte)'s':
                    if (length == 6 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' &&
                        buffer[2] == (byte)'r' && buffer[3] == (byte)'e' && buffer[4] == (byte)'a' &&
                        buffer[5] == (byte)'m')
                        return TeltanexSettings.valuesInitialized;
                    if (length == 9 && buffer[0] == (byte)'s' && buffer[1] == (byte)'t' &&
                        buffer[2] == (byte)'a' && buffer[3] == (byte)'r' && buffer[4] == (byte)'t' &&
                        buffer[5] == (byte)'x' && buffer[6] == (byte)'r' && buffer[7] == (byte)'e' &&
                        buffer[8] == (byte)'f')
                        return TeltanexSettings.valuesCollection;
                    break;
                case (byte)'x':
                    if (length == 4 && buffer[0] == (byte)'x' && buffer[1] == (byte)'r' &&
                        buffer[2] == (byte)'e' && buffer[3] == (byte)'f')
                        return TeltanexSettings.nextFilter;
                    break;
            }
        }

        return TeltanexSettings.currentReason;
    }

    /// <summary>
    /// Consumes bytes while EmulatorTable.HideSolution accepts them, then seeks back one byte so
    /// the first rejected byte is read next. At end of stream ReadByte returns -1 and no seek is
    /// made, because nothing was read to step back over.
    /// </summary>
    internal void SkipWhiteSpace()
    {
        int tmpByte;
        // All the reading happens in the loop condition; the body is empty.
        while (EmulatorTable.HideSolution(tmpByte = stream.ReadByte()))
        {
        }

        if (tmpByte != -1)
            stream.Seek(-1, SeekOrigin.Current);
    }

    /// <summary>
    /// Called after '%' has been consumed. Reads through and including the first CR or LF, or to
    /// end of stream. For a CR LF pair the LF stays in the stream, and the next ReadToken skips it
    /// as whitespace.
    /// </summary>
    internal void SkipComment()
    {
        int tmpByte;
        while ((tmpByte = stream.ReadByte()) >= 0)
        {
            if (tmpByte == '\n')
                break;
            if (tmpByte == '\r')
                break;
        }
    }

    /// <summary>
    /// Reads a number into buffer and returns its length. tokenType stays
    /// TeltanexSettings.outputToken, or becomes TeltanexSettings.idInstance once a '.' is seen. For
    /// example, '-12.5 ' stores '-','1','2','.','5', returns 5 with idInstance, and pushes the
    /// space back. If the first byte cannot start a number, it is pushed back and 0 is returned.
    /// </summary>
    internal int ReadNumber(byte[] buffer, out TeltanexSettings tokenType)
    {
        int tmpNrChars = 0;
        tokenType = TeltanexSettings.outputToken;
        bool isReal = false;
        bool isInteger = false;

        int tmpByte = this.stream.ReadByte();
        if (tmpByte != -1)
        {
            switch (tmpByte)
            {
                // A leading '.' skips the integer loop and goes straight to the fraction loop.
                case (byte)'.':
                    buffer[tmpNrChars++] = (byte)tmpByte;
                    tokenType = TeltanexSettings.idInstance;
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
                    buffer[tmpNrChars++] = (byte)tmpByte;
                    isInteger = true;
                    break;
                default:
                    // Un-reads the byte for the caller; no number was read, so the length stays 0.
                    long tmpPosition = this.stream.Seek(-1, SeekOrigin.Current);
                    break;
            }
        }

        if (isInteger)
        {
            // We got an integer (with an optional real part) or a real.
            bool breakWhile = false;
            // Caps the number at the buffer size. Once the buffer is full, any remaining
            // characters stay in the stream and no byte is pushed back.
            while (tmpNrChars < buffer.Length)
            {
                tmpByte = this.stream.ReadByte();
                if (tmpByte != -1)
                {
                    switch (tmpByte)
                    {
                        // A '.' ends the integer part and hands over to the fraction loop below
                        // through isReal.
                        case (byte)'.':
                            buffer[tmpNrChars++] = (byte)tmpByte;
                            tokenType = TeltanexSettings.idInstance;
                            isReal = true;
                            breakWhile = true;
                            break;
                        // Signs are accepted anywhere in the integer part and are copied as they
                        // are.
                        case (byte)'+':
                        case (byte)'-':
                            buffer[tmpNrChars++] = (byte)tmpByte;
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
                            buffer[tmpNrChars++] = (byte)tmpByte;
                            break;
                        // Any other byte ends the number and is un-read so it starts the next
                        // token.
                        default:
                            long tmpPosition = this.stream.Seek(-1, SeekOrigin.Current);
                            breakWhile = true;
                            break;
                    }
                }
                else
                    breakWhile = true;

                if (breakWhile)
                    break;
            }
        }

        if (isReal)
        {
            bool breakWhile = false;
            while (tmpNrChars < buffer.Length)
            {
                tmpByte = this.stream.ReadByte();
                if (tmpByte != -1)
                {
                    switch (tmpByte)
                    {
                        // A '-' in the fraction part is consumed but not stored, so '1.-5' yields
                        // the bytes '1.5'.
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
                            buffer[tmpNrChars++] = (byte)tmpByte;
                            break;
                        default:
                            long tmpPosition = this.stream.Seek(-1, SeekOrigin.Current);
                            breakWhile = true;
                            break;
                    }
                }
                else
                    breakWhile = true;

                if (breakWhile)
                    break;
            }
        }

        // The count covers only stored bytes, not the pushed-back terminator.
        return tmpNrChars;
    }

    /// <summary>
    /// Reads regular bytes up to the next whitespace or delimiter, un-reads that byte, and returns
    /// how many bytes were stored. For a name, ReadToken has already consumed the '/'. A '#'
    /// followed by two hex digits becomes the byte they encode: '#41' gives (4 &lt;&lt; 4) + 1 =
    /// 65. Reading stops when the buffer is full, leaving the rest of the name in the stream.
    /// </summary>
    internal int ReadName(byte[] buffer)
    {
        int tmpNrChars = 0;
        bool breakWhile = false;

        // Each pass writes at most one byte by direct indexing, which this check keeps in range.
        // The multi-byte fallbacks below go through AppendNameByte instead.
        while (tmpNrChars < buffer.Length)
        {
            int tmpByte = this.stream.ReadByte();
            switch (tmpByte)
            {
                // End of stream ends the name.
                case -1:
                    breakWhile = true;
                    break;
                // Whitespace and delimiters end the name and are un-read so ReadToken sees them
                // next. A name can therefore be empty: '/' followed by a space gives length 0.
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32: // any whitespace
                case 37: // %
                case(int)'(':
                case(int)')':
                case(int)'/':
                case(int)'<':
                case(int)'>':
                case(int)'[':
                case(int)']':
                case(int)'{':
                case(int)'}':
                    long tmpPosition = this.stream.Seek(-1, SeekOrigin.Current);
                    breakWhile = true;
                    break;
                // For the escape, result holds the high nibble shifted left by 4 and result2 holds
                // the low nibble. Each stays -1 until a hex digit is seen.
                case (int)'#':
                    bool tmpForwardByte = true;
                    int result = -1;
                    tmpByte = this.stream.ReadByte();
                    switch (tmpByte)
                    {
                        case -1:
                            AppendNameByte(buffer, ref tmpNrChars, '#');
                            AppendNameByte(buffer, ref tmpNrChars, tmpByte);
                            breakWhile = true;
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
                            // High nibble: '4' gives 0x40.
                            result = (tmpByte - '0') << 4;
                            break;
                        case (int)'a':
                        case (int)'b':
                        case (int)'c':
                        case (int)'d':
                        case (int)'e':
                        case (int)'f':
                            result = (tmpByte - 'a' + 10) << 4;
                            break;
                        case (int)'A':
                        case (int)'B':
                        case (int)'C':
                        case (int)'D':
                        case (int)'E':
                        case (int)'F':
                            result = (tmpByte - 'A' + 10) << 4;
                            break;
                        // A non-hex byte after '#' is kept literally, after the '#'.
                        // tmpForwardByte turns false, so no second digit is read.
                        default:
                            AppendNameByte(buffer, ref tmpNrChars, '#');
                            AppendNameByte(buffer, ref tmpNrChars, tmpByte);
                            tmpForwardByte = false;
                            break;
                    }
                    if (breakWhile)
                        break;

                    int result2 = -1;

                    if (tmpForwardByte)
                    {
                        int tmpSecondByte = this.stream.ReadByte();
                        switch (tmpSecondByte)
                        {
                            case -1:
                                AppendNameByte(buffer, ref tmpNrChars, '#');
                                AppendNameByte(buffer, ref tmpNrChars, tmpByte);
                                breakWhile = true;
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
                                result2 = tmpSecondByte - '0';
                                break;
                            case (int)'a':
                            case (int)'b':
                            case (int)'c':
                            case (int)'d':
                            case (int)'e':
                            case (int)'f':
                                result2 = tmpSecondByte - 'a' + 10;
                                break;
                            case (int)'A':
                            case (int)'B':
                            case (int)'C':
                            case (int)'D':
                            case (int)'E':
                            case (int)'F':
                                result2 = tmpSecondByte - 'A' + 10;
                                break;
                            // A non-hex second byte keeps all three bytes literally, so '#4Z'
                            // stays '#4Z'.
                            default:
                                AppendNameByte(buffer, ref tmpNrChars, '#');
                                AppendNameByte(buffer, ref tmpNrChars, tmpByte);
                                AppendNameByte(buffer, ref tmpNrChars, tmpSecondByte);
                                break;
                        }
                    }

                    if (breakWhile)
                        break;

                    // Only a complete two-digit escape stores the decoded byte.
                    if (result != -1 && result2 != -1)
                        buffer[tmpNrChars++] = (byte)(result + result2);
                    break;
                default:
                    buffer[tmpNrChars++] = (byte)tmpByte;
                    break;
            }

            if (breakWhile)
                break;
        }
        return tmpNrChars;
    }

    /// <summary>
    /// Bounds-checked append used by the escape fallbacks, which can add up to three bytes in one
    /// pass. Bytes that do not fit are dropped.
    /// </summary>
    private static void AppendNameByte(byte[] buffer, ref int count, int value)
    {
        if (count < buffer.Length)
            buffer[count++] = (byte)value;
    }

    /// <summary>
    /// Reads a literal string whose opening '(' ReadToken has already consumed. It stops at the ')'
    /// that brings the nesting depth from 1 to 0; balanced inner parentheses are copied as ordinary
    /// bytes. It decodes the backslash escapes \n, \r, \t, \b, \f, \(, \), \\, up to three digits
    /// read in base 8, and a backslash before a line end. Returns the count of stored bytes, or
    /// buffer.Length if the buffer filled first.
    /// </summary>
    internal int ReadLiteralString(byte[] buffer)
    {
        int tmpNrChars = 0;
        int tmpResult = -1;
        int tmpNestedParanthesesDepth = 1;
        int tmpCharsForOctal = 0;
        int tmpThisChar = 0;

        // Each pass writes at most one byte, so this check keeps every write in range. Cases leave
        // the loop by setting tmpNrChars to buffer.Length, with the real length saved in
        // tmpResult.
        while (tmpNrChars < buffer.Length)
        {
            // We're here so we've got an opening paranthesis and a string.
            tmpThisChar = this.stream.ReadByte();
            switch (tmpThisChar)
            {
                // End of stream before the closing ')' returns what was read so far.
                case -1:
                    tmpResult = tmpNrChars;
                    tmpNrChars = buffer.Length;
                    break;
                case (byte)')':
                    tmpNestedParanthesesDepth--;
                    if (tmpNestedParanthesesDepth == 0)
                    {
                        tmpResult = tmpNrChars;
                        tmpNrChars = buffer.Length;
                    }
                    else
                        buffer[tmpNrChars++] = (byte)tmpThisChar;
                    break;
                // An unescaped '(' raises the depth, so its matching ')' is stored instead of
                // ending the string.
                case (byte)'(':
                    tmpNestedParanthesesDepth++;
                    buffer[tmpNrChars++] = (byte)tmpThisChar;
                    break;
                case (byte)'\\':
                    tmpThisChar = this.stream.ReadByte();
                    switch (tmpThisChar)
                    {
                        // End of stream right after a backslash drops the backslash and ends the
                        // string.
                        case -1:
                            tmpResult = tmpNrChars;
                            tmpNrChars = buffer.Length;
                            break;
                        case (byte)'n':
                            buffer[tmpNrChars++] = (byte)'\n';
                            break;
                        case (byte)'r':
                            buffer[tmpNrChars++] = (byte)'\r';
                            break;
                        case (byte)'t':
                            buffer[tmpNrChars++] = (byte)'\t';
                            break;
                        case (byte)'b':
                            buffer[tmpNrChars++] = (byte)'\b';
                            break;
                        case (byte)'f':
                            buffer[tmpNrChars++] = (byte)'\f';
                            break;
                        case (byte)'(':
                            buffer[tmpNrChars++] = (byte)'(';
                            break;
                        case (byte)')':
                            buffer[tmpNrChars++] = (byte)')';
                            break;
                        case (byte)'\\':
                            buffer[tmpNrChars++] = (byte)'\\';
                            break;
                        // Up to three digit characters are combined in base 8: \101 gives 1*64 +
                        // 0*8 + 1 = 65, and \7 gives 7. A non-digit that arrives before three
                        // digits is un-read. The byte cast keeps only the low 8 bits.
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
                            tmpCharsForOctal = tmpThisChar - '0';
                            tmpThisChar = this.stream.ReadByte();
                            if (tmpThisChar >= '0' && tmpThisChar <= '9')
                            {
                                tmpCharsForOctal = tmpCharsForOctal * 8 + (tmpThisChar - '0');
                                tmpThisChar = this.stream.ReadByte();
                                if (tmpThisChar >= '0' && tmpThisChar <= '9')
                                    tmpCharsForOctal = tmpCharsForOctal * 8 + (tmpThisChar - '0');
                                else
                                    if (tmpThisChar != -1) // EOS means we're done, so don't seek back, just stop.
                                        this.stream.Seek(-1, SeekOrigin.Current);
                            }
                            else
                                if (tmpThisChar != -1) // EOS means we're done, so don't seek back, just stop.
                                    this.stream.Seek(-1, SeekOrigin.Current);
                            buffer[tmpNrChars++] = (byte)tmpCharsForOctal;
                            break;
                        // A backslash before CR, LF or CR LF removes that line end, so the string
                        // continues on the next line.
                        case (byte)'\r':
                            tmpThisChar = this.stream.ReadByte();

                            if (tmpThisChar != '\n' && tmpThisChar != -1)
                                this.stream.Seek(-1, SeekOrigin.Current);
                            break;
                        case (byte)'\n':
                            break;
                        // Any other escaped byte is kept without the backslash: \q gives q.
                        default:
                            buffer[tmpNrChars++] = (byte)tmpThisChar;
                            break;
                    }
                    break;
                default:
                    buffer[tmpNrChars++] = (byte)tmpThisChar;
                    break;
            }
        }
        // When the buffer filled before the string ended, the method returns buffer.Length and
        // still consumes input up to the matching ')'. It tracks depth and skips each escaped
        // byte, so the next token starts after the string.
        if (tmpResult < 0)
        {
            tmpResult = buffer.Length;
            while (tmpNestedParanthesesDepth > 0 && (tmpThisChar = this.stream.ReadByte()) != -1)
            {
                if (tmpThisChar == '\\')
                    this.stream.ReadByte();
                else if (tmpThisChar == '(')
                    tmpNestedParanthesesDepth++;
                else if (tmpThisChar == ')')
                    tmpNestedParanthesesDepth--;
            }
        }
        return tmpResult;
    }

    /// <summary>
    /// Reads a hex string whose '&lt;' has been consumed, up to and including '&gt;', pairing
    /// digits into bytes: '48 6f' gives 0x48 = 72 and 0x6f = 111. Whitespace and any non-hex byte
    /// are skipped. Returns the byte count, or buffer.Length if the buffer filled first.
    /// </summary>
    internal int ReadHexString(byte[] buffer)
    {
        int tmpNrChars = 0;
        int tmpByte = 0;
        // tmpCorrectNibble is true while a high nibble waits in tmpHighNibble for its partner
        // digit.
        bool tmpCorrectNibble = false;
        int tmpHighNibble = 0;
        int tmpResult = -1;

        while (tmpNrChars < buffer.Length)
        {
            tmpByte = this.stream.ReadByte();
            switch (tmpByte)
            {
                // End of stream or '>' ends the string with the count stored so far.
                case -1:
                case (int)'>':
                    tmpResult = tmpNrChars;
                    tmpNrChars = buffer.Length;
                    break;
                case 0:
                case 9:
                case 10:
                case 12:
                case 13: // EOL markers, ignore
                case 32: // space, ignore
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
                case (int)'a':
                case (int)'b':
                case (int)'c':
                case (int)'d':
                case (int)'e':
                case (int)'f':
                case (int)'A':
                case (int)'B':
                case (int)'C':
                case (int)'D':
                case (int)'E':
                case (int)'F':
                    if (tmpCorrectNibble)
                    {
                        buffer[tmpNrChars] = (byte)(tmpHighNibble * 16 + GetHexDigitValue(tmpByte));
                        tmpNrChars++;
                    }
                    else
                        tmpHighNibble = GetHexDigitValue(tmpByte);

                    tmpCorrectNibble = !tmpCorrectNibble;
                    break;
                default: // Invalid hex number, ignore
                    break;
            }
        }

        // When the buffer filled before '>', the method reports buffer.Length and discards input
        // up to and including the closing '>'.
        if (tmpResult < 0)
        {
            tmpResult = buffer.Length;
            while ((tmpByte = this.stream.ReadByte()) != -1 && tmpByte != '>')
            {
            }
        }

        return tmpResult;
    }

    /// <summary>
    /// Returns the next token after skipping whitespace and comments, choosing the case by the
    /// first significant byte. Names, strings, numbers and bare words fill buffer and return their
    /// length. Delimiters return 0 and only set tokenType: childHandler for '&lt;&lt;', activeNode
    /// for '&gt;&gt;', nameInstance for '[', queryID for ']', idToken for '{', managerDisposed for
    /// '}', and userDataCount for end of stream. Both string forms report containerSet and names
    /// report captionDisposed.
    /// </summary>
    internal int ReadToken(byte[] buffer, out TeltanexSettings tokenType)
    {
        int tmpNrChars = 0;
        int tmpByte = 0;
        // Despite its name, breakWhile keeps the loop running while true. Only the stray ')' and
        // '>' cases clear it.
        bool breakWhile = true;

        while (breakWhile)
        {
            tmpByte = this.stream.ReadByte();
            switch (tmpByte)
            {
                case -1:
                    tokenType = TeltanexSettings.userDataCount;
                    return tmpNrChars;
                // The first whitespace byte is consumed here, and SkipWhiteSpace consumes the
                // rest.
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32: // White space - just ignore it
                    SkipWhiteSpace();
                    break;
                case 37: // % - comment, skip to end of line
                    SkipComment();
                    break;
                case (int)'/':
                    tmpNrChars = ReadName(buffer);
                    tokenType = TeltanexSettings.captionDisposed;
                    return tmpNrChars;
                case '(':
                    tmpNrChars = ReadLiteralString(buffer);
                    tokenType = TeltanexSettings.containerSet;
                    return tmpNrChars;
                // A ')' outside a string leaves the loop and reaches the parentName result with -1
                // below.
                case ')':
                    tokenType = TeltanexSettings.parentName;
                    breakWhile = false;
                    break;
                case (int)'<':
                    {
                        // One byte of look-ahead tells '<<' apart from a hex string opened by '<'.
                        tmpByte = this.stream.ReadByte();
                        switch (tmpByte)
                        {
                            case (int)'<':
                                {
                                    tokenType = TeltanexSettings.childHandler;
                                    return tmpNrChars;
                                }
                            default:
                                // Un-reads the byte after '<' so ReadHexString sees the first
                                // digit.
                                long tmpCurrentPos = this.stream.Seek(-1, SeekOrigin.Current);
                                tmpNrChars = ReadHexString(buffer);
                                tokenType = TeltanexSettings.containerSet;
                                return tmpNrChars;
                        }
                    }
                case (int)'>':
                    {
                        tmpByte = this.stream.ReadByte();
                        switch (tmpByte)
                        {
                            case (int)'>':
                                {
                                    tokenType = TeltanexSettings.activeNode;
                                    return tmpNrChars;
                                }
                            // A single '>' outside a hex string ends the same way as ')', with
                            // parentName and -1.
                            default:
                                tokenType = TeltanexSettings.parentName;
                                breakWhile = false;
                                break;
                        }
                    }
                    break;
                case (int)'[':
                    tokenType = TeltanexSettings.nameInstance;
                    return tmpNrChars;
                case (int)']':
                    tokenType = TeltanexSettings.queryID;
                    return tmpNrChars;
                case (int)'{':
                    tokenType = TeltanexSettings.idToken;
                    return tmpNrChars;
                case (int)'}':
                    tokenType = TeltanexSettings.managerDisposed;
                    return tmpNrChars;
                // A sign, '.' or digit starts a number. The byte is un-read so ReadNumber sees it
                // and sets tokenType.
                case (int)'+':
                case (int)'-':
                case (int)'.':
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
                    long tmpCurrentPost = this.stream.Seek(-1, SeekOrigin.Current);
                    tmpNrChars = ReadNumber(buffer, out tokenType);
                    return tmpNrChars;
                // Any other byte starts a bare word, classified by GetKeywordType: 'obj' gives
                // idSet. Every byte that stops ReadName is handled by an earlier case, so with a
                // non-empty buffer the word holds at least one byte.
                default:
                    tmpCurrentPost = this.stream.Seek(-1, SeekOrigin.Current);
                    tmpNrChars = ReadName(buffer);
                    tokenType = GetKeywordType(buffer, tmpNrChars);
                    return tmpNrChars;
            }
        }

        // Reached only through the stray ')' or '>' cases; -1 separates them from tokens that
        // return a length.
        tokenType = TeltanexSettings.parentName;
        return -1;
    }
}
