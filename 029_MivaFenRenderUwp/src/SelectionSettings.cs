using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;

using MivaFen.Graphics;
using System.Globalization;

namespace MivaFen.Render.Uwp
{
    ///<summary>Parses a Type 1 font program.</summary>
    internal class SelectionSettings : DatabaseSet
    {
        ///<summary>Initializes a new instance of the <see cref="SelectionSettings" /> class.</summary>
        internal SelectionSettings() 
        {
            // The identity matrix stays in place when the clear text has no usable /FontMatrix
            // array.
            this.fontMatrix = new PdfMatrix();
            // Tokens longer than 1024 bytes are truncated by ReadToken and ReadInteger, which keep
            // advancing the index but stop copying.
            this.tokenBuffer = new byte[1024];
            
            this.skipTable = new int[256];
            // Four random leading bytes per charstring is the Type 1 default; a /lenIV entry in
            // the decrypted portion overrides it.
            this.lenIV = 4;

            this.subroutines = new Dictionary<int, byte[]>();
            this.charStrings = new Dictionary<string, byte[]>();
            
            // The encoding tables are filled right after this, so both hold the standard names
            // before any font program is parsed.
            this.namesAvailable = ControlDesigner.dataSet;
            InitializeEncodingNames();
            InitializeFontEncodingNames();
        }

        private bool isStandardEncoding;
        private PdfMatrix fontMatrix;
        private byte[] tokenBuffer;
        private string[] fontEncodingNames;
        private string[] encodingNames;
        private int lenIV;
        private int[] skipTable;
        private Dictionary<int, byte[]> subroutines;
        private Dictionary<string, byte[]> charStrings;
        private OtfEncodingRecordTable[] encodingRecords;

        internal bool ReplaceClient
        {
            get { return this.isStandardEncoding; }
        }

        internal override string[] AttachView
        {
            get { return this.encodingNames; }
        }

        internal override OtfEncodingRecordTable[] UpdateDeployment
        {
            get { return this.encodingRecords; }
        }

        /// <summary>
        /// Reads up to 24 bytes and reports whether either Type 1 header comment appears in them.
        /// The stream position is advanced and not restored, so callers must rewind before parsing.
        /// </summary>
        internal static bool DisconnectPlugin(Stream fontProgram)
        {
            byte[] buffer = new byte[24];
            var readBytes = fontProgram.Read(buffer, 0, buffer.Length);
            string str = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            return str.IndexOf("%!FontType") != -1 || str.IndexOf("%!PS-AdobeFont") != -1;
        }

        /// <summary>
        /// Fills a 256-entry table with the standard encoding names; codes without a glyph map to
        /// ".notdef". A custom /Encoding in the font later overwrites individual entries.
        /// </summary>
        private void InitializeEncodingNames()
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

