/*
 * Parses font data from a stream into the lookup tables this renderer reads. SearchSolution drives
 * the work. It reads the plain header up to a marker, then reads and decrypts the rest. From the
 * header it takes a matrix, a bounding box and a code-to-name table. From the decrypted part it
 * takes a skip count, indexed byte blocks and named byte blocks, and decrypts each block again.
 * The results live in instance fields that DeleteClient, BuildCondition and EditDomain read
 * afterwards, so SearchSolution has to run before those lookups return anything.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using Graphics;
    using Graphics.Fonts.Otf;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using Rectangle = Rendering.Core.BoundingBox;
    using Region = Core.Encodings.PdfFontEncoding;
    using System.IO;

    /// <summary>
    /// Fills the state inherited from EmulatorSettings with values parsed from a stream and answers
    /// code, name and block lookups. Until SearchSolution runs, only the default name tables built
    /// by the constructor are available.
    /// </summary>
    internal class PathDesigner : EmulatorSettings
    {
        /// <summary>
        /// Set by UpdateDisk when the token after its third header key equals one fixed string.
        /// When it is true, the per-code name entries are not read. SearchMenu exposes it.
        /// </summary>
        private bool lockEnabled;
        /// <summary>
        /// Matrix built from the header's six-number array. It starts as a default PdfMatrix, and
        /// SearchSolution derives colorPosition from its M11.
        /// </summary>
        private PdfMatrix currentOutput;
        /// <summary>
        /// Scratch buffer that AttachNode and RegisterTeltanex copy every token into. All parsing
        /// methods share it, so a token's text must be used before the next read, and tokens longer
        /// than 1024 bytes are cut short.
        /// </summary>
        private byte[] lastNode;
        /// <summary>
        /// Code-to-name table read by BuildCondition. It holds the same entries as nextLine, but as
        /// a separate array.
        /// </summary>
        private string[] versionInitialized;
        /// <summary>
        /// Code-to-name table exposed through PublishPartition. It has 256 entries, one per byte
        /// code.
        /// </summary>
        private string[] nextLine;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted block. It is 4 until AddProcess
        /// reads a value from the stream.
        /// </summary>
        private int childLock;
        /// <summary>
        /// Skip table for CheckFunction, indexed by byte value. It is rebuilt on every search.
        /// </summary>
        private int[] currentCategory;
        /// <summary>
        /// Decrypted blocks keyed by the index read in SelectAspect. A repeated index keeps the
        /// last block.
        /// </summary>
        private Dictionary<int, byte[]> userDataPosition;
        /// <summary>
        /// Decrypted blocks keyed by name, filled by UpdateGroup and reached through the code
        /// tables in DeleteClient and BuildCondition.
        /// </summary>
        private Dictionary<string, byte[]> lineHandle;
        /// <summary>
        /// Encoding records. The field stays null until SearchSolution stores exactly one record.
        /// </summary>
        private OtfEncodingRecordTable[] lastManager;

        /// <summary>
        /// Allocates the scratch buffers and dictionaries and builds both default name tables, so
        /// lookups work before any stream is parsed.
        /// </summary>
        internal PathDesigner()
        {
            currentOutput = new PdfMatrix();
            lastNode = new byte[1024];
            currentCategory = new int[256];
            childLock = 4;
            userDataPosition = new Dictionary<int, byte[]>();
            lineHandle = new Dictionary<string, byte[]>();
            windowCollection = TreeNodeConverter.nextReason;
            // Both tables must exist before SearchSolution runs, because UpdateDisk writes into
            // them by index.
            DisconnectWindow();
            CloneIcon();
        }

        internal bool SearchMenu
        {
            get { return lockEnabled; }
        }

        /// <summary>
        /// Returns the live array, not a copy, so callers see later updates and any change they
        /// make shows up in this instance.
        /// </summary>
        internal override string[] PublishPartition
        {
            get { return nextLine; }
        }

        internal override OtfEncodingRecordTable[] ReplaceLine
        {
            get { return lastManager; }
        }

        /// <summary>
        /// Reads up to 24 bytes and reports whether either of two fixed strings appears in them.
        /// The whole 24-byte array is decoded even when fewer bytes arrive, so unread positions
        /// stay zero. The stream advances by the bytes read and is not rewound.
        /// </summary>
        internal static bool InsertNode(Stream lastNode)
        {
            var data = new byte[24];
            int dataLengthBuffer = lastNode.Read(data, 0, data.Length);
            string content = Encoding.UTF8.GetString(data, 0, data.Length);
            return content.IndexOf(AspectCollection.DetachAction(44663)) != -1 || content.IndexOf(AspectCollection.DetachAction(44684)) != -1;
        }

        /// <summary>
        /// Builds the default code-to-name table in nextLine.
        /// </summary>
        private void DisconnectWindow()
        {
            nextLine = new string[256];

            // Every slot first gets the same default name, so a code that is not set below never
            // yields null.
            for (int i = 0; i < nextLine.Length; i++)
            {
                nextLine[i] = AspectCollection.DetachAction(30907);
            }

            // Codes 32 to 126 each get an entry. Above that, only selected codes from 161 to 251
            // are set, and gaps such as 127 to 160 keep the default.
            nextLine[32] = AspectCollection.DetachAction(30922);
            nextLine[33] = AspectCollection.DetachAction(30933);
            nextLine[34] = AspectCollection.DetachAction(30946);
            nextLine[35] = AspectCollection.DetachAction(30963);
            nextLine[36] = AspectCollection.DetachAction(30984);
            nextLine[37] = AspectCollection.DetachAction(30997);
            nextLine[38] = AspectCollection.DetachAction(31012);
            nextLine[39] = AspectCollection.DetachAction(31031);
            nextLine[40] = AspectCollection.DetachAction(31052);
            nextLine[41] = AspectCollection.DetachAction(31071);
            nextLine[42] = AspectCollection.DetachAction(31092);
            nextLine[43] = AspectCollection.DetachAction(31109);
            nextLine[44] = AspectCollection.DetachAction(31118);
            nextLine[45] = AspectCollection.DetachAction(31129);
            nextLine[46] = AspectCollection.DetachAction(31142);
            nextLine[47] = AspectCollection.DetachAction(31155);
            nextLine[48] = AspectCollection.DetachAction(31166);
            nextLine[49] = AspectCollection.DetachAction(31175);
            nextLine[50] = AspectCollection.DetachAction(31182);
            nextLine[51] = AspectCollection.DetachAction(31189);
            nextLine[52] = AspectCollection.DetachAction(31200);
            nextLine[53] = AspectCollection.DetachAction(31209);
            nextLine[54] = AspectCollection.DetachAction(31218);
            nextLine[55] = AspectCollection.DetachAction(31225);
            nextLine[56] = AspectCollection.DetachAction(31236);
            nextLine[57] = AspectCollection.DetachAction(31247);
            nextLine[58] = AspectCollection.DetachAction(31256);
            nextLine[59] = AspectCollection.DetachAction(31267);
            nextLine[60] = AspectCollection.DetachAction(31286);
            nextLine[61] = AspectCollection.DetachAction(31295);
            nextLine[62] = AspectCollection.DetachAction(31306);
            nextLine[63] = AspectCollection.DetachAction(31321);
            nextLine[64] = AspectCollection.DetachAction(31338);
            nextLine[65] = AspectCollection.DetachAction(31343);
            nextLine[66] = AspectCollection.DetachAction(31346);
            nextLine[67] = AspectCollection.DetachAction(31349);
            nextLine[68] = AspectCollection.DetachAction(31352);
            nextLine[69] = AspectCollection.DetachAction(31355);
            nextLine[70] = AspectCollection.DetachAction(31358);
            nextLine[71] = AspectCollection.DetachAction(31361);
            nextLine[72] = AspectCollection.DetachAction(166);
            nextLine[73] = AspectCollection.DetachAction(31364);
            nextLine[74] = AspectCollection.DetachAction(31367);
            nextLine[75] = AspectCollection.DetachAction(31370);
            nextLine[76] = AspectCollection.DetachAction(31373);
            nextLine[77] = AspectCollection.DetachAction(31376);
            nextLine[78] = AspectCollection.DetachAction(31379);
            nextLine[79] = AspectCollection.DetachAction(31382);
            nextLine[80] = AspectCollection.DetachAction(31385);
            nextLine[81] = AspectCollection.DetachAction(31388);
            nextLine[82] = AspectCollection.DetachAction(31391);
            nextLine[83] = AspectCollection.DetachAction(31394);
            nextLine[84] = AspectCollection.DetachAction(31397);
            nextLine[85] = AspectCollection.DetachAction(31400);
            nextLine[86] = AspectCollection.DetachAction(163);
            nextLine[87] = AspectCollection.DetachAction(31403);
            nextLine[88] = AspectCollection.DetachAction(31406);
            nextLine[89] = AspectCollection.DetachAction(31409);
            nextLine[90] = AspectCollection.DetachAction(31412);
            nextLine[91] = AspectCollection.DetachAction(31415);
            nextLine[92] = AspectCollection.DetachAction(31438);
            nextLine[93] = AspectCollection.DetachAction(31457);
            nextLine[94] = AspectCollection.DetachAction(31482);
            nextLine[95] = AspectCollection.DetachAction(31505);
            nextLine[96] = AspectCollection.DetachAction(31526);
            nextLine[97] = AspectCollection.DetachAction(31545);
            nextLine[98] = AspectCollection.DetachAction(31548);
            nextLine[99] = AspectCollection.DetachAction(31551);
            nextLine[100] = AspectCollection.DetachAction(31554);
            nextLine[101] = AspectCollection.DetachAction(31557);
            nextLine[102] = AspectCollection.DetachAction(31560);
            nextLine[103] = AspectCollection.DetachAction(31563);
            nextLine[104] = AspectCollection.DetachAction(31566);
            nextLine[105] = AspectCollection.DetachAction(31569);
            nextLine[106] = AspectCollection.DetachAction(31572);
            nextLine[107] = AspectCollection.DetachAction(31575);
            nextLine[108] = AspectCollection.DetachAction(31578);
            nextLine[109] = AspectCollection.DetachAction(31581);
            nextLine[110] = AspectCollection.DetachAction(31584);
            nextLine[111] = AspectCollection.DetachAction(31587);
            nextLine[112] = AspectCollection.DetachAction(31590);
            nextLine[113] = AspectCollection.DetachAction(31593);
            nextLine[114] = AspectCollection.DetachAction(31596);
            nextLine[115] = AspectCollection.DetachAction(31599);
            nextLine[116] = AspectCollection.DetachAction(31602);
            nextLine[117] = AspectCollection.DetachAction(31605);
            nextLine[118] = AspectCollection.DetachAction(31608);
            nextLine[119] = AspectCollection.DetachAction(31611);
            nextLine[120] = AspectCollection.DetachAction(31614);
            nextLine[121] = AspectCollection.DetachAction(31617);
            nextLine[122] = AspectCollection.DetachAction(31620);
            nextLine[123] = AspectCollection.DetachAction(31623);
            nextLine[124] = AspectCollection.DetachAction(31642);
            nextLine[125] = AspectCollection.DetachAction(31649);
            nextLine[126] = AspectCollection.DetachAction(31670);
            nextLine[161] = AspectCollection.DetachAction(31691);
            nextLine[162] = AspectCollection.DetachAction(31712);
            nextLine[163] = AspectCollection.DetachAction(31721);
            nextLine[164] = AspectCollection.DetachAction(31738);
            nextLine[165] = AspectCollection.DetachAction(31755);
            nextLine[166] = AspectCollection.DetachAction(31762);
            nextLine[167] = AspectCollection.DetachAction(31775);
            nextLine[168] = AspectCollection.DetachAction(44713);
            nextLine[169] = AspectCollection.DetachAction(31807);
            nextLine[170] = AspectCollection.DetachAction(31830);
            nextLine[171] = AspectCollection.DetachAction(31855);
            nextLine[172] = AspectCollection.DetachAction(31882);
            nextLine[173] = AspectCollection.DetachAction(31909);
            nextLine[174] = AspectCollection.DetachAction(31938);
            nextLine[175] = AspectCollection.DetachAction(31943);
            nextLine[177] = AspectCollection.DetachAction(31948);
            nextLine[178] = AspectCollection.DetachAction(31961);
            nextLine[179] = AspectCollection.DetachAction(31974);
            nextLine[180] = AspectCollection.DetachAction(31993);
            nextLine[182] = AspectCollection.DetachAction(32022);
            nextLine[183] = AspectCollection.DetachAction(32041);
            nextLine[184] = AspectCollection.DetachAction(32054);
            nextLine[185] = AspectCollection.DetachAction(32083);
            nextLine[186] = AspectCollection.DetachAction(32108);
            nextLine[187] = AspectCollection.DetachAction(32135);
            nextLine[188] = AspectCollection.DetachAction(32164);
            nextLine[189] = AspectCollection.DetachAction(32181);
            nextLine[191] = AspectCollection.DetachAction(32204);
            nextLine[193] = AspectCollection.DetachAction(32229);
            nextLine[194] = AspectCollection.DetachAction(32240);
            nextLine[195] = AspectCollection.DetachAction(32251);
            nextLine[196] = AspectCollection.DetachAction(32272);
            nextLine[197] = AspectCollection.DetachAction(32283);
            nextLine[198] = AspectCollection.DetachAction(32296);
            nextLine[199] = AspectCollection.DetachAction(32307);
            nextLine[200] = AspectCollection.DetachAction(32326);
            nextLine[202] = AspectCollection.DetachAction(32343);
            nextLine[203] = AspectCollection.DetachAction(32352);
            nextLine[205] = AspectCollection.DetachAction(32367);
            nextLine[206] = AspectCollection.DetachAction(32392);
            nextLine[207] = AspectCollection.DetachAction(32405);
            nextLine[208] = AspectCollection.DetachAction(32416);
            nextLine[225] = AspectCollection.DetachAction(32429);
            nextLine[227] = AspectCollection.DetachAction(32434);
            nextLine[232] = AspectCollection.DetachAction(32457);
            nextLine[233] = AspectCollection.DetachAction(32470);
            nextLine[234] = AspectCollection.DetachAction(32483);
            nextLine[235] = AspectCollection.DetachAction(32488);
            nextLine[241] = AspectCollection.DetachAction(32513);
            nextLine[245] = AspectCollection.DetachAction(32518);
            nextLine[248] = AspectCollection.DetachAction(32535);
            nextLine[249] = AspectCollection.DetachAction(32548);
            nextLine[250] = AspectCollection.DetachAction(32561);
            nextLine[251] = AspectCollection.DetachAction(32566);
        }

        /// <summary>
        /// Builds the same contents as DisconnectWindow in a separate array, so writing to one
        /// array never changes the other. UpdateDisk writes both arrays the same way.
        /// </summary>
        private void CloneIcon()
        {
            versionInitialized = new string[256];

            for (int i = 0; i < versionInitialized.Length; i++)
            {
                versionInitialized[i] = AspectCollection.DetachAction(30907);
            }

            versionInitialized[32] = AspectCollection.DetachAction(30922);
            versionInitialized[33] = AspectCollection.DetachAction(30933);
            versionInitialized[34] = AspectCollection.DetachAction(30946);
            versionInitialized[35] = AspectCollection.DetachAction(30963);
            versionInitialized[36] = AspectCollection.DetachAction(30984);
            versionInitialized[37] = AspectCollection.DetachAction(30997);
            versionInitialized[38] = AspectCollection.DetachAction(31012);
            versionInitialized[39] = AspectCollection.DetachAction(31031);
            versionInitialized[40] = AspectCollection.DetachAction(31052);
            versionInitialized[41] = AspectCollection.DetachAction(31071);
            versionInitialized[42] = AspectCollection.DetachAction(31092);
            versionInitialized[43] = AspectCollection.DetachAction(31109);
            versionInitialized[44] = AspectCollection.DetachAction(31118);
            versionInitialized[45] = AspectCollection.DetachAction(31129);
            versionInitialized[46] = AspectCollection.DetachAction(31142);
            versionInitialized[47] = AspectCollection.DetachAction(31155);
            versionInitialized[48] = AspectCollection.DetachAction(31166);
            versionInitialized[49] = AspectCollection.DetachAction(31175);
            versionInitialized[50] = AspectCollection.DetachAction(31182);
            versionInitialized[51] = AspectCollection.DetachAction(31189);
            versionInitialized[52] = AspectCollection.DetachAction(31200);
            versionInitialized[53] = AspectCollection.DetachAction(31209);
            versionInitialized[54] = AspectCollection.DetachAction(31218);
            versionInitialized[55] = AspectCollection.DetachAction(31225);
            versionInitialized[56] = AspectCollection.DetachAction(31236);
            versionInitialized[57] = AspectCollection.DetachAction(31247);
            versionInitialized[58] = AspectCollection.DetachAction(31256);
            versionInitialized[59] = AspectCollection.DetachAction(31267);
            versionInitialized[60] = AspectCollection.DetachAction(31286);
            versionInitialized[61] = AspectCollection.DetachAction(31295);
            versionInitialized[62] = AspectCollection.DetachAction(31306);
            versionInitialized[63] = AspectCollection.DetachAction(31321);
            versionInitialized[64] = AspectCollection.DetachAction(31338);
            versionInitialized[65] = AspectCollection.DetachAction(31343);
            versionInitialized[66] = AspectCollection.DetachAction(31346);
            versionInitialized[67] = AspectCollection.DetachAction(31349);
            versionInitialized[68] = AspectCollection.DetachAction(31352);
            versionInitialized[69] = AspectCollection.DetachAction(31355);
            versionInitialized[70] = AspectCollection.DetachAction(31358);
            versionInitialized[71] = AspectCollection.DetachAction(31361);
            versionInitialized[72] = AspectCollection.DetachAction(166);
            versionInitialized[73] = AspectCollection.DetachAction(31364);
            versionInitialized[74] = AspectCollection.DetachAction(31367);
            versionInitialized[75] = AspectCollection.DetachAction(31370);
            versionInitialized[76] = AspectCollection.DetachAction(31373);
            versionInitialized[77] = AspectCollection.DetachAction(31376);
            versionInitialized[78] = AspectCollection.DetachAction(31379);
            versionInitialized[79] = AspectCollection.DetachAction(31382);
            versionInitialized[80] = AspectCollection.DetachAction(31385);
            versionInitialized[81] = AspectCollection.DetachAction(31388);
            versionInitialized[82] = AspectCollection.DetachAction(31391);
            versionInitialized[83] = AspectCollection.DetachAction(31394);
            versionInitialized[84] = AspectCollection.DetachAction(31397);
            versionInitialized[85] = AspectCollection.DetachAction(31400);
            versionInitialized[86] = AspectCollection.DetachAction(163);
            versionInitialized[87] = AspectCollection.DetachAction(31403);
            versionInitialized[88] = AspectCollection.DetachAction(31406);
            versionInitialized[89] = AspectCollection.DetachAction(31409);
            versionInitialized[90] = AspectCollection.DetachAction(31412);
            versionInitialized[91] = AspectCollection.DetachAction(31415);
            versionInitialized[92] = AspectCollection.DetachAction(31438);
            versionInitialized[93] = AspectCollection.DetachAction(31457);
            versionInitialized[94] = AspectCollection.DetachAction(31482);
            versionInitialized[95] = AspectCollection.DetachAction(31505);
            versionInitialized[96] = AspectCollection.DetachAction(31526);
            versionInitialized[97] = AspectCollection.DetachAction(31545);
            versionInitialized[98] = AspectCollection.DetachAction(31548);
            versionInitialized[99] = AspectCollection.DetachAction(31551);
            versionInitialized[100] = AspectCollection.DetachAction(31554);
            versionInitialized[101] = AspectCollection.DetachAction(31557);
            versionInitialized[102] = AspectCollection.DetachAction(31560);
            versionInitialized[103] = AspectCollection.DetachAction(31563);
            versionInitialized[104] = AspectCollection.DetachAction(31566);
            versionInitialized[105] = AspectCollection.DetachAction(31569);
            versionInitialized[106] = AspectCollection.DetachAction(31572);
            versionInitialized[107] = AspectCollection.DetachAction(31575);
            versionInitialized[108] = AspectCollection.DetachAction(31578);
            versionInitialized[109] = AspectCollection.DetachAction(31581);
            versionInitialized[110] = AspectCollection.DetachAction(31584);
            versionInitialized[111] = AspectCollection.DetachAction(31587);
            versionInitialized[112] = AspectCollection.DetachAction(31590);
            versionInitialized[113] = AspectCollection.DetachAction(31593);
            versionInitialized[114] = AspectCollection.DetachAction(31596);
            versionInitialized[115] = AspectCollection.DetachAction(31599);
            versionInitialized[116] = AspectCollection.DetachAction(31602);
            versionInitialized[117] = AspectCollection.DetachAction(31605);
            versionInitialized[118] = AspectCollection.DetachAction(31608);
            versionInitialized[119] = AspectCollection.DetachAction(31611);
            versionInitialized[120] = AspectCollection.DetachAction(31614);
            versionInitialized[121] = AspectCollection.DetachAction(31617);
            versionInitialized[122] = AspectCollection.DetachAction(31620);
            versionInitialized[123] = AspectCollection.DetachAction(31623);
            versionInitialized[124] = AspectCollection.DetachAction(31642);
            versionInitialized[125] = AspectCollection.DetachAction(31649);
            versionInitialized[126] = AspectCollection.DetachAction(31670);
            versionInitialized[161] = AspectCollection.DetachAction(31691);
            versionInitialized[162] = AspectCollection.DetachAction(31712);
            versionInitialized[163] = AspectCollection.DetachAction(31721);
            versionInitialized[164] = AspectCollection.DetachAction(31738);
            versionInitialized[165] = AspectCollection.DetachAction(31755);
            versionInitialized[166] = AspectCollection.DetachAction(31762);
            versionInitialized[167] = AspectCollection.DetachAction(31775);
            versionInitialized[168] = AspectCollection.DetachAction(44713);
            versionInitialized[169] = AspectCollection.DetachAction(31807);
            versionInitialized[170] = AspectCollection.DetachAction(31830);
            versionInitialized[171] = AspectCollection.DetachAction(31855);
            versionInitialized[172] = AspectCollection.DetachAction(31882);
            versionInitialized[173] = AspectCollection.DetachAction(31909);
            versionInitialized[174] = AspectCollection.DetachAction(31938);
            versionInitialized[175] = AspectCollection.DetachAction(31943);
            versionInitialized[177] = AspectCollection.DetachAction(31948);
            versionInitialized[178] = AspectCollection.DetachAction(31961);
            versionInitialized[179] = AspectCollection.DetachAction(31974);
            versionInitialized[180] = AspectCollection.DetachAction(31993);
            versionInitialized[182] = AspectCollection.DetachAction(32022);
            versionInitialized[183] = AspectCollection.DetachAction(32041);
            versionInitialized[184] = AspectCollection.DetachAction(32054);
            versionInitialized[185] = AspectCollection.DetachAction(32083);
            versionInitialized[186] = AspectCollection.DetachAction(32108);
            versionInitialized[187] = AspectCollection.DetachAction(32135);
            versionInitialized[188] = AspectCollection.DetachAction(32164);
            versionInitialized[189] = AspectCollection.DetachAction(32181);
            versionInitialized[191] = AspectCollection.DetachAction(32204);
            versionInitialized[193] = AspectCollection.DetachAction(32229);
            versionInitialized[194] = AspectCollection.DetachAction(32240);
            versionInitialized[195] = AspectCollection.DetachAction(32251);
            versionInitialized[196] = AspectCollection.DetachAction(32272);
            versionInitialized[197] = AspectCollection.DetachAction(32283);
            versionInitialized[198] = AspectCollection.DetachAction(32296);
            versionInitialized[199] = AspectCollection.DetachAction(32307);
            versionInitialized[200] = AspectCollection.DetachAction(32326);
            versionInitialized[202] = AspectCollection.DetachAction(32343);
            versionInitialized[203] = AspectCollection.DetachAction(32352);
            versionInitialized[205] = AspectCollection.DetachAction(32367);
            versionInitialized[206] = AspectCollection.DetachAction(32392);
            versionInitialized[207] = AspectCollection.DetachAction(32405);
            versionInitialized[208] = AspectCollection.DetachAction(32416);
            versionInitialized[225] = AspectCollection.DetachAction(32429);
            versionInitialized[227] = AspectCollection.DetachAction(32434);
            versionInitialized[232] = AspectCollection.DetachAction(32457);
            versionInitialized[233] = AspectCollection.DetachAction(32470);
            versionInitialized[234] = AspectCollection.DetachAction(32483);
            versionInitialized[235] = AspectCollection.DetachAction(32488);
            versionInitialized[241] = AspectCollection.DetachAction(32513);
            versionInitialized[245] = AspectCollection.DetachAction(32518);
            versionInitialized[248] = AspectCollection.DetachAction(32535);
            versionInitialized[249] = AspectCollection.DetachAction(32548);
            versionInitialized[250] = AspectCollection.DetachAction(32561);
            versionInitialized[251] = AspectCollection.DetachAction(32566);
        }

        /// <summary>
        /// Code-to-code mapping is the identity here: the value comes back unchanged.
        /// </summary>
        internal override int JoinControl(int lastNode)
        {
            return lastNode;
        }

        /// <summary>
        /// Creates a new TreeNodeLayout over this instance on each call and returns whatever its
        /// TestToolbar produces for the code and path.
        /// </summary>
        protected override Rendering.Core.Fonts.GlyphDefinition DisableMemory(int lastNode, double nextReason, Rendering.Core.ExtensibleGraphicPath captionPosition)
        {
            var variableCollection = new TreeNodeLayout(this);
            Rendering.Core.Fonts.GlyphDefinition lineInstance = variableCollection.TestToolbar(lastNode, captionPosition);
            return lineInstance;
        }

        /// <summary>
        /// Searches the inherited generatorPosition array with string equality and returns the
        /// first matching index. A miss also returns 0, so a miss looks the same as a match at
        /// index 0.
        /// </summary>
        internal override int DisconnectNetwork(string lastNode)
        {
            int nextReason = 0;

            for (int captionPosition = 0; captionPosition < generatorPosition.Length; captionPosition++)
            {
                if (generatorPosition[captionPosition] == lastNode)
                {
                    nextReason = captionPosition;
                    break;
                }
            }

            return nextReason;
        }

        /// <summary>
        /// Goes from code to name through the inherited generatorPosition, then from name to block
        /// in lineHandle. Returns null when the code is 256 or higher, when the slot holds no name,
        /// or when no block was stored under that name.
        /// </summary>
        internal byte[] DeleteClient(int lastNode)
        {
            byte[] nextReason = null;

            if (lastNode < 256)
            {
                string captionPosition = generatorPosition[lastNode];

                if (captionPosition != null)
                {
                    bool lineInstance = lineHandle.TryGetValue(captionPosition, out nextReason);
                }
            }

            return nextReason;
        }

        /// <summary>
        /// Same lookup as DeleteClient, but takes the name from versionInitialized, whose entries
        /// UpdateDisk may have replaced.
        /// </summary>
        internal byte[] BuildCondition(int lastNode)
        {
            byte[] nextReason = null;

            if (lastNode < 256)
            {
                string captionPosition = versionInitialized[lastNode];

                if (captionPosition != null)
                {
                    bool lineInstance = lineHandle.TryGetValue(captionPosition, out nextReason);
                }
            }

            return nextReason;
        }

        /// <summary>
        /// TryGetValue leaves the out value null when the index is absent, so a missing index
        /// returns null.
        /// </summary>
        internal byte[] EditDomain(int lastNode)
        {
            byte[] nextReason;
            bool captionPosition = userDataPosition.TryGetValue(lastNode, out nextReason);
            return nextReason;
        }

        /// <summary>
        /// Expects the stream at the start of the data and seekable. The order of calls matters:
        /// the plain part is parsed from buffer a, and every later step works on the decrypted
        /// buffer f.
        /// </summary>
        internal void SearchSolution(Stream lastNode)
        {
            // The plain header is read into 16 KB. CloseDeployment stops only at its marker.
            byte[] a = new byte[1024 * 16];

            int dataLengthBuffer = CloseDeployment(lastNode, a);
            // At most 250 KB of the remaining data is read. Anything beyond that is not parsed.
            byte[] f = new byte[1024 * 250];
            int g = SearchPackage(lastNode, f);
            int h = 0;

            // A six-byte segment header that starts with 0x80 followed by 1 or 2 is skipped by
            // starting decryption at offset 6.
            if (f[0] == 0x80 && (f[1] == 1 || f[1] == 2))
            {
                h = 6;
            }

            // Decrypts with seed 55665 and drops 4 leading bytes. The result has g − 4 bytes, so g
            // is reduced to keep the count in step.
            f = QuoteResource(f, h, g, 55665, 4);
            g -= 4;
            // AddProcess must run before PrintStub and GenerateControl, because it sets childLock,
            // which both use when decrypting their blocks.
            UpdateDisk(a, dataLengthBuffer);
            AddProcess(f, g);
            PrintStub(f, g);
            GenerateControl(f, g);
            // Counts distinct names only, since a repeated name overwrites its earlier entry in
            // lineHandle.
            DisposeTextFile = lineHandle.Count;

            if (ReferenceEquals(currentOutput, null))
            {
                colorPosition = 1000;
            }
            else
            {
                // Rounds the reciprocal of M11. For example, M11 = 0.001 gives 1000 + 0.5, which
                // is cast to 1000.
                colorPosition = (ushort)(1d / currentOutput.M11 + 0.5);
            }

            // A single fixed encoding record is published both through ReplaceLine and as
            // currentHandler.
            lastManager = new OtfEncodingRecordTable[1];
            var encoding = new OtfEncodingRecordTable { PlatformID = 3, EncodingID = 1, Encoding = (Region)2 };
            lastManager[0] = encoding;
            currentHandler = encoding;
        }

        /// <summary>
        /// Reads the stream one byte at a time into nextReason until the bytes just read end with
        /// the string from DetachAction(44732). Returns the index of the last byte of that match.
        /// </summary>
        private int CloseDeployment(Stream lastNode, byte[] nextReason)
        {
            int captionPosition = 0;

            while (true)
            {
                nextReason[captionPosition] = (byte)lastNode.ReadByte();

                // The backward comparison is tried only when the current byte is 99, which keeps
                // the loop cheap for other bytes.
                if (nextReason[captionPosition] == 99)
                {
                    string lineInstance = AspectCollection.DetachAction(44732);
                    int variableCollection = 4;
                    bool c = true;

                    // Walks back from the current byte while walking back through the five
                    // characters of the marker, from its last character. Any difference ends the
                    // match.
                    for (int d = captionPosition; d >= 0 && variableCollection >= 0; d--, variableCollection--)
                    {
                        if (nextReason[d] != lineInstance[variableCollection])
                        {
                            c = false;
                            break;
                        }
                    }

                    // If the comparison reaches the start of the buffer with variableCollection
                    // still above zero, it is treated as no match.
                    if (variableCollection > 0)
                    {
                        c = false;
                    }

                    if (c)
                    {
                        break;
                    }
                }

                captionPosition++;
            }

            return captionPosition;
        }

        /// <summary>
        /// Skips spaces, CR and LF after the marker, then reads the rest of the stream into
        /// nextReason. Returns the number of bytes actually read.
        /// </summary>
        private int SearchPackage(Stream lastNode, byte[] nextReason)
        {
            int captionPosition;

            for (captionPosition = lastNode.ReadByte(); captionPosition == 32 || captionPosition == 10 || captionPosition == 13;
                 captionPosition = lastNode.ReadByte())
            {
            }

            // The loop has already consumed the first non-whitespace byte, so the position steps
            // back one byte to keep it. This needs a seekable stream.
            lastNode.Position--;

            // Bytes left in the stream. The read below is capped at the buffer size.
            int dataLengthBuffer = (int)(lastNode.Length - lastNode.Position);

            int lineInstance = lastNode.Read(nextReason, 0, Math.Min(dataLengthBuffer, nextReason.Length));

            return lineInstance;
        }

        /// <summary>
        /// Decrypts captionPosition bytes of lastNode, starting at nextReason, with running key
        /// lineInstance. The first variableCollection output bytes are discarded. For example, 10
        /// input bytes with a skip of 4 give 6 output bytes.
        /// </summary>
        private byte[] QuoteResource(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, int variableCollection)
        {
            byte[] c = null;

            if (variableCollection >= 0)
            {
                c = new byte[captionPosition - variableCollection];
                const int d = 0xCE6D;
                const int e = 0x58BF;
                long f = lineInstance;

                // Only bits 8 to 15 of f reach the output, and those depend only on the low 16
                // bits of earlier values. A growing long, which wraps in the default unchecked
                // context, therefore gives the same bytes as a 16-bit key.
                for (int g = nextReason; g < nextReason + captionPosition; g++)
                {
                    if (g - nextReason >= variableCollection)
                    {
                        // Each plain byte is the input byte XOR the low byte of f >> 8.
                        c[g - nextReason - variableCollection] = (byte)(lastNode[g] ^ (f >> 8));
                    }

                    // The key advances from the encrypted input byte, not the plain one, so each
                    // byte can be decrypted knowing only the bytes before it.
                    f = (lastNode[g] + f) * d + e;
                }
            }
            else
            {
                // A negative skip count turns decryption off: the bytes are copied unchanged.
                c = new byte[captionPosition];
                Buffer.BlockCopy(lastNode, nextReason, c, 0, captionPosition);
            }

            return c;
        }

        /// <summary>
        /// Finds the first index of lineInstance in lastNode by comparing right to left with a
        /// bad-character skip, or returns -1. The search covers the whole array length. Pattern
        /// characters must be below 256 to index currentCategory.
        /// </summary>
        private int CheckFunction(byte[] lastNode, int nextReason, int captionPosition, string lineInstance)
        {
            int variableCollection;

            // Characters not in the pattern shift by the full pattern length.
            for (int c = 0; c < 256; c++)
            {
                currentCategory[c] = lineInstance.Length;
            }

            // Later occurrences win, and the last pattern character gets 0. For example, with
            // pattern "ab", 'a' shifts 1 and 'b' shifts 0.
            for (int c = 1; c <= lineInstance.Length; c++)
            {
                currentCategory[lineInstance[c - 1]] = lineInstance.Length - c;
            }

            int e = lineInstance.Length;
            int f = lastNode.Length;
            int g;
            // Both positions are 1-based: variableCollection is in the text, g is in the pattern.
            variableCollection = g = e;

            do
            {
                if (lastNode[variableCollection - 1] == lineInstance[g - 1])
                {
                    variableCollection--;
                    g--;
                }
                else
                {
                    // On a mismatch, the window moves by the larger of the table shift and the
                    // part already matched plus one. For example, with "ab" in "xxab", 'x' at text
                    // position 2 moves the window to 4, then 'b' and 'a' match.
                    if (e - g + 1 > currentCategory[lastNode[variableCollection - 1]])
                    {
                        variableCollection += e - g + 1;
                    }
                    else
                    {
                        variableCollection += currentCategory[lastNode[variableCollection - 1]];
                    }

                    g = e;
                }
            }
            while (g >= 1 && variableCollection <= f);

            // When the whole pattern matches, variableCollection has dropped to the 0-based start
            // index. In the "xxab" example it returns 2.
            return variableCollection >= f ? -1 : variableCollection;
        }

        /// <summary>
        /// Skips spaces, CR and LF from nextReason, then copies the next token into lineInstance.
        /// Returns the index just past the token and gives the copied length in variableCollection.
        /// </summary>
        private int AttachNode(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, out int variableCollection)
        {
            int c = 0;

            while (nextReason < captionPosition
                && (lastNode[nextReason] == 32 || lastNode[nextReason] == 13
                    || lastNode[nextReason] == 10))
            {
                nextReason++;
            }

            while (nextReason < captionPosition && lastNode[nextReason] != 32
                   && lastNode[nextReason] != 13 && lastNode[nextReason] != 10)
            {
                // A token longer than the buffer is still fully consumed. Only the first
                // lineInstance.Length bytes are kept, and the reported length counts those kept
                // bytes.
                if (c < lineInstance.Length)
                {
                    lineInstance[c] = lastNode[nextReason];
                    c++;
                }

                nextReason++;
            }

            variableCollection = c;
            return nextReason;
        }

        /// <summary>
        /// Reads the next token like AttachNode, but outputs its decimal value instead of its
        /// length.
        /// </summary>
        private int RegisterTeltanex(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, out int variableCollection)
        {
            int c = 0;

            // Reads lastNode[nextReason] before checking the limit, so the limit only stops the
            // skip after a whitespace byte at or past the limit has been read.
            while (lastNode[nextReason] == 32 || lastNode[nextReason] == 13 || lastNode[nextReason] == 10)
            {
                if (nextReason >= captionPosition)
                {
                    break;
                }

                nextReason++;
            }

            while (nextReason < captionPosition && lastNode[nextReason] != 32 && lastNode[nextReason] != 13 && lastNode[nextReason] != 10)
            {
                if (c < lineInstance.Length)
                {
                    lineInstance[c] = lastNode[nextReason];
                    c++;
                }

                nextReason++;
            }

            // Builds the value from the last digit backward, each digit being its byte minus 48
            // times its place. For example, "123" gives 3 + 20 + 100 = 123. An empty token gives
            // 0, and there is no sign handling.
            variableCollection = 0;
            c--;
            int e = 1;

            for (; c >= 0; c--)
            {
                variableCollection = variableCollection + (lineInstance[c] - 48) * e;
                e *= 10;
            }

            return nextReason;
        }

        /// <summary>
        /// Parses a list of numbers that opens with lineInstance and closes with
        /// variableCollection, reading tokens through the shared buffer.
        /// </summary>
        private double[] LoadStub(byte[] lastNode, int nextReason, int captionPosition, char lineInstance, char variableCollection)
        {
            var newRoot = new List<double>();
            int c = 0;
            double d = 0;
            bool e = false;

            for (;
                (lastNode[nextReason] == 32 || lastNode[nextReason] == 13 || lastNode[nextReason] == 10) && nextReason < captionPosition;
                nextReason++)
            {
            }

            if (nextReason < captionPosition)
            {
                // The opening character is dropped only when it is the first byte, so "[1 2]" and
                // "[ 1 2 ]" both parse.
                if (lastNode[nextReason] == lineInstance)
                {
                    nextReason++;
                }

                do
                {
                    nextReason = AttachNode(lastNode, nextReason, captionPosition, this.lastNode, out c);

                    // An empty token ends the list, and so does a token that reaches the limit;
                    // the token that reaches the limit is not added.
                    if (c == 0 || nextReason >= captionPosition)
                    {
                        break;
                    }

                    // A token ending in the closing character is parsed without it and ends the
                    // list. A token made only of the closing character ends the list without
                    // adding a value.
                    if (this.lastNode[c - 1] == variableCollection)
                    {
                        c--;

                        if (c == 0)
                        {
                            break;
                        }

                        e = true;
                    }

                    // A failed parse sets d to 0, so a non-numeric token adds 0 rather than being
                    // skipped.
                    bool f = double.TryParse(Encoding.UTF8.GetString(this.lastNode, 0, c), NumberStyles.AllowDecimalPoint | NumberStyles.Float | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out d);
                    newRoot.Add(d);
                }
                while (!e);
            }

            return newRoot.ToArray();
        }

        /// <summary>
        /// Compares the first nextReason bytes of lastNode with captionPosition, byte against char.
        /// Lengths must be equal, so only strings of single-byte characters can match.
        /// </summary>
        private bool ListDrive(byte[] lastNode, int nextReason, string captionPosition)
        {
            if (nextReason != captionPosition.Length)
            {
                return false;
            }

            for (int lineInstance = 0; lineInstance < nextReason; lineInstance++)
            {
                if (lastNode[lineInstance] != captionPosition[lineInstance])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the plain header up to nextReason: the matrix, the bounding box and the
        /// code-to-name entries. Each key is searched from the start of the buffer.
        /// </summary>
        private void UpdateDisk(byte[] lastNode, int nextReason)
        {
            int captionPosition = 0;
            int dataLengthBuffer;
            // The numbers start right after the key, so the key's length is added to its match
            // index.
            int lineHead = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44743));

            if (lineHead != -1)
            {
                double[] nextCode = LoadStub(lastNode, lineHead + AspectCollection.DetachAction(44743).Length, nextReason, '[', ']');

                // Fewer than six numbers leaves currentOutput unchanged.
                if (nextCode.Length >= 6)
                {
                    currentOutput = new PdfMatrix(nextCode[0], nextCode[1], nextCode[2], nextCode[3], nextCode[4], nextCode[5]);
                }
            }

            lineHead = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44766));

            if (lineHead != -1)
            {
                double[] nextCode = LoadStub(lastNode, lineHead + AspectCollection.DetachAction(44766).Length, nextReason, '[', ']');

                // Needs four numbers. Otherwise the inherited currentFilter is left as it was.
                if (nextCode.Length >= 4)
                {
                    currentFilter = new Rectangle(nextCode[0], nextCode[1], nextCode[2], nextCode[3]);
                }
            }

            lineHead = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44785));

            if (lineHead != -1)
            {
                // dataLengthBuffer tracks the read position for the state machine below.
                dataLengthBuffer = AttachNode(lastNode, lineHead + AspectCollection.DetachAction(44785).Length, nextReason, this.lastNode,
                                              out captionPosition);
                bool d = false;
                int e = -1;
                bool f = false;
                int g = 0;
                lockEnabled = ListDrive(this.lastNode, captionPosition, AspectCollection.DetachAction(44804));

                if (!lockEnabled)
                {
                    string subVertexData;
                    int dataLengthEdge = 0;
                    // A failed parse leaves dataLengthEdge at 0. The count only decides whether
                    // entries are read at all and does not limit how many are read.
                    int.TryParse(Encoding.UTF8.GetString(this.lastNode, 0, captionPosition), NumberStyles.AllowDecimalPoint | NumberStyles.Float | NumberStyles.AllowLeadingSign,
                                 CultureInfo.InvariantCulture, out dataLengthEdge);

                    if (dataLengthEdge > 0)
                    {
                        // State machine over the tokens: e = -1 is idle, a marker token sets 1, a
                        // number then sets 2 and remembers the code in g, and the next token is
                        // stored as the name. A marker token resets to state 1 from any state.
                        while (true)
                        {
                            dataLengthBuffer = AttachNode(lastNode, dataLengthBuffer, nextReason, this.lastNode, out captionPosition);

                            if (captionPosition == 0 || dataLengthBuffer >= nextReason)
                            {
                                break;
                            }

                            d = ListDrive(this.lastNode, captionPosition, AspectCollection.DetachAction(44837));

                            if (d)
                            {
                                e = 1;
                            }
                            else if (e == 1)
                            {
                                // If the token after a marker is not an integer, e stays 1 and the
                                // following token is tried as the code.
                                f = int.TryParse(Encoding.UTF8.GetString(this.lastNode, 0, captionPosition), NumberStyles.AllowDecimalPoint | NumberStyles.Float | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out g);

                                if (f)
                                {
                                    e = 2;
                                }
                            }
                            else if (e == 2)
                            {
                                // The name token loses its first character before storing. For
                                // example, code 65 with token "xAb" stores "Ab" at index 65 in
                                // both tables.
                                subVertexData = Encoding.UTF8.GetString(this.lastNode, 0, captionPosition);

                                // Codes outside 0 to 255 are read but not stored.
                                if (g >= 0 && g < nextLine.Length && g < versionInitialized.Length)
                                {
                                    nextLine[g] = subVertexData.Substring(1);
                                    versionInitialized[g] = subVertexData.Substring(1);
                                }

                                e = -1;
                            }
                            else if (ListDrive(this.lastNode, captionPosition, AspectCollection.DetachAction(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the skip count used for every later block decryption from the decrypted data.
        /// </summary>
        private void AddProcess(byte[] lastNode, int nextReason)
        {
            int captionPosition = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44861));

            if (captionPosition == -1)
            {
                return;
            }

            // The value is read from six bytes past the start of the match.
            captionPosition += 6;
            int lineInstance = 0;
            int variableCollection = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);

            if (lineInstance > 0)
            {
                // int.TryParse writes 0 on failure, so a non-numeric token sets childLock to 0. An
                // empty token leaves the default of 4.
                int.TryParse(Encoding.UTF8.GetString(this.lastNode, 0, lineInstance), NumberStyles.AllowDecimalPoint | NumberStyles.Float | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out childLock);
            }
        }

        /// <summary>
        /// Reads an entry count, then finds the first marker token and reads that many indexed
        /// blocks into userDataPosition.
        /// </summary>
        private void PrintStub(byte[] lastNode, int nextReason)
        {
            int captionPosition = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44874));

            if (captionPosition == -1)
            {
                return;
            }

            captionPosition += 6;
            int lineInstance = 0;
            // captionPosition now points just past the count token.
            captionPosition = RegisterTeltanex(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);
            int variableCollection = 0;
            bool c = false;

            // Stops at the first token matching the marker, at an empty token, or at the limit.
            do
            {
                captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out variableCollection);

                if (variableCollection == 0 || captionPosition >= nextReason)
                {
                    break;
                }

                c = ListDrive(this.lastNode, variableCollection, AspectCollection.DetachAction(44837));
            }
            while (!c);

            if (c)
            {
                // SelectAspect only parses an entry whose first token matches the marker. Stepping
                // back three bytes from the end of the marker just found lets the first call read
                // it again.
                captionPosition -= 3;

                for (int d = 0; d < lineInstance; d++)
                {
                    // Each call moves captionPosition past one entry, so entries are read in
                    // sequence.
                    SelectAspect(lastNode, nextReason, ref captionPosition);
                }
            }
        }

        /// <summary>
        /// Parses one entry: marker, index, length, one separator token, one separator byte, then
        /// the encrypted bytes. Stores the decrypted bytes under the index.
        /// </summary>
        private void SelectAspect(byte[] lastNode, int nextReason, ref int captionPosition)
        {
            int lineInstance = 0;
            captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);

            if (lineInstance == 0 || captionPosition >= nextReason)
            {
                return;
            }

            bool variableCollection = ListDrive(this.lastNode, lineInstance, AspectCollection.DetachAction(44837));

            // A missing marker returns early, and captionPosition has already moved past the token
            // that was read.
            if (!variableCollection)
            {
                return;
            }

            int c = 0;
            // RegisterTeltanex never yields a negative value, so in practice only a zero length
            // skips the entry.
            captionPosition = RegisterTeltanex(lastNode, captionPosition, nextReason, this.lastNode, out c);

            if (c >= 0)
            {
                int d = 0;
                captionPosition = RegisterTeltanex(lastNode, captionPosition, nextReason, this.lastNode, out d);

                if (d > 0)
                {
                    // Skips the token between the length and the data, then the single byte that
                    // separates it from the data.
                    captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);
                    captionPosition += 1;
                    // Decrypts d bytes with seed 0x10EA and drops childLock bytes. For example, d
                    // = 12 with childLock = 4 stores 8 bytes.
                    byte[] e = QuoteResource(lastNode, captionPosition, d, 0x10EA, childLock);
                    userDataPosition[c] = e;
                    captionPosition += d;

                    // Moves to the next CR or LF so the next entry starts from a line break.
                    while (lastNode[captionPosition] != 10 && lastNode[captionPosition] != 13 && captionPosition < nextReason)
                    {
                        captionPosition += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a count of named blocks, then parses each one into lineHandle.
        /// </summary>
        private void GenerateControl(byte[] lastNode, int nextReason)
        {
            int captionPosition = CheckFunction(lastNode, 0, nextReason, AspectCollection.DetachAction(44887));

            if (captionPosition == -1)
            {
                return;
            }

            // The count is read from twelve bytes past the start of the match.
            captionPosition += 12;
            int lineInstance = 0;
            captionPosition = RegisterTeltanex(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);

            // Advances to the first '/' (byte 47), where UpdateGroup expects each entry to begin.
            for (; lastNode[captionPosition] != 47 && captionPosition < nextReason; captionPosition++)
            {
            }

            // Once an entry fails to start with '/', every remaining call returns without moving,
            // so the loop ends quietly.
            for (int variableCollection = 0; variableCollection < lineInstance; variableCollection++)
            {
                UpdateGroup(lastNode, nextReason, ref captionPosition);
            }
        }

        /// <summary>
        /// Parses one named entry: a name token, a length, a separator token and byte, the
        /// encrypted bytes, then a trailing token.
        /// </summary>
        private void UpdateGroup(byte[] lastNode, int nextReason, ref int captionPosition)
        {
            // Returns without moving when the position is past the data or not on '/'.
            if (captionPosition >= lastNode.Length || lastNode[captionPosition] != 47)
            {
                return;
            }

            int lineInstance = 0;
            captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);
            // Drops the leading '/'. A token made only of '/' gives an empty name.
            string variableCollection = Encoding.UTF8.GetString(this.lastNode, 0, lineInstance).Substring(1);
            int c = 0;
            captionPosition = RegisterTeltanex(lastNode, captionPosition, nextReason, this.lastNode, out c);
            captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);
            captionPosition += 1;
            // Decrypted with the same seed and skip count as the indexed blocks.
            byte[] d = QuoteResource(lastNode, captionPosition, c, 0x10EA, childLock);
            // A repeated name replaces the earlier block.
            lineHandle[variableCollection] = d;
            captionPosition += c;
            // Reads and discards the token that follows the data.
            captionPosition = AttachNode(lastNode, captionPosition, nextReason, this.lastNode, out lineInstance);

            // Skips whitespace so the next call starts on the following '/'.
            while ((lastNode[captionPosition] == 32 || lastNode[captionPosition] == 13 || lastNode[captionPosition] == 10)
                   && captionPosition < nextReason)
            {
                captionPosition += 1;
            }
        }
    }
}
