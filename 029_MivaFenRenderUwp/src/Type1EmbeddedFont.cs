/*
 * Loads a Type 1 font program from a stream and keeps what later glyph building needs: the
 * encoding tables, the decrypted subroutines and the decrypted charstrings. Load reads the
 * clear-text header up to the "eexec" keyword and decrypts the rest. It then parses FontMatrix,
 * FontBBox and Encoding from the header, and lenIV, Subrs and CharStrings from the decrypted part.
 * The shared scratch buffers `digit` and `skipTable` are reused by every token read and pattern
 * search, so one instance must not parse on two threads at once. After loading, BuildGlyph hands
 * each glyph code to a Type1Interpreter, which reads back through GetGlyphData,
 * GetStandardGlyphData and GetSubr.
 */
using System;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using System.IO;
using System.Text;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using System.Globalization;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Class for embedded Type1 font programs.
    /// </summary>
    sealed class Type1EmbeddedFont : FontProgram
    {
        /// <summary>
        /// Set by ParseEncoding, and true only when the token after /Encoding is exactly
        /// "StandardEncoding".
        /// </summary>
        private bool isStandardEncoding;
        /// <summary>
        /// Stays null unless /FontMatrix gives at least six numbers; Load derives the em size from
        /// its M11 entry.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Scratch buffer that every token reader fills; each call overwrites the previous token,
        /// so a token must be used or copied before the next read.
        /// </summary>
        private byte[] digit;
        /// <summary>
        /// 256-entry table from char code to glyph name, filled with the standard table by the
        /// constructor; custom /Encoding entries overwrite single slots.
        /// </summary>
        private string[] charCodeToGlyphName;
        /// <summary>
        /// Second 256-entry table with the same starting contents, held in a separate array;
        /// ParseEncoding writes custom entries into both tables so they stay in step.
        /// </summary>
        private string[] charsetGlyphNames;
        /// <summary>
        /// Count of leading bytes that DecryptBytes drops from each decrypted subr and charstring;
        /// 4 unless the font's /lenIV says otherwise, and it must be read before any subr or
        /// charstring is decrypted.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Per-byte shift table for FindPattern, rebuilt from scratch on every search.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutine bytes keyed by the index that follows "dup" in the Subrs array.
        /// </summary>
        private Dictionary<int, byte[]> subrs;
        /// <summary>
        /// Decrypted charstrings keyed by glyph name without the leading slash; a later duplicate
        /// name replaces the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        /// <summary>
        /// Holds the single placeholder record that Load creates; it stays null until Load has run.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        /// <summary>
        /// Initializes a new instance of the <see cref="Type1EmbeddedFont"/> class.
        /// </summary>
        internal Type1EmbeddedFont()
        {
            // 1024 bytes caps the length of any single token read into `digit`.
            digit = new byte[1024];
            skipTable = new int[256];
            lenIV = 4;
            subrs = new Dictionary<int, byte[]>();
            charStrings = new Dictionary<string, byte[]>();

            // Both name tables are built here, before Load, so ParseEncoding can overwrite single
            // entries in them instead of starting from empty arrays.
            _programType = FontProgramType.Type1;
            InitCharsetGlyphNames();
            InitStandardEncoding();

        }

        #region Properties


        /// <summary>
        /// Only meaningful after Load, because ParseEncoding sets the backing field.
        /// </summary>
        internal bool IsStandardEncoding
        {
            get { return isStandardEncoding; }
        }


        /// <summary>
        /// Returns the charset table, including any custom encoding entries ParseEncoding wrote
        /// into it.
        /// </summary>
        internal override string[] GlyphNames
        {
            get { return charsetGlyphNames; }
        }

        internal override OtfEncodingRecordTable[] EncodingRecords
        {
            get { return encodingRecords; }
        }

        #endregion

        /// <summary>
        /// Reads up to 24 bytes from the current position, decodes them as UTF-8 and looks for
        /// either Type 1 header marker anywhere in them. The stream is left advanced by the bytes
        /// read. If the stream is shorter, the unread tail of the buffer stays zero and is still
        /// searched.
        /// </summary>
        internal static bool IsType1Font(Stream fileStream)
        {
            //check for disk font %!PS-AdobeFont %!FontType1
            var bytes = new byte[24];
            int read = fileStream.Read(bytes, 0, bytes.Length);
            string str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            return str.IndexOf("%!FontType") != -1 || str.IndexOf("%!PS-AdobeFont") != -1;
        }

        #region Private methods

        /// <summary>
        /// Fills 256 slots with ".notdef" and then names printable ASCII codes 32 to 126 and a set
        /// of codes from 161 to 251. Codes not assigned below, such as 0 to 31, 127 to 160 and 176,
        /// keep ".notdef".
        /// </summary>
        private void InitCharsetGlyphNames()
        {
            charsetGlyphNames = new string[256];
            for (int i = 0; i < charsetGlyphNames.Length; i++)
            {
                charsetGlyphNames[i] = ".notdef";
            }
            charsetGlyphNames[32] = "space";
            charsetGlyphNames[33] = "exclam";
            charsetGlyphNames[34] = "quotedbl";
            charsetGlyphNames[35] = "numbersign";
            charsetGlyphNames[36] = "dollar";
            charsetGlyphNames[37] = "percent";
            charsetGlyphNames[38] = "ampersand";
            charsetGlyphNames[39] = "quoteright";
            charsetGlyphNames[40] = "parenleft";
            charsetGlyphNames[41] = "parenright";
            charsetGlyphNames[42] = "asterisk";
            charsetGlyphNames[43] = "plus";
            charsetGlyphNames[44] = "comma";
            charsetGlyphNames[45] = "hyphen";
            charsetGlyphNames[46] = "period";
            charsetGlyphNames[47] = "slash";
            charsetGlyphNames[48] = "zero";
            charsetGlyphNames[49] = "one";
            charsetGlyphNames[50] = "two";
            charsetGlyphNames[51] = "three";
            charsetGlyphNames[52] = "four";
            charsetGlyphNames[53] = "five";
            charsetGlyphNames[54] = "six";
            charsetGlyphNames[55] = "seven";
            charsetGlyphNames[56] = "eight";
            charsetGlyphNames[57] = "nine";
            charsetGlyphNames[58] = "colon";
            charsetGlyphNames[59] = "semicolon";
            charsetGlyphNames[60] = "less";
            charsetGlyphNames[61] = "equal";
            charsetGlyphNames[62] = "greater";
            charsetGlyphNames[63] = "question";
            charsetGlyphNames[64] = "at";
            charsetGlyphNames[65] = "A";
            charsetGlyphNames[66] = "B";
            charsetGlyphNames[67] = "C";
            charsetGlyphNames[68] = "D";
            charsetGlyphNames[69] = "E";
            charsetGlyphNames[70] = "F";
            charsetGlyphNames[71] = "G";
            charsetGlyphNames[72] = "H";
            charsetGlyphNames[73] = "I";
            charsetGlyphNames[74] = "J";
            charsetGlyphNames[75] = "K";
            charsetGlyphNames[76] = "L";
            charsetGlyphNames[77] = "M";
            charsetGlyphNames[78] = "N";
            charsetGlyphNames[79] = "O";
            charsetGlyphNames[80] = "P";
            charsetGlyphNames[81] = "Q";
            charsetGlyphNames[82] = "R";
            charsetGlyphNames[83] = "S";
            charsetGlyphNames[84] = "T";
            charsetGlyphNames[85] = "U";
            charsetGlyphNames[86] = "V";
            charsetGlyphNames[87] = "W";
            charsetGlyphNames[88] = "X";
            charsetGlyphNames[89] = "Y";
            charsetGlyphNames[90] = "Z";
            charsetGlyphNames[91] = "bracketleft";
            charsetGlyphNames[92] = "backslash";
            charsetGlyphNames[93] = "bracketright";
            charsetGlyphNames[94] = "asciicircum";
            charsetGlyphNames[95] = "underscore";
            charsetGlyphNames[96] = "quoteleft";
            charsetGlyphNames[97] = "a";
            charsetGlyphNames[98] = "b";
            charsetGlyphNames[99] = "c";
            charsetGlyphNames[100] = "d";
            charsetGlyphNames[101] = "e";
            charsetGlyphNames[102] = "f";
            charsetGlyphNames[103] = "g";
            charsetGlyphNames[104] = "h";
            charsetGlyphNames[105] = "i";
            charsetGlyphNames[106] = "j";
            charsetGlyphNames[107] = "k";
            charsetGlyphNames[108] = "l";
            charsetGlyphNames[109] = "m";
            charsetGlyphNames[110] = "n";
            charsetGlyphNames[111] = "o";
            charsetGlyphNames[112] = "p";
            charsetGlyphNames[113] = "q";
            charsetGlyphNames[114] = "r";
            charsetGlyphNames[115] = "s";
            charsetGlyphNames[116] = "t";
            charsetGlyphNames[117] = "u";
            charsetGlyphNames[118] = "v";
            charsetGlyphNames[119] = "w";
            charsetGlyphNames[120] = "x";
            charsetGlyphNames[121] = "y";
            charsetGlyphNames[122] = "z";
            charsetGlyphNames[123] = "braceleft";
            charsetGlyphNames[124] = "bar";
            charsetGlyphNames[125] = "braceright";
            charsetGlyphNames[126] = "asciitilde";
            charsetGlyphNames[161] = "exclamdown";
            charsetGlyphNames[162] = "cent";
            charsetGlyphNames[163] = "sterling";
            charsetGlyphNames[164] = "fraction";
            charsetGlyphNames[165] = "yen";
            charsetGlyphNames[166] = "florin";
            charsetGlyphNames[167] = "section";
            charsetGlyphNames[168] = "currency1";
            charsetGlyphNames[169] = "quotesingle";
            charsetGlyphNames[170] = "quotedblleft";
            charsetGlyphNames[171] = "guillemotleft";
            charsetGlyphNames[172] = "guilsinglleft";
            charsetGlyphNames[173] = "guilsinglright";
            charsetGlyphNames[174] = "fi";
            charsetGlyphNames[175] = "fl";
            charsetGlyphNames[177] = "endash";
            charsetGlyphNames[178] = "dagger";
            charsetGlyphNames[179] = "daggerdbl";
            charsetGlyphNames[180] = "periodcentered";
            charsetGlyphNames[182] = "paragraph";
            charsetGlyphNames[183] = "bullet";
            charsetGlyphNames[184] = "quotesinglbase";
            charsetGlyphNames[185] = "quotedblbase";
            charsetGlyphNames[186] = "quotedblright";
            charsetGlyphNames[187] = "guillemotright";
            charsetGlyphNames[188] = "ellipsis";
            charsetGlyphNames[189] = "perthousand";
            charsetGlyphNames[191] = "questiondown";
            charsetGlyphNames[193] = "grave";
            charsetGlyphNames[194] = "acute";
            charsetGlyphNames[195] = "circumflex";
            charsetGlyphNames[196] = "tilde";
            charsetGlyphNames[197] = "macron";
            charsetGlyphNames[198] = "breve";
            charsetGlyphNames[199] = "dotaccent";
            charsetGlyphNames[200] = "dieresis";
            charsetGlyphNames[202] = "ring";
            charsetGlyphNames[203] = "cedilla";
            charsetGlyphNames[205] = "hungarumlaut";
            charsetGlyphNames[206] = "ogonek";
            charsetGlyphNames[207] = "caron";
            charsetGlyphNames[208] = "emdash";
            charsetGlyphNames[225] = "AE";
            charsetGlyphNames[227] = "ordfeminine";
            charsetGlyphNames[232] = "Lslash";
            charsetGlyphNames[233] = "Oslash";
            charsetGlyphNames[234] = "OE";
            charsetGlyphNames[235] = "ordmasculine";
            charsetGlyphNames[241] = "ae";
            charsetGlyphNames[245] = "dotlessi";
            charsetGlyphNames[248] = "lslash";
            charsetGlyphNames[249] = "oslash";
            charsetGlyphNames[250] = "oe";
            charsetGlyphNames[251] = "germandbls";
        }

        /// <summary>
        /// Builds the same name table as InitCharsetGlyphNames but in a separate array, so later
        /// writes to one table never reach the other through a shared reference.
        /// </summary>
        private void InitStandardEncoding()
        {
            charCodeToGlyphName = new string[256];
            for (int i = 0; i < charCodeToGlyphName.Length; i++)
            {
                charCodeToGlyphName[i] = ".notdef";
            }
            charCodeToGlyphName[32] = "space";
            charCodeToGlyphName[33] = "exclam";
            charCodeToGlyphName[34] = "quotedbl";
            charCodeToGlyphName[35] = "numbersign";
            charCodeToGlyphName[36] = "dollar";
            charCodeToGlyphName[37] = "percent";
            charCodeToGlyphName[38] = "ampersand";
            charCodeToGlyphName[39] = "quoteright";
            charCodeToGlyphName[40] = "parenleft";
            charCodeToGlyphName[41] = "parenright";
            charCodeToGlyphName[42] = "asterisk";
            charCodeToGlyphName[43] = "plus";
            charCodeToGlyphName[44] = "comma";
            charCodeToGlyphName[45] = "hyphen";
            charCodeToGlyphName[46] = "period";
            charCodeToGlyphName[47] = "slash";
            charCodeToGlyphName[48] = "zero";
            charCodeToGlyphName[49] = "one";
            charCodeToGlyphName[50] = "two";
            charCodeToGlyphName[51] = "three";
            charCodeToGlyphName[52] = "four";
            charCodeToGlyphName[53] = "five";
            charCodeToGlyphName[54] = "six";
            charCodeToGlyphName[55] = "seven";
            charCodeToGlyphName[56] = "eight";
            charCodeToGlyphName[57] = "nine";
            charCodeToGlyphName[58] = "colon";
            charCodeToGlyphName[59] = "semicolon";
            charCodeToGlyphName[60] = "less";
            charCodeToGlyphName[61] = "equal";
            charCodeToGlyphName[62] = "greater";
            charCodeToGlyphName[63] = "question";
            charCodeToGlyphName[64] = "at";
            charCodeToGlyphName[65] = "A";
            charCodeToGlyphName[66] = "B";
            charCodeToGlyphName[67] = "C";
            charCodeToGlyphName[68] = "D";
            charCodeToGlyphName[69] = "E";
            charCodeToGlyphName[70] = "F";
            charCodeToGlyphName[71] = "G";
            charCodeToGlyphName[72] = "H";
            charCodeToGlyphName[73] = "I";
            charCodeToGlyphName[74] = "J";
            charCodeToGlyphName[75] = "K";
            charCodeToGlyphName[76] = "L";
            charCodeToGlyphName[77] = "M";
            charCodeToGlyphName[78] = "N";
            charCodeToGlyphName[79] = "O";
            charCodeToGlyphName[80] = "P";
            charCodeToGlyphName[81] = "Q";
            charCodeToGlyphName[82] = "R";
            charCodeToGlyphName[83] = "S";
            charCodeToGlyphName[84] = "T";
            charCodeToGlyphName[85] = "U";
            charCodeToGlyphName[86] = "V";
            charCodeToGlyphName[87] = "W";
            charCodeToGlyphName[88] = "X";
            charCodeToGlyphName[89] = "Y";
            charCodeToGlyphName[90] = "Z";
            charCodeToGlyphName[91] = "bracketleft";
            charCodeToGlyphName[92] = "backslash";
            charCodeToGlyphName[93] = "bracketright";
            charCodeToGlyphName[94] = "asciicircum";
            charCodeToGlyphName[95] = "underscore";
            charCodeToGlyphName[96] = "quoteleft";
            charCodeToGlyphName[97] = "a";
            charCodeToGlyphName[98] = "b";
            charCodeToGlyphName[99] = "c";
            charCodeToGlyphName[100] = "d";
            charCodeToGlyphName[101] = "e";
            charCodeToGlyphName[102] = "f";
            charCodeToGlyphName[103] = "g";
            charCodeToGlyphName[104] = "h";
            charCodeToGlyphName[105] = "i";
            charCodeToGlyphName[106] = "j";
            charCodeToGlyphName[107] = "k";
            charCodeToGlyphName[108] = "l";
            charCodeToGlyphName[109] = "m";
            charCodeToGlyphName[110] = "n";
            charCodeToGlyphName[111] = "o";
            charCodeToGlyphName[112] = "p";
            charCodeToGlyphName[113] = "q";
            charCodeToGlyphName[114] = "r";
            charCodeToGlyphName[115] = "s";
            charCodeToGlyphName[116] = "t";
            charCodeToGlyphName[117] = "u";
            charCodeToGlyphName[118] = "v";
            charCodeToGlyphName[119] = "w";
            charCodeToGlyphName[120] = "x";
            charCodeToGlyphName[121] = "y";
            charCodeToGlyphName[122] = "z";
            charCodeToGlyphName[123] = "braceleft";
            charCodeToGlyphName[124] = "bar";
            charCodeToGlyphName[125] = "braceright";
            charCodeToGlyphName[126] = "asciitilde";
            charCodeToGlyphName[161] = "exclamdown";
            charCodeToGlyphName[162] = "cent";
            charCodeToGlyphName[163] = "sterling";
            charCodeToGlyphName[164] = "fraction";
            charCodeToGlyphName[165] = "yen";
            charCodeToGlyphName[166] = "florin";
            charCodeToGlyphName[167] = "section";
            charCodeToGlyphName[168] = "currency1";
            charCodeToGlyphName[169] = "quotesingle";
            charCodeToGlyphName[170] = "quotedblleft";
            charCodeToGlyphName[171] = "guillemotleft";
            charCodeToGlyphName[172] = "guilsinglleft";
            charCodeToGlyphName[173] = "guilsinglright";
            charCodeToGlyphName[174] = "fi"; ;
            charCodeToGlyphName[175] = "fl";
            charCodeToGlyphName[177] = "endash";
            charCodeToGlyphName[178] = "dagger";
            charCodeToGlyphName[179] = "daggerdbl";
            charCodeToGlyphName[180] = "periodcentered";
            charCodeToGlyphName[182] = "paragraph";
            charCodeToGlyphName[183] = "bullet";
            charCodeToGlyphName[184] = "quotesinglbase";
            charCodeToGlyphName[185] = "quotedblbase";
            charCodeToGlyphName[186] = "quotedblright";
            charCodeToGlyphName[187] = "guillemotright";
            charCodeToGlyphName[188] = "ellipsis";
            charCodeToGlyphName[189] = "perthousand";
            charCodeToGlyphName[191] = "questiondown";
            charCodeToGlyphName[193] = "grave";
            charCodeToGlyphName[194] = "acute";
            charCodeToGlyphName[195] = "circumflex";
            charCodeToGlyphName[196] = "tilde";
            charCodeToGlyphName[197] = "macron";
            charCodeToGlyphName[198] = "breve";
            charCodeToGlyphName[199] = "dotaccent";
            charCodeToGlyphName[200] = "dieresis";
            charCodeToGlyphName[202] = "ring";
            charCodeToGlyphName[203] = "cedilla";
            charCodeToGlyphName[205] = "hungarumlaut";
            charCodeToGlyphName[206] = "ogonek";
            charCodeToGlyphName[207] = "caron";
            charCodeToGlyphName[208] = "emdash";
            charCodeToGlyphName[225] = "AE";
            charCodeToGlyphName[227] = "ordfeminine";
            charCodeToGlyphName[232] = "Lslash";
            charCodeToGlyphName[233] = "Oslash";
            charCodeToGlyphName[234] = "OE";
            charCodeToGlyphName[235] = "ordmasculine";
            charCodeToGlyphName[241] = "ae";
            charCodeToGlyphName[245] = "dotlessi";
            charCodeToGlyphName[248] = "lslash";
            charCodeToGlyphName[249] = "oslash";
            charCodeToGlyphName[250] = "oe";
            charCodeToGlyphName[251] = "germandbls";
        }

        /// <summary>
        /// Glyph indices equal char codes for this font, so callers can pass a code straight
        /// through to BuildGlyph and GetGlyphData.
        /// </summary>
        internal override int GetGlyphIndex(int charCode)
        {
            return charCode;
        }



        #region Glyphs


        /// <summary>
        /// Creates a fresh Type1Interpreter for each glyph, bound to this font so it can fetch
        /// charstrings and subrs. The font size argument is not passed on.
        /// </summary>
        protected override GlyphDefinition BuildGlyph(int code, double fontSize, ExtensibleGraphicPath renderingPath)
        {
            var interpreter = new Type1Interpreter(this);
            return interpreter.BuildGlyph(code, renderingPath);
        }

        #endregion


        /// <summary>
        /// Does a linear search of _glyphNames and returns the first index whose name matches
        /// exactly. When no name matches, the result is 0, the same value as a match at index 0.
        /// </summary>
        internal override int GetGlyphIndexByName(string glyphName)
        {
            int charCode = 0;
            for (int i = 0; i < _glyphNames.Length; i++)
            {
                if (_glyphNames[i] == glyphName)
                {
                    charCode = i;
                    break;
                }
            }

            return charCode;
        }

        /// <summary>
        /// Maps a code below 256 to a name through _glyphNames and then to decrypted charstring
        /// bytes. It returns null when the code is 256 or more, when the slot has no name, or when
        /// no charstring has that name.
        /// </summary>
        internal byte[] GetGlyphData(int charCode)
        {
            byte[] charString = null;
            if (charCode < 256)
            {
                string glyphName = _glyphNames[charCode];
                if (glyphName != null)
                {
                    bool success = charStrings.TryGetValue(glyphName, out charString);
                }
            }
            return charString;
        }

        /// <summary>
        /// Same lookup as GetGlyphData but through charCodeToGlyphName. That table starts as the
        /// standard table, and custom /Encoding entries overwrite its slots.
        /// </summary>
        internal byte[] GetStandardGlyphData(int charCode)
        {
            byte[] charString = null;
            if (charCode < 256)
            {
                string glyphName = charCodeToGlyphName[charCode];
                if (glyphName != null)
                {
                    charStrings.TryGetValue(glyphName, out charString);
                }
            }
            return charString;
        }

        /// <summary>
        /// Returns null for an index the Subrs array never defined.
        /// </summary>
        internal byte[] GetSubr(int indexOfSubr)
        {
            byte[] subr = null;
            bool success = subrs.TryGetValue(indexOfSubr, out subr);
            return subr;
        }

        /// <summary>
        /// The order of the steps below matters. ReadHeader must stop exactly after "eexec" so that
        /// ReadEncryptedPart starts at the cipher text. The /lenIV value must be read before
        /// ReadSubrs and ReadCharStrings, because both decrypt with lenIV.
        /// </summary>
        internal void Load(Stream fileStream)
        {
            //Disk fonts will contents such as /FontMatrix, /FontBBox, /Encoding, and /Private data here
            //in clear text form.
            var dataBefore = new byte[16 * 1024]; //16K should be more than sufficient
            // Returns the index of the final 'c' of "eexec", so the header text searched later
            // excludes that byte.
            int wrPos = ReadHeader(fileStream, dataBefore);

            // The buffer is at least 256000 bytes even for small files, and large enough to hold
            // everything left in the stream.
            var data = new byte[Math.Max(256000, (int)(fileStream.Length - fileStream.Position))];
            int dataLen = ReadEncryptedPart(fileStream, data);

            // A six-byte block header (0x80, a type byte of 1 or 2, then four bytes) is skipped
            // before decryption. Plain data starts decryption at offset 0.
            int j = 0;
            //find offset for first eexec buffer
            if (data[0] == 0x80)
            {
                if (data[1] == 0x01 || data[1] == 0x02)
                {
                    j = 6;
                }
            }
            // Decrypts with starting key 55665 and drops the first 4 plain bytes. Example: 1000
            // bytes read after a 6-byte header give 1000 - 6 - 4 = 990 plain bytes.
            data = DecryptBytes(data, j, dataLen - j, 55665, 4);
            // Keeps dataLen equal to the length of the array DecryptBytes just returned.
            dataLen = dataLen - j - 4;

            // Only the clear-text header is parsed for FontMatrix, FontBBox and Encoding; the
            // decrypted data is not searched for them.
            ParseEncoding(dataBefore, wrPos);
            Decrypt(data, dataLen);
            ReadSubrs(data, dataLen);
            ReadCharStrings(data, dataLen);

            // Only charstrings that parsed successfully are counted, not the count the font
            // declares.
            GlyphCount = charStrings.Count;

            // With no usable matrix the em size defaults to 1000 units.
            if (fontMatrix == null)
            {
                _emSize = 1000;
            }
            else
            {
                // Rounds the reciprocal of the x scale. Example: M11 = 0.001 gives 1000 + 0.5,
                // which truncates to 1000; M11 = 0.000488 gives about 2049.7, which becomes 2049.
                _emSize = (ushort)((1.0 / fontMatrix.M11) + 0.5);
            }

            //Type1 does not require the tables below(Table directory?) but we add dummy tables
            //so that the same code that handles Type1 and TT fonts can be used
            encodingRecords = new OtfEncodingRecordTable[1];
            var enc = new OtfEncodingRecordTable();
            // Platform 3 with encoding 1 is the Windows Unicode BMP pair in the OpenType cmap
            // scheme. Setting it as the current table lets the shared lookup code treat this font
            // like a TrueType font.
            enc.PlatformID = 3;
            enc.EncodingID = 1;
            enc.Encoding = PdfFontEncoding.Unicode;
            encodingRecords[0] = enc;
            _currentTable = enc;
        }


        /// <summary>
        /// Copies the stream byte by byte into data until the five bytes ending at the current
        /// position spell "eexec". The stream is then positioned just after that keyword.
        /// </summary>
        private int ReadHeader(Stream fileStream, byte[] data)
        {
            //Disk fonts will contents such as /FontMatrix, /FontBBox, /Encoding, and /Private data here
            //in clear text form.
            int wrPos = 0;

            //find eexec
            while (true)
            {
                //try to read the word eexec
                data[wrPos] = (byte)fileStream.ReadByte();
                // The word is only checked when a 'c' arrives, because that is its last letter.
                if (data[wrPos] == (byte)'c')
                {
                    string eexecWord = "eexec";
                    // Compares backwards: j walks "eexec" from index 4 down, while k walks data
                    // from the newly read byte toward the start.
                    int j = 4;
                    int k = wrPos;
                    bool eexecFound = true;
                    for (; k >= 0 && j >= 0; k--, j--)
                    {
                        if (data[k] != eexecWord[j])
                        {
                            eexecFound = false;
                            break;
                        }
                    }

                    // A j still above zero means the comparison reached the start of the buffer
                    // before enough letters had been checked.
                    if (j > 0)
                    {
                        eexecFound = false;
                    }

                    if (eexecFound)
                    {
                        break;
                    }
                }

                wrPos++;
            }

            return wrPos;
        }


        /// <summary>
        /// Skips spaces, LFs and CRs after the keyword, then reads the rest of the stream into
        /// data. It returns how many bytes were actually read, capped at data.Length.
        /// </summary>
        private int ReadEncryptedPart(Stream fileStream, byte[] data)
        {
            int c =0;
            while (true)
            {
                c= fileStream.ReadByte();
                // ReadByte returns -1 at end of stream, which is not whitespace, so the loop also
                // ends there.
                if (c != 32 && c != 10 && c != 13)
                {
                    break; //found non-whitespace
                }
            }
            // One byte is given back because the loop consumed the first non-whitespace byte.
            fileStream.Position = fileStream.Position - 1; //position stream back to non-whitespace

            int encryptedLen = (int)(fileStream.Length - fileStream.Position);
            return fileStream.Read(data, 0, Math.Min(encryptedLen, data.Length));
        }

        /// <summary>
        /// Each cipher byte c gives the plain byte c XOR (key &gt;&gt; 8), and then the key becomes
        /// (c + key) * 52845 + 22719. The first firstN plain bytes only advance the key and are not
        /// stored, so the result holds totalLen - firstN bytes. The key is kept in a long that
        /// wraps on overflow. Only bits 8 to 15 reach the output, and those depend only on the low
        /// 16 bits of the operands, so the result matches 16-bit key arithmetic.
        /// </summary>
        private byte[] DecryptBytes(byte[] cipherBytes, int start, int totalLen, int key, int firstN)
        {
            byte[] plainBytes = null;
            // A negative firstN disables decryption, and the range is copied unchanged.
            if (firstN >= 0)
            {
                plainBytes = new byte[totalLen - firstN];
                int c1 = 52845;
                int c2 = 22719;
                long key64 = key;
                for (int j = start; j < start + totalLen; j++)
                {
                    if (j - start < firstN)
                    {
                        // The key advances using the cipher byte, not the plain byte, so every
                        // byte must be processed in order from `start`.
                        key64 = (cipherBytes[j] + key64) * c1 + c2;
                    }
                    else
                    {
                        plainBytes[j - start - firstN] = (byte)((ulong)cipherBytes[j] ^ ((ulong)key64 >> 8));
                        key64 = (cipherBytes[j] + key64) * c1 + c2;
                    }
                }
            }
            else
            {
                plainBytes = new byte[totalLen];
                Buffer.BlockCopy(cipherBytes, start, plainBytes, 0, totalLen);
            }
            return plainBytes;
        }

        /// <summary>
        /// Boyer-Moore search over the whole data array. It returns the 0-based index where the
        /// pattern starts, or -1. Callers add the pattern length to step past it. Example: finding
        /// "ab" in "xab" mismatches at i = 2, shifts to i = 3, matches 'b' then 'a', and ends with
        /// i = 1.
        /// </summary>
        private int FindPattern(byte[] data, int start, int count, string pattern)
        {
            int j;

            //boyer-moore string search algorithm
            for (j = 0; j < 256; j++)
            {
                // Bytes that do not occur in the pattern allow a shift of the full pattern length.
                skipTable[j] = pattern.Length;
            }

            for (j = 1; j <= pattern.Length; j++)
            {
                // For a byte in the pattern, the shift is its distance from the pattern's last
                // character. The last occurrence wins, and the final character gets shift 0.
                // Pattern characters must be below 256 to index this table.
                skipTable[(int)pattern[j - 1]] = pattern.Length - j;
            }

            int m = pattern.Length;
            int n = data.Length;

            int i = m;
            j = i;
            do
            {
                // i is a 1-based end position in data and j a 1-based position in the pattern, so
                // the comparison runs right to left.
                if (data[i - 1] == pattern[j - 1])
                {
                    i--; j--;
                }
                else
                {
                    // After a mismatch, i moves by the larger of the bad-byte shift and the
                    // distance needed to pass the characters already matched. j then restarts at
                    // the pattern's end.
                    if (m - j + 1 > skipTable[data[i - 1]])
                    {
                        i = i + m - j + 1;
                    }
                    else
                    {
                        i = i + skipTable[data[i - 1]];
                    }

                    j = m;
                }
            }
            while (j >= 1 && i <= n);

            // A search that ran off the end leaves i at n or beyond, which is reported as not
            // found.
            if (i >= n)
                return -1;
            else
                return i;
        }

        /// <summary>
        /// Despite its name, this reads any whitespace-delimited token, not only digits. It copies
        /// the token into word, reports its length through pos, and returns the index just after
        /// it. If start reaches count, the length is 0.
        /// </summary>
        private int ReadDigit(byte[] data, int start, int count, byte[] word, out int pos)
        {
            int j = 0;

            //skip whitespace
            while (start < count && (data[start] == 32 || data[start] == 13 || data[start] == 10))
            {
                start++;
            }

            // Only space, CR and LF end a token, so a delimiter such as ']' or '}' stays attached
            // to the token it follows.
            while (start < count && data[start] != 32 && data[start] != 13 && data[start] != 10)
            {
                word[j] = data[start];
                start++;
                j++;
            }

            pos = j;
            return start;
        }

        /// <summary>
        /// Reads the next token like ReadDigit and converts it to a decimal value. Example: "256"
        /// gives 6*1 + 5*10 + 2*100 = 256. The return value is the index just after the token.
        /// </summary>
        private int ReadNumber(byte[] data, int start, int count, byte[] word, out int len)
        {
            int j = 0;

            while (true)
            {
                if (data[start] != 32 && data[start] != 13 && data[start] != 10)
                {
                    break;
                }
                if (start < count)
                {
                    start++;
                }
                else
                {
                    break;
                }
            }

            while (data[start] != 32 && data[start] != 13 && data[start] != 10 && start < count)
            {
                word[j] = data[start];
                start++;
                j++;
            }

            len = 0;

            //convert the string -> number
            j--;
            // The loop runs from the last character to the first, multiplying the place value by
            // 10 at each step; subtracting 48 turns an ASCII digit into its value.
            int mul = 1;
            for (; j >= 0; j--)
            {
                len = len + ((word[j] - 48) * mul);
                mul = mul * 10;
            }

            return start;
        }

        /// <summary>
        /// Collects numbers between the two delimiters. Example: "[0.001 0 0 0.001 0 0]" yields six
        /// values, because the last token "0]" is cut at ']' and ends the loop.
        /// </summary>
        private double[] ReadArray(byte[] data, int start, int count, char firstDelimiter, char lastDelimiter)
        {
            var elements = new List<double>();

            int digitLen = 0;
            double currentValue = 0d;
            bool exitFlag = false;

            while ((data[start] == 32 || data[start] == 13 || data[start] == 10) && start < count) //skip whitespace
            {
                start++;
            }

            if (start < count)
            {
                //skip firstDelimiter
                if (data[start] == firstDelimiter) start++;

                do
                {
                    // Each number is read as a separate token into the shared `digit` buffer.
                    start = ReadDigit(data, start, count, digit, out digitLen);
                    if (digitLen <= 0 || start >= count)
                    {
                        break;
                    }

                    // When the closing delimiter stands alone, as in " ]", it is found at position
                    // 0 and the loop ends without adding a value.
                    int last = Array.IndexOf(digit, (byte)lastDelimiter, 0, digitLen);
                    if (last >= 0) //skip lastDelimiter, and a word stuck to it as in "898}readonly"
                    {
                        digitLen = last;
                        if (digitLen <= 0) break;
                        exitFlag = true;
                    }

                    // Parsing uses the invariant culture so "0.001" reads the same on every
                    // locale; a token that fails to parse is added as 0.
                    double.TryParse(Encoding.UTF8.GetString(digit, 0, digitLen), NumberStyles.Float, CultureInfo.InvariantCulture, out currentValue);
                    elements.Add(currentValue);
                } while (!exitFlag);
            }

            return elements.ToArray();
        }

        /// <summary>
        /// Exact byte-for-char comparison against an ASCII keyword; the lengths must be equal as
        /// well.
        /// </summary>
        private bool IsCompare(byte[] data, int dataLen, string word)
        {
            if (dataLen != word.Length) return false;
            for (int j = 0; j < dataLen; j++)
            {
                if (data[j] != word[j]) return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the clear-text header. Each of /FontMatrix, /FontBBox and /Encoding is optional,
        /// and a missing one leaves the earlier default in place.
        /// </summary>
        private void ParseEncoding(byte[] data, int count)
        {
            int digitLen = 0;

            //try to get FontMatrix
            int i = FindPattern(data, 0, count, "/FontMatrix");
            double[] kids;
            if (i != -1)
            {
                // The offset after the keyword is where ReadArray starts skipping whitespace and
                // the opening '['.
                kids = ReadArray(data, i + "/FontMatrix".Length, count, '[', ']');
                if (kids.Length >= 6)
                {
                    fontMatrix = new PdfMatrix(kids[0], kids[1], kids[2], kids[3], kids[4], kids[5]);
                }
            }

            //try to get FontBBox
            i = FindPattern(data, 0, count, "/FontBBox");
            if (i != -1)
            {
                int k = i + "/FontBBox".Length;
                while (k < count && (data[k] == 32 || data[k] == 13 || data[k] == 10)) k++;
                // The bounding box may be written as a procedure in braces or as an array in
                // brackets, so the delimiters follow the first non-whitespace byte.
                bool braces = k < count && data[k] == '{';
                kids = ReadArray(data, k, count, braces ? '{' : '[', braces ? '}' : ']');
                if (kids.Length >= 4)
                {
                    _boundingBox = new BoundingBox(kids[0], kids[1], kids[2], kids[3]);
                }
            }

            //try to get Encoding section, this is usually present in disk fonts
            i = FindPattern(data, 0, count, "/Encoding");
            if (i != -1)
            {
                // The token right after /Encoding is either the name StandardEncoding or an array
                // size for a custom encoding.
                int j = ReadDigit(data, i + "/Encoding".Length, count, digit, out digitLen);
                int encNumber = -1;
                int charCode = 0;
                // For StandardEncoding, nothing is changed: both tables already hold the standard
                // names from the constructor.
                isStandardEncoding = IsCompare(digit, digitLen, "StandardEncoding");
                //custom encoding
                if (!isStandardEncoding)
                {
                    //read number
                    int charSetCount = 0;
                    // A token that is not a number leaves charSetCount at 0, and the custom
                    // entries are skipped.
                    bool success = int.TryParse(Encoding.UTF8.GetString(digit, 0, digitLen), NumberStyles.Float, CultureInfo.InvariantCulture, out charSetCount);
                    if (charSetCount > 0)
                    {
                        string key;
                        // State machine over tokens shaped like "dup 65 /A put". encNumber -1
                        // waits for "dup", 1 expects a code, and 2 expects a "/name". Example:
                        // those four tokens set slot 65 to "A" in both tables, and "put" is
                        // skipped while waiting for the next "dup".
                        while (true)
                        {
                            j = ReadDigit(data, j, count, digit, out digitLen);
                            if (digitLen == 0 || j >= count) break;
                            if (IsCompare(digit, digitLen, "dup"))
                            {
                                encNumber = 1;
                            }
                            else if (encNumber == 1)
                            {
                                // A code outside 0 to 255 drops back to waiting, so its name token
                                // is ignored rather than written out of range.
                                if (int.TryParse(Encoding.UTF8.GetString(digit, 0, digitLen), NumberStyles.Float, CultureInfo.InvariantCulture, out charCode))
                                {
                                    if (charCode >= 0 && charCode < charCodeToGlyphName.Length && charCode < charsetGlyphNames.Length)
                                    {
                                        encNumber = 2;
                                    }
                                    else
                                    {
                                        encNumber = -1;
                                    }
                                }
                            }
                            else if (encNumber == 2)
                            {
                                // The leading slash is removed so the stored name matches the keys
                                // in charStrings.
                                key = Encoding.UTF8.GetString(digit, 0, digitLen);
                                charCodeToGlyphName[charCode] = key.Substring(1);
                                charsetGlyphNames[charCode] = key.Substring(1);
                                encNumber = -1;
                            }
                            else if (IsCompare(digit, digitLen, "readonly"))
                            {
                                //met "readonly" quit
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only reads the /lenIV value from the decrypted data; it decrypts nothing. If /lenIV is
        /// missing or empty, lenIV keeps its earlier value.
        /// </summary>
        private void Decrypt(byte[] data, int count)
        {
            int i = FindPattern(data, 0, count, "/lenIV");
            if (i == -1) return;
            // 6 is the length of "/lenIV", so reading starts right after the keyword.
            i = i + 6;

            int digitLen = 0;
            int j = ReadDigit(data, i, count, digit, out digitLen);

            if (digitLen > 0)
            {
                // A value of -1 makes DecryptBytes copy subrs and charstrings without decrypting
                // them.
                int.TryParse(Encoding.UTF8.GetString(digit, 0, digitLen), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
            }
        }

        /// <summary>
        /// Reads the declared subr count after /Subrs, skips tokens up to the first "dup", and then
        /// reads that many entries with ReadSubr.
        /// </summary>
        private void ReadSubrs(byte[] data, int count)
        {
            int i = FindPattern(data, 0, count, "/Subrs");
            if (i == -1) return;
            // 6 is the length of "/Subrs".
            i = i + 6;

            int j;
            int digitLen;
            // j receives the number of subrs the font declares; it is used as the loop bound
            // below.
            i = ReadNumber(data, i, count, digit, out j);

            digitLen = 0;
            bool success = false;
            do
            {
                i = ReadDigit(data, i, count, digit, out digitLen);

                if (digitLen == 0 || i >= count)
                {
                    break;
                }

                success = IsCompare(digit, digitLen, "dup");

            }
            while (success == false);

            if (success)
            {
                // ReadDigit stopped just after "dup", so stepping back three bytes lets the first
                // ReadSubr read that keyword again.
                i = i - 3;

                for (int subrNo = 0; subrNo < j; subrNo++)
                {
                    ReadSubr(data, count, ref i);
                }
            }
        }

        /// <summary>
        /// Reads one entry shaped "dup index length RD &lt;bytes&gt; NP". It decrypts the bytes
        /// with starting key 4330 and lenIV, stores them under the index, and leaves i at the end
        /// of that line. If the entry does not start with "dup", it returns and leaves i just after
        /// that token.
        /// </summary>
        private void ReadSubr(byte[] data, int count, ref int i)
        {
            int digitLen = 0;
            i = ReadDigit(data, i, count, digit, out digitLen);

            if (digitLen == 0 || i >= count) return;

            bool success = IsCompare(digit, digitLen, "dup");

            if (!success) return;

            int index = 0;
            i = ReadNumber(data, i, count, digit, out index);

            if (index >= 0)
            {
                int subrLen = 0;
                i = ReadNumber(data, i, count, digit, out subrLen);

                if (subrLen > 0)
                {
                    // Reads the token that introduces the binary data, whatever its spelling, and
                    // discards it.
                    i = ReadDigit(data, i, count, digit, out digitLen);

                    //skip RD
                    i = i + 1;
                    // If the binary data would run past the data, i is moved to count so every
                    // later ReadSubr call finds no token and returns at once.
                    if (!IsValidCharStringRange(data, count, i, subrLen))
                    {
                        i = count;
                        return;
                    }
                    byte[] map = DecryptBytes(data, i, subrLen, 4330, lenIV);
                    subrs[index] = map;
                    i = i + subrLen;
                    // This skips the trailing keyword so the next "dup" starts a fresh line.
                    while ((i < count) && (i < data.Length) && (data[i] != 10) && (data[i] != 13))
                    {
                        i = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the declared charstring count and then entries shaped "/name length RD
        /// &lt;bytes&gt; ND", decrypting each with key 4330 and lenIV. Parsing stops early when an
        /// entry does not start with '/' or its data would not fit.
        /// </summary>
        private void ReadCharStrings(byte[] data, int count)
        {
            int i = FindPattern(data, 0, count, "/CharStrings");
            if (i == -1) return;
            // 12 is the length of "/CharStrings".
            i = i + 12;

            int j;
            int charstringCount;
            i = ReadNumber(data, i, count, digit, out charstringCount);

            //skip to /
            for (; i < count && i < data.Length && data[i] != '/'; i++) { }


            // Each pass expects i to sit on the '/' of the next glyph name.
            for (int charStringNo = 0; charStringNo < charstringCount; charStringNo++)
            {
                String s;

                if (i < data.Length)
                {
                    if (data[i] != '/') break;
                }
                else break;

                i = ReadDigit(data, i, count, digit, out j);

                s = Encoding.UTF8.GetString(digit, 0, j);
                // Removing the slash makes the key match the names stored in the encoding tables.
                s = s.Substring(1);

                int charStringLen;
                i = ReadNumber(data, i, count, digit, out charStringLen);

                i = ReadDigit(data, i, count, digit, out j);

                //skip RD
                i = i + 1;

                // Checked before decrypting, because the length comes from the file.
                if (!IsValidCharStringRange(data, count, i, charStringLen))
                {
                    break;
                }

                byte[] glyphBytes = DecryptBytes(data, i, charStringLen, 4330, lenIV);
                charStrings[s] = glyphBytes; //need to use catalog[s] insteld of catalog.Add(s, glyphBytes) to overwrite existing names, which may be present

                i = i + charStringLen;//skip charstring data

                // Consumes the token that closes the entry, then skips whitespace so i lands on
                // the next '/'.
                i = ReadDigit(data, i, count, digit, out j);
                while (i < count && i < data.Length && (data[i] == 32 || (data[i] == 13) || (data[i] == 10)))
                {
                    i = i + 1;
                }
            }
        }

        /// <summary>
        /// True only if the range lies inside both count and the array, and the length is at least
        /// lenIV, so DecryptBytes never sees a negative output size. Example: count 5000, start
        /// 4990, length 20 fails because 4990 &gt; 4980.
        /// </summary>
        private bool IsValidCharStringRange(byte[] data, int count, int start, int length)
        {
            int limit = Math.Min(count, data.Length);
            return length >= 0 && length >= lenIV && start >= 0 && start <= limit - length;
        }
    }
    #endregion
}
