/*
 * Loads a Type 1 style font program from a stream: it reads a clear-text header up to a marker,
 * decrypts the rest with the Type 1 font encryption scheme, and extracts the font matrix, bounding
 * box, encoding entries, subroutines and per-glyph programs. RemoveActivity drives the whole parse
 * and must run before the lookup methods, which then return decrypted glyph or subroutine bytes by
 * code, name or index, or null when nothing matches. Two 256-slot name tables start from the
 * built-in standard names, and encoding entries found in the header overwrite them. Parsing reuses
 * instance scratch state (tokenBuffer, skipTable, skipByteCount), so an instance handles one parse
 * at a time. Glyph outlines are built by a RegistryConverter that is handed this instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class OptionsDesigner : Menu
    {
        /// <summary>
        /// Pairs of character code and symbol id of the standard glyph names.
        /// </summary>
        private static readonly int[,] StandardNameSymbols =
        {
            { 32, 30922 }, { 33, 30933 }, { 34, 30946 }, { 35, 30963 }, { 36, 30984 }, { 37, 30997 },
            { 38, 31012 }, { 39, 31031 }, { 40, 31052 }, { 41, 31071 }, { 42, 31092 }, { 43, 31109 },
            { 44, 31118 }, { 45, 31129 }, { 46, 31142 }, { 47, 31155 }, { 48, 31166 }, { 49, 31175 },
            { 50, 31182 }, { 51, 31189 }, { 52, 31200 }, { 53, 31209 }, { 54, 31218 }, { 55, 31225 },
            { 56, 31236 }, { 57, 31247 }, { 58, 31256 }, { 59, 31267 }, { 60, 31286 }, { 61, 31295 },
            { 62, 31306 }, { 63, 31321 }, { 64, 31338 }, { 65, 31343 }, { 66, 31346 }, { 67, 31349 },
            { 68, 31352 }, { 69, 31355 }, { 70, 31358 }, { 71, 31361 }, { 72, 166 }, { 73, 31364 },
            { 74, 31367 }, { 75, 31370 }, { 76, 31373 }, { 77, 31376 }, { 78, 31379 }, { 79, 31382 },
            { 80, 31385 }, { 81, 31388 }, { 82, 31391 }, { 83, 31394 }, { 84, 31397 }, { 85, 31400 },
            { 86, 163 }, { 87, 31403 }, { 88, 31406 }, { 89, 31409 }, { 90, 31412 }, { 91, 31415 },
            { 92, 31438 }, { 93, 31457 }, { 94, 31482 }, { 95, 31505 }, { 96, 31526 }, { 97, 31545 },
            { 98, 31548 }, { 99, 31551 }, { 100, 31554 }, { 101, 31557 }, { 102, 31560 }, { 103, 31563 },
            { 104, 31566 }, { 105, 31569 }, { 106, 31572 }, { 107, 31575 }, { 108, 31578 }, { 109, 31581 },
            { 110, 31584 }, { 111, 31587 }, { 112, 31590 }, { 113, 31593 }, { 114, 31596 }, { 115, 31599 },
            { 116, 31602 }, { 117, 31605 }, { 118, 31608 }, { 119, 31611 }, { 120, 31614 }, { 121, 31617 },
            { 122, 31620 }, { 123, 31623 }, { 124, 31642 }, { 125, 31649 }, { 126, 31670 },
            { 161, 31691 }, { 162, 31712 }, { 163, 31721 }, { 164, 31738 }, { 165, 31755 }, { 166, 31762 },
            { 167, 31775 }, { 168, 44713 }, { 169, 31807 }, { 170, 31830 }, { 171, 31855 }, { 172, 31882 },
            { 173, 31909 }, { 174, 31938 }, { 175, 31943 }, { 177, 31948 }, { 178, 31961 }, { 179, 31974 },
            { 180, 31993 }, { 182, 32022 }, { 183, 32041 }, { 184, 32054 }, { 185, 32083 }, { 186, 32108 },
            { 187, 32135 }, { 188, 32164 }, { 189, 32181 }, { 191, 32204 }, { 193, 32229 }, { 194, 32240 },
            { 195, 32251 }, { 196, 32272 }, { 197, 32283 }, { 198, 32296 }, { 199, 32307 }, { 200, 32326 },
            { 202, 32343 }, { 203, 32352 }, { 205, 32367 }, { 206, 32392 }, { 207, 32405 }, { 208, 32416 },
            { 225, 32429 }, { 227, 32434 }, { 232, 32457 }, { 233, 32470 }, { 234, 32483 }, { 235, 32488 },
            { 241, 32513 }, { 245, 32518 }, { 248, 32535 }, { 249, 32548 }, { 250, 32561 }, { 251, 32566 }
        };

        /// <summary>
        /// Set by ParseClearText when the encoding token equals symbol 44804; the name tables then
        /// keep their standard contents.
        /// </summary>
        private bool predefinedEncoding;
        /// <summary>
        /// Replaced only when the clear text holds at least six numbers after the matrix pattern;
        /// RemoveActivity derives the units-per-em value from its M11.
        /// </summary>
        private PdfMatrix fontMatrix = new PdfMatrix();
        /// <summary>
        /// Shared scratch for ReadToken, ReadInteger and ReadNumberArray; tokens longer than 1024
        /// bytes are truncated, although the read offset still moves past them.
        /// </summary>
        private byte[] tokenBuffer = new byte[1024];
        /// <summary>
        /// Glyph names by character code, read by DisposeBookmark; written together with
        /// encodingNames by the encoding parser.
        /// </summary>
        private string[] codeNames;
        private string[] encodingNames;
        /// <summary>
        /// Number of leading plaintext bytes dropped from each decrypted subroutine and glyph
        /// program; stays 4 unless ParseSkipByteCount finds a value.
        /// </summary>
        private int skipByteCount = 4;
        /// <summary>
        /// Horspool shift table rebuilt on every FindPattern call, indexed by pattern character and
        /// by buffer byte.
        /// </summary>
        private int[] skipTable = new int[256];
        /// <summary>
        /// Decrypted subroutine bytes by subroutine index; a repeated index overwrites the earlier
        /// entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines = new Dictionary<int, byte[]>();
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name without its leading slash; a repeated name
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> glyphPrograms = new Dictionary<string, byte[]>();
        /// <summary>
        /// Null until RemoveActivity runs, which stores a single record.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        internal OptionsDesigner()
        {
            timerAvailable = DiskSet.managerLength;
            // Both tables get their own array from CreateStandardNames, so they can later hold
            // different names.
            InitializeEncodingNames();
            InitializeCodeNames();
        }

        internal bool DisableClient
        {
            // True only after a parse whose encoding token matched the predefined name; false
            // before RemoveActivity.
            get { return predefinedEncoding; }
        }

        internal override string[] IncreaseToolbar
        {
            get { return encodingNames; }
        }

        internal override OtfEncodingRecordTable[] SelectConfig
        {
            get { return encodingRecords; }
        }

        /// <summary>
        /// Checks for either of two signature strings within the first 24 bytes, decoded as UTF-8.
        /// The read moves the stream forward by up to 24 bytes, so a caller that parses afterwards
        /// has to reposition it; when fewer bytes are available, the rest of the array stays zero.
        /// </summary>
        internal static bool AllocateConfig(Stream stream)
        {
            var bytes = new byte[24];
            stream.Read(bytes, 0, bytes.Length);
            string signature = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            return ((signature.IndexOf(StoreLoader.SelectSymbol(44663)) != -1) || (signature.IndexOf(StoreLoader.SelectSymbol(44684)) != -1));
        }

        /// <summary>
        /// Builds 256 names, filling each slot with the default from symbol 30907 and then
        /// overwriting the slots listed in StandardNameSymbols; for example, slot 65 receives
        /// symbol 31343.
        /// </summary>
        private static string[] CreateStandardNames()
        {
            var names = new string[256];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = StoreLoader.SelectSymbol(30907);
            }

            for (int i = 0; i < StandardNameSymbols.GetLength(0); i++)
            {
                names[StandardNameSymbols[i, 0]] = StoreLoader.SelectSymbol(StandardNameSymbols[i, 1]);
            }

            return names;
        }
       
        private void InitializeEncodingNames()
        {
            encodingNames = CreateStandardNames();
        }

        private void InitializeCodeNames()
        {
            codeNames = CreateStandardNames();
        }

        /// <summary>
        /// Character codes pass through unchanged; no remapping happens for this font kind.
        /// </summary>
        internal override int UnregisterView(int code)
        {
            return code;
        }

        /// <summary>
        /// Outline building is left to RegistryConverter, which reads glyph and subroutine bytes
        /// back from this instance through its lookup methods.
        /// </summary>
        protected override GlyphDefinition UpdateBuilder(int code, double size, ExtensibleGraphicPath path)
        {
            var converter = new RegistryConverter(this);
            GlyphDefinition glyph = converter.CloneLine(code, path);
            return glyph;
        }

        /// <summary>
        /// Linear search of logLength for the first entry equal to name. A miss returns 0, the same
        /// value as a match at index 0.
        /// </summary>
        internal override int CloseCondition(string name)
        {
            var i = 0;

            for (var j = 0; j < logLength.Length; j++)
            {
                if (logLength[j] != name)
                {
                    continue;
                }

                i = j;
                break;
            }

            return i;
        }

        /// <summary>
        /// Maps a code through logLength to a glyph name and then to its decrypted program; returns
        /// null for codes outside 0 to 255 or past logLength, for a null name, or for a name with
        /// no program.
        /// </summary>
        internal byte[] ClosePlugin(int code)
        {
            byte[] content = null;

            if (code >= 0 && code < 256 && code < logLength.Length)
            {
                string str1 = logLength[code];
                if (str1 != null)
                {
                    glyphPrograms.TryGetValue(str1, out content);
                }
            }

            return content;
        }

        /// <summary>
        /// Same lookup as ClosePlugin but through codeNames, which the encoding parser fills;
        /// returns null when RemoveActivity has not stored a matching program.
        /// </summary>
        internal byte[] DisposeBookmark(int code)
        {
            byte[] content = null;

            if (code >= 0 && code < codeNames.Length)
            {
                string str1 = codeNames[code];

                if (str1 != null)
                {
                    glyphPrograms.TryGetValue(str1, out content);
                }
            }

            return content;
        }
        
        internal byte[] ProcessAction(int index)
        {
            byte[] content = null;
            // TryGetValue leaves content null for an unknown index, so null is returned in that
            // case.
            bool found = subroutines.TryGetValue(index, out content);
            return content;
        }

        /// <summary>
        /// Parses the whole font in a fixed order: clear text, then decrypting the remainder, then
        /// the skip count before the subroutines and glyph programs, because both of those use
        /// skipByteCount when they decrypt. The encrypted part is read into a 256000-byte buffer,
        /// so data beyond that size is ignored.
        /// </summary>
        internal void RemoveActivity(Stream stream)
        {
            var buffer = new byte[16384];
            int num1 = ReadClearText(stream, buffer);
            var numArray1 = new byte[256000];
            int num2 = ReadEncryptedData(stream, numArray1);

            int num3 = 0;

            // A leading 0x80 followed by 1 or 2 marks a six-byte segment header, which is skipped
            // before decryption.
            if ((numArray1[0] == 0x80) && ((numArray1[1] == 1) || numArray1[1] == 2))
            {
                num3 = 6;
            }

            // Keeps offset plus length inside the buffer when a header was skipped.
            num2 = Math.Min(num2, numArray1.Length - num3);

            // The first four decrypted bytes are dropped, so the usable length shrinks by four to
            // match the result array.
            numArray1 = Decrypt(numArray1, num3, num2, 55665, 4);
            num2 -= 4;

            ParseClearText(buffer, num1);
            ParseSkipByteCount(numArray1, num2);
            ParseSubroutines(numArray1, num2);
            ParseGlyphPrograms(numArray1, num2);

            // The glyph count is taken from the number of distinct glyph names stored.
            ExtractTextFile = glyphPrograms.Count;

            if (fontMatrix == null)
            {
                queryAvailable = 1000;
            }
            else
            {
                // Rounds 1/M11 to the nearest integer; for example, M11 = 0.001 gives 1000.5,
                // stored as 1000.
                queryAvailable = (ushort)((1 / fontMatrix.M11) + 0.5);
            }

            // A single Unicode record with platform 3 and encoding 1 is published, whatever
            // encoding the font declared.
            encodingRecords = new OtfEncodingRecordTable[1];

            var record = new OtfEncodingRecordTable
            {
                PlatformID = 3,
                EncodingID = 1,
                Encoding = PdfFontEncoding.Unicode
            };

            encodingRecords[0] = record;

            previousFont = record;
        }

        /// <summary>
        /// Reads the clear-text part of the font up to the marker that starts the encrypted part
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="buffer">Buffer to read in</param>
        /// <returns>Position of the last byte of the marker in buffer</returns>
        private int ReadClearText(Stream stream, byte[] buffer)
        {
            // On return, k indexes the last marker byte, so the stream is positioned just after
            // the marker; at end of stream it is the count read, and it is buffer.Length when the
            // buffer fills first.
            int k = 0;

            while (k < buffer.Length)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    break;
                }

                buffer[k] = (byte)b;
                // A full match is tested only when the current byte is 'c', which limits the
                // backward comparison to those bytes.
                if (buffer[k] == 'c')
                {
                    string marker = StoreLoader.SelectSymbol(44732);
                    int j = 4;
                    int i = k;
                    bool matched = true;

                    // Compares marker[4] down to marker[0] against the bytes ending at k, walking
                    // backwards.
                    for (; i >= 0 && j >= 0; --i, --j)
                    {
                        if (buffer[i] == marker[j])
                        {
                            continue;
                        }

                        matched = false;
                        break;
                    }

                    if (j > 0) // not enough bytes to match the marker
                    {
                        matched = false;
                    }

                    if (matched)
                    {
                        break;
                    }
                }

                ++k;
            }

            return k;
        }

        /// <summary>
        /// Skips white space and reads the rest of the stream into the buffer
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="buffer">Buffer to read in</param>
        /// <returns>Number of bytes available in buffer</returns>
        private int ReadEncryptedData(Stream stream, byte[] buffer)
        {
            int k;
            // Whitespace here means only space, CR and LF.
            for (k = stream.ReadByte(); k == ' ' || k == '\r' || k == '\n';)
            {
                k = stream.ReadByte();
            }

            // Steps back one byte so the first non-whitespace byte is read again; this needs a
            // seekable stream.
            stream.Position--;

            int m = (int)(stream.Length - stream.Position);
            int l = stream.Read(buffer, 0, Math.Min(m, buffer.Length));

            return l;
        }

        /// <summary>
        /// Uses the Type 1 font encryption step: each plain byte is the cipher byte XOR bits 8 to
        /// 15 of r, and r then advances from the cipher byte. The first skipBytes outputs are
        /// discarded, so for length 10 and skipBytes 4 the result holds 6 bytes; a negative
        /// skipBytes copies the bytes without decrypting.
        /// </summary>
        private byte[] Decrypt(byte[] buffer, int offset, int length, int key, int skipBytes)
        {
            byte[] result;

            if (skipBytes >= 0)
            {
                result = new byte[Math.Max(length - skipBytes, 0)];

                const int c1 = 52845;
                const int c2 = 22719;

                // r is never cut to 16 bits. The byte cast keeps only bits 8 to 15 of r, and
                // addition and multiplication carry only upward, so those bits match a 16-bit
                // register even when the long wraps.
                long r = key;

                for (int i = offset; i < offset + length; ++i)
                {
                    if (i - offset >= skipBytes)
                    {
                        result[i - offset - skipBytes] = (byte)(buffer[i] ^ (r >> 8));
                    }

                    r = ((buffer[i] + r) * (c1) + (c2));
                }
            }
            else
            {
                result = new byte[length];
                Buffer.BlockCopy(buffer, offset, result, 0, length);
            }

            return result;
        }

        /// <summary>
        /// Horspool-style search that returns the index where pattern starts in buffer, or -1. It
        /// scans from the start of buffer across the whole array. For example, pattern "ab" in
        /// "xxab": the 'x' at index 1 shifts by 2, then 'b' and 'a' match at indices 3 and 2, and 2
        /// is returned.
        /// </summary>
        private int FindPattern(byte[] buffer, int offset, int length, string pattern)
        {
            for (int i = 0; i < 256; ++i)
            {
                skipTable[i] = pattern.Length;
            }

            for (int i = 1; i <= pattern.Length; ++i)
            {
                // Characters later in the pattern get smaller shifts, and the last character gets
                // 0; pattern characters must be below 256 to index the table.
                skipTable[pattern[i - 1]] = pattern.Length - i;
            }

            int i_d = pattern.Length; // pattern length
            int j_d = buffer.Length; // text length

            if (i_d > j_d)
            {
                return -1;
            }

            int startIndex = i_d;
            int j = startIndex;

            do
            {
                if (buffer[startIndex - 1] == pattern[j - 1])
                {
                    --startIndex;
                    --j;
                }
                else
                {
                    // Shifts by the larger of the table value for the mismatched byte and the
                    // number of characters already matched plus one.
                    if (i_d - j + 1 > skipTable[buffer[startIndex - 1]])
                    {
                        startIndex += i_d - j + 1;
                    }
                    else
                    {
                        startIndex += skipTable[buffer[startIndex - 1]];
                    }

                    j = i_d;
                }
            } while (j >= 1 && startIndex <= j_d);

            // After a complete match startIndex is the match start, which is below j_d; a value at
            // or past j_d means the search ran off the end.
            if (startIndex >= j_d)
            {
                return -1;
            }

            return startIndex;
        }

        /// <summary>
        /// Skips space, CR and LF, then copies the next run of other bytes; returns the offset just
        /// after the token, with tokenLength 0 when only whitespace remains.
        /// </summary>
        private int ReadToken(byte[] buffer, int offset, int length, byte[] token, out int tokenLength)
        {
            int j = 0;

            while (offset < length && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
            {
                ++offset;
            }

            while (offset < length && (buffer[offset] != ' ' && buffer[offset] != '\r' && buffer[offset] != '\n'))
            {
                if (j < token.Length)
                {
                    token[j] = buffer[offset];
                    ++j;
                }

                ++offset;
            }

            tokenLength = j;

            return offset;
        }

        private int ReadInteger(byte[] buffer, int offset, int length, byte[] token, out int value)
        {
            int j = 0;

            while (offset < length && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
            {
                ++offset;
            }

            while (offset < length && buffer[offset] != ' ' && buffer[offset] != '\r' && buffer[offset] != '\n')
            {
                if (j < token.Length)
                {
                    token[j] = buffer[offset];
                    ++j;
                }

                ++offset;
            }

            // Builds the value from the last character backwards with a growing place value; for
            // "123" this gives 3*1 + 2*10 + 1*100 = 123. An empty token gives 0, and there is no
            // sign handling, so only plain digits give the number written.
            value = 0;

            --j;
            int p = 1;

            while (j >= 0)
            {
                value = value + (token[j] - 48) * p;

                p *= 10;

                --j;
            }

            return offset;
        }

        /// <summary>
        /// Reads numbers between open and close delimiters; the opening delimiter is consumed only
        /// when it directly follows the whitespace. A closing delimiter stuck to the last number,
        /// as in "0]", ends the array after that number, and a standalone close token ends it
        /// without adding anything.
        /// </summary>
        private double[] ReadNumberArray(byte[] buffer, int offset, int length, char open, char close)
        {
            var ArrayList = new List<double>();

            int n;
            double result = 0;
            bool n_found = false;

            while (offset < length && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
            {
                ++offset;
            }

            if (offset < length)
            {
                if (buffer[offset] == open)
                {
                    ++offset;
                }

                while (true)
                {
                    offset = ReadToken(buffer, offset, length, tokenBuffer, out n);

                    // Stops on an empty token, or when the token reaches the end of the data.
                    if (n == 0 || offset >= length)
                    {
                        break;
                    }

                    if (tokenBuffer[n - 1] == close)
                    {
                        --n;

                        if (n == 0)
                        {
                            break;
                        }

                        n_found = true;
                    }

                    // Parsed with the invariant culture so '.' is always the decimal point; a
                    // token that fails to parse is added as 0.
                    bool parsed = double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out result);

                    ArrayList.Add(result);

                    if (n_found)
                    {
                        break;
                    }
                }
            }

            return ArrayList.ToArray();
        }

        /// <summary>
        /// Compares bytes to chars one by one; the lengths must be equal, so a prefix never
        /// matches.
        /// </summary>
        private bool TokenEquals(byte[] token, int tokenLength, string pattern)
        {
            if (tokenLength != pattern.Length)
            {
                return false;
            }

            int i;
            for (i = 0; i < tokenLength; ++i)
            {
                if (token[i] != pattern[i])
                {
                    break;
                }
            }

            return i == tokenLength;
        }

        /// <summary>
        /// Runs three independent searches over the clear text, for the font matrix, the bounding
        /// box and the encoding, and each part is applied only when its pattern is found and enough
        /// values follow.
        /// </summary>
        private void ParseClearText(byte[] buffer, int length)
        {
            int i, n;
            int i_found;

            if ((i_found = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44743))) != -1)
            {
                double[] ArrayList = ReadNumberArray(buffer, i_found + StoreLoader.SelectSymbol(44743).Length, length, '[', ']');

                if (ArrayList.Length >= 6)
                {
                    fontMatrix = new PdfMatrix(ArrayList[0], ArrayList[1], ArrayList[2], ArrayList[3], ArrayList[4], ArrayList[5]);
                }
            }

            if ((i_found = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44766))) != -1)
            {
                int bboxOffset = i_found + StoreLoader.SelectSymbol(44766).Length;
                while (bboxOffset < length && (buffer[bboxOffset] == ' ' || buffer[bboxOffset] == '\r' || buffer[bboxOffset] == '\n'))
                {
                    ++bboxOffset;
                }

                // The bounding box may be written in braces or in brackets, and the delimiters are
                // chosen from its first character.
                bool braces = bboxOffset < length && buffer[bboxOffset] == '{';
                double[] ArrayList = ReadNumberArray(buffer, bboxOffset, length, braces ? '{' : '[', braces ? '}' : ']');

                if (ArrayList.Length >= 4)
                {
                    lockCollection = new BoundingBox(ArrayList[0], ArrayList[1], ArrayList[2], ArrayList[3]);
                }
            }

            if ((i_found = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44785))) != -1)
            {
                i = ReadToken(buffer, i_found + StoreLoader.SelectSymbol(44785).Length, length, tokenBuffer, out n);

                bool IsStandard = false;
                int k = -1;
                bool j_found = false;
                int j = 0;

                predefinedEncoding = TokenEquals(tokenBuffer, n, StoreLoader.SelectSymbol(44804));

                // A custom encoding starts with a positive count; the count only gates entry, and
                // the loop stops on the end token or at end of data, not after that many entries.
                if (!predefinedEncoding)
                {
                    int NumDifs = 0;
                    bool parsed = int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out NumDifs);

                    if (NumDifs > 0)
                    {
                        string Name0;

                        while (true)
                        {
                            i = ReadToken(buffer, i, length, tokenBuffer, out n);

                            if (n == 0 || i >= length)
                            {
                                break;
                            }

                            // A small state machine: the symbol 44837 token sets k=1, the
                            // following integer sets slot j and k=2, and the next token is the
                            // name for that slot; for example, 65 followed by a name token stores
                            // that name without its first character in slot 65 of both tables.
                            IsStandard = TokenEquals(tokenBuffer, n, StoreLoader.SelectSymbol(44837));

                            if (IsStandard)
                            {
                                k = 1;
                            }
                            else if (k == 1)
                            {
                                j_found = int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out j);

                                if (j_found)
                                {
                                    k = 2;
                                }
                            }
                            else if (k == 2)
                            {
                                Name0 = Encoding.UTF8.GetString(tokenBuffer, 0, n);
                                // Slots outside 0 to 255 are skipped, but the state still resets
                                // so the next entry parses normally.
                                if (j >= 0 && j < encodingNames.Length && j < codeNames.Length)
                                {
                                    encodingNames[j] = Name0.Substring(1);
                                    codeNames[j] = Name0.Substring(1);
                                }
                                k = -1;
                            }
                            else if (TokenEquals(tokenBuffer, n, StoreLoader.SelectSymbol(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void ParseSkipByteCount(byte[] buffer, int length)
        {
            int i = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44861));

            if (i != -1)
            {
                // The value token is read starting six bytes after the pattern's start.
                i += 6;

                int n;
                var j = ReadToken(buffer, i, length, tokenBuffer, out n);

                if (n > 0)
                {
                    // TryParse writes its out argument, so a token that does not parse sets
                    // skipByteCount to 0.
                    bool parsed = int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out skipByteCount);
                }
            }
        }

        private void ParseSubroutines(byte[] buffer, int length)
        {
            int i = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44874));

            if (i != -1)
            {
                // Reads the subroutine count starting six bytes after the pattern's start, then
                // scans forward to the first entry token.
                i += 6;

                int NumDifs;
                i = ReadInteger(buffer, i, length, tokenBuffer, out NumDifs);

                int n0;
                bool IsStandard = false;

                while (true)
                {
                    i = ReadToken(buffer, i, length, tokenBuffer, out n0);

                    if (n0 == 0 || i >= length)
                    {
                        break;
                    }

                    IsStandard = TokenEquals(tokenBuffer, n0, StoreLoader.SelectSymbol(44837));
                    if (IsStandard)
                    {
                        break;
                    }
                }

                if (IsStandard)
                {
                    // Rewinds i by three bytes so that the first ParseSubroutine call, which
                    // requires its opening token to equal symbol 44837, reads the token just
                    // found.
                    i -= 3;

                    for (int j = 0; j < NumDifs; j++)
                    {
                        ParseSubroutine(buffer, length, ref i);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one entry: the opening token, an index, a byte count and one more token, then
        /// exactly one separator byte before the raw data. It stores the decrypted data under the
        /// index and moves i to the end of that line; on bad input it returns early, and after a
        /// truncated entry i equals length, so the later calls read empty tokens and stop.
        /// </summary>
        private void ParseSubroutine(byte[] buffer, int length, ref int i)
        {
            int n0;

            i = ReadToken(buffer, i, length, tokenBuffer, out n0);

            if (n0 == 0 || i >= length)
            {
                return;
            }

            bool IsStandard = TokenEquals(tokenBuffer, n0, StoreLoader.SelectSymbol(44837));
            if (!IsStandard)
            {
                return;
            }

            int CodeNum;
            i = ReadInteger(buffer, i, length, tokenBuffer, out CodeNum);

            if (CodeNum >= 0)
            {
                int n;
                i = ReadInteger(buffer, i, length, tokenBuffer, out n);

                if (n > 0)
                {
                    i = ReadToken(buffer, i, length, tokenBuffer, out n0);
                    i = i + 1;

                    // When the byte count runs past the end of data, parsing stops here rather
                    // than decrypting out of range.
                    if (n > length - i)
                    {
                        i = length;
                        return;
                    }

                    // Key 4330 is used for subroutines and glyph programs alike; with
                    // skipByteCount 4, an entry of n bytes keeps n - 4.
                    byte[] XData = Decrypt(buffer, i, n, 4330, skipByteCount);

                    subroutines[CodeNum] = XData;

                    i = i + n;

                    while (i < length && buffer[i] != '\n' && buffer[i] != '\r')
                    {
                        i = i + 1;
                        continue;
                    }
                }
            }
        }

        private void ParseGlyphPrograms(byte[] buffer, int length)
        {
            int i = FindPattern(buffer, 0, length, StoreLoader.SelectSymbol(44887));
            if (i == -1)
            {
                return;
            }

            // The glyph count is read starting twelve bytes after the pattern's start, then i
            // advances to the first '/' that starts a glyph name.
            i += 12;

            int n;
            i = ReadInteger(buffer, i, length, tokenBuffer, out n);

            while (i < length && buffer[i] != '/')
            {
                ++i;
            }

            for (int j = 0; j < n; j++)
            {
                ParseGlyphProgram(buffer, length, ref i);
            }
        }

        /// <summary>
        /// Each entry is a slash-prefixed name, a byte count, one token, one separator byte and
        /// then the encrypted bytes. If i is not on '/', nothing is read and i stays put, so the
        /// remaining iterations of the caller's loop also return at once.
        /// </summary>
        private void ParseGlyphProgram(byte[] buffer, int length, ref int i)
        {
            if (i >= buffer.Length || buffer[i] != '/')
            {
                return;
            }

            int n;

            i = ReadToken(buffer, i, length, tokenBuffer, out n);
            string s = Encoding.UTF8.GetString(tokenBuffer, 0, n);
            s = s.Substring(1);

            int numCode;
            i = ReadInteger(buffer, i, length, tokenBuffer, out numCode);

            i = ReadToken(buffer, i, length, tokenBuffer, out n);
            i = i + 1;

            // A negative or oversized byte count ends parsing by moving i to length.
            if (numCode < 0 || numCode > length - i)
            {
                i = length;
                return;
            }

            byte[] XData = Decrypt(buffer, i, numCode, 4330, skipByteCount);

            glyphPrograms[s] = XData;

            i = i + numCode;

            // Reads the token that follows the data, then skips whitespace so i lands on the next
            // entry's '/'.
            i = ReadToken(buffer, i, length, tokenBuffer, out n);

            while (i < length && (buffer[i] == ' ' || buffer[i] == '\r' || buffer[i] == '\n'))
            {
                i = i + 1;
            }
        }
    }
}
