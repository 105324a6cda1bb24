/*
 * Loads a font program made of a cleartext header followed by an encrypted body, then returns
 * per-glyph byte data and code-to-name tables to the inherited PluginInvoker code. PublishOutline
 * runs the load. ListWindow reads the header up to a five-byte marker, AttachNode reads the rest,
 * and ConnectLine decrypts it. PublishPartition then reads the matrix, box and code-name entries
 * from the header, while EnableContext, CloseTreeNode and RebuildDrive read the decrypted body.
 * Every caller of CopyBitmap and FreeToolbar passes the shared 1024-byte scratch field
 * parentReason, so tokens are read one at a time into the same buffer. EnableContext must run
 * before the two body-entry parsers because both decrypt with the discard count it stores.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using ArrayList = System.Collections.Generic.List<double>;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the state filled by PublishOutline. It keeps two 256-entry code-to-name tables,
	/// entries decrypted by name (nameInstance) and by index (logList), the parsed matrix, and one
	/// encoding record. Lookups made before PublishOutline see only the default tables and empty
	/// dictionaries.
	/// </summary>
	internal class BookmarkList : PluginInvoker
	{
		/// <summary>
		/// Set by PublishPartition when the token after its third marker equals the string from
		/// UpdateCommand(44804). In that case the explicit code-name list is not read. Exposed
		/// through ReduceRegistry.
		/// </summary>
		private bool cancelHeader;

		/// <summary>
		/// Replaced by PublishPartition when at least six numbers follow the first header marker.
		/// PublishOutline then derives generatorCollection from its M11.
		/// </summary>
		private PdfMatrix nodeAvailable;

		/// <summary>
		/// Shared scratch buffer for whitespace-delimited tokens. Methods whose first parameter is
		/// also named parentReason must write this.parentReason to reach it. Bytes past 1024 in a
		/// token are dropped, and each token read overwrites the previous one.
		/// </summary>
		private byte[] parentReason;

		/// <summary>
		/// Code-to-name table used by DisconnectLine. It starts identical to variableEnabled, and
		/// both get the same overrides from the header.
		/// </summary>
		private string[] activePropStore;

		/// <summary>
		/// Code-to-name table exposed through RemoveImage, 256 entries indexed by byte code.
		/// </summary>
		private string[] variableEnabled;

		/// <summary>
		/// Number of leading bytes dropped from each decrypted body entry. It starts at 4 and
		/// EnableContext may replace it. A failed parse there leaves 0, so entries keep every
		/// decrypted byte.
		/// </summary>
		private int userDataCollection;

		/// <summary>
		/// Skip table for the byte search in DisableTemplate, refilled on every call.
		/// </summary>
		private int[] dataCollection;

		/// <summary>
		/// Decrypted entries keyed by the index read in OrderClient. A repeated index keeps the
		/// later entry.
		/// </summary>
		private readonly Dictionary<int, byte[]> logList;

		/// <summary>
		/// Decrypted entries keyed by the name read in RebuildPath (a repeated name keeps the later
		/// entry). Its count becomes OpenPage.
		/// </summary>
		private Dictionary<string, byte[]> nameInstance;

		/// <summary>
		/// The single encoding record created in PublishOutline, exposed through HideMenu.
		/// </summary>
		private OtfEncodingRecordTable[] versionInstance;

		/// <summary>
		/// Allocates the scratch and skip buffers and sets the discard count to 4. It then fills
		/// both code-to-name tables so lookups work before any font data is parsed.
		/// </summary>
		internal BookmarkList()
		{
			nodeAvailable = new PdfMatrix();
			parentReason = new byte[1024];
			dataCollection = new int[256];
			userDataCollection = 4;
			logList = new Dictionary<int, byte[]>();
			nameInstance = new Dictionary<string, byte[]>();
			activeContainer = IconType.sessionEnabled;
			// Both tables are built here because PublishPartition writes into them by index and
			// expects all 256 slots to exist.
			UpdateMemory();
			SplitFile();
		}

		internal bool ReduceRegistry => cancelHeader;

		internal override string[] RemoveImage => variableEnabled;

		internal override OtfEncodingRecordTable[] HideMenu => versionInstance;

		/// <summary>
		/// Checks whether the first 24 bytes of a stream contain either of two strings from
		/// UpdateCommand. The stream advances by the bytes read and is not rewound, so callers
		/// needing the data must reset Position.
		/// </summary>
		internal static bool ToggleMemory(Stream parentReason)
		{
			byte[] sessionEnabled = new byte[24];
			int activeAddress = parentReason.Read(sessionEnabled, 0, sessionEnabled.Length);
			// The whole 24-byte array is decoded even when fewer bytes were read. Unread slots
			// stay zero, and the search runs over the decoded text.
			string childCaption = Encoding.UTF8.GetString(sessionEnabled, 0, sessionEnabled.Length);
			if (childCaption.IndexOf(PageSerializer.UpdateCommand(44663)) == -1)
			{
				// Reached only when the first string is absent, so either string alone gives true.
				return childCaption.IndexOf(PageSerializer.UpdateCommand(44684)) != -1;
			}
			return true;
		}

		/// <summary>
		/// Builds variableEnabled: every slot gets one default string, then selected codes get
		/// their own. Codes not listed below, such as 0–31 and 127–160, keep the default.
		/// </summary>
		private void UpdateMemory()
		{
			// A fresh array on each call, so any overrides from an earlier PublishPartition are
			// dropped.
			variableEnabled = new string[256];
			for (int sessionEnabled = 0; sessionEnabled < variableEnabled.Length; sessionEnabled++)
			{
				variableEnabled[sessionEnabled] = PageSerializer.UpdateCommand(30907);
			}
			variableEnabled[32] = PageSerializer.UpdateCommand(30922);
			variableEnabled[33] = PageSerializer.UpdateCommand(30933);
			variableEnabled[34] = PageSerializer.UpdateCommand(30946);
			variableEnabled[35] = PageSerializer.UpdateCommand(30963);
			variableEnabled[36] = PageSerializer.UpdateCommand(30984);
			variableEnabled[37] = PageSerializer.UpdateCommand(30997);
			variableEnabled[38] = PageSerializer.UpdateCommand(31012);
			variableEnabled[39] = PageSerializer.UpdateCommand(31031);
			variableEnabled[40] = PageSerializer.UpdateCommand(31052);
			variableEnabled[41] = PageSerializer.UpdateCommand(31071);
			variableEnabled[42] = PageSerializer.UpdateCommand(31092);
			variableEnabled[43] = PageSerializer.UpdateCommand(31109);
			variableEnabled[44] = PageSerializer.UpdateCommand(31118);
			variableEnabled[45] = PageSerializer.UpdateCommand(31129);
			variableEnabled[46] = PageSerializer.UpdateCommand(31142);
			variableEnabled[47] = PageSerializer.UpdateCommand(31155);
			variableEnabled[48] = PageSerializer.UpdateCommand(31166);
			variableEnabled[49] = PageSerializer.UpdateCommand(31175);
			variableEnabled[50] = PageSerializer.UpdateCommand(31182);
			variableEnabled[51] = PageSerializer.UpdateCommand(31189);
			variableEnabled[52] = PageSerializer.UpdateCommand(31200);
			variableEnabled[53] = PageSerializer.UpdateCommand(31209);
			variableEnabled[54] = PageSerializer.UpdateCommand(31218);
			variableEnabled[55] = PageSerializer.UpdateCommand(31225);
			variableEnabled[56] = PageSerializer.UpdateCommand(31236);
			variableEnabled[57] = PageSerializer.UpdateCommand(31247);
			variableEnabled[58] = PageSerializer.UpdateCommand(31256);
			variableEnabled[59] = PageSerializer.UpdateCommand(31267);
			variableEnabled[60] = PageSerializer.UpdateCommand(31286);
			variableEnabled[61] = PageSerializer.UpdateCommand(31295);
			variableEnabled[62] = PageSerializer.UpdateCommand(31306);
			variableEnabled[63] = PageSerializer.UpdateCommand(31321);
			variableEnabled[64] = PageSerializer.UpdateCommand(31338);
			variableEnabled[65] = PageSerializer.UpdateCommand(31343);
			variableEnabled[66] = PageSerializer.UpdateCommand(31346);
			variableEnabled[67] = PageSerializer.UpdateCommand(31349);
			variableEnabled[68] = PageSerializer.UpdateCommand(31352);
			variableEnabled[69] = PageSerializer.UpdateCommand(31355);
			variableEnabled[70] = PageSerializer.UpdateCommand(31358);
			variableEnabled[71] = PageSerializer.UpdateCommand(31361);
			variableEnabled[72] = PageSerializer.UpdateCommand(166);
			variableEnabled[73] = PageSerializer.UpdateCommand(31364);
			variableEnabled[74] = PageSerializer.UpdateCommand(31367);
			variableEnabled[75] = PageSerializer.UpdateCommand(31370);
			variableEnabled[76] = PageSerializer.UpdateCommand(31373);
			variableEnabled[77] = PageSerializer.UpdateCommand(31376);
			variableEnabled[78] = PageSerializer.UpdateCommand(31379);
			variableEnabled[79] = PageSerializer.UpdateCommand(31382);
			variableEnabled[80] = PageSerializer.UpdateCommand(31385);
			variableEnabled[81] = PageSerializer.UpdateCommand(31388);
			variableEnabled[82] = PageSerializer.UpdateCommand(31391);
			variableEnabled[83] = PageSerializer.UpdateCommand(31394);
			variableEnabled[84] = PageSerializer.UpdateCommand(31397);
			variableEnabled[85] = PageSerializer.UpdateCommand(31400);
			variableEnabled[86] = PageSerializer.UpdateCommand(163);
			variableEnabled[87] = PageSerializer.UpdateCommand(31403);
			variableEnabled[88] = PageSerializer.UpdateCommand(31406);
			variableEnabled[89] = PageSerializer.UpdateCommand(31409);
			variableEnabled[90] = PageSerializer.UpdateCommand(31412);
			variableEnabled[91] = PageSerializer.UpdateCommand(31415);
			variableEnabled[92] = PageSerializer.UpdateCommand(31438);
			variableEnabled[93] = PageSerializer.UpdateCommand(31457);
			variableEnabled[94] = PageSerializer.UpdateCommand(31482);
			variableEnabled[95] = PageSerializer.UpdateCommand(31505);
			variableEnabled[96] = PageSerializer.UpdateCommand(31526);
			variableEnabled[97] = PageSerializer.UpdateCommand(31545);
			variableEnabled[98] = PageSerializer.UpdateCommand(31548);
			variableEnabled[99] = PageSerializer.UpdateCommand(31551);
			variableEnabled[100] = PageSerializer.UpdateCommand(31554);
			variableEnabled[101] = PageSerializer.UpdateCommand(31557);
			variableEnabled[102] = PageSerializer.UpdateCommand(31560);
			variableEnabled[103] = PageSerializer.UpdateCommand(31563);
			variableEnabled[104] = PageSerializer.UpdateCommand(31566);
			variableEnabled[105] = PageSerializer.UpdateCommand(31569);
			variableEnabled[106] = PageSerializer.UpdateCommand(31572);
			variableEnabled[107] = PageSerializer.UpdateCommand(31575);
			variableEnabled[108] = PageSerializer.UpdateCommand(31578);
			variableEnabled[109] = PageSerializer.UpdateCommand(31581);
			variableEnabled[110] = PageSerializer.UpdateCommand(31584);
			variableEnabled[111] = PageSerializer.UpdateCommand(31587);
			variableEnabled[112] = PageSerializer.UpdateCommand(31590);
			variableEnabled[113] = PageSerializer.UpdateCommand(31593);
			variableEnabled[114] = PageSerializer.UpdateCommand(31596);
			variableEnabled[115] = PageSerializer.UpdateCommand(31599);
			variableEnabled[116] = PageSerializer.UpdateCommand(31602);
			variableEnabled[117] = PageSerializer.UpdateCommand(31605);
			variableEnabled[118] = PageSerializer.UpdateCommand(31608);
			variableEnabled[119] = PageSerializer.UpdateCommand(31611);
			variableEnabled[120] = PageSerializer.UpdateCommand(31614);
			variableEnabled[121] = PageSerializer.UpdateCommand(31617);
			variableEnabled[122] = PageSerializer.UpdateCommand(31620);
			variableEnabled[123] = PageSerializer.UpdateCommand(31623);
			variableEnabled[124] = PageSerializer.UpdateCommand(31642);
			variableEnabled[125] = PageSerializer.UpdateCommand(31649);
			variableEnabled[126] = PageSerializer.UpdateCommand(31670);
			variableEnabled[161] = PageSerializer.UpdateCommand(31691);
			variableEnabled[162] = PageSerializer.UpdateCommand(31712);
			variableEnabled[163] = PageSerializer.UpdateCommand(31721);
			variableEnabled[164] = PageSerializer.UpdateCommand(31738);
			variableEnabled[165] = PageSerializer.UpdateCommand(31755);
			variableEnabled[166] = PageSerializer.UpdateCommand(31762);
			variableEnabled[167] = PageSerializer.UpdateCommand(31775);
			variableEnabled[168] = PageSerializer.UpdateCommand(44713);
			variableEnabled[169] = PageSerializer.UpdateCommand(31807);
			variableEnabled[170] = PageSerializer.UpdateCommand(31830);
			variableEnabled[171] = PageSerializer.UpdateCommand(31855);
			variableEnabled[172] = PageSerializer.UpdateCommand(31882);
			variableEnabled[173] = PageSerializer.UpdateCommand(31909);
			variableEnabled[174] = PageSerializer.UpdateCommand(31938);
			variableEnabled[175] = PageSerializer.UpdateCommand(31943);
			variableEnabled[177] = PageSerializer.UpdateCommand(31948);
			variableEnabled[178] = PageSerializer.UpdateCommand(31961);
			variableEnabled[179] = PageSerializer.UpdateCommand(31974);
			variableEnabled[180] = PageSerializer.UpdateCommand(31993);
			variableEnabled[182] = PageSerializer.UpdateCommand(32022);
			variableEnabled[183] = PageSerializer.UpdateCommand(32041);
			variableEnabled[184] = PageSerializer.UpdateCommand(32054);
			variableEnabled[185] = PageSerializer.UpdateCommand(32083);
			variableEnabled[186] = PageSerializer.UpdateCommand(32108);
			variableEnabled[187] = PageSerializer.UpdateCommand(32135);
			variableEnabled[188] = PageSerializer.UpdateCommand(32164);
			variableEnabled[189] = PageSerializer.UpdateCommand(32181);
			variableEnabled[191] = PageSerializer.UpdateCommand(32204);
			variableEnabled[193] = PageSerializer.UpdateCommand(32229);
			variableEnabled[194] = PageSerializer.UpdateCommand(32240);
			variableEnabled[195] = PageSerializer.UpdateCommand(32251);
			variableEnabled[196] = PageSerializer.UpdateCommand(32272);
			variableEnabled[197] = PageSerializer.UpdateCommand(32283);
			variableEnabled[198] = PageSerializer.UpdateCommand(32296);
			variableEnabled[199] = PageSerializer.UpdateCommand(32307);
			variableEnabled[200] = PageSerializer.UpdateCommand(32326);
			variableEnabled[202] = PageSerializer.UpdateCommand(32343);
			variableEnabled[203] = PageSerializer.UpdateCommand(32352);
			variableEnabled[205] = PageSerializer.UpdateCommand(32367);
			variableEnabled[206] = PageSerializer.UpdateCommand(32392);
			variableEnabled[207] = PageSerializer.UpdateCommand(32405);
			variableEnabled[208] = PageSerializer.UpdateCommand(32416);
			variableEnabled[225] = PageSerializer.UpdateCommand(32429);
			variableEnabled[227] = PageSerializer.UpdateCommand(32434);
			variableEnabled[232] = PageSerializer.UpdateCommand(32457);
			variableEnabled[233] = PageSerializer.UpdateCommand(32470);
			variableEnabled[234] = PageSerializer.UpdateCommand(32483);
			variableEnabled[235] = PageSerializer.UpdateCommand(32488);
			variableEnabled[241] = PageSerializer.UpdateCommand(32513);
			variableEnabled[245] = PageSerializer.UpdateCommand(32518);
			variableEnabled[248] = PageSerializer.UpdateCommand(32535);
			variableEnabled[249] = PageSerializer.UpdateCommand(32548);
			variableEnabled[250] = PageSerializer.UpdateCommand(32561);
			variableEnabled[251] = PageSerializer.UpdateCommand(32566);
		}

		/// <summary>
		/// Builds activePropStore with exactly the same defaults and per-code strings as
		/// UpdateMemory. The two tables stay equal unless code outside these methods changes one of
		/// them.
		/// </summary>
		private void SplitFile()
		{
			activePropStore = new string[256];
			for (int sessionEnabled = 0; sessionEnabled < activePropStore.Length; sessionEnabled++)
			{
				activePropStore[sessionEnabled] = PageSerializer.UpdateCommand(30907);
			}
			activePropStore[32] = PageSerializer.UpdateCommand(30922);
			activePropStore[33] = PageSerializer.UpdateCommand(30933);
			activePropStore[34] = PageSerializer.UpdateCommand(30946);
			activePropStore[35] = PageSerializer.UpdateCommand(30963);
			activePropStore[36] = PageSerializer.UpdateCommand(30984);
			activePropStore[37] = PageSerializer.UpdateCommand(30997);
			activePropStore[38] = PageSerializer.UpdateCommand(31012);
			activePropStore[39] = PageSerializer.UpdateCommand(31031);
			activePropStore[40] = PageSerializer.UpdateCommand(31052);
			activePropStore[41] = PageSerializer.UpdateCommand(31071);
			activePropStore[42] = PageSerializer.UpdateCommand(31092);
			activePropStore[43] = PageSerializer.UpdateCommand(31109);
			activePropStore[44] = PageSerializer.UpdateCommand(31118);
			activePropStore[45] = PageSerializer.UpdateCommand(31129);
			activePropStore[46] = PageSerializer.UpdateCommand(31142);
			activePropStore[47] = PageSerializer.UpdateCommand(31155);
			activePropStore[48] = PageSerializer.UpdateCommand(31166);
			activePropStore[49] = PageSerializer.UpdateCommand(31175);
			activePropStore[50] = PageSerializer.UpdateCommand(31182);
			activePropStore[51] = PageSerializer.UpdateCommand(31189);
			activePropStore[52] = PageSerializer.UpdateCommand(31200);
			activePropStore[53] = PageSerializer.UpdateCommand(31209);
			activePropStore[54] = PageSerializer.UpdateCommand(31218);
			activePropStore[55] = PageSerializer.UpdateCommand(31225);
			activePropStore[56] = PageSerializer.UpdateCommand(31236);
			activePropStore[57] = PageSerializer.UpdateCommand(31247);
			activePropStore[58] = PageSerializer.UpdateCommand(31256);
			activePropStore[59] = PageSerializer.UpdateCommand(31267);
			activePropStore[60] = PageSerializer.UpdateCommand(31286);
			activePropStore[61] = PageSerializer.UpdateCommand(31295);
			activePropStore[62] = PageSerializer.UpdateCommand(31306);
			activePropStore[63] = PageSerializer.UpdateCommand(31321);
			activePropStore[64] = PageSerializer.UpdateCommand(31338);
			activePropStore[65] = PageSerializer.UpdateCommand(31343);
			activePropStore[66] = PageSerializer.UpdateCommand(31346);
			activePropStore[67] = PageSerializer.UpdateCommand(31349);
			activePropStore[68] = PageSerializer.UpdateCommand(31352);
			activePropStore[69] = PageSerializer.UpdateCommand(31355);
			activePropStore[70] = PageSerializer.UpdateCommand(31358);
			activePropStore[71] = PageSerializer.UpdateCommand(31361);
			activePropStore[72] = PageSerializer.UpdateCommand(166);
			activePropStore[73] = PageSerializer.UpdateCommand(31364);
			activePropStore[74] = PageSerializer.UpdateCommand(31367);
			activePropStore[75] = PageSerializer.UpdateCommand(31370);
			activePropStore[76] = PageSerializer.UpdateCommand(31373);
			activePropStore[77] = PageSerializer.UpdateCommand(31376);
			activePropStore[78] = PageSerializer.UpdateCommand(31379);
			activePropStore[79] = PageSerializer.UpdateCommand(31382);
			activePropStore[80] = PageSerializer.UpdateCommand(31385);
			activePropStore[81] = PageSerializer.UpdateCommand(31388);
			activePropStore[82] = PageSerializer.UpdateCommand(31391);
			activePropStore[83] = PageSerializer.UpdateCommand(31394);
			activePropStore[84] = PageSerializer.UpdateCommand(31397);
			activePropStore[85] = PageSerializer.UpdateCommand(31400);
			activePropStore[86] = PageSerializer.UpdateCommand(163);
			activePropStore[87] = PageSerializer.UpdateCommand(31403);
			activePropStore[88] = PageSerializer.UpdateCommand(31406);
			activePropStore[89] = PageSerializer.UpdateCommand(31409);
			activePropStore[90] = PageSerializer.UpdateCommand(31412);
			activePropStore[91] = PageSerializer.UpdateCommand(31415);
			activePropStore[92] = PageSerializer.UpdateCommand(31438);
			activePropStore[93] = PageSerializer.UpdateCommand(31457);
			activePropStore[94] = PageSerializer.UpdateCommand(31482);
			activePropStore[95] = PageSerializer.UpdateCommand(31505);
			activePropStore[96] = PageSerializer.UpdateCommand(31526);
			activePropStore[97] = PageSerializer.UpdateCommand(31545);
			activePropStore[98] = PageSerializer.UpdateCommand(31548);
			activePropStore[99] = PageSerializer.UpdateCommand(31551);
			activePropStore[100] = PageSerializer.UpdateCommand(31554);
			activePropStore[101] = PageSerializer.UpdateCommand(31557);
			activePropStore[102] = PageSerializer.UpdateCommand(31560);
			activePropStore[103] = PageSerializer.UpdateCommand(31563);
			activePropStore[104] = PageSerializer.UpdateCommand(31566);
			activePropStore[105] = PageSerializer.UpdateCommand(31569);
			activePropStore[106] = PageSerializer.UpdateCommand(31572);
			activePropStore[107] = PageSerializer.UpdateCommand(31575);
			activePropStore[108] = PageSerializer.UpdateCommand(31578);
			activePropStore[109] = PageSerializer.UpdateCommand(31581);
			activePropStore[110] = PageSerializer.UpdateCommand(31584);
			activePropStore[111] = PageSerializer.UpdateCommand(31587);
			activePropStore[112] = PageSerializer.UpdateCommand(31590);
			activePropStore[113] = PageSerializer.UpdateCommand(31593);
			activePropStore[114] = PageSerializer.UpdateCommand(31596);
			activePropStore[115] = PageSerializer.UpdateCommand(31599);
			activePropStore[116] = PageSerializer.UpdateCommand(31602);
			activePropStore[117] = PageSerializer.UpdateCommand(31605);
			activePropStore[118] = PageSerializer.UpdateCommand(31608);
			activePropStore[119] = PageSerializer.UpdateCommand(31611);
			activePropStore[120] = PageSerializer.UpdateCommand(31614);
			activePropStore[121] = PageSerializer.UpdateCommand(31617);
			activePropStore[122] = PageSerializer.UpdateCommand(31620);
			activePropStore[123] = PageSerializer.UpdateCommand(31623);
			activePropStore[124] = PageSerializer.UpdateCommand(31642);
			activePropStore[125] = PageSerializer.UpdateCommand(31649);
			activePropStore[126] = PageSerializer.UpdateCommand(31670);
			activePropStore[161] = PageSerializer.UpdateCommand(31691);
			activePropStore[162] = PageSerializer.UpdateCommand(31712);
			activePropStore[163] = PageSerializer.UpdateCommand(31721);
			activePropStore[164] = PageSerializer.UpdateCommand(31738);
			activePropStore[165] = PageSerializer.UpdateCommand(31755);
			activePropStore[166] = PageSerializer.UpdateCommand(31762);
			activePropStore[167] = PageSerializer.UpdateCommand(31775);
			activePropStore[168] = PageSerializer.UpdateCommand(44713);
			activePropStore[169] = PageSerializer.UpdateCommand(31807);
			activePropStore[170] = PageSerializer.UpdateCommand(31830);
			activePropStore[171] = PageSerializer.UpdateCommand(31855);
			activePropStore[172] = PageSerializer.UpdateCommand(31882);
			activePropStore[173] = PageSerializer.UpdateCommand(31909);
			activePropStore[174] = PageSerializer.UpdateCommand(31938);
			activePropStore[175] = PageSerializer.UpdateCommand(31943);
			activePropStore[177] = PageSerializer.UpdateCommand(31948);
			activePropStore[178] = PageSerializer.UpdateCommand(31961);
			activePropStore[179] = PageSerializer.UpdateCommand(31974);
			activePropStore[180] = PageSerializer.UpdateCommand(31993);
			activePropStore[182] = PageSerializer.UpdateCommand(32022);
			activePropStore[183] = PageSerializer.UpdateCommand(32041);
			activePropStore[184] = PageSerializer.UpdateCommand(32054);
			activePropStore[185] = PageSerializer.UpdateCommand(32083);
			activePropStore[186] = PageSerializer.UpdateCommand(32108);
			activePropStore[187] = PageSerializer.UpdateCommand(32135);
			activePropStore[188] = PageSerializer.UpdateCommand(32164);
			activePropStore[189] = PageSerializer.UpdateCommand(32181);
			activePropStore[191] = PageSerializer.UpdateCommand(32204);
			activePropStore[193] = PageSerializer.UpdateCommand(32229);
			activePropStore[194] = PageSerializer.UpdateCommand(32240);
			activePropStore[195] = PageSerializer.UpdateCommand(32251);
			activePropStore[196] = PageSerializer.UpdateCommand(32272);
			activePropStore[197] = PageSerializer.UpdateCommand(32283);
			activePropStore[198] = PageSerializer.UpdateCommand(32296);
			activePropStore[199] = PageSerializer.UpdateCommand(32307);
			activePropStore[200] = PageSerializer.UpdateCommand(32326);
			activePropStore[202] = PageSerializer.UpdateCommand(32343);
			activePropStore[203] = PageSerializer.UpdateCommand(32352);
			activePropStore[205] = PageSerializer.UpdateCommand(32367);
			activePropStore[206] = PageSerializer.UpdateCommand(32392);
			activePropStore[207] = PageSerializer.UpdateCommand(32405);
			activePropStore[208] = PageSerializer.UpdateCommand(32416);
			activePropStore[225] = PageSerializer.UpdateCommand(32429);
			activePropStore[227] = PageSerializer.UpdateCommand(32434);
			activePropStore[232] = PageSerializer.UpdateCommand(32457);
			activePropStore[233] = PageSerializer.UpdateCommand(32470);
			activePropStore[234] = PageSerializer.UpdateCommand(32483);
			activePropStore[235] = PageSerializer.UpdateCommand(32488);
			activePropStore[241] = PageSerializer.UpdateCommand(32513);
			activePropStore[245] = PageSerializer.UpdateCommand(32518);
			activePropStore[248] = PageSerializer.UpdateCommand(32535);
			activePropStore[249] = PageSerializer.UpdateCommand(32548);
			activePropStore[250] = PageSerializer.UpdateCommand(32561);
			activePropStore[251] = PageSerializer.UpdateCommand(32566);
		}

		/// <summary>
		/// Glyph indices equal character codes here, so the code is returned as given.
		/// </summary>
		internal override int TestFile(int parentReason)
		{
			return parentReason;
		}

		/// <summary>
		/// Builds the glyph outline through a new ConnectionSet bound to this instance. It receives
		/// the code and the target path, so it can reach the decrypted data stored here.
		/// </summary>
		protected override GlyphDefinition HideMemory(int parentReason, double sessionEnabled, ExtensibleGraphicPath activeAddress)
		{
			ConnectionSet connectionSet = new ConnectionSet(this);
			return connectionSet.ViewMethod(parentReason, activeAddress);
		}

		/// <summary>
		/// Linear search of the inherited sessionLength array for the first entry equal to the
		/// name. An unmatched name returns 0, which a caller cannot tell apart from a match at slot
		/// 0.
		/// </summary>
		internal override int DisconnectTreeNode(string parentReason)
		{
			int sessionEnabled = 0;
			for (int activeAddress = 0; activeAddress < sessionLength.Length; activeAddress++)
			{
				if (sessionLength[activeAddress] == parentReason)
				{
					sessionEnabled = activeAddress;
					break;
				}
			}
			return sessionEnabled;
		}

		/// <summary>
		/// Maps a code to a name through sessionLength, then the name to decrypted bytes in
		/// nameInstance. It returns null for a code outside 0–255, a null name or an unknown name.
		/// </summary>
		internal byte[] OpenNode(int parentReason)
		{
			byte[] sessionEnabled = null;
			if (parentReason >= 0 && parentReason < 256)
			{
				string activeAddress = sessionLength[parentReason];
				if (activeAddress != null)
				{
					nameInstance.TryGetValue(activeAddress, out sessionEnabled);
				}
			}
			return sessionEnabled;
		}

		/// <summary>
		/// Same lookup as OpenNode but through activePropStore. That table holds the names set by
		/// the constructor and PublishPartition.
		/// </summary>
		internal byte[] DisconnectLine(int parentReason)
		{
			byte[] sessionEnabled = null;
			if (parentReason >= 0 && parentReason < 256)
			{
				string activeAddress = activePropStore[parentReason];
				if (activeAddress != null)
				{
					nameInstance.TryGetValue(activeAddress, out sessionEnabled);
				}
			}
			return sessionEnabled;
		}

		/// <summary>
		/// Returns the entry stored by OrderClient under this index, or null when none was read.
		/// </summary>
		internal byte[] OrderGroup(int parentReason)
		{
			byte[] sessionEnabled = null;
			logList.TryGetValue(parentReason, out sessionEnabled);
			return sessionEnabled;
		}

		/// <summary>
		/// Loads a font from a stream. The order of steps matters: the header is read first, then
		/// the rest of the stream, which is decrypted. The header table parser runs next, then the
		/// discard count, then indexed entries, then named entries. The stream must support
		/// Position and Length because AttachNode seeks back one byte.
		/// </summary>
		internal void PublishOutline(Stream parentReason)
		{
			byte[] sessionEnabled = new byte[16384];
			// Header bytes up to the marker are kept for PublishPartition. At most 16384 bytes are
			// read, and the stream is left just after the marker's last byte.
			int activeAddress = ListWindow(parentReason, sessionEnabled);
			byte[] childCaption = new byte[256000];
			int lineInitialized = AttachNode(parentReason, childCaption);
			int paneCaption = 0;
			// When the body starts with byte 128 followed by 1 or 2, the first six bytes are
			// skipped before decryption and are not treated as data.
			if (childCaption[0] == 128 && (childCaption[1] == 1 || childCaption[1] == 2))
			{
				paneCaption = 6;
			}
			// Decrypts with starting key 55665 and drops the first 4 plain bytes. For example,
			// 1000 bytes read with the six-byte skip give 1000-6-4 = 990 bytes.
			childCaption = ConnectLine(childCaption, paneCaption, lineInitialized, 55665, 4);
			lineInitialized = childCaption.Length;
			// The header is parsed after decryption but before the body parsers. The table
			// overrides and the matrix are therefore set before any glyph data is stored.
			PublishPartition(sessionEnabled, activeAddress);
			EnableContext(childCaption, lineInitialized);
			CloseTreeNode(childCaption, lineInitialized);
			RebuildDrive(childCaption, lineInitialized);
			// The glyph count is the number of distinct names stored by RebuildDrive.
			OpenPage = nameInstance.Count;
			if (nodeAvailable == null)
			{
				generatorCollection = 1000;
			}
			else
			{
				// Rounds the reciprocal of M11. For example, M11 = 0.001 gives 1/0.001 + 0.5 =
				// 1000.5, cast to 1000.
				generatorCollection = (ushort)(1.0 / nodeAvailable.M11 + 0.5);
			}
			// One record with platform 3, encoding 1 and Unicode encoding is always published. It
			// is also stored as nodeHandle.
			versionInstance = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable reason = new OtfEncodingRecordTable
			{
				PlatformID = 3,
				EncodingID = 1,
				Encoding = PdfFontEncoding.Unicode
			};
			versionInstance[0] = reason;
			nodeHandle = reason;
		}

		/// <summary>
		/// Copies stream bytes into the buffer until the buffer is full, the stream ends, or the
		/// five-character string from UpdateCommand(44732) has just been read. It returns the count
		/// of bytes before the marker's last byte.
		/// </summary>
		private int ListWindow(Stream parentReason, byte[] sessionEnabled)
		{
			int activeAddress = 0;
			while (activeAddress < sessionEnabled.Length)
			{
				int nextByte = parentReason.ReadByte();
				if (nextByte < 0)
				{
					break;
				}
				sessionEnabled[activeAddress] = (byte)nextByte;
				// Byte 99 must be the marker's last character. The backward comparison only runs
				// when this byte arrives.
				if (sessionEnabled[activeAddress] == 99)
				{
					string childCaption = PageSerializer.UpdateCommand(44732);
					int lineInitialized = 4;
					int paneCaption = activeAddress;
					bool containerAvailable = true;
					// Compares the marker from its last character backward against the bytes
					// ending at the current position. It stops at the first difference or when
					// either index runs out.
					for (; paneCaption >= 0 && lineInitialized >= 0; paneCaption--, lineInitialized--)
					{
						if (sessionEnabled[paneCaption] != childCaption[lineInitialized])
						{
							containerAvailable = false;
							break;
						}
					}
					// A comparison that ran out of buffer with more than one marker character left
					// is not counted as a match.
					if (lineInitialized > 0)
					{
						containerAvailable = false;
					}
					if (containerAvailable)
					{
						break;
					}
				}
				activeAddress++;
			}
			return activeAddress;
		}

		/// <summary>
		/// Skips spaces, line feeds and carriage returns, then reads the rest of the stream into
		/// the buffer up to its size. It returns the number of bytes read.
		/// </summary>
		private int AttachNode(Stream parentReason, byte[] sessionEnabled)
		{
			int activeAddress;
			for (activeAddress = parentReason.ReadByte(); activeAddress == 32 || activeAddress == 10 || activeAddress == 13; activeAddress = parentReason.ReadByte())
			{
			}
			// The loop consumed the first non-whitespace byte, so the stream steps back one byte
			// to include it in the read.
			parentReason.Position--;
			int childCaption = (int)(parentReason.Length - parentReason.Position);
			return parentReason.Read(sessionEnabled, 0, Math.Min(childCaption, sessionEnabled.Length));
		}

		/// <summary>
		/// Decrypts a byte range with a running key, or copies it when the discard count is
		/// negative. Each plain byte is the cipher byte XOR (key &gt;&gt; 8). The key then becomes
		/// (cipher + key) * 52845 + 22719, and the first plain bytes up to the discard count are
		/// dropped.
		/// </summary>
		private byte[] ConnectLine(byte[] parentReason, int sessionEnabled, int activeAddress, int childCaption, int lineInitialized)
		{
			byte[] paneCaption = null;
			// A start outside the array or a negative length gives an empty array rather than an
			// exception.
			if (sessionEnabled < 0 || sessionEnabled > parentReason.Length || activeAddress < 0)
			{
				return new byte[0];
			}
			// The length is clipped to the bytes left after the start. A too-large length from a
			// parsed header cannot overrun the array.
			activeAddress = Math.Min(activeAddress, parentReason.Length - sessionEnabled);
			if (lineInitialized >= 0)
			{
				paneCaption = new byte[Math.Max(0, activeAddress - lineInitialized)];
				int containerAvailable = 52845;
				int mappingIndex = 22719;
				// The key is never cut back to 16 bits. Since addition and multiplication only
				// carry upward, bits 8–15 of the key, the only ones that reach the output byte,
				// match a 16-bit key. For example, a start key of 55665 gives 55665 >> 8 = 217 for
				// the first byte.
				long nodeLimit = childCaption;
				for (int activeController = sessionEnabled; activeController < sessionEnabled + activeAddress; activeController++)
				{
					// Discarded leading bytes still advance the key, so later bytes decrypt
					// correctly.
					if (activeController - sessionEnabled >= lineInitialized)
					{
						paneCaption[activeController - sessionEnabled - lineInitialized] = (byte)((long)(ulong)parentReason[activeController] ^ (nodeLimit >> 8));
					}
					nodeLimit = ((long)parentReason[activeController] + nodeLimit) * containerAvailable + mappingIndex;
				}
			}
			else
			{
				paneCaption = new byte[activeAddress];
				Buffer.BlockCopy(parentReason, sessionEnabled, paneCaption, 0, activeAddress);
			}
			return paneCaption;
		}

		/// <summary>
		/// Finds the start index of a string in a byte array with a skip table, or returns -1. The
		/// scan always starts at index 0 and runs to the array length, whatever range arguments are
		/// passed.
		/// </summary>
		private int DisableTemplate(byte[] parentReason, int sessionEnabled, int activeAddress, string childCaption)
		{
			// Bytes absent from the string skip the full string length.
			for (int containerAvailable = 0; containerAvailable < 256; containerAvailable++)
			{
				dataCollection[containerAvailable] = childCaption.Length;
			}
			// Each string character gets its distance from the end. Repeated characters keep the
			// last, smallest distance, and the final character gets 0.
			int lineInitialized = 1;
			while (lineInitialized <= childCaption.Length)
			{
				dataCollection[(int)childCaption[lineInitialized - 1]] = childCaption.Length - lineInitialized;
				lineInitialized++;
			}
			lineInitialized = childCaption.Length;
			int nodeLimit = parentReason.Length;
			int tagItem;
			int paneCaption = (tagItem = lineInitialized);
			while (true)
			{
				// Matching runs right to left. On a match both the text position and the string
				// position step back one.
				if (parentReason[lineInitialized - 1] == childCaption[paneCaption - 1])
				{
					lineInitialized--;
					paneCaption--;
				}
				else
				{
					// On a mismatch the scan jumps by the larger of the matched length plus one
					// and the table distance. Each jump therefore moves forward. For example,
					// searching "ab" in "xab", the first check fails on 'a', moves right one, then
					// matches and returns 1.
					if (tagItem - paneCaption + 1 > dataCollection[parentReason[lineInitialized - 1]])
					{
						lineInitialized += tagItem - paneCaption + 1;
					}
					else
					{
						lineInitialized += dataCollection[parentReason[lineInitialized - 1]];
					}
					paneCaption = tagItem;
				}
				// The string is fully matched once its index drops below 1. The text position is
				// then the start of the match.
				if (paneCaption < 1 || lineInitialized > nodeLimit)
				{
					break;
				}
			}
			// A text position at or past the end means no match.
			if (lineInitialized >= nodeLimit)
			{
				return -1;
			}
			return lineInitialized;
		}

		/// <summary>
		/// Reads one token: it skips spaces, CR and LF, then copies bytes up to the next whitespace
		/// or the end. It returns the position after the token and the count copied. Bytes past the
		/// buffer size are scanned but not stored, so the count never exceeds the buffer length.
		/// </summary>
		private int CopyBitmap(byte[] parentReason, int sessionEnabled, int activeAddress, byte[] childCaption, out int lineInitialized)
		{
			int paneCaption;
			for (paneCaption = 0; sessionEnabled < activeAddress && (parentReason[sessionEnabled] == 32 || parentReason[sessionEnabled] == 13 || parentReason[sessionEnabled] == 10); sessionEnabled++)
			{
			}
			while (sessionEnabled < activeAddress && parentReason[sessionEnabled] != 32 && parentReason[sessionEnabled] != 13 && parentReason[sessionEnabled] != 10)
			{
				if (paneCaption < childCaption.Length)
				{
					childCaption[paneCaption] = parentReason[sessionEnabled];
					paneCaption++;
				}
				sessionEnabled++;
			}
			lineInitialized = paneCaption;
			return sessionEnabled;
		}

		/// <summary>
		/// Reads a token like CopyBitmap and also turns it into an unsigned decimal number. An
		/// empty token gives 0.
		/// </summary>
		private int FreeToolbar(byte[] parentReason, int sessionEnabled, int activeAddress, byte[] childCaption, out int lineInitialized)
		{
			int paneCaption;
			for (paneCaption = 0; sessionEnabled < activeAddress && (parentReason[sessionEnabled] == 32 || parentReason[sessionEnabled] == 13 || parentReason[sessionEnabled] == 10); sessionEnabled++)
			{
			}
			while (sessionEnabled < activeAddress && parentReason[sessionEnabled] != 32 && parentReason[sessionEnabled] != 13 && parentReason[sessionEnabled] != 10)
			{
				if (paneCaption < childCaption.Length)
				{
					childCaption[paneCaption] = parentReason[sessionEnabled];
					paneCaption++;
				}
				sessionEnabled++;
			}
			lineInitialized = 0;
			// Digits are taken from last to first with a growing place value. For example, "123"
			// gives 3*1 + 2*10 + 1*100 = 123. There is no sign or digit check.
			paneCaption--;
			int containerAvailable = 1;
			while (paneCaption >= 0)
			{
				lineInitialized += (childCaption[paneCaption] - 48) * containerAvailable;
				containerAvailable *= 10;
				paneCaption--;
			}
			return sessionEnabled;
		}

		/// <summary>
		/// Reads numbers between an opening and a closing character, such as "[0.001 0 0 0.001 0
		/// 0]", and returns them in order. Whitespace-separated tokens are parsed with the
		/// invariant culture.
		/// </summary>
		private double[] IncreaseDomain(byte[] parentReason, int sessionEnabled, int activeAddress, char childCaption, char lineInitialized)
		{
			ArrayList paneCaption = new ArrayList();
			int containerAvailable = 0;
			double mappingIndex = 0.0;
			bool nodeLimit = false;
			while (sessionEnabled < activeAddress && (parentReason[sessionEnabled] == 32 || parentReason[sessionEnabled] == 13 || parentReason[sessionEnabled] == 10))
			{
				sessionEnabled++;
			}
			if (sessionEnabled < activeAddress)
			{
				// The opening character is skipped only when it is the first non-whitespace byte.
				// When it stands alone, CopyBitmap then skips the whitespace after it.
				if (parentReason[sessionEnabled] == childCaption)
				{
					sessionEnabled++;
				}
				do
				{
					sessionEnabled = CopyBitmap(parentReason, sessionEnabled, activeAddress, this.parentReason, out containerAvailable);
					// An empty token, or a token that reaches the end of the range, ends the list
					// without being added. A closing character written as its own token therefore
					// stops the list with nothing added.
					if (containerAvailable == 0 || sessionEnabled >= activeAddress)
					{
						break;
					}
					// A token ending in the closing character has that character removed and is
					// the last value. A token that was only the closing character adds nothing.
					if (this.parentReason[containerAvailable - 1] == lineInitialized)
					{
						containerAvailable--;
						if (containerAvailable == 0)
						{
							break;
						}
						nodeLimit = true;
					}
					// A token that does not parse still adds a value, because TryParse leaves 0 on
					// failure.
					double.TryParse(Encoding.UTF8.GetString(this.parentReason, 0, containerAvailable), NumberStyles.Float, CultureInfo.InvariantCulture, out mappingIndex);
					paneCaption.Add(mappingIndex);
					// This continue goes to the loop condition, so the loop runs again until a
					// closing character is seen.
					continue;
				}
				while (!nodeLimit);
			}
			return paneCaption.ToArray();
		}

		/// <summary>
		/// True only when the token's byte count equals the string length and each byte equals the
		/// matching character.
		/// </summary>
		private bool SelectView(byte[] parentReason, int sessionEnabled, string activeAddress)
		{
			if (sessionEnabled != activeAddress.Length)
			{
				return false;
			}
			for (int childCaption = 0; childCaption < sessionEnabled; childCaption++)
			{
				if (parentReason[childCaption] != activeAddress[childCaption])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Parses three header entries, each found by its marker. Six numbers become the matrix.
		/// Four numbers, in braces or brackets, become the bounding box. An optional list then
		/// overrides code-to-name entries in both tables.
		/// </summary>
		private void PublishPartition(byte[] parentReason, int sessionEnabled)
		{
			int activeAddress = 0;
			int childCaption = 0;
			int lineInitialized = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44743));
			if (lineInitialized != -1)
			{
				// Numbers are read right after the marker text. Fewer than six values leave the
				// matrix unchanged.
				double[] paneCaption = IncreaseDomain(parentReason, lineInitialized + PageSerializer.UpdateCommand(44743).Length, sessionEnabled, '[', ']');
				if (paneCaption.Length >= 6)
				{
					nodeAvailable = new PdfMatrix(paneCaption[0], paneCaption[1], paneCaption[2], paneCaption[3], paneCaption[4], paneCaption[5]);
				}
			}
			lineInitialized = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44766));
			if (lineInitialized != -1)
			{
				int bboxStart = lineInitialized + PageSerializer.UpdateCommand(44766).Length;
				int bboxScan = bboxStart;
				while (bboxScan < sessionEnabled && (parentReason[bboxScan] == 32 || parentReason[bboxScan] == 13 || parentReason[bboxScan] == 10))
				{
					bboxScan++;
				}
				// The box may use braces or brackets. The first non-whitespace byte after the
				// marker decides which closing character ends it.
				bool bboxBraced = bboxScan < sessionEnabled && parentReason[bboxScan] == '{';
				double[] containerAvailable = IncreaseDomain(parentReason, bboxStart, sessionEnabled, bboxBraced ? '{' : '[', bboxBraced ? '}' : ']');
				if (containerAvailable.Length >= 4)
				{
					keywordsInitialized = new BoundingBox(containerAvailable[0], containerAvailable[1], containerAvailable[2], containerAvailable[3]);
				}
			}
			lineInitialized = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44785));
			if (lineInitialized != -1)
			{
				childCaption = CopyBitmap(parentReason, lineInitialized + PageSerializer.UpdateCommand(44785).Length, sessionEnabled, this.parentReason, out activeAddress);
				int mappingIndex = -1;
				int nodeLimit = 0;
				// When the token after the third marker equals this string, no explicit code-name
				// list is read.
				cancelHeader = SelectView(this.parentReason, activeAddress, PageSerializer.UpdateCommand(44804));
				if (!cancelHeader)
				{
					// The token is parsed as a count, but the value only gates the loop when
					// positive. The loop itself stops at the end marker or the end of the header.
					int.TryParse(Encoding.UTF8.GetString(this.parentReason, 0, activeAddress), NumberStyles.Float, CultureInfo.InvariantCulture, out activeAddress);
					if (activeAddress > 0)
					{
						while (true)
						{
							childCaption = CopyBitmap(parentReason, childCaption, sessionEnabled, this.parentReason, out activeAddress);
							if (activeAddress == 0 || childCaption >= sessionEnabled)
							{
								break;
							}
							// This token always starts a new entry, even mid-entry, putting the
							// parser in state 1, which waits for a code.
							if (SelectView(this.parentReason, activeAddress, PageSerializer.UpdateCommand(44837)))
							{
								mappingIndex = 1;
								continue;
							}
							if (mappingIndex == 1)
							{
								// In state 1, a token that parses as an integer becomes the code
								// and moves to state 2. A token that does not parse leaves the
								// state at 1.
								if (int.TryParse(Encoding.UTF8.GetString(this.parentReason, 0, activeAddress), NumberStyles.Float, CultureInfo.InvariantCulture, out nodeLimit))
								{
									mappingIndex = 2;
								}
								continue;
							}
							if (mappingIndex == 2)
							{
								string text = Encoding.UTF8.GetString(this.parentReason, 0, activeAddress);
								// In state 2 the next token is the name, stored without its first
								// character in both tables. A code outside 0–255 is read but not
								// stored, and the state resets to -1 either way.
								if (nodeLimit >= 0 && nodeLimit < variableEnabled.Length && nodeLimit < activePropStore.Length && text.Length > 0)
								{
									variableEnabled[nodeLimit] = text.Substring(1);
									activePropStore[nodeLimit] = text.Substring(1);
								}
								mappingIndex = -1;
								continue;
							}
							// Any other token is skipped unless it equals the end string from
							// UpdateCommand(44844), which stops the scan.
							if (!SelectView(this.parentReason, activeAddress, PageSerializer.UpdateCommand(44844)))
							{
								continue;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the integer six bytes past the start of the marker into userDataCollection.
		/// CloseTreeNode and RebuildDrive use it as the discard count for each decrypted entry.
		/// </summary>
		private void EnableContext(byte[] parentReason, int sessionEnabled)
		{
			int activeAddress = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44861));
			if (activeAddress != -1)
			{
				activeAddress += 6;
				CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out var lineInitialized);
				if (lineInitialized > 0)
				{
					// A token that fails to parse sets the count to 0 rather than keeping 4.
					int.TryParse(Encoding.UTF8.GetString(this.parentReason, 0, lineInitialized), NumberStyles.Float, CultureInfo.InvariantCulture, out userDataCollection);
				}
			}
		}

		/// <summary>
		/// Finds the indexed-entry section, reads its entry count six bytes past the marker start,
		/// then skips tokens until the first entry token. Each entry is then decrypted into
		/// logList. Without that token nothing is stored.
		/// </summary>
		private void CloseTreeNode(byte[] parentReason, int sessionEnabled)
		{
			int activeAddress = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44874));
			if (activeAddress == -1)
			{
				return;
			}
			activeAddress += 6;
			int childCaption = 0;
			activeAddress = FreeToolbar(parentReason, activeAddress, sessionEnabled, this.parentReason, out childCaption);
			int lineInitialized = 0;
			bool paneCaption = false;
			do
			{
				activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out lineInitialized);
				if (lineInitialized == 0 || activeAddress >= sessionEnabled)
				{
					break;
				}
				paneCaption = SelectView(this.parentReason, lineInitialized, PageSerializer.UpdateCommand(44837));
			}
			while (!paneCaption);
			if (!paneCaption)
			{
				return;
			}
			// OrderClient expects each entry to begin with the matched token. The position moves
			// back three bytes so the first call reads it again.
			activeAddress -= 3;
			// Stops early if the data ends before the declared count is reached.
			for (int containerAvailable = 0; containerAvailable < childCaption && activeAddress < sessionEnabled; containerAvailable++)
			{
				OrderClient(parentReason, sessionEnabled, ref activeAddress);
			}
		}

		/// <summary>
		/// Reads one entry: the entry token, an index, a byte length, and one separator token.
		/// After a single byte, it decrypts that many bytes with key 4330, drops the leading
		/// discard count, and stores the result under the index. It returns early, without storing,
		/// if the first token is wrong.
		/// </summary>
		private void OrderClient(byte[] parentReason, int sessionEnabled, ref int activeAddress)
		{
			int lineInitialized = 0;
			activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out lineInitialized);
			if (lineInitialized == 0 || activeAddress >= sessionEnabled || !SelectView(this.parentReason, lineInitialized, PageSerializer.UpdateCommand(44837)))
			{
				return;
			}
			int childCaption = 0;
			activeAddress = FreeToolbar(parentReason, activeAddress, sessionEnabled, this.parentReason, out childCaption);
			if (childCaption < 0)
			{
				return;
			}
			int paneCaption = 0;
			activeAddress = FreeToolbar(parentReason, activeAddress, sessionEnabled, this.parentReason, out paneCaption);
			// A length of 0 stores nothing and leaves the position after the length.
			if (paneCaption > 0)
			{
				activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out lineInitialized);
				// Exactly one byte after the separator token is skipped. The data must begin right
				// after it, because its bytes may include whitespace.
				activeAddress++;
				byte[] containerAvailable = ConnectLine(parentReason, activeAddress, paneCaption, 4330, userDataCollection);
				logList[childCaption] = containerAvailable;
				// The position moves past the raw bytes, then to the next line break, so the
				// following entry starts on a fresh line.
				activeAddress += paneCaption;
				while (activeAddress < sessionEnabled && parentReason[activeAddress] != 10 && parentReason[activeAddress] != 13)
				{
					activeAddress++;
				}
			}
		}

		/// <summary>
		/// Finds the named-entry section, reads its entry count twelve bytes past the marker start,
		/// then moves to the first '/'. RebuildPath then reads that many entries.
		/// </summary>
		private void RebuildDrive(byte[] parentReason, int sessionEnabled)
		{
			int activeAddress = DisableTemplate(parentReason, 0, sessionEnabled, PageSerializer.UpdateCommand(44887));
			if (activeAddress != -1)
			{
				activeAddress += 12;
				int childCaption = 0;
				activeAddress = FreeToolbar(parentReason, activeAddress, sessionEnabled, this.parentReason, out childCaption);
				for (; activeAddress < sessionEnabled && parentReason[activeAddress] != 47; activeAddress++)
				{
				}
				for (int lineInitialized = 0; lineInitialized < childCaption && activeAddress < sessionEnabled; lineInitialized++)
				{
					// RebuildPath does not move when the current byte is not '/'. After a
					// misaligned entry, the remaining iterations do nothing.
					RebuildPath(parentReason, sessionEnabled, ref activeAddress);
				}
			}
		}

		/// <summary>
		/// Reads one named entry: a '/'-prefixed name, a byte length and a separator token. After
		/// one byte, it decrypts that many bytes with key 4330 and the current discard count, and
		/// stores them in nameInstance under the name.
		/// </summary>
		private void RebuildPath(byte[] parentReason, int sessionEnabled, ref int activeAddress)
		{
			if (activeAddress >= parentReason.Length || parentReason[activeAddress] != 47)
			{
				return;
			}
			activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out var activeController);
			string childCaption = Encoding.UTF8.GetString(this.parentReason, 0, activeController);
			// The token starts at the '/' checked above, so removing the first character gives the
			// bare name.
			childCaption = childCaption.Substring(1);
			int lineInitialized = 0;
			activeAddress = FreeToolbar(parentReason, activeAddress, sessionEnabled, this.parentReason, out lineInitialized);
			if (lineInitialized < 0)
			{
				return;
			}
			activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out activeController);
			activeAddress++;
			// Unlike OrderClient, a length of 0 still stores an entry, an empty array.
			byte[] paneCaption = ConnectLine(parentReason, activeAddress, lineInitialized, 4330, userDataCollection);
			nameInstance[childCaption] = paneCaption;
			activeAddress += lineInitialized;
			// Reads the token after the data, then skips whitespace so the position rests on the
			// next entry's '/'.
			for (activeAddress = CopyBitmap(parentReason, activeAddress, sessionEnabled, this.parentReason, out activeController); activeAddress < sessionEnabled && (parentReason[activeAddress] == 32 || parentReason[activeAddress] == 13 || parentReason[activeAddress] == 10); activeAddress++)
			{
			}
		}
	}
}
