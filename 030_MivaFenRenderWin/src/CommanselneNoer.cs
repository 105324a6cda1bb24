/*
 * Tokenizes PDF syntax read byte by byte from the PdfStream given to the constructor.
 * ExtractMemory skips whitespace and %-comments, then picks a reader from the first significant
 * byte: ReduceMemory for literal strings, JoinBuilder for hex strings, AddOutline for names and
 * bare words, LoadRegistry for numbers. It reports the token kind as a ConnectionSet value. Each
 * reader writes decoded bytes into the caller's buffer, stops at its capacity and returns a
 * length. Readers peek by reading one byte and seeking back, so the stream's position is state
 * that all methods share and advance.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class CommanselneNoer
    {
        /// <summary>
        /// The read position all readers share. Peeking relies on Seek(-1, Current), so the stream
        /// must support seeking.
        /// </summary>
        private PdfStream stream;

        internal CommanselneNoer(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True for ASCII hex digits 0–9, A–F and a–f.
        /// </summary>
        internal static bool NavigateActivity(int value)
        {
            if (value >= 48 && value <= 57 || value >= 65 && value <= 70 || value >= 97 && value <= 102)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Value of a hex digit: 'c' (99) gives 99-97+10=12. Non-hex bytes give 0, so callers check
        /// NavigateActivity first.
        /// </summary>
        internal static int AttachFile(int value)
        {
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
        /// Drops the byte when the buffer is full. AddOutline needs this because one '#' escape can
        /// add up to three bytes in a single loop pass.
        /// </summary>
        private static void AppendByte(byte[] buffer, ref int length, byte value)
        {
            if (length < buffer.Length)
            {
                buffer[length++] = value;
            }
        }

        /// <summary>
        /// Exact match only: the lengths must agree, so the buffer "endstream" never matches
        /// "stream" and the test order in ReduceNetwork does not matter.
        /// </summary>
        private static bool IsKeyword(byte[] buffer, int length, string keyword)
        {
            if (length != keyword.Length)
            {
                return false;
            }
            for (var i = 0; i < length; i++)
            {
                if (buffer[i] != keyword[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a bare word to its ConnectionSet kind. Any word other than the listed keywords
        /// yields colorMap.
        /// </summary>
        internal static ConnectionSet ReduceNetwork(byte[] buffer, int length)
        {
            if (IsKeyword(buffer, length, "R"))
            {
                return ConnectionSet.lineList;
            }
            if (IsKeyword(buffer, length, "true"))
            {
                return ConnectionSet.valuesHandle;
            }
            if (IsKeyword(buffer, length, "trailer"))
            {
                return ConnectionSet.managerCache;
            }
            if (IsKeyword(buffer, length, "false"))
            {
                return ConnectionSet.previousQuery;
            }
            if (IsKeyword(buffer, length, "null"))
            {
                return ConnectionSet.captionInitialized;
            }
            if (IsKeyword(buffer, length, "obj"))
            {
                return ConnectionSet.outputDisposed;
            }
            if (IsKeyword(buffer, length, "endobj"))
            {
                return ConnectionSet.rootSyncObject;
            }
            if (IsKeyword(buffer, length, "endstream"))
            {
                return ConnectionSet.fontCache;
            }
            if (IsKeyword(buffer, length, "stream"))
            {
                return ConnectionSet.activeContainer;
            }
            if (IsKeyword(buffer, length, "startxref"))
            {
                return ConnectionSet.idCache;
            }
            if (IsKeyword(buffer, length, "xref"))
            {
                return ConnectionSet.addressHandle;
            }
            return ConnectionSet.colorMap;
        }

        /// <summary>
        /// Skips whitespace bytes, then seeks back one so the first non-whitespace byte is read
        /// next. At end of data (-1) no byte was consumed, so no seek happens. ExtractMemory calls
        /// this after it has already consumed one whitespace byte.
        /// </summary>
        internal void DisconnectComponent()
        {
            int num;
            bool flag;
            do
            {
                num = stream.ReadByte();
                flag = ActionResolver.ReduceNetwork(num);
            } while (flag);
            if (num != -1)
            {
                stream.Seek(-1L, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips a comment up to the end of its line and consumes the CR or LF that ends it. After
        /// a CR LF pair the LF remains and is later skipped as whitespace.
        /// </summary>
        internal void AllocateRegistry()
        {
            int num;
            do
            {
                num = stream.ReadByte();
                if (num == 10)
                {
                    break;
                }
            } while (num != 13 && num != -1);
        }

        /// <summary>
        /// Reads a number: an integer part of digits and sign bytes, an optional '.', then a
        /// fraction part. tokenType starts as dataSet and becomes keywordsList once a '.' is seen.
        /// The byte that ends the number is pushed back. Example "-12.5 ": '-', '1' and '2' are
        /// stored, '.' switches the kind, '5' is stored and the space is pushed back, so 5 is
        /// returned.
        /// </summary>
        internal int LoadRegistry(byte[] buffer, out ConnectionSet tokenType)
        {
            var length = 0;
            tokenType = ConnectionSet.dataSet;
            var readFraction = false;
            var readInteger = false;
            var current = stream.ReadByte();
            if (current == 46)
            {
                buffer[length++] = (byte) current;
                tokenType = ConnectionSet.keywordsList;
                readFraction = true;
            }
            else if (current == 43 || current == 45 || (current >= 48 && current <= 57))
            {
                buffer[length++] = (byte) current;
                readInteger = true;
            }
            else if (current != -1)
            {
                // The byte does not start a number: it is pushed back and 0 is returned.
                stream.Seek(-1, SeekOrigin.Current);
            }
            if (readInteger)
            {
                // Sign bytes are accepted at any position in this part, not only first.
                while (length < buffer.Length)
                {
                    current = stream.ReadByte();
                    if (current == 46)
                    {
                        buffer[length++] = (byte) current;
                        tokenType = ConnectionSet.keywordsList;
                        readFraction = true;
                        break;
                    }
                    if (current == 43 || current == 45 || (current >= 48 && current <= 57))
                    {
                        buffer[length++] = (byte) current;
                        continue;
                    }
                    if (current != -1)
                    {
                        stream.Seek(-1, SeekOrigin.Current);
                    }
                    break;
                }
            }
            if (readFraction)
            {
                while (length < buffer.Length)
                {
                    current = stream.ReadByte();
                    // '-' bytes after the point are consumed but not stored.
                    if (current == 45)
                    {
                        continue;
                    }
                    if (current >= 48 && current <= 57)
                    {
                        buffer[length++] = (byte) current;
                        continue;
                    }
                    if (current != -1)
                    {
                        stream.Seek(-1, SeekOrigin.Current);
                    }
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Reads a name or bare word and returns its length. It stops at whitespace, a delimiter,
        /// '%', end of data or a full buffer. A terminator other than end of data is pushed back so
        /// the caller's next read sees it. '#' plus two hex digits decodes to one byte, so #41
        /// gives 0x41.
        /// </summary>
        internal int AddOutline(byte[] buffer)
        {
            var length = 0;
            var finished = false;
            while (length < buffer.Length)
            {
                var current = stream.ReadByte();
                if (current == -1)
                {
                    finished = true;
                }
                else if (ActionResolver.ReduceNetwork(current) || ActionResolver.DisconnectComponent(current) || current == 37)
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    finished = true;
                }
                else if (current == 35)
                {
                    var high = -1;
                    var low = -1;
                    var first = stream.ReadByte();
                    if (NavigateActivity(first))
                    {
                        high = AttachFile(first) << 4;
                    }
                    else
                    {
                        // The byte after '#' is not a hex digit: '#' and that byte are kept
                        // literally, and end of data ends the name.
                        AppendByte(buffer, ref length, 35);
                        AppendByte(buffer, ref length, (byte) first);
                        finished = first == -1;
                    }
                    if (high != -1)
                    {
                        var second = stream.ReadByte();
                        if (NavigateActivity(second))
                        {
                            low = AttachFile(second);
                        }
                        else
                        {
                            // The first digit was hex but the second is not. '#', the first digit
                            // and, unless the data ended, the second byte are kept as they were.
                            AppendByte(buffer, ref length, 35);
                            AppendByte(buffer, ref length, (byte) first);
                            if (second == -1)
                            {
                                finished = true;
                            }
                            else
                            {
                                AppendByte(buffer, ref length, (byte) second);
                            }
                        }
                    }
                    if (!finished && high != -1 && low != -1)
                    {
                        // Both digits are valid and high is already shifted by 4, so #4F gives
                        // 64+15=79.
                        AppendByte(buffer, ref length, (byte) (high + low));
                    }
                }
                else
                {
                    // A plain write suffices here because the loop condition leaves room for one
                    // byte.
                    buffer[length++] = (byte) current;
                }
                if (finished)
                {
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Reads a literal string whose opening '(' is already consumed, decodes its escapes and
        /// returns its length. depth counts unmatched '(' so balanced inner parentheses are kept.
        /// The ')' that brings depth to 0 ends the string and is not stored. The loop ends when
        /// length is set to buffer.Length, while result keeps the real count. If the buffer fills
        /// before the closing ')', the loop ends with result still 0.
        /// </summary>
        internal int ReduceMemory(byte[] buffer)
        {
            var length = 0;
            var result = 0;
            var depth = 1;
            while (length < buffer.Length)
            {
                var current = stream.ReadByte();
                if (current == -1)
                {
                    result = length;
                    length = buffer.Length;
                }
                else if (current == 40)
                {
                    depth++;
                    buffer[length++] = (byte) current;
                }
                else if (current == 41)
                {
                    depth--;
                    if (depth == 0)
                    {
                        result = length;
                        length = buffer.Length;
                    }
                    else
                    {
                        buffer[length++] = (byte) current;
                    }
                }
                else if (current == 92)
                {
                    // A backslash before LF, CR or CR LF joins lines and stores nothing. A
                    // backslash before '(', ')' or a backslash stores that byte. Any other unknown
                    // escape stores the escaped byte without the backslash.
                    current = stream.ReadByte();
                    switch (current)
                    {
                        case -1:
                        {
                            result = length;
                            length = buffer.Length;
                            break;
                        }
                        case 10:
                        {
                            break;
                        }
                        case 13:
                        {
                            // Consumes the LF of a CR LF pair; any other byte is pushed back.
                            current = stream.ReadByte();
                            if (current != 10 && current != -1)
                            {
                                stream.Seek(-1, SeekOrigin.Current);
                            }
                            break;
                        }
                        case 40:
                        case 41:
                        case 92:
                        {
                            buffer[length++] = (byte) current;
                            break;
                        }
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
                            // Up to three digits combine in base 8, so backslash 101 gives
                            // 1*64+0*8+1=65. The first non-digit is pushed back, and the byte cast
                            // keeps only the low 8 bits.
                            var code = current - 48;
                            current = stream.ReadByte();
                            if (current >= 48 && current <= 57)
                            {
                                code = code*8 + (current - 48);
                                current = stream.ReadByte();
                                if (current >= 48 && current <= 57)
                                {
                                    code = code*8 + (current - 48);
                                }
                                else if (current != -1)
                                {
                                    stream.Seek(-1, SeekOrigin.Current);
                                }
                            }
                            else if (current != -1)
                            {
                                stream.Seek(-1, SeekOrigin.Current);
                            }
                            buffer[length++] = (byte) code;
                            break;
                        }
                        // b, f, n, r and t map to 8, 12, 10, 13 and 9.
                        case 98:
                        {
                            buffer[length++] = 8;
                            break;
                        }
                        case 102:
                        {
                            buffer[length++] = 12;
                            break;
                        }
                        case 110:
                        {
                            buffer[length++] = 10;
                            break;
                        }
                        case 114:
                        {
                            buffer[length++] = 13;
                            break;
                        }
                        case 116:
                        {
                            buffer[length++] = 9;
                            break;
                        }
                        default:
                        {
                            buffer[length++] = (byte) current;
                            break;
                        }
                    }
                }
                else
                {
                    buffer[length++] = (byte) current;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a hex string after '&lt;' up to '&gt;' or end of data and ignores non-hex bytes
        /// such as whitespace. Digits pair as high*16+low, so "4 1&gt;" gives the single byte 0x41.
        /// An unpaired final digit is dropped. As in ReduceMemory, result stays 0 if the buffer
        /// fills before '&gt;'.
        /// </summary>
        internal int JoinBuilder(byte[] buffer)
        {
            var length = 0;
            var result = 0;
            var highPending = false;
            var high = 0;
            while (length < buffer.Length)
            {
                var current = stream.ReadByte();
                if (current == -1 || current == 62)
                {
                    result = length;
                    length = buffer.Length;
                }
                else if (NavigateActivity(current))
                {
                    if (highPending)
                    {
                        buffer[length] = (byte) (high*16 + AttachFile(current));
                        length++;
                    }
                    else
                    {
                        high = AttachFile(current);
                    }
                    highPending = !highPending;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the next token into buffer, returns its length and sets its kind in tokenType.
        /// Whitespace and comments make the loop go round again; every other first byte returns at
        /// once. Delimiter tokens ([, ], {, }, &lt;&lt; and &gt;&gt;) leave the buffer untouched
        /// and return 0. A lone ')' or '&gt;' sets dataLength, leaves the loop and returns -1
        /// rather than a length.
        /// </summary>
        internal int ExtractMemory(byte[] buffer, out ConnectionSet tokenType)
        {
            var length = 0;
            var searching = true;
            while (searching)
            {
                var current = stream.ReadByte();
                switch (current)
                {
                    // End of data gives childNode with length 0.
                    case -1:
                    {
                        tokenType = ConnectionSet.childNode;
                        return length;
                    }
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    {
                        // The first whitespace byte is already consumed; the rest is skipped and
                        // the loop continues.
                        DisconnectComponent();
                        break;
                    }
                    case 37:
                    {
                        AllocateRegistry();
                        break;
                    }
                    case 40:
                    {
                        // Literal string; hex strings below get the same kind, variableMap.
                        length = ReduceMemory(buffer);
                        tokenType = ConnectionSet.variableMap;
                        return length;
                    }
                    case 41:
                    {
                        tokenType = ConnectionSet.dataLength;
                        searching = false;
                        break;
                    }
                    case 47:
                    {
                        length = AddOutline(buffer);
                        tokenType = ConnectionSet.handlerHeader;
                        return length;
                    }
                    case 60:
                    {
                        // '<<' opens a dictionary (pathPosition). Otherwise the peeked byte is
                        // pushed back and the hex string reader starts at it.
                        current = stream.ReadByte();
                        if (current == 60)
                        {
                            tokenType = ConnectionSet.pathPosition;
                        }
                        else
                        {
                            stream.Seek(-1, SeekOrigin.Current);
                            length = JoinBuilder(buffer);
                            tokenType = ConnectionSet.variableMap;
                        }
                        return length;
                    }
                    case 62:
                    {
                        // '>>' gives fontLength; a single '>' is handled like a lone ')'.
                        current = stream.ReadByte();
                        if (current == 62)
                        {
                            tokenType = ConnectionSet.fontLength;
                            return length;
                        }
                        tokenType = ConnectionSet.dataLength;
                        searching = false;
                        break;
                    }
                    case 91:
                    {
                        tokenType = ConnectionSet.activeColor;
                        return length;
                    }
                    case 93:
                    {
                        tokenType = ConnectionSet.wrapperCount;
                        return length;
                    }
                    case 123:
                    {
                        tokenType = ConnectionSet.propStoreSet;
                        return length;
                    }
                    case 125:
                    {
                        tokenType = ConnectionSet.timerSet;
                        return length;
                    }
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
                    {
                        // Pushes back the sign, digit or point so LoadRegistry sees the whole
                        // number.
                        stream.Seek(-1, SeekOrigin.Current);
                        length = LoadRegistry(buffer, out tokenType);
                        return length;
                    }
                    default:
                    {
                        // Any other byte starts a bare word. It is pushed back, read as a name, so
                        // '#' escapes are decoded here too, and then classified by ReduceNetwork;
                        // "obj" gives outputDisposed.
                        stream.Seek(-1, SeekOrigin.Current);
                        length = AddOutline(buffer);
                        tokenType = ReduceNetwork(buffer, length);
                        return length;
                    }
                }
            }
            // Reached only after a lone ')' or '>'.
            tokenType = ConnectionSet.dataLength;
            return -1;
        }
    }
}
