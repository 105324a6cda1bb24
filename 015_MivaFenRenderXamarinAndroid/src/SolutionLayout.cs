/*
 * Reads a font program whose first part is plain text and whose second part is encrypted with a
 * running key, and exposes its glyph outlines by code and by name. EnableRegistry drives the load.
 * ReadHeader collects the plain bytes up to a marker, ReadEncryptedData takes the rest and Decrypt
 * unmasks it. ParseHeader, ParseLenIV, ParseSubroutines and ParseCharStrings then fill the matrix,
 * bounding box, encoding tables, subroutine map and char-string map, in that order. The tokenizing
 * helpers share one 1024-byte scratch buffer and one skip table, so parsing calls on an instance
 * must not overlap. After loading, lookups return decrypted byte arrays or null, and CloseContext
 * hands glyph building to a TeltanexEditor that reads back through this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds the state of one parsed font. The char-string and subroutine maps start empty and
    /// encodingTables stays null until EnableRegistry runs, so lookups made before loading return
    /// null.
    /// </summary>
    internal class SolutionLayout : ProjectManager
    {
        #region fields
        /// <summary>
        /// Set by ParseHeader when the token after the encoding key equals the fixed name it
        /// compares against; when true, no custom entries are read and the default glyph-name
        /// tables stay as built.
        /// </summary>
        private bool isStandardEncoding;
        /// <summary>
        /// Replaced by ParseHeader only when at least six numbers follow the matrix key;
        /// EnableRegistry turns its M11 into the units value.
        /// </summary>
        private PdfMatrix fontMatrix; //transform

        /// <summary>
        /// Scratch space shared by ReadToken, ReadInteger and ReadNumbers; each call overwrites it,
        /// so a token must be used before the next read. Tokens longer than 1024 bytes are cut to
        /// their first 1024 bytes but still consumed from the data.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// Glyph name for each code 0–255, used by RemoveDatabase; it starts with the same entries
        /// as encodingGlyphNames, and ParseHeader writes the same custom names into both.
        /// </summary>
        private string[] codeGlyphNames;
        /// <summary>
        /// Glyph name for each code 0–255, exposed through AllocateTreeNode; a code that is not
        /// assigned in InitEncodingGlyphNames or by ParseHeader keeps the default name.
        /// </summary>
        private string[] encodingGlyphNames;
        /// <summary>
        /// Number of leading decrypted bytes dropped from each subroutine and char string. It is 4
        /// unless ParseLenIV reads another value, and a negative value makes Decrypt copy the bytes
        /// without decrypting them.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Shift table for FindPattern, indexed by byte value and rebuilt at the start of each
        /// search.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutines keyed by the index read from each entry; a later entry with the
        /// same index replaces the earlier one.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted char strings keyed by glyph name with its first character removed.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        /// <summary>
        /// Single-entry table built by EnableRegistry; null until then.
        /// </summary>
        private OtfEncodingRecordTable[] encodingTables;
        #endregion
        #region ctors
        /// <summary>
        /// The buffers and default name tables must exist before EnableRegistry, because
        /// ParseHeader writes into both name arrays and every parser reads into tokenBuffer.
        /// </summary>
        internal SolutionLayout()
        {
          this.fontMatrix = new PdfMatrix();
          this.tokenBuffer = new byte[1024];
          this.skipTable = new int[256];
          this.lenIV = 4;

          this.subroutines = new Dictionary<int, byte[]>();
          this.charStrings = new Dictionary<string, byte[]>();

          this.reasonCollection = PluginInvoker.pathHeader; 
          this.InitEncodingGlyphNames();
          this.InitCodeGlyphNames();
        } 
        #endregion
        #region properties
        /// <summary>
        /// Reports isStandardEncoding, which is false until ParseHeader sees the standard-encoding
        /// token.
        /// </summary>
        internal bool SaveToolbar
        {
          get
          {
            return this.isStandardEncoding;
          }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so a caller's writes change later lookups.
        /// </summary>
        internal override string[] AllocateTreeNode
        {
          get
          {
            return this.encodingGlyphNames;
          }
        }

        /// <summary>
        /// Null before EnableRegistry runs; afterwards it holds the single table built there.
        /// </summary>
        internal override OtfEncodingRecordTable[] ShowControl
        {
          get
          {
            return this.encodingTables;
          }
        }
        #endregion
        #region methods
        /// <summary>
        /// Checks the first 24 bytes of a stream for either of two marker strings and returns true
        /// on a hit. The read advances the stream and nothing rewinds it, so a caller must reset
        /// Position before parsing. All 24 bytes are decoded whatever the read returned, and slots
        /// that were not filled stay zero.
        /// </summary>
        internal static bool UnregisterDirectory(Stream stream)
        {
          byte[] validate = new byte[24];
          int bytesRead = stream.Read(validate, 0, validate.Length);
          string validateStr = System.Text.Encoding.UTF8.GetString(validate, 0, validate.Length);

          return validateStr.IndexOf(LineSite.AllocateOptions(44663)) != -1 || validateStr.IndexOf(LineSite.AllocateOptions(44684)) != -1;
        }
        /// <summary>
        /// Fills all 256 codes with one default name, then names codes 32–126 and a scattered set
        /// from 161 to 251. Codes 0–31, 127–160 and the gaps such as 176, 181, 190, 192, 201, 204,
        /// 209–224 and 252–255 keep the default unless ParseHeader assigns them.
        /// </summary>
        private void InitEncodingGlyphNames()
        {
          this.encodingGlyphNames = new string[256];
          for (int i = 0; i < this.encodingGlyphNames.Length; i++)
          {
            // Every code first gets the same default name, so no slot is left unset before the
            // specific codes are assigned.
            this.encodingGlyphNames[i] = LineSite.AllocateOptions(30907);
          }

          this.encodingGlyphNames[32] = LineSite.AllocateOptions(30922);
          this.encodingGlyphNames[33] = LineSite.AllocateOptions(30933);
          this.encodingGlyphNames[34] = LineSite.AllocateOptions(30946);
          this.encodingGlyphNames[35] = LineSite.AllocateOptions(30963);
          this.encodingGlyphNames[36] = LineSite.AllocateOptions(30984);
          this.encodingGlyphNames[37] = LineSite.AllocateOptions(30997);
          this.encodingGlyphNames[38] = LineSite.AllocateOptions(31012);
          this.encodingGlyphNames[39] = LineSite.AllocateOptions(31031);
          this.encodingGlyphNames[40] = LineSite.AllocateOptions(31052);
          this.encodingGlyphNames[41] = LineSite.AllocateOptions(31071);
          this.encodingGlyphNames[42] = LineSite.AllocateOptions(31092);
          this.encodingGlyphNames[43] = LineSite.AllocateOptions(31109);
          this.encodingGlyphNames[44] = LineSite.AllocateOptions(31118);
          this.encodingGlyphNames[45] = LineSite.AllocateOptions(31129);
          this.encodingGlyphNames[46] = LineSite.AllocateOptions(31142);
          this.encodingGlyphNames[47] = LineSite.AllocateOptions(31155);
          this.encodingGlyphNames[48] = LineSite.AllocateOptions(31166);
          this.encodingGlyphNames[49] = LineSite.AllocateOptions(31175);
          this.encodingGlyphNames[50] = LineSite.AllocateOptions(31182);
          this.encodingGlyphNames[51] = LineSite.AllocateOptions(31189);
          this.encodingGlyphNames[52] = LineSite.AllocateOptions(31200);
          this.encodingGlyphNames[53] = LineSite.AllocateOptions(31209);
          this.encodingGlyphNames[54] = LineSite.AllocateOptions(31218);
          this.encodingGlyphNames[55] = LineSite.AllocateOptions(31225);
          this.encodingGlyphNames[56] = LineSite.AllocateOptions(31236);
          this.encodingGlyphNames[57] = LineSite.AllocateOptions(31247);
          this.encodingGlyphNames[58] = LineSite.AllocateOptions(31256);
          this.encodingGlyphNames[59] = LineSite.AllocateOptions(31267);
          this.encodingGlyphNames[60] = LineSite.AllocateOptions(31286);
          this.encodingGlyphNames[61] = LineSite.AllocateOptions(31295);
          this.encodingGlyphNames[62] = LineSite.AllocateOptions(31306);
          this.encodingGlyphNames[63] = LineSite.AllocateOptions(31321);
          this.encodingGlyphNames[64] = LineSite.AllocateOptions(31338);
          this.encodingGlyphNames[65] = LineSite.AllocateOptions(31343);
          this.encodingGlyphNames[66] = LineSite.AllocateOptions(31346);
          this.encodingGlyphNames[67] = LineSite.AllocateOptions(31349);
          this.encodingGlyphNames[68] = LineSite.AllocateOptions(31352);
          this.encodingGlyphNames[69] = LineSite.AllocateOptions(31355);
          this.encodingGlyphNames[70] = LineSite.AllocateOptions(31358);
          this.encodingGlyphNames[71] = LineSite.AllocateOptions(31361);
          this.encodingGlyphNames[72] = LineSite.AllocateOptions(166);
          this.encodingGlyphNames[73] = LineSite.AllocateOptions(31364);
          this.encodingGlyphNames[74] = LineSite.AllocateOptions(31367);
          this.encodingGlyphNames[75] = LineSite.AllocateOptions(31370);
          this.encodingGlyphNames[76] = LineSite.AllocateOptions(31373);
          this.encodingGlyphNames[77] = LineSite.AllocateOptions(31376);
          this.encodingGlyphNames[78] = LineSite.AllocateOptions(31379);
          this.encodingGlyphNames[79] = LineSite.AllocateOptions(31382);
          this.encodingGlyphNames[80] = LineSite.AllocateOptions(31385);
          this.encodingGlyphNames[81] = LineSite.AllocateOptions(31388);
          this.encodingGlyphNames[82] = LineSite.AllocateOptions(31391);
          this.encodingGlyphNames[83] = LineSite.AllocateOptions(31394);
          this.encodingGlyphNames[84] = LineSite.AllocateOptions(31397);
          this.encodingGlyphNames[85] = LineSite.AllocateOptions(31400);
          this.encodingGlyphNames[86] = LineSite.AllocateOptions(163);
          this.encodingGlyphNames[87] = LineSite.AllocateOptions(31403);
          this.encodingGlyphNames[88] = LineSite.AllocateOptions(31406);
          this.encodingGlyphNames[89] = LineSite.AllocateOptions(31409);
          this.encodingGlyphNames[90] = LineSite.AllocateOptions(31412);
          this.encodingGlyphNames[91] = LineSite.AllocateOptions(31415);
          this.encodingGlyphNames[92] = LineSite.AllocateOptions(31438);
          this.encodingGlyphNames[93] = LineSite.AllocateOptions(31457);
          this.encodingGlyphNames[94] = LineSite.AllocateOptions(31482);
          this.encodingGlyphNames[95] = LineSite.AllocateOptions(31505);
          this.encodingGlyphNames[96] = LineSite.AllocateOptions(31526);
          this.encodingGlyphNames[97] = LineSite.AllocateOptions(31545);
          this.encodingGlyphNames[98] = LineSite.AllocateOptions(31548);
          this.encodingGlyphNames[99] = LineSite.AllocateOptions(31551);
          this.encodingGlyphNames[100] = LineSite.AllocateOptions(31554);
          this.encodingGlyphNames[101] = LineSite.AllocateOptions(31557);
          this.encodingGlyphNames[102] = LineSite.AllocateOptions(31560);
          this.encodingGlyphNames[103] = LineSite.AllocateOptions(31563);
          this.encodingGlyphNames[104] = LineSite.AllocateOptions(31566);
          this.encodingGlyphNames[105] = LineSite.AllocateOptions(31569);
          this.encodingGlyphNames[106] = LineSite.AllocateOptions(31572);
          this.encodingGlyphNames[107] = LineSite.AllocateOptions(31575);
          this.encodingGlyphNames[108] = LineSite.AllocateOptions(31578);
          this.encodingGlyphNames[109] = LineSite.AllocateOptions(31581);
          this.encodingGlyphNames[110] = LineSite.AllocateOptions(31584);
          this.encodingGlyphNames[111] = LineSite.AllocateOptions(31587);
          this.encodingGlyphNames[112] = LineSite.AllocateOptions(31590);
          this.encodingGlyphNames[113] = LineSite.AllocateOptions(31593);
          this.encodingGlyphNames[114] = LineSite.AllocateOptions(31596);
          this.encodingGlyphNames[115] = LineSite.AllocateOptions(31599);
          this.encodingGlyphNames[116] = LineSite.AllocateOptions(31602);
          this.encodingGlyphNames[117] = LineSite.AllocateOptions(31605);
          this.encodingGlyphNames[118] = LineSite.AllocateOptions(31608);
          this.encodingGlyphNames[119] = LineSite.AllocateOptions(31611);
          this.encodingGlyphNames[120] = LineSite.AllocateOptions(31614);
          this.encodingGlyphNames[121] = LineSite.AllocateOptions(31617);
          this.encodingGlyphNames[122] = LineSite.AllocateOptions(31620);
          this.encodingGlyphNames[123] = LineSite.AllocateOptions(31623);
          this.encodingGlyphNames[124] = LineSite.AllocateOptions(31642);
          this.encodingGlyphNames[125] = LineSite.AllocateOptions(31649);
          this.encodingGlyphNames[126] = LineSite.AllocateOptions(31670);
          this.encodingGlyphNames[161] = LineSite.AllocateOptions(31691);
          this.encodingGlyphNames[162] = LineSite.AllocateOptions(31712);
          this.encodingGlyphNames[163] = LineSite.AllocateOptions(31721);
          this.encodingGlyphNames[164] = LineSite.AllocateOptions(31738);
          this.encodingGlyphNames[165] = LineSite.AllocateOptions(31755);
          this.encodingGlyphNames[166] = LineSite.AllocateOptions(31762);
          this.encodingGlyphNames[167] = LineSite.AllocateOptions(31775);
          this.encodingGlyphNames[168] = LineSite.AllocateOptions(44713);
          this.encodingGlyphNames[169] = LineSite.AllocateOptions(31807);
          this.encodingGlyphNames[170] = LineSite.AllocateOptions(31830);
          this.encodingGlyphNames[171] = LineSite.AllocateOptions(31855);
          this.encodingGlyphNames[172] = LineSite.AllocateOptions(31882);
          this.encodingGlyphNames[173] = LineSite.AllocateOptions(31909);
          this.encodingGlyphNames[174] = LineSite.AllocateOptions(31938);
          this.encodingGlyphNames[175] = LineSite.AllocateOptions(31943);
          this.encodingGlyphNames[177] = LineSite.AllocateOptions(31948);
          this.encodingGlyphNames[178] = LineSite.AllocateOptions(31961);
          this.encodingGlyphNames[179] = LineSite.AllocateOptions(31974);
          this.encodingGlyphNames[180] = LineSite.AllocateOptions(31993);
          this.encodingGlyphNames[182] = LineSite.AllocateOptions(32022);
          this.encodingGlyphNames[183] = LineSite.AllocateOptions(32041);
          this.encodingGlyphNames[184] = LineSite.AllocateOptions(32054);
          this.encodingGlyphNames[185] = LineSite.AllocateOptions(32083);
          this.encodingGlyphNames[186] = LineSite.AllocateOptions(32108);
          this.encodingGlyphNames[187] = LineSite.AllocateOptions(32135);
          this.encodingGlyphNames[188] = LineSite.AllocateOptions(32164);
          this.encodingGlyphNames[189] = LineSite.AllocateOptions(32181);
          this.encodingGlyphNames[191] = LineSite.AllocateOptions(32204);
          this.encodingGlyphNames[193] = LineSite.AllocateOptions(32229);
          this.encodingGlyphNames[194] = LineSite.AllocateOptions(32240);
          this.encodingGlyphNames[195] = LineSite.AllocateOptions(32251);
          this.encodingGlyphNames[196] = LineSite.AllocateOptions(32272);
          this.encodingGlyphNames[197] = LineSite.AllocateOptions(32283);
          this.encodingGlyphNames[198] = LineSite.AllocateOptions(32296);
          this.encodingGlyphNames[199] = LineSite.AllocateOptions(32307);
          this.encodingGlyphNames[200] = LineSite.AllocateOptions(32326);
          this.encodingGlyphNames[202] = LineSite.AllocateOptions(32343);
          this.encodingGlyphNames[203] = LineSite.AllocateOptions(32352);
          this.encodingGlyphNames[205] = LineSite.AllocateOptions(32367);
          this.encodingGlyphNames[206] = LineSite.AllocateOptions(32392);
          this.encodingGlyphNames[207] = LineSite.AllocateOptions(32405);
          this.encodingGlyphNames[208] = LineSite.AllocateOptions(32416);
          this.encodingGlyphNames[225] = LineSite.AllocateOptions(32429);
          this.encodingGlyphNames[227] = LineSite.AllocateOptions(32434);
          this.encodingGlyphNames[232] = LineSite.AllocateOptions(32457);
          this.encodingGlyphNames[233] = LineSite.AllocateOptions(32470);
          this.encodingGlyphNames[234] = LineSite.AllocateOptions(32483);
          this.encodingGlyphNames[235] = LineSite.AllocateOptions(32488);
          this.encodingGlyphNames[241] = LineSite.AllocateOptions(32513);
          this.encodingGlyphNames[245] = LineSite.AllocateOptions(32518);
          this.encodingGlyphNames[248] = LineSite.AllocateOptions(32535);
          this.encodingGlyphNames[249] = LineSite.AllocateOptions(32548);
          this.encodingGlyphNames[250] = LineSite.AllocateOptions(32561);
          this.encodingGlyphNames[251] = LineSite.AllocateOptions(32566);
        }
        /// <summary>
        /// Builds a second, separate array with the same entries as InitEncodingGlyphNames, so the
        /// two tables start equal but are distinct objects.
        /// </summary>
        private void InitCodeGlyphNames()
        {
          this.codeGlyphNames = new string[256];
          for (int i = 0; i < this.codeGlyphNames.Length; i++)
          {
            this.codeGlyphNames[i] = LineSite.AllocateOptions(30907);
          }

          this.codeGlyphNames[32] = LineSite.AllocateOptions(30922);
          this.codeGlyphNames[33] = LineSite.AllocateOptions(30933);
          this.codeGlyphNames[34] = LineSite.AllocateOptions(30946);
          this.codeGlyphNames[35] = LineSite.AllocateOptions(30963);
          this.codeGlyphNames[36] = LineSite.AllocateOptions(30984);
          this.codeGlyphNames[37] = LineSite.AllocateOptions(30997);
          this.codeGlyphNames[38] = LineSite.AllocateOptions(31012);
          this.codeGlyphNames[39] = LineSite.AllocateOptions(31031);
          this.codeGlyphNames[40] = LineSite.AllocateOptions(31052);
          this.codeGlyphNames[41] = LineSite.AllocateOptions(31071);
          this.codeGlyphNames[42] = LineSite.AllocateOptions(31092);
          this.codeGlyphNames[43] = LineSite.AllocateOptions(31109);
          this.codeGlyphNames[44] = LineSite.AllocateOptions(31118);
          this.codeGlyphNames[45] = LineSite.AllocateOptions(31129);
          this.codeGlyphNames[46] = LineSite.AllocateOptions(31142);
          this.codeGlyphNames[47] = LineSite.AllocateOptions(31155);
          this.codeGlyphNames[48] = LineSite.AllocateOptions(31166);
          this.codeGlyphNames[49] = LineSite.AllocateOptions(31175);
          this.codeGlyphNames[50] = LineSite.AllocateOptions(31182);
          this.codeGlyphNames[51] = LineSite.AllocateOptions(31189);
          this.codeGlyphNames[52] = LineSite.AllocateOptions(31200);
          this.codeGlyphNames[53] = LineSite.AllocateOptions(31209);
          this.codeGlyphNames[54] = LineSite.AllocateOptions(31218);
          this.codeGlyphNames[55] = LineSite.AllocateOptions(31225);
          this.codeGlyphNames[56] = LineSite.AllocateOptions(31236);
          this.codeGlyphNames[57] = LineSite.AllocateOptions(31247);
          this.codeGlyphNames[58] = LineSite.AllocateOptions(31256);
          this.codeGlyphNames[59] = LineSite.AllocateOptions(31267);
          this.codeGlyphNames[60] = LineSite.AllocateOptions(31286);
          this.codeGlyphNames[61] = LineSite.AllocateOptions(31295);
          this.codeGlyphNames[62] = LineSite.AllocateOptions(31306);
          this.codeGlyphNames[63] = LineSite.AllocateOptions(31321);
          this.codeGlyphNames[64] = LineSite.AllocateOptions(31338);
          this.codeGlyphNames[65] = LineSite.AllocateOptions(31343);
          this.codeGlyphNames[66] = LineSite.AllocateOptions(31346);
          this.codeGlyphNames[67] = LineSite.AllocateOptions(31349);
          this.codeGlyphNames[68] = LineSite.AllocateOptions(31352);
          this.codeGlyphNames[69] = LineSite.AllocateOptions(31355);
          this.codeGlyphNames[70] = LineSite.AllocateOptions(31358);
          this.codeGlyphNames[71] = LineSite.AllocateOptions(31361);
          this.codeGlyphNames[72] = LineSite.AllocateOptions(166);
          this.codeGlyphNames[73] = LineSite.AllocateOptions(31364);
          this.codeGlyphNames[74] = LineSite.AllocateOptions(31367);
          this.codeGlyphNames[75] = LineSite.AllocateOptions(31370);
          this.codeGlyphNames[76] = LineSite.AllocateOptions(31373);
          this.codeGlyphNames[77] = LineSite.AllocateOptions(31376);
          this.codeGlyphNames[78] = LineSite.AllocateOptions(31379);
          this.codeGlyphNames[79] = LineSite.AllocateOptions(31382);
          this.codeGlyphNames[80] = LineSite.AllocateOptions(31385);
          this.codeGlyphNames[81] = LineSite.AllocateOptions(31388);
          this.codeGlyphNames[82] = LineSite.AllocateOptions(31391);
          this.codeGlyphNames[83] = LineSite.AllocateOptions(31394);
          this.codeGlyphNames[84] = LineSite.AllocateOptions(31397);
          this.codeGlyphNames[85] = LineSite.AllocateOptions(31400);
          this.codeGlyphNames[86] = LineSite.AllocateOptions(163);
          this.codeGlyphNames[87] = LineSite.AllocateOptions(31403);
          this.codeGlyphNames[88] = LineSite.AllocateOptions(31406);
          this.codeGlyphNames[89] = LineSite.AllocateOptions(31409);
          this.codeGlyphNames[90] = LineSite.AllocateOptions(31412);
          this.codeGlyphNames[91] = LineSite.AllocateOptions(31415);
          this.codeGlyphNames[92] = LineSite.AllocateOptions(31438);
          this.codeGlyphNames[93] = LineSite.AllocateOptions(31457);
          this.codeGlyphNames[94] = LineSite.AllocateOptions(31482);
          this.codeGlyphNames[95] = LineSite.AllocateOptions(31505);
          this.codeGlyphNames[96] = LineSite.AllocateOptions(31526);
          this.codeGlyphNames[97] = LineSite.AllocateOptions(31545);
          this.codeGlyphNames[98] = LineSite.AllocateOptions(31548);
          this.codeGlyphNames[99] = LineSite.AllocateOptions(31551);
          this.codeGlyphNames[100] = LineSite.AllocateOptions(31554);
          this.codeGlyphNames[101] = LineSite.AllocateOptions(31557);
          this.codeGlyphNames[102] = LineSite.AllocateOptions(31560);
          this.codeGlyphNames[103] = LineSite.AllocateOptions(31563);
          this.codeGlyphNames[104] = LineSite.AllocateOptions(31566);
          this.codeGlyphNames[105] = LineSite.AllocateOptions(31569);
          this.codeGlyphNames[106] = LineSite.AllocateOptions(31572);
          this.codeGlyphNames[107] = LineSite.AllocateOptions(31575);
          this.codeGlyphNames[108] = LineSite.AllocateOptions(31578);
          this.codeGlyphNames[109] = LineSite.AllocateOptions(31581);
          this.codeGlyphNames[110] = LineSite.AllocateOptions(31584);
          this.codeGlyphNames[111] = LineSite.AllocateOptions(31587);
          this.codeGlyphNames[112] = LineSite.AllocateOptions(31590);
          this.codeGlyphNames[113] = LineSite.AllocateOptions(31593);
          this.codeGlyphNames[114] = LineSite.AllocateOptions(31596);
          this.codeGlyphNames[115] = LineSite.AllocateOptions(31599);
          this.codeGlyphNames[116] = LineSite.AllocateOptions(31602);
          this.codeGlyphNames[117] = LineSite.AllocateOptions(31605);
          this.codeGlyphNames[118] = LineSite.AllocateOptions(31608);
          this.codeGlyphNames[119] = LineSite.AllocateOptions(31611);
          this.codeGlyphNames[120] = LineSite.AllocateOptions(31614);
          this.codeGlyphNames[121] = LineSite.AllocateOptions(31617);
          this.codeGlyphNames[122] = LineSite.AllocateOptions(31620);
          this.codeGlyphNames[123] = LineSite.AllocateOptions(31623);
          this.codeGlyphNames[124] = LineSite.AllocateOptions(31642);
          this.codeGlyphNames[125] = LineSite.AllocateOptions(31649);
          this.codeGlyphNames[126] = LineSite.AllocateOptions(31670);
          this.codeGlyphNames[161] = LineSite.AllocateOptions(31691);
          this.codeGlyphNames[162] = LineSite.AllocateOptions(31712);
          this.codeGlyphNames[163] = LineSite.AllocateOptions(31721);
          this.codeGlyphNames[164] = LineSite.AllocateOptions(31738);
          this.codeGlyphNames[165] = LineSite.AllocateOptions(31755);
          this.codeGlyphNames[166] = LineSite.AllocateOptions(31762);
          this.codeGlyphNames[167] = LineSite.AllocateOptions(31775);
          this.codeGlyphNames[168] = LineSite.AllocateOptions(44713);
          this.codeGlyphNames[169] = LineSite.AllocateOptions(31807);
          this.codeGlyphNames[170] = LineSite.AllocateOptions(31830);
          this.codeGlyphNames[171] = LineSite.AllocateOptions(31855);
          this.codeGlyphNames[172] = LineSite.AllocateOptions(31882);
          this.codeGlyphNames[173] = LineSite.AllocateOptions(31909);
          this.codeGlyphNames[174] = LineSite.AllocateOptions(31938);
          this.codeGlyphNames[175] = LineSite.AllocateOptions(31943);
          this.codeGlyphNames[177] = LineSite.AllocateOptions(31948);
          this.codeGlyphNames[178] = LineSite.AllocateOptions(31961);
          this.codeGlyphNames[179] = LineSite.AllocateOptions(31974);
          this.codeGlyphNames[180] = LineSite.AllocateOptions(31993);
          this.codeGlyphNames[182] = LineSite.AllocateOptions(32022);
          this.codeGlyphNames[183] = LineSite.AllocateOptions(32041);
          this.codeGlyphNames[184] = LineSite.AllocateOptions(32054);
          this.codeGlyphNames[185] = LineSite.AllocateOptions(32083);
          this.codeGlyphNames[186] = LineSite.AllocateOptions(32108);
          this.codeGlyphNames[187] = LineSite.AllocateOptions(32135);
          this.codeGlyphNames[188] = LineSite.AllocateOptions(32164);
          this.codeGlyphNames[189] = LineSite.AllocateOptions(32181);
          this.codeGlyphNames[191] = LineSite.AllocateOptions(32204);
          this.codeGlyphNames[193] = LineSite.AllocateOptions(32229);
          this.codeGlyphNames[194] = LineSite.AllocateOptions(32240);
          this.codeGlyphNames[195] = LineSite.AllocateOptions(32251);
          this.codeGlyphNames[196] = LineSite.AllocateOptions(32272);
          this.codeGlyphNames[197] = LineSite.AllocateOptions(32283);
          this.codeGlyphNames[198] = LineSite.AllocateOptions(32296);
          this.codeGlyphNames[199] = LineSite.AllocateOptions(32307);
          this.codeGlyphNames[200] = LineSite.AllocateOptions(32326);
          this.codeGlyphNames[202] = LineSite.AllocateOptions(32343);
          this.codeGlyphNames[203] = LineSite.AllocateOptions(32352);
          this.codeGlyphNames[205] = LineSite.AllocateOptions(32367);
          this.codeGlyphNames[206] = LineSite.AllocateOptions(32392);
          this.codeGlyphNames[207] = LineSite.AllocateOptions(32405);
          this.codeGlyphNames[208] = LineSite.AllocateOptions(32416);
          this.codeGlyphNames[225] = LineSite.AllocateOptions(32429);
          this.codeGlyphNames[227] = LineSite.AllocateOptions(32434);
          this.codeGlyphNames[232] = LineSite.AllocateOptions(32457);
          this.codeGlyphNames[233] = LineSite.AllocateOptions(32470);
          this.codeGlyphNames[234] = LineSite.AllocateOptions(32483);
          this.codeGlyphNames[235] = LineSite.AllocateOptions(32488);
          this.codeGlyphNames[241] = LineSite.AllocateOptions(32513);
          this.codeGlyphNames[245] = LineSite.AllocateOptions(32518);
          this.codeGlyphNames[248] = LineSite.AllocateOptions(32535);
          this.codeGlyphNames[249] = LineSite.AllocateOptions(32548);
          this.codeGlyphNames[250] = LineSite.AllocateOptions(32561);
          this.codeGlyphNames[251] = LineSite.AllocateOptions(32566);
        }
        /// <summary>
        /// Identity mapping: a character code is returned unchanged, so 65 gives 65.
        /// </summary>
        internal override int UncheckProject(int code)
        { 
          return code;
        }

        /// <summary>
        /// Builds one glyph by creating a new TeltanexEditor bound to this font on each call and
        /// passing it the glyph index and the path to fill; nameSelector plays no part in the
        /// result.
        /// </summary>
        protected override GlyphDefinition CloseContext(int index, double nameSelector, ExtensibleGraphicPath geometry)
        {
          TeltanexEditor processor = new TeltanexEditor(this);
          GlyphDefinition result = processor.SortBuilder(index, geometry);
          return result;
        }
        /// <summary>
        /// Linear search of queryPosition for the first exact, case-sensitive match. A name that is
        /// absent also yields 0, which is the same result as a match at index 0.
        /// </summary>
        internal override int InsertToolbox(string glyphName)
        {
          int result = 0;
          for (int i = 0; i < this.queryPosition.Length; i++)
          {
            if (this.queryPosition[i] == glyphName)
            {
              result = i;
              break;
            }
          }
          return result;
        }
        /// <summary>
        /// Maps a code to a name through queryPosition, then to that name's decrypted char string.
        /// A code outside 0–255, a null name or a name missing from charStrings gives null.
        /// </summary>
        internal byte[] ConnectBuilder(int index)
        {
          byte[] result = null;

          if (index >= 0 && index < 256)
          {
            string glyphName = queryPosition[index];

            if (glyphName != null)
            {
              this.charStrings.TryGetValue(glyphName, out result);
            }
          }

          return result;
        }

        /// <summary>
        /// Same lookup as ConnectBuilder but through codeGlyphNames: for example, code 65 gives
        /// codeGlyphNames[65], and that name is looked up in charStrings; a bad code or an unknown
        /// name gives null.
        /// </summary>
        internal byte[] RemoveDatabase(int index)
        {
          byte[] result = null;

          if (index >= 0 && index < 256)
          {
            string glyphName = codeGlyphNames[index];

            if (glyphName != null)
            {
              this.charStrings.TryGetValue(glyphName, out result);
            }
          }

          return result;
        }
        /// <summary>
        /// Returns the decrypted subroutine stored under this number, or null when ParseSubroutines
        /// stored none under it.
        /// </summary>
        internal byte[] EnableFile(int index)
        {
          byte[] result = null;

          this.subroutines.TryGetValue(index, out result);

          return result;
        }
        /// <summary>
        /// Loads the whole font from a stream positioned at its start. The stream must support
        /// Position and Length, because ReadEncryptedData rewinds one byte and sizes its read from
        /// them. The header is limited to 16384 bytes and the encrypted part to 256000 bytes, and
        /// nothing beyond those limits is read.
        /// </summary>
        internal void EnableRegistry(Stream cffStream)
        {
          byte[] header = new byte[16384];
          int headerEndIndex = this.ReadHeader(cffStream, header);
          byte[] data = new byte[256000];
          int endIndex = this.ReadEncryptedData(cffStream, data);

          int startIndex = 0;
          // When the encrypted part begins with byte 128 followed by 1 or 2, the first six bytes
          // are treated as a prefix and excluded from decryption.
          if (data[0] == 128)
          {
            if (data[1] == 1 || //data standard start
                data[1] == 2)
            {
              startIndex = 6;
            }
          }

          // Decrypts with seed 0xD971 and drops the first 4 plain bytes, so the result is 4 bytes
          // shorter than the clamped length; for example, endIndex 1000 with no prefix gives 996
          // bytes.
          data = this.Decrypt(data, startIndex, endIndex, (int)(0xD971), 4);

          // From here on, endIndex is the decrypted length, and all four parsers use it as their
          // upper bound.
          endIndex = data.Length;

          // Order matters: ParseLenIV must run before subroutines and char strings are decrypted,
          // because Decrypt drops lenIV bytes from each entry.
          this.ParseHeader(header, headerEndIndex);
          this.ParseLenIV(data, endIndex);
          this.ParseSubroutines(data, endIndex);
          this.ParseCharStrings(data, endIndex);
          // The glyph count is the number of distinct names in charStrings, so a name that appears
          // twice counts once.
          this.ListProcess = this.charStrings.Count;

          if (this.fontMatrix == null)
          {
            this.captionCollection = 1000;
          }
          else
          {
            // Units are rounded from the reciprocal of M11; for example, M11 = 0.001 gives
            // (ushort)(1000 + 0.5) = 1000.
            this.captionCollection = (ushort)(1.0 / this.fontMatrix.M11 + 0.5);
          }

          // One encoding record is published, with platform 3, encoding 1 and the Cff encoding,
          // whatever encoding the header declared.
          this.encodingTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
          MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable eft = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
          eft.PlatformID = 3;
          eft.EncodingID = 1;
          eft.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Cff;

          this.encodingTables[0] = eft;
          // timerHeader receives the same object as encodingTables[0], so a change made through
          // one is seen through the other.
          this.timerHeader = eft;
        }

        /// <summary>
        /// Copies stream bytes one at a time into header until the last five bytes read equal
        /// characters 0–4 of the marker string, the stream ends or the buffer fills. On a match it
        /// returns the index of the last marker byte, because the loop exits before end++;
        /// otherwise it returns the number of bytes stored.
        /// </summary>
        private int ReadHeader(Stream stream, byte[] header)
        {
          int end = 0;
          do
          {
            int value = stream.ReadByte();
            if (value < 0)
            {
              break;
            }
            header[end] = (byte)value;

            // The comparison starts only when the byte just read is 'c', and it walks backwards
            // from that byte over marker indexes 4 down to 0.
            if (header[end] == (byte)('c'))
            {
              string marker = LineSite.AllocateOptions(44732);
              int markerIndex = 4;
              int headerIndex = end;
              bool found = true;

              for (; headerIndex >= 0 && markerIndex >= 0; headerIndex--, markerIndex--)
              {
                if (header[headerIndex] != marker[markerIndex])
                {
                  found = false;
                  break;
                }
              }

              // If fewer bytes lie behind the current one than the walk needs, it stops early with
              // marker characters unchecked, and this rejects the partial match.
              if (markerIndex > 0)
              {
                found = false;
              }

              if (found)
              {
                break;
              }
            }

            end++;
          } while (end < header.Length);
          return end;
        }
        /// <summary>
        /// Skips spaces, CR and LF after the header marker, then steps Position back one byte so
        /// the first non-blank byte is included in the read. At end of stream ReadByte returns -1,
        /// the loop stops and the rewind lands on the last byte. A single Read call fills at most
        /// buffer.Length bytes, and its count, which may be less than requested, becomes the end
        /// index.
        /// </summary>
        private int ReadEncryptedData(Stream stream, byte[] buffer)
        {
          {
            int result = stream.ReadByte();
            while (result == (int)(' ') ||
                  result == (int)('\n') ||
                  result == (int)('\r'))
            {
              result = stream.ReadByte();
            }
          }
          stream.Position -= 1;
          int dataLength = (int)(stream.Length - stream.Position);

          int bytesRead = stream.Read(buffer, 0, Math.Min(dataLength, buffer.Length));

          return bytesRead;
        }
        /// <summary>
        /// Running-key decryption. Each output byte is the input byte XOR bits 8–15 of key, and key
        /// then advances from the input byte c as (c + key) × 52845 + 22719. Only the low 16 bits
        /// of key affect the output, and long arithmetic keeps those bits exact even as the upper
        /// bits grow or wrap. The first skip decrypted bytes advance the key but are not kept, and
        /// a negative skip returns a plain copy.
        /// </summary>
        private byte[] Decrypt(byte[] data, int start, int length, int seed, int skip)
        {
          byte[] result = null;

          // length is clamped to the bytes available after start and to at least 0; for example,
          // start 6 and length 300000 on a 256000-byte array give 255994.
          length = Math.Max(0, Math.Min(length, data.Length - start));

          if (skip >= 0)
          {
            result = new byte[Math.Max(0, length - skip)];
            int c1 = 52845;
            int c2 = 22719;
            long key = seed;

            for (int i = start; i < (start + length); i++)
            {
              if (((i - start) >= skip))
              {
                result[i - start - skip] = (byte)(data[i] ^ (key >> 8));
              }

              // The key advances from the encrypted byte data[i], not the decrypted one, so bytes
              // must be processed in order from start.
              key = ((data[i] + key) * c1) + c2;
            }
          }
          else
          {
            result = new byte[length];
            System.Buffer.BlockCopy(data, start, result, 0, length);
          }

          return result;
        }

        /// <summary>
        /// Searches data right to left within a sliding window for pattern, shifting by a per-byte
        /// table on each mismatch, and scans up to data.Length. It returns the 0-based start of the
        /// first match found, or -1 when the pattern is empty, longer than data or absent.
        /// </summary>
        private int FindPattern(byte[] data, int startRange, int endRange, string pattern)
        {
          int j;

          // A byte that is absent from the pattern shifts by the full pattern length, and each
          // pattern byte shifts by its distance from the pattern end at its last occurrence; for
          // pattern "ab", 'a' maps to 1 and 'b' to 0.
          for (int i = 0; i < 256; ++i)
          {
            this.skipTable[i] = pattern.Length;
          }

          for (int i = 1; i <= pattern.Length; ++i)
          {
            this.skipTable[pattern[i - 1]] = pattern.Length - i;
          }

          int n2 = pattern.Length;
          int n1 = data.Length;
          if (n2 == 0 || n2 > n1)
          {
            return -1;
          }
          // For data "xxab" and pattern "ab": at pos 2, 'x' fails against 'b' and shifts pos to 4;
          // 'b' and then 'a' match, pos falls to 2 and j to 0, and 2 is returned.
          int pos = n2;
          j = n2;
          do
          {
            if (data[pos - 1] == pattern[j - 1])
            {
              pos--;
              j--;
            }
            else
            {
              // The shift is the larger of the matched-suffix length plus one and the table value
              // for the mismatched byte, and the first is at least 1, so the window always moves
              // forward.
              if ((n2 - j + 1) > this.skipTable[data[pos - 1]])
              {
                pos += n2 - j + 1;
              }
              else
              {
                pos += this.skipTable[data[pos - 1]];
              }

              j = n2;
            }
          } while (!((j < 1) || (pos > n1)));

          // pos at or past n1 after the loop means the window ran off the data without j reaching
          // 0.
          if (pos >= n1)
          {
            return -1;
          }
          else
          {
            return pos;
          }
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes up to the next such byte into token. It
        /// returns the index just after the token and sets length to the number of bytes stored.
        /// Tabs are not separators, and at the end of the range length is 0.
        /// </summary>
        private int ReadToken(byte[] data, int startRange, int endRange, byte[] token, out int length)
        {
          int num = 0;
          while (startRange < endRange && (data[startRange] == (byte)(' ') ||
                                          data[startRange] == 13 ||
                                          data[startRange] == 10))
          {
            startRange++;
          }

          while (startRange < endRange && (data[startRange] != (byte)(' ') &&
                                          data[startRange] != 13 &&
                                          data[startRange] != 10))
          {
            if (num < token.Length)
            {
              token[num] = data[startRange];
              num++;
            }
            startRange++;
          }
          length = num;
          return startRange;
        }
        /// <summary>
        /// Reads a token the same way as ReadToken, then converts it right to left by subtracting
        /// 48 from each byte and weighting by powers of ten: "123" gives 3×1 + 2×10 + 1×100 = 123.
        /// An empty token gives 0.
        /// </summary>
        private int ReadInteger(byte[] data, int startRange, int endRange, byte[] token, out int value)
        {
          int num = 0;

          while (startRange < endRange &&
                (data[startRange] == (byte)(' ') ||
                data[startRange] == 13 ||
                data[startRange] == 10))
          {
            startRange++;
          }

          while (startRange < endRange &&
                !(data[startRange] == (byte)(' ') ||
                data[startRange] == 13 ||
                data[startRange] == 10))
          {
            if (num < token.Length)
            {
              token[num] = data[startRange];
              num++;
            }
            startRange++;
          }

          value = 0;
          num--;
          int pow = 1;

          while (num >= 0)
          {
            value += (token[num] - 48) * pow;

            num--;
            pow *= 10;
          }

          return startRange;
        }
        /// <summary>
        /// Reads a list of numbers such as "[0.001 0 0 0.001 0 0]" using the invariant culture,
        /// where c1 and c2 are the opening and closing characters. The opening character is skipped
        /// only when it is the first non-blank byte, and the list ends at the token whose last byte
        /// is c2.
        /// </summary>
        private double[] ReadNumbers(byte[] data, int startRange, int endRange, char c1, char c2)
        {
          List<double> txtNumber = new List<double>();
          int num = 0;
          double num2 = 0;
          bool flag = false;

          while (startRange < endRange &&
                  (data[startRange] == 32 ||
                  data[startRange] == 13 ||
                  data[startRange] == 10))
          {
            startRange++;
          }

          if (startRange < endRange)
          {
            if (data[startRange] == c1)
            {
              startRange++;
            }

            do
            {
              startRange = this.ReadToken(data, startRange, endRange, this.tokenBuffer, out num);

              // Stops on an empty token or when the token reached endRange, so a token that ends
              // exactly at endRange is not added.
              if (num == 0 || startRange >= endRange)
              {
                break;
              }

              // A closing character at the end of a token is trimmed, so "0]" parses as 0 and ends
              // the list; a lone closing character ends it without adding a value.
              if (this.tokenBuffer[num - 1] == c2)
              {
                num--;
                if (num == 0)
                {
                  break;
                }
                else
                {
                  flag = true;
                }
              }

              // A token that does not parse is still added, as 0, because TryParse sets its out
              // value to 0 on failure.
              bool pRet = double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, num), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num2);

              txtNumber.Add(num2);
            } while (!flag);
          }

          return txtNumber.ToArray();
        }

        /// <summary>
        /// Compares the first count bytes of token with the characters of text; the lengths must
        /// match, so a prefix never counts as equal.
        /// </summary>
        private bool TokenEquals(byte[] token, int count, string text)
        {
          if (count != text.Length)
          {
            return false;
          }

          for (int i = 0; i < count; i++)
          {
            if (token[i] != text[i])
            {
              return false;
            }
          }

          return true;
        }

        /// <summary>
        /// Scans the plain header for three keys: a matrix key followed by six numbers in [ ], a
        /// bounding-box key followed by four numbers in { } and stored in logToken, and an encoding
        /// key. Each key is searched from the start of the buffer, and a key that is missing leaves
        /// its field unchanged.
        /// </summary>
        private void ParseHeader(byte[] data, int endIndex)
        {
          int num2 = 0;
          int num3 = 0;
          int num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44743));
          if (num != -1)
          {
            double[] nums = this.ReadNumbers(data, num + LineSite.AllocateOptions(44743).Length, endIndex, '[', ']');
            if (nums.Length >= 6)
            {
              this.fontMatrix = new MivaFen.Graphics.PdfMatrix(nums[0], nums[1], nums[2], nums[3], nums[4], nums[5]);
            }
          }

          num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44766));
          if (num != -1)
          {
            double[] nums = this.ReadNumbers(data, num + LineSite.AllocateOptions(44766).Length, endIndex, '{', '}');
            if (nums.Length >= 4)
            {
              this.logToken = new BoundingBox(nums[0], nums[1], nums[2], nums[3]);
            }
          }

          num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44785));
          if (num != -1)
          {
            // num3 ends up just after the token that follows the encoding key; for a custom
            // encoding, that token is the entry count and entry reading continues from num3.
            num3 = this.ReadToken(data, num + LineSite.AllocateOptions(44785).Length, endIndex, this.tokenBuffer, out num2);

            bool doesCustomEncoding = false;
            int currentState = -1;
            bool pRet;
            int index = 0;

            this.isStandardEncoding = this.TokenEquals(this.tokenBuffer, num2, LineSite.AllocateOptions(44804));

            if (!this.isStandardEncoding)
            {
              int numberOfEnteries = 0;
              // A non-numeric count leaves numberOfEnteries at 0, which skips the entry loop; a
              // positive count only enables the loop and does not limit how many entries are read.
              int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, num2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out numberOfEnteries);

              if (numberOfEnteries > 0)
              {
                // State machine over tokens: the marker token sets state 1, the next integer token
                // becomes the code (state 2), the token after that is the glyph name, and the
                // state then resets to -1. For example, the marker, "65" and "/A" set index 65 to
                // "A" in both tables.
                while (true)
                {
                  num3 = this.ReadToken(data, num3, endIndex, this.tokenBuffer, out num2);

                  if (num2 == 0 || num3 >= endIndex)
                  {
                    break;
                  }

                  doesCustomEncoding = this.TokenEquals(this.tokenBuffer, num2, LineSite.AllocateOptions(44837));
                  if (doesCustomEncoding)
                  {//ignore dup
                    currentState = 1;
                    continue;
                  }
                  else if (currentState == 1)
                  {
                    // If the code token is not an integer, the state stays 1 and the next token is
                    // tried as the code.
                    pRet = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, num2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out index);
                    if (pRet)
                    {
                      currentState = 2;
                      continue;
                    }
                  }
                  else if (currentState == 2)
                  {
                    string glyphName = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, num2);

                    // Codes outside 0–255 are read and then dropped without changing either table.
                    if (index >= 0 && index < this.encodingGlyphNames.Length && index < this.codeGlyphNames.Length)
                    {
                      this.encodingGlyphNames[index] = glyphName.Substring(1);
                      this.codeGlyphNames[index] = glyphName.Substring(1);//make sure it has "/" trimmed
                    }

                    currentState = -1;
                    continue;
                  }
                  else if (this.TokenEquals(this.tokenBuffer, num2, LineSite.AllocateOptions(44844)))
                  {
                    break;
                  }
                }
              }
            }
          }
        }

        /// <summary>
        /// Finds the key in the decrypted data and parses the token after it into lenIV. If the key
        /// is missing or the token is empty, lenIV keeps its value; a token that does not parse
        /// sets lenIV to 0, because the out argument writes straight into the field.
        /// </summary>
        private void ParseLenIV(byte[] data, int endIndex)
        {
          int num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44861));
          if (num == -1)
          {
            return;
          }
          // Moves six bytes past the start of the match before the value token is read.
          num += 6;
          int num2 = 0;
          int endIndex2 = this.ReadToken(data, num, endIndex, this.tokenBuffer, out num2);
          if (num2 > 0)
          {
            bool pRet = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, num2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.lenIV);
          }
        }

        /// <summary>
        /// Finds the key, reads the subroutine count after it, scans forward to the first marker
        /// token, and then calls ParseSubroutine once for each counted entry.
        /// </summary>
        private void ParseSubroutines(byte[] data, int endIndex)
        {
          int num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44874));
          if (num == -1)
          {
            return;
          }
          // Moves six bytes past the start of the match so that ReadInteger lands on the count.
          num += 6;
          int num2 = 0;
          int num3 = this.ReadInteger(data, num, endIndex, this.tokenBuffer, out num2);
          int outdataLength = 0;
          bool foundDirParams = false;

          do
          {
            num3 = this.ReadToken(data, num3, endIndex, this.tokenBuffer, out outdataLength);

            if (outdataLength == 0 || num3 >= endIndex)
            {
              break;
            }


            foundDirParams = this.TokenEquals(this.tokenBuffer, outdataLength, LineSite.AllocateOptions(44837));
          } while (!foundDirParams);

          if (foundDirParams)
          {//back up the last 3 chars of dup "-" length prefix to can detect end of prev char
            // ReadToken left num3 just after the marker, and moving back 3 bytes puts it on or
            // before the marker's start, so ParseSubroutine's first read returns the marker again.
            num3 -= 3;

            for (int i = 0; i < num2; i++)
            {
              // Stops early once a malformed entry has pushed num3 to endIndex.
              if (num3 >= endIndex)
              {
                break;
              }
              this.ParseSubroutine(data, endIndex, ref num3);
            }
          }
        }

        /// <summary>
        /// Parses one entry laid out as the marker, an index, a length, a separator token, one byte
        /// and then length encrypted bytes. The bytes are decrypted with seed 0x10EA, dropping
        /// lenIV bytes, and stored under the index; for example, index 5, length 23 and lenIV 4
        /// store 19 bytes at subroutines[5]. num is passed by ref and left after the entry, and an
        /// early return leaves it wherever reading stopped.
        /// </summary>
        private void ParseSubroutine(byte[] data, int endIndex, ref int num)
        {
          int outdataLength;

          num = this.ReadToken(data, num, endIndex, this.tokenBuffer, out outdataLength);

          if (outdataLength == 0 || num >= endIndex)
          {
            return;
          }

          bool foundDirParams = this.TokenEquals(this.tokenBuffer, outdataLength, LineSite.AllocateOptions(44837));

          if (!foundDirParams)
          {
            return;
          }

          int index = 0;

          num = this.ReadInteger(data, num, endIndex, this.tokenBuffer, out index);

          if (index < 0)
          {
            return;
          }


          int dataLength = 0;
          num = this.ReadInteger(data, num, endIndex, this.tokenBuffer, out dataLength);

          if (dataLength <= 0)
          {
            return;
          }


          num = this.ReadToken(data, num, endIndex, this.tokenBuffer, out outdataLength);
          // The single byte after the separator token is skipped by position, not by tokenizing,
          // because binary data can begin with bytes that look like whitespace.
          num++;

          // A length that runs past endIndex moves num to the end, so the caller's loop stops
          // instead of reading further entries.
          if (dataLength > endIndex - num)
          {
            num = endIndex;
            return;
          }

          byte[] entryData = this.Decrypt(data, num, dataLength, (int)(0x10EA), this.lenIV);
          this.subroutines[index] = entryData;


          num += dataLength;
          // The rest of the line after the data is skipped up to CR or LF, and the next ReadToken
          // skips that line break.
          while (num < endIndex && !(data[num] == 10 || data[num] == 13))
          {
            num++;
          }
        }

        /// <summary>
        /// Finds the key, reads the count after it, moves to the first '/', and parses at most that
        /// many entries, stopping as soon as an entry does not begin with '/'.
        /// </summary>
        private void ParseCharStrings(byte[] data, int endIndex)
        {
          int num = this.FindPattern(data, 0, endIndex, LineSite.AllocateOptions(44887));
          if (num == -1)
          {
            return;
          }
          // Moves twelve bytes past the start of the match before the count is read.
          num += 12;

          int num2 = 0;
          num = this.ReadInteger(data, num, endIndex, this.tokenBuffer, out num2);

          while (num < endIndex && data[num] != (byte)('/'))
          {
            num++;
          }

          for (int i = 0; i < num2; i++)
          {
            if (num >= endIndex || data[num] != (byte)('/'))
            {
              break;
            }
            this.ParseCharString(data, endIndex, ref num);
          }
        }

        /// <summary>
        /// Parses one entry laid out as a '/'-prefixed name, a length, a separator token, one byte
        /// and then length encrypted bytes. The bytes are decrypted the same way as subroutines and
        /// stored under the name without its first character, and a repeated name replaces the
        /// earlier bytes. num is then left on the next non-blank byte, which ParseCharStrings
        /// expects to be '/'.
        /// </summary>
        private void ParseCharString(byte[] data, int endIndex, ref int num)
        {
          if (!(num < data.Length && data[num] == '/'))
          {
            return;
          }

          int dataLength;
          num = this.ReadToken(data, num, endIndex, this.tokenBuffer, out dataLength);
          string glyphName = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, dataLength);
          glyphName = glyphName.Substring(1);


          int entrydataLength = 0;
          num = this.ReadInteger(data, num, endIndex, this.tokenBuffer, out entrydataLength);


          num = this.ReadToken(data, num, endIndex, this.tokenBuffer, out dataLength);
          num++;//RD

          // A negative length, or one that runs past endIndex, ends char-string parsing by moving
          // num to endIndex.
          if (entrydataLength < 0 || entrydataLength > endIndex - num)
          {
            num = endIndex;
            return;
          }

          byte[] entryData = this.Decrypt(data, num, entrydataLength, (int)(0x10EA), this.lenIV);
          this.charStrings[glyphName] = entryData;


          num += entrydataLength;
          // Exactly one token is consumed after the data; if more tokens come before the next
          // name, the next byte is not '/' and ParseCharStrings stops.
          num = this.ReadToken(data, num, endIndex, this.tokenBuffer, out dataLength);//should be "ND"

          while (num < endIndex &&
                  (data[num] == (byte)(' ') ||
                  data[num] == (byte)('\n') ||
                  data[num] == (byte)('\r')))
          {
            num++;
          }
        }
        #endregion
    }

}
