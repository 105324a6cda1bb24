/*
 * Splits a PdfStream into tokens one at a time, reading bytes and stepping back one byte with Seek
 * whenever it has read past the end of a token. AttachPage is the entry point. It skips whitespace
 * and comments, then looks at the first significant byte and hands off to the name, literal
 * string, hex string or number reader. Each of these fills the caller's buffer and returns how
 * many bytes it wrote. Bare words are read like names and then classified by RegisterAspect. All
 * readers share one stream position, so each call starts exactly where the previous one stopped.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Represents PDF object token reader class.
    /// </summary>
    internal class BuilderOptions
    {
        /// <summary>
        /// The only state. Every reader advances this stream's position, and the Seek(-1, Current)
        /// pushbacks need the stream to allow stepping back one byte.
        /// </summary>
        private PdfStream stream;

        /// <summary>
        /// Initializes new instance of BuilderOptions class.
        /// </summary>
        /// <param name="stream">Input Stream.</param>
        internal BuilderOptions(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True for the bytes 0-9, A-F and a-f; any other value, including -1 for end of stream,
        /// gives false.
        /// </summary>
        internal static bool PrintGroup(int ch)
        {
            return (ch >= '0' && ch <= '9') ||
                   (ch >= 'A' && ch <= 'F') ||
                   (ch >= 'a' && ch <= 'f');
        }

        /// <summary>
        /// Converts one hex digit byte to its value, so 'c' gives 12 and '7' gives 7. Any byte that
        /// is not a hex digit yields 0, so callers must test the byte first.
        /// </summary>
        internal static int SplitEmulator(int ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                return ch - '0';
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                return ch - 'A' + 10;
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                return ch - 'a' + 10;
            }
            return 0;
        }

        /// <summary>
        /// Classifies the first pos bytes of data as one of a fixed set of keywords. It switches on
        /// the first byte, then matches the exact length and every letter. For example, pos 4 with
        /// "null" gives generatorInstance, while "nul" or "nulls" fall through. An empty word or
        /// any unmatched word returns parentMessage.
        /// </summary>
        internal static ActivityResolver RegisterAspect(byte[] data, int pos)
        {
            // Default result, kept when pos is 0 or no keyword matches.
            ActivityResolver spid = ActivityResolver.parentMessage;

            if (pos > 0)
            {
                switch (data[0]) // first char
                {
                    case (byte)'R':
                        // Length is checked first, so a longer word that merely begins with R
                        // stays parentMessage.
                        if (pos == 1 && data[0] == 'R')
                        {
                            spid = ActivityResolver.categoryHeader;
                        }
                        break;
                    case (byte)'t':
                        if (pos == 4 && data[0] == 't' && data[1] == 'r' && data[2] == 'u' && data[3] == 'e')
                        {
                            spid = ActivityResolver.propStoreHeader;
                        }
                        else if (pos == 7 && data[0] == 't' && data[1] == 'r' && data[2] == 'a' && data[3] == 'i' && data[4] == 'l' && data[5] == 'e' && data[6] == 'r')
                        {
                            spid = ActivityResolver.pathMap;
                        }
                        break;
                    case (byte)'f':
                        if (pos == 5 && data[0] == 'f' && data[1] == 'a' && data[2] == 'l' && data[3] == 's' && data[4] == 'e')
                        {
                            spid = ActivityResolver.childSyncObject;
                        }
                        break;
                    case (byte)'n':
                        if (pos == 4 && data[0] == 'n' && data[1] == 'u' && data[2] == 'l' && data[3] == 'l')
                        {
                            spid = ActivityResolver.generatorInstance;
                        }
                        break;
                    case (byte)'o':
                        if (pos == 3 && data[0] == 'o' && data[1] == 'b' && data[2] == 'j')
                        {
                            spid = ActivityResolver.propStoreSet;
                        }
                        break;
                    case (byte)'e':
                        if (pos == 6 && data[0] == 'e' && data[1] == 'n' && data[2] == 'd' && data[3] == 'o' && data[4] == 'b' && data[5] == 'j')
                        {
                            spid = ActivityResolver.cancelToken;
                        }
                        else if (pos == 9 && data[0] == 'e' && data[1] == 'n' && data[2] == 'd' && data[3] == 's' && data[4] == 't' && data[5] == 'r' && data[6] == 'e' && data[7] == 'a' && data[8] == 'm')
                        {
                            spid = ActivityResolver.syncObjectSet;
                        }
                        break;
                    case (byte)'s':
                        if (pos == 6 && data[0] == 's' && data[1] == 't' && data[2] == 'r' && data[3] == 'e' && data[4] == 'a' && data[5] == 'm')
                        {
                            spid = ActivityResolver.keywordsPosition;
                        }
                        else if (pos == 9 && data[0] == 's' && data[1] == 't' && data[2] == 'a' && data[3] == 'r' && data[4] == 't' && data[5] == 'x' && data[6] == 'r' && data[7] == 'e' && data[8] == 'f')
                        {
                            spid = ActivityResolver.fontHandle;
                        }
                        break;
                    case (byte)'x':
                        if (pos == 4 && data[0] == 'x' && data[1] == 'r' && data[2] == 'e' && data[3] == 'f')
                        {
                            spid = ActivityResolver.firstFont;
                        }
                        break;
                }
            }

            return spid;
        }

        /// <summary>
        /// Skips bytes for as long as QueueService.RegisterAspect accepts them. It then steps back
        /// one byte, so the first rejected byte is read again by the next reader.
        /// </summary>
        internal void CheckToolbox()
        {
            int ch;
            do
            {
                ch = stream.ReadByte();
            } while (QueueService.RegisterAspect(ch));

            // At end of stream there is no extra byte to push back, so the position is left as it
            // is.
            if (ch != -1)
            {
                stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Discards the rest of a comment line. Reading stops after consuming LF, CR or end of
        /// stream, so the terminator is dropped too. With CR LF only the CR is eaten, and the LF is
        /// left for the next whitespace skip.
        /// </summary>
        internal void UncheckAssistant()
        {
            int ch;
            do
            {
                ch = stream.ReadByte();
                if (ch == '\n')
                {
                    break;
                }
            } while (ch != '\r' && ch != -1);
        }

        /// <summary>
        /// Reads a number into data and returns its length. Traced on "-12.5 ": '-' starts the
        /// integer part, '1' and '2' follow, and '.' switches to the fraction part. '5' is then
        /// added and the space is pushed back, so 5 bytes "-12.5" are returned with urlEnabled.
        /// </summary>
        internal int ViewImage(byte[] data, out ActivityResolver spid)
        {
            int pos = 0;

            // Kind for an integer; reading a decimal point replaces it with urlEnabled.
            spid = ActivityResolver.parentUserData;

            bool isReal = false;
            bool isSigned = false;

            // The first byte decides the phase. A leading '.' jumps straight to the fraction loop,
            // and a sign or digit goes to the integer loop. Anything else is pushed back, so the
            // call returns 0 bytes.
            int ch = stream.ReadByte();
            if (ch != -1)
            {
                switch (ch)
                {
                    case '.':
                        data[pos++] = (byte)ch;
                        spid = ActivityResolver.urlEnabled;
                        isReal = true;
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
                        data[pos++] = (byte)ch;
                        isSigned = true;
                        break;
                    default:
                        stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (isSigned)
            {
                bool done = false;

                // Integer loop, bounded by the buffer size. Signs are stored wherever they appear,
                // and the first byte that is not a digit, sign or point is pushed back for the
                // next token.
                while (pos < data.Length)
                {
                    ch = stream.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
                            // The point is stored and ends this loop; because isReal is now set,
                            // the fraction loop below carries on from here.
                            case '.':
                                data[pos++] = (byte)ch;
                                spid = ActivityResolver.urlEnabled;
                                isReal = true;
                                done = true;
                                break;
                            case '+':
                            case '-':
                                data[pos++] = (byte)ch;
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
                                data[pos++] = (byte)ch;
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
                bool done = false;

                // Fraction loop: only digits are stored, a '-' is read and dropped, and any other
                // byte is pushed back and ends the number.
                while (pos < data.Length)
                {
                    ch = stream.ReadByte();
                    if (ch != -1)
                    {
                        switch (ch)
                        {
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
                                data[pos++] = (byte)ch;
                                break;
                            case '-':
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

            return pos;
        }

        /// <summary>
        /// Stores one byte at pos and advances pos, only while data still has room.
        /// </summary>
        private static void AppendByte(byte[] data, ref int pos, int value)
        {
            if (pos < data.Length)
            {
                data[pos++] = (byte)value;
            }
        }

        /// <summary>
        /// Reads a name or bare word into data and returns how many bytes it wrote. AttachPage
        /// calls it after consuming a slash, or with the stream backed up to a word's first byte.
        /// It stops at end of stream, when the buffer is full, or at a delimiter or whitespace
        /// byte, which is pushed back so the caller sees it next. A '#' followed by two hex digits
        /// becomes one byte: "#41" gives (4 &lt;&lt; 4) + 1 = 65.
        /// </summary>
        internal int CloneDirectory(byte[] data)
        {
            int pos = 0;
            bool done = false;
            while (pos < data.Length)
            {
                int ch = stream.ReadByte();
                switch (ch)
                {
                    case -1: // EOF;
                        done = true;
                        break;

                    case '/':
                    case '<':
                    case '>':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                    case ')':
                    case '(':
                    case '%':
                    case 0: // Null character returned by PdfStream
                    case ' ':
                    case '\t':
                    case '\n':
                    case '\r':
                    case '\f':
                        done = true;
                        stream.Seek(-1, SeekOrigin.Current);
                        break;

                    case '#':
                        // badencode stays true while the escape still looks like two hex digits.
                        // cha holds the high digit already shifted left by four, and ch the low
                        // digit. Both must be set for the combined byte to be stored.
                        bool badencode = true;
                        int cha = -1;
                        ch = -1;
                        int ch2 = stream.ReadByte();
                        switch (ch2)
                        {
                            case -1:
                                AppendByte(data, ref pos, '#');
                                AppendByte(data, ref pos, ch2);
                                done = true;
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
                                cha = (ch2 - 48) << 4;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                cha = (ch2 - 'a' + 10) << 4;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                cha = (ch2 - 'A' + 10) << 4;
                                break;
                            // When the byte after '#' is not a hex digit, both bytes are kept
                            // literally and no second digit is read.
                            default:
                                AppendByte(data, ref pos, '#');
                                AppendByte(data, ref pos, ch2);
                                badencode = false;
                                break;
                        }

                        // End of stream right after '#' ends the name here, skipping the second
                        // digit.
                        if (!done)
                        {
                            if (badencode)
                            {
                                int ch3 = stream.ReadByte();
                                switch (ch3)
                                {
                                    case -1:
                                        AppendByte(data, ref pos, '#');
                                        AppendByte(data, ref pos, ch2);
                                        done = true;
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
                                        ch = ch3 - 48;
                                        break;
                                    case 'a':
                                    case 'b':
                                    case 'c':
                                    case 'd':
                                    case 'e':
                                    case 'f':
                                        ch = ch3 - 'a' + 10;
                                        break;
                                    case 'A':
                                    case 'B':
                                    case 'C':
                                    case 'D':
                                    case 'E':
                                    case 'F':
                                        ch = ch3 - 'A' + 10;
                                        break;
                                    // A non-hex second digit leaves ch at -1, so all three bytes
                                    // are kept literally instead of being combined.
                                    default:
                                        AppendByte(data, ref pos, '#');
                                        AppendByte(data, ref pos, ch2);
                                        AppendByte(data, ref pos, ch3);
                                        break;
                                }
                            }

                            if (!done)
                            {
                                // Only a complete two-digit escape reaches this store; every other
                                // path has already written its literal bytes.
                                if (cha != -1 && ch != -1)
                                {
                                    data[pos++] = (byte)(cha + ch);
                                }
                            }
                        }
                        break;

                    // Ordinary bytes are copied unchanged.
                    default:
                        data[pos++] = (byte)ch;
                        break;
                }

                if (done)
                {
                    break;
                }
            }

            return pos;
        }

        /// <summary>
        /// Reads a literal string body that follows its opening parenthesis and returns its length.
        /// level starts at 1 for the '(' already consumed. Nested pairs are copied, and the ')'
        /// that brings level to 0 ends the string without being stored. For example, "a(b)c)"
        /// yields the 5 bytes a(b)c.
        /// </summary>
        internal int ToggleGroup(byte[] data)
        {
            int pos = 0;
            int endpos = 0;
            int level = 1;

            int number = 0;
            int ch = 0;

            while (pos < data.Length)
            {
                ch = stream.ReadByte();
                switch (ch)
                {
                    case -1: // EOF;
                        endpos = pos;
                        // Setting pos to data.Length is how the loop ends, which is why the length
                        // is kept separately in endpos.
                        pos = data.Length;
                        break;

                    case '(':
                        level++;
                        data[pos++] = (byte)ch;
                        break;

                    case ')':
                        level--;
                        if (level == 0)
                        {
                            endpos = pos;
                            pos = data.Length;
                        }
                        else
                        {
                            data[pos++] = (byte)ch;
                        }
                        break;

                    // Escape sequence: the byte after the backslash is read and translated, so
                    // escaped parentheses are stored without changing level.
                    case '\\':
                        ch = stream.ReadByte();

                        switch (ch)
                        {
                            case -1: // EOF;
                                endpos = pos;
                                pos = data.Length;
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
                                // Up to three digits form an octal code, each step multiplying by
                                // 8: "\101" gives (1*8+0)*8+1 = 65. The first non-digit after the
                                // code is pushed back unless the stream has ended.
                                number = (ch - '0');

                                ch = stream.ReadByte();
                                if (ch >= '0' && ch <= '9')
                                {
                                    number *= 8;
                                    number += (ch - '0');

                                    ch = stream.ReadByte();
                                    if (ch >= '0' && ch <= '9')
                                    {
                                        number *= 8;
                                        number += (ch - '0');
                                    }
                                    else
                                    {
                                        if (ch != -1)
                                        {
                                            stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                }
                                else
                                {
                                    if (ch != -1)
                                    {
                                        stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }

                                data[pos++] = (byte)number;
                                break;

                            // A backslash before a line end joins the lines. CR, LF or CR LF is
                            // consumed and nothing is stored, and a byte after a lone CR is pushed
                            // back.
                            case '\r':
                                ch = stream.ReadByte();
                                if (ch != '\n' && ch != -1)
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                }
                                break;

                            case '\n':
                                break;

                            case 'n':
                                data[pos++] = (byte)'\n';
                                break;

                            case 'r':
                                data[pos++] = (byte)'\r';
                                break;

                            case 't':
                                data[pos++] = (byte)'\t';
                                break;

                            case 'b':
                                data[pos++] = (byte)'\b';
                                break;

                            case 'f':
                                data[pos++] = (byte)'\f';
                                break;

                            case '(':
                                data[pos++] = (byte)'(';
                                break;

                            case ')':
                                data[pos++] = (byte)')';
                                break;

                            case '\\':
                                data[pos++] = (byte)'\\';
                                break;

                            // Any other escaped byte is stored without its backslash.
                            default:
                                data[pos++] = (byte)ch;
                                break;
                        }
                        break;

                    default:
                        data[pos++] = (byte)ch;
                        break;
                }
            }

            return endpos;
        }

        /// <summary>
        /// Reads a hex string body that follows its '&lt;' and returns the byte count. Whitespace
        /// is skipped, and each pair of hex digits becomes one byte, high digit first, so "4a
        /// 42&gt;" gives 74 and 66. The closing '&gt;' ends the string and is consumed.
        /// </summary>
        internal int DisableAddin(byte[] data)
        {
            int pos = 0;
            int endpos = 0;

            // first flips with each digit read; while it is true, ch holds the pending high digit.
            bool first = false;
            int ch = 0;

            while (pos < data.Length)
            {
                int i = stream.ReadByte();
                switch (i)
                {
                    case -1: //EOF 
                        endpos = pos;
                        pos = data.Length;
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
                        if (first)
                        {
                            data[pos] = (byte)(ch * 16 + SplitEmulator(i));
                            pos++;
                        }
                        else
                        {
                            ch = SplitEmulator(i);
                        }
                        first = !first;
                        break;

                    case '>':
                        endpos = pos;
                        pos = data.Length;
                        break;

                    // Whitespace needs no action. Bytes matching no case, other than end of stream
                    // and '>', are passed over the same way.
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                        break;
                }
            }

            return endpos;
        }

        /// <summary>
        /// Reads the next token into data and reports its kind in spid. It returns the bytes
        /// written for names, strings, numbers and words, and 0 for the single-byte structural
        /// tokens. Whitespace, null bytes and comments are skipped by looping. The first byte of a
        /// number or bare word is pushed back so the sub-reader sees it, while '/', '(' and '&lt;'
        /// are consumed first.
        /// </summary>
        internal int AttachPage(byte[] data, out ActivityResolver spid)
        {
            int pos = 0;
            int ch = 0;
            bool word = true;

            while (word)
            {
                ch = stream.ReadByte();
                switch (ch)
                {
                    case -1:
                        spid = ActivityResolver.idPosition;
                        return pos;

                    case 0: // Null character returned by PdfStream
                        // A null byte starts a whitespace run just as the whitespace bytes below
                        // do.
                        CheckToolbox();
                        continue;

                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                        CheckToolbox();
                        continue;

                    case '%': // comment
                        UncheckAssistant();
                        continue;

                    case '/': // name object
                        pos = CloneDirectory(data);
                        spid = ActivityResolver.firstPath;
                        return pos;

                    case '(':
                        pos = ToggleGroup(data);
                        spid = ActivityResolver.lastOptions;
                        return pos;

                    // A stray ')' sets versionToken and clears word, so the loop exits and the
                    // method returns -1 instead of a length.
                    case ')':
                        spid = ActivityResolver.versionToken;
                        word = false;
                        continue;

                    case '<': // Dictionary
                        ch = stream.ReadByte();
                        switch (ch)
                        {
                            case '<': // Dictionary
                                // No bytes are stored for "<<"; spid alone carries the token.
                                spid = ActivityResolver.versionPosition;
                                return pos;

                            default: // Hexadecimal string object
                                // A single '<' starts a hex string, so the byte after it is pushed
                                // back for DisableAddin. Hex strings report the same kind,
                                // lastOptions, as literal strings.
                                stream.Seek(-1, SeekOrigin.Current);
                                pos = DisableAddin(data);
                                spid = ActivityResolver.lastOptions;
                                return pos;

                        }

                    case '>':
                        ch = stream.ReadByte();
                        switch (ch)
                        {
                            case '>':
                                spid = ActivityResolver.idInstance;
                                return pos;

                            default:
                                // A lone '>' is handled like a stray ')' and ends with -1.
                                spid = ActivityResolver.versionToken;
                                word = false;
                                continue;
                        }
                    case '[':
                        spid = ActivityResolver.filterSet;
                        return pos;

                    case ']':
                        spid = ActivityResolver.lineID; 
                        return pos;

                    case '{':
                        spid = ActivityResolver.addressInitialized;
                        return pos;

                    case '}':
                        spid = ActivityResolver.previousManager; 
                        return pos;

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
                        // Numbers are pushed back whole so ViewImage can choose between integer
                        // and real from the first byte.
                        stream.Seek(-1, SeekOrigin.Current);
                        pos = ViewImage(data, out spid);
                        return pos;

                    default:
                        // Any other byte starts a bare word, read like a name and then matched
                        // against the keyword list. "obj" gives propStoreSet, and an unknown word
                        // gives parentMessage.
                        stream.Seek(-1, SeekOrigin.Current);
                        pos = CloneDirectory(data);
                        spid = RegisterAspect(data, pos);
                        return pos;
                }
            }

            // Reached only after ')' or a lone '>' has cleared word.
            spid = ActivityResolver.versionToken;
            return -1;
        }
    }
}
