/*
 * Splits a PDF byte stream into tokens. OrderVector is the entry point: it skips whitespace runs
 * and '%' comments, then hands the first significant byte to a reader for names, literal strings,
 * hex strings, numbers or bare keywords, and reports a ConfigTable kind through its out parameter.
 * Each reader fills the caller's byte buffer from index 0 and returns how many bytes are valid,
 * stopping at a delimiter, at end of stream or when the buffer is full. All readers share one
 * stream position and push back a byte they read but do not own with Seek(-1, SeekOrigin.Current),
 * so the stream must be seekable and the next call starts exactly at that byte. SaveQueue maps a
 * bare word to its keyword kind, and FindCondition converts hex digits for the hex string reader.
 */
using System.IO;
using MivaFen.Core;

namespace SeldaZo
{
    /// <summary>
    /// Holds one stream and reads tokens from its current position; nothing is reset between calls,
    /// so each read continues where the last one stopped.
    /// </summary>
    internal class FileTable
    {
        /// <summary>
        /// Returns true only for the 22 ASCII hex digit characters 0-9, A-F and a-f; any other
        /// value, including -1 from a read at end of stream, gives false.
        /// </summary>
        internal static bool DeleteMenu(int queryToken)
        {
            if (queryToken >= '0' && queryToken <= '9'
            || queryToken >= 'A' && queryToken <= 'F'
            || queryToken >= 'a' && queryToken <= 'f')
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Converts one hex digit character to its value 0 to 15, so 'C' and 'c' both give 12. A
        /// non-hex value also gives 0, so callers must check the digit first, as InsertAction does
        /// by calling it only from its hex digit cases.
        /// </summary>
        internal static int FindCondition(int queryToken)
        {
            if (queryToken >= '0' && queryToken <= '9')
            {
                return queryToken - '0';
            }
            
            if (queryToken >= 'A' && queryToken <= 'F')
            {
                return queryToken - 'A' + 10;
            }
            
            if (queryToken >= 'a' && queryToken <= 'f')
            {
                return queryToken - 'a' + 10;
            }

            return 0;
        }

        /// <summary>
        /// The stream every instance method reads from. Parameters in this class reuse the name
        /// queryToken for the token buffer or the byte being tested, so this.queryToken always
        /// means the stream and a bare queryToken means the parameter.
        /// </summary>
        private PdfStream queryToken;
        
        /// <summary>
        /// The stream is kept as given; reads start wherever it is positioned when the first method
        /// is called.
        /// </summary>
        internal FileTable(PdfStream queryToken)
        {
            this.queryToken = queryToken;
        }
        
        /// <summary>
        /// Classifies a bare word held in the first dataInitialized bytes of queryToken as a PDF
        /// keyword. The first byte selects a case, and then the length and every byte must match
        /// exactly, so 'true' gives ConfigTable.nextTimer while 'True' or 'trues' falls through. A
        /// length of 0 returns ConfigTable.firstTimer without touching the buffer. Bytes past
        /// dataInitialized are ignored, which matters because the buffer is reused between tokens.
        /// </summary>
        internal static ConfigTable SaveQueue(byte[] queryToken, int dataInitialized)
        {
            if (dataInitialized > 0)
            {
                byte chapterPosition = queryToken[0];
                switch (chapterPosition)
                {
                    case (byte)'R':
                        // A single 'R', as in an indirect reference such as '12 0 R', maps to
                        // ConfigTable.currentNames.
                        if (dataInitialized == 1
                            && queryToken[0] == (byte)'R')
                        {
                            return ConfigTable.currentNames;
                        }
                        break;
                    case (byte)'t':
                        if (dataInitialized == 4 
                            && queryToken[0] == (byte)'t'
                            && queryToken[1] == (byte)'r'
                            && queryToken[2] == (byte)'u'
                            && queryToken[3] == (byte)'e')
                        {
                            return ConfigTable.nextTimer;
                        }
                        if (dataInitialized == 7 
                            && queryToken[0] == (byte)'t'
                            && queryToken[1] == (byte)'r'
                            && queryToken[2] == (byte)'a'
                            && queryToken[3] == (byte)'i'
                            && queryToken[4] == (byte)'l' 
                            && queryToken[5] == (byte)'e' 
                            && queryToken[6] == (byte)'r')
                        {
                            return ConfigTable.parentNames;
                        }
                        break;
                    case (byte)'f':
                        if (dataInitialized == 5
                            && queryToken[0] == (byte)'f'
                            && queryToken[1] == (byte)'a'
                            && queryToken[2] == (byte)'l'
                            && queryToken[3] == (byte)'s' 
                            && queryToken[4] == (byte)'e')
                        {
                            return ConfigTable.activeValues;
                        }
                        break;
                    case (byte)'n':
                        if (dataInitialized == 4 
                            && queryToken[0] == (byte)'n'
                            && queryToken[1] == (byte)'u'
                            && queryToken[2] == (byte)'l'
                            && queryToken[3] == (byte)'l')
                        {
                            return ConfigTable.filterLength;
                        }
                        break;
                    case (byte)'o':
                        if (dataInitialized == 3
                            && queryToken[0] == (byte)'o'
                            && queryToken[1] == (byte)'b'
                            && queryToken[2] == (byte)'j')
                        {
                            return ConfigTable.queryCount;
                        }
                        break;
                    case (byte)'e':
                        if (dataInitialized == 6
                            && queryToken[0] == (byte)'e'
                            && queryToken[1] == (byte)'n'
                            && queryToken[2] == (byte)'d'
                            && queryToken[3] == (byte)'o'
                            && queryToken[4] == (byte)'b'
                            && queryToken[5] == (byte)'j')
                        {
                            return ConfigTable.managerEnabled;
                        }
                        // 'endobj' and 'endstream' share the prefix 'end', so only the length
                        // decides which of the two checks can match.
                        if (dataInitialized == 9
                            && queryToken[0] == (byte)'e'
                            && queryToken[1] == (byte)'n'
                            && queryToken[2] == (byte)'d'
                            && queryToken[3] == (byte)'s'
                            && queryToken[4] == (byte)'t'
                            && queryToken[5] == (byte)'r'
                            && queryToken[6] == (byte)'e'
                            && queryToken[7] == (byte)'a'
                            && queryToken[8] == (byte)'m')
                        {
                            return ConfigTable.lastSession;
                        }
                        break;
                    case (byte)'s':
                        if (dataInitialized == 6
                            && queryToken[0] == (byte)'s'
                            && queryToken[1] == (byte)'t'
                            && queryToken[2] == (byte)'r'
                            && queryToken[3] == (byte)'e'
                            && queryToken[4] == (byte)'a'
                            && queryToken[5] == (byte)'m')
                        {
                            return ConfigTable.handlerMap;
                        }
                        // 'stream' and 'startxref' both start with 's' and are told apart by their
                        // lengths of 6 and 9.
                        if (dataInitialized == 9
                            && queryToken[0] == (byte)'s'
                            && queryToken[1] == (byte)'t'
                            && queryToken[2] == (byte)'a'
                            && queryToken[3] == (byte)'r'
                            && queryToken[4] == (byte)'t'
                            && queryToken[5] == (byte)'x'
                            && queryToken[6] == (byte)'r'
                            && queryToken[7] == (byte)'e'
                            && queryToken[8] == (byte)'f')
                        {
                            return ConfigTable.rootOptions;
                        }
                        break;
                    case (byte)'x':
                        if (dataInitialized == 4
                            && queryToken[0] == (byte)'x'
                            && queryToken[1] == (byte)'r'
                            && queryToken[2] == (byte)'e'
                            && queryToken[3] == (byte)'f')
                        {
                            return ConfigTable.rootOutput;
                        }
                        break;
                }
            }

            // Reached for length 0, an unknown first byte, or a known first byte whose word does
            // not match.
            return ConfigTable.firstTimer;
        }
        
        /// <summary>
        /// Skips a run of bytes that IconTree.SaveQueue accepts and leaves the stream on the first
        /// byte it rejects. OrderVector calls it after it has already consumed one whitespace byte,
        /// so the skip starts at the byte after that.
        /// </summary>
        internal void InsertAspect()
        {
            int characterCheck;
            bool groupPresent;

            do
            {
                characterCheck = ((Stream)this.queryToken).ReadByte();
                groupPresent = IconTree.SaveQueue(characterCheck);
            } while (groupPresent);
            
            // Only a rejected real byte is pushed back. At -1 the position did not advance, so
            // stepping back would land on a byte that was already consumed.
            if (characterCheck != -1)
            {
                long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
            }
        }
        
        /// <summary>
        /// Consumes the rest of a comment line up to and including the first '\n' or '\r', or up to
        /// end of stream. For a '\r\n' pair only the '\r' is taken, so the '\n' is read next as
        /// whitespace by OrderVector.
        /// </summary>
        internal void EnableFile()
        {
            int nextChar;

            while (true)
            {
                nextChar = ((Stream)this.queryToken).ReadByte();
                if (nextChar == '\n')
                {
                    break;
                }
                else if (nextChar == '\r' || nextChar == -1)
                {
                    break;
                }
            }
        }
        
        // PDF Note: 7.3.3 Numeric Objects
        // PDF Note: 7.3.3 Table 2 Valid number objects
        internal int ListVector(byte[] queryToken, out ConfigTable dataInitialized)
        {
            // Reads a number token into queryToken and returns its length. dataInitialized starts
            // as ConfigTable.queryToken and becomes ConfigTable.dataInitialized once a '.' is
            // stored. The buffer must hold at least one byte, because the first byte is written
            // without a bounds check. A leading sign or digit enters the integer phase, and a '.'
            // (first or later) enters the fraction phase.
            int chunkLength = 0;
            dataInitialized = ConfigTable.queryToken;
            bool endOfBatch = false;
            bool blockHandled = false;
            int nextByte = ((Stream)this.queryToken).ReadByte();

            if (nextByte != -1)
            {
                // If the first byte cannot start a number, it is pushed back and 0 is returned
                // with the integer kind, so the stream position is as it was on entry.
                switch (nextByte)
                {
                    case '.':
                        // A leading '.', as in '.5', goes straight to the fraction phase.
                        queryToken[chunkLength++] = (byte)nextByte;
                        dataInitialized = ConfigTable.dataInitialized;
                        endOfBatch = true;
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
                        queryToken[chunkLength++] = (byte)nextByte;
                        blockHandled = true;
                        break;
                    default:
                        long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        break;
                }
            }

            if (blockHandled)
            {
                bool breakLoop = false;

                // Integer phase: signs and digits are stored wherever they appear, so '1-2' is
                // kept as three bytes. The loop stops on '.', on any other byte (which is pushed
                // back), at end of stream, or when the buffer is full; in that last case the
                // remaining digits stay in the stream.
                while (chunkLength < queryToken.Length)
                {
                    nextByte = ((Stream)this.queryToken).ReadByte();
                    if (nextByte != -1)
                    {
                        switch (nextByte)
                        {
                            case '.':
                                queryToken[chunkLength++] = (byte)nextByte;
                                dataInitialized = ConfigTable.dataInitialized;
                                endOfBatch = true;
                                breakLoop = true;
                                break;
                            case '+':
                            case '-':
                                queryToken[chunkLength++] = (byte)nextByte;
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
                                queryToken[chunkLength++] = (byte)nextByte;
                                break;
                            default:
                                long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back: buffer limit
                                breakLoop = true;
                                break;
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                    if (breakLoop) break;
                }
            }

            // Fraction phase: only digits are stored. A '-' is consumed and dropped without ending
            // the loop, so '1.-5' yields '1.5', while a '+' or any other byte ends the number and
            // is pushed back. For '-12.5x', the bytes '-', '1', '2', '.' and '5' are stored, 'x'
            // is pushed back, and 5 is returned with ConfigTable.dataInitialized.
            if (endOfBatch)
            {
                bool breakLoop = false;

                while (chunkLength < queryToken.Length)
                {
                    nextByte = ((Stream)this.queryToken).ReadByte();
                    if (nextByte != -1)
                    {
                        if (nextByte != '-')
                        {
                            if (nextByte >= '0' && nextByte <= '9')
                            {
                                queryToken[chunkLength++] = (byte)nextByte;
                            }
                            else
                            {
                                long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back: buffer limit
                                breakLoop = true;
                            }
                        }
                    }
                    else
                    {
                        breakLoop = true;
                    }
                    if (breakLoop)
                    {
                        break;
                    }
                }
            }
            
            // The count equals the number of buffer bytes written. With a 4-byte buffer, '123456'
            // returns 4 and leaves '56' unread.
            return chunkLength;
        }
        
        /// <summary>
        /// Writes one byte only if there is room and silently drops it otherwise. The escape
        /// handling in DetachTeltanex uses this so that a multi-byte fallback cannot run past the
        /// buffer.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int length, byte value)
        {
            if (length < buffer.Length)
            {
                buffer[length++] = value;
            }
        }
        
        // PDF Note: 7.3.5 Name Objects
        // PDF Note: 7.3.5 Table 1 Name object syntax rules
        internal int DetachTeltanex(byte[] queryToken)
        {
            // Reads a name's bytes until whitespace, a delimiter, end of stream or a full buffer,
            // and returns how many bytes were stored. OrderVector has either consumed the leading
            // '/' or pushed back the first byte of a bare word, so a '/' is never stored. A '#'
            // followed by two hex digits stores the decoded byte: '/A#42C' stores 'ABC', since
            // 4*16 + 2 = 66.
            int chunkLength = 0;
            bool handleQueue = false;
            
            while (chunkLength < queryToken.Length)
            {
                int nextByte = ((Stream)this.queryToken).ReadByte();
                switch (nextByte)
                {
                    case -1: // end of stream reached

                        handleQueue = true;
                        break;
                    case 0: // null
                    case 9: // horizontal tab '\t'
                    case 10: // line-feed '\n'
                    case 12: // form feed '\f'
                    case 13: // carriage ret '\r'
                    case 32: // space ' '

                        // Whitespace and every delimiter below end the name and are pushed back,
                        // so the next OrderVector call reads them as a token of their own. If the
                        // stream starts on one, 0 bytes are returned.
                        long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'%': // comment

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'/': // object delimeter

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'(':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)')':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'<':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'>':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'[':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)']':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'{':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;
                    case (byte)'}':

                        newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        handleQueue = true;
                        break;

                    case (byte)'#': // start of name object hex char                    

                        // encodedChar stays true while the bytes after '#' may still form an
                        // escape. nextByte2 holds the high digit times 16 and nextByte3 the low
                        // digit; each stays -1 until its digit is read.
                        bool encodedChar = true;
                        int nextByte2 = -1;
                        int nextByte3 = -1;

                        nextByte = ((Stream)this.queryToken).ReadByte();
                        int firstHexChar = nextByte;
                        switch (nextByte)
                        {
                            // End of stream right after '#' ends the name once the handleQueue
                            // checks below run.
                            case -1:
                                AppendByte(queryToken, ref chunkLength, (byte)'#');
                                AppendByte(queryToken, ref chunkLength, (byte)nextByte);
                                handleQueue = true;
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
                                nextByte2 = (nextByte - '0') * 16;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                nextByte2 = (nextByte - 'a' + 10) * 16;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                nextByte2 = (nextByte - 'A' + 10) * 16;
                                break;
                            // A non-hex byte right after '#' keeps both bytes as they are, so '#G'
                            // stores '#G', and no second digit is read.
                            default:
                                AppendByte(queryToken, ref chunkLength, (byte)'#');
                                AppendByte(queryToken, ref chunkLength, (byte)nextByte);
                                encodedChar = false;
                                break;
                        }

                        // Breaking here leaves the '#' case of the outer switch, and the
                        // handleQueue check after that switch ends the read loop.
                        if (handleQueue)
                        {
                            break;
                        }

                        if (encodedChar)
                        {
                            nextByte = ((Stream)this.queryToken).ReadByte();
                            switch (nextByte)
                            {
                                // End of stream after '#' and one hex digit keeps the two bytes
                                // raw, so a truncated '#4' stores '#4'.
                                case -1:
                                    AppendByte(queryToken, ref chunkLength, (byte)'#');
                                    AppendByte(queryToken, ref chunkLength, (byte)firstHexChar);
                                    handleQueue = true;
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
                                    nextByte3 = nextByte - '0';
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    nextByte3 = nextByte - 'a' + 10;
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    nextByte3 = nextByte - 'A' + 10;
                                    break;
                                // A second byte that is not a hex digit keeps all three bytes raw,
                                // so '#4G' stores '#4G'.
                                default:
                                    AppendByte(queryToken, ref chunkLength, (byte)'#');
                                    AppendByte(queryToken, ref chunkLength, (byte)firstHexChar);
                                    AppendByte(queryToken, ref chunkLength, (byte)nextByte);
                                    break;
                            }
                        }

                        if (handleQueue)
                        {
                            break;
                        }

                        // Both digits were read, so their sum is the decoded byte: '#2F' gives
                        // 2*16 + 15 = 47. Nothing is stored here after a raw fallback, because one
                        // of the two digit values is still -1.
                        if (encodedChar && nextByte2 != -1 && nextByte3 != -1)
                        {
                            AppendByte(queryToken, ref chunkLength, (byte)(nextByte2 + nextByte3));
                        }

                        break;

                    default:

                        // Any other byte is part of the name; the loop condition leaves room for
                        // this one unchecked write.
                        queryToken[chunkLength++] = (byte)nextByte;
                        break;
                }
                
                if (handleQueue)
                {
                    break;
                }
            }
            
            return chunkLength;
        }
        
        // PDF Note: 7.3.4.2 Literal Strings
        internal int DeployCommand(byte[] queryToken)
        {
            // Reads a literal string body after the opening '(' has been consumed, which is why
            // parenCount starts at 1. Balanced inner parentheses are stored, and the ')' that
            // brings the count to 0 ends the string without being stored. Setting chunkLength to
            // queryToken.Length only exits the loop, while blockId records the real length. If
            // blockId is still -1, the buffer filled before the string closed and the rest stays
            // in the stream.
            int chunkLength = 0;
            int blockId = -1;
            int parenCount = 1;
            int charValue = 0;
            int nextChar = 0;

            while (chunkLength < queryToken.Length)
            {
                nextChar = ((Stream)this.queryToken).ReadByte();

                switch (nextChar)
                {
                    case -1: // end of file is reached

                        blockId = chunkLength;
                        chunkLength = queryToken.Length;
                        break;

                    case '(':

                        // For the body 'a(b)c)', the inner '(' raises the count to 2 and its ')'
                        // lowers it to 1 and is stored. The last ')' ends the string with 5 bytes
                        // stored.
                        parenCount++;
                        queryToken[chunkLength++] = (byte)nextChar;
                        break;

                    case ')':

                        parenCount--;
                        if (parenCount == 0)
                        {
                            blockId = chunkLength;
                            chunkLength = queryToken.Length;
                        }
                        else
                        {
                            queryToken[chunkLength++] = (byte)nextChar;
                        }
                        break;

                    // Escapes are resolved here, so the buffer holds the string's byte values
                    // rather than its source text.
                    case '\\': // escape character

                        nextChar = ((Stream)this.queryToken).ReadByte();
                        switch (nextChar)
                        {
                            case -1: // end of file is reached

                                blockId = chunkLength;
                                chunkLength = queryToken.Length;
                                break;

                            // A backslash before '\n', '\r' or '\r\n' is a line continuation, and
                            // nothing is stored for it.
                            case '\n': // line break here is ignored, and the string is treated as it were on one line.
                                break;

                            case '\r':

                                // Peeks one byte to see whether the '\r' starts a '\r\n' pair.
                                nextChar = ((Stream)this.queryToken).ReadByte();
                                if (nextChar == '\n' || nextChar == -1)
                                {
                                    // no action needed
                                }
                                else
                                {
                                    // a lone \r is not a line break definition, so the char after it is read again
                                    long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back 
                                }

                                break;

                            case '(':
                                queryToken[chunkLength++] = (byte)'(';
                                break;

                            case ')':
                                queryToken[chunkLength++] = (byte)')';
                                break;

                            case '\\':
                                queryToken[chunkLength++] = (byte)'\\';
                                break;

                            case 'n':
                                queryToken[chunkLength++] = (byte)'\n';
                                break;

                            case 'r':
                                queryToken[chunkLength++] = (byte)'\r';
                                break;

                            case 't':
                                queryToken[chunkLength++] = (byte)'\t';
                                break;

                            case 'b':
                                queryToken[chunkLength++] = (byte)'\b';
                                break;

                            case 'f':
                                queryToken[chunkLength++] = (byte)'\f';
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

                                // octal character read

                                charValue = nextChar - '0';
                                // Up to three digits are read in base 8, so '\101' gives (1*8 +
                                // 0)*8 + 1 = 65, and a shorter run such as '\7x' gives 7 and
                                // pushes 'x' back. The value is cast to byte when it is stored.
                                nextChar = ((Stream)this.queryToken).ReadByte();
                                if (nextChar >= '0' && nextChar <= '9')
                                {
                                    charValue = (charValue * 8) + (nextChar - '0');
                                    nextChar = ((Stream)this.queryToken).ReadByte();
                                    if (nextChar >= '0' && nextChar <= '9')
                                    {
                                        charValue = (charValue * 8) + (nextChar - '0');
                                    }
                                    else if (nextChar != -1)
                                    {
                                        long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back 
                                    }
                                }
                                else if (nextChar != -1)
                                {
                                    long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back 
                                }
                                queryToken[chunkLength++] = (byte)charValue;
                                break;

                            default:

                                // undefined escape sequence, the backslash is dropped and the raw char is output
                                queryToken[chunkLength++] = (byte)nextChar;
                                break;
                        }
                        break;

                    default:

                        queryToken[chunkLength++] = (byte)nextChar;
                        break;
                }
            }

            // blockId is -1 only when the buffer filled first; otherwise it is the length reached
            // at the closing ')' or at end of stream.
            return blockId == -1 ? chunkLength : blockId;
        }
        
        // PDF Note: 7.3.4.3 Hexadecimal Strings
        internal int InsertAction(byte[] queryToken)
        {
            // Reads a hex string body after the opening '<' has been consumed, turning each pair
            // of hex digits into one byte and returning the count. Whitespace and every other
            // non-hex byte are skipped. The string ends at '>' (consumed, not stored) or at end of
            // stream. even is true while a high digit waits in digitInt.
            int chunkLength = 0;
            int blockId = -1;
            bool even = false;
            int digitInt = 0;

            while (chunkLength < queryToken.Length)
            {
                int nextChar = ((Stream)this.queryToken).ReadByte();
                switch (nextChar)
                {
                    case -1: // end of file is reached

                        blockId = chunkLength;
                        chunkLength = queryToken.Length;
                        break;
                    case '>':
                        blockId = chunkLength;
                        chunkLength = queryToken.Length;
                        break;
                    case 13:
                    case 10:
                        // do nothing
                        break;
                    case ' ':
                    case 9: // '\t'
                    case 12: // '\f'
                    case 0:
                        // do nothing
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
                        // This is the second digit of a pair, so '4' then 'F' stores 4*16 + 15 =
                        // 79. A lone final digit, as in '<48 6>', is never stored, so that string
                        // yields one byte.
                        if (even)
                        {
                            queryToken[chunkLength] = (byte)((digitInt * 16) + FileTable.FindCondition(nextChar));
                            chunkLength++;
                        }
                        else
                        {
                            digitInt = FileTable.FindCondition(nextChar);
                        }

                        even = !even;
                        break;
                    default:
                        break;
                }
            }
            
            // As in DeployCommand, blockId is -1 only when the buffer filled before '>'; any
            // pending digits and the '>' then remain unread.
            return blockId == -1 ? chunkLength : blockId;
        }
        
        // PDF Note: 7.3.7 Dictionary Objects
        // PDF Note: 7.3.4.2 Literal Strings
        // PDF Note: 7.3.4.3 Hexadecimal Strings
        internal int OrderVector(byte[] queryToken, out ConfigTable dataInitialized)
        {
            // Returns the next token: its kind through dataInitialized and, for names, strings,
            // numbers and bare words, its bytes in queryToken with their count as the result.
            // Whitespace and comments loop back for another byte. Every other case either returns
            // at once or, for an unmatched ')' or '>', leaves the loop and returns -1 with
            // ConfigTable.generatorList. Only the reader calls set chunkLength, so structural
            // tokens such as '[' or '<<' return 0.
            int chunkLength = 0;
            int nextByte = 0;
            bool continueReading = true;
            
            while (continueReading)
            {
                nextByte = ((Stream)this.queryToken).ReadByte();
                switch (nextByte)
                {
                    // At end of stream chunkLength is still 0. An empty name, a '/' followed by a
                    // space, also returns 0, so callers must use the kind and not the count to
                    // tell the two apart.
                    case -1: // end of file is reached

                        dataInitialized = ConfigTable.reasonSet;
                        return chunkLength;
                    case 0: // null
                    case 9: // horizontal tab '\t'
                    case 10: // line-feed '\n'
                    case 12: // form feed '\f'
                    case 13: // carriage ret '\r'
                    case 32: // space ' '

                        // The byte just read is already consumed, and InsertAspect skips what
                        // follows it.
                        InsertAspect();
                        break;
                    case (byte)'%': // comment

                        // The '%' is consumed here and EnableFile drops the rest of the line, so
                        // comments never reach the caller.
                        EnableFile();
                        break;
                    case (byte)'/': // object delimeter

                        // The '/' is not pushed back, so the name's bytes start after it: '/Type'
                        // gives 'Type' and a count of 4.
                        chunkLength = DetachTeltanex(queryToken);
                        dataInitialized = ConfigTable.managerDisposed;
                        return chunkLength;
                    case (byte)'(': // enter literal string

                        chunkLength = DeployCommand(queryToken);
                        dataInitialized = ConfigTable.lastNode;
                        return chunkLength;
                    case (byte)')': // error recovery

                        dataInitialized = ConfigTable.generatorList;
                        continueReading = false;
                        break;
                    case (byte)'<': // begin hex string or open dictionary

                        // One byte of lookahead tells '<<' from a hex string. For a hex string
                        // that byte is pushed back, because it is already part of the string's
                        // content.
                        nextByte = ((Stream)this.queryToken).ReadByte();
                        if (nextByte == '<') // open dictionary
                        {
                            dataInitialized = ConfigTable.windowCount;
                        }
                        else // begin hex string
                        {
                            ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                            chunkLength = InsertAction(queryToken);
                            dataInitialized = ConfigTable.lastNode;
                        }
                        return chunkLength;
                    case (byte)'>': // close dictionary

                        // A '>>' closes a dictionary, while a lone '>' is treated as a stray byte
                        // and the call ends with -1.
                        nextByte = ((Stream)this.queryToken).ReadByte();
                        if (nextByte == '>')
                        {
                            dataInitialized = ConfigTable.queryMap;
                            return chunkLength;
                        }
                        else // error recovery
                        {
                            dataInitialized = ConfigTable.generatorList;
                            continueReading = false;
                        }
                        break;

                    case (byte)'[':

                        dataInitialized = ConfigTable.versionAvailable;
                        return chunkLength;
                        
                    case (byte)']':

                        dataInitialized = ConfigTable.lockEnabled;
                        return chunkLength;

                    case (byte)'{':

                        dataInitialized = ConfigTable.variableInstance;
                        return chunkLength;

                    case (byte)'}':

                        dataInitialized = ConfigTable.syncObjectCount;
                        return chunkLength;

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
                    case (byte)'-':
                    case (byte)'+':
                    case (byte)'.':

                        // real or integer number token candidate

                        ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back
                        // Because the first byte was pushed back, ListVector reads the sign, digit
                        // or '.' itself and sets the integer or real kind.
                        chunkLength = ListVector(queryToken, out dataInitialized);
                        return chunkLength;

                    default:
                        // Any other byte starts a bare word such as 'true', 'obj' or 'R'. It is
                        // pushed back, read with the same rules as a name body, and classified by
                        // SaveQueue, which gives ConfigTable.firstTimer for words it does not
                        // know.
                        long newPosition = ((Stream)this.queryToken).Seek(-1, SeekOrigin.Current); // seeks back 
                        chunkLength = DetachTeltanex(queryToken);
                        dataInitialized = SaveQueue(queryToken, chunkLength);
                        return chunkLength;
                }
            }

            // Only the stray ')' and lone '>' cases reach this point.
            dataInitialized = ConfigTable.generatorList;
            return -1;
        }
    }
}
