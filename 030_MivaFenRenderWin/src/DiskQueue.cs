/*
 * Parses a font program read from a stream into lookup tables of decrypted byte blocks.
 * RebuildTreeNode drives every step: SelectWindow copies the clear-text header up to a marker,
 * RegisterCommand reads the rest, and SaveDialog decrypts that rest with a rolling key.
 * OrderXmlFile then reads a matrix, a box and code-to-name pairs from the header, GenerateStub
 * reads how many leading bytes to drop per entry, and DeployPath/FindAction and
 * CleanPath/IncreaseBuilder fill the integer-keyed and name-keyed tables. HideXmlFile,
 * HideSelection and AttachXmlFile serve the stored bytes afterwards, and BuildIcon hands this
 * object to QueueDesigner. All tokenizing goes through FormatClient and InsertSymbol, which share
 * one 1024-byte scratch field, so each token must be used before the next read.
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

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds the parsed state of one font program; the constructor only fills default tables, and
    /// the parsed tables exist only after RebuildTreeNode has run on a stream.
    /// </summary>
    internal class DiskQueue : DiskFactory
    {
        /// <summary>
        /// Set by OrderXmlFile when the token after the third header keyword equals one particular
        /// string; in that case the code-to-name pairs are not read, and the two name tables keep
        /// their defaults.
        /// </summary>
        private bool reasonCount;
        /// <summary>
        /// Transform read from the header as six numbers; RebuildTreeNode derives messageAvailable
        /// from its M11 entry.
        /// </summary>
        private PdfMatrix previousNode;
        /// <summary>
        /// Shared 1024-byte scratch buffer that FormatClient and InsertSymbol fill with the current
        /// token; each call overwrites it, and tokens longer than 1024 bytes are cut there.
        /// </summary>
        private byte[] activeMessage;
        /// <summary>
        /// Code-to-name table with the same defaults as fontMap; HideSelection uses it to find
        /// named entries.
        /// </summary>
        private string[] reasonSet;
        /// <summary>
        /// Code-to-name table exposed through ResolveDeployment; OrderXmlFile updates it together
        /// with reasonSet.
        /// </summary>
        private string[] fontMap;
        /// <summary>
        /// Count of leading bytes that SaveDialog drops from each decrypted entry; it starts at 4,
        /// and GenerateStub replaces it before the entries are read.
        /// </summary>
        private int logInitialized;
        /// <summary>
        /// Skip table for CopyAddin, indexed by byte value; it is rebuilt on every search.
        /// </summary>
        private int[] syncObjectEnabled;
        /// <summary>
        /// Decrypted blocks keyed by the integer index read in FindAction; a repeated index
        /// overwrites the earlier block.
        /// </summary>
        private Dictionary<int, byte[]> addressList;
        /// <summary>
        /// Decrypted blocks keyed by the name read in IncreaseBuilder; a repeated name overwrites
        /// the earlier block.
        /// </summary>
        private Dictionary<string, byte[]> lastPath;
        /// <summary>
        /// One-record encoding table built at the end of RebuildTreeNode and exposed through
        /// AttachDockingPane.
        /// </summary>
        private OtfEncodingRecordTable[] urlHandle;
        internal DiskQueue()
        {
            previousNode = new PdfMatrix();
            activeMessage = new byte[1024];
            syncObjectEnabled = new int[256];
            logInitialized = 4;
            addressList = new Dictionary<int, byte[]>();
            lastPath = new Dictionary<string, byte[]>();
            // lockHeader is inherited from DiskFactory and is set here from SymbolStack before the
            // tables are built.
            lockHeader = SymbolStack.nextReason;
            // Both name tables are filled here, so lookups through them work even when a later
            // parse leaves them untouched.
            Allocate();
            FindSolution();
        }
        /// <summary>
        /// Exposes reasonCount, which only OrderXmlFile sets during RebuildTreeNode; it stays false
        /// until then.
        /// </summary>
        internal bool ShowNetwork { get { return reasonCount; } }
        internal override string[] ResolveDeployment { get { return fontMap; } }
        internal override OtfEncodingRecordTable[] AttachDockingPane { get { return urlHandle; } }
        /// <summary>
        /// Reads the first 24 bytes of the stream and reports whether either of two marker strings
        /// appears in them, so the stream is left up to 24 bytes further on when this returns. All
        /// 24 bytes are decoded even when fewer were read; unread slots stay zero.
        /// </summary>
        internal static Boolean EnableStub(Stream activeMessage)
        {
            byte[] a = new byte[24];
            int c = activeMessage.Read(a, 0, a.Length);
            string b = Encoding.UTF8.GetString(a, 0, a.Length);
            if (b.IndexOf(ProjectOptions.HideConnection(44335)) == -1 && (b.IndexOf(ProjectOptions.HideConnection(44356)) == -1))
                return false;
            return true;
        }
        private void Allocate()
        {
            // Every slot first gets one default string; the assignments below override printable
            // codes 32 to 126 and selected codes from 161 to 251, and any code not listed keeps
            // the default.
            fontMap = new string[256];
            for (int a = 0; a < fontMap.Length; a++)
                fontMap[a] = ProjectOptions.HideConnection(30054);
            fontMap[32] = ProjectOptions.HideConnection(30069);
            fontMap[33] = ProjectOptions.HideConnection(30080);
            fontMap[34] = ProjectOptions.HideConnection(30093);
            fontMap[35] = ProjectOptions.HideConnection(30110);
            fontMap[36] = ProjectOptions.HideConnection(30131);
            fontMap[37] = ProjectOptions.HideConnection(30144);
            fontMap[38] = ProjectOptions.HideConnection(30159);
            fontMap[39] = ProjectOptions.HideConnection(30178);
            fontMap[40] = ProjectOptions.HideConnection(30199);
            fontMap[41] = ProjectOptions.HideConnection(30218);
            fontMap[42] = ProjectOptions.HideConnection(30239);
            fontMap[43] = ProjectOptions.HideConnection(30256);
            fontMap[44] = ProjectOptions.HideConnection(30265);
            fontMap[45] = ProjectOptions.HideConnection(30276);
            fontMap[46] = ProjectOptions.HideConnection(30289);
            fontMap[47] = ProjectOptions.HideConnection(30302);
            fontMap[48] = ProjectOptions.HideConnection(30313);
            fontMap[49] = ProjectOptions.HideConnection(30322);
            fontMap[50] = ProjectOptions.HideConnection(30329);
            fontMap[51] = ProjectOptions.HideConnection(30336);
            fontMap[52] = ProjectOptions.HideConnection(30347);
            fontMap[53] = ProjectOptions.HideConnection(30356);
            fontMap[54] = ProjectOptions.HideConnection(30365);
            fontMap[55] = ProjectOptions.HideConnection(30372);
            fontMap[56] = ProjectOptions.HideConnection(30383);
            fontMap[57] = ProjectOptions.HideConnection(30394);
            fontMap[58] = ProjectOptions.HideConnection(30403);
            fontMap[59] = ProjectOptions.HideConnection(30414);
            fontMap[60] = ProjectOptions.HideConnection(30433);
            fontMap[61] = ProjectOptions.HideConnection(30442);
            fontMap[62] = ProjectOptions.HideConnection(30453);
            fontMap[63] = ProjectOptions.HideConnection(30468);
            fontMap[64] = ProjectOptions.HideConnection(30485);
            fontMap[65] = ProjectOptions.HideConnection(30490);
            fontMap[66] = ProjectOptions.HideConnection(30493);
            fontMap[67] = ProjectOptions.HideConnection(30496);
            fontMap[68] = ProjectOptions.HideConnection(30499);
            fontMap[69] = ProjectOptions.HideConnection(30502);
            fontMap[70] = ProjectOptions.HideConnection(30505);
            fontMap[71] = ProjectOptions.HideConnection(30508);
            fontMap[72] = ProjectOptions.HideConnection(30511);
            fontMap[73] = ProjectOptions.HideConnection(30514);
            fontMap[74] = ProjectOptions.HideConnection(30517);
            fontMap[75] = ProjectOptions.HideConnection(30520);
            fontMap[76] = ProjectOptions.HideConnection(30523);
            fontMap[77] = ProjectOptions.HideConnection(30526);
            fontMap[78] = ProjectOptions.HideConnection(30529);
            fontMap[79] = ProjectOptions.HideConnection(30532);
            fontMap[80] = ProjectOptions.HideConnection(30535);
            fontMap[81] = ProjectOptions.HideConnection(30538);
            fontMap[82] = ProjectOptions.HideConnection(30541);
            fontMap[83] = ProjectOptions.HideConnection(30544);
            fontMap[84] = ProjectOptions.HideConnection(30547);
            fontMap[85] = ProjectOptions.HideConnection(30550);
            fontMap[86] = ProjectOptions.HideConnection(30553);
            fontMap[87] = ProjectOptions.HideConnection(30556);
            fontMap[88] = ProjectOptions.HideConnection(30559);
            fontMap[89] = ProjectOptions.HideConnection(30562);
            fontMap[90] = ProjectOptions.HideConnection(30565);
            fontMap[91] = ProjectOptions.HideConnection(30568);
            fontMap[92] = ProjectOptions.HideConnection(30591);
            fontMap[93] = ProjectOptions.HideConnection(30610);
            fontMap[94] = ProjectOptions.HideConnection(30635);
            fontMap[95] = ProjectOptions.HideConnection(30658);
            fontMap[96] = ProjectOptions.HideConnection(30679);
            fontMap[97] = ProjectOptions.HideConnection(30698);
            fontMap[98] = ProjectOptions.HideConnection(30701);
            fontMap[99] = ProjectOptions.HideConnection(30704);
            fontMap[100] = ProjectOptions.HideConnection(28812);
            fontMap[101] = ProjectOptions.HideConnection(30707);
            fontMap[102] = ProjectOptions.HideConnection(30710);
            fontMap[103] = ProjectOptions.HideConnection(29210);
            fontMap[104] = ProjectOptions.HideConnection(30713);
            fontMap[105] = ProjectOptions.HideConnection(30716);
            fontMap[106] = ProjectOptions.HideConnection(30719);
            fontMap[107] = ProjectOptions.HideConnection(30722);
            fontMap[108] = ProjectOptions.HideConnection(30725);
            fontMap[109] = ProjectOptions.HideConnection(30728);
            fontMap[110] = ProjectOptions.HideConnection(30731);
            fontMap[111] = ProjectOptions.HideConnection(30734);
            fontMap[112] = ProjectOptions.HideConnection(30737);
            fontMap[113] = ProjectOptions.HideConnection(30740);
            fontMap[114] = ProjectOptions.HideConnection(30743);
            fontMap[115] = ProjectOptions.HideConnection(30746);
            fontMap[116] = ProjectOptions.HideConnection(30749);
            fontMap[117] = ProjectOptions.HideConnection(30752);
            fontMap[118] = ProjectOptions.HideConnection(30755);
            fontMap[119] = ProjectOptions.HideConnection(30758);
            fontMap[120] = ProjectOptions.HideConnection(30761);
            fontMap[121] = ProjectOptions.HideConnection(30764);
            fontMap[122] = ProjectOptions.HideConnection(30767);
            fontMap[123] = ProjectOptions.HideConnection(30770);
            fontMap[124] = ProjectOptions.HideConnection(30789);
            fontMap[125] = ProjectOptions.HideConnection(30796);
            fontMap[126] = ProjectOptions.HideConnection(30817);
            fontMap[161] = ProjectOptions.HideConnection(30838);
            fontMap[162] = ProjectOptions.HideConnection(30859);
            fontMap[163] = ProjectOptions.HideConnection(30868);
            fontMap[164] = ProjectOptions.HideConnection(30885);
            fontMap[165] = ProjectOptions.HideConnection(30902);
            fontMap[166] = ProjectOptions.HideConnection(30909);
            fontMap[167] = ProjectOptions.HideConnection(30922);
            fontMap[168] = ProjectOptions.HideConnection(44385);
            fontMap[169] = ProjectOptions.HideConnection(30954);
            fontMap[170] = ProjectOptions.HideConnection(30977);
            fontMap[171] = ProjectOptions.HideConnection(31002);
            fontMap[172] = ProjectOptions.HideConnection(31029);
            fontMap[173] = ProjectOptions.HideConnection(31056);
            fontMap[174] = ProjectOptions.HideConnection(31085);
            fontMap[175] = ProjectOptions.HideConnection(31090);
            fontMap[177] = ProjectOptions.HideConnection(31095);
            fontMap[178] = ProjectOptions.HideConnection(31108);
            fontMap[179] = ProjectOptions.HideConnection(31121);
            fontMap[180] = ProjectOptions.HideConnection(31140);
            fontMap[182] = ProjectOptions.HideConnection(31169);
            fontMap[183] = ProjectOptions.HideConnection(31188);
            fontMap[184] = ProjectOptions.HideConnection(31201);
            fontMap[185] = ProjectOptions.HideConnection(31230);
            fontMap[186] = ProjectOptions.HideConnection(31255);
            fontMap[187] = ProjectOptions.HideConnection(31282);
            fontMap[188] = ProjectOptions.HideConnection(31311);
            fontMap[189] = ProjectOptions.HideConnection(31328);
            fontMap[191] = ProjectOptions.HideConnection(31351);
            fontMap[193] = ProjectOptions.HideConnection(31376);
            fontMap[194] = ProjectOptions.HideConnection(31387);
            fontMap[195] = ProjectOptions.HideConnection(31398);
            fontMap[196] = ProjectOptions.HideConnection(31419);
            fontMap[197] = ProjectOptions.HideConnection(31430);
            fontMap[198] = ProjectOptions.HideConnection(31443);
            fontMap[199] = ProjectOptions.HideConnection(31454);
            fontMap[200] = ProjectOptions.HideConnection(31473);
            fontMap[202] = ProjectOptions.HideConnection(31490);
            fontMap[203] = ProjectOptions.HideConnection(31499);
            fontMap[205] = ProjectOptions.HideConnection(31514);
            fontMap[206] = ProjectOptions.HideConnection(31539);
            fontMap[207] = ProjectOptions.HideConnection(31552);
            fontMap[208] = ProjectOptions.HideConnection(31563);
            fontMap[225] = ProjectOptions.HideConnection(31576);
            fontMap[227] = ProjectOptions.HideConnection(31581);
            fontMap[232] = ProjectOptions.HideConnection(31604);
            fontMap[233] = ProjectOptions.HideConnection(31617);
            fontMap[234] = ProjectOptions.HideConnection(31630);
            fontMap[235] = ProjectOptions.HideConnection(31635);
            fontMap[241] = ProjectOptions.HideConnection(31660);
            fontMap[245] = ProjectOptions.HideConnection(31665);
            fontMap[248] = ProjectOptions.HideConnection(31682);
            fontMap[249] = ProjectOptions.HideConnection(31695);
            fontMap[250] = ProjectOptions.HideConnection(31708);
            fontMap[251] = ProjectOptions.HideConnection(31713);
        }
        private void FindSolution()
        {
            // Builds a second 256-entry table with exactly the same calls as Allocate, so
            // reasonSet and fontMap start with equal contents but are separate arrays.
            reasonSet = new string[256];
            for (int a = 0; a < reasonSet.Length; a++)
                reasonSet[a] = ProjectOptions.HideConnection(30054);
            reasonSet[32] = ProjectOptions.HideConnection(30069);
            reasonSet[33] = ProjectOptions.HideConnection(30080);
            reasonSet[34] = ProjectOptions.HideConnection(30093);
            reasonSet[35] = ProjectOptions.HideConnection(30110);
            reasonSet[36] = ProjectOptions.HideConnection(30131);
            reasonSet[37] = ProjectOptions.HideConnection(30144);
            reasonSet[38] = ProjectOptions.HideConnection(30159);
            reasonSet[39] = ProjectOptions.HideConnection(30178);
            reasonSet[40] = ProjectOptions.HideConnection(30199);
            reasonSet[41] = ProjectOptions.HideConnection(30218);
            reasonSet[42] = ProjectOptions.HideConnection(30239);
            reasonSet[43] = ProjectOptions.HideConnection(30256);
            reasonSet[44] = ProjectOptions.HideConnection(30265);
            reasonSet[45] = ProjectOptions.HideConnection(30276);
            reasonSet[46] = ProjectOptions.HideConnection(30289);
            reasonSet[47] = ProjectOptions.HideConnection(30302);
            reasonSet[48] = ProjectOptions.HideConnection(30313);
            reasonSet[49] = ProjectOptions.HideConnection(30322);
            reasonSet[50] = ProjectOptions.HideConnection(30329);
            reasonSet[51] = ProjectOptions.HideConnection(30336);
            reasonSet[52] = ProjectOptions.HideConnection(30347);
            reasonSet[53] = ProjectOptions.HideConnection(30356);
            reasonSet[54] = ProjectOptions.HideConnection(30365);
            reasonSet[55] = ProjectOptions.HideConnection(30372);
            reasonSet[56] = ProjectOptions.HideConnection(30383);
            reasonSet[57] = ProjectOptions.HideConnection(30394);
            reasonSet[58] = ProjectOptions.HideConnection(30403);
            reasonSet[59] = ProjectOptions.HideConnection(30414);
            reasonSet[60] = ProjectOptions.HideConnection(30433);
            reasonSet[61] = ProjectOptions.HideConnection(30442);
            reasonSet[62] = ProjectOptions.HideConnection(30453);
            reasonSet[63] = ProjectOptions.HideConnection(30468);
            reasonSet[64] = ProjectOptions.HideConnection(30485);
            reasonSet[65] = ProjectOptions.HideConnection(30490);
            reasonSet[66] = ProjectOptions.HideConnection(30493);
            reasonSet[67] = ProjectOptions.HideConnection(30496);
            reasonSet[68] = ProjectOptions.HideConnection(30499);
            reasonSet[69] = ProjectOptions.HideConnection(30502);
            reasonSet[70] = ProjectOptions.HideConnection(30505);
            reasonSet[71] = ProjectOptions.HideConnection(30508);
            reasonSet[72] = ProjectOptions.HideConnection(30511);
            reasonSet[73] = ProjectOptions.HideConnection(30514);
            reasonSet[74] = ProjectOptions.HideConnection(30517);
            reasonSet[75] = ProjectOptions.HideConnection(30520);
            reasonSet[76] = ProjectOptions.HideConnection(30523);
            reasonSet[77] = ProjectOptions.HideConnection(30526);
            reasonSet[78] = ProjectOptions.HideConnection(30529);
            reasonSet[79] = ProjectOptions.HideConnection(30532);
            reasonSet[80] = ProjectOptions.HideConnection(30535);
            reasonSet[81] = ProjectOptions.HideConnection(30538);
            reasonSet[82] = ProjectOptions.HideConnection(30541);
            reasonSet[83] = ProjectOptions.HideConnection(30544);
            reasonSet[84] = ProjectOptions.HideConnection(30547);
            reasonSet[85] = ProjectOptions.HideConnection(30550);
            reasonSet[86] = ProjectOptions.HideConnection(30553);
            reasonSet[87] = ProjectOptions.HideConnection(30556);
            reasonSet[88] = ProjectOptions.HideConnection(30559);
            reasonSet[89] = ProjectOptions.HideConnection(30562);
            reasonSet[90] = ProjectOptions.HideConnection(30565);
            reasonSet[91] = ProjectOptions.HideConnection(30568);
            reasonSet[92] = ProjectOptions.HideConnection(30591);
            reasonSet[93] = ProjectOptions.HideConnection(30610);
            reasonSet[94] = ProjectOptions.HideConnection(30635);
            reasonSet[95] = ProjectOptions.HideConnection(30658);
            reasonSet[96] = ProjectOptions.HideConnection(30679);
            reasonSet[97] = ProjectOptions.HideConnection(30698);
            reasonSet[98] = ProjectOptions.HideConnection(30701);
            reasonSet[99] = ProjectOptions.HideConnection(30704);
            reasonSet[100] = ProjectOptions.HideConnection(28812);
            reasonSet[101] = ProjectOptions.HideConnection(30707);
            reasonSet[102] = ProjectOptions.HideConnection(30710);
            reasonSet[103] = ProjectOptions.HideConnection(29210);
            reasonSet[104] = ProjectOptions.HideConnection(30713);
            reasonSet[105] = ProjectOptions.HideConnection(30716);
            reasonSet[106] = ProjectOptions.HideConnection(30719);
            reasonSet[107] = ProjectOptions.HideConnection(30722);
            reasonSet[108] = ProjectOptions.HideConnection(30725);
            reasonSet[109] = ProjectOptions.HideConnection(30728);
            reasonSet[110] = ProjectOptions.HideConnection(30731);
            reasonSet[111] = ProjectOptions.HideConnection(30734);
            reasonSet[112] = ProjectOptions.HideConnection(30737);
            reasonSet[113] = ProjectOptions.HideConnection(30740);
            reasonSet[114] = ProjectOptions.HideConnection(30743);
            reasonSet[115] = ProjectOptions.HideConnection(30746);
            reasonSet[116] = ProjectOptions.HideConnection(30749);
            reasonSet[117] = ProjectOptions.HideConnection(30752);
            reasonSet[118] = ProjectOptions.HideConnection(30755);
            reasonSet[119] = ProjectOptions.HideConnection(30758);
            reasonSet[120] = ProjectOptions.HideConnection(30761);
            reasonSet[121] = ProjectOptions.HideConnection(30764);
            reasonSet[122] = ProjectOptions.HideConnection(30767);
            reasonSet[123] = ProjectOptions.HideConnection(30770);
            reasonSet[124] = ProjectOptions.HideConnection(30789);
            reasonSet[125] = ProjectOptions.HideConnection(30796);
            reasonSet[126] = ProjectOptions.HideConnection(30817);
            reasonSet[161] = ProjectOptions.HideConnection(30838);
            reasonSet[162] = ProjectOptions.HideConnection(30859);
            reasonSet[163] = ProjectOptions.HideConnection(30868);
            reasonSet[164] = ProjectOptions.HideConnection(30885);
            reasonSet[165] = ProjectOptions.HideConnection(30902);
            reasonSet[166] = ProjectOptions.HideConnection(30909);
            reasonSet[167] = ProjectOptions.HideConnection(30922);
            reasonSet[168] = ProjectOptions.HideConnection(44385);
            reasonSet[169] = ProjectOptions.HideConnection(30954);
            reasonSet[170] = ProjectOptions.HideConnection(30977);
            reasonSet[171] = ProjectOptions.HideConnection(31002);
            reasonSet[172] = ProjectOptions.HideConnection(31029);
            reasonSet[173] = ProjectOptions.HideConnection(31056);
            reasonSet[174] = ProjectOptions.HideConnection(31085);
            reasonSet[175] = ProjectOptions.HideConnection(31090);
            reasonSet[177] = ProjectOptions.HideConnection(31095);
            reasonSet[178] = ProjectOptions.HideConnection(31108);
            reasonSet[179] = ProjectOptions.HideConnection(31121);
            reasonSet[180] = ProjectOptions.HideConnection(31140);
            reasonSet[182] = ProjectOptions.HideConnection(31169);
            reasonSet[183] = ProjectOptions.HideConnection(31188);
            reasonSet[184] = ProjectOptions.HideConnection(31201);
            reasonSet[185] = ProjectOptions.HideConnection(31230);
            reasonSet[186] = ProjectOptions.HideConnection(31255);
            reasonSet[187] = ProjectOptions.HideConnection(31282);
            reasonSet[188] = ProjectOptions.HideConnection(31311);
            reasonSet[189] = ProjectOptions.HideConnection(31328);
            reasonSet[191] = ProjectOptions.HideConnection(31351);
            reasonSet[193] = ProjectOptions.HideConnection(31376);
            reasonSet[194] = ProjectOptions.HideConnection(31387);
            reasonSet[195] = ProjectOptions.HideConnection(31398);
            reasonSet[196] = ProjectOptions.HideConnection(31419);
            reasonSet[197] = ProjectOptions.HideConnection(31430);
            reasonSet[198] = ProjectOptions.HideConnection(31443);
            reasonSet[199] = ProjectOptions.HideConnection(31454);
            reasonSet[200] = ProjectOptions.HideConnection(31473);
            reasonSet[202] = ProjectOptions.HideConnection(31490);
            reasonSet[203] = ProjectOptions.HideConnection(31499);
            reasonSet[205] = ProjectOptions.HideConnection(31514);
            reasonSet[206] = ProjectOptions.HideConnection(31539);
            reasonSet[207] = ProjectOptions.HideConnection(31552);
            reasonSet[208] = ProjectOptions.HideConnection(31563);
            reasonSet[225] = ProjectOptions.HideConnection(31576);
            reasonSet[227] = ProjectOptions.HideConnection(31581);
            reasonSet[232] = ProjectOptions.HideConnection(31604);
            reasonSet[233] = ProjectOptions.HideConnection(31617);
            reasonSet[234] = ProjectOptions.HideConnection(31630);
            reasonSet[235] = ProjectOptions.HideConnection(31635);
            reasonSet[241] = ProjectOptions.HideConnection(31660);
            reasonSet[245] = ProjectOptions.HideConnection(31665);
            reasonSet[248] = ProjectOptions.HideConnection(31682);
            reasonSet[249] = ProjectOptions.HideConnection(31695);
            reasonSet[250] = ProjectOptions.HideConnection(31708);
            reasonSet[251] = ProjectOptions.HideConnection(31713);
        }
        /// <summary>
        /// Maps a character code to a glyph index unchanged, so for example code 65 yields index
        /// 65.
        /// </summary>
        internal override int ReduceFunction(int activeMessage)
        {
            return activeMessage;
        }
        /// <summary>
        /// Glyph building is delegated to a new QueueDesigner bound to this object; the third
        /// argument is passed through and the double argument is not read here.
        /// </summary>
        protected override GlyphDefinition BuildIcon(int activeMessage, double nextReason, ExtensibleGraphicPath activeLock)
        {
            QueueDesigner b = new QueueDesigner(this);
            return b.ConnectToolbox(activeMessage, activeLock);
        }
        /// <summary>
        /// Linear search of the inherited queryToken array for an exact string match; the first
        /// match wins. A name that is absent also returns 0, the same result as a match at index 0.
        /// </summary>
        internal override int UncheckMenuItem(string activeMessage)
        {
            int a = 0;
            for (int b = 0; b < queryToken.Length; b++)
                if (queryToken[b] == activeMessage)
                {
                    a = b;
                    break;
                }
            return a;
        }
        /// <summary>
        /// Resolves a code through queryToken and then through lastPath; it returns null when the
        /// code is outside 0 to 255, when the slot holds null, or when no block was stored under
        /// that name.
        /// </summary>
        internal byte[] HideXmlFile(int activeMessage)
        {
            byte[] a = null;
            if (activeMessage >= 0 && activeMessage < 256)
            {
                string b = queryToken[activeMessage];
                if (b != null)
                {
                    bool c = lastPath.TryGetValue(b, out a);
                }
            }
            return a;
        }
        /// <summary>
        /// Same lookup as HideXmlFile, but the code is resolved through reasonSet, whose slots the
        /// header parse may have replaced.
        /// </summary>
        internal byte[] HideSelection(int activeMessage)
        {
            byte[] a = null;
            if (activeMessage >= 0 && activeMessage < 256)
            {
                string b = reasonSet[activeMessage];
                if (b != null)
                {
                    bool c = lastPath.TryGetValue(b, out a);
                }
            }
            return a;
        }
        /// <summary>
        /// Returns the block that FindAction stored under this index, or null when that index was
        /// never read.
        /// </summary>
        internal byte[] AttachXmlFile(int activeMessage)
        {
            byte[] a = null;
            bool b = addressList.TryGetValue(activeMessage, out a);
            return a;
        }
        /// <summary>
        /// Stream must be seekable, since RegisterCommand steps its position back. Step order
        /// matters: GenerateStub sets logInitialized before DeployPath and CleanPath use it to trim
        /// every entry they decrypt.
        /// </summary>
        internal void RebuildTreeNode(Stream activeMessage)
        {
            // The header is limited to 16384 bytes; the length b excludes the marker's final byte,
            // and the stream is left just past that byte.
            byte[] a = new byte[16384];
            int b = SelectWindow(activeMessage, a);
            // The remaining data is read into a buffer of at most 256000 bytes; d is the count
            // actually read, which may be lower than the stream's remaining length.
            byte[] c = new byte[256000];
            int d = RegisterCommand(activeMessage, c);
            int e = 0;
            // When the data starts with byte 128 followed by 1 or 2, decryption begins at offset
            // 6, so those six bytes are excluded from the result.
            if (c[0] == 128)
                if (c[1] == 1 || c[1] == 2)
                    e = 6;
            // Decrypts d bytes starting at e with starting key 55665 and drops the first 4
            // decrypted bytes; for example, d = 1000 and e = 6 gives a 990-byte result, and d is
            // reset to that length.
            c = SaveDialog(c, e, d, 55665, 4);
            d = c.Length;
            OrderXmlFile(a, b);
            GenerateStub(c, d);
            DeployPath(c, d);
            CleanPath(c, d);
            // IncreaseAddin records how many distinct named blocks CleanPath stored.
            IncreaseAddin = lastPath.Count;
            // Rounds the reciprocal of the matrix's first entry: M11 = 0.001 gives 1 / 0.001 + 0.5
            // = 1000.5, which the cast truncates to 1000. The null branch yields 1000 directly.
            if (previousNode == null)
                messageAvailable = 1000;
            else
                messageAvailable = (UInt16)(1d / previousNode.M11 + 0.5);
            // A single record with platform 3 and encoding 1 mapped to MicrosoftSymbol is
            // published, and the same record is also stored in rootMessage.
            urlHandle = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable f = new OtfEncodingRecordTable();
            f.PlatformID = 3;
            f.EncodingID = 1;
            f.Encoding = PdfFontEncoding.MicrosoftSymbol;
            urlHandle[0] = f;
            rootMessage = f;
        }
        /// <summary>
        /// Copies the stream byte by byte into the buffer until end of stream, a full buffer, or
        /// the tail of a marker. The tail is only checked when the byte just read is 99; it is then
        /// compared backwards with the marker's first five characters. On a match the loop exits
        /// before a++, so the returned length stops just before that final byte.
        /// </summary>
        private int SelectWindow(Stream activeMessage, byte[] nextReason)
        {
            int a = 0;
            while (a < nextReason.Length)
            {
                int r = activeMessage.ReadByte();
                if (r == -1)
                    break;
                nextReason[a] = (byte)r;
                if (nextReason[a] == 99)
                {
                    String b = ProjectOptions.HideConnection(44404);
                    int i = 4;
                    int j = a;
                    bool find = true;
                    for (; j >= 0 && i >= 0; j--, i--)
                    {
                        if (nextReason[j] != b[i])
                        {
                            find = false;
                            break;
                        }
                    }
                    // A comparison that ran out of buffer before reaching the marker's first
                    // character is not counted as a match.
                    if (i > 0)
                        find = false;
                    if (find)
                    {
                        break;
                    }
                }
                a++;
            }

            return a;
        }
        /// <summary>
        /// Skips space, LF and CR bytes, then steps back one byte so the first non-blank byte is
        /// read again. It then makes one Read call of at most the buffer size and returns the count
        /// that call delivered.
        /// </summary>
        private int RegisterCommand(Stream activeMessage, byte[] nextReason)
        {
            while (true)
            {
                int b = activeMessage.ReadByte();

                if (b == 32 || b == 10 || b == 13)
                    continue;
                activeMessage.Position = activeMessage.Position - 1L;
                break;
            }
            int c = (int)(activeMessage.Length - activeMessage.Position);
            int byteRead = activeMessage.Read(nextReason, 0, Math.Min(c, nextReason.Length));
            return byteRead;
        }
        /// <summary>
        /// Decrypts activeLock bytes from offset nextReason. Each output byte is the input byte XOR
        /// bits 8 to 15 of key, and the key then becomes (input byte + key) * 52845 + 22719. The
        /// first colorAvailable outputs are discarded, so 10 input bytes with 4 dropped give 6
        /// output bytes. A negative drop count copies the bytes unchanged.
        /// </summary>
        private byte[] SaveDialog(byte[] activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
        {
            byte[] result = null;

            // Offset and length are clamped to the array, so an oversized request shrinks to the
            // bytes that exist and never reads past the end.
            if (nextReason < 0 || nextReason > activeMessage.Length)
                nextReason = activeMessage.Length;
            if (activeLock > activeMessage.Length - nextReason)
                activeLock = activeMessage.Length - nextReason;
            if (activeLock < 0)
                activeLock = 0;

            if (colorAvailable >= 0)
            {
                result = new byte[Math.Max(0, activeLock - colorAvailable)];

                Int32 c1 = 52845;
                Int32 c2 = 22719;

                // The key is kept in 64 bits without masking; this gives the same bytes as a
                // 16-bit register, because the output only uses bits 8 to 15, and sums and
                // products never carry from higher bits into lower ones.
                Int64 key = caption;

                for (int i = nextReason; i < nextReason + activeLock; i++)
                {
                    if (i - nextReason >= colorAvailable)
                    {
                        result[i - nextReason - colorAvailable] = (byte)(activeMessage[i] ^ (key >> 8));
                    }
                    // The key advances on the encrypted byte, not the decrypted one, and it also
                    // advances over the dropped bytes, so dropping them does not change later
                    // output.
                    key = (((byte)activeMessage[i] + key) * c1 + c2);
                }
            }

            else
            {
                result = new byte[activeLock];
                Buffer.BlockCopy(activeMessage, nextReason, result, 0, activeLock);
            }

            return result;
        }
        /// <summary>
        /// Finds the first occurrence of caption in the byte array and returns its start index, or
        /// -1. Characters are compared right to left, and on a mismatch the position moves ahead by
        /// the larger of the matched run plus one and the table entry for the byte seen. The whole
        /// array is searched.
        /// </summary>
        private int CopyAddin(byte[] activeMessage, int nextReason, int activeLock, String caption)
        {
            int a;
            for (int c = 0; c < 256; c++)
                syncObjectEnabled[c] = caption.Length;
            // Table entry = distance from the character's last occurrence to the end of the
            // pattern: for "ab", 'b' gets 0, 'a' gets 1, and every other byte gets 2.
            for (int c = 1; c <= caption.Length; c++)
                syncObjectEnabled[(int)caption[c - 1]] = caption.Length - c;
            int d = caption.Length;
            int e = activeMessage.Length;
            if (d == 0 || d > e)
                return -1;
            // Trace for "ab" in "xab": byte 1 'a' does not match 'b', so the position moves by
            // max(1, 1) to 3; then 'b' and 'a' both match, the counters reach 1 and 0, and the
            // result is start index 1.
            a = d;
            int g = a;
            do
            {
                if (activeMessage[(int)(a - 1)] == caption[(int)(g - 1)])
                {
                    a = a - 1;
                    g = g - 1;
                }
                else
                {
                    if (d - g + 1 > syncObjectEnabled[(int)activeMessage[(int)(a - 1)]])
                        a = a + (d - g + 1);
                    else
                        a = a + syncObjectEnabled[(int)activeMessage[(int)(a - 1)]];
                    g = d;
                }
            } while (g >= 1 && a <= e);
            // A found match leaves a below e, so only a failed search reaches this -1.
            if (a >= e)
                return -1;
            return a;
        }
        /// <summary>
        /// Skips space, CR and LF, then copies the next run of other bytes into caption, stopping
        /// at end, whitespace or a full buffer. It returns the position after the token and gives
        /// its length in colorAvailable; the length is 0 when only whitespace was left.
        /// </summary>
        private int FormatClient(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, out int colorAvailable)
        {
            int a = 0;
            while (nextReason < activeLock && (activeMessage[nextReason] == 32 || (activeMessage[nextReason] == 13 || activeMessage[nextReason] == 10)))
            {
                nextReason = nextReason + 1;
            }
            while (nextReason < activeLock && a < caption.Length && (activeMessage[nextReason] != 32 && (activeMessage[nextReason] != 13 && activeMessage[nextReason] != 10)))
            {
                caption[a] = activeMessage[nextReason];
                nextReason = nextReason + 1;
                a = a + 1;
            }
            colorAvailable = a;
            return nextReason;
        }
        /// <summary>
        /// Reads the next token like FormatClient, then sums (byte - 48) times powers of ten from
        /// the right. "123" gives 3 + 20 + 100 = 123, an empty token gives 0, and "-5" gives (45 -
        /// 48) * 10 + 5 = -25, which is why callers test for negative values.
        /// </summary>
        private int InsertSymbol(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, out int colorAvailable)
        {
            int a = 0;
            while (nextReason < activeLock && (activeMessage[nextReason] == 32 || activeMessage[nextReason] == 13 || activeMessage[nextReason] == 10))
            {
                nextReason = nextReason + 1;
            }
            while (nextReason < activeLock && a < caption.Length && activeMessage[nextReason] != 32 && (activeMessage[nextReason] != 13 && activeMessage[nextReason] != 10))
            {
                caption[a] = activeMessage[nextReason];
                nextReason = nextReason + 1;
                a = a + 1;
            }
            colorAvailable = 0;
            a = a - 1;
            int i = 1;
            while (a >= 0)
            {
                colorAvailable = colorAvailable + (caption[a] - 48) * i;
                i = i * 10;
                a = a - 1;
            }
            return nextReason;
        }
        /// <summary>
        /// Reads whitespace-separated numbers after an optional opening character until a token
        /// ends with the closing character. "[1 2 3]" yields tokens "1", "2" and "3]", which give
        /// 1, 2 and 3.
        /// </summary>
        private double[] ToggleWindow(byte[] activeMessage, int nextReason, int activeLock, char caption, char colorAvailable)
        {
            List<double> a = new List<double>();

            int b;
            double num1;
            bool findEndOfArray = false;

            while (nextReason < activeLock && ((int)activeMessage[nextReason] == 32 || (int)activeMessage[nextReason] == 13 || (int)activeMessage[nextReason] == 10))
                ++nextReason;
            if (nextReason < activeLock)
            {
                if ((int)activeMessage[nextReason] == (int)caption)
                    ++nextReason;

                do
                {
                    nextReason = FormatClient(activeMessage, nextReason, activeLock, this.activeMessage, out b);

                    // Ends on an empty token, and also when a token reaches the end bound; that
                    // last token is not added.
                    if (b == 0 || nextReason >= activeLock)
                        break;

                    // A token that ends with the closing character is trimmed and marked as the
                    // last one; a lone closing token such as "]" trims to nothing and ends the
                    // loop without adding a value.
                    if (this.activeMessage[b - 1] == (byte)colorAvailable)
                    {
                        --b;
                        if (b == 0)
                            break;
                        findEndOfArray = true;
                    }

                    // Parsing uses the invariant culture, so a dot is always the decimal
                    // separator; an unparsable token is still added, as 0.
                    Double.TryParse(Encoding.UTF8.GetString(this.activeMessage, 0, b), NumberStyles.Float, CultureInfo.InvariantCulture, out num1);
                    a.Add(num1);

                } while (!findEndOfArray);
            }
            return a.ToArray();
        }
        /// <summary>
        /// True only when the token length equals the string length and every byte equals the
        /// matching character code; bytes are compared to chars directly, so only single-byte
        /// characters can match.
        /// </summary>
        private Boolean InsertReference(byte[] activeMessage, int nextReason, String activeLock)
        {
            if (nextReason != activeLock.Length)
                return false;
            for (int colorAvailable = 0; colorAvailable < nextReason; ++colorAvailable)
            {
                if (activeMessage[colorAvailable] != activeLock[colorAvailable])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Parses the clear-text header: a six-number matrix, a four-number box, and then, unless
        /// reasonCount is set, a count followed by code-to-name pairs. Each keyword is searched
        /// from the start of the header, so their order in the data does not matter.
        /// </summary>
        private void OrderXmlFile(byte[] activeMessage, int nextReason)
        {
            int a = 0;
            int b = 0;

            int position = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44415));
            if (position != -1)
            {
                double[] numArray = this.ToggleWindow(activeMessage, position + ProjectOptions.HideConnection(44415).Length, nextReason, '[', ']');
                // Fewer than six numbers leaves the matrix from the constructor in place.
                if (numArray.Length >= 6)
                    this.previousNode = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
            }
            position = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44438));
            if (position != -1)
            {
                double[] numArray = this.ToggleWindow(activeMessage, position + ProjectOptions.HideConnection(44438).Length, nextReason, '[', ']');
                // logMap is inherited; it is only replaced when at least four numbers were read.
                if (numArray.Length >= 4)
                    this.logMap = new BoundingBox(numArray[0], numArray[1], numArray[2], numArray[3]);
            }
            position = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44457));
            if (position != -1)
            {
                b = this.FormatClient(activeMessage, position + ProjectOptions.HideConnection(44457).Length, nextReason, this.activeMessage, out a);
                int i = -1;
                int key = 0;
                // a is the length of the token after the third keyword, and b is the position
                // after it.
                this.reasonCount = this.InsertReference(this.activeMessage, a, ProjectOptions.HideConnection(44476));
                if (!this.reasonCount)
                {
                    int assignment = 0;
                    int.TryParse(Encoding.UTF8.GetString(this.activeMessage, 0, a), NumberStyles.Float, CultureInfo.InvariantCulture, out assignment);

                    // A zero, negative or unparsable count skips the pair scan, so both name
                    // tables keep their defaults.
                    if (assignment > 0)
                    {

                        // State machine over tokens: i = -1 waits for a marker token, 1 waits for
                        // an integer code, and 2 takes the name for that code. For example,
                        // marker, "65", then a name token stores the name in slot 65 of both
                        // tables. Only in state -1 does a second token stop the scan.
                        while (true)
                        {
                            b = this.FormatClient(activeMessage, b, nextReason, this.activeMessage, out a);

                            if (a == 0 || b >= nextReason)
                                break;

                            if (this.InsertReference(this.activeMessage, a, ProjectOptions.HideConnection(44509)))
                            {
                                i = 1;
                            }
                            else if (i == 1)
                            {
                                // A token that is not an integer leaves the state at 1, so the
                                // next token is tried as the code.
                                if (int.TryParse(Encoding.UTF8.GetString(this.activeMessage, 0, a), NumberStyles.Float, CultureInfo.InvariantCulture, out key))
                                    i = 2;
                            }
                            else if (i == 2)
                            {
                                var str = Encoding.UTF8.GetString(this.activeMessage, 0, a);
                                // Codes outside 0 to 255 are read but not stored; the state still
                                // resets to -1.
                                if (key >= 0 && key < this.fontMap.Length && key < this.reasonSet.Length)
                                {
                                    // The first character of the name token is dropped before it
                                    // is stored in both tables.
                                    this.fontMap[key] = str.Substring(1);
                                    this.reasonSet[key] = str.Substring(1);
                                }
                                i = -1;
                            }
                            else
                            {
                                if (this.InsertReference(this.activeMessage, a, ProjectOptions.HideConnection(44516)))
                                    break;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets logInitialized from the token after a keyword; parsing starts six bytes after the
        /// match start, not after the keyword's length.
        /// </summary>
        private void GenerateStub(byte[] activeMessage, int nextReason)
        {
            int b;
            int a = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44533));
            if (a == -1)
                return;

            a = a + 6;
            int colorAvailable = 0;
            int num = this.FormatClient(activeMessage, a, nextReason, this.activeMessage, out colorAvailable);
            if (colorAvailable > 0)
            {
                // When the token is not an integer, TryParse leaves b at 0, so no leading bytes
                // are dropped afterwards; when no token is found, the default of 4 stays.
                bool i = int.TryParse(Encoding.UTF8.GetString(this.activeMessage, 0, colorAvailable), NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                this.logInitialized = b;
            }
        }
        /// <summary>
        /// Reads an entry count six bytes after the keyword's start, then skips tokens until the
        /// first marker token, and from there calls FindAction once per counted entry.
        /// </summary>
        private void DeployPath(byte[] activeMessage, int nextReason)
        {
            int cnt;
            int a = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44546));
            if (a == -1)
                return;
            a = a + 6;
            a = this.InsertSymbol(activeMessage, a, nextReason, this.activeMessage, out cnt);
            int colorAvailable = 0;
            bool value = false;
            while (true)
            {
                a = this.FormatClient(activeMessage, a, nextReason, this.activeMessage, out colorAvailable);
                if (colorAvailable == 0 || a >= nextReason)
                    break;
                value = this.InsertReference(this.activeMessage, colorAvailable, ProjectOptions.HideConnection(44509));
                if (value)
                {
                    // Steps back three bytes from just past the marker, so FindAction's first
                    // read, which itself expects that marker token, can read it again.
                    a = a - 3;
                    // Stops early when the position reaches the end bound, even if fewer than cnt
                    // entries were read.
                    for (int num = 0; num < cnt && a < nextReason; ++num)
                        this.FindAction(activeMessage, nextReason, ref a);
                    return;
                }
            }
        }
        /// <summary>
        /// Reads one entry: marker token, index, byte length, and a separator token, followed by
        /// one delimiter byte and then the raw bytes. The raw bytes are skipped by their stated
        /// length rather than tokenized, because they may contain bytes that look like whitespace.
        /// Any check that fails returns early, with the position already past the tokens read.
        /// </summary>
        private void FindAction(byte[] activeMessage, int nextReason, ref int activeLock)
        {
            int colorAvailable;
            activeLock = this.FormatClient(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable);
            if (colorAvailable == 0 || activeLock >= nextReason)
                return;
            bool value = this.InsertReference(this.activeMessage, colorAvailable, ProjectOptions.HideConnection(44509));
            if (!value)
                return;
            int num;
            activeLock = this.InsertSymbol(activeMessage, activeLock, nextReason, this.activeMessage, out num);
            if (num < 0)
                return;
            int colorAvailable1;
            activeLock = this.InsertSymbol(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable1);
            if (colorAvailable1 <= 0)
                return;
            activeLock = this.FormatClient(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable);
            activeLock = activeLock + 1;
            // Decrypts the entry with starting key 4330 and drops logInitialized leading bytes:
            // with length 23 and the default 4, the block stored at that index is 19 bytes long.
            byte[] bsave = this.SaveDialog(activeMessage, activeLock, colorAvailable1, 4330, this.logInitialized);
            this.addressList[num] = bsave;
            activeLock = activeLock + colorAvailable1;
            // Moves the position to the next CR or LF, so the next call starts on the following
            // line.
            while (activeLock < nextReason && activeMessage[activeLock] != 10 && activeMessage[activeLock] != 13)
                ++activeLock;
        }
        /// <summary>
        /// Reads a count twelve bytes after the keyword's start, advances to the first byte 47
        /// ('/'), then calls IncreaseBuilder up to that many times.
        /// </summary>
        private void CleanPath(byte[] activeMessage, int nextReason)
        {
            int c;
            int a = this.CopyAddin(activeMessage, 0, nextReason, ProjectOptions.HideConnection(44559));
            if (a == -1)
                return;
            a = a + 12;
            a = this.InsertSymbol(activeMessage, a, nextReason, this.activeMessage, out c);
            while (a < nextReason && activeMessage[a] != 47)
                ++a;
            for (int num = 0; num < c && a < nextReason; ++num)
                this.IncreaseBuilder(activeMessage, nextReason, ref a);
        }
        /// <summary>
        /// Reads one named entry, which must start at a byte 47 ('/'); otherwise it returns without
        /// moving, so any remaining calls in CleanPath's loop do nothing. The token with its first
        /// character dropped is the key, followed by a byte length, a separator token, one
        /// delimiter byte and the raw bytes.
        /// </summary>
        private void IncreaseBuilder(byte[] activeMessage, int nextReason, ref int activeLock)
        {
            if (activeLock < 0 || activeLock >= nextReason || activeLock >= activeMessage.Length || activeMessage[activeLock] != 47)
                return;
            int colorAvailable;
            activeLock = this.FormatClient(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable);
            string str1 = Encoding.UTF8.GetString(this.activeMessage, 0, colorAvailable);
            string str2 = str1.Substring(1);
            int num;
            activeLock = this.InsertSymbol(activeMessage, activeLock, nextReason, this.activeMessage, out num);
            // A negative length moves the position to the end bound, which also ends CleanPath's
            // loop.
            if (num < 0)
            {
                activeLock = nextReason;
                return;
            }
            activeLock = this.FormatClient(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable);
            activeLock = activeLock + 1;
            // Decrypted with the same key and drop count as FindAction; a repeated name replaces
            // the block stored earlier.
            byte[] bsave = this.SaveDialog(activeMessage, activeLock, num, 4330, this.logInitialized);
            this.lastPath[str2] = bsave;
            activeLock = activeLock + num;
            // Consumes the token after the raw bytes and any following whitespace, so the next
            // call starts on the next entry's byte 47.
            activeLock = this.FormatClient(activeMessage, activeLock, nextReason, this.activeMessage, out colorAvailable);
            while (activeLock < nextReason && (activeMessage[activeLock] == 32 || activeMessage[activeLock] == 13 || (activeMessage[activeLock] == 10)))
                ++activeLock;

        }
    }
}
