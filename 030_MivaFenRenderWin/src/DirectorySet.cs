/*
 * Loads a font program from a stream and answers glyph and encoding queries from what it parsed.
 * UncheckReference drives the load. It reads a clear-text part up to a five-byte marker and scans
 * it for a matrix, a bounding box and an optional code-to-name table. It then decrypts the rest
 * with a running-key cipher and reads from it a byte count, indexed entries and named entries. The
 * token readers share the 1024-byte scratch buffer in previousFont, and the pattern search shares
 * the shift table in timerAvailable, so calls into one instance must not overlap. After loading,
 * CopyActivity and CheckResource map a code to a name and then to decrypted bytes, and
 * AllocateConfig returns indexed entries.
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
    /// Holds the parsed state of one loaded font for the base class's queries; its tables start
    /// with defaults and are filled in by UncheckReference.
    /// </summary>
    internal class DirectorySet : DomainManager
    {
        /// <summary>
        /// Set by CleanImage when the token after the encoding key equals one fixed string; when
        /// true, both default name tables are left unchanged.
        /// </summary>
        private bool managerPosition;
        /// <summary>
        /// Font matrix, replaced only when at least six numbers follow its key; its M11 sets
        /// fontHandle in UncheckReference.
        /// </summary>
        private PdfMatrix filterAvailable;
        /// <summary>
        /// Scratch buffer of 1024 bytes that ConnectRegistry and SelectNode copy each token into,
        /// so a token's bytes must be used before the next read; longer tokens are cut at 1024
        /// bytes.
        /// </summary>
        private byte[] previousFont;
        /// <summary>
        /// Code-to-name table used by CheckResource; CleanImage writes it in step with activeId.
        /// </summary>
        private string[] dataID;
        /// <summary>
        /// Code-to-name table exposed through ExitReference.
        /// </summary>
        private string[] activeId;
        /// <summary>
        /// Number of leading plaintext bytes dropped from each decrypted indexed or named entry; 4
        /// until ViewFunction reads a value.
        /// </summary>
        private int cancelHandle;
        /// <summary>
        /// Bad-character shift table, rebuilt and reused by every RemovePane call.
        /// </summary>
        private int[] timerAvailable;
        /// <summary>
        /// Decrypted indexed entries keyed by the index read in SaveQueue; a repeated index keeps
        /// the last bytes read.
        /// </summary>
        private Dictionary<int, byte[]> logAvailable;
        /// <summary>
        /// Decrypted named entries keyed by name without its leading slash; its count becomes
        /// SplitActivator.
        /// </summary>
        private Dictionary<string, byte[]> managerInstance;
        /// <summary>
        /// Encoding records returned by OpenEmulator; null until UncheckReference runs.
        /// </summary>
        private OtfEncodingRecordTable[] windowMap;

        /// <summary>
        /// Sets defaults only; the matrix, bounding box, entries and encoding records come from
        /// UncheckReference.
        /// </summary>
        internal DirectorySet()
        {
            filterAvailable = new PdfMatrix();
            previousFont = new byte[1024];
            timerAvailable = new int[256];
            cancelHandle = 4;
            logAvailable = new Dictionary<int, byte[]>();
            managerInstance = new Dictionary<string, byte[]>();

            pathPosition = PackageResolver.containerToken;

            // Both name tables start with the same contents, and CleanImage may later overwrite
            // entries in both.
            ClearCondition();
            GenerateIcon();
        }

        internal bool EnablePane
        {
            get { return managerPosition; }
        }

        /// <summary>
        /// Returns the activeId array itself, so callers see later changes made by CleanImage.
        /// </summary>
        internal override string[] ExitReference
        {
            get { return activeId; }
        }

        internal override OtfEncodingRecordTable[] OpenEmulator
        {
            get { return windowMap; }
        }

        /// <summary>
        /// Checks the first 24 bytes for either of two fixed strings and advances the stream by up
        /// to 24 bytes. All 24 buffer bytes are decoded even when fewer were read, so a short
        /// stream is searched with zero bytes in the tail.
        /// </summary>
        internal static bool FindMemory(Stream previousFont)
        {
            byte[] b = new byte[24];
            int read = previousFont.Read(b, 0, b.Length);
            string s = Encoding.UTF8.GetString(b, 0, b.Length);
            return s.IndexOf(PartitionAttribute.ListMethod(44335)) != -1 || s.IndexOf(PartitionAttribute.ListMethod(44356)) != -1;
        }

        /// <summary>
        /// Gives all 256 codes one default name, then assigns separate names to codes 32 to 126 and
        /// to selected codes from 161 to 251. Codes not listed keep the default.
        /// </summary>
        private void ClearCondition()
        {
            activeId = new string[256];
            for(int i = 0; i < activeId.Length; i++)
            {
                activeId[i] = PartitionAttribute.ListMethod(30054);
            }
            activeId[32] = PartitionAttribute.ListMethod(30069);
            activeId[33] = PartitionAttribute.ListMethod(30080);
            activeId[34] = PartitionAttribute.ListMethod(30093);
            activeId[35] = PartitionAttribute.ListMethod(30110);
            activeId[36] = PartitionAttribute.ListMethod(30131);
            activeId[37] = PartitionAttribute.ListMethod(30144);
            activeId[38] = PartitionAttribute.ListMethod(30159);
            activeId[39] = PartitionAttribute.ListMethod(30178);
            activeId[40] = PartitionAttribute.ListMethod(30199);
            activeId[41] = PartitionAttribute.ListMethod(30218);
            activeId[42] = PartitionAttribute.ListMethod(30239);
            activeId[43] = PartitionAttribute.ListMethod(30256);
            activeId[44] = PartitionAttribute.ListMethod(30265);
            activeId[45] = PartitionAttribute.ListMethod(30276);
            activeId[46] = PartitionAttribute.ListMethod(30289);
            activeId[47] = PartitionAttribute.ListMethod(30302);
            activeId[48] = PartitionAttribute.ListMethod(30313);
            activeId[49] = PartitionAttribute.ListMethod(30322);
            activeId[50] = PartitionAttribute.ListMethod(30329);
            activeId[51] = PartitionAttribute.ListMethod(30336);
            activeId[52] = PartitionAttribute.ListMethod(30347);
            activeId[53] = PartitionAttribute.ListMethod(30356);
            activeId[54] = PartitionAttribute.ListMethod(30365);
            activeId[55] = PartitionAttribute.ListMethod(30372);
            activeId[56] = PartitionAttribute.ListMethod(30383);
            activeId[57] = PartitionAttribute.ListMethod(30394);
            activeId[58] = PartitionAttribute.ListMethod(30403);
            activeId[59] = PartitionAttribute.ListMethod(30414);
            activeId[60] = PartitionAttribute.ListMethod(30433);
            activeId[61] = PartitionAttribute.ListMethod(30442);
            activeId[62] = PartitionAttribute.ListMethod(30453);
            activeId[63] = PartitionAttribute.ListMethod(30468);
            activeId[64] = PartitionAttribute.ListMethod(30485);
            activeId[65] = PartitionAttribute.ListMethod(30490);
            activeId[66] = PartitionAttribute.ListMethod(30493);
            activeId[67] = PartitionAttribute.ListMethod(30496);
            activeId[68] = PartitionAttribute.ListMethod(30499);
            activeId[69] = PartitionAttribute.ListMethod(30502);
            activeId[70] = PartitionAttribute.ListMethod(30505);
            activeId[71] = PartitionAttribute.ListMethod(30508);
            activeId[72] = PartitionAttribute.ListMethod(30511);
            activeId[73] = PartitionAttribute.ListMethod(30514);
            activeId[74] = PartitionAttribute.ListMethod(30517);
            activeId[75] = PartitionAttribute.ListMethod(30520);
            activeId[76] = PartitionAttribute.ListMethod(30523);
            activeId[77] = PartitionAttribute.ListMethod(30526);
            activeId[78] = PartitionAttribute.ListMethod(30529);
            activeId[79] = PartitionAttribute.ListMethod(30532);
            activeId[80] = PartitionAttribute.ListMethod(30535);
            activeId[81] = PartitionAttribute.ListMethod(30538);
            activeId[82] = PartitionAttribute.ListMethod(30541);
            activeId[83] = PartitionAttribute.ListMethod(30544);
            activeId[84] = PartitionAttribute.ListMethod(30547);
            activeId[85] = PartitionAttribute.ListMethod(30550);
            activeId[86] = PartitionAttribute.ListMethod(30553);
            activeId[87] = PartitionAttribute.ListMethod(30556);
            activeId[88] = PartitionAttribute.ListMethod(30559);
            activeId[89] = PartitionAttribute.ListMethod(30562);
            activeId[90] = PartitionAttribute.ListMethod(30565);
            activeId[91] = PartitionAttribute.ListMethod(30568);
            activeId[92] = PartitionAttribute.ListMethod(30591);
            activeId[93] = PartitionAttribute.ListMethod(30610);
            activeId[94] = PartitionAttribute.ListMethod(30635);
            activeId[95] = PartitionAttribute.ListMethod(30658);
            activeId[96] = PartitionAttribute.ListMethod(30679);
            activeId[97] = PartitionAttribute.ListMethod(30698);
            activeId[98] = PartitionAttribute.ListMethod(30701);
            activeId[99] = PartitionAttribute.ListMethod(30704);
            activeId[100] = PartitionAttribute.ListMethod(28812);
            activeId[101] = PartitionAttribute.ListMethod(30707);
            activeId[102] = PartitionAttribute.ListMethod(30710);
            activeId[103] = PartitionAttribute.ListMethod(29210);
            activeId[104] = PartitionAttribute.ListMethod(30713);
            activeId[105] = PartitionAttribute.ListMethod(30716);
            activeId[106] = PartitionAttribute.ListMethod(30719);
            activeId[107] = PartitionAttribute.ListMethod(30722);
            activeId[108] = PartitionAttribute.ListMethod(30725);
            activeId[109] = PartitionAttribute.ListMethod(30728);
            activeId[110] = PartitionAttribute.ListMethod(30731);
            activeId[111] = PartitionAttribute.ListMethod(30734);
            activeId[112] = PartitionAttribute.ListMethod(30737);
            activeId[113] = PartitionAttribute.ListMethod(30740);
            activeId[114] = PartitionAttribute.ListMethod(30743);
            activeId[115] = PartitionAttribute.ListMethod(30746);
            activeId[116] = PartitionAttribute.ListMethod(30749);
            activeId[117] = PartitionAttribute.ListMethod(30752);
            activeId[118] = PartitionAttribute.ListMethod(30755);
            activeId[119] = PartitionAttribute.ListMethod(30758);
            activeId[120] = PartitionAttribute.ListMethod(30761);
            activeId[121] = PartitionAttribute.ListMethod(30764);
            activeId[122] = PartitionAttribute.ListMethod(30767);
            activeId[123] = PartitionAttribute.ListMethod(30770);
            activeId[124] = PartitionAttribute.ListMethod(30789);
            activeId[125] = PartitionAttribute.ListMethod(30796);
            activeId[126] = PartitionAttribute.ListMethod(30817);
            activeId[161] = PartitionAttribute.ListMethod(30838);
            activeId[162] = PartitionAttribute.ListMethod(30859);
            activeId[163] = PartitionAttribute.ListMethod(30868);
            activeId[164] = PartitionAttribute.ListMethod(30885);
            activeId[165] = PartitionAttribute.ListMethod(30902);
            activeId[166] = PartitionAttribute.ListMethod(30909);
            activeId[167] = PartitionAttribute.ListMethod(30922);
            activeId[168] = PartitionAttribute.ListMethod(44385);
            activeId[169] = PartitionAttribute.ListMethod(30954);
            activeId[170] = PartitionAttribute.ListMethod(30977);
            activeId[171] = PartitionAttribute.ListMethod(31002);
            activeId[172] = PartitionAttribute.ListMethod(31029);
            activeId[173] = PartitionAttribute.ListMethod(31056);
            activeId[174] = PartitionAttribute.ListMethod(31085);
            activeId[175] = PartitionAttribute.ListMethod(31090);
            activeId[177] = PartitionAttribute.ListMethod(31095);
            activeId[178] = PartitionAttribute.ListMethod(31108);
            activeId[179] = PartitionAttribute.ListMethod(31121);
            activeId[180] = PartitionAttribute.ListMethod(31140);
            activeId[182] = PartitionAttribute.ListMethod(31169);
            activeId[183] = PartitionAttribute.ListMethod(31188);
            activeId[184] = PartitionAttribute.ListMethod(31201);
            activeId[185] = PartitionAttribute.ListMethod(31230);
            activeId[186] = PartitionAttribute.ListMethod(31255);
            activeId[187] = PartitionAttribute.ListMethod(31282);
            activeId[188] = PartitionAttribute.ListMethod(31311);
            activeId[189] = PartitionAttribute.ListMethod(31328);
            activeId[191] = PartitionAttribute.ListMethod(31351);
            activeId[193] = PartitionAttribute.ListMethod(31376);
            activeId[194] = PartitionAttribute.ListMethod(31387);
            activeId[195] = PartitionAttribute.ListMethod(31398);
            activeId[196] = PartitionAttribute.ListMethod(31419);
            activeId[197] = PartitionAttribute.ListMethod(31430);
            activeId[198] = PartitionAttribute.ListMethod(31443);
            activeId[199] = PartitionAttribute.ListMethod(31454);
            activeId[200] = PartitionAttribute.ListMethod(31473);
            activeId[202] = PartitionAttribute.ListMethod(31490);
            activeId[203] = PartitionAttribute.ListMethod(31499);
            activeId[205] = PartitionAttribute.ListMethod(31514);
            activeId[206] = PartitionAttribute.ListMethod(31539);
            activeId[207] = PartitionAttribute.ListMethod(31552);
            activeId[208] = PartitionAttribute.ListMethod(31563);
            activeId[225] = PartitionAttribute.ListMethod(31576);
            activeId[227] = PartitionAttribute.ListMethod(31581);
            activeId[232] = PartitionAttribute.ListMethod(31604);
            activeId[233] = PartitionAttribute.ListMethod(31617);
            activeId[234] = PartitionAttribute.ListMethod(31630);
            activeId[235] = PartitionAttribute.ListMethod(31635);
            activeId[241] = PartitionAttribute.ListMethod(31660);
            activeId[245] = PartitionAttribute.ListMethod(31665);
            activeId[248] = PartitionAttribute.ListMethod(31682);
            activeId[249] = PartitionAttribute.ListMethod(31695);
            activeId[250] = PartitionAttribute.ListMethod(31708);
            activeId[251] = PartitionAttribute.ListMethod(31713);
        }

        /// <summary>
        /// Builds dataID with the same defaults and per-code assignments as ClearCondition, as its
        /// own array, so that CleanImage writes to either table land in separate storage.
        /// </summary>
        private void GenerateIcon()
        {
            dataID = new string[256];
            for(int i = 0; i < dataID.Length; i++)
            {
                dataID[i] = PartitionAttribute.ListMethod(30054);
            }
            dataID[32] = PartitionAttribute.ListMethod(30069);
            dataID[33] = PartitionAttribute.ListMethod(30080);
            dataID[34] = PartitionAttribute.ListMethod(30093);
            dataID[35] = PartitionAttribute.ListMethod(30110);
            dataID[36] = PartitionAttribute.ListMethod(30131);
            dataID[37] = PartitionAttribute.ListMethod(30144);
            dataID[38] = PartitionAttribute.ListMethod(30159);
            dataID[39] = PartitionAttribute.ListMethod(30178);
            dataID[40] = PartitionAttribute.ListMethod(30199);
            dataID[41] = PartitionAttribute.ListMethod(30218);
            dataID[42] = PartitionAttribute.ListMethod(30239);
            dataID[43] = PartitionAttribute.ListMethod(30256);
            dataID[44] = PartitionAttribute.ListMethod(30265);
            dataID[45] = PartitionAttribute.ListMethod(30276);
            dataID[46] = PartitionAttribute.ListMethod(30289);
            dataID[47] = PartitionAttribute.ListMethod(30302);
            dataID[48] = PartitionAttribute.ListMethod(30313);
            dataID[49] = PartitionAttribute.ListMethod(30322);
            dataID[50] = PartitionAttribute.ListMethod(30329);
            dataID[51] = PartitionAttribute.ListMethod(30336);
            dataID[52] = PartitionAttribute.ListMethod(30347);
            dataID[53] = PartitionAttribute.ListMethod(30356);
            dataID[54] = PartitionAttribute.ListMethod(30365);
            dataID[55] = PartitionAttribute.ListMethod(30372);
            dataID[56] = PartitionAttribute.ListMethod(30383);
            dataID[57] = PartitionAttribute.ListMethod(30394);
            dataID[58] = PartitionAttribute.ListMethod(30403);
            dataID[59] = PartitionAttribute.ListMethod(30414);
            dataID[60] = PartitionAttribute.ListMethod(30433);
            dataID[61] = PartitionAttribute.ListMethod(30442);
            dataID[62] = PartitionAttribute.ListMethod(30453);
            dataID[63] = PartitionAttribute.ListMethod(30468);
            dataID[64] = PartitionAttribute.ListMethod(30485);
            dataID[65] = PartitionAttribute.ListMethod(30490);
            dataID[66] = PartitionAttribute.ListMethod(30493);
            dataID[67] = PartitionAttribute.ListMethod(30496);
            dataID[68] = PartitionAttribute.ListMethod(30499);
            dataID[69] = PartitionAttribute.ListMethod(30502);
            dataID[70] = PartitionAttribute.ListMethod(30505);
            dataID[71] = PartitionAttribute.ListMethod(30508);
            dataID[72] = PartitionAttribute.ListMethod(30511);
            dataID[73] = PartitionAttribute.ListMethod(30514);
            dataID[74] = PartitionAttribute.ListMethod(30517);
            dataID[75] = PartitionAttribute.ListMethod(30520);
            dataID[76] = PartitionAttribute.ListMethod(30523);
            dataID[77] = PartitionAttribute.ListMethod(30526);
            dataID[78] = PartitionAttribute.ListMethod(30529);
            dataID[79] = PartitionAttribute.ListMethod(30532);
            dataID[80] = PartitionAttribute.ListMethod(30535);
            dataID[81] = PartitionAttribute.ListMethod(30538);
            dataID[82] = PartitionAttribute.ListMethod(30541);
            dataID[83] = PartitionAttribute.ListMethod(30544);
            dataID[84] = PartitionAttribute.ListMethod(30547);
            dataID[85] = PartitionAttribute.ListMethod(30550);
            dataID[86] = PartitionAttribute.ListMethod(30553);
            dataID[87] = PartitionAttribute.ListMethod(30556);
            dataID[88] = PartitionAttribute.ListMethod(30559);
            dataID[89] = PartitionAttribute.ListMethod(30562);
            dataID[90] = PartitionAttribute.ListMethod(30565);
            dataID[91] = PartitionAttribute.ListMethod(30568);
            dataID[92] = PartitionAttribute.ListMethod(30591);
            dataID[93] = PartitionAttribute.ListMethod(30610);
            dataID[94] = PartitionAttribute.ListMethod(30635);
            dataID[95] = PartitionAttribute.ListMethod(30658);
            dataID[96] = PartitionAttribute.ListMethod(30679);
            dataID[97] = PartitionAttribute.ListMethod(30698);
            dataID[98] = PartitionAttribute.ListMethod(30701);
            dataID[99] = PartitionAttribute.ListMethod(30704);
            dataID[100] = PartitionAttribute.ListMethod(28812);
            dataID[101] = PartitionAttribute.ListMethod(30707);
            dataID[102] = PartitionAttribute.ListMethod(30710);
            dataID[103] = PartitionAttribute.ListMethod(29210);
            dataID[104] = PartitionAttribute.ListMethod(30713);
            dataID[105] = PartitionAttribute.ListMethod(30716);
            dataID[106] = PartitionAttribute.ListMethod(30719);
            dataID[107] = PartitionAttribute.ListMethod(30722);
            dataID[108] = PartitionAttribute.ListMethod(30725);
            dataID[109] = PartitionAttribute.ListMethod(30728);
            dataID[110] = PartitionAttribute.ListMethod(30731);
            dataID[111] = PartitionAttribute.ListMethod(30734);
            dataID[112] = PartitionAttribute.ListMethod(30737);
            dataID[113] = PartitionAttribute.ListMethod(30740);
            dataID[114] = PartitionAttribute.ListMethod(30743);
            dataID[115] = PartitionAttribute.ListMethod(30746);
            dataID[116] = PartitionAttribute.ListMethod(30749);
            dataID[117] = PartitionAttribute.ListMethod(30752);
            dataID[118] = PartitionAttribute.ListMethod(30755);
            dataID[119] = PartitionAttribute.ListMethod(30758);
            dataID[120] = PartitionAttribute.ListMethod(30761);
            dataID[121] = PartitionAttribute.ListMethod(30764);
            dataID[122] = PartitionAttribute.ListMethod(30767);
            dataID[123] = PartitionAttribute.ListMethod(30770);
            dataID[124] = PartitionAttribute.ListMethod(30789);
            dataID[125] = PartitionAttribute.ListMethod(30796);
            dataID[126] = PartitionAttribute.ListMethod(30817);
            dataID[161] = PartitionAttribute.ListMethod(30838);
            dataID[162] = PartitionAttribute.ListMethod(30859);
            dataID[163] = PartitionAttribute.ListMethod(30868);
            dataID[164] = PartitionAttribute.ListMethod(30885);
            dataID[165] = PartitionAttribute.ListMethod(30902);
            dataID[166] = PartitionAttribute.ListMethod(30909);
            dataID[167] = PartitionAttribute.ListMethod(30922);
            dataID[168] = PartitionAttribute.ListMethod(44385);
            dataID[169] = PartitionAttribute.ListMethod(30954);
            dataID[170] = PartitionAttribute.ListMethod(30977);
            dataID[171] = PartitionAttribute.ListMethod(31002);
            dataID[172] = PartitionAttribute.ListMethod(31029);
            dataID[173] = PartitionAttribute.ListMethod(31056);
            dataID[174] = PartitionAttribute.ListMethod(31085);
            dataID[175] = PartitionAttribute.ListMethod(31090);
            dataID[177] = PartitionAttribute.ListMethod(31095);
            dataID[178] = PartitionAttribute.ListMethod(31108);
            dataID[179] = PartitionAttribute.ListMethod(31121);
            dataID[180] = PartitionAttribute.ListMethod(31140);
            dataID[182] = PartitionAttribute.ListMethod(31169);
            dataID[183] = PartitionAttribute.ListMethod(31188);
            dataID[184] = PartitionAttribute.ListMethod(31201);
            dataID[185] = PartitionAttribute.ListMethod(31230);
            dataID[186] = PartitionAttribute.ListMethod(31255);
            dataID[187] = PartitionAttribute.ListMethod(31282);
            dataID[188] = PartitionAttribute.ListMethod(31311);
            dataID[189] = PartitionAttribute.ListMethod(31328);
            dataID[191] = PartitionAttribute.ListMethod(31351);
            dataID[193] = PartitionAttribute.ListMethod(31376);
            dataID[194] = PartitionAttribute.ListMethod(31387);
            dataID[195] = PartitionAttribute.ListMethod(31398);
            dataID[196] = PartitionAttribute.ListMethod(31419);
            dataID[197] = PartitionAttribute.ListMethod(31430);
            dataID[198] = PartitionAttribute.ListMethod(31443);
            dataID[199] = PartitionAttribute.ListMethod(31454);
            dataID[200] = PartitionAttribute.ListMethod(31473);
            dataID[202] = PartitionAttribute.ListMethod(31490);
            dataID[203] = PartitionAttribute.ListMethod(31499);
            dataID[205] = PartitionAttribute.ListMethod(31514);
            dataID[206] = PartitionAttribute.ListMethod(31539);
            dataID[207] = PartitionAttribute.ListMethod(31552);
            dataID[208] = PartitionAttribute.ListMethod(31563);
            dataID[225] = PartitionAttribute.ListMethod(31576);
            dataID[227] = PartitionAttribute.ListMethod(31581);
            dataID[232] = PartitionAttribute.ListMethod(31604);
            dataID[233] = PartitionAttribute.ListMethod(31617);
            dataID[234] = PartitionAttribute.ListMethod(31630);
            dataID[235] = PartitionAttribute.ListMethod(31635);
            dataID[241] = PartitionAttribute.ListMethod(31660);
            dataID[245] = PartitionAttribute.ListMethod(31665);
            dataID[248] = PartitionAttribute.ListMethod(31682);
            dataID[249] = PartitionAttribute.ListMethod(31695);
            dataID[250] = PartitionAttribute.ListMethod(31708);
            dataID[251] = PartitionAttribute.ListMethod(31713);
        }

        /// <summary>
        /// Maps a character code to itself, with no remapping.
        /// </summary>
        internal override int InsertServer(int previousFont)
        {
            return previousFont;
        }

        /// <summary>
        /// Hands glyph construction to a new XmlFileConverter bound to this instance, made for each
        /// call and given the code and the target path.
        /// </summary>
        protected override GlyphDefinition OrderRegistry(int previousFont, double containerToken, ExtensibleGraphicPath reasonSet)
        {
            XmlFileConverter gd = new XmlFileConverter(this);
            return gd.CopyTextFile(previousFont, reasonSet);
        }

        /// <summary>
        /// Linear search of the inherited session table for an exact name, where the first match
        /// wins. An unknown name returns 0, the same result as a match at index 0.
        /// </summary>
        internal override int PrintFile(string previousFont)
        {
            int code = 0;
            for(int i = 0; i < session.Length; i++)
            {
                if(session[i] == previousFont)
                {
                    code = i;
                    break;
                }
            }
            return code;
        }

        /// <summary>
        /// Two-step lookup that goes from code to name through session, then from name to decrypted
        /// bytes. Returns null for codes outside 0 to 255, for a null name, or for a name with no
        /// entry.
        /// </summary>
        internal byte[] CopyActivity(int previousFont)
        {
            byte[] ret = null;
            if(previousFont >= 0 && previousFont < 256)
            {
                string s = session[previousFont];
                if(s != null)
                {
                    bool b = managerInstance.TryGetValue(s, out ret);
                }
            }
            return ret;
        }

        /// <summary>
        /// Works like CopyActivity but resolves the name through dataID, which CleanImage may have
        /// filled from the font's own table.
        /// </summary>
        internal byte[] CheckResource(int previousFont)
        {
            byte[] ret = null;
            if(previousFont >= 0 && previousFont < 256)
            {
                string s = dataID[previousFont];
                if(s != null)
                {
                    bool b = managerInstance.TryGetValue(s, out ret);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the decrypted indexed entry stored by SaveQueue, or null when that index was
        /// never read.
        /// </summary>
        internal byte[] AllocateConfig(int previousFont)
        {
            byte[] ret = null;
            bool b = logAvailable.TryGetValue(previousFont, out ret);
            return ret;
        }

        /// <summary>
        /// Loads a font in a fixed order: clear-text part, encrypted part, decryption, header
        /// parse, then the entry parsers.
        /// </summary>
        internal void UncheckReference(Stream previousFont)
        {
            byte[] t = new byte[16384];
            // Reads the clear-text part up to the marker matched by ResolveRegistry. s1index is
            // the position of the marker's last byte, or 16384 if no match was found, and it
            // bounds the header search.
            int s1index = ResolveRegistry(previousFont, t);

            byte[] s1 = new byte[256000];
            // Skips whitespace, then reads the rest of the stream into a buffer of 256000 bytes;
            // only the first s1end bytes hold stream data.
            int s1end = DisableReference(previousFont, s1);

            int s1start = 0;

            // pfb.
            if(s1[0] == 0x80)
            {
                // A segment header is one 0x80 marker byte, one type byte and a four-byte length,
                // so for types 1 and 2 the payload starts at offset 6.
                if(s1[1] == 0x01 || s1[1] == 0x02)
                {
                    // Section/data size.
                    s1start = 6;
                }
            }

            // Decrypts with initial key 55665 and drops the first four plaintext bytes. The result
            // is sized exactly, so s1end becomes its length. For example, a start of 0 and 1000
            // bytes gives 996.
            s1 = ShowQueue(s1, s1start, s1end, 55665, 4);
            s1end = s1.Length;

            // The header parse runs on the clear-text buffer. ViewFunction must run before
            // DisconnectDeployment and RebuildOptions, because both decrypt using cancelHandle as
            // the count of bytes to drop.
            CleanImage(t, s1index);
            ViewFunction(s1, s1end);
            DisconnectDeployment(s1, s1end);
            RebuildOptions(s1, s1end);

            // SplitActivator is the number of distinct entry names stored.
            SplitActivator = managerInstance.Count;

            if(filterAvailable == null)
            {
                fontHandle = 1000;
            }
            else
            {
                // Units per em are rounded from the matrix scale. An M11 of 0.001 gives 1/0.001 +
                // 0.5 = 1000.5, which truncates to 1000.
                fontHandle = (ushort)((1.0 / filterAvailable.M11) + 0.5);
            }

            // Publishes a single encoding record with platform 3 and encoding 1, the OpenType cmap
            // pair for Windows Unicode. The same record is also stored as timerHeader.
            windowMap = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable a = new OtfEncodingRecordTable();
            a.PlatformID = (ushort)3;
            a.EncodingID = (ushort)1;
            a.Encoding = PdfFontEncoding.Utf16;
            windowMap[0] = a;

            timerHeader = a;
        }

        /// <summary>
        /// Reads bytes one at a time until the byte just read is a 'c' (99) and it and the bytes
        /// before it equal a fixed five-character string, compared backwards. Returns the index of
        /// that 'c', or the buffer length when no match occurs. ReadByte's -1 at end of stream is
        /// stored as 255.
        /// </summary>
        private int ResolveRegistry(Stream previousFont, byte[] containerToken)
        {
            int i = 0;
            while(i < containerToken.Length)
            {
                containerToken[i] = (byte)previousFont.ReadByte();
                // 'c'.
                if(containerToken[i] == 99)
                {
                    string b = PartitionAttribute.ListMethod(44404);
                    int j = 4;
                    int i2 = i;
                    bool c = true;
                    while(i2 >= 0 && j >= 0)
                    {
                        if(containerToken[i2] != b[j])
                        {
                            c = false;
                            break;
                        }
                        i2--;
                        j--;
                    }
                    // Rejects the match when the start of the buffer was reached while j was still
                    // above 0.
                    if(j > 0)
                    {
                        c = false;
                    }
                    if(c)
                    {
                        break;
                    }
                }
                i++;
            }
            return i;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then steps back one byte so the first other byte is kept. It
        /// then reads the rest of the stream, capped at the buffer length, and returns the count
        /// read. The stream must support Position and Length.
        /// </summary>
        private int DisableReference(Stream previousFont, byte[] containerToken)
        {
            int i = previousFont.ReadByte();
            while(i == 0x20 || i == 0x0A || i == 0x0D)
            {
                i = previousFont.ReadByte();
            }
            previousFont.Position = previousFont.Position - 1;
            int j = (int)(previousFont.Length - previousFont.Position);
            return previousFont.Read(containerToken, 0, Math.Min(j, containerToken.Length));
        }

        /// <summary>
        /// Running-key decryption of count bytes from containerToken. Each output byte is the input
        /// byte XOR bits 8 to 15 of r, and r then advances from the input byte, so each byte's key
        /// depends on all earlier input bytes. The first sessionSet plaintext bytes are dropped,
        /// and a negative sessionSet copies the bytes unchanged.
        /// </summary>
        private byte[] ShowQueue(byte[] previousFont, int containerToken, int reasonSet, int idInitialized, int sessionSet)
        {
            byte[] ret = null;
            int count = 0;
            // count is reasonSet clamped to the bytes left after the start; an invalid start or a
            // non-positive length gives count 0 and an empty result.
            if(containerToken >= 0 && containerToken < previousFont.Length && reasonSet > 0)
            {
                count = Math.Min(reasonSet, previousFont.Length - containerToken);
            }
            if(sessionSet >= 0)
            {
                // For example, count 10 with sessionSet 4 gives a 6-byte result, and a count below
                // sessionSet gives an empty array. The dropped bytes still advance r.
                ret = new byte[Math.Max(0, count - sessionSet)];
                int c1 = 52845;
                int c2 = 22719;
                long r = idInitialized;

                for(int j = containerToken; j < containerToken + count; j++)
                {
                    if((j - containerToken) >= sessionSet)
                    {
                        ret[j - containerToken - sessionSet] = (byte)(previousFont[j] ^ (r >> 8));
                    }
                    // r is a long and the product overflows after a few steps. Default unchecked
                    // wraparound keeps the low 16 bits exact, and only bits 8 to 15 are ever used.
                    r = ((previousFont[j] + r) * c1) + c2;
                }
            }
            else
            {
                ret = new byte[count];
                if(count > 0)
                {
                    Buffer.BlockCopy(previousFont, containerToken, ret, 0, count);
                }
            }
            return ret;
        }

        /// <summary>
        /// Advances position by count but never past end, and a non-positive count leaves it
        /// unchanged. Adding as long keeps the sum from overflowing int before the clamp.
        /// </summary>
        private static int SkipData(int position, int count, int end)
        {
            if(count <= 0)
            {
                return position;
            }
            return (int)Math.Min((long)position + count, end);
        }

        /// <summary>
        /// Boyer-Moore-Horspool style search for the pattern, always over the whole array from
        /// index 0 to its length. Returns the start index of the first match, or -1.
        /// </summary>
        private int RemovePane(byte[] previousFont, int containerToken, int reasonSet, string idInitialized)
        {
            // In the shift table every byte shifts by the pattern length, and each pattern
            // character shifts by its distance from the pattern's end, with the last occurrence
            // winning. For pattern "ab", 'a' gets 1 and 'b' gets 0.
            for(int i = 0; i < 256; i++)
            {
                timerAvailable[i] = idInitialized.Length;
            }
            for(int i = 1; i <= idInitialized.Length; i++)
            {
                timerAvailable[idInitialized[i - 1]] = idInitialized.Length - i;
            }
            int searchStart = idInitialized.Length;
            int textStop = previousFont.Length;
            if(textStop < searchStart)
            {
                return -1;
            }

            // k and j are one-based positions in text and pattern. Matching runs right to left,
            // and a full match leaves j at 0 and k at the match start. For example, "ab" in "xab"
            // first compares 'a' with 'b', shifts k from 2 to 3, then matches both bytes and
            // returns 1.
            int k = searchStart;
            int j = k;
            do
            {
                if(previousFont[k - 1] == idInitialized[j - 1])
                {
                    k--;
                    j--;
                }
                else
                {
                    // On a mismatch, k moves by the larger of the bad-character shift and the
                    // matched distance plus one, and comparison restarts at the pattern's end.
                    if((searchStart - j + 1) > timerAvailable[previousFont[k - 1]])
                    {
                        k = k + searchStart - j + 1;
                    }
                    else
                    {
                        k = k + timerAvailable[previousFont[k - 1]];
                    }
                    j = searchStart;
                }
            }
            while(j >= 1 && k <= textStop);
            if(k >= textStop)
            {
                return -1;
            }
            return k;
        }

        /// <summary>
        /// Token reader that skips spaces, CR and LF, then copies bytes up to the next such byte,
        /// stopping at reasonSet or when idInitialized is full. sessionSet is the token length (0
        /// at end of input), and the return value is the position just after the token. Tabs count
        /// as token bytes.
        /// </summary>
        private int ConnectRegistry(byte[] previousFont, int containerToken, int reasonSet, byte[] idInitialized, out int sessionSet)
        {
            int i1;
            while(containerToken < reasonSet && (previousFont[containerToken] == 0x20 || previousFont[containerToken] == 0x0D || previousFont[containerToken] == 0x0A))
            {
                containerToken++;
            }
            for(i1 = 0; containerToken < reasonSet && i1 < idInitialized.Length && (previousFont[containerToken] != 0x20 && previousFont[containerToken] != 0x0D && previousFont[containerToken] != 0x0A); i1++)
            {
                idInitialized[i1] = previousFont[containerToken];
                containerToken++;
            }
            sessionSet = i1;
            return containerToken;
        }

        /// <summary>
        /// Reads a token like ConnectRegistry and returns its decimal value in sessionSet, adding
        /// each byte minus '0' times a power of ten from the right. For example, "123" gives 3 + 20
        /// + 100 = 123. Bytes are not checked to be digits, and an empty token gives 0.
        /// </summary>
        private int SelectNode(byte[] previousFont, int containerToken, int reasonSet, byte[] idInitialized, out int sessionSet)
        {
            int i1;
            while(containerToken < reasonSet &&
                (previousFont[containerToken] == 0x20 ||
                previousFont[containerToken] == 0x0D ||
                previousFont[containerToken] == 0x0A))
            {
                containerToken++;
            }
            for(i1 = 0; containerToken < reasonSet && i1 < idInitialized.Length &&
                previousFont[containerToken] != 0x20 &&
                previousFont[containerToken] != 0x0D &&
                previousFont[containerToken] != 0x0A; i1++)
            {
                idInitialized[i1] = previousFont[containerToken];
                containerToken++;
            }
            sessionSet = 0;
            i1--;
            int m = 1;
            for(; i1 >= 0; i1--)
            {
                sessionSet += ((int)idInitialized[i1] - 48) * m;
                m *= 10;
            }
            return containerToken;
        }

        /// <summary>
        /// Reads a bracketed list of numbers. It skips whitespace and an optional opening
        /// character, then parses tokens until one ends with the closing character. For example,
        /// "[0.001 0 0 0.001 0 0]" yields six values, and a token that does not parse adds 0.
        /// </summary>
        private double[] DeployServer(byte[] previousFont, int containerToken, int reasonSet, char idInitialized, char sessionSet)
        {
            List<double> ret = new List<double>();
            while(containerToken < reasonSet && (previousFont[containerToken] == 0x20 ||
                previousFont[containerToken] == 0x0D ||
                previousFont[containerToken] == 0x0A))
            {
                containerToken++;
            }
            if(containerToken < reasonSet)
            {
                if(previousFont[containerToken] == idInitialized)
                {
                    containerToken++;
                }
                bool stopHasBeenMet = false; // Indicates that closing brace has been found.
                double d = 0;
                int count = 0;
                do
                {
                    // Writes into the scratch buffer field, which is named with this. because the
                    // parameter has the same name.
                    containerToken = ConnectRegistry(previousFont, containerToken, reasonSet, this.previousFont, out count);
                    // Stops without adding a value at end of input, so a token that ends exactly
                    // at reasonSet is not added.
                    if(count == 0 || containerToken >= reasonSet)
                    {
                        break;
                    }
                    if(this.previousFont[count - 1] == sessionSet)
                    {
                        // Remove last brace char from string.
                        count--;
                        // A token that was only the closing character, as in "0 ]", ends the list
                        // without adding a value.
                        if(count == 0)
                        {
                            break;
                        }
                        stopHasBeenMet = true;
                    }
                    double.TryParse(Encoding.UTF8.GetString(this.previousFont, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    ret.Add(d);
                }
                while(!stopHasBeenMet);
            }
            return ret.ToArray();
        }

        private bool JoinDeployment(byte[] previousFont, int containerToken, string reasonSet)
        {
            if(containerToken != reasonSet.Length)
            {
                return false;
            }
            for(int i = 0; i < containerToken; i++)
            {
                if(previousFont[i] != reasonSet[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the clear-text part for three keys, each found with RemovePane and its value read
        /// just after the key text. Six numbers set the matrix and four set the bounding box in
        /// address. The third key's value either marks a fixed encoding or starts a code-to-name
        /// table.
        /// </summary>
        private void CleanImage(byte[] previousFont, int containerToken)
        {
            int length = 0; // Length of name in stream.
            int index = 0;

            int nameIndex = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44415));
            if(nameIndex != -1)
            {
                double[] a = DeployServer(previousFont, nameIndex + PartitionAttribute.ListMethod(44415).Length, containerToken, '[', ']');
                // With fewer than six numbers, the matrix from the constructor stays.
                if(a.Length >= 6)
                {
                    filterAvailable = new PdfMatrix(a[0], a[1], a[2], a[3], a[4], a[5]);
                }
            }

            nameIndex = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44438));
            if(nameIndex != -1)
            {
                double[] a = DeployServer(previousFont, nameIndex + PartitionAttribute.ListMethod(44438).Length, containerToken, '[', ']');
                // With fewer than four numbers, address is left unchanged.
                if(a.Length >= 4)
                {
                    address = new BoundingBox(a[0], a[1], a[2], a[3]);
                }
            }

            nameIndex = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44457)); // Encoding key found.
            if(nameIndex != -1)
            {
                // index is the position after the value token, and the table scan continues from
                // there.
                index = ConnectRegistry(previousFont, nameIndex + PartitionAttribute.ListMethod(44457).Length, containerToken, this.previousFont, out length);
                int state = -1;
                int code = 0;
                // If the token equals one fixed string, the default name tables stay; otherwise
                // the token is read as an entry count and the table is scanned.
                managerPosition = JoinDeployment(this.previousFont, length, PartitionAttribute.ListMethod(44476));
                if(!managerPosition)
                {
                    string s;
                    int l = 0;
                    bool v = int.TryParse(Encoding.UTF8.GetString(this.previousFont, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out l);
                    // A count that does not parse or is 0 skips the scan. The count only gates the
                    // scan and does not limit how many pairs are read.
                    if(l > 0)
                    {
                        // State machine over tokens: the marker token used by SaveQueue sets state
                        // 1, then an integer sets state 2 and becomes the code. The next token is
                        // the name, stored without its first character in both tables. For
                        // example, the marker, 65 and /A store "A" at 65. A fixed end token,
                        // checked only outside states 1 and 2, stops the scan, as does end of
                        // input.
                        while(true)
                        {
                            index = ConnectRegistry(previousFont, index, containerToken, this.previousFont, out length);
                            if(length == 0 || index >= containerToken)
                            {
                                break;
                            }
                            if(JoinDeployment(this.previousFont, length, PartitionAttribute.ListMethod(44509)))
                            {
                                state = 1;
                            }
                            else if(state == 1)
                            {
                                if(int.TryParse(Encoding.UTF8.GetString(this.previousFont, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
                                {
                                    state = 2;
                                }
                            }
                            else if(state == 2)
                            {
                                s = Encoding.UTF8.GetString(this.previousFont, 0, length);
                                // Codes outside 0 to 255 are read but not stored.
                                if(code >= 0 && code < activeId.Length && code < dataID.Length)
                                {
                                    activeId[code] = s.Substring(1);
                                    dataID[code] = s.Substring(1);
                                }
                                state = -1;
                            }
                            else if(JoinDeployment(this.previousFont, length, PartitionAttribute.ListMethod(44516)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the integer after a fixed key into cancelHandle, which sets how many leading bytes
        /// each decrypted entry loses. Without the key, 4 stays. A present but non-numeric token
        /// sets it to 0, because int.TryParse writes 0 on failure.
        /// </summary>
        private void ViewFunction(byte[] previousFont, int containerToken)
        {
            int searchStart = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44533));
            if(searchStart == -1)
            {
                return;
            }

            // Skips six bytes past the start of the matched key before reading the value.
            searchStart += 6;
            int length = 0;
            searchStart = ConnectRegistry(previousFont, searchStart, containerToken, this.previousFont, out length);
            if(length > 0)
            {
                bool v = int.TryParse(Encoding.UTF8.GetString(this.previousFont, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out cancelHandle);
            }
        }

        /// <summary>
        /// Reads the indexed entries. After a fixed key it reads the entry count, scans forward to
        /// the first marker token, and steps back so that the first SaveQueue call reads that
        /// marker again. It then calls SaveQueue once per counted entry.
        /// </summary>
        private void DisconnectDeployment(byte[] previousFont, int containerToken)
        {
            int searchStart = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44546));
            if(searchStart == -1)
            {
                return;
            }

            searchStart += 6;
            int length = 0;

            // length here is the entry count, read as a decimal token.
            searchStart = SelectNode(previousFont, searchStart, containerToken, this.previousFont, out length);

            int length2 = 0;
            bool mi = false;
            while(true)
            {
                // Tokens before the first marker are skipped; if no marker appears before the end,
                // no entries are read.
                searchStart = ConnectRegistry(previousFont, searchStart, containerToken, this.previousFont, out length2);
                if(length2 == 0 || searchStart >= containerToken)
                {
                    break;
                }
                mi = JoinDeployment(this.previousFont, length2, PartitionAttribute.ListMethod(44509));
                if(mi)
                {
                    break;
                }
            }
            if(mi)
            {
                // Steps back three bytes, which lands on the start of the marker just read when
                // that marker is three bytes long.
                searchStart = searchStart - 3;

                for(int i = 0; i < length; i++)
                {
                    SaveQueue(previousFont, containerToken, ref searchStart);
                }
            }
        }

        /// <summary>
        /// Parses one indexed entry: marker, index, length, operator, one separator byte, then
        /// length raw bytes. The raw bytes are decrypted with key 4330, dropping cancelHandle
        /// bytes, and stored by index. When the marker, index or length is absent, it returns early
        /// with reasonSet where reading stopped, and the next call continues from there.
        /// </summary>
        private void SaveQueue(byte[] previousFont, int containerToken, ref int reasonSet)
        {
            // 'dup'.
            int length = 0;
            reasonSet = ConnectRegistry(previousFont, reasonSet, containerToken, this.previousFont, out length);
            if(length == 0 || reasonSet >= containerToken)
            {
                return;
            }
            if(!JoinDeployment(this.previousFont, length, PartitionAttribute.ListMethod(44509)))
            {
                return;
            }
            int index = 0;
            reasonSet = SelectNode(previousFont, reasonSet, containerToken, this.previousFont, out index);
            if(index < 0)
            {
                return;
            }

            int dataLength = 0;
            reasonSet = SelectNode(previousFont, reasonSet, containerToken, this.previousFont, out dataLength);
            if(dataLength <= 0)
            {
                return;
            }
            // The operator token before the data is read and discarded, and one more byte is
            // skipped as the single separator before the raw bytes.
            reasonSet = ConnectRegistry(previousFont, reasonSet, containerToken, this.previousFont, out length);
            reasonSet = reasonSet + 1; // RD.

            byte[] d = ShowQueue(previousFont, reasonSet, dataLength, 4330, cancelHandle);
            logAvailable[index] = d;
            // The data is skipped by its declared length rather than by scanning, since the raw
            // bytes may contain whitespace.
            reasonSet = SkipData(reasonSet, dataLength, containerToken);

            // Consumes the rest of the entry's line so the next call starts after it.
            while(reasonSet < containerToken && previousFont[reasonSet] != 0x0A &&
                previousFont[reasonSet] != 0x0D)
            {
                reasonSet = reasonSet + 1;
            }
        }

        /// <summary>
        /// Reads the named entries. After the key it reads the count, moves to the first '/', then
        /// calls TestRegistry once per counted entry; each call leaves the position at the next
        /// name.
        /// </summary>
        private void RebuildOptions(byte[] previousFont, int containerToken)
        {
            // CharStrings.
            int nameIndex = RemovePane(previousFont, 0, containerToken, PartitionAttribute.ListMethod(44559));
            if(nameIndex == -1)
            {
                return;
            }

            // Skips twelve bytes past the start of the matched key before reading the count.
            nameIndex += 12;

            int length = 0;
            nameIndex = SelectNode(previousFont, nameIndex, containerToken, this.previousFont, out length);

            // Anything between the count and the first '/' is passed over.
            for(; nameIndex < containerToken &&
                previousFont[nameIndex] != '/'; nameIndex++)
            {
                // Search for first definition.
            }

            for(int i = 0; i < length; i++)
            {
                TestRegistry(previousFont, containerToken, ref nameIndex);
            }
        }

        /// <summary>
        /// Parses one named entry: slash name, length, operator, one separator byte, then length
        /// raw bytes. The bytes are decrypted with key 4330 and stored under the name without its
        /// slash, and a repeated name keeps the last bytes. If the position is not at a '/', it
        /// does nothing, so every later call in the loop also adds nothing.
        /// </summary>
        private void TestRegistry(byte[] previousFont, int containerToken, ref int reasonSet)
        {
            if((reasonSet >= previousFont.Length) ||
                (previousFont[reasonSet] != '/'))
            {
                return;
            }

            int l = 0;
            // The token begins with the '/' checked above, so Substring(1) always has a character
            // to drop.
            reasonSet = ConnectRegistry(previousFont, reasonSet, containerToken, this.previousFont, out l);
            string h = Encoding.UTF8.GetString(this.previousFont, 0, l);
            h = h.Substring(1); // /dollar.

            int length = 0;
            reasonSet = SelectNode(previousFont, reasonSet, containerToken, this.previousFont, out length);

            reasonSet = ConnectRegistry(previousFont, reasonSet, containerToken, this.previousFont, out l);
            reasonSet = reasonSet + 1; // RD.
            // Decrypts the same way as indexed entries; a length longer than the bytes remaining
            // is clamped by ShowQueue.
            byte[] d = ShowQueue(previousFont, reasonSet, length, 4330, cancelHandle);
            managerInstance[h] = d;
            reasonSet = SkipData(reasonSet, length, containerToken);

            // After skipping the data by length, reads the closing token and the whitespace after
            // it, so reasonSet lands on the next '/'.
            reasonSet = ConnectRegistry(previousFont, reasonSet, containerToken, this.previousFont, out l);
            while(reasonSet < containerToken && (previousFont[reasonSet] == 0x20 ||
                previousFont[reasonSet] == 0x0D ||
                previousFont[reasonSet] == 0x0A))
            {
                reasonSet = reasonSet + 1;
            }
        }
    }
}
