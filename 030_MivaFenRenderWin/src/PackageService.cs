/*
 * Parses a font stream that starts with a clear-text header and continues with an encrypted
 * section. ExitIcon drives the work: it reads the clear text up to a marker, reads and decrypts
 * the rest, then takes the font matrix, bounding box and encoding from the clear text. From the
 * decrypted bytes it takes the leading-byte count, the numbered subroutines and the named glyph
 * programs. Each subroutine and glyph program is decrypted a second time and stored in a
 * dictionary, where EnableBitmap, SearchAction and SearchReference look it up later by character
 * code or number. Every parse step shares tempBuffer and the symbolicValueLength shift table, so
 * each call overwrites what the previous one left there.
 */
namespace MivaFen.Render.Win
{
    #region Using directives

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

    #endregion

    // Class used to read fonts from files.
    internal class PackageService : AddinToken
    {
        #region Fields

        /// <summary>
        /// Set by ParseClearText when the token after the encoding marker equals the
        /// UpdateGroup(44476) token; in that case no per-code encoding entries are read. Exposed
        /// through AllocateStub.
        /// </summary>
        private bool isForced;
        /// <summary>
        /// Replaced only when the clear text holds at least six numbers after the matrix marker.
        /// ExitIcon turns the rounded reciprocal of M11 into optionsEnabled.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Shared 1024-byte scratch space for every token read; ReadToken truncates longer tokens
        /// to this size but still moves past their full length.
        /// </summary>
        private byte[] tempBuffer;
        /// <summary>
        /// Code-to-glyph-name table read by SearchAction; ParseClearText overwrites entries in it
        /// and in builtInEncoding together.
        /// </summary>
        private string[] standardEncoding;
        /// <summary>
        /// Second code-to-glyph-name table, returned by ListBookmark; it starts with the same
        /// assignments as standardEncoding.
        /// </summary>
        private string[] builtInEncoding;
        /// <summary>
        /// Number of decrypted bytes dropped from the front of each subroutine and glyph program;
        /// ParseLeadingByteCount replaces the default of 4.
        /// </summary>
        private int leadingByteCount;
        /// <summary>
        /// Shift table for FindPattern, indexed by byte value; it is rebuilt on every search, so
        /// its contents only matter during a single call.
        /// </summary>
        private int[] symbolicValueLength;
        /// <summary>
        /// Decrypted subroutines keyed by the number read before each one; a repeated number
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> subrsDictionary;
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name without its first character; its entry
        /// count becomes the glyph count in ExitIcon.
        /// </summary>
        private Dictionary<string, byte[]> charStringsDictionary;
        /// <summary>
        /// Stays null until ExitIcon assigns a one-element array.
        /// </summary>
        private OtfEncodingRecordTable[] encodings;

        #endregion

        #region Constructors and Destructor

