/*
 * Parses a font program read from a stream in two stages, first a clear-text header and then an
 * encrypted remainder. The header supplies a six-number matrix, a four-number box and code-to-name
 * overrides; the decrypted part supplies a per-record byte-drop count, then numbered records and
 * named records, each decrypted again on its own. PrintTextFile drives the whole parse and must
 * run before DisableView, ChangeResource, CopySelection or SelectComponent return data. All
 * scanning goes through one tokenizer that fills a shared 1024-byte buffer, and one search routine
 * that rebuilds a shared shift table, so an instance can serve only one parse at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerTable : PaneService
    {
        /// <summary>
        /// Set by eligibleInitialized when the token after the encoding marker equals one fixed
        /// name. When it is true, the per-code name overrides are skipped and both code tables keep
        /// their built-in names. OrderTreeNode exposes this value.
        /// </summary>
        private bool outputModel;

        /// <summary>
        /// Six-value matrix from the header. The constructor gives a default, and
        /// eligibleInitialized replaces it only when at least six numbers are parsed. PrintTextFile
        /// derives base.versionCount from its M11.
        /// </summary>
        private PdfMatrix toggleActive;

        /// <summary>
        /// Scratch buffer that AutoMap and loadData fill with the current token. Tokens longer than
        /// 1024 bytes are cut to that length, but the scan still moves past the whole token.
        /// </summary>
        private byte[] memoryPosition;

        /// <summary>
        /// Table of 256 glyph names indexed by character code. ResolveSymbol returns it, and
        /// eligibleInitialized overrides entries from the font's own encoding.
        /// </summary>
        private string[] eventUsage;

        /// <summary>
        /// Second code-to-name table with the same contents. It is a separate array, so every
        /// override in eligibleInitialized is written to both tables. ChangeResource looks names up
        /// here.
        /// </summary>
        private string[] outputClosed;

        /// <summary>
        /// Number of leading bytes dropped from each decrypted record. It defaults to 4, and
        /// localizeEnvironment may replace it. If the token found there fails to parse,
        /// int.TryParse sets it to 0.
        /// </summary>
        private int systemDependent;

        /// <summary>
        /// Shift table for AutoIndent, indexed by byte value. Each search rebuilds it.
        /// </summary>
        private int[] groupTag;

        /// <summary>
        /// Decrypted numbered records, keyed by the index read from the data. A duplicate index
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> recordImage;

        /// <summary>
        /// Decrypted named records, keyed by name. A duplicate name overwrites the earlier entry,
        /// so base.SelectTemplate counts distinct names.
        /// </summary>
        private Dictionary<string, byte[]> screenUpdate;

        /// <summary>
        /// Single encoding record created by PrintTextFile. It stays null until then.
        /// </summary>
        private OtfEncodingRecordTable[] applicationEvidence;

        /// <summary>
        /// Allocates buffers and sets defaults, then fills both code tables. The tables must be
        /// filled before any parse so that header overrides land on top of the defaults.
        /// </summary>
        internal ServerTable()
        {
            toggleActive = new PdfMatrix();
            memoryPosition = new byte[1024];
            groupTag = new int[256];
            systemDependent = 4;
            recordImage = new Dictionary<int, byte[]>();
            screenUpdate = new Dictionary<string, byte[]>();
            base.urlEnabled = StubList.rootLog;
            // The built-in names must be present before PrintTextFile, because eligibleInitialized
            // only overwrites single entries.
            voiceCount();
            canvasInstance();
        }

        /// <summary>
        /// Reports whether the header named the fixed encoding instead of listing per-code names.
        /// It stays false until PrintTextFile runs.
        /// </summary>
        internal bool OrderTreeNode
        {
            get
            {
                return outputModel;
            }
        }

        internal override string[] ResolveSymbol
        {
            get
            {
                return eventUsage;
            }
        }

        internal override OtfEncodingRecordTable[] SelectComponent
        {
            get
            {
                return applicationEvidence;
            }
        }

        /// <summary>
        /// Checks the start of a stream for either of two marker strings. It advances the stream by
        /// up to 24 bytes, so a caller that parses the same stream afterwards has to rewind it
        /// first.
        /// </summary>
        internal static bool BatchBuildServer(Stream memoryPosition)
        {
            byte[] array = new byte[24];
            int num = memoryPosition.Read(array, 0, array.Length);
            // The whole 24-byte array is decoded even when Read returned fewer bytes. The unread
            // tail stays zero bytes and cannot match a marker.
            string @string = Encoding.UTF8.GetString(array, 0, array.Length);
            // The method returns true when the first marker is present. Otherwise the result
            // depends on whether the second marker is present.
            if (@string.IndexOf(SymbolLoader.DisableDevice(44663)) == -1)
            {
                return @string.IndexOf(SymbolLoader.DisableDevice(44684)) != -1;
            }
            return true;
        }

        /// <summary>
        /// Builds the default code-to-name table. Every slot starts with one default name, then
        /// codes 32 to 126 and a scattered set from 161 to 251 get their own names.
        /// </summary>
        private void voiceCount()
        {
            eventUsage = new string[256];
            for (int i = 0; i < eventUsage.Length; i++)
            {
                // Codes not assigned below keep this default, including 0 to 31, 127 to 160, and
                // gaps such as 176, 181 and 190.
                eventUsage[i] = SymbolLoader.DisableDevice(30907);
            }
            eventUsage[32] = SymbolLoader.DisableDevice(30922);
            eventUsage[33] = SymbolLoader.DisableDevice(30933);
            eventUsage[34] = SymbolLoader.DisableDevice(30946);
            eventUsage[35] = SymbolLoader.DisableDevice(30963);
            eventUsage[36] = SymbolLoader.DisableDevice(30984);
            eventUsage[37] = SymbolLoader.DisableDevice(30997);
            eventUsage[38] = SymbolLoader.DisableDevice(31012);
            eventUsage[39] = SymbolLoader.DisableDevice(31031);
            eventUsage[40] = SymbolLoader.DisableDevice(31052);
            eventUsage[41] = SymbolLoader.DisableDevice(31071);
            eventUsage[42] = SymbolLoader.DisableDevice(31092);
            eventUsage[43] = SymbolLoader.DisableDevice(31109);
            eventUsage[44] = SymbolLoader.DisableDevice(31118);
            eventUsage[45] = SymbolLoader.DisableDevice(31129);
            eventUsage[46] = SymbolLoader.DisableDevice(31142);
            eventUsage[47] = SymbolLoader.DisableDevice(31155);
            eventUsage[48] = SymbolLoader.DisableDevice(31166);
            eventUsage[49] = SymbolLoader.DisableDevice(31175);
            eventUsage[50] = SymbolLoader.DisableDevice(31182);
            eventUsage[51] = SymbolLoader.DisableDevice(31189);
            eventUsage[52] = SymbolLoader.DisableDevice(31200);
            eventUsage[53] = SymbolLoader.DisableDevice(31209);
            eventUsage[54] = SymbolLoader.DisableDevice(31218);
            eventUsage[55] = SymbolLoader.DisableDevice(31225);
            eventUsage[56] = SymbolLoader.DisableDevice(31236);
            eventUsage[57] = SymbolLoader.DisableDevice(31247);
            eventUsage[58] = SymbolLoader.DisableDevice(31256);
            eventUsage[59] = SymbolLoader.DisableDevice(31267);
            eventUsage[60] = SymbolLoader.DisableDevice(31286);
            eventUsage[61] = SymbolLoader.DisableDevice(31295);
            eventUsage[62] = SymbolLoader.DisableDevice(31306);
            eventUsage[63] = SymbolLoader.DisableDevice(31321);
            eventUsage[64] = SymbolLoader.DisableDevice(31338);
            eventUsage[65] = SymbolLoader.DisableDevice(31343);
            eventUsage[66] = SymbolLoader.DisableDevice(31346);
            eventUsage[67] = SymbolLoader.DisableDevice(31349);
            eventUsage[68] = SymbolLoader.DisableDevice(31352);
            eventUsage[69] = SymbolLoader.DisableDevice(31355);
            eventUsage[70] = SymbolLoader.DisableDevice(31358);
            eventUsage[71] = SymbolLoader.DisableDevice(31361);
            eventUsage[72] = SymbolLoader.DisableDevice(166);
            eventUsage[73] = SymbolLoader.DisableDevice(31364);
            eventUsage[74] = SymbolLoader.DisableDevice(31367);
            eventUsage[75] = SymbolLoader.DisableDevice(31370);
            eventUsage[76] = SymbolLoader.DisableDevice(31373);
            eventUsage[77] = SymbolLoader.DisableDevice(31376);
            eventUsage[78] = SymbolLoader.DisableDevice(31379);
            eventUsage[79] = SymbolLoader.DisableDevice(31382);
            eventUsage[80] = SymbolLoader.DisableDevice(31385);
            eventUsage[81] = SymbolLoader.DisableDevice(31388);
            eventUsage[82] = SymbolLoader.DisableDevice(31391);
            eventUsage[83] = SymbolLoader.DisableDevice(31394);
            eventUsage[84] = SymbolLoader.DisableDevice(31397);
            eventUsage[85] = SymbolLoader.DisableDevice(31400);
            eventUsage[86] = SymbolLoader.DisableDevice(163);
            eventUsage[87] = SymbolLoader.DisableDevice(31403);
            eventUsage[88] = SymbolLoader.DisableDevice(31406);
            eventUsage[89] = SymbolLoader.DisableDevice(31409);
            eventUsage[90] = SymbolLoader.DisableDevice(31412);
            eventUsage[91] = SymbolLoader.DisableDevice(31415);
            eventUsage[92] = SymbolLoader.DisableDevice(31438);
            eventUsage[93] = SymbolLoader.DisableDevice(31457);
            eventUsage[94] = SymbolLoader.DisableDevice(31482);
            eventUsage[95] = SymbolLoader.DisableDevice(31505);
            eventUsage[96] = SymbolLoader.DisableDevice(31526);
            eventUsage[97] = SymbolLoader.DisableDevice(31545);
            eventUsage[98] = SymbolLoader.DisableDevice(31548);
            eventUsage[99] = SymbolLoader.DisableDevice(31551);
            eventUsage[100] = SymbolLoader.DisableDevice(31554);
            eventUsage[101] = SymbolLoader.DisableDevice(31557);
            eventUsage[102] = SymbolLoader.DisableDevice(31560);
            eventUsage[103] = SymbolLoader.DisableDevice(31563);
            eventUsage[104] = SymbolLoader.DisableDevice(31566);
            eventUsage[105] = SymbolLoader.DisableDevice(31569);
            eventUsage[106] = SymbolLoader.DisableDevice(31572);
            eventUsage[107] = SymbolLoader.DisableDevice(31575);
            eventUsage[108] = SymbolLoader.DisableDevice(31578);
            eventUsage[109] = SymbolLoader.DisableDevice(31581);
            eventUsage[110] = SymbolLoader.DisableDevice(31584);
            eventUsage[111] = SymbolLoader.DisableDevice(31587);
            eventUsage[112] = SymbolLoader.DisableDevice(31590);
            eventUsage[113] = SymbolLoader.DisableDevice(31593);
            eventUsage[114] = SymbolLoader.DisableDevice(31596);
            eventUsage[115] = SymbolLoader.DisableDevice(31599);
            eventUsage[116] = SymbolLoader.DisableDevice(31602);
            eventUsage[117] = SymbolLoader.DisableDevice(31605);
            eventUsage[118] = SymbolLoader.DisableDevice(31608);
            eventUsage[119] = SymbolLoader.DisableDevice(31611);
            eventUsage[120] = SymbolLoader.DisableDevice(31614);
            eventUsage[121] = SymbolLoader.DisableDevice(31617);
            eventUsage[122] = SymbolLoader.DisableDevice(31620);
            eventUsage[123] = SymbolLoader.DisableDevice(31623);
            eventUsage[124] = SymbolLoader.DisableDevice(31642);
            eventUsage[125] = SymbolLoader.DisableDevice(31649);
            eventUsage[126] = SymbolLoader.DisableDevice(31670);
            eventUsage[161] = SymbolLoader.DisableDevice(31691);
            eventUsage[162] = SymbolLoader.DisableDevice(31712);
            eventUsage[163] = SymbolLoader.DisableDevice(31721);
            eventUsage[164] = SymbolLoader.DisableDevice(31738);
            eventUsage[165] = SymbolLoader.DisableDevice(31755);
            eventUsage[166] = SymbolLoader.DisableDevice(31762);
            eventUsage[167] = SymbolLoader.DisableDevice(31775);
            eventUsage[168] = SymbolLoader.DisableDevice(44713);
            eventUsage[169] = SymbolLoader.DisableDevice(31807);
            eventUsage[170] = SymbolLoader.DisableDevice(31830);
            eventUsage[171] = SymbolLoader.DisableDevice(31855);
            eventUsage[172] = SymbolLoader.DisableDevice(31882);
            eventUsage[173] = SymbolLoader.DisableDevice(31909);
            eventUsage[174] = SymbolLoader.DisableDevice(31938);
            eventUsage[175] = SymbolLoader.DisableDevice(31943);
            eventUsage[177] = SymbolLoader.DisableDevice(31948);
            eventUsage[178] = SymbolLoader.DisableDevice(31961);
            eventUsage[179] = SymbolLoader.DisableDevice(31974);
            eventUsage[180] = SymbolLoader.DisableDevice(31993);
            eventUsage[182] = SymbolLoader.DisableDevice(32022);
            eventUsage[183] = SymbolLoader.DisableDevice(32041);
            eventUsage[184] = SymbolLoader.DisableDevice(32054);
            eventUsage[185] = SymbolLoader.DisableDevice(32083);
            eventUsage[186] = SymbolLoader.DisableDevice(32108);
            eventUsage[187] = SymbolLoader.DisableDevice(32135);
            eventUsage[188] = SymbolLoader.DisableDevice(32164);
            eventUsage[189] = SymbolLoader.DisableDevice(32181);
            eventUsage[191] = SymbolLoader.DisableDevice(32204);
            eventUsage[193] = SymbolLoader.DisableDevice(32229);
            eventUsage[194] = SymbolLoader.DisableDevice(32240);
            eventUsage[195] = SymbolLoader.DisableDevice(32251);
            eventUsage[196] = SymbolLoader.DisableDevice(32272);
            eventUsage[197] = SymbolLoader.DisableDevice(32283);
            eventUsage[198] = SymbolLoader.DisableDevice(32296);
            eventUsage[199] = SymbolLoader.DisableDevice(32307);
            eventUsage[200] = SymbolLoader.DisableDevice(32326);
            eventUsage[202] = SymbolLoader.DisableDevice(32343);
            eventUsage[203] = SymbolLoader.DisableDevice(32352);
            eventUsage[205] = SymbolLoader.DisableDevice(32367);
            eventUsage[206] = SymbolLoader.DisableDevice(32392);
            eventUsage[207] = SymbolLoader.DisableDevice(32405);
            eventUsage[208] = SymbolLoader.DisableDevice(32416);
            eventUsage[225] = SymbolLoader.DisableDevice(32429);
            eventUsage[227] = SymbolLoader.DisableDevice(32434);
            eventUsage[232] = SymbolLoader.DisableDevice(32457);
            eventUsage[233] = SymbolLoader.DisableDevice(32470);
            eventUsage[234] = SymbolLoader.DisableDevice(32483);
            eventUsage[235] = SymbolLoader.DisableDevice(32488);
            eventUsage[241] = SymbolLoader.DisableDevice(32513);
            eventUsage[245] = SymbolLoader.DisableDevice(32518);
            eventUsage[248] = SymbolLoader.DisableDevice(32535);
            eventUsage[249] = SymbolLoader.DisableDevice(32548);
            eventUsage[250] = SymbolLoader.DisableDevice(32561);
            eventUsage[251] = SymbolLoader.DisableDevice(32566);
        }

        /// <summary>
        /// Builds outputClosed with exactly the same assignments as voiceCount. Any change to one
        /// table has to be made to the other, or the two lookups will disagree.
        /// </summary>
        private void canvasInstance()
        {
            outputClosed = new string[256];
            for (int i = 0; i < outputClosed.Length; i++)
            {
                outputClosed[i] = SymbolLoader.DisableDevice(30907);
            }
            outputClosed[32] = SymbolLoader.DisableDevice(30922);
            outputClosed[33] = SymbolLoader.DisableDevice(30933);
            outputClosed[34] = SymbolLoader.DisableDevice(30946);
            outputClosed[35] = SymbolLoader.DisableDevice(30963);
            outputClosed[36] = SymbolLoader.DisableDevice(30984);
            outputClosed[37] = SymbolLoader.DisableDevice(30997);
            outputClosed[38] = SymbolLoader.DisableDevice(31012);
            outputClosed[39] = SymbolLoader.DisableDevice(31031);
            outputClosed[40] = SymbolLoader.DisableDevice(31052);
            outputClosed[41] = SymbolLoader.DisableDevice(31071);
            outputClosed[42] = SymbolLoader.DisableDevice(31092);
            outputClosed[43] = SymbolLoader.DisableDevice(31109);
            outputClosed[44] = SymbolLoader.DisableDevice(31118);
            outputClosed[45] = SymbolLoader.DisableDevice(31129);
            outputClosed[46] = SymbolLoader.DisableDevice(31142);
            outputClosed[47] = SymbolLoader.DisableDevice(31155);
            outputClosed[48] = SymbolLoader.DisableDevice(31166);
            outputClosed[49] = SymbolLoader.DisableDevice(31175);
            outputClosed[50] = SymbolLoader.DisableDevice(31182);
            outputClosed[51] = SymbolLoader.DisableDevice(31189);
            outputClosed[52] = SymbolLoader.DisableDevice(31200);
            outputClosed[53] = SymbolLoader.DisableDevice(31209);
            outputClosed[54] = SymbolLoader.DisableDevice(31218);
            outputClosed[55] = SymbolLoader.DisableDevice(31225);
            outputClosed[56] = SymbolLoader.DisableDevice(31236);
            outputClosed[57] = SymbolLoader.DisableDevice(31247);
            outputClosed[58] = SymbolLoader.DisableDevice(31256);
            outputClosed[59] = SymbolLoader.DisableDevice(31267);
            outputClosed[60] = SymbolLoader.DisableDevice(31286);
            outputClosed[61] = SymbolLoader.DisableDevice(31295);
            outputClosed[62] = SymbolLoader.DisableDevice(31306);
            outputClosed[63] = SymbolLoader.DisableDevice(31321);
            outputClosed[64] = SymbolLoader.DisableDevice(31338);
            outputClosed[65] = SymbolLoader.DisableDevice(31343);
            outputClosed[66] = SymbolLoader.DisableDevice(31346);
            outputClosed[67] = SymbolLoader.DisableDevice(31349);
            outputClosed[68] = SymbolLoader.DisableDevice(31352);
            outputClosed[69] = SymbolLoader.DisableDevice(31355);
            outputClosed[70] = SymbolLoader.DisableDevice(31358);
            outputClosed[71] = SymbolLoader.DisableDevice(31361);
            outputClosed[72] = SymbolLoader.DisableDevice(166);
            outputClosed[73] = SymbolLoader.DisableDevice(31364);
            outputClosed[74] = SymbolLoader.DisableDevice(31367);
            outputClosed[75] = SymbolLoader.DisableDevice(31370);
            outputClosed[76] = SymbolLoader.DisableDevice(31373);
            outputClosed[77] = SymbolLoader.DisableDevice(31376);
            outputClosed[78] = SymbolLoader.DisableDevice(31379);
            outputClosed[79] = SymbolLoader.DisableDevice(31382);
            outputClosed[80] = SymbolLoader.DisableDevice(31385);
            outputClosed[81] = SymbolLoader.DisableDevice(31388);
            outputClosed[82] = SymbolLoader.DisableDevice(31391);
            outputClosed[83] = SymbolLoader.DisableDevice(31394);
            outputClosed[84] = SymbolLoader.DisableDevice(31397);
            outputClosed[85] = SymbolLoader.DisableDevice(31400);
            outputClosed[86] = SymbolLoader.DisableDevice(163);
            outputClosed[87] = SymbolLoader.DisableDevice(31403);
            outputClosed[88] = SymbolLoader.DisableDevice(31406);
            outputClosed[89] = SymbolLoader.DisableDevice(31409);
            outputClosed[90] = SymbolLoader.DisableDevice(31412);
            outputClosed[91] = SymbolLoader.DisableDevice(31415);
            outputClosed[92] = SymbolLoader.DisableDevice(31438);
            outputClosed[93] = SymbolLoader.DisableDevice(31457);
            outputClosed[94] = SymbolLoader.DisableDevice(31482);
            outputClosed[95] = SymbolLoader.DisableDevice(31505);
            outputClosed[96] = SymbolLoader.DisableDevice(31526);
            outputClosed[97] = SymbolLoader.DisableDevice(31545);
            outputClosed[98] = SymbolLoader.DisableDevice(31548);
            outputClosed[99] = SymbolLoader.DisableDevice(31551);
            outputClosed[100] = SymbolLoader.DisableDevice(31554);
            outputClosed[101] = SymbolLoader.DisableDevice(31557);
            outputClosed[102] = SymbolLoader.DisableDevice(31560);
            outputClosed[103] = SymbolLoader.DisableDevice(31563);
            outputClosed[104] = SymbolLoader.DisableDevice(31566);
            outputClosed[105] = SymbolLoader.DisableDevice(31569);
            outputClosed[106] = SymbolLoader.DisableDevice(31572);
            outputClosed[107] = SymbolLoader.DisableDevice(31575);
            outputClosed[108] = SymbolLoader.DisableDevice(31578);
            outputClosed[109] = SymbolLoader.DisableDevice(31581);
            outputClosed[110] = SymbolLoader.DisableDevice(31584);
            outputClosed[111] = SymbolLoader.DisableDevice(31587);
            outputClosed[112] = SymbolLoader.DisableDevice(31590);
            outputClosed[113] = SymbolLoader.DisableDevice(31593);
            outputClosed[114] = SymbolLoader.DisableDevice(31596);
            outputClosed[115] = SymbolLoader.DisableDevice(31599);
            outputClosed[116] = SymbolLoader.DisableDevice(31602);
            outputClosed[117] = SymbolLoader.DisableDevice(31605);
            outputClosed[118] = SymbolLoader.DisableDevice(31608);
            outputClosed[119] = SymbolLoader.DisableDevice(31611);
            outputClosed[120] = SymbolLoader.DisableDevice(31614);
            outputClosed[121] = SymbolLoader.DisableDevice(31617);
            outputClosed[122] = SymbolLoader.DisableDevice(31620);
            outputClosed[123] = SymbolLoader.DisableDevice(31623);
            outputClosed[124] = SymbolLoader.DisableDevice(31642);
            outputClosed[125] = SymbolLoader.DisableDevice(31649);
            outputClosed[126] = SymbolLoader.DisableDevice(31670);
            outputClosed[161] = SymbolLoader.DisableDevice(31691);
            outputClosed[162] = SymbolLoader.DisableDevice(31712);
            outputClosed[163] = SymbolLoader.DisableDevice(31721);
            outputClosed[164] = SymbolLoader.DisableDevice(31738);
            outputClosed[165] = SymbolLoader.DisableDevice(31755);
            outputClosed[166] = SymbolLoader.DisableDevice(31762);
            outputClosed[167] = SymbolLoader.DisableDevice(31775);
            outputClosed[168] = SymbolLoader.DisableDevice(44713);
            outputClosed[169] = SymbolLoader.DisableDevice(31807);
            outputClosed[170] = SymbolLoader.DisableDevice(31830);
            outputClosed[171] = SymbolLoader.DisableDevice(31855);
            outputClosed[172] = SymbolLoader.DisableDevice(31882);
            outputClosed[173] = SymbolLoader.DisableDevice(31909);
            outputClosed[174] = SymbolLoader.DisableDevice(31938);
            outputClosed[175] = SymbolLoader.DisableDevice(31943);
            outputClosed[177] = SymbolLoader.DisableDevice(31948);
            outputClosed[178] = SymbolLoader.DisableDevice(31961);
            outputClosed[179] = SymbolLoader.DisableDevice(31974);
            outputClosed[180] = SymbolLoader.DisableDevice(31993);
            outputClosed[182] = SymbolLoader.DisableDevice(32022);
            outputClosed[183] = SymbolLoader.DisableDevice(32041);
            outputClosed[184] = SymbolLoader.DisableDevice(32054);
            outputClosed[185] = SymbolLoader.DisableDevice(32083);
            outputClosed[186] = SymbolLoader.DisableDevice(32108);
            outputClosed[187] = SymbolLoader.DisableDevice(32135);
            outputClosed[188] = SymbolLoader.DisableDevice(32164);
            outputClosed[189] = SymbolLoader.DisableDevice(32181);
            outputClosed[191] = SymbolLoader.DisableDevice(32204);
            outputClosed[193] = SymbolLoader.DisableDevice(32229);
            outputClosed[194] = SymbolLoader.DisableDevice(32240);
            outputClosed[195] = SymbolLoader.DisableDevice(32251);
            outputClosed[196] = SymbolLoader.DisableDevice(32272);
            outputClosed[197] = SymbolLoader.DisableDevice(32283);
            outputClosed[198] = SymbolLoader.DisableDevice(32296);
            outputClosed[199] = SymbolLoader.DisableDevice(32307);
            outputClosed[200] = SymbolLoader.DisableDevice(32326);
            outputClosed[202] = SymbolLoader.DisableDevice(32343);
            outputClosed[203] = SymbolLoader.DisableDevice(32352);
            outputClosed[205] = SymbolLoader.DisableDevice(32367);
            outputClosed[206] = SymbolLoader.DisableDevice(32392);
            outputClosed[207] = SymbolLoader.DisableDevice(32405);
            outputClosed[208] = SymbolLoader.DisableDevice(32416);
            outputClosed[225] = SymbolLoader.DisableDevice(32429);
            outputClosed[227] = SymbolLoader.DisableDevice(32434);
            outputClosed[232] = SymbolLoader.DisableDevice(32457);
            outputClosed[233] = SymbolLoader.DisableDevice(32470);
            outputClosed[234] = SymbolLoader.DisableDevice(32483);
            outputClosed[235] = SymbolLoader.DisableDevice(32488);
            outputClosed[241] = SymbolLoader.DisableDevice(32513);
            outputClosed[245] = SymbolLoader.DisableDevice(32518);
            outputClosed[248] = SymbolLoader.DisableDevice(32535);
            outputClosed[249] = SymbolLoader.DisableDevice(32548);
            outputClosed[250] = SymbolLoader.DisableDevice(32561);
            outputClosed[251] = SymbolLoader.DisableDevice(32566);
        }

        /// <summary>
        /// Identity mapping: the value passed in is returned unchanged.
        /// </summary>
        internal override int SavePane(int memoryPosition)
        {
            return memoryPosition;
        }

        /// <summary>
        /// Builds a new DeploymentFactory around this instance on each call and lets it produce the
        /// glyph for the given code and path. The double argument is not used.
        /// </summary>
        protected override GlyphDefinition DisconnectForm(int memoryPosition, double partConfig, ExtensibleGraphicPath toggleActive)
        {
            DeploymentFactory deploymentFactory = new DeploymentFactory(this);
            return deploymentFactory.CheckXmlFile(memoryPosition, toggleActive);
        }

        /// <summary>
        /// Linear search of base.timerHeader for an exact string match, returning the first
        /// matching index. It returns 0 both when the match is at index 0 and when nothing matches.
        /// </summary>
        internal override int NavigateConnection(string memoryPosition)
        {
            int result = 0;
            for (int i = 0; i < base.timerHeader.Length; i++)
            {
                if (base.timerHeader[i] == memoryPosition)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a code to a name through base.timerHeader, then to the decrypted named record. It
        /// returns null for codes of 256 or more, for a null name, or for a name with no record.
        /// </summary>
        internal byte[] DisableView(int memoryPosition)
        {
            byte[] value = null;
            if (memoryPosition < 256)
            {
                string text = base.timerHeader[memoryPosition];
                if (text != null)
                {
                    screenUpdate.TryGetValue(text, out value);
                }
            }
            return value;
        }

        /// <summary>
        /// Does the same lookup as DisableView but takes the name from outputClosed. The result
        /// therefore reflects the font's own encoding overrides.
        /// </summary>
        internal byte[] ChangeResource(int memoryPosition)
        {
            byte[] value = null;
            if (memoryPosition < 256)
            {
                string text = outputClosed[memoryPosition];
                if (text != null)
                {
                    screenUpdate.TryGetValue(text, out value);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the decrypted numbered record for an index, or null when registerContribution
        /// stored none under it.
        /// </summary>
        internal byte[] CopySelection(int memoryPosition)
        {
            recordImage.TryGetValue(memoryPosition, out byte[] value);
            return value;
        }

        /// <summary>
        /// Runs the full parse in a fixed order. It reads the clear-text header up to its end
        /// marker, reads the rest of the stream, decrypts that rest as one block, and then parses
        /// both parts. localizeEnvironment must run before registerContribution and ReportElement,
        /// because it sets the byte-drop count those two use for every record.
        /// </summary>
        internal void PrintTextFile(Stream memoryPosition)
        {
            // The header may use at most 16384 bytes. AutoExecutive stops there even if no end
            // marker was found.
            byte[] array = new byte[16384];
            int num = AutoExecutive(memoryPosition, array);
            // At most 256000 bytes of the remainder are read; anything beyond that is not parsed.
            byte[] array2 = new byte[256000];
            int num2 = loadColumn(memoryPosition, array2);
            int num3 = 0;
            // A block that starts with byte 128 followed by 1 or 2 carries a 6-byte header, so
            // decryption begins at offset 6.
            if (array2[0] == 128 && (array2[1] == 1 || array2[1] == 2))
            {
                num3 = 6;
            }
            // Decrypts the whole block with starting key 55665 and drops the first 4 plain bytes.
            // The next line lowers the length by 4 to match the shorter array.
            array2 = blockPartition(array2, num3, num2, 55665, 4);
            num2 -= 4;
            // The header is parsed from the clear-text buffer. Everything after this line reads
            // the decrypted array.
            eligibleInitialized(array, num);
            localizeEnvironment(array2, num2);
            registerContribution(array2, num2);
            ReportElement(array2, num2);
            // Number of distinct named records found.
            base.SelectTemplate = screenUpdate.Count;
            if (toggleActive == null)
            {
                base.versionCount = 1000;
            }
            else
            {
                // Rounds the reciprocal of M11. For example, M11 = 0.001 gives 1 / 0.001 + 0.5 =
                // 1000.5, which the cast turns into 1000.
                base.versionCount = (ushort)(1.0 / toggleActive.M11 + 0.5);
            }
            // One encoding record is published with platform 3, encoding 1 and Unicode encoding.
            // The same object is also stored in base.nextLog.
            applicationEvidence = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
            otfEncodingRecordTable.PlatformID = 3;
            otfEncodingRecordTable.EncodingID = 1;
            otfEncodingRecordTable.Encoding = PdfFontEncoding.Unicode;
            applicationEvidence[0] = otfEncodingRecordTable;
            base.nextLog = otfEncodingRecordTable;
        }

        /// <summary>
        /// Copies the stream byte by byte into the buffer until the end of the stream, a full
        /// buffer, or the header end marker. The return value is the count of bytes before the
        /// final byte of the marker, and the stream is left just after the marker.
        /// </summary>
        private int AutoExecutive(Stream memoryPosition, byte[] partConfig)
        {
            int num = 0;
            while (num < partConfig.Length)
            {
                int value = memoryPosition.ReadByte();
                if (value == -1)
                {
                    break;
                }

                partConfig[num] = (byte)value;
                // A marker check runs only when byte 99 arrives. That byte is compared against the
                // fifth character of the marker, and the four bytes before it against the marker's
                // earlier characters.
                if (partConfig[num] == 99)
                {
                    string text = SymbolLoader.DisableDevice(44732);
                    int num2 = 4;
                    int num3 = num;
                    bool flag = true;
                    while (num3 >= 0 && num2 >= 0)
                    {
                        // The loop compares backwards from the current byte, from the fifth marker
                        // character down to the first. Any difference means there is no match at
                        // this position.
                        if (partConfig[num3] != text[num2])
                        {
                            flag = false;
                            break;
                        }
                        num3--;
                        num2--;
                    }

                    // If the buffer start was reached before all five characters were compared,
                    // the check counts as no match.
                    if (num2 > 0)
                    {
                        flag = false;
                    }

                    if (flag)
                    {
                        // The loop breaks before num is incremented, so the byte that completed
                        // the marker is not counted in the result.
                        break;
                    }
                }

                num++;
            }

            return num;
        }

        /// <summary>
        /// Skips spaces, line feeds and carriage returns, then reads the rest of the stream with a
        /// single Read call. The stream must be seekable, because the position is moved back by one
        /// byte.
        /// </summary>
        private int loadColumn(Stream memoryPosition, byte[] partConfig)
        {
            int num = memoryPosition.ReadByte();
            for (; num == 32 || num == 10 || num == 13; num = memoryPosition.ReadByte())
            {
            }

            // Steps back one byte so that the first non-whitespace byte read by the loop is
            // included in the data.
            memoryPosition.Position--;
            int count = (int)(memoryPosition.Length - memoryPosition.Position);
            // A single Read may return fewer bytes than requested. The returned count is what the
            // caller treats as the data length.
            return memoryPosition.Read(partConfig, 0, Math.Min(count, partConfig.Length));
        }

        /// <summary>
        /// Decrypts count bytes starting at start with a running key. Each output byte is the input
        /// byte XORed with the key shifted right by 8, and the key is then recomputed from the
        /// encrypted byte. The first logIndex plain bytes are dropped. A negative drop count makes
        /// it a plain copy.
        /// </summary>
        private byte[] blockPartition(byte[] memoryPosition, int partConfig, int toggleActive, int nextRevision, int logIndex)
        {
            byte[] array = null;
            // Clamps the start into the array and the count to the bytes that remain after the
            // start. Out-of-range arguments therefore shorten the output instead of throwing.
            partConfig = Math.Max(0, Math.Min(partConfig, memoryPosition.Length));
            toggleActive = Math.Max(0, Math.Min(toggleActive, memoryPosition.Length - partConfig));
            if (logIndex >= 0)
            {
                // The output length is count minus the drop count, never below 0. For example, 20
                // input bytes with 4 dropped give 16 output bytes.
                array = new byte[Math.Max(0, toggleActive - logIndex)];
                int num = 52845;
                int num2 = 22719;
                long num3 = nextRevision;
                for (int i = partConfig; i < partConfig + toggleActive; i++)
                {
                    if (i - partConfig >= logIndex)
                    {
                        array[i - partConfig - logIndex] = (byte)(memoryPosition[i] ^ (num3 >> 8));
                    }

                    // The key is updated from the encrypted byte, not the decrypted one.
                    // Decryption must therefore start at the first byte of the encrypted run, or
                    // every later byte comes out wrong.
                    num3 = (memoryPosition[i] + num3) * num + num2;
                }
            }
            else
            {
                array = new byte[toggleActive];
                Buffer.BlockCopy(memoryPosition, partConfig, array, 0, toggleActive);
            }
            return array;
        }

        /// <summary>
        /// Searches the buffer for the pattern string by comparing from the pattern's end and
        /// skipping ahead on a mismatch. It returns the start index of the first match, or -1. The
        /// search covers the whole array; the start and end arguments are not read.
        /// </summary>
        private int AutoIndent(byte[] memoryPosition, int partConfig, int toggleActive, string nextRevision)
        {
            int i;
            for (i = 0; i < 256; i++)
            {
                // Bytes that do not occur in the pattern allow a shift of the full pattern length.
                groupTag[i] = nextRevision.Length;
            }

            for (i = 1; i <= nextRevision.Length; i++)
            {
                // Each pattern character gets a shift equal to its distance from the pattern's
                // end, and a later occurrence overwrites an earlier one. The last character gets
                // 0, and the mismatch rule below still makes the search advance.
                groupTag[nextRevision[i - 1]] = nextRevision.Length - i;
            }

            int num = nextRevision.Length;
            int num2 = memoryPosition.Length;
            if (num > num2)
            {
                return -1;
            }

            // i and j are 1-based positions of the current byte in the buffer and in the pattern,
            // and comparison starts at the pattern's last character.
            i = num;
            int j = i;
            do
            {
                if (memoryPosition[i - 1] == nextRevision[j - 1])
                {
                    i--;
                    j--;
                }
                else
                {
                    // On a mismatch the search shifts by the larger of the table entry and the
                    // number of bytes already examined plus one, then restarts at the pattern's
                    // end.
                    if (num - j + 1 > groupTag[memoryPosition[i - 1]])
                    {
                        i += num - j + 1;
                    }
                    else
                    {
                        i += groupTag[memoryPosition[i - 1]];
                    }

                    j = num;
                }
            }
            while (j >= 1 && i <= num2);

            // After a full match, i has moved back to the 0-based start of the match. For example,
            // pattern "ab" in "abx" ends with i = 0. A failed search ends with i past the buffer
            // end.
            if (i >= num2)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Tokenizer: skips spaces, carriage returns and line feeds, then copies bytes up to the
        /// next such byte into the token buffer. It returns the position after the token and passes
        /// the copied length out. Tabs are not treated as separators.
        /// </summary>
        private int AutoMap(byte[] memoryPosition, int partConfig, int toggleActive, byte[] nextRevision, out int logIndex)
        {
            int num = 0;
            while (partConfig < toggleActive && (memoryPosition[partConfig] == 32 || memoryPosition[partConfig] == 13 || memoryPosition[partConfig] == 10))
            {
                partConfig++;
            }

            while (partConfig < toggleActive && memoryPosition[partConfig] != 32 && memoryPosition[partConfig] != 13 && memoryPosition[partConfig] != 10)
            {
                // Bytes beyond the buffer capacity are skipped but still consumed, so the returned
                // position stays correct while the token is cut short.
                if (num < nextRevision.Length)
                {
                    nextRevision[num] = memoryPosition[partConfig];
                    num++;
                }

                partConfig++;
            }

            logIndex = num;
            return partConfig;
        }

        /// <summary>
        /// Reads one token like AutoMap and turns its bytes into a decimal integer. It returns the
        /// position after the token.
        /// </summary>
        private int loadData(byte[] memoryPosition, int partConfig, int toggleActive, byte[] nextRevision, out int logIndex)
        {
            int num = 0;
            while (partConfig < toggleActive && (memoryPosition[partConfig] == 32 || memoryPosition[partConfig] == 13 || memoryPosition[partConfig] == 10))
            {
                partConfig++;
            }

            while (partConfig < toggleActive && memoryPosition[partConfig] != 32 && memoryPosition[partConfig] != 13 && memoryPosition[partConfig] != 10)
            {
                if (num < nextRevision.Length)
                {
                    nextRevision[num] = memoryPosition[partConfig];
                    num++;
                }

                partConfig++;
            }

            logIndex = 0;
            int factor = 1;
            // Works from the last byte to the first, adding each (byte - 48) times a growing power
            // of ten. For example, "123" gives 3 + 20 + 100 = 123. No digit or sign check is made,
            // and an empty token gives 0.
            for (num--; num >= 0; num--)
            {
                logIndex += (nextRevision[num] - 48) * factor;
                factor *= 10;
            }

            return partConfig;
        }

        /// <summary>
        /// Reads a bracketed list of numbers and returns them in order. The opener can be the given
        /// character or '{', and '{' switches the closer to '}'.
        /// </summary>
        private double[] autoScale(byte[] memoryPosition, int partConfig, int toggleActive, char nextRevision, char logIndex)
        {
            List<double> list = new List<double>();
            int length = 0;
            double result = 0.0;
            bool flag = false;
            while (partConfig < toggleActive && (memoryPosition[partConfig] == 32 || memoryPosition[partConfig] == 13 || memoryPosition[partConfig] == 10))
            {
                partConfig++;
            }

            if (partConfig < toggleActive)
            {
                // If the first byte is neither opener, it is not skipped, and tokens are read from
                // it directly.
                if (memoryPosition[partConfig] == nextRevision || memoryPosition[partConfig] == '{')
                {
                    logIndex = memoryPosition[partConfig] == '{' ? '}' : logIndex;
                    partConfig++;
                }

                do
                {
                    partConfig = AutoMap(memoryPosition, partConfig, toggleActive, this.memoryPosition, out length);
                    // An empty token, or a token that runs to the end of the data, ends the list
                    // without being added.
                    if (length == 0 || partConfig >= toggleActive)
                    {
                        break;
                    }

                    // A closer attached to the last number is stripped, and that number is the
                    // last one read. A closer standing alone as its own token ends the list with
                    // nothing added.
                    if (this.memoryPosition[length - 1] == logIndex)
                    {
                        length--;
                        if (length == 0)
                        {
                            break;
                        }

                        flag = true;
                    }

                    // A token that fails to parse adds 0, because TryParse sets its result to 0.
                    // For example, "[1 0 0 1 0 0]" yields six values, the last taken from "0]".
                    double.TryParse(Encoding.UTF8.GetString(this.memoryPosition, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                    list.Add(result);
                }
                while (!flag);
            }

            return list.ToArray();
        }

        /// <summary>
        /// True only when the token has exactly the string's length and each byte equals the
        /// matching character.
        /// </summary>
        private bool optionTeltanex(byte[] memoryPosition, int partConfig, string toggleActive)
        {
            if (partConfig != toggleActive.Length)
            {
                return false;
            }

            for (int i = 0; i < partConfig; i++)
            {
                if (memoryPosition[i] != toggleActive[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the clear-text header. Each of its three parts searches from the start of the
        /// buffer on its own: the matrix, the box, and the encoding. Parts that are not found leave
        /// earlier values unchanged.
        /// </summary>
        private void eligibleInitialized(byte[] memoryPosition, int partConfig)
        {
            int logIndex = 0;
            int num = 0;
            int num2 = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44743));
            if (num2 != -1)
            {
                double[] array = autoScale(memoryPosition, num2 + SymbolLoader.DisableDevice(44743).Length, partConfig, '[', ']');
                // At least six numbers are needed to build the matrix; with fewer, the default
                // matrix from the constructor stays.
                if (array.Length >= 6)
                {
                    toggleActive = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }
            }

            num2 = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44766));
            if (num2 != -1)
            {
                double[] array2 = autoScale(memoryPosition, num2 + SymbolLoader.DisableDevice(44766).Length, partConfig, '[', ']');
                if (array2.Length >= 4)
                {
                    BoundingBox polarityContent = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
                    // At least four numbers are needed for the box; with fewer,
                    // base.currentVariable is not set.
                    base.currentVariable = polarityContent;
                }
            }

            num2 = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44785));
            if (num2 != -1)
            {
                num = AutoMap(memoryPosition, num2 + SymbolLoader.DisableDevice(44785).Length, partConfig, this.memoryPosition, out logIndex);
                int mode = -1;
                int partConfig2 = 0;
                // If the encoding token is the fixed name, both code tables keep their built-in
                // contents and nothing more is read here.
                outputModel = optionTeltanex(this.memoryPosition, logIndex, SymbolLoader.DisableDevice(44804));
                if (!outputModel)
                {
                    bool num3 = int.TryParse(Encoding.UTF8.GetString(this.memoryPosition, 0, logIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out int result);
                    // The parsed count only decides whether the loop runs at all. The loop itself
                    // stops at the end keyword or at the end of the data.
                    if (result > 0)
                    {
                        while (true)
                        {
                            num = AutoMap(memoryPosition, num, partConfig, this.memoryPosition, out logIndex);
                            if (logIndex == 0 || num >= partConfig)
                            {
                                break;
                            }

                            // One keyword starts an entry and is checked before the mode tests.
                            // Seeing it always restarts the entry at mode 1.
                            if (optionTeltanex(this.memoryPosition, logIndex, SymbolLoader.DisableDevice(44837)))
                            {
                                mode = 1;
                                continue;
                            }

                            if (mode == 1)
                            {
                                // In mode 1 the next token must parse as an integer code. If it
                                // does not, the mode stays at 1 and the next token is tried as the
                                // code.
                                if (int.TryParse(Encoding.UTF8.GetString(this.memoryPosition, 0, logIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out partConfig2))
                                {
                                    mode = 2;
                                }

                                continue;
                            }

                            if (mode == 2)
                            {
                                // In mode 2 the token is the name. Its first character is dropped
                                // before it is stored in both tables. Codes outside 0 to 255 are
                                // skipped, and each entry returns to mode -1 afterwards.
                                if (partConfig2 >= 0 && partConfig2 < eventUsage.Length && partConfig2 < outputClosed.Length)
                                {
                                    string @string = Encoding.UTF8.GetString(this.memoryPosition, 0, logIndex);
                                    eventUsage[partConfig2] = @string.Substring(1);
                                    outputClosed[partConfig2] = @string.Substring(1);
                                }

                                mode = -1;
                                continue;
                            }

                            // Outside an entry, a second keyword ends the scan.
                            if (optionTeltanex(this.memoryPosition, logIndex, SymbolLoader.DisableDevice(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a marker in the decrypted data and reads the number after it into systemDependent,
        /// the count of leading bytes dropped from each record.
        /// </summary>
        private void localizeEnvironment(byte[] memoryPosition, int partConfig)
        {
            int num = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44861));
            if (num != -1)
            {
                // The position moves a fixed 6 bytes from the start of the match rather than by
                // the marker's length. The tokenizer then skips any whitespace that follows.
                num += 6;
                int logIndex = 0;
                num = AutoMap(memoryPosition, num, partConfig, this.memoryPosition, out logIndex);
                if (logIndex > 0)
                {
                    bool num2 = int.TryParse(Encoding.UTF8.GetString(this.memoryPosition, 0, logIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out systemDependent);
                }
            }
        }

        /// <summary>
        /// Finds the numbered-record section, reads its entry count, then scans tokens until the
        /// entry keyword. From there it calls localizeMountain once per counted entry, stopping
        /// early at the end of the data.
        /// </summary>
        private void registerContribution(byte[] memoryPosition, int partConfig)
        {
            int num = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44874));
            if (num == -1)
            {
                return;
            }

            num += 6;
            int logIndex = 0;
            num = loadData(memoryPosition, num, partConfig, this.memoryPosition, out logIndex);
            int i = 0;
            bool flag = false;
            do
            {
                num = AutoMap(memoryPosition, num, partConfig, this.memoryPosition, out i);
                if (i == 0 || num >= partConfig)
                {
                    break;
                }

                // This is the same keyword that starts an encoding entry in eligibleInitialized.
                flag = optionTeltanex(this.memoryPosition, i, SymbolLoader.DisableDevice(44837));
            }
            while (!flag);
            if (flag)
            {
                // AutoMap left the position just after the keyword, so moving back 3 bytes reaches
                // the keyword's start when it is 3 bytes long. This lets localizeMountain read it
                // again as the first token of the entry.
                num -= 3;
                for (int j = 0; j < logIndex && num < partConfig; j++)
                {
                    localizeMountain(memoryPosition, partConfig, ref num);
                }
            }
        }

        /// <summary>
        /// Reads one numbered record: keyword, index, byte length, one separator token, one
        /// separator byte, then the encrypted bytes. It decrypts them with key 4330 and stores them
        /// under the index, then moves to the end of the line.
        /// </summary>
        private void localizeMountain(byte[] memoryPosition, int partConfig, ref int toggleActive)
        {
            int logIndex = 0;
            toggleActive = AutoMap(memoryPosition, toggleActive, partConfig, this.memoryPosition, out logIndex);
            // If the token is not the keyword, the method returns with the position already past
            // that token. The caller still counts the attempt as one entry.
            if (logIndex == 0 || toggleActive >= partConfig || !optionTeltanex(this.memoryPosition, logIndex, SymbolLoader.DisableDevice(44837)))
            {
                return;
            }

            int index = 0;
            toggleActive = loadData(memoryPosition, toggleActive, partConfig, this.memoryPosition, out index);
            if (index >= 0)
            {
                int length = 0;
                toggleActive = loadData(memoryPosition, toggleActive, partConfig, this.memoryPosition, out length);
                if (length > 0)
                {
                    toggleActive = AutoMap(memoryPosition, toggleActive, partConfig, this.memoryPosition, out logIndex);
                    // Skips the single byte between the separator token and the data. The data
                    // must start exactly one byte after that token.
                    toggleActive++;
                    // The length is clamped to the bytes left, so a record at the end of the
                    // buffer is shortened instead of read past the end.
                    length = Math.Max(0, Math.Min(length, partConfig - toggleActive));
                    // Each record starts a new key, and its first systemDependent plain bytes are
                    // dropped. With length 20 and the default 4, 16 bytes are stored.
                    byte[] array = blockPartition(memoryPosition, toggleActive, length, 4330, systemDependent);
                    recordImage[index] = array;
                    toggleActive += length;
                    // Moves to the next carriage return or line feed, so any trailer after the
                    // data on the same line is skipped.
                    while (toggleActive < partConfig && memoryPosition[toggleActive] != 10 && memoryPosition[toggleActive] != 13)
                    {
                        toggleActive++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the named-record section and reads its entry count from a fixed 12 bytes past the
        /// match start. It then moves to the first byte 47 and reads that many entries with
        /// memberSort.
        /// </summary>
        private void ReportElement(byte[] memoryPosition, int partConfig)
        {
            int num = AutoIndent(memoryPosition, 0, partConfig, SymbolLoader.DisableDevice(44887));
            if (num != -1)
            {
                num += 12;
                int logIndex = 0;
                num = loadData(memoryPosition, num, partConfig, this.memoryPosition, out logIndex);
                // Entries start with byte 47, so the position must land on one before memberSort
                // is called. If none is found, the loop runs to the end.
                while (num < partConfig && memoryPosition[num] != 47)
                {
                    num++;
                }

                for (int i = 0; i < logIndex && num < partConfig; i++)
                {
                    memberSort(memoryPosition, partConfig, ref num);
                }
            }
        }

        /// <summary>
        /// Reads one named record: a name token whose first byte is dropped, a byte length, one
        /// separator token, one separator byte, then the encrypted bytes. It decrypts them with key
        /// 4330 and stores them under the name, then moves past the trailer token and the
        /// whitespace after it.
        /// </summary>
        private void memberSort(byte[] memoryPosition, int partConfig, ref int toggleActive)
        {
            // Any byte other than 47 returns without moving. Every later call from ReportElement
            // then returns at once as well, so the rest of the count does nothing.
            if (toggleActive >= memoryPosition.Length || memoryPosition[toggleActive] != 47)
            {
                return;
            }

            int logIndex = 0;
            toggleActive = AutoMap(memoryPosition, toggleActive, partConfig, this.memoryPosition, out logIndex);
            string text = Encoding.UTF8.GetString(this.memoryPosition, 0, logIndex);
            text = text.Substring(1);
            int num = 0;
            toggleActive = loadData(memoryPosition, toggleActive, partConfig, this.memoryPosition, out num);
            toggleActive = AutoMap(memoryPosition, toggleActive, partConfig, this.memoryPosition, out logIndex);
            toggleActive++;
            // The length is clamped to the bytes that remain, as in localizeMountain.
            num = Math.Max(0, Math.Min(num, partConfig - toggleActive));
            // Decrypts with the same key and drop count as the numbered records. The drop count
            // must already have been set by localizeEnvironment.
            byte[] array = blockPartition(memoryPosition, toggleActive, num, 4330, systemDependent);
            screenUpdate[text] = array;
            toggleActive += num;
            // Skips the trailer token after the data, then the whitespace after it. This leaves
            // the position on the next entry's byte 47, which the check at the top of the next
            // call requires.
            toggleActive = AutoMap(memoryPosition, toggleActive, partConfig, this.memoryPosition, out logIndex);
            while (toggleActive < partConfig && (memoryPosition[toggleActive] == 32 || memoryPosition[toggleActive] == 13 || memoryPosition[toggleActive] == 10))
            {
                toggleActive++;
            }
        }
    }
}
