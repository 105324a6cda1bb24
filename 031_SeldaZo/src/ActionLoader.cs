/*
 * Loads an encrypted font program file and serves its glyph programs on request. RemoveControl
 * reads the plain header up to an end marker, reads the rest of the stream and decrypts it with a
 * rolling-key cipher. It then parses the font matrix, bounding box and encoding from the header,
 * and a skip length plus two tables of separately encrypted programs from the decrypted body. The
 * programs are kept in dictionaries keyed by number and by character name, which ReplaceStore,
 * CopyBookmark and UpdateProject look up. Every parsing helper shares the tokenBuffer and
 * shiftTable scratch fields, so one instance must not load two streams at once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    /// <summary>
    /// Represents a font provider that loads encrypted font programs.
    /// </summary>
    class ActionLoader : QueueProvider
    {
        #region Private fields
        /// <summary>
        /// Set only by ReadFontInfo, when the token after the encoding keyword matches a fixed
        /// name; it stays false if the header has no encoding keyword.
        /// </summary>
        private bool encodingIsNamed;
        /// <summary>
        /// Starts as a default matrix from the constructor and is replaced only when the header
        /// holds at least six numbers after the matrix keyword; RemoveControl derives the
        /// units-per-em value from its M11.
        /// </summary>
        private PdfMatrix fontMatrix;
        /// <summary>
        /// Shared 1024-byte scratch buffer for ReadToken, ReadNumber and ReadArray; any token
        /// longer than this is cut to 1024 bytes, but the read position still moves past the whole
        /// token.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// 256 character names indexed by character code, exposed through UnregisterStream;
        /// LoadDefault fills it and explicit encoding entries in the header overwrite single slots.
        /// </summary>
        private string[] encodingNames;
        /// <summary>
        /// Separate array with the same content as encodingNames, used by CopyBookmark;
        /// ReadFontInfo writes both together, so changing one array does not change the other.
        /// </summary>
        private string[] charCodeNames;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted program. The default of 4 holds
        /// until ReadSkipLength finds its keyword, and it must be set before the program tables are
        /// read.
        /// </summary>
        private int skipLength;
        /// <summary>
        /// Per-byte shift distances rebuilt by every FindString call; it is instance state, so
        /// searches on one loader must not run concurrently.
        /// </summary>
        private int[] shiftTable;
        /// <summary>
        /// Decrypted programs keyed by their declared index; a duplicate index in the data
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<int, byte[]> indexedPrograms;
        /// <summary>
        /// Decrypted programs keyed by character name without the leading slash; a repeated name
        /// keeps the last program read.
        /// </summary>
        private Dictionary<string, byte[]> namedPrograms;
        /// <summary>
        /// Null until RemoveControl runs, then a one-element array holding the default encoding
        /// record.
        /// </summary>
        private OtfEncodingRecordTable[] encodings;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes the default object.
        /// </summary>
        internal ActionLoader()
        {
            fontMatrix = new PdfMatrix();
            tokenBuffer = new byte[1024];
            shiftTable = new int[256];
            // Default leading-byte count used when the decrypted data declares none.
            skipLength = 4;
            indexedPrograms = new Dictionary<int, byte[]>();
            namedPrograms = new Dictionary<string, byte[]>();
            fontHandle = ConfigService.currentManager;

            // Must run after the arrays above exist; it creates both name tables so lookups work
            // even before a font is loaded.
            LoadDefault();
        }
        #endregion
        #region Internal properties
        /// <summary>
        /// Represents whether the font uses a named encoding.
        /// </summary>
        internal bool ExtractClient
        {
            get
            {
                // Reports the result of the last ReadFontInfo call; before RemoveControl it is
                // false.
                return encodingIsNamed;
            }
        }
        /// <summary>
        /// Represents array of character names for each character index.
        /// </summary>
        internal override string[] UnregisterStream
        {
            get
            {
                // Returns the live array, not a copy, so writes by a caller change the names this
                // loader uses.
                return encodingNames;
            }
        }
        /// <summary>
        /// Represents the array of OT encodings.
        /// </summary>
        internal override OtfEncodingRecordTable[] OpenBitmap
        {
            get
            {
                // Null until RemoveControl has loaded a font.
                return encodings;
            }
        }
        #endregion
        #region Internal methods
        /// <summary>
        /// Checks the start of the font stream.
        /// </summary>
        /// <param name="stream">The font stream.</param>
        /// <returns>Returns whether the stream starts with a supported header.</returns>
        internal static bool CloneTreeNode(Stream stream)
        {
            // Only the first 24 bytes are examined, so either marker must begin within them.
            byte[] buffer = new byte[24];

            // Read may return fewer bytes; the rest of the buffer stays zero. The stream is not
            // rewound, so a caller that goes on to load the font must reset the position first.
            stream.Read(buffer, 0, buffer.Length);

            string content = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            // The check passes when either of the two markers appears anywhere in the decoded
            // bytes.
            if (content.IndexOf(ConditionSet.ShowStub(45803)) == -1 && content.IndexOf(ConditionSet.ShowStub(45824)) == -1)
            {
                return false;
            }

            return true;
        }
        #endregion
        #region Private method
        /// <summary>
        /// Loads the default character names.
        /// </summary>
        private void LoadDefault()
        {
            // Creates a new array each time, replacing any names a previous header parse wrote.
            this.encodingNames = new string[256];
            #region Initialize standard font encodings
            // Every slot first gets the same filler name; codes not set below (0 to 31, 127 to
            // 160, and gaps such as 176, 181, 209 to 224 and 252 to 255) keep it.
            for (int i = 0; i < this.encodingNames.Length; i++)
            {
                this.encodingNames[i] = ConditionSet.ShowStub(31876);
            }
            // From here each printable code gets its own name; the same list is repeated for
            // charCodeNames below.
            this.encodingNames[32] = ConditionSet.ShowStub(31891);
            this.encodingNames[33] = ConditionSet.ShowStub(31902);
            this.encodingNames[34] = ConditionSet.ShowStub(31915);
            this.encodingNames[35] = ConditionSet.ShowStub(31932);
            this.encodingNames[36] = ConditionSet.ShowStub(31953);
            this.encodingNames[37] = ConditionSet.ShowStub(31966);
            this.encodingNames[38] = ConditionSet.ShowStub(31981);
            this.encodingNames[39] = ConditionSet.ShowStub(32000);
            this.encodingNames[40] = ConditionSet.ShowStub(32021);
            this.encodingNames[41] = ConditionSet.ShowStub(32040);
            this.encodingNames[42] = ConditionSet.ShowStub(32061);
            this.encodingNames[43] = ConditionSet.ShowStub(32078);
            this.encodingNames[44] = ConditionSet.ShowStub(32087);
            this.encodingNames[45] = ConditionSet.ShowStub(32098);
            this.encodingNames[46] = ConditionSet.ShowStub(32111);
            this.encodingNames[47] = ConditionSet.ShowStub(32124);
            this.encodingNames[48] = ConditionSet.ShowStub(32135);
            this.encodingNames[49] = ConditionSet.ShowStub(32144);
            this.encodingNames[50] = ConditionSet.ShowStub(32151);
            this.encodingNames[51] = ConditionSet.ShowStub(32158);
            this.encodingNames[52] = ConditionSet.ShowStub(32169);
            this.encodingNames[53] = ConditionSet.ShowStub(32178);
            this.encodingNames[54] = ConditionSet.ShowStub(32187);
            this.encodingNames[55] = ConditionSet.ShowStub(32194);
            this.encodingNames[56] = ConditionSet.ShowStub(32205);
            this.encodingNames[57] = ConditionSet.ShowStub(32216);
            this.encodingNames[58] = ConditionSet.ShowStub(32225);
            this.encodingNames[59] = ConditionSet.ShowStub(32236);
            this.encodingNames[60] = ConditionSet.ShowStub(32255);
            this.encodingNames[61] = ConditionSet.ShowStub(32264);
            this.encodingNames[62] = ConditionSet.ShowStub(32275);
            this.encodingNames[63] = ConditionSet.ShowStub(32290);
            this.encodingNames[64] = ConditionSet.ShowStub(32307);
            this.encodingNames[65] = ConditionSet.ShowStub(32312);
            this.encodingNames[66] = ConditionSet.ShowStub(32315);
            this.encodingNames[67] = ConditionSet.ShowStub(32318);
            this.encodingNames[68] = ConditionSet.ShowStub(32321);
            this.encodingNames[69] = ConditionSet.ShowStub(32324);
            this.encodingNames[70] = ConditionSet.ShowStub(32327);
            this.encodingNames[71] = ConditionSet.ShowStub(32330);
            this.encodingNames[72] = ConditionSet.ShowStub(166);
            this.encodingNames[73] = ConditionSet.ShowStub(32333);
            this.encodingNames[74] = ConditionSet.ShowStub(32336);
            this.encodingNames[75] = ConditionSet.ShowStub(32339);
            this.encodingNames[76] = ConditionSet.ShowStub(32342);
            this.encodingNames[77] = ConditionSet.ShowStub(32345);
            this.encodingNames[78] = ConditionSet.ShowStub(32348);
            this.encodingNames[79] = ConditionSet.ShowStub(32351);
            this.encodingNames[80] = ConditionSet.ShowStub(32354);
            this.encodingNames[81] = ConditionSet.ShowStub(32357);
            this.encodingNames[82] = ConditionSet.ShowStub(32360);
            this.encodingNames[83] = ConditionSet.ShowStub(32363);
            this.encodingNames[84] = ConditionSet.ShowStub(32366);
            this.encodingNames[85] = ConditionSet.ShowStub(32369);
            this.encodingNames[86] = ConditionSet.ShowStub(163);
            this.encodingNames[87] = ConditionSet.ShowStub(32372);
            this.encodingNames[88] = ConditionSet.ShowStub(32375);
            this.encodingNames[89] = ConditionSet.ShowStub(32378);
            this.encodingNames[90] = ConditionSet.ShowStub(32381);
            this.encodingNames[91] = ConditionSet.ShowStub(32384);
            this.encodingNames[92] = ConditionSet.ShowStub(32407);
            this.encodingNames[93] = ConditionSet.ShowStub(32426);
            this.encodingNames[94] = ConditionSet.ShowStub(32451);
            this.encodingNames[95] = ConditionSet.ShowStub(32474);
            this.encodingNames[96] = ConditionSet.ShowStub(32495);
            this.encodingNames[97] = ConditionSet.ShowStub(32514);
            this.encodingNames[98] = ConditionSet.ShowStub(32517);
            this.encodingNames[99] = ConditionSet.ShowStub(32520);
            this.encodingNames[100] = ConditionSet.ShowStub(30634);
            this.encodingNames[101] = ConditionSet.ShowStub(32523);
            this.encodingNames[102] = ConditionSet.ShowStub(32526);
            this.encodingNames[103] = ConditionSet.ShowStub(31032);
            this.encodingNames[104] = ConditionSet.ShowStub(32529);
            this.encodingNames[105] = ConditionSet.ShowStub(32532);
            this.encodingNames[106] = ConditionSet.ShowStub(32535);
            this.encodingNames[107] = ConditionSet.ShowStub(32538);
            this.encodingNames[108] = ConditionSet.ShowStub(32541);
            this.encodingNames[109] = ConditionSet.ShowStub(32544);
            this.encodingNames[110] = ConditionSet.ShowStub(32547);
            this.encodingNames[111] = ConditionSet.ShowStub(32550);
            this.encodingNames[112] = ConditionSet.ShowStub(32553);
            this.encodingNames[113] = ConditionSet.ShowStub(32556);
            this.encodingNames[114] = ConditionSet.ShowStub(32559);
            this.encodingNames[115] = ConditionSet.ShowStub(32562);
            this.encodingNames[116] = ConditionSet.ShowStub(32565);
            this.encodingNames[117] = ConditionSet.ShowStub(32568);
            this.encodingNames[118] = ConditionSet.ShowStub(32571);
            this.encodingNames[119] = ConditionSet.ShowStub(32574);
            this.encodingNames[120] = ConditionSet.ShowStub(32577);
            this.encodingNames[121] = ConditionSet.ShowStub(32580);
            this.encodingNames[122] = ConditionSet.ShowStub(32583);
            this.encodingNames[123] = ConditionSet.ShowStub(32586);
            this.encodingNames[124] = ConditionSet.ShowStub(32605);
            this.encodingNames[125] = ConditionSet.ShowStub(32612);
            this.encodingNames[126] = ConditionSet.ShowStub(32633);
            this.encodingNames[161] = ConditionSet.ShowStub(32654);
            this.encodingNames[162] = ConditionSet.ShowStub(32675);
            this.encodingNames[163] = ConditionSet.ShowStub(32684);
            this.encodingNames[164] = ConditionSet.ShowStub(32701);
            this.encodingNames[165] = ConditionSet.ShowStub(32718);
            this.encodingNames[166] = ConditionSet.ShowStub(32725);
            this.encodingNames[167] = ConditionSet.ShowStub(32738);
            this.encodingNames[168] = ConditionSet.ShowStub(45853);
            this.encodingNames[169] = ConditionSet.ShowStub(32770);
            this.encodingNames[170] = ConditionSet.ShowStub(32793);
            this.encodingNames[171] = ConditionSet.ShowStub(32818);
            this.encodingNames[172] = ConditionSet.ShowStub(32845);
            this.encodingNames[173] = ConditionSet.ShowStub(32872);
            this.encodingNames[174] = ConditionSet.ShowStub(32901);
            this.encodingNames[175] = ConditionSet.ShowStub(32906);
            this.encodingNames[177] = ConditionSet.ShowStub(32911);
            this.encodingNames[178] = ConditionSet.ShowStub(32924);
            this.encodingNames[179] = ConditionSet.ShowStub(32937);
            this.encodingNames[180] = ConditionSet.ShowStub(32956);
            this.encodingNames[182] = ConditionSet.ShowStub(32985);
            this.encodingNames[183] = ConditionSet.ShowStub(33004);
            this.encodingNames[184] = ConditionSet.ShowStub(33017);
            this.encodingNames[185] = ConditionSet.ShowStub(33046);
            this.encodingNames[186] = ConditionSet.ShowStub(33071);
            this.encodingNames[187] = ConditionSet.ShowStub(33098);
            this.encodingNames[188] = ConditionSet.ShowStub(33127);
            this.encodingNames[189] = ConditionSet.ShowStub(33144);
            this.encodingNames[191] = ConditionSet.ShowStub(33167);
            this.encodingNames[193] = ConditionSet.ShowStub(33192);
            this.encodingNames[194] = ConditionSet.ShowStub(33203);
            this.encodingNames[195] = ConditionSet.ShowStub(33214);
            this.encodingNames[196] = ConditionSet.ShowStub(33235);
            this.encodingNames[197] = ConditionSet.ShowStub(33246);
            this.encodingNames[198] = ConditionSet.ShowStub(33259);
            this.encodingNames[199] = ConditionSet.ShowStub(33270);
            this.encodingNames[200] = ConditionSet.ShowStub(33289);
            this.encodingNames[202] = ConditionSet.ShowStub(33306);
            this.encodingNames[203] = ConditionSet.ShowStub(33315);
            this.encodingNames[205] = ConditionSet.ShowStub(33330);
            this.encodingNames[206] = ConditionSet.ShowStub(33355);
            this.encodingNames[207] = ConditionSet.ShowStub(33368);
            this.encodingNames[208] = ConditionSet.ShowStub(33379);
            this.encodingNames[225] = ConditionSet.ShowStub(33392);
            this.encodingNames[227] = ConditionSet.ShowStub(33397);
            this.encodingNames[232] = ConditionSet.ShowStub(33420);
            this.encodingNames[233] = ConditionSet.ShowStub(33433);
            this.encodingNames[234] = ConditionSet.ShowStub(33446);
            this.encodingNames[235] = ConditionSet.ShowStub(33451);
            this.encodingNames[241] = ConditionSet.ShowStub(33476);
            this.encodingNames[245] = ConditionSet.ShowStub(33481);
            this.encodingNames[248] = ConditionSet.ShowStub(33498);
            this.encodingNames[249] = ConditionSet.ShowStub(33511);
            this.encodingNames[250] = ConditionSet.ShowStub(33524);
            this.encodingNames[251] = ConditionSet.ShowStub(33529);
            #endregion

            // Built with the same entries as encodingNames, as a separate array.
            this.charCodeNames = new string[256];
            #region Initialize character code names
            // Same filler as in the first table, so the two tables agree in every slot.
            for (int i = 0; i < this.charCodeNames.Length; i++)
            {
                this.charCodeNames[i] = ConditionSet.ShowStub(31876);
            }
            // These assignments mirror the encodingNames block entry for entry; a change to one
            // block needs the same change in the other, or CopyBookmark and UnregisterStream will
            // disagree.
            this.charCodeNames[32] = ConditionSet.ShowStub(31891);
            this.charCodeNames[33] = ConditionSet.ShowStub(31902);
            this.charCodeNames[34] = ConditionSet.ShowStub(31915);
            this.charCodeNames[35] = ConditionSet.ShowStub(31932);
            this.charCodeNames[36] = ConditionSet.ShowStub(31953);
            this.charCodeNames[37] = ConditionSet.ShowStub(31966);
            this.charCodeNames[38] = ConditionSet.ShowStub(31981);
            this.charCodeNames[39] = ConditionSet.ShowStub(32000);
            this.charCodeNames[40] = ConditionSet.ShowStub(32021);
            this.charCodeNames[41] = ConditionSet.ShowStub(32040);
            this.charCodeNames[42] = ConditionSet.ShowStub(32061);
            this.charCodeNames[43] = ConditionSet.ShowStub(32078);
            this.charCodeNames[44] = ConditionSet.ShowStub(32087);
            this.charCodeNames[45] = ConditionSet.ShowStub(32098);
            this.charCodeNames[46] = ConditionSet.ShowStub(32111);
            this.charCodeNames[47] = ConditionSet.ShowStub(32124);
            this.charCodeNames[48] = ConditionSet.ShowStub(32135);
            this.charCodeNames[49] = ConditionSet.ShowStub(32144);
            this.charCodeNames[50] = ConditionSet.ShowStub(32151);
            this.charCodeNames[51] = ConditionSet.ShowStub(32158);
            this.charCodeNames[52] = ConditionSet.ShowStub(32169);
            this.charCodeNames[53] = ConditionSet.ShowStub(32178);
            this.charCodeNames[54] = ConditionSet.ShowStub(32187);
            this.charCodeNames[55] = ConditionSet.ShowStub(32194);
            this.charCodeNames[56] = ConditionSet.ShowStub(32205);
            this.charCodeNames[57] = ConditionSet.ShowStub(32216);
            this.charCodeNames[58] = ConditionSet.ShowStub(32225);
            this.charCodeNames[59] = ConditionSet.ShowStub(32236);
            this.charCodeNames[60] = ConditionSet.ShowStub(32255);
            this.charCodeNames[61] = ConditionSet.ShowStub(32264);
            this.charCodeNames[62] = ConditionSet.ShowStub(32275);
            this.charCodeNames[63] = ConditionSet.ShowStub(32290);
            this.charCodeNames[64] = ConditionSet.ShowStub(32307);
            this.charCodeNames[65] = ConditionSet.ShowStub(32312);
            this.charCodeNames[66] = ConditionSet.ShowStub(32315);
            this.charCodeNames[67] = ConditionSet.ShowStub(32318);
            this.charCodeNames[68] = ConditionSet.ShowStub(32321);
            this.charCodeNames[69] = ConditionSet.ShowStub(32324);
            this.charCodeNames[70] = ConditionSet.ShowStub(32327);
            this.charCodeNames[71] = ConditionSet.ShowStub(32330);
            this.charCodeNames[72] = ConditionSet.ShowStub(166);
            this.charCodeNames[73] = ConditionSet.ShowStub(32333);
            this.charCodeNames[74] = ConditionSet.ShowStub(32336);
            this.charCodeNames[75] = ConditionSet.ShowStub(32339);
            this.charCodeNames[76] = ConditionSet.ShowStub(32342);
            this.charCodeNames[77] = ConditionSet.ShowStub(32345);
            this.charCodeNames[78] = ConditionSet.ShowStub(32348);
            this.charCodeNames[79] = ConditionSet.ShowStub(32351);
            this.charCodeNames[80] = ConditionSet.ShowStub(32354);
            this.charCodeNames[81] = ConditionSet.ShowStub(32357);
            this.charCodeNames[82] = ConditionSet.ShowStub(32360);
            this.charCodeNames[83] = ConditionSet.ShowStub(32363);
            this.charCodeNames[84] = ConditionSet.ShowStub(32366);
            this.charCodeNames[85] = ConditionSet.ShowStub(32369);
            this.charCodeNames[86] = ConditionSet.ShowStub(163);
            this.charCodeNames[87] = ConditionSet.ShowStub(32372);
            this.charCodeNames[88] = ConditionSet.ShowStub(32375);
            this.charCodeNames[89] = ConditionSet.ShowStub(32378);
            this.charCodeNames[90] = ConditionSet.ShowStub(32381);
            this.charCodeNames[91] = ConditionSet.ShowStub(32384);
            this.charCodeNames[92] = ConditionSet.ShowStub(32407);
            this.charCodeNames[93] = ConditionSet.ShowStub(32426);
            this.charCodeNames[94] = ConditionSet.ShowStub(32451);
            this.charCodeNames[95] = ConditionSet.ShowStub(32474);
            this.charCodeNames[96] = ConditionSet.ShowStub(32495);
            this.charCodeNames[97] = ConditionSet.ShowStub(32514);
            this.charCodeNames[98] = ConditionSet.ShowStub(32517);
            this.charCodeNames[99] = ConditionSet.ShowStub(32520);
            this.charCodeNames[100] = ConditionSet.ShowStub(30634);
            this.charCodeNames[101] = ConditionSet.ShowStub(32523);
            this.charCodeNames[102] = ConditionSet.ShowStub(32526);
            this.charCodeNames[103] = ConditionSet.ShowStub(31032);
            this.charCodeNames[104] = ConditionSet.ShowStub(32529);
            this.charCodeNames[105] = ConditionSet.ShowStub(32532);
            this.charCodeNames[106] = ConditionSet.ShowStub(32535);
            this.charCodeNames[107] = ConditionSet.ShowStub(32538);
            this.charCodeNames[108] = ConditionSet.ShowStub(32541);
            this.charCodeNames[109] = ConditionSet.ShowStub(32544);
            this.charCodeNames[110] = ConditionSet.ShowStub(32547);
            this.charCodeNames[111] = ConditionSet.ShowStub(32550);
            this.charCodeNames[112] = ConditionSet.ShowStub(32553);
            this.charCodeNames[113] = ConditionSet.ShowStub(32556);
            this.charCodeNames[114] = ConditionSet.ShowStub(32559);
            this.charCodeNames[115] = ConditionSet.ShowStub(32562);
            this.charCodeNames[116] = ConditionSet.ShowStub(32565);
            this.charCodeNames[117] = ConditionSet.ShowStub(32568);
            this.charCodeNames[118] = ConditionSet.ShowStub(32571);
            this.charCodeNames[119] = ConditionSet.ShowStub(32574);
            this.charCodeNames[120] = ConditionSet.ShowStub(32577);
            this.charCodeNames[121] = ConditionSet.ShowStub(32580);
            this.charCodeNames[122] = ConditionSet.ShowStub(32583);
            this.charCodeNames[123] = ConditionSet.ShowStub(32586);
            this.charCodeNames[124] = ConditionSet.ShowStub(32605);
            this.charCodeNames[125] = ConditionSet.ShowStub(32612);
            this.charCodeNames[126] = ConditionSet.ShowStub(32633);
            this.charCodeNames[161] = ConditionSet.ShowStub(32654);
            this.charCodeNames[162] = ConditionSet.ShowStub(32675);
            this.charCodeNames[163] = ConditionSet.ShowStub(32684);
            this.charCodeNames[164] = ConditionSet.ShowStub(32701);
            this.charCodeNames[165] = ConditionSet.ShowStub(32718);
            this.charCodeNames[166] = ConditionSet.ShowStub(32725);
            this.charCodeNames[167] = ConditionSet.ShowStub(32738);
            this.charCodeNames[168] = ConditionSet.ShowStub(45853);
            this.charCodeNames[169] = ConditionSet.ShowStub(32770);
            this.charCodeNames[170] = ConditionSet.ShowStub(32793);
            this.charCodeNames[171] = ConditionSet.ShowStub(32818);
            this.charCodeNames[172] = ConditionSet.ShowStub(32845);
            this.charCodeNames[173] = ConditionSet.ShowStub(32872);
            this.charCodeNames[174] = ConditionSet.ShowStub(32901);
            this.charCodeNames[175] = ConditionSet.ShowStub(32906);
            this.charCodeNames[177] = ConditionSet.ShowStub(32911);
            this.charCodeNames[178] = ConditionSet.ShowStub(32924);
            this.charCodeNames[179] = ConditionSet.ShowStub(32937);
            this.charCodeNames[180] = ConditionSet.ShowStub(32956);
            this.charCodeNames[182] = ConditionSet.ShowStub(32985);
            this.charCodeNames[183] = ConditionSet.ShowStub(33004);
            this.charCodeNames[184] = ConditionSet.ShowStub(33017);
            this.charCodeNames[185] = ConditionSet.ShowStub(33046);
            this.charCodeNames[186] = ConditionSet.ShowStub(33071);
            this.charCodeNames[187] = ConditionSet.ShowStub(33098);
            this.charCodeNames[188] = ConditionSet.ShowStub(33127);
            this.charCodeNames[189] = ConditionSet.ShowStub(33144);
            this.charCodeNames[191] = ConditionSet.ShowStub(33167);
            this.charCodeNames[193] = ConditionSet.ShowStub(33192);
            this.charCodeNames[194] = ConditionSet.ShowStub(33203);
            this.charCodeNames[195] = ConditionSet.ShowStub(33214);
            this.charCodeNames[196] = ConditionSet.ShowStub(33235);
            this.charCodeNames[197] = ConditionSet.ShowStub(33246);
            this.charCodeNames[198] = ConditionSet.ShowStub(33259);
            this.charCodeNames[199] = ConditionSet.ShowStub(33270);
            this.charCodeNames[200] = ConditionSet.ShowStub(33289);
            this.charCodeNames[202] = ConditionSet.ShowStub(33306);
            this.charCodeNames[203] = ConditionSet.ShowStub(33315);
            this.charCodeNames[205] = ConditionSet.ShowStub(33330);
            this.charCodeNames[206] = ConditionSet.ShowStub(33355);
            this.charCodeNames[207] = ConditionSet.ShowStub(33368);
            this.charCodeNames[208] = ConditionSet.ShowStub(33379);
            this.charCodeNames[225] = ConditionSet.ShowStub(33392);
            this.charCodeNames[227] = ConditionSet.ShowStub(33397);
            this.charCodeNames[232] = ConditionSet.ShowStub(33420);
            this.charCodeNames[233] = ConditionSet.ShowStub(33433);
            this.charCodeNames[234] = ConditionSet.ShowStub(33446);
            this.charCodeNames[235] = ConditionSet.ShowStub(33451);
            this.charCodeNames[241] = ConditionSet.ShowStub(33476);
            this.charCodeNames[245] = ConditionSet.ShowStub(33481);
            this.charCodeNames[248] = ConditionSet.ShowStub(33498);
            this.charCodeNames[249] = ConditionSet.ShowStub(33511);
            this.charCodeNames[250] = ConditionSet.ShowStub(33524);
            this.charCodeNames[251] = ConditionSet.ShowStub(33529);
            #endregion
        }
        /// <summary>
        /// Returns index of input character.
        /// </summary>
        /// <param name="ch">The input character</param>
        /// <returns>Returns index of input character</returns>
        internal override int ClearSelection(int ch)
        {
            // Character codes are used directly as indices, so code 65 maps to index 65 with no
            // lookup.
            return ch;
        }
        /// <summary>
        /// Returns glyph definition for input font caracter index.
        /// </summary>
        /// <param name="charIndex">Font character index</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fontPath">Font path</param>
        /// <returns>Returns glyph definition for input font caracter index.</returns>
        protected override GlyphDefinition SelectNode(int charIndex, double fontSize, ExtensibleGraphicPath fontPath)
        {
            // A new reader is built for every glyph request and works against this loader's
            // program tables.
            TreeNodeHelper reader = new TreeNodeHelper(this);

            return reader.SearchGroup(charIndex, fontPath);
        }
        /// <summary>
        /// Gets the character index in the font table for input character name
        /// </summary>
        /// <param name="charName">The character name.</param>
        /// <returns>Returns the character index in the font table for input character name</returns>
        internal override int RegisterToolbar(string charName)
        {
            //loop through the font table for character name
            int index = 0;

            // Linear scan of the base valuesID table; the first equal entry wins.
            for (int i = 0; i < valuesID.Length; i++)
            {
                if (valuesID[i] == charName)
                {
                    index = i;

                    break;
                }
            }

            // A name that is not found also returns 0, so callers cannot tell a missing name from
            // a match at index 0.
            return index;
        }
        /// <summary>
        /// Gets the encoded charstring for char index from the font table.
        /// </summary>
        /// <param name="charIndex">Character index for charstring</param>
        /// <returns>Gets the encoded charstring for char index</returns>
        internal byte[] ReplaceStore(int charIndex)
        {
            // Stays null when the index is out of 0 to 255, the slot is null, or no program has
            // that name.
            byte[] result = null;

            if (charIndex >= 0 && charIndex < 256)
            {
                // The index is resolved to a name through the base valuesID table, and the name is
                // then looked up among the named programs.
                string charstringKey = valuesID[charIndex];

                if (charstringKey != null)
                {
                    // TryGetValue leaves result null on a miss, which is what the method returns.
                    this.namedPrograms.TryGetValue(charstringKey, out result);
                }
            }

            return result;
        }
        /// <summary>
        /// Gets the encoded charstring for char code.
        /// </summary>
        /// <param name="charCode">Character code for charstring</param>
        /// <returns>Returns the encoded charstring for char code</returns>
        internal byte[] CopyBookmark(int charCode)
        {
            byte[] result = null;

            // Range follows charCodeNames, which holds 256 entries.
            if (charCode >= 0 && charCode < this.charCodeNames.Length)
            {
                // Header encoding entries may have replaced this name, so a code maps to the
                // program named in the font's own encoding when one was given.
                string charstringKey = this.charCodeNames[charCode];

                if (charstringKey != null)
                {
                    bool r = this.namedPrograms.TryGetValue(charstringKey, out result);
                }
            }

            return result;
        }
        /// <summary>
        /// Returns encoded program for input index.
        /// </summary>
        /// <param name="programIndex">The program index</param>
        /// <returns>Returns encoded program for input index</returns>
        internal byte[] UpdateProject(int programIndex)
        {
            byte[] result = null;

            // Missing indices yield null rather than throwing.
            bool r = this.indexedPrograms.TryGetValue(programIndex, out result);

            return result;
        }
        /// <summary>
        /// Loads the font file.
        /// </summary>
        /// <param name="fileStream">The input font file.</param>
        internal void RemoveControl(Stream fileStream)
        {
            // The header is read byte by byte until the end marker or until 16 KiB is filled.
            byte[] header = new byte[16 * 1024]; //Buffer 16 KiB for the header.

            //Read the header.
            int headerLength = ReadHeader(fileStream, header);
            
            // One Read call fills at most 256000 bytes; anything past that is never decrypted or
            // parsed.
            byte[] body = new byte[256000]; //Read up to 250 KiB of the rest of the file.

            int bodyLength = ReadBody(fileStream, body);

            // With a segment header present, the byte 128 followed by type 1 or 2 makes decryption
            // start 6 bytes in, past that header.
            int offset = 0;

            //Skip the segment header.
            if (body[0] == 128)
                if (body[1] == 1 || body[1] == 2)
                    offset = 6;

            //Decrypt the rest of the file.
            int count = Math.Max(Math.Min(bodyLength, body.Length - offset), 4);

            // Decrypts from offset onwards with a fixed starting key and drops the first 4
            // decrypted bytes. Example: bodyLength 1000 with a segment header gives offset 6 and
            // count 1000, so bytes 6 to 1005 are decrypted and a 996-byte array is returned.
            body = Decrypt(body, offset, count, 55665, 4);

            // The floor of 4 on count keeps count minus 4 non-negative, so an empty body yields a
            // zero-length decrypted array rather than an error.
            bodyLength = count - 4;

            // Header parsing runs first, then the skip length, because both program readers use
            // skipLength when they decrypt each program.
            ReadFontInfo(header, headerLength);
            ReadSkipLength(body, bodyLength);
            ReadIndexedPrograms(body, bodyLength);
            ReadNamedPrograms(body, bodyLength);

            // The base count is the number of named programs actually stored, not the count
            // declared in the data.
            this.RegisterFile = this.namedPrograms.Count;

            if (fontMatrix == null)
            {
                this.managerHeader = 1000; //Default value.
            }
            else
            {
                // Units per em is 1/M11 rounded half up; M11 of 0.001 gives 1000 + 0.5, truncated
                // to 1000.
                this.managerHeader = (ushort)((double)(1 / fontMatrix.M11) + 0.5);
            }

            // A single default encoding record is always installed, whatever the header declared.
            this.encodings = new OtfEncodingRecordTable[1];

            OtfEncodingRecordTable r = new OtfEncodingRecordTable(); //Default encoding info.

            r.PlatformID = 3; //Microsoft
            r.EncodingID = 1; //Unicode BMP (UCS-2)
            r.Encoding = PdfFontEncoding.WinAnsiEncodingA;

            this.encodings[0] = r;

            // The same record is also stored as the base's current encoding.
            this.nameInstance = r;
        }
        /// <summary>
        /// Reads the header up to the end of the marker that starts the encrypted part.
        /// </summary>
        /// <param name="input">The input stream</param>
        /// <param name="buffer">The output buffer</param>
        /// <returns>Returns the index of the marker end in the buffer.</returns>
        private int ReadHeader(Stream input, byte[] buffer)
        {
            // After the loop, i is the index of the marker's last byte in buffer, or buffer.Length
            // if it was never found.
            int i = 0;

            while (i < buffer.Length)
            {
                // ReadByte returns -1 at end of stream, which is stored as 255, so a stream
                // without the marker is read until the buffer is full.
                buffer[i] = (byte)input.ReadByte();

                // The marker is checked only when its last byte has just arrived, so each earlier
                // byte is compared once per candidate.
                if (buffer[i] == 'c')
                {
                    string marker = ConditionSet.ShowStub(45872);
                    // k walks the marker from index 4 down to 0 while l walks back through the
                    // buffer, matching the five bytes that end at i.
                    int k = 4;
                    int l = i;
                    bool found = true;

                    // Stops early when l runs below 0, which happens when fewer than five bytes
                    // have been read.
                    for (; l >= 0 && k >= 0; l--, k--)
                    {
                        if (buffer[l] != marker[k])
                        {
                            found = false;

                            break;
                        }
                    }

                    // If the buffer ran out before all five marker bytes were compared, k is still
                    // positive and the partial match is rejected.
                    if (k > 0)
                    {
                        found = false;
                    }

                    if (found)
                    {
                        break;
                    }
                }

                i++;
            }

            // The returned index is used as the header length, so the marker's final byte is left
            // out of the parsed header.
            return i;
        }
        /// <summary>
        /// Reads the rest of the font file to end.
        /// </summary>
        /// <param name="input">The font file stream</param>
        /// <param name="buffer">The buffer reference.</param>
        /// <returns>Returns the buffer length</returns>
        private int ReadBody(Stream input, byte[] buffer)
        {
            // Reading stops at the first byte that is not a space, CR or LF; tabs are not skipped.
            int j;
            //Ignore whitespaces after the marker.
            for (j = input.ReadByte(); j == ' ' || j == '\r' || j == '\n'; j = input.ReadByte()) ;

            //Go back to first non whitespace character after the marker.
            input.Position = input.Position - 1;
            
            // Needs a seekable stream with a known length, since it uses Position and Length.
            int length = (int)(input.Length - input.Position);

            // Returns the number of bytes Read actually delivered, which may be less than
            // requested.
            return input.Read(buffer, 0, Math.Min(length, buffer.Length));
        }
        /// <summary>
        /// Decrypts a block of data.
        /// </summary>
        /// <param name="input">The encrypted data.</param>
        /// <param name="start">The start position in data.</param>
        /// <param name="count">The number of bytes to decrypt.</param>
        /// <param name="key">The decryption key.</param>
        /// <param name="skip">The number of leading bytes to drop, or negative to copy the data as it is.</param>
        private byte[] Decrypt(byte[] input, int start, int count, int key, int skip)
        {
            byte[] result = null;

            // A negative skip means a plain copy with no decryption.
            if (skip >= 0)
            {
                // count must be at least skip, or the array size would be negative; the program
                // readers check this before calling.
                result = new byte[count - skip];

                int C1 = 52845;
                int C2 = 22719;
                long num = key;

                for (int i = start; i < start + count; i++)
                {
                    // Skipped bytes are not written out but still advance the key below, so later
                    // bytes decrypt correctly.
                    if (i - start >= skip)
                    {
                        // The shift binds tighter than the XOR: each output is the low 8 bits of
                        // the input byte XOR the key shifted right by 8. With key 55665, 55665 >>
                        // 8 is 217, so a first input byte of 0 decrypts to 217.
                        result[i - start - skip] = (byte)(input[i] ^ num >> 8);
                    }

                    // The key is updated from the encrypted input byte, not the decrypted one, so
                    // each byte's key depends on every earlier cipher byte.
                    num = (input[i] + num) * C1 + C2;
                }
            }
            else
            {
                // Copies count bytes from start unchanged.
                result = new byte[count];

                Buffer.BlockCopy(input, start, result, 0, count);
            }

            return result;
        }
        /// <summary>
        /// Finds the first occurence of searched string.
        /// </summary>
        /// <param name="data">The searched data.</param>
        /// <param name="start">The start position in searched data.</param>
        /// <param name="length">The length of searched data.</param>
        /// <param name="pattern">The searched string.</param>
        /// <returns>Returns index of first occurrence in input data else return -1.</returns>
        private int FindString(byte[] data, int start, int length, string pattern)
        {
            // The search is a right-to-left comparison with a bad-character shift table; i and j
            // are 1-based positions in data and pattern.
            int i, j;

            //Fill the shift table.
            for (i = 0; i < 256; i++)
                this.shiftTable[i] = pattern.Length;
            // Each pattern character gets its distance from the pattern end; a later occurrence
            // overwrites an earlier one, so the smallest distance wins, and characters not in the
            // pattern keep the full length.
            for (i = 1; i <= pattern.Length; i++)
                this.shiftTable[pattern[i - 1]] = pattern.Length - i;

            //Search from the end of the pattern.
            int m = pattern.Length;
            // The upper bound of the scan is the whole array length, not the length argument.
            int n = data.Length;

            // Comparison starts with the last pattern character aligned at data position m.
            i = m;
            j = i;
            do
            {
                // Example with a pattern "abc" over "xxabc": the table gives a=2, b=1, c=0. At i=3
                // 'a' does not match 'c', so i jumps to 5; then c, b, a match down to i=2, j=0,
                // and index 2 is returned.
                if (data[i - 1] == pattern[j - 1])
                {
                    //Characters match.
                    i = i - 1;
                    j = j - 1;
                }
                else
                {
                    // The shift is the larger of the partial-match distance and the table
                    // distance, so the window always moves forward.
                    if (m - j + 1 > this.shiftTable[data[i - 1]])
                    {
                        i = i + m - j + 1;
                    }
                    else
                    {
                        i = i + this.shiftTable[data[i - 1]];
                    }

                    // After a shift the comparison restarts from the last pattern character.
                    j = m;
                }
            } while (j >= 1 && i <= n);

            //Search string not found in input data.
            if (i >= n)
            {
                // Reached when the scan ran past the data; on a full match, i is the 0-based start
                // index of the match.
                return -1;
            }

            return i;
        }
        /// <summary>
        /// Gets the next token.
        /// </summary>
        /// <param name="data">The byte data.</param>
        /// <param name="position">The current position.</param>
        /// <param name="length">The data length.</param>
        /// <param name="token">The output buffer.</param>
        /// <param name="tokenLength">The size of output token.</param>
        /// <returns>Returns the new position in data.</returns>
        private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
        {
            // i counts bytes stored in token, which caps at token.Length.
            int i = 0;

            //Go to next non whitespace character.
            for (; (position < length) && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'); position++) ;

            // A token ends at a space, CR, LF or the length limit; brackets and slashes stay part
            // of the token.
            while (position < length && (data[position] != ' ' && data[position] != '\r' && data[position] != '\n'))
            {
                // Bytes past the buffer size are skipped, not stored, but position still advances
                // past them.
                if (i < token.Length)
                {
                    token[i] = data[position];
                    i++;
                }
                position++;
            }

            // A zero length means only whitespace, or nothing, remained before the limit.
            tokenLength = i;

            return position;
        }
        /// <summary>
        /// Reads the next token as a number.
        /// </summary>
        /// <param name="data">The byte data.</param>
        /// <param name="position">The current position.</param>
        /// <param name="length">The data length.</param>
        /// <param name="token">The output buffer.</param>
        /// <param name="number">The read number.</param>
        /// <returns>Returns the new position in data.</returns>
        private int ReadNumber(byte[] data, int position, int length, byte[] token, out int number)
        {
            int i = 0;

            //Go to next non whitespace character.
            while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'))
            {
                position++;
            }

            // Token collection matches ReadToken; the digits are then converted by hand rather
            // than by a parser.
            while (position < length && (data[position] != ' ' && data[position] != '\r' && data[position] != '\n'))
            {
                if (i < token.Length)
                {
                    token[i] = data[position];
                    i++;
                }
                position++;
            }

            // An empty token leaves number at 0, because i becomes -1 and the loop below never
            // runs.
            number = 0;
            // Steps back to the last stored byte so the digits are read from least to most
            // significant.
            i--;
            int k = 1;

            for (; i >= 0; i--)
            {
                // Each byte is treated as a decimal digit with no sign or validity check. Example:
                // "123" gives 3*1 + 2*10 + 1*100 = 123.
                number = number + ((byte)token[i] - '0') * k;
                k = k * 10;
            }

            return position;
        }
        /// <summary>
        /// Returns values between given openBracket and closeBracket.
        /// </summary>
        /// <param name="data">The data to read.</param>
        /// <param name="position">The start index to reading.</param>
        /// <param name="length">The maximal position to read.</param>
        /// <param name="openBracket">The open bracket.</param>
        /// <param name="closeBracket">The close bracket.</param>
        /// <returns>Returns values between given brackets.</returns>
        private double[] ReadArray(byte[] data, int position, int length, char openBracket, char closeBracket)
        {
            List<double> result = new List<double>();
            int tokenLength = 0;
            double resultDouble = 0.0;
            // Set once a token holding the close bracket has been handled, which ends the loop.
            bool resultBool = false;

            //Go to next non whitespace character.
            for (; position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'); position++) ;

            // Returns an empty array when only whitespace remains.
            if (position < length)
            {
                // The opening bracket is skipped only when it is the first non-whitespace byte;
                // otherwise parsing starts at that byte.
                if (data[position] == openBracket)
                {
                    position++;
                }

                do
                {
                    // Tokens are split on whitespace only, so "[1" after a skipped bracket reads
                    // as "1".
                    position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

                    // A token that reaches the length limit is discarded, as is an empty token,
                    // and the array ends there.
                    if (tokenLength == 0 || position >= length)
                    {
                        break;
                    }

                    // A closing bracket stuck to the last number, as in "0]" or "0}readonly", is
                    // cut off with what follows it. That number is kept and marks the last
                    // element. A bare "]" ends the array without adding a value.
                    int close = Array.IndexOf(tokenBuffer, (byte)closeBracket, 0, tokenLength);

                    if (close >= 0)
                    {
                        tokenLength = close;

                        if (tokenLength == 0)
                        {
                            break;
                        }

                        resultBool = true;
                    }

                    // TryParse sets resultDouble to 0 on failure, so an unparsable token adds 0.0
                    // rather than being skipped.
                    bool r = double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out resultDouble);

                    // Example: "[0.001 0 0 0.001 0 0]" yields six values; the last token "0]" is
                    // cut to "0" and ends the loop.
                    result.Add(resultDouble);
                } while (!resultBool);
            }

            return result.ToArray();
        }
        /// <summary>
        /// Compare token data with compare string.
        /// </summary>
        /// <param name="token">The token data.</param>
        /// <param name="tokenLength">The length of token data.</param>
        /// <param name="value">The compare string.</param>
        /// <returns>Returns whether are equal.</returns>
        private bool TokenEquals(byte[] token, int tokenLength, string value)
        {
            // Lengths must match exactly, so a prefix never counts as equal.
            if (tokenLength != value.Length)
            {
                return false;
            }

            // Each byte is compared with the string character's numeric value, so only single-byte
            // characters can match.
            for (int i = 0; i < tokenLength; i++)
            {
                if (token[i] != value[i])
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Extract font matrix, font bounding box & encoding data from the header.
        /// </summary>
        /// <param name="data">The header data.</param>
        /// <param name="length">The length of header data.</param>
        private void ReadFontInfo(byte[] data, int length)
        {
            int i = 0;
            int j = 0;
            // The three header keywords are searched independently from the start, so their order
            // in the header does not matter.
            int k = FindString(data, 0, length, ConditionSet.ShowStub(45883));

            if (k != -1)
            {
                double[] result = ReadArray(data, k + ConditionSet.ShowStub(45883).Length, length, '[', ']');

                // Fewer than six values leaves the existing matrix in place.
                if (result.Length >= 6)
                {
                    this.fontMatrix = new PdfMatrix(result[0], result[1], result[2], result[3], result[4], result[5]);
                }
            }

            // The bounding box may be written with curly or square brackets; the first
            // non-whitespace byte after the keyword decides which pair ReadArray expects.
            k = FindString(data, 0, length, ConditionSet.ShowStub(45906));

            if (k != -1)
            {
                int p = k + ConditionSet.ShowStub(45906).Length;

                while (p < length && (data[p] == ' ' || data[p] == '\r' || data[p] == '\n'))
                {
                    p++;
                }

                bool curly = p < length && data[p] == '{';

                double[] result = ReadArray(data, p, length, curly ? '{' : '[', curly ? '}' : ']');

                // Fewer than four values leaves the base bounding box unchanged.
                if (result.Length >= 4)
                {
                    this.queryLength = new BoundingBox(result[0], result[1], result[2], result[3]);
                }
            }

            // The encoding is either a single name token or a count followed by explicit entries.
            k = FindString(data, 0, length, ConditionSet.ShowStub(45925));

            if (k != -1)
            {
                // j is the position after the token that follows the keyword; the entry scan
                // continues from there.
                j = ReadToken(data, k + ConditionSet.ShowStub(45925).Length, length, tokenBuffer, out i);

                int indicator = -1;
                int charCode = 0;
                
                // When the token matches, the default name tables are kept and no entries are
                // read.
                this.encodingIsNamed = TokenEquals(tokenBuffer, i, ConditionSet.ShowStub(45944));

                //Read the explicit encoding entries.
                if (!this.encodingIsNamed)
                {
                    string charName;
                    int vectorLength = 0;

                    // The parsed count only decides whether entries are read; it does not limit
                    // how many are read, and an unparsable count leaves it 0 so nothing is read.
                    int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out vectorLength);

                    // Entries are read through a small state machine: -1 waits for an entry-start
                    // token, 1 expects a character code and 2 expects a name.
                    if (vectorLength > 0)
                    {
                        while (true)
                        {
                            // i and j are reused here as token length and read position.
                            j = ReadToken(data, j, length, tokenBuffer, out i);

                            // An empty token or reaching the length limit ends the scan.
                            if (i == 0 || j >= length)
                            {
                                break;
                            }
                            else if (TokenEquals(tokenBuffer, i, ConditionSet.ShowStub(45977))) //Entry start.
                            { 
                                indicator = 1;
                            }
                            else if (indicator == 1) //Read char code
                            { 
                                // A code that does not parse keeps the state at 1, so the next
                                // token is tried as the code.
                                if (int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out charCode))
                                {
                                    indicator = 2;
                                }
                            }
                            else if (indicator == 2) //Read charName
                            {
                                // Codes outside 0 to 255 are read but ignored, and the state still
                                // resets.
                                if (charCode >= 0 && charCode < encodingNames.Length && charCode < charCodeNames.Length)
                                {
                                    charName = Encoding.UTF8.GetString(tokenBuffer, 0, i);
                                    // The first byte, the slash, is removed; both tables get the
                                    // same name. Example: code 65 with token "/A" stores "A" at
                                    // index 65.
                                    encodingNames[charCode] = charName.Substring(1); //Remove '/'
                                    charCodeNames[charCode] = charName.Substring(1); //Remove '/'
                                }
                                indicator = -1;
                            }
                            else if (TokenEquals(tokenBuffer, i, ConditionSet.ShowStub(45984))) //Read to end
                            { 
                                // The end token is recognised only while waiting for an entry;
                                // while a code or name is expected it is taken as that value
                                // instead.
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Extracts the number of leading bytes dropped from each decrypted program.
        /// </summary>
        /// <param name="data">The decrypted data.</param>
        /// <param name="length">The length of decrypted data.</param>
        private void ReadSkipLength(byte[] data, int length)
        {
            // Searches only the decrypted body, not the header.
            int k = FindString(data, 0, length, ConditionSet.ShowStub(46001));

            if (k == -1)
            {
                return;
            }

            // Moves 6 bytes past the start of the match before reading the value token.
            k = k + 6;

            int i = 0;
            int j = ReadToken(data, k, length, tokenBuffer, out i);

            // An empty token keeps the current skip length.
            if (i > 0)
            {
                // TryParse writes 0 to skipLength when the token is not an integer, so a malformed
                // value disables byte dropping instead of keeping 4.
                bool r = int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out this.skipLength);
            }
        }
        /// <summary>
        /// Extracts the indexed programs from the decrypted data.
        /// </summary>
        /// <param name="data">The decrypted data.</param>
        /// <param name="length">The length of decrypted data</param>
        private void ReadIndexedPrograms(byte[] data, int length)
        {
            //Get position of the indexed programs section.
            int k = FindString(data, 0, length, ConditionSet.ShowStub(46014));

            // Without the section keyword, no indexed programs are loaded.
            if (k == -1)
            {
                return;
            }

            // Moves 6 bytes past the start of the match before reading the declared count.
            k = k + 6;

            int j = 0;

            // j is the declared number of entries and bounds the read loop below.
            k = ReadNumber(data, k, length, tokenBuffer, out j);

            int i = 0;
            bool isAvailable = false;

            // Tokens are skipped until the first entry-start token; if none appears, the section
            // is left empty.
            do 
            {
                k = ReadToken(data, k, length, tokenBuffer, out i);

                if (i == 0 || k >= length)
                {
                    break;
                }
                else
                {
                    isAvailable = TokenEquals(tokenBuffer, i, ConditionSet.ShowStub(45977)); //First entry start.
                }
            } while (!isAvailable);

            // isAvailable is false only when the scan hit an empty token or the length limit.
            if (isAvailable)
            {
                // If the entry-start token is not three bytes long, this rewind lands elsewhere
                // and ReadIndexedProgram returns without reading the first entry.
                k = k - 3; //Go back to the entry start.

                // The loop runs the declared count even when entries fail; each failed call
                // returns early, and later calls continue from wherever position was left.
                for (int index = 0; index < j; index++) //Loop through the declared program count.
                {
                    ReadIndexedProgram(data, length, ref k);
                } //End loop through table.
            }
        }
        /// <summary>
        /// Extracts one indexed program.
        /// </summary>
        /// <param name="data">The decrypted data.</param>
        /// <param name="length">The length of decrypted data.</param>
        /// <param name="position">The position in data.</param>
        private void ReadIndexedProgram(byte[] data, int length, ref int position)
        {
            int i;

            // position is shared with the caller through ref, so each call continues where the
            // previous entry ended.
            position = ReadToken(data, position, length, tokenBuffer, out i);

            if (i == 0 || position >= length)
            {
                return;
            }

            // Anything other than an entry-start token stops this entry, but the consumed token
            // stays consumed.
            if (!TokenEquals(tokenBuffer, i, ConditionSet.ShowStub(45977))) //Read entry start.
            {
                return;
            }
            int programIndex = 0;

            //Read program index.
            position = ReadNumber(data, position, length, tokenBuffer, out programIndex);

            // ReadNumber has no sign handling, so a negative index only comes from non-digit
            // bytes.
            if (programIndex >= 0)
            {
                int programLength = 0;

                //Read program length.
                position = ReadNumber(data, position, length, tokenBuffer, out programLength);

                // A zero length skips the entry without consuming the program bytes.
                if (programLength > 0)
                {
                    //Go to the first character after the next token.
                    position = ReadToken(data, position, length, tokenBuffer, out i);

                    // Skips exactly one byte after the separator token, since the program bytes
                    // follow one separator character.
                    position = position + 1;

                    // Rejects lengths shorter than the skip length, which Decrypt needs, and
                    // programs that would run past the data; position is left at the program
                    // start.
                    if (programLength < Math.Max(this.skipLength, 0) || position > length || programLength > length - position)
                    {
                        return;
                    }

                    // Each program is decrypted separately with its own fixed starting key,
                    // independent of the key used for the body.
                    byte[] result = Decrypt(data, position, programLength, 4330, this.skipLength);

                    // Stored under the declared index; a later entry with the same index replaces
                    // it.
                    this.indexedPrograms[programIndex] = result;
                    
                    position = position + programLength; //Go to the end of program.

                    //Go to the end of line.
                    while (position < length && data[position] != '\n' && data[position] != '\r')
                    {
                        // Leaves position at the line break, and the next call's ReadToken skips
                        // it.
                        position = position + 1;
                    }
                }
            }
        }
        /// <summary>
        /// Extracts the named programs from the decrypted data.
        /// </summary>
        /// <param name="data">The decrypted data.</param>
        /// <param name="length">The length of decrypted data.</param>
        private void ReadNamedPrograms(byte[] data, int length)
        {
            //Get position of the named programs section.
            int k = FindString(data, 0, length, ConditionSet.ShowStub(46027));

            // Without the section keyword, no named programs are loaded and the base program count
            // becomes 0.
            if (k == -1)
            {
                return;
            }

            // Moves 12 bytes past the start of the match before reading the declared count.
            k = k + 12;

            int j = 0;

            // j is the declared number of named programs.
            k = ReadNumber(data, k, length, tokenBuffer, out j);

            // Skips forward to the first slash-prefixed name; if none exists, k reaches length and
            // every ReadNamedProgram call returns at once.
            for (; k < length && data[k] != '/'; k++) ; //To first charName.

            //Read charactrs data.
            for (int index = 0; index < j; index++)
            {
                // Runs the declared count of times; a call that does not find a name at position
                // returns without moving, so the remaining calls also return.
                ReadNamedProgram(data, length, ref k);
            } //End loop through table.
        }
        /// <summary>
        /// Extracts the program for one character name.
        /// </summary>
        /// <param name="data">The decrypted data.</param>
        /// <param name="length">The length of decrypted data.</param>
        /// <param name="position">The position in data.</param>
        private void ReadNamedProgram(byte[] data, int length, ref int position)
        {
            // Each entry must begin exactly at a slash; the previous call leaves position at the
            // next non-whitespace byte.
            if (position >= data.Length || data[position] != '/')
            {
                return;
            }

            int i = 0;

            // The name token runs to the next whitespace, so the program length must be separated
            // from it.
            position = ReadToken(data, position, length, tokenBuffer, out i);

            if (i == 0)
            {
                return;
            }
            
            // Name bytes are decoded as UTF-8 before the slash is removed.
            string charName = Encoding.UTF8.GetString(tokenBuffer, 0, i);
            
            //Char name without /.
            charName = charName.Substring(1);

            int programLength = 0;
            
            //Program length.
            position = ReadNumber(data, position, length, tokenBuffer, out programLength);
            // Consumes the separator token between the length and the program bytes.
            position = ReadToken(data, position, length, tokenBuffer, out i);
            
            //Go to the first character after the next token.
            position = position + 1;

            // Rejects lengths shorter than the skip length and programs past the data end; the
            // entry is skipped with position at the program start.
            if (programLength < Math.Max(this.skipLength, 0) || position > length || programLength > length - position)
            {
                return;
            }

            // Uses the same per-program starting key and skip length as the indexed programs.
            byte[] result = Decrypt(data, position, programLength, 4330, this.skipLength);
            // Keyed by the name without its slash, which is how ReplaceStore and CopyBookmark look
            // it up.
            this.namedPrograms[charName] = result;
            
            position = position + programLength; //Go to the end of program.
            // Consumes the token that follows the program bytes so position lands before the next
            // name.
            position = ReadToken(data, position, length, tokenBuffer, out i);

            // Stops at the next non-whitespace byte, which the next call expects to be the slash
            // of the next name.
            while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n')) //Go to the next char.
            {
                position = position + 1;
            }
        }
        #endregion
    }
}
