/*
 * Loads a PostScript Type 1 font from a stream and keeps its decrypted glyph programs ready for
 * rendering. JoinStream sniffs the header, then UpdateClient reads the clear-text part up to the
 * "eexec" keyword and reads and decrypts the binary part that follows. It then parses the font
 * matrix, bounding box and encoding from the clear text, and lenIV, Subrs and CharStrings from the
 * decrypted data, in that order. Every parser shares one scratch token buffer and one shift table,
 * so calls must not overlap. Afterwards glyph programs are fetched by character code through a
 * name table, and subroutines by number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Type 1 font source built on ComponentCollection; one instance holds the state of one parsed
    /// font, filled by a single UpdateClient call.
    /// </summary>
    internal class AspectLoader : ComponentCollection
    {
        /// <summary>
        /// Set by ParseClearText when the /Encoding entry is the token "StandardEncoding";
        /// otherwise it stays false.
        /// </summary>
        bool isStandarEncoding;
        /// <summary>
        /// Replaced only when /FontMatrix yields at least six numbers; UpdateClient derives
        /// sessionCache from its M11.
        /// </summary>
        PdfMatrix fontMatrix;
        /// <summary>
        /// Scratch space shared by ReadToken, ReadInteger and ReadArray; bytes of a token beyond
        /// its 1024 are dropped while the read position still moves past the whole token.
        /// </summary>
        byte[] tokenBuffer;
        /// <summary>
        /// Code-to-name table used by AddClient; it starts as a copy of the built-in table and
        /// takes the same custom entries as encoding.
        /// </summary>
        string[] standardEncoding;
        /// <summary>
        /// Code-to-name table exposed through ExtractActivator; 256 entries, with ".notdef" for
        /// unassigned codes.
        /// </summary>
        string[] encoding;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted Subrs and CharStrings program; 4
        /// unless the font's /lenIV says otherwise.
        /// </summary>
        int lenIV;
        /// <summary>
        /// Skip distances for FindString, indexed by byte value, so every character of a searched
        /// key must be below 256.
        /// </summary>
        private int[] shiftTable;
        /// <summary>
        /// Decrypted subroutine programs keyed by their number in the /Subrs array.
        /// </summary>
        Dictionary<int, byte[]> subrsMap;
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name without its leading slash.
        /// </summary>
        Dictionary<string, byte[]> charStringsMap;
        /// <summary>
        /// Null until UpdateClient builds its single record.
        /// </summary>
        OtfEncodingRecordTable[] encodingRecordTable;

        internal AspectLoader()
            : base()
        {
            // Default matrix so that UpdateClient can read M11 even when the font has no usable
            // /FontMatrix.
            fontMatrix = new PdfMatrix();
            this.tokenBuffer = new byte[1024];
            this.shiftTable = new int[256];
            this.lenIV = 4;
            this.subrsMap = new Dictionary<int, byte[]>();
            this.charStringsMap = new Dictionary<string, byte[]>();

            this.previousColor = AddinDictionary.containerInitialized;

            // Both code-to-name tables must exist before ParseClearText, which writes custom
            // encoding entries into both by index.
            this.LoadStandardEncoding();
            this.LoadStandardEncoding2();
        }

        /// <summary>
        /// Reports whether the font declared the standard encoding; meaningful only after
        /// UpdateClient.
        /// </summary>
        internal bool CloneMenu
        {
            get { return isStandarEncoding; }
        }

        internal override string[] ExtractActivator
        {
            get { return encoding; }
        }

        internal override OtfEncodingRecordTable[] ClearStream
        {
            get { return encodingRecordTable; }
        }

        /// <summary>
        /// Returns true when the first 24 bytes contain one of the two PostScript font header
        /// comments. It consumes up to 24 bytes from the stream's current position, and when fewer
        /// are available the unread tail of the buffer stays zero and is decoded along with the
        /// rest.
        /// </summary>
        internal static bool JoinStream(Stream stream)
        {
            byte[] buffer = new byte[24];
            int bytesRead = stream.Read(buffer, 0, buffer.Length);
            string content = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            return content.IndexOf("%!FontType") != -1 || content.IndexOf("%!PS-AdobeFont") != -1;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph-name table exposed through ExtractActivator. Every
        /// code starts as ".notdef", so codes with no assignment below, such as 0x7F or 0x80 to
        /// 0xA0, keep that name; for example 0x41 becomes "A" and 0xAE becomes "fi". ParseClearText
        /// may later overwrite entries with a font's own encoding.
        /// </summary>
        private void LoadStandardEncoding()
        {
            this.encoding = new string[256];
            for (int i = 0; i < this.encoding.Length; i++)
            {
                this.encoding[i] = ".notdef";
            }

            this.encoding['\x0020'] = "space";
            this.encoding['\x0021'] = "exclam";
            this.encoding['\x0022'] = "quotedbl";
            this.encoding['\x0023'] = "numbersign";
            this.encoding['\x0024'] = "dollar";
            this.encoding['\x0025'] = "percent";
            this.encoding['\x0026'] = "ampersand";
            this.encoding['\x0027'] = "quoteright";
            this.encoding['\x0028'] = "parenleft";
            this.encoding['\x0029'] = "parenright";
            this.encoding['\x002a'] = "asterisk";
            this.encoding['\x002b'] = "plus";
            this.encoding['\x002c'] = "comma"; ;
            this.encoding['\x002d'] = "hyphen";
            this.encoding['\x002e'] = "period";
            this.encoding['\x002f'] = "slash";
            this.encoding['\x0030'] = "zero";
            this.encoding['\x0031'] = "one";
            this.encoding['\x0032'] = "two";
            this.encoding['\x0033'] = "three";
            this.encoding['\x0034'] = "four";
            this.encoding['\x0035'] = "five";
            this.encoding['\x0036'] = "six";
            this.encoding['\x0037'] = "seven";
            this.encoding['\x0038'] = "eight";
            this.encoding['\x0039'] = "nine";
            this.encoding['\x003a'] = "colon";
            this.encoding['\x003b'] = "semicolon";
            this.encoding['\x003c'] = "less";
            this.encoding['\x003d'] = "equal";
            this.encoding['\x003e'] = "greater";
            this.encoding['\x003f'] = "question";
            this.encoding['\x0040'] = "at";
            this.encoding['\x0041'] = "A";
            this.encoding['\x0042'] = "B";
            this.encoding['\x0043'] = "C";
            this.encoding['\x0044'] = "D";
            this.encoding['\x0045'] = "E";
            this.encoding['\x0046'] = "F";
            this.encoding['\x0047'] = "G";
            this.encoding['\x0048'] = "H";
            this.encoding['\x0049'] = "I";
            this.encoding['\x004a'] = "J";
            this.encoding['\x004b'] = "K";
            this.encoding['\x004c'] = "L";
            this.encoding['\x004d'] = "M";
            this.encoding['\x004e'] = "N";
            this.encoding['\x004f'] = "O";
            this.encoding['\x0050'] = "P";
            this.encoding['\x0051'] = "Q";
            this.encoding['\x0052'] = "R";
            this.encoding['\x0053'] = "S";
            this.encoding['\x0054'] = "T";
            this.encoding['\x0055'] = "U";
            this.encoding['\x0056'] = "V";
            this.encoding['\x0057'] = "W";
            this.encoding['\x0058'] = "X";
            this.encoding['\x0059'] = "Y";
            this.encoding['\x005a'] = "Z";
            this.encoding['\x005b'] = "bracketleft";
            this.encoding['\x005c'] = "backslash";
            this.encoding['\x005d'] = "bracketright";
            this.encoding['\x005e'] = "asciicircum";
            this.encoding['\x005f'] = "underscore";
            this.encoding['\x0060'] = "quoteleft";
            this.encoding['\x0061'] = "a";
            this.encoding['\x0062'] = "b";
            this.encoding['\x0063'] = "c";
            this.encoding['\x0064'] = "d";
            this.encoding['\x0065'] = "e";
            this.encoding['\x0066'] = "f";
            this.encoding['\x0067'] = "g";
            this.encoding['\x0068'] = "h";
            this.encoding['\x0069'] = "i";
            this.encoding['\x006a'] = "j";
            this.encoding['\x006b'] = "k";
            this.encoding['\x006c'] = "l";
            this.encoding['\x006d'] = "m";
            this.encoding['\x006e'] = "n";
            this.encoding['\x006f'] = "o";
            this.encoding['\x0070'] = "p";
            this.encoding['\x0071'] = "q";
            this.encoding['\x0072'] = "r";
            this.encoding['\x0073'] = "s";
            this.encoding['\x0074'] = "t";
            this.encoding['\x0075'] = "u";
            this.encoding['\x0076'] = "v";
            this.encoding['\x0077'] = "w";
            this.encoding['\x0078'] = "x";
            this.encoding['\x0079'] = "y";
            this.encoding['\x007a'] = "z";
            this.encoding['\x007b'] = "braceleft";
            this.encoding['\x007c'] = "bar";
            this.encoding['\x007d'] = "braceright";
            this.encoding['\x007e'] = "asciitilde";
            this.encoding['\x00a1'] = "exclamdown";
            this.encoding['\x00a2'] = "cent";
            this.encoding['\x00a3'] = "sterling";
            this.encoding['\x00a4'] = "fraction";
            this.encoding['\x00a5'] = "yen";
            this.encoding['\x00a6'] = "florin";
            this.encoding['\x00a7'] = "section";
            this.encoding['\x00a8'] = "currency1";
            this.encoding['\x00a9'] = "quotesingle";
            this.encoding['\x00aa'] = "quotedblleft";
            this.encoding['\x00ab'] = "guillemotleft";
            this.encoding['\x00ac'] = "guilsinglleft";
            this.encoding['\x00ad'] = "guilsinglright";
            this.encoding['\x00ae'] = "fi";
            this.encoding['\x00af'] = "fl";
            this.encoding['\x00b1'] = "endash";
            this.encoding['\x00b2'] = "dagger";
            this.encoding['\x00b3'] = "daggerdbl";
            this.encoding['\x00b4'] = "periodcentered";
            this.encoding['\x00b6'] = "paragraph";
            this.encoding['\x00b7'] = "bullet";
            this.encoding['\x00b8'] = "quotesinglbase";
            this.encoding['\x00b9'] = "quotedblbase";
            this.encoding['\x00ba'] = "quotedblright";
            this.encoding['\x00bb'] = "guillemotright";
            this.encoding['\x00bc'] = "ellipsis";
            this.encoding['\x00bd'] = "perthousand";
            this.encoding['\x00bf'] = "questiondown";
            this.encoding['\x00c1'] = "grave";
            this.encoding['\x00c2'] = "acute";
            this.encoding['\x00c3'] = "circumflex";
            this.encoding['\x00c4'] = "tilde";
            this.encoding['\x00c5'] = "macron";
            this.encoding['\x00c6'] = "breve";
            this.encoding['\x00c7'] = "dotaccent";
            this.encoding['\x00c8'] = "dieresis";
            this.encoding['\x00ca'] = "ring";
            this.encoding['\x00cb'] = "cedilla";
            this.encoding['\x00cd'] = "hungarumlaut";
            this.encoding['\x00ce'] = "ogonek";
            this.encoding['\x00cf'] = "caron";
            this.encoding['\x00d0'] = "emdash";
            this.encoding['\x00e1'] = "AE";
            this.encoding['\x00e3'] = "ordfeminine";
            this.encoding['\x00e8'] = "Lslash";
            this.encoding['\x00e9'] = "Oslash";
            this.encoding['\x00ea'] = "OE";
            this.encoding['\x00eb'] = "ordmasculine";
            this.encoding['\x00f1'] = "ae";
            this.encoding['\x00f5'] = "dotlessi";
            this.encoding['\x00f8'] = "lslash";
            this.encoding['\x00f9'] = "oslash";
            this.encoding['\x00fa'] = "oe";
            this.encoding['\x00fb'] = "germandbls";
        }

        /// <summary>
        /// Fills standardEncoding with the same 256 code-to-name pairs as encoding, as a separate
        /// array, so AddClient has its own table; ParseClearText writes a font's custom entries
        /// into both.
        /// </summary>
        private void LoadStandardEncoding2()
        {
            this.standardEncoding = new string[256];
            for (int i = 0; i < this.standardEncoding.Length; i++)
            {
                this.standardEncoding[i] = ".notdef";
            }

            this.standardEncoding['\x0020'] = "space";
            this.standardEncoding['\x0021'] = "exclam";
            this.standardEncoding['\x0022'] = "quotedbl";
            this.standardEncoding['\x0023'] = "numbersign";
            this.standardEncoding['\x0024'] = "dollar";
            this.standardEncoding['\x0025'] = "percent";
            this.standardEncoding['\x0026'] = "ampersand";
            this.standardEncoding['\x0027'] = "quoteright";
            this.standardEncoding['\x0028'] = "parenleft";
            this.standardEncoding['\x0029'] = "parenright";
            this.standardEncoding['\x002a'] = "asterisk";
            this.standardEncoding['\x002b'] = "plus";
            this.standardEncoding['\x002c'] = "comma"; ;
            this.standardEncoding['\x002d'] = "hyphen";
            this.standardEncoding['\x002e'] = "period";
            this.standardEncoding['\x002f'] = "slash";
            this.standardEncoding['\x0030'] = "zero";
            this.standardEncoding['\x0031'] = "one";
            this.standardEncoding['\x0032'] = "two";
            this.standardEncoding['\x0033'] = "three";
            this.standardEncoding['\x0034'] = "four";
            this.standardEncoding['\x0035'] = "five";
            this.standardEncoding['\x0036'] = "six";
            this.standardEncoding['\x0037'] = "seven";
            this.standardEncoding['\x0038'] = "eight";
            this.standardEncoding['\x0039'] = "nine";
            this.standardEncoding['\x003a'] = "colon";
            this.standardEncoding['\x003b'] = "semicolon";
            this.standardEncoding['\x003c'] = "less";
            this.standardEncoding['\x003d'] = "equal";
            this.standardEncoding['\x003e'] = "greater";
            this.standardEncoding['\x003f'] = "question";
            this.standardEncoding['\x0040'] = "at";
            this.standardEncoding['\x0041'] = "A";
            this.standardEncoding['\x0042'] = "B";
            this.standardEncoding['\x0043'] = "C";
            this.standardEncoding['\x0044'] = "D";
            this.standardEncoding['\x0045'] = "E";
            this.standardEncoding['\x0046'] = "F";
            this.standardEncoding['\x0047'] = "G";
            this.standardEncoding['\x0048'] = "H";
            this.standardEncoding['\x0049'] = "I";
            this.standardEncoding['\x004a'] = "J";
            this.standardEncoding['\x004b'] = "K";
            this.standardEncoding['\x004c'] = "L";
            this.standardEncoding['\x004d'] = "M";
            this.standardEncoding['\x004e'] = "N";
            this.standardEncoding['\x004f'] = "O";
            this.standardEncoding['\x0050'] = "P";
            this.standardEncoding['\x0051'] = "Q";
            this.standardEncoding['\x0052'] = "R";
            this.standardEncoding['\x0053'] = "S";
            this.standardEncoding['\x0054'] = "T";
            this.standardEncoding['\x0055'] = "U";
            this.standardEncoding['\x0056'] = "V";
            this.standardEncoding['\x0057'] = "W";
            this.standardEncoding['\x0058'] = "X";
            this.standardEncoding['\x0059'] = "Y";
            this.standardEncoding['\x005a'] = "Z";
            this.standardEncoding['\x005b'] = "bracketleft";
            this.standardEncoding['\x005c'] = "backslash";
            this.standardEncoding['\x005d'] = "bracketright";
            this.standardEncoding['\x005e'] = "asciicircum";
            this.standardEncoding['\x005f'] = "underscore";
            this.standardEncoding['\x0060'] = "quoteleft";
            this.standardEncoding['\x0061'] = "a";
            this.standardEncoding['\x0062'] = "b";
            this.standardEncoding['\x0063'] = "c";
            this.standardEncoding['\x0064'] = "d";
            this.standardEncoding['\x0065'] = "e";
            this.standardEncoding['\x0066'] = "f";
            this.standardEncoding['\x0067'] = "g";
            this.standardEncoding['\x0068'] = "h";
            this.standardEncoding['\x0069'] = "i";
            this.standardEncoding['\x006a'] = "j";
            this.standardEncoding['\x006b'] = "k";
            this.standardEncoding['\x006c'] = "l";
            this.standardEncoding['\x006d'] = "m";
            this.standardEncoding['\x006e'] = "n";
            this.standardEncoding['\x006f'] = "o";
            this.standardEncoding['\x0070'] = "p";
            this.standardEncoding['\x0071'] = "q";
            this.standardEncoding['\x0072'] = "r";
            this.standardEncoding['\x0073'] = "s";
            this.standardEncoding['\x0074'] = "t";
            this.standardEncoding['\x0075'] = "u";
            this.standardEncoding['\x0076'] = "v";
            this.standardEncoding['\x0077'] = "w";
            this.standardEncoding['\x0078'] = "x";
            this.standardEncoding['\x0079'] = "y";
            this.standardEncoding['\x007a'] = "z";
            this.standardEncoding['\x007b'] = "braceleft";
            this.standardEncoding['\x007c'] = "bar";
            this.standardEncoding['\x007d'] = "braceright";
            this.standardEncoding['\x007e'] = "asciitilde";
            this.standardEncoding['\x00a1'] = "exclamdown";
            this.standardEncoding['\x00a2'] = "cent";
            this.standardEncoding['\x00a3'] = "sterling";
            this.standardEncoding['\x00a4'] = "fraction";
            this.standardEncoding['\x00a5'] = "yen";
            this.standardEncoding['\x00a6'] = "florin";
            this.standardEncoding['\x00a7'] = "section";
            this.standardEncoding['\x00a8'] = "currency1";
            this.standardEncoding['\x00a9'] = "quotesingle";
            this.standardEncoding['\x00aa'] = "quotedblleft";
            this.standardEncoding['\x00ab'] = "guillemotleft";
            this.standardEncoding['\x00ac'] = "guilsinglleft";
            this.standardEncoding['\x00ad'] = "guilsinglright";
            this.standardEncoding['\x00ae'] = "fi";
            this.standardEncoding['\x00af'] = "fl";
            this.standardEncoding['\x00b1'] = "endash";
            this.standardEncoding['\x00b2'] = "dagger";
            this.standardEncoding['\x00b3'] = "daggerdbl";
            this.standardEncoding['\x00b4'] = "periodcentered";
            this.standardEncoding['\x00b6'] = "paragraph";
            this.standardEncoding['\x00b7'] = "bullet";
            this.standardEncoding['\x00b8'] = "quotesinglbase";
            this.standardEncoding['\x00b9'] = "quotedblbase";
            this.standardEncoding['\x00ba'] = "quotedblright";
            this.standardEncoding['\x00bb'] = "guillemotright";
            this.standardEncoding['\x00bc'] = "ellipsis";
            this.standardEncoding['\x00bd'] = "perthousand";
            this.standardEncoding['\x00bf'] = "questiondown";
            this.standardEncoding['\x00c1'] = "grave";
            this.standardEncoding['\x00c2'] = "acute";
            this.standardEncoding['\x00c3'] = "circumflex";
            this.standardEncoding['\x00c4'] = "tilde";
            this.standardEncoding['\x00c5'] = "macron";
            this.standardEncoding['\x00c6'] = "breve";
            this.standardEncoding['\x00c7'] = "dotaccent";
            this.standardEncoding['\x00c8'] = "dieresis";
            this.standardEncoding['\x00ca'] = "ring";
            this.standardEncoding['\x00cb'] = "cedilla";
            this.standardEncoding['\x00cd'] = "hungarumlaut";
            this.standardEncoding['\x00ce'] = "ogonek";
            this.standardEncoding['\x00cf'] = "caron";
            this.standardEncoding['\x00d0'] = "emdash";
            this.standardEncoding['\x00e1'] = "AE";
            this.standardEncoding['\x00e3'] = "ordfeminine";
            this.standardEncoding['\x00e8'] = "Lslash";
            this.standardEncoding['\x00e9'] = "Oslash";
            this.standardEncoding['\x00ea'] = "OE";
            this.standardEncoding['\x00eb'] = "ordmasculine";
            this.standardEncoding['\x00f1'] = "ae";
            this.standardEncoding['\x00f5'] = "dotlessi";
            this.standardEncoding['\x00f8'] = "lslash";
            this.standardEncoding['\x00f9'] = "oslash";
            this.standardEncoding['\x00fa'] = "oe";
            this.standardEncoding['\x00fb'] = "germandbls";
        }

        /// <summary>
        /// Glyph indices are character codes here, so the code passes through unchanged.
        /// </summary>
        internal override int EnableAssistant(int index)
        {
            return index;
        }

        /// <summary>
        /// Hands glyph outlining to a DomainEventArgs built over this loader and returns what its
        /// AttachStore produces for the index and path; glyphSize is not used on this path.
        /// </summary>
        protected override GlyphDefinition ExtractDisk(int glyphIndex, double glyphSize, ExtensibleGraphicPath graphicPath)
        {
            DomainEventArgs parser = new DomainEventArgs(this);
            return parser.AttachStore(glyphIndex, graphicPath);
        }

        /// <summary>
        /// Linear search of namesSet for the first entry equal to name. Returns its index, or 0
        /// when nothing matches, so a miss cannot be told apart from a match at index 0.
        /// </summary>
        internal override int DeployDockingPane(string name)
        {
            int fontCharCode = 0;
            for (int i = 0; i < this.namesSet.Length; i++)
            {
                if (namesSet[i] == name)
                {
                    fontCharCode = i;
                    break;
                }
            }
            return fontCharCode;
        }

        /// <summary>
        /// Maps a character code to its glyph name through namesSet, then to the decrypted glyph
        /// program. Returns null for codes outside 0 to 255, for a null name, or for a name with no
        /// entry in charStringsMap.
        /// </summary>
        internal byte[] CloneQueue(int fontCharCode)
        {
            byte[] encoded = null;
            if (fontCharCode >= 0 && fontCharCode < 256)
            {
                string charString = this.namesSet[fontCharCode];
                if (charString != null)
                {
                    this.charStringsMap.TryGetValue(charString, out encoded);
                }
            }
            return encoded;
        }

        /// <summary>
        /// Same lookup as CloneQueue but through standardEncoding, so it follows the built-in table
        /// plus any custom /Encoding entries; null when the code is out of range or the glyph is
        /// absent.
        /// </summary>
        internal byte[] AddClient(int fontCharCode)
        {
            byte[] encoded = null;
            if (fontCharCode >= 0 && fontCharCode < this.standardEncoding.Length)
            {
                string charString = this.standardEncoding[fontCharCode];
                if (charString != null)
                {
                    this.charStringsMap.TryGetValue(charString, out encoded);
                }
            }
            return encoded;
        }

        /// <summary>
        /// Returns the decrypted subroutine with this number, or null when /Subrs did not define
        /// it.
        /// </summary>
        internal byte[] FreeDevice(int subrIndex)
        {
            byte[] encoded = null;
            this.subrsMap.TryGetValue(subrIndex, out encoded);
            return encoded;
        }

        /// <summary>
        /// Parses a whole Type 1 font from the stream's current position. The clear text must be
        /// read first because it ends exactly after "eexec", where the binary part begins. The
        /// clear text is capped at 16384 bytes and the binary part at 256000 bytes.
        /// </summary>
        internal void UpdateClient(Stream stream)
        {
            byte[] buffer = new byte[16384];
            int dataLength = this.ReadClearText(stream, buffer);

            byte[] encoded = new byte[256000];
            int encodedLength = this.ReadEncryptedPortion(stream, encoded);

            int pos = 0;
            // A leading 0x80 followed by segment type 1 or 2 is a PFB segment header: the marker,
            // the type byte and a four-byte length, so decryption starts six bytes in.
            if (encoded[0] == 128)
            {
                if (encoded[1] == 1 || encoded[1] == 2)
                {
                    pos = 6;
                }
            }

            // eexec decryption with key 55665, discarding the first four plaintext bytes; the
            // output is four bytes shorter than the input, which the next line mirrors in
            // encodedLength.
            encoded = this.Decrypt(encoded, pos, encodedLength, 55665, 4);
            encodedLength -= 4;

            this.ParseClearText(buffer, dataLength);

            // lenIV must be known before Subrs and CharStrings are parsed, because it sets how
            // many bytes their own decryption discards.
            this.ParseLenIV(encoded, encodedLength);
            this.ParseSubrs(encoded, encodedLength);
            this.ParseCharStrings(encoded, encodedLength);
            // FindActivity gets the number of glyph programs actually stored, which may be fewer
            // than /CharStrings declares if some entries fail validation.
            FindActivity = charStringsMap.Count;

            if (this.fontMatrix == null)
            {
                this.sessionCache = 1000;
            }
            else
            {
                // Units per em as the reciprocal of the horizontal scale, rounded by adding 0.5
                // before the cast: M11 = 0.001 gives 1000.5, stored as 1000.
                this.sessionCache = (ushort)((1 / fontMatrix.M11) + 0.5);
            }

            // Publishes a single record with platform 3 and encoding 1, the Windows Unicode
            // pairing in OpenType cmap terms, and hands the same record to wrapperCount.
            this.encodingRecordTable = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable tableItem = new OtfEncodingRecordTable();
            tableItem.PlatformID = 3;
            tableItem.EncodingID = 1;
            tableItem.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeEncoding;
            this.encodingRecordTable[0] = tableItem;

            this.wrapperCount = tableItem;
        }

        /// <summary>
        /// Copies the stream byte by byte into buffer until it fills or the bytes just read end
        /// with "eexec". On a match the returned length stops before the final 'c', so "eexe" stays
        /// in the buffer and the stream sits right after "eexec". Example: if the 'c' lands at
        /// position 100, the method returns 100.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] buffer)
        {
            int pos = 0;
            while (pos < buffer.Length)
            {
                int next = stream.ReadByte();
                if (next == -1)
                {
                    break;
                }
                buffer[pos] = (byte)next;
                // A 'c' is the only byte that can end the keyword, so the backward comparison runs
                // only then.
                if (buffer[pos] == 'c')
                {
                    string key = "eexec";
                    int i = 4;
                    int j = pos;
                    bool found = true;
                    // Walks backwards from the current byte, matching key[4] down to key[0]; a
                    // full match leaves i at -1.
                    for (; j >= 0 && i >= 0; j--, i--)
                    {
                        if (buffer[j] != key[i])
                        {
                            found = false;
                            break;
                        }
                    }

                    // If the buffer start was reached before the key was exhausted, the keyword is
                    // not complete.
                    if (i > 0)
                    {
                        found = false;
                    }
                    if (found)
                    {
                        break;
                    }
                }
                pos++;
            }
            return pos;
        }

        /// <summary>
        /// Skips spaces, line feeds and carriage returns after "eexec", then steps back one byte so
        /// the first binary byte is read again. It needs a seekable stream with a known Length.
        /// Returns how many bytes were copied, at most the buffer size.
        /// </summary>
        private int ReadEncryptedPortion(Stream stream, byte[] encoded)
        {
            int bt;
            for (bt = stream.ReadByte(); bt == 0x20 || bt == 0x0A || bt == 0x0D; bt = stream.ReadByte())
            {
            }
            stream.Position--;

            int binLength = (int)(stream.Length - stream.Position);
            return stream.Read(encoded, 0, Math.Min(binLength, encoded.Length));
        }

        /// <summary>
        /// Type 1 decryption: each output byte is the cipher byte XOR bits 8 to 15 of the running
        /// key r, and r then becomes (cipher + r) * 52845 + 22719. The first discardBytes plaintext
        /// bytes are dropped, so count 10 with discardBytes 4 gives 6 bytes. Only r's low 16 bits
        /// affect bits 8 to 15, so keeping r in a long gives the same bytes as 16-bit arithmetic.
        /// </summary>
        private byte[] Decrypt(byte[] encoded, int index, int count, int key, int discardBytes)
        {
            byte[] output = null;

            if (discardBytes >= 0)
            {
                output = new byte[count - discardBytes];
                int c1 = 52845;
                int c2 = 22719;
                long r = key;

                for (int i = index; i < index + count; i++)
                {
                    if (i - index >= discardBytes)
                    {
                        output[i - index - discardBytes] = (byte)(encoded[i] ^ r >> 8);
                    }
                    r = (encoded[i] + r) * c1 + c2;
                }
            }
            else
            {
                output = new byte[count];
                Buffer.BlockCopy(encoded, index, output, 0, count);
            }
            return output;
        }

        /// <summary>
        /// Boyer-Moore-Horspool search for value in encoded, starting from the array's first byte.
        /// Returns the index where the match starts, or -1. Example: searching "/Subrs" in
        /// "xx/Subrs", the first check compares 'b' with 's', shifts a from 6 to 8, then matches
        /// backwards down to the '/' and returns 2.
        /// </summary>
        private int FindString(byte[] encoded, int index, int count, string value)
        {
            int i = 0;
            for (; i < 256; i++)
            {
                this.shiftTable[i] = value.Length;
            }

            // Each key character's skip is its distance from the key's end; the last character
            // gets 0, and characters not in the key keep the full key length.
            i = 1;
            while (i <= value.Length)
            {
                this.shiftTable[value[i - 1]] = value.Length - i;
                i++;
            }

            int m = value.Length;
            int n = encoded.Length;
            int a;
            int b;
            a = m;
            b = a;
            // a is a one-based position in the text and b in the key; a match walks both down
            // together, and a mismatch moves a forward by the larger of the table skip and the
            // matched length plus one, then restarts b at the key's end.
            do
            {
                if (encoded[a - 1] == value[b - 1])
                {
                    a--;
                    b--;
                }
                else
                {
                    if (m - b + 1 > this.shiftTable[encoded[a - 1]])
                    {
                        a = a + m - b + 1;
                    }
                    else
                    {
                        a = a + this.shiftTable[encoded[a - 1]];
                    }
                    b = m;
                }
            }
            while (!(b < 1 || a > n));

            // The loop also ends when a runs past the text; a match leaves b at 0 and a at the
            // match's start.
            if (a >= n)
            {
                return -1;
            }
            return a;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies the following run of other bytes into value up to
        /// its capacity. Returns the index just past the token and reports how many bytes were
        /// copied; at the end of the data it returns with length 0.
        /// </summary>
        private int ReadToken(byte[] encoded, int index, int count, byte[] value, out int valueLen)
        {
            int valueIdx = 0;
            while (index < count && (encoded[index] == ' ' || encoded[index] == '\r' || encoded[index] == '\n'))
            {
                index++;
            }

            while (index < count && encoded[index] != ' ' && encoded[index] != '\r' && encoded[index] != '\n')
            {
                if (valueIdx < value.Length)
                {
                    value[valueIdx] = encoded[index];
                    valueIdx++;
                }
                index++;
            }

            valueLen = valueIdx;
            return index;
        }

        /// <summary>
        /// Reads a token like ReadToken and turns it into a number, taking each byte as a decimal
        /// digit from the last one up. Example: "123" gives 3*1 + 2*10 + 1*100 = 123. An empty
        /// token gives 0, and a sign or other non-digit byte is not treated specially.
        /// </summary>
        private int ReadInteger(byte[] encoded, int index, int count, byte[] value, out int valueLen)
        {
            int valueIdx = 0;

            while (index < count && (encoded[index] == ' ' || encoded[index] == '\r' || encoded[index] == '\n'))
            {
                index++;
            }

            while (index < count && encoded[index] != ' ' && encoded[index] != '\r' && encoded[index] != '\n')
            {
                if (valueIdx < value.Length)
                {
                    value[valueIdx] = encoded[index];
                    valueIdx++;
                }
                index++;
            }

            valueLen = 0;
            --valueIdx;
            int factor = 1;

            for (; valueIdx >= 0; valueIdx--)
            {
                valueLen += (((int)(value[valueIdx]) - '0') * factor);
                factor *= 10;
            }
            return index;
        }

        /// <summary>
        /// Reads numbers between token1 and token2, such as "[0.001 0 0 0.001 0 0]". The opening
        /// delimiter is skipped when present, and reading stops at the token ending in token2,
        /// whose last character is cut off. A closing delimiter standing alone as "]" ends the loop
        /// without adding a value.
        /// </summary>
        private double[] ReadArray(byte[] encoded, int index, int count, char token1, char token2)
        {
            List<double> list = new List<double>();
            int length = 0;
            double value = 0;
            bool isLastValue = false;

            while (index < count && (encoded[index] == '\x0020' || encoded[index] == '\x000d' || encoded[index] == '\x000a'))
            {
                index++;
            }

            if (index < count)
            {
                if (encoded[index] == token1)
                {
                    index++;
                }

                do
                {
                    index = this.ReadToken(encoded, index, count, tokenBuffer, out length);
                    // Also stops when a token reaches the end of the data, so a final number
                    // touching count is not added.
                    if (length == 0 || index >= count)
                    {
                        break;
                    }

                    if (tokenBuffer[length - 1] == token2)
                    {
                        length--;
                        if (length == 0)
                        {
                            break;
                        }
                        isLastValue = true;
                    }

                    // A token that fails to parse is still added, as 0, because TryParse sets the
                    // out value to its default on failure.
                    bool result = double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                    list.Add(value);
                }
                while (!isLastValue);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Compares a byte token with an ASCII string; both length and every byte must match.
        /// </summary>
        private bool TokenEquals(byte[] encoded, int count, string value)
        {
            if (count != value.Length)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (encoded[i] != value[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pulls /FontMatrix, /FontBBox and /Encoding out of the clear-text buffer. A missing key,
        /// or an array with too few numbers, leaves the previous value in place.
        /// </summary>
        private void ParseClearText(byte[] encoded, int count)
        {
            int len = 0;
            int pos = 0;
            int index = this.FindString(encoded, 0, count, "/FontMatrix");

            if (index != -1)
            {
                // The numbers start right after the key, hence the key's length is added to the
                // match index.
                double[] values = this.ReadArray(encoded, index + "/FontMatrix".Length, count, '[', ']');
                if (values.Length >= 6)
                {
                    this.fontMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                }
            }

            index = this.FindString(encoded, 0, count, "/FontBBox");

            if (index != -1)
            {
                double[] values = this.ReadArray(encoded, index + "/FontBBox".Length, count, '[', ']');
                if (values.Length >= 4)
                {
                    this.versionMap = new BoundingBox(values[0], values[1], values[2], values[3]);
                }
            }

            index = this.FindString(encoded, 0, count, "/Encoding");
            if (index != -1)
            {
                pos = this.ReadToken(encoded, index + "/Encoding".Length, count, tokenBuffer, out len);
                int state = -1;
                int charCode = 0;

                // The token after /Encoding is either the name StandardEncoding or the size of a
                // custom array, as in "256 array".
                this.isStandarEncoding = this.TokenEquals(tokenBuffer, len, "StandardEncoding");
                if (!this.isStandarEncoding)
                {
                    int arrayDefinition = 0;
                    int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out arrayDefinition);
                    if (arrayDefinition > 0)
                    {
                        // Custom entries look like "dup 65 /A put". The state moves from -1 to 1
                        // on "dup", to 2 once the code parses, and back to -1 after the name is
                        // stored; other tokens such as "put" are ignored. The loop ends on
                        // "readonly" or at the end of the data.
                        while (true)
                        {
                            pos = this.ReadToken(encoded, pos, count, tokenBuffer, out len);
                            if (len == 0 || pos >= count)
                            {
                                break;
                            }

                            if (this.TokenEquals(tokenBuffer, len, "dup"))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                if (int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out charCode))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                string name = Encoding.UTF8.GetString(tokenBuffer, 0, len);
                                if (charCode >= 0 && charCode < this.encoding.Length && charCode < this.standardEncoding.Length)
                                {
                                    // Names keep their leading slash in the file, so it is
                                    // removed; out-of-range codes are skipped and both tables take
                                    // the same name.
                                    this.encoding[charCode] = name.Substring(1);
                                    this.standardEncoding[charCode] = name.Substring(1);
                                }
                                state = -1;
                            }
                            else if (this.TokenEquals(tokenBuffer, len, "readonly"))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer after /lenIV; 6 is the length of that key. Without the key the default
        /// of 4 stays, and a token that fails to parse sets lenIV to 0.
        /// </summary>
        private void ParseLenIV(byte[] encoded, int count)
        {
            int index = this.FindString(encoded, 0, count, "/lenIV");
            if (index == -1)
            {
                return;
            }
            index = index + 6;
            int len, pos;
            pos = this.ReadToken(encoded, index, count, tokenBuffer, out len);
            if (len > 0)
            {
                int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
            }
        }

        /// <summary>
        /// Parses "/Subrs n array" and its n entries. 6 is the length of "/Subrs". Tokens are
        /// skipped until the first "dup", then the index moves back three bytes to the 'd', so
        /// ParseSubr reads "dup" again as the start of entry 0.
        /// </summary>
        private void ParseSubrs(byte[] encoded, int count)
        {
            int index = this.FindString(encoded, 0, count, "/Subrs");
            if (index == -1)
            {
                return;
            }
            index = index + 6;

            int arrayCount;
            index = this.ReadInteger(encoded, index, count, tokenBuffer, out arrayCount);

            int len;
            bool isDup = false;
            do
            {
                index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
                if (len == 0 || index >= count)
                {
                    break;
                }
                isDup = this.TokenEquals(tokenBuffer, len, "dup");
            }
            while (!isDup);

            if (isDup)
            {
                index = index - 3;
                for (int i = 0; i < arrayCount; i++)
                {
                    this.ParseSubr(encoded, count, ref index);
                }
            }
        }

        /// <summary>
        /// Parses one entry of the form "dup 5 23 RD &lt;23 binary bytes&gt; NP". After the length,
        /// the next token (the read marker) is skipped along with the single separator byte before
        /// the binary data. An entry whose length is shorter than lenIV or runs past the data is
        /// not stored. After storing, the index moves to the end of the line so the next entry
        /// starts on a fresh line.
        /// </summary>
        private void ParseSubr(byte[] encoded, int count, ref int index)
        {
            int len;
            index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
            if (len == 0 || index >= count)
            {
                return;
            }

            if (!this.TokenEquals(tokenBuffer, len, "dup"))
            {
                return;
            }

            int subr;
            index = this.ReadInteger(encoded, index, count, tokenBuffer, out subr);

            if (subr < 0)
            {
                return;
            }

            int binLength;
            index = this.ReadInteger(encoded, index, count, tokenBuffer, out binLength);

            if (binLength > 0)
            {
                index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
                index++;

                if (binLength < this.lenIV || binLength > count - index)
                {
                    return;
                }

                // Subroutines use the charstring key 4330 and drop lenIV leading bytes, so a
                // 23-byte entry with lenIV 4 yields 19 bytes.
                byte[] subrs = this.Decrypt(encoded, index, binLength, 4330, this.lenIV);
                this.subrsMap[subr] = subrs;
                index = index + binLength;

                while (index < count && encoded[index] != '\x000a' && encoded[index] != '\x000d')
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Parses "/CharStrings n dict dup begin" and its n glyph entries. 12 is the length of
        /// "/CharStrings", and the scan then moves to the first '/', where the first glyph name
        /// starts.
        /// </summary>
        private void ParseCharStrings(byte[] encoded, int count)
        {
            int index = this.FindString(encoded, 0, count, "/CharStrings");
            if (index == -1)
            {
                return;
            }
            index = index + 12;

            int arrayCount;
            index = this.ReadInteger(encoded, index, count, tokenBuffer, out arrayCount);

            while (index < count && encoded[index] != '\x002f')
            {
                index++;
            }

            for (int i = 0; i < arrayCount; i++)
            {
                this.ParseCharString(encoded, count, ref index);
            }
        }

        /// <summary>
        /// Parses one glyph entry of the form "/A 23 RD &lt;23 binary bytes&gt; ND". The entry must
        /// start with '/', otherwise nothing is read and the index stays put. The binary part is
        /// decrypted like a subroutine and stored under the name without its slash; a repeated name
        /// replaces the earlier program.
        /// </summary>
        private void ParseCharString(byte[] encoded, int count, ref int index)
        {
            if (index >= encoded.Length || index >= count)
            {
                return;
            }
            if (encoded[index] != '\x002f')
            {
                return;
            }
            int len;
            index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
            string name = Encoding.UTF8.GetString(tokenBuffer, 0, len);
            name = name.Substring(1);
            int binLength;
            index = this.ReadInteger(encoded, index, count, tokenBuffer, out binLength);
            index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
            // Steps over the single separator byte between the read marker and the binary data.
            index++;

            if (binLength < 0 || binLength < this.lenIV || binLength > count - index)
            {
                return;
            }

            byte[] value = this.Decrypt(encoded, index, binLength, 4330, this.lenIV);

            this.charStringsMap[name] = value;
            index = index + binLength;

            // Reads the end marker token after the binary data, then skips whitespace so the index
            // rests on the next entry's '/'.
            index = this.ReadToken(encoded, index, count, tokenBuffer, out len);
            while (index < count && (encoded[index] == '\x20' || encoded[index] == '\x0d' || encoded[index] == '\x0a'))
            {
                index++;
            }
        }
    }
}
