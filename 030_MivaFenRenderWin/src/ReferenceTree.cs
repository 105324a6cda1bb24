/*
 * Loads a font whose first part is plain text and whose second part is encrypted, and hands the
 * decrypted per-character programs to the rendering base class. DeleteEmulator drives the load. It
 * reads the clear part up to a marker, then reads and decrypts the rest, then parses header
 * values, the skip length, the numbered programs and the named programs, in that order, because
 * the programs are decrypted with the parsed skip length. The constructor builds two 256-entry
 * code-to-name tables, which codes listed in the header can overwrite; lookups by code go through
 * one of them, or through the inherited reasonCount, into the named-program dictionary. All
 * parsing shares one token buffer and one shift table, so calls on one instance must not overlap.
 */
namespace MivaFen.Render.Win
{
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Globalization;
    using System.IO;

    class ReferenceTree : DeviceResolver
    {
        /// <summary>
        /// Set by ParseHeader when the token after the encoding pattern equals the JoinLine(44476)
        /// text; while it is true, no header codes are applied to the name tables.
        /// </summary>
        private bool predefinedEncoding;
        /// <summary>
        /// Replaced by ParseHeader only when at least six numbers follow the matrix pattern;
        /// DeleteEmulator turns its M11 into previousGenerator.
        /// </summary>
        private PdfMatrix matrixInstance = new PdfMatrix();
        /// <summary>
        /// Scratch space shared by every token read. Tokens longer than 1024 bytes are cut to their
        /// first 1024 bytes, and the rest of the token is still consumed.
        /// </summary>
        private byte[] tokenBuffer = new byte[1024];
        /// <summary>
        /// Code-to-name table read by IncreaseCommand; it is built with the same contents as
        /// encodingDifferences, and header codes are written into both.
        /// </summary>
        private string[] differences;
        /// <summary>
        /// Code-to-name table exposed through DeleteConnection; it has the same length and starting
        /// values as differences.
        /// </summary>
        private string[] encodingDifferences;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted program. ParseSkipLength may replace
        /// the default of 4, and it must run before the program parsers use this value.
        /// </summary>
        private int skipLength = 4;
        /// <summary>
        /// Bad-character shift table for FindPattern, indexed by byte value; it is rebuilt on every
        /// call.
        /// </summary>
        private int[] shiftTable = new int[256];
        /// <summary>
        /// Decrypted programs keyed by the index written in the encrypted data; a repeated index
        /// overwrites the earlier program.
        /// </summary>
        private Dictionary<int, byte[]> indexedPrograms = new Dictionary<int, byte[]>();
        /// <summary>
        /// Decrypted programs keyed by name without its leading slash; a repeated name overwrites
        /// the earlier program, and the count becomes Show.
        /// </summary>
        private Dictionary<string, byte[]> namedPrograms = new Dictionary<string, byte[]>();
        /// <summary>
        /// Stays null until DeleteEmulator has run; after that it holds exactly one table.
        /// </summary>
        private OtfEncodingRecordTable[] sfntCharsetConversionTables;

        /// <summary>
        /// The name tables have to exist before DeleteEmulator runs, because ParseHeader writes
        /// header codes into them.
        /// </summary>
        internal ReferenceTree()
        {
            this.activeVersion = TreeNodeSettings.wrapperSet;
            InitEncodingNames();
            InitCodeToNameEncoding();
        }

        /// <summary>
        /// True only when ParseHeader found the encoding pattern followed by the predefined-name
        /// token; if the pattern is missing it keeps its default of false.
        /// </summary>
        internal bool BatchBuildFile
        {
            get
            {
                return predefinedEncoding;
            }
        }

        /// <summary>
        /// Returns the array held in the field itself, so changes made through it reach the
        /// instance.
        /// </summary>
        internal override string[] DeleteConnection
        {
            get
            {
                return encodingDifferences;
            }
        }

