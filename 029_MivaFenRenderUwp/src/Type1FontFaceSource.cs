/*
 * Parses a Type 1 font program from a stream into glyph outlines and encoding tables for the
 * renderer. LoadFont reads the clear-text header up to the "eexec" marker and then the encrypted
 * section after it. It decrypts that section, reads FontMatrix, FontBBox and Encoding from the
 * header, and reads lenIV, Subrs and CharStrings from the decrypted bytes. Charstrings are kept by
 * glyph name and subroutines by index, and the lookup methods resolve character codes through the
 * 256-entry name tables. All parsing helpers share one 1024-byte word buffer and one search skip
 * table, so one instance must not parse from two threads at once.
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

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents standard Type 1 (PS) font face.
    /// </summary>
    internal class Type1FontFaceSource : FontFaceSource
    {
        /// <summary>
        /// Creates new instance of Type1FontFaceSource.
        /// </summary>
        internal Type1FontFaceSource()
        {
            // Replaced by LoadFont only when the header holds a FontMatrix with at least six
            // numbers.
            m_fontMatrix = new PdfMatrix();
            // Despite its name, this is the scratch buffer every word-reading helper copies tokens
            // into, so words longer than 1024 bytes are cut off.
            m_encryptionKey = new byte[1024];
            // Bad-character skip table for BoyerMooreSearch, one entry per byte value, rebuilt on
            // every search.
            m_encodingIndices = new int[256];
            // Starting count of leading decrypted bytes dropped from each subroutine and
            // charstring; ReadLenIV overwrites it when the font gives /lenIV.
            m_encryptionCertificateOwnerPassword = 4;

            // Decrypted subroutines keyed by their index from the "dup <index>" entries.
            m_customGlyphs = new Dictionary<int, byte[]>();
            // Decrypted charstrings keyed by glyph name without its leading slash; a repeated name
            // keeps the last one read.
            m_fontGlyphs = new Dictionary<string, byte[]>();

            m_fontResources = FontResourceProvider.SharedResources;

            // Both name tables must exist before LoadFont, because ReadPropertyDictionaryData
            // checks their lengths and writes custom entries into them.
            FillEncoding();
            FillStandardEncoding();
        }

        /// <summary>
        /// Gets whether the font uses the standard encoding.
        /// </summary>
        internal bool IsStandardEncoding
        {
            // Becomes true only when LoadFont finds "/Encoding" followed by the word
            // StandardEncoding; otherwise it stays false.
            get { return m_isStandardEncoding; }
        }

        /// <summary>
        /// Gets collection of glyph names. Index is a character code.
        /// </summary>
        internal override string[] EncodingNames
        {
            get { return m_encodingNames; }
        }

        /// <summary>
        /// Gets items of encoding tables.
        /// </summary>
        internal override OtfEncodingRecordTable[] EncodingRecordTables
        {
            get { return m_encodingTables; }
        }

        /// <summary>
        /// Checks whether the stream starts with a Type 1 font header.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>True if the content is recognized as a Type 1 font.</returns>
        internal static bool IsType1Font(Stream stream)
        {
            // Only the first 24 bytes are examined, which is enough for either marker even after a
            // six-byte binary segment prefix: "%!PS-AdobeFont" then ends at byte 20.
            int count = 24;
            byte[] signature = new byte[count];
            count = stream.Read(signature, 0, count);
            // The whole 24-byte buffer is decoded even if fewer bytes were read; the unread tail
            // stays zero and cannot match either marker. The stream is left past the bytes read.
            string sig = Encoding.UTF8.GetString(signature, 0, signature.Length);
            // Either marker anywhere in the window is accepted; the substring test does not
            // require it to sit at offset zero.
            if (sig.IndexOf("%!FontType") == -1)
            {
                if (sig.IndexOf("%!PS-AdobeFont") == -1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Glyph indices here are already character codes, so no remapping is needed.
        /// </summary>
        internal override int GetEncodingGlyphIndex(int glyphIndex)
        {
            return glyphIndex;
        }

        protected override GlyphDefinition GetGlyphDefinition(int index, double fontSize, ExtensibleGraphicPath textPath)
        {
            // A new getter is built on every call and given this instance, through which it can
            // reach the charstrings and subroutines loaded here.
            GlyphDefinitionGetter getter = new GlyphDefinitionGetter(this);
            return getter.GetGlyphDefinition(index, textPath);
        }

        /// <summary>
        /// Linear search for the first code whose custom-encoding name equals glyphName; when
        /// nothing matches, the result is 0, the same as a real match at code 0.
        /// </summary>
        internal override int GetGlyphIndex(string glyphName)
        {
            int result = 0;
            for (int i = 0; i < m_customEncoding.Length; i++)
            {
                if (m_customEncoding[i] == glyphName)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves a character code to its charstring in two steps: code to glyph name through the
        /// custom encoding, then name to decrypted bytes. A missing name or glyph yields null.
        /// </summary>
        internal byte[] GetType1Charstring(int index)
        {
            byte[] result = null;
            if (index < 256)
            {
                string glyphName = m_customEncoding[index];

                if (glyphName != null)
                {
                    if (!m_fontGlyphs.TryGetValue(glyphName, out result))
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same two-step lookup as GetType1Charstring but through m_standardEncoding, which holds
        /// the standard names plus any entries the font's own Encoding array overrode.
        /// </summary>
        internal byte[] GetStandardType1Charstring(int index)
        {
            byte[] result = null;
            if (index < 256)
            {
                string glyphName = m_standardEncoding[index];

                if (glyphName != null)
                {
                    if (!m_fontGlyphs.TryGetValue(glyphName, out result))
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under this index, or null when ReadSubroutine
        /// never stored one.
        /// </summary>
        internal byte[] GetCharacterString(int index)
        {
            byte[] result = null;
            m_customGlyphs.TryGetValue(index, out result);
            return result;
        }

        /// <summary>
        /// Loads the font program from the stream.
        /// </summary>
        /// <param name="stream"></param>
        internal void LoadFont(Stream stream)
        {
            // The clear-text header is collected into this 16 KB buffer; anything after the limit
            // is never parsed as header text.
            byte[] file = new byte[1 << 14]; //16kb
            // Must run first: it consumes the stream up to the "eexec" marker, and
            // ReadEncryptedData continues from that position.
            int encDataStart = FindEncryptionDataStart(stream, file);

            // The encrypted section is read into a fixed 256000-byte buffer, so a longer section
            // is cut off at that size.
            byte[] encodedData = new byte[256000];
            int encDataLength = ReadEncryptedData(stream, encodedData);

            // A first byte of 128 followed by type 1 or 2 is treated as a six-byte binary segment
            // header and skipped before decryption.
            int prefixLength = 0;
            if (encodedData[0] == 128)
            {
                if (encodedData[1] == 1 || encodedData[1] == 2)
                {
                    prefixLength = 6;
                }
            }

            // Decrypts the whole section with key 55665 and drops the first 4 plain bytes; the
            // result is shorter than the input by those 4 bytes.
            byte[] decodedData = DecryptFontData(encodedData, prefixLength, encDataLength, 55665, 4);
            // From here on, lengths refer to the decrypted buffer, not to the encrypted bytes that
            // were read.
            encDataLength = decodedData.Length;

            // The header is parsed only now, from the saved buffer, with the marker position as
            // its length.
            ReadPropertyDictionaryData(file, encDataStart);
            // lenIV must be known before FillSubroutines and FillCharStrings, since both drop that
            // many leading bytes from every entry they decrypt.
            ReadLenIV(decodedData, encDataLength);
            FillSubroutines(decodedData, encDataLength);
            FillCharStrings(decodedData, encDataLength);

            // Counts distinct glyph names, because charstrings with the same name overwrite each
            // other.
            m_numberOfGlyphs = m_fontGlyphs.Count;

            if (m_fontMatrix == null)
            {
                m_unitsPerEm = 1000;
            }
            else
            {
                // Units per em are the rounded reciprocal of the matrix scale: an M11 of 0.001
                // gives 1/0.001 + 0.5 = 1000.5, cast down to 1000.
                m_unitsPerEm = (ushort)((1.0 / m_fontMatrix.M11) + 0.5);
            }

            // A single synthetic encoding record is exposed whatever the font's own Encoding says.
            m_encodingTables = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode; the
            // record is tied to WinAnsi encoding here.
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = PdfFontEncoding.WinAnsiEncoding;

            m_encodingTables[0] = record;
            m_encodingTable = record;
        }

        /// <summary>
        /// Copies bytes from the stream into file until the byte just stored completes "eexec", and
        /// returns the index of that final 'c'. The stream is left just after the marker. Without a
        /// match, it returns how many bytes were read, at most 16384.
        /// </summary>
        private int FindEncryptionDataStart(Stream stream, byte[] file)
        {
            int i = 0;

            while (i < file.Length)
            {
                int nextByte = stream.ReadByte();
                if (nextByte == -1)
                {
                    break;
                }

                file[i] = (byte)nextByte;
                // The marker is checked only when a 'c' arrives, by comparing backwards from it
                // against "eexec" from its last letter.
                if (file[i] == (byte)'c')
                {
                    byte[] eexec = new byte[] { (byte)'e', (byte)'e', (byte)'x', (byte)'e', (byte)'c' };

                    // Index into eexec, walked from 4 down to 0 while indexD walks back through
                    // the file; a full match leaves it at -1.
                    int evaluationIncrement = 4;
                    int indexD = i;
                    bool equals = true;

                    // Stops at the start of the buffer as well, so "exec" near offset 0 cannot
                    // read before index 0.
                    while ((indexD >= 0) && (evaluationIncrement >= 0))
                    {
                        if ((file[indexD] != eexec[evaluationIncrement]))
                        {
                            equals = false;
                            break;
                        }

                        indexD--;
                        evaluationIncrement--;
                    }

                    // Reaching the start of the buffer before all five letters were compared
                    // leaves this above zero, which means no match.
                    if (evaluationIncrement > 0)
                    {
                        equals = false;
                    }

                    if (equals)
                    {
                        break;
                    }
                }

                i++;
            }

            // On a match i was not advanced, so it points at the 'c', and the header text handed
            // to the parser ends just before it.
            return i;
        }

        /// <summary>
        /// Skips spaces, LF and CR after the marker, then reads the rest of the stream into
        /// encodedData. The stream must be seekable, since Position and Length are used.
        /// </summary>
        private int ReadEncryptedData(Stream stream, byte[] encodedData)
        {
            int result;

            int csByte = stream.ReadByte();

            while ((csByte == 32) || (csByte == 10) || (csByte == 13))
            {
                csByte = stream.ReadByte();
            }
            // The loop has already consumed the first byte that is not whitespace, so the position
            // steps back one to keep that byte as the start of the ciphertext.
            stream.Position -= 1;

            // Reads everything that remains, capped at the buffer size; the count actually read is
            // returned and becomes the length to decrypt.
            int dataCount = (int)(stream.Length - stream.Position);
            result = stream.Read(encodedData, 0, Math.Min(dataCount, encodedData.Length));

            return result;
        }

        /// <summary>
        /// Runs the Type 1 decryption over encodedData[offset .. offset+endOffset): each plain byte
        /// is cipher XOR bits 8–15 of the running key, and then key = (cipher + key) * 52845 +
        /// 22719. The first shift plain bytes are dropped. A negative shift copies the bytes
        /// unchanged.
        /// </summary>
        private byte[] DecryptFontData(byte[] encodedData, int offset, int endOffset, int key, int shift)
        {
            byte[] result = null;
            // endOffset is a length, clamped to the bytes available after offset and to zero, so a
            // length larger than the buffer cannot read past its end.
            endOffset = Math.Max(0, Math.Min(endOffset, encodedData.Length - offset));
            if (shift >= 0)
            {
                // Output is the length minus the dropped bytes: a length of 10 with shift 4 gives
                // 6 bytes, and a length under 4 gives an empty array.
                result = new byte[Math.Max(0, endOffset - shift)];

                int c1 = 52845;
                int c2 = 22719;

                // The key is never cut to 16 bits, but only bits 8–15 reach the output. The low 16
                // bits of each product depend only on the low 16 bits of its inputs, so the bytes
                // equal those of a 16-bit running key.
                long value = key;
                for (int i = offset; i < offset + endOffset; i += 1)
                {
                    // Dropped bytes still advance the key below, so the kept bytes decrypt
                    // correctly.
                    if (i - offset >= shift)
                    {
                        result[(i - offset) - shift] = (byte)(encodedData[i] ^ (value >> 8));
                    }

                    // The key advances with the encrypted byte, not the decrypted one, as the
                    // cipher requires.
                    value = (encodedData[i] + value) * c1 + c2;
                }
            }
            else
            {
                // With a negative shift, the bytes are copied unchanged.
                result = new byte[endOffset];
                if (endOffset > 0)
                {
                    Buffer.BlockCopy(encodedData, offset, result, 0, endOffset);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the offset just past a block of length bytes, clamped to count: with offset 100,
        /// length 20 and count 110, the remaining 10 bytes are too few, so the result is 110. A
        /// negative length also jumps to count.
        /// </summary>
        private static int SkipBytes(int offset, int length, int count)
        {
            if ((length < 0) || (length >= count - offset))
            {
                return Math.Max(offset, count);
            }

            return offset + length;
        }

        /// <summary>
        /// Boyer–Moore search with only the bad-character rule, returning the index where searchFor
        /// starts in data, or -1. It scans the whole data array, and callers add the keyword length
        /// to step past the match.
        /// </summary>
        private int BoyerMooreSearch(byte[] data, int offset, int count, string searchFor)
        {
            int i, j;
            // Every byte not in the pattern allows a full-length skip.
            for (i = 0; i < 256; i++)
            {
                m_encodingIndices[i] = searchFor.Length;
            }

            // Each pattern byte gets its distance from the pattern end, later occurrences
            // overwriting earlier ones. For "/lenIV" that gives '/'=5, 'l'=4, 'e'=3, 'n'=2, 'I'=1,
            // 'V'=0.
            for (j = 1; j <= searchFor.Length; j++)
            {
                m_encodingIndices[searchFor[j - 1]] = searchFor.Length - j;
            }

            int m = searchFor.Length;
            int n = data.Length;

            if (m > n)
            {
                return -1;
            }

            // i is one past the data byte under comparison and j one past the pattern byte;
            // comparison runs right to left from the pattern's last byte.
            i = m;
            //  search phase
            j = m;

            do
            {
                // On a matching byte, both step left; when j reaches 0, the whole pattern matched
                // and i is its start. For "xx/lenIV" the search ends with i=2.
                if (data[i - 1] == searchFor[j - 1])
                {
                    i--;
                    j--;
                }
                else     //  find out how many other characters we can skip
                {
                    // On a mismatch, the window moves right by the larger of the bad-character
                    // distance and the count of bytes already matched plus one, so it always
                    // advances by at least one.
                    if ((m - j + 1) > m_encodingIndices[data[i - 1]])
                    {
                        i = i + m - j + 1;
                    }
                    else
                    {
                        i = i + m_encodingIndices[data[i - 1]];
                    }

                    j = m;
                }

            } while ((j >= 1) && (i <= n));

            // Running off the end means no match; a match found keeps i below n.
            if (i >= n)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Skips spaces, CR and LF, copies the next run of other bytes into buffer up to its
        /// length, and returns the offset just past that run. actualCount is how many bytes were
        /// copied, 0 at the end of the data.
        /// </summary>
        private int FindNextWord(byte[] data, int offset, int count, byte[] buffer, out int actualCount)
        {
            int i = 0;
            while ((offset < count) && ((data[offset] == 32) || (data[offset] == 13) || (data[offset] == 10)))
            {
                offset += 1;
            }

            // Tabs and other whitespace count as word bytes here; only space, CR and LF separate
            // words.
            while ((offset < count) && ((data[offset] != 32) && (data[offset] != 13) && (data[offset] != 10)))
            {
                if (i < buffer.Length)
                {
                    buffer[i] = data[offset];
                    i += 1;
                }
                offset += 1;
            }

            actualCount = i;

            // The returned offset sits on the separator after the word, or at count.
            return offset;
        }

        /// <summary>
        /// Reads the next word like FindNextWord and turns its bytes into a decimal integer without
        /// parsing: "256" gives 6*1 + 5*10 + 2*100 = 256. Bytes that are not digits still add (byte
        /// - 48) times their place value.
        /// </summary>
        private int FindNextWordValue(byte[] data, int offset, int count, byte[] buffer, out int value)
        {
            int i = 0;

            while ((offset < count) && ((data[offset] == 32) || (data[offset] == 13) || (data[offset] == 10)))
            {
                offset += 1;
            }

            while ((offset < count) && ((data[offset] != 32) && (data[offset] != 13) && (data[offset] != 10)))
            {
                if (i < buffer.Length)
                {
                    buffer[i] = data[offset];
                    i += 1;
                }
                offset += 1;
            }

            // Digits are taken from the last one backward, each worth ten times the one after it.
            value = 0;
            i -= 1;
            int koeff = 1;

            for (; i >= 0; i--)
            {
                value += (buffer[i] - 48) * koeff;
                koeff *= 10;
            }

            return offset;
        }

        /// <summary>
        /// Reads a bracketed list of numbers, such as "[0.001 0 0 0.001 0 0]", starting after
        /// optional whitespace. A word ending in the closing character ends the list; a word that
        /// fails to parse is added as 0.
        /// </summary>
        private double[] ReadDoublesArray(byte[] data, int offset, int count, char openning, char closing)
        {
            List<double> list = new List<double>();
            int wordLength = 0;
            double arrayElement = 0;
            bool closed = false;
            
            while ((offset < count) && ((data[offset] == 32) || (data[offset] == 13) || (data[offset] == 10)))
            {
                offset += 1;
            }

            if (offset < count)
            {
                // A '{' is accepted as the opener as well, and then '}' becomes the closer
                // whatever closing was passed.
                if (data[offset] == openning || data[offset] == '{')
                {
                    // With no opening bracket, reading starts straight at the first word, and the
                    // list ends only at a closer, at the end of the data or at an empty word.
                    closing = data[offset] == '{' ? '}' : closing;
                    offset += 1;
                }

                do
                {
                    // Each element is copied into the shared word buffer, so it must be parsed
                    // before the next read overwrites it.
                    offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);

                    if ((wordLength == 0) || (offset >= count))
                    {
                        break;
                    }

                    // A closer glued to the last number, as in "0]", is stripped and ends the list
                    // after that number is added. A lone "]" leaves nothing and breaks without
                    // adding a value.
                    if (m_encryptionKey[wordLength - 1] == (byte)closing)
                    {
                        wordLength -= 1;
                        if (wordLength == 0)
                        {
                            break;
                        }

                        closed = true;
                    }

                    // Invariant culture keeps '.' as the decimal separator whatever the device
                    // locale.
                    bool success = double.TryParse(Encoding.UTF8.GetString(m_encryptionKey, 0, wordLength), NumberStyles.Float, CultureInfo.InvariantCulture, out arrayElement);
                    list.Add(arrayElement);
                } while (!closed);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Byte-by-char equality of the first count bytes of data against an ASCII string; the
        /// lengths must match exactly.
        /// </summary>
        private bool CompareByteArray(byte[] data, int count, string searched)
        {
            if (count != searched.Length)
            {
                return false;
            }

            for (int i = 0; i < count; i++)
            {
                if (data[i] != searched[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads FontMatrix, FontBBox and a custom Encoding array from the clear-text header held
        /// in data[0..count). Each key is searched for independently, so their order in the header
        /// does not matter.
        /// </summary>
        private void ReadPropertyDictionaryData(byte[] data, int count)
        {
            int actualCount = 0;
            int offset = 0;

            // The value after "/FontMatrix" is read as numbers; fewer than six leaves the current
            // matrix in place.
            int position = BoyerMooreSearch(data, 0, count, "/FontMatrix");
            if (position != -1)
            {
                double[] arr = ReadDoublesArray(data, (position + "/FontMatrix".Length), count, '[', ']');
                // The first six numbers become the matrix; any extra are ignored. LoadFont later
                // derives units per em from its first entry.
                if (arr.Length >= 6)
                {
                    m_fontMatrix = new PdfMatrix(arr[0], arr[1], arr[2], arr[3], arr[4], arr[5]);
                }
            }

            position = BoyerMooreSearch(data, 0, count, "/FontBBox");
            if (position != -1)
            {
                double[] arr = ReadDoublesArray(data, (position + "/FontBBox".Length), count, '[', ']');
                if (arr.Length >= 4)
                {
                    m_boundingBox = new BoundingBox(arr[0], arr[1], arr[2], arr[3]);
                }
            }

            // The word after "/Encoding" is either StandardEncoding or the size of a custom
            // encoding array.
            position = BoyerMooreSearch(data, 0, count, "/Encoding");
            if (position != -1)
            {
                offset = FindNextWord(data, (position + "/Encoding".Length), count, m_encryptionKey, out actualCount);

                int state = -1;
                int encodingIndex = 0;

                // For StandardEncoding, the preset name tables are kept as they are.
                m_isStandardEncoding = CompareByteArray(m_encryptionKey, actualCount, "StandardEncoding");
                if (!m_isStandardEncoding)
                {
                    // On a failed parse the count is 0, and the entries below are not read.
                    bool result = int.TryParse(Encoding.UTF8.GetString(m_encryptionKey, 0, actualCount), NumberStyles.Float, CultureInfo.InvariantCulture, out int numberOfEncodings);

                    if (numberOfEncodings > 0)
                    {
                        // Small state machine over "dup <code> /<name> put" entries: "dup" sets
                        // state 1, a valid code sets state 2, and the following name is stored.
                        // "readonly" stops the scan only outside an entry, when state is -1.
                        while (true)
                        {
                            offset = FindNextWord(data, offset, count, m_encryptionKey, out actualCount);
                            if ((actualCount == 0) || (offset >= count))
                            {
                                break;
                            }

                            // "dup" always restarts an entry, even in the middle of a broken one.
                            if ((CompareByteArray(m_encryptionKey, actualCount, "dup")))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                // The code must fall within both 256-entry tables, or the entry is
                                // dropped and its name word is ignored.
                                if (int.TryParse(Encoding.UTF8.GetString(m_encryptionKey, 0, actualCount), NumberStyles.Float, CultureInfo.InvariantCulture, out encodingIndex)
                                    && (encodingIndex >= 0) && (encodingIndex < m_encodingNames.Length) && (encodingIndex < m_standardEncoding.Length))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                // The name is stored without its leading '/' in both tables, so
                                // code lookups through either table see the font's own name. For
                                // "dup 65 /A put", both tables get "A" at 65, and "put" is then
                                // skipped.
                                string name = Encoding.UTF8.GetString(m_encryptionKey, 0, actualCount);
                                m_encodingNames[encodingIndex] = name.Substring(1);
                                m_standardEncoding[encodingIndex] = name.Substring(1);

                                state = -1;
                            }
                            else if ((CompareByteArray(m_encryptionKey, actualCount, "readonly")))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds "/lenIV" in the decrypted section and stores the integer after it as the number of
        /// leading bytes to drop per charstring. Without the key, the preset 4 stays.
        /// </summary>
        private void ReadLenIV(byte[] data, int count)
        {
            int position = BoyerMooreSearch(data, 0, count, "/lenIV");
            if (position == -1)
            {
                return;
            }

            position += "/lenIV".Length;
            int wordLength = 0;
            // The returned offset is not needed, since only the value is used.
            FindNextWord(data, position, count, m_encryptionKey, out wordLength);
            if (wordLength > 0)
            {
                // When the word does not parse, TryParse still writes its out argument, which sets
                // the count to 0.
                bool result = int.TryParse(Encoding.UTF8.GetString(m_encryptionKey, 0, wordLength), NumberStyles.Float, CultureInfo.InvariantCulture, out m_encryptionCertificateOwnerPassword);
            }
        }

        /// <summary>
        /// Finds "/Subrs", reads how many subroutines follow, moves to the first "dup", and reads
        /// that many entries through ReadSubroutine. Without "/Subrs", nothing is stored.
        /// </summary>
        private void FillSubroutines(byte[] data, int count)
        {
            int position = BoyerMooreSearch(data, 0, count, "/Subrs");
            if (position == -1)
            {
                return;
            }

            position += "/Subrs".Length;
            int numberOfSubrs = 0;
            // The count is parsed digit by digit, so "/Subrs 5 array" yields 5 and leaves the
            // position after it.
            position = FindNextWordValue(data, position, count, m_encryptionKey, out numberOfSubrs);

            int wordLength = 0;
            bool found = false;
            // Skips words such as "array" until the first "dup"; reaching the end without one
            // leaves found false and reads nothing.
            do
            {
                position = FindNextWord(data, position, count, m_encryptionKey, out wordLength);
                if ((wordLength == 0) || (position >= count))
                {
                    break;
                }

                found = CompareByteArray(m_encryptionKey, wordLength, "dup");
            } while (!found);

            if (found)
            {
                // FindNextWord left the position just past "dup", so backing up three bytes puts
                // it on the 'd', where ReadSubroutine expects to read "dup" again.
                position -= "dup".Length;
                // Stops after the declared count or at the end of the data, whichever comes first.
                for (int i = 0; (i < numberOfSubrs) && (position < count); i++)
                {
                    ReadSubroutine(data, count, ref position);
                }
            }
        }

        /// <summary>
        /// Reads one "dup &lt;index&gt; &lt;length&gt; &lt;token&gt; &lt;binary&gt;" entry and
        /// stores the decrypted binary under index, then advances offset to the end of that line.
        /// offset always moves forward, even when the entry is rejected.
        /// </summary>
        private void ReadSubroutine(byte[] data, int count, ref int offset)
        {
            int wordLength = 0;
            offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);
            if ((wordLength == 0) || (offset >= count))
            {
                return;
            }

            // Anything but "dup" ends this entry without storing it; the caller's loop then moves
            // on from the new offset.
            if (!CompareByteArray(m_encryptionKey, wordLength, "dup"))
            {
                return;
            }

            int index = 0;
            // Index and length are parsed by FindNextWordValue, so a sign or non-digit would not
            // give a valid number.
            offset = FindNextWordValue(data, offset, count, m_encryptionKey, out index);
            if (index >= 0)
            {
                int length = 0;
                offset = FindNextWordValue(data, offset, count, m_encryptionKey, out length);
                if (length > 0)
                {
                    // Skips the token between length and binary, whatever it is.
                    offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);
                    // Exactly one separator byte follows that token; the binary starts right after
                    // it and may itself contain whitespace bytes.
                    offset += 1;
                    // Subroutines use key 4330 and drop the lenIV count of leading bytes, so
                    // ReadLenIV must already have run.
                    byte[] subr = DecryptFontData(data, offset, length, 4330, m_encryptionCertificateOwnerPassword);
                    m_customGlyphs[index] = subr;
                    // Jumps over the binary by its declared length rather than scanning it, since
                    // it may hold any byte values.
                    offset = SkipBytes(offset, length, count);

                    // Skips the rest of the line, such as "NP", stopping at CR or LF so the next
                    // FindNextWord begins at the next entry.
                    while ((offset < count) && (data[offset] != 10) && (data[offset] != 13))
                    {
                        offset += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Finds "/CharStrings", reads how many entries follow, and reads each "/name
        /// &lt;length&gt; &lt;token&gt; &lt;binary&gt; &lt;token&gt;" entry through ReadCharString
        /// into m_fontGlyphs.
        /// </summary>
        private void FillCharStrings(byte[] data, int count)
        {
            int position = BoyerMooreSearch(data, 0, count, "/CharStrings");
            if (position == -1)
            {
                return;
            }

            position += "/CharStrings".Length;
            int numberOfCharStrings = 0;
            // The count comes first; the words after it up to the first '/' are skipped below.
            position = FindNextWordValue(data, position, count, m_encryptionKey, out numberOfCharStrings);

            // Moves to the '/' of the first glyph name, since ReadCharString requires that byte.
            while ((position < count) && (data[position] != (byte)'/'))
            {
                position += 1;
            }

            // If an entry leaves the position off a '/', the calls that follow return at once, so
            // the loop just runs out its count.
            for (int i = 0; (i < numberOfCharStrings) && (position < count); i++)
            {
                ReadCharString(data, count, ref position);
            }
        }

        /// <summary>
        /// Reads one glyph entry starting at its '/', decrypts the binary, and stores it by name,
        /// leaving offset at the next non-whitespace byte.
        /// </summary>
        private void ReadCharString(byte[] data, int count, ref int offset)
        {
            // An entry must begin with '/'; otherwise offset is left untouched.
            if ((offset >= count) || (offset >= data.Length) || (data[offset] != (byte)'/'))
            {
                return;
            }

            int wordLength = 0;
            offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);
            if (wordLength == 0)
            {
                return;
            }

            // The name is kept without its leading '/': "/A" is stored as "A", the form the
            // encoding tables use.
            string glyphName = Encoding.UTF8.GetString(m_encryptionKey, 0, wordLength);
            glyphName = glyphName.Substring(1);

            int length = 0;
            // Length of the encrypted binary that follows.
            offset = FindNextWordValue(data, offset, count, m_encryptionKey, out length);
            // Skips the token that introduces the binary.
            offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);
            // The binary starts one separator byte after that token.
            offset += 1;
            // Same key and lenIV drop as for subroutines.
            byte[] charString = DecryptFontData(data, offset, length, 4330, m_encryptionCertificateOwnerPassword);
            // A later entry with the same name replaces the earlier one.
            m_fontGlyphs[glyphName] = charString;
            // Steps over the binary by its length, clamped to the end of the data.
            offset = SkipBytes(offset, length, count);
            // Consumes the token that closes the entry.
            offset = FindNextWord(data, offset, count, m_encryptionKey, out wordLength);

            // Leaves offset on the next '/' when entries are separated by whitespace only.
            while ((offset < count) && ((data[offset] == 32) || (data[offset] == 13) || (data[offset] == 10)))
            {
                offset += 1;
            }
        }

        /// <summary>
        /// Fills the code-to-name table that EncodingNames returns: every code starts as ".notdef",
        /// and the assignments below give names to the printable codes. ReadPropertyDictionaryData
        /// may override entries later.
        /// </summary>
        private void FillEncoding()
        {
            // A fixed size of 256 matches the one-byte character codes, and the custom-encoding
            // parser checks indices against this length.
            m_encodingNames = new string[256];

            for (int i = 0; i < m_encodingNames.Length; i++)
            {
                m_encodingNames[i] = ".notdef";
            }

            // Codes 0x20 to 0x7E get names in ASCII order; the upper codes assigned afterwards
            // leave gaps that stay ".notdef".
            m_encodingNames[0x20] = "space";
            m_encodingNames[0x21] = "exclam";
            m_encodingNames[0x22] = "quotedbl";
            m_encodingNames[0x23] = "numbersign";
            m_encodingNames[0x24] = "dollar";
            m_encodingNames[0x25] = "percent";
            m_encodingNames[0x26] = "ampersand";
            m_encodingNames[0x27] = "quoteright";
            m_encodingNames[0x28] = "parenleft";
            m_encodingNames[0x29] = "parenright";
            m_encodingNames[0x2A] = "asterisk";
            m_encodingNames[0x2B] = "plus";
            m_encodingNames[0x2C] = "comma";
            m_encodingNames[0x2D] = "hyphen";
            m_encodingNames[0x2E] = "period";
            m_encodingNames[0x2F] = "slash";
            m_encodingNames[0x30] = "zero";
            m_encodingNames[0x31] = "one";
            m_encodingNames[0x32] = "two";
            m_encodingNames[0x33] = "three";
            m_encodingNames[0x34] = "four";
            m_encodingNames[0x35] = "five";
            m_encodingNames[0x36] = "six";
            m_encodingNames[0x37] = "seven";
            m_encodingNames[0x38] = "eight";
            m_encodingNames[0x39] = "nine";
            m_encodingNames[0x3A] = "colon";
            m_encodingNames[0x3B] = "semicolon";
            m_encodingNames[0x3C] = "less";
            m_encodingNames[0x3D] = "equal";
            m_encodingNames[0x3E] = "greater";
            m_encodingNames[0x3F] = "question";
            m_encodingNames[0x40] = "at";
            m_encodingNames[0x41] = "A";
            m_encodingNames[0x42] = "B";
            m_encodingNames[0x43] = "C";
            m_encodingNames[0x44] = "D";
            m_encodingNames[0x45] = "E";
            m_encodingNames[0x46] = "F";
            m_encodingNames[0x47] = "G";
            m_encodingNames[0x48] = "H";
            m_encodingNames[0x49] = "I";
            m_encodingNames[0x4A] = "J";
            m_encodingNames[0x4B] = "K";
            m_encodingNames[0x4C] = "L";
            m_encodingNames[0x4D] = "M";
            m_encodingNames[0x4E] = "N";
            m_encodingNames[0x4F] = "O";
            m_encodingNames[0x50] = "P";
            m_encodingNames[0x51] = "Q";
            m_encodingNames[0x52] = "R";
            m_encodingNames[0x53] = "S";
            m_encodingNames[0x54] = "T";
            m_encodingNames[0x55] = "U";
            m_encodingNames[0x56] = "V";
            m_encodingNames[0x57] = "W";
            m_encodingNames[0x58] = "X";
            m_encodingNames[0x59] = "Y";
            m_encodingNames[0x5A] = "Z";
            m_encodingNames[0x5B] = "bracketleft";
            m_encodingNames[0x5C] = "backslash";
            m_encodingNames[0x5D] = "bracketright";
            m_encodingNames[0x5E] = "asciicircum";
            m_encodingNames[0x5F] = "underscore";
            m_encodingNames[0x60] = "quoteleft";
            m_encodingNames[0x61] = "a";
            m_encodingNames[0x62] = "b";
            m_encodingNames[0x63] = "c";
            m_encodingNames[0x64] = "d";
            m_encodingNames[0x65] = "e";
            m_encodingNames[0x66] = "f";
            m_encodingNames[0x67] = "g";
            m_encodingNames[0x68] = "h";
            m_encodingNames[0x69] = "i";
            m_encodingNames[0x6A] = "j";
            m_encodingNames[0x6B] = "k";
            m_encodingNames[0x6C] = "l";
            m_encodingNames[0x6D] = "m";
            m_encodingNames[0x6E] = "n";
            m_encodingNames[0x6F] = "o";
            m_encodingNames[0x70] = "p";
            m_encodingNames[0x71] = "q";
            m_encodingNames[0x72] = "r";
            m_encodingNames[0x73] = "s";
            m_encodingNames[0x74] = "t";
            m_encodingNames[0x75] = "u";
            m_encodingNames[0x76] = "v";
            m_encodingNames[0x77] = "w";
            m_encodingNames[0x78] = "x";
            m_encodingNames[0x79] = "y";
            m_encodingNames[0x7A] = "z";
            m_encodingNames[0x7B] = "braceleft";
            m_encodingNames[0x7C] = "bar";
            m_encodingNames[0x7D] = "braceright";
            m_encodingNames[0x7E] = "asciitilde";
            m_encodingNames[0xA1] = "exclamdown";
            m_encodingNames[0xA2] = "cent";
            m_encodingNames[0xA3] = "sterling";
            m_encodingNames[0xA4] = "fraction";
            m_encodingNames[0xA5] = "yen";
            m_encodingNames[0xA6] = "florin";
            m_encodingNames[0xA7] = "section";
            m_encodingNames[0xA8] = "currency1";
            m_encodingNames[0xA9] = "quotesingle";
            m_encodingNames[0xAA] = "quotedblleft";
            m_encodingNames[0xAB] = "guillemotleft";
            m_encodingNames[0xAC] = "guilsinglleft";
            m_encodingNames[0xAD] = "guilsinglright";
            m_encodingNames[0xAE] = "fi";
            m_encodingNames[0xAF] = "fl";
            m_encodingNames[0xB1] = "endash";
            m_encodingNames[0xB2] = "dagger";
            m_encodingNames[0xB3] = "daggerdbl";
            m_encodingNames[0xB4] = "periodcentered";
            m_encodingNames[0xB6] = "paragraph";
            m_encodingNames[0xB7] = "bullet";
            m_encodingNames[0xB8] = "quotesinglbase";
            m_encodingNames[0xB9] = "quotedblbase";
            m_encodingNames[0xBA] = "quotedblright";
            m_encodingNames[0xBB] = "guillemotright";
            m_encodingNames[0xBC] = "ellipsis";
            m_encodingNames[0xBD] = "perthousand";
            m_encodingNames[0xBF] = "questiondown";
            m_encodingNames[0xC1] = "grave";
            m_encodingNames[0xC2] = "acute";
            m_encodingNames[0xC3] = "circumflex";
            m_encodingNames[0xC4] = "tilde";
            m_encodingNames[0xC5] = "macron";
            m_encodingNames[0xC6] = "breve";
            m_encodingNames[0xC7] = "dotaccent";
            m_encodingNames[0xC8] = "dieresis";
            m_encodingNames[0xCA] = "ring";
            m_encodingNames[0xCB] = "cedilla";
            m_encodingNames[0xCD] = "hungarumlaut";
            m_encodingNames[0xCE] = "ogonek";
            m_encodingNames[0xCF] = "caron";
            m_encodingNames[0xD0] = "emdash";
            m_encodingNames[0xE1] = "AE";
            m_encodingNames[0xE3] = "ordfeminine";
            m_encodingNames[0xE8] = "Lslash";
            m_encodingNames[0xE9] = "Oslash";
            m_encodingNames[0xEA] = "OE";
            m_encodingNames[0xEB] = "ordmasculine";
            m_encodingNames[0xF1] = "ae";
            m_encodingNames[0xF5] = "dotlessi";
            m_encodingNames[0xF8] = "lslash";
            m_encodingNames[0xF9] = "oslash";
            m_encodingNames[0xFA] = "oe";
            m_encodingNames[0xFB] = "germandbls";
        }

        /// <summary>
        /// Builds a second table with the same content as m_encodingNames. It is a separate array,
        /// so GetStandardType1Charstring and the custom-encoding parser each work on their own
        /// copy.
        /// </summary>
        private void FillStandardEncoding()
        {
            // Also 256 entries, so both tables accept the same code range when a custom Encoding
            // is applied.
            m_standardEncoding = new string[256];

            for (int i = 0; i < m_standardEncoding.Length; i++)
            {
                m_standardEncoding[i] = ".notdef";
            }

            m_standardEncoding[0x20] = "space";
            m_standardEncoding[0x21] = "exclam";
            m_standardEncoding[0x22] = "quotedbl";
            m_standardEncoding[0x23] = "numbersign";
            m_standardEncoding[0x24] = "dollar";
            m_standardEncoding[0x25] = "percent";
            m_standardEncoding[0x26] = "ampersand";
            m_standardEncoding[0x27] = "quoteright";
            m_standardEncoding[0x28] = "parenleft";
            m_standardEncoding[0x29] = "parenright";
            m_standardEncoding[0x2A] = "asterisk";
            m_standardEncoding[0x2B] = "plus";
            m_standardEncoding[0x2C] = "comma";
            m_standardEncoding[0x2D] = "hyphen";
            m_standardEncoding[0x2E] = "period";
            m_standardEncoding[0x2F] = "slash";
            m_standardEncoding[0x30] = "zero";
            m_standardEncoding[0x31] = "one";
            m_standardEncoding[0x32] = "two";
            m_standardEncoding[0x33] = "three";
            m_standardEncoding[0x34] = "four";
            m_standardEncoding[0x35] = "five";
            m_standardEncoding[0x36] = "six";
            m_standardEncoding[0x37] = "seven";
            m_standardEncoding[0x38] = "eight";
            m_standardEncoding[0x39] = "nine";
            m_standardEncoding[0x3A] = "colon";
            m_standardEncoding[0x3B] = "semicolon";
            m_standardEncoding[0x3C] = "less";
            m_standardEncoding[0x3D] = "equal";
            m_standardEncoding[0x3E] = "greater";
            m_standardEncoding[0x3F] = "question";
            m_standardEncoding[0x40] = "at";
            m_standardEncoding[0x41] = "A";
            m_standardEncoding[0x42] = "B";
            m_standardEncoding[0x43] = "C";
            m_standardEncoding[0x44] = "D";
            m_standardEncoding[0x45] = "E";
            m_standardEncoding[0x46] = "F";
            m_standardEncoding[0x47] = "G";
            m_standardEncoding[0x48] = "H";
            m_standardEncoding[0x49] = "I";
            m_standardEncoding[0x4A] = "J";
            m_standardEncoding[0x4B] = "K";
            m_standardEncoding[0x4C] = "L";
            m_standardEncoding[0x4D] = "M";
            m_standardEncoding[0x4E] = "N";
            m_standardEncoding[0x4F] = "O";
            m_standardEncoding[0x50] = "P";
            m_standardEncoding[0x51] = "Q";
            m_standardEncoding[0x52] = "R";
            m_standardEncoding[0x53] = "S";
            m_standardEncoding[0x54] = "T";
            m_standardEncoding[0x55] = "U";
            m_standardEncoding[0x56] = "V";
            m_standardEncoding[0x57] = "W";
            m_standardEncoding[0x58] = "X";
            m_standardEncoding[0x59] = "Y";
            m_standardEncoding[0x5A] = "Z";
            m_standardEncoding[0x5B] = "bracketleft";
            m_standardEncoding[0x5C] = "backslash";
            m_standardEncoding[0x5D] = "bracketright";
            m_standardEncoding[0x5E] = "asciicircum";
            m_standardEncoding[0x5F] = "underscore";
            m_standardEncoding[0x60] = "quoteleft";
            m_standardEncoding[0x61] = "a";
            m_standardEncoding[0x62] = "b";
            m_standardEncoding[0x63] = "c";
            m_standardEncoding[0x64] = "d";
            m_standardEncoding[0x65] = "e";
            m_standardEncoding[0x66] = "f";
            m_standardEncoding[0x67] = "g";
            m_standardEncoding[0x68] = "h";
            m_standardEncoding[0x69] = "i";
            m_standardEncoding[0x6A] = "j";
            m_standardEncoding[0x6B] = "k";
            m_standardEncoding[0x6C] = "l";
            m_standardEncoding[0x6D] = "m";
            m_standardEncoding[0x6E] = "n";
            m_standardEncoding[0x6F] = "o";
            m_standardEncoding[0x70] = "p";
            m_standardEncoding[0x71] = "q";
            m_standardEncoding[0x72] = "r";
            m_standardEncoding[0x73] = "s";
            m_standardEncoding[0x74] = "t";
            m_standardEncoding[0x75] = "u";
            m_standardEncoding[0x76] = "v";
            m_standardEncoding[0x77] = "w";
            m_standardEncoding[0x78] = "x";
            m_standardEncoding[0x79] = "y";
            m_standardEncoding[0x7A] = "z";
            m_standardEncoding[0x7B] = "braceleft";
            m_standardEncoding[0x7C] = "bar";
            m_standardEncoding[0x7D] = "braceright";
            m_standardEncoding[0x7E] = "asciitilde";
            m_standardEncoding[0xA1] = "exclamdown";
            m_standardEncoding[0xA2] = "cent";
            m_standardEncoding[0xA3] = "sterling";
            m_standardEncoding[0xA4] = "fraction";
            m_standardEncoding[0xA5] = "yen";
            m_standardEncoding[0xA6] = "florin";
            m_standardEncoding[0xA7] = "section";
            m_standardEncoding[0xA8] = "currency1";
            m_standardEncoding[0xA9] = "quotesingle";
            m_standardEncoding[0xAA] = "quotedblleft";
            m_standardEncoding[0xAB] = "guillemotleft";
            m_standardEncoding[0xAC] = "guilsinglleft";
            m_standardEncoding[0xAD] = "guilsinglright";
            m_standardEncoding[0xAE] = "fi";
            m_standardEncoding[0xAF] = "fl";
            m_standardEncoding[0xB1] = "endash";
            m_standardEncoding[0xB2] = "dagger";
            m_standardEncoding[0xB3] = "daggerdbl";
            m_standardEncoding[0xB4] = "periodcentered";
            m_standardEncoding[0xB6] = "paragraph";
            m_standardEncoding[0xB7] = "bullet";
            m_standardEncoding[0xB8] = "quotesinglbase";
            m_standardEncoding[0xB9] = "quotedblbase";
            m_standardEncoding[0xBA] = "quotedblright";
            m_standardEncoding[0xBB] = "guillemotright";
            m_standardEncoding[0xBC] = "ellipsis";
            m_standardEncoding[0xBD] = "perthousand";
            m_standardEncoding[0xBF] = "questiondown";
            m_standardEncoding[0xC1] = "grave";
            m_standardEncoding[0xC2] = "acute";
            m_standardEncoding[0xC3] = "circumflex";
            m_standardEncoding[0xC4] = "tilde";
            m_standardEncoding[0xC5] = "macron";
            m_standardEncoding[0xC6] = "breve";
            m_standardEncoding[0xC7] = "dotaccent";
            m_standardEncoding[0xC8] = "dieresis";
            m_standardEncoding[0xCA] = "ring";
            m_standardEncoding[0xCB] = "cedilla";
            m_standardEncoding[0xCD] = "hungarumlaut";
            m_standardEncoding[0xCE] = "ogonek";
            m_standardEncoding[0xCF] = "caron";
            m_standardEncoding[0xD0] = "emdash";
            m_standardEncoding[0xE1] = "AE";
            m_standardEncoding[0xE3] = "ordfeminine";
            m_standardEncoding[0xE8] = "Lslash";
            m_standardEncoding[0xE9] = "Oslash";
            m_standardEncoding[0xEA] = "OE";
            m_standardEncoding[0xEB] = "ordmasculine";
            m_standardEncoding[0xF1] = "ae";
            m_standardEncoding[0xF5] = "dotlessi";
            m_standardEncoding[0xF8] = "lslash";
            m_standardEncoding[0xF9] = "oslash";
            m_standardEncoding[0xFA] = "oe";
            m_standardEncoding[0xFB] = "germandbls";
        }

        #region Fields
        /// <summary>
        /// Set by ReadPropertyDictionaryData; stays false when no /Encoding key is found.
        /// </summary>
        protected bool m_isStandardEncoding;

        /// <summary>
        /// Holds shift distances by byte value and is overwritten on every BoyerMooreSearch.
        /// </summary>
        protected int[] m_encodingIndices;

        /// <summary>
        /// Six-number matrix from the header; its first entry sets units per em in LoadFont.
        /// </summary>
        protected PdfMatrix m_fontMatrix;        

        /// <summary>
        /// Shared token buffer; each word read overwrites the last, so a token must be used before
        /// the next read.
        /// </summary>
        protected byte[] m_encryptionKey;

        /// <summary>
        /// Number of leading decrypted bytes removed from each subroutine and charstring; 4 by
        /// default, or the font's /lenIV value.
        /// </summary>
        protected int m_encryptionCertificateOwnerPassword;

        /// <summary>
        /// Filled by ReadSubroutine and read by GetCharacterString.
        /// </summary>
        protected Dictionary<int, byte[]> m_customGlyphs;

        /// <summary>
        /// Filled by ReadCharString and read through the encoding tables by the charstring lookups.
        /// </summary>
        protected Dictionary<string, byte[]> m_fontGlyphs;

        /// <summary>
        /// Set by LoadFont to a single record; null before loading.
        /// </summary>
        protected OtfEncodingRecordTable[] m_encodingTables;

        /// <summary>
        /// Code-to-name table returned by EncodingNames.
        /// </summary>
        protected string[] m_encodingNames;

        /// <summary>
        /// Code-to-name table used by GetStandardType1Charstring; it takes the same custom entries
        /// as m_encodingNames.
        /// </summary>
        protected string[] m_standardEncoding;
        #endregion        
    }
}
