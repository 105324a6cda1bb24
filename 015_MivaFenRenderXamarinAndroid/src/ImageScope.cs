/*
 * Loads a font program from a stream and keeps the tables needed to look up glyph data by code or
 * by name. AddBuilder reads a plain header up to a five-byte marker, then reads the rest and
 * decrypts it with a running-key cipher. It parses the header for a matrix, a box and a
 * code-to-name table, then reads two kinds of encrypted entries: numbered ones into
 * keywordsCollection and named ones into lastUserData. The constructor must build the default
 * code-to-name tables before AddBuilder runs, because header parsing overwrites slots in them. The
 * token helpers all share the scratch buffer logCount, so each token must be used before the next
 * read.
 */
namespace MivaFen.Render.Xamarin.Android {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Parses the font in place: AddBuilder fills the fields, and the lookups FreeDevice,
    /// PublishAssembly and ClearDatabase read them afterwards, returning null until then.
    /// </summary>
    internal class ImageScope : EditorCollection {
        /// <summary>
        /// Set by CheckDevice when the encoding token equals one specific marker, in which case the
        /// default code tables stay untouched; exposed as QuoteComponent.
        /// </summary>
        private bool valuesEnabled;

        /// <summary>
        /// Replaced by CheckDevice only when at least six numbers follow the matrix marker;
        /// AddBuilder derives activeNames from its M11.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix queryMap = new MivaFen.Graphics.PdfMatrix();

        /// <summary>
        /// Scratch token buffer shared by GenerateProcess, ReduceAction and EnableXmlFile; tokens
        /// longer than 1024 bytes are cut to that length, though their remaining bytes are still
        /// consumed.
        /// </summary>
        private byte[] logCount = new byte[1024];

        /// <summary>
        /// A 256-slot code-to-name table read by PublishAssembly; it starts with the same contents
        /// as idAvailable.
        /// </summary>
        private string[] addressInitialized;

        /// <summary>
        /// A 256-slot code-to-name table exposed through FreeSelection; CheckDevice writes the same
        /// overrides here as in addressInitialized.
        /// </summary>
        private string[] idAvailable;

        /// <summary>
        /// Number of leading decrypted bytes dropped from each entry; it is 4 unless
        /// InsertPartition reads a value from the font.
        /// </summary>
        private int dataLength = 4;

        /// <summary>
        /// Skip table for FreeFile, rebuilt on every call, so calls must not overlap.
        /// </summary>
        private int[] idInitialized = new int[256];

        /// <summary>
        /// Decrypted numbered entries keyed by their code; a repeated code overwrites the earlier
        /// entry.
        /// </summary>
        private Dictionary<int, byte[]> keywordsCollection = new Dictionary<int, byte[]>();

        /// <summary>
        /// Decrypted named entries keyed by name without its leading slash; a repeated name
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> lastUserData = new Dictionary<string, byte[]>();

        /// <summary>
        /// Null until AddBuilder runs, then a single-record array.
        /// </summary>
        private OtfEncodingRecordTable[] lineAvailable;

        /// <summary>
        /// Both default tables are built here, before any parsing, because CheckDevice only writes
        /// over individual slots.
        /// </summary>
        internal ImageScope() {
            uriHandle = BookmarkTable.activeCaption;
            SelectTemplate();
            DetachQueue();
        }

        internal bool QuoteComponent { get { return valuesEnabled; } }

        /// <summary>
        /// The array itself is returned, so callers see later changes made by CheckDevice.
        /// </summary>
        internal override string[] FreeSelection { get { return idAvailable; } }

        internal override OtfEncodingRecordTable[] SplitView { get { return lineAvailable; } }

