/*
 * Parses a font program from a stream: a clear-text header is read up to a marker, the rest is
 * decrypted with a rolling byte key, and named and numbered entries are pulled out of the
 * decrypted text. ExitDialog drives the whole load, and the order of its steps matters.
 * RebuildFunction reads the matrix, box and code-to-name tables from the header. DisposeMenuItem
 * then sets how many leading bytes to drop from each entry. Only after that do DisconnectPane and
 * PrintServer decrypt the numbered and named entries into lastFont and keywordsEnabled. All
 * tokenizing shares one 1024-byte scratch buffer, so each token must be used before the next
 * tokenizer call overwrites it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal class DockingPaneInfo : DiskStack
	{
		#region Members

		/// <summary>
		/// Set by RebuildFunction when the token after the third header marker equals one fixed
		/// keyword; when it is true, the code-to-name tables are left at their built-in values.
		/// </summary>
		private bool rootWindow;
		/// <summary>
		/// Matrix read from the header's six-number list; ExitDialog derives uriPosition from its
		/// M11 entry.
		/// </summary>
		private PdfMatrix valuesHandle;
		/// <summary>
		/// Shared scratch buffer that BuildBuilder and EditAssistant write each token into; tokens
		/// longer than 1024 bytes are cut short. Many methods take a parameter also named
		/// rootManager, which is the file buffer and not this field.
		/// </summary>
		private byte[] rootManager = new byte[1024];
		/// <summary>
		/// 256-entry code-to-name table read by ConnectAspect; it is filled exactly like currentUri
		/// and patched at the same indexes.
		/// </summary>
		private string[] captionToken;
		/// <summary>
		/// 256-entry code-to-name table exposed through RegisterDrive and patched by
		/// RebuildFunction.
		/// </summary>
		private string[] currentUri;
		/// <summary>
		/// Number of leading plaintext bytes that SplitProcess drops from each entry decrypted with
		/// the second key. It is 4 unless DisposeMenuItem finds and parses a value.
		/// </summary>
		private int messageLength = 4;
		/// <summary>
		/// Skip table for the ResolveConfig search, indexed by byte value and rebuilt on every
		/// search.
		/// </summary>
		private int[] syncObjectPosition = new int[256];
		/// <summary>
		/// Decrypted numbered entries keyed by their index, filled by RegisterCommand.
		/// </summary>
		private Dictionary<int, byte[]> lastFont = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted named entries keyed by name without the leading slash, filled by DetachDomain;
		/// a repeated name overwrites the earlier entry.
		/// </summary>
		private Dictionary<string, byte[]> keywordsEnabled = new Dictionary<string, byte[]>();
		/// <summary>
		/// Stays null until ExitDialog assigns its single encoding record.
		/// </summary>
		private OtfEncodingRecordTable[] activeManager;

		#endregion

		#region Constructors

		/// <summary>
		/// Starts with an identity-like default matrix and builds both code-to-name tables, so
		/// lookups work before a stream is parsed; ExitDialog then fills in the rest.
		/// </summary>
		internal DockingPaneInfo()
		{
			this.valuesHandle = new PdfMatrix();
			this.addressCache = ToolboxAttribute.fontHeader;
			this.InitializeEncodingBuilder();
			this.InitializeEncodingViewer();
		}

		#endregion

		#region Properties

		/// <summary>
		/// True only after RebuildFunction has matched the fixed keyword, meaning the built-in name
		/// tables were kept.
		/// </summary>
		internal bool SortWindow
		{
			get { return this.rootWindow; }
		}

		internal override string[] RegisterDrive
		{
			get { return this.currentUri; }
		}

		/// <summary>
		/// Null until ExitDialog runs.
		/// </summary>
		internal override OtfEncodingRecordTable[] LoadQueue
		{
			get { return this.activeManager; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Tests the first 24 bytes of a stream for either of two marker strings. The read advances
		/// the stream, so callers must seek back before parsing it. The whole buffer is decoded,
		/// even past a short read; unread bytes stay zero and cannot match a marker.
		/// </summary>
		internal static bool IncreaseAction(Stream rootManager)
		{
			byte[] buffer = new byte[24];
			int bytesRead = rootManager.Read(buffer, 0, buffer.Length);
			string data = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
			return data.IndexOf(StreamSet.ExitXmlFile(43046)) != -1 || data.IndexOf(StreamSet.ExitXmlFile(43067)) != -1;
		}

		#region private methods

		#region initialize

		/// <summary>
		/// Fills all 256 slots with one default name, then overwrites codes 32 to 126 and selected
		/// codes from 161 to 251, so an unlisted code always maps to the default and never to null.
		/// </summary>
		private void InitializeEncodingBuilder()
		{
			this.currentUri = new string[256];

			for (int i = 0; i < this.currentUri.Length; i++)
			{
				this.currentUri[i] = StreamSet.ExitXmlFile(29085);
			}

			this.currentUri[32] = StreamSet.ExitXmlFile(29100);
			this.currentUri[33] = StreamSet.ExitXmlFile(29111);
			this.currentUri[34] = StreamSet.ExitXmlFile(29124);
			this.currentUri[35] = StreamSet.ExitXmlFile(29141);
			this.currentUri[36] = StreamSet.ExitXmlFile(29162);
			this.currentUri[37] = StreamSet.ExitXmlFile(29175);
			this.currentUri[38] = StreamSet.ExitXmlFile(29190);
			this.currentUri[39] = StreamSet.ExitXmlFile(29209);
			this.currentUri[40] = StreamSet.ExitXmlFile(29230);
			this.currentUri[41] = StreamSet.ExitXmlFile(29249);
			this.currentUri[42] = StreamSet.ExitXmlFile(29270);
			this.currentUri[43] = StreamSet.ExitXmlFile(29287);
			this.currentUri[44] = StreamSet.ExitXmlFile(29296);
			this.currentUri[45] = StreamSet.ExitXmlFile(29307);
			this.currentUri[46] = StreamSet.ExitXmlFile(29320);
			this.currentUri[47] = StreamSet.ExitXmlFile(29333);
			this.currentUri[48] = StreamSet.ExitXmlFile(29344);
			this.currentUri[49] = StreamSet.ExitXmlFile(29353);
			this.currentUri[50] = StreamSet.ExitXmlFile(29360);
			this.currentUri[51] = StreamSet.ExitXmlFile(29367);
			this.currentUri[52] = StreamSet.ExitXmlFile(29378);
			this.currentUri[53] = StreamSet.ExitXmlFile(29387);
			this.currentUri[54] = StreamSet.ExitXmlFile(29396);
			this.currentUri[55] = StreamSet.ExitXmlFile(29403);
			this.currentUri[56] = StreamSet.ExitXmlFile(29414);
			this.currentUri[57] = StreamSet.ExitXmlFile(29425);
			this.currentUri[58] = StreamSet.ExitXmlFile(29434);
			this.currentUri[59] = StreamSet.ExitXmlFile(29445);
			this.currentUri[60] = StreamSet.ExitXmlFile(29464);
			this.currentUri[61] = StreamSet.ExitXmlFile(29473);
			this.currentUri[62] = StreamSet.ExitXmlFile(29484);
			this.currentUri[63] = StreamSet.ExitXmlFile(29499);
			this.currentUri[64] = StreamSet.ExitXmlFile(29516);
			this.currentUri[65] = StreamSet.ExitXmlFile(29521);
			this.currentUri[66] = StreamSet.ExitXmlFile(29524);
			this.currentUri[67] = StreamSet.ExitXmlFile(29527);
			this.currentUri[68] = StreamSet.ExitXmlFile(29530);
			this.currentUri[69] = StreamSet.ExitXmlFile(29533);
			this.currentUri[70] = StreamSet.ExitXmlFile(29536);
			this.currentUri[71] = StreamSet.ExitXmlFile(29539);
			this.currentUri[72] = StreamSet.ExitXmlFile(29542);
			this.currentUri[73] = StreamSet.ExitXmlFile(29545);
			this.currentUri[74] = StreamSet.ExitXmlFile(29548);
			this.currentUri[75] = StreamSet.ExitXmlFile(29551);
			this.currentUri[76] = StreamSet.ExitXmlFile(29554);
			this.currentUri[77] = StreamSet.ExitXmlFile(29557);
			this.currentUri[78] = StreamSet.ExitXmlFile(29560);
			this.currentUri[79] = StreamSet.ExitXmlFile(29563);
			this.currentUri[80] = StreamSet.ExitXmlFile(29566);
			this.currentUri[81] = StreamSet.ExitXmlFile(29569);
			this.currentUri[82] = StreamSet.ExitXmlFile(29572);
			this.currentUri[83] = StreamSet.ExitXmlFile(29575);
			this.currentUri[84] = StreamSet.ExitXmlFile(29578);
			this.currentUri[85] = StreamSet.ExitXmlFile(29581);
			this.currentUri[86] = StreamSet.ExitXmlFile(29584);
			this.currentUri[87] = StreamSet.ExitXmlFile(29587);
			this.currentUri[88] = StreamSet.ExitXmlFile(29590);
			this.currentUri[89] = StreamSet.ExitXmlFile(29593);
			this.currentUri[90] = StreamSet.ExitXmlFile(29596);
			this.currentUri[91] = StreamSet.ExitXmlFile(29599);
			this.currentUri[92] = StreamSet.ExitXmlFile(29622);
			this.currentUri[93] = StreamSet.ExitXmlFile(29641);
			this.currentUri[94] = StreamSet.ExitXmlFile(29666);
			this.currentUri[95] = StreamSet.ExitXmlFile(29689);
			this.currentUri[96] = StreamSet.ExitXmlFile(29710);
			this.currentUri[97] = StreamSet.ExitXmlFile(29729);
			this.currentUri[98] = StreamSet.ExitXmlFile(29732);
			this.currentUri[99] = StreamSet.ExitXmlFile(29735);
			this.currentUri[100] = StreamSet.ExitXmlFile(29738);
			this.currentUri[101] = StreamSet.ExitXmlFile(29741);
			this.currentUri[102] = StreamSet.ExitXmlFile(29744);
			this.currentUri[103] = StreamSet.ExitXmlFile(29747);
			this.currentUri[104] = StreamSet.ExitXmlFile(29750);
			this.currentUri[105] = StreamSet.ExitXmlFile(29753);
			this.currentUri[106] = StreamSet.ExitXmlFile(29756);
			this.currentUri[107] = StreamSet.ExitXmlFile(29759);
			this.currentUri[108] = StreamSet.ExitXmlFile(29762);
			this.currentUri[109] = StreamSet.ExitXmlFile(29765);
			this.currentUri[110] = StreamSet.ExitXmlFile(29768);
			this.currentUri[111] = StreamSet.ExitXmlFile(29771);
			this.currentUri[112] = StreamSet.ExitXmlFile(29774);
			this.currentUri[113] = StreamSet.ExitXmlFile(29777);
			this.currentUri[114] = StreamSet.ExitXmlFile(29780);
			this.currentUri[115] = StreamSet.ExitXmlFile(29783);
			this.currentUri[116] = StreamSet.ExitXmlFile(29786);
			this.currentUri[117] = StreamSet.ExitXmlFile(29789);
			this.currentUri[118] = StreamSet.ExitXmlFile(29792);
			this.currentUri[119] = StreamSet.ExitXmlFile(29795);
			this.currentUri[120] = StreamSet.ExitXmlFile(29798);
			this.currentUri[121] = StreamSet.ExitXmlFile(29801);
			this.currentUri[122] = StreamSet.ExitXmlFile(29804);
			this.currentUri[123] = StreamSet.ExitXmlFile(29807);
			this.currentUri[124] = StreamSet.ExitXmlFile(29826);
			this.currentUri[125] = StreamSet.ExitXmlFile(29833);
			this.currentUri[126] = StreamSet.ExitXmlFile(29854);
			this.currentUri[161] = StreamSet.ExitXmlFile(29875);
			this.currentUri[162] = StreamSet.ExitXmlFile(29896);
			this.currentUri[163] = StreamSet.ExitXmlFile(29905);
			this.currentUri[164] = StreamSet.ExitXmlFile(29922);
			this.currentUri[165] = StreamSet.ExitXmlFile(29939);
			this.currentUri[166] = StreamSet.ExitXmlFile(29946);
			this.currentUri[167] = StreamSet.ExitXmlFile(29959);
			this.currentUri[168] = StreamSet.ExitXmlFile(43096);
			this.currentUri[169] = StreamSet.ExitXmlFile(29991);
			this.currentUri[170] = StreamSet.ExitXmlFile(30014);
			this.currentUri[171] = StreamSet.ExitXmlFile(30039);
			this.currentUri[172] = StreamSet.ExitXmlFile(30066);
			this.currentUri[173] = StreamSet.ExitXmlFile(30093);
			this.currentUri[174] = StreamSet.ExitXmlFile(30122);
			this.currentUri[175] = StreamSet.ExitXmlFile(30127);
			this.currentUri[177] = StreamSet.ExitXmlFile(30132);
			this.currentUri[178] = StreamSet.ExitXmlFile(30145);
			this.currentUri[179] = StreamSet.ExitXmlFile(30158);
			this.currentUri[180] = StreamSet.ExitXmlFile(30177);
			this.currentUri[182] = StreamSet.ExitXmlFile(30206);
			this.currentUri[183] = StreamSet.ExitXmlFile(30225);
			this.currentUri[184] = StreamSet.ExitXmlFile(30238);
			this.currentUri[185] = StreamSet.ExitXmlFile(30267);
			this.currentUri[186] = StreamSet.ExitXmlFile(30292);
			this.currentUri[187] = StreamSet.ExitXmlFile(30319);
			this.currentUri[188] = StreamSet.ExitXmlFile(30348);
			this.currentUri[189] = StreamSet.ExitXmlFile(30365);
			this.currentUri[191] = StreamSet.ExitXmlFile(30388);
			this.currentUri[193] = StreamSet.ExitXmlFile(30413);
			this.currentUri[194] = StreamSet.ExitXmlFile(30424);
			this.currentUri[195] = StreamSet.ExitXmlFile(30435);
			this.currentUri[196] = StreamSet.ExitXmlFile(30456);
			this.currentUri[197] = StreamSet.ExitXmlFile(30467);
			this.currentUri[198] = StreamSet.ExitXmlFile(30480);
			this.currentUri[199] = StreamSet.ExitXmlFile(30491);
			this.currentUri[200] = StreamSet.ExitXmlFile(30510);
			this.currentUri[202] = StreamSet.ExitXmlFile(30527);
			this.currentUri[203] = StreamSet.ExitXmlFile(30536);
			this.currentUri[205] = StreamSet.ExitXmlFile(30551);
			this.currentUri[206] = StreamSet.ExitXmlFile(30576);
			this.currentUri[207] = StreamSet.ExitXmlFile(30589);
			this.currentUri[208] = StreamSet.ExitXmlFile(30600);
			this.currentUri[225] = StreamSet.ExitXmlFile(30613);
			this.currentUri[227] = StreamSet.ExitXmlFile(30618);
			this.currentUri[232] = StreamSet.ExitXmlFile(30641);
			this.currentUri[233] = StreamSet.ExitXmlFile(30654);
			this.currentUri[234] = StreamSet.ExitXmlFile(30667);
			this.currentUri[235] = StreamSet.ExitXmlFile(30672);
			this.currentUri[241] = StreamSet.ExitXmlFile(30697);
			this.currentUri[245] = StreamSet.ExitXmlFile(30702);
			this.currentUri[248] = StreamSet.ExitXmlFile(30719);
			this.currentUri[249] = StreamSet.ExitXmlFile(30732);
			this.currentUri[250] = StreamSet.ExitXmlFile(30745);
			this.currentUri[251] = StreamSet.ExitXmlFile(30750);
		}

		/// <summary>
		/// Builds the same table as InitializeEncodingBuilder, entry for entry, into a separate
		/// array; the two can only diverge if later code writes to one of them alone.
		/// </summary>
		private void InitializeEncodingViewer()
		{
			this.captionToken = new string[256];

			for (int i = 0; i < this.captionToken.Length; i++)
			{
				this.captionToken[i] = StreamSet.ExitXmlFile(29085);
			}

			this.captionToken[32] = StreamSet.ExitXmlFile(29100);
			this.captionToken[33] = StreamSet.ExitXmlFile(29111);
			this.captionToken[34] = StreamSet.ExitXmlFile(29124);
			this.captionToken[35] = StreamSet.ExitXmlFile(29141);
			this.captionToken[36] = StreamSet.ExitXmlFile(29162);
			this.captionToken[37] = StreamSet.ExitXmlFile(29175);
			this.captionToken[38] = StreamSet.ExitXmlFile(29190);
			this.captionToken[39] = StreamSet.ExitXmlFile(29209);
			this.captionToken[40] = StreamSet.ExitXmlFile(29230);
			this.captionToken[41] = StreamSet.ExitXmlFile(29249);
			this.captionToken[42] = StreamSet.ExitXmlFile(29270);
			this.captionToken[43] = StreamSet.ExitXmlFile(29287);
			this.captionToken[44] = StreamSet.ExitXmlFile(29296);
			this.captionToken[45] = StreamSet.ExitXmlFile(29307);
			this.captionToken[46] = StreamSet.ExitXmlFile(29320);
			this.captionToken[47] = StreamSet.ExitXmlFile(29333);
			this.captionToken[48] = StreamSet.ExitXmlFile(29344);
			this.captionToken[49] = StreamSet.ExitXmlFile(29353);
			this.captionToken[50] = StreamSet.ExitXmlFile(29360);
			this.captionToken[51] = StreamSet.ExitXmlFile(29367);
			this.captionToken[52] = StreamSet.ExitXmlFile(29378);
			this.captionToken[53] = StreamSet.ExitXmlFile(29387);
			this.captionToken[54] = StreamSet.ExitXmlFile(29396);
			this.captionToken[55] = StreamSet.ExitXmlFile(29403);
			this.captionToken[56] = StreamSet.ExitXmlFile(29414);
			this.captionToken[57] = StreamSet.ExitXmlFile(29425);
			this.captionToken[58] = StreamSet.ExitXmlFile(29434);
			this.captionToken[59] = StreamSet.ExitXmlFile(29445);
			this.captionToken[60] = StreamSet.ExitXmlFile(29464);
			this.captionToken[61] = StreamSet.ExitXmlFile(29473);
			this.captionToken[62] = StreamSet.ExitXmlFile(29484);
			this.captionToken[63] = StreamSet.ExitXmlFile(29499);
			this.captionToken[64] = StreamSet.ExitXmlFile(29516);
			this.captionToken[65] = StreamSet.ExitXmlFile(29521);
			this.captionToken[66] = StreamSet.ExitXmlFile(29524);
			this.captionToken[67] = StreamSet.ExitXmlFile(29527);
			this.captionToken[68] = StreamSet.ExitXmlFile(29530);
			this.captionToken[69] = StreamSet.ExitXmlFile(29533);
			this.captionToken[70] = StreamSet.ExitXmlFile(29536);
			this.captionToken[71] = StreamSet.ExitXmlFile(29539);
			this.captionToken[72] = StreamSet.ExitXmlFile(29542);
			this.captionToken[73] = StreamSet.ExitXmlFile(29545);
			this.captionToken[74] = StreamSet.ExitXmlFile(29548);
			this.captionToken[75] = StreamSet.ExitXmlFile(29551);
			this.captionToken[76] = StreamSet.ExitXmlFile(29554);
			this.captionToken[77] = StreamSet.ExitXmlFile(29557);
			this.captionToken[78] = StreamSet.ExitXmlFile(29560);
			this.captionToken[79] = StreamSet.ExitXmlFile(29563);
			this.captionToken[80] = StreamSet.ExitXmlFile(29566);
			this.captionToken[81] = StreamSet.ExitXmlFile(29569);
			this.captionToken[82] = StreamSet.ExitXmlFile(29572);
			this.captionToken[83] = StreamSet.ExitXmlFile(29575);
			this.captionToken[84] = StreamSet.ExitXmlFile(29578);
			this.captionToken[85] = StreamSet.ExitXmlFile(29581);
			this.captionToken[86] = StreamSet.ExitXmlFile(29584);
			this.captionToken[87] = StreamSet.ExitXmlFile(29587);
			this.captionToken[88] = StreamSet.ExitXmlFile(29590);
			this.captionToken[89] = StreamSet.ExitXmlFile(29593);
			this.captionToken[90] = StreamSet.ExitXmlFile(29596);
			this.captionToken[91] = StreamSet.ExitXmlFile(29599);
			this.captionToken[92] = StreamSet.ExitXmlFile(29622);
			this.captionToken[93] = StreamSet.ExitXmlFile(29641);
			this.captionToken[94] = StreamSet.ExitXmlFile(29666);
			this.captionToken[95] = StreamSet.ExitXmlFile(29689);
			this.captionToken[96] = StreamSet.ExitXmlFile(29710);
			this.captionToken[97] = StreamSet.ExitXmlFile(29729);
			this.captionToken[98] = StreamSet.ExitXmlFile(29732);
			this.captionToken[99] = StreamSet.ExitXmlFile(29735);
			this.captionToken[100] = StreamSet.ExitXmlFile(29738);
			this.captionToken[101] = StreamSet.ExitXmlFile(29741);
			this.captionToken[102] = StreamSet.ExitXmlFile(29744);
			this.captionToken[103] = StreamSet.ExitXmlFile(29747);
			this.captionToken[104] = StreamSet.ExitXmlFile(29750);
			this.captionToken[105] = StreamSet.ExitXmlFile(29753);
			this.captionToken[106] = StreamSet.ExitXmlFile(29756);
			this.captionToken[107] = StreamSet.ExitXmlFile(29759);
			this.captionToken[108] = StreamSet.ExitXmlFile(29762);
			this.captionToken[109] = StreamSet.ExitXmlFile(29765);
			this.captionToken[110] = StreamSet.ExitXmlFile(29768);
			this.captionToken[111] = StreamSet.ExitXmlFile(29771);
			this.captionToken[112] = StreamSet.ExitXmlFile(29774);
			this.captionToken[113] = StreamSet.ExitXmlFile(29777);
			this.captionToken[114] = StreamSet.ExitXmlFile(29780);
			this.captionToken[115] = StreamSet.ExitXmlFile(29783);
			this.captionToken[116] = StreamSet.ExitXmlFile(29786);
			this.captionToken[117] = StreamSet.ExitXmlFile(29789);
			this.captionToken[118] = StreamSet.ExitXmlFile(29792);
			this.captionToken[119] = StreamSet.ExitXmlFile(29795);
			this.captionToken[120] = StreamSet.ExitXmlFile(29798);
			this.captionToken[121] = StreamSet.ExitXmlFile(29801);
			this.captionToken[122] = StreamSet.ExitXmlFile(29804);
			this.captionToken[123] = StreamSet.ExitXmlFile(29807);
			this.captionToken[124] = StreamSet.ExitXmlFile(29826);
			this.captionToken[125] = StreamSet.ExitXmlFile(29833);
			this.captionToken[126] = StreamSet.ExitXmlFile(29854);
			this.captionToken[161] = StreamSet.ExitXmlFile(29875);
			this.captionToken[162] = StreamSet.ExitXmlFile(29896);
			this.captionToken[163] = StreamSet.ExitXmlFile(29905);
			this.captionToken[164] = StreamSet.ExitXmlFile(29922);
			this.captionToken[165] = StreamSet.ExitXmlFile(29939);
			this.captionToken[166] = StreamSet.ExitXmlFile(29946);
			this.captionToken[167] = StreamSet.ExitXmlFile(29959);
			this.captionToken[168] = StreamSet.ExitXmlFile(43096);
			this.captionToken[169] = StreamSet.ExitXmlFile(29991);
			this.captionToken[170] = StreamSet.ExitXmlFile(30014);
			this.captionToken[171] = StreamSet.ExitXmlFile(30039);
			this.captionToken[172] = StreamSet.ExitXmlFile(30066);
			this.captionToken[173] = StreamSet.ExitXmlFile(30093);
			this.captionToken[174] = StreamSet.ExitXmlFile(30122);
			this.captionToken[175] = StreamSet.ExitXmlFile(30127);
			this.captionToken[177] = StreamSet.ExitXmlFile(30132);
			this.captionToken[178] = StreamSet.ExitXmlFile(30145);
			this.captionToken[179] = StreamSet.ExitXmlFile(30158);
			this.captionToken[180] = StreamSet.ExitXmlFile(30177);
			this.captionToken[182] = StreamSet.ExitXmlFile(30206);
			this.captionToken[183] = StreamSet.ExitXmlFile(30225);
			this.captionToken[184] = StreamSet.ExitXmlFile(30238);
			this.captionToken[185] = StreamSet.ExitXmlFile(30267);
			this.captionToken[186] = StreamSet.ExitXmlFile(30292);
			this.captionToken[187] = StreamSet.ExitXmlFile(30319);
			this.captionToken[188] = StreamSet.ExitXmlFile(30348);
			this.captionToken[189] = StreamSet.ExitXmlFile(30365);
			this.captionToken[191] = StreamSet.ExitXmlFile(30388);
			this.captionToken[193] = StreamSet.ExitXmlFile(30413);
			this.captionToken[194] = StreamSet.ExitXmlFile(30424);
			this.captionToken[195] = StreamSet.ExitXmlFile(30435);
			this.captionToken[196] = StreamSet.ExitXmlFile(30456);
			this.captionToken[197] = StreamSet.ExitXmlFile(30467);
			this.captionToken[198] = StreamSet.ExitXmlFile(30480);
			this.captionToken[199] = StreamSet.ExitXmlFile(30491);
			this.captionToken[200] = StreamSet.ExitXmlFile(30510);
			this.captionToken[202] = StreamSet.ExitXmlFile(30527);
			this.captionToken[203] = StreamSet.ExitXmlFile(30536);
			this.captionToken[205] = StreamSet.ExitXmlFile(30551);
			this.captionToken[206] = StreamSet.ExitXmlFile(30576);
			this.captionToken[207] = StreamSet.ExitXmlFile(30589);
			this.captionToken[208] = StreamSet.ExitXmlFile(30600);
			this.captionToken[225] = StreamSet.ExitXmlFile(30613);
			this.captionToken[227] = StreamSet.ExitXmlFile(30618);
			this.captionToken[232] = StreamSet.ExitXmlFile(30641);
			this.captionToken[233] = StreamSet.ExitXmlFile(30654);
			this.captionToken[234] = StreamSet.ExitXmlFile(30667);
			this.captionToken[235] = StreamSet.ExitXmlFile(30672);
			this.captionToken[241] = StreamSet.ExitXmlFile(30697);
			this.captionToken[245] = StreamSet.ExitXmlFile(30702);
			this.captionToken[248] = StreamSet.ExitXmlFile(30719);
			this.captionToken[249] = StreamSet.ExitXmlFile(30732);
			this.captionToken[250] = StreamSet.ExitXmlFile(30745);
			this.captionToken[251] = StreamSet.ExitXmlFile(30750);
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Returns the code unchanged; no remapping is done for this font kind.
		/// </summary>
		internal override int UpdateSolution(int rootManager)
		{
			return rootManager;
		}

		/// <summary>
		/// Builds a fresh ContextQueue bound to this instance for every call and lets it produce
		/// the glyph for the given code and path.
		/// </summary>
		protected override GlyphDefinition OrderTeltanex(int rootManager, double fontHeader, ExtensibleGraphicPath fontList)
		{
			ContextQueue contextQueue = new ContextQueue(this);
			return contextQueue.ToggleContext(rootManager, fontList);
		}

		/// <summary>
		/// Linear search of nextWrapper for an exact name match. It returns 0 both when the name
		/// sits at index 0 and when it is absent, so callers cannot tell the two apart.
		/// </summary>
		internal override int AttachCondition(string rootManager)
		{
			int result = 0;

			for (int i = 0; i < nextWrapper.Length; i++)
			{
				if ((string)(nextWrapper[i]) == rootManager)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Maps a code below 256 to a name through nextWrapper, then to the decrypted bytes stored
		/// under that name. It returns null when no name exists or no entry was loaded.
		/// </summary>
		internal byte[] ChangeStore(int rootManager)
		{
			byte[] data = null;

			if (rootManager < 256)
			{
				string glyphName = this.nextWrapper[rootManager];
				if (glyphName != null)
				{
					bool b = this.keywordsEnabled.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Same lookup as ChangeStore, but it takes the name from captionToken.
		/// </summary>
		internal byte[] ConnectAspect(int rootManager)
		{
			byte[] data = null;

			if (rootManager < 256)
			{
				string glyphName = this.captionToken[rootManager];
				if (glyphName != null)
				{
					bool b = this.keywordsEnabled.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Returns the numbered entry stored by RegisterCommand, or null when that index was never
		/// loaded.
		/// </summary>
		internal byte[] PrintDomain(int rootManager)
		{
			byte[] data = null;
			bool b = this.lastFont.TryGetValue(rootManager, out data);
			return data;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Full load sequence: clear header, then encrypted body, then parsing of header values,
		/// drop count, numbered entries and named entries, in that order.
		/// </summary>
		internal void ExitDialog(Stream rootManager)
		{
			byte[] buffer = new byte[16384];

			// Copies bytes up to the header-end marker into buffer and leaves the stream just past
			// it.
			int bytesRead = this.IncreaseNetwork(rootManager, buffer);

			// Sized to at least 256000 bytes so the single read in RebuildTeltanex always fits
			// whatever the stream still holds.
			byte[] file = new byte[System.Math.Max(256000, (int)(rootManager.Length - rootManager.Position))];
			int fileLen = this.RebuildTeltanex(rootManager, file);
			int tableStart = 0;

			// A first byte of 0x80 followed by 1 or 2 marks a six-byte block prefix, which is
			// skipped before decryption.
			if (file[0] == 0x80)
			{
				if (file[1] == 0x01 || file[1] == 0x02)
				{
					tableStart = 6;
				}
			}

			// Decrypts from tableStart with key 55665 and drops the first four plaintext bytes.
			// For example, 1000 bytes read with tableStart 6 yield 990 output bytes.
			file = this.SplitProcess(file, tableStart, fileLen - tableStart, 55665, 4);
			// Keeps fileLen equal to the decrypted array's length, as computed by SplitProcess
			// from the same numbers.
			fileLen -= tableStart + 4;

			// Header parsing runs on the clear-text buffer; the next three calls work on the
			// decrypted body.
			this.RebuildFunction(buffer, bytesRead);
			// Must run before DisconnectPane and PrintServer, because both use the messageLength
			// it may change.
			this.DisposeMenuItem(file, fileLen);
			this.DisconnectPane(file, fileLen);
			this.PrintServer(file, fileLen);
			this.BatchBuildView = keywordsEnabled.Count;

			// Rounds 1/M11 to the nearest integer; for M11 = 0.001 this gives 1000.5, truncated to
			// 1000.
			if (this.valuesHandle == null)
				this.uriPosition = 1000;
			else
				this.uriPosition = (ushort)((1.0 / this.valuesHandle.M11) + 0.5);

			// A single record with platform 3, encoding 1 and WinAnsi; sessionSet refers to the
			// same instance.
			this.activeManager = new OtfEncodingRecordTable[] { new OtfEncodingRecordTable() { PlatformID = 3, EncodingID = 1, Encoding = PdfFontEncoding.WinAnsi } };
			this.sessionSet = this.activeManager[0];
		}

		/// <summary>
		/// Reads one byte at a time into fontHeader and stops at a 'c' once the five bytes ending
		/// there equal the marker's first five characters, compared from last to first. It returns
		/// the index of that 'c', so the returned count excludes it. At end of stream ReadByte
		/// yields -1, which is stored as 255, and the loop runs until the buffer is full.
		/// </summary>
		private int IncreaseNetwork(Stream rootManager, byte[] fontHeader)
		{
			int i = 0;

			while (i < fontHeader.Length)
			{
				fontHeader[i] = (byte)rootManager.ReadByte();

				if (fontHeader[i] == (byte)'c')
				{
					string s = StreamSet.ExitXmlFile(43115);
					int j = 4;

					int sI = i;
					bool found = true;
					for (; sI >= 0 && j >= 0; sI--, j--)
					{
						if (fontHeader[sI] != s[j])
						{
							found = false;
							break;
						}
					}

					// If the backward scan ran off the buffer start before checking all five
					// characters, the match is rejected.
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
		/// Skips spaces, CR and LF, then steps back one byte so the first other byte is read too;
		/// this needs a seekable stream. It reads the rest in one Read call, capped at the buffer
		/// size, and returns the count actually read.
		/// </summary>
		private int RebuildTeltanex(Stream rootManager, byte[] fontHeader)
		{
			int temp = rootManager.ReadByte();
			while (temp == ' ' || temp == '\r' || temp == '\n')
				temp = rootManager.ReadByte();

			rootManager.Position = rootManager.Position - 1;

			int remain = (int)(rootManager.Length - rootManager.Position);
			int bytesRead = rootManager.Read(fontHeader, 0, System.Math.Min(remain, fontHeader.Length));

			return bytesRead;
		}

		/// <summary>
		/// With colorSet &gt;= 0, decrypts fontList bytes starting at fontHeader. Each output byte
		/// is the cipher byte XORed with r &gt;&gt; 8, and r then becomes (cipher + r) * 52845 +
		/// 22719. The first colorSet outputs are discarded, but they still advance the key. For
		/// example, fontList 10 and colorSet 4 give 6 bytes. A negative colorSet copies the bytes
		/// unchanged.
		/// </summary>
		private byte[] SplitProcess(byte[] rootManager, int fontHeader, int fontList, int lastHandler, int colorSet)
		{
			byte[] result = null;

			if (colorSet >= 0)
			{
				result = new byte[System.Math.Max(fontList - colorSet, 0)];

				int c1 = 52845;
				int c2 = 22719;
				long r = (long)lastHandler;

				for (int i = fontHeader; i < (fontHeader + fontList); i++)
				{
					if (i - fontHeader >= colorSet)
						result[i - fontHeader - colorSet] = (byte)(((ulong)(rootManager[i]) ^ (ulong)(r >> 8)));

					r = (((long)(rootManager[i]) + r) * c1 + c2);
				}
			}
			else
			{
				result = new byte[(fontList)];
				System.Buffer.BlockCopy(rootManager, fontHeader, result, 0, fontList);
			}

			return result;
		}

		/// <summary>
		/// Right-to-left skip-table search for lastHandler over the whole of rootManager. It
		/// returns the match's start index, so callers add the pattern length to get past it, or
		/// -1. For example, "ab" in "xab": the first compare fails at 'a', the shift is 1, both
		/// characters then match, and it returns 1.
		/// </summary>
		private int ResolveConfig(byte[] rootManager, int fontHeader, int fontList, string lastHandler)
		{
			// Bytes that do not occur in the pattern allow a shift by the full pattern length.
			for (int i = 0; i < 256; i++)
			{
				this.syncObjectPosition[i] = lastHandler.Length;
			}

			for (int i = 1; i <= lastHandler.Length; i++)
			{
				// A byte that occurs in the pattern shifts by its distance from the pattern end,
				// using its last occurrence.
				this.syncObjectPosition[lastHandler[i - 1]] = (lastHandler.Length - i);
			}

			int len = lastHandler.Length;
			int llen = rootManager.Length;
			int l1 = len;
			int l2 = len;
			int l1C = l1;
			int l2C = l2;

			do
			{
				if (rootManager[l1C - 1] == lastHandler[l2C - 1])
				{
					l1C--;
					l2C--;
				}
				else
				{
					// On a mismatch it shifts by the larger of the skip-table value and the number
					// of characters already matched plus one, then restarts at the pattern's last
					// character.
					if ((len - l2C + 1) > this.syncObjectPosition[rootManager[l1C - 1]])
						l1C = l1C + (len - l2C + 1);
					else
						l1C = l1C + this.syncObjectPosition[rootManager[l1C - 1]];

					l2C = len;
				}
			} while (l2C >= 1 && l1C <= llen);

			// A match is found when l2C reaches 0, which leaves l1C at the match start; otherwise
			// l1C passes the end and -1 is returned.
			if (l1C >= llen)
				return -1;
			else
				return l1C;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next such-delimited token into lastHandler,
		/// truncated to its size. It returns the position just after the token and sets colorSet to
		/// the copied length, which is 0 at the end of input.
		/// </summary>
		private int BuildBuilder(byte[] rootManager, int fontHeader, int fontList, byte[] lastHandler, out int colorSet)
		{
			int outLen = 0;

			for (; fontHeader < fontList && (rootManager[fontHeader] == ' ' || rootManager[fontHeader] == '\r' || rootManager[fontHeader] == '\n'); fontHeader++)
				;

			for (; fontHeader < fontList && (rootManager[fontHeader] != ' ' && rootManager[fontHeader] != '\r' && rootManager[fontHeader] != '\n');)
			{
				if (outLen < lastHandler.Length)
				{
					lastHandler[outLen] = rootManager[fontHeader];
					outLen++;
				}
				fontHeader++;
			}

			colorSet = outLen;

			return fontHeader;
		}

		/// <summary>
		/// Reads a token like BuildBuilder and turns its bytes into a decimal number, each byte
		/// minus '0' times a power of ten. For "123" it computes 3*1 + 2*10 + 1*100 = 123. An empty
		/// token gives 0.
		/// </summary>
		private int EditAssistant(byte[] rootManager, int fontHeader, int fontList, byte[] lastHandler, out int colorSet)
		{
			int outLen = 0;

			for (; fontHeader < fontList && (rootManager[fontHeader] == ' ' || rootManager[fontHeader] == '\r' || rootManager[fontHeader] == '\n'); fontHeader++)
				;

			for (; fontHeader < fontList && rootManager[fontHeader] != ' ' && rootManager[fontHeader] != '\r' && rootManager[fontHeader] != '\n';)
			{
				if (outLen < lastHandler.Length)
				{
					lastHandler[outLen] = rootManager[fontHeader];
					outLen++;
				}
				fontHeader++;
			}

			colorSet = 0;

			outLen--;
			int power = 1;
			for (int i = outLen; i >= 0; i--)
			{
				colorSet = colorSet + ((lastHandler[i] - 48) * power);
				power = power * 10;
			}

			return fontHeader;
		}

		/// <summary>
		/// Reads a list of numbers opened by lastHandler and closed by colorSet. For "[0.001 0 0
		/// 0.001 0 0]", the '[' is skipped, six tokens are read, and the last one, "0]", has its
		/// ']' stripped and ends the loop. A token that fails to parse is added as 0, and a lone
		/// closing character ends the list without adding a value.
		/// </summary>
		private double[] CheckMenu(byte[] rootManager, int fontHeader, int fontList, char lastHandler, char colorSet)
		{
			List<double> result = new List<double>();

			int len = 0;
			double value = 0;
			bool stop = false;

			for (; fontHeader < fontList && (rootManager[fontHeader] == ' ' || rootManager[fontHeader] == '\r' || rootManager[fontHeader] == '\n'); fontHeader++)
				;

			if (fontHeader < fontList)
			{
				if (rootManager[fontHeader] == lastHandler)
				{
					fontHeader++;
				}

				do
				{
					fontHeader = this.BuildBuilder(rootManager, fontHeader, fontList, this.rootManager, out len);
					if (len == 0 || fontHeader >= fontList)
						break;

					if (this.rootManager[len - 1] == colorSet)
					{
						len--;
						if (len == 0)
							break;
						stop = true;
					}

					double.TryParse(Encoding.UTF8.GetString(this.rootManager, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					result.Add(value);
				} while (!stop);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Compares the first fontHeader bytes of the buffer with fontList, byte against char; the
		/// lengths must be equal.
		/// </summary>
		private bool PrintOptions(byte[] rootManager, int fontHeader, string fontList)
		{
			if (fontHeader != fontList.Length)
				return false;

			for (int i = 0; i < fontHeader; i++)
			{
				if (rootManager[i] != fontList[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Searches the header three times. The first marker gives the six-number matrix, the
		/// second gives the four-number box for rootId, and the third starts the code-to-name list.
		/// Lists that are too short are ignored.
		/// </summary>
		private void RebuildFunction(byte[] rootManager, int fontHeader)
		{
			int len;
			int tokenIn = 0;

			int pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43126));
			if (pos != -1)
			{
				double[] matrix = this.CheckMenu(rootManager, pos + StreamSet.ExitXmlFile(43126).Length, fontHeader, '[', ']');
				if (matrix.Length >= 6)
				{
					this.valuesHandle = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43149));
			if (pos != -1)
			{
				double[] matrix = this.CheckMenu(rootManager, pos + StreamSet.ExitXmlFile(43149).Length, fontHeader, '[', ']');
				if (matrix.Length >= 4)
				{
					this.rootId = new BoundingBox(matrix[0], matrix[1], matrix[2], matrix[3]);
				}
			}

			pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43168));
			if (pos != -1)
			{
				tokenIn = this.BuildBuilder(rootManager, pos + StreamSet.ExitXmlFile(43168).Length, fontHeader, this.rootManager, out len);

				int state = -1;
				int numberCount = 0;

				// If the token after the third marker is the fixed keyword, the built-in tables
				// are kept and nothing more is read.
				this.rootWindow = this.PrintOptions(this.rootManager, len, StreamSet.ExitXmlFile(43187));
				if (this.rootWindow == false)
				{
					int cc = 0;
					// The token is read as the entry count; only a positive count starts the list
					// loop, which otherwise runs until the end keyword or the end of the buffer.
					int.TryParse(Encoding.UTF8.GetString(this.rootManager, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out cc);

					if (cc > 0)
					{
						do
						{
							tokenIn = this.BuildBuilder(rootManager, tokenIn, fontHeader, this.rootManager, out len);
							if (len == 0 || tokenIn >= fontHeader)
								break;

							// State machine: a keyword token sets state 1, the next integer token
							// sets numberCount and state 2, and the token after it is taken as the
							// name for that index.
							if (this.PrintOptions(this.rootManager, len, StreamSet.ExitXmlFile(43220)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.rootManager, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out numberCount))
									state = 2;
							}
							else if (state == 2)
							{
								string s = Encoding.UTF8.GetString(this.rootManager, 0, len);

								// Indexes outside both tables are skipped; the slash-prefixed name
								// is written without its first character into both tables, so they
								// stay the same.
								if (numberCount >= 0 && numberCount < this.currentUri.Length && numberCount < this.captionToken.Length)
								{
									this.currentUri[numberCount] = s.Substring(1);
									this.captionToken[numberCount] = s.Substring(1);
								}

								state = -1;
							}
							else if (this.PrintOptions(this.rootManager, len, StreamSet.ExitXmlFile(43227)))
							{
								break;
							}

						} while (true);
					}
				}
			}
		}

		/// <summary>
		/// Finds the marker, then reads the token six bytes past the match start into
		/// messageLength. If that token does not parse, TryParse sets messageLength to 0; if the
		/// marker or token is missing, the default of 4 stays.
		/// </summary>
		private void DisposeMenuItem(byte[] rootManager, int fontHeader)
		{
			int pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43244));
			if (pos == -1)
				return;

			pos = pos + 6;

			int len = 0;
			this.BuildBuilder(rootManager, pos, fontHeader, this.rootManager, out len);

			if (len > 0)
			{
				bool b = int.TryParse(Encoding.UTF8.GetString(this.rootManager, 0, len), NumberStyles.Float, CultureInfo.InvariantCulture, out this.messageLength);
			}
		}

		/// <summary>
		/// Finds the marker, reads the entry count six bytes past its start, then scans tokens
		/// until the entry keyword appears, before reading that many numbered entries.
		/// </summary>
		private void DisconnectPane(byte[] rootManager, int fontHeader)
		{
			int pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43257));
			if (pos == -1)
				return;

			pos = pos + 6;

			int tokenIn = 0;
			pos = this.EditAssistant(rootManager, pos, fontHeader, this.rootManager, out tokenIn);

			int len = 0;
			bool found = false;
			do
			{
				pos = this.BuildBuilder(rootManager, pos, fontHeader, this.rootManager, out len);
				if (len == 0 || pos >= fontHeader)
					break;
				found = this.PrintOptions(this.rootManager, len, StreamSet.ExitXmlFile(43220));
			}
			while (!found);

			if (found)
			{
				// Steps back three bytes so the first RegisterCommand call begins at or within the
				// keyword just matched, which it expects to read first.
				pos = pos - 3;
				for (int i = 0; i < tokenIn; i++)
				{
					this.RegisterCommand(rootManager, fontHeader, ref pos);
				}
			}
		}

		/// <summary>
		/// Reads one numbered entry: keyword, index, byte length, one more token, then one
		/// separator byte and the raw encrypted bytes. fontList moves forward as each part is read.
		/// It returns early, leaving fontList where it stopped, if the keyword is missing or the
		/// data would run past fontHeader.
		/// </summary>
		private void RegisterCommand(byte[] rootManager, int fontHeader, ref int fontList)
		{
			int len = 0;
			fontList = this.BuildBuilder(rootManager, fontList, fontHeader, this.rootManager, out len);

			if (len == 0 || fontList >= fontHeader)
				return;

			if (!this.PrintOptions(this.rootManager, len, StreamSet.ExitXmlFile(43220)))
				return;

			int pos = 0;
			fontList = this.EditAssistant(rootManager, fontList, fontHeader, this.rootManager, out pos);

			if (pos >= 0)
			{
				int tokenLen = 0;
				fontList = this.EditAssistant(rootManager, fontList, fontHeader, this.rootManager, out tokenLen);

				if (tokenLen > 0)
				{
					fontList = this.BuildBuilder(rootManager, fontList, fontHeader, this.rootManager, out len);
					// Skips the single separator byte between the token and the binary data; the
					// data itself may contain any byte values.
					fontList++;

					if (tokenLen > fontHeader - fontList)
						return;

					// Each entry is decrypted separately with key 4330, dropping messageLength
					// leading bytes.
					byte[] result = this.SplitProcess(rootManager, fontList, tokenLen, 4330, this.messageLength);

					this.lastFont[pos] = result;
					fontList += tokenLen;
					// Moves to the next CR or LF so the following entry starts on a fresh line.
					while (fontList < fontHeader && rootManager[fontList] != 10 && rootManager[fontList] != 13)
						fontList++;
				}
			}
		}

		/// <summary>
		/// Finds the marker and reads the entry count twelve bytes past its start. It then moves to
		/// the first '/' so DetachDomain starts on a name token.
		/// </summary>
		private void PrintServer(byte[] rootManager, int fontHeader)
		{
			int pos = this.ResolveConfig(rootManager, 0, fontHeader, StreamSet.ExitXmlFile(43270));
			if (pos == -1)
				return;

			pos = pos + 12;

			int tokenIn = 0;
			pos = this.EditAssistant(rootManager, pos, fontHeader, this.rootManager, out tokenIn);
			for (; pos < fontHeader && rootManager[pos] != 47; pos++)
				;

			for (int i = 0; i < tokenIn; i++)
			{
				this.DetachDomain(rootManager, fontHeader, ref pos);
			}
		}

		/// <summary>
		/// Reads one named entry: "/name", byte length, one token, then one separator byte and the
		/// encrypted bytes. It does nothing unless the current byte is '/'. A misplaced position
		/// therefore makes every remaining call return at once.
		/// </summary>
		private void DetachDomain(byte[] rootManager, int fontHeader, ref int fontList)
		{
			if (fontList >= rootManager.Length || rootManager[fontList] != 47)
				return;

			int len = 0;
			fontList = this.BuildBuilder(rootManager, fontList, fontHeader, this.rootManager, out len);

			string name = Encoding.UTF8.GetString(this.rootManager, 0, len);
			// Strips the leading '/' so keys are bare names.
			name = name.Substring(1);

			int tokenLen = 0;
			fontList = this.EditAssistant(rootManager, fontList, fontHeader, this.rootManager, out tokenLen);

			fontList = this.BuildBuilder(rootManager, fontList, fontHeader, this.rootManager, out len);
			fontList++;

			// Rejects negative lengths and lengths that would read past fontHeader; nothing is
			// stored in that case.
			if (tokenLen < 0 || tokenLen > fontHeader - fontList)
				return;

			byte[] result = this.SplitProcess(rootManager, fontList, tokenLen, 4330, this.messageLength);

			keywordsEnabled[name] = result;
			fontList += tokenLen;

			// Skips the token after the data and any following whitespace, so the next call lands
			// on the next '/'.
			fontList = this.BuildBuilder(rootManager, fontList, fontHeader, this.rootManager, out len);
			while (fontList < fontHeader && (rootManager[fontList] == ' ' || rootManager[fontList] == '\r' || rootManager[fontList] == '\n'))
				fontList++;
		}

		#endregion

		#endregion

		#endregion
	}
}
