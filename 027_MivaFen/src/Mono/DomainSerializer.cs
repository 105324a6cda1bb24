/*
 * Splits a byte stream into tokens (delimiters, regular words, literal and hex strings, numbers
 * and keywords), rescales coded sample blocks into integer or double samples, and maps samples
 * through a precomputed table. DomainSerializer keeps one PdfStream, and the stream's read
 * position is its only state. SplitWindow reads one byte, picks a token kind and hands off to a
 * helper that consumes the rest; helpers step the stream back one byte so the byte that ended a
 * token is read again by the next call. MenuItemEventArgs pulls blocks from the PartitionManager
 * it wraps, and ExitXmlFile or UncheckToolbox must run before CleanConfig because they assign the
 * per-component values CleanConfig reads. ToolboxList reads its fields from a byte array at fixed
 * offsets, and MethodTable builds its table once in the constructor and afterwards only reads it.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    internal class DomainSerializer
    {
        /// <summary>
        /// Read cursor shared by every instance method; the code relies on Seek(-1,
        /// SeekOrigin.Current), so the stream has to allow stepping backwards.
        /// </summary>
        private MivaFen.Core.PdfStream stream;

        internal DomainSerializer(MivaFen.Core.PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True only for ASCII hex digit bytes, that is 48 to 57, 65 to 70 and 97 to 102; -1 and
        /// every other value give false.
        /// </summary>
        internal static bool UpdateDrive(int value)
        {
            return (48 <= value && value <= 57 ||
                                        (65 <= value && value <= 70) ||
                                        (97 <= value && value <= 102));
        }

        /// <summary>
        /// Numeric value of an ASCII hex digit, e.g. 66 gives 66 - 65 + 10 = 11 and 56 gives 8; any
        /// non-hex value also returns 0, the same as 48, so callers test the byte first.
        /// </summary>
        internal static int DetachPage(int value)
        {
            if ((48 <= value && value <= 57))
                return value - 48;
            else if ((65 <= value && value <= 70))
                return value - 65 + 10;
            else if ((97 <= value && value <= 102))
                return value - 97 + 10;
            else
                return 0;
        }

        /// <summary>
        /// Classifies a token already read into buffer by comparing it with fixed keywords; the
        /// first byte and the length select at most one candidate, which must then match byte for
        /// byte. Every other case, including length 0, falls through to
        /// ActivityScope.parentMessage.
        /// </summary>
        internal static ActivityScope RebuildTreeNode(byte[] buffer, int length)
        {
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case (byte)'R':
                        if (length == 1)
                        {
                            if (buffer[0] == 82)
                                return ActivityScope.syncObjectID;
                        }
                        break;
                    // Two keywords begin with this byte, so the length (4 or 7) decides which byte
                    // sequence is compared; the 'e' and 's' cases split the same way on 6 or 9.
                    case (byte)'t':
                        if (length == 4)
                        {
                            if (buffer[0] == 116 && buffer[1] == 114 &&
                                        buffer[2] == 117 && buffer[3] == 101)
                                return ActivityScope.currentWrapper;
                        }
                        else if (length == 7)
                        {
                            if (buffer[0] == 116 && buffer[1] == 114 &&
                                        buffer[2] == 97 && buffer[3] == 105 &&
                                         buffer[4] == 108 && buffer[5] == 101 &&
                                               buffer[6] == 114)
                                return ActivityScope.lockInstance;
                        }
                        break;
                    case (byte)'f':
                        if (length == 5)
                        {
                            if (buffer[0] == 102 && buffer[1] == 97 &&
                                        buffer[2] == 108 && buffer[3] == 115 &&
                                           buffer[4] == 101)
                                return ActivityScope.firstTimer;
                        }
                        break;
                    case (byte)'n':
                        if (length == 4)
                        {
                            if (buffer[0] == 110 && buffer[1] == 117 &&
                                        buffer[2] == 108 && buffer[3] == 108)
                                return ActivityScope.urlToken;
                        }
                        break;
                    case (byte)'o':
                        if (length == 3)
                        {
                            if (buffer[0] == 111 && buffer[1] == 98 &&
                                                  buffer[2] == 106)
                                return ActivityScope.firstWrapper;
                        }
                        break;
                    case (byte)'e':
                        if (length == 6)
                        {
                            if (buffer[0] == 101 && buffer[1] == 110 &&
                                 buffer[2] == 100 && buffer[3] == 111 &&
                                       buffer[4] == 98 && buffer[5] == 106)
                                return ActivityScope.containerAvailable;
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 101 && buffer[1] == 110 &&
                                 buffer[2] == 100 && buffer[3] == 115 &&
                                  buffer[4] == 116 && buffer[5] == 114 &&
                                   buffer[6] == 101 && buffer[7] == 97 &&
                                             buffer[8] == 109)
                                return ActivityScope.containerList;
                        }
                        break;
                    case (byte)'s':
                        if (length == 6)
                        {
                            if (buffer[0] == 115 && buffer[1] == 116 &&
                                 buffer[2] == 114 && buffer[3] == 101 &&
                                       buffer[4] == 97 && buffer[5] == 109)
                                return ActivityScope.parentAddress;
                        }
                        else if (length == 9)
                        {
                            if (buffer[0] == 115 && buffer[1] == 116 &&
                                 buffer[2] == 97 && buffer[3] == 114 &&
                                  buffer[4] == 116 && buffer[5] == 120 &&
                                   buffer[6] == 114 && buffer[7] == 101 &&
                                            buffer[8] == 102)
                                return ActivityScope.lastHandler;
                        }
                        break;
                    case (byte)'x':
                        if (length == 4)
                        {
                            if (buffer[0] == 120 && buffer[1] == 114 &&
                                 buffer[2] == 101 && buffer[3] == 102)
                                return ActivityScope.propStoreEnabled;
                        }
                        break;
                }
            }
            return ActivityScope.parentMessage;
        }

        /// <summary>
        /// Consumes a run of bytes for which ViewConverter.RebuildTreeNode returns true, leaving
        /// the stream positioned on the first byte that fails the test.
        /// </summary>
        internal void EnableView()
        {
            int value = 0;
            do
            {
                value = this.stream.ReadByte();
            } while (ViewConverter.RebuildTreeNode(value));

            // go back over the last character read (it exists because we were already reading from the stream)
            if (value != -1)
                this.stream.Seek(-1, SeekOrigin.Current);
        }

        /// <summary>
        /// Skips the rest of a line: reads up to and including the first LF (10) or CR (13), or to
        /// end of stream. The break byte itself is consumed, so after a CR LF pair the LF is still
        /// left for the next read.
        /// </summary>
        internal void EnableTreeNode()
        {
            int value = 0;

            while (value != -1 && value != 10 && value != 13)
                value = this.stream.ReadByte();
        }

        /// <summary>
        /// Reads a number token into buffer and returns how many bytes it stored. tokenType stays
        /// ActivityScope.activeNode when no '.' appears and becomes ActivityScope.sessionEnabled
        /// once one does. Example: for "-12.5x" the bytes '-', '1', '2', '.', '5' are stored, the
        /// result is 5 with type sessionEnabled, and 'x' is left unread.
        /// </summary>
        internal int SearchReference(byte[] buffer, out ActivityScope tokenType)
        {
            int count = 0;
            tokenType = ActivityScope.activeNode;
            bool isInteger = false;
            bool isReal = false;
            int value = this.stream.ReadByte();

            switch (value)
            {
                case -1:
                    break;
                case (int)'.':
                    buffer[count++] = (byte)value;
                    tokenType = ActivityScope.sessionEnabled;
                    isReal = true;
                    break;
                case (int)'-':
                case (int)'+':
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
                    buffer[count++] = (byte)value;
                    isInteger = true;
                    break;
                // A byte that cannot start a number is pushed back so the caller still sees it;
                // the result is then 0 bytes with type activeNode, as it is at end of stream.
                default:
                    this.stream.Seek(-1, SeekOrigin.Current);
                    break;
            }

            // Integer part: digits and sign bytes are kept in any position; a '.' is kept and ends
            // this loop so the fraction loop below takes over. Both loops also stop once buffer is
            // full, leaving any remaining digits in the stream.
            if (isInteger)
            {
                bool done = false;
                while (count < buffer.Length)
                {
                    value = this.stream.ReadByte();
                    switch (value)
                    {
                        case -1:
                            done = true;
                            break;
                        case (int)'.':
                            buffer[count++] = (byte)value;
                            isReal = true;
                            tokenType = ActivityScope.sessionEnabled;
                            done = true;
                            break;
                        case (int)'+':
                        case (int)'-':
                            buffer[count++] = (byte)value;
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
                            buffer[count++] = (byte)value;
                            break;
                        default:
                            this.stream.Seek(-1, SeekOrigin.Current);
                            done = true;
                            break;
                    }
                    if (done)
                        break;
                }
            }

            if (isReal)
            {
                bool done = false;
                while (count < buffer.Length)
                {
                    value = this.stream.ReadByte();
                    switch (value)
                    {
                        case -1:
                            done = true;
                            break;
                        // In the fraction part a '-' is consumed and dropped, not stored, and a
                        // '+' ends the token.
                        case (int)'-':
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
                            buffer[count++] = (byte)value;
                            break;
                        // The ending byte is pushed back so it starts the next token.
                        default:
                            this.stream.Seek(-1, SeekOrigin.Current);
                            done = true;
                            break;
                    }
                    if (done)
                        break;
                }
            }

            return count;
        }

        /// <summary>
        /// Reads a regular token until whitespace (0, 9, 10, 12, 13, 32), a delimiter, end of
        /// stream or a full buffer, and returns the number of bytes stored. The ending whitespace
        /// or delimiter is pushed back. SplitWindow uses this both after '/' and for bare words it
        /// then classifies.
        /// </summary>
        internal int QuoteAspect(byte[] buffer)
        {
            int count = 0;
            bool done = false;

            while (count < buffer.Length)
            {
                int value = this.stream.ReadByte();

                switch (value)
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
                        this.stream.Seek(-1, SeekOrigin.Current);
                        done = true;
                        break;
                    // A '#' followed by two hex digits is stored as the one byte they encode, e.g.
                    // "#41" gives (4 << 4) + 1 = 65. When either following byte is not a hex
                    // digit, '#' and the bytes already read are stored as they are and nothing is
                    // pushed back.
                    case (int)'#':
                        bool readSecond = true;
                        int high = -1;
                        int low = -1;
                        int first = this.stream.ReadByte();
                        if (first == -1)
                        {
                            buffer[count++] = (byte)'#';
                            buffer[count++] = (byte)first;
                            done = true;
                        }
                        else if (UpdateDrive(first))
                        {
                            high = DetachPage(first) << 4;
                        }
                        else
                        {
                            buffer[count++] = (byte)'#';
                            buffer[count++] = (byte)first;
                            // The first byte after '#' was not a hex digit, so no second byte is
                            // read.
                            readSecond = false;
                        }

                        if (!done && readSecond)
                        {
                            int second = this.stream.ReadByte();
                            if (second == -1)
                            {
                                buffer[count++] = (byte)'#';
                                buffer[count++] = (byte)first;
                                done = true;
                            }
                            else if (UpdateDrive(second))
                            {
                                low = DetachPage(second);
                            }
                            else
                            {
                                buffer[count++] = (byte)'#';
                                buffer[count++] = (byte)first;
                                buffer[count++] = (byte)second;
                            }
                        }

                        // high and low are both set only when both bytes after '#' were hex
                        // digits.
                        if (!done && high != -1 && low != -1)
                            buffer[count++] = (byte)(high + low);
                        break;
                    default:
                        buffer[count++] = (byte)value;
                        break;
                }
                if (done)
                    break;
            }
            return count;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' the caller has already consumed, which is why
        /// depth starts at 1. Inner parentheses are stored as data, and the string ends at the ')'
        /// that brings depth back to 0 or at end of stream; the closing ')' is not stored. The
        /// stored byte count is returned from length.
        /// </summary>
        internal int ExitBookmark(byte[] buffer)
        {
            int count = 0;
            int length = 0;
            int depth = 1;
            int octal = 0;
            int value = 0;

            while (count < buffer.Length)
            {
                value = this.stream.ReadByte();
                switch (value)
                {
                    case -1:
                        // Setting count to buffer.Length ends the while loop; the real byte count
                        // has been saved in length first.
                        length = count;
                        count = buffer.Length;
                        break;
                    case (int)')':
                        depth--;
                        if (depth == 0)
                        {
                            length = count;
                            count = buffer.Length;
                        }
                        else
                        {
                            buffer[count++] = (byte)value;
                        }
                        break;
                    case (int)'(':
                        depth++;
                        buffer[count++] = (byte)value;
                        break;
                    // The byte after a backslash never changes depth, so an escaped ')' is stored
                    // without ending the string.
                    case (int)'\\':
                        value = this.stream.ReadByte();
                        switch (value)
                        {
                            case -1:
                                length = count;
                                count = buffer.Length;
                                break;
                            // A backslash before a line break is a line continuation: LF, CR or CR
                            // LF are dropped and nothing is stored. For CR the next byte is read
                            // to swallow an LF, and any other byte is pushed back.
                            case (int)'\n':
                                break;
                            case (int)'\r':
                                value = this.stream.ReadByte();
                                if (value != (int)'\n' && value != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;
                            case (int)'n':
                                buffer[count++] = 10;
                                break;
                            case (int)'r':
                                buffer[count++] = 13;
                                break;
                            case (int)'t':
                                buffer[count++] = 9;
                                break;
                            case (int)'b':
                                buffer[count++] = 8;
                                break;
                            case (int)'f':
                                buffer[count++] = 12;
                                break;
                            // Up to three digit bytes are combined in base 8, e.g. "\101" gives 1,
                            // then 1 * 8 + 0 = 8, then 8 * 8 + 1 = 65. A byte that ends the run
                            // early is pushed back, and the (byte) cast keeps only the low 8 bits
                            // of the sum.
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
                                octal = value - 48;
                                value = this.stream.ReadByte();
                                if (value >= (int)'0' && value <= (int)'9')
                                {
                                    octal = octal * 8 + value - 48;
                                    value = this.stream.ReadByte();
                                    if (value >= (int)'0' && value <= (int)'9')
                                    {
                                        octal = octal * 8 + value - 48;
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
                                buffer[count++] = (byte)octal;
                                break;
                            // Any other escaped byte, such as a backslash or '(', is stored as
                            // itself.
                            default:
                                buffer[count++] = (byte)value;
                                break;
                        }
                        break;
                    default:
                        buffer[count++] = (byte)value;
                        break;
                }
            }
            return length;
        }

        /// <summary>
        /// Reads a hex string after its opening '&lt;' until '&gt;' or end of stream, packing each
        /// pair of hex digits into one byte, e.g. "4 1&gt;" yields the single byte 0x41. Bytes that
        /// are not hex digits, such as whitespace, are skipped without breaking a pair. A final
        /// unpaired digit stays in high and is never stored, so "414&gt;" yields one byte.
        /// </summary>
        internal int ProcessGroup(byte[] buffer)
        {
            int count = 0;
            int value = 0;
            // low/high nibble switch
            bool lowNibble = false;
            // value of the high nibble
            int high = 0;
            int length = 0;
            while (count < buffer.Length)
            {
                value = this.stream.ReadByte();
                switch (value)
                {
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
                    case (int)'A':
                    case (int)'B':
                    case (int)'C':
                    case (int)'D':
                    case (int)'E':
                    case (int)'F':
                    case (int)'a':
                    case (int)'b':
                    case (int)'c':
                    case (int)'d':
                    case (int)'e':
                    case (int)'f':
                        if (lowNibble)
                        {
                            buffer[count] = (byte)(high * 16 + DetachPage(value));
                            count++;
                        }
                        else
                        {
                            high = DetachPage(value);
                        }
                        // switch
                        lowNibble = !lowNibble;
                        break;
                    case -1:
                    case (int)'>':
                        length = count;
                        count = buffer.Length;
                        break;
                }
            }
            return length;
        }

        /// <summary>
        /// Reads the next token: skips whitespace and comments, then dispatches on the first byte.
        /// Delimiters return length 0 with their type; strings, hex strings, names, numbers and
        /// keywords fill buffer through the helpers and return their byte count. End of stream
        /// gives ActivityScope.managerID with length 0.
        /// </summary>
        internal int SplitWindow(byte[] buffer, out ActivityScope tokenType)
        {
            int length = 0;
            int value = 0;
            bool reading = true;

            while (reading)
            {
                value = this.stream.ReadByte();
                switch (value)
                {
                    case -1:
                        tokenType = ActivityScope.managerID;
                        return length;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    // The first whitespace byte has been consumed here; EnableView skips the rest
                    // of the run and the loop reads again.
                    case (int)' ':
                        EnableView();
                        break;
                    // A comment runs to the end of its line; it is skipped and reading continues
                    // with the next token.
                    case (int)'%':
                        EnableTreeNode();
                        break;
                    case (int)'/':
                        length = QuoteAspect(buffer);
                        tokenType = ActivityScope.currentVersion;
                        return length;
                    case (int)'(':
                        length = ExitBookmark(buffer);
                        tokenType = ActivityScope.reasonPosition;
                        return length;
                    // A ')' outside a string, like a '>' not followed by another '>', ends the
                    // loop and the method returns -1 with type firstData.
                    case (int)')':
                        tokenType = ActivityScope.firstData;
                        reading = false;
                        break;
                    // "<<" gives firstVersion with length 0. Otherwise the byte after '<' is
                    // pushed back so ProcessGroup reads it, and the result gets the same type,
                    // reasonPosition, as a literal string.
                    case (int)'<':
                        value = this.stream.ReadByte();
                        if (value == (int)'<')
                        {
                            tokenType = ActivityScope.firstVersion;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = ProcessGroup(buffer);
                            tokenType = ActivityScope.reasonPosition;
                        }
                        return length;
                    // A single '>' also consumes the byte after it, which is not pushed back.
                    case (int)'>':
                        value = this.stream.ReadByte();
                        if (value == (int)'>')
                        {
                            tokenType = ActivityScope.currentManager;
                            return length;
                        }
                        else
                        {
                            tokenType = ActivityScope.firstData;
                            reading = false;
                        }
                        break;
                    case (int)'[':
                        tokenType = ActivityScope.nextLog;
                        return length;
                    case (int)']':
                        tokenType = ActivityScope.wrapperID;
                        return length;
                    case (int)'{':
                        tokenType = ActivityScope.propStoreMap;
                        return length;
                    case (int)'}':
                        tokenType = ActivityScope.outputInitialized;
                        return length;
                    // The first byte is pushed back so SearchReference keeps it in the token and
                    // uses it to choose between integer and real.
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
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = SearchReference(buffer, out tokenType);
                        return length;
                    // Any other byte begins a word: it is pushed back, read as a regular token and
                    // classified by RebuildTreeNode, so an unknown word gets parentMessage.
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = QuoteAspect(buffer);
                        tokenType = RebuildTreeNode(buffer, length);
                        return length;
                }
            }
            tokenType = ActivityScope.firstData;
            return -1;
        }
    }

    /// <summary>
    /// Turns coded sample blocks from the wrapped PartitionManager into scaled samples, either
    /// shifting magnitudes down in the reversible case or multiplying them by a step size.
    /// </summary>
    internal class MenuItemEventArgs : PartitionConverter
    {
        internal const char syncObjectID = 'Q';

        private readonly DatabaseSite componentTransformSpec;
        /// <summary>
        /// Per-component exponent values used in the step size; within this class they are assigned
        /// only by ExitXmlFile and UncheckToolbox, as uri itself or as
        /// StreamTable.DisconnectAssistant(uri, mode, null).
        /// </summary>
        internal int[] sessionToken;
        internal PartitionManager nameSet;
        /// <summary>
        /// Per-component values from the constructor; the constructor checks that there is one per
        /// component of the source.
        /// </summary>
        internal int[] uri;

        private readonly TemplateStack waveletFilterSpec;
        /// <summary>
        /// Kept between calls and passed back to nameSet.CleanConfig, which returns the block that
        /// is used as input for type 4 output.
        /// </summary>
        private DiskSite inputBlock;
        /// <summary>
        /// Set from block.UnregisterAddin at the start of each CleanConfig; as the casts show, 3
        /// selects int[] samples and 4 selects double[] samples.
        /// </summary>
        private int outputDataType;
        private readonly ServerStack stepSizeSpec;
        private readonly ConfigCollection quantTypeSpec;

        /// <summary>
        /// Throws ArgumentException unless rangeBits has exactly source.CleanBitmap entries, then
        /// keeps the four spec objects from decoderSpecs that the tile and block methods read.
        /// </summary>
        internal MenuItemEventArgs(PartitionManager source, int[] rangeBits, TextFileManager decoderSpecs) : base(source)
        {
            if (rangeBits.Length != source.CleanBitmap)
            {
                throw new System.ArgumentException(FunctionProvider.UpdateDrive(515243));
            }

            this.nameSet = source;
            this.uri = rangeBits;
            this.componentTransformSpec = decoderSpecs.sessionEnabled;
            this.waveletFilterSpec = decoderSpecs.currentManager;
            this.stepSizeSpec = decoderSpecs.parentMessage;
            this.quantTypeSpec = decoderSpecs.managerID;
        }

        internal virtual int EnableTemplate
        {
            get
            {
                return this.nameSet.EnableTemplate;
            }
        }

        internal virtual int SaveFunction
        {
            get
            {
                return this.nameSet.SaveFunction;
            }
        }

        /// <summary>
        /// Returns 0 for every component.
        /// </summary>
        internal int NavigateResource(int component)
        {
            return 0;
        }

        internal WindowEventArgs CleanImage(int component, int row, int column, ServerEditor subband, WindowEventArgs block)
        {
            return this.CleanConfig(component, row, column, subband, block);
        }

        /// <summary>
        /// Fills block for one component, position and subband. For type 3 the int block from
        /// nameSet is rescaled in place; for type 4 ints are read from inputBlock and written as
        /// doubles into block's own buffer. Samples are sign-magnitude: bit 31 marks a negative
        /// value and the low 31 bits hold the magnitude, so each is decoded as temp or -(temp &amp;
        /// 0x7fffffff).
        /// </summary>
        internal WindowEventArgs CleanConfig(int component, int row, int column, ServerEditor subband, WindowEventArgs block)
        {
            int t, i, w;
            int temp = 0;
            double step;
            int k;
            int pend;
            bool reversible = this.quantTypeSpec.DeployEmulator(this.sessionEnabled, component);
            bool derived = this.quantTypeSpec.GenerateTemplate(this.sessionEnabled, component);
            DirectorySerializer stepParams = (DirectorySerializer)this.stepSizeSpec.CopyVector(this.sessionEnabled, component);
            this.outputDataType = block.UnregisterAddin;

            // Reversible data is accepted only for int output; any other output type throws.
            if (reversible)
            {
                if (this.outputDataType != 3)
                {
                    throw new System.ArgumentException(FunctionProvider.UpdateDrive(514899));
                }
            }

            int[] intData = null;
            double[] floatData = null;
            int[] inputData = null;

            switch (this.outputDataType)
            {
                case 3:
                    block = this.nameSet.CleanImage(component, row, column, subband, block);
                    intData = (int[])block.UncheckDatabase;
                    break;
                // The output block takes its geometry from inputBlock but is dense, so its start
                // offset firstWrapper is 0 and its row stride urlToken equals the width
                // lockInstance.
                case 4:
                    this.inputBlock = (DiskSite)(object)this.nameSet.CleanConfig(component, row, column, subband, this.inputBlock);

                    inputData = this.inputBlock.IncreasePartition;
                    block.parentAddress = this.inputBlock.parentAddress;
                    block.containerList = this.inputBlock.containerList;
                    block.lockInstance = this.inputBlock.lockInstance;
                    block.firstTimer = this.inputBlock.firstTimer;
                    block.firstWrapper = 0;
                    block.urlToken = block.lockInstance;
                    block.containerAvailable = this.inputBlock.containerAvailable;

                    floatData = (double[])block.UncheckDatabase;
                    // The existing double buffer is reused when it holds at least width * height
                    // entries; otherwise a new one is created and stored back in the block.
                    if (floatData == null || floatData.Length < block.lockInstance * block.firstTimer)
                    {
                        floatData = new double[block.lockInstance * block.firstTimer];
                        block.UncheckDatabase = floatData;
                    }
                    break;
            }

            int magnitudeBits = subband.outputInitialized;

            // Reversible case: the magnitude is moved down by 31 - magnitudeBits and the sign
            // restored. With magnitudeBits 10 the shift is 21, so 3 << 21 becomes 3, and the same
            // magnitude with bit 31 set becomes -3.
            if (reversible)
            {
                int shift = 31 - magnitudeBits;
                if (intData != null)
                {
                    w = intData.Length - 1;
                    for (i = w; i >= 0; i--)
                    {
                        temp = intData[i];
                        intData[i] = temp >= 0 ? (temp >> shift) : -((temp & 0x7fffffff) >> shift);
                    }
                }
            }
            else
            {
                // In the derived case every subband uses the single base value [0][0] and its
                // exponent is adjusted by the root resolution level of the tile component minus
                // subband.containerAvailable; otherwise the base value is chosen by
                // subband.propStoreEnabled and subband.parentMessage.
                if (derived)
                {
                    int rootResolutionLevel = this.nameSet.ReduceResource(this.EditTemplate, component).propStoreEnabled;
                    step = stepParams.syncObjectID[0][0] *
                        (1L << (this.sessionToken[component] + subband.firstTimer + rootResolutionLevel - subband.containerAvailable));
                }
                else
                {
                    step = stepParams.syncObjectID[subband.propStoreEnabled][subband.parentMessage] *
                        (1L << (this.sessionToken[component] + subband.firstTimer));
                }
                int shift = 31 - magnitudeBits;
                // Dividing the step by 2^shift lets the unshifted magnitude be multiplied
                // directly: a step of 128 with shift 21 becomes 128 / 2097152, so the magnitude 3
                // << 21 yields 3 * 128 = 384.
                step /= (1 << shift);

                switch (this.outputDataType)
                {
                    case 3:
                        if (intData != null)
                        {
                            w = intData.Length - 1;
                            for (i = w; i >= 0; i--)
                            {
                                temp = intData[i];
                                intData[i] = (int)((temp >= 0 ? temp : -(temp & 0x7fffffff)) * step);
                            }
                        }
                        break;
                    case 4:
                        int width = block.lockInstance;
                        int height = block.firstTimer;
                        k = width * height - 1;
                        // pend indexes the last sample of the last row in inputData, which starts
                        // at firstWrapper and has row stride urlToken; k indexes the same sample
                        // in the dense output, and t is the first output index of the current row.
                        pend = this.inputBlock.firstWrapper + (height - 1) * this.inputBlock.urlToken + width - 1;
                        t = width * (height - 1);

                        // write sample data line by line, starting with the last line
                        while (k >= 0)
                        {
                            while (k >= t)
                            {
                                if (inputData != null)
                                {
                                    temp = inputData[pend];
                                }
                                if (floatData != null)
                                {
                                    floatData[k] = (temp >= 0 ? temp : -(temp & 0x7fffffff)) * step;
                                }
                                pend--;
                                k--;
                            }
                            // next line
                            pend -= (this.inputBlock.urlToken - width);
                            t -= width;
                        }
                        break;
                }
            }

            return block;
        }

        /// <summary>
        /// Reads sessionToken, so it needs ExitXmlFile or UncheckToolbox to have run first.
        /// </summary>
        internal virtual int DisposeDomain(int component)
        {
            return this.sessionToken[component];
        }

        internal override ServerEditor ReduceResource(int tileIndex, int component)
        {
            return this.nameSet.ReduceResource(tileIndex, component);
        }

        /// <summary>
        /// Moves the wrapped source to tile (tileX, tileY), stores the current tile index in
        /// sessionEnabled and chooses sessionToken from the component transform spec of that tile.
        /// When the spec is non-zero, the mode comes from the wavelet filter flags of the first
        /// three components at most: all three true give mode 1, all false give mode 2, and a mix
        /// throws. With fewer than three components trans cannot reach 3, so any true flag throws.
        /// </summary>
        internal override void ExitXmlFile(int tileX, int tileY)
        {
            this.nameSet.ExitXmlFile(tileX, tileY);
            this.sessionEnabled = this.EditTemplate;
            int correction;
            if ((int)this.componentTransformSpec.EditMemory(this.sessionEnabled) == 0)
            {
                correction = 0;
            }
            else
            {
                int numK = this.nameSet.CleanBitmap > 3 ? 3 : this.nameSet.CleanBitmap;
                int trans = 0;
                for (int k = 0; k < numK; k++)
                {
                    trans += this.waveletFilterSpec.DeployEmulator(this.sessionEnabled, k) ? 1 : 0;
                }
                if (trans == 3)
                {
                    correction = 1;
                }
                else if (trans == 0)
                {
                    correction = 2;
                }
                else
                {
                    throw new System.ArgumentException(FunctionProvider.UpdateDrive(514984) + this.sessionEnabled);
                }
            }
            switch (correction)
            {
                case 0:
                    // Mode 0 makes sessionToken refer to the same array as uri.
                    this.sessionToken = this.uri;
                    break;
                case 1:
                    this.sessionToken = StreamTable.DisconnectAssistant(this.uri, 1, null);
                    break;
                default:    // case 2:
                    this.sessionToken = StreamTable.DisconnectAssistant(this.uri, 2, null);
                    break;
            }
        }

        /// <summary>
        /// Same effect as ExitXmlFile for the current tile, but the mode is taken directly from the
        /// spec value, and any value other than 0, 1 or 2 throws.
        /// </summary>
        internal override void UncheckToolbox()
        {
            this.nameSet.UncheckToolbox();
            this.sessionEnabled = this.EditTemplate;
            switch ((int)this.componentTransformSpec.EditMemory(this.sessionEnabled))
            {
                case 0:
                    this.sessionToken = this.uri;
                    break;
                case 1:
                    this.sessionToken = StreamTable.DisconnectAssistant(this.uri, 1, null);
                    break;
                case 2:
                    this.sessionToken = StreamTable.DisconnectAssistant(this.uri, 2, null);
                    break;
                default:
                    throw new System.ArgumentException(FunctionProvider.UpdateDrive(515130) + this.sessionEnabled);
            }
        }
    }

    internal class ToolboxList : FileResolver
    {
        internal ServerLoader lockInstance;

        internal int firstWrapper;

        internal int containerAvailable;

        internal int urlToken;

        internal int parentAddress;

        internal int syncObjectID;

        internal int currentWrapper;

        /// <summary>
        /// Reads its fields from data through BookmarkResolver: currentWrapper at offset,
        /// containerAvailable at offset + 12, and syncObjectID, parentAddress, lockInstance,
        /// firstWrapper and urlToken all at offset + 4; the base constructor receives offset + 8 as
        /// its fourth argument.
        /// </summary>
        protected internal ToolboxList(int type, byte[] data, int offset) : base(type, data, offset, offset + 8)
        {
            currentWrapper = BookmarkResolver.ResolveConfig(data, offset);
            this.syncObjectID = BookmarkResolver.ResolveConfig(data, offset + 4);
            parentAddress = BookmarkResolver.ResolveConfig(data, offset + 4);
            lockInstance = BookmarkResolver.EnableDialog(data, offset + 4);
            containerAvailable = BookmarkResolver.ResolveConfig(data, offset + 12);
            firstWrapper = BookmarkResolver.ResolveConfig(data, offset + 4);
            urlToken = BookmarkResolver.ResolveConfig(data, offset + 4);
        }
    }

    /// <summary>
    /// Maps integer samples 0 to maxInput to short values through a table built once from a
    /// piecewise curve: a line with slope lockInstance up to currentWrapper, and sessionEnabled *
    /// v^(1/2.4) - activeNode above it.
    /// </summary>
    internal class MethodTable
    {
        internal const double activeNode = 14.025;
        internal const double sessionEnabled = 269.025;
        internal const double syncObjectID = (1.0 / 2.4);
        internal const double currentWrapper = 0.0031308;

        internal const double firstTimer = 12.92;

        internal static readonly double lockInstance = 3294.6;

        /// <summary>
        /// Largest table index; samples are clamped into 0 to maxInput before lookup.
        /// </summary>
        private readonly int maxInput;
        private readonly PathProvider linearValues;
        private readonly short[] lookupTable;

        /// <summary>
        /// Throws unless source.SplitWindow is 0. Entry j comes from linearValues.firstTimer[j], is
        /// rounded half up with floor(x + 0.5), reduced by offset and cast to short. For a value of
        /// 0.5 in the power segment, 269.025 * 0.5^(1/2.4) is about 201.54, minus 14.025 plus 0.5
        /// is about 188.02, so the entry is 188 - offset.
        /// </summary>
        internal MethodTable(MemoryResolver source, int maxValue, int offset)
        {
            if (source.SplitWindow != 0)
            {
                throw new System.ArgumentException(FunctionProvider.UpdateDrive(516516));
            }
            this.maxInput = maxValue;
            this.lookupTable = new short[maxValue + 1];
            linearValues = PathProvider.QuoteAspect(source.urlToken[0], maxValue + 1);
            int j = 0;
            // linear segment
            for (; j <= maxValue && linearValues.firstTimer[j] <= MethodTable.currentWrapper; j++)
            {
                lookupTable[j] = (short)(Math.Floor((MethodTable.lockInstance * linearValues.firstTimer[j]) + 0.5) - offset);
            }
            // power segment
            for (; j <= maxValue; j++)
            {
                lookupTable[j] = (short)(Math.Floor((MethodTable.sessionEnabled * Math.Pow(linearValues.firstTimer[j], MethodTable.syncObjectID)) - MethodTable.activeNode + 0.5) - offset);
            }
        }

        /// <summary>
        /// Copies geometry from source to target, reusing the target's int buffer when it is at
        /// least as long as the source's. Each of firstTimer * lockInstance samples is replaced by
        /// its table entry; values below 0 use entry 0 and values above maxInput use entry
        /// maxInput.
        /// </summary>
        internal virtual void SplitWindow(DiskSite source, DiskSite target)
        {
            int j, x;
            int[] lpt = (int[])source.UncheckDatabase;
            int[] lpt1 = (int[])target.UncheckDatabase;

            if (lpt1 == null || lpt1.Length < lpt.Length)
            {
                lpt1 = new int[lpt.Length];
                target.UncheckDatabase = lpt1;
            }
            target.containerList = source.containerList;
            target.parentAddress = source.parentAddress;
            target.firstTimer = source.firstTimer;
            target.lockInstance = source.lockInstance;

            target.firstWrapper = source.firstWrapper;
            target.urlToken = source.urlToken;

            for (j = 0; j < source.firstTimer * source.lockInstance; j++)
            {
                x = lpt[j];
                if (x < 0)
                    x = 0;
                else if (x > maxInput)
                    x = maxInput;
                lpt1[j] = lookupTable[x];
            }
        }

        /// <summary>
        /// Same mapping for double blocks; the int cast truncates toward zero before clamping, so
        /// 2.9 uses entry 2 and -0.5 uses entry 0.
        /// </summary>
        internal virtual void SplitWindow(ActivatorDesigner source, ActivatorDesigner target)
        {
            int j, x;
            double[] lpt = (double[])source.UncheckDatabase;
            double[] lpt1 = (double[])target.UncheckDatabase;
            if (lpt1 == null || lpt1.Length < lpt.Length)
            {
                lpt1 = new double[lpt.Length];
                target.UncheckDatabase = lpt1;
            }
            target.containerList = source.containerList;
            target.parentAddress = source.parentAddress;
            target.firstTimer = source.firstTimer;
            target.lockInstance = source.lockInstance;

            target.firstWrapper = source.firstWrapper;
            target.urlToken = source.urlToken;

            for (j = 0; j < source.firstTimer * source.lockInstance; j++)
            {
                x = (int)lpt[j];
                if (x < 0)
                    x = 0;
                else if (x > maxInput)
                    x = maxInput;
                lpt1[j] = lookupTable[x];
            }
        }
    }

}
