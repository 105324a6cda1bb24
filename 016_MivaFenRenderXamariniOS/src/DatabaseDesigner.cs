/*
 * Loads a font program made of a clear-text header followed by an encrypted section, and serves
 * its glyph data by code or name. AllocateAssistant drives the whole load. It reads the header up
 * to a marker and takes a matrix, a bounding box and an optional code-to-name table from it. It
 * then decrypts the rest with a running-key cipher and pulls out numbered entries into activeName
 * and named entries into dataInstance, each entry decrypted again with its own seed. Two 256-slot
 * name tables map a code to a name, and the lookups return the bytes for that name. Every token
 * reader shares the previousMessage scratch buffer, so each token must be used before the next
 * read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The constructor fills both name tables with defaults, so the code lookups already work
	/// before AllocateAssistant runs. Until then the entry dictionaries are empty and every lookup
	/// returns null.
	/// </summary>
	internal class DatabaseDesigner : EmulatorDictionary
	{
		/// <summary>
		/// The matrix read from the header; AllocateAssistant derives versionHandle from its M11.
		/// </summary>
		private PdfMatrix childContainer;
		/// <summary>
		/// A 1024-byte scratch buffer shared by every token reader; a token longer than this is cut
		/// at 1024 bytes and the rest is left in the input.
		/// </summary>
		private byte[] previousMessage;
		/// <summary>
		/// The code-to-name table read by BuildProject; it is kept in step with firstPropStore.
		/// </summary>
		private string[] messageCount;
		/// <summary>
		/// The code-to-name table exposed through BatchBuildIcon; it is filled with the same
		/// defaults and overrides as messageCount.
		/// </summary>
		private string[] firstPropStore;
		/// <summary>
		/// The number of leading bytes thrown away when each entry is decrypted; it starts at 4 and
		/// RemoveBitmap may replace it.
		/// </summary>
		private int nodeID;
		/// <summary>
		/// The 256-entry skip table of the substring search in GenerateEditor, rebuilt on each
		/// search.
		/// </summary>
		private int[] messagePosition;
		/// <summary>
		/// Decrypted numbered entries, keyed by the index written before each entry; a repeated
		/// index overwrites the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> activeName;
		/// <summary>
		/// Decrypted named entries, keyed by the name without its leading character; TogglePackage
		/// and BuildProject look names up here.
		/// </summary>
		private Dictionary<string, byte[]> dataInstance;
		private OtfEncodingRecordTable[] keywordsID;
		/// <summary>
		/// Set by CopyToolbar when the token after the encoding marker matches ShowVector(44804);
		/// the default name tables are then kept unchanged.
		/// </summary>
		private bool lockMap;

		internal DatabaseDesigner()
		{
			this.childContainer = new PdfMatrix();
			this.previousMessage = new byte[1024];
			this.messagePosition = new int[256];
			this.nodeID = 4;
			this.activeName = new Dictionary<int, byte[]>();
			this.dataInstance = new Dictionary<string, byte[]>();

			// The base-class field is set before the name tables are built.
			this.parentWindow = AspectEventArgs.firstColor;

			// Both tables must exist before AllocateAssistant, because CopyToolbar writes its
			// overrides into them.
			this.ReduceDeployment();
			this.IncreaseFunction();
		}

		internal bool EnableSymbol
		{
			get { return this.lockMap; }
		}

		internal override string[] BatchBuildIcon
		{
			get { return this.firstPropStore; }
		}

		internal override OtfEncodingRecordTable[] LoadBuilder
		{
			get { return this.keywordsID; }
		}

		/// <summary>
		/// Checks whether a stream starts like the expected format by searching its first 24 bytes
		/// for either of two markers. The stream moves forward by however many bytes Read returns.
		/// If fewer than 24 arrive, the unread slots stay zero and are still decoded and searched.
		/// </summary>
		internal static bool ListRegistry(Stream previousMessage)
		{
			byte[] args = new byte[24];
			previousMessage.Read(args, 0, args.Length);

			string arg = Encoding.UTF8.GetString(args, 0, args.Length);

			if ((arg.IndexOf(CommandResolver.ShowVector(44663)) != -1) || (arg.IndexOf(CommandResolver.ShowVector(44684)) != -1))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds the default table in firstPropStore: every slot gets the ShowVector(30907)
		/// string, then codes 32–126 and a scattered set from 161 to 251 get their own strings.
		/// Slots never named, such as 127–160, keep the fallback.
		/// </summary>
		private void ReduceDeployment()
		{
			this.firstPropStore = new string[256];

			for (int i = 0; i < this.firstPropStore.Length; i++)
			{
				this.firstPropStore[i] = CommandResolver.ShowVector(30907);
			}

			this.firstPropStore[32] = CommandResolver.ShowVector(30922);
			this.firstPropStore[33] = CommandResolver.ShowVector(30933);
			this.firstPropStore[34] = CommandResolver.ShowVector(30946);
			this.firstPropStore[35] = CommandResolver.ShowVector(30963);
			this.firstPropStore[36] = CommandResolver.ShowVector(30984);
			this.firstPropStore[37] = CommandResolver.ShowVector(30997);
			this.firstPropStore[38] = CommandResolver.ShowVector(31012);
			this.firstPropStore[39] = CommandResolver.ShowVector(31031);
			this.firstPropStore[40] = CommandResolver.ShowVector(31052);
			this.firstPropStore[41] = CommandResolver.ShowVector(31071);
			this.firstPropStore[42] = CommandResolver.ShowVector(31092);
			this.firstPropStore[43] = CommandResolver.ShowVector(31109);
			this.firstPropStore[44] = CommandResolver.ShowVector(31118);
			this.firstPropStore[45] = CommandResolver.ShowVector(31129);
			this.firstPropStore[46] = CommandResolver.ShowVector(31142);
			this.firstPropStore[47] = CommandResolver.ShowVector(31155);
			this.firstPropStore[48] = CommandResolver.ShowVector(31166);
			this.firstPropStore[49] = CommandResolver.ShowVector(31175);
			this.firstPropStore[50] = CommandResolver.ShowVector(31182);
			this.firstPropStore[51] = CommandResolver.ShowVector(31189);
			this.firstPropStore[52] = CommandResolver.ShowVector(31200);
			this.firstPropStore[53] = CommandResolver.ShowVector(31209);
			this.firstPropStore[54] = CommandResolver.ShowVector(31218);
			this.firstPropStore[55] = CommandResolver.ShowVector(31225);
			this.firstPropStore[56] = CommandResolver.ShowVector(31236);
			this.firstPropStore[57] = CommandResolver.ShowVector(31247);
			this.firstPropStore[58] = CommandResolver.ShowVector(31256);
			this.firstPropStore[59] = CommandResolver.ShowVector(31267);
			this.firstPropStore[60] = CommandResolver.ShowVector(31286);
			this.firstPropStore[61] = CommandResolver.ShowVector(31295);
			this.firstPropStore[62] = CommandResolver.ShowVector(31306);
			this.firstPropStore[63] = CommandResolver.ShowVector(31321);
			this.firstPropStore[64] = CommandResolver.ShowVector(31338);
			this.firstPropStore[65] = CommandResolver.ShowVector(31343);
			this.firstPropStore[66] = CommandResolver.ShowVector(31346);
			this.firstPropStore[67] = CommandResolver.ShowVector(31349);
			this.firstPropStore[68] = CommandResolver.ShowVector(31352);
			this.firstPropStore[69] = CommandResolver.ShowVector(31355);
			this.firstPropStore[70] = CommandResolver.ShowVector(31358);
			this.firstPropStore[71] = CommandResolver.ShowVector(31361);
			this.firstPropStore[72] = CommandResolver.ShowVector(166);
			this.firstPropStore[73] = CommandResolver.ShowVector(31364);
			this.firstPropStore[74] = CommandResolver.ShowVector(31367);
			this.firstPropStore[75] = CommandResolver.ShowVector(31370);
			this.firstPropStore[76] = CommandResolver.ShowVector(31373);
			this.firstPropStore[77] = CommandResolver.ShowVector(31376);
			this.firstPropStore[78] = CommandResolver.ShowVector(31379);
			this.firstPropStore[79] = CommandResolver.ShowVector(31382);
			this.firstPropStore[80] = CommandResolver.ShowVector(31385);
			this.firstPropStore[81] = CommandResolver.ShowVector(31388);
			this.firstPropStore[82] = CommandResolver.ShowVector(31391);
			this.firstPropStore[83] = CommandResolver.ShowVector(31394);
			this.firstPropStore[84] = CommandResolver.ShowVector(31397);
			this.firstPropStore[85] = CommandResolver.ShowVector(31400);
			this.firstPropStore[86] = CommandResolver.ShowVector(163);
			this.firstPropStore[87] = CommandResolver.ShowVector(31403);
			this.firstPropStore[88] = CommandResolver.ShowVector(31406);
			this.firstPropStore[89] = CommandResolver.ShowVector(31409);
			this.firstPropStore[90] = CommandResolver.ShowVector(31412);
			this.firstPropStore[91] = CommandResolver.ShowVector(31415);
			this.firstPropStore[92] = CommandResolver.ShowVector(31438);
			this.firstPropStore[93] = CommandResolver.ShowVector(31457);
			this.firstPropStore[94] = CommandResolver.ShowVector(31482);
			this.firstPropStore[95] = CommandResolver.ShowVector(31505);
			this.firstPropStore[96] = CommandResolver.ShowVector(31526);
			this.firstPropStore[97] = CommandResolver.ShowVector(31545);
			this.firstPropStore[98] = CommandResolver.ShowVector(31548);
			this.firstPropStore[99] = CommandResolver.ShowVector(31551);
			this.firstPropStore[100] = CommandResolver.ShowVector(31554);
			this.firstPropStore[101] = CommandResolver.ShowVector(31557);
			this.firstPropStore[102] = CommandResolver.ShowVector(31560);
			this.firstPropStore[103] = CommandResolver.ShowVector(31563);
			this.firstPropStore[104] = CommandResolver.ShowVector(31566);
			this.firstPropStore[105] = CommandResolver.ShowVector(31569);
			this.firstPropStore[106] = CommandResolver.ShowVector(31572);
			this.firstPropStore[107] = CommandResolver.ShowVector(31575);
			this.firstPropStore[108] = CommandResolver.ShowVector(31578);
			this.firstPropStore[109] = CommandResolver.ShowVector(31581);
			this.firstPropStore[110] = CommandResolver.ShowVector(31584);
			this.firstPropStore[111] = CommandResolver.ShowVector(31587);
			this.firstPropStore[112] = CommandResolver.ShowVector(31590);
			this.firstPropStore[113] = CommandResolver.ShowVector(31593);
			this.firstPropStore[114] = CommandResolver.ShowVector(31596);
			this.firstPropStore[115] = CommandResolver.ShowVector(31599);
			this.firstPropStore[116] = CommandResolver.ShowVector(31602);
			this.firstPropStore[117] = CommandResolver.ShowVector(31605);
			this.firstPropStore[118] = CommandResolver.ShowVector(31608);
			this.firstPropStore[119] = CommandResolver.ShowVector(31611);
			this.firstPropStore[120] = CommandResolver.ShowVector(31614);
			this.firstPropStore[121] = CommandResolver.ShowVector(31617);
			this.firstPropStore[122] = CommandResolver.ShowVector(31620);
			this.firstPropStore[123] = CommandResolver.ShowVector(31623);
			this.firstPropStore[124] = CommandResolver.ShowVector(31642);
			this.firstPropStore[125] = CommandResolver.ShowVector(31649);
			this.firstPropStore[126] = CommandResolver.ShowVector(31670);
			this.firstPropStore[161] = CommandResolver.ShowVector(31691);
			this.firstPropStore[162] = CommandResolver.ShowVector(31712);
			this.firstPropStore[163] = CommandResolver.ShowVector(31721);
			this.firstPropStore[164] = CommandResolver.ShowVector(31738);
			this.firstPropStore[165] = CommandResolver.ShowVector(31755);
			this.firstPropStore[166] = CommandResolver.ShowVector(31762);
			this.firstPropStore[167] = CommandResolver.ShowVector(31775);
			this.firstPropStore[168] = CommandResolver.ShowVector(44713);
			this.firstPropStore[169] = CommandResolver.ShowVector(31807);
			this.firstPropStore[170] = CommandResolver.ShowVector(31830);
			this.firstPropStore[171] = CommandResolver.ShowVector(31855);
			this.firstPropStore[172] = CommandResolver.ShowVector(31882);
			this.firstPropStore[173] = CommandResolver.ShowVector(31909);
			this.firstPropStore[174] = CommandResolver.ShowVector(31938);
			this.firstPropStore[175] = CommandResolver.ShowVector(31943);
			this.firstPropStore[177] = CommandResolver.ShowVector(31948);
			this.firstPropStore[178] = CommandResolver.ShowVector(31961);
			this.firstPropStore[179] = CommandResolver.ShowVector(31974);
			this.firstPropStore[180] = CommandResolver.ShowVector(31993);
			this.firstPropStore[182] = CommandResolver.ShowVector(32022);
			this.firstPropStore[183] = CommandResolver.ShowVector(32041);
			this.firstPropStore[184] = CommandResolver.ShowVector(32054);
			this.firstPropStore[185] = CommandResolver.ShowVector(32083);
			this.firstPropStore[186] = CommandResolver.ShowVector(32108);
			this.firstPropStore[187] = CommandResolver.ShowVector(32135);
			this.firstPropStore[188] = CommandResolver.ShowVector(32164);
			this.firstPropStore[189] = CommandResolver.ShowVector(32181);
			this.firstPropStore[191] = CommandResolver.ShowVector(32204);
			this.firstPropStore[193] = CommandResolver.ShowVector(32229);
			this.firstPropStore[194] = CommandResolver.ShowVector(32240);
			this.firstPropStore[195] = CommandResolver.ShowVector(32251);
			this.firstPropStore[196] = CommandResolver.ShowVector(32272);
			this.firstPropStore[197] = CommandResolver.ShowVector(32283);
			this.firstPropStore[198] = CommandResolver.ShowVector(32296);
			this.firstPropStore[199] = CommandResolver.ShowVector(32307);
			this.firstPropStore[200] = CommandResolver.ShowVector(32326);
			this.firstPropStore[202] = CommandResolver.ShowVector(32343);
			this.firstPropStore[203] = CommandResolver.ShowVector(32352);
			this.firstPropStore[205] = CommandResolver.ShowVector(32367);
			this.firstPropStore[206] = CommandResolver.ShowVector(32392);
			this.firstPropStore[207] = CommandResolver.ShowVector(32405);
			this.firstPropStore[208] = CommandResolver.ShowVector(32416);
			this.firstPropStore[225] = CommandResolver.ShowVector(32429);
			this.firstPropStore[227] = CommandResolver.ShowVector(32434);
			this.firstPropStore[232] = CommandResolver.ShowVector(32457);
			this.firstPropStore[233] = CommandResolver.ShowVector(32470);
			this.firstPropStore[234] = CommandResolver.ShowVector(32483);
			this.firstPropStore[235] = CommandResolver.ShowVector(32488);
			this.firstPropStore[241] = CommandResolver.ShowVector(32513);
			this.firstPropStore[245] = CommandResolver.ShowVector(32518);
			this.firstPropStore[248] = CommandResolver.ShowVector(32535);
			this.firstPropStore[249] = CommandResolver.ShowVector(32548);
			this.firstPropStore[250] = CommandResolver.ShowVector(32561);
			this.firstPropStore[251] = CommandResolver.ShowVector(32566);
		}

		/// <summary>
		/// Builds messageCount with exactly the same defaults as ReduceDeployment builds for
		/// firstPropStore, so the two tables start equal.
		/// </summary>
		private void IncreaseFunction()
		{
			this.messageCount = new string[256];

			for (int i = 0; i < this.messageCount.Length; i++)
			{
				this.messageCount[i] = CommandResolver.ShowVector(30907);
			}

			this.messageCount[32] = CommandResolver.ShowVector(30922);
			this.messageCount[33] = CommandResolver.ShowVector(30933);
			this.messageCount[34] = CommandResolver.ShowVector(30946);
			this.messageCount[35] = CommandResolver.ShowVector(30963);
			this.messageCount[36] = CommandResolver.ShowVector(30984);
			this.messageCount[37] = CommandResolver.ShowVector(30997);
			this.messageCount[38] = CommandResolver.ShowVector(31012);
			this.messageCount[39] = CommandResolver.ShowVector(31031);
			this.messageCount[40] = CommandResolver.ShowVector(31052);
			this.messageCount[41] = CommandResolver.ShowVector(31071);
			this.messageCount[42] = CommandResolver.ShowVector(31092);
			this.messageCount[43] = CommandResolver.ShowVector(31109);
			this.messageCount[44] = CommandResolver.ShowVector(31118);
			this.messageCount[45] = CommandResolver.ShowVector(31129);
			this.messageCount[46] = CommandResolver.ShowVector(31142);
			this.messageCount[47] = CommandResolver.ShowVector(31155);
			this.messageCount[48] = CommandResolver.ShowVector(31166);
			this.messageCount[49] = CommandResolver.ShowVector(31175);
			this.messageCount[50] = CommandResolver.ShowVector(31182);
			this.messageCount[51] = CommandResolver.ShowVector(31189);
			this.messageCount[52] = CommandResolver.ShowVector(31200);
			this.messageCount[53] = CommandResolver.ShowVector(31209);
			this.messageCount[54] = CommandResolver.ShowVector(31218);
			this.messageCount[55] = CommandResolver.ShowVector(31225);
			this.messageCount[56] = CommandResolver.ShowVector(31236);
			this.messageCount[57] = CommandResolver.ShowVector(31247);
			this.messageCount[58] = CommandResolver.ShowVector(31256);
			this.messageCount[59] = CommandResolver.ShowVector(31267);
			this.messageCount[60] = CommandResolver.ShowVector(31286);
			this.messageCount[61] = CommandResolver.ShowVector(31295);
			this.messageCount[62] = CommandResolver.ShowVector(31306);
			this.messageCount[63] = CommandResolver.ShowVector(31321);
			this.messageCount[64] = CommandResolver.ShowVector(31338);
			this.messageCount[65] = CommandResolver.ShowVector(31343);
			this.messageCount[66] = CommandResolver.ShowVector(31346);
			this.messageCount[67] = CommandResolver.ShowVector(31349);
			this.messageCount[68] = CommandResolver.ShowVector(31352);
			this.messageCount[69] = CommandResolver.ShowVector(31355);
			this.messageCount[70] = CommandResolver.ShowVector(31358);
			this.messageCount[71] = CommandResolver.ShowVector(31361);
			this.messageCount[72] = CommandResolver.ShowVector(166);
			this.messageCount[73] = CommandResolver.ShowVector(31364);
			this.messageCount[74] = CommandResolver.ShowVector(31367);
			this.messageCount[75] = CommandResolver.ShowVector(31370);
			this.messageCount[76] = CommandResolver.ShowVector(31373);
			this.messageCount[77] = CommandResolver.ShowVector(31376);
			this.messageCount[78] = CommandResolver.ShowVector(31379);
			this.messageCount[79] = CommandResolver.ShowVector(31382);
			this.messageCount[80] = CommandResolver.ShowVector(31385);
			this.messageCount[81] = CommandResolver.ShowVector(31388);
			this.messageCount[82] = CommandResolver.ShowVector(31391);
			this.messageCount[83] = CommandResolver.ShowVector(31394);
			this.messageCount[84] = CommandResolver.ShowVector(31397);
			this.messageCount[85] = CommandResolver.ShowVector(31400);
			this.messageCount[86] = CommandResolver.ShowVector(163);
			this.messageCount[87] = CommandResolver.ShowVector(31403);
			this.messageCount[88] = CommandResolver.ShowVector(31406);
			this.messageCount[89] = CommandResolver.ShowVector(31409);
			this.messageCount[90] = CommandResolver.ShowVector(31412);
			this.messageCount[91] = CommandResolver.ShowVector(31415);
			this.messageCount[92] = CommandResolver.ShowVector(31438);
			this.messageCount[93] = CommandResolver.ShowVector(31457);
			this.messageCount[94] = CommandResolver.ShowVector(31482);
			this.messageCount[95] = CommandResolver.ShowVector(31505);
			this.messageCount[96] = CommandResolver.ShowVector(31526);
			this.messageCount[97] = CommandResolver.ShowVector(31545);
			this.messageCount[98] = CommandResolver.ShowVector(31548);
			this.messageCount[99] = CommandResolver.ShowVector(31551);
			this.messageCount[100] = CommandResolver.ShowVector(31554);
			this.messageCount[101] = CommandResolver.ShowVector(31557);
			this.messageCount[102] = CommandResolver.ShowVector(31560);
			this.messageCount[103] = CommandResolver.ShowVector(31563);
			this.messageCount[104] = CommandResolver.ShowVector(31566);
			this.messageCount[105] = CommandResolver.ShowVector(31569);
			this.messageCount[106] = CommandResolver.ShowVector(31572);
			this.messageCount[107] = CommandResolver.ShowVector(31575);
			this.messageCount[108] = CommandResolver.ShowVector(31578);
			this.messageCount[109] = CommandResolver.ShowVector(31581);
			this.messageCount[110] = CommandResolver.ShowVector(31584);
			this.messageCount[111] = CommandResolver.ShowVector(31587);
			this.messageCount[112] = CommandResolver.ShowVector(31590);
			this.messageCount[113] = CommandResolver.ShowVector(31593);
			this.messageCount[114] = CommandResolver.ShowVector(31596);
			this.messageCount[115] = CommandResolver.ShowVector(31599);
			this.messageCount[116] = CommandResolver.ShowVector(31602);
			this.messageCount[117] = CommandResolver.ShowVector(31605);
			this.messageCount[118] = CommandResolver.ShowVector(31608);
			this.messageCount[119] = CommandResolver.ShowVector(31611);
			this.messageCount[120] = CommandResolver.ShowVector(31614);
			this.messageCount[121] = CommandResolver.ShowVector(31617);
			this.messageCount[122] = CommandResolver.ShowVector(31620);
			this.messageCount[123] = CommandResolver.ShowVector(31623);
			this.messageCount[124] = CommandResolver.ShowVector(31642);
			this.messageCount[125] = CommandResolver.ShowVector(31649);
			this.messageCount[126] = CommandResolver.ShowVector(31670);
			this.messageCount[161] = CommandResolver.ShowVector(31691);
			this.messageCount[162] = CommandResolver.ShowVector(31712);
			this.messageCount[163] = CommandResolver.ShowVector(31721);
			this.messageCount[164] = CommandResolver.ShowVector(31738);
			this.messageCount[165] = CommandResolver.ShowVector(31755);
			this.messageCount[166] = CommandResolver.ShowVector(31762);
			this.messageCount[167] = CommandResolver.ShowVector(31775);
			this.messageCount[168] = CommandResolver.ShowVector(44713);
			this.messageCount[169] = CommandResolver.ShowVector(31807);
			this.messageCount[170] = CommandResolver.ShowVector(31830);
			this.messageCount[171] = CommandResolver.ShowVector(31855);
			this.messageCount[172] = CommandResolver.ShowVector(31882);
			this.messageCount[173] = CommandResolver.ShowVector(31909);
			this.messageCount[174] = CommandResolver.ShowVector(31938);
			this.messageCount[175] = CommandResolver.ShowVector(31943);
			this.messageCount[177] = CommandResolver.ShowVector(31948);
			this.messageCount[178] = CommandResolver.ShowVector(31961);
			this.messageCount[179] = CommandResolver.ShowVector(31974);
			this.messageCount[180] = CommandResolver.ShowVector(31993);
			this.messageCount[182] = CommandResolver.ShowVector(32022);
			this.messageCount[183] = CommandResolver.ShowVector(32041);
			this.messageCount[184] = CommandResolver.ShowVector(32054);
			this.messageCount[185] = CommandResolver.ShowVector(32083);
			this.messageCount[186] = CommandResolver.ShowVector(32108);
			this.messageCount[187] = CommandResolver.ShowVector(32135);
			this.messageCount[188] = CommandResolver.ShowVector(32164);
			this.messageCount[189] = CommandResolver.ShowVector(32181);
			this.messageCount[191] = CommandResolver.ShowVector(32204);
			this.messageCount[193] = CommandResolver.ShowVector(32229);
			this.messageCount[194] = CommandResolver.ShowVector(32240);
			this.messageCount[195] = CommandResolver.ShowVector(32251);
			this.messageCount[196] = CommandResolver.ShowVector(32272);
			this.messageCount[197] = CommandResolver.ShowVector(32283);
			this.messageCount[198] = CommandResolver.ShowVector(32296);
			this.messageCount[199] = CommandResolver.ShowVector(32307);
			this.messageCount[200] = CommandResolver.ShowVector(32326);
			this.messageCount[202] = CommandResolver.ShowVector(32343);
			this.messageCount[203] = CommandResolver.ShowVector(32352);
			this.messageCount[205] = CommandResolver.ShowVector(32367);
			this.messageCount[206] = CommandResolver.ShowVector(32392);
			this.messageCount[207] = CommandResolver.ShowVector(32405);
			this.messageCount[208] = CommandResolver.ShowVector(32416);
			this.messageCount[225] = CommandResolver.ShowVector(32429);
			this.messageCount[227] = CommandResolver.ShowVector(32434);
			this.messageCount[232] = CommandResolver.ShowVector(32457);
			this.messageCount[233] = CommandResolver.ShowVector(32470);
			this.messageCount[234] = CommandResolver.ShowVector(32483);
			this.messageCount[235] = CommandResolver.ShowVector(32488);
			this.messageCount[241] = CommandResolver.ShowVector(32513);
			this.messageCount[245] = CommandResolver.ShowVector(32518);
			this.messageCount[248] = CommandResolver.ShowVector(32535);
			this.messageCount[249] = CommandResolver.ShowVector(32548);
			this.messageCount[250] = CommandResolver.ShowVector(32561);
			this.messageCount[251] = CommandResolver.ShowVector(32566);
		}

		/// <summary>
		/// Codes pass through unchanged: the code and the value used for lookups are the same
		/// number.
		/// </summary>
		internal override int AddDialog(int previousMessage)
		{
			return (previousMessage);
		}

		/// <summary>
		/// Delegates outline building to a new StreamLoader bound to this instance; the double
		/// argument is not used here.
		/// </summary>
		protected override GlyphDefinition ToggleNetwork(int previousMessage, double firstColor, ExtensibleGraphicPath generatorList)
		{
			StreamLoader arg = new StreamLoader(this);
			return arg.AddConnection(previousMessage, generatorList);
		}

		/// <summary>
		/// Linear search of the base-class uriHeader table for an exact name match. It returns the
		/// first matching index, or 0 when nothing matches, so a miss cannot be told apart from a
		/// match at slot 0.
		/// </summary>
		internal override int EnableBuilder(string previousMessage)
		{
			int i = 0;

			for (int j = 0; j < this.uriHeader.Length; j++)
			{
				if (this.uriHeader[j] == previousMessage)
				{
					i = j;
					break;
				}
			}

			return i;
		}

		/// <summary>
		/// Maps a code to a name through uriHeader and then to its decrypted bytes in dataInstance.
		/// It returns null when the code is 256 or more, when the slot holds no name, or when that
		/// name has no entry.
		/// </summary>
		internal byte[] TogglePackage(int previousMessage)
		{
			byte[] args = null;

			if (previousMessage < 256)
			{
				string arg = this.uriHeader[previousMessage];

				if (arg != null)
				{
					bool ret = this.dataInstance.TryGetValue(arg, out args);
				}
			}

			return args;
		}

		/// <summary>
		/// Like TogglePackage, but takes the name from messageCount. A code of 65 returns the entry
		/// stored under messageCount[65], or null if CheckSymbol stored none.
		/// </summary>
		internal byte[] BuildProject(int previousMessage)
		{
			byte[] args = null;

			if (previousMessage < 256)
			{
				string arg = this.messageCount[previousMessage];

				if (arg != null)
				{
					bool ret = this.dataInstance.TryGetValue(arg, out args);
				}
			}

			return args;
		}

		/// <summary>
		/// Returns the numbered entry stored by CloneCommand under this index, or null when none
		/// was read.
		/// </summary>
		internal byte[] ReduceAction(int previousMessage)
		{
			byte[] args = null;
			bool ret = this.activeName.TryGetValue(previousMessage, out args);

			return args;
		}

		/// <summary>
		/// The load order matters. The header is read first and the rest is decrypted second.
		/// RemoveBitmap must set nodeID before ConnectAssembly and CheckSymbol, because both
		/// discard nodeID bytes from every entry they decrypt.
		/// </summary>
		internal void AllocateAssistant(Stream previousMessage)
		{
			byte[] args1 = new byte[16384];

			// Reads the clear-text header byte by byte into a 16 KB buffer until the end marker; i
			// is the index of the marker's last byte, so the header length passed on is i.
			int i = this.ProcessPane(previousMessage, args1);

			byte[] args2 = new byte[256000];

			// Leading spaces, CR and LF are skipped, then up to 256000 bytes of the remaining
			// stream are read.
			int n = this.CloneControl(previousMessage, args2);

			int loops = 0;

			// When the data starts with byte 128 followed by 1 or 2, the first six bytes are
			// skipped as a segment header before decryption.
			if (args2[0] == 128)
			{
				if (args2[1] == 1 || args2[1] == 2)
				{
					loops = 6;
				}
			}

			// The length is capped so that loops + n stays inside args2 and is raised to at least
			// 4, so the four discarded bytes never make the output length negative. For example, n
			// = 1000 and loops = 6 decrypt args2[6..1005] into 996 bytes.
			n = Math.Max(Math.Min(n, args2.Length - loops), 4);

			args2 = this.GenerateTextFile(args2, loops, n, 55665, 4);

			// n now matches the length of the decrypted buffer, with the four discarded bytes
			// gone.
			n -= 4;

			this.CopyToolbar(args1, i);

			this.RemoveBitmap(args2, n);
			this.ConnectAssembly(args2, n);

			this.CheckSymbol(args2, n);

			// Records how many named entries were decoded.
			this.JoinAssembly = this.dataInstance.Count;

			if (this.childContainer == null)
			{
				this.versionHandle = 1000;
			}
			else
			{
				// The units value is the reciprocal of the matrix's M11, rounded. For example, M11
				// = 0.001 gives 1/0.001 + 0.5 = 1000.5, which becomes 1000.
				this.versionHandle = (ushort) (1.0 / this.childContainer.M11 + 0.5);
			}

			// A single encoding record, platform 3 and encoding 1 (Unicode), is published through
			// LoadBuilder and also stored in the base-class field.
			this.keywordsID = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable arg = new OtfEncodingRecordTable();

			arg.PlatformID = (ushort) 3; // Windows
			arg.EncodingID = ((ushort) 1); // the Unicode BMP (UCS-2).
			arg.Encoding = PdfFontEncoding.Unicode;

			this.keywordsID[0] = arg;
			this.uriDisposed = arg;
		}

		/// <summary>
		/// Copies stream bytes into firstColor until the five bytes ending at a just-read 'c' equal
		/// the first five characters of ShowVector(44732). The backward loop compares
		/// firstColor[i], firstColor[i-1], and so on against arg[4] down to arg[0]. If the marker
		/// is never found, the loop stops when the buffer is full and returns its length.
		/// </summary>
		private int ProcessPane(Stream previousMessage, byte[] firstColor)
		{
			int i = 0;

			while (i < firstColor.Length)
			{
				firstColor[i] = ((byte) previousMessage.ReadByte());

				if ((firstColor[i] == (byte) 'c'))
				{
					string arg = CommandResolver.ShowVector(44732);
					int j = 4;
					bool found = true;

					for (int k = i; (k >= 0) && (j >= 0); k--, j--)
					{
						if (firstColor[k] != arg[j])
						{
							found = false;
							break;
						}
					}

					if (j > 0)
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

			return i;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then steps back one byte so the first non-whitespace byte is
		/// included. It fills the buffer with at most the bytes left in the stream and returns the
		/// count Read reports.
		/// </summary>
		private int CloneControl(Stream previousMessage, byte[] firstColor)
		{
			int actual;

			while (((actual = previousMessage.ReadByte()) == 32) || (actual == 10) || (actual == 13))
			{
				// skip whitespace chars
			}

			previousMessage.Position = previousMessage.Position - 1;

			int n = (int) (previousMessage.Length - previousMessage.Position);

			return previousMessage.Read(firstColor, 0, Math.Min(n, firstColor.Length));
		}

		/// <summary>
		/// Decrypts generatorList bytes starting at firstColor with a running key seeded by
		/// queryInstance. Each output byte is the cipher byte XOR (r &gt;&gt; 8), and r is then set
		/// to (cipher byte + r) * 52845 + 22719. The first nextCategory plain bytes are dropped, so
		/// the result holds generatorList − nextCategory bytes. A negative nextCategory means a
		/// plain copy with no decryption.
		/// </summary>
		private byte[] GenerateTextFile(byte[] previousMessage, int firstColor, int generatorList, int queryInstance,
			int nextCategory)
		{
			byte[] args = null;

			if (nextCategory >= 0)
			{
				args = new byte[generatorList - nextCategory];

				const int c1 = 52845;
				const int c2 = 22719;

				long r = (long) queryInstance;

				for (int actual = firstColor; actual < firstColor + generatorList; ++actual)
				{
					if ((actual - firstColor) >= nextCategory)
					{
						// The cast to byte keeps only bits 8–15 of r. Those bits depend only on
						// the low 16 bits of r, so any wrap in the higher bits of the long does
						// not change the output.
						args[actual - firstColor - nextCategory] = (byte) (((long) previousMessage[actual]) ^ (r >> 8));
					}

					// The key advances from the cipher byte, not the decrypted byte, and it
					// advances for discarded bytes too, so dropping them does not disturb later
					// bytes.
					r = (previousMessage[actual] + r)*c1 + c2;
				}
			}
			else
			{
				args = new byte[generatorList];
				Buffer.BlockCopy(previousMessage, firstColor, args, 0, generatorList);
			}

			return args;
		}

		/// <summary>
		/// Finds the first place the marker string occurs in the whole byte array and returns its
		/// start index, or −1. It searches the full array length; the start and end arguments are
		/// not consulted. Comparison runs from the marker's last character backward. On a mismatch,
		/// the search jumps ahead by the larger of the matched-suffix distance and the skip-table
		/// value for the byte at the mismatch.
		/// </summary>
		private int GenerateEditor(byte[] previousMessage, int firstColor, int generatorList, string queryInstance)
		{
			int spacePreviousMessageirstColor;
			int i;

			for (i = 0; i < 256; ++i)
			{
				// By default a byte jumps the full marker length. Each marker character then gets
				// its distance from the marker's end, and a later occurrence of a repeated
				// character overwrites the earlier one, leaving the smaller distance.
				this.messagePosition[i] = queryInstance.Length;
			}

			for (i = 1; i <= queryInstance.Length; ++i)
			{
				this.messagePosition[(byte) queryInstance[i - 1]] = queryInstance.Length - i;
			}

			int j = queryInstance.Length;
			int n = previousMessage.Length;

			spacePreviousMessageirstColor = j;

			i = spacePreviousMessageirstColor;

			do
			{
				// Each matching character moves both cursors one step left; after a full match the
				// text cursor sits on the match's first byte.
				if (previousMessage[spacePreviousMessageirstColor - 1] == queryInstance[i - 1])
				{
					spacePreviousMessageirstColor -= 1;
					i = i - 1;
				}
				else
				{
					if ((j - i + 1) > this.messagePosition[previousMessage[spacePreviousMessageirstColor - 1]])
					{
						spacePreviousMessageirstColor += j - i + 1;
					}
					else
					{
						spacePreviousMessageirstColor += this.messagePosition[previousMessage[spacePreviousMessageirstColor - 1]];
					}

					i = j;
				}
			} while (((i >= 1) && (spacePreviousMessageirstColor <= n)));

			// A cursor that ends at or past the array length counts as not found.
			if (spacePreviousMessageirstColor >= n)
			{
				return -1;
			}
			else
			{
				return spacePreviousMessageirstColor;
			}
		}

		/// <summary>
		/// Reads one token. It skips spaces, CR and LF, then copies bytes up to the next such byte
		/// or until queryInstance is full. It outputs the token length and returns the position
		/// just after the token. Tabs and other bytes count as part of the token. At the end of the
		/// data it outputs length 0.
		/// </summary>
		private int ReplaceIcon(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance,
			out int nextCategory)
		{
			int p = 0;

			while ((firstColor < generatorList) &&
				   ((previousMessage[firstColor] == 32) || (previousMessage[firstColor] == 13) || (previousMessage[firstColor] == 10)))
			{
				++firstColor;
			}

			while ((firstColor < generatorList) && (p < queryInstance.Length) &&
				   ((previousMessage[firstColor] != 32) && (previousMessage[firstColor] != 13) && (previousMessage[firstColor] != 10)))
			{
				queryInstance[p] = previousMessage[firstColor];

				++firstColor;
				++p;
			}

			nextCategory = p;
			return firstColor;
		}

		/// <summary>
		/// Reads one whitespace-separated token in the same way as ReplaceIcon and outputs it as a
		/// decimal integer instead of a length. Each byte is scaled by its place value from the
		/// right, so "123" gives 3·1 + 2·10 + 1·100 = 123. An empty token gives 0.
		/// </summary>
		private int RebuildConnection(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance,
			out int nextCategory)
		{
			int p = 0;

			while ((firstColor < generatorList) &&
				   ((previousMessage[firstColor] == 32) || (previousMessage[firstColor] == 13) ||
				    (previousMessage[firstColor] == 10)))
			{
				++firstColor;
			}

			while ((firstColor < generatorList) && (p < queryInstance.Length) &&
				   (previousMessage[firstColor] != 32) && (previousMessage[firstColor] != 13) &&
				   (previousMessage[firstColor] != 10))
			{
				queryInstance[p] = previousMessage[firstColor];

				++firstColor;
				++p;
			}

			nextCategory = 0;

			p--;
			int i = 1;

			for (; p >= 0; --p)
			{
				nextCategory += ((queryInstance[p] - '0')*i);
				i *= 10;
			}

			return firstColor;
		}

		/// <summary>
		/// Reads a list of numbers. An opening character equal to queryInstance or '{' is consumed,
		/// and '{' switches the closing character to '}'. Tokens are then parsed as
		/// invariant-culture doubles until one ends with the closing character. For example,
		/// "[0.001 0 0 0.001 0 0]" yields six values. A token that does not parse adds 0, because
		/// TryParse outputs 0 on failure.
		/// </summary>
		private double[] TestSelection(byte[] previousMessage, int firstColor, int generatorList, char queryInstance,
			char nextCategory)
		{
			List<double> args = new List<double>();

			int n = 0;
			double r = 0L;
			bool m = false;

			while ((firstColor < generatorList) &&
			       ((previousMessage[firstColor] == 32) || (previousMessage[firstColor] == 13) ||
			        (previousMessage[firstColor] == 10)))
			{
				++firstColor;
			}

			if (firstColor < generatorList)
			{
				if (previousMessage[firstColor] == queryInstance || previousMessage[firstColor] == '{')
				{
					nextCategory = previousMessage[firstColor] == '{' ? '}' : nextCategory;
					firstColor++;
				}

				do
				{
					firstColor = this.ReplaceIcon(previousMessage, firstColor, generatorList, this.previousMessage, out n);

					if ((n == 0) || (firstColor >= generatorList))
					{
						break;
					}

					// A closer attached to a number, as in "0]", is stripped and the number still
					// counts. A closer standing alone as its own token ends the list without
					// adding a value.
					if (this.previousMessage[n - 1] == nextCategory)
					{
						n--;

						if (n == 0)
						{
							break;
						}

						m = true;
					}

					double.TryParse(Encoding.UTF8.GetString(this.previousMessage, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture,
						out r);

					args.Add(r);
				} while (!m);
			}

			return args.ToArray();
		}

		/// <summary>
		/// Checks whether the first firstColor bytes of the scratch buffer equal the string
		/// character by character; a different length is rejected at once.
		/// </summary>
		private bool FindWindow(byte[] previousMessage, int firstColor, string generatorList)
		{
			if (firstColor != generatorList.Length)
			{
				return (false);
			}

			for (int actual = 0; actual < firstColor; ++actual)
			{
				if (previousMessage[actual] != generatorList[actual])
				{
					return (false);
				}
			}

			return (true);
		}

		/// <summary>
		/// Scans the clear-text header for three markers. After ShowVector(44743), six numbers
		/// become the matrix. After ShowVector(44766), four numbers become the bounding box. After
		/// ShowVector(44785) comes a code-to-name list, unless its first token matches
		/// ShowVector(44804). A list with fewer values than needed leaves the earlier value in
		/// place.
		/// </summary>
		private void CopyToolbar(byte[] previousMessage, int firstColor)
		{
			int generatorList = 0;
			int queryInstance = 0;

			int n = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44743));

			if (n != -1)
			{
				double[] m = this.TestSelection(previousMessage, n + CommandResolver.ShowVector(44743).Length, firstColor, '[', ']');

				if (m.Length >= 6)
				{
					this.childContainer = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
				}
			}

			n = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44766));

			if (n != -1)
			{
				double[] p = this.TestSelection(previousMessage, n + CommandResolver.ShowVector(44766).Length, firstColor, '[', ']');

				if (p.Length >= 4)
				{
					this.containerEnabled = new BoundingBox(p[0], p[1], p[2], p[3]);
				}
			}

			n = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44785));

			if (n != -1)
			{
				queryInstance = this.ReplaceIcon(previousMessage, n + CommandResolver.ShowVector(44785).Length, firstColor, this.previousMessage, out generatorList);
				int nextCategory = -1;
				int p = 0;

				this.lockMap = this.FindWindow(this.previousMessage, generatorList, CommandResolver.ShowVector(44804));

				if (!this.lockMap)
				{
					string r;
					int m = 0;

					// The token after the marker must parse as a positive integer before any
					// overrides are read; zero or a token that does not parse skips the list.
					int.TryParse(Encoding.UTF8.GetString(this.previousMessage, 0, generatorList), NumberStyles.Float, CultureInfo.InvariantCulture,
						out m);

					if (m > 0)
					{
						// This is a small state machine. A ShowVector(44837) token enters state 1.
						// In state 1, an integer token becomes the code and enters state 2. In
						// state 2, the next token minus its first character becomes the name for
						// that code in both tables, and the state resets. Because the 44837 check
						// comes first, that token restarts the sequence in any state. The end
						// marker ShowVector(44844) is only seen while no sequence is open.
						while (true)
						{
							queryInstance = this.ReplaceIcon(previousMessage, queryInstance, firstColor, this.previousMessage, out generatorList);

							if ((generatorList == 0) || (queryInstance >= firstColor))
							{
								break;
							}

							if (this.FindWindow(this.previousMessage, generatorList, CommandResolver.ShowVector(44837)))
							{
								nextCategory = 1;
							}
							else if (nextCategory == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.previousMessage, 0, generatorList), NumberStyles.Float,
									CultureInfo.InvariantCulture, out p))
								{
									nextCategory = 2;
								}
							}
							else if (nextCategory == 2)
							{
								r = Encoding.UTF8.GetString(this.previousMessage, 0, generatorList);

								// Codes outside 0–255 are read but not stored, so the tables never
								// grow.
								if ((p >= 0) && (p < this.firstPropStore.Length) && (p < this.messageCount.Length))
								{
									this.firstPropStore[p] = r.Substring(1);
									this.messageCount[p] = r.Substring(1);
								}

								nextCategory = -1;
							}
							else if (this.FindWindow(this.previousMessage, generatorList, CommandResolver.ShowVector(44844)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds ShowVector(44861) in the decrypted data, skips six bytes from the match start, and
		/// parses the next token into nodeID. If that token does not parse, TryParse sets nodeID to
		/// 0 and no bytes are discarded from later entries.
		/// </summary>
		private void RemoveBitmap(byte[] previousMessage, int firstColor)
		{
			int n = 0;
			int r = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44861));

			if (r == -1)
			{
				return;
			}

			r += 6;
			r = this.ReplaceIcon(previousMessage, r, firstColor, this.previousMessage, out n);

			if (n > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(this.previousMessage, 0, n), NumberStyles.Float, CultureInfo.InvariantCulture,
					out this.nodeID);
			}
		}

		/// <summary>
		/// Finds ShowVector(44874), skips six bytes, and reads the entry count. It then scans
		/// tokens until one matches ShowVector(44837), and reads that many numbered entries. If the
		/// marker is never found, no entries are read.
		/// </summary>
		private void ConnectAssembly(byte[] previousMessage, int firstColor)
		{
			int loops;
			int n = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44874));

			if (n == -1)
			{
				return;
			}

			bool found;
			n += 6;
			n = this.RebuildConnection(previousMessage, n, firstColor, this.previousMessage, out loops);

			int p = 0;
			found = false;

			do
			{
				n = this.ReplaceIcon(previousMessage, n, firstColor, this.previousMessage, out p);

				if ((p == 0) || (n >= firstColor))
				{
					break;
				}

				found = this.FindWindow(this.previousMessage, p, CommandResolver.ShowVector(44837));
			} while (!found);

			if (found)
			{
				// CloneCommand requires each entry to start with the ShowVector(44837) token.
				// Stepping back three bytes lets the first call read the token just matched again.
				n -= 3;

				for (int actual = 0; actual < loops; ++actual)
				{
					this.CloneCommand(previousMessage, firstColor, ref n);
				}
			}
		}

		/// <summary>
		/// Reads one numbered entry: the ShowVector(44837) token, an index, a byte length, a
		/// separator token, one skipped byte, and then that many encrypted bytes. Any mismatch or
		/// missing field returns early. The position is left at the point reached, so the remaining
		/// calls from the caller continue from there.
		/// </summary>
		private void CloneCommand(byte[] previousMessage, int firstColor, ref int generatorList)
		{
			int queryInstance;

			generatorList = this.ReplaceIcon(previousMessage, generatorList, firstColor, this.previousMessage, out queryInstance);

			if ((queryInstance == 0) || (generatorList >= firstColor))
			{
				return;
			}

			if (!this.FindWindow(this.previousMessage, queryInstance, CommandResolver.ShowVector(44837)))
			{
				return;
			}

			int nextCategory;

			generatorList = this.RebuildConnection(previousMessage, generatorList, firstColor, this.previousMessage, out nextCategory);

			if (nextCategory >= 0)
			{
				int p;
				generatorList = this.RebuildConnection(previousMessage, generatorList, firstColor, this.previousMessage, out p);

				if (p > 0)
				{
					generatorList = this.ReplaceIcon(previousMessage, generatorList, firstColor, this.previousMessage, out queryInstance);

					// The single byte after the separator token is skipped, so the data starts
					// right after it.
					generatorList = generatorList + 1;

					// The declared length must fit in the bytes that remain and must be at least
					// nodeID, so the decrypted result (p − nodeID bytes) is never negative. For
					// example, p = 20 and nodeID = 4 store a 16-byte entry.
					if ((p > firstColor - generatorList) || (p < this.nodeID))
					{
						return;
					}

					// Each entry has its own key: seed 4330, with the first nodeID decrypted bytes
					// dropped.
					byte[] args = this.GenerateTextFile(previousMessage, generatorList, p, 4330, this.nodeID);
					this.activeName[nextCategory] = args;

					generatorList = generatorList + p;

					// After the data, the rest of the line is skipped up to CR or LF, so the next
					// call starts at a token.
					while ((generatorList < firstColor) && (previousMessage[generatorList] != 10) && (previousMessage[generatorList] != 13))
					{
						++generatorList;
					}
				}
			}
		}

		/// <summary>
		/// Finds ShowVector(44887), skips twelve bytes from the match start, and reads the count of
		/// named entries. It then moves to the first '/' (byte 47) and reads that many entries
		/// through SearchTextFile.
		/// </summary>
		private void CheckSymbol(byte[] previousMessage, int firstColor)
		{
			int loops;
			int n = this.GenerateEditor(previousMessage, 0, firstColor, CommandResolver.ShowVector(44887));

			if (n == -1)
			{
				return;
			}

			n += 12;
			n = this.RebuildConnection(previousMessage, n, firstColor, this.previousMessage, out loops);

			for (; ((n < firstColor) && (previousMessage[n] != 47)); ++n)
			{
			}

			for (int i = 0; i < loops; ++i)
			{
				this.SearchTextFile(previousMessage, firstColor, ref n);
			}
		}

		/// <summary>
		/// Reads one named entry laid out as a '/' name, a length, a separator token, one skipped
		/// byte and the encrypted data. It stops at once unless the current byte is '/', so a bad
		/// entry also stops the calls after it. The key is the name without the '/'. A repeated
		/// name replaces the earlier entry.
		/// </summary>
		private void SearchTextFile(byte[] previousMessage, int firstColor, ref int generatorList)
		{
			if ((generatorList >= previousMessage.Length) || (previousMessage[generatorList] != 47))
			{
				return;
			}

			int queryInstance;

			generatorList = this.ReplaceIcon(previousMessage, generatorList, firstColor, this.previousMessage, out queryInstance);

			string nextCategory = Encoding.UTF8.GetString(this.previousMessage, 0, queryInstance);
			nextCategory = nextCategory.Substring(1);

			int p;

			generatorList = this.RebuildConnection(previousMessage, generatorList, firstColor, this.previousMessage, out p);

			generatorList = this.ReplaceIcon(previousMessage, generatorList, firstColor, this.previousMessage, out queryInstance);

			generatorList = generatorList + 1;

			// The same bounds rule as CloneCommand: the length must fit in the remaining bytes and
			// must not be shorter than the nodeID bytes discarded.
			if ((p < 0) || (p > firstColor - generatorList) || (p < this.nodeID))
			{
				return;
			}

			byte[] r = this.GenerateTextFile(previousMessage, generatorList, p, 4330, this.nodeID);

			this.dataInstance[nextCategory] = r;

			generatorList = generatorList + p;

			// The token after the data is read and the whitespace after it skipped, so the next
			// call lands on the following '/'.
			generatorList = this.ReplaceIcon(previousMessage, generatorList, firstColor, this.previousMessage, out queryInstance);

			while ((generatorList < firstColor) &&
			       ((previousMessage[generatorList] == 32) || (previousMessage[generatorList] == 13) ||
			        (previousMessage[generatorList] == 10)))
			{
				++generatorList;
			}
		}
	}
}