        /// <summary>
        /// Checks whether the first 24 bytes of the stream contain either of two markers; the
        /// stream position moves forward by the bytes read.
        /// </summary>
        internal static bool UncheckContext(Stream logCount) {
            byte[] replaceTextFile = new byte[24];
            int readed = logCount.Read(replaceTextFile, 0, replaceTextFile.Length);
            // All 24 bytes are decoded even if fewer were read; unread slots stay zero and cannot
            // match a marker.
            String enableDevice = Encoding.UTF8.GetString(replaceTextFile, 0, replaceTextFile.Length);
            if (enableDevice.IndexOf(ToolbarScope.AttachSelection(44663)) != -1 || enableDevice.IndexOf(ToolbarScope.AttachSelection(44684)) != -1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the default code-to-name table: every slot gets one fallback string, then chosen
        /// codes in the ranges 32–126 and 161–251 get their own names.
        /// </summary>
        private void SelectTemplate() {
            // Allocating a new array here means a second call discards any overrides CheckDevice
            // has made.
            idAvailable = new string[256];
            for (int i = 0; i < idAvailable.Length; i++) {
                idAvailable[i] = ToolbarScope.AttachSelection(30907);
            }
            idAvailable[32] = ToolbarScope.AttachSelection(30922);
            idAvailable[33] = ToolbarScope.AttachSelection(30933);
            idAvailable[34] = ToolbarScope.AttachSelection(30946);
            idAvailable[35] = ToolbarScope.AttachSelection(30963);
            idAvailable[36] = ToolbarScope.AttachSelection(30984);
            idAvailable[37] = ToolbarScope.AttachSelection(30997);
            idAvailable[38] = ToolbarScope.AttachSelection(31012);
            idAvailable[39] = ToolbarScope.AttachSelection(31031);
            idAvailable[40] = ToolbarScope.AttachSelection(31052);
            idAvailable[41] = ToolbarScope.AttachSelection(31071);
            idAvailable[42] = ToolbarScope.AttachSelection(31092);
            idAvailable[43] = ToolbarScope.AttachSelection(31109);
            idAvailable[44] = ToolbarScope.AttachSelection(31118);
            idAvailable[45] = ToolbarScope.AttachSelection(31129);
            idAvailable[46] = ToolbarScope.AttachSelection(31142);
            idAvailable[47] = ToolbarScope.AttachSelection(31155);
            idAvailable[48] = ToolbarScope.AttachSelection(31166);
            idAvailable[49] = ToolbarScope.AttachSelection(31175);
            idAvailable[50] = ToolbarScope.AttachSelection(31182);
            idAvailable[51] = ToolbarScope.AttachSelection(31189);
            idAvailable[52] = ToolbarScope.AttachSelection(31200);
            idAvailable[53] = ToolbarScope.AttachSelection(31209);
            idAvailable[54] = ToolbarScope.AttachSelection(31218);
            idAvailable[55] = ToolbarScope.AttachSelection(31225);
            idAvailable[56] = ToolbarScope.AttachSelection(31236);
            idAvailable[57] = ToolbarScope.AttachSelection(31247);
            idAvailable[58] = ToolbarScope.AttachSelection(31256);
            idAvailable[59] = ToolbarScope.AttachSelection(31267);
            idAvailable[60] = ToolbarScope.AttachSelection(31286);
            idAvailable[61] = ToolbarScope.AttachSelection(31295);
            idAvailable[62] = ToolbarScope.AttachSelection(31306);
            idAvailable[63] = ToolbarScope.AttachSelection(31321);
            idAvailable[64] = ToolbarScope.AttachSelection(31338);
            idAvailable[65] = ToolbarScope.AttachSelection(31343);
            idAvailable[66] = ToolbarScope.AttachSelection(31346);
            idAvailable[67] = ToolbarScope.AttachSelection(31349);
            idAvailable[68] = ToolbarScope.AttachSelection(31352);
            idAvailable[69] = ToolbarScope.AttachSelection(31355);
            idAvailable[70] = ToolbarScope.AttachSelection(31358);
            idAvailable[71] = ToolbarScope.AttachSelection(31361);
            idAvailable[72] = ToolbarScope.AttachSelection(166);
            idAvailable[73] = ToolbarScope.AttachSelection(31364);
            idAvailable[74] = ToolbarScope.AttachSelection(31367);
            idAvailable[75] = ToolbarScope.AttachSelection(31370);
            idAvailable[76] = ToolbarScope.AttachSelection(31373);
            idAvailable[77] = ToolbarScope.AttachSelection(31376);
            idAvailable[78] = ToolbarScope.AttachSelection(31379);
            idAvailable[79] = ToolbarScope.AttachSelection(31382);
            idAvailable[80] = ToolbarScope.AttachSelection(31385);
            idAvailable[81] = ToolbarScope.AttachSelection(31388);
            idAvailable[82] = ToolbarScope.AttachSelection(31391);
            idAvailable[83] = ToolbarScope.AttachSelection(31394);
            idAvailable[84] = ToolbarScope.AttachSelection(31397);
            idAvailable[85] = ToolbarScope.AttachSelection(31400);
            idAvailable[86] = ToolbarScope.AttachSelection(163);
            idAvailable[87] = ToolbarScope.AttachSelection(31403);
            idAvailable[88] = ToolbarScope.AttachSelection(31406);
            idAvailable[89] = ToolbarScope.AttachSelection(31409);
            idAvailable[90] = ToolbarScope.AttachSelection(31412);
            idAvailable[91] = ToolbarScope.AttachSelection(31415);
            idAvailable[92] = ToolbarScope.AttachSelection(31438);
            idAvailable[93] = ToolbarScope.AttachSelection(31457);
            idAvailable[94] = ToolbarScope.AttachSelection(31482);
            idAvailable[95] = ToolbarScope.AttachSelection(31505);
            idAvailable[96] = ToolbarScope.AttachSelection(31526);
            idAvailable[97] = ToolbarScope.AttachSelection(31545);
            idAvailable[98] = ToolbarScope.AttachSelection(31548);
            idAvailable[99] = ToolbarScope.AttachSelection(31551);
            idAvailable[100] = ToolbarScope.AttachSelection(31554);
            idAvailable[101] = ToolbarScope.AttachSelection(31557);
            idAvailable[102] = ToolbarScope.AttachSelection(31560);
            idAvailable[103] = ToolbarScope.AttachSelection(31563);
            idAvailable[104] = ToolbarScope.AttachSelection(31566);
            idAvailable[105] = ToolbarScope.AttachSelection(31569);
            idAvailable[106] = ToolbarScope.AttachSelection(31572);
            idAvailable[107] = ToolbarScope.AttachSelection(31575);
            idAvailable[108] = ToolbarScope.AttachSelection(31578);
            idAvailable[109] = ToolbarScope.AttachSelection(31581);
            idAvailable[110] = ToolbarScope.AttachSelection(31584);
            idAvailable[111] = ToolbarScope.AttachSelection(31587);
            idAvailable[112] = ToolbarScope.AttachSelection(31590);
            idAvailable[113] = ToolbarScope.AttachSelection(31593);
            idAvailable[114] = ToolbarScope.AttachSelection(31596);
            idAvailable[115] = ToolbarScope.AttachSelection(31599);
            idAvailable[116] = ToolbarScope.AttachSelection(31602);
            idAvailable[117] = ToolbarScope.AttachSelection(31605);
            idAvailable[118] = ToolbarScope.AttachSelection(31608);
            idAvailable[119] = ToolbarScope.AttachSelection(31611);
            idAvailable[120] = ToolbarScope.AttachSelection(31614);
            idAvailable[121] = ToolbarScope.AttachSelection(31617);
            idAvailable[122] = ToolbarScope.AttachSelection(31620);
            idAvailable[123] = ToolbarScope.AttachSelection(31623);
            idAvailable[124] = ToolbarScope.AttachSelection(31642);
            idAvailable[125] = ToolbarScope.AttachSelection(31649);
            idAvailable[126] = ToolbarScope.AttachSelection(31670);
            idAvailable[161] = ToolbarScope.AttachSelection(31691);
            idAvailable[162] = ToolbarScope.AttachSelection(31712);
            idAvailable[163] = ToolbarScope.AttachSelection(31721);
            idAvailable[164] = ToolbarScope.AttachSelection(31738);
            idAvailable[165] = ToolbarScope.AttachSelection(31755);
            idAvailable[166] = ToolbarScope.AttachSelection(31762);
            idAvailable[167] = ToolbarScope.AttachSelection(31775);
            idAvailable[168] = ToolbarScope.AttachSelection(44713);
            idAvailable[169] = ToolbarScope.AttachSelection(31807);
            idAvailable[170] = ToolbarScope.AttachSelection(31830);
            idAvailable[171] = ToolbarScope.AttachSelection(31855);
            idAvailable[172] = ToolbarScope.AttachSelection(31882);
            idAvailable[173] = ToolbarScope.AttachSelection(31909);
            idAvailable[174] = ToolbarScope.AttachSelection(31938);
            idAvailable[175] = ToolbarScope.AttachSelection(31943);
            idAvailable[177] = ToolbarScope.AttachSelection(31948);
            idAvailable[178] = ToolbarScope.AttachSelection(31961);
            idAvailable[179] = ToolbarScope.AttachSelection(31974);
            idAvailable[180] = ToolbarScope.AttachSelection(31993);
            idAvailable[182] = ToolbarScope.AttachSelection(32022);
            idAvailable[183] = ToolbarScope.AttachSelection(32041);
            idAvailable[184] = ToolbarScope.AttachSelection(32054);
            idAvailable[185] = ToolbarScope.AttachSelection(32083);
            idAvailable[186] = ToolbarScope.AttachSelection(32108);
            idAvailable[187] = ToolbarScope.AttachSelection(32135);
            idAvailable[188] = ToolbarScope.AttachSelection(32164);
            idAvailable[189] = ToolbarScope.AttachSelection(32181);
            idAvailable[191] = ToolbarScope.AttachSelection(32204);
            idAvailable[193] = ToolbarScope.AttachSelection(32229);
            idAvailable[194] = ToolbarScope.AttachSelection(32240);
            idAvailable[195] = ToolbarScope.AttachSelection(32251);
            idAvailable[196] = ToolbarScope.AttachSelection(32272);
            idAvailable[197] = ToolbarScope.AttachSelection(32283);
            idAvailable[198] = ToolbarScope.AttachSelection(32296);
            idAvailable[199] = ToolbarScope.AttachSelection(32307);
            idAvailable[200] = ToolbarScope.AttachSelection(32326);
            idAvailable[202] = ToolbarScope.AttachSelection(32343);
            idAvailable[203] = ToolbarScope.AttachSelection(32352);
            idAvailable[205] = ToolbarScope.AttachSelection(32367);
            idAvailable[206] = ToolbarScope.AttachSelection(32392);
            idAvailable[207] = ToolbarScope.AttachSelection(32405);
            idAvailable[208] = ToolbarScope.AttachSelection(32416);
            idAvailable[225] = ToolbarScope.AttachSelection(32429);
            idAvailable[227] = ToolbarScope.AttachSelection(32434);
            idAvailable[232] = ToolbarScope.AttachSelection(32457);
            idAvailable[233] = ToolbarScope.AttachSelection(32470);
            idAvailable[234] = ToolbarScope.AttachSelection(32483);
            idAvailable[235] = ToolbarScope.AttachSelection(32488);
            idAvailable[241] = ToolbarScope.AttachSelection(32513);
            idAvailable[245] = ToolbarScope.AttachSelection(32518);
            idAvailable[248] = ToolbarScope.AttachSelection(32535);
            idAvailable[249] = ToolbarScope.AttachSelection(32548);
            idAvailable[250] = ToolbarScope.AttachSelection(32561);
            idAvailable[251] = ToolbarScope.AttachSelection(32566);
        }

        /// <summary>
        /// Fills addressInitialized with exactly the same defaults as SelectTemplate, so both
        /// tables agree until they are overridden.
        /// </summary>
        private void DetachQueue() {
            addressInitialized = new string[256];
            for (int i = 0; i < addressInitialized.Length; i++) {
                addressInitialized[i] = ToolbarScope.AttachSelection(30907);
            }
            addressInitialized[32] = ToolbarScope.AttachSelection(30922);
            addressInitialized[33] = ToolbarScope.AttachSelection(30933);
            addressInitialized[34] = ToolbarScope.AttachSelection(30946);
            addressInitialized[35] = ToolbarScope.AttachSelection(30963);
            addressInitialized[36] = ToolbarScope.AttachSelection(30984);
            addressInitialized[37] = ToolbarScope.AttachSelection(30997);
            addressInitialized[38] = ToolbarScope.AttachSelection(31012);
            addressInitialized[39] = ToolbarScope.AttachSelection(31031);
            addressInitialized[40] = ToolbarScope.AttachSelection(31052);
            addressInitialized[41] = ToolbarScope.AttachSelection(31071);
            addressInitialized[42] = ToolbarScope.AttachSelection(31092);
            addressInitialized[43] = ToolbarScope.AttachSelection(31109);
            addressInitialized[44] = ToolbarScope.AttachSelection(31118);
            addressInitialized[45] = ToolbarScope.AttachSelection(31129);
            addressInitialized[46] = ToolbarScope.AttachSelection(31142);
            addressInitialized[47] = ToolbarScope.AttachSelection(31155);
            addressInitialized[48] = ToolbarScope.AttachSelection(31166);
            addressInitialized[49] = ToolbarScope.AttachSelection(31175);
            addressInitialized[50] = ToolbarScope.AttachSelection(31182);
            addressInitialized[51] = ToolbarScope.AttachSelection(31189);
            addressInitialized[52] = ToolbarScope.AttachSelection(31200);
            addressInitialized[53] = ToolbarScope.AttachSelection(31209);
            addressInitialized[54] = ToolbarScope.AttachSelection(31218);
            addressInitialized[55] = ToolbarScope.AttachSelection(31225);
            addressInitialized[56] = ToolbarScope.AttachSelection(31236);
            addressInitialized[57] = ToolbarScope.AttachSelection(31247);
            addressInitialized[58] = ToolbarScope.AttachSelection(31256);
            addressInitialized[59] = ToolbarScope.AttachSelection(31267);
            addressInitialized[60] = ToolbarScope.AttachSelection(31286);
            addressInitialized[61] = ToolbarScope.AttachSelection(31295);
            addressInitialized[62] = ToolbarScope.AttachSelection(31306);
            addressInitialized[63] = ToolbarScope.AttachSelection(31321);
            addressInitialized[64] = ToolbarScope.AttachSelection(31338);
            addressInitialized[65] = ToolbarScope.AttachSelection(31343);
            addressInitialized[66] = ToolbarScope.AttachSelection(31346);
            addressInitialized[67] = ToolbarScope.AttachSelection(31349);
            addressInitialized[68] = ToolbarScope.AttachSelection(31352);
            addressInitialized[69] = ToolbarScope.AttachSelection(31355);
            addressInitialized[70] = ToolbarScope.AttachSelection(31358);
            addressInitialized[71] = ToolbarScope.AttachSelection(31361);
            addressInitialized[72] = ToolbarScope.AttachSelection(166);
            addressInitialized[73] = ToolbarScope.AttachSelection(31364);
            addressInitialized[74] = ToolbarScope.AttachSelection(31367);
            addressInitialized[75] = ToolbarScope.AttachSelection(31370);
            addressInitialized[76] = ToolbarScope.AttachSelection(31373);
            addressInitialized[77] = ToolbarScope.AttachSelection(31376);
            addressInitialized[78] = ToolbarScope.AttachSelection(31379);
            addressInitialized[79] = ToolbarScope.AttachSelection(31382);
            addressInitialized[80] = ToolbarScope.AttachSelection(31385);
            addressInitialized[81] = ToolbarScope.AttachSelection(31388);
            addressInitialized[82] = ToolbarScope.AttachSelection(31391);
            addressInitialized[83] = ToolbarScope.AttachSelection(31394);
            addressInitialized[84] = ToolbarScope.AttachSelection(31397);
            addressInitialized[85] = ToolbarScope.AttachSelection(31400);
            addressInitialized[86] = ToolbarScope.AttachSelection(163);
            addressInitialized[87] = ToolbarScope.AttachSelection(31403);
            addressInitialized[88] = ToolbarScope.AttachSelection(31406);
            addressInitialized[89] = ToolbarScope.AttachSelection(31409);
            addressInitialized[90] = ToolbarScope.AttachSelection(31412);
            addressInitialized[91] = ToolbarScope.AttachSelection(31415);
            addressInitialized[92] = ToolbarScope.AttachSelection(31438);
            addressInitialized[93] = ToolbarScope.AttachSelection(31457);
            addressInitialized[94] = ToolbarScope.AttachSelection(31482);
            addressInitialized[95] = ToolbarScope.AttachSelection(31505);
            addressInitialized[96] = ToolbarScope.AttachSelection(31526);
            addressInitialized[97] = ToolbarScope.AttachSelection(31545);
            addressInitialized[98] = ToolbarScope.AttachSelection(31548);
            addressInitialized[99] = ToolbarScope.AttachSelection(31551);
            addressInitialized[100] = ToolbarScope.AttachSelection(31554);
            addressInitialized[101] = ToolbarScope.AttachSelection(31557);
            addressInitialized[102] = ToolbarScope.AttachSelection(31560);
            addressInitialized[103] = ToolbarScope.AttachSelection(31563);
            addressInitialized[104] = ToolbarScope.AttachSelection(31566);
            addressInitialized[105] = ToolbarScope.AttachSelection(31569);
            addressInitialized[106] = ToolbarScope.AttachSelection(31572);
            addressInitialized[107] = ToolbarScope.AttachSelection(31575);
            addressInitialized[108] = ToolbarScope.AttachSelection(31578);
            addressInitialized[109] = ToolbarScope.AttachSelection(31581);
            addressInitialized[110] = ToolbarScope.AttachSelection(31584);
            addressInitialized[111] = ToolbarScope.AttachSelection(31587);
            addressInitialized[112] = ToolbarScope.AttachSelection(31590);
            addressInitialized[113] = ToolbarScope.AttachSelection(31593);
            addressInitialized[114] = ToolbarScope.AttachSelection(31596);
            addressInitialized[115] = ToolbarScope.AttachSelection(31599);
            addressInitialized[116] = ToolbarScope.AttachSelection(31602);
            addressInitialized[117] = ToolbarScope.AttachSelection(31605);
            addressInitialized[118] = ToolbarScope.AttachSelection(31608);
            addressInitialized[119] = ToolbarScope.AttachSelection(31611);
            addressInitialized[120] = ToolbarScope.AttachSelection(31614);
            addressInitialized[121] = ToolbarScope.AttachSelection(31617);
            addressInitialized[122] = ToolbarScope.AttachSelection(31620);
            addressInitialized[123] = ToolbarScope.AttachSelection(31623);
            addressInitialized[124] = ToolbarScope.AttachSelection(31642);
            addressInitialized[125] = ToolbarScope.AttachSelection(31649);
            addressInitialized[126] = ToolbarScope.AttachSelection(31670);
            addressInitialized[161] = ToolbarScope.AttachSelection(31691);
            addressInitialized[162] = ToolbarScope.AttachSelection(31712);
            addressInitialized[163] = ToolbarScope.AttachSelection(31721);
            addressInitialized[164] = ToolbarScope.AttachSelection(31738);
            addressInitialized[165] = ToolbarScope.AttachSelection(31755);
            addressInitialized[166] = ToolbarScope.AttachSelection(31762);
            addressInitialized[167] = ToolbarScope.AttachSelection(31775);
            addressInitialized[168] = ToolbarScope.AttachSelection(44713);
            addressInitialized[169] = ToolbarScope.AttachSelection(31807);
            addressInitialized[170] = ToolbarScope.AttachSelection(31830);
            addressInitialized[171] = ToolbarScope.AttachSelection(31855);
            addressInitialized[172] = ToolbarScope.AttachSelection(31882);
            addressInitialized[173] = ToolbarScope.AttachSelection(31909);
            addressInitialized[174] = ToolbarScope.AttachSelection(31938);
            addressInitialized[175] = ToolbarScope.AttachSelection(31943);
            addressInitialized[177] = ToolbarScope.AttachSelection(31948);
            addressInitialized[178] = ToolbarScope.AttachSelection(31961);
            addressInitialized[179] = ToolbarScope.AttachSelection(31974);
            addressInitialized[180] = ToolbarScope.AttachSelection(31993);
            addressInitialized[182] = ToolbarScope.AttachSelection(32022);
            addressInitialized[183] = ToolbarScope.AttachSelection(32041);
            addressInitialized[184] = ToolbarScope.AttachSelection(32054);
            addressInitialized[185] = ToolbarScope.AttachSelection(32083);
            addressInitialized[186] = ToolbarScope.AttachSelection(32108);
            addressInitialized[187] = ToolbarScope.AttachSelection(32135);
            addressInitialized[188] = ToolbarScope.AttachSelection(32164);
            addressInitialized[189] = ToolbarScope.AttachSelection(32181);
            addressInitialized[191] = ToolbarScope.AttachSelection(32204);
            addressInitialized[193] = ToolbarScope.AttachSelection(32229);
            addressInitialized[194] = ToolbarScope.AttachSelection(32240);
            addressInitialized[195] = ToolbarScope.AttachSelection(32251);
            addressInitialized[196] = ToolbarScope.AttachSelection(32272);
            addressInitialized[197] = ToolbarScope.AttachSelection(32283);
            addressInitialized[198] = ToolbarScope.AttachSelection(32296);
            addressInitialized[199] = ToolbarScope.AttachSelection(32307);
            addressInitialized[200] = ToolbarScope.AttachSelection(32326);
            addressInitialized[202] = ToolbarScope.AttachSelection(32343);
            addressInitialized[203] = ToolbarScope.AttachSelection(32352);
            addressInitialized[205] = ToolbarScope.AttachSelection(32367);
            addressInitialized[206] = ToolbarScope.AttachSelection(32392);
            addressInitialized[207] = ToolbarScope.AttachSelection(32405);
            addressInitialized[208] = ToolbarScope.AttachSelection(32416);
            addressInitialized[225] = ToolbarScope.AttachSelection(32429);
            addressInitialized[227] = ToolbarScope.AttachSelection(32434);
            addressInitialized[232] = ToolbarScope.AttachSelection(32457);
            addressInitialized[233] = ToolbarScope.AttachSelection(32470);
            addressInitialized[234] = ToolbarScope.AttachSelection(32483);
            addressInitialized[235] = ToolbarScope.AttachSelection(32488);
            addressInitialized[241] = ToolbarScope.AttachSelection(32513);
            addressInitialized[245] = ToolbarScope.AttachSelection(32518);
            addressInitialized[248] = ToolbarScope.AttachSelection(32535);
            addressInitialized[249] = ToolbarScope.AttachSelection(32548);
            addressInitialized[250] = ToolbarScope.AttachSelection(32561);
            addressInitialized[251] = ToolbarScope.AttachSelection(32566);
        }

        /// <summary>
        /// Codes map to themselves: an input of 65 returns 65.
        /// </summary>
        internal override int DisposePage(int logCount) {
            return logCount;
        }

        /// <summary>
        /// Glyph construction is delegated to a SelectionSettings bound to this instance, so it can
        /// read the tables filled by AddBuilder.
        /// </summary>
        protected override GlyphDefinition ReducePath(int logCount, double activeCaption, ExtensibleGraphicPath keywordsInitialized) {
            SelectionSettings settings = new SelectionSettings(this);
            GlyphDefinition result = settings.SaveView(logCount, keywordsInitialized);
            return result;
        }

        /// <summary>
        /// Linear search for the first exact match in rootWrapper; a missing name also returns 0,
        /// which cannot be told apart from a match at index 0.
        /// </summary>
        internal override int QuoteStore(string logCount) {
            int result = 0;
            for (int i = 0; i < rootWrapper.Length; i++) {
                if (rootWrapper[i] == logCount) {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Two-step lookup: the code picks a name from rootWrapper, then that name selects the
        /// entry in lastUserData. Codes outside 0–255, empty slots and unknown names all return
        /// null.
        /// </summary>
        internal byte[] FreeDevice(int logCount) {
            byte[] kerningPairs = null;
            if (logCount >= 0 && logCount < 256) {
                string selection = rootWrapper[logCount];
                if (selection != null) {
                    lastUserData.TryGetValue(selection, out kerningPairs);
                }
            }
            return kerningPairs;
        }

        /// <summary>
        /// Same as FreeDevice, but the name comes from addressInitialized, which carries the
        /// header's overrides.
        /// </summary>
        internal byte[] PublishAssembly(int logCount) {
            byte[] kerningPairs = null;
            if (logCount >= 0 && logCount < 256) {
                string selection = addressInitialized[logCount];
                if (selection != null) {
                    lastUserData.TryGetValue(selection, out kerningPairs);
                }
            }
            return kerningPairs;
        }

        /// <summary>
        /// Returns the numbered entry for the code, or null when no such entry was read.
        /// </summary>
        internal byte[] ClearDatabase(int logCount) {
            byte[] kerningPairs = null;
            keywordsCollection.TryGetValue(logCount, out kerningPairs);
            return kerningPairs;
        }

        /// <summary>
        /// Runs the whole load in order. It reads the header, reads and decrypts the body, parses
        /// the header, reads the lead-byte count, and only then reads the two entry kinds, which
        /// depend on that count. The stream must be seekable, because TestEmulator uses Position
        /// and Length.
        /// </summary>
        internal void AddBuilder(Stream logCount) {
            // The header must fit in 16384 bytes, since PublishXmlFile stops when the buffer is
            // full.
            byte[] buffer = new byte[16384];
            int readed = PublishXmlFile(logCount, buffer);
            // At most 256000 body bytes are read; anything beyond that is ignored.
            byte[] fontData = new byte[256000];
            int fontDataLength = TestEmulator(logCount, fontData);
            int encryptionDataSize = 0;
            // A body starting with byte 128 followed by 1 or 2 has a six-byte segment prefix,
            // which is skipped before decryption.
            if (fontData[0] == 128) {
                if (fontData[1] == 1 || fontData[1] == 2) {
                    encryptionDataSize = 6;
                }
            }
            // The body is decrypted with seed 55665, and its first 4 decrypted bytes are dropped.
            // For example, 1000 bytes after a six-byte prefix give a 990-byte result.
            fontData = ChangeBitmap(fontData, encryptionDataSize, fontDataLength, 55665, 4);
            fontDataLength = fontData.Length;

            // InsertPartition must run before FormatActivity and UncheckTextFile, because both
            // decrypt entries using dataLength.
            CheckDevice(buffer, readed);
            InsertPartition(fontData, fontDataLength);
            FormatActivity(fontData, fontDataLength);
            UncheckTextFile(fontData, fontDataLength);

            SearchDirectory = lastUserData.Count;
            if (queryMap == null) {
                activeNames = 1000;
            }
            else {
                // The scale is the rounded reciprocal of M11: M11 = 0.001 gives 1000.5, which is
                // stored as 1000.
                activeNames = (ushort) ((1 / queryMap.M11) + 0.5);
            }
            // One encoding record is always installed, with platform 3, encoding 1 and unmapped
            // big-endian Unicode, whatever the header declared.
            lineAvailable = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = 3;
            encodingRecord.EncodingID = 1;
            encodingRecord.Encoding = PdfFontEncoding.UnicodeBigUnmapped;
            lineAvailable[0] = encodingRecord;
            childVariable = encodingRecord;
        }

        /// <summary>
        /// Reads the stream one byte at a time until the five-byte marker from
        /// AttachSelection(44732) ends at the current byte. It returns the index of that last
        /// marker byte, so that byte is not counted. ReadByte's -1 at end of stream is stored as
        /// 255, and reading continues until the buffer is full.
        /// </summary>
        private int PublishXmlFile(Stream logCount, byte[] activeCaption) {
            int readed = 0;
            while (readed < activeCaption.Length) {
                activeCaption[readed] = (byte) logCount.ReadByte();
                // The backward comparison starts only on a 'c', because the marker's character at
                // index 4 is compared against this byte first.
                if (activeCaption[readed] == 99) // 'c'
                {
                    String tagCount = ToolbarScope.AttachSelection(44732);

                    // Compares backwards from marker index 4 and buffer position readed, one byte
                    // at a time.
                    int tagIndex = 4;
                    int tagChange = readed;
                    bool found = true;
                    for (; tagChange >= 0 && tagIndex >= 0; tagChange--, tagIndex--) {
                        if (activeCaption[tagChange] != tagCount[tagIndex]) {
                            found = false;
                            break;
                        }
                    }
                    // The comparison ran out of buffer before covering the marker, which happens
                    // when fewer than five bytes have been read, so it is not a match.
                    if (tagIndex > 0) {
                        found = false;
                    }

                    if (found) {
                        break;
                    }
                }

                readed++;
            }

            return readed;
        }

        /// <summary>
        /// Skips spaces, CR and LF, steps back one byte so the first non-blank byte is included,
        /// then reads the rest of the stream into the buffer, limited to the buffer's size.
        /// </summary>
        private int TestEmulator(Stream logCount, byte[] activeCaption) {
            int readed = logCount.ReadByte();
            while (readed == 32 || readed == 10 || readed == 13) {
                readed = logCount.ReadByte();
            }

            // The loop has already consumed the first non-blank byte, so the position steps back
            // over it.
            logCount.Position -= 1;

            int readCount = (int) (logCount.Length - logCount.Position);

            readed = logCount.Read(activeCaption, 0, Math.Min(readCount, activeCaption.Length));

            return readed;
        }

        /// <summary>
        /// Decrypts count bytes of logCount starting at activeCaption with a running 16-bit-style
        /// key seeded by nameHandle. The first lineID plain bytes are dropped from the output. A
        /// negative lineID copies the bytes unchanged.
        /// </summary>
        private byte[] ChangeBitmap(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, int lineID) {
            byte[] decryptedMtCount = null;
            // Limits the count to the bytes available after the start, so a count of 500 with only
            // 300 bytes left is reduced to 300, and a negative count becomes 0.
            keywordsInitialized = Math.Max(0, Math.Min(keywordsInitialized, logCount.Length - activeCaption));
            if (lineID >= 0) {
                // With count 10 and lineID 4, the output has 6 bytes; the first 4 decrypted bytes
                // still advance the key but are not stored.
                decryptedMtCount = new byte[Math.Max(0, keywordsInitialized - lineID)];

                int a = 52845, c = 22719;

                ulong r = (ulong) nameHandle;
                for (int i = activeCaption; i < activeCaption + keywordsInitialized; i++) {
                    if (i - activeCaption >= lineID) {
                        // Only bits 8–15 of r survive the byte cast. Higher bits of the ulong
                        // never affect those bits under addition and multiplication, so r acts as
                        // a 16-bit key.
                        decryptedMtCount[i - activeCaption - lineID] = (byte) (logCount[i] ^ (r >> 8));
                    }

                    // The key is advanced with the encrypted byte, not the decrypted one, so every
                    // byte must pass through here in order.
                    r = ((ulong) logCount[i] + r) * (ulong) a + (ulong) c;
                }
            }
            else {
                decryptedMtCount = new byte[keywordsInitialized];

                System.Buffer.BlockCopy(logCount, activeCaption, decryptedMtCount, 0, keywordsInitialized);
            }

            return decryptedMtCount;
        }

        /// <summary>
        /// Finds nameHandle in logCount with a bad-character skip search scanning from index 0 up
        /// to logCount.Length. It returns the index where the match starts, or -1.
        /// </summary>
        private int FreeFile(byte[] logCount, int activeCaption, int keywordsInitialized, string nameHandle) {
            int j;

            // Bytes that do not occur in the pattern allow a shift of the full pattern length.
            for (int i = 0; i < 256; i++) {
                idInitialized[i] = nameHandle.Length;
            }

            // For a pattern character, the shift is its distance from the pattern's end; the last
            // occurrence wins. In "ab", 'a' gets 1 and 'b' gets 0.
            for (int i = 1; i <= nameHandle.Length; i++) {
                idInitialized[(int) nameHandle[i - 1]] = nameHandle.Length - i;
            }

            int m = nameHandle.Length;
            int n = logCount.Length;
            j = m;
            // Compares from the pattern's end backwards. Searching "xab" for "ab": 'a' fails
            // against 'b' and shifts by 1, then 'b' and 'a' match, leaving j = 1.
            for (int i = j; ; ) {
                if (logCount[j - 1] == nameHandle[i - 1]) {
                    j--;
                    i--;
                }
                else {
                    // Shifts by the larger of the distance already compared and the skip-table
                    // value, so every mismatch makes progress.
                    if (m - i + 1 > idInitialized[(int) logCount[j - 1]]) {
                        j += m - i + 1;
                    }
                    else {
                        j += idInitialized[(int) logCount[j - 1]];
                    }

                    i = m;
                }

                // When i falls below 1, the whole pattern has matched and j is the start index; j
                // past n means no match is possible.
                if (i < 1 || j > n) {
                    break;
                }
            }

            // A match at exactly j == n is also reported as -1.
            if (j >= n) {
                return -1;
            }

            return j;
        }

        /// <summary>
        /// Reads one token separated by spaces, CR or LF into nameHandle. It returns the position
        /// just after the token and sets lineID to the number of bytes stored, which is at most
        /// nameHandle.Length.
        /// </summary>
        private int GenerateProcess(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, out int lineID) {
            int i = 0;

            // Leading blanks are skipped first, so a position on a separator still yields the next
            // token.
            for (; activeCaption < keywordsInitialized; activeCaption++) {
                if (!(logCount[activeCaption] == 32 || logCount[activeCaption] == 13 || logCount[activeCaption] == 10)) {
                    break;
                }
            }

            // Bytes past the buffer's capacity are consumed but not stored, so the returned
            // position is always after the whole token.
            for (; activeCaption < keywordsInitialized; activeCaption++) {
                if (logCount[activeCaption] == 32 || logCount[activeCaption] == 13 || logCount[activeCaption] == 10) {
                    break;
                }
                else if (i < nameHandle.Length) {
                    nameHandle[i] = logCount[activeCaption];
                    i++;
                }
            }

            // A count of 0 means the range ended before any non-blank byte.
            lineID = i;
            return activeCaption;
        }

        /// <summary>
        /// Reads a token the same way as GenerateProcess, then converts its bytes as decimal digits
        /// into lineID, with no sign or validity checks.
        /// </summary>
        private int ReduceAction(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, out int lineID) {
            int i = 0;

            for (; activeCaption < keywordsInitialized && (logCount[activeCaption] == 32 || logCount[activeCaption] == 13 || logCount[activeCaption] == 10); activeCaption++) {
            }

            for (; activeCaption < keywordsInitialized && logCount[activeCaption] != 32 && logCount[activeCaption] != 13 && logCount[activeCaption] != 10; activeCaption++) {
                if (i < nameHandle.Length) {
                    nameHandle[i] = logCount[activeCaption];
                    i++;
                }
            }

            lineID = 0;

            // Digits are weighted from the last byte: "123" gives 3·1 + 2·10 + 1·100 = 123; an
            // empty token gives 0.
            i--;
            int weight = 1;
            for (; i >= 0; i--) {
                lineID += (nameHandle[i] - 48) * weight;
                weight *= 10;
            }

            return activeCaption;
        }

        /// <summary>
        /// Reads a bracketed list of numbers. It skips blanks and an optional opening char, then
        /// parses tokens until one contains the closing char. For "[0.001 0 0 0.001 0 0]" the last
        /// token "0]" is cut to "0", giving six values.
        /// </summary>
        private double[] EnableXmlFile(byte[] logCount, int activeCaption, int keywordsInitialized, char nameHandle, char lineID) {
            List<double> readedNumbers = new List<double>();

            for (; activeCaption < keywordsInitialized && (logCount[activeCaption] == 32 || logCount[activeCaption] == 13 || logCount[activeCaption] == 10); activeCaption++) {
            }

            if (activeCaption < keywordsInitialized) {
                // The opening char is optional, so a list written without it is still read.
                if (logCount[activeCaption] == nameHandle) {
                    activeCaption++;
                }

                int readed = 0;
                double readedNumber = 0;
                bool exit = false;
                do {
                    // Tokens go into the shared buffer this.logCount, not the byte array argument
                    // of the same name.
                    activeCaption = GenerateProcess(logCount, activeCaption, keywordsInitialized, this.logCount, out readed);
                    // A token that reaches the end of the range is not parsed, so a list cut off
                    // at the buffer's end loses its last number.
                    if (readed == 0 || activeCaption >= keywordsInitialized) {
                        break;
                    }

                    // Only the part before the closing char is parsed; a token that is just the
                    // closing char ends the list without adding a value.
                    int close = Array.IndexOf(this.logCount, (byte)lineID, 0, readed);
                    if (close >= 0) {
                        readed = close;
                        if (readed == 0) {
                            break;
                        }
                        exit = true;
                    }

                    // A token that fails to parse still adds 0, because TryParse sets the result
                    // to 0.
                    double.TryParse(Encoding.UTF8.GetString(this.logCount, 0, readed), NumberStyles.Float, CultureInfo.InvariantCulture, out readedNumber);
                    readedNumbers.Add(readedNumber);

                } while (!exit);
            }

            return readedNumbers.ToArray();
        }

        /// <summary>
        /// True only when the token's length equals the string's length and every byte equals the
        /// matching char.
        /// </summary>
        private bool ClearDisk(byte[] logCount, int activeCaption, string keywordsInitialized) {
            if (activeCaption != keywordsInitialized.Length) {
                return false;
            }

            for (int i = 0; i < activeCaption; i++) {
                if (logCount[i] != keywordsInitialized[i]) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the plain header in three independent searches: the matrix, the box and the
        /// encoding. A marker that is not found leaves the earlier value in place.
        /// </summary>
        private void CheckDevice(byte[] logCount, int activeCaption) {
            int readed = 0;
            int position = 0;

            // The number list starts right after the marker, found by adding the marker's length
            // to its start index.
            int nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44743));
            if (nameFilter != -1) {
                double[] numbers = EnableXmlFile(logCount, nameFilter + ToolbarScope.AttachSelection(44743).Length, activeCaption, '[', ']');
                // Fewer than six numbers leave queryMap as it was.
                if (numbers.Length >= 6) {
                    queryMap = new MivaFen.Graphics.PdfMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]);
                }
            }

            nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44766));
            if (nameFilter != -1) {
                int bboxStart = nameFilter + ToolbarScope.AttachSelection(44766).Length;
                while (bboxStart < activeCaption && (logCount[bboxStart] == 32 || logCount[bboxStart] == 13 || logCount[bboxStart] == 10)) {
                    bboxStart++;
                }
                // The box list may use braces or brackets, so the first non-blank byte decides
                // which pair of chars EnableXmlFile looks for.
                bool braces = bboxStart < activeCaption && logCount[bboxStart] == '{';
                double[] numbers = EnableXmlFile(logCount, bboxStart, activeCaption, braces ? '{' : '[', braces ? '}' : ']');
                if (numbers.Length >= 4) {
                    uriInitialized = new MivaFen.Rendering.Core.BoundingBox(numbers[0], numbers[1], numbers[2], numbers[3]);
                }
            }

            // The token after the encoding marker is either a fixed marker, which keeps the
            // defaults, or a count; only a count above zero starts reading overrides.
            nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44785));
            if (nameFilter != -1) {
                position = GenerateProcess(logCount, nameFilter + ToolbarScope.AttachSelection(44785).Length, activeCaption, this.logCount, out readed);
                bool found = false;
                int state = -1;

                bool codeValid = false;
                int tagCode = 0;

                valuesEnabled = ClearDisk(this.logCount, readed, ToolbarScope.AttachSelection(44804));
                if (!valuesEnabled) {
                    string code;
                    int elementsInEncoding = 0;
                    int.TryParse(Encoding.UTF8.GetString(this.logCount, 0, readed), NumberStyles.Float, CultureInfo.InvariantCulture, out elementsInEncoding);
                    if (elementsInEncoding > 0) {
                        // A three-state scan. A marker token sets state 1, a following integer
                        // sets state 2 with tagCode, and the next token supplies the name. Any
                        // other order goes back to waiting for the marker.
                        do {
                            position = GenerateProcess(logCount, position, activeCaption, this.logCount, out readed);
                            if (readed == 0 || position >= activeCaption) {
                                break;
                            }

                            // The marker check comes first, so a marker token always restarts the
                            // sequence, even in state 1 or 2.
                            found = ClearDisk(this.logCount, readed, ToolbarScope.AttachSelection(44837));
                            if (found) {
                                state = 1;
                            }
                            else if (state == 1) {
                                // If this token is not an integer, state stays 1 and the next
                                // token is tried as the code.
                                codeValid = int.TryParse(Encoding.UTF8.GetString(this.logCount, 0, readed), NumberStyles.Float, CultureInfo.InvariantCulture, out tagCode);
                                if (codeValid) {
                                    state = 2;
                                }
                            }
                            else if (state == 2) {
                                // The name's first byte, normally a leading slash, is dropped
                                // before it is stored in both tables.
                                code = Encoding.UTF8.GetString(this.logCount, 0, readed);
                                // Codes outside the table bounds are read but discarded.
                                if (tagCode >= 0 && tagCode < this.idAvailable.Length && tagCode < addressInitialized.Length) {
                                    this.idAvailable[tagCode] = code.Substring(1);
                                    addressInitialized[tagCode] = code.Substring(1);
                                }
                                state = -1;
                            }
                            else if (ClearDisk(this.logCount, readed, ToolbarScope.AttachSelection(44844))) {
                                break;
                            }
                        } while (true);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the lead-byte count used when decrypting entries. If the marker is missing, the
        /// default of 4 stays.
        /// </summary>
        private void InsertPartition(byte[] logCount, int activeCaption) {
            int nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44861));
            if (nameFilter == -1) {
                return;
            }

            // The value token is expected six bytes past the match start; GenerateProcess then
            // skips any blanks.
            nameFilter += 6;
            int readed = 0;

            int count = GenerateProcess(logCount, nameFilter, activeCaption, this.logCount, out readed);
            if (readed > 0) {
                // A token that fails to parse sets dataLength to 0, so entries would then be
                // decrypted without dropping any lead bytes.
                int.TryParse(Encoding.UTF8.GetString(this.logCount, 0, readed), NumberStyles.Float, CultureInfo.InvariantCulture, out dataLength);
            }
        }

        /// <summary>
        /// Reads the numbered entries. After the marker comes an entry count, then tokens are
        /// skipped up to the first entry marker, and then ResolveTeltanex is called once per
        /// counted entry.
        /// </summary>
        private void FormatActivity(byte[] logCount, int activeCaption) {
            int nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44874));
            if (nameFilter == -1) {
                return;
            }