        /// <summary>
        /// Builds a second, separate copy of the same standard table. ParseClearTextPortion updates
        /// both with the same custom entries, and DeployView looks glyphs up through this one.
        /// </summary>
        private void InitializeFontEncodingNames()
        {
            this.fontEncodingNames = new string[256];

            for (int i = 0; i < this.fontEncodingNames.Length; i++)
            {
                this.fontEncodingNames[i] = ".notdef";
            }

            this.fontEncodingNames[32] = "space";
            this.fontEncodingNames[33] = "exclam";
            this.fontEncodingNames[34] = "quotedbl";
            this.fontEncodingNames[35] = "numbersign";
            this.fontEncodingNames[36] = "dollar";
            this.fontEncodingNames[37] = "percent";
            this.fontEncodingNames[38] = "ampersand";
            this.fontEncodingNames[39] = "quoteright";
            this.fontEncodingNames[40] = "parenleft";
            this.fontEncodingNames[41] = "parenright";
            this.fontEncodingNames[42] = "asterisk";
            this.fontEncodingNames[43] = "plus";
            this.fontEncodingNames[44] = "comma";
            this.fontEncodingNames[45] = "hyphen";
            this.fontEncodingNames[46] = "period";
            this.fontEncodingNames[47] = "slash";
            this.fontEncodingNames[48] = "zero";
            this.fontEncodingNames[49] = "one";
            this.fontEncodingNames[50] = "two";
            this.fontEncodingNames[51] = "three";
            this.fontEncodingNames[52] = "four";
            this.fontEncodingNames[53] = "five";
            this.fontEncodingNames[54] = "six";
            this.fontEncodingNames[55] = "seven";
            this.fontEncodingNames[56] = "eight";
            this.fontEncodingNames[57] = "nine";
            this.fontEncodingNames[58] = "colon";
            this.fontEncodingNames[59] = "semicolon";
            this.fontEncodingNames[60] = "less";
            this.fontEncodingNames[61] = "equal";
            this.fontEncodingNames[62] = "greater";
            this.fontEncodingNames[63] = "question";
            this.fontEncodingNames[64] = "at";
            this.fontEncodingNames[65] = "A";
            this.fontEncodingNames[66] = "B";
            this.fontEncodingNames[67] = "C";
            this.fontEncodingNames[68] = "D";
            this.fontEncodingNames[69] = "E";
            this.fontEncodingNames[70] = "F";
            this.fontEncodingNames[71] = "G";
            this.fontEncodingNames[72] = "H";
            this.fontEncodingNames[73] = "I";
            this.fontEncodingNames[74] = "J";
            this.fontEncodingNames[75] = "K";
            this.fontEncodingNames[76] = "L";
            this.fontEncodingNames[77] = "M";
            this.fontEncodingNames[78] = "N";
            this.fontEncodingNames[79] = "O";
            this.fontEncodingNames[80] = "P";
            this.fontEncodingNames[81] = "Q";
            this.fontEncodingNames[82] = "R";
            this.fontEncodingNames[83] = "S";
            this.fontEncodingNames[84] = "T";
            this.fontEncodingNames[85] = "U";
            this.fontEncodingNames[86] = "V";
            this.fontEncodingNames[87] = "W";
            this.fontEncodingNames[88] = "X";
            this.fontEncodingNames[89] = "Y";
            this.fontEncodingNames[90] = "Z";
            this.fontEncodingNames[91] = "bracketleft";
            this.fontEncodingNames[92] = "backslash";
            this.fontEncodingNames[93] = "bracketright";
            this.fontEncodingNames[94] = "asciicircum";
            this.fontEncodingNames[95] = "underscore";
            this.fontEncodingNames[96] = "quoteleft";
            this.fontEncodingNames[97] = "a";
            this.fontEncodingNames[98] = "b";
            this.fontEncodingNames[99] = "c";
            this.fontEncodingNames[100] = "d";
            this.fontEncodingNames[101] = "e";
            this.fontEncodingNames[102] = "f";
            this.fontEncodingNames[103] = "g";
            this.fontEncodingNames[104] = "h";
            this.fontEncodingNames[105] = "i";
            this.fontEncodingNames[106] = "j";
            this.fontEncodingNames[107] = "k";
            this.fontEncodingNames[108] = "l";
            this.fontEncodingNames[109] = "m";
            this.fontEncodingNames[110] = "n";
            this.fontEncodingNames[111] = "o";
            this.fontEncodingNames[112] = "p";
            this.fontEncodingNames[113] = "q";
            this.fontEncodingNames[114] = "r";
            this.fontEncodingNames[115] = "s";
            this.fontEncodingNames[116] = "t";
            this.fontEncodingNames[117] = "u";
            this.fontEncodingNames[118] = "v";
            this.fontEncodingNames[119] = "w";
            this.fontEncodingNames[120] = "x";
            this.fontEncodingNames[121] = "y";
            this.fontEncodingNames[122] = "z";
            this.fontEncodingNames[123] = "braceleft";
            this.fontEncodingNames[124] = "bar";
            this.fontEncodingNames[125] = "braceright";
            this.fontEncodingNames[126] = "asciitilde";
            this.fontEncodingNames[161] = "exclamdown";
            this.fontEncodingNames[162] = "cent";
            this.fontEncodingNames[163] = "sterling";
            this.fontEncodingNames[164] = "fraction";
            this.fontEncodingNames[165] = "yen";
            this.fontEncodingNames[166] = "florin";
            this.fontEncodingNames[167] = "section";
            this.fontEncodingNames[168] = "currency1";
            this.fontEncodingNames[169] = "quotesingle";
            this.fontEncodingNames[170] = "quotedblleft";
            this.fontEncodingNames[171] = "guillemotleft";
            this.fontEncodingNames[172] = "guilsinglleft";
            this.fontEncodingNames[173] = "guilsinglright";
            this.fontEncodingNames[174] = "fi";
            this.fontEncodingNames[175] = "fl";
            this.fontEncodingNames[177] = "endash";
            this.fontEncodingNames[178] = "dagger";
            this.fontEncodingNames[179] = "daggerdbl";
            this.fontEncodingNames[180] = "periodcentered";
            this.fontEncodingNames[182] = "paragraph";
            this.fontEncodingNames[183] = "bullet";
            this.fontEncodingNames[184] = "quotesinglbase";
            this.fontEncodingNames[185] = "quotedblbase";
            this.fontEncodingNames[186] = "quotedblright";
            this.fontEncodingNames[187] = "guillemotright";
            this.fontEncodingNames[188] = "ellipsis";
            this.fontEncodingNames[189] = "perthousand";
            this.fontEncodingNames[191] = "questiondown";
            this.fontEncodingNames[193] = "grave";
            this.fontEncodingNames[194] = "acute";
            this.fontEncodingNames[195] = "circumflex";
            this.fontEncodingNames[196] = "tilde";
            this.fontEncodingNames[197] = "macron";
            this.fontEncodingNames[198] = "breve";
            this.fontEncodingNames[199] = "dotaccent";
            this.fontEncodingNames[200] = "dieresis";
            this.fontEncodingNames[202] = "ring";
            this.fontEncodingNames[203] = "cedilla";
            this.fontEncodingNames[205] = "hungarumlaut";
            this.fontEncodingNames[206] = "ogonek";
            this.fontEncodingNames[207] = "caron";
            this.fontEncodingNames[208] = "emdash";
            this.fontEncodingNames[225] = "AE";
            this.fontEncodingNames[227] = "ordfeminine";
            this.fontEncodingNames[232] = "Lslash";
            this.fontEncodingNames[233] = "Oslash";
            this.fontEncodingNames[234] = "OE";
            this.fontEncodingNames[235] = "ordmasculine";
            this.fontEncodingNames[241] = "ae";
            this.fontEncodingNames[245] = "dotlessi";
            this.fontEncodingNames[248] = "lslash";
            this.fontEncodingNames[249] = "oslash";
            this.fontEncodingNames[250] = "oe";
            this.fontEncodingNames[251] = "germandbls";
        }

