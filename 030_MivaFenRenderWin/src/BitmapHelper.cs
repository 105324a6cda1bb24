/*
 * Loads a font program from a stream that holds a readable header followed by an encrypted body,
 * and turns it into lookup tables that the base MenuStack class and callers use to fetch glyph
 * data by code, index or name. FreeView drives the whole load: HideContext copies the readable
 * part up to a closing marker, OrderToolbox reads the rest, and ReplaceAction decrypts it.
 * DisconnectPage, SplitConfig, RegisterBitmap and AttachComponent then scan the two buffers with
 * the ExitMenuItem search and the CloseStub and AllocateMenuItem tokenizers. The results land in
 * shared fields: a matrix, a bounding box, two 256-entry code-to-name tables, an index-keyed and a
 * name-keyed dictionary of decrypted byte strings, and one encoding record. The constructor must
 * build the name tables first because parsing overwrites single entries in them, and the lookup
 * methods return null until FreeView has run.
 */
namespace MivaFen.Render.Win
{
    using global::System;
    using global::System.IO;
    using global::System.Text;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Drawing.Drawing2D;
    using global::System.Drawing.Text;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics;

    /// <summary>
    /// Holds the parse state for one font. Nothing here clears lastLine or lastWrapper, so a second
    /// FreeView call on the same instance adds to or overwrites the entries left by the first.
    /// </summary>
    internal class BitmapHelper:MenuStack
    {
        /// <summary>
        /// Set by DisconnectPage: true when the token after the RebuildWindow(17780) marker equals
        /// the RebuildWindow(17799) text. In that case the per-code name entries are not read, and
        /// the default tables stay as built. Exposed through RemoveStub.
        /// </summary>
        private Boolean valuesEnabled;
        /// <summary>
        /// Six-number matrix read from the readable part by DisconnectPage. FreeView derives
        /// idEnabled from its M11. It starts as a default PdfMatrix, so FreeView still has a value
        /// when the marker is absent or has fewer than six numbers.
        /// </summary>
        private PdfMatrix lastFilter;
        /// <summary>
        /// Scratch buffer of 1024 bytes that every CloseStub and AllocateMenuItem call writes its
        /// token into. A longer token is cut to 1024 bytes but still skipped in full. Its contents
        /// hold only until the next tokenizer call, so callers decode them straight away.
        /// </summary>
        private Byte[] firstName;
        /// <summary>
        /// Code-to-name table read by SaveVector. It starts with the same defaults as currentColor,
        /// and DisconnectPage writes the same names into both.
        /// </summary>
        private String[] keywordsEnabled;
        /// <summary>
        /// Code-to-name table, one slot per byte value, returned by HideSelection.
        /// </summary>
        private String[] currentColor;
        /// <summary>
        /// Number of leading decrypted bytes that ReplaceAction drops for each entry stored in
        /// lastLine and lastWrapper. It is 4 unless SplitConfig finds its marker.
        /// </summary>
        private Int32 colorList;
        /// <summary>
        /// Bad-character skip table used by ExitMenuItem, one slot per byte value, rebuilt on every
        /// search.
        /// </summary>
        private Int32[] filterCollection;
        /// <summary>
        /// Decrypted byte strings keyed by the integer index that DisableControl reads; looked up
        /// by FindWindow.
        /// </summary>
        private Dictionary<Int32, Byte[]> lastLine;
        /// <summary>
        /// Decrypted byte strings keyed by name without the leading '/', filled by CopyDomain and
        /// read by AddTemplate and SaveVector. Its entry count becomes RebuildSolution.
        /// </summary>
        private Dictionary<String, Byte[]> lastWrapper;
        /// <summary>
        /// Single-entry encoding record array set by FreeView and returned by DisconnectSolution;
        /// null before FreeView.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] currentCaption;

        /// <summary>
        /// Sets the defaults that parsing may later replace: a default matrix, a skip count of 4
        /// and empty dictionaries. It then builds both name tables, which DisconnectPage needs in
        /// place before it writes single entries into them.
        /// </summary>
        internal BitmapHelper()
            : base()
        {
            lastFilter = new PdfMatrix();
            firstName = new byte[1024];
            filterCollection = new int[256];
            colorList = 4;
            lastLine = new Dictionary<int, byte[]>();
            lastWrapper = new Dictionary<string, byte[]>();
            propStoreCollection = ProjectOptions.querySet;

            RebuildFile();
            CloneRegistry();
        }

        internal bool RemoveStub
        {
            // Always false before FreeView; otherwise the result DisconnectPage stored in
            // valuesEnabled.
            get
            {
                return valuesEnabled;
            }
        }
        internal override string[] HideSelection
        {
            // Returns the live array, so changes a caller makes show up in later lookups on this
            // instance.
            get
            {
                return currentColor;
            }
        }
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DisconnectSolution
        {
            // Null until FreeView has built the encoding record.
            get
            {
                return currentCaption;
            }
        }

