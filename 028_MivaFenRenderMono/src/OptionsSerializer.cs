/*
 * Parses a font program read from a stream into lookup tables of glyph names, an encoding array
 * and decrypted per-glyph byte strings. ProcessToolbar drives the whole flow. It reads a
 * plain-text header up to a marker and reads the rest of the stream into a buffer. It decrypts
 * that buffer, then scans it in a fixed order for the font matrix, bounding box, encoding, a skip
 * count and two kinds of encrypted entries. All tokenizing shares one scratch buffer and one skip
 * table, so the parsing methods are not reentrant. The lookup methods only return data after
 * ProcessToolbar has filled the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds the parsed tables and serves glyph byte strings by encoding code, by glyph name or by
	/// integer index through the overrides of PathStream.
	/// </summary>
	internal class OptionsSerializer : PathStream
	{
		/// <summary>
		/// Set in ReadHeaderFooterBuffer to whether the encoding token exactly equals one keyword.
		/// When true, the per-code encoding entries are not read and the default tables are kept.
		/// </summary>
		private bool m_ascender;

		/// <summary>
		/// Replaced only when at least six numbers follow the matrix keyword. Its M11 later sets
		/// nextUserData.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix m_fontMatrix = new MivaFen.Graphics.PdfMatrix();

		/// <summary>
		/// Scratch space for ReadName, ReadInt and ReadDoubles. Token bytes beyond 1024 are
		/// consumed from the source but dropped, so longer tokens are truncated.
		/// </summary>
		private byte[] m_tmpBuffer = new byte[1024];

		/// <summary>
		/// Code-to-name table with 256 slots. It starts equal to m_glyphNames, and the encoding
		/// parse writes the same name into both tables.
		/// </summary>
		private string[] m_glyphUnicodes = null;

		/// <summary>
		/// Code-to-name table with 256 slots, returned by ChangeBookmark. Only codes 0–255 can be
		/// addressed.
		/// </summary>
		private string[] m_glyphNames = null;

		/// <summary>
		/// Number of leading bytes that DecryptData discards from each glyph entry. It defaults to
		/// 4 and may be overwritten from the buffer, which must happen before any entry is
		/// decrypted.
		/// </summary>
		private int m_lenIV = 4;

		/// <summary>
		/// Bad-character shift table for IndexOf, indexed by byte value. It is rebuilt on every
		/// call, so fragment characters must be below 256.
		/// </summary>
		private int[] m_skipArray = new int[256];

        /// <summary>
        /// Decrypted entries keyed by the integer index read in ReadGlyphName. A repeated index
        /// overwrites the earlier bytes.
        /// </summary>
        private Dictionary<int, byte[]> m_charStringsDict = new Dictionary<int, byte[]>();

        /// <summary>
        /// Decrypted entries keyed by the name read in ReadCharString, without its leading '/'. A
        /// repeated name overwrites the earlier bytes.
        /// </summary>
        private Dictionary<string, byte[]> m_charStringsNameDict = new Dictionary<string, byte[]>();

        /// <summary>
        /// Null until ProcessToolbar runs, then a single record.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] m_cmapTables = null;

        /// <summary>
        /// Fills both code tables with their defaults, so lookups work even if parsing never runs
        /// or finds no encoding.
        /// </summary>
        internal OptionsSerializer()
		{
            outputCollection = PluginList.filterAvailable;

            // Must run before ProcessToolbar, because the encoding parse overwrites single slots
            // of these arrays rather than creating new ones.
            ReadGlyphNames();

            ReadGlyphUnicodes();
		}

        /// <summary>
        /// False until ProcessToolbar has parsed an encoding token equal to the keyword checked in
        /// ReadHeaderFooterBuffer.
        /// </summary>
        internal bool RegisterXmlFile
		{
			get
			{
				return m_ascender;
			}
		}

		/// <summary>
		/// Returns the live m_glyphNames array, so later writes by the parser are visible to
		/// holders of an earlier reference.
		/// </summary>
		internal override string[] ChangeBookmark
		{
			get
			{
				return m_glyphNames;
			}
		}

		/// <summary>
		/// Null before ProcessToolbar, afterwards the one record built there.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SaveAssistant
		{
			get
			{
				return m_cmapTables;
			}
		}

        /// <summary>
        /// Sniffs the first 24 bytes for either of two marker strings and returns true if one
        /// appears anywhere in them. It advances the stream, so a caller that goes on to parse must
        /// rewind first.
        /// </summary>
        internal static bool EnableBookmark(Stream stream)
		{
            byte[] firstBytes = new byte[24];

            int read = stream.Read(firstBytes, 0, firstBytes.Length);

			// All 24 bytes are decoded even when Read returned fewer. Unread slots stay zero, so a
			// short stream can still match only on the bytes actually present.
			string tmpStr = Encoding.UTF8.GetString(firstBytes, 0, firstBytes.Length);

            return tmpStr.IndexOf(EmulatorInvoker.ListAssembly(42984)) != -1 || tmpStr.IndexOf(EmulatorInvoker.ListAssembly(43005)) != -1;
		}

		/// <summary>
		/// Builds the default code-to-name table. Every slot first gets one filler value, and then
		/// fixed codes get their own strings.
		/// </summary>
		private void ReadGlyphNames()
		{
			m_glyphNames = new string[256];

            // The filler covers every code not assigned below, for example 0–31, 127–160 and the
            // gaps above 160.
            for (int i = 0; i < m_glyphNames.Length; i++)
            {
                m_glyphNames[i] = EmulatorInvoker.ListAssembly(29047);
            }

            m_glyphNames[32] = EmulatorInvoker.ListAssembly(29062);

            m_glyphNames[33] = EmulatorInvoker.ListAssembly(29073);

            m_glyphNames[34] = EmulatorInvoker.ListAssembly(29086);

            m_glyphNames[35] = EmulatorInvoker.ListAssembly(29103);

            m_glyphNames[36] = EmulatorInvoker.ListAssembly(29124);

            m_glyphNames[37] = EmulatorInvoker.ListAssembly(29137);

            m_glyphNames[38] = EmulatorInvoker.ListAssembly(29152);

            m_glyphNames[39] = EmulatorInvoker.ListAssembly(29171);

            m_glyphNames[40] = EmulatorInvoker.ListAssembly(29192);

            m_glyphNames[41] = EmulatorInvoker.ListAssembly(29211);

            m_glyphNames[42] = EmulatorInvoker.ListAssembly(29232);

            m_glyphNames[43] = EmulatorInvoker.ListAssembly(29249);

            m_glyphNames[44] = EmulatorInvoker.ListAssembly(29258);

            m_glyphNames[45] = EmulatorInvoker.ListAssembly(29269);

            m_glyphNames[46] = EmulatorInvoker.ListAssembly(29282);

            m_glyphNames[47] = EmulatorInvoker.ListAssembly(29295);

            m_glyphNames[48] = EmulatorInvoker.ListAssembly(29306);

            m_glyphNames[49] = EmulatorInvoker.ListAssembly(29315);

            m_glyphNames[50] = EmulatorInvoker.ListAssembly(29322);

            m_glyphNames[51] = EmulatorInvoker.ListAssembly(29329);

            m_glyphNames[52] = EmulatorInvoker.ListAssembly(29340);

            m_glyphNames[53] = EmulatorInvoker.ListAssembly(29349);

            m_glyphNames[54] = EmulatorInvoker.ListAssembly(29358);

            m_glyphNames[55] = EmulatorInvoker.ListAssembly(29365);

            m_glyphNames[56] = EmulatorInvoker.ListAssembly(29376);

            m_glyphNames[57] = EmulatorInvoker.ListAssembly(29387);

            m_glyphNames[58] = EmulatorInvoker.ListAssembly(29396);

            m_glyphNames[59] = EmulatorInvoker.ListAssembly(29407);

            m_glyphNames[60] = EmulatorInvoker.ListAssembly(29426);

            m_glyphNames[61] = EmulatorInvoker.ListAssembly(29435);

            m_glyphNames[62] = EmulatorInvoker.ListAssembly(29446);

            m_glyphNames[63] = EmulatorInvoker.ListAssembly(29461);

            m_glyphNames[64] = EmulatorInvoker.ListAssembly(29478);

            m_glyphNames[65] = EmulatorInvoker.ListAssembly(29483);

            m_glyphNames[66] = EmulatorInvoker.ListAssembly(29486);

            m_glyphNames[67] = EmulatorInvoker.ListAssembly(29489);

            m_glyphNames[68] = EmulatorInvoker.ListAssembly(29492);

            m_glyphNames[69] = EmulatorInvoker.ListAssembly(29495);

            m_glyphNames[70] = EmulatorInvoker.ListAssembly(29498);

            m_glyphNames[71] = EmulatorInvoker.ListAssembly(29501);

            m_glyphNames[72] = EmulatorInvoker.ListAssembly(29504);

            m_glyphNames[73] = EmulatorInvoker.ListAssembly(29507);

            m_glyphNames[74] = EmulatorInvoker.ListAssembly(29510);

            m_glyphNames[75] = EmulatorInvoker.ListAssembly(29513);

            m_glyphNames[76] = EmulatorInvoker.ListAssembly(29516);

            m_glyphNames[77] = EmulatorInvoker.ListAssembly(29519);

            m_glyphNames[78] = EmulatorInvoker.ListAssembly(29522);

            m_glyphNames[79] = EmulatorInvoker.ListAssembly(29525);

            m_glyphNames[80] = EmulatorInvoker.ListAssembly(29528);

            m_glyphNames[81] = EmulatorInvoker.ListAssembly(29531);

            m_glyphNames[82] = EmulatorInvoker.ListAssembly(29534);

            m_glyphNames[83] = EmulatorInvoker.ListAssembly(29537);

            m_glyphNames[84] = EmulatorInvoker.ListAssembly(29540);

            m_glyphNames[85] = EmulatorInvoker.ListAssembly(29543);

            m_glyphNames[86] = EmulatorInvoker.ListAssembly(29546);

            m_glyphNames[87] = EmulatorInvoker.ListAssembly(29549);

            m_glyphNames[88] = EmulatorInvoker.ListAssembly(28992);

            m_glyphNames[89] = EmulatorInvoker.ListAssembly(29552);

            m_glyphNames[90] = EmulatorInvoker.ListAssembly(29555);

            m_glyphNames[91] = EmulatorInvoker.ListAssembly(29558);

            m_glyphNames[92] = EmulatorInvoker.ListAssembly(29581);

            m_glyphNames[93] = EmulatorInvoker.ListAssembly(29600);

            m_glyphNames[94] = EmulatorInvoker.ListAssembly(29625);

            m_glyphNames[95] = EmulatorInvoker.ListAssembly(29648);

            m_glyphNames[96] = EmulatorInvoker.ListAssembly(29669);

            m_glyphNames[97] = EmulatorInvoker.ListAssembly(29688);

            m_glyphNames[98] = EmulatorInvoker.ListAssembly(29691);

            m_glyphNames[99] = EmulatorInvoker.ListAssembly(29001);

            m_glyphNames[100] = EmulatorInvoker.ListAssembly(29694);

            m_glyphNames[101] = EmulatorInvoker.ListAssembly(29697);

            m_glyphNames[102] = EmulatorInvoker.ListAssembly(29700);

            m_glyphNames[103] = EmulatorInvoker.ListAssembly(29703);

            m_glyphNames[104] = EmulatorInvoker.ListAssembly(29010);

            m_glyphNames[105] = EmulatorInvoker.ListAssembly(29706);

            m_glyphNames[106] = EmulatorInvoker.ListAssembly(29709);

            m_glyphNames[107] = EmulatorInvoker.ListAssembly(29712);

            m_glyphNames[108] = EmulatorInvoker.ListAssembly(28998);

            m_glyphNames[109] = EmulatorInvoker.ListAssembly(28995);

            m_glyphNames[110] = EmulatorInvoker.ListAssembly(29715);

            m_glyphNames[111] = EmulatorInvoker.ListAssembly(29718);

            m_glyphNames[112] = EmulatorInvoker.ListAssembly(29721);

            m_glyphNames[113] = EmulatorInvoker.ListAssembly(29724);

            m_glyphNames[114] = EmulatorInvoker.ListAssembly(29727);

            m_glyphNames[115] = EmulatorInvoker.ListAssembly(29730);

            m_glyphNames[116] = EmulatorInvoker.ListAssembly(29733);

            m_glyphNames[117] = EmulatorInvoker.ListAssembly(29736);

            m_glyphNames[118] = EmulatorInvoker.ListAssembly(29004);

            m_glyphNames[119] = EmulatorInvoker.ListAssembly(29739);

            m_glyphNames[120] = EmulatorInvoker.ListAssembly(29742);

            m_glyphNames[121] = EmulatorInvoker.ListAssembly(29007);

            m_glyphNames[122] = EmulatorInvoker.ListAssembly(29745);

            m_glyphNames[123] = EmulatorInvoker.ListAssembly(29748);

            m_glyphNames[124] = EmulatorInvoker.ListAssembly(29767);

            m_glyphNames[125] = EmulatorInvoker.ListAssembly(29774);

            m_glyphNames[126] = EmulatorInvoker.ListAssembly(29795);

            m_glyphNames[161] = EmulatorInvoker.ListAssembly(29816);

            m_glyphNames[162] = EmulatorInvoker.ListAssembly(29837);

            m_glyphNames[163] = EmulatorInvoker.ListAssembly(29846);

            m_glyphNames[164] = EmulatorInvoker.ListAssembly(29863);

            m_glyphNames[165] = EmulatorInvoker.ListAssembly(29880);

            m_glyphNames[166] = EmulatorInvoker.ListAssembly(29887);

            m_glyphNames[167] = EmulatorInvoker.ListAssembly(29900);

            m_glyphNames[168] = EmulatorInvoker.ListAssembly(43034);

            m_glyphNames[169] = EmulatorInvoker.ListAssembly(29932);

            m_glyphNames[170] = EmulatorInvoker.ListAssembly(29955);

            m_glyphNames[171] = EmulatorInvoker.ListAssembly(29980);

            m_glyphNames[172] = EmulatorInvoker.ListAssembly(30007);

            m_glyphNames[173] = EmulatorInvoker.ListAssembly(30034);

            m_glyphNames[174] = EmulatorInvoker.ListAssembly(30063);

            m_glyphNames[175] = EmulatorInvoker.ListAssembly(30068);

            m_glyphNames[177] = EmulatorInvoker.ListAssembly(30073);

            m_glyphNames[178] = EmulatorInvoker.ListAssembly(30086);

            m_glyphNames[179] = EmulatorInvoker.ListAssembly(30099);

            m_glyphNames[180] = EmulatorInvoker.ListAssembly(30118);

            m_glyphNames[182] = EmulatorInvoker.ListAssembly(30147);

            m_glyphNames[183] = EmulatorInvoker.ListAssembly(30166);

            m_glyphNames[184] = EmulatorInvoker.ListAssembly(30179);

            m_glyphNames[185] = EmulatorInvoker.ListAssembly(30208);

            m_glyphNames[186] = EmulatorInvoker.ListAssembly(30233);

            m_glyphNames[187] = EmulatorInvoker.ListAssembly(30260);

            m_glyphNames[188] = EmulatorInvoker.ListAssembly(30289);

            m_glyphNames[189] = EmulatorInvoker.ListAssembly(30306);

            m_glyphNames[191] = EmulatorInvoker.ListAssembly(30329);

            m_glyphNames[193] = EmulatorInvoker.ListAssembly(30354);

            m_glyphNames[194] = EmulatorInvoker.ListAssembly(30365);

            m_glyphNames[195] = EmulatorInvoker.ListAssembly(30376);

            m_glyphNames[196] = EmulatorInvoker.ListAssembly(30397);

            m_glyphNames[197] = EmulatorInvoker.ListAssembly(30408);

            m_glyphNames[198] = EmulatorInvoker.ListAssembly(30421);

            m_glyphNames[199] = EmulatorInvoker.ListAssembly(30432);

            m_glyphNames[200] = EmulatorInvoker.ListAssembly(30451);

            m_glyphNames[202] = EmulatorInvoker.ListAssembly(30468);

            m_glyphNames[203] = EmulatorInvoker.ListAssembly(30477);

            m_glyphNames[205] = EmulatorInvoker.ListAssembly(30492);

            m_glyphNames[206] = EmulatorInvoker.ListAssembly(30517);

            m_glyphNames[207] = EmulatorInvoker.ListAssembly(30530);

            m_glyphNames[208] = EmulatorInvoker.ListAssembly(30541);

            m_glyphNames[225] = EmulatorInvoker.ListAssembly(30554);

            m_glyphNames[227] = EmulatorInvoker.ListAssembly(30559);

            m_glyphNames[232] = EmulatorInvoker.ListAssembly(30582);

            m_glyphNames[233] = EmulatorInvoker.ListAssembly(30595);

            m_glyphNames[234] = EmulatorInvoker.ListAssembly(30608);

            m_glyphNames[235] = EmulatorInvoker.ListAssembly(30613);

            m_glyphNames[241] = EmulatorInvoker.ListAssembly(30638);

            m_glyphNames[245] = EmulatorInvoker.ListAssembly(30643);

            m_glyphNames[248] = EmulatorInvoker.ListAssembly(30660);

            m_glyphNames[249] = EmulatorInvoker.ListAssembly(30673);

            m_glyphNames[250] = EmulatorInvoker.ListAssembly(30686);

            m_glyphNames[251] = EmulatorInvoker.ListAssembly(30691);
        }

        /// <summary>
        /// Builds m_glyphUnicodes with the same key for every code as ReadGlyphNames, so the two
        /// tables start identical.
        /// </summary>
        private void ReadGlyphUnicodes()
        {
            m_glyphUnicodes = new string[256];

            for (int i = 0; i < m_glyphUnicodes.Length; i++)
            {
                m_glyphUnicodes[i] = EmulatorInvoker.ListAssembly(29047);
            }

            m_glyphUnicodes[32] = EmulatorInvoker.ListAssembly(29062);

            m_glyphUnicodes[33] = EmulatorInvoker.ListAssembly(29073);

            m_glyphUnicodes[34] = EmulatorInvoker.ListAssembly(29086);

            m_glyphUnicodes[35] = EmulatorInvoker.ListAssembly(29103);

            m_glyphUnicodes[36] = EmulatorInvoker.ListAssembly(29124);

            m_glyphUnicodes[37] = EmulatorInvoker.ListAssembly(29137);

            m_glyphUnicodes[38] = EmulatorInvoker.ListAssembly(29152);

            m_glyphUnicodes[39] = EmulatorInvoker.ListAssembly(29171);

            m_glyphUnicodes[40] = EmulatorInvoker.ListAssembly(29192);

            m_glyphUnicodes[41] = EmulatorInvoker.ListAssembly(29211);

            m_glyphUnicodes[42] = EmulatorInvoker.ListAssembly(29232);

            m_glyphUnicodes[43] = EmulatorInvoker.ListAssembly(29249);

            m_glyphUnicodes[44] = EmulatorInvoker.ListAssembly(29258);

            m_glyphUnicodes[45] = EmulatorInvoker.ListAssembly(29269);

            m_glyphUnicodes[46] = EmulatorInvoker.ListAssembly(29282);

            m_glyphUnicodes[47] = EmulatorInvoker.ListAssembly(29295);

            m_glyphUnicodes[48] = EmulatorInvoker.ListAssembly(29306);

            m_glyphUnicodes[49] = EmulatorInvoker.ListAssembly(29315);

            m_glyphUnicodes[50] = EmulatorInvoker.ListAssembly(29322);

            m_glyphUnicodes[51] = EmulatorInvoker.ListAssembly(29329);

            m_glyphUnicodes[52] = EmulatorInvoker.ListAssembly(29340);

            m_glyphUnicodes[53] = EmulatorInvoker.ListAssembly(29349);

            m_glyphUnicodes[54] = EmulatorInvoker.ListAssembly(29358);

            m_glyphUnicodes[55] = EmulatorInvoker.ListAssembly(29365);

            m_glyphUnicodes[56] = EmulatorInvoker.ListAssembly(29376);

            m_glyphUnicodes[57] = EmulatorInvoker.ListAssembly(29387);

            m_glyphUnicodes[58] = EmulatorInvoker.ListAssembly(29396);

            m_glyphUnicodes[59] = EmulatorInvoker.ListAssembly(29407);

            m_glyphUnicodes[60] = EmulatorInvoker.ListAssembly(29426);

            m_glyphUnicodes[61] = EmulatorInvoker.ListAssembly(29435);

            m_glyphUnicodes[62] = EmulatorInvoker.ListAssembly(29446);

            m_glyphUnicodes[63] = EmulatorInvoker.ListAssembly(29461);

            m_glyphUnicodes[64] = EmulatorInvoker.ListAssembly(29478);

            m_glyphUnicodes[65] = EmulatorInvoker.ListAssembly(29483);

            m_glyphUnicodes[66] = EmulatorInvoker.ListAssembly(29486);

            m_glyphUnicodes[67] = EmulatorInvoker.ListAssembly(29489);

            m_glyphUnicodes[68] = EmulatorInvoker.ListAssembly(29492);

            m_glyphUnicodes[69] = EmulatorInvoker.ListAssembly(29495);

            m_glyphUnicodes[70] = EmulatorInvoker.ListAssembly(29498);

            m_glyphUnicodes[71] = EmulatorInvoker.ListAssembly(29501);

            m_glyphUnicodes[72] = EmulatorInvoker.ListAssembly(29504);

            m_glyphUnicodes[73] = EmulatorInvoker.ListAssembly(29507);

            m_glyphUnicodes[74] = EmulatorInvoker.ListAssembly(29510);

            m_glyphUnicodes[75] = EmulatorInvoker.ListAssembly(29513);

            m_glyphUnicodes[76] = EmulatorInvoker.ListAssembly(29516);

            m_glyphUnicodes[77] = EmulatorInvoker.ListAssembly(29519);

            m_glyphUnicodes[78] = EmulatorInvoker.ListAssembly(29522);

            m_glyphUnicodes[79] = EmulatorInvoker.ListAssembly(29525);

            m_glyphUnicodes[80] = EmulatorInvoker.ListAssembly(29528);

            m_glyphUnicodes[81] = EmulatorInvoker.ListAssembly(29531);

            m_glyphUnicodes[82] = EmulatorInvoker.ListAssembly(29534);

            m_glyphUnicodes[83] = EmulatorInvoker.ListAssembly(29537);

            m_glyphUnicodes[84] = EmulatorInvoker.ListAssembly(29540);

            m_glyphUnicodes[85] = EmulatorInvoker.ListAssembly(29543);

            m_glyphUnicodes[86] = EmulatorInvoker.ListAssembly(29546);

            m_glyphUnicodes[87] = EmulatorInvoker.ListAssembly(29549);

            m_glyphUnicodes[88] = EmulatorInvoker.ListAssembly(28992);

            m_glyphUnicodes[89] = EmulatorInvoker.ListAssembly(29552);

            m_glyphUnicodes[90] = EmulatorInvoker.ListAssembly(29555);

            m_glyphUnicodes[91] = EmulatorInvoker.ListAssembly(29558);

            m_glyphUnicodes[92] = EmulatorInvoker.ListAssembly(29581);

            m_glyphUnicodes[93] = EmulatorInvoker.ListAssembly(29600);

            m_glyphUnicodes[94] = EmulatorInvoker.ListAssembly(29625);

            m_glyphUnicodes[95] = EmulatorInvoker.ListAssembly(29648);

            m_glyphUnicodes[96] = EmulatorInvoker.ListAssembly(29669);

            m_glyphUnicodes[97] = EmulatorInvoker.ListAssembly(29688);

            m_glyphUnicodes[98] = EmulatorInvoker.ListAssembly(29691);

            m_glyphUnicodes[99] = EmulatorInvoker.ListAssembly(29001);

            m_glyphUnicodes[100] = EmulatorInvoker.ListAssembly(29694);

            m_glyphUnicodes[101] = EmulatorInvoker.ListAssembly(29697);

            m_glyphUnicodes[102] = EmulatorInvoker.ListAssembly(29700);

            m_glyphUnicodes[103] = EmulatorInvoker.ListAssembly(29703);

            m_glyphUnicodes[104] = EmulatorInvoker.ListAssembly(29010);

            m_glyphUnicodes[105] = EmulatorInvoker.ListAssembly(29706);

            m_glyphUnicodes[106] = EmulatorInvoker.ListAssembly(29709);

            m_glyphUnicodes[107] = EmulatorInvoker.ListAssembly(29712);

            m_glyphUnicodes[108] = EmulatorInvoker.ListAssembly(28998);

            m_glyphUnicodes[109] = EmulatorInvoker.ListAssembly(28995);

            m_glyphUnicodes[110] = EmulatorInvoker.ListAssembly(29715);

            m_glyphUnicodes[111] = EmulatorInvoker.ListAssembly(29718);

            m_glyphUnicodes[112] = EmulatorInvoker.ListAssembly(29721);

            m_glyphUnicodes[113] = EmulatorInvoker.ListAssembly(29724);

            m_glyphUnicodes[114] = EmulatorInvoker.ListAssembly(29727);

            m_glyphUnicodes[115] = EmulatorInvoker.ListAssembly(29730);

            m_glyphUnicodes[116] = EmulatorInvoker.ListAssembly(29733);

            m_glyphUnicodes[117] = EmulatorInvoker.ListAssembly(29736);

            m_glyphUnicodes[118] = EmulatorInvoker.ListAssembly(29004);

            m_glyphUnicodes[119] = EmulatorInvoker.ListAssembly(29739);

            m_glyphUnicodes[120] = EmulatorInvoker.ListAssembly(29742);

            m_glyphUnicodes[121] = EmulatorInvoker.ListAssembly(29007);

            m_glyphUnicodes[122] = EmulatorInvoker.ListAssembly(29745);

            m_glyphUnicodes[123] = EmulatorInvoker.ListAssembly(29748);

            m_glyphUnicodes[124] = EmulatorInvoker.ListAssembly(29767);

            m_glyphUnicodes[125] = EmulatorInvoker.ListAssembly(29774);

            m_glyphUnicodes[126] = EmulatorInvoker.ListAssembly(29795);

            m_glyphUnicodes[161] = EmulatorInvoker.ListAssembly(29816);

            m_glyphUnicodes[162] = EmulatorInvoker.ListAssembly(29837);

            m_glyphUnicodes[163] = EmulatorInvoker.ListAssembly(29846);

            m_glyphUnicodes[164] = EmulatorInvoker.ListAssembly(29863);

            m_glyphUnicodes[165] = EmulatorInvoker.ListAssembly(29880);

            m_glyphUnicodes[166] = EmulatorInvoker.ListAssembly(29887);

            m_glyphUnicodes[167] = EmulatorInvoker.ListAssembly(29900);

            m_glyphUnicodes[168] = EmulatorInvoker.ListAssembly(43034);

            m_glyphUnicodes[169] = EmulatorInvoker.ListAssembly(29932);

            m_glyphUnicodes[170] = EmulatorInvoker.ListAssembly(29955);

            m_glyphUnicodes[171] = EmulatorInvoker.ListAssembly(29980);

            m_glyphUnicodes[172] = EmulatorInvoker.ListAssembly(30007);

            m_glyphUnicodes[173] = EmulatorInvoker.ListAssembly(30034);

            m_glyphUnicodes[174] = EmulatorInvoker.ListAssembly(30063);

            m_glyphUnicodes[175] = EmulatorInvoker.ListAssembly(30068);

            m_glyphUnicodes[177] = EmulatorInvoker.ListAssembly(30073);

            m_glyphUnicodes[178] = EmulatorInvoker.ListAssembly(30086);

            m_glyphUnicodes[179] = EmulatorInvoker.ListAssembly(30099);

            m_glyphUnicodes[180] = EmulatorInvoker.ListAssembly(30118);

            m_glyphUnicodes[182] = EmulatorInvoker.ListAssembly(30147);

            m_glyphUnicodes[183] = EmulatorInvoker.ListAssembly(30166);

            m_glyphUnicodes[184] = EmulatorInvoker.ListAssembly(30179);

            m_glyphUnicodes[185] = EmulatorInvoker.ListAssembly(30208);

            m_glyphUnicodes[186] = EmulatorInvoker.ListAssembly(30233);

            m_glyphUnicodes[187] = EmulatorInvoker.ListAssembly(30260);

            m_glyphUnicodes[188] = EmulatorInvoker.ListAssembly(30289);

            m_glyphUnicodes[189] = EmulatorInvoker.ListAssembly(30306);

            m_glyphUnicodes[191] = EmulatorInvoker.ListAssembly(30329);

            m_glyphUnicodes[193] = EmulatorInvoker.ListAssembly(30354);

            m_glyphUnicodes[194] = EmulatorInvoker.ListAssembly(30365);

            m_glyphUnicodes[195] = EmulatorInvoker.ListAssembly(30376);

            m_glyphUnicodes[196] = EmulatorInvoker.ListAssembly(30397);

            m_glyphUnicodes[197] = EmulatorInvoker.ListAssembly(30408);

            m_glyphUnicodes[198] = EmulatorInvoker.ListAssembly(30421);

            m_glyphUnicodes[199] = EmulatorInvoker.ListAssembly(30432);

            m_glyphUnicodes[200] = EmulatorInvoker.ListAssembly(30451);

            m_glyphUnicodes[202] = EmulatorInvoker.ListAssembly(30468);

            m_glyphUnicodes[203] = EmulatorInvoker.ListAssembly(30477);

            m_glyphUnicodes[205] = EmulatorInvoker.ListAssembly(30492);

            m_glyphUnicodes[206] = EmulatorInvoker.ListAssembly(30517);

            m_glyphUnicodes[207] = EmulatorInvoker.ListAssembly(30530);

            m_glyphUnicodes[208] = EmulatorInvoker.ListAssembly(30541);

            m_glyphUnicodes[225] = EmulatorInvoker.ListAssembly(30554);

            m_glyphUnicodes[227] = EmulatorInvoker.ListAssembly(30559);

            m_glyphUnicodes[232] = EmulatorInvoker.ListAssembly(30582);

            m_glyphUnicodes[233] = EmulatorInvoker.ListAssembly(30595);

            m_glyphUnicodes[234] = EmulatorInvoker.ListAssembly(30608);

            m_glyphUnicodes[235] = EmulatorInvoker.ListAssembly(30613);

            m_glyphUnicodes[241] = EmulatorInvoker.ListAssembly(30638);

            m_glyphUnicodes[245] = EmulatorInvoker.ListAssembly(30643);

            m_glyphUnicodes[248] = EmulatorInvoker.ListAssembly(30660);

            m_glyphUnicodes[249] = EmulatorInvoker.ListAssembly(30673);

            m_glyphUnicodes[250] = EmulatorInvoker.ListAssembly(30686);

            m_glyphUnicodes[251] = EmulatorInvoker.ListAssembly(30691);
        }

        /// <summary>
        /// The glyph index is the identity of its argument. Callers get back whatever index they
        /// pass in.
        /// </summary>
        internal override int NavigateVector(int glyphIndex)
        {
            return glyphIndex;
        }

        /// <summary>
        /// A new ClientResolver is built over this instance on every call, and it resolves the
        /// glyph from the tables this class holds.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DisableProcess(int glyphIndex, double size)
        {
            ClientResolver resolver = new ClientResolver(this);

            return resolver.ClosePartition(glyphIndex);
        }

        /// <summary>
        /// Linear search of lockPosition for an exact name match. It returns 0 both for a match at
        /// slot 0 and for a name that is not found, so callers cannot tell those cases apart.
        /// </summary>
        internal override int CheckDomain(string glyphName)
		{
			int index = 0;

            for (int i = 0; i < lockPosition.Length; i++)
            {
                if (lockPosition[i] == glyphName)
                {
                    // The break keeps the first match when a name appears at several codes.
                    index = i;
                    break;
                }
            }

			return index;
		}

		/// <summary>
		/// Maps an encoding code through lockPosition to a name, then to the named entry. It
		/// returns null for a code outside 0–255, a null name or a name with no entry.
		/// </summary>
		internal byte[] EditPackage(int encoding)
		{
			byte[] theCharString = null;

			if (encoding >= 0 && encoding < 256)
			{
                string glyphName = lockPosition[encoding];

				if (glyphName != null)
				{
                    bool tmpFlag = m_charStringsNameDict.TryGetValue(glyphName, out theCharString);
				}
			}

			return theCharString;
		}

        /// <summary>
        /// Same lookup as EditPackage, but it resolves the name through m_glyphUnicodes instead of
        /// lockPosition.
        /// </summary>
        internal byte[] BatchBuildCondition(int encoding)
        {
            byte[] theCharString = null;

            if (encoding >= 0 && encoding < 256)
            {
                string glyphUnicode = m_glyphUnicodes[encoding];

                if (glyphUnicode != null)
                {
                    bool tmpFlag = m_charStringsNameDict.TryGetValue(glyphUnicode, out theCharString);
                }
            }

            return theCharString;
        }

		/// <summary>
		/// Returns the decrypted entry stored under this integer index by ReadGlyphName, or null if
		/// none was stored.
		/// </summary>
		internal byte[] CloneMethod(int index)
		{
			byte[] theCharString = null;

            m_charStringsDict.TryGetValue(index, out theCharString);
			
			return theCharString;
		}

        /// <summary>
        /// Entry point that reads the stream and fills every table. The stream must support
        /// Position and Length, because ReadFontEntity seeks back one byte. Binary data beyond
        /// 256000 bytes is not read.
        /// </summary>
        internal void ProcessToolbar(Stream fontFileStream)
		{
            byte[] tmpBuffer = new byte[16384];

            // Consumes the plain-text header up to and including its end marker, leaving the
            // stream just after it.
            int readedBytesCount = ReadHeaderFooterEntity(fontFileStream, tmpBuffer);

            byte[] buffer = new byte[256000];

            int bufferSize = ReadFontEntity(fontFileStream, buffer);

            int startIndex = 0;

			// A leading 128 followed by 1 or 2 marks a six-byte segment header in front of the
			// data, so decryption starts at offset 6.
			if (buffer[0] == 128)
			{
				if (buffer[1] == 1 || buffer[1] == 2)
				{
					startIndex = 6;
				}
			}

            // Decrypts with seed 55665 and drops the first 4 output bytes. For example, 1000 input
            // bytes yield 996 plaintext bytes, which is why bufferSize is reduced by 4.
            buffer = DecryptData(buffer, startIndex, bufferSize, 55665, 4);

			bufferSize -= 4;

            // The header is parsed first so the encoding tables are set before any glyph data is
            // stored.
            ReadHeaderFooterBuffer(tmpBuffer, readedBytesCount);

			// Must precede the two entry readers, because both decrypt with m_lenIV, which this
			// call may change.
			ReadSubrCharstringsBuffer(buffer, bufferSize);

            ReadGlyphNamesBuffer(buffer, bufferSize);

            ReadCharStringsBuffer(buffer, bufferSize);

            // Count of named entries read, stored in the inherited TestMemory.
            TestMemory = m_charStringsNameDict.Count;

            if (m_fontMatrix == null)
            {
                nextUserData = 1000;
            }
            else
            {
                // Rounds the inverse of the matrix x scale. For example, M11 = 0.001 gives 1000 +
                // 0.5, which truncates to 1000.
                nextUserData = (ushort)((1.0 / m_fontMatrix.M11 + 0.5));
            }

            // A single encoding record, platform 3 and encoding 1, paired with StandardEncoding
            // and also stored in fontLength.
            m_cmapTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];

            MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable cmapTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
            cmapTable.PlatformID = 3;
            cmapTable.EncodingID = 1;
            cmapTable.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.StandardEncoding;

            m_cmapTables[0] = cmapTable;

            fontLength = cmapTable;
		}

		/// <summary>
		/// Reads the stream one byte at a time into readedBytes until a marker string is found. It
		/// returns the index of the marker's final byte, which is one less than the number of bytes
		/// stored.
		/// </summary>
		private int ReadHeaderFooterEntity(Stream fontFile, byte[] readedBytes)
		{
			int index = 0;

			while (true)
			{
				readedBytes[index] = (byte)fontFile.ReadByte();

				// A full backward comparison is tried only when the byte just read is 'c'.
				if (readedBytes[index] == 'c')
				{
					string tmpStr3 = EmulatorInvoker.ListAssembly(43053);
					
					int tmpStrIndex = 4;
					
					int readedBytesIndex = index;
					
					bool tmpFlag = true;

					// Compares from the newest byte backwards against marker characters 4 down to
					// 0.
					for (; readedBytesIndex >= 0 && tmpStrIndex >= 0; readedBytesIndex--, tmpStrIndex--)
					{
						if (readedBytes[readedBytesIndex] != tmpStr3[tmpStrIndex])
						{
							tmpFlag = false;
							break;
						}
					}
					
					// If fewer than five bytes have been read, the source index runs out first and
					// leaves tmpStrIndex above zero. That partial overlap must not count as a
					// match.
					if (tmpStrIndex > 0)
					{
						tmpFlag = false;
					}
					
					if (tmpFlag)
					{
						break;
					}
				}

				index++;
			}

			return index;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then reads up to buffer.Length of the remaining bytes in one
		/// Read call and returns the count Read reports.
		/// </summary>
		private int ReadFontEntity(Stream fontFile, byte[] buffer)
		{
			int tmpInt = fontFile.ReadByte();

			while (tmpInt == ' ' || tmpInt == '\n' || tmpInt == '\r')
			{
				tmpInt = fontFile.ReadByte();
			}

			// Steps back one byte so the first non-whitespace byte, already consumed by ReadByte,
			// is included in the buffer.
			fontFile.Position = fontFile.Position - 1;

			long readedBytesCount = fontFile.Length - fontFile.Position;

			return fontFile.Read(buffer, 0, (int)Math.Min(readedBytesCount, buffer.Length));
		}

		/// <summary>
		/// Decrypts with a running key. Each output byte is the input byte XOR bits 8–15 of the
		/// key, and the key then becomes (input + key) * 52845 + 22719. The first n outputs are
		/// discarded, and a negative n copies the bytes without decrypting.
		/// </summary>
		private byte[] DecryptData(byte[] sourceArray, int startIndex, int length, int r, int n)
		{
			byte[] result = null;

			// An out-of-range start is clamped to the array end, and length is clamped to the
			// bytes available. Bad bounds therefore yield an empty result instead of throwing.
			if (startIndex < 0 || startIndex > sourceArray.Length)
			{
				startIndex = sourceArray.Length;
			}

			length = Math.Max(0, Math.Min(length, sourceArray.Length - startIndex));

			if (n >= 0)
			{
				// For example, length 10 with n = 4 gives a 6-byte result. Input bytes 0–3 only
				// advance the key.
				result = new byte[Math.Max(0, length - n)];

                int c1 = 52845;

                int c2 = 22719;

				long tmpLong1 = r;

				int position = startIndex;

				while (position < ((startIndex + length)))
				{
					if (position - startIndex >= n)
					{
						result[position - startIndex - n] = (byte)(sourceArray[position] ^ (tmpLong1 >> 8));
					}

					// Only the low 16 bits of the key affect the output, and addition and
					// multiplication keep those bits consistent modulo 2^64. The long may
					// therefore grow and wrap freely.
					tmpLong1 = (sourceArray[position] + tmpLong1) * c1 + c2;

					position++;
				}
			}
			else
			{
				result = new byte[length];

				Buffer.BlockCopy(sourceArray, startIndex, result, 0, length);
			}

			return result;
		}

		/// <summary>
		/// Horspool-style search for fragment, treating each byte as a character. It returns the
		/// zero-based start of the first match, or -1. Callers add an offset to step past the
		/// keyword.
		/// </summary>
		private int IndexOf(byte[] sourceArray, int sourceArrayIndex, int sourceArrayLength, string fragment)
		{
			for (int i = 0; i < 256; i++)
			{
                m_skipArray[i] = fragment.Length;
			}

			// The last fragment character gets shift 0, and earlier ones get their distance from
			// the end. Characters absent from the fragment keep the full length.
			for (int j = 1; j <= fragment.Length; j++)
			{
                m_skipArray[(int)fragment[j - 1]] = fragment.Length - j;
			}

			int fragmentLength = fragment.Length;
			
			int sourceArrayLength2 = sourceArray.Length;
			
			// Both positions are one-based ends. Matching walks backwards from the end of the
			// current window.
			int sourcePosition = fragmentLength;
			
			int fragmentPosition = sourcePosition;

			do
			{
				if (sourceArray[sourcePosition - 1] == fragment[fragmentPosition - 1])
				{
					// After a full match both positions have moved back by the fragment length, so
					// sourcePosition becomes the zero-based start. For example, "ab" in "xab"
					// returns 1.
					sourcePosition--;
					fragmentPosition--;
				}
				else
				{
					// On a mismatch the window moves by the larger of the matched-suffix step and
					// the table shift for the source byte, and comparison restarts at the fragment
					// end.
					if ((((fragmentLength - fragmentPosition) + 1)) > m_skipArray[sourceArray[sourcePosition - 1]])
					{
						sourcePosition += (((fragmentLength - fragmentPosition) + 1));
					}
					else
					{
						sourcePosition += m_skipArray[sourceArray[sourcePosition - 1]];
					}
                    fragmentPosition = fragmentLength;
				}
			}
			while (!((fragmentPosition < 1) || (sourcePosition > sourceArrayLength2)));

			if (sourcePosition >= sourceArrayLength2)
			{
				return -1;
			}

			return sourcePosition;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next token into dstArray up to its length. It
		/// returns the index just past the token and reports the copied length, which is 0 at the
		/// end of the buffer. Tabs are not treated as separators.
		/// </summary>
		private int ReadName(byte[] sourceArray, int sourceArrayIndex, int sourceArrayLength, byte[] dstArray, out int dstArrayLength)
		{
			int i1 = 0;

			while (sourceArrayIndex < sourceArrayLength && (sourceArray[sourceArrayIndex] == 32 || sourceArray[sourceArrayIndex] == 13 || sourceArray[sourceArrayIndex] == 10))
			{
				sourceArrayIndex++;
			}

			while (sourceArrayIndex < sourceArrayLength && (sourceArray[sourceArrayIndex] != 32) && (sourceArray[sourceArrayIndex] != 13) && (sourceArray[sourceArrayIndex] != 10))
			{
				if (i1 < dstArray.Length)
				{
					dstArray[i1] = sourceArray[sourceArrayIndex];
					i1++;
				}
				sourceArrayIndex++;
			}

			dstArrayLength = i1;

			return sourceArrayIndex;
		}

		/// <summary>
		/// Reads a token like ReadName and converts it to an integer from right to left. For
		/// example, "123" gives 3*1 + 2*10 + 1*100 = 123. Every byte contributes its value minus 48
		/// times its place, and an empty token gives 0.
		/// </summary>
		private int ReadInt(byte[] sourceArray, int sourceArrayIndex, int sourceArrayLength, byte[] dstArray, out int result)
		{
			int readedBytesCount = 0;

			while (sourceArrayIndex < sourceArrayLength && (sourceArray[sourceArrayIndex] == 32 || sourceArray[sourceArrayIndex] == 13 || sourceArray[sourceArrayIndex] == 10))
			{
				sourceArrayIndex++;
			}

			while ((sourceArrayIndex < sourceArrayLength) && (sourceArray[sourceArrayIndex] != 32) && (sourceArray[sourceArrayIndex] != 13) && (sourceArray[sourceArrayIndex] != 10))
			{
				if (readedBytesCount < dstArray.Length)
				{
					dstArray[readedBytesCount] = sourceArray[sourceArrayIndex];
					readedBytesCount++;
				}
				sourceArrayIndex++;
			}

			result = 0;

			// Starts at the last stored byte. If the token exceeded dstArray, only its first bytes
			// are converted.
			readedBytesCount--;
			
			int tmpInt = 1;

			for (; readedBytesCount >= 0; readedBytesCount--)
			{
				result = result + (dstArray[readedBytesCount] - 48) * tmpInt;

				tmpInt *= 10;
			}

			return sourceArrayIndex;
		}

		/// <summary>
		/// Reads numbers until a token ends with finalChar. For example, "[0.001 0 0 0.001 0 0]"
		/// yields six values. An opening '{' switches the terminator to '}', whatever finalChar was
		/// passed.
		/// </summary>
		private double[] ReadDoubles(byte[] sourceArray, int sourceArrayIndex, int sourceArrayLength, char startChar, char finalChar)
		{
            List<double> result = new List<double>();

            int readedBytesCount = 0;

            double tmpDouble = 0;

            bool isFound = false;

			for (; sourceArrayIndex < sourceArrayLength && (sourceArray[sourceArrayIndex] == ' ' || sourceArray[sourceArrayIndex] == '\n' || sourceArray[sourceArrayIndex] == '\r'); sourceArrayIndex++)
			{
			}

			if (sourceArrayIndex < sourceArrayLength)
			{
				// The opener is consumed only when it stands at the token start. "[ 1 2 ]" and "[1
				// 2]" both parse.
				if (sourceArray[sourceArrayIndex] == startChar || sourceArray[sourceArrayIndex] == '{')
				{
					finalChar = sourceArray[sourceArrayIndex] == '{' ? '}' : finalChar;
					sourceArrayIndex++;
				}

				do 
				{
                    sourceArrayIndex = ReadName(sourceArray, sourceArrayIndex, sourceArrayLength, m_tmpBuffer, out readedBytesCount);

					if (readedBytesCount == 0 || sourceArrayIndex >= sourceArrayLength)
					{
						break;
					}

					// The terminator may be attached to the last number or stand alone. A lone
					// terminator ends the loop without adding a value.
					if (m_tmpBuffer[readedBytesCount - 1] == finalChar)
					{
						readedBytesCount--;

						if (readedBytesCount == 0)
						{
							break;
						}

						isFound = true;
					}

                    // A token that fails to parse is still added, as 0, because TryParse sets its
                    // out value to 0 on failure.
                    bool tmpFlag2 = double.TryParse(Encoding.UTF8.GetString(m_tmpBuffer, 0, readedBytesCount), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpDouble);

					result.Add(tmpDouble);
				}
				while (!isFound);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Exact comparison of the first length scratch bytes with value, one byte against one
		/// character each, with no case folding.
		/// </summary>
		private bool ValidateName(byte[] array, int length, string value)
		{
			if (length != value.Length)
			{
				return false;
			}

			for (int i = 0; i < length; i++)
			{
				if (array[i] != value[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Parses three header items by keyword: the font matrix, the bounding box and the
		/// encoding. A missing keyword leaves the matching field unchanged.
		/// </summary>
		private void ReadHeaderFooterBuffer(byte[] buffer, int bufferSize)
		{
			int index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43064));

			if (index != -1)
			{
                double[] result = ReadDoubles(buffer, index + EmulatorInvoker.ListAssembly(43064).Length, bufferSize, '[', ']');

				// Fewer than six numbers leaves the default matrix in place.
				if (result.Length >= 6)
				{
					m_fontMatrix = new MivaFen.Graphics.PdfMatrix(result[0], result[1], result[2], result[3], result[4], result[5]);
				}
			}

			index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43087));

			if (index != -1)
			{
                double[] result = ReadDoubles(buffer, index + EmulatorInvoker.ListAssembly(43087).Length, bufferSize, '[', ']');

				if (result.Length >= 4)
				{
                    // Four numbers are stored in the inherited generatorSet.
                    generatorSet = new MivaFen.Rendering.Core.BoundingBox(result[0], result[1], result[2], result[3]);
				}
			}

			index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43106));

			if (index != -1)
			{
				int readedBytesCount2 = 0;

                int stringBuilderIndex = ReadName(buffer, index + EmulatorInvoker.ListAssembly(43106).Length, bufferSize, m_tmpBuffer, out readedBytesCount2);

				int state = -1;

				int code = 0;

                m_ascender = ValidateName(m_tmpBuffer, readedBytesCount2, EmulatorInvoker.ListAssembly(43125));

                if (!m_ascender)
				{
					string tmpStr5;
					
					int tmpInt2 = 0;

                    // If the token is not numeric, tmpInt2 becomes 0 and no entries are read.
                    bool tmpFlag = int.TryParse(Encoding.UTF8.GetString(m_tmpBuffer, 0, readedBytesCount2), NumberStyles.Float, CultureInfo.InvariantCulture, out tmpInt2);

					if (tmpInt2 > 0)
					{
						// State machine over tokens. A marker token sets state 1, an integer then
						// sets state 2, and the next token is stored as the name for that code.
						// For example, marker, 65, /A sets slot 65 to "A".
						for (; ; )
						{
							stringBuilderIndex = ReadName(buffer, stringBuilderIndex, bufferSize, m_tmpBuffer, out readedBytesCount2);

							if (readedBytesCount2 == 0 || stringBuilderIndex >= bufferSize)
							{
								break;
							}

							if (ValidateName(m_tmpBuffer, readedBytesCount2, EmulatorInvoker.ListAssembly(43158)))
							{
                                state = 1;
							}
                            else if (state == 1)
							{
                                if (int.TryParse(Encoding.UTF8.GetString(m_tmpBuffer, 0, readedBytesCount2), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
								{
                                    state = 2;
								}
							}
                            else if (state == 2)
							{
                                tmpStr5 = Encoding.UTF8.GetString(m_tmpBuffer, 0, readedBytesCount2);

                                // Codes outside 0–255 are read but ignored, so a bad code cannot
                                // index past the tables.
                                if (code >= 0 && code < m_glyphNames.Length && code < m_glyphUnicodes.Length)
                                {
                                    // Substring(1) drops the first character, which is expected to
                                    // be the '/' of a name token.
                                    m_glyphNames[code] = tmpStr5.Substring(1);

                                    m_glyphUnicodes[code] = tmpStr5.Substring(1);
                                }

                                state = -1;
							}
							else
							{
                                // The end keyword is honoured only between entries, in state -1,
                                // so it is not mistaken for a code or a name.
                                bool tmpFlag2 = ValidateName(m_tmpBuffer, readedBytesCount2, EmulatorInvoker.ListAssembly(43165));

                                if (tmpFlag2)
								{
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds a keyword, skips a fixed 6 bytes from its start, and parses the next token into
		/// m_lenIV. If the keyword is absent, the default of 4 stays.
		/// </summary>
		private void ReadSubrCharstringsBuffer(byte[] buffer, int bufferSize)
		{
			int index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43182));

			if (index == -1)
			{
				return;
			}

			index += 6;

			int tmpInt = 0;

            int stringBuilderIndex = ReadName(buffer, index, bufferSize, m_tmpBuffer, out tmpInt);

			if (tmpInt > 0)
			{
				// On a failed parse, TryParse writes 0 to m_lenIV, so no bytes would then be
				// discarded from entries.
				bool tmpFlag = int.TryParse(Encoding.UTF8.GetString(m_tmpBuffer, 0, tmpInt), NumberStyles.Float, CultureInfo.InvariantCulture, out m_lenIV);
			}
		}

		/// <summary>
		/// Reads an entry count after a keyword, then scans forward to the first marker token and
		/// reads that many indexed entries with ReadGlyphName.
		/// </summary>
		private void ReadGlyphNamesBuffer(byte[] buffer, int bufferSize)
		{
			int index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43195));

			if (index == -1)
			{
				return;
			}

			index += 6;

			int tmpInt1 = 0;

			index = ReadInt(buffer, index, bufferSize, m_tmpBuffer, out tmpInt1);

			int tmpInt2 = 0;

			bool flg = false;

			do
			{
				index = ReadName(buffer, index, bufferSize, m_tmpBuffer, out tmpInt2);

				if (tmpInt2 == 0 || index >= bufferSize)
				{
					break;
				}

				flg = ValidateName(m_tmpBuffer, tmpInt2, EmulatorInvoker.ListAssembly(43158));
			}
			while (!flg);

			if (flg)
			{
				// Steps back three bytes before the entry loop, because each ReadGlyphName call
				// begins by requiring the marker token itself.
				index -= 3;

                // A call that fails partway has already advanced index, so the following calls
                // resume from wherever it stopped.
                for (int i = 0; i < tmpInt1; i++)
				{
                    ReadGlyphName(buffer, bufferSize, ref index);
				}
			}
		}

		/// <summary>
		/// Reads one entry as marker, index, length, one separator token and then length encrypted
		/// bytes. It decrypts them with seed 4330, drops m_lenIV bytes and stores the result under
		/// the index. Any mismatch returns early.
		/// </summary>
		private void ReadGlyphName(byte[] buffer, int bufferSize, ref int stringBuilderIndex)
		{
            int tmpInt = 0;

            stringBuilderIndex = ReadName(buffer, stringBuilderIndex, bufferSize, m_tmpBuffer, out tmpInt);

			if (tmpInt == 0 || stringBuilderIndex >= bufferSize)
			{
				return;
			}

			if (!ValidateName(m_tmpBuffer, tmpInt, EmulatorInvoker.ListAssembly(43158)))
			{
				return;
			}

			int tmpInt2 = 0;

			stringBuilderIndex = ReadInt(buffer, stringBuilderIndex, bufferSize, m_tmpBuffer, out tmpInt2);

			if (tmpInt2 < 0)
			{
				return;
			}

			int dataLength = 0;

			stringBuilderIndex = ReadInt(buffer, stringBuilderIndex, bufferSize, m_tmpBuffer, out dataLength);

			if (dataLength <= 0)
			{
				return;
			}

			stringBuilderIndex = ReadName(buffer, stringBuilderIndex, bufferSize, m_tmpBuffer, out tmpInt);

			// Skips the single separator byte between the token and the binary data, because the
			// data may itself begin with a whitespace byte.
			stringBuilderIndex++;

			byte[] tmpArray1 = DecryptData(buffer, stringBuilderIndex, dataLength, 4330, m_lenIV);

			m_charStringsDict[tmpInt2] = tmpArray1;

			stringBuilderIndex += dataLength;

			// Moves to the end of the line so the next call's ReadName starts at the following
			// entry.
			while ((stringBuilderIndex < bufferSize) && (stringBuilderIndex < buffer.Length) && (buffer[stringBuilderIndex] != 10) && (buffer[stringBuilderIndex] != 13))
			{
				stringBuilderIndex++;
            }
        }

		/// <summary>
		/// Reads a count after a keyword, skipping a fixed 12 bytes from its start, then moves to
		/// the first '/' and reads that many named entries.
		/// </summary>
		private void ReadCharStringsBuffer(byte[] buffer, int bufferSize)
		{
			int index = IndexOf(buffer, 0, bufferSize, EmulatorInvoker.ListAssembly(43208));

			if (index == -1)
			{
				return;
			}

			index += 12;

			int charStringsCount = 0;

			index = ReadInt(buffer, index, bufferSize, m_tmpBuffer, out charStringsCount);

			while (index < bufferSize && index < buffer.Length && buffer[index] != '/')
			{
				index++;
			}

			for (int i = 0; i < charStringsCount; i++)
			{
				ReadCharString(buffer, bufferSize, ref index);
			}
		}

		/// <summary>
		/// Reads one named entry as /name, length, one separator token and then length encrypted
		/// bytes. It stores the decrypted result under the name without its '/'.
		/// </summary>
		private void ReadCharString(byte[] buffer, int bufferSize, ref int index)
		{
			// If no '/' is found, the method returns without advancing. Every remaining iteration
			// in ReadCharStringsBuffer then returns at once.
			if (index >= buffer.Length || buffer[index] != '/')
			{
				return;
			}

			int readedBytesCount = 0;

			index = ReadName(buffer, index, bufferSize, m_tmpBuffer, out readedBytesCount);

			string charStringName = Encoding.UTF8.GetString(m_tmpBuffer, 0, readedBytesCount);

			charStringName = charStringName.Substring(1);

			int tmpInt2 = 0;

			index = ReadInt(buffer, index, bufferSize, m_tmpBuffer, out tmpInt2);

			if (tmpInt2 < 0)
			{
				return;
			}

			index = ReadName(buffer, index, bufferSize, m_tmpBuffer, out readedBytesCount);

			// As in ReadGlyphName, exactly one separator byte is skipped so binary data starting
			// with whitespace is kept.
			index++;

			byte[] tmpArray1 = DecryptData(buffer, index, tmpInt2, 4330, m_lenIV);

			m_charStringsNameDict[charStringName] = tmpArray1;

			index += tmpInt2;

			// Consumes the trailing token after the data and then any whitespace, leaving index on
			// the next entry's '/'.
			index = ReadName(buffer, index, bufferSize, m_tmpBuffer, out readedBytesCount);

			while (index < bufferSize && index < buffer.Length && (buffer[index] == ' ' || buffer[index] == '\n' || buffer[index] == '\r'))
			{
				index++;
			}
		}
	}
}
