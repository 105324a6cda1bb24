/*
 * Loads a Type 1 style font program from a stream and exposes its glyph programs and encoding
 * tables to the rendering base class. QuoteFile drives the work: it reads the cleartext header up
 * to a marker, decrypts the rest with the Type 1 font encryption scheme, then scans the header for
 * the font matrix, bounding box and encoding. It then scans the decrypted body for the skip count,
 * the numbered subroutines and the named glyph programs, and decrypts each of those again on its
 * own. The parsers share the 1024-byte scratch field previousName for tokens and walk byte arrays
 * by index, each returning the next position. The lookups by code, name or index read the two
 * encoding tables and two dictionaries that QuoteFile fills, so they return null or defaults until
 * it has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono;

/// <summary>
/// The base-class overrides expose the code-to-name table and the single encoding record built
/// here, and ConnectWindow turns a glyph code into a GlyphDefinition through DialogStack.
/// </summary>
class CommandFactory : CommandAttribute
{


    /// <summary>
    /// True when the encoding token in the header equals one fixed name (set in DisableProcess);
    /// the per-code encoding entries are then not read.
    /// </summary>
    private bool syncObjectID;
    /// <summary>
    /// Font matrix parsed from the header; it keeps the PdfMatrix made in the constructor when no
    /// six-number array is found, and its M11 sets the units-per-em value in QuoteFile.
    /// </summary>
    private PdfMatrix versionDisposed;
    /// <summary>
    /// Scratch buffer holding one token at a time; LoadOutline and CleanBuilder overwrite it on
    /// every call, so callers turn its contents into a string or number before reading the next
    /// token, and tokens longer than 1024 bytes are cut at that length. Methods whose parameter has
    /// the same name reach this buffer through this.
    /// </summary>
    private Byte[] previousName;
    /// <summary>
    /// Second 256-entry code-to-name table, built the same way as activeUrl and updated in step
    /// with it by DisableProcess; FindContext reads it.
    /// </summary>
    private String[] propStoreMap;
    /// <summary>
    /// 256-entry code-to-name table returned through ListImage; every slot starts at one default
    /// name before specific codes are set.
    /// </summary>
    private String[] activeUrl;
    /// <summary>
    /// Number of leading plaintext bytes dropped from each decrypted subroutine and glyph program;
    /// 4 unless RegisterSelection reads another value from the body.
    /// </summary>
    private int rootCategory;
    /// <summary>
    /// Skip table for the substring search in CopyPath, one entry per byte value, rebuilt on every
    /// search.
    /// </summary>
    private int[] lockEnabled;
    /// <summary>
    /// Decrypted subroutines keyed by their index; a repeated index keeps the last entry parsed.
    /// </summary>
    private Dictionary<int, byte[]> previousValues;
    /// <summary>
    /// Decrypted glyph programs keyed by name without its leading '/'; a repeated name keeps the
    /// last entry parsed.
    /// </summary>
    private Dictionary<string, byte[]> userDataCollection;
    /// <summary>
    /// Single-record encoding table built at the end of QuoteFile; null before that.
    /// </summary>
    private OtfEncodingRecordTable[] addressHeader;

    /// <summary>
    /// Allocates the scratch buffers and default state, then builds both code-to-name tables;
    /// QuoteFile must run afterwards before any glyph data can be looked up.
    /// </summary>
    internal CommandFactory() : base()
    {
        this.versionDisposed = new PdfMatrix();
        this.previousName = new byte[1024];
        this.lockEnabled = new int[256];
        rootCategory = 4;
        this.previousValues = new Dictionary<int, Byte[]>();
        this.userDataCollection = new Dictionary<string, Byte[]>();

        this.parentWindow = ConnectionConverter.idInstance;
        OpenProcess();
        DisableAddin();
    }

    internal bool CheckView { get { return this.syncObjectID; } }

    internal override String[] ListImage { get { return this.activeUrl; } }

    internal override OtfEncodingRecordTable[] ToggleMethod { get { return this.addressHeader; } }

    /// <summary>
    /// Consumes up to 24 bytes from the stream's current position and returns true when their UTF-8
    /// text contains either of two marker strings. All 24 buffer bytes are decoded even when Read
    /// returns fewer, so unread slots hold zero bytes, and the stream is not moved back afterwards.
    /// </summary>
    internal static bool AttachFunction(Stream properties)
    {
        byte[] correctPosition = new byte[24];
        int idInstance = properties.Read(correctPosition, 0, correctPosition.Length);
        string adjustedAddressHeader = System.Text.Encoding.UTF8.GetString(correctPosition, 0, correctPosition.Length);

        return (adjustedAddressHeader.IndexOf(SolutionSettings.OrderToolbar(43046)) == -1 && adjustedAddressHeader.IndexOf(SolutionSettings.OrderToolbar(43067)) == -1 ? false : true);
    }



    /// <summary>
    /// Builds the default code-to-name table: all 256 slots get one default name, then codes 32 to
    /// 126 and a scattered set between 161 and 251 get their own names. Codes not listed, such as
    /// 127 to 160, 176 or 209 to 224, keep the default.
    /// </summary>
    private void OpenProcess()
    {
        activeUrl = new String[256];

        // Filling every slot first means a fresh table holds no null entries, so the name lookups
        // never hit a missing slot before DisableProcess edits the table.
        for (int i = 0; i < activeUrl.Length; i++)
        {
            activeUrl[i] = SolutionSettings.OrderToolbar(29085);
        }

        activeUrl[32] = SolutionSettings.OrderToolbar(29100);
        activeUrl[33] = SolutionSettings.OrderToolbar(29111);
        activeUrl[34] = SolutionSettings.OrderToolbar(29124);
        activeUrl[35] = SolutionSettings.OrderToolbar(29141);
        activeUrl[36] = SolutionSettings.OrderToolbar(29162);
        activeUrl[37] = SolutionSettings.OrderToolbar(29175);
        activeUrl[38] = SolutionSettings.OrderToolbar(29190);
        activeUrl[39] = SolutionSettings.OrderToolbar(29209);
        activeUrl[40] = SolutionSettings.OrderToolbar(29230);
        activeUrl[41] = SolutionSettings.OrderToolbar(29249);
        activeUrl[42] = SolutionSettings.OrderToolbar(29270);
        activeUrl[43] = SolutionSettings.OrderToolbar(29287);
        activeUrl[44] = SolutionSettings.OrderToolbar(29296);
        activeUrl[45] = SolutionSettings.OrderToolbar(29307);
        activeUrl[46] = SolutionSettings.OrderToolbar(29320);
        activeUrl[47] = SolutionSettings.OrderToolbar(29333);
        activeUrl[48] = SolutionSettings.OrderToolbar(29344);
        activeUrl[49] = SolutionSettings.OrderToolbar(29353);
        activeUrl[50] = SolutionSettings.OrderToolbar(29360);
        activeUrl[51] = SolutionSettings.OrderToolbar(29367);
        activeUrl[52] = SolutionSettings.OrderToolbar(29378);
        activeUrl[53] = SolutionSettings.OrderToolbar(29387);
        activeUrl[54] = SolutionSettings.OrderToolbar(29396);
        activeUrl[55] = SolutionSettings.OrderToolbar(29403);
        activeUrl[56] = SolutionSettings.OrderToolbar(29414);
        activeUrl[57] = SolutionSettings.OrderToolbar(29425);
        activeUrl[58] = SolutionSettings.OrderToolbar(29434);
        activeUrl[59] = SolutionSettings.OrderToolbar(29445);
        activeUrl[60] = SolutionSettings.OrderToolbar(29464);
        activeUrl[61] = SolutionSettings.OrderToolbar(29473);
        activeUrl[62] = SolutionSettings.OrderToolbar(29484);
        activeUrl[63] = SolutionSettings.OrderToolbar(29499);
        activeUrl[64] = SolutionSettings.OrderToolbar(29516);
        activeUrl[65] = SolutionSettings.OrderToolbar(29521);
        activeUrl[66] = SolutionSettings.OrderToolbar(29524);
        activeUrl[67] = SolutionSettings.OrderToolbar(29527);
        activeUrl[68] = SolutionSettings.OrderToolbar(29530);
        activeUrl[69] = SolutionSettings.OrderToolbar(29533);
        activeUrl[70] = SolutionSettings.OrderToolbar(29536);
        activeUrl[71] = SolutionSettings.OrderToolbar(29539);
        activeUrl[72] = SolutionSettings.OrderToolbar(29542);
        activeUrl[73] = SolutionSettings.OrderToolbar(29545);
        activeUrl[74] = SolutionSettings.OrderToolbar(29548);
        activeUrl[75] = SolutionSettings.OrderToolbar(29551);
        activeUrl[76] = SolutionSettings.OrderToolbar(29554);
        activeUrl[77] = SolutionSettings.OrderToolbar(29557);
        activeUrl[78] = SolutionSettings.OrderToolbar(29560);
        activeUrl[79] = SolutionSettings.OrderToolbar(29563);
        activeUrl[80] = SolutionSettings.OrderToolbar(29566);
        activeUrl[81] = SolutionSettings.OrderToolbar(29569);
        activeUrl[82] = SolutionSettings.OrderToolbar(29572);
        activeUrl[83] = SolutionSettings.OrderToolbar(29575);
        activeUrl[84] = SolutionSettings.OrderToolbar(29578);
        activeUrl[85] = SolutionSettings.OrderToolbar(29581);
        activeUrl[86] = SolutionSettings.OrderToolbar(29584);
        activeUrl[87] = SolutionSettings.OrderToolbar(29587);
        activeUrl[88] = SolutionSettings.OrderToolbar(29590);
        activeUrl[89] = SolutionSettings.OrderToolbar(29593);
        activeUrl[90] = SolutionSettings.OrderToolbar(29596);
        activeUrl[91] = SolutionSettings.OrderToolbar(29599);
        activeUrl[92] = SolutionSettings.OrderToolbar(29622);
        activeUrl[93] = SolutionSettings.OrderToolbar(29641);
        activeUrl[94] = SolutionSettings.OrderToolbar(29666);
        activeUrl[95] = SolutionSettings.OrderToolbar(29689);
        activeUrl[96] = SolutionSettings.OrderToolbar(29710);
        activeUrl[97] = SolutionSettings.OrderToolbar(29729);
        activeUrl[98] = SolutionSettings.OrderToolbar(29732);
        activeUrl[99] = SolutionSettings.OrderToolbar(29735);
        activeUrl[100] = SolutionSettings.OrderToolbar(29738);
        activeUrl[101] = SolutionSettings.OrderToolbar(29741);
        activeUrl[102] = SolutionSettings.OrderToolbar(29744);
        activeUrl[103] = SolutionSettings.OrderToolbar(29747);
        activeUrl[104] = SolutionSettings.OrderToolbar(29750);
        activeUrl[105] = SolutionSettings.OrderToolbar(29753);
        activeUrl[106] = SolutionSettings.OrderToolbar(29756);
        activeUrl[107] = SolutionSettings.OrderToolbar(29759);
        activeUrl[108] = SolutionSettings.OrderToolbar(29762);
        activeUrl[109] = SolutionSettings.OrderToolbar(29765);
        activeUrl[110] = SolutionSettings.OrderToolbar(29768);
        activeUrl[111] = SolutionSettings.OrderToolbar(29771);
        activeUrl[112] = SolutionSettings.OrderToolbar(29774);
        activeUrl[113] = SolutionSettings.OrderToolbar(29777);
        activeUrl[114] = SolutionSettings.OrderToolbar(29780);
        activeUrl[115] = SolutionSettings.OrderToolbar(29783);
        activeUrl[116] = SolutionSettings.OrderToolbar(29786);
        activeUrl[117] = SolutionSettings.OrderToolbar(29789);
        activeUrl[118] = SolutionSettings.OrderToolbar(29792);
        activeUrl[119] = SolutionSettings.OrderToolbar(29795);
        activeUrl[120] = SolutionSettings.OrderToolbar(29798);
        activeUrl[121] = SolutionSettings.OrderToolbar(29801);
        activeUrl[122] = SolutionSettings.OrderToolbar(29804);
        activeUrl[123] = SolutionSettings.OrderToolbar(29807);
        activeUrl[124] = SolutionSettings.OrderToolbar(29826);
        activeUrl[125] = SolutionSettings.OrderToolbar(29833);
        activeUrl[126] = SolutionSettings.OrderToolbar(29854);
        activeUrl[161] = SolutionSettings.OrderToolbar(29875);
        activeUrl[162] = SolutionSettings.OrderToolbar(29896);
        activeUrl[163] = SolutionSettings.OrderToolbar(29905);
        activeUrl[164] = SolutionSettings.OrderToolbar(29922);
        activeUrl[165] = SolutionSettings.OrderToolbar(29939);
        activeUrl[166] = SolutionSettings.OrderToolbar(29946);
        activeUrl[167] = SolutionSettings.OrderToolbar(29959);
        activeUrl[168] = SolutionSettings.OrderToolbar(43096);
        activeUrl[169] = SolutionSettings.OrderToolbar(29991);
        activeUrl[170] = SolutionSettings.OrderToolbar(30014);
        activeUrl[171] = SolutionSettings.OrderToolbar(30039);
        activeUrl[172] = SolutionSettings.OrderToolbar(30066);
        activeUrl[173] = SolutionSettings.OrderToolbar(30093);
        activeUrl[174] = SolutionSettings.OrderToolbar(30122);
        activeUrl[175] = SolutionSettings.OrderToolbar(30127);
        activeUrl[177] = SolutionSettings.OrderToolbar(30132);
        activeUrl[178] = SolutionSettings.OrderToolbar(30145);
        activeUrl[179] = SolutionSettings.OrderToolbar(30158);
        activeUrl[180] = SolutionSettings.OrderToolbar(30177);
        activeUrl[182] = SolutionSettings.OrderToolbar(30206);
        activeUrl[183] = SolutionSettings.OrderToolbar(30225);
        activeUrl[184] = SolutionSettings.OrderToolbar(30238);
        activeUrl[185] = SolutionSettings.OrderToolbar(30267);
        activeUrl[186] = SolutionSettings.OrderToolbar(30292);
        activeUrl[187] = SolutionSettings.OrderToolbar(30319);
        activeUrl[188] = SolutionSettings.OrderToolbar(30348);
        activeUrl[189] = SolutionSettings.OrderToolbar(30365);
        activeUrl[191] = SolutionSettings.OrderToolbar(30388);
        activeUrl[193] = SolutionSettings.OrderToolbar(30413);
        activeUrl[194] = SolutionSettings.OrderToolbar(30424);
        activeUrl[195] = SolutionSettings.OrderToolbar(30435);
        activeUrl[196] = SolutionSettings.OrderToolbar(30456);
        activeUrl[197] = SolutionSettings.OrderToolbar(30467);
        activeUrl[198] = SolutionSettings.OrderToolbar(30480);
        activeUrl[199] = SolutionSettings.OrderToolbar(30491);
        activeUrl[200] = SolutionSettings.OrderToolbar(30510);
        activeUrl[202] = SolutionSettings.OrderToolbar(30527);
        activeUrl[203] = SolutionSettings.OrderToolbar(30536);
        activeUrl[205] = SolutionSettings.OrderToolbar(30551);
        activeUrl[206] = SolutionSettings.OrderToolbar(30576);
        activeUrl[207] = SolutionSettings.OrderToolbar(30589);
        activeUrl[208] = SolutionSettings.OrderToolbar(30600);
        activeUrl[225] = SolutionSettings.OrderToolbar(30613);
        activeUrl[227] = SolutionSettings.OrderToolbar(30618);
        activeUrl[232] = SolutionSettings.OrderToolbar(30641);
        activeUrl[233] = SolutionSettings.OrderToolbar(30654);
        activeUrl[234] = SolutionSettings.OrderToolbar(30667);
        activeUrl[235] = SolutionSettings.OrderToolbar(30672);
        activeUrl[241] = SolutionSettings.OrderToolbar(30697);
        activeUrl[245] = SolutionSettings.OrderToolbar(30702);
        activeUrl[248] = SolutionSettings.OrderToolbar(30719);
        activeUrl[249] = SolutionSettings.OrderToolbar(30732);
        activeUrl[250] = SolutionSettings.OrderToolbar(30745);
        activeUrl[251] = SolutionSettings.OrderToolbar(30750);
    }

    /// <summary>
    /// Builds propStoreMap with the same entries as OpenProcess but as a separate array, so the two
    /// tables are distinct objects; DisableProcess later writes the same header entries into both.
    /// </summary>
    private void DisableAddin()
    {
        propStoreMap = new String[256];

        for (int i = 0; i < propStoreMap.Length; i++)
        {
            propStoreMap[i] = SolutionSettings.OrderToolbar(29085);
        }

        propStoreMap[32] = SolutionSettings.OrderToolbar(29100);
        propStoreMap[33] = SolutionSettings.OrderToolbar(29111);
        propStoreMap[34] = SolutionSettings.OrderToolbar(29124);
        propStoreMap[35] = SolutionSettings.OrderToolbar(29141);
        propStoreMap[36] = SolutionSettings.OrderToolbar(29162);
        propStoreMap[37] = SolutionSettings.OrderToolbar(29175);
        propStoreMap[38] = SolutionSettings.OrderToolbar(29190);
        propStoreMap[39] = SolutionSettings.OrderToolbar(29209);
        propStoreMap[40] = SolutionSettings.OrderToolbar(29230);
        propStoreMap[41] = SolutionSettings.OrderToolbar(29249);
        propStoreMap[42] = SolutionSettings.OrderToolbar(29270);
        propStoreMap[43] = SolutionSettings.OrderToolbar(29287);
        propStoreMap[44] = SolutionSettings.OrderToolbar(29296);
        propStoreMap[45] = SolutionSettings.OrderToolbar(29307);
        propStoreMap[46] = SolutionSettings.OrderToolbar(29320);
        propStoreMap[47] = SolutionSettings.OrderToolbar(29333);
        propStoreMap[48] = SolutionSettings.OrderToolbar(29344);
        propStoreMap[49] = SolutionSettings.OrderToolbar(29353);
        propStoreMap[50] = SolutionSettings.OrderToolbar(29360);
        propStoreMap[51] = SolutionSettings.OrderToolbar(29367);
        propStoreMap[52] = SolutionSettings.OrderToolbar(29378);
        propStoreMap[53] = SolutionSettings.OrderToolbar(29387);
        propStoreMap[54] = SolutionSettings.OrderToolbar(29396);
        propStoreMap[55] = SolutionSettings.OrderToolbar(29403);
        propStoreMap[56] = SolutionSettings.OrderToolbar(29414);
        propStoreMap[57] = SolutionSettings.OrderToolbar(29425);
        propStoreMap[58] = SolutionSettings.OrderToolbar(29434);
        propStoreMap[59] = SolutionSettings.OrderToolbar(29445);
        propStoreMap[60] = SolutionSettings.OrderToolbar(29464);
        propStoreMap[61] = SolutionSettings.OrderToolbar(29473);
        propStoreMap[62] = SolutionSettings.OrderToolbar(29484);
        propStoreMap[63] = SolutionSettings.OrderToolbar(29499);
        propStoreMap[64] = SolutionSettings.OrderToolbar(29516);
        propStoreMap[65] = SolutionSettings.OrderToolbar(29521);
        propStoreMap[66] = SolutionSettings.OrderToolbar(29524);
        propStoreMap[67] = SolutionSettings.OrderToolbar(29527);
        propStoreMap[68] = SolutionSettings.OrderToolbar(29530);
        propStoreMap[69] = SolutionSettings.OrderToolbar(29533);
        propStoreMap[70] = SolutionSettings.OrderToolbar(29536);
        propStoreMap[71] = SolutionSettings.OrderToolbar(29539);
        propStoreMap[72] = SolutionSettings.OrderToolbar(29542);
        propStoreMap[73] = SolutionSettings.OrderToolbar(29545);
        propStoreMap[74] = SolutionSettings.OrderToolbar(29548);
        propStoreMap[75] = SolutionSettings.OrderToolbar(29551);
        propStoreMap[76] = SolutionSettings.OrderToolbar(29554);
        propStoreMap[77] = SolutionSettings.OrderToolbar(29557);
        propStoreMap[78] = SolutionSettings.OrderToolbar(29560);
        propStoreMap[79] = SolutionSettings.OrderToolbar(29563);
        propStoreMap[80] = SolutionSettings.OrderToolbar(29566);
        propStoreMap[81] = SolutionSettings.OrderToolbar(29569);
        propStoreMap[82] = SolutionSettings.OrderToolbar(29572);
        propStoreMap[83] = SolutionSettings.OrderToolbar(29575);
        propStoreMap[84] = SolutionSettings.OrderToolbar(29578);
        propStoreMap[85] = SolutionSettings.OrderToolbar(29581);
        propStoreMap[86] = SolutionSettings.OrderToolbar(29584);
        propStoreMap[87] = SolutionSettings.OrderToolbar(29587);
        propStoreMap[88] = SolutionSettings.OrderToolbar(29590);
        propStoreMap[89] = SolutionSettings.OrderToolbar(29593);
        propStoreMap[90] = SolutionSettings.OrderToolbar(29596);
        propStoreMap[91] = SolutionSettings.OrderToolbar(29599);
        propStoreMap[92] = SolutionSettings.OrderToolbar(29622);
        propStoreMap[93] = SolutionSettings.OrderToolbar(29641);
        propStoreMap[94] = SolutionSettings.OrderToolbar(29666);
        propStoreMap[95] = SolutionSettings.OrderToolbar(29689);
        propStoreMap[96] = SolutionSettings.OrderToolbar(29710);
        propStoreMap[97] = SolutionSettings.OrderToolbar(29729);
        propStoreMap[98] = SolutionSettings.OrderToolbar(29732);
        propStoreMap[99] = SolutionSettings.OrderToolbar(29735);
        propStoreMap[100] = SolutionSettings.OrderToolbar(29738);
        propStoreMap[101] = SolutionSettings.OrderToolbar(29741);
        propStoreMap[102] = SolutionSettings.OrderToolbar(29744);
        propStoreMap[103] = SolutionSettings.OrderToolbar(29747);
        propStoreMap[104] = SolutionSettings.OrderToolbar(29750);
        propStoreMap[105] = SolutionSettings.OrderToolbar(29753);
        propStoreMap[106] = SolutionSettings.OrderToolbar(29756);
        propStoreMap[107] = SolutionSettings.OrderToolbar(29759);
        propStoreMap[108] = SolutionSettings.OrderToolbar(29762);
        propStoreMap[109] = SolutionSettings.OrderToolbar(29765);
        propStoreMap[110] = SolutionSettings.OrderToolbar(29768);
        propStoreMap[111] = SolutionSettings.OrderToolbar(29771);
        propStoreMap[112] = SolutionSettings.OrderToolbar(29774);
        propStoreMap[113] = SolutionSettings.OrderToolbar(29777);
        propStoreMap[114] = SolutionSettings.OrderToolbar(29780);
        propStoreMap[115] = SolutionSettings.OrderToolbar(29783);
        propStoreMap[116] = SolutionSettings.OrderToolbar(29786);
        propStoreMap[117] = SolutionSettings.OrderToolbar(29789);
        propStoreMap[118] = SolutionSettings.OrderToolbar(29792);
        propStoreMap[119] = SolutionSettings.OrderToolbar(29795);
        propStoreMap[120] = SolutionSettings.OrderToolbar(29798);
        propStoreMap[121] = SolutionSettings.OrderToolbar(29801);
        propStoreMap[122] = SolutionSettings.OrderToolbar(29804);
        propStoreMap[123] = SolutionSettings.OrderToolbar(29807);
        propStoreMap[124] = SolutionSettings.OrderToolbar(29826);
        propStoreMap[125] = SolutionSettings.OrderToolbar(29833);
        propStoreMap[126] = SolutionSettings.OrderToolbar(29854);
        propStoreMap[161] = SolutionSettings.OrderToolbar(29875);
        propStoreMap[162] = SolutionSettings.OrderToolbar(29896);
        propStoreMap[163] = SolutionSettings.OrderToolbar(29905);
        propStoreMap[164] = SolutionSettings.OrderToolbar(29922);
        propStoreMap[165] = SolutionSettings.OrderToolbar(29939);
        propStoreMap[166] = SolutionSettings.OrderToolbar(29946);
        propStoreMap[167] = SolutionSettings.OrderToolbar(29959);
        propStoreMap[168] = SolutionSettings.OrderToolbar(43096);
        propStoreMap[169] = SolutionSettings.OrderToolbar(29991);
        propStoreMap[170] = SolutionSettings.OrderToolbar(30014);
        propStoreMap[171] = SolutionSettings.OrderToolbar(30039);
        propStoreMap[172] = SolutionSettings.OrderToolbar(30066);
        propStoreMap[173] = SolutionSettings.OrderToolbar(30093);
        propStoreMap[174] = SolutionSettings.OrderToolbar(30122);
        propStoreMap[175] = SolutionSettings.OrderToolbar(30127);
        propStoreMap[177] = SolutionSettings.OrderToolbar(30132);
        propStoreMap[178] = SolutionSettings.OrderToolbar(30145);
        propStoreMap[179] = SolutionSettings.OrderToolbar(30158);
        propStoreMap[180] = SolutionSettings.OrderToolbar(30177);
        propStoreMap[182] = SolutionSettings.OrderToolbar(30206);
        propStoreMap[183] = SolutionSettings.OrderToolbar(30225);
        propStoreMap[184] = SolutionSettings.OrderToolbar(30238);
        propStoreMap[185] = SolutionSettings.OrderToolbar(30267);
        propStoreMap[186] = SolutionSettings.OrderToolbar(30292);
        propStoreMap[187] = SolutionSettings.OrderToolbar(30319);
        propStoreMap[188] = SolutionSettings.OrderToolbar(30348);
        propStoreMap[189] = SolutionSettings.OrderToolbar(30365);
        propStoreMap[191] = SolutionSettings.OrderToolbar(30388);
        propStoreMap[193] = SolutionSettings.OrderToolbar(30413);
        propStoreMap[194] = SolutionSettings.OrderToolbar(30424);
        propStoreMap[195] = SolutionSettings.OrderToolbar(30435);
        propStoreMap[196] = SolutionSettings.OrderToolbar(30456);
        propStoreMap[197] = SolutionSettings.OrderToolbar(30467);
        propStoreMap[198] = SolutionSettings.OrderToolbar(30480);
        propStoreMap[199] = SolutionSettings.OrderToolbar(30491);
        propStoreMap[200] = SolutionSettings.OrderToolbar(30510);
        propStoreMap[202] = SolutionSettings.OrderToolbar(30527);
        propStoreMap[203] = SolutionSettings.OrderToolbar(30536);
        propStoreMap[205] = SolutionSettings.OrderToolbar(30551);
        propStoreMap[206] = SolutionSettings.OrderToolbar(30576);
        propStoreMap[207] = SolutionSettings.OrderToolbar(30589);
        propStoreMap[208] = SolutionSettings.OrderToolbar(30600);
        propStoreMap[225] = SolutionSettings.OrderToolbar(30613);
        propStoreMap[227] = SolutionSettings.OrderToolbar(30618);
        propStoreMap[232] = SolutionSettings.OrderToolbar(30641);
        propStoreMap[233] = SolutionSettings.OrderToolbar(30654);
        propStoreMap[234] = SolutionSettings.OrderToolbar(30667);
        propStoreMap[235] = SolutionSettings.OrderToolbar(30672);
        propStoreMap[241] = SolutionSettings.OrderToolbar(30697);
        propStoreMap[245] = SolutionSettings.OrderToolbar(30702);
        propStoreMap[248] = SolutionSettings.OrderToolbar(30719);
        propStoreMap[249] = SolutionSettings.OrderToolbar(30732);
        propStoreMap[250] = SolutionSettings.OrderToolbar(30745);
        propStoreMap[251] = SolutionSettings.OrderToolbar(30750);
    }

    /// <summary>
    /// Maps a code to itself; no remapping is applied to this font's codes.
    /// </summary>
    internal override int JoinMenuItem(int name)
    {
        return name;
    }


    /// <summary>
    /// Builds the glyph for a code by handing this instance to a new DialogStack and returning its
    /// UpdateCommand result; the idInstance argument is not passed on.
    /// </summary>
    protected override GlyphDefinition ConnectWindow(int previousName, double idInstance, ExtensibleGraphicPath variableCache)
    {
        DialogStack userDataElement = new DialogStack(this);

        return userDataElement.UpdateCommand(previousName, variableCache);
    }


    /// <summary>
    /// Linear search of the base-class reason array for the first slot equal to the given name.
    /// Returns 0 both when the name sits at index 0 and when no slot matches, so callers cannot
    /// tell those two cases apart.
    /// </summary>
    internal override int QuoteProcess(String previousName)
    {
        int result = 0;

        for (int i = 0; i < reason.Length; i++)
        {
            if (reason[i] == previousName)
            {
                // The first match wins, so a name assigned to several codes resolves to the lowest
                // code.
                result = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up the decrypted glyph program for a code: the code is mapped to a name through
    /// reason, then the name is looked up in userDataCollection. Codes outside 0 to 255, null names
    /// and names with no stored program all give null.
    /// </summary>
    internal Byte[] DeleteEditor(int code)
    {
        Byte[] pathToken = null;


        if (code >= 0 && code < 256)
        {
            String loader = reason[code];
            if (loader != null)
            {
                userDataCollection.TryGetValue(loader, out pathToken);
            }
        }

        return pathToken;
    }


    /// <summary>
    /// Same lookup as DeleteEditor but maps the code through propStoreMap, so codes assigned by the
    /// header's encoding entries resolve to their assigned glyph program.
    /// </summary>
    internal Byte[] FindContext(int code)
    {
        Byte[] pathToken = null;


        if (code >= 0 && code < 256)
        {
            String loader = propStoreMap[code];
            if (loader != null)
            {
                userDataCollection.TryGetValue(loader, out pathToken);
            }
        }

        return pathToken;
    }

    /// <summary>
    /// Returns the decrypted subroutine stored under an index, or null when none was parsed for it.
    /// </summary>
    internal Byte[] DetachProject(int code)
    {
        Byte[] idPackage = null;
        bool windowsDisplay = previousValues.TryGetValue(code, out idPackage);
        return idPackage;
    }

    /// <summary>
    /// Loads the font from the stream in a fixed order: cleartext header first, then the encrypted
    /// body, then the sections whose parsing depends on values read earlier.
    /// </summary>
    internal void QuoteFile(Stream properties)
    {
        // The cleartext part goes into a 16 KB buffer; any header bytes past 16384 are left in the
        // stream and read by CleanStub as part of the body.
        byte[] writerEmitter = new byte[16384];
        int fullMethodName = PublishActivator(properties, writerEmitter);

        // The body is read into a 256000-byte buffer; bytes beyond that are not read, and
        // storeItem holds the count actually read.
        byte[] fullName = new byte[256000];
        int storeItem = CleanStub(properties, fullName);
        int instancePlugin = 0;

        // A body starting with 0x80 followed by type byte 1 or 2 carries a six-byte segment header
        // (marker, type, four-byte length, as in the PFB layout), which is skipped before
        // decryption.
        if (fullName[0] == 128)
        {
            if (fullName[1] == 1 || fullName[1] == 2)
            {
                instancePlugin = 6;
            }
        }

        // Decrypts the body with key 55665 and drops the first four plaintext bytes. For example,
        // 1000 bytes read without a segment header give a 996-byte result, whose length then
        // replaces storeItem.
        fullName = UnregisterControl(fullName, instancePlugin, storeItem, 55665, 4);
        storeItem = fullName.Length;

        // Header fields are read from the cleartext buffer, while the three scans below work on
        // the decrypted body.
        DisableProcess(writerEmitter, fullMethodName);

        // RegisterSelection must run before SearchFunction and DisableSolution because it sets
        // rootCategory, the number of bytes those two drop from each decrypted entry.
        RegisterSelection(fullName, storeItem);
        SearchFunction(fullName, storeItem);
        DisableSolution(fullName, storeItem);

        // The glyph count is the number of distinct names stored, after repeated names have
        // overwritten each other.
        LoadDeployment = userDataCollection.Count;

        if (versionDisposed == null)
        {
            nextColor = 1000; // assume 1000 em square if no FontMatrix specified (this is probably incorrect because type 3 font matrix might be different).
        }
        else
        {
            // Units per em is the reciprocal of the matrix's M11, rounded to nearest: M11 = 0.001
            // gives 1/0.001 + 0.5 = 1000.5, which the cast turns into 1000.
            nextColor = (UInt16)(1.0 / versionDisposed.M11 + 0.5);
        }

        // One encoding record with platform 3 and encoding 1, the OpenType cmap pair for Windows
        // Unicode, is published through ToggleMethod and also stored in colorMap.
        this.addressHeader = new OtfEncodingRecordTable[1];
        OtfEncodingRecordTable punchline = new OtfEncodingRecordTable();
        punchline.PlatformID = 3;
        punchline.EncodingID = 1;
        punchline.Encoding = Core.Encodings.PdfFontEncoding.Unicode;
        this.addressHeader[0] = punchline;
        this.colorMap = punchline;
    }

    /// <summary>
    /// Copies the stream byte by byte into the buffer until a byte 'c' completes a five-character
    /// marker string, the buffer fills, or the stream ends. The marker is compared from its last
    /// character back to its first against the bytes just stored. The returned count is the index
    /// of that final 'c', so the byte is in the buffer but not counted, and the stream is left just
    /// after it.
    /// </summary>
    private int PublishActivator(Stream properties, Byte[] idInstance)
    {
        int scanPosition = 0;

        while (scanPosition < idInstance.Length)
        {
            int nextByte = properties.ReadByte();
            if (nextByte == -1)
            {
                break;
            }

            idInstance[scanPosition] = (Byte)nextByte;

            if (idInstance[scanPosition] == 'c')
            {
                String taskName = SolutionSettings.OrderToolbar(43115);

                int commandName = 4;
                int statement = scanPosition;
                bool localStatement = true;
                while (statement >= 0 && commandName >= 0)
                {
                    if (idInstance[statement] != taskName[commandName])
                    {
                        localStatement = false;
                        break;
                    }
                    statement--;
                    commandName--;
                }

                // A 'c' within the first three bytes cannot complete the marker, so the candidate
                // is rejected here.
                if (commandName > 0)
                {
                    localStatement = false;
                }

                if (localStatement)
                {
                    break;
                }
            }

            scanPosition++;
        }

        return scanPosition;
    }

    /// <summary>
    /// Skips spaces, LF and CR bytes, steps back one position to un-read the first other byte, then
    /// reads everything left in the stream, up to the buffer size, and returns the count read. The
    /// stream must be seekable with a known Length, since this sets Position and reads Length.
    /// </summary>
    private int CleanStub(Stream properties, byte[] idInstance)
    {
        int y = 0;

        while (true)
        {
            // ReadByte gives -1 at the end of the stream, which is not whitespace and so also ends
            // the loop.
            y = properties.ReadByte();
            if (y != 32 && y != 10 && y != 13)
            {
                break;
            }
        }

        properties.Position = properties.Position - 1;

        int bytesToRead = (int)(properties.Length - properties.Position);

        return properties.Read(idInstance, 0, Math.Min(bytesToRead, idInstance.Length)); ;
    }

    /// <summary>
    /// Decrypts count bytes from start using the Type 1 font encryption scheme: each output byte is
    /// the input XOR bits 8 to 15 of the running key, and the key then becomes (cipher byte + key)
    /// * 52845 + 22719. The first pathToken plaintext bytes are dropped, and a negative pathToken
    /// gives a plain copy with no decryption.
    /// </summary>
    private Byte[] UnregisterControl(Byte[] previousName, int idInstance, int variableCache, int dataHeader, int pathToken)
    {
        byte[] statusState = null;

        if (idInstance < 0 || idInstance > previousName.Length)
        {
            idInstance = previousName.Length;
        }

        // Start is clamped into the array and the count to the bytes available, so out-of-range
        // arguments shrink the result instead of throwing. For example, a 100-byte array with
        // start 6 and count 500 gives count 94, and with pathToken 4 the result holds 90 bytes.
        variableCache = Math.Max(0, Math.Min(variableCache, previousName.Length - idInstance));

        if (pathToken >= 0)
        {
            statusState = new byte[Math.Max(0, variableCache - pathToken)];
            int settingNormal = 52845;
            int outlineProject = 22719;
            // The key is kept in a long and never masked to 16 bits; the output uses only bits 8
            // to 15, which depend only on the low 16 bits of the operands, so wraparound in an
            // unchecked context does not change them.
            long versionManager = dataHeader;

            for (int i = idInstance; i < idInstance + variableCache; i++)
            {
                if ((i - idInstance) >= pathToken)
                {
                    statusState[i - idInstance - pathToken] = (byte)(previousName[i] ^ ((UInt64)versionManager >> 8));
                }

                // The key advances on every byte, including the dropped ones, and always from the
                // cipher byte rather than the decrypted one.
                versionManager = (previousName[i] + versionManager) * settingNormal + outlineProject;
            }

        }
        else
        {
            statusState = new byte[variableCache];
            System.Buffer.BlockCopy(previousName, idInstance, statusState, 0, variableCache);
        }

        return statusState;
    }

    /// <summary>
    /// Finds the first occurrence of the pattern string in the whole byte array with a
    /// Horspool-style shift table and returns its start index. Returns -1 when the pattern is
    /// absent, empty or longer than the array. Pattern characters are compared with bytes by their
    /// numeric value.
    /// </summary>
    private int CopyPath(byte[] previousName, int idInstance, int variableCache, String dataHeader)
    {
        int processPath;
        int insertionFinder;
        for (insertionFinder = 0; insertionFinder < 256; insertionFinder++)
        {
            this.lockEnabled[insertionFinder] = (int)dataHeader.Length;
        }

        for (insertionFinder = 1; insertionFinder <= dataHeader.Length; insertionFinder++)
        {
            // Each pattern character gets its distance from the pattern's end: the last character
            // gets 0, and characters absent from the pattern keep the full pattern length.
            this.lockEnabled[dataHeader[insertionFinder - 1]] = (int)dataHeader.Length - insertionFinder;
        }

        int matcher = (int)dataHeader.Length;
        int samples = previousName.Length;
        processPath = matcher;
        insertionFinder = processPath;

        if (matcher == 0 || matcher > samples)
        {
            return -1;
        }

        // Compares right to left from the window's last byte. On a mismatch the window moves by
        // the larger of the matched count plus one and the table shift for the mismatching text
        // byte, and comparison restarts at the pattern end. Example: for text 'abcde' and pattern
        // 'cd', 'b' mismatches 'd' and shifts by 2, then 'd' and 'c' match, leaving processPath at
        // 2, the match start.
        do
        {

            if (previousName[processPath - 1] == dataHeader[insertionFinder - 1])
            {
                processPath--;
                insertionFinder--;
            }
            else
            {
                if (((int)matcher - (int)insertionFinder + 1) > this.lockEnabled[previousName[processPath - 1]])
                {
                    processPath = processPath + ((int)matcher - (int)insertionFinder + 1);
                }
                else
                {
                    processPath = processPath + this.lockEnabled[previousName[processPath - 1]];
                }

                insertionFinder = matcher;
            }
        } while (insertionFinder >= 1 && processPath <= samples);

        // Running off the end leaves processPath at or beyond the array length, while a full match
        // leaves it at the match start, which is below that length.
        if (processPath >= samples)
        {
            return -1;
        }
        else
        {
            return processPath;
        }
    }

    /// <summary>
    /// Reads one whitespace-delimited token: skips spaces, CR and LF, then copies bytes until the
    /// next such byte, the end index or a full buffer. The token length goes to pathToken, and the
    /// returned position sits on the delimiter, not past it; at the end of input the length is 0.
    /// </summary>
    private int LoadOutline(Byte[] previousName, int idInstance, int variableCache, Byte[] dataHeader, out int pathToken)
    {
        int mouseScreen = 0;
        while (idInstance < variableCache && (previousName[idInstance] == 32 || previousName[idInstance] == 13 || previousName[idInstance] == 10))
        {
            idInstance++;
        }

        while (idInstance < variableCache && mouseScreen < dataHeader.Length && (previousName[idInstance] != 32 && previousName[idInstance] != 13 && previousName[idInstance] != 10))
        {
            dataHeader[mouseScreen] = previousName[idInstance];
            idInstance++;
            mouseScreen++;
        }

        pathToken = mouseScreen;

        return idInstance;
    }

    /// <summary>
    /// Reads one token the same way as LoadOutline and returns its decimal value through pathToken,
    /// building it from the last digit: '512' gives 2*1 + 1*10 + 5*100 = 512. Every byte is treated
    /// as a digit by subtracting 0x30, so signs or other characters give meaningless values, and an
    /// empty token gives 0.
    /// </summary>
    private int CleanBuilder(Byte[] previousName, int idInstance, int variableCache, Byte[] dataHeader, out int pathToken)
    {
        int mouseScreen = 0;
        while (idInstance < variableCache && (previousName[idInstance] == 32 || previousName[idInstance] == 13 || previousName[idInstance] == 10))
        {
            idInstance++;
        }

        while (idInstance < variableCache && mouseScreen < dataHeader.Length && previousName[idInstance] != 32 && previousName[idInstance] != 13 && previousName[idInstance] != 10)
        {
            dataHeader[mouseScreen] = previousName[idInstance];
            idInstance++;
            mouseScreen++;
        };


        pathToken = 0;
        mouseScreen--;
        int solutionTask = 1;

        for (; mouseScreen >= 0; mouseScreen--)
        {
            pathToken = pathToken + (dataHeader[mouseScreen] - 0x30) * solutionTask;
            solutionTask *= 10;
        }

        return idInstance;
    }

    /// <summary>
    /// Parses a bracketed list of numbers such as '[0.001 0 0 0.001 0 0]' into doubles. After
    /// whitespace, an opening character is skipped if present, then tokens are read until one ends
    /// with the closing character, which is stripped before parsing. A closing character standing
    /// alone as its own token ends the list without adding a value, and a token that fails to parse
    /// adds 0. Parsing uses the invariant culture, so '.' is the decimal point.
    /// </summary>
    private double[] SearchSelection(byte[] previousName, int idInstance, int variableCache, Char dataHeader, Char pathToken)
    {

        List<double> processElement = new List<double>();
        int mouseScreen = 0;
        double staticDelete = 0;
        Boolean transactionSet = false;

        while (idInstance < variableCache && (previousName[idInstance] == 32 || previousName[idInstance] == 13 || previousName[idInstance] == 10))
        {
            idInstance++;
        }

        if (idInstance < variableCache)
        {
            if (previousName[idInstance] == dataHeader)
            {
                idInstance++;
            }

            do
            {
                idInstance = LoadOutline(previousName, idInstance, variableCache, this.previousName, out mouseScreen);
                if (mouseScreen == 0)
                {
                    break;
                }

                // A token that reaches the end index is dropped, so a list cut off at the end of
                // the scanned range loses its last entry.
                if (idInstance >= variableCache)
                {
                    break;
                }


                if (this.previousName[mouseScreen - 1] == pathToken)
                {
                    mouseScreen--;
                    if (mouseScreen == 0)
                    {
                        break;
                    }

                    transactionSet = true;
                }

                bool subscriberProperty = Double.TryParse(System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen), NumberStyles.Float, CultureInfo.InvariantCulture, out staticDelete);
                processElement.Add(staticDelete);


            } while (transactionSet == false);
        }

        return processElement.ToArray();
    }


    /// <summary>
    /// True when the lengths match and the first length bytes of the buffer equal the string
    /// character by character; the comparison is by numeric value, so it suits ASCII names.
    /// </summary>
    private Boolean ExitCommand(Byte[] previousName, int idInstance, String variableCache)
    {
        if (idInstance != variableCache.Length)
        {
            return false;
        }

        for (int i = 0; i < idInstance; i++)
        {
            if (previousName[i] != variableCache[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads three header entries, each found by searching for its key: a six-number array that
    /// becomes the font matrix, a four-number box that becomes timerSet, and the encoding. Entries
    /// that are absent or have the wrong number count leave the earlier values in place.
    /// </summary>
    private void DisableProcess(Byte[] previousName, int idInstance)
    {
        int mouseScreen = 0; ;
        int processPath = 0;


        int versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43126));

        if (versionToken != -1)
        {
            double[] treeData = this.SearchSelection(previousName, versionToken + SolutionSettings.OrderToolbar(43126).Length, idInstance, '[', ']');
            if (treeData.Length == 6)
            {
                this.versionDisposed = new PdfMatrix(treeData[0], treeData[1], treeData[2], treeData[3], treeData[4], treeData[5]);
            }
        }

        versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43149));
        if (versionToken != -1)
        {
            int bboxStart = versionToken + SolutionSettings.OrderToolbar(43149).Length;
            while (bboxStart < idInstance && (previousName[bboxStart] == 32 || previousName[bboxStart] == 13 || previousName[bboxStart] == 10))
            {
                bboxStart++;
            }
            // The box may use braces or brackets; the first non-whitespace byte after the key
            // decides which pair SearchSelection looks for.
            bool bboxBraced = bboxStart < idInstance && previousName[bboxStart] == '{';
            double[] searchCoordinate = this.SearchSelection(previousName, bboxStart, idInstance, bboxBraced ? '{' : '[', bboxBraced ? '}' : ']');
            if (searchCoordinate.Length == 4)
            {
                this.timerSet = new BoundingBox(searchCoordinate[0], searchCoordinate[1], searchCoordinate[2], searchCoordinate[3]);
            }
        }

        versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43168));
        if (versionToken != -1)
        {
            processPath = LoadOutline(previousName, versionToken + SolutionSettings.OrderToolbar(43168).Length, idInstance, this.previousName, out mouseScreen);
            int outlineDialog = -1;
            int outlinePrevious = 0;

            // A first token equal to one fixed name sets syncObjectID, and the default tables are
            // kept; any other token is read as an entry count.
            this.syncObjectID = ExitCommand(this.previousName, mouseScreen, SolutionSettings.OrderToolbar(43187));
            if (this.syncObjectID == false)
            {
                int commandInfo = 0;
                // A first token that is not an integer gives 0 here, and then no entries are read.
                bool persistentRepaint = Int32.TryParse(System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen), NumberStyles.Float, CultureInfo.InvariantCulture, out commandInfo);
                if (commandInfo > 0)
                {
                    // Entries are read as a small state machine. The marker token moves to state
                    // 1, an integer in state 1 becomes the code and moves to state 2, and the next
                    // token is the name, stored without its first character in both tables before
                    // the state returns to -1. Example: the marker, then 65, then '/X' stores 'X'
                    // at code 65.
                    while (true)
                    {
                        processPath = LoadOutline(previousName, processPath, idInstance, this.previousName, out mouseScreen);
                        if (mouseScreen == 0)
                        {
                            break;
                        }

                        if (processPath >= idInstance)
                        {
                            break;
                        }

                        // The marker is checked first, so it restarts an entry from any state.
                        if (ExitCommand(this.previousName, mouseScreen, SolutionSettings.OrderToolbar(43220)))
                        {
                            outlineDialog = 1;
                        }
                        else if (outlineDialog == 1)
                        {
                            bool eventInfo = Int32.TryParse(System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen), NumberStyles.Float, CultureInfo.InvariantCulture, out outlinePrevious);
                            if (eventInfo)
                            {
                                outlineDialog = 2;
                            }
                        }
                        else if (outlineDialog == 2)
                        {
                            String containsRow = System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen);
                            // Codes outside 0 to 255 are parsed but not stored.
                            if (outlinePrevious >= 0 && outlinePrevious < this.activeUrl.Length && outlinePrevious < this.propStoreMap.Length)
                            {
                                this.activeUrl[(int)outlinePrevious] = containsRow.Substring(1);
                                this.propStoreMap[(int)outlinePrevious] = containsRow.Substring(1);
                            }
                            outlineDialog = -1;
                        }
                        else if (ExitCommand(this.previousName, mouseScreen, SolutionSettings.OrderToolbar(43227)))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds its key in the decrypted body, reads the token that starts six bytes past the match
    /// start, and parses it as an integer into rootCategory. TryParse writes its out argument even
    /// on failure, so a non-numeric token sets rootCategory to 0 and no leading bytes are then
    /// dropped; a missing key or an empty token keeps the default of 4.
    /// </summary>
    private void RegisterSelection(byte[] previousName, int idInstance)
    {
        int versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43244));
        if (versionToken == -1)
        {
            return;
        }

        versionToken = versionToken + 6;
        int mouseScreen = 0;
        LoadOutline(previousName, versionToken, idInstance, this.previousName, out mouseScreen);

        if (mouseScreen > 0)
        {
            bool parameterUri = Int32.TryParse(System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen), NumberStyles.Float, CultureInfo.InvariantCulture, out rootCategory);
        }


    }

    /// <summary>
    /// Reads the subroutine section: the count token six bytes past the key's match start, then
    /// tokens up to the first marker token, then one entry per count through DetachDatabase, which
    /// advances versionToken by reference.
    /// </summary>
    private void SearchFunction(byte[] previousName, int idInstance)
    {
        int versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43257));
        if (versionToken == -1)
        {
            return;
        }

        versionToken = versionToken + 6;
        int mouseScreen = 0;
        versionToken = CleanBuilder(previousName, versionToken, idInstance, this.previousName, out mouseScreen);
        int outlinePrevious = 0;

        Boolean persistentRepaint = false;
        do
        {
            versionToken = LoadOutline(previousName, versionToken, idInstance, this.previousName, out outlinePrevious);
            if (outlinePrevious == 0)
            {
                break;
            }

            if (versionToken >= idInstance)
            {
                break;
            }


            persistentRepaint = ExitCommand(this.previousName, outlinePrevious, SolutionSettings.OrderToolbar(43220));
        } while (persistentRepaint == false);

        if (persistentRepaint == true)
        {
            // DetachDatabase expects each entry to begin with the marker token, so the position is
            // moved back three bytes onto the marker that ended the scan above.
            versionToken = versionToken - 3;

            // Each call consumes at least the first token it reads, so an entry that does not
            // start with the marker is passed over token by token until the count runs out.
            for (int i = 0; i < mouseScreen; i++)
            {
                DetachDatabase(previousName, idInstance, ref versionToken);
            }
        }
    }

    /// <summary>
    /// Parses one subroutine entry: marker, index, byte length, one word, a single separator byte,
    /// then that many binary bytes. The binary bytes are decrypted with key 4330, the first
    /// rootCategory plaintext bytes are dropped, and the result is stored under the index.
    /// </summary>
    private void DetachDatabase(byte[] previousName, int idInstance, ref int variableCache)
    {
        int mouseScreen = 0;
        variableCache = LoadOutline(previousName, variableCache, idInstance, this.previousName, out mouseScreen);

        if (mouseScreen == 0)
        {
            return;
        }

        if (variableCache >= idInstance)
        {
            return;
        }

        if (ExitCommand(this.previousName, mouseScreen, SolutionSettings.OrderToolbar(43220)) == false)
        {
            return;
        }

        int processPath = 0;
        variableCache = CleanBuilder(previousName, variableCache, idInstance, this.previousName, out processPath);

        if (processPath >= 0)
        {
            int particularSchema = 0;
            variableCache = CleanBuilder(previousName, variableCache, idInstance, this.previousName, out particularSchema);

            if (particularSchema > 0)
            {
                variableCache = LoadOutline(previousName, variableCache, idInstance, this.previousName, out mouseScreen);
                // The word reader stops on the separator without consuming it, so one byte is
                // added to land on the first binary byte.
                variableCache = variableCache + 1;

                // leave space for length and magic number 4330.
                byte[] addIcon = UnregisterControl(previousName, variableCache, particularSchema, 4330, this.rootCategory);
                this.previousValues[processPath] = addIcon;

                // The binary data is skipped by its length, not tokenized, because it may contain
                // whitespace bytes; the step is clamped to the bytes left, and then the rest of
                // the line up to CR or LF is skipped.
                variableCache = variableCache + Math.Min(particularSchema, idInstance - variableCache);
                while (variableCache < idInstance && previousName[variableCache] != 10 && previousName[variableCache] != 13)
                {
                    variableCache = variableCache + 1;
                }
            }
        }
    }

    /// <summary>
    /// Reads the glyph program section: the count token twelve bytes past the key's match start,
    /// then moves to the first '/' and parses that many entries with InsertStub.
    /// </summary>
    private void DisableSolution(byte[] previousName, int idInstance)
    {
        int versionToken = CopyPath(previousName, 0, idInstance, SolutionSettings.OrderToolbar(43270));
        if (versionToken == -1)
        {
            return;
        }

        versionToken = versionToken + 12;
        int mouseScreen = 0;
        versionToken = CleanBuilder(previousName, versionToken, idInstance, this.previousName, out mouseScreen);

        while (versionToken < idInstance && previousName[versionToken] != '/')
        {
            versionToken++;
        }

        for (int i = 0; i < mouseScreen; i++)
        {
            InsertStub(previousName, idInstance, ref versionToken);
        }
    }

    /// <summary>
    /// Parses one named entry starting at a '/': the name, its byte length, one word, a separator
    /// byte, then the binary data, which is decrypted with key 4330 minus rootCategory leading
    /// bytes and stored under the name without the '/'. When the position is not on a '/' it
    /// returns without moving, so every later call in the loop also stores nothing.
    /// </summary>
    private void InsertStub(byte[] previousName, int idInstance, ref int variableCache)
    {
        if (variableCache >= previousName.Length)
        {
            return;
        }

        if (previousName[variableCache] != '/')
        {
            return;
        }

        int mouseScreen = 0;
        variableCache = LoadOutline(previousName, variableCache, idInstance, this.previousName, out mouseScreen);
        if (mouseScreen == 0)
        {
            return;
        }

        String userDataElement = System.Text.Encoding.UTF8.GetString(this.previousName, 0, mouseScreen);
        userDataElement = userDataElement.Substring(1);

        int processPath = 0;
        variableCache = CleanBuilder(previousName, variableCache, idInstance, this.previousName, out processPath);
        variableCache = LoadOutline(previousName, variableCache, idInstance, this.previousName, out mouseScreen);
        variableCache = variableCache + 1;

        // leave space for length and magic number 4330.
        byte[] addIcon = UnregisterControl(previousName, variableCache, processPath, 4330, this.rootCategory);
        this.userDataCollection[userDataElement] = addIcon;

        // Skips the binary data by its clamped length; Math.Max keeps the step from going negative
        // when the position is already past the end index.
        variableCache = variableCache + Math.Max(0, Math.Min(processPath, idInstance - variableCache));
        // Reads and discards the word that closes the entry, then skips whitespace so the next
        // call starts on the next '/'.
        variableCache = LoadOutline(previousName, variableCache, idInstance, this.previousName, out mouseScreen);

        while (variableCache < idInstance && (previousName[variableCache] == 32 || previousName[variableCache] == 13 || previousName[variableCache] == 10))
        {
            variableCache = variableCache + 1;
        }
    }
}
