using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;


namespace SeldaZo
{
    internal class AddinTree : DialogLayout
    {
        /// <summary>
        /// Set by parseHeader, and true only when the token after the encoding keyword equals one
        /// particular keyword. In that case both name tables keep their built-in contents.
        /// </summary>
        bool standardEncoding = false;
        /// <summary>
        /// Starts as a default PdfMatrix. parseHeader replaces it only when it reads at least six
        /// numbers after the matrix keyword. PrintTreeNode derives the units-per-em value from its
        /// M11.
        /// </summary>
        PdfMatrix fontMatrix = new PdfMatrix();
        /// <summary>
        /// Shared scratch buffer for every token reader. A token longer than 1024 bytes is cut at
        /// 1024, and the next read continues in the middle of that token.
        /// </summary>
        byte[] tokenBuffer = new byte[1024];
        /// <summary>
        /// codeGlyphNames and encodingNames each map 256 character codes to glyph names. They are
        /// built with identical contents, and parseHeader writes every custom entry to both, but
        /// they are separate arrays.
        /// </summary>
        string[] codeGlyphNames;
        string[] encodingNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and glyph program. It is
        /// 4 unless parseLenIV reads another value, which must happen before those entries are
        /// parsed.
        /// </summary>
        int charStringLenIV = 4;
        /// <summary>
        /// Bad-character shift table that every findToken call rebuilds from scratch. Because it is
        /// a field, two findToken calls on one instance must not overlap.
        /// </summary>
        int[] skipTable = new int[256];
        /// <summary>
        /// Filled by parseSubroutine. A repeated index replaces the bytes stored earlier.
        /// </summary>
        private Dictionary<int, byte[]> subroutines = new Dictionary<int, byte[]>();
        /// <summary>
        /// Filled by parseCharString, keyed by the glyph name without its first byte. A repeated
        /// name replaces the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> charStrings = new Dictionary<string, byte[]>();
        /// <summary>
        /// Stays null until PrintTreeNode builds its single record.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;
        internal AddinTree()
        {
            rootHandler = ActionOptions.parentSession;
            // Both tables exist from construction on, so the code lookups answer with default
            // names even before a font is parsed; parseHeader may overwrite entries later.
            initializeEncodingNames();
            initializeCodeGlyphNames();
        }
        /// <summary>
        /// False before parsing and for a custom or missing encoding. True only after PrintTreeNode
        /// has run and found the standard-encoding keyword.
        /// </summary>
        internal bool AllocatePartition
        {
            get { return standardEncoding; }
        }
        /// <summary>
        /// Returns the encodingNames array itself, not a copy.
        /// </summary>
        internal override string[] FindNetwork
        {
            get { return encodingNames; }
        }
        /// <summary>
        /// Null until PrintTreeNode has run.
        /// </summary>
        internal override OtfEncodingRecordTable[] InsertDockingPane
        {
            get { return encodingRecords; }
        }
        /// <summary>
        /// Reads up to 24 bytes, decodes them as UTF-8 and returns true if either of two marker
        /// strings appears anywhere in them. The stream is not rewound, so a caller that goes on to
        /// parse the same stream must reset its position first.
        /// </summary>
        internal static bool ResolveToolbar(Stream stream)
        {
            byte[] header = new byte[24];

            int readCount = stream.Read(header, 0, header.Length);

            string headerText = Encoding.UTF8.GetString(header, 0, header.Length);

            if (headerText.IndexOf(CommandResolver.OrderProcess(45803)) != -1)
                return true;

            return headerText.IndexOf(CommandResolver.OrderProcess(45824)) != -1;
        }
        /// <summary>
        /// Builds the default code-to-name table. Every code first gets one filler name. Codes 32
        /// to 126 and a scattered set between 161 and 251 then get their own names. Codes left out,
        /// such as 127 to 160, 176, 181, 190 and 209 to 224, keep the filler.
        /// </summary>
        private void initializeEncodingNames()
        {
            encodingNames = new string[256];

            // Filling every slot first means a lookup for a code skipped by the list below gets
            // the filler name rather than null.
            for (int i = 0; i < encodingNames.Length; i++)
                encodingNames[i] = CommandResolver.OrderProcess(31876);

            encodingNames[32] = CommandResolver.OrderProcess(31891);
            encodingNames[33] = CommandResolver.OrderProcess(31902);
            encodingNames[34] = CommandResolver.OrderProcess(31915);
            encodingNames[35] = CommandResolver.OrderProcess(31932);
            encodingNames[36] = CommandResolver.OrderProcess(31953);
            encodingNames[37] = CommandResolver.OrderProcess(31966);
            encodingNames[38] = CommandResolver.OrderProcess(31981);
            encodingNames[39] = CommandResolver.OrderProcess(32000);
            encodingNames[40] = CommandResolver.OrderProcess(32021);
            encodingNames[41] = CommandResolver.OrderProcess(32040);
            encodingNames[42] = CommandResolver.OrderProcess(32061);
            encodingNames[43] = CommandResolver.OrderProcess(32078);
            encodingNames[44] = CommandResolver.OrderProcess(32087);
            encodingNames[45] = CommandResolver.OrderProcess(32098);
            encodingNames[46] = CommandResolver.OrderProcess(32111);
            encodingNames[47] = CommandResolver.OrderProcess(32124);
            encodingNames[48] = CommandResolver.OrderProcess(32135);
            encodingNames[49] = CommandResolver.OrderProcess(32144);
            encodingNames[50] = CommandResolver.OrderProcess(32151);
            encodingNames[51] = CommandResolver.OrderProcess(32158);
            encodingNames[52] = CommandResolver.OrderProcess(32169);
            encodingNames[53] = CommandResolver.OrderProcess(32178);
            encodingNames[54] = CommandResolver.OrderProcess(32187);
            encodingNames[55] = CommandResolver.OrderProcess(32194);
            encodingNames[56] = CommandResolver.OrderProcess(32205);
            encodingNames[57] = CommandResolver.OrderProcess(32216);
            encodingNames[58] = CommandResolver.OrderProcess(32225);
            encodingNames[59] = CommandResolver.OrderProcess(32236);
            encodingNames[60] = CommandResolver.OrderProcess(32255);
            encodingNames[61] = CommandResolver.OrderProcess(32264);
            encodingNames[62] = CommandResolver.OrderProcess(32275);
            encodingNames[63] = CommandResolver.OrderProcess(32290);
            encodingNames[64] = CommandResolver.OrderProcess(32307);
            encodingNames[65] = CommandResolver.OrderProcess(32312);
            encodingNames[66] = CommandResolver.OrderProcess(32315);
            encodingNames[67] = CommandResolver.OrderProcess(32318);
            encodingNames[68] = CommandResolver.OrderProcess(32321);
            encodingNames[69] = CommandResolver.OrderProcess(32324);
            encodingNames[70] = CommandResolver.OrderProcess(32327);
            encodingNames[71] = CommandResolver.OrderProcess(32330);
            encodingNames[72] = CommandResolver.OrderProcess(166);
            encodingNames[73] = CommandResolver.OrderProcess(32333);
            encodingNames[74] = CommandResolver.OrderProcess(32336);
            encodingNames[75] = CommandResolver.OrderProcess(32339);
            encodingNames[76] = CommandResolver.OrderProcess(32342);
            encodingNames[77] = CommandResolver.OrderProcess(32345);
            encodingNames[78] = CommandResolver.OrderProcess(32348);
            encodingNames[79] = CommandResolver.OrderProcess(32351);
            encodingNames[80] = CommandResolver.OrderProcess(32354);
            encodingNames[81] = CommandResolver.OrderProcess(32357);
            encodingNames[82] = CommandResolver.OrderProcess(32360);
            encodingNames[83] = CommandResolver.OrderProcess(32363);
            encodingNames[84] = CommandResolver.OrderProcess(32366);
            encodingNames[85] = CommandResolver.OrderProcess(32369);
            encodingNames[86] = CommandResolver.OrderProcess(163);
            encodingNames[87] = CommandResolver.OrderProcess(32372);
            encodingNames[88] = CommandResolver.OrderProcess(32375);
            encodingNames[89] = CommandResolver.OrderProcess(32378);
            encodingNames[90] = CommandResolver.OrderProcess(32381);
            encodingNames[91] = CommandResolver.OrderProcess(32384);
            encodingNames[92] = CommandResolver.OrderProcess(32407);
            encodingNames[93] = CommandResolver.OrderProcess(32426);
            encodingNames[94] = CommandResolver.OrderProcess(32451);
            encodingNames[95] = CommandResolver.OrderProcess(32474);
            encodingNames[96] = CommandResolver.OrderProcess(32495);
            encodingNames[97] = CommandResolver.OrderProcess(32514);
            encodingNames[98] = CommandResolver.OrderProcess(32517);
            encodingNames[99] = CommandResolver.OrderProcess(32520);
            encodingNames[100] = CommandResolver.OrderProcess(30634);
            encodingNames[101] = CommandResolver.OrderProcess(32523);
            encodingNames[102] = CommandResolver.OrderProcess(32526);
            encodingNames[103] = CommandResolver.OrderProcess(31032);
            encodingNames[104] = CommandResolver.OrderProcess(32529);
            encodingNames[105] = CommandResolver.OrderProcess(32532);
            encodingNames[106] = CommandResolver.OrderProcess(32535);
            encodingNames[107] = CommandResolver.OrderProcess(32538);
            encodingNames[108] = CommandResolver.OrderProcess(32541);
            encodingNames[109] = CommandResolver.OrderProcess(32544);
            encodingNames[110] = CommandResolver.OrderProcess(32547);
            encodingNames[111] = CommandResolver.OrderProcess(32550);
            encodingNames[112] = CommandResolver.OrderProcess(32553);
            encodingNames[113] = CommandResolver.OrderProcess(32556);
            encodingNames[114] = CommandResolver.OrderProcess(32559);
            encodingNames[115] = CommandResolver.OrderProcess(32562);
            encodingNames[116] = CommandResolver.OrderProcess(32565);
            encodingNames[117] = CommandResolver.OrderProcess(32568);
            encodingNames[118] = CommandResolver.OrderProcess(32571);
            encodingNames[119] = CommandResolver.OrderProcess(32574);
            encodingNames[120] = CommandResolver.OrderProcess(32577);
            encodingNames[121] = CommandResolver.OrderProcess(32580);
            encodingNames[122] = CommandResolver.OrderProcess(32583);
            encodingNames[123] = CommandResolver.OrderProcess(32586);
            encodingNames[124] = CommandResolver.OrderProcess(32605);
            encodingNames[125] = CommandResolver.OrderProcess(32612);
            encodingNames[126] = CommandResolver.OrderProcess(32633);
            encodingNames[161] = CommandResolver.OrderProcess(32654);
            encodingNames[162] = CommandResolver.OrderProcess(32675);
            encodingNames[163] = CommandResolver.OrderProcess(32684);
            encodingNames[164] = CommandResolver.OrderProcess(32701);
            encodingNames[165] = CommandResolver.OrderProcess(32718);
            encodingNames[166] = CommandResolver.OrderProcess(32725);
            encodingNames[167] = CommandResolver.OrderProcess(32738);
            encodingNames[168] = CommandResolver.OrderProcess(45853);
            encodingNames[169] = CommandResolver.OrderProcess(32770);
            encodingNames[170] = CommandResolver.OrderProcess(32793);
            encodingNames[171] = CommandResolver.OrderProcess(32818);
            encodingNames[172] = CommandResolver.OrderProcess(32845);
            encodingNames[173] = CommandResolver.OrderProcess(32872);
            encodingNames[174] = CommandResolver.OrderProcess(32901);
            encodingNames[175] = CommandResolver.OrderProcess(32906);
            encodingNames[177] = CommandResolver.OrderProcess(32911);
            encodingNames[178] = CommandResolver.OrderProcess(32924);
            encodingNames[179] = CommandResolver.OrderProcess(32937);
            encodingNames[180] = CommandResolver.OrderProcess(32956);
            encodingNames[182] = CommandResolver.OrderProcess(32985);
            encodingNames[183] = CommandResolver.OrderProcess(33004);
            encodingNames[184] = CommandResolver.OrderProcess(33017);
            encodingNames[185] = CommandResolver.OrderProcess(33046);
            encodingNames[186] = CommandResolver.OrderProcess(33071);
            encodingNames[187] = CommandResolver.OrderProcess(33098);
            encodingNames[188] = CommandResolver.OrderProcess(33127);
            encodingNames[189] = CommandResolver.OrderProcess(33144);
            encodingNames[191] = CommandResolver.OrderProcess(33167);
            encodingNames[193] = CommandResolver.OrderProcess(33192);
            encodingNames[194] = CommandResolver.OrderProcess(33203);
            encodingNames[195] = CommandResolver.OrderProcess(33214);
            encodingNames[196] = CommandResolver.OrderProcess(33235);
            encodingNames[197] = CommandResolver.OrderProcess(33246);
            encodingNames[198] = CommandResolver.OrderProcess(33259);
            encodingNames[199] = CommandResolver.OrderProcess(33270);
            encodingNames[200] = CommandResolver.OrderProcess(33289);
            encodingNames[202] = CommandResolver.OrderProcess(33306);
            encodingNames[203] = CommandResolver.OrderProcess(33315);
            encodingNames[205] = CommandResolver.OrderProcess(33330);
            encodingNames[206] = CommandResolver.OrderProcess(33355);
            encodingNames[207] = CommandResolver.OrderProcess(33368);
            encodingNames[208] = CommandResolver.OrderProcess(33379);
            encodingNames[225] = CommandResolver.OrderProcess(33392);
            encodingNames[227] = CommandResolver.OrderProcess(33397);
            encodingNames[232] = CommandResolver.OrderProcess(33420);
            encodingNames[233] = CommandResolver.OrderProcess(33433);
            encodingNames[234] = CommandResolver.OrderProcess(33446);
            encodingNames[235] = CommandResolver.OrderProcess(33451);
            encodingNames[241] = CommandResolver.OrderProcess(33476);
            encodingNames[245] = CommandResolver.OrderProcess(33481);
            encodingNames[248] = CommandResolver.OrderProcess(33498);
            encodingNames[249] = CommandResolver.OrderProcess(33511);
            encodingNames[250] = CommandResolver.OrderProcess(33524);
            encodingNames[251] = CommandResolver.OrderProcess(33529);

        }
        /// <summary>
        /// Builds codeGlyphNames with exactly the same entries as initializeEncodingNames. The
        /// arrays are distinct objects, so a write to one does not show in the other.
        /// </summary>
        private void initializeCodeGlyphNames()
        {
            codeGlyphNames = new string[256];

            for (int i = 0; i < codeGlyphNames.Length; i++)
                codeGlyphNames[i] = CommandResolver.OrderProcess(31876);

            codeGlyphNames[32] = CommandResolver.OrderProcess(31891);
            codeGlyphNames[33] = CommandResolver.OrderProcess(31902);
            codeGlyphNames[34] = CommandResolver.OrderProcess(31915);
            codeGlyphNames[35] = CommandResolver.OrderProcess(31932);
            codeGlyphNames[36] = CommandResolver.OrderProcess(31953);
            codeGlyphNames[37] = CommandResolver.OrderProcess(31966);
            codeGlyphNames[38] = CommandResolver.OrderProcess(31981);
            codeGlyphNames[39] = CommandResolver.OrderProcess(32000);
            codeGlyphNames[40] = CommandResolver.OrderProcess(32021);
            codeGlyphNames[41] = CommandResolver.OrderProcess(32040);
            codeGlyphNames[42] = CommandResolver.OrderProcess(32061);
            codeGlyphNames[43] = CommandResolver.OrderProcess(32078);
            codeGlyphNames[44] = CommandResolver.OrderProcess(32087);
            codeGlyphNames[45] = CommandResolver.OrderProcess(32098);
            codeGlyphNames[46] = CommandResolver.OrderProcess(32111);
            codeGlyphNames[47] = CommandResolver.OrderProcess(32124);
            codeGlyphNames[48] = CommandResolver.OrderProcess(32135);
            codeGlyphNames[49] = CommandResolver.OrderProcess(32144);
            codeGlyphNames[50] = CommandResolver.OrderProcess(32151);
            codeGlyphNames[51] = CommandResolver.OrderProcess(32158);
            codeGlyphNames[52] = CommandResolver.OrderProcess(32169);
            codeGlyphNames[53] = CommandResolver.OrderProcess(32178);
            codeGlyphNames[54] = CommandResolver.OrderProcess(32187);
            codeGlyphNames[55] = CommandResolver.OrderProcess(32194);
            codeGlyphNames[56] = CommandResolver.OrderProcess(32205);
            codeGlyphNames[57] = CommandResolver.OrderProcess(32216);
            codeGlyphNames[58] = CommandResolver.OrderProcess(32225);
            codeGlyphNames[59] = CommandResolver.OrderProcess(32236);
            codeGlyphNames[60] = CommandResolver.OrderProcess(32255);
            codeGlyphNames[61] = CommandResolver.OrderProcess(32264);
            codeGlyphNames[62] = CommandResolver.OrderProcess(32275);
            codeGlyphNames[63] = CommandResolver.OrderProcess(32290);
            codeGlyphNames[64] = CommandResolver.OrderProcess(32307);
            codeGlyphNames[65] = CommandResolver.OrderProcess(32312);
            codeGlyphNames[66] = CommandResolver.OrderProcess(32315);
            codeGlyphNames[67] = CommandResolver.OrderProcess(32318);
            codeGlyphNames[68] = CommandResolver.OrderProcess(32321);
            codeGlyphNames[69] = CommandResolver.OrderProcess(32324);
            codeGlyphNames[70] = CommandResolver.OrderProcess(32327);
            codeGlyphNames[71] = CommandResolver.OrderProcess(32330);
            codeGlyphNames[72] = CommandResolver.OrderProcess(166);
            codeGlyphNames[73] = CommandResolver.OrderProcess(32333);
            codeGlyphNames[74] = CommandResolver.OrderProcess(32336);
            codeGlyphNames[75] = CommandResolver.OrderProcess(32339);
            codeGlyphNames[76] = CommandResolver.OrderProcess(32342);
            codeGlyphNames[77] = CommandResolver.OrderProcess(32345);
            codeGlyphNames[78] = CommandResolver.OrderProcess(32348);
            codeGlyphNames[79] = CommandResolver.OrderProcess(32351);
            codeGlyphNames[80] = CommandResolver.OrderProcess(32354);
            codeGlyphNames[81] = CommandResolver.OrderProcess(32357);
            codeGlyphNames[82] = CommandResolver.OrderProcess(32360);
            codeGlyphNames[83] = CommandResolver.OrderProcess(32363);
            codeGlyphNames[84] = CommandResolver.OrderProcess(32366);
            codeGlyphNames[85] = CommandResolver.OrderProcess(32369);
            codeGlyphNames[86] = CommandResolver.OrderProcess(163);
            codeGlyphNames[87] = CommandResolver.OrderProcess(32372);
            codeGlyphNames[88] = CommandResolver.OrderProcess(32375);
            codeGlyphNames[89] = CommandResolver.OrderProcess(32378);
            codeGlyphNames[90] = CommandResolver.OrderProcess(32381);
            codeGlyphNames[91] = CommandResolver.OrderProcess(32384);
            codeGlyphNames[92] = CommandResolver.OrderProcess(32407);
            codeGlyphNames[93] = CommandResolver.OrderProcess(32426);
            codeGlyphNames[94] = CommandResolver.OrderProcess(32451);
            codeGlyphNames[95] = CommandResolver.OrderProcess(32474);
            codeGlyphNames[96] = CommandResolver.OrderProcess(32495);
            codeGlyphNames[97] = CommandResolver.OrderProcess(32514);
            codeGlyphNames[98] = CommandResolver.OrderProcess(32517);
            codeGlyphNames[99] = CommandResolver.OrderProcess(32520);
            codeGlyphNames[100] = CommandResolver.OrderProcess(30634);
            codeGlyphNames[101] = CommandResolver.OrderProcess(32523);
            codeGlyphNames[102] = CommandResolver.OrderProcess(32526);
            codeGlyphNames[103] = CommandResolver.OrderProcess(31032);
            codeGlyphNames[104] = CommandResolver.OrderProcess(32529);
            codeGlyphNames[105] = CommandResolver.OrderProcess(32532);
            codeGlyphNames[106] = CommandResolver.OrderProcess(32535);
            codeGlyphNames[107] = CommandResolver.OrderProcess(32538);
            codeGlyphNames[108] = CommandResolver.OrderProcess(32541);
            codeGlyphNames[109] = CommandResolver.OrderProcess(32544);
            codeGlyphNames[110] = CommandResolver.OrderProcess(32547);
            codeGlyphNames[111] = CommandResolver.OrderProcess(32550);
            codeGlyphNames[112] = CommandResolver.OrderProcess(32553);
            codeGlyphNames[113] = CommandResolver.OrderProcess(32556);
            codeGlyphNames[114] = CommandResolver.OrderProcess(32559);
            codeGlyphNames[115] = CommandResolver.OrderProcess(32562);
            codeGlyphNames[116] = CommandResolver.OrderProcess(32565);
            codeGlyphNames[117] = CommandResolver.OrderProcess(32568);
            codeGlyphNames[118] = CommandResolver.OrderProcess(32571);
            codeGlyphNames[119] = CommandResolver.OrderProcess(32574);
            codeGlyphNames[120] = CommandResolver.OrderProcess(32577);
            codeGlyphNames[121] = CommandResolver.OrderProcess(32580);
            codeGlyphNames[122] = CommandResolver.OrderProcess(32583);
            codeGlyphNames[123] = CommandResolver.OrderProcess(32586);
            codeGlyphNames[124] = CommandResolver.OrderProcess(32605);
            codeGlyphNames[125] = CommandResolver.OrderProcess(32612);
            codeGlyphNames[126] = CommandResolver.OrderProcess(32633);
            codeGlyphNames[161] = CommandResolver.OrderProcess(32654);
            codeGlyphNames[162] = CommandResolver.OrderProcess(32675);
            codeGlyphNames[163] = CommandResolver.OrderProcess(32684);
            codeGlyphNames[164] = CommandResolver.OrderProcess(32701);
            codeGlyphNames[165] = CommandResolver.OrderProcess(32718);
            codeGlyphNames[166] = CommandResolver.OrderProcess(32725);
            codeGlyphNames[167] = CommandResolver.OrderProcess(32738);
            codeGlyphNames[168] = CommandResolver.OrderProcess(45853);
            codeGlyphNames[169] = CommandResolver.OrderProcess(32770);
            codeGlyphNames[170] = CommandResolver.OrderProcess(32793);
            codeGlyphNames[171] = CommandResolver.OrderProcess(32818);
            codeGlyphNames[172] = CommandResolver.OrderProcess(32845);
            codeGlyphNames[173] = CommandResolver.OrderProcess(32872);
            codeGlyphNames[174] = CommandResolver.OrderProcess(32901);
            codeGlyphNames[175] = CommandResolver.OrderProcess(32906);
            codeGlyphNames[177] = CommandResolver.OrderProcess(32911);
            codeGlyphNames[178] = CommandResolver.OrderProcess(32924);
            codeGlyphNames[179] = CommandResolver.OrderProcess(32937);
            codeGlyphNames[180] = CommandResolver.OrderProcess(32956);
            codeGlyphNames[182] = CommandResolver.OrderProcess(32985);
            codeGlyphNames[183] = CommandResolver.OrderProcess(33004);
            codeGlyphNames[184] = CommandResolver.OrderProcess(33017);
            codeGlyphNames[185] = CommandResolver.OrderProcess(33046);
            codeGlyphNames[186] = CommandResolver.OrderProcess(33071);
            codeGlyphNames[187] = CommandResolver.OrderProcess(33098);
            codeGlyphNames[188] = CommandResolver.OrderProcess(33127);
            codeGlyphNames[189] = CommandResolver.OrderProcess(33144);
            codeGlyphNames[191] = CommandResolver.OrderProcess(33167);
            codeGlyphNames[193] = CommandResolver.OrderProcess(33192);
            codeGlyphNames[194] = CommandResolver.OrderProcess(33203);
            codeGlyphNames[195] = CommandResolver.OrderProcess(33214);
            codeGlyphNames[196] = CommandResolver.OrderProcess(33235);
            codeGlyphNames[197] = CommandResolver.OrderProcess(33246);
            codeGlyphNames[198] = CommandResolver.OrderProcess(33259);
            codeGlyphNames[199] = CommandResolver.OrderProcess(33270);
            codeGlyphNames[200] = CommandResolver.OrderProcess(33289);
            codeGlyphNames[202] = CommandResolver.OrderProcess(33306);
            codeGlyphNames[203] = CommandResolver.OrderProcess(33315);
            codeGlyphNames[205] = CommandResolver.OrderProcess(33330);
            codeGlyphNames[206] = CommandResolver.OrderProcess(33355);
            codeGlyphNames[207] = CommandResolver.OrderProcess(33368);
            codeGlyphNames[208] = CommandResolver.OrderProcess(33379);
            codeGlyphNames[225] = CommandResolver.OrderProcess(33392);
            codeGlyphNames[227] = CommandResolver.OrderProcess(33397);
            codeGlyphNames[232] = CommandResolver.OrderProcess(33420);
            codeGlyphNames[233] = CommandResolver.OrderProcess(33433);
            codeGlyphNames[234] = CommandResolver.OrderProcess(33446);
            codeGlyphNames[235] = CommandResolver.OrderProcess(33451);
            codeGlyphNames[241] = CommandResolver.OrderProcess(33476);
            codeGlyphNames[245] = CommandResolver.OrderProcess(33481);
            codeGlyphNames[248] = CommandResolver.OrderProcess(33498);
            codeGlyphNames[249] = CommandResolver.OrderProcess(33511);
            codeGlyphNames[250] = CommandResolver.OrderProcess(33524);
            codeGlyphNames[251] = CommandResolver.OrderProcess(33529);

        }
        /// <summary>
        /// Character codes are used directly as glyph codes, with no remapping.
        /// </summary>
        internal override int IncreaseIcon(int code)
        {
            return code;
        }
        /// <summary>
        /// Glyph construction is delegated to a new TemplateSettings bound to this parser on every
        /// call; only code and path are passed on.
        /// </summary>
        protected override GlyphDefinition EditBuilder(int code, double size, ExtensibleGraphicPath path)
        {
            TemplateSettings builder = new TemplateSettings(this);

            return builder.ReduceBuilder(code, path);
        }
        /// <summary>
        /// Linear search for the first index of name in the base class's containerPosition array.
        /// An absent name also returns 0, so a miss cannot be told apart from a match at index 0.
        /// For example, a name stored at slot 65 returns 65, and an unknown name returns 0.
        /// </summary>
        internal override int GenerateAddin(string name)
        {
            int code = 0;

            for (int i = 0; i < containerPosition.Length; i++)
                if (containerPosition[i] == name)
                {
                    code = i;
                    break;
                }

            return code;
        }
        /// <summary>
        /// Resolves a code to its glyph program through containerPosition. The code must be within
        /// 0..255 and inside that array, and its name must be non-null and present in charStrings;
        /// otherwise null is returned.
        /// </summary>
        internal byte[] ConnectEmulator(int code)
        {
            byte[] charString = null;
            if (code >= 0 && code < 256 && code < containerPosition.Length)
            {
                string glyphName = containerPosition[code];
                if (glyphName != null)
                    charStrings.TryGetValue(glyphName, out charString);
            }
            return charString;
        }
        /// <summary>
        /// Same lookup as ConnectEmulator but through codeGlyphNames, which parseHeader updates for
        /// custom encodings. For example, code 65 looks up the name in slot 65 and returns null
        /// when no glyph program was parsed under that name.
        /// </summary>
        internal byte[] ViewControl(int code)
        {
            byte[] charString = null;
            if (code >= 0 && code < 256 && code < codeGlyphNames.Length)
            {
                string glyphName = codeGlyphNames[code];
                if (glyphName != null)
                    charStrings.TryGetValue(glyphName, out charString);
            }
            return charString;
        }
        /// <summary>
        /// Returns the decrypted subroutine stored under index, or null when none was stored;
        /// TryGetValue leaves the out value null on a miss.
        /// </summary>
        internal byte[] PrintTemplate(int index)
        {
            byte[] subroutine = null;
            subroutines.TryGetValue(index, out subroutine);
            return subroutine;
        }
        /// <summary>
        /// Loads a complete font. The clear-text header is read up to its end marker and the rest
        /// of the stream is decrypted as one block. Header, lenIV, subroutines and glyph programs
        /// are then parsed in that order. Finally the glyph count, units per em and one encoding
        /// record are set on the base class. The stream must be seekable, because readBody uses
        /// Position and Length.
        /// </summary>
        internal void PrintTreeNode(Stream stream)
        {
            byte[] header = new byte[16384];

            // readHeader leaves the stream just after the marker, so readBody starts at the
            // encrypted part.
            int headerLength = readHeader(stream, header);

            // A body larger than 256000 bytes is cut at that size.
            byte[] body = new byte[256000];

            int bodyLength = readBody(stream, body);

            int bodyStart = 0;

            // A body starting with byte 128 followed by segment type 1 or 2 carries a 6-byte
            // segment header, which is skipped. For example, the bytes 128, 2 and four length
            // bytes give bodyStart 6, so decryption begins at the seventh byte.
            if (body[0] == 128)
            {
                if (body[1] == 1 || body[1] == 2)
                    bodyStart = 6;
            }

            // Decrypts with seed 55665 and drops the first 4 plaintext bytes. The length is capped
            // so the range stays inside the buffer. For example, bodyLength 1000 with bodyStart 6
            // gives min(1000, 255994) = 1000 bytes decrypted and a result of 996 bytes.
            body = decrypt(body, bodyStart, Math.Min(bodyLength, body.Length - bodyStart), 55665, 4);

            // Keeps bodyLength in step with the 4 bytes that decrypt dropped.
            bodyLength -= 4;

            // The header is parsed from its clear-text bytes, independent of the decrypted body.
            parseHeader(header, headerLength);

            // lenIV must be known before subroutines and glyph programs are decrypted, because
            // both drop that many leading bytes.
            parseLenIV(body, bodyLength);

            parseSubroutines(body, bodyLength);

            parseCharStrings(body, bodyLength);

            // The glyph count is the number of distinct names stored, not the count declared in
            // the font.
            CloseEditor = charStrings.Count;

            // Units per em is the reciprocal of M11, rounded by adding 0.5 and truncating. M11 of
            // 0.001 gives 1000.5, stored as 1000; M11 of 0.0005 gives 2000.
            if (fontMatrix == null)
                handlerCollection = 1000;
            else
                handlerCollection = (UInt16)((1.0d / fontMatrix.M11) + 0.5);

            // Exactly one record is published: platform 3, encoding 1, with
            // PdfFontEncoding.Unicode. The same object is also assigned to currentLog.
            encodingRecords = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();

            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.Unicode;

            encodingRecords[0] = encodingRecord;

            currentLog = encodingRecord;
        }
        /// <summary>
        /// Copies the stream byte by byte into buffer until a marker string ends at the current
        /// byte. Only byte 99 triggers the comparison, so a match needs the marker's last byte to
        /// be 99. The return value is the index of that last byte, so the count excludes it. The
        /// stream is left just after the marker.
        /// </summary>
        private int readHeader(Stream stream, byte[] buffer)
        {
            int position = 0;

            do
            {
                // Each byte is stored before testing, so the backwards comparison includes the
                // current byte.
                buffer[position] = (byte)stream.ReadByte();

                if (buffer[position] == 99)
                {
                    string marker = CommandResolver.OrderProcess(45872);

                    int markerIndex = marker.Length - 1;

                    int bufferIndex = position;

                    bool found = true;

                    // Walks back from the current byte and the marker's last character together;
                    // the first mismatch ends the test.
                    for (; bufferIndex >= 0 && markerIndex >= 0; bufferIndex--, markerIndex--)
                        if (buffer[bufferIndex] != marker[markerIndex]) { found = false; break; }

                    // If the start of the buffer was reached before the marker was compared in
                    // full, it is not treated as a match.
                    if (markerIndex > 0)
                        found = false;

                    if (found)
                        break;
                }

                position++;

            } while (true);

            return position;
        }
        /// <summary>
        /// Skips spaces, LF and CR after the header, steps back one byte and reads the rest of the
        /// stream in a single Read call, limited to the buffer size. Stream.Read may return fewer
        /// bytes than requested, and the count it returns is what PrintTreeNode uses as the body
        /// length.
        /// </summary>
        private int readBody(Stream stream, byte[] buffer)
        {
            int current = 0;

            do
            {
                current = stream.ReadByte();

                while (current == 32 || current == 10 || current == 13)
                    current = stream.ReadByte();

            } while (false);

            // The loop has already consumed the first non-whitespace byte, so stepping back keeps
            // that byte in the body.
            stream.Position -= 1;

            int remaining = (int)(stream.Length - stream.Position);

            return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
        }
        /// <summary>
        /// Runs this format's stream cipher. Each output byte is the input byte XOR bits 8 to 15 of
        /// the state, and the state then becomes (input byte + state) * 52845 + 22719. The first
        /// skip outputs are dropped but still advance the state, so length 10 with skip 4 yields 6
        /// bytes. A negative skip copies the bytes unchanged.
        /// </summary>
        private byte[] decrypt(byte[] data, int start, int length, int key, int skip)
        {
            byte[] result = null;

            if (skip >= 0)
            {
                result = new byte[length - skip];

                int multiplier = 52845;
                int increment = 22719;

                // state is a long that is never masked. Only its low 16 bits reach the output, and
                // 64-bit wrap-around leaves those bits exactly as 16-bit arithmetic would.
                long state = key;

                for (int i = start; i < start + length; i++)
                {
                    if ((i - start) >= skip)
                        result[i - start - skip] = (byte)((ulong)data[i] ^ (ulong)(state >> 8));

                    // The state is fed the encrypted byte, not the decrypted one, so every output
                    // depends on all earlier input bytes.
                    state = (data[i] + state) * multiplier + increment;
                }
            }
            else
            {
                result = new byte[length];
                System.Buffer.BlockCopy(data, start, result, 0, length);
            }

            return result;
        }
        /// <summary>
        /// Boyer-Moore-Horspool-style search that returns the index of the first byte of the first
        /// match, or -1. It scans data from index 0 up to data.Length. Example: token "abc" in
        /// "xxabc" builds a table of a=2, b=1, c=0 and 3 for every other byte. data[2]='a'
        /// mismatches 'c', so the shift is max(1, 2) = 2 and dataIndex becomes 5. Then c, b and a
        /// match leftwards, and 2 is returned.
        /// </summary>
        private int findToken(byte[] data, int start, int end, string token)
        {
            for (int i = 0; i < 256; i++)
                skipTable[i] = token.Length;

            // Each token character gets its distance from its last occurrence to the token's end.
            // The final character gets 0, so the mismatch rule below is what guarantees a shift of
            // at least one.
            for (int j = 1; j <= token.Length; j++)
                skipTable[token[j - 1]] = token.Length - j;

            int tokenLength = token.Length;

            int dataLength = data.Length;

            // dataIndex and tokenIndex are 1-based end positions, which is why every comparison
            // reads index minus 1.
            int dataIndex = tokenLength;

            int tokenIndex = dataIndex;

            do
            {
                if (data[dataIndex - 1] == token[tokenIndex - 1])
                {
                    dataIndex -= 1;
                    tokenIndex -= 1;
                }
                else
                {
                    // Shifts by the larger of (bytes already matched plus one) and the table value
                    // for the mismatched data byte, then restarts at the token's last character.
                    if ((tokenLength - tokenIndex + 1) > skipTable[data[dataIndex - 1]])
                        dataIndex += (tokenLength - tokenIndex + 1);
                    else
                        dataIndex += skipTable[data[dataIndex - 1]];

                    tokenIndex = tokenLength;
                }

            } while (tokenIndex >= 1 && dataIndex <= dataLength);

            // After a full match, dataIndex has moved back to the 0-based start of the match; a
            // value at or beyond the data length means the scan ran off the end.
            if (dataIndex >= dataLength)
                return -1;

            return dataIndex;
        }
        /// <summary>
        /// Skips leading spaces, CR and LF, copies the following bytes up to the next such
        /// separator into token, and returns the position just after them. Tabs are not separators.
        /// length is 0 when only separators remained before end.
        /// </summary>
        private int readToken(byte[] data, int start, int end, byte[] token, out int length)
        {
            int count = 0;

            while (start < end && (data[start] == 32 || data[start] == 13 || data[start] == 10))
                start++;

            while (start < end && count < token.Length && (data[start] != 32 && data[start] != 13 && data[start] != 10))
            {
                token[count] = data[start];

                start++;

                count++;
            }

            length = count;

            return start;
        }
        /// <summary>
        /// Reads one token the same way as readToken and builds a decimal value from its last digit
        /// backwards: "123" gives 3*1 + 2*10 + 1*100 = 123. There is no sign handling, and an empty
        /// token gives 0.
        /// </summary>
        private int readInteger(byte[] data, int start, int end, byte[] token, out int value)
        {
            int count = 0;

            while (start < end && (data[start] == 32 || data[start] == 13 || data[start] == 10))
                start++;

            while (start < end && count < token.Length && data[start] != 32 && data[start] != 13 && data[start] != 10)
            {
                token[count] = data[start];

                start++;

                count++;
            }

            value = 0;

            // count now indexes the last copied byte; with no bytes it is -1 and the loop below
            // does not run.
            count--;

            int factor = 1;

            for (; count >= 0; count--)
            {
                value += (token[count] - 48) * factor;
                factor *= 10;
            }

            return start;
        }
        /// <summary>
        /// Reads numbers after an optional opening delimiter until a token holds the closing
        /// delimiter, and returns them as doubles. The token is cut at that delimiter, so "[0.001 0
        /// 0 0.001 0 0]" yields six values, with "0]" read as 0.
        /// </summary>
        private double[] readArray(byte[] data, int start, int end, char openDelimiter, char closeDelimiter)
        {
            List<double> values = new List<double>();

            int tokenLength = 0;

            double value = 0.0d;

            bool closed = false;

            while (start < end && (data[start] == 32 || data[start] == 13 || data[start] == 10))
                start++;

            if (start < end)
            {
                if (data[start] == openDelimiter)
                    start++;

                do
                {
                    start = readToken(data, start, end, tokenBuffer, out tokenLength);

                    // A token that reaches end is dropped instead of parsed, and reading stops.
                    if (tokenLength == 0 || start >= end)
                        break;

                    // A closing delimiter standing alone, as in "0 ]", cuts the token to zero
                    // length and ends the loop without adding a value.
                    int close = Array.IndexOf(tokenBuffer, (byte)closeDelimiter, 0, tokenLength);

                    if (close >= 0)
                    {
                        tokenLength = close;

                        if (tokenLength == 0)
                            break;

                        closed = true;
                    }

                    // TryParse sets value to 0 on failure, so an unparseable token still adds 0 to
                    // the result.
                    double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                    values.Add(value);

                } while (!closed);
            }

            return values.ToArray();
        }
        /// <summary>
        /// Compares raw bytes with string characters one by one. The lengths must match exactly, so
        /// a prefix never counts as equal.
        /// </summary>
        private bool tokenEquals(byte[] token, int length, string text)
        {
            if (length != text.Length)
                return false;

            for (int i = 0; i < length; i++)
                if (token[i] != text[i]) return false;

            return true;
        }
        /// <summary>
        /// Reads three optional items from the clear-text header by keyword search: a six-number
        /// matrix, a four-number box and the encoding. A missing keyword or too few numbers leaves
        /// the current value in place.
        /// </summary>
        private void parseHeader(byte[] data, int end)
        {
            int tokenLength = 0;

            int position = 0;

            int index = findToken(data, 0, end, CommandResolver.OrderProcess(45883));

            if (index != -1)
            {
                // readArray starts right after the keyword and skips the whitespace and opening
                // bracket itself.
                double[] values = readArray(data, index + CommandResolver.OrderProcess(45883).Length, end, '[', ']');

                if (values.Length >= 6)
                    fontMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
            }

            index = findToken(data, 0, end, CommandResolver.OrderProcess(45906));

            if (index != -1)
            {
                int boxStart = index + CommandResolver.OrderProcess(45906).Length;

                while (boxStart < end && (data[boxStart] == 32 || data[boxStart] == 13 || data[boxStart] == 10))
                    boxStart++;

                // The box may be written with braces or with brackets, so the delimiter pair is
                // chosen from its first non-whitespace byte.
                bool braces = boxStart < end && data[boxStart] == '{';

                double[] values = readArray(data, boxStart, end, braces ? '{' : '[', braces ? '}' : ']');

                if (values.Length >= 4)
                    rootData = new BoundingBox(values[0], values[1], values[2], values[3]);
            }

            index = findToken(data, 0, end, CommandResolver.OrderProcess(45925));

            if (index != -1)
            {
                position = readToken(data, index + CommandResolver.OrderProcess(45925).Length, end, tokenBuffer, out tokenLength);

                int state = -1;

                int code = 0;

                // If the token after the encoding keyword is the standard keyword, the built-in
                // tables stay as constructed; otherwise the token is parsed as an entry count.
                standardEncoding = tokenEquals(tokenBuffer, tokenLength, CommandResolver.OrderProcess(45944));

                if (standardEncoding == false)
                {
                    int count = 0;

                    // The count only gates the loop. Entries are then read until the end keyword
                    // or the end of the data, not counted down.
                    if (Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count))
                    {
                        if (count > 0)
                        {
                            // Small state machine. The entry keyword sets state 1, the next
                            // integer becomes the code and sets state 2, and the token after that
                            // is the name. For example, the keyword, then 65, then a name, stores
                            // that name without its first character in slot 65 of both tables. A
                            // token that fails to parse in state 1 keeps state 1, so the next
                            // token is tried as the code.
                            do
                            {
                                position = readToken(data, position, end, tokenBuffer, out tokenLength);

                                if (tokenLength == 0 || position >= end)
                                    break;

                                if (tokenEquals(tokenBuffer, tokenLength, CommandResolver.OrderProcess(45977)))
                                    state = 1;
                                else if (state == 1)
                                {
                                    if (Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                                    {
                                        state = 2;
                                    }
                                }
                                else if (state == 2)
                                {
                                    string glyphName = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);

                                    // Codes outside 0..255 are consumed but not stored.
                                    if (code >= 0 && code < encodingNames.Length && code < codeGlyphNames.Length)
                                    {
                                        encodingNames[code] = glyphName.Substring(1);
                                        codeGlyphNames[code] = glyphName.Substring(1);
                                    }
                                    state = -1;
                                }
                                else if (tokenEquals(tokenBuffer, tokenLength, CommandResolver.OrderProcess(45984)))
                                {
                                    // The end keyword is recognised only while no entry is in
                                    // progress, because states 1 and 2 are tested before it.
                                    break;
                                }

                            } while (true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds its keyword, moves six bytes past the start of the match and parses the next token
        /// into charStringLenIV. If the keyword is missing, the default 4 stays. If the token fails
        /// to parse, TryParse sets the value to 0, so no bytes are dropped later.
        /// </summary>
        private void parseLenIV(byte[] data, int end)
        {
            int index = findToken(data, 0, end, CommandResolver.OrderProcess(46001));

            if (index == -1)
                return;

            index += 6;

            int tokenLength = 0;

            int position = readToken(data, index, end, tokenBuffer, out tokenLength);

            if (tokenLength > 0)
                Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out charStringLenIV);
        }
        /// <summary>
        /// Reads the declared subroutine count, walks tokens up to the first entry keyword, and
        /// then hands up to count entries to parseSubroutine, which advances index through its ref
        /// parameter.
        /// </summary>
        private void parseSubroutines(byte[] data, int end)
        {
            int index = findToken(data, 0, end, CommandResolver.OrderProcess(46014));

            if (index == -1)
                return;

            index += 6;

            int count = 0;

            index = readInteger(data, index, end, tokenBuffer, out count);

            int tokenLength = 0;

            bool found = false;

            do
            {
                index = readToken(data, index, end, tokenBuffer, out tokenLength);

                if (tokenLength == 0 || index >= end)
                    break;

                found = tokenEquals(tokenBuffer, tokenLength, CommandResolver.OrderProcess(45977));

            } while (!found);

            if (found)
            {
                // readToken left index just past the keyword. Moving back three bytes returns to
                // the keyword's start, provided it is three bytes long, so parseSubroutine reads
                // it again.
                index -= 3;

                // Stops early when the data runs out. An entry that fails its checks has still
                // consumed its tokens, so the next iteration continues from there.
                for (int i = 0; i < count && index < end; i++)
                    parseSubroutine(data, end, ref index);
            }
        }
        /// <summary>
        /// Parses one entry in this order: keyword, index, byte length, a marker token, one
        /// separator byte, then exactly length bytes of encrypted data. The data is taken by length
        /// rather than as a token because binary bytes can have whitespace values. For example,
        /// length 15 with lenIV 4 stores 11 decrypted bytes.
        /// </summary>
        private void parseSubroutine(byte[] data, int end, ref int position)
        {
            int tokenLength = 0;

            position = readToken(data, position, end, tokenBuffer, out tokenLength);

            if (tokenLength == 0 || position >= end)
                return;

            if (!tokenEquals(tokenBuffer, tokenLength, CommandResolver.OrderProcess(45977)))
                return;

            int subroutineIndex = 0;

            position = readInteger(data, position, end, tokenBuffer, out subroutineIndex);

            if (subroutineIndex >= 0)
            {
                int length = 0;

                position = readInteger(data, position, end, tokenBuffer, out length);

                if (length > 0)
                {

                    position = readToken(data, position, end, tokenBuffer, out tokenLength);

                    // The single byte after the marker separates it from the binary data and is
                    // not part of that data.
                    position = position + 1;

                    // The data must fit before end and be at least lenIV long, because decrypt
                    // drops lenIV bytes from it.
                    if (length > end - position || length < charStringLenIV)
                        return;

                    // Seed 4330 differs from the body's seed, and each entry is decrypted from a
                    // fresh state.
                    byte[] subroutine = decrypt(data, position, length, 4330, charStringLenIV);

                    subroutines[subroutineIndex] = subroutine;

                    position = position + length;

                    // Skips the rest of the line after the data, so the next readToken starts on
                    // the following entry.
                    while (position < end && data[position] != 10 && data[position] != 13)
                        position = position + 1;
                }
            }
        }
        /// <summary>
        /// Finds the glyph dictionary keyword, moves twelve bytes past the start of the match,
        /// reads the declared count, advances to the first byte 47, which begins every name, and
        /// parses up to count entries.
        /// </summary>
        private void parseCharStrings(byte[] data, int end)
        {
            int index = findToken(data, 0, end, CommandResolver.OrderProcess(46027));

            if (index == -1)
                return;

            index += 12;

            int count = 0;

            index = readInteger(data, index, end, tokenBuffer, out count);

            while (index < end && data[index] != 47)
                index++;

            for (int i = 0; i < count && index < end; i++)
                parseCharString(data, end, ref index);
        }
        /// <summary>
        /// Parses one glyph entry: a name starting with byte 47, a byte length, a marker token, one
        /// separator byte and the encrypted data. The data is stored under the name without its
        /// first byte. If position is not on byte 47, nothing is read and position stays put, so
        /// the remaining calls from parseCharStrings read nothing either.
        /// </summary>
        private void parseCharString(byte[] data, int end, ref int position)
        {
            if (position >= data.Length || data[position] != 47)
                return;

            int tokenLength = 0;

            position = readToken(data, position, end, tokenBuffer, out tokenLength);

            string glyphName = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);

            glyphName = glyphName.Substring(1);

            int length = 0;

            position = readInteger(data, position, end, tokenBuffer, out length);

            position = readToken(data, position, end, tokenBuffer, out tokenLength);

            position = position + 1;

            // Negative lengths are rejected too; after a rejection, position stays at the start of
            // the data.
            if (length < 0 || length > end - position || length < charStringLenIV)
                return;

            // Drops lenIV leading bytes, the same as for subroutines.
            byte[] charString = decrypt(data, position, length, 4330, charStringLenIV);

            charStrings[glyphName] = charString;

            position = position + length;

            // Consumes the token after the data and any whitespace, so position lands on the first
            // byte of the next name.
            position = readToken(data, position, end, tokenBuffer, out tokenLength);

            while (position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10))
                position = position + 1;
        }
    }
}