        // Initializes the reader with the default encodings.
        internal PackageService()
        {
            this.fontMatrix = new PdfMatrix();
            this.tempBuffer = new byte[1024];
            this.symbolicValueLength = new int[256];
            this.leadingByteCount = 4;
            this.subrsDictionary = new Dictionary<int, byte[]>();
            this.charStringsDictionary = new Dictionary<string, byte[]>();
            this.activeNames = DeviceDesigner.urlDisposed;
            // Both tables are built here, so lookups made before ExitIcon see the default name
            // assignments.
            this.InitializeBuiltInEncoding();
            this.InitializeStandardEncoding();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Reports isForced, which stays false until ExitIcon has parsed the clear text.
        /// </summary>
        internal bool AllocateStub
        {
            get
            {
                return this.isForced;
            }
        }

        /// <summary>
        /// Returns the builtInEncoding array itself, so changes that ParseClearText makes to it are
        /// visible through this property.
        /// </summary>
        internal override string[] ListBookmark
        {
            get
            {
                return this.builtInEncoding;
            }
        }

        /// <summary>
        /// Null before ExitIcon runs; afterwards it holds the single Unicode record built there.
        /// </summary>
        internal override OtfEncodingRecordTable[] RebuildForm
        {
            get
            {
                return this.encodings;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Probes the first 24 bytes of the stream for either of two header signatures and returns
        /// true if one is found. The read advances the stream. If the stream is shorter, the unread
        /// array slots stay zero and are decoded along with the real bytes.
        /// </summary>
        internal static bool EnableCommand(Stream stream)
        {
            byte[] pfatest = new byte[24];
            int num = stream.Read(pfatest, 0, pfatest.Length);
            string str1 = Encoding.UTF8.GetString(pfatest, 0, pfatest.Length);
            // The first signature is checked first; if it is absent, the result depends only on
            // whether the second signature occurs anywhere in the decoded 24 bytes.
            if (str1.IndexOf("%!PS-AdobeFont-1.0") == -1)
            {
                return !(str1.IndexOf("%!FontType1-1.") == -1);
            }
            return true;
        }

        /// <summary>
        /// Builds the default 256-entry name table: every slot starts as ".notdef", then codes
        /// 32–126 and selected codes from 161 to 251 receive names. Codes that are not listed stay
        /// ".notdef".
        /// </summary>
        private void InitializeBuiltInEncoding()
        {
            this.builtInEncoding = new string[256];
            // This pre-fill keeps lookups from ever finding a null name in slots the list below
            // leaves out.
            for (int index = 0; index < this.builtInEncoding.Length; ++index)
                this.builtInEncoding[index] = ".notdef";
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
            this.builtInEncoding[168] = "currency";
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
        /// Builds the second 256-entry table with the same assignments as
        /// InitializeBuiltInEncoding, as a separate array that ParseClearText writes to in
        /// parallel.
        /// </summary>
        private void InitializeStandardEncoding()
        {
            this.standardEncoding = new string[256];
            for (int index = 0; index < this.standardEncoding.Length; ++index)
                this.standardEncoding[index] = ".notdef";
            this.standardEncoding[32] = "space";
            this.standardEncoding[33] = "exclam";
            this.standardEncoding[34] = "quotedbl";
            this.standardEncoding[35] = "numbersign";
            this.standardEncoding[36] = "dollar";
            this.standardEncoding[37] = "percent";
            this.standardEncoding[38] = "ampersand";
            this.standardEncoding[39] = "quoteright";
            this.standardEncoding[40] = "parenleft";
            this.standardEncoding[41] = "parenright";
            this.standardEncoding[42] = "asterisk";
            this.standardEncoding[43] = "plus";
            this.standardEncoding[44] = "comma";
            this.standardEncoding[45] = "hyphen";
            this.standardEncoding[46] = "period";
            this.standardEncoding[47] = "slash";
            this.standardEncoding[48] = "zero";
            this.standardEncoding[49] = "one";
            this.standardEncoding[50] = "two";
            this.standardEncoding[51] = "three";
            this.standardEncoding[52] = "four";
            this.standardEncoding[53] = "five";
            this.standardEncoding[54] = "six";
            this.standardEncoding[55] = "seven";
            this.standardEncoding[56] = "eight";
            this.standardEncoding[57] = "nine";
            this.standardEncoding[58] = "colon";
            this.standardEncoding[59] = "semicolon";
            this.standardEncoding[60] = "less";
            this.standardEncoding[61] = "equal";
            this.standardEncoding[62] = "greater";
            this.standardEncoding[63] = "question";
            this.standardEncoding[64] = "at";
            this.standardEncoding[65] = "A";
            this.standardEncoding[66] = "B";
            this.standardEncoding[67] = "C";
            this.standardEncoding[68] = "D";
            this.standardEncoding[69] = "E";
            this.standardEncoding[70] = "F";
            this.standardEncoding[71] = "G";
            this.standardEncoding[72] = "H";
            this.standardEncoding[73] = "I";
            this.standardEncoding[74] = "J";
            this.standardEncoding[75] = "K";
            this.standardEncoding[76] = "L";
            this.standardEncoding[77] = "M";
            this.standardEncoding[78] = "N";
            this.standardEncoding[79] = "O";
            this.standardEncoding[80] = "P";
            this.standardEncoding[81] = "Q";
            this.standardEncoding[82] = "R";
            this.standardEncoding[83] = "S";
            this.standardEncoding[84] = "T";
            this.standardEncoding[85] = "U";
            this.standardEncoding[86] = "V";
            this.standardEncoding[87] = "W";
            this.standardEncoding[88] = "X";
            this.standardEncoding[89] = "Y";
            this.standardEncoding[90] = "Z";
            this.standardEncoding[91] = "bracketleft";
            this.standardEncoding[92] = "backslash";
            this.standardEncoding[93] = "bracketright";
            this.standardEncoding[94] = "asciicircum";
            this.standardEncoding[95] = "underscore";
            this.standardEncoding[96] = "quoteleft";
            this.standardEncoding[97] = "a";
            this.standardEncoding[98] = "b";
            this.standardEncoding[99] = "c";
            this.standardEncoding[100] = "d";
            this.standardEncoding[101] = "e";
            this.standardEncoding[102] = "f";
            this.standardEncoding[103] = "g";
            this.standardEncoding[104] = "h";
            this.standardEncoding[105] = "i";
            this.standardEncoding[106] = "j";
            this.standardEncoding[107] = "k";
            this.standardEncoding[108] = "l";
            this.standardEncoding[109] = "m";
            this.standardEncoding[110] = "n";
            this.standardEncoding[111] = "o";
            this.standardEncoding[112] = "p";
            this.standardEncoding[113] = "q";
            this.standardEncoding[114] = "r";
            this.standardEncoding[115] = "s";
            this.standardEncoding[116] = "t";
            this.standardEncoding[117] = "u";
            this.standardEncoding[118] = "v";
            this.standardEncoding[119] = "w";
            this.standardEncoding[120] = "x";
            this.standardEncoding[121] = "y";
            this.standardEncoding[122] = "z";
            this.standardEncoding[123] = "braceleft";
            this.standardEncoding[124] = "bar";
            this.standardEncoding[125] = "braceright";
            this.standardEncoding[126] = "asciitilde";
            this.standardEncoding[161] = "exclamdown";
            this.standardEncoding[162] = "cent";
            this.standardEncoding[163] = "sterling";
            this.standardEncoding[164] = "fraction";
            this.standardEncoding[165] = "yen";
            this.standardEncoding[166] = "florin";
            this.standardEncoding[167] = "section";
            this.standardEncoding[168] = "currency";
            this.standardEncoding[169] = "quotesingle";
            this.standardEncoding[170] = "quotedblleft";
            this.standardEncoding[171] = "guillemotleft";
            this.standardEncoding[172] = "guilsinglleft";
            this.standardEncoding[173] = "guilsinglright";
            this.standardEncoding[174] = "fi";
            this.standardEncoding[175] = "fl";
            this.standardEncoding[177] = "endash";
            this.standardEncoding[178] = "dagger";
            this.standardEncoding[179] = "daggerdbl";
            this.standardEncoding[180] = "periodcentered";
            this.standardEncoding[182] = "paragraph";
            this.standardEncoding[183] = "bullet";
            this.standardEncoding[184] = "quotesinglbase";
            this.standardEncoding[185] = "quotedblbase";
            this.standardEncoding[186] = "quotedblright";
            this.standardEncoding[187] = "guillemotright";
            this.standardEncoding[188] = "ellipsis";
            this.standardEncoding[189] = "perthousand";
            this.standardEncoding[191] = "questiondown";
            this.standardEncoding[193] = "grave";
            this.standardEncoding[194] = "acute";
            this.standardEncoding[195] = "circumflex";
            this.standardEncoding[196] = "tilde";
            this.standardEncoding[197] = "macron";
            this.standardEncoding[198] = "breve";
            this.standardEncoding[199] = "dotaccent";
            this.standardEncoding[200] = "dieresis";
            this.standardEncoding[202] = "ring";
            this.standardEncoding[203] = "cedilla";
            this.standardEncoding[205] = "hungarumlaut";
            this.standardEncoding[206] = "ogonek";
            this.standardEncoding[207] = "caron";
            this.standardEncoding[208] = "emdash";
            this.standardEncoding[225] = "AE";
            this.standardEncoding[227] = "ordfeminine";
            this.standardEncoding[232] = "Lslash";
            this.standardEncoding[233] = "Oslash";
            this.standardEncoding[234] = "OE";
            this.standardEncoding[235] = "ordmasculine";
            this.standardEncoding[241] = "ae";
            this.standardEncoding[245] = "dotlessi";
            this.standardEncoding[248] = "lslash";
            this.standardEncoding[249] = "oslash";
            this.standardEncoding[250] = "oe";
            this.standardEncoding[251] = "germandbls";
        }

        /// <summary>
        /// Glyph identifiers map to themselves; the id is returned unchanged.
        /// </summary>
        internal override int ViewActivator(int id)
        {
            return id;
        }

        /// <summary>
        /// Wraps this reader in an IconStack and delegates glyph building to it for character ch;
        /// fontSize is not passed on.
        /// </summary>
        protected override GlyphDefinition CleanConnection(int ch, double fontSize, ExtensibleGraphicPath graphicPath)
        {
            IconStack csStack = new IconStack(this);
            return csStack.DisposeDrive(ch, graphicPath);
        }

        /// <summary>
        /// Linear search of the inherited currentCategory table for an exact name match, returning
        /// the first matching index. Example: if "A" sits at 65, the result is 65. A missing name
        /// returns 0, the same value as a match at index 0.
        /// </summary>
        internal override int ChangeControl(string name)
        {
            int name1 = 0;
            for (int index = 0; index < this.currentCategory.Length; ++index)
            {
                if (this.currentCategory[index] == name)
                {
                    name1 = index;
                    break;
                }
            }
            return name1;
        }

        /// <summary>
        /// Maps a code from 0 to 255 through currentCategory to a glyph name, then to its decrypted
        /// glyph program. The result is null when the code is out of range, the slot is null, or no
        /// glyph program has that name.
        /// </summary>
        internal byte[] EnableBitmap(int i)
        {
            byte[] numArray = null;
            if (i >= 0 && i < 256)
            {
                string key = this.currentCategory[i];
                if (key != null)
                {
                    // Get the glyph program by its name.
                    bool flag = this.charStringsDictionary.TryGetValue(key, out numArray);
                }
            }
            return numArray;
        }

        /// <summary>
        /// Works like EnableBitmap but maps the code through standardEncoding, which includes any
        /// encoding entries read from the font's clear text.
        /// </summary>
        internal byte[] SearchAction(int i)
        {
            // Look up the glyph name in the standard encoding.
            byte[] numArray = (byte[])null;
            if (i >= 0 && i < 256)
            {
                string key = this.standardEncoding[i];
                if (key != null)
                {
                    // Get the glyph program by its name.
                    bool flag = this.charStringsDictionary.TryGetValue(key, out numArray);
                }
            }
            return numArray;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under number i, or null when none was read with
        /// that number.
        /// </summary>
        internal byte[] SearchReference(int i)
        {
            byte[] numArray;
            bool flag = this.subrsDictionary.TryGetValue(i, out numArray);
            return numArray;
        }

        /// <summary>
        /// Loads the whole font from the stream's current position, and the order matters. The
        /// clear text must be read first, because ReadEncryptedData continues from wherever that
        /// read stopped. The leading-byte count must be parsed before the subroutines and glyph
        /// programs, because it controls how many bytes Decrypt drops from each of them.
        /// </summary>
        internal void ExitIcon(Stream stream)
        {
            // Allocate buffer for the clear text part of the font.
            byte[] numArray1 = new byte[16384];

            // Read the clear text part of the font.
            int index1 = this.ReadClearText(stream, numArray1);

            // Allocate buffer for encrypted data.
            byte[] data = new byte[256000];

            // Read encrypted data.
            int count = this.ReadEncryptedData(stream, data);

            // Check for binary segment header.
            int num1 = 0;
            // A first byte of 128 followed by 1 or 2 marks a six-byte segment header, which
            // decryption skips. Example: data starting 128, 2, ... begins decryption at index 6.
            if ((int)data[0] == 128 && ((int)data[1] == 1 || (int)data[1] == 2))
                num1 = 6;

            // Decrypt data.
            data = this.Decrypt(data, num1, count, 55665, 4);

            // Adjust array size.
            count -= 4;

            // Parse the clear text part.
            this.ParseClearText(numArray1, index1);

            // Parse the number of leading bytes of the encrypted programs.
            this.ParseLeadingByteCount(data, count);

            // Parse the subroutines.
            this.ParseSubroutines(data, count);

            // Parse the glyph programs.
            this.ParseCharStrings(data, count);

            // Set the glyph count.
            this.RegisterToolbar = this.charStringsDictionary.Count;

            // Use 1000 units if `fontMatrix` was not set.
            if (this.fontMatrix == null)
                this.optionsEnabled = (ushort)1000;
            else
                this.optionsEnabled = (ushort)(1.0 / this.fontMatrix.M11 + 0.5);
            // Whatever the font's own encoding, one record is published: platform 3, encoding 1,
            // marked Unicode. It is stored both in encodings and in the inherited rootLog.
            this.encodings = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
            encodingRecordTable.PlatformID = (ushort)3;
            encodingRecordTable.EncodingID = (ushort)1;
            encodingRecordTable.Encoding = PdfFontEncoding.Unicode;
            this.encodings[0] = encodingRecordTable;
            this.rootLog = encodingRecordTable;
        }

        /// <summary>
        /// Reads the stream one byte at a time into tempDataBuffer. It stops when the buffer is
        /// full, the stream ends, or the bytes read so far end with the five-character
        /// UpdateGroup(44404) marker. On a match it returns the index of the marker's last byte, so
        /// the length handed to ParseClearText stops just before that byte. The stream is left
        /// right after the marker.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] tempDataBuffer)
        {
            int index1 = 0;
            while (index1 < tempDataBuffer.Length)
            {
                int value = stream.ReadByte();
                if (value == -1)
                    break;
                tempDataBuffer[index1] = (byte)value;
                // A full check runs only when the current byte is 99; it then compares the newest
                // bytes backwards against the marker, newest byte first.
                if (tempDataBuffer[index1] == (byte)99)
                {
                    string marker = PathAttribute.UpdateGroup(44404);
                    int startIndex = 4;
                    int index2 = index1;
                    bool flag = true;
                    // The loop ends on a mismatch, when every marker character has matched, or
                    // when the buffer start is passed.
                    while (index2 >= 0 && startIndex >= 0)
                    {
                        if ((int)tempDataBuffer[index2] != (int)marker[startIndex])
                        {
                            flag = false;
                            break;
                        }
                        --index2;
                        --startIndex;
                    }
                    // Fewer than five bytes were available to compare. Example: a 99 at index 2
                    // compares indices 2, 1 and 0, then stops with startIndex at 1, so it is not a
                    // match.
                    if (startIndex > 0)
                        flag = false;
                    if (flag)
                        break;
                }
                ++index1;
            }
            return index1;
        }

        /// <summary>
        /// Skips spaces, CRs and LFs after the clear text, then reads the remaining stream in a
        /// single Read call of at most data.Length bytes. It returns the number of bytes that call
        /// read.
        /// </summary>
        private int ReadEncryptedData(Stream stream, byte[] data)
        {
            int num;
            for (num = stream.ReadByte(); num == 32 || num == 10 || num == 13; num = stream.ReadByte())
            {
            }
            // ReadByte has already consumed the first byte that is not whitespace; stepping back
            // one byte puts it back in the data. This and the Length use below require a seekable
            // stream.
            --stream.Position;
            int count = (int)(stream.Length - stream.Position);
            return stream.Read(data, 0, Math.Min(count, data.Length));
        }

        /// <summary>
        /// Decrypts length bytes of rawData starting at index. The key evolves as r = (cipher + r)
        /// * 52845 + 22719, and each plain byte is cipher XOR (r &gt;&gt; 8). The first startIndex
        /// plain bytes are dropped, so a 10-byte input with startIndex 4 gives a 6-byte result. A
        /// negative startIndex copies the bytes unchanged.
        /// </summary>
        private byte[] Decrypt(byte[] rawData, int index, int length, int key, int startIndex)
        {
            // An out-of-range start index yields an empty result instead of reading outside the
            // array.
            if (index < 0 || index > rawData.Length)
            {
                index = 0;
                length = 0;
            }
            else
            {
                // Clamps length to the bytes available. Example: index 3, length 100, and a
                // 50-byte array give length 47.
                length = Math.Max(0, Math.Min(length, rawData.Length - index));
            }

            // Allocate buffer for the decrypted data.
            byte[] numArray = (byte[])null;
            if (startIndex >= 0)
            {
                numArray = new byte[Math.Max(0, length - startIndex)];
            }
            else
            {
                numArray = new byte[length];
                Buffer.BlockCopy((Array)rawData, index, (Array)numArray, 0, length);
            }
            if (startIndex >= 0)
            {
                // num3 is never masked to 16 bits, but only its low 16 bits reach the output. The
                // byte cast keeps bits 8–15 of num3 >> 8, and both the multiply-add and unchecked
                // long overflow preserve the value modulo 65536.
                int num1 = 52845;
                int num2 = 22719;
                long num3 = (long)key;
                // Decrypt font data.
                for (int i = index; i < index + length; ++i)
                {
                    // Bytes still inside the dropped prefix advance the key but are not written.
                    if (i - index >= startIndex)
                        numArray[i - index - startIndex] = (byte)((long)rawData[i] ^ num3 >> 8);
                    // The key is updated from the encrypted byte rawData[i], not from the
                    // decrypted byte, so each output byte depends on all the cipher bytes before
                    // it.
                    num3 = ((long)rawData[i] + num3) * (long)num1 + (long)num2;
                }
            }
            return numArray;
        }

        /// <summary>
        /// Searches data for pattern using a bad-character shift table and returns the index where
        /// the match starts, or -1. Example: "ab" in "xxab" builds shifts a=1, b=0 and 2 for every
        /// other byte. The first comparison fails on 'x' and moves end to 4, the next two
        /// comparisons match, and the result is 2.
        /// </summary>
        private int FindPattern(byte[] data, int offset, int length, string pattern)
        {
            // Preprocess pattern for later use in search.
            // Algorithm used for preprocessing is based on the http://en.wikipedia.org/wiki/Boyer%E2%80%93Moore_string_search_algorithm

            // First determine max delta for all characters in the alphabet.
            for (int index = 0; index < 256; ++index)
                this.symbolicValueLength[index] = pattern.Length;

            // Change deltas for characters in the pattern.
            for (int index = 1; index <= pattern.Length; ++index)
                this.symbolicValueLength[(int)pattern[index - 1]] = pattern.Length - index;

            // Initialize the data index and the pattern index.
            int end = pattern.Length;
            // The search always begins at the start of data; the offset and length arguments do
            // not bound it.
            int patternIndex = pattern.Length;

            // Search for the pattern in the data buffer.
            // Algorithm used for search is based on the http://en.wikipedia.org/wiki/Boyer%E2%80%93Moore_string_search_algorithm

            do
            {
                // Compares from the pattern's last character backwards. When every character has
                // matched, end has been pulled back to the first byte of the match.
                if ((int)data[end - 1] == (int)pattern[patternIndex - 1])
                {
                    // Characters are equal.
                    // Move to next character.
                    --end;
                    // When patternIndex reaches 0, the whole pattern has matched and the loop
                    // condition ends the search.
                    --patternIndex;
                }
                else
                {
                    // Characters are not equal, pattern not found at the current position, move further.
                    if (pattern.Length - patternIndex + 1 > symbolicValueLength[(int)data[end - 1]])
                        end += pattern.Length - patternIndex + 1;
                    else
                        end += symbolicValueLength[(int)data[end - 1]];
                    // Start with the last character in the pattern and data.
                    patternIndex = pattern.Length;
                }
            }
            // Loop until the pattern is found or the end of the buffer is reached.
            while (patternIndex >= 1 && end <= data.Length);

            // end is also the returned match start, so the exit is classified by comparing it with
            // the buffer length.
            if (end >= data.Length)
            {
                // End of data reached, the pattern is not found.
                return -1;
            }
            else
            {
                // Return position of the found pattern.
                return end;
            }
        }

        /// <summary>
        /// Skips spaces, CRs and LFs, then copies bytes until the next such byte or until length,
        /// and returns the index just past the token. Tabs are not treated as separators.
        /// bytesWritten is 0 when only whitespace remained.
        /// </summary>
        private int ReadToken(byte[] data, int index, int length, byte[] buffer, out int bytesWritten)
        {
            bytesWritten = 0;
            while (index < length && ((int)data[index] == 32 || (int)data[index] == 13 || (int)data[index] == 10))
                ++index;
            while (index < length && ((int)data[index] != 32 && (int)data[index] != 13) && (int)data[index] != 10)
            {
                // Bytes beyond the buffer are dropped, but the index still moves past the whole
                // token, so the caller keeps its place in the data.
                if (bytesWritten < buffer.Length)
                {
                    buffer[bytesWritten] = data[index];
                    ++bytesWritten;
                }
                ++index;
            }
            return index;
        }

        /// <summary>
        /// Reads one token the same way ReadToken does and converts it as a decimal number,
        /// treating each byte as a digit by subtracting 48. Example: "123" gives 3·1 + 2·10 + 1·100
        /// = 123. An empty token gives 0, and there is no sign handling.
        /// </summary>
        private int ReadInteger(byte[] data, int index, int length, byte[] buffer, out int value)
        {
            int count = 0;
            while (index < length && ((int)data[index] == 32 || (int)data[index] == 13 || (int)data[index] == 10))
                ++index;
            while (index < length && ((int)data[index] != 32 && (int)data[index] != 13 && (int)data[index] != 10))
            {
                if (count < buffer.Length)
                {
                    buffer[count] = data[index];
                    ++count;
                }
                ++index;
            }
            value = 0;
            // count becomes the index of the last copied byte, so the conversion runs from the
            // least significant digit upwards.
            --count;
            int num = 1;
            for (; count >= 0; --count)
            {
                value += ((int)buffer[count] - 48) * num;
                num *= 10;
            }
            return index;
        }

        /// <summary>
        /// Reads numbers after an optional opening character until a token ends with the closing
        /// character chr. Example: "[0.001 0 0 0.001 0 0]" gives six values; the last token "0]" is
        /// stripped to "0", which sets the stop flag.
        /// </summary>
        private double[] ReadNumberArray(byte[] data, int counter, int length, char start, char chr)
        {
            List<double> doubleList = new List<double>();
            int buffer_length = 0;
            double result = 0.0;
            bool flag = false;

            // Skip white-spaces.
            while (counter < length && ((int)data[counter] == 32 || (int)data[counter] == 13 || (int)data[counter] == 10))
                ++counter;

            // If only whitespace remains, an empty array is returned and callers leave their
            // defaults in place.
            if (counter < length)
            {
                // Skip '[' or '{'.
                if ((int)data[counter] == (int)start)
                    ++counter;

                do
                {
                    // Read next command or number from font data.
                    counter = this.ReadToken(data, counter, length, this.tempBuffer, out buffer_length);

                    // Check for end of data.
                    if (buffer_length != 0 && counter < length)
                    {
                        // Check for end of matrix.
                        if ((int)this.tempBuffer[buffer_length - 1] == (int)chr)
                        {
                            // Decrement buffer length to remove ']' or '}'.
                            --buffer_length;
                            // A closing character standing alone as its own token ends the array
                            // without adding a value.
                            if (buffer_length == 0)
                                break;

                            // Stop processing input.
                            flag = true;
                        }

                        // Convert matrix value from string to double.
                        double.TryParse(Encoding.UTF8.GetString(this.tempBuffer, 0, buffer_length), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out result);

                        // TryParse leaves result at 0 when a token does not parse, so a bad token
                        // is added as 0 and not skipped.
                        doubleList.Add(result);
                    }
                    else
                        break;
                }
                while (!flag);
            }
            return doubleList.ToArray();
        }

        private bool TokenEquals(byte[] tempBuffer, int bufferLen, string strToMatch)
        {
            // Compares raw bytes with string characters one by one, so it matches single-byte
            // characters exactly; any length difference is an immediate mismatch.
            if (bufferLen != strToMatch.Length)
                return false;
            for (int index = 0; index < bufferLen; ++index)
            {
                if ((int)tempBuffer[index] != (int)strToMatch[index])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Searches the clear text for three markers independently, so any of them may be missing.
        /// The matrix marker needs at least six numbers, the bounding-box marker at least four
        /// (which go into generatorEnabled), and the encoding marker is followed by either a single
        /// named token or a list of code/name pairs.
        /// </summary>
        private void ParseClearText(byte[] data, int length)
        {
            int bufferLen = 0;
            int j = 0;
            int index1 = this.FindPattern(data, 0, length, PathAttribute.UpdateGroup(44415));
            if (index1 != -1)
            {
                // Reading starts just past the marker text, so the marker itself is not taken as a
                // number.
                double[] numArray = this.ReadNumberArray(data, index1 + PathAttribute.UpdateGroup(44415).Length, length, '[', ']');
                if (numArray.Length >= 6)
                    this.fontMatrix = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
            }
            int index2 = this.FindPattern(data, 0, length, PathAttribute.UpdateGroup(44438));
            if (index2 != -1)
            {
                double[] numArray = this.ReadNumberArray(data, index2 + PathAttribute.UpdateGroup(44438).Length, length, '[', ']');
                if (numArray.Length >= 4)
                    this.generatorEnabled = new BoundingBox(numArray[0], numArray[1], numArray[2], numArray[3]);
            }
            int offset1 = this.FindPattern(data, 0, length, PathAttribute.UpdateGroup(44457));
            if (offset1 != -1)
            {
                j = this.ReadToken(data, offset1 + PathAttribute.UpdateGroup(44457).Length, length, this.tempBuffer, out bufferLen);
                int num1 = -1;
                int num2 = 0;
                // When this token matches, the font declares a fixed encoding and both tables keep
                // their defaults.
                this.isForced = this.TokenEquals(this.tempBuffer, bufferLen, PathAttribute.UpdateGroup(44476));
                if (!this.isForced)
                {
                    int result = 0;
                    int.TryParse(Encoding.UTF8.GetString(this.tempBuffer, 0, bufferLen), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out result);
                    // A count of zero or less, or a count that does not parse, leaves the tables
                    // untouched; the count's value does not limit how many entries are then read.
                    if (result > 0)
                    {
                        // A state machine: num1 is -1 while it waits for the UpdateGroup(44509)
                        // token, 1 when it expects a code, and 2 when it expects a name. Example:
                        // that token, then 65, then /A sets entry 65 of both tables to "A". The
                        // scan ends at the UpdateGroup(44516) token or at the end of the data.
                        while (true)
                        {
                            j = this.ReadToken(data, j, length, tempBuffer, out bufferLen);
                            if (bufferLen != 0 && j < length)
                            {
                                if (this.TokenEquals(tempBuffer, bufferLen, PathAttribute.UpdateGroup(44509)))
                                {
                                    num1 = 1;
                                }
                                else
                                {
                                    // If the code fails to parse, the state stays 1 and the next
                                    // token is tried as the code.
                                    if (num1 == 1)
                                    {
                                        if (int.TryParse(Encoding.UTF8.GetString(tempBuffer, 0, bufferLen), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out num2))
                                            num1 = 2;
                                    }
                                    else
                                    {
                                        if (num1 == 2)
                                        {
                                            string str = Encoding.UTF8.GetString(tempBuffer, 0, bufferLen);
                                            // Codes outside 0–255 are ignored, but the state still
                                            // resets so the next entry starts cleanly.
                                            if (num2 >= 0 && num2 < this.builtInEncoding.Length && num2 < this.standardEncoding.Length)
                                            {
                                                // Substring(1) drops the token's first character, so
                                                // /A stores A; a one-character token stores an empty
                                                // name.
                                                this.builtInEncoding[num2] = str.Substring(1);
                                                this.standardEncoding[num2] = str.Substring(1);
                                            }
                                            num1 = -1;
                                        }
                                        else
                                        {
                                            if (TokenEquals(tempBuffer, bufferLen, PathAttribute.UpdateGroup(44516)))
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Finds the leading-byte marker in the decrypted data and reads the number that starts six
        /// bytes past the match start.
        /// </summary>
        private void ParseLeadingByteCount(byte[] data, int length)
        {
            int bufferLen = 0;
            int index = FindPattern(data, 0, length, PathAttribute.UpdateGroup(44533));
            if (index == -1)
                return;
            int counter = index + 6;
            int writtenCount = this.ReadToken(data, counter, length, this.tempBuffer, out bufferLen);
            // TryParse writes its out argument whether or not it succeeds, so a token that does
            // not parse sets leadingByteCount to 0, not back to 4.
            if (bufferLen > 0)
                int.TryParse(Encoding.UTF8.GetString(this.tempBuffer, 0, bufferLen), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out this.leadingByteCount);
        }

        /// <summary>
        /// Finds the subroutine marker, reads the subroutine count from six bytes past the match
        /// start, then scans forward to the first UpdateGroup(44509) token. It then reads that many
        /// entries in sequence with ReadSubroutine.
        /// </summary>
        private void ParseSubroutines(byte[] data, int length)
        {
            int bufferLen1 = 0;
            int index = FindPattern(data, 0, length, PathAttribute.UpdateGroup(44546));
            if (index == -1)
                return;
            int offset = index + 6;
            // bufferLen1 receives the parsed subroutine count, not a buffer length.
            int counter = ReadInteger(data, offset, length, this.tempBuffer, out bufferLen1);
            int bufferLen2 = 0;
            bool flag = false;
            do
            {
                counter = this.ReadToken(data, counter, length, this.tempBuffer, out bufferLen2);
                if (bufferLen2 != 0 && counter < length)
                    flag = this.TokenEquals(this.tempBuffer, bufferLen2, PathAttribute.UpdateGroup(44509));
                else
                    break;
            }
            while (!flag);
            if (!flag)
                return;
            // Steps back three bytes from where the matched token ended, so the first
            // ReadSubroutine call starts its token read there and sees that token again.
            int valuesAvailable = counter - 3;
            // Each call advances valuesAvailable through the ref argument. A call that returns
            // early leaves the position wherever it stopped, and the later calls continue from
            // there.
            for (int index1 = 0; index1 < bufferLen1; ++index1)
                this.ReadSubroutine(data, length, ref valuesAvailable);
        }

        /// <summary>
        /// Reads one entry in the order: UpdateGroup(44509) token, subroutine number, byte length,
        /// one token, one separator byte, then the encrypted bytes. It stores the decrypted result
        /// under that number and moves to the next line break. Example: number 5, length 20 and a
        /// leading-byte count of 4 store a 16-byte program under 5.
        /// </summary>
        private void ReadSubroutine(byte[] data, int length, ref int valuesAvailable)
        {
            int bufferLen1 = 0;
            valuesAvailable = ReadToken(data, valuesAvailable, length, this.tempBuffer, out bufferLen1);
            if (bufferLen1 == 0 || valuesAvailable >= length)
                return;
            if (!this.TokenEquals(this.tempBuffer, bufferLen1, PathAttribute.UpdateGroup(44509)))
                return;
            int bufferLen2 = 0;
            // bufferLen2 receives the subroutine number used as the dictionary key.
            valuesAvailable = this.ReadInteger(data, valuesAvailable, length, this.tempBuffer, out bufferLen2);
            if (bufferLen2 < 0)
                return;
            int bufferLen3 = 0;
            // bufferLen3 receives the length of the encrypted bytes; a length of zero or less ends
            // this entry.
            valuesAvailable = this.ReadInteger(data, valuesAvailable, length, this.tempBuffer, out bufferLen3);
            if (bufferLen3 <= 0)
                return;
            valuesAvailable = this.ReadToken(data, valuesAvailable, length, this.tempBuffer, out bufferLen1);
            // Skips the single separator byte after the token; the encrypted bytes begin right
            // after it.
            ++valuesAvailable;
            // Each subroutine has its own key stream starting from 4330, and its leading bytes are
            // dropped; Decrypt clamps the length if the entry runs past the buffer.
            byte[] data1 = this.Decrypt(data, valuesAvailable, bufferLen3, 4330, this.leadingByteCount);
            this.subrsDictionary[bufferLen2] = data1;
            valuesAvailable += bufferLen3;
            // Moves past the binary block and any trailing token to the next CR or LF, where the
            // next entry's token read begins.
            while (valuesAvailable < length && (int)data[valuesAvailable] != 10 && (int)data[valuesAvailable] != 13)
                ++valuesAvailable;
        }

        /// <summary>
        /// Finds the glyph-program marker, reads the count from twelve bytes past the match start,
        /// then moves to the first '/' byte. It then reads that many entries in sequence with
        /// ReadCharString.
        /// </summary>
        private void ParseCharStrings(byte[] data, int length)
        {
            int bufferLen = 0;
            int index1 = this.FindPattern(data, 0, length, PathAttribute.UpdateGroup(44559));
            if (index1 == -1)
                return;
            int offset = index1 + 12;
            int index2 = this.ReadInteger(data, offset, length, this.tempBuffer, out bufferLen);
            // Each glyph entry starts with a name token beginning with byte 47, so the scan skips
            // to the first one.
            while (index2 < length && (int)data[index2] != 47)
                ++index2;
            // bufferLen holds the glyph count read above; each iteration reads one entry.
            for (int routineIndex = 0; routineIndex < bufferLen; ++routineIndex)
                this.ReadCharString(data, length, ref index2);
        }

        private void ReadCharString(byte[] data, int length, ref int valuesAvailable)
        {
            // An entry must start exactly at a '/' byte. Otherwise the method returns without
            // moving, so all the remaining iterations of ParseCharStrings return here too.
            if (valuesAvailable >= data.Length || (int)data[valuesAvailable] != 47)
                return;
            int bufferLen1 = 0;
            valuesAvailable = this.ReadToken(data, valuesAvailable, length, this.tempBuffer, out bufferLen1);
            string str = Encoding.UTF8.GetString(this.tempBuffer, 0, bufferLen1);
            // The leading '/' is removed, so the dictionary key is the bare glyph name.
            string charName = str.Substring(1);
            int bufferLen2 = 0;
            // bufferLen2 receives the byte length of the encrypted glyph program.
            valuesAvailable = this.ReadInteger(data, valuesAvailable, length, this.tempBuffer, out bufferLen2);
            if (bufferLen2 < 0)
                return;
            valuesAvailable = this.ReadToken(data, valuesAvailable, length, this.tempBuffer, out bufferLen1);
            // Skips the single separator byte after the token that follows the length.
            ++valuesAvailable;
            // Uses the same per-program key and leading-byte count as the subroutines, so the
            // stored program excludes the dropped prefix.
            byte[] data1 = this.Decrypt(data, valuesAvailable, bufferLen2, 4330, this.leadingByteCount);
            this.charStringsDictionary[charName] = data1;
            valuesAvailable += bufferLen2;
            // Reads the token that closes the entry, then skips whitespace so the position lands
            // on the next entry's '/'.
            valuesAvailable = this.ReadToken(data, valuesAvailable, length, this.tempBuffer, out bufferLen1);
            while (valuesAvailable < length && ((int)data[valuesAvailable] == 32 || (int)data[valuesAvailable] == 13 || (int)data[valuesAvailable] == 10))
                ++valuesAvailable;
        }

        #endregion
    }
}
