/*
 * Reads a font program from a stream in two parts, a clear-text header and a section decrypted
 * with a byte-wise running-key cipher, and keeps what it finds for glyph lookup. DisconnectAction
 * does the work: it splits the stream, decrypts the second part, then pulls the font matrix,
 * bounding box and code-to-name encoding from the header, and a skip count, subroutines and
 * charstrings from the decrypted data, each entry decrypted again with its own key. The
 * constructor first fills two 256-entry code-to-name tables with defaults, and a custom encoding
 * overwrites both. After parsing, the lookup methods return decrypted charstrings by code or
 * subroutines by index, and ShowDialog hands glyph building to FileDictionary. Every parse step
 * shares tokenBuffer and skipTable as scratch space.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a Type 1 font program.
	/// </summary>
	internal class ConfigAttribute : ConnectionType
	{
		#region Private fields

		/// <summary>
		/// Set by ParseClearText when the token after the encoding marker equals the
		/// predefined-encoding name, in which case both name tables keep their defaults; exposed
		/// through InsertConfig.
		/// </summary>
		private bool isPredefinedEncoding;
		/// <summary>
		/// Starts as a default PdfMatrix and is replaced only when the header holds at least six
		/// numbers after the matrix marker; DisconnectAction derives colorMap from its M11.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix fontMatrix = new MivaFen.Graphics.PdfMatrix();
		/// <summary>
		/// Scratch space shared by every token reader. A token longer than 1024 bytes is cut to its
		/// first 1024 bytes while the read position still moves past all of it, and each read
		/// overwrites the last token, so a token must be used before the next read.
		/// </summary>
		private byte[] tokenBuffer = new byte[1024];
		/// <summary>
		/// A second code-to-name table, built like glyphNames and updated with it from a custom
		/// encoding; SearchPath looks charstrings up through this table.
		/// </summary>
		private string[] baseGlyphNames;
		private string[] glyphNames;
		/// <summary>
		/// Number of leading plain bytes dropped from each subroutine and charstring. It stays 4
		/// unless ParseSkipBytes finds a value, so it must be parsed before ParseSubroutines and
		/// ParseCharStrings run.
		/// </summary>
		private int skipBytes = 4;
		/// <summary>
		/// Shift table for FindPattern, indexed by byte value and rebuilt on every call, so its
		/// contents between calls have no meaning.
		/// </summary>
		private int[] skipTable = new int[256];
		/// <summary>
		/// Decrypted subroutines keyed by the index written in the data; when an index repeats, the
		/// later entry replaces the earlier one.
		/// </summary>
		private Dictionary<int, byte[]> subroutines = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted charstrings keyed by glyph name without its first character; when a name
		/// repeats, the later entry replaces the earlier one.
		/// </summary>
		private Dictionary<string, byte[]> charStrings = new Dictionary<string, byte[]>();
		/// <summary>
		/// Stays null until DisconnectAction runs, which then stores exactly one record.
		/// </summary>
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingRecords;

		#endregion

		#region Constructors

		internal ConfigAttribute() 
		{
			namesCount = ProjectEditor.handlerInitialized;

			// Both tables start with identical contents, and ParseClearText may later overwrite
			// the same codes in both.
			InitializeGlyphNames();
			InitializeBaseGlyphNames();
		
			return;
		}

		#endregion Constructors

		#region Internal properties

		/// <summary>
		/// False until DisconnectAction has parsed a header whose encoding token is the predefined
		/// name.
		/// </summary>
		internal bool InsertConfig
		{
			get { return this.isPredefinedEncoding; }
		}

		internal override string[] FormatPartition
		{
			get { return this.glyphNames; }
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ExtractDialog
		{
			get { return this.encodingRecords; }
		}

		#endregion Internal properties

		#region Internal methods

		/// <summary>
		/// Reads up to 24 bytes from the current position, decodes them as UTF-8 and reports
		/// whether either of two marker strings occurs. The stream is left further on, so a caller
		/// that then parses the same stream must move it back first. Bytes that a short read did
		/// not fill stay 0 and are decoded with the rest.
		/// </summary>
		internal static bool ResolveEmulator(Stream stream) 
		{
			byte[] header = new byte[24];
			int bytesRead = stream.Read(header, 0, header.Length);
			string headerText = Encoding.UTF8.GetString(header, 0, header.Length);
			return headerText.IndexOf(ProcessFactory.SortVector(44467)) != -1 || headerText.IndexOf(ProcessFactory.SortVector(44488)) != -1;
		}

		#endregion Internal methods

		#region Private methods

		/// <summary>
		/// Every slot first gets the same default name, and then selected codes are overwritten one
		/// by one. Codes with no assignment, such as 0 to 31, 127 to 160, 176 and 181, keep the
		/// default.
		/// </summary>
		private void InitializeGlyphNames() 
		{
			glyphNames = new string[256];

			for (int i = 0; i < glyphNames.Length; i++)
			{
				glyphNames[i] = ProcessFactory.SortVector(30735);
			}

			glyphNames[32] = ProcessFactory.SortVector(30750);
			glyphNames[33] = ProcessFactory.SortVector(30761);
			glyphNames[34] = ProcessFactory.SortVector(30774);
			glyphNames[35] = ProcessFactory.SortVector(30791);
			glyphNames[36] = ProcessFactory.SortVector(30812);
			glyphNames[37] = ProcessFactory.SortVector(30825);
			glyphNames[38] = ProcessFactory.SortVector(30840);
			glyphNames[39] = ProcessFactory.SortVector(30859);
			glyphNames[40] = ProcessFactory.SortVector(30880);
			glyphNames[41] = ProcessFactory.SortVector(30899);
			glyphNames[42] = ProcessFactory.SortVector(30920);
			glyphNames[43] = ProcessFactory.SortVector(30937);
			glyphNames[44] = ProcessFactory.SortVector(30946);
			glyphNames[45] = ProcessFactory.SortVector(30957);
			glyphNames[46] = ProcessFactory.SortVector(30970);
			glyphNames[47] = ProcessFactory.SortVector(30983);
			glyphNames[48] = ProcessFactory.SortVector(30994);
			glyphNames[49] = ProcessFactory.SortVector(31003);
			glyphNames[50] = ProcessFactory.SortVector(31010);
			glyphNames[51] = ProcessFactory.SortVector(31017);
			glyphNames[52] = ProcessFactory.SortVector(31028);
			glyphNames[53] = ProcessFactory.SortVector(31037);
			glyphNames[54] = ProcessFactory.SortVector(31046);
			glyphNames[55] = ProcessFactory.SortVector(31053);
			glyphNames[56] = ProcessFactory.SortVector(31064);
			glyphNames[57] = ProcessFactory.SortVector(31075);
			glyphNames[58] = ProcessFactory.SortVector(31084);
			glyphNames[59] = ProcessFactory.SortVector(31095);
			glyphNames[60] = ProcessFactory.SortVector(31114);
			glyphNames[61] = ProcessFactory.SortVector(31123);
			glyphNames[62] = ProcessFactory.SortVector(31134);
			glyphNames[63] = ProcessFactory.SortVector(31149);
			glyphNames[64] = ProcessFactory.SortVector(31166);
			glyphNames[65] = ProcessFactory.SortVector(31171);
			glyphNames[66] = ProcessFactory.SortVector(31174);
			glyphNames[67] = ProcessFactory.SortVector(31177);
			glyphNames[68] = ProcessFactory.SortVector(31180);
			glyphNames[69] = ProcessFactory.SortVector(31183);
			glyphNames[70] = ProcessFactory.SortVector(31186);
			glyphNames[71] = ProcessFactory.SortVector(31189);
			glyphNames[72] = ProcessFactory.SortVector(166);
			glyphNames[73] = ProcessFactory.SortVector(31192);
			glyphNames[74] = ProcessFactory.SortVector(31195);
			glyphNames[75] = ProcessFactory.SortVector(31198);
			glyphNames[76] = ProcessFactory.SortVector(31201);
			glyphNames[77] = ProcessFactory.SortVector(31204);
			glyphNames[78] = ProcessFactory.SortVector(31207);
			glyphNames[79] = ProcessFactory.SortVector(31210);
			glyphNames[80] = ProcessFactory.SortVector(31213);
			glyphNames[81] = ProcessFactory.SortVector(31216);
			glyphNames[82] = ProcessFactory.SortVector(31219);
			glyphNames[83] = ProcessFactory.SortVector(31222);
			glyphNames[84] = ProcessFactory.SortVector(31225);
			glyphNames[85] = ProcessFactory.SortVector(31228);
			glyphNames[86] = ProcessFactory.SortVector(163);
			glyphNames[87] = ProcessFactory.SortVector(31231);
			glyphNames[88] = ProcessFactory.SortVector(30680);
			glyphNames[89] = ProcessFactory.SortVector(31234);
			glyphNames[90] = ProcessFactory.SortVector(31237);
			glyphNames[91] = ProcessFactory.SortVector(31240);
			glyphNames[92] = ProcessFactory.SortVector(31263);
			glyphNames[93] = ProcessFactory.SortVector(31282);
			glyphNames[94] = ProcessFactory.SortVector(31307);
			glyphNames[95] = ProcessFactory.SortVector(31330);
			glyphNames[96] = ProcessFactory.SortVector(31351);
			glyphNames[97] = ProcessFactory.SortVector(31370);
			glyphNames[98] = ProcessFactory.SortVector(31373);
			glyphNames[99] = ProcessFactory.SortVector(30689);
			glyphNames[100] = ProcessFactory.SortVector(31376);
			glyphNames[101] = ProcessFactory.SortVector(31379);
			glyphNames[102] = ProcessFactory.SortVector(31382);
			glyphNames[103] = ProcessFactory.SortVector(31385);
			glyphNames[104] = ProcessFactory.SortVector(30698);
			glyphNames[105] = ProcessFactory.SortVector(31388);
			glyphNames[106] = ProcessFactory.SortVector(31391);
			glyphNames[107] = ProcessFactory.SortVector(31394);
			glyphNames[108] = ProcessFactory.SortVector(30686);
			glyphNames[109] = ProcessFactory.SortVector(30683);
			glyphNames[110] = ProcessFactory.SortVector(31397);
			glyphNames[111] = ProcessFactory.SortVector(31400);
			glyphNames[112] = ProcessFactory.SortVector(31403);
			glyphNames[113] = ProcessFactory.SortVector(31406);
			glyphNames[114] = ProcessFactory.SortVector(31409);
			glyphNames[115] = ProcessFactory.SortVector(31412);
			glyphNames[116] = ProcessFactory.SortVector(31415);
			glyphNames[117] = ProcessFactory.SortVector(31418);
			glyphNames[118] = ProcessFactory.SortVector(30692);
			glyphNames[119] = ProcessFactory.SortVector(31421);
			glyphNames[120] = ProcessFactory.SortVector(31424);
			glyphNames[121] = ProcessFactory.SortVector(30695);
			glyphNames[122] = ProcessFactory.SortVector(31427);
			glyphNames[123] = ProcessFactory.SortVector(31430);
			glyphNames[124] = ProcessFactory.SortVector(31449);
			glyphNames[125] = ProcessFactory.SortVector(31456);
			glyphNames[126] = ProcessFactory.SortVector(31477);
			glyphNames[161] = ProcessFactory.SortVector(31498);
			glyphNames[162] = ProcessFactory.SortVector(31519);
			glyphNames[163] = ProcessFactory.SortVector(31528);
			glyphNames[164] = ProcessFactory.SortVector(31545);
			glyphNames[165] = ProcessFactory.SortVector(31562);
			glyphNames[166] = ProcessFactory.SortVector(31569);
			glyphNames[167] = ProcessFactory.SortVector(31582);
			glyphNames[168] = ProcessFactory.SortVector(44517);
			glyphNames[169] = ProcessFactory.SortVector(31614);
			glyphNames[170] = ProcessFactory.SortVector(31637);
			glyphNames[171] = ProcessFactory.SortVector(31662);
			glyphNames[172] = ProcessFactory.SortVector(31689);
			glyphNames[173] = ProcessFactory.SortVector(31716);
			glyphNames[174] = ProcessFactory.SortVector(31745);
			glyphNames[175] = ProcessFactory.SortVector(31750);
			glyphNames[177] = ProcessFactory.SortVector(31755);
			glyphNames[178] = ProcessFactory.SortVector(31768);
			glyphNames[179] = ProcessFactory.SortVector(31781);
			glyphNames[180] = ProcessFactory.SortVector(31800);
			glyphNames[182] = ProcessFactory.SortVector(31829);
			glyphNames[183] = ProcessFactory.SortVector(31848);
			glyphNames[184] = ProcessFactory.SortVector(31861);
			glyphNames[185] = ProcessFactory.SortVector(31890);
			glyphNames[186] = ProcessFactory.SortVector(31915);
			glyphNames[187] = ProcessFactory.SortVector(31942);
			glyphNames[188] = ProcessFactory.SortVector(31971);
			glyphNames[189] = ProcessFactory.SortVector(31988);
			glyphNames[191] = ProcessFactory.SortVector(32011);
			glyphNames[193] = ProcessFactory.SortVector(32036);
			glyphNames[194] = ProcessFactory.SortVector(32047);
			glyphNames[195] = ProcessFactory.SortVector(32058);
			glyphNames[196] = ProcessFactory.SortVector(32079);
			glyphNames[197] = ProcessFactory.SortVector(32090);
			glyphNames[198] = ProcessFactory.SortVector(32103);
			glyphNames[199] = ProcessFactory.SortVector(32114);
			glyphNames[200] = ProcessFactory.SortVector(32133);
			glyphNames[202] = ProcessFactory.SortVector(32150);
			glyphNames[203] = ProcessFactory.SortVector(32159);
			glyphNames[205] = ProcessFactory.SortVector(32174);
			glyphNames[206] = ProcessFactory.SortVector(32199);
			glyphNames[207] = ProcessFactory.SortVector(32212);
			glyphNames[208] = ProcessFactory.SortVector(32223);
			glyphNames[225] = ProcessFactory.SortVector(32236);
			glyphNames[227] = ProcessFactory.SortVector(32241);
			glyphNames[232] = ProcessFactory.SortVector(32264);
			glyphNames[233] = ProcessFactory.SortVector(32277);
			glyphNames[234] = ProcessFactory.SortVector(32290);
			glyphNames[235] = ProcessFactory.SortVector(32295);
			glyphNames[241] = ProcessFactory.SortVector(32320);
			glyphNames[245] = ProcessFactory.SortVector(32325);
			glyphNames[248] = ProcessFactory.SortVector(32342);
			glyphNames[249] = ProcessFactory.SortVector(32355);
			glyphNames[250] = ProcessFactory.SortVector(32368);
			glyphNames[251] = ProcessFactory.SortVector(32373);
		}

		/// <summary>
		/// Builds the same contents as InitializeGlyphNames into a separate array, so a later
		/// change to one array never shows in the other.
		/// </summary>
		private void InitializeBaseGlyphNames() 
		{
			baseGlyphNames = new string[256];

			for (int i = 0; i < baseGlyphNames.Length; i++)
			{
				baseGlyphNames[i] = ProcessFactory.SortVector(30735);
			}

			baseGlyphNames[32] = ProcessFactory.SortVector(30750);
			baseGlyphNames[33] = ProcessFactory.SortVector(30761);
			baseGlyphNames[34] = ProcessFactory.SortVector(30774);
			baseGlyphNames[35] = ProcessFactory.SortVector(30791);
			baseGlyphNames[36] = ProcessFactory.SortVector(30812);
			baseGlyphNames[37] = ProcessFactory.SortVector(30825);
			baseGlyphNames[38] = ProcessFactory.SortVector(30840);
			baseGlyphNames[39] = ProcessFactory.SortVector(30859);
			baseGlyphNames[40] = ProcessFactory.SortVector(30880);
			baseGlyphNames[41] = ProcessFactory.SortVector(30899);
			baseGlyphNames[42] = ProcessFactory.SortVector(30920);
			baseGlyphNames[43] = ProcessFactory.SortVector(30937);
			baseGlyphNames[44] = ProcessFactory.SortVector(30946);
			baseGlyphNames[45] = ProcessFactory.SortVector(30957);
			baseGlyphNames[46] = ProcessFactory.SortVector(30970);
			baseGlyphNames[47] = ProcessFactory.SortVector(30983);
			baseGlyphNames[48] = ProcessFactory.SortVector(30994);
			baseGlyphNames[49] = ProcessFactory.SortVector(31003);
			baseGlyphNames[50] = ProcessFactory.SortVector(31010);
			baseGlyphNames[51] = ProcessFactory.SortVector(31017);
			baseGlyphNames[52] = ProcessFactory.SortVector(31028);
			baseGlyphNames[53] = ProcessFactory.SortVector(31037);
			baseGlyphNames[54] = ProcessFactory.SortVector(31046);
			baseGlyphNames[55] = ProcessFactory.SortVector(31053);
			baseGlyphNames[56] = ProcessFactory.SortVector(31064);
			baseGlyphNames[57] = ProcessFactory.SortVector(31075);
			baseGlyphNames[58] = ProcessFactory.SortVector(31084);
			baseGlyphNames[59] = ProcessFactory.SortVector(31095);
			baseGlyphNames[60] = ProcessFactory.SortVector(31114);
			baseGlyphNames[61] = ProcessFactory.SortVector(31123);
			baseGlyphNames[62] = ProcessFactory.SortVector(31134);
			baseGlyphNames[63] = ProcessFactory.SortVector(31149);
			baseGlyphNames[64] = ProcessFactory.SortVector(31166);
			baseGlyphNames[65] = ProcessFactory.SortVector(31171);
			baseGlyphNames[66] = ProcessFactory.SortVector(31174);
			baseGlyphNames[67] = ProcessFactory.SortVector(31177);
			baseGlyphNames[68] = ProcessFactory.SortVector(31180);
			baseGlyphNames[69] = ProcessFactory.SortVector(31183);
			baseGlyphNames[70] = ProcessFactory.SortVector(31186);
			baseGlyphNames[71] = ProcessFactory.SortVector(31189);
			baseGlyphNames[72] = ProcessFactory.SortVector(166);
			baseGlyphNames[73] = ProcessFactory.SortVector(31192);
			baseGlyphNames[74] = ProcessFactory.SortVector(31195);
			baseGlyphNames[75] = ProcessFactory.SortVector(31198);
			baseGlyphNames[76] = ProcessFactory.SortVector(31201);
			baseGlyphNames[77] = ProcessFactory.SortVector(31204);
			baseGlyphNames[78] = ProcessFactory.SortVector(31207);
			baseGlyphNames[79] = ProcessFactory.SortVector(31210);
			baseGlyphNames[80] = ProcessFactory.SortVector(31213);
			baseGlyphNames[81] = ProcessFactory.SortVector(31216);
			baseGlyphNames[82] = ProcessFactory.SortVector(31219);
			baseGlyphNames[83] = ProcessFactory.SortVector(31222);
			baseGlyphNames[84] = ProcessFactory.SortVector(31225);
			baseGlyphNames[85] = ProcessFactory.SortVector(31228);
			baseGlyphNames[86] = ProcessFactory.SortVector(163);
			baseGlyphNames[87] = ProcessFactory.SortVector(31231);
			baseGlyphNames[88] = ProcessFactory.SortVector(30680);
			baseGlyphNames[89] = ProcessFactory.SortVector(31234);
			baseGlyphNames[90] = ProcessFactory.SortVector(31237);
			baseGlyphNames[91] = ProcessFactory.SortVector(31240);
			baseGlyphNames[92] = ProcessFactory.SortVector(31263);
			baseGlyphNames[93] = ProcessFactory.SortVector(31282);
			baseGlyphNames[94] = ProcessFactory.SortVector(31307);
			baseGlyphNames[95] = ProcessFactory.SortVector(31330);
			baseGlyphNames[96] = ProcessFactory.SortVector(31351);
			baseGlyphNames[97] = ProcessFactory.SortVector(31370);
			baseGlyphNames[98] = ProcessFactory.SortVector(31373);
			baseGlyphNames[99] = ProcessFactory.SortVector(30689);
			baseGlyphNames[100] = ProcessFactory.SortVector(31376);
			baseGlyphNames[101] = ProcessFactory.SortVector(31379);
			baseGlyphNames[102] = ProcessFactory.SortVector(31382);
			baseGlyphNames[103] = ProcessFactory.SortVector(31385);
			baseGlyphNames[104] = ProcessFactory.SortVector(30698);
			baseGlyphNames[105] = ProcessFactory.SortVector(31388);
			baseGlyphNames[106] = ProcessFactory.SortVector(31391);
			baseGlyphNames[107] = ProcessFactory.SortVector(31394);
			baseGlyphNames[108] = ProcessFactory.SortVector(30686);
			baseGlyphNames[109] = ProcessFactory.SortVector(30683);
			baseGlyphNames[110] = ProcessFactory.SortVector(31397);
			baseGlyphNames[111] = ProcessFactory.SortVector(31400);
			baseGlyphNames[112] = ProcessFactory.SortVector(31403);
			baseGlyphNames[113] = ProcessFactory.SortVector(31406);
			baseGlyphNames[114] = ProcessFactory.SortVector(31409);
			baseGlyphNames[115] = ProcessFactory.SortVector(31412);
			baseGlyphNames[116] = ProcessFactory.SortVector(31415);
			baseGlyphNames[117] = ProcessFactory.SortVector(31418);
			baseGlyphNames[118] = ProcessFactory.SortVector(30692);
			baseGlyphNames[119] = ProcessFactory.SortVector(31421);
			baseGlyphNames[120] = ProcessFactory.SortVector(31424);
			baseGlyphNames[121] = ProcessFactory.SortVector(30695);
			baseGlyphNames[122] = ProcessFactory.SortVector(31427);
			baseGlyphNames[123] = ProcessFactory.SortVector(31430);
			baseGlyphNames[124] = ProcessFactory.SortVector(31449);
			baseGlyphNames[125] = ProcessFactory.SortVector(31456);
			baseGlyphNames[126] = ProcessFactory.SortVector(31477);
			baseGlyphNames[161] = ProcessFactory.SortVector(31498);
			baseGlyphNames[162] = ProcessFactory.SortVector(31519);
			baseGlyphNames[163] = ProcessFactory.SortVector(31528);
			baseGlyphNames[164] = ProcessFactory.SortVector(31545);
			baseGlyphNames[165] = ProcessFactory.SortVector(31562);
			baseGlyphNames[166] = ProcessFactory.SortVector(31569);
			baseGlyphNames[167] = ProcessFactory.SortVector(31582);
			baseGlyphNames[168] = ProcessFactory.SortVector(44517);
			baseGlyphNames[169] = ProcessFactory.SortVector(31614);
			baseGlyphNames[170] = ProcessFactory.SortVector(31637);
			baseGlyphNames[171] = ProcessFactory.SortVector(31662);
			baseGlyphNames[172] = ProcessFactory.SortVector(31689);
			baseGlyphNames[173] = ProcessFactory.SortVector(31716);
			baseGlyphNames[174] = ProcessFactory.SortVector(31745);
			baseGlyphNames[175] = ProcessFactory.SortVector(31750);
			baseGlyphNames[177] = ProcessFactory.SortVector(31755);
			baseGlyphNames[178] = ProcessFactory.SortVector(31768);
			baseGlyphNames[179] = ProcessFactory.SortVector(31781);
			baseGlyphNames[180] = ProcessFactory.SortVector(31800);
			baseGlyphNames[182] = ProcessFactory.SortVector(31829);
			baseGlyphNames[183] = ProcessFactory.SortVector(31848);
			baseGlyphNames[184] = ProcessFactory.SortVector(31861);
			baseGlyphNames[185] = ProcessFactory.SortVector(31890);
			baseGlyphNames[186] = ProcessFactory.SortVector(31915);
			baseGlyphNames[187] = ProcessFactory.SortVector(31942);
			baseGlyphNames[188] = ProcessFactory.SortVector(31971);
			baseGlyphNames[189] = ProcessFactory.SortVector(31988);
			baseGlyphNames[191] = ProcessFactory.SortVector(32011);
			baseGlyphNames[193] = ProcessFactory.SortVector(32036);
			baseGlyphNames[194] = ProcessFactory.SortVector(32047);
			baseGlyphNames[195] = ProcessFactory.SortVector(32058);
			baseGlyphNames[196] = ProcessFactory.SortVector(32079);
			baseGlyphNames[197] = ProcessFactory.SortVector(32090);
			baseGlyphNames[198] = ProcessFactory.SortVector(32103);
			baseGlyphNames[199] = ProcessFactory.SortVector(32114);
			baseGlyphNames[200] = ProcessFactory.SortVector(32133);
			baseGlyphNames[202] = ProcessFactory.SortVector(32150);
			baseGlyphNames[203] = ProcessFactory.SortVector(32159);
			baseGlyphNames[205] = ProcessFactory.SortVector(32174);
			baseGlyphNames[206] = ProcessFactory.SortVector(32199);
			baseGlyphNames[207] = ProcessFactory.SortVector(32212);
			baseGlyphNames[208] = ProcessFactory.SortVector(32223);
			baseGlyphNames[225] = ProcessFactory.SortVector(32236);
			baseGlyphNames[227] = ProcessFactory.SortVector(32241);
			baseGlyphNames[232] = ProcessFactory.SortVector(32264);
			baseGlyphNames[233] = ProcessFactory.SortVector(32277);
			baseGlyphNames[234] = ProcessFactory.SortVector(32290);
			baseGlyphNames[235] = ProcessFactory.SortVector(32295);
			baseGlyphNames[241] = ProcessFactory.SortVector(32320);
			baseGlyphNames[245] = ProcessFactory.SortVector(32325);
			baseGlyphNames[248] = ProcessFactory.SortVector(32342);
			baseGlyphNames[249] = ProcessFactory.SortVector(32355);
			baseGlyphNames[250] = ProcessFactory.SortVector(32368);
			baseGlyphNames[251] = ProcessFactory.SortVector(32373);
		}
		#endregion Private methods

		#region Font program methods

		/// <summary>
		/// Returns the code unchanged, so the value passed in is also the value handed back.
		/// </summary>
		internal override int SaveProcess(int code)
		{
			return code;
		}

		/// <summary>
		/// Each call creates a new FileDictionary over this instance and asks it for the glyph of
		/// code; the size argument is not passed to it.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition ShowDialog(int code, double size)
		{
			FileDictionary glyphReader = new FileDictionary(this);
			return glyphReader.ConnectFile(code);
		}

		/// <summary>
		/// Searches rootOutput linearly for the first exact, case-sensitive match. When no name
		/// matches, the result is 0, the same as a match at index 0.
		/// </summary>
		internal override int CopyOptions(string glyphName)
		{
			int code = 0;

			for (int i = 0; i < rootOutput.Length; i++)
			{
				if (this.rootOutput[i] == glyphName)
				{
					code = i;
					break;
				}
			}

			return code;
		}

		/// <summary>
		/// Maps a code in 0..255 to a name through rootOutput and returns that name's decrypted
		/// charstring. It returns null for an out-of-range code, a null name or a name that has no
		/// charstring. Example: code 300 returns null without reading rootOutput.
		/// </summary>
		internal byte[] IncreaseTreeNode(int code) 
		{
			byte[] charString = null;

			if (code >= 0 && code < 256)
			{
				string glyphName = this.rootOutput[code];

				if (glyphName != null)
				{
					bool found = charStrings.TryGetValue(glyphName, out charString);
				}
			}

			return charString;
		}

		/// <summary>
		/// Same lookup as IncreaseTreeNode, but the name comes from baseGlyphNames, which holds the
		/// defaults plus any custom encoding parsed from the header.
		/// </summary>
		internal byte[] SearchPath(int code) 
		{
			byte[] charString = null;

			if (code >= 0 && code < 256)
			{
				string glyphName = this.baseGlyphNames[code];

				if (glyphName != null)
				{
					bool found = charStrings.TryGetValue(glyphName, out charString);
				}
			}

			return charString;
		}

		/// <summary>
		/// Returns the subroutine parsed under index, or null when there is none, because
		/// TryGetValue sets its out argument to null on a miss.
		/// </summary>
		internal byte[] CopyStore(int index) 
		{
			byte[] subroutine = null;
			bool found = this.subroutines.TryGetValue(index, out subroutine);
			return subroutine;
		}

		/// <summary>
		/// The buffers are fixed at 16384 and 256000 bytes, so header or encrypted data beyond
		/// those sizes is never read. The stream has to support Position and Length because
		/// ReadEncryptedPart seeks back one byte.
		/// </summary>
		internal void DisconnectAction(Stream stream)
		{
			byte[] clearText = new byte[16384];
			int clearTextLength = ReadClearText(stream, clearText);
			byte[] encryptedData = new byte[256000];
			int encryptedLength = ReadEncryptedPart(stream, encryptedData);
			int offset = 0;

			// A first byte of 128 followed by 1 or 2 marks a 6-byte segment header in front of the
			// encrypted bytes, and those 6 bytes are left out of decryption.
			if (encryptedData[0] == 128)
			{
				if (encryptedData[1] == 1 || encryptedData[1] == 2)
				{
					offset = 6;
				}
			}

			// Decrypts with starting key 55665 and drops the first 4 plain bytes, so the result is
			// shorter than the input. Example: 1000 bytes read with a 6-byte header give 994
			// decrypted bytes, of which 990 are kept. That is why encryptedLength is taken again
			// from the returned array.
			encryptedData = Decrypt(encryptedData, offset, encryptedLength, 55665, 4);
			encryptedLength = encryptedData.Length;
			// ParseSkipBytes must run before ParseSubroutines and ParseCharStrings, since both
			// decrypt each entry with the skipBytes value it sets. ParseClearText reads only the
			// header buffer.
			ParseClearText(clearText, clearTextLength);
			ParseSkipBytes(encryptedData, encryptedLength);
			ParseSubroutines(encryptedData, encryptedLength);
			ParseCharStrings(encryptedData, encryptedLength);

			// PrintDisk receives the number of distinct glyph names parsed, since repeated names
			// share one dictionary entry.
			PrintDisk = this.charStrings.Count;

			if (this.fontMatrix == null)
			{
				colorMap = 1000;
			}
			else
			{
				// colorMap is the reciprocal of M11, rounded to nearest by adding 0.5 before the
				// truncating cast. Example: M11 = 0.001 gives 1000.5 and then 1000, and M11 =
				// 0.0005 gives 2000.
				colorMap = (ushort)(1.0 / this.fontMatrix.M11 + 0.5);
			}

			// The single record uses platform 3, encoding 1 and Unicode encoding, and the same
			// object is also stored in activeHandler.
			encodingRecords = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
			encodingRecords[0] = record;
			activeHandler = record;
		}
    
		/// <summary>
		/// Copies bytes one at a time until the stream ends, the buffer is full or a marker is
		/// found. Each time the byte just stored is 'c', the stored bytes are compared backwards
		/// with marker characters 4 down to 0. On a match, the returned length stops before that
		/// final 'c' while the stream sits just after it, so the encrypted part is read from there.
		/// </summary>
		private int ReadClearText(Stream stream, byte[] buffer)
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

				if (buffer[position] == (byte)'c')
				{
					string marker = ProcessFactory.SortVector(44536);
					int markerIndex = 4;
					int bufferIndex = position;
					bool matches = true;

					for (; bufferIndex >= 0 && markerIndex >= 0; bufferIndex--, markerIndex--)
					{
						if (buffer[bufferIndex] != marker[markerIndex])
						{
							matches = false;
							break;
						}
					}

					// If the backward walk reaches the start of the buffer while markerIndex is
					// still above 0, the candidate is rejected rather than counted as a match.
					if (markerIndex > 0)
					{
						matches = false;
					}

					if (matches)
					{
						break;
					}
				}

				position++;
			}

			return position;
		}

		/// <summary>
		/// Skips spaces, line feeds and carriage returns, then steps the stream back one byte so
		/// the first other byte is read too. A single Read call fills at most buffer.Length bytes,
		/// and its count is returned.
		/// </summary>
		private int ReadEncryptedPart(Stream stream, byte[] buffer) 
		{
			int value = stream.ReadByte();

			for (; value == ' ' || value == '\n' || value == '\r'; value = stream.ReadByte()) 
			{}

			stream.Position -= 1;
			int remaining = (int)(stream.Length - stream.Position);
			return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
		}

		/// <summary>
		/// Each output byte is the input byte XORed with bits 8 to 15 of state, and state then
		/// advances from the cipher byte, so every plain byte depends on all earlier cipher bytes.
		/// The first skipCount plain bytes still advance state but are not stored. Example: length
		/// 10 and skipCount 4 give 6 bytes. A negative skipCount copies the bytes unchanged.
		/// </summary>
		private byte[] Decrypt(byte[] data, int offset, int length, int key, int skipCount)
		{
			byte[] result = null;
			// An offset outside data makes available 0 and so gives an empty result. Otherwise
			// length is clamped to the bytes remaining after offset.
			int available = (offset >= 0 && offset < data.Length) ? data.Length - offset : 0;
			length = Math.Max(0, Math.Min(length, available));

			if (skipCount >= 0)
			{
				// Math.Max keeps the array size at 0 when fewer bytes than skipCount are
				// available; nothing is then stored, because every index is below skipCount.
				result = new byte[Math.Max(0, length - skipCount)];
				const int multiplier = 52845;
				const int increment = 22719;
				// state is never cut to 16 bits, but only its low 16 bits reach the output byte or
				// the low 16 bits of the next state. A long overflow wraps unless overflow
				// checking is enabled, so the output matches a 16-bit register.
				long state = key;

                for (int i = offset; i < offset + length; i++)
				{
					if (i - offset >= skipCount)
					{
						result[i - offset - skipCount] = (byte)(data[i] ^ (state >> 8));
					}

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
		/// Compares the pattern from its last character backwards, shifts the window on a mismatch,
		/// and returns the index where the first match begins, or -1. The search runs over the
		/// whole data array. Callers add an offset to the returned start to reach the value after
		/// the marker.
		/// </summary>
		private int FindPattern(byte[] data, int start, int length, string pattern)
		{
			int position;
			int patternIndex = 0;
			for (; patternIndex < 256; patternIndex++)
			{
				skipTable[patternIndex] = pattern.Length;
			}

			patternIndex = 1;
			for (; patternIndex <= pattern.Length; patternIndex++)
			{
				// Each pattern character gets its distance from the pattern end, and a later
				// occurrence overwrites an earlier one. For "ab", 'a' gets 1, 'b' gets 0 and every
				// other byte keeps 2.
				skipTable[pattern[patternIndex - 1]] = pattern.Length - patternIndex;
			}

			int patternLength = pattern.Length;
			int dataLength = data.Length;

			if (patternLength == 0 || patternLength > dataLength)
			{
				return -1;
			}

			position = patternLength;
			patternIndex = position;

			do
			{
				if (data[position - 1] == pattern[patternIndex - 1])
				{
					position--;
					patternIndex--;
				}
				else
				{
					// On a mismatch the window moves by the larger of two amounts, the table shift
					// for the data byte and the number of characters already compared plus one,
					// and comparing restarts at the pattern end. Searching "ab" in "xab": 'a'
					// against 'b' fails, both amounts are 1, position goes from 2 to 3, then 'b'
					// and 'a' match and 1 is returned.
					if ((patternLength - patternIndex + 1) > skipTable[data[position - 1]])
					{
						position += (patternLength - patternIndex + 1);
					}
					else
					{
						position += skipTable[data[position - 1]];
					}

					patternIndex = patternLength;
				}
			}
			while (patternIndex >= 1 && position <= dataLength);

			// A final position at or past the end of data is reported as not found.
			if (position >= dataLength)
			{
				return -1;
			}

			return position;
		}

		/// <summary>
		/// Skips spaces, carriage returns and line feeds (tabs are not separators), then reads up
		/// to the next of those bytes. It returns the position just past the token, on its
		/// separator or at length. When only separators remain, tokenLength is 0.
		/// </summary>
		private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
		{
			int count = 0;

			for (; position < length; position++)
			{
				if (data[position] == 32 || data[position] == 13 || data[position] == 10)
				{ }
				else
				{
					break;
				}
			}

			for (; position < length && (data[position] != 32 && data[position] != 13 && data[position] != 10); position++)
			{
				if (count < token.Length)
				{
					token[count] = data[position];
					count++;
				}
			}

			tokenLength = count;
			return position;
		}

		/// <summary>
		/// Reads a token the same way as ReadToken and converts it as decimal digits, starting from
		/// the last byte: "123" gives 3 + 2*10 + 1*100 = 123. Each byte counts as its value minus
		/// 48, with no sign handling, and an empty token gives 0.
		/// </summary>
		private int ReadInteger(byte[] data, int position, int length, byte[] token, out int value)
		{
			int count = 0;

			for (; position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
			{
			}

			for (; position < length && !(data[position] == 32 || data[position] == 13 || data[position] == 10); position++)  
			{
				if (count < token.Length)
				{
					token[count] = data[position];
					count++;
				}
			}

			value = 0;
			count--;
			int factor = 1;
			for (; count >= 0; count--)
			{
				value += (token[count] - 48) * factor;
				factor *= 10;
			}

			return position;
		}

		/// <summary>
		/// Reads numbers such as "[0.001 0 0 0.001 0 0]" into six values. The opening delimiter is
		/// optional. The closing delimiter, with any word stuck to it as in "898}readonly", is cut
		/// from the last token and ends the loop. A token that fails to parse is added as 0.
		/// </summary>
		private double[] ReadNumberArray(byte[] data, int position, int length, char startDelimiter, char endDelimiter)
		{
			List<double> values = new List<double>();
			int tokenLength = 0;
			double value = 0;
			bool isLast = false;

			for (; position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10);)
			{
				position++;
			}

			if (position < length)
			{
				if (data[position] == (byte)startDelimiter)
				{
					position++;
				}

				do
				{
					position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

					// The loop stops when no token is left or when the token reaches the end of
					// data, and such a final token is not added.
					if (tokenLength == 0 || position >= length)
						break;

					// Example: the token "898}readonly" has close = 3, so "898" is added and the
					// loop ends. A token "]" alone has close = 0 and ends the loop without adding
					// anything.
					int close = Array.IndexOf(this.tokenBuffer, (byte)endDelimiter, 0, tokenLength);
					if (close >= 0)
					{
						tokenLength = close;
						if (tokenLength == 0)
							break;
						isLast = true;
					}

					// The invariant culture makes '.' the decimal separator whatever the machine's
					// locale.
					bool parsed = double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					values.Add(value);
				}
				while (!isLast);
			}

			return values.ToArray();     
		}

		/// <summary>
		/// Compares each byte with the matching string character. Lengths must be equal, so a token
		/// that is only a prefix of text never matches.
		/// </summary>
		private bool TokenEquals(byte[] token, int tokenLength, string text)
		{
			if (tokenLength != text.Length)
			{
				return false;
			}

			for (int k = 0; k < tokenLength; k++)
			{
				if (token[k] != text[k])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Searches the header for three markers independently, so a missing marker only leaves its
		/// own value unchanged. The matrix needs at least six numbers and the bounding box at least
		/// four; with fewer, the earlier value stays.
		/// </summary>
		private void ParseClearText(byte[] data, int length)
		{
			int position = 0;
			int tokenLength = 0;
			int index = FindPattern(data, 0, length, ProcessFactory.SortVector(44547));

			if (index != -1)
			{
				double[] values = ReadNumberArray(data, index + ProcessFactory.SortVector(44547).Length, length, '[', ']');

				if (values.Length >= 6)
				{
					this.fontMatrix = new MivaFen.Graphics.PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			index = FindPattern(data, 0, length, ProcessFactory.SortVector(44570));

			if (index != -1)
			{
				int start = index + ProcessFactory.SortVector(44570).Length;
				for (; start < length && (data[start] == 32 || data[start] == 13 || data[start] == 10); start++)
				{}
				// The bounding box may be written in braces or in brackets, and the first
				// non-separator byte after the marker picks which pair ReadNumberArray looks for.
				bool braces = start < length && data[start] == (byte)'{';
				double[] values = ReadNumberArray(data, start, length, braces ? '{' : '[', braces ? '}' : ']');

				if (values.Length >= 4)
				{
					uriHandle = new MivaFen.Rendering.Core.BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			index = FindPattern(data, 0, length, ProcessFactory.SortVector(44589));

			if (index != -1)
			{
				position = ReadToken(data, index + ProcessFactory.SortVector(44589).Length, length, this.tokenBuffer, out tokenLength);
				int state = -1;
				int code = 0;
				this.isPredefinedEncoding = TokenEquals(this.tokenBuffer, tokenLength, ProcessFactory.SortVector(44608));

				if (!this.isPredefinedEncoding)
				{
					int count = 0;
					// The count only has to be positive and does not limit how many entries are
					// read. If it fails to parse, TryParse yields 0 and no entries are read.
					bool parsed = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count);

					if (count > 0)
					{
						// State machine: the entry marker token sets state 1; the next token that
						// parses as an integer becomes the code and sets state 2, while a token
						// that does not parse keeps state 1; the next token becomes the name and
						// state returns to -1. Example: the marker, "65" and a name token set
						// entry 65 to the name without its first character. Outside an entry, the
						// terminator token ends the loop, and running out of data ends it too.
						for (; ; )
						{
							position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

							if (tokenLength == 0 || position >= length)
							{
								break;
							}

							if (TokenEquals(this.tokenBuffer, tokenLength, ProcessFactory.SortVector(44641)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

								// Codes outside 0..255 are read but not stored, and the state
								// machine still resets.
								if (code >= 0 && code < glyphNames.Length && code < baseGlyphNames.Length)
								{
									glyphNames[code] = glyphName.Substring(1);
									baseGlyphNames[code] = glyphName.Substring(1);
								}

								state = -1;
							}
							else
							{
								if (TokenEquals(this.tokenBuffer, tokenLength, ProcessFactory.SortVector(44648)))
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
		/// Reads the token 6 bytes after the match start. If that token does not parse, TryParse
		/// writes 0 into skipBytes, so entries are then decrypted without dropping any bytes. If
		/// the marker is missing, the default of 4 stays.
		/// </summary>
		private void ParseSkipBytes(byte[] data, int length)
		{
			int position, tokenLength;

			position = FindPattern(data, 0, length, ProcessFactory.SortVector(44665));

			if (position == -1)
				return;

			position += 6;
			ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			if (tokenLength > 0)
			{
				bool parsed = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out skipBytes);
			}
		}
	
		/// <summary>
		/// Reads the entry count 6 bytes after the match start, then reads tokens until the first
		/// entry marker. If the data runs out first, no subroutines are stored.
		/// </summary>
		private void ParseSubroutines(byte[] data, int length)
		{
			int position = FindPattern(data, 0, length, ProcessFactory.SortVector(44678));

			if (position == -1)
			{
				return;
			}

			position += 6;
			int count;
			position = ReadInteger(data, position, length, this.tokenBuffer, out count);

			int tokenLength;
			bool found = false;

			do
			{
				position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

				if (tokenLength == 0 || position >= length)
					break;

				found = TokenEquals(this.tokenBuffer, tokenLength, ProcessFactory.SortVector(44641));
			}
			while (!found);

			if (found)
			{
				// Backs up 3 bytes so the first ParseSubroutine call reads the marker just matched
				// again, because every entry must begin with that token.
				position -= 3;

				// At most count entries are parsed. An entry that reaches past the data sets
				// position to length, which ends the loop early.
				for (int k = 0; k < count && position < length; k++)
				{
					ParseSubroutine(data, length, ref position);
				}
			}
		}
	
		/// <summary>
		/// Expects each entry as the marker, an index, a byte count, one more token, one separator
		/// byte and then byteCount binary bytes. The binary bytes are skipped by count rather than
		/// tokenized, so separator values inside them do no harm.
		/// </summary>
		private void ParseSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength;
			position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			if (tokenLength == 0 || position >= length)
				return;

			if (!TokenEquals(this.tokenBuffer, tokenLength, ProcessFactory.SortVector(44641)))
				return;

			int index;
			position = ReadInteger(data, position, length, this.tokenBuffer, out index);

			// A negative index or a byte count of 0 or less stores nothing and leaves position
			// just after the tokens read so far.
			if (index >= 0)
			{
				int byteCount;
				position = ReadInteger(data, position, length, this.tokenBuffer, out byteCount);

				if (byteCount > 0)
				{
					position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
					// Steps over exactly one separator byte after the token before the binary
					// data. Any extra byte there would be taken as the first byte of the encrypted
					// entry.
					position++;

					// A byte count reaching past the data moves position to length, so the
					// caller's loop stops.
					if (byteCount > length - position)
					{
						position = length;
						return;
					}

					// Each entry is decrypted from its own start with key 4330, separately from
					// the key used for the whole section, and the first skipBytes plain bytes are
					// dropped.
					byte[] subroutine = Decrypt(data, position, byteCount, 4330, this.skipBytes);
					this.subroutines[index] = subroutine;
					position += byteCount;

					// Advances to the next line break so that the next ReadToken starts at the
					// following entry.
					for (; position < length && data[position] != 10 && data[position] != 13; position++) 
					{}
				}
			}
		} 

		/// <summary>
		/// Reads the entry count 12 bytes after the match start, then moves to the first '/' (byte
		/// 47), where the first entry must begin.
		/// </summary>
		private void ParseCharStrings(byte[] data, int length)
		{
			int position = FindPattern(data, 0, length, ProcessFactory.SortVector(44691));

			if (position == -1)
			{
				return;
			}

			position += 12;
			int count;
			position = ReadInteger(data, position, length, this.tokenBuffer, out count);

			for (; position < length && data[position] != 47; position++) 
			{}

			for (int k = 0; k < count && position < length; k++)
			{
				ParseCharString(data, length, ref position);
			}
		}
    
		/// <summary>
		/// Each entry is a '/'-prefixed name, a byte count, one more token, one separator byte and
		/// byteCount binary bytes, followed by a trailing token. The name is stored without its
		/// '/'.
		/// </summary>
		private void ParseCharString(byte[] data, int length, ref int position)
		{
			// An entry that does not start with '/' returns without moving, so every remaining
			// call from ParseCharStrings returns at once as well.
			if (position >= data.Length || data[position] != (byte)'/')
				return;

			int tokenLength;
			position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
			glyphName = glyphName.Substring(1);
			int byteCount;
			position = ReadInteger(data, position, length, this.tokenBuffer, out byteCount);
			position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			position++;

			// A negative count or one reaching past the data moves position to length, so the
			// caller's loop stops with no further entries.
			if (byteCount < 0 || byteCount > length - position)
			{
				position = length;
				return;
			}

			byte[] charString = Decrypt(data, position, byteCount, 4330, this.skipBytes);
			this.charStrings[glyphName] = charString;
			position += byteCount;
			// Reads past the token after the binary data, then skips separators so that the next
			// call starts on the next '/'.
			position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			for (; position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10);) 
			{
				position++;
			}
		}
		#endregion Font program methods
	}
}
