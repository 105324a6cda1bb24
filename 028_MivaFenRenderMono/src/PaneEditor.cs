/*
 * Loads a font program from a stream and serves its glyph and subroutine data by code or by name.
 * ListFile reads a plain-text head up to a marker, reads the rest, and undoes a rolling-key XOR
 * cipher on it. From the head it takes a matrix, a bounding box and a 256-slot code-to-name table.
 * From the deciphered body it cuts encrypted blocks into an index-keyed and a name-keyed
 * dictionary, which LoadContext, SelectStream and IncreaseComponent read. Every token reader
 * writes into one shared 1024-byte scratch buffer, so parsing is order-dependent and not
 * reentrant, and Allocate must run before the block parsers because it sets how many leading bytes
 * each block drops.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// A Selection that is filled by one ListFile call. Before that call the lookups return null
	/// and DisconnectBitmap is null, but both name tables already hold their defaults.
	/// </summary>
	internal class PaneEditor : Selection
	{
		/// <summary>
		/// Set by ClearNode when the token after the third head marker equals a fixed marker
		/// string. When it is set, the per-code name entries in the head are not read.
		/// </summary>
		private bool windowCache;

		/// <summary>
		/// Font matrix taken from the first six numbers after a head marker. The constructor gives
		/// it a default, and ListFile derives currentContainer from its M11.
		/// </summary>
		private PdfMatrix messageID;

		/// <summary>
		/// Shared 1024-byte scratch buffer for PrintEditor, CleanTemplate and CheckOutline. Each
		/// read overwrites it, so a token must be used before the next read. Tokens longer than
		/// 1024 bytes are cut short.
		/// </summary>
		private byte[] wrapper;

		/// <summary>
		/// Code-to-name table read by SelectStream. It is built by the same calls as dataCache and
		/// updated alongside it.
		/// </summary>
		private string[] lastPath;

		/// <summary>
		/// Code-to-name table exposed as IncreasePane. It starts with the same entries as lastPath.
		/// </summary>
		private string[] dataCache;

		/// <summary>
		/// Count of leading bytes dropped from each decrypted block by CloneProject. It defaults to
		/// 4 and Allocate may overwrite it.
		/// </summary>
		private int userDataHeader;

		/// <summary>
		/// Skip table for OpenDialog with one slot per byte value. Each search rebuilds it from
		/// scratch.
		/// </summary>
		private int[] colorDisposed;

		/// <summary>
		/// Decrypted blocks keyed by the index read in SplitActivity. A repeated index overwrites
		/// the earlier block.
		/// </summary>
		private Dictionary<int, byte[]> windowInstance;

		/// <summary>
		/// Decrypted blocks keyed by name, filled by ExitDrive. A repeated name keeps only the last
		/// block.
		/// </summary>
		private Dictionary<string, byte[]> versionMap;

		/// <summary>
		/// Encoding records exposed as DisconnectBitmap. It stays null until ListFile creates a
		/// single record.
		/// </summary>
		private OtfEncodingRecordTable[] addressCache;

		internal PaneEditor()
		{
			// The default matrix stays in place when the head has no matrix with six numbers.
			this.messageID = new PdfMatrix();
			this.wrapper = new byte[1024];
			this.colorDisposed = new int[256];
			this.userDataHeader = 4;
			this.windowInstance = new Dictionary<int, byte[]>();
			this.versionMap = new Dictionary<string, byte[]>();
			// EditFile and OrderForm run here, so both name tables hold their defaults before any
			// parsing.
			base.messageHandle = ReferenceStream.pathEnabled;
			this.EditFile();
			this.OrderForm();
		}

		internal bool ClearReference
		{
			get
			{
				return this.windowCache;
			}
		}

		internal override string[] IncreasePane
		{
			get
			{
				return this.dataCache;
			}
		}

		internal override OtfEncodingRecordTable[] DisconnectBitmap
		{
			get
			{
				return this.addressCache;
			}
		}

		/// <summary>
		/// Consumes up to 24 bytes from the stream and reports whether either of two marker strings
		/// appears in them. If the stream returns fewer bytes, the unread slots stay zero. The
		/// stream position is left advanced.
		/// </summary>
		internal static bool EditAssistant(Stream wrapper)
		{
			byte[] array = new byte[24];
			wrapper.Read(array, 0, array.Length);
			string @string = Encoding.UTF8.GetString(array, 0, array.Length);
			return @string.IndexOf(BitmapSerializer.ProcessBookmark(43046)) != -1 || @string.IndexOf(BitmapSerializer.ProcessBookmark(43067)) != -1;
		}

		/// <summary>
		/// Fills all 256 slots with one default name, then overrides selected codes with fixed
		/// names. Slots not named below, such as 127 to 160 and 176, keep the default.
		/// </summary>
		private void EditFile()
		{
			this.dataCache = new string[256];
			for (int i = 0; i < this.dataCache.Length; i++)
			{
				this.dataCache[i] = BitmapSerializer.ProcessBookmark(29085);
			}
			this.dataCache[32] = BitmapSerializer.ProcessBookmark(29100);
			this.dataCache[33] = BitmapSerializer.ProcessBookmark(29111);
			this.dataCache[34] = BitmapSerializer.ProcessBookmark(29124);
			this.dataCache[35] = BitmapSerializer.ProcessBookmark(29141);
			this.dataCache[36] = BitmapSerializer.ProcessBookmark(29162);
			this.dataCache[37] = BitmapSerializer.ProcessBookmark(29175);
			this.dataCache[38] = BitmapSerializer.ProcessBookmark(29190);
			this.dataCache[39] = BitmapSerializer.ProcessBookmark(29209);
			this.dataCache[40] = BitmapSerializer.ProcessBookmark(29230);
			this.dataCache[41] = BitmapSerializer.ProcessBookmark(29249);
			this.dataCache[42] = BitmapSerializer.ProcessBookmark(29270);
			this.dataCache[43] = BitmapSerializer.ProcessBookmark(29287);
			this.dataCache[44] = BitmapSerializer.ProcessBookmark(29296);
			this.dataCache[45] = BitmapSerializer.ProcessBookmark(29307);
			this.dataCache[46] = BitmapSerializer.ProcessBookmark(29320);
			this.dataCache[47] = BitmapSerializer.ProcessBookmark(29333);
			this.dataCache[48] = BitmapSerializer.ProcessBookmark(29344);
			this.dataCache[49] = BitmapSerializer.ProcessBookmark(29353);
			this.dataCache[50] = BitmapSerializer.ProcessBookmark(29360);
			this.dataCache[51] = BitmapSerializer.ProcessBookmark(29367);
			this.dataCache[52] = BitmapSerializer.ProcessBookmark(29378);
			this.dataCache[53] = BitmapSerializer.ProcessBookmark(29387);
			this.dataCache[54] = BitmapSerializer.ProcessBookmark(29396);
			this.dataCache[55] = BitmapSerializer.ProcessBookmark(29403);
			this.dataCache[56] = BitmapSerializer.ProcessBookmark(29414);
			this.dataCache[57] = BitmapSerializer.ProcessBookmark(29425);
			this.dataCache[58] = BitmapSerializer.ProcessBookmark(29434);
			this.dataCache[59] = BitmapSerializer.ProcessBookmark(29445);
			this.dataCache[60] = BitmapSerializer.ProcessBookmark(29464);
			this.dataCache[61] = BitmapSerializer.ProcessBookmark(29473);
			this.dataCache[62] = BitmapSerializer.ProcessBookmark(29484);
			this.dataCache[63] = BitmapSerializer.ProcessBookmark(29499);
			this.dataCache[64] = BitmapSerializer.ProcessBookmark(29516);
			this.dataCache[65] = BitmapSerializer.ProcessBookmark(29521);
			this.dataCache[66] = BitmapSerializer.ProcessBookmark(29524);
			this.dataCache[67] = BitmapSerializer.ProcessBookmark(29527);
			this.dataCache[68] = BitmapSerializer.ProcessBookmark(29530);
			this.dataCache[69] = BitmapSerializer.ProcessBookmark(29533);
			this.dataCache[70] = BitmapSerializer.ProcessBookmark(29536);
			this.dataCache[71] = BitmapSerializer.ProcessBookmark(29539);
			this.dataCache[72] = BitmapSerializer.ProcessBookmark(29542);
			this.dataCache[73] = BitmapSerializer.ProcessBookmark(29545);
			this.dataCache[74] = BitmapSerializer.ProcessBookmark(29548);
			this.dataCache[75] = BitmapSerializer.ProcessBookmark(29551);
			this.dataCache[76] = BitmapSerializer.ProcessBookmark(29554);
			this.dataCache[77] = BitmapSerializer.ProcessBookmark(29557);
			this.dataCache[78] = BitmapSerializer.ProcessBookmark(29560);
			this.dataCache[79] = BitmapSerializer.ProcessBookmark(29563);
			this.dataCache[80] = BitmapSerializer.ProcessBookmark(29566);
			this.dataCache[81] = BitmapSerializer.ProcessBookmark(29569);
			this.dataCache[82] = BitmapSerializer.ProcessBookmark(29572);
			this.dataCache[83] = BitmapSerializer.ProcessBookmark(29575);
			this.dataCache[84] = BitmapSerializer.ProcessBookmark(29578);
			this.dataCache[85] = BitmapSerializer.ProcessBookmark(29581);
			this.dataCache[86] = BitmapSerializer.ProcessBookmark(29584);
			this.dataCache[87] = BitmapSerializer.ProcessBookmark(29587);
			this.dataCache[88] = BitmapSerializer.ProcessBookmark(29590);
			this.dataCache[89] = BitmapSerializer.ProcessBookmark(29593);
			this.dataCache[90] = BitmapSerializer.ProcessBookmark(29596);
			this.dataCache[91] = BitmapSerializer.ProcessBookmark(29599);
			this.dataCache[92] = BitmapSerializer.ProcessBookmark(29622);
			this.dataCache[93] = BitmapSerializer.ProcessBookmark(29641);
			this.dataCache[94] = BitmapSerializer.ProcessBookmark(29666);
			this.dataCache[95] = BitmapSerializer.ProcessBookmark(29689);
			this.dataCache[96] = BitmapSerializer.ProcessBookmark(29710);
			this.dataCache[97] = BitmapSerializer.ProcessBookmark(29729);
			this.dataCache[98] = BitmapSerializer.ProcessBookmark(29732);
			this.dataCache[99] = BitmapSerializer.ProcessBookmark(29735);
			this.dataCache[100] = BitmapSerializer.ProcessBookmark(29738);
			this.dataCache[101] = BitmapSerializer.ProcessBookmark(29741);
			this.dataCache[102] = BitmapSerializer.ProcessBookmark(29744);
			this.dataCache[103] = BitmapSerializer.ProcessBookmark(29747);
			this.dataCache[104] = BitmapSerializer.ProcessBookmark(29750);
			this.dataCache[105] = BitmapSerializer.ProcessBookmark(29753);
			this.dataCache[106] = BitmapSerializer.ProcessBookmark(29756);
			this.dataCache[107] = BitmapSerializer.ProcessBookmark(29759);
			this.dataCache[108] = BitmapSerializer.ProcessBookmark(29762);
			this.dataCache[109] = BitmapSerializer.ProcessBookmark(29765);
			this.dataCache[110] = BitmapSerializer.ProcessBookmark(29768);
			this.dataCache[111] = BitmapSerializer.ProcessBookmark(29771);
			this.dataCache[112] = BitmapSerializer.ProcessBookmark(29774);
			this.dataCache[113] = BitmapSerializer.ProcessBookmark(29777);
			this.dataCache[114] = BitmapSerializer.ProcessBookmark(29780);
			this.dataCache[115] = BitmapSerializer.ProcessBookmark(29783);
			this.dataCache[116] = BitmapSerializer.ProcessBookmark(29786);
			this.dataCache[117] = BitmapSerializer.ProcessBookmark(29789);
			this.dataCache[118] = BitmapSerializer.ProcessBookmark(29792);
			this.dataCache[119] = BitmapSerializer.ProcessBookmark(29795);
			this.dataCache[120] = BitmapSerializer.ProcessBookmark(29798);
			this.dataCache[121] = BitmapSerializer.ProcessBookmark(29801);
			this.dataCache[122] = BitmapSerializer.ProcessBookmark(29804);
			this.dataCache[123] = BitmapSerializer.ProcessBookmark(29807);
			this.dataCache[124] = BitmapSerializer.ProcessBookmark(29826);
			this.dataCache[125] = BitmapSerializer.ProcessBookmark(29833);
			this.dataCache[126] = BitmapSerializer.ProcessBookmark(29854);
			this.dataCache[161] = BitmapSerializer.ProcessBookmark(29875);
			this.dataCache[162] = BitmapSerializer.ProcessBookmark(29896);
			this.dataCache[163] = BitmapSerializer.ProcessBookmark(29905);
			this.dataCache[164] = BitmapSerializer.ProcessBookmark(29922);
			this.dataCache[165] = BitmapSerializer.ProcessBookmark(29939);
			this.dataCache[166] = BitmapSerializer.ProcessBookmark(29946);
			this.dataCache[167] = BitmapSerializer.ProcessBookmark(29959);
			this.dataCache[168] = BitmapSerializer.ProcessBookmark(43096);
			this.dataCache[169] = BitmapSerializer.ProcessBookmark(29991);
			this.dataCache[170] = BitmapSerializer.ProcessBookmark(30014);
			this.dataCache[171] = BitmapSerializer.ProcessBookmark(30039);
			this.dataCache[172] = BitmapSerializer.ProcessBookmark(30066);
			this.dataCache[173] = BitmapSerializer.ProcessBookmark(30093);
			this.dataCache[174] = BitmapSerializer.ProcessBookmark(30122);
			this.dataCache[175] = BitmapSerializer.ProcessBookmark(30127);
			this.dataCache[177] = BitmapSerializer.ProcessBookmark(30132);
			this.dataCache[178] = BitmapSerializer.ProcessBookmark(30145);
			this.dataCache[179] = BitmapSerializer.ProcessBookmark(30158);
			this.dataCache[180] = BitmapSerializer.ProcessBookmark(30177);
			this.dataCache[182] = BitmapSerializer.ProcessBookmark(30206);
			this.dataCache[183] = BitmapSerializer.ProcessBookmark(30225);
			this.dataCache[184] = BitmapSerializer.ProcessBookmark(30238);
			this.dataCache[185] = BitmapSerializer.ProcessBookmark(30267);
			this.dataCache[186] = BitmapSerializer.ProcessBookmark(30292);
			this.dataCache[187] = BitmapSerializer.ProcessBookmark(30319);
			this.dataCache[188] = BitmapSerializer.ProcessBookmark(30348);
			this.dataCache[189] = BitmapSerializer.ProcessBookmark(30365);
			this.dataCache[191] = BitmapSerializer.ProcessBookmark(30388);
			this.dataCache[193] = BitmapSerializer.ProcessBookmark(30413);
			this.dataCache[194] = BitmapSerializer.ProcessBookmark(30424);
			this.dataCache[195] = BitmapSerializer.ProcessBookmark(30435);
			this.dataCache[196] = BitmapSerializer.ProcessBookmark(30456);
			this.dataCache[197] = BitmapSerializer.ProcessBookmark(30467);
			this.dataCache[198] = BitmapSerializer.ProcessBookmark(30480);
			this.dataCache[199] = BitmapSerializer.ProcessBookmark(30491);
			this.dataCache[200] = BitmapSerializer.ProcessBookmark(30510);
			this.dataCache[202] = BitmapSerializer.ProcessBookmark(30527);
			this.dataCache[203] = BitmapSerializer.ProcessBookmark(30536);
			this.dataCache[205] = BitmapSerializer.ProcessBookmark(30551);
			this.dataCache[206] = BitmapSerializer.ProcessBookmark(30576);
			this.dataCache[207] = BitmapSerializer.ProcessBookmark(30589);
			this.dataCache[208] = BitmapSerializer.ProcessBookmark(30600);
			this.dataCache[225] = BitmapSerializer.ProcessBookmark(30613);
			this.dataCache[227] = BitmapSerializer.ProcessBookmark(30618);
			this.dataCache[232] = BitmapSerializer.ProcessBookmark(30641);
			this.dataCache[233] = BitmapSerializer.ProcessBookmark(30654);
			this.dataCache[234] = BitmapSerializer.ProcessBookmark(30667);
			this.dataCache[235] = BitmapSerializer.ProcessBookmark(30672);
			this.dataCache[241] = BitmapSerializer.ProcessBookmark(30697);
			this.dataCache[245] = BitmapSerializer.ProcessBookmark(30702);
			this.dataCache[248] = BitmapSerializer.ProcessBookmark(30719);
			this.dataCache[249] = BitmapSerializer.ProcessBookmark(30732);
			this.dataCache[250] = BitmapSerializer.ProcessBookmark(30745);
			this.dataCache[251] = BitmapSerializer.ProcessBookmark(30750);
		}

		/// <summary>
		/// Builds lastPath from the same calls as EditFile, so the two tables start out identical.
		/// ClearNode later writes any per-code name into both.
		/// </summary>
		private void OrderForm()
		{
			this.lastPath = new string[256];
			for (int i = 0; i < this.lastPath.Length; i++)
			{
				this.lastPath[i] = BitmapSerializer.ProcessBookmark(29085);
			}
			this.lastPath[32] = BitmapSerializer.ProcessBookmark(29100);
			this.lastPath[33] = BitmapSerializer.ProcessBookmark(29111);
			this.lastPath[34] = BitmapSerializer.ProcessBookmark(29124);
			this.lastPath[35] = BitmapSerializer.ProcessBookmark(29141);
			this.lastPath[36] = BitmapSerializer.ProcessBookmark(29162);
			this.lastPath[37] = BitmapSerializer.ProcessBookmark(29175);
			this.lastPath[38] = BitmapSerializer.ProcessBookmark(29190);
			this.lastPath[39] = BitmapSerializer.ProcessBookmark(29209);
			this.lastPath[40] = BitmapSerializer.ProcessBookmark(29230);
			this.lastPath[41] = BitmapSerializer.ProcessBookmark(29249);
			this.lastPath[42] = BitmapSerializer.ProcessBookmark(29270);
			this.lastPath[43] = BitmapSerializer.ProcessBookmark(29287);
			this.lastPath[44] = BitmapSerializer.ProcessBookmark(29296);
			this.lastPath[45] = BitmapSerializer.ProcessBookmark(29307);
			this.lastPath[46] = BitmapSerializer.ProcessBookmark(29320);
			this.lastPath[47] = BitmapSerializer.ProcessBookmark(29333);
			this.lastPath[48] = BitmapSerializer.ProcessBookmark(29344);
			this.lastPath[49] = BitmapSerializer.ProcessBookmark(29353);
			this.lastPath[50] = BitmapSerializer.ProcessBookmark(29360);
			this.lastPath[51] = BitmapSerializer.ProcessBookmark(29367);
			this.lastPath[52] = BitmapSerializer.ProcessBookmark(29378);
			this.lastPath[53] = BitmapSerializer.ProcessBookmark(29387);
			this.lastPath[54] = BitmapSerializer.ProcessBookmark(29396);
			this.lastPath[55] = BitmapSerializer.ProcessBookmark(29403);
			this.lastPath[56] = BitmapSerializer.ProcessBookmark(29414);
			this.lastPath[57] = BitmapSerializer.ProcessBookmark(29425);
			this.lastPath[58] = BitmapSerializer.ProcessBookmark(29434);
			this.lastPath[59] = BitmapSerializer.ProcessBookmark(29445);
			this.lastPath[60] = BitmapSerializer.ProcessBookmark(29464);
			this.lastPath[61] = BitmapSerializer.ProcessBookmark(29473);
			this.lastPath[62] = BitmapSerializer.ProcessBookmark(29484);
			this.lastPath[63] = BitmapSerializer.ProcessBookmark(29499);
			this.lastPath[64] = BitmapSerializer.ProcessBookmark(29516);
			this.lastPath[65] = BitmapSerializer.ProcessBookmark(29521);
			this.lastPath[66] = BitmapSerializer.ProcessBookmark(29524);
			this.lastPath[67] = BitmapSerializer.ProcessBookmark(29527);
			this.lastPath[68] = BitmapSerializer.ProcessBookmark(29530);
			this.lastPath[69] = BitmapSerializer.ProcessBookmark(29533);
			this.lastPath[70] = BitmapSerializer.ProcessBookmark(29536);
			this.lastPath[71] = BitmapSerializer.ProcessBookmark(29539);
			this.lastPath[72] = BitmapSerializer.ProcessBookmark(29542);
			this.lastPath[73] = BitmapSerializer.ProcessBookmark(29545);
			this.lastPath[74] = BitmapSerializer.ProcessBookmark(29548);
			this.lastPath[75] = BitmapSerializer.ProcessBookmark(29551);
			this.lastPath[76] = BitmapSerializer.ProcessBookmark(29554);
			this.lastPath[77] = BitmapSerializer.ProcessBookmark(29557);
			this.lastPath[78] = BitmapSerializer.ProcessBookmark(29560);
			this.lastPath[79] = BitmapSerializer.ProcessBookmark(29563);
			this.lastPath[80] = BitmapSerializer.ProcessBookmark(29566);
			this.lastPath[81] = BitmapSerializer.ProcessBookmark(29569);
			this.lastPath[82] = BitmapSerializer.ProcessBookmark(29572);
			this.lastPath[83] = BitmapSerializer.ProcessBookmark(29575);
			this.lastPath[84] = BitmapSerializer.ProcessBookmark(29578);
			this.lastPath[85] = BitmapSerializer.ProcessBookmark(29581);
			this.lastPath[86] = BitmapSerializer.ProcessBookmark(29584);
			this.lastPath[87] = BitmapSerializer.ProcessBookmark(29587);
			this.lastPath[88] = BitmapSerializer.ProcessBookmark(29590);
			this.lastPath[89] = BitmapSerializer.ProcessBookmark(29593);
			this.lastPath[90] = BitmapSerializer.ProcessBookmark(29596);
			this.lastPath[91] = BitmapSerializer.ProcessBookmark(29599);
			this.lastPath[92] = BitmapSerializer.ProcessBookmark(29622);
			this.lastPath[93] = BitmapSerializer.ProcessBookmark(29641);
			this.lastPath[94] = BitmapSerializer.ProcessBookmark(29666);
			this.lastPath[95] = BitmapSerializer.ProcessBookmark(29689);
			this.lastPath[96] = BitmapSerializer.ProcessBookmark(29710);
			this.lastPath[97] = BitmapSerializer.ProcessBookmark(29729);
			this.lastPath[98] = BitmapSerializer.ProcessBookmark(29732);
			this.lastPath[99] = BitmapSerializer.ProcessBookmark(29735);
			this.lastPath[100] = BitmapSerializer.ProcessBookmark(29738);
			this.lastPath[101] = BitmapSerializer.ProcessBookmark(29741);
			this.lastPath[102] = BitmapSerializer.ProcessBookmark(29744);
			this.lastPath[103] = BitmapSerializer.ProcessBookmark(29747);
			this.lastPath[104] = BitmapSerializer.ProcessBookmark(29750);
			this.lastPath[105] = BitmapSerializer.ProcessBookmark(29753);
			this.lastPath[106] = BitmapSerializer.ProcessBookmark(29756);
			this.lastPath[107] = BitmapSerializer.ProcessBookmark(29759);
			this.lastPath[108] = BitmapSerializer.ProcessBookmark(29762);
			this.lastPath[109] = BitmapSerializer.ProcessBookmark(29765);
			this.lastPath[110] = BitmapSerializer.ProcessBookmark(29768);
			this.lastPath[111] = BitmapSerializer.ProcessBookmark(29771);
			this.lastPath[112] = BitmapSerializer.ProcessBookmark(29774);
			this.lastPath[113] = BitmapSerializer.ProcessBookmark(29777);
			this.lastPath[114] = BitmapSerializer.ProcessBookmark(29780);
			this.lastPath[115] = BitmapSerializer.ProcessBookmark(29783);
			this.lastPath[116] = BitmapSerializer.ProcessBookmark(29786);
			this.lastPath[117] = BitmapSerializer.ProcessBookmark(29789);
			this.lastPath[118] = BitmapSerializer.ProcessBookmark(29792);
			this.lastPath[119] = BitmapSerializer.ProcessBookmark(29795);
			this.lastPath[120] = BitmapSerializer.ProcessBookmark(29798);
			this.lastPath[121] = BitmapSerializer.ProcessBookmark(29801);
			this.lastPath[122] = BitmapSerializer.ProcessBookmark(29804);
			this.lastPath[123] = BitmapSerializer.ProcessBookmark(29807);
			this.lastPath[124] = BitmapSerializer.ProcessBookmark(29826);
			this.lastPath[125] = BitmapSerializer.ProcessBookmark(29833);
			this.lastPath[126] = BitmapSerializer.ProcessBookmark(29854);
			this.lastPath[161] = BitmapSerializer.ProcessBookmark(29875);
			this.lastPath[162] = BitmapSerializer.ProcessBookmark(29896);
			this.lastPath[163] = BitmapSerializer.ProcessBookmark(29905);
			this.lastPath[164] = BitmapSerializer.ProcessBookmark(29922);
			this.lastPath[165] = BitmapSerializer.ProcessBookmark(29939);
			this.lastPath[166] = BitmapSerializer.ProcessBookmark(29946);
			this.lastPath[167] = BitmapSerializer.ProcessBookmark(29959);
			this.lastPath[168] = BitmapSerializer.ProcessBookmark(43096);
			this.lastPath[169] = BitmapSerializer.ProcessBookmark(29991);
			this.lastPath[170] = BitmapSerializer.ProcessBookmark(30014);
			this.lastPath[171] = BitmapSerializer.ProcessBookmark(30039);
			this.lastPath[172] = BitmapSerializer.ProcessBookmark(30066);
			this.lastPath[173] = BitmapSerializer.ProcessBookmark(30093);
			this.lastPath[174] = BitmapSerializer.ProcessBookmark(30122);
			this.lastPath[175] = BitmapSerializer.ProcessBookmark(30127);
			this.lastPath[177] = BitmapSerializer.ProcessBookmark(30132);
			this.lastPath[178] = BitmapSerializer.ProcessBookmark(30145);
			this.lastPath[179] = BitmapSerializer.ProcessBookmark(30158);
			this.lastPath[180] = BitmapSerializer.ProcessBookmark(30177);
			this.lastPath[182] = BitmapSerializer.ProcessBookmark(30206);
			this.lastPath[183] = BitmapSerializer.ProcessBookmark(30225);
			this.lastPath[184] = BitmapSerializer.ProcessBookmark(30238);
			this.lastPath[185] = BitmapSerializer.ProcessBookmark(30267);
			this.lastPath[186] = BitmapSerializer.ProcessBookmark(30292);
			this.lastPath[187] = BitmapSerializer.ProcessBookmark(30319);
			this.lastPath[188] = BitmapSerializer.ProcessBookmark(30348);
			this.lastPath[189] = BitmapSerializer.ProcessBookmark(30365);
			this.lastPath[191] = BitmapSerializer.ProcessBookmark(30388);
			this.lastPath[193] = BitmapSerializer.ProcessBookmark(30413);
			this.lastPath[194] = BitmapSerializer.ProcessBookmark(30424);
			this.lastPath[195] = BitmapSerializer.ProcessBookmark(30435);
			this.lastPath[196] = BitmapSerializer.ProcessBookmark(30456);
			this.lastPath[197] = BitmapSerializer.ProcessBookmark(30467);
			this.lastPath[198] = BitmapSerializer.ProcessBookmark(30480);
			this.lastPath[199] = BitmapSerializer.ProcessBookmark(30491);
			this.lastPath[200] = BitmapSerializer.ProcessBookmark(30510);
			this.lastPath[202] = BitmapSerializer.ProcessBookmark(30527);
			this.lastPath[203] = BitmapSerializer.ProcessBookmark(30536);
			this.lastPath[205] = BitmapSerializer.ProcessBookmark(30551);
			this.lastPath[206] = BitmapSerializer.ProcessBookmark(30576);
			this.lastPath[207] = BitmapSerializer.ProcessBookmark(30589);
			this.lastPath[208] = BitmapSerializer.ProcessBookmark(30600);
			this.lastPath[225] = BitmapSerializer.ProcessBookmark(30613);
			this.lastPath[227] = BitmapSerializer.ProcessBookmark(30618);
			this.lastPath[232] = BitmapSerializer.ProcessBookmark(30641);
			this.lastPath[233] = BitmapSerializer.ProcessBookmark(30654);
			this.lastPath[234] = BitmapSerializer.ProcessBookmark(30667);
			this.lastPath[235] = BitmapSerializer.ProcessBookmark(30672);
			this.lastPath[241] = BitmapSerializer.ProcessBookmark(30697);
			this.lastPath[245] = BitmapSerializer.ProcessBookmark(30702);
			this.lastPath[248] = BitmapSerializer.ProcessBookmark(30719);
			this.lastPath[249] = BitmapSerializer.ProcessBookmark(30732);
			this.lastPath[250] = BitmapSerializer.ProcessBookmark(30745);
			this.lastPath[251] = BitmapSerializer.ProcessBookmark(30750);
		}

		/// <summary>
		/// Codes map to themselves, with no translation.
		/// </summary>
		internal override int BuildPage(int wrapper)
		{
			return wrapper;
		}

		/// <summary>
		/// A new ActivityLayout bound to this editor is made on each call. The glyph is produced by
		/// its SelectToolbox, which receives the code and the path.
		/// </summary>
		protected override GlyphDefinition CheckToolbox(int wrapper, double pathEnabled, ExtensibleGraphicPath sessionSet)
		{
			ActivityLayout activityLayout = new ActivityLayout(this);
			return activityLayout.SelectToolbox(wrapper, sessionSet);
		}

		/// <summary>
		/// Linear search of the base name list for an exact match. It returns the first matching
		/// index, or 0 when nothing matches, so a miss cannot be told apart from a match at index
		/// 0.
		/// </summary>
		internal override int OpenActivator(string wrapper)
		{
			int result = 0;
			for (int i = 0; i < base.keywordsCollection.Length; i++)
			{
				if (base.keywordsCollection[i] == wrapper)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a code to a name through the base name list, then maps the name to its block in
		/// versionMap. It returns null when the code is outside 0 to 255 or past the list, when the
		/// name is null, or when no block has that name.
		/// </summary>
		internal byte[] LoadContext(int wrapper)
		{
			byte[] result = null;
			if (wrapper >= 0 && wrapper < 256 && wrapper < base.keywordsCollection.Length)
			{
				string text = base.keywordsCollection[wrapper];
				if (text != null)
				{
					this.versionMap.TryGetValue(text, out result);
				}
			}
			return result;
		}

		/// <summary>
		/// Same lookup as LoadContext, but the name comes from lastPath, which ClearNode may have
		/// updated from the font head.
		/// </summary>
		internal byte[] SelectStream(int wrapper)
		{
			byte[] result = null;
			if (wrapper >= 0 && wrapper < 256)
			{
				string text = this.lastPath[wrapper];
				if (text != null)
				{
					this.versionMap.TryGetValue(text, out result);
				}
			}
			return result;
		}

		/// <summary>
		/// Looks up a block by the numeric index that SplitActivity read. It returns null when the
		/// index is absent.
		/// </summary>
		internal byte[] IncreaseComponent(int wrapper)
		{
			byte[] result = null;
			this.windowInstance.TryGetValue(wrapper, out result);
			return result;
		}

		/// <summary>
		/// The steps run in a fixed order. First the head is read, then the body, and then the body
		/// is deciphered. Next the head is parsed, then the drop count, then the indexed blocks,
		/// and last the named blocks.
		/// </summary>
		internal void ListFile(Stream wrapper)
		{
			// The head is capped at 16384 bytes and the body at 256000. Data past these limits is
			// not read.
			byte[] array = new byte[16384];
			int num = this.ChangeForm(wrapper, array);
			byte[] array2 = new byte[256000];
			int num2 = this.OpenComponent(wrapper, array2);
			int num3 = 0;
			// A body that starts with byte 128 followed by 1 or 2 carries a 6-byte segment header,
			// which is skipped before deciphering.
			if (array2[0] == 128)
			{
				if (array2[1] == 1 || array2[1] == 2)
				{
					num3 = 6;
				}
			}
			// Deciphers with key 55665 and drops the first 4 output bytes. A body of n bytes after
			// the header yields n-4 bytes.
			array2 = this.CloneProject(array2, num3, num2, 55665, 4);
			num2 = array2.Length;
			this.ClearNode(array, num);
			this.Allocate(array2, num2);
			this.PrintOutline(array2, num2);
			this.DisconnectSymbol(array2, num2);
			// GenerateBitmap ends up as the number of distinct named blocks.
			this.GenerateBitmap = this.versionMap.Count;
			if (this.messageID != null)
			{
				// Rounds the reciprocal of the matrix scale. For example, M11 = 0.001 gives 1000 +
				// 0.5, which truncates to 1000.
				currentContainer = (ushort)(1.0 / this.messageID.M11 + 0.5);
			}
			else
			{
				currentContainer = 1000;
			}
			// Exactly one encoding record is published. The same object is also stored in
			// rootNode.
			this.addressCache = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = (Core.Encodings.PdfFontEncoding)2;
			this.addressCache[0] = otfEncodingRecordTable;
			this.rootNode = otfEncodingRecordTable;
		}

		/// <summary>
		/// Copies bytes one at a time until the buffer is full, the stream ends, or the bytes just
		/// read end in a five-character marker. A backward compare with that marker starts only
		/// when the current byte is 99.
		/// </summary>
		private int ChangeForm(Stream wrapper, byte[] pathEnabled)
		{
			int num = 0;
			while (num < pathEnabled.Length)
			{
				int value = wrapper.ReadByte();
				if (value == -1)
				{
					break;
				}
				pathEnabled[num] = (byte)value;
				if (pathEnabled[num] == 99)
				{
					string text = BitmapSerializer.ProcessBookmark(43115);
					int num2 = 4;
					int num3 = num;
					bool flag = true;
					// Walks backward from the current byte through the marker from its last
					// character. A mismatch clears the flag.
					while (num3 >= 0 && num2 >= 0)
					{
						if (pathEnabled[num3] != (int)text[num2])
						{
							flag = false;
							break;
						}
						num3--;
						num2--;
					}
					if (num2 > 0)
					{
						flag = false;
					}
					// On a match the loop breaks before num++. The returned count therefore leaves
					// out the final marker byte, and that byte is still in the buffer.
					if (flag)
					{
						break;
					}
				}
				num++;
			}
			return num;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then steps back one byte so the first non-blank byte is read as
		/// well. This needs a seekable stream.
		/// </summary>
		private int OpenComponent(Stream wrapper, byte[] pathEnabled)
		{
			int num = wrapper.ReadByte();
			while (num == 32 || num == 10 || num == 13)
			{
				num = wrapper.ReadByte();
			}
			wrapper.Position -= 1L;
			long num4 = wrapper.Length - wrapper.Position;
			// Reads at most the remaining stream length or the buffer size, whichever is smaller.
			// A single Read may return fewer bytes, and the returned count is what ListFile uses.
			return wrapper.Read(pathEnabled, 0, Math.Min((int)num4, pathEnabled.Length));
		}

		/// <summary>
		/// Rolling-key XOR decipher over sessionSet bytes starting at pathEnabled. The count is
		/// clamped to the bytes available. A negative previousSession copies the bytes unchanged,
		/// and otherwise the first previousSession output bytes are dropped.
		/// </summary>
		private byte[] CloneProject(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession)
		{
			byte[] array = null;
			sessionSet = Math.Max(0, Math.Min(sessionSet, wrapper.Length - pathEnabled));
			if (previousSession >= 0)
			{
				array = new byte[Math.Max(0, sessionSet - previousSession)];
				int num = 52845;
				int num2 = 22719;
				// The key is kept in a long with no masking. Only its low 16 bits reach the
				// output, because the byte cast keeps bits 8 to 15 and both addition and
				// multiplication carry only upward.
				long num3 = (long)managerHeader;
				for (int i = pathEnabled; i < pathEnabled + sessionSet; i++)
				{
					if (i - pathEnabled >= previousSession)
					{
						// Output byte = input XOR (key >> 8). With key 55665, the first key >> 8
						// is 217, so the first byte is XORed with 217.
						array[i - pathEnabled - previousSession] = (byte)((long)wrapper[i] ^ (num3 >> 8));
					}
					// The next key is taken from the ciphertext byte, not the plain byte, so each
					// step depends only on the input bytes seen so far.
					num3 = ((long)wrapper[i] + num3) * (long)num + (long)num2;
				}
			}
			else
			{
				array = new byte[sessionSet];
				Buffer.BlockCopy(wrapper, pathEnabled, array, 0, sessionSet);
			}
			return array;
		}

		/// <summary>
		/// Bad-character skip search for managerHeader in the whole wrapper array. It returns the
		/// start index of the first match, or -1. The pathEnabled and sessionSet arguments take no
		/// part in it.
		/// </summary>
		private int OpenDialog(byte[] wrapper, int pathEnabled, int sessionSet, string managerHeader)
		{
			int num;
			for (num = 0; num < 256; num++)
			{
				this.colorDisposed[num] = managerHeader.Length;
			}
			num = 1;
			while (num <= managerHeader.Length)
			{
				// Each byte's skip is its distance from the pattern end, so a later occurrence
				// overrides an earlier one. Bytes absent from the pattern skip the full pattern
				// length.
				this.colorDisposed[(int)managerHeader[num - 1]] = managerHeader.Length - num;
				num++;
			}
			int num2 = managerHeader.Length;
			int num3 = wrapper.Length;
			int num4 = num2;
			num = num4;
			// Compares right to left. For the pattern "ab" in the text "xab": 'a' is compared with
			// 'b' and differs, so the window moves by 1. Then 'b' and 'a' both match, num reaches
			// 0, and the result is index 1.
			do
			{
				if ((int)wrapper[num4 - 1] == (int)managerHeader[num - 1])
				{
					num4--;
					num--;
				}
				else
				{
					// After a partial match num4 has moved back by the matched count. num2 - num +
					// 1 undoes that move and adds at least one, so the window always advances.
					if (num2 - num + 1 > this.colorDisposed[(int)wrapper[num4 - 1]])
					{
						num4 += num2 - num + 1;
					}
					else
					{
						num4 += this.colorDisposed[(int)wrapper[num4 - 1]];
					}
					num = num2;
				}
			}
			while (num >= 1 && num4 <= num3);
			if (num4 >= num3)
			{
				return -1;
			}
			return num4;
		}

		/// <summary>
		/// Reads one whitespace-separated token into managerHeader. Only space, CR and LF count as
		/// separators. It returns the position after the token and the token length, which is 0 at
		/// the end of the data.
		/// </summary>
		private int PrintEditor(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, out int previousSession)
		{
			int num = 0;
			while (pathEnabled < sessionSet && ((int)wrapper[pathEnabled] == 32 || (int)wrapper[pathEnabled] == 13 || (int)wrapper[pathEnabled] == 10))
			{
				pathEnabled++;
			}
			while (pathEnabled < sessionSet && num < managerHeader.Length && (int)wrapper[pathEnabled] != 32 && (int)wrapper[pathEnabled] != 13 && (int)wrapper[pathEnabled] != 10)
			{
				managerHeader[num] = wrapper[pathEnabled];
				pathEnabled++;
				num++;
			}
			previousSession = num;
			return pathEnabled;
		}

		/// <summary>
		/// Reads a token like PrintEditor and turns it into an integer digit by digit. For "123" it
		/// computes 3*1 + 2*10 + 1*100 = 123. There is no sign or digit check, and an empty token
		/// gives 0.
		/// </summary>
		private int CleanTemplate(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, out int previousSession)
		{
			int num = 0;
			while (pathEnabled < sessionSet && ((int)wrapper[pathEnabled] == 32 || (int)wrapper[pathEnabled] == 13 || (int)wrapper[pathEnabled] == 10))
			{
				pathEnabled++;
			}
			while (pathEnabled < sessionSet && num < managerHeader.Length && (int)wrapper[pathEnabled] != 32 && (int)wrapper[pathEnabled] != 13 && (int)wrapper[pathEnabled] != 10)
			{
				managerHeader[num] = wrapper[pathEnabled];
				pathEnabled++;
				num++;
			}
			previousSession = 0;
			num--;
			int num2 = 1;
			while (num >= 0)
			{
				previousSession += ((int)managerHeader[num] - 48) * num2;
				num2 *= 10;
				num--;
			}
			return pathEnabled;
		}

		/// <summary>
		/// Reads a bracketed list of numbers, for example "[0.001 0 0 0.001 0 0]" gives six values.
		/// A leading opening character is skipped, and a token that ends in the closing character
		/// is trimmed and ends the list.
		/// </summary>
		private double[] CheckOutline(byte[] wrapper, int pathEnabled, int sessionSet, char managerHeader, char previousSession)
		{
			List<double> list = new List<double>();
			int num = 0;
			double num2 = 0.0;
			bool flag = false;
			while (pathEnabled < sessionSet && (wrapper[pathEnabled] == 32 || wrapper[pathEnabled] == 13 || wrapper[pathEnabled] == 10))
			{
				pathEnabled++;
			}
			if (pathEnabled < sessionSet)
			{
				if (wrapper[pathEnabled] == managerHeader)
				{
					pathEnabled++;
				}
				do
				{
					pathEnabled = this.PrintEditor(wrapper, pathEnabled, sessionSet, this.wrapper, out num);
					// An empty token, or a token that finishes at or past the end, stops the list.
					// The numbers read so far are returned.
					if (num == 0 || pathEnabled >= sessionSet)
					{
						break;
					}
					if (this.wrapper[num - 1] == previousSession)
					{
						num--;
						// A closing character standing alone as its own token ends the list
						// without adding a value.
						if (num == 0)
						{
							break;
						}
						flag = true;
					}
					// A token that cannot be parsed adds 0, because TryParse sets its out value to
					// 0 on failure.
					double.TryParse(Encoding.UTF8.GetString(this.wrapper, 0, num), NumberStyles.Float, CultureInfo.InvariantCulture, out num2);
					list.Add(num2);
				}
				while (!flag);
			}
			return list.ToArray();
		}

		/// <summary>
		/// True only when the first pathEnabled bytes equal the string's character codes one for
		/// one and the lengths are equal.
		/// </summary>
		private bool HideGroup(byte[] wrapper, int pathEnabled, string sessionSet)
		{
			if (pathEnabled != sessionSet.Length)
			{
				return false;
			}
			for (int i = 0; i < pathEnabled; i++)
			{
				if (wrapper[i] != (int)sessionSet[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Scans the head for three markers. The first sets the matrix if it has six or more
		/// numbers, and the second sets the bounding box if it has four or more. The third leads
		/// either to a fixed marker, which sets windowCache, or to a count and then per-code name
		/// entries.
		/// </summary>
		private void ClearNode(byte[] wrapper, int pathEnabled)
		{
			int previousSession = 0;
			int num = 0;
			int num2 = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43126));
			if (num2 != -1)
			{
				double[] array = this.CheckOutline(wrapper, num2 + BitmapSerializer.ProcessBookmark(43126).Length, pathEnabled, '[', ']');
				if (array.Length >= 6)
				{
					this.messageID = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				}
			}
			num2 = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43149));
			if (num2 != -1)
			{
				double[] array2 = this.CheckOutline(wrapper, num2 + BitmapSerializer.ProcessBookmark(43149).Length, pathEnabled, '[', ']');
				if (array2.Length >= 4)
				{
					base.dataLength = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
				}
			}
			num2 = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43168));
			if (num2 != -1)
			{
				num = this.PrintEditor(wrapper, num2 + BitmapSerializer.ProcessBookmark(43168).Length, pathEnabled, this.wrapper, out previousSession);
				int num3 = -1;
				int num4 = 0;
				this.windowCache = this.HideGroup(this.wrapper, previousSession, BitmapSerializer.ProcessBookmark(43187));
				if (!this.windowCache)
				{
					int num5 = 0;
					// A non-numeric count parses as 0, and then no per-code entries are read.
					int.TryParse(Encoding.UTF8.GetString(this.wrapper, 0, previousSession), NumberStyles.Float, CultureInfo.InvariantCulture, out num5);
					if (num5 > 0)
					{
						// A three-state reader. A marker token arms it with state 1, a numeric
						// token then gives the code and state 2, and the next token gives the
						// name. For example, marker, 65, then a name token has its first character
						// dropped and the rest is stored at code 65 in both tables.
						while (true)
						{
							num = this.PrintEditor(wrapper, num, pathEnabled, this.wrapper, out previousSession);
							if (previousSession == 0 || num >= pathEnabled)
							{
								break;
							}
							if (this.HideGroup(this.wrapper, previousSession, BitmapSerializer.ProcessBookmark(43220)))
							{
								num3 = 1;
							}
							else if (num3 == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.wrapper, 0, previousSession), NumberStyles.Float, CultureInfo.InvariantCulture, out num4))
								{
									num3 = 2;
								}
							}
							else if (num3 == 2)
							{
								// Codes outside both tables are ignored, but the state still
								// resets, so the next entry is read normally.
								if (num4 >= 0 && num4 < this.dataCache.Length && num4 < this.lastPath.Length)
								{
									string @string = Encoding.UTF8.GetString(this.wrapper, 0, previousSession);
									this.dataCache[num4] = @string.Substring(1);
									this.lastPath[num4] = @string.Substring(1);
								}
								num3 = -1;
							}
							else if (this.HideGroup(this.wrapper, previousSession, BitmapSerializer.ProcessBookmark(43227)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the number of leading bytes each block drops. The number is read from six bytes
		/// past the marker's start. A token that fails to parse sets userDataHeader to 0, because
		/// TryParse writes its out value on failure.
		/// </summary>
		private void Allocate(byte[] wrapper, int pathEnabled)
		{
			int num = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43244));
			if (num == -1)
			{
				return;
			}
			num += 6;
			int num2 = 0;
			this.PrintEditor(wrapper, num, pathEnabled, this.wrapper, out num2);
			if (num2 > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(this.wrapper, 0, num2), NumberStyles.Float, CultureInfo.InvariantCulture, out this.userDataHeader);
			}
		}

		/// <summary>
		/// Reads the count of indexed blocks, then skips tokens until the entry marker. It parses
		/// at most that many entries, and stops early if an entry runs past the end.
		/// </summary>
		private void PrintOutline(byte[] wrapper, int pathEnabled)
		{
			int num = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43257));
			if (num == -1)
			{
				return;
			}
			num += 6;
			int num2 = 0;
			num = this.CleanTemplate(wrapper, num, pathEnabled, this.wrapper, out num2);
			int num3 = 0;
			bool flag = false;
			do
			{
				num = this.PrintEditor(wrapper, num, pathEnabled, this.wrapper, out num3);
				if (num3 == 0 || num >= pathEnabled)
				{
					break;
				}
				flag = this.HideGroup(this.wrapper, num3, BitmapSerializer.ProcessBookmark(43220));
			}
			while (!flag);
			if (flag)
			{
				// SplitActivity first requires the entry marker token, so the position is moved
				// back three bytes, onto the marker just read, for the first entry to be
				// recognised.
				num -= 3;
				for (int i = 0; i < num2 && num < pathEnabled; i++)
				{
					this.SplitActivity(wrapper, pathEnabled, ref num);
				}
			}
		}

		/// <summary>
		/// One indexed entry is read in order: the marker, an index, and a positive length. Then
		/// one token is skipped and one separator byte follows, then the encrypted bytes come. Any
		/// failed check returns early, and later calls may find the position no longer on a marker.
		/// </summary>
		private void SplitActivity(byte[] wrapper, int pathEnabled, ref int sessionSet)
		{
			int num = 0;
			sessionSet = this.PrintEditor(wrapper, sessionSet, pathEnabled, this.wrapper, out num);
			if (num == 0 || sessionSet >= pathEnabled)
			{
				return;
			}
			if (!this.HideGroup(this.wrapper, num, BitmapSerializer.ProcessBookmark(43220)))
			{
				return;
			}
			int num2 = 0;
			sessionSet = this.CleanTemplate(wrapper, sessionSet, pathEnabled, this.wrapper, out num2);
			if (num2 < 0)
			{
				return;
			}
			int num3 = 0;
			sessionSet = this.CleanTemplate(wrapper, sessionSet, pathEnabled, this.wrapper, out num3);
			if (num3 <= 0)
			{
				return;
			}
			sessionSet = this.PrintEditor(wrapper, sessionSet, pathEnabled, this.wrapper, out num);
			sessionSet++;
			// A length longer than the remaining data moves the position to the end. This also
			// stops the loop in PrintOutline.
			if (num3 > pathEnabled - sessionSet)
			{
				sessionSet = pathEnabled;
				return;
			}
			// Each block is deciphered with key 4330 and loses userDataHeader leading bytes. With
			// the default of 4, a 20-byte block stores 16 bytes.
			byte[] value = this.CloneProject(wrapper, sessionSet, num3, 4330, this.userDataHeader);
			this.windowInstance[num2] = value;
			sessionSet += num3;
			// Moves to the end of the line so the next entry starts on fresh tokens.
			while (sessionSet < pathEnabled && (int)wrapper[sessionSet] != 10 && (int)wrapper[sessionSet] != 13)
			{
				sessionSet++;
			}
		}

		/// <summary>
		/// Reads the count of named blocks twelve bytes past the marker's start. It then moves to
		/// the first '/' and reads up to that many entries with ExitDrive.
		/// </summary>
		private void DisconnectSymbol(byte[] wrapper, int pathEnabled)
		{
			int num = this.OpenDialog(wrapper, 0, pathEnabled, BitmapSerializer.ProcessBookmark(43270));
			if (num == -1)
			{
				return;
			}
			num += 12;
			int num2 = 0;
			num = this.CleanTemplate(wrapper, num, pathEnabled, this.wrapper, out num2);
			while (num < pathEnabled && (int)wrapper[num] != 47)
			{
				num++;
			}
			for (int i = 0; i < num2 && num < pathEnabled; i++)
			{
				this.ExitDrive(wrapper, pathEnabled, ref num);
			}
		}

		/// <summary>
		/// One named entry is read in order: a '/'-prefixed name, a length, and one skipped token.
		/// One separator byte follows, and then the encrypted bytes. If the position is not on '/',
		/// the call returns without moving, so the rest of the count passes with no effect.
		/// </summary>
		private void ExitDrive(byte[] wrapper, int pathEnabled, ref int sessionSet)
		{
			if (sessionSet >= wrapper.Length || (int)wrapper[sessionSet] != 47)
			{
				return;
			}
			int num = 0;
			sessionSet = this.PrintEditor(wrapper, sessionSet, pathEnabled, this.wrapper, out num);
			string text = Encoding.UTF8.GetString(this.wrapper, 0, num);
			// The leading '/' is removed, so versionMap keys are bare names.
			text = text.Substring(1);
			int num2 = 0;
			sessionSet = this.CleanTemplate(wrapper, sessionSet, pathEnabled, this.wrapper, out num2);
			sessionSet = this.PrintEditor(wrapper, sessionSet, pathEnabled, this.wrapper, out num);
			sessionSet++;
			// A negative length, or one longer than the remaining data, moves the position to the
			// end. No block is stored and later calls stop.
			if (num2 < 0 || num2 > pathEnabled - sessionSet)
			{
				sessionSet = pathEnabled;
				return;
			}
			byte[] value = this.CloneProject(wrapper, sessionSet, num2, 4330, this.userDataHeader);
			this.versionMap[text] = value;
			sessionSet += num2;
			// The token after the block is read and discarded. Then whitespace is skipped so the
			// next entry starts on its '/'.
			sessionSet = this.PrintEditor(wrapper, sessionSet, pathEnabled, this.wrapper, out num);
			while (sessionSet < pathEnabled && ((int)wrapper[sessionSet] == 32 || (int)wrapper[sessionSet] == 13 || (int)wrapper[sessionSet] == 10))
			{
				sessionSet++;
			}
		}
	}
}
