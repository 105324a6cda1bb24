/*
 * Reads a Type 1 font program from a stream and keeps its decrypted glyph programs for the
 * rendering base class. HideQueue drives the whole load: it reads the clear text up to the eexec
 * keyword and decrypts the rest. It then parses the header (matrix, bounding box, encoding),
 * lenIV, subroutines and glyph programs, in that order, because the last two decrypt with the
 * lenIV found before them. Results live in shared fields: glyph programs by name in valueMap,
 * subroutines by number in dataMap, and two 256-entry code-to-name tables. Lookups map a code to a
 * name and the name to its bytes, and EditDrive hands glyph building to TextFileScope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class TextFileInvoker : EmulatorManager
    {
        /// <summary>
        /// Set by ParseHeader when /Encoding names StandardEncoding; both name tables then keep the
        /// defaults filled in the constructor.
        /// </summary>
        private bool standardEncoding;
        /// <summary>
        /// Font matrix read from /FontMatrix; HideQueue derives lineInstance from its M11.
        /// </summary>
        private PdfMatrix matrix;
        /// <summary>
        /// Scratch buffer shared by ReadToken callers, ReadInteger and ReadNumbers; each read
        /// overwrites it, so a token must be converted before the next read.
        /// </summary>
        private byte[] token;
        /// <summary>
        /// Code-to-name tables of 256 entries: standardEncodingNames is exposed through OpenPlugin,
        /// and encodingNames is used by ConnectMethod.
        /// </summary>
        private string[] encodingNames;
        private string[] standardEncodingNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and glyph program. It
        /// starts at 4, ParseLenIV may replace it, and a negative value makes Decrypt copy the
        /// bytes unchanged.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Shift table indexed by byte value, rebuilt by every SearchKey call.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by the number that follows dup.
        /// </summary>
        private Dictionary<int, byte[]> dataMap;
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name without its leading slash; HideQueue copies
        /// the count into FreePane.
        /// </summary>
        private Dictionary<string, byte[]> valueMap;
        private OtfEncodingRecordTable[] recordsTable;

        internal TextFileInvoker()
        {
            this.matrix = new PdfMatrix();
            this.token = new byte[1024];
            this.skipTable = new int[256];
            this.lenIV = 4;
            this.dataMap = new Dictionary<int, byte[]>();
            this.valueMap = new Dictionary<string, byte[]>();
            this.userDataCache = TeltanexToken.idInitialized;
            // Both tables are filled before any parsing, so a font without its own encoding array,
            // or one naming StandardEncoding, still maps codes to names.
            this.ImplicitStandardEncoding();
            this.ImplicitStandardNames();
        }
        internal bool DetachConfig
        {
            get { return this.standardEncoding; }
        }
        internal override string[] OpenPlugin
        {
            get { return this.standardEncodingNames; }
        }
        internal override OtfEncodingRecordTable[] HideTreeNode
        {
            get { return this.recordsTable; }
        }
        /// <summary>
        /// Looks for either header marker anywhere in the first 24 bytes. The stream is left
        /// advanced past the bytes read. When fewer than 24 bytes arrive, the unread tail stays
        /// zero and is decoded with the rest.
        /// </summary>
        internal static bool CleanOptions(Stream stream)
        {
            var last = new byte[24];
            var count = stream.Read(last, 0, last.Length);
            var begin = System.Text.Encoding.UTF8.GetString(last, 0, last.Length);
            if (begin.IndexOf("%!FontType") == -1)
            {
                return begin.IndexOf("%!PS-AdobeFont") != -1;
            }
            return true;
        }
        /// <summary>
        /// Fills the table returned by OpenPlugin. Every code starts as .notdef and only the listed
        /// codes get a name, so 0 to 31, 127 to 160 and the gaps above 160 stay .notdef. For
        /// example, code 65 maps to A and 174 to fi. A custom /Encoding later overwrites entries in
        /// place.
        /// </summary>
        private void ImplicitStandardEncoding()
        {
            this.standardEncodingNames = new string[256];
            for (var i = 0; i < this.standardEncodingNames.Length; i++)
            {
                this.standardEncodingNames[i] = ".notdef";
            }
            this.standardEncodingNames[32] = "space";
            this.standardEncodingNames[33] = "exclam";
            this.standardEncodingNames[34] = "quotedbl";
            this.standardEncodingNames[35] = "numbersign";
            this.standardEncodingNames[36] = "dollar";
            this.standardEncodingNames[37] = "percent";
            this.standardEncodingNames[38] = "ampersand";
            this.standardEncodingNames[39] = "quoteright";
            this.standardEncodingNames[40] = "parenleft";
            this.standardEncodingNames[41] = "parenright";
            this.standardEncodingNames[42] = "asterisk";
            this.standardEncodingNames[43] = "plus";
            this.standardEncodingNames[44] = "comma";
            this.standardEncodingNames[45] = "hyphen";
            this.standardEncodingNames[46] = "period";
            this.standardEncodingNames[47] = "slash";
            this.standardEncodingNames[48] = "zero";
            this.standardEncodingNames[49] = "one";
            this.standardEncodingNames[50] = "two";
            this.standardEncodingNames[51] = "three";
            this.standardEncodingNames[52] = "four";
            this.standardEncodingNames[53] = "five";
            this.standardEncodingNames[54] = "six";
            this.standardEncodingNames[55] = "seven";
            this.standardEncodingNames[56] = "eight";
            this.standardEncodingNames[57] = "nine";
            this.standardEncodingNames[58] = "colon";
            this.standardEncodingNames[59] = "semicolon";
            this.standardEncodingNames[60] = "less";
            this.standardEncodingNames[61] = "equal";
            this.standardEncodingNames[62] = "greater";
            this.standardEncodingNames[63] = "question";
            this.standardEncodingNames[64] = "at";
            this.standardEncodingNames[65] = "A";
            this.standardEncodingNames[66] = "B";
            this.standardEncodingNames[67] = "C";
            this.standardEncodingNames[68] = "D";
            this.standardEncodingNames[69] = "E";
            this.standardEncodingNames[70] = "F";
            this.standardEncodingNames[71] = "G";
            this.standardEncodingNames[72] = "H";
            this.standardEncodingNames[73] = "I";
            this.standardEncodingNames[74] = "J";
            this.standardEncodingNames[75] = "K";
            this.standardEncodingNames[76] = "L";
            this.standardEncodingNames[77] = "M";
            this.standardEncodingNames[78] = "N";
            this.standardEncodingNames[79] = "O";
            this.standardEncodingNames[80] = "P";
            this.standardEncodingNames[81] = "Q";
            this.standardEncodingNames[82] = "R";
            this.standardEncodingNames[83] = "S";
            this.standardEncodingNames[84] = "T";
            this.standardEncodingNames[85] = "U";
            this.standardEncodingNames[86] = "V";
            this.standardEncodingNames[87] = "W";
            this.standardEncodingNames[88] = "X";
            this.standardEncodingNames[89] = "Y";
            this.standardEncodingNames[90] = "Z";
            this.standardEncodingNames[91] = "bracketleft";
            this.standardEncodingNames[92] = "backslash";
            this.standardEncodingNames[93] = "bracketright";
            this.standardEncodingNames[94] = "asciicircum";
            this.standardEncodingNames[95] = "underscore";
            this.standardEncodingNames[96] = "quoteleft";
            this.standardEncodingNames[97] = "a";
            this.standardEncodingNames[98] = "b";
            this.standardEncodingNames[99] = "c";
            this.standardEncodingNames[100] = "d";
            this.standardEncodingNames[101] = "e";
            this.standardEncodingNames[102] = "f";
            this.standardEncodingNames[103] = "g";
            this.standardEncodingNames[104] = "h";
            this.standardEncodingNames[105] = "i";
            this.standardEncodingNames[106] = "j";
            this.standardEncodingNames[107] = "k";
            this.standardEncodingNames[108] = "l";
            this.standardEncodingNames[109] = "m";
            this.standardEncodingNames[110] = "n";
            this.standardEncodingNames[111] = "o";
            this.standardEncodingNames[112] = "p";
            this.standardEncodingNames[113] = "q";
            this.standardEncodingNames[114] = "r";
            this.standardEncodingNames[115] = "s";
            this.standardEncodingNames[116] = "t";
            this.standardEncodingNames[117] = "u";
            this.standardEncodingNames[118] = "v";
            this.standardEncodingNames[119] = "w";
            this.standardEncodingNames[120] = "x";
            this.standardEncodingNames[121] = "y";
            this.standardEncodingNames[122] = "z";
            this.standardEncodingNames[123] = "braceleft";
            this.standardEncodingNames[124] = "bar";
            this.standardEncodingNames[125] = "braceright";
            this.standardEncodingNames[126] = "asciitilde";
            this.standardEncodingNames[161] = "exclamdown";
            this.standardEncodingNames[162] = "cent";
            this.standardEncodingNames[163] = "sterling";
            this.standardEncodingNames[164] = "fraction";
            this.standardEncodingNames[165] = "yen";
            this.standardEncodingNames[166] = "florin";
            this.standardEncodingNames[167] = "section";
            this.standardEncodingNames[168] = "currency1";
            this.standardEncodingNames[169] = "quotesingle";
            this.standardEncodingNames[170] = "quotedblleft";
            this.standardEncodingNames[171] = "guillemotleft";
            this.standardEncodingNames[172] = "guilsinglleft";
            this.standardEncodingNames[173] = "guilsinglright";
            this.standardEncodingNames[174] = "fi";
            this.standardEncodingNames[175] = "fl";
            this.standardEncodingNames[177] = "endash";
            this.standardEncodingNames[178] = "dagger";
            this.standardEncodingNames[179] = "daggerdbl";
            this.standardEncodingNames[180] = "periodcentered";
            this.standardEncodingNames[182] = "paragraph";
            this.standardEncodingNames[183] = "bullet";
            this.standardEncodingNames[184] = "quotesinglbase";
            this.standardEncodingNames[185] = "quotedblbase";
            this.standardEncodingNames[186] = "quotedblright";
            this.standardEncodingNames[187] = "guillemotright";
            this.standardEncodingNames[188] = "ellipsis";
            this.standardEncodingNames[189] = "perthousand";
            this.standardEncodingNames[191] = "questiondown";
            this.standardEncodingNames[193] = "grave";
            this.standardEncodingNames[194] = "acute";
            this.standardEncodingNames[195] = "circumflex";
            this.standardEncodingNames[196] = "tilde";
            this.standardEncodingNames[197] = "macron";
            this.standardEncodingNames[198] = "breve";
            this.standardEncodingNames[199] = "dotaccent";
            this.standardEncodingNames[200] = "dieresis";
            this.standardEncodingNames[202] = "ring";
            this.standardEncodingNames[203] = "cedilla";
            this.standardEncodingNames[205] = "hungarumlaut";
            this.standardEncodingNames[206] = "ogonek";
            this.standardEncodingNames[207] = "caron";
            this.standardEncodingNames[208] = "emdash";
            this.standardEncodingNames[225] = "AE";
            this.standardEncodingNames[227] = "ordfeminine";
            this.standardEncodingNames[232] = "Lslash";
            this.standardEncodingNames[233] = "Oslash";
            this.standardEncodingNames[234] = "OE";
            this.standardEncodingNames[235] = "ordmasculine";
            this.standardEncodingNames[241] = "ae";
            this.standardEncodingNames[245] = "dotlessi";
            this.standardEncodingNames[248] = "lslash";
            this.standardEncodingNames[249] = "oslash";
            this.standardEncodingNames[250] = "oe";
            this.standardEncodingNames[251] = "germandbls";
        }
        /// <summary>
        /// Builds the second table, used by ConnectMethod, with the same names as
        /// ImplicitStandardEncoding; the two are separate arrays, so ParseHeader writes custom
        /// names into both.
        /// </summary>
        private void ImplicitStandardNames()
        {
            this.encodingNames = new string[256];
            for (var i = 0; i < this.encodingNames.Length; i++)
            {
                this.encodingNames[i] = ".notdef";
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
        internal override int ViewConfig(int id)
        {
            return id;
        }
        /// <summary>
        /// size is not passed on; TextFileScope works on this instance, whose maps are filled by
        /// HideQueue.
        /// </summary>
        protected override GlyphDefinition EditDrive(int id, double size, ExtensibleGraphicPath path)
        {
            var manager = new TextFileScope(this);
            return manager.PrintActivity(id, path);
        }
        /// <summary>
        /// Linear search of pathInstance for an exact name match; the result is 0 both when the
        /// name is at index 0 and when it is absent.
        /// </summary>
        internal override int JoinReference(string name)
        {
            var result = 0;
            for (var i = 0; i < this.pathInstance.Length; i++)
            {
                if (this.pathInstance[i] != name)
                {
                    continue;
                }
                result = i;
                break;
            }
            return result;
        }
        /// <summary>
        /// Resolves a code through pathInstance and then valueMap: code 65 with pathInstance[65] =
        /// "A" returns the bytes stored for A. Codes of 256 or more, null names and unknown glyphs
        /// give null.
        /// </summary>
        internal byte[] FormatActivator(int id)
        {
            byte[] data = null;
            if (id < 256)
            {
                var name = this.pathInstance[id];
                if (name != null)
                {
                    var result = this.valueMap.TryGetValue(name, out data);
                }
            }
            return data;
        }
        /// <summary>
        /// Same lookup as FormatActivator, but through encodingNames, the table built by
        /// ImplicitStandardNames and updated by a custom /Encoding.
        /// </summary>
        internal byte[] ConnectMethod(int id)
        {
            byte[] data = null;
            if (id < 256)
            {
                var name = this.encodingNames[id];
                if (name != null)
                {
                    var result = this.valueMap.TryGetValue(name, out data);
                }
            }
            return data;
        }
        /// <summary>
        /// Returns a subroutine's decrypted bytes, or null when ParseSubroutines stored none under
        /// that number.
        /// </summary>
        internal byte[] AddIcon(int id)
        {
            var result = this.dataMap.TryGetValue(id, out var buffer);
            return buffer;
        }
        /// <summary>
        /// Loads the whole font, and the stream must be seekable because ReadEncryptedText uses
        /// Position and Length. Clear text goes into a 16384-byte buffer and the encrypted part
        /// into a 256000-byte one, and all later parsing works on these buffers.
        /// </summary>
        internal void HideQueue(Stream stream)
        {
            const int headerSize = 16384;
            var header = new byte[headerSize];
            var headerLength = this.ReadClearText(stream, header);
            const int encryptedSize = 256000;
            var origin = new byte[encryptedSize];
            var count = this.ReadEncryptedText(stream, origin);
            var offset = 0;
            // When the encrypted data starts with 0x80 followed by 1 or 2, the first six bytes are
            // not decrypted, and decryption starts after them.
            if (origin[0] == 0x80)
            {
                if (origin[1] == 0x01 || origin[1] == 0x02)
                {
                    offset = 6;
                }
            }
            // Decrypt drops the first four plain bytes, so count shrinks by four to match the
            // returned array.
            origin = this.Decrypt(origin, offset, count, 55665, 4);
            count -= 4;
            // The header is parsed from the clear-text buffer and the rest from the decrypted one.
            // lenIV must be read before subroutines and glyph programs because both decrypt with
            // it.
            this.ParseHeader(header, headerLength);
            this.ParseLenIV(origin, count);
            this.ParseSubroutines(origin, count);
            this.ParseCharStrings(origin, count);
            this.FreePane = this.valueMap.Count;
            if (this.matrix == null)
            {
                this.lineInstance = 1000;
            }
            else
            {
                // Rounds the reciprocal of the matrix scale: M11 = 0.001 gives 1 / 0.001 + 0.5 =
                // 1000.5, which the cast turns into 1000.
                this.lineInstance = (ushort)((1.0 / this.matrix.M11) + 0.5);
            }
            // A single record with platform 3, encoding 1 and UnicodeUPE replaces any earlier
            // table and also becomes firstName.
            this.recordsTable = new OtfEncodingRecordTable[1];
            var record = new OtfEncodingRecordTable { PlatformID = 3, EncodingID = 1, Encoding = PdfFontEncoding.UnicodeUPE };
            this.recordsTable[0] = record;
            this.firstName = record;
        }
        /// <summary>
        /// Reads one byte at a time until the bytes ending at the latest 'c' spell eexec, then
        /// returns that 'c''s index. The keyword stays in the buffer, and the stream is left just
        /// after it.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] binary)
        {
            var result = 0;
            while (true)
            {
                binary[result] = (byte)stream.ReadByte();
                if (binary[result] == 'c')
                {
                    const string word = "eexec";
                    // check if there is eexec
                    var wordLength = 4;
                    // Walks backwards from the 'c', comparing against eexec from its last letter.
                    // A full match leaves wordLength at -1, while running out of bytes first
                    // leaves it above 0, which the check below treats as no match.
                    var i = result;
                    var found = true;
                    for (; i >= 0 && wordLength >= 0; i--, wordLength--)
                    {
                        if (binary[i] == word[wordLength])
                        {
                            continue;
                        }
                        found = false;
                        break;
                    }
                    if (wordLength > 0)
                    {
                        found = false;
                    }
                    if (found)
                    {
                        break;
                    }
                }
                result++;
            }
            return result;
        }
        /// <summary>
        /// Skips spaces, CR and LF after the keyword, then steps back one byte so the first
        /// non-blank byte is kept. It reads the rest of the stream, at most result.Length bytes,
        /// and returns the count actually read.
        /// </summary>
        private int ReadEncryptedText(Stream stream, byte[] result)
        {
            int ch;
            while ((ch = stream.ReadByte()) == 0x20 || ch == 0x0A || ch == 0x0D) { }
            stream.Position = stream.Position - 1;
            var remained = (int)(stream.Length - stream.Position);
            return stream.Read(result, 0, System.Math.Min(remained, result.Length));
        }
        /// <summary>
        /// Decrypts count bytes starting at origin[offset] with a running key r: each plain byte is
        /// the cipher byte XOR the high byte of r, and r then advances from the cipher byte, so
        /// every byte depends on all earlier ones. The first tail plain bytes still advance r but
        /// are dropped; count 10 with tail 4 yields 6 bytes. A negative tail copies the bytes
        /// without decryption.
        /// </summary>
        private byte[] Decrypt(byte[] origin, int offset, int count, int key, int tail)
        {
            byte[] result;
            if (tail >= 0)
            {
                result = new byte[count - tail];
                const int c1 = 52845;
                const int c2 = 22719;
                long r = key;
                for (var i = offset; i < offset + count; i++)
                {
                    if (i - offset >= tail)
                    {
                        result[i - offset - tail] = (byte)(origin[i] ^ (r >> 8));
                    }
                    // Only the low 16 bits of r affect each output byte and the next low 16 bits,
                    // so letting the long grow past 16 bits leaves the output unchanged.
                    r = ((origin[i] + r) * c1) + c2;
                }
            }
            else
            {
                result = new byte[count];
                Buffer.BlockCopy(origin, offset, result, 0, count);
            }
            return result;
        }
        /// <summary>
        /// Boyer–Moore-style search. The skip table gives each byte value its distance from the end
        /// of key, or the key length for bytes not in key. On a mismatch, the window moves by the
        /// larger of that distance and one more than the part already matched. Matching runs right
        /// to left, and after a full match pos has stepped back to the first matched byte. So
        /// "/Subrs" found at 10 returns 10, and callers add the key length. It scans origin to
        /// origin.Length and returns -1 if nothing is found.
        /// </summary>
        private int SearchKey(byte[] origin, int offset, int count, string key)
        {
            for (var i = 0; i < 256; i++)
            {
                this.skipTable[i] = key.Length;
            }
            var j = 1;
            while (j <= key.Length)
            {
                // Later occurrences of a character overwrite earlier ones, so each byte keeps its
                // distance from its last occurrence, and the final character gets 0.
                this.skipTable[key[j - 1]] = key.Length - j;
                j++;
            }
            var keyLength = key.Length;
            var dataLength = origin.Length;
            var pos = keyLength;
            j = pos;
            do
            {
                if (origin[pos - 1] == key[j - 1])
                {
                    pos--;
                    j--;
                    continue;
                }
                if (keyLength - j + 1 > this.skipTable[origin[pos - 1]])
                {
                    pos += keyLength - j + 1;
                }
                else
                {
                    pos += this.skipTable[origin[pos - 1]];
                }
                j = keyLength;
            } while (j >= 1 && pos <= dataLength);
            return pos >= dataLength ? -1 : pos;
        }
        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes into word up to the next such byte. Returns
        /// the offset just past the token, with length 0 when only blanks remain before count.
        /// </summary>
        private int ReadToken(byte[] origin, int offset, int count, byte[] word, out int length)
        {
            var i = 0;
            while (offset < count && (origin[offset] == 0x20 || origin[offset] == '\r' || origin[offset] == '\n'))
            {
                offset++;
            }
            while (offset < count && !(origin[offset] == 0x20 || origin[offset] == '\r' || origin[offset] == '\n'))
            {
                word[i] = origin[offset];
                offset++;
                i++;
            }
            length = i;
            return offset;
        }
        /// <summary>
        /// Reads a token into the shared buffer and adds its digits from the right with growing
        /// powers of ten: "229" gives 9 + 2*10 + 2*100 = 229. It expects plain decimal digits, and
        /// an empty token gives 0.
        /// </summary>
        private int ReadInteger(byte[] origin, int offset, int count, out int number)
        {
            var i = 0;
            while (offset < count && (origin[offset] == 0x20 || origin[offset] == '\r' || origin[offset] == '\n'))
            {
                offset++;
            }
            while (offset < count && origin[offset] != 0x20 && origin[offset] != '\r' && origin[offset] != '\n')
            {
                this.token[i] = origin[offset];
                offset++;
                i++;
            }
            number = 0;
            i--;
            var j = 1;
            for (; i >= 0; i--)
            {
                number += ((int)(this.token[i]) - 48) * j;
                j *= 10;
            }
            return offset;
        }
        /// <summary>
        /// Reads a list such as [0.001 0 0 0.001 0 0] into six doubles. Blanks and the opening
        /// character are skipped, then tokens are parsed with the invariant culture until one ends
        /// with the closing character, which is stripped first. A bare closing token ends the list
        /// without adding a value, a token that fails to parse adds 0, and reaching count also
        /// stops the loop.
        /// </summary>
        private double[] ReadNumbers(byte[] origin, int offset, int count, char open, char close)
        {
            var list = new List<double>();
            var d = 0d;
            var hasValue = false;
            for (; offset < count && (origin[offset] == 0x20 || origin[offset] == '\r' || origin[offset] == '\n'); offset++) { }
            if (offset < count && origin[offset] == open)
            {
                offset++;
            }
            do
            {
                offset = this.ReadToken(origin, offset, count, this.token, out var length);
                if (length == 0 || offset >= count)
                {
                    break;
                }
                if (this.token[length - 1] == close)
                {
                    length--;
                    if (length == 0)
                    {
                        break;
                    }
                    hasValue = true;
                }
                var result = double.TryParse(System.Text.Encoding.UTF8.GetString(this.token, 0, length), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
                list.Add(d);
            } while (!hasValue);
            return list.ToArray();
        }
        /// <summary>
        /// Compares the first count bytes of the buffer with an ASCII keyword; different lengths
        /// never match.
        /// </summary>
        private bool TokenEquals(byte[] origin, int count, string keyword)
        {
            if (count != keyword.Length)
            {
                return false;
            }
            for (var i = 0; i < count; i++)
            {
                if (origin[i] != keyword[i])
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Parses the clear-text header. /FontMatrix needs at least six numbers and /FontBBox at
        /// least four, and the box may use braces or brackets, told apart by its first non-blank
        /// byte. A missing key leaves the earlier value in place.
        /// </summary>
        private void ParseHeader(byte[] origin, int count)
        {
            int length;
            int position;
            position = this.SearchKey(origin, 0, count, "/FontMatrix");
            if (position != -1)
            {
                var numbers = this.ReadNumbers(origin, position + "/FontMatrix".Length, count, '[', ']');
                if (numbers.Length >= 6)
                {
                    this.matrix = new PdfMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]);
                }
            }
            position = this.SearchKey(origin, 0, count, "/FontBBox");
            if (position != -1)
            {
                var bboxOffset = position + "/FontBBox".Length;
                for (; bboxOffset < count && (origin[bboxOffset] == 0x20 || origin[bboxOffset] == '\r' || origin[bboxOffset] == '\n'); bboxOffset++) { }
                var braced = bboxOffset < count && origin[bboxOffset] == '{';
                var numbers = this.ReadNumbers(origin, bboxOffset, count, braced ? '{' : '[', braced ? '}' : ']');
                if (numbers.Length >= 4)
                {
                    this.lastWrapper = new BoundingBox(numbers[0], numbers[1], numbers[2], numbers[3]);
                }
            }
            position = this.SearchKey(origin, 0, count, "/Encoding");
            if (position == -1)
            {
                return;
            }
            {
                // The token after /Encoding is either StandardEncoding, which keeps the default
                // tables, or an array size. A size of zero, or a token that is not an integer and
                // so parses as 0, leaves both tables unchanged.
                position = this.ReadToken(origin, position + "/Encoding".Length, count, this.token, out length);
                var command = -1; // 1 - after dup, 2 - after code
                var code = 0;
                this.standardEncoding = this.TokenEquals(this.token, length, "StandardEncoding");
                if (this.standardEncoding)
                {
                    return;
                }
                var v = int.TryParse(System.Text.Encoding.UTF8.GetString(this.token, 0, length), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n);
                if (n <= 0)
                {
                    return;
                }

                // State machine over entries like dup 65 /A put. dup sets state 1, a parsed
                // integer code moves to state 2, and the next token becomes the name for that
                // code. Other tokens such as put are ignored, and readonly seen outside an entry
                // ends the scan; otherwise it runs to the end of the header.
                for (;;)
                {
                    position = this.ReadToken(origin, position, count, this.token, out length);
                    if (length == 0 || position >= count)
                    {
                        break;
                    }
                    if (this.TokenEquals(this.token, length, "dup"))
                    {
                        command = 1;
                    }
                    else if (command == 1)
                    {
                        if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.token, 0, length), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out code))
                        {
                            command = 2;
                        }
                    }
                    else if (command == 2)
                    {
                        // Codes outside 0 to 255 are dropped but still reset the state, so the
                        // next entry starts cleanly.
                        if (code >= 0 && code < this.standardEncodingNames.Length && code < this.encodingNames.Length)
                        {
                            var name = System.Text.Encoding.UTF8.GetString(this.token, 0, length);
                            // Substring(1) drops the leading slash of the name token.
                            this.standardEncodingNames[code] = name.Substring(1);
                            this.encodingNames[code] = name.Substring(1);
                        }
                        command = -1;
                    }
                    else if (this.TokenEquals(this.token, length, "readonly"))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the number after /lenIV, skipping its six characters. Without the key lenIV stays
        /// 4, and a token that is not an integer sets it to 0 because TryParse writes its out
        /// argument on failure.
        /// </summary>
        private void ParseLenIV(byte[] origin, int count)
        {
            int position;
            if ((position = this.SearchKey(origin, 0, count, "/lenIV")) == -1)
            {
                return;
            }
            position += 6;
            position = this.ReadToken(origin, position, count, this.token, out var length);
            if (length > 0)
            {
                var r = int.TryParse(System.Text.Encoding.UTF8.GetString(this.token, 0, length), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.lenIV);
            }
        }
        /// <summary>
        /// Reads the subroutine count after /Subrs, scans forward to the first dup token, then
        /// parses that many entries; ParseSubroutine expects position to sit before a dup.
        /// </summary>
        private void ParseSubroutines(byte[] origin, int count)
        {
            int position;
            if ((position = this.SearchKey(origin, 0, count, "/Subrs")) == -1)
            {
                return;
            }
            position += 6;
            position = this.ReadInteger(origin, position, count, out var n);
            int length;
            var hasValue = false;
            do
            {
                position = this.ReadToken(origin, position, count, this.token, out length);
                if (length == 0 || position >= count)
                {
                    break;
                }
                hasValue = this.TokenEquals(this.token, length, "dup");
            } while (!hasValue);

            if (!hasValue)
            {
                return;
            }
            position -= 3; // step back so that the first entry reads its "dup" again
            for (var i = 0; i < n; i++)
            {
                this.ParseSubroutine(origin, count, ref position);
            }
        }
        /// <summary>
        /// Parses one entry: dup, a number, a length, a token, a single space, then length binary
        /// bytes. The bytes are decrypted with lenIV as tail, stored in dataMap under the number,
        /// and offset moves past them to the end of that line. A failed check returns early with
        /// offset after the last token read, so each later call consumes one token until it reads a
        /// dup again.
        /// </summary>
        private void ParseSubroutine(byte[] origin, int count, ref int offset)
        {
            var length = 0;
            offset = this.ReadToken(origin, offset, count, this.token, out length);
            if (length == 0 || offset >= count)
            {
                return;
            }
            if (!this.TokenEquals(this.token, length, "dup"))
            {
                return;
            }
            offset = this.ReadInteger(origin, offset, count, out var code);
            if (code < 0)
            {
                return;
            }
            offset = this.ReadInteger(origin, offset, count, out var dataLength);
            if (dataLength <= 0)
            {
                return;
            }
            // This token only introduces the binary data; its text is not checked.
            offset = this.ReadToken(origin, offset, count, this.token, out length);
            offset = offset + 1; // one space
            // The data must fit in what remains before count and be at least lenIV bytes long,
            // since Decrypt drops that many bytes from the front.
            if (dataLength > count - offset || (this.lenIV >= 0 && dataLength < this.lenIV))
            {
                return;
            }
            var data = this.Decrypt(origin, offset, dataLength, 4330, this.lenIV);
            this.dataMap[code] = data;
            offset = offset + dataLength; // skip whole data
            // Skips the trailing words after the data; the next entry's ReadToken then skips the
            // line break.
            while (offset < count && origin[offset] != '\n' && origin[offset] != '\r')
            {
                offset = offset + 1;
            }
        }
        /// <summary>
        /// Reads the glyph count after /CharStrings, skipping its twelve characters, moves to the
        /// first '/', and parses that many glyph entries in order.
        /// </summary>
        private void ParseCharStrings(byte[] origin, int count)
        {
            int position;
            if ((position = this.SearchKey(origin, 0, count, "/CharStrings")) == -1)
            {
                return;
            }
            position += 12;
            position = this.ReadInteger(origin, position, count, out var n);
            // skip to the first glyph name
            for (; position < count && origin[position] != '/'; position++) { }
            for (var i = 0; i < n; i++)
            {
                this.ParseCharString(origin, count, ref position);
            }
        }
        /// <summary>
        /// Parses one entry: /name, a length, a token, a single space, length binary bytes and one
        /// trailing token. The decrypted bytes go into valueMap under the name without its slash,
        /// and a repeated name keeps the last entry. Trailing blanks are skipped so offset ends on
        /// the next '/'; if it does not, every remaining call returns at once and the rest of the
        /// count is ignored.
        /// </summary>
        private void ParseCharString(byte[] origin, int count, ref int offset)
        {
            if (offset >= origin.Length || origin[offset] != '/')
            {
                return;
            }
            offset = this.ReadToken(origin, offset, count, this.token, out var length);
            var name = System.Text.Encoding.UTF8.GetString(this.token, 0, length);
            name = name.Substring(1); // skip /
            offset = this.ReadInteger(origin, offset, count, out var dataLength);
            offset = this.ReadToken(origin, offset, count, this.token, out length);
            offset = offset + 1; // one space
            // Besides fitting before count and covering the lenIV prefix, the length must not be
            // negative.
            if (dataLength < 0 || dataLength > count - offset || (this.lenIV >= 0 && dataLength < this.lenIV))
            {
                return;
            }
            var data = this.Decrypt(origin, offset, dataLength, 4330, this.lenIV);
            this.valueMap[name] = data;
            offset = offset + dataLength; // skip whole data
            offset = this.ReadToken(origin, offset, count, this.token, out length);
            while (offset < count && (origin[offset] == 0x20 || origin[offset] == '\r' || origin[offset] == '\n'))
            {
                offset = offset + 1;
            }
        }
    }
}
