/*
 * Loads a font program from a stream made of a plain-text header and an encrypted body, then
 * serves the decrypted glyph programs by character code, by name or by subroutine index. ExitNode
 * drives the load. ReadHeader collects bytes up to a five-character marker, ReadBody takes the
 * rest, and Decrypt unscrambles the body. The Parse methods then locate keywords with IndexOf and
 * read values with ReadToken, ReadInteger and ReadArray, all sharing tokenBuffer and skipTable as
 * scratch space. ParseLenIV has to run before ParseSubroutines and ParseCharStrings, because both
 * decrypt each entry with lenIV as the number of leading bytes to drop. After loading,
 * CloseActivator, SelectPartition and DisableXmlFile return the stored byte arrays, and
 * ProcessContext hands this object to a ProjectSite to build a glyph.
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

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The constructor only sets defaults and builds the two name tables; the matrix, box,
    /// encoding, subroutines and character programs come from ExitNode, so lookups made before it
    /// runs find empty dictionaries and return null.
    /// </summary>
    internal class TemplateInfo : ControlEditor
    {
        /// <summary>
        /// Reads the first 24 bytes from the stream's current position, decodes them as UTF-8 and
        /// reports whether either of two marker strings occurs anywhere in that text. The stream is
        /// left advanced by the bytes read and is not rewound here.
        /// </summary>
        internal static bool CheckAction(Stream stream)
        {
            var o = new byte[24];
            // The count returned by Read is not checked; when fewer than 24 bytes arrive, the
            // unfilled slots stay zero and decode as NUL characters.
            stream.Read(o, 0, o.Length);
            var str = Encoding.UTF8.GetString(o, 0, o.Length);

            // The result is false only when neither marker is found; a hit on the first marker
            // skips the second search.
            if (str.IndexOf(ConfigStream.SplitClient(44663)) == -1)
            {
                if (str.IndexOf(ConfigStream.SplitClient(44684)) == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set by ParseHeader when the token after the encoding keyword equals a fixed word, and
        /// exposed through ClearActivator.
        /// </summary>
        bool encodingIsStandard;
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Shared scratch space for every ReadToken and ReadInteger call; a run of non-whitespace
        /// longer than 1024 bytes is split into several tokens.
        /// </summary>
        private byte[] tokenBuffer;
        private string[] glyphNames;
        private string[] builtInNames;
        /// <summary>
        /// Number of leading bytes dropped from every decrypted subroutine and character program.
        /// It defaults to 4 and is replaced by ParseLenIV when the body gives a value.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Shift table indexed by byte value; IndexOf rebuilds it from scratch on every call, so no
        /// call depends on a previous one.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by the index read from the body; a repeated index overwrites
        /// the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted character programs keyed by their name with its first character removed.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        /// <summary>
        /// Stays null until ExitNode builds its single record.
        /// </summary>
        private OtfEncodingRecordTable[] encodingRecords;

        internal TemplateInfo()
        {
            fontMatrix = new PdfMatrix();
            tokenBuffer = new byte[1024];
            skipTable = new int[256];
            // Used as the default skip count when the body does not provide one.
            lenIV = 4;
            subroutines = new Dictionary<int, byte[]>();
            charStrings = new Dictionary<string, byte[]>();
            activeQuery = NetworkInvoker.activePath;

            // Both tables receive identical contents here; only ParseHeader changes them
            // afterwards, and it always writes the same name into both.
            InitializeGlyphNames();
            InitializeBuiltInNames();
        }

        /// <summary>
        /// False until ParseHeader has found the encoding token and matched it against the standard
        /// word.
        /// </summary>
        internal bool ClearActivator
        {
            get { return encodingIsStandard; }
        }

        /// <summary>
        /// Returns the array itself, so callers see later changes from ParseHeader and can alter
        /// entries.
        /// </summary>
        internal override string[] CopyPartition
        {
            get { return glyphNames; }
        }

        internal override OtfEncodingRecordTable[] RemoveAssembly
        {
            get { return encodingRecords; }
        }

        /// <summary>
        /// Builds a 256-slot table from character code to name. Every slot first receives a default
        /// string, and 149 codes are then overwritten: 32 through 126 consecutively, and from 161
        /// upward only scattered codes. Codes 0 to 31, 127 to 160 and the gaps above 160, such as
        /// 176, 181, 190 or 209 to 224, keep the default.
        /// </summary>
        private void InitializeGlyphNames()
        {
            glyphNames = new string[256];
            for (var i = 0; i < glyphNames.Length; i++)
            {
                // The default string for every slot; it remains only where no assignment below
                // replaces it.
                glyphNames[i] = ConfigStream.SplitClient(30907);
            }

            glyphNames[32] = ConfigStream.SplitClient(30922);
            glyphNames[33] = ConfigStream.SplitClient(30933);
            glyphNames[34] = ConfigStream.SplitClient(30946);
            glyphNames[35] = ConfigStream.SplitClient(30963);
            glyphNames[36] = ConfigStream.SplitClient(30984);
            glyphNames[37] = ConfigStream.SplitClient(30997);
            glyphNames[38] = ConfigStream.SplitClient(31012);
            glyphNames[39] = ConfigStream.SplitClient(31031);
            glyphNames[40] = ConfigStream.SplitClient(31052);
            glyphNames[41] = ConfigStream.SplitClient(31071);
            glyphNames[42] = ConfigStream.SplitClient(31092);
            glyphNames[43] = ConfigStream.SplitClient(31109);
            glyphNames[44] = ConfigStream.SplitClient(31118);
            glyphNames[45] = ConfigStream.SplitClient(31129);
            glyphNames[46] = ConfigStream.SplitClient(31142);
            glyphNames[47] = ConfigStream.SplitClient(31155);
            glyphNames[48] = ConfigStream.SplitClient(31166);
            glyphNames[49] = ConfigStream.SplitClient(31175);
            glyphNames[50] = ConfigStream.SplitClient(31182);
            glyphNames[51] = ConfigStream.SplitClient(31189);
            glyphNames[52] = ConfigStream.SplitClient(31200);
            glyphNames[53] = ConfigStream.SplitClient(31209);
            glyphNames[54] = ConfigStream.SplitClient(31218);
            glyphNames[55] = ConfigStream.SplitClient(31225);
            glyphNames[56] = ConfigStream.SplitClient(31236);
            glyphNames[57] = ConfigStream.SplitClient(31247);
            glyphNames[58] = ConfigStream.SplitClient(31256);
            glyphNames[59] = ConfigStream.SplitClient(31267);
            glyphNames[60] = ConfigStream.SplitClient(31286);
            glyphNames[61] = ConfigStream.SplitClient(31295);
            glyphNames[62] = ConfigStream.SplitClient(31306);
            glyphNames[63] = ConfigStream.SplitClient(31321);
            glyphNames[64] = ConfigStream.SplitClient(31338);
            glyphNames[65] = ConfigStream.SplitClient(31343);
            glyphNames[66] = ConfigStream.SplitClient(31346);
            glyphNames[67] = ConfigStream.SplitClient(31349);
            glyphNames[68] = ConfigStream.SplitClient(31352);
            glyphNames[69] = ConfigStream.SplitClient(31355);
            glyphNames[70] = ConfigStream.SplitClient(31358);
            glyphNames[71] = ConfigStream.SplitClient(31361);
            glyphNames[72] = ConfigStream.SplitClient(166);
            glyphNames[73] = ConfigStream.SplitClient(31364);
            glyphNames[74] = ConfigStream.SplitClient(31367);
            glyphNames[75] = ConfigStream.SplitClient(31370);
            glyphNames[76] = ConfigStream.SplitClient(31373);
            glyphNames[77] = ConfigStream.SplitClient(31376);
            glyphNames[78] = ConfigStream.SplitClient(31379);
            glyphNames[79] = ConfigStream.SplitClient(31382);
            glyphNames[80] = ConfigStream.SplitClient(31385);
            glyphNames[81] = ConfigStream.SplitClient(31388);
            glyphNames[82] = ConfigStream.SplitClient(31391);
            glyphNames[83] = ConfigStream.SplitClient(31394);
            glyphNames[84] = ConfigStream.SplitClient(31397);
            glyphNames[85] = ConfigStream.SplitClient(31400);
            glyphNames[86] = ConfigStream.SplitClient(163);
            glyphNames[87] = ConfigStream.SplitClient(31403);
            glyphNames[88] = ConfigStream.SplitClient(31406);
            glyphNames[89] = ConfigStream.SplitClient(31409);
            glyphNames[90] = ConfigStream.SplitClient(31412);
            glyphNames[91] = ConfigStream.SplitClient(31415);
            glyphNames[92] = ConfigStream.SplitClient(31438);
            glyphNames[93] = ConfigStream.SplitClient(31457);
            glyphNames[94] = ConfigStream.SplitClient(31482);
            glyphNames[95] = ConfigStream.SplitClient(31505);
            glyphNames[96] = ConfigStream.SplitClient(31526);
            glyphNames[97] = ConfigStream.SplitClient(31545);
            glyphNames[98] = ConfigStream.SplitClient(31548);
            glyphNames[99] = ConfigStream.SplitClient(31551);
            glyphNames[100] = ConfigStream.SplitClient(31554);
            glyphNames[101] = ConfigStream.SplitClient(31557);
            glyphNames[102] = ConfigStream.SplitClient(31560);
            glyphNames[103] = ConfigStream.SplitClient(31563);
            glyphNames[104] = ConfigStream.SplitClient(31566);
            glyphNames[105] = ConfigStream.SplitClient(31569);
            glyphNames[106] = ConfigStream.SplitClient(31572);
            glyphNames[107] = ConfigStream.SplitClient(31575);
            glyphNames[108] = ConfigStream.SplitClient(31578);
            glyphNames[109] = ConfigStream.SplitClient(31581);
            glyphNames[110] = ConfigStream.SplitClient(31584);
            glyphNames[111] = ConfigStream.SplitClient(31587);
            glyphNames[112] = ConfigStream.SplitClient(31590);
            glyphNames[113] = ConfigStream.SplitClient(31593);
            glyphNames[114] = ConfigStream.SplitClient(31596);
            glyphNames[115] = ConfigStream.SplitClient(31599);
            glyphNames[116] = ConfigStream.SplitClient(31602);
            glyphNames[117] = ConfigStream.SplitClient(31605);
            glyphNames[118] = ConfigStream.SplitClient(31608);
            glyphNames[119] = ConfigStream.SplitClient(31611);
            glyphNames[120] = ConfigStream.SplitClient(31614);
            glyphNames[121] = ConfigStream.SplitClient(31617);
            glyphNames[122] = ConfigStream.SplitClient(31620);
            glyphNames[123] = ConfigStream.SplitClient(31623);
            glyphNames[124] = ConfigStream.SplitClient(31642);
            glyphNames[125] = ConfigStream.SplitClient(31649);
            glyphNames[126] = ConfigStream.SplitClient(31670);
            // From here on the assigned codes are no longer consecutive; each skipped code keeps
            // the default.
            glyphNames[161] = ConfigStream.SplitClient(31691);
            glyphNames[162] = ConfigStream.SplitClient(31712);
            glyphNames[163] = ConfigStream.SplitClient(31721);
            glyphNames[164] = ConfigStream.SplitClient(31738);
            glyphNames[165] = ConfigStream.SplitClient(31755);
            glyphNames[166] = ConfigStream.SplitClient(31762);
            glyphNames[167] = ConfigStream.SplitClient(31775);
            glyphNames[168] = ConfigStream.SplitClient(44713);
            glyphNames[169] = ConfigStream.SplitClient(31807);
            glyphNames[170] = ConfigStream.SplitClient(31830);
            glyphNames[171] = ConfigStream.SplitClient(31855);
            glyphNames[172] = ConfigStream.SplitClient(31882);
            glyphNames[173] = ConfigStream.SplitClient(31909);
            glyphNames[174] = ConfigStream.SplitClient(31938);
            glyphNames[175] = ConfigStream.SplitClient(31943);
            glyphNames[177] = ConfigStream.SplitClient(31948);
            glyphNames[178] = ConfigStream.SplitClient(31961);
            glyphNames[179] = ConfigStream.SplitClient(31974);
            glyphNames[180] = ConfigStream.SplitClient(31993);
            glyphNames[182] = ConfigStream.SplitClient(32022);
            glyphNames[183] = ConfigStream.SplitClient(32041);
            glyphNames[184] = ConfigStream.SplitClient(32054);
            glyphNames[185] = ConfigStream.SplitClient(32083);
            glyphNames[186] = ConfigStream.SplitClient(32108);
            glyphNames[187] = ConfigStream.SplitClient(32135);
            glyphNames[188] = ConfigStream.SplitClient(32164);
            glyphNames[189] = ConfigStream.SplitClient(32181);
            glyphNames[191] = ConfigStream.SplitClient(32204);
            glyphNames[193] = ConfigStream.SplitClient(32229);
            glyphNames[194] = ConfigStream.SplitClient(32240);
            glyphNames[195] = ConfigStream.SplitClient(32251);
            glyphNames[196] = ConfigStream.SplitClient(32272);
            glyphNames[197] = ConfigStream.SplitClient(32283);
            glyphNames[198] = ConfigStream.SplitClient(32296);
            glyphNames[199] = ConfigStream.SplitClient(32307);
            glyphNames[200] = ConfigStream.SplitClient(32326);
            glyphNames[202] = ConfigStream.SplitClient(32343);
            glyphNames[203] = ConfigStream.SplitClient(32352);
            glyphNames[205] = ConfigStream.SplitClient(32367);
            glyphNames[206] = ConfigStream.SplitClient(32392);
            glyphNames[207] = ConfigStream.SplitClient(32405);
            glyphNames[208] = ConfigStream.SplitClient(32416);
            glyphNames[225] = ConfigStream.SplitClient(32429);
            glyphNames[227] = ConfigStream.SplitClient(32434);
            glyphNames[232] = ConfigStream.SplitClient(32457);
            glyphNames[233] = ConfigStream.SplitClient(32470);
            glyphNames[234] = ConfigStream.SplitClient(32483);
            glyphNames[235] = ConfigStream.SplitClient(32488);
            glyphNames[241] = ConfigStream.SplitClient(32513);
            glyphNames[245] = ConfigStream.SplitClient(32518);
            glyphNames[248] = ConfigStream.SplitClient(32535);
            glyphNames[249] = ConfigStream.SplitClient(32548);
            glyphNames[250] = ConfigStream.SplitClient(32561);
            glyphNames[251] = ConfigStream.SplitClient(32566);
        }

        /// <summary>
        /// Fills a separate 256-slot table with the same assignments as InitializeGlyphNames, so
        /// SelectPartition can resolve codes independently of CopyPartition callers. With no custom
        /// encoding it ends up equal to glyphNames.
        /// </summary>
        private void InitializeBuiltInNames()
        {
            builtInNames = new string[256];
            for (var i = 0; i < builtInNames.Length; i++)
            {
                builtInNames[i] = ConfigStream.SplitClient(30907);
            }

            builtInNames[32] = ConfigStream.SplitClient(30922);
            builtInNames[33] = ConfigStream.SplitClient(30933);
            builtInNames[34] = ConfigStream.SplitClient(30946);
            builtInNames[35] = ConfigStream.SplitClient(30963);
            builtInNames[36] = ConfigStream.SplitClient(30984);
            builtInNames[37] = ConfigStream.SplitClient(30997);
            builtInNames[38] = ConfigStream.SplitClient(31012);
            builtInNames[39] = ConfigStream.SplitClient(31031);
            builtInNames[40] = ConfigStream.SplitClient(31052);
            builtInNames[41] = ConfigStream.SplitClient(31071);
            builtInNames[42] = ConfigStream.SplitClient(31092);
            builtInNames[43] = ConfigStream.SplitClient(31109);
            builtInNames[44] = ConfigStream.SplitClient(31118);
            builtInNames[45] = ConfigStream.SplitClient(31129);
            builtInNames[46] = ConfigStream.SplitClient(31142);
            builtInNames[47] = ConfigStream.SplitClient(31155);
            builtInNames[48] = ConfigStream.SplitClient(31166);
            builtInNames[49] = ConfigStream.SplitClient(31175);
            builtInNames[50] = ConfigStream.SplitClient(31182);
            builtInNames[51] = ConfigStream.SplitClient(31189);
            builtInNames[52] = ConfigStream.SplitClient(31200);
            builtInNames[53] = ConfigStream.SplitClient(31209);
            builtInNames[54] = ConfigStream.SplitClient(31218);
            builtInNames[55] = ConfigStream.SplitClient(31225);
            builtInNames[56] = ConfigStream.SplitClient(31236);
            builtInNames[57] = ConfigStream.SplitClient(31247);
            builtInNames[58] = ConfigStream.SplitClient(31256);
            builtInNames[59] = ConfigStream.SplitClient(31267);
            builtInNames[60] = ConfigStream.SplitClient(31286);
            builtInNames[61] = ConfigStream.SplitClient(31295);
            builtInNames[62] = ConfigStream.SplitClient(31306);
            builtInNames[63] = ConfigStream.SplitClient(31321);
            builtInNames[64] = ConfigStream.SplitClient(31338);
            builtInNames[65] = ConfigStream.SplitClient(31343);
            builtInNames[66] = ConfigStream.SplitClient(31346);
            builtInNames[67] = ConfigStream.SplitClient(31349);
            builtInNames[68] = ConfigStream.SplitClient(31352);
            builtInNames[69] = ConfigStream.SplitClient(31355);
            builtInNames[70] = ConfigStream.SplitClient(31358);
            builtInNames[71] = ConfigStream.SplitClient(31361);
            builtInNames[72] = ConfigStream.SplitClient(166);
            builtInNames[73] = ConfigStream.SplitClient(31364);
            builtInNames[74] = ConfigStream.SplitClient(31367);
            builtInNames[75] = ConfigStream.SplitClient(31370);
            builtInNames[76] = ConfigStream.SplitClient(31373);
            builtInNames[77] = ConfigStream.SplitClient(31376);
            builtInNames[78] = ConfigStream.SplitClient(31379);
            builtInNames[79] = ConfigStream.SplitClient(31382);
            builtInNames[80] = ConfigStream.SplitClient(31385);
            builtInNames[81] = ConfigStream.SplitClient(31388);
            builtInNames[82] = ConfigStream.SplitClient(31391);
            builtInNames[83] = ConfigStream.SplitClient(31394);
            builtInNames[84] = ConfigStream.SplitClient(31397);
            builtInNames[85] = ConfigStream.SplitClient(31400);
            builtInNames[86] = ConfigStream.SplitClient(163);
            builtInNames[87] = ConfigStream.SplitClient(31403);
            builtInNames[88] = ConfigStream.SplitClient(31406);
            builtInNames[89] = ConfigStream.SplitClient(31409);
            builtInNames[90] = ConfigStream.SplitClient(31412);
            builtInNames[91] = ConfigStream.SplitClient(31415);
            builtInNames[92] = ConfigStream.SplitClient(31438);
            builtInNames[93] = ConfigStream.SplitClient(31457);
            builtInNames[94] = ConfigStream.SplitClient(31482);
            builtInNames[95] = ConfigStream.SplitClient(31505);
            builtInNames[96] = ConfigStream.SplitClient(31526);
            builtInNames[97] = ConfigStream.SplitClient(31545);
            builtInNames[98] = ConfigStream.SplitClient(31548);
            builtInNames[99] = ConfigStream.SplitClient(31551);
            builtInNames[100] = ConfigStream.SplitClient(31554);
            builtInNames[101] = ConfigStream.SplitClient(31557);
            builtInNames[102] = ConfigStream.SplitClient(31560);
            builtInNames[103] = ConfigStream.SplitClient(31563);
            builtInNames[104] = ConfigStream.SplitClient(31566);
            builtInNames[105] = ConfigStream.SplitClient(31569);
            builtInNames[106] = ConfigStream.SplitClient(31572);
            builtInNames[107] = ConfigStream.SplitClient(31575);
            builtInNames[108] = ConfigStream.SplitClient(31578);
            builtInNames[109] = ConfigStream.SplitClient(31581);
            builtInNames[110] = ConfigStream.SplitClient(31584);
            builtInNames[111] = ConfigStream.SplitClient(31587);
            builtInNames[112] = ConfigStream.SplitClient(31590);
            builtInNames[113] = ConfigStream.SplitClient(31593);
            builtInNames[114] = ConfigStream.SplitClient(31596);
            builtInNames[115] = ConfigStream.SplitClient(31599);
            builtInNames[116] = ConfigStream.SplitClient(31602);
            builtInNames[117] = ConfigStream.SplitClient(31605);
            builtInNames[118] = ConfigStream.SplitClient(31608);
            builtInNames[119] = ConfigStream.SplitClient(31611);
            builtInNames[120] = ConfigStream.SplitClient(31614);
            builtInNames[121] = ConfigStream.SplitClient(31617);
            builtInNames[122] = ConfigStream.SplitClient(31620);
            builtInNames[123] = ConfigStream.SplitClient(31623);
            builtInNames[124] = ConfigStream.SplitClient(31642);
            builtInNames[125] = ConfigStream.SplitClient(31649);
            builtInNames[126] = ConfigStream.SplitClient(31670);
            builtInNames[161] = ConfigStream.SplitClient(31691);
            builtInNames[162] = ConfigStream.SplitClient(31712);
            builtInNames[163] = ConfigStream.SplitClient(31721);
            builtInNames[164] = ConfigStream.SplitClient(31738);
            builtInNames[165] = ConfigStream.SplitClient(31755);
            builtInNames[166] = ConfigStream.SplitClient(31762);
            builtInNames[167] = ConfigStream.SplitClient(31775);
            builtInNames[168] = ConfigStream.SplitClient(44713);
            builtInNames[169] = ConfigStream.SplitClient(31807);
            builtInNames[170] = ConfigStream.SplitClient(31830);
            builtInNames[171] = ConfigStream.SplitClient(31855);
            builtInNames[172] = ConfigStream.SplitClient(31882);
            builtInNames[173] = ConfigStream.SplitClient(31909);
            builtInNames[174] = ConfigStream.SplitClient(31938);
            builtInNames[175] = ConfigStream.SplitClient(31943);
            builtInNames[177] = ConfigStream.SplitClient(31948);
            builtInNames[178] = ConfigStream.SplitClient(31961);
            builtInNames[179] = ConfigStream.SplitClient(31974);
            builtInNames[180] = ConfigStream.SplitClient(31993);
            builtInNames[182] = ConfigStream.SplitClient(32022);
            builtInNames[183] = ConfigStream.SplitClient(32041);
            builtInNames[184] = ConfigStream.SplitClient(32054);
            builtInNames[185] = ConfigStream.SplitClient(32083);
            builtInNames[186] = ConfigStream.SplitClient(32108);
            builtInNames[187] = ConfigStream.SplitClient(32135);
            builtInNames[188] = ConfigStream.SplitClient(32164);
            builtInNames[189] = ConfigStream.SplitClient(32181);
            builtInNames[191] = ConfigStream.SplitClient(32204);
            builtInNames[193] = ConfigStream.SplitClient(32229);
            builtInNames[194] = ConfigStream.SplitClient(32240);
            builtInNames[195] = ConfigStream.SplitClient(32251);
            builtInNames[196] = ConfigStream.SplitClient(32272);
            builtInNames[197] = ConfigStream.SplitClient(32283);
            builtInNames[198] = ConfigStream.SplitClient(32296);
            builtInNames[199] = ConfigStream.SplitClient(32307);
            builtInNames[200] = ConfigStream.SplitClient(32326);
            builtInNames[202] = ConfigStream.SplitClient(32343);
            builtInNames[203] = ConfigStream.SplitClient(32352);
            builtInNames[205] = ConfigStream.SplitClient(32367);
            builtInNames[206] = ConfigStream.SplitClient(32392);
            builtInNames[207] = ConfigStream.SplitClient(32405);
            builtInNames[208] = ConfigStream.SplitClient(32416);
            builtInNames[225] = ConfigStream.SplitClient(32429);
            builtInNames[227] = ConfigStream.SplitClient(32434);
            builtInNames[232] = ConfigStream.SplitClient(32457);
            builtInNames[233] = ConfigStream.SplitClient(32470);
            builtInNames[234] = ConfigStream.SplitClient(32483);
            builtInNames[235] = ConfigStream.SplitClient(32488);
            builtInNames[241] = ConfigStream.SplitClient(32513);
            builtInNames[245] = ConfigStream.SplitClient(32518);
            builtInNames[248] = ConfigStream.SplitClient(32535);
            builtInNames[249] = ConfigStream.SplitClient(32548);
            builtInNames[250] = ConfigStream.SplitClient(32561);
            builtInNames[251] = ConfigStream.SplitClient(32566);
        }

        /// <summary>
        /// Character codes map to themselves.
        /// </summary>
        internal override int FormatCondition(int code)
        {
            return code;
        }

        /// <summary>
        /// Creates a new ProjectSite over this object on every call and returns what its FindClient
        /// produces for the code, drawing into path.
        /// </summary>
        protected override GlyphDefinition ProcessContext(int code, double size, ExtensibleGraphicPath path)
        {
            var parser = new ProjectSite(this);
            return parser.FindClient(code, path);
        }

        /// <summary>
        /// Does a linear search for the first entry in propStoreLength that equals name, using
        /// ordinal string equality. When nothing matches it returns 0, the same result as a match
        /// at index 0.
        /// </summary>
        internal override int ChangeTreeNode(string name)
        {
            int ret = 0;
            for (int i = 0; i < propStoreLength.Length; i++)
            {
                if (propStoreLength[i] == name)
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves a code in two steps: from code to name through propStoreLength, then from name
        /// to program through charStrings. It returns null when the code is outside 0 to 255, when
        /// the name slot is null or when no program with that name was parsed.
        /// </summary>
        internal byte[] CloseActivator(int code)
        {
            byte[] ret = null;

            if (code >= 0 && code < 256)
            {
                string v = propStoreLength[code];
                if (v != null)
                {
                    // On a miss TryGetValue leaves ret null, which is the result returned.
                    var need = charStrings.TryGetValue(v, out ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Same two-step lookup as CloseActivator, but the name comes from builtInNames, and the
        /// range check uses that table's length.
        /// </summary>
        internal byte[] SelectPartition(int code)
        {
            byte[] ret = null;

            if (code >= 0 && code < builtInNames.Length)
            {
                string v = builtInNames[code];
                if (v != null)
                {
                    var need = charStrings.TryGetValue(v, out ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the decrypted subroutine stored under index, or null when the body defined none
        /// with that number.
        /// </summary>
        internal byte[] DisableXmlFile(int index)
        {
            byte[] ret = null;
            var need = subroutines.TryGetValue(index, out ret);
            return ret;
        }

        /// <summary>
        /// Reads and parses a whole font program from the stream. The stream must be seekable,
        /// because ReadBody moves Position back and reads Length. After this runs, the glyph count,
        /// the units value and the single WinAnsi encoding record are set on the base state.
        /// </summary>
        internal void ExitNode(Stream stream)
        {
            // The header is limited to 16384 bytes; a longer header stops at the full buffer, and
            // the remainder is read as part of the body.
            var t = new byte[16384];
            var idx = ReadHeader(stream, t);

            // The body is capped at 256000 bytes; anything after that in the stream is never read.
            var ue = new byte[256000];
            var ue2 = ReadBody(stream, ue);

            var di = 0;
            // A body that starts with byte 128 followed by 1 or 2 carries a six-byte segment
            // header, which is skipped so decryption starts on the first data byte.
            if (ue[0] == 128)
            {
                if (ue[1] == 1 || ue[1] == 2)
                {
                    di = 6;
                }
            }

            // Keeps offset plus count inside the array. For example, a full read gives ue2 =
            // 256000, and with di = 6 the count becomes min(256000, 255994) = 255994.
            var count = Math.Min(ue2, ue.Length - di);
            // Decrypts with key 55665 and drops the first four plaintext bytes. ue is replaced by
            // the decrypted copy, so ue2 must be reset to its length.
            ue = Decrypt(ue, di, count, 55665, 4);
            ue2 = ue.Length;

            // ParseHeader reads only the header buffer t. The three body parsers follow in this
            // order because subroutines and character programs decrypt with the lenIV value parsed
            // first.
            ParseHeader(t, idx);
            ParseLenIV(ue, ue2);
            ParseSubroutines(ue, ue2);
            ParseCharStrings(ue, ue2);

            // The glyph count is the number of distinct names stored in charStrings.
            NavigateToolbox = charStrings.Count;
            if (fontMatrix == null)
            {
                windowToken = 1000;
            }
            else
            {
                // Derives the units value as 1/M11 rounded to the nearest integer. For example,
                // M11 = 0.001 gives 1000 + 0.5 = 1000.5, which truncates to 1000; M11 = 0.0005
                // gives 2000.
                windowToken = (UInt16) ((1.0/fontMatrix.M11) + 0.5);
            }

            // Builds one record with platform 3 and encoding 1 using WinAnsi encoding. The same
            // record also becomes reasonToken.
            encodingRecords = new OtfEncodingRecordTable[1];
            var r = new OtfEncodingRecordTable();
            r.PlatformID = 3;
            r.EncodingID = 1;
            r.Encoding = PdfFontEncoding.WinAnsiEncoding;
            encodingRecords[0] = r;
            reasonToken = r;
        }

        /// <summary>
        /// Copies bytes one at a time until a five-character marker has just been completed, the
        /// stream ends or the buffer is full.
        /// </summary>
        private int ReadHeader(Stream stream, byte[] buffer)
        {
            int idx = 0;

            while (idx < buffer.Length)
            {
                int b = stream.ReadByte();
                if (b == -1)
                {
                    break;
                }

                buffer[idx] = (byte) b;
                // A match can only end at a byte equal to 99, so the backward comparison runs only
                // then, against the marker's first five characters.
                if (buffer[idx] == 99)
                {
                    string str = ConfigStream.SplitClient(44732);
                    var j = 4;
                    var k = idx;
                    var state = true;
                    // Walks backward together: buffer[idx] is compared with str[4], buffer[idx-1]
                    // with str[3], and so on down to str[0].
                    for (; k >= 0 && j >= 0; k--, j--)
                    {
                        if (buffer[k] != str[j])
                        {
                            state = false;
                            break;
                        }
                    }

                    // Rejects a match cut short by the start of the buffer. For example, with idx
                    // = 2 only three bytes can be compared, j stops at 1, and state becomes false.
                    if (j > 0)
                    {
                        state = false;
                    }

                    if (state)
                    {
                        break;
                    }
                }

                idx++;
            }

            // When the marker is found, idx is the position of its final byte, which is excluded
            // from the header length; otherwise idx is the number of bytes stored.
            return idx;
        }

        /// <summary>
        /// Skips spaces, CR and LF bytes (32, 13, 10) after the header, then reads the rest of the
        /// stream into buffer and returns the number of bytes Read reports.
        /// </summary>
        private int ReadBody(Stream stream, byte[] buffer)
        {
            int n;
            n = stream.ReadByte();
            for (; n == 32 || (n == 10 || n == 13); n = stream.ReadByte())
            {
            }

            // ReadByte has already consumed the first non-whitespace byte, so stepping back one
            // position lets the bulk read include it. At end of stream, ReadByte returns -1
            // without advancing, so this lands on the final byte.
            stream.Position = stream.Position - 1;

            // The number of bytes left in the stream, limited to the buffer size for the read.
            int ln = (int) (stream.Length - stream.Position);
            int r = stream.Read(buffer, 0, Math.Min(ln, buffer.Length));
            return r;
        }

        /// <summary>
        /// Decrypts count bytes starting at offset with a running key and drops the first skip
        /// plaintext bytes. For example, count = 10 and skip = 4 give a 6-byte result; the four
        /// dropped bytes are still decrypted so that the key advances correctly.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int count, int key, int skip)
        {
            byte[] ret = null;

            // A negative skip switches to a plain copy of the range with no decryption.
            if (skip >= 0)
            {
                // Max prevents a negative array size when count is smaller than skip; such input
                // yields an empty array.
                ret = new byte[Math.Max(count - skip, 0)];
                const Int32 c1 = 52845;
                const Int32 c2 = 22719;
                long r = key;
                for (int i = offset; i < offset + count; i++)
                {
                    if (i - offset >= skip)
                    {
                        // Only bits 8 to 15 of r reach the output, because the byte cast keeps the
                        // low eight bits of r >> 8.
                        ret[i - offset - skip] = (byte) (data[i] ^ (r >> 8));
                    }

                    // The key advances on the encrypted byte, not the output. r is never masked,
                    // but the low 16 bits of a sum or product depend only on the low 16 bits of
                    // the operands, so the output bytes match 16-bit arithmetic.
                    r = (data[i] + r)*c1 + c2;
                }
            }
            else
            {
                ret = new byte[count];
                Buffer.BlockCopy(data, offset, ret, 0, count);
            }

            return ret;
        }

        /// <summary>
        /// Searches data for pattern by comparing right to left and skipping ahead on mismatches,
        /// returning the index where the match starts, or -1. Tracing "ab" in "xxab": the 'x' at
        /// index 1 mismatches, i jumps from 2 to 4, then 'b' and 'a' match, and 2 is returned.
        /// Pattern characters index skipTable, so each must be below 256.
        /// </summary>
        private int IndexOf(byte[] data, int offset, int count, string pattern)
        {
            int i, j;
            for (i = 0; i < 256; i++)
            {
                skipTable[i] = pattern.Length;
            }

            for (j = 1; j <= pattern.Length; j++)
            {
                // Later occurrences overwrite earlier ones, so each character maps to its distance
                // from the pattern end, and the last character maps to 0.
                skipTable[pattern[j - 1]] = pattern.Length - j;
            }

            int n = pattern.Length;

            int te = data.Length;
            // An empty pattern, or one longer than the whole array, cannot match.
            if (n == 0 || n > te)
            {
                return -1;
            }

            i = n;
            j = i;
            do
            {
                if (data[i - 1] == pattern[j - 1])
                {
                    i--;
                    j--;
                }
                else
                {
                    // After a mismatch, i moves by the larger of the table shift and the distance
                    // already matched plus one, which keeps i moving forward even when the table
                    // gives 0.
                    if (n - j + 1 > skipTable[data[i - 1]])
                    {
                        i += n - j + 1;
                    }
                    else
                    {
                        i += skipTable[data[i - 1]];
                    }

                    j = n;
                }
            } while (j >= 1 && i <= te);

            // When j reaches 0, i points at the first byte of the match; running past the end
            // means there was no match.
            if (i >= te)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes until the next such byte, the end or a full
        /// token buffer. It returns the index just after the token and sets si to its length, which
        /// is 0 at the end of data. Tabs are not treated as separators.
        /// </summary>
        private int ReadToken(byte[] data, int i, int length, byte[] token, out int si)
        {
            int sl = 0;

            while (i < length && (data[i] == 32 || data[i] == 13 || data[i] == 10))
            {
                i++;
            }

            while (i < length && sl < token.Length && (data[i] != 32 && data[i] != 13 && data[i] != 10))
            {
                token[sl] = data[i];
                i++;
                sl++;
            }

            si = sl;
            return i;
        }

        /// <summary>
        /// Reads a token the same way as ReadToken, then converts it to an integer from its last
        /// digit backward. For example, "256" gives 6*1 + 5*10 + 2*100 = 256. An empty token gives
        /// 0, and no sign is recognised.
        /// </summary>
        private int ReadInteger(byte[] data, int i, int length, byte[] token, out int si)
        {
            int sl = 0;

            while (i < length && (data[i] == 32 || data[i] == 13 || data[i] == 10))
            {
                i++;
            }

            while (i < length && sl < token.Length && data[i] != 32 && data[i] != 13 && data[i] != 10)
            {
                token[sl] = data[i];
                i++;
                sl++;
            }

            si = 0;
            // Moves sl from the token length to the index of its last byte.
            sl--;
            int ii = 1;
            while (sl >= 0)
            {
                si += (token[sl] - 48)*ii;
                ii *= 10;
                sl--;
            }

            return i;
        }

        /// <summary>
        /// Reads whitespace-separated numbers between brackets. For example, "[0.001 0 0 0.001 0
        /// 0]" yields six values: the opening bracket is skipped, and the last token "0]" loses its
        /// closing bracket and ends the array.
        /// </summary>
        private double[] ReadArray(byte[] data, int i, int length, char open, char close)
        {
            var values = new List<double>();
            int sl = 0;
            double v = 0.0;
            bool end = false;

            for (; i < length && (data[i] == 32 || data[i] == 13 || data[i] == 10); i++)
            {
            }

            if (i < length)
            {
                // Either the given opening character or '{' is consumed; '{' also makes '}' the
                // closing character.
                if (data[i] == open || data[i] == '{')
                {
                    close = data[i] == '{' ? '}' : close;
                    i++;
                }

                do
                {
                    i = ReadToken(data, i, length, tokenBuffer, out sl);
                    // The loop stops on an empty token or when a token reaches the end of the
                    // data, so a final token that touches length is not added.
                    if (sl == 0 || i >= length)
                    {
                        break;
                    }

                    // A token ending in the closing character is stripped of it. A lone closing
                    // character stops the loop without adding a value; otherwise the value is
                    // added and the loop ends.
                    if (tokenBuffer[sl - 1] == close)
                    {
                        sl--;
                        if (sl == 0)
                        {
                            break;
                        }

                        end = true;
                    }

                    // The invariant culture makes '.' the decimal separator. A token that fails to
                    // parse is added as 0, because TryParse sets v to 0 on failure.
                    Double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, sl),
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out v);
                    values.Add(v);
                } while (!end);
            }

            return values.ToArray();
        }

        /// <summary>
        /// Compares the first count token bytes with the characters of value; a length difference
        /// fails immediately.
        /// </summary>
        private bool TokenEquals(byte[] token, int count, string value)
        {
            if (count != value.Length)
            {
                return false;
            }

            for (int i = 0; i < count; i++)
            {
                if (token[i] != value[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pulls three optional sections from the header text: the matrix, the bounding box and the
        /// encoding. Each is located with IndexOf; a section that is absent or too short leaves the
        /// earlier value in place.
        /// </summary>
        private void ParseHeader(byte[] data, int length)
        {
            int sl = 0;
            int si = IndexOf(data, 0, length, ConfigStream.SplitClient(44743));
            if (si != -1)
            {
                // Numbers are read starting just past the end of the matched keyword.
                double[] t =
                    ReadArray(data, si + ConfigStream.SplitClient(44743).Length, length, '[', ']');
                if (t.Length >= 6)
                {
                    // Only the first six values are used; fewer than six keep the matrix from the
                    // constructor.
                    fontMatrix = new PdfMatrix(t[0], t[1], t[2], t[3], t[4], t[5]);
                }
            }

            si = IndexOf(data, 0, length, ConfigStream.SplitClient(44766));
            if (si != -1)
            {
                double[] t =
                    ReadArray(data, si + ConfigStream.SplitClient(44766).Length, length, '[', ']');
                if (t.Length >= 4)
                {
                    // The first four values become the bounding box.
                    cancelLength = new BoundingBox(t[0], t[1], t[2], t[3]);
                }
            }

            si = IndexOf(data, 0, length, ConfigStream.SplitClient(44785));
            if (si != -1)
            {
                // position points just past the encoding token, which is where the custom entries
                // start.
                int position = ReadToken(data, si + ConfigStream.SplitClient(44785).Length, length, tokenBuffer, out sl);

                int findItem = -1;
                int iIndex = 0;
                encodingIsStandard = TokenEquals(tokenBuffer, sl, ConfigStream.SplitClient(44804));
                if (!encodingIsStandard)
                {
                    int i = 0;
                    // A non-standard token is parsed as a count. A zero or non-numeric count
                    // leaves i at 0 and skips the entry loop, so both name tables stay at their
                    // defaults.
                    Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, sl), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out i);
                    if (i > 0)
                    {
                        // A small state machine: -1 waits for the entry keyword, 1 expects the
                        // code, and 2 takes the name. The loop also ends when the data runs out.
                        while (true)
                        {
                            position = ReadToken(data, position, length, tokenBuffer, out sl);
                            if (sl == 0 || position >= length)
                            {
                                break;
                            }

                            if (TokenEquals(tokenBuffer, sl, ConfigStream.SplitClient(44837)))
                            {
                                findItem = 1;
                            }
                            else if (findItem == 1)
                            {
                                // When the code does not parse, the state stays at 1, and the next
                                // token is tried as the code.
                                if (Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, sl)
                                    , NumberStyles.Float,
                                    CultureInfo.InvariantCulture, out iIndex))
                                {
                                    findItem = 2;
                                }
                            }
                            else if (findItem == 2)
                            {
                                string dv =
                                    Encoding.UTF8.GetString(tokenBuffer, 0, sl);
                                if (iIndex >= 0 && iIndex < glyphNames.Length && iIndex < builtInNames.Length)
                                {
                                    // Both tables get the name with its first character removed; a
                                    // code outside 0 to 255 is ignored, but the state still
                                    // resets.
                                    glyphNames[iIndex] = dv.Substring(1);
                                    builtInNames[iIndex] = dv.Substring(1);
                                }

                                findItem = -1;
                            }
                            else if (TokenEquals(tokenBuffer, sl, ConfigStream.SplitClient(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the lenIV keyword in the decrypted body and replaces the default skip count with
        /// the number that follows it.
        /// </summary>
        private void ParseLenIV(byte[] data, int length)
        {
            int si = IndexOf(data, 0, length, ConfigStream.SplitClient(44861));
            if (si == -1)
            {
                return;
            }

            // Starts reading six bytes past the start of the match.
            si += 6;
            int i = 0;
            ReadToken(data, si, length, tokenBuffer, out i);
            if (i > 0)
            {
                // A non-numeric token sets lenIV to 0, because TryParse writes 0 on failure; later
                // decryption then drops no bytes.
                Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, i), NumberStyles.Float,
                    CultureInfo.InvariantCulture, out lenIV);
            }
        }

        /// <summary>
        /// Reads the number of subroutines after the keyword, scans forward to the first entry
        /// keyword, and then parses at most that many entries.
        /// </summary>
        private void ParseSubroutines(byte[] data, int length)
        {
            int si = IndexOf(data, 0, length, ConfigStream.SplitClient(44874));
            if (si == -1)
            {
                return;
            }

            si += 6;
            int j = 0;
            si = ReadInteger(data, si, length, tokenBuffer, out j);

            int iHappen = 0;
            bool end = false;
            do
            {
                si = ReadToken(data, si, length, tokenBuffer, out iHappen);
                if (iHappen == 0 || si >= length)
                {
                    break;
                }

                // The scan stops at the first token equal to the same entry keyword that
                // ParseSubroutine expects.
                end = TokenEquals(tokenBuffer, iHappen, ConfigStream.SplitClient(44837));
            } while (!end);

            if (end)
            {
                // Steps back three bytes so the first ParseSubroutine call reads, as its opening
                // token, the keyword that ended the scan.
                si -= 3;
                // Stops after j entries, or earlier when si reaches the end of the data.
                for (int i = 0; i < j && si < length; i++)
                {
                    ParseSubroutine(data, length, ref si);
                }
            }
        }

        /// <summary>
        /// Parses one entry: the keyword, the index, the byte count, one more token, a single
        /// separator byte, and then that many encrypted bytes. For example, index 5 with count 23
        /// and lenIV 4 stores 19 decrypted bytes under key 5.
        /// </summary>
        private void ParseSubroutine(byte[] data, int length, ref int si)
        {
            int sl = 0;
            si = ReadToken(data, si, length, tokenBuffer, out sl);
            if (sl == 0 || si >= length)
            {
                return;
            }

            // A mismatching token is still consumed, so the caller's next iteration starts after
            // it.
            if (!TokenEquals(tokenBuffer, sl, ConfigStream.SplitClient(44837)))
            {
                return;
            }

            int co = 0;
            si = ReadInteger(data, si, length, tokenBuffer, out co);
            if (co >= 0)
            {
                int i3 = 0;
                si = ReadInteger(data, si, length, tokenBuffer, out i3);
                // A zero or missing count ends this entry without storing anything.
                if (i3 <= 0)
                {
                    return;
                }

                si = ReadToken(data, si, length, tokenBuffer, out sl);
                // Skips exactly one separator byte; the encrypted data starts immediately after
                // it.
                si++;
                // Written as i3 > length - si so the sum si + i3 cannot overflow. Setting si to
                // length ends the caller's loop.
                if (si > length || i3 > length - si)
                {
                    si = length;
                    return;
                }

                // Each entry is decrypted on its own, starting from key 4330, and the first lenIV
                // bytes are dropped.
                byte[] nt3 = Decrypt(data, si, i3, 4330, lenIV);
                subroutines[co] = nt3;
                si += i3;
                // Advances to the end of the line; ReadToken skips that CR or LF on the next call.
                while (si < length && data[si] != 10 && data[si] != 13)
                {
                    si++;
                }
            }
        }

        /// <summary>
        /// Reads the number of character programs after the keyword, moves to the first byte 47,
        /// and parses up to that many named entries.
        /// </summary>
        private void ParseCharStrings(byte[] data, int length)
        {
            int si = IndexOf(data, 0, length, ConfigStream.SplitClient(44887));
            if (si == -1)
            {
                return;
            }

            // Starts reading twelve bytes past the start of the match.
            si += 12;
            int i = 0;
            si = ReadInteger(data, si, length, tokenBuffer, out i);
            // Each entry must start on byte 47, so anything between the count and the first entry
            // is skipped.
            for (; si < length && data[si] != 47; si++)
            {
            }
            
            for (int j = 0; j < i && si < length; j++)
            {
                ParseCharString(data, length, ref si);
            }
        }

        /// <summary>
        /// Parses one named entry: a name token starting with byte 47, the byte count, one more
        /// token, a single separator byte, and then the encrypted bytes.
        /// </summary>
        private void ParseCharString(byte[] data, int length, ref int si)
        {
            // When si is not on byte 47, the method returns without moving, so every remaining
            // iteration of the caller's loop also does nothing.
            if (si >= data.Length || data[si] != 47)
            {
                return;
            }

            int sl = 0;
            si = ReadToken(data, si, length, tokenBuffer, out sl);
            if (sl == 0)
            {
                return;
            }

            string name = Encoding.UTF8.GetString(tokenBuffer, 0, sl);
            // The stored key is the name without its leading byte.
            name = name.Substring(1);

            int i4 = 0;
            si = ReadInteger(data, si, length, tokenBuffer, out i4);

            si = ReadToken(data, si, length, tokenBuffer, out sl);
            si++;
            // A negative count, or data running past length, ends parsing: si is set to length so
            // the caller's loop stops.
            if (i4 < 0 || si > length || i4 > length - si)
            {
                si = length;
                return;
            }

            byte[] nt5 = Decrypt(data, si, i4, 4330, lenIV);
            // A repeated name overwrites the earlier program.
            charStrings[name] = nt5;
            si += i4;

            // Consumes the token after the data, then skips whitespace so si lands on the next
            // entry's leading byte 47.
            si = ReadToken(data, si, length, tokenBuffer, out sl);
            while (si < length && (data[si] == 32 || (data[si] == 13 || data[si] == 10)))
            {
                si++;
            }
        }
    }
}
