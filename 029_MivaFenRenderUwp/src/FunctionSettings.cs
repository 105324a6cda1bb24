/*
 * Loads a Type 1 font from a seekable stream and serves glyph outline programs by character code
 * or glyph name. ClearOutline drives the load: it reads the clear-text header up to the "eexec"
 * keyword and decrypts the rest with a rolling-key cipher. It then parses the font matrix,
 * bounding box and encoding from the header, and lenIV, subroutines and charstrings from the
 * decrypted part, keeping each decrypted program in dictionaries. Lookups such as OpenBookmark,
 * DisposeRegistry and LoadComponent only read those dictionaries, so they return null until
 * ClearOutline has run. Parsing helpers share one token buffer and one skip table, so calls on one
 * instance have to run one at a time.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Encapsulates a type 1 font.
    /// </summary>
    internal class FunctionSettings : SymbolFactory
    {
        /// <summary>
        /// Set by ParseClearText when the token after /Encoding is exactly StandardEncoding; the
        /// custom encoding table is then not read.
        /// </summary>
        private bool hasStandardEncoding;

        /// <summary>
        /// Replaced by ParseClearText only when /FontMatrix gives at least six numbers;
        /// ClearOutline derives the units-per-em value from its M11.
        /// </summary>
        private PdfMatrix fontMatrix;

        /// <summary>
        /// Scratch buffer shared by every token reader; bytes of a token past 1024 are dropped, so
        /// longer tokens are truncated rather than overflowing.
        /// </summary>
        private byte[] tokenBuffer;

        /// <summary>
        /// Code-to-glyph-name table used by DisposeRegistry; it starts as the same table as
        /// encodingNames and is updated alongside it by a custom /Encoding.
        /// </summary>
        private string[] charCodeNames;

        /// <summary>
        /// Code-to-glyph-name table exposed through JoinActivator; entries a custom encoding does
        /// not name keep their built-in names.
        /// </summary>
        private string[] encodingNames;

        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and charstring; stays 4
        /// unless /lenIV is found, and a negative value makes Decrypt copy the bytes undecrypted.
        /// </summary>
        private int lenIV;

        /// <summary>
        /// Per-byte shift table for FindToken, rebuilt on every call, so it only ever holds the
        /// table for the most recent token.
        /// </summary>
        private int[] skipTable;

        /// <summary>
        /// Decrypted subroutine programs keyed by the index written after each "dup"; a repeated
        /// index overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;

        /// <summary>
        /// Decrypted charstring programs keyed by glyph name without its leading slash; a repeated
        /// name keeps the last program read.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;

        /// <summary>
        /// Stays null until ClearOutline builds its single record.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionSettings"/> class.
        /// </summary>
        internal FunctionSettings()
        {
            this.fontMatrix = new PdfMatrix();
            this.tokenBuffer = new byte[1024];
            this.skipTable = new int[256];
            // Default used when the decrypted data has no /lenIV entry.
            this.lenIV = 4;
            this.subroutines = new Dictionary<int, byte[]>();
            this.charStrings = new Dictionary<string, byte[]>();
            this.syncObjectDisposed = OutlineSerializer.childLock;
            // Both name tables are filled before any parsing, so a font with no /Encoding or with
            // StandardEncoding still maps codes through the built-in names.
            this.InitializeEncodingNames();
            this.InitializeCharCodeNames();
        }

        /// <summary>
        /// Gets a value indicating whether font has standard encoding.
        /// </summary>
        internal bool ReplaceDatabase
        {
            get
            {
                // True only after ClearOutline has run on a font whose /Encoding token is
                // StandardEncoding.
                return this.hasStandardEncoding;
            }
        }

        internal override string[] JoinActivator
        {
            get
            {
                // Returns the live array, so a later custom encoding parse is visible to earlier
                // callers.
                return this.encodingNames;
            }
        }

        internal override OtfEncodingRecordTable[] UpdateEditor
        {
            get
            {
                // Null before ClearOutline; afterwards holds exactly one record.
                return this.encodingRecords;
            }
        }

        /// <summary>
        /// Checks whether specified Type 1 font file data is in PFA format.
        /// </summary>
        /// <param name="fontData">Font file content.</param>
        /// <returns>True if Type 1 font file data is detected to be PFA.</returns>
        internal static bool FreeSolution(Stream fontData)
        {
            byte[] header = new byte[24];
            // Advances the stream by up to 24 bytes, so a caller must reposition it before
            // loading; a short read leaves the remaining header bytes zero, which cannot match
            // either marker.
            fontData.Read(header, 0, header.Length);
            string headerText = Encoding.UTF8.GetString(header, 0, header.Length);
            if (headerText.IndexOf("%!FontType") == -1)
            {
                return headerText.IndexOf("%!PS-AdobeFont") != -1;
            }
            return true;
        }

        /// <summary>
        /// Fills all 256 codes with .notdef and then assigns a fixed name to selected codes;
        /// unassigned codes such as 0 to 31, 127 to 160 and 176 stay .notdef.
        /// </summary>
        private void InitializeEncodingNames()
        {
            this.encodingNames = new string[256];
            for (int code = 0; code < this.encodingNames.Length; code++)
            {
                this.encodingNames[code] = ".notdef";
            }
            this.encodingNames[32] = "space";
            this.encodingNames[33] = "exclam";
            this.encodingNames[34] = "quotedbl";
            this.encodingNames[35] = "numbersign";
            this.encodingNames[36] = "dollar";
            this.encodingNames[37] = "percent";
            this.encodingNames[38] = "ampersand";
            this.encodingNames[39] = "quoteright";
            this.encodingNames[40] = "parenleft";
            this.encodingNames[41] = "parenright";
            this.encodingNames[42] = "asterisk";
            this.encodingNames[43] = "plus";
            this.encodingNames[44] = "comma";
            this.encodingNames[45] = "hyphen";
            this.encodingNames[46] = "period";
            this.encodingNames[47] = "slash";
            this.encodingNames[48] = "zero";
            this.encodingNames[49] = "one";
            this.encodingNames[50] = "two";
            this.encodingNames[51] = "three";
            this.encodingNames[52] = "four";
            this.encodingNames[53] = "five";
            this.encodingNames[54] = "six";
            this.encodingNames[55] = "seven";
            this.encodingNames[56] = "eight";
            this.encodingNames[57] = "nine";
            this.encodingNames[58] = "colon";
            this.encodingNames[59] = "semicolon";
            this.encodingNames[60] = "less";
            this.encodingNames[61] = "equal";
            this.encodingNames[62] = "greater";
            this.encodingNames[63] = "question";
            this.encodingNames[64] = "at";
            this.encodingNames[65] = "A";
            this.encodingNames[66] = "B";
            this.encodingNames[67] = "C";
            this.encodingNames[68] = "D";
            this.encodingNames[69] = "E";
            this.encodingNames[70] = "F";
            this.encodingNames[71] = "G";
            this.encodingNames[72] = "H";
            this.encodingNames[73] = "I";
            this.encodingNames[74] = "J";
            this.encodingNames[75] = "K";
            this.encodingNames[76] = "L";
            this.encodingNames[77] = "M";
            this.encodingNames[78] = "N";
            this.encodingNames[79] = "O";
            this.encodingNames[80] = "P";
            this.encodingNames[81] = "Q";
            this.encodingNames[82] = "R";
            this.encodingNames[83] = "S";
            this.encodingNames[84] = "T";
            this.encodingNames[85] = "U";
            this.encodingNames[86] = "V";
            this.encodingNames[87] = "W";
            this.encodingNames[88] = "X";
            this.encodingNames[89] = "Y";
            this.encodingNames[90] = "Z";
            this.encodingNames[91] = "bracketleft";
            this.encodingNames[92] = "backslash";
            this.encodingNames[93] = "bracketright";
            this.encodingNames[94] = "asciicircum";
            this.encodingNames[95] = "underscore";
            this.encodingNames[96] = "quoteleft";
            this.encodingNames[97] = "a";
            this.encodingNames[98] = "b";
            this.encodingNames[99] = "c";
            this.encodingNames[100] = "d";
            this.encodingNames[101] = "e";
            this.encodingNames[102] = "f";
            this.encodingNames[103] = "g";
            this.encodingNames[104] = "h";
            this.encodingNames[105] = "i";
            this.encodingNames[106] = "j";
            this.encodingNames[107] = "k";
            this.encodingNames[108] = "l";
            this.encodingNames[109] = "m";
            this.encodingNames[110] = "n";
            this.encodingNames[111] = "o";
            this.encodingNames[112] = "p";
            this.encodingNames[113] = "q";
            this.encodingNames[114] = "r";
            this.encodingNames[115] = "s";
            this.encodingNames[116] = "t";
            this.encodingNames[117] = "u";
            this.encodingNames[118] = "v";
            this.encodingNames[119] = "w";
            this.encodingNames[120] = "x";
            this.encodingNames[121] = "y";
            this.encodingNames[122] = "z";
            this.encodingNames[123] = "braceleft";
            this.encodingNames[124] = "bar";
            this.encodingNames[125] = "braceright";
            this.encodingNames[126] = "asciitilde";
            // No names are assigned from 127 up to 160, so those codes resolve to .notdef unless a
            // custom encoding sets them.
            this.encodingNames[161] = "exclamdown";
            this.encodingNames[162] = "cent";
            this.encodingNames[163] = "sterling";
            this.encodingNames[164] = "fraction";
            this.encodingNames[165] = "yen";
            this.encodingNames[166] = "florin";
            this.encodingNames[167] = "section";
            this.encodingNames[168] = "currency1";
            this.encodingNames[169] = "quotesingle";
            this.encodingNames[170] = "quotedblleft";
            this.encodingNames[171] = "guillemotleft";
            this.encodingNames[172] = "guilsinglleft";
            this.encodingNames[173] = "guilsinglright";
            this.encodingNames[174] = "fi";
            this.encodingNames[175] = "fl";
            this.encodingNames[177] = "endash";
            this.encodingNames[178] = "dagger";
            this.encodingNames[179] = "daggerdbl";
            this.encodingNames[180] = "periodcentered";
            this.encodingNames[182] = "paragraph";
            this.encodingNames[183] = "bullet";
            this.encodingNames[184] = "quotesinglbase";
            this.encodingNames[185] = "quotedblbase";
            this.encodingNames[186] = "quotedblright";
            this.encodingNames[187] = "guillemotright";
            this.encodingNames[188] = "ellipsis";
            this.encodingNames[189] = "perthousand";
            this.encodingNames[191] = "questiondown";
            this.encodingNames[193] = "grave";
            this.encodingNames[194] = "acute";
            this.encodingNames[195] = "circumflex";
            this.encodingNames[196] = "tilde";
            this.encodingNames[197] = "macron";
            this.encodingNames[198] = "breve";
            this.encodingNames[199] = "dotaccent";
            this.encodingNames[200] = "dieresis";
            this.encodingNames[202] = "ring";
            this.encodingNames[203] = "cedilla";
            this.encodingNames[205] = "hungarumlaut";
            this.encodingNames[206] = "ogonek";
            this.encodingNames[207] = "caron";
            this.encodingNames[208] = "emdash";
            this.encodingNames[225] = "AE";
            this.encodingNames[227] = "ordfeminine";
            this.encodingNames[232] = "Lslash";
            this.encodingNames[233] = "Oslash";
            this.encodingNames[234] = "OE";
            this.encodingNames[235] = "ordmasculine";
            this.encodingNames[241] = "ae";
            this.encodingNames[245] = "dotlessi";
            this.encodingNames[248] = "lslash";
            this.encodingNames[249] = "oslash";
            this.encodingNames[250] = "oe";
            this.encodingNames[251] = "germandbls";
        }

        /// <summary>
        /// Builds the same table as InitializeEncodingNames into a separate array, so
        /// ParseClearText has to write both when it applies a custom encoding.
        /// </summary>
        private void InitializeCharCodeNames()
        {
            this.charCodeNames = new string[256];
            for (int code = 0; code < this.charCodeNames.Length; code++)
            {
                this.charCodeNames[code] = ".notdef";
            }
            this.charCodeNames[32] = "space";
            this.charCodeNames[33] = "exclam";
            this.charCodeNames[34] = "quotedbl";
            this.charCodeNames[35] = "numbersign";
            this.charCodeNames[36] = "dollar";
            this.charCodeNames[37] = "percent";
            this.charCodeNames[38] = "ampersand";
            this.charCodeNames[39] = "quoteright";
            this.charCodeNames[40] = "parenleft";
            this.charCodeNames[41] = "parenright";
            this.charCodeNames[42] = "asterisk";
            this.charCodeNames[43] = "plus";
            this.charCodeNames[44] = "comma";
            this.charCodeNames[45] = "hyphen";
            this.charCodeNames[46] = "period";
            this.charCodeNames[47] = "slash";
            this.charCodeNames[48] = "zero";
            this.charCodeNames[49] = "one";
            this.charCodeNames[50] = "two";
            this.charCodeNames[51] = "three";
            this.charCodeNames[52] = "four";
            this.charCodeNames[53] = "five";
            this.charCodeNames[54] = "six";
            this.charCodeNames[55] = "seven";
            this.charCodeNames[56] = "eight";
            this.charCodeNames[57] = "nine";
            this.charCodeNames[58] = "colon";
            this.charCodeNames[59] = "semicolon";
            this.charCodeNames[60] = "less";
            this.charCodeNames[61] = "equal";
            this.charCodeNames[62] = "greater";
            this.charCodeNames[63] = "question";
            this.charCodeNames[64] = "at";
            this.charCodeNames[65] = "A";
            this.charCodeNames[66] = "B";
            this.charCodeNames[67] = "C";
            this.charCodeNames[68] = "D";
            this.charCodeNames[69] = "E";
            this.charCodeNames[70] = "F";
            this.charCodeNames[71] = "G";
            this.charCodeNames[72] = "H";
            this.charCodeNames[73] = "I";
            this.charCodeNames[74] = "J";
            this.charCodeNames[75] = "K";
            this.charCodeNames[76] = "L";
            this.charCodeNames[77] = "M";
            this.charCodeNames[78] = "N";
            this.charCodeNames[79] = "O";
            this.charCodeNames[80] = "P";
            this.charCodeNames[81] = "Q";
            this.charCodeNames[82] = "R";
            this.charCodeNames[83] = "S";
            this.charCodeNames[84] = "T";
            this.charCodeNames[85] = "U";
            this.charCodeNames[86] = "V";
            this.charCodeNames[87] = "W";
            this.charCodeNames[88] = "X";
            this.charCodeNames[89] = "Y";
            this.charCodeNames[90] = "Z";
            this.charCodeNames[91] = "bracketleft";
            this.charCodeNames[92] = "backslash";
            this.charCodeNames[93] = "bracketright";
            this.charCodeNames[94] = "asciicircum";
            this.charCodeNames[95] = "underscore";
            this.charCodeNames[96] = "quoteleft";
            this.charCodeNames[97] = "a";
            this.charCodeNames[98] = "b";
            this.charCodeNames[99] = "c";
            this.charCodeNames[100] = "d";
            this.charCodeNames[101] = "e";
            this.charCodeNames[102] = "f";
            this.charCodeNames[103] = "g";
            this.charCodeNames[104] = "h";
            this.charCodeNames[105] = "i";
            this.charCodeNames[106] = "j";
            this.charCodeNames[107] = "k";
            this.charCodeNames[108] = "l";
            this.charCodeNames[109] = "m";
            this.charCodeNames[110] = "n";
            this.charCodeNames[111] = "o";
            this.charCodeNames[112] = "p";
            this.charCodeNames[113] = "q";
            this.charCodeNames[114] = "r";
            this.charCodeNames[115] = "s";
            this.charCodeNames[116] = "t";
            this.charCodeNames[117] = "u";
            this.charCodeNames[118] = "v";
            this.charCodeNames[119] = "w";
            this.charCodeNames[120] = "x";
            this.charCodeNames[121] = "y";
            this.charCodeNames[122] = "z";
            this.charCodeNames[123] = "braceleft";
            this.charCodeNames[124] = "bar";
            this.charCodeNames[125] = "braceright";
            this.charCodeNames[126] = "asciitilde";
            this.charCodeNames[161] = "exclamdown";
            this.charCodeNames[162] = "cent";
            this.charCodeNames[163] = "sterling";
            this.charCodeNames[164] = "fraction";
            this.charCodeNames[165] = "yen";
            this.charCodeNames[166] = "florin";
            this.charCodeNames[167] = "section";
            this.charCodeNames[168] = "currency1";
            this.charCodeNames[169] = "quotesingle";
            this.charCodeNames[170] = "quotedblleft";
            this.charCodeNames[171] = "guillemotleft";
            this.charCodeNames[172] = "guilsinglleft";
            this.charCodeNames[173] = "guilsinglright";
            this.charCodeNames[174] = "fi";
            this.charCodeNames[175] = "fl";
            this.charCodeNames[177] = "endash";
            this.charCodeNames[178] = "dagger";
            this.charCodeNames[179] = "daggerdbl";
            this.charCodeNames[180] = "periodcentered";
            this.charCodeNames[182] = "paragraph";
            this.charCodeNames[183] = "bullet";
            this.charCodeNames[184] = "quotesinglbase";
            this.charCodeNames[185] = "quotedblbase";
            this.charCodeNames[186] = "quotedblright";
            this.charCodeNames[187] = "guillemotright";
            this.charCodeNames[188] = "ellipsis";
            this.charCodeNames[189] = "perthousand";
            this.charCodeNames[191] = "questiondown";
            this.charCodeNames[193] = "grave";
            this.charCodeNames[194] = "acute";
            this.charCodeNames[195] = "circumflex";
            this.charCodeNames[196] = "tilde";
            this.charCodeNames[197] = "macron";
            this.charCodeNames[198] = "breve";
            this.charCodeNames[199] = "dotaccent";
            this.charCodeNames[200] = "dieresis";
            this.charCodeNames[202] = "ring";
            this.charCodeNames[203] = "cedilla";
            this.charCodeNames[205] = "hungarumlaut";
            this.charCodeNames[206] = "ogonek";
            this.charCodeNames[207] = "caron";
            this.charCodeNames[208] = "emdash";
            this.charCodeNames[225] = "AE";
            this.charCodeNames[227] = "ordfeminine";
            this.charCodeNames[232] = "Lslash";
            this.charCodeNames[233] = "Oslash";
            this.charCodeNames[234] = "OE";
            this.charCodeNames[235] = "ordmasculine";
            this.charCodeNames[241] = "ae";
            this.charCodeNames[245] = "dotlessi";
            this.charCodeNames[248] = "lslash";
            this.charCodeNames[249] = "oslash";
            this.charCodeNames[250] = "oe";
            this.charCodeNames[251] = "germandbls";
        }

        /// <summary>
        /// Returns the code unchanged.
        /// </summary>
        internal override int DeleteDrive(int parentLine)
        {
            return parentLine;
        }

        /// <summary>
        /// Builds a fresh ComponentManager around this font for each glyph and lets its
        /// DetachActivator produce the glyph from the code and path.
        /// </summary>
        protected override GlyphDefinition InsertConnection(int parentLine, double childLock, ExtensibleGraphicPath currentUrl)
        {
            ComponentManager componentManager = new ComponentManager(this);
            return componentManager.DetachActivator(parentLine, currentUrl);
        }

        /// <summary>
        /// Linear search of activeData for an exact name match, returning the first matching code;
        /// a name that is absent also yields 0, the same result as a match at code 0.
        /// </summary>
        internal override int ReplaceEmulator(string parentLine)
        {
            int result = 0;
            for (int i = 0; i < this.activeData.Length; i++)
            {
                if (this.activeData[i] == parentLine)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves a character code through activeData to a glyph name and then to its decrypted
        /// charstring; returns null for codes outside 0 to 255 or beyond activeData, a null name,
        /// or a name with no charstring.
        /// </summary>
        internal byte[] OpenBookmark(int code)
        {
            byte[] result = null;
            if (code >= 0 && code < 256 && code < this.activeData.Length)
            {
                string glyphName = this.activeData[code];
                if (glyphName != null)
                {
                    this.charStrings.TryGetValue(glyphName, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup as OpenBookmark but through charCodeNames, so it follows the font's own
        /// /Encoding; a code that still maps to .notdef only finds a program if the font defines a
        /// .notdef charstring.
        /// </summary>
        internal byte[] DisposeRegistry(int code)
        {
            byte[] result = null;
            if (code >= 0 && code < this.charCodeNames.Length)
            {
                string glyphName = this.charCodeNames[code];
                if (glyphName != null)
                {
                    this.charStrings.TryGetValue(glyphName, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the decrypted subroutine for the index, or null when no "dup" entry had that
        /// index.
        /// </summary>
        internal byte[] LoadComponent(int index)
        {
            byte[] value;
            this.subroutines.TryGetValue(index, out value);
            return value;
        }

        /// <summary>
        /// Loads the whole font from the stream; steps must run in this order because lenIV has to
        /// be known before subroutines and charstrings are decrypted, and all parsing needs the
        /// decrypted buffer.
        /// </summary>
        internal void ClearOutline(Stream fontData)
        {
            // The clear-text header is capped at 16384 bytes; if "eexec" is not found by then,
            // everything read is treated as header.
            byte[] clearText = new byte[16384];
            int clearTextLength = this.ReadClearText(fontData, clearText);
            // At most 256000 bytes after the header are read and decrypted; data beyond that is
            // not parsed.
            byte[] encryptedText = new byte[256000];
            int encryptedTextLength = this.ReadEncryptedText(fontData, encryptedText);
            int offset = 0;
            // When the first two bytes are 128 followed by 1 or 2, six bytes are skipped before
            // decryption so they do not enter the cipher stream.
            if (encryptedText[0] == 128 && (encryptedText[1] == 1 || encryptedText[1] == 2))
            {
                offset = 6;
            }
            // The key 55665 seeds the cipher for the encrypted section and its first four plain
            // bytes are dropped; the decrypted array is exactly as long as the usable data, which
            // FindToken relies on since it scans whole arrays.
            encryptedText = this.Decrypt(encryptedText, offset, encryptedTextLength, 55665, 4);
            encryptedTextLength = encryptedText.Length;
            // Only the clear-text header is searched for the matrix, bounding box and encoding.
            this.ParseClearText(clearText, clearTextLength);
            // Must come before subroutines and charstrings, which use lenIV as the count of bytes
            // to drop after decrypting.
            this.ParseLenIV(encryptedText, encryptedTextLength);
            this.ParseSubroutines(encryptedText, encryptedTextLength);
            this.ParseCharStrings(encryptedText, encryptedTextLength);
            // Glyph count is the number of distinct charstring names stored, not the count
            // declared after /CharStrings.
            this.CleanForm = this.charStrings.Count;
            if ((object)this.fontMatrix == null)
            {
                this.pathCollection = 1000;
            }
            else
            {
                // Units per em is the rounded reciprocal of M11; for a matrix starting 0.001, 1 /
                // 0.001 + 0.5 = 1000.5, cast to 1000.
                this.pathCollection = (ushort)(1d / this.fontMatrix.M11 + 0.5);
            }
            // A single Unicode record is published whatever the font's own encoding, and the same
            // record becomes rootSession.
            this.encodingRecords = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Unicode;
            this.encodingRecords[0] = encodingRecord;
            this.rootSession = encodingRecord;
        }

        /// <summary>
        /// Copies bytes from the stream until the one just read completes "eexec", and returns the
        /// index of that final 'c', so the returned length excludes it while the stream is left
        /// just after the keyword.
        /// </summary>
        private int ReadClearText(Stream fontData, byte[] buffer)
        {
            int position = 0;
            while (position < buffer.Length)
            {
                buffer[position] = (byte)fontData.ReadByte();
                // Only a 'c' (byte 99), the last letter of the keyword, triggers the backward
                // comparison.
                if (buffer[position] == 99)
                {
                    string keyword = "eexec";
                    int keywordIndex = 4;
                    int bufferIndex = position;
                    bool found = true;
                    // Walks backward from the current byte and keyword character together; a full
                    // match leaves keywordIndex at -1.
                    for (; bufferIndex >= 0 && keywordIndex >= 0; bufferIndex--, keywordIndex--)
                    {
                        if (buffer[bufferIndex] != keyword[keywordIndex])
                        {
                            found = false;
                            break;
                        }
                    }
                    // Running out of buffer before all five letters are compared, as at positions
                    // 0 to 3, leaves keywordIndex above 0 and rejects the match.
                    if (keywordIndex > 0)
                    {
                        found = false;
                    }
                    if (found)
                    {
                        break;
                    }
                }
                position++;
            }
            return position;
        }

        /// <summary>
        /// Skips spaces, line feeds and carriage returns after the keyword, then reads the rest of
        /// the stream into buffer; the stream must support Position and Length.
        /// </summary>
        private int ReadEncryptedText(Stream fontData, byte[] buffer)
        {
            int value;
            for (value = fontData.ReadByte(); value == 32 || value == 10 || value == 13; value = fontData.ReadByte())
            {
            }
            // The loop has already consumed the first non-whitespace byte, so stepping back one
            // makes it the first byte read.
            fontData.Position--;
            int remaining = (int)(fontData.Length - fontData.Position);
            return fontData.Read(buffer, 0, Math.Min(remaining, buffer.Length));
        }

        /// <summary>
        /// Rolling-key decryption: each plain byte is the cipher byte XOR the high byte of the low
        /// 16 bits of r, and r then advances using the cipher byte; out-of-range offset and length
        /// are clamped so nothing is read past the array.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int length, int key, int skipCount)
        {
            byte[] result = null;
            if (offset < 0 || offset > data.Length)
            {
                offset = data.Length;
            }
            length = Math.Max(0, Math.Min(length, data.Length - offset));
            if (skipCount >= 0)
            {
                // The first skipCount decrypted bytes are computed only to advance the key and are
                // not kept; for length 10 and skipCount 4, the result holds 6 bytes.
                result = new byte[Math.Max(0, length - skipCount)];
                int c1 = 52845;
                int c2 = 22719;
                long r = key;
                for (int i = offset; i < offset + length; i++)
                {
                    if (i - offset >= skipCount)
                    {
                        // Only bits 8 to 15 of r reach the output, and each step's low bits depend
                        // only on the previous low bits and the byte, so r need not be masked to
                        // 16 bits.
                        result[i - offset - skipCount] = (byte)((ulong)data[i] ^ (ulong)(r >> 8));
                    }
                    // The key advances with the encrypted byte, not the decrypted one, so every
                    // byte must be fed through in order even when its output is dropped.
                    r = (data[i] + r) * c1 + c2;
                }
            }
            else
            {
                // A negative skipCount, coming from a negative lenIV, copies the bytes unchanged.
                result = new byte[length];
                Buffer.BlockCopy(data, offset, result, 0, length);
            }
            return result;
        }

        /// <summary>
        /// Backward-matching shift search for token over the whole data array, from index 0 to
        /// data.Length; returns the index of the token's first byte, or -1 when it is not found.
        /// </summary>
        private int FindToken(byte[] data, int start, int length, string token)
        {
            int position;
            int index = 0;
            for (; index < 256; index++)
            {
                // Bytes absent from the token shift the window by the full token length.
                this.skipTable[index] = token.Length;
            }
            index = 1;
            while (index <= token.Length)
            {
                // Each token character maps to its distance from the token's end; for "/lenIV",
                // '/' gets 5 and 'V' gets 0, and a later occurrence of a character overrides an
                // earlier one.
                this.skipTable[token[index - 1]] = token.Length - index;
                index++;
            }
            int tokenLength = token.Length;
            int dataLength = data.Length;
            // An empty token, or one longer than the data, cannot match.
            if (tokenLength == 0 || tokenLength > dataLength)
            {
                return -1;
            }
            position = tokenLength;
            index = position;
            do
            {
                // Compares from the token's last character backward; when index reaches 0,
                // position has moved back to the match's first byte.
                if (data[position - 1] == token[index - 1])
                {
                    position--;
                    index--;
                }
                else
                {
                    // On a mismatch the window moves by the larger of the matched-suffix shift and
                    // the skip value for the data byte, and comparison restarts at the token's
                    // end.
                    if (tokenLength - index + 1 > this.skipTable[data[position - 1]])
                    {
                        position += tokenLength - index + 1;
                    }
                    else
                    {
                        position += this.skipTable[data[position - 1]];
                    }
                    index = tokenLength;
                }
            } while (index >= 1 && position <= dataLength);
            // Loop exit with position past the data means the window ran off the end without a
            // match.
            if (position >= dataLength)
            {
                return -1;
            }
            return position;
        }

        /// <summary>
        /// Skips spaces, carriage returns and line feeds, then copies the following non-whitespace
        /// run into token; returns the position just after the run, pointing at the next whitespace
        /// byte or at length.
        /// </summary>
        private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
        {
            int count = 0;
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
            while (position < length && (data[position] != 32 && data[position] != 13 && data[position] != 10))
            {
                if (count < token.Length)
                {
                    token[count] = data[position];
                    count++;
                }
                position++;
            }
            tokenLength = count;
            return position;
        }

        /// <summary>
        /// Reads one whitespace-delimited token and converts it digit by digit; for "123", value =
        /// 3×1 + 2×10 + 1×100 = 123, and an empty token gives 0.
        /// </summary>
        private int ReadInteger(byte[] data, int position, int length, byte[] token, out int value)
        {
            int count = 0;
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
            while (position < length && data[position] != 32 && data[position] != 13 && data[position] != 10)
            {
                if (count < token.Length)
                {
                    token[count] = data[position];
                    count++;
                }
                position++;
            }
            value = 0;
            // Each byte contributes (byte - 48) times its place value, read from the last digit
            // backward, so only plain decimal digits give the intended number.
            count--;
            int multiplier = 1;
            for (; count >= 0; count--)
            {
                value += (token[count] - 48) * multiplier;
                multiplier *= 10;
            }
            return position;
        }

        /// <summary>
        /// Reads whitespace-separated numbers, optionally after an opening delimiter or '{', until
        /// a token ending with the closing delimiter; for "[0.001 0 0 0.001 0 0]" the last token
        /// "0]" is trimmed and six values result.
        /// </summary>
        private double[] ReadNumberArray(byte[] data, int position, int length, char openDelimiter, char closeDelimiter)
        {
            List<double> values = new List<double>();
            int tokenLength = 0;
            double value = 0.0;
            bool isLast = false;
            for (; position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
            {
            }
            if (position < length)
            {
                // A '{' opening replaces the requested closing delimiter with '}', so either
                // bracket style is accepted.
                if (data[position] == openDelimiter || data[position] == '{')
                {
                    closeDelimiter = data[position] == '{' ? '}' : closeDelimiter;
                    position++;
                }
                do
                {
                    position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    // A token that ends exactly at length stops the loop before being added, as
                    // does an empty read.
                    if (tokenLength == 0 || position >= length)
                    {
                        break;
                    }
                    // A closing delimiter standing alone as its own token ends the array without
                    // adding a value.
                    if (this.tokenBuffer[tokenLength - 1] == closeDelimiter)
                    {
                        tokenLength--;
                        if (tokenLength == 0)
                        {
                            break;
                        }
                        isLast = true;
                    }
                    // A token that is not a number is added as 0, because TryParse sets the value
                    // to 0 on failure.
                    double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    values.Add(value);
                }
                while (!isLast);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Byte-by-character comparison, so it only matches text made of single-byte characters.
        /// </summary>
        private bool TokenEquals(byte[] token, int tokenLength, string text)
        {
            if (tokenLength != text.Length)
            {
                return false;
            }
            for (int i = 0; i < tokenLength; i++)
            {
                if (token[i] != text[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Searches the clear-text header for /FontMatrix, /FontBBox and /Encoding; the matrix and
        /// box are applied only when enough numbers are found, and encoding entries overwrite both
        /// name tables.
        /// </summary>
        private void ParseClearText(byte[] data, int length)
        {
            int tokenLength = 0;
            int position = 0;
            int index = this.FindToken(data, 0, length, "/FontMatrix");
            if (index != -1)
            {
                // The search starts just after the keyword, so the first bracket or number after
                // it is read.
                double[] matrix = this.ReadNumberArray(data, index + "/FontMatrix".Length, length, '[', ']');
                if (matrix.Length >= 6)
                {
                    this.fontMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }
            index = this.FindToken(data, 0, length, "/FontBBox");
            if (index != -1)
            {
                double[] box = this.ReadNumberArray(data, index + "/FontBBox".Length, length, '[', ']');
                if (box.Length >= 4)
                {
                    // The box needs at least four numbers; fewer leaves keywordsCache as it was.
                    this.keywordsCache = new BoundingBox(box[0], box[1], box[2], box[3]);
                }
            }
            index = this.FindToken(data, 0, length, "/Encoding");
            if (index == -1)
            {
                return;
            }
            // The token after /Encoding is either the name StandardEncoding or, for a custom
            // encoding, the size of the array.
            position = this.ReadToken(data, index + "/Encoding".Length, length, this.tokenBuffer, out tokenLength);
            int state = -1;
            int code = 0;
            this.hasStandardEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, "StandardEncoding");
            if (this.hasStandardEncoding)
            {
                return;
            }
            int encodingSize = 0;
            // A size that does not parse, or is zero or negative, ends parsing and keeps the
            // built-in names.
            int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out encodingSize);
            if (encodingSize <= 0)
            {
                return;
            }
            while (true)
            {
                position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                if (tokenLength == 0 || position >= length)
                {
                    break;
                }
                // Each "dup code /name put" entry runs through three states: "dup" sets 1, a
                // parsed integer moves to 2, and the next token is taken as the glyph name; for
                // "dup 65 /A put", code 65 becomes "A".
                if (this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
                {
                    state = 1;
                }
                else if (state == 1)
                {
                    // A token that is not an integer leaves the state at 1, so the next token is
                    // tried as the code.
                    if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                    {
                        state = 2;
                    }
                }
                else if (state == 2)
                {
                    string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
                    if (code >= 0 && code < this.encodingNames.Length && code < this.charCodeNames.Length)
                    {
                        // The leading slash is removed; codes outside 0 to 255 are read but
                        // ignored.
                        this.encodingNames[code] = glyphName.Substring(1);
                        this.charCodeNames[code] = glyphName.Substring(1);
                    }
                    state = -1;
                }
                else if (this.TokenEquals(this.tokenBuffer, tokenLength, "readonly"))
                {
                    // "readonly" ends the table only when seen outside an entry; without it,
                    // scanning continues to the end of the header.
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the integer after /lenIV in the decrypted data; when the keyword is missing the
        /// default 4 is kept.
        /// </summary>
        private void ParseLenIV(byte[] data, int length)
        {
            int index = this.FindToken(data, 0, length, "/lenIV");
            if (index != -1)
            {
                // 6 is the length of "/lenIV", so reading starts right after the keyword.
                index += 6;
                int tokenLength = 0;
                this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);
                if (tokenLength > 0)
                {
                    // A token that does not parse sets lenIV to 0, since TryParse writes 0 on
                    // failure.
                    int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out this.lenIV);
                }
            }
        }

        /// <summary>
        /// Reads the subroutine count after /Subrs, moves to the first "dup" and then parses at
        /// most that many entries, stopping early at the end of the data.
        /// </summary>
        private void ParseSubroutines(byte[] data, int length)
        {
            int count = 0;
            int position = this.FindToken(data, 0, length, "/Subrs");
            if (position != -1)
            {
                // 6 is the length of "/Subrs".
                position += 6;
                position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
                int tokenLength = 0;
                bool found = false;
                do
                {
                    position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    if (tokenLength == 0 || position >= length)
                    {
                        break;
                    }
                    found = this.TokenEquals(this.tokenBuffer, tokenLength, "dup");
                } while (!found);
                if (found)
                {
                    // Steps back over the three letters of "dup" so ParseSubroutine can read the
                    // keyword again as the start of its entry.
                    position -= 3;
                    for (int i = 0; i < count && position < length; i++)
                    {
                        this.ParseSubroutine(data, length, ref position);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one "dup index length token binary" entry, decrypts the binary and stores it
        /// under its index; on bad input it returns after the tokens consumed so far, or sets
        /// position to length to end the caller's loop.
        /// </summary>
        private void ParseSubroutine(byte[] data, int length, ref int position)
        {
            int tokenLength = 0;
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            if (tokenLength == 0 || position >= length)
            {
                return;
            }
            // A token other than "dup" is consumed and skipped, and still counts as one of the
            // entries the caller parses.
            if (!this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
            {
                return;
            }
            int subroutineIndex = 0;
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out subroutineIndex);
            if (subroutineIndex >= 0)
            {
                int subroutineLength = 0;
                position = this.ReadInteger(data, position, length, this.tokenBuffer, out subroutineLength);
                if (subroutineLength > 0)
                {
                    // The token after the length (the word that introduces the binary data) is
                    // skipped, and the single byte after it separates it from the binary.
                    position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    position++;
                    // A binary length that reaches past the data ends all subroutine parsing
                    // instead of reading out of range.
                    if (position > length || subroutineLength > length - position)
                    {
                        position = length;
                        return;
                    }
                    // Each program is decrypted with key 4330, dropping lenIV leading bytes.
                    byte[] value = this.Decrypt(data, position, subroutineLength, 4330, this.lenIV);
                    this.subroutines[subroutineIndex] = value;
                    position += subroutineLength;
                    // After the binary, skips the trailing words up to the line end so the next
                    // ReadToken lands on the next "dup".
                    while (position < length && data[position] != 10 && data[position] != 13)
                    {
                        position++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the declared charstring count after /CharStrings, moves to the first '/' and
        /// parses at most that many glyph entries.
        /// </summary>
        private void ParseCharStrings(byte[] data, int length)
        {
            int count = 0;
            int position = this.FindToken(data, 0, length, "/CharStrings");
            if (position != -1)
            {
                position += "/CharStrings".Length;
                position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
                // Byte 47 is '/', which starts each glyph name.
                while (position < length && data[position] != 47)
                {
                    position++;
                }
                // When an entry does not begin at '/', ParseCharString returns without moving, so
                // the remaining iterations do nothing.
                for (int i = 0; i < count && position < length; i++)
                {
                    this.ParseCharString(data, length, ref position);
                }
            }
        }

        /// <summary>
        /// Parses one "/name length token binary trailer" entry; the name is stored without its
        /// slash and the decrypted program replaces any earlier one with the same name.
        /// </summary>
        private void ParseCharString(byte[] data, int length, ref int position)
        {
            // Each entry must start exactly at a '/'; anything else stops progress without
            // consuming input.
            if (position >= length || position >= data.Length || data[position] != 47)
            {
                return;
            }
            int tokenLength = 0;
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            if (tokenLength == 0)
            {
                // An empty name means the data ran out, so position jumps to the end to stop the
                // caller's loop.
                position = length;
                return;
            }
            string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
            glyphName = glyphName.Substring(1);
            int charStringLength = 0;
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out charStringLength);
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            // Skips the single separator byte between the token that introduces the binary and the
            // binary itself.
            position++;
            // Negative or out-of-range lengths end charstring parsing entirely.
            if (charStringLength < 0 || position > length || charStringLength > length - position)
            {
                position = length;
                return;
            }
            byte[] value = this.Decrypt(data, position, charStringLength, 4330, this.lenIV);
            // Decrypted with key 4330 and lenIV bytes dropped, the same as subroutines.
            this.charStrings[glyphName] = value;
            position += charStringLength;
            // Consumes the trailing word after the binary and the whitespace after it, leaving
            // position on the next glyph's '/'.
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
        }
    }
}