        /// <summary>
        /// Reads up to 24 bytes from the stream's current position and checks whether either of two
        /// marker texts appears anywhere in them once decoded as UTF-8. The stream stays advanced
        /// by the bytes read. If the read returns fewer than 24 bytes, the rest of the buffer stays
        /// zero.
        /// </summary>
        internal static Boolean ClearFile(Stream firstName)
        {
            Byte[] querySet = new byte[24];
            firstName.Read(querySet, 0, querySet.Length);

            String addressDisposed = UTF8Encoding.UTF8.GetString(querySet, 0, querySet.Length);

            // Returns true if either marker is found; the second lookup runs only when the first
            // fails.
            if (addressDisposed.IndexOf(BitmapSettings.RebuildWindow(17658))==-1)
            {
                if (addressDisposed.IndexOf(BitmapSettings.RebuildWindow(17679))==-1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the default currentColor table. Every slot first gets the RebuildWindow(3401)
        /// text. Codes 32 to 126 and a scattered set between 161 and 251 then get their own
        /// entries. Codes left out here, such as 127 to 160, 176 and 252 to 255, keep the shared
        /// default.
        /// </summary>
        private void RebuildFile()
        {
            currentColor = new string[256];
            // Filling every slot first means no lookup through this table ever meets a null before
            // DisconnectPage runs.
            for (int i = 0; i < currentColor.Length; i++)
            {
                currentColor[i] = BitmapSettings.RebuildWindow(3401);
            }
            currentColor[32] = BitmapSettings.RebuildWindow(3416);
            currentColor[33] = BitmapSettings.RebuildWindow(3427);
            currentColor[34] = BitmapSettings.RebuildWindow(3440);
            currentColor[35] = BitmapSettings.RebuildWindow(3457);
            currentColor[36] = BitmapSettings.RebuildWindow(3478);
            currentColor[37] = BitmapSettings.RebuildWindow(3491);
            currentColor[38] = BitmapSettings.RebuildWindow(3506);
            currentColor[39] = BitmapSettings.RebuildWindow(3525);
            currentColor[40] = BitmapSettings.RebuildWindow(3546);
            currentColor[41] = BitmapSettings.RebuildWindow(3565);
            currentColor[42] = BitmapSettings.RebuildWindow(3586);
            currentColor[43] = BitmapSettings.RebuildWindow(3603);
            currentColor[44] = BitmapSettings.RebuildWindow(3612);
            currentColor[45] = BitmapSettings.RebuildWindow(3623);
            currentColor[46] = BitmapSettings.RebuildWindow(3636);
            currentColor[47] = BitmapSettings.RebuildWindow(3649);
            currentColor[48] = BitmapSettings.RebuildWindow(3660);
            currentColor[49] = BitmapSettings.RebuildWindow(3669);
            currentColor[50] = BitmapSettings.RebuildWindow(3676);
            currentColor[51] = BitmapSettings.RebuildWindow(3683);
            currentColor[52] = BitmapSettings.RebuildWindow(3694);
            currentColor[53] = BitmapSettings.RebuildWindow(3703);
            currentColor[54] = BitmapSettings.RebuildWindow(3712);
            currentColor[55] = BitmapSettings.RebuildWindow(3719);
            currentColor[56] = BitmapSettings.RebuildWindow(3730);
            currentColor[57] = BitmapSettings.RebuildWindow(3741);
            currentColor[58] = BitmapSettings.RebuildWindow(3750);
            currentColor[59] = BitmapSettings.RebuildWindow(3761);
            currentColor[60] = BitmapSettings.RebuildWindow(3780);
            currentColor[61] = BitmapSettings.RebuildWindow(3789);
            currentColor[62] = BitmapSettings.RebuildWindow(3800);
            currentColor[63] = BitmapSettings.RebuildWindow(3815);
            currentColor[64] = BitmapSettings.RebuildWindow(3832);
            currentColor[65] = BitmapSettings.RebuildWindow(3837);
            currentColor[66] = BitmapSettings.RebuildWindow(3840);
            currentColor[67] = BitmapSettings.RebuildWindow(3843);
            currentColor[68] = BitmapSettings.RebuildWindow(3846);
            currentColor[69] = BitmapSettings.RebuildWindow(3849);
            currentColor[70] = BitmapSettings.RebuildWindow(3852);
            currentColor[71] = BitmapSettings.RebuildWindow(3855);
            currentColor[72] = BitmapSettings.RebuildWindow(3858);
            currentColor[73] = BitmapSettings.RebuildWindow(3861);
            currentColor[74] = BitmapSettings.RebuildWindow(3864);
            currentColor[75] = BitmapSettings.RebuildWindow(3867);
            currentColor[76] = BitmapSettings.RebuildWindow(3870);
            currentColor[77] = BitmapSettings.RebuildWindow(3873);
            currentColor[78] = BitmapSettings.RebuildWindow(3876);
            currentColor[79] = BitmapSettings.RebuildWindow(3879);
            currentColor[80] = BitmapSettings.RebuildWindow(3882);
            currentColor[81] = BitmapSettings.RebuildWindow(3885);
            currentColor[82] = BitmapSettings.RebuildWindow(3888);
            currentColor[83] = BitmapSettings.RebuildWindow(3891);
            currentColor[84] = BitmapSettings.RebuildWindow(3894);
            currentColor[85] = BitmapSettings.RebuildWindow(3897);
            currentColor[86] = BitmapSettings.RebuildWindow(3900);
            currentColor[87] = BitmapSettings.RebuildWindow(3903);
            currentColor[88] = BitmapSettings.RebuildWindow(3346);
            currentColor[89] = BitmapSettings.RebuildWindow(3906);
            currentColor[90] = BitmapSettings.RebuildWindow(3909);
            currentColor[91] = BitmapSettings.RebuildWindow(3912);
            currentColor[92] = BitmapSettings.RebuildWindow(3935);
            currentColor[93] = BitmapSettings.RebuildWindow(3954);
            currentColor[94] = BitmapSettings.RebuildWindow(3979);
            currentColor[95] = BitmapSettings.RebuildWindow(4002);
            currentColor[96] = BitmapSettings.RebuildWindow(4023);
            currentColor[97] = BitmapSettings.RebuildWindow(4042);
            currentColor[98] = BitmapSettings.RebuildWindow(4045);
            currentColor[99] = BitmapSettings.RebuildWindow(3355);
            currentColor[100] = BitmapSettings.RebuildWindow(2144);
            currentColor[101] = BitmapSettings.RebuildWindow(4048);
            currentColor[102] = BitmapSettings.RebuildWindow(4051);
            currentColor[103] = BitmapSettings.RebuildWindow(2542);
            currentColor[104] = BitmapSettings.RebuildWindow(3364);
            currentColor[105] = BitmapSettings.RebuildWindow(4054);
            currentColor[106] = BitmapSettings.RebuildWindow(4057);
            currentColor[107] = BitmapSettings.RebuildWindow(4060);
            currentColor[108] = BitmapSettings.RebuildWindow(3352);
            currentColor[109] = BitmapSettings.RebuildWindow(3349);
            currentColor[110] = BitmapSettings.RebuildWindow(4063);
            currentColor[111] = BitmapSettings.RebuildWindow(4066);
            currentColor[112] = BitmapSettings.RebuildWindow(4069);
            currentColor[113] = BitmapSettings.RebuildWindow(4072);
            currentColor[114] = BitmapSettings.RebuildWindow(4075);
            currentColor[115] = BitmapSettings.RebuildWindow(4078);
            currentColor[116] = BitmapSettings.RebuildWindow(4081);
            currentColor[117] = BitmapSettings.RebuildWindow(4084);
            currentColor[118] = BitmapSettings.RebuildWindow(3358);
            currentColor[119] = BitmapSettings.RebuildWindow(4087);
            currentColor[120] = BitmapSettings.RebuildWindow(4090);
            currentColor[121] = BitmapSettings.RebuildWindow(3361);
            currentColor[122] = BitmapSettings.RebuildWindow(4093);
            currentColor[123] = BitmapSettings.RebuildWindow(4096);
            currentColor[124] = BitmapSettings.RebuildWindow(4115);
            currentColor[125] = BitmapSettings.RebuildWindow(4122);
            currentColor[126] = BitmapSettings.RebuildWindow(4143);
            currentColor[161] = BitmapSettings.RebuildWindow(4164);
            currentColor[162] = BitmapSettings.RebuildWindow(4185);
            currentColor[163] = BitmapSettings.RebuildWindow(4194);
            currentColor[164] = BitmapSettings.RebuildWindow(4211);
            currentColor[165] = BitmapSettings.RebuildWindow(4228);
            currentColor[166] = BitmapSettings.RebuildWindow(4235);
            currentColor[167] = BitmapSettings.RebuildWindow(4248);
            currentColor[168] = BitmapSettings.RebuildWindow(17708);
            currentColor[169] = BitmapSettings.RebuildWindow(4280);
            currentColor[170] = BitmapSettings.RebuildWindow(4303);
            currentColor[171] = BitmapSettings.RebuildWindow(4328);
            currentColor[172] = BitmapSettings.RebuildWindow(4355);
            currentColor[173] = BitmapSettings.RebuildWindow(4382);
            currentColor[174] = BitmapSettings.RebuildWindow(4411);
            currentColor[175] = BitmapSettings.RebuildWindow(4416);
            currentColor[177] = BitmapSettings.RebuildWindow(4421);
            currentColor[178] = BitmapSettings.RebuildWindow(4434);
            currentColor[179] = BitmapSettings.RebuildWindow(4447);
            currentColor[180] = BitmapSettings.RebuildWindow(4466);
            currentColor[182] = BitmapSettings.RebuildWindow(4495);
            currentColor[183] = BitmapSettings.RebuildWindow(4514);
            currentColor[184] = BitmapSettings.RebuildWindow(4527);
            currentColor[185] = BitmapSettings.RebuildWindow(4556);
            currentColor[186] = BitmapSettings.RebuildWindow(4581);
            currentColor[187] = BitmapSettings.RebuildWindow(4608);
            currentColor[188] = BitmapSettings.RebuildWindow(4637);
            currentColor[189] = BitmapSettings.RebuildWindow(4654);
            currentColor[191] = BitmapSettings.RebuildWindow(4677);
            currentColor[193] = BitmapSettings.RebuildWindow(4702);
            currentColor[194] = BitmapSettings.RebuildWindow(4713);
            currentColor[195] = BitmapSettings.RebuildWindow(4724);
            currentColor[196] = BitmapSettings.RebuildWindow(4745);
            currentColor[197] = BitmapSettings.RebuildWindow(4756);
            currentColor[198] = BitmapSettings.RebuildWindow(4769);
            currentColor[199] = BitmapSettings.RebuildWindow(4780);
            currentColor[200] = BitmapSettings.RebuildWindow(4799);
            currentColor[202] = BitmapSettings.RebuildWindow(4816);
            currentColor[203] = BitmapSettings.RebuildWindow(4825);
            currentColor[205] = BitmapSettings.RebuildWindow(4840);
            currentColor[206] = BitmapSettings.RebuildWindow(4865);
            currentColor[207] = BitmapSettings.RebuildWindow(4878);
            currentColor[208] = BitmapSettings.RebuildWindow(4889);
            currentColor[225] = BitmapSettings.RebuildWindow(4902);
            currentColor[227] = BitmapSettings.RebuildWindow(4907);
            currentColor[232] = BitmapSettings.RebuildWindow(4930);
            currentColor[233] = BitmapSettings.RebuildWindow(4943);
            currentColor[234] = BitmapSettings.RebuildWindow(4956);
            currentColor[235] = BitmapSettings.RebuildWindow(4961);
            currentColor[241] = BitmapSettings.RebuildWindow(4986);
            currentColor[245] = BitmapSettings.RebuildWindow(4991);
            currentColor[248] = BitmapSettings.RebuildWindow(5008);
            currentColor[249] = BitmapSettings.RebuildWindow(5021);
            currentColor[250] = BitmapSettings.RebuildWindow(5034);
            currentColor[251] = BitmapSettings.RebuildWindow(5039);
        }
        /// <summary>
        /// Builds keywordsEnabled with exactly the same entries as currentColor, as a separate
        /// array. DisconnectPage writes the same value into both, so they stay equal unless a
        /// caller changes the array returned by HideSelection.
        /// </summary>
        private void CloneRegistry()
        {
            keywordsEnabled = new string[256];
            for (int i = 0; i < keywordsEnabled.Length; i++)
            {
                keywordsEnabled[i] = BitmapSettings.RebuildWindow(3401);
            }
            keywordsEnabled[32] = BitmapSettings.RebuildWindow(3416);
            keywordsEnabled[33] = BitmapSettings.RebuildWindow(3427);
            keywordsEnabled[34] = BitmapSettings.RebuildWindow(3440);
            keywordsEnabled[35] = BitmapSettings.RebuildWindow(3457);
            keywordsEnabled[36] = BitmapSettings.RebuildWindow(3478);
            keywordsEnabled[37] = BitmapSettings.RebuildWindow(3491);
            keywordsEnabled[38] = BitmapSettings.RebuildWindow(3506);
            keywordsEnabled[39] = BitmapSettings.RebuildWindow(3525);
            keywordsEnabled[40] = BitmapSettings.RebuildWindow(3546);
            keywordsEnabled[41] = BitmapSettings.RebuildWindow(3565);
            keywordsEnabled[42] = BitmapSettings.RebuildWindow(3586);
            keywordsEnabled[43] = BitmapSettings.RebuildWindow(3603);
            keywordsEnabled[44] = BitmapSettings.RebuildWindow(3612);
            keywordsEnabled[45] = BitmapSettings.RebuildWindow(3623);
            keywordsEnabled[46] = BitmapSettings.RebuildWindow(3636);
            keywordsEnabled[47] = BitmapSettings.RebuildWindow(3649);
            keywordsEnabled[48] = BitmapSettings.RebuildWindow(3660);
            keywordsEnabled[49] = BitmapSettings.RebuildWindow(3669);
            keywordsEnabled[50] = BitmapSettings.RebuildWindow(3676);
            keywordsEnabled[51] = BitmapSettings.RebuildWindow(3683);
            keywordsEnabled[52] = BitmapSettings.RebuildWindow(3694);
            keywordsEnabled[53] = BitmapSettings.RebuildWindow(3703);
            keywordsEnabled[54] = BitmapSettings.RebuildWindow(3712);
            keywordsEnabled[55] = BitmapSettings.RebuildWindow(3719);
            keywordsEnabled[56] = BitmapSettings.RebuildWindow(3730);
            keywordsEnabled[57] = BitmapSettings.RebuildWindow(3741);
            keywordsEnabled[58] = BitmapSettings.RebuildWindow(3750);
            keywordsEnabled[59] = BitmapSettings.RebuildWindow(3761);
            keywordsEnabled[60] = BitmapSettings.RebuildWindow(3780);
            keywordsEnabled[61] = BitmapSettings.RebuildWindow(3789);
            keywordsEnabled[62] = BitmapSettings.RebuildWindow(3800);
            keywordsEnabled[63] = BitmapSettings.RebuildWindow(3815);
            keywordsEnabled[64] = BitmapSettings.RebuildWindow(3832);
            keywordsEnabled[65] = BitmapSettings.RebuildWindow(3837);
            keywordsEnabled[66] = BitmapSettings.RebuildWindow(3840);
            keywordsEnabled[67] = BitmapSettings.RebuildWindow(3843);
            keywordsEnabled[68] = BitmapSettings.RebuildWindow(3846);
            keywordsEnabled[69] = BitmapSettings.RebuildWindow(3849);
            keywordsEnabled[70] = BitmapSettings.RebuildWindow(3852);
            keywordsEnabled[71] = BitmapSettings.RebuildWindow(3855);
            keywordsEnabled[72] = BitmapSettings.RebuildWindow(3858);
            keywordsEnabled[73] = BitmapSettings.RebuildWindow(3861);
            keywordsEnabled[74] = BitmapSettings.RebuildWindow(3864);
            keywordsEnabled[75] = BitmapSettings.RebuildWindow(3867);
            keywordsEnabled[76] = BitmapSettings.RebuildWindow(3870);
            keywordsEnabled[77] = BitmapSettings.RebuildWindow(3873);
            keywordsEnabled[78] = BitmapSettings.RebuildWindow(3876);
            keywordsEnabled[79] = BitmapSettings.RebuildWindow(3879);
            keywordsEnabled[80] = BitmapSettings.RebuildWindow(3882);
            keywordsEnabled[81] = BitmapSettings.RebuildWindow(3885);
            keywordsEnabled[82] = BitmapSettings.RebuildWindow(3888);
            keywordsEnabled[83] = BitmapSettings.RebuildWindow(3891);
            keywordsEnabled[84] = BitmapSettings.RebuildWindow(3894);
            keywordsEnabled[85] = BitmapSettings.RebuildWindow(3897);
            keywordsEnabled[86] = BitmapSettings.RebuildWindow(3900);
            keywordsEnabled[87] = BitmapSettings.RebuildWindow(3903);
            keywordsEnabled[88] = BitmapSettings.RebuildWindow(3346);
            keywordsEnabled[89] = BitmapSettings.RebuildWindow(3906);
            keywordsEnabled[90] = BitmapSettings.RebuildWindow(3909);
            keywordsEnabled[91] = BitmapSettings.RebuildWindow(3912);
            keywordsEnabled[92] = BitmapSettings.RebuildWindow(3935);
            keywordsEnabled[93] = BitmapSettings.RebuildWindow(3954);
            keywordsEnabled[94] = BitmapSettings.RebuildWindow(3979);
            keywordsEnabled[95] = BitmapSettings.RebuildWindow(4002);
            keywordsEnabled[96] = BitmapSettings.RebuildWindow(4023);
            keywordsEnabled[97] = BitmapSettings.RebuildWindow(4042);
            keywordsEnabled[98] = BitmapSettings.RebuildWindow(4045);
            keywordsEnabled[99] = BitmapSettings.RebuildWindow(3355);
            keywordsEnabled[100] = BitmapSettings.RebuildWindow(2144);
            keywordsEnabled[101] = BitmapSettings.RebuildWindow(4048);
            keywordsEnabled[102] = BitmapSettings.RebuildWindow(4051);
            keywordsEnabled[103] = BitmapSettings.RebuildWindow(2542);
            keywordsEnabled[104] = BitmapSettings.RebuildWindow(3364);
            keywordsEnabled[105] = BitmapSettings.RebuildWindow(4054);
            keywordsEnabled[106] = BitmapSettings.RebuildWindow(4057);
            keywordsEnabled[107] = BitmapSettings.RebuildWindow(4060);
            keywordsEnabled[108] = BitmapSettings.RebuildWindow(3352);
            keywordsEnabled[109] = BitmapSettings.RebuildWindow(3349);
            keywordsEnabled[110] = BitmapSettings.RebuildWindow(4063);
            keywordsEnabled[111] = BitmapSettings.RebuildWindow(4066);
            keywordsEnabled[112] = BitmapSettings.RebuildWindow(4069);
            keywordsEnabled[113] = BitmapSettings.RebuildWindow(4072);
            keywordsEnabled[114] = BitmapSettings.RebuildWindow(4075);
            keywordsEnabled[115] = BitmapSettings.RebuildWindow(4078);
            keywordsEnabled[116] = BitmapSettings.RebuildWindow(4081);
            keywordsEnabled[117] = BitmapSettings.RebuildWindow(4084);
            keywordsEnabled[118] = BitmapSettings.RebuildWindow(3358);
            keywordsEnabled[119] = BitmapSettings.RebuildWindow(4087);
            keywordsEnabled[120] = BitmapSettings.RebuildWindow(4090);
            keywordsEnabled[121] = BitmapSettings.RebuildWindow(3361);
            keywordsEnabled[122] = BitmapSettings.RebuildWindow(4093);
            keywordsEnabled[123] = BitmapSettings.RebuildWindow(4096);
            keywordsEnabled[124] = BitmapSettings.RebuildWindow(4115);
            keywordsEnabled[125] = BitmapSettings.RebuildWindow(4122);
            keywordsEnabled[126] = BitmapSettings.RebuildWindow(4143);
            keywordsEnabled[161] = BitmapSettings.RebuildWindow(4164);
            keywordsEnabled[162] = BitmapSettings.RebuildWindow(4185);
            keywordsEnabled[163] = BitmapSettings.RebuildWindow(4194);
            keywordsEnabled[164] = BitmapSettings.RebuildWindow(4211);
            keywordsEnabled[165] = BitmapSettings.RebuildWindow(4228);
            keywordsEnabled[166] = BitmapSettings.RebuildWindow(4235);
            keywordsEnabled[167] = BitmapSettings.RebuildWindow(4248);
            keywordsEnabled[168] = BitmapSettings.RebuildWindow(17708);
            keywordsEnabled[169] = BitmapSettings.RebuildWindow(4280);
            keywordsEnabled[170] = BitmapSettings.RebuildWindow(4303);
            keywordsEnabled[171] = BitmapSettings.RebuildWindow(4328);
            keywordsEnabled[172] = BitmapSettings.RebuildWindow(4355);
            keywordsEnabled[173] = BitmapSettings.RebuildWindow(4382);
            keywordsEnabled[174] = BitmapSettings.RebuildWindow(4411);
            keywordsEnabled[175] = BitmapSettings.RebuildWindow(4416);
            keywordsEnabled[177] = BitmapSettings.RebuildWindow(4421);
            keywordsEnabled[178] = BitmapSettings.RebuildWindow(4434);
            keywordsEnabled[179] = BitmapSettings.RebuildWindow(4447);
            keywordsEnabled[180] = BitmapSettings.RebuildWindow(4466);
            keywordsEnabled[182] = BitmapSettings.RebuildWindow(4495);
            keywordsEnabled[183] = BitmapSettings.RebuildWindow(4514);
            keywordsEnabled[184] = BitmapSettings.RebuildWindow(4527);
            keywordsEnabled[185] = BitmapSettings.RebuildWindow(4556);
            keywordsEnabled[186] = BitmapSettings.RebuildWindow(4581);
            keywordsEnabled[187] = BitmapSettings.RebuildWindow(4608);
            keywordsEnabled[188] = BitmapSettings.RebuildWindow(4637);
            keywordsEnabled[189] = BitmapSettings.RebuildWindow(4654);
            keywordsEnabled[191] = BitmapSettings.RebuildWindow(4677);
            keywordsEnabled[193] = BitmapSettings.RebuildWindow(4702);
            keywordsEnabled[194] = BitmapSettings.RebuildWindow(4713);
            keywordsEnabled[195] = BitmapSettings.RebuildWindow(4724);
            keywordsEnabled[196] = BitmapSettings.RebuildWindow(4745);
            keywordsEnabled[197] = BitmapSettings.RebuildWindow(4756);
            keywordsEnabled[198] = BitmapSettings.RebuildWindow(4769);
            keywordsEnabled[199] = BitmapSettings.RebuildWindow(4780);
            keywordsEnabled[200] = BitmapSettings.RebuildWindow(4799);
            keywordsEnabled[202] = BitmapSettings.RebuildWindow(4816);
            keywordsEnabled[203] = BitmapSettings.RebuildWindow(4825);
            keywordsEnabled[205] = BitmapSettings.RebuildWindow(4840);
            keywordsEnabled[206] = BitmapSettings.RebuildWindow(4865);
            keywordsEnabled[207] = BitmapSettings.RebuildWindow(4878);
            keywordsEnabled[208] = BitmapSettings.RebuildWindow(4889);
            keywordsEnabled[225] = BitmapSettings.RebuildWindow(4902);
            keywordsEnabled[227] = BitmapSettings.RebuildWindow(4907);
            keywordsEnabled[232] = BitmapSettings.RebuildWindow(4930);
            keywordsEnabled[233] = BitmapSettings.RebuildWindow(4943);
            keywordsEnabled[234] = BitmapSettings.RebuildWindow(4956);
            keywordsEnabled[235] = BitmapSettings.RebuildWindow(4961);
            keywordsEnabled[241] = BitmapSettings.RebuildWindow(4986);
            keywordsEnabled[245] = BitmapSettings.RebuildWindow(4991);
            keywordsEnabled[248] = BitmapSettings.RebuildWindow(5008);
            keywordsEnabled[249] = BitmapSettings.RebuildWindow(5021);
            keywordsEnabled[250] = BitmapSettings.RebuildWindow(5034);
            keywordsEnabled[251] = BitmapSettings.RebuildWindow(5039);
        }
        /// <summary>
        /// Maps a code to itself, with no lookup.
        /// </summary>
        internal override Int32 PublishDialog(Int32 firstName)
        {
            return firstName;
        }
        /// <summary>
        /// Creates a new ToolboxSet around this instance on every call and returns whatever its
        /// TestTemplate gives for the code.
        /// </summary>
        protected override GlyphDefinition CleanControl(Int32 firstName, Double querySet)
        {
            ToolboxSet toolboxSet = new ToolboxSet(this);

            return toolboxSet.TestTemplate(firstName);
        }
        /// <summary>
        /// Finds a name by linear search through the base filterList and returns the index of the
        /// first match. A missing name also gives 0, so a miss cannot be told apart from a match at
        /// index 0.
        /// </summary>
        internal override Int32 AttachTeltanex(String firstName)
        {
            Int32 querySet = 0;
            for (Int32 i = 0; i < filterList.Length; i++)
            {
                if (filterList[i] == firstName)
                {
                    querySet = i; break;
                }
            }

            return querySet;
        }

        /// <summary>
        /// Resolves a code in two steps: the base filterList turns it into a name, and lastWrapper
        /// turns the name into decrypted bytes. Returns null for a code outside 0 to 255 or past
        /// the end of filterList, for an empty slot, or for a name with no stored data.
        /// </summary>
        internal Byte[] AddTemplate(Int32 firstName)
        {
            Byte[] querySet = null;

            if (firstName >= 0 && firstName < 256 && firstName < filterList.Length)
            {
                String addressDisposed = filterList[firstName];
                if (addressDisposed != null)
                {
                    // TryGetValue leaves querySet null on a miss, so its result is not needed.
                    Boolean captionToken = lastWrapper.TryGetValue(addressDisposed, out querySet);
                }
            }

            return querySet;
        }
        /// <summary>
        /// Same two-step lookup as AddTemplate, but through keywordsEnabled. Returns null for codes
        /// outside 0 to 255 or names without data.
        /// </summary>
        internal Byte[] SaveVector(Int32 firstName)
        {
            Byte[] querySet = null;

            if (firstName >= 0 && firstName < 256)
            {
                String addressDisposed = keywordsEnabled[firstName];
                if (addressDisposed != null)
                {
                    Boolean captionToken = lastWrapper.TryGetValue(addressDisposed, out querySet);
                }
            }

            return querySet;
        }
        /// <summary>
        /// Returns the decrypted bytes that DisableControl stored under this index, or null if none
        /// were stored.
        /// </summary>
        internal Byte[] FindWindow(Int32 firstName)
        {
            Byte[] querySet = null;
            lastLine.TryGetValue(firstName, out querySet);
            return querySet;
        }

        /// <summary>
        /// Runs the whole load from a stream positioned at the start of the font. It needs a
        /// seekable stream because OrderToolbox moves Position back. Steps: split the readable part
        /// from the rest, decrypt the rest, parse both, then publish the counts and encoding record
        /// that the base class reads.
        /// </summary>
        internal void FreeView(Stream firstName)
        {
            // The readable part may use at most 16384 bytes. HideContext returns the index of the
            // last byte of its closing marker.
            Byte[] querySet = new byte[16384];
            Int32 addressDisposed = HideContext(firstName, querySet);

            // At most 256000 bytes of the remaining data are read; filterPosition is how many
            // actually arrived.
            Byte[] captionToken = new byte[256000];
            Int32 filterPosition = OrderToolbox(firstName, captionToken);

            Int32 propStorePosition = 0;
            // If the remaining data starts with byte 128 followed by 1 or 2, the first six bytes
            // form a segment header and are left out of decryption. Otherwise decryption starts at
            // byte 0.
            if (captionToken[0] == 128)
            {
                if (captionToken[1] == 1 || captionToken[1] == 2)
                {
                    propStorePosition = 6;
                }
            }

            // Decrypts with seed 55665 and drops the first four plain bytes. The result is a new,
            // shorter array, so filterPosition is reset to its length. Example: 1000 bytes read
            // with a six-byte header leave 994 to decrypt and 990 after the drop.
            captionToken = ReplaceAction(captionToken, propStorePosition, filterPosition, 55665, 4);
            filterPosition = captionToken.Length;

            // SplitConfig must run before RegisterBitmap and AttachComponent because it sets
            // colorList, which both pass to ReplaceAction for every entry.
            DisconnectPage(querySet, addressDisposed);
            SplitConfig(captionToken, filterPosition);
            RegisterBitmap(captionToken, filterPosition);
            AttachComponent(captionToken, filterPosition);

            // Reports how many named entries CopyDomain stored.
            RebuildSolution = (Int32)lastWrapper.Count;
            if (lastFilter == null)
            {
                idEnabled = 1000;
            }
            else
            {
                // The reciprocal of the matrix's first entry, rounded half up. Example: M11 =
                // 0.001 gives 1 / 0.001 + 0.5 = 1000.5, stored as 1000.
                idEnabled = (UInt16)((1.0 / lastFilter.M11) + 0.5);
            }

            // Publishes one encoding record, platform 3 with encoding 1 marked as Unicode BMP. It
            // is both the single entry behind DisconnectSolution and the value of keywordsMap.
            currentCaption = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            encRecord.PlatformID = (ushort)3;
            encRecord.EncodingID = (ushort)1;
            encRecord.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.UnicodeBmp;
            currentCaption[0] = encRecord;
            keywordsMap = encRecord;
        }
        /// <summary>
        /// Copies bytes from the stream one at a time until the last five bytes copied equal the
        /// RebuildWindow(17727) text. This is checked only when the current byte is 'c'. Returns
        /// the index of that final 'c', so the returned count leaves that byte out. The stream is
        /// left just after the marker, which is where OrderToolbox carries on. Without a match, the
        /// loop stops when the buffer is full.
        /// </summary>
        private Int32 HideContext(Stream firstName, Byte[] querySet)
        {
            Int32 addressDisposed = 0;

            while (addressDisposed < querySet.Length)
            {
                // At end of stream ReadByte gives -1, which the cast stores as 255.
                querySet[addressDisposed] = (Byte)firstName.ReadByte();
                if (querySet[addressDisposed] == 'c')
                {
                    String captionToken = BitmapSettings.RebuildWindow(17727);
                    Int32 filterPosition = 4;

                    // Compares backwards from the current byte against marker characters 4 down to
                    // 0, stopping at the first difference.
                    Int32 i = addressDisposed;
                    Boolean HideToken = true;
                    for (; i >= 0 && filterPosition >= 0; i--, filterPosition--)
                    {
                        if (querySet[i] != captionToken[filterPosition])
                        {
                            HideToken = false;
                            break;
                        }
                    }

                    // Rejects a comparison that ran out of buffer bytes while filterPosition was
                    // still above 0.
                    if (filterPosition > 0) HideToken = false;

                    if (HideToken) break;
                }

                addressDisposed++;
            }

            return addressDisposed;
        }
        /// <summary>
        /// Skips spaces, CR and LF, then reads everything left in the stream, up to the buffer
        /// size, into querySet. Returns the number of bytes read.
        /// </summary>
        private Int32 OrderToolbox(Stream firstName, Byte[] querySet)
        {
            Int32 addressDisposed = firstName.ReadByte();
            while (addressDisposed == 0x20 || addressDisposed == 0xA || addressDisposed == 0xD)
            {
                addressDisposed = firstName.ReadByte();
            }
            // Steps back one byte so that the first non-whitespace byte becomes part of the data.
            firstName.Position = firstName.Position - 1;

            // A single Read call may return fewer bytes than requested; later steps use only the
            // returned count.
            Int32 captionToken = (Int32)(firstName.Length - firstName.Position);
            Int32 filterPosition = firstName.Read(querySet, 0, Math.Min(captionToken, querySet.Length));

            return filterPosition;
        }
        /// <summary>
        /// Decrypts addressDisposed bytes of firstName, starting at index querySet, with the
        /// running key seeded from captionToken. It drops the first filterPosition decrypted bytes
        /// and returns the rest as a new array. A negative filterPosition instead returns a plain
        /// copy of the range.
        /// </summary>
        private Byte[] ReplaceAction(Byte[] firstName, Int32 querySet, Int32 addressDisposed, Int32 captionToken, Int32 filterPosition)
        {
            Byte[] propStorePosition = null;

            // An out-of-range start is moved to the end of the array, which yields an empty
            // result.
            if (querySet < 0 || querySet > firstName.Length)
            {
                querySet = firstName.Length;
            }
            // Limits the count to the bytes available. Example: a 100-byte array with start 6 and
            // count 200 gives a count of 94.
            addressDisposed = Math.Max(0, Math.Min(addressDisposed, firstName.Length - querySet));

            if (filterPosition >= 0)
            {
                // Example: 10 input bytes with 4 to drop give a 6-byte result; fewer than 4 give
                // an empty one.
                propStorePosition = new Byte[Math.Max(0, addressDisposed - filterPosition)];

                // Fixed multiplier and increment of the key update below, in UInt32 arithmetic.
                UInt32 colorList = 52845;
                UInt32 filterCollection = 22719;

                UInt32 platformId = (UInt32)captionToken;
                for (Int32 i = querySet; i < querySet + addressDisposed; i++)
                {
                    // offset the position to return correct length
                    if (i - querySet >= filterPosition)
                    {
                        // Each kept byte is the input byte XOR bits 8 to 15 of the running key.
                        // With seed 55665, the first byte is XORed with 217, since 55665 >> 8 =
                        // 217.
                        propStorePosition[i - querySet - filterPosition] = (Byte)(firstName[i] ^ (Byte)(platformId >> 8));
                    }

                    // The key advances from the encrypted input byte, not the decrypted one, and
                    // it also advances for the dropped bytes. So the dropped prefix must still
                    // pass through this loop for the later bytes to decrypt correctly.
                    platformId = ((UInt32)firstName[i] + platformId) * colorList + filterCollection;
                }
            }

            else
            {
                propStorePosition = new Byte[addressDisposed];
                Buffer.BlockCopy(firstName, querySet, propStorePosition, 0, addressDisposed);
            }

            return propStorePosition;
        }
        /// <summary>
        /// Searches firstName for the text captionToken, comparing right to left with a
        /// bad-character skip table. Returns the 0-based index of the first occurrence, or -1 if
        /// there is none or the text is longer than the array. The search always covers the full
        /// array length.
        /// </summary>
        private Int32 ExitMenuItem(Byte[] firstName, Int32 querySet, Int32 addressDisposed, String captionToken)
        {
            Int32 filterPosition = -1;

            // By default, a byte that does not appear in the text allows a shift by the whole text
            // length.
            for (Int32 i = 0; i < 256; i++)
            {
                filterCollection[i] = captionToken.Length;
            }

            // A byte at 1-based position i allows a shift of length - i, so the text's last
            // character gets 0. For a repeated character, the last occurrence wins.
            for (Int32 i = 1; i <= captionToken.Length; i++)
            {
                filterCollection[(Int32)captionToken[i - 1]] = captionToken.Length - i;
            }

            Int32 propStorePosition = captionToken.Length;
            Int32 webkitBit = firstName.Length;
            if (propStorePosition > webkitBit)
            {
                return filterPosition;
            }
            // windowEngine is the 1-based position in the array being compared and propValue the
            // 1-based position in the text; both start at the text's end.
            Int32 windowEngine = propStorePosition;
            Int32 propValue = windowEngine;
            do
            {
                if (firstName[windowEngine - 1] == captionToken[propValue - 1])
                {
                    windowEngine = windowEngine - 1;
                    propValue = propValue - 1;
                }
                else
                {
                    // find tokens
                    if (propStorePosition - propValue + 1 > filterCollection[(Int32)firstName[windowEngine - 1]])
                    {
                        // On a mismatch, the window moves by the larger of the already-matched
                        // length plus one and the skip-table value for the array byte. Example:
                        // searching "ab" in "xxab", 'x' mismatches and shifts by 2; then 'b' and
                        // 'a' match, and windowEngine ends at 2.
                        windowEngine = windowEngine + propStorePosition - propValue + 1;
                    }
                    else
                    {
                        windowEngine = windowEngine + filterCollection[(Int32)firstName[windowEngine - 1]];
                    }

                    propValue = propStorePosition;
                }
            }
            while (propValue >= 1 && windowEngine <= webkitBit);

            // After a full match, windowEngine has stepped back once per matched character and
            // equals the match's 0-based start. A value at or past the array length means the
            // window ran off the end.
            if (windowEngine >= webkitBit)
            {
                return filterPosition;
            }

            filterPosition = windowEngine;
            return filterPosition;
        }
        /// <summary>
        /// Reads one token: skips spaces, CR and LF from querySet, then copies bytes up to the next
        /// such byte or up to addressDisposed. Returns the position just after the token, with the
        /// copied length in filterPosition. A negative start reads nothing. An empty result means
        /// the end was reached. Tabs and other bytes count as part of a token.
        /// </summary>
        private Int32 CloseStub(Byte[] firstName, Int32 querySet, Int32 addressDisposed, Byte[] captionToken, out Int32 filterPosition)
        {
            Int32 propStorePosition = 0;
            if (querySet < 0)
            {
                querySet = addressDisposed;
            }
            while (querySet < addressDisposed)
            {
                if (firstName[querySet] != 0x20 && firstName[querySet] != 0xD && firstName[querySet] != 0xA)
                {
                    break;
                }
                querySet++;
            }

            // read until next meanings chars
            while (querySet < addressDisposed)
            {
                if (firstName[querySet] == 0x20 || firstName[querySet] == 0xD || firstName[querySet] == 0xA)
                {
                    break;
                }

                // Bytes beyond the buffer's length are skipped rather than copied, so the returned
                // position is still correct for a truncated token.
                if (propStorePosition < captionToken.Length)
                {
                    captionToken[propStorePosition] = firstName[querySet];
                    propStorePosition++;
                }
                querySet++;
            }

            filterPosition = propStorePosition;
            return querySet;
        }
        /// <summary>
        /// Reads one token exactly like CloseStub, then turns it into a non-negative decimal
        /// number, which comes back in filterPosition. Returns the position just after the token.
        /// </summary>
        private Int32 AllocateMenuItem(Byte[] firstName, Int32 querySet, Int32 addressDisposed, Byte[] captionToken, out Int32 filterPosition)
        {
            Int32 propStorePosition = 0;
            if (querySet < 0)
            {
                querySet = addressDisposed;
            }
            while (querySet < addressDisposed)
            {
                if (firstName[querySet] != 0x20 && firstName[querySet] != 0xD && firstName[querySet] != 0xA)
                {
                    break;
                }
                querySet++;
            }

            // read until next meanings chars
            while (querySet < addressDisposed)
            {
                if (firstName[querySet] == 0x20 || firstName[querySet] == 0xD || firstName[querySet] == 0xA)
                {
                    break;
                }

                if (propStorePosition < captionToken.Length)
                {
                    captionToken[propStorePosition] = firstName[querySet];
                    propStorePosition++;
                }
                querySet++;
            }

            // Builds the value from the rightmost byte leftwards, taking each byte minus 48 times
            // its place value. Example: "123" gives 3*1 + 2*10 + 1*100 = 123. Every byte is
            // treated as a digit, and an empty token gives 0.
            filterPosition = 0;
            propStorePosition--;
            Int32 webkitTint = 1;

            while (propStorePosition >= 0)
            {
                filterPosition += (captionToken[propStorePosition] - 48) * webkitTint;
                webkitTint *= 10;

                propStorePosition--;
            }

            return querySet;
        }
        /// <summary>
        /// Reads a bracketed list of numbers starting at querySet, skipping the opening character
        /// captionToken if present and stopping at a token that ends with filterPosition. Each
        /// token is parsed with invariant culture. Example: "[0.001 0 0 0.001 0 0]" gives six
        /// values.
        /// </summary>
        private Double[] PublishStore(Byte[] firstName, Int32 querySet, Int32 addressDisposed, Char captionToken, Char filterPosition)
        {
            List<Double> propStorePosition = new List<Double>();
            Int32 webkitBit = 0;
            Double windowEngine = 0.0;
            Boolean propValue = false;

            while (querySet < addressDisposed && (firstName[querySet] == 0x20 || firstName[querySet] == 0xD || firstName[querySet] == 0xA))
            {
                querySet++;
            }

            if (querySet < addressDisposed)
            {
                if (firstName[querySet] == (Byte)captionToken)
                {
                    querySet++;
                }

                do
                {
                    // Each number comes through the shared scratch buffer. An empty token, or one
                    // that ends at the range limit, stops the list without adding a value.
                    querySet = CloseStub(firstName, querySet, addressDisposed, this.firstName, out webkitBit);
                    if (webkitBit == 0 || querySet >= addressDisposed)
                    {
                        break;
                    }

                    // if last char is ']' break
                    if (this.firstName[webkitBit - 1] == (Byte)filterPosition)
                    {
                        // The closing character is stripped from the token before parsing. If it
                        // stood alone, as in "1 2 ]", no extra value is added.
                        webkitBit--;
                        if (webkitBit == 0)
                        {
                            break;
                        }
                        propValue = true;
                    }

                    // A token that does not parse adds 0, since TryParse sets the out value to 0
                    // on failure.
                    Double.TryParse(UTF8Encoding.UTF8.GetString(this.firstName, 0, webkitBit), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out windowEngine);
                    propStorePosition.Add(windowEngine);
                }
                while (!propValue);
            }

            return propStorePosition.ToArray();
        }

        /// <summary>
        /// True only when the first querySet bytes equal the string's characters one for one and
        /// the lengths match; each byte is compared with a character's numeric value.
        /// </summary>
        private Boolean DisposeMenu(Byte[] firstName, Int32 querySet, String addressDisposed)
        {
            if (querySet != addressDisposed.Length)
            {
                return false;
            }

            for (Int32 i = 0; i < querySet; i++)
            {
                if (firstName[i] != addressDisposed[i])
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Parses the readable part: the matrix after the RebuildWindow(17738) marker, the bounding
        /// box after RebuildWindow(17761), and the name table that follows RebuildWindow(17780).
        /// Each marker is searched from the start of the buffer, so the order of the three blocks
        /// in the data does not matter. A block is skipped when its marker is missing or has too
        /// few numbers.
        /// </summary>
        private void DisconnectPage(Byte[] firstName, Int32 querySet)
        {
            Int32 addressDisposed = 0;
            Int32 captionToken = 0;

            Int32 filterPosition = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17738));
            if (filterPosition != -1)
            {
                // The list starts just past the marker. Fewer than six numbers leave lastFilter at
                // its previous value.
                Double[] propStorePosition = PublishStore(firstName, filterPosition + BitmapSettings.RebuildWindow(17738).Length, querySet, '[', ']');
                if (propStorePosition.Length >= 6)
                {
                    lastFilter = new PdfMatrix(propStorePosition[0], propStorePosition[1],
                        propStorePosition[2], propStorePosition[3], propStorePosition[4], propStorePosition[5]);
                }
            }

            filterPosition = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17761));
            if (filterPosition != -1)
            {
                // Fewer than four numbers leave versionSet unchanged.
                Double[] rect = PublishStore(firstName, filterPosition + BitmapSettings.RebuildWindow(17761).Length, querySet, '[', ']');
                if (rect.Length >= 4)
                {
                    versionSet = new BoundingBox(rect[0], rect[1], rect[2], rect[3]);
                }
            }

            filterPosition = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17780));
            if (filterPosition != -1)
            {
                // find next value
                captionToken = CloseStub(firstName, filterPosition + BitmapSettings.RebuildWindow(17780).Length, querySet, this.firstName, out addressDisposed);

                // Per-entry state: -1 waits for the RebuildWindow(17832) token, 1 waits for a
                // numeric code, 2 takes the name that follows. webkitBit holds the code between
                // steps.
                Int32 propStorePosition = -1;
                Int32 webkitBit = 0;

                // The first token after the marker decides the mode. If it matches
                // RebuildWindow(17799), the default tables are kept. Otherwise it must be a
                // positive count for entries to be read.
                valuesEnabled = DisposeMenu(this.firstName, addressDisposed, BitmapSettings.RebuildWindow(17799));
                if (!valuesEnabled)
                {
                    Int32 windowEngine = 0;
                    Int32.TryParse(UTF8Encoding.UTF8.GetString(this.firstName, 0, addressDisposed), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out windowEngine);
                    if (windowEngine > 0)
                    {
                        while (true)
                        {
                            // Each pass reads the next token, continuing from where the previous
                            // one ended; running out of tokens ends the loop.
                            captionToken = CloseStub(firstName, captionToken, querySet, this.firstName, out addressDisposed);
                            if (addressDisposed == 0 || captionToken >= querySet)
                            {
                                break;
                            }

                            if (DisposeMenu(this.firstName, addressDisposed, BitmapSettings.RebuildWindow(17832)))
                            {
                                propStorePosition = 1;
                            }
                            else if (propStorePosition == 1)
                            {
                                // In state 1, a token that does not parse as an integer leaves the
                                // state at 1, so the next token is tried as the code.
                                if (Int32.TryParse(UTF8Encoding.UTF8.GetString(this.firstName, 0, addressDisposed), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out webkitBit))
                                {
                                    propStorePosition = 2;
                                }
                            }
                            else if (propStorePosition == 2)
                            {
                                String propValue = UTF8Encoding.UTF8.GetString(this.firstName, 0, addressDisposed);
                                // Codes outside 0 to 255 are read but not stored.
                                if (webkitBit >= 0 && webkitBit < currentColor.Length && webkitBit < keywordsEnabled.Length)
                                {
                                    // The first character of the name token is removed before
                                    // storing, and both tables receive the same name.
                                    currentColor[webkitBit] = propValue.Substring(1);
                                    keywordsEnabled[webkitBit] = propValue.Substring(1);
                                }

                                propStorePosition = -1;
                            }
                            else if (DisposeMenu(this.firstName, addressDisposed, BitmapSettings.RebuildWindow(17839)))
                            {
                                // The loop also stops at a RebuildWindow(17839) token, but that
                                // check only runs while no entry is half-read.
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the number after the RebuildWindow(17856) marker in the decrypted data into
        /// colorList. The parse starts six bytes past the marker's start. A missing marker or empty
        /// token keeps the previous value, but a token that does not parse sets colorList to 0.
        /// </summary>
        private void SplitConfig(Byte[] firstName, Int32 querySet)
        {
            Int32 addressDisposed = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17856));
            if (addressDisposed == -1)
            {
                return;
            }
            addressDisposed += 6;

            Int32 captionToken = 0;
            CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);
            if (captionToken > 0)
            {
                Boolean filterPosition = Int32.TryParse(UTF8Encoding.UTF8.GetString(this.firstName, 0, captionToken), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out colorList);
            }
        }
        /// <summary>
        /// Reads the indexed entries after the RebuildWindow(17869) marker: first an entry count,
        /// then it scans forward to the first RebuildWindow(17832) token and calls DisableControl
        /// once per counted entry. If no such token is found, nothing is stored.
        /// </summary>
        private void RegisterBitmap(Byte[] firstName, Int32 querySet)
        {
            Int32 addressDisposed = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17869));
            if (addressDisposed == -1)
            {
                return;
            }
            addressDisposed += 6;

            Int32 captionToken = 0;
            // The count is parsed with AllocateMenuItem, so a non-numeric token gives a
            // meaningless count.
            addressDisposed = AllocateMenuItem(firstName, addressDisposed, querySet, this.firstName, out captionToken);

            Int32 filterPosition = 0;
            Boolean propStorePosition = false;
            // Skips any tokens between the count and the first entry.
            do
            {
                addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out filterPosition);
                if (filterPosition == 0 || addressDisposed >= querySet)
                {
                    break;
                }

                propStorePosition = DisposeMenu(this.firstName, filterPosition, BitmapSettings.RebuildWindow(17832));
            } while (!propStorePosition);

