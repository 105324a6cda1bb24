/*
 * Loads a PostScript font program whose clear text header ends at the word eexec and whose
 * remainder is encrypted, then serves decrypted glyph and subroutine programs by code, name or
 * index. CheckMenuItem sniffs the header signature. CloseTextFile reads the header and the
 * encrypted body, decrypts the body with the eexec cipher, and runs the parsers in order: header
 * values and encoding, lenIV, the Subrs array, then the CharStrings dictionary. lenIV has to be
 * read before Subrs and CharStrings, because both decrypt each entry with it. All token readers
 * share the 1024-byte rootPath scratch buffer, so a token's bytes stay valid only until the next
 * read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class LineService : ServerProvider
    {
        /// <summary>
        /// Set when the /Encoding entry names StandardEncoding, and exposed through AttachPane. It
        /// stays false when the font has no /Encoding key or declares a custom array.
        /// </summary>
        private bool lastId = false;
        /// <summary>
        /// Font matrix parsed from /FontMatrix; CloseTextFile derives the units-per-em value from
        /// its M11 entry. It is replaced only when at least six numbers are found.
        /// </summary>
        private PdfMatrix propStoreEnabled = new PdfMatrix();
        /// <summary>
        /// Scratch buffer that every token reader fills. Tokens longer than 1024 bytes are cut
        /// short, but the read position still moves past them.
        /// </summary>
        private byte[] rootPath = new byte[1024];
        /// <summary>
        /// Second code-to-glyph-name table. It starts with the same names as querySet and is
        /// updated alongside it by a custom encoding; CloneBitmap looks codes up here.
        /// </summary>
        private string[] categoryCollection;
        /// <summary>
        /// Code-to-glyph-name table with 256 entries, returned by EditGroup.
        /// </summary>
        private string[] querySet;
        /// <summary>
        /// Number of leading plaintext bytes dropped from each decrypted subroutine or glyph
        /// program. It is 4 unless /lenIV sets another value.
        /// </summary>
        private int rootNode = 4;
        /// <summary>
        /// Skip table for the pattern search in AddStub, indexed by byte value and rebuilt on every
        /// call.
        /// </summary>
        private int[] colorLength = new int[256];
        /// <summary>
        /// Decrypted subroutine programs, keyed by their index in the /Subrs array.
        /// </summary>
        private Dictionary<int, byte[]> variableToken = new Dictionary<int, byte[]>();
        /// <summary>
        /// Decrypted glyph programs, keyed by glyph name without the leading slash. If a name
        /// repeats, the last entry read is kept.
        /// </summary>
        private Dictionary<string, byte[]> valuesLength = new Dictionary<string, byte[]>();
        /// <summary>
        /// Encoding records built by CloseTextFile; null until a font has been loaded.
        /// </summary>
        private OtfEncodingRecordTable[] nameList;

        /// <summary>
        /// Both name tables are filled before any font data is read, so code lookups work even for
        /// a font without a custom /Encoding.
        /// </summary>
        internal LineService()
        {
            this.reasonCollection = WindowLoader.activeTimer;
            this.BatchBuildOptions();
            this.SplitCondition();
        }

        internal bool AttachPane
        {
            get
            {
                return this.lastId;
            }
        }

        /// <summary>
        /// Returns the live array, so callers also see later changes made by a custom encoding.
        /// </summary>
        internal override string[] EditGroup
        {
            get
            {
                return this.querySet;
            }
        }

        internal override OtfEncodingRecordTable[] AddFunction
        {
            get
            {
                return this.nameList;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes and reports whether either PostScript font header signature appears
        /// in them. Bytes left unfilled by a short read stay zero and decode as NUL characters,
        /// which cannot match. The stream is left advanced by the bytes read, so a caller that
        /// reuses it must reposition it first.
        /// </summary>
        internal static bool CheckMenuItem(Stream rootPath)
        {
            byte[] a = new byte[24];

            rootPath.Read(a, 0, a.Length);

            string b = System.Text.Encoding.UTF8.GetString(a, 0, a.Length);

            if (b.IndexOf("%!FontType") != -1 ||
                b.IndexOf("%!PS-AdobeFont") != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills querySet with the table that stays in force when the font declares
        /// StandardEncoding. Codes 32–126 get the printable ASCII names, selected codes in the
        /// upper half get other names, and any code not listed keeps .notdef.
        /// </summary>
        private void BatchBuildOptions()
        {
            this.querySet = new string[256];

            for (int i = 0; i < this.querySet.Length; i++)
            {
                this.querySet[i] = ".notdef";
            }

            this.querySet[32] = "space";
            this.querySet[33] = "exclam";
            this.querySet[34] = "quotedbl";
            this.querySet[35] = "numbersign";
            this.querySet[36] = "dollar";
            this.querySet[37] = "percent";
            this.querySet[38] = "ampersand";
            this.querySet[39] = "quoteright";
            this.querySet[40] = "parenleft";
            this.querySet[41] = "parenright";
            this.querySet[42] = "asterisk";
            this.querySet[43] = "plus";
            this.querySet[44] = "comma";
            this.querySet[45] = "hyphen";
            this.querySet[46] = "period";
            this.querySet[47] = "slash";
            this.querySet[48] = "zero";
            this.querySet[49] = "one";
            this.querySet[50] = "two";
            this.querySet[51] = "three";
            this.querySet[52] = "four";
            this.querySet[53] = "five";
            this.querySet[54] = "six";
            this.querySet[55] = "seven";
            this.querySet[56] = "eight";
            this.querySet[57] = "nine";
            this.querySet[58] = "colon";
            this.querySet[59] = "semicolon";
            this.querySet[60] = "less";
            this.querySet[61] = "equal";
            this.querySet[62] = "greater";
            this.querySet[63] = "question";
            this.querySet[64] = "at";
            this.querySet[65] = "A";
            this.querySet[66] = "B";
            this.querySet[67] = "C";
            this.querySet[68] = "D";
            this.querySet[69] = "E";
            this.querySet[70] = "F";
            this.querySet[71] = "G";
            this.querySet[72] = "H";
            this.querySet[73] = "I";
            this.querySet[74] = "J";
            this.querySet[75] = "K";
            this.querySet[76] = "L";
            this.querySet[77] = "M";
            this.querySet[78] = "N";
            this.querySet[79] = "O";
            this.querySet[80] = "P";
            this.querySet[81] = "Q";
            this.querySet[82] = "R";
            this.querySet[83] = "S";
            this.querySet[84] = "T";
            this.querySet[85] = "U";
            this.querySet[86] = "V";
            this.querySet[87] = "W";
            this.querySet[88] = "X";
            this.querySet[89] = "Y";
            this.querySet[90] = "Z";
            this.querySet[91] = "bracketleft";
            this.querySet[92] = "backslash";
            this.querySet[93] = "bracketright";
            this.querySet[94] = "asciicircum";
            this.querySet[95] = "underscore";
            this.querySet[96] = "quoteleft";
            this.querySet[97] = "a";
            this.querySet[98] = "b";
            this.querySet[99] = "c";
            this.querySet[100] = "d";
            this.querySet[101] = "e";
            this.querySet[102] = "f";
            this.querySet[103] = "g";
            this.querySet[104] = "h";
            this.querySet[105] = "i";
            this.querySet[106] = "j";
            this.querySet[107] = "k";
            this.querySet[108] = "l";
            this.querySet[109] = "m";
            this.querySet[110] = "n";
            this.querySet[111] = "o";
            this.querySet[112] = "p";
            this.querySet[113] = "q";
            this.querySet[114] = "r";
            this.querySet[115] = "s";
            this.querySet[116] = "t";
            this.querySet[117] = "u";
            this.querySet[118] = "v";
            this.querySet[119] = "w";
            this.querySet[120] = "x";
            this.querySet[121] = "y";
            this.querySet[122] = "z";
            this.querySet[123] = "braceleft";
            this.querySet[124] = "bar";
            this.querySet[125] = "braceright";
            this.querySet[126] = "asciitilde";
            this.querySet[161] = "exclamdown";
            this.querySet[162] = "cent";
            this.querySet[163] = "sterling";
            this.querySet[164] = "fraction";
            this.querySet[165] = "yen";
            this.querySet[166] = "florin";
            this.querySet[167] = "section";
            this.querySet[168] = "currency1";
            this.querySet[169] = "quotesingle";
            this.querySet[170] = "quotedblleft";
            this.querySet[171] = "guillemotleft";
            this.querySet[172] = "guilsinglleft";
            this.querySet[173] = "guilsinglright";
            this.querySet[174] = "fi";
            this.querySet[175] = "fl";
            this.querySet[177] = "endash";
            this.querySet[178] = "dagger";
            this.querySet[179] = "daggerdbl";
            this.querySet[180] = "periodcentered";
            this.querySet[182] = "paragraph";
            this.querySet[183] = "bullet";
            this.querySet[184] = "quotesinglbase";
            this.querySet[185] = "quotedblbase";
            this.querySet[186] = "quotedblright";
            this.querySet[187] = "guillemotright";
            this.querySet[188] = "ellipsis";
            this.querySet[189] = "perthousand";
            this.querySet[191] = "questiondown";
            this.querySet[193] = "grave";
            this.querySet[194] = "acute";
            this.querySet[195] = "circumflex";
            this.querySet[196] = "tilde";
            this.querySet[197] = "macron";
            this.querySet[198] = "breve";
            this.querySet[199] = "dotaccent";
            this.querySet[200] = "dieresis";
            this.querySet[202] = "ring";
            this.querySet[203] = "cedilla";
            this.querySet[205] = "hungarumlaut";
            this.querySet[206] = "ogonek";
            this.querySet[207] = "caron";
            this.querySet[208] = "emdash";
            this.querySet[225] = "AE";
            this.querySet[227] = "ordfeminine";
            this.querySet[232] = "Lslash";
            this.querySet[233] = "Oslash";
            this.querySet[234] = "OE";
            this.querySet[235] = "ordmasculine";
            this.querySet[241] = "ae";
            this.querySet[245] = "dotlessi";
            this.querySet[248] = "lslash";
            this.querySet[249] = "oslash";
            this.querySet[250] = "oe";
            this.querySet[251] = "germandbls";
        }

        /// <summary>
        /// Builds categoryCollection with the same names as querySet. The two are separate arrays,
        /// so a change to one does not alter the other.
        /// </summary>
        private void SplitCondition()
        {
            this.categoryCollection = new string[256];

            for (int i = 0; i < this.categoryCollection.Length; i++)
            {
                this.categoryCollection[i] = ".notdef";
            }

            this.categoryCollection[32] = "space";
            this.categoryCollection[33] = "exclam";
            this.categoryCollection[34] = "quotedbl";
            this.categoryCollection[35] = "numbersign";
            this.categoryCollection[36] = "dollar";
            this.categoryCollection[37] = "percent";
            this.categoryCollection[38] = "ampersand";
            this.categoryCollection[39] = "quoteright";
            this.categoryCollection[40] = "parenleft";
            this.categoryCollection[41] = "parenright";
            this.categoryCollection[42] = "asterisk";
            this.categoryCollection[43] = "plus";
            this.categoryCollection[44] = "comma";
            this.categoryCollection[45] = "hyphen";
            this.categoryCollection[46] = "period";
            this.categoryCollection[47] = "slash";
            this.categoryCollection[48] = "zero";
            this.categoryCollection[49] = "one";
            this.categoryCollection[50] = "two";
            this.categoryCollection[51] = "three";
            this.categoryCollection[52] = "four";
            this.categoryCollection[53] = "five";
            this.categoryCollection[54] = "six";
            this.categoryCollection[55] = "seven";
            this.categoryCollection[56] = "eight";
            this.categoryCollection[57] = "nine";
            this.categoryCollection[58] = "colon";
            this.categoryCollection[59] = "semicolon";
            this.categoryCollection[60] = "less";
            this.categoryCollection[61] = "equal";
            this.categoryCollection[62] = "greater";
            this.categoryCollection[63] = "question";
            this.categoryCollection[64] = "at";
            this.categoryCollection[65] = "A";
            this.categoryCollection[66] = "B";
            this.categoryCollection[67] = "C";
            this.categoryCollection[68] = "D";
            this.categoryCollection[69] = "E";
            this.categoryCollection[70] = "F";
            this.categoryCollection[71] = "G";
            this.categoryCollection[72] = "H";
            this.categoryCollection[73] = "I";
            this.categoryCollection[74] = "J";
            this.categoryCollection[75] = "K";
            this.categoryCollection[76] = "L";
            this.categoryCollection[77] = "M";
            this.categoryCollection[78] = "N";
            this.categoryCollection[79] = "O";
            this.categoryCollection[80] = "P";
            this.categoryCollection[81] = "Q";
            this.categoryCollection[82] = "R";
            this.categoryCollection[83] = "S";
            this.categoryCollection[84] = "T";
            this.categoryCollection[85] = "U";
            this.categoryCollection[86] = "V";
            this.categoryCollection[87] = "W";
            this.categoryCollection[88] = "X";
            this.categoryCollection[89] = "Y";
            this.categoryCollection[90] = "Z";
            this.categoryCollection[91] = "bracketleft";
            this.categoryCollection[92] = "backslash";
            this.categoryCollection[93] = "bracketright";
            this.categoryCollection[94] = "asciicircum";
            this.categoryCollection[95] = "underscore";
            this.categoryCollection[96] = "quoteleft";
            this.categoryCollection[97] = "a";
            this.categoryCollection[98] = "b";
            this.categoryCollection[99] = "c";
            this.categoryCollection[100] = "d";
            this.categoryCollection[101] = "e";
            this.categoryCollection[102] = "f";
            this.categoryCollection[103] = "g";
            this.categoryCollection[104] = "h";
            this.categoryCollection[105] = "i";
            this.categoryCollection[106] = "j";
            this.categoryCollection[107] = "k";
            this.categoryCollection[108] = "l";
            this.categoryCollection[109] = "m";
            this.categoryCollection[110] = "n";
            this.categoryCollection[111] = "o";
            this.categoryCollection[112] = "p";
            this.categoryCollection[113] = "q";
            this.categoryCollection[114] = "r";
            this.categoryCollection[115] = "s";
            this.categoryCollection[116] = "t";
            this.categoryCollection[117] = "u";
            this.categoryCollection[118] = "v";
            this.categoryCollection[119] = "w";
            this.categoryCollection[120] = "x";
            this.categoryCollection[121] = "y";
            this.categoryCollection[122] = "z";
            this.categoryCollection[123] = "braceleft";
            this.categoryCollection[124] = "bar";
            this.categoryCollection[125] = "braceright";
            this.categoryCollection[126] = "asciitilde";
            this.categoryCollection[161] = "exclamdown";
            this.categoryCollection[162] = "cent";
            this.categoryCollection[163] = "sterling";
            this.categoryCollection[164] = "fraction";
            this.categoryCollection[165] = "yen";
            this.categoryCollection[166] = "florin";
            this.categoryCollection[167] = "section";
            this.categoryCollection[168] = "currency1";
            this.categoryCollection[169] = "quotesingle";
            this.categoryCollection[170] = "quotedblleft";
            this.categoryCollection[171] = "guillemotleft";
            this.categoryCollection[172] = "guilsinglleft";
            this.categoryCollection[173] = "guilsinglright";
            this.categoryCollection[174] = "fi";
            this.categoryCollection[175] = "fl";
            this.categoryCollection[177] = "endash";
            this.categoryCollection[178] = "dagger";
            this.categoryCollection[179] = "daggerdbl";
            this.categoryCollection[180] = "periodcentered";
            this.categoryCollection[182] = "paragraph";
            this.categoryCollection[183] = "bullet";
            this.categoryCollection[184] = "quotesinglbase";
            this.categoryCollection[185] = "quotedblbase";
            this.categoryCollection[186] = "quotedblright";
            this.categoryCollection[187] = "guillemotright";
            this.categoryCollection[188] = "ellipsis";
            this.categoryCollection[189] = "perthousand";
            this.categoryCollection[191] = "questiondown";
            this.categoryCollection[193] = "grave";
            this.categoryCollection[194] = "acute";
            this.categoryCollection[195] = "circumflex";
            this.categoryCollection[196] = "tilde";
            this.categoryCollection[197] = "macron";
            this.categoryCollection[198] = "breve";
            this.categoryCollection[199] = "dotaccent";
            this.categoryCollection[200] = "dieresis";
            this.categoryCollection[202] = "ring";
            this.categoryCollection[203] = "cedilla";
            this.categoryCollection[205] = "hungarumlaut";
            this.categoryCollection[206] = "ogonek";
            this.categoryCollection[207] = "caron";
            this.categoryCollection[208] = "emdash";
            this.categoryCollection[225] = "AE";
            this.categoryCollection[227] = "ordfeminine";
            this.categoryCollection[232] = "Lslash";
            this.categoryCollection[233] = "Oslash";
            this.categoryCollection[234] = "OE";
            this.categoryCollection[235] = "ordmasculine";
            this.categoryCollection[241] = "ae";
            this.categoryCollection[245] = "dotlessi";
            this.categoryCollection[248] = "lslash";
            this.categoryCollection[249] = "oslash";
            this.categoryCollection[250] = "oe";
            this.categoryCollection[251] = "germandbls";
        }

        /// <summary>
        /// Character codes map to themselves for this font.
        /// </summary>
        internal override int SplitRegistry(int rootPath)
        {
            return rootPath;
        }

        /// <summary>
        /// Each call builds a new ContextStream over this instance, which produces the glyph for
        /// the code into the given path.
        /// </summary>
        protected override GlyphDefinition CopyComponent(int rootPath, double activeTimer, ExtensibleGraphicPath wrapperMap)
        {
            ContextStream fontGlyph = new ContextStream(this);

            return fontGlyph.CloseServer(rootPath, wrapperMap);
        }

        /// <summary>
        /// Linear search of the inherited captionHeader for the first entry equal to the name. A
        /// name that is not present returns 0, the same result as a match at code 0.
        /// </summary>
        internal override int GenerateEditor(string rootPath)
        {
            int i = 0;

            for (int j = 0; j < this.captionHeader.Length; j++)
            {
                if (this.captionHeader[j] == rootPath)
                {
                    i = j;
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// Maps a code to its name through captionHeader, then to the decrypted glyph program.
        /// Returns null for codes outside 0–255, codes with no name, and names with no CharStrings
        /// entry.
        /// </summary>
        internal byte[] AllocateFunction(int rootPath)
        {
            byte[] abytToReturn = null;

            if (rootPath >= 0 && rootPath < 256)
            {
                string strGlyphName = this.captionHeader[rootPath];

                if (strGlyphName != null)
                {
                    this.valuesLength.TryGetValue(strGlyphName, out abytToReturn);
                }
            }

            return abytToReturn;
        }

        /// <summary>
        /// Same lookup as AllocateFunction, but the name comes from categoryCollection instead of
        /// captionHeader.
        /// </summary>
        internal byte[] CloneBitmap(int rootPath)
        {
            byte[] abytToReturn = null;

            if (rootPath >= 0 && rootPath < 256)
            {
                string strGlyphName = this.categoryCollection[rootPath];

                if (strGlyphName != null)
                {
                    this.valuesLength.TryGetValue(strGlyphName, out abytToReturn);
                }
            }

            return abytToReturn;
        }

        /// <summary>
        /// Returns the decrypted subroutine that FreePage stored for this index, or null when none
        /// was read.
        /// </summary>
        internal byte[] PrintStub(int rootPath)
        {
            byte[] abytToReturn = null;

            this.variableToken.TryGetValue(rootPath, out abytToReturn);

            return abytToReturn;
        }

        /// <summary>
        /// Loads a whole font from the stream. The stream must be seekable, because SearchDomain
        /// steps back one byte. The clear header goes into a 16 KB buffer and at most 256,000 bytes
        /// of the encrypted part go into a second buffer; anything beyond that is not read.
        /// </summary>
        internal void CloseTextFile(Stream rootPath)
        {
            byte[] abytPfbHeader = new byte[16384];

            int intPfbHeaderLength = this.TestIcon(rootPath, abytPfbHeader);

            byte[] abytPfbData = new byte[256000];

            int intPfbDataLength = this.SearchDomain(rootPath, abytPfbData);

            int intFrom = 0;

            // A 0x80 byte followed by segment type 1 or 2 marks a six-byte segment header in front
            // of the encrypted bytes, and that header is skipped before decryption.
            if (abytPfbData[0] == 128)
            {
                if (abytPfbData[1] == 1 || abytPfbData[1] == 2)
                {
                    intFrom = 6;
                }
            }

            // Decrypts with seed 55665 and drops the first four plaintext bytes, so the usable
            // length shrinks by four.
            abytPfbData = this.CloneSymbol(abytPfbData, intFrom, intPfbDataLength, 55665, 4);
            intPfbDataLength -= 4;

            // Header values come from the clear part. The other three parsers scan the decrypted
            // body.
            this.UnregisterNode(abytPfbHeader, intPfbHeaderLength);
            this.FreeMenu(abytPfbData, intPfbDataLength);
            this.CheckQueue(abytPfbData, intPfbDataLength);
            this.EditImage(abytPfbData, intPfbDataLength);

            // The glyph count is the number of distinct CharStrings names stored.
            this.DisconnectDirectory = this.valuesLength.Count;

            // Units per em is the rounded reciprocal of the matrix's M11 entry. For M11 = 0.001, 1
            // / 0.001 + 0.5 = 1000.5, which truncates to 1000.
            if (this.propStoreEnabled == null)
            {
                this.windowHandle = 1000;
            }
            else
            {
                this.windowHandle = (ushort)((1.0 / this.propStoreEnabled.M11) + 0.5);
            }

            // Publishes a single encoding record with platform 3, encoding 1 and the Symbol
            // encoding, and also stores it as the inherited current record.
            nameList = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable activeCollection = new OtfEncodingRecordTable();
            activeCollection.PlatformID = 3;
            activeCollection.EncodingID = 1;
            activeCollection.Encoding = PdfFontEncoding.Symbol;
            nameList[0] = activeCollection;
            this.propStore = activeCollection;
        }

        /// <summary>
        /// Copies bytes from the stream until the byte just read is 'c' and the bytes before it
        /// spell eexe, so the buffer ends on the keyword. The returned count is the index of that
        /// final 'c', so the count leaves it out, while the stream is left just past it. If the
        /// stream ends or the buffer fills first, the number of bytes read is returned.
        /// </summary>
        private int TestIcon(Stream rootPath, byte[] activeTimer)
        {
            int i = 0;

            while (i < activeTimer.Length)
            {
                int intByte = rootPath.ReadByte();

                if (intByte == -1)
                {
                    break;
                }

                activeTimer[i] = (byte)intByte;

                if (activeTimer[i] == (byte)99)
                {
                    string strToFind = "eexec";
                    int j = strToFind.Length - 1;
                    int l = i;
                    bool blnFound = true;

                    // Walks backward from the 'c', comparing against the keyword from its last
                    // letter. On a full match j falls to -1.
                    for (; l >= 0 && j >= 0; l--, j--)
                    {
                        if (activeTimer[l] != strToFind[j])
                        {
                            blnFound = false;
                            break;
                        }
                    }

                    if (j > 0)
                    {
                        blnFound = false;
                    }

                    if (blnFound)
                    {
                        break;
                    }
                }

                i++;
            }

            return i;
        }

        /// <summary>
        /// Skips the spaces, CRs and LFs after eexec, then steps back one byte so the first byte of
        /// the encrypted part is not lost. It then reads the rest of the stream, up to the buffer
        /// size, in a single Read call, which may return fewer bytes than requested.
        /// </summary>
        private int SearchDomain(Stream rootPath, byte[] activeTimer)
        {
            int intByte = rootPath.ReadByte();

            for (; intByte == (byte)32 || intByte == (byte)10 || intByte == (byte)13;)
            {
                intByte = rootPath.ReadByte();
            }

            rootPath.Position--;

            int j = (int)(rootPath.Length - rootPath.Position);

            return rootPath.Read(activeTimer, 0, Math.Min(j, activeTimer.Length));
        }

        /// <summary>
        /// Decrypts wrapperMap bytes from offset activeTimer with the eexec cipher seeded by
        /// variableSet, then drops the first idToken plaintext bytes. The length is clamped to what
        /// the array holds past the offset, and to zero. A negative idToken copies the bytes
        /// without decrypting them. Example: 100 bytes with idToken 4 give a 96-byte result.
        /// </summary>
        private byte[] CloneSymbol(byte[] rootPath, int activeTimer, int wrapperMap, int variableSet, int idToken)
        {
            byte[] abytDecipheredData = null;

            int intAvailable = Math.Max(0, rootPath.Length - activeTimer);

            if (wrapperMap > intAvailable)
            {
                wrapperMap = intAvailable;
            }

            if (wrapperMap < 0)
            {
                wrapperMap = 0;
            }

            if (idToken >= 0)
            {
                abytDecipheredData = new byte[Math.Max(0, wrapperMap - idToken)];

                const int intC1 = 52845;
                const int intC2 = 22719;

                // Each plaintext byte is the cipher byte XOR bits 8–15 of the key, and the key
                // then becomes (cipher + key) * 52845 + 22719. The key lives in a long and is
                // never reduced to 16 bits. Addition and multiplication carry only upward, so bits
                // 8–15 match a 16-bit key, and wrapping on overflow in unchecked arithmetic leaves
                // those bits unchanged.
                long j = variableSet;

                if (idToken > 0)
                {
                    for (int l = activeTimer; l < activeTimer + wrapperMap; l++)
                    {
                        // The first idToken bytes still advance the key, but they are not stored.
                        if (l - activeTimer >= idToken)
                        {
                            abytDecipheredData[l - activeTimer - idToken] = (byte)(rootPath[l] ^ (j >> 8));
                        }

                        j = ((rootPath[l] + j) * intC1) + intC2;
                    }
                }
                else
                {
                    // With no bytes to drop, every decrypted byte is stored.
                    for (int l = activeTimer; l < activeTimer + wrapperMap; l++)
                    {
                        abytDecipheredData[l - activeTimer - idToken] = (byte)(rootPath[l] ^ (j >> 8));

                        j = ((rootPath[l] + j) * intC1) + intC2;
                    }
                }
            }
            else
            {
                // With a negative lenIV the bytes are copied as they are.
                abytDecipheredData = new byte[wrapperMap];

                if (wrapperMap > 0)
                {
                    System.Buffer.BlockCopy(rootPath, activeTimer, abytDecipheredData, 0, wrapperMap);
                }
            }

            return abytDecipheredData;
        }

        /// <summary>
        /// Searches the byte array for the pattern with a bad-character skip table. It returns the
        /// index where the first match starts, or -1 when there is none. The pattern is compared
        /// right to left. On a mismatch the window moves by the larger of two values: the table
        /// entry for the mismatched byte, or the matched suffix length plus one.
        /// </summary>
        private int AddStub(byte[] rootPath, int activeTimer, int wrapperMap, string variableSet)
        {
            int i;
            int j = 0;

            // Every byte defaults to a shift of the full pattern length. Each pattern character
            // then gets its distance from the pattern's end, with the rightmost occurrence
            // winning. For /lenIV this gives '/' 5, 'l' 4, 'e' 3, 'n' 2, 'I' 1 and 'V' 0.
            for (; j < 256; j++)
            {
                this.colorLength[j] = variableSet.Length;
            }

            j = 1;

            while (j <= variableSet.Length)
            {
                this.colorLength[variableSet[j - 1]] = variableSet.Length - j;

                j++;
            }

            int intPatternLength = variableSet.Length;
            int intBinaryLenght = rootPath.Length;

            i = intPatternLength;

            // i is one past the byte being compared. When j reaches 0 after a full match, i has
            // stepped back to the match's first index.
            j = i;

            do
            {
                if (rootPath[i - 1] == variableSet[j - 1])
                {
                    i--;
                    j--;
                }
                else
                {
                    if (intPatternLength - j + 1 > this.colorLength[rootPath[i - 1]])
                    {
                        i += intPatternLength - j + 1;
                    }
                    else
                    {
                        i += this.colorLength[rootPath[i - 1]];
                    }

                    j = intPatternLength;
                }
            } while (j >= 1 && i <= intBinaryLenght);

            // The loop also stops when the window runs past the end; i is then beyond the array
            // and the result is -1.
            if (i >= intBinaryLenght)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Skips spaces, CRs and LFs from activeTimer, then copies the next run of other bytes into
        /// variableSet, stopping at wrapperMap. idToken receives the number of bytes stored, at
        /// most the buffer length, and the return value is the index just after the token. idToken
        /// is 0 when only whitespace remained. Tabs are not treated as separators.
        /// </summary>
        private int ExitVector(byte[] rootPath, int activeTimer, int wrapperMap, byte[] variableSet, out int idToken)
        {
            idToken = 0;

            for (; activeTimer < wrapperMap && (rootPath[activeTimer] == (byte)32 || rootPath[activeTimer] == (byte)13 || rootPath[activeTimer] == (byte)10);)
            {
                activeTimer++;
            }

            for (; activeTimer < wrapperMap && !(rootPath[activeTimer] == (byte)32 || rootPath[activeTimer] == (byte)13 || rootPath[activeTimer] == (byte)10);)
            {
                if (idToken < variableSet.Length)
                {
                    variableSet[idToken] = rootPath[activeTimer];
                    idToken++;
                }

                activeTimer++;
            }

            return activeTimer;
        }

        /// <summary>
        /// Reads the next token like ExitVector, then builds an integer by adding each byte's
        /// offset from '0' times a power of ten, counted from the right. For example, "250" gives
        /// 0·1 + 5·10 + 2·100 = 250. No sign or validity check is made, so the token is expected to
        /// be unsigned decimal digits. An empty token gives 0.
        /// </summary>
        private int IncreaseVector(byte[] rootPath, int activeTimer, int wrapperMap, byte[] variableSet, out int idToken)
        {
            idToken = 0;

            for (; activeTimer < wrapperMap && (rootPath[activeTimer] == (byte)32 || rootPath[activeTimer] == (byte)13 || rootPath[activeTimer] == (byte)10);)
            {
                activeTimer++;
            }

            for (; activeTimer < wrapperMap && !(rootPath[activeTimer] == (byte)32 || rootPath[activeTimer] == (byte)13 || rootPath[activeTimer] == (byte)10);)
            {
                if (idToken < variableSet.Length)
                {
                    variableSet[idToken] = rootPath[activeTimer];
                    idToken++;
                }

                activeTimer++;
            }

            int i = idToken - 1;
            int l = 1;

            idToken = 0;

            for (; i >= 0; i--)
            {
                idToken += (variableSet[i] - (byte)48) * l;

                l *= 10;
            }

            return activeTimer;
        }

        /// <summary>
        /// Reads a list of numbers such as [0.001 0 0 0.001 0 0]. After any whitespace, an opening
        /// variableSet or '{' is consumed. Tokens are then read until one ends with the closer;
        /// that character is stripped, and the rest is added as the last number. In the example,
        /// the final token "0]" adds 0 and ends the list with six values.
        /// </summary>
        private double[] DetachConnection(byte[] rootPath, int activeTimer, int wrapperMap, char variableSet, char idToken)
        {
            List<double> activeCondition = new List<double>();

            int j = 0;
            double objReference = 0;
            bool lenElement = false;

            for (; activeTimer < wrapperMap && !(rootPath[activeTimer] != (byte)32 && rootPath[activeTimer] != (byte)13 && rootPath[activeTimer] != (byte)10); activeTimer++)
            {
            }

            if (activeTimer < wrapperMap)
            {
                if (rootPath[activeTimer] == (byte)variableSet || rootPath[activeTimer] == (byte)'{')
                {
                    // An opening '{' is always paired with '}', whatever closer the caller passed.
                    idToken = rootPath[activeTimer] == (byte)'{' ? '}' : idToken;
                    activeTimer++;
                }

                do
                {
                    activeTimer = this.ExitVector(rootPath, activeTimer, wrapperMap, this.rootPath, out j);

                    if (j == 0 || activeTimer >= wrapperMap)
                    {
                        break;
                    }

                    // A token that is only the closer, as in "0 ]", ends the list without adding a
                    // value.
                    if (this.rootPath[j - 1] == (byte)idToken)
                    {
                        j--;

                        if (j == 0)
                        {
                            break;
                        }

                        lenElement = true;
                    }

                    // A token that does not parse adds 0, because TryParse sets its output to 0 on
                    // failure.
                    double.TryParse(System.Text.Encoding.UTF8.GetString(this.rootPath, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out objReference);
                    activeCondition.Add(objReference);
                } while (!lenElement);
            }

            return activeCondition.ToArray();
        }

        /// <summary>
        /// Compares the first activeTimer bytes of the token buffer with the string, and also
        /// requires the same length. Each byte is compared with the char's code, so this works for
        /// ASCII keywords.
        /// </summary>
        private bool FreeDatabase(byte[] rootPath, int activeTimer, string wrapperMap)
        {
            if (activeTimer != wrapperMap.Length)
            {
                return false;
            }

            for (int i = 0; i < activeTimer; i++)
            {
                if (rootPath[i] != wrapperMap[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads /FontMatrix, /FontBBox and /Encoding from the clear header. Each key is searched
        /// from the start of the buffer, so the first occurrence wins. A missing key, or too few
        /// numbers, leaves the earlier value in place.
        /// </summary>
        private void UnregisterNode(byte[] rootPath, int activeTimer)
        {
            int j = 0;
            int l = 0;

            int intFwordPos = this.AddStub(rootPath, 0, activeTimer, "/FontMatrix");

            if (intFwordPos != -1)
            {
                double[] adblValues = this.DetachConnection(rootPath, intFwordPos + "/FontMatrix".Length, activeTimer, '[', ']');

                if (adblValues.Length >= 6)
                {
                    this.propStoreEnabled = new PdfMatrix(adblValues[0], adblValues[1], adblValues[2], adblValues[3], adblValues[4], adblValues[5]);
                }
            }

            intFwordPos = this.AddStub(rootPath, 0, activeTimer, "/FontBBox");

            if (intFwordPos != -1)
            {
                double[] adblValues = this.DetachConnection(rootPath, intFwordPos + "/FontBBox".Length, activeTimer, '[', ']');

                if (adblValues.Length >= 4)
                {
                    // The box is stored in the inherited firstNode field.
                    this.firstNode = new BoundingBox(adblValues[0], adblValues[1], adblValues[2], adblValues[3]);
                }
            }

            intFwordPos = this.AddStub(rootPath, 0, activeTimer, "/Encoding");

            if (intFwordPos != -1)
            {
                l = this.ExitVector(rootPath, intFwordPos + "/Encoding".Length, activeTimer, this.rootPath, out j);

                int intState = -1;
                int intCode = 0;

                // The token after /Encoding is either StandardEncoding, which keeps the built-in
                // tables, or a count such as 256 that introduces a custom array.
                this.lastId = this.FreeDatabase(this.rootPath, j, "StandardEncoding");

                if (!this.lastId)
                {
                    string strValue;

                    int intNumberOfEncodings = 0;
                    int.TryParse(System.Text.Encoding.UTF8.GetString(this.rootPath, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out intNumberOfEncodings);

                    // Custom entries are read with a small state machine. 'dup' sets state 1, a
                    // following integer stores the code and sets state 2, and the next token is
                    // taken as the glyph name. For "dup 65 /A put", both tables get "A" at code
                    // 65. Tokens outside this sequence, such as put, are ignored, and readonly
                    // ends the scan.
                    if (intNumberOfEncodings > 0)
                    {
                        while (true)
                        {
                            l = this.ExitVector(rootPath, l, activeTimer, this.rootPath, out j);

                            if (j == 0 || l >= activeTimer)
                            {
                                break;
                            }

                            if (this.FreeDatabase(this.rootPath, j, "dup"))
                            {
                                intState = 1;
                            }
                            else if (intState == 1)
                            {
                                // A non-numeric token leaves state 1 in place, so the next number
                                // is still taken as the code.
                                if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.rootPath, 0, j), NumberStyles.Float, CultureInfo.InvariantCulture, out intCode))
                                {
                                    intState = 2;
                                }
                            }
                            else if (intState == 2)
                            {
                                strValue = System.Text.Encoding.UTF8.GetString(this.rootPath, 0, j);

                                if (intCode >= 0 && intCode < this.querySet.Length && intCode < this.categoryCollection.Length)
                                {
                                    // Substring(1) drops the leading slash. Codes outside 0–255
                                    // are ignored.
                                    this.querySet[intCode] = strValue.Substring(1);
                                    this.categoryCollection[intCode] = strValue.Substring(1);
                                }

                                intState = -1;
                            }
                            else if (this.FreeDatabase(this.rootPath, j, "readonly"))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the /lenIV value into rootNode; adding 6, the key's length, puts the position just
        /// after the key.
        /// </summary>
        private void FreeMenu(byte[] rootPath, int activeTimer)
        {
            int i = 0;
            int j = this.AddStub(rootPath, 0, activeTimer, "/lenIV");

            if (j == -1)
            {
                return;
            }

            j += 6;

            int l = this.ExitVector(rootPath, j, activeTimer, this.rootPath, out i);

            if (i > 0)
            {
                // When the token does not parse, TryParse sets rootNode to 0, so no bytes are
                // dropped after decryption. A negative value makes CloneSymbol copy entries
                // without decrypting them.
                int.TryParse(System.Text.Encoding.UTF8.GetString(this.rootPath, 0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out this.rootNode);
            }
        }

        /// <summary>
        /// Finds /Subrs, reads the subroutine count after it, and skips tokens such as array until
        /// the first dup. Moving back three bytes puts the position on that dup, so FreePage reads
        /// the entry from its start. At most count entries are read, and fewer if the body ends
        /// first.
        /// </summary>
        private void CheckQueue(byte[] rootPath, int activeTimer)
        {
            int i = 0;
            int j = this.AddStub(rootPath, 0, activeTimer, "/Subrs");

            if (j == -1)
            {
                return;
            }

            // 6 is the length of /Subrs.
            j += 6;

            int l = 0;

            j = this.IncreaseVector(rootPath, j, activeTimer, this.rootPath, out l);

            int intCount = 0;
            bool blnFound = false;

            do
            {
                j = this.ExitVector(rootPath, j, activeTimer, this.rootPath, out intCount);

                if (intCount == 0 || j >= activeTimer)
                {
                    break;
                }

                blnFound = this.FreeDatabase(this.rootPath, intCount, "dup");
            }
            while (!blnFound);

            if (blnFound)
            {
                j -= 3;

                for (i = 0; i < l && j < activeTimer; i++)
                {
                    this.FreePage(rootPath, activeTimer, ref j);
                }
            }
        }

        /// <summary>
        /// Reads one entry of the form "dup index length RD &lt;bytes&gt; NP" and stores the
        /// decrypted bytes under the index. The token after the length ends the text part, and the
        /// increment skips the single separator byte before the binary data. The entry is skipped
        /// when the first token is not dup, when the length is not positive, or when the data would
        /// run past the array.
        /// </summary>
        private void FreePage(byte[] rootPath, int activeTimer, ref int wrapperMap)
        {
            int i = 0;

            wrapperMap = this.ExitVector(rootPath, wrapperMap, activeTimer, this.rootPath, out i);

            if (i == 0 || wrapperMap >= activeTimer)
            {
                return;
            }

            if (!this.FreeDatabase(this.rootPath, i, "dup"))
            {
                return;
            }

            int j = 0;

            wrapperMap = this.IncreaseVector(rootPath, wrapperMap, activeTimer, this.rootPath, out j);

            if (j >= 0)
            {
                int lenData = 0;

                wrapperMap = this.IncreaseVector(rootPath, wrapperMap, activeTimer, this.rootPath, out lenData);

                if (lenData > 0)
                {
                    wrapperMap = this.ExitVector(rootPath, wrapperMap, activeTimer, this.rootPath, out i);
                    wrapperMap++;

                    if (lenData > rootPath.Length - wrapperMap)
                    {
                        return;
                    }

                    byte[] abytData = this.CloneSymbol(rootPath, wrapperMap, lenData, 4330, this.rootNode);

                    this.variableToken[j] = abytData;

                    // After the binary data, the rest of the line, such as NP, is skipped up to a
                    // CR or LF; the next token read then passes over that line break.
                    wrapperMap += lenData;

                    for (; wrapperMap < activeTimer && rootPath[wrapperMap] != (byte)10 && rootPath[wrapperMap] != (byte)13;)
                    {
                        wrapperMap++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds /CharStrings, whose length is 12, reads the glyph count after it, and moves to the
        /// first '/', which starts the first glyph entry. PrintOutline then reads up to count
        /// entries.
        /// </summary>
        private void EditImage(byte[] rootPath, int activeTimer)
        {
            int j = this.AddStub(rootPath, 0, activeTimer, "/CharStrings");

            if (j == -1)
            {
                return;
            }

            j += 12;

            int i = 0;

            j = this.IncreaseVector(rootPath, j, activeTimer, this.rootPath, out i);

            for (; j < activeTimer && rootPath[j] != (byte)47; j++)
            {
            }

            for (int l = 0; l < i && j < activeTimer; l++)
            {
                this.PrintOutline(rootPath, activeTimer, ref j);
            }
        }

        /// <summary>
        /// Reads one entry of the form "/name length RD &lt;bytes&gt; ND" and stores the decrypted
        /// bytes under the name without its slash. The position must sit on '/', so an entry that
        /// does not start there makes this call, and every later call in the loop, return without
        /// moving.
        /// </summary>
        private void PrintOutline(byte[] rootPath, int activeTimer, ref int wrapperMap)
        {
            if (wrapperMap >= rootPath.Length || rootPath[wrapperMap] != (byte)47)
            {
                return;
            }

            int lenData = 0;

            wrapperMap = this.ExitVector(rootPath, wrapperMap, activeTimer, this.rootPath, out lenData);

            string strKey = System.Text.Encoding.UTF8.GetString(this.rootPath, 0, lenData);

            strKey = strKey.Substring(1);

            int j = 0;

            wrapperMap = this.IncreaseVector(rootPath, wrapperMap, activeTimer, this.rootPath, out j);

            // The token after the length ends the text part, and the increment skips the single
            // separator byte before the binary data.
            wrapperMap = this.ExitVector(rootPath, wrapperMap, activeTimer, this.rootPath, out lenData);
            wrapperMap++;

            // A negative length, or data that would run past the array, ends the entry without
            // storing anything.
            if (j < 0 || j > rootPath.Length - wrapperMap)
            {
                return;
            }

            byte[] abytData = this.CloneSymbol(rootPath, wrapperMap, j, 4330, this.rootNode);

            this.valuesLength[strKey] = abytData;

            wrapperMap += j;

            // Reads the closing token after the data, then skips whitespace so the position lands
            // on the next '/'.
            wrapperMap = this.ExitVector(rootPath, wrapperMap, activeTimer, this.rootPath, out lenData);

            for (; wrapperMap < activeTimer && (rootPath[wrapperMap] == (byte)32 || rootPath[wrapperMap] == (byte)13 || rootPath[wrapperMap] == (byte)10);)
            {
                wrapperMap++;
            }
        }
    }
}
