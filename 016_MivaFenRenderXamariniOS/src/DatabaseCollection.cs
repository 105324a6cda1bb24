/*
 * Loads a font program from a stream and serves its glyph outlines by character code or glyph
 * name. ExtractDevice reads a clear-text header up to a marker, then takes the rest of the stream
 * as a binary body and deciphers it with a running-key cipher. From the header it takes the font
 * matrix, the bounds and the encoding; from the deciphered body it takes numbered subroutines and
 * named glyph strings. Two 256-entry code-to-name tables are seeded in the constructor and may be
 * overwritten by the header's encoding; their names key the charStrings dictionary. All parsing
 * shares one token buffer and one skip table, so calls on one instance must not overlap.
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

namespace MivaFen.Render.Xamarin.iOS
{
  /// <summary>
  /// Holds the state of one parsed font. The lookup methods return null until ExtractDevice has
  /// filled the dictionaries, because those start empty.
  /// </summary>
  internal class DatabaseCollection : ControlList
  {
    /// <summary>
    /// Set by ParseFontDictionary when the token after the encoding key equals a looked-up name.
    /// While it is true, the seeded name tables are left as they are.
    /// </summary>
    private bool usesStandardEncoding;
    /// <summary>
    /// Replaced only when the header has at least six numbers after the matrix key. ExtractDevice
    /// derives its units value from M11.
    /// </summary>
    private PdfMatrix fontMatrix;
    /// <summary>
    /// Scratch space shared by every token reader. A token longer than 1024 bytes keeps only its
    /// first 1024 bytes, though the rest of it is still consumed.
    /// </summary>
    private byte[] tokenBuffer;
    /// <summary>
    /// Second code-to-name table. It is seeded the same as glyphNames and updated together with it
    /// by a custom encoding; RebuildMenu reads it.
    /// </summary>
    private string[] codeGlyphNames;
    private string[] glyphNames;
    /// <summary>
    /// Number of leading bytes dropped from each deciphered subroutine or glyph string. It is 4
    /// unless ParseLenIV reads another value; a negative value makes Decrypt copy the bytes without
    /// deciphering them.
    /// </summary>
    private int lenIV;
    /// <summary>
    /// Bad-character shift table for FindPattern, indexed by byte value and rebuilt on every
    /// search.
    /// </summary>
    private int[] skipTable;
    /// <summary>
    /// Deciphered subroutines keyed by index. When an index repeats, the last one read is kept.
    /// </summary>
    private Dictionary<int, byte[]> subroutines;
    /// <summary>
    /// Deciphered glyph strings keyed by their name token minus its first character. When a name
    /// repeats, the last one read is kept.
    /// </summary>
    private Dictionary<string, byte[]> charStrings;
    /// <summary>
    /// Stays null until ExtractDevice creates it with a single record.
    /// </summary>
    private OtfEncodingRecordTable[] encodingTables;

    /// <summary>
    /// The name tables are seeded here so that code lookups work even when a header has no custom
    /// encoding. ParseFontDictionary later overwrites entries in place rather than replacing the
    /// arrays.
    /// </summary>
    internal DatabaseCollection()
    {
      this.fontMatrix = new PdfMatrix();
      this.tokenBuffer = new byte[1024];
      this.skipTable = new int[256];
      this.lenIV = 4;
      this.subroutines = new Dictionary<int, byte[]>();
      this.charStrings = new Dictionary<string, byte[]>();
      this.queryPosition = NetworkSite.idLength;
      this.InitializeGlyphNames();
      this.InitializeCodeGlyphNames();
    }

    /// <summary>
    /// Reports whether the last parsed header named the looked-up standard encoding. It is false
    /// before ExtractDevice runs.
    /// </summary>
    internal bool ExitDatabase
    {
      get
      {
        return this.usesStandardEncoding;
      }
    }

    /// <summary>
    /// Returns the array itself, not a copy, so entries that ParseFontDictionary writes later show
    /// through to holders of this reference.
    /// </summary>
    internal override string[] AddFunction
    {
      get
      {
        return this.glyphNames;
      }
    }

    internal override OtfEncodingRecordTable[] AttachStream
    {
      get
      {
        return this.encodingTables;
      }
    }

    /// <summary>
    /// Reads up to 24 bytes from the stream's current position, decodes them as UTF-8 and reports
    /// whether either of two looked-up signatures appears in them. The stream is left advanced by
    /// the bytes read, so a caller that parses afterwards has to reposition it. A short read leaves
    /// the rest of the buffer zero.
    /// </summary>
    internal static bool InsertCommand(Stream stream)
    {
      byte[] buffer = new byte[24];
      stream.Read(buffer, 0, buffer.Length);
      string str = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
      if (str.IndexOf(AspectEventArgs.AddConnection(44663)) == -1)
        return str.IndexOf(AspectEventArgs.AddConnection(44684)) != -1;
      return true;
    }

    /// <summary>
    /// Fills all 256 slots with one default name, then overrides codes 32–126 and chosen codes from
    /// 161 to 251. Codes 0–31, 127–160 and the skipped codes above 160 keep the default.
    /// </summary>
    private void InitializeGlyphNames()
    {
      this.glyphNames = new string[256];
      for (int index = 0; index < this.glyphNames.Length; ++index)
        this.glyphNames[index] = AspectEventArgs.AddConnection(30907);
      this.glyphNames[32] = AspectEventArgs.AddConnection(30922);
      this.glyphNames[33] = AspectEventArgs.AddConnection(30933);
      this.glyphNames[34] = AspectEventArgs.AddConnection(30946);
      this.glyphNames[35] = AspectEventArgs.AddConnection(30963);
      this.glyphNames[36] = AspectEventArgs.AddConnection(30984);
      this.glyphNames[37] = AspectEventArgs.AddConnection(30997);
      this.glyphNames[38] = AspectEventArgs.AddConnection(31012);
      this.glyphNames[39] = AspectEventArgs.AddConnection(31031);
      this.glyphNames[40] = AspectEventArgs.AddConnection(31052);
      this.glyphNames[41] = AspectEventArgs.AddConnection(31071);
      this.glyphNames[42] = AspectEventArgs.AddConnection(31092);
      this.glyphNames[43] = AspectEventArgs.AddConnection(31109);
      this.glyphNames[44] = AspectEventArgs.AddConnection(31118);
      this.glyphNames[45] = AspectEventArgs.AddConnection(31129);
      this.glyphNames[46] = AspectEventArgs.AddConnection(31142);
      this.glyphNames[47] = AspectEventArgs.AddConnection(31155);
      this.glyphNames[48] = AspectEventArgs.AddConnection(31166);
      this.glyphNames[49] = AspectEventArgs.AddConnection(31175);
      this.glyphNames[50] = AspectEventArgs.AddConnection(31182);
      this.glyphNames[51] = AspectEventArgs.AddConnection(31189);
      this.glyphNames[52] = AspectEventArgs.AddConnection(31200);
      this.glyphNames[53] = AspectEventArgs.AddConnection(31209);
      this.glyphNames[54] = AspectEventArgs.AddConnection(31218);
      this.glyphNames[55] = AspectEventArgs.AddConnection(31225);
      this.glyphNames[56] = AspectEventArgs.AddConnection(31236);
      this.glyphNames[57] = AspectEventArgs.AddConnection(31247);
      this.glyphNames[58] = AspectEventArgs.AddConnection(31256);
      this.glyphNames[59] = AspectEventArgs.AddConnection(31267);
      this.glyphNames[60] = AspectEventArgs.AddConnection(31286);
      this.glyphNames[61] = AspectEventArgs.AddConnection(31295);
      this.glyphNames[62] = AspectEventArgs.AddConnection(31306);
      this.glyphNames[63] = AspectEventArgs.AddConnection(31321);
      this.glyphNames[64] = AspectEventArgs.AddConnection(31338);
      this.glyphNames[65] = AspectEventArgs.AddConnection(31343);
      this.glyphNames[66] = AspectEventArgs.AddConnection(31346);
      this.glyphNames[67] = AspectEventArgs.AddConnection(31349);
      this.glyphNames[68] = AspectEventArgs.AddConnection(31352);
      this.glyphNames[69] = AspectEventArgs.AddConnection(31355);
      this.glyphNames[70] = AspectEventArgs.AddConnection(31358);
      this.glyphNames[71] = AspectEventArgs.AddConnection(31361);
      this.glyphNames[72] = AspectEventArgs.AddConnection(166);
      this.glyphNames[73] = AspectEventArgs.AddConnection(31364);
      this.glyphNames[74] = AspectEventArgs.AddConnection(31367);
      this.glyphNames[75] = AspectEventArgs.AddConnection(31370);
      this.glyphNames[76] = AspectEventArgs.AddConnection(31373);
      this.glyphNames[77] = AspectEventArgs.AddConnection(31376);
      this.glyphNames[78] = AspectEventArgs.AddConnection(31379);
      this.glyphNames[79] = AspectEventArgs.AddConnection(31382);
      this.glyphNames[80] = AspectEventArgs.AddConnection(31385);
      this.glyphNames[81] = AspectEventArgs.AddConnection(31388);
      this.glyphNames[82] = AspectEventArgs.AddConnection(31391);
      this.glyphNames[83] = AspectEventArgs.AddConnection(31394);
      this.glyphNames[84] = AspectEventArgs.AddConnection(31397);
      this.glyphNames[85] = AspectEventArgs.AddConnection(31400);
      this.glyphNames[86] = AspectEventArgs.AddConnection(163);
      this.glyphNames[87] = AspectEventArgs.AddConnection(31403);
      this.glyphNames[88] = AspectEventArgs.AddConnection(31406);
      this.glyphNames[89] = AspectEventArgs.AddConnection(31409);
      this.glyphNames[90] = AspectEventArgs.AddConnection(31412);
      this.glyphNames[91] = AspectEventArgs.AddConnection(31415);
      this.glyphNames[92] = AspectEventArgs.AddConnection(31438);
      this.glyphNames[93] = AspectEventArgs.AddConnection(31457);
      this.glyphNames[94] = AspectEventArgs.AddConnection(31482);
      this.glyphNames[95] = AspectEventArgs.AddConnection(31505);
      this.glyphNames[96] = AspectEventArgs.AddConnection(31526);
      this.glyphNames[97] = AspectEventArgs.AddConnection(31545);
      this.glyphNames[98] = AspectEventArgs.AddConnection(31548);
      this.glyphNames[99] = AspectEventArgs.AddConnection(31551);
      this.glyphNames[100] = AspectEventArgs.AddConnection(31554);
      this.glyphNames[101] = AspectEventArgs.AddConnection(31557);
      this.glyphNames[102] = AspectEventArgs.AddConnection(31560);
      this.glyphNames[103] = AspectEventArgs.AddConnection(31563);
      this.glyphNames[104] = AspectEventArgs.AddConnection(31566);
      this.glyphNames[105] = AspectEventArgs.AddConnection(31569);
      this.glyphNames[106] = AspectEventArgs.AddConnection(31572);
      this.glyphNames[107] = AspectEventArgs.AddConnection(31575);
      this.glyphNames[108] = AspectEventArgs.AddConnection(31578);
      this.glyphNames[109] = AspectEventArgs.AddConnection(31581);
      this.glyphNames[110] = AspectEventArgs.AddConnection(31584);
      this.glyphNames[111] = AspectEventArgs.AddConnection(31587);
      this.glyphNames[112] = AspectEventArgs.AddConnection(31590);
      this.glyphNames[113] = AspectEventArgs.AddConnection(31593);
      this.glyphNames[114] = AspectEventArgs.AddConnection(31596);
      this.glyphNames[115] = AspectEventArgs.AddConnection(31599);
      this.glyphNames[116] = AspectEventArgs.AddConnection(31602);
      this.glyphNames[117] = AspectEventArgs.AddConnection(31605);
      this.glyphNames[118] = AspectEventArgs.AddConnection(31608);
      this.glyphNames[119] = AspectEventArgs.AddConnection(31611);
      this.glyphNames[120] = AspectEventArgs.AddConnection(31614);
      this.glyphNames[121] = AspectEventArgs.AddConnection(31617);
      this.glyphNames[122] = AspectEventArgs.AddConnection(31620);
      this.glyphNames[123] = AspectEventArgs.AddConnection(31623);
      this.glyphNames[124] = AspectEventArgs.AddConnection(31642);
      this.glyphNames[125] = AspectEventArgs.AddConnection(31649);
      this.glyphNames[126] = AspectEventArgs.AddConnection(31670);
      this.glyphNames[161] = AspectEventArgs.AddConnection(31691);
      this.glyphNames[162] = AspectEventArgs.AddConnection(31712);
      this.glyphNames[163] = AspectEventArgs.AddConnection(31721);
      this.glyphNames[164] = AspectEventArgs.AddConnection(31738);
      this.glyphNames[165] = AspectEventArgs.AddConnection(31755);
      this.glyphNames[166] = AspectEventArgs.AddConnection(31762);
      this.glyphNames[167] = AspectEventArgs.AddConnection(31775);
      this.glyphNames[168] = AspectEventArgs.AddConnection(44713);
      this.glyphNames[169] = AspectEventArgs.AddConnection(31807);
      this.glyphNames[170] = AspectEventArgs.AddConnection(31830);
      this.glyphNames[171] = AspectEventArgs.AddConnection(31855);
      this.glyphNames[172] = AspectEventArgs.AddConnection(31882);
      this.glyphNames[173] = AspectEventArgs.AddConnection(31909);
      this.glyphNames[174] = AspectEventArgs.AddConnection(31938);
      this.glyphNames[175] = AspectEventArgs.AddConnection(31943);
      this.glyphNames[177] = AspectEventArgs.AddConnection(31948);
      this.glyphNames[178] = AspectEventArgs.AddConnection(31961);
      this.glyphNames[179] = AspectEventArgs.AddConnection(31974);
      this.glyphNames[180] = AspectEventArgs.AddConnection(31993);
      this.glyphNames[182] = AspectEventArgs.AddConnection(32022);
      this.glyphNames[183] = AspectEventArgs.AddConnection(32041);
      this.glyphNames[184] = AspectEventArgs.AddConnection(32054);
      this.glyphNames[185] = AspectEventArgs.AddConnection(32083);
      this.glyphNames[186] = AspectEventArgs.AddConnection(32108);
      this.glyphNames[187] = AspectEventArgs.AddConnection(32135);
      this.glyphNames[188] = AspectEventArgs.AddConnection(32164);
      this.glyphNames[189] = AspectEventArgs.AddConnection(32181);
      this.glyphNames[191] = AspectEventArgs.AddConnection(32204);
      this.glyphNames[193] = AspectEventArgs.AddConnection(32229);
      this.glyphNames[194] = AspectEventArgs.AddConnection(32240);
      this.glyphNames[195] = AspectEventArgs.AddConnection(32251);
      this.glyphNames[196] = AspectEventArgs.AddConnection(32272);
      this.glyphNames[197] = AspectEventArgs.AddConnection(32283);
      this.glyphNames[198] = AspectEventArgs.AddConnection(32296);
      this.glyphNames[199] = AspectEventArgs.AddConnection(32307);
      this.glyphNames[200] = AspectEventArgs.AddConnection(32326);
      this.glyphNames[202] = AspectEventArgs.AddConnection(32343);
      this.glyphNames[203] = AspectEventArgs.AddConnection(32352);
      this.glyphNames[205] = AspectEventArgs.AddConnection(32367);
      this.glyphNames[206] = AspectEventArgs.AddConnection(32392);
      this.glyphNames[207] = AspectEventArgs.AddConnection(32405);
      this.glyphNames[208] = AspectEventArgs.AddConnection(32416);
      this.glyphNames[225] = AspectEventArgs.AddConnection(32429);
      this.glyphNames[227] = AspectEventArgs.AddConnection(32434);
      this.glyphNames[232] = AspectEventArgs.AddConnection(32457);
      this.glyphNames[233] = AspectEventArgs.AddConnection(32470);
      this.glyphNames[234] = AspectEventArgs.AddConnection(32483);
      this.glyphNames[235] = AspectEventArgs.AddConnection(32488);
      this.glyphNames[241] = AspectEventArgs.AddConnection(32513);
      this.glyphNames[245] = AspectEventArgs.AddConnection(32518);
      this.glyphNames[248] = AspectEventArgs.AddConnection(32535);
      this.glyphNames[249] = AspectEventArgs.AddConnection(32548);
      this.glyphNames[250] = AspectEventArgs.AddConnection(32561);
      this.glyphNames[251] = AspectEventArgs.AddConnection(32566);
    }

    /// <summary>
    /// Builds the same table as InitializeGlyphNames into a separate array, so the two tables start
    /// equal but are read through different paths.
    /// </summary>
    private void InitializeCodeGlyphNames()
    {
      this.codeGlyphNames = new string[256];
      for (int index = 0; index < this.codeGlyphNames.Length; ++index)
        this.codeGlyphNames[index] = AspectEventArgs.AddConnection(30907);
      this.codeGlyphNames[32] = AspectEventArgs.AddConnection(30922);
      this.codeGlyphNames[33] = AspectEventArgs.AddConnection(30933);
      this.codeGlyphNames[34] = AspectEventArgs.AddConnection(30946);
      this.codeGlyphNames[35] = AspectEventArgs.AddConnection(30963);
      this.codeGlyphNames[36] = AspectEventArgs.AddConnection(30984);
      this.codeGlyphNames[37] = AspectEventArgs.AddConnection(30997);
      this.codeGlyphNames[38] = AspectEventArgs.AddConnection(31012);
      this.codeGlyphNames[39] = AspectEventArgs.AddConnection(31031);
      this.codeGlyphNames[40] = AspectEventArgs.AddConnection(31052);
      this.codeGlyphNames[41] = AspectEventArgs.AddConnection(31071);
      this.codeGlyphNames[42] = AspectEventArgs.AddConnection(31092);
      this.codeGlyphNames[43] = AspectEventArgs.AddConnection(31109);
      this.codeGlyphNames[44] = AspectEventArgs.AddConnection(31118);
      this.codeGlyphNames[45] = AspectEventArgs.AddConnection(31129);
      this.codeGlyphNames[46] = AspectEventArgs.AddConnection(31142);
      this.codeGlyphNames[47] = AspectEventArgs.AddConnection(31155);
      this.codeGlyphNames[48] = AspectEventArgs.AddConnection(31166);
      this.codeGlyphNames[49] = AspectEventArgs.AddConnection(31175);
      this.codeGlyphNames[50] = AspectEventArgs.AddConnection(31182);
      this.codeGlyphNames[51] = AspectEventArgs.AddConnection(31189);
      this.codeGlyphNames[52] = AspectEventArgs.AddConnection(31200);
      this.codeGlyphNames[53] = AspectEventArgs.AddConnection(31209);
      this.codeGlyphNames[54] = AspectEventArgs.AddConnection(31218);
      this.codeGlyphNames[55] = AspectEventArgs.AddConnection(31225);
      this.codeGlyphNames[56] = AspectEventArgs.AddConnection(31236);
      this.codeGlyphNames[57] = AspectEventArgs.AddConnection(31247);
      this.codeGlyphNames[58] = AspectEventArgs.AddConnection(31256);
      this.codeGlyphNames[59] = AspectEventArgs.AddConnection(31267);
      this.codeGlyphNames[60] = AspectEventArgs.AddConnection(31286);
      this.codeGlyphNames[61] = AspectEventArgs.AddConnection(31295);
      this.codeGlyphNames[62] = AspectEventArgs.AddConnection(31306);
      this.codeGlyphNames[63] = AspectEventArgs.AddConnection(31321);
      this.codeGlyphNames[64] = AspectEventArgs.AddConnection(31338);
      this.codeGlyphNames[65] = AspectEventArgs.AddConnection(31343);
      this.codeGlyphNames[66] = AspectEventArgs.AddConnection(31346);
      this.codeGlyphNames[67] = AspectEventArgs.AddConnection(31349);
      this.codeGlyphNames[68] = AspectEventArgs.AddConnection(31352);
      this.codeGlyphNames[69] = AspectEventArgs.AddConnection(31355);
      this.codeGlyphNames[70] = AspectEventArgs.AddConnection(31358);
      this.codeGlyphNames[71] = AspectEventArgs.AddConnection(31361);
      this.codeGlyphNames[72] = AspectEventArgs.AddConnection(166);
      this.codeGlyphNames[73] = AspectEventArgs.AddConnection(31364);
      this.codeGlyphNames[74] = AspectEventArgs.AddConnection(31367);
      this.codeGlyphNames[75] = AspectEventArgs.AddConnection(31370);
      this.codeGlyphNames[76] = AspectEventArgs.AddConnection(31373);
      this.codeGlyphNames[77] = AspectEventArgs.AddConnection(31376);
      this.codeGlyphNames[78] = AspectEventArgs.AddConnection(31379);
      this.codeGlyphNames[79] = AspectEventArgs.AddConnection(31382);
      this.codeGlyphNames[80] = AspectEventArgs.AddConnection(31385);
      this.codeGlyphNames[81] = AspectEventArgs.AddConnection(31388);
      this.codeGlyphNames[82] = AspectEventArgs.AddConnection(31391);
      this.codeGlyphNames[83] = AspectEventArgs.AddConnection(31394);
      this.codeGlyphNames[84] = AspectEventArgs.AddConnection(31397);
      this.codeGlyphNames[85] = AspectEventArgs.AddConnection(31400);
      this.codeGlyphNames[86] = AspectEventArgs.AddConnection(163);
      this.codeGlyphNames[87] = AspectEventArgs.AddConnection(31403);
      this.codeGlyphNames[88] = AspectEventArgs.AddConnection(31406);
      this.codeGlyphNames[89] = AspectEventArgs.AddConnection(31409);
      this.codeGlyphNames[90] = AspectEventArgs.AddConnection(31412);
      this.codeGlyphNames[91] = AspectEventArgs.AddConnection(31415);
      this.codeGlyphNames[92] = AspectEventArgs.AddConnection(31438);
      this.codeGlyphNames[93] = AspectEventArgs.AddConnection(31457);
      this.codeGlyphNames[94] = AspectEventArgs.AddConnection(31482);
      this.codeGlyphNames[95] = AspectEventArgs.AddConnection(31505);
      this.codeGlyphNames[96] = AspectEventArgs.AddConnection(31526);
      this.codeGlyphNames[97] = AspectEventArgs.AddConnection(31545);
      this.codeGlyphNames[98] = AspectEventArgs.AddConnection(31548);
      this.codeGlyphNames[99] = AspectEventArgs.AddConnection(31551);
      this.codeGlyphNames[100] = AspectEventArgs.AddConnection(31554);
      this.codeGlyphNames[101] = AspectEventArgs.AddConnection(31557);
      this.codeGlyphNames[102] = AspectEventArgs.AddConnection(31560);
      this.codeGlyphNames[103] = AspectEventArgs.AddConnection(31563);
      this.codeGlyphNames[104] = AspectEventArgs.AddConnection(31566);
      this.codeGlyphNames[105] = AspectEventArgs.AddConnection(31569);
      this.codeGlyphNames[106] = AspectEventArgs.AddConnection(31572);
      this.codeGlyphNames[107] = AspectEventArgs.AddConnection(31575);
      this.codeGlyphNames[108] = AspectEventArgs.AddConnection(31578);
      this.codeGlyphNames[109] = AspectEventArgs.AddConnection(31581);
      this.codeGlyphNames[110] = AspectEventArgs.AddConnection(31584);
      this.codeGlyphNames[111] = AspectEventArgs.AddConnection(31587);
      this.codeGlyphNames[112] = AspectEventArgs.AddConnection(31590);
      this.codeGlyphNames[113] = AspectEventArgs.AddConnection(31593);
      this.codeGlyphNames[114] = AspectEventArgs.AddConnection(31596);
      this.codeGlyphNames[115] = AspectEventArgs.AddConnection(31599);
      this.codeGlyphNames[116] = AspectEventArgs.AddConnection(31602);
      this.codeGlyphNames[117] = AspectEventArgs.AddConnection(31605);
      this.codeGlyphNames[118] = AspectEventArgs.AddConnection(31608);
      this.codeGlyphNames[119] = AspectEventArgs.AddConnection(31611);
      this.codeGlyphNames[120] = AspectEventArgs.AddConnection(31614);
      this.codeGlyphNames[121] = AspectEventArgs.AddConnection(31617);
      this.codeGlyphNames[122] = AspectEventArgs.AddConnection(31620);
      this.codeGlyphNames[123] = AspectEventArgs.AddConnection(31623);
      this.codeGlyphNames[124] = AspectEventArgs.AddConnection(31642);
      this.codeGlyphNames[125] = AspectEventArgs.AddConnection(31649);
      this.codeGlyphNames[126] = AspectEventArgs.AddConnection(31670);
      this.codeGlyphNames[161] = AspectEventArgs.AddConnection(31691);
      this.codeGlyphNames[162] = AspectEventArgs.AddConnection(31712);
      this.codeGlyphNames[163] = AspectEventArgs.AddConnection(31721);
      this.codeGlyphNames[164] = AspectEventArgs.AddConnection(31738);
      this.codeGlyphNames[165] = AspectEventArgs.AddConnection(31755);
      this.codeGlyphNames[166] = AspectEventArgs.AddConnection(31762);
      this.codeGlyphNames[167] = AspectEventArgs.AddConnection(31775);
      this.codeGlyphNames[168] = AspectEventArgs.AddConnection(44713);
      this.codeGlyphNames[169] = AspectEventArgs.AddConnection(31807);
      this.codeGlyphNames[170] = AspectEventArgs.AddConnection(31830);
      this.codeGlyphNames[171] = AspectEventArgs.AddConnection(31855);
      this.codeGlyphNames[172] = AspectEventArgs.AddConnection(31882);
      this.codeGlyphNames[173] = AspectEventArgs.AddConnection(31909);
      this.codeGlyphNames[174] = AspectEventArgs.AddConnection(31938);
      this.codeGlyphNames[175] = AspectEventArgs.AddConnection(31943);
      this.codeGlyphNames[177] = AspectEventArgs.AddConnection(31948);
      this.codeGlyphNames[178] = AspectEventArgs.AddConnection(31961);
      this.codeGlyphNames[179] = AspectEventArgs.AddConnection(31974);
      this.codeGlyphNames[180] = AspectEventArgs.AddConnection(31993);
      this.codeGlyphNames[182] = AspectEventArgs.AddConnection(32022);
      this.codeGlyphNames[183] = AspectEventArgs.AddConnection(32041);
      this.codeGlyphNames[184] = AspectEventArgs.AddConnection(32054);
      this.codeGlyphNames[185] = AspectEventArgs.AddConnection(32083);
      this.codeGlyphNames[186] = AspectEventArgs.AddConnection(32108);
      this.codeGlyphNames[187] = AspectEventArgs.AddConnection(32135);
      this.codeGlyphNames[188] = AspectEventArgs.AddConnection(32164);
      this.codeGlyphNames[189] = AspectEventArgs.AddConnection(32181);
      this.codeGlyphNames[191] = AspectEventArgs.AddConnection(32204);
      this.codeGlyphNames[193] = AspectEventArgs.AddConnection(32229);
      this.codeGlyphNames[194] = AspectEventArgs.AddConnection(32240);
      this.codeGlyphNames[195] = AspectEventArgs.AddConnection(32251);
      this.codeGlyphNames[196] = AspectEventArgs.AddConnection(32272);
      this.codeGlyphNames[197] = AspectEventArgs.AddConnection(32283);
      this.codeGlyphNames[198] = AspectEventArgs.AddConnection(32296);
      this.codeGlyphNames[199] = AspectEventArgs.AddConnection(32307);
      this.codeGlyphNames[200] = AspectEventArgs.AddConnection(32326);
      this.codeGlyphNames[202] = AspectEventArgs.AddConnection(32343);
      this.codeGlyphNames[203] = AspectEventArgs.AddConnection(32352);
      this.codeGlyphNames[205] = AspectEventArgs.AddConnection(32367);
      this.codeGlyphNames[206] = AspectEventArgs.AddConnection(32392);
      this.codeGlyphNames[207] = AspectEventArgs.AddConnection(32405);
      this.codeGlyphNames[208] = AspectEventArgs.AddConnection(32416);
      this.codeGlyphNames[225] = AspectEventArgs.AddConnection(32429);
      this.codeGlyphNames[227] = AspectEventArgs.AddConnection(32434);
      this.codeGlyphNames[232] = AspectEventArgs.AddConnection(32457);
      this.codeGlyphNames[233] = AspectEventArgs.AddConnection(32470);
      this.codeGlyphNames[234] = AspectEventArgs.AddConnection(32483);
      this.codeGlyphNames[235] = AspectEventArgs.AddConnection(32488);
      this.codeGlyphNames[241] = AspectEventArgs.AddConnection(32513);
      this.codeGlyphNames[245] = AspectEventArgs.AddConnection(32518);
      this.codeGlyphNames[248] = AspectEventArgs.AddConnection(32535);
      this.codeGlyphNames[249] = AspectEventArgs.AddConnection(32548);
      this.codeGlyphNames[250] = AspectEventArgs.AddConnection(32561);
      this.codeGlyphNames[251] = AspectEventArgs.AddConnection(32566);
    }

    /// <summary>
    /// Codes map to themselves; no translation between character and glyph codes happens here.
    /// </summary>
    internal override int FreeResource(int code)
    {
      return code;
    }

    /// <summary>
    /// Creates a new DiskResolver around this instance on each call, so the outline is built from
    /// whatever this object has parsed when the call happens.
    /// </summary>
    protected override GlyphDefinition TestDirectory(int glyphCode, double size, ExtensibleGraphicPath path)
    {
      return new DiskResolver(this).SortProcess(glyphCode, path);
    }

    /// <summary>
    /// Linear search of currentPropStore for the first entry equal to the name. A missing name
    /// returns 0, the same result as a match in slot 0, so callers cannot tell the two apart.
    /// </summary>
    internal override int IncreaseBookmark(string glyphName)
    {
      int num = 0;
      for (int index = 0; index < this.currentPropStore.Length; ++index)
      {
        if (this.currentPropStore[index] == glyphName)
        {
          num = index;
          break;
        }
      }
      return num;
    }

    /// <summary>
    /// Maps a code to a name through currentPropStore, then the name to a glyph string. The result
    /// is null when the code is outside 0–255 or beyond the table, when the slot is null, or when
    /// no glyph string has that name.
    /// </summary>
    internal byte[] EditWindow(int code)
    {
      byte[] buffer = (byte[]) null;
      if (code >= 0 && code < 256 && code < this.currentPropStore.Length)
      {
        string key = this.currentPropStore[code];
        if (key != null)
          this.charStrings.TryGetValue(key, out buffer);
      }
      return buffer;
    }

    /// <summary>
    /// Same lookup as EditWindow, but through codeGlyphNames. It therefore follows the seeded table
    /// plus any custom encoding, not currentPropStore.
    /// </summary>
    internal byte[] RebuildMenu(int code)
    {
      byte[] buffer = (byte[]) null;
      if (code >= 0 && code < 256 && code < this.codeGlyphNames.Length)
      {
        string key = this.codeGlyphNames[code];
        if (key != null)
          this.charStrings.TryGetValue(key, out buffer);
      }
      return buffer;
    }

    /// <summary>
    /// Returns the deciphered subroutine for this index, or null when none was read for it.
    /// </summary>
    internal byte[] SplitStream(int index)
    {
      byte[] buffer = (byte[]) null;
      this.subroutines.TryGetValue(index, out buffer);
      return buffer;
    }

    /// <summary>
    /// Parses a whole font from the stream, starting at its current position. Afterwards
    /// charStrings, subroutines, the name tables, the bounds, the units value and the single
    /// encoding record are all filled.
    /// </summary>
    internal void ExtractDevice(Stream stream)
    {
      // The header is read first because it leaves the stream just past the marker, and
      // ReadBinaryPart starts from there. Header bytes beyond 16384 are not seen.
      byte[] header = new byte[16384];
      int headerLength = this.ReadClearText(stream, header);
      // At most 256000 body bytes are kept; anything after that is ignored.
      byte[] body = new byte[256000];
      int bodyLength = this.ReadBinaryPart(stream, body);
      int offset = 0;
      // A body that starts with byte 128 followed by 1 or 2 opens with a six-byte segment header:
      // marker, type and a four-byte length. Those six bytes come before the enciphered data and
      // are skipped.
      if ((int) body[0] == 128 && ((int) body[1] == 1 || (int) body[1] == 2))
        offset = 6;
      // Deciphers the body with key 55665 and drops four leading bytes. For example, 1000 body
      // bytes with a 6-byte offset give 990 deciphered bytes.
      byte[] decrypted = this.Decrypt(body, offset, bodyLength, 55665, 4);
      int decryptedLength = decrypted.Length;
      // lenIV must be parsed before subroutines and glyph strings, because both are deciphered
      // with the lenIV drop count.
      this.ParseFontDictionary(header, headerLength);
      this.ParseLenIV(decrypted, decryptedLength);
      this.ParseSubroutines(decrypted, decryptedLength);
      this.ParseCharStrings(decrypted, decryptedLength);
      this.CloseConnection = this.charStrings.Count;
      // Rounds the reciprocal of the matrix scale. With M11 = 0.001 the value is 1/0.001 + 0.5 =
      // 1000.5, which the cast truncates to 1000.
      if ((object) this.fontMatrix == null)
        this.timerMap = (ushort) 1000;
      else
        this.timerMap = (ushort) (1.0 / this.fontMatrix.M11 + 0.5);
      // Publishes one Unicode record with platform 3 and encoding 1, the OpenType cmap pair for
      // Windows Unicode. The same record is also stored in generatorSet.
      this.encodingTables = new OtfEncodingRecordTable[1];
      OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
      encodingRecordTable.PlatformID = (ushort) 3;
      encodingRecordTable.EncodingID = (ushort) 1;
      encodingRecordTable.Encoding = PdfFontEncoding.Unicode;
      this.encodingTables[0] = encodingRecordTable;
      this.generatorSet = encodingRecordTable;
    }

    /// <summary>
    /// Copies bytes until the buffer is full, the stream ends, or a byte of value 99 completes a
    /// backward match against the first five characters of the looked-up pattern. The count
    /// returned is that final byte's index: the byte is written but not counted, while the stream
    /// is already past it.
    /// </summary>
    private int ReadClearText(Stream stream, byte[] buffer)
    {
      int index = 0;
      while (index < buffer.Length)
      {
        int value = stream.ReadByte();
        if (value == -1)
          break;
        buffer[index] = (byte) value;
        if ((int) buffer[index] == 99)
        {
          string str = AspectEventArgs.AddConnection(44732);
          int patternIndex = 4;
          int bufferIndex = index;
          bool flag = true;
          // Walks backwards at the same time from the current byte and from pattern index 4; the
          // first mismatch clears the flag.
          for (; bufferIndex >= 0 && patternIndex >= 0; --bufferIndex, --patternIndex)
          {
            if ((int) buffer[bufferIndex] != (int) str[patternIndex])
            {
              flag = false;
              break;
            }
          }
          // When fewer than five bytes have been read, the start of the buffer is reached before
          // the pattern runs out, so no match is reported.
          if (patternIndex > 0)
            flag = false;
          if (flag)
            break;
        }
        ++index;
      }
      return index;
    }

    /// <summary>
    /// Skips spaces, LF and CR after the header, then steps back one byte so the first body byte is
    /// kept. The rest is read with a single Read call, and its count is returned. The stream must
    /// support Position and Length.
    /// </summary>
    private int ReadBinaryPart(Stream stream, byte[] buffer)
    {
      int value = stream.ReadByte();
      while (value == 32 || value == 10 || value == 13)
        value = stream.ReadByte();
      stream.Position = stream.Position - 1L;
      int length = (int) (stream.Length - stream.Position);
      return stream.Read(buffer, 0, Math.Min(length, buffer.Length));
    }

    /// <summary>
    /// Deciphers length bytes from offset with a running key. Each output byte is the input byte
    /// XOR the key shifted right by 8. The key then advances as (input + key) × 52845 + 22719,
    /// using the enciphered input byte. The first skip outputs are dropped, so the result holds
    /// max(0, length − skip) bytes.
    /// </summary>
    private byte[] Decrypt(byte[] data, int offset, int length, int key, int skip)
    {
      byte[] numArray = (byte[]) null;
      // Clamps length so that reading never goes past the end of data, and so that a negative
      // length becomes zero.
      length = Math.Max(0, Math.Min(length, data.Length - offset));
      // A negative skip means the bytes are not enciphered, and they are copied unchanged.
      if (skip >= 0)
      {
        numArray = new byte[Math.Max(0, length - skip)];
        int multiplier = 52845;
        long r = (long) key;
        for (int index = offset; index < offset + length; ++index)
        {
          if (index - offset >= skip)
            numArray[index - offset - skip] = (byte) ((long) data[index] ^ r >> 8);
          // The key advances on every byte, including the dropped ones. Skipping the key update
          // for those bytes would throw off every later byte.
          r = ((long) data[index] + r) * (long) multiplier + 22719L;
        }
      }
      else
      {
        numArray = new byte[length];
        Buffer.BlockCopy((Array) data, offset, (Array) numArray, 0, length);
      }
      return numArray;
    }

    /// <summary>
    /// Finds the first occurrence of the pattern anywhere in data and returns the index where the
    /// match starts, or -1. It compares right to left within a window and moves the window on a
    /// mismatch. Every caller adds a length to that start index to step past the key.
    /// </summary>
    private int FindPattern(byte[] data, int offset, int length, string pattern)
    {
      for (int index = 0; index < 256; ++index)
        this.skipTable[index] = pattern.Length;
      // Each pattern character's entry becomes its distance from the pattern's end, with later
      // occurrences overwriting earlier ones. Bytes that are not in the pattern shift by the full
      // pattern length.
      for (int index = 1; index <= pattern.Length; ++index)
        this.skipTable[(int) pattern[index - 1]] = pattern.Length - index;
      int patternLength = pattern.Length;
      int dataLength = data.Length;
      if (patternLength > dataLength)
        return -1;
      int position = patternLength;
      int patternIndex = patternLength;
      do
      {
        if ((int) data[position - 1] == (int) pattern[patternIndex - 1])
        {
          --position;
          --patternIndex;
        }
        else
        {
          // Shifts by the larger of two values: the table entry for the mismatched byte, and the
          // count of characters already matched plus one. For pattern "ab" over "xxab": at
          // position 2, 'x' does not match 'b', so the window moves by max(2, 1) to 4. It then
          // matches 'b' and 'a' back down to position 2, which is returned.
          position += patternLength - patternIndex + 1 <= this.skipTable[(int) data[position - 1]] ? this.skipTable[(int) data[position - 1]] : patternLength - patternIndex + 1;
          patternIndex = patternLength;
        }
      }
      while (patternIndex >= 1 && position <= dataLength);
      // When the loop ran off the end, position is past the data, and -1 is returned.
      if (position >= dataLength)
        return -1;
      return position;
    }

    /// <summary>
    /// Skips spaces, CR and LF (tabs are not skipped), then copies bytes up to the next such byte
    /// into token. Returns the position of the delimiter that ended the token, or end. A
    /// tokenLength of 0 means the data ran out.
    /// </summary>
    private int ReadToken(byte[] data, int position, int end, byte[] token, out int tokenLength)
    {
      int index = 0;
      while (position < end && ((int) data[position] == 32 || (int) data[position] == 13 || (int) data[position] == 10))
        ++position;
      for (; position < end && ((int) data[position] != 32 && (int) data[position] != 13 && (int) data[position] != 10); ++position)
      {
        if (index < token.Length)
        {
          token[index] = data[position];
          ++index;
        }
      }
      tokenLength = index;
      return position;
    }

    /// <summary>
    /// Tokenizes like ReadToken, then builds a base-10 value from the last byte backwards. Bytes
    /// are not checked to be digits; each adds (byte − 48) times its place value. "123" gives 3 +
    /// 20 + 100 = 123, and an empty token gives 0.
    /// </summary>
    private int ReadInteger(byte[] data, int position, int end, byte[] token, out int value)
    {
      int index = 0;
      while (position < end && ((int) data[position] == 32 || (int) data[position] == 13 || (int) data[position] == 10))
        ++position;
      for (; position < end && ((int) data[position] != 32 && (int) data[position] != 13 && (int) data[position] != 10); ++position)
      {
        if (index < token.Length)
        {
          token[index] = data[position];
          ++index;
        }
      }
      value = 0;
      --index;
      int factor = 1;
      for (; index >= 0; --index)
      {
        value += ((int) token[index] - 48) * factor;
        factor *= 10;
      }
      return position;
    }

    /// <summary>
    /// Reads whitespace-separated numbers after an optional opening character and stops at a token
    /// that ends with the closing character. A leading '{' switches the closer to '}'. A number
    /// that fails to parse is still added, as 0.
    /// </summary>
    private double[] ReadNumberArray(byte[] data, int position, int end, char openChar, char closeChar)
    {
      List<double> doubleList = new List<double>();
      int tokenLength = 0;
      double value = 0.0;
      bool flag = false;
      while (position < end && ((int) data[position] == 32 || (int) data[position] == 13 || (int) data[position] == 10))
        ++position;
      if (position < end)
      {
        if ((int) data[position] == (int) openChar || data[position] == '{')
        {
          closeChar = data[position] == '{' ? '}' : closeChar;
          ++position;
        }
        do
        {
          position = this.ReadToken(data, position, end, this.tokenBuffer, out tokenLength);
          // A token that ends exactly at end is not parsed, so a value that runs to the end of the
          // data is dropped.
          if (tokenLength != 0 && position < end)
          {
            // The closer is stripped from the last token. For "0.001 0 0 0.001 0 0]" the last
            // token becomes "0", giving six values. A closer that stands alone as its own token
            // ends the array without adding a value.
            if ((int) this.tokenBuffer[tokenLength - 1] == (int) closeChar)
            {
              --tokenLength;
              if (tokenLength == 0)
                break;
              flag = true;
            }
            double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, (IFormatProvider) CultureInfo.InvariantCulture, out value);
            doubleList.Add(value);
          }
          else
            break;
        }
        while (!flag);
      }
      return doubleList.ToArray();
    }

    /// <summary>
    /// Compares a byte token with a string one character code at a time; the lengths must be equal.
    /// </summary>
    private bool TokenEquals(byte[] token, int tokenLength, string text)
    {
      if (tokenLength != text.Length)
        return false;
      for (int index = 0; index < tokenLength; ++index)
      {
        if ((int) token[index] != (int) text[index])
          return false;
      }
      return true;
    }

    /// <summary>
    /// Scans the header for three keys: matrix, bounds and encoding. Each key is searched for
    /// across the whole header, so their order in the header does not matter. A missing key leaves
    /// its value at what it was before.
    /// </summary>
    private void ParseFontDictionary(byte[] data, int length)
    {
      int tokenLength = 0;
      int matrixPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44743));
      if (matrixPosition != -1)
      {
        // Reading resumes right after the key. The matrix is replaced only when at least six
        // numbers come back.
        double[] numArray = this.ReadNumberArray(data, matrixPosition + AspectEventArgs.AddConnection(44743).Length, length, '[', ']');
        if (numArray.Length >= 6)
          this.fontMatrix = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
      }
      int boundsPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44766));
      if (boundsPosition != -1)
      {
        double[] numArray = this.ReadNumberArray(data, boundsPosition + AspectEventArgs.AddConnection(44766).Length, length, '[', ']');
        // Bounds need at least four numbers; otherwise generatorCollection keeps its earlier
        // value.
        if (numArray.Length >= 4)
          this.generatorCollection = new BoundingBox(numArray[0], numArray[1], numArray[2], numArray[3]);
      }
      int encodingPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44785));
      if (encodingPosition != -1)
      {
        int position = this.ReadToken(data, encodingPosition + AspectEventArgs.AddConnection(44785).Length, length, this.tokenBuffer, out tokenLength);
        int state = -1;
        int code = 0;
        // The token right after the encoding key decides between the standard table and a custom
        // list.
        this.usesStandardEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, AspectEventArgs.AddConnection(44804));
        if (!this.usesStandardEncoding)
        {
          int count = 0;
          // The count only decides whether the loop runs. After that, entries are read until the
          // end token or the end of the data, not count times.
          int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, (IFormatProvider) CultureInfo.InvariantCulture, out count);
          if (count > 0)
          {
            while (true)
            {
              position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
              if (tokenLength != 0 && position < length)
              {
                // State machine over tokens: a marker token moves to state 1, an integer code
                // moves to state 2, and the next token is stored as the name. The end token is
                // only checked while in state −1; inside an entry it would be taken as a code or a
                // name.
                if (this.TokenEquals(this.tokenBuffer, tokenLength, AspectEventArgs.AddConnection(44837)))
                  state = 1;
                else if (state == 1)
                {
                  // A token that does not parse as an integer leaves the state at 1, so the next
                  // token is tried as the code.
                  if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, (IFormatProvider) CultureInfo.InvariantCulture, out code))
                    state = 2;
                }
                else if (state == 2)
                {
                  string str = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
                  if (code >= 0 && code < this.glyphNames.Length && code < this.codeGlyphNames.Length)
                  {
                    // The stored name is the token without its first character, and it goes into
                    // both tables. Codes outside 0–255 are read but not stored.
                    this.glyphNames[code] = str.Substring(1);
                    this.codeGlyphNames[code] = str.Substring(1);
                  }
                  state = -1;
                }
                else if (this.TokenEquals(this.tokenBuffer, tokenLength, AspectEventArgs.AddConnection(44844)))
                  break;
              }
              else
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Looks for the lenIV key in the deciphered body and reads the token at a fixed six bytes past
    /// the start of the match. A missing key or an empty token keeps the current value.
    /// </summary>
    private void ParseLenIV(byte[] data, int length)
    {
      int keyPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44861));
      if (keyPosition == -1)
        return;
      int position = keyPosition + 6;
      int tokenLength = 0;
      this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
      if (tokenLength <= 0)
        return;
      // TryParse writes straight into the field. A token that is not a number therefore sets lenIV
      // to 0, and later strings are deciphered with nothing dropped.
      int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, (IFormatProvider) CultureInfo.InvariantCulture, out this.lenIV);
    }

    /// <summary>
    /// Finds the subroutine key, reads the entry count at a fixed six bytes past the start of the
    /// match, then skips tokens until the first marker token. Entries are then parsed one after
    /// another from there.
    /// </summary>
    private void ParseSubroutines(byte[] data, int length)
    {
      int keyPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44874));
      if (keyPosition == -1)
        return;
      int position = keyPosition + 6;
      int count = 0;
      position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
      int tokenLength = 0;
      bool flag = false;
      do
      {
        position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
        if (tokenLength != 0 && position < length)
          flag = this.TokenEquals(this.tokenBuffer, tokenLength, AspectEventArgs.AddConnection(44837));
        else
          break;
      }
      while (!flag);
      if (!flag)
        return;
      // Steps back three bytes so that the first ParseSubroutine call reads the marker token
      // again, since it requires one. This lines up only when that token is three bytes long.
      int entryPosition = position - 3;
      // Stops after count entries or at the end of the data. An entry that fails its checks still
      // uses up one of the count.
      for (int index = 0; index < count && entryPosition < length; ++index)
        this.ParseSubroutine(data, length, ref entryPosition);
    }

    /// <summary>
    /// Parses one entry: a marker token, the index, the byte count, a separator token, then the
    /// enciphered bytes. It deciphers with key 4330 and drops lenIV bytes. position is passed by
    /// reference so the caller can move on to the next entry.
    /// </summary>
    private void ParseSubroutine(byte[] data, int length, ref int position)
    {
      int tokenLength = 0;
      position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
      if (tokenLength == 0 || position >= length || !this.TokenEquals(this.tokenBuffer, tokenLength, AspectEventArgs.AddConnection(44837)))
        return;
      int index = 0;
      position = this.ReadInteger(data, position, length, this.tokenBuffer, out index);
      // A negative index or a byte count of zero or less returns early. position has already moved
      // past the tokens read, so the next call starts from there.
      if (index < 0)
        return;
      int byteCount = 0;
      position = this.ReadInteger(data, position, length, this.tokenBuffer, out byteCount);
      if (byteCount <= 0)
        return;
      // The +1 skips the single byte after the separator token, so the enciphered bytes start
      // right after it.
      position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength) + 1;
      // When the bytes would run past the data, position jumps to length, which ends the caller's
      // loop.
      if (position >= length || byteCount > length - position)
      {
        position = length;
        return;
      }
      byte[] numArray = this.Decrypt(data, position, byteCount, 4330, this.lenIV);
      this.subroutines[index] = numArray;
      position += byteCount;
      // Moves to the next CR or LF so that the next entry's marker is the next token.
      while (position < length && (int) data[position] != 10 && (int) data[position] != 13)
        ++position;
    }

    /// <summary>
    /// Finds the glyph-string key, reads the entry count at a fixed twelve bytes past the start of
    /// the match, then moves to the first byte of value 47, where the first name token starts.
    /// </summary>
    private void ParseCharStrings(byte[] data, int length)
    {
      int keyPosition = this.FindPattern(data, 0, length, AspectEventArgs.AddConnection(44887));
      if (keyPosition == -1)
        return;
      int position = keyPosition + 12;
      int count = 0;
      int entryPosition = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
      while (entryPosition < length && (int) data[entryPosition] != 47)
        ++entryPosition;
      for (int index = 0; index < count && entryPosition < length; ++index)
        this.ParseCharString(data, length, ref entryPosition);
    }

    /// <summary>
    /// Parses one entry: a name token that starts with byte 47, the byte count, a separator token,
    /// then the enciphered bytes. It deciphers with key 4330 and drops lenIV bytes, then stores the
    /// result under the name minus its first character.
    /// </summary>
    private void ParseCharString(byte[] data, int length, ref int position)
    {
      // When the current byte is not 47, the method returns without moving. Every later call in
      // the caller's loop then returns straight away as well.
      if (position >= data.Length || position >= length || (int) data[position] != 47)
        return;
      int tokenLength = 0;
      int namePosition = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
      string @string = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
      string name = @string.Substring(1);
      int byteCount = 0;
      int countPosition = this.ReadInteger(data, namePosition, length, this.tokenBuffer, out byteCount);
      int dataPosition = this.ReadToken(data, countPosition, length, this.tokenBuffer, out tokenLength) + 1;
      // A negative count, or bytes that would run past the data, set position to length, which
      // ends the caller's loop.
      if (byteCount < 0 || dataPosition > length || byteCount > length - dataPosition)
      {
        position = length;
        return;
      }
      byte[] numArray = this.Decrypt(data, dataPosition, byteCount, 4330, this.lenIV);
      this.charStrings[name] = numArray;
      int endPosition = dataPosition + byteCount;
      // Reads the token after the data, then skips whitespace so that position lands on the next
      // entry's first byte, which the next call checks for 47.
      position = this.ReadToken(data, endPosition, length, this.tokenBuffer, out tokenLength);
      while (position < length && ((int) data[position] == 32 || (int) data[position] == 13 || (int) data[position] == 10))
        position = position + 1;
    }
  }
}
