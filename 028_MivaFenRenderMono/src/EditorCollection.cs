/*
 * Parses a Type 1 font program from a stream into decrypted glyph programs, subroutines and
 * code-to-name tables. Register drives the work in a fixed order. It reads the cleartext header up
 * to the eexec keyword and decrypts the rest of the stream. From the cleartext it takes
 * FontMatrix, FontBBox and Encoding, and from the decrypted body it takes lenIV, Subrs and
 * CharStrings. The token readers share one 1024-byte scratch buffer, so each token must be decoded
 * before the next one is read. The lookup methods map a character code to a glyph name through a
 * 256-entry table and return the stored bytes, or null.
 */
namespace MivaFen.Render.Mono {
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
    /// <summary>
    /// Holds the parsed state of one font. The constructor fills the default name tables, and
    /// Register must be called with the font stream before the lookup methods can return anything
    /// but null.
    /// </summary>
    internal class EditorCollection : MethodLoader {
        /// <summary>
        /// Set by ReplaceEmulator when the /Encoding value is the StandardEncoding token. It stays
        /// false for a custom encoding array or when /Encoding is absent.
        /// </summary>
        private bool wrapperSet;
        /// <summary>
        /// Font matrix. It starts as the default PdfMatrix and is replaced only when /FontMatrix
        /// yields at least six numbers; its M11 sets the units-per-em value in Register.
        /// </summary>
        private PdfMatrix wrapperLength;
        /// <summary>
        /// Scratch buffer that OpenSelection and ReduceStream copy each token into. Every call
        /// overwrites it, so the caller has to decode the token before reading the next one.
        /// </summary>
        private byte[] activeUserData;
        // Contains ASCII names of the glyphs in the font program, for use with the Type 1 font encoding conventions
        private string[] rootOutput;
        /// <summary>
        /// Code-to-glyph-name table exposed as QuoteBuilder; custom /Encoding entries overwrite it
        /// together with rootOutput.
        /// </summary>
        private string[] rootLog;
        /// <summary>
        /// lenIV: the count of leading bytes dropped after decrypting each subroutine and glyph
        /// program. It is 4 unless /lenIV gives another value.
        /// </summary>
        private int syncObjectHeader;
        // Array used as bad characters (bc) array in boyer-moore search
        private int[] timerInstance;
        /// <summary>
        /// Decrypted subroutine programs, keyed by their number in the /Subrs array.
        /// </summary>
        private Dictionary<int, byte[]> versionList;
        /// <summary>
        /// Decrypted glyph programs, keyed by glyph name without the leading slash, taken from
        /// /CharStrings.
        /// </summary>
        private Dictionary<string, byte[]> parentId;
        /// <summary>
        /// Encoding records built by Register; null until Register has run.
        /// </summary>
        private OtfEncodingRecordTable[] dataInitialized;
        internal EditorCollection() {
            this.wrapperLength = new PdfMatrix();
            this.activeUserData = new byte[1024];
            this.timerInstance = new int[256];
            this.syncObjectHeader = 4;
            this.versionList = new Dictionary<int, byte[]>();
            this.parentId = new Dictionary<string, byte[]>();
            this.versionInstance = ToolbarResolver.generatorHandle;
            // Both name tables are filled before any parsing, so the custom encoding entries
            // written later by Register overwrite the defaults rather than being overwritten by
            // them.
            this.BuildEmulator();
            this.DisableResource();
        }
        /// <summary>
        /// True when the font declared StandardEncoding; false for a custom encoding or before
        /// Register has run.
        /// </summary>
        internal bool AllocateDrive {
            get {
                return wrapperSet;
            }
        }
        // Contains char codes and their names for glyphs in font
        internal override string[] QuoteBuilder {
            get {
                return rootLog;
            }
        }
        internal override OtfEncodingRecordTable[] RemoveStub {
            get {
                return dataInitialized;
            }
        }
        // Returns true if stream is begining of embedded font file, otherwise false
        internal static bool OrderSelection(Stream activeUserData) {
            // Only the first 24 bytes are decoded, so a marker must appear within them, and the
            // match is case-sensitive. The stream's position moves forward by the bytes read, so a
            // caller that goes on parsing the same stream has to reposition it.
            var sortOperation = new byte[24];
            int c = activeUserData.Read(sortOperation, 0, sortOperation.Length);
            var sortOperation2 = Encoding.UTF8.GetString(sortOperation, 0, sortOperation.Length);
            if(sortOperation2.IndexOf("type1fontfile")!= -1) {
                return true;
            }
            if(sortOperation2.IndexOf("fontfile3") != -1) {
                return true;
            }
            return false;
        }
        // Load Encoding table
        private void BuildEmulator() {
            // Every code starts as "space", so codes not assigned below, such as 0 to 31 and 127
            // to 160, still map to a name and never to null. The named entries keep the positions
            // of the Type 1 standard encoding.
            this.rootLog = new string[256];
            for (int i = 0; i < this.rootLog.Length; i++) {
                this.rootLog[i] = "space";
            }
            this.rootLog[32] = "space";
            this.rootLog[33] = "exclam";
            this.rootLog[34] = "quotedbl";
            this.rootLog[35] = "numbersign";
            this.rootLog[36] = "dollar";
            this.rootLog[37] = "percent";
            this.rootLog[38] = "ampersand";
            this.rootLog[39] = "quoteright";
            this.rootLog[40] = "parenleft";
            this.rootLog[41] = "parenright";
            this.rootLog[42] = "asterisk";
            this.rootLog[43] = "plus";
            this.rootLog[44] = "comma";
            this.rootLog[45] = "hyphen";
            this.rootLog[46] = "period";
            this.rootLog[47] = "slash";
            this.rootLog[48] = "zero";
            this.rootLog[49] = "one";
            this.rootLog[50] = "two";
            this.rootLog[51] = "three";
            this.rootLog[52] = "four";
            this.rootLog[53] = "five";
            this.rootLog[54] = "six";
            this.rootLog[55] = "seven";
            this.rootLog[56] = "eight";
            this.rootLog[57] = "nine";
            this.rootLog[58] = "colon";
            this.rootLog[59] = "semicolon";
            this.rootLog[60] = "less";
            this.rootLog[61] = "equal";
            this.rootLog[62] = "greater";
            this.rootLog[63] = "question";
            this.rootLog[64] = "at";
            this.rootLog[65] = "A";
            this.rootLog[66] = "B";
            this.rootLog[67] = "C";
            this.rootLog[68] = "D";
            this.rootLog[69] = "E";
            this.rootLog[70] = "F";
            this.rootLog[71] = "G";
            this.rootLog[72] = "H";
            this.rootLog[73] = "I";
            this.rootLog[74] = "J";
            this.rootLog[75] = "K";
            this.rootLog[76] = "L";
            this.rootLog[77] = "M";
            this.rootLog[78] = "N";
            this.rootLog[79] = "O";
            this.rootLog[80] = "P";
            this.rootLog[81] = "Q";
            this.rootLog[82] = "R";
            this.rootLog[83] = "S";
            this.rootLog[84] = "T";
            this.rootLog[85] = "U";
            this.rootLog[86] = "V";
            this.rootLog[87] = "W";
            this.rootLog[88] = "X";
            this.rootLog[89] = "Y";
            this.rootLog[90] = "Z";
            this.rootLog[91] = "bracketleft";
            this.rootLog[92] = "backslash";
            this.rootLog[93] = "bracketright";
            this.rootLog[94] = "asciicircum";
            this.rootLog[95] = "underscore";
            this.rootLog[96] = "quoteleft";
            this.rootLog[97] = "a";
            this.rootLog[98] = "b";
            this.rootLog[99] = "c";
            this.rootLog[100] = "d";
            this.rootLog[101] = "e";
            this.rootLog[102] = "f";
            this.rootLog[103] = "g";
            this.rootLog[104] = "h";
            this.rootLog[105] = "i";
            this.rootLog[106] = "j";
            this.rootLog[107] = "k";
            this.rootLog[108] = "l";
            this.rootLog[109] = "m";
            this.rootLog[110] = "n";
            this.rootLog[111] = "o";
            this.rootLog[112] = "p";
            this.rootLog[113] = "q";
            this.rootLog[114] = "r";
            this.rootLog[115] = "s";
            this.rootLog[116] = "t";
            this.rootLog[117] = "u";
            this.rootLog[118] = "v";
            this.rootLog[119] = "w";
            this.rootLog[120] = "x";
            this.rootLog[121] = "y";
            this.rootLog[122] = "z";
            this.rootLog[123] = "braceleft";
            this.rootLog[124] = "bar";
            this.rootLog[125] = "braceright";
            this.rootLog[126] = "asciitilde";
            this.rootLog[161] = "exclamdown";
            this.rootLog[162] = "cent";
            this.rootLog[163] = "sterling";
            this.rootLog[164] = "fraction";
            this.rootLog[165] = "yen";
            this.rootLog[166] = "florin";
            this.rootLog[167] = "section";
            this.rootLog[168] = "currency";
            this.rootLog[169] = "quotesingle";
            this.rootLog[170] = "quotedblleft";
            this.rootLog[171] = "guillemotleft";
            this.rootLog[172] = "guilsinglleft";
            this.rootLog[173] = "guilsinglright";
            this.rootLog[174] = "fi";
            this.rootLog[175] = "fl";
            this.rootLog[177] = "endash";
            this.rootLog[178] = "dagger";
            this.rootLog[179] = "daggerdbl";
            this.rootLog[180] = "periodcentered";
            this.rootLog[182] = "paragraph";
            this.rootLog[183] = "bullet";
            this.rootLog[184] = "quotesinglbase";
            this.rootLog[185] = "quotedblbase";
            this.rootLog[186] = "quotedblright";
            this.rootLog[187] = "guillemotright";
            this.rootLog[188] = "ellipsis";
            this.rootLog[189] = "perthousand";
            this.rootLog[191] = "questiondown";
            this.rootLog[193] = "grave";
            this.rootLog[194] = "acute";
            this.rootLog[195] = "circumflex";
            this.rootLog[196] = "tilde";
            this.rootLog[197] = "macron";
            this.rootLog[198] = "breve";
            this.rootLog[199] = "dotaccent";
            this.rootLog[200] = "dieresis";
            this.rootLog[202] = "ring";
            this.rootLog[203] = "cedilla";
            this.rootLog[205] = "hungarumlaut";
            this.rootLog[206] = "ogonek";
            this.rootLog[207] = "caron";
            this.rootLog[208] = "emdash";
            this.rootLog[225] = "AE";
            this.rootLog[227] = "ordfeminine";
            this.rootLog[232] = "Lslash";
            this.rootLog[233] = "Oslash";
            this.rootLog[234] = "OE";
            this.rootLog[235] = "ordmasculine";
            this.rootLog[241] = "ae";
            this.rootLog[245] = "dotlessi";
            this.rootLog[248] = "lslash";
            this.rootLog[249] = "oslash";
            this.rootLog[250] = "oe";
            this.rootLog[251] = "germandbls";
        }
        // Load ToUnicode table
        private void DisableResource() {
            // Starts as an exact copy of the table BuildEmulator builds. The two tables stay in
            // step because ReplaceEmulator writes every custom entry to both.
            this.rootOutput = new string[256];
            for (int i = 0; i < this.rootOutput.Length; i++) {
                this.rootOutput[i] = "space";
            }
            this.rootOutput[32] = "space";
            this.rootOutput[33] = "exclam";
            this.rootOutput[34] = "quotedbl";
            this.rootOutput[35] = "numbersign";
            this.rootOutput[36] = "dollar";
            this.rootOutput[37] = "percent";
            this.rootOutput[38] = "ampersand";
            this.rootOutput[39] = "quoteright";
            this.rootOutput[40] = "parenleft";
            this.rootOutput[41] = "parenright";
            this.rootOutput[42] = "asterisk";
            this.rootOutput[43] = "plus";
            this.rootOutput[44] = "comma";
            this.rootOutput[45] = "hyphen";
            this.rootOutput[46] = "period";
            this.rootOutput[47] = "slash";
            this.rootOutput[48] = "zero";
            this.rootOutput[49] = "one";
            this.rootOutput[50] = "two";
            this.rootOutput[51] = "three";
            this.rootOutput[52] = "four";
            this.rootOutput[53] = "five";
            this.rootOutput[54] = "six";
            this.rootOutput[55] = "seven";
            this.rootOutput[56] = "eight";
            this.rootOutput[57] = "nine";
            this.rootOutput[58] = "colon";
            this.rootOutput[59] = "semicolon";
            this.rootOutput[60] = "less";
            this.rootOutput[61] = "equal";
            this.rootOutput[62] = "greater";
            this.rootOutput[63] = "question";
            this.rootOutput[64] = "at";
            this.rootOutput[65] = "A";
            this.rootOutput[66] = "B";
            this.rootOutput[67] = "C";
            this.rootOutput[68] = "D";
            this.rootOutput[69] = "E";
            this.rootOutput[70] = "F";
            this.rootOutput[71] = "G";
            this.rootOutput[72] = "H";
            this.rootOutput[73] = "I";
            this.rootOutput[74] = "J";
            this.rootOutput[75] = "K";
            this.rootOutput[76] = "L";
            this.rootOutput[77] = "M";
            this.rootOutput[78] = "N";
            this.rootOutput[79] = "O";
            this.rootOutput[80] = "P";
            this.rootOutput[81] = "Q";
            this.rootOutput[82] = "R";
            this.rootOutput[83] = "S";
            this.rootOutput[84] = "T";
            this.rootOutput[85] = "U";
            this.rootOutput[86] = "V";
            this.rootOutput[87] = "W";
            this.rootOutput[88] = "X";
            this.rootOutput[89] = "Y";
            this.rootOutput[90] = "Z";
            this.rootOutput[91] = "bracketleft";
            this.rootOutput[92] = "backslash";
            this.rootOutput[93] = "bracketright";
            this.rootOutput[94] = "asciicircum";
            this.rootOutput[95] = "underscore";
            this.rootOutput[96] = "quoteleft";
            this.rootOutput[97] = "a";
            this.rootOutput[98] = "b";
            this.rootOutput[99] = "c";
            this.rootOutput[100] = "d";
            this.rootOutput[101] = "e";
            this.rootOutput[102] = "f";
            this.rootOutput[103] = "g";
            this.rootOutput[104] = "h";
            this.rootOutput[105] = "i";
            this.rootOutput[106] = "j";
            this.rootOutput[107] = "k";
            this.rootOutput[108] = "l";
            this.rootOutput[109] = "m";
            this.rootOutput[110] = "n";
            this.rootOutput[111] = "o";
            this.rootOutput[112] = "p";
            this.rootOutput[113] = "q";
            this.rootOutput[114] = "r";
            this.rootOutput[115] = "s";
            this.rootOutput[116] = "t";
            this.rootOutput[117] = "u";
            this.rootOutput[118] = "v";
            this.rootOutput[119] = "w";
            this.rootOutput[120] = "x";
            this.rootOutput[121] = "y";
            this.rootOutput[122] = "z";
            this.rootOutput[123] = "braceleft";
            this.rootOutput[124] = "bar";
            this.rootOutput[125] = "braceright";
            this.rootOutput[126] = "asciitilde";
            this.rootOutput[161] = "exclamdown";
            this.rootOutput[162] = "cent";
            this.rootOutput[163] = "sterling";
            this.rootOutput[164] = "fraction";
            this.rootOutput[165] = "yen";
            this.rootOutput[166] = "florin";
            this.rootOutput[167] = "section";
            this.rootOutput[168] = "currency";
            this.rootOutput[169] = "quotesingle";
            this.rootOutput[170] = "quotedblleft";
            this.rootOutput[171] = "guillemotleft";
            this.rootOutput[172] = "guilsinglleft";
            this.rootOutput[173] = "guilsinglright";
            this.rootOutput[174] = "fi";
            this.rootOutput[175] = "fl";
            this.rootOutput[177] = "endash";
            this.rootOutput[178] = "dagger";
            this.rootOutput[179] = "daggerdbl";
            this.rootOutput[180] = "periodcentered";
            this.rootOutput[182] = "paragraph";
            this.rootOutput[183] = "bullet";
            this.rootOutput[184] = "quotesinglbase";
            this.rootOutput[185] = "quotedblbase";
            this.rootOutput[186] = "quotedblright";
            this.rootOutput[187] = "guillemotright";
            this.rootOutput[188] = "ellipsis";
            this.rootOutput[189] = "perthousand";
            this.rootOutput[191] = "questiondown";
            this.rootOutput[193] = "grave";
            this.rootOutput[194] = "acute";
            this.rootOutput[195] = "circumflex";
            this.rootOutput[196] = "tilde";
            this.rootOutput[197] = "macron";
            this.rootOutput[198] = "breve";
            this.rootOutput[199] = "dotaccent";
            this.rootOutput[200] = "dieresis";
            this.rootOutput[202] = "ring";
            this.rootOutput[203] = "cedilla";
            this.rootOutput[205] = "hungarumlaut";
            this.rootOutput[206] = "ogonek";
            this.rootOutput[207] = "caron";
            this.rootOutput[208] = "emdash";
            this.rootOutput[225] = "AE";
            this.rootOutput[227] = "ordfeminine";
            this.rootOutput[232] = "Lslash";
            this.rootOutput[233] = "Oslash";
            this.rootOutput[234] = "OE";
            this.rootOutput[235] = "ordmasculine";
            this.rootOutput[241] = "ae";
            this.rootOutput[245] = "dotlessi";
            this.rootOutput[248] = "lslash";
            this.rootOutput[249] = "oslash";
            this.rootOutput[250] = "oe";
            this.rootOutput[251] = "germandbls";
        }
        /// <summary>
        /// Maps the value to itself; no translation table is applied.
        /// </summary>
        internal override int RebuildActivator(int activeUserData) {
            return activeUserData;
        }
        /// <summary>
        /// Builds a new ActivityAttribute over this font on every call and returns what its
        /// EnablePath produces for the given value and path.
        /// </summary>
        protected override GlyphDefinition SplitStub(int activeUserData, double generatorHandle, ExtensibleGraphicPath filterList) {
            var jsonStorage = new ActivityAttribute(this);
            return jsonStorage.EnablePath(activeUserData, filterList);
        }
        