        internal override int DetachServer(int previousCharacterCode)
        {
            return previousCharacterCode;
        }

        /// <summary>
        /// A fresh resolver is built for every glyph request, so nothing is cached between calls.
        /// </summary>
        protected override GlyphDefinition BatchBuildNode(int previousCharacterCode, double tj)
        {
            var glyphTransformer = new DirectoryResolver(this);
            return glyphTransformer.DeletePane(previousCharacterCode);
        }

        /// <summary>
        /// A name that is not found yields 0, the same result as a name found at index 0.
        /// </summary>
        internal override int ExitResource(string glyphName)
        {
            int glyphIndex = 0;

            for (int i = 0; i < base.parentHandler.Length; i++)
            {
                if (base.parentHandler[i] == glyphName)
                {
                    glyphIndex = i;
                    break;
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Codes outside 0..255, a null name, or a name with no charstring all give null.
        /// </summary>
        internal byte[] ClearOptions(int characterCode)
        {
            byte[] glyphCharstring = null;

            if (characterCode >= 0 && characterCode < 256)
            {
                string glyphName = base.parentHandler[characterCode];
                if (glyphName != null)
                {
                    this.charStrings.TryGetValue(glyphName, out glyphCharstring);                        
                }
            }

            return glyphCharstring;
        }

        internal byte[] DeployView(int characterCode)
        {
            byte[] glyphCharstring = null;

            if (characterCode >= 0 && characterCode < 256)
            {
                string glyphName = this.fontEncodingNames[characterCode];
                if (glyphName != null)
                {
                    this.charStrings.TryGetValue(glyphName, out glyphCharstring);                        
                }
            }

            return glyphCharstring;
        }

        /// <summary>
        /// Returns null for a subroutine number the font never defined.
        /// </summary>
        internal byte[] DeploySymbol(int subrIndex)
        {
            byte[] glyphSubrCharstring = null;
            this.subroutines.TryGetValue(subrIndex, out glyphSubrCharstring); 
            return glyphSubrCharstring;
        }

        /// <summary>
        /// Order matters: the clear-text portion must be read up to "eexec" before the encrypted
        /// portion, and lenIV must be parsed before Subrs and CharStrings because both decrypt with
        /// it.
        /// </summary>
        internal void RegisterOptions(Stream fontProgram)
        {
            // Both portions are read into fixed buffers; clear text beyond 16384 bytes or
            // encrypted data beyond 256000 bytes is not read.
            byte[] type1Portion = new byte[16384];
            int portion1End = this.ReadClearTextPortion(fontProgram, type1Portion);

            byte[] type2Portion = new byte[256000];
            int portion2Length = this.ReadEncryptedPortion(fontProgram, type2Portion);

            // skip the segment header of a binary font program
            int portion2Start = 0;
            // A 128 marker followed by segment type 1 or 2 starts a binary segment header of 6
            // bytes (marker, type, 4-byte length), which must not be decrypted.
            if (type2Portion[0] == 128)
            {
                if (type2Portion[1] == 1 || type2Portion[1] == 2)
                    portion2Start = 6;
            }

            // 55665 is the eexec key; the 4 skipped bytes are the random prefix that only seeds
            // the cipher state.
            byte[] type2DecodedPortion = this.Decrypt(type2Portion, portion2Start, portion2Length, 55665, 4);
            // the first 4 decrypted bytes are dropped by the decryption
            portion2Length = type2DecodedPortion.Length;

            this.ParseClearTextPortion(type1Portion, portion1End);
            this.ParseLenIV(type2DecodedPortion, portion2Length);
            this.ParseSubrs(type2DecodedPortion, portion2Length);
            this.ParseCharStrings(type2DecodedPortion, portion2Length);

            // The glyph count equals the number of parsed charstrings, so a font whose
            // /CharStrings is missing reports zero glyphs.
            this.RegisterMemory = this.charStrings.Count;

            // 1 / M11 is per design-unit cell size
            if (this.fontMatrix == null)
                this.firstLock = 1000; // default 1000, in case FontMatrix is absent
            else
                this.firstLock = (ushort)(1.0 / this.fontMatrix.M11 + 0.5); // +0.5 for round out.

            // PDF Type 1 fonts are expected to be used with WinAnsiEncoding[3,1] encording.
            this.encodingRecords = new OtfEncodingRecordTable[1];
            // A single Windows Unicode record is exposed and also made the active one.
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            record.PlatformID = 3; // Windows
            record.EncodingID = 1; // Unicode BMP (UCS-2)
            record.Encoding = PdfFontEncoding.WinAnsiEncoding; // we can assume that encoding table is valid for such record
            this.encodingRecords[0] = record;
            this.activeCaption = record;
        }


        /* Reads the clear text portion of the font program up to and including the "eexec" keyword */
        private int ReadClearTextPortion(Stream fontProgram, byte[] m1Portion)
        {
            // Returns the index of the final 'c' of "eexec", or the number of bytes read if the
            // keyword never appears or the buffer fills.
            int pos = 0;

            while (pos < m1Portion.Length)
            {
                int value = fontProgram.ReadByte();
                if (value == -1)
                    break;

                m1Portion[pos] = (byte)value;

                // Each 'c' triggers a backward comparison of the last five bytes against "eexec".
                if (m1Portion[pos] == (byte)'c')
                {
                    string testStr = "eexec";
                    int testStrPos = 4;
                    int pos2 = pos;
                    bool testOK = true;
                    for (; pos2 >= 0 && testStrPos >= 0; --pos2, --testStrPos)
                    {
                        if (m1Portion[pos2] != testStr[testStrPos])
                        {
                            testOK = false;
                            break;
                        }
                    }

                    // The match fails when fewer than five bytes have been read so far.
                    if (testStrPos > 0)
                        testOK = false;

                    if (testOK)
                        break;
                }

                pos++;
            }

            return pos;
        }

        /// <summary>
        /// Skips line feeds, carriage returns and spaces after "eexec", steps back one byte onto
        /// the first data byte, then reads as much of the rest of the stream as fits. The stream
        /// must be seekable.
        /// </summary>
        private int ReadEncryptedPortion(Stream fontProgram, byte[] data)
        {
            // figureout where the second portion of font begins (skip leading white space)
            byte x;
            do
            {
                x = (byte)fontProgram.ReadByte(); ;
            } while (x == 0x0A || x == 0x0D || x == 0x20);

            // The loop consumed one non-white byte, so the position is moved back onto it.
            fontProgram.Position = fontProgram.Position - 1;


            int available = (int)(fontProgram.Length - fontProgram.Position);
            return fontProgram.Read(data, 0, Math.Min(available, (int)data.Length));
        }

        /* Decrypt method used for the eexec portion and the charstrings of type1 fonts */
        private byte[] Decrypt(byte[] encodedData, int dataIndex, int length, int key, int skipBytes)
        {
            // The start index and length are clamped to the array, so out-of-range input produces
            // a shorter or empty result instead of throwing.
            byte[] encryptedData = null;
            if (dataIndex < 0 || dataIndex > encodedData.Length)
                dataIndex = encodedData.Length;
            length = Math.Max(0, Math.Min(length, encodedData.Length - dataIndex));

            if (skipBytes >= 0)
            {
                // The output is shorter than the input by skipBytes; for example, 10 bytes
                // decrypted with 4 skipped give 6.
                encryptedData = new byte[Math.Max(0, length - skipBytes)];
                int c1 = 52845;
                int c2 = 22719;
                long r = unchecked((long)key);
                for (var i = dataIndex; i < dataIndex + length; ++i)
                {
                    if (i - dataIndex >= skipBytes)
                    {
                        // Plain byte = cipher byte XOR the high byte of the 16-bit state.
                        encryptedData[i - dataIndex - skipBytes] = (byte)(encodedData[i] ^ (r >> 8));
                    }
                    // The state advances using the cipher byte rather than the plain byte, so
                    // skipped bytes still have to be processed. Casting to uint keeps the
                    // arithmetic from overflowing, and the XOR above uses only bits 8 to 15.
                    r = unchecked((uint)((encodedData[i] + r) * c1 + c2));
                }
            }
            else // do not decode, return copy of data
            {
                encryptedData = new byte[length];
                Buffer.BlockCopy(encodedData, dataIndex, encryptedData, 0, length);
            }

            return encryptedData;
        }

        /* the optimized, case sensitive Boyer-Moore Horspool (BMH) string matching algorithm. */
        private int FindMarker(byte[] encodedData, int index, int dataLength, string marker)
        {
            // build the bad character shift table
            for (int i = 0; i < 256; i++)
            {
                // Every byte that is not in the marker shifts the search by the full marker
                // length.
                this.skipTable[i] = marker.Length;
            }

            for (int i = 1; i <= marker.Length; i++) // copy to bad character set
            {
                // For a byte that occurs in the marker, the shift is its distance from the
                // marker's end, and the last occurrence wins; for "/Subrs" the shift for 's' is 0.
                this.skipTable[(byte)marker[i - 1]] = (marker.Length - i);
            }

            int m = marker.Length;
            // The search runs over the whole array and ignores the index and dataLength arguments.
            int n = encodedData.Length;
            if (m > n)
            {
                return -1;
            }

            int j;
            for (int k = j = m; ;) // string search algorithm
            {
                if (encodedData[j - 1] == marker[k - 1])
                {
                    j--; k--;
                }
                else
                {
                    // The window moves by whichever is larger: the number of characters already
                    // matched plus one, or the bad-character shift.
                    if (m - k + 1 > this.skipTable[encodedData[j - 1]])
                    {
                        j += m - k + 1;
                    }
                    else
                    {
                        j += this.skipTable[encodedData[j - 1]];
                    }

                    k = m;
                }

                if (k < 1 || j > n)
                {
                    break;
                }
            }

            // On a full match, j is the index where the marker starts; -1 means no match.
            if (j >= n)
            {
                return -1;
            }

            return j;
        }

        /// <summary>
        /// Returns the index just past the token and puts the token's length in next. Only space,
        /// carriage return and line feed count as separators.
        /// </summary>
        private int ReadToken(byte[] encodedData, int index, int length, byte[] tkn, out int next) // gets next token from our eexec decoded data
        {
            int readIdx = 0;

            // skip leading nons...
            while (index < length && (encodedData[index] == 0x20 || encodedData[index] == 0x0d || encodedData[index] == 0x0a))
            {
                ++index;
            }

            while (index < length && !(encodedData[index] == 0x20 || encodedData[index] == 0x0d || encodedData[index] == 0x0a))
            {
                if (readIdx < tkn.Length)
                {
                    tkn[readIdx] = (byte)encodedData[index];
                    ++readIdx;
                }
                ++index;
            }

            next = readIdx;
            return index;
        }

        /* used for discovering subroutines and execution method tokens */
        private int ReadInteger(byte[] encodedData, int index, int length, byte[] tkn, out int next) // gets next number token from our eexec decoded data
        {
            int readIdx = 0;

            // skip leading nons...
            while (index < length && (encodedData[index] == 0x20 || encodedData[index] == 0x0d || encodedData[index] == 0x0a))
            {
                ++index;
            }

            while (index < length && !(encodedData[index] == 0x20 || encodedData[index] == 0x0d || encodedData[index] == 0x0a))
            {
                if (readIdx < tkn.Length)
                {
                    tkn[readIdx] = (byte)encodedData[index];
                    ++readIdx;
                }
                ++index;
            }

            // Converts the token to a number digit by digit, from the right. Characters that are
            // not digits are not rejected, so a token like "-1" yields a wrong value instead of a
            // negative number.
            next = 0;
            --readIdx;
            int m = 1;
            while (readIdx >= 0)
            {
                next += (tkn[readIdx] - '0') * m;
                m *= 10;
                --readIdx;
            }

            return index;
        }

        /// <summary>
        /// Reads numbers until a token ends in the close delimiter, for example "[0.001 0 0 0.001 0
        /// 0]" gives six values. A token that cannot be parsed is added as 0.
        /// </summary>
        private double[] ReadNumberArray(byte[] encodedData, int index, int length, char openDelimiter, char closeDelimiter) // get method T1 specific nums/comma list after key as array
        {
            List<double> v = new List<double>();
            int size = 0;
            double value = 0;
            bool found = false;


            // skip leading nons...
            while (index < length && (encodedData[index] == 0x20 || encodedData[index] == 0x0d || encodedData[index] == 0x0a))
            {
                ++index;
            }

            if (index < length)
            {
                if ((char)encodedData[index] == '{')
                    closeDelimiter = '}';
                if ((char)encodedData[index] == openDelimiter || (char)encodedData[index] == '{')
                    ++index;

                do
                {
                    index = this.ReadToken(encodedData, index, length, this.tokenBuffer, out size);
                    // The loop also stops at the end of the data, so an array whose final token
                    // reaches the end is dropped.
                    if (size == 0 || index >= length)
                        break;

                    if ((char)this.tokenBuffer[size - 1] == closeDelimiter)
                    {
                        // cuts a "]" char if it's there.
                        --size;
                        // A bare "]" token ends the array without adding a value.
                        if (size == 0)
                            break;
                        else found = true;
                    }
                    bool success = double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, size), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    v.Add(value);
                } while (!found);
            }

            return v.ToArray();
        }

        /// <summary>
        /// Compares bytes with the token's characters, so it is only correct for ASCII tokens.
        /// </summary>
        private bool TokenEquals(byte[] cmp1, int size, string token) // used for our static tokens else not so DRY :)
        {
            if (size != token.Length)
                return false;

            // basic byte at a time comparison dual buffer.
            for (int i = 0; i < size; i++)
            {
                if (cmp1[i] != token[i])
                    return false;
            }

            return true;
        }

        private void ParseClearTextPortion(byte[] encodedData, int decodedDataSize)
        {
            int tknSize = 0;
            int pos = 0;

            int markupIndex = this.FindMarker(encodedData, 0, decodedDataSize, "/FontMatrix");
            if (markupIndex != -1)
            {
                double[] post = this.ReadNumberArray(encodedData, markupIndex + ("/FontMatrix".Length), decodedDataSize, '[', ']');
                if (post.Length >= 6)
                    this.fontMatrix = new PdfMatrix(post[0], post[1], post[2], post[3], post[4], post[5]);
            }

            markupIndex = this.FindMarker(encodedData, 0, decodedDataSize, "/FontBBox");
            if (markupIndex != -1)
            {
                double[] post = this.ReadNumberArray(encodedData, markupIndex + ("/FontBBox".Length), decodedDataSize, '[', ']');
                if (post.Length >= 4)
                    this.reasonAvailable = new Rendering.Core.BoundingBox(post[0], post[1], post[2], post[3]);

            }

            // encoding, peek a few tokens as we need 3 at first, possible will need 4 later....
            markupIndex = this.FindMarker(encodedData, 0, decodedDataSize, "/Encoding");
            if (markupIndex != -1)
            {
                // The first token after /Encoding is either StandardEncoding or the size of a
                // custom encoding array.
                pos = this.ReadToken(encodedData, markupIndex + ("/Encoding".Length), decodedDataSize, this.tokenBuffer, out tknSize);

                int pass = -1;
                int pos2 = 0;
                this.isStandardEncoding = this.TokenEquals(this.tokenBuffer, tknSize, "StandardEncoding");
                if (!this.isStandardEncoding)
                {
                    // zero for two possible conditions
                    // first we actually do have a custom encoding with some index
                    // second we are not a custom encoded table and we need index zero for Standard Encoding by PostScript standard.
                    int quantity = 0;

                    bool success = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tknSize), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out quantity);
                    // For a custom encoding, each "dup <code> /<name> put" entry overwrites a slot
                    // in both tables, and "readonly" ends the scan.
                    if (quantity > 0)
                    {
                        string entry;
                        while (true)
                        {
                            // look for next 'dup' token
                            pos = this.ReadToken(encodedData, pos, decodedDataSize, this.tokenBuffer, out tknSize);
                            if (tknSize == 0 || pos >= decodedDataSize)
                                break;

                            if (this.TokenEquals(this.tokenBuffer, tknSize, "dup"))
                                pass = 1;
                            else if (pass == 1)
                            {
                                // next entry is our code and should be a number...
                                if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tknSize), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out pos2))
                                    pass = 2;
                            }
                            else if (pass == 2)
                            {
                                // and our name is the next token..
                                if (pos2 >= 0 && pos2 < this.encodingNames.Length && pos2 < this.fontEncodingNames.Length)
                                {
                                    entry = Encoding.UTF8.GetString(this.tokenBuffer, 0, tknSize);
                                    // The name token keeps its leading '/', which is removed here.
                                    this.encodingNames[pos2] = entry.Substring(1); // no forward slash!
                                    this.fontEncodingNames[pos2] = entry.Substring(1);// no forward slash!
                                }
                                pass = -1;
                            }
                            else if (this.TokenEquals(this.tokenBuffer, tknSize, "readonly"))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When /lenIV is absent or cannot be parsed, the default of 4 stays in effect.
        /// </summary>
        private void ParseLenIV(byte[] subBuffer, int dataSize)
        {
            int register = this.FindMarker(subBuffer, 0, dataSize, "/lenIV");
            if (register == -1)
                return;

            // +6 '/lenIV' length.
            register += 6;

            int tknSize = 0;

            int pos = this.ReadToken(subBuffer, register, dataSize, this.tokenBuffer, out tknSize);

            if (tknSize > 0)
            {
                bool success = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tknSize), System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out this.lenIV);
            }
        }

