/*
 * Loads a font program that starts with a plain-text header and continues with an encrypted
 * section, and gives its glyph programs to the rendering base class. The constructor only builds
 * two default 256-entry code-to-name tables. LoadCommand must then be called with the font stream:
 * it splits the stream at a text marker, decrypts the rest, and fills the matrix, bounding box,
 * encoding overrides, subroutines and named glyph programs in that order. Decrypt, ReadToken and
 * IndexOfSubstringFromBuffer are shared scanning helpers, and every parse step reuses tokenBuffer
 * and skipTable as scratch state. Later lookups by code or name read the charStrings and
 * subroutines dictionaries and return null for anything not found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Base.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Base;
using System.Globalization;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Derives from BitmapDictionary and supplies its encoding records, name table, glyph builder
    /// and code lookups from the data that LoadCommand parses.
    /// </summary>
    class ConfigLoader : BitmapDictionary
    {
        /// <summary>
        /// Set by ParseClearText when the token after the encoding key equals the
        /// predefined-encoding string; in that case both name tables keep their defaults.
        /// </summary>
        bool hasPredefinedEncoding;
        /// <summary>
        /// ParseClearText replaces this only when at least six numbers follow the matrix key;
        /// LoadCommand derives reasonDisposed from its M11.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Scratch buffer shared by every token read. A token longer than 1024 bytes is split, and
        /// the next read returns the remainder.
        /// </summary>
        private Byte[] tokenBuffer;
        /// <summary>
        /// Code-to-glyph-name table used by IncreaseTeltanex; it always has 256 entries.
        /// </summary>
        private String[] characterNames;
        /// <summary>
        /// Second 256-entry table built with the same defaults and exposed through AttachServer;
        /// the encoding parse writes each override into both tables.
        /// </summary>
        private String[] encodingNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and glyph program, and
        /// also the smallest encrypted size accepted; 4 unless ReadLenIV finds a value.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Per-byte shift table for IndexOfSubstringFromBuffer, rebuilt on every search.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutine programs keyed by their index; a repeated index overwrites the
        /// earlier entry.
        /// </summary>
        private Dictionary<int, Byte[]> subroutines;
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name without its first character; a repeated
        /// name overwrites the earlier entry.
        /// </summary>
        private Dictionary<String, Byte[]> charStrings;
        /// <summary>
        /// Null until LoadCommand creates its single record.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        /// <summary>
        /// Prepares an empty font: allocates scratch state, sets lenIV to 4 and fills both name
        /// tables. No glyph data exists until LoadCommand runs, so the lookup methods return null
        /// before that.
        /// </summary>
        internal ConfigLoader()
            : base()
        {
            filterSet = ResourceList.urlEnabled;

            fontMatrix = new PdfMatrix();
            tokenBuffer = new Byte[1024];
            skipTable = new Int32[256];
            lenIV = 4;
            subroutines = new Dictionary<Int32, Byte[]>();
            charStrings = new Dictionary<String, Byte[]>();


            // Both tables start identical, so a code keeps the same name in each unless an
            // encoding override later changes both.
            InitializeContent();
            LoadContent();
        }

        /// <summary>
        /// False until LoadCommand has parsed the clear text; true only when the font names the
        /// predefined encoding instead of listing its own codes.
        /// </summary>
        internal bool SplitBitmap
        {
            get { return hasPredefinedEncoding; }
        }

        /// <summary>
        /// Null before LoadCommand; afterwards it holds one record with platform 3, encoding 1 and
        /// IdentityH.
        /// </summary>
        internal override OtfEncodingRecordTable[] JoinTemplate
        {
            get { return encodingRecords; }
        }

        /// <summary>
        /// Returns the same array the encoding parse writes into, so callers see the overrides once
        /// LoadCommand has run.
        /// </summary>
        internal override String[] AttachServer
        {
            get { return encodingNames; }
        }

        /// <summary>
        /// Each call builds a fresh DriveSite around this loader and lets it produce the glyph for
        /// n on graphicPath, so the builder can read this instance's parsed programs.
        /// </summary>
        protected override GlyphDefinition DisconnectTeltanex(Int32 n, Double a, ExtensibleGraphicPath graphicPath)
        {
            DriveSite glyphBuilder = new DriveSite(this);
            return glyphBuilder.ToggleGroup(n, graphicPath);
        }

        /// <summary>
        /// Searches windowLength in order for the first entry equal to n. An absent name also
        /// returns 0, the same result as a match at index 0, so callers cannot tell the two apart.
        /// </summary>
        internal override Int32 SelectQueue(String n)
        {
            Int32 r = 0;
            for (Int32 i = 0; i < windowLength.Length; i++)
            {
                if (windowLength[i] == n)
                {
                    r = i;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Every code starts with the default name from PrintGroup(29085). Only codes 32 to 126 and
        /// a scattered set between 161 and 251 receive their own names; every other code keeps the
        /// default.
        /// </summary>
        private void InitializeContent()
        {
            characterNames = new String[256];
            for (Int32 i = 0; i < characterNames.Length; i++)
            {
                characterNames[i] = GroupDictionary.PrintGroup(29085);
            }
            characterNames[32] = GroupDictionary.PrintGroup(29100);
            characterNames[33] = GroupDictionary.PrintGroup(29111);
            characterNames[34] = GroupDictionary.PrintGroup(29124);
            characterNames[35] = GroupDictionary.PrintGroup(29141);
            characterNames[36] = GroupDictionary.PrintGroup(29162);
            characterNames[37] = GroupDictionary.PrintGroup(29175);
            characterNames[38] = GroupDictionary.PrintGroup(29190);
            characterNames[39] = GroupDictionary.PrintGroup(29209);
            characterNames[40] = GroupDictionary.PrintGroup(29230);
            characterNames[41] = GroupDictionary.PrintGroup(29249);
            characterNames[42] = GroupDictionary.PrintGroup(29270);
            characterNames[43] = GroupDictionary.PrintGroup(29287);
            characterNames[44] = GroupDictionary.PrintGroup(29296);
            characterNames[45] = GroupDictionary.PrintGroup(29307);
            characterNames[46] = GroupDictionary.PrintGroup(29320);
            characterNames[47] = GroupDictionary.PrintGroup(29333);
            characterNames[48] = GroupDictionary.PrintGroup(29344);
            characterNames[49] = GroupDictionary.PrintGroup(29353);
            characterNames[50] = GroupDictionary.PrintGroup(29360);
            characterNames[51] = GroupDictionary.PrintGroup(29367);
            characterNames[52] = GroupDictionary.PrintGroup(29378);
            characterNames[53] = GroupDictionary.PrintGroup(29387);
            characterNames[54] = GroupDictionary.PrintGroup(29396);
            characterNames[55] = GroupDictionary.PrintGroup(29403);
            characterNames[56] = GroupDictionary.PrintGroup(29414);
            characterNames[57] = GroupDictionary.PrintGroup(29425);
            characterNames[58] = GroupDictionary.PrintGroup(29434);
            characterNames[59] = GroupDictionary.PrintGroup(29445);
            characterNames[60] = GroupDictionary.PrintGroup(29464);
            characterNames[61] = GroupDictionary.PrintGroup(29473);
            characterNames[62] = GroupDictionary.PrintGroup(29484);
            characterNames[63] = GroupDictionary.PrintGroup(29499);
            characterNames[64] = GroupDictionary.PrintGroup(29516);
            characterNames[65] = GroupDictionary.PrintGroup(29521);
            characterNames[66] = GroupDictionary.PrintGroup(29524);
            characterNames[67] = GroupDictionary.PrintGroup(29527);
            characterNames[68] = GroupDictionary.PrintGroup(29530);
            characterNames[69] = GroupDictionary.PrintGroup(29533);
            characterNames[70] = GroupDictionary.PrintGroup(29536);
            characterNames[71] = GroupDictionary.PrintGroup(29539);
            characterNames[72] = GroupDictionary.PrintGroup(29542);
            characterNames[73] = GroupDictionary.PrintGroup(29545);
            characterNames[74] = GroupDictionary.PrintGroup(29548);
            characterNames[75] = GroupDictionary.PrintGroup(29551);
            characterNames[76] = GroupDictionary.PrintGroup(29554);
            characterNames[77] = GroupDictionary.PrintGroup(29557);
            characterNames[78] = GroupDictionary.PrintGroup(29560);
            characterNames[79] = GroupDictionary.PrintGroup(29563);
            characterNames[80] = GroupDictionary.PrintGroup(29566);
            characterNames[81] = GroupDictionary.PrintGroup(29569);
            characterNames[82] = GroupDictionary.PrintGroup(29572);
            characterNames[83] = GroupDictionary.PrintGroup(29575);
            characterNames[84] = GroupDictionary.PrintGroup(29578);
            characterNames[85] = GroupDictionary.PrintGroup(29581);
            characterNames[86] = GroupDictionary.PrintGroup(29584);
            characterNames[87] = GroupDictionary.PrintGroup(29587);
            characterNames[88] = GroupDictionary.PrintGroup(29590);
            characterNames[89] = GroupDictionary.PrintGroup(29593);
            characterNames[90] = GroupDictionary.PrintGroup(29596);
            characterNames[91] = GroupDictionary.PrintGroup(29599);
            characterNames[92] = GroupDictionary.PrintGroup(29622);
            characterNames[93] = GroupDictionary.PrintGroup(29641);
            characterNames[94] = GroupDictionary.PrintGroup(29666);
            characterNames[95] = GroupDictionary.PrintGroup(29689);
            characterNames[96] = GroupDictionary.PrintGroup(29710);
            characterNames[97] = GroupDictionary.PrintGroup(29729);
            characterNames[98] = GroupDictionary.PrintGroup(29732);
            characterNames[99] = GroupDictionary.PrintGroup(29735);
            characterNames[100] = GroupDictionary.PrintGroup(29738);
            characterNames[101] = GroupDictionary.PrintGroup(29741);
            characterNames[102] = GroupDictionary.PrintGroup(29744);
            characterNames[103] = GroupDictionary.PrintGroup(29747);
            characterNames[104] = GroupDictionary.PrintGroup(29750);
            characterNames[105] = GroupDictionary.PrintGroup(29753);
            characterNames[106] = GroupDictionary.PrintGroup(29756);
            characterNames[107] = GroupDictionary.PrintGroup(29759);
            characterNames[108] = GroupDictionary.PrintGroup(29762);
            characterNames[109] = GroupDictionary.PrintGroup(29765);
            characterNames[110] = GroupDictionary.PrintGroup(29768);
            characterNames[111] = GroupDictionary.PrintGroup(29771);
            characterNames[112] = GroupDictionary.PrintGroup(29774);
            characterNames[113] = GroupDictionary.PrintGroup(29777);
            characterNames[114] = GroupDictionary.PrintGroup(29780);
            characterNames[115] = GroupDictionary.PrintGroup(29783);
            characterNames[116] = GroupDictionary.PrintGroup(29786);
            characterNames[117] = GroupDictionary.PrintGroup(29789);
            characterNames[118] = GroupDictionary.PrintGroup(29792);
            characterNames[119] = GroupDictionary.PrintGroup(29795);
            characterNames[120] = GroupDictionary.PrintGroup(29798);
            characterNames[121] = GroupDictionary.PrintGroup(29801);
            characterNames[122] = GroupDictionary.PrintGroup(29804);
            characterNames[123] = GroupDictionary.PrintGroup(29807);
            characterNames[124] = GroupDictionary.PrintGroup(29826);
            characterNames[125] = GroupDictionary.PrintGroup(29833);
            characterNames[126] = GroupDictionary.PrintGroup(29854);
            characterNames[161] = GroupDictionary.PrintGroup(29875);
            characterNames[162] = GroupDictionary.PrintGroup(29896);
            characterNames[163] = GroupDictionary.PrintGroup(29905);
            characterNames[164] = GroupDictionary.PrintGroup(29922);
            characterNames[165] = GroupDictionary.PrintGroup(29939);
            characterNames[166] = GroupDictionary.PrintGroup(29946);
            characterNames[167] = GroupDictionary.PrintGroup(29959);
            characterNames[168] = GroupDictionary.PrintGroup(43096);
            characterNames[169] = GroupDictionary.PrintGroup(29991);
            characterNames[170] = GroupDictionary.PrintGroup(30014);
            characterNames[171] = GroupDictionary.PrintGroup(30039);
            characterNames[172] = GroupDictionary.PrintGroup(30066);
            characterNames[173] = GroupDictionary.PrintGroup(30093);
            characterNames[174] = GroupDictionary.PrintGroup(30122);
            characterNames[175] = GroupDictionary.PrintGroup(30127);
            characterNames[177] = GroupDictionary.PrintGroup(30132);
            characterNames[178] = GroupDictionary.PrintGroup(30145);
            characterNames[179] = GroupDictionary.PrintGroup(30158);
            characterNames[180] = GroupDictionary.PrintGroup(30177);
            characterNames[182] = GroupDictionary.PrintGroup(30206);
            characterNames[183] = GroupDictionary.PrintGroup(30225);
            characterNames[184] = GroupDictionary.PrintGroup(30238);
            characterNames[185] = GroupDictionary.PrintGroup(30267);
            characterNames[186] = GroupDictionary.PrintGroup(30292);
            characterNames[187] = GroupDictionary.PrintGroup(30319);
            characterNames[188] = GroupDictionary.PrintGroup(30348);
            characterNames[189] = GroupDictionary.PrintGroup(30365);
            characterNames[191] = GroupDictionary.PrintGroup(30388);
            characterNames[193] = GroupDictionary.PrintGroup(30413);
            characterNames[194] = GroupDictionary.PrintGroup(30424);
            characterNames[195] = GroupDictionary.PrintGroup(30435);
            characterNames[196] = GroupDictionary.PrintGroup(30456);
            characterNames[197] = GroupDictionary.PrintGroup(30467);
            characterNames[198] = GroupDictionary.PrintGroup(30480);
            characterNames[199] = GroupDictionary.PrintGroup(30491);
            characterNames[200] = GroupDictionary.PrintGroup(30510);
            characterNames[202] = GroupDictionary.PrintGroup(30527);
            characterNames[203] = GroupDictionary.PrintGroup(30536);
            characterNames[205] = GroupDictionary.PrintGroup(30551);
            characterNames[206] = GroupDictionary.PrintGroup(30576);
            characterNames[207] = GroupDictionary.PrintGroup(30589);
            characterNames[208] = GroupDictionary.PrintGroup(30600);
            characterNames[225] = GroupDictionary.PrintGroup(30613);
            characterNames[227] = GroupDictionary.PrintGroup(30618);
            characterNames[232] = GroupDictionary.PrintGroup(30641);
            characterNames[233] = GroupDictionary.PrintGroup(30654);
            characterNames[234] = GroupDictionary.PrintGroup(30667);
            characterNames[235] = GroupDictionary.PrintGroup(30672);
            characterNames[241] = GroupDictionary.PrintGroup(30697);
            characterNames[245] = GroupDictionary.PrintGroup(30702);
            characterNames[248] = GroupDictionary.PrintGroup(30719);
            characterNames[249] = GroupDictionary.PrintGroup(30732);
            characterNames[250] = GroupDictionary.PrintGroup(30745);
            characterNames[251] = GroupDictionary.PrintGroup(30750);
        }

        /// <summary>
        /// Builds encodingNames with exactly the same default and per-code assignments as
        /// InitializeContent. The two arrays are separate objects, so a write to one never reaches
        /// the other, except where ParseClearText writes both.
        /// </summary>
        private void LoadContent()
        {
            encodingNames = new String[256];
            for (Int32 i = 0; i < encodingNames.Length; i++)
            {
                encodingNames[i] = GroupDictionary.PrintGroup(29085);
            }
            encodingNames[32] = GroupDictionary.PrintGroup(29100);
            encodingNames[33] = GroupDictionary.PrintGroup(29111);
            encodingNames[34] = GroupDictionary.PrintGroup(29124);
            encodingNames[35] = GroupDictionary.PrintGroup(29141);
            encodingNames[36] = GroupDictionary.PrintGroup(29162);
            encodingNames[37] = GroupDictionary.PrintGroup(29175);
            encodingNames[38] = GroupDictionary.PrintGroup(29190);
            encodingNames[39] = GroupDictionary.PrintGroup(29209);
            encodingNames[40] = GroupDictionary.PrintGroup(29230);
            encodingNames[41] = GroupDictionary.PrintGroup(29249);
            encodingNames[42] = GroupDictionary.PrintGroup(29270);
            encodingNames[43] = GroupDictionary.PrintGroup(29287);
            encodingNames[44] = GroupDictionary.PrintGroup(29296);
            encodingNames[45] = GroupDictionary.PrintGroup(29307);
            encodingNames[46] = GroupDictionary.PrintGroup(29320);
            encodingNames[47] = GroupDictionary.PrintGroup(29333);
            encodingNames[48] = GroupDictionary.PrintGroup(29344);
            encodingNames[49] = GroupDictionary.PrintGroup(29353);
            encodingNames[50] = GroupDictionary.PrintGroup(29360);
            encodingNames[51] = GroupDictionary.PrintGroup(29367);
            encodingNames[52] = GroupDictionary.PrintGroup(29378);
            encodingNames[53] = GroupDictionary.PrintGroup(29387);
            encodingNames[54] = GroupDictionary.PrintGroup(29396);
            encodingNames[55] = GroupDictionary.PrintGroup(29403);
            encodingNames[56] = GroupDictionary.PrintGroup(29414);
            encodingNames[57] = GroupDictionary.PrintGroup(29425);
            encodingNames[58] = GroupDictionary.PrintGroup(29434);
            encodingNames[59] = GroupDictionary.PrintGroup(29445);
            encodingNames[60] = GroupDictionary.PrintGroup(29464);
            encodingNames[61] = GroupDictionary.PrintGroup(29473);
            encodingNames[62] = GroupDictionary.PrintGroup(29484);
            encodingNames[63] = GroupDictionary.PrintGroup(29499);
            encodingNames[64] = GroupDictionary.PrintGroup(29516);
            encodingNames[65] = GroupDictionary.PrintGroup(29521);
            encodingNames[66] = GroupDictionary.PrintGroup(29524);
            encodingNames[67] = GroupDictionary.PrintGroup(29527);
            encodingNames[68] = GroupDictionary.PrintGroup(29530);
            encodingNames[69] = GroupDictionary.PrintGroup(29533);
            encodingNames[70] = GroupDictionary.PrintGroup(29536);
            encodingNames[71] = GroupDictionary.PrintGroup(29539);
            encodingNames[72] = GroupDictionary.PrintGroup(29542);
            encodingNames[73] = GroupDictionary.PrintGroup(29545);
            encodingNames[74] = GroupDictionary.PrintGroup(29548);
            encodingNames[75] = GroupDictionary.PrintGroup(29551);
            encodingNames[76] = GroupDictionary.PrintGroup(29554);
            encodingNames[77] = GroupDictionary.PrintGroup(29557);
            encodingNames[78] = GroupDictionary.PrintGroup(29560);
            encodingNames[79] = GroupDictionary.PrintGroup(29563);
            encodingNames[80] = GroupDictionary.PrintGroup(29566);
            encodingNames[81] = GroupDictionary.PrintGroup(29569);
            encodingNames[82] = GroupDictionary.PrintGroup(29572);
            encodingNames[83] = GroupDictionary.PrintGroup(29575);
            encodingNames[84] = GroupDictionary.PrintGroup(29578);
            encodingNames[85] = GroupDictionary.PrintGroup(29581);
            encodingNames[86] = GroupDictionary.PrintGroup(29584);
            encodingNames[87] = GroupDictionary.PrintGroup(29587);
            encodingNames[88] = GroupDictionary.PrintGroup(29590);
            encodingNames[89] = GroupDictionary.PrintGroup(29593);
            encodingNames[90] = GroupDictionary.PrintGroup(29596);
            encodingNames[91] = GroupDictionary.PrintGroup(29599);
            encodingNames[92] = GroupDictionary.PrintGroup(29622);
            encodingNames[93] = GroupDictionary.PrintGroup(29641);
            encodingNames[94] = GroupDictionary.PrintGroup(29666);
            encodingNames[95] = GroupDictionary.PrintGroup(29689);
            encodingNames[96] = GroupDictionary.PrintGroup(29710);
            encodingNames[97] = GroupDictionary.PrintGroup(29729);
            encodingNames[98] = GroupDictionary.PrintGroup(29732);
            encodingNames[99] = GroupDictionary.PrintGroup(29735);
            encodingNames[100] = GroupDictionary.PrintGroup(29738);
            encodingNames[101] = GroupDictionary.PrintGroup(29741);
            encodingNames[102] = GroupDictionary.PrintGroup(29744);
            encodingNames[103] = GroupDictionary.PrintGroup(29747);
            encodingNames[104] = GroupDictionary.PrintGroup(29750);
            encodingNames[105] = GroupDictionary.PrintGroup(29753);
            encodingNames[106] = GroupDictionary.PrintGroup(29756);
            encodingNames[107] = GroupDictionary.PrintGroup(29759);
            encodingNames[108] = GroupDictionary.PrintGroup(29762);
            encodingNames[109] = GroupDictionary.PrintGroup(29765);
            encodingNames[110] = GroupDictionary.PrintGroup(29768);
            encodingNames[111] = GroupDictionary.PrintGroup(29771);
            encodingNames[112] = GroupDictionary.PrintGroup(29774);
            encodingNames[113] = GroupDictionary.PrintGroup(29777);
            encodingNames[114] = GroupDictionary.PrintGroup(29780);
            encodingNames[115] = GroupDictionary.PrintGroup(29783);
            encodingNames[116] = GroupDictionary.PrintGroup(29786);
            encodingNames[117] = GroupDictionary.PrintGroup(29789);
            encodingNames[118] = GroupDictionary.PrintGroup(29792);
            encodingNames[119] = GroupDictionary.PrintGroup(29795);
            encodingNames[120] = GroupDictionary.PrintGroup(29798);
            encodingNames[121] = GroupDictionary.PrintGroup(29801);
            encodingNames[122] = GroupDictionary.PrintGroup(29804);
            encodingNames[123] = GroupDictionary.PrintGroup(29807);
            encodingNames[124] = GroupDictionary.PrintGroup(29826);
            encodingNames[125] = GroupDictionary.PrintGroup(29833);
            encodingNames[126] = GroupDictionary.PrintGroup(29854);
            encodingNames[161] = GroupDictionary.PrintGroup(29875);
            encodingNames[162] = GroupDictionary.PrintGroup(29896);
            encodingNames[163] = GroupDictionary.PrintGroup(29905);
            encodingNames[164] = GroupDictionary.PrintGroup(29922);
            encodingNames[165] = GroupDictionary.PrintGroup(29939);
            encodingNames[166] = GroupDictionary.PrintGroup(29946);
            encodingNames[167] = GroupDictionary.PrintGroup(29959);
            encodingNames[168] = GroupDictionary.PrintGroup(43096);
            encodingNames[169] = GroupDictionary.PrintGroup(29991);
            encodingNames[170] = GroupDictionary.PrintGroup(30014);
            encodingNames[171] = GroupDictionary.PrintGroup(30039);
            encodingNames[172] = GroupDictionary.PrintGroup(30066);
            encodingNames[173] = GroupDictionary.PrintGroup(30093);
            encodingNames[174] = GroupDictionary.PrintGroup(30122);
            encodingNames[175] = GroupDictionary.PrintGroup(30127);
            encodingNames[177] = GroupDictionary.PrintGroup(30132);
            encodingNames[178] = GroupDictionary.PrintGroup(30145);
            encodingNames[179] = GroupDictionary.PrintGroup(30158);
            encodingNames[180] = GroupDictionary.PrintGroup(30177);
            encodingNames[182] = GroupDictionary.PrintGroup(30206);
            encodingNames[183] = GroupDictionary.PrintGroup(30225);
            encodingNames[184] = GroupDictionary.PrintGroup(30238);
            encodingNames[185] = GroupDictionary.PrintGroup(30267);
            encodingNames[186] = GroupDictionary.PrintGroup(30292);
            encodingNames[187] = GroupDictionary.PrintGroup(30319);
            encodingNames[188] = GroupDictionary.PrintGroup(30348);
            encodingNames[189] = GroupDictionary.PrintGroup(30365);
            encodingNames[191] = GroupDictionary.PrintGroup(30388);
            encodingNames[193] = GroupDictionary.PrintGroup(30413);
            encodingNames[194] = GroupDictionary.PrintGroup(30424);
            encodingNames[195] = GroupDictionary.PrintGroup(30435);
            encodingNames[196] = GroupDictionary.PrintGroup(30456);
            encodingNames[197] = GroupDictionary.PrintGroup(30467);
            encodingNames[198] = GroupDictionary.PrintGroup(30480);
            encodingNames[199] = GroupDictionary.PrintGroup(30491);
            encodingNames[200] = GroupDictionary.PrintGroup(30510);
            encodingNames[202] = GroupDictionary.PrintGroup(30527);
            encodingNames[203] = GroupDictionary.PrintGroup(30536);
            encodingNames[205] = GroupDictionary.PrintGroup(30551);
            encodingNames[206] = GroupDictionary.PrintGroup(30576);
            encodingNames[207] = GroupDictionary.PrintGroup(30589);
            encodingNames[208] = GroupDictionary.PrintGroup(30600);
            encodingNames[225] = GroupDictionary.PrintGroup(30613);
            encodingNames[227] = GroupDictionary.PrintGroup(30618);
            encodingNames[232] = GroupDictionary.PrintGroup(30641);
            encodingNames[233] = GroupDictionary.PrintGroup(30654);
            encodingNames[234] = GroupDictionary.PrintGroup(30667);
            encodingNames[235] = GroupDictionary.PrintGroup(30672);
            encodingNames[241] = GroupDictionary.PrintGroup(30697);
            encodingNames[245] = GroupDictionary.PrintGroup(30702);
            encodingNames[248] = GroupDictionary.PrintGroup(30719);
            encodingNames[249] = GroupDictionary.PrintGroup(30732);
            encodingNames[250] = GroupDictionary.PrintGroup(30745);
            encodingNames[251] = GroupDictionary.PrintGroup(30750);
        }

        /// <summary>
        /// Codes are used directly as indices, with no remapping.
        /// </summary>
        internal override Int32 SelectPane(Int32 n)
        {
            return n;
        }

        /// <summary>
        /// Reads at most 24 bytes and reports whether either of two signature strings appears in
        /// them. All 24 buffer bytes are decoded even when fewer were read, the unread tail staying
        /// zero. The stream is left advanced by the bytes read.
        /// </summary>
        internal static bool SaveXmlFile(Stream reader)
        {
            Byte[] buffer = new Byte[24];
            Int32 rc = reader.Read(buffer, 0, buffer.Length);
            String text = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            if (text.IndexOf(GroupDictionary.PrintGroup(43046)) == -1 &&
                text.IndexOf(GroupDictionary.PrintGroup(43067)) == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Maps code n through windowLength to a name, then to its glyph program. Returns null when
        /// n is outside 0 to 255 or beyond the table, when the name is null, or when no program
        /// with that name was parsed.
        /// </summary>
        internal Byte[] UncheckAspect(Int32 n)
        {
            Byte[] buffer = null;

            if (n >= 0 && n < 256 && n < windowLength.Length)
            {
                String category = windowLength[n];
                if (category != null)
                    charStrings.TryGetValue(category, out buffer);
            }

            return buffer;
        }

        /// <summary>
        /// Same lookup as UncheckAspect but through characterNames, which the encoding parse may
        /// have overridden; returns null for an out-of-range code or an unknown name.
        /// </summary>
        internal Byte[] IncreaseTeltanex(Int32 n)
        {
            Byte[] buffer = null;

            if (n >= 0 && n < characterNames.Length)
            {
                String category = characterNames[n];
                if (category != null)
                    charStrings.TryGetValue(category, out buffer);
            }

            return buffer;
        }

        /// <summary>
        /// Returns the subroutine stored under index n, or null when ReadSubroutines stored none
        /// there.
        /// </summary>
        internal Byte[] ChangeStub(Int32 n)
        {
            Byte[] buffer = null;
            Boolean rc = subroutines.TryGetValue(n, out buffer);
            return buffer;
        }

        /// <summary>
        /// Splits the stream at the clear-text marker, reads the rest, decrypts it and parses every
        /// section. The order matters because ReadLenIV sets the byte count that ReadSubroutines
        /// and ReadCharStrings drop and check against.
        /// </summary>
        internal void LoadCommand(Stream fileStream)
        {
            Byte[] clearText = new Byte[16384];
            // ReadClearTextPart leaves the stream just past the marker, so the next read starts at
            // the encrypted part.
            Int32 clearTextLength = ReadClearTextPart(fileStream, clearText);

            Byte[] buffer = new Byte[256000];
            Int32 rc = LoadContentToBuffer(fileStream, buffer);
            Int32 offset = 0;
            // A leading 128 followed by 1 or 2 marks a 6-byte segment header, which is skipped
            // before decryption.
            if (buffer[0] == 128)
            {
                if (buffer[1] == 1 || buffer[1] == 2)
                {
                    offset = 6;
                }
            }

            // Decrypts with seed 55665 and drops the first 4 plain bytes, so the result is 4 bytes
            // shorter than rc, and rc is reduced to match. For example, 1000 bytes read give a
            // 996-byte buffer.
            buffer = Decrypt(buffer, offset, rc, 55665, 4);
            rc = rc - 4;

            // The header was only captured into clearText earlier; its settings are parsed here,
            // before the encrypted sections.
            ParseClearText(clearText, clearTextLength);
            ReadLenIV(buffer, rc);
            ReadSubroutines(buffer, rc);
            ReadCharStrings(buffer, rc);

            // The glyph count reported to the base class is the number of distinct names stored,
            // after duplicates have overwritten each other.
            FreeSymbol = charStrings.Count;

            // reasonDisposed is the rounded reciprocal of M11. A matrix starting with 0.001 gives
            // 1 / 0.001 + 0.5 = 1000.5, truncated to 1000; a value of 0.0005 gives 2000.
            if (object.ReferenceEquals(fontMatrix, null))
                reasonDisposed = 1000;
            else
                reasonDisposed = (UInt16)(1.0 / fontMatrix.M11 + 0.5);

            // A single record with platform 3, encoding 1 and IdentityH is always created,
            // whatever encoding the clear text declared, and cancelHeader keeps the same object.
            encodingRecords = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable n = new OtfEncodingRecordTable();
            n.PlatformID = 3;
            n.EncodingID = 1;
            n.Encoding = PdfFontEncoding.IdentityH;
            encodingRecords[0] = n;

            cancelHeader = n;
        }

        /// <summary>
        /// Reads one byte at a time into buffer until the bytes just read end with the first five
        /// characters of the marker string. Each 'c' byte triggers a backward comparison of the
        /// last five bytes against the marker's characters 4 down to 0. The returned value is the
        /// index of that final byte, so the marker's last byte is not counted in the length. The
        /// stream must contain the marker before the buffer fills.
        /// </summary>
        private Int32 ReadClearTextPart(Stream fileStream, Byte[] buffer)
        {
            Int32 i = 0;
            while (true)
            {
                buffer[i] = (Byte)fileStream.ReadByte();
                if (buffer[i] == 'c')
                {
                    String ns2 = GroupDictionary.PrintGroup(43115);
                    int a = 4;
                    bool matched = true;
                    for (int b = i; b >= 0 && a >= 0; b--, a--)
                    {
                        if (buffer[b] != ns2[a])
                        {
                            matched = false;
                            break;
                        }
                    }
                    // The walk can stop because b fell below zero before every character was
                    // compared; a count still above zero then rejects the match.
                    if (a > 0)
                        matched = false;
                    if (matched)
                        break;
                }
                i++;
            }
            return i;
        }

        /// <summary>
        /// Returns the number of bytes read into buffer, capped at its length, starting from the
        /// first byte that is not a space, LF or CR.
        /// </summary>
        private int LoadContentToBuffer(Stream fileStream, Byte[] buffer)
        {
            // skipping white spaces ( space ) or ( new line ) or ( carriage )
            Int32 b = fileStream.ReadByte();
            while (b == 32 || b == 10 || b == 13)
            {
                b = fileStream.ReadByte();
            }
            // The loop has already consumed the first non-whitespace byte, so the position moves
            // back one to include it; this needs a seekable stream.
            fileStream.Position = fileStream.Position - 1;

            // The remaining bytes are read in one call limited to buffer.Length, so with
            // LoadCommand's buffer any content beyond 256000 bytes is not read.
            Int64 contentSize = fileStream.Length - fileStream.Position;
            return fileStream.Read(buffer, 0, Math.Min((Int32)contentSize, buffer.Length));
        }

        /// <summary>
        /// Decrypts length bytes from startOffset with a running key seeded by factor. Each output
        /// byte is the input XOR bits 8 to 15 of the key, and the key then advances from the
        /// encrypted byte as (cipher + key) * 52845 + 22719. The first reset plain bytes are
        /// discarded, so the result holds length minus reset bytes; callers must ensure length is
        /// at least reset. A negative reset returns a plain copy instead.
        /// </summary>
        private Byte[] Decrypt(Byte[] buffer, Int32 startOffset, Int32 length, Int32 factor, Int32 reset)
        {
            Byte[] destinationBuffer = null;
            if (reset >= 0)
            {
                destinationBuffer = new Byte[length - reset];
                Int32 mult = 52845;
                Int32 add = 22719;
                Int64 r = factor;
                for (Int32 i = startOffset; i < startOffset + length; i++)
                {
                    if (i - startOffset >= reset)
                    {
                        // Casting to Byte keeps only the low 8 bits of the XOR, so only bits 8 to
                        // 15 of r ever affect the output.
                        destinationBuffer[i - startOffset - reset] = (Byte)(buffer[i] ^ (r >> 8));
                    }
                    // r is never masked, but with Int64 wrapping in the default unchecked context
                    // its low 16 bits change exactly as a 16-bit key would, and those are all the
                    // XOR uses.
                    r = (buffer[i] + r) * mult + add;
                }
            }
            else
            {
                destinationBuffer = new Byte[length];
                Buffer.BlockCopy(buffer, startOffset, destinationBuffer, 0, length);
            }
            return destinationBuffer;
        }

        /// <summary>
        /// Finds substring in buffer by comparing right to left with bad-character shifts, and
        /// returns the index where the match starts, or -1. With "abc" the table gives a=2, b=1,
        /// c=0 and 3 for all others. In "xxabc", buffer[2] 'a' is compared with 'c', the window
        /// shifts by max(1, 2) to num 5, then c, b and a match backwards, leaving num at 2, the
        /// start.
        /// </summary>
        private Int32 IndexOfSubstringFromBuffer(Byte[] buffer, Int32 offset, Int32 length, String substring)
        {
            Int32 i = 0;
            for (i = 0; i < 256; i++)
            {
                skipTable[i] = substring.Length;
            }
            i = 1;

            while (i <= substring.Length)
            {
                // Each character's shift is its distance from the pattern's end; a later
                // occurrence overwrites an earlier one, so the last occurrence wins. Characters
                // index the 256-entry table directly.
                skipTable[substring[i - 1]] = substring.Length - i;
                i++;
            }

            int bufferStringLen = substring.Length;
            int bufferLen = buffer.Length;
            int num = bufferStringLen;

            int j = bufferStringLen;
            do
            {
                if (buffer[num - 1] == substring[j - 1])
                {
                    num--;
                    j--;
                }
                else
                {
                    // The shift is the larger of the table value and the number of matched
                    // characters plus one, so a zero entry (the pattern's last character) still
                    // moves the window forward.
                    if (bufferStringLen - j + 1 > skipTable[buffer[num - 1]])
                        num += bufferStringLen - j + 1;
                    else
                        num += skipTable[buffer[num - 1]];
                    j = bufferStringLen;
                }
            } while (j >= 1 && num <= bufferLen);

            // After a full match num has walked back to the match start; reaching the buffer end
            // without a match gives -1.
            if (num >= bufferLen)
                return -1;

            return num;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes up to the next such byte into returnBuffer,
        /// stopping early when returnBuffer is full. nlen gets the copied count and the return
        /// value is the offset just after the token. Tabs are not separators. At the end of the
        /// input nlen is 0, which every caller uses as its stop signal.
        /// </summary>
        private Int32 ReadToken(Byte[] buffer, Int32 offset, Int32 length, Byte[] returnBuffer, out Int32 nlen)
        {
            Int32 n = 0;

            // skip while white space
            while (offset < length)
            {
                if (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n')
                    offset++;
                else
                    break;
            }

            // copy
            while (offset < length && n < returnBuffer.Length &&
                   !(buffer[offset] == ' ' ||
                   buffer[offset] == '\r' ||
                   buffer[offset] == '\n'))
            {
                returnBuffer[n] = buffer[offset];
                offset++;
                n++;
            }

            // return
            nlen = n;
            return offset;
        }

        /// <summary>
        /// Reads a token like ReadToken and converts it as decimal digits from the right: "407"
        /// gives 7*1 + 0*10 + 4*100 = 407. The conversion treats every byte as a digit, so only
        /// plain unsigned digit tokens give their true value; an empty token gives 0.
        /// </summary>
        private Int32 ReadIntegerToken(Byte[] buffer, Int32 offset, Int32 length, Byte[] returnBuffer, out Int32 value)
        {
            Int32 rOffset = 0;

            // skip while white space
            while (offset < length &&
                (buffer[offset] == ' ' ||
                buffer[offset] == '\r' ||
                buffer[offset] == '\n'))
            {
                offset++;
            }

            // copy
            while (offset < length && rOffset < returnBuffer.Length &&
                !(buffer[offset] == ' ' ||
                buffer[offset] == '\r' ||
                buffer[offset] == '\n'))
            {
                returnBuffer[rOffset] = buffer[offset];
                offset++;
                rOffset++;
            }

            // convert the decimal digits
            value = 0;
            Int32 factor = 1;
            for (Int32 i = rOffset - 1; i >= 0; i--)
            {
                value = value + (returnBuffer[i] - '0') * factor;
                factor *= 10;
            }
            return offset;
        }

        /// <summary>
        /// Reads whitespace-separated numbers between beginChar and endChar. It skips whitespace
        /// and an optional beginChar, then parses tokens until one ends with endChar, stripping
        /// that character: "[0.001 0 0 0.001 0 0]" yields six values, the last from "0]". A token
        /// that fails to parse adds 0, because TryParse sets its output to zero on failure.
        /// </summary>
        private Double[] ReadNumberArray(Byte[] buffer, Int32 offset, Int32 length, Char beginChar, Char endChar)
        {           
            List<Double> v = new List<Double>();

            Int32 numLength = 0;
            Double output = 0D;
            Boolean reachEnd = false;
            while (offset < length &&
                   (buffer[offset] == ' ' ||
                   buffer[offset] == '\r' ||
                   buffer[offset] == '\n'))
                offset++;
            // end white space

            if (offset < length)
            {
                if (buffer[offset] == beginChar)
                    offset++;

                do
                {
                    // retrieve a double from buffer to numeric buffer
                    offset = ReadToken(buffer, offset, length, tokenBuffer, out numLength);

                    // A token that reaches the very end of the input stops the loop without being
                    // parsed, as does reaching the end before endChar.
                    if (numLength == 0 || offset >= length)
                        break;

                    if (tokenBuffer[numLength - 1] == endChar)
                    {
                        numLength--;
                        // A lone endChar token such as "]" ends the array with nothing added.
                        if (numLength == 0)
                            break;
                        else
                            reachEnd = true;
                    }

                    Boolean rc = Double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, numLength), NumberStyles.Float, CultureInfo.InvariantCulture, out output);
                    v.Add(output);

                } while (reachEnd == false);
            }

            return v.ToArray();
        }

        /// <summary>
        /// True only when the lengths match and each byte equals the character at the same
        /// position; bytes are compared to chars numerically, so only characters below 256 can
        /// match.
        /// </summary>
        private Boolean TokenEquals(Byte[] buffer, Int32 length, String tableName)
        {
            if (length != tableName.Length)
                return false;

            for (Int32 i = 0; i < length; i++)
            {
                if (buffer[i] == tableName[i])
                {
                    continue;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Pulls three settings from the header by searching for fixed keys: the matrix, which
        /// needs six numbers, the bounding box, which needs four, and the encoding. Each search
        /// starts from the beginning of the buffer, so their order in the header does not matter,
        /// and a missing key leaves the previous value.
        /// </summary>
        private void ParseClearText(Byte[] buffer, Int32 length)
        {
            Int32 tableLength = 0;
            Int32 offset = 0;

            // 1) Extract Matrix
            Int32 valueOffset = IndexOfSubstringFromBuffer(buffer, offset, length, GroupDictionary.PrintGroup(43126));
            if (valueOffset != -1)
            {
                // The array is read from just past the key, skipping by the key string's own
                // length.
                Double[] value = ReadNumberArray(buffer, valueOffset + GroupDictionary.PrintGroup(43126).Length, length, '[', ']');

                if (value.Length >= 6)
                {
                    fontMatrix = new PdfMatrix(
                            value[0], value[1],
                            value[2], value[3],
                            value[4], value[5]);
                }
            }

            // 2) Extract bounding box
            valueOffset = IndexOfSubstringFromBuffer(buffer, offset, length, GroupDictionary.PrintGroup(43149));
            if (valueOffset != -1)
            {
                Double[] value = ReadNumberArray(buffer, valueOffset + GroupDictionary.PrintGroup(43149).Length, length, '[', ']');

                if (value.Length >= 4)
                {
                    // Stored in the base-class field only when at least four numbers were read.
                    logCollection = new BoundingBox(value[0], value[1], value[2], value[3]);
                }
            }

            // 3) Encoding
            valueOffset = IndexOfSubstringFromBuffer(buffer, offset, length, GroupDictionary.PrintGroup(43168));
            if (valueOffset != -1)
            {
                offset = ReadToken(buffer, valueOffset + GroupDictionary.PrintGroup(43168).Length, length, tokenBuffer, out tableLength);

                Int32 indicator = -1;
                Int32 i = 0;

                // An encoding token equal to the predefined name leaves both name tables at their
                // defaults. Any other token is taken as a count, and only a count above zero
                // starts the override scan.
                hasPredefinedEncoding = TokenEquals(tokenBuffer, tableLength, GroupDictionary.PrintGroup(43187));
                if (hasPredefinedEncoding == false)
                {
                    Int32 j = 0;
                    Boolean rc = Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tableLength), NumberStyles.Float, CultureInfo.InvariantCulture, out j);
                    if (j > 0)
                    {
                        // A three-step state machine: the marker token sets indicator to 1, the
                        // next integer token is taken as the code (state 2), and the token after
                        // that is stored, minus its first character, as the name for that code,
                        // after which the state resets. For the marker, then 65, then /Name, code
                        // 65 gets "Name" in both tables. The end token or the end of input stops
                        // the scan.
                        while (true)
                        {
                            offset = ReadToken(buffer, offset, length, tokenBuffer, out tableLength);

                            if (tableLength == 0 || offset >= length)
                                break;

                            if (TokenEquals(tokenBuffer, tableLength, GroupDictionary.PrintGroup(43220)))
                            {
                                indicator = 1;
                            }
                            else if (indicator == 1)
                            {
                                // If the token is not an integer the state stays at 1, so the next
                                // token is tried as the code.
                                if (Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tableLength), NumberStyles.Float, CultureInfo.InvariantCulture, out i))
                                {
                                    indicator = 2;
                                }
                            }
                            else if (indicator == 2)
                            {
                                String temp = Encoding.UTF8.GetString(tokenBuffer, 0, tableLength);
                                // Codes outside 0 to 255 and empty tokens are ignored, but the
                                // state still resets.
                                if (i >= 0 && i < encodingNames.Length && i < characterNames.Length && temp.Length > 0)
                                {
                                    encodingNames[i] = temp.Substring(1);
                                    characterNames[i] = temp.Substring(1);
                                }
                                indicator = -1;
                            }
                            else if (TokenEquals(tokenBuffer, tableLength, GroupDictionary.PrintGroup(43227)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the key from PrintGroup(43244) in the decrypted data and reads the token six bytes
        /// past the match start as the new lenIV. A missing key or an empty token keeps the default
        /// 4; a token that does not parse sets lenIV to 0, since TryParse writes zero on failure.
        /// </summary>
        private void ReadLenIV(Byte[] buffer, Int32 length)
        {
            Int32 tableLength = 0;
            Int32 valueOffset = IndexOfSubstringFromBuffer(buffer, 0, length, GroupDictionary.PrintGroup(43244));
            if (valueOffset == -1)
                return;

            valueOffset += 6;

            valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out tableLength);

            if (tableLength > 0)
            {
                Boolean rc = Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tableLength), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
            }
        }

        /// <summary>
        /// Finds the subroutine section, reads its count, then scans forward to the first marker
        /// token and reads that many entries. If no marker appears before the input ends, nothing
        /// is stored.
        /// </summary>
        private void ReadSubroutines(Byte[] buffer, Int32 length)
        {
            Int32 tableLength = 0;
            Int32 valueOffset = IndexOfSubstringFromBuffer(buffer, 0, length, GroupDictionary.PrintGroup(43257));
            if (valueOffset == -1)
                return;
            valueOffset += 6;

            // subroutine count
            Int32 count = 0;
            valueOffset = ReadIntegerToken(buffer, valueOffset, length, tokenBuffer, out count);

            Int32 i = 0;
            Boolean flag = false;
            while (true)
            {
                valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out tableLength);

                if (tableLength == 0 || valueOffset >= length)
                    break;

                flag = TokenEquals(tokenBuffer, tableLength, GroupDictionary.PrintGroup(43220));
                if (flag)
                    break;
            }

            if (flag)
            {
                // Steps back three bytes onto the marker just consumed, because ReadSubroutine
                // only accepts an entry that starts with that token.
                valueOffset -= 3;
                // Each call advances valueOffset. After a failed bounds check it is set to length,
                // so the remaining calls return at once.
                for (i = 0; i < count; i++)
                {
                    ReadSubroutine(buffer, length, ref valueOffset);
                }
            }
        }

        /// <summary>
        /// Parses one entry laid out as marker, index, byte size, one token, one separator byte,
        /// then size encrypted bytes, and stores the decrypted program under the index. For index 5
        /// and size 12 with lenIV 4, an 8-byte program is stored at key 5.
        /// </summary>
        private void ReadSubroutine(Byte[] buffer, Int32 length, ref Int32 valueOffset)
        {
            Int32 num = 0;
            valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out num);
            if (num == 0 || valueOffset >= length)
                return;

            if (TokenEquals(tokenBuffer, num, GroupDictionary.PrintGroup(43220)) == false)
                return;

            Int32 selector = 0;
            valueOffset = ReadIntegerToken(buffer, valueOffset, length, tokenBuffer, out selector);
            if (selector >= 0)
            {
                Int32 size = 0;
                valueOffset = ReadIntegerToken(buffer, valueOffset, length, tokenBuffer, out size);
                if (size > 0)
                {
                    valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out num);
                    // The token before the data is skipped together with the single separator byte
                    // after it, so valueOffset lands on the first encrypted byte.
                    ++valueOffset;

                    // Rejects data that runs past the input or is shorter than lenIV, which
                    // Decrypt would turn into a negative size; setting valueOffset to length ends
                    // all later entries.
                    if (valueOffset > length || size > length - valueOffset || size < lenIV)
                    {
                        valueOffset = length;
                        return;
                    }

                    // Uses seed 4330 and drops lenIV leading bytes.
                    Byte[] destinationBuffer = Decrypt(buffer, valueOffset, size, 4330, lenIV);
                    subroutines[selector] = destinationBuffer;
                    valueOffset = valueOffset + size;

                    // Skips the rest of the line so that the next entry's marker token is read
                    // next.
                    while (valueOffset < length && buffer[valueOffset] != '\n' && buffer[valueOffset] != '\r')
                        valueOffset = valueOffset + 1;
                }
            }
        }

        /// <summary>
        /// Finds the glyph section, reads its count starting twelve bytes past the match start,
        /// moves to the first '/' and parses that many entries.
        /// </summary>
        private void ReadCharStrings(Byte[] buffer, Int32 length)
        {
            Int32 num = IndexOfSubstringFromBuffer(buffer, 0, length, GroupDictionary.PrintGroup(43270));
            if (num == -1)
                return;

            num += 12;

            Int32 tableLength = 0;
            // glyph count
            num = ReadIntegerToken(buffer, num, length, tokenBuffer, out tableLength);
            // Skips whatever lies between the count and the first entry, so ReadCharString starts
            // on its required '/'.
            for (; num < length && buffer[num] != '/'; num++) ;

            for (Int32 i = 0; i < tableLength; i++)
            {
                ReadCharString(buffer, length, ref num);
            }
        }

        /// <summary>
        /// Parses one entry laid out as /name, byte size, one token, one separator byte and the
        /// encrypted bytes, and stores the decrypted program under the name without its leading
        /// character. It returns without moving unless the current byte is '/', so once one entry
        /// is malformed every later call in the loop does nothing.
        /// </summary>
        private void ReadCharString(Byte[] buffer, Int32 length, ref Int32 valueOffset)
        {
            if (valueOffset >= buffer.Length || valueOffset >= length || buffer[valueOffset] != '/')
                return;

            Int32 tableLength = 0;
            valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out tableLength);
            if (tableLength == 0)
                return;
            String tableName = Encoding.UTF8.GetString(tokenBuffer, 0, tableLength);
            tableName = tableName.Substring(1);

            Int32 arrLength = 0;
            valueOffset = ReadIntegerToken(buffer, valueOffset, length, tokenBuffer, out arrLength);
            valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out tableLength);

            valueOffset = valueOffset + 1;

            // Rejects negative sizes, data running past the input and sizes below lenIV;
            // valueOffset jumps to length so no further entries are read.
            if (valueOffset > length || arrLength < 0 || arrLength > length - valueOffset || arrLength < lenIV)
            {
                valueOffset = length;
                return;
            }

            Byte[] destinationBuffer = Decrypt(buffer, valueOffset, arrLength, 4330, lenIV);
            charStrings[tableName] = destinationBuffer;
            valueOffset = valueOffset + arrLength;

            // Consumes the token that follows the data and any whitespace, leaving valueOffset on
            // the next entry's '/'.
            valueOffset = ReadToken(buffer, valueOffset, length, tokenBuffer, out tableLength);
            while (valueOffset < length && (buffer[valueOffset] == ' ' || buffer[valueOffset] == '\r' || buffer[valueOffset] == '\n'))
                valueOffset = valueOffset + 1;
        }
    }
}
