/*
 * Loads a Type 1 font from a stream, reading numeric and name data from its cleartext part and
 * decrypting blocks out of its encrypted part. EnableStore drives the work: it splits the stream
 * at a marker, removes the encryption from the rest, then runs the header, drop-count,
 * numbered-block and named-block parsers in that order. The drop count must be read before either
 * block parser runs, because both use it on every block. All token readers write into the one
 * shared scratch buffer, so a token's bytes are only valid until the next read. Lookups by
 * character code pass through one of the two 256-entry code-to-name tables to reach the named
 * blocks.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{

	/// <summary>
	/// Must be constructed and then fed a stream through EnableStore before any lookup method
	/// returns data; before that the block dictionaries are empty and DisconnectProject is null.
	/// </summary>
	internal class BookmarkTable : DeploymentCollection
	{

		/// <summary>
		/// Starts as a default matrix and is replaced only when the header holds at least six
		/// numbers after its key; EnableStore derives currentUserData from its M11.
		/// </summary>
		private PdfMatrix managerDisposed = new PdfMatrix();

		/// <summary>
		/// Shared 1024-byte scratch buffer that CloseProject and OrderStream fill with the current
		/// token; a longer token is cut at 1024 bytes and the rest is read as the next token.
		/// </summary>
		private byte[] managerMap;
		/// <summary>
		/// Skip table for RegisterDockingPane, indexed by byte value 0–255 and rebuilt on every
		/// search.
		/// </summary>
		private int[] containerEnabled;
		/// <summary>
		/// Number of leading plaintext bytes dropped from each decrypted block; stays 4 unless
		/// SplitClient finds its key in the decrypted data.
		/// </summary>
		private int syncObjectCache;
		/// <summary>
		/// Set by ChangeControl when the token after the encoding key matches a fixed word; when
		/// true the code-to-name tables keep their defaults.
		/// </summary>
		private bool childOutput;

		internal bool ReplaceOptions
		{
			get { return childOutput; }
		}

		/// <summary>
		/// Decrypted blocks keyed by the integer that precedes them, filled by OpenServer; a
		/// repeated number overwrites the earlier block.
		/// </summary>
		private Dictionary<int, byte[]> lockDisposed;
		/// <summary>
		/// Decrypted blocks keyed by name with its leading slash removed, filled by DetachBuilder;
		/// a repeated name overwrites the earlier block.
		/// </summary>
		private Dictionary<string, byte[]> queryDisposed;

		/// <summary>
		/// Holds exactly one record once EnableStore has finished, and is null before that.
		/// </summary>
		private OtfEncodingRecordTable[] windowInstance;

		internal override OtfEncodingRecordTable[] DisconnectProject
		{
			get
			{
				return windowInstance;
			}
		}

		/// <summary>
		/// Second code-to-name table; it is filled the same way as categoryCount but is a separate
		/// array, so CopyStream reads through it independently of ExtractConfig's table.
		/// </summary>
		private string[] lastOutput;
		/// <summary>
		/// Code-to-name table returned by ExtractConfig; ChangeControl may overwrite entries with
		/// names from the font.
		/// </summary>
		private string[] categoryCount;

		/// <summary>
		/// Allocates the buffers and dictionaries first, because SortProject and SaveImage only
		/// fill the name arrays they create.
		/// </summary>
		internal BookmarkTable() 
		{

			managerMap = new byte[1024];

			containerEnabled = new int[256];
			syncObjectCache = 4;

			lockDisposed = new Dictionary<int, byte[]>();
			queryDisposed = new Dictionary<string, byte[]>();

			sessionList = FunctionSite.logCache;

			SortProject();
			SaveImage();
		}

		/// <summary>
		/// Reads up to 24 bytes from the current position, decodes them as UTF-8 and reports
		/// whether either of two marker strings appears. Reading advances the stream, so a caller
		/// that wants to parse the same stream afterwards has to seek back first.
		/// </summary>
		internal static bool AttachContext(Stream managerMap)
		{
			byte[] bytes = new byte[24];
			int length = managerMap.Read(bytes, 0, bytes.Length);
			string texts = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

			if (texts.IndexOf(ActionDictionary.FindView(44467)) != -1 ||
				texts.IndexOf(ActionDictionary.FindView(44488)) != -1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Fills every one of the 256 slots with one default name, then overrides codes 32–126 and
		/// selected codes from 161 to 251. Codes the code below skips, such as the range 209–224,
		/// keep the default.
		/// </summary>
		private void SortProject()
		{
			categoryCount = new string[256];
			// The default is written to every slot first so no entry is ever null.
			for (int a = 0; a < categoryCount.Length; a++)
			{
				categoryCount[a] = ActionDictionary.FindView(30735);
			}

			categoryCount[32] = ActionDictionary.FindView(30750);
			categoryCount[33] = ActionDictionary.FindView(30761);
			categoryCount[34] = ActionDictionary.FindView(30774);
			categoryCount[35] = ActionDictionary.FindView(30791);
			categoryCount[36] = ActionDictionary.FindView(30812);
			categoryCount[37] = ActionDictionary.FindView(30825);
			categoryCount[38] = ActionDictionary.FindView(30840);
			categoryCount[39] = ActionDictionary.FindView(30859);
			categoryCount[40] = ActionDictionary.FindView(30880);
			categoryCount[41] = ActionDictionary.FindView(30899);
			categoryCount[42] = ActionDictionary.FindView(30920);
			categoryCount[43] = ActionDictionary.FindView(30937);
			categoryCount[44] = ActionDictionary.FindView(30946);
			categoryCount[45] = ActionDictionary.FindView(30957);
			categoryCount[46] = ActionDictionary.FindView(30970);
			categoryCount[47] = ActionDictionary.FindView(30983);
			categoryCount[48] = ActionDictionary.FindView(30994);
			categoryCount[49] = ActionDictionary.FindView(31003);
			categoryCount[50] = ActionDictionary.FindView(31010);
			categoryCount[51] = ActionDictionary.FindView(31017);
			categoryCount[52] = ActionDictionary.FindView(31028);
			categoryCount[53] = ActionDictionary.FindView(31037);
			categoryCount[54] = ActionDictionary.FindView(31046);
			categoryCount[55] = ActionDictionary.FindView(31053);
			categoryCount[56] = ActionDictionary.FindView(31064);
			categoryCount[57] = ActionDictionary.FindView(31075);
			categoryCount[58] = ActionDictionary.FindView(31084);
			categoryCount[59] = ActionDictionary.FindView(31095);
			categoryCount[60] = ActionDictionary.FindView(31114);
			categoryCount[61] = ActionDictionary.FindView(31123);
			categoryCount[62] = ActionDictionary.FindView(31134);
			categoryCount[63] = ActionDictionary.FindView(31149);
			categoryCount[64] = ActionDictionary.FindView(31166);
			categoryCount[65] = ActionDictionary.FindView(31171);
			categoryCount[66] = ActionDictionary.FindView(31174);
			categoryCount[67] = ActionDictionary.FindView(31177);
			categoryCount[68] = ActionDictionary.FindView(31180);
			categoryCount[69] = ActionDictionary.FindView(31183);
			categoryCount[70] = ActionDictionary.FindView(31186);
			categoryCount[71] = ActionDictionary.FindView(31189);
			categoryCount[72] = ActionDictionary.FindView(166);
			categoryCount[73] = ActionDictionary.FindView(31192);
			categoryCount[74] = ActionDictionary.FindView(31195);
			categoryCount[75] = ActionDictionary.FindView(31198);
			categoryCount[76] = ActionDictionary.FindView(31201);
			categoryCount[77] = ActionDictionary.FindView(31204);
			categoryCount[78] = ActionDictionary.FindView(31207);
			categoryCount[79] = ActionDictionary.FindView(31210);
			categoryCount[80] = ActionDictionary.FindView(31213);
			categoryCount[81] = ActionDictionary.FindView(31216);
			categoryCount[82] = ActionDictionary.FindView(31219);
			categoryCount[83] = ActionDictionary.FindView(31222);
			categoryCount[84] = ActionDictionary.FindView(31225);
			categoryCount[85] = ActionDictionary.FindView(31228);
			categoryCount[86] = ActionDictionary.FindView(163);
			categoryCount[87] = ActionDictionary.FindView(31231);
			categoryCount[88] = ActionDictionary.FindView(30680);
			categoryCount[89] = ActionDictionary.FindView(31234);
			categoryCount[90] = ActionDictionary.FindView(31237);
			categoryCount[91] = ActionDictionary.FindView(31240);
			categoryCount[92] = ActionDictionary.FindView(31263);
			categoryCount[93] = ActionDictionary.FindView(31282);
			categoryCount[94] = ActionDictionary.FindView(31307);
			categoryCount[95] = ActionDictionary.FindView(31330);
			categoryCount[96] = ActionDictionary.FindView(31351);
			categoryCount[97] = ActionDictionary.FindView(31370);
			categoryCount[98] = ActionDictionary.FindView(31373);
			categoryCount[99] = ActionDictionary.FindView(30689);
			categoryCount[100] = ActionDictionary.FindView(31376);
			categoryCount[101] = ActionDictionary.FindView(31379);
			categoryCount[102] = ActionDictionary.FindView(31382);
			categoryCount[103] = ActionDictionary.FindView(31385);
			categoryCount[104] = ActionDictionary.FindView(30698);
			categoryCount[105] = ActionDictionary.FindView(31388);
			categoryCount[106] = ActionDictionary.FindView(31391);
			categoryCount[107] = ActionDictionary.FindView(31394);
			categoryCount[108] = ActionDictionary.FindView(30686);
			categoryCount[109] = ActionDictionary.FindView(30683);
			categoryCount[110] = ActionDictionary.FindView(31397);
			categoryCount[111] = ActionDictionary.FindView(31400);
			categoryCount[112] = ActionDictionary.FindView(31403);
			categoryCount[113] = ActionDictionary.FindView(31406);
			categoryCount[114] = ActionDictionary.FindView(31409);
			categoryCount[115] = ActionDictionary.FindView(31412);
			categoryCount[116] = ActionDictionary.FindView(31415);
			categoryCount[117] = ActionDictionary.FindView(31418);
			categoryCount[118] = ActionDictionary.FindView(30692);
			categoryCount[119] = ActionDictionary.FindView(31421);
			categoryCount[120] = ActionDictionary.FindView(31424);
			categoryCount[121] = ActionDictionary.FindView(30695);
			categoryCount[122] = ActionDictionary.FindView(31427);
			categoryCount[123] = ActionDictionary.FindView(31430);
			categoryCount[124] = ActionDictionary.FindView(31449);
			categoryCount[125] = ActionDictionary.FindView(31456);
			categoryCount[126] = ActionDictionary.FindView(31477);

			categoryCount[161] = ActionDictionary.FindView(31498);
			categoryCount[162] = ActionDictionary.FindView(31519);
			categoryCount[163] = ActionDictionary.FindView(31528);
			categoryCount[164] = ActionDictionary.FindView(31545);
			categoryCount[165] = ActionDictionary.FindView(31562);
			categoryCount[166] = ActionDictionary.FindView(31569);
			categoryCount[167] = ActionDictionary.FindView(31582);
			categoryCount[168] = ActionDictionary.FindView(44517);
			categoryCount[169] = ActionDictionary.FindView(31614);
			categoryCount[170] = ActionDictionary.FindView(31637);
			categoryCount[171] = ActionDictionary.FindView(31662);
			categoryCount[172] = ActionDictionary.FindView(31689);
			categoryCount[173] = ActionDictionary.FindView(31716);
			categoryCount[174] = ActionDictionary.FindView(31745);
			categoryCount[175] = ActionDictionary.FindView(31750);

			// 176 not defined
			categoryCount[177] = ActionDictionary.FindView(31755);
			categoryCount[178] = ActionDictionary.FindView(31768);
			categoryCount[179] = ActionDictionary.FindView(31781);
			categoryCount[180] = ActionDictionary.FindView(31800);
			// 181 - missing
			categoryCount[182] = ActionDictionary.FindView(31829);
			categoryCount[183] = ActionDictionary.FindView(31848);
			categoryCount[184] = ActionDictionary.FindView(31861);
			categoryCount[185] = ActionDictionary.FindView(31890);
			categoryCount[186] = ActionDictionary.FindView(31915);
			categoryCount[187] = ActionDictionary.FindView(31942);
			categoryCount[188] = ActionDictionary.FindView(31971);
			categoryCount[189] = ActionDictionary.FindView(31988);
			// 190 - missing
			categoryCount[191] = ActionDictionary.FindView(32011);
			// 192 - missing
			categoryCount[193] = ActionDictionary.FindView(32036);
			categoryCount[194] = ActionDictionary.FindView(32047);
			categoryCount[195] = ActionDictionary.FindView(32058);
			categoryCount[196] = ActionDictionary.FindView(32079);
			categoryCount[197] = ActionDictionary.FindView(32090);
			categoryCount[198] = ActionDictionary.FindView(32103);
			categoryCount[199] = ActionDictionary.FindView(32114);
			categoryCount[200] = ActionDictionary.FindView(32133);
			// 201 - missing
			categoryCount[202] = ActionDictionary.FindView(32150);
			categoryCount[203] = ActionDictionary.FindView(32159);
			// 204 - missing
			categoryCount[205] = ActionDictionary.FindView(32174);
			categoryCount[206] = ActionDictionary.FindView(32199);
			categoryCount[207] = ActionDictionary.FindView(32212);
			categoryCount[208] = ActionDictionary.FindView(32223);
			// 209 .. 224 - missing
			categoryCount[225] = ActionDictionary.FindView(32236);
			// 226 - missing
			categoryCount[227] = ActionDictionary.FindView(32241);
			// 228 .. 231 - missing
			categoryCount[232] = ActionDictionary.FindView(32264);
			categoryCount[233] = ActionDictionary.FindView(32277);
			categoryCount[234] = ActionDictionary.FindView(32290);
			categoryCount[235] = ActionDictionary.FindView(32295);
			// 236..240 - missing
			categoryCount[241] = ActionDictionary.FindView(32320);
			// 242 .. 244 - missing
			categoryCount[245] = ActionDictionary.FindView(32325);
			// 246 .. 247 - missing
			categoryCount[248] = ActionDictionary.FindView(32342);
			categoryCount[249] = ActionDictionary.FindView(32355);
			categoryCount[250] = ActionDictionary.FindView(32368);
			categoryCount[251] = ActionDictionary.FindView(32373);
		}

		/// <summary>
		/// Builds the second table with the same defaults and the same per-code names as
		/// SortProject.
		/// </summary>
		private void SaveImage()
		{
			lastOutput = new string[256];
			for (int a = 0; a < lastOutput.Length; a++)
			{
				lastOutput[a] = ActionDictionary.FindView(30735);
			}

			lastOutput[32] = ActionDictionary.FindView(30750);
			lastOutput[33] = ActionDictionary.FindView(30761);
			lastOutput[34] = ActionDictionary.FindView(30774);
			lastOutput[35] = ActionDictionary.FindView(30791);
			lastOutput[36] = ActionDictionary.FindView(30812);
			lastOutput[37] = ActionDictionary.FindView(30825);
			lastOutput[38] = ActionDictionary.FindView(30840);
			lastOutput[39] = ActionDictionary.FindView(30859);
			lastOutput[40] = ActionDictionary.FindView(30880);
			lastOutput[41] = ActionDictionary.FindView(30899);
			lastOutput[42] = ActionDictionary.FindView(30920);
			lastOutput[43] = ActionDictionary.FindView(30937);
			lastOutput[44] = ActionDictionary.FindView(30946);
			lastOutput[45] = ActionDictionary.FindView(30957);
			lastOutput[46] = ActionDictionary.FindView(30970);
			lastOutput[47] = ActionDictionary.FindView(30983);
			lastOutput[48] = ActionDictionary.FindView(30994);
			lastOutput[49] = ActionDictionary.FindView(31003);
			lastOutput[50] = ActionDictionary.FindView(31010);
			lastOutput[51] = ActionDictionary.FindView(31017);
			lastOutput[52] = ActionDictionary.FindView(31028);
			lastOutput[53] = ActionDictionary.FindView(31037);
			lastOutput[54] = ActionDictionary.FindView(31046);
			lastOutput[55] = ActionDictionary.FindView(31053);
			lastOutput[56] = ActionDictionary.FindView(31064);
			lastOutput[57] = ActionDictionary.FindView(31075);
			lastOutput[58] = ActionDictionary.FindView(31084);
			lastOutput[59] = ActionDictionary.FindView(31095);
			lastOutput[60] = ActionDictionary.FindView(31114);
			lastOutput[61] = ActionDictionary.FindView(31123);
			lastOutput[62] = ActionDictionary.FindView(31134);
			lastOutput[63] = ActionDictionary.FindView(31149);
			lastOutput[64] = ActionDictionary.FindView(31166);
			lastOutput[65] = ActionDictionary.FindView(31171);
			lastOutput[66] = ActionDictionary.FindView(31174);
			lastOutput[67] = ActionDictionary.FindView(31177);
			lastOutput[68] = ActionDictionary.FindView(31180);
			lastOutput[69] = ActionDictionary.FindView(31183);
			lastOutput[70] = ActionDictionary.FindView(31186);
			lastOutput[71] = ActionDictionary.FindView(31189);
			lastOutput[72] = ActionDictionary.FindView(166);
			lastOutput[73] = ActionDictionary.FindView(31192);
			lastOutput[74] = ActionDictionary.FindView(31195);
			lastOutput[75] = ActionDictionary.FindView(31198);
			lastOutput[76] = ActionDictionary.FindView(31201);
			lastOutput[77] = ActionDictionary.FindView(31204);
			lastOutput[78] = ActionDictionary.FindView(31207);
			lastOutput[79] = ActionDictionary.FindView(31210);
			lastOutput[80] = ActionDictionary.FindView(31213);
			lastOutput[81] = ActionDictionary.FindView(31216);
			lastOutput[82] = ActionDictionary.FindView(31219);
			lastOutput[83] = ActionDictionary.FindView(31222);
			lastOutput[84] = ActionDictionary.FindView(31225);
			lastOutput[85] = ActionDictionary.FindView(31228);
			lastOutput[86] = ActionDictionary.FindView(163);
			lastOutput[87] = ActionDictionary.FindView(31231);
			lastOutput[88] = ActionDictionary.FindView(30680);
			lastOutput[89] = ActionDictionary.FindView(31234);
			lastOutput[90] = ActionDictionary.FindView(31237);
			lastOutput[91] = ActionDictionary.FindView(31240);
			lastOutput[92] = ActionDictionary.FindView(31263);
			lastOutput[93] = ActionDictionary.FindView(31282);
			lastOutput[94] = ActionDictionary.FindView(31307);
			lastOutput[95] = ActionDictionary.FindView(31330);
			lastOutput[96] = ActionDictionary.FindView(31351);
			lastOutput[97] = ActionDictionary.FindView(31370);
			lastOutput[98] = ActionDictionary.FindView(31373);
			lastOutput[99] = ActionDictionary.FindView(30689);
			lastOutput[100] = ActionDictionary.FindView(31376);
			lastOutput[101] = ActionDictionary.FindView(31379);
			lastOutput[102] = ActionDictionary.FindView(31382);
			lastOutput[103] = ActionDictionary.FindView(31385);
			lastOutput[104] = ActionDictionary.FindView(30698);
			lastOutput[105] = ActionDictionary.FindView(31388);
			lastOutput[106] = ActionDictionary.FindView(31391);
			lastOutput[107] = ActionDictionary.FindView(31394);
			lastOutput[108] = ActionDictionary.FindView(30686);
			lastOutput[109] = ActionDictionary.FindView(30683);
			lastOutput[110] = ActionDictionary.FindView(31397);
			lastOutput[111] = ActionDictionary.FindView(31400);
			lastOutput[112] = ActionDictionary.FindView(31403);
			lastOutput[113] = ActionDictionary.FindView(31406);
			lastOutput[114] = ActionDictionary.FindView(31409);
			lastOutput[115] = ActionDictionary.FindView(31412);
			lastOutput[116] = ActionDictionary.FindView(31415);
			lastOutput[117] = ActionDictionary.FindView(31418);
			lastOutput[118] = ActionDictionary.FindView(30692);
			lastOutput[119] = ActionDictionary.FindView(31421);
			lastOutput[120] = ActionDictionary.FindView(31424);
			lastOutput[121] = ActionDictionary.FindView(30695);
			lastOutput[122] = ActionDictionary.FindView(31427);
			lastOutput[123] = ActionDictionary.FindView(31430);
			lastOutput[124] = ActionDictionary.FindView(31449);
			lastOutput[125] = ActionDictionary.FindView(31456);
			lastOutput[126] = ActionDictionary.FindView(31477);

			lastOutput[161] = ActionDictionary.FindView(31498);
			lastOutput[162] = ActionDictionary.FindView(31519);
			lastOutput[163] = ActionDictionary.FindView(31528);
			lastOutput[164] = ActionDictionary.FindView(31545);
			lastOutput[165] = ActionDictionary.FindView(31562);
			lastOutput[166] = ActionDictionary.FindView(31569);
			lastOutput[167] = ActionDictionary.FindView(31582);
			lastOutput[168] = ActionDictionary.FindView(44517);
			lastOutput[169] = ActionDictionary.FindView(31614);
			lastOutput[170] = ActionDictionary.FindView(31637);
			lastOutput[171] = ActionDictionary.FindView(31662);
			lastOutput[172] = ActionDictionary.FindView(31689);
			lastOutput[173] = ActionDictionary.FindView(31716);
			lastOutput[174] = ActionDictionary.FindView(31745);
			lastOutput[175] = ActionDictionary.FindView(31750);

			// 176 not defined
			lastOutput[177] = ActionDictionary.FindView(31755);
			lastOutput[178] = ActionDictionary.FindView(31768);
			lastOutput[179] = ActionDictionary.FindView(31781);
			lastOutput[180] = ActionDictionary.FindView(31800);
			// 181 - missing
			lastOutput[182] = ActionDictionary.FindView(31829);
			lastOutput[183] = ActionDictionary.FindView(31848);
			lastOutput[184] = ActionDictionary.FindView(31861);
			lastOutput[185] = ActionDictionary.FindView(31890);
			lastOutput[186] = ActionDictionary.FindView(31915);
			lastOutput[187] = ActionDictionary.FindView(31942);
			lastOutput[188] = ActionDictionary.FindView(31971);
			lastOutput[189] = ActionDictionary.FindView(31988);
			// 190 - missing
			lastOutput[191] = ActionDictionary.FindView(32011);
			// 192 - missing
			lastOutput[193] = ActionDictionary.FindView(32036);
			lastOutput[194] = ActionDictionary.FindView(32047);
			lastOutput[195] = ActionDictionary.FindView(32058);
			lastOutput[196] = ActionDictionary.FindView(32079);
			lastOutput[197] = ActionDictionary.FindView(32090);
			lastOutput[198] = ActionDictionary.FindView(32103);
			lastOutput[199] = ActionDictionary.FindView(32114);
			lastOutput[200] = ActionDictionary.FindView(32133);
			// 201 - missing
			lastOutput[202] = ActionDictionary.FindView(32150);
			lastOutput[203] = ActionDictionary.FindView(32159);
			// 204 - missing
			lastOutput[205] = ActionDictionary.FindView(32174);
			lastOutput[206] = ActionDictionary.FindView(32199);
			lastOutput[207] = ActionDictionary.FindView(32212);
			lastOutput[208] = ActionDictionary.FindView(32223);
			// 209 .. 224 - missing
			lastOutput[225] = ActionDictionary.FindView(32236);
			// 226 - missing
			lastOutput[227] = ActionDictionary.FindView(32241);
			// 228 .. 231 - missing
			lastOutput[232] = ActionDictionary.FindView(32264);
			lastOutput[233] = ActionDictionary.FindView(32277);
			lastOutput[234] = ActionDictionary.FindView(32290);
			lastOutput[235] = ActionDictionary.FindView(32295);
			// 236..240 - missing
			lastOutput[241] = ActionDictionary.FindView(32320);
			// 242 .. 244 - missing
			lastOutput[245] = ActionDictionary.FindView(32325);
			// 246 .. 247 - missing
			lastOutput[248] = ActionDictionary.FindView(32342);
			lastOutput[249] = ActionDictionary.FindView(32355);
			lastOutput[250] = ActionDictionary.FindView(32368);
			lastOutput[251] = ActionDictionary.FindView(32373);
		}

		/// <summary>
		/// Returns the live array rather than a copy, so entries changed by ChangeControl are
		/// visible through it.
		/// </summary>
		internal override string[] ExtractConfig
		{
			get
			{
				return categoryCount;
			}
		}

		/// <summary>
		/// Returns its argument unchanged, so a character code and the value this method yields are
		/// the same number.
		/// </summary>
		internal override int ProcessContext(int managerMap)
		{
			return managerMap;
		}

		/// <summary>
		/// Delegates to a ControlSet built around this instance and passes only the integer
		/// argument on.
		/// </summary>
		protected override GlyphDefinition FreeConnection(int managerMap, double logCache)
		{
			ControlSet fontGlyph = new ControlSet(this);
			return fontGlyph.ChangeTextFile(managerMap);
		}

		/// <summary>
		/// Linear search of the inherited rootLock array for the first entry equal to the name.
		/// </summary>
		internal override int SplitSelection(string managerMap)
		{
			int charcode = 0;
			for (int a = 0; a < rootLock.Length; a++)
			{
				if (rootLock[a] == managerMap)
				{
					charcode = a;
					break;
				}
			}

			// Returns 0 when no entry matches, so a missing name cannot be told apart from a name
			// at index 0.
			return charcode;
		}

		/// <summary>
		/// Maps a code to a name through rootLock and then looks up the named block. It returns
		/// null when the code is outside 0–255, the slot is null, or no block has that name.
		/// </summary>
		internal byte[] BatchBuildDockingPane(int managerMap)
		{
			byte[] output = null;

			if (managerMap >= 0 && managerMap < 256)
			{
				string name = rootLock[managerMap];
				if (name != null)
				{
					// TryGetValue leaves output null on a miss, so the result flag is not needed.
					bool flg = queryDisposed.TryGetValue(name, out output);
				}
			}

			return output;
		}

		/// <summary>
		/// Same lookup as BatchBuildDockingPane, but the code goes through lastOutput instead of
		/// rootLock.
		/// </summary>
		internal byte[] CopyStream(int managerMap)
		{
			byte[] output = null;

			if (managerMap >= 0 && managerMap < 256)
			{
				string name = lastOutput[managerMap];
				if (name != null)
				{
					bool flg = queryDisposed.TryGetValue(name, out output);
				}
			}

			return output;
		}

		/// <summary>
		/// Returns the numbered block stored by OpenServer, or null when that number was never
		/// read.
		/// </summary>
		internal byte[] LoadActivity(int managerMap) 
		{
			byte[] charStringBytes = null;

			lockDisposed.TryGetValue(managerMap, out charStringBytes);

			return charStringBytes;
		}

		/// <summary>
		/// Order matters here. The cleartext is read up to the marker, the leading whitespace of
		/// the remainder is skipped, and the rest is decrypted. Then SplitClient sets the drop
		/// count before HideImage and ExtractProcess use it.
		/// </summary>
		internal void EnableStore(Stream managerMap) 
		{
			byte[] bytes = new byte[16384];
			// The cleartext stops at the end of the stream, at 16384 bytes, or at the marker that
			// UncheckImage recognises.
			int length     = UncheckImage(managerMap, bytes);

			byte[] fontDataBytes = new byte[256000];
			// At most 256000 bytes of the rest of the stream are kept; anything beyond that is not
			// read.
			int fontDataBytesLength  = BuildPlugin(managerMap, fontDataBytes);

			int offset = 0;
			// A 0x80 byte followed by segment type 1 or 2 is a six-byte PFB segment header
			// (marker, type, four-byte length), so it is skipped before decryption.
			if (fontDataBytes[0] == (byte)(128))
			{
				if (fontDataBytes[1] == 1 || fontDataBytes[1] == 2)
				{
					offset = 6;
				}
			}

			// Decrypts with the Type 1 key 55665 and drops the first four plaintext bytes. For
			// example, 1000 stored bytes with no segment header give a 996-byte result.
			fontDataBytes = DisconnectDisk(fontDataBytes, offset, fontDataBytesLength, 55665, 4);
			fontDataBytesLength = fontDataBytes.Length;

			ChangeControl(bytes, length);
			SplitClient(fontDataBytes, fontDataBytesLength);
			HideImage(fontDataBytes, fontDataBytesLength);
			ExtractProcess(fontDataBytes, fontDataBytesLength);

			// NavigateForm counts named blocks only, and only after ExtractProcess has filled
			// them.
			NavigateForm = queryDisposed.Count;

			// Otherwise the value is 1/M11 rounded: a matrix with M11 = 0.001 gives 1000 + 0.5,
			// which truncates to 1000.
			if ((object)managerDisposed == null)
				currentUserData = 1000;
			else
				currentUserData = (ushort)(1.0d / (double)managerDisposed.M11 + 0.5);

			// A single record with platform 3 and encoding 1 is published, marked as a Symbol
			// encoding, and also assigned to outputAvailable.
			windowInstance = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = (ushort)3;
			record.EncodingID = (ushort)1;
			record.Encoding = PdfFontEncoding.Symbol;
			windowInstance[0] = record;
			outputAvailable = record;
		}

		/// <summary>
		/// Copies bytes into the buffer one at a time and returns how many were kept before the
		/// stop.
		/// </summary>
		private int UncheckImage(Stream managerMap, byte[] logCache) 
		{
			int logHideEvent = 0;

			do
			{
				// The buffer size limits the cleartext; a stream without the marker stops here or
				// at end of stream.
				if (logHideEvent >= logCache.Length)
				{
					break;
				}

				int value = managerMap.ReadByte();
				if (value == -1)
				{
					break;
				}

				logCache[logHideEvent] = (byte)value;

				// The backward comparison only runs when the byte just read is 99, the value this
				// code treats as the last character of the marker.
				if (logCache[logHideEvent] == 99)
				{
					string test = ActionDictionary.FindView(44536);
					int counter = 4;
					int index   = logHideEvent;

					bool found = true;

					// Compares the five bytes ending at the current one against the first five
					// characters of the marker, moving backwards from both ends.
					while (index >= 0 && counter >= 0)
					{
						if (logCache[index] != test[counter])
						{
							found = false;
							break;
						}

						index--;
						counter--;
					}

					// A comparison cut short at the start of the buffer with characters still left
					// over is not counted as a match.
					if (counter > 0)
						found = false;

					if (found)
					{
						// Breaking before the increment means the returned count excludes the
						// final marker byte: a marker whose last byte sits at index 14 returns 14.
						break;
					}
				}

				logHideEvent++;
			}
			while (true);

			return logHideEvent;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then fills the buffer with the remaining bytes and returns the
		/// count that Read reports.
		/// </summary>
		private int BuildPlugin(Stream managerMap, byte[] logCache)
		{
			int currentByte;

			do
			{
				currentByte = managerMap.ReadByte();
			}
			while (currentByte == ' ' || currentByte == '\n' || currentByte == '\r');

			// Steps back one byte so the first non-whitespace byte is read again; this needs a
			// seekable stream.
			managerMap.Position = managerMap.Position - 1;

			int restStreamLength = (int)(managerMap.Length - managerMap.Position);

			// Read may return fewer bytes than requested, and the returned count is what the
			// caller uses as the data length.
			return managerMap.Read(logCache, 0, Math.Min(restStreamLength, logCache.Length));
		}

		/// <summary>
		/// Clamps the start and length to the array, then either decrypts with the Type 1 scheme or
		/// copies the bytes as they are. The key is the fourth argument and the number of plaintext
		/// bytes to drop is the fifth.
		/// </summary>
		private byte[] DisconnectDisk(byte[] managerMap, int logCache, int optionsSet, int versionHeader, int logPosition) 
		{
			byte[] output = null;

			if (logCache > managerMap.Length)
				logCache = managerMap.Length;
			if (optionsSet > managerMap.Length - logCache)
				optionsSet = managerMap.Length - logCache;
			if (optionsSet < 0)
				optionsSet = 0;

			if (logPosition >= 0)
			{
				// Output length is the clamped length minus the drop count, never negative: 20
				// bytes with a drop of 4 give 16.
				output = new byte[Math.Max(0, optionsSet - logPosition)];
				const int c1 = 52845;
				const int c2 = 22719;

				long r = versionHeader;

				// Every input byte updates the key, including the dropped ones, so dropping bytes
				// does not change later plaintext.
				for (int index = logCache; index < logCache + optionsSet; index++) 
				{
					if (index - logCache >= logPosition)
						output[index - logCache - logPosition] = (byte)(managerMap[index] ^ (r >> 8));

					r = (managerMap[index] + r) * c1 + c2;
				}
			}
			else
			{
				// With a negative drop count the bytes are copied unchanged.
				output = new byte[optionsSet];
				Buffer.BlockCopy(managerMap, logCache, output, 0, optionsSet);
			}

			return output;
		}


		/// <summary>
		/// Right-to-left search with a bad-character skip table over the whole array. It returns
		/// the index where the pattern starts, or -1 when it is not found.
		/// </summary>
		private int RegisterDockingPane(byte[] managerMap, int logCache, int optionsSet, string versionHeader)
		{
			int h;

			int logHideAll = 0;
			for (; logHideAll < 256; logHideAll++) 
			{
				// A byte absent from the pattern lets the search jump a whole pattern length.
				this.containerEnabled[logHideAll] = versionHeader.Length;
			}

			logHideAll = 1;
			while (logHideAll <= versionHeader.Length) 
			{
				// Each pattern character maps to its distance from the pattern end, and a later
				// occurrence overwrites an earlier one, so the last occurrence wins.
				this.containerEnabled[versionHeader[logHideAll - 1]] = versionHeader.Length - logHideAll;
				logHideAll++;
			}

			// count
			int s = versionHeader.Length;
			int m = managerMap.Length;

			h = s;
			logHideAll = h;

			do 
			{
				if (managerMap[h - 1] == versionHeader[logHideAll - 1])
				{
					h--;
					logHideAll--;
				}
				else
				{
					// Taking the larger of the table value and the mismatch distance keeps every
					// shift at least one byte, even when the table value is 0.
					if (s - logHideAll + 1 > this.containerEnabled[managerMap[h - 1]])
					{
						h += s - logHideAll + 1;
					}
					else
					{
						h += this.containerEnabled[managerMap[h - 1]];
					}

					// After a shift, comparison restarts from the last pattern character.
					logHideAll = s;
				}
			}
			while (logHideAll >= 1 && h <= m);

			// When the whole pattern has matched, h has been decremented down to the start index
			// of the match.
			if (h >= m)
			{
				return -1;
			}

			return h;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies one token into the buffer until whitespace, the
		/// limit or the buffer size stops it. It returns the position after the token and reports
		/// the token length through logPosition.
		/// </summary>
		private int CloseProject(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, out int logPosition) 
		{
			int i;

			for ( ; logCache < optionsSet; logCache++) 
			{
				if (managerMap[logCache] != 0x20 && managerMap[logCache] != 0x0D && managerMap[logCache] != 0x0A)
				{
					break;
				}
			}

			// Bytes past the returned length keep whatever an earlier token left there, so callers
			// must use only the reported length.
			for (i = 0; logCache < optionsSet && i < versionHeader.Length; i++, logCache++) 
			{
				if (managerMap[logCache] == 0x20 || managerMap[logCache] == 0x0D || managerMap[logCache] == 0x0A)
				{
					break;
				}

				versionHeader[i] = managerMap[logCache];
			}

			logPosition = i;
			return logCache;
		}

		/// <summary>
		/// Reads a token like CloseProject and converts it to an integer, returning the position
		/// after it.
		/// </summary>
		private int OrderStream(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, out int logPosition)
		{
			int i;

			// skip all white characters
			for (; logCache < optionsSet; logCache++) 
			{
				if (managerMap[logCache] != 0x20 && managerMap[logCache] != 0x0D && managerMap[logCache] != 0x0A)
				{
					break;
				}
			}

			for (i = 0; logCache < optionsSet && i < versionHeader.Length; i++, logCache++) 
			{
				if (managerMap[logCache] == 0x20 || managerMap[logCache] == 0x0D || managerMap[logCache] == 0x0A)
				{
					break;
				}

				versionHeader[i] = managerMap[logCache];
			}

			logPosition = 0;
			// Starts at the last digit and works towards the first: for "127", 7·1 + 2·10 + 1·100
			// = 127. An empty token gives 0.
			i --;

			int mult = 1;

			for ( ; i >= 0; i--)
			{
				// Each byte minus '0' is taken as its digit value, with no sign handling and no
				// check that the byte is a digit.
				logPosition += (versionHeader[i] - 0x30) * mult;
				mult *= 10;
			}

			return logCache;
		}

		/// <summary>
		/// Reads a bracketed list of numbers such as "[0.001 0 0 0.001 0 0]" into an array,
		/// stopping at the token that ends with the closing character.
		/// </summary>
		private double[] ListConnection(byte[] managerMap, int logCache, int optionsSet, char versionHeader, char logPosition) 
		{

			List<double> logProcessImage = new List<double>();

			int textLength = 0;
			double parsedValue = 0.0;
			bool terminate = false;

			for (; logCache < optionsSet && (managerMap[logCache] == ' ' || managerMap[logCache] == '\r' || managerMap[logCache] == '\n'); logCache++);

			if (logCache < optionsSet)
			{
				// Only an opening character right at the start is skipped, so "[1" becomes the
				// token "1".
				if (managerMap[logCache] == versionHeader)
				{
					logCache++;
				}

				do 
				{
					logCache = CloseProject(managerMap, logCache, optionsSet, this.managerMap, out textLength);
					// A token that ends at the limit is dropped, and so is an empty token, so the
					// list can come back shorter than expected.
					if (textLength == 0 || logCache >= optionsSet)
					{
						break;
					}

					// A closing character stuck to a number, as in "0]", is stripped and that
					// number becomes the last value. A lone "]" token ends the list without adding
					// anything.
					if (this.managerMap[textLength - 1] == logPosition)
					{
						textLength--;
						if (textLength == 0) 
						{
							break;
						}
						terminate = true;
					}

					// TryParse sets the value to 0 on failure, so an unreadable token adds 0
					// instead of being skipped.
					bool terminated = double.TryParse(Encoding.UTF8.GetString(this.managerMap, 0, textLength), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue);

					logProcessImage.Add(parsedValue);
				} 
				while (!terminate);
			}

			return logProcessImage.ToArray();
		}

		/// <summary>
		/// True only when the first logCache buffer bytes equal the string exactly, compared
		/// character by character against the bytes.
		/// </summary>
		private bool DisableNetwork(byte[] managerMap, int logCache, string optionsSet)
		{
			if (logCache != optionsSet.Length) 
			{
				return false;
			}

			for (int index = 0; index < logCache; index++)
			{
				if (managerMap[index] != optionsSet[index]) 
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads three settings from the cleartext: a six-number matrix, a four-number box, and
		/// either a fixed encoding word or a list of code–name pairs.
		/// </summary>
		private void ChangeControl(byte[] managerMap, int logCache)
		{
			int textLength = 0; 
			int logHideGroup = 0;

			int formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44547));
			if (formPosition != -1) 
			{
				double[] itemImage = ListConnection(managerMap, 
					formPosition + ActionDictionary.FindView(44547).Length, logCache, '[', ']');

				// Fewer than six numbers leave the default matrix in place.
				if (itemImage.Length >= 6)
					managerDisposed = new PdfMatrix(itemImage[0], itemImage[1], itemImage[2], itemImage[3],
						itemImage[4], itemImage[5]);
			}

			formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44570));
			if (formPosition != -1) 
			{
				double[] renderControl = ListConnection(managerMap, 
					formPosition + ActionDictionary.FindView(44570).Length, logCache, '[', ']');

				// Fewer than four numbers leave namesHandle unchanged.
				if (renderControl.Length >= 4)
					namesHandle = new BoundingBox(renderControl[0], renderControl[1], renderControl[2], renderControl[3]);
			}

			formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44589));
			if (formPosition != -1) 
			{

				logHideGroup = CloseProject(managerMap, formPosition + ActionDictionary.FindView(44589).Length, 
					logCache, this.managerMap, out textLength);

				int state = -1;
				int n = 0;
				// A match on the fixed word leaves both name tables at their defaults.
				childOutput = DisableNetwork(this.managerMap, textLength, ActionDictionary.FindView(44608));

				if (childOutput == false)
				{

					int count;
					bool tmp = int.TryParse(Encoding.UTF8.GetString(this.managerMap, 0, textLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count);
					// The count is only tested for being positive; the loop that follows is ended
					// by a closing token or the data limit, not by the count.
					if (count > 0)
					{
						string objectPosition;
						do
						{
							logHideGroup = CloseProject(managerMap, logHideGroup, logCache, this.managerMap, out textLength);
							if (textLength == 0 || logHideGroup >= logCache)
							{
								break;
							}

							// The marker token is checked first in every round, so it always
							// restarts a pair, whatever the current state.
							if (DisableNetwork(this.managerMap, textLength, ActionDictionary.FindView(44641)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								// If the number fails to parse, the state stays 1 and the next
								// token is tried as the number.
								if (int.TryParse(Encoding.UTF8.GetString(this.managerMap, 0, textLength), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
									state = 2;
							}
							else if (state == 2)
							{
								objectPosition = Encoding.UTF8.GetString(this.managerMap, 0, textLength);
								// Names are stored only for codes inside both tables. Substring(1)
								// removes the name's first character, so "/A" is stored as "A".
								if (n >= 0 && n < categoryCount.Length && n < lastOutput.Length)
								{
									categoryCount[n] = objectPosition.Substring(1);
									lastOutput[n] = objectPosition.Substring(1);
								}
								state = -1; // have value
							}
							else if (DisableNetwork(this.managerMap, textLength, ActionDictionary.FindView(44648)))
							{
								break;
							}

						}
						while (true);
					}
				}
			}
		}

		/// <summary>
		/// Finds its key in the decrypted data and reads the token that follows as the drop count
		/// for later blocks.
		/// </summary>
		private void SplitClient(byte[] managerMap, int logCache)
		{
			int formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44665));

			if (formPosition == -1)
				return;

			// Skips a fixed six bytes from where the key starts, not the key's length, before
			// reading the number.
			formPosition += 6;

			int textLength = 0;

			int logHideValues = CloseProject(managerMap, formPosition, logCache, this.managerMap, out textLength);
			if (textLength > 0)
			{
				// int.TryParse sets the count to 0 when the token is not an integer, and then no
				// bytes are dropped from later blocks.
				bool tmp = int.TryParse(Encoding.UTF8.GetString(this.managerMap, 0, textLength), NumberStyles.Float, CultureInfo.InvariantCulture, out syncObjectCache);
			}
		}

		/// <summary>
		/// Finds the numbered-block section, reads how many entries it has, moves to the first
		/// entry marker and reads that many entries.
		/// </summary>
		private void HideImage(byte[] managerMap, int logCache)
		{
			int formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44678));

			if (formPosition == -1)
				return;

			formPosition += 6;

			int textLength = 0;

			// textLength is reused here as the entry count parsed from the token after the key.
			formPosition = OrderStream(managerMap, formPosition, logCache, this.managerMap, out textLength);

			int componentPosition = 0;
			bool processed = false;

			do 
			{
				formPosition = CloseProject(managerMap, formPosition, logCache, this.managerMap, out componentPosition);
				if (componentPosition == 0 || formPosition >= logCache)
				{
					break;
				}

				processed = DisableNetwork(this.managerMap, componentPosition, ActionDictionary.FindView(44641));
			}
			while (!processed);

			if (processed)
			{
				// OpenServer reads and checks the entry marker itself, so the position is moved
				// back three bytes to read that marker again.
				formPosition -= 3;

				for (int a = 0; a < textLength; a++)
				{
					OpenServer(managerMap, logCache, ref formPosition);
				}
			}
		}


		/// <summary>
		/// Reads one entry made of a marker, a number, a byte length, one more token and a space,
		/// followed by that many encrypted bytes. The entry is decrypted and stored under its
		/// number.
		/// </summary>
		private void OpenServer(byte[] managerMap, int logCache, ref int optionsSet) 
		{
			int textLength = 0;
			int logHideSetBuilder = 0;

			optionsSet = CloseProject(managerMap, optionsSet, logCache, this.managerMap, out textLength);
			if (textLength == 0 || optionsSet >= logCache)
			{
				return;
			}

			// Any other token ends this entry without moving back, so later calls continue from
			// after that token.
			if (!DisableNetwork(this.managerMap, textLength, ActionDictionary.FindView(44641)))
			{
				return;
			}

			optionsSet = OrderStream(managerMap, optionsSet, logCache, this.managerMap, out logHideSetBuilder);

			if (logHideSetBuilder >= 0)
			{
				int dataSize = 0;
				optionsSet = OrderStream(managerMap, optionsSet, logCache, this.managerMap, out dataSize);

				if (dataSize > 0)
				{
					// The token between the length and the data is read only to move past it.
					optionsSet = CloseProject(managerMap, optionsSet, logCache, this.managerMap, out textLength);

					// The data starts exactly one byte after that token, so only that one byte is
					// skipped.
					optionsSet++; // single whitespace
					// Blocks use key 4330 and drop syncObjectCache leading bytes: a 20-byte block
					// with a drop of 4 stores 16 bytes.
					byte[] charStringBytes = DisconnectDisk(managerMap, optionsSet, dataSize, 4330, syncObjectCache);

					lockDisposed[logHideSetBuilder] = charStringBytes;

					optionsSet += dataSize;
					// Moves to the end of the line so the next entry's marker is read as a fresh
					// token.
					while (optionsSet < logCache && managerMap[optionsSet] != 0x0A && managerMap[optionsSet] != 0x0D)
					{
						optionsSet++;
					}
				}
			}
		}

		/// <summary>
		/// Finds the named-block section, reads its entry count and reads that many named entries,
		/// starting at the first '/'.
		/// </summary>
		private void ExtractProcess(byte[] managerMap, int logCache)
		{
			int formPosition = RegisterDockingPane(managerMap, 0, logCache, ActionDictionary.FindView(44691));

			if (formPosition == -1)
				return;

			// Skips a fixed twelve bytes from where the key starts before reading the count.
			formPosition += 12;

			int textLength = 0;

			formPosition = OrderStream(managerMap, formPosition, logCache, this.managerMap, out textLength);

			// find slash
			for (; formPosition < logCache && managerMap[formPosition] != '/'; formPosition++) ;

			for (int a = 0; a < textLength; a++)
			{
				DetachBuilder(managerMap, logCache, ref formPosition);
			}
		}

		/// <summary>
		/// Reads one named entry: a name beginning with '/', a byte length, one token, a single
		/// space, then the encrypted bytes. The result is stored under the name without its slash.
		/// </summary>
		private void DetachBuilder(byte[] managerMap, int logCache, ref int optionsSet) 
		{

			// If the position is not at a '/', the call returns without moving, so the remaining
			// calls from ExtractProcess return the same way.
			if (optionsSet >= managerMap.Length || managerMap[optionsSet] != '/')
			{
				return;
			}

			int textLength = 0;
			optionsSet = CloseProject(managerMap, optionsSet, logCache, this.managerMap, out textLength);
			string itemKey = Encoding.UTF8.GetString(this.managerMap, 0, textLength);
			itemKey = itemKey.Substring(1);

			int dataSize = 0;
			optionsSet = OrderStream(managerMap, optionsSet, logCache, this.managerMap, out dataSize);
			// A negative length stops the entry after the name and length have been read, and
			// nothing is stored.
			if (dataSize < 0)
			{
				return;
			}

			optionsSet = CloseProject(managerMap, optionsSet, logCache, this.managerMap, out textLength);

			optionsSet++; // single whitespace
			// Uses the same key and drop count as the numbered blocks in OpenServer.
			byte[] charStringBytes = DisconnectDisk(managerMap, optionsSet, dataSize, 4330, syncObjectCache);
			queryDisposed[itemKey] = charStringBytes;

			optionsSet += dataSize;

			// The token after the data is read only to move past it, and the whitespace after it
			// is skipped so the next call starts on '/'.
			optionsSet = CloseProject(managerMap, optionsSet, logCache, this.managerMap, out textLength);
			while (optionsSet < logCache && (managerMap[optionsSet] == 0x20 || managerMap[optionsSet] == '\r' || managerMap[optionsSet] == '\n'))
				optionsSet++;
		}
	}
}
