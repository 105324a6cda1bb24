/*
 * Loads a font program made of a clear-text header followed by an encrypted binary section, and
 * serves the results through the DirectoryEditor overrides. DisconnectTextFile runs the whole
 * load: ClearPage copies the header up to an end marker, InsertOptions reads the rest, and
 * SplitOutline decrypts it with a byte-wise key-feedback cipher. ExitForm then reads the matrix,
 * bounding box and code-to-name entries from the header. DeleteCommand, PrintActivator and
 * ToggleDirectory read a discard count, integer-indexed records and name-keyed records from the
 * decrypted bytes, and each record is decrypted again with its own key. The constructor fills both
 * 256-entry name tables with defaults that ExitForm later overrides, and every tokenizer helper
 * overwrites the shared windowToken scratch buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
    internal class QueueContext : DirectoryEditor
    {
        /// <summary>
        /// Set by ExitForm when the token after the encoding key equals one fixed name; in that
        /// case no per-code entries are read from the header. DetachCondition exposes it.
        /// </summary>
        bool nextAddress;
        /// <summary>
        /// Number of leading plaintext bytes that ShowPartition and UpdateGroup drop from each
        /// decrypted record. It starts at 4 and is replaced by DeleteCommand, which therefore has
        /// to run before those two.
        /// </summary>
        int previousValues;

        /// <summary>
        /// Starts as the default matrix and is replaced only when ExitForm finds at least six
        /// numbers. DisconnectTextFile derives parentData from its M11.
        /// </summary>
        PdfMatrix syncObjectCache;
        /// <summary>
        /// Code-to-name table for codes 0..255. GenerateDatabase fills it and ExitForm overwrites
        /// single codes.
        /// </summary>
        string[] dataCache;

        /// <summary>
        /// Scratch buffer shared by all tokenizer helpers, and each call overwrites it. A token
        /// longer than 1024 bytes keeps only its first 1024 bytes, but the rest is still consumed.
        /// </summary>
        byte[] windowToken;
        /// <summary>
        /// Skip table for IncreaseRegistry, indexed by byte value and rebuilt on every search.
        /// </summary>
        int[] namesSet;

        /// <summary>
        /// Second code-to-name table, given the same initial entries as dataCache and updated
        /// together with it. SortEmulator looks names up here.
        /// </summary>
        string[] categoryAvailable;
        /// <summary>
        /// Decrypted records keyed by the integer index read in ShowPartition. A repeated index
        /// overwrites the earlier record.
        /// </summary>
        Dictionary<int, byte[]> namesAvailable;
        /// <summary>
        /// Decrypted records keyed by the glyph name read in UpdateGroup. Its count becomes
        /// LoadConnection.
        /// </summary>
        Dictionary<string, byte[]> variableID;

        /// <summary>
        /// DisconnectTextFile replaces this with a one-element array.
        /// </summary>
        OtfEncodingRecordTable[] propStoreMap;

        /// <summary>
        /// Both name tables are filled before any parsing, so ExitForm only has to overwrite the
        /// codes the font redefines. The default matrix keeps parentData computable when the header
        /// has no matrix.
        /// </summary>
        internal QueueContext()
        {
            syncObjectCache = new PdfMatrix();
            windowToken = new byte[1024];
            namesSet = new int[256];
            previousValues = 4;

            namesAvailable = new Dictionary<int, byte[]>();
            variableID = new Dictionary<string, byte[]>();

            variableLength = DriveTree.childAddress;

            GenerateDatabase();
            PublishPackage();
        }

        /// <summary>
        /// Meaningful only after DisconnectTextFile has run ExitForm; until then it stays false.
        /// </summary>
        internal bool DetachCondition
        {
            get
            {
                return nextAddress;
            }
        }

        /// <summary>
        /// Returns the live dataCache array, so callers see the overrides ExitForm wrote into it.
        /// </summary>
        internal override string[] ResolveDevice
        {
            get
            {
                return dataCache;
            }
        }

        internal override OtfEncodingRecordTable[] UpdateBuilder
        {
            get
            {
                return propStoreMap;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes and reports whether either of two marker strings appears in them.
        /// The read advances the stream, so a caller that goes on parsing has to reposition it.
        /// </summary>
        internal static bool AttachCommand(Stream windowToken)
        {
            byte[] childAddress = new byte[24];
            int nodeList = windowToken.Read(childAddress, 0, childAddress.Length);
            // All 24 bytes are decoded even after a short read; bytes the read did not fill stay
            // zero.
            string lockCollection = Encoding.UTF8.GetString(childAddress, 0, childAddress.Length);
            if (lockCollection.IndexOf(PackageTable.DisposePane(45607)) == -1)
            {
                return lockCollection.IndexOf(PackageTable.DisposePane(45628)) != -1;
            }
            return true;
        }

        /// <summary>
        /// Every code first gets the same default name. Codes 32–126 and a scattered set between
        /// 161 and 251 then get their own names, and codes left out (127–160, 176, 181, 190 and
        /// others) keep the default.
        /// </summary>
        void GenerateDatabase()
        {
            dataCache = new string[256];
            for (int i = 0; i < dataCache.Length; i++)
            {
                dataCache[i] = PackageTable.DisposePane(31704);
            }
            dataCache[32] = PackageTable.DisposePane(31719);
            dataCache[33] = PackageTable.DisposePane(31730);
            dataCache[34] = PackageTable.DisposePane(31743);
            dataCache[35] = PackageTable.DisposePane(31760);
            dataCache[36] = PackageTable.DisposePane(31781);
            dataCache[37] = PackageTable.DisposePane(31794);
            dataCache[38] = PackageTable.DisposePane(31809);
            dataCache[39] = PackageTable.DisposePane(31828);
            dataCache[40] = PackageTable.DisposePane(31849);
            dataCache[41] = PackageTable.DisposePane(31868);
            dataCache[42] = PackageTable.DisposePane(31889);
            dataCache[43] = PackageTable.DisposePane(31906);
            dataCache[44] = PackageTable.DisposePane(31915);
            dataCache[45] = PackageTable.DisposePane(31926);
            dataCache[46] = PackageTable.DisposePane(31939);
            dataCache[47] = PackageTable.DisposePane(31952);
            dataCache[48] = PackageTable.DisposePane(31963);
            dataCache[49] = PackageTable.DisposePane(31972);
            dataCache[50] = PackageTable.DisposePane(31979);
            dataCache[51] = PackageTable.DisposePane(31986);
            dataCache[52] = PackageTable.DisposePane(31997);
            dataCache[53] = PackageTable.DisposePane(32006);
            dataCache[54] = PackageTable.DisposePane(32015);
            dataCache[55] = PackageTable.DisposePane(32022);
            dataCache[56] = PackageTable.DisposePane(32033);
            dataCache[57] = PackageTable.DisposePane(32044);
            dataCache[58] = PackageTable.DisposePane(32053);
            dataCache[59] = PackageTable.DisposePane(32064);
            dataCache[60] = PackageTable.DisposePane(32083);
            dataCache[61] = PackageTable.DisposePane(32092);
            dataCache[62] = PackageTable.DisposePane(32103);
            dataCache[63] = PackageTable.DisposePane(32118);
            dataCache[64] = PackageTable.DisposePane(32135);
            dataCache[65] = PackageTable.DisposePane(32140);
            dataCache[66] = PackageTable.DisposePane(32143);
            dataCache[67] = PackageTable.DisposePane(32146);
            dataCache[68] = PackageTable.DisposePane(32149);
            dataCache[69] = PackageTable.DisposePane(32152);
            dataCache[70] = PackageTable.DisposePane(32155);
            dataCache[71] = PackageTable.DisposePane(32158);
            dataCache[72] = PackageTable.DisposePane(166);
            dataCache[73] = PackageTable.DisposePane(32161);
            dataCache[74] = PackageTable.DisposePane(32164);
            dataCache[75] = PackageTable.DisposePane(32167);
            dataCache[76] = PackageTable.DisposePane(32170);
            dataCache[77] = PackageTable.DisposePane(32173);
            dataCache[78] = PackageTable.DisposePane(32176);
            dataCache[79] = PackageTable.DisposePane(32179);
            dataCache[80] = PackageTable.DisposePane(32182);
            dataCache[81] = PackageTable.DisposePane(32185);
            dataCache[82] = PackageTable.DisposePane(32188);
            dataCache[83] = PackageTable.DisposePane(32191);
            dataCache[84] = PackageTable.DisposePane(32194);
            dataCache[85] = PackageTable.DisposePane(32197);
            dataCache[86] = PackageTable.DisposePane(163);
            dataCache[87] = PackageTable.DisposePane(32200);
            dataCache[88] = PackageTable.DisposePane(31649);
            dataCache[89] = PackageTable.DisposePane(32203);
            dataCache[90] = PackageTable.DisposePane(32206);
            dataCache[91] = PackageTable.DisposePane(32209);
            dataCache[92] = PackageTable.DisposePane(32232);
            dataCache[93] = PackageTable.DisposePane(32251);
            dataCache[94] = PackageTable.DisposePane(32276);
            dataCache[95] = PackageTable.DisposePane(32299);
            dataCache[96] = PackageTable.DisposePane(32320);
            dataCache[97] = PackageTable.DisposePane(32339);
            dataCache[98] = PackageTable.DisposePane(32342);
            dataCache[99] = PackageTable.DisposePane(31658);
            dataCache[100] = PackageTable.DisposePane(30447);
            dataCache[101] = PackageTable.DisposePane(32345);
            dataCache[102] = PackageTable.DisposePane(32348);
            dataCache[103] = PackageTable.DisposePane(30845);
            dataCache[104] = PackageTable.DisposePane(31667);
            dataCache[105] = PackageTable.DisposePane(32351);
            dataCache[106] = PackageTable.DisposePane(32354);
            dataCache[107] = PackageTable.DisposePane(32357);
            dataCache[108] = PackageTable.DisposePane(31655);
            dataCache[109] = PackageTable.DisposePane(31652);
            dataCache[110] = PackageTable.DisposePane(32360);
            dataCache[111] = PackageTable.DisposePane(32363);
            dataCache[112] = PackageTable.DisposePane(32366);
            dataCache[113] = PackageTable.DisposePane(32369);
            dataCache[114] = PackageTable.DisposePane(32372);
            dataCache[115] = PackageTable.DisposePane(32375);
            dataCache[116] = PackageTable.DisposePane(32378);
            dataCache[117] = PackageTable.DisposePane(32381);
            dataCache[118] = PackageTable.DisposePane(31661);
            dataCache[119] = PackageTable.DisposePane(32384);
            dataCache[120] = PackageTable.DisposePane(32387);
            dataCache[121] = PackageTable.DisposePane(31664);
            dataCache[122] = PackageTable.DisposePane(32390);
            dataCache[123] = PackageTable.DisposePane(32393);
            dataCache[124] = PackageTable.DisposePane(32412);
            dataCache[125] = PackageTable.DisposePane(32419);
            dataCache[126] = PackageTable.DisposePane(32440);
            dataCache[161] = PackageTable.DisposePane(32461);
            dataCache[162] = PackageTable.DisposePane(32482);
            dataCache[163] = PackageTable.DisposePane(32491);
            dataCache[164] = PackageTable.DisposePane(32508);
            dataCache[165] = PackageTable.DisposePane(32525);
            dataCache[166] = PackageTable.DisposePane(32532);
            dataCache[167] = PackageTable.DisposePane(32545);
            dataCache[168] = PackageTable.DisposePane(45657);
            dataCache[169] = PackageTable.DisposePane(32577);
            dataCache[170] = PackageTable.DisposePane(32600);
            dataCache[171] = PackageTable.DisposePane(32625);
            dataCache[172] = PackageTable.DisposePane(32652);
            dataCache[173] = PackageTable.DisposePane(32679);
            dataCache[174] = PackageTable.DisposePane(32708);
            dataCache[175] = PackageTable.DisposePane(32713);
            dataCache[177] = PackageTable.DisposePane(32718);
            dataCache[178] = PackageTable.DisposePane(32731);
            dataCache[179] = PackageTable.DisposePane(32744);
            dataCache[180] = PackageTable.DisposePane(32763);
            dataCache[182] = PackageTable.DisposePane(32792);
            dataCache[183] = PackageTable.DisposePane(32811);
            dataCache[184] = PackageTable.DisposePane(32824);
            dataCache[185] = PackageTable.DisposePane(32853);
            dataCache[186] = PackageTable.DisposePane(32878);
            dataCache[187] = PackageTable.DisposePane(32905);
            dataCache[188] = PackageTable.DisposePane(32934);
            dataCache[189] = PackageTable.DisposePane(32951);
            dataCache[191] = PackageTable.DisposePane(32974);
            dataCache[193] = PackageTable.DisposePane(32999);
            dataCache[194] = PackageTable.DisposePane(33010);
            dataCache[195] = PackageTable.DisposePane(33021);
            dataCache[196] = PackageTable.DisposePane(33042);
            dataCache[197] = PackageTable.DisposePane(33053);
            dataCache[198] = PackageTable.DisposePane(33066);
            dataCache[199] = PackageTable.DisposePane(33077);
            dataCache[200] = PackageTable.DisposePane(33096);
            dataCache[202] = PackageTable.DisposePane(33113);
            dataCache[203] = PackageTable.DisposePane(33122);
            dataCache[205] = PackageTable.DisposePane(33137);
            dataCache[206] = PackageTable.DisposePane(33162);
            dataCache[207] = PackageTable.DisposePane(33175);
            dataCache[208] = PackageTable.DisposePane(33186);
            dataCache[225] = PackageTable.DisposePane(33199);
            dataCache[227] = PackageTable.DisposePane(33204);
            dataCache[232] = PackageTable.DisposePane(33227);
            dataCache[233] = PackageTable.DisposePane(33240);
            dataCache[234] = PackageTable.DisposePane(33253);
            dataCache[235] = PackageTable.DisposePane(33258);
            dataCache[241] = PackageTable.DisposePane(33283);
            dataCache[245] = PackageTable.DisposePane(33288);
            dataCache[248] = PackageTable.DisposePane(33305);
            dataCache[249] = PackageTable.DisposePane(33318);
            dataCache[250] = PackageTable.DisposePane(33331);
            dataCache[251] = PackageTable.DisposePane(33336);
        }

        /// <summary>
        /// Writes the same code-to-name entries as GenerateDatabase into categoryAvailable, so the
        /// two tables start identical, including the default in the gaps.
        /// </summary>
        void PublishPackage()
        {
            categoryAvailable = new string[256];
            for (int i = 0; i < categoryAvailable.Length; i++)
            {
                categoryAvailable[i] = PackageTable.DisposePane(31704);
            }
            categoryAvailable[32] = PackageTable.DisposePane(31719);
            categoryAvailable[33] = PackageTable.DisposePane(31730);
            categoryAvailable[34] = PackageTable.DisposePane(31743);
            categoryAvailable[35] = PackageTable.DisposePane(31760);
            categoryAvailable[36] = PackageTable.DisposePane(31781);
            categoryAvailable[37] = PackageTable.DisposePane(31794);
            categoryAvailable[38] = PackageTable.DisposePane(31809);
            categoryAvailable[39] = PackageTable.DisposePane(31828);
            categoryAvailable[40] = PackageTable.DisposePane(31849);
            categoryAvailable[41] = PackageTable.DisposePane(31868);
            categoryAvailable[42] = PackageTable.DisposePane(31889);
            categoryAvailable[43] = PackageTable.DisposePane(31906);
            categoryAvailable[44] = PackageTable.DisposePane(31915);
            categoryAvailable[45] = PackageTable.DisposePane(31926);
            categoryAvailable[46] = PackageTable.DisposePane(31939);
            categoryAvailable[47] = PackageTable.DisposePane(31952);
            categoryAvailable[48] = PackageTable.DisposePane(31963);
            categoryAvailable[49] = PackageTable.DisposePane(31972);
            categoryAvailable[50] = PackageTable.DisposePane(31979);
            categoryAvailable[51] = PackageTable.DisposePane(31986);
            categoryAvailable[52] = PackageTable.DisposePane(31997);
            categoryAvailable[53] = PackageTable.DisposePane(32006);
            categoryAvailable[54] = PackageTable.DisposePane(32015);
            categoryAvailable[55] = PackageTable.DisposePane(32022);
            categoryAvailable[56] = PackageTable.DisposePane(32033);
            categoryAvailable[57] = PackageTable.DisposePane(32044);
            categoryAvailable[58] = PackageTable.DisposePane(32053);
            categoryAvailable[59] = PackageTable.DisposePane(32064);
            categoryAvailable[60] = PackageTable.DisposePane(32083);
            categoryAvailable[61] = PackageTable.DisposePane(32092);
            categoryAvailable[62] = PackageTable.DisposePane(32103);
            categoryAvailable[63] = PackageTable.DisposePane(32118);
            categoryAvailable[64] = PackageTable.DisposePane(32135);
            categoryAvailable[65] = PackageTable.DisposePane(32140);
            categoryAvailable[66] = PackageTable.DisposePane(32143);
            categoryAvailable[67] = PackageTable.DisposePane(32146);
            categoryAvailable[68] = PackageTable.DisposePane(32149);
            categoryAvailable[69] = PackageTable.DisposePane(32152);
            categoryAvailable[70] = PackageTable.DisposePane(32155);
            categoryAvailable[71] = PackageTable.DisposePane(32158);
            categoryAvailable[72] = PackageTable.DisposePane(166);
            categoryAvailable[73] = PackageTable.DisposePane(32161);
            categoryAvailable[74] = PackageTable.DisposePane(32164);
            categoryAvailable[75] = PackageTable.DisposePane(32167);
            categoryAvailable[76] = PackageTable.DisposePane(32170);
            categoryAvailable[77] = PackageTable.DisposePane(32173);
            categoryAvailable[78] = PackageTable.DisposePane(32176);
            categoryAvailable[79] = PackageTable.DisposePane(32179);
            categoryAvailable[80] = PackageTable.DisposePane(32182);
            categoryAvailable[81] = PackageTable.DisposePane(32185);
            categoryAvailable[82] = PackageTable.DisposePane(32188);
            categoryAvailable[83] = PackageTable.DisposePane(32191);
            categoryAvailable[84] = PackageTable.DisposePane(32194);
            categoryAvailable[85] = PackageTable.DisposePane(32197);
            categoryAvailable[86] = PackageTable.DisposePane(163);
            categoryAvailable[87] = PackageTable.DisposePane(32200);
            categoryAvailable[88] = PackageTable.DisposePane(31649);
            categoryAvailable[89] = PackageTable.DisposePane(32203);
            categoryAvailable[90] = PackageTable.DisposePane(32206);
            categoryAvailable[91] = PackageTable.DisposePane(32209);
            categoryAvailable[92] = PackageTable.DisposePane(32232);
            categoryAvailable[93] = PackageTable.DisposePane(32251);
            categoryAvailable[94] = PackageTable.DisposePane(32276);
            categoryAvailable[95] = PackageTable.DisposePane(32299);
            categoryAvailable[96] = PackageTable.DisposePane(32320);
            categoryAvailable[97] = PackageTable.DisposePane(32339);
            categoryAvailable[98] = PackageTable.DisposePane(32342);
            categoryAvailable[99] = PackageTable.DisposePane(31658);
            categoryAvailable[100] = PackageTable.DisposePane(30447);
            categoryAvailable[101] = PackageTable.DisposePane(32345);
            categoryAvailable[102] = PackageTable.DisposePane(32348);
            categoryAvailable[103] = PackageTable.DisposePane(30845);
            categoryAvailable[104] = PackageTable.DisposePane(31667);
            categoryAvailable[105] = PackageTable.DisposePane(32351);
            categoryAvailable[106] = PackageTable.DisposePane(32354);
            categoryAvailable[107] = PackageTable.DisposePane(32357);
            categoryAvailable[108] = PackageTable.DisposePane(31655);
            categoryAvailable[109] = PackageTable.DisposePane(31652);
            categoryAvailable[110] = PackageTable.DisposePane(32360);
            categoryAvailable[111] = PackageTable.DisposePane(32363);
            categoryAvailable[112] = PackageTable.DisposePane(32366);
            categoryAvailable[113] = PackageTable.DisposePane(32369);
            categoryAvailable[114] = PackageTable.DisposePane(32372);
            categoryAvailable[115] = PackageTable.DisposePane(32375);
            categoryAvailable[116] = PackageTable.DisposePane(32378);
            categoryAvailable[117] = PackageTable.DisposePane(32381);
            categoryAvailable[118] = PackageTable.DisposePane(31661);
            categoryAvailable[119] = PackageTable.DisposePane(32384);
            categoryAvailable[120] = PackageTable.DisposePane(32387);
            categoryAvailable[121] = PackageTable.DisposePane(31664);
            categoryAvailable[122] = PackageTable.DisposePane(32390);
            categoryAvailable[123] = PackageTable.DisposePane(32393);
            categoryAvailable[124] = PackageTable.DisposePane(32412);
            categoryAvailable[125] = PackageTable.DisposePane(32419);
            categoryAvailable[126] = PackageTable.DisposePane(32440);
            categoryAvailable[161] = PackageTable.DisposePane(32461);
            categoryAvailable[162] = PackageTable.DisposePane(32482);
            categoryAvailable[163] = PackageTable.DisposePane(32491);
            categoryAvailable[164] = PackageTable.DisposePane(32508);
            categoryAvailable[165] = PackageTable.DisposePane(32525);
            categoryAvailable[166] = PackageTable.DisposePane(32532);
            categoryAvailable[167] = PackageTable.DisposePane(32545);
            categoryAvailable[168] = PackageTable.DisposePane(45657);
            categoryAvailable[169] = PackageTable.DisposePane(32577);
            categoryAvailable[170] = PackageTable.DisposePane(32600);
            categoryAvailable[171] = PackageTable.DisposePane(32625);
            categoryAvailable[172] = PackageTable.DisposePane(32652);
            categoryAvailable[173] = PackageTable.DisposePane(32679);
            categoryAvailable[174] = PackageTable.DisposePane(32708);
            categoryAvailable[175] = PackageTable.DisposePane(32713);
            categoryAvailable[177] = PackageTable.DisposePane(32718);
            categoryAvailable[178] = PackageTable.DisposePane(32731);
            categoryAvailable[179] = PackageTable.DisposePane(32744);
            categoryAvailable[180] = PackageTable.DisposePane(32763);
            categoryAvailable[182] = PackageTable.DisposePane(32792);
            categoryAvailable[183] = PackageTable.DisposePane(32811);
            categoryAvailable[184] = PackageTable.DisposePane(32824);
            categoryAvailable[185] = PackageTable.DisposePane(32853);
            categoryAvailable[186] = PackageTable.DisposePane(32878);
            categoryAvailable[187] = PackageTable.DisposePane(32905);
            categoryAvailable[188] = PackageTable.DisposePane(32934);
            categoryAvailable[189] = PackageTable.DisposePane(32951);
            categoryAvailable[191] = PackageTable.DisposePane(32974);
            categoryAvailable[193] = PackageTable.DisposePane(32999);
            categoryAvailable[194] = PackageTable.DisposePane(33010);
            categoryAvailable[195] = PackageTable.DisposePane(33021);
            categoryAvailable[196] = PackageTable.DisposePane(33042);
            categoryAvailable[197] = PackageTable.DisposePane(33053);
            categoryAvailable[198] = PackageTable.DisposePane(33066);
            categoryAvailable[199] = PackageTable.DisposePane(33077);
            categoryAvailable[200] = PackageTable.DisposePane(33096);
            categoryAvailable[202] = PackageTable.DisposePane(33113);
            categoryAvailable[203] = PackageTable.DisposePane(33122);
            categoryAvailable[205] = PackageTable.DisposePane(33137);
            categoryAvailable[206] = PackageTable.DisposePane(33162);
            categoryAvailable[207] = PackageTable.DisposePane(33175);
            categoryAvailable[208] = PackageTable.DisposePane(33186);
            categoryAvailable[225] = PackageTable.DisposePane(33199);
            categoryAvailable[227] = PackageTable.DisposePane(33204);
            categoryAvailable[232] = PackageTable.DisposePane(33227);
            categoryAvailable[233] = PackageTable.DisposePane(33240);
            categoryAvailable[234] = PackageTable.DisposePane(33253);
            categoryAvailable[235] = PackageTable.DisposePane(33258);
            categoryAvailable[241] = PackageTable.DisposePane(33283);
            categoryAvailable[245] = PackageTable.DisposePane(33288);
            categoryAvailable[248] = PackageTable.DisposePane(33305);
            categoryAvailable[249] = PackageTable.DisposePane(33318);
            categoryAvailable[250] = PackageTable.DisposePane(33331);
            categoryAvailable[251] = PackageTable.DisposePane(33336);
        }

        /// <summary>
        /// Identity mapping: a character code is used directly as the glyph index.
        /// </summary>
        internal override int ChangeDeployment(int windowToken)
        {
            return windowToken;
        }

        /// <summary>
        /// Builds the glyph through a new ActionToken bound to this instance. A fresh helper is
        /// created on every call.
        /// </summary>
        protected override GlyphDefinition ClearConnection(int windowToken, double childAddress)
        {
            ActionToken glyphConverter = new ActionToken(this);
            return glyphConverter.ShowPane(windowToken);
        }

        /// <summary>
        /// Returns the index of the first entry in rootAddress equal to the name. A name that is
        /// not found also returns 0, the same result as a match at index 0.
        /// </summary>
        internal override int UnregisterQueue(string windowToken)
        {
            int result = 0;
            for (int i = 0; i < rootAddress.Length; i++)
            {
                if (rootAddress[i] == windowToken)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a code in 0..255 to a name through rootAddress, then to its decrypted record in
        /// variableID. Returns null for an out-of-range code, a null name, or a name with no stored
        /// record.
        /// </summary>
        internal byte[] ListReference(int windowToken)
        {
            byte[] result = null;
            if (windowToken >= 0 && windowToken < 256)
            {
                string fontTableName = rootAddress[windowToken];
                if (fontTableName != null)
                {
                    bool hasFontTable = variableID.TryGetValue(fontTableName, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same two-step lookup as ListReference, but the name comes from categoryAvailable and the
        /// range is checked against that array's length.
        /// </summary>
        internal byte[] SortEmulator(int windowToken)
        {
            byte[] result = null;
            if (windowToken >= 0 && windowToken < categoryAvailable.Length)
            {
                string fontTableName = categoryAvailable[windowToken];
                if (fontTableName != null)
                {
                    bool hasFontTable = variableID.TryGetValue(fontTableName, out result);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the record ShowPartition stored under this index, or null when none was stored.
        /// </summary>
        internal byte[] TestRegistry(int windowToken)
        {
            byte[] result = null;
            bool hasFontTable = namesAvailable.TryGetValue(windowToken, out result);
            return result;
        }

        /// <summary>
        /// Loads the font from a stream positioned at its clear-text header. The order is fixed:
        /// the header is parsed only after the binary section has been read and decrypted.
        /// DeleteCommand sets the discard count before both record parsers use it. The record count
        /// and the encoding table are set last.
        /// </summary>
        internal void DisconnectTextFile(Stream windowToken)
        {
            // The clear-text header is capped at 16384 bytes, and ClearPage stops earlier at its
            // end marker.
            byte[] removeCommand = new byte[16384];
            int isSet = ClearPage(windowToken, removeCommand);

            // The encrypted section is capped at 256000 bytes; anything beyond that is not read.
            byte[] cannotDisable = new byte[256000];
            int insertGuestUser = InsertOptions(windowToken, cannotDisable);
            int detectAlgorithm = 0;
            // A leading byte 128 followed by 1 or 2 marks a 6-byte segment header in front of the
            // encrypted bytes, so decryption starts at offset 6.
            if (cannotDisable[0] == 128)
            {
                if (cannotDisable[1] == 1 || cannotDisable[1] == 2)
                {
                    detectAlgorithm = 6;
                }
            }
            // The read count includes those header bytes. Clamping keeps offset + length inside
            // the buffer: a full 256000-byte read with a 6-byte header is cut to 255994.
            if (insertGuestUser > cannotDisable.Length - detectAlgorithm)
            {
                insertGuestUser = cannotDisable.Length - detectAlgorithm;
            }
            // SplitOutline allocates length − 4 bytes, so a length below 4 would give a negative
            // size. Short reads are raised to 4, and the extra bytes are zeros from the buffer.
            if (insertGuestUser < 4)
            {
                insertGuestUser = 4;
            }
            // Decrypts with initial key 55665 and drops the first 4 plaintext bytes; the next line
            // shrinks the length to match the returned array.
            cannotDisable = SplitOutline(cannotDisable, detectAlgorithm, insertGuestUser, 55665, 4);
            insertGuestUser = insertGuestUser - 4;
            ExitForm(removeCommand, isSet);
            DeleteCommand(cannotDisable, insertGuestUser);
            PrintActivator(cannotDisable, insertGuestUser);
            ToggleDirectory(cannotDisable, insertGuestUser);
            // Counts the name-keyed records that ToggleDirectory has just filled.
            LoadConnection = variableID.Count;

            // Rounds the reciprocal of the matrix's first element: M11 = 0.001 gives 1000.5,
            // stored as 1000, and M11 = 1/2048 gives 2048. The null branch yields 1000 directly.
            if (syncObjectCache == null)
                parentData = 1000;
            else
                parentData = (ushort)(1d / syncObjectCache.M11 + 0.5);

            // One encoding record is set up, with platform 3, encoding 1 and the symbol encoding.
            // The same object is also stored in userDataID.
            propStoreMap = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable defaultOtfEncodingRecordTable = new OtfEncodingRecordTable();
            defaultOtfEncodingRecordTable.PlatformID = 3;
            defaultOtfEncodingRecordTable.EncodingID = 1;
            defaultOtfEncodingRecordTable.Encoding = Core.Encodings.PdfFontEncoding.MicrosoftSymbol;
            propStoreMap[0] = defaultOtfEncodingRecordTable;

            userDataID = defaultOtfEncodingRecordTable;
        }

        /// <summary>
        /// Copies bytes into the buffer until it is full, the stream ends, or the bytes just read
        /// end with an end marker. On a match the loop breaks before counting the current byte, so
        /// the returned length leaves out that final byte; otherwise it is the number of bytes
        /// stored.
        /// </summary>
        int ClearPage(Stream windowToken, byte[] childAddress)
        {
            int returnMail = 0;
            while (returnMail < childAddress.Length)
            {
                int nextByte = windowToken.ReadByte();
                if (nextByte == -1)
                {
                    break;
                }
                childAddress[returnMail] = (byte)nextByte;
                // The marker check runs only when the current byte is 99, and it compares the
                // buffer backwards from that byte against the marker's last character.
                if (childAddress[returnMail] == 99)
                {
                    string signalError = PackageTable.DisposePane(45676);
                    int signalDebug = signalError.Length - 1;
                    int devStatus = returnMail;
                    bool signalQuit = true;
                    while (devStatus >= 0 && signalDebug >= 0)
                    {
                        if (childAddress[devStatus] != signalError[signalDebug])
                        {
                            signalQuit = false;
                            break;
                        }
                        devStatus--;
                        signalDebug--;
                    }
                    // If the comparison reaches the start of the buffer with more than one marker
                    // character still unchecked, the bytes are not treated as a match.
                    if (signalDebug > 0)
                    {
                        signalQuit = false;
                    }
                    if (signalQuit)
                    {
                        break;
                    }
                }
                returnMail++;
            }
            return returnMail;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then steps back one byte so the first non-whitespace byte is
        /// included in the read; this requires a seekable stream.
        /// </summary>
        int InsertOptions(Stream windowToken, byte[] childAddress)
        {
            int nodeList;
            for (nodeList = windowToken.ReadByte(); nodeList == 32 || (nodeList == (int)'\n' || nodeList == (int)'\r'); nodeList = windowToken.ReadByte())
            {

            }
            windowToken.Position = windowToken.Position - 1;
            int lockCollection = (int)(windowToken.Length - windowToken.Position);
            // A single Read may return fewer bytes than requested, and the caller works with the
            // count actually returned.
            return windowToken.Read(childAddress, 0, Math.Min(lockCollection, childAddress.Length));
        }

        /// <summary>
        /// Decrypts nodeList bytes starting at childAddress. Each output byte is the input byte
        /// XORed with bits 8–15 of the key, and the key is then updated from that encrypted input
        /// byte. The first versionAvailable output bytes are dropped, so the result holds nodeList
        /// − versionAvailable bytes. A negative count makes a plain copy instead.
        /// </summary>
        byte[] SplitOutline(byte[] windowToken, int childAddress, int nodeList, int lockCollection, int versionAvailable)
        {
            byte[] result = null;
            if (versionAvailable >= 0)
            {
                result = new byte[nodeList - versionAvailable];
                int multiplier = 52845;
                int increment = 22719;
                // The key is held in a long and is not masked. Addition and multiplication never
                // carry higher bits downward, so bits 8–15 come out the same as with a 16-bit key.
                // For example, key 55665 gives 55665 >> 8 = 217 for the first byte.
                long key = (long)lockCollection;
                for (int index = childAddress; index < childAddress + nodeList; index++)
                {
                    if (index - childAddress >= versionAvailable)
                    {
                        result[index - childAddress - versionAvailable] = (byte)((ulong)windowToken[index] ^ (ulong)(key >> 8));
                    }
                    // The key is updated from the encrypted byte. Decryption therefore has to
                    // start at the record's first byte, including the bytes that are later
                    // dropped.
                    key = ((long)((ulong)windowToken[index]) + key) * (long)multiplier + (long)increment;
                }
            }
            else
            {
                result = new byte[nodeList];
                Buffer.BlockCopy(windowToken, childAddress, result, 0, nodeList);
            }
            return result;
        }

        /// <summary>
        /// Finds a pattern with a right-to-left scan that uses a skip table, over the whole array
        /// (windowToken.Length bytes). Returns the index where the match starts, or -1. Callers add
        /// the pattern length to reach the text that follows it.
        /// </summary>
        int IncreaseRegistry(byte[] windowToken, int childAddress, int nodeList, string lockCollection)
        {
            int position;
            // Every byte value starts with a skip equal to the pattern length. Each pattern
            // character then gets its distance from the pattern's end, with later occurrences
            // winning. For "abc" this gives a→2, b→1, c→0 and 3 for every other byte. Pattern
            // characters must be below 256.
            for (int i = 0; i < 256; i++)
            {
                namesSet[i] = lockCollection.Length;
            }
            for (int i = 1; i <= lockCollection.Length; i++)
            {
                namesSet[(int)lockCollection[i - 1]] = lockCollection.Length - i;
            }
            int patternLength = lockCollection.Length;
            int dataLength = windowToken.Length;
            if (patternLength > dataLength)
            {
                return -1;
            }
            // position sits one past the window's last byte and fontTableCount one past the
            // pattern's last character. Both move left while bytes match, so after a full match
            // position is the start index.
            position = patternLength;
            int fontTableCount = position;
            while (true)
            {
                if (windowToken[position - 1] == lockCollection[fontTableCount - 1])
                {
                    position--;
                    fontTableCount--;
                    if (fontTableCount >= 1)
                    {
                        continue;
                    }
                }
                else
                {
                    // On a mismatch the window moves right by the larger of (characters matched +
                    // 1) and the skip value of the mismatched byte, and comparison restarts at the
                    // pattern's end.
                    if (patternLength - fontTableCount + 1 > namesSet[(int)windowToken[position - 1]])
                    {
                        position += patternLength - fontTableCount + 1;
                    }
                    else
                    {
                        position += namesSet[(int)windowToken[position - 1]];
                    }
                    fontTableCount = patternLength;
                    if (fontTableCount >= 1 && position <= dataLength)
                    {
                        continue;
                    }
                }
                break;
            }
            // Also returns -1 when the window has moved past the end without a full match.
            if (position >= dataLength)
            {
                return -1;
            }
            return position;
        }

        /// <summary>
        /// Reads one token delimited by space, CR or LF (tabs count as token bytes), looking no
        /// further than nodeList, and copies it into lockCollection. Bytes beyond the buffer's
        /// capacity are consumed but not stored. versionAvailable receives the stored length, or 0
        /// when the range ends first. The return value is the index just after the token.
        /// </summary>
        int UnregisterDrive(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, out int versionAvailable)
        {
            int i = 0;
            while (childAddress < nodeList && (windowToken[childAddress] == 32 || (windowToken[childAddress] == 13 || windowToken[childAddress] == 10)))
            {
                childAddress++;
            }
            while (childAddress < nodeList && (windowToken[childAddress] != 32 && (windowToken[childAddress] != 13 && windowToken[childAddress] != 10)))
            {
                if (i < lockCollection.Length)
                {
                    lockCollection[i] = windowToken[childAddress];
                    i++;
                }
                childAddress++;
            }
            versionAvailable = i;
            return childAddress;
        }

        /// <summary>
        /// Reads a token the same way as UnregisterDrive and sums (byte − 48) × 10^k from its last
        /// byte backwards, e.g. "256" → 6 + 50 + 200 = 256. There is no sign or digit check, and an
        /// empty token yields 0.
        /// </summary>
        int IncreaseProject(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, out int versionAvailable)
        {
            int i = 0;
            while (childAddress < nodeList && (windowToken[childAddress] == 32 || (windowToken[childAddress] == 13 || windowToken[childAddress] == 10)))
            {
                childAddress++;
            }
            while (childAddress < nodeList && (windowToken[childAddress] != 32 && (windowToken[childAddress] != 13 && windowToken[childAddress] != 10)))
            {
                if (i < lockCollection.Length)
                {
                    lockCollection[i] = windowToken[childAddress];
                    i++;
                }
                childAddress++;
            }
            versionAvailable = 0;
            i--;
            int j = 1;
            while (i >= 0)
            {
                versionAvailable = versionAvailable + (lockCollection[i] - 48) * j;
                j *= 10;
                i--;
            }
            return childAddress;
        }

        /// <summary>
        /// Parses numbers between an opening character lockCollection and a closing character
        /// versionAvailable, such as "[1 0 0 1 0 0]". An opening character before the first token
        /// is skipped. A closing character attached to a token is stripped and ends the loop, and a
        /// closing character standing alone becomes an empty token that also ends it.
        /// </summary>
        double[] ConnectSelection(byte[] windowToken, int childAddress, int nodeList, char lockCollection, char versionAvailable)
        {
            List<double> list = new List<double>();
            int tokenLength = 0;
            double value = 0;
            bool lastValue = false;
            while (childAddress < nodeList && (windowToken[childAddress] == 32 || (windowToken[childAddress] == 13 || windowToken[childAddress] == 10)))
            {
                childAddress++;
            }
            if (childAddress < nodeList)
            {
                if (windowToken[childAddress] == lockCollection)
                {
                    childAddress++;
                }
                do
                {
                    childAddress = UnregisterDrive(windowToken, childAddress, nodeList, this.windowToken, out tokenLength);
                    // The loop also stops when a token reaches the end of the range, and that
                    // token is not added.
                    if (tokenLength == 0 || childAddress >= nodeList)
                    {
                        break;
                    }
                    if (this.windowToken[tokenLength - 1] == versionAvailable)
                    {
                        tokenLength--;
                        if (tokenLength == 0)
                        {
                            break;
                        }
                        lastValue = true;
                    }
                    // Tokens are parsed with the invariant culture. One that fails to parse still
                    // adds 0, because TryParse sets the value to 0 on failure.
                    bool hasError = double.TryParse(Encoding.UTF8.GetString(this.windowToken, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    list.Add(value);
                }
                while (!lastValue);
            }
            return list.ToArray();
        }

        /// <summary>
        /// True only when the first childAddress bytes of the buffer equal the string character by
        /// character. A length mismatch fails at once.
        /// </summary>
        bool OrderConfig(byte[] windowToken, int childAddress, string nodeList)
        {
            if (childAddress != nodeList.Length)
            {
                return false;
            }
            for (int i = 0; i < childAddress; i++)
            {
                if (windowToken[i] != nodeList[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the clear-text header. Each key search scans from the start of the header, so the
        /// order of the keys does not matter. A matrix needs at least six numbers and a bounding
        /// box at least four; with fewer, the earlier value is kept.
        /// </summary>
        void ExitForm(byte[] windowToken, int childAddress)
        {
            int versionAvailable = 0;
            int nodeList = 0;
            int offset = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45687));
            if (offset != -1)
            {
                double[] matrixValues = ConnectSelection(windowToken, offset + PackageTable.DisposePane(45687).Length, childAddress, '[', ']');
                if (matrixValues.Length >= 6)
                {
                    syncObjectCache = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }
            offset = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45710));
            if (offset != -1)
            {
                double[] boxValues = ConnectSelection(windowToken, offset + PackageTable.DisposePane(45710).Length, childAddress, '[', ']');
                if (boxValues.Length >= 4)
                {
                    currentLog = new BoundingBox(boxValues[0], boxValues[1], boxValues[2], boxValues[3]);
                }
            }
            offset = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45729));
            if (offset != -1)
            {
                nodeList = UnregisterDrive(windowToken, offset + PackageTable.DisposePane(45729).Length, childAddress, this.windowToken, out versionAvailable);
                int registryConstant = -1;
                int charCode = 0;
                // If the token after the encoding key equals one fixed name, nextAddress is set
                // and both tables keep their defaults.
                nextAddress = OrderConfig(this.windowToken, versionAvailable, PackageTable.DisposePane(45748));
                if (!nextAddress)
                {
                    int encodingSize = 0;
                    // Otherwise the token is read as a size, and a non-number leaves 0, which
                    // skips the entries. The size only decides whether the loop runs; it does not
                    // limit how many entries are read.
                    bool hasError = int.TryParse(Encoding.UTF8.GetString(this.windowToken, 0, versionAvailable), NumberStyles.Float, CultureInfo.InvariantCulture, out encodingSize);
                    if (encodingSize > 0)
                    {
                        // Works as a state machine over tokens: -1 waits for a marker token, 1
                        // waits for a numeric code and 2 takes the name. Example: marker, "65",
                        // "/X" sets code 65 to "X" in both tables. Tokens seen in state -1, such
                        // as those after a name, are ignored unless they are the end token.
                        while (true)
                        {
                            nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out versionAvailable);
                            if (versionAvailable == 0 || nodeList >= childAddress)
                            {
                                break;
                            }
                            // The marker test comes first, so a marker seen in state 1 or 2
                            // restarts the entry. In state 1, a token that is not a number leaves
                            // the state unchanged.
                            if (OrderConfig(this.windowToken, versionAvailable, PackageTable.DisposePane(45781)))
                            {
                                registryConstant = 1;
                            }
                            else if (registryConstant == 1)
                            {
                                if (int.TryParse(Encoding.UTF8.GetString(this.windowToken, 0, versionAvailable), NumberStyles.Float, CultureInfo.InvariantCulture, out charCode))
                                {
                                    registryConstant = 2;
                                }
                            }
                            else if (registryConstant == 2)
                            {
                                string value = Encoding.UTF8.GetString(this.windowToken, 0, versionAvailable);
                                // Substring(1) drops the name's first character. Codes outside
                                // 0..255 store nothing but still reset the state.
                                if (charCode >= 0 && charCode < dataCache.Length && charCode < categoryAvailable.Length && value.Length > 0)
                                {
                                    dataCache[charCode] = value.Substring(1);
                                    categoryAvailable[charCode] = value.Substring(1);
                                }
                                registryConstant = -1;
                            }
                            else if (OrderConfig(this.windowToken, versionAvailable, PackageTable.DisposePane(45788)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer after a key in the decrypted section into previousValues, and 4
        /// remains when the key is absent. A token that fails to parse sets it to 0, because
        /// TryParse writes 0 on failure, and then no bytes are dropped from records.
        /// </summary>
        void DeleteCommand(byte[] windowToken, int childAddress)
        {
            int offset = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45805));
            if (offset == -1)
            {
                return;
            }
            offset += PackageTable.DisposePane(45805).Length;
            int versionAvailable = 0;
            int nodeList = UnregisterDrive(windowToken, offset, childAddress, this.windowToken, out versionAvailable);
            if (versionAvailable > 0)
            {
                bool hasError = int.TryParse(Encoding.UTF8.GetString(this.windowToken, 0, versionAvailable), NumberStyles.Float, CultureInfo.InvariantCulture, out previousValues);
            }
        }

        /// <summary>
        /// Finds a key in the decrypted section, reads the record count after it, then scans
        /// forward to the first marker token. Returns without reading any record if an empty token
        /// or the end of the range comes first.
        /// </summary>
        void PrintActivator(byte[] windowToken, int childAddress)
        {
            int nodeList = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45818));
            if (nodeList == -1)
            {
                return;
            }
            nodeList += PackageTable.DisposePane(45818).Length;
            int registryConstant = 0;
            nodeList = IncreaseProject(windowToken, nodeList, childAddress, this.windowToken, out registryConstant);
            int tokenLength = 0;
            bool foundDup = false;
            do
            {
                nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out tokenLength);
                if (tokenLength == 0 || nodeList >= childAddress)
                {
                    break;
                }
                foundDup = OrderConfig(this.windowToken, tokenLength, PackageTable.DisposePane(45781));
            }
            while (!foundDup);
            if (!foundDup)
            {
                return;
            }
            // Steps back three bytes so that the first ShowPartition call reads again the marker
            // token that ended the scan.
            nodeList -= 3;
            // Each call advances nodeList through the ref parameter. A call that returns early
            // still leaves nodeList past the tokens it has consumed.
            for (int i = 0; i < registryConstant; i++)
            {
                ShowPartition(windowToken, childAddress, ref nodeList);
            }
        }

        /// <summary>
        /// Reads one entry: marker, index, byte length, a keyword token, one separator byte, then
        /// that many encrypted bytes. The bytes are decrypted with key 4330, the first
        /// previousValues plaintext bytes are dropped, and the result replaces any record already
        /// stored under that index in namesAvailable.
        /// </summary>
        void ShowPartition(byte[] windowToken, int childAddress, ref int nodeList)
        {
            int versionAvailable = 0;
            nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out versionAvailable);
            if (versionAvailable == 0 || nodeList >= childAddress)
            {
                return;
            }
            if (!OrderConfig(this.windowToken, versionAvailable, PackageTable.DisposePane(45781)))
            {
                return;
            }
            int version = 0;
            nodeList = IncreaseProject(windowToken, nodeList, childAddress, this.windowToken, out version);
            if (version >= 0)
            {
                int length = 0;
                nodeList = IncreaseProject(windowToken, nodeList, childAddress, this.windowToken, out length);
                if (length > 0)
                {
                    nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out versionAvailable);
                    // Skips the single separator byte after the keyword; the binary data begins
                    // right after it.
                    nodeList++;
                    // Rejects a length larger than the bytes left or smaller than the discard
                    // count; for example, length 100 with 80 bytes left is rejected. The second
                    // check keeps SplitOutline's result size non-negative.
                    if (length > childAddress - nodeList || length < previousValues)
                    {
                        return;
                    }
                    byte[] value = SplitOutline(windowToken, nodeList, length, 4330, previousValues);
                    namesAvailable[version] = value;
                    nodeList += length;
                    // Skips to the end of the line so the next call starts at the following entry.
                    while (nodeList < childAddress && (windowToken[nodeList] != 10 && windowToken[nodeList] != 13))
                    {
                        nodeList++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a key, reads the entry count and moves to the first '/' (byte 47), where the first
        /// name begins. UpdateGroup is then called once per entry.
        /// </summary>
        void ToggleDirectory(byte[] windowToken, int childAddress)
        {
            int registryConstant = IncreaseRegistry(windowToken, 0, childAddress, PackageTable.DisposePane(45831));
            if (registryConstant == -1)
            {
                return;
            }
            registryConstant = registryConstant + PackageTable.DisposePane(45831).Length;
            int versionAvailable = 0;
            registryConstant = IncreaseProject(windowToken, registryConstant, childAddress, this.windowToken, out versionAvailable);
            while (registryConstant < childAddress && windowToken[registryConstant] != 47)
            {
                registryConstant = registryConstant + 1;
            }
            for (int i = 0; i < versionAvailable; i++)
            {
                UpdateGroup(windowToken, childAddress, ref registryConstant);
            }
        }

        /// <summary>
        /// Reads one entry: a name starting with '/', a byte length, a keyword token, one separator
        /// byte, then the encrypted bytes. The bytes are decrypted with key 4330, trimmed by
        /// previousValues and stored in variableID under the name without its '/'. A repeated name
        /// replaces the earlier record.
        /// </summary>
        void UpdateGroup(byte[] windowToken, int childAddress, ref int nodeList)
        {
            if (nodeList >= windowToken.Length)
            {
                return;
            }
            // If the current byte is not '/', nothing is consumed, so every later call in
            // ToggleDirectory's loop also returns at once.
            if (windowToken[nodeList] != 47)
            {
                return;
            }
            int tokenLength = 0;
            nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out tokenLength);
            string glyphName = Encoding.UTF8.GetString(this.windowToken, 0, tokenLength);
            glyphName = glyphName.Substring(1);
            int lockCollection = 0;
            nodeList = IncreaseProject(windowToken, nodeList, childAddress, this.windowToken, out lockCollection);
            nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out tokenLength);
            nodeList = nodeList + 1;
            // Uses the same bounds rule as ShowPartition: the length must fit in the remaining
            // bytes and be at least the discard count.
            if (lockCollection < 0 || lockCollection > childAddress - nodeList || lockCollection < previousValues)
            {
                return;
            }
            byte[] value = SplitOutline(windowToken, nodeList, lockCollection, 4330, previousValues);
            variableID[glyphName] = value;
            nodeList = nodeList + lockCollection;
            // Consumes the token after the data and then any whitespace, so the next call starts
            // on the next '/'.
            nodeList = UnregisterDrive(windowToken, nodeList, childAddress, this.windowToken, out tokenLength);
            while (nodeList < childAddress && (windowToken[nodeList] == 32 || windowToken[nodeList] == 13 || windowToken[nodeList] == 10))
            {
                nodeList = nodeList + 1;
            }
        }
    }
}
