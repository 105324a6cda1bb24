/*
 * Loads a font program from a stream and serves its glyph data by character code. DeployClient
 * reads a clear-text header up to a keyword, reads the rest of the stream and decrypts it with a
 * running-key cipher. It then parses the header for the matrix, bounding box and encoding, and the
 * decrypted part for lenIV, indexed subroutines and named charstrings, each decrypted a second
 * time and stored in a dictionary. The byte-scanning helpers all reuse tokenBuffer and skipTable
 * as scratch space, so two parses on one instance cannot run at the same time. After DeployClient,
 * the lookup methods return the stored bytes, and LoadClient builds a glyph from a code through a
 * DockingPaneStream created over this object.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssemblySettings : StreamContext
    {
        // Fields

        private bool namedEncoding;
        /// <summary>
        /// Replaced only when the header holds an array of at least six numbers; otherwise the
        /// default-constructed matrix stays and feeds the childMessage computation in DeployClient.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Shared scratch for ReadToken, ReadInteger and ReadNumberArray; each call overwrites it,
        /// and tokens longer than 1024 bytes are cut to that length while the read position still
        /// moves past the whole token.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// Code-to-name table used by ClearStub; it starts with the same defaults as encodingNames,
        /// and ParseFontDictionary writes both tables with the same names.
        /// </summary>
        private string[] charCodeNames;
        private string[] encodingNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and charstring; it
        /// defaults to 4, and a negative value makes Decrypt copy the bytes unchanged.
        /// </summary>
        private int lenIV;
        /// <summary>
        /// Scratch table of shift distances, one per byte value, rebuilt by every FindToken call.
        /// </summary>
        private int[] skipTable;
        /// <summary>
        /// Decrypted subroutine bytes keyed by the index read from each entry; a repeated index
        /// replaces the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> subroutines;
        /// <summary>
        /// Decrypted charstring bytes keyed by glyph name without its leading '/'; a repeated name
        /// replaces the earlier entry.
        /// </summary>
        private Dictionary<string, byte[]> charStrings;
        private OtfEncodingRecordTable[] encodingTables;

        // Internals

        internal bool BuildBitmap
        {
            // True only after ParseFontDictionary found that the token following the encoding key
            // equals its one named value; in that case neither name table is changed by the
            // header.
            get
            {
                return namedEncoding;
            }
        }

        internal override string[] UpdateStream
        {
            // Returns the live array rather than a copy, so a caller that writes to it changes the
            // names ParseFontDictionary stored.
            get
            {
                return encodingNames;
            }
        }

        internal override OtfEncodingRecordTable[] SplitVector
        {
            // Null until DeployClient has run; afterwards it holds exactly one record.
            get
            {
                return encodingTables;
            }
        }

        // Constructors

        internal AssemblySettings()
            : base()
        {
            // The scratch buffers are sized once here and reused by every parse; skipTable needs
            // 256 slots because FindToken indexes it with byte values.
            fontMatrix = new PdfMatrix();
            tokenBuffer = new byte[1024];
            skipTable = new int[256];
            lenIV = 4;
            subroutines = new Dictionary<int, byte[]>();
            charStrings = new Dictionary<string, byte[]>();

            variableCount = VectorQueue.lastHandler;
            // Both name tables are filled before any parsing, so codes the font's encoding never
            // mentions keep these defaults.
            InitEncodingNames();
            InitCharCodeNames();
        }

        // Methods

        internal static bool SaveReference(System.IO.Stream stream)
        {
            // Reads at most 24 bytes and leaves the stream after them without restoring its
            // position. All 24 buffer bytes are decoded, so a short read leaves zero bytes at the
            // end of the text that is searched.
            byte[] header = new byte[24];
            int bytesRead = stream.Read(header, 0, header.Length);

            string headerText;
            headerText = Encoding.UTF8.GetString(header, 0, header.Length);

            // Returns true when either of the two marker strings occurs anywhere in the decoded
            // header text.
            if (headerText.IndexOf(SymbolHelper.QuoteStub(17446)) == -1)
            {
                return headerText.IndexOf(SymbolHelper.QuoteStub(17467)) != -1;
            }
            else
            {
                return true;
            }
        }

        private void InitEncodingNames()
        {
            // Each of the 256 slots first gets one fill name; the lines after it overwrite codes
            // 32 to 126 and selected codes from 161 to 251, and the skipped codes (such as 176,
            // 181 and 209 to 224) keep the fill name.
            encodingNames = new string[256];

            for (int i = 0; i < encodingNames.Length; i++)
            {
                encodingNames[i] = SymbolHelper.QuoteStub(3697);
            }

            encodingNames[32] = SymbolHelper.QuoteStub(3712);
            encodingNames[33] = SymbolHelper.QuoteStub(3723);
            encodingNames[34] = SymbolHelper.QuoteStub(3736);
            encodingNames[35] = SymbolHelper.QuoteStub(3753);
            encodingNames[36] = SymbolHelper.QuoteStub(3774);
            encodingNames[37] = SymbolHelper.QuoteStub(3787);
            encodingNames[38] = SymbolHelper.QuoteStub(3802);
            encodingNames[39] = SymbolHelper.QuoteStub(3821);
            encodingNames[40] = SymbolHelper.QuoteStub(3842);
            encodingNames[41] = SymbolHelper.QuoteStub(3861);
            encodingNames[42] = SymbolHelper.QuoteStub(3882);
            encodingNames[43] = SymbolHelper.QuoteStub(3899);
            encodingNames[44] = SymbolHelper.QuoteStub(3908);
            encodingNames[45] = SymbolHelper.QuoteStub(3919);
            encodingNames[46] = SymbolHelper.QuoteStub(3932);
            encodingNames[47] = SymbolHelper.QuoteStub(3945);
            encodingNames[48] = SymbolHelper.QuoteStub(3956);
            encodingNames[49] = SymbolHelper.QuoteStub(3965);
            encodingNames[50] = SymbolHelper.QuoteStub(3972);
            encodingNames[51] = SymbolHelper.QuoteStub(3979);
            encodingNames[52] = SymbolHelper.QuoteStub(3990);
            encodingNames[53] = SymbolHelper.QuoteStub(3999);
            encodingNames[54] = SymbolHelper.QuoteStub(4008);
            encodingNames[55] = SymbolHelper.QuoteStub(4015);
            encodingNames[56] = SymbolHelper.QuoteStub(4026);
            encodingNames[57] = SymbolHelper.QuoteStub(4037);
            encodingNames[58] = SymbolHelper.QuoteStub(4046);
            encodingNames[59] = SymbolHelper.QuoteStub(4057);
            encodingNames[60] = SymbolHelper.QuoteStub(4076);
            encodingNames[61] = SymbolHelper.QuoteStub(4085);
            encodingNames[62] = SymbolHelper.QuoteStub(4096);
            encodingNames[63] = SymbolHelper.QuoteStub(4111);
            encodingNames[64] = SymbolHelper.QuoteStub(4128);
            encodingNames[65] = SymbolHelper.QuoteStub(4133);
            encodingNames[66] = SymbolHelper.QuoteStub(4136);
            encodingNames[67] = SymbolHelper.QuoteStub(4139);
            encodingNames[68] = SymbolHelper.QuoteStub(4142);
            encodingNames[69] = SymbolHelper.QuoteStub(4145);
            encodingNames[70] = SymbolHelper.QuoteStub(4148);
            encodingNames[71] = SymbolHelper.QuoteStub(4151);
            encodingNames[72] = SymbolHelper.QuoteStub(166);
            encodingNames[73] = SymbolHelper.QuoteStub(4154);
            encodingNames[74] = SymbolHelper.QuoteStub(4157);
            encodingNames[75] = SymbolHelper.QuoteStub(4160);
            encodingNames[76] = SymbolHelper.QuoteStub(4163);
            encodingNames[77] = SymbolHelper.QuoteStub(4166);
            encodingNames[78] = SymbolHelper.QuoteStub(4169);
            encodingNames[79] = SymbolHelper.QuoteStub(4172);
            encodingNames[80] = SymbolHelper.QuoteStub(4175);
            encodingNames[81] = SymbolHelper.QuoteStub(4178);
            encodingNames[82] = SymbolHelper.QuoteStub(4181);
            encodingNames[83] = SymbolHelper.QuoteStub(4184);
            encodingNames[84] = SymbolHelper.QuoteStub(4187);
            encodingNames[85] = SymbolHelper.QuoteStub(4190);
            encodingNames[86] = SymbolHelper.QuoteStub(163);
            encodingNames[87] = SymbolHelper.QuoteStub(4193);
            encodingNames[88] = SymbolHelper.QuoteStub(4196);
            encodingNames[89] = SymbolHelper.QuoteStub(4199);
            encodingNames[90] = SymbolHelper.QuoteStub(4202);
            encodingNames[91] = SymbolHelper.QuoteStub(4205);
            encodingNames[92] = SymbolHelper.QuoteStub(4228);
            encodingNames[93] = SymbolHelper.QuoteStub(4247);
            encodingNames[94] = SymbolHelper.QuoteStub(4272);
            encodingNames[95] = SymbolHelper.QuoteStub(4295);
            encodingNames[96] = SymbolHelper.QuoteStub(4316);
            encodingNames[97] = SymbolHelper.QuoteStub(4335);
            encodingNames[98] = SymbolHelper.QuoteStub(4338);
            encodingNames[99] = SymbolHelper.QuoteStub(4341);
            encodingNames[100] = SymbolHelper.QuoteStub(4344);
            encodingNames[101] = SymbolHelper.QuoteStub(4347);
            encodingNames[102] = SymbolHelper.QuoteStub(4350);
            encodingNames[103] = SymbolHelper.QuoteStub(4353);
            encodingNames[104] = SymbolHelper.QuoteStub(4356);
            encodingNames[105] = SymbolHelper.QuoteStub(4359);
            encodingNames[106] = SymbolHelper.QuoteStub(4362);
            encodingNames[107] = SymbolHelper.QuoteStub(4365);
            encodingNames[108] = SymbolHelper.QuoteStub(4368);
            encodingNames[109] = SymbolHelper.QuoteStub(4371);
            encodingNames[110] = SymbolHelper.QuoteStub(4374);
            encodingNames[111] = SymbolHelper.QuoteStub(4377);
            encodingNames[112] = SymbolHelper.QuoteStub(4380);
            encodingNames[113] = SymbolHelper.QuoteStub(4383);
            encodingNames[114] = SymbolHelper.QuoteStub(4386);
            encodingNames[115] = SymbolHelper.QuoteStub(4389);
            encodingNames[116] = SymbolHelper.QuoteStub(4392);
            encodingNames[117] = SymbolHelper.QuoteStub(4395);
            encodingNames[118] = SymbolHelper.QuoteStub(4398);
            encodingNames[119] = SymbolHelper.QuoteStub(4401);
            encodingNames[120] = SymbolHelper.QuoteStub(4404);
            encodingNames[121] = SymbolHelper.QuoteStub(4407);
            encodingNames[122] = SymbolHelper.QuoteStub(4410);
            encodingNames[123] = SymbolHelper.QuoteStub(4413);
            encodingNames[124] = SymbolHelper.QuoteStub(4432);
            encodingNames[125] = SymbolHelper.QuoteStub(4439);
            encodingNames[126] = SymbolHelper.QuoteStub(4460);
            encodingNames[161] = SymbolHelper.QuoteStub(4481);
            encodingNames[162] = SymbolHelper.QuoteStub(4502);
            encodingNames[163] = SymbolHelper.QuoteStub(4511);
            encodingNames[164] = SymbolHelper.QuoteStub(4528);
            encodingNames[165] = SymbolHelper.QuoteStub(4545);
            encodingNames[166] = SymbolHelper.QuoteStub(4552);
            encodingNames[167] = SymbolHelper.QuoteStub(4565);
            encodingNames[168] = SymbolHelper.QuoteStub(17496);
            encodingNames[169] = SymbolHelper.QuoteStub(4597);
            encodingNames[170] = SymbolHelper.QuoteStub(4620);
            encodingNames[171] = SymbolHelper.QuoteStub(4645);
            encodingNames[172] = SymbolHelper.QuoteStub(4672);
            encodingNames[173] = SymbolHelper.QuoteStub(4699);
            encodingNames[174] = SymbolHelper.QuoteStub(4728);
            encodingNames[175] = SymbolHelper.QuoteStub(4733);
            encodingNames[177] = SymbolHelper.QuoteStub(4738);
            encodingNames[178] = SymbolHelper.QuoteStub(4751);
            encodingNames[179] = SymbolHelper.QuoteStub(4764);
            encodingNames[180] = SymbolHelper.QuoteStub(4783);
            encodingNames[182] = SymbolHelper.QuoteStub(4812);
            encodingNames[183] = SymbolHelper.QuoteStub(4831);
            encodingNames[184] = SymbolHelper.QuoteStub(4844);
            encodingNames[185] = SymbolHelper.QuoteStub(4873);
            encodingNames[186] = SymbolHelper.QuoteStub(4898);
            encodingNames[187] = SymbolHelper.QuoteStub(4925);
            encodingNames[188] = SymbolHelper.QuoteStub(4954);
            encodingNames[189] = SymbolHelper.QuoteStub(4971);
            encodingNames[191] = SymbolHelper.QuoteStub(4994);
            encodingNames[193] = SymbolHelper.QuoteStub(5019);
            encodingNames[194] = SymbolHelper.QuoteStub(5030);
            encodingNames[195] = SymbolHelper.QuoteStub(5041);
            encodingNames[196] = SymbolHelper.QuoteStub(5062);
            encodingNames[197] = SymbolHelper.QuoteStub(5073);
            encodingNames[198] = SymbolHelper.QuoteStub(5086);
            encodingNames[199] = SymbolHelper.QuoteStub(5097);
            encodingNames[200] = SymbolHelper.QuoteStub(5116);
            encodingNames[202] = SymbolHelper.QuoteStub(5133);
            encodingNames[203] = SymbolHelper.QuoteStub(5142);
            encodingNames[205] = SymbolHelper.QuoteStub(5157);
            encodingNames[206] = SymbolHelper.QuoteStub(5182);
            encodingNames[207] = SymbolHelper.QuoteStub(5195);
            encodingNames[208] = SymbolHelper.QuoteStub(5206);
            encodingNames[225] = SymbolHelper.QuoteStub(5219);
            encodingNames[227] = SymbolHelper.QuoteStub(5224);
            encodingNames[232] = SymbolHelper.QuoteStub(5247);
            encodingNames[233] = SymbolHelper.QuoteStub(5260);
            encodingNames[234] = SymbolHelper.QuoteStub(5273);
            encodingNames[235] = SymbolHelper.QuoteStub(5278);
            encodingNames[241] = SymbolHelper.QuoteStub(5303);
            encodingNames[245] = SymbolHelper.QuoteStub(5308);
            encodingNames[248] = SymbolHelper.QuoteStub(5325);
            encodingNames[249] = SymbolHelper.QuoteStub(5338);
            encodingNames[250] = SymbolHelper.QuoteStub(5351);
            encodingNames[251] = SymbolHelper.QuoteStub(5356);
        }

        private void InitCharCodeNames()
        {
            // Holds the same defaults as encodingNames, index for index, but in a separate array.
            charCodeNames = new string[256];

            for (int i = 0; i < charCodeNames.Length; i++)
            {
                charCodeNames[i] = SymbolHelper.QuoteStub(3697);
            }

            charCodeNames[32] = SymbolHelper.QuoteStub(3712);
            charCodeNames[33] = SymbolHelper.QuoteStub(3723);
            charCodeNames[34] = SymbolHelper.QuoteStub(3736);
            charCodeNames[35] = SymbolHelper.QuoteStub(3753);
            charCodeNames[36] = SymbolHelper.QuoteStub(3774);
            charCodeNames[37] = SymbolHelper.QuoteStub(3787);
            charCodeNames[38] = SymbolHelper.QuoteStub(3802);
            charCodeNames[39] = SymbolHelper.QuoteStub(3821);
            charCodeNames[40] = SymbolHelper.QuoteStub(3842);
            charCodeNames[41] = SymbolHelper.QuoteStub(3861);
            charCodeNames[42] = SymbolHelper.QuoteStub(3882);
            charCodeNames[43] = SymbolHelper.QuoteStub(3899);
            charCodeNames[44] = SymbolHelper.QuoteStub(3908);
            charCodeNames[45] = SymbolHelper.QuoteStub(3919);
            charCodeNames[46] = SymbolHelper.QuoteStub(3932);
            charCodeNames[47] = SymbolHelper.QuoteStub(3945);
            charCodeNames[48] = SymbolHelper.QuoteStub(3956);
            charCodeNames[49] = SymbolHelper.QuoteStub(3965);
            charCodeNames[50] = SymbolHelper.QuoteStub(3972);
            charCodeNames[51] = SymbolHelper.QuoteStub(3979);
            charCodeNames[52] = SymbolHelper.QuoteStub(3990);
            charCodeNames[53] = SymbolHelper.QuoteStub(3999);
            charCodeNames[54] = SymbolHelper.QuoteStub(4008);
            charCodeNames[55] = SymbolHelper.QuoteStub(4015);
            charCodeNames[56] = SymbolHelper.QuoteStub(4026);
            charCodeNames[57] = SymbolHelper.QuoteStub(4037);
            charCodeNames[58] = SymbolHelper.QuoteStub(4046);
            charCodeNames[59] = SymbolHelper.QuoteStub(4057);
            charCodeNames[60] = SymbolHelper.QuoteStub(4076);
            charCodeNames[61] = SymbolHelper.QuoteStub(4085);
            charCodeNames[62] = SymbolHelper.QuoteStub(4096);
            charCodeNames[63] = SymbolHelper.QuoteStub(4111);
            charCodeNames[64] = SymbolHelper.QuoteStub(4128);
            charCodeNames[65] = SymbolHelper.QuoteStub(4133);
            charCodeNames[66] = SymbolHelper.QuoteStub(4136);
            charCodeNames[67] = SymbolHelper.QuoteStub(4139);
            charCodeNames[68] = SymbolHelper.QuoteStub(4142);
            charCodeNames[69] = SymbolHelper.QuoteStub(4145);
            charCodeNames[70] = SymbolHelper.QuoteStub(4148);
            charCodeNames[71] = SymbolHelper.QuoteStub(4151);
            charCodeNames[72] = SymbolHelper.QuoteStub(166);
            charCodeNames[73] = SymbolHelper.QuoteStub(4154);
            charCodeNames[74] = SymbolHelper.QuoteStub(4157);
            charCodeNames[75] = SymbolHelper.QuoteStub(4160);
            charCodeNames[76] = SymbolHelper.QuoteStub(4163);
            charCodeNames[77] = SymbolHelper.QuoteStub(4166);
            charCodeNames[78] = SymbolHelper.QuoteStub(4169);
            charCodeNames[79] = SymbolHelper.QuoteStub(4172);
            charCodeNames[80] = SymbolHelper.QuoteStub(4175);
            charCodeNames[81] = SymbolHelper.QuoteStub(4178);
            charCodeNames[82] = SymbolHelper.QuoteStub(4181);
            charCodeNames[83] = SymbolHelper.QuoteStub(4184);
            charCodeNames[84] = SymbolHelper.QuoteStub(4187);
            charCodeNames[85] = SymbolHelper.QuoteStub(4190);
            charCodeNames[86] = SymbolHelper.QuoteStub(163);
            charCodeNames[87] = SymbolHelper.QuoteStub(4193);
            charCodeNames[88] = SymbolHelper.QuoteStub(4196);
            charCodeNames[89] = SymbolHelper.QuoteStub(4199);
            charCodeNames[90] = SymbolHelper.QuoteStub(4202);
            charCodeNames[91] = SymbolHelper.QuoteStub(4205);
            charCodeNames[92] = SymbolHelper.QuoteStub(4228);
            charCodeNames[93] = SymbolHelper.QuoteStub(4247);
            charCodeNames[94] = SymbolHelper.QuoteStub(4272);
            charCodeNames[95] = SymbolHelper.QuoteStub(4295);
            charCodeNames[96] = SymbolHelper.QuoteStub(4316);
            charCodeNames[97] = SymbolHelper.QuoteStub(4335);
            charCodeNames[98] = SymbolHelper.QuoteStub(4338);
            charCodeNames[99] = SymbolHelper.QuoteStub(4341);
            charCodeNames[100] = SymbolHelper.QuoteStub(4344);
            charCodeNames[101] = SymbolHelper.QuoteStub(4347);
            charCodeNames[102] = SymbolHelper.QuoteStub(4350);
            charCodeNames[103] = SymbolHelper.QuoteStub(4353);
            charCodeNames[104] = SymbolHelper.QuoteStub(4356);
            charCodeNames[105] = SymbolHelper.QuoteStub(4359);
            charCodeNames[106] = SymbolHelper.QuoteStub(4362);
            charCodeNames[107] = SymbolHelper.QuoteStub(4365);
            charCodeNames[108] = SymbolHelper.QuoteStub(4368);
            charCodeNames[109] = SymbolHelper.QuoteStub(4371);
            charCodeNames[110] = SymbolHelper.QuoteStub(4374);
            charCodeNames[111] = SymbolHelper.QuoteStub(4377);
            charCodeNames[112] = SymbolHelper.QuoteStub(4380);
            charCodeNames[113] = SymbolHelper.QuoteStub(4383);
            charCodeNames[114] = SymbolHelper.QuoteStub(4386);
            charCodeNames[115] = SymbolHelper.QuoteStub(4389);
            charCodeNames[116] = SymbolHelper.QuoteStub(4392);
            charCodeNames[117] = SymbolHelper.QuoteStub(4395);
            charCodeNames[118] = SymbolHelper.QuoteStub(4398);
            charCodeNames[119] = SymbolHelper.QuoteStub(4401);
            charCodeNames[120] = SymbolHelper.QuoteStub(4404);
            charCodeNames[121] = SymbolHelper.QuoteStub(4407);
            charCodeNames[122] = SymbolHelper.QuoteStub(4410);
            charCodeNames[123] = SymbolHelper.QuoteStub(4413);
            charCodeNames[124] = SymbolHelper.QuoteStub(4432);
            charCodeNames[125] = SymbolHelper.QuoteStub(4439);
            charCodeNames[126] = SymbolHelper.QuoteStub(4460);
            charCodeNames[161] = SymbolHelper.QuoteStub(4481);
            charCodeNames[162] = SymbolHelper.QuoteStub(4502);
            charCodeNames[163] = SymbolHelper.QuoteStub(4511);
            charCodeNames[164] = SymbolHelper.QuoteStub(4528);
            charCodeNames[165] = SymbolHelper.QuoteStub(4545);
            charCodeNames[166] = SymbolHelper.QuoteStub(4552);
            charCodeNames[167] = SymbolHelper.QuoteStub(4565);
            charCodeNames[168] = SymbolHelper.QuoteStub(17496);
            charCodeNames[169] = SymbolHelper.QuoteStub(4597);
            charCodeNames[170] = SymbolHelper.QuoteStub(4620);
            charCodeNames[171] = SymbolHelper.QuoteStub(4645);
            charCodeNames[172] = SymbolHelper.QuoteStub(4672);
            charCodeNames[173] = SymbolHelper.QuoteStub(4699);
            charCodeNames[174] = SymbolHelper.QuoteStub(4728);
            charCodeNames[175] = SymbolHelper.QuoteStub(4733);
            charCodeNames[177] = SymbolHelper.QuoteStub(4738);
            charCodeNames[178] = SymbolHelper.QuoteStub(4751);
            charCodeNames[179] = SymbolHelper.QuoteStub(4764);
            charCodeNames[180] = SymbolHelper.QuoteStub(4783);
            charCodeNames[182] = SymbolHelper.QuoteStub(4812);
            charCodeNames[183] = SymbolHelper.QuoteStub(4831);
            charCodeNames[184] = SymbolHelper.QuoteStub(4844);
            charCodeNames[185] = SymbolHelper.QuoteStub(4873);
            charCodeNames[186] = SymbolHelper.QuoteStub(4898);
            charCodeNames[187] = SymbolHelper.QuoteStub(4925);
            charCodeNames[188] = SymbolHelper.QuoteStub(4954);
            charCodeNames[189] = SymbolHelper.QuoteStub(4971);
            charCodeNames[191] = SymbolHelper.QuoteStub(4994);
            charCodeNames[193] = SymbolHelper.QuoteStub(5019);
            charCodeNames[194] = SymbolHelper.QuoteStub(5030);
            charCodeNames[195] = SymbolHelper.QuoteStub(5041);
            charCodeNames[196] = SymbolHelper.QuoteStub(5062);
            charCodeNames[197] = SymbolHelper.QuoteStub(5073);
            charCodeNames[198] = SymbolHelper.QuoteStub(5086);
            charCodeNames[199] = SymbolHelper.QuoteStub(5097);
            charCodeNames[200] = SymbolHelper.QuoteStub(5116);
            charCodeNames[202] = SymbolHelper.QuoteStub(5133);
            charCodeNames[203] = SymbolHelper.QuoteStub(5142);
            charCodeNames[205] = SymbolHelper.QuoteStub(5157);
            charCodeNames[206] = SymbolHelper.QuoteStub(5182);
            charCodeNames[207] = SymbolHelper.QuoteStub(5195);
            charCodeNames[208] = SymbolHelper.QuoteStub(5206);
            charCodeNames[225] = SymbolHelper.QuoteStub(5219);
            charCodeNames[227] = SymbolHelper.QuoteStub(5224);
            charCodeNames[232] = SymbolHelper.QuoteStub(5247);
            charCodeNames[233] = SymbolHelper.QuoteStub(5260);
            charCodeNames[234] = SymbolHelper.QuoteStub(5273);
            charCodeNames[235] = SymbolHelper.QuoteStub(5278);
            charCodeNames[241] = SymbolHelper.QuoteStub(5303);
            charCodeNames[245] = SymbolHelper.QuoteStub(5308);
            charCodeNames[248] = SymbolHelper.QuoteStub(5325);
            charCodeNames[249] = SymbolHelper.QuoteStub(5338);
            charCodeNames[250] = SymbolHelper.QuoteStub(5351);
            charCodeNames[251] = SymbolHelper.QuoteStub(5356);
        }

        /// <summary>
        /// Code-to-glyph mapping is the identity here: code 65 maps to 65.
        /// </summary>
        internal override int DetachVector(int code)
        {
            return code;
        }

        protected override GlyphDefinition LoadClient(int code)
        {
            // A new interpreter is created on every call, so no glyph-building state carries over
            // from one code to the next.
            DockingPaneStream interpreter;
            interpreter = new DockingPaneStream(this);
            GlyphDefinition glyph;
            glyph = interpreter.RebuildView(code);
            return glyph;
        }

        internal override int Search(string name)
        {
            int index;
            index = 0;

            // Linear scan over the inherited childKeywords; the first match wins, and a name that
            // isn't found also yields 0, the same as a match at index 0.
            for (int i = 0; i < childKeywords.Length; i++)
            {
                if (childKeywords[i] == name)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        internal byte[] ConnectEmulator(int code)
        {
            byte[] charString;
            charString = null;

            // Codes outside 0 to 255, or beyond the length of childKeywords, return null without a
            // lookup, as do null names and names with no stored charstring.
            if (code >= 0 && code < 256 && code < childKeywords.Length)
            {
                string glyphName;
                glyphName = childKeywords[code];

                if (glyphName != null)
                {
                    charStrings.TryGetValue(glyphName, out charString);
                }
            }

            return charString;
        }

        internal byte[] ClearStub(int code)
        {
            byte[] charString;
            charString = null;

            // Same lookup as ConnectEmulator but through charCodeNames; for example code 65 takes
            // the name stored at charCodeNames[65] and returns its charstring bytes, or null if
            // that name was never stored.
            if (code >= 0 && code < 256)
            {
                string glyphName;
                glyphName = charCodeNames[code];

                if (glyphName != null)
                {
                    bool found = charStrings.TryGetValue(glyphName, out charString);
                }
            }

            return charString;
        }

        internal byte[] AllocateOptions(int index)
        {
            byte[] subroutine;
            subroutine = null;
            // Returns null for any index that ReadSubroutine did not store.
            bool found = subroutines.TryGetValue(index, out subroutine);
            return subroutine;
        }

        /// <summary>
        /// Reads and decodes the whole font from the stream's current position. The clear text must
        /// come first because ReadClearText stops on its ending keyword, which leaves the stream at
        /// the binary part that ReadEncryptedPart then reads.
        /// </summary>
        internal void DeployClient(System.IO.Stream stream)
        {
            byte[] clearText = new byte[16384];
            int clearTextLength = ReadClearText(stream, clearText);

            // Bytes past 256000 are not read; the buffer size caps the binary part.
            byte[] encrypted = new byte[256000];
            int encryptedLength = ReadEncryptedPart(stream, encrypted);

            int start = 0;

            // A leading byte 128 followed by 1 or 2 is treated as a six-byte header and skipped
            // before decryption starts.
            if (encrypted[0] == 128)
            {
                if (encrypted[1] == 1 || encrypted[1] == 2)
                {
                    start = 6;
                }
            }

            // Decrypts with key 55665 and drops the first four plain bytes, so the parse steps
            // below see only the text after them; the returned array is exactly the kept length,
            // which replaces encryptedLength.
            encrypted = Decrypt(encrypted, start, encryptedLength, 55665, 4);
            encryptedLength = encrypted.Length;

            // Order matters: ParseLenIV must run before the subroutine and charstring passes,
            // because both decrypt their entries with the lenIV it sets.
            ParseFontDictionary(clearText, clearTextLength);
            ParseLenIV(encrypted, encryptedLength);

            ParseSubroutines(encrypted, encryptedLength);
            ParseCharStrings(encrypted, encryptedLength);

            // Glyph count is the number of distinct charstring names stored, not the count the
            // font declares.
            ExitView = charStrings.Count;

            if (fontMatrix == null)
            {
                childMessage = 1000;
            }
            else
            {
                // Rounds the reciprocal of the matrix's first entry: a value of 0.001 gives
                // 1000.5, which truncates to 1000.
                childMessage = (ushort)(1.0 / fontMatrix.M11 + 0.5);
            }

            // Exactly one encoding record is published, with platform 3, encoding 1 and WinAnsi,
            // no matter what the header's encoding section said; the same record is also stored in
            // queryToken.
            encodingTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];

            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            encodingTable.PlatformID = 3;
            encodingTable.EncodingID = 1;
            encodingTable.Encoding = PdfFontEncoding.WinAnsiEncoding;

            encodingTables[0] = encodingTable;
            queryToken = encodingTable;
        }

        /// <summary>
        /// Copies bytes one at a time until the buffer is full, the stream ends or the five-byte
        /// keyword has just been read, and returns the stopping index.
        /// </summary>
        private int ReadClearText(System.IO.Stream stream, byte[] buffer)
        {
            int position = 0;

            while (position < buffer.Length)
            {
                int value = stream.ReadByte();

                if (value == -1)
                {
                    break;
                }

                buffer[position] = (byte)value;

                // Only byte 99 triggers the check, and the five bytes ending at the current
                // position are then compared backwards with the keyword string.
                if (buffer[position] == 99)
                {
                    string keyword = SymbolHelper.QuoteStub(17515);

                    int keywordIndex = 4;

                    int bufferIndex = position;
                    bool found = true;
                    for (; bufferIndex >= 0 && keywordIndex >= 0; bufferIndex--, keywordIndex--)
                    {
                        if (buffer[bufferIndex] != keyword[keywordIndex])
                        {
                            found = false;
                            break;
                        }
                    }

                    // The match counts only when the backward loop got far enough down the
                    // keyword, so a keyword that would start before the buffer does not count.
                    if (keywordIndex > 0)
                    {
                        found = false;
                    }

                    if (found)
                    {
                        // Breaking here skips position++, so the returned length excludes the
                        // keyword's final byte, although that byte was stored and the stream has
                        // already moved past it.
                        break;
                    }
                }

                position++;
            }

            return position;
        }

        private int ReadEncryptedPart(System.IO.Stream stream, byte[] buffer)
        {
            int value;

            {
                // Consumes spaces, line feeds and carriage returns that follow the clear text, and
                // stops after reading the first byte that is none of these.
                value = stream.ReadByte();
                int next;
                for (; value == 32 || value == 10 || value == 13; value = next)
                {
                    next = stream.ReadByte();
                }
            }

            // Steps back one byte so the first non-whitespace byte is part of the read; this needs
            // a seekable stream, since Position and Length are used.
            stream.Position = stream.Position - 1;

            int remaining = (int)(stream.Length - stream.Position);
            // A single Read call is made, so the count returned can be less than what remains in
            // the stream.
            int bytesRead = stream.Read(buffer, 0, System.Math.Min(remaining, buffer.Length));

            return bytesRead;
        }

        /// <summary>
        /// Running-key decryption: each plain byte is the cipher byte XOR bits 8 to 15 of the
        /// state, and the state then becomes (cipher byte + state) * 52845 + 22719. The first skip
        /// plain bytes are dropped; a negative skip returns an unchanged copy.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int length, int key, int skip)
        {
            byte[] result = null;

            // Out-of-range input is clamped rather than rejected: a bad offset or negative length
            // yields an empty result, and a length past the end is cut to the bytes available.
            if (offset < 0 || offset > data.Length)
            {
                length = 0;
            }
            else if (length > data.Length - offset)
            {
                length = data.Length - offset;
            }

            if (length < 0)
            {
                length = 0;
            }

            if (skip >= 0)
            {
                // Example: length 10 and skip 4 give a 6-byte result, and data[offset + 4] becomes
                // result[0].
                result = new byte[System.Math.Max(length - skip, 0)];

                int multiplier = 52845;
                int increment = 22719;

                // State is a long that is never reduced to 16 bits; only bits 8 to 15 are read,
                // and the low 16 bits of each sum and product don't depend on the higher bits, so
                // the output matches a 16-bit state, even when the unchecked long arithmetic
                // wraps.
                long state = key;

                for (int i = offset; i < offset + length; i++)
                {
                    if (i - offset >= skip)
                    {
                        result[i - offset - skip] = (byte)(data[i] ^ (state >> 8));
                    }

                    // The state advances on the cipher byte, not the plain byte, and it also
                    // advances over the skipped bytes, so they cannot be dropped before
                    // decrypting.
                    state = (data[i] + state) * multiplier + increment;
                }
            }
            else
            {
                result = new byte[length];

                if (length > 0)
                {
                    System.Buffer.BlockCopy(data, offset, result, 0, length);
                }
            }

            return result;
        }

        /// <summary>
        /// Right-to-left substring search with a bad-character shift table. It returns the
        /// zero-based index where the token starts, or -1. The scan covers the whole array from
        /// index 0 to data.Length, and every token character must be below 256 because it indexes
        /// skipTable.
        /// </summary>
        private int FindToken(byte[] data, int start, int end, string token)
        {

            int position;

            int index = 0;
            for (; index < 256; index++)
            {
                skipTable[index] = token.Length;
            }

            // Each token character gets its distance from its last occurrence to the token's end:
            // for "abc", 'a' gets 2, 'b' gets 1 and 'c' gets 0, and every other byte keeps 3.
            index = 1;
            while (index <= token.Length)
            {
                skipTable[token[index - 1]] = token.Length - index;
                index++;
            }

            int tokenLength = token.Length;
            int dataLength = data.Length;

            if (tokenLength > dataLength)
            {
                return -1;
            }

            // Position is one past the byte being compared and index is one past the token
            // character, so data[position - 1] is compared with token[index - 1].
            position = tokenLength;
            index = position;

            do
            {
                if (data[position - 1] == token[index - 1])
                {
                    position--;
                    index--;
                }
                else
                {
                    // On a mismatch the window moves by the larger of the table shift and the
                    // number of characters already matched plus one, which keeps every shift
                    // positive. Example: "abc" in "xxabc" first compares 'a' with 'c', moves 2 to
                    // position 5, then matches c, b and a and returns 2.
                    if (tokenLength - index + 1 > skipTable[data[position - 1]])
                    {
                        position += tokenLength - index + 1;
                    }
                    else
                    {
                        position += skipTable[data[position - 1]];
                    }

                    index = tokenLength;
                }
            }
            while (index >= 1 && position <= dataLength);

            // When the loop ends because index reached 0, position is the match start; a position
            // at or past the data length means the window ran off the end.
            if (position >= dataLength)
            {
                return -1;
            }

            return position;

        }

        /// <summary>
        /// Whitespace here means only space, CR and LF. The returned position is the delimiter
        /// after the token, or end; tokenLength is 0 only when no token was left before end.
        /// </summary>
        private int ReadToken(byte[] data, int position, int end, byte[] token, out int tokenLength)
        {
            int length = 0;

            while (position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }

            while (position < end && !(data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                if (length < token.Length)
                {
                    token[length] = data[position];
                    length++;
                }

                position++;
            }

            tokenLength = length;
            return position;
        }

        /// <summary>
        /// Splits a token exactly as ReadToken does and reads it as decimal digits from the last
        /// digit to the first: "123" gives 3*1 + 2*10 + 1*100 = 123. Each byte is used as byte
        /// minus '0' with no check, so signs and other characters give meaningless values, and an
        /// empty token gives 0.
        /// </summary>
        private int ReadInteger(byte[] data, int position, int end, byte[] digits, out int value)
        {
            int length = 0;

            // skip ignorable characters
            while (position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10))
            {
                position++;
            }

            while (position < end && data[position] != 32 && data[position] != 13 && data[position] != 10)
            {
                if (length < digits.Length)
                {
                    digits[length] = data[position];
                    length++;
                }

                position++;
            }

            value = 0;
            length--;

            int factor = 1;
            for (; length >= 0; length--)
            {
                value += (digits[length] - (int)'0') * factor;
                factor *= 10;
            }

            return position;
        }

        /// <summary>
        /// Returns every number read before the closing character; if the close never comes,
        /// numbers are read until the data ends, and a token that fails to parse still adds 0
        /// because TryParse sets its output to 0.
        /// </summary>
        private double[] ReadNumberArray(byte[] data, int position, int end, char openChar, char closeChar)
        {
            System.Collections.Generic.List<double> numbers = new System.Collections.Generic.List<double>();

            int tokenLength = 0;
            double number = 0.0;
            bool closed = false;

            // skip ignorable characters

            for (; position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
            {
            }

            // The opening character is skipped only when it stands at the first non-whitespace
            // position, so a caller may pass a position already past it.
            if (position < end)
            {
                // skip the opening '[' or '{' character
                if (data[position] == openChar)
                {
                    position++;
                }

                do
                {
                    position = ReadToken(data, position, end, this.tokenBuffer, out tokenLength);

                    // A token whose end reaches the data end is dropped along with the loop, so an
                    // array that runs to the last byte loses its last number.
                    if (tokenLength == 0 || position >= end)
                    {
                        break;
                    }

                    // A closing bracket stuck to the last number (as in "0]" or "898}readonly") is
                    // cut off with any word after it, and that number still counts. A bracket
                    // standing alone ends the array without adding a number.
                    int close = Array.IndexOf(this.tokenBuffer, (byte)closeChar, 0, tokenLength);

                    if (close >= 0)
                    {
                        tokenLength = close;

                        if (tokenLength == 0)
                        {
                            break;
                        }

                        closed = true;
                    }

                    bool parsed = double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);

                    numbers.Add(number);

                } while (!closed);
            }

            return numbers.ToArray();
        }

        /// <summary>
        /// Compares each byte with the string's character code, so only single-byte characters can
        /// ever match.
        /// </summary>
        private bool TokenEquals(byte[] token, int tokenLength, string text)
        {
            if (tokenLength != text.Length)
            {
                return false;
            }

            for (int i = 0; i < tokenLength; i++)
            {
                if (token[i] != text[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads three header keys in turn: a matrix of at least six numbers, a bounding box of at
        /// least four numbers in braces or brackets, and the encoding section. A key that is
        /// missing, or an array that is too short, leaves the earlier value in place.
        /// </summary>
        private void ParseFontDictionary(byte[] data, int length)
        {
            int tokenLength = 0;
            int position = 0;

            int found;
            int start = 0;

            // FontMatrix
            found = FindToken(data, start, length, SymbolHelper.QuoteStub(17526));

            if (found != -1)
            {
                double[] matrix = ReadNumberArray(data, found + SymbolHelper.QuoteStub(17526).Length, length, '[', ']');

                if (matrix.Length >= 6)
                {
                    fontMatrix = new MivaFen.Graphics.PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            // FontBBox
            found = FindToken(data, start, length, SymbolHelper.QuoteStub(17549));

            if (found != -1)
            {
                int boxStart = found + SymbolHelper.QuoteStub(17549).Length;

                while (boxStart < length && (data[boxStart] == 32 || data[boxStart] == 13 || data[boxStart] == 10))
                {
                    boxStart++;
                }

                // The bounding box may use either bracket form, and the close character passed on
                // is chosen to match the opener actually found.
                bool braced = boxStart < length && data[boxStart] == '{';
                double[] box = ReadNumberArray(data, boxStart, length, braced ? '{' : '[', braced ? '}' : ']');

                if (box.Length >= 4)
                {
                    queryMap = new MivaFen.Rendering.Core.BoundingBox(box[0], box[1], box[2], box[3]);
                }
            }

            // Encoding
            found = FindToken(data, start, length, SymbolHelper.QuoteStub(17568));

            if (found != -1)
            {
                position = ReadToken(data, found + SymbolHelper.QuoteStub(17568).Length, length, this.tokenBuffer, out tokenLength);

                bool isEntry = false;
                int state = -1;
                bool parsed = false;
                int code = 0;

                // When the encoding value is the named one, parsing stops here and both name
                // tables keep their defaults.
                namedEncoding = TokenEquals(this.tokenBuffer, tokenLength, SymbolHelper.QuoteStub(17587));

                if (namedEncoding)
                {
                    return;
                }

                string name;

                int count = 0;
                // The value after the key must read as a positive integer for the entries to be
                // parsed; it only gates the loop and is not used as a limit on how many entries
                // are read.
                bool countParsed = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out count);

                if (count <= 0)
                {
                    return;
                }

                // Three-state reader: the entry keyword sets state 1, the next token that parses
                // as an integer becomes the code and sets state 2, and the token after that is the
                // name; a non-integer in state 1 keeps waiting for a code.
                while (true)
                {
                    position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

                    if (tokenLength == 0 || position >= length)
                    {
                        break;
                    }

                    isEntry = TokenEquals(this.tokenBuffer, tokenLength, SymbolHelper.QuoteStub(17620));

                    if (isEntry)
                    {
                        state = 1;
                    }
                    else if (state == 1)
                    {
                        parsed = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out code);

                        if (parsed)
                        {
                            state = 2;
                        }
                    }
                    else if (state == 2)
                    {
                        name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

                        if (code >= 0 && code < encodingNames.Length && code < charCodeNames.Length)
                        {
                            // Substring(1) drops the name's first character, its leading '/'; a
                            // code outside 0 to 255 is read but not stored.
                            encodingNames[code] = name.Substring(1);
                            charCodeNames[code] = name.Substring(1);
                        }

                        state = -1;
                    }
                    else if (TokenEquals(this.tokenBuffer, tokenLength, SymbolHelper.QuoteStub(17627)))
                    {
                        // The end keyword stops the loop only outside an entry, since in states 1
                        // and 2 every token is taken as a code or a name.
                        break;
                    }
                }
            }
        }

        private void ParseLenIV(byte[] data, int length)
        {

            int start = 0;

            // If the key is missing, lenIV keeps its default of 4.
            int position = FindToken(data, start, length, SymbolHelper.QuoteStub(17644));

            if (position == -1)
            {
                return;
            }

            // Moves six bytes past the start of the match before reading the value.
            position += 6;

            int tokenLength = 0;
            ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            if (tokenLength > 0)
            {
                // A token that fails to parse sets lenIV to 0, because TryParse writes 0 to its
                // output on failure, and every later entry is then decrypted with no bytes
                // dropped.
                bool parsed = int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lenIV);
            }
        }

        private void ParseSubroutines(byte[] data, int length)
        {
            int start = 0;

            int position = FindToken(data, start, length, SymbolHelper.QuoteStub(17657));

            if (position == -1)
            {
                return;
            }

            position += 6;

            int count = 0;

            // read number of subroutines
            position = ReadInteger(data, position, length, this.tokenBuffer, out count);

            int tokenLength = 0;
            bool isEntry = false;

            // Skips tokens up to the first entry keyword; if none is found before the data ends,
            // no subroutines are read.
            do
            {
                position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

                if (tokenLength == 0 || position >= length)
                {
                    break;
                }

                isEntry = TokenEquals(this.tokenBuffer, tokenLength, SymbolHelper.QuoteStub(17620));

            } while (!isEntry);

            if (isEntry)
            {
                // Moves back three bytes so the first ReadSubroutine call begins its token read
                // there, rather than after the keyword just matched.
                position -= 3;
                for (int i = 0; i < count && position < length; i++)
                {
                    int previous = position;
                    ReadSubroutine(data, length, ref position);

                    // Stops when an entry didn't move the position, so malformed data cannot loop
                    // for the full count.
                    if (position <= previous)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one entry: the entry keyword, an index, a byte length, a separator token, one
        /// byte, then that many binary bytes. Example: index 5 and length 23 with lenIV 4 store 19
        /// decrypted bytes under key 5.
        /// </summary>
        private void ReadSubroutine(byte[] data, int length, ref int position)
        {
            int tokenLength = 0;

            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            if (tokenLength == 0 || position >= length)
            {
                return;
            }

            bool isEntry = TokenEquals(this.tokenBuffer, tokenLength, SymbolHelper.QuoteStub(17620));

            if (!isEntry)
            {
                return;
            }

            int index = 0;

            // get subroutine index
            position = ReadInteger(data, position, length, this.tokenBuffer, out index);

            // A negative index, which ReadInteger can produce from a sign byte, skips the entry
            // without reading its data.
            if (index >= 0)
            {
                int dataLength = 0;

                // get number of bytes of the subroutine data
                position = ReadInteger(data, position, length, this.tokenBuffer, out dataLength);

                if (dataLength > 0)
                {
                    // move to start of subroutine data
                    position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
                    // Skips the single byte between the separator token and the binary data; the
                    // data may itself contain whitespace, so its extent comes from the declared
                    // length and not from token scanning.
                    position++;

                    // decrypt subroutine data and associate with its index
                    byte[] subroutine = Decrypt(data, position, dataLength, 4330, lenIV);
                    subroutines[index] = subroutine;

                    position += dataLength;

                    // move to next subroutine
                    while (position < length && data[position] != 10 && data[position] != 13)
                    {
                        position++;
                    }
                }
            }
        }

        private void ParseCharStrings(byte[] data, int length)
        {
            int start = 0;
            int position = FindToken(data, start, length, SymbolHelper.QuoteStub(17670));

            if (position == -1)
            {
                return;
            }

            // move to CharStrings dictionary
            position += 12;

            int count = 0;

            position = ReadInteger(data, position, length, this.tokenBuffer, out count);

            // The first entry begins at the next '/' byte after the count.
            for (; position < length && data[position] != '/'; position++)
            {
            }

            // Reads at most the declared count of entries and stops early when an entry fails to
            // move the position.
            for (int i = 0; i < count && position < length; i++)
            {
                int previous = position;

                // read CharString name and data
                ReadCharString(data, length, ref position);

                if (position <= previous)
                {
                    break;
                }
            }
        }

        private void ReadCharString(byte[] data, int length, ref int position)
        {
            // must begin with '/' char
            if (position >= data.Length || data[position] != '/')
            {
                return;
            }

            int tokenLength = 0;

            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            string glyphName = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
            glyphName = glyphName.Substring(1); // strip '/' prefix

            int dataLength = 0;

            // get glyph charstring length
            position = ReadInteger(data, position, length, this.tokenBuffer, out dataLength);

            // Reads the separator token after the length; the byte after it is then skipped so
            // position lands on the first binary byte.
            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
            position++;

            // decrypt charstring data and associate with glyph name
            byte[] charString = Decrypt(data, position, dataLength, 4330, lenIV);
            charStrings[glyphName] = charString;

            position += dataLength;

            // move to next charstring
            position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

            while (position < length && (data[position] == ' ' || data[position] == 13 || data[position] == 10))
            {
                position++;
            }
        }
    }
}
