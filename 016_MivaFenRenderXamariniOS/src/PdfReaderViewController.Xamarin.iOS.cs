/*
 * Loads a font program from a stream made of a plain-text header followed by an enciphered body,
 * and hands the decoded per-glyph data to the rendering code. ExitClient drives the load:
 * ResolvePath copies the header up to a marker keyword, LoadStream reads the rest, and
 * DeployConfig deciphers it. UnregisterMethod, OpenClient, CloseDomain and FreeStream then pick
 * values and data blocks out of the two buffers. They share a keyword search (FormatFunction), a
 * whitespace tokenizer (ExitMenu, LoadXmlFile) and one scratch token buffer. Results land in
 * fields: a matrix, a bounding box, two 256-entry code-to-name tables, a count of bytes to drop,
 * and dictionaries of deciphered blocks keyed by number or by name, which ConnectView,
 * NavigateTreeNode and ToggleBookmark read once ExitClient has run (before that they return null).
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System;
	using System.Text;
	using System.Globalization;
	using System.Collections.Generic;
	using System.IO;

	using Foundation;
	using UIKit;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics;

	/// <summary>
	/// Subclass of TreeNodeType that fills members it does not declare itself (nameHandle,
	/// ToggleEditor, timerInstance, rootData, colorEnabled) from the parsed stream; lookups are
	/// meaningful only after ExitClient.
	/// </summary>
	internal class DeviceOptions : TreeNodeType
	{
		/// <summary>
		/// Set by UnregisterMethod when the token after its third keyword equals a fixed keyword;
		/// in that case the code-to-name tables keep their defaults and SortProject reports true.
		/// </summary>
		private bool childUrl = false;

		/// <summary>
		/// Replaced by UnregisterMethod only when at least six numbers follow its keyword;
		/// ExitClient derives timerInstance from its M11.
		/// </summary>
		private PdfMatrix queryCount = new PdfMatrix();

		private const char ArrayStartDelimeter = '[';

		private const char ArrayEndDelimeter = ']';

		/// <summary>
		/// Scratch buffer for one token, shared by every parsing helper: each ExitMenu or
		/// LoadXmlFile call overwrites it, so a token must be compared, parsed or decoded before
		/// the next call, and token bytes past 1024 are dropped. Methods reach it as
		/// this.keywordsAvailable because their parameters reuse the name.
		/// </summary>
		private byte[] keywordsAvailable = new byte[1024];

		/// <summary>
		/// Code-to-name table for codes 0-255, exposed through SplitPage; ChangeFunction fills the
		/// defaults and UnregisterMethod may overwrite entries.
		/// </summary>
		private string[] handlerSet;

		/// <summary>
		/// Second code-to-name table with the same defaults, read by NavigateTreeNode;
		/// UnregisterMethod writes the same names into both tables.
		/// </summary>
		private string[] userDataCount;

		/// <summary>
		/// Number of leading deciphered bytes dropped from every data block. It defaults to 4 and
		/// OpenClient may replace it, so OpenClient must run before CloseDomain and FreeStream.
		/// </summary>
		private int categoryList = 4;

		/// <summary>
		/// Shift table for FormatFunction, indexed by byte value and rebuilt on every call.
		/// </summary>
		private int[] containerCollection = new int[256];

		/// <summary>
		/// Deciphered blocks keyed by the numeric id read in AttachSelection; read back by
		/// ToggleBookmark.
		/// </summary>
		private Dictionary<int, byte[]> containerHeader = new Dictionary<int, byte[]>();

		/// <summary>
		/// Deciphered blocks keyed by the name read in UncheckFile; read by ConnectView and
		/// NavigateTreeNode, and its entry count becomes ToggleEditor.
		/// </summary>
		private Dictionary<string, byte[]> variableEnabled = new Dictionary<string, byte[]>();

		/// <summary>
		/// Holds the single encoding record created by ExitClient; null until then.
		/// </summary>
		private OtfEncodingRecordTable[] parentFont;

		/// <summary>
		/// Builds both code-to-name tables with their defaults; nothing is parsed until ExitClient
		/// is called.
		/// </summary>
		internal DeviceOptions()
		{
			nameHandle = BitmapAttribute.lastUserData;

			ChangeFunction();
			TestSolution();
		}

		/// <summary>
		/// True only when UnregisterMethod matched the fixed keyword; false before ExitClient.
		/// </summary>
		internal bool SortProject
		{
			get { return childUrl; }
		}

		/// <summary>
		/// Returns the live array, so callers see overrides applied by UnregisterMethod, and
		/// changes a caller makes alter this object's table.
		/// </summary>
		internal override string[] SplitPage
		{
			get { return handlerSet; }
		}

		internal override OtfEncodingRecordTable[] ChangePane
		{
			get { return parentFont; }
		}

		/// <summary>
		/// Consumes up to 24 bytes and reports whether either of two marker strings appears in them
		/// when decoded as UTF-8. The whole buffer is decoded even when fewer bytes were read, the
		/// unread tail staying zero. The stream position is not restored, so a caller that goes on
		/// to ExitClient has to rewind first.
		/// </summary>
		internal static bool SaveIcon(Stream keywordsAvailable)
		{
			byte[] sig = new byte[24];
			int read = keywordsAvailable.Read(sig, 0, sig.Length);
			string str = System.Text.Encoding.UTF8.GetString(sig, 0, sig.Length);

			if ((str.IndexOf(ClientCollection.FreeControl(44663)) != -1) || (str.IndexOf(ClientCollection.FreeControl(44684)) != -1))
			{
				return true;
			}
			return false;
		}

		private void ChangeFunction()
		{
			// Every code starts with the same default name, and only the listed codes get their
			// own entry, so codes 0-31, 127-160 and the gaps above 160 keep the default.
			handlerSet = new string[256];

			for (int i = 0; i < handlerSet.Length; i++)
			{
				handlerSet[i] = ClientCollection.FreeControl(30907);
			}

			handlerSet[32] = ClientCollection.FreeControl(30922);
			handlerSet[33] = ClientCollection.FreeControl(30933);
			handlerSet[34] = ClientCollection.FreeControl(30946);
			handlerSet[35] = ClientCollection.FreeControl(30963);
			handlerSet[36] = ClientCollection.FreeControl(30984);
			handlerSet[37] = ClientCollection.FreeControl(30997);
			handlerSet[38] = ClientCollection.FreeControl(31012);
			handlerSet[39] = ClientCollection.FreeControl(31031);
			handlerSet[40] = ClientCollection.FreeControl(31052);
			handlerSet[41] = ClientCollection.FreeControl(31071);
			handlerSet[42] = ClientCollection.FreeControl(31092);
			handlerSet[43] = ClientCollection.FreeControl(31109);
			handlerSet[44] = ClientCollection.FreeControl(31118);
			handlerSet[45] = ClientCollection.FreeControl(31129);
			handlerSet[46] = ClientCollection.FreeControl(31142);
			handlerSet[47] = ClientCollection.FreeControl(31155);
			handlerSet[48] = ClientCollection.FreeControl(31166);
			handlerSet[49] = ClientCollection.FreeControl(31175);
			handlerSet[50] = ClientCollection.FreeControl(31182);
			handlerSet[51] = ClientCollection.FreeControl(31189);
			handlerSet[52] = ClientCollection.FreeControl(31200);
			handlerSet[53] = ClientCollection.FreeControl(31209);
			handlerSet[54] = ClientCollection.FreeControl(31218);
			handlerSet[55] = ClientCollection.FreeControl(31225);
			handlerSet[56] = ClientCollection.FreeControl(31236);
			handlerSet[57] = ClientCollection.FreeControl(31247);
			handlerSet[58] = ClientCollection.FreeControl(31256);
			handlerSet[59] = ClientCollection.FreeControl(31267);
			handlerSet[60] = ClientCollection.FreeControl(31286);
			handlerSet[61] = ClientCollection.FreeControl(31295);
			handlerSet[62] = ClientCollection.FreeControl(31306);
			handlerSet[63] = ClientCollection.FreeControl(31321);
			handlerSet[64] = ClientCollection.FreeControl(31338);
			handlerSet[65] = ClientCollection.FreeControl(31343);
			handlerSet[66] = ClientCollection.FreeControl(31346);
			handlerSet[67] = ClientCollection.FreeControl(31349);
			handlerSet[68] = ClientCollection.FreeControl(31352);
			handlerSet[69] = ClientCollection.FreeControl(31355);
			handlerSet[70] = ClientCollection.FreeControl(31358);
			handlerSet[71] = ClientCollection.FreeControl(31361);
			handlerSet[72] = ClientCollection.FreeControl(166);
			handlerSet[73] = ClientCollection.FreeControl(31364);
			handlerSet[74] = ClientCollection.FreeControl(31367);
			handlerSet[75] = ClientCollection.FreeControl(31370);
			handlerSet[76] = ClientCollection.FreeControl(31373);
			handlerSet[77] = ClientCollection.FreeControl(31376);
			handlerSet[78] = ClientCollection.FreeControl(31379);
			handlerSet[79] = ClientCollection.FreeControl(31382);
			handlerSet[80] = ClientCollection.FreeControl(31385);
			handlerSet[81] = ClientCollection.FreeControl(31388);
			handlerSet[82] = ClientCollection.FreeControl(31391);
			handlerSet[83] = ClientCollection.FreeControl(31394);
			handlerSet[84] = ClientCollection.FreeControl(31397);
			handlerSet[85] = ClientCollection.FreeControl(31400);
			handlerSet[86] = ClientCollection.FreeControl(163);
			handlerSet[87] = ClientCollection.FreeControl(31403);
			handlerSet[88] = ClientCollection.FreeControl(31406);
			handlerSet[89] = ClientCollection.FreeControl(31409);
			handlerSet[90] = ClientCollection.FreeControl(31412);
			handlerSet[91] = ClientCollection.FreeControl(31415);
			handlerSet[92] = ClientCollection.FreeControl(31438);
			handlerSet[93] = ClientCollection.FreeControl(31457);
			handlerSet[94] = ClientCollection.FreeControl(31482);
			handlerSet[95] = ClientCollection.FreeControl(31505);
			handlerSet[96] = ClientCollection.FreeControl(31526);
			handlerSet[97] = ClientCollection.FreeControl(31545);
			handlerSet[98] = ClientCollection.FreeControl(31548);
			handlerSet[99] = ClientCollection.FreeControl(31551);
			handlerSet[100] = ClientCollection.FreeControl(31554);
			handlerSet[101] = ClientCollection.FreeControl(31557);
			handlerSet[102] = ClientCollection.FreeControl(31560);
			handlerSet[103] = ClientCollection.FreeControl(31563);
			handlerSet[104] = ClientCollection.FreeControl(31566);
			handlerSet[105] = ClientCollection.FreeControl(31569);
			handlerSet[106] = ClientCollection.FreeControl(31572);
			handlerSet[107] = ClientCollection.FreeControl(31575);
			handlerSet[108] = ClientCollection.FreeControl(31578);
			handlerSet[109] = ClientCollection.FreeControl(31581);
			handlerSet[110] = ClientCollection.FreeControl(31584);
			handlerSet[111] = ClientCollection.FreeControl(31587);
			handlerSet[112] = ClientCollection.FreeControl(31590);
			handlerSet[113] = ClientCollection.FreeControl(31593);
			handlerSet[114] = ClientCollection.FreeControl(31596);
			handlerSet[115] = ClientCollection.FreeControl(31599);
			handlerSet[116] = ClientCollection.FreeControl(31602);
			handlerSet[117] = ClientCollection.FreeControl(31605);
			handlerSet[118] = ClientCollection.FreeControl(31608);
			handlerSet[119] = ClientCollection.FreeControl(31611);
			handlerSet[120] = ClientCollection.FreeControl(31614);
			handlerSet[121] = ClientCollection.FreeControl(31617);
			handlerSet[122] = ClientCollection.FreeControl(31620);
			handlerSet[123] = ClientCollection.FreeControl(31623);
			handlerSet[124] = ClientCollection.FreeControl(31642);
			handlerSet[125] = ClientCollection.FreeControl(31649);
			handlerSet[126] = ClientCollection.FreeControl(31670);
			handlerSet[161] = ClientCollection.FreeControl(31691);
			handlerSet[162] = ClientCollection.FreeControl(31712);
			handlerSet[163] = ClientCollection.FreeControl(31721);
			handlerSet[164] = ClientCollection.FreeControl(31738);
			handlerSet[165] = ClientCollection.FreeControl(31755);
			handlerSet[166] = ClientCollection.FreeControl(31762);
			handlerSet[167] = ClientCollection.FreeControl(31775);
			handlerSet[168] = ClientCollection.FreeControl(44713);
			handlerSet[169] = ClientCollection.FreeControl(31807);
			handlerSet[170] = ClientCollection.FreeControl(31830);
			handlerSet[171] = ClientCollection.FreeControl(31855);
			handlerSet[172] = ClientCollection.FreeControl(31882);
			handlerSet[173] = ClientCollection.FreeControl(31909);
			handlerSet[174] = ClientCollection.FreeControl(31938);
			handlerSet[175] = ClientCollection.FreeControl(31943);
			handlerSet[177] = ClientCollection.FreeControl(31948);
			handlerSet[178] = ClientCollection.FreeControl(31961);
			handlerSet[179] = ClientCollection.FreeControl(31974);
			handlerSet[180] = ClientCollection.FreeControl(31993);
			handlerSet[182] = ClientCollection.FreeControl(32022);
			handlerSet[183] = ClientCollection.FreeControl(32041);
			handlerSet[184] = ClientCollection.FreeControl(32054);
			handlerSet[185] = ClientCollection.FreeControl(32083);
			handlerSet[186] = ClientCollection.FreeControl(32108);
			handlerSet[187] = ClientCollection.FreeControl(32135);
			handlerSet[188] = ClientCollection.FreeControl(32164);
			handlerSet[189] = ClientCollection.FreeControl(32181);
			handlerSet[191] = ClientCollection.FreeControl(32204);
			handlerSet[193] = ClientCollection.FreeControl(32229);
			handlerSet[194] = ClientCollection.FreeControl(32240);
			handlerSet[195] = ClientCollection.FreeControl(32251);
			handlerSet[196] = ClientCollection.FreeControl(32272);
			handlerSet[197] = ClientCollection.FreeControl(32283);
			handlerSet[198] = ClientCollection.FreeControl(32296);
			handlerSet[199] = ClientCollection.FreeControl(32307);
			handlerSet[200] = ClientCollection.FreeControl(32326);
			handlerSet[202] = ClientCollection.FreeControl(32343);
			handlerSet[203] = ClientCollection.FreeControl(32352);
			handlerSet[205] = ClientCollection.FreeControl(32367);
			handlerSet[206] = ClientCollection.FreeControl(32392);
			handlerSet[207] = ClientCollection.FreeControl(32405);
			handlerSet[208] = ClientCollection.FreeControl(32416);
			handlerSet[225] = ClientCollection.FreeControl(32429);
			handlerSet[227] = ClientCollection.FreeControl(32434);
			handlerSet[232] = ClientCollection.FreeControl(32457);
			handlerSet[233] = ClientCollection.FreeControl(32470);
			handlerSet[234] = ClientCollection.FreeControl(32483);
			handlerSet[235] = ClientCollection.FreeControl(32488);
			handlerSet[241] = ClientCollection.FreeControl(32513);
			handlerSet[245] = ClientCollection.FreeControl(32518);
			handlerSet[248] = ClientCollection.FreeControl(32535);
			handlerSet[249] = ClientCollection.FreeControl(32548);
			handlerSet[250] = ClientCollection.FreeControl(32561);
			handlerSet[251] = ClientCollection.FreeControl(32566);
		}

		/// <summary>
		/// Fills userDataCount with the same defaults as ChangeFunction, but as a separate array,
		/// so NavigateTreeNode reads its own copy.
		/// </summary>
		private void TestSolution()
		{
			userDataCount = new string[256];

			for (int i = 0; i < userDataCount.Length; i++)
			{
				userDataCount[i] = ClientCollection.FreeControl(30907);
			}

			userDataCount[32] = ClientCollection.FreeControl(30922);
			userDataCount[33] = ClientCollection.FreeControl(30933);
			userDataCount[34] = ClientCollection.FreeControl(30946);
			userDataCount[35] = ClientCollection.FreeControl(30963);
			userDataCount[36] = ClientCollection.FreeControl(30984);
			userDataCount[37] = ClientCollection.FreeControl(30997);
			userDataCount[38] = ClientCollection.FreeControl(31012);
			userDataCount[39] = ClientCollection.FreeControl(31031);
			userDataCount[40] = ClientCollection.FreeControl(31052);
			userDataCount[41] = ClientCollection.FreeControl(31071);
			userDataCount[42] = ClientCollection.FreeControl(31092);
			userDataCount[43] = ClientCollection.FreeControl(31109);
			userDataCount[44] = ClientCollection.FreeControl(31118);
			userDataCount[45] = ClientCollection.FreeControl(31129);
			userDataCount[46] = ClientCollection.FreeControl(31142);
			userDataCount[47] = ClientCollection.FreeControl(31155);
			userDataCount[48] = ClientCollection.FreeControl(31166);
			userDataCount[49] = ClientCollection.FreeControl(31175);
			userDataCount[50] = ClientCollection.FreeControl(31182);
			userDataCount[51] = ClientCollection.FreeControl(31189);
			userDataCount[52] = ClientCollection.FreeControl(31200);
			userDataCount[53] = ClientCollection.FreeControl(31209);
			userDataCount[54] = ClientCollection.FreeControl(31218);
			userDataCount[55] = ClientCollection.FreeControl(31225);
			userDataCount[56] = ClientCollection.FreeControl(31236);
			userDataCount[57] = ClientCollection.FreeControl(31247);
			userDataCount[58] = ClientCollection.FreeControl(31256);
			userDataCount[59] = ClientCollection.FreeControl(31267);
			userDataCount[60] = ClientCollection.FreeControl(31286);
			userDataCount[61] = ClientCollection.FreeControl(31295);
			userDataCount[62] = ClientCollection.FreeControl(31306);
			userDataCount[63] = ClientCollection.FreeControl(31321);
			userDataCount[64] = ClientCollection.FreeControl(31338);
			userDataCount[65] = ClientCollection.FreeControl(31343);
			userDataCount[66] = ClientCollection.FreeControl(31346);
			userDataCount[67] = ClientCollection.FreeControl(31349);
			userDataCount[68] = ClientCollection.FreeControl(31352);
			userDataCount[69] = ClientCollection.FreeControl(31355);
			userDataCount[70] = ClientCollection.FreeControl(31358);
			userDataCount[71] = ClientCollection.FreeControl(31361);
			userDataCount[72] = ClientCollection.FreeControl(166);
			userDataCount[73] = ClientCollection.FreeControl(31364);
			userDataCount[74] = ClientCollection.FreeControl(31367);
			userDataCount[75] = ClientCollection.FreeControl(31370);
			userDataCount[76] = ClientCollection.FreeControl(31373);
			userDataCount[77] = ClientCollection.FreeControl(31376);
			userDataCount[78] = ClientCollection.FreeControl(31379);
			userDataCount[79] = ClientCollection.FreeControl(31382);
			userDataCount[80] = ClientCollection.FreeControl(31385);
			userDataCount[81] = ClientCollection.FreeControl(31388);
			userDataCount[82] = ClientCollection.FreeControl(31391);
			userDataCount[83] = ClientCollection.FreeControl(31394);
			userDataCount[84] = ClientCollection.FreeControl(31397);
			userDataCount[85] = ClientCollection.FreeControl(31400);
			userDataCount[86] = ClientCollection.FreeControl(163);
			userDataCount[87] = ClientCollection.FreeControl(31403);
			userDataCount[88] = ClientCollection.FreeControl(31406);
			userDataCount[89] = ClientCollection.FreeControl(31409);
			userDataCount[90] = ClientCollection.FreeControl(31412);
			userDataCount[91] = ClientCollection.FreeControl(31415);
			userDataCount[92] = ClientCollection.FreeControl(31438);
			userDataCount[93] = ClientCollection.FreeControl(31457);
			userDataCount[94] = ClientCollection.FreeControl(31482);
			userDataCount[95] = ClientCollection.FreeControl(31505);
			userDataCount[96] = ClientCollection.FreeControl(31526);
			userDataCount[97] = ClientCollection.FreeControl(31545);
			userDataCount[98] = ClientCollection.FreeControl(31548);
			userDataCount[99] = ClientCollection.FreeControl(31551);
			userDataCount[100] = ClientCollection.FreeControl(31554);
			userDataCount[101] = ClientCollection.FreeControl(31557);
			userDataCount[102] = ClientCollection.FreeControl(31560);
			userDataCount[103] = ClientCollection.FreeControl(31563);
			userDataCount[104] = ClientCollection.FreeControl(31566);
			userDataCount[105] = ClientCollection.FreeControl(31569);
			userDataCount[106] = ClientCollection.FreeControl(31572);
			userDataCount[107] = ClientCollection.FreeControl(31575);
			userDataCount[108] = ClientCollection.FreeControl(31578);
			userDataCount[109] = ClientCollection.FreeControl(31581);
			userDataCount[110] = ClientCollection.FreeControl(31584);
			userDataCount[111] = ClientCollection.FreeControl(31587);
			userDataCount[112] = ClientCollection.FreeControl(31590);
			userDataCount[113] = ClientCollection.FreeControl(31593);
			userDataCount[114] = ClientCollection.FreeControl(31596);
			userDataCount[115] = ClientCollection.FreeControl(31599);
			userDataCount[116] = ClientCollection.FreeControl(31602);
			userDataCount[117] = ClientCollection.FreeControl(31605);
			userDataCount[118] = ClientCollection.FreeControl(31608);
			userDataCount[119] = ClientCollection.FreeControl(31611);
			userDataCount[120] = ClientCollection.FreeControl(31614);
			userDataCount[121] = ClientCollection.FreeControl(31617);
			userDataCount[122] = ClientCollection.FreeControl(31620);
			userDataCount[123] = ClientCollection.FreeControl(31623);
			userDataCount[124] = ClientCollection.FreeControl(31642);
			userDataCount[125] = ClientCollection.FreeControl(31649);
			userDataCount[126] = ClientCollection.FreeControl(31670);
			userDataCount[161] = ClientCollection.FreeControl(31691);
			userDataCount[162] = ClientCollection.FreeControl(31712);
			userDataCount[163] = ClientCollection.FreeControl(31721);
			userDataCount[164] = ClientCollection.FreeControl(31738);
			userDataCount[165] = ClientCollection.FreeControl(31755);
			userDataCount[166] = ClientCollection.FreeControl(31762);
			userDataCount[167] = ClientCollection.FreeControl(31775);
			userDataCount[168] = ClientCollection.FreeControl(44713);
			userDataCount[169] = ClientCollection.FreeControl(31807);
			userDataCount[170] = ClientCollection.FreeControl(31830);
			userDataCount[171] = ClientCollection.FreeControl(31855);
			userDataCount[172] = ClientCollection.FreeControl(31882);
			userDataCount[173] = ClientCollection.FreeControl(31909);
			userDataCount[174] = ClientCollection.FreeControl(31938);
			userDataCount[175] = ClientCollection.FreeControl(31943);
			userDataCount[177] = ClientCollection.FreeControl(31948);
			userDataCount[178] = ClientCollection.FreeControl(31961);
			userDataCount[179] = ClientCollection.FreeControl(31974);
			userDataCount[180] = ClientCollection.FreeControl(31993);
			userDataCount[182] = ClientCollection.FreeControl(32022);
			userDataCount[183] = ClientCollection.FreeControl(32041);
			userDataCount[184] = ClientCollection.FreeControl(32054);
			userDataCount[185] = ClientCollection.FreeControl(32083);
			userDataCount[186] = ClientCollection.FreeControl(32108);
			userDataCount[187] = ClientCollection.FreeControl(32135);
			userDataCount[188] = ClientCollection.FreeControl(32164);
			userDataCount[189] = ClientCollection.FreeControl(32181);
			userDataCount[191] = ClientCollection.FreeControl(32204);
			userDataCount[193] = ClientCollection.FreeControl(32229);
			userDataCount[194] = ClientCollection.FreeControl(32240);
			userDataCount[195] = ClientCollection.FreeControl(32251);
			userDataCount[196] = ClientCollection.FreeControl(32272);
			userDataCount[197] = ClientCollection.FreeControl(32283);
			userDataCount[198] = ClientCollection.FreeControl(32296);
			userDataCount[199] = ClientCollection.FreeControl(32307);
			userDataCount[200] = ClientCollection.FreeControl(32326);
			userDataCount[202] = ClientCollection.FreeControl(32343);
			userDataCount[203] = ClientCollection.FreeControl(32352);
			userDataCount[205] = ClientCollection.FreeControl(32367);
			userDataCount[206] = ClientCollection.FreeControl(32392);
			userDataCount[207] = ClientCollection.FreeControl(32405);
			userDataCount[208] = ClientCollection.FreeControl(32416);
			userDataCount[225] = ClientCollection.FreeControl(32429);
			userDataCount[227] = ClientCollection.FreeControl(32434);
			userDataCount[232] = ClientCollection.FreeControl(32457);
			userDataCount[233] = ClientCollection.FreeControl(32470);
			userDataCount[234] = ClientCollection.FreeControl(32483);
			userDataCount[235] = ClientCollection.FreeControl(32488);
			userDataCount[241] = ClientCollection.FreeControl(32513);
			userDataCount[245] = ClientCollection.FreeControl(32518);
			userDataCount[248] = ClientCollection.FreeControl(32535);
			userDataCount[249] = ClientCollection.FreeControl(32548);
			userDataCount[250] = ClientCollection.FreeControl(32561);
			userDataCount[251] = ClientCollection.FreeControl(32566);
		}

		/// <summary>
		/// Identity mapping: the code is returned unchanged.
		/// </summary>
		internal override int SaveMenu(int keywordsAvailable)
		{
			return keywordsAvailable;
		}

		/// <summary>
		/// Delegates glyph building to a new AssemblyEditor bound to this instance, passing the
		/// code and the path.
		/// </summary>
		protected override GlyphDefinition PrintBitmap(int keywordsAvailable, double d, ExtensibleGraphicPath namesCount)
		{
			AssemblyEditor assemblyEditor = new AssemblyEditor(this);
			return assemblyEditor.ToggleToolbox(keywordsAvailable, namesCount);
		}

		/// <summary>
		/// Linear search of the inherited pathToken table for an exact name. Returns the first
		/// matching index, and 0 when nothing matches, which cannot be told apart from a match at
		/// code 0.
		/// </summary>
		internal override int JoinFile(string keywordsAvailable)
		{
			int result = 0;

			for (int i = 0; i < pathToken.Length; i++)
			{
				if (pathToken[i] == keywordsAvailable)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Maps a code to its name through pathToken, then to the block stored under that name.
		/// Returns null when the code is outside 0-255 or past the table, when the name is null, or
		/// when no block has that name.
		/// </summary>
		internal byte[] ConnectView(int keywordsAvailable)
		{
			byte[] result = null;

			if (keywordsAvailable >= 0 && keywordsAvailable < 256 && keywordsAvailable < pathToken.Length)
			{
				string key = pathToken[keywordsAvailable];
				if (key != null)
				{
					bool found = variableEnabled.TryGetValue(key, out result);
				}
			}

			return result;
		}

		/// <summary>
		/// Like ConnectView, but maps the code through userDataCount; codes outside 0-255 give
		/// null.
		/// </summary>
		internal byte[] NavigateTreeNode(int keywordsAvailable)
		{
			byte[] result = null;

			if (keywordsAvailable >= 0 && keywordsAvailable < 256)
			{
				string key = userDataCount[keywordsAvailable];
				if (key != null)
				{
					variableEnabled.TryGetValue(key, out result);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the block that AttachSelection stored under this numeric id, or null.
		/// </summary>
		internal byte[] ToggleBookmark(int keywordsAvailable)
		{
			byte[] result = null;
			containerHeader.TryGetValue(keywordsAvailable, out result);
			return result;
		}

		internal void ExitClient(Stream keywordsAvailable)
		{
			// The header goes into a 16384-byte buffer and the remainder into a 256000-byte
			// buffer; input beyond either size is never read.
			byte[] headerBuffer = new byte[16384];
			int headerBytes = ResolvePath(keywordsAvailable, headerBuffer);

			byte[] bodyBuffer = new byte[256000];
			int bodyBytes = LoadStream(keywordsAvailable, bodyBuffer);

			int offset = 0;

			// A body that starts with byte 128 followed by 1 or 2 carries a six-byte prefix, which
			// is skipped before deciphering.
			if (bodyBuffer[0] == 128)
			{
				if ((bodyBuffer[1] == 1) || (bodyBuffer[1] == 2))
				{
					offset = 6;
				}
			}

			// Deciphers from the offset with start key 55665 and drops the first 4 plain bytes,
			// which is why bodyBytes shrinks by 4; DeployConfig clamps the length to the bytes
			// present past the offset.
			bodyBuffer = DeployConfig(bodyBuffer, offset, bodyBytes, 55665, 4);
			bodyBytes = bodyBytes - 4;

			// Header values are parsed first. The drop count (OpenClient) must come before the two
			// block readers, because both decipher with categoryList.
			UnregisterMethod(headerBuffer, headerBytes);
			OpenClient(bodyBuffer, bodyBytes);
			CloseDomain(bodyBuffer, bodyBytes);
			FreeStream(bodyBuffer, bodyBytes);

			ToggleEditor = variableEnabled.Count;

			if (queryCount == null)
			{
				timerInstance = 1000;
			}
			else
			{
				// timerInstance is the rounded reciprocal of M11: with M11 = 0.001, 1/0.001 + 0.5
				// = 1000.5, which the cast truncates to 1000.
				timerInstance = (ushort)((1.0 / queryCount.M11) + 0.5);
			}

			// Always one record with platform 3, encoding 1 and UnicodeBmp, shared by ChangePane
			// and colorEnabled.
			parentFont = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable displayValue = new OtfEncodingRecordTable();
			displayValue.PlatformID = 3;
			displayValue.EncodingID = 1;
			displayValue.Encoding = PdfFontEncoding.UnicodeBmp;

			parentFont[0] = displayValue;
			colorEnabled = displayValue;
		}

		/// <summary>
		/// Copies bytes until end of stream, a full buffer, or a five-byte run matching the marker
		/// keyword. On a match it returns the index of the byte that completed it, so that final
		/// byte is not counted; otherwise it returns the number of bytes read.
		/// </summary>
		private int ResolvePath(Stream keywordsAvailable, byte[] d)
		{
			int i = 0;

			while (i < d.Length)
			{
				int nextByte = keywordsAvailable.ReadByte();

				if (nextByte == -1)
				{
					break;
				}

				d[i] = (byte)nextByte;

				// Only a byte of 99 starts the backward comparison, so the keyword check runs only
				// at candidate end bytes.
				if (d[i] == 99)
				{
					string cfgQ = ClientCollection.FreeControl(44732);

					int cfgQPos = 4;

					int bPos = i;

					bool foundCfgQ = true;

					// Compares the bytes read so far, newest first, with the keyword's characters
					// from index 4 down to 0, stopping early at the start of the buffer.
					while ((bPos >= 0) && (cfgQPos >= 0))
					{
						if (d[bPos] != cfgQ[cfgQPos])
						{
							foundCfgQ = false;
							break;
						}

						bPos--;
						cfgQPos--;
					}

					// A comparison that ran out of buffer before reaching the keyword's first
					// characters does not count as a match.
					if (cfgQPos > 0)
					{
						foundCfgQ = false;
					}

					if (foundCfgQ)
					{
						break;
					}
				}

				i++;
			}

			return i;
		}

		/// <summary>
		/// Skips spaces, LF and CR, then steps back one byte so the first non-whitespace byte is
		/// included, and reads the rest of the stream up to the buffer size. The stream must be
		/// seekable and report its Length.
		/// </summary>
		private int LoadStream(Stream keywordsAvailable, byte[] d)
		{
			int nextByte = keywordsAvailable.ReadByte();

			while ((nextByte == 32) || (nextByte == 10) || (nextByte == 13))
			{
				nextByte = keywordsAvailable.ReadByte();
			}

			keywordsAvailable.Position = keywordsAvailable.Position - 1;

			int remainingBytes = (int)(keywordsAvailable.Length - keywordsAvailable.Position);

			return keywordsAvailable.Read(d, 0, Math.Min(remainingBytes, d.Length));
		}

		/// <summary>
		/// Running-key decipher of namesCount bytes starting at d. Each output byte is the input
		/// byte XOR the key shifted right by 8, after which the key is updated from the input byte
		/// with the constants 52845 and 22719. The first handlerCollection plain bytes are dropped,
		/// so the result holds namesCount - handlerCollection bytes, never fewer than zero. A
		/// negative drop count copies the bytes without deciphering.
		/// </summary>
		private byte[] DeployConfig(byte[] keywordsAvailable, int d, int namesCount, int position, int handlerCollection)
		{
			byte[] result = null;

			// Clamps the length to the bytes present past d: asking for 50 with 30 bytes after d
			// gives 30.
			namesCount = Math.Max(0, Math.Min(namesCount, keywordsAvailable.Length - d));

			if (handlerCollection >= 0)
			{
				result = new byte[Math.Max(0, namesCount - handlerCollection)];

				int c1 = 52845;
				int c2 = 22719;

				long mode = position;

				for (int i = d; i < (d + namesCount); i++)
				{
					// The key still advances over dropped bytes, so dropping bytes does not change
					// how later bytes decode.
					if ((i - d) >= handlerCollection)
					{
						result[(i - d) - handlerCollection] = (byte)(keywordsAvailable[i] ^ (mode >> 8));
					}

					// The key is fed from the enciphered input byte, not the output, so the whole
					// block deciphers in one forward pass.
					mode = ((keywordsAvailable[i] + mode) * c1) + c2;
				}
			}
			else
			{
				result = new byte[namesCount];
				if (namesCount > 0)
				{
					Buffer.BlockCopy(keywordsAvailable, d, result, 0, namesCount);
				}
			}

			return result;
		}

		/// <summary>
		/// Horspool-style search for the keyword, scanning the array from index 0 to its end;
		/// returns the 0-based start index of the first match, or -1.
		/// </summary>
		private int FormatFunction(byte[] keywordsAvailable, int d, int namesCount, string handlerCollection)
		{
			int i = 0;

			for (; i < 256; i++)
			{
				// Bytes that do not occur in the keyword shift the window by the full keyword
				// length.
				containerCollection[i] = handlerCollection.Length;
			}

			for (i = 1; i <= handlerCollection.Length; i++)
			{
				// Each keyword character's shift is its distance from the last character; a later
				// occurrence overwrites an earlier one, and the last character gets 0.
				containerCollection[handlerCollection[i - 1]] = handlerCollection.Length - i;
			}

			int m = handlerCollection.Length;
			int n = keywordsAvailable.Length;

			int j = m;
			int k = j;

			// j is the 1-based position of the text byte under comparison and k that of the
			// keyword character. A match moves both left; a mismatch slides the window right by
			// the larger of the table shift and the number of characters already matched plus one,
			// then restarts at the keyword's end. Example, "ab" in "xxab": j=2 compares 'x' with
			// 'b', the shift max(1, 2) makes j=4, then 'b' and 'a' match, leaving j=2, the
			// returned index.
			do
			{
				if (keywordsAvailable[j - 1] == handlerCollection[k - 1])
				{
					j--;
					k--;
				}
				else
				{
					if ((m - (k) + 1) > containerCollection[keywordsAvailable[j - 1]])
					{
						j = j + m - (k) + 1;
					}
					else
					{
						j = j + containerCollection[keywordsAvailable[j - 1]];
					}

					k = m;
				}
			}
			while (k >= 1 && j <= n);

			// After a full match j holds the start index, which is below n; j reaching n means the
			// window ran past the end.
			if (j >= n)
			{
				return -1;
			}

			return j;
		}

		/// <summary>
		/// Tokenizer: skips spaces, CR and LF from d, copies the following run of other bytes into
		/// the buffer, and returns the index just past the token, with the stored length in
		/// propStoreHeader. Bytes beyond the buffer size are skipped but not stored; at the end of
		/// the data the length is 0.
		/// </summary>
		private int ExitMenu(byte[] keywordsAvailable, int d, int namesCount, byte[] handlerCollection, out int propStoreHeader)
		{
			int i = 0;

			for (; d < namesCount; d++)
			{
				if (keywordsAvailable[d] != 32 && keywordsAvailable[d] != 13 && keywordsAvailable[d] != 10)
				{
					break;
				}
			}

			for (; d < namesCount && (keywordsAvailable[d] != 32 && keywordsAvailable[d] != 13 && keywordsAvailable[d] != 10); d++)
			{
				if (i < handlerCollection.Length)
				{
					handlerCollection[i] = keywordsAvailable[d];
					i++;
				}
			}

			propStoreHeader = i;

			return d;
		}

		/// <summary>
		/// Reads a token as ExitMenu does and converts it as an unsigned decimal number, treating
		/// every byte as a digit: each byte minus 48 is weighted by a power of ten from the right,
		/// so "307" gives 7 + 0*10 + 3*100 = 307. An empty token gives 0.
		/// </summary>
		private int LoadXmlFile(byte[] keywordsAvailable, int d, int namesCount, byte[] handlerCollection, out int propStoreHeader)
		{
			int i = 0;

			for (; d < namesCount; d++)
			{
				if (keywordsAvailable[d] != 32 && keywordsAvailable[d] != 13 && keywordsAvailable[d] != 10)
				{
					break;
				}
			}

			for (; d < namesCount && keywordsAvailable[d] != 32 && keywordsAvailable[d] != 13 && keywordsAvailable[d] != 10; d++)
			{
				if (i < handlerCollection.Length)
				{
					handlerCollection[i] = keywordsAvailable[d];
					i++;
				}
			}

			propStoreHeader = 0;
			i--;

			int multiplier = 1;

			for (; i >= 0; i--)
			{
				propStoreHeader += ((handlerCollection[i] - 48) * multiplier);
				multiplier *= 10;
			}

			return d;
		}

		/// <summary>
		/// Reads a delimited list of numbers starting at d. An opening delimiter or '{' is
		/// consumed, and '{' switches the closer to '}'. Tokens are read until one ends with the
		/// closer: "[1 0 0 1 0 0]" yields "1", "0", ..., "0]", and the last is trimmed to "0",
		/// giving six numbers. Without an opener, tokens are read straight away.
		/// </summary>
		private double[] QuoteVector(byte[] keywordsAvailable, int d, int namesCount, char handlerCollection, char propStoreHeader)
		{
			List<double> numbers = new List<double>();

			int length;
			double val = 0;
			bool done = false;

			for (; d < namesCount && (keywordsAvailable[d] == 32 || keywordsAvailable[d] == 13 || keywordsAvailable[d] == 10); d++)
			{
			}

			if (d < namesCount)
			{
				if (keywordsAvailable[d] == handlerCollection || keywordsAvailable[d] == '{')
				{
					propStoreHeader = keywordsAvailable[d] == '{' ? '}' : propStoreHeader;
					d++;
				}

				do
				{
					d = ExitMenu(keywordsAvailable, d, namesCount, this.keywordsAvailable, out length);

					// The loop also stops when a token ends at the data end, so such a final token
					// is not added.
					if (length == 0 || d >= namesCount)
					{
						break;
					}

					// Trims the closing delimiter and marks the list done; when the closer is
					// attached to a number, that number still counts, while a closer standing
					// alone ends the list without adding a value.
					if (this.keywordsAvailable[length - 1] == propStoreHeader)
					{
						length = length - 1;

						if (length == 0)
						{
							break;
						}

						done = true;
					}

					// A token that fails to parse still adds 0, because TryParse sets its out
					// value to 0 on failure.
					bool fparsed = Double.TryParse(Encoding.UTF8.GetString(this.keywordsAvailable, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out val);

					numbers.Add(val);
				}
				while (!done);
			}

			return numbers.ToArray();
		}

		/// <summary>
		/// True when the first d buffer bytes equal the string's characters one for one and the
		/// lengths agree; bytes are compared with character codes, so only single-byte characters
		/// can match.
		/// </summary>
		private bool JoinControl(byte[] keywordsAvailable, int d, string namesCount)
		{
			if (d != namesCount.Length)
			{
				return false;
			}

			for (int i = 0; i < d; i++)
			{
				if (keywordsAvailable[i] != namesCount[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Scans the header for three keywords: six numbers after the first become the matrix, four
		/// after the second the bounding box, and the token after the third either matches a fixed
		/// keyword (childUrl) or gives a count that enables the override scan below. Each search
		/// restarts at the header start, so the keywords may appear in any order.
		/// </summary>
		private void UnregisterMethod(byte[] keywordsAvailable, int d)
		{
			int length = 0;
			int offset = 0;

			int pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44743));

			if (pos != -1)
			{
				double[] matrix = QuoteVector(keywordsAvailable, pos + ClientCollection.FreeControl(44743).Length, d, ArrayStartDelimeter, ArrayEndDelimeter);

				if (matrix.Length >= 6)
				{
					queryCount = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44766));

			if (pos != -1)
			{
				double[] matrix = QuoteVector(keywordsAvailable, pos + ClientCollection.FreeControl(44766).Length, d, ArrayStartDelimeter, ArrayEndDelimeter);

				if (matrix.Length >= 4)
				{
					rootData = new BoundingBox(matrix[0], matrix[1], matrix[2], matrix[3]);
				}
			}

			pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44785));

			if (pos != -1)
			{
				offset = ExitMenu(keywordsAvailable, pos + ClientCollection.FreeControl(44785).Length, d, this.keywordsAvailable, out length);

				int state = -1;

				int key = 0;

				childUrl = JoinControl(this.keywordsAvailable, length, ClientCollection.FreeControl(44804));

				if (!childUrl)
				{
					int c = 0;

					// A failed parse leaves c at 0, which skips the override scan.
					bool valid = Int32.TryParse(Encoding.UTF8.GetString(this.keywordsAvailable, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out c);

					if (c > 0)
					{
						// Small state machine: the marker token sets state 1, the next integer
						// token sets the code and state 2, and the token after that is stored as
						// that code's name in both tables, minus its first character, before the
						// state resets. Example: marker, "65", then a four-byte token stores its
						// last three bytes as the name for code 65. Outside a pending entry a
						// terminating keyword ends the scan, as does running out of tokens.
						while (true)
						{
							offset = ExitMenu(keywordsAvailable, offset, d, this.keywordsAvailable, out length);

							if (length == 0 || offset >= d)
							{
								break;
							}

							if (JoinControl(this.keywordsAvailable, length, ClientCollection.FreeControl(44837)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (Int32.TryParse(Encoding.UTF8.GetString(this.keywordsAvailable, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out key))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								string s = Encoding.UTF8.GetString(this.keywordsAvailable, 0, length);

								// Codes outside both tables are read but not stored.
								if (key >= 0 && key < handlerSet.Length && key < userDataCount.Length)
								{
									handlerSet[key] = s.Substring(1);
									userDataCount[key] = s.Substring(1);
								}

								state = -1;
							}
							else
							{
								if (JoinControl(this.keywordsAvailable, length, ClientCollection.FreeControl(44844)))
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
		/// Finds a keyword in the deciphered body, moves six bytes past the start of the match, and
		/// parses the next token as the drop count for later blocks. Without the keyword,
		/// categoryList stays 4; a token that fails to parse sets it to 0, since TryParse writes
		/// its out parameter.
		/// </summary>
		private void OpenClient(byte[] keywordsAvailable, int d)
		{
			int pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44861));

			if (pos == -1)
			{
				return;
			}

			pos = pos + 6;

			int length = 0;

			pos = ExitMenu(keywordsAvailable, pos, d, this.keywordsAvailable, out length);

			if (length > 0)
			{
				bool loaded = Int32.TryParse(Encoding.UTF8.GetString(this.keywordsAvailable, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out categoryList);
			}
		}

		/// <summary>
		/// Reads an entry count six bytes past the keyword's start, skips tokens until the entry
		/// marker token, then reads that many numbered entries with AttachSelection, which advances
		/// the shared position.
		/// </summary>
		private void CloseDomain(byte[] keywordsAvailable, int d)
		{
			int pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44874));

			if (pos == -1)
			{
				return;
			}

			pos = pos + 6;

			int length = 0;

			pos = LoadXmlFile(keywordsAvailable, pos, d, this.keywordsAvailable, out length);

			int clen = 0;

			bool done = false;

			do
			{
				pos = ExitMenu(keywordsAvailable, pos, d, this.keywordsAvailable, out clen);

				if (clen == 0 || pos >= d)
				{
					break;
				}

				done = JoinControl(this.keywordsAvailable, clen, ClientCollection.FreeControl(44837));
			}
			while (!done);

			if (done)
			{
				// ExitMenu left pos just past the marker; stepping back three bytes lets the first
				// AttachSelection read the marker again, which lines up when the marker is three
				// bytes long.
				pos = pos - 3;

				// Each call consumes one entry; a call that does not find the marker still moves
				// pos, so the next call continues from there.
				for (int i = 0; i < length; i++)
				{
					AttachSelection(keywordsAvailable, d, ref pos);
				}
			}
		}

		/// <summary>
		/// Entry layout: marker, id, byte count, one more token, one separator byte, then the
		/// counted enciphered bytes. They are deciphered with key 4330 and categoryList bytes
		/// dropped, so a count of 20 with the default 4 stores 16 bytes under the id.
		/// </summary>
		private void AttachSelection(byte[] keywordsAvailable, int d, ref int namesCount)
		{
			int length = 0;

			namesCount = ExitMenu(keywordsAvailable, namesCount, d, this.keywordsAvailable, out length);

			if (length == 0 || namesCount >= d)
			{
				return;
			}

			if (!JoinControl(this.keywordsAvailable, length, ClientCollection.FreeControl(44837)))
			{
				return;
			}

			int id = 0;

			namesCount = LoadXmlFile(keywordsAvailable, namesCount, d, this.keywordsAvailable, out id);

			if (id >= 0)
			{
				int clen = 0;

				namesCount = LoadXmlFile(keywordsAvailable, namesCount, d, this.keywordsAvailable, out clen);

				if (clen > 0)
				{
					namesCount = ExitMenu(keywordsAvailable, namesCount, d, this.keywordsAvailable, out length);

					// Skips the single byte between that token and the raw data.
					namesCount = namesCount + 1;

					// Data that would run past d moves the position to d, so any remaining calls
					// end at once.
					if (clen > d - namesCount)
					{
						namesCount = d;
						return;
					}

					byte[] icon = DeployConfig(keywordsAvailable, namesCount, clen, 4330, categoryList);

					containerHeader[id] = icon;

					namesCount = namesCount + clen;

					// Moves to the end of the line so the next entry's tokens start after it.
					while (namesCount < d && keywordsAvailable[namesCount] != 10 && keywordsAvailable[namesCount] != 13)
					{
						namesCount = namesCount + 1;
					}
				}
			}
		}

		/// <summary>
		/// Finds the keyword, moves twelve bytes past the start of the match, reads the entry
		/// count, advances to the first byte 47 ('/'), then reads that many named entries.
		/// </summary>
		private void FreeStream(byte[] keywordsAvailable, int d)
		{
			int pos = FormatFunction(keywordsAvailable, 0, d, ClientCollection.FreeControl(44887));

			if (pos == -1)
			{
				return;
			}

			pos = pos + 12;

			int length = 0;

			pos = LoadXmlFile(keywordsAvailable, pos, d, this.keywordsAvailable, out length);

			for (; pos < d && keywordsAvailable[pos] != 47; pos++)
			{
			}

			for (int i = 0; i < length; i++)
			{
				UncheckFile(keywordsAvailable, d, ref pos);
			}
		}

		/// <summary>
		/// An entry must start at a '/' byte; otherwise nothing is read and the position stays put,
		/// so calls left over from an overstated count do nothing. Layout: name, length, one token,
		/// one separator byte, the enciphered bytes, one trailing token. The name minus its first
		/// character is the key, and a later entry with the same name replaces an earlier one.
		/// </summary>
		private void UncheckFile(byte[] keywordsAvailable, int d, ref int namesCount)
		{
			if (namesCount >= keywordsAvailable.Length || keywordsAvailable[namesCount] != 47)
			{
				return;
			}

			int length = 0;

			namesCount = ExitMenu(keywordsAvailable, namesCount, d, this.keywordsAvailable, out length);

			string key = Encoding.UTF8.GetString(this.keywordsAvailable, 0, length);
			key = key.Substring(1);

			int id = 0;

			namesCount = LoadXmlFile(keywordsAvailable, namesCount, d, this.keywordsAvailable, out id);

			namesCount = ExitMenu(keywordsAvailable, namesCount, d, this.keywordsAvailable, out length);

			namesCount = namesCount + 1;

			// A length that does not fit in the remaining data moves the position to d, ending
			// later calls.
			if (id < 0 || id > d - namesCount)
			{
				namesCount = d;
				return;
			}

			// Deciphered like AttachSelection blocks: key 4330 with categoryList bytes dropped.
			byte[] icon = DeployConfig(keywordsAvailable, namesCount, id, 4330, categoryList);

			variableEnabled[key] = icon;

			namesCount = namesCount + id;

			// Skips the single token after the data and then any whitespace, leaving the position
			// at the next entry's '/'.
			namesCount = ExitMenu(keywordsAvailable, namesCount, d, this.keywordsAvailable, out length);

			while (namesCount < d && (keywordsAvailable[namesCount] == 32 || keywordsAvailable[namesCount] == 13 || keywordsAvailable[namesCount] == 10))
			{
				namesCount = namesCount + 1;
			}
		}
	}
}