        /// <summary>
        /// Linear search of nextFilter for an exact name match. Returns the first matching index,
        /// and 0 when nothing matches, which callers cannot tell apart from a match at index 0.
        /// </summary>
        internal override int ListActivator(string activeUserData) {
            int index = 0;
            for (int i = 0; i < this.nextFilter.Length; i++) {
                if (this.nextFilter[i] == activeUserData) {
                    index = i;
                    break;
                }
            }
            return index;
        }
        
        /// <summary>
        /// Finds the glyph program for a character code by taking its name from nextFilter and then
        /// looking that name up in the CharStrings dictionary. Returns null for a code outside 0 to
        /// 255, an empty slot, or a name with no program; e.g. if nextFilter[65] is "A" and /A was
        /// parsed, the bytes stored under "A" come back.
        /// </summary>
        internal byte[] BuildPartition(int activeUserData) {
            byte[] d = null;
            if(activeUserData >= 0 && activeUserData < 256) {
                var glyphName = this.nextFilter[activeUserData];
                if(glyphName != null) {
                    bool success = this.parentId.TryGetValue(glyphName, out d);
                }
            }
            return d;
        }
        /// <summary>
        /// Same lookup as BuildPartition, but the name comes from rootOutput, which holds a name
        /// for every code from 0 to 255 because of its "space" default.
        /// </summary>
        internal byte[] AttachPlugin(int activeUserData) {
            byte[] d = null;
            if(activeUserData >= 0 && activeUserData < 256) {
                var glyphName = this.rootOutput[activeUserData];
                if(glyphName != null) {
                    bool success = this.parentId.TryGetValue(glyphName, out d);
                }
            }
            return d;
        }
        /// <summary>
        /// Returns the decrypted subroutine with the given number, or null when /Subrs had no entry
        /// for it.
        /// </summary>
        internal byte[] CopyNetwork(int activeUserData) {
            byte[] d = null;
            bool success = this.versionList.TryGetValue(activeUserData, out d);
            return d;
        }
        /// <summary>
        /// Parses the whole font from the stream, which must be seekable because AttachOptions
        /// reads Position and Length. The order is fixed: cleartext header, encrypted body, header
        /// values, lenIV, subroutines, glyph programs, then the derived metrics and the encoding
        /// record.
        /// </summary>
        internal void Register(Stream activeUserData) {
            // HideMenu fills this buffer up to the eexec keyword, so the cleartext part has to fit
            // in 16 KB.
            var fontdata2 = new byte[16 * 1024];
            int fontdata2Length = this.HideMenu(activeUserData, fontdata2);
            // At most 256,000 encrypted bytes are read, and nothing past that is parsed.
            var fontdata = new byte[256 * 1000];
            var fontfile2OriginalLength = this.AttachOptions(activeUserData, fontdata);
            int fontfile2Dictionaryoffset = 0;
            // When the data starts with byte 128 followed by 1 or 2, the first 6 bytes are skipped
            // and decryption starts after them.
            if (fontdata[0] == 128) {
                if (fontdata[1] == 1 || fontdata[1] == 2) {
                    fontfile2Dictionaryoffset = 6;
                }
            }
            // Clamps the length so that offset plus length stays inside the buffer; e.g. with
            // offset 6 and 256,000 bytes read, the length becomes 255,994.
            if (fontfile2OriginalLength > fontdata.Length - fontfile2Dictionaryoffset) {
                fontfile2OriginalLength = fontdata.Length - fontfile2Dictionaryoffset;
            }
            // Decrypts with initial key 55665 and drops the first 4 decrypted bytes, so the result
            // is 4 bytes shorter than the input; the next line reduces the length to match.
            fontdata = this.ShowContext(fontdata, fontfile2Dictionaryoffset, fontfile2OriginalLength, 55665, 4);
            fontfile2OriginalLength -= 4;
            // ReplaceEmulator reads the cleartext. ConnectResource must run before
            // NavigateTreeNode and ListNode, because both decrypt with the lenIV value it sets.
            this.ReplaceEmulator(fontdata2, fontdata2Length);
            this.ConnectResource(fontdata, fontfile2OriginalLength);
            this.NavigateTreeNode(fontdata, fontfile2OriginalLength);
            this.ListNode(fontdata, fontfile2OriginalLength);
            // ToggleClient receives the number of glyph programs that were stored.
            this.ToggleClient = this.parentId.Count;
            if (this.wrapperLength == null) {
                this.userDataInitialized = 1000;
            }
            else {
                // Units per em are the rounded reciprocal of the matrix scale: for M11 = 0.001, 1
                // / 0.001 + 0.5 = 1000.5, which the cast truncates to 1000. The null branch uses
                // 1000 directly.
                this.userDataInitialized = (ushort) (1 / this.wrapperLength.M11 + 0.5);
            }
            // A single encoding record with platform 3 and encoding 1 is built, and the same
            // instance is stored both in dataInitialized and in parentQuery.
            this.dataInitialized = new OtfEncodingRecordTable[1];
            var encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = (ushort)3;
            encodingRecord.EncodingID = (ushort)1;
            encodingRecord.Encoding = (PdfFontEncoding)2;
            this.dataInitialized[0] = encodingRecord;
            this.parentQuery = encodingRecord;
        }
        /// <summary>
        /// Reads bytes one at a time into the buffer until the bytes just read spell eexec, and
        /// returns the index of its final 'c'. The check runs only when a 'c' arrives, comparing
        /// backward buffer[j] against "eexec"[cmap] for cmap from 4 down to 0. Example: a 'c' at
        /// index 99 with buffer[95..99] equal to e, e, x, e, c returns 99; reading continues until
        /// the keyword is found.
        /// </summary>
        private int HideMenu(Stream activeUserData, byte[] generatorHandle) {
            int fontdata2Length = 0;
            for(;;) {
                generatorHandle[fontdata2Length] = (byte) activeUserData.ReadByte();
                if(generatorHandle[fontdata2Length] == 'c') {
                    var cmapKeyword = "eexec";
                    int cmap = 4;
                    int j = fontdata2Length;
                    bool isCmap = true;
                    for(; j >= 0 && cmap >= 0; j--, cmap--) {
                        if(!(generatorHandle[j] == cmapKeyword[cmap])) {
                            isCmap = false;
                            break;
                        }
                    }                  
                    // If the backward scan reached the start of the buffer before all five letters
                    // were compared, cmap is still above 0 and the match is rejected.
                    if(cmap > 0) {
                        isCmap = false;
                    }
                    if(isCmap) {
                        break;
                    }
                }
                fontdata2Length++;
            }
            return fontdata2Length;
        }
        /// <summary>
        /// Skips spaces, CR and LF after eexec, then steps back one byte so the first
        /// non-whitespace byte is included. Reads the rest of the stream, capped at the buffer
        /// size, and returns the count that Read reports.
        /// </summary>
        private int AttachOptions(Stream activeUserData, byte[] generatorHandle) {
            int b;
            for(;;) {
                b = activeUserData.ReadByte();
                if(b == 32 || (b == 13 || b == 10)) {
                    continue;
                }                 
                break;
            }
            activeUserData.Position = activeUserData.Position - 1;
            int len = (int) (activeUserData.Length - activeUserData.Position);           
            return activeUserData.Read(generatorHandle, 0, Math.Min(len, generatorHandle.Length));
        }
        // Decrypts the data with the given key, dropping the leading bytes
        private byte[] ShowContext(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, int uriMap) {
            // Each output byte is the input byte XORed with bits 8 to 15 of the running key, and
            // the key then advances from the encrypted byte: key = (cipher + key) * 52845 + 22719.
            // The key is not masked to 16 bits, but bits 8 to 15 of the sum and product depend
            // only on the low 16 bits of their inputs, so the output is the same as with a 16-bit
            // key.
            byte[] decompressed = null;
            if(uriMap >= 0) {
                decompressed = new byte[filterList - uriMap];
                int c1 = 52845;
                int c2 = 22719;
                var key = (long)optionsToken;
                for(int i = generatorHandle; i < generatorHandle + filterList; i++) {
                    // The first uriMap decrypted bytes still advance the key but are not written,
                    // so output index 0 holds the plain form of input byte generatorHandle +
                    // uriMap.
                    if(i - generatorHandle >= uriMap) {
                        decompressed[i - generatorHandle - uriMap] = (byte) (activeUserData[i] ^ (key >> 8));
                    }
                    key = (activeUserData[i] + key) * c1 + c2;
                }
            }
            else {
                // A negative drop count copies the bytes as they are, without decrypting.
                decompressed = new byte[filterList];
                Buffer.BlockCopy(activeUserData, generatorHandle, decompressed, 0, filterList);
            }
            return decompressed;
        }
        /// <summary>
        /// Boyer-Moore search that uses only the bad-character table. Returns the index where the
        /// keyword starts in the byte array, or -1 when it is not found; callers add the keyword's
        /// length to skip past it, e.g. "/Subrs" found at 100 continues at 106.
        /// </summary>
        private int Select(byte[] activeUserData, int generatorHandle, int filterList, string optionsToken) {
            // Do search
            int i;
            int j = 0;
            // Every byte first gets the full pattern length as its shift, then each pattern
            // character gets its distance from the end: for "/Subrs", 's' is 0, 'r' 1, 'b' 2, 'u'
            // 3, 'S' 4 and '/' 5. Pattern characters must be below 256 to index the table.
            for(; j < 256; j++) {
                this.timerInstance[j] = optionsToken.Length;
            }
            j = 1;
            for(; j <= optionsToken.Length; j++) {
                this.timerInstance[optionsToken[j - 1]] = optionsToken.Length - j;
            }
            int plen = optionsToken.Length;
            int n = activeUserData.Length;
            i = plen;
            j = i;
            // i and j move left together while bytes match, and when j reaches 0 the whole pattern
            // has matched and i is its start. On a mismatch, i jumps by the larger of the
            // bad-character shift and the count already compared plus one, and comparison restarts
            // at the pattern's end.
            do {
                if(activeUserData[i - 1] == optionsToken[j - 1]) {
                    i--;
                    j--;
                }
                else {
                    if((plen - j + 1) > this.timerInstance[activeUserData[i - 1]]) {
                        i += plen - j + 1;
                    }
                    else {
                        i += this.timerInstance[activeUserData[i - 1]];
                    }
                    // start comparing at the end
                    j = plen;
                }
            }
            while(j >= 1 && i <= n);
            // An i at or past the array length is reported as not found.
            if(i >= n) {
                return - 1;
            }
            return i;
        }
        
