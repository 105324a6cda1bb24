/*
 * Parses a font program from a stream into what a renderer needs: a font matrix, a bounding box, a
 * 256-entry code-to-name table, and two dictionaries of decrypted byte entries, one keyed by
 * number and one by name. GenerateStream drives the load. It reads a clear-text header up to a
 * marker, reads the rest of the stream, decrypts it with a running-key byte cipher, then runs one
 * header parser and three body parsers. All of these share one token buffer, one search shift
 * table and the discard count read by DisconnectDatabase, which is why that parser must run before
 * NavigateFile and DeletePage. The lookup methods return data only after GenerateStream has filled
 * the dictionaries, and glyph building is handed to a new IconType on each request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;


using System.IO;

using MivaFen.Rendering.Core.Fonts;

using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds both the parse state and the results. GenerateStream fills the tables and dictionaries
    /// in place without clearing them first, and the parsers share scratch buffers held in fields,
    /// so one instance should load one stream and must not parse on two threads at once.
    /// </summary>
    internal class NodeQueue : ImageProvider
    {
        /// <summary>
        /// Set by ViewWindow when the token after its third header marker equals a fixed marker; in
        /// that case the code tables keep their built-in names.
        /// </summary>
        private bool currentGenerator;
        /// <summary>
        /// Font matrix, replaced only when ViewWindow finds six numbers; GenerateStream derives
        /// categoryAvailable from its M11.
        /// </summary>
        private PdfMatrix timerLength;
        /// <summary>
        /// Shared 1024-byte token buffer used by every ClearPane and SearchPane call; its contents
        /// are valid only until the next tokenizer call. Method parameters with the same name hide
        /// it, hence the this. prefix at those call sites.
        /// </summary>
        private byte[] wrapperPosition;

        /// <summary>
        /// Second code-to-name table, built by ClearBitmap with the same entries as activeLine and
        /// read by OrderAction.
        /// </summary>
        private string[] nextSession;
        /// <summary>
        /// Code-to-name table exposed through FormatSymbol; index is the character code 0 to 255.
        /// </summary>
        private string[] activeLine;

        /// <summary>
        /// Number of leading decrypted bytes each body entry discards. Defaults to 4 and may be
        /// replaced by DisconnectDatabase before any entry is decrypted.
        /// </summary>
        int parentManager;
        /// <summary>
        /// Bad-character shift table for LoadReference, rebuilt on every search.
        /// </summary>
        private int[] containerSet;

        /// <summary>
        /// Decrypted numbered entries from NavigateFile, keyed by the index read from each entry.
        /// </summary>
        private Dictionary<int, byte[]> filterDisposed;
        /// <summary>
        /// Decrypted named entries from DeletePage, keyed by name without its leading '/'; its
        /// count becomes ConnectQueue.
        /// </summary>
        private Dictionary<string, byte[]> containerMap;

        /// <summary>
        /// Null until GenerateStream runs; afterwards it holds one record.
        /// </summary>
        private OtfEncodingRecordTable[] idEnabled;

        /// <summary>
        /// Sets defaults that remain whenever the stream lacks the matching section: a
        /// default-constructed matrix, a discard count of 4, and both code tables filled with their
        /// built-in names.
        /// </summary>
        internal NodeQueue()
        {
            timerLength = new PdfMatrix();
            wrapperPosition = new byte[1024];
            containerSet = new int[256];
            parentManager = 4;

            filterDisposed = new Dictionary<int, byte[]>();
            containerMap = new Dictionary<string, byte[]>();

            categoryID = ResourceList.managerHeader;
            DetachPage();
            ClearBitmap();
        }

        /// <summary>
        /// True when ViewWindow found the fixed marker token; per-code names were then not read
        /// from the header.
        /// </summary>
        internal bool HideControl
        {
            get
            {
                return currentGenerator;
            }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so writes by a caller change the table this
        /// class uses.
        /// </summary>
        internal override string[] FormatSymbol
        {
            get
            {
                return activeLine;
            }
        }

        internal override OtfEncodingRecordTable[] FreeBookmark
        {
            get
            {
                return idEnabled;
            }
        }

        /// <summary>
        /// Static check on the start of a stream. It reads up to 24 bytes and reports whether
        /// either of two fixed marker strings appears in them when decoded as UTF-8. The bytes are
        /// consumed and the position is not restored, so a caller that then parses the same stream
        /// must reset it first. The whole 24-byte buffer is decoded even if Read returned fewer
        /// bytes, and any unfilled bytes stay zero.
        /// </summary>
        internal static bool CloneDockingPane(Stream wrapperPosition)
        {
            byte[] meter = new byte[24];
            int wrapper = wrapperPosition.Read(meter, 0, meter.Length);

            string scroll = Encoding.UTF8.GetString(meter, 0, meter.Length);

            if ((scroll.IndexOf(ServerFactory.QuoteComponent(44663))) != -1)
            {
                return true;
            }
            else if ((scroll.IndexOf(ServerFactory.QuoteComponent(44684))) != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds activeLine. Every code first gets one shared default name, then codes 32 to 126
        /// and a scattered set between 161 and 251 are overwritten. Codes not listed here, for
        /// example 0 to 31, 127 to 160 and 176, keep the default.
        /// </summary>
        private void DetachPage()
        {
            activeLine = new string[256];

            for (int i = 0; i < activeLine.Length; i++)
            {
                activeLine[i] = ServerFactory.QuoteComponent(30907);
            }

            activeLine[32] = ServerFactory.QuoteComponent(30922);
            activeLine[33] = ServerFactory.QuoteComponent(30933);
            activeLine[34] = ServerFactory.QuoteComponent(30946);
            activeLine[35] = ServerFactory.QuoteComponent(30963);
            activeLine[36] = ServerFactory.QuoteComponent(30984);
            activeLine[37] = ServerFactory.QuoteComponent(30997);
            activeLine[38] = ServerFactory.QuoteComponent(31012);
            activeLine[39] = ServerFactory.QuoteComponent(31031);
            activeLine[40] = ServerFactory.QuoteComponent(31052);
            activeLine[41] = ServerFactory.QuoteComponent(31071);
            activeLine[42] = ServerFactory.QuoteComponent(31092);
            activeLine[43] = ServerFactory.QuoteComponent(31109);
            activeLine[44] = ServerFactory.QuoteComponent(31118);
            activeLine[45] = ServerFactory.QuoteComponent(31129);
            activeLine[46] = ServerFactory.QuoteComponent(31142);
            activeLine[47] = ServerFactory.QuoteComponent(31155);
            activeLine[48] = ServerFactory.QuoteComponent(31166);
            activeLine[49] = ServerFactory.QuoteComponent(31175);
            activeLine[50] = ServerFactory.QuoteComponent(31182);
            activeLine[51] = ServerFactory.QuoteComponent(31189);
            activeLine[52] = ServerFactory.QuoteComponent(31200);
            activeLine[53] = ServerFactory.QuoteComponent(31209);
            activeLine[54] = ServerFactory.QuoteComponent(31218);
            activeLine[55] = ServerFactory.QuoteComponent(31225);
            activeLine[56] = ServerFactory.QuoteComponent(31236);
            activeLine[57] = ServerFactory.QuoteComponent(31247);
            activeLine[58] = ServerFactory.QuoteComponent(31256);
            activeLine[59] = ServerFactory.QuoteComponent(31267);
            activeLine[60] = ServerFactory.QuoteComponent(31286);
            activeLine[61] = ServerFactory.QuoteComponent(31295);
            activeLine[62] = ServerFactory.QuoteComponent(31306);
            activeLine[63] = ServerFactory.QuoteComponent(31321);
            activeLine[64] = ServerFactory.QuoteComponent(31338);
            activeLine[65] = ServerFactory.QuoteComponent(31343);
            activeLine[66] = ServerFactory.QuoteComponent(31346);
            activeLine[67] = ServerFactory.QuoteComponent(31349);
            activeLine[68] = ServerFactory.QuoteComponent(31352);
            activeLine[69] = ServerFactory.QuoteComponent(31355);
            activeLine[70] = ServerFactory.QuoteComponent(31358);
            activeLine[71] = ServerFactory.QuoteComponent(31361);
            activeLine[72] = ServerFactory.QuoteComponent(166);
            activeLine[73] = ServerFactory.QuoteComponent(31364);
            activeLine[74] = ServerFactory.QuoteComponent(31367);
            activeLine[75] = ServerFactory.QuoteComponent(31370);
            activeLine[76] = ServerFactory.QuoteComponent(31373);
            activeLine[77] = ServerFactory.QuoteComponent(31376);
            activeLine[78] = ServerFactory.QuoteComponent(31379);
            activeLine[79] = ServerFactory.QuoteComponent(31382);
            activeLine[80] = ServerFactory.QuoteComponent(31385);
            activeLine[81] = ServerFactory.QuoteComponent(31388);
            activeLine[82] = ServerFactory.QuoteComponent(31391);
            activeLine[83] = ServerFactory.QuoteComponent(31394);
            activeLine[84] = ServerFactory.QuoteComponent(31397);
            activeLine[85] = ServerFactory.QuoteComponent(31400);
            activeLine[86] = ServerFactory.QuoteComponent(163);
            activeLine[87] = ServerFactory.QuoteComponent(31403);
            activeLine[88] = ServerFactory.QuoteComponent(31406);
            activeLine[89] = ServerFactory.QuoteComponent(31409);
            activeLine[90] = ServerFactory.QuoteComponent(31412);
            activeLine[91] = ServerFactory.QuoteComponent(31415);
            activeLine[92] = ServerFactory.QuoteComponent(31438);
            activeLine[93] = ServerFactory.QuoteComponent(31457);
            activeLine[94] = ServerFactory.QuoteComponent(31482);
            activeLine[95] = ServerFactory.QuoteComponent(31505);
            activeLine[96] = ServerFactory.QuoteComponent(31526);
            activeLine[97] = ServerFactory.QuoteComponent(31545);
            activeLine[98] = ServerFactory.QuoteComponent(31548);
            activeLine[99] = ServerFactory.QuoteComponent(31551);
            activeLine[100] = ServerFactory.QuoteComponent(31554);
            activeLine[101] = ServerFactory.QuoteComponent(31557);
            activeLine[102] = ServerFactory.QuoteComponent(31560);
            activeLine[103] = ServerFactory.QuoteComponent(31563);
            activeLine[104] = ServerFactory.QuoteComponent(31566);
            activeLine[105] = ServerFactory.QuoteComponent(31569);
            activeLine[106] = ServerFactory.QuoteComponent(31572);
            activeLine[107] = ServerFactory.QuoteComponent(31575);
            activeLine[108] = ServerFactory.QuoteComponent(31578);
            activeLine[109] = ServerFactory.QuoteComponent(31581);
            activeLine[110] = ServerFactory.QuoteComponent(31584);
            activeLine[111] = ServerFactory.QuoteComponent(31587);
            activeLine[112] = ServerFactory.QuoteComponent(31590);
            activeLine[113] = ServerFactory.QuoteComponent(31593);
            activeLine[114] = ServerFactory.QuoteComponent(31596);
            activeLine[115] = ServerFactory.QuoteComponent(31599);
            activeLine[116] = ServerFactory.QuoteComponent(31602);
            activeLine[117] = ServerFactory.QuoteComponent(31605);
            activeLine[118] = ServerFactory.QuoteComponent(31608);
            activeLine[119] = ServerFactory.QuoteComponent(31611);
            activeLine[120] = ServerFactory.QuoteComponent(31614);
            activeLine[121] = ServerFactory.QuoteComponent(31617);
            activeLine[122] = ServerFactory.QuoteComponent(31620);
            activeLine[123] = ServerFactory.QuoteComponent(31623);
            activeLine[124] = ServerFactory.QuoteComponent(31642);
            activeLine[125] = ServerFactory.QuoteComponent(31649);
            activeLine[126] = ServerFactory.QuoteComponent(31670);
            activeLine[161] = ServerFactory.QuoteComponent(31691);
            activeLine[162] = ServerFactory.QuoteComponent(31712);
            activeLine[163] = ServerFactory.QuoteComponent(31721);
            activeLine[164] = ServerFactory.QuoteComponent(31738);
            activeLine[165] = ServerFactory.QuoteComponent(31755);
            activeLine[166] = ServerFactory.QuoteComponent(31762);
            activeLine[167] = ServerFactory.QuoteComponent(31775);
            activeLine[168] = ServerFactory.QuoteComponent(44713);
            activeLine[169] = ServerFactory.QuoteComponent(31807);
            activeLine[170] = ServerFactory.QuoteComponent(31830);
            activeLine[171] = ServerFactory.QuoteComponent(31855);
            activeLine[172] = ServerFactory.QuoteComponent(31882);
            activeLine[173] = ServerFactory.QuoteComponent(31909);
            activeLine[174] = ServerFactory.QuoteComponent(31938);
            activeLine[175] = ServerFactory.QuoteComponent(31943);
            activeLine[177] = ServerFactory.QuoteComponent(31948);
            activeLine[178] = ServerFactory.QuoteComponent(31961);
            activeLine[179] = ServerFactory.QuoteComponent(31974);
            activeLine[180] = ServerFactory.QuoteComponent(31993);
            activeLine[182] = ServerFactory.QuoteComponent(32022);
            activeLine[183] = ServerFactory.QuoteComponent(32041);
            activeLine[184] = ServerFactory.QuoteComponent(32054);
            activeLine[185] = ServerFactory.QuoteComponent(32083);
            activeLine[186] = ServerFactory.QuoteComponent(32108);
            activeLine[187] = ServerFactory.QuoteComponent(32135);
            activeLine[188] = ServerFactory.QuoteComponent(32164);
            activeLine[189] = ServerFactory.QuoteComponent(32181);
            activeLine[191] = ServerFactory.QuoteComponent(32204);
            activeLine[193] = ServerFactory.QuoteComponent(32229);
            activeLine[194] = ServerFactory.QuoteComponent(32240);
            activeLine[195] = ServerFactory.QuoteComponent(32251);
            activeLine[196] = ServerFactory.QuoteComponent(32272);
            activeLine[197] = ServerFactory.QuoteComponent(32283);
            activeLine[198] = ServerFactory.QuoteComponent(32296);
            activeLine[199] = ServerFactory.QuoteComponent(32307);
            activeLine[200] = ServerFactory.QuoteComponent(32326);
            activeLine[202] = ServerFactory.QuoteComponent(32343);
            activeLine[203] = ServerFactory.QuoteComponent(32352);
            activeLine[205] = ServerFactory.QuoteComponent(32367);
            activeLine[206] = ServerFactory.QuoteComponent(32392);
            activeLine[207] = ServerFactory.QuoteComponent(32405);
            activeLine[208] = ServerFactory.QuoteComponent(32416);
            activeLine[225] = ServerFactory.QuoteComponent(32429);
            activeLine[227] = ServerFactory.QuoteComponent(32434);
            activeLine[232] = ServerFactory.QuoteComponent(32457);
            activeLine[233] = ServerFactory.QuoteComponent(32470);
            activeLine[234] = ServerFactory.QuoteComponent(32483);
            activeLine[235] = ServerFactory.QuoteComponent(32488);
            activeLine[241] = ServerFactory.QuoteComponent(32513);
            activeLine[245] = ServerFactory.QuoteComponent(32518);
            activeLine[248] = ServerFactory.QuoteComponent(32535);
            activeLine[249] = ServerFactory.QuoteComponent(32548);
            activeLine[250] = ServerFactory.QuoteComponent(32561);
            activeLine[251] = ServerFactory.QuoteComponent(32566);
        }

        /// <summary>
        /// Builds nextSession with exactly the same entries as activeLine, but as a separate array.
        /// ViewWindow later writes both arrays at the same indexes, so they stay equal unless one
        /// is changed through the array FormatSymbol returns.
        /// </summary>
        private void ClearBitmap()
        {
            nextSession = new string[256];

            for (int i = 0; i < nextSession.Length; i++)
            {
                nextSession[i] = ServerFactory.QuoteComponent(30907);
            }

            nextSession[32] = ServerFactory.QuoteComponent(30922);
            nextSession[33] = ServerFactory.QuoteComponent(30933);
            nextSession[34] = ServerFactory.QuoteComponent(30946);
            nextSession[35] = ServerFactory.QuoteComponent(30963);
            nextSession[36] = ServerFactory.QuoteComponent(30984);
            nextSession[37] = ServerFactory.QuoteComponent(30997);
            nextSession[38] = ServerFactory.QuoteComponent(31012);
            nextSession[39] = ServerFactory.QuoteComponent(31031);
            nextSession[40] = ServerFactory.QuoteComponent(31052);
            nextSession[41] = ServerFactory.QuoteComponent(31071);
            nextSession[42] = ServerFactory.QuoteComponent(31092);
            nextSession[43] = ServerFactory.QuoteComponent(31109);
            nextSession[44] = ServerFactory.QuoteComponent(31118);
            nextSession[45] = ServerFactory.QuoteComponent(31129);
            nextSession[46] = ServerFactory.QuoteComponent(31142);
            nextSession[47] = ServerFactory.QuoteComponent(31155);
            nextSession[48] = ServerFactory.QuoteComponent(31166);
            nextSession[49] = ServerFactory.QuoteComponent(31175);
            nextSession[50] = ServerFactory.QuoteComponent(31182);
            nextSession[51] = ServerFactory.QuoteComponent(31189);
            nextSession[52] = ServerFactory.QuoteComponent(31200);
            nextSession[53] = ServerFactory.QuoteComponent(31209);
            nextSession[54] = ServerFactory.QuoteComponent(31218);
            nextSession[55] = ServerFactory.QuoteComponent(31225);
            nextSession[56] = ServerFactory.QuoteComponent(31236);
            nextSession[57] = ServerFactory.QuoteComponent(31247);
            nextSession[58] = ServerFactory.QuoteComponent(31256);
            nextSession[59] = ServerFactory.QuoteComponent(31267);
            nextSession[60] = ServerFactory.QuoteComponent(31286);
            nextSession[61] = ServerFactory.QuoteComponent(31295);
            nextSession[62] = ServerFactory.QuoteComponent(31306);
            nextSession[63] = ServerFactory.QuoteComponent(31321);
            nextSession[64] = ServerFactory.QuoteComponent(31338);
            nextSession[65] = ServerFactory.QuoteComponent(31343);
            nextSession[66] = ServerFactory.QuoteComponent(31346);
            nextSession[67] = ServerFactory.QuoteComponent(31349);
            nextSession[68] = ServerFactory.QuoteComponent(31352);
            nextSession[69] = ServerFactory.QuoteComponent(31355);
            nextSession[70] = ServerFactory.QuoteComponent(31358);
            nextSession[71] = ServerFactory.QuoteComponent(31361);
            nextSession[72] = ServerFactory.QuoteComponent(166);
            nextSession[73] = ServerFactory.QuoteComponent(31364);
            nextSession[74] = ServerFactory.QuoteComponent(31367);
            nextSession[75] = ServerFactory.QuoteComponent(31370);
            nextSession[76] = ServerFactory.QuoteComponent(31373);
            nextSession[77] = ServerFactory.QuoteComponent(31376);
            nextSession[78] = ServerFactory.QuoteComponent(31379);
            nextSession[79] = ServerFactory.QuoteComponent(31382);
            nextSession[80] = ServerFactory.QuoteComponent(31385);
            nextSession[81] = ServerFactory.QuoteComponent(31388);
            nextSession[82] = ServerFactory.QuoteComponent(31391);
            nextSession[83] = ServerFactory.QuoteComponent(31394);
            nextSession[84] = ServerFactory.QuoteComponent(31397);
            nextSession[85] = ServerFactory.QuoteComponent(31400);
            nextSession[86] = ServerFactory.QuoteComponent(163);
            nextSession[87] = ServerFactory.QuoteComponent(31403);
            nextSession[88] = ServerFactory.QuoteComponent(31406);
            nextSession[89] = ServerFactory.QuoteComponent(31409);
            nextSession[90] = ServerFactory.QuoteComponent(31412);
            nextSession[91] = ServerFactory.QuoteComponent(31415);
            nextSession[92] = ServerFactory.QuoteComponent(31438);
            nextSession[93] = ServerFactory.QuoteComponent(31457);
            nextSession[94] = ServerFactory.QuoteComponent(31482);
            nextSession[95] = ServerFactory.QuoteComponent(31505);
            nextSession[96] = ServerFactory.QuoteComponent(31526);
            nextSession[97] = ServerFactory.QuoteComponent(31545);
            nextSession[98] = ServerFactory.QuoteComponent(31548);
            nextSession[99] = ServerFactory.QuoteComponent(31551);
            nextSession[100] = ServerFactory.QuoteComponent(31554);
            nextSession[101] = ServerFactory.QuoteComponent(31557);
            nextSession[102] = ServerFactory.QuoteComponent(31560);
            nextSession[103] = ServerFactory.QuoteComponent(31563);
            nextSession[104] = ServerFactory.QuoteComponent(31566);
            nextSession[105] = ServerFactory.QuoteComponent(31569);
            nextSession[106] = ServerFactory.QuoteComponent(31572);
            nextSession[107] = ServerFactory.QuoteComponent(31575);
            nextSession[108] = ServerFactory.QuoteComponent(31578);
            nextSession[109] = ServerFactory.QuoteComponent(31581);
            nextSession[110] = ServerFactory.QuoteComponent(31584);
            nextSession[111] = ServerFactory.QuoteComponent(31587);
            nextSession[112] = ServerFactory.QuoteComponent(31590);
            nextSession[113] = ServerFactory.QuoteComponent(31593);
            nextSession[114] = ServerFactory.QuoteComponent(31596);
            nextSession[115] = ServerFactory.QuoteComponent(31599);
            nextSession[116] = ServerFactory.QuoteComponent(31602);
            nextSession[117] = ServerFactory.QuoteComponent(31605);
            nextSession[118] = ServerFactory.QuoteComponent(31608);
            nextSession[119] = ServerFactory.QuoteComponent(31611);
            nextSession[120] = ServerFactory.QuoteComponent(31614);
            nextSession[121] = ServerFactory.QuoteComponent(31617);
            nextSession[122] = ServerFactory.QuoteComponent(31620);
            nextSession[123] = ServerFactory.QuoteComponent(31623);
            nextSession[124] = ServerFactory.QuoteComponent(31642);
            nextSession[125] = ServerFactory.QuoteComponent(31649);
            nextSession[126] = ServerFactory.QuoteComponent(31670);
            nextSession[161] = ServerFactory.QuoteComponent(31691);
            nextSession[162] = ServerFactory.QuoteComponent(31712);
            nextSession[163] = ServerFactory.QuoteComponent(31721);
            nextSession[164] = ServerFactory.QuoteComponent(31738);
            nextSession[165] = ServerFactory.QuoteComponent(31755);
            nextSession[166] = ServerFactory.QuoteComponent(31762);
            nextSession[167] = ServerFactory.QuoteComponent(31775);
            nextSession[168] = ServerFactory.QuoteComponent(44713);
            nextSession[169] = ServerFactory.QuoteComponent(31807);
            nextSession[170] = ServerFactory.QuoteComponent(31830);
            nextSession[171] = ServerFactory.QuoteComponent(31855);
            nextSession[172] = ServerFactory.QuoteComponent(31882);
            nextSession[173] = ServerFactory.QuoteComponent(31909);
            nextSession[174] = ServerFactory.QuoteComponent(31938);
            nextSession[175] = ServerFactory.QuoteComponent(31943);
            nextSession[177] = ServerFactory.QuoteComponent(31948);
            nextSession[178] = ServerFactory.QuoteComponent(31961);
            nextSession[179] = ServerFactory.QuoteComponent(31974);
            nextSession[180] = ServerFactory.QuoteComponent(31993);
            nextSession[182] = ServerFactory.QuoteComponent(32022);
            nextSession[183] = ServerFactory.QuoteComponent(32041);
            nextSession[184] = ServerFactory.QuoteComponent(32054);
            nextSession[185] = ServerFactory.QuoteComponent(32083);
            nextSession[186] = ServerFactory.QuoteComponent(32108);
            nextSession[187] = ServerFactory.QuoteComponent(32135);
            nextSession[188] = ServerFactory.QuoteComponent(32164);
            nextSession[189] = ServerFactory.QuoteComponent(32181);
            nextSession[191] = ServerFactory.QuoteComponent(32204);
            nextSession[193] = ServerFactory.QuoteComponent(32229);
            nextSession[194] = ServerFactory.QuoteComponent(32240);
            nextSession[195] = ServerFactory.QuoteComponent(32251);
            nextSession[196] = ServerFactory.QuoteComponent(32272);
            nextSession[197] = ServerFactory.QuoteComponent(32283);
            nextSession[198] = ServerFactory.QuoteComponent(32296);
            nextSession[199] = ServerFactory.QuoteComponent(32307);
            nextSession[200] = ServerFactory.QuoteComponent(32326);
            nextSession[202] = ServerFactory.QuoteComponent(32343);
            nextSession[203] = ServerFactory.QuoteComponent(32352);
            nextSession[205] = ServerFactory.QuoteComponent(32367);
            nextSession[206] = ServerFactory.QuoteComponent(32392);
            nextSession[207] = ServerFactory.QuoteComponent(32405);
            nextSession[208] = ServerFactory.QuoteComponent(32416);
            nextSession[225] = ServerFactory.QuoteComponent(32429);
            nextSession[227] = ServerFactory.QuoteComponent(32434);
            nextSession[232] = ServerFactory.QuoteComponent(32457);
            nextSession[233] = ServerFactory.QuoteComponent(32470);
            nextSession[234] = ServerFactory.QuoteComponent(32483);
            nextSession[235] = ServerFactory.QuoteComponent(32488);
            nextSession[241] = ServerFactory.QuoteComponent(32513);
            nextSession[245] = ServerFactory.QuoteComponent(32518);
            nextSession[248] = ServerFactory.QuoteComponent(32535);
            nextSession[249] = ServerFactory.QuoteComponent(32548);
            nextSession[250] = ServerFactory.QuoteComponent(32561);
            nextSession[251] = ServerFactory.QuoteComponent(32566);
        }

        /// <summary>
        /// Treats a code and an index as the same number and returns the value unchanged.
        /// </summary>
        internal override int ExtractMenuItem(int wrapperPosition)
        {
            return wrapperPosition;
        }

        /// <summary>
        /// Each call builds a fresh IconType bound to this instance and asks it for the glyph at
        /// the given index, drawing into the supplied path; the double argument is not passed on.
        /// </summary>
        protected override GlyphDefinition BatchBuildNetwork(int wrapperPosition, double managerHeader, ExtensibleGraphicPath nodeAvailable)
        {
            IconType manager = new IconType(this);
            return manager.IncreasePlugin(wrapperPosition, nodeAvailable);
        }

        /// <summary>
        /// Linear search of propStoreSet for an exact string match that returns the first matching
        /// index. When nothing matches the result is 0, the same as a match at index 0, so the
        /// return value alone cannot tell the two cases apart.
        /// </summary>
        internal override int EditSelection(string wrapperPosition)
        {
            int codeIndex = 0;

            for (int i = 0; i < propStoreSet.Length; i++)
            {
                if (propStoreSet[i] == wrapperPosition)
                {
                    codeIndex = i;
                    break;
                }
            }

            return codeIndex;
        }

        /// <summary>
        /// Two-step lookup. The code (0 to 255) picks a name from propStoreSet, and that name keys
        /// containerMap, which DeletePage filled. An out-of-range code, a null name or a name with
        /// no entry all return null.
        /// </summary>
        internal byte[] DeployDatabase(int wrapperPosition)
        {
            byte[] jsonPath = null;

            if (wrapperPosition >= 0 && wrapperPosition < 256)
            {
                string glyphName = propStoreSet[wrapperPosition];

                if (glyphName != null)
                {
                    bool exists = containerMap.TryGetValue(glyphName, out jsonPath);
                }
            }

            return jsonPath;
        }

        /// <summary>
        /// Same two-step lookup as DeployDatabase, except that the name comes from nextSession,
        /// which holds the built-in names as possibly replaced by ViewWindow.
        /// </summary>
        internal byte[] OrderAction(int wrapperPosition)
        {
            byte[] jsonPath = null;

            if (wrapperPosition >= 0 && wrapperPosition < 256)
            {
                string glyphName = nextSession[wrapperPosition];

                if (glyphName != null)
                {
                    bool exists = containerMap.TryGetValue(glyphName, out jsonPath);
                }
            }

            return jsonPath;
        }

        /// <summary>
        /// Returns the bytes NavigateFile stored under this number, or null when there is no entry.
        /// </summary>
        internal byte[] SplitConnection(int wrapperPosition)
        {
            byte[] jsonPath = null;

            filterDisposed.TryGetValue(wrapperPosition, out jsonPath);

            return jsonPath;
        }

        internal void GenerateStream(Stream wrapperPosition)
        {
            // The clear-text header goes into a 16 KiB buffer. SearchVector stops at its marker,
            // at the end of the stream or when the buffer is full.
            byte[] managerHeader = new byte[16384];
            int nodeAvailable = SearchVector(wrapperPosition, managerHeader);

            // After leading whitespace, the rest of the stream goes into a 256,000-byte buffer;
            // anything beyond that size is never read.
            byte[] lineList = new byte[256000];
            int rootManager = ShowDomain(wrapperPosition, lineList);
            int bitsList = 0;
            // A first byte of 128 followed by 1 or 2 is treated as a six-byte segment header and
            // skipped before decryption.
            if (lineList[0] == 128)
            {
                if (lineList[1] == 1 || lineList[1] == 2)
                {
                    bitsList = 6;
                }
            }

            // Decrypts from that offset with seed 55665 and drops the first four plain bytes. For
            // example, 1,000 bytes read with a six-byte header yield 1000 - 6 - 4 = 990 bytes, and
            // rootManager becomes that new length.
            lineList = ClonePage(lineList, bitsList, rootManager, 55665, 4);
            rootManager = lineList.Length;

            // The header is parsed first. DisconnectDatabase must come before NavigateFile and
            // DeletePage because it sets parentManager, the number of bytes each of their entries
            // drops after decryption.
            ViewWindow(managerHeader, nodeAvailable);
            DisconnectDatabase(lineList, rootManager);
            NavigateFile(lineList, rootManager);
            DeletePage(lineList, rootManager);

            // Reports how many named entries DeletePage stored.
            this.ConnectQueue = containerMap.Count;

            if (ReferenceEquals(timerLength, null))
            {
                categoryAvailable = 1000;
            }
            else
            {
                // Rounds the reciprocal of M11 to the nearest whole number. M11 = 0.001 gives 1 /
                // 0.001 + 0.5 = 1000.5, which the cast truncates to 1000.
                categoryAvailable = (ushort)(1d / timerLength.M11 + 0.5d);
            }

            // One encoding record (platform 3, encoding 1, WinAnsiEncoding) becomes the whole
            // record list and also firstCancel; both refer to the same object.
            this.idEnabled = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = (ushort)3;
            encodingRecord.EncodingID = (ushort)1;
            encodingRecord.Encoding = PdfFontEncoding.WinAnsiEncoding;
            this.idEnabled[0] = encodingRecord;

            this.firstCancel = encodingRecord;
        }

        /// <summary>
        /// Copies bytes from the stream one at a time until the stream ends, the buffer fills, or
        /// the last five stored bytes equal the first five characters of a fixed marker. The marker
        /// check runs only when the newest byte is 'c'. On a match the return value is the index of
        /// that newest byte, so the marker's final byte is stored but not counted. Otherwise the
        /// return value is the number of bytes stored. The stream is left just after the last byte
        /// read.
        /// </summary>
        private int SearchVector(Stream wrapperPosition, byte[] managerHeader)
        {
            int targetFolder = 0;

            do
            {
                int next = wrapperPosition.ReadByte();
                if (next == -1 || targetFolder >= managerHeader.Length)
                {
                    break;
                }

                managerHeader[targetFolder] = (byte)next;

                if (managerHeader[targetFolder] == 'c')
                {
                    string xs = ServerFactory.QuoteComponent(44732);
                    int seq = 4;
                    int i = targetFolder;

                    bool unlock = true;

                    // Walks backward from the newest byte, comparing it against marker positions 4
                    // down to 0.
                    for (; i >= 0 && seq >= 0; --i, --seq)
                    {
                        if (managerHeader[i] != xs[seq])
                        {
                            unlock = false;
                            break;
                        }
                    }

                    // The walk also stops at the buffer start. A seq still above 0 then means the
                    // marker could not fit, and the match is rejected.
                    if (seq > 0)
                    {
                        unlock = false;
                    }

                    if (unlock)
                    {
                        break;
                    }
                }

                ++targetFolder;
            }
            while (true);

            return targetFolder;
        }

        /// <summary>
        /// Skips spaces, CR and LF at the current stream position, then reads as much of the
        /// remaining stream as fits into the buffer and returns the byte count. The stream must
        /// support Position and Length.
        /// </summary>
        private int ShowDomain(Stream wrapperPosition, byte[] managerHeader)
        {
            int targetFolder = wrapperPosition.ReadByte();
            if (targetFolder == ' ' || targetFolder == '\n' || targetFolder == '\r')
            {
                int ch;

                for (ch = wrapperPosition.ReadByte(); ch == ' ' || ch == '\n' || ch == '\r'; ch = wrapperPosition.ReadByte())
                {
                }
            }

            // Both paths above have consumed exactly one non-whitespace byte, and stepping back
            // one position makes it the first byte read into the buffer.
            --wrapperPosition.Position;

            int srcCount = (int)(wrapperPosition.Length - wrapperPosition.Position);
            return wrapperPosition.Read(managerHeader, 0, Math.Min(srcCount, managerHeader.Length));
        }

        /// <summary>
        /// Decrypts nodeAvailable bytes starting at managerHeader using seed lineList, then drops
        /// the first rootManager plain bytes. A start outside the array returns an empty array, and
        /// the count is clamped to the bytes that remain. A negative drop count turns off
        /// decryption and returns a plain copy.
        /// </summary>
        private byte[] ClonePage(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, int rootManager)
        {
            byte[] bitsList = null;

            if (managerHeader < 0 || managerHeader > wrapperPosition.Length)
            {
                return new byte[0];
            }

            nodeAvailable = Math.Max(0, Math.Min(nodeAvailable, wrapperPosition.Length - managerHeader));

            if (rootManager >= 0)
            {
                // Output length is the count minus the drop count; for example, 20 bytes with a
                // drop of 4 give 16. The dropped bytes still advance the key.
                bitsList = new byte[Math.Max(0, nodeAvailable - rootManager)];

                int outset = 52845;
                int offset = 22719;

                // Running-key cipher. Each plain byte is the cipher byte XOR bits 8 to 15 of the
                // key, and then key = (cipher + key) * 52845 + 22719. Because the key is driven by
                // the cipher text, each stored entry can be decrypted on its own from its start
                // position and seed.
                long projName = lineList;
                for (int i = managerHeader; i < managerHeader + nodeAvailable; i++)
                {
                    if ((i - managerHeader) >= rootManager)
                    {
                        bitsList[i - managerHeader - rootManager] = (byte)(wrapperPosition[i] ^ (projName >> 8));
                    }

                    projName = ((wrapperPosition[i] + projName) * outset + offset);
                }
            }
            else
            {
                bitsList = new byte[nodeAvailable];
                Buffer.BlockCopy(wrapperPosition, managerHeader, bitsList, 0, nodeAvailable);
            }

            return bitsList;
        }

        /// <summary>
        /// Finds the first occurrence of a pattern string in the whole byte array and returns its
        /// 0-based start index, or -1. It compares right to left and uses a bad-character shift
        /// table held in containerSet. The start and end arguments are not used, so the search
        /// always covers the entire array. Pattern characters must be below 256 because they index
        /// the table.
        /// </summary>
        private int LoadReference(byte[] wrapperPosition, int managerHeader, int nodeAvailable, string lineList)
        {
            int targetFolder;

            int index = 0;

            // A byte that is not in the pattern shifts the window by the full pattern length. Each
            // pattern byte shifts by its distance from the pattern end, the last occurrence wins,
            // and so the final character gets 0.
            for (; index < 256; index++)
            {
                containerSet[index] = lineList.Length;
            }

            index = 1;
            while (index <= lineList.Length)
            {
                containerSet[lineList[index - 1]] = lineList.Length - index;
                index++;
            }

            int source = lineList.Length;
            int srcCount = wrapperPosition.Length;

            // targetFolder is the 1-based text position aligned with pattern position index. Trace
            // with text "xxabc" and pattern "abc" (table a=2, b=1, c=0, all others 3): starting at
            // 3, 'a' does not match 'c', so the window shifts by max(1, 2) to 5; then 'c', 'b' and
            // 'a' match backward, ending at 2, which is returned.
            targetFolder = source;
            index = targetFolder;

            do
            {
                if (wrapperPosition[targetFolder - 1] == lineList[index - 1])
                {
                    targetFolder--;
                    index--;
                }
                else
                {
                    // On a mismatch the window moves by the larger of the table shift and the
                    // length already matched plus one, so it always moves forward. Comparison then
                    // restarts from the pattern end.
                    if (source - index + 1 > containerSet[wrapperPosition[targetFolder - 1]])
                    {
                        targetFolder += source - index + 1;
                    }
                    else
                    {
                        targetFolder += containerSet[wrapperPosition[targetFolder - 1]];
                    }

                    index = source;
                }
            }
            while ((index >= 1) && (targetFolder <= srcCount));

            // A full match ends the loop with index 0, leaving targetFolder at the match start;
            // otherwise the window has run past the end and the method returns -1.
            if (targetFolder >= srcCount)
            {
                return -1;
            }

            return targetFolder;
        }

        /// <summary>
        /// Tokenizer. It skips spaces, CR and LF, copies bytes up to the next such character into
        /// lineList, reports the copied length and returns the position after the token. Tabs and
        /// brackets are not separators, so "[1" is one token. Bytes beyond lineList's capacity are
        /// skipped without being stored, which truncates a long token while the position still
        /// moves past all of it. A length of 0 means no token remained.
        /// </summary>
        private int ClearPane(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, out int rootManager)
        {
            int bitsList = 0;

            while (managerHeader < nodeAvailable && (wrapperPosition[managerHeader] == ' ' || wrapperPosition[managerHeader] == '\r' || wrapperPosition[managerHeader] == '\n'))
            {
                managerHeader++;
            }

            while (managerHeader < nodeAvailable && (wrapperPosition[managerHeader] != ' ' && wrapperPosition[managerHeader] != '\r' && wrapperPosition[managerHeader] != '\n'))
            {
                if (bitsList < lineList.Length)
                {
                    lineList[bitsList] = (byte)wrapperPosition[managerHeader];
                    bitsList++;
                }
                managerHeader++;
            }

            rootManager = bitsList;

            return managerHeader;
        }

        /// <summary>
        /// Reads a token the way ClearPane does and turns it into an integer by adding each byte
        /// minus 48, times a rising power of ten, from right to left: "123" gives 3 + 2*10 + 1*100
        /// = 123. An empty token gives 0. Bytes are not checked to be digits.
        /// </summary>
        private int SearchPane(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, out int rootManager)
        {
            int bitsList = 0;

            while (managerHeader < nodeAvailable && (wrapperPosition[managerHeader] == ' ' || wrapperPosition[managerHeader] == '\r' || wrapperPosition[managerHeader] == '\n'))
            {
                managerHeader++;
            }

            while (managerHeader < nodeAvailable && wrapperPosition[managerHeader] != ' ' && wrapperPosition[managerHeader] != '\r' && wrapperPosition[managerHeader] != '\n')
            {
                if (bitsList < lineList.Length)
                {
                    lineList[bitsList] = (byte)wrapperPosition[managerHeader];
                    bitsList++;
                }

                managerHeader++;
            }

            rootManager = 0;
            bitsList--;

            for (int i = 1; bitsList >= 0; bitsList--)
            {
                rootManager = rootManager + ((int)(lineList[bitsList] - 48)) * i;
                i *= 10;
            }

            return managerHeader;
        }

        /// <summary>
        /// Reads a bracketed list of numbers. It skips whitespace and consumes an opening byte if
        /// that byte is the given opener or '{'; '{' switches the closer to '}'. It then reads
        /// tokens until one ends with the closer. For "[0.001 0 0 0.001 0 0]" it yields six values,
        /// because the last token "0]" loses its bracket. A closer standing alone as a token ends
        /// the list without adding a value. A token that fails to parse adds 0, since TryParse sets
        /// its output to 0 on failure.
        /// </summary>
        private double[] ToggleMenu(byte[] wrapperPosition, int managerHeader, int nodeAvailable, char lineList, char rootManager)
        {
            List<double> manager = new List<double>();
            int rootList = 0;
            double bitsList = 0d;

            bool used = false;

            while (managerHeader < nodeAvailable && (wrapperPosition[managerHeader] == ' ' || wrapperPosition[managerHeader] == '\r' || wrapperPosition[managerHeader] == '\n'))
            {
                managerHeader++;
            }

            if (managerHeader < nodeAvailable)
            {
                if (wrapperPosition[managerHeader] == lineList || wrapperPosition[managerHeader] == '{')
                {
                    rootManager = wrapperPosition[managerHeader] == '{' ? '}' : rootManager;
                    managerHeader++;
                }

                while (true)
                {
                    managerHeader = ClearPane(wrapperPosition, managerHeader, nodeAvailable, this.wrapperPosition, out rootList);
                    // A token that runs to the end of the data is not added, because this check
                    // breaks out of the loop before parsing.
                    if (rootList == 0 || managerHeader >= nodeAvailable)
                    {
                        break;
                    }

                    if (this.wrapperPosition[rootList - 1] == rootManager)
                    {
                        rootList--;

                        if (rootList == 0)
                        {
                            break;
                        }

                        used = true;
                    }

                    bool backingStore = double.TryParse(Encoding.UTF8.GetString(this.wrapperPosition, 0, rootList), NumberStyles.Float, CultureInfo.InvariantCulture, out bitsList);

                    manager.Add(bitsList);

                    if (used)
                    {
                        break;
                    }
                }
            }

            return manager.ToArray();
        }

        /// <summary>
        /// True only when the lengths agree and the first managerHeader bytes equal the string
        /// character by character. It is used to match tokens in the scratch buffer against fixed
        /// markers.
        /// </summary>
        private bool AttachPackage(byte[] wrapperPosition, int managerHeader, string nodeAvailable)
        {
            if (managerHeader != nodeAvailable.Length)
            {
                return false;
            }

            for (int i = 0; i < managerHeader; i++)
            {
                if (wrapperPosition[i] != nodeAvailable[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the clear-text header in three independent passes. Each pass finds a fixed marker
        /// anywhere in the header with LoadReference and reads what follows it. A missing marker
        /// leaves the matching default in place.
        /// </summary>
        private void ViewWindow(byte[] wrapperPosition, int managerHeader)
        {
            int rootList = 0;
            int bitsList = 0;

            int lineList = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44743));

            if (lineList != -1)
            {
                // Six or more numbers after the first marker replace the matrix; fewer leave it
                // unchanged.
                double[] rootManager = ToggleMenu(wrapperPosition, lineList + ServerFactory.QuoteComponent(44743).Length, managerHeader, '[', ']');

                if (rootManager.Length >= 6)
                {
                    timerLength = new PdfMatrix(rootManager[0], rootManager[1], rootManager[2], rootManager[3], rootManager[4], rootManager[5]);
                }
            }

            lineList = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44766));

            if (lineList != -1)
            {
                // Four or more numbers after the second marker set keywordsInstance to a
                // BoundingBox.
                double[] rootManager = ToggleMenu(wrapperPosition, lineList + ServerFactory.QuoteComponent(44766).Length, managerHeader, '[', ']');

                if (rootManager.Length >= 4)
                {
                    keywordsInstance = new BoundingBox(rootManager[0], rootManager[1], rootManager[2], rootManager[3]);
                }
            }

            lineList = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44785));

            if (lineList != -1)
            {
                bitsList = ClearPane(wrapperPosition, lineList + ServerFactory.QuoteComponent(44785).Length, managerHeader, this.wrapperPosition, out rootList);

                int rootManager = -1;
                int index = 0;

                // If the token after the third marker equals a fixed marker, the built-in tables
                // stand and the flag read by HideControl is set.
                currentGenerator = AttachPackage(this.wrapperPosition, rootList, ServerFactory.QuoteComponent(44804));

                if (!currentGenerator)
                {
                    int i = 0;
                    // Otherwise the token is parsed as a count. Only whether it is above 0
                    // matters: the loop below runs until an empty token, the end of data or the
                    // terminating marker, not for that many entries.
                    bool exists = Int32.TryParse(Encoding.UTF8.GetString(this.wrapperPosition, 0, rootList), NumberStyles.Float, CultureInfo.InvariantCulture, out i);

                    if (i > 0)
                    {
                        // A small state machine reads the per-code names. A start-marker token
                        // moves to state 1 from any state. In state 1, an index valid for both
                        // tables moves to state 2, while an invalid token stays in state 1 so the
                        // next token is tried as the index. In state 2, the next token minus its
                        // first character becomes the name at that index in both tables, and the
                        // state resets. The terminating marker is recognised only in the reset
                        // state.
                        while (true)
                        {
                            bitsList = ClearPane(wrapperPosition, bitsList, managerHeader, this.wrapperPosition, out rootList);
                            if (rootList == 0 || bitsList >= managerHeader)
                            {
                                break;
                            }
                            else if (AttachPackage(this.wrapperPosition, rootList, ServerFactory.QuoteComponent(44837)))
                            {
                                rootManager = 1;
                            }
                            else if (rootManager == 1)
                            {
                                if (Int32.TryParse(Encoding.UTF8.GetString(this.wrapperPosition, 0, rootList), NumberStyles.Float, CultureInfo.InvariantCulture, out index) && index >= 0 && index < activeLine.Length && index < nextSession.Length)
                                {
                                    rootManager = 2;
                                }
                            }
                            else if (rootManager == 2)
                            {
                                string nodeSet = Encoding.UTF8.GetString(this.wrapperPosition, 0, rootList);
                                activeLine[index] = nodeSet.Substring(1);
                                nextSession[index] = nodeSet.Substring(1);

                                rootManager = -1;
                            }
                            else if (AttachPackage(this.wrapperPosition, rootList, ServerFactory.QuoteComponent(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the number of leading plain bytes each body entry discards, taking it from the
        /// token six bytes past a fixed marker's start in the decrypted body. If the marker or
        /// token is missing, parentManager keeps its default of 4. The parse writes straight into
        /// the field, so a token that cannot be parsed sets it to 0.
        /// </summary>
        private void DisconnectDatabase(byte[] wrapperPosition, int managerHeader)
        {
            int nodeAvailable = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44861));

            if (nodeAvailable == -1)
            {
                return;
            }

            nodeAvailable = nodeAvailable + 6;

            int rootManager = 0;

            nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);

            if (rootManager > 0)
            {
                bool backingStore = Int32.TryParse(Encoding.UTF8.GetString(this.wrapperPosition, 0, rootManager), NumberStyles.Float, CultureInfo.InvariantCulture, out this.parentManager);
            }
        }

        /// <summary>
        /// Reads the numbered entries. It finds a marker, reads a count starting six bytes past the
        /// marker's start, and skips tokens until the first entry-start marker. UncheckProcess then
        /// parses at most that many entries while data remains.
        /// </summary>
        private void NavigateFile(byte[] wrapperPosition, int managerHeader)
        {
            int nodeAvailable = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44874));
            if (nodeAvailable == -1)
            {
                return;
            }

            nodeAvailable = nodeAvailable + 6;

            int rootManager = 0;

            nodeAvailable = SearchPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);

            int bitsList = 0;
            bool exists = false;
            while (true)
            {
                nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out bitsList);
                if (bitsList == 0 || nodeAvailable >= managerHeader)
                {
                    break;
                }

                exists = AttachPackage(this.wrapperPosition, bitsList, ServerFactory.QuoteComponent(44837));

                if (exists)
                {
                    break;
                }
            }

            if (exists)
            {
                // Steps back three bytes so that UncheckProcess, which begins by reading and
                // checking the entry-start token itself, reads that token again.
                nodeAvailable -= 3;

                for (int i = 0; i < rootManager && nodeAvailable < managerHeader; i++)
                {
                    UncheckProcess(wrapperPosition, managerHeader, ref nodeAvailable);
                }
            }
        }

        /// <summary>
        /// Parses one numbered entry laid out as a start marker, an index, a byte length, one
        /// further token, a single separator byte, and then that many encrypted bytes. The bytes
        /// are decrypted with seed 4330, dropping parentManager bytes, and stored under the index,
        /// replacing any earlier entry with the same index. On success the position moves to the
        /// end of the line. If the first token is not the start marker, the method returns with the
        /// position after that token, so the caller's next iteration moves on.
        /// </summary>
        private void UncheckProcess(byte[] wrapperPosition, int managerHeader, ref int nodeAvailable)
        {
            int rootManager = 0;

            nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);

            if (rootManager == 0 || nodeAvailable >= managerHeader)
            {
                return;
            }

            if (!AttachPackage(this.wrapperPosition, rootManager, ServerFactory.QuoteComponent(44837)))
            {
                return;
            }

            int rootList = 0;
            nodeAvailable = SearchPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootList);
            // SearchPane can produce a negative value from non-digit bytes, and such an index is
            // not stored.
            if (rootList >= 0)
            {
                int lineList = 0;

                nodeAvailable = SearchPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out lineList);
                if (lineList > 0)
                {
                    nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);
                    // The +1 skips the single byte between the token and the binary data, so the
                    // data must begin exactly there.
                    nodeAvailable = nodeAvailable + 1;

                    // A length larger than the bytes that remain sets the position to the end,
                    // which also stops NavigateFile's loop.
                    if (lineList > managerHeader - nodeAvailable)
                    {
                        nodeAvailable = managerHeader;
                        return;
                    }

                    byte[] bitsList = ClonePage(wrapperPosition, nodeAvailable, lineList, 4330, this.parentManager);
                    filterDisposed[rootList] = bitsList;

                    nodeAvailable = nodeAvailable + lineList;
                    while (nodeAvailable < managerHeader && wrapperPosition[nodeAvailable] != '\n' && wrapperPosition[nodeAvailable] != '\r')
                    {
                        nodeAvailable = nodeAvailable + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the named entries. It finds a marker, reads a count starting twelve bytes past the
        /// marker's start, and moves to the first '/'. SearchTextFile then parses at most that many
        /// entries.
        /// </summary>
        private void DeletePage(byte[] wrapperPosition, int managerHeader)
        {
            int nodeAvailable = LoadReference(wrapperPosition, 0, managerHeader, ServerFactory.QuoteComponent(44887));
            if (nodeAvailable == -1)
            {
                return;
            }

            nodeAvailable = nodeAvailable + 12;

            int rootManager = 0;
            nodeAvailable = SearchPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);

            while (nodeAvailable < managerHeader && wrapperPosition[nodeAvailable] != '/')
            {
                nodeAvailable = nodeAvailable + 1;
            }

            for (int i = 0; i < rootManager && nodeAvailable < managerHeader; i++)
            {
                SearchTextFile(wrapperPosition, managerHeader, ref nodeAvailable);
            }
        }

        /// <summary>
        /// Parses one named entry. A token starting with '/' supplies the key (its text after the
        /// first character), followed by a byte length, one further token, one separator byte and
        /// the encrypted bytes. The bytes are decrypted like the numbered entries (seed 4330,
        /// parentManager bytes dropped) and stored in containerMap, replacing any entry with the
        /// same name. If the position is not at a '/', nothing is consumed, so DeletePage's
        /// remaining iterations all return at once.
        /// </summary>
        private void SearchTextFile(byte[] wrapperPosition, int managerHeader, ref int nodeAvailable)
        {
            if (nodeAvailable >= wrapperPosition.Length || wrapperPosition[nodeAvailable] != '/')
            {
                return;
            }

            int rootManager = 0;

            nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);

            string bitsList = Encoding.UTF8.GetString(this.wrapperPosition, 0, rootManager);
            bitsList = bitsList.Substring(1);

            int lineList = 0;
            nodeAvailable = SearchPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out lineList);

            nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);
            nodeAvailable = nodeAvailable + 1;

            // A negative length, or one larger than what remains, moves the position to the end
            // and stops further entries.
            if (lineList < 0 || lineList > managerHeader - nodeAvailable)
            {
                nodeAvailable = managerHeader;
                return;
            }

            byte[] rootList = ClonePage(wrapperPosition, nodeAvailable, lineList, 4330, this.parentManager);
            containerMap[bitsList] = rootList;

            nodeAvailable = nodeAvailable + lineList;
            // Skips the token after the data and any whitespace, so that the next call starts at
            // the following entry's '/'.
            nodeAvailable = ClearPane(wrapperPosition, nodeAvailable, managerHeader, this.wrapperPosition, out rootManager);
            while (nodeAvailable < managerHeader && (wrapperPosition[nodeAvailable] == ' ' || wrapperPosition[nodeAvailable] == '\r' || wrapperPosition[nodeAvailable] == '\n'))
            {
                nodeAvailable = nodeAvailable + 1;
            }
        }
    }
}
