/*
 * Parses a font program read from a stream and serves per-glyph byte strings from it.
 * ClearRegistry is the single entry point and must run before the lookups return data. It reads a
 * clear-text header up to a fixed marker and reads the remaining bytes as a block that it decrypts
 * with a running-key cipher. From the header it takes a matrix, a bounding box and code-to-name
 * overrides. From the decrypted block it takes a per-entry skip count, then numbered and named
 * entries, each separately decrypted. All token readers share the scratch buffer symbolReference
 * and pass a byte index in and out, so every token must be used before the next read overwrites
 * it.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using SystemBuffer = System.Buffer;
    using SystemMath = System.Math;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Holds the parsed state of one font and implements the base class's encoding and glyph hooks
    /// over it; the lookup methods return null until ClearRegistry has filled the dictionaries.
    /// </summary>
    internal class XmlFileOptions : ConditionSerializer
    {
        /// <summary>
        /// Set by DisconnectPane when the first token after the encoding key equals a fixed token;
        /// in that case the default name tables are kept unchanged.
        /// </summary>
        private bool handlerCache;
        /// <summary>
        /// Matrix read from a bracketed six-number array in the header; ClearRegistry derives
        /// colorToken from its M11.
        /// </summary>
        private PdfMatrix parentQuery;
        /// <summary>
        /// Shared 1024-byte scratch buffer that SaveMenu and ClearLine copy each token into.
        /// </summary>
        private byte[] symbolReference;
        /// <summary>
        /// Decrypted byte strings keyed by glyph name, filled by DisableStore; its Count becomes
        /// ShowAssistant.
        /// </summary>
        private Dictionary<string, byte[]> versionInitialized;
        /// <summary>
        /// Code-to-name table read by NavigateMenuItem; kept in step with fontMap by
        /// DisconnectPane.
        /// </summary>
        private string[] definitionSyntax;
        /// <summary>
        /// Code-to-name table exposed through ProcessPath; starts identical to definitionSyntax.
        /// </summary>
        private string[] fontMap;
        /// <summary>
        /// Shift table for InsertCondition, one slot per byte value, rebuilt on every search.
        /// </summary>
        private int[] firstNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted entry; 4 unless PublishControl reads
        /// another value, and it must be set before the entry readers run.
        /// </summary>
        private int currentCancel;
        /// <summary>
        /// Decrypted byte strings keyed by numeric code, filled by BuildVector.
        /// </summary>
        private Dictionary<int, byte[]> keywordsCount;
        /// <summary>
        /// Encoding records reported to the base class; ClearRegistry sets a single record.
        /// </summary>
        private OtfEncodingRecordTable[] userDataDisposed;

        /// <summary>
        /// Allocates the buffers and fills both name tables with their defaults; nothing is parsed
        /// until ClearRegistry is called.
        /// </summary>
        internal XmlFileOptions()
        {
            parentQuery = new PdfMatrix();
            symbolReference = new byte[1024];
            firstNames = new int[256];
            currentCancel = 4;
            keywordsCount = new Dictionary<int, byte[]>();
            versionInitialized = new Dictionary<string, byte[]>();
            // Takes a shared value from PaneHelper for the inherited childWrapper field.
            childWrapper = PaneHelper.nextLog;
            // AssignListener and CheckHit build separate arrays with equal content, so later
            // overrides can be written to both without aliasing.
            AssignListener();
            CheckHit();
        }

        /// <summary>
        /// True when the header names the fixed encoding token rather than a numbered code list.
        /// </summary>
        internal bool DisposePartition
        {
            get { return handlerCache; }
        }

        internal override string[] ProcessPath
        {
            get { return fontMap; }
        }

        internal override OtfEncodingRecordTable[] NavigateReference
        {
            get { return userDataDisposed; }
        }

        /// <summary>
        /// Sniffs the start of a stream: it reads up to 24 bytes from the current position, decodes
        /// them as UTF-8 and returns true if either of two fixed strings occurs in them. The stream
        /// is left advanced past the bytes read, so a caller that parses the same stream must
        /// reposition it. If fewer than 24 bytes are available, the unread tail of the buffer stays
        /// zero and is decoded as well.
        /// </summary>
        internal static bool NavigateCommand(Stream xmlStream)
        {
            byte[] xmlHeader = new byte[24];
            int length = xmlStream.Read(xmlHeader, 0, xmlHeader.Length);

            string res = Encoding.UTF8.GetString(xmlHeader, 0, xmlHeader.Length);

            // The second string is tested only when the first is absent; either match gives true.
            if (res.IndexOf(ReferenceAttribute.CopyFunction(45803)) == -1)
            {
                return res.IndexOf(ReferenceAttribute.CopyFunction(45824)) != -1;
            }

            return true;
        }

        /// <summary>
        /// Builds the 256-entry definitionSyntax table: every slot first receives one default name,
        /// then codes 32 to 126 and a selection of codes from 161 to 251 are given their own names.
        /// Codes not listed (for example 127 to 160, 176, 181 and 190) keep the default. The
        /// assignments are the same as in CheckHit; a change to one table's defaults should be made
        /// in both.
        /// </summary>
        private void AssignListener()
        {
            definitionSyntax = new string[256];

            // The default name fills every slot, so a lookup never finds a null entry.
            for (int n = 0; n < definitionSyntax.Length; n++)
            {
                definitionSyntax[n] = ReferenceAttribute.CopyFunction(31876);
            }

            definitionSyntax[32] = ReferenceAttribute.CopyFunction(31891);
            definitionSyntax[33] = ReferenceAttribute.CopyFunction(31902);
            definitionSyntax[34] = ReferenceAttribute.CopyFunction(31915);
            definitionSyntax[35] = ReferenceAttribute.CopyFunction(31932);
            definitionSyntax[36] = ReferenceAttribute.CopyFunction(31953);
            definitionSyntax[37] = ReferenceAttribute.CopyFunction(31966);
            definitionSyntax[38] = ReferenceAttribute.CopyFunction(31981);
            definitionSyntax[39] = ReferenceAttribute.CopyFunction(32000);
            definitionSyntax[40] = ReferenceAttribute.CopyFunction(32021);
            definitionSyntax[41] = ReferenceAttribute.CopyFunction(32040);
            definitionSyntax[42] = ReferenceAttribute.CopyFunction(32061);
            definitionSyntax[43] = ReferenceAttribute.CopyFunction(32078);
            definitionSyntax[44] = ReferenceAttribute.CopyFunction(32087);
            definitionSyntax[45] = ReferenceAttribute.CopyFunction(32098);
            definitionSyntax[46] = ReferenceAttribute.CopyFunction(32111);
            definitionSyntax[47] = ReferenceAttribute.CopyFunction(32124);
            definitionSyntax[48] = ReferenceAttribute.CopyFunction(32135);
            definitionSyntax[49] = ReferenceAttribute.CopyFunction(32144);
            definitionSyntax[50] = ReferenceAttribute.CopyFunction(32151);
            definitionSyntax[51] = ReferenceAttribute.CopyFunction(32158);
            definitionSyntax[52] = ReferenceAttribute.CopyFunction(32169);
            definitionSyntax[53] = ReferenceAttribute.CopyFunction(32178);
            definitionSyntax[54] = ReferenceAttribute.CopyFunction(32187);
            definitionSyntax[55] = ReferenceAttribute.CopyFunction(32194);
            definitionSyntax[56] = ReferenceAttribute.CopyFunction(32205);
            definitionSyntax[57] = ReferenceAttribute.CopyFunction(32216);
            definitionSyntax[58] = ReferenceAttribute.CopyFunction(32225);
            definitionSyntax[59] = ReferenceAttribute.CopyFunction(32236);
            definitionSyntax[60] = ReferenceAttribute.CopyFunction(32255);
            definitionSyntax[61] = ReferenceAttribute.CopyFunction(32264);
            definitionSyntax[62] = ReferenceAttribute.CopyFunction(32275);
            definitionSyntax[63] = ReferenceAttribute.CopyFunction(32290);
            definitionSyntax[64] = ReferenceAttribute.CopyFunction(32307);
            definitionSyntax[65] = ReferenceAttribute.CopyFunction(32312);
            definitionSyntax[66] = ReferenceAttribute.CopyFunction(32315);
            definitionSyntax[67] = ReferenceAttribute.CopyFunction(32318);
            definitionSyntax[68] = ReferenceAttribute.CopyFunction(32321);
            definitionSyntax[69] = ReferenceAttribute.CopyFunction(32324);
            definitionSyntax[70] = ReferenceAttribute.CopyFunction(32327);
            definitionSyntax[71] = ReferenceAttribute.CopyFunction(32330);
            definitionSyntax[72] = ReferenceAttribute.CopyFunction(166);
            definitionSyntax[73] = ReferenceAttribute.CopyFunction(32333);
            definitionSyntax[74] = ReferenceAttribute.CopyFunction(32336);
            definitionSyntax[75] = ReferenceAttribute.CopyFunction(32339);
            definitionSyntax[76] = ReferenceAttribute.CopyFunction(32342);
            definitionSyntax[77] = ReferenceAttribute.CopyFunction(32345);
            definitionSyntax[78] = ReferenceAttribute.CopyFunction(32348);
            definitionSyntax[79] = ReferenceAttribute.CopyFunction(32351);
            definitionSyntax[80] = ReferenceAttribute.CopyFunction(32354);
            definitionSyntax[81] = ReferenceAttribute.CopyFunction(32357);
            definitionSyntax[82] = ReferenceAttribute.CopyFunction(32360);
            definitionSyntax[83] = ReferenceAttribute.CopyFunction(32363);
            definitionSyntax[84] = ReferenceAttribute.CopyFunction(32366);
            definitionSyntax[85] = ReferenceAttribute.CopyFunction(32369);
            definitionSyntax[86] = ReferenceAttribute.CopyFunction(163);
            definitionSyntax[87] = ReferenceAttribute.CopyFunction(32372);
            definitionSyntax[88] = ReferenceAttribute.CopyFunction(32375);
            definitionSyntax[89] = ReferenceAttribute.CopyFunction(32378);
            definitionSyntax[90] = ReferenceAttribute.CopyFunction(32381);
            definitionSyntax[91] = ReferenceAttribute.CopyFunction(32384);
            definitionSyntax[92] = ReferenceAttribute.CopyFunction(32407);
            definitionSyntax[93] = ReferenceAttribute.CopyFunction(32426);
            definitionSyntax[94] = ReferenceAttribute.CopyFunction(32451);
            definitionSyntax[95] = ReferenceAttribute.CopyFunction(32474);
            definitionSyntax[96] = ReferenceAttribute.CopyFunction(32495);
            definitionSyntax[97] = ReferenceAttribute.CopyFunction(32514);
            definitionSyntax[98] = ReferenceAttribute.CopyFunction(32517);
            definitionSyntax[99] = ReferenceAttribute.CopyFunction(32520);
            definitionSyntax[100] = ReferenceAttribute.CopyFunction(30634);
            definitionSyntax[101] = ReferenceAttribute.CopyFunction(32523);
            definitionSyntax[102] = ReferenceAttribute.CopyFunction(32526);
            definitionSyntax[103] = ReferenceAttribute.CopyFunction(31032);
            definitionSyntax[104] = ReferenceAttribute.CopyFunction(32529);
            definitionSyntax[105] = ReferenceAttribute.CopyFunction(32532);
            definitionSyntax[106] = ReferenceAttribute.CopyFunction(32535);
            definitionSyntax[107] = ReferenceAttribute.CopyFunction(32538);
            definitionSyntax[108] = ReferenceAttribute.CopyFunction(32541);
            definitionSyntax[109] = ReferenceAttribute.CopyFunction(32544);
            definitionSyntax[110] = ReferenceAttribute.CopyFunction(32547);
            definitionSyntax[111] = ReferenceAttribute.CopyFunction(32550);
            definitionSyntax[112] = ReferenceAttribute.CopyFunction(32553);
            definitionSyntax[113] = ReferenceAttribute.CopyFunction(32556);
            definitionSyntax[114] = ReferenceAttribute.CopyFunction(32559);
            definitionSyntax[115] = ReferenceAttribute.CopyFunction(32562);
            definitionSyntax[116] = ReferenceAttribute.CopyFunction(32565);
            definitionSyntax[117] = ReferenceAttribute.CopyFunction(32568);
            definitionSyntax[118] = ReferenceAttribute.CopyFunction(32571);
            definitionSyntax[119] = ReferenceAttribute.CopyFunction(32574);
            definitionSyntax[120] = ReferenceAttribute.CopyFunction(32577);
            definitionSyntax[121] = ReferenceAttribute.CopyFunction(32580);
            definitionSyntax[122] = ReferenceAttribute.CopyFunction(32583);
            definitionSyntax[123] = ReferenceAttribute.CopyFunction(32586);
            definitionSyntax[124] = ReferenceAttribute.CopyFunction(32605);
            definitionSyntax[125] = ReferenceAttribute.CopyFunction(32612);
            definitionSyntax[126] = ReferenceAttribute.CopyFunction(32633);
            definitionSyntax[161] = ReferenceAttribute.CopyFunction(32654);
            definitionSyntax[162] = ReferenceAttribute.CopyFunction(32675);
            definitionSyntax[163] = ReferenceAttribute.CopyFunction(32684);
            definitionSyntax[164] = ReferenceAttribute.CopyFunction(32701);
            definitionSyntax[165] = ReferenceAttribute.CopyFunction(32718);
            definitionSyntax[166] = ReferenceAttribute.CopyFunction(32725);
            definitionSyntax[167] = ReferenceAttribute.CopyFunction(32738);
            definitionSyntax[168] = ReferenceAttribute.CopyFunction(45853);
            definitionSyntax[169] = ReferenceAttribute.CopyFunction(32770);
            definitionSyntax[170] = ReferenceAttribute.CopyFunction(32793);
            definitionSyntax[171] = ReferenceAttribute.CopyFunction(32818);
            definitionSyntax[172] = ReferenceAttribute.CopyFunction(32845);
            definitionSyntax[173] = ReferenceAttribute.CopyFunction(32872);
            definitionSyntax[174] = ReferenceAttribute.CopyFunction(32901);
            definitionSyntax[175] = ReferenceAttribute.CopyFunction(32906);
            definitionSyntax[177] = ReferenceAttribute.CopyFunction(32911);
            definitionSyntax[178] = ReferenceAttribute.CopyFunction(32924);
            definitionSyntax[179] = ReferenceAttribute.CopyFunction(32937);
            definitionSyntax[180] = ReferenceAttribute.CopyFunction(32956);
            definitionSyntax[182] = ReferenceAttribute.CopyFunction(32985);
            definitionSyntax[183] = ReferenceAttribute.CopyFunction(33004);
            definitionSyntax[184] = ReferenceAttribute.CopyFunction(33017);
            definitionSyntax[185] = ReferenceAttribute.CopyFunction(33046);
            definitionSyntax[186] = ReferenceAttribute.CopyFunction(33071);
            definitionSyntax[187] = ReferenceAttribute.CopyFunction(33098);
            definitionSyntax[188] = ReferenceAttribute.CopyFunction(33127);
            definitionSyntax[189] = ReferenceAttribute.CopyFunction(33144);
            definitionSyntax[191] = ReferenceAttribute.CopyFunction(33167);
            definitionSyntax[193] = ReferenceAttribute.CopyFunction(33192);
            definitionSyntax[194] = ReferenceAttribute.CopyFunction(33203);
            definitionSyntax[195] = ReferenceAttribute.CopyFunction(33214);
            definitionSyntax[196] = ReferenceAttribute.CopyFunction(33235);
            definitionSyntax[197] = ReferenceAttribute.CopyFunction(33246);
            definitionSyntax[198] = ReferenceAttribute.CopyFunction(33259);
            definitionSyntax[199] = ReferenceAttribute.CopyFunction(33270);
            definitionSyntax[200] = ReferenceAttribute.CopyFunction(33289);
            definitionSyntax[202] = ReferenceAttribute.CopyFunction(33306);
            definitionSyntax[203] = ReferenceAttribute.CopyFunction(33315);
            definitionSyntax[205] = ReferenceAttribute.CopyFunction(33330);
            definitionSyntax[206] = ReferenceAttribute.CopyFunction(33355);
            definitionSyntax[207] = ReferenceAttribute.CopyFunction(33368);
            definitionSyntax[208] = ReferenceAttribute.CopyFunction(33379);
            definitionSyntax[225] = ReferenceAttribute.CopyFunction(33392);
            definitionSyntax[227] = ReferenceAttribute.CopyFunction(33397);
            definitionSyntax[232] = ReferenceAttribute.CopyFunction(33420);
            definitionSyntax[233] = ReferenceAttribute.CopyFunction(33433);
            definitionSyntax[234] = ReferenceAttribute.CopyFunction(33446);
            definitionSyntax[235] = ReferenceAttribute.CopyFunction(33451);
            definitionSyntax[241] = ReferenceAttribute.CopyFunction(33476);
            definitionSyntax[245] = ReferenceAttribute.CopyFunction(33481);
            definitionSyntax[248] = ReferenceAttribute.CopyFunction(33498);
            definitionSyntax[249] = ReferenceAttribute.CopyFunction(33511);
            definitionSyntax[250] = ReferenceAttribute.CopyFunction(33524);
            definitionSyntax[251] = ReferenceAttribute.CopyFunction(33529);
        }

        /// <summary>
        /// Builds fontMap with the same defaults as AssignListener; the two arrays are separate
        /// objects, and DisconnectPane later overrides the same slots in both.
        /// </summary>
        private void CheckHit()
        {
            fontMap = new string[256];

            // The default name fills all 256 slots before the specific codes overwrite theirs.
            for (int n = 0; n < fontMap.Length; n++)
            {
                fontMap[n] = ReferenceAttribute.CopyFunction(31876);
            }

            fontMap[32] = ReferenceAttribute.CopyFunction(31891);
            fontMap[33] = ReferenceAttribute.CopyFunction(31902);
            fontMap[34] = ReferenceAttribute.CopyFunction(31915);
            fontMap[35] = ReferenceAttribute.CopyFunction(31932);
            fontMap[36] = ReferenceAttribute.CopyFunction(31953);
            fontMap[37] = ReferenceAttribute.CopyFunction(31966);
            fontMap[38] = ReferenceAttribute.CopyFunction(31981);
            fontMap[39] = ReferenceAttribute.CopyFunction(32000);
            fontMap[40] = ReferenceAttribute.CopyFunction(32021);
            fontMap[41] = ReferenceAttribute.CopyFunction(32040);
            fontMap[42] = ReferenceAttribute.CopyFunction(32061);
            fontMap[43] = ReferenceAttribute.CopyFunction(32078);
            fontMap[44] = ReferenceAttribute.CopyFunction(32087);
            fontMap[45] = ReferenceAttribute.CopyFunction(32098);
            fontMap[46] = ReferenceAttribute.CopyFunction(32111);
            fontMap[47] = ReferenceAttribute.CopyFunction(32124);
            fontMap[48] = ReferenceAttribute.CopyFunction(32135);
            fontMap[49] = ReferenceAttribute.CopyFunction(32144);
            fontMap[50] = ReferenceAttribute.CopyFunction(32151);
            fontMap[51] = ReferenceAttribute.CopyFunction(32158);
            fontMap[52] = ReferenceAttribute.CopyFunction(32169);
            fontMap[53] = ReferenceAttribute.CopyFunction(32178);
            fontMap[54] = ReferenceAttribute.CopyFunction(32187);
            fontMap[55] = ReferenceAttribute.CopyFunction(32194);
            fontMap[56] = ReferenceAttribute.CopyFunction(32205);
            fontMap[57] = ReferenceAttribute.CopyFunction(32216);
            fontMap[58] = ReferenceAttribute.CopyFunction(32225);
            fontMap[59] = ReferenceAttribute.CopyFunction(32236);
            fontMap[60] = ReferenceAttribute.CopyFunction(32255);
            fontMap[61] = ReferenceAttribute.CopyFunction(32264);
            fontMap[62] = ReferenceAttribute.CopyFunction(32275);
            fontMap[63] = ReferenceAttribute.CopyFunction(32290);
            fontMap[64] = ReferenceAttribute.CopyFunction(32307);
            fontMap[65] = ReferenceAttribute.CopyFunction(32312);
            fontMap[66] = ReferenceAttribute.CopyFunction(32315);
            fontMap[67] = ReferenceAttribute.CopyFunction(32318);
            fontMap[68] = ReferenceAttribute.CopyFunction(32321);
            fontMap[69] = ReferenceAttribute.CopyFunction(32324);
            fontMap[70] = ReferenceAttribute.CopyFunction(32327);
            fontMap[71] = ReferenceAttribute.CopyFunction(32330);
            fontMap[72] = ReferenceAttribute.CopyFunction(166);
            fontMap[73] = ReferenceAttribute.CopyFunction(32333);
            fontMap[74] = ReferenceAttribute.CopyFunction(32336);
            fontMap[75] = ReferenceAttribute.CopyFunction(32339);
            fontMap[76] = ReferenceAttribute.CopyFunction(32342);
            fontMap[77] = ReferenceAttribute.CopyFunction(32345);
            fontMap[78] = ReferenceAttribute.CopyFunction(32348);
            fontMap[79] = ReferenceAttribute.CopyFunction(32351);
            fontMap[80] = ReferenceAttribute.CopyFunction(32354);
            fontMap[81] = ReferenceAttribute.CopyFunction(32357);
            fontMap[82] = ReferenceAttribute.CopyFunction(32360);
            fontMap[83] = ReferenceAttribute.CopyFunction(32363);
            fontMap[84] = ReferenceAttribute.CopyFunction(32366);
            fontMap[85] = ReferenceAttribute.CopyFunction(32369);
            fontMap[86] = ReferenceAttribute.CopyFunction(163);
            fontMap[87] = ReferenceAttribute.CopyFunction(32372);
            fontMap[88] = ReferenceAttribute.CopyFunction(32375);
            fontMap[89] = ReferenceAttribute.CopyFunction(32378);
            fontMap[90] = ReferenceAttribute.CopyFunction(32381);
            fontMap[91] = ReferenceAttribute.CopyFunction(32384);
            fontMap[92] = ReferenceAttribute.CopyFunction(32407);
            fontMap[93] = ReferenceAttribute.CopyFunction(32426);
            fontMap[94] = ReferenceAttribute.CopyFunction(32451);
            fontMap[95] = ReferenceAttribute.CopyFunction(32474);
            fontMap[96] = ReferenceAttribute.CopyFunction(32495);
            fontMap[97] = ReferenceAttribute.CopyFunction(32514);
            fontMap[98] = ReferenceAttribute.CopyFunction(32517);
            fontMap[99] = ReferenceAttribute.CopyFunction(32520);
            fontMap[100] = ReferenceAttribute.CopyFunction(30634);
            fontMap[101] = ReferenceAttribute.CopyFunction(32523);
            fontMap[102] = ReferenceAttribute.CopyFunction(32526);
            fontMap[103] = ReferenceAttribute.CopyFunction(31032);
            fontMap[104] = ReferenceAttribute.CopyFunction(32529);
            fontMap[105] = ReferenceAttribute.CopyFunction(32532);
            fontMap[106] = ReferenceAttribute.CopyFunction(32535);
            fontMap[107] = ReferenceAttribute.CopyFunction(32538);
            fontMap[108] = ReferenceAttribute.CopyFunction(32541);
            fontMap[109] = ReferenceAttribute.CopyFunction(32544);
            fontMap[110] = ReferenceAttribute.CopyFunction(32547);
            fontMap[111] = ReferenceAttribute.CopyFunction(32550);
            fontMap[112] = ReferenceAttribute.CopyFunction(32553);
            fontMap[113] = ReferenceAttribute.CopyFunction(32556);
            fontMap[114] = ReferenceAttribute.CopyFunction(32559);
            fontMap[115] = ReferenceAttribute.CopyFunction(32562);
            fontMap[116] = ReferenceAttribute.CopyFunction(32565);
            fontMap[117] = ReferenceAttribute.CopyFunction(32568);
            fontMap[118] = ReferenceAttribute.CopyFunction(32571);
            fontMap[119] = ReferenceAttribute.CopyFunction(32574);
            fontMap[120] = ReferenceAttribute.CopyFunction(32577);
            fontMap[121] = ReferenceAttribute.CopyFunction(32580);
            fontMap[122] = ReferenceAttribute.CopyFunction(32583);
            fontMap[123] = ReferenceAttribute.CopyFunction(32586);
            fontMap[124] = ReferenceAttribute.CopyFunction(32605);
            fontMap[125] = ReferenceAttribute.CopyFunction(32612);
            fontMap[126] = ReferenceAttribute.CopyFunction(32633);
            fontMap[161] = ReferenceAttribute.CopyFunction(32654);
            fontMap[162] = ReferenceAttribute.CopyFunction(32675);
            fontMap[163] = ReferenceAttribute.CopyFunction(32684);
            fontMap[164] = ReferenceAttribute.CopyFunction(32701);
            fontMap[165] = ReferenceAttribute.CopyFunction(32718);
            fontMap[166] = ReferenceAttribute.CopyFunction(32725);
            fontMap[167] = ReferenceAttribute.CopyFunction(32738);
            fontMap[168] = ReferenceAttribute.CopyFunction(45853);
            fontMap[169] = ReferenceAttribute.CopyFunction(32770);
            fontMap[170] = ReferenceAttribute.CopyFunction(32793);
            fontMap[171] = ReferenceAttribute.CopyFunction(32818);
            fontMap[172] = ReferenceAttribute.CopyFunction(32845);
            fontMap[173] = ReferenceAttribute.CopyFunction(32872);
            fontMap[174] = ReferenceAttribute.CopyFunction(32901);
            fontMap[175] = ReferenceAttribute.CopyFunction(32906);
            fontMap[177] = ReferenceAttribute.CopyFunction(32911);
            fontMap[178] = ReferenceAttribute.CopyFunction(32924);
            fontMap[179] = ReferenceAttribute.CopyFunction(32937);
            fontMap[180] = ReferenceAttribute.CopyFunction(32956);
            fontMap[182] = ReferenceAttribute.CopyFunction(32985);
            fontMap[183] = ReferenceAttribute.CopyFunction(33004);
            fontMap[184] = ReferenceAttribute.CopyFunction(33017);
            fontMap[185] = ReferenceAttribute.CopyFunction(33046);
            fontMap[186] = ReferenceAttribute.CopyFunction(33071);
            fontMap[187] = ReferenceAttribute.CopyFunction(33098);
            fontMap[188] = ReferenceAttribute.CopyFunction(33127);
            fontMap[189] = ReferenceAttribute.CopyFunction(33144);
            fontMap[191] = ReferenceAttribute.CopyFunction(33167);
            fontMap[193] = ReferenceAttribute.CopyFunction(33192);
            fontMap[194] = ReferenceAttribute.CopyFunction(33203);
            fontMap[195] = ReferenceAttribute.CopyFunction(33214);
            fontMap[196] = ReferenceAttribute.CopyFunction(33235);
            fontMap[197] = ReferenceAttribute.CopyFunction(33246);
            fontMap[198] = ReferenceAttribute.CopyFunction(33259);
            fontMap[199] = ReferenceAttribute.CopyFunction(33270);
            fontMap[200] = ReferenceAttribute.CopyFunction(33289);
            fontMap[202] = ReferenceAttribute.CopyFunction(33306);
            fontMap[203] = ReferenceAttribute.CopyFunction(33315);
            fontMap[205] = ReferenceAttribute.CopyFunction(33330);
            fontMap[206] = ReferenceAttribute.CopyFunction(33355);
            fontMap[207] = ReferenceAttribute.CopyFunction(33368);
            fontMap[208] = ReferenceAttribute.CopyFunction(33379);
            fontMap[225] = ReferenceAttribute.CopyFunction(33392);
            fontMap[227] = ReferenceAttribute.CopyFunction(33397);
            fontMap[232] = ReferenceAttribute.CopyFunction(33420);
            fontMap[233] = ReferenceAttribute.CopyFunction(33433);
            fontMap[234] = ReferenceAttribute.CopyFunction(33446);
            fontMap[235] = ReferenceAttribute.CopyFunction(33451);
            fontMap[241] = ReferenceAttribute.CopyFunction(33476);
            fontMap[245] = ReferenceAttribute.CopyFunction(33481);
            fontMap[248] = ReferenceAttribute.CopyFunction(33498);
            fontMap[249] = ReferenceAttribute.CopyFunction(33511);
            fontMap[250] = ReferenceAttribute.CopyFunction(33524);
            fontMap[251] = ReferenceAttribute.CopyFunction(33529);
        }

        /// <summary>
        /// The code is returned unchanged, so the encoding and glyph codes are treated as the same
        /// numbers.
        /// </summary>
        internal override int ViewDeployment(int encoding)
        {
            return encoding;
        }

        /// <summary>
        /// Glyph construction is handed to an ImageSite built over this instance, which reads this
        /// object's parsed data; only the code and the outline are passed on.
        /// </summary>
        protected override GlyphDefinition FreeTeltanex(int glyphCode, double emSize, ExtensibleGraphicPath outline)
        {
            ImageSite glyphSubstitution = new ImageSite(this);

            return glyphSubstitution.LoadEditor(glyphCode, outline);
        }

        /// <summary>
        /// Linear search of the inherited nodeMap for the first slot whose name equals glyphName.
        /// If no slot matches, the result is 0, the same as a match at slot 0.
        /// </summary>
        internal override int UnregisterGroup(string glyphName)
        {
            int unicodeCode = 0;

            for (int n = 0; n < nodeMap.Length; n++)
            {
                if (nodeMap[n] == glyphName)
                {
                    unicodeCode = n;
                    break;
                }
            }

            return unicodeCode;
        }

        /// <summary>
        /// Maps a glyph code to its stored bytes in two steps: the code selects a name in the
        /// inherited nodeMap, and the name is looked up in versionInitialized. Codes of 256 or
        /// more, a null name and an unknown name all give null.
        /// </summary>
        internal byte[] ReplaceSolution(int glyphCode)
        {
            byte[] unicodeData = null;

            if (glyphCode < 256)
            {
                string glyphName = nodeMap[glyphCode];

                if (glyphName != null)
                {
                    bool result = versionInitialized.TryGetValue(glyphName, out unicodeData);
                }
            }

            return unicodeData;
        }

        /// <summary>
        /// Same two-step lookup as ReplaceSolution, but the name comes from definitionSyntax, so
        /// overrides read from the header apply; codes of 256 or more or names without stored data
        /// give null.
        /// </summary>
        internal byte[] NavigateMenuItem(int unicodeCode)
        {
            byte[] unicodeData = null;

            if (unicodeCode < 256)
            {
                string glyphName = definitionSyntax[unicodeCode];

                if (glyphName != null)
                {
                    versionInitialized.TryGetValue(glyphName, out unicodeData);
                }
            }

            return unicodeData;
        }

        /// <summary>
        /// Direct lookup of bytes stored by BuildVector under a numeric code; null when that code
        /// was not read.
        /// </summary>
        internal byte[] RegisterPackage(int unicodeCode)
        {
            byte[] unicodeData = null;
            keywordsCount.TryGetValue(unicodeCode, out unicodeData);

            return unicodeData;
        }

        /// <summary>
        /// Parses the whole font from the stream. The clear-text part is read up to the marker and
        /// the rest is read as a block, whose first four decrypted bytes are dropped. The order of
        /// the parsing calls matters: PublishControl sets currentCancel, which BuildVector and
        /// DisableStore use when they decrypt each entry. The stream must be seekable, because
        /// ProcessToolbar steps back one byte and uses Length.
        /// </summary>
        internal void ClearRegistry(Stream dataStream)
        {
            byte[] buffer = new byte[16384];
            // count is the index of the marker's last byte, so the header passed on excludes that
            // byte.
            int count = EnableVector(dataStream, buffer);

            // At most 256000 bytes after the header are read; anything beyond is ignored.
            byte[] symbolData = new byte[256000];
            int symbolSize = ProcessToolbar(dataStream, symbolData);

            int s = 0;

            // A leading byte 128 followed by 1 or 2 marks a six-byte segment header, which is
            // skipped by starting decryption at offset 6.
            if (symbolData[0] == 128)
            {
                if (symbolData[1] == 1 || symbolData[1] == 2)
                {
                    s = 6;
                }
            }

            // Decrypts with initial key 55665 and drops the first four plain bytes; the returned
            // array is symbolSize minus 4 long, so the decrement below keeps symbolSize equal to
            // the array length.
            symbolData = ResolveAspect(symbolData, s, symbolSize, 55665, 4);
            symbolSize -= 4;

            // The header is parsed first, so the name tables and the matrix are set before the
            // decrypted part is read.
            DisconnectPane(buffer, count);
            PublishControl(symbolData, symbolSize);
            DisconnectReference(symbolData, symbolSize);
            DisableXmlFile(symbolData, symbolSize);

            // ShowAssistant is set to the number of named entries that DisableStore stored.
            ShowAssistant = versionInitialized.Count;

            if (parentQuery == null)
            {
                colorToken = 1000;
            }
            else
            {
                // The value is the rounded reciprocal of M11; for example, M11 = 0.001 gives 1 /
                // 0.001 + 0.5 = 1000.5, which the cast truncates to 1000.
                colorToken = (ushort)(1.0 / parentQuery.M11 + 0.5);
            }

            // A single record with platform 3, encoding 1 and WinAnsi encoding replaces any
            // previous records; the same object is also kept in idHandle.
            userDataDisposed = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable windowsRecord = new OtfEncodingRecordTable();
            windowsRecord.PlatformID = 3;
            windowsRecord.EncodingID = 1;
            windowsRecord.Encoding = PdfFontEncoding.WinAnsiEncoding;
            userDataDisposed[0] = windowsRecord;
            idHandle = windowsRecord;
        }

        /// <summary>
        /// Copies bytes from the stream into buffer one at a time until the bytes just read end
        /// with a fixed five-character string. The comparison runs only when the byte just read is
        /// 99; it then walks backwards over the buffer and the string together. The return value is
        /// the index of the marker's last byte, and the stream is left just after the marker.
        /// </summary>
        private int EnableVector(Stream dataStream, byte[] buffer)
        {
            int index = 0;

            while (true)
            {
                buffer[index] = (byte)dataStream.ReadByte();

                if (buffer[index] == 99)
                {
                    string s = ReferenceAttribute.CopyFunction(45872);
                    int j = 4;

                    int k = index;
                    bool isMatched = true;

                    // j counts down from the string's last character (index 4) and k from the byte
                    // just read, so the five most recent bytes are compared against the string in
                    // reverse.
                    for (; k >= 0 && j >= 0; k--, j--)
                    {
                        if (buffer[k] != s[j])
                        {
                            isMatched = false;
                            break;
                        }
                    }

                    // If the buffer ran out (k below 0) before all five characters were compared,
                    // j is still positive, and a match found so far does not count.
                    if (j > 0)
                    {
                        isMatched = false;
                    }

                    if (isMatched)
                    {
                        break;
                    }
                }

                index++;
            }

            return index;
        }

        /// <summary>
        /// Skips spaces, line feeds and carriage returns after the header, then reads the rest of
        /// the stream into symbolData and returns the number of bytes read.
        /// </summary>
        private int ProcessToolbar(Stream dataStream, byte[] symbolData)
        {
            int n = dataStream.ReadByte();

            for (; n == 32 || n == 10 || n == 13; n = dataStream.ReadByte())
            {
            }

            // The loop has already consumed the first non-whitespace byte, so the position is
            // moved back one byte to include it in the block.
            dataStream.Position--;
            int length = (int)(dataStream.Length - dataStream.Position);

            // The read is capped at the buffer's 256000 bytes; a single Read call may return fewer
            // bytes than requested.
            return dataStream.Read(symbolData, 0, SystemMath.Min(length, symbolData.Length));
        }

        /// <summary>
        /// Decrypts size bytes starting at offset with a running 16-bit-style key. Each plain byte
        /// is the cipher byte XOR the key shifted right by 8, and the key is then updated as
        /// (cipher + key) * 52845 + 22719. The first c2 plain bytes are computed only to advance
        /// the key and are dropped, so the result is size minus c2 bytes long. A negative c2
        /// returns an unchanged copy instead.
        /// </summary>
        private byte[] ResolveAspect(byte[] data, int offset, int size, int c1, int c2)
        {
            byte[] deciphered = null;

            if (c2 >= 0)
            {
                deciphered = new byte[size - c2];
                int c3 = 52845;
                int c4 = 22719;
                long r = c1;

                for (int n = offset; n < offset + size; n++)
                {
                    // The key is still updated for the dropped bytes, because each later byte
                    // depends on every cipher byte before it.
                    if (n - offset >= c2)
                    {
                        deciphered[n - offset - c2] = (byte)(data[n] ^ (r >> 8));
                    }

                    // The key is advanced from the cipher byte, not the plain byte, which is why
                    // decryption must walk the data in order.
                    r = (data[n] + r) * c3 + c4;
                }
            }
            else
            {
                deciphered = new byte[size];
                SystemBuffer.BlockCopy(data, offset, deciphered, 0, size);
            }

            return deciphered;
        }

        /// <summary>
        /// Finds the first occurrence of line in symbolData with a Boyer–Moore–Horspool-style
        /// search and returns its zero-based start, or -1 when it is absent. The search always
        /// covers the whole array from index 0. Example with line "ab" and data "xab": the first
        /// comparison of data[1] with 'b' fails, and the shift is max(1, table['a'] = 1) = 1,
        /// giving index 3; data[2] and then data[1] match, so the loop ends with index 1.
        /// </summary>
        private int InsertCondition(byte[] symbolData, int symbolIndex, int symbolSize, string line)
        {
            int index;
            int n = 0;

            // Any byte that does not occur in the pattern shifts the window by the full pattern
            // length.
            for (; n < 256; n++)
            {
                firstNames[n] = line.Length;
            }

            n = 1;

            // A later occurrence overwrites an earlier one, so each byte's shift is its distance
            // from the pattern's end; the last character gets 0.
            while (n <= line.Length)
            {
                firstNames[line[n - 1]] = line.Length - n;
                n++;
            }

            int length1 = line.Length;
            int length2 = symbolData.Length;
            index = length1;
            n = index;

            // index points one past the byte being compared, and n points one past the pattern
            // character; on a full match both have been decremented, and index ends at the match
            // start.
            do
            {
                if (symbolData[index - 1] == line[n - 1])
                {
                    index--;
                    n--;
                }
                else
                {
                    // The shift is the larger of the table value and the number of characters
                    // matched plus one, so the window always moves forward by at least one byte.
                    if (length1 - n + 1 > firstNames[symbolData[index - 1]])
                    {
                        index += length1 - n + 1;
                    }
                    else
                    {
                        index += firstNames[symbolData[index - 1]];
                    }

                    n = length1;
                }
            }
            while (n >= 1 && index <= length2);

            // An index that has run to the data length or beyond means no match.
            if (index >= length2)
            {
                return -1;
            }

            return index;
        }

        /// <summary>
        /// Reads one whitespace-delimited token: it skips spaces, carriage returns and line feeds,
        /// then copies bytes into array until the next such byte or size. count is the token length
        /// (0 when only whitespace remains), and the return value is the index just after the
        /// token.
        /// </summary>
        private int SaveMenu(byte[] data, int index, int size, byte[] array, out int count)
        {
            int n = 0;

            while (index < size && (data[index] == 32 || data[index] == 13 || data[index] == 10))
            {
                index++;
            }

            while (index < size && (data[index] != 32 && data[index] != 13 && data[index] != 10))
            {
                array[n] = data[index];
                index++;
                n++;
            }

            count = n;

            return index;
        }

        /// <summary>
        /// Reads the next token like SaveMenu and converts it as a decimal number: each byte minus
        /// 48 is multiplied by a place value that grows tenfold from the right. For example, "256"
        /// gives 6*1 + 5*10 + 2*100 = 256. An empty token yields 0.
        /// </summary>
        private int ClearLine(byte[] data, int index, int size, byte[] array, out int count)
        {
            int n = 0;

            while (data[index] == 32 || data[index] == 13 || data[index] == 10)
            {
                if (index < size)
                {
                    index++;
                }
                else
                {
                    break;
                }
            }

            while (data[index] != 32 && data[index] != 13 && data[index] != 10 && index < size)
            {
                array[n] = data[index];
                index++;
                n++;
            }

            // n is moved back to the last copied byte so the loop can run from the lowest digit
            // upward.
            count = 0;
            n--;
            int m = 1;

            for (; n >= 0; n--)
            {
                count += (array[n] - 48) * m;
                m *= 10;
            }

            return index;
        }

        /// <summary>
        /// Reads a list of numbers such as "[1 0 0 1 0 0]". An opening c1 is skipped if present,
        /// and each token is parsed with the invariant culture; a token ending in c2 ends the list
        /// after its number is added. A token that fails to parse adds 0, since TryParse sets the
        /// output to 0 on failure. A token read at the very end of the data is not added.
        /// </summary>
        private double[] UncheckPartition(byte[] data, int index, int size, char c1, char c2)
        {
            List<double> values = new List<double>();

            int n = 0;
            double m = 0;
            bool isEnd = false;

            for (; (data[index] == 32 || data[index] == 13 || data[index] == 10) && index < size; index++)
            {
            }

            if (index < size)
            {
                if (data[index] == c1)
                {
                    index++;
                }

                while (true)
                {
                    index = SaveMenu(data, index, size, this.symbolReference, out n);

                    if (n == 0 || index >= size)
                    {
                        break;
                    }

                    // A token that consists only of c2 (for example a closing bracket separated by
                    // a space) stops the list without adding a value.
                    if (this.symbolReference[n - 1] == c2)
                    {
                        n--;

                        if (n == 0)
                        {
                            break;
                        }
                        else
                        {
                            isEnd = true;
                        }
                    }

                    bool result = double.TryParse(Encoding.UTF8.GetString(this.symbolReference, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out m);
                    values.Add(m);

                    if (isEnd)
                    {
                        break;
                    }
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Compares a byte token with a string one character at a time; the lengths must match, so
        /// a prefix is not a match.
        /// </summary>
        private bool UnregisterEmulator(byte[] array, int arrayLength, string value)
        {
            if (arrayLength != value.Length)
            {
                return false;
            }

            for (int n = 0; n < arrayLength; n++)
            {
                if (array[n] != value[n])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the clear-text header. A bracketed array after the first key becomes the matrix
        /// when it has at least six numbers. One after the second key becomes the bounding box when
        /// it has at least four. After the third key, a fixed token sets handlerCache and keeps the
        /// default name tables. Otherwise a positive count starts a scan of code and name pairs
        /// into both tables.
        /// </summary>
        private void DisconnectPane(byte[] data, int size)
        {
            int count = 0;
            int index = 0;

            int glyphNameIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(45883));

            if (glyphNameIndex != -1)
            {
                // The search returns the key's start, so its length is added to begin reading
                // after it.
                double[] matrix = UncheckPartition(data, glyphNameIndex + ReferenceAttribute.CopyFunction(45883).Length, size, '[', ']');

                if (matrix.Length >= 6)
                {
                    parentQuery = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            glyphNameIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(45906));

            if (glyphNameIndex != -1)
            {
                double[] box = UncheckPartition(data, glyphNameIndex + ReferenceAttribute.CopyFunction(45906).Length, size, '[', ']');

                if (box.Length >= 4)
                {
                    windowHandle = new BoundingBox(box[0], box[1], box[2], box[3]);
                }
            }

            glyphNameIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(45925));

            if (glyphNameIndex != -1)
            {
                index = SaveMenu(data, glyphNameIndex + ReferenceAttribute.CopyFunction(45925).Length, size, this.symbolReference, out count);
                int state = -1;
                int k = 0;
                // handlerCache is set from this comparison whether or not the later code-list scan
                // runs.
                handlerCache = UnregisterEmulator(this.symbolReference, count, ReferenceAttribute.CopyFunction(45944));

                if (!handlerCache)
                {
                    string enc;
                    int maxEncoding = 0;
                    // The token after the encoding key is parsed as an upper limit; a value of 0
                    // or a failed parse skips the scan.
                    int.TryParse(Encoding.UTF8.GetString(this.symbolReference, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out maxEncoding);

                    if (maxEncoding > 0)
                    {
                        // A three-state scan. The marker token sets state 1, the next token must
                        // be a code from 0 to 255 and sets state 2, and the token after that is a
                        // name stored at that code; any other token in state 1 resets the state.
                        // Example: marker, then "65", then a six-byte name token stores its last
                        // five characters at slot 65.
                        while (true)
                        {
                            index = SaveMenu(data, index, size, this.symbolReference, out count);

                            if (count == 0 || index >= size)
                            {
                                break;
                            }

                            if (UnregisterEmulator(this.symbolReference, count, ReferenceAttribute.CopyFunction(45977)))
                            {
                                state = 1;
                            }
                            else if (state == 1)
                            {
                                bool result = int.TryParse(Encoding.UTF8.GetString(this.symbolReference, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out k);

                                if (result && k >= 0 && k < fontMap.Length && k < definitionSyntax.Length)
                                {
                                    state = 2;
                                }
                                else
                                {
                                    state = -1;
                                }
                            }
                            else if (state == 2)
                            {
                                enc = Encoding.UTF8.GetString(this.symbolReference, 0, count);
                                // The first character of the name token (its leading prefix byte)
                                // is dropped before storing, and both tables receive the same
                                // string.
                                fontMap[k] = enc.Substring(1);
                                definitionSyntax[k] = enc.Substring(1);
                                state = -1;
                            }
                            else if (UnregisterEmulator(this.symbolReference, count, ReferenceAttribute.CopyFunction(45984)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a key in the decrypted block and reads the integer token after it into
        /// currentCancel. The index is moved 6 bytes past the key's start before the token is read.
        /// A token that fails to parse sets currentCancel to 0, since TryParse writes 0 on failure;
        /// if the key is absent, the default of 4 stays.
        /// </summary>
        private void PublishControl(byte[] data, int size)
        {
            int glyphIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(46001));

            if (glyphIndex == -1)
            {
                return;
            }

            glyphIndex += 6;

            int charLength = 0;
            glyphIndex = SaveMenu(data, glyphIndex, size, this.symbolReference, out charLength);

            if (charLength > 0)
            {
                bool result = int.TryParse(Encoding.UTF8.GetString(this.symbolReference, 0, charLength), NumberStyles.Float, CultureInfo.InvariantCulture, out currentCancel);
            }
        }

        /// <summary>
        /// Finds a key in the decrypted block, reads the decimal count that follows, and then skips
        /// tokens up to the first marker token. From there it calls BuildVector once per counted
        /// entry, and each call moves the shared index forward. If the marker is never found, no
        /// entries are read.
        /// </summary>
        private void DisconnectReference(byte[] data, int size)
        {
            int symbolIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(46014));

            if (symbolIndex == -1)
            {
                return;
            }

            symbolIndex += 6;

            int symbolCount = 0;
            symbolIndex = ClearLine(data, symbolIndex, size, this.symbolReference, out symbolCount);

            int n = 0;
            bool isEnd = false;

            do
            {
                symbolIndex = SaveMenu(data, symbolIndex, size, this.symbolReference, out n);

                if (n == 0 || symbolIndex >= size)
                {
                    break;
                }

                isEnd = UnregisterEmulator(this.symbolReference, n, ReferenceAttribute.CopyFunction(45977));
            }
            while (!isEnd);

            if (isEnd)
            {
                // The index is stepped back three bytes so that BuildVector, which first requires
                // that same marker token, reads it again for the first entry.
                symbolIndex -= 3;

                for (int m = 0; m < symbolCount; m++)
                {
                    BuildVector(data, size, ref symbolIndex);
                }
            }
        }

        /// <summary>
        /// Reads one numbered entry in the form marker, code, byte length, a separator token and a
        /// single byte, then length encrypted bytes. These are decrypted with key 4330, dropping
        /// currentCancel leading bytes, and the result is stored in keywordsCount under the code. A
        /// missing marker, a length of 0 or one that would pass size, or a length shorter than
        /// currentCancel leaves the entry unstored.
        /// </summary>
        private void BuildVector(byte[] data, int size, ref int index)
        {
            int n = 0;
            index = SaveMenu(data, index, size, this.symbolReference, out n);

            if (n == 0 || index >= size)
            {
                return;
            }

            if (!UnregisterEmulator(this.symbolReference, n, ReferenceAttribute.CopyFunction(45977)))
            {
                return;
            }

            int unicodeCode = 0;
            index = ClearLine(data, index, size, this.symbolReference, out unicodeCode);

            if (unicodeCode >= 0)
            {
                int codeLength = 0;
                index = ClearLine(data, index, size, this.symbolReference, out codeLength);

                if (codeLength > 0)
                {
                    index = SaveMenu(data, index, size, this.symbolReference, out n);
                    // One more byte after the separator token is skipped, so the encrypted bytes
                    // start just after the single byte that follows that token.
                    index++;

                    if (index > size || codeLength > size - index || currentCancel > codeLength)
                    {
                        return;
                    }

                    byte[] glyphData = ResolveAspect(data, index, codeLength, 4330, currentCancel);
                    // A repeated code replaces the earlier entry's bytes.
                    keywordsCount[unicodeCode] = glyphData;

                    index += codeLength;

                    // After the data, the rest of the line is skipped so that the next entry's
                    // marker starts on the following line.
                    while (data[index] != 10 && data[index] != 13 && index < size)
                    {
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a key in the decrypted block and moves the index 12 bytes past its start to reach
        /// the entry count, which ClearLine reads. It then advances to the first byte 47 ('/'),
        /// where the first named entry begins, and calls DisableStore once per counted entry.
        /// </summary>
        private void DisableXmlFile(byte[] data, int size)
        {
            int nameIndex = InsertCondition(data, 0, size, ReferenceAttribute.CopyFunction(46027));

            if (nameIndex == -1)
            {
                return;
            }

            nameIndex += 12;

            int correlationCount = 0;
            nameIndex = ClearLine(data, nameIndex, size, this.symbolReference, out correlationCount);

            for (; data[nameIndex] != 47 && nameIndex < size; nameIndex++)
            {
            }

            for (int n = 0; n < correlationCount; n++)
            {
                DisableStore(data, size, ref nameIndex);
            }
        }

        /// <summary>
        /// Reads one named entry in the form /name, byte length, a separator token and a single
        /// byte, then length encrypted bytes. The bytes are decrypted with key 4330, dropping
        /// currentCancel leading bytes, and stored in versionInitialized under the name without its
        /// slash. The entry must start at a '/' byte; otherwise the index is left unchanged.
        /// </summary>
        private void DisableStore(byte[] data, int size, ref int index)
        {
            if (index >= data.Length || data[index] != 47)
            {
                return;
            }

            int symbolLength = 0;
            index = SaveMenu(data, index, size, this.symbolReference, out symbolLength);

            string gn = Encoding.UTF8.GetString(this.symbolReference, 0, symbolLength);
            // The leading '/' is removed, so names are stored as bare names; a repeated name
            // replaces the earlier entry.
            gn = gn.Substring(1);

            int lengthCharCode = 0;
            index = ClearLine(data, index, size, this.symbolReference, out lengthCharCode);

            index = SaveMenu(data, index, size, this.symbolReference, out symbolLength);
            // The single byte after the separator token is skipped before the encrypted data
            // begins.
            index++;

            // On bad bounds the index is set to size; in ClearRegistry the data array is exactly
            // size bytes long, so every later DisableStore call returns at its first check.
            if (index > size || lengthCharCode < 0 || lengthCharCode > size - index || currentCancel > lengthCharCode)
            {
                index = size;
                return;
            }

            byte[] len_bytes = ResolveAspect(data, index, lengthCharCode, 4330, currentCancel);
            versionInitialized[gn] = len_bytes;

            index += lengthCharCode;

            // The token that follows the data is consumed, and then whitespace is skipped so that
            // the index rests on the next entry's '/'.
            index = SaveMenu(data, index, size, this.symbolReference, out symbolLength);

            while ((data[index] == 32 || data[index] == 13 || data[index] == 10) && index < size)
            {
                index++;
            }
        }
    }
}
