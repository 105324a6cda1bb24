/*
 * Loads a font program from a seekable stream and turns it into lookup tables for glyph outlines.
 * AttachActivator drives the work: it copies a clear-text head, reads the remaining bytes,
 * decrypts them with a running-key cipher, then parses the head for the font matrix, bounding box
 * and encoding overrides, and the decrypted text for lenIV, numbered subroutines and named char
 * strings, each of which is decrypted again. The results live in private dictionaries and two
 * 256-entry name tables, which ChangePath, BuildToolbar and SplitDisk read back by code or number.
 * All token readers share one scratch buffer and one skip table, so concurrent parses on a single
 * instance would overwrite each other's work.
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

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Font reader built on ReferenceHelper; it fills the inherited fields from a parsed font
    /// stream and serves decrypted char strings and subroutines by code, name or number.
    /// </summary>
    class ClientTree : ReferenceHelper
    {
        /// <summary>
        /// Set by ParseClearText when the token after /Encoding equals "/Nonenc"; exposed through
        /// SearchAddin.
        /// </summary>
        private bool encodingNone;
        /// <summary>
        /// Starts as a default matrix and is replaced only when /FontMatrix yields at least six
        /// numbers; its M11 sets urlInstance in AttachActivator.
        /// </summary>
        private Graphics.PdfMatrix fontMatrix;

        /// <summary>
        /// Shared scratch buffer for every token reader; tokens longer than 1024 bytes are cut to
        /// their first 1024 bytes while the read offset still moves past the whole token.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// Code-to-name table used by BuildToolbar; it starts identical to encodingNames, and
        /// /Differences entries overwrite both at the same code.
        /// </summary>
        private string[] glyphNames;
        private string[] encodingNames;

        /// <summary>
        /// Count of leading decrypted bytes that Decrypt drops from each subroutine and char
        /// string; 4 unless ReadLenIV reads another value.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Bad-character table for FindString, indexed by byte value and rebuilt on every call.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by their number; a repeated number replaces the earlier
        /// entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted char strings keyed by glyph name without its leading slash; a repeated name
        /// replaces the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;

        /// <summary>
        /// Filled with one record by AttachActivator; null until then, so LoadConnection returns
        /// null before a font is loaded.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        /// <summary>
        /// Allocates the buffers and dictionaries and builds both 256-entry name tables, so the
        /// lookups work (returning null) even before AttachActivator runs.
        /// </summary>
        internal ClientTree() : base()
        {
            this.fontMatrix = new Graphics.PdfMatrix();
            this.tokenBuffer = new byte[1024];

            this.skipTable = new int[256];
            // Default skip count, kept unless ReadLenIV finds a token to parse.
            this.lenIV = 4;
            this.subroutines = new Dictionary<int, byte[]>();
            this.charStrings = new Dictionary<string, byte[]>();

            this.activeVariable = SolutionConverter.categoryHeader;

            InitEncodingNames();
            InitGlyphNames();
        }

        /// <summary>
        /// True when the parsed /Encoding token was "/Nonenc"; false before parsing or otherwise.
        /// </summary>
        internal bool SearchAddin
        {
            get
            {
                return this.encodingNone;
            }
        }

        /// <summary>
        /// Returns the encodingNames array itself, not a copy, so later /Differences changes show
        /// up for callers holding it.
        /// </summary>
        internal override string[] JoinStore
        {
            get
            {
                return this.encodingNames;
            }
        }

        /// <summary>
        /// The single-record table built by AttachActivator, or null before it has run.
        /// </summary>
        internal override OtfEncodingRecordTable[] LoadConnection
        {
            get
            {
                return this.encodingRecords;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes from the stream's current position and reports whether, decoded as
        /// UTF-8, they contain either of two marker strings. The stream is left advanced, so a
        /// caller that goes on parsing must rewind it.
        /// </summary>
        internal static bool ClonePath(Stream stream)
        {
            byte[] buffer = new byte[24];
            // A short read leaves the rest of the buffer as zero bytes, which decode to NUL
            // characters and cannot form a match.
            stream.Read(buffer, 0, buffer.Length);
            string chunk = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            if (chunk.IndexOf("Adobe Illustrator") == -1)
            {
                return chunk.IndexOf("Adobe ImageReady") != -1;
            }
            else
            {
                return true;
            }
        }

        #region Init-functions
        /// <summary>
        /// Builds the default code-to-name table: every code starts as ".notdef" and then printable
        /// ASCII 32–126 plus a set of codes from 161 upward get names. Codes 0–31, 127–160 and gaps
        /// such as 176, 181 and 190 stay ".notdef".
        /// </summary>
        private void InitEncodingNames()
        {
            this.encodingNames = new string[256];
            for (int i = 0; i < this.encodingNames.Length; i++)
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
            this.encodingNames[39] = "quotesingle";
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
            this.encodingNames[96] = "grave";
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
            this.encodingNames[164] = "currency";
            this.encodingNames[165] = "yen";
            this.encodingNames[166] = "brokenbar";
            this.encodingNames[167] = "section";
            this.encodingNames[168] = "dieresis";
            this.encodingNames[169] = "copyright";
            this.encodingNames[170] = "ordfeminine";
            this.encodingNames[171] = "guillemotleft";
            this.encodingNames[172] = "logicalnot";
            this.encodingNames[173] = "hyphen";
            this.encodingNames[174] = "registered";
            this.encodingNames[175] = "macron";
            this.encodingNames[177] = "plusminus";
            this.encodingNames[178] = "twosuperior";
            this.encodingNames[179] = "threesuperior";
            this.encodingNames[180] = "acute";
            this.encodingNames[182] = "paragraph";
            this.encodingNames[183] = "periodcentered";
            this.encodingNames[184] = "cedilla";
            this.encodingNames[185] = "onesuperior";
            this.encodingNames[186] = "ordmasculine";
            this.encodingNames[187] = "guillemotright";
            this.encodingNames[188] = "onequarter";
            this.encodingNames[189] = "onehalf";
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
        /// Fills glyphNames with exactly the same defaults as InitEncodingNames, so the two tables
        /// stay equal until /Differences entries change both together.
        /// </summary>
        private void InitGlyphNames()
        {
            this.glyphNames = new string[256];
            for (int i = 0; i < this.glyphNames.Length; i++)
            {
                this.glyphNames[i] = ".notdef";
            }

            this.glyphNames[32] = "space";
            this.glyphNames[33] = "exclam";
            this.glyphNames[34] = "quotedbl";
            this.glyphNames[35] = "numbersign";
            this.glyphNames[36] = "dollar";
            this.glyphNames[37] = "percent";
            this.glyphNames[38] = "ampersand";
            this.glyphNames[39] = "quotesingle";
            this.glyphNames[40] = "parenleft";
            this.glyphNames[41] = "parenright";
            this.glyphNames[42] = "asterisk";
            this.glyphNames[43] = "plus";
            this.glyphNames[44] = "comma";
            this.glyphNames[45] = "hyphen";
            this.glyphNames[46] = "period";
            this.glyphNames[47] = "slash";
            this.glyphNames[48] = "zero";
            this.glyphNames[49] = "one";
            this.glyphNames[50] = "two";
            this.glyphNames[51] = "three";
            this.glyphNames[52] = "four";
            this.glyphNames[53] = "five";
            this.glyphNames[54] = "six";
            this.glyphNames[55] = "seven";
            this.glyphNames[56] = "eight";
            this.glyphNames[57] = "nine";
            this.glyphNames[58] = "colon";
            this.glyphNames[59] = "semicolon";
            this.glyphNames[60] = "less";
            this.glyphNames[61] = "equal";
            this.glyphNames[62] = "greater";
            this.glyphNames[63] = "question";
            this.glyphNames[64] = "at";
            this.glyphNames[65] = "A";
            this.glyphNames[66] = "B";
            this.glyphNames[67] = "C";
            this.glyphNames[68] = "D";
            this.glyphNames[69] = "E";
            this.glyphNames[70] = "F";
            this.glyphNames[71] = "G";
            this.glyphNames[72] = "H";
            this.glyphNames[73] = "I";
            this.glyphNames[74] = "J";
            this.glyphNames[75] = "K";
            this.glyphNames[76] = "L";
            this.glyphNames[77] = "M";
            this.glyphNames[78] = "N";
            this.glyphNames[79] = "O";
            this.glyphNames[80] = "P";
            this.glyphNames[81] = "Q";
            this.glyphNames[82] = "R";
            this.glyphNames[83] = "S";
            this.glyphNames[84] = "T";
            this.glyphNames[85] = "U";
            this.glyphNames[86] = "V";
            this.glyphNames[87] = "W";
            this.glyphNames[88] = "X";
            this.glyphNames[89] = "Y";
            this.glyphNames[90] = "Z";
            this.glyphNames[91] = "bracketleft";
            this.glyphNames[92] = "backslash";
            this.glyphNames[93] = "bracketright";
            this.glyphNames[94] = "asciicircum";
            this.glyphNames[95] = "underscore";
            this.glyphNames[96] = "grave";
            this.glyphNames[97] = "a";
            this.glyphNames[98] = "b";
            this.glyphNames[99] = "c";
            this.glyphNames[100] = "d";
            this.glyphNames[101] = "e";
            this.glyphNames[102] = "f";
            this.glyphNames[103] = "g";
            this.glyphNames[104] = "h";
            this.glyphNames[105] = "i";
            this.glyphNames[106] = "j";
            this.glyphNames[107] = "k";
            this.glyphNames[108] = "l";
            this.glyphNames[109] = "m";
            this.glyphNames[110] = "n";
            this.glyphNames[111] = "o";
            this.glyphNames[112] = "p";
            this.glyphNames[113] = "q";
            this.glyphNames[114] = "r";
            this.glyphNames[115] = "s";
            this.glyphNames[116] = "t";
            this.glyphNames[117] = "u";
            this.glyphNames[118] = "v";
            this.glyphNames[119] = "w";
            this.glyphNames[120] = "x";
            this.glyphNames[121] = "y";
            this.glyphNames[122] = "z";
            this.glyphNames[123] = "braceleft";
            this.glyphNames[124] = "bar";
            this.glyphNames[125] = "braceright";
            this.glyphNames[126] = "asciitilde";
            this.glyphNames[161] = "exclamdown";
            this.glyphNames[162] = "cent";
            this.glyphNames[163] = "sterling";
            this.glyphNames[164] = "currency";
            this.glyphNames[165] = "yen";
            this.glyphNames[166] = "brokenbar";
            this.glyphNames[167] = "section";
            this.glyphNames[168] = "dieresis";
            this.glyphNames[169] = "copyright";
            this.glyphNames[170] = "ordfeminine";
            this.glyphNames[171] = "guillemotleft";
            this.glyphNames[172] = "logicalnot";
            this.glyphNames[173] = "hyphen";
            this.glyphNames[174] = "registered";
            this.glyphNames[175] = "macron";
            this.glyphNames[177] = "plusminus";
            this.glyphNames[178] = "twosuperior";
            this.glyphNames[179] = "threesuperior";
            this.glyphNames[180] = "acute";
            this.glyphNames[182] = "paragraph";
            this.glyphNames[183] = "periodcentered";
            this.glyphNames[184] = "cedilla";
            this.glyphNames[185] = "onesuperior";
            this.glyphNames[186] = "ordmasculine";
            this.glyphNames[187] = "guillemotright";
            this.glyphNames[188] = "onequarter";
            this.glyphNames[189] = "onehalf";
            this.glyphNames[191] = "questiondown";
            this.glyphNames[193] = "grave";
            this.glyphNames[194] = "acute";
            this.glyphNames[195] = "circumflex";
            this.glyphNames[196] = "tilde";
            this.glyphNames[197] = "macron";
            this.glyphNames[198] = "breve";
            this.glyphNames[199] = "dotaccent";
            this.glyphNames[200] = "dieresis";
            this.glyphNames[202] = "ring";
            this.glyphNames[203] = "cedilla";
            this.glyphNames[205] = "hungarumlaut";
            this.glyphNames[206] = "ogonek";
            this.glyphNames[207] = "caron";
            this.glyphNames[208] = "emdash";
            this.glyphNames[225] = "AE";
            this.glyphNames[227] = "ordfeminine";
            this.glyphNames[232] = "Lslash";
            this.glyphNames[233] = "Oslash";
            this.glyphNames[234] = "OE";
            this.glyphNames[235] = "ordmasculine";
            this.glyphNames[241] = "ae";
            this.glyphNames[245] = "dotlessi";
            this.glyphNames[248] = "lslash";
            this.glyphNames[249] = "oslash";
            this.glyphNames[250] = "oe";
            this.glyphNames[251] = "germandbls";
        }
        #endregion init-functions

        /// <summary>
        /// Identity mapping: the glyph number passed in is returned unchanged.
        /// </summary>
        internal override int CloseDomain(int num_glyph)
        {
            return num_glyph;
        }

        /// <summary>
        /// Builds a CommandEventArgs around this reader and returns whatever its ProcessTemplate
        /// produces for the code and path; the font size argument is not passed on.
        /// </summary>
        protected override GlyphDefinition EditAspect(int ch, double _fontSize, ExtensibleGraphicPath _gfxPath)
        {
            CommandEventArgs cArgs = new CommandEventArgs(this);
            return cArgs.ProcessTemplate(ch, _gfxPath);
        }

        // Will return index of array position of ch 
        // if it matches any of these character names:
        internal override int HidePage(string ch)
        {
            // Returns 0 when no entry matches, the same result as a match at position 0, so
            // callers cannot tell the two apart; the first matching position wins.
            int index = 0;
            for (int i = 0; i < this.userDataMap.Length; i++)
            {
                if (this.userDataMap[i] == ch)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Looks up the name stored at index in userDataMap and returns its decrypted char string,
        /// or null when index is 256 or more, the name is null, or no char string has that name. A
        /// negative index throws from the array access.
        /// </summary>
        internal byte[] ChangePath(int index)
        {
            byte[] strm = null;
            if (index < 256)
            {
                string nam = this.userDataMap[index];
                if (nam != null)
                {
                    this.charStrings.TryGetValue(nam, out strm);
                }
            }
            return strm;
        }

        /// <summary>
        /// Same lookup as ChangePath but through glyphNames, whose entries are never null, so the
        /// result is null only for index 256 or more or an unknown name.
        /// </summary>
        internal byte[] BuildToolbar(int index)
        {
            byte[] strm = null;
            if (index < 256)
            {
                string nam = this.glyphNames[index];
                if (nam != null)
                {
                    this.charStrings.TryGetValue(nam, out strm);
                }
            }
            return strm;
        }

        /// <summary>
        /// Returns the decrypted subroutine with this number, or null when ReadSubroutines stored
        /// none under it.
        /// </summary>
        internal byte[] SplitDisk(int glyph)
        {
            byte[] data;
            bool ret = this.subroutines.TryGetValue(glyph, out data);
            return data;
        }

        /// <summary>
        /// Loads a font from the stream in a fixed order: read the clear head, read and decrypt the
        /// rest, parse the head, then parse lenIV before subroutines and char strings because both
        /// of those decrypt using lenIV. The stream must support Position and Length.
        /// </summary>
        internal void AttachActivator(Stream stream)
        {
            byte[] firstLine = new byte[16384];
            // Up to 16384 bytes are copied here; endOfFirstLine is how many of them ParseClearText
            // may search.
            int endOfFirstLine = ReadClearText(stream, firstLine);

            byte[] rest = new byte[256000];
            // Holds at most 256000 bytes; anything beyond that in the stream is not read.
            int lenRest = ReadEncryptedPart(stream, rest);

            int secLine = 0;

            // When the data begins with byte 128 followed by 1 or 2, the first six bytes are kept
            // out of decryption as a header.
            if (rest[0] == 128)
            {
                if (rest[1] == 1 || rest[1] == 2)
                {
                    secLine = 6;
                }
            }

            // Decrypts from secLine onward and drops the first four plain bytes; for example 1000
            // bytes read with no header give a 996-byte result. The search markers used below are
            // matched in this plain text.
            rest = Decrypt(rest, secLine, lenRest, 0xD971, 4);
            lenRest = rest.Length;

            // Runs after decryption but only reads firstLine, so its order relative to the
            // decrypted parse does not matter; it may rewrite both name tables through
            // /Differences.
            ParseClearText(firstLine, endOfFirstLine);
            // Must come before ReadSubroutines and ReadCharStrings, since they drop lenIV bytes
            // from each decrypted block.
            ReadLenIV(rest, lenRest);
            ReadSubroutines(rest, lenRest);
            ReadCharStrings(rest, lenRest);
            // Records how many char strings were stored, counting each distinct name once.
            CleanEmulator = this.charStrings.Count;

            if (this.fontMatrix == null)
            {
                this.urlInstance = 1000;
            }
            else
            {
                // Takes the reciprocal of M11 and rounds it to the nearest whole number: with M11
                // = 0.001 the result is 1000.5 truncated to 1000.
                this.urlInstance = (ushort)((1.0 / this.fontMatrix.M11) + 0.5);
            }

            // Builds one record that uses PdfDocEncoding and stores it both as the only entry
            // returned by LoadConnection and in timerAvailable.
            this.encodingRecords = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable cmap = new OtfEncodingRecordTable();
            cmap.PlatformID = 3;
            cmap.EncodingID = 1;
            cmap.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.PdfDocEncoding;
            this.encodingRecords[0] = cmap;
            this.timerAvailable = cmap;
        }

        /// <summary>
        /// Copies the stream into dataArray one byte at a time and returns how many bytes were
        /// counted. The loop ends at end of stream, when the buffer is full, or when the backward
        /// comparison started at a 0x63 byte succeeds; in that last case the 0x63 byte is stored
        /// but not counted.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] dataArray)
        {
            int redirectSet = 0;
            while (redirectSet < dataArray.Length)
            {
                int next = stream.ReadByte();
                if (next == -1)
                {
                    break;
                }
                dataArray[redirectSet] = (byte)next;

                // Compares the bytes ending here, backward, against characters of "stream"
                // starting at index 4; p > 0 after the loop means it ran out of buffer before
                // comparing enough characters.
                if (dataArray[redirectSet] == 0x63) // c
                {
                    string endEndStream = "stream";
                    int p = 4;
                    int x = redirectSet;
                    bool found = true;

                    for (; x >= 0 && p >= 0; x--, p--)
                    {
                        if (dataArray[x] != endEndStream[p])
                        {
                            found = false;
                            break;
                        }
                    }

                    if (p > 0)
                    {
                        found = false;
                    }

                    if (found)
                    {
                        break;
                    }
                }

                redirectSet++;
            }
            // The returned count bounds every search ParseClearText makes in this buffer.
            return redirectSet;
        }

        // Read in the rest 
        private int ReadEncryptedPart(Stream _p_stream, byte[] _p_rest)
        {
            // Skips spaces, LFs and CRs so the copy starts at the first byte that is not one of
            // these.
            int t3 = _p_stream.ReadByte();
            while (t3 == 0x20 || t3 == 0x0A || t3 == 0x0D)
            {
                t3 = _p_stream.ReadByte();
            }

            // back one step
            _p_stream.Position -= 1;

            // Position has just been stepped back one byte so the first non-whitespace byte, which
            // ReadByte already consumed, is included in the copy.
            int remainder = (int)(_p_stream.Length - _p_stream.Position);

            return _p_stream.Read(_p_rest, 0, Math.Min(remainder, _p_rest.Length));
        }

        /// <summary>
        /// Running-key decryption: each output byte is the input byte XORed with bits 8–15 of rr,
        /// and rr then advances from the input (cipher) byte, so decrypting must walk every byte in
        /// order. _p_cs1 seeds rr, and the first _p_cs2 plain bytes are computed only to advance
        /// the key and are not returned; a negative _p_cs2 copies the bytes unchanged instead.
        /// </summary>
        private byte[] Decrypt(byte[] _p_all, int _p_from, int _p_to, int _p_cs1, int _p_cs2)
        {
            byte[] ret = null;

            // Clamps the requested length to the bytes actually present after _p_from, so a length
            // running past the array end is shortened instead of overrunning it.
            int available = Math.Max(0, _p_all.Length - _p_from);
            _p_to = Math.Max(0, Math.Min(_p_to, available));

            if (_p_cs2 >= 0)
            {
                // decryption
                ret = new byte[Math.Max(0, _p_to - _p_cs2)];

                // Multiplier and increment of the key update.
                int c1 = 52845;
                int c2 = 22719;
                long rr = _p_cs1;

                for (int i = _p_from; i < _p_from + _p_to; i++)
                {
                    // Example: with _p_cs2 = 4 and _p_to = 10, positions 0–3 only advance the key
                    // and positions 4–9 fill ret[0]–ret[5].
                    if ((i - _p_from) >= _p_cs2)
                    {
                        ret[i - _p_from - _p_cs2] = (byte)(_p_all[i] ^ (long)(rr >> 8));
                    }
                    // rr is never reduced to 16 bits; the byte cast above uses only bits 8–15, and
                    // those depend only on the low 16 bits, which addition and multiplication keep
                    // correct even as rr grows or wraps.
                    rr = ((_p_all[i] + rr) * c1) + c2;
                }
            }
            else
            {
                // no decryption
                ret = new byte[_p_to];
                Buffer.BlockCopy(_p_all, _p_from, ret, 0, _p_to);
            }
            return ret;
        }

        /// <summary>
        /// Boyer–Moore style search for target in y using a bad-character skip table; returns the
        /// 0-based index of the first matched byte or -1. Callers add the target's length to land
        /// just past it. Target characters must be below 256 because they index skipTable.
        /// </summary>
        private int FindString(byte[] y, int start, int end, string target)
        {
            int i;

            // Any byte not in target allows a skip of the whole target length.
            for (i = 0; i < 256; i++)
            {
                this.skipTable[i] = target.Length;
            }

            // Later occurrences overwrite earlier ones, so each byte maps to its distance from the
            // target's last character; the last character gets 0.
            for (i = 1; i <= target.Length; i++)
            {
                this.skipTable[target[i - 1]] = target.Length - i;
            }

            int m = target.Length;
            int n = y.Length;

            if (n < m)
            {
                return -1;
            }

            // i is a 1-based position in y and j in target; matching bytes move both left until j
            // reaches 0. Example: "ab" in "xab" mismatches at y[1], shifts i from 2 to 3, then
            // matches back to i = 1, the index of 'a'.
            i = m;
            int j = i;
            do
            {
                if (y[i - 1] == target[j - 1])
                {
                    i--;
                    j--;
                }
                else
                {
                    // Takes the larger of the bad-character shift and the distance already matched
                    // plus one, so the window always moves right by at least one.
                    if (m - j + 1 > this.skipTable[y[i - 1]])
                    {
                        i = (i + (m - j + 1));
                    }
                    else
                    {
                        i = (i + this.skipTable[y[i - 1]]);
                    }

                    j = m;
                }
            } while (j >= 1 && i <= n);

            // A match that leaves i at n is also reported as -1.
            if (i >= n)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Skips leading spaces, CRs and LFs, then copies bytes up to the next such byte or _p_pfro
        /// into _p_result; tabs count as token bytes. Returns the offset of the delimiter after the
        /// token, and _p_reslen is 0 when only whitespace remained.
        /// </summary>
        private int ReadToken(byte[] _p_all, int _p_ofs, int _p_pfro, byte[] _p_result, out int _p_reslen)
        {
            int len = 0;

            // skip
            while (_p_ofs < _p_pfro && (_p_all[_p_ofs] == 0x20 || _p_all[_p_ofs] == 0x0D || _p_all[_p_ofs] == 0x0A))
            {
                _p_ofs++;
            }

            // Bytes beyond the buffer's capacity are dropped, but the offset still moves past
            // them.
            while (_p_ofs < _p_pfro && !(_p_all[_p_ofs] == 0x20 || _p_all[_p_ofs] == 0x0D || _p_all[_p_ofs] == 0x0A))
            {
                if (len < _p_result.Length)
                {
                    _p_result[len] = _p_all[_p_ofs];
                    len++;
                }
                _p_ofs++;
            }

            _p_reslen = len;
            return _p_ofs;
        }

        /// <summary>
        /// Reads one whitespace-delimited token like ReadToken, also stopping at the array end, and
        /// returns its decimal value in _p_reslen. It expects digits only; an empty token yields 0.
        /// </summary>
        private int ReadInteger(byte[] _p_all, int _p_ofs, int _p_pfro, byte[] _p_result, out int _p_reslen)
        {
            int len = 0;

            // skip
            while (_p_ofs < _p_pfro && _p_ofs < _p_all.Length && (_p_all[_p_ofs] == 0x20 || _p_all[_p_ofs] == 0x0D || _p_all[_p_ofs] == 0x0A))
            {
                _p_ofs++;
            }

            while (_p_ofs < _p_pfro && _p_ofs < _p_all.Length && !(_p_all[_p_ofs] == 0x20 || _p_all[_p_ofs] == 0x0D || _p_all[_p_ofs] == 0x0A))
            {
                if (len < _p_result.Length)
                {
                    _p_result[len] = _p_all[_p_ofs];
                    len++;
                }
                _p_ofs++;
            }

            // Builds the value from the last digit backward with a rising power of ten: "123"
            // gives 3×1 + 2×10 + 1×100 = 123.
            _p_reslen = 0;
            len--;
            int mul = 1;
            for (; len >= 0; len--)
            {
                _p_reslen += (_p_result[len] - 0x30) * mul;
                mul *= 10;
            }
            return _p_ofs;
        }

        /// <summary>
        /// Reads numbers between _cStart and _cEnd, for example "[0.001 0 0 0.001 0 0]" gives six
        /// doubles. The opening character is optional; the loop stops on an empty token, a token
        /// reaching _p_pfro, or a token ending in _cEnd.
        /// </summary>
        private double[] ReadNumberArray(byte[] _p_all, int _p_ofs, int _p_pfro, char _cStart, char _cEnd)
        {
            List<double> lDouble = new List<double>();
            int reslen = 0;
            double retValue = 0;

            bool removeEndChar = false;

            // skip
            while ((_p_ofs < _p_pfro) && (_p_all[_p_ofs] == 0x20 || _p_all[_p_ofs] == 0x0D || _p_all[_p_ofs] == 0x0A))
            {
                _p_ofs++;
            }

            if (_p_ofs < _p_pfro)
            {
                if (_p_all[_p_ofs] == _cStart)
                {
                    _p_ofs++;
                }

                do
                {
                    _p_ofs = ReadToken(_p_all, _p_ofs, _p_pfro, this.tokenBuffer, out reslen);

                    // A token that runs up to _p_pfro is dropped without being parsed.
                    if (reslen == 0 || _p_ofs >= _p_pfro)
                    {
                        break;
                    }

                    // check last character
                    if (this.tokenBuffer[reslen - 1] == _cEnd)
                    {
                        // Strips the closing character; a token that is just "]" ends the array
                        // without adding a value, and "0]" adds 0 and then stops.
                        reslen--;
                        if (reslen == 0)
                        {
                            break;
                        }
                        removeEndChar = true;
                    }

                    // Parsed with the invariant culture so a decimal point is always '.'; a token
                    // that does not parse is still added as 0.
                    double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen), NumberStyles.Float, CultureInfo.InvariantCulture, out retValue);
                    lDouble.Add(retValue);
                } while (!removeEndChar);
            }

            return lDouble.ToArray();
        }

        /// <summary>
        /// Compares a token's bytes with a string character by character; the lengths must match
        /// exactly, so a prefix never counts as equal.
        /// </summary>
        private bool TokenEquals(byte[] _p_xS, int _p_iS, string _p_xF)
        {
            if (_p_iS != _p_xF.Length)
            {
                return false;
            }

            for (int si = 0; si < _p_iS; si++)
            {
                if (_p_xS[si] != _p_xF[si])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Searches the clear head for /FontMatrix, /FontBBox and /Encoding and applies whatever
        /// each one yields; a key that is missing or has too few numbers leaves the earlier value
        /// in place.
        /// </summary>
        private void ParseClearText(byte[] _p_pfile, int _p_lenres)
        {
            int reslen = 0;
            int ofs = 0;
            // Each search starts fresh, so the three keys may appear in any order.
            int i = FindString(_p_pfile, 0, _p_lenres, "/FontMatrix");

            if (i != -1)
            {
                double[] ret = ReadNumberArray(_p_pfile, i + "/FontMatrix".Length, _p_lenres, '[', ']');

                if (ret.Length >= 6)
                {
                    this.fontMatrix = new Graphics.PdfMatrix(ret[0], ret[1], ret[2], ret[3], ret[4], ret[5]);
                }
            }

            i = FindString(_p_pfile, 0, _p_lenres, "/FontBBox");

            if (i != -1)
            {
                double[] ret = ReadNumberArray(_p_pfile, i + "/FontBBox".Length, _p_lenres, '[', ']');

                if (ret.Length >= 4)
                {
                    // Needs at least four numbers; the first four become the inherited bounding
                    // box.
                    this.managerInstance = new BoundingBox(ret[0], ret[1], ret[2], ret[3]);
                }
            }

            i = FindString(_p_pfile, 0, _p_lenres, "/Encoding");

            if (i != -1)
            {
                // The token right after /Encoding decides the mode: "/Nonenc", a positive integer,
                // or anything else.
                ofs = ReadToken(_p_pfile, i + "/Encoding".Length, _p_lenres, this.tokenBuffer, out reslen);

                int hasEncoding = -1;
                int cs1 = 0;

                // check for encoding none
                this.encodingNone = TokenEquals(this.tokenBuffer, reslen, "/Nonenc");

                // A non-numeric token makes TryParse leave arrayStart at 0, so the built-in name
                // tables are kept unchanged.
                if (!this.encodingNone)
                {
                    // Standard encoding?
                    int arrayStart = 0;
                    bool ret = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen), NumberStyles.Float, CultureInfo.InvariantCulture, out arrayStart);

                    // Walks tokens as a small state machine: -1 waits for /Differences, 1 expects
                    // a code, 2 expects a name. After one name is stored the state returns to -1,
                    // so each code/name pair needs its own /Differences token before it.
                    if (arrayStart > 0)
                    {
                        // Custom
                        while (true)
                        {
                            ofs = ReadToken(_p_pfile, ofs, _p_lenres, this.tokenBuffer, out reslen);
                            if (reslen == 0 || ofs >= _p_lenres)
                            {
                                break;
                            }

                            // Entering state 1; the code token is read on the next pass.
                            if (TokenEquals(this.tokenBuffer, reslen, "/Differences"))
                            {
                                hasEncoding = 1;
                                continue;
                            }

                            // A token that is not an integer keeps the state at 1, so the search
                            // for a code continues with the next token.
                            if (hasEncoding == 1)
                            {
                                if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen), NumberStyles.Float, CultureInfo.InvariantCulture, out cs1))
                                {
                                    hasEncoding = 2;
                                }
                                continue;
                            }

                            if (hasEncoding == 2)
                            {
                                string name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen);

                                // remove "/"
                                if (cs1 >= 0 && cs1 < this.encodingNames.Length && cs1 < this.glyphNames.Length)
                                {
                                    // Strips the leading character and writes the same name into
                                    // both tables: "/Differences 65 /Alpha" sets entry 65 of each
                                    // to "Alpha". Codes outside 0–255 are ignored, and a one-byte
                                    // token stores an empty name.
                                    this.encodingNames[cs1] = name.Substring(1);
                                    this.glyphNames[cs1] = name.Substring(1);
                                }
                                hasEncoding = -1;
                                continue;
                            }

                            // A lone "]" ends the walk; it is only checked while waiting for
                            // /Differences.
                            if (TokenEquals(this.tokenBuffer, reslen, "]"))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds its marker and parses the token that follows as the new lenIV; nothing changes
        /// when the marker is absent or no token follows.
        /// </summary>
        private void ReadLenIV(byte[] _p_pfile, int _p_lenres)
        {
            int i = FindString(_p_pfile, 0, _p_lenres, "/FontFile /ASCIIHexDecode");
            if (i == -1)
            {
                return;
            }

            i += 6; // (6 = length of the search word)
            int reslen = 0;
            int ofs = ReadToken(_p_pfile, i, _p_lenres, this.tokenBuffer, out reslen);

            if (reslen > 0)
            {
                // TryParse writes its out argument even on failure, so a non-numeric token sets
                // lenIV to 0 rather than keeping 4.
                int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen), NumberStyles.Float, CultureInfo.InvariantCulture, out this.lenIV);
            }
        }

        /// <summary>
        /// Reads a subroutine count after its marker, moves to the first "stream" token, then calls
        /// ReadSubroutine up to that many times, each call advancing the shared offset i.
        /// </summary>
        private void ReadSubroutines(byte[] _p_pfile, int _p_lenres)
        {
            int i = FindString(_p_pfile, 0, _p_lenres, "/FontFile /FlateDecode");
            if (i == -1)
            {
                return;
            }

            i += 6; // (6 = length of the search word)

            int buildfeature = 0;
            // buildfeature is the number of subroutines to read; 0 skips the loop.
            i = ReadInteger(_p_pfile, i, _p_lenres, this.tokenBuffer, out buildfeature);

            int reslen = 0;
            bool ret = false;
            // Reads tokens until one equals "stream"; reaching the end or an empty token leaves
            // ret false and nothing is read.
            do
            {
                i = ReadToken(_p_pfile, i, _p_lenres, this.tokenBuffer, out reslen);

                if (reslen == 0 || i >= _p_lenres)
                {
                    break;
                }
                ret = TokenEquals(this.tokenBuffer, reslen, "stream");
            } while (!ret);
            if (ret)
            {
                i -= 3;
                // Each call moves i forward past one entry; the loop also stops once i reaches
                // _p_lenres.
                for (int j = 0; j < buildfeature; j++)
                {
                    if (i >= _p_lenres)
                    {
                        break;
                    }
                    ReadSubroutine(_p_pfile, _p_lenres, ref i);
                }
            }
        }

        /// <summary>
        /// Reads one entry laid out as a "stream" token, the subroutine number, the byte count, one
        /// more token, one separator byte and then the encrypted bytes. Any check that fails
        /// returns early with _p_ofs wherever it had reached.
        /// </summary>
        private void ReadSubroutine(byte[] _p_pfile, int _p_lenres, ref int _p_ofs)
        {
            int reslen = 0;
            _p_ofs = ReadToken(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out reslen);

            if (reslen == 0 || _p_ofs >= _p_lenres)
            {
                return;
            }

            // Check for string "stream"
            if (!TokenEquals(this.tokenBuffer, reslen, "stream"))
            {
                return;
            }

            int cs1 = 0;
            // Negative numbers are rejected, but ReadInteger never produces a negative value from
            // digit tokens.
            _p_ofs = ReadInteger(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out cs1);

            if (cs1 < 0)
            {
                return;
            }

            int cs2 = 0;
            // A length of 0 stops here, so an empty subroutine is never stored.
            _p_ofs = ReadInteger(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out cs2);

            if (cs2 <= 0)
            {
                return;
            }

            // The token after the length is skipped; its content is not checked.
            _p_ofs = ReadToken(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out reslen);

            // CRLF is 2 bytes -> + 1
            _p_ofs += 1;

            // Written as a subtraction so that _p_ofs + cs2 cannot overflow; it guarantees Decrypt
            // reads only bytes inside _p_lenres.
            if (_p_ofs > _p_lenres || cs2 > _p_lenres - _p_ofs)
            {
                return;
            }

            // Decrypts exactly cs2 bytes with the second key seed and drops the first lenIV plain
            // bytes, so the stored array is cs2 − lenIV bytes long.
            byte[] cs = Decrypt(_p_pfile, _p_ofs, cs2, 0x10E2, this.lenIV);

            this.subroutines[cs1] = cs;
            _p_ofs += cs2;

            // Moves to the next CR or LF so the following entry's tokens start on a fresh line.
            while (_p_ofs < _p_lenres && !(_p_pfile[_p_ofs] == 0x0A || _p_pfile[_p_ofs] == 0x0D))
            {
                _p_ofs++;
            }
        }

        /// <summary>
        /// Reads the char string count after /CharStrings, moves to the first '/', then reads up to
        /// that many entries while each one starts with '/'.
        /// </summary>
        private void ReadCharStrings(byte[] _p_pfile, int _p_lenres)
        {
            int i = FindString(_p_pfile, 0, _p_lenres, "/CharStrings");
            if (i == -1)
            {
                return;
            }

            i += 12; // (12 = length of the search word)
            int reslen = 0;
            // reslen here is the entry count, not a token length.
            i = ReadInteger(_p_pfile, i, _p_lenres, this.tokenBuffer, out reslen);

            // Skips everything up to the first '/', the start of the first glyph name.
            while (i < _p_lenres && _p_pfile[i] != 0x2F)
            {
                i++;
            }

            // A byte other than '/' where an entry should start ends the loop early, so a short
            // list leaves fewer entries than the count.
            for (int j = 0; j < reslen; j++)
            {
                if (i >= _p_lenres || _p_pfile[i] != 0x2F)
                {
                    break;
                }
                ReadCharString(_p_pfile, _p_lenres, ref i);
            }
        }

        /// <summary>
        /// Reads one entry laid out as "/name length token" followed by one separator byte and the
        /// encrypted bytes, stores the decrypted result under the name, then leaves _p_ofs on the
        /// next entry's '/'.
        /// </summary>
        private void ReadCharString(byte[] _p_pfile, int _p_lenres, ref int _p_ofs)
        {
            if (_p_ofs >= _p_pfile.Length || _p_pfile[_p_ofs] != 0x2F)
            {
                return;
            }

            int reslen = 0;
            // The guard above makes the token start with '/', so it has at least one byte and
            // Substring(1) cannot fail.
            _p_ofs = ReadToken(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out reslen);

            string name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, reslen);
            name = name.Substring(1); // skip / at the begin

            int cs1 = 0;
            // The byte count of the encrypted data; it must be digits only for ReadInteger.
            _p_ofs = ReadInteger(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out cs1);

            // Skips the marker token between the length and the data; its content is not checked.
            _p_ofs = ReadToken(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out reslen);
            // one byte gone for 0D 0A
            _p_ofs += 1;

            // Rejects a negative or out-of-range length without overflow, so Decrypt never reads
            // past _p_lenres.
            if (cs1 < 0 || _p_ofs > _p_lenres || cs1 > _p_lenres - _p_ofs)
            {
                return;
            }

            // Decrypts cs1 bytes and drops lenIV leading plain bytes: a 100-byte entry with lenIV
            // 4 stores 96 bytes.
            byte[] cs = Decrypt(_p_pfile, _p_ofs, cs1, 0x10E2, this.lenIV);

            // A repeated name replaces the earlier entry, so the last one wins.
            this.charStrings[name] = cs;
            _p_ofs += cs1;

            // skip to next line
            _p_ofs = ReadToken(_p_pfile, _p_ofs, _p_lenres, this.tokenBuffer, out reslen);
            // Reads past the token that ends the entry, then skips whitespace so ReadCharStrings
            // sees the next '/' or stops.
            while (_p_ofs < _p_lenres && (_p_pfile[_p_ofs] == 0x20 || _p_pfile[_p_ofs] == 0x0D || _p_pfile[_p_ofs] == 0x0A))
            {
                _p_ofs++;
            }
        }
    }
}