        /// <summary>
        /// Reads one token separated by space, CR or LF, starting at generatorHandle and stopping
        /// at filterList. It copies the token into optionsToken, sets uriMap to its length and
        /// returns the index just after it; a length of 0 means only whitespace remained before the
        /// limit. Example: at "  /A 57" it copies "/A", sets 2 and returns the index of the space
        /// before 57.
        /// </summary>
        private int OpenSelection(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, out int uriMap) {
            int j = 0;
            for(;;) {
                if(!(generatorHandle < filterList)) {
                    break;
                }
                if(!(activeUserData[generatorHandle] == 32 || (activeUserData[generatorHandle] == 13 || activeUserData[generatorHandle] == 10))) {
                    break;
                }
                generatorHandle++;
            }
            for(;;) {
                if(!(generatorHandle < filterList && (activeUserData[generatorHandle] != 32 && (activeUserData[generatorHandle] != 13 && activeUserData[generatorHandle] != 10)))) {
                    break;
                }
                optionsToken[j] = activeUserData[generatorHandle];
                generatorHandle++;
                j++;
            }
            uriMap = j;
            return generatorHandle;
        }
        /// <summary>
        /// Like OpenSelection, but it turns the token into a non-negative decimal number by summing
        /// digits from the last one leftward with place values 1, 10, 100 and so on. Example: "123"
        /// gives 3*1 + 2*10 + 1*100 = 123, and an empty token gives 0.
        /// </summary>
        private int ReduceStream(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, out int uriMap) {
            int j = 0;
            for(;;) {
                if(!((activeUserData[generatorHandle] == 32 || activeUserData[generatorHandle] == 13 || activeUserData[generatorHandle] == 10) && generatorHandle < filterList)) {
                    break;
                }
                generatorHandle++;
            }
            for(;;) {
                if(!(activeUserData[generatorHandle] != 32 && (activeUserData[generatorHandle] != 13 && (activeUserData[generatorHandle] != 10 && generatorHandle < filterList)))) {
                    break;
                }
                optionsToken[j] = activeUserData[generatorHandle];
                generatorHandle++;
                j++;
            }
            uriMap = 0;
            j--;
            int i10 = 1;
            for(; j >= 0; j--) {
                uriMap += (optionsToken[j] - 48) * i10;
                i10 *= 10;
            }
            return generatorHandle;
        }
        /// <summary>
        /// Reads a bracketed list of numbers such as [0.001 0 0 0.001 0 0], with optionsToken as
        /// the opening character and uriMap as the closing one. Values are parsed with the
        /// invariant culture, and an empty array is returned if only whitespace remains before the
        /// limit.
        /// </summary>
        private double[] ChangeActivator(byte[] activeUserData, int generatorHandle, int filterList, char optionsToken, char uriMap) {
            var a = new List<double>();
            int j = 0;
            double d = 0;
            bool finished = false;
            for(;(activeUserData[generatorHandle] == 32 || activeUserData[generatorHandle] == 13 || activeUserData[generatorHandle] == 10) && generatorHandle < filterList; generatorHandle++) {}
            if(generatorHandle >= filterList)
                return a.ToArray();
            // The opening bracket is skipped only when it is the first character after the leading
            // whitespace.
            if(activeUserData[generatorHandle] == optionsToken) {
                generatorHandle++;
            }
            for(;;) {
                generatorHandle = this.OpenSelection(activeUserData, generatorHandle, filterList, this.activeUserData, out j);
                if(j == 0) {
                    break;
                }
                // A token that reaches the limit ends the list without being added.
                if(generatorHandle >= filterList) {
                    break;
                }
                // A token ending in the closing character is the last one: the character is cut
                // off and the loop stops after adding the value. For "0]" the value 0 is added,
                // while a lone "]" leaves an empty token and ends the list without adding
                // anything, so "[0 0 1000 1000 ]" still yields four values.
                if(this.activeUserData[j - 1] == uriMap) {
                    j--;
                    if(j == 0) {
                        break;
                    }
                    finished = true;
                }
                // A token that does not parse adds 0, the value TryParse leaves in its out
                // argument.
                bool success = double.TryParse(Encoding.UTF8.GetString(this.activeUserData, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                a.Add(d);
                if(finished) {
                    break;
                }
            }
            return a.ToArray();
        }
        /// <summary>
        /// True only when the token's length equals the string's and each byte equals the
        /// corresponding character, so "dup" matches neither "dupl" nor "du".
        /// </summary>
        private bool FreeView(byte[] activeUserData, int generatorHandle, string filterList) {
            if(generatorHandle != filterList.Length) { return false; }
            int j = 0;
            for(j = 0; j < generatorHandle; j++) {
                if(!(activeUserData[j] == filterList[j])) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Takes the font matrix, bounding box and encoding from the cleartext header. The offsets
        /// 11 and 9 are the lengths of "/FontMatrix" and of "/FontBBox" or "/Encoding", so parsing
        /// starts right after each keyword.
        /// </summary>
        private void ReplaceEmulator(byte[] activeUserData, int generatorHandle) {
            int j = 0;
            int i = 0;
            int index = this.Select(activeUserData, 0, generatorHandle, "/FontMatrix");
            if(index != -1) {
                double[] fontMatrix = this.ChangeActivator(activeUserData, index + 11, generatorHandle, '[', ']');
                // Fewer than six numbers leave the default matrix in place.
                if(fontMatrix.Length >= 6) {
                    this.wrapperLength = new PdfMatrix(fontMatrix[0], fontMatrix[1], fontMatrix[2], fontMatrix[3], fontMatrix[4], fontMatrix[5]);
                }
            }
            index = this.Select(activeUserData, 0, generatorHandle, "/FontBBox");
            if(index != - 1) {
                double[] d = this.ChangeActivator(activeUserData, index + 9, generatorHandle, '[', ']');
                // Fewer than four numbers leave managerInstance unchanged.
                if(d.Length >= 4) {
                    this.managerInstance = new BoundingBox(d[0], d[1], d[2], d[3]);
                }
            }
            index = this.Select(activeUserData, 0, generatorHandle, "/Encoding");
            if(index != - 1) {
                i = this.OpenSelection(activeUserData, index + 9, generatorHandle, this.activeUserData, out j);
                int state = 0;
                int codePoint = 0;
                // The first token after /Encoding is either the StandardEncoding name or the size
                // of a custom encoding array.
                this.wrapperSet = this.FreeView(this.activeUserData, j, "StandardEncoding");
                if(!this.wrapperSet) {
                    bool success = int.TryParse(Encoding.UTF8.GetString(this.activeUserData, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out int type1FontNumberOfEncodingEntries);
                    // The size only decides whether the loop runs; it does not limit how many
                    // entries are read.
                    if(type1FontNumberOfEncodingEntries > 0) {
                        // Walks tokens of lines like "dup 65 /A put" as a small state machine.
                        // "dup" sets state 1, a number in state 1 becomes the code and moves to
                        // state 2, and the next token in state 2 is the glyph name. State -1 then
                        // ignores tokens such as "put" until the next "dup", and "def" ends the
                        // array.
                        for(;;) {
                            i = this.OpenSelection(activeUserData, i, generatorHandle, this.activeUserData, out j);
                            if(!(j != 0))
                                break;
                            if(i >= generatorHandle) {
                                break;
                            }
                            if(this.FreeView(this.activeUserData, j, "dup")) {
                                state = 1;
                            }
                            else if(state == 1) {
                                if(int.TryParse(Encoding.UTF8.GetString(this.activeUserData, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out codePoint)) {
                                    state = 2;
                                }
                            }
                            else if(state == 2) {
                                var glypName = Encoding.UTF8.GetString(this.activeUserData, 0, j);
                                // Codes outside the 256-entry tables are dropped, and the leading
                                // slash is removed, so "/A" at code 65 stores "A" in both tables.
                                if(codePoint >= 0 && codePoint < this.rootLog.Length && codePoint < rootOutput.Length) {
                                    this.rootLog[codePoint] = glypName.Substring(1);
                                    rootOutput[codePoint] = glypName.Substring(1);
                                }
                                state = -1;
                            }
                            else if(this.FreeView(this.activeUserData, j, "def")) {
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the number after "/lenIV" (6 characters) into syncObjectHeader, and the default 4
        /// stays when the keyword is absent or no token follows. A token that does not parse sets
        /// it to 0 through TryParse's out argument, and a negative value makes ShowContext copy
        /// programs without decrypting.
        /// </summary>
        private void ConnectResource(byte[] activeUserData, int generatorHandle) {
            int j = 0;
            int i = this.Select(activeUserData, 0, generatorHandle, "/lenIV");
            if(i == -1) {
                return;
            }
            i += 6;
            i = this.OpenSelection(activeUserData, i, generatorHandle, this.activeUserData, out j);
            if(j > 0) {
                bool success = int.TryParse(Encoding.UTF8.GetString(this.activeUserData, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out this.syncObjectHeader);
            }
        }
        /// <summary>
        /// Finds "/Subrs", reads the subroutine count, skips tokens such as "array" until the first
        /// "dup", and then reads that many entries.
        /// </summary>
        private void NavigateTreeNode(byte[] activeUserData, int generatorHandle) {
            int j = 0;
            int i = this.Select(activeUserData, 0, generatorHandle, "/Subrs");
            if(i == -1) {
                return;
            }
            i += 6;
            int n = 0;
            i = this.ReduceStream(activeUserData, i, generatorHandle, this.activeUserData, out n);
            int k = 0;
            bool checkSubrToken = false;
            do {
                i = OpenSelection(activeUserData, i, generatorHandle, this.activeUserData, out k);
                if(k == 0) {
                    break;
                }
                if(i >= generatorHandle) {
                    break;
                }
                checkSubrToken = this.FreeView(this.activeUserData, k, "dup");
            }
            while(checkSubrToken != true);
            // No "dup" was found before the tokens or the buffer ran out, so no subroutines are
            // read.
            if(!checkSubrToken) {
                return;
            }
            // The scan stopped just after "dup"; stepping back over its 3 characters lets
            // RegisterOutline read it again as the start of the first entry.
            i -= 3;
            for(j = 0; j < n; j++) {
                this.RegisterOutline(activeUserData, generatorHandle, ref i);
            }
        }
        
        /// <summary>
        /// Reads one entry of the form "dup 5 23 RD &lt;23 bytes&gt; NP": the number, the byte
        /// count and the token before the binary data. It then decrypts the data with key 4330 and
        /// stores it under the number, and filterList is advanced so the next call starts on the
        /// following line. On any mismatch it returns, leaving filterList where parsing stopped.
        /// </summary>
        private void RegisterOutline(byte[] activeUserData, int generatorHandle, ref int filterList) {
            int j = 0;
            filterList = this.OpenSelection(activeUserData, filterList, generatorHandle, this.activeUserData, out j);
            if(j == 0)
                return;
            if(filterList >= generatorHandle)
                return;
            bool checkDup = this.FreeView(this.activeUserData, j, "dup");
            if(!checkDup) {
                return;
            }
            int id = 0;
            filterList = this.ReduceStream(activeUserData, filterList, generatorHandle, this.activeUserData, out id);
            if(id >= 0) {
                int n2 = 0;
                filterList = this.ReduceStream(activeUserData, filterList, generatorHandle, this.activeUserData, out n2);
                if(n2 > 0) {
                    filterList = this.OpenSelection(activeUserData, filterList, generatorHandle, this.activeUserData, out j);
                    // One separator byte follows the token before the binary data begins, and it
                    // is skipped here.
                    filterList = filterList + 1;
                    // The data must lie inside the buffer and be at least lenIV bytes long,
                    // because that many bytes are dropped after decryption.
                    if(filterList > generatorHandle || n2 > generatorHandle - filterList || n2 < this.syncObjectHeader) {
                        return;
                    }
                    byte[] subrs = ShowContext(activeUserData, filterList, n2, 4330, this.syncObjectHeader);
                    this.versionList[id] = subrs;
                    filterList = filterList + n2;
                    // Skips the rest of the line, such as NP, stopping at CR, LF or the limit.
                    for(;;) {
                        if(filterList >= generatorHandle || activeUserData[filterList] == 10 || activeUserData[filterList] == 13) {
                            break;
                        }
                        filterList = filterList + 1;
                    }
                }
            }
        }
        /// <summary>
        /// Finds "/CharStrings" (12 characters) and reads the glyph count. It then moves to the
        /// first '/' that starts a glyph name and reads that many glyph entries.
        /// </summary>
        private void ListNode(byte[] activeUserData, int generatorHandle) {
            int i = Select(activeUserData, 0, generatorHandle, "/CharStrings");
            if(i == -1) {
                return;
            }
            i += 12;
            int n = 0;
            i = this.ReduceStream(activeUserData, i, generatorHandle, this.activeUserData, out n);
            for(; i < generatorHandle && activeUserData[i] != '/'; i++) {}
            for(int j = 0; j < n; j++) {
                this.EditImage(activeUserData, generatorHandle, ref i);
            }
        }
        /// <summary>
        /// Reads one glyph entry of the form "/A 57 RD &lt;57 bytes&gt; ND", decrypts the 57 bytes
        /// with key 4330, drops lenIV bytes and stores the result under "A". Returns without
        /// reading when the position is past the data or is not at a '/'.
        /// </summary>
        private void EditImage(byte[] activeUserData, int generatorHandle, ref int filterList) {
            if(filterList >= activeUserData.Length) {
                return;
            }
            if(activeUserData[filterList] != '/') {
                return;
            }
            int j = 0;
            filterList = this.OpenSelection(activeUserData, filterList, generatorHandle, this.activeUserData, out j);
            var glyphName = Encoding.UTF8.GetString(this.activeUserData, 0, j);
            glyphName = glyphName.Substring(1);
            int i3 = 0;
            filterList = this.ReduceStream(activeUserData, filterList, generatorHandle, this.activeUserData, out i3);
            filterList = this.OpenSelection(activeUserData, filterList, generatorHandle, this.activeUserData, out j);
            filterList = filterList + 1;
            // The glyph data must fit inside the buffer, have a non-negative length and be at
            // least lenIV bytes long, because that many bytes are dropped after decryption.
            if(filterList > generatorHandle || i3 < 0 || i3 > generatorHandle - filterList || i3 < this.syncObjectHeader) {
                return;
            }
            byte[] glyph = ShowContext(activeUserData, filterList, i3, 4330, this.syncObjectHeader);
            this.parentId[glyphName] = glyph;
            filterList = filterList + i3;
            // Reads the closing token, such as ND, and then skips whitespace, so filterList ends
            // on the '/' of the next glyph name.
            filterList = this.OpenSelection(activeUserData, filterList, generatorHandle, this.activeUserData, out j);
            for(;;) {
                if(!(filterList < generatorHandle && (activeUserData[filterList] == 32 || activeUserData[filterList] == 13 || activeUserData[filterList] == 10))) {
                    break;
                }
                filterList = filterList + 1;
            }
        }
    }
}