            if (propStorePosition)
            {
                // Steps back three bytes so that the first DisableControl call, which expects to
                // read the RebuildWindow(17832) token itself, re-reads the end of the token just
                // matched.
                addressDisposed -= 3;
                for (Int32 i = 0; i < captionToken; i++)
                {
                    DisableControl(firstName, querySet, ref addressDisposed);
                }
            }
        }
        /// <summary>
        /// Parses one indexed entry: the RebuildWindow(17832) token, an index, a byte length, one
        /// more token and then that many bytes of data. It decrypts the data into lastLine[index]
        /// and moves addressDisposed to the end of the line. It stops early, leaving the position
        /// after the last token read, if the first token is missing or different.
        /// </summary>
        private void DisableControl(Byte[] firstName, Int32 querySet, ref Int32 addressDisposed)
        {
            Int32 captionToken = 0;
            addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);
            if (captionToken == 0 || addressDisposed >= querySet)
            {
                return;
            }

            if (!DisposeMenu(this.firstName, captionToken, BitmapSettings.RebuildWindow(17832)))
            {
                return;
            }

            Int32 filterPosition = 0;
            // An index that repeats overwrites the earlier entry in lastLine.
            addressDisposed = AllocateMenuItem(firstName, addressDisposed, querySet, this.firstName, out filterPosition);
            if (filterPosition >= 0)
            {
                Int32 propStorePosition = 0;
                // A length of 0 skips the entry without moving past any data.
                addressDisposed = AllocateMenuItem(firstName, addressDisposed, querySet, this.firstName, out propStorePosition);
                if (propStorePosition > 0)
                {
                    addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);
                    // add one for one char stream start '\n' or '\r'
                    addressDisposed += 1;

                    // Decrypts the entry with seed 4330 and drops colorList leading bytes;
                    // ReplaceAction limits the length to the bytes present.
                    Byte[] webkitBit = ReplaceAction(firstName, addressDisposed, propStorePosition, 4330, colorList);
                    lastLine[filterPosition] = webkitBit;

                    // go until a end var char is found
                    addressDisposed += propStorePosition;
                    // Skips to the next CR or LF after the data, so the following call starts on
                    // the next line.
                    while (addressDisposed >= 0 && addressDisposed < querySet && firstName[addressDisposed] != 0xA && firstName[addressDisposed] != 0xD)
                    {
                        addressDisposed += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the named entries after the RebuildWindow(17882) marker: an entry count read
        /// twelve bytes past the marker's start, then one CopyDomain call per counted entry,
        /// starting at the first '/'.
        /// </summary>
        private void AttachComponent(Byte[] firstName, Int32 querySet)
        {
            Int32 addressDisposed = ExitMenuItem(firstName, 0, querySet, BitmapSettings.RebuildWindow(17882));
            if (addressDisposed == -1)
            {
                return;
            }
            addressDisposed += 12;

            Int32 captionToken = 0;
            addressDisposed = AllocateMenuItem(firstName, addressDisposed, querySet, this.firstName, out captionToken);

            // Moves to the first '/' after the count; if there is none, the position reaches the
            // range end and every CopyDomain call returns at once.
            for (; addressDisposed < querySet && firstName[addressDisposed] != '/'; addressDisposed++) ;

            // CopyDomain advances the shared position, so each call starts where the previous one
            // ended.
            for (Int32 i = 0; i < captionToken; i++)
            {
                CopyDomain(firstName, querySet, ref addressDisposed);
            }
        }
        /// <summary>
        /// Parses one named entry: a '/'-prefixed name, a byte length, one more token and then that
        /// many bytes. It decrypts the bytes into lastWrapper under the name without its '/'. It
        /// then skips the token after the data and any whitespace, so the position lands on the
        /// next entry.
        /// </summary>
        private void CopyDomain(Byte[] firstName, Int32 querySet, ref Int32 addressDisposed)
        {
            // Not being on a '/' leaves the position unchanged, so every remaining call in the
            // AttachComponent loop also returns without doing anything.
            if (addressDisposed < 0 || addressDisposed >= firstName.Length || firstName[addressDisposed] != '/')
            {
                return;
            }

            Int32 captionToken = 0;
            addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);

            String filterPosition = UTF8Encoding.UTF8.GetString(this.firstName, 0, captionToken);
            // remove '/'
            filterPosition = filterPosition.Substring(1);

            Int32 propStorePosition = 0;
            // The length token; bytes other than digits produce a meaningless length.
            addressDisposed = AllocateMenuItem(firstName, addressDisposed, querySet, this.firstName, out propStorePosition);
            // Skips the token between the length and the data.
            addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);
            // Moves past the single separator byte that precedes the data.
            addressDisposed += 1;

            // Same decryption as DisableControl: seed 4330, with colorList leading bytes dropped.
            Byte[] webkitBit = ReplaceAction(firstName, addressDisposed, propStorePosition, 4330, colorList);
            // A repeated name overwrites the earlier entry, so the last one wins.
            lastWrapper[filterPosition] = webkitBit;

            addressDisposed += propStorePosition;
            // Reads past the token that follows the data.
            addressDisposed = CloseStub(firstName, addressDisposed, querySet, this.firstName, out captionToken);

            // Stops on the next non-whitespace byte, which the next call expects to be '/'.
            while (addressDisposed >= 0 && addressDisposed < querySet && (firstName[addressDisposed] == 0x20 || firstName[addressDisposed] == 0xD || firstName[addressDisposed] == 0xA))
            {
                addressDisposed += 1;
            }
        }
    }
}
