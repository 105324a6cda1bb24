/*
 * Parses a Type 1 font stream into decrypted glyph programs and the encoding tables needed to find
 * them. BuildDockingPane drives the whole load. It reads the clear part up to the eexec marker,
 * then reads and decrypts the rest, and runs the Load methods in a fixed order. Those methods take
 * the font matrix, bounding box and encoding from the clear text, and lenIV, subroutines and
 * charstrings from the decrypted part. The token helpers share the tokenBuffer and skipTable
 * fields, so parsing calls on one instance must not overlap. After loading, lookups by character
 * code, glyph name or subroutine index return the stored byte arrays, or null when nothing
 * matches.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Class designed to load type 1 fonts.
    /// This class checks if the font is valid type 1 postscript file, based on contents.
    /// </summary>
    internal class BuilderHelper : ComponentEditor
    {
        #region Members
        /// <summary>
        /// Holds one table once BuildDockingPane has run, and is null before that.
        /// </summary>
        private OtfEncodingRecordTable[] encodingTables;
        /// <summary>
        /// Written only by LoadFontMetrics; BuildMenuItem exposes it.
        /// </summary>
        private bool isStandardEncoding;
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Glyph name for each single-byte code, exposed through JoinResource.
        /// </summary>
        private string[] builtInEncoding;
        private byte[] tokenBuffer;
        /// <summary>
        /// Glyph name for each single-byte code, used by ExtractConfig; LoadFontMetrics fills it
        /// the same way as builtInEncoding.
        /// </summary>
        private string[] encodingGlyphNames;
        /// <summary>
        /// Number of leading bytes removed from each decrypted subroutine and charstring.
        /// </summary>
        private int lenIV;
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by the index written after dup in /Subrs.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted charstrings keyed by glyph name without its leading slash.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        #endregion

        #region Constructor and initialization

        /// <summary>
        /// Initializes a new instance of BuilderHelper class.
        /// </summary>
        internal BuilderHelper()
        {
            // This default matrix is kept when the clear text has no /FontMatrix with at least six
            // numbers; BuildDockingPane derives the units per em from its M11.
            this.fontMatrix = new PdfMatrix();
            // Scratch buffer shared by every token reader. Each token is copied here before it is
            // compared or parsed, so its contents are only valid until the next read.
            this.tokenBuffer = new byte[1024];
            // One shift entry per byte value, rebuilt by FindToken for every search.
            this.skipTable = new int[256];
            // Used when the private part has no /lenIV entry: four leading bytes are then dropped
            // from every decrypted subroutine and charstring.
            this.lenIV = 4;

            this.subroutines = new Dictionary<int, byte[]>();
            this.charStrings = new Dictionary<string, byte[]>();
            // Set from StubService.nextContainer; PartitionContext sets the same inherited field
            // from StubService.containerID.
            lockCache = StubService.nextContainer;

            // Both tables are filled before any parsing. A custom encoding read later only
            // overwrites the codes it lists, and every other code keeps its default name.
            this.InitializeBuiltInEncoding();
            this.InitializeEncoding();
        }
        #endregion

        #region Properties

        /// <summary>
        /// True only when the token after /Encoding in the clear text is StandardEncoding. It stays
        /// false when /Encoding is missing or when the font lists its own entries.
        /// </summary>
        internal bool BuildMenuItem
        {
            get
            {
                return this.isStandardEncoding;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so callers see the entries that LoadFontMetrics
        /// wrote.
        /// </summary>
        internal override string[] JoinResource
        {
            get
            {
                return this.builtInEncoding;
            }
        }

        /// <summary>
        /// Null until BuildDockingPane has run; after that it holds the single table built there.
        /// </summary>
        internal override OtfEncodingRecordTable[] GenerateDomain
        {
            get
            {
                return this.encodingTables;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads up to 24 bytes from the current position and reports whether they contain either
        /// Type 1 header text. The stream is left advanced by the bytes read. Header bytes beyond
        /// those read stay zero and are decoded along with the rest.
        /// </summary>
        internal static bool ExitFile(Stream fontStream)
        {
            byte[] header = new byte[24];
            int bytesRead = fontStream.Read(header, 0, header.Length);
            string headerText = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);
            if (headerText.IndexOf("%!FontType") == -1 && headerText.IndexOf("%!PS-AdobeFont") == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Populates built-in encoding with glyph names from Adobe standard font encoding.
        /// </summary>
        private void InitializeBuiltInEncoding()
        {
            // Has 256 entries, one per single-byte code. Every code starts as .notdef, and only
            // the codes assigned below get a real glyph name, so gaps such as 127 to 160 stay
            // .notdef.
            this.builtInEncoding = new string[256];
            for (int i = 0; i < this.builtInEncoding.Length; i++)
            {
                this.builtInEncoding[i] = ".notdef";
            }

            this.builtInEncoding[32] = "space";
            this.builtInEncoding[33] = "exclam";
            this.builtInEncoding[34] = "quotedbl";
            this.builtInEncoding[35] = "numbersign";
            this.builtInEncoding[36] = "dollar";
            this.builtInEncoding[37] = "percent";
            this.builtInEncoding[38] = "ampersand";
            this.builtInEncoding[39] = "quoteright";
            this.builtInEncoding[40] = "parenleft";
            this.builtInEncoding[41] = "parenright";
            this.builtInEncoding[42] = "asterisk";
            this.builtInEncoding[43] = "plus";
            this.builtInEncoding[44] = "comma";
            this.builtInEncoding[45] = "hyphen";
            this.builtInEncoding[46] = "period";
            this.builtInEncoding[47] = "slash";
            this.builtInEncoding[48] = "zero";
            this.builtInEncoding[49] = "one";
            this.builtInEncoding[50] = "two";
            this.builtInEncoding[51] = "three";
            this.builtInEncoding[52] = "four";
            this.builtInEncoding[53] = "five";
            this.builtInEncoding[54] = "six";
            this.builtInEncoding[55] = "seven";
            this.builtInEncoding[56] = "eight";
            this.builtInEncoding[57] = "nine";
            this.builtInEncoding[58] = "colon";
            this.builtInEncoding[59] = "semicolon";
            this.builtInEncoding[60] = "less";
            this.builtInEncoding[61] = "equal";
            this.builtInEncoding[62] = "greater";
            this.builtInEncoding[63] = "question";
            this.builtInEncoding[64] = "at";
            this.builtInEncoding[65] = "A";
            this.builtInEncoding[66] = "B";
            this.builtInEncoding[67] = "C";
            this.builtInEncoding[68] = "D";
            this.builtInEncoding[69] = "E";
            this.builtInEncoding[70] = "F";
            this.builtInEncoding[71] = "G";
            this.builtInEncoding[72] = "H";
            this.builtInEncoding[73] = "I";
            this.builtInEncoding[74] = "J";
            this.builtInEncoding[75] = "K";
            this.builtInEncoding[76] = "L";
            this.builtInEncoding[77] = "M";
            this.builtInEncoding[78] = "N";
            this.builtInEncoding[79] = "O";
            this.builtInEncoding[80] = "P";
            this.builtInEncoding[81] = "Q";
            this.builtInEncoding[82] = "R";
            this.builtInEncoding[83] = "S";
            this.builtInEncoding[84] = "T";
            this.builtInEncoding[85] = "U";
            this.builtInEncoding[86] = "V";
            this.builtInEncoding[87] = "W";
            this.builtInEncoding[88] = "X";
            this.builtInEncoding[89] = "Y";
            this.builtInEncoding[90] = "Z";
            this.builtInEncoding[91] = "bracketleft";
            this.builtInEncoding[92] = "backslash";
            this.builtInEncoding[93] = "bracketright";
            this.builtInEncoding[94] = "asciicircum";
            this.builtInEncoding[95] = "underscore";
            this.builtInEncoding[96] = "quoteleft";
            this.builtInEncoding[97] = "a";
            this.builtInEncoding[98] = "b";
            this.builtInEncoding[99] = "c";
            this.builtInEncoding[100] = "d";
            this.builtInEncoding[101] = "e";
            this.builtInEncoding[102] = "f";
            this.builtInEncoding[103] = "g";
            this.builtInEncoding[104] = "h";
            this.builtInEncoding[105] = "i";
            this.builtInEncoding[106] = "j";
            this.builtInEncoding[107] = "k";
            this.builtInEncoding[108] = "l";
            this.builtInEncoding[109] = "m";
            this.builtInEncoding[110] = "n";
            this.builtInEncoding[111] = "o";
            this.builtInEncoding[112] = "p";
            this.builtInEncoding[113] = "q";
            this.builtInEncoding[114] = "r";
            this.builtInEncoding[115] = "s";
            this.builtInEncoding[116] = "t";
            this.builtInEncoding[117] = "u";
            this.builtInEncoding[118] = "v";
            this.builtInEncoding[119] = "w";
            this.builtInEncoding[120] = "x";
            this.builtInEncoding[121] = "y";
            this.builtInEncoding[122] = "z";
            this.builtInEncoding[123] = "braceleft";
            this.builtInEncoding[124] = "bar";
            this.builtInEncoding[125] = "braceright";
            this.builtInEncoding[126] = "asciitilde";
            this.builtInEncoding[161] = "exclamdown";
            this.builtInEncoding[162] = "cent";
            this.builtInEncoding[163] = "sterling";
            this.builtInEncoding[164] = "fraction";
            this.builtInEncoding[165] = "yen";
            this.builtInEncoding[166] = "florin";
            this.builtInEncoding[167] = "section";
            this.builtInEncoding[168] = "currency1";
            this.builtInEncoding[169] = "quotesingle";
            this.builtInEncoding[170] = "quotedblleft";
            this.builtInEncoding[171] = "guillemotleft";
            this.builtInEncoding[172] = "guilsinglleft";
            this.builtInEncoding[173] = "guilsinglright";
            this.builtInEncoding[174] = "fi";
            this.builtInEncoding[175] = "fl";
            this.builtInEncoding[177] = "endash";
            this.builtInEncoding[178] = "dagger";
            this.builtInEncoding[179] = "daggerdbl";
            this.builtInEncoding[180] = "periodcentered";
            this.builtInEncoding[182] = "paragraph";
            this.builtInEncoding[183] = "bullet";
            this.builtInEncoding[184] = "quotesinglbase";
            this.builtInEncoding[185] = "quotedblbase";
            this.builtInEncoding[186] = "quotedblright";
            this.builtInEncoding[187] = "guillemotright";
            this.builtInEncoding[188] = "ellipsis";
            this.builtInEncoding[189] = "perthousand";
            this.builtInEncoding[191] = "questiondown";
            this.builtInEncoding[193] = "grave";
            this.builtInEncoding[194] = "acute";
            this.builtInEncoding[195] = "circumflex";
            this.builtInEncoding[196] = "tilde";
            this.builtInEncoding[197] = "macron";
            this.builtInEncoding[198] = "breve";
            this.builtInEncoding[199] = "dotaccent";
            this.builtInEncoding[200] = "dieresis";
            this.builtInEncoding[202] = "ring";
            this.builtInEncoding[203] = "cedilla";
            this.builtInEncoding[205] = "hungarumlaut";
            this.builtInEncoding[206] = "ogonek";
            this.builtInEncoding[207] = "caron";
            this.builtInEncoding[208] = "emdash";
            this.builtInEncoding[225] = "AE";
            this.builtInEncoding[227] = "ordfeminine";
            this.builtInEncoding[232] = "Lslash";
            this.builtInEncoding[233] = "Oslash";
            this.builtInEncoding[234] = "OE";
            this.builtInEncoding[235] = "ordmasculine";
            this.builtInEncoding[241] = "ae";
            this.builtInEncoding[245] = "dotlessi";
            this.builtInEncoding[248] = "lslash";
            this.builtInEncoding[249] = "oslash";
            this.builtInEncoding[250] = "oe";
            this.builtInEncoding[251] = "germandbls";
        }

        /// <summary>
        /// Populates the encoding used for glyph lookup by character code with glyph names from Adobe standard font encoding.
        /// </summary>
        private void InitializeEncoding()
        {
            // A second, separate array with the same contents as builtInEncoding. LoadFontMetrics
            // writes custom entries into both arrays, and ExtractConfig looks glyph names up here.
            this.encodingGlyphNames = new string[256];
            for (int i = 0; i < this.encodingGlyphNames.Length; i++)
            {
                this.encodingGlyphNames[i] = ".notdef";
            }

            this.encodingGlyphNames[32] = "space";
            this.encodingGlyphNames[33] = "exclam";
            this.encodingGlyphNames[34] = "quotedbl";
            this.encodingGlyphNames[35] = "numbersign";
            this.encodingGlyphNames[36] = "dollar";
            this.encodingGlyphNames[37] = "percent";
            this.encodingGlyphNames[38] = "ampersand";
            this.encodingGlyphNames[39] = "quoteright";
            this.encodingGlyphNames[40] = "parenleft";
            this.encodingGlyphNames[41] = "parenright";
            this.encodingGlyphNames[42] = "asterisk";
            this.encodingGlyphNames[43] = "plus";
            this.encodingGlyphNames[44] = "comma";
            this.encodingGlyphNames[45] = "hyphen";
            this.encodingGlyphNames[46] = "period";
            this.encodingGlyphNames[47] = "slash";
            this.encodingGlyphNames[48] = "zero";
            this.encodingGlyphNames[49] = "one";
            this.encodingGlyphNames[50] = "two";
            this.encodingGlyphNames[51] = "three";
            this.encodingGlyphNames[52] = "four";
            this.encodingGlyphNames[53] = "five";
            this.encodingGlyphNames[54] = "six";
            this.encodingGlyphNames[55] = "seven";
            this.encodingGlyphNames[56] = "eight";
            this.encodingGlyphNames[57] = "nine";
            this.encodingGlyphNames[58] = "colon";
            this.encodingGlyphNames[59] = "semicolon";
            this.encodingGlyphNames[60] = "less";
            this.encodingGlyphNames[61] = "equal";
            this.encodingGlyphNames[62] = "greater";
            this.encodingGlyphNames[63] = "question";
            this.encodingGlyphNames[64] = "at";
            this.encodingGlyphNames[65] = "A";
            this.encodingGlyphNames[66] = "B";
            this.encodingGlyphNames[67] = "C";
            this.encodingGlyphNames[68] = "D";
            this.encodingGlyphNames[69] = "E";
            this.encodingGlyphNames[70] = "F";
            this.encodingGlyphNames[71] = "G";
            this.encodingGlyphNames[72] = "H";
            this.encodingGlyphNames[73] = "I";
            this.encodingGlyphNames[74] = "J";
            this.encodingGlyphNames[75] = "K";
            this.encodingGlyphNames[76] = "L";
            this.encodingGlyphNames[77] = "M";
            this.encodingGlyphNames[78] = "N";
            this.encodingGlyphNames[79] = "O";
            this.encodingGlyphNames[80] = "P";
            this.encodingGlyphNames[81] = "Q";
            this.encodingGlyphNames[82] = "R";
            this.encodingGlyphNames[83] = "S";
            this.encodingGlyphNames[84] = "T";
            this.encodingGlyphNames[85] = "U";
            this.encodingGlyphNames[86] = "V";
            this.encodingGlyphNames[87] = "W";
            this.encodingGlyphNames[88] = "X";
            this.encodingGlyphNames[89] = "Y";
            this.encodingGlyphNames[90] = "Z";
            this.encodingGlyphNames[91] = "bracketleft";
            this.encodingGlyphNames[92] = "backslash";
            this.encodingGlyphNames[93] = "bracketright";
            this.encodingGlyphNames[94] = "asciicircum";
            this.encodingGlyphNames[95] = "underscore";
            this.encodingGlyphNames[96] = "quoteleft";
            this.encodingGlyphNames[97] = "a";
            this.encodingGlyphNames[98] = "b";
            this.encodingGlyphNames[99] = "c";
            this.encodingGlyphNames[100] = "d";
            this.encodingGlyphNames[101] = "e";
            this.encodingGlyphNames[102] = "f";
            this.encodingGlyphNames[103] = "g";
            this.encodingGlyphNames[104] = "h";
            this.encodingGlyphNames[105] = "i";
            this.encodingGlyphNames[106] = "j";
            this.encodingGlyphNames[107] = "k";
            this.encodingGlyphNames[108] = "l";
            this.encodingGlyphNames[109] = "m";
            this.encodingGlyphNames[110] = "n";
            this.encodingGlyphNames[111] = "o";
            this.encodingGlyphNames[112] = "p";
            this.encodingGlyphNames[113] = "q";
            this.encodingGlyphNames[114] = "r";
            this.encodingGlyphNames[115] = "s";
            this.encodingGlyphNames[116] = "t";
            this.encodingGlyphNames[117] = "u";
            this.encodingGlyphNames[118] = "v";
            this.encodingGlyphNames[119] = "w";
            this.encodingGlyphNames[120] = "x";
            this.encodingGlyphNames[121] = "y";
            this.encodingGlyphNames[122] = "z";
            this.encodingGlyphNames[123] = "braceleft";
            this.encodingGlyphNames[124] = "bar";
            this.encodingGlyphNames[125] = "braceright";
            this.encodingGlyphNames[126] = "asciitilde";
            this.encodingGlyphNames[161] = "exclamdown";
            this.encodingGlyphNames[162] = "cent";
            this.encodingGlyphNames[163] = "sterling";
            this.encodingGlyphNames[164] = "fraction";
            this.encodingGlyphNames[165] = "yen";
            this.encodingGlyphNames[166] = "florin";
            this.encodingGlyphNames[167] = "section";
            this.encodingGlyphNames[168] = "currency1";
            this.encodingGlyphNames[169] = "quotesingle";
            this.encodingGlyphNames[170] = "quotedblleft";
            this.encodingGlyphNames[171] = "guillemotleft";
            this.encodingGlyphNames[172] = "guilsinglleft";
            this.encodingGlyphNames[173] = "guilsinglright";
            this.encodingGlyphNames[174] = "fi";
            this.encodingGlyphNames[175] = "fl";
            this.encodingGlyphNames[177] = "endash";
            this.encodingGlyphNames[178] = "dagger";
            this.encodingGlyphNames[179] = "daggerdbl";
            this.encodingGlyphNames[180] = "periodcentered";
            this.encodingGlyphNames[182] = "paragraph";
            this.encodingGlyphNames[183] = "bullet";
            this.encodingGlyphNames[184] = "quotesinglbase";
            this.encodingGlyphNames[185] = "quotedblbase";
            this.encodingGlyphNames[186] = "quotedblright";
            this.encodingGlyphNames[187] = "guillemotright";
            this.encodingGlyphNames[188] = "ellipsis";
            this.encodingGlyphNames[189] = "perthousand";
            this.encodingGlyphNames[191] = "questiondown";
            this.encodingGlyphNames[193] = "grave";
            this.encodingGlyphNames[194] = "acute";
            this.encodingGlyphNames[195] = "circumflex";
            this.encodingGlyphNames[196] = "tilde";
            this.encodingGlyphNames[197] = "macron";
            this.encodingGlyphNames[198] = "breve";
            this.encodingGlyphNames[199] = "dotaccent";
            this.encodingGlyphNames[200] = "dieresis";
            this.encodingGlyphNames[202] = "ring";
            this.encodingGlyphNames[203] = "cedilla";
            this.encodingGlyphNames[205] = "hungarumlaut";
            this.encodingGlyphNames[206] = "ogonek";
            this.encodingGlyphNames[207] = "caron";
            this.encodingGlyphNames[208] = "emdash";
            this.encodingGlyphNames[225] = "AE";
            this.encodingGlyphNames[227] = "ordfeminine";
            this.encodingGlyphNames[232] = "Lslash";
            this.encodingGlyphNames[233] = "Oslash";
            this.encodingGlyphNames[234] = "OE";
            this.encodingGlyphNames[235] = "ordmasculine";
            this.encodingGlyphNames[241] = "ae";
            this.encodingGlyphNames[245] = "dotlessi";
            this.encodingGlyphNames[248] = "lslash";
            this.encodingGlyphNames[249] = "oslash";
            this.encodingGlyphNames[250] = "oe";
            this.encodingGlyphNames[251] = "germandbls";
        }

        /// <summary>
        /// Builds the glyph by handing this loader to a new ViewTable, which interprets the glyph
        /// code into the path. The size argument is not passed on.
        /// </summary>
        protected override GlyphDefinition ChangePartition(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            ViewTable encoding = new ViewTable(this);
            return encoding.FreePane(glyphCode, path);
        }
        /// <summary>
        /// Searches the inherited containerLength names in order for the first exact match. It
        /// returns 0 when no name matches, so a missing glyph and a glyph at index 0 give the same
        /// result. Example: if containerLength[65] is "A", then "A" yields 65.
        /// </summary>
        internal override int ToggleServer(string glyphName)
        {
            int code;
            code = 0;
            int i = 0;
            for (; i < containerLength.Length; i++)
            {
                if (containerLength[i] == glyphName)
                {
                    code = i;
                    break;
                }
            }

            return code;
        }

        /// <summary>
        /// Maps a code to a charstring through the inherited containerLength names rather than the
        /// parsed encoding. Returns null when the code is outside 0 to 255 or beyond that array,
        /// when the slot holds no name, or when no charstring was loaded under that name.
        /// </summary>
        internal byte[] UpdateDomain(int code)
        {
            byte[] charString;
            charString = null;
            if (code >= 0 && code < 256 && code < this.containerLength.Length)
            {
                string glyphName = this.containerLength[code];
                if (glyphName != null)
                {
                    bool found = this.charStrings.TryGetValue(glyphName, out charString);
                }
            }

            return charString;
        }

        /// <summary>
        /// Character codes are used as glyph codes unchanged.
        /// </summary>
        internal override int AllocateTemplate(int code)
        {
            return code;
        }

        /// <summary>
        /// Maps a code to a charstring through encodingGlyphNames, the table that a custom
        /// /Encoding overwrites. Example: after "dup 65 /A put" is parsed, code 65 yields the
        /// decrypted charstring stored under "A". Codes outside 0 to 255 and names without a
        /// charstring give null.
        /// </summary>
        internal byte[] ExtractConfig(int code)
        {
            byte[] charString;
            charString = null;
            if (code >= 0 && code < 256)
            {
                string glyphName = this.encodingGlyphNames[code];
                if (glyphName != null)
                {
                    bool found = this.charStrings.TryGetValue(glyphName, out charString);
                }
            }

            return charString;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under this index, or null when the font defined
        /// none for it.
        /// </summary>
        internal byte[] ReduceForm(int index)
        {
            byte[] subroutine;
            bool found = this.subroutines.TryGetValue(index, out subroutine);
            return subroutine;
        }

        /// <summary>
        /// Loads a whole font from the stream's current position. The clear part is read byte by
        /// byte up to the eexec marker, which leaves the stream just after the marker;
        /// ReadEncryptedPart relies on that. The rest is read into a 256000-byte buffer and
        /// decrypted as one block before any decrypted data is parsed.
        /// </summary>
        internal void BuildDockingPane(Stream fontStream)
        {
            // Fixed 16384-byte buffer for the clear text. ReadClearText returns the index of the
            // marker's final byte, and that index is used as the length.
            byte[] clearText = new byte[16384];
            int clearTextLength = this.ReadClearText(fontStream, clearText);
            byte[] encryptedData = new byte[256000];
            int encryptedLength = this.ReadEncryptedPart(fontStream, encryptedData);

            int dataOffset = 0;
            // When the encrypted part starts with byte 128 followed by 1 or 2, its first six bytes
            // are a header and are skipped before decryption. Any other start is decrypted from
            // offset 0.
            if (encryptedData[0] == 128)
            {
                if (encryptedData[1] == 1 || encryptedData[1] == 2)
                {
                    dataOffset = 6;
                }
            }

            // Decrypts the encrypted part with key 55665 and drops its first four plaintext bytes.
            // The returned array has exactly the decrypted length, so its Length replaces the
            // earlier count.
            encryptedData = this.Decrypt(encryptedData, dataOffset, encryptedLength, 55665, 4);
            encryptedLength = encryptedData.Length;

            // LoadPrivateTable must run before subroutines and charstrings are loaded, because it
            // sets lenIV, which both use when they decrypt their entries.
            this.LoadFontMetrics(clearText, clearTextLength);
            this.LoadPrivateTable(encryptedData, encryptedLength);
            this.LoadSubroutines(encryptedData, encryptedLength);
            this.LoadCharStrings(encryptedData, encryptedLength);

            #region Size and dimensions.
            // Set to the number of distinct glyph names that received a charstring.
            this.RegisterView = charStrings.Count;
            if (this.fontMatrix == null)
            {
                variableList = 1000;
            }
            else
            {
                // Units per em from the matrix scale, rounded to the nearest integer. Example: an
                // M11 of 0.001 gives 1/0.001 + 0.5 = 1000.5, which is stored as 1000.
                this.variableList = (ushort)((1.0 / this.fontMatrix.M11) + 0.5);
            }
            #endregion

            #region Encoding.
            this.encodingTables = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingTable = new OtfEncodingRecordTable();
            // Builds one table with platform 3 and encoding 1, marked FontSpecific. The same table
            // is also handed to the inherited parentVariable field.
            encodingTable.PlatformID = 3;
            encodingTable.EncodingID = 1;
            encodingTable.Encoding = PdfFontEncoding.FontSpecific;

            this.encodingTables[0] = encodingTable;

            parentVariable = encodingTable;
            #endregion
        }

        /// <summary>
        /// Copies the stream one byte at a time into the buffer. It stops when the byte just read
        /// is 'c' (99) and the bytes before it, read backwards, spell eexec. It returns the index
        /// of that final 'c', so the marker lies inside the counted text and the stream position is
        /// just after it.
        /// </summary>
        private int ReadClearText(Stream fontStream, byte[] buffer)
        {
            int position = 0;
            while (true)
            {
                buffer[position] = (byte)fontStream.ReadByte();
                if (buffer[position] == 99) // Look for char c
                {
                    // The marker is compared from its last character back to its first, while the
                    // buffer is walked backwards in step.
                    string marker = "eexec";
                    int markerIndex = 4;

                    int bufferIndex = position;

                    bool found = true;
                    for (; bufferIndex >= 0 && markerIndex >= 0; bufferIndex--, markerIndex--)
                    {
                        // check previous 5 chars
                        if (buffer[bufferIndex] != marker[markerIndex])
                        {
                            found = false;
                            break;
                        }
                    }

                    if (markerIndex > 0)
                    {
                        found = false;
                    }

                    if (found)
                    {
                        break; // ends the loop
                    }
                }

                position++;
            }
            return position;
        }
        /// <summary>
        /// Skips spaces, LF and CR after the marker, then steps the position back one byte so that
        /// the first byte which is not whitespace is included. This needs a stream that supports
        /// Position and Length.
        /// </summary>
        private int ReadEncryptedPart(Stream fontStream, byte[] buffer)
        {
            // skip white spaces
            int currentByte;
            {
                currentByte = fontStream.ReadByte();
                int nextByte;
                for (; currentByte == 32 || currentByte == 10 || currentByte == 13; currentByte = nextByte)
                {
                    nextByte = fontStream.ReadByte();
                }
            }
            // back to prev character
            fontStream.Position = fontStream.Position - 1L;
            // Counts the bytes from the first encrypted byte to the end, capped at the buffer
            // size, so anything beyond 256000 bytes is not read. A single Read call is made, and
            // the count it returns becomes the length used from then on.
            int remaining = (int)(fontStream.Length - fontStream.Position);
            return fontStream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
        }

        /// <summary>
        /// Each output byte is the input byte XOR bits 8 to 15 of a running state. The state then
        /// advances from the input byte, so skipped bytes still affect later ones. The first
        /// skipCount outputs are dropped. Example: length 10 with skipCount 4 gives a 6-byte result
        /// holding outputs 4 to 9. A length shorter than skipCount gives an empty array, and a
        /// negative skipCount copies the bytes unchanged.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int length, int key, int skipCount)
        {
            byte[] result = null;
            // Clamps length to the bytes that exist after offset, so an offset past the end yields
            // an empty result instead of reading outside the array.
            int available = offset < data.Length ? data.Length - offset : 0;
            length = Math.Max(0, Math.Min(length, available));
            if (skipCount >= 0)
            {
                result = new byte[Math.Max(0, length - skipCount)];
                int multiplier = 52845;
                int increment = 22719;
                long state = (long)key;

                int index = offset;
                for (; index < offset + length; index++)
                {
                    if (index - offset >= skipCount)
                    {
                        // The state is kept in a long and never reduced. Only bits 8 to 15 are
                        // read, and those depend only on the low 16 bits of the earlier values.
                        result[index - offset - skipCount] = (byte)((long)data[index] ^ (state >> 8));
                    }

                    state = ((long)data[index] + state) * multiplier + increment;
                }
            }
            else
            {
                result = new byte[length];
                if (length > 0)
                {
                    Buffer.BlockCopy(data, offset, result, 0, length);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the first occurrence of token by comparing right to left with a bad-character
        /// shift table. It returns the index of the token's first character, or -1, and it scans
        /// the whole array up to data.Length. Example: for "/Subrs" in "ab/Subrs", the first
        /// compare is 'b' against 's', giving a shift of 2. The next attempt then matches backwards
        /// down to index 2.
        /// </summary>
        private int FindToken(byte[] data, int start, int length, string token)
        {
            int dataIndex;
            int tokenIndex = 0;
            // Every byte value starts with a shift equal to the full token length.
            for (; tokenIndex < 256; tokenIndex++)
            {
                this.skipTable[tokenIndex] = token.Length;
            }

            tokenIndex = 1;
            // Each token character gets its distance from the end of the token, and a later
            // occurrence overwrites an earlier one. The last character gets 0, which the mismatch
            // rule below raises to at least 1. Token characters must be below 256 to index the
            // table.
            while (tokenIndex <= token.Length)
            {
                this.skipTable[(int)token[tokenIndex - 1]] = token.Length - tokenIndex;
                tokenIndex++;
            }

            int tokenLength = token.Length;
            int dataLength = data.Length;
            dataIndex = tokenLength;
            tokenIndex = dataIndex;
            do
            {
                // A match moves both indices one step left. When tokenIndex reaches 0 the whole
                // token has matched, and dataIndex is the start of the match.
                if (data[dataIndex - 1] == token[tokenIndex - 1])
                {
                    dataIndex--;
                    tokenIndex--;
                }
                else
                {
                    // On a mismatch the window moves right by the larger of two amounts: the
                    // number of bytes already matched plus one, or the table shift for the data
                    // byte. Comparison then restarts at the token's last character.
                    if (tokenLength - tokenIndex + 1 > this.skipTable[(int)data[dataIndex - 1]])
                    {
                        dataIndex += tokenLength - tokenIndex + 1;
                    }
                    else
                    {
                        dataIndex += this.skipTable[(int)data[dataIndex - 1]];
                    }

                    tokenIndex = tokenLength;
                }
            }
            while (tokenIndex >= 1 && dataIndex <= dataLength);

            // Without a match, the loop ends with dataIndex past data.Length.
            if (dataIndex >= dataLength)
            {
                return -1;
            }

            return dataIndex;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes into token until the next such byte or until
        /// length. It returns the position just after the token, which rests on the delimiter.
        /// tokenLength is 0 when only whitespace was left, and tabs count as part of a token.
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
                token[count] = data[position];
                position++;
                count++;
            }

            tokenLength = count;
            return position;
        }
        /// <summary>
        /// Reads one whitespace-delimited token and converts it as decimal digits, starting from
        /// the right. Example: "123" gives 3*1 + 2*10 + 1*100 = 123. Every byte is treated as a
        /// digit (byte minus 48), so signs and other characters are not recognized, and an empty
        /// token gives 0.
        /// </summary>
        private int ReadInteger(byte[] data, int position, int length, byte[] digits, out int value)
        {
            int count = 0;
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }

            while (position < length && data[position] != 32 && data[position] != 13 && data[position] != 10)
            {
                digits[count] = data[position];
                position++;
                count++;
            }

            value = 0;
            count--;
            int factor = 1;
            for (; count >= 0; count--)
            {
                value = value + (digits[count] - 48) * factor;
                factor *= 10;
            }

            return position;
        }

        /// <summary>
        /// Reads numbers after an optional opening delimiter and stops at the token that ends with
        /// the closing delimiter. An opening '{' switches the closing delimiter to '}'. Example:
        /// "[0.001 0 0 0.001 0 0]" gives six values, with the last token "0]" trimmed to "0".
        /// </summary>
        private double[] ReadNumberArray(byte[] data, int position, int length, char openDelimiter, char closeDelimiter)
        {
            List<double> values = new List<double>();
            int tokenLength = 0;
            double value = 0.0d;
            bool endReached = false;
            for (; position < length && (data[position] == 32 || data[position] == 10 || data[position] == 13); position++)
            {
            }

            if (position < length)
            {
                if (data[position] == openDelimiter || data[position] == '{')
                {
                    closeDelimiter = data[position] == '{' ? '}' : closeDelimiter;
                    position++;
                }

                do
                {
                    position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    // Stops when no token is left or when the token ran up to length; such a final
                    // token is not added.
                    if (tokenLength == 0 || position >= length)
                    {
                        break;
                    }

                    if (this.tokenBuffer[tokenLength - 1] == closeDelimiter)
                    {
                        tokenLength--;
                        // A closing delimiter standing alone, as in "0 ]", ends the array without
                        // adding a value.
                        if (tokenLength == 0)
                        {
                            break;
                        }

                        endReached = true;
                    }

                    // Parsing uses the invariant culture, so a period is always the decimal
                    // separator. A failed parse leaves value at 0, and that 0 is still added.
                    bool parsed = double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    values.Add(value);
                }
                while (!endReached);
            }

            return values.ToArray();
        }
        /// <summary>
        /// Compares each byte with the character code at the same index. The lengths must be equal,
        /// so "dup" does not match "dupe".
        /// </summary>
        private bool TokenEquals(byte[] token, int tokenLength, string text)
        {
            if (tokenLength != text.Length)
            {
                return false;
            }

            int index = 0;
            for (; index < tokenLength; index++)
            {
                if (token[index] != text[index])
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Loads font metrics.
        /// </summary>
        /// <param name="data">Array that contains raw PFB bytes.</param>
        /// <param name="length">Length of raw PFB data.</param>
        private void LoadFontMetrics(byte[] data, int length)
        {
            int tokenLength = 0;
            int position = 0;
            // Each key is searched from the start of the clear text, so only its first occurrence
            // is used.
            int tokenPosition = this.FindToken(data, 0, length, "/FontMatrix");
            if (tokenPosition != -1)
            {
                double[] matrixValues = this.ReadNumberArray(data, tokenPosition + "/FontMatrix".Length, length, '[', ']');
                // A matrix with fewer than six numbers is ignored, and the default matrix stays.
                if (matrixValues.Length >= 6)
                {
                    this.fontMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }

            tokenPosition = this.FindToken(data, 0, length, "/FontBBox");
            if (tokenPosition != -1)
            {
                double[] boxValues = this.ReadNumberArray(data, tokenPosition + "/FontBBox".Length, length, '[', ']');
                if (boxValues.Length >= 4)
                {
                    // Stored in the inherited activeLine field, using the four numbers in the
                    // order the file lists them.
                    this.activeLine = new BoundingBox(boxValues[0], boxValues[1], boxValues[2], boxValues[3]);
                }
            }

            #region Encoding
            tokenPosition = this.FindToken(data, 0, length, "/Encoding");
            if (tokenPosition != -1)
            {
                position = this.ReadToken(data, tokenPosition + "/Encoding".Length, length, this.tokenBuffer, out tokenLength);
                int state = -1;
                int code = 0;
                // The first token after /Encoding decides the mode. StandardEncoding keeps both
                // default tables, a number starts a list of entries, and anything else leaves the
                // tables unchanged.
                this.isStandardEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, "StandardEncoding");
                if (!this.isStandardEncoding)
                {
                    string glyphName;
                    int entryCount = 0;
                    // The count is parsed only to check that the list is not empty; entries are
                    // read until readonly or the end of data, not counted against it. A failed
                    // parse leaves 0, and the list is skipped.
                    int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out entryCount);

                    if (entryCount > 0)
                    {
                        // A state machine over the tokens: dup sets state 1, a following integer
                        // code sets state 2, and the next token is taken as the glyph name, after
                        // which the state resets. Example: "dup 65 /A put" stores "A" at code 65
                        // in both tables. "put" is ignored because the state is -1 by then.
                        while (true)
                        {
                            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                            if (tokenLength == 0 || position >= length)
                            {
                                break;
                            }

                            if (this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out code))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                glyphName = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
                                // Codes outside 0 to 255 are read but not stored, and the leading
                                // slash is dropped from the name.
                                if (code >= 0 && code < this.builtInEncoding.Length && code < this.encodingGlyphNames.Length)
                                {
                                    // skip / char
                                    this.builtInEncoding[code] = glyphName.Substring(1);
                                    // skip / char
                                    this.encodingGlyphNames[code] = glyphName.Substring(1);
                                }
                                state = -1;
                            }
                            else if (this.TokenEquals(this.tokenBuffer, tokenLength, "readonly"))
                            {
                                // readonly is recognized only while no dup entry is pending, and
                                // it ends the list.
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Loads private table.
        /// </summary>
        /// <param name="data">Array that contains raw PFB bytes.</param>
        /// <param name="length">Length of raw PFB data.</param>
        private void LoadPrivateTable(byte[] data, int length)
        {
            // find /lenIV
            int position = this.FindToken(data, 0, length, "/lenIV");
            // Without /lenIV, the constructor default of 4 stays.
            if (position == -1)
            {
                return;
            }

            position += "/lenIV".Length;
            int tokenLength = 0;
            int nextPosition = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            if (tokenLength > 0)
            {
                // TryParse writes straight into lenIV, so a token that is not a number sets lenIV
                // to 0 and no leading bytes are dropped afterwards. A negative value makes Decrypt
                // copy entries without decrypting them.
                int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out this.lenIV);
            }
        }

        /// <summary>
        /// Loads subroutines.
        /// </summary>
        /// <param name="data">Array that contains raw PFB bytes.</param>
        /// <param name="length">Length of raw PFB data.</param>
        private void LoadSubroutines(byte[] data, int length)
        {
            // Searches the decrypted data from its start for the first /Subrs.
            int position = this.FindToken(data, 0, length, "/Subrs");
            if (position == -1)
            {
                return;
            }

            position += "/Subrs".Length;
            int subroutineCount = 0;

            // subroutine count
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out subroutineCount);
            int tokenLength = 0;
            bool dupFound = false;
            // Skips tokens such as array until the first dup. If no dup is found before the end of
            // data, no subroutines are read.
            do
            {
                // dup
                position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                if (tokenLength == 0 || position >= length)
                {
                    break;
                }

                dupFound = this.TokenEquals(this.tokenBuffer, tokenLength, "dup");
            }
            while (!dupFound);

            // ReadToken leaves the position just after dup. Stepping back three bytes puts it at
            // the start of dup, which ReadSubroutine expects to read first.
            if (dupFound)
            {
                // back to previous dup pos
                position -= 3;

                // Reads as many entries as the count given after /Subrs. An entry whose first
                // token is not dup consumes that token and stores nothing.
                for (int i = 0; i < subroutineCount; i++)
                {
                    this.ReadSubroutine(data, length, ref position);
                }
            }
        }

        // read next subroutine
        private void ReadSubroutine(byte[] data, int length, ref int position)
        {
            // Reads one entry of the form dup, index, size, a separator token, then size encrypted
            // bytes. It advances position past the entry and on to the end of its line.
            int tokenLength = 0;
            // dup
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            if (tokenLength == 0 || position >= length)
            {
                return;
            }

            if (!this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
            {
                return;
            }

            // get index
            int index = 0;
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out index);
            // A size of 0 or less stores nothing and leaves position just after the size token.
            if (index >= 0)
            {
                // get value size
                int valueSize = 0;
                position = this.ReadInteger(data, position, length, this.tokenBuffer, out valueSize);
                if (valueSize > 0)
                {
                    // get RD
                    position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    // skip the space after RD
                    position = position + 1;
                    // read value
                    byte[] subroutine = this.Decrypt(data, position, valueSize, 4330, this.lenIV);
                    // The text of the token after the size is not checked. Exactly one byte after
                    // it is skipped before the binary data. Each entry is decrypted with key 4330
                    // and has lenIV leading bytes removed, and a repeated index overwrites the
                    // earlier entry. The scan that follows stops on CR or LF without consuming it,
                    // and the next ReadToken skips it as whitespace.
                    this.subroutines[index] = subroutine;

                    // skip value
                    position = position + valueSize;
                    // read to end of line
                    while (position < length && data[position] != 10 && data[position] != 13)
                    {
                        position = position + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Loads charstrings.
        /// </summary>
        /// <param name="data">Array that contains raw PFB bytes.</param>
        /// <param name="length">Length of raw PFB data.</param>
        private void LoadCharStrings(byte[] data, int length)
        {
            int charStringCount = 0;
            // Searches the decrypted data from its start for the first /CharStrings.
            int position = this.FindToken(data, 0, length, "/CharStrings");
            if (position == -1)
            {
                return;
            }

            position += "/CharStrings".Length;
            charStringCount = 0;
            // charstring count
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out charStringCount);

            // Skips to the first '/' (47), passing the tokens between the count and the first
            // entry, so position rests on the first glyph name.
            for (; position < length && data[position] != 47; position++)
            {
            }

            // Runs as many times as the count declared after /CharStrings. Once ReadCharString
            // meets a byte other than '/', it returns without moving, so all remaining iterations
            // do nothing.
            for (int i = 0; i < charStringCount; i++)
            {
                this.ReadCharString(data, length, ref position);
            }
        }
        /// <summary>
        ///  Reads next charstring.
        /// </summary>
        private void ReadCharString(byte[] data, int length, ref int position)
        {
            // Requires position to rest on a '/'; otherwise nothing is read and position stays
            // where it is.
            if (position >= length || position >= data.Length || data[position] != 47)
            {
                return;
            }

            int tokenLength = 0;
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            // The glyph name, with its leading '/' removed below, becomes the charStrings key. A
            // repeated name overwrites the earlier charstring.
            string glyphName = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

            // skip / char
            glyphName = glyphName.Substring(1);
            int valueSize = 0;
            // Each entry is laid out as /name, size, a separator token, one byte, size encrypted
            // bytes, then one ending token. Example: "/A 20 RD " followed by 20 bytes stores those
            // bytes, decrypted, under "A".
            position = this.ReadInteger(data, position, length, this.tokenBuffer, out valueSize);
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            // skip the space after RD
            position = position + 1;
            // read value
            byte[] charString = this.Decrypt(data, position, valueSize, 4330, this.lenIV);
            // Decrypted with key 4330, with lenIV leading bytes removed.
            this.charStrings[glyphName] = charString;
            // skip value
            position = position + valueSize;
            // Consumes the ending token and the whitespace after it, which leaves position on the
            // next '/' when more entries follow.
            position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            // skip white spaces and new lines
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position = position + 1;
            }
        }
        #endregion
    }
}
