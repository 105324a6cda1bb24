/*
 * Loads a Type 1 font program, either as plain text or with PFB segment headers, and serves its
 * glyph outlines by character code or by glyph name. TestForm drives the load. FindEexec copies
 * the clear-text header up to the eexec keyword, LoadFile reads the encrypted remainder and
 * Decrypt unmasks it. The Parse methods then fill the font matrix, bounding box, encoding tables,
 * lenIV, subroutines and charstrings. All token readers share the one keyword scratch buffer, and
 * Find rebuilds the shared dictionary skip table on each call, so these helpers must not run at
 * the same time on one instance. DockingPaneStack is a base class, and most of its overloads throw
 * unless a derived type overrides them.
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
    /// PFB wrapper for rendering
    /// </summary>
    internal class PluginCollection : DriveContext
    {
        /// <summary>
        /// ctor
        /// </summary>
        internal PluginCollection()
        {
            // Defaults used when the font omits the matching keys. A lenIV of 4 means the first
            // four bytes of each decrypted charstring or subroutine are dropped unless /lenIV says
            // otherwise.
            fontMatrix = new PdfMatrix();
            keyword = new byte[1024];
            dictionary = new int[256];            
            lenIV = 4;
            subrs = new Dictionary<int, byte[]>();
            charStrings = new Dictionary<string, byte[]>();

            currentId = ToolbarEventArgs.timerHandle;

            // Both tables start as the same built-in code-to-name map. ParseHeader later
            // overwrites entries in both when the font carries its own Encoding array.
            ViewDevice();
            ExtractControl();
        }

        #region Fields

        /// <summary>
        /// Set by ParseHeader only when the /Encoding value is exactly StandardEncoding. It stays
        /// false otherwise, including when no /Encoding key is found.
        /// </summary>
        bool isStandardEncoding;
        
        /// <summary>
        /// Replaced in ParseHeader only when /FontMatrix yields at least six numbers. TestForm
        /// derives outputDisposed from its M11.
        /// </summary>
        PdfMatrix fontMatrix;

        /// <summary>
        /// Shared token buffer. GetBuff and GetBinaryBuff copy at most 1024 bytes of a token into
        /// it, so a token's bytes are valid only until the next read.
        /// </summary>
        byte[] keyword;

        /// <summary>
        /// Code-to-glyph-name tables indexed 0..255. JoinStub reads standardEncoding, and
        /// AddActivator exposes pdfEncoding.
        /// </summary>
        string[] standardEncoding;
        string[] pdfEncoding;

        /// <summary>
        /// Skip table for Find, indexed by byte value. Every Find call overwrites it.
        /// </summary>
        int[] dictionary;

        /// <summary>
        /// Number of leading decrypted bytes dropped from each subroutine and charstring.
        /// ParseLenIV may replace it.
        /// </summary>
        int lenIV;

        /// <summary>
        /// Decrypted subroutines are keyed by their dup index, and decrypted charstrings by glyph
        /// name without the leading slash. A repeated key keeps the last entry parsed.
        /// </summary>
        Dictionary<int, byte[]> subrs;
        Dictionary<string, byte[]> charStrings;
        /// <summary>
        /// Set by TestForm to a single Unicode record. Null before loading.
        /// </summary>
        OtfEncodingRecordTable[] cmaps;

        #endregion Fields

        #region Properties

        /// <summary>
        /// True only when the font's /Encoding names StandardEncoding.
        /// </summary>
        internal bool GenerateAddin
        {
            get
            {
                return isStandardEncoding;
            }
        }
        
        /// <summary>
        /// Exposes pdfEncoding, including any entries ParseHeader wrote from the font's own
        /// Encoding array.
        /// </summary>
        internal override string[] AddActivator
        {
            get
            {
                return pdfEncoding;
            }
        }

        /// <summary>
        /// Returns null until TestForm has run, then the single record it built.
        /// </summary>
        internal override OtfEncodingRecordTable[] DisposeDockingPane
        {
            get
            {
                return cmaps;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Detects a Type 1 font by looking for either header signature within the first 24 bytes.
        /// The window also covers a PFB file, whose 6-byte segment header comes before the text: 6
        /// plus the 14 characters of %!PS-AdobeFont fit in 24. The stream is left advanced by the
        /// bytes read. A short read leaves zeros in the rest of the buffer, and zeros cannot form
        /// either signature.
        /// </summary>
        internal static bool CopyStore(Stream fontStream)
        {
            byte[] buffer = new byte[24];

            int offset = fontStream.Read(buffer, 0, buffer.Length);

            string str = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            return str.IndexOf("%!FontType") != -1 || str.IndexOf("%!PS-AdobeFont") != -1;            
        }

        /// <summary>
        /// Fills pdfEncoding. Every code starts as .notdef and only the listed codes get names,
        /// e.g. 65 → A, 39 → quoteright, 161 → exclamdown. Gaps such as 127–160, 176 and 209–224
        /// remain .notdef.
        /// </summary>
        private void ViewDevice()
        {
            pdfEncoding = new string[256];

            for (int i = 0; i < pdfEncoding.Length; i++)
            {
                pdfEncoding[i] = ".notdef";
            }

            pdfEncoding[32] = "space";
            pdfEncoding[33] = "exclam";
            pdfEncoding[34] = "quotedbl";
            pdfEncoding[35] = "numbersign";
            pdfEncoding[36] = "dollar";
            pdfEncoding[37] = "percent";
            pdfEncoding[38] = "ampersand";
            pdfEncoding[39] = "quoteright";
            pdfEncoding[40] = "parenleft";
            pdfEncoding[41] = "parenright";
            pdfEncoding[42] = "asterisk";
            pdfEncoding[43] = "plus";
            pdfEncoding[44] = "comma";
            pdfEncoding[45] = "hyphen";
            pdfEncoding[46] = "period";
            pdfEncoding[47] = "slash";
            pdfEncoding[48] = "zero";
            pdfEncoding[49] = "one";
            pdfEncoding[50] = "two";
            pdfEncoding[51] = "three";
            pdfEncoding[52] = "four";
            pdfEncoding[53] = "five";
            pdfEncoding[54] = "six";
            pdfEncoding[55] = "seven";
            pdfEncoding[56] = "eight";
            pdfEncoding[57] = "nine";
            pdfEncoding[58] = "colon";
            pdfEncoding[59] = "semicolon";
            pdfEncoding[60] = "less";
            pdfEncoding[61] = "equal";
            pdfEncoding[62] = "greater";
            pdfEncoding[63] = "question";
            pdfEncoding[64] = "at";
            pdfEncoding[65] = "A";
            pdfEncoding[66] = "B";
            pdfEncoding[67] = "C";
            pdfEncoding[68] = "D";
            pdfEncoding[69] = "E";
            pdfEncoding[70] = "F";
            pdfEncoding[71] = "G";
            pdfEncoding[72] = "H";
            pdfEncoding[73] = "I";
            pdfEncoding[74] = "J";
            pdfEncoding[75] = "K";
            pdfEncoding[76] = "L";
            pdfEncoding[77] = "M";
            pdfEncoding[78] = "N";
            pdfEncoding[79] = "O";
            pdfEncoding[80] = "P";
            pdfEncoding[81] = "Q";
            pdfEncoding[82] = "R";
            pdfEncoding[83] = "S";
            pdfEncoding[84] = "T";
            pdfEncoding[85] = "U";
            pdfEncoding[86] = "V";
            pdfEncoding[87] = "W";
            pdfEncoding[88] = "X";
            pdfEncoding[89] = "Y";
            pdfEncoding[90] = "Z";
            pdfEncoding[91] = "bracketleft";
            pdfEncoding[92] = "backslash";
            pdfEncoding[93] = "bracketright";
            pdfEncoding[94] = "asciicircum";
            pdfEncoding[95] = "underscore";
            pdfEncoding[96] = "quoteleft";
            pdfEncoding[97] = "a";
            pdfEncoding[98] = "b";
            pdfEncoding[99] = "c";
            pdfEncoding[100] = "d";
            pdfEncoding[101] = "e";
            pdfEncoding[102] = "f";
            pdfEncoding[103] = "g";
            pdfEncoding[104] = "h";
            pdfEncoding[105] = "i";
            pdfEncoding[106] = "j";
            pdfEncoding[107] = "k";
            pdfEncoding[108] = "l";
            pdfEncoding[109] = "m";
            pdfEncoding[110] = "n";
            pdfEncoding[111] = "o";
            pdfEncoding[112] = "p";
            pdfEncoding[113] = "q";
            pdfEncoding[114] = "r";
            pdfEncoding[115] = "s";
            pdfEncoding[116] = "t";
            pdfEncoding[117] = "u";
            pdfEncoding[118] = "v";
            pdfEncoding[119] = "w";
            pdfEncoding[120] = "x";
            pdfEncoding[121] = "y";
            pdfEncoding[122] = "z";
            pdfEncoding[123] = "braceleft";
            pdfEncoding[124] = "bar";
            pdfEncoding[125] = "braceright";
            pdfEncoding[126] = "asciitilde";
            pdfEncoding[161] = "exclamdown";
            pdfEncoding[162] = "cent";
            pdfEncoding[163] = "sterling";
            pdfEncoding[164] = "fraction";
            pdfEncoding[165] = "yen";
            pdfEncoding[166] = "florin";
            pdfEncoding[167] = "section";
            pdfEncoding[168] = "currency1";
            pdfEncoding[169] = "quotesingle";
            pdfEncoding[170] = "quotedblleft";
            pdfEncoding[171] = "guillemotleft";
            pdfEncoding[172] = "guilsinglleft";
            pdfEncoding[173] = "guilsinglright";
            pdfEncoding[174] = "fi";
            pdfEncoding[175] = "fl";
            pdfEncoding[177] = "endash";
            pdfEncoding[178] = "dagger";
            pdfEncoding[179] = "daggerdbl";
            pdfEncoding[180] = "periodcentered";
            pdfEncoding[182] = "paragraph";
            pdfEncoding[183] = "bullet";
            pdfEncoding[184] = "quotesinglbase";
            pdfEncoding[185] = "quotedblbase";
            pdfEncoding[186] = "quotedblright";
            pdfEncoding[187] = "guillemotright";
            pdfEncoding[188] = "ellipsis";
            pdfEncoding[189] = "perthousand";
            pdfEncoding[191] = "questiondown";
            pdfEncoding[193] = "grave";
            pdfEncoding[194] = "acute";
            pdfEncoding[195] = "circumflex";
            pdfEncoding[196] = "tilde";
            pdfEncoding[197] = "macron";
            pdfEncoding[198] = "breve";
            pdfEncoding[199] = "dotaccent";
            pdfEncoding[200] = "dieresis";
            pdfEncoding[202] = "ring";
            pdfEncoding[203] = "cedilla";
            pdfEncoding[205] = "hungarumlaut";
            pdfEncoding[206] = "ogonek";
            pdfEncoding[207] = "caron";
            pdfEncoding[208] = "emdash";
            pdfEncoding[225] = "AE";
            pdfEncoding[227] = "ordfeminine";
            pdfEncoding[232] = "Lslash";
            pdfEncoding[233] = "Oslash";
            pdfEncoding[234] = "OE";
            pdfEncoding[235] = "ordmasculine";
            pdfEncoding[241] = "ae";
            pdfEncoding[245] = "dotlessi";
            pdfEncoding[248] = "lslash";
            pdfEncoding[249] = "oslash";
            pdfEncoding[250] = "oe";
            pdfEncoding[251] = "germandbls";
        }

        /// <summary>
        /// Builds standardEncoding as a separate array with the same initial entries as
        /// pdfEncoding. ParseHeader writes each custom encoding name into both arrays.
        /// </summary>
        private void ExtractControl()
        {
            standardEncoding = new string[256];

            for (int i = 0; i < standardEncoding.Length; i++)
            {
                standardEncoding[i] = ".notdef";
            }

            standardEncoding[32] = "space";
            standardEncoding[33] = "exclam";
            standardEncoding[34] = "quotedbl";
            standardEncoding[35] = "numbersign";
            standardEncoding[36] = "dollar";
            standardEncoding[37] = "percent";
            standardEncoding[38] = "ampersand";
            standardEncoding[39] = "quoteright";
            standardEncoding[40] = "parenleft";
            standardEncoding[41] = "parenright";
            standardEncoding[42] = "asterisk";
            standardEncoding[43] = "plus";
            standardEncoding[44] = "comma";
            standardEncoding[45] = "hyphen";
            standardEncoding[46] = "period";
            standardEncoding[47] = "slash";
            standardEncoding[48] = "zero";
            standardEncoding[49] = "one";
            standardEncoding[50] = "two";
            standardEncoding[51] = "three";
            standardEncoding[52] = "four";
            standardEncoding[53] = "five";
            standardEncoding[54] = "six";
            standardEncoding[55] = "seven";
            standardEncoding[56] = "eight";
            standardEncoding[57] = "nine";
            standardEncoding[58] = "colon";
            standardEncoding[59] = "semicolon";
            standardEncoding[60] = "less";
            standardEncoding[61] = "equal";
            standardEncoding[62] = "greater";
            standardEncoding[63] = "question";
            standardEncoding[64] = "at";
            standardEncoding[65] = "A";
            standardEncoding[66] = "B";
            standardEncoding[67] = "C";
            standardEncoding[68] = "D";
            standardEncoding[69] = "E";
            standardEncoding[70] = "F";
            standardEncoding[71] = "G";
            standardEncoding[72] = "H";
            standardEncoding[73] = "I";
            standardEncoding[74] = "J";
            standardEncoding[75] = "K";
            standardEncoding[76] = "L";
            standardEncoding[77] = "M";
            standardEncoding[78] = "N";
            standardEncoding[79] = "O";
            standardEncoding[80] = "P";
            standardEncoding[81] = "Q";
            standardEncoding[82] = "R";
            standardEncoding[83] = "S";
            standardEncoding[84] = "T";
            standardEncoding[85] = "U";
            standardEncoding[86] = "V";
            standardEncoding[87] = "W";
            standardEncoding[88] = "X";
            standardEncoding[89] = "Y";
            standardEncoding[90] = "Z";
            standardEncoding[91] = "bracketleft";
            standardEncoding[92] = "backslash";
            standardEncoding[93] = "bracketright";
            standardEncoding[94] = "asciicircum";
            standardEncoding[95] = "underscore";
            standardEncoding[96] = "quoteleft";
            standardEncoding[97] = "a";
            standardEncoding[98] = "b";
            standardEncoding[99] = "c";
            standardEncoding[100] = "d";
            standardEncoding[101] = "e";
            standardEncoding[102] = "f";
            standardEncoding[103] = "g";
            standardEncoding[104] = "h";
            standardEncoding[105] = "i";
            standardEncoding[106] = "j";
            standardEncoding[107] = "k";
            standardEncoding[108] = "l";
            standardEncoding[109] = "m";
            standardEncoding[110] = "n";
            standardEncoding[111] = "o";
            standardEncoding[112] = "p";
            standardEncoding[113] = "q";
            standardEncoding[114] = "r";
            standardEncoding[115] = "s";
            standardEncoding[116] = "t";
            standardEncoding[117] = "u";
            standardEncoding[118] = "v";
            standardEncoding[119] = "w";
            standardEncoding[120] = "x";
            standardEncoding[121] = "y";
            standardEncoding[122] = "z";
            standardEncoding[123] = "braceleft";
            standardEncoding[124] = "bar";
            standardEncoding[125] = "braceright";
            standardEncoding[126] = "asciitilde";
            standardEncoding[161] = "exclamdown";
            standardEncoding[162] = "cent";
            standardEncoding[163] = "sterling";
            standardEncoding[164] = "fraction";
            standardEncoding[165] = "yen";
            standardEncoding[166] = "florin";
            standardEncoding[167] = "section";
            standardEncoding[168] = "currency1";
            standardEncoding[169] = "quotesingle";
            standardEncoding[170] = "quotedblleft";
            standardEncoding[171] = "guillemotleft";
            standardEncoding[172] = "guilsinglleft";
            standardEncoding[173] = "guilsinglright";
            standardEncoding[174] = "fi";
            standardEncoding[175] = "fl";
            standardEncoding[177] = "endash";
            standardEncoding[178] = "dagger";
            standardEncoding[179] = "daggerdbl";
            standardEncoding[180] = "periodcentered";
            standardEncoding[182] = "paragraph";
            standardEncoding[183] = "bullet";
            standardEncoding[184] = "quotesinglbase";
            standardEncoding[185] = "quotedblbase";
            standardEncoding[186] = "quotedblright";
            standardEncoding[187] = "guillemotright";
            standardEncoding[188] = "ellipsis";
            standardEncoding[189] = "perthousand";
            standardEncoding[191] = "questiondown";
            standardEncoding[193] = "grave";
            standardEncoding[194] = "acute";
            standardEncoding[195] = "circumflex";
            standardEncoding[196] = "tilde";
            standardEncoding[197] = "macron";
            standardEncoding[198] = "breve";
            standardEncoding[199] = "dotaccent";
            standardEncoding[200] = "dieresis";
            standardEncoding[202] = "ring";
            standardEncoding[203] = "cedilla";
            standardEncoding[205] = "hungarumlaut";
            standardEncoding[206] = "ogonek";
            standardEncoding[207] = "caron";
            standardEncoding[208] = "emdash";
            standardEncoding[225] = "AE";
            standardEncoding[227] = "ordfeminine";
            standardEncoding[232] = "Lslash";
            standardEncoding[233] = "Oslash";
            standardEncoding[234] = "OE";
            standardEncoding[235] = "ordmasculine";
            standardEncoding[241] = "ae";
            standardEncoding[245] = "dotlessi";
            standardEncoding[248] = "lslash";
            standardEncoding[249] = "oslash";
            standardEncoding[250] = "oe";
            standardEncoding[251] = "germandbls";
        }

        /// <summary>
        /// Character codes are used as glyph indices unchanged, e.g. 65 stays 65.
        /// </summary>
        internal override int ProcessIcon(int n)
        {
            return n;
        }

        /// <summary>
        /// Glyph construction is handed to a new LineDictionary built over this font, which
        /// receives encodingIndex.
        /// </summary>
        protected override GlyphDefinition SortTextFile(int encodingIndex, double margins)
        {
            LineDictionary lineDictionary = new LineDictionary(this);
            return lineDictionary.NavigateAssembly(encodingIndex);
        }

        /// <summary>
        /// Linear search of the inherited valuesInstance names for glyphName; the first match wins.
        /// An absent name returns 0, the same result as a match at index 0.
        /// </summary>
        internal override int SelectNetwork(string glyphName)
        {
            int id = 0;

            for (int i = 0; i < valuesInstance.Length; i++)
            {
                if (valuesInstance[i] == glyphName)
                {
                    id = i;
                    break;
                }
            }

            return id;
        }

        /// <summary>
        /// Finds the charstring for a code through valuesInstance. The code must be 0..255, its
        /// name non-null, and the name present in charStrings. Any failure yields null, because
        /// TryGetValue sets glyph to null when the key is absent.
        /// </summary>
        internal byte[] CloneReference(int encodingID)
        {
            byte[] glyph = null;
                       
            if (encodingID >= 0 && encodingID < 256)
            {
                string name = valuesInstance[encodingID];

                if (name != null)
                {
                    bool ret = charStrings.TryGetValue(name, out glyph);
                }
            }

            return glyph;
        }

        /// <summary>
        /// Same lookup as CloneReference, but through standardEncoding. For example, code 65 → name
        /// A → charStrings["A"], or null if the font has no A.
        /// </summary>
        internal byte[] JoinStub(int encodingID)
        {
            byte[] glyph = null;

            if (encodingID >= 0 && encodingID < 256)
            {
                string name = standardEncoding[encodingID];

                if (name != null)
                {
                    bool ret = charStrings.TryGetValue(name, out glyph);
                }
            }

            return glyph;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under index, or null when ParseSubrs stored none
        /// for that index.
        /// </summary>
        internal byte[] EnableComponent(int index)
        {
            byte[] encoded = null;

            bool ret = subrs.TryGetValue(index, out encoded);

            return encoded;
        }

        /// <summary>
        /// Loads the whole font from the stream's current position. The stream must be seekable
        /// because LoadFile steps its Position back. Order matters: FindEexec must consume the
        /// clear-text header first so that LoadFile starts at the encrypted part. ParseLenIV must
        /// also run before ParseSubrs and ParseCharStrings, because both drop lenIV bytes from each
        /// decrypted entry.
        /// </summary>
        internal void TestForm(Stream stream)
        {
            //eexec
            byte[] startBuf = new byte[1024 * 16];
            // startBuf receives the header bytes. startBufLength is the index of the final c of
            // eexec, or 16384 when the keyword is never seen.
            int startBufLength = FindEexec(stream, startBuf);

            // At most 256000 encrypted bytes are read; a longer font is cut at that size.
            byte[] buf = new byte[1024 * 250];
            int bufLength = LoadFile(stream, buf);

            int offset = 0;
            // A PFB file puts a segment header before the binary part: byte 128, a type byte of 1
            // or 2, and a four-byte length. Six bytes are therefore skipped.
            if (buf[0] == 128)
            {
                if (buf[1] == 1 || buf[1] == 2)
                {
                    offset = 6;
                }
            }

            // Clamps the length so that offset plus length stays inside buf, and raises it to at
            // least 4 so the decrypted array below cannot get a negative size. For example, 100000
            // bytes read with offset 6 stay 100000, while 2 bytes become 4.
            bufLength = Math.Max(Math.Min(bufLength, buf.Length - offset), 4);

            // Decrypts with the eexec key and drops the first four decrypted bytes. bufLength is
            // then reduced by the same four so it matches encoded.Length.
            var encoded = Decrypt(buf, offset, bufLength, 55665, 4);
            bufLength -= 4;

            // Header keys are read from the clear text; everything else comes from the decrypted
            // data.
            ParseHeader(startBuf, startBufLength);
            ParseLenIV(encoded, bufLength);
            ParseSubrs(encoded, bufLength);
            ParseCharStrings(encoded, bufLength);

            // The glyph count given to the base class is the number of charstrings parsed.
            GenerateQueue = charStrings.Count;

            // fontMatrix is set in the constructor and replaced only in ParseHeader, so the else
            // branch is the one taken. It takes the reciprocal of M11 rounded to nearest, e.g. M11
            // = 0.001 gives 1.0 / 0.001 + 0.5 = 1000.5 → 1000.
            if (fontMatrix == null)
            {
                outputDisposed = 1000;
            }
            else
            {
                outputDisposed = (ushort)(1.0 / fontMatrix.M11 + 0.5);
            }

            // Publishes one cmap record, platform 3, encoding 1, Unicode. It is both the only
            // entry of cmaps and the inherited idPosition.
            cmaps = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable ectr = new OtfEncodingRecordTable();
            ectr.PlatformID = 3;
            ectr.EncodingID = 1;
            ectr.Encoding = PdfFontEncoding.Unicode;
            cmaps[0] = ectr;
            idPosition = ectr;
        }

        /// <summary>
        /// Reads one byte at a time into eexecbuffer until the five bytes ending at the current
        /// position spell eexec. Each arriving c starts a backward comparison, e.g. at m = 9 bytes
        /// 9..5 are checked against c, e, x, e, e. On a match the loop leaves m on that c, so bytes
        /// 0..m−1 count as header and the stream sits right after the keyword. If the keyword never
        /// appears, m reaches the buffer length and the whole buffer counts as header.
        /// </summary>
        private int FindEexec(Stream stream, byte[] eexecbuffer)
        {
            int m = 0;

            while (m < eexecbuffer.Length)
            {
                eexecbuffer[m] = (byte)stream.ReadByte();

                if (eexecbuffer[m] == 'c')
                {
                    string eexec = "eexec";

                    int check;
                    int n = 4;
                    var data = true;
                    for (check = m; (check >= 0) && (n >= 0); check--, n--)
                    {
                        if (eexecbuffer[check] != eexec[n])
                        {
                            data = false;
                            break;
                        }
                    }

                    // n > 0 here means the backward scan reached the start of the buffer with at
                    // least two letters of eexec unchecked, e.g. a c at m = 2. A full five-byte
                    // match leaves n at −1.
                    if (n > 0)
                    {
                        data = false;
                    }

                    if (data)
                    {
                        break;
                    }
                }

                m++;
            }

            return m;
        }

        /// <summary>
        /// Skips the LF, CR and space bytes after eexec, then steps the position back one so the
        /// first non-blank byte is included. It then reads the rest of the stream, up to the buffer
        /// size, and returns the count Read actually delivered.
        /// </summary>
        private int LoadFile(Stream stream, byte[] encryptedbuffer)
        {
            int c = stream.ReadByte();

            while (c == 10 || c == 13 || c == 32)
            {
                 c = stream.ReadByte();
            }

            stream.Position = stream.Position - 1; //back 1 char

            long count = stream.Length - stream.Position;
            return stream.Read(encryptedbuffer, 0, Math.Min((int)count, encryptedbuffer.Length));
        }

        /// <summary>
        /// Undoes the Type 1 stream cipher. Each output byte is the input byte XOR bits 8–15 of the
        /// running sum, and the sum then advances from the encrypted byte, not the decrypted one.
        /// The first discardBytes outputs still feed the sum but are not stored, so the result has
        /// encryptedLength − discardBytes bytes, e.g. 120 with lenIV 4 gives 116. A negative
        /// discardBytes copies the bytes unchanged.
        /// </summary>
        private byte[] Decrypt(byte[] encryptedbuffer, int offset, int encryptedLength, int key, int discardBytes)
        {
            byte[] decoded = null;

            if (discardBytes >= 0)
            {
                decoded = new byte[encryptedLength - discardBytes];

                const int c1 = 52845;
                const int c2 = 22719;

                // sum is never masked to 16 bits. Only bits 8–15 reach the output, and in an
                // unchecked context the low 16 bits of each new sum depend only on the low 16 bits
                // of the old one, so the output matches a masked sum.
                long sum = key;

                for (int j = offset; j < offset + encryptedLength; ++j)
                {
                    if (j - offset >= discardBytes)
                    {
                        decoded[j - offset - discardBytes] = (byte)(encryptedbuffer[j] ^ (sum >> 8));
                    }

                    sum = (encryptedbuffer[j] + sum) * c1 + c2;
                }
            }
            else
            {
                decoded = new byte[encryptedLength];
                Buffer.BlockCopy(encryptedbuffer, offset, decoded, 0, encryptedLength);
            }

            return decoded;
        }

        /// <summary>
        /// Searches the whole of buff for des using a Boyer–Moore style skip table, and returns the
        /// index where des starts, or −1. dictionary[c] holds the distance from the last occurrence
        /// of c in des to the end of des, or des.Length for absent bytes. Worked example with des =
        /// /S and buff = a/S: buff[1] '/' fails against 'S' and shifts by 1, then S and / match
        /// backwards, ending at i1 = 1, the slash. Callers add the pattern length to step past the
        /// key.
        /// </summary>
        private int Find(byte[] buff, int offset, int buffLength, string des)
        {
            for (int i = 0; i < 256; i++)
            {
                dictionary[i] = des.Length;
            }

            for (int j = 1; j <= des.Length; j++)
            {
                dictionary[des[j - 1]] = des.Length - j;
            }

            int m = des.Length;
            int n = buff.Length;

            if (m == 0 || m > n)
            {
                return -1;
            }

            int i1 = m;
            int j1 = i1;
            
            do
            {
                if (buff[i1 - 1] == des[j1 - 1])
                {
                    --i1;
                    --j1;
                }
                else
                {
                    // Shifts by the larger of two values: the skip distance for the mismatched
                    // byte, and the number of bytes already matched plus one. The comparison then
                    // restarts from the pattern's last character.
                    if (m - j1 + 1 > dictionary[buff[i1 - 1]])
                    {
                        i1 += m - j1 + 1;
                    }
                    else
                    {
                        i1 += dictionary[buff[i1 - 1]];
                    }
                    j1 = m;
                }
            } while (j1 >= 1 && i1 <= n);

            // The loop also ends when i1 passes n without a full match, and that case returns −1.
            if (i1 >= n)
            {
                return -1;
            }

            return i1;
        }

        /// <summary>
        /// Skips spaces, CR and LF from offset, copies the next token into keyword, and returns the
        /// offset just past the token. Only the first keyword.Length bytes are copied, but the
        /// offset still moves past the whole token. Tabs are not treated as separators. A
        /// keywordlength of 0 means the end came before any token.
        /// </summary>
        private int GetBuff(byte[] keywordStart, int offset, int length, byte[] keyword, out int keywordlength)
        {
            //check blank

            int i = 0;

            while ((offset < length) && ((keywordStart[offset] == ' ') || (keywordStart[offset] == '\r') || (keywordStart[offset] == '\n')))
            {
                offset++;
            }

            //copy keyword

            while ((offset < length) && (keywordStart[offset] != ' ') && (keywordStart[offset] != '\r') && (keywordStart[offset] != '\n'))
            {
                if (i < keyword.Length)
                {
                    keyword[i] = keywordStart[offset];
                    i++;
                }
                offset++;
            }

            keywordlength = i;

            return offset;
        }

        /// <summary>
        /// Reads the next token like GetBuff, but returns its decimal value in keywordlength, e.g.
        /// token 256 gives 6·1 + 5·10 + 2·100 = 256. Each byte counts as its code minus 48, with no
        /// digit check. An empty token yields 0.
        /// </summary>
        private int GetBinaryBuff(byte[] keywordStart, int offset, int length, byte[] keyword, out int keywordlength)
        {
            //check blank

            int i = 0;

            while ((offset < length) && ((keywordStart[offset] == ' ') || (keywordStart[offset] == '\r') || (keywordStart[offset] == '\n')))
            {
                offset++;
            }

            //copy keyword
            while ((offset < length) && (keywordStart[offset] != ' ') && (keywordStart[offset] != '\r') && (keywordStart[offset] != '\n'))
            {
                if (i < keyword.Length)
                {
                    keyword[i] = keywordStart[offset];
                    i++;
                }
                offset++;
            }

            keywordlength = 0;

            i--;

            int j = 1;

            for (; i >= 0; i--)
            {
                keywordlength = keywordlength + ((keyword[i] - 48) * j);

                j *= 10;
            }

            return offset;
        }

        /// <summary>
        /// Reads a whitespace-separated list of numbers that may open with s1 or with {; an opening
        /// { switches the closer to }. Tokens are read until one ends with the closer. For example,
        /// [0.001 0 0 0.001 0 0] gives six numbers, with the last token 0] trimmed to 0. A closer
        /// standing alone ends the list without adding a value, and a token that reaches length is
        /// dropped.
        /// </summary>
        private double[] GetArray(byte[] keywordStart, int offset, int length, char s1, char s2)
        {
            var arr = new List<double>();

            while ((offset < length) && ((keywordStart[offset] == ' ') || (keywordStart[offset] == '\r') || (keywordStart[offset] == '\n'))) { offset++; }

            if (offset < length)
            {
                if (keywordStart[offset] == s1 || keywordStart[offset] == '{')
                {
                    s2 = keywordStart[offset] == '{' ? '}' : s2;
                    offset++;
                }

                var end = false;

                do
                {
                    int keyLength;

                    offset = GetBuff(keywordStart, offset, length, keyword, out keyLength);

                    if ((keyLength == 0) || (offset >= length))
                    {
                        break;
                    }
                    //check for what's left if it's ]
                    if (keyword[keyLength - 1] == s2)
                    {
                        keyLength--;
                        if (keyLength == 0)
                        {
                            break;
                        }

                        end = true;
                    }

                    double d;
                    // TryParse leaves d at 0 on failure, so a bad token still fills a slot and
                    // later values keep their positions.
                    var ret = double.TryParse(Encoding.UTF8.GetString(keyword, 0, keyLength), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    arr.Add(d);

                } while (!end);
            }

            var array = arr.ToArray();

            return array;
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the token bytes with an ASCII pattern; a different
        /// length fails at once.
        /// </summary>
        private bool CompareKeyword(byte[] keyword, int keywordlength, string pattern)
        {
            if (keywordlength != pattern.Length)
            {
                return false;
            }

            for (int j = 0; j < keywordlength; j++)
            {
                if (keyword[j] != pattern[j])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads three keys from the clear-text header. /FontMatrix needs at least six numbers and
        /// /FontBBox at least four, otherwise the existing values stay. For /Encoding, the value
        /// StandardEncoding only sets the flag. A number instead starts a scan for entries of the
        /// form dup code /name put, each written into both tables, until readonly or the end of the
        /// data.
        /// </summary>
        private void ParseHeader(byte[] buffer, int bufferlength)
        {
            int p = Find(buffer, 0, bufferlength, "/FontMatrix");

            if (p != -1)
            {
                var fm = GetArray(buffer, p + "/FontMatrix".Length, bufferlength, '[', ']');

                if (fm.Length >= 6)
                {
                    fontMatrix = new PdfMatrix(fm[0], fm[1], fm[2], fm[3], fm[4], fm[5]);
                }                
            }

            p = Find(buffer, 0, bufferlength, "/FontBBox");

            if (p != -1)
            {
                var fm = GetArray(buffer, p + "/FontBBox".Length, bufferlength, '[', ']');

                if (fm.Length >= 4)
                {
                    // The four numbers go to the inherited parentUri in the order they appear in
                    // the file.
                    parentUri = new BoundingBox(fm[0], fm[1], fm[2], fm[3]);
                }
            }

            p = Find(buffer, 0, bufferlength, "/Encoding");

            //parse encoding

            int l;

            if (p != -1)
            {                
                p = GetBuff(buffer, p + "/Encoding".Length, bufferlength, keyword, out l);

                // i is the state of the entry scanner: −1 waits for dup, 1 follows dup and expects
                // the code, and 2 follows the code and expects the name.
                int i = -1;
                int index = 0;

                isStandardEncoding = CompareKeyword(keyword, l, "StandardEncoding");

                //Encoding is the font's builtin encoding 

                if (!isStandardEncoding)
                {
                    int size;
                    // The value after /Encoding is parsed as the array size, e.g. 256 from 256
                    // array. A non-numeric value gives 0, and then no entries are read.
                    int.TryParse(Encoding.UTF8.GetString(keyword, 0, l), NumberStyles.Float, CultureInfo.InvariantCulture, out size);

                    if (size > 0)
                    {
                        while (true)
                        {
                            p = GetBuff(buffer, p, bufferlength, keyword, out l);

                            if ((l == 0) || (p >= bufferlength))
                            {
                                break;
                            }

                            // Worked example: dup 65 /Alpha put sets i to 1, then reads 65 into
                            // index and sets i to 2. Next it stores Alpha at code 65 and returns i
                            // to −1, so the following put falls through to the readonly check and
                            // is ignored.
                            if (CompareKeyword(keyword, l, "dup"))
                            {
                                i = 1;
                            }
                            else
                            {
                                if (i == 1)
                                {
                                    if (int.TryParse(Encoding.UTF8.GetString(keyword, 0, l), NumberStyles.Float, CultureInfo.InvariantCulture, out index))
                                    {
                                        i = 2;
                                    }
                                }
                                else
                                {
                                    if (i == 2)
                                    {
                                        // Codes outside 0..255 are skipped. Substring(1) removes
                                        // the name's leading slash.
                                        if (index >= 0 && index < pdfEncoding.Length && index < standardEncoding.Length)
                                        {
                                            var name = Encoding.UTF8.GetString(keyword, 0, l);
                                            pdfEncoding[index] = name.Substring(1);
                                            standardEncoding[index] = name.Substring(1);
                                        }
                                        i = -1;
                                    }
                                    else
                                    {
                                        // While idle, any token other than dup or readonly is
                                        // ignored, so the first readonly ends the scan.
                                        if (CompareKeyword(keyword, l, "readonly"))
                                        {
                                            break; //end
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the number after /lenIV in the decrypted data, e.g. /lenIV 0 keeps every decrypted
        /// byte. If the key is absent, the constructor's 4 stays. If the token is present but not
        /// an integer, TryParse sets lenIV to 0. A negative value makes Decrypt copy entries
        /// unchanged.
        /// </summary>
        private void ParseLenIV(byte[] buffer, int bufferlength)
        {
            int l;

            int p = Find(buffer, 0, bufferlength, "/lenIV");

            if (p == -1)
            {
                return;
            }

            // 6 is the length of /lenIV, so p steps past the key.
            p = p + 6;

            p = GetBuff(buffer, p, bufferlength, keyword, out l);

            if (l > 0)
            {
                int.TryParse(Encoding.UTF8.GetString(keyword, 0, l), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
            }
        }

        /// <summary>
        /// Reads the subroutine count after /Subrs, e.g. 43 from /Subrs 43 array, skips tokens
        /// until the first dup, and then parses up to that many entries. If no dup appears before
        /// the data ends, no subroutines are stored.
        /// </summary>
        private void ParseSubrs(byte[] buffer, int bufferlength)
        {
            int l;

            int p = Find(buffer, 0, bufferlength, "/Subrs");

            if (p == -1)
            {
                return;
            }

            p = p + 6;

            int subrsNumber;

            p = GetBinaryBuff(buffer, p, bufferlength, keyword, out subrsNumber);

            bool end = false;

            do
            {
                p = GetBuff(buffer, p, bufferlength, keyword, out l);

                if ((l == 0) || (p >= bufferlength))
                {
                    break;
                }

                end = CompareKeyword(keyword, l, "dup");
            }
            while (!end);

            if (end)
            {
                // GetBuff left p just past dup. Stepping back its three letters lets ParseSubr
                // read dup as the first token of the entry.
                p -= 3; //go back to get subrs data

                for (int i = 0; i < subrsNumber && p < bufferlength; i++)
                {
                    ParseSubr(buffer, bufferlength, ref p);
                }
            }
        }

        /// <summary>
        /// Parses one entry of the form dup, index, length, RD token, binary bytes, terminator. The
        /// bytes are taken by count rather than as a token because encrypted data may contain
        /// blanks or line breaks. A first token other than dup, a negative index, or a length of 0
        /// or less stores nothing and leaves p after the tokens read.
        /// </summary>
        private void ParseSubr(byte[] buffer, int bufferlength, ref int p)
        {
            int l;

            p = GetBuff(buffer, p, bufferlength, keyword, out l);

            if ((l == 0) || (p >= bufferlength))
            {
                return;
            }

            if (!CompareKeyword(keyword, l, "dup"))
            {
                return;
            }

            int index;

            p = GetBinaryBuff(buffer, p, bufferlength, keyword, out index);

            if (index >= 0)
            {
                int subrLength;

                p = GetBinaryBuff(buffer, p, bufferlength, keyword, out subrLength);

                if (subrLength > 0)
                {
                    p = GetBuff(buffer, p, bufferlength, keyword, out l);
                    // Skips the single separator byte between the RD token and the binary data.
                    p = p + 1;
                    // An invalid length sets p to the end so the caller's loop stops. Examples are
                    // a length that runs past the buffer, or one shorter than lenIV, which would
                    // give Decrypt a negative size.
                    if (p > bufferlength || subrLength > bufferlength - p || subrLength < lenIV)
                    {
                        p = bufferlength;
                        return;
                    }
                    // Decrypts with the charstring key and drops lenIV bytes. An index seen twice
                    // keeps the later bytes.
                    var subr = Decrypt(buffer, p, subrLength, 4330, lenIV);
                    subrs[index] = subr;
                    p = p + subrLength;
                    // After the data, p skips the rest of the line, such as the NP word, and stops
                    // on the line break where the next GetBuff starts.
                    while ((p < bufferlength) && (buffer[p] != '\n') && (buffer[p] != '\r'))
                    {
                        p = p + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the entry count after /CharStrings, e.g. 190 from /CharStrings 190 dict dup begin.
        /// It then moves p to the first slash and parses up to that many entries.
        /// </summary>
        private void ParseCharStrings(byte[] buffer, int buffLength)
        {
            int p = Find(buffer, 0, buffLength, "/CharStrings");

            if (p == -1)
            {
                return;
            }

            // 12 is the length of /CharStrings, so p steps past the key.
            p = p + 12;

            int subrsNumber;

            p = GetBinaryBuff(buffer, p, buffLength, keyword, out subrsNumber);

            // Skips the rest of the header, such as dict dup begin, up to the first glyph name.
            while (p < buffLength && buffer[p] != '/') { p++; }

            for (int i = 0; i < subrsNumber && p < buffLength; i++)
            {
                GetCharString(buffer, buffLength, ref p);
            }
        }

        /// <summary>
        /// Parses one entry at p: /name, length, RD token, binary bytes, terminator. Here index
        /// holds the charstring's byte length, not a position. The method returns at once unless p
        /// sits on a slash, so once the entries end, the caller's remaining iterations do nothing.
        /// </summary>
        private void GetCharString(byte[] buffer, int buffLength, ref int p)
        {
            int l;

            if (p >= buffLength || p >= buffer.Length || buffer[p] != '/')
            {
                return;
            }

            p = GetBuff(buffer, p, buffLength, keyword, out l);

            var name = Encoding.UTF8.GetString(keyword, 0, l);

            // Drops the slash, e.g. /A is stored under A.
            name = name.Substring(1);
            int index;

            p = GetBinaryBuff(buffer, p, buffLength, keyword, out index);

            p = GetBuff(buffer, p, buffLength, keyword, out l);

            p = p + 1;

            // Same length checks as in ParseSubr. A length out of range or shorter than lenIV
            // moves p to the end so parsing stops.
            if (p > buffLength || index < 0 || index > buffLength - p || index < lenIV)
            {
                p = buffLength;
                return;
            }

            var charstring = Decrypt(buffer, p, index, 4330, lenIV);
            charStrings[name] = charstring;

            p = p + index;

            // Consumes the terminator token after the binary data, such as ND, then skips blanks
            // so p sits on the next slash.
            p = GetBuff(buffer, p, buffLength, keyword, out l);

            //go until next char string
            while ((p < buffLength) && ((buffer[p] == ' ') || (buffer[p] == '\r') || (buffer[p] == '\n')))
            {
                p = p + 1;
            }

        }

        #endregion Methods
    }

    /// <summary>
    /// Represents a stack.
    /// </summary>
    internal class DockingPaneStack
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneStack"/> class.
        /// </summary>
        public DockingPaneStack()
        {
        }

        /// <summary>
        /// Every overload of ReduceTreeNode, LoadResource and ChangeAspect, and the first
        /// ResolveTemplate, throws NotSupportedException here. A caller therefore needs a derived
        /// type that overrides the variant it uses. The overloads differ in whether the arrays are
        /// int[] or byte[], and whether a size array or a single size is passed.
        /// </summary>
        internal virtual void ReduceTreeNode(int[] offsetStackG, int offsetG, int PSStackLen, int[] trainSizes, int ptsLen, byte[] OPSStack, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReduceTreeNode(int[] offsetStackG, int offsetG, int PSStackLen, int trainSize, byte[] ptsLen, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReduceTreeNode(byte[] offsetStackG, int offsetG, int PSStackLen, byte[] trainSizes, int ptsLen, byte[] OPSStack, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReduceTreeNode(byte[] offsetStackG, int offsetG, int PSStackLen, int trainSize, byte[] ptsLen, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void LoadResource(byte[] offsetStackG, int offsetG, int PSStackLen, byte[] trainSizes, int ptsLen, byte[] OPSStack, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void LoadResource(byte[] offsetStackG, int offsetG, int PSStackLen, int trainSize, byte[] ptsLen, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ChangeAspect(byte[] offsetStackG, int offsetG, int PSStackLen, byte[] trainSizes, int ptsLen, byte[] OPSStack, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ChangeAspect(byte[] offsetStackG, int offsetG, int PSStackLen, int trainSize, byte[] ptsLen, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        internal virtual void ResolveTemplate(byte[] offsetStackG, int offsetG, int PSStackLen, byte[] trainSizes, int ptsLen, byte[] OPSStack, int OPSStackLenM1)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other overloads, this one returns without doing anything when it is not
        /// overridden.
        /// </summary>
        internal virtual void ResolveTemplate(byte[] offsetStackG, int offsetG, int PSStackLen, int trainSize, byte[] ptsLen, int OPSStackLenM1)
        {

        }
    }
}
