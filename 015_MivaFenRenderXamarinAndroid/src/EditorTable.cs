/*
 * Loads a font program from a stream and serves its glyph data to the renderer through the members
 * it overrides from ControlSettings. EditView drives the load: it splits the stream into a
 * plain-text header and an encrypted body, decrypts the body, and then scans both with a shared
 * whitespace tokenizer and a substring search. The header supplies a matrix, a bounding box and a
 * code-to-name table. The body supplies a numbered set of byte blocks in outputToken and a named
 * set in variableInstance, each decrypted again with its own seed. Callers must run EditView
 * before any lookup, since until then both dictionaries are empty and the matrix and box keep
 * their defaults.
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

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds two parallel 256-entry code-to-name tables, a shared token scratch buffer, and the
    /// decrypted blocks. The parsing helpers pass positions into byte arrays back and forth, and
    /// each one returns the index just past what it consumed.
    /// </summary>
    internal class EditorTable : ControlSettings
    {
        /// <summary>
        /// Becomes true only when the token after the third header key in ChangeComponent equals
        /// the comparison string; in that case no per-code names from the stream are applied.
        /// </summary>
        private bool activeAddress;

        /// <summary>
        /// Header matrix, replaced in ChangeComponent only when at least six numbers follow its
        /// key. EditView uses its M11 to derive keywordsInstance.
        /// </summary>
        private PdfMatrix activeQuery;

        /// <summary>
        /// Scratch buffer that DeleteNode and ReplaceAspect fill with the latest token, shared by
        /// every parser step. Each call overwrites it, so a token must be used before the next
        /// read, and tokens longer than 1024 bytes are cut to that length.
        /// </summary>
        private byte[] reasonCount;

        /// <summary>
        /// Code-to-name table read by IncreaseFile. CopyMemory fills it identically to rootWrapper,
        /// and ChangeComponent updates both with the same names.
        /// </summary>
        private string[] uriDisposed;

        /// <summary>
        /// Code-to-name table exposed through RegisterTeltanex, indexed by byte code 0 to 255.
        /// </summary>
        private string[] rootWrapper;

        /// <summary>
        /// Number of leading bytes dropped from each block after its inner decryption. It starts at
        /// 4 and is replaced by JoinStream; a token that fails to parse as an integer sets it to 0,
        /// because TryParse writes straight into this field.
        /// </summary>
        private int previousData;

        /// <summary>
        /// Skip table for DetachCommand, one entry per byte value, rebuilt at the start of every
        /// search.
        /// </summary>
        private int[] uriInstance;

        /// <summary>
        /// Decrypted blocks keyed by the integer index read in RebuildView; a repeated index
        /// overwrites the earlier block.
        /// </summary>
        private Dictionary<int, byte[]> outputToken;

        /// <summary>
        /// Decrypted blocks keyed by name without its leading character, filled by JoinEditor; its
        /// Count becomes RegisterPackage.
        /// </summary>
        private Dictionary<string, byte[]> variableInstance;

        /// <summary>
        /// Encoding records exposed through ClearQueue. The array is null until EditView builds it.
        /// </summary>
        private OtfEncodingRecordTable[] rootData;

        /// <summary>
        /// Sets up defaults in an order the parser depends on. The name tables must be filled here,
        /// before EditView, so ChangeComponent can overwrite single codes while the rest keep their
        /// defaults.
        /// </summary>
        internal EditorTable()
        {
            this.activeQuery = new PdfMatrix();
            this.reasonCount = new byte[1024];
            this.uriInstance = new int[256];
            this.previousData = 4;
            this.outputToken = new Dictionary<int, byte[]>();
            this.variableInstance = new Dictionary<string, byte[]>();
            // Copies a value from ProcessCollection into the inherited sessionCount before the
            // tables are built.
            this.sessionCount = ProcessCollection.nextNames;
            // Both tables get the same default names, so the two code lookups agree until the
            // stream changes them.
            this.DeleteActivity();
            this.CopyMemory();
        }

        /// <summary>
        /// Reports the flag ChangeComponent sets when the header names no explicit codes, which is
        /// false until EditView runs.
        /// </summary>
        internal bool ReduceOutline => this.activeAddress;

        internal override string[] RegisterTeltanex => this.rootWrapper;

        internal override OtfEncodingRecordTable[] ClearQueue
        {
            get
            {
                return this.rootData;
            }
        }

        /// <summary>
        /// Checks whether a stream starts like this format by reading up to 24 bytes and searching
        /// them for either of two marker strings. It decodes all 24 bytes as UTF-8 even when Read
        /// returns fewer, and it advances the stream position, so a caller that wants to parse
        /// afterwards has to rewind.
        /// </summary>
        internal static bool FreeTemplate(Stream reasonCount)
        {
            byte[] array = new byte[24];
            int c = reasonCount.Read(array, 0, array.Length);

            string text = Encoding.UTF8.GetString(array, 0, array.Length);
            // Returns true as soon as the first marker is found; the second is tried only when the
            // first is absent.
            if (text.IndexOf(OutlineStack.UpdateCondition(44663)) == -1)
            {
                return text.IndexOf(OutlineStack.UpdateCondition(44684)) != -1;
            }

            return true;
        }

        /// <summary>
        /// Fills rootWrapper with the default name in all 256 slots, then overwrites the listed
        /// codes. Codes 127 to 160 and the skipped ones (for example 176, 181, 190) keep the
        /// default.
        /// </summary>
        private void DeleteActivity()
        {
            this.rootWrapper = new string[256];
            for (int i = 0; i < this.rootWrapper.Length; i++)
            {
                this.rootWrapper[i] = OutlineStack.UpdateCondition(30907);
            }

            // Assignments begin at code 32, so the control range 0 to 31 keeps the default name.
            this.rootWrapper[32] = OutlineStack.UpdateCondition(30922);
            this.rootWrapper[33] = OutlineStack.UpdateCondition(30933);
            this.rootWrapper[34] = OutlineStack.UpdateCondition(30946);
            this.rootWrapper[35] = OutlineStack.UpdateCondition(30963);
            this.rootWrapper[36] = OutlineStack.UpdateCondition(30984);
            this.rootWrapper[37] = OutlineStack.UpdateCondition(30997);
            this.rootWrapper[38] = OutlineStack.UpdateCondition(31012);
            this.rootWrapper[39] = OutlineStack.UpdateCondition(31031);
            this.rootWrapper[40] = OutlineStack.UpdateCondition(31052);
            this.rootWrapper[41] = OutlineStack.UpdateCondition(31071);
            this.rootWrapper[42] = OutlineStack.UpdateCondition(31092);
            this.rootWrapper[43] = OutlineStack.UpdateCondition(31109);
            this.rootWrapper[44] = OutlineStack.UpdateCondition(31118);
            this.rootWrapper[45] = OutlineStack.UpdateCondition(31129);
            this.rootWrapper[46] = OutlineStack.UpdateCondition(31142);
            this.rootWrapper[47] = OutlineStack.UpdateCondition(31155);
            this.rootWrapper[48] = OutlineStack.UpdateCondition(31166);
            this.rootWrapper[49] = OutlineStack.UpdateCondition(31175);
            this.rootWrapper[50] = OutlineStack.UpdateCondition(31182);
            this.rootWrapper[51] = OutlineStack.UpdateCondition(31189);
            this.rootWrapper[52] = OutlineStack.UpdateCondition(31200);
            this.rootWrapper[53] = OutlineStack.UpdateCondition(31209);
            this.rootWrapper[54] = OutlineStack.UpdateCondition(31218);
            this.rootWrapper[55] = OutlineStack.UpdateCondition(31225);
            this.rootWrapper[56] = OutlineStack.UpdateCondition(31236);
            this.rootWrapper[57] = OutlineStack.UpdateCondition(31247);
            this.rootWrapper[58] = OutlineStack.UpdateCondition(31256);
            this.rootWrapper[59] = OutlineStack.UpdateCondition(31267);
            this.rootWrapper[60] = OutlineStack.UpdateCondition(31286);
            this.rootWrapper[61] = OutlineStack.UpdateCondition(31295);
            this.rootWrapper[62] = OutlineStack.UpdateCondition(31306);
            this.rootWrapper[63] = OutlineStack.UpdateCondition(31321);
            this.rootWrapper[64] = OutlineStack.UpdateCondition(31338);
            this.rootWrapper[65] = OutlineStack.UpdateCondition(31343);
            this.rootWrapper[66] = OutlineStack.UpdateCondition(31346);
            this.rootWrapper[67] = OutlineStack.UpdateCondition(31349);
            this.rootWrapper[68] = OutlineStack.UpdateCondition(31352);
            this.rootWrapper[69] = OutlineStack.UpdateCondition(31355);
            this.rootWrapper[70] = OutlineStack.UpdateCondition(31358);
            this.rootWrapper[71] = OutlineStack.UpdateCondition(31361);
            this.rootWrapper[72] = OutlineStack.UpdateCondition(166);
            this.rootWrapper[73] = OutlineStack.UpdateCondition(31364);
            this.rootWrapper[74] = OutlineStack.UpdateCondition(31367);
            this.rootWrapper[75] = OutlineStack.UpdateCondition(31370);
            this.rootWrapper[76] = OutlineStack.UpdateCondition(31373);
            this.rootWrapper[77] = OutlineStack.UpdateCondition(31376);
            this.rootWrapper[78] = OutlineStack.UpdateCondition(31379);
            this.rootWrapper[79] = OutlineStack.UpdateCondition(31382);
            this.rootWrapper[80] = OutlineStack.UpdateCondition(31385);
            this.rootWrapper[81] = OutlineStack.UpdateCondition(31388);
            this.rootWrapper[82] = OutlineStack.UpdateCondition(31391);
            this.rootWrapper[83] = OutlineStack.UpdateCondition(31394);
            this.rootWrapper[84] = OutlineStack.UpdateCondition(31397);
            this.rootWrapper[85] = OutlineStack.UpdateCondition(31400);
            this.rootWrapper[86] = OutlineStack.UpdateCondition(163);
            this.rootWrapper[87] = OutlineStack.UpdateCondition(31403);
            this.rootWrapper[88] = OutlineStack.UpdateCondition(31406);
            this.rootWrapper[89] = OutlineStack.UpdateCondition(31409);
            this.rootWrapper[90] = OutlineStack.UpdateCondition(31412);
            this.rootWrapper[91] = OutlineStack.UpdateCondition(31415);
            this.rootWrapper[92] = OutlineStack.UpdateCondition(31438);
            this.rootWrapper[93] = OutlineStack.UpdateCondition(31457);
            this.rootWrapper[94] = OutlineStack.UpdateCondition(31482);
            this.rootWrapper[95] = OutlineStack.UpdateCondition(31505);
            this.rootWrapper[96] = OutlineStack.UpdateCondition(31526);
            this.rootWrapper[97] = OutlineStack.UpdateCondition(31545);
            this.rootWrapper[98] = OutlineStack.UpdateCondition(31548);
            this.rootWrapper[99] = OutlineStack.UpdateCondition(31551);
            this.rootWrapper[100] = OutlineStack.UpdateCondition(31554);
            this.rootWrapper[101] = OutlineStack.UpdateCondition(31557);
            this.rootWrapper[102] = OutlineStack.UpdateCondition(31560);
            this.rootWrapper[103] = OutlineStack.UpdateCondition(31563);
            this.rootWrapper[104] = OutlineStack.UpdateCondition(31566);
            this.rootWrapper[105] = OutlineStack.UpdateCondition(31569);
            this.rootWrapper[106] = OutlineStack.UpdateCondition(31572);
            this.rootWrapper[107] = OutlineStack.UpdateCondition(31575);
            this.rootWrapper[108] = OutlineStack.UpdateCondition(31578);
            this.rootWrapper[109] = OutlineStack.UpdateCondition(31581);
            this.rootWrapper[110] = OutlineStack.UpdateCondition(31584);
            this.rootWrapper[111] = OutlineStack.UpdateCondition(31587);
            this.rootWrapper[112] = OutlineStack.UpdateCondition(31590);
            this.rootWrapper[113] = OutlineStack.UpdateCondition(31593);
            this.rootWrapper[114] = OutlineStack.UpdateCondition(31596);
            this.rootWrapper[115] = OutlineStack.UpdateCondition(31599);
            this.rootWrapper[116] = OutlineStack.UpdateCondition(31602);
            this.rootWrapper[117] = OutlineStack.UpdateCondition(31605);
            this.rootWrapper[118] = OutlineStack.UpdateCondition(31608);
            this.rootWrapper[119] = OutlineStack.UpdateCondition(31611);
            this.rootWrapper[120] = OutlineStack.UpdateCondition(31614);
            this.rootWrapper[121] = OutlineStack.UpdateCondition(31617);
            this.rootWrapper[122] = OutlineStack.UpdateCondition(31620);
            this.rootWrapper[123] = OutlineStack.UpdateCondition(31623);
            this.rootWrapper[124] = OutlineStack.UpdateCondition(31642);
            this.rootWrapper[125] = OutlineStack.UpdateCondition(31649);
            this.rootWrapper[126] = OutlineStack.UpdateCondition(31670);
            this.rootWrapper[161] = OutlineStack.UpdateCondition(31691);
            this.rootWrapper[162] = OutlineStack.UpdateCondition(31712);
            this.rootWrapper[163] = OutlineStack.UpdateCondition(31721);
            this.rootWrapper[164] = OutlineStack.UpdateCondition(31738);
            this.rootWrapper[165] = OutlineStack.UpdateCondition(31755);
            this.rootWrapper[166] = OutlineStack.UpdateCondition(31762);
            this.rootWrapper[167] = OutlineStack.UpdateCondition(31775);
            this.rootWrapper[168] = OutlineStack.UpdateCondition(44713);
            this.rootWrapper[169] = OutlineStack.UpdateCondition(31807);
            this.rootWrapper[170] = OutlineStack.UpdateCondition(31830);
            this.rootWrapper[171] = OutlineStack.UpdateCondition(31855);
            this.rootWrapper[172] = OutlineStack.UpdateCondition(31882);
            this.rootWrapper[173] = OutlineStack.UpdateCondition(31909);
            this.rootWrapper[174] = OutlineStack.UpdateCondition(31938);
            this.rootWrapper[175] = OutlineStack.UpdateCondition(31943);
            this.rootWrapper[177] = OutlineStack.UpdateCondition(31948);
            this.rootWrapper[178] = OutlineStack.UpdateCondition(31961);
            this.rootWrapper[179] = OutlineStack.UpdateCondition(31974);
            this.rootWrapper[180] = OutlineStack.UpdateCondition(31993);
            this.rootWrapper[182] = OutlineStack.UpdateCondition(32022);
            this.rootWrapper[183] = OutlineStack.UpdateCondition(32041);
            this.rootWrapper[184] = OutlineStack.UpdateCondition(32054);
            this.rootWrapper[185] = OutlineStack.UpdateCondition(32083);
            this.rootWrapper[186] = OutlineStack.UpdateCondition(32108);
            this.rootWrapper[187] = OutlineStack.UpdateCondition(32135);
            this.rootWrapper[188] = OutlineStack.UpdateCondition(32164);
            this.rootWrapper[189] = OutlineStack.UpdateCondition(32181);
            this.rootWrapper[191] = OutlineStack.UpdateCondition(32204);
            this.rootWrapper[193] = OutlineStack.UpdateCondition(32229);
            this.rootWrapper[194] = OutlineStack.UpdateCondition(32240);
            this.rootWrapper[195] = OutlineStack.UpdateCondition(32251);
            this.rootWrapper[196] = OutlineStack.UpdateCondition(32272);
            this.rootWrapper[197] = OutlineStack.UpdateCondition(32283);
            this.rootWrapper[198] = OutlineStack.UpdateCondition(32296);
            this.rootWrapper[199] = OutlineStack.UpdateCondition(32307);
            this.rootWrapper[200] = OutlineStack.UpdateCondition(32326);
            this.rootWrapper[202] = OutlineStack.UpdateCondition(32343);
            this.rootWrapper[203] = OutlineStack.UpdateCondition(32352);
            this.rootWrapper[205] = OutlineStack.UpdateCondition(32367);
            this.rootWrapper[206] = OutlineStack.UpdateCondition(32392);
            this.rootWrapper[207] = OutlineStack.UpdateCondition(32405);
            this.rootWrapper[208] = OutlineStack.UpdateCondition(32416);
            this.rootWrapper[225] = OutlineStack.UpdateCondition(32429);
            this.rootWrapper[227] = OutlineStack.UpdateCondition(32434);
            this.rootWrapper[232] = OutlineStack.UpdateCondition(32457);
            this.rootWrapper[233] = OutlineStack.UpdateCondition(32470);
            this.rootWrapper[234] = OutlineStack.UpdateCondition(32483);
            this.rootWrapper[235] = OutlineStack.UpdateCondition(32488);
            this.rootWrapper[241] = OutlineStack.UpdateCondition(32513);
            this.rootWrapper[245] = OutlineStack.UpdateCondition(32518);
            this.rootWrapper[248] = OutlineStack.UpdateCondition(32535);
            this.rootWrapper[249] = OutlineStack.UpdateCondition(32548);
            this.rootWrapper[250] = OutlineStack.UpdateCondition(32561);
            this.rootWrapper[251] = OutlineStack.UpdateCondition(32566);
        }

        /// <summary>
        /// Builds uriDisposed with exactly the same defaults and overrides as DeleteActivity, so a
        /// code resolves to the same name through either table.
        /// </summary>
        private void CopyMemory()
        {
            this.uriDisposed = new string[256];
            for (int i = 0; i < this.uriDisposed.Length; i++)
            {
                this.uriDisposed[i] = OutlineStack.UpdateCondition(30907);
            }

            this.uriDisposed[32] = OutlineStack.UpdateCondition(30922);
            this.uriDisposed[33] = OutlineStack.UpdateCondition(30933);
            this.uriDisposed[34] = OutlineStack.UpdateCondition(30946);
            this.uriDisposed[35] = OutlineStack.UpdateCondition(30963);
            this.uriDisposed[36] = OutlineStack.UpdateCondition(30984);
            this.uriDisposed[37] = OutlineStack.UpdateCondition(30997);
            this.uriDisposed[38] = OutlineStack.UpdateCondition(31012);
            this.uriDisposed[39] = OutlineStack.UpdateCondition(31031);
            this.uriDisposed[40] = OutlineStack.UpdateCondition(31052);
            this.uriDisposed[41] = OutlineStack.UpdateCondition(31071);
            this.uriDisposed[42] = OutlineStack.UpdateCondition(31092);
            this.uriDisposed[43] = OutlineStack.UpdateCondition(31109);
            this.uriDisposed[44] = OutlineStack.UpdateCondition(31118);
            this.uriDisposed[45] = OutlineStack.UpdateCondition(31129);
            this.uriDisposed[46] = OutlineStack.UpdateCondition(31142);
            this.uriDisposed[47] = OutlineStack.UpdateCondition(31155);
            this.uriDisposed[48] = OutlineStack.UpdateCondition(31166);
            this.uriDisposed[49] = OutlineStack.UpdateCondition(31175);
            this.uriDisposed[50] = OutlineStack.UpdateCondition(31182);
            this.uriDisposed[51] = OutlineStack.UpdateCondition(31189);
            this.uriDisposed[52] = OutlineStack.UpdateCondition(31200);
            this.uriDisposed[53] = OutlineStack.UpdateCondition(31209);
            this.uriDisposed[54] = OutlineStack.UpdateCondition(31218);
            this.uriDisposed[55] = OutlineStack.UpdateCondition(31225);
            this.uriDisposed[56] = OutlineStack.UpdateCondition(31236);
            this.uriDisposed[57] = OutlineStack.UpdateCondition(31247);
            this.uriDisposed[58] = OutlineStack.UpdateCondition(31256);
            this.uriDisposed[59] = OutlineStack.UpdateCondition(31267);
            this.uriDisposed[60] = OutlineStack.UpdateCondition(31286);
            this.uriDisposed[61] = OutlineStack.UpdateCondition(31295);
            this.uriDisposed[62] = OutlineStack.UpdateCondition(31306);
            this.uriDisposed[63] = OutlineStack.UpdateCondition(31321);
            this.uriDisposed[64] = OutlineStack.UpdateCondition(31338);
            this.uriDisposed[65] = OutlineStack.UpdateCondition(31343);
            this.uriDisposed[66] = OutlineStack.UpdateCondition(31346);
            this.uriDisposed[67] = OutlineStack.UpdateCondition(31349);
            this.uriDisposed[68] = OutlineStack.UpdateCondition(31352);
            this.uriDisposed[69] = OutlineStack.UpdateCondition(31355);
            this.uriDisposed[70] = OutlineStack.UpdateCondition(31358);
            this.uriDisposed[71] = OutlineStack.UpdateCondition(31361);
            this.uriDisposed[72] = OutlineStack.UpdateCondition(166);
            this.uriDisposed[73] = OutlineStack.UpdateCondition(31364);
            this.uriDisposed[74] = OutlineStack.UpdateCondition(31367);
            this.uriDisposed[75] = OutlineStack.UpdateCondition(31370);
            this.uriDisposed[76] = OutlineStack.UpdateCondition(31373);
            this.uriDisposed[77] = OutlineStack.UpdateCondition(31376);
            this.uriDisposed[78] = OutlineStack.UpdateCondition(31379);
            this.uriDisposed[79] = OutlineStack.UpdateCondition(31382);
            this.uriDisposed[80] = OutlineStack.UpdateCondition(31385);
            this.uriDisposed[81] = OutlineStack.UpdateCondition(31388);
            this.uriDisposed[82] = OutlineStack.UpdateCondition(31391);
            this.uriDisposed[83] = OutlineStack.UpdateCondition(31394);
            this.uriDisposed[84] = OutlineStack.UpdateCondition(31397);
            this.uriDisposed[85] = OutlineStack.UpdateCondition(31400);
            this.uriDisposed[86] = OutlineStack.UpdateCondition(163);
            this.uriDisposed[87] = OutlineStack.UpdateCondition(31403);
            this.uriDisposed[88] = OutlineStack.UpdateCondition(31406);
            this.uriDisposed[89] = OutlineStack.UpdateCondition(31409);
            this.uriDisposed[90] = OutlineStack.UpdateCondition(31412);
            this.uriDisposed[91] = OutlineStack.UpdateCondition(31415);
            this.uriDisposed[92] = OutlineStack.UpdateCondition(31438);
            this.uriDisposed[93] = OutlineStack.UpdateCondition(31457);
            this.uriDisposed[94] = OutlineStack.UpdateCondition(31482);
            this.uriDisposed[95] = OutlineStack.UpdateCondition(31505);
            this.uriDisposed[96] = OutlineStack.UpdateCondition(31526);
            this.uriDisposed[97] = OutlineStack.UpdateCondition(31545);
            this.uriDisposed[98] = OutlineStack.UpdateCondition(31548);
            this.uriDisposed[99] = OutlineStack.UpdateCondition(31551);
            this.uriDisposed[100] = OutlineStack.UpdateCondition(31554);
            this.uriDisposed[101] = OutlineStack.UpdateCondition(31557);
            this.uriDisposed[102] = OutlineStack.UpdateCondition(31560);
            this.uriDisposed[103] = OutlineStack.UpdateCondition(31563);
            this.uriDisposed[104] = OutlineStack.UpdateCondition(31566);
            this.uriDisposed[105] = OutlineStack.UpdateCondition(31569);
            this.uriDisposed[106] = OutlineStack.UpdateCondition(31572);
            this.uriDisposed[107] = OutlineStack.UpdateCondition(31575);
            this.uriDisposed[108] = OutlineStack.UpdateCondition(31578);
            this.uriDisposed[109] = OutlineStack.UpdateCondition(31581);
            this.uriDisposed[110] = OutlineStack.UpdateCondition(31584);
            this.uriDisposed[111] = OutlineStack.UpdateCondition(31587);
            this.uriDisposed[112] = OutlineStack.UpdateCondition(31590);
            this.uriDisposed[113] = OutlineStack.UpdateCondition(31593);
            this.uriDisposed[114] = OutlineStack.UpdateCondition(31596);
            this.uriDisposed[115] = OutlineStack.UpdateCondition(31599);
            this.uriDisposed[116] = OutlineStack.UpdateCondition(31602);
            this.uriDisposed[117] = OutlineStack.UpdateCondition(31605);
            this.uriDisposed[118] = OutlineStack.UpdateCondition(31608);
            this.uriDisposed[119] = OutlineStack.UpdateCondition(31611);
            this.uriDisposed[120] = OutlineStack.UpdateCondition(31614);
            this.uriDisposed[121] = OutlineStack.UpdateCondition(31617);
            this.uriDisposed[122] = OutlineStack.UpdateCondition(31620);
            this.uriDisposed[123] = OutlineStack.UpdateCondition(31623);
            this.uriDisposed[124] = OutlineStack.UpdateCondition(31642);
            this.uriDisposed[125] = OutlineStack.UpdateCondition(31649);
            this.uriDisposed[126] = OutlineStack.UpdateCondition(31670);
            this.uriDisposed[161] = OutlineStack.UpdateCondition(31691);
            this.uriDisposed[162] = OutlineStack.UpdateCondition(31712);
            this.uriDisposed[163] = OutlineStack.UpdateCondition(31721);
            this.uriDisposed[164] = OutlineStack.UpdateCondition(31738);
            this.uriDisposed[165] = OutlineStack.UpdateCondition(31755);
            this.uriDisposed[166] = OutlineStack.UpdateCondition(31762);
            this.uriDisposed[167] = OutlineStack.UpdateCondition(31775);
            this.uriDisposed[168] = OutlineStack.UpdateCondition(44713);
            this.uriDisposed[169] = OutlineStack.UpdateCondition(31807);
            this.uriDisposed[170] = OutlineStack.UpdateCondition(31830);
            this.uriDisposed[171] = OutlineStack.UpdateCondition(31855);
            this.uriDisposed[172] = OutlineStack.UpdateCondition(31882);
            this.uriDisposed[173] = OutlineStack.UpdateCondition(31909);
            this.uriDisposed[174] = OutlineStack.UpdateCondition(31938);
            this.uriDisposed[175] = OutlineStack.UpdateCondition(31943);
            this.uriDisposed[177] = OutlineStack.UpdateCondition(31948);
            this.uriDisposed[178] = OutlineStack.UpdateCondition(31961);
            this.uriDisposed[179] = OutlineStack.UpdateCondition(31974);
            this.uriDisposed[180] = OutlineStack.UpdateCondition(31993);
            this.uriDisposed[182] = OutlineStack.UpdateCondition(32022);
            this.uriDisposed[183] = OutlineStack.UpdateCondition(32041);
            this.uriDisposed[184] = OutlineStack.UpdateCondition(32054);
            this.uriDisposed[185] = OutlineStack.UpdateCondition(32083);
            this.uriDisposed[186] = OutlineStack.UpdateCondition(32108);
            this.uriDisposed[187] = OutlineStack.UpdateCondition(32135);
            this.uriDisposed[188] = OutlineStack.UpdateCondition(32164);
            this.uriDisposed[189] = OutlineStack.UpdateCondition(32181);
            this.uriDisposed[191] = OutlineStack.UpdateCondition(32204);
            this.uriDisposed[193] = OutlineStack.UpdateCondition(32229);
            this.uriDisposed[194] = OutlineStack.UpdateCondition(32240);
            this.uriDisposed[195] = OutlineStack.UpdateCondition(32251);
            this.uriDisposed[196] = OutlineStack.UpdateCondition(32272);
            this.uriDisposed[197] = OutlineStack.UpdateCondition(32283);
            this.uriDisposed[198] = OutlineStack.UpdateCondition(32296);
            this.uriDisposed[199] = OutlineStack.UpdateCondition(32307);
            this.uriDisposed[200] = OutlineStack.UpdateCondition(32326);
            this.uriDisposed[202] = OutlineStack.UpdateCondition(32343);
            this.uriDisposed[203] = OutlineStack.UpdateCondition(32352);
            this.uriDisposed[205] = OutlineStack.UpdateCondition(32367);
            this.uriDisposed[206] = OutlineStack.UpdateCondition(32392);
            this.uriDisposed[207] = OutlineStack.UpdateCondition(32405);
            this.uriDisposed[208] = OutlineStack.UpdateCondition(32416);
            this.uriDisposed[225] = OutlineStack.UpdateCondition(32429);
            this.uriDisposed[227] = OutlineStack.UpdateCondition(32434);
            this.uriDisposed[232] = OutlineStack.UpdateCondition(32457);
            this.uriDisposed[233] = OutlineStack.UpdateCondition(32470);
            this.uriDisposed[234] = OutlineStack.UpdateCondition(32483);
            this.uriDisposed[235] = OutlineStack.UpdateCondition(32488);
            this.uriDisposed[241] = OutlineStack.UpdateCondition(32513);
            this.uriDisposed[245] = OutlineStack.UpdateCondition(32518);
            this.uriDisposed[248] = OutlineStack.UpdateCondition(32535);
            this.uriDisposed[249] = OutlineStack.UpdateCondition(32548);
            this.uriDisposed[250] = OutlineStack.UpdateCondition(32561);
            this.uriDisposed[251] = OutlineStack.UpdateCondition(32566);
        }

        /// <summary>
        /// Uses the code unchanged as the identifier, so code 65 maps to 65.
        /// </summary>
        internal override int NavigateResource(int reasonCount)
        {
            return reasonCount;
        }

        /// <summary>
        /// Builds the glyph for one code by handing this instance to a new CommandManager, which
        /// reads the font data through it and writes into the given path. The width argument is not
        /// passed on.
        /// </summary>
        protected override GlyphDefinition FreeNetwork(int reasonCount, double nextNames, ExtensibleGraphicPath lastCaption)
        {
            CommandManager commandManager = new CommandManager(this);
            return commandManager.BuildAspect(reasonCount, lastCaption);
        }

        /// <summary>
        /// Does a linear search of the inherited sessionCollection for an exact name match and
        /// returns the first index. A name that is not found also returns 0, which cannot be told
        /// apart from a match at slot 0.
        /// </summary>
        internal override int ViewNode(string reasonCount)
        {
            int result = 0;
            for (int i = 0; i < this.sessionCollection.Length; i++)
            {
                if (this.sessionCollection[i] == reasonCount)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a code to a name through sessionCollection and then to a named block. It returns
        /// null when the code is outside 0 to 255, when the slot is null, or when no block has that
        /// name.
        /// </summary>
        internal byte[] ResolveStream(int reasonCount)
        {
            byte[] result = null;
            if (reasonCount >= 0 && reasonCount < 256)
            {
                string text = this.sessionCollection[reasonCount];
                if (text != null)
                {
                    this.variableInstance.TryGetValue(text, out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Works like ResolveStream but uses this class's own uriDisposed table, bounded by its
        /// actual length.
        /// </summary>
        internal byte[] IncreaseFile(int reasonCount)
        {
            byte[] result = null;
            if (reasonCount >= 0 && reasonCount < this.uriDisposed.Length)
            {
                string text = this.uriDisposed[reasonCount];
                if (text != null)
                {
                    bool flag = this.variableInstance.TryGetValue(text, out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up a block by the integer index RebuildView stored it under, and returns null when
        /// that index never appeared.
        /// </summary>
        internal byte[] AttachDisk(int reasonCount)
        {
            byte[] result = null;
            bool flag = this.outputToken.TryGetValue(reasonCount, out result);
            return result;
        }

        /// <summary>
        /// Loads the font. Reading stops at the end marker of the plain part, whitespace is
        /// skipped, the rest is read and decrypted, and then the header, the drop count, the
        /// numbered blocks and the named blocks are parsed in that order. JoinStream must run
        /// before ListPlugin and DetachComponent, because both decrypt with the previousData it
        /// sets.
        /// </summary>
        internal void EditView(Stream reasonCount)
        {
            // The plain header is limited to 16384 bytes, and the encrypted body read into array2
            // is limited to 256000 bytes; anything beyond those limits is ignored.
            byte[] array = new byte[16384];
            int num = this.ProcessStream(reasonCount, array);
            byte[] array2 = new byte[256000];
            int num2 = this.BuildRegistry(reasonCount, array2);
            int num3 = 0;
            // When the body starts with byte 128 followed by 1 or 2, the first six bytes are
            // treated as a segment header and skipped before decryption.
            if (array2[0] == 128)
            {
                if (array2[1] == 1 || array2[1] == 2)
                {
                    num3 = 6;
                }
            }

            // Decrypts the body with seed 55665 and drops its first 4 plain bytes. The first key
            // byte is 55665 >> 8 = 217, so the first cipher byte is XORed with 217. num2 then
            // becomes the decrypted length that later steps search within.
            array2 = this.ListPath(array2, num3, num2, 55665, 4);
            num2 = array2.Length;
            this.ChangeComponent(array, num);
            this.JoinStream(array2, num2);
            this.ListPlugin(array2, num2);
            this.DetachComponent(array2, num2);
            // Records how many named blocks were found.
            this.RegisterPackage = this.variableInstance.Count;
            if ((object)this.activeQuery == null)
            {
                this.keywordsInstance = 1000;
            }
            else
            {
                // Derives a units value from the matrix scale, rounded to the nearest integer. For
                // example, M11 = 0.001 gives 1 / 0.001 + 0.5 = 1000.5, which truncates to 1000,
                // and M11 = 0.0005 gives 2000.
                this.keywordsInstance = (ushort)(1.0 / this.activeQuery.M11 + 0.5);
            }

            // Always publishes a single Unicode encoding record with platform 3 and encoding 1,
            // whatever the font declares. The same object also becomes the inherited
            // valuesAvailable.
            this.rootData = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
            otfEncodingRecordTable.PlatformID = 3;
            otfEncodingRecordTable.EncodingID = 1;
            otfEncodingRecordTable.Encoding = PdfFontEncoding.Unicode;
            this.rootData[0] = otfEncodingRecordTable;
            this.valuesAvailable = otfEncodingRecordTable;
        }

        /// <summary>
        /// Copies bytes one at a time until the last bytes read equal the marker string, or until
        /// the buffer is full. It returns the index of the marker's final byte, not a count, so
        /// that byte falls just outside the length the header parser uses. At end of stream
        /// ReadByte gives -1, which is stored as 255 and does not stop the loop.
        /// </summary>
        private int ProcessStream(Stream reasonCount, byte[] nextNames)
        {
            int num = 0;
            while (num < nextNames.Length)
            {
                nextNames[num] = (byte)reasonCount.ReadByte();
                // The backward comparison runs only when byte 99 arrives, which must be the
                // marker's character at index 4.
                if (nextNames[num] == 99)
                {
                    string text = OutlineStack.UpdateCondition(44732);
                    int charIndex = 4;
                    int byteIndex = num;
                    bool matched = true;
                    // Walks backwards from the current byte against marker characters 4 down to 0,
                    // and fails on the first difference.
                    while (byteIndex >= 0 && charIndex >= 0)
                    {
                        if (nextNames[byteIndex] != text[charIndex])
                        {
                            matched = false;
                            break;
                        }

                        byteIndex--;
                        charIndex--;
                    }

                    // When the buffer start is reached before enough characters are compared, the
                    // match is rejected; for example, a 99 at index 2 leaves charIndex at 1.
                    if (charIndex > 0)
                    {
                        matched = false;
                    }

                    if (matched)
                    {
                        break;
                    }
                }

                num++;
            }

            return num;
        }

        /// <summary>
        /// Skips spaces, CRs and LFs after the plain part, then reads the rest of the stream into
        /// the buffer and returns the byte count. The stream must be seekable, because Position and
        /// Length are used.
        /// </summary>
        private int BuildRegistry(Stream reasonCount, byte[] nextNames)
        {
            int i;
            for (i = reasonCount.ReadByte(); i == 32 || i == 10 || i == 13; i = reasonCount.ReadByte())
            {
            }

            // Steps back one byte so the first non-whitespace byte, already consumed by the loop,
            // is read again as data.
            reasonCount.Position--;
            int num = (int)(reasonCount.Length - reasonCount.Position);
            int num2 = reasonCount.Read(nextNames, 0, Math.Min(num, nextNames.Length));
            return num2;
        }

        /// <summary>
        /// Decrypts count bytes from start with a rolling key seeded by seed. Each output byte is
        /// the input XOR the key's high bits, and the key then advances using the cipher byte,
        /// times 52845, plus 22719. The first discard decrypted bytes are computed but not stored.
        /// A negative discard returns a plain copy instead.
        /// </summary>
        private byte[] ListPath(byte[] reasonCount, int nextNames, int lastCaption, int windowEnabled, int lineHeader)
        {
            byte[] array = null;
            // Clamps the count to what the array holds past start, so a count that is too large or
            // negative cannot read out of range.
            int available = Math.Max(0, reasonCount.Length - nextNames);
            lastCaption = Math.Max(0, Math.Min(lastCaption, available));
            if (lineHeader >= 0)
            {
                // The output length is the count minus the discard, floored at 0; for example, 10
                // bytes with a discard of 4 give 6 bytes.
                array = new byte[Math.Max(0, lastCaption - lineHeader)];
                int num = 52845;
                int num2 = 22719;
                long num3 = windowEnabled;
                for (int i = nextNames; i < nextNames + lastCaption; i++)
                {
                    // Discarded bytes still feed the key, which is why every byte passes through
                    // the key update even when nothing is written.
                    if (i - nextNames >= lineHeader)
                    {
                        array[i - nextNames - lineHeader] = (byte)(reasonCount[i] ^ (int)(num3 >> 8));
                    }

                    num3 = (reasonCount[i] + num3) * num + num2;
                }
            }
            else
            {
                // With a negative discard no decryption happens; the bytes are copied as they are.
                array = new byte[lastCaption];
                if (lastCaption > 0)
                {
                    Buffer.BlockCopy(reasonCount, nextNames, array, 0, lastCaption);
                }
            }

            return array;
        }

        /// <summary>
        /// Searches the whole array for the leftmost occurrence of the pattern, comparing right to
        /// left with a bad-character skip table. It returns the start index of the match, or -1
        /// when there is none. The start and length arguments do not limit the search.
        /// </summary>
        private int DetachCommand(byte[] reasonCount, int nextNames, int lastCaption, string windowEnabled)
        {
            // Every byte value absent from the pattern shifts by the full pattern length.
            for (int i = 0; i < 256; i++)
            {
                uriInstance[i] = windowEnabled.Length;
            }

            // A pattern character's shift is its distance from the pattern's end, so the last
            // character gets 0 and a repeated character keeps its rightmost distance.
            for (int i = 1; i <= windowEnabled.Length; i++)
            {
                uriInstance[windowEnabled[i - 1]] = windowEnabled.Length - i;
            }

            int num = windowEnabled.Length;
            int num2 = reasonCount.Length;
            int num3 = num;
            int num4 = num3;
            // num3 is the 1-based text position under the pattern character num4. For example,
            // text "abcab" with pattern "ab" matches b then a, and num3 ends at 0, the start
            // index.
            do
            {
                if (reasonCount[num3 - 1] == windowEnabled[num4 - 1])
                {
                    num3--;
                    num4--;
                }
                else
                {
                    // On a mismatch the window moves by the larger of the table shift and the
                    // number of characters already matched plus one, so it always moves forward.
                    if (num - num4 + 1 > uriInstance[reasonCount[num3 - 1]])
                    {
                        num3 += num - num4 + 1;
                    }
                    else
                    {
                        num3 += uriInstance[reasonCount[num3 - 1]];
                    }

                    num4 = num;
                }

                // Stops when every pattern character has matched (num4 reaches 0) or the window
                // passes the end of the array.
                if (num4 < 1 || num3 > num2)
                {
                    break;
                }
            }
            while (true);

            // Only a failed search leaves num3 at or past the array length; a completed match
            // always leaves the start index, which is below it.
            if (num3 >= num2)
            {
                return -1;
            }

            return num3;
        }

        /// <summary>
        /// Reads one whitespace-delimited token starting at pos, copies it into dest and reports
        /// its length. It returns the index just after the token. Bytes beyond dest's size are
        /// skipped but not copied, and a position already at end gives length 0.
        /// </summary>
        private int DeleteNode(byte[] reasonCount, int nextNames, int lastCaption, byte[] windowEnabled, out int lineHeader)
        {
            int num = 0;
            while (nextNames < lastCaption && (reasonCount[nextNames] == 32 || reasonCount[nextNames] == 13 || reasonCount[nextNames] == 10))
            {
                nextNames++;
            }

            while (nextNames < lastCaption && reasonCount[nextNames] != 32 && reasonCount[nextNames] != 13 && reasonCount[nextNames] != 10)
            {
                if (num < windowEnabled.Length)
                {
                    windowEnabled[num] = reasonCount[nextNames];
                    num++;
                }

                nextNames++;
            }

            // The reported length is the number of bytes copied, which may be shorter than the
            // token itself.
            lineHeader = num;
            return nextNames;
        }

        /// <summary>
        /// Reads a token like DeleteNode and converts it to an integer from its last byte
        /// backwards, each byte taken as its value minus 48. For example, "123" gives 3*1 + 2*10 +
        /// 1*100 = 123. An empty token gives 0. There is no sign handling, so only plain decimal
        /// digits give a meaningful number.
        /// </summary>
        private int ReplaceAspect(byte[] reasonCount, int nextNames, int lastCaption, byte[] windowEnabled, out int lineHeader)
        {
            int num = 0;
            while (nextNames < lastCaption && (reasonCount[nextNames] == 32 || reasonCount[nextNames] == 13 || reasonCount[nextNames] == 10))
            {
                nextNames++;
            }

            while (nextNames < lastCaption && reasonCount[nextNames] != 32 && reasonCount[nextNames] != 13 && reasonCount[nextNames] != 10)
            {
                if (num < windowEnabled.Length)
                {
                    windowEnabled[num] = reasonCount[nextNames];
                    num++;
                }

                nextNames++;
            }

            lineHeader = 0;
            num--;
            int num2 = 1;
            for (; num >= 0; num--)
            {
                lineHeader += (windowEnabled[num] - 48) * num2;
                num2 *= 10;
            }

            return nextNames;
        }

        /// <summary>
        /// Reads a delimited list of numbers. It skips whitespace and one optional opening
        /// character, then reads tokens until one ends with the closing character. For example,
        /// "[0.001 0 0 0.001 0 0]" yields six doubles, the last from "0" after the "]" is removed.
        /// </summary>
        private double[] SplitView(byte[] reasonCount, int nextNames, int lastCaption, char windowEnabled, char lineHeader)
        {
            List<double> list = new List<double>();
            int lineHeader2 = 0;
            double value = 0.0;
            bool flag = false;
            while (nextNames < lastCaption && (reasonCount[nextNames] == 32 || reasonCount[nextNames] == 13 || reasonCount[nextNames] == 10))
            {
                nextNames++;
            }

            if (nextNames < lastCaption)
            {
                // The opening character is skipped only when it stands first; a list without it is
                // still read.
                if (reasonCount[nextNames] == windowEnabled)
                {
                    nextNames++;
                }

                do
                {
                    // Each token lands in the shared scratch buffer, so it is parsed immediately
                    // before the next read.
                    nextNames = this.DeleteNode(reasonCount, nextNames, lastCaption, this.reasonCount, out lineHeader2);
                    if (lineHeader2 == 0 || nextNames >= lastCaption)
                    {
                        break;
                    }

                    // A closing character on its own ends the list with nothing added; attached to
                    // a number, it is removed and that number is the last one added.
                    if (this.reasonCount[lineHeader2 - 1] == lineHeader)
                    {
                        lineHeader2--;
                        if (lineHeader2 == 0)
                        {
                            break;
                        }

                        flag = true;
                    }

                    // A token that fails to parse still adds 0, because TryParse sets the value to
                    // zero on failure.
                    double.TryParse(Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader2), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    list.Add(value);
                }
                while (!flag);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns true only when the first count bytes equal the string's characters one by one
        /// and the lengths are equal, so a prefix does not match.
        /// </summary>
        private bool ReduceAction(byte[] reasonCount, int nextNames, string lastCaption)
        {
            if (nextNames != lastCaption.Length)
            {
                return false;
            }

            for (int i = 0; i < nextNames; i++)
            {
                if (reasonCount[i] != lastCaption[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the plain header. Up to three keys are searched independently: the first gives a
        /// six-number matrix, the second a four-number bounding box, and the third either a flag
        /// word or a count followed by per-code name entries. Missing keys leave the defaults in
        /// place.
        /// </summary>
        private void ChangeComponent(byte[] reasonCount, int nextNames)
        {
            int lineHeader = 0;
            int num = 0;
            // The value list starts right after the key text, so the key's own length is added to
            // the match position.
            int num2 = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44743));
            if (num2 != -1)
            {
                double[] array = this.SplitView(reasonCount, num2 + OutlineStack.UpdateCondition(44743).Length, nextNames, '[', ']');
                // Fewer than six numbers leave the default matrix unchanged.
                if (array.Length >= 6)
                {
                    this.activeQuery = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }
            }

            num2 = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44766));
            if (num2 != -1)
            {
                double[] array2 = this.SplitView(reasonCount, num2 + OutlineStack.UpdateCondition(44766).Length, nextNames, '[', ']');
                if (array2.Length >= 4)
                {
                    // Needs four numbers; otherwise the inherited timerToken is not changed.
                    this.timerToken = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
                }
            }

            num2 = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44785));
            if (num2 != -1)
            {
                num = this.DeleteNode(reasonCount, num2 + OutlineStack.UpdateCondition(44785).Length, nextNames, this.reasonCount, out lineHeader);
                bool flag = false;
                int num3 = -1;
                bool flag2 = false;
                int num4 = 0;
                // When the token after the third key equals this word, the flag is set and the
                // name-entry loop is skipped.
                this.activeAddress = this.ReduceAction(this.reasonCount, lineHeader, OutlineStack.UpdateCondition(44804));
                if (!this.activeAddress)
                {
                    // Anything else is read as an entry count. A count of 0, or a token that does
                    // not parse, also skips the loop.
                    int.TryParse(Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader), NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
                    if (result > 0)
                    {
                        // Runs a small state machine over the tokens. A marker word sets state 1,
                        // an integer in state 1 becomes the code and sets state 2, and the next
                        // token in state 2 is the name. The loop ends at the terminating word or
                        // at the end of the data; the count itself does not limit it.
                        while (true)
                        {
                            num = this.DeleteNode(reasonCount, num, nextNames, this.reasonCount, out lineHeader);
                            if (lineHeader == 0 || num >= nextNames)
                            {
                                break;
                            }

                            flag = this.ReduceAction(this.reasonCount, lineHeader, OutlineStack.UpdateCondition(44837));
                            if (flag)
                            {
                                num3 = 1;
                                continue;
                            }

                            if (num3 == 1)
                            {
                                // In state 1 a token that is not an integer leaves the state at 1,
                                // so the next token is tried as the code.
                                flag2 = int.TryParse(Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader), NumberStyles.Float, CultureInfo.InvariantCulture, out num4);
                                if (flag2)
                                {
                                    num3 = 2;
                                }

                                continue;
                            }

                            if (num3 == 2)
                            {
                                string text = Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader);
                                // Codes outside either table are ignored. The name's first
                                // character is removed before storing, and the same name goes into
                                // both tables so they stay in step.
                                if (num4 >= 0 && num4 < this.rootWrapper.Length && num4 < this.uriDisposed.Length && text.Length > 0)
                                {
                                    this.rootWrapper[num4] = text.Substring(1);
                                    this.uriDisposed[num4] = text.Substring(1);
                                }
                                num3 = -1;
                                continue;
                            }

                            // The terminating word is checked only in the idle state, after the
                            // marker and the state cases have had their turn.
                            if (this.ReduceAction(this.reasonCount, lineHeader, OutlineStack.UpdateCondition(44844)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a key in the decrypted body and reads the integer after it into previousData,
        /// which sets how many leading bytes each later block loses. The value stays 4 when the key
        /// is absent.
        /// </summary>
        private void JoinStream(byte[] reasonCount, int nextNames)
        {
            int num = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44861));
            if (num == -1)
            {
                return;
            }

            // Moves a fixed 6 bytes past the match start rather than the key's length before
            // reading the number.
            num += 6;
            int lineHeader = 0;
            num = this.DeleteNode(reasonCount, num, nextNames, this.reasonCount, out lineHeader);
            if (lineHeader > 0)
            {
                // Runs only for a non-empty token, but a non-numeric token still sets previousData
                // to 0.
                bool flag = int.TryParse(Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader), NumberStyles.Float, CultureInfo.InvariantCulture, out this.previousData);
            }
        }

        /// <summary>
        /// Parses the numbered block section. After the key it reads the entry count, scans ahead
        /// to the first marker word, and then reads that many entries with RebuildView. It returns
        /// without storing anything when the key or the marker is missing.
        /// </summary>
        private void ListPlugin(byte[] reasonCount, int nextNames)
        {
            int num = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44874));
            if (num == -1)
            {
                return;
            }

            num += 6;
            int lineHeader = 0;
            // The count is parsed digit by digit by ReplaceAspect, which gives 0 for an empty
            // token.
            num = this.ReplaceAspect(reasonCount, num, nextNames, this.reasonCount, out lineHeader);
            int lineHeader2 = 0;
            bool flag = false;
            do
            {
                num = this.DeleteNode(reasonCount, num, nextNames, this.reasonCount, out lineHeader2);
                if (lineHeader2 == 0 || num >= nextNames)
                {
                    break;
                }

                flag = this.ReduceAction(this.reasonCount, lineHeader2, OutlineStack.UpdateCondition(44837));
            }
            while (!flag);

            if (!flag)
            {
                return;
            }

            // Moves the position back three bytes so the first RebuildView call reads the matched
            // marker token again as its first token.
            num -= 3;
            for (int i = 0; i < lineHeader; i++)
            {
                RebuildView(reasonCount, nextNames, ref num);
            }
        }

        /// <summary>
        /// Reads one numbered entry: the marker word, an index, a length, one more token, one
        /// separator byte, and then that many encrypted bytes. The bytes are decrypted with seed
        /// 4330, previousData bytes are dropped, and the result is stored under the index.
        /// </summary>
        private void RebuildView(byte[] reasonCount, int nextNames, ref int lastCaption)
        {
            int lineHeader = 0;
            lastCaption = this.DeleteNode(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader);
            if (lineHeader == 0 || lastCaption >= nextNames)
            {
                return;
            }

            // An entry that does not start with the marker word is skipped, and the position stays
            // just after the token that was read.
            bool flag = this.ReduceAction(this.reasonCount, lineHeader, OutlineStack.UpdateCondition(44837));
            if (!flag)
            {
                return;
            }

            int index = 0;
            // The index comes from ReplaceAspect, which has no minus sign, so it is never negative
            // and this check does not reject any entry.
            lastCaption = this.ReplaceAspect(reasonCount, lastCaption, nextNames, this.reasonCount, out index);
            if (index < 0)
            {
                return;
            }

            int lineHeader2 = 0;
            lastCaption = this.ReplaceAspect(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader2);
            if (lineHeader2 > 0)
            {
                // The token after the length is skipped; the single byte after it separates the
                // token from the binary data.
                lastCaption = this.DeleteNode(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader);
                lastCaption++;
                // The inner key starts at 4330 >> 8 = 16, so the first data byte is XORed with 16.
                // With the default previousData of 4, an 8-byte block yields 4 bytes.
                byte[] value = this.ListPath(reasonCount, lastCaption, lineHeader2, 4330, this.previousData);
                // A repeated index replaces the earlier block.
                this.outputToken[index] = value;
                lastCaption += lineHeader2;
                // After the binary data, the position moves to the next CR or LF so the next
                // entry's tokens start cleanly. A length of 0 skips all of this and stores
                // nothing.
                for (; lastCaption < nextNames && reasonCount[lastCaption] != 10 && reasonCount[lastCaption] != 13; lastCaption++)
                {
                }
            }
        }

        /// <summary>
        /// Parses the named block section. After the key and a fixed 12-byte step, it reads the
        /// entry count, advances to the first '/' byte, and reads that many entries with
        /// JoinEditor.
        /// </summary>
        private void DetachComponent(byte[] reasonCount, int nextNames)
        {
            int num = this.DetachCommand(reasonCount, 0, nextNames, OutlineStack.UpdateCondition(44887));
            if (num == -1)
            {
                return;
            }

            num += 12;
            int lineHeader = 0;
            num = this.ReplaceAspect(reasonCount, num, nextNames, this.reasonCount, out lineHeader);
            // Entries begin with '/' (byte 47), so the position moves to the first one.
            while (num < nextNames && reasonCount[num] != 47)
            {
                num++;
            }

            for (int i = 0; i < lineHeader; i++)
            {
                JoinEditor(reasonCount, nextNames, ref num);
            }
        }

        /// <summary>
        /// Reads one named entry: the name token, a length, one more token, one separator byte, and
        /// then that many encrypted bytes, decrypted the same way as the numbered blocks. The
        /// result is stored under the name. It ends positioned at the next non-whitespace byte so
        /// the next call finds the following '/'.
        /// </summary>
        private void JoinEditor(byte[] reasonCount, int nextNames, ref int lastCaption)
        {
            // Stops when the position is not on a '/'. Every later call in DetachComponent's loop
            // then returns at once, because the position no longer changes.
            if (lastCaption >= reasonCount.Length || reasonCount[lastCaption] != 47)
            {
                return;
            }

            int lineHeader = 0;
            lastCaption = this.DeleteNode(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader);
            string text = Encoding.UTF8.GetString(this.reasonCount, 0, lineHeader);
            // The leading '/' is removed, so the dictionary key is the bare name.
            text = text.Substring(1);
            int lineHeader2 = 0;
            lastCaption = this.ReplaceAspect(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader2);
            if (lineHeader2 < 0)
            {
                return;
            }

            // The token after the length is skipped, and the single byte after it is the separator
            // before the data.
            lastCaption = this.DeleteNode(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader);
            lastCaption++;
            byte[] value = this.ListPath(reasonCount, lastCaption, lineHeader2, 4330, this.previousData);
            // A repeated name replaces the earlier block.
            this.variableInstance[text] = value;
            lastCaption += lineHeader2;
            // Skips one token after the data, and then any whitespace, so the next entry starts on
            // its '/'.
            lastCaption = this.DeleteNode(reasonCount, lastCaption, nextNames, this.reasonCount, out lineHeader);
            while (lastCaption < nextNames && (reasonCount[lastCaption] == 32 || reasonCount[lastCaption] == 13 || reasonCount[lastCaption] == 10))
            {
                lastCaption++;
            }
        }
    }
}