            nameFilter += 6;
            int readed = 0;

            // The count is parsed digit by digit, so a non-numeric token gives an unpredictable
            // count.
            nameFilter = ReduceAction(logCount, nameFilter, activeCaption, this.logCount, out readed);

            int labelCount = 0;
            bool found = false;
            // Stops at the first entry marker, or at the end of the data if no marker is found.
            do {
                nameFilter = GenerateProcess(logCount, nameFilter, activeCaption, this.logCount, out labelCount);
                if (labelCount == 0 || nameFilter >= activeCaption) {
                    break;
                }

                found = ClearDisk(this.logCount, labelCount, ToolbarScope.AttachSelection(44837));
            } while (!found);

            if (found) {
                // Moves back three bytes so the next token read starts at or within the marker
                // just matched, because each ResolveTeltanex call first requires that marker.
                nameFilter -= 3;
                for (int i = 0; i < readed; i++) {
                    ResolveTeltanex(logCount, activeCaption, ref nameFilter);
                }
            }
        }

        /// <summary>
        /// Reads one numbered entry: the marker, the code, the byte count, a separator token, one
        /// separator byte, and then the encrypted bytes. The position ends at the next CR or LF,
        /// ready for the next entry.
        /// </summary>
        private void ResolveTeltanex(byte[] logCount, int activeCaption, ref int keywordsInitialized) {
            int readed = 0;
            keywordsInitialized = GenerateProcess(logCount, keywordsInitialized, activeCaption, this.logCount, out readed);
            if (readed == 0 || keywordsInitialized >= activeCaption) {
                return;
            }

            // If the marker is missing, this entry is abandoned, but the position has already
            // moved past the token.
            bool found = ClearDisk(this.logCount, readed, ToolbarScope.AttachSelection(44837));
            if (!found) {
                return;
            }

            int code = 0;

            // The code becomes the key in keywordsCollection, so a repeated code replaces the
            // earlier entry.
            keywordsInitialized = ReduceAction(logCount, keywordsInitialized, activeCaption, this.logCount, out code);
            if (code >= 0) {
                int dataCount = 0;

                // Entries with a byte count of 0 store nothing.
                keywordsInitialized = ReduceAction(logCount, keywordsInitialized, activeCaption, this.logCount, out dataCount);
                if (dataCount > 0) {
                    // The separator token itself is discarded; only its position matters.
                    keywordsInitialized = GenerateProcess(logCount, keywordsInitialized, activeCaption, this.logCount, out readed);
                    // Steps over the single byte after the separator, so the data starts right
                    // after it.
                    keywordsInitialized++;

                    // Each entry is decrypted with seed 4330 and loses its first dataLength bytes;
                    // count 20 with dataLength 4 stores 16 bytes.
                    byte[] buffer = ChangeBitmap(logCount, keywordsInitialized, dataCount, 4330, dataLength);
                    keywordsCollection[code] = buffer;
                    // Computed in long and limited to the range end, so a huge count cannot
                    // overflow or run past the data.
                    keywordsInitialized = (int) Math.Min((long) keywordsInitialized + dataCount, activeCaption);
                    // Skips whatever follows the data up to the line break.
                    for (; keywordsInitialized < activeCaption && logCount[keywordsInitialized] != 10 && logCount[keywordsInitialized] != 13;) {
                        keywordsInitialized++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the named entries. After the marker comes a count, then the position moves to the
        /// first slash, and AddClient is called once per counted entry.
        /// </summary>
        private void UncheckTextFile(byte[] logCount, int activeCaption) {
            int nameFilter = FreeFile(logCount, 0, activeCaption, ToolbarScope.AttachSelection(44887));
            if (nameFilter == -1) {
                return;
            }

            // The count token is expected twelve bytes past the match start.
            nameFilter += 12;
            int readed = 0;

            nameFilter = ReduceAction(logCount, nameFilter, activeCaption, this.logCount, out readed);

            // Entries start with a slash (byte 47), so everything before the first one is skipped.
            for (; nameFilter < activeCaption && logCount[nameFilter] != 47 /*slash*/; nameFilter++) {
            }

            // Each call leaves the position on the next slash; if an entry is malformed, the
            // following calls return at once.
            for (int i = 0; i < readed; i++) {
                AddClient(logCount, activeCaption, ref nameFilter);
            }
        }

        /// <summary>
        /// Reads one named entry: the slash-prefixed name, the byte count, a separator token, one
        /// separator byte, and then the encrypted bytes. The position ends on the next entry's
        /// slash.
        /// </summary>
        private void AddClient(byte[] logCount, int activeCaption, ref int keywordsInitialized) {
            // Does nothing unless the position sits on a slash, so once the entries run out the
            // remaining calls are harmless.
            if (keywordsInitialized >= logCount.Length || logCount[keywordsInitialized] != 47 /*slash*/) {
                return;
            }

            int readed = 0;

            keywordsInitialized = GenerateProcess(logCount, keywordsInitialized, activeCaption, this.logCount, out readed);

            string identifier = Encoding.UTF8.GetString(this.logCount, 0, readed);
            // The slash is removed so keys match the stripped names stored by CheckDevice.
            identifier = identifier.Substring(1);

            int dataCount = 0;

            keywordsInitialized = ReduceAction(logCount, keywordsInitialized, activeCaption, this.logCount, out dataCount);
            keywordsInitialized = GenerateProcess(logCount, keywordsInitialized, activeCaption, this.logCount, out readed);

            // Steps over the single byte after the separator, so the data starts right after it.
            keywordsInitialized++;

            // Uses the same seed and lead-byte count as the numbered entries in ResolveTeltanex.
            byte[] buffer = ChangeBitmap(logCount, keywordsInitialized, dataCount, 4330, dataLength);
            lastUserData[identifier] = buffer;
            // A negative count is treated as 0 here, and the position never goes past the range
            // end.
            keywordsInitialized = (int) Math.Min((long) keywordsInitialized + Math.Max(dataCount, 0), activeCaption);
            // Consumes the token that follows the data before the blanks are skipped.
            keywordsInitialized = GenerateProcess(logCount, keywordsInitialized, activeCaption, this.logCount, out readed);

            // Blanks are skipped so the next AddClient call starts exactly on the next slash.
            for (; keywordsInitialized < activeCaption && (logCount[keywordsInitialized] == 32 || logCount[keywordsInitialized] == 13 || logCount[keywordsInitialized] == 10);) {
                keywordsInitialized++;
            }
        }
    }
}