        internal override OtfEncodingRecordTable[] DeployAssembly
        {
            get
            {
                return sfntCharsetConversionTables;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes from the current position and looks for either of two JoinLine
        /// markers in their UTF-8 text. The stream is left advanced by the bytes read, so a caller
        /// that goes on to load the same stream has to reposition it. Bytes not filled by a short
        /// read stay zero and cannot produce a match.
        /// </summary>
        internal static bool ProcessOutline(Stream stream)
        {
            byte[] header = new byte[24];
            int count = stream.Read(header, 0, header.Length);

            string text = Encoding.UTF8.GetString(header, 0, header.Length);

            if (text.IndexOf(ViewResolver.JoinLine(44335)) != -1)
            {
                return true;
            }
            else if (text.IndexOf(ViewResolver.JoinLine(44356)) != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A default name fills every slot, then codes 32 to 126 and a selected set of codes from
        /// 161 to 251 get their own names. Codes that are not assigned, such as 127 to 160, keep
        /// the default name.
        /// </summary>
        private void InitEncodingNames()
        {
            this.encodingDifferences = new string[256];

            for (int i = 0; i < encodingDifferences.Length; i++)
            {
                encodingDifferences[i] = ViewResolver.JoinLine(30054);
            }

            encodingDifferences[32] = ViewResolver.JoinLine(30069);
            encodingDifferences[33] = ViewResolver.JoinLine(30080);
            encodingDifferences[34] = ViewResolver.JoinLine(30093);
            encodingDifferences[35] = ViewResolver.JoinLine(30110);
            encodingDifferences[36] = ViewResolver.JoinLine(30131);
            encodingDifferences[37] = ViewResolver.JoinLine(30144);
            encodingDifferences[38] = ViewResolver.JoinLine(30159);
            encodingDifferences[39] = ViewResolver.JoinLine(30178);
            encodingDifferences[40] = ViewResolver.JoinLine(30199);
            encodingDifferences[41] = ViewResolver.JoinLine(30218);
            encodingDifferences[42] = ViewResolver.JoinLine(30239);
            encodingDifferences[43] = ViewResolver.JoinLine(30256);
            encodingDifferences[44] = ViewResolver.JoinLine(30265);
            encodingDifferences[45] = ViewResolver.JoinLine(30276);
            encodingDifferences[46] = ViewResolver.JoinLine(30289);
            encodingDifferences[47] = ViewResolver.JoinLine(30302);
            encodingDifferences[48] = ViewResolver.JoinLine(30313);
            encodingDifferences[49] = ViewResolver.JoinLine(30322);
            encodingDifferences[50] = ViewResolver.JoinLine(30329);
            encodingDifferences[51] = ViewResolver.JoinLine(30336);
            encodingDifferences[52] = ViewResolver.JoinLine(30347);
            encodingDifferences[53] = ViewResolver.JoinLine(30356);
            encodingDifferences[54] = ViewResolver.JoinLine(30365);
            encodingDifferences[55] = ViewResolver.JoinLine(30372);
            encodingDifferences[56] = ViewResolver.JoinLine(30383);
            encodingDifferences[57] = ViewResolver.JoinLine(30394);
            encodingDifferences[58] = ViewResolver.JoinLine(30403);
            encodingDifferences[59] = ViewResolver.JoinLine(30414);
            encodingDifferences[60] = ViewResolver.JoinLine(30433);
            encodingDifferences[61] = ViewResolver.JoinLine(30442);
            encodingDifferences[62] = ViewResolver.JoinLine(30453);
            encodingDifferences[63] = ViewResolver.JoinLine(30468);
            encodingDifferences[64] = ViewResolver.JoinLine(30485);
            encodingDifferences[65] = ViewResolver.JoinLine(30490);
            encodingDifferences[66] = ViewResolver.JoinLine(30493);
            encodingDifferences[67] = ViewResolver.JoinLine(30496);
            encodingDifferences[68] = ViewResolver.JoinLine(30499);
            encodingDifferences[69] = ViewResolver.JoinLine(30502);
            encodingDifferences[70] = ViewResolver.JoinLine(30505);
            encodingDifferences[71] = ViewResolver.JoinLine(30508);
            encodingDifferences[72] = ViewResolver.JoinLine(30511);
            encodingDifferences[73] = ViewResolver.JoinLine(30514);
            encodingDifferences[74] = ViewResolver.JoinLine(30517);
            encodingDifferences[75] = ViewResolver.JoinLine(30520);
            encodingDifferences[76] = ViewResolver.JoinLine(30523);
            encodingDifferences[77] = ViewResolver.JoinLine(30526);
            encodingDifferences[78] = ViewResolver.JoinLine(30529);
            encodingDifferences[79] = ViewResolver.JoinLine(30532);
            encodingDifferences[80] = ViewResolver.JoinLine(30535);
            encodingDifferences[81] = ViewResolver.JoinLine(30538);
            encodingDifferences[82] = ViewResolver.JoinLine(30541);
            encodingDifferences[83] = ViewResolver.JoinLine(30544);
            encodingDifferences[84] = ViewResolver.JoinLine(30547);
            encodingDifferences[85] = ViewResolver.JoinLine(30550);
            encodingDifferences[86] = ViewResolver.JoinLine(30553);
            encodingDifferences[87] = ViewResolver.JoinLine(30556);
            encodingDifferences[88] = ViewResolver.JoinLine(30559);
            encodingDifferences[89] = ViewResolver.JoinLine(30562);
            encodingDifferences[90] = ViewResolver.JoinLine(30565);
            encodingDifferences[91] = ViewResolver.JoinLine(30568);
            encodingDifferences[92] = ViewResolver.JoinLine(30591);
            encodingDifferences[93] = ViewResolver.JoinLine(30610);
            encodingDifferences[94] = ViewResolver.JoinLine(30635);
            encodingDifferences[95] = ViewResolver.JoinLine(30658);
            encodingDifferences[96] = ViewResolver.JoinLine(30679);
            encodingDifferences[97] = ViewResolver.JoinLine(30698);
            encodingDifferences[98] = ViewResolver.JoinLine(30701);
            encodingDifferences[99] = ViewResolver.JoinLine(30704);
            encodingDifferences[100] = ViewResolver.JoinLine(28812);
            encodingDifferences[101] = ViewResolver.JoinLine(30707);
            encodingDifferences[102] = ViewResolver.JoinLine(30710);
            encodingDifferences[103] = ViewResolver.JoinLine(29210);
            encodingDifferences[104] = ViewResolver.JoinLine(30713);
            encodingDifferences[105] = ViewResolver.JoinLine(30716);
            encodingDifferences[106] = ViewResolver.JoinLine(30719);
            encodingDifferences[107] = ViewResolver.JoinLine(30722);
            encodingDifferences[108] = ViewResolver.JoinLine(30725);
            encodingDifferences[109] = ViewResolver.JoinLine(30728);
            encodingDifferences[110] = ViewResolver.JoinLine(30731);
            encodingDifferences[111] = ViewResolver.JoinLine(30734);
            encodingDifferences[112] = ViewResolver.JoinLine(30737);
            encodingDifferences[113] = ViewResolver.JoinLine(30740);
            encodingDifferences[114] = ViewResolver.JoinLine(30743);
            encodingDifferences[115] = ViewResolver.JoinLine(30746);
            encodingDifferences[116] = ViewResolver.JoinLine(30749);
            encodingDifferences[117] = ViewResolver.JoinLine(30752);
            encodingDifferences[118] = ViewResolver.JoinLine(30755);
            encodingDifferences[119] = ViewResolver.JoinLine(30758);
            encodingDifferences[120] = ViewResolver.JoinLine(30761);
            encodingDifferences[121] = ViewResolver.JoinLine(30764);
            encodingDifferences[122] = ViewResolver.JoinLine(30767);
            encodingDifferences[123] = ViewResolver.JoinLine(30770);
            encodingDifferences[124] = ViewResolver.JoinLine(30789);
            encodingDifferences[125] = ViewResolver.JoinLine(30796);
            encodingDifferences[126] = ViewResolver.JoinLine(30817);
            encodingDifferences[161] = ViewResolver.JoinLine(30838);
            encodingDifferences[162] = ViewResolver.JoinLine(30859);
            encodingDifferences[163] = ViewResolver.JoinLine(30868);
            encodingDifferences[164] = ViewResolver.JoinLine(30885);
            encodingDifferences[165] = ViewResolver.JoinLine(30902);
            encodingDifferences[166] = ViewResolver.JoinLine(30909);
            encodingDifferences[167] = ViewResolver.JoinLine(30922);
            encodingDifferences[168] = ViewResolver.JoinLine(44385);
            encodingDifferences[169] = ViewResolver.JoinLine(30954);
            encodingDifferences[170] = ViewResolver.JoinLine(30977);
            encodingDifferences[171] = ViewResolver.JoinLine(31002);
            encodingDifferences[172] = ViewResolver.JoinLine(31029);
            encodingDifferences[173] = ViewResolver.JoinLine(31056);
            encodingDifferences[174] = ViewResolver.JoinLine(31085);
            encodingDifferences[175] = ViewResolver.JoinLine(31090);
            encodingDifferences[177] = ViewResolver.JoinLine(31095);
            encodingDifferences[178] = ViewResolver.JoinLine(31108);
            encodingDifferences[179] = ViewResolver.JoinLine(31121);
            encodingDifferences[180] = ViewResolver.JoinLine(31140);
            encodingDifferences[182] = ViewResolver.JoinLine(31169);
            encodingDifferences[183] = ViewResolver.JoinLine(31188);
            encodingDifferences[184] = ViewResolver.JoinLine(31201);
            encodingDifferences[185] = ViewResolver.JoinLine(31230);
            encodingDifferences[186] = ViewResolver.JoinLine(31255);
            encodingDifferences[187] = ViewResolver.JoinLine(31282);
            encodingDifferences[188] = ViewResolver.JoinLine(31311);
            encodingDifferences[189] = ViewResolver.JoinLine(31328);
            encodingDifferences[191] = ViewResolver.JoinLine(31351);
            encodingDifferences[193] = ViewResolver.JoinLine(31376);
            encodingDifferences[194] = ViewResolver.JoinLine(31387);
            encodingDifferences[195] = ViewResolver.JoinLine(31398);
            encodingDifferences[196] = ViewResolver.JoinLine(31419);
            encodingDifferences[197] = ViewResolver.JoinLine(31430);
            encodingDifferences[198] = ViewResolver.JoinLine(31443);
            encodingDifferences[199] = ViewResolver.JoinLine(31454);
            encodingDifferences[200] = ViewResolver.JoinLine(31473);
            encodingDifferences[202] = ViewResolver.JoinLine(31490);
            encodingDifferences[203] = ViewResolver.JoinLine(31499);
            encodingDifferences[205] = ViewResolver.JoinLine(31514);
            encodingDifferences[206] = ViewResolver.JoinLine(31539);
            encodingDifferences[207] = ViewResolver.JoinLine(31552);
            encodingDifferences[208] = ViewResolver.JoinLine(31563);
            encodingDifferences[225] = ViewResolver.JoinLine(31576);
            encodingDifferences[227] = ViewResolver.JoinLine(31581);
            encodingDifferences[232] = ViewResolver.JoinLine(31604);
            encodingDifferences[233] = ViewResolver.JoinLine(31617);
            encodingDifferences[234] = ViewResolver.JoinLine(31630);
            encodingDifferences[235] = ViewResolver.JoinLine(31635);
            encodingDifferences[241] = ViewResolver.JoinLine(31660);
            encodingDifferences[245] = ViewResolver.JoinLine(31665);
            encodingDifferences[248] = ViewResolver.JoinLine(31682);
            encodingDifferences[249] = ViewResolver.JoinLine(31695);
            encodingDifferences[250] = ViewResolver.JoinLine(31708);
            encodingDifferences[251] = ViewResolver.JoinLine(31713);
        }

        /// <summary>
        /// Builds a second table with exactly the same assignments as InitEncodingNames but as a
        /// separate array, so each field can be handed out or changed on its own; ParseHeader
        /// writes any header code into both.
        /// </summary>
        private void InitCodeToNameEncoding()
        {
            this.differences = new string[256];

            for (int i = 0; i < differences.Length; i++)
            {
                differences[i] = ViewResolver.JoinLine(30054);
            }

            differences[32] = ViewResolver.JoinLine(30069);
            differences[33] = ViewResolver.JoinLine(30080);
            differences[34] = ViewResolver.JoinLine(30093);
            differences[35] = ViewResolver.JoinLine(30110);
            differences[36] = ViewResolver.JoinLine(30131);
            differences[37] = ViewResolver.JoinLine(30144);
            differences[38] = ViewResolver.JoinLine(30159);
            differences[39] = ViewResolver.JoinLine(30178);
            differences[40] = ViewResolver.JoinLine(30199);
            differences[41] = ViewResolver.JoinLine(30218);
            differences[42] = ViewResolver.JoinLine(30239);
            differences[43] = ViewResolver.JoinLine(30256);
            differences[44] = ViewResolver.JoinLine(30265);
            differences[45] = ViewResolver.JoinLine(30276);
            differences[46] = ViewResolver.JoinLine(30289);
            differences[47] = ViewResolver.JoinLine(30302);
            differences[48] = ViewResolver.JoinLine(30313);
            differences[49] = ViewResolver.JoinLine(30322);
            differences[50] = ViewResolver.JoinLine(30329);
            differences[51] = ViewResolver.JoinLine(30336);
            differences[52] = ViewResolver.JoinLine(30347);
            differences[53] = ViewResolver.JoinLine(30356);
            differences[54] = ViewResolver.JoinLine(30365);
            differences[55] = ViewResolver.JoinLine(30372);
            differences[56] = ViewResolver.JoinLine(30383);
            differences[57] = ViewResolver.JoinLine(30394);
            differences[58] = ViewResolver.JoinLine(30403);
            differences[59] = ViewResolver.JoinLine(30414);
            differences[60] = ViewResolver.JoinLine(30433);
            differences[61] = ViewResolver.JoinLine(30442);
            differences[62] = ViewResolver.JoinLine(30453);
            differences[63] = ViewResolver.JoinLine(30468);
            differences[64] = ViewResolver.JoinLine(30485);
            differences[65] = ViewResolver.JoinLine(30490);
            differences[66] = ViewResolver.JoinLine(30493);
            differences[67] = ViewResolver.JoinLine(30496);
            differences[68] = ViewResolver.JoinLine(30499);
            differences[69] = ViewResolver.JoinLine(30502);
            differences[70] = ViewResolver.JoinLine(30505);
            differences[71] = ViewResolver.JoinLine(30508);
            differences[72] = ViewResolver.JoinLine(30511);
            differences[73] = ViewResolver.JoinLine(30514);
            differences[74] = ViewResolver.JoinLine(30517);
            differences[75] = ViewResolver.JoinLine(30520);
            differences[76] = ViewResolver.JoinLine(30523);
            differences[77] = ViewResolver.JoinLine(30526);
            differences[78] = ViewResolver.JoinLine(30529);
            differences[79] = ViewResolver.JoinLine(30532);
            differences[80] = ViewResolver.JoinLine(30535);
            differences[81] = ViewResolver.JoinLine(30538);
            differences[82] = ViewResolver.JoinLine(30541);
            differences[83] = ViewResolver.JoinLine(30544);
            differences[84] = ViewResolver.JoinLine(30547);
            differences[85] = ViewResolver.JoinLine(30550);
            differences[86] = ViewResolver.JoinLine(30553);
            differences[87] = ViewResolver.JoinLine(30556);
            differences[88] = ViewResolver.JoinLine(30559);
            differences[89] = ViewResolver.JoinLine(30562);
            differences[90] = ViewResolver.JoinLine(30565);
            differences[91] = ViewResolver.JoinLine(30568);
            differences[92] = ViewResolver.JoinLine(30591);
            differences[93] = ViewResolver.JoinLine(30610);
            differences[94] = ViewResolver.JoinLine(30635);
            differences[95] = ViewResolver.JoinLine(30658);
            differences[96] = ViewResolver.JoinLine(30679);
            differences[97] = ViewResolver.JoinLine(30698);
            differences[98] = ViewResolver.JoinLine(30701);
            differences[99] = ViewResolver.JoinLine(30704);
            differences[100] = ViewResolver.JoinLine(28812);
            differences[101] = ViewResolver.JoinLine(30707);
            differences[102] = ViewResolver.JoinLine(30710);
            differences[103] = ViewResolver.JoinLine(29210);
            differences[104] = ViewResolver.JoinLine(30713);
            differences[105] = ViewResolver.JoinLine(30716);
            differences[106] = ViewResolver.JoinLine(30719);
            differences[107] = ViewResolver.JoinLine(30722);
            differences[108] = ViewResolver.JoinLine(30725);
            differences[109] = ViewResolver.JoinLine(30728);
            differences[110] = ViewResolver.JoinLine(30731);
            differences[111] = ViewResolver.JoinLine(30734);
            differences[112] = ViewResolver.JoinLine(30737);
            differences[113] = ViewResolver.JoinLine(30740);
            differences[114] = ViewResolver.JoinLine(30743);
            differences[115] = ViewResolver.JoinLine(30746);
            differences[116] = ViewResolver.JoinLine(30749);
            differences[117] = ViewResolver.JoinLine(30752);
            differences[118] = ViewResolver.JoinLine(30755);
            differences[119] = ViewResolver.JoinLine(30758);
            differences[120] = ViewResolver.JoinLine(30761);
            differences[121] = ViewResolver.JoinLine(30764);
            differences[122] = ViewResolver.JoinLine(30767);
            differences[123] = ViewResolver.JoinLine(30770);
            differences[124] = ViewResolver.JoinLine(30789);
            differences[125] = ViewResolver.JoinLine(30796);
            differences[126] = ViewResolver.JoinLine(30817);
            differences[161] = ViewResolver.JoinLine(30838);
            differences[162] = ViewResolver.JoinLine(30859);
            differences[163] = ViewResolver.JoinLine(30868);
            differences[164] = ViewResolver.JoinLine(30885);
            differences[165] = ViewResolver.JoinLine(30902);
            differences[166] = ViewResolver.JoinLine(30909);
            differences[167] = ViewResolver.JoinLine(30922);
            differences[168] = ViewResolver.JoinLine(44385);
            differences[169] = ViewResolver.JoinLine(30954);
            differences[170] = ViewResolver.JoinLine(30977);
            differences[171] = ViewResolver.JoinLine(31002);
            differences[172] = ViewResolver.JoinLine(31029);
            differences[173] = ViewResolver.JoinLine(31056);
            differences[174] = ViewResolver.JoinLine(31085);
            differences[175] = ViewResolver.JoinLine(31090);
            differences[177] = ViewResolver.JoinLine(31095);
            differences[178] = ViewResolver.JoinLine(31108);
            differences[179] = ViewResolver.JoinLine(31121);
            differences[180] = ViewResolver.JoinLine(31140);
            differences[182] = ViewResolver.JoinLine(31169);
            differences[183] = ViewResolver.JoinLine(31188);
            differences[184] = ViewResolver.JoinLine(31201);
            differences[185] = ViewResolver.JoinLine(31230);
            differences[186] = ViewResolver.JoinLine(31255);
            differences[187] = ViewResolver.JoinLine(31282);
            differences[188] = ViewResolver.JoinLine(31311);
            differences[189] = ViewResolver.JoinLine(31328);
            differences[191] = ViewResolver.JoinLine(31351);
            differences[193] = ViewResolver.JoinLine(31376);
            differences[194] = ViewResolver.JoinLine(31387);
            differences[195] = ViewResolver.JoinLine(31398);
            differences[196] = ViewResolver.JoinLine(31419);
            differences[197] = ViewResolver.JoinLine(31430);
            differences[198] = ViewResolver.JoinLine(31443);
            differences[199] = ViewResolver.JoinLine(31454);
            differences[200] = ViewResolver.JoinLine(31473);
            differences[202] = ViewResolver.JoinLine(31490);
            differences[203] = ViewResolver.JoinLine(31499);
            differences[205] = ViewResolver.JoinLine(31514);
            differences[206] = ViewResolver.JoinLine(31539);
            differences[207] = ViewResolver.JoinLine(31552);
            differences[208] = ViewResolver.JoinLine(31563);
            differences[225] = ViewResolver.JoinLine(31576);
            differences[227] = ViewResolver.JoinLine(31581);
            differences[232] = ViewResolver.JoinLine(31604);
            differences[233] = ViewResolver.JoinLine(31617);
            differences[234] = ViewResolver.JoinLine(31630);
            differences[235] = ViewResolver.JoinLine(31635);
            differences[241] = ViewResolver.JoinLine(31660);
            differences[245] = ViewResolver.JoinLine(31665);
            differences[248] = ViewResolver.JoinLine(31682);
            differences[249] = ViewResolver.JoinLine(31695);
            differences[250] = ViewResolver.JoinLine(31708);
            differences[251] = ViewResolver.JoinLine(31713);
        }

        /// <summary>
        /// Character codes are used unchanged as glyph indices.
        /// </summary>
        internal override int ListDeployment(int code)
        {
            return code;
        }

        /// <summary>
        /// Builds a new ActivatorHelper over this instance for each call and returns its result;
        /// size is not passed on.
        /// </summary>
        protected override GlyphDefinition RebuildConfig(int code, Double size, ExtensibleGraphicPath path)
        {
            ActivatorHelper helper = new ActivatorHelper(this);
            return helper.DetachPane(code, path);
        }

        /// <summary>
        /// Linear search of the inherited reasonCount for the first entry equal to name. A name
        /// that is not found gives 0, which cannot be told apart from a match at index 0.
        /// </summary>
        internal override int GenerateDeployment(string name)
        {
            int result = 0;

            for (int index = 0; index < reasonCount.Length; index++)
            {
                if (reasonCount[index] == name)
                {
                    result = index;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a code to a name through the inherited reasonCount, then looks that name up in
        /// namedPrograms. It returns null when the code is outside 0 to 255 or outside reasonCount,
        /// when the slot is null, or when no program has that name.
        /// </summary>
        internal byte[] DisposeDrive(int code)
        {
            byte[] program = null;

            if (code >= 0 && code < 256 && code < reasonCount.Length)
            {
                string name = reasonCount[code];

                if (name != null)
                {
                    bool found = namedPrograms.TryGetValue(name, out program);
                }
            }

            return program;
        }

        /// <summary>
        /// Same lookup as DisposeDrive, but the name comes from the differences table, so header
        /// codes parsed by ParseHeader apply here.
        /// </summary>
        internal byte[] IncreaseCommand(int code)
        {
            byte[] program = null;

            if (code >= 0 && code < 256)
            {
                string name = differences[code];

                if (name != null)
                {
                    namedPrograms.TryGetValue(name, out program);
                }
            }

            return program;
        }

        /// <summary>
        /// Returns the decrypted numbered program, or null when no program with that index was
        /// parsed.
        /// </summary>
        internal byte[] FreeMenuItem(int index)
        {
            byte[] program = null;

            indexedPrograms.TryGetValue(index, out program);

            return program;
        }

        /// <summary>
        /// The order of the steps matters. ReadClearText has to leave the stream just past its
        /// marker for ReadEncryptedText, and ParseSkipLength has to set skipLength before either
        /// program parser decrypts with it. The clear buffer holds at most 16384 bytes and the
        /// encrypted buffer at most 256000; anything beyond that is not read.
        /// </summary>
        internal void DeleteEmulator(Stream stream)
        {
            byte[] clearText = new byte[16384];
            int clearLength = ReadClearText(stream, clearText);

            byte[] encrypted = new byte[256000];
            int encryptedLength = ReadEncryptedText(stream, encrypted);

            int start = 0;

            // If there is just some offset before starting the font.
            if (encrypted[0] == 128)
            {
                // A byte 128 followed by 1 or 2 is taken as a 6-byte segment header in front of
                // the encrypted bytes, in the way PFB files lay out their segments, so decryption
                // starts after it.
                if ((encrypted[1] == 1 || encrypted[1] == 2))
                {
                    start = 6;
                }
            }

            // Keeps offset plus length inside the buffer once the 6 header bytes are skipped; for
            // example, a full 256000-byte read with start 6 is cut to 255994.
            encryptedLength = Math.Min(encryptedLength, encrypted.Length - start);

            // Decrypts with key 55665 and drops the first 4 plaintext bytes. The returned array is
            // a new buffer of exactly length minus 4 bytes, so all later parsing runs on that
            // array.
            encrypted = Decrypt(encrypted, start, encryptedLength, 55665, 4);

            // Matches the length of the array Decrypt returned, so that length and data.Length are
            // the same for the parsers below.
            encryptedLength = Math.Max(encryptedLength - 4, 0);

            ParseHeader(clearText, clearLength);
            ParseSkipLength(encrypted, encryptedLength);
            ParseIndexedPrograms(encrypted, encryptedLength);
            ParseNamedPrograms(encrypted, encryptedLength);

            this.Show = namedPrograms.Count;

            if (matrixInstance == null)
            {
                this.previousGenerator = 1000;
            }
            else
            {
                // Rounds 1 / M11 to the nearest integer; for example, an M11 of 0.001 gives
                // 1000.5, which becomes 1000.
                this.previousGenerator = (UInt16)(1 / matrixInstance.M11 + 0.5);
            }

            // Publishes a single table with platform 3 and encoding 1 that uses the Symbol
            // encoding, and also stores it as childVersion.
            this.sfntCharsetConversionTables = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable table = new OtfEncodingRecordTable();
            table.PlatformID = 3;
            table.EncodingID = 1;
            table.Encoding = PdfFontEncoding.Symbol;

            this.sfntCharsetConversionTables[0] = table;
            this.childVersion = table;
        }

        /// <summary>
        /// Copies bytes one at a time until the end of the stream, a full buffer, or a marker.
        /// Whenever byte 99 arrives, the five bytes ending there are compared backwards with
        /// characters 4 down to 0 of the JoinLine(44404) text. The returned length is the index of
        /// that final byte, so the clear text stops just before it, while the stream is left just
        /// after it.
        /// </summary>
        private int ReadClearText(Stream stream, Byte[] buffer)
        {
            int position = 0;

            while (position < buffer.Length)
            {
                int byteValue = stream.ReadByte();

                if (byteValue == -1)
                {
                    break;
                }

                buffer[position] = (Byte)byteValue;

                if (buffer[position] == 99)
                {
                    string marker = ViewResolver.JoinLine(44404);
                    int markerIndex = 4;
                    int index = position;
                    Boolean matches = true;
                    for (; index >= 0 && markerIndex >= 0; index--, markerIndex--)
                    {
                        if (buffer[index] != marker[markerIndex])
                        {
                            matches = false;
                            break;
                        }
                    }

                    // Another check decides a match when the comparison ran out of buffer before
                    // reaching marker character 0; a fully matched marker leaves markerIndex at
                    // -1.
                    if (markerIndex > 0)
                    {
                        matches = false;
                    }

                    if (matches)
                    {
                        break;
                    }
                }

                position++;
            }

            return position;
        }

        /// <summary>
        /// Skips spaces, line feeds and carriage returns, then steps back one byte so that the
        /// first byte that is not whitespace is copied too. This needs a seekable stream with a
        /// known Length. At most buffer.Length bytes are requested, in a single Read.
        /// </summary>
        private int ReadEncryptedText(Stream stream, Byte[] buffer)
        {
            int byteValue;

            while ((byteValue = stream.ReadByte()) == 32 /* space */|| byteValue == 10 /* linefeed */|| byteValue == 13 /* carriage return */)
            {
            }

            stream.Position = stream.Position - 1;

            int remaining = (int)(stream.Length - stream.Position);

            return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
        }

        /// <summary>
        /// Applies the Type 1 font cipher. Each plain byte is the cipher byte XOR bits 8 to 15 of
        /// the state, and the state then becomes (cipher + state) * 52845 + 22719. The first skip
        /// plain bytes are dropped. A negative skip copies the bytes unchanged. For example, with
        /// key 55665 the first byte is XORed with 217, because 55665 &gt;&gt; 8 is 217.
        /// </summary>
        private Byte[] Decrypt(Byte[] data, int offset, int length, int key, int skip)
        {
            byte[] result = null;

            if (skip >= 0)
            {
                result = new byte[Math.Max(length - skip, 0)];

                int multiplier = 0x0000CE6D;
                int increment = 0x000058BF;
                // The state is a long and is never cut down to 16 bits. The bits read at each step
                // depend only on the low 16 bits of the sums and products, and those bits stay the
                // same under the wraparound of the default unchecked context, so the output
                // matches the 16-bit form.
                long state = key;

                for (int index = offset; index < offset + length; index++)
                {
                    if (index - offset >= skip)
                    {
                        // The cast keeps the low 8 bits of the XOR, that is, the cipher byte
                        // combined with bits 8 to 15 of the state.
                        result[index - offset - skip] = (byte)(data[index] ^ (state >> 8));
                    }

                    // The state moves forward on the cipher byte and not the plain byte, and it
                    // also does so for skipped bytes, so the skipped bytes still shape the bytes
                    // that follow.
                    state = (data[index] + state) * multiplier + increment;
                }
            }
            else
            {
                result = new byte[length];
                System.Buffer.BlockCopy(data, offset, result, 0, length);
            }

            return result;
        }

        /// <summary>
        /// Boyer-Moore style search that compares from the end of the pattern and uses shiftTable
        /// on a mismatch. It returns the index where the match starts, or -1. Trace for pattern
        /// "abc" over "xxabc": data[2] 'a' fails against 'c', the shift for 'a' is 2, so position
        /// goes to 5; then 'c', 'b' and 'a' match while position falls to 2, and 2 is returned.
        /// </summary>
        private int FindPattern(byte[] data, int start, int end, string pattern)
        {
            int position;

            for (int index = 0; index < 256; index++)
            {
                shiftTable[index] = pattern.Length;
            }

            for (int index = 1; index <= pattern.Length; index++)
            {
                // Each pattern character gets its distance from the end of the pattern, and the
                // last one gets 0. When a character appears more than once, its rightmost
                // occurrence sets the value; characters not in the pattern keep the full pattern
                // length.
                shiftTable[pattern[index - 1]] = pattern.Length - index;
            }

            int patternLength = pattern.Length;
            int dataLength = data.Length;

            if (patternLength == 0 || patternLength > dataLength)
            {
                return -1;
            }

            position = patternLength;

            for (int index = position; ;)
            {
                if (data[position - 1] == pattern[index - 1])
                {
                    position--;
                    index--;
                }
                else
                {
                    // Shifts by the larger of two amounts: the bad-character distance and one more
                    // than the number of characters already matched. This guarantees progress even
                    // when the table value is 0.
                    if ((patternLength - index) + 1 > shiftTable[data[position - 1]])
                    {
                        position += patternLength - index + 1;
                    }
                    else
                    {
                        position += shiftTable[data[position - 1]];
                    }

                    index = patternLength;
                }

                if (!(index >= 1 && position <= dataLength))
                {
                    break;
                }
            }

            // Reached when the window ran past the data with no full match; a successful match
            // ends with position at the start index, which is below dataLength.
            if (position >= dataLength)
            {
                return -1;
            }

            return position;
        }

        /// <summary>
        /// Skips spaces, CR and LF only, and not tabs, then copies the following bytes that are not
        /// delimiters. It returns the position of the delimiter that ends the token, or end. A
        /// tokenLength of 0 means the end was reached before any token.
        /// </summary>
        private int ReadToken(byte[] data, int position, int end, byte[] token, out int tokenLength)
        {
            int count = 0;

            for (; (position < end) && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'); position++)
            {
            }

            for (; (position < end) && !(data[position] == ' ' || data[position] == '\r' || data[position] == '\n'); position++)
            {
                if (count < token.Length)
                {
                    token[count] = data[position];
                    count++;
                }
            }

            tokenLength = count;
            return position;
        }

        /// <summary>
        /// Reads the next token the same way as ReadToken and turns it into a decimal value working
        /// from the last digit, so "123" gives 3, then 3 + 2*10 = 23, then 23 + 1*100 = 123. Only
        /// plain decimal digits give meaningful values, and an empty token gives 0.
        /// </summary>
        private int ReadInteger(byte[] data, int position, int end, byte[] token, out int value)
        {
            int count = 0;

            for (; (position < end && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n')); position++)
            {
            }

            for (; (position < end) && !(data[position] == ' ' || data[position] == '\r' || data[position] == '\n'); position++)
            {
                if (count < token.Length)
                {
                    token[count] = data[position];
                    count++;
                }
            }

            value = 0;
            count--;

            int factor = 1;

            for (; count >= 0; count--)
            {
                value = value + (token[count] - 48) * factor;
                factor = factor * 10;
            }

            return position;
        }

        /// <summary>
        /// Reads numbers up to the token that ends with close; a leading open character directly in
        /// front of the first number is skipped. For example, "[1 0 0 1 5 6]" gives six values, and
        /// "6]" is cut to "6" and ends the loop. A token that does not parse adds 0, because
        /// TryParse sets number to 0 on failure.
        /// </summary>
        private double[] ReadNumbers(byte[] data, int position, int end, char open, char close)
        {
            List<double> numbers = new List<double>();
            int tokenLength = 0;

            double number = 0;
            bool finished = false;

            for (; (position < end && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n')); position++)
            {
            }

            if (position < end)
            {
                if (data[position] == open)
                {
                    position++;
                }

                do
                {
                    position = ReadToken(data, position, end, this.tokenBuffer, out tokenLength);
                    // A token that ends exactly at end is dropped as well, so a list cut short by
                    // the end of the data yields only the numbers read before that point.
                    if (tokenLength == 0 || position >= end)
                    {
                        break;
                    }

                    if (this.tokenBuffer[tokenLength - 1] == close)
                    {
                        tokenLength--;

                        // A close character standing alone as a token ends the list without adding
                        // a value.
                        if (tokenLength == 0)
                        {
                            break;
                        }
                        else
                        {
                            finished = true;
                        }
                    }

                    bool parsed = Double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out number);

                    numbers.Add(number);
                }
                while (!finished);
            }

            return numbers.ToArray();
        }

        /// <summary>
        /// Compares raw bytes with the chars of text, one byte to one char, so this works only for
        /// single-byte text.
        /// </summary>
        private Boolean TokenEquals(byte[] token, int tokenLength, string text)
        {
            if (tokenLength != text.Length)
            {
                return false;
            }

            for (int index = 0; index < tokenLength; index++)
            {
                if (token[index] != text[index])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Searches the clear text for three optional patterns: a matrix of at least six numbers, a
        /// box of at least four numbers stored in versionInstance, and an encoding section. Each
        /// search runs on its own, so if one pattern is missing the others are still read.
        /// </summary>
        private void ParseHeader(byte[] data, int length)
        {
            int tokenLength = 0, position = 0;

            int index = FindPattern(data, 0, length, ViewResolver.JoinLine(44415));
            if (index != -1)
            {
                double[] values = ReadNumbers(data, index + ViewResolver.JoinLine(44415).Length, length, '[', ']');

                if (values.Length >= 6)
                {
                    this.matrixInstance = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                }
            }

            index = FindPattern(data, 0, length, ViewResolver.JoinLine(44438));
            if (index != -1)
            {
                double[] values = ReadNumbers(data, index + ViewResolver.JoinLine(44438).Length, length, '[', ']');

                if (values.Length >= 4)
                {
                    this.versionInstance = new BoundingBox(values[0], values[1], values[2], values[3]);
                }
            }

            index = FindPattern(data, 0, length, ViewResolver.JoinLine(44457));
            if (index != -1)
            {
                position = ReadToken(data, index + ViewResolver.JoinLine(44457).Length, length, this.tokenBuffer, out tokenLength);

                int state = -1;
                int code = 0;

                // A predefined encoding token leaves both name tables unchanged.
                predefinedEncoding = TokenEquals(this.tokenBuffer, tokenLength, ViewResolver.JoinLine(44476));

                if (!predefinedEncoding)
                {
                    string name;

                    int count = 0;

                    // The parsed count only decides whether the loop runs at all. It does not
                    // limit the entries; the loop stops at the JoinLine(44516) token or at the end
                    // of the data.
                    Boolean parsed = Int32.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count);

                    if (count > 0)
                    {
                        while (true)
                        {
                            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                            if (tokenLength == 0 || position >= length)
                            {
                                break;
                            }

                            // The token from JoinLine(44509) starts an entry. The next token that
                            // parses as an integer becomes the code, and the token after that is
                            // the name. For example, that token followed by "65" and "/X" stores
                            // "X" at code 65.
                            if (TokenEquals(this.tokenBuffer, tokenLength, ViewResolver.JoinLine(44509)))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                // A token that is not an integer leaves state at 1, so a later
                                // integer can still supply the code.
                                if (Int32.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                                {
                                    state = 2;
                                }
                            }
                            else if (state == 2)
                            {
                                name = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

                                // The code is checked against both table lengths before the first
                                // character of the name, its slash, is removed; codes out of range
                                // are ignored, but the state is reset anyway.
                                if (code >= 0 && code < encodingDifferences.Length && code < differences.Length)
                                {
                                    encodingDifferences[code] = name.Substring(1);
                                    differences[code] = name.Substring(1);
                                }

                                state = -1;
                            }
                            else
                            {
                                // The stop token is checked only between entries, while state is
                                // -1, so a name or code token with that text does not end the
                                // loop.
                                if (TokenEquals(this.tokenBuffer, tokenLength, ViewResolver.JoinLine(44516)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the JoinLine(44533) pattern and reads the token starting 6 bytes after the
        /// start of the match. When a token is present but does not parse, TryParse sets skipLength
        /// to 0, not back to 4, so the programs are then decrypted without dropping any bytes.
        /// </summary>
        private void ParseSkipLength(byte[] data, int length)
        {
            int tokenLength = 0;

            int position = FindPattern(data, 0, length, ViewResolver.JoinLine(44533));

            if (position == -1)
            {
                return;
            }

            position += 6;
            int next = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            if (tokenLength > 0)
            {
                Int32.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out skipLength);
            }
        }

        /// <summary>
        /// Finds the pattern, reads the entry count that starts 6 bytes after the match, then reads
        /// tokens until the entry-start token from JoinLine(44509) appears. If that token never
        /// appears before the end, no numbered programs are stored.
        /// </summary>
        private void ParseIndexedPrograms(byte[] data, int length)
        {
            int count = 0;

            int position = FindPattern(data, 0, length, ViewResolver.JoinLine(44546));

            if (position == -1)
            {
                return;
            }

            position += 6;
            position = ReadInteger(data, position, length, this.tokenBuffer, out count);
            int tokenLength = 0;
            bool found = false;

            do
            {
                position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                if (tokenLength == 0 || position >= length)
                {
                    break;
                }

                found = TokenEquals(this.tokenBuffer, tokenLength, ViewResolver.JoinLine(44509));
            }
            while (!found);

            if (found)
            {
                // Moves back three bytes so that the entry-start token just matched is read again
                // by ParseIndexedProgram, which expects every entry to begin with it.
                position -= 3;

                // Parses exactly count entries; once an entry fails a check, the later calls
                // mostly find nothing more to read.
                for (int index = 0; index < count; index++)
                {
                    ParseIndexedProgram(data, length, ref position);
                }
            }
        }

        /// <summary>
        /// One entry is the start token, an index, a byte length, one more token, and one separator
        /// byte, followed by that many encrypted bytes. For example, index 5 with length 23 stores
        /// 23 - 4 = 19 bytes when skipLength is 4.
        /// </summary>
        private void ParseIndexedProgram(byte[] data, int length, ref int position)
        {
            int tokenLength = 0;

            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            if (tokenLength == 0 || position >= length)
            {
                return;
            }

            if (!TokenEquals(this.tokenBuffer, tokenLength, ViewResolver.JoinLine(44509)))
            {
                return;
            }

            int index = 0;

            position = ReadInteger(data, position, length, this.tokenBuffer, out index);

            if (index >= 0)
            {
                int programLength = 0;

                position = ReadInteger(data, position, length, this.tokenBuffer, out programLength);

                if (programLength > 0)
                {
                    position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

                    position++; // read one binary character

                    // When the bytes would run past the data, position is moved to length, so the
                    // following entries stop at their first token read.
                    if (position < 0 || programLength > Math.Min(length, data.Length) - position)
                    {
                        position = length;
                        return;
                    }

                    // Every program is decrypted with key 4330, and skipLength leading bytes are
                    // dropped, so a program no longer than skipLength becomes an empty array.
                    byte[] program = Decrypt(data, position, programLength, 4330, skipLength);
                    indexedPrograms[index] = program;

                    position += programLength;

                    // Moves to the next line break so that the following entry's start token is
                    // the next thing read.
                    while (position < length && position < data.Length && !(data[position] == '\n' || data[position] == '\r'))
                    {
                        position++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the pattern, reads the entry count that starts 12 bytes after the match, and moves
        /// forward to the first slash, where the first name begins.
        /// </summary>
        private void ParseNamedPrograms(byte[] data, int length)
        {
            int count = 0;

            int position = FindPattern(data, 0, length, ViewResolver.JoinLine(44559));

            if (position == -1)
            {
                return;
            }

            position += 12;
            position = ReadInteger(data, position, length, this.tokenBuffer, out count);

            for (; position < length && position < data.Length && data[position] != '/'; position++)
            {
            }

            for (int index = 0; index < count; index++)
            {
                ParseNamedProgram(data, length, ref position);
            }
        }

        /// <summary>
        /// One entry is "/name", a byte length, one more token, one separator byte, and then the
        /// encrypted bytes. If position is not on a slash, nothing is read, so a single malformed
        /// entry ends the run of entries.
        /// </summary>
        private void ParseNamedProgram(byte[] data, int length, ref int position)
        {
            if (position >= data.Length || data[position] != '/')
            {
                return;
            }

            int tokenLength = 0;

            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            string name = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
            // A name that is only a slash becomes an empty string and is stored under that key.
            name = name.Substring(1); // ignore slash
            int programLength = 0;

            position = ReadInteger(data, position, length, this.tokenBuffer, out programLength);
            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            position++; // read one binary character

            // When the bounds check fails, position is moved to length. In DeleteEmulator length
            // equals data.Length, so every later call returns at its first check.
            if (programLength < 0 || position < 0 || programLength > Math.Min(length, data.Length) - position)
            {
                position = length;
                return;
            }

            // Decrypted the same way as the numbered programs, with key 4330 and skipLength.
            byte[] program = Decrypt(data, position, programLength, 4330, skipLength);

            namedPrograms[name] = program;

            position += programLength;

            // Consumes the token that follows the program bytes, then skips whitespace, so that
            // position rests on the slash of the next entry.
            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            for (; (position < length && position < data.Length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n')); position++)
            {
            }
        }
    }
}
