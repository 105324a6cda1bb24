/*
 * Parses a font program stream into lookup tables. The plain-text header is read up to an end
 * marker and gives a six-number matrix, a four-number box and a 256-entry code-to-name table. The
 * rest of the stream is decrypted with a rolling-key byte cipher and scanned for two groups of
 * entries: byte strings keyed by integer index and byte strings keyed by name, each decrypted
 * again with a second key. DisposePartition must run before GenerateDrive, SelectServer or
 * DeployWindow can return anything other than null. Every scan shares the 1024-byte token buffer
 * and the 256-entry skip table held in fields, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the parsed tables and the cipher state. The constructor fills both code-to-name tables
    /// with defaults, and DisposePartition later replaces entries and fills the two byte-string
    /// dictionaries.
    /// </summary>
    internal class DomainProvider : TemplateTree
    {
        /// <summary>
        /// Set in BatchBuildDomain when the token after the third header keyword equals the string
        /// from RegisterOutline(44804). When it is true, the default code-to-name tables are left
        /// unchanged.
        /// </summary>
        private bool fontEnabled;

        /// <summary>
        /// Six-number matrix parsed from the header. DisposePartition uses its M11 to derive
        /// idCount.
        /// </summary>
        private PdfMatrix userDataCollection;

        /// <summary>
        /// Scratch buffer that every tokenizer call writes into. Its contents are valid only until
        /// the next QuoteNetwork or FindView call, and a token longer than 1024 bytes overruns it.
        /// </summary>
        private byte[] firstGenerator;

        /// <summary>
        /// Second code-to-name table, read by SelectServer. It is built exactly like lineCount and
        /// is written in step with it.
        /// </summary>
        private string[] timerDisposed;

        /// <summary>
        /// Code-to-name table exposed through FormatDirectory. Index is a byte code from 0 to 255.
        /// </summary>
        private string[] lineCount;

        /// <summary>
        /// Number of leading decrypted bytes to drop from each entry string. It starts at 4 and
        /// ListSymbol may replace it before any entry is decrypted.
        /// </summary>
        private int reason;

        /// <summary>
        /// Skip table for the substring search in AddNode. It is rebuilt on every AddNode call, so
        /// it holds no state between searches.
        /// </summary>
        private int[] timerCount;

        /// <summary>
        /// Decrypted entry strings keyed by the integer index read in ViewFile. A repeated index
        /// keeps only the last string.
        /// </summary>
        private Dictionary<int, byte[]> childOutput;

        /// <summary>
        /// Decrypted entry strings keyed by name, filled by ReplaceReference. Its Count becomes
        /// EditMenu.
        /// </summary>
        private Dictionary<string, byte[]> userDataAvailable;

        /// <summary>
        /// Single encoding record built at the end of DisposePartition and exposed through
        /// ConnectAssembly. It stays null until then.
        /// </summary>
        private OtfEncodingRecordTable[] windowSet;

        internal DomainProvider()
        {
            this.userDataCollection = new PdfMatrix();
            this.firstGenerator = new byte[1024];
            this.timerCount = new int[256];
            // Default number of bytes dropped from each decrypted entry, used when the body has no
            // value for ListSymbol to read.
            this.reason = 4;
            this.childOutput = new Dictionary<int, byte[]>();
            this.userDataAvailable = new Dictionary<string, byte[]>();
            this.rootOptions = AspectScope.childData;

            // Both tables get their defaults here, so BatchBuildDomain only has to overwrite the
            // codes the header lists.
            this.InsertPage();

            this.DetachTemplate();
        }

        /// <summary>
        /// True only after DisposePartition has parsed a header whose encoding token matched
        /// RegisterOutline(44804).
        /// </summary>
        internal bool UnregisterIcon => this.fontEnabled;

        /// <summary>
        /// Returns the live array, not a copy, so callers that write to it change the table
        /// SelectServer does not use but FormatDirectory does.
        /// </summary>
        internal override string[] FormatDirectory => this.lineCount;

        internal override OtfEncodingRecordTable[] ConnectAssembly => this.windowSet;

        /// <summary>
        /// Sniffs the first 24 bytes of the stream as UTF-8 text and reports whether either of two
        /// marker strings appears anywhere in them. A short read leaves the unread bytes as zeros.
        /// The stream is left advanced by the bytes read.
        /// </summary>
        internal static bool UncheckDevice(Stream firstGenerator)
        {
            byte[] buffer = new byte[24];
            firstGenerator.Read(buffer, 0, buffer.Length);

            string head = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            // The second marker is checked only when the first one is missing, so the result is
            // true when either one is found.
            if (head.IndexOf(FunctionLayout.RegisterOutline(44663)) == -1)
            {
                return head.IndexOf(FunctionLayout.RegisterOutline(44684)) != -1;
            }
            return true;
        }

        /// <summary>
        /// Builds the default code-to-name table. Every code first gets the same filler name, then
        /// codes 32 to 126 and a scattered set from 161 to 251 get their own names. Codes with no
        /// entry below keep the filler.
        /// </summary>
        private void InsertPage()
        {
            this.lineCount = new string[256];

            // Filling every slot first guarantees no null entry, which GenerateDrive and
            // SelectServer would otherwise skip.
            for (int index = 0; index < this.lineCount.Length; index++)
            {
                this.lineCount[index] = FunctionLayout.RegisterOutline(30907);
            }

            // These assignments must stay identical to those in DetachTemplate, because both
            // tables start from the same defaults and BatchBuildDomain overwrites both at the same
            // codes.
            this.lineCount[32] = FunctionLayout.RegisterOutline(30922);
            this.lineCount[33] = FunctionLayout.RegisterOutline(30933);
            this.lineCount[34] = FunctionLayout.RegisterOutline(30946);
            this.lineCount[35] = FunctionLayout.RegisterOutline(30963);
            this.lineCount[36] = FunctionLayout.RegisterOutline(30984);
            this.lineCount[37] = FunctionLayout.RegisterOutline(30997);
            this.lineCount[38] = FunctionLayout.RegisterOutline(31012);
            this.lineCount[39] = FunctionLayout.RegisterOutline(31031);
            this.lineCount[40] = FunctionLayout.RegisterOutline(31052);
            this.lineCount[41] = FunctionLayout.RegisterOutline(31071);
            this.lineCount[42] = FunctionLayout.RegisterOutline(31092);
            this.lineCount[43] = FunctionLayout.RegisterOutline(31109);
            this.lineCount[44] = FunctionLayout.RegisterOutline(31118);
            this.lineCount[45] = FunctionLayout.RegisterOutline(31129);
            this.lineCount[46] = FunctionLayout.RegisterOutline(31142);
            this.lineCount[47] = FunctionLayout.RegisterOutline(31155);
            this.lineCount[48] = FunctionLayout.RegisterOutline(31166);
            this.lineCount[49] = FunctionLayout.RegisterOutline(31175);
            this.lineCount[50] = FunctionLayout.RegisterOutline(31182);
            this.lineCount[51] = FunctionLayout.RegisterOutline(31189);
            this.lineCount[52] = FunctionLayout.RegisterOutline(31200);
            this.lineCount[53] = FunctionLayout.RegisterOutline(31209);
            this.lineCount[54] = FunctionLayout.RegisterOutline(31218);
            this.lineCount[55] = FunctionLayout.RegisterOutline(31225);
            this.lineCount[56] = FunctionLayout.RegisterOutline(31236);
            this.lineCount[57] = FunctionLayout.RegisterOutline(31247);
            this.lineCount[58] = FunctionLayout.RegisterOutline(31256);
            this.lineCount[59] = FunctionLayout.RegisterOutline(31267);
            this.lineCount[60] = FunctionLayout.RegisterOutline(31286);
            this.lineCount[61] = FunctionLayout.RegisterOutline(31295);
            this.lineCount[62] = FunctionLayout.RegisterOutline(31306);
            this.lineCount[63] = FunctionLayout.RegisterOutline(31321);
            this.lineCount[64] = FunctionLayout.RegisterOutline(31338);
            this.lineCount[65] = FunctionLayout.RegisterOutline(31343);
            this.lineCount[66] = FunctionLayout.RegisterOutline(31346);
            this.lineCount[67] = FunctionLayout.RegisterOutline(31349);
            this.lineCount[68] = FunctionLayout.RegisterOutline(31352);
            this.lineCount[69] = FunctionLayout.RegisterOutline(31355);
            this.lineCount[70] = FunctionLayout.RegisterOutline(31358);
            this.lineCount[71] = FunctionLayout.RegisterOutline(31361);
            this.lineCount[72] = FunctionLayout.RegisterOutline(166);
            this.lineCount[73] = FunctionLayout.RegisterOutline(31364);
            this.lineCount[74] = FunctionLayout.RegisterOutline(31367);
            this.lineCount[75] = FunctionLayout.RegisterOutline(31370);
            this.lineCount[76] = FunctionLayout.RegisterOutline(31373);
            this.lineCount[77] = FunctionLayout.RegisterOutline(31376);
            this.lineCount[78] = FunctionLayout.RegisterOutline(31379);
            this.lineCount[79] = FunctionLayout.RegisterOutline(31382);
            this.lineCount[80] = FunctionLayout.RegisterOutline(31385);
            this.lineCount[81] = FunctionLayout.RegisterOutline(31388);
            this.lineCount[82] = FunctionLayout.RegisterOutline(31391);
            this.lineCount[83] = FunctionLayout.RegisterOutline(31394);
            this.lineCount[84] = FunctionLayout.RegisterOutline(31397);
            this.lineCount[85] = FunctionLayout.RegisterOutline(31400);
            this.lineCount[86] = FunctionLayout.RegisterOutline(163);
            this.lineCount[87] = FunctionLayout.RegisterOutline(31403);
            this.lineCount[88] = FunctionLayout.RegisterOutline(31406);
            this.lineCount[89] = FunctionLayout.RegisterOutline(31409);
            this.lineCount[90] = FunctionLayout.RegisterOutline(31412);
            this.lineCount[91] = FunctionLayout.RegisterOutline(31415);
            this.lineCount[92] = FunctionLayout.RegisterOutline(31438);
            this.lineCount[93] = FunctionLayout.RegisterOutline(31457);
            this.lineCount[94] = FunctionLayout.RegisterOutline(31482);
            this.lineCount[95] = FunctionLayout.RegisterOutline(31505);
            this.lineCount[96] = FunctionLayout.RegisterOutline(31526);
            this.lineCount[97] = FunctionLayout.RegisterOutline(31545);
            this.lineCount[98] = FunctionLayout.RegisterOutline(31548);
            this.lineCount[99] = FunctionLayout.RegisterOutline(31551);
            this.lineCount[100] = FunctionLayout.RegisterOutline(31554);
            this.lineCount[101] = FunctionLayout.RegisterOutline(31557);
            this.lineCount[102] = FunctionLayout.RegisterOutline(31560);
            this.lineCount[103] = FunctionLayout.RegisterOutline(31563);
            this.lineCount[104] = FunctionLayout.RegisterOutline(31566);
            this.lineCount[105] = FunctionLayout.RegisterOutline(31569);
            this.lineCount[106] = FunctionLayout.RegisterOutline(31572);
            this.lineCount[107] = FunctionLayout.RegisterOutline(31575);
            this.lineCount[108] = FunctionLayout.RegisterOutline(31578);
            this.lineCount[109] = FunctionLayout.RegisterOutline(31581);
            this.lineCount[110] = FunctionLayout.RegisterOutline(31584);
            this.lineCount[111] = FunctionLayout.RegisterOutline(31587);
            this.lineCount[112] = FunctionLayout.RegisterOutline(31590);
            this.lineCount[113] = FunctionLayout.RegisterOutline(31593);
            this.lineCount[114] = FunctionLayout.RegisterOutline(31596);
            this.lineCount[115] = FunctionLayout.RegisterOutline(31599);
            this.lineCount[116] = FunctionLayout.RegisterOutline(31602);
            this.lineCount[117] = FunctionLayout.RegisterOutline(31605);
            this.lineCount[118] = FunctionLayout.RegisterOutline(31608);
            this.lineCount[119] = FunctionLayout.RegisterOutline(31611);
            this.lineCount[120] = FunctionLayout.RegisterOutline(31614);
            this.lineCount[121] = FunctionLayout.RegisterOutline(31617);
            this.lineCount[122] = FunctionLayout.RegisterOutline(31620);
            this.lineCount[123] = FunctionLayout.RegisterOutline(31623);
            this.lineCount[124] = FunctionLayout.RegisterOutline(31642);
            this.lineCount[125] = FunctionLayout.RegisterOutline(31649);
            this.lineCount[126] = FunctionLayout.RegisterOutline(31670);
            this.lineCount[161] = FunctionLayout.RegisterOutline(31691);
            this.lineCount[162] = FunctionLayout.RegisterOutline(31712);
            this.lineCount[163] = FunctionLayout.RegisterOutline(31721);
            this.lineCount[164] = FunctionLayout.RegisterOutline(31738);
            this.lineCount[165] = FunctionLayout.RegisterOutline(31755);
            this.lineCount[166] = FunctionLayout.RegisterOutline(31762);
            this.lineCount[167] = FunctionLayout.RegisterOutline(31775);
            this.lineCount[168] = FunctionLayout.RegisterOutline(44713);
            this.lineCount[169] = FunctionLayout.RegisterOutline(31807);
            this.lineCount[170] = FunctionLayout.RegisterOutline(31830);
            this.lineCount[171] = FunctionLayout.RegisterOutline(31855);
            this.lineCount[172] = FunctionLayout.RegisterOutline(31882);
            this.lineCount[173] = FunctionLayout.RegisterOutline(31909);
            this.lineCount[174] = FunctionLayout.RegisterOutline(31938);
            this.lineCount[175] = FunctionLayout.RegisterOutline(31943);
            this.lineCount[177] = FunctionLayout.RegisterOutline(31948);
            this.lineCount[178] = FunctionLayout.RegisterOutline(31961);
            this.lineCount[179] = FunctionLayout.RegisterOutline(31974);
            this.lineCount[180] = FunctionLayout.RegisterOutline(31993);
            this.lineCount[182] = FunctionLayout.RegisterOutline(32022);
            this.lineCount[183] = FunctionLayout.RegisterOutline(32041);
            this.lineCount[184] = FunctionLayout.RegisterOutline(32054);
            this.lineCount[185] = FunctionLayout.RegisterOutline(32083);
            this.lineCount[186] = FunctionLayout.RegisterOutline(32108);
            this.lineCount[187] = FunctionLayout.RegisterOutline(32135);
            this.lineCount[188] = FunctionLayout.RegisterOutline(32164);
            this.lineCount[189] = FunctionLayout.RegisterOutline(32181);
            this.lineCount[191] = FunctionLayout.RegisterOutline(32204);
            this.lineCount[193] = FunctionLayout.RegisterOutline(32229);
            this.lineCount[194] = FunctionLayout.RegisterOutline(32240);
            this.lineCount[195] = FunctionLayout.RegisterOutline(32251);
            this.lineCount[196] = FunctionLayout.RegisterOutline(32272);
            this.lineCount[197] = FunctionLayout.RegisterOutline(32283);
            this.lineCount[198] = FunctionLayout.RegisterOutline(32296);
            this.lineCount[199] = FunctionLayout.RegisterOutline(32307);
            this.lineCount[200] = FunctionLayout.RegisterOutline(32326);
            this.lineCount[202] = FunctionLayout.RegisterOutline(32343);
            this.lineCount[203] = FunctionLayout.RegisterOutline(32352);
            this.lineCount[205] = FunctionLayout.RegisterOutline(32367);
            this.lineCount[206] = FunctionLayout.RegisterOutline(32392);
            this.lineCount[207] = FunctionLayout.RegisterOutline(32405);
            this.lineCount[208] = FunctionLayout.RegisterOutline(32416);
            this.lineCount[225] = FunctionLayout.RegisterOutline(32429);
            this.lineCount[227] = FunctionLayout.RegisterOutline(32434);
            this.lineCount[232] = FunctionLayout.RegisterOutline(32457);
            this.lineCount[233] = FunctionLayout.RegisterOutline(32470);
            this.lineCount[234] = FunctionLayout.RegisterOutline(32483);
            this.lineCount[235] = FunctionLayout.RegisterOutline(32488);
            this.lineCount[241] = FunctionLayout.RegisterOutline(32513);
            this.lineCount[245] = FunctionLayout.RegisterOutline(32518);
            this.lineCount[248] = FunctionLayout.RegisterOutline(32535);
            this.lineCount[249] = FunctionLayout.RegisterOutline(32548);
            this.lineCount[250] = FunctionLayout.RegisterOutline(32561);
            this.lineCount[251] = FunctionLayout.RegisterOutline(32566);
        }

        /// <summary>
        /// Builds timerDisposed with the same filler name and the same per-code names as
        /// InsertPage. The two tables then diverge only if something outside BatchBuildDomain
        /// writes one of them.
        /// </summary>
        private void DetachTemplate()
        {
            this.timerDisposed = new string[256];

            for (int index = 0; index < this.timerDisposed.Length; index++)
            {
                this.timerDisposed[index] = FunctionLayout.RegisterOutline(30907);
            }

            this.timerDisposed[32] = FunctionLayout.RegisterOutline(30922);
            this.timerDisposed[33] = FunctionLayout.RegisterOutline(30933);
            this.timerDisposed[34] = FunctionLayout.RegisterOutline(30946);
            this.timerDisposed[35] = FunctionLayout.RegisterOutline(30963);
            this.timerDisposed[36] = FunctionLayout.RegisterOutline(30984);
            this.timerDisposed[37] = FunctionLayout.RegisterOutline(30997);
            this.timerDisposed[38] = FunctionLayout.RegisterOutline(31012);
            this.timerDisposed[39] = FunctionLayout.RegisterOutline(31031);
            this.timerDisposed[40] = FunctionLayout.RegisterOutline(31052);
            this.timerDisposed[41] = FunctionLayout.RegisterOutline(31071);
            this.timerDisposed[42] = FunctionLayout.RegisterOutline(31092);
            this.timerDisposed[43] = FunctionLayout.RegisterOutline(31109);
            this.timerDisposed[44] = FunctionLayout.RegisterOutline(31118);
            this.timerDisposed[45] = FunctionLayout.RegisterOutline(31129);
            this.timerDisposed[46] = FunctionLayout.RegisterOutline(31142);
            this.timerDisposed[47] = FunctionLayout.RegisterOutline(31155);
            this.timerDisposed[48] = FunctionLayout.RegisterOutline(31166);
            this.timerDisposed[49] = FunctionLayout.RegisterOutline(31175);
            this.timerDisposed[50] = FunctionLayout.RegisterOutline(31182);
            this.timerDisposed[51] = FunctionLayout.RegisterOutline(31189);
            this.timerDisposed[52] = FunctionLayout.RegisterOutline(31200);
            this.timerDisposed[53] = FunctionLayout.RegisterOutline(31209);
            this.timerDisposed[54] = FunctionLayout.RegisterOutline(31218);
            this.timerDisposed[55] = FunctionLayout.RegisterOutline(31225);
            this.timerDisposed[56] = FunctionLayout.RegisterOutline(31236);
            this.timerDisposed[57] = FunctionLayout.RegisterOutline(31247);
            this.timerDisposed[58] = FunctionLayout.RegisterOutline(31256);
            this.timerDisposed[59] = FunctionLayout.RegisterOutline(31267);
            this.timerDisposed[60] = FunctionLayout.RegisterOutline(31286);
            this.timerDisposed[61] = FunctionLayout.RegisterOutline(31295);
            this.timerDisposed[62] = FunctionLayout.RegisterOutline(31306);
            this.timerDisposed[63] = FunctionLayout.RegisterOutline(31321);
            this.timerDisposed[64] = FunctionLayout.RegisterOutline(31338);
            this.timerDisposed[65] = FunctionLayout.RegisterOutline(31343);
            this.timerDisposed[66] = FunctionLayout.RegisterOutline(31346);
            this.timerDisposed[67] = FunctionLayout.RegisterOutline(31349);
            this.timerDisposed[68] = FunctionLayout.RegisterOutline(31352);
            this.timerDisposed[69] = FunctionLayout.RegisterOutline(31355);
            this.timerDisposed[70] = FunctionLayout.RegisterOutline(31358);
            this.timerDisposed[71] = FunctionLayout.RegisterOutline(31361);
            this.timerDisposed[72] = FunctionLayout.RegisterOutline(166);
            this.timerDisposed[73] = FunctionLayout.RegisterOutline(31364);
            this.timerDisposed[74] = FunctionLayout.RegisterOutline(31367);
            this.timerDisposed[75] = FunctionLayout.RegisterOutline(31370);
            this.timerDisposed[76] = FunctionLayout.RegisterOutline(31373);
            this.timerDisposed[77] = FunctionLayout.RegisterOutline(31376);
            this.timerDisposed[78] = FunctionLayout.RegisterOutline(31379);
            this.timerDisposed[79] = FunctionLayout.RegisterOutline(31382);
            this.timerDisposed[80] = FunctionLayout.RegisterOutline(31385);
            this.timerDisposed[81] = FunctionLayout.RegisterOutline(31388);
            this.timerDisposed[82] = FunctionLayout.RegisterOutline(31391);
            this.timerDisposed[83] = FunctionLayout.RegisterOutline(31394);
            this.timerDisposed[84] = FunctionLayout.RegisterOutline(31397);
            this.timerDisposed[85] = FunctionLayout.RegisterOutline(31400);
            this.timerDisposed[86] = FunctionLayout.RegisterOutline(163);
            this.timerDisposed[87] = FunctionLayout.RegisterOutline(31403);
            this.timerDisposed[88] = FunctionLayout.RegisterOutline(31406);
            this.timerDisposed[89] = FunctionLayout.RegisterOutline(31409);
            this.timerDisposed[90] = FunctionLayout.RegisterOutline(31412);
            this.timerDisposed[91] = FunctionLayout.RegisterOutline(31415);
            this.timerDisposed[92] = FunctionLayout.RegisterOutline(31438);
            this.timerDisposed[93] = FunctionLayout.RegisterOutline(31457);
            this.timerDisposed[94] = FunctionLayout.RegisterOutline(31482);
            this.timerDisposed[95] = FunctionLayout.RegisterOutline(31505);
            this.timerDisposed[96] = FunctionLayout.RegisterOutline(31526);
            this.timerDisposed[97] = FunctionLayout.RegisterOutline(31545);
            this.timerDisposed[98] = FunctionLayout.RegisterOutline(31548);
            this.timerDisposed[99] = FunctionLayout.RegisterOutline(31551);
            this.timerDisposed[100] = FunctionLayout.RegisterOutline(31554);
            this.timerDisposed[101] = FunctionLayout.RegisterOutline(31557);
            this.timerDisposed[102] = FunctionLayout.RegisterOutline(31560);
            this.timerDisposed[103] = FunctionLayout.RegisterOutline(31563);
            this.timerDisposed[104] = FunctionLayout.RegisterOutline(31566);
            this.timerDisposed[105] = FunctionLayout.RegisterOutline(31569);
            this.timerDisposed[106] = FunctionLayout.RegisterOutline(31572);
            this.timerDisposed[107] = FunctionLayout.RegisterOutline(31575);
            this.timerDisposed[108] = FunctionLayout.RegisterOutline(31578);
            this.timerDisposed[109] = FunctionLayout.RegisterOutline(31581);
            this.timerDisposed[110] = FunctionLayout.RegisterOutline(31584);
            this.timerDisposed[111] = FunctionLayout.RegisterOutline(31587);
            this.timerDisposed[112] = FunctionLayout.RegisterOutline(31590);
            this.timerDisposed[113] = FunctionLayout.RegisterOutline(31593);
            this.timerDisposed[114] = FunctionLayout.RegisterOutline(31596);
            this.timerDisposed[115] = FunctionLayout.RegisterOutline(31599);
            this.timerDisposed[116] = FunctionLayout.RegisterOutline(31602);
            this.timerDisposed[117] = FunctionLayout.RegisterOutline(31605);
            this.timerDisposed[118] = FunctionLayout.RegisterOutline(31608);
            this.timerDisposed[119] = FunctionLayout.RegisterOutline(31611);
            this.timerDisposed[120] = FunctionLayout.RegisterOutline(31614);
            this.timerDisposed[121] = FunctionLayout.RegisterOutline(31617);
            this.timerDisposed[122] = FunctionLayout.RegisterOutline(31620);
            this.timerDisposed[123] = FunctionLayout.RegisterOutline(31623);
            this.timerDisposed[124] = FunctionLayout.RegisterOutline(31642);
            this.timerDisposed[125] = FunctionLayout.RegisterOutline(31649);
            this.timerDisposed[126] = FunctionLayout.RegisterOutline(31670);
            this.timerDisposed[161] = FunctionLayout.RegisterOutline(31691);
            this.timerDisposed[162] = FunctionLayout.RegisterOutline(31712);
            this.timerDisposed[163] = FunctionLayout.RegisterOutline(31721);
            this.timerDisposed[164] = FunctionLayout.RegisterOutline(31738);
            this.timerDisposed[165] = FunctionLayout.RegisterOutline(31755);
            this.timerDisposed[166] = FunctionLayout.RegisterOutline(31762);
            this.timerDisposed[167] = FunctionLayout.RegisterOutline(31775);
            this.timerDisposed[168] = FunctionLayout.RegisterOutline(44713);
            this.timerDisposed[169] = FunctionLayout.RegisterOutline(31807);
            this.timerDisposed[170] = FunctionLayout.RegisterOutline(31830);
            this.timerDisposed[171] = FunctionLayout.RegisterOutline(31855);
            this.timerDisposed[172] = FunctionLayout.RegisterOutline(31882);
            this.timerDisposed[173] = FunctionLayout.RegisterOutline(31909);
            this.timerDisposed[174] = FunctionLayout.RegisterOutline(31938);
            this.timerDisposed[175] = FunctionLayout.RegisterOutline(31943);
            this.timerDisposed[177] = FunctionLayout.RegisterOutline(31948);
            this.timerDisposed[178] = FunctionLayout.RegisterOutline(31961);
            this.timerDisposed[179] = FunctionLayout.RegisterOutline(31974);
            this.timerDisposed[180] = FunctionLayout.RegisterOutline(31993);
            this.timerDisposed[182] = FunctionLayout.RegisterOutline(32022);
            this.timerDisposed[183] = FunctionLayout.RegisterOutline(32041);
            this.timerDisposed[184] = FunctionLayout.RegisterOutline(32054);
            this.timerDisposed[185] = FunctionLayout.RegisterOutline(32083);
            this.timerDisposed[186] = FunctionLayout.RegisterOutline(32108);
            this.timerDisposed[187] = FunctionLayout.RegisterOutline(32135);
            this.timerDisposed[188] = FunctionLayout.RegisterOutline(32164);
            this.timerDisposed[189] = FunctionLayout.RegisterOutline(32181);
            this.timerDisposed[191] = FunctionLayout.RegisterOutline(32204);
            this.timerDisposed[193] = FunctionLayout.RegisterOutline(32229);
            this.timerDisposed[194] = FunctionLayout.RegisterOutline(32240);
            this.timerDisposed[195] = FunctionLayout.RegisterOutline(32251);
            this.timerDisposed[196] = FunctionLayout.RegisterOutline(32272);
            this.timerDisposed[197] = FunctionLayout.RegisterOutline(32283);
            this.timerDisposed[198] = FunctionLayout.RegisterOutline(32296);
            this.timerDisposed[199] = FunctionLayout.RegisterOutline(32307);
            this.timerDisposed[200] = FunctionLayout.RegisterOutline(32326);
            this.timerDisposed[202] = FunctionLayout.RegisterOutline(32343);
            this.timerDisposed[203] = FunctionLayout.RegisterOutline(32352);
            this.timerDisposed[205] = FunctionLayout.RegisterOutline(32367);
            this.timerDisposed[206] = FunctionLayout.RegisterOutline(32392);
            this.timerDisposed[207] = FunctionLayout.RegisterOutline(32405);
            this.timerDisposed[208] = FunctionLayout.RegisterOutline(32416);
            this.timerDisposed[225] = FunctionLayout.RegisterOutline(32429);
            this.timerDisposed[227] = FunctionLayout.RegisterOutline(32434);
            this.timerDisposed[232] = FunctionLayout.RegisterOutline(32457);
            this.timerDisposed[233] = FunctionLayout.RegisterOutline(32470);
            this.timerDisposed[234] = FunctionLayout.RegisterOutline(32483);
            this.timerDisposed[235] = FunctionLayout.RegisterOutline(32488);
            this.timerDisposed[241] = FunctionLayout.RegisterOutline(32513);
            this.timerDisposed[245] = FunctionLayout.RegisterOutline(32518);
            this.timerDisposed[248] = FunctionLayout.RegisterOutline(32535);
            this.timerDisposed[249] = FunctionLayout.RegisterOutline(32548);
            this.timerDisposed[250] = FunctionLayout.RegisterOutline(32561);
            this.timerDisposed[251] = FunctionLayout.RegisterOutline(32566);
        }

        /// <summary>
        /// Character codes map to themselves, so a code is used unchanged as the table index.
        /// </summary>
        internal override int SplitWindow(int firstGenerator) => firstGenerator;

        /// <summary>
        /// Hands glyph construction to a FileSerializer built over this provider, so it can read
        /// the tables filled by DisposePartition. The double argument is not passed on.
        /// </summary>
        protected override GlyphDefinition JoinAssembly(int firstGenerator, double childData, ExtensibleGraphicPath addressDisposed)
        {
            FileSerializer instance = new FileSerializer(this);
            return instance.DeleteProcess(firstGenerator, addressDisposed);
        }

        /// <summary>
        /// Linear search of the base class childWindow table for an exact name. It returns the
        /// first matching index, and returns 0 both when the name is at index 0 and when it is
        /// absent.
        /// </summary>
        internal override int DeleteServer(string firstGenerator)
        {
            int num = 0;
            for (int index = 0; index < this.childWindow.Length; index++)
            {
                if (this.childWindow[index] == firstGenerator)
                {
                    num = index;
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Maps a code to a name through childWindow, then to the decrypted string stored under
        /// that name. It returns null when the code is 256 or more, when the slot is null, or when
        /// no string has that name.
        /// </summary>
        internal byte[] GenerateDrive(int firstGenerator)
        {
            byte[] buffer = null;
            if (firstGenerator < 256)
            {
                string str = this.childWindow[firstGenerator];
                if (str != null)
                {
                    this.userDataAvailable.TryGetValue(str, out buffer);
                }
            }
            return buffer;
        }

        /// <summary>
        /// Same lookup as GenerateDrive but through timerDisposed. With defaults in place, a code
        /// with no parsed entry resolves to the filler name, and that finds a string only if one
        /// was stored under it.
        /// </summary>
        internal byte[] SelectServer(int firstGenerator)
        {
            byte[] buffer = null;
            if (firstGenerator < 256)
            {
                string str = this.timerDisposed[firstGenerator];
                if (str != null)
                {
                    this.userDataAvailable.TryGetValue(str, out buffer);
                }
            }
            return buffer;
        }

        /// <summary>
        /// Returns the decrypted indexed entry stored by ViewFile, or null when that index was
        /// never stored.
        /// </summary>
        internal byte[] DeployWindow(int firstGenerator)
        {
            byte[] buffer = null;
            this.childOutput.TryGetValue(firstGenerator, out buffer);
            return buffer;
        }

        /// <summary>
        /// Parses a whole font stream. The header is read up to its end marker, the remaining bytes
        /// are read after any leading whitespace, and the remainder is decrypted with key 55665
        /// while its first 4 plain bytes are dropped. The header and then the decrypted body are
        /// scanned, and at the end the glyph count, idCount and the encoding record are set. The
        /// stream must be seekable, because UnregisterOptions uses Position and Length.
        /// </summary>
        internal void DisposePartition(Stream firstGenerator)
        {
            byte[] childData = new byte[16384];
            // Reads the header up to and including the end marker's trigger byte. length is that
            // byte's index, so the header passed on excludes it.
            int length = this.JoinDrive(firstGenerator, childData);
            byte[] array = new byte[256000];
            // Reads at most 256000 bytes in one Read call, so nextOptions is the count actually
            // read, which may be less than what remains.
            int nextOptions = this.UnregisterOptions(firstGenerator, array);
            int startIndex = 0;
            // A body that starts with byte 128 followed by 1 or 2 has a six-byte segment header
            // before the cipher text. Those six bytes are skipped so they do not enter the cipher.
            if (array[0] == 128)
            {
                if (array[1] == 1 || array[1] == 2)
                {
                    startIndex = 6;
                }
            }

            // The body is decrypted with key 55665, and the 4 bytes dropped from the front still
            // advance the key. The result is 4 bytes shorter than the clamped input.
            array = this.ProcessLine(array, startIndex, nextOptions, 55665, 4);

            // Keeps the scan limit in step with the 4 bytes dropped by ProcessLine.
            nextOptions -= 4;

            // The header goes first and the body second. ListSymbol must run before ReduceProcess
            // and ExitTreeNode, because both decrypt their entries using the reason value it sets.
            this.BatchBuildDomain(childData, length);
            this.ListSymbol(array, nextOptions);
            this.ReduceProcess(array, nextOptions);
            this.ExitTreeNode(array, nextOptions);

            // Glyph count is the number of distinct names stored by ExitTreeNode, so a name
            // repeated in the body counts once.
            this.EditMenu = this.userDataAvailable.Count;

            if (this.userDataCollection == null)
            {
                this.idCount = 1000;
            }
            else
            {
                // Inverts the matrix scale and rounds to the nearest integer. For example, M11 =
                // 0.001 gives 1 / 0.001 + 0.5 = 1000.5, which truncates to 1000.
                this.idCount = (ushort)(1d / this.userDataCollection.M11 + 0.5);
            }

            // Builds exactly one encoding record, with platform ID 3, encoding ID 1 and the Symbol
            // encoding. The same object is also stored in outputToken, so changes to one show
            // through the other.
            this.windowSet = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
            encodingRecord.PlatformID = (ushort)3;
            encodingRecord.EncodingID = (ushort)1;
            encodingRecord.Encoding = PdfFontEncoding.Symbol;
            this.windowSet[0] = encodingRecord;
            this.outputToken = encodingRecord;
        }

        /// <summary>
        /// Reads the stream byte by byte into childData until it ends with the marker from
        /// RegisterOutline(44732), and returns the index of the trigger byte. The marker must
        /// appear within the first 16384 bytes, because no bound is checked before each write.
        /// </summary>
        private int JoinDrive(Stream firstGenerator, byte[] childData)
        {
            int index = 0;
            while (true)
            {
                // At end of stream ReadByte gives -1, which the cast stores as 255, so the end of
                // the stream is not detected here.
                childData[index] = (byte)firstGenerator.ReadByte();
                // Only byte 99 triggers the backward comparison. That byte must equal character 4
                // of the marker, or the comparison fails at its first step.
                if (childData[index] == 99)
                {
                    string eofCommand = FunctionLayout.RegisterOutline(44732);
                    int searchIndex = 4;                    
                    int fIndex = index;
                    bool found = true;

                    // Walks backward from the trigger byte over marker characters 4 down to 0, so
                    // only the marker's first five characters are compared.
                    for (; fIndex >= 0 && searchIndex >= 0; fIndex--, searchIndex--)
                    {
                        if (childData[fIndex] != eofCommand[searchIndex])
                        {
                            found = false;
                            break;
                        }
                    }

                    // If the buffer start was reached before all five characters were compared,
                    // because the trigger came within the first four bytes, it is treated as no
                    // match.
                    if (searchIndex > 0)
                    {
                        // eof not found break.
                        found = false;
                    }

                    if (found)
                    {
                        break;
                    }
                }
                index++;
            }

            // The stream is now positioned just after the trigger byte. UnregisterOptions
            // continues from there.
            return index;
        }

        /// <summary>
        /// Skips spaces, CR and LF after the header, then reads the rest of the stream into
        /// childData. It returns the number of bytes read, capped by the buffer size.
        /// </summary>
        private int UnregisterOptions(Stream firstGenerator, byte[] childData)
        {
            // trim ent.
            int num;
            for (num = firstGenerator.ReadByte(); num == 32 || num == 10 || num == 13; num = firstGenerator.ReadByte())
            {
            }
            // The loop has consumed the first non-whitespace byte, so stepping back one position
            // puts it back in the data that gets read.
            firstGenerator.Position = firstGenerator.Position - 1L;
            int num1 = (int)(firstGenerator.Length - firstGenerator.Position);

            // A single Read may return fewer bytes than requested. The caller uses this return
            // value, not num1, as the data length.
            return firstGenerator.Read(childData, 0, Math.Min(num1, childData.Length));
        }

        // decrypt font program and remove leading 4 random bytes.
        private byte[] ProcessLine(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, int nextOptions)
        {
            // Decrypts addressDisposed bytes starting at childData with key sessionList, and drops
            // the first nextOptions plain bytes. A negative nextOptions copies the bytes
            // unchanged.
            byte[] numArray1 = null;
            // The count is clamped to the bytes left after the start offset and to at least 0, so
            // a length read from the data cannot run past the array.
            addressDisposed = Math.Max(0, Math.Min(addressDisposed, firstGenerator.Length - childData));
            // The result size is count minus skip, floored at 0. When the skip exceeds the count,
            // the result is empty, although the key still advances over every byte.
            if (nextOptions >= 0)
            {
                numArray1 = new byte[Math.Max(0, addressDisposed - nextOptions)];
                // decryption.
                int c1 = 52845;
                int c2 = 22719;

                // q is a long and is never masked. Only bits 8 to 15 are used for output, and the
                // low 16 bits of each update depend only on q's low 16 bits, so the output matches
                // 16-bit arithmetic. Overflow wraps in the default unchecked context.
                long q = sessionList;
                for (int index = childData; index < childData + addressDisposed; ++index)
                {
                    if (index - childData >= nextOptions)
                    {
                        // Each plain byte is the cipher byte XOR the low byte of q >> 8. For key
                        // 55665, q >> 8 is 217, so the first cipher byte is XORed with 217.
                        numArray1[index - childData - nextOptions] = (byte)((uint)firstGenerator[index] ^ q >> 8);
                    }
                    // The key advances from the cipher byte, not the plain byte, so skipped bytes
                    // must still pass through this step for the following bytes to decrypt
                    // correctly.
                    q = (firstGenerator[index] + q) * c1 + c2;
                }
            }
            else
            {
                // Plain copy of the clamped range, used when the skip count is negative.
                numArray1 = new byte[addressDisposed];
                Buffer.BlockCopy(firstGenerator, childData, numArray1, 0, addressDisposed);
            }

            return numArray1;
        }

        /// <summary>
        /// Substring search using a bad-character skip table. It returns the 0-based start index of
        /// the first match of sessionList in firstGenerator, or -1. It always scans the whole array
        /// from index 0, whatever the other two arguments are.
        /// </summary>
        private int AddNode(byte[] firstGenerator, int childData, int addressDisposed, string sessionList)
        {
            // A byte absent from the pattern lets the window jump by the full pattern length.
            for (int i = 0; i < 256; ++i)
            {
                this.timerCount[i] = sessionList.Length;
            }

            // A pattern character at 1-based position i gets skip m - i, so the last character
            // gets 0, and a repeated character keeps the value from its last position. Characters
            // are used as indexes, so each must be below 256.
            for (int i = 1; i <= sessionList.Length; ++i)
            {
                this.timerCount[sessionList[i - 1]] = sessionList.Length - i;
            }

            int m = sessionList.Length;
            int n = firstGenerator.Length;

            // An empty pattern, or one longer than the data, cannot match.
            if (m == 0 || m > n)
            {
                return -1;
            }

            int p, k, q;
            // p is the 1-based end of the current window and k the 1-based pattern position. For
            // example, pattern abc in xxabc starts at p=3: a mismatches c, skip(a)=2 moves p to 5,
            // then c, b and a match, leaving p=2, which is returned.
            for (p = m, k = p; ;)
            {
                if (firstGenerator[p - 1] == sessionList[k - 1])
                {
                    --p;
                    --k;
                }
                else
                {
                    // The shift is the larger of the characters already matched plus one and the
                    // skip for the mismatched data byte. Together with resetting k, this
                    // guarantees the window always moves forward.
                    q = m - k + 1;
                    if (q > this.timerCount[firstGenerator[p - 1]])
                    {
                        p += q;
                    }
                    else
                    {
                        p += this.timerCount[firstGenerator[p - 1]];
                    }
                    k = m;
                }

                if (k < 1 || p > n)
                {
                    break;
                }
            }

            // On a full match p is the start index, which is always below n. Running past the end
            // leaves p > n.
            if (p >= n)
            {
                return -1;
            }

            return p;
        }

        /// <summary>
        /// Tokenizer: skips spaces, CR and LF, then copies bytes up to the next such byte or the
        /// limit into sessionList. It returns the position after the token and puts the token
        /// length in nextOptions, which is 0 when only whitespace remained. Tabs count as token
        /// bytes.
        /// </summary>
        private int QuoteNetwork(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, out int nextOptions)
        {
            int index = 0;
            while (childData < addressDisposed && (firstGenerator[childData] == 32 || firstGenerator[childData] == 13 || firstGenerator[childData] == 10))
            {
                ++childData;
            }
            // The token is copied into the shared scratch buffer, so a caller must use it before
            // the next tokenizer call.
            while (childData < addressDisposed && firstGenerator[childData] != 32 && firstGenerator[childData] != 13 && firstGenerator[childData] != 10)
            {
                sessionList[index] = firstGenerator[childData];
                ++childData;
                ++index;
            }
            // The returned position sits on the delimiting whitespace byte, or on the limit, not
            // past it.
            nextOptions = index;
            return childData;
        }

        /// <summary>
        /// Reads the next token as a non-negative decimal integer and returns the position after
        /// it. It has no sign handling and no digit check, so an empty token gives 0 and a
        /// non-digit byte adds its offset from 48.
        /// </summary>
        private int FindView(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, out int nextOptions)
        {
            int index = 0;
            while (childData < addressDisposed && (firstGenerator[childData] == 32 || firstGenerator[childData] == 13 || firstGenerator[childData] == 10))
            {
                ++childData;
            }
            while (childData < addressDisposed && firstGenerator[childData] != 32 && firstGenerator[childData] != 13 && firstGenerator[childData] != 10)
            {
                sessionList[index] = firstGenerator[childData];
                ++childData;
                ++index;
            }
            // Digits are summed from the last one backward with growing powers of ten. For
            // example, 123 gives 3*1 + 2*10 + 1*100 = 123.
            nextOptions = 0;
            --index;
            int num = 1;
            while (index >= 0)
            {
                nextOptions = nextOptions + (sessionList[index] - 48) * num;
                num *= 10;
                --index;
            }

            return childData;
        }

        /// <summary>
        /// Parses a bracketed list of numbers such as an open char, numbers, then a close char.
        /// Each token is parsed with the invariant culture, and the values come back in order. A
        /// token that fails to parse adds 0. The result is empty when only whitespace remains.
        /// </summary>
        private double[] CopyBuilder(byte[] firstGenerator, int childData, int addressDisposed, char sessionList, char nextOptions)
        {
            List<double> doubleList = new List<double>();
            int num = 0;
            double result = 0.0;
            bool flag = false;
            while (childData < addressDisposed && (firstGenerator[childData] == 32 || firstGenerator[childData] == 13 || firstGenerator[childData] == 10))
            {
                ++childData;
            }
            if (childData < addressDisposed)
            {
                // The open character is skipped only when it is the first non-whitespace byte. If
                // it is glued to a number in a different form, that number's token includes it and
                // fails to parse.
                if (firstGenerator[childData] == sessionList)
                {
                    ++childData;
                }
                do
                {
                    childData = this.QuoteNetwork(firstGenerator, childData, addressDisposed, this.firstGenerator, out num);
                    // A token that ends exactly at the limit is not parsed, so the list also stops
                    // there.
                    if (num != 0 && childData < addressDisposed)
                    {
                        // A close character attached to the last number, as in 0], is stripped and
                        // ends the loop after this value. A close character standing alone ends
                        // the loop without adding a value.
                        if (this.firstGenerator[num - 1] == nextOptions)
                        {
                            --num;
                            if (num == 0)
                            {
                                break;
                            }
                            flag = true;
                        }
                        double.TryParse(Encoding.UTF8.GetString(this.firstGenerator, 0, num), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out result);
                        doubleList.Add(result);
                    }
                    else
                    {
                        break;
                    }
                }
                while (!flag);
            }
            return doubleList.ToArray();
        }

        /// <summary>
        /// Byte-by-byte comparison of a token in the scratch buffer with a string. The lengths must
        /// match exactly, and each byte is compared with the character's code.
        /// </summary>
        private bool DeleteGroup(byte[] firstGenerator, int childData, string addressDisposed)
        {
            if (childData != addressDisposed.Length)
            {
                return false;
            }

            for (int i = 0; i < childData; ++i)
            {
                if (firstGenerator[i] != addressDisposed[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the plain header for three keywords. The first is followed by a six-number matrix
        /// and the second by a four-number box. The third is followed by either the token that sets
        /// fontEnabled or a count, after which entries of the form entry keyword, integer code,
        /// name token overwrite both code-to-name tables.
        /// </summary>
        private void BatchBuildDomain(byte[] firstGenerator, int childData)
        {
            int nextOptions = 0;
            int index = 0;
            // Each keyword is searched from the start of the header independently, so the three
            // may appear in any order.
            int num1 = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44743));
            if (num1 != -1)
            {
                int childData1 = num1 + FunctionLayout.RegisterOutline(44743).Length;
                double[] numArray = this.CopyBuilder(firstGenerator, childData1, childData, '[', ']');
                // A list with fewer than six numbers keeps the matrix set by the constructor.
                if (numArray.Length >= 6)
                {
                    this.userDataCollection = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
                }
            }
            int num2 = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44766));
            if (num2 != -1)
            {
                int childData1 = num2 + FunctionLayout.RegisterOutline(44766).Length;
                double[] numArray = this.CopyBuilder(firstGenerator, childData1, childData, '[', ']');
                // The box is set only when at least four numbers were parsed. Otherwise
                // keywordsMap keeps whatever the base class holds.
                if (numArray.Length >= 4)
                {
                    this.keywordsMap = new BoundingBox(numArray[0], numArray[1], numArray[2], numArray[3]);
                }
            }
            // The third keyword introduces the encoding section. Its first token is read into the
            // scratch buffer and tested before anything else.
            int num3 = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44785));
            if (num3 != -1)
            {
                index = this.QuoteNetwork(firstGenerator, num3 + FunctionLayout.RegisterOutline(44785).Length, childData, this.firstGenerator, out nextOptions);
                int sIndex2 = -1;
                int code = 0;
                // A match leaves both tables at their defaults and skips the entry scan.
                this.fontEnabled = this.DeleteGroup(this.firstGenerator, nextOptions, FunctionLayout.RegisterOutline(44804));
                if (!this.fontEnabled)
                {
                    int result = 0;
                    int.TryParse(Encoding.UTF8.GetString(this.firstGenerator, 0, nextOptions), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out result);
                    // The count only decides whether entries are scanned at all. The loop ends at
                    // the token from RegisterOutline(44844) or at the end of the data, not after
                    // that many entries.
                    if (result > 0)
                    {
                        while (true)
                        {
                            index = this.QuoteNetwork(firstGenerator, index, childData, this.firstGenerator, out nextOptions);
                            if (nextOptions != 0 && index < childData)
                            {
                                // The entry keyword always restarts an entry, even in the middle
                                // of a half-read one.
                                if (this.DeleteGroup(this.firstGenerator, nextOptions, FunctionLayout.RegisterOutline(44837)))
                                {
                                    sIndex2 = 1;
                                }
                                else if (sIndex2 == 1)
                                {
                                    // In state 1 the next token must be an integer code. A token
                                    // that fails to parse leaves the state at 1, so the following
                                    // token is tried as the code.
                                    if (int.TryParse(Encoding.UTF8.GetString(this.firstGenerator, 0, nextOptions), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out code))
                                    {
                                        sIndex2 = 2;
                                    }
                                }
                                else if (sIndex2 == 2)
                                {
                                    // Codes outside 0 to 255 are read but not stored. The state
                                    // resets either way.
                                    if (code >= 0 && code < this.lineCount.Length && code < this.timerDisposed.Length)
                                    {
                                        string str = Encoding.UTF8.GetString(this.firstGenerator, 0, nextOptions);
                                        // The first character of the name token is removed before
                                        // storing, and the same string goes into both tables so
                                        // they stay in step.
                                        this.lineCount[code] = str.Substring(1);
                                        this.timerDisposed[code] = str.Substring(1);
                                    }
                                    sIndex2 = -1;
                                }
                                else if (this.DeleteGroup(this.firstGenerator, nextOptions, FunctionLayout.RegisterOutline(44844)))
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer that follows the keyword from RegisterOutline(44861) and stores it in
        /// reason. When the keyword is missing, the constructor's 4 stays.
        /// </summary>
        private void ListSymbol(byte[] firstGenerator, int childData)
        {
            int nextOptions = 0;
            int num = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44861));
            if (num == -1)
            {
                return;
            }

            // Moves a fixed six bytes past the start of the match, not by the keyword's own
            // length, so the tokenizer begins right after that point.
            num += 6;
            this.QuoteNetwork(firstGenerator, num, childData, this.firstGenerator, out nextOptions);
            if (nextOptions > 0)
            {
                int result = 0;
                // A failed parse leaves result at 0, so reason becomes 0 and no leading bytes are
                // dropped from the entries decrypted later.
                int.TryParse(Encoding.UTF8.GetString(this.firstGenerator, 0, nextOptions), NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out result);
                this.reason = result;
            }
        }

        /// <summary>
        /// Finds the keyword from RegisterOutline(44874), reads the entry count, then moves to the
        /// first entry keyword. It then calls ViewFile once per counted entry, and each call
        /// decrypts one indexed string into childOutput.
        /// </summary>
        private void ReduceProcess(byte[] firstGenerator, int childData)
        {
            int nextOptions = 0;
            int num1 = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44874));
            if (num1 == -1)
            {
                return;
            }

            int num2 = num1 + 6;
            int result;
            // The count is read from the token right after the fixed six-byte step. If no keyword
            // match is found, nothing is stored.
            num2 = this.FindView(firstGenerator, num2, childData, this.firstGenerator, out result);
            int num3 = 0;
            bool flag = false;
            // Skips tokens until the first entry keyword. It stops without entries if the data
            // runs out first.
            do
            {
                num2 = this.QuoteNetwork(firstGenerator, num2, childData, this.firstGenerator, out num3);
                if (num3 != 0 && num2 < childData)
                {
                    flag = this.DeleteGroup(this.firstGenerator, num3, FunctionLayout.RegisterOutline(44837));
                    continue;
                }
                break;
            }
            while (!flag);

            if (flag)
            {
                // Steps back three bytes so that ViewFile's first token read lands on the entry
                // keyword just consumed. ViewFile accepts an entry only when that token equals the
                // keyword.
                num2 -= 3;

                // The counter counts calls, not stored entries, so an entry that ViewFile rejects
                // still uses up one of the counted slots.
                for (int index = 0; index < result && num2 < childData; ++index)
                {
                    this.ViewFile(firstGenerator, childData, ref num2);
                }
            }
        }

        /// <summary>
        /// Reads one entry: entry keyword, index, byte count, one token, one separator byte, then
        /// count raw bytes. The bytes are decrypted with key 4330, dropping reason leading bytes,
        /// and stored under the index. On return addressDisposed sits at the end of that line.
        /// </summary>
        private void ViewFile(byte[] firstGenerator, int childData, ref int addressDisposed)
        {
            int nextOptions = 0;
            addressDisposed = this.QuoteNetwork(firstGenerator, addressDisposed, childData, this.firstGenerator, out nextOptions);
            if (nextOptions == 0)
            {
                return;
            }

            // An entry keyword that ends at the limit has no data after it, so the entry is
            // dropped.
            if (childData <= addressDisposed)
            {
                return;
            }

            // Any other token rejects the entry. The position has already moved past that token,
            // so the caller's loop still progresses.
            if (!this.DeleteGroup(this.firstGenerator, nextOptions, FunctionLayout.RegisterOutline(44837)))
            {
                return;
            }

            int result1 = 0;
            // FindView never yields a negative value, so this check passes for every index read
            // here.
            addressDisposed = this.FindView(firstGenerator, addressDisposed, childData, this.firstGenerator, out result1);
            if (result1 >= 0)
            {
                int count = 0;
                addressDisposed = this.FindView(firstGenerator, addressDisposed, childData, this.firstGenerator, out count);
                if (count > 0)
                {
                    // Consumes the single token between the count and the data. The data must
                    // follow it after exactly one separator byte.
                    addressDisposed = this.QuoteNetwork(firstGenerator, addressDisposed, childData, this.firstGenerator, out nextOptions);
                    // Skips the one separator byte between that token and the raw data.
                    addressDisposed = addressDisposed + 1;
                    // Clamps the byte count to what remains, so a count larger than the data only
                    // decrypts the tail.
                    count = Math.Min(count, Math.Max(0, childData - addressDisposed));
                    // Entries use key 4330 and drop reason bytes, so the stored array is reason
                    // bytes shorter than the raw count, or empty.
                    byte[] numArray = this.ProcessLine(firstGenerator, addressDisposed, count, 4330, this.reason);
                    this.childOutput[result1] = numArray;
                    addressDisposed = addressDisposed + count;

                    // Skips whatever trails the data on its line, stopping on CR or LF. The next
                    // call's tokenizer then skips that line break.
                    while (addressDisposed < childData && firstGenerator[addressDisposed] != 10 && firstGenerator[addressDisposed] != 13)
                    {
                        addressDisposed = addressDisposed + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the keyword from RegisterOutline(44887), reads the entry count, moves to the first
        /// slash, then calls ReplaceReference once per counted entry. Each call stores one
        /// decrypted string under its name in userDataAvailable.
        /// </summary>
        private void ExitTreeNode(byte[] firstGenerator, int childData)
        {
            int num1 = this.AddNode(firstGenerator, 0, childData, FunctionLayout.RegisterOutline(44887));
            if (num1 == -1)
            {
                return;
            }

            // Moves a fixed twelve bytes past the start of the match before reading the count.
            int num2 = num1 + 12;
            int result;
            num2 = this.FindView(firstGenerator, num2, childData, this.firstGenerator, out result);
            // Advances to the first byte 47 (a slash), where the first named entry begins.
            for (; num2 < childData && firstGenerator[num2] != 47; ++num2)
            {
            }
            // If an entry leaves the position somewhere other than a slash, every remaining call
            // returns at once without moving, so the loop ends quietly.
            for (int index = 0; index < result && num2 < childData; ++index)
            {
                this.ReplaceReference(firstGenerator, childData, ref num2);
            }
        }

        /// <summary>
        /// Reads one named entry: a slash-prefixed name, byte count, one token, one separator byte,
        /// then count raw bytes. The bytes are decrypted with key 4330, dropping reason leading
        /// bytes, and stored under the name without its slash. It then skips one trailing token and
        /// the whitespace after it, so the next entry starts on its slash.
        /// </summary>
        private void ReplaceReference(byte[] firstGenerator, int childData, ref int addressDisposed)
        {
            // Requires the current byte to be a slash and does nothing otherwise. The caller
            // relies on this to stop at the end of the entries.
            if (addressDisposed >= firstGenerator.Length || firstGenerator[addressDisposed] != 47)
            {
                return;
            }

            int nextOptions = 0;
            addressDisposed = this.QuoteNetwork(firstGenerator, addressDisposed, childData, this.firstGenerator, out nextOptions);
            string str = Encoding.UTF8.GetString(this.firstGenerator, 0, nextOptions);
            // Removes the leading slash, so the key is the bare name, as used by GenerateDrive and
            // SelectServer.
            string key = str.Substring(1);
            
            int result;
            // Reads the byte count, then the single token that precedes the raw data.
            addressDisposed = this.FindView(firstGenerator, addressDisposed, childData, this.firstGenerator, out result);
            addressDisposed = this.QuoteNetwork(firstGenerator, addressDisposed, childData, this.firstGenerator, out nextOptions);
            // Skips the one separator byte after that token. The data starts immediately after it.
            addressDisposed = addressDisposed + 1;
            // Clamps the count to the bytes before the limit, so a count larger than the data
            // cannot read past it.
            result = Math.Max(0, Math.Min(result, childData - addressDisposed));

            byte[] numArray = this.ProcessLine(firstGenerator, addressDisposed, result, 4330, this.reason);
            // A name that appears again replaces the earlier string, so EditMenu counts distinct
            // names.
            this.userDataAvailable[key] = numArray;
            addressDisposed = addressDisposed + result;

            // Consumes exactly one token after the data, then the whitespace after it. An entry
            // followed by two or more tokens leaves the position off the next slash.
            addressDisposed = this.QuoteNetwork(firstGenerator, addressDisposed, childData, this.firstGenerator, out nextOptions);
            while (addressDisposed < childData && (firstGenerator[addressDisposed] == 32 || firstGenerator[addressDisposed] == 13 || firstGenerator[addressDisposed] == 10))
            {
                addressDisposed = addressDisposed + 1;
            }
        }
    }
}
