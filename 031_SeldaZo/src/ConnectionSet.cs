/*
 * Reads a Type 1 font program and turns it into lookup tables for glyph rendering. ConnectGroup
 * splits the stream into a clear-text header and an eexec-encrypted body, decrypts the body with
 * key 55665, then parses the header (matrix, bounding box, encoding) before lenIV, subroutines and
 * charstrings, in that order. Subroutines and charstrings are decrypted again with key 4330 and
 * lenIV, then stored by index and by glyph name. GeneratePane, FreeContext and UncheckSolution
 * return those decrypted bytes, so they return null until ConnectGroup has run. All parse helpers
 * share the fields tokenBuffer and skipTable as scratch space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	/// <summary>
	/// Font loader built on SolutionEditor that keeps two 256-entry code-to-name tables:
	/// glyphNames, exposed through ClearCommand, and charStringNames, used by FreeContext. The
	/// encoding parser updates both tables together, so they hold the same names unless changed
	/// elsewhere.
	/// </summary>
	internal class ConnectionSet : SolutionEditor
	{
		/// <summary>
		/// Set by ParseClearText when the token after the encoding keyword equals the one reserved
		/// word, and in that case the per-code entries are not read.
		/// </summary>
		private bool hasStandardEncoding;

		/// <summary>
		/// Replaced only when at least six numbers follow the matrix keyword; ConnectGroup derives
		/// the units-per-em value from its M11.
		/// </summary>
		private PdfMatrix fontMatrix = new PdfMatrix();
		/// <summary>
		/// Scratch buffer shared by every token reader; each call overwrites it from index 0.
		/// </summary>
		private byte[] tokenBuffer = new byte[1024];
		private string[] charStringNames;
		private string[] glyphNames;
		/// <summary>
		/// Number of leading random bytes that each subroutine and charstring decryption discards;
		/// stays 4 unless ParseLenIV reads another value.
		/// </summary>
		private int lenIV = 4;
		/// <summary>
		/// Horspool shift table rebuilt on every IndexOf call; only pattern characters below 256
		/// can be indexed.
		/// </summary>
		private int[] skipTable = new int[256];
		/// <summary>
		/// Decrypted subroutine bytes keyed by the index written in the font; a repeated index
		/// overwrites the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> subroutines = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted charstring bytes keyed by glyph name with the leading character removed; a
		/// repeated name overwrites the earlier entry.
		/// </summary>
		private Dictionary<string, byte[]> charStrings = new Dictionary<string, byte[]>();
		private OtfEncodingRecordTable[] encodingRecords;

		/// <summary>
		/// Fills both name tables with their built-in defaults so lookups work before any encoding
		/// has been parsed.
		/// </summary>
		internal ConnectionSet()
		{
			outputToken = TeltanexProvider.userDataInitialized;
			InitializeGlyphNames();
			InitializeCharStringNames();
		}

		/// <summary>
		/// True only after ConnectGroup has met the reserved encoding word; false before parsing.
		/// </summary>
		internal bool UncheckPartition
		{
			get { return hasStandardEncoding; }
		}

		internal override String[] ClearCommand
		{
			get { return glyphNames; }
		}

		internal override OtfEncodingRecordTable[] NavigateStub
		{
			get { return encodingRecords; }
		}

		/// <summary>
		/// Consumes up to 24 bytes and never rewinds, so callers must reset the stream position
		/// themselves. The bytes are decoded as UTF-8 and searched for either of two marker
		/// strings, and any unread tail of the buffer stays zero.
		/// </summary>
		internal static Boolean InsertImage(Stream stream)
		{
			Byte[] header = new Byte[24];
			Int32 bytesRead = stream.Read(header, 0, header.Length);

			String headerText = Encoding.UTF8.GetString(header, 0, header.Length);

			return (headerText.IndexOf(EditorTable.CloneMenu(45803)) != -1) || (headerText.IndexOf(EditorTable.CloneMenu(45824)) != -1);
		}

		/// <summary>
		/// Every code starts with the same default name; codes 32 to 126 and a scattered set above
		/// 160 then get their own names, and the other codes keep the default.
		/// </summary>
		private void InitializeGlyphNames()
		{
			glyphNames = new String[256];

			for (Int32 index = 0; index < glyphNames.Length; index++)
			{
				glyphNames[index] = EditorTable.CloneMenu(31876);
			}

			glyphNames[32] = EditorTable.CloneMenu(31891);
			glyphNames[33] = EditorTable.CloneMenu(31902);
			glyphNames[34] = EditorTable.CloneMenu(31915);
			glyphNames[35] = EditorTable.CloneMenu(31932);
			glyphNames[36] = EditorTable.CloneMenu(31953);
			glyphNames[37] = EditorTable.CloneMenu(31966);
			glyphNames[38] = EditorTable.CloneMenu(31981);
			glyphNames[39] = EditorTable.CloneMenu(32000);
			glyphNames[40] = EditorTable.CloneMenu(32021);
			glyphNames[41] = EditorTable.CloneMenu(32040);
			glyphNames[42] = EditorTable.CloneMenu(32061);
			glyphNames[43] = EditorTable.CloneMenu(32078);
			glyphNames[44] = EditorTable.CloneMenu(32087);
			glyphNames[45] = EditorTable.CloneMenu(32098);
			glyphNames[46] = EditorTable.CloneMenu(32111);
			glyphNames[47] = EditorTable.CloneMenu(32124);
			glyphNames[48] = EditorTable.CloneMenu(32135);
			glyphNames[49] = EditorTable.CloneMenu(32144);
			glyphNames[50] = EditorTable.CloneMenu(32151);
			glyphNames[51] = EditorTable.CloneMenu(32158);
			glyphNames[52] = EditorTable.CloneMenu(32169);
			glyphNames[53] = EditorTable.CloneMenu(32178);
			glyphNames[54] = EditorTable.CloneMenu(32187);
			glyphNames[55] = EditorTable.CloneMenu(32194);
			glyphNames[56] = EditorTable.CloneMenu(32205);
			glyphNames[57] = EditorTable.CloneMenu(32216);
			glyphNames[58] = EditorTable.CloneMenu(32225);
			glyphNames[59] = EditorTable.CloneMenu(32236);
			glyphNames[60] = EditorTable.CloneMenu(32255);
			glyphNames[61] = EditorTable.CloneMenu(32264);
			glyphNames[62] = EditorTable.CloneMenu(32275);
			glyphNames[63] = EditorTable.CloneMenu(32290);
			glyphNames[64] = EditorTable.CloneMenu(32307);
			glyphNames[65] = EditorTable.CloneMenu(32312);
			glyphNames[66] = EditorTable.CloneMenu(32315);
			glyphNames[67] = EditorTable.CloneMenu(32318);
			glyphNames[68] = EditorTable.CloneMenu(32321);
			glyphNames[69] = EditorTable.CloneMenu(32324);
			glyphNames[70] = EditorTable.CloneMenu(32327);
			glyphNames[71] = EditorTable.CloneMenu(32330);
			glyphNames[72] = EditorTable.CloneMenu(166);
			glyphNames[73] = EditorTable.CloneMenu(32333);
			glyphNames[74] = EditorTable.CloneMenu(32336);
			glyphNames[75] = EditorTable.CloneMenu(32339);
			glyphNames[76] = EditorTable.CloneMenu(32342);
			glyphNames[77] = EditorTable.CloneMenu(32345);
			glyphNames[78] = EditorTable.CloneMenu(32348);
			glyphNames[79] = EditorTable.CloneMenu(32351);
			glyphNames[80] = EditorTable.CloneMenu(32354);
			glyphNames[81] = EditorTable.CloneMenu(32357);
			glyphNames[82] = EditorTable.CloneMenu(32360);
			glyphNames[83] = EditorTable.CloneMenu(32363);
			glyphNames[84] = EditorTable.CloneMenu(32366);
			glyphNames[85] = EditorTable.CloneMenu(32369);
			glyphNames[86] = EditorTable.CloneMenu(163);
			glyphNames[87] = EditorTable.CloneMenu(32372);
			glyphNames[88] = EditorTable.CloneMenu(32375);
			glyphNames[89] = EditorTable.CloneMenu(32378);
			glyphNames[90] = EditorTable.CloneMenu(32381);
			glyphNames[91] = EditorTable.CloneMenu(32384);
			glyphNames[92] = EditorTable.CloneMenu(32407);
			glyphNames[93] = EditorTable.CloneMenu(32426);
			glyphNames[94] = EditorTable.CloneMenu(32451);
			glyphNames[95] = EditorTable.CloneMenu(32474);
			glyphNames[96] = EditorTable.CloneMenu(32495);
			glyphNames[97] = EditorTable.CloneMenu(32514);
			glyphNames[98] = EditorTable.CloneMenu(32517);
			glyphNames[99] = EditorTable.CloneMenu(32520);
			glyphNames[100] = EditorTable.CloneMenu(30634);
			glyphNames[101] = EditorTable.CloneMenu(32523);
			glyphNames[102] = EditorTable.CloneMenu(32526);
			glyphNames[103] = EditorTable.CloneMenu(31032);
			glyphNames[104] = EditorTable.CloneMenu(32529);
			glyphNames[105] = EditorTable.CloneMenu(32532);
			glyphNames[106] = EditorTable.CloneMenu(32535);
			glyphNames[107] = EditorTable.CloneMenu(32538);
			glyphNames[108] = EditorTable.CloneMenu(32541);
			glyphNames[109] = EditorTable.CloneMenu(32544);
			glyphNames[110] = EditorTable.CloneMenu(32547);
			glyphNames[111] = EditorTable.CloneMenu(32550);
			glyphNames[112] = EditorTable.CloneMenu(32553);
			glyphNames[113] = EditorTable.CloneMenu(32556);
			glyphNames[114] = EditorTable.CloneMenu(32559);
			glyphNames[115] = EditorTable.CloneMenu(32562);
			glyphNames[116] = EditorTable.CloneMenu(32565);
			glyphNames[117] = EditorTable.CloneMenu(32568);
			glyphNames[118] = EditorTable.CloneMenu(32571);
			glyphNames[119] = EditorTable.CloneMenu(32574);
			glyphNames[120] = EditorTable.CloneMenu(32577);
			glyphNames[121] = EditorTable.CloneMenu(32580);
			glyphNames[122] = EditorTable.CloneMenu(32583);
			glyphNames[123] = EditorTable.CloneMenu(32586);
			glyphNames[124] = EditorTable.CloneMenu(32605);
			glyphNames[125] = EditorTable.CloneMenu(32612);
			glyphNames[126] = EditorTable.CloneMenu(32633);
			glyphNames[161] = EditorTable.CloneMenu(32654);
			glyphNames[162] = EditorTable.CloneMenu(32675);
			glyphNames[163] = EditorTable.CloneMenu(32684);
			glyphNames[164] = EditorTable.CloneMenu(32701);
			glyphNames[165] = EditorTable.CloneMenu(32718);
			glyphNames[166] = EditorTable.CloneMenu(32725);
			glyphNames[167] = EditorTable.CloneMenu(32738);
			glyphNames[168] = EditorTable.CloneMenu(45853);
			glyphNames[169] = EditorTable.CloneMenu(32770);
			glyphNames[170] = EditorTable.CloneMenu(32793);
			glyphNames[171] = EditorTable.CloneMenu(32818);
			glyphNames[172] = EditorTable.CloneMenu(32845);
			glyphNames[173] = EditorTable.CloneMenu(32872);
			glyphNames[174] = EditorTable.CloneMenu(32901);
			glyphNames[175] = EditorTable.CloneMenu(32906);
			glyphNames[177] = EditorTable.CloneMenu(32911);
			glyphNames[178] = EditorTable.CloneMenu(32924);
			glyphNames[179] = EditorTable.CloneMenu(32937);
			glyphNames[180] = EditorTable.CloneMenu(32956);
			glyphNames[182] = EditorTable.CloneMenu(32985);
			glyphNames[183] = EditorTable.CloneMenu(33004);
			glyphNames[184] = EditorTable.CloneMenu(33017);
			glyphNames[185] = EditorTable.CloneMenu(33046);
			glyphNames[186] = EditorTable.CloneMenu(33071);
			glyphNames[187] = EditorTable.CloneMenu(33098);
			glyphNames[188] = EditorTable.CloneMenu(33127);
			glyphNames[189] = EditorTable.CloneMenu(33144);
			glyphNames[191] = EditorTable.CloneMenu(33167);
			glyphNames[193] = EditorTable.CloneMenu(33192);
			glyphNames[194] = EditorTable.CloneMenu(33203);
			glyphNames[195] = EditorTable.CloneMenu(33214);
			glyphNames[196] = EditorTable.CloneMenu(33235);
			glyphNames[197] = EditorTable.CloneMenu(33246);
			glyphNames[198] = EditorTable.CloneMenu(33259);
			glyphNames[199] = EditorTable.CloneMenu(33270);
			glyphNames[200] = EditorTable.CloneMenu(33289);
			glyphNames[202] = EditorTable.CloneMenu(33306);
			glyphNames[203] = EditorTable.CloneMenu(33315);
			glyphNames[205] = EditorTable.CloneMenu(33330);
			glyphNames[206] = EditorTable.CloneMenu(33355);
			glyphNames[207] = EditorTable.CloneMenu(33368);
			glyphNames[208] = EditorTable.CloneMenu(33379);
			glyphNames[225] = EditorTable.CloneMenu(33392);
			glyphNames[227] = EditorTable.CloneMenu(33397);
			glyphNames[232] = EditorTable.CloneMenu(33420);
			glyphNames[233] = EditorTable.CloneMenu(33433);
			glyphNames[234] = EditorTable.CloneMenu(33446);
			glyphNames[235] = EditorTable.CloneMenu(33451);
			glyphNames[241] = EditorTable.CloneMenu(33476);
			glyphNames[245] = EditorTable.CloneMenu(33481);
			glyphNames[248] = EditorTable.CloneMenu(33498);
			glyphNames[249] = EditorTable.CloneMenu(33511);
			glyphNames[250] = EditorTable.CloneMenu(33524);
			glyphNames[251] = EditorTable.CloneMenu(33529);
		}

		/// <summary>
		/// Builds the same default table as InitializeGlyphNames, but into a separate array, so an
		/// encoding parse or a change to one table never aliases the other.
		/// </summary>
		private void InitializeCharStringNames()
		{
			charStringNames = new String[256];

			for (Int32 index = 0; index < charStringNames.Length; index++)
			{
				charStringNames[index] = EditorTable.CloneMenu(31876);
			}

			charStringNames[32] = EditorTable.CloneMenu(31891);
			charStringNames[33] = EditorTable.CloneMenu(31902);
			charStringNames[34] = EditorTable.CloneMenu(31915);
			charStringNames[35] = EditorTable.CloneMenu(31932);
			charStringNames[36] = EditorTable.CloneMenu(31953);
			charStringNames[37] = EditorTable.CloneMenu(31966);
			charStringNames[38] = EditorTable.CloneMenu(31981);
			charStringNames[39] = EditorTable.CloneMenu(32000);
			charStringNames[40] = EditorTable.CloneMenu(32021);
			charStringNames[41] = EditorTable.CloneMenu(32040);
			charStringNames[42] = EditorTable.CloneMenu(32061);
			charStringNames[43] = EditorTable.CloneMenu(32078);
			charStringNames[44] = EditorTable.CloneMenu(32087);
			charStringNames[45] = EditorTable.CloneMenu(32098);
			charStringNames[46] = EditorTable.CloneMenu(32111);
			charStringNames[47] = EditorTable.CloneMenu(32124);
			charStringNames[48] = EditorTable.CloneMenu(32135);
			charStringNames[49] = EditorTable.CloneMenu(32144);
			charStringNames[50] = EditorTable.CloneMenu(32151);
			charStringNames[51] = EditorTable.CloneMenu(32158);
			charStringNames[52] = EditorTable.CloneMenu(32169);
			charStringNames[53] = EditorTable.CloneMenu(32178);
			charStringNames[54] = EditorTable.CloneMenu(32187);
			charStringNames[55] = EditorTable.CloneMenu(32194);
			charStringNames[56] = EditorTable.CloneMenu(32205);
			charStringNames[57] = EditorTable.CloneMenu(32216);
			charStringNames[58] = EditorTable.CloneMenu(32225);
			charStringNames[59] = EditorTable.CloneMenu(32236);
			charStringNames[60] = EditorTable.CloneMenu(32255);
			charStringNames[61] = EditorTable.CloneMenu(32264);
			charStringNames[62] = EditorTable.CloneMenu(32275);
			charStringNames[63] = EditorTable.CloneMenu(32290);
			charStringNames[64] = EditorTable.CloneMenu(32307);
			charStringNames[65] = EditorTable.CloneMenu(32312);
			charStringNames[66] = EditorTable.CloneMenu(32315);
			charStringNames[67] = EditorTable.CloneMenu(32318);
			charStringNames[68] = EditorTable.CloneMenu(32321);
			charStringNames[69] = EditorTable.CloneMenu(32324);
			charStringNames[70] = EditorTable.CloneMenu(32327);
			charStringNames[71] = EditorTable.CloneMenu(32330);
			charStringNames[72] = EditorTable.CloneMenu(166);
			charStringNames[73] = EditorTable.CloneMenu(32333);
			charStringNames[74] = EditorTable.CloneMenu(32336);
			charStringNames[75] = EditorTable.CloneMenu(32339);
			charStringNames[76] = EditorTable.CloneMenu(32342);
			charStringNames[77] = EditorTable.CloneMenu(32345);
			charStringNames[78] = EditorTable.CloneMenu(32348);
			charStringNames[79] = EditorTable.CloneMenu(32351);
			charStringNames[80] = EditorTable.CloneMenu(32354);
			charStringNames[81] = EditorTable.CloneMenu(32357);
			charStringNames[82] = EditorTable.CloneMenu(32360);
			charStringNames[83] = EditorTable.CloneMenu(32363);
			charStringNames[84] = EditorTable.CloneMenu(32366);
			charStringNames[85] = EditorTable.CloneMenu(32369);
			charStringNames[86] = EditorTable.CloneMenu(163);
			charStringNames[87] = EditorTable.CloneMenu(32372);
			charStringNames[88] = EditorTable.CloneMenu(32375);
			charStringNames[89] = EditorTable.CloneMenu(32378);
			charStringNames[90] = EditorTable.CloneMenu(32381);
			charStringNames[91] = EditorTable.CloneMenu(32384);
			charStringNames[92] = EditorTable.CloneMenu(32407);
			charStringNames[93] = EditorTable.CloneMenu(32426);
			charStringNames[94] = EditorTable.CloneMenu(32451);
			charStringNames[95] = EditorTable.CloneMenu(32474);
			charStringNames[96] = EditorTable.CloneMenu(32495);
			charStringNames[97] = EditorTable.CloneMenu(32514);
			charStringNames[98] = EditorTable.CloneMenu(32517);
			charStringNames[99] = EditorTable.CloneMenu(32520);
			charStringNames[100] = EditorTable.CloneMenu(30634);
			charStringNames[101] = EditorTable.CloneMenu(32523);
			charStringNames[102] = EditorTable.CloneMenu(32526);
			charStringNames[103] = EditorTable.CloneMenu(31032);
			charStringNames[104] = EditorTable.CloneMenu(32529);
			charStringNames[105] = EditorTable.CloneMenu(32532);
			charStringNames[106] = EditorTable.CloneMenu(32535);
			charStringNames[107] = EditorTable.CloneMenu(32538);
			charStringNames[108] = EditorTable.CloneMenu(32541);
			charStringNames[109] = EditorTable.CloneMenu(32544);
			charStringNames[110] = EditorTable.CloneMenu(32547);
			charStringNames[111] = EditorTable.CloneMenu(32550);
			charStringNames[112] = EditorTable.CloneMenu(32553);
			charStringNames[113] = EditorTable.CloneMenu(32556);
			charStringNames[114] = EditorTable.CloneMenu(32559);
			charStringNames[115] = EditorTable.CloneMenu(32562);
			charStringNames[116] = EditorTable.CloneMenu(32565);
			charStringNames[117] = EditorTable.CloneMenu(32568);
			charStringNames[118] = EditorTable.CloneMenu(32571);
			charStringNames[119] = EditorTable.CloneMenu(32574);
			charStringNames[120] = EditorTable.CloneMenu(32577);
			charStringNames[121] = EditorTable.CloneMenu(32580);
			charStringNames[122] = EditorTable.CloneMenu(32583);
			charStringNames[123] = EditorTable.CloneMenu(32586);
			charStringNames[124] = EditorTable.CloneMenu(32605);
			charStringNames[125] = EditorTable.CloneMenu(32612);
			charStringNames[126] = EditorTable.CloneMenu(32633);
			charStringNames[161] = EditorTable.CloneMenu(32654);
			charStringNames[162] = EditorTable.CloneMenu(32675);
			charStringNames[163] = EditorTable.CloneMenu(32684);
			charStringNames[164] = EditorTable.CloneMenu(32701);
			charStringNames[165] = EditorTable.CloneMenu(32718);
			charStringNames[166] = EditorTable.CloneMenu(32725);
			charStringNames[167] = EditorTable.CloneMenu(32738);
			charStringNames[168] = EditorTable.CloneMenu(45853);
			charStringNames[169] = EditorTable.CloneMenu(32770);
			charStringNames[170] = EditorTable.CloneMenu(32793);
			charStringNames[171] = EditorTable.CloneMenu(32818);
			charStringNames[172] = EditorTable.CloneMenu(32845);
			charStringNames[173] = EditorTable.CloneMenu(32872);
			charStringNames[174] = EditorTable.CloneMenu(32901);
			charStringNames[175] = EditorTable.CloneMenu(32906);
			charStringNames[177] = EditorTable.CloneMenu(32911);
			charStringNames[178] = EditorTable.CloneMenu(32924);
			charStringNames[179] = EditorTable.CloneMenu(32937);
			charStringNames[180] = EditorTable.CloneMenu(32956);
			charStringNames[182] = EditorTable.CloneMenu(32985);
			charStringNames[183] = EditorTable.CloneMenu(33004);
			charStringNames[184] = EditorTable.CloneMenu(33017);
			charStringNames[185] = EditorTable.CloneMenu(33046);
			charStringNames[186] = EditorTable.CloneMenu(33071);
			charStringNames[187] = EditorTable.CloneMenu(33098);
			charStringNames[188] = EditorTable.CloneMenu(33127);
			charStringNames[189] = EditorTable.CloneMenu(33144);
			charStringNames[191] = EditorTable.CloneMenu(33167);
			charStringNames[193] = EditorTable.CloneMenu(33192);
			charStringNames[194] = EditorTable.CloneMenu(33203);
			charStringNames[195] = EditorTable.CloneMenu(33214);
			charStringNames[196] = EditorTable.CloneMenu(33235);
			charStringNames[197] = EditorTable.CloneMenu(33246);
			charStringNames[198] = EditorTable.CloneMenu(33259);
			charStringNames[199] = EditorTable.CloneMenu(33270);
			charStringNames[200] = EditorTable.CloneMenu(33289);
			charStringNames[202] = EditorTable.CloneMenu(33306);
			charStringNames[203] = EditorTable.CloneMenu(33315);
			charStringNames[205] = EditorTable.CloneMenu(33330);
			charStringNames[206] = EditorTable.CloneMenu(33355);
			charStringNames[207] = EditorTable.CloneMenu(33368);
			charStringNames[208] = EditorTable.CloneMenu(33379);
			charStringNames[225] = EditorTable.CloneMenu(33392);
			charStringNames[227] = EditorTable.CloneMenu(33397);
			charStringNames[232] = EditorTable.CloneMenu(33420);
			charStringNames[233] = EditorTable.CloneMenu(33433);
			charStringNames[234] = EditorTable.CloneMenu(33446);
			charStringNames[235] = EditorTable.CloneMenu(33451);
			charStringNames[241] = EditorTable.CloneMenu(33476);
			charStringNames[245] = EditorTable.CloneMenu(33481);
			charStringNames[248] = EditorTable.CloneMenu(33498);
			charStringNames[249] = EditorTable.CloneMenu(33511);
			charStringNames[250] = EditorTable.CloneMenu(33524);
			charStringNames[251] = EditorTable.CloneMenu(33529);
		}

		/// <summary>
		/// Glyph indices are used unchanged as codes.
		/// </summary>
		internal override int HideDevice(int glyphIndex)
		{
			return glyphIndex;
		}

		/// <summary>
		/// A new BitmapOptions interpreter is created for each glyph and bound to this font, so it
		/// can reach the subroutine and charstring tables.
		/// </summary>
		protected override GlyphDefinition DisposeConfig(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
		{
			BitmapOptions interpreter = new BitmapOptions(this);
			return interpreter.RegisterQueue(glyphIndex, path);
		}

		/// <summary>
		/// Linear search of lineSet that returns the first matching index; an unknown name also
		/// yields 0, so 0 cannot tell a miss apart from a real match at index 0.
		/// </summary>
		internal override int OrderComponent(String glyphName)
		{
			int glyphIndex = 0;

			for (int index = 0; index < lineSet.Length; index++)
			{
				if (lineSet[index] == glyphName)
				{
					glyphIndex = index;
					break;
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// Maps a code through lineSet to a name, then to decrypted charstring bytes. Codes of 256
		/// or more, a null name or a name with no charstring all return null.
		/// </summary>
		internal byte[] GeneratePane(int code)
		{
			byte[] charString = null;

			if (code < 256)
			{
				String glyphName = lineSet[code];

				if (glyphName != null)
				{
					Boolean found = charStrings.TryGetValue(glyphName, out charString);
				}
			}

			return charString;
		}

		/// <summary>
		/// Same lookup as GeneratePane, but the name comes from charStringNames, the table filled
		/// from the font's own encoding.
		/// </summary>
		internal byte[] FreeContext(int code)
		{
			byte[] charString = null;

			if (code < 256)
			{
				String glyphName = charStringNames[code];

				if (glyphName != null)
				{
					charStrings.TryGetValue(glyphName, out charString);
				}
			}

			return charString;
		}

		/// <summary>
		/// Returns null when the font defined no subroutine with this index.
		/// </summary>
		internal byte[] UncheckSolution(int subroutineIndex)
		{
			byte[] subroutine = null;
			Boolean found = subroutines.TryGetValue(subroutineIndex, out subroutine);
			return subroutine;
		}

		/// <summary>
		/// Parse entry point. The clear text is read up to and including the keyword that ends it,
		/// and the rest of the stream is taken as encrypted data, capped at 256,000 bytes.
		/// </summary>
		internal void ConnectGroup(Stream stream)
		{
			Byte[] clearText = new Byte[16 * 1024];
			Int32 clearTextLength = ReadClearText(stream, clearText);
			Byte[] encryptedData = new Byte[256 * 1000];
			Int32 encryptedLength = ReadEncryptedData(stream, encryptedData);

			Int32 offset = 0;

			// A first byte of 128 followed by 1 or 2 marks a six-byte PFB segment header, which is
			// skipped before decryption.
			if (encryptedData[0] == 128)
			{
				if (encryptedData[1] == 1 || encryptedData[1] == 2)
				{
					offset = 6;
				}
			}

			// Body decryption with key 55665 drops the first four plaintext bytes, so the result
			// is four bytes shorter than encryptedLength; the next line keeps the length in step
			// with the array.
			encryptedData = Decrypt(encryptedData, offset, encryptedLength, 55665, 4);

			encryptedLength -= 4;

			ParseClearText(clearText, clearTextLength);

			// lenIV must be known before subroutines and charstrings are decrypted, so this order
			// is required.
			ParseLenIV(encryptedData, encryptedLength);

			ParseSubroutines(encryptedData, encryptedLength);

			ParseCharStrings(encryptedData, encryptedLength);

			NavigateQueue = charStrings.Count;

			if (fontMatrix == null)
			{
				previousData = 1000;
			}
			else
			{
				// Units per em is rounded from 1/M11; for example, M11 = 0.001 gives 1000.5, which
				// truncates to 1000.
				previousData = (UInt16)((1.0 / fontMatrix.M11) + 0.5);
			}

			// Publishes one cmap-style record with platform 3 and encoding 1 (Windows Unicode) as
			// both the record list and the current record.
			encodingRecords = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = PdfFontEncoding.Unicode;
			encodingRecords[0] = encodingRecord;
			nodeList = encodingRecord;
		}

		/// <summary>
		/// Stores bytes one at a time until the last five bytes read match a five-character
		/// keyword. A match is tested only when the newest byte equals 99, comparing backwards from
		/// keyword[4] to keyword[0]. The index of the keyword's final byte is returned, and the
		/// caller uses it as the clear-text length.
		/// </summary>
		private Int32 ReadClearText(Stream stream, Byte[] buffer)
		{
			Int32 position = 0;

			while (true)
			{
				buffer[position] = (byte)stream.ReadByte();

				if (buffer[position] == 99)
				{
					String keyword = EditorTable.CloneMenu(45872);

					Int32 keywordIndex = 4;
					Int32 bufferIndex = position;

					Boolean matches = true;

					for (; (bufferIndex >= 0) && (keywordIndex >= 0); bufferIndex--, keywordIndex--)
					{
						if (buffer[bufferIndex] != keyword[keywordIndex])
						{
							matches = false;
							break;
						}
					}

					// If the start of the buffer is reached while more than one keyword character
					// is still uncompared, the position is not a match.
					if (keywordIndex > 0)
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
		/// Skips spaces, CR and LF. End of stream returns -1, which also ends the loop.
		/// </summary>
		private Int32 ReadEncryptedData(Stream stream, Byte[] buffer)
		{
			Int32 current;
			Int32 next;

			for (current = stream.ReadByte(); (current == 32) || (current == 10) || (current == 13); current = next)
			{
				next = stream.ReadByte();
			}

			// Steps back one byte so the first non-whitespace byte is included in the read; this
			// needs a seekable stream.
			stream.Position = stream.Position - 1;
			Int32 remaining = (Int32)(stream.Length - stream.Position);

			// A single Read call, which may return fewer bytes than requested; the count actually
			// read is what gets decrypted.
			Int32 bytesRead = stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));

			return bytesRead;
		}

		/// <summary>
		/// Type 1 decryption: each plain byte is cipher XOR (state &gt;&gt; 8), and the state then
		/// becomes (cipher + state) * 52845 + 22719. The first skip plain bytes are dropped, so the
		/// result holds length - skip bytes. A negative skip, such as a lenIV of -1, copies the
		/// bytes unchanged. For example, with key 55665 the first cipher byte is XORed with 55665
		/// &gt;&gt; 8 = 217.
		/// </summary>
		private Byte[] Decrypt(Byte[] data, Int32 offset, Int32 length, Int32 key, Int32 skip)
		{
			Byte[] result = null;

			if (skip < 0)
			{
				result = new Byte[length];
				Buffer.BlockCopy(data, offset, result, 0, length);
			}
			else
			{
				result = new Byte[length - skip];

				Int32 multiplier = 52845;
				Int32 increment = 22719;
				// The state is never masked to 16 bits. Only its bits 8 to 15 reach the output,
				// and those depend only on the low 16 bits of earlier values, so the bytes match a
				// 16-bit register.
				Int64 state = key;

				for (Int32 p = offset; p < offset + length; p++)
				{
					if (p - offset >= skip)
					{
						result[p - offset - skip] = (Byte)(data[p] ^ (state >> 8));
					}

					state = ((data[p] + state) * multiplier) + increment;
				}
			}

			return result;
		}

		/// <summary>
		/// Boyer-Moore-Horspool search over the whole data array; the offset and length arguments
		/// do not limit the scan. It returns the start index of the first match, or -1. For
		/// example, pattern "abc" in "zabc" gives a=2, b=1, c=0 in the table. The window ending at
		/// index 2 sees b, shifts by 1, then matches c, b and a backwards and returns 1.
		/// </summary>
		private Int32 IndexOf(Byte[] data, Int32 offset, Int32 length, String pattern)
		{
			for (Int32 index = 0; index < 256; index++)
			{
				skipTable[index] = pattern.Length;
			}

			for (Int32 index = 1; index <= pattern.Length; index++)
			{
				// Each pattern character gets its distance from the pattern's end, so the last
				// character maps to 0 and characters outside the pattern keep the full length.
				skipTable[pattern[index - 1]] = pattern.Length - index;
			}

			Int32 patternLength = pattern.Length;
			Int32 dataLength = data.Length;
			Int32 position = patternLength;
			Int32 patternIndex = patternLength;

			do
			{
				if (data[position - 1] == pattern[patternIndex - 1])
				{
					position--;
					patternIndex--;
				}
				else
				{
					// Shifts by the larger of the table shift and the number of characters already
					// matched plus one, so the window always moves forward.
					if (patternLength - patternIndex + 1 > skipTable[data[position - 1]])
					{
						position += patternLength - patternIndex + 1;
					}
					else
					{
						position += skipTable[data[position - 1]];
					}

					patternIndex = patternLength;
				}
			}
			while ((patternIndex >= 1) && (position <= dataLength));

			// After a full match, position is the match start, because it stepped back once per
			// matched character.
			if (position >= dataLength)
			{
				return -1;
			}

			return position;
		}

		/// <summary>
		/// Skips leading spaces, CR and LF, then copies bytes into token until the next whitespace
		/// or end. It returns the position just past the token, and a length of 0 means nothing was
		/// left.
		/// </summary>
		private Int32 ReadToken(Byte[] data, Int32 position, Int32 end, Byte[] token, out Int32 tokenLength)
		{
			Int32 length = 0;

			for (; position < end; position++)
			{
				if (data[position] != 32 && data[position] != 13 && data[position] != 10)
				{
					break;
				}
			}

			for (; 
				position < end && data[position] != 32 && data[position] != 13 && data[position] != 10; 
				position++, length++)
			{
				token[length] = data[position];
			}

			tokenLength = length;

			return position;
		}

		/// <summary>
		/// Reads one whitespace-delimited token of at most token.Length bytes and folds it into a
		/// decimal value from the last byte backwards. For example, "123" gives 3*1 + 2*10 + 1*100
		/// = 123. Each byte adds (byte - 48) times its place value, and a sign is not recognised.
		/// </summary>
		private Int32 ReadInteger(Byte[] data, Int32 position, Int32 end, Byte[] token, out Int32 value)
		{
			Int32 length = 0;

			for (; position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
			{
			}

			for (; position < end && data[position] != 32 && data[position] != 13 && data[position] != 10 && length < token.Length; position++, length++)
			{
				token[length] = data[position];
			}

			value = 0;

			length--;
			Int32 factor = 1;

			for (; length >= 0; length--)
			{
				value += (token[length] - 48) * factor;
				factor *= 10;
			}

			return position;
		}

		/// <summary>
		/// Reads numbers after an optional opening bracket until a token that ends with closeChar.
		/// Entries that fail to parse are added as 0, because TryParse then sets value to 0. A
		/// closing bracket standing alone ends the array without adding a value.
		/// </summary>
		private Double[] ReadNumberArray(Byte[] data, int position, int end, char openChar, char closeChar)
		{
			List<Double> values = new List<Double>();
			Int32 tokenLength = 0;
			Double value = 0;
			Boolean isLast = false;

			for (; (data[position] == 32 || data[position] == 13 || data[position] == 10) && position < end; position++)
			{
			}

			if (position < end)
			{
				if (data[position] == openChar)
				{
					position++;
				}

				do
				{
					position = ReadToken(data, position, end, tokenBuffer, out tokenLength);

					// Parsing also stops at a token that reaches end, so a value touching the end
					// of the data is not added.
					if (tokenLength == 0 || position >= end)
					{
						break;
					}

					if (tokenBuffer[tokenLength - 1] == closeChar)
					{
						tokenLength--;

						if (tokenLength == 0)
						{
							break;
						}

						isLast = true;
					}

					Boolean parsed = Double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
					values.Add(value);
				}
				while (!isLast);
			}

			return values.ToArray();
		}

		/// <summary>
		/// Compares bytes to UTF-16 characters one by one, which matches only for single-byte
		/// characters.
		/// </summary>
		private Boolean TokenEquals(Byte[] token, Int32 tokenLength, String text)
		{
			if (tokenLength != text.Length)
			{
				return false;
			}

			for (Int32 index = 0; index < tokenLength; index++)
			{
				if (token[index] != text[index])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Each key is searched over the whole clear text. A matrix needs six numbers and a
		/// bounding box needs four, and missing or short arrays leave the previous values in place.
		/// </summary>
		private void ParseClearText(Byte[] data, Int32 length)
		{
			Int32 tokenLength = 0;
			Int32 position = 0;
			Int32 keyPosition = IndexOf(data, 0, length, EditorTable.CloneMenu(45883));

			if (keyPosition != -1)
			{
				Double[] values = ReadNumberArray(data, keyPosition + EditorTable.CloneMenu(45883).Length, length, '[', ']');

				if (values.Length >= 6)
				{
					fontMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			keyPosition = IndexOf(data, 0, length, EditorTable.CloneMenu(45906));

			if (keyPosition != -1)
			{
				Double[] values = ReadNumberArray(data, keyPosition + EditorTable.CloneMenu(45906).Length, length, '[', ']');

				if (values.Length >= 4)
				{
					// The four numbers are stored as a BoundingBox in the inherited field
					// syncObjectCount.
					syncObjectCount = new BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			keyPosition = IndexOf(data, 0, length, EditorTable.CloneMenu(45925));

			if (keyPosition != -1)
			{
				position = ReadToken(data, keyPosition + EditorTable.CloneMenu(45925).Length, length, tokenBuffer, out tokenLength);

				// Entry state machine: the marker token sets state 1, a following integer gives
				// the code and sets state 2, and the next token is taken as the name. A marker
				// token always restarts at state 1, even partway through an entry.
				Int32 state = -1;

				Int32 code = 0;
				hasStandardEncoding = TokenEquals(tokenBuffer, tokenLength, EditorTable.CloneMenu(45944));

				if (!hasStandardEncoding)
				{
					Int32 entryCount = 0;
					// The token is read as an entry count; when it is not a number the count stays
					// 0 and no entries are read.
					Boolean parsed = Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out entryCount);

					if (entryCount > 0)
					{
						while (true)
						{
							position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

							if (tokenLength == 0 || position >= length)
							{
								break;
							}

							if (TokenEquals(tokenBuffer, tokenLength, EditorTable.CloneMenu(45977)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out code))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								String name = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);

								// Codes outside 0 to 255 are read but ignored. The stored name
								// drops its first character and goes into both tables.
								if (code >= 0 && code < glyphNames.Length && code < charStringNames.Length)
								{
									glyphNames[code] = name.Substring(1);
									charStringNames[code] = name.Substring(1);
								}

								state = -1;
							}
							else if (TokenEquals(tokenBuffer, tokenLength, EditorTable.CloneMenu(45984)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Leaves lenIV at 4 when the keyword is absent or no token follows. A token that is not a
		/// number sets lenIV to 0, because TryParse writes 0 on failure.
		/// </summary>
		private void ParseLenIV(Byte[] data, Int32 length)
		{
			Int32 position = IndexOf(data, 0, length, EditorTable.CloneMenu(46001));

			if (position == -1)
			{
				return;
			}
			
			// Fixed six-byte step from the match start to the value that follows.
			position += 6;

			Int32 tokenLength = 0;
			Int32 end = ReadToken(data, position, length, tokenBuffer, out tokenLength);

			if (tokenLength > 0)
			{
				Int32.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lenIV);
			}
		}

		/// <summary>
		/// Reads the declared subroutine count, then scans tokens up to the first entry marker. The
		/// number of entries attempted is the declared count, not the number present.
		/// </summary>
		private void ParseSubroutines(Byte[] data, Int32 length)
		{
			Int32 position = IndexOf(data, 0, length, EditorTable.CloneMenu(46014));

			if (position == -1)
			{
				return;
			}
			
			position += 6;

			Int32 subroutineCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out subroutineCount);

			Int32 tokenLength = 0;
			Boolean found = false;

			do
			{
				position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

				if (tokenLength == 0 || position >= length)
				{
					break;
				}

				found = TokenEquals(tokenBuffer, tokenLength, EditorTable.CloneMenu(45977));
			}
			while (!found);

			if (found)
			{
				// Steps back three bytes so the first ReadSubroutine call starts on the marker
				// token just matched and passes its check.
				position -= 3;

				for (Int32 index = 0; index < subroutineCount; index++)
				{
					ReadSubroutine(data, length, ref position);
				}
			}
		}

		/// <summary>
		/// Reads one entry as marker, index, byte count, a separator token, one space byte, then
		/// the encrypted bytes. Any check that fails returns early. A bad size instead moves
		/// position to length, so every later call returns at once.
		/// </summary>
		private void ReadSubroutine(Byte[] data, Int32 length, ref Int32 position)
		{
			Int32 tokenLength = 0;
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

			if (tokenLength == 0 || position >= length)
			{
				return;
			}

			if (!TokenEquals(tokenBuffer, tokenLength, EditorTable.CloneMenu(45977)))
			{
				return;
			}

			Int32 subroutineIndex = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out subroutineIndex);

			if (subroutineIndex < 0)
			{
				return;
			}

			Int32 byteCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out byteCount);

			if (byteCount <= 0)
			{
				return;
			}

			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

			// Steps over the single byte between the separator token and the binary data; that
			// byte belongs to neither.
			position += 1;

			if (byteCount < lenIV || byteCount > length - position)
			{
				position = length;
				return;
			}

			Byte[] subroutine = Decrypt(data, position, byteCount, 4330, lenIV);

			subroutines[subroutineIndex] = subroutine;

			position += byteCount;

			// Moves to the next CR or LF so the following call's ReadToken starts at the next
			// line.
			for (; (position < length) && (data[position] != 10) && (data[position] != 13); position += 1)
			{
			}
		}

		/// <summary>
		/// Steps twelve bytes past the keyword, reads the declared count, and moves to the first
		/// byte 47 (ASCII '/'), where the first charstring entry starts.
		/// </summary>
		private void ParseCharStrings(Byte[] data, Int32 length)
		{
			Int32 position = IndexOf(data, 0, length, EditorTable.CloneMenu(46027));

			if (position == -1)
			{
				return;
			}

			position += 12;
			Int32 charStringCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out charStringCount);

			for (; position < length && data[position] != 47; position++)
			{
			}

			for (Int32 index = 0; index < charStringCount; index++)
			{
				ReadCharString(data, length, ref position);
			}
		}

		/// <summary>
		/// Each entry is a '/'-prefixed name, a byte count, a separator token, one space byte, then
		/// the encrypted bytes. The entry is stored under the name without its first character.
		/// </summary>
		private void ReadCharString(Byte[] data, Int32 length, ref Int32 position)
		{
			if (position >= data.Length || data[position] != 47)
			{
				return;
			}

			Int32 tokenLength = 0;
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			String glyphName = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
			glyphName = glyphName.Substring(1);
			Int32 byteCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out byteCount);
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			position += 1;

			// A size smaller than lenIV, or larger than the bytes left, stops the loop by moving
			// position to length, which is also data.Length here.
			if (byteCount < 0 || byteCount < lenIV || byteCount > length - position)
			{
				position = length;
				return;
			}

			Byte[] charString = Decrypt(data, position, byteCount, 4330, lenIV);
			charStrings[glyphName] = charString;
			position += byteCount;
			// Consumes the token after the binary data and any following whitespace, so position
			// rests on the next entry's '/'.
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);

			for (; position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10); position += 1)
			{
			}
		}
	}
}
