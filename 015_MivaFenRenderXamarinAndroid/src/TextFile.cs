/*
 * Parses a font program from a stream and keeps its glyph data in memory. RebuildDialog drives the
 * load in five steps. It reads a plain header up to an end marker and reads the remaining bytes.
 * It decrypts those bytes with a running-key XOR cipher. It then takes a matrix, a bounding box
 * and a code-to-name table from the header, and two sets of encrypted entries, indexed and named,
 * from the decrypted body. The parsing is built from small cursor helpers that skip spaces, CR and
 * LF, copy one token into a shared 1024-byte scratch buffer and return the new position, so each
 * step resumes where the last one stopped.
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

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Adds a parser for the stream format read by RebuildDialog to TeltanexTable; the entry
	/// lookups return null until that load has run.
	/// </summary>
	internal class TextFile : TeltanexTable
	{
		#region Override Properties

		/// <summary>
		/// Exposes the 256-entry code-to-name table built by GenerateStream and possibly renamed in
		/// part by DeleteNetwork.
		/// </summary>
		internal override string[] DisconnectStream
		{
			get { return lineToken; }
		}

		/// <summary>
		/// Null until RebuildDialog runs; afterwards it holds exactly one encoding record.
		/// </summary>
		internal override OtfEncodingRecordTable[] CloseTemplate
		{
			get { return rootKeywords; }
		}

		#endregion

		/// <summary>
		/// True when the token after the third header keyword equals the string compared in
		/// DeleteNetwork; in that case no code renames are parsed and the default tables stay as
		/// built.
		/// </summary>
		internal bool ExitToolbox
		{
			get { return rootVersion; }
		}

		private bool rootVersion;
		/// <summary>
		/// Stays null unless the header yields at least six numbers, and RebuildDialog then falls
		/// back to 1000 units.
		/// </summary>
		private PdfMatrix optionsAvailable;

		/// <summary>
		/// Shared scratch buffer: FormatDisk and ClearControl copy each token here, so its contents
		/// are valid only until the next token is read, and tokens longer than 1024 bytes are cut
		/// short.
		/// </summary>
		private byte[] firstWindow = new byte[1024];
		/// <summary>
		/// Second code-to-name table, built like lineToken and renamed in step with it by
		/// DeleteNetwork; SearchToolbox reads it.
		/// </summary>
		private string[] idInitialized;
		/// <summary>
		/// Code-to-name table indexed by byte code 0-255.
		/// </summary>
		private string[] lineToken;
		/// <summary>
		/// Number of leading decrypted bytes dropped from each entry; 4 unless OrderPackage parses
		/// a value from the body.
		/// </summary>
		private int namesSet = 4;

		/// <summary>
		/// Bad-character shift table, rebuilt on every RemoveGroup call.
		/// </summary>
		private int[] fontCollection = new int[256];

		/// <summary>
		/// Decrypted entries keyed by the index parsed in ClonePackage; a repeated index replaces
		/// the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> activeVersion = new Dictionary<int, byte[]>();

		/// <summary>
		/// Decrypted entries keyed by name; a repeated name replaces the earlier entry, so
		/// FreeBookmark ends up counting distinct names.
		/// </summary>
		private Dictionary<string, byte[]> firstFont = new Dictionary<string, byte[]>();

		private OtfEncodingRecordTable[] rootKeywords;

		/// <summary>
		/// Both code tables are built here, so they exist before RebuildDialog can rename any of
		/// their entries.
		/// </summary>
		internal TextFile()
		{
			lineMap = DialogEventArgs.currentSession;
			GenerateStream();
			CopyDirectory();
		}

		/// <summary>
		/// Reads the first 24 bytes, decodes them as UTF-8 and reports whether either of two marker
		/// strings appears. The stream is left past those bytes, so a caller must reposition it
		/// before loading.
		/// </summary>
		internal static bool ToggleSymbol(Stream firstWindow)
		{
			var firstBytes = new byte[24];
			var readSize = firstWindow.Read(firstBytes, 0, firstBytes.Length);
			var fontContent = Encoding.UTF8.GetString(firstBytes, 0, firstBytes.Length);
			return ((fontContent.IndexOf(TextFileSerializer.OpenDisk(44663)) != -1) || (fontContent.IndexOf(TextFileSerializer.OpenDisk(44684)) != -1));
		}

		/// <summary>
		/// Fills all 256 codes with one default string, then sets the codes listed below. Unlisted
		/// codes keep the default: 0-31, 127-160 and gaps such as 176, 181 or 209-224.
		/// </summary>
		private void GenerateStream()
		{
			lineToken = new string[256];
			for (int i = 0; i < lineToken.Length; i++)
			{
				lineToken[i] = TextFileSerializer.OpenDisk(30907);
			}

			lineToken[32] = TextFileSerializer.OpenDisk(30922);
			lineToken[33] = TextFileSerializer.OpenDisk(30933);
			lineToken[34] = TextFileSerializer.OpenDisk(30946);
			lineToken[35] = TextFileSerializer.OpenDisk(30963);
			lineToken[36] = TextFileSerializer.OpenDisk(30984);
			lineToken[37] = TextFileSerializer.OpenDisk(30997);
			lineToken[38] = TextFileSerializer.OpenDisk(31012);
			lineToken[39] = TextFileSerializer.OpenDisk(31031);
			lineToken[40] = TextFileSerializer.OpenDisk(31052);
			lineToken[41] = TextFileSerializer.OpenDisk(31071);
			lineToken[42] = TextFileSerializer.OpenDisk(31092);
			lineToken[43] = TextFileSerializer.OpenDisk(31109);
			lineToken[44] = TextFileSerializer.OpenDisk(31118);
			lineToken[45] = TextFileSerializer.OpenDisk(31129);
			lineToken[46] = TextFileSerializer.OpenDisk(31142);
			lineToken[47] = TextFileSerializer.OpenDisk(31155);
			lineToken[48] = TextFileSerializer.OpenDisk(31166);
			lineToken[49] = TextFileSerializer.OpenDisk(31175);
			lineToken[50] = TextFileSerializer.OpenDisk(31182);
			lineToken[51] = TextFileSerializer.OpenDisk(31189);
			lineToken[52] = TextFileSerializer.OpenDisk(31200);
			lineToken[53] = TextFileSerializer.OpenDisk(31209);
			lineToken[54] = TextFileSerializer.OpenDisk(31218);
			lineToken[55] = TextFileSerializer.OpenDisk(31225);
			lineToken[56] = TextFileSerializer.OpenDisk(31236);
			lineToken[57] = TextFileSerializer.OpenDisk(31247);
			lineToken[58] = TextFileSerializer.OpenDisk(31256);
			lineToken[59] = TextFileSerializer.OpenDisk(31267);
			lineToken[60] = TextFileSerializer.OpenDisk(31286);
			lineToken[61] = TextFileSerializer.OpenDisk(31295);
			lineToken[62] = TextFileSerializer.OpenDisk(31306);
			lineToken[63] = TextFileSerializer.OpenDisk(31321);
			lineToken[64] = TextFileSerializer.OpenDisk(31338);
			lineToken[65] = TextFileSerializer.OpenDisk(31343);
			lineToken[66] = TextFileSerializer.OpenDisk(31346);
			lineToken[67] = TextFileSerializer.OpenDisk(31349);
			lineToken[68] = TextFileSerializer.OpenDisk(31352);
			lineToken[69] = TextFileSerializer.OpenDisk(31355);
			lineToken[70] = TextFileSerializer.OpenDisk(31358);
			lineToken[71] = TextFileSerializer.OpenDisk(31361);
			lineToken[72] = TextFileSerializer.OpenDisk(166);
			lineToken[73] = TextFileSerializer.OpenDisk(31364);
			lineToken[74] = TextFileSerializer.OpenDisk(31367);
			lineToken[75] = TextFileSerializer.OpenDisk(31370);
			lineToken[76] = TextFileSerializer.OpenDisk(31373);
			lineToken[77] = TextFileSerializer.OpenDisk(31376);
			lineToken[78] = TextFileSerializer.OpenDisk(31379);
			lineToken[79] = TextFileSerializer.OpenDisk(31382);
			lineToken[80] = TextFileSerializer.OpenDisk(31385);
			lineToken[81] = TextFileSerializer.OpenDisk(31388);
			lineToken[82] = TextFileSerializer.OpenDisk(31391);
			lineToken[83] = TextFileSerializer.OpenDisk(31394);
			lineToken[84] = TextFileSerializer.OpenDisk(31397);
			lineToken[85] = TextFileSerializer.OpenDisk(31400);
			lineToken[86] = TextFileSerializer.OpenDisk(163);
			lineToken[87] = TextFileSerializer.OpenDisk(31403);
			lineToken[88] = TextFileSerializer.OpenDisk(31406);
			lineToken[89] = TextFileSerializer.OpenDisk(31409);
			lineToken[90] = TextFileSerializer.OpenDisk(31412);
			lineToken[91] = TextFileSerializer.OpenDisk(31415);
			lineToken[92] = TextFileSerializer.OpenDisk(31438);
			lineToken[93] = TextFileSerializer.OpenDisk(31457);
			lineToken[94] = TextFileSerializer.OpenDisk(31482);
			lineToken[95] = TextFileSerializer.OpenDisk(31505);
			lineToken[96] = TextFileSerializer.OpenDisk(31526);
			lineToken[97] = TextFileSerializer.OpenDisk(31545);
			lineToken[98] = TextFileSerializer.OpenDisk(31548);
			lineToken[99] = TextFileSerializer.OpenDisk(31551);
			lineToken[100] = TextFileSerializer.OpenDisk(31554);
			lineToken[101] = TextFileSerializer.OpenDisk(31557);
			lineToken[102] = TextFileSerializer.OpenDisk(31560);
			lineToken[103] = TextFileSerializer.OpenDisk(31563);
			lineToken[104] = TextFileSerializer.OpenDisk(31566);
			lineToken[105] = TextFileSerializer.OpenDisk(31569);
			lineToken[106] = TextFileSerializer.OpenDisk(31572);
			lineToken[107] = TextFileSerializer.OpenDisk(31575);
			lineToken[108] = TextFileSerializer.OpenDisk(31578);
			lineToken[109] = TextFileSerializer.OpenDisk(31581);
			lineToken[110] = TextFileSerializer.OpenDisk(31584);
			lineToken[111] = TextFileSerializer.OpenDisk(31587);
			lineToken[112] = TextFileSerializer.OpenDisk(31590);
			lineToken[113] = TextFileSerializer.OpenDisk(31593);
			lineToken[114] = TextFileSerializer.OpenDisk(31596);
			lineToken[115] = TextFileSerializer.OpenDisk(31599);
			lineToken[116] = TextFileSerializer.OpenDisk(31602);
			lineToken[117] = TextFileSerializer.OpenDisk(31605);
			lineToken[118] = TextFileSerializer.OpenDisk(31608);
			lineToken[119] = TextFileSerializer.OpenDisk(31611);
			lineToken[120] = TextFileSerializer.OpenDisk(31614);
			lineToken[121] = TextFileSerializer.OpenDisk(31617);
			lineToken[122] = TextFileSerializer.OpenDisk(31620);
			lineToken[123] = TextFileSerializer.OpenDisk(31623);
			lineToken[124] = TextFileSerializer.OpenDisk(31642);
			lineToken[125] = TextFileSerializer.OpenDisk(31649);
			lineToken[126] = TextFileSerializer.OpenDisk(31670);
			lineToken[161] = TextFileSerializer.OpenDisk(31691);
			lineToken[162] = TextFileSerializer.OpenDisk(31712);
			lineToken[163] = TextFileSerializer.OpenDisk(31721);
			lineToken[164] = TextFileSerializer.OpenDisk(31738);
			lineToken[165] = TextFileSerializer.OpenDisk(31755);
			lineToken[166] = TextFileSerializer.OpenDisk(31762);
			lineToken[167] = TextFileSerializer.OpenDisk(31775);
			lineToken[168] = TextFileSerializer.OpenDisk(44713);
			lineToken[169] = TextFileSerializer.OpenDisk(31807);
			lineToken[170] = TextFileSerializer.OpenDisk(31830);
			lineToken[171] = TextFileSerializer.OpenDisk(31855);
			lineToken[172] = TextFileSerializer.OpenDisk(31882);
			lineToken[173] = TextFileSerializer.OpenDisk(31909);
			lineToken[174] = TextFileSerializer.OpenDisk(31938);
			lineToken[175] = TextFileSerializer.OpenDisk(31943);
			lineToken[177] = TextFileSerializer.OpenDisk(31948);
			lineToken[178] = TextFileSerializer.OpenDisk(31961);
			lineToken[179] = TextFileSerializer.OpenDisk(31974);
			lineToken[180] = TextFileSerializer.OpenDisk(31993);
			lineToken[182] = TextFileSerializer.OpenDisk(32022);
			lineToken[183] = TextFileSerializer.OpenDisk(32041);
			lineToken[184] = TextFileSerializer.OpenDisk(32054);
			lineToken[185] = TextFileSerializer.OpenDisk(32083);
			lineToken[186] = TextFileSerializer.OpenDisk(32108);
			lineToken[187] = TextFileSerializer.OpenDisk(32135);
			lineToken[188] = TextFileSerializer.OpenDisk(32164);
			lineToken[189] = TextFileSerializer.OpenDisk(32181);
			lineToken[191] = TextFileSerializer.OpenDisk(32204);
			lineToken[193] = TextFileSerializer.OpenDisk(32229);
			lineToken[194] = TextFileSerializer.OpenDisk(32240);
			lineToken[195] = TextFileSerializer.OpenDisk(32251);
			lineToken[196] = TextFileSerializer.OpenDisk(32272);
			lineToken[197] = TextFileSerializer.OpenDisk(32283);
			lineToken[198] = TextFileSerializer.OpenDisk(32296);
			lineToken[199] = TextFileSerializer.OpenDisk(32307);
			lineToken[200] = TextFileSerializer.OpenDisk(32326);
			lineToken[202] = TextFileSerializer.OpenDisk(32343);
			lineToken[203] = TextFileSerializer.OpenDisk(32352);
			lineToken[205] = TextFileSerializer.OpenDisk(32367);
			lineToken[206] = TextFileSerializer.OpenDisk(32392);
			lineToken[207] = TextFileSerializer.OpenDisk(32405);
			lineToken[208] = TextFileSerializer.OpenDisk(32416);
			lineToken[225] = TextFileSerializer.OpenDisk(32429);
			lineToken[227] = TextFileSerializer.OpenDisk(32434);
			lineToken[232] = TextFileSerializer.OpenDisk(32457);
			lineToken[233] = TextFileSerializer.OpenDisk(32470);
			lineToken[234] = TextFileSerializer.OpenDisk(32483);
			lineToken[235] = TextFileSerializer.OpenDisk(32488);
			lineToken[241] = TextFileSerializer.OpenDisk(32513);
			lineToken[245] = TextFileSerializer.OpenDisk(32518);
			lineToken[248] = TextFileSerializer.OpenDisk(32535);
			lineToken[249] = TextFileSerializer.OpenDisk(32548);
			lineToken[250] = TextFileSerializer.OpenDisk(32561);
			lineToken[251] = TextFileSerializer.OpenDisk(32566);
		}

		/// <summary>
		/// Builds the same table as GenerateStream into idInitialized, so the two tables start out
		/// equal.
		/// </summary>
		private void CopyDirectory()
		{
			idInitialized = new string[256];
			for (int i = 0; i < idInitialized.Length; i++)
			{
				idInitialized[i] = TextFileSerializer.OpenDisk(30907);
			}

			idInitialized[32] = TextFileSerializer.OpenDisk(30922);
			idInitialized[33] = TextFileSerializer.OpenDisk(30933);
			idInitialized[34] = TextFileSerializer.OpenDisk(30946);
			idInitialized[35] = TextFileSerializer.OpenDisk(30963);
			idInitialized[36] = TextFileSerializer.OpenDisk(30984);
			idInitialized[37] = TextFileSerializer.OpenDisk(30997);
			idInitialized[38] = TextFileSerializer.OpenDisk(31012);
			idInitialized[39] = TextFileSerializer.OpenDisk(31031);
			idInitialized[40] = TextFileSerializer.OpenDisk(31052);
			idInitialized[41] = TextFileSerializer.OpenDisk(31071);
			idInitialized[42] = TextFileSerializer.OpenDisk(31092);
			idInitialized[43] = TextFileSerializer.OpenDisk(31109);
			idInitialized[44] = TextFileSerializer.OpenDisk(31118);
			idInitialized[45] = TextFileSerializer.OpenDisk(31129);
			idInitialized[46] = TextFileSerializer.OpenDisk(31142);
			idInitialized[47] = TextFileSerializer.OpenDisk(31155);
			idInitialized[48] = TextFileSerializer.OpenDisk(31166);
			idInitialized[49] = TextFileSerializer.OpenDisk(31175);
			idInitialized[50] = TextFileSerializer.OpenDisk(31182);
			idInitialized[51] = TextFileSerializer.OpenDisk(31189);
			idInitialized[52] = TextFileSerializer.OpenDisk(31200);
			idInitialized[53] = TextFileSerializer.OpenDisk(31209);
			idInitialized[54] = TextFileSerializer.OpenDisk(31218);
			idInitialized[55] = TextFileSerializer.OpenDisk(31225);
			idInitialized[56] = TextFileSerializer.OpenDisk(31236);
			idInitialized[57] = TextFileSerializer.OpenDisk(31247);
			idInitialized[58] = TextFileSerializer.OpenDisk(31256);
			idInitialized[59] = TextFileSerializer.OpenDisk(31267);
			idInitialized[60] = TextFileSerializer.OpenDisk(31286);
			idInitialized[61] = TextFileSerializer.OpenDisk(31295);
			idInitialized[62] = TextFileSerializer.OpenDisk(31306);
			idInitialized[63] = TextFileSerializer.OpenDisk(31321);
			idInitialized[64] = TextFileSerializer.OpenDisk(31338);
			idInitialized[65] = TextFileSerializer.OpenDisk(31343);
			idInitialized[66] = TextFileSerializer.OpenDisk(31346);
			idInitialized[67] = TextFileSerializer.OpenDisk(31349);
			idInitialized[68] = TextFileSerializer.OpenDisk(31352);
			idInitialized[69] = TextFileSerializer.OpenDisk(31355);
			idInitialized[70] = TextFileSerializer.OpenDisk(31358);
			idInitialized[71] = TextFileSerializer.OpenDisk(31361);
			idInitialized[72] = TextFileSerializer.OpenDisk(166);
			idInitialized[73] = TextFileSerializer.OpenDisk(31364);
			idInitialized[74] = TextFileSerializer.OpenDisk(31367);
			idInitialized[75] = TextFileSerializer.OpenDisk(31370);
			idInitialized[76] = TextFileSerializer.OpenDisk(31373);
			idInitialized[77] = TextFileSerializer.OpenDisk(31376);
			idInitialized[78] = TextFileSerializer.OpenDisk(31379);
			idInitialized[79] = TextFileSerializer.OpenDisk(31382);
			idInitialized[80] = TextFileSerializer.OpenDisk(31385);
			idInitialized[81] = TextFileSerializer.OpenDisk(31388);
			idInitialized[82] = TextFileSerializer.OpenDisk(31391);
			idInitialized[83] = TextFileSerializer.OpenDisk(31394);
			idInitialized[84] = TextFileSerializer.OpenDisk(31397);
			idInitialized[85] = TextFileSerializer.OpenDisk(31400);
			idInitialized[86] = TextFileSerializer.OpenDisk(163);
			idInitialized[87] = TextFileSerializer.OpenDisk(31403);
			idInitialized[88] = TextFileSerializer.OpenDisk(31406);
			idInitialized[89] = TextFileSerializer.OpenDisk(31409);
			idInitialized[90] = TextFileSerializer.OpenDisk(31412);
			idInitialized[91] = TextFileSerializer.OpenDisk(31415);
			idInitialized[92] = TextFileSerializer.OpenDisk(31438);
			idInitialized[93] = TextFileSerializer.OpenDisk(31457);
			idInitialized[94] = TextFileSerializer.OpenDisk(31482);
			idInitialized[95] = TextFileSerializer.OpenDisk(31505);
			idInitialized[96] = TextFileSerializer.OpenDisk(31526);
			idInitialized[97] = TextFileSerializer.OpenDisk(31545);
			idInitialized[98] = TextFileSerializer.OpenDisk(31548);
			idInitialized[99] = TextFileSerializer.OpenDisk(31551);
			idInitialized[100] = TextFileSerializer.OpenDisk(31554);
			idInitialized[101] = TextFileSerializer.OpenDisk(31557);
			idInitialized[102] = TextFileSerializer.OpenDisk(31560);
			idInitialized[103] = TextFileSerializer.OpenDisk(31563);
			idInitialized[104] = TextFileSerializer.OpenDisk(31566);
			idInitialized[105] = TextFileSerializer.OpenDisk(31569);
			idInitialized[106] = TextFileSerializer.OpenDisk(31572);
			idInitialized[107] = TextFileSerializer.OpenDisk(31575);
			idInitialized[108] = TextFileSerializer.OpenDisk(31578);
			idInitialized[109] = TextFileSerializer.OpenDisk(31581);
			idInitialized[110] = TextFileSerializer.OpenDisk(31584);
			idInitialized[111] = TextFileSerializer.OpenDisk(31587);
			idInitialized[112] = TextFileSerializer.OpenDisk(31590);
			idInitialized[113] = TextFileSerializer.OpenDisk(31593);
			idInitialized[114] = TextFileSerializer.OpenDisk(31596);
			idInitialized[115] = TextFileSerializer.OpenDisk(31599);
			idInitialized[116] = TextFileSerializer.OpenDisk(31602);
			idInitialized[117] = TextFileSerializer.OpenDisk(31605);
			idInitialized[118] = TextFileSerializer.OpenDisk(31608);
			idInitialized[119] = TextFileSerializer.OpenDisk(31611);
			idInitialized[120] = TextFileSerializer.OpenDisk(31614);
			idInitialized[121] = TextFileSerializer.OpenDisk(31617);
			idInitialized[122] = TextFileSerializer.OpenDisk(31620);
			idInitialized[123] = TextFileSerializer.OpenDisk(31623);
			idInitialized[124] = TextFileSerializer.OpenDisk(31642);
			idInitialized[125] = TextFileSerializer.OpenDisk(31649);
			idInitialized[126] = TextFileSerializer.OpenDisk(31670);
			idInitialized[161] = TextFileSerializer.OpenDisk(31691);
			idInitialized[162] = TextFileSerializer.OpenDisk(31712);
			idInitialized[163] = TextFileSerializer.OpenDisk(31721);
			idInitialized[164] = TextFileSerializer.OpenDisk(31738);
			idInitialized[165] = TextFileSerializer.OpenDisk(31755);
			idInitialized[166] = TextFileSerializer.OpenDisk(31762);
			idInitialized[167] = TextFileSerializer.OpenDisk(31775);
			idInitialized[168] = TextFileSerializer.OpenDisk(44713);
			idInitialized[169] = TextFileSerializer.OpenDisk(31807);
			idInitialized[170] = TextFileSerializer.OpenDisk(31830);
			idInitialized[171] = TextFileSerializer.OpenDisk(31855);
			idInitialized[172] = TextFileSerializer.OpenDisk(31882);
			idInitialized[173] = TextFileSerializer.OpenDisk(31909);
			idInitialized[174] = TextFileSerializer.OpenDisk(31938);
			idInitialized[175] = TextFileSerializer.OpenDisk(31943);
			idInitialized[177] = TextFileSerializer.OpenDisk(31948);
			idInitialized[178] = TextFileSerializer.OpenDisk(31961);
			idInitialized[179] = TextFileSerializer.OpenDisk(31974);
			idInitialized[180] = TextFileSerializer.OpenDisk(31993);
			idInitialized[182] = TextFileSerializer.OpenDisk(32022);
			idInitialized[183] = TextFileSerializer.OpenDisk(32041);
			idInitialized[184] = TextFileSerializer.OpenDisk(32054);
			idInitialized[185] = TextFileSerializer.OpenDisk(32083);
			idInitialized[186] = TextFileSerializer.OpenDisk(32108);
			idInitialized[187] = TextFileSerializer.OpenDisk(32135);
			idInitialized[188] = TextFileSerializer.OpenDisk(32164);
			idInitialized[189] = TextFileSerializer.OpenDisk(32181);
			idInitialized[191] = TextFileSerializer.OpenDisk(32204);
			idInitialized[193] = TextFileSerializer.OpenDisk(32229);
			idInitialized[194] = TextFileSerializer.OpenDisk(32240);
			idInitialized[195] = TextFileSerializer.OpenDisk(32251);
			idInitialized[196] = TextFileSerializer.OpenDisk(32272);
			idInitialized[197] = TextFileSerializer.OpenDisk(32283);
			idInitialized[198] = TextFileSerializer.OpenDisk(32296);
			idInitialized[199] = TextFileSerializer.OpenDisk(32307);
			idInitialized[200] = TextFileSerializer.OpenDisk(32326);
			idInitialized[202] = TextFileSerializer.OpenDisk(32343);
			idInitialized[203] = TextFileSerializer.OpenDisk(32352);
			idInitialized[205] = TextFileSerializer.OpenDisk(32367);
			idInitialized[206] = TextFileSerializer.OpenDisk(32392);
			idInitialized[207] = TextFileSerializer.OpenDisk(32405);
			idInitialized[208] = TextFileSerializer.OpenDisk(32416);
			idInitialized[225] = TextFileSerializer.OpenDisk(32429);
			idInitialized[227] = TextFileSerializer.OpenDisk(32434);
			idInitialized[232] = TextFileSerializer.OpenDisk(32457);
			idInitialized[233] = TextFileSerializer.OpenDisk(32470);
			idInitialized[234] = TextFileSerializer.OpenDisk(32483);
			idInitialized[235] = TextFileSerializer.OpenDisk(32488);
			idInitialized[241] = TextFileSerializer.OpenDisk(32513);
			idInitialized[245] = TextFileSerializer.OpenDisk(32518);
			idInitialized[248] = TextFileSerializer.OpenDisk(32535);
			idInitialized[249] = TextFileSerializer.OpenDisk(32548);
			idInitialized[250] = TextFileSerializer.OpenDisk(32561);
			idInitialized[251] = TextFileSerializer.OpenDisk(32566);
		}

		/// <summary>
		/// Maps every code to itself.
		/// </summary>
		internal override int DisableFunction(int firstWindow)
		{
			return firstWindow;
		}

		/// <summary>
		/// Delegates glyph construction to a PathOptions bound to this table.
		/// </summary>
		protected override GlyphDefinition PublishTreeNode(int firstWindow, double currentSession, ExtensibleGraphicPath valuesMap)
		{
			var op = new PathOptions(this);
			var glyph = op.OpenTextFile(firstWindow, valuesMap);
			return glyph;
		}

		/// <summary>
		/// Linear search of currentName for an exact string match. Returns the first matching
		/// index, or 0 when nothing matches, so no match and a match at index 0 give the same
		/// result.
		/// </summary>
		internal override int HideNetwork(string firstWindow)
		{
			var value = 0;
			for (int i = 0; i < currentName.Length; i++)
			{
				if (currentName[i] == firstWindow)
				{
					value = i;
					break;
				}
			}

			return value;
		}

		/// <summary>
		/// Maps the code to a name through currentName, then the name to a named entry; codes of
		/// 256 and above, codes without a name and names without an entry all give null.
		/// </summary>
		internal byte[] BatchBuildFunction(int firstWindow)
		{
			byte[] data = null;

			if (firstWindow < 256)
			{
				var glyphName = currentName[firstWindow];
				if (glyphName != null)
				{
					firstFont.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Same lookup as BatchBuildFunction, but the name comes from idInitialized.
		/// </summary>
		internal byte[] SearchToolbox(int firstWindow)
		{
			byte[] data = null;

			if (firstWindow < 256)
			{
				var glyphName = idInitialized[firstWindow];
				if (glyphName != null)
				{
					firstFont.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Returns the entry ClonePackage stored under this index, or null if that index was never
		/// loaded.
		/// </summary>
		internal byte[] PublishDeployment(int firstWindow)
		{
			byte[] data;
			activeVersion.TryGetValue(firstWindow, out data);
			return data;
		}

		/// <summary>
		/// Loads the whole font from a stream positioned at its start. It must run before the
		/// lookup methods, the units value or CloseTemplate are used.
		/// </summary>
		internal void RebuildDialog(Stream firstWindow)
		{
			// The header is read until its end marker or 16384 bytes, whichever comes first.
			var headBytes = new byte[16384];
			var headSize = UncheckVector(firstWindow, headBytes);

			// Body bytes beyond 256000 are not read.
			var data = new byte[256000];
			var dataSize = RegisterDevice(firstWindow, data);

			int offset = 0;
			// A body that starts with 0x80 followed by 1 or 2 carries a 6-byte prefix, which is
			// skipped before decrypting.
			if (data[0] == 0x80)
			{
				if (data[1] == 1 || data[1] == 2)
				{
					offset = 6;
				}
			}

			// Decrypts with seed 55665 and drops the first 4 plain bytes; for example, 1000 body
			// bytes with no prefix give 996 decrypted bytes.
			data = ExtractActivator(data, offset, dataSize, 55665, 4);
			dataSize = data.Length;

			// The header fields come from the plain header bytes. OrderPackage must run before the
			// two entry readers, because each entry drops namesSet leading bytes.
			DeleteNetwork(headBytes, headSize);
			OrderPackage(data, dataSize);
			ConnectDockingPane(data, dataSize);
			RegisterAssembly(data, dataSize);

			//init glyph count
			FreeBookmark = firstFont.Count;

			//init units
			if (optionsAvailable == null)
			{
				uriList = 1000;
			}
			else
			{
				// Units are the rounded reciprocal of M11: M11 = 0.001 gives 1 / 0.001 + 0.5 =
				// 1000.5, which is stored as 1000.
				uriList = (ushort)(1 / optionsAvailable.M11 + 0.5);
			}

			//init cmap
			rootKeywords = new OtfEncodingRecordTable[1];

			// The same record object is both the only table entry and nextUserData, so a change to
			// one shows in the other.
			OtfEncodingRecordTable enclrTable = new OtfEncodingRecordTable();
			enclrTable.PlatformID = 3; //WinPlatform
			enclrTable.EncodingID = 1; //Unicode
			enclrTable.Encoding = PdfFontEncoding.Unicode;

			rootKeywords[0] = enclrTable;
			nextUserData = enclrTable;
		}

		/// <summary>
		/// Copies stream bytes one at a time until the buffer is full, the stream ends, or a byte
		/// 99 completes a five-byte marker. The marker is compared backwards from the current byte
		/// against the first five chars of the OpenDisk string. The loop breaks before index is
		/// incremented, so the count excludes that final byte, while the stream is left just after
		/// it.
		/// </summary>
		private int UncheckVector(Stream firstWindow, byte[] currentSession)
		{
			var index = 0;
			while (index < currentSession.Length)
			{
				var nextByte = firstWindow.ReadByte();
				if (nextByte == -1)
				{
					break;
				}

				currentSession[index] = (byte)nextByte;
				if (currentSession[index] == 99)
				{
					var endStream = TextFileSerializer.OpenDisk(44732);

					var j = 4;
					var k = index;
					var found = true;
					while (k >= 0 && j >= 0)
					{
						if (currentSession[k] != endStream[j])
						{
							found = false;
							break;
						}

						k--;
						j--;
					}

					// A comparison cut short by the start of the buffer with more than one marker
					// char still unchecked is not taken as a match.
					if (j > 0)
					{
						found = false;
					}

					if (found)
					{
						break;
					}
				}

				index++;
			}

			return index;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then moves back one position so the first non-blank byte is
		/// read again; this needs a seekable stream. Reads at most the buffer length and returns
		/// the count actually read.
		/// </summary>
		private int RegisterDevice(Stream firstWindow, byte[] currentSession)
		{
			var b = (int)firstWindow.ReadByte();
			while ((b == 32) || (b == 10) || (b == 13))
			{
				b = (int)firstWindow.ReadByte();
			}

			firstWindow.Position = firstWindow.Position - 1;
			var glyphSize = (int)(firstWindow.Length - firstWindow.Position);
			var dataSize = firstWindow.Read(currentSession, 0, Math.Min(glyphSize, currentSession.Length));
			return dataSize;
		}

		/// <summary>
		/// Decrypts valuesMap bytes starting at currentSession with seed valuesToken and discards
		/// the first queryInitialized plain bytes. A negative discard count copies the bytes
		/// unchanged instead. The length is first clamped to what the array holds after the start.
		/// </summary>
		private byte[] ExtractActivator(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, int queryInitialized)
		{
			byte[] newData = null;
			valuesMap = Math.Max(0, Math.Min(valuesMap, firstWindow.Length - currentSession));
			if (queryInitialized >= 0)
			{
				// For example, 10 cipher bytes with 4 discarded give 6 output bytes; fewer cipher
				// bytes than the discard count give an empty array.
				newData = new byte[Math.Max(0, valuesMap - queryInitialized)];
				var c1 = 52845;
				var c2 = 22719;

				long r = valuesToken;

				for (int i = currentSession; i < currentSession + valuesMap; i++)
				{
					if (i - currentSession >= queryInitialized)
					{
						// Each plain byte is the cipher byte XORed with bits 8-15 of the running
						// key.
						newData[i - currentSession - queryInitialized] = (byte)(firstWindow[i] ^ (byte)(r >> 8));
					}

					// The key advances from the cipher byte, not the plain byte. r is never
					// masked, but only its low 16 bits reach the output, and under addition and
					// multiplication those bits never depend on higher ones, so the result matches
					// a 16-bit key.
					r = ((firstWindow[i] + r) * c1 + c2);
				}
			}
			else
			{
				newData = new byte[valuesMap];
				Buffer.BlockCopy(firstWindow, currentSession, newData, 0, valuesMap);
			}

			return newData;
		}

		/// <summary>
		/// Finds the string's chars as bytes anywhere in the array, using a right-to-left compare
		/// and bad-character shifts. Returns the 0-based start of the first match, or -1.
		/// </summary>
		private int RemoveGroup(byte[] firstWindow, int currentSession, int valuesMap, string valuesToken)
		{
			var a = 0;
			var i = 0;
			for (; i < 256; i++)
			{
				// Bytes that do not occur in the pattern shift the window by the full pattern
				// length.
				fontCollection[i] = valuesToken.Length;
			}

			i = 1;
			while (i <= valuesToken.Length)
			{
				// Later occurrences overwrite earlier ones, so each char shifts by its distance
				// from the pattern end, and the last char gets 0.
				fontCollection[valuesToken[i - 1]] = valuesToken.Length - i;
				i++;
			}

			var n = valuesToken.Length;
			var i2 = firstWindow.Length;

			// a is a 1-based end position in the data and i is the pattern position being
			// compared; both move left on each matching byte.
			a = n;
			i = a;

			do
			{
				if (firstWindow[a - 1] == valuesToken[i - 1])
				{
					a--;
					i--;
				}
				else
				{
					// On a mismatch the window moves right by the larger of the table shift and
					// the matched distance plus one, and the compare restarts at the pattern end.
					// Example, pattern ab in xab: a=2 compares a against b and shifts to a=3; then
					// b and a both match, leaving a=1, the match start.
					if (n - i + 1 > fontCollection[firstWindow[a - 1]])
					{
						a += (n - i + 1);
					}
					else
					{
						a += fontCollection[firstWindow[a - 1]];
					}

					i = n;
				}
			}
			while ((i >= 1) && (a <= i2));

			// A window that has reached or passed the end of the data means no match.
			if (a >= i2)
			{
				return -1;
			}
			return a;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next run of other bytes into valuesToken,
		/// stopping at a blank, the limit or a full buffer. Returns the position after the token
		/// and gives its length through queryInitialized; a length of 0 means the limit was
		/// reached. Tabs are not treated as separators.
		/// </summary>
		private int FormatDisk(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, out int queryInitialized)
		{
			var length = 0;

			while (currentSession < valuesMap)
			{
				if ((firstWindow[currentSession] == 32) || (firstWindow[currentSession] == 13) || (firstWindow[currentSession] == 10))
				{
					currentSession++;
				}
				else
				{
					break;
				}
			}

			while ((currentSession < valuesMap) && (length < valuesToken.Length))
			{
				if ((firstWindow[currentSession] != 32) && (firstWindow[currentSession] != 13) && (firstWindow[currentSession] != 10))
				{
					valuesToken[length] = firstWindow[currentSession];
					currentSession++;
					length++;
				}
				else
				{
					break;
				}
			}

			queryInitialized = length;
			return currentSession;
		}

		/// <summary>
		/// Reads one token as FormatDisk does and converts its chars to an unsigned decimal. For
		/// example, 123 gives 3*1 + 2*10 + 1*100 = 123, and an empty token gives 0. Non-digit chars
		/// are not rejected; each adds (char - 48) times its place value.
		/// </summary>
		private int ClearControl(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, out int queryInitialized)
		{
			int a = 0;
			while ((currentSession < valuesMap) && ((firstWindow[currentSession] == 32) || (firstWindow[currentSession] == 13) || (firstWindow[currentSession] == 10)))
			{
				currentSession++;
			}

			while ((currentSession < valuesMap) && (a < valuesToken.Length) && (firstWindow[currentSession] != 32) && (firstWindow[currentSession] != 13) && (firstWindow[currentSession] != 10))
			{
				valuesToken[a] = firstWindow[currentSession];
				currentSession++;
				a++;
			}

			queryInitialized = 0;
			a--;
			var k = 1;
			while (a >= 0)
			{
				queryInitialized = queryInitialized + (valuesToken[a] - 48) * k;
				k *= 10;
				a--;
			}

			return currentSession;
		}

		/// <summary>
		/// Reads a bracketed list of numbers. After blanks, one opening char is skipped if present,
		/// then tokens are parsed until one ends with the closing char, which is stripped first;
		/// for example, [1 0 0 1 0 0] yields six values.
		/// </summary>
		private double[] AddProcess(byte[] firstWindow, int currentSession, int valuesMap, char valuesToken, char queryInitialized)
		{
			var result = new List<double>();

			var queryYet = 0;

			var value = 0.0;

			var createState = false;

			while ((currentSession < valuesMap) && (firstWindow[currentSession] == 32 || firstWindow[currentSession] == 13 || firstWindow[currentSession] == 10))
			{
				currentSession++;
			}

			if (currentSession < valuesMap)
			{
				if (firstWindow[currentSession] == valuesToken)
				{
					currentSession++;
				}

				do
				{
					currentSession = FormatDisk(firstWindow, currentSession, valuesMap, this.firstWindow, out queryYet);
					// Reading stops without adding the token if the token is empty or ends exactly
					// at the limit.
					if ((queryYet == 0) || (currentSession >= valuesMap))
					{
						break;
					}

					if (this.firstWindow[queryYet - 1] == queryInitialized)
					{
						queryYet--;
						// A lone closing char ends the list without adding a value.
						if (queryYet == 0)
						{
							break;
						}

						createState = true;
					}

					// Numbers are parsed with the invariant culture; a token that does not parse
					// adds 0.
					double.TryParse(Encoding.UTF8.GetString(this.firstWindow, 0, queryYet), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					result.Add(value);
				}
				while (!createState);
			}

			return result.ToArray();
		}

		/// <summary>
		/// True only when the lengths match and the first currentSession bytes equal the string's
		/// chars one for one.
		/// </summary>
		private bool PrintStore(byte[] firstWindow, int currentSession, string valuesMap)
		{
			if (currentSession != valuesMap.Length)
			{
				return false;
			}

			for (int i = 0; i < currentSession; i++)
			{
				if (firstWindow[i] != valuesMap[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads three header fields, each located by a keyword from OpenDisk. The first is a
		/// six-number matrix and the second a four-number bounding box. The third is a code table:
		/// either a single marker token, which sets rootVersion and keeps the defaults, or a count
		/// followed by entries that rename codes.
		/// </summary>
		private void DeleteNetwork(byte[] firstWindow, int currentSession)
		{
			var length = 0;

			int keyIndex = 0;

			var i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44743));
			if (i != -1)
			{
				double[] values = AddProcess(firstWindow, i + TextFileSerializer.OpenDisk(44743).Length, currentSession, '[', ']');
				// Fewer than six numbers leave optionsAvailable null.
				if (values.Length >= 6)
				{
					optionsAvailable = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44766));
			if (i != -1)
			{
				double[] values = AddProcess(firstWindow, i + TextFileSerializer.OpenDisk(44766).Length, currentSession, '[', ']');
				// Fewer than four numbers leave namesHeader unchanged.
				if (values.Length >= 4)
				{
					namesHeader = new BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44785));
			if (i != -1)
			{
				keyIndex = FormatDisk(firstWindow, i + TextFileSerializer.OpenDisk(44785).Length, currentSession, this.firstWindow, out length);

				bool queryYet = false;

				var keyState = -1;

				bool keyToken = false;

				int c = 0;

				// rootVersion is set from the token after the keyword whenever that keyword is
				// found.
				rootVersion = PrintStore(this.firstWindow, length, TextFileSerializer.OpenDisk(44804));
				if (!rootVersion)
				{
					int n = 0;
					var leftState = int.TryParse(Encoding.UTF8.GetString(this.firstWindow, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out n);

					// Any count above zero starts the scan; the count itself does not limit how
					// many entries are read.
					if (n > 0)
					{
						do
						{
							keyIndex = FormatDisk(firstWindow, keyIndex, currentSession, this.firstWindow, out length);

							if ((length == 0) || (keyIndex >= currentSession))
							{
								break;
							}

							// Scans the tokens with a small state machine. A marker token moves to
							// state 1. In state 1, an integer code in the range 0-255 moves to
							// state 2. In state 2, the next token minus its first char becomes
							// that code's name. In any other state, a token equal to the end
							// string stops the scan, as do an empty token or the end of the
							// header.
							queryYet = PrintStore(this.firstWindow, length, TextFileSerializer.OpenDisk(44837));
							if (queryYet)
							{
								keyState = 1;
							}
							else
							{
								if (keyState == 1)
								{
									keyToken = int.TryParse(Encoding.UTF8.GetString(this.firstWindow, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out c);
									if (keyToken && c >= 0 && c < lineToken.Length && c < idInitialized.Length)
									{
										keyState = 2;
									}
								}
								else
								{
									if (keyState == 2)
									{
										var queryInitialized = Encoding.UTF8.GetString(this.firstWindow, 0, length);
										// Both tables are renamed together, so lineToken and
										// idInitialized stay equal.
										lineToken[c] = queryInitialized.Substring(1);
										idInitialized[c] = queryInitialized.Substring(1);
										keyState = -1;
									}
									else
									{
										if (PrintStore(this.firstWindow, length, TextFileSerializer.OpenDisk(44844)))
										{
											break;
										}
									}
								}
							}
						}
						while (true);
					}
				}
			}
		}

		/// <summary>
		/// Finds its keyword in the decrypted body, reads the token six bytes past the match start
		/// and parses it into namesSet. A missing keyword or an empty token keeps the default of 4.
		/// </summary>
		private void OrderPackage(byte[] firstWindow, int currentSession)
		{
			int i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44861));
			if (i == -1)
			{
				return;
			}

			i += 6;

			int n = 0;
			FormatDisk(firstWindow, i, currentSession, this.firstWindow, out n);
			if (n > 0)
			{
				// A token that does not parse as an integer sets namesSet to 0, so later entries
				// drop no bytes.
				var leftState = int.TryParse(Encoding.UTF8.GetString(this.firstWindow, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out namesSet);
			}
		}

		/// <summary>
		/// Reads the count after its keyword and scans forward to the first entry marker. It then
		/// calls ClonePackage once per counted entry, each call resuming where the previous one
		/// stopped. If no marker is found, no indexed entries are loaded.
		/// </summary>
		private void ConnectDockingPane(byte[] firstWindow, int currentSession)
		{
			int i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44874));
			if (i == -1)
			{
				return;
			}

			i += 6;

			int n = 0;
			i = ClearControl(firstWindow, i, currentSession, this.firstWindow, out n);

			int length = 0;
			var queryYet = false;

			do
			{
				i = FormatDisk(firstWindow, i, currentSession, this.firstWindow, out length);
				if ((length == 0) || (i >= currentSession))
				{
					break;
				}

				queryYet = PrintStore(this.firstWindow, length, TextFileSerializer.OpenDisk(44837));
			}
			while (!queryYet);

			if (queryYet)
			{
				// Steps back three bytes, because ClonePackage starts by reading a token and
				// returns unless that token is the marker.
				i = i - 3;

				for (int j = 0; j < n; j++)
				{
					ClonePackage(firstWindow, currentSession, ref i);
				}
			}
		}

		/// <summary>
		/// Reads one indexed entry in this order: marker, index, byte length, one more token, a
		/// single separator byte, then that many encrypted bytes. Any missing part returns early
		/// with valuesMap left where reading stopped, so the next call resumes from there.
		/// </summary>
		private void ClonePackage(byte[] firstWindow, int currentSession, ref int valuesMap)
		{
			int length;
			valuesMap = FormatDisk(firstWindow, valuesMap, currentSession, this.firstWindow, out length);
			if ((length == 0) || (valuesMap >= currentSession))
			{
				return;
			}

			var state = PrintStore(this.firstWindow, length, TextFileSerializer.OpenDisk(44837));
			if (!state)
			{
				return;
			}

			int value = 0;

			int key = 0;

			valuesMap = ClearControl(firstWindow, valuesMap, currentSession, this.firstWindow, out value);

			if (value >= 0)
			{
				key = 0;

				valuesMap = ClearControl(firstWindow, valuesMap, currentSession, this.firstWindow, out key);

				if (key > 0)
				{
					valuesMap = FormatDisk(firstWindow, valuesMap, currentSession, this.firstWindow, out length);

					// Skips exactly one byte after the token; the entry's bytes start right after
					// it.
					valuesMap = valuesMap + 1;

					// An entry that would run past the end of the body is not stored.
					if (key > currentSession - valuesMap)
					{
						return;
					}

					// Entries use seed 4330 and drop namesSet leading plain bytes.
					var data = ExtractActivator(firstWindow, valuesMap, key, 4330, namesSet);
					activeVersion[value] = data;

					valuesMap = valuesMap + key;

					// Advances to the next CR or LF, so the next call starts at the following
					// entry.
					while (valuesMap < currentSession && firstWindow[valuesMap] != 10 && firstWindow[valuesMap] != 13)
					{
						valuesMap = valuesMap + 1;
					}
				}
			}
		}

		/// <summary>
		/// Reads the count twelve bytes past the keyword's match start, moves to the first byte 47
		/// (a slash) and reads that many named entries.
		/// </summary>
		private void RegisterAssembly(byte[] firstWindow, int currentSession)
		{
			int i = RemoveGroup(firstWindow, 0, currentSession, TextFileSerializer.OpenDisk(44887));
			if (i == -1)
			{
				return;
			}

			i += 12;

			int n = 0;
			i = ClearControl(firstWindow, i, currentSession, this.firstWindow, out n);

			while (i < currentSession && firstWindow[i] != 47)
			{
				i++;
			}

			for (int j = 0; j < n; j++)
			{
				ExtractNetwork(firstWindow, currentSession, ref i);
			}
		}

		/// <summary>
		/// Reads one named entry: a token starting with a slash (stripped to form the key), a byte
		/// length, one more token, a separator byte and that many encrypted bytes. It returns
		/// without storing when the cursor is not on a slash or the length does not fit in the rest
		/// of the body.
		/// </summary>
		private void ExtractNetwork(byte[] firstWindow, int currentSession, ref int valuesMap)
		{
			if ((valuesMap >= firstWindow.Length) || (firstWindow[valuesMap] != 47))
			{
				return;
			}

			int length = 0;
			valuesMap = FormatDisk(firstWindow, valuesMap, currentSession, this.firstWindow, out length);

			string queryInitialized = Encoding.UTF8.GetString(this.firstWindow, 0, length);
			queryInitialized = queryInitialized.Substring(1);

			int c = 0;
			valuesMap = ClearControl(firstWindow, valuesMap, currentSession, this.firstWindow, out c);

			valuesMap = FormatDisk(firstWindow, valuesMap, currentSession, this.firstWindow, out length);

			// Skips exactly one separator byte, so the encrypted bytes start right after it.
			valuesMap = valuesMap + 1;

			if (c < 0 || c > currentSession - valuesMap)
			{
				return;
			}

			// Uses the same seed and discard count as indexed entries, so OrderPackage must
			// already have set namesSet.
			var data = ExtractActivator(firstWindow, valuesMap, c, 4330, namesSet);
			firstFont[queryInitialized] = data;

			valuesMap = valuesMap + c;

			// The token after the data is skipped and trailing blanks are consumed, so the next
			// call starts on the next slash.
			valuesMap = FormatDisk(firstWindow, valuesMap, currentSession, this.firstWindow, out length);
			while ((valuesMap < currentSession) && (firstWindow[valuesMap] == 32 || firstWindow[valuesMap] == 13 || firstWindow[valuesMap] == 10))
			{
				valuesMap = valuesMap + 1;
			}
		}
	}
}
