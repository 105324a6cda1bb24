/*
 * Parses a font program from a stream made of a clear-text header and an encrypted section.
 * ExtractVector reads the header up to a marker, decrypts the rest with SaveGroup, and then pulls
 * out the matrix, bounding box, code-to-name tables, per-index encrypted entries and per-name
 * encrypted entries. Parsing is token based: ChangeAspect finds a marker string, ReduceAction and
 * DetachView read whitespace-separated tokens into the shared 1024-byte scratch field, and
 * SearchMethod compares a token with a marker. The constructor must run first to fill the default
 * name tables that ExitDevice later patches. NavigateIcon must run before the two entry readers,
 * because they use the leading-byte count it sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Font source that fills inherited StubStack members (dataCache, containerList, ReducePackage,
    /// childFont) and its own lookup tables from a parsed stream. Callers read the results back
    /// through the overridden properties and the lookup methods.
    /// </summary>
    class ComponentList : StubStack
    {
        /// <summary>
        /// Set by ExitDevice when the token after the third header marker equals a specific marker
        /// string; while it is true, no code-to-name pairs are read from the header.
        /// </summary>
        private bool nextOptions = false;

        /// <summary>
        /// Replaced by ExitDevice only when at least six numbers follow the first header marker;
        /// ExtractVector derives containerList from its M11 entry.
        /// </summary>
        private PdfMatrix previousContainer = new PdfMatrix();

        /// <summary>
        /// Scratch buffer that the token readers fill with the current token. Parameters named
        /// outputToken shadow it, so methods reach it as this.outputToken. Tokens longer than 1024
        /// bytes are cut to fit, but the read position still moves past the whole token.
        /// </summary>
        private byte[] outputToken = new byte[1024];

        /// <summary>
        /// 256-entry name table indexed by character code, built by CopyCondition and read by
        /// NavigateReference.
        /// </summary>
        private string[] rootOutput;

        /// <summary>
        /// Second 256-entry name table, built by SortPath and exposed through OpenDevice;
        /// ExitDevice writes the same name into this table and into rootOutput.
        /// </summary>
        private string[] parentName;

        /// <summary>
        /// Number of leading decrypted bytes that SaveGroup drops from each entry. It defaults to 4
        /// and is overwritten by NavigateIcon, so NavigateIcon must run before ViewToolbar and
        /// UncheckXmlFile.
        /// </summary>
        private int keywordsToken = 4;

        /// <summary>
        /// Skip table for ChangeAspect, indexed by byte value and rebuilt on every search. A
        /// pattern character above 255 would fall outside it.
        /// </summary>
        private int[] handlerLength = new int[256];

        /// <summary>
        /// Decrypted entries keyed by the integer index read in OrderCommand; a repeated index
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> childCaption = new Dictionary<int, byte[]>();

        /// <summary>
        /// Decrypted entries keyed by name without its first character, filled by BuildStore.
        /// PublishCondition and NavigateReference read it, and its count becomes ReducePackage.
        /// </summary>
        private Dictionary<string, byte[]> sessionInitialized = new Dictionary<string, byte[]>();

        /// <summary>
        /// Holds the single encoding record that ExtractVector builds; it stays null until
        /// ExtractVector has run.
        /// </summary>
        private OtfEncodingRecordTable[] childHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentList"/> class.
        /// </summary>
        internal ComponentList()
        {
            // SortPath and CopyCondition must both run here, because ExitDevice only overrides
            // single entries, and the lookups expect every one of the 256 slots to be filled.
            nameInstance = MemorySerializer.idInstance;
            SortPath();
            CopyCondition();
        }

        /// <summary>
        /// Reports the flag that ExitDevice sets; it stays false until a stream has been parsed.
        /// </summary>
        internal bool ConnectNode
        {
            get
            {
                return nextOptions;
            }
        }

        /// <summary>
        /// Gets the glyph names by character code.
        /// </summary>
        internal override string[] OpenDevice
        {
            // Returns the live array rather than a copy, so callers see the names that ExitDevice
            // patched in.
            get { return parentName; }
        }

        /// <summary>
        /// Gets the encoding record table.
        /// </summary>
        internal override OtfEncodingRecordTable[] ShowPlugin
        {
            get
            {
                // Null until ExtractVector has run; afterwards it holds exactly one record.
                return childHandler;
            }
        }

        /// <summary>
        /// Reads the first 24 bytes of the stream and advances it by the number of bytes read, so
        /// callers must reposition the stream before parsing it. The bytes are decoded as UTF-8.
        /// </summary>
        internal static bool CopyAspect(Stream outputToken)
        {
            // The whole 24-byte buffer is decoded, including any tail that Read left at zero.
            byte[] buffer = new byte[24];
            int num = outputToken.Read(buffer, 0, buffer.Length);
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            string header = enc.GetString(buffer, 0, buffer.Length);

            // True if either of two marker strings occurs anywhere in those bytes.
            return header.IndexOf(IconSite.AttachClient(44217)) != -1 || 
                header.IndexOf(IconSite.AttachClient(44238)) != -1;
        }

        /// <summary>
        /// Builds parentName. Every slot first gets one shared default string. Codes 32 to 126 and
        /// selected codes between 161 and 251 then get their own names. Codes that are not listed,
        /// such as 176 or 181, keep the default.
        /// </summary>
        private void SortPath()
        {
            // The table is sized 256, so codes from 0 to 255 can index it directly.
            parentName = new string[256];
            for (int i = 0; i < parentName.Length; i++)
            {
                parentName[i] = IconSite.AttachClient(30016);
            }
            parentName[32] = IconSite.AttachClient(30031);
            parentName[33] = IconSite.AttachClient(30042);
            parentName[34] = IconSite.AttachClient(30055);
            parentName[35] = IconSite.AttachClient(30072);
            parentName[36] = IconSite.AttachClient(30093);
            parentName[37] = IconSite.AttachClient(30106);
            parentName[38] = IconSite.AttachClient(30121);
            parentName[39] = IconSite.AttachClient(30140);
            parentName[40] = IconSite.AttachClient(30161);
            parentName[41] = IconSite.AttachClient(30180);
            parentName[42] = IconSite.AttachClient(30201);
            parentName[43] = IconSite.AttachClient(30218);
            parentName[44] = IconSite.AttachClient(30227);
            parentName[45] = IconSite.AttachClient(30238);
            parentName[46] = IconSite.AttachClient(30251);
            parentName[47] = IconSite.AttachClient(30264);
            parentName[48] = IconSite.AttachClient(30275);
            parentName[49] = IconSite.AttachClient(30284);
            parentName[50] = IconSite.AttachClient(30291);
            parentName[51] = IconSite.AttachClient(30298);
            parentName[52] = IconSite.AttachClient(30309);
            parentName[53] = IconSite.AttachClient(30318);
            parentName[54] = IconSite.AttachClient(30327);
            parentName[55] = IconSite.AttachClient(30334);
            parentName[56] = IconSite.AttachClient(30345);
            parentName[57] = IconSite.AttachClient(30356);
            parentName[58] = IconSite.AttachClient(30365);
            parentName[59] = IconSite.AttachClient(30376);
            parentName[60] = IconSite.AttachClient(30395);
            parentName[61] = IconSite.AttachClient(30404);
            parentName[62] = IconSite.AttachClient(30415);
            parentName[63] = IconSite.AttachClient(30430);
            parentName[64] = IconSite.AttachClient(30447);
            parentName[65] = IconSite.AttachClient(30452);
            parentName[66] = IconSite.AttachClient(30455);
            parentName[67] = IconSite.AttachClient(30458);
            parentName[68] = IconSite.AttachClient(30461);
            parentName[69] = IconSite.AttachClient(30464);
            parentName[70] = IconSite.AttachClient(30467);
            parentName[71] = IconSite.AttachClient(30470);
            parentName[72] = IconSite.AttachClient(30473);
            parentName[73] = IconSite.AttachClient(30476);
            parentName[74] = IconSite.AttachClient(30479);
            parentName[75] = IconSite.AttachClient(30482);
            parentName[76] = IconSite.AttachClient(30485);
            parentName[77] = IconSite.AttachClient(30488);
            parentName[78] = IconSite.AttachClient(30491);
            parentName[79] = IconSite.AttachClient(30494);
            parentName[80] = IconSite.AttachClient(30497);
            parentName[81] = IconSite.AttachClient(30500);
            parentName[82] = IconSite.AttachClient(30503);
            parentName[83] = IconSite.AttachClient(30506);
            parentName[84] = IconSite.AttachClient(30509);
            parentName[85] = IconSite.AttachClient(30512);
            parentName[86] = IconSite.AttachClient(30515);
            parentName[87] = IconSite.AttachClient(30518);
            parentName[88] = IconSite.AttachClient(29961);
            parentName[89] = IconSite.AttachClient(30521);
            parentName[90] = IconSite.AttachClient(30524);
            parentName[91] = IconSite.AttachClient(30527);
            parentName[92] = IconSite.AttachClient(30550);
            parentName[93] = IconSite.AttachClient(30569);
            parentName[94] = IconSite.AttachClient(30594);
            parentName[95] = IconSite.AttachClient(30617);
            parentName[96] = IconSite.AttachClient(30638);
            parentName[97] = IconSite.AttachClient(30657);
            parentName[98] = IconSite.AttachClient(30660);
            parentName[99] = IconSite.AttachClient(29970);
            parentName[100] = IconSite.AttachClient(28759);
            parentName[101] = IconSite.AttachClient(30663);
            parentName[102] = IconSite.AttachClient(30666);
            parentName[103] = IconSite.AttachClient(29157);
            parentName[104] = IconSite.AttachClient(29979);
            parentName[105] = IconSite.AttachClient(30669);
            parentName[106] = IconSite.AttachClient(30672);
            parentName[107] = IconSite.AttachClient(30675);
            parentName[108] = IconSite.AttachClient(29967);
            parentName[109] = IconSite.AttachClient(29964);
            parentName[110] = IconSite.AttachClient(30678);
            parentName[111] = IconSite.AttachClient(30681);
            parentName[112] = IconSite.AttachClient(30684);
            parentName[113] = IconSite.AttachClient(30687);
            parentName[114] = IconSite.AttachClient(30690);
            parentName[115] = IconSite.AttachClient(30693);
            parentName[116] = IconSite.AttachClient(30696);
            parentName[117] = IconSite.AttachClient(30699);
            parentName[118] = IconSite.AttachClient(29973);
            parentName[119] = IconSite.AttachClient(30702);
            parentName[120] = IconSite.AttachClient(30705);
            parentName[121] = IconSite.AttachClient(29976);
            parentName[122] = IconSite.AttachClient(30708);
            parentName[123] = IconSite.AttachClient(30711);
            parentName[124] = IconSite.AttachClient(30730);
            parentName[125] = IconSite.AttachClient(30737);
            parentName[126] = IconSite.AttachClient(30758);
            parentName[161] = IconSite.AttachClient(30779);
            parentName[162] = IconSite.AttachClient(30800);
            parentName[163] = IconSite.AttachClient(30809);
            parentName[164] = IconSite.AttachClient(30826);
            parentName[165] = IconSite.AttachClient(30843);
            parentName[166] = IconSite.AttachClient(30850);
            parentName[167] = IconSite.AttachClient(30863);
            parentName[168] = IconSite.AttachClient(44267);
            parentName[169] = IconSite.AttachClient(30895);
            parentName[170] = IconSite.AttachClient(30918);
            parentName[171] = IconSite.AttachClient(30943);
            parentName[172] = IconSite.AttachClient(30970);
            parentName[173] = IconSite.AttachClient(30997);
            parentName[174] = IconSite.AttachClient(31026);
            parentName[175] = IconSite.AttachClient(31031);
            parentName[177] = IconSite.AttachClient(31036);
            parentName[178] = IconSite.AttachClient(31049);
            parentName[179] = IconSite.AttachClient(31062);
            parentName[180] = IconSite.AttachClient(31081);
            parentName[182] = IconSite.AttachClient(31110);
            parentName[183] = IconSite.AttachClient(31129);
            parentName[184] = IconSite.AttachClient(31142);
            parentName[185] = IconSite.AttachClient(31171);
            parentName[186] = IconSite.AttachClient(31196);
            parentName[187] = IconSite.AttachClient(31223);
            parentName[188] = IconSite.AttachClient(31252);
            parentName[189] = IconSite.AttachClient(31269);
            parentName[191] = IconSite.AttachClient(31292);
            parentName[193] = IconSite.AttachClient(31317);
            parentName[194] = IconSite.AttachClient(31328);
            parentName[195] = IconSite.AttachClient(31339);
            parentName[196] = IconSite.AttachClient(31360);
            parentName[197] = IconSite.AttachClient(31371);
            parentName[198] = IconSite.AttachClient(31384);
            parentName[199] = IconSite.AttachClient(31395);
            parentName[200] = IconSite.AttachClient(31414);
            parentName[202] = IconSite.AttachClient(31431);
            parentName[203] = IconSite.AttachClient(31440);
            parentName[205] = IconSite.AttachClient(31455);
            parentName[206] = IconSite.AttachClient(31480);
            parentName[207] = IconSite.AttachClient(31493);
            parentName[208] = IconSite.AttachClient(31504);
            parentName[225] = IconSite.AttachClient(31517);
            parentName[227] = IconSite.AttachClient(31522);
            parentName[232] = IconSite.AttachClient(31545);
            parentName[233] = IconSite.AttachClient(31558);
            parentName[234] = IconSite.AttachClient(31571);
            parentName[235] = IconSite.AttachClient(31576);
            parentName[241] = IconSite.AttachClient(31601);
            parentName[245] = IconSite.AttachClient(31606);
            parentName[248] = IconSite.AttachClient(31623);
            parentName[249] = IconSite.AttachClient(31636);
            parentName[250] = IconSite.AttachClient(31649);
            parentName[251] = IconSite.AttachClient(31654);

        }

        /// <summary>
        /// Builds rootOutput with the same default and the same per-code strings as SortPath, but
        /// in a separate array. A later change to one table therefore never shows up in the other,
        /// except through ExitDevice, which writes both.
        /// </summary>
        private void CopyCondition()
        {
            // Like parentName, this table is sized 256 so codes from 0 to 255 index it directly.
            rootOutput = new string[256];
            for (int i = 0; i < rootOutput.Length; i++)
            {
                rootOutput[i] = IconSite.AttachClient(30016);
            }
            rootOutput[32] = IconSite.AttachClient(30031);
            rootOutput[33] = IconSite.AttachClient(30042);
            rootOutput[34] = IconSite.AttachClient(30055);
            rootOutput[35] = IconSite.AttachClient(30072);
            rootOutput[36] = IconSite.AttachClient(30093);
            rootOutput[37] = IconSite.AttachClient(30106);
            rootOutput[38] = IconSite.AttachClient(30121);
            rootOutput[39] = IconSite.AttachClient(30140);
            rootOutput[40] = IconSite.AttachClient(30161);
            rootOutput[41] = IconSite.AttachClient(30180);
            rootOutput[42] = IconSite.AttachClient(30201);
            rootOutput[43] = IconSite.AttachClient(30218);
            rootOutput[44] = IconSite.AttachClient(30227);
            rootOutput[45] = IconSite.AttachClient(30238);
            rootOutput[46] = IconSite.AttachClient(30251);
            rootOutput[47] = IconSite.AttachClient(30264);
            rootOutput[48] = IconSite.AttachClient(30275);
            rootOutput[49] = IconSite.AttachClient(30284);
            rootOutput[50] = IconSite.AttachClient(30291);
            rootOutput[51] = IconSite.AttachClient(30298);
            rootOutput[52] = IconSite.AttachClient(30309);
            rootOutput[53] = IconSite.AttachClient(30318);
            rootOutput[54] = IconSite.AttachClient(30327);
            rootOutput[55] = IconSite.AttachClient(30334);
            rootOutput[56] = IconSite.AttachClient(30345);
            rootOutput[57] = IconSite.AttachClient(30356);
            rootOutput[58] = IconSite.AttachClient(30365);
            rootOutput[59] = IconSite.AttachClient(30376);
            rootOutput[60] = IconSite.AttachClient(30395);
            rootOutput[61] = IconSite.AttachClient(30404);
            rootOutput[62] = IconSite.AttachClient(30415);
            rootOutput[63] = IconSite.AttachClient(30430);
            rootOutput[64] = IconSite.AttachClient(30447);
            rootOutput[65] = IconSite.AttachClient(30452);
            rootOutput[66] = IconSite.AttachClient(30455);
            rootOutput[67] = IconSite.AttachClient(30458);
            rootOutput[68] = IconSite.AttachClient(30461);
            rootOutput[69] = IconSite.AttachClient(30464);
            rootOutput[70] = IconSite.AttachClient(30467);
            rootOutput[71] = IconSite.AttachClient(30470);
            rootOutput[72] = IconSite.AttachClient(30473);
            rootOutput[73] = IconSite.AttachClient(30476);
            rootOutput[74] = IconSite.AttachClient(30479);
            rootOutput[75] = IconSite.AttachClient(30482);
            rootOutput[76] = IconSite.AttachClient(30485);
            rootOutput[77] = IconSite.AttachClient(30488);
            rootOutput[78] = IconSite.AttachClient(30491);
            rootOutput[79] = IconSite.AttachClient(30494);
            rootOutput[80] = IconSite.AttachClient(30497);
            rootOutput[81] = IconSite.AttachClient(30500);
            rootOutput[82] = IconSite.AttachClient(30503);
            rootOutput[83] = IconSite.AttachClient(30506);
            rootOutput[84] = IconSite.AttachClient(30509);
            rootOutput[85] = IconSite.AttachClient(30512);
            rootOutput[86] = IconSite.AttachClient(30515);
            rootOutput[87] = IconSite.AttachClient(30518);
            rootOutput[88] = IconSite.AttachClient(29961);
            rootOutput[89] = IconSite.AttachClient(30521);
            rootOutput[90] = IconSite.AttachClient(30524);
            rootOutput[91] = IconSite.AttachClient(30527);
            rootOutput[92] = IconSite.AttachClient(30550);
            rootOutput[93] = IconSite.AttachClient(30569);
            rootOutput[94] = IconSite.AttachClient(30594);
            rootOutput[95] = IconSite.AttachClient(30617);
            rootOutput[96] = IconSite.AttachClient(30638);
            rootOutput[97] = IconSite.AttachClient(30657);
            rootOutput[98] = IconSite.AttachClient(30660);
            rootOutput[99] = IconSite.AttachClient(29970);
            rootOutput[100] = IconSite.AttachClient(28759);
            rootOutput[101] = IconSite.AttachClient(30663);
            rootOutput[102] = IconSite.AttachClient(30666);
            rootOutput[103] = IconSite.AttachClient(29157);
            rootOutput[104] = IconSite.AttachClient(29979);
            rootOutput[105] = IconSite.AttachClient(30669);
            rootOutput[106] = IconSite.AttachClient(30672);
            rootOutput[107] = IconSite.AttachClient(30675);
            rootOutput[108] = IconSite.AttachClient(29967);
            rootOutput[109] = IconSite.AttachClient(29964);
            rootOutput[110] = IconSite.AttachClient(30678);
            rootOutput[111] = IconSite.AttachClient(30681);
            rootOutput[112] = IconSite.AttachClient(30684);
            rootOutput[113] = IconSite.AttachClient(30687);
            rootOutput[114] = IconSite.AttachClient(30690);
            rootOutput[115] = IconSite.AttachClient(30693);
            rootOutput[116] = IconSite.AttachClient(30696);
            rootOutput[117] = IconSite.AttachClient(30699);
            rootOutput[118] = IconSite.AttachClient(29973);
            rootOutput[119] = IconSite.AttachClient(30702);
            rootOutput[120] = IconSite.AttachClient(30705);
            rootOutput[121] = IconSite.AttachClient(29976);
            rootOutput[122] = IconSite.AttachClient(30708);
            rootOutput[123] = IconSite.AttachClient(30711);
            rootOutput[124] = IconSite.AttachClient(30730);
            rootOutput[125] = IconSite.AttachClient(30737);
            rootOutput[126] = IconSite.AttachClient(30758);
            rootOutput[161] = IconSite.AttachClient(30779);
            rootOutput[162] = IconSite.AttachClient(30800);
            rootOutput[163] = IconSite.AttachClient(30809);
            rootOutput[164] = IconSite.AttachClient(30826);
            rootOutput[165] = IconSite.AttachClient(30843);
            rootOutput[166] = IconSite.AttachClient(30850);
            rootOutput[167] = IconSite.AttachClient(30863);
            rootOutput[168] = IconSite.AttachClient(44267);
            rootOutput[169] = IconSite.AttachClient(30895);
            rootOutput[170] = IconSite.AttachClient(30918);
            rootOutput[171] = IconSite.AttachClient(30943);
            rootOutput[172] = IconSite.AttachClient(30970);
            rootOutput[173] = IconSite.AttachClient(30997);
            rootOutput[174] = IconSite.AttachClient(31026);
            rootOutput[175] = IconSite.AttachClient(31031);
            rootOutput[177] = IconSite.AttachClient(31036);
            rootOutput[178] = IconSite.AttachClient(31049);
            rootOutput[179] = IconSite.AttachClient(31062);
            rootOutput[180] = IconSite.AttachClient(31081);
            rootOutput[182] = IconSite.AttachClient(31110);
            rootOutput[183] = IconSite.AttachClient(31129);
            rootOutput[184] = IconSite.AttachClient(31142);
            rootOutput[185] = IconSite.AttachClient(31171);
            rootOutput[186] = IconSite.AttachClient(31196);
            rootOutput[187] = IconSite.AttachClient(31223);
            rootOutput[188] = IconSite.AttachClient(31252);
            rootOutput[189] = IconSite.AttachClient(31269);
            rootOutput[191] = IconSite.AttachClient(31292);
            rootOutput[193] = IconSite.AttachClient(31317);
            rootOutput[194] = IconSite.AttachClient(31328);
            rootOutput[195] = IconSite.AttachClient(31339);
            rootOutput[196] = IconSite.AttachClient(31360);
            rootOutput[197] = IconSite.AttachClient(31371);
            rootOutput[198] = IconSite.AttachClient(31384);
            rootOutput[199] = IconSite.AttachClient(31395);
            rootOutput[200] = IconSite.AttachClient(31414);
            rootOutput[202] = IconSite.AttachClient(31431);
            rootOutput[203] = IconSite.AttachClient(31440);
            rootOutput[205] = IconSite.AttachClient(31455);
            rootOutput[206] = IconSite.AttachClient(31480);
            rootOutput[207] = IconSite.AttachClient(31493);
            rootOutput[208] = IconSite.AttachClient(31504);
            rootOutput[225] = IconSite.AttachClient(31517);
            rootOutput[227] = IconSite.AttachClient(31522);
            rootOutput[232] = IconSite.AttachClient(31545);
            rootOutput[233] = IconSite.AttachClient(31558);
            rootOutput[234] = IconSite.AttachClient(31571);
            rootOutput[235] = IconSite.AttachClient(31576);
            rootOutput[241] = IconSite.AttachClient(31601);
            rootOutput[245] = IconSite.AttachClient(31606);
            rootOutput[248] = IconSite.AttachClient(31623);
            rootOutput[249] = IconSite.AttachClient(31636);
            rootOutput[250] = IconSite.AttachClient(31649);
            rootOutput[251] = IconSite.AttachClient(31654);
        }

        /// <summary>
        /// Uses the code as the glyph index without change.
        /// </summary>
        internal override int ListToolbox(int outputToken)
        {
            return outputToken;
        }

        /// <summary>
        /// Builds a new ProcessConverter over this instance for every call and lets it load the
        /// glyph for the given code. The second argument is not used.
        /// </summary>
        protected override GlyphDefinition DisableTemplate(int outputToken, double idInstance)
        {
            ProcessConverter converter = new ProcessConverter(this);
            return converter.LoadVector(outputToken);
        }

        /// <summary>
        /// Linear search of the inherited urlCollection for an exact string match, returning the
        /// first matching index. When nothing matches, it returns 0, the same as a match at index
        /// 0.
        /// </summary>
        internal override int DisposeAssistant(string outputToken)
        {
            int val = 0;
            for (int i = 0; i < urlCollection.Length; ++i)
            {
                if (urlCollection[i] == outputToken)
                {
                    val = i;
                    break;
                }
            }
            return val;
        }

        /// <summary>
        /// Maps a code to a name through urlCollection, then looks that name up in
        /// sessionInitialized. It returns null if the code is outside 0 to 255, if the slot is
        /// null, or if no entry has that name.
        /// </summary>
        internal byte[] PublishCondition(int outputToken)
        {
            byte[] data = null;
            if (outputToken >= 0 && outputToken < 256)
            {
                string key = urlCollection[outputToken];
                if (key != null)
                {
                    sessionInitialized.TryGetValue(key, out data);
                }
            }

            return data;
        }

        /// <summary>
        /// Same lookup as PublishCondition, but it resolves the code through rootOutput, which
        /// ExitDevice may have patched from the header.
        /// </summary>
        internal byte[] NavigateReference(int outputToken)
        {
            byte[] data = null;
            if (outputToken >= 0 && outputToken < 256)
            {
                string key = rootOutput[outputToken];
                if (key != null)
                {
                    sessionInitialized.TryGetValue(key, out data);
                }
            }

            return data;
        }

        /// <summary>
        /// Returns the entry that OrderCommand stored under this index, or null; TryGetValue leaves
        /// data null when the key is missing.
        /// </summary>
        internal byte[] LoadOptions(int outputToken)
        {
            byte[] data = null;
            childCaption.TryGetValue(outputToken, out data);
            return data;
        }

        /// <summary>
        /// Extracts the vector.
        /// </summary>
        /// <param name="outputToken">The stream.</param>
        internal void ExtractVector(Stream outputToken)
        {
            // The clear-text header is read into a buffer of at most 16384 bytes.
            byte[] buf = new byte[1 << 14]; /* 2^14 */
            // Stops just before the final character of the end marker, so length covers the header
            // without that byte.
            int length = RegisterCommand(outputToken, buf);
            // Holds up to 256000 bytes of the encrypted section; anything past that is not read.
            byte[] data = new byte[250 << 10];
            int size = RegisterToolbox(outputToken, data);
            int hlen = 0;
            // When the data starts with 0x80 followed by 1 or 2, it carries a six-byte segment
            // header, which is skipped before decryption.
            if (data[0] == 0x80)
            {
                if (data[1] == 1 || data[1] == 2)
                {
                    hlen = 6;
                }
            }
            // Decrypts with seed 55665 and drops the first four plain bytes. The next line shrinks
            // size by the same four bytes, so it counts the returned bytes.
            data = SaveGroup(data, hlen, size, 55665, 4);
            size -= 4;
            // The header is parsed first for the matrix, bounding box and name tables.
            // NavigateIcon must then run before ViewToolbar and UncheckXmlFile, because they
            // decrypt with the byte count it sets.
            ExitDevice(buf, length);
            NavigateIcon(data, size);
            ViewToolbar(data, size);
            UncheckXmlFile(data, size);
            ReducePackage = sessionInitialized.Count;
            if (previousContainer == null)
            {
                containerList = 1000;
            }
            else
            {
                // Rounds 1/M11 to the nearest integer. For example, M11 = 0.001 gives 1000 + 0.5 =
                // 1000.5, which the cast cuts to 1000. A matrix that was never read keeps whatever
                // M11 the default PdfMatrix has.
                containerList = (ushort)((1.0D / previousContainer.M11) + 0.5D);
            }
            // A single record with platform 3, encoding 1 and Unicode format 4 is shared through
            // both childHandler and childFont.
            childHandler = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable table = new OtfEncodingRecordTable();
            table.PlatformID = 3;
            table.EncodingID = 1;
            table.Encoding = PdfFontEncoding.UnicodeFormat4;
            childHandler[0] = table;
            childFont = table;
        }

        /// <summary>
        /// Reads the stream one byte at a time until the buffer is full or the five bytes ending at
        /// the current position equal the first five characters of a marker string. It returns the
        /// index of the last matched byte, which excludes that byte. ReadByte's -1 at end of stream
        /// is stored as 0xFF, and reading goes on until the buffer is full.
        /// </summary>
        private int RegisterCommand(Stream outputToken, byte[] idInstance)
        {
            int length = 0;

            while (length < idInstance.Length)
            {
                idInstance[length] = (byte)outputToken.ReadByte();
                // A full comparison is tried only when the current byte is 'c', so the marker's
                // fifth character must be 'c' for the loop to stop early.
                if (idInstance[length] == 0x63) //'c'
                {
                    string endstreamString = IconSite.AttachClient(44286);
                    int EndOfArray = 4;
                    int x = length;
                    bool statAry = true;
                    // Walks backwards: the byte at x is compared with marker character EndOfArray,
                    // from index 4 down to 0.
                    for (; x >= 0 && EndOfArray >= 0; --x, --EndOfArray)
                    {
                        if (idInstance[x] != endstreamString[EndOfArray])
                        {
                            statAry = false;
                            break;
                        }
                    }

                    // If the buffer start was reached before all five characters were checked,
                    // there are too few bytes for a match.
                    if (EndOfArray > 0)
                    {
                        statAry = false;
                    }

                    if (statAry)
                    {
                        break;
                    }
                }

                length++;
            }

            return length;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then steps back one byte so the first non-blank byte is read
        /// again. This needs a seekable stream. A single Read call fills the buffer with at most
        /// the remaining length, and the count it returns may be smaller.
        /// </summary>
        private int RegisterToolbox(Stream outputToken, byte[] idInstance)
        {
            int n = outputToken.ReadByte();
            while (n == 0x20 || n == 0x0A || n == 0x0D) //' ' '\n' '\r'
            {
                n = outputToken.ReadByte();
            }

            outputToken.Position -= 1;
            int len = (int)(outputToken.Length - outputToken.Position);
            return outputToken.Read(idInstance, 0, Math.Min(len, idInstance.Length));
        }

        /// <summary>
        /// Returns bytes from start idInstance onward. If firstPath is zero or more, it decrypts
        /// and drops the first firstPath plain bytes; if firstPath is negative, it copies plainly.
        /// The count is first clamped to what the array holds after the start, and never below 0.
        /// </summary>
        private byte[] SaveGroup(byte[] outputToken, int idInstance, int valuesEnabled, int rootUrl, int firstPath)
        {
            byte[] segment = null;
            valuesEnabled = Math.Max(0, Math.Min(valuesEnabled, outputToken.Length - idInstance));

            if (firstPath >= 0)
            {
                // For example, a count of 10 with firstPath 4 gives a 6-byte result; a count
                // smaller than firstPath gives an empty array.
                segment = new byte[Math.Max(0, valuesEnabled - firstPath)];
                int c1 = 52845;
                int c2 = 22719;
                long r = rootUrl;
                // Dropped bytes are still run through the key update, so the key state is correct
                // for the first byte that is kept.
                for (int i = idInstance; i < idInstance + valuesEnabled; ++i)
                {
                    if ((i - idInstance) >= firstPath)
                    {
                        // Only bits 8 to 15 of r reach the output. The low 16 bits of r depend
                        // only on the low 16 bits before each step, so the growing long gives the
                        // same bytes even when it wraps.
                        segment[i - idInstance - firstPath] = (byte)(outputToken[i] ^ (r >> 8));
                    }

                    // The key advances from the encrypted byte, not the plain one, so each byte
                    // can be decrypted knowing only the bytes before it.
                    r = ((byte)outputToken[i] + r) * c1 + c2;
                }
            }
            else
            {
                segment = new byte[valuesEnabled];
                Buffer.BlockCopy(outputToken, idInstance, segment, 0, valuesEnabled);
            }

            return segment;
        }

        /// <summary>
        /// Searches with a bad-character skip table, comparing from the end of the pattern. It
        /// returns the start index of the first match or -1. The scan always covers the whole array
        /// from index 0, whatever the range arguments say.
        /// </summary>
        private int ChangeAspect(byte[] outputToken, int idInstance, int valuesEnabled, string rootUrl)
        {
            int i, j, n, m;

            // Characters that are not in the pattern allow a skip of the full pattern length.
            for (j = 0; j < 256; ++j)
            {
                handlerLength[j] = rootUrl.Length;
            }

            // Each pattern character gets its distance from its last occurrence to the end. For
            // the pattern "ab", 'a' maps to 1, 'b' to 0 and every other byte to 2.
            for (j = 1; j <= rootUrl.Length; ++j)
            {
                handlerLength[rootUrl[j-1]] = rootUrl.Length - j;
            }

            n = rootUrl.Length;
            m = outputToken.Length;
            i = n;
            int k = i;
            do
            {
                if (outputToken[i - 1] == rootUrl[k - 1])
                {
                    --i;
                    --k;
                }
                else
                {
                    // Takes the larger of the mismatch-based shift and the table shift. Because n
                    // - k + 1 is at least 1, the search always moves forward even when the table
                    // gives 0.
                    if ((n - k + 1) > handlerLength[outputToken[i - 1]])
                    {
                        i += (n - k + 1);
                    }
                    else
                    {
                        i += handlerLength[outputToken[i - 1]];
                    }
                    k = n;
                }
            } while (k >= 1 && i <= m);

            // When k reaches 0, i is the start of the match. Otherwise i has run to or past the
            // end of the array.
            if (i >= m)
            {
                return -1;
            }
            else
            {
                return i;
            }
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies the next token into rootUrl and returns the
        /// position just after it. Tabs are not treated as separators. Bytes beyond the buffer
        /// capacity are passed over without being copied, and firstPath receives the number of
        /// bytes actually copied, which is 0 at the end of the input.
        /// </summary>
        private int ReduceAction(byte[] outputToken, int idInstance, int valuesEnabled, byte[] rootUrl, out int firstPath)
        {
            int j = 0;
            while (idInstance < valuesEnabled && (outputToken[idInstance] == 0x20 || outputToken[idInstance] == 0x0D || outputToken[idInstance] == 0x0A))
            {
                idInstance++;
            }

            while (idInstance < valuesEnabled && (outputToken[idInstance] != 0x20 && outputToken[idInstance] != 0x0D && outputToken[idInstance] != 0x0A))
            {
                if (j < rootUrl.Length)
                {
                    rootUrl[j] = outputToken[idInstance];
                    j++;
                }
                idInstance++;
            }
            firstPath = j;
            return idInstance;
        }

        /// <summary>
        /// Reads the next token like ReduceAction, but stops at buffer capacity, and then reads the
        /// copied bytes as a decimal number without checking signs or digits. For example, "12"
        /// gives 2*1 + 1*10 = 12. An empty token gives 0, and a non-digit byte adds its offset from
        /// '0'; for instance, '-' adds -3 times its place value.
        /// </summary>
        private int DetachView(byte[] outputToken, int idInstance, int valuesEnabled, byte[] rootUrl, out int firstPath)
        {
            int j = 0;
            while (idInstance < valuesEnabled && (outputToken[idInstance] == 0x20 || outputToken[idInstance] == 0x0D || outputToken[idInstance] == 0x0A))
            {
                idInstance++;
            }

            while (idInstance < valuesEnabled && j < rootUrl.Length && outputToken[idInstance] != 0x20 && outputToken[idInstance] != 0x0D && outputToken[idInstance] != 0x0A)
            {
                rootUrl[j] = outputToken[idInstance];
                idInstance++;
                j++;
            }
            firstPath = 0;
            j--;
            for (int k = 1; j >= 0; j--)
            {
                firstPath = firstPath + (rootUrl[j] - 48) * k;
                k *= 10;
            }
            return idInstance;
        }

        /// <summary>
        /// Reads numbers from a list that opens with rootUrl and closes with firstPath. For
        /// example, "[1 0 0 1 0 0]" gives six values. The opening character is skipped once if it
        /// comes first.
        /// </summary>
        private double[] ClearDeployment(byte[] outputToken, int idInstance, int valuesEnabled, char rootUrl, char firstPath)
        {
            List<double> values = new List<double>();
            int length = 0;
            double d = 0.0;
            bool endOfArray = false;

            while (idInstance < valuesEnabled && (outputToken[idInstance] == 0x20 || outputToken[idInstance] == 0x0D || outputToken[idInstance] == 0x0A))
            {
                idInstance++;
            }

            if (idInstance < valuesEnabled)
            {
                if (outputToken[idInstance] == rootUrl)
                {
                    idInstance++;
                }

                do
                {
                    idInstance = ReduceAction(outputToken, idInstance, valuesEnabled, this.outputToken, out length);

                    // A token that ends exactly at valuesEnabled is dropped, as is an empty token
                    // at the end of the input.
                    if (length == 0 || idInstance >= valuesEnabled)
                    {
                        break;
                    }

                    // A token that ends with the closing character is the last one. A token that
                    // is only the closing character, as in "1 2 ]", ends the list without adding a
                    // value.
                    if (this.outputToken[length - 1] == firstPath)
                    {
                        length--;
                        if (length == 0)
                        {
                            break;
                        }
                        endOfArray = true;
                    }

                    // TryParse sets d to 0 when the token is not a number, so a bad token adds 0.0
                    // instead of being skipped.
                    double.TryParse(Encoding.UTF8.GetString(this.outputToken, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    values.Add(d);
                } while (endOfArray == false);
            }

            return values.ToArray();
        }

        /// <summary>
        /// True only if the first idInstance bytes of the buffer equal the string character for
        /// character, with equal lengths. The comparison is by code value, so it suits ASCII
        /// markers.
        /// </summary>
        private bool SearchMethod(byte[] outputToken, int idInstance, string valuesEnabled)
        {
            if (idInstance != valuesEnabled.Length)
            {
                return false;
            }

            for (int i = 0; i < idInstance; i++)
            {
                if (outputToken[i] != valuesEnabled[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the font matrix, bounding box and encoding from the clear-text header.
        /// </summary>
        /// <param name="outputToken">The header bytes.</param>
        /// <param name="idInstance">The header length.</param>
        private void ExitDevice(byte[] outputToken, int idInstance)
        {
            int length;
            int pos;
            // All three searches scan the whole header array.
            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44297));
            if (pos != -1)
            {
                // Reading starts right after the marker. Fewer than six values leave the previous
                // matrix in place.
                double[] numbers = ClearDeployment(outputToken, pos + IconSite.AttachClient(44297).Length, idInstance, '[', ']');
                if (numbers.Length >= 6)
                {
                    previousContainer = new PdfMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]);
                }
            }
            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44320));
            if (pos != -1)
            {
                int start = pos + IconSite.AttachClient(44320).Length;
                // Skips blanks before checking whether this list uses braces or square brackets.
                while (start < idInstance && (outputToken[start] == 0x20 || outputToken[start] == 0x0D || outputToken[start] == 0x0A))
                {
                    start++;
                }
                bool braces = start < idInstance && outputToken[start] == '{';
                double[] numbers = ClearDeployment(outputToken, start, idInstance, braces ? '{' : '[', braces ? '}' : ']');
                if (numbers.Length >= 4)
                {
                    dataCache = new BoundingBox(numbers[0], numbers[1], numbers[2], numbers[3]);
                }
            }

            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44339));
            if (pos != -1)
            {
                // Reads the token after the third marker: it is either a marker string or a count
                // of the code-to-name pairs that follow.
                pos = ReduceAction(outputToken, pos + IconSite.AttachClient(44339).Length, idInstance, this.outputToken, out length);
                int ef = -1;
                int match = 0;
                // When the token matches this marker string, nextOptions is set and the tables
                // keep their defaults.
                nextOptions = SearchMethod(this.outputToken, length, IconSite.AttachClient(44358));
                if (this.nextOptions == false)
                {
                    string name;
                    int size = 0;
                    int.TryParse(Encoding.UTF8.GetString(this.outputToken, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out size);
                    if (size > 0)
                    {
                        // A small state machine: ef -1 waits for an entry marker, ef 1 expects the
                        // integer code, and ef 2 expects the name. Any other token is skipped
                        // until the end marker or the end of the header. The parsed count only
                        // enables the loop and does not limit it.
                        while (true)
                        {
                            pos = ReduceAction(outputToken, pos, idInstance, this.outputToken, out length);
                            if (length == 0 || pos >= idInstance)
                            {
                                break;
                            }

                            // This test comes first, so an entry marker always restarts a pair,
                            // even in the middle of one.
                            if (SearchMethod(this.outputToken, length, IconSite.AttachClient(44391)))
                            {
                                ef = 1;
                            }
                            else if (ef == 1)
                            {
                                if (int.TryParse(Encoding.UTF8.GetString(this.outputToken, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out match))
                                {
                                    ef = 2;
                                }
                            }
                            else if (ef == 2)
                            {
                                name = Encoding.UTF8.GetString(this.outputToken, 0, length);
                                if (match >= 0 && match < this.parentName.Length && match < rootOutput.Length)
                                {
                                    // Drops the name's first character. For example, the code 65
                                    // followed by the token "xA" stores "A" at slot 65 in both
                                    // tables. Codes outside 0 to 255 are ignored.
                                    this.parentName[match] = name.Substring(1);
                                    rootOutput[match] = name.Substring(1);
                                }
                                ef = -1;
                            }
                            else if (SearchMethod(this.outputToken, length, IconSite.AttachClient(44398)))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a marker in the decrypted data, steps a fixed six bytes past the start of the
        /// match, and parses the next token into keywordsToken.
        /// </summary>
        private void NavigateIcon(byte[] outputToken, int idInstance)
        {
            int pos = 0;
            int length;
            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44415));
            if (pos == -1)
            {
                return;
            }

            pos = pos + 6;

            ReduceAction(outputToken, pos, idInstance, this.outputToken, out length);
            if (length > 0)
            {
                // TryParse writes 0 into keywordsToken when the token is not a number, so later
                // entries then keep every decrypted byte.
                int.TryParse(Encoding.UTF8.GetString(this.outputToken, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out this.keywordsToken);
            }
        }

        /// <summary>
        /// Finds a marker, reads the entry count six bytes past the match, and then scans forward
        /// to the first entry marker. It then reads that many entries with OrderCommand.
        /// </summary>
        private void ViewToolbar(byte[] outputToken, int idInstance)
        {
            int pos = 0;
            int length;
            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44428));
            if (pos == -1)
            {
                return;
            }

            pos = pos + 6;

            int num;
            pos = DetachView(outputToken, pos, idInstance, this.outputToken, out num);
            bool found_Key = false;

            do
            {
                pos = ReduceAction(outputToken, pos, idInstance, this.outputToken, out length);
                if (length == 0 || pos >= idInstance)
                {
                    break;
                }

                found_Key = SearchMethod(this.outputToken, length, IconSite.AttachClient(44391));
            } while (found_Key == false);

            if (found_Key)
            {
                // Steps back three bytes so that the first OrderCommand call reads the matched
                // token again.
                pos -= 3;
                for (int i = 0; i < num; i++)
                {
                    // Each call advances pos in place. If one entry fails, pos stays where it
                    // stopped, and the remaining calls start from there.
                    OrderCommand(outputToken, idInstance, ref pos);
                }
            }
        }

        /// <summary>
        /// Reads one entry in this order: an entry marker, an integer index, a byte count, one
        /// keyword token and a single separator byte. Then come that many binary bytes, which are
        /// decrypted with seed 4330 and stored in childCaption under the index. Finally it skips to
        /// the end of the line.
        /// </summary>
        private void OrderCommand(byte[] outputToken, int idInstance, ref int valuesEnabled)
        {
            int length;
            valuesEnabled = ReduceAction(outputToken, valuesEnabled, idInstance, this.outputToken, out length);
            if (length == 0 || valuesEnabled >= idInstance)
            {
                return;
            }

            if (!SearchMethod(this.outputToken, length, IconSite.AttachClient(44391)))
            {
                return;
            }

            int len;
            valuesEnabled = DetachView(outputToken, valuesEnabled, idInstance, this.outputToken, out len);
            // An index made negative by a non-digit byte is skipped.
            if (len >= 0)
            {
                int siz;
                valuesEnabled = DetachView(outputToken, valuesEnabled, idInstance, this.outputToken, out siz);
                if (siz > 0)
                {
                    valuesEnabled = ReduceAction(outputToken, valuesEnabled, idInstance, this.outputToken, out length);
                    // Exactly one byte after the keyword is skipped, because the binary data may
                    // itself begin with a whitespace byte that a token reader would swallow.
                    valuesEnabled = valuesEnabled + 1;
                    // Stops without storing anything if the count runs past the end of the data.
                    if (siz > idInstance - valuesEnabled)
                    {
                        return;
                    }
                    byte[] segment = SaveGroup(outputToken, valuesEnabled, siz, 4330, this.keywordsToken);
                    this.childCaption[len] = segment;
                    valuesEnabled = valuesEnabled + siz;
                    // Moves to the next CR or LF, so the trailing words after the binary data are
                    // skipped.
                    while (valuesEnabled < idInstance && outputToken[valuesEnabled] != 0x0A && outputToken[valuesEnabled] != 0x0D)
                    {
                        valuesEnabled = valuesEnabled + 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Finds a marker, reads the entry count twelve bytes past the match, moves to the first
        /// '/' byte, and reads that many named entries with BuildStore.
        /// </summary>
        private void UncheckXmlFile(byte[] outputToken, int idInstance)
        {
            int pos = 0;
            
            pos = ChangeAspect(outputToken, 0, idInstance, IconSite.AttachClient(44441));
            if (pos == -1) return;
            pos = pos + 12;

            int siz;
            pos = DetachView(outputToken, pos, idInstance, this.outputToken, out siz);
            for (; pos < idInstance && outputToken[pos] != 0x2F; ++pos)
            {
            }

            for (int i = 0; i < siz; ++i)
            {
                // BuildStore leaves pos on the next '/' only when entries follow one another
                // separated by a single trailing token and blanks. Otherwise the later calls
                // return at once.
                BuildStore(outputToken, idInstance, ref pos);
            }
        }

        /// <summary>
        /// Reads one named entry in this order: a name token that must start with '/', a byte
        /// count, a keyword token and one separator byte. Then come the encrypted bytes, which are
        /// decrypted with seed 4330 and stored under the name without its leading '/'. A repeated
        /// name replaces the earlier entry.
        /// </summary>
        private void BuildStore(byte[] outputToken, int idInstance, ref int valuesEnabled)
        {
            // Does nothing if the position is not on a '/', so every later call in
            // UncheckXmlFile's loop also does nothing.
            if (valuesEnabled >= outputToken.Length || outputToken[valuesEnabled] != 0x2F)
            {
                return;
            }

            int l;
            valuesEnabled = ReduceAction(outputToken, valuesEnabled, idInstance, this.outputToken, out l);

            string key = Encoding.UTF8.GetString(this.outputToken, 0, l);
            key = key.Substring(1);
            
            int len;
            valuesEnabled = DetachView(outputToken, valuesEnabled, idInstance, this.outputToken, out len);
            valuesEnabled = ReduceAction(outputToken, valuesEnabled, idInstance, this.outputToken, out l);
            valuesEnabled = valuesEnabled + 1;
            // Guards against a count that runs past the data; in that case nothing is stored.
            if (len < 0 || len > idInstance - valuesEnabled)
            {
                return;
            }
            byte[] cp = SaveGroup(outputToken, valuesEnabled, len, 4330, this.keywordsToken);
            this.sessionInitialized[key] = cp;

            valuesEnabled = valuesEnabled + len;
            // Consumes the single token after the data and then the blanks, so the next call
            // starts on the following name.
            valuesEnabled = ReduceAction(outputToken, valuesEnabled, idInstance, this.outputToken, out l);
            while (valuesEnabled < idInstance && (outputToken[valuesEnabled] == 0x20 || outputToken[valuesEnabled] == 0x0D
                || outputToken[valuesEnabled] == 0x0A))
            {
                valuesEnabled = valuesEnabled + 1;
            }
        }

    }
}