        private void ParseSubrs(byte[] matchStr, int dataSize)
        {

            int markupIndex = this.FindMarker(matchStr, 0, dataSize, "/Subrs");
            if (markupIndex == -1)
                return;
            else markupIndex += 6; // offset to end of /Subrs token.

            int tknSize = 0;
            // The subroutine count bounds the number of entries parsed; the scan then advances to
            // the first "dup".
            int pos = this.ReadInteger(matchStr, markupIndex, dataSize, this.tokenBuffer, out tknSize);
            int readTknSize = 0;
            bool done = false;
            do
            {
                pos = ReadToken(matchStr, pos, dataSize, this.tokenBuffer, out readTknSize);
                if (readTknSize == 0 || pos >= dataSize)
                    break;

                done = TokenEquals(this.tokenBuffer, readTknSize, "dup");

            } while (!done);

            if (done)
            {
                // ReadToken returns the index just past "dup", so stepping back 3 puts the next
                // read at the start of that token again.
                pos -= 3; // step back so the first 'dup' is read again.
                for (int i = 0; i < tknSize; ++i)
                {
                    if (pos >= dataSize)
                        break;
                    this.ParseSubr(matchStr, dataSize, ref pos);
                }
            }
        }

        private void ParseSubr(byte[] subBuffer, int dataSize, ref int index)
        {
            int tknSize = 0;

            // check for "dup"
            index = this.ReadToken(subBuffer, index, dataSize, this.tokenBuffer, out tknSize);
            if (tknSize == 0 || index >= dataSize)
                return;
            if (!this.TokenEquals(this.tokenBuffer, tknSize, "dup"))
                return;

            // need sn# to add to dictionary
            int sn = 0;
            // Entry form: "dup <index> <length> RD <binary> NP". ReadInteger cannot return a
            // negative value, so the check below only filters corrupted digits.
            index = this.ReadInteger(subBuffer, index, dataSize, this.tokenBuffer, out sn);
            if (sn >= 0)
            {
                // number of encrypted bytes that follow
                int current = 0;
                index = this.ReadInteger(subBuffer, index, dataSize, this.tokenBuffer, out current);
                if (current > 0)
                {
                    index = this.ReadToken(subBuffer, index, dataSize, this.tokenBuffer, out tknSize); // RD skip
                    // Exactly one separator byte follows RD; the binary data may itself begin with
                    // a whitespace byte, so it cannot be skipped as a token.
                    index += 1; // add one to skip space that was after 'RD'...

                    // get data object to add to dictionary.
                    byte[] subBuffer2 = this.Decrypt(subBuffer, index, current, 4330, this.lenIV);

                    // A repeated subroutine index replaces the earlier entry.
                    this.subroutines[sn] = subBuffer2;

                    // The end index is computed in long and clamped to the data size, so a length
                    // near int.MaxValue cannot overflow the index.
                    index = (int)Math.Min((long)index + current, dataSize); // skip encrypted data

                    // slag to next line
                    while (index < dataSize && !(subBuffer[index] == 0x0A || subBuffer[index] == 0x0D))
                    {
                        index++;
                    }
                }
            }
        }

