/*
 * Loads a font from a stream whose first part is readable text and whose second part is encrypted,
 * then serves its glyph programs by name or by number. GenerateXmlFile drives the load:
 * ExitToolbox copies the readable part up to a keyword, ExitQueue reads the rest, and SplitContext
 * decrypts it. Four parsers then pull the matrix, bounding box, code-to-name table, discard count,
 * numbered programs and named programs out of the two buffers. They all share the scratch field
 * logPosition, filled by QuoteDrive and SelectBookmark, and find sections with the ToggleDomain
 * search. TestActivity must run before GenerateEditor and TestAddin, because both decrypt with the
 * discard count it sets; afterwards DetachStore, ShowSelection and ExitActivity look programs up
 * and SaveTemplate hands glyph building to MethodSet.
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

namespace SeldaZo
{
	internal class MethodCollection : AddinScope
	{
		/// <summary>
		/// Set by BatchBuildDeployment when the token after the encoding keyword equals one fixed
		/// word; in that case the code-to-name tables keep the defaults from the constructor.
		/// Exposed as GenerateDevice.
		/// </summary>
		private bool nodeHeader;

		/// <summary>
		/// Matrix read from the readable header; it starts as a default PdfMatrix, and
		/// GenerateXmlFile derives outputHandle from its M11.
		/// </summary>
		private PdfMatrix currentOutput;

		/// <summary>
		/// 1024-byte scratch buffer shared by every token reader, so each read overwrites the
		/// previous token; a token must be turned into a string or number before the next read, and
		/// longer tokens are cut to 1024 bytes.
		/// </summary>
		private byte[] logPosition;

		/// <summary>
		/// Second 256-entry code-to-name table, filled exactly like pathHandle and read by
		/// ShowSelection.
		/// </summary>
		private string[] uriID;

		/// <summary>
		/// Code-to-name table exposed through DeploySelection; index is the character code.
		/// </summary>
		private string[] pathHandle;

		/// <summary>
		/// Number of leading decrypted bytes dropped from every numbered and named program; 4
		/// unless TestActivity finds a value in the decrypted part.
		/// </summary>
		private int propStoreSet;

		/// <summary>
		/// Skip table for ToggleDomain, rebuilt on every call and indexed by byte value, so search
		/// keywords may only hold characters below 256.
		/// </summary>
		private int[] rootKeywords;

		/// <summary>
		/// Decrypted programs keyed by the number given in the file; a repeated number replaces the
		/// earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> optionsCount;

		/// <summary>
		/// Decrypted programs keyed by name without its first character; its count becomes
		/// HideDrive.
		/// </summary>
		private Dictionary<string, byte[]> optionsCache;

		/// <summary>
		/// Encoding records built at the end of GenerateXmlFile; null until a load has run.
		/// </summary>
		private OtfEncodingRecordTable[] lineSet;

		internal bool GenerateDevice => nodeHeader;

		internal override string[] DeploySelection => pathHandle;

		internal override OtfEncodingRecordTable[] DetachReference => lineSet;

		internal MethodCollection()
		{
			// The default matrix must exist before loading, because GenerateXmlFile reads its M11
			// even when the header holds no matrix.
			currentOutput = new PdfMatrix();
			logPosition = new byte[1024];
			rootKeywords = new int[256];
			propStoreSet = 4;
			optionsCount = new Dictionary<int, byte[]>();
			optionsCache = new Dictionary<string, byte[]>();
			messageEnabled = DriveEditor.managerInitialized;
			// Both tables are filled here so that lookups on a font whose header lists no codes
			// still return the default names.
			OrderMemory();
			FindEditor();
		}

		/// <summary>
		/// Checks whether the stream's first 24 bytes contain either of two marker strings; the
		/// stream advances by the bytes read, and the check is over the decoded text, not the raw
		/// bytes.
		/// </summary>
		internal static bool DisableForm(Stream logPosition)
		{
			byte[] array = new byte[24];
			int num = logPosition.Read(array, 0, array.Length);
			string @string = Encoding.UTF8.GetString(array, 0, array.Length);
			if (@string.IndexOf(DomainResolver.SearchEditor(45803)) == -1)
			{
				return @string.IndexOf(DomainResolver.SearchEditor(45824)) != -1;
			}
			return true;
		}

		/// <summary>
		/// Builds pathHandle as 256 entries that all start with one default name; codes 32 to 126
		/// and a scattered set from 161 to 251 are then overwritten, and codes skipped here (such
		/// as 0 to 31, 127 to 160, 176, 181) keep the default.
		/// </summary>
		private void OrderMemory()
		{
			pathHandle = new string[256];
			for (int i = 0; i < pathHandle.Length; i++)
			{
				pathHandle[i] = DomainResolver.SearchEditor(31876);
			}
			pathHandle[32] = DomainResolver.SearchEditor(31891);
			pathHandle[33] = DomainResolver.SearchEditor(31902);
			pathHandle[34] = DomainResolver.SearchEditor(31915);
			pathHandle[35] = DomainResolver.SearchEditor(31932);
			pathHandle[36] = DomainResolver.SearchEditor(31953);
			pathHandle[37] = DomainResolver.SearchEditor(31966);
			pathHandle[38] = DomainResolver.SearchEditor(31981);
			pathHandle[39] = DomainResolver.SearchEditor(32000);
			pathHandle[40] = DomainResolver.SearchEditor(32021);
			pathHandle[41] = DomainResolver.SearchEditor(32040);
			pathHandle[42] = DomainResolver.SearchEditor(32061);
			pathHandle[43] = DomainResolver.SearchEditor(32078);
			pathHandle[44] = DomainResolver.SearchEditor(32087);
			pathHandle[45] = DomainResolver.SearchEditor(32098);
			pathHandle[46] = DomainResolver.SearchEditor(32111);
			pathHandle[47] = DomainResolver.SearchEditor(32124);
			pathHandle[48] = DomainResolver.SearchEditor(32135);
			pathHandle[49] = DomainResolver.SearchEditor(32144);
			pathHandle[50] = DomainResolver.SearchEditor(32151);
			pathHandle[51] = DomainResolver.SearchEditor(32158);
			pathHandle[52] = DomainResolver.SearchEditor(32169);
			pathHandle[53] = DomainResolver.SearchEditor(32178);
			pathHandle[54] = DomainResolver.SearchEditor(32187);
			pathHandle[55] = DomainResolver.SearchEditor(32194);
			pathHandle[56] = DomainResolver.SearchEditor(32205);
			pathHandle[57] = DomainResolver.SearchEditor(32216);
			pathHandle[58] = DomainResolver.SearchEditor(32225);
			pathHandle[59] = DomainResolver.SearchEditor(32236);
			pathHandle[60] = DomainResolver.SearchEditor(32255);
			pathHandle[61] = DomainResolver.SearchEditor(32264);
			pathHandle[62] = DomainResolver.SearchEditor(32275);
			pathHandle[63] = DomainResolver.SearchEditor(32290);
			pathHandle[64] = DomainResolver.SearchEditor(32307);
			pathHandle[65] = DomainResolver.SearchEditor(32312);
			pathHandle[66] = DomainResolver.SearchEditor(32315);
			pathHandle[67] = DomainResolver.SearchEditor(32318);
			pathHandle[68] = DomainResolver.SearchEditor(32321);
			pathHandle[69] = DomainResolver.SearchEditor(32324);
			pathHandle[70] = DomainResolver.SearchEditor(32327);
			pathHandle[71] = DomainResolver.SearchEditor(32330);
			pathHandle[72] = DomainResolver.SearchEditor(166);
			pathHandle[73] = DomainResolver.SearchEditor(32333);
			pathHandle[74] = DomainResolver.SearchEditor(32336);
			pathHandle[75] = DomainResolver.SearchEditor(32339);
			pathHandle[76] = DomainResolver.SearchEditor(32342);
			pathHandle[77] = DomainResolver.SearchEditor(32345);
			pathHandle[78] = DomainResolver.SearchEditor(32348);
			pathHandle[79] = DomainResolver.SearchEditor(32351);
			pathHandle[80] = DomainResolver.SearchEditor(32354);
			pathHandle[81] = DomainResolver.SearchEditor(32357);
			pathHandle[82] = DomainResolver.SearchEditor(32360);
			pathHandle[83] = DomainResolver.SearchEditor(32363);
			pathHandle[84] = DomainResolver.SearchEditor(32366);
			pathHandle[85] = DomainResolver.SearchEditor(32369);
			pathHandle[86] = DomainResolver.SearchEditor(163);
			pathHandle[87] = DomainResolver.SearchEditor(32372);
			pathHandle[88] = DomainResolver.SearchEditor(32375);
			pathHandle[89] = DomainResolver.SearchEditor(32378);
			pathHandle[90] = DomainResolver.SearchEditor(32381);
			pathHandle[91] = DomainResolver.SearchEditor(32384);
			pathHandle[92] = DomainResolver.SearchEditor(32407);
			pathHandle[93] = DomainResolver.SearchEditor(32426);
			pathHandle[94] = DomainResolver.SearchEditor(32451);
			pathHandle[95] = DomainResolver.SearchEditor(32474);
			pathHandle[96] = DomainResolver.SearchEditor(32495);
			pathHandle[97] = DomainResolver.SearchEditor(32514);
			pathHandle[98] = DomainResolver.SearchEditor(32517);
			pathHandle[99] = DomainResolver.SearchEditor(32520);
			pathHandle[100] = DomainResolver.SearchEditor(30634);
			pathHandle[101] = DomainResolver.SearchEditor(32523);
			pathHandle[102] = DomainResolver.SearchEditor(32526);
			pathHandle[103] = DomainResolver.SearchEditor(31032);
			pathHandle[104] = DomainResolver.SearchEditor(32529);
			pathHandle[105] = DomainResolver.SearchEditor(32532);
			pathHandle[106] = DomainResolver.SearchEditor(32535);
			pathHandle[107] = DomainResolver.SearchEditor(32538);
			pathHandle[108] = DomainResolver.SearchEditor(32541);
			pathHandle[109] = DomainResolver.SearchEditor(32544);
			pathHandle[110] = DomainResolver.SearchEditor(32547);
			pathHandle[111] = DomainResolver.SearchEditor(32550);
			pathHandle[112] = DomainResolver.SearchEditor(32553);
			pathHandle[113] = DomainResolver.SearchEditor(32556);
			pathHandle[114] = DomainResolver.SearchEditor(32559);
			pathHandle[115] = DomainResolver.SearchEditor(32562);
			pathHandle[116] = DomainResolver.SearchEditor(32565);
			pathHandle[117] = DomainResolver.SearchEditor(32568);
			pathHandle[118] = DomainResolver.SearchEditor(32571);
			pathHandle[119] = DomainResolver.SearchEditor(32574);
			pathHandle[120] = DomainResolver.SearchEditor(32577);
			pathHandle[121] = DomainResolver.SearchEditor(32580);
			pathHandle[122] = DomainResolver.SearchEditor(32583);
			pathHandle[123] = DomainResolver.SearchEditor(32586);
			pathHandle[124] = DomainResolver.SearchEditor(32605);
			pathHandle[125] = DomainResolver.SearchEditor(32612);
			pathHandle[126] = DomainResolver.SearchEditor(32633);
			pathHandle[161] = DomainResolver.SearchEditor(32654);
			pathHandle[162] = DomainResolver.SearchEditor(32675);
			pathHandle[163] = DomainResolver.SearchEditor(32684);
			pathHandle[164] = DomainResolver.SearchEditor(32701);
			pathHandle[165] = DomainResolver.SearchEditor(32718);
			pathHandle[166] = DomainResolver.SearchEditor(32725);
			pathHandle[167] = DomainResolver.SearchEditor(32738);
			pathHandle[168] = DomainResolver.SearchEditor(45853);
			pathHandle[169] = DomainResolver.SearchEditor(32770);
			pathHandle[170] = DomainResolver.SearchEditor(32793);
			pathHandle[171] = DomainResolver.SearchEditor(32818);
			pathHandle[172] = DomainResolver.SearchEditor(32845);
			pathHandle[173] = DomainResolver.SearchEditor(32872);
			pathHandle[174] = DomainResolver.SearchEditor(32901);
			pathHandle[175] = DomainResolver.SearchEditor(32906);
			pathHandle[177] = DomainResolver.SearchEditor(32911);
			pathHandle[178] = DomainResolver.SearchEditor(32924);
			pathHandle[179] = DomainResolver.SearchEditor(32937);
			pathHandle[180] = DomainResolver.SearchEditor(32956);
			pathHandle[182] = DomainResolver.SearchEditor(32985);
			pathHandle[183] = DomainResolver.SearchEditor(33004);
			pathHandle[184] = DomainResolver.SearchEditor(33017);
			pathHandle[185] = DomainResolver.SearchEditor(33046);
			pathHandle[186] = DomainResolver.SearchEditor(33071);
			pathHandle[187] = DomainResolver.SearchEditor(33098);
			pathHandle[188] = DomainResolver.SearchEditor(33127);
			pathHandle[189] = DomainResolver.SearchEditor(33144);
			pathHandle[191] = DomainResolver.SearchEditor(33167);
			pathHandle[193] = DomainResolver.SearchEditor(33192);
			pathHandle[194] = DomainResolver.SearchEditor(33203);
			pathHandle[195] = DomainResolver.SearchEditor(33214);
			pathHandle[196] = DomainResolver.SearchEditor(33235);
			pathHandle[197] = DomainResolver.SearchEditor(33246);
			pathHandle[198] = DomainResolver.SearchEditor(33259);
			pathHandle[199] = DomainResolver.SearchEditor(33270);
			pathHandle[200] = DomainResolver.SearchEditor(33289);
			pathHandle[202] = DomainResolver.SearchEditor(33306);
			pathHandle[203] = DomainResolver.SearchEditor(33315);
			pathHandle[205] = DomainResolver.SearchEditor(33330);
			pathHandle[206] = DomainResolver.SearchEditor(33355);
			pathHandle[207] = DomainResolver.SearchEditor(33368);
			pathHandle[208] = DomainResolver.SearchEditor(33379);
			pathHandle[225] = DomainResolver.SearchEditor(33392);
			pathHandle[227] = DomainResolver.SearchEditor(33397);
			pathHandle[232] = DomainResolver.SearchEditor(33420);
			pathHandle[233] = DomainResolver.SearchEditor(33433);
			pathHandle[234] = DomainResolver.SearchEditor(33446);
			pathHandle[235] = DomainResolver.SearchEditor(33451);
			pathHandle[241] = DomainResolver.SearchEditor(33476);
			pathHandle[245] = DomainResolver.SearchEditor(33481);
			pathHandle[248] = DomainResolver.SearchEditor(33498);
			pathHandle[249] = DomainResolver.SearchEditor(33511);
			pathHandle[250] = DomainResolver.SearchEditor(33524);
			pathHandle[251] = DomainResolver.SearchEditor(33529);
		}

		/// <summary>
		/// Builds uriID with the same default and the same per-code names as OrderMemory;
		/// BatchBuildDeployment later updates both tables together, so they stay equal unless one
		/// is changed elsewhere.
		/// </summary>
		private void FindEditor()
		{
			uriID = new string[256];
			for (int i = 0; i < uriID.Length; i++)
			{
				uriID[i] = DomainResolver.SearchEditor(31876);
			}
			uriID[32] = DomainResolver.SearchEditor(31891);
			uriID[33] = DomainResolver.SearchEditor(31902);
			uriID[34] = DomainResolver.SearchEditor(31915);
			uriID[35] = DomainResolver.SearchEditor(31932);
			uriID[36] = DomainResolver.SearchEditor(31953);
			uriID[37] = DomainResolver.SearchEditor(31966);
			uriID[38] = DomainResolver.SearchEditor(31981);
			uriID[39] = DomainResolver.SearchEditor(32000);
			uriID[40] = DomainResolver.SearchEditor(32021);
			uriID[41] = DomainResolver.SearchEditor(32040);
			uriID[42] = DomainResolver.SearchEditor(32061);
			uriID[43] = DomainResolver.SearchEditor(32078);
			uriID[44] = DomainResolver.SearchEditor(32087);
			uriID[45] = DomainResolver.SearchEditor(32098);
			uriID[46] = DomainResolver.SearchEditor(32111);
			uriID[47] = DomainResolver.SearchEditor(32124);
			uriID[48] = DomainResolver.SearchEditor(32135);
			uriID[49] = DomainResolver.SearchEditor(32144);
			uriID[50] = DomainResolver.SearchEditor(32151);
			uriID[51] = DomainResolver.SearchEditor(32158);
			uriID[52] = DomainResolver.SearchEditor(32169);
			uriID[53] = DomainResolver.SearchEditor(32178);
			uriID[54] = DomainResolver.SearchEditor(32187);
			uriID[55] = DomainResolver.SearchEditor(32194);
			uriID[56] = DomainResolver.SearchEditor(32205);
			uriID[57] = DomainResolver.SearchEditor(32216);
			uriID[58] = DomainResolver.SearchEditor(32225);
			uriID[59] = DomainResolver.SearchEditor(32236);
			uriID[60] = DomainResolver.SearchEditor(32255);
			uriID[61] = DomainResolver.SearchEditor(32264);
			uriID[62] = DomainResolver.SearchEditor(32275);
			uriID[63] = DomainResolver.SearchEditor(32290);
			uriID[64] = DomainResolver.SearchEditor(32307);
			uriID[65] = DomainResolver.SearchEditor(32312);
			uriID[66] = DomainResolver.SearchEditor(32315);
			uriID[67] = DomainResolver.SearchEditor(32318);
			uriID[68] = DomainResolver.SearchEditor(32321);
			uriID[69] = DomainResolver.SearchEditor(32324);
			uriID[70] = DomainResolver.SearchEditor(32327);
			uriID[71] = DomainResolver.SearchEditor(32330);
			uriID[72] = DomainResolver.SearchEditor(166);
			uriID[73] = DomainResolver.SearchEditor(32333);
			uriID[74] = DomainResolver.SearchEditor(32336);
			uriID[75] = DomainResolver.SearchEditor(32339);
			uriID[76] = DomainResolver.SearchEditor(32342);
			uriID[77] = DomainResolver.SearchEditor(32345);
			uriID[78] = DomainResolver.SearchEditor(32348);
			uriID[79] = DomainResolver.SearchEditor(32351);
			uriID[80] = DomainResolver.SearchEditor(32354);
			uriID[81] = DomainResolver.SearchEditor(32357);
			uriID[82] = DomainResolver.SearchEditor(32360);
			uriID[83] = DomainResolver.SearchEditor(32363);
			uriID[84] = DomainResolver.SearchEditor(32366);
			uriID[85] = DomainResolver.SearchEditor(32369);
			uriID[86] = DomainResolver.SearchEditor(163);
			uriID[87] = DomainResolver.SearchEditor(32372);
			uriID[88] = DomainResolver.SearchEditor(32375);
			uriID[89] = DomainResolver.SearchEditor(32378);
			uriID[90] = DomainResolver.SearchEditor(32381);
			uriID[91] = DomainResolver.SearchEditor(32384);
			uriID[92] = DomainResolver.SearchEditor(32407);
			uriID[93] = DomainResolver.SearchEditor(32426);
			uriID[94] = DomainResolver.SearchEditor(32451);
			uriID[95] = DomainResolver.SearchEditor(32474);
			uriID[96] = DomainResolver.SearchEditor(32495);
			uriID[97] = DomainResolver.SearchEditor(32514);
			uriID[98] = DomainResolver.SearchEditor(32517);
			uriID[99] = DomainResolver.SearchEditor(32520);
			uriID[100] = DomainResolver.SearchEditor(30634);
			uriID[101] = DomainResolver.SearchEditor(32523);
			uriID[102] = DomainResolver.SearchEditor(32526);
			uriID[103] = DomainResolver.SearchEditor(31032);
			uriID[104] = DomainResolver.SearchEditor(32529);
			uriID[105] = DomainResolver.SearchEditor(32532);
			uriID[106] = DomainResolver.SearchEditor(32535);
			uriID[107] = DomainResolver.SearchEditor(32538);
			uriID[108] = DomainResolver.SearchEditor(32541);
			uriID[109] = DomainResolver.SearchEditor(32544);
			uriID[110] = DomainResolver.SearchEditor(32547);
			uriID[111] = DomainResolver.SearchEditor(32550);
			uriID[112] = DomainResolver.SearchEditor(32553);
			uriID[113] = DomainResolver.SearchEditor(32556);
			uriID[114] = DomainResolver.SearchEditor(32559);
			uriID[115] = DomainResolver.SearchEditor(32562);
			uriID[116] = DomainResolver.SearchEditor(32565);
			uriID[117] = DomainResolver.SearchEditor(32568);
			uriID[118] = DomainResolver.SearchEditor(32571);
			uriID[119] = DomainResolver.SearchEditor(32574);
			uriID[120] = DomainResolver.SearchEditor(32577);
			uriID[121] = DomainResolver.SearchEditor(32580);
			uriID[122] = DomainResolver.SearchEditor(32583);
			uriID[123] = DomainResolver.SearchEditor(32586);
			uriID[124] = DomainResolver.SearchEditor(32605);
			uriID[125] = DomainResolver.SearchEditor(32612);
			uriID[126] = DomainResolver.SearchEditor(32633);
			uriID[161] = DomainResolver.SearchEditor(32654);
			uriID[162] = DomainResolver.SearchEditor(32675);
			uriID[163] = DomainResolver.SearchEditor(32684);
			uriID[164] = DomainResolver.SearchEditor(32701);
			uriID[165] = DomainResolver.SearchEditor(32718);
			uriID[166] = DomainResolver.SearchEditor(32725);
			uriID[167] = DomainResolver.SearchEditor(32738);
			uriID[168] = DomainResolver.SearchEditor(45853);
			uriID[169] = DomainResolver.SearchEditor(32770);
			uriID[170] = DomainResolver.SearchEditor(32793);
			uriID[171] = DomainResolver.SearchEditor(32818);
			uriID[172] = DomainResolver.SearchEditor(32845);
			uriID[173] = DomainResolver.SearchEditor(32872);
			uriID[174] = DomainResolver.SearchEditor(32901);
			uriID[175] = DomainResolver.SearchEditor(32906);
			uriID[177] = DomainResolver.SearchEditor(32911);
			uriID[178] = DomainResolver.SearchEditor(32924);
			uriID[179] = DomainResolver.SearchEditor(32937);
			uriID[180] = DomainResolver.SearchEditor(32956);
			uriID[182] = DomainResolver.SearchEditor(32985);
			uriID[183] = DomainResolver.SearchEditor(33004);
			uriID[184] = DomainResolver.SearchEditor(33017);
			uriID[185] = DomainResolver.SearchEditor(33046);
			uriID[186] = DomainResolver.SearchEditor(33071);
			uriID[187] = DomainResolver.SearchEditor(33098);
			uriID[188] = DomainResolver.SearchEditor(33127);
			uriID[189] = DomainResolver.SearchEditor(33144);
			uriID[191] = DomainResolver.SearchEditor(33167);
			uriID[193] = DomainResolver.SearchEditor(33192);
			uriID[194] = DomainResolver.SearchEditor(33203);
			uriID[195] = DomainResolver.SearchEditor(33214);
			uriID[196] = DomainResolver.SearchEditor(33235);
			uriID[197] = DomainResolver.SearchEditor(33246);
			uriID[198] = DomainResolver.SearchEditor(33259);
			uriID[199] = DomainResolver.SearchEditor(33270);
			uriID[200] = DomainResolver.SearchEditor(33289);
			uriID[202] = DomainResolver.SearchEditor(33306);
			uriID[203] = DomainResolver.SearchEditor(33315);
			uriID[205] = DomainResolver.SearchEditor(33330);
			uriID[206] = DomainResolver.SearchEditor(33355);
			uriID[207] = DomainResolver.SearchEditor(33368);
			uriID[208] = DomainResolver.SearchEditor(33379);
			uriID[225] = DomainResolver.SearchEditor(33392);
			uriID[227] = DomainResolver.SearchEditor(33397);
			uriID[232] = DomainResolver.SearchEditor(33420);
			uriID[233] = DomainResolver.SearchEditor(33433);
			uriID[234] = DomainResolver.SearchEditor(33446);
			uriID[235] = DomainResolver.SearchEditor(33451);
			uriID[241] = DomainResolver.SearchEditor(33476);
			uriID[245] = DomainResolver.SearchEditor(33481);
			uriID[248] = DomainResolver.SearchEditor(33498);
			uriID[249] = DomainResolver.SearchEditor(33511);
			uriID[250] = DomainResolver.SearchEditor(33524);
			uriID[251] = DomainResolver.SearchEditor(33529);
		}

		/// <summary>
		/// Character codes map straight to glyph indices, so code 65 becomes glyph 65.
		/// </summary>
		internal override int JoinFunction(int logPosition)
		{
			return logPosition;
		}

		/// <summary>
		/// Creates a MethodSet over this instance for each call and lets it build the glyph's
		/// outline into the given path from the stored programs.
		/// </summary>
		protected override GlyphDefinition SaveTemplate(int logPosition, double managerInitialized, ExtensibleGraphicPath pathHeader)
		{
			MethodSet methodSet = new MethodSet(this);
			return methodSet.BatchBuildPage(logPosition, pathHeader);
		}

		/// <summary>
		/// Linear search of namesLength for the given name; the first match wins, and a name that
		/// is not found also yields 0, the same as a match at index 0.
		/// </summary>
		internal override int CopyTextFile(string logPosition)
		{
			int result = 0;
			for (int i = 0; i < namesLength.Length; i++)
			{
				if (namesLength[i] == logPosition)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves a code to a name through namesLength, then to its decrypted program; returns
		/// null when the code is 256 or more, the slot is null, or no program has that name.
		/// </summary>
		internal byte[] DetachStore(int logPosition)
		{
			byte[] value = null;
			if (logPosition < 256)
			{
				string text = namesLength[logPosition];
				if (text != null)
				{
					optionsCache.TryGetValue(text, out value);
				}
			}
			return value;
		}

		/// <summary>
		/// Same two-step lookup as DetachStore, but the code goes through uriID instead of
		/// namesLength.
		/// </summary>
		internal byte[] ShowSelection(int logPosition)
		{
			byte[] value = null;
			if (logPosition < 256)
			{
				string text = uriID[logPosition];
				if (text != null)
				{
					optionsCache.TryGetValue(text, out value);
				}
			}
			return value;
		}

		/// <summary>
		/// Returns the numbered program stored by ProcessStream, or null when that number was never
		/// read.
		/// </summary>
		internal byte[] ExitActivity(int logPosition)
		{
			optionsCount.TryGetValue(logPosition, out var value);
			return value;
		}

		/// <summary>
		/// Entry point for loading: the readable part goes into a 16384-byte buffer and the rest
		/// into a 256000-byte buffer; a longer remainder is cut at that size.
		/// </summary>
		internal void GenerateXmlFile(Stream logPosition)
		{
			byte[] array = new byte[16384];
			int num = ExitToolbox(logPosition, array);
			byte[] array2 = new byte[256000];
			int num2 = ExitQueue(logPosition, array2);
			int num3 = 0;
			// When the remainder starts with byte 128 followed by 1 or 2, its first 6 bytes are a
			// segment header and are skipped before decrypting.
			if (array2[0] == 128 && (array2[1] == 1 || array2[1] == 2))
			{
				num3 = 6;
			}
			// Decrypts with seed 55665 and drops the first 4 plain bytes, so a remainder of 1000
			// bytes after the header yields 996 bytes.
			array2 = SplitContext(array2, num3, num2, 55665, 4);
			num2 = array2.Length;
			// Header parsing must run first, and TestActivity must run before GenerateEditor and
			// TestAddin, since both pass propStoreSet to SplitContext.
			BatchBuildDeployment(array, num);
			TestActivity(array2, num2);
			GenerateEditor(array2, num2);
			TestAddin(array2, num2);
			HideDrive = optionsCache.Count;
			if (currentOutput == null)
			{
				outputHandle = 1000;
			}
			else
			{
				// The scale comes from the reciprocal of M11, rounded: M11 of 0.001 gives 1 /
				// 0.001 + 0.5 = 1000.5, stored as 1000.
				outputHandle = (ushort)(1.0 / currentOutput.M11 + 0.5);
			}
			// A single (3,1) encoding record tagged Unicode is published both through
			// DetachReference and as variableCache.
			lineSet = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.Unicode;
			lineSet[0] = otfEncodingRecordTable;
			variableCache = otfEncodingRecordTable;
		}

		/// <summary>
		/// Copies the stream byte by byte into the buffer and stops right after the 5-character
		/// keyword whose last byte is 'c' (99); the returned value is the index of that last byte,
		/// or the buffer length if the keyword never appears.
		/// </summary>
		private int ExitToolbox(Stream logPosition, byte[] managerInitialized)
		{
			int i = 0;
			while (i < managerInitialized.Length)
			{
				managerInitialized[i] = (byte)logPosition.ReadByte();
				// The backward match is only attempted on a 'c', which keeps the per-byte cost
				// low; it compares text[4] down to text[0] with the bytes ending at i.
				if (managerInitialized[i] == 99)
				{
					string text = DomainResolver.SearchEditor(45872);
					int num = 4;
					int num2 = i;
					bool flag = true;
					while (num2 >= 0 && num >= 0)
					{
						if (managerInitialized[num2] != text[num])
						{
							flag = false;
							break;
						}
						num2--;
						num--;
					}
					// Running out of stored bytes before the whole keyword was compared means no
					// match, so a 'c' near the start of the stream cannot end the header.
					if (num > 0)
					{
						flag = false;
					}
					if (flag)
					{
						break;
					}
				}
				i++;
			}
			return i;
		}

		/// <summary>
		/// Skips spaces, CR and LF after the readable part, then reads the rest of the stream; the
		/// stream must be seekable because Position and Length are used.
		/// </summary>
		private int ExitQueue(Stream logPosition, byte[] managerInitialized)
		{
			for (int i = logPosition.ReadByte(); i == 32 || i == 10 || i == 13; i = logPosition.ReadByte())
			{
			}
			// Steps back over the first non-whitespace byte, which the skip loop already consumed,
			// so it becomes the first byte of the result.
			logPosition.Position--;
			int num = (int)(logPosition.Length - logPosition.Position);
			return logPosition.Read(managerInitialized, 0, Math.Min(num, managerInitialized.Length));
		}

		/// <summary>
		/// Decrypts a byte range: start and count are first clamped to the array, so a count past
		/// the end shrinks to what remains. With lockMap 0 or more, each cipher byte c gives c XOR
		/// bits 8 to 15 of the running key, the key becomes (c + key) * 52845 + 22719, and the
		/// first lockMap outputs are dropped; a negative lockMap copies the bytes unchanged.
		/// </summary>
		private byte[] SplitContext(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
		{
			byte[] array = null;
			managerInitialized = Math.Max(0, Math.Min(managerInitialized, logPosition.Length));
			pathHeader = Math.Max(0, Math.Min(pathHeader, logPosition.Length - managerInitialized));
			if (lockMap >= 0)
			{
				// Output holds count minus lockMap bytes, never below zero: 10 cipher bytes with
				// lockMap 4 give 6 bytes.
				array = new byte[Math.Max(0, pathHeader - lockMap)];
				int num = 52845;
				int num2 = 22719;
				long num3 = firstWindow;
				for (int i = managerInitialized; i < managerInitialized + pathHeader; i++)
				{
					if (i - managerInitialized >= lockMap)
					{
						array[i - managerInitialized - lockMap] = (byte)((uint)logPosition[i] ^ (uint)(num3 >> 8));
					}
					// The key is kept as a 32-bit value, but only its low 16 bits affect later
					// outputs, because the XOR uses bits 8 to 15 and the low 16 bits of the
					// product depend only on the low 16 bits of the inputs.
					num3 = (int)((logPosition[i] + num3) * num + num2);
				}
			}
			else
			{
				array = new byte[pathHeader];
				Buffer.BlockCopy(logPosition, managerInitialized, array, 0, pathHeader);
			}
			return array;
		}

		/// <summary>
		/// Keyword search with a skip table: returns the 0-based index where the keyword starts, or
		/// -1 when absent. The scan always covers the whole array length. num is the 1-based text
		/// position being compared and num4 the 1-based keyword position, and both walk backward on
		/// a match.
		/// </summary>
		private int ToggleDomain(byte[] logPosition, int managerInitialized, int pathHeader, string firstWindow)
		{
			for (int i = 0; i < 256; i++)
			{
				rootKeywords[i] = firstWindow.Length;
			}
			int num;
			for (num = 1; num <= firstWindow.Length; num++)
			{
				// Each character's shift is its distance from the keyword end; for a keyword "abc"
				// this gives a=2, b=1, c=0 and 3 for every other byte, and a repeated character
				// keeps its rightmost distance.
				rootKeywords[firstWindow[num - 1]] = firstWindow.Length - num;
			}
			int num2 = firstWindow.Length;
			int num3 = logPosition.Length;
			num = num2;
			int num4 = num;
			while (true)
			{
				if (logPosition[num - 1] == firstWindow[num4 - 1])
				{
					num--;
					num4--;
				}
				else
				{
					// On a mismatch the window moves by the larger of the table shift and the
					// count of characters already matched plus one, so it always moves forward
					// even when the table gives 0.
					num = ((num2 - num4 + 1 <= rootKeywords[logPosition[num - 1]]) ? (num + rootKeywords[logPosition[num - 1]]) : (num + (num2 - num4 + 1)));
					num4 = num2;
				}
				if (num4 >= 1 && num <= num3)
				{
					continue;
				}
				break;
			}
			// After a full match num has moved back by the keyword length and so holds the 0-based
			// start; running off the end leaves it at or past the length and yields -1.
			if (num >= num3)
			{
				return -1;
			}
			return num;
		}

		/// <summary>
		/// Reads one token: skips spaces, CR and LF, then copies bytes up to the next one of those
		/// into firstWindow. Bytes past its capacity are skipped but not copied. lockMap receives
		/// the copied length, 0 at the end of data, and the return value is the position right
		/// after the token.
		/// </summary>
		private int QuoteDrive(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, out int lockMap)
		{
			int num = 0;
			while (managerInitialized < pathHeader && (logPosition[managerInitialized] == 32 || logPosition[managerInitialized] == 13 || logPosition[managerInitialized] == 10))
			{
				managerInitialized++;
			}
			while (managerInitialized < pathHeader && logPosition[managerInitialized] != 32 && logPosition[managerInitialized] != 13 && logPosition[managerInitialized] != 10)
			{
				if (num < firstWindow.Length)
				{
					firstWindow[num] = logPosition[managerInitialized];
					num++;
				}
				managerInitialized++;
			}
			lockMap = num;
			return managerInitialized;
		}

		/// <summary>
		/// Reads a token like QuoteDrive and returns its decimal value in lockMap by adding each
		/// byte minus '0' times a growing power of ten from the right: "123" gives 3 + 20 + 100 =
		/// 123, and an empty token gives 0.
		/// </summary>
		private int SelectBookmark(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, out int lockMap)
		{
			int num = 0;
			while (managerInitialized < pathHeader && (logPosition[managerInitialized] == 32 || logPosition[managerInitialized] == 13 || logPosition[managerInitialized] == 10))
			{
				managerInitialized++;
			}
			while (managerInitialized < pathHeader && logPosition[managerInitialized] != 32 && logPosition[managerInitialized] != 13 && logPosition[managerInitialized] != 10)
			{
				if (num < firstWindow.Length)
				{
					firstWindow[num] = logPosition[managerInitialized];
					num++;
				}
				managerInitialized++;
			}
			lockMap = 0;
			num--;
			int num2 = 1;
			for (; num >= 0; num--)
			{
				lockMap += (firstWindow[num] - 48) * num2;
				num2 *= 10;
			}
			return managerInitialized;
		}

		/// <summary>
		/// Reads a bracketed list of numbers and returns them in order. A '{' found where '[' was
		/// asked for switches both opener and closer to braces. A value that fails to parse is
		/// added as 0, because TryParse sets its output to 0 on failure.
		/// </summary>
		private double[] FindContext(byte[] logPosition, int managerInitialized, int pathHeader, char firstWindow, char lockMap)
		{
			List<double> list = new List<double>();
			int index = 0;
			double d = 0.0;
			bool flag = false;
			while (managerInitialized < pathHeader && (logPosition[managerInitialized] == 32 || logPosition[managerInitialized] == 13 || logPosition[managerInitialized] == 10))
			{
				managerInitialized++;
			}
			if (managerInitialized < pathHeader)
			{
				if (firstWindow == '[' && logPosition[managerInitialized] == '{')
				{
					firstWindow = '{';
					lockMap = '}';
				}
				// The opener is consumed only when it is the first non-whitespace byte, so "[0.001
				// 0 0" yields the token "0.001" first.
				if (logPosition[managerInitialized] == firstWindow)
				{
					managerInitialized++;
				}
				do
				{
					managerInitialized = QuoteDrive(logPosition, managerInitialized, pathHeader, this.logPosition, out index);
					// An empty token or one that reaches the end of the buffer ends the list
					// without adding a value.
					if (index == 0 || managerInitialized >= pathHeader)
					{
						break;
					}
					// A closer inside a token cuts it there and ends the list after this value, so
					// "0]" adds 0; a lone "]" has its closer at index 0 and ends the list without
					// a value.
					int close = Array.IndexOf(this.logPosition, (byte)lockMap, 0, index);
					if (close >= 0)
					{
						index = close;
						if (index == 0)
						{
							break;
						}
						flag = true;
					}
					double.TryParse(Encoding.UTF8.GetString(this.logPosition, 0, index), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
					list.Add(d);
				}
				while (!flag);
			}
			return list.ToArray();
		}

		/// <summary>
		/// True only when the first managerInitialized bytes equal the string character by
		/// character and the lengths match.
		/// </summary>
		private bool UnregisterLine(byte[] logPosition, int managerInitialized, string pathHeader)
		{
			if (managerInitialized != pathHeader.Length)
			{
				return false;
			}
			for (int i = 0; i < managerInitialized; i++)
			{
				if (logPosition[i] != pathHeader[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Parses the readable header. A 6-number list after the first keyword becomes the matrix,
		/// and a 4-number list after the second becomes the bounding box. The third keyword starts
		/// the code-to-name entries, each read as a marker token, a code and a name.
		/// </summary>
		private void BatchBuildDeployment(byte[] logPosition, int managerInitialized)
		{
			int index = 0;
			int num = 0;
			int num2 = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(45883));
			if (num2 != -1)
			{
				double[] array = FindContext(logPosition, num2 + DomainResolver.SearchEditor(45883).Length, managerInitialized, '[', ']');
				// Lists with too few numbers are ignored, so the previous matrix or bounding box
				// stays.
				if (array.Length >= 6)
				{
					currentOutput = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				}
			}
			num2 = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(45906));
			if (num2 != -1)
			{
				double[] array = FindContext(logPosition, num2 + DomainResolver.SearchEditor(45906).Length, managerInitialized, '[', ']');
				if (array.Length >= 4)
				{
					queryEnabled = new BoundingBox(array[0], array[1], array[2], array[3]);
				}
			}
			num2 = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(45925));
			if (num2 == -1)
			{
				return;
			}
			num = QuoteDrive(logPosition, num2 + DomainResolver.SearchEditor(45925).Length, managerInitialized, this.logPosition, out index);
			int num3 = -1;
			int result = 0;
			// When the token after the encoding keyword is this fixed word, no per-code entries
			// are read and both name tables keep their defaults.
			nodeHeader = UnregisterLine(this.logPosition, index, DomainResolver.SearchEditor(45944));
			if (nodeHeader)
			{
				return;
			}
			int.TryParse(Encoding.UTF8.GetString(this.logPosition, 0, index), NumberStyles.Float, CultureInfo.InvariantCulture, out var result2);
			// A missing, unparsable or zero count means no entries follow, so parsing stops here.
			if (result2 <= 0)
			{
				return;
			}
			// Small state machine: -1 waits for the marker token, 1 expects the code, and 2
			// expects the name; it ends at the end token, an empty token or the end of the buffer.
			while (true)
			{
				num = QuoteDrive(logPosition, num, managerInitialized, this.logPosition, out index);
				if (index == 0 || num >= managerInitialized)
				{
					break;
				}
				if (UnregisterLine(this.logPosition, index, DomainResolver.SearchEditor(45977)))
				{
					num3 = 1;
					continue;
				}
				if (num3 == 1)
				{
					// A token that does not parse as an integer keeps the state at 1, so the next
					// token is tried as the code.
					if (int.TryParse(Encoding.UTF8.GetString(this.logPosition, 0, index), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
					{
						num3 = 2;
					}
					continue;
				}
				if (num3 == 2)
				{
					string @string = Encoding.UTF8.GetString(this.logPosition, 0, index);
					// Codes outside 0 to 255 are read and dropped; a valid name is stored without
					// its first character in both tables, so the two tables stay equal.
					if (result >= 0 && result < pathHandle.Length && result < uriID.Length)
					{
						pathHandle[result] = @string.Substring(1);
						uriID[result] = @string.Substring(1);
					}
					num3 = -1;
					continue;
				}
				if (UnregisterLine(this.logPosition, index, DomainResolver.SearchEditor(45984)))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Reads the discard count from the decrypted part. The number token starts 6 bytes past
		/// the keyword's start. A token that fails to parse sets propStoreSet to 0, so no bytes are
		/// dropped from later programs.
		/// </summary>
		private void TestActivity(byte[] logPosition, int managerInitialized)
		{
			int num = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(46001));
			if (num != -1)
			{
				num += 6;
				int index = 0;
				num = QuoteDrive(logPosition, num, managerInitialized, this.logPosition, out index);
				if (index > 0)
				{
					int.TryParse(Encoding.UTF8.GetString(this.logPosition, 0, index), NumberStyles.Float, CultureInfo.InvariantCulture, out propStoreSet);
				}
			}
		}

		/// <summary>
		/// Reads the count of numbered programs, then moves forward to the first marker token; if
		/// no marker appears, no numbered programs are stored.
		/// </summary>
		private void GenerateEditor(byte[] logPosition, int managerInitialized)
		{
			int num = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(46014));
			if (num != -1)
			{
				num += 6;
				int num2 = 0;
				num = SelectBookmark(logPosition, num, managerInitialized, this.logPosition, out num2);
				int index = 0;
				bool flag = false;
				do
				{
					num = QuoteDrive(logPosition, num, managerInitialized, this.logPosition, out index);
					if (index == 0 || num >= managerInitialized)
					{
						break;
					}
					flag = UnregisterLine(this.logPosition, index, DomainResolver.SearchEditor(45977));
				}
				while (!flag);
				if (!flag)
				{
					return;
				}
				// Steps back three bytes so the first ProcessStream call re-reads the marker token
				// it checks for.
				num -= 3;
				for (int i = 0; i < num2; i++)
				{
					ProcessStream(logPosition, managerInitialized, ref num);
				}
			}
		}

		/// <summary>
		/// Reads one numbered entry: marker, number, byte length, one separator token, then that
		/// many raw bytes. The entry is decrypted with seed 4330, propStoreSet leading bytes are
		/// dropped, and the result is stored under its number. Any other first token leaves the
		/// position past that token and stores nothing.
		/// </summary>
		private void ProcessStream(byte[] logPosition, int managerInitialized, ref int pathHeader)
		{
			int index = 0;
			pathHeader = QuoteDrive(logPosition, pathHeader, managerInitialized, this.logPosition, out index);
			if (index == 0 || pathHeader >= managerInitialized || !UnregisterLine(this.logPosition, index, DomainResolver.SearchEditor(45977)))
			{
				return;
			}
			int num = 0;
			pathHeader = SelectBookmark(logPosition, pathHeader, managerInitialized, this.logPosition, out num);
			if (num >= 0)
			{
				int num2 = 0;
				pathHeader = SelectBookmark(logPosition, pathHeader, managerInitialized, this.logPosition, out num2);
				if (num2 > 0)
				{
					pathHeader = QuoteDrive(logPosition, pathHeader, managerInitialized, this.logPosition, out index);
					// Exactly one byte separates the separator token from the binary data, and it
					// is skipped here.
					pathHeader++;
					byte[] value = SplitContext(logPosition, pathHeader, num2, 4330, propStoreSet);
					optionsCount[num] = value;
					// The binary data may contain space or newline bytes, so it is skipped by its
					// stated length rather than by tokens, clamped to the end of the buffer; the
					// loop then moves to the end of the line.
					pathHeader += Math.Max(0, Math.Min(num2, managerInitialized - pathHeader));
					while (pathHeader < managerInitialized && logPosition[pathHeader] != 10 && logPosition[pathHeader] != 13)
					{
						pathHeader++;
					}
				}
			}
		}

		/// <summary>
		/// Reads the count of named programs, then moves to the first '/', where each named entry
		/// starts. The count token starts 12 bytes past the keyword's start.
		/// </summary>
		private void TestAddin(byte[] logPosition, int managerInitialized)
		{
			int num = ToggleDomain(logPosition, 0, managerInitialized, DomainResolver.SearchEditor(46027));
			if (num != -1)
			{
				num += 12;
				int num2 = 0;
				num = SelectBookmark(logPosition, num, managerInitialized, this.logPosition, out num2);
				while (num < managerInitialized && logPosition[num] != 47)
				{
					num++;
				}
				for (int i = 0; i < num2; i++)
				{
					CleanEditor(logPosition, managerInitialized, ref num);
				}
			}
		}

		/// <summary>
		/// Reads one named entry: a '/' name, byte length, one separator token, one skipped byte,
		/// then the raw data. It is decrypted like the numbered entries and stored under the name
		/// without its first character, replacing any earlier entry with that name.
		/// </summary>
		private void CleanEditor(byte[] logPosition, int managerInitialized, ref int pathHeader)
		{
			// If the position is not on a '/' nothing moves, so once one entry is malformed every
			// remaining call in TestAddin also returns here.
			if (pathHeader >= logPosition.Length || logPosition[pathHeader] != 47)
			{
				return;
			}
			int index = 0;
			pathHeader = QuoteDrive(logPosition, pathHeader, managerInitialized, this.logPosition, out index);
			string text = Encoding.UTF8.GetString(this.logPosition, 0, index);
			text = text.Substring(1);
			int num = 0;
			pathHeader = SelectBookmark(logPosition, pathHeader, managerInitialized, this.logPosition, out num);
			pathHeader = QuoteDrive(logPosition, pathHeader, managerInitialized, this.logPosition, out index);
			pathHeader++;
			byte[] value = SplitContext(logPosition, pathHeader, num, 4330, propStoreSet);
			optionsCache[text] = value;
			// Skips the data by its stated length, clamped to the buffer, then reads the token
			// that follows it and the whitespace after, so the next call starts on the next '/'.
			pathHeader += Math.Max(0, Math.Min(num, managerInitialized - pathHeader));
			pathHeader = QuoteDrive(logPosition, pathHeader, managerInitialized, this.logPosition, out index);
			while (pathHeader < managerInitialized && (logPosition[pathHeader] == 32 || logPosition[pathHeader] == 13 || logPosition[pathHeader] == 10))
			{
				pathHeader++;
			}
		}
	}
}
