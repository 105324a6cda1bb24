/*
 * Parses a Type 1 font from a stream and keeps its charstrings for glyph lookup. OpenCondition
 * reads the cleartext header up to a five-byte marker and then the remaining bytes, which it
 * decrypts with the Type 1 font cipher (seed 55665). JoinCommand takes the font matrix, bounding
 * box and encoding from the header. JoinAction, BuildOutline and DeleteVector then read the
 * decrypted part: a per-charstring drop count, numbered charstrings into captionID and named
 * charstrings into address, each decrypted again with seed 4330. Every parser writes tokens into
 * the one 1024-byte activeVersion buffer and the searches share queryCollection, so these calls
 * must not run concurrently on one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;

namespace SeldaZo
{
    internal class DeploymentSet : ProcessInfo
    {
        /// <summary>
        /// Set by JoinCommand when the token after the encoding keyword matches
        /// EnableVector(45748). When it is true, no encoding entries are read, and both
        /// code-to-name tables keep the contents the constructor gave them.
        /// </summary>
        private bool previousKeywords;

        /// <summary>
        /// Font matrix. OpenCondition derives nextLock from its M11, so it keeps the
        /// default-constructed matrix unless JoinCommand finds six numbers.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix activeColor;

        /// <summary>
        /// Scratch buffer that AddTemplate and SortActivator copy each token into. A token longer
        /// than 1024 bytes is split, and its tail is read as the next token.
        /// </summary>
        private byte[] activeVersion;

        /// <summary>
        /// Second code-to-name table, read by ExtractMemory. It starts with the same contents as
        /// nextSyncObject, and JoinCommand writes both tables together, so they stay equal unless a
        /// caller changes one through RebuildStore.
        /// </summary>
        private string[] activePath;

        /// <summary>
        /// Code-to-name table, indexed by byte code 0–255, exposed through RebuildStore.
        /// </summary>
        private string[] nextSyncObject;

        /// <summary>
        /// Number of leading decrypted bytes dropped from each charstring. It defaults to 4, and
        /// JoinAction overwrites it before any charstring is decrypted.
        /// </summary>
        private int namesLength;

        /// <summary>
        /// Skip table for DetachBookmark, indexed by byte value. It is rebuilt on every search, so
        /// its contents only hold for the most recent pattern.
        /// </summary>
        private int[] queryCollection;

        /// <summary>
        /// Numbered charstrings keyed by their index, filled by DisconnectQueue. A repeated index
        /// replaces the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> captionID;

        /// <summary>
        /// Named charstrings keyed by glyph name without its leading slash, filled by AddSymbol.
        /// Its count becomes AddSelection at the end of OpenCondition.
        /// </summary>
        private Dictionary<string, byte[]> address;

        /// <summary>
        /// Encoding records. This stays null until OpenCondition replaces it with a one-element
        /// array.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] syncObjectCount;

        /// <summary>
        /// Allocates the scratch buffers and lookups, then fills both 256-entry code-to-name tables
        /// before any stream is read. The encoding in a parsed font later overwrites only the codes
        /// it lists.
        /// </summary>
        internal DeploymentSet()
        {
            this.activeColor = new MivaFen.Graphics.PdfMatrix();

            this.activeVersion = new byte[1024];

            this.queryCollection = new int[256];

            this.namesLength = 4;

            this.captionID = new Dictionary<int, byte[]>();

            this.address = new Dictionary<string, byte[]>();

            // Copies the shared PageStream.currentUri value into the inherited field when the
            // object is built, so later changes to PageStream.currentUri do not reach this
            // instance.
            this.uriInitialized = PageStream.currentUri;

            this.DisableSolution();

            this.RegisterControl();
        }

        /// <summary>
        /// True only after parsing found the fixed encoding name instead of a list of encoding
        /// entries.
        /// </summary>
        internal bool BatchBuildSymbol
        {
            get { return this.previousKeywords; }
        }

        /// <summary>
        /// Returns the live array, not a copy, so a caller's writes change what later lookups see.
        /// </summary>
        internal override string[] RebuildStore
        {
            get { return this.nextSyncObject; }
        }

        /// <summary>
        /// Null until OpenCondition has run, then one record for platform 3, encoding 1.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] GenerateTemplate
        {
            get { return this.syncObjectCount; }
        }

        /// <summary>
        /// Tests whether the start of a stream holds either of two fixed strings. It reads at most
        /// 24 bytes and does not seek back, so the stream position has moved forward when it
        /// returns.
        /// </summary>
        internal static bool UncheckTreeNode(System.IO.Stream activeVersion)
        {
            byte[] a = new byte[24];
            // Read may return fewer than 24 bytes. The unread tail of the array stays zero and is
            // still decoded, which only adds NUL characters that cannot match.
            int c = activeVersion.Read(a, 0, a.Length);
            string b = System.Text.Encoding.UTF8.GetString(a, 0, a.Length);
            // A match at any offset within the decoded text counts, not only at the start.
            return b.IndexOf(DockingPaneInfo.EnableVector(45607)) != -1 || !(b.IndexOf(DockingPaneInfo.EnableVector(45628)) == -1);
        }


        /// <summary>
        /// Fills nextSyncObject: every code gets the filler name from EnableVector(31704), then
        /// codes 32–126 and a sparse set between 161 and 251 get their own names. Codes left out,
        /// such as 127–160, 176 and 209–224, keep the filler.
        /// </summary>
        private void DisableSolution()
        {
            // The table is replaced, not cleared, so an array handed out earlier through
            // RebuildStore keeps its old contents.
            this.nextSyncObject = new string[256];

            for (int a = 0; a < this.nextSyncObject.Length; a++)
            {
                this.nextSyncObject[a] = DockingPaneInfo.EnableVector(31704);
            }

            // Explicit entries start at code 32. Codes 0–31 always map to the filler name until an
            // encoding in the font overrides them.
            this.nextSyncObject[32] = DockingPaneInfo.EnableVector(31719);
            this.nextSyncObject[33] = DockingPaneInfo.EnableVector(31730);
            this.nextSyncObject[34] = DockingPaneInfo.EnableVector(31743);
            this.nextSyncObject[35] = DockingPaneInfo.EnableVector(31760);
            this.nextSyncObject[36] = DockingPaneInfo.EnableVector(31781);
            this.nextSyncObject[37] = DockingPaneInfo.EnableVector(31794);
            this.nextSyncObject[38] = DockingPaneInfo.EnableVector(31809);
            this.nextSyncObject[39] = DockingPaneInfo.EnableVector(31828);
            this.nextSyncObject[40] = DockingPaneInfo.EnableVector(31849);
            this.nextSyncObject[41] = DockingPaneInfo.EnableVector(31868);
            this.nextSyncObject[42] = DockingPaneInfo.EnableVector(31889);
            this.nextSyncObject[43] = DockingPaneInfo.EnableVector(31906);
            this.nextSyncObject[44] = DockingPaneInfo.EnableVector(31915);
            this.nextSyncObject[45] = DockingPaneInfo.EnableVector(31926);
            this.nextSyncObject[46] = DockingPaneInfo.EnableVector(31939);
            this.nextSyncObject[47] = DockingPaneInfo.EnableVector(31952);
            this.nextSyncObject[48] = DockingPaneInfo.EnableVector(31963);
            this.nextSyncObject[49] = DockingPaneInfo.EnableVector(31972);
            this.nextSyncObject[50] = DockingPaneInfo.EnableVector(31979);
            this.nextSyncObject[51] = DockingPaneInfo.EnableVector(31986);
            this.nextSyncObject[52] = DockingPaneInfo.EnableVector(31997);
            this.nextSyncObject[53] = DockingPaneInfo.EnableVector(32006);
            this.nextSyncObject[54] = DockingPaneInfo.EnableVector(32015);
            this.nextSyncObject[55] = DockingPaneInfo.EnableVector(32022);
            this.nextSyncObject[56] = DockingPaneInfo.EnableVector(32033);
            this.nextSyncObject[57] = DockingPaneInfo.EnableVector(32044);
            this.nextSyncObject[58] = DockingPaneInfo.EnableVector(32053);
            this.nextSyncObject[59] = DockingPaneInfo.EnableVector(32064);
            this.nextSyncObject[60] = DockingPaneInfo.EnableVector(32083);
            this.nextSyncObject[61] = DockingPaneInfo.EnableVector(32092);
            this.nextSyncObject[62] = DockingPaneInfo.EnableVector(32103);
            this.nextSyncObject[63] = DockingPaneInfo.EnableVector(32118);
            this.nextSyncObject[64] = DockingPaneInfo.EnableVector(32135);
            this.nextSyncObject[65] = DockingPaneInfo.EnableVector(32140);
            this.nextSyncObject[66] = DockingPaneInfo.EnableVector(32143);
            this.nextSyncObject[67] = DockingPaneInfo.EnableVector(32146);
            this.nextSyncObject[68] = DockingPaneInfo.EnableVector(32149);
            this.nextSyncObject[69] = DockingPaneInfo.EnableVector(32152);
            this.nextSyncObject[70] = DockingPaneInfo.EnableVector(32155);
            this.nextSyncObject[71] = DockingPaneInfo.EnableVector(32158);
            this.nextSyncObject[72] = DockingPaneInfo.EnableVector(166);
            this.nextSyncObject[73] = DockingPaneInfo.EnableVector(32161);
            this.nextSyncObject[74] = DockingPaneInfo.EnableVector(32164);
            this.nextSyncObject[75] = DockingPaneInfo.EnableVector(32167);
            this.nextSyncObject[76] = DockingPaneInfo.EnableVector(32170);
            this.nextSyncObject[77] = DockingPaneInfo.EnableVector(32173);
            this.nextSyncObject[78] = DockingPaneInfo.EnableVector(32176);
            this.nextSyncObject[79] = DockingPaneInfo.EnableVector(32179);
            this.nextSyncObject[80] = DockingPaneInfo.EnableVector(32182);
            this.nextSyncObject[81] = DockingPaneInfo.EnableVector(32185);
            this.nextSyncObject[82] = DockingPaneInfo.EnableVector(32188);
            this.nextSyncObject[83] = DockingPaneInfo.EnableVector(32191);
            this.nextSyncObject[84] = DockingPaneInfo.EnableVector(32194);
            this.nextSyncObject[85] = DockingPaneInfo.EnableVector(32197);
            this.nextSyncObject[86] = DockingPaneInfo.EnableVector(163);
            this.nextSyncObject[87] = DockingPaneInfo.EnableVector(32200);
            this.nextSyncObject[88] = DockingPaneInfo.EnableVector(31649);
            this.nextSyncObject[89] = DockingPaneInfo.EnableVector(32203);
            this.nextSyncObject[90] = DockingPaneInfo.EnableVector(32206);
            this.nextSyncObject[91] = DockingPaneInfo.EnableVector(32209);
            this.nextSyncObject[92] = DockingPaneInfo.EnableVector(32232);
            this.nextSyncObject[93] = DockingPaneInfo.EnableVector(32251);
            this.nextSyncObject[94] = DockingPaneInfo.EnableVector(32276);
            this.nextSyncObject[95] = DockingPaneInfo.EnableVector(32299);
            this.nextSyncObject[96] = DockingPaneInfo.EnableVector(32320);
            this.nextSyncObject[97] = DockingPaneInfo.EnableVector(32339);
            this.nextSyncObject[98] = DockingPaneInfo.EnableVector(32342);
            this.nextSyncObject[99] = DockingPaneInfo.EnableVector(31658);
            this.nextSyncObject[100] = DockingPaneInfo.EnableVector(30447);
            this.nextSyncObject[101] = DockingPaneInfo.EnableVector(32345);
            this.nextSyncObject[102] = DockingPaneInfo.EnableVector(32348);
            this.nextSyncObject[103] = DockingPaneInfo.EnableVector(30845);
            this.nextSyncObject[104] = DockingPaneInfo.EnableVector(31667);
            this.nextSyncObject[105] = DockingPaneInfo.EnableVector(32351);
            this.nextSyncObject[106] = DockingPaneInfo.EnableVector(32354);
            this.nextSyncObject[107] = DockingPaneInfo.EnableVector(32357);
            this.nextSyncObject[108] = DockingPaneInfo.EnableVector(31655);
            this.nextSyncObject[109] = DockingPaneInfo.EnableVector(31652);
            this.nextSyncObject[110] = DockingPaneInfo.EnableVector(32360);
            this.nextSyncObject[111] = DockingPaneInfo.EnableVector(32363);
            this.nextSyncObject[112] = DockingPaneInfo.EnableVector(32366);
            this.nextSyncObject[113] = DockingPaneInfo.EnableVector(32369);
            this.nextSyncObject[114] = DockingPaneInfo.EnableVector(32372);
            this.nextSyncObject[115] = DockingPaneInfo.EnableVector(32375);
            this.nextSyncObject[116] = DockingPaneInfo.EnableVector(32378);
            this.nextSyncObject[117] = DockingPaneInfo.EnableVector(32381);
            this.nextSyncObject[118] = DockingPaneInfo.EnableVector(31661);
            this.nextSyncObject[119] = DockingPaneInfo.EnableVector(32384);
            this.nextSyncObject[120] = DockingPaneInfo.EnableVector(32387);
            this.nextSyncObject[121] = DockingPaneInfo.EnableVector(31664);
            this.nextSyncObject[122] = DockingPaneInfo.EnableVector(32390);
            this.nextSyncObject[123] = DockingPaneInfo.EnableVector(32393);
            this.nextSyncObject[124] = DockingPaneInfo.EnableVector(32412);
            this.nextSyncObject[125] = DockingPaneInfo.EnableVector(32419);
            this.nextSyncObject[126] = DockingPaneInfo.EnableVector(32440);
            // Codes 127 to 160 are skipped and keep the filler name.
            this.nextSyncObject[161] = DockingPaneInfo.EnableVector(32461);
            this.nextSyncObject[162] = DockingPaneInfo.EnableVector(32482);
            this.nextSyncObject[163] = DockingPaneInfo.EnableVector(32491);
            this.nextSyncObject[164] = DockingPaneInfo.EnableVector(32508);
            this.nextSyncObject[165] = DockingPaneInfo.EnableVector(32525);
            this.nextSyncObject[166] = DockingPaneInfo.EnableVector(32532);
            this.nextSyncObject[167] = DockingPaneInfo.EnableVector(32545);
            this.nextSyncObject[168] = DockingPaneInfo.EnableVector(45657);
            this.nextSyncObject[169] = DockingPaneInfo.EnableVector(32577);
            this.nextSyncObject[170] = DockingPaneInfo.EnableVector(32600);
            this.nextSyncObject[171] = DockingPaneInfo.EnableVector(32625);
            this.nextSyncObject[172] = DockingPaneInfo.EnableVector(32652);
            this.nextSyncObject[173] = DockingPaneInfo.EnableVector(32679);
            this.nextSyncObject[174] = DockingPaneInfo.EnableVector(32708);
            this.nextSyncObject[175] = DockingPaneInfo.EnableVector(32713);
            this.nextSyncObject[177] = DockingPaneInfo.EnableVector(32718);
            this.nextSyncObject[178] = DockingPaneInfo.EnableVector(32731);
            this.nextSyncObject[179] = DockingPaneInfo.EnableVector(32744);
            this.nextSyncObject[180] = DockingPaneInfo.EnableVector(32763);
            this.nextSyncObject[182] = DockingPaneInfo.EnableVector(32792);
            this.nextSyncObject[183] = DockingPaneInfo.EnableVector(32811);
            this.nextSyncObject[184] = DockingPaneInfo.EnableVector(32824);
            this.nextSyncObject[185] = DockingPaneInfo.EnableVector(32853);
            this.nextSyncObject[186] = DockingPaneInfo.EnableVector(32878);
            this.nextSyncObject[187] = DockingPaneInfo.EnableVector(32905);
            this.nextSyncObject[188] = DockingPaneInfo.EnableVector(32934);
            this.nextSyncObject[189] = DockingPaneInfo.EnableVector(32951);
            this.nextSyncObject[191] = DockingPaneInfo.EnableVector(32974);
            this.nextSyncObject[193] = DockingPaneInfo.EnableVector(32999);
            this.nextSyncObject[194] = DockingPaneInfo.EnableVector(33010);
            this.nextSyncObject[195] = DockingPaneInfo.EnableVector(33021);
            this.nextSyncObject[196] = DockingPaneInfo.EnableVector(33042);
            this.nextSyncObject[197] = DockingPaneInfo.EnableVector(33053);
            this.nextSyncObject[198] = DockingPaneInfo.EnableVector(33066);
            this.nextSyncObject[199] = DockingPaneInfo.EnableVector(33077);
            this.nextSyncObject[200] = DockingPaneInfo.EnableVector(33096);
            this.nextSyncObject[202] = DockingPaneInfo.EnableVector(33113);
            this.nextSyncObject[203] = DockingPaneInfo.EnableVector(33122);
            this.nextSyncObject[205] = DockingPaneInfo.EnableVector(33137);
            this.nextSyncObject[206] = DockingPaneInfo.EnableVector(33162);
            this.nextSyncObject[207] = DockingPaneInfo.EnableVector(33175);
            this.nextSyncObject[208] = DockingPaneInfo.EnableVector(33186);
            this.nextSyncObject[225] = DockingPaneInfo.EnableVector(33199);
            this.nextSyncObject[227] = DockingPaneInfo.EnableVector(33204);
            this.nextSyncObject[232] = DockingPaneInfo.EnableVector(33227);
            this.nextSyncObject[233] = DockingPaneInfo.EnableVector(33240);
            this.nextSyncObject[234] = DockingPaneInfo.EnableVector(33253);
            this.nextSyncObject[235] = DockingPaneInfo.EnableVector(33258);
            this.nextSyncObject[241] = DockingPaneInfo.EnableVector(33283);
            this.nextSyncObject[245] = DockingPaneInfo.EnableVector(33288);
            this.nextSyncObject[248] = DockingPaneInfo.EnableVector(33305);
            this.nextSyncObject[249] = DockingPaneInfo.EnableVector(33318);
            this.nextSyncObject[250] = DockingPaneInfo.EnableVector(33331);
            this.nextSyncObject[251] = DockingPaneInfo.EnableVector(33336);
        }

        /// <summary>
        /// Builds activePath with exactly the same entries as DisableSolution. It is a separate
        /// array, so replacing one table leaves the other untouched.
        /// </summary>
        private void RegisterControl()
        {
            this.activePath = new string[256];

            for (int a = 0; a < this.activePath.Length; a++)
            {
                this.activePath[a] = DockingPaneInfo.EnableVector(31704);
            }

            // These assignments must stay in step with DisableSolution, because JoinCommand writes
            // the same name into both tables and callers may use either one.
            this.activePath[32] = DockingPaneInfo.EnableVector(31719);
            this.activePath[33] = DockingPaneInfo.EnableVector(31730);
            this.activePath[34] = DockingPaneInfo.EnableVector(31743);
            this.activePath[35] = DockingPaneInfo.EnableVector(31760);
            this.activePath[36] = DockingPaneInfo.EnableVector(31781);
            this.activePath[37] = DockingPaneInfo.EnableVector(31794);
            this.activePath[38] = DockingPaneInfo.EnableVector(31809);
            this.activePath[39] = DockingPaneInfo.EnableVector(31828);
            this.activePath[40] = DockingPaneInfo.EnableVector(31849);
            this.activePath[41] = DockingPaneInfo.EnableVector(31868);
            this.activePath[42] = DockingPaneInfo.EnableVector(31889);
            this.activePath[43] = DockingPaneInfo.EnableVector(31906);
            this.activePath[44] = DockingPaneInfo.EnableVector(31915);
            this.activePath[45] = DockingPaneInfo.EnableVector(31926);
            this.activePath[46] = DockingPaneInfo.EnableVector(31939);
            this.activePath[47] = DockingPaneInfo.EnableVector(31952);
            this.activePath[48] = DockingPaneInfo.EnableVector(31963);
            this.activePath[49] = DockingPaneInfo.EnableVector(31972);
            this.activePath[50] = DockingPaneInfo.EnableVector(31979);
            this.activePath[51] = DockingPaneInfo.EnableVector(31986);
            this.activePath[52] = DockingPaneInfo.EnableVector(31997);
            this.activePath[53] = DockingPaneInfo.EnableVector(32006);
            this.activePath[54] = DockingPaneInfo.EnableVector(32015);
            this.activePath[55] = DockingPaneInfo.EnableVector(32022);
            this.activePath[56] = DockingPaneInfo.EnableVector(32033);
            this.activePath[57] = DockingPaneInfo.EnableVector(32044);
            this.activePath[58] = DockingPaneInfo.EnableVector(32053);
            this.activePath[59] = DockingPaneInfo.EnableVector(32064);
            this.activePath[60] = DockingPaneInfo.EnableVector(32083);
            this.activePath[61] = DockingPaneInfo.EnableVector(32092);
            this.activePath[62] = DockingPaneInfo.EnableVector(32103);
            this.activePath[63] = DockingPaneInfo.EnableVector(32118);
            this.activePath[64] = DockingPaneInfo.EnableVector(32135);
            this.activePath[65] = DockingPaneInfo.EnableVector(32140);
            this.activePath[66] = DockingPaneInfo.EnableVector(32143);
            this.activePath[67] = DockingPaneInfo.EnableVector(32146);
            this.activePath[68] = DockingPaneInfo.EnableVector(32149);
            this.activePath[69] = DockingPaneInfo.EnableVector(32152);
            this.activePath[70] = DockingPaneInfo.EnableVector(32155);
            this.activePath[71] = DockingPaneInfo.EnableVector(32158);
            this.activePath[72] = DockingPaneInfo.EnableVector(166);
            this.activePath[73] = DockingPaneInfo.EnableVector(32161);
            this.activePath[74] = DockingPaneInfo.EnableVector(32164);
            this.activePath[75] = DockingPaneInfo.EnableVector(32167);
            this.activePath[76] = DockingPaneInfo.EnableVector(32170);
            this.activePath[77] = DockingPaneInfo.EnableVector(32173);
            this.activePath[78] = DockingPaneInfo.EnableVector(32176);
            this.activePath[79] = DockingPaneInfo.EnableVector(32179);
            this.activePath[80] = DockingPaneInfo.EnableVector(32182);
            this.activePath[81] = DockingPaneInfo.EnableVector(32185);
            this.activePath[82] = DockingPaneInfo.EnableVector(32188);
            this.activePath[83] = DockingPaneInfo.EnableVector(32191);
            this.activePath[84] = DockingPaneInfo.EnableVector(32194);
            this.activePath[85] = DockingPaneInfo.EnableVector(32197);
            this.activePath[86] = DockingPaneInfo.EnableVector(163);
            this.activePath[87] = DockingPaneInfo.EnableVector(32200);
            this.activePath[88] = DockingPaneInfo.EnableVector(31649);
            this.activePath[89] = DockingPaneInfo.EnableVector(32203);
            this.activePath[90] = DockingPaneInfo.EnableVector(32206);
            this.activePath[91] = DockingPaneInfo.EnableVector(32209);
            this.activePath[92] = DockingPaneInfo.EnableVector(32232);
            this.activePath[93] = DockingPaneInfo.EnableVector(32251);
            this.activePath[94] = DockingPaneInfo.EnableVector(32276);
            this.activePath[95] = DockingPaneInfo.EnableVector(32299);
            this.activePath[96] = DockingPaneInfo.EnableVector(32320);
            this.activePath[97] = DockingPaneInfo.EnableVector(32339);
            this.activePath[98] = DockingPaneInfo.EnableVector(32342);
            this.activePath[99] = DockingPaneInfo.EnableVector(31658);
            this.activePath[100] = DockingPaneInfo.EnableVector(30447);
            this.activePath[101] = DockingPaneInfo.EnableVector(32345);
            this.activePath[102] = DockingPaneInfo.EnableVector(32348);
            this.activePath[103] = DockingPaneInfo.EnableVector(30845);
            this.activePath[104] = DockingPaneInfo.EnableVector(31667);
            this.activePath[105] = DockingPaneInfo.EnableVector(32351);
            this.activePath[106] = DockingPaneInfo.EnableVector(32354);
            this.activePath[107] = DockingPaneInfo.EnableVector(32357);
            this.activePath[108] = DockingPaneInfo.EnableVector(31655);
            this.activePath[109] = DockingPaneInfo.EnableVector(31652);
            this.activePath[110] = DockingPaneInfo.EnableVector(32360);
            this.activePath[111] = DockingPaneInfo.EnableVector(32363);
            this.activePath[112] = DockingPaneInfo.EnableVector(32366);
            this.activePath[113] = DockingPaneInfo.EnableVector(32369);
            this.activePath[114] = DockingPaneInfo.EnableVector(32372);
            this.activePath[115] = DockingPaneInfo.EnableVector(32375);
            this.activePath[116] = DockingPaneInfo.EnableVector(32378);
            this.activePath[117] = DockingPaneInfo.EnableVector(32381);
            this.activePath[118] = DockingPaneInfo.EnableVector(31661);
            this.activePath[119] = DockingPaneInfo.EnableVector(32384);
            this.activePath[120] = DockingPaneInfo.EnableVector(32387);
            this.activePath[121] = DockingPaneInfo.EnableVector(31664);
            this.activePath[122] = DockingPaneInfo.EnableVector(32390);
            this.activePath[123] = DockingPaneInfo.EnableVector(32393);
            this.activePath[124] = DockingPaneInfo.EnableVector(32412);
            this.activePath[125] = DockingPaneInfo.EnableVector(32419);
            this.activePath[126] = DockingPaneInfo.EnableVector(32440);
            this.activePath[161] = DockingPaneInfo.EnableVector(32461);
            this.activePath[162] = DockingPaneInfo.EnableVector(32482);
            this.activePath[163] = DockingPaneInfo.EnableVector(32491);
            this.activePath[164] = DockingPaneInfo.EnableVector(32508);
            this.activePath[165] = DockingPaneInfo.EnableVector(32525);
            this.activePath[166] = DockingPaneInfo.EnableVector(32532);
            this.activePath[167] = DockingPaneInfo.EnableVector(32545);
            this.activePath[168] = DockingPaneInfo.EnableVector(45657);
            this.activePath[169] = DockingPaneInfo.EnableVector(32577);
            this.activePath[170] = DockingPaneInfo.EnableVector(32600);
            this.activePath[171] = DockingPaneInfo.EnableVector(32625);
            this.activePath[172] = DockingPaneInfo.EnableVector(32652);
            this.activePath[173] = DockingPaneInfo.EnableVector(32679);
            this.activePath[174] = DockingPaneInfo.EnableVector(32708);
            this.activePath[175] = DockingPaneInfo.EnableVector(32713);
            this.activePath[177] = DockingPaneInfo.EnableVector(32718);
            this.activePath[178] = DockingPaneInfo.EnableVector(32731);
            this.activePath[179] = DockingPaneInfo.EnableVector(32744);
            this.activePath[180] = DockingPaneInfo.EnableVector(32763);
            this.activePath[182] = DockingPaneInfo.EnableVector(32792);
            this.activePath[183] = DockingPaneInfo.EnableVector(32811);
            this.activePath[184] = DockingPaneInfo.EnableVector(32824);
            this.activePath[185] = DockingPaneInfo.EnableVector(32853);
            this.activePath[186] = DockingPaneInfo.EnableVector(32878);
            this.activePath[187] = DockingPaneInfo.EnableVector(32905);
            this.activePath[188] = DockingPaneInfo.EnableVector(32934);
            this.activePath[189] = DockingPaneInfo.EnableVector(32951);
            this.activePath[191] = DockingPaneInfo.EnableVector(32974);
            this.activePath[193] = DockingPaneInfo.EnableVector(32999);
            this.activePath[194] = DockingPaneInfo.EnableVector(33010);
            this.activePath[195] = DockingPaneInfo.EnableVector(33021);
            this.activePath[196] = DockingPaneInfo.EnableVector(33042);
            this.activePath[197] = DockingPaneInfo.EnableVector(33053);
            this.activePath[198] = DockingPaneInfo.EnableVector(33066);
            this.activePath[199] = DockingPaneInfo.EnableVector(33077);
            this.activePath[200] = DockingPaneInfo.EnableVector(33096);
            this.activePath[202] = DockingPaneInfo.EnableVector(33113);
            this.activePath[203] = DockingPaneInfo.EnableVector(33122);
            this.activePath[205] = DockingPaneInfo.EnableVector(33137);
            this.activePath[206] = DockingPaneInfo.EnableVector(33162);
            this.activePath[207] = DockingPaneInfo.EnableVector(33175);
            this.activePath[208] = DockingPaneInfo.EnableVector(33186);
            this.activePath[225] = DockingPaneInfo.EnableVector(33199);
            this.activePath[227] = DockingPaneInfo.EnableVector(33204);
            this.activePath[232] = DockingPaneInfo.EnableVector(33227);
            this.activePath[233] = DockingPaneInfo.EnableVector(33240);
            this.activePath[234] = DockingPaneInfo.EnableVector(33253);
            this.activePath[235] = DockingPaneInfo.EnableVector(33258);
            this.activePath[241] = DockingPaneInfo.EnableVector(33283);
            this.activePath[245] = DockingPaneInfo.EnableVector(33288);
            this.activePath[248] = DockingPaneInfo.EnableVector(33305);
            this.activePath[249] = DockingPaneInfo.EnableVector(33318);
            this.activePath[250] = DockingPaneInfo.EnableVector(33331);
            this.activePath[251] = DockingPaneInfo.EnableVector(33336);
        }

        /// <summary>
        /// Character codes are used directly as glyph indices, with no mapping.
        /// </summary>
        internal override int RegisterPane(int activeVersion)
        {
            return activeVersion;
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition AddAddin(int activeVersion, double currentUri)
        {
            // Each call builds a fresh AddinLayout over this instance, so the glyph is produced
            // from the charstrings parsed into this object.
            AddinLayout addinLayout = new AddinLayout(this);
            return addinLayout.SaveDomain(activeVersion);
        }

        /// <summary>
        /// Linear search of the inherited urlList for the first exact match. It returns 0 both for
        /// a match at index 0 and when nothing matches.
        /// </summary>
        internal override int SortConfig(string activeVersion)
        {
            int a = 0;
            // The loop runs over urlList.Length, so it assumes urlList is non-null.
            for (int c = 0; c < urlList.Length; c++)
            {
                if (urlList[c] == activeVersion)
                {
                    a = c;
                    break;
                }
            }
            return a;
        }

        /// <summary>
        /// Two-step lookup: the code selects a name from urlList, and the name selects a decrypted
        /// charstring in address. It returns null for a code outside 0–255, a null name, or a name
        /// with no charstring.
        /// </summary>
        internal byte[] SelectTreeNode(int activeVersion)
        {
            byte[] a = null;
            if (activeVersion >= 0 && activeVersion < 256)
            {
                string b = urlList[activeVersion];
                if (b != null)
                {
                    this.address.TryGetValue(b, out a);
                }
            }

            return a;
        }

        /// <summary>
        /// Same two-step lookup as SelectTreeNode, but the name comes from activePath, which the
        /// font's own encoding fills.
        /// </summary>
        internal byte[] ExtractMemory(int activeVersion)
        {
            byte[] a = null;
            if (activeVersion >= 0 && activeVersion < 256)
            {
                string b = this.activePath[activeVersion];
                if (b != null)
                {
                    this.address.TryGetValue(b, out a);
                }
            }

            return a;
        }

        /// <summary>
        /// Returns the numbered charstring stored by DisconnectQueue, or null when that index was
        /// never read. TryGetValue leaves the output null on a miss.
        /// </summary>
        internal byte[] RebuildDirectory(int activeVersion)
        {
            byte[] a = null;
            bool b = this.captionID.TryGetValue(activeVersion, out a);
            return a;
        }

        internal void OpenCondition(System.IO.Stream activeVersion)
        {
            ///
            /// читаем таблицы из потока
            ///
            byte[] begin = new byte[0x4000]; // 16 kB 
            // Reads the cleartext header byte by byte up to the end marker, into at most 16 kB.
            // The count returned covers the header bytes before the marker's last byte.
            int l_length = this.ReducePath(activeVersion, begin);
            byte[] _rows = new byte[0x3E800]; //250 kB  
            // Reads the remaining bytes, with leading whitespace skipped, into a 250 kB buffer.
            // Any data beyond that size is not read.
            int next = this.SelectQueue(activeVersion, _rows);
            int offsetDisposed = 0;
            // skip a binary segment header
            if ((_rows[0] == 128) && ((_rows[1] == 0x01) || (_rows[1] == 0x02)))
                offsetDisposed = 6;

            // decrypt the data and drop its first 4 bytes
            _rows = this.AddOptions(_rows, offsetDisposed, next, 55665, 4);
            // From here on, next is the length of the decrypted data, not the number of bytes
            // read.
            next = _rows.Length;

            //process all the tables
            this.JoinCommand(begin, l_length);
            // JoinAction must run before BuildOutline and DeleteVector, because both decrypt
            // charstrings with namesLength and would otherwise use the default of 4.
            this.JoinAction(_rows, next);
            // BuildOutline and DeleteVector each search the decrypted data from its start, so
            // their order does not change what they find.
            this.BuildOutline(_rows, next);
            this.DeleteVector(_rows, next);

            //number of named charstrings
            this.AddSelection = this.address.Count;

            //without a font matrix assume 1000 units per em
            if ((object)this.activeColor == null)
                this.nextLock = 1000;
            else
                this.nextLock = (ushort)((1d / this.activeColor.M11) + 0.5);

            // initialize the encoding.
            this.syncObjectCount = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            // Platform 3 with encoding 1 is the Windows Unicode cmap pairing in OpenType. The same
            // record is stored both as the only encoding and as namesMap.
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable windowsEncoding = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            windowsEncoding.PlatformID = 3;
            windowsEncoding.EncodingID = 1;   // Unicode encoding
            windowsEncoding.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeDefaultEncoding;
            this.syncObjectCount[0] = windowsEncoding;
            this.namesMap = windowsEncoding;
        }

        /// <summary>
        /// Copies bytes from the stream into the buffer until it meets the five-character marker
        /// from EnableVector(45676) or the buffer is full. Each time a 'c' (0x63) arrives, the last
        /// five bytes are compared with the marker from the end backwards. On a match the loop
        /// breaks before incrementing, so the return value is the index of that final 'c', and the
        /// first four marker bytes lie inside the returned length.
        /// </summary>
        private int ReducePath(System.IO.Stream activeVersion, byte[] currentUri)
        {
            int a = 0;

            do
            {
                // At end of stream ReadByte gives -1, which the cast stores as 255. The loop then
                // keeps filling until the 16 kB buffer is full.
                currentUri[a] = (byte)activeVersion.ReadByte();
                if (currentUri[a] == 0x63)  //'c'
                {
                    string b = DockingPaneInfo.EnableVector(45676);
                    int c = 4;
                    int d = a;
                    bool e = true;
                    // Walks back from the current byte, with the marker index going from 4 to 0. A
                    // mismatch clears e and stops the walk.
                    for (; (d >= 0) && (c >= 0); d--, c--)
                    {
                        if (currentUri[d] != b[c])
                        {
                            e = false;
                            break;
                        }
                    }
                    // If the buffer start is reached before all five marker characters were
                    // checked, c is still positive and the match is rejected.
                    if (c > 0) e = false;
                    if (e) break;
                }
                a++;
            }
            while (a < currentUri.Length);
            return a;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then reads everything left in the stream in a single Read call,
        /// up to the buffer size. It uses Position and Length, so the stream must support seeking.
        /// </summary>
        private int SelectQueue(System.IO.Stream activeVersion, byte[] currentUri)
        {
            int a = activeVersion.ReadByte();

            while ((a == 0x20) || (a == 0x0a) || (a == 0x0d))
            {
                a = activeVersion.ReadByte();
            }

            // The loop consumed the first non-whitespace byte, so the position is moved back one
            // to keep that byte in the data.
            activeVersion.Position -= 1;

            int domain = (int)(activeVersion.Length - activeVersion.Position);

            // A single Read call may return fewer bytes than requested. The count it returns is
            // what OpenCondition decrypts.
            return activeVersion.Read(currentUri, 0, Math.Min(domain, currentUri.Length));
        }

        /// <summary>
        /// Decrypts with the Type 1 font cipher starting from key rootLine: each output byte is the
        /// input byte XOR the key's high byte, and the key then becomes (cipher + key) × 52845 +
        /// 22719. The first addressDisposed plain bytes are dropped. A negative drop count means a
        /// plain copy with no decryption.
        /// </summary>
        private byte[] AddOptions(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed)
        {
            byte[] a = null;

            // Clamps the length to the bytes available after the offset and never below 0. An
            // offset past the end gives an empty result, not an exception.
            valuesLength = Math.Max(0, Math.Min(valuesLength, activeVersion.Length - currentUri));

            if (addressDisposed >= 0)
            {
                // The result is shorter by the drop count. For example, 10 input bytes with 4
                // dropped give 6 output bytes, and fewer input bytes than the drop count give an
                // empty array.
                a = new byte[Math.Max(0, valuesLength - addressDisposed)];

                int key1 = 52845;
                int key2 = 22719;
                // The key is a long and is never masked to 16 bits. Only bits 8–15 reach the
                // output, and the low 16 bits of sums and products do not depend on higher bits
                // even when the long wraps, so the bytes match 16-bit arithmetic.
                long f = rootLine;
                for (int h = currentUri; h < (currentUri + valuesLength); h++)
                {
                    // Dropped bytes are still run through the key update, because every later byte
                    // depends on the key having seen them.
                    if ((h - currentUri) >= addressDisposed)
                        a[h - currentUri - addressDisposed] = (byte)(activeVersion[h] ^ (f >> 8));
                    f = ((activeVersion[h] + f) * key1 + key2);
                }
            }
            else
            {
                a = new byte[valuesLength];
                System.Buffer.BlockCopy(activeVersion, currentUri, a, 0, valuesLength);
            }

            return a;
        }

        /// <summary>
        /// Searches for a string pattern with a Boyer–Moore style bad-character skip and returns
        /// the index where the first match starts, or -1. The offset and length arguments are not
        /// read: the search always covers the whole array, including any buffer tail past the data.
        /// </summary>
        private int DetachBookmark(byte[] activeVersion, int currentUri, int valuesLength, string rootLine)
        {
            int l = 0;

            // Initialize shift table
            for (int i = 0; i < 256; i++)
                this.queryCollection[i] = rootLine.Length;

            // Each pattern character gets its distance from the pattern's end, and the last
            // character gets 0. For the pattern "abc" this gives a→2, b→1, c→0, and every other
            // byte keeps 3. A character above 255 would index outside the table.
            for (int i = 1; i <= rootLine.Length; i++)
                this.queryCollection[rootLine[i - 1]] = (rootLine.Length - i);

            // Searching
            int M = rootLine.Length;
            int N = activeVersion.Length;

            if (M > N)
                return -1;

            // Comparison runs from the right end of the current window towards the left, with l
            // and j both one past the compared positions.
            l = M;

            int j = M;
            do
            {
                if (activeVersion[l - 1] == rootLine[j - 1])
                {
                    l--;
                    j--;
                }
                else
                {
                    // Character jump
                    if ((M - j + 1) > this.queryCollection[activeVersion[l - 1]])
                        l += M - j + 1;
                    else
                        l += this.queryCollection[activeVersion[l - 1]];
                    j = M;
                }
            } while ((j >= 1) && (l <= N));


            // When j reaches 0, l has stepped back M times from the window end, so it is the
            // 0-based start of the match.
            if (l >= N)
                return -1;

            return l;
        }

        /// <summary>
        /// Reads the next whitespace-delimited token into the buffer and returns the position just
        /// after it, with the token's length in the out parameter. Only space, CR and LF count as
        /// separators. An empty token, with length 0, means the end of the data was reached.
        /// </summary>
        private int AddTemplate(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, out int addressDisposed)
        {
            int l = 0;

            //burn the whitespaces
            while ((currentUri < valuesLength) && ((activeVersion[currentUri] == 0x20) ||
                    (activeVersion[currentUri] == 0x0d) || (activeVersion[currentUri] == 0x0a)))
            {
                currentUri++;
            }

            // Copying also stops when the buffer is full, so an overlong token is cut, and its
            // remainder becomes the next token.
            while ((currentUri < valuesLength) && (l < rootLine.Length) && (activeVersion[currentUri] != 0x20) &&
                (activeVersion[currentUri] != 0x0d) && (activeVersion[currentUri] != 0x0a))
            {
                rootLine[l] = activeVersion[currentUri];
                currentUri++;
                l++;
            }

            addressDisposed = l;

            return currentUri;
        }

        /// <summary>
        /// Reads the next token as an unsigned decimal number, building the value from the last
        /// digit towards the first. For "123" the loop adds 3×1, 2×10 and 1×100 to give 123. Bytes
        /// are not checked to be digits, and an empty token yields 0.
        /// </summary>
        private int SortActivator(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, out int addressDisposed)
        {
            int b = 0;

            while (currentUri < valuesLength && ((activeVersion[currentUri] == 0x20) || (activeVersion[currentUri] == 0x0d) || (activeVersion[currentUri] == 0x0a)))
                currentUri++;

            while (currentUri < valuesLength && b < rootLine.Length && (activeVersion[currentUri] != 0x20) && (activeVersion[currentUri] != 0x0d) &&
                (activeVersion[currentUri] != 0x0a))
            {
                rootLine[b] = activeVersion[currentUri];
                currentUri++;
                b++;
            }

            addressDisposed = 0;
            // b ends one past the last copied byte, so it is moved back to index that byte first.
            b--;
            int p = 1;
            for (; b >= 0; b--)
            {
                addressDisposed += (rootLine[b] - 0x30) * p;
                p *= 10;
            }

            return currentUri;
        }

        /// <summary>
        /// Parses a bracketed number list such as "[0.001 0 0 0.001 0 0]". Reading ends at the
        /// token that holds the closing bracket. A closing bracket standing alone ends
        /// the list without adding a value.
        /// </summary>
        private double[] DetachMenuItem(byte[] activeVersion, int currentUri, int valuesLength, char rootLine, char addressDisposed)
        {
            System.Collections.Generic.List<double> matrixB = new System.Collections.Generic.List<double>();
            int postion = 0;
            double v = 0;
            bool b = false;

            while (currentUri < valuesLength && (activeVersion[currentUri] == 0x20 || activeVersion[currentUri] == 0x0d || activeVersion[currentUri] == 0x0a))
                currentUri++; // burn first whitespace

            if (currentUri < valuesLength)
            {
                // The opening character is optional, and a list without it is still read token by
                // token.
                if (activeVersion[currentUri] == rootLine) // check for [
                    currentUri++;

                do
                {
                    currentUri = this.AddTemplate(activeVersion, currentUri, valuesLength, this.activeVersion, out postion);

                    // The list also ends when a token reaches the end of the data. Such a final
                    // token is discarded, even if it holds a number.
                    if ((postion == 0) || (currentUri >= valuesLength))
                        break;

                    // The closing character may be glued to the value, as in "0]". In that case
                    // only the text before it is parsed, and the list ends after adding that
                    // value.
                    int close = Array.IndexOf(this.activeVersion, (byte)addressDisposed, 0, postion);
                    if (close >= 0) // ]  also when a word follows it, as in "898}readonly"
                    {
                        postion = close;

                        if (postion == 0)
                            break;

                        b = true;
                    }

                    // A token that does not parse still adds an entry. TryParse sets v to 0 on
                    // failure, so that entry is 0.
                    bool s = double.TryParse(Encoding.UTF8.GetString(this.activeVersion, 0, postion), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v);
                    matrixB.Add(v);

                } while (!b);
            }

            return matrixB.ToArray();
        }

        /// <summary>
        /// Checks whether the first currentUri bytes of the buffer equal the string exactly, with
        /// lengths that must match. Each byte is compared with a UTF-16 character, so characters
        /// above 255 never match.
        /// </summary>
        private bool LoadPartition(byte[] activeVersion, int currentUri, string valuesLength)
        {
            if (currentUri != valuesLength.Length)
                return false;

            for (int l = 0; l < currentUri; l++)
                if (activeVersion[l] != valuesLength[l])
                    return false;

            return true;
        }

        private void JoinCommand(byte[] activeVersion, int currentUri)
        {
            int a = 0;
            int offset = 0;


            // get FontMatrix
            int c = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45687));
            if (c != -1)
            {
                double[] e = this.DetachMenuItem(activeVersion, c + DockingPaneInfo.EnableVector(45687).Length, currentUri, '[', ']');
                // Fewer than six numbers leaves the existing matrix unchanged, and any numbers
                // after the sixth are ignored.
                if (e.Length >= 6)
                    this.activeColor = new MivaFen.Graphics.PdfMatrix(e[0], e[1], e[2], e[3], e[4], e[5]);
            }

            // get FontBBox
            c = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45710));
            if (c != -1)
            {
                // Skips whitespace after the keyword to see whether the list opens with a brace or
                // a bracket, and then reads it with the matching closing character.
                int s = c + DockingPaneInfo.EnableVector(45710).Length;
                while (s < currentUri && (activeVersion[s] == 0x20 || activeVersion[s] == 0x0d || activeVersion[s] == 0x0a))
                    s++;
                bool brace = s < currentUri && activeVersion[s] == '{';
                double[] e = this.DetachMenuItem(activeVersion, s, currentUri, brace ? '{' : '[', brace ? '}' : ']');
                // The bounding box is set only when at least four numbers were read.
                if (e.Length >= 4)
                    this.childLock = new MivaFen.Rendering.Core.BoundingBox(e[0], e[1], e[2], e[3]);
            }

            //get encoding
            c = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45729));
            if (c != -1)
            {
                // offset is the position after the first token following the keyword. The entry
                // loop below continues from there.
                offset = this.AddTemplate(activeVersion, c + DockingPaneInfo.EnableVector(45729).Length, currentUri, this.activeVersion, out a);

                int e = -1;
                int f = 0;

                this.previousKeywords = this.LoadPartition(this.activeVersion, a, DockingPaneInfo.EnableVector(45748));
                if (!this.previousKeywords)
                {
                    bool x;
                    int cc = 0;
                    // Any token other than the fixed encoding name is treated as an entry count. A
                    // count that fails to parse or is not positive leaves both code tables as the
                    // constructor built them.
                    x = int.TryParse(Encoding.UTF8.GetString(this.activeVersion, 0, a), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out cc);

                    if (cc > 0)
                    {
                        string key;
                        // Small state machine over the tokens. e is -1 while waiting for the
                        // keyword token from EnableVector(45781), 1 when the next token should be
                        // a code, and 2 when the next token is the name for that code. For
                        // example, the keyword, then "65", then "/A" stores "A" at code 65. The
                        // count parsed above does not limit this loop.
                        do
                        {
                            offset = this.AddTemplate(activeVersion, offset, currentUri, this.activeVersion, out a);

                            // An empty token or one that reaches the end of the header stops
                            // reading entries.
                            if ((a == 0) || offset >= currentUri)
                                break;
                            if (this.LoadPartition(this.activeVersion, a, DockingPaneInfo.EnableVector(45781)))
                            {
                                e = 1; // set flag to check if next val is an integer
                            }
                            else
                            {
                                if (e == 1)
                                {
                                    // If this token is not an integer, e stays 1, so the next
                                    // token is tried as the code.
                                    if (int.TryParse(Encoding.UTF8.GetString(this.activeVersion, 0, a), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                                        e = 2;
                                }
                                else
                                {
                                    // Codes outside 0–255 are not stored, and the token that would
                                    // have been the name is instead checked against the end token.
                                    if (e == 2 && f >= 0 && f < this.nextSyncObject.Length && f < this.activePath.Length)
                                    {
                                        key = Encoding.UTF8.GetString(this.activeVersion, 0, a);
                                        // The break on an empty token guarantees at least one
                                        // character, so Substring(1) always has a leading
                                        // character to drop.
                                        this.nextSyncObject[f] = key.Substring(1);
                                        this.activePath[f] = key.Substring(1); //quito inicial /
                                        e = -1;
                                    }
                                    else
                                    {
                                        // Entry reading stops at the token matching
                                        // EnableVector(45788), but only when no entry is half
                                        // read.
                                        if (this.LoadPartition(this.activeVersion, a, DockingPaneInfo.EnableVector(45788)))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        } while (true);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the number of leading bytes dropped from each decrypted charstring
        /// </summary>
        private void JoinAction(byte[] activeVersion, int currentUri)
        {
            // The keyword is searched in the decrypted data, not in the cleartext header.
            int a = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45805));
            if (a == -1) return;
            // Moves six bytes past the match start before reading the value token.
            a += 6;
            int l = 0;
            int offset = this.AddTemplate(activeVersion, a, currentUri, this.activeVersion, out l);
            if (l > 0)
            {
                bool s;
                // A token that fails to parse sets namesLength to 0, because TryParse writes 0 on
                // failure. Without a token the default of 4 is kept.
                s = int.TryParse(Encoding.UTF8.GetString(this.activeVersion, 0, l), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.namesLength);
            }
        }

        /// <summary>
        /// Reads the count of numbered charstrings, scans forward to the first token matching
        /// EnableVector(45781), and then hands up to that many entries to DisconnectQueue. If the
        /// keyword is missing or the marker token never appears, captionID stays empty.
        /// </summary>
        private void BuildOutline(byte[] activeVersion, int currentUri)
        {
            int padLength = 0;
            int a = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45818));
            if (a == -1) return;
            a += 6;
            // The count is read by SortActivator and limits how many entries are read.
            int offset = this.SortActivator(activeVersion, a, currentUri, this.activeVersion, out padLength);
            int currentItemPath = 0;
            bool l = false;

            do
            {
                offset = this.AddTemplate(activeVersion, offset, currentUri, this.activeVersion, out currentItemPath);

                if ((currentItemPath == 0) || offset >= currentUri)
                    break;
                l = this.LoadPartition(this.activeVersion, currentItemPath, DockingPaneInfo.EnableVector(45781));
            } while (!l);

            if (l)
            {
                // DisconnectQueue first requires that same marker token, so the position moves
                // back three bytes for it to read the token again.
                offset -= 3; // step back to read the value
                // Each entry moves offset forward through the ref parameter. Reading stops after
                // padLength entries or at the end of the data.
                for (int usedStyle = 0; usedStyle < padLength && offset < currentUri; usedStyle++) this.DisconnectQueue(activeVersion, currentUri, ref offset);
            }
        }


        /// <summary>
        /// Reads one numbered entry: the marker token, its index, its byte length, one skipped
        /// token and a separator byte, then that many encrypted bytes. These are decrypted with
        /// seed 4330, minus namesLength leading bytes, and stored under the index. For example,
        /// index 5 with length 23 stores 19 bytes when namesLength is 4.
        /// </summary>
        private void DisconnectQueue(byte[] activeVersion, int currentUri, ref int valuesLength)
        {
            int a = 0;
            // get key
            valuesLength = this.AddTemplate(activeVersion, valuesLength, currentUri, this.activeVersion, out a); // lee la llave		
            // The position has already moved past the token that was read. So when the token is
            // not the marker, the next call starts at the token after it.
            if ((a == 0) || (valuesLength >= currentUri)) return;
            if (!this.LoadPartition(this.activeVersion, a, DockingPaneInfo.EnableVector(45781))) return;

            // get glyphNumber
            int indexDisposed = 0;
            valuesLength = this.SortActivator(activeVersion, valuesLength, currentUri, this.activeVersion, out indexDisposed); // lee el número de glifo
            if (indexDisposed >= 0)
            {
                int d = 0;
                valuesLength = this.SortActivator(activeVersion, valuesLength, currentUri, this.activeVersion, out d); // lee el charstring 
                // A length of 0 stores nothing, and the position stays right after the length
                // token.
                if (d > 0)
                {
                    valuesLength = this.AddTemplate(activeVersion, valuesLength, currentUri, this.activeVersion, out a); // salta el /
                    valuesLength += 1; // salta el charstring {                    
                    // If the stated length runs past the data, the position jumps to the end,
                    // which stops the caller's loop.
                    if (valuesLength > currentUri - d)
                    {
                        valuesLength = currentUri;
                        return;
                    }
                    byte[] symbolType = this.AddOptions(activeVersion, valuesLength, d, 4330, this.namesLength); // copia el charstring                    
                    this.captionID[indexDisposed] = symbolType; //add to dictionary
                                                                //skip charstring
                    valuesLength += d;
                    //skip trailing } and/or whitespaces
                    while (valuesLength < currentUri && activeVersion[valuesLength] != 0x0a && activeVersion[valuesLength] != 0x0d) valuesLength += 1;
                }
            }
        }

        /// <summary>
        /// Finds the named charstring section, reads its entry count, moves to the first '/'
        /// (0x2F), and reads up to that many named entries into address.
        /// </summary>
        private void DeleteVector(byte[] activeVersion, int currentUri)
        {
            int a = this.DetachBookmark(activeVersion, 0, currentUri, DockingPaneInfo.EnableVector(45831));
            if (a == -1) return;
            // Moves twelve bytes past the match start before reading the count.
            a += 12; // skip the keyword
            int currentItemPath = 0;
            a = this.SortActivator(activeVersion, a, currentUri, this.activeVersion, out currentItemPath); // lee numero de charstrings
            // Anything between the count and the first slash-prefixed name is passed over.
            for (; a < currentUri && activeVersion[a] != 0x2f; a++) ;
            // The loop stops early when the position reaches the end of the data. AddSymbol sets
            // it there when a length runs past the end.
            for (int usedStyle = 0; usedStyle < currentItemPath && a < currentUri; usedStyle++) this.AddSymbol(activeVersion, currentUri, ref a);
        }

        /// <summary>
        /// Reads one named entry: a '/'-prefixed name, a byte length, one skipped token and a
        /// separator byte, then that many encrypted bytes. These are decrypted with seed 4330 and
        /// stored under the name. If the current byte is not '/', it returns without moving, and
        /// each remaining call from DeleteVector does the same.
        /// </summary>
        private void AddSymbol(byte[] activeVersion, int currentUri, ref int valuesLength)
        {
            if (valuesLength >= activeVersion.Length || activeVersion[valuesLength] != 0x2F) return;
            int currentItemPath = 0;

            // get key
            valuesLength = this.AddTemplate(activeVersion, valuesLength, currentUri, this.activeVersion, out currentItemPath); // lee la llave	
            string bookmarkName = System.Text.Encoding.UTF8.GetString(this.activeVersion, 0, currentItemPath);
            // The '/' check at entry guarantees the token has at least one character, so
            // Substring(1) always has the slash to drop.
            bookmarkName = bookmarkName.Substring(1);
            // get charstring length
            int indexDisposed = 0;
            valuesLength = this.SortActivator(activeVersion, valuesLength, currentUri, this.activeVersion, out indexDisposed);

            // get charstring
            valuesLength = this.AddTemplate(activeVersion, valuesLength, currentUri, this.activeVersion, out currentItemPath);  // salta el KEY de charstring	
            // Steps over the single separator byte between the skipped token and the encrypted
            // data.
            valuesLength += 1; // burn up the charstring

            // A negative length or one that runs past the data sends the position to the end,
            // which ends DeleteVector's loop.
            if (indexDisposed < 0 || valuesLength > currentUri - indexDisposed)
            {
                valuesLength = currentUri;
                return;
            }

            byte[] symbolType = this.AddOptions(activeVersion, valuesLength, indexDisposed, 4330, this.namesLength);
            //add to dictionary 
            this.address[bookmarkName] = symbolType;

            //skip charstring
            valuesLength += indexDisposed;

            //skip trailing } and/or whitespaces
            valuesLength = this.AddTemplate(activeVersion, valuesLength, currentUri, this.activeVersion, out currentItemPath);

            while (valuesLength < currentUri && ((activeVersion[valuesLength] == 0x20) || (activeVersion[valuesLength] == 0x0d) || (activeVersion[valuesLength] == 0x0a))) valuesLength += 1;
        }

    }
}
