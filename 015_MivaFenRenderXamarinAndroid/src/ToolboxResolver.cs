/*
 * Reads a font program from a seekable stream in two parts, a clear-text header and a section
 * decrypted with a running-key cipher, and turns both into lookup tables for drawing glyphs.
 * CheckCommand drives the whole load: CopyNetwork reads the header up to a marker, EditMenu reads
 * the rest, and ReplacePlugin decrypts it. CopyActivity then pulls a matrix, a box and
 * code-to-name entries from the header, while TogglePath, LoadOutline and OrderDevice pull a skip
 * count, numbered entries and named entries from the decrypted part, each entry decrypted again
 * with its own seed. The tokenizers AllocateFunction and GenerateStub write into the 1024-byte
 * scratch field keywordsInstance, so a token must be used or copied before the next one is read.
 * SortStream, OrderConnection and EditContext return null until CheckCommand has filled the
 * dictionaries, and OrderStub is a separate static check of a stream's first bytes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Members such as versionList, rootId, DeployXmlFile, propStore, dataToken and
    /// keywordsAvailable come from PaneEditor; this class assigns several of them during
    /// CheckCommand and reads versionList for name lookups.
    /// </summary>
    internal class ToolboxResolver : PaneEditor
    {
        /// <summary>
        /// True when the token after the header key ListDevice(44785) equals ListDevice(44804); in
        /// that case CopyActivity leaves both code-to-name tables at their defaults.
        /// </summary>
        private bool outputHandle;
        /// <summary>
        /// Starts as a default PdfMatrix and is replaced only when CopyActivity finds at least six
        /// numbers; CheckCommand turns its M11 into propStore.
        /// </summary>
        private PdfMatrix propStoreAvailable;
        /// <summary>
        /// Shared scratch buffer for tokens read by AllocateFunction and GenerateStub; a token
        /// longer than 1024 bytes keeps only its first 1024 bytes. Parameters with the same name
        /// shadow it, so methods reach it as this.keywordsInstance.
        /// </summary>
        private byte[] keywordsInstance;
        /// <summary>
        /// Second 256-entry code-to-name table, read by OrderConnection; CopyActivity writes the
        /// same custom entries here as into childWindow.
        /// </summary>
        private string[] previousCategory;
        /// <summary>
        /// First 256-entry code-to-name table, exposed through JoinPane.
        /// </summary>
        private string[] childWindow;
        /// <summary>
        /// Number of leading bytes ReplacePlugin drops from each decrypted entry; 4 unless
        /// TogglePath reads another value, so it must be set before LoadOutline and OrderDevice
        /// run.
        /// </summary>
        private int windowDisposed;
        /// <summary>
        /// Skip table for AddDisk, indexed by byte value and rebuilt on every search.
        /// </summary>
        private int[] timerToken;
        /// <summary>
        /// Decrypted entries keyed by the number read in EditConfig; a later entry with the same
        /// number overwrites an earlier one.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, byte[]> dataSet;
        /// <summary>
        /// Decrypted entries keyed by name from RebuildDirectory, with the first character of each
        /// name removed; read by SortStream and OrderConnection.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, byte[]> parentManager;
        /// <summary>
        /// Holds a single encoding record once CheckCommand has run; null before that.
        /// </summary>
        private OtfEncodingRecordTable[] previousReason;
        /// <summary>
        /// Both name tables are built here, so JoinPane and the code lookups work before any font
        /// is loaded; CheckCommand later overwrites entries.
        /// </summary>
        internal ToolboxResolver()
        {
            propStoreAvailable = new PdfMatrix();
            keywordsInstance = new byte[1024];
            timerToken = new int[256];
            windowDisposed = 4;
            dataSet = new System.Collections.Generic.Dictionary<int, byte[]>();
            parentManager = new System.Collections.Generic.Dictionary<string, byte[]>();
            rootId = PackageStack.valuesID;
            CopyWindow();
            ExtractActivity();
        }

        /// <summary>
        /// Reports the flag set in CopyActivity; false until CheckCommand runs.
        /// </summary>
        internal bool RebuildResource
        {
            get
            {
                return outputHandle;
            }
        }
        internal override string[] JoinPane { get { return childWindow; } }
        /// <summary>
        /// Returns null until CheckCommand has created the record array.
        /// </summary>
        internal override OtfEncodingRecordTable[] ShowPath { get { return previousReason; } }

        /// <summary>
        /// Reads up to 24 bytes, decodes them as UTF-8 and returns true if either of two marker
        /// strings occurs in them. The stream is not rewound, so a caller that goes on to load the
        /// font must reset its position.
        /// </summary>
        internal static bool OrderStub(System.IO.Stream keywordsInstance)
        {
            byte[] prefix = new byte[24];

            // The count read is not checked; on a shorter stream the unread tail of prefix stays
            // zero and is decoded as well.
            int readBytes = keywordsInstance.Read(prefix, 0, prefix.Length);

            string prefixStr = Encoding.UTF8.GetString(prefix, 0, prefix.Length);

            if (prefixStr.IndexOf(PaneStream.ListDevice(44663)) != -1 || prefixStr.IndexOf(PaneStream.ListDevice(44684)) != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills childWindow with one default name for all 256 codes, then overrides the codes
        /// listed below; codes with no assignment, such as 127 through 160, keep the default.
        /// </summary>
        private void CopyWindow()
        {
            childWindow = new string[256];
            for (int i = 0; i < childWindow.Length; i++)
            {
                childWindow[i] = PaneStream.ListDevice(30907);
            }
            childWindow[32] = PaneStream.ListDevice(30922);
            childWindow[33] = PaneStream.ListDevice(30933);
            childWindow[34] = PaneStream.ListDevice(30946);
            childWindow[35] = PaneStream.ListDevice(30963);
            childWindow[36] = PaneStream.ListDevice(30984);
            childWindow[37] = PaneStream.ListDevice(30997);
            childWindow[38] = PaneStream.ListDevice(31012);
            childWindow[39] = PaneStream.ListDevice(31031);
            childWindow[40] = PaneStream.ListDevice(31052);
            childWindow[41] = PaneStream.ListDevice(31071);
            childWindow[42] = PaneStream.ListDevice(31092);
            childWindow[43] = PaneStream.ListDevice(31109);
            childWindow[44] = PaneStream.ListDevice(31118);
            childWindow[45] = PaneStream.ListDevice(31129);
            childWindow[46] = PaneStream.ListDevice(31142);
            childWindow[47] = PaneStream.ListDevice(31155);
            childWindow[48] = PaneStream.ListDevice(31166);
            childWindow[49] = PaneStream.ListDevice(31175);
            childWindow[50] = PaneStream.ListDevice(31182);
            childWindow[51] = PaneStream.ListDevice(31189);
            childWindow[52] = PaneStream.ListDevice(31200);
            childWindow[53] = PaneStream.ListDevice(31209);
            childWindow[54] = PaneStream.ListDevice(31218);
            childWindow[55] = PaneStream.ListDevice(31225);
            childWindow[56] = PaneStream.ListDevice(31236);
            childWindow[57] = PaneStream.ListDevice(31247);
            childWindow[58] = PaneStream.ListDevice(31256);
            childWindow[59] = PaneStream.ListDevice(31267);
            childWindow[60] = PaneStream.ListDevice(31286);
            childWindow[61] = PaneStream.ListDevice(31295);
            childWindow[62] = PaneStream.ListDevice(31306);
            childWindow[63] = PaneStream.ListDevice(31321);
            childWindow[64] = PaneStream.ListDevice(31338);
            childWindow[65] = PaneStream.ListDevice(31343);
            childWindow[66] = PaneStream.ListDevice(31346);
            childWindow[67] = PaneStream.ListDevice(31349);
            childWindow[68] = PaneStream.ListDevice(31352);
            childWindow[69] = PaneStream.ListDevice(31355);
            childWindow[70] = PaneStream.ListDevice(31358);
            childWindow[71] = PaneStream.ListDevice(31361);
            childWindow[72] = PaneStream.ListDevice(166);
            childWindow[73] = PaneStream.ListDevice(31364);
            childWindow[74] = PaneStream.ListDevice(31367);
            childWindow[75] = PaneStream.ListDevice(31370);
            childWindow[76] = PaneStream.ListDevice(31373);
            childWindow[77] = PaneStream.ListDevice(31376);
            childWindow[78] = PaneStream.ListDevice(31379);
            childWindow[79] = PaneStream.ListDevice(31382);
            childWindow[80] = PaneStream.ListDevice(31385);
            childWindow[81] = PaneStream.ListDevice(31388);
            childWindow[82] = PaneStream.ListDevice(31391);
            childWindow[83] = PaneStream.ListDevice(31394);
            childWindow[84] = PaneStream.ListDevice(31397);
            childWindow[85] = PaneStream.ListDevice(31400);
            childWindow[86] = PaneStream.ListDevice(163);
            childWindow[87] = PaneStream.ListDevice(31403);
            childWindow[88] = PaneStream.ListDevice(31406);
            childWindow[89] = PaneStream.ListDevice(31409);
            childWindow[90] = PaneStream.ListDevice(31412);
            childWindow[91] = PaneStream.ListDevice(31415);
            childWindow[92] = PaneStream.ListDevice(31438);
            childWindow[93] = PaneStream.ListDevice(31457);
            childWindow[94] = PaneStream.ListDevice(31482);
            childWindow[95] = PaneStream.ListDevice(31505);
            childWindow[96] = PaneStream.ListDevice(31526);
            childWindow[97] = PaneStream.ListDevice(31545);
            childWindow[98] = PaneStream.ListDevice(31548);
            childWindow[99] = PaneStream.ListDevice(31551);
            childWindow[100] = PaneStream.ListDevice(31554);
            childWindow[101] = PaneStream.ListDevice(31557);
            childWindow[102] = PaneStream.ListDevice(31560);
            childWindow[103] = PaneStream.ListDevice(31563);
            childWindow[104] = PaneStream.ListDevice(31566);
            childWindow[105] = PaneStream.ListDevice(31569);
            childWindow[106] = PaneStream.ListDevice(31572);
            childWindow[107] = PaneStream.ListDevice(31575);
            childWindow[108] = PaneStream.ListDevice(31578);
            childWindow[109] = PaneStream.ListDevice(31581);
            childWindow[110] = PaneStream.ListDevice(31584);
            childWindow[111] = PaneStream.ListDevice(31587);
            childWindow[112] = PaneStream.ListDevice(31590);
            childWindow[113] = PaneStream.ListDevice(31593);
            childWindow[114] = PaneStream.ListDevice(31596);
            childWindow[115] = PaneStream.ListDevice(31599);
            childWindow[116] = PaneStream.ListDevice(31602);
            childWindow[117] = PaneStream.ListDevice(31605);
            childWindow[118] = PaneStream.ListDevice(31608);
            childWindow[119] = PaneStream.ListDevice(31611);
            childWindow[120] = PaneStream.ListDevice(31614);
            childWindow[121] = PaneStream.ListDevice(31617);
            childWindow[122] = PaneStream.ListDevice(31620);
            childWindow[123] = PaneStream.ListDevice(31623);
            childWindow[124] = PaneStream.ListDevice(31642);
            childWindow[125] = PaneStream.ListDevice(31649);
            childWindow[126] = PaneStream.ListDevice(31670);
            childWindow[161] = PaneStream.ListDevice(31691);
            childWindow[162] = PaneStream.ListDevice(31712);
            childWindow[163] = PaneStream.ListDevice(31721);
            childWindow[164] = PaneStream.ListDevice(31738);
            childWindow[165] = PaneStream.ListDevice(31755);
            childWindow[166] = PaneStream.ListDevice(31762);
            childWindow[167] = PaneStream.ListDevice(31775);
            childWindow[168] = PaneStream.ListDevice(44713);
            childWindow[169] = PaneStream.ListDevice(31807);
            childWindow[170] = PaneStream.ListDevice(31830);
            childWindow[171] = PaneStream.ListDevice(31855);
            childWindow[172] = PaneStream.ListDevice(31882);
            childWindow[173] = PaneStream.ListDevice(31909);
            childWindow[174] = PaneStream.ListDevice(31938);
            childWindow[175] = PaneStream.ListDevice(31943);
            childWindow[177] = PaneStream.ListDevice(31948);
            childWindow[178] = PaneStream.ListDevice(31961);
            childWindow[179] = PaneStream.ListDevice(31974);
            childWindow[180] = PaneStream.ListDevice(31993);
            childWindow[182] = PaneStream.ListDevice(32022);
            childWindow[183] = PaneStream.ListDevice(32041);
            childWindow[184] = PaneStream.ListDevice(32054);
            childWindow[185] = PaneStream.ListDevice(32083);
            childWindow[186] = PaneStream.ListDevice(32108);
            childWindow[187] = PaneStream.ListDevice(32135);
            childWindow[188] = PaneStream.ListDevice(32164);
            childWindow[189] = PaneStream.ListDevice(32181);
            childWindow[191] = PaneStream.ListDevice(32204);
            childWindow[193] = PaneStream.ListDevice(32229);
            childWindow[194] = PaneStream.ListDevice(32240);
            childWindow[195] = PaneStream.ListDevice(32251);
            childWindow[196] = PaneStream.ListDevice(32272);
            childWindow[197] = PaneStream.ListDevice(32283);
            childWindow[198] = PaneStream.ListDevice(32296);
            childWindow[199] = PaneStream.ListDevice(32307);
            childWindow[200] = PaneStream.ListDevice(32326);
            childWindow[202] = PaneStream.ListDevice(32343);
            childWindow[203] = PaneStream.ListDevice(32352);
            childWindow[205] = PaneStream.ListDevice(32367);
            childWindow[206] = PaneStream.ListDevice(32392);
            childWindow[207] = PaneStream.ListDevice(32405);
            childWindow[208] = PaneStream.ListDevice(32416);
            childWindow[225] = PaneStream.ListDevice(32429);
            childWindow[227] = PaneStream.ListDevice(32434);
            childWindow[232] = PaneStream.ListDevice(32457);
            childWindow[233] = PaneStream.ListDevice(32470);
            childWindow[234] = PaneStream.ListDevice(32483);
            childWindow[235] = PaneStream.ListDevice(32488);
            childWindow[241] = PaneStream.ListDevice(32513);
            childWindow[245] = PaneStream.ListDevice(32518);
            childWindow[248] = PaneStream.ListDevice(32535);
            childWindow[249] = PaneStream.ListDevice(32548);
            childWindow[250] = PaneStream.ListDevice(32561);
            childWindow[251] = PaneStream.ListDevice(32566);
        }

        /// <summary>
        /// Builds previousCategory with the same assignments as CopyWindow, so the two tables start
        /// equal; a change to one list has to be repeated in the other to keep them in step.
        /// </summary>
        private void ExtractActivity()
        {
            previousCategory = new string[256];
            for (int i = 0; i < previousCategory.Length; i++)
            {
                previousCategory[i] = PaneStream.ListDevice(30907);
            }
            previousCategory[32] = PaneStream.ListDevice(30922);
            previousCategory[33] = PaneStream.ListDevice(30933);
            previousCategory[34] = PaneStream.ListDevice(30946);
            previousCategory[35] = PaneStream.ListDevice(30963);
            previousCategory[36] = PaneStream.ListDevice(30984);
            previousCategory[37] = PaneStream.ListDevice(30997);
            previousCategory[38] = PaneStream.ListDevice(31012);
            previousCategory[39] = PaneStream.ListDevice(31031);
            previousCategory[40] = PaneStream.ListDevice(31052);
            previousCategory[41] = PaneStream.ListDevice(31071);
            previousCategory[42] = PaneStream.ListDevice(31092);
            previousCategory[43] = PaneStream.ListDevice(31109);
            previousCategory[44] = PaneStream.ListDevice(31118);
            previousCategory[45] = PaneStream.ListDevice(31129);
            previousCategory[46] = PaneStream.ListDevice(31142);
            previousCategory[47] = PaneStream.ListDevice(31155);
            previousCategory[48] = PaneStream.ListDevice(31166);
            previousCategory[49] = PaneStream.ListDevice(31175);
            previousCategory[50] = PaneStream.ListDevice(31182);
            previousCategory[51] = PaneStream.ListDevice(31189);
            previousCategory[52] = PaneStream.ListDevice(31200);
            previousCategory[53] = PaneStream.ListDevice(31209);
            previousCategory[54] = PaneStream.ListDevice(31218);
            previousCategory[55] = PaneStream.ListDevice(31225);
            previousCategory[56] = PaneStream.ListDevice(31236);
            previousCategory[57] = PaneStream.ListDevice(31247);
            previousCategory[58] = PaneStream.ListDevice(31256);
            previousCategory[59] = PaneStream.ListDevice(31267);
            previousCategory[60] = PaneStream.ListDevice(31286);
            previousCategory[61] = PaneStream.ListDevice(31295);
            previousCategory[62] = PaneStream.ListDevice(31306);
            previousCategory[63] = PaneStream.ListDevice(31321);
            previousCategory[64] = PaneStream.ListDevice(31338);
            previousCategory[65] = PaneStream.ListDevice(31343);
            previousCategory[66] = PaneStream.ListDevice(31346);
            previousCategory[67] = PaneStream.ListDevice(31349);
            previousCategory[68] = PaneStream.ListDevice(31352);
            previousCategory[69] = PaneStream.ListDevice(31355);
            previousCategory[70] = PaneStream.ListDevice(31358);
            previousCategory[71] = PaneStream.ListDevice(31361);
            previousCategory[72] = PaneStream.ListDevice(166);
            previousCategory[73] = PaneStream.ListDevice(31364);
            previousCategory[74] = PaneStream.ListDevice(31367);
            previousCategory[75] = PaneStream.ListDevice(31370);
            previousCategory[76] = PaneStream.ListDevice(31373);
            previousCategory[77] = PaneStream.ListDevice(31376);
            previousCategory[78] = PaneStream.ListDevice(31379);
            previousCategory[79] = PaneStream.ListDevice(31382);
            previousCategory[80] = PaneStream.ListDevice(31385);
            previousCategory[81] = PaneStream.ListDevice(31388);
            previousCategory[82] = PaneStream.ListDevice(31391);
            previousCategory[83] = PaneStream.ListDevice(31394);
            previousCategory[84] = PaneStream.ListDevice(31397);
            previousCategory[85] = PaneStream.ListDevice(31400);
            previousCategory[86] = PaneStream.ListDevice(163);
            previousCategory[87] = PaneStream.ListDevice(31403);
            previousCategory[88] = PaneStream.ListDevice(31406);
            previousCategory[89] = PaneStream.ListDevice(31409);
            previousCategory[90] = PaneStream.ListDevice(31412);
            previousCategory[91] = PaneStream.ListDevice(31415);
            previousCategory[92] = PaneStream.ListDevice(31438);
            previousCategory[93] = PaneStream.ListDevice(31457);
            previousCategory[94] = PaneStream.ListDevice(31482);
            previousCategory[95] = PaneStream.ListDevice(31505);
            previousCategory[96] = PaneStream.ListDevice(31526);
            previousCategory[97] = PaneStream.ListDevice(31545);
            previousCategory[98] = PaneStream.ListDevice(31548);
            previousCategory[99] = PaneStream.ListDevice(31551);
            previousCategory[100] = PaneStream.ListDevice(31554);
            previousCategory[101] = PaneStream.ListDevice(31557);
            previousCategory[102] = PaneStream.ListDevice(31560);
            previousCategory[103] = PaneStream.ListDevice(31563);
            previousCategory[104] = PaneStream.ListDevice(31566);
            previousCategory[105] = PaneStream.ListDevice(31569);
            previousCategory[106] = PaneStream.ListDevice(31572);
            previousCategory[107] = PaneStream.ListDevice(31575);
            previousCategory[108] = PaneStream.ListDevice(31578);
            previousCategory[109] = PaneStream.ListDevice(31581);
            previousCategory[110] = PaneStream.ListDevice(31584);
            previousCategory[111] = PaneStream.ListDevice(31587);
            previousCategory[112] = PaneStream.ListDevice(31590);
            previousCategory[113] = PaneStream.ListDevice(31593);
            previousCategory[114] = PaneStream.ListDevice(31596);
            previousCategory[115] = PaneStream.ListDevice(31599);
            previousCategory[116] = PaneStream.ListDevice(31602);
            previousCategory[117] = PaneStream.ListDevice(31605);
            previousCategory[118] = PaneStream.ListDevice(31608);
            previousCategory[119] = PaneStream.ListDevice(31611);
            previousCategory[120] = PaneStream.ListDevice(31614);
            previousCategory[121] = PaneStream.ListDevice(31617);
            previousCategory[122] = PaneStream.ListDevice(31620);
            previousCategory[123] = PaneStream.ListDevice(31623);
            previousCategory[124] = PaneStream.ListDevice(31642);
            previousCategory[125] = PaneStream.ListDevice(31649);
            previousCategory[126] = PaneStream.ListDevice(31670);
            previousCategory[161] = PaneStream.ListDevice(31691);
            previousCategory[162] = PaneStream.ListDevice(31712);
            previousCategory[163] = PaneStream.ListDevice(31721);
            previousCategory[164] = PaneStream.ListDevice(31738);
            previousCategory[165] = PaneStream.ListDevice(31755);
            previousCategory[166] = PaneStream.ListDevice(31762);
            previousCategory[167] = PaneStream.ListDevice(31775);
            previousCategory[168] = PaneStream.ListDevice(44713);
            previousCategory[169] = PaneStream.ListDevice(31807);
            previousCategory[170] = PaneStream.ListDevice(31830);
            previousCategory[171] = PaneStream.ListDevice(31855);
            previousCategory[172] = PaneStream.ListDevice(31882);
            previousCategory[173] = PaneStream.ListDevice(31909);
            previousCategory[174] = PaneStream.ListDevice(31938);
            previousCategory[175] = PaneStream.ListDevice(31943);
            previousCategory[177] = PaneStream.ListDevice(31948);
            previousCategory[178] = PaneStream.ListDevice(31961);
            previousCategory[179] = PaneStream.ListDevice(31974);
            previousCategory[180] = PaneStream.ListDevice(31993);
            previousCategory[182] = PaneStream.ListDevice(32022);
            previousCategory[183] = PaneStream.ListDevice(32041);
            previousCategory[184] = PaneStream.ListDevice(32054);
            previousCategory[185] = PaneStream.ListDevice(32083);
            previousCategory[186] = PaneStream.ListDevice(32108);
            previousCategory[187] = PaneStream.ListDevice(32135);
            previousCategory[188] = PaneStream.ListDevice(32164);
            previousCategory[189] = PaneStream.ListDevice(32181);
            previousCategory[191] = PaneStream.ListDevice(32204);
            previousCategory[193] = PaneStream.ListDevice(32229);
            previousCategory[194] = PaneStream.ListDevice(32240);
            previousCategory[195] = PaneStream.ListDevice(32251);
            previousCategory[196] = PaneStream.ListDevice(32272);
            previousCategory[197] = PaneStream.ListDevice(32283);
            previousCategory[198] = PaneStream.ListDevice(32296);
            previousCategory[199] = PaneStream.ListDevice(32307);
            previousCategory[200] = PaneStream.ListDevice(32326);
            previousCategory[202] = PaneStream.ListDevice(32343);
            previousCategory[203] = PaneStream.ListDevice(32352);
            previousCategory[205] = PaneStream.ListDevice(32367);
            previousCategory[206] = PaneStream.ListDevice(32392);
            previousCategory[207] = PaneStream.ListDevice(32405);
            previousCategory[208] = PaneStream.ListDevice(32416);
            previousCategory[225] = PaneStream.ListDevice(32429);
            previousCategory[227] = PaneStream.ListDevice(32434);
            previousCategory[232] = PaneStream.ListDevice(32457);
            previousCategory[233] = PaneStream.ListDevice(32470);
            previousCategory[234] = PaneStream.ListDevice(32483);
            previousCategory[235] = PaneStream.ListDevice(32488);
            previousCategory[241] = PaneStream.ListDevice(32513);
            previousCategory[245] = PaneStream.ListDevice(32518);
            previousCategory[248] = PaneStream.ListDevice(32535);
            previousCategory[249] = PaneStream.ListDevice(32548);
            previousCategory[250] = PaneStream.ListDevice(32561);
            previousCategory[251] = PaneStream.ListDevice(32566);
        }

        /// <summary>
        /// Identity mapping: the code passed in is returned unchanged.
        /// </summary>
        internal override int CloneSymbol(int keywordsInstance)
        {
            return keywordsInstance;
        }

        /// <summary>
        /// Builds a new DockingPaneProvider bound to this resolver on every call and lets it
        /// produce the glyph for the given code and path.
        /// </summary>
        protected override GlyphDefinition NavigateFile(int keywordsInstance, double valuesID, ExtensibleGraphicPath userDataHandle)
        {
            DockingPaneProvider padLocalizationProvider = new DockingPaneProvider(this);
            GlyphDefinition glyph = padLocalizationProvider.RemoveAssistant(keywordsInstance, userDataHandle);

            return glyph;
        }

        /// <summary>
        /// Linear search of the inherited versionList for an entry equal in value to the given
        /// name, returning the first matching index. A name that is not found also yields 0, the
        /// same result as a match at index 0.
        /// </summary>
        internal override int ReduceOptions(string keywordsInstance)
        {
            int cc = 0;
            for (int i = 0; i < versionList.Length; i++)
            {
                if (versionList[i] == keywordsInstance)
                {
                    cc = i;
                    break;
                }
            }
            return cc;
        }

        /// <summary>
        /// Maps a code to a name through versionList, then looks the name up in the entries read by
        /// OrderDevice. Returns null for codes of 256 or more, for a null name, or when no entry
        /// has that name.
        /// </summary>
        internal byte[] SortStream(int keywordsInstance)
        {
            byte[] retrievedBuffer = null;

            if (keywordsInstance < 256)
            {
                string glyphName = versionList[keywordsInstance];

                if (glyphName != null)
                {
                    // TryGetValue leaves retrievedBuffer null when the key is absent, and that
                    // null is what the method returns.
                    bool ppc32 = parentManager.TryGetValue(glyphName, out retrievedBuffer);
                }
            }

            return retrievedBuffer;
        }

        /// <summary>
        /// Same lookup as SortStream, but the code is resolved through previousCategory, which
        /// CopyActivity can rewrite from the header.
        /// </summary>
        internal byte[] OrderConnection(int keywordsInstance)
        {
            byte[] retrievedBuffer = null;

            if (keywordsInstance < 256)
            {
                string glyphName = previousCategory[keywordsInstance];
                if (glyphName != null)
                {
                    bool ppc32 = parentManager.TryGetValue(glyphName, out retrievedBuffer);
                }
            }

            return retrievedBuffer;
        }

        /// <summary>
        /// Returns the entry EditConfig stored under this number, or null if none was read.
        /// </summary>
        internal byte[] EditContext(int keywordsInstance)
        {
            byte[] retrievedBuffer = null;
            bool foundGlyphPointer = dataSet.TryGetValue(keywordsInstance, out retrievedBuffer);
            return retrievedBuffer;
        }

        /// <summary>
        /// Loads a whole font from the stream in a fixed order. The header is read first so the
        /// stream is left at the encrypted part, and the decrypted buffer must exist before the
        /// three readers run. TogglePath must precede LoadOutline and OrderDevice because both
        /// decrypt entries using the skip count it sets.
        /// </summary>
        internal void CheckCommand(System.IO.Stream keywordsInstance)
        {
            // At most 16384 header bytes are kept; if the marker is not found within them, the
            // rest of the header is read as part of the encrypted section.
            byte[] buffer = new byte[0x4000];
            int readByteNumber = CopyNetwork(keywordsInstance, buffer);

            // The encrypted section is read into a fixed 256000-byte buffer; anything past that is
            // not read.
            byte[] tempBuffer = new byte[256000];

            int fontOffset;

            int length = EditMenu(keywordsInstance, tempBuffer);

            fontOffset = 0;
            // A buffer that starts with byte 0x80 followed by 0x01 or 0x02 has six leading bytes
            // skipped before decryption begins.
            if (tempBuffer[0] == 0x80)
            {
                if (tempBuffer[1] == 0x01 || tempBuffer[1] == 0x02)
                {
                    fontOffset = 6;
                }
            }

            // Decrypts from fontOffset with seed 0xD971 and drops the first four plain bytes, so
            // the result is four bytes shorter than the span; from here on length refers to the
            // decrypted buffer.
            tempBuffer = ReplacePlugin(tempBuffer, fontOffset, length, 0xD971, 4);
            length = tempBuffer.Length;

            // Only the header bytes before the marker are parsed here.
            CopyActivity(buffer, readByteNumber);
            TogglePath(tempBuffer, length);
            LoadOutline(tempBuffer, length);

            OrderDevice(tempBuffer, length);

            // The number of named entries read by OrderDevice.
            DeployXmlFile = parentManager.Count;

            if (propStoreAvailable == null)
            {
                propStore = 1000;
            }
            else
            {
                // The reciprocal of the matrix's M11, rounded to the nearest integer; for example,
                // M11 = 0.001 gives 1/0.001 + 0.5 = 1000.5, stored as 1000.
                propStore = (ushort)(1d / propStoreAvailable.M11 + 0.5);
            }

            // One record with platform 3, encoding 1 and Unicode encoding is published both
            // through ShowPath and as keywordsAvailable.
            previousReason = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encTable = new OtfEncodingRecordTable();
            encTable.PlatformID = 3;
            encTable.EncodingID = 1;
            encTable.Encoding = PdfFontEncoding.Unicode;
            previousReason[0] = encTable;
            keywordsAvailable = encTable;
        }

        /// <summary>
        /// Copies bytes one at a time until the buffer is full, the stream ends, or the bytes just
        /// read end with the marker ListDevice(44732). The count returned stops before the final
        /// 'c', so the marker's last byte is consumed from the stream but not counted.
        /// </summary>
        private int CopyNetwork(System.IO.Stream keywordsInstance, byte[] valuesID)
        {
            int readByteNumber = 0;
            while (readByteNumber < valuesID.Length)
            {
                int nextByte = keywordsInstance.ReadByte();
                if (nextByte == -1)
                {
                    break;
                }
                valuesID[readByteNumber] = (byte)nextByte;
                // The backward comparison runs only when the current byte is 'c', the marker's
                // last character, so most bytes cost a single check.
                if (valuesID[readByteNumber] == 'c')
                {
                    string tempStr = PaneStream.ListDevice(44732);
                    int j = 4;
                    int i = readByteNumber;
                    bool found = true;
                    // Compares marker characters at indices 4 down to 0 against the bytes that end
                    // at the current position.
                    for (; i >= 0 && j >= 0; i--, j--)
                    {
                        if (valuesID[i] != tempStr[j])
                        {
                            found = false;
                            break;
                        }
                    }
                    // If the start of the buffer is reached while more than one marker character
                    // is still unchecked, the match is rejected.
                    if (j > 0)
                    {
                        found = false;
                    }
                    if (found)
                    {
                        break;
                    }
                }
                readByteNumber++;
            }

            return readByteNumber;
        }

        /// <summary>
        /// Skips spaces, LF and CR, then backs the stream up one byte so the first non-whitespace
        /// byte is read again. It then reads the rest of the stream up to the buffer's size. The
        /// stream must be seekable because Position and Length are used.
        /// </summary>
        private int EditMenu(System.IO.Stream keywordsInstance, byte[] valuesID)
        {
            int b;
            do
            {
                b = keywordsInstance.ReadByte();
            }
            while (b == (int)' ' || b == (int)'\n' || b == (int)'\r');

            keywordsInstance.Position -= 1;

            // Bytes left in the stream; the read is capped by this and by the buffer length.
            int fontSourceLengthRemains = (int)(keywordsInstance.Length - keywordsInstance.Position);
            int length = keywordsInstance.Read(valuesID, 0, Math.Min(fontSourceLengthRemains, valuesID.Length));

            return length;
        }

        /// <summary>
        /// Decrypts the span that starts at valuesID and has length userDataHandle, using a running
        /// key seeded with logInitialized, and returns it without its first namesPosition bytes. A
        /// negative namesPosition returns a plain copy of the span instead.
        /// </summary>
        private byte[] ReplacePlugin(byte[] keywordsInstance, int valuesID, int userDataHandle, int logInitialized, int namesPosition)
        {
            byte[] b = null;

            // Clamps the length so the span never runs past the end of the array and never drops
            // below 0.
            userDataHandle = Math.Max(0, Math.Min(userDataHandle, keywordsInstance.Length - valuesID));

            if (namesPosition >= 0)
            {
                // The output holds only the bytes after the skipped prefix; for example, a 10-byte
                // span with namesPosition 4 yields 6 bytes.
                b = new byte[Math.Max(0, userDataHandle - namesPosition)];
                int c1 = 52845;
                int c2 = 22719;
                long r = logInitialized;

                for (int i = valuesID; i < valuesID + userDataHandle; i++)
                {
                    if (i - valuesID >= namesPosition)
                    {
                        // Each plain byte is the cipher byte XOR bits 8 to 15 of the key; the cast
                        // to byte drops the higher bits.
                        b[i - valuesID - namesPosition] = (byte)(keywordsInstance[i] ^ (r >> 8));
                    }
                    // The key advances from the cipher byte, not the plain byte, and it also
                    // advances over the skipped prefix. r is a long and is never masked, but bits
                    // 8 to 15 depend only on the low 16 bits of the sum and product, so the output
                    // matches that of a 16-bit key.
                    r = ((keywordsInstance[i] + r) * c1 + c2);
                }
            }
            else
            {
                b = new byte[userDataHandle];
                Buffer.BlockCopy(keywordsInstance, valuesID, b, 0, userDataHandle);
            }

            return b;
        }

        /// <summary>
        /// Finds the first occurrence of the string logInitialized in the byte array by comparing
        /// right to left with a bad-character skip table. It returns the 0-based start index, or -1
        /// if there is no match. The search starts at index 0 and covers the array up to its full
        /// length n.
        /// </summary>
        private int AddDisk(byte[] keywordsInstance, int valuesID, int userDataHandle, string logInitialized)
        {
            int searchTextIndex;
            // A byte value that does not occur in the pattern allows a shift by the full pattern
            // length.
            for (int i = 0; i < 256; i++)
            {
                timerToken[i] = logInitialized.Length;
            }
            // A pattern character at 1-based position i gets the shift length - i, so the last
            // character gets 0; for a repeated character, the later position overwrites the
            // earlier one.
            for (int i = 1; i <= logInitialized.Length; i++)
            {
                timerToken[logInitialized[i - 1]] = logInitialized.Length - i;
            }

            int p = logInitialized.Length;
            int n = keywordsInstance.Length;

            // searchTextIndex is the 1-based text position lined up with pattern position
            // valuesID; the pattern's last character starts under text position p.
            searchTextIndex = p;
            valuesID = searchTextIndex;
            do
            {
                // On a match both positions step back, and when valuesID reaches 0 the whole
                // pattern has matched with searchTextIndex at its 0-based start. For example, with
                // "ab" in "xab", 'a' is first compared with 'b' and the shift is 1 to position 3;
                // then 'b' and 'a' match and the result is 1.
                if (keywordsInstance[searchTextIndex - 1] == logInitialized[valuesID - 1])
                {
                    searchTextIndex--;
                    valuesID--;
                }
                else
                {
                    // Shifts by the larger of the table value for the text byte and the number of
                    // characters already matched plus one, then restarts comparison at the
                    // pattern's end.
                    if (p - valuesID + 1 > timerToken[keywordsInstance[searchTextIndex - 1]])
                    {
                        searchTextIndex += p - valuesID + 1;
                    }
                    else
                    {
                        searchTextIndex += timerToken[keywordsInstance[searchTextIndex - 1]];
                    }
                    valuesID = p;
                }
            }
            while (valuesID >= 1 && searchTextIndex <= n);

            // Running past the end of the text leaves searchTextIndex at or beyond n.
            if (searchTextIndex >= n)
            {
                return -1;
            }
            else
            {
                return searchTextIndex;
            }
        }

        /// <summary>
        /// Reads one token by skipping spaces, CR and LF, then copying bytes up to the next such
        /// byte into logInitialized. It returns the index just after the token and puts the number
        /// of bytes copied in namesPosition, which is 0 when only whitespace remained before
        /// userDataHandle. Tabs are not treated as separators.
        /// </summary>
        private int AllocateFunction(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, out int namesPosition)
        {
            int readOffset = 0;

            while (valuesID < userDataHandle && (keywordsInstance[valuesID] == ' ' || keywordsInstance[valuesID] == '\r' || keywordsInstance[valuesID] == '\n'))
            {
                valuesID++;
            }

            while (valuesID < userDataHandle && keywordsInstance[valuesID] != ' ' && keywordsInstance[valuesID] != '\r' && keywordsInstance[valuesID] != '\n')
            {
                // Bytes past the buffer's capacity are skipped rather than copied, so the index
                // still moves past the whole token.
                if (readOffset < logInitialized.Length)
                {
                    logInitialized[readOffset] = keywordsInstance[valuesID];
                    readOffset++;
                }
                valuesID++;
            }

            namesPosition = readOffset;

            return valuesID;
        }

        /// <summary>
        /// Reads a token as AllocateFunction does and returns its decimal value in namesPosition.
        /// Each character adds (character - '0') times its place value, with no check that it is a
        /// digit, so "123" gives 3 + 20 + 100 = 123 and an empty token gives 0.
        /// </summary>
        private int GenerateStub(byte[] keywordsInstance, int valuesID, int userDataHandle, byte[] logInitialized, out int namesPosition)
        {
            int readOffset = 0;

            while (valuesID < userDataHandle && (keywordsInstance[valuesID] == ' ' || keywordsInstance[valuesID] == '\r' || keywordsInstance[valuesID] == '\n'))
            {
                valuesID++;
            }

            while (valuesID < userDataHandle && keywordsInstance[valuesID] != ' ' && keywordsInstance[valuesID] != '\r' && keywordsInstance[valuesID] != '\n')
            {
                if (readOffset < logInitialized.Length)
                {
                    logInitialized[readOffset] = keywordsInstance[valuesID];
                    readOffset++;
                }
                valuesID++;
            }
            namesPosition = 0;
            readOffset -= 1;
            int dec = 1;

            for (; readOffset >= 0; readOffset--)
            {
                namesPosition += (logInitialized[readOffset] - (int)'0') * dec;
                dec *= 10;
            }

            return valuesID;
        }

        /// <summary>
        /// Reads a list of numbers that starts after optional whitespace and an optional opening
        /// character logInitialized, and ends at a token ending in namesPosition. For "[1 0 0 1 0
        /// 0]" the tokens are "1", "0", "0", "1", "0" and "0]", giving six values.
        /// </summary>
        private double[] ToggleBitmap(byte[] keywordsInstance, int valuesID, int userDataHandle, char logInitialized, char namesPosition)
        {
            System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();

            int numLength = 0;
            double num = 0;
            bool gotEnd = false;

            while (valuesID < userDataHandle && (keywordsInstance[valuesID] == ' ' || keywordsInstance[valuesID] == '\r' || keywordsInstance[valuesID] == '\n'))
            {
                valuesID++;
            }
            if (valuesID < userDataHandle)
            {
                // The opening character is skipped only when it is the first non-whitespace byte;
                // it is not removed from inside tokens.
                if (keywordsInstance[valuesID] == logInitialized)
                {
                    valuesID++;
                }

                do
                {
                    valuesID = AllocateFunction(keywordsInstance, valuesID, userDataHandle, this.keywordsInstance, out numLength);

                    // Stops on an empty token or when the token reaches the end of the range; in
                    // the second case the token just read is not added.
                    if (numLength == 0 || valuesID >= userDataHandle)
                    {
                        break;
                    }

                    // A token that ends with the closing character loses that byte and ends the
                    // list; a token that is only the closing character, as in "0 ]", ends the list
                    // without adding a value.
                    if (this.keywordsInstance[numLength - 1] == namesPosition)
                    {
                        numLength--;
                        if (numLength == 0)
                        {
                            break;
                        }
                        gotEnd = true;
                    }
                    // The parse result is ignored, so a token that does not parse adds 0, the
                    // value TryParse sets on failure.
                    bool result = double.TryParse(System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, numLength), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out num);
                    values.Add(num);
                }
                while (!gotEnd);
            }

            return values.ToArray();
        }

        /// <summary>
        /// True when the first valuesID bytes of the buffer match the string exactly, both in
        /// length and in each character code.
        /// </summary>
        private bool RebuildBitmap(byte[] keywordsInstance, int valuesID, string userDataHandle)
        {
            if (valuesID != userDataHandle.Length)
            {
                return false;
            }

            for (int i = 0; i < valuesID; i++)
            {
                if (keywordsInstance[i] != userDataHandle[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads three items from the clear header, each searched for from the start, so their
        /// order in the header does not matter. At least six numbers after ListDevice(44743) become
        /// propStoreAvailable, and at least four numbers after ListDevice(44766) become dataToken.
        /// The token after ListDevice(44785) either sets outputHandle or gives a count that enables
        /// reading custom code-to-name entries.
        /// </summary>
        private void CopyActivity(byte[] keywordsInstance, int valuesID)
        {
            int lenFound = 0;
            int offsetStart;

            int idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44743));

            if (idx != -1)
            {
                double[] values = ToggleBitmap(keywordsInstance, idx + PaneStream.ListDevice(44743).Length, valuesID, '[', ']');

                if (values.Length >= 6)
                {
                    propStoreAvailable = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                }
            }

            idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44766));

            if (idx != -1)
            {
                int bboxStart = idx + PaneStream.ListDevice(44766).Length;
                while (bboxStart < valuesID && (keywordsInstance[bboxStart] == ' ' || keywordsInstance[bboxStart] == '\r' || keywordsInstance[bboxStart] == '\n'))
                {
                    bboxStart++;
                }
                // The box values may be in braces or brackets; the first non-whitespace byte
                // decides which pair ToggleBitmap looks for.
                bool bboxBraces = bboxStart < valuesID && keywordsInstance[bboxStart] == '{';
                double[] values = ToggleBitmap(keywordsInstance, bboxStart, valuesID, bboxBraces ? '{' : '[', bboxBraces ? '}' : ']');

                if (values.Length >= 4)
                {
                    dataToken = new BoundingBox(values[0], values[1], values[2], values[3]);
                }
            }

            idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44785));

            if (idx != -1)
            {

                offsetStart = AllocateFunction(keywordsInstance, idx + PaneStream.ListDevice(44785).Length, valuesID, this.keywordsInstance, out lenFound);

                bool isBeginEnc = false;
                bool searchEnds = false;
                bool foundSlash = false;
                int glyphIndex = 0;

                outputHandle = RebuildBitmap(this.keywordsInstance, lenFound, PaneStream.ListDevice(44804));

                // Custom entries are read only when the token is not ListDevice(44804) and parses
                // as a positive integer. That count acts as a gate, not a limit, because the loop
                // below ends on the ListDevice(44844) token, an empty token, or the end of the
                // header.
                if (!outputHandle)
                {
                    int countEntries = 0;
                    int.TryParse(System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, lenFound), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out countEntries);

                    if (countEntries > 0)
                    {
                        string curName;

                        // Each entry is a ListDevice(44837) token, then an integer code, then a
                        // name. searchEnds means a code is awaited; foundSlash means a code has
                        // been parsed and the next token is the name.
                        while (true)
                        {
                            offsetStart = AllocateFunction(keywordsInstance, offsetStart, valuesID, this.keywordsInstance, out lenFound);

                            if (lenFound == 0 || offsetStart >= valuesID)
                            {
                                break;
                            }

                            isBeginEnc = RebuildBitmap(this.keywordsInstance, lenFound, PaneStream.ListDevice(44837));

                            if (isBeginEnc)
                            {
                                searchEnds = true;
                            }
                            else if (searchEnds)
                            {
                                // A token that does not parse as an integer leaves searchEnds set,
                                // so the following token is tried as the code.
                                foundSlash = int.TryParse(System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, lenFound), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out glyphIndex);

                                if (foundSlash)
                                {
                                    searchEnds = false;
                                }
                            }
                            else if (searchEnds == false && foundSlash)
                            {
                                curName = System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, lenFound);
                                if (glyphIndex >= 0 && glyphIndex < childWindow.Length && glyphIndex < previousCategory.Length)
                                {
                                    // The name's first character is removed, so a token such as
                                    // "/A" stores "A"; a code outside both tables is ignored but
                                    // still consumes its name.
                                    childWindow[glyphIndex] = curName.Substring(1);
                                    previousCategory[glyphIndex] = curName.Substring(1);
                                }

                                foundSlash = false;
                            }
                            else if (RebuildBitmap(this.keywordsInstance, lenFound, PaneStream.ListDevice(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer token after ListDevice(44861) in the decrypted buffer into
        /// windowDisposed. If the key is absent, the value stays as it was; if the token does not
        /// parse, TryParse sets it to 0.
        /// </summary>
        private void TogglePath(byte[] keywordsInstance, int valuesID)
        {
            int idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44861));

            if (idx == -1)
            {
                return;
            }

            // Reading starts six bytes past the start of the match.
            idx += 6;

            int keylength = 0;

            int offsetStart = AllocateFunction(keywordsInstance, idx, valuesID, this.keywordsInstance, out keylength);

            if (keylength > 0)
            {
                bool result = int.TryParse(System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, keylength), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out windowDisposed);
            }
        }

        /// <summary>
        /// Reads the numbered entries: takes the count after ListDevice(44874), skips tokens up to
        /// ListDevice(44837), then calls EditConfig that many times. If that marker is never found,
        /// no entries are read.
        /// </summary>
        private void LoadOutline(byte[] keywordsInstance, int valuesID)
        {
            int idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44874));

            if (idx == -1)
            {
                return;
            }

            idx += 6;
            int count = 0;
            int numLength;

            idx = GenerateStub(keywordsInstance, idx, valuesID, this.keywordsInstance, out count);

            bool beginEnc = false;

            do
            {
                idx = AllocateFunction(keywordsInstance, idx, valuesID, this.keywordsInstance, out numLength);

                if (numLength == 0 || idx >= valuesID)
                    break;

                beginEnc = RebuildBitmap(this.keywordsInstance, numLength, PaneStream.ListDevice(44837));
            }
            while (!beginEnc);

            if (beginEnc)
            {
                // Steps back three bytes into the marker just read, because EditConfig begins each
                // entry by reading a token that must equal ListDevice(44837).
                idx -= 3;
                // A failed entry does not stop the loop; each call starts wherever the previous
                // one left the index.
                for (int i = 0; i < count; i++)
                {
                    EditConfig(keywordsInstance, valuesID, ref idx);
                }
            }

        }

        /// <summary>
        /// Reads one numbered entry and advances the index past it. The entry is the marker token,
        /// a number used as the key, a byte length, one more token, one separator byte, then that
        /// many raw bytes. The raw bytes are taken by length rather than as a token because they
        /// may contain whitespace. Any failed check returns and leaves the index where it stopped.
        /// </summary>
        private void EditConfig(byte[] keywordsInstance, int valuesID, ref int userDataHandle)
        {
            int keyLen;

            userDataHandle = AllocateFunction(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out keyLen);

            if (keyLen == 0 || userDataHandle >= valuesID)
            {
                return;
            }

            bool endDict = RebuildBitmap(this.keywordsInstance, keyLen, PaneStream.ListDevice(44837));

            if (!endDict)
            {
                return;
            }

            int tempOffset;

            // A negative key ends the entry without storing it.
            userDataHandle = GenerateStub(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out tempOffset);

            if (tempOffset < 0)
            {
                return;
            }

            int obj_length;

            // A length of 0 or less ends the entry without storing it.
            userDataHandle = GenerateStub(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out obj_length);

            if (obj_length <= 0)
            {
                return;
            }

            userDataHandle = AllocateFunction(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out keyLen);

            // Skips the single byte between the token and the raw data.
            userDataHandle += 1;

            // Rejects a length that would run past the end of the decrypted buffer.
            if (obj_length > valuesID - userDataHandle)
            {
                return;
            }

            // Entries use seed 0x10EA and drop windowDisposed leading bytes, so a 20-byte entry
            // with the default 4 yields 16 bytes.
            byte[] b = ReplacePlugin(keywordsInstance, userDataHandle, obj_length, 0x10EA, windowDisposed);
            dataSet[tempOffset] = b;
            userDataHandle += obj_length;

            // Moves to the end of the line without consuming the CR or LF; the next token read
            // skips them.
            while (userDataHandle < valuesID && keywordsInstance[userDataHandle] != '\n' && keywordsInstance[userDataHandle] != '\r')
            {
                userDataHandle += 1;
            }
        }

        /// <summary>
        /// Reads the named entries: finds ListDevice(44887), reads a count, moves to the first '/'
        /// byte and calls RebuildDirectory that many times.
        /// </summary>
        private void OrderDevice(byte[] keywordsInstance, int valuesID)
        {
            int idx = AddDisk(keywordsInstance, 0, valuesID, PaneStream.ListDevice(44887));
            if (idx == -1)
            {
                return;
            }

            // The count is read starting twelve bytes past the start of the match.
            idx += 12;

            int keylength = 0;

            idx = GenerateStub(keywordsInstance, idx, valuesID, this.keywordsInstance, out keylength);


            // Leaves idx at the first '/' at or after the count, or at the end of the range.
            for (; idx < valuesID && keywordsInstance[idx] != '/'; idx++)
            {
            }

            // Once an entry fails, later calls return at once because the index no longer rests on
            // '/'.
            for (int i = 0; i < keylength; i++)
            {
                RebuildDirectory(keywordsInstance, valuesID, ref idx);
            }
        }

        /// <summary>
        /// Reads one named entry that must start at a '/' byte: a name token, a byte length, one
        /// more token, one separator byte, the raw bytes, then a trailing token. It stores the
        /// decrypted bytes under the name without its first character, replacing any earlier entry
        /// with that name. The index is left on the next non-whitespace byte, where the next
        /// entry's '/' is expected.
        /// </summary>
        private void RebuildDirectory(byte[] keywordsInstance, int valuesID, ref int userDataHandle)
        {
            // If the index is not on '/', the method returns without moving it.
            if (userDataHandle >= keywordsInstance.Length || keywordsInstance[userDataHandle] != '/')
            {
                return;
            }

            int keyLen;

            userDataHandle = AllocateFunction(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out keyLen);

            string objectKey = System.Text.Encoding.UTF8.GetString(this.keywordsInstance, 0, keyLen);
            // Drops the leading '/' checked at the start of the method.
            objectKey = objectKey.Substring(1);

            int obj_length;

            userDataHandle = GenerateStub(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out obj_length);//obj_length

            userDataHandle = AllocateFunction(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out keyLen);

            // Skips the single byte between the token and the raw data.
            userDataHandle = userDataHandle + 1;

            // A negative length or one that runs past the buffer's end ends the entry without
            // storing it; a length of 0 stores an empty entry.
            if (obj_length < 0 || obj_length > valuesID - userDataHandle)
            {
                return;
            }

            // Decrypted like the EditConfig entries, with seed 0x10EA and windowDisposed leading
            // bytes dropped.
            byte[] b = ReplacePlugin(keywordsInstance, userDataHandle, obj_length, 0x10EA, windowDisposed);
            parentManager[objectKey] = b;

            userDataHandle = userDataHandle + obj_length;

            // Consumes the token that follows the raw bytes, so the whitespace skip below lands on
            // the next entry.
            userDataHandle = AllocateFunction(keywordsInstance, userDataHandle, valuesID, this.keywordsInstance, out keyLen);

            while (userDataHandle < valuesID && (keywordsInstance[userDataHandle] == ' ' || keywordsInstance[userDataHandle] == '\r' || keywordsInstance[userDataHandle] == '\n'))
            {
                userDataHandle = userDataHandle + 1;
            }
        }
    }
}
