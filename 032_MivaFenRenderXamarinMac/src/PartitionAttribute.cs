/*
 * Loads a Type 1 style font program from a stream and exposes its glyph programs, subroutines and
 * code-to-name tables through the converter base class. BuildNode drives the work. It reads the
 * cleartext header up to the eexec marker and reads the rest of the stream. It decrypts that rest,
 * then takes FontMatrix, FontBBox and /Encoding from the header and /lenIV, /Subrs and
 * /CharStrings from the decrypted text. All tokenizing shares one 1024-byte scratch buffer and
 * treats only space, CR and LF as whitespace. The byte lookups return null until BuildNode has
 * filled their dictionaries.
 */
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

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the parse state for one font. The constructor fills the two code-to-name tables before
    /// any parsing, so that the /Encoding entries read by BuildNode can overwrite single slots.
    /// </summary>
    internal class PartitionAttribute : ControlConverter
    {
        #region Private Properties

        /// <summary>
        /// Set by CopyAssistant, and true only when the token after /Encoding is exactly the text
        /// 256.
        /// </summary>
        private bool categoryID;
        /// <summary>
        /// Replaced only when FontMatrix yields at least six numbers. BuildNode derives pathID from
        /// its M11.
        /// </summary>
        private PdfMatrix previousLine = new PdfMatrix();
        /// <summary>
        /// Scratch token buffer that every tokenizer writes into, so each call overwrites the
        /// previous token. Most methods have a parameter with the same name, which is why the field
        /// is reached as this.previousFilter.
        /// </summary>
        private byte[] previousFilter = new byte[1024];
        private string[] captionLength;
        private string[] firstPropStore;
        /// <summary>
        /// Number of leading plaintext bytes dropped from each decrypted subroutine or charstring.
        /// It defaults to 4, /lenIV overrides it, and a negative value makes NavigateActivator copy
        /// the bytes without decrypting them.
        /// </summary>
        private int valuesCollection = 4;
        /// <summary>
        /// Shift table for RebuildTemplate, indexed by byte value and rebuilt on every search.
        /// </summary>
        private int[] addressToken = new int[256];
        /// <summary>
        /// Subroutine index to decrypted bytes, filled by SearchQueue and read by ClearOptions.
        /// </summary>
        private Dictionary<int, byte[]> firstName = new Dictionary<int, byte[]>();
        /// <summary>
        /// Glyph name (without the leading slash) to decrypted charstring bytes, filled by
        /// FindEmulator.
        /// </summary>
        private Dictionary<string, byte[]> idPosition = new Dictionary<string, byte[]>();
        private OtfEncodingRecordTable[] propStorePosition;
        #endregion

        #region Public Methods

        internal PartitionAttribute() : base()
        {
            // nextCaption is set before the tables are built. Both name tables must exist before
            // BuildNode runs, because CopyAssistant writes /Encoding entries into them.
            nextCaption = MethodCollection.firstValues;
            RegisterStub();
            FindTreeNode();
        }
        #endregion

        #region Internal Methods

        internal bool ToggleMenu => categoryID;

        internal override string[] TestDisk => firstPropStore;

        internal override OtfEncodingRecordTable[] SortStore => propStorePosition;

        /// <summary>
        /// Sniffs the first 24 bytes, decoded as UTF-8, and returns true when they contain the text
        /// OTTO. The stream is left advanced by the bytes read, so the caller must reposition it. A
        /// short read leaves the unread header bytes as zero.
        /// </summary>
        internal static bool ProcessAction(System.IO.Stream previousFilter)
        {
            byte[] header = new byte[24];
            previousFilter.Read(header, 0, header.Length);

            string text = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);

            if (text.IndexOf(@"OTTO") != -1)
            {
                return true;
            }

            if (text.IndexOf(@"\x00\x01\x00\x00\x00") != -1)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void RegisterStub()
        {
          // Fixed code-to-glyph-name table. Every code starts as .notdef and only the listed codes
          // get names. CopyAssistant may later overwrite single entries with names from the font's
          // own /Encoding.
          firstPropStore = new string[256];
          for (int index = 0; index < firstPropStore.Length; index++) firstPropStore[index] = ".notdef";
          firstPropStore[32] = "space";
          firstPropStore[33] = "exclam";
          firstPropStore[34] = "quotedbl";
          firstPropStore[35] = "numbersign";
          firstPropStore[36] = "dollar";
          firstPropStore[37] = "percent";
          firstPropStore[38] = "ampersand";
          firstPropStore[39] = "quotesingle";
          firstPropStore[40] = "parenleft";
          firstPropStore[41] = "parenright";
          firstPropStore[42] = "asterisk";
          firstPropStore[43] = "plus";
          firstPropStore[44] = "comma";
          firstPropStore[45] = "hyphen";
          firstPropStore[46] = "period";
          firstPropStore[47] = "slash";
          firstPropStore[48] = "zero";
          firstPropStore[49] = "one";
          firstPropStore[50] = "two";
          firstPropStore[51] = "three";
          firstPropStore[52] = "four";
          firstPropStore[53] = "five";
          firstPropStore[54] = "six";
          firstPropStore[55] = "seven";
          firstPropStore[56] = "eight";
          firstPropStore[57] = "nine";
          firstPropStore[58] = "colon";
          firstPropStore[59] = "semicolon";
          firstPropStore[60] = "less";
          firstPropStore[61] = "equal";
          firstPropStore[62] = "greater";
          firstPropStore[63] = "question";
          firstPropStore[64] = "at";
          firstPropStore[65] = "A";
          firstPropStore[66] = "B";
          firstPropStore[67] = "C";
          firstPropStore[68] = "D";
          firstPropStore[69] = "E";
          firstPropStore[70] = "F";
          firstPropStore[71] = "G";
          firstPropStore[72] = "H";
          firstPropStore[73] = "I";
          firstPropStore[74] = "J";
          firstPropStore[75] = "K";
          firstPropStore[76] = "L";
          firstPropStore[77] = "M";
          firstPropStore[78] = "N";
          firstPropStore[79] = "O";
          firstPropStore[80] = "P";
          firstPropStore[81] = "Q";
          firstPropStore[82] = "R";
          firstPropStore[83] = "S";
          firstPropStore[84] = "T";
          firstPropStore[85] = "U";
          firstPropStore[86] = "V";
          firstPropStore[87] = "W";
          firstPropStore[88] = "X";
          firstPropStore[89] = "Y";
          firstPropStore[90] = "Z";
          firstPropStore[91] = "bracketleft";
          firstPropStore[92] = "backslash";
          firstPropStore[93] = "bracketright";
          firstPropStore[94] = "asciicircum";
          firstPropStore[95] = "underscore";
          firstPropStore[96] = "grave";
          firstPropStore[97] = "a";
          firstPropStore[98] = "b";
          firstPropStore[99] = "c";
          firstPropStore[100] = "d";
          firstPropStore[101] = "e";
          firstPropStore[102] = "f";
          firstPropStore[103] = "g";
          firstPropStore[104] = "h";
          firstPropStore[105] = "i";
          firstPropStore[106] = "j";
          firstPropStore[107] = "k";
          firstPropStore[108] = "l";
          firstPropStore[109] = "m";
          firstPropStore[110] = "n";
          firstPropStore[111] = "o";
          firstPropStore[112] = "p";
          firstPropStore[113] = "q";
          firstPropStore[114] = "r";
          firstPropStore[115] = "s";
          firstPropStore[116] = "t";
          firstPropStore[117] = "u";
          firstPropStore[118] = "v";
          firstPropStore[119] = "w";
          firstPropStore[120] = "x";
          firstPropStore[121] = "y";
          firstPropStore[122] = "z";
          firstPropStore[123] = "braceleft";
          firstPropStore[124] = "bar";
          firstPropStore[125] = "braceright";
          firstPropStore[126] = "asciitilde";
          firstPropStore[161] = "exclamdown";
          firstPropStore[162] = "cent";
          firstPropStore[163] = "sterling";
          firstPropStore[164] = "fraction";
          firstPropStore[165] = "yen";
          firstPropStore[166] = "florin";
          firstPropStore[167] = "section";
          firstPropStore[168] = "currency";
          firstPropStore[169] = "quotesingle";
          firstPropStore[170] = "quotedblleft";
          firstPropStore[171] = "guillemotleft";
          firstPropStore[172] = "guilsinglleft";
          firstPropStore[173] = "guilsinglright";
          firstPropStore[174] = "fi";
          firstPropStore[175] = "fl";
          firstPropStore[177] = "endash";
          firstPropStore[178] = "dagger";
          firstPropStore[179] = "daggerdbl";
          firstPropStore[180] = "periodcentered";
          firstPropStore[182] = "paragraph";
          firstPropStore[183] = "bullet";
          firstPropStore[184] = "quotesinglbase";
          firstPropStore[185] = "quotedblbase";
          firstPropStore[186] = "quotedblright";
          firstPropStore[187] = "guillemotright";
          firstPropStore[188] = "ellipsis";
          firstPropStore[189] = "perthousand";
          firstPropStore[191] = "questiondown";
          firstPropStore[193] = "grave";
          firstPropStore[194] = "acute";
          firstPropStore[195] = "circumflex";
          firstPropStore[196] = "tilde";
          firstPropStore[197] = "macron";
          firstPropStore[198] = "breve";
          firstPropStore[199] = "dotaccent";
          firstPropStore[200] = "dieresis";
          firstPropStore[202] = "ring";
          firstPropStore[203] = "cedilla";
          firstPropStore[205] = "hungarumlaut";
          firstPropStore[206] = "ogonek";
          firstPropStore[207] = "caron";
          firstPropStore[208] = "emdash";
          firstPropStore[225] = "AE";
          firstPropStore[227] = "ordfeminine";
          firstPropStore[232] = "Lslash";
          firstPropStore[233] = "Oslash";
          firstPropStore[234] = "OE";
          firstPropStore[235] = "ordmasculine";
          firstPropStore[241] = "ae";
          firstPropStore[245] = "dotlessi";
          firstPropStore[248] = "lslash";
          firstPropStore[249] = "oslash";
          firstPropStore[250] = "oe";
          firstPropStore[251] = "germandbls";
        }
        private void FindTreeNode()
        {
          // Builds a second, separate array with the same initial content as firstPropStore.
          // CopyAssistant writes each /Encoding entry into both arrays, and LoadContext reads this
          // one.
          captionLength = new string[256];
          for (int index = 0; index < captionLength.Length; index++) captionLength[index] = ".notdef";
          captionLength[32] = "space";
          captionLength[33] = "exclam";
          captionLength[34] = "quotedbl";
          captionLength[35] = "numbersign";
          captionLength[36] = "dollar";
          captionLength[37] = "percent";
          captionLength[38] = "ampersand";
          captionLength[39] = "quotesingle";
          captionLength[40] = "parenleft";
          captionLength[41] = "parenright";
          captionLength[42] = "asterisk";
          captionLength[43] = "plus";
          captionLength[44] = "comma";
          captionLength[45] = "hyphen";
          captionLength[46] = "period";
          captionLength[47] = "slash";
          captionLength[48] = "zero";
          captionLength[49] = "one";
          captionLength[50] = "two";
          captionLength[51] = "three";
          captionLength[52] = "four";
          captionLength[53] = "five";
          captionLength[54] = "six";
          captionLength[55] = "seven";
          captionLength[56] = "eight";
          captionLength[57] = "nine";
          captionLength[58] = "colon";
          captionLength[59] = "semicolon";
          captionLength[60] = "less";
          captionLength[61] = "equal";
          captionLength[62] = "greater";
          captionLength[63] = "question";
          captionLength[64] = "at";
          captionLength[65] = "A";
          captionLength[66] = "B";
          captionLength[67] = "C";
          captionLength[68] = "D";
          captionLength[69] = "E";
          captionLength[70] = "F";
          captionLength[71] = "G";
          captionLength[72] = "H";
          captionLength[73] = "I";
          captionLength[74] = "J";
          captionLength[75] = "K";
          captionLength[76] = "L";
          captionLength[77] = "M";
          captionLength[78] = "N";
          captionLength[79] = "O";
          captionLength[80] = "P";
          captionLength[81] = "Q";
          captionLength[82] = "R";
          captionLength[83] = "S";
          captionLength[84] = "T";
          captionLength[85] = "U";
          captionLength[86] = "V";
          captionLength[87] = "W";
          captionLength[88] = "X";
          captionLength[89] = "Y";
          captionLength[90] = "Z";
          captionLength[91] = "bracketleft";
          captionLength[92] = "backslash";
          captionLength[93] = "bracketright";
          captionLength[94] = "asciicircum";
          captionLength[95] = "underscore";
          captionLength[96] = "grave";
          captionLength[97] = "a";
          captionLength[98] = "b";
          captionLength[99] = "c";
          captionLength[100] = "d";
          captionLength[101] = "e";
          captionLength[102] = "f";
          captionLength[103] = "g";
          captionLength[104] = "h";
          captionLength[105] = "i";
          captionLength[106] = "j";
          captionLength[107] = "k";
          captionLength[108] = "l";
          captionLength[109] = "m";
          captionLength[110] = "n";
          captionLength[111] = "o";
          captionLength[112] = "p";
          captionLength[113] = "q";
          captionLength[114] = "r";
          captionLength[115] = "s";
          captionLength[116] = "t";
          captionLength[117] = "u";
          captionLength[118] = "v";
          captionLength[119] = "w";
          captionLength[120] = "x";
          captionLength[121] = "y";
          captionLength[122] = "z";
          captionLength[123] = "braceleft";
          captionLength[124] = "bar";
          captionLength[125] = "braceright";
          captionLength[126] = "asciitilde";
          captionLength[161] = "exclamdown";
          captionLength[162] = "cent";
          captionLength[163] = "sterling";
          captionLength[164] = "fraction";
          captionLength[165] = "yen";
          captionLength[166] = "florin";
          captionLength[167] = "section";
          captionLength[168] = "currency";
          captionLength[169] = "quotesingle";
          captionLength[170] = "quotedblleft";
          captionLength[171] = "guillemotleft";
          captionLength[172] = "guilsinglleft";
          captionLength[173] = "guilsinglright";
          captionLength[174] = "fi";
          captionLength[175] = "fl";
          captionLength[177] = "endash";
          captionLength[178] = "dagger";
          captionLength[179] = "daggerdbl";
          captionLength[180] = "periodcentered";
          captionLength[182] = "paragraph";
          captionLength[183] = "bullet";
          captionLength[184] = "quotesinglbase";
          captionLength[185] = "quotedblbase";
          captionLength[186] = "quotedblright";
          captionLength[187] = "guillemotright";
          captionLength[188] = "ellipsis";
          captionLength[189] = "perthousand";
          captionLength[191] = "questiondown";
          captionLength[193] = "grave";
          captionLength[194] = "acute";
          captionLength[195] = "circumflex";
          captionLength[196] = "tilde";
          captionLength[197] = "macron";
          captionLength[198] = "breve";
          captionLength[199] = "dotaccent";
          captionLength[200] = "dieresis";
          captionLength[202] = "ring";
          captionLength[203] = "cedilla";
          captionLength[205] = "hungarumlaut";
          captionLength[206] = "ogonek";
          captionLength[207] = "caron";
          captionLength[208] = "emdash";
          captionLength[225] = "AE";
          captionLength[227] = "ordfeminine";
          captionLength[232] = "Lslash";
          captionLength[233] = "Oslash";
          captionLength[234] = "OE";
          captionLength[235] = "ordmasculine";
          captionLength[241] = "ae";
          captionLength[245] = "dotlessi";
          captionLength[248] = "lslash";
          captionLength[249] = "oslash";
          captionLength[250] = "oe";
          captionLength[251] = "germandbls";
        }

        /// <summary>
        /// Identity mapping: the value passed in is returned unchanged.
        /// </summary>
        internal override int DisableAssembly(int previousFilter)
        {
            return previousFilter;
        }

        protected override GlyphDefinition ResolveClient(int previousFilter, double firstValues, ExtensibleGraphicPath lockHandle)
        {
            // Delegates to a new AssemblyLayout built on this instance, passing the code and the
            // path. The double argument is not forwarded.
            AssemblyLayout nextCaption = new AssemblyLayout(this);

            return nextCaption.SearchDeployment(previousFilter, lockHandle);
        }

        /// <summary>
        /// Linear search of lockCount for the first entry equal to the given name. When the name is
        /// absent the result is 0, the same as a match at index 0.
        /// </summary>
        internal override int InsertProject(string previousFilter)
        {
            int toggleMenu = 0;

            for (int index = 0; index < lockCount.Length; index++)
            {
                if (lockCount[index] == previousFilter)
                {
                    toggleMenu = index;
                    break;
                }
            }

            return toggleMenu;
        }

        /// <summary>
        /// Maps a code to a name through lockCount and then to charstring bytes. It returns null
        /// for codes outside 0 to 255 or beyond lockCount, for a null name, or when no charstring
        /// was read under that name.
        /// </summary>
        internal byte[] DisconnectWindow(int previousFilter)
        {
            byte[] data = null;

            if (previousFilter >= 0 && previousFilter < 256 && previousFilter < lockCount.Length)
            {
                string name = lockCount[previousFilter];
                if (name != null) idPosition.TryGetValue(name, out data);
            }

            return data;
        }

        /// <summary>
        /// Same lookup as DisconnectWindow, but the name comes from captionLength, so /Encoding
        /// overrides read by CopyAssistant apply here.
        /// </summary>
        internal byte[] LoadContext(int previousFilter)
        {
            byte[] data = null;

            if (previousFilter >= 0 && previousFilter < 256)
            {
                string name = captionLength[previousFilter];
                if (name != null) idPosition.TryGetValue(name, out data);
            }

            return data;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under that index, or null when SearchQueue never
        /// stored it.
        /// </summary>
        internal byte[] ClearOptions(int previousFilter)
        {
            firstName.TryGetValue(previousFilter, out byte[] nextCaption);
            return nextCaption;
        }

        internal void BuildNode(Stream previousFilter)
        {
            // The cleartext header is limited to 16 KB. RemoveMemory stops there even if eexec was
            // not found.
            byte[] firstValues = new byte[16 * 1024];

            int headerLength = RemoveMemory(previousFilter, firstValues);

            // The rest of the stream is read into a 250 KB buffer. Anything beyond that is not
            // parsed.
            byte[] lockHandle = new byte[250 * 1024];

            int status = ExtractAddin(previousFilter, lockHandle);

            int nextPath = 0;

            // A leading byte 128 followed by 1 or 2 is treated as a 6-byte segment header, so
            // decryption starts at offset 6.
            if(lockHandle[0] == 128)
            {
                if (lockHandle[1] == 1 || lockHandle[1] == 2)
                {
                    nextPath = 6;
                }
            }

            // Decrypts with seed 55665 and drops the first 4 plaintext bytes. status is lowered by
            // the same 4 so later searches are bounded by the decrypted length.
            lockHandle = NavigateActivator(lockHandle, nextPath, status, 55665, 4);
            status -= 4;

            // Order matters. OpenDeployment must run before AttachDirectory and FormatXmlFile,
            // because both decrypt their blocks using the valuesCollection that /lenIV sets.
            CopyAssistant(firstValues, headerLength);
            OpenDeployment(lockHandle, status);
            AttachDirectory(lockHandle, status);
            FormatXmlFile(lockHandle, status);

            ExtractConnection = idPosition.Count;

            if (previousLine == null)
            {
                pathID = 1000;
            }
            else
            {
                // The reciprocal of the matrix scale is rounded to the nearest whole number. For a
                // FontMatrix of [0.001 0 0 0.001 0 0], 1 / 0.001 = 1000, plus 0.5 gives 1000.5,
                // which casts to 1000.
                pathID = (ushort)((1 / previousLine.M11) + 0.5);
            }

            // A single encoding record using WinAnsiEncoding is exposed through SortStore and also
            // stored in nodeDisposed.
            propStorePosition = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable windowButton = new OtfEncodingRecordTable();
            windowButton.PlatformID = 3;
            windowButton.EncodingID = 1;
            windowButton.Encoding = PdfFontEncoding.WinAnsiEncoding;
            propStorePosition[0] = windowButton;

            nodeDisposed = windowButton;
        }

        /// <summary>
        /// Reads one byte at a time. Each time a byte equal to 99 arrives, it checks whether the
        /// last five bytes spell eexec. The returned count is the index of that final byte, and the
        /// stream is left just after the marker, which ExtractAddin relies on.
        /// </summary>
        private int RemoveMemory(Stream previousFilter, byte[] firstValues)
        {
            int handleInfo = 0;

            while (handleInfo < firstValues.Length)
            {
                firstValues[handleInfo] = (byte)previousFilter.ReadByte();

                if (firstValues[handleInfo] == 99)
                {
                    string marker = "eexec";

                    int markerIndex = 4;

                    int i = handleInfo;

                    bool match = true;

                    for (; i >= 0 && markerIndex >= 0; i--, markerIndex--)
                    {
                        if (firstValues[i] != marker[markerIndex])
                        {
                            match = false;
                            break;
                        }
                    }

                    // A backward walk cut short by the start of the buffer leaves markerIndex
                    // above 0, so the marker is not counted as found.
                    if (markerIndex > 0) match = false;

                    if (match) break;
                }

                handleInfo++;
            }

            return handleInfo;
        }

        /// <summary>
        /// Skips space, LF and CR after the marker, then steps back one byte so the first
        /// non-whitespace byte is read again. This requires a seekable stream. It returns how many
        /// bytes were read, at most the buffer size.
        /// </summary>
        private int ExtractAddin(Stream previousFilter, byte[] firstValues)
        {
            int firstPosition;

            while (true)
            {
                firstPosition = previousFilter.ReadByte();

                if (firstPosition == 32 || firstPosition == 10 || firstPosition == 13)
                {
                    continue;
                }
                else
                {
                    break;
                }
            }

            previousFilter.Position = previousFilter.Position - 1;

            int length = (int)(previousFilter.Length - previousFilter.Position);

            return previousFilter.Read(firstValues, 0, Math.Min(length, firstValues.Length));
        }

        /// <summary>
        /// Decrypts count bytes from the start offset with the given seed and drops the first skip
        /// bytes of plaintext. For example, 23 bytes with skip 4 give 19. The start is clamped to
        /// the array length and the count to what remains. A negative skip copies the bytes
        /// unchanged.
        /// </summary>
        private byte[] NavigateActivator(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, int childManager)
        {
            byte[] result = null;

            if (firstValues < 0 || firstValues > previousFilter.Length)
            {
                firstValues = previousFilter.Length;
            }

            lockHandle = Math.Max(0, Math.Min(lockHandle, previousFilter.Length - firstValues));

            if (childManager >= 0)
            {
                result = new byte[Math.Max(0, lockHandle - childManager)];

                int multiplier = 52845;
                int addend = 22719;
                long key = nextPath;

                for (int i = firstValues; i < firstValues + lockHandle; i++)
                {
                    if (i - firstValues >= childManager)
                    {
                        // Each plaintext byte is the cipher byte XORed with bits 8 to 15 of the
                        // running key.
                        result[i - firstValues - childManager] = (byte)(previousFilter[i] ^ (key >> 8));
                    }

                    // The key is updated from the cipher byte, not the plaintext. It is never
                    // masked to 16 bits, but only bits 8 to 15 are ever used, and the low bits of
                    // sums and products, even after wraparound, depend only on the low bits of
                    // their operands, so the output is the same as with 16-bit arithmetic.
                    key = (previousFilter[i] + key) * multiplier + addend;
                }
            }
            else
            {
                result = new byte[lockHandle];
                System.Buffer.BlockCopy(previousFilter, firstValues, result, 0, lockHandle);
            }

            return result;
        }

        /// <summary>
        /// Bad-character skip search from the start of the whole array, and the start and length
        /// parameters are not used. It compares from the pattern's last character backwards and
        /// returns the index where the match begins, or -1. For example, "dup" in "a dup": 'd'
        /// against 'p' fails and the shift is 2, then p, u and d match, and the result is 2.
        /// </summary>
        private int RebuildTemplate(byte[] previousFilter, int firstValues, int lockHandle, string nextPath)
        {
            int j;

            for (int index = 0; index < 256; index++)
            {
                addressToken[index] = nextPath.Length;
            }

            int count = nextPath.Length;

            for (int i = 1; i <= nextPath.Length; i++)
            {
                addressToken[nextPath[i - 1]] = nextPath.Length - i;
            }

            j = count;

            for(int i = j; ;)
            {
                if (previousFilter[j - 1] == nextPath[i - 1])
                {
                    j--;
                    i--;
                }
                else
                {
                    // Shifting by the larger of the mismatch distance and the table value means j
                    // always moves forward, even for the pattern's last character, whose table
                    // entry is 0.
                    if (count - i + 1 > addressToken[previousFilter[j - 1]])
                    {
                        j += (count - i + 1);
                    }
                    else
                    {
                        j += addressToken[previousFilter[j - 1]];
                    }

                    i = count;
                }

                if (i < 1 || j > previousFilter.Length) break;
            }

            if (j >= previousFilter.Length)
            {
                return -1;
            }

            return j;
        }

        /// <summary>
        /// Skips leading space, CR and LF, then copies one token into the buffer and reports its
        /// length. It returns the position just after the token. A token longer than the buffer is
        /// cut at the buffer size, and the next call resumes inside it.
        /// </summary>
        private int UncheckDeployment(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, out int childManager)
        {
            int i = 0;

            for (; firstValues < lockHandle && (previousFilter[firstValues] == 32 || previousFilter[firstValues] == 13 || previousFilter[firstValues] == 10); firstValues++) ;

            for (; firstValues < lockHandle && i < nextPath.Length && (!(previousFilter[firstValues] == 32 || previousFilter[firstValues] == 13 || previousFilter[firstValues] == 10)); i++, firstValues++)
            {
                nextPath[i] = previousFilter[firstValues];
            }

            childManager = i;

            return firstValues;
        }

        /// <summary>
        /// Reads the next token like UncheckDeployment and sums its bytes as decimal digits. For
        /// example, "123" gives 3 times 1, plus 2 times 10, plus 1 times 100, which is 123. An
        /// empty token gives 0. Only the digits 0 to 9 produce a meaningful value.
        /// </summary>
        private int CloneView(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, out int childManager)
        {
            int i = 0;

            for (; firstValues < lockHandle && (previousFilter[firstValues] == 32 || previousFilter[firstValues] == 13 || previousFilter[firstValues] == 10); firstValues++) ;

            for (; firstValues < lockHandle && i < nextPath.Length && previousFilter[firstValues] != 32 && (previousFilter[firstValues] != 13 && previousFilter[firstValues] != 10); i++, firstValues++)
            {
                nextPath[i] = previousFilter[firstValues];
            }

            childManager = 0;
            i--;
            int j = 1;

            for (; i >= 0; i--)
            {
                childManager = (childManager + ((nextPath[i] - 48) * j));
                j *= 10;
            }

            return firstValues;
        }

        /// <summary>
        /// Reads numbers such as [0.001 0 0 0.001 0 0] into six doubles. An opening character is
        /// consumed only when it comes right after the whitespace. The token that ends with the
        /// closing character is the last one read.
        /// </summary>
        private double[] PublishVector(byte[] previousFilter, int firstValues, int lockHandle, char nextPath, char childManager)
        {
            List<double> values = new List<double>();

            int i = 0;
            double toggleMenu = 0;
            bool apiCall = false;

            for (; firstValues < lockHandle && (previousFilter[firstValues] == 32 || previousFilter[firstValues] == 13 || previousFilter[firstValues] == 10); firstValues++) ;

            if (firstValues < lockHandle)
            {
                if (previousFilter[firstValues] == nextPath)
                {
                    firstValues++;
                }

                do
                {
                    firstValues = UncheckDeployment(previousFilter, firstValues, lockHandle, this.previousFilter, out i);

                    if (i == 0 || firstValues >= lockHandle) break;

                    // A token such as "0]" is trimmed to "0" and ends the loop after it is added.
                    // A token that is only the closing character leaves nothing and stops without
                    // adding a value.
                    if (this.previousFilter[i - 1] == childManager)
                    {
                        i--;
                        if (i == 0) break;

                        apiCall = true;
                    }

                    // Parsing uses the invariant culture, so the decimal point is always a period.
                    // A token that fails to parse is added as 0.
                    double.TryParse(System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out toggleMenu);

                    values.Add(toggleMenu);
                }
                while (apiCall == false);
            }

            return values.ToArray();
        }

        /// <summary>
        /// True only when the buffered token has exactly the string's length and the same bytes.
        /// </summary>
        private bool ViewAction(byte[] previousFilter, int firstValues, string lockHandle)
        {
            if (firstValues != lockHandle.Length)
            {
                return false;
            }

            for (int i = 0; i < firstValues; i++)
            {
                if (previousFilter[i] != lockHandle[i])
                {
                    return false;
                }
            }

            return true;
        }

        private void CopyAssistant(byte[] previousFilter, int firstValues)
        {
            int length = 0;
            int protocolCatalog = 0;
            // Searches only the cleartext header. Each value is read from just past the keyword,
            // because RebuildTemplate returns where the keyword starts.
            int i = RebuildTemplate(previousFilter, 0, firstValues, @"FontMatrix");

            if (i != -1)
            {
                double[] lockHandle = PublishVector(previousFilter, i + @"FontMatrix".Length, firstValues, '[', ']');

                if (lockHandle.Length >= 6)
                {
                    previousLine = new PdfMatrix(lockHandle[0], lockHandle[1], lockHandle[2], lockHandle[3], lockHandle[4], lockHandle[5]);
                }
            }

            i = RebuildTemplate(previousFilter, 0, firstValues, @"FontBBox");

            if (i != -1)
            {
                double[] lockHandle = PublishVector(previousFilter, i + @"FontBBox".Length, firstValues, '[', ']');

                if (lockHandle.Length >= 4)
                {
                    colorDisposed = new BoundingBox(lockHandle[0], lockHandle[1], lockHandle[2], lockHandle[3]);
                }
            }

            i = RebuildTemplate(previousFilter, 0, firstValues, @"/Encoding");

            if (i != -1)
            {
                protocolCatalog = UncheckDeployment(previousFilter, i + @"/Encoding".Length, firstValues, this.previousFilter, out length);
                int state = -1;
                int code = 0;

                // A token of exactly 256 sets ToggleMenu and skips the entry scan. Entries are
                // read only when the token is another positive integer, and a non-numeric token
                // parses to 0 and is skipped too.
                categoryID = ViewAction(this.previousFilter, length, "256");

                if (categoryID == false)
                {
                    int toggleMenu = 0;
                    int.TryParse(System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out toggleMenu);

                    if (toggleMenu > 0)
                    {
                        while (true)
                        {
                            protocolCatalog = UncheckDeployment(previousFilter, protocolCatalog, firstValues, this.previousFilter, out length);

                            if (length == 0 || protocolCatalog >= firstValues)
                            {
                                break;
                            }

                            // Small state machine over the tokens of lines like "dup 65 /A put".
                            // The token dup moves it to state 1, a parsed integer code moves it to
                            // state 2, and the next token, with its leading slash removed, is
                            // stored for that code in both name tables. If the code fails to
                            // parse, the state stays at 1 and the next token is tried as the code.
                            if (ViewAction(this.previousFilter, length, "dup"))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                string name = System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, length);
                                if (code >= 0 && code < firstPropStore.Length && code < captionLength.Length)
                                {
                                    firstPropStore[code] = name.Substring(1);
                                    captionLength[code] = name.Substring(1);
                                }
                                state = -1;
                            }
                            else
                            {
                                // Outside an entry, the token readonly ends the scan. Other
                                // tokens, such as put, are ignored.
                                if (ViewAction(this.previousFilter, length, "readonly"))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OpenDeployment(byte[] previousFilter, int firstValues)
        {
            int i = RebuildTemplate(previousFilter, 0, firstValues, @"/lenIV");

            if (i == -1)
            {
                return;
            }

            // Adding 6 steps past the keyword /lenIV. When no number follows, the default of 4 is
            // kept.
            i = (i + 6);
            int lockHandle = 0;
            int protocolCatalog = UncheckDeployment(previousFilter, i, firstValues, this.previousFilter, out lockHandle);

            if (lockHandle > 0)
            {
                int.TryParse(System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, lockHandle), NumberStyles.Float, CultureInfo.InvariantCulture, out valuesCollection);
            }
        }

        private void AttachDirectory(byte[] previousFilter, int firstValues)
        {
            int i = RebuildTemplate(previousFilter, 0, firstValues, @"/Subrs");

            if (i == -1)
            {
                return;
            }

            i = (i + @"/Subrs".Length);
            int j = 0;
            // The number after /Subrs is how many entries SearchQueue will read.
            i = CloneView(previousFilter, i, firstValues, this.previousFilter, out j);

            int length = 0;
            bool match = false;

            for (; ; )
            {
                i = UncheckDeployment(previousFilter, i, firstValues, this.previousFilter, out length);

                if (length == 0 || i >= firstValues)
                {
                    break;
                }

                match = ViewAction(this.previousFilter, length, "dup");

                if (match)
                {
                    break;
                }
            }

            if (match == true)
            {
                // i is just after the first dup token, so stepping back 3 places it at the start
                // of dup, which lets SearchQueue read that token again.
                i -= 3;

                for (int index = 0; index < j; index++)
                {
                    SearchQueue(previousFilter, firstValues, ref i);
                }
            }
        }

        /// <summary>
        /// Reads one entry of the form "dup index length marker", followed by the binary bytes. It
        /// decrypts the bytes with seed 4330, dropping valuesCollection leading bytes, and stores
        /// them under the index. It then skips to the end of the line. If the first token is not
        /// dup, it returns without storing anything.
        /// </summary>
        private void SearchQueue(byte[] previousFilter, int firstValues, ref int lockHandle)
        {
            int toggleMenu = 0;

            lockHandle = UncheckDeployment(previousFilter, lockHandle, firstValues, this.previousFilter, out toggleMenu);

            if (toggleMenu == 0 || lockHandle >= firstValues)
            {
                return;
            }

            if (!ViewAction(this.previousFilter, toggleMenu, "dup"))
            {
                return;
            }

            int apiID = 0;
            lockHandle = CloneView(previousFilter, lockHandle, firstValues, this.previousFilter, out apiID);

            if (apiID >= 0)
            {
                int data = 0;
                lockHandle = CloneView(previousFilter, lockHandle, firstValues, this.previousFilter, out data);

                if (data > 0)
                {
                    lockHandle = UncheckDeployment(previousFilter, lockHandle, firstValues, this.previousFilter, out toggleMenu);
                    // The marker token is read and discarded. The extra 1 skips the single
                    // separator byte before the binary data, which may itself look like whitespace
                    // and so cannot be left to the tokenizer.
                    lockHandle = lockHandle + 1;

                    byte[] response = NavigateActivator(previousFilter, lockHandle, data, 4330, valuesCollection);
                    firstName[apiID] = response;

                    lockHandle = lockHandle + data;

                    // Skips any trailing tokens on the same line, such as put, so the next call
                    // begins at the line break.
                    while (lockHandle < firstValues && previousFilter[lockHandle] != 10 && previousFilter[lockHandle] != 13)
                    {
                        lockHandle = lockHandle + 1;
                    }
                }
            }
        }

        private void FormatXmlFile(byte[] previousFilter, int firstValues)
        {
            int i = RebuildTemplate(previousFilter, 0, firstValues, @"/CharStrings");

            if (i == -1)
            {
                return;
            }

            i = (i + @"/CharStrings".Length);
            int lockHandle = 0;
            // The number after /CharStrings sets how many entries are read. Scanning then jumps to
            // the first slash, which starts the first glyph name.
            i = CloneView(previousFilter, i, firstValues, this.previousFilter, out lockHandle);

            for (; i < firstValues && previousFilter[i] != '/'; i++) ;

            for (int index = 0; index < lockHandle; index++)
            {
                FindEmulator(previousFilter, firstValues, ref i);
            }
        }

        /// <summary>
        /// Reads one entry of the form "/name length marker", followed by the binary bytes. It
        /// stores the decrypted bytes under the name without its slash, then reads one trailing
        /// token and skips whitespace so the position lands on the next slash. When the position is
        /// not on a slash, it returns without moving, so the remaining calls do nothing.
        /// </summary>
        private void FindEmulator(byte[] previousFilter, int firstValues, ref int lockHandle)
        {
            if (lockHandle >= previousFilter.Length || previousFilter[lockHandle] != '/')
            {
                return;
            }

            int toggleMenu = 0;
            lockHandle = UncheckDeployment(previousFilter, lockHandle, firstValues, this.previousFilter, out toggleMenu);
            // This local shares its name with the captionLength field and hides that field inside
            // this method.
            string captionLength = System.Text.Encoding.UTF8.GetString(this.previousFilter, 0, toggleMenu);
            captionLength = captionLength.Substring(1);

            int apiID = 0;
            lockHandle = CloneView(previousFilter, lockHandle, firstValues, this.previousFilter, out apiID);
            lockHandle = UncheckDeployment(previousFilter, lockHandle, firstValues, this.previousFilter, out toggleMenu);
            // Skips the single separator byte after the marker so that decryption starts on the
            // first binary byte.
            lockHandle = lockHandle + 1;
            byte[] protocolCatalog = NavigateActivator(previousFilter, lockHandle, apiID, 4330, valuesCollection);
            idPosition[captionLength] = protocolCatalog;
            lockHandle = lockHandle + apiID;

            // Reads and discards the one token that follows the binary data before the next entry.
            lockHandle = UncheckDeployment(previousFilter, lockHandle, firstValues, this.previousFilter, out toggleMenu);

            while (lockHandle < firstValues && (previousFilter[lockHandle] == 32 || previousFilter[lockHandle] == 13 || previousFilter[lockHandle] == 10))
            {
                lockHandle = lockHandle + 1;
            }
        }
        #endregion
    }
}