        private void ParseCharStrings(byte[] bMatch, int dataSize)
        {
            // check for decoded /CharStrings marker...
            int mark = this.FindMarker(bMatch, 0, dataSize, "/CharStrings");
            if (mark == -1)
                return;

            mark += 12; // offset to end of /CharStrings token.
            int tknSize = 0;
            mark = this.ReadInteger(bMatch, mark, dataSize, this.tokenBuffer, out tknSize);

            while (mark < dataSize && bMatch[mark] != (byte)'/')
            {
                ++mark;
            }

            // The loop stops early at the first position that does not start a glyph name, so a
            // declared count larger than the real count is harmless.
            for (int i = 0; i < tknSize; ++i)
            {
                if (mark >= dataSize || bMatch[mark] != (byte)'/')
                    break;
                this.ParseCharString(bMatch, dataSize, ref mark);
            }
        }

        /// <summary>
        /// Entry form: "/&lt;name&gt; &lt;length&gt; RD &lt;binary&gt; ND"; the index ends at the
        /// next glyph name.
        /// </summary>
        void ParseCharString(byte[] matchByte, int dataSize, ref int index)
        {
            if (index >= matchByte.Length || matchByte[index] != (byte)'/')
                return;

            int tknSize = 0;

            index = this.ReadToken(matchByte, index, dataSize, this.tokenBuffer, out tknSize); // read glyph name    
            string key = Encoding.UTF8.GetString(this.tokenBuffer, 0, tknSize);
            key = key.Substring(1); // drop forward slash

            int codeSize = 0;
            index = this.ReadInteger(matchByte, index, dataSize, this.tokenBuffer, out codeSize);
            index = this.ReadToken(matchByte, index, dataSize, this.tokenBuffer, out tknSize); // skip 'RD'
            index += 1; // add one to skip space that was after 'RD'...
            // ReadInteger cannot return a negative value, but a garbled length is still clamped to
            // zero.
            if (codeSize < 0)
                codeSize = 0;

            // get data object to add to dictionary.
            byte[] cData = this.Decrypt(matchByte, index, codeSize, 4330, this.lenIV);

            this.charStrings[key] = cData;

            // The end index is computed in long, capped at the data size, and never moves
            // backward.
            index = (int)Math.Max(index, Math.Min((long)index + codeSize, dataSize)); // skip encrypted data

            index = this.ReadToken(matchByte, index, dataSize, this.tokenBuffer, out tknSize); // get ND

            // slag to next line
            while (index < dataSize && (matchByte[index] == 0x20 || matchByte[index] == 0x0d || matchByte[index] == 0x0a))
            {
                index++;
            }
        }
    }
}
