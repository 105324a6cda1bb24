/*
 * Provides geometry helpers for PdfMatrix values, static byte and string utilities, and a
 * byte-level tokenizer that reads PDF syntax from a PdfStream. StubResolver.ReduceGroup is the
 * tokenizer's entry point. It reads one byte, skips whitespace runs and comments, and hands off to
 * the readers for names, literal strings, hex strings and numbers. Each reader fills a
 * caller-supplied buffer and returns how many bytes it stored. When a reader reads a byte that
 * belongs to the next token, it steps back with Seek(-1, Current), so the stream must support
 * seeking backward. The tokenizer reuses OutlineList's whitespace and delimiter tests.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Stateless static helpers for 2D affine matrices; the public constructor is never needed by
    /// the shown members.
    /// </summary>
    internal class VectorType
    {
        /// <summary>
        /// Equals 2^-52, the gap between 1.0 and the next double; entries smaller than this in
        /// magnitude count as zero.
        /// </summary>
        private const double MachineEpsilon = 2.220446049250313e-16;

        public VectorType()
        {
        }

        /// <summary>
        /// Returns the square root of the absolute determinant of the 2x2 linear part, the mean
        /// scale of the transform. Example: M11=2, M22=8, M12=M21=0 gives det 16 and result 4. A
        /// rotation by any angle gives 1, and a mirror also gives 1 because of the absolute value.
        /// </summary>
        internal static double InsertMethod(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when the matrix maps axis-aligned rectangles to axis-aligned rectangles. That holds
        /// either when both off-diagonal entries are about zero (pure scale or flip) or when both
        /// diagonal entries are about zero (quarter-turn or axis swap). Translation entries are
        /// ignored.
        /// </summary>
        internal static bool ConnectActivity(PdfMatrix matrix)
        {
            if (Math.Abs(matrix.M12) < MachineEpsilon &&
                Math.Abs(matrix.M21) < MachineEpsilon)
                return true;

            return Math.Abs(matrix.M11) < MachineEpsilon && Math.Abs(matrix.M22) < MachineEpsilon;
        }

        /// <summary>
        /// Reads elements 0 to 5 of the array, in that order, as M11, M12, M21, M22, M31, M32.
        /// </summary>
        internal static PdfMatrix RegisterClient(PdfCosArray array)
        {
            double m11 = array.GetElementAsNumber(0);
            double m12 = array.GetElementAsNumber(1);
            double m21 = array.GetElementAsNumber(2);
            double m22 = array.GetElementAsNumber(3);
            double m31 = array.GetElementAsNumber(4);
            double m32 = array.GetElementAsNumber(5);
            return new PdfMatrix(m11, m12, m21, m22, m31, m32);
        }

        /// <summary>
        /// Transforms rect in place. The four entries are x0, y0, x1, y1, and on return they hold
        /// the transformed box. The general path always returns min in [0],[1] and max in [2],[3].
        /// The fast path keeps that order only if the input was already ordered.
        /// </summary>
        internal static void OrderDockingPane(PdfMatrix matrix, double[] rect)
        {
            if (Math.Abs(matrix.M12) < MachineEpsilon &&
                Math.Abs(matrix.M21) < MachineEpsilon)
            {
                // A negative scale reverses an axis, so the two coordinates are swapped before
                // transforming to keep min before max. Example: rect {0,0,10,5} with M11=-1,
                // M31=20 is swapped to x0=10, x1=0, and these map to 10 and 20.
                if (matrix.M11 < 0)
                {
                    double buf = rect[0];
                    rect[0] = rect[2];
                    rect[2] = buf;
                }
                if (matrix.M22 < 0)
                {
                    double buf = rect[1];
                    rect[1] = rect[3];
                    rect[3] = buf;
                }

                // With no rotation or skew, two opposite corners fully define the result, so only
                // two points are transformed.
                matrix.TransformPoint(rect[0], rect[1], out rect[0], out rect[1]);
                matrix.TransformPoint(rect[2], rect[3], out rect[2], out rect[3]);

                return;
            }


            // Rotation, skew or an axis swap can move any corner to any extreme, so all four
            // corners are transformed and then enclosed.
            PdfPoint[] points = new PdfPoint[] { 
                new PdfPoint(rect[0], rect[1]),
                new PdfPoint(rect[0], rect[3]),
                new PdfPoint(rect[2], rect[3]),
                new PdfPoint(rect[2], rect[1]) };

            matrix.TransformPoints(points);

            // The transformed corners are read back from the array and reduced to the smallest
            // axis-aligned box that holds them.
            rect[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
            rect[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
            rect[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
            rect[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
        }
    }

    /// <summary>
    /// Static-only utility class; the private constructor stops instances from being made.
    /// </summary>
    internal class OutlineList
    {
        private OutlineList()
        { }

        /// <summary>
        /// Character pool for FindComponent. It is indexed with values 0 to 61, so the string
        /// returned by ProjectEventArgs.ConnectActivity must have at least 62 characters.
        /// </summary>
        private static string randomCharacters = ProjectEventArgs.ConnectActivity(44599);

        /// <summary>
        /// Returns the first index at or after startIndex where pattern occurs in data, or -1 if
        /// there is none. It compares from the pattern's end and skips ahead using a table of last
        /// occurrences. An empty pattern matches at startIndex.
        /// </summary>
        internal static int ConnectActivity(byte[] data, int startIndex, byte[] pattern)
        {
            int bufferIndex = 0;
            byte[] jumpTable = new byte[256];

            // store(building) the initial byte jump map.
            bufferIndex = 0;
            // Each byte gets its distance from its last occurrence to the pattern's end, because
            // later writes overwrite earlier ones. The final byte gets 0. Bytes absent from the
            // pattern also read 0, and the entries are stored as byte.
            while (bufferIndex < pattern.Length)
            {
                // maximum delta to pattern.Length - last occurance of match pattern byte.
                jumpTable[pattern[bufferIndex]] = (byte)(pattern.Length - bufferIndex - 1); // the last element must issue last byte -> because of start from last byte.
                ++bufferIndex;
            }

            // search the match pattern
            bufferIndex = startIndex;
            // Stops once fewer than pattern.Length bytes remain, so data[bufferIndex +
            // patternIndex] never reads past the array.
            while (bufferIndex <= data.Length - pattern.Length)
            {
                int patternIndex = pattern.Length - 1;
                // Walks backward while bytes match; patternIndex below zero means the whole
                // pattern matched.
                while (patternIndex >= 0 && (pattern[patternIndex] == data[bufferIndex + patternIndex]))
                    --patternIndex;


                if (patternIndex < 0)
                    return bufferIndex;

                // The shift lines up the last occurrence of the mismatched data byte in the
                // pattern under that byte, with a floor of 1. Example: pattern {1,2,3} has
                // table[1]=2. A mismatch at patternIndex 2 on data byte 1 shifts by 2-3+1+2=2,
                // which puts pattern[0] there.
                bufferIndex += Math.Max(jumpTable[data[bufferIndex + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
            }

            return -1;
        }

        /// <summary>
        /// True when count bytes from each array at the given offsets are equal, and true when
        /// count is zero or negative. It stops at the first difference.
        /// </summary>
        internal static bool RegisterClient(byte[] source, int sourceIndex, byte[] target, int targetIndex, int count)
        {
            bool isMatch = true;
            for (int index = 0; index < count; index++)
            {
                // compare data
                if (source[sourceIndex + index] != target[targetIndex + index])
                {
                    isMatch = false;
                    break;
                }
            }
            return isMatch;
        }

        /// <summary>
        /// Matches the six whitespace byte values also listed in StubResolver.FindTemplate's
        /// comments. -1 (end of stream) is not among them, which StubResolver.SelectSolution relies
        /// on to stop.
        /// </summary>
        internal static bool OrderDockingPane(int value)
        {
            return value == 0x00 || value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20;
        }

        /// <summary>
        /// Matches the nine delimiter characters. '%' is not among them, though the tokenizer ends
        /// a name on it too.
        /// </summary>
        internal static bool SelectSolution(int value)
        {
            return value == '(' || value == ')' || value == '<' || value == '>' || value == '[' || value == ']' || value == '{' || value == '}' || value == '/';
        }

        internal static string DisconnectMemory(string name)
        {
            return DisconnectMemory(name, false);
        }

        /// <summary>
        /// Writes the UTF-8 bytes of name as text. Bytes that are delimiters, whitespace, above
        /// 127, or equal to 35 or 37 go through the format string from
        /// ProjectEventArgs.ConnectActivity(44584), with the byte as its argument. All other bytes
        /// are appended as single characters.
        /// </summary>
        internal static string DisconnectMemory(string name, bool hasPrefix)
        {
            StringBuilder stringBuilder = new StringBuilder(hasPrefix ? ProjectEventArgs.ConnectActivity(42022) : "");
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            // When hasPrefix is set, the builder starts with the string from
            // ProjectEventArgs.ConnectActivity(42022), and the name's first byte is skipped in its
            // place.
            for (int index = hasPrefix ? 1 : 0; index < bytes.Length; ++index)
            {
                // Non-ASCII characters become several escaped bytes because the test runs on UTF-8
                // bytes, not chars.
                if (OutlineList.SelectSolution(bytes[index]) || OutlineList.OrderDockingPane(bytes[index]) || bytes[index] > (byte)127 || (bytes[index] == (byte)35 || bytes[index] == (byte)37))
                    stringBuilder.AppendFormat((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, ProjectEventArgs.ConnectActivity(44584), (object)bytes[index]);
                else
                    stringBuilder.Append((char)bytes[index]);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Replaces each '#' followed by two hex characters with the char of that code, and returns
        /// "" for null. Each pair gives one char in 0-255, and no UTF-8 decoding happens here.
        /// </summary>
        internal static string GenerateToolbar(string name)
        {
            if (name == null)
                return "";
            StringBuilder sb = new StringBuilder();
            for (int index = 0; index < name.Length; ++index)
            {
                // index + 2 < Length means two characters follow the '#'. Example: "A#20" has '#'
                // at index 1, 3 < 4 holds, and it decodes to "A" plus char 32. A '#' near the end
                // is kept as it is.
                if (name[index] == (Char)0x23 && index + 2 < name.Length)
                {
                    int code;
                    // NumberStyles.HexNumber also allows leading or trailing white space, so a
                    // pair such as " 2" parses as 2.
                    if (Int32.TryParse(name.Substring(index + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
                    {
                        sb.Append((Char)code);
                        // Skips the two hex characters; the loop's own increment then moves past
                        // them.
                        index += 2;
                        continue;
                    }
                    else
                    {
                        // A '#' whose next two characters are not hex is kept, and those
                        // characters are processed normally on the next passes.
                        sb.Append(name[index]);
                        continue;
                    }
                }
                sb.Append(name[index]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Sets every byte of buffer to value. It fills up to 32 bytes one at a time, then copies
        /// the already-filled prefix forward in doubling blocks.
        /// </summary>
        internal static void FindTemplate(byte[] buffer, byte value)
        {
            int blockCount = 32; // 32, 64, 128, 256
            int bufferCount = 0;
            int length = Math.Min(blockCount, buffer.Length);
            while (bufferCount < length)
                buffer[bufferCount++] = value;
            //
            // Copy in ever-increasing chunks....duplicating enough chunks to equal or exceed the remainder of the buffer.
            length = buffer.Length;
            // bufferCount equals blockCount on each pass, so the source range [0, blockCount) is
            // already filled and never overlaps the destination. Example, length 100: 32 are set,
            // 32 are copied to reach 64, then min(64,36)=36 are copied and the buffer is full.
            while (bufferCount < length)
            {
                Buffer.BlockCopy(buffer, 0, buffer, bufferCount, Math.Min(blockCount, length - bufferCount));
                bufferCount += blockCount;
                blockCount = blockCount * 2;
            }
        }

        /// <summary>
        /// Returns length bytes from the platform's cryptographic RandomNumberGenerator.
        /// </summary>
        internal static byte[] SelectDisk(int length)
        {
            byte[] numArray = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(numArray);
            }
            return numArray;
        }

        /// <summary>
        /// Builds a string of length characters drawn from randomCharacters by System.Random. The
        /// seed sums the GC heap size, the clock ticks and Environment.TickCount, then casts the
        /// total to int, keeping only its low 32 bits.
        /// </summary>
        internal static string FindComponent(int length)
        {
            Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + (long)Environment.TickCount));
            StringBuilder sb = new StringBuilder();
            for (int index = 0; index < length; ++index)
            {
                // Next(62) gives 0 to 61, so only the first 62 characters of the pool are ever
                // used.
                sb.Append(OutlineList.randomCharacters[random.Next(62)]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Drops the first character of name and returns the enum member of T with that exact name,
        /// or defaultValue if none exists or name has at most one character. Example: "/Abc" yields
        /// member Abc when T defines it. T must be an enum type, or Enum.IsDefined throws.
        /// </summary>
        internal static T ReduceGroup<T>(string name, T defaultValue)
        {
            T state = defaultValue;

            if (name.Length > 1)
            {
                name = name.Substring(1);
                // Enum.IsDefined compares case-sensitively, so the case-insensitive Parse that
                // follows only ever sees names that already match exactly.
                if (Enum.IsDefined(typeof(T), name))
                {
                    state = (T)Enum.Parse(typeof(T), name, true);
                }
            }
            return state;
        }
    }

    /// <summary>
    /// Tokenizer over one PdfStream. Every instance method reads from the shared stream position
    /// and leaves it where the next token read should start.
    /// </summary>
    internal class StubResolver
    {
        /// <summary>
        /// Source stream, set once by the constructor. It must allow Seek(-1, Current) for the
        /// one-byte look-back.
        /// </summary>
        private PdfStream stream = null;

        internal StubResolver(PdfStream stream)
        {
            this.stream = stream;
        }

        #region StaticMethods

        /// <summary>
        /// True for the ASCII hex digit characters 0-9, A-F and a-f.
        /// </summary>
        internal static Boolean ConnectActivity(Int32 value)
        {
            if ((value >= 48 && value <= 57) ||
                (value >= 65 && value <= 70) ||
                (value >= 97 && value <= 102))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Converts one ASCII hex digit to 0-15. Example: 'c' (99) gives 99-97+10 = 12. Any other
        /// byte gives 0, so callers check it with ConnectActivity first or only pass hex digits.
        /// </summary>
        internal static Int32 RegisterClient(Int32 value)
        {
            if (value >= 48 && value <= 57)
                return value - 48;

            if (value >= 65 && value <= 70)
                return value - 65 + 10;

            if (value >= 97 && value <= 102)
                return value - 97 + 10;

            return 0;
        }

        /// <summary>
        /// Classifies a bare keyword by comparing the first length bytes of buffer with fixed byte
        /// sequences. It narrows the choice by the first byte, then by exact length, so a longer
        /// word that begins with a keyword does not match.
        /// </summary>
        internal static TeltanexList OrderDockingPane(Byte[] buffer, Int32 length)
        {
            if (length > 0)
            {
                switch (buffer[0])
                {
                    case (Byte)0x52:
                        if (length == 1 &&
                            buffer[0] == 0x52)
                            return TeltanexList.wrapperCount;

                        break;

                    case (Byte)0x74:
                        if (length == 4 &&
                            buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x75 && buffer[3] == 0x65)
                            return TeltanexList.propStoreHeader;

                        if (length == 7 &&
                            buffer[0] == 0x74 && buffer[1] == 0x72 && buffer[2] == 0x61 && buffer[3] == 0x69 &&
                            buffer[4] == 0x6c && buffer[5] == 0x65 && buffer[6] == 0x72)
                            return TeltanexList.wrapperMap;

                        break;

                    case (Byte)0x66:
                        if (length == 5 &&
                            buffer[0] == 0x66 && buffer[1] == 0x61 && buffer[2] == 0x6c && buffer[3] == 0x73 &&
                            buffer[4] == 0x65)
                            return TeltanexList.handlerHandle;

                        break;

                    case (Byte)0x6e:
                        if (length == 4 &&
                            buffer[0] == 0x6e && buffer[1] == 0x75 && buffer[2] == 0x6c && buffer[3] == 0x6c)
                            return TeltanexList.previousNode;

                        break;

                    case (Byte)0x6f:
                        if (length == 3 &&
                            buffer[0] == 0x6F && buffer[1] == 0x62 && buffer[2] == 0x6a)
                            return TeltanexList.rootUrl;

                        break;

                    case (Byte)0x65:
                        if (length == 6 &&
                            buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x6F &&
                            buffer[4] == 0x62 && buffer[5] == 0x6A)
                            return TeltanexList.urlHandle;

                        if (length == 9 &&
                            buffer[0] == 0x65 && buffer[1] == 0x6E && buffer[2] == 0x64 && buffer[3] == 0x73 &&
                            buffer[4] == 0x74 && buffer[5] == 0x72 && buffer[6] == 0x65 && buffer[7] == 0x61 &&
                            buffer[8] == 0x6D)
                            return TeltanexList.nameHandle;

                        break;

                    case (Byte)0x73:
                        if (length == 6 &&
                            buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x72 && buffer[3] == 0x65 &&
                            buffer[4] == 0x61 && buffer[5] == 0x6D)
                            return TeltanexList.handlerInstance;

                        if (length == 9 &&
                            buffer[0] == 0x73 && buffer[1] == 0x74 && buffer[2] == 0x61 && buffer[3] == 0x72 &&
                            buffer[4] == 0x74 && buffer[5] == 0x78 && buffer[6] == 0x72 && buffer[7] == 0x65 &&
                            buffer[8] == 0x66)
                            return TeltanexList.pathSet;

                        break;

                    case (Byte)0x78:
                        if (length == 4 &&
                            buffer[0] == 0x78 && buffer[1] == 0x72 && buffer[2] == 0x65 && buffer[3] == 0x66)
                            return TeltanexList.lockEnabled;

                        break;
                    default:
                        break;
                }
            }

            // An empty buffer or any unmatched sequence falls through to versionEnabled.
            return TeltanexList.versionEnabled;
        }

        #endregion StaticMethods


        /// <summary>
        /// Consumes a run of whitespace bytes and stops at the first other byte or at end of
        /// stream.
        /// </summary>
        internal void SelectSolution()
        {
            int value;
            Boolean isContinue = false;
            do
            {
                value = stream.ReadByte();
                isContinue = OutlineList.OrderDockingPane(value);
            } while (isContinue);

            // Steps back over the non-whitespace byte so the next read returns it. At end of
            // stream nothing was consumed, so no step back is made.
            if (value != -1)
            {
                long result = stream.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Skips a comment up to and including the first LF or CR, or to end of stream. After CR
        /// LF, the LF stays in the stream and is later skipped as whitespace.
        /// </summary>
        internal void DisconnectMemory()
        {
            Int32 value = 0;

            do
            {
                value = stream.ReadByte();
                if (value == 10)
                    break;
            } while (value != 13 && value != -1);
        }

        /// <summary>
        /// Reads a numeric token into buffer and returns its length. tokenType stays lastFont for
        /// an integer and becomes lastPath once a '.' is seen. Example: "-12.5 " stores "-12.5",
        /// returns 5 with lastPath, and leaves the space unread. The first byte is stored without a
        /// length check, so buffer needs at least one byte.
        /// </summary>
        internal Int32 GenerateToolbar(Byte[] buffer, out TeltanexList tokenType)
        {
            Int32 bufferCount = 0;

            tokenType = TeltanexList.lastFont;
            Boolean isReal = false;
            Boolean isNumeric = false;

            // read first char.
            Int32 c = stream.ReadByte();
            // A leading '.' goes straight to the fraction phase. A sign or digit starts the
            // integer phase. Any other byte is pushed back and the method returns 0.
            if (c != -1)
            {
                switch (c)
                {
                    case '.':
                        buffer[bufferCount++] = (Byte)c;
                        tokenType = TeltanexList.lastPath;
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
                        buffer[bufferCount++] = (Byte)c;
                        isNumeric = true;
                        break;

                    default:
                        stream.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            // read all numeric.
            if (isNumeric)
            {
                Boolean isContinue = false;
                // Integer phase. It stops at a '.', which moves on to the fraction phase, at end
                // of stream, at another byte, or when buffer is full. Digits left after a full
                // buffer stay in the stream.
                while (bufferCount < buffer.Length)
                {
                    c = stream.ReadByte();
                    if (c != -1)
                    {
                        switch (c)
                        {
                            case '.':
                                buffer[bufferCount++] = (Byte)c;
                                tokenType = TeltanexList.lastPath;
                                isReal = true;
                                isContinue = true;
                                break;

                            // Signs are accepted anywhere in the integer part, so "1-2" is read as
                            // one token.
                            case '+':
                            case '-':
                                buffer[bufferCount++] = (Byte)c;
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
                                buffer[bufferCount++] = (Byte)c;
                                break;

                            // The byte that ends the number is pushed back so the next token read
                            // sees it.
                            default:
                                stream.Seek(-1, System.IO.SeekOrigin.Current);
                                isContinue = true;
                                break;
                        }
                    }
                    else
                        isContinue = true;

                    if (isContinue)
                        break;
                }
            }

            // read real if available.
            if (isReal)
            {
                // Fraction phase. Digits are stored, and any byte other than a digit or '-' is
                // pushed back and ends the number, including a second '.' or a '+'.
                Boolean isContinue = false;
                while (bufferCount < buffer.Length)
                {
                    c = stream.ReadByte();
                    if (c != -1)
                    {
                        switch (c)
                        {
                            // A '-' after the point is consumed and not stored, so "1.5-3" is
                            // stored as "1.53".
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
                                buffer[bufferCount++] = (Byte)c;
                                break;

                            default:
                                stream.Seek(-1, System.IO.SeekOrigin.Current);
                                isContinue = true;
                                break;
                        }
                    }
                    else
                        isContinue = true;

                    if (isContinue)
                        break;
                }
            }

            // Counts only the bytes stored; the sign and point are included in it.
            return bufferCount;
        }

        /// <summary>
        /// Stores value only while there is room and drops it silently once buffer is full. The '#'
        /// escape paths below use it because they may write two or three bytes in one pass.
        /// </summary>
        private static void AppendByte(Byte[] buffer, ref int bufferCount, Byte value)
        {
            if (bufferCount < buffer.Length)
                buffer[bufferCount++] = value;
        }

        /// <summary>
        /// Reads a name or bare keyword until whitespace, a delimiter, '%', end of stream or a full
        /// buffer. It stores the bytes and returns their count. The caller has already consumed any
        /// leading '/'. If the buffer fills, the rest of the name stays in the stream.
        /// </summary>
        internal Int32 FindTemplate(Byte[] buffer)
        {
            int bufferCount = 0;
            bool isFinish = false;
            while (bufferCount < buffer.Length)
            {
                int c = stream.ReadByte();

                switch (c)
                {
                    // These bytes end the token. The byte is pushed back so the next ReduceGroup
                    // call handles it as its own token.
                    case 0x00:   // nul character
                    case 0x0A:   // line feed
                    case 0x0D:   // carriage return
                    case 0x0C:   // form feed
                    case 0x20:   // space

                    case 0x09:   // Horizontal tab
                    case 0x25:   // '%'

                    case 0x28:   // '('
                    case 0x29:   // ')'
                    case 0x2F:   // '/'

                    case 0x3C:   // '<'
                    case 0x3E:   // '>'
                    case 0x5B:   // '['
                    case 0x5D:   // ']'

                    case 0x7B:   // '{'
                    case 0x7D:   // '}'
                        long result = stream.Seek(-1, System.IO.SeekOrigin.Current);
                        isFinish = true;
                        break;

                    // End of stream ends the token with nothing pushed back.
                    case -1:    // EOF
                        isFinish = true;
                        break;
                    default:
                        break;
                }

                if (isFinish)
                    break;

                // '#' followed by two hex characters stands for one byte. The cases below handle
                // end of stream and bad characters after the '#'.
                if (c == '#')
                {
                    bool isInvalid = true;
                    int valueFirst = -1;
                    int valueSecond = -1;

                    // read first hex char.
                    int value = stream.ReadByte();
                    switch (value)
                    {
                        // End of stream right after '#' ends the token.
                        case -1:
                            AppendByte(buffer, ref bufferCount, (Byte)'#');
                            AppendByte(buffer, ref bufferCount, (Byte)value);
                            isFinish = true;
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
                            // The first hex character supplies the high four bits. Example: '4'
                            // gives 4<<4 = 64.
                            valueFirst = (value - 48) << 4;
                            break;

                        case 'a':
                        case 'b':
                        case 'c':
                        case 'd':
                        case 'e':
                        case 'f':
                            valueFirst = (value - 97 + 10) << 4;
                            break;

                        case 'A':
                        case 'B':
                        case 'C':
                        case 'D':
                        case 'E':
                        case 'F':
                            valueFirst = (value - 65 + 10) << 4;
                            break;

                        // A non-hex character after '#' is stored with the '#' as plain bytes,
                        // even if it is whitespace or a delimiter. Clearing isInvalid skips the
                        // second read.
                        default:
                            AppendByte(buffer, ref bufferCount, (Byte)'#');
                            AppendByte(buffer, ref bufferCount, (Byte)value);
                            isInvalid = false;
                            break;
                    }

                    if (isFinish)
                        break;

                    // isInvalid here means "the first character was hex, so read the second".
                    if (isInvalid)
                    {
                        // read second hex char.
                        int value2 = stream.ReadByte();
                        switch (value2)
                        {
                            case -1:
                                AppendByte(buffer, ref bufferCount, (Byte)'#');
                                AppendByte(buffer, ref bufferCount, (Byte)value);
                                isFinish = true;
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
                                valueSecond = (value2 - 48);
                                break;

                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                valueSecond = (value2 - 97 + 10);
                                break;

                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                valueSecond = (value2 - 65 + 10);
                                break;

                            // A non-hex second character keeps all three bytes as they are.
                            default:
                                // error
                                AppendByte(buffer, ref bufferCount, (Byte)'#');
                                AppendByte(buffer, ref bufferCount, (Byte)value);
                                AppendByte(buffer, ref bufferCount, (Byte)value2);
                                break;
                        }
                    }

                    // Both characters were hex, so their sum is stored as one byte. Example: "#4a"
                    // gives 64 + 10 = 74.
                    if (!isFinish && valueFirst != -1 && valueSecond != -1)
                        AppendByte(buffer, ref bufferCount, (Byte)(valueFirst + valueSecond));
                }
                else
                    buffer[bufferCount++] = (Byte)c;
            }

            // When an escape hits a full buffer, AppendByte drops its bytes, and this count stays
            // at buffer.Length.
            return bufferCount;
        }

        /// <summary>
        /// Reads a literal string body after its opening '(' and stores the decoded bytes. It
        /// returns the count stored before the balancing ')' or end of stream, or buffer.Length if
        /// the buffer filled first.
        /// </summary>
        internal Int32 SelectDisk(Byte[] buffer)
        {
            Int32 bufferCount = 0;

            // Stays buffer.Length unless the string ends. Both end cases set it to the real count
            // and push bufferCount to the limit to leave the loop.
            Int32 bufferStart = buffer.Length;

            // Depth of open parentheses. It starts at 1 for the '(' already consumed, and the
            // string ends when it reaches 0.
            Int32 countRequired = 1;

            Int32 valueEscapedCode = 0;

            Int32 c = 0;
            // Each pass stores at most one byte, so the check at the top is enough to keep every
            // write in range.
            while (bufferCount < buffer.Length)
            {
                c = stream.ReadByte();

                switch (c)
                {
                    // An unterminated string returns what was stored so far.
                    case -1:
                        bufferStart = bufferCount;
                        bufferCount = buffer.Length;
                        break;

                    // Nested parentheses are kept as text and only change the depth.
                    case '(':
                        {
                            countRequired++;
                            buffer[bufferCount++] = (Byte)c;
                            break;
                        }
                    // Only the ')' that brings the depth to 0 ends the string, and it is not
                    // stored.
                    case ')':
                        {
                            countRequired--;

                            // nested parenthetical not closed completely.
                            if (countRequired == 0)
                            {
                                bufferStart = bufferCount;

                                // set loop end.
                                bufferCount = buffer.Length;
                            }
                            else
                                buffer[bufferCount++] = (Byte)c;

                            break;
                        }
                    // Backslash escape. The backslash itself is never stored.
                    case '\\':

                        c = stream.ReadByte();

                        switch (c)
                        {
                            case -1:
                                bufferStart = bufferCount;
                                bufferCount = buffer.Length;
                                break;
                            // A backslash before a line end (LF, CR or CR LF) continues the line
                            // and stores nothing.
                            case '\n':
                                break;

                            // After CR, an LF is consumed as part of the same line end. Any other
                            // byte is pushed back.
                            case 0x0d:
                                c = stream.ReadByte();
                                if (c != '\n' && c != -1)
                                    stream.Seek(-1, System.IO.SeekOrigin.Current);
                                break;

                            case 'n':
                                buffer[bufferCount++] = (Byte)'\n';
                                break;
                            case 'r':
                                buffer[bufferCount++] = (Byte)'\r';
                                break;
                            case 't':
                                buffer[bufferCount++] = (Byte)'\t';
                                break;
                            case 'b':
                                buffer[bufferCount++] = (Byte)'\b';
                                break;
                            case 'f':
                                buffer[bufferCount++] = (Byte)'\f';
                                break;
                            case '(':
                                buffer[bufferCount++] = (Byte)'(';
                                break;
                            case ')':
                                buffer[bufferCount++] = (Byte)')';
                                break;
                            case '\\':
                                buffer[bufferCount++] = (Byte)'\\';
                                break;

                            // Up to three digits are read as base 8. Example: "\101" gives 1, then
                            // 1*8+0=8, then 8*8+1=65. Digits 8 and 9 are also accepted and
                            // multiplied in the same way. The first byte that is not a digit is
                            // pushed back.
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

                                valueEscapedCode = c - '0';

                                c = stream.ReadByte();

                                if (c >= '0' && c <= '9')
                                {
                                    valueEscapedCode = valueEscapedCode * 8 + (c - '0');

                                    c = stream.ReadByte();

                                    if (c >= '0' && c <= '9')
                                    {
                                        valueEscapedCode = valueEscapedCode * 8 + (c - '0');
                                    }
                                    else
                                    {
                                        if (c != -1)
                                            stream.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                }
                                else
                                {
                                    if (c != -1)
                                    {
                                        long result = stream.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                }

                                // The cast keeps only the low eight bits, so "\777" (511) stores
                                // 255.
                                buffer[bufferCount++] = (Byte)valueEscapedCode;
                                break;

                            // An unknown escape stores the escaped byte alone. Example: "\q"
                            // stores "q".
                            default:
                                buffer[bufferCount++] = (Byte)c;
                                break;
                        }
                        break;
                    default:
                        buffer[bufferCount++] = (Byte)c;
                        break;
                }
            }
            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (bufferStart == buffer.Length && countRequired > 0 && (c = stream.ReadByte()) != -1)
            {
                if (c == '\\')
                    stream.ReadByte();
                else if (c == '(')
                    countRequired++;
                else if (c == ')')
                    countRequired--;
            }
            // The skip loop just above only runs after a full buffer. It consumes through the
            // balancing ')' and steps over each escaped byte, so the stream ends up positioned
            // after the string.
            return bufferStart;
        }

        /// <summary>
        /// Reads a hex string body after its opening '&lt;' and stores one byte per two hex digits.
        /// It returns the count, or buffer.Length if the buffer filled first; the skip loop then
        /// consumes through '&gt;'.
        /// </summary>
        internal Int32 FindComponent(Byte[] buffer)
        {
            Int32 bufferCount = 0;
            // Set to the real count when '>' or end of stream ends the string; otherwise it stays
            // buffer.Length to mark a full buffer.
            Int32 bufferStart = buffer.Length;

            Boolean isStart = false;
            Int32 value = 0;
            while (bufferCount < buffer.Length)
            {
                int c = stream.ReadByte();
                switch (c)
                {
                    case -1:
                        bufferStart = bufferCount;
                        bufferCount = buffer.Length;
                        break;

                    // Whitespace between digits is ignored.
                    case 0x00:   // nul character
                    case 0x0A:   // line feed
                    case 0x0D:   // carriage return
                    case 0x0C:   // form feed
                    case 0x20:   // space

                    case 0x09:   // Horizontal tab
                        break;

                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                    case 0x41:
                    case 0x42:
                    case 0x43:
                    case 0x44:
                    case 0x45:
                    case 0x46:
                    case 0x61:
                    case 0x62:
                    case 0x63:
                    case 0x64:
                    case 0x65:
                    case 0x66:

                        // isStart flips on each digit. The first digit of a pair is held in value,
                        // and the second completes the byte. Example: "<4 1 6a>" stores 0x41 = 65
                        // and 0x6a = 106 and returns 2.
                        if (isStart)
                        {
                            buffer[bufferCount] = (Byte)((value * 16) + StubResolver.RegisterClient(c));
                            ++bufferCount;
                        }
                        else
                            value = StubResolver.RegisterClient(c);

                        isStart = !isStart;
                        break;
                    // Consumed and not pushed back; it closes the string.
                    case '>':
                        bufferStart = bufferCount;
                        bufferCount = buffer.Length;
                        break;

                    // Other bytes are skipped without ending the string.
                    default:
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to '>', unread: skip it.
            for (Int32 c = 0; bufferStart == buffer.Length && c != -1 && c != '>'; )
                c = stream.ReadByte();

            // A final unpaired digit is left in value and never stored.
            return bufferStart;
        }

        /// <summary>
        /// Reads the next token. It stores any data bytes in buffer, sets tokenType and returns the
        /// byte count. Structural tokens return 0. A lone ')' or a '&gt;' not followed by '&gt;'
        /// returns -1 with lastManager.
        /// </summary>
        internal Int32 ReduceGroup(Byte[] buffer, out TeltanexList tokenType)
        {
            Int32 defaultCount = 0;
            Int32 value = 0;

            Boolean isContinue = true;
            while (isContinue)
            {
                value = stream.ReadByte();
                switch (value)
                {
                    // EOF(-1) - finished.
                    case -1:
                        // End of stream gives userDataCollection with count 0.
                        tokenType = TeltanexList.userDataCollection;
                        return defaultCount;

                    // \x00(nul)
                    // horizontal tab
                    // space
                    // \x0A(\n - line feed)
                    // \x0C(form feed)
                    // \x0D(\r - carriage return)
                    case 0x00:
                    case 0x09:
                    case 0x20:
                    case 0x0A:
                    case 0x0C:
                    case 0x0D:
                        // SelectSolution consumes the rest of the whitespace run, then the loop
                        // reads the next significant byte.
                        SelectSolution();
                        continue;

                    // Comment.
                    case '%':
                        // Comments are skipped to the line end, and reading continues.
                        DisconnectMemory();
                        continue;


                    // build literal
                    case '/':
                        // Names and literal strings report their byte counts under different token
                        // types: parentId here, queryToken below.
                        defaultCount = FindTemplate(buffer);
                        tokenType = TeltanexList.parentId;
                        return defaultCount;


                    // build literal string.
                    case '(':
                        // Literal strings and hex strings both report queryToken, so a caller
                        // cannot tell them apart by type.
                        defaultCount = SelectDisk(buffer);
                        tokenType = TeltanexList.queryToken;
                        return defaultCount;

                    // Closing parenthesis.
                    case ')':
                        // Clearing isContinue ends the loop, which falls through to the -1 return.
                        tokenType = TeltanexList.lastManager;
                        isContinue = false;
                        continue;

                    // Dictionary start.
                    case '<':

                        // "<<" starts a dictionary and returns 0. Otherwise the byte is pushed
                        // back and the hex string is read.
                        value = stream.ReadByte();
                        if (value == '<')
                            tokenType = TeltanexList.sessionPosition;
                        else
                        {
                            // Moves back one byte.
                            long result = stream.Seek(-1, System.IO.SeekOrigin.Current);

                            // hex-format-data.
                            defaultCount = FindComponent(buffer);
                            tokenType = TeltanexList.queryToken;
                        }
                        return defaultCount;

                    // Closing angle bracket '>'
                    case '>':
                        // ">>" ends a dictionary. A lone '>' gives lastManager and -1, and the
                        // byte read after it is not pushed back.
                        value = stream.ReadByte();
                        if (value == '>')
                        {
                            tokenType = TeltanexList.fontInitialized;
                            return defaultCount;
                        }
                        else
                        {
                            tokenType = TeltanexList.lastManager;
                            isContinue = false;
                        }
                        continue;

                    // Array start.
                    case '[':
                        // Brackets and braces are single-byte tokens with count 0; buffer is left
                        // untouched.
                        tokenType = TeltanexList.currentReason;
                        return defaultCount;

                    // Array end.
                    case ']':
                        tokenType = TeltanexList.lineHandle;
                        return defaultCount;

                    // Procedure start.
                    case '{':
                        tokenType = TeltanexList.idID;
                        return defaultCount;

                    // Procedure end.
                    case '}':
                        tokenType = TeltanexList.syncObject;
                        return defaultCount;

                    // Another number.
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
                        // step back.
                        stream.Seek(-1, System.IO.SeekOrigin.Current);

                        // GenerateToolbar sets tokenType itself: lastFont for an integer, lastPath
                        // once a '.' is seen.
                        defaultCount = GenerateToolbar(buffer, out tokenType);
                        return defaultCount;

                    default:
                        stream.Seek(-1, System.IO.SeekOrigin.Current);

                        // Any other byte starts a bare keyword. It is read like a name, then
                        // mapped to a token type by exact byte comparison.
                        defaultCount = FindTemplate(buffer);
                        tokenType = OrderDockingPane(buffer, defaultCount);

                        return defaultCount;
                }
            }

            // finish loop

            tokenType = TeltanexList.lastManager;
            // Reached only through the ')' and lone '>' cases, which clear isContinue.
            return -1;
        }
    }
}
