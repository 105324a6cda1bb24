/*
 * Loads a font program made of a readable header followed by a byte-encrypted body, and serves
 * glyph programs and an encoding to the rendering base class. SearchToolbox is the entry point: it
 * splits the stream into header and body, decrypts the body, and reads the header for the matrix,
 * bounding box and any explicit code-to-name entries. It then reads the leading-byte count, the
 * numbered subroutines and the named glyph programs from the body. The token reader, FindPattern
 * and the decryptor share the scratch buffers tokenBuffer and skipTable, so only one load or
 * search may run on an instance at a time. Lookups by code (DeletePane, SortPartition) go through
 * the name tables to the charStrings dictionary, and DetachMenu fetches subroutines by index.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds per-font parse state. The dictionaries and name tables are filled by SearchToolbox and
    /// read by the lookup methods afterwards, so the lookups return null or defaults until a load
    /// has run.
    /// </summary>
    internal class DiskProvider : PathSite
    {
        /// <summary>
        /// Set by ParseFontDictionary when the token after the encoding marker equals the
        /// ShowDomain(44804) string; in that case the default name tables are left as they are.
        /// </summary>
        private bool hasNamedEncoding;
        /// <summary>
        /// Replaced by ParseFontDictionary when six numbers follow the matrix marker; its M11 sets
        /// the units value computed in SearchToolbox.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Scratch space for every token read. Each ReadToken or ReadInteger call overwrites it, so
        /// a token must be used before the next read, and tokens longer than 1024 bytes come back
        /// split into pieces.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// Code-to-name table used by SortPartition. It starts with the same contents as
        /// encodingNames, and ParseFontDictionary writes both tables together.
        /// </summary>
        private string[] baseEncodingNames;
        private string[] encodingNames;
        /// <summary>
        /// Count of plaintext bytes dropped from the front of each decrypted subroutine and glyph
        /// program; defaults to 4 unless the body gives another value.
        /// </summary>
        private int leadingBytes;
        /// <summary>
        /// Shift table for FindPattern, one slot per byte value, rebuilt on every search.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by the index written in the body; a repeated index
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted glyph programs keyed by glyph name with its first character removed; a
        /// repeated name overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        private OtfEncodingRecordTable[] encodingRecords;
        internal DiskProvider()
        {
            fontMatrix = new PdfMatrix();
            tokenBuffer = new byte[1024];
            skipTable = new int[256];
            // Default used when the body has no leading-byte entry.
            leadingBytes = 4;
            subroutines = new Dictionary<int, byte[]>();
            charStrings = new Dictionary<string, byte[]>();
            optionsDisposed = ProjectEventArgs.currentHandler;
            // Both name tables are built before any parsing, so lookups work with the default
            // names even if the font header lists no encoding entries.
            InitializeEncodingNames();
            InitializeBaseEncodingNames();
        }
        /// <summary>
        /// Reports whether the header named a predefined encoding rather than listing code entries.
        /// </summary>
        internal bool SortToolbox
        {
            get
            {
                return hasNamedEncoding;
            }
        }
        /// <summary>
        /// Returns the live encodingNames array, not a copy, so writes by a caller change this
        /// provider's table but leave baseEncodingNames unchanged.
        /// </summary>
        internal override string[] UnregisterDatabase
        {
            get
            {
                return encodingNames;
            }
        }
        /// <summary>
        /// Null until SearchToolbox has run; afterwards it holds the single record built there.
        /// </summary>
        internal override OtfEncodingRecordTable[] DisconnectClient
        {
            get
            {
                return encodingRecords;
            }
        }
        /// <summary>
        /// Detects the format by checking whether either of two marker strings occurs in the first
        /// 24 bytes. The read advances the stream, so a caller that goes on to load from the same
        /// stream has to reposition it first.
        /// </summary>
        internal static bool TestStore(System.IO.Stream stream)
        {
            // A single Read call may fill fewer than 24 bytes; the unfilled bytes stay zero and
            // are decoded along with the rest.
            byte[] header = new byte[24];
            stream.Read(header, 0, header.Length);
            string text = Encoding.UTF8.GetString(header, 0, header.Length);
            // The first marker found returns true at once; otherwise the result depends only on
            // the second marker.
            if (text.IndexOf(MenuItemOptions.ShowDomain(44663)) == -1)
                return !(text.IndexOf(MenuItemOptions.ShowDomain(44684)) == -1);
            return true;
        }
        /// <summary>
        /// Builds the 256-entry code-to-name table exposed through UnregisterDatabase.
        /// </summary>
        private void InitializeEncodingNames()
        {
            encodingNames = new string[256];
            // Every slot first gets the ShowDomain(30907) name, so codes not assigned below, such
            // as 0–31, 127–160 and the gaps above 175, keep that name.
            for (int index = 0; index < encodingNames.Length; index++)
                encodingNames[index] = MenuItemOptions.ShowDomain(30907);
            // Codes 32 through 126 are all assigned; above that only selected codes between 161
            // and 251 get their own names.
            encodingNames[32] = MenuItemOptions.ShowDomain(30922);
            encodingNames[33] = MenuItemOptions.ShowDomain(30933);
            encodingNames[34] = MenuItemOptions.ShowDomain(30946);
            encodingNames[35] = MenuItemOptions.ShowDomain(30963);
            encodingNames[36] = MenuItemOptions.ShowDomain(30984);
            encodingNames[37] = MenuItemOptions.ShowDomain(30997);
            encodingNames[38] = MenuItemOptions.ShowDomain(31012);
            encodingNames[39] = MenuItemOptions.ShowDomain(31031);
            encodingNames[40] = MenuItemOptions.ShowDomain(31052);
            encodingNames[41] = MenuItemOptions.ShowDomain(31071);
            encodingNames[42] = MenuItemOptions.ShowDomain(31092);
            encodingNames[43] = MenuItemOptions.ShowDomain(31109);
            encodingNames[44] = MenuItemOptions.ShowDomain(31118);
            encodingNames[45] = MenuItemOptions.ShowDomain(31129);
            encodingNames[46] = MenuItemOptions.ShowDomain(31142);
            encodingNames[47] = MenuItemOptions.ShowDomain(31155);
            encodingNames[48] = MenuItemOptions.ShowDomain(31166);
            encodingNames[49] = MenuItemOptions.ShowDomain(31175);
            encodingNames[50] = MenuItemOptions.ShowDomain(31182);
            encodingNames[51] = MenuItemOptions.ShowDomain(31189);
            encodingNames[52] = MenuItemOptions.ShowDomain(31200);
            encodingNames[53] = MenuItemOptions.ShowDomain(31209);
            encodingNames[54] = MenuItemOptions.ShowDomain(31218);
            encodingNames[55] = MenuItemOptions.ShowDomain(31225);
            encodingNames[56] = MenuItemOptions.ShowDomain(31236);
            encodingNames[57] = MenuItemOptions.ShowDomain(31247);
            encodingNames[58] = MenuItemOptions.ShowDomain(31256);
            encodingNames[59] = MenuItemOptions.ShowDomain(31267);
            encodingNames[60] = MenuItemOptions.ShowDomain(31286);
            encodingNames[61] = MenuItemOptions.ShowDomain(31295);
            encodingNames[62] = MenuItemOptions.ShowDomain(31306);
            encodingNames[63] = MenuItemOptions.ShowDomain(31321);
            encodingNames[64] = MenuItemOptions.ShowDomain(31338);
            encodingNames[65] = MenuItemOptions.ShowDomain(31343);
            encodingNames[66] = MenuItemOptions.ShowDomain(31346);
            encodingNames[67] = MenuItemOptions.ShowDomain(31349);
            encodingNames[68] = MenuItemOptions.ShowDomain(31352);
            encodingNames[69] = MenuItemOptions.ShowDomain(31355);
            encodingNames[70] = MenuItemOptions.ShowDomain(31358);
            encodingNames[71] = MenuItemOptions.ShowDomain(31361);
            encodingNames[72] = MenuItemOptions.ShowDomain(166);
            encodingNames[73] = MenuItemOptions.ShowDomain(31364);
            encodingNames[74] = MenuItemOptions.ShowDomain(31367);
            encodingNames[75] = MenuItemOptions.ShowDomain(31370);
            encodingNames[76] = MenuItemOptions.ShowDomain(31373);
            encodingNames[77] = MenuItemOptions.ShowDomain(31376);
            encodingNames[78] = MenuItemOptions.ShowDomain(31379);
            encodingNames[79] = MenuItemOptions.ShowDomain(31382);
            encodingNames[80] = MenuItemOptions.ShowDomain(31385);
            encodingNames[81] = MenuItemOptions.ShowDomain(31388);
            encodingNames[82] = MenuItemOptions.ShowDomain(31391);
            encodingNames[83] = MenuItemOptions.ShowDomain(31394);
            encodingNames[84] = MenuItemOptions.ShowDomain(31397);
            encodingNames[85] = MenuItemOptions.ShowDomain(31400);
            encodingNames[86] = MenuItemOptions.ShowDomain(163);
            encodingNames[87] = MenuItemOptions.ShowDomain(31403);
            encodingNames[88] = MenuItemOptions.ShowDomain(31406);
            encodingNames[89] = MenuItemOptions.ShowDomain(31409);
            encodingNames[90] = MenuItemOptions.ShowDomain(31412);
            encodingNames[91] = MenuItemOptions.ShowDomain(31415);
            encodingNames[92] = MenuItemOptions.ShowDomain(31438);
            encodingNames[93] = MenuItemOptions.ShowDomain(31457);
            encodingNames[94] = MenuItemOptions.ShowDomain(31482);
            encodingNames[95] = MenuItemOptions.ShowDomain(31505);
            encodingNames[96] = MenuItemOptions.ShowDomain(31526);
            encodingNames[97] = MenuItemOptions.ShowDomain(31545);
            encodingNames[98] = MenuItemOptions.ShowDomain(31548);
            encodingNames[99] = MenuItemOptions.ShowDomain(31551);
            encodingNames[100] = MenuItemOptions.ShowDomain(31554);
            encodingNames[101] = MenuItemOptions.ShowDomain(31557);
            encodingNames[102] = MenuItemOptions.ShowDomain(31560);
            encodingNames[103] = MenuItemOptions.ShowDomain(31563);
            encodingNames[104] = MenuItemOptions.ShowDomain(31566);
            encodingNames[105] = MenuItemOptions.ShowDomain(31569);
            encodingNames[106] = MenuItemOptions.ShowDomain(31572);
            encodingNames[107] = MenuItemOptions.ShowDomain(31575);
            encodingNames[108] = MenuItemOptions.ShowDomain(31578);
            encodingNames[109] = MenuItemOptions.ShowDomain(31581);
            encodingNames[110] = MenuItemOptions.ShowDomain(31584);
            encodingNames[111] = MenuItemOptions.ShowDomain(31587);
            encodingNames[112] = MenuItemOptions.ShowDomain(31590);
            encodingNames[113] = MenuItemOptions.ShowDomain(31593);
            encodingNames[114] = MenuItemOptions.ShowDomain(31596);
            encodingNames[115] = MenuItemOptions.ShowDomain(31599);
            encodingNames[116] = MenuItemOptions.ShowDomain(31602);
            encodingNames[117] = MenuItemOptions.ShowDomain(31605);
            encodingNames[118] = MenuItemOptions.ShowDomain(31608);
            encodingNames[119] = MenuItemOptions.ShowDomain(31611);
            encodingNames[120] = MenuItemOptions.ShowDomain(31614);
            encodingNames[121] = MenuItemOptions.ShowDomain(31617);
            encodingNames[122] = MenuItemOptions.ShowDomain(31620);
            encodingNames[123] = MenuItemOptions.ShowDomain(31623);
            encodingNames[124] = MenuItemOptions.ShowDomain(31642);
            encodingNames[125] = MenuItemOptions.ShowDomain(31649);
            encodingNames[126] = MenuItemOptions.ShowDomain(31670);
            encodingNames[161] = MenuItemOptions.ShowDomain(31691);
            encodingNames[162] = MenuItemOptions.ShowDomain(31712);
            encodingNames[163] = MenuItemOptions.ShowDomain(31721);
            encodingNames[164] = MenuItemOptions.ShowDomain(31738);
            encodingNames[165] = MenuItemOptions.ShowDomain(31755);
            encodingNames[166] = MenuItemOptions.ShowDomain(31762);
            encodingNames[167] = MenuItemOptions.ShowDomain(31775);
            encodingNames[168] = MenuItemOptions.ShowDomain(44713);
            encodingNames[169] = MenuItemOptions.ShowDomain(31807);
            encodingNames[170] = MenuItemOptions.ShowDomain(31830);
            encodingNames[171] = MenuItemOptions.ShowDomain(31855);
            encodingNames[172] = MenuItemOptions.ShowDomain(31882);
            encodingNames[173] = MenuItemOptions.ShowDomain(31909);
            encodingNames[174] = MenuItemOptions.ShowDomain(31938);
            encodingNames[175] = MenuItemOptions.ShowDomain(31943);
            encodingNames[177] = MenuItemOptions.ShowDomain(31948);
            encodingNames[178] = MenuItemOptions.ShowDomain(31961);
            encodingNames[179] = MenuItemOptions.ShowDomain(31974);
            encodingNames[180] = MenuItemOptions.ShowDomain(31993);
            encodingNames[182] = MenuItemOptions.ShowDomain(32022);
            encodingNames[183] = MenuItemOptions.ShowDomain(32041);
            encodingNames[184] = MenuItemOptions.ShowDomain(32054);
            encodingNames[185] = MenuItemOptions.ShowDomain(32083);
            encodingNames[186] = MenuItemOptions.ShowDomain(32108);
            encodingNames[187] = MenuItemOptions.ShowDomain(32135);
            encodingNames[188] = MenuItemOptions.ShowDomain(32164);
            encodingNames[189] = MenuItemOptions.ShowDomain(32181);
            encodingNames[191] = MenuItemOptions.ShowDomain(32204);
            encodingNames[193] = MenuItemOptions.ShowDomain(32229);
            encodingNames[194] = MenuItemOptions.ShowDomain(32240);
            encodingNames[195] = MenuItemOptions.ShowDomain(32251);
            encodingNames[196] = MenuItemOptions.ShowDomain(32272);
            encodingNames[197] = MenuItemOptions.ShowDomain(32283);
            encodingNames[198] = MenuItemOptions.ShowDomain(32296);
            encodingNames[199] = MenuItemOptions.ShowDomain(32307);
            encodingNames[200] = MenuItemOptions.ShowDomain(32326);
            encodingNames[202] = MenuItemOptions.ShowDomain(32343);
            encodingNames[203] = MenuItemOptions.ShowDomain(32352);
            encodingNames[205] = MenuItemOptions.ShowDomain(32367);
            encodingNames[206] = MenuItemOptions.ShowDomain(32392);
            encodingNames[207] = MenuItemOptions.ShowDomain(32405);
            encodingNames[208] = MenuItemOptions.ShowDomain(32416);
            encodingNames[225] = MenuItemOptions.ShowDomain(32429);
            encodingNames[227] = MenuItemOptions.ShowDomain(32434);
            encodingNames[232] = MenuItemOptions.ShowDomain(32457);
            encodingNames[233] = MenuItemOptions.ShowDomain(32470);
            encodingNames[234] = MenuItemOptions.ShowDomain(32483);
            encodingNames[235] = MenuItemOptions.ShowDomain(32488);
            encodingNames[241] = MenuItemOptions.ShowDomain(32513);
            encodingNames[245] = MenuItemOptions.ShowDomain(32518);
            encodingNames[248] = MenuItemOptions.ShowDomain(32535);
            encodingNames[249] = MenuItemOptions.ShowDomain(32548);
            encodingNames[250] = MenuItemOptions.ShowDomain(32561);
            encodingNames[251] = MenuItemOptions.ShowDomain(32566);
        }
        /// <summary>
        /// Builds the table used by SortPartition. It assigns the same code/string pairs as
        /// InitializeEncodingNames, so both tables start out equal.
        /// </summary>
        private void InitializeBaseEncodingNames()
        {
            baseEncodingNames = new string[256];
            // Gives every slot the default name first, so codes that are not listed below still
            // map to a name.
            for (int index = 0; index < baseEncodingNames.Length; index++)
                baseEncodingNames[index] = MenuItemOptions.ShowDomain(30907);
            baseEncodingNames[32] = MenuItemOptions.ShowDomain(30922);
            baseEncodingNames[33] = MenuItemOptions.ShowDomain(30933);
            baseEncodingNames[34] = MenuItemOptions.ShowDomain(30946);
            baseEncodingNames[35] = MenuItemOptions.ShowDomain(30963);
            baseEncodingNames[36] = MenuItemOptions.ShowDomain(30984);
            baseEncodingNames[37] = MenuItemOptions.ShowDomain(30997);
            baseEncodingNames[38] = MenuItemOptions.ShowDomain(31012);
            baseEncodingNames[39] = MenuItemOptions.ShowDomain(31031);
            baseEncodingNames[40] = MenuItemOptions.ShowDomain(31052);
            baseEncodingNames[41] = MenuItemOptions.ShowDomain(31071);
            baseEncodingNames[42] = MenuItemOptions.ShowDomain(31092);
            baseEncodingNames[43] = MenuItemOptions.ShowDomain(31109);
            baseEncodingNames[44] = MenuItemOptions.ShowDomain(31118);
            baseEncodingNames[45] = MenuItemOptions.ShowDomain(31129);
            baseEncodingNames[46] = MenuItemOptions.ShowDomain(31142);
            baseEncodingNames[47] = MenuItemOptions.ShowDomain(31155);
            baseEncodingNames[48] = MenuItemOptions.ShowDomain(31166);
            baseEncodingNames[49] = MenuItemOptions.ShowDomain(31175);
            baseEncodingNames[50] = MenuItemOptions.ShowDomain(31182);
            baseEncodingNames[51] = MenuItemOptions.ShowDomain(31189);
            baseEncodingNames[52] = MenuItemOptions.ShowDomain(31200);
            baseEncodingNames[53] = MenuItemOptions.ShowDomain(31209);
            baseEncodingNames[54] = MenuItemOptions.ShowDomain(31218);
            baseEncodingNames[55] = MenuItemOptions.ShowDomain(31225);
            baseEncodingNames[56] = MenuItemOptions.ShowDomain(31236);
            baseEncodingNames[57] = MenuItemOptions.ShowDomain(31247);
            baseEncodingNames[58] = MenuItemOptions.ShowDomain(31256);
            baseEncodingNames[59] = MenuItemOptions.ShowDomain(31267);
            baseEncodingNames[60] = MenuItemOptions.ShowDomain(31286);
            baseEncodingNames[61] = MenuItemOptions.ShowDomain(31295);
            baseEncodingNames[62] = MenuItemOptions.ShowDomain(31306);
            baseEncodingNames[63] = MenuItemOptions.ShowDomain(31321);
            baseEncodingNames[64] = MenuItemOptions.ShowDomain(31338);
            baseEncodingNames[65] = MenuItemOptions.ShowDomain(31343);
            baseEncodingNames[66] = MenuItemOptions.ShowDomain(31346);
            baseEncodingNames[67] = MenuItemOptions.ShowDomain(31349);
            baseEncodingNames[68] = MenuItemOptions.ShowDomain(31352);
            baseEncodingNames[69] = MenuItemOptions.ShowDomain(31355);
            baseEncodingNames[70] = MenuItemOptions.ShowDomain(31358);
            baseEncodingNames[71] = MenuItemOptions.ShowDomain(31361);
            baseEncodingNames[72] = MenuItemOptions.ShowDomain(166);
            baseEncodingNames[73] = MenuItemOptions.ShowDomain(31364);
            baseEncodingNames[74] = MenuItemOptions.ShowDomain(31367);
            baseEncodingNames[75] = MenuItemOptions.ShowDomain(31370);
            baseEncodingNames[76] = MenuItemOptions.ShowDomain(31373);
            baseEncodingNames[77] = MenuItemOptions.ShowDomain(31376);
            baseEncodingNames[78] = MenuItemOptions.ShowDomain(31379);
            baseEncodingNames[79] = MenuItemOptions.ShowDomain(31382);
            baseEncodingNames[80] = MenuItemOptions.ShowDomain(31385);
            baseEncodingNames[81] = MenuItemOptions.ShowDomain(31388);
            baseEncodingNames[82] = MenuItemOptions.ShowDomain(31391);
            baseEncodingNames[83] = MenuItemOptions.ShowDomain(31394);
            baseEncodingNames[84] = MenuItemOptions.ShowDomain(31397);
            baseEncodingNames[85] = MenuItemOptions.ShowDomain(31400);
            baseEncodingNames[86] = MenuItemOptions.ShowDomain(163);
            baseEncodingNames[87] = MenuItemOptions.ShowDomain(31403);
            baseEncodingNames[88] = MenuItemOptions.ShowDomain(31406);
            baseEncodingNames[89] = MenuItemOptions.ShowDomain(31409);
            baseEncodingNames[90] = MenuItemOptions.ShowDomain(31412);
            baseEncodingNames[91] = MenuItemOptions.ShowDomain(31415);
            baseEncodingNames[92] = MenuItemOptions.ShowDomain(31438);
            baseEncodingNames[93] = MenuItemOptions.ShowDomain(31457);
            baseEncodingNames[94] = MenuItemOptions.ShowDomain(31482);
            baseEncodingNames[95] = MenuItemOptions.ShowDomain(31505);
            baseEncodingNames[96] = MenuItemOptions.ShowDomain(31526);
            baseEncodingNames[97] = MenuItemOptions.ShowDomain(31545);
            baseEncodingNames[98] = MenuItemOptions.ShowDomain(31548);
            baseEncodingNames[99] = MenuItemOptions.ShowDomain(31551);
            baseEncodingNames[100] = MenuItemOptions.ShowDomain(31554);
            baseEncodingNames[101] = MenuItemOptions.ShowDomain(31557);
            baseEncodingNames[102] = MenuItemOptions.ShowDomain(31560);
            baseEncodingNames[103] = MenuItemOptions.ShowDomain(31563);
            baseEncodingNames[104] = MenuItemOptions.ShowDomain(31566);
            baseEncodingNames[105] = MenuItemOptions.ShowDomain(31569);
            baseEncodingNames[106] = MenuItemOptions.ShowDomain(31572);
            baseEncodingNames[107] = MenuItemOptions.ShowDomain(31575);
            baseEncodingNames[108] = MenuItemOptions.ShowDomain(31578);
            baseEncodingNames[109] = MenuItemOptions.ShowDomain(31581);
            baseEncodingNames[110] = MenuItemOptions.ShowDomain(31584);
            baseEncodingNames[111] = MenuItemOptions.ShowDomain(31587);
            baseEncodingNames[112] = MenuItemOptions.ShowDomain(31590);
            baseEncodingNames[113] = MenuItemOptions.ShowDomain(31593);
            baseEncodingNames[114] = MenuItemOptions.ShowDomain(31596);
            baseEncodingNames[115] = MenuItemOptions.ShowDomain(31599);
            baseEncodingNames[116] = MenuItemOptions.ShowDomain(31602);
            baseEncodingNames[117] = MenuItemOptions.ShowDomain(31605);
            baseEncodingNames[118] = MenuItemOptions.ShowDomain(31608);
            baseEncodingNames[119] = MenuItemOptions.ShowDomain(31611);
            baseEncodingNames[120] = MenuItemOptions.ShowDomain(31614);
            baseEncodingNames[121] = MenuItemOptions.ShowDomain(31617);
            baseEncodingNames[122] = MenuItemOptions.ShowDomain(31620);
            baseEncodingNames[123] = MenuItemOptions.ShowDomain(31623);
            baseEncodingNames[124] = MenuItemOptions.ShowDomain(31642);
            baseEncodingNames[125] = MenuItemOptions.ShowDomain(31649);
            baseEncodingNames[126] = MenuItemOptions.ShowDomain(31670);
            baseEncodingNames[161] = MenuItemOptions.ShowDomain(31691);
            baseEncodingNames[162] = MenuItemOptions.ShowDomain(31712);
            baseEncodingNames[163] = MenuItemOptions.ShowDomain(31721);
            baseEncodingNames[164] = MenuItemOptions.ShowDomain(31738);
            baseEncodingNames[165] = MenuItemOptions.ShowDomain(31755);
            baseEncodingNames[166] = MenuItemOptions.ShowDomain(31762);
            baseEncodingNames[167] = MenuItemOptions.ShowDomain(31775);
            baseEncodingNames[168] = MenuItemOptions.ShowDomain(44713);
            baseEncodingNames[169] = MenuItemOptions.ShowDomain(31807);
            baseEncodingNames[170] = MenuItemOptions.ShowDomain(31830);
            baseEncodingNames[171] = MenuItemOptions.ShowDomain(31855);
            baseEncodingNames[172] = MenuItemOptions.ShowDomain(31882);
            baseEncodingNames[173] = MenuItemOptions.ShowDomain(31909);
            baseEncodingNames[174] = MenuItemOptions.ShowDomain(31938);
            baseEncodingNames[175] = MenuItemOptions.ShowDomain(31943);
            baseEncodingNames[177] = MenuItemOptions.ShowDomain(31948);
            baseEncodingNames[178] = MenuItemOptions.ShowDomain(31961);
            baseEncodingNames[179] = MenuItemOptions.ShowDomain(31974);
            baseEncodingNames[180] = MenuItemOptions.ShowDomain(31993);
            baseEncodingNames[182] = MenuItemOptions.ShowDomain(32022);
            baseEncodingNames[183] = MenuItemOptions.ShowDomain(32041);
            baseEncodingNames[184] = MenuItemOptions.ShowDomain(32054);
            baseEncodingNames[185] = MenuItemOptions.ShowDomain(32083);
            baseEncodingNames[186] = MenuItemOptions.ShowDomain(32108);
            baseEncodingNames[187] = MenuItemOptions.ShowDomain(32135);
            baseEncodingNames[188] = MenuItemOptions.ShowDomain(32164);
            baseEncodingNames[189] = MenuItemOptions.ShowDomain(32181);
            baseEncodingNames[191] = MenuItemOptions.ShowDomain(32204);
            baseEncodingNames[193] = MenuItemOptions.ShowDomain(32229);
            baseEncodingNames[194] = MenuItemOptions.ShowDomain(32240);
            baseEncodingNames[195] = MenuItemOptions.ShowDomain(32251);
            baseEncodingNames[196] = MenuItemOptions.ShowDomain(32272);
            baseEncodingNames[197] = MenuItemOptions.ShowDomain(32283);
            baseEncodingNames[198] = MenuItemOptions.ShowDomain(32296);
            baseEncodingNames[199] = MenuItemOptions.ShowDomain(32307);
            baseEncodingNames[200] = MenuItemOptions.ShowDomain(32326);
            baseEncodingNames[202] = MenuItemOptions.ShowDomain(32343);
            baseEncodingNames[203] = MenuItemOptions.ShowDomain(32352);
            baseEncodingNames[205] = MenuItemOptions.ShowDomain(32367);
            baseEncodingNames[206] = MenuItemOptions.ShowDomain(32392);
            baseEncodingNames[207] = MenuItemOptions.ShowDomain(32405);
            baseEncodingNames[208] = MenuItemOptions.ShowDomain(32416);
            baseEncodingNames[225] = MenuItemOptions.ShowDomain(32429);
            baseEncodingNames[227] = MenuItemOptions.ShowDomain(32434);
            baseEncodingNames[232] = MenuItemOptions.ShowDomain(32457);
            baseEncodingNames[233] = MenuItemOptions.ShowDomain(32470);
            baseEncodingNames[234] = MenuItemOptions.ShowDomain(32483);
            baseEncodingNames[235] = MenuItemOptions.ShowDomain(32488);
            baseEncodingNames[241] = MenuItemOptions.ShowDomain(32513);
            baseEncodingNames[245] = MenuItemOptions.ShowDomain(32518);
            baseEncodingNames[248] = MenuItemOptions.ShowDomain(32535);
            baseEncodingNames[249] = MenuItemOptions.ShowDomain(32548);
            baseEncodingNames[250] = MenuItemOptions.ShowDomain(32561);
            baseEncodingNames[251] = MenuItemOptions.ShowDomain(32566);
        }
        /// <summary>
        /// Maps a character code to a glyph code as the identity, so code 65 stays 65.
        /// </summary>
        internal override int PrintPage(int code)
        {
            return code;
        }
        /// <summary>
        /// Creates a new ControlEditor over this provider on each call and returns its FindCommand
        /// result for the glyph code and output path.
        /// </summary>
        protected override GlyphDefinition UpdateMethod(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            ControlEditor editor = new ControlEditor(this);
            return editor.FindCommand(glyphCode, path);
        }
        /// <summary>
        /// Finds a glyph name by linear search of the inherited captionSet and returns the first
        /// matching index. A name that is absent also gives 0, which cannot be told apart from a
        /// match at index 0.
        /// </summary>
        internal override int CleanDisk(string glyphName)
        {
            int result = 0;
            for (int index = 0; index < captionSet.Length; index++)
            {
                if (captionSet[index] == glyphName)
                {
                    result = index;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Looks up the glyph program for a code through captionSet. Codes outside 0–255 or past
        /// the end of captionSet, null names and names without a program all give null.
        /// </summary>
        internal byte[] DeletePane(int code)
        {
            byte[] data = null;
            // The three bounds are checked in this order so that the captionSet access cannot
            // throw.
            if (code >= 0 && code < 256 && code < captionSet.Length)
            {
                string name = captionSet[code];
                if (name != null)
                    charStrings.TryGetValue(name, out data);
            }
            return data;
        }
        /// <summary>
        /// Same lookup as DeletePane but through baseEncodingNames. A code left at the default name
        /// returns a program only if charStrings holds one under that default name.
        /// </summary>
        internal byte[] SortPartition(int code)
        {
            byte[] data = null;
            if (code >= 0 && code < baseEncodingNames.Length)
            {
                string name = baseEncodingNames[code];
                if (name != null)
                    charStrings.TryGetValue(name, out data);
            }
            return data;
        }
        /// <summary>
        /// Returns the decrypted subroutine stored under this index, or null if the body did not
        /// define it.
        /// </summary>
        internal byte[] DetachMenu(int index)
        {
            byte[] data = null;
            subroutines.TryGetValue(index, out data);
            return data;
        }
        /// <summary>
        /// Loads a font from a stream positioned at its start. It reads the header up to the
        /// marker, reads the rest into a buffer, decrypts that buffer, and then fills the name
        /// tables, matrix, box, subroutines and glyph programs. The order matters:
        /// ParseLeadingBytes must run before the subroutine and glyph parsers, because they use
        /// leadingBytes when decrypting each entry.
        /// </summary>
        internal void SearchToolbox(Stream stream)
        {
            // Fixed-size buffers: at most 16384 header bytes and 256000 body bytes are read, and
            // anything beyond those limits is not seen.
            byte[] clearText = new byte[16384];
            int clearLength = ReadClearText(stream, clearText);
            byte[] encrypted = new byte[256000];
            int encryptedLength = ReadEncryptedData(stream, encrypted);
            int offset = 0;
            // A body that starts with byte 128 followed by 1 or 2 has a six-byte header, and
            // decryption starts after it.
            if (encrypted[0] == 128)
            {
                if (encrypted[1] == 1 || encrypted[1] == 2)
                    offset = 6;
            }
            // Decrypts the whole body with key 55665 and drops the first four plaintext bytes. For
            // example, 1000 bytes read with offset 6 give 994 cipher bytes and 990 plaintext
            // bytes.
            encrypted = Decrypt(encrypted, offset, encryptedLength, 55665, 4);
            // All later parsers use the decrypted length, not the number of bytes read.
            encryptedLength = encrypted.Length;
            ParseFontDictionary(clearText, clearLength);
            ParseLeadingBytes(encrypted, encryptedLength);
            ParseSubroutines(encrypted, encryptedLength);
            ParseCharStrings(encrypted, encryptedLength);
            // The glyph count is the number of distinct names stored, not the count declared in
            // the body.
            JoinPane = charStrings.Count;
            if (fontMatrix == null)
                propStoreCollection = 1000;
            else
                propStoreCollection = (ushort)(1 / fontMatrix.M11 + 0.5);
            // Always publishes one record, platform 3 with encoding 1 and WinAnsi, whatever
            // encoding the header declared; the same record is also stored in logLength.
            encodingRecords = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable record = new OtfEncodingRecordTable();
            record.PlatformID = 3;
            record.EncodingID = 1;
            record.Encoding = PdfFontEncoding.WinAnsiEncoding;
            encodingRecords[0] = record;
            logLength = record;
        }
        /// <summary>
        /// Copies bytes from the stream until the header marker ends or the buffer fills. Each byte
        /// 99 triggers a backward comparison against the first five characters of the
        /// ShowDomain(44732) string.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] buffer)
        {
            int position = 0;
            while (position < buffer.Length)
            {
                int value = stream.ReadByte();
                if (value == -1)
                    break;
                buffer[position] = (byte)value;
                // Only byte 99 can end a match, so the comparison runs only at those positions.
                if (buffer[position] == 99)
                {
                    string marker = MenuItemOptions.ShowDomain(44732);
                    // Compares marker characters 4 down to 0 against the buffer bytes ending at
                    // the current position.
                    int markerIndex = 4;
                    int bufferIndex = position;
                    bool matched = true;
                    while (bufferIndex >= 0 && markerIndex >= 0)
                    {
                        if (buffer[bufferIndex] != marker[markerIndex])
                        {
                            matched = false;
                            break;
                        }
                        bufferIndex--;
                        markerIndex--;
                    }
                    // A backward walk that ran out of buffer before reaching marker index 0 does
                    // not count as a match.
                    if (markerIndex > 0)
                        matched = false;
                    // On a match the loop exits before position is incremented. The returned
                    // length therefore excludes the final matching byte, and the stream is left
                    // just after it.
                    if (matched)
                        break;
                }
                position++;
            }
            return position;
        }
        /// <summary>
        /// Skips spaces, line feeds and carriage returns, then reads the rest of the stream in one
        /// Read call, up to the buffer size.
        /// </summary>
        private int ReadEncryptedData(Stream stream, byte[] buffer)
        {
            int value;
            for (value = stream.ReadByte(); value == 32 || value == 10 || value == 13; value = stream.ReadByte())
            {
            }
            // Steps back one byte so the first non-whitespace byte, already consumed by ReadByte,
            // goes into the buffer. This requires a seekable stream.
            stream.Position--;
            int remaining = (int)(stream.Length - stream.Position);
            // Returns the count that Read reports, which can be less than the remaining length.
            int count = stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
            return count;
        }
        /// <summary>
        /// Decrypts with a running state. Each output byte is the input byte XOR bits 8–15 of the
        /// state, and the state then becomes (cipher byte + state) * 52845 + 22719. The first skip
        /// plaintext bytes are decrypted but not returned. A negative skip copies the bytes
        /// unchanged.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int length, int key, int skip)
        {
            byte[] result = null;
            // An offset outside the array is moved to the end of the array, and the length is then
            // clamped to the bytes that remain, giving an empty result instead of an exception.
            if (offset < 0 || offset > data.Length)
                offset = data.Length;
            length = Math.Max(0, Math.Min(length, data.Length - offset));
            if (skip >= 0)
            {
                // The result drops the skipped bytes. For example, length 10 with skip 4 returns 6
                // bytes, and a length shorter than skip returns an empty array.
                result = new byte[Math.Max(0, length - skip)];
                int multiplier = 52845;
                int increment = 22719;
                // The state is a long and is never masked. Only addition and multiplication change
                // it, so bits 8–15 have the same values they would have with a 16-bit state.
                long state = key;
                for (int index = offset; index < offset + length; index++)
                {
                    // The skipped bytes still advance the state, so every later byte decrypts
                    // correctly.
                    if (index - offset >= skip)
                    {
                        result[index - offset - skip] = (byte)(data[index] ^ state >> 8);
                    }
                    // The update uses the cipher byte, not the plaintext byte, so the state
                    // follows the input stream.
                    state = ((data[index] + state) * multiplier + increment);
                }
            }
            else
            {
                result = new byte[length];
                Buffer.BlockCopy(data, offset, result, 0, length);
            }
            return result;
        }
        /// <summary>
        /// Finds the first occurrence of pattern in data with a bad-character shift table and
        /// returns the 0-based index where the match starts, or -1. The search covers the whole
        /// array from index 0.
        /// </summary>
        private int FindPattern(byte[] data, int start, int end, string pattern)
        {
            int position;
            int index = 0;
            if (data.Length < pattern.Length)
                return -1;
            // Characters that do not occur in the pattern allow a shift of the full pattern
            // length.
            for (; index < 256; index++)
            {
                skipTable[index] = pattern.Length;
            }
            index = 1;
            // Each pattern character gets its distance from the pattern end, and a later
            // occurrence overwrites an earlier one. For "abc", the shifts are a=2, b=1 and c=0,
            // and every other byte gets 3.
            while (index <= pattern.Length)
            {
                skipTable[pattern[index - 1]] = pattern.Length - index;
                index++;
            }
            int patternLength = pattern.Length;
            int dataLength = data.Length;
            // position and index are 1-based cursors that compare from the pattern's last
            // character backwards against the current window.
            position = patternLength;
            index = position;
            do
            {
                // On a matching byte both cursors move left. When index reaches 0, position is the
                // 0-based start of the match.
                if (data[position - 1] == pattern[index - 1])
                {
                    position--;
                    index--;
                }
                else
                {
                    // On a mismatch the window moves right by the larger of the table shift and
                    // the number of characters already compared. This keeps the window moving even
                    // when the table gives 0.
                    if (patternLength - index + 1 > skipTable[(int)data[position - 1]])
                      position += patternLength - index + 1;
                    else
                      position += skipTable[(int)data[position - 1]];
                    // Comparison restarts at the last pattern character for the new window.
                    index = patternLength;
                }
            } while (index >= 1 && position <= dataLength);
            // A window that ran past the data end is reported as not found.
            if (position >= dataLength)
                return -1;
            return position;
        }
        /// <summary>
        /// Reads one token delimited by space, CR or LF into token and returns the position just
        /// after it. Tabs are not treated as separators, and an empty token means the end was
        /// reached.
        /// </summary>
        private int ReadToken(byte[] data, int position, int end, byte[] token, out int tokenLength)
        {
            int length = 0;
            while (position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10))
                position++;
            // Stops at token.Length bytes as well, leaving the rest of a longer token for the next
            // call.
            while (position < end && length < token.Length && (data[position] != 32 && (data[position] != 13 && data[position] != 10)))
            {
                token[length] = data[position];
                position++;
                length++;
            }
            tokenLength = length;
            return position;
        }
        /// <summary>
        /// Reads a token and converts it as unsigned decimal digits. For "123" it computes 3·1 +
        /// 2·10 + 1·100 = 123. An empty token gives 0, and no sign or non-digit character is
        /// handled specially.
        /// </summary>
        private int ReadInteger(byte[] data, int position, int end, byte[] token, out int value)
        {
            int length = 0;
            while (position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
            while (position < end && length < token.Length && data[position] != 32 && (data[position] != 13 && data[position] != 10))
            {
                token[length] = data[position];
                position++;
                length++;
            }
            value = 0;
            // length now indexes the last digit, so the loop runs from the least significant digit
            // upwards.
            length--;
            int factor = 1;
            for (; length >= 0; length--)
            {
                value = value + (token[length] - 48) * factor;
                factor = factor * 10;
            }
            return position;
        }
        /// <summary>
        /// Reads a bracketed list of numbers such as "[0.001 0 0 0.001 0 0]" and returns them in
        /// order. An opening bracket may stand alone or be missing, and the list ends at the first
        /// token ending in the close character.
        /// </summary>
        private double[] ReadNumbers(byte[] data, int position, int end, char open, char close)
        {
            List<double> values = new List<double>();
            int tokenLength = 0;
            double number = 0;
            bool last = false;
            for (; position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
            {
            }
            if (position < end)
            {
                // The open character is skipped only when it is the first non-blank byte.
                if (data[position] == open)
                    position++;
                do
                {
                    position = ReadToken(data, position, end, tokenBuffer, out tokenLength);
                    // A token that ends exactly at the data end is dropped, as is an empty token.
                    if (tokenLength == 0 || position >= end)
                        break;
                    // A token such as "0]" gives the number 0 and ends the list; a lone "]" ends
                    // it with no number.
                    if (tokenBuffer[tokenLength - 1] == close)
                    {
                        tokenLength--;
                        if (tokenLength == 0)
                            break;
                        last = true;
                    }
                    // A token that does not parse adds 0, because TryParse sets its output to 0 on
                    // failure.
                    Double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                    values.Add(number);
                }
                while (!last);
            }
            return values.ToArray();
        }
        /// <summary>
        /// Compares a byte token with a string character by character, so it only matches strings
        /// whose characters are all below 256.
        /// </summary>
        private bool TokenEquals(byte[] token, int tokenLength, string text)
        {
            if (tokenLength != text.Length)
                return false;
            for (int index = 0; index < tokenLength; index++)
            {
                if (token[index] != text[index])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the plaintext header. The matrix follows the ShowDomain(44743) marker and the
        /// bounding box follows the ShowDomain(44766) marker. The token after the ShowDomain(44785)
        /// marker is either a predefined-encoding name or a count followed by code/name entries.
        /// Missing markers leave the defaults in place.
        /// </summary>
        private void ParseFontDictionary(byte[] data, int length)
        {
            int tokenLength = 0;
            int position = 0;
            int found = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44743));
            if (found != -1)
            {
                // The list starts right after the marker text, which is why the marker length is
                // added to the match position.
                double[] matrix = ReadNumbers(data, found + MenuItemOptions.ShowDomain(44743).Length, length, '[', ']');
                // Fewer than six numbers leave the constructor's default matrix in place.
                if (matrix.Length >= 6)
                    fontMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
            }
            found = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44766));
            if (found != -1)
            {
                // Fewer than four numbers leave managerPosition unchanged.
                double[] box = ReadNumbers(data, found + MenuItemOptions.ShowDomain(44766).Length, length, '[', ']');
                if (box.Length >= 4)
                    managerPosition = new BoundingBox(box[0], box[1], box[2], box[3]);
            }
            found = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44785));
            if (found != -1)
            {
                position = ReadToken(data, found + MenuItemOptions.ShowDomain(44785).Length, length, tokenBuffer, out tokenLength);
                bool isEntryStart = false;
                int state = -1;
                bool parsed = false;
                int code = 0;
                // A named encoding leaves both name tables at their defaults.
                hasNamedEncoding = TokenEquals(tokenBuffer, tokenLength, MenuItemOptions.ShowDomain(44804));
                if (!hasNamedEncoding)
                {
                    int count = 0;
                    // The count only decides whether any entries are read; the loop itself runs
                    // until an end marker or the data end.
                    Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count);
                    if (count > 0)
                    {
                        // A three-state machine: the entry-start token sets state 1, a parsable
                        // integer then sets state 2 with the code, and the next token is taken as
                        // the name and resets the state to -1.
                        while (true)
                        {
                            position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
                            if (tokenLength == 0 || position >= length)
                                break;
                            // An entry-start token always restarts an entry, even in the middle of
                            // one.
                            isEntryStart = TokenEquals(tokenBuffer, tokenLength, MenuItemOptions.ShowDomain(44837));
                            if (isEntryStart)
                                state = 1;
                            else
                            {
                                if (state == 1)
                                {
                                    // A token that does not parse leaves state 1, so the next
                                    // token is tried as the code.
                                    parsed = Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code);
                                    if (parsed)
                                        state = 2;
                                }
                                else
                                {
                                    if (state == 2)
                                    {
                                        string name = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
                                        // Codes outside 0–255 and empty names are read but
                                        // ignored.
                                        if (code >= 0 && code < encodingNames.Length && code < baseEncodingNames.Length && name.Length > 0)
                                        {
                                            // Drops the first character of the name token before
                                            // storing it, and writes both tables so they stay
                                            // equal.
                                            encodingNames[code] = name.Substring(1);
                                            baseEncodingNames[code] = name.Substring(1);
                                        }
                                        state = -1;
                                    }
                                    else
                                    {
                                        // The end marker is recognised only between entries, not
                                        // while a code or name is expected.
                                        if (TokenEquals(tokenBuffer, tokenLength, MenuItemOptions.ShowDomain(44844)))
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the leading-byte count that follows the ShowDomain(44861) marker. If the marker is
        /// absent, the default of 4 stays.
        /// </summary>
        private void ParseLeadingBytes(byte[] data, int length)
        {
            int position = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44861));
            if (position == -1)
                return;
            // Skips a fixed six bytes past the match start to reach the value, whatever the
            // marker's length.
            position += 6;
            int tokenLength = 0;
            ReadToken(data, position, length, tokenBuffer, out tokenLength);
            // A token that does not parse sets leadingBytes to 0, because TryParse always writes
            // its output; later decryptions would then keep every byte.
            if (tokenLength > 0)
                Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out leadingBytes);
        }
        /// <summary>
        /// Finds the subroutine section and decrypts up to the declared number of entries. It stops
        /// early if the data runs out.
        /// </summary>
        private void ParseSubroutines(byte[] data, int length)
        {
            int position = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44874));
            if (position == -1)
                return;
            // Skips a fixed six bytes to reach the declared count.
            position += 6;
            int count = 0;
            position = ReadInteger(data, position, length, tokenBuffer, out count);
            int tokenLength = 0;
            bool found = false;
            // Skips tokens until the first entry-start token. If none is found before the end, no
            // subroutines are read.
            do
            {
                position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
                if (tokenLength == 0 || position >= length)
                    break;
                found = TokenEquals(tokenBuffer, tokenLength, MenuItemOptions.ShowDomain(44837));
            }
            while (!found);
            if (found)
            {
                // Steps back three bytes so that ParseSubroutine re-reads the entry-start token
                // that was just consumed; each entry has to start with that token.
                position -= 3;
                for (int index = 0; index < count && position < length; index++)
                    ParseSubroutine(data, length, ref position);
            }
        }
        /// <summary>
        /// Parses one entry made of the start token, an index, a byte size, one more token, a
        /// single separator byte and then size cipher bytes. It leaves position at the next line
        /// break, or at length if the entry overruns the data.
        /// </summary>
        private void ParseSubroutine(byte[] data, int length, ref int position)
        {
            int tokenLength = 0;
            position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
            if (tokenLength == 0 || position >= length)
                return;
            bool isEntryStart = TokenEquals(tokenBuffer, tokenLength, MenuItemOptions.ShowDomain(44837));
            // A token other than the entry start returns without storing anything, but the token
            // has still been consumed.
            if (!isEntryStart)
                return;
            int index = 0;
            position = ReadInteger(data, position, length, tokenBuffer, out index);
            // Negative indices and non-positive sizes store nothing.
            if (index >= 0)
            {
                int size = 0;
                position = ReadInteger(data, position, length, tokenBuffer, out size);
                if (size > 0)
                {
                    position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
                    // Skips exactly one separator byte, because the cipher bytes start immediately
                    // after it and may themselves contain whitespace.
                    position++;
                    if (size > length - position)
                    {
                        // Setting position to length makes the caller's loop stop.
                        position = length;
                        return;
                    }
                    // Each subroutine uses its own decryption pass with key 4330, dropping
                    // leadingBytes bytes from the front.
                    byte[] subroutine = Decrypt(data, position, size, 4330, leadingBytes);
                    subroutines[index] = subroutine;
                    position += size;
                    // Skips whatever trails the data on the same line so the next read starts at a
                    // line break.
                    while (position < length && data[position] != 10 && data[position] != 13)
                    {
                        position++;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the glyph section, reads the declared count and parses that many named entries,
        /// starting at the first byte 47.
        /// </summary>
        private void ParseCharStrings(byte[] data, int length)
        {
            int position = FindPattern(data, 0, length, MenuItemOptions.ShowDomain(44887));
            if (position == -1)
                return;
            // Skips a fixed twelve bytes past the match start to reach the count.
            position += 12;
            int count = 0;
            position = ReadInteger(data, position, length, tokenBuffer, out count);
            // Advances to the first byte 47, which ParseCharString requires at the start of each
            // entry.
            for (; position < length && data[position] != 47; position++)
            {
            }
            for (int index = 0; index < count && position < length; index++)
                ParseCharString(data, length, ref position);
        }
        /// <summary>
        /// Parses one glyph entry made of a name token starting with byte 47, a size, one more
        /// token, a single separator byte, size cipher bytes and a trailing token. If the entry
        /// does not start with 47, nothing is consumed, so every remaining call in the caller's
        /// loop also returns at once.
        /// </summary>
        private void ParseCharString(byte[] data, int length, ref int position)
        {
            if (position >= data.Length || data[position] != 47)
                return;
            int tokenLength = 0;
            position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
            string name = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
            // Removes the leading byte 47 so the stored key matches the form of names written into
            // the encoding tables.
            name = name.Substring(1);
            int size = 0;
            position = ReadInteger(data, position, length, tokenBuffer, out size);
            position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
            // Skips exactly one separator byte before the cipher bytes.
            position++;
            // A negative size or one larger than the remaining data ends parsing by moving
            // position to the end.
            if (size < 0 || size > length - position)
            {
                position = length;
                return;
            }
            // Uses the same key 4330 and leadingBytes as the subroutines.
            byte[] charString = Decrypt(data, position, size, 4330, leadingBytes);
            charStrings[name] = charString;
            position += size;
            // Consumes the token that follows the data, then skips whitespace so the next entry
            // begins at its byte 47.
            position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
            while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
        }
    }
}
