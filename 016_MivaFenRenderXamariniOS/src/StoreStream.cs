/*
 * Loads a font program from a stream in two stages: a clear-text header read up to a marker, then
 * an encrypted body that is decrypted with a running-key cipher and scanned for keywords.
 * AttachToolbar drives the load, and its order matters. The clear text yields the matrix, bounding
 * box and code-to-name tables. The lenIV value must be parsed before the subroutines and char
 * strings, because it sets how many leading bytes each of their decryptions drops. Subroutines are
 * kept by index in bitStates and char strings by name in valueMap. Code lookups go through a
 * 256-entry name table into valueMap, and all token readers share the 1024-byte strData scratch
 * buffer.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the parsed font and answers code, name and subroutine lookups; nothing but the default
	/// tables is usable until AttachToolbar has run on a stream.
	/// </summary>
	internal class StoreStream : ResourceStack
	{
		#region Fields

		/// <summary>
		/// Set by ParseClearText when the token after the keyword from NavigateProcess(44785)
		/// equals the keyword from NavigateProcess(44804); false otherwise, and then the explicit
		/// code-to-name list is parsed instead.
		/// </summary>
		private bool validbbox;
		/// <summary>
		/// Starts as a default PdfMatrix and is replaced only when at least six numbers follow the
		/// matrix keyword; AttachToolbar derives managerEnabled from its M11.
		/// </summary>
		private PdfMatrix mtx;

		/// <summary>
		/// Shared scratch for ReadToken, ReadNumber and ReadNumberArray; each call overwrites it
		/// from index 0, and tokens longer than 1024 bytes are cut to 1024 while the read position
		/// still moves past the whole token.
		/// </summary>
		private byte[] strData;

		/// <summary>
		/// Code-to-name table of 256 entries exposed as SearchToolbar; filled with defaults at
		/// construction and overwritten per code by ParseClearText.
		/// </summary>
		private string[] commandToast;
		/// <summary>
		/// Second code-to-name table built with the same defaults as commandToast and updated in
		/// step with it; ToggleTreeNode resolves codes through this one.
		/// </summary>
		private string[] git;

		/// <summary>
		/// Number of leading decrypted bytes dropped from every subroutine and char string; 4
		/// unless ParseLenIV reads another value, and a negative value makes Decrypt copy the bytes
		/// without deciphering.
		/// </summary>
		private int lenIV;
		/// <summary>
		/// Skip table reused by FindKeyword, indexed by byte value; it is rebuilt on every search,
		/// so its contents only matter during one call.
		/// </summary>
		private int[] charsetHandle;

		/// <summary>
		/// Decrypted subroutines keyed by the index written before each one; a repeated index keeps
		/// the last body read.
		/// </summary>
		private Dictionary<int, byte[]> bitStates;
		/// <summary>
		/// Decrypted char strings keyed by name without the leading slash; its Count becomes
		/// FreeNode, so duplicate names count once.
		/// </summary>
		private Dictionary<string, byte[]> valueMap;

		/// <summary>
		/// Stays null until AttachToolbar runs, then holds one Unicode record that is also stored
		/// in cancelHeader.
		/// </summary>
		private OtfEncodingRecordTable[] encodingHandle;

		#endregion

		#region Constructors

		/// <summary>
		/// Both name tables must exist before any parse, because ParseClearText writes into them by
		/// code and the lookup methods read them without null checks on the arrays.
		/// </summary>
		internal StoreStream()
		{
			this.mtx = new PdfMatrix();
			this.strData = new byte[1024];
			this.charsetHandle = new int[256];
			this.lenIV = 4;
			this.bitStates = new Dictionary<int, byte[]>();
			this.valueMap = new Dictionary<string, byte[]>();
			this.currentCancel = ProjectConverter.nextData;
			this.InitEncodingNames();
			this.InitGlyphNames();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reports the flag set by ParseClearText; false before AttachToolbar has run.
		/// </summary>
		internal bool SelectNode => this.validbbox;

		/// <summary>
		/// Returns the array itself, so callers see later writes made by ParseClearText.
		/// </summary>
		internal override string[] SearchToolbar => this.commandToast;

		/// <summary>
		/// Null until AttachToolbar has been called.
		/// </summary>
		internal override OtfEncodingRecordTable[] DetachTeltanex => this.encodingHandle;

		#endregion

		#region Methods

		/// <summary>
		/// Sniffs the first bytes of a stream for either of two markers and returns whether one is
		/// present.
		/// </summary>
		internal static bool CloneDockingPane(Stream colorInstance)
		{
			// Exactly 24 bytes are decoded even when Read returns fewer; the unread tail stays
			// zero, the count in num is never used, and the stream is left advanced by what was
			// read.
			byte[] bytes = new byte[24];
			int num = colorInstance.Read(bytes, 0, bytes.Length);
			string str = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			// True when either marker string occurs anywhere in those bytes; IndexOf here is a
			// culture-sensitive string search.
			return str.IndexOf(ToolbarService.NavigateProcess(44663)) != -1 || !(str.IndexOf(ToolbarService.NavigateProcess(44684)) == -1);
		}

		/// <summary>
		/// Every code first gets the default name from NavigateProcess(30907); codes 32 to 126 and
		/// a scattered set between 161 and 251 then get their own names, so any code not listed,
		/// such as 127 to 160 or 176, keeps the default.
		/// </summary>
		private void InitEncodingNames()
		{
			this.commandToast = new string[256];
			for (int index = 0; index < this.commandToast.Length; ++index)
				this.commandToast[index] = ToolbarService.NavigateProcess(30907);
			this.commandToast[32] = ToolbarService.NavigateProcess(30922);
			this.commandToast[33] = ToolbarService.NavigateProcess(30933);
			this.commandToast[34] = ToolbarService.NavigateProcess(30946);
			this.commandToast[35] = ToolbarService.NavigateProcess(30963);
			this.commandToast[36] = ToolbarService.NavigateProcess(30984);
			this.commandToast[37] = ToolbarService.NavigateProcess(30997);
			this.commandToast[38] = ToolbarService.NavigateProcess(31012);
			this.commandToast[39] = ToolbarService.NavigateProcess(31031);
			this.commandToast[40] = ToolbarService.NavigateProcess(31052);
			this.commandToast[41] = ToolbarService.NavigateProcess(31071);
			this.commandToast[42] = ToolbarService.NavigateProcess(31092);
			this.commandToast[43] = ToolbarService.NavigateProcess(31109);
			this.commandToast[44] = ToolbarService.NavigateProcess(31118);
			this.commandToast[45] = ToolbarService.NavigateProcess(31129);
			this.commandToast[46] = ToolbarService.NavigateProcess(31142);
			this.commandToast[47] = ToolbarService.NavigateProcess(31155);
			this.commandToast[48] = ToolbarService.NavigateProcess(31166);
			this.commandToast[49] = ToolbarService.NavigateProcess(31175);
			this.commandToast[50] = ToolbarService.NavigateProcess(31182);
			this.commandToast[51] = ToolbarService.NavigateProcess(31189);
			this.commandToast[52] = ToolbarService.NavigateProcess(31200);
			this.commandToast[53] = ToolbarService.NavigateProcess(31209);
			this.commandToast[54] = ToolbarService.NavigateProcess(31218);
			this.commandToast[55] = ToolbarService.NavigateProcess(31225);
			this.commandToast[56] = ToolbarService.NavigateProcess(31236);
			this.commandToast[57] = ToolbarService.NavigateProcess(31247);
			this.commandToast[58] = ToolbarService.NavigateProcess(31256);
			this.commandToast[59] = ToolbarService.NavigateProcess(31267);
			this.commandToast[60] = ToolbarService.NavigateProcess(31286);
			this.commandToast[61] = ToolbarService.NavigateProcess(31295);
			this.commandToast[62] = ToolbarService.NavigateProcess(31306);
			this.commandToast[63] = ToolbarService.NavigateProcess(31321);
			this.commandToast[64] = ToolbarService.NavigateProcess(31338);
			this.commandToast[65] = ToolbarService.NavigateProcess(31343);
			this.commandToast[66] = ToolbarService.NavigateProcess(31346);
			this.commandToast[67] = ToolbarService.NavigateProcess(31349);
			this.commandToast[68] = ToolbarService.NavigateProcess(31352);
			this.commandToast[69] = ToolbarService.NavigateProcess(31355);
			this.commandToast[70] = ToolbarService.NavigateProcess(31358);
			this.commandToast[71] = ToolbarService.NavigateProcess(31361);
			this.commandToast[72] = ToolbarService.NavigateProcess(166);
			this.commandToast[73] = ToolbarService.NavigateProcess(31364);
			this.commandToast[74] = ToolbarService.NavigateProcess(31367);
			this.commandToast[75] = ToolbarService.NavigateProcess(31370);
			this.commandToast[76] = ToolbarService.NavigateProcess(31373);
			this.commandToast[77] = ToolbarService.NavigateProcess(31376);
			this.commandToast[78] = ToolbarService.NavigateProcess(31379);
			this.commandToast[79] = ToolbarService.NavigateProcess(31382);
			this.commandToast[80] = ToolbarService.NavigateProcess(31385);
			this.commandToast[81] = ToolbarService.NavigateProcess(31388);
			this.commandToast[82] = ToolbarService.NavigateProcess(31391);
			this.commandToast[83] = ToolbarService.NavigateProcess(31394);
			this.commandToast[84] = ToolbarService.NavigateProcess(31397);
			this.commandToast[85] = ToolbarService.NavigateProcess(31400);
			this.commandToast[86] = ToolbarService.NavigateProcess(163);
			this.commandToast[87] = ToolbarService.NavigateProcess(31403);
			this.commandToast[88] = ToolbarService.NavigateProcess(31406);
			this.commandToast[89] = ToolbarService.NavigateProcess(31409);
			this.commandToast[90] = ToolbarService.NavigateProcess(31412);
			this.commandToast[91] = ToolbarService.NavigateProcess(31415);
			this.commandToast[92] = ToolbarService.NavigateProcess(31438);
			this.commandToast[93] = ToolbarService.NavigateProcess(31457);
			this.commandToast[94] = ToolbarService.NavigateProcess(31482);
			this.commandToast[95] = ToolbarService.NavigateProcess(31505);
			this.commandToast[96] = ToolbarService.NavigateProcess(31526);
			this.commandToast[97] = ToolbarService.NavigateProcess(31545);
			this.commandToast[98] = ToolbarService.NavigateProcess(31548);
			this.commandToast[99] = ToolbarService.NavigateProcess(31551);
			this.commandToast[100] = ToolbarService.NavigateProcess(31554);
			this.commandToast[101] = ToolbarService.NavigateProcess(31557);
			this.commandToast[102] = ToolbarService.NavigateProcess(31560);
			this.commandToast[103] = ToolbarService.NavigateProcess(31563);
			this.commandToast[104] = ToolbarService.NavigateProcess(31566);
			this.commandToast[105] = ToolbarService.NavigateProcess(31569);
			this.commandToast[106] = ToolbarService.NavigateProcess(31572);
			this.commandToast[107] = ToolbarService.NavigateProcess(31575);
			this.commandToast[108] = ToolbarService.NavigateProcess(31578);
			this.commandToast[109] = ToolbarService.NavigateProcess(31581);
			this.commandToast[110] = ToolbarService.NavigateProcess(31584);
			this.commandToast[111] = ToolbarService.NavigateProcess(31587);
			this.commandToast[112] = ToolbarService.NavigateProcess(31590);
			this.commandToast[113] = ToolbarService.NavigateProcess(31593);
			this.commandToast[114] = ToolbarService.NavigateProcess(31596);
			this.commandToast[115] = ToolbarService.NavigateProcess(31599);
			this.commandToast[116] = ToolbarService.NavigateProcess(31602);
			this.commandToast[117] = ToolbarService.NavigateProcess(31605);
			this.commandToast[118] = ToolbarService.NavigateProcess(31608);
			this.commandToast[119] = ToolbarService.NavigateProcess(31611);
			this.commandToast[120] = ToolbarService.NavigateProcess(31614);
			this.commandToast[121] = ToolbarService.NavigateProcess(31617);
			this.commandToast[122] = ToolbarService.NavigateProcess(31620);
			this.commandToast[123] = ToolbarService.NavigateProcess(31623);
			this.commandToast[124] = ToolbarService.NavigateProcess(31642);
			this.commandToast[125] = ToolbarService.NavigateProcess(31649);
			this.commandToast[126] = ToolbarService.NavigateProcess(31670);
			this.commandToast[161] = ToolbarService.NavigateProcess(31691);
			this.commandToast[162] = ToolbarService.NavigateProcess(31712);
			this.commandToast[163] = ToolbarService.NavigateProcess(31721);
			this.commandToast[164] = ToolbarService.NavigateProcess(31738);
			this.commandToast[165] = ToolbarService.NavigateProcess(31755);
			this.commandToast[166] = ToolbarService.NavigateProcess(31762);
			this.commandToast[167] = ToolbarService.NavigateProcess(31775);
			this.commandToast[168] = ToolbarService.NavigateProcess(44713);
			this.commandToast[169] = ToolbarService.NavigateProcess(31807);
			this.commandToast[170] = ToolbarService.NavigateProcess(31830);
			this.commandToast[171] = ToolbarService.NavigateProcess(31855);
			this.commandToast[172] = ToolbarService.NavigateProcess(31882);
			this.commandToast[173] = ToolbarService.NavigateProcess(31909);
			this.commandToast[174] = ToolbarService.NavigateProcess(31938);
			this.commandToast[175] = ToolbarService.NavigateProcess(31943);
			this.commandToast[177] = ToolbarService.NavigateProcess(31948);
			this.commandToast[178] = ToolbarService.NavigateProcess(31961);
			this.commandToast[179] = ToolbarService.NavigateProcess(31974);
			this.commandToast[180] = ToolbarService.NavigateProcess(31993);
			this.commandToast[182] = ToolbarService.NavigateProcess(32022);
			this.commandToast[183] = ToolbarService.NavigateProcess(32041);
			this.commandToast[184] = ToolbarService.NavigateProcess(32054);
			this.commandToast[185] = ToolbarService.NavigateProcess(32083);
			this.commandToast[186] = ToolbarService.NavigateProcess(32108);
			this.commandToast[187] = ToolbarService.NavigateProcess(32135);
			this.commandToast[188] = ToolbarService.NavigateProcess(32164);
			this.commandToast[189] = ToolbarService.NavigateProcess(32181);
			this.commandToast[191] = ToolbarService.NavigateProcess(32204);
			this.commandToast[193] = ToolbarService.NavigateProcess(32229);
			this.commandToast[194] = ToolbarService.NavigateProcess(32240);
			this.commandToast[195] = ToolbarService.NavigateProcess(32251);
			this.commandToast[196] = ToolbarService.NavigateProcess(32272);
			this.commandToast[197] = ToolbarService.NavigateProcess(32283);
			this.commandToast[198] = ToolbarService.NavigateProcess(32296);
			this.commandToast[199] = ToolbarService.NavigateProcess(32307);
			this.commandToast[200] = ToolbarService.NavigateProcess(32326);
			this.commandToast[202] = ToolbarService.NavigateProcess(32343);
			this.commandToast[203] = ToolbarService.NavigateProcess(32352);
			this.commandToast[205] = ToolbarService.NavigateProcess(32367);
			this.commandToast[206] = ToolbarService.NavigateProcess(32392);
			this.commandToast[207] = ToolbarService.NavigateProcess(32405);
			this.commandToast[208] = ToolbarService.NavigateProcess(32416);
			this.commandToast[225] = ToolbarService.NavigateProcess(32429);
			this.commandToast[227] = ToolbarService.NavigateProcess(32434);
			this.commandToast[232] = ToolbarService.NavigateProcess(32457);
			this.commandToast[233] = ToolbarService.NavigateProcess(32470);
			this.commandToast[234] = ToolbarService.NavigateProcess(32483);
			this.commandToast[235] = ToolbarService.NavigateProcess(32488);
			this.commandToast[241] = ToolbarService.NavigateProcess(32513);
			this.commandToast[245] = ToolbarService.NavigateProcess(32518);
			this.commandToast[248] = ToolbarService.NavigateProcess(32535);
			this.commandToast[249] = ToolbarService.NavigateProcess(32548);
			this.commandToast[250] = ToolbarService.NavigateProcess(32561);
			this.commandToast[251] = ToolbarService.NavigateProcess(32566);
		}

		/// <summary>
		/// Builds the same 256 entries as InitEncodingNames with identical ids, so both tables
		/// start equal until ParseClearText changes them together.
		/// </summary>
		private void InitGlyphNames()
		{
			this.git = new string[256];
			for (int index = 0; index < this.git.Length; ++index)
				this.git[index] = ToolbarService.NavigateProcess(30907);
			this.git[32] = ToolbarService.NavigateProcess(30922);
			this.git[33] = ToolbarService.NavigateProcess(30933);
			this.git[34] = ToolbarService.NavigateProcess(30946);
			this.git[35] = ToolbarService.NavigateProcess(30963);
			this.git[36] = ToolbarService.NavigateProcess(30984);
			this.git[37] = ToolbarService.NavigateProcess(30997);
			this.git[38] = ToolbarService.NavigateProcess(31012);
			this.git[39] = ToolbarService.NavigateProcess(31031);
			this.git[40] = ToolbarService.NavigateProcess(31052);
			this.git[41] = ToolbarService.NavigateProcess(31071);
			this.git[42] = ToolbarService.NavigateProcess(31092);
			this.git[43] = ToolbarService.NavigateProcess(31109);
			this.git[44] = ToolbarService.NavigateProcess(31118);
			this.git[45] = ToolbarService.NavigateProcess(31129);
			this.git[46] = ToolbarService.NavigateProcess(31142);
			this.git[47] = ToolbarService.NavigateProcess(31155);
			this.git[48] = ToolbarService.NavigateProcess(31166);
			this.git[49] = ToolbarService.NavigateProcess(31175);
			this.git[50] = ToolbarService.NavigateProcess(31182);
			this.git[51] = ToolbarService.NavigateProcess(31189);
			this.git[52] = ToolbarService.NavigateProcess(31200);
			this.git[53] = ToolbarService.NavigateProcess(31209);
			this.git[54] = ToolbarService.NavigateProcess(31218);
			this.git[55] = ToolbarService.NavigateProcess(31225);
			this.git[56] = ToolbarService.NavigateProcess(31236);
			this.git[57] = ToolbarService.NavigateProcess(31247);
			this.git[58] = ToolbarService.NavigateProcess(31256);
			this.git[59] = ToolbarService.NavigateProcess(31267);
			this.git[60] = ToolbarService.NavigateProcess(31286);
			this.git[61] = ToolbarService.NavigateProcess(31295);
			this.git[62] = ToolbarService.NavigateProcess(31306);
			this.git[63] = ToolbarService.NavigateProcess(31321);
			this.git[64] = ToolbarService.NavigateProcess(31338);
			this.git[65] = ToolbarService.NavigateProcess(31343);
			this.git[66] = ToolbarService.NavigateProcess(31346);
			this.git[67] = ToolbarService.NavigateProcess(31349);
			this.git[68] = ToolbarService.NavigateProcess(31352);
			this.git[69] = ToolbarService.NavigateProcess(31355);
			this.git[70] = ToolbarService.NavigateProcess(31358);
			this.git[71] = ToolbarService.NavigateProcess(31361);
			this.git[72] = ToolbarService.NavigateProcess(166);
			this.git[73] = ToolbarService.NavigateProcess(31364);
			this.git[74] = ToolbarService.NavigateProcess(31367);
			this.git[75] = ToolbarService.NavigateProcess(31370);
			this.git[76] = ToolbarService.NavigateProcess(31373);
			this.git[77] = ToolbarService.NavigateProcess(31376);
			this.git[78] = ToolbarService.NavigateProcess(31379);
			this.git[79] = ToolbarService.NavigateProcess(31382);
			this.git[80] = ToolbarService.NavigateProcess(31385);
			this.git[81] = ToolbarService.NavigateProcess(31388);
			this.git[82] = ToolbarService.NavigateProcess(31391);
			this.git[83] = ToolbarService.NavigateProcess(31394);
			this.git[84] = ToolbarService.NavigateProcess(31397);
			this.git[85] = ToolbarService.NavigateProcess(31400);
			this.git[86] = ToolbarService.NavigateProcess(163);
			this.git[87] = ToolbarService.NavigateProcess(31403);
			this.git[88] = ToolbarService.NavigateProcess(31406);
			this.git[89] = ToolbarService.NavigateProcess(31409);
			this.git[90] = ToolbarService.NavigateProcess(31412);
			this.git[91] = ToolbarService.NavigateProcess(31415);
			this.git[92] = ToolbarService.NavigateProcess(31438);
			this.git[93] = ToolbarService.NavigateProcess(31457);
			this.git[94] = ToolbarService.NavigateProcess(31482);
			this.git[95] = ToolbarService.NavigateProcess(31505);
			this.git[96] = ToolbarService.NavigateProcess(31526);
			this.git[97] = ToolbarService.NavigateProcess(31545);
			this.git[98] = ToolbarService.NavigateProcess(31548);
			this.git[99] = ToolbarService.NavigateProcess(31551);
			this.git[100] = ToolbarService.NavigateProcess(31554);
			this.git[101] = ToolbarService.NavigateProcess(31557);
			this.git[102] = ToolbarService.NavigateProcess(31560);
			this.git[103] = ToolbarService.NavigateProcess(31563);
			this.git[104] = ToolbarService.NavigateProcess(31566);
			this.git[105] = ToolbarService.NavigateProcess(31569);
			this.git[106] = ToolbarService.NavigateProcess(31572);
			this.git[107] = ToolbarService.NavigateProcess(31575);
			this.git[108] = ToolbarService.NavigateProcess(31578);
			this.git[109] = ToolbarService.NavigateProcess(31581);
			this.git[110] = ToolbarService.NavigateProcess(31584);
			this.git[111] = ToolbarService.NavigateProcess(31587);
			this.git[112] = ToolbarService.NavigateProcess(31590);
			this.git[113] = ToolbarService.NavigateProcess(31593);
			this.git[114] = ToolbarService.NavigateProcess(31596);
			this.git[115] = ToolbarService.NavigateProcess(31599);
			this.git[116] = ToolbarService.NavigateProcess(31602);
			this.git[117] = ToolbarService.NavigateProcess(31605);
			this.git[118] = ToolbarService.NavigateProcess(31608);
			this.git[119] = ToolbarService.NavigateProcess(31611);
			this.git[120] = ToolbarService.NavigateProcess(31614);
			this.git[121] = ToolbarService.NavigateProcess(31617);
			this.git[122] = ToolbarService.NavigateProcess(31620);
			this.git[123] = ToolbarService.NavigateProcess(31623);
			this.git[124] = ToolbarService.NavigateProcess(31642);
			this.git[125] = ToolbarService.NavigateProcess(31649);
			this.git[126] = ToolbarService.NavigateProcess(31670);
			this.git[161] = ToolbarService.NavigateProcess(31691);
			this.git[162] = ToolbarService.NavigateProcess(31712);
			this.git[163] = ToolbarService.NavigateProcess(31721);
			this.git[164] = ToolbarService.NavigateProcess(31738);
			this.git[165] = ToolbarService.NavigateProcess(31755);
			this.git[166] = ToolbarService.NavigateProcess(31762);
			this.git[167] = ToolbarService.NavigateProcess(31775);
			this.git[168] = ToolbarService.NavigateProcess(44713);
			this.git[169] = ToolbarService.NavigateProcess(31807);
			this.git[170] = ToolbarService.NavigateProcess(31830);
			this.git[171] = ToolbarService.NavigateProcess(31855);
			this.git[172] = ToolbarService.NavigateProcess(31882);
			this.git[173] = ToolbarService.NavigateProcess(31909);
			this.git[174] = ToolbarService.NavigateProcess(31938);
			this.git[175] = ToolbarService.NavigateProcess(31943);
			this.git[177] = ToolbarService.NavigateProcess(31948);
			this.git[178] = ToolbarService.NavigateProcess(31961);
			this.git[179] = ToolbarService.NavigateProcess(31974);
			this.git[180] = ToolbarService.NavigateProcess(31993);
			this.git[182] = ToolbarService.NavigateProcess(32022);
			this.git[183] = ToolbarService.NavigateProcess(32041);
			this.git[184] = ToolbarService.NavigateProcess(32054);
			this.git[185] = ToolbarService.NavigateProcess(32083);
			this.git[186] = ToolbarService.NavigateProcess(32108);
			this.git[187] = ToolbarService.NavigateProcess(32135);
			this.git[188] = ToolbarService.NavigateProcess(32164);
			this.git[189] = ToolbarService.NavigateProcess(32181);
			this.git[191] = ToolbarService.NavigateProcess(32204);
			this.git[193] = ToolbarService.NavigateProcess(32229);
			this.git[194] = ToolbarService.NavigateProcess(32240);
			this.git[195] = ToolbarService.NavigateProcess(32251);
			this.git[196] = ToolbarService.NavigateProcess(32272);
			this.git[197] = ToolbarService.NavigateProcess(32283);
			this.git[198] = ToolbarService.NavigateProcess(32296);
			this.git[199] = ToolbarService.NavigateProcess(32307);
			this.git[200] = ToolbarService.NavigateProcess(32326);
			this.git[202] = ToolbarService.NavigateProcess(32343);
			this.git[203] = ToolbarService.NavigateProcess(32352);
			this.git[205] = ToolbarService.NavigateProcess(32367);
			this.git[206] = ToolbarService.NavigateProcess(32392);
			this.git[207] = ToolbarService.NavigateProcess(32405);
			this.git[208] = ToolbarService.NavigateProcess(32416);
			this.git[225] = ToolbarService.NavigateProcess(32429);
			this.git[227] = ToolbarService.NavigateProcess(32434);
			this.git[232] = ToolbarService.NavigateProcess(32457);
			this.git[233] = ToolbarService.NavigateProcess(32470);
			this.git[234] = ToolbarService.NavigateProcess(32483);
			this.git[235] = ToolbarService.NavigateProcess(32488);
			this.git[241] = ToolbarService.NavigateProcess(32513);
			this.git[245] = ToolbarService.NavigateProcess(32518);
			this.git[248] = ToolbarService.NavigateProcess(32535);
			this.git[249] = ToolbarService.NavigateProcess(32548);
			this.git[250] = ToolbarService.NavigateProcess(32561);
			this.git[251] = ToolbarService.NavigateProcess(32566);
		}

		/// <summary>
		/// Returns its argument unchanged, so a code maps to itself.
		/// </summary>
		internal override int DeployControl(int apartment) => apartment;

		/// <summary>
		/// Creates a NetworkTable over this instance on every call and lets BatchBuildTreeNode
		/// build the glyph from the code and path; the scale argument is not passed on.
		/// </summary>
		protected override GlyphDefinition TestForm(int aspect, double code, ExtensibleGraphicPath palette)
		{
			NetworkTable boundaryColor = new NetworkTable(this);
			return boundaryColor.BatchBuildTreeNode(aspect, palette);
		}

		/// <summary>
		/// Linear search of queryHeader for an exact, ordinal string match; the first match wins.
		/// </summary>
		internal override int TestBookmark(string password)
		{
			int num = 0;
			for (int index = 0; index < this.queryHeader.Length; ++index)
			{
				if (this.queryHeader[index] == password)
				{
					num = index;
					break;
				}
			}
			// Returns 0 when nothing matches, the same result as a match at index 0, so callers
			// cannot tell the two apart.
			return num;
		}

		/// <summary>
		/// Resolves a code through queryHeader to a name and then to that name's char string bytes.
		/// </summary>
		internal byte[] UncheckEmulator(int aspect)
		{
			byte[] numArray = null;
			// Codes of 256 or more give null, as do a null name or a name with no stored char
			// string.
			if (aspect < 256)
			{
				string key = this.queryHeader[aspect];
				if (key != null)
					this.valueMap.TryGetValue(key, out numArray);
			}
			return numArray;
		}

		/// <summary>
		/// Same lookup as UncheckEmulator but through the git table, which ParseClearText fills
		/// from the font's own code list.
		/// </summary>
		internal byte[] ToggleTreeNode(int aspect)
		{
			byte[] numArray = null;
			if (aspect < 256)
			{
				string key = this.git[aspect];
				if (key != null)
					this.valueMap.TryGetValue(key, out numArray);
			}
			return numArray;
		}

		/// <summary>
		/// Returns the subroutine stored under this index, or null when ParseSubroutines stored
		/// none.
		/// </summary>
		internal byte[] UpdateTemplate(int aspect)
		{
			byte[] numArray = null;
			this.bitStates.TryGetValue(aspect, out numArray);
			return numArray;
		}

		/// <summary>
		/// Loads the whole font from the stream; the stream has to be seekable because
		/// ReadEncryptedData steps back one byte and reads Length.
		/// </summary>
		internal void AttachToolbar(Stream apartment)
		{
			byte[] chData = new byte[16384];
			// Consumes bytes up to the clear-text marker, leaving the stream positioned just after
			// it for the encrypted read.
			int nLen = this.ReadClearText(apartment, chData);
			byte[] numArray1 = new byte[256000];
			// Reads the remaining bytes, at most 256000, after skipping spaces and line breaks.
			int charsetAsh = this.ReadEncryptedData(apartment, numArray1);
			int num1 = 0;
			// A first byte of 128 followed by 1 or 2 marks a six-byte segment header at the start
			// of the body, so deciphering begins at offset 6 instead of 0.
			if (numArray1[0] == 128 && (numArray1[1] == 1 || numArray1[1] == 2))
				num1 = 6;
			// Seed 55665 with four dropped bytes. Decrypt counts charsetAsh bytes from the start
			// offset, so the result is four bytes shorter than the read count, never negative.
			byte[] numArray2 = this.Decrypt(numArray1, num1, charsetAsh, 55665, 4);
			int num2 = numArray2.Length;
			// The clear text is parsed after decryption, but its results do not feed the body
			// parsers; only ParseLenIV must come before ParseSubroutines and ParseCharStrings.
			this.ParseClearText(chData, nLen);
			this.ParseLenIV(numArray2, num2);
			this.ParseSubroutines(numArray2, num2);
			this.ParseCharStrings(numArray2, num2);
			// Counts distinct char string names, because valueMap overwrites duplicate names.
			this.FreeNode = this.valueMap.Count;
			if (this.mtx == null)
			{
				this.managerEnabled = (ushort)1000;
			}
			else
			{
				// Rounds the reciprocal of the horizontal scale to the nearest whole number: M11
				// of 0.001 gives 1000 + 0.5, stored as 1000, and M11 of 0.002 gives 500.
				double num3 = 1.0 / this.mtx.M11 + 0.5;
				this.managerEnabled = (ushort)num3;
			}
			// Always a single record with platform 3, encoding 1 and Unicode, whatever encoding
			// the font text declared.
			this.encodingHandle = new OtfEncodingRecordTable[1];
			this.encodingHandle[0] = new OtfEncodingRecordTable()
			{
				PlatformID = (ushort)3,
				EncodingID = (ushort)1,
				Encoding = PdfFontEncoding.Unicode
			};
			this.cancelHeader = this.encodingHandle[0];
		}

		/// <summary>
		/// Reads one byte at a time into ch until the marker from NavigateProcess(44732) ends at
		/// the current byte; returns the index of that last byte, so the count excludes it.
		/// </summary>
		private int ReadClearText(Stream apartment, byte[] ch)
		{
			int index = 0;
			while (index < ch.Length)
			{
				// At end of stream ReadByte returns -1, which is stored as 255, so without a
				// marker the loop runs until all 16384 bytes are filled.
				ch[index] = (byte)apartment.ReadByte();
				// A match is tested only at a byte of value 99, ASCII 'c', by comparing backwards
				// against characters 4 down to 0 of the marker.
				if (ch[index] == 99)
				{
					string str = ToolbarService.NavigateProcess(44732);
					int num3 = 4;
					int num4 = index;
					bool found = true;
					for (; num4 >= 0 && num3 >= 0; --num4, --num3)
					{
						if (ch[num4] != str[num3])
						{
							found = false;
							break;
						}
					}
					// If the buffer start is reached before enough characters were compared, num3
					// is still above zero and the match is rejected.
					if (num3 > 0)
						found = false;
					if (found)
						break;
				}
				++index;
			}
			return index;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then reads the rest of the stream in one Read call, bounded by
		/// the buffer size.
		/// </summary>
		private int ReadEncryptedData(Stream apartment, byte[] ch)
		{
			for (int position = apartment.ReadByte(); position == 32 || position == 10 || position == 13; position = apartment.ReadByte())
				;
			// The first byte that was not white space has already been consumed by ReadByte, so
			// stepping back one makes it the first byte copied.
			apartment.Position = apartment.Position - 1L;
			int length = (int)(apartment.Length - apartment.Position);
			// Returns what Read reports, which may be less than the remaining length.
			return apartment.Read(ch, 0, Math.Min(length, ch.Length));
		}

		/// <summary>
		/// Deciphers charsetAsh bytes starting at nStart with a running 16-bit-style key seeded by
		/// sessionLength, then drops the first containerSet plain bytes.
		/// </summary>
		private byte[] Decrypt(byte[] chData, int nStart, int charsetAsh, int sessionLength, int containerSet)
		{
			byte[] numArray;
			// The count is clamped to the bytes left after nStart, and to zero when nStart lies
			// outside the array or the count is negative.
			int available = nStart >= 0 && nStart < chData.Length ? chData.Length - nStart : 0;
			if (charsetAsh > available)
				charsetAsh = available;
			if (charsetAsh < 0)
				charsetAsh = 0;
			if (containerSet >= 0)
			{
				// Output length is the count minus the dropped bytes: 10 input bytes with
				// containerSet 4 give 6 bytes taken from inputs 4 to 9, though the key still
				// advances through all 10.
				numArray = new byte[Math.Max(0, charsetAsh - containerSet)];
				int num1 = 52845;
				int num2 = 22719;
				long num3 = sessionLength;
				for (int index = nStart; index < nStart + charsetAsh; ++index)
				{
					if (index - nStart >= containerSet)
						numArray[index - nStart - containerSet] = (byte)(chData[index] ^ num3 >> 8);
					// The key advances on the cipher byte, not the plain byte. It is never masked,
					// but wrapping in the long cannot change bits 8 to 15, which depend only on
					// the low 16 bits under addition and multiplication.
					num3 = (chData[index] + num3) * num1 + num2;
				}
			}
			else
			{
				// A negative drop count means a plain copy of the clamped range with no
				// deciphering.
				numArray = new byte[charsetAsh];
				if (charsetAsh > 0)
					Buffer.BlockCopy(chData, nStart, numArray, 0, charsetAsh);
			}
			return numArray;
		}

		/// <summary>
		/// Returns the start index of the first occurrence of sessionLength in chData, or -1. It
		/// always searches from index 0 to chData.Length, regardless of the other two arguments.
		/// </summary>
		private int FindKeyword(byte[] chData, int apartment, int charsetAsh, string sessionLength)
		{
			// Default shift is the full keyword length; each keyword character then gets its
			// distance from the end, with later occurrences overwriting earlier ones and the last
			// character getting 0. Characters must be below 256 to index this table.
			for (int index = 0; index < 256; ++index)
				this.charsetHandle[index] = sessionLength.Length;
			int num2;
			for (num2 = 1; num2 <= sessionLength.Length; ++num2)
				this.charsetHandle[sessionLength[num2 - 1]] = sessionLength.Length - num2;
			int num3 = sessionLength.Length;
			int num4 = chData.Length;
			int num5;
			// num5 is the 1-based text position compared against the keyword's 1-based position
			// num6, both starting at the keyword's last character.
			int num6 = num5 = num3;
			do
			{
				// Matching characters move both positions left; after a full match num5 equals the
				// 0-based start. For "abXkey" and "key", 'X' shifts num5 from 3 to 6, then 'y',
				// 'e', 'k' match and 3 is returned.
				if (chData[num5 - 1] == sessionLength[num6 - 1])
				{
					--num5;
					--num6;
				}
				else
				{
					// On a mismatch the text position moves by the larger of the skip for the text
					// byte and the distance already matched plus one; the keyword position
					// restarts at its end.
					if (num3 - num6 + 1 > this.charsetHandle[chData[num5 - 1]])
					{
						num5 += num3 - num6 + 1;
					}
					else
					{
						num5 += this.charsetHandle[chData[num5 - 1]];
					}
					num6 = num3;
				}
			}
			while (num6 >= 1 && num5 <= num4);
			return num5 >= num4 ? -1 : num5;
		}

		/// <summary>
		/// Skips leading spaces, CR and LF, then copies the next run of other bytes into bc and
		/// returns the position just after it; tabs count as token bytes.
		/// </summary>
		private int ReadToken(byte[] chData, int sessionLength, int charsetAsh, byte[] bc, out int count)
		{
			int num = 0;
			while (sessionLength < charsetAsh && (chData[sessionLength] == 32 || chData[sessionLength] == 13 || chData[sessionLength] == 10))
				++sessionLength;
			while (sessionLength < charsetAsh && (chData[sessionLength] != 32 && chData[sessionLength] != 13 && chData[sessionLength] != 10))
			{
				// Bytes beyond bc's capacity are passed over but not stored, so count can be
				// smaller than the token's real length.
				if (num < bc.Length)
				{
					bc[num] = chData[sessionLength];
					++num;
				}
				++sessionLength;
			}
			count = num;
			return sessionLength;
		}

		/// <summary>
		/// Reads a token like ReadToken and converts it to an integer by hand, working from the
		/// last byte with place values 1, 10, 100 and so on.
		/// </summary>
		private int ReadNumber(byte[] chData, int sessionLength, int charsetAsh, byte[] bc, out int count)
		{
			int num1 = 0;
			while (sessionLength < charsetAsh && (chData[sessionLength] == 32 || chData[sessionLength] == 13 || chData[sessionLength] == 10))
				++sessionLength;
			while (sessionLength < charsetAsh && chData[sessionLength] != 32 && chData[sessionLength] != 13 && chData[sessionLength] != 10)
			{
				if (num1 < bc.Length)
				{
					bc[num1] = chData[sessionLength];
					++num1;
				}
				++sessionLength;
			}
			count = 0;
			int num2 = num1 - 1;
			// "123" gives 3*1 + 2*10 + 1*100 = 123. Every byte contributes its code minus 48, so
			// only plain decimal digits give the written value, and an empty token gives 0.
			for (int index = 1; num2 >= 0; --num2)
			{
				count += (bc[num2] - 48) * index;
				index *= 10;
			}
			return sessionLength;
		}

		/// <summary>
		/// Reads numbers enclosed by the p and p_2 characters, or by braces, and returns them in
		/// order; an opening character is optional.
		/// </summary>
		private double[] ReadNumberArray(byte[] chData, int sessionLength, int charsetAsh, char p, char p_2)
		{
			List<double> doubleList = new List<double>();
			int count = 0;
			double result1 = 0.0;
			bool result2 = false;
			while (sessionLength < charsetAsh && (chData[sessionLength] == 32 || chData[sessionLength] == 13 || chData[sessionLength] == 10))
				++sessionLength;
			if (sessionLength < charsetAsh)
			{
				// Only the first byte after white space is checked for an opener; a '{' switches
				// the expected closer to '}' whatever p_2 was.
				if (chData[sessionLength] == p || chData[sessionLength] == '{')
				{
					p_2 = chData[sessionLength] == '{' ? '}' : p_2;
					++sessionLength;
				}
				do
				{
					sessionLength = this.ReadToken(chData, sessionLength, charsetAsh, this.strData, out count);
					// An empty token or reaching charsetAsh ends the array, and the token read
					// just before reaching the end is not added.
					if (count == 0 || sessionLength >= charsetAsh)
						break;
					// A closer stuck to the last number, as in "0]", ends the array after that
					// number is added; a closer standing alone ends it without adding anything.
					if (this.strData[count - 1] == p_2)
					{
						--count;
						if (count == 0)
							break;
						result2 = true;
					}
					// A token that fails to parse is still added, as 0, because TryParse sets the
					// result to 0 on failure.
					double.TryParse(Encoding.UTF8.GetString(this.strData, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out result1);
					doubleList.Add(result1);
				}
				while (!result2);
			}
			return doubleList.ToArray();
		}

		/// <summary>
		/// True when the first sessionLength bytes of chData equal point byte for byte; a length
		/// difference fails at once.
		/// </summary>
		private bool TokenEquals(byte[] chData, int sessionLength, string point)
		{
			if (sessionLength != point.Length)
				return false;
			for (int index = 0; index < sessionLength; ++index)
			{
				if (chData[index] != point[index])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the matrix, bounding box and code-to-name list from the clear text; each keyword
		/// is optional, and a missing or short value leaves the earlier setting.
		/// </summary>
		private void ParseClearText(byte[] chData, int charsetAsh)
		{
			int nLen = 0;
			int position = 0;
			int apartment = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44743));
			if (apartment != -1)
			{
				double[] numArray = this.ReadNumberArray(chData, apartment + ToolbarService.NavigateProcess(44743).Length, charsetAsh, '[', ']');
				// Fewer than six numbers leave the default matrix in place.
				if (numArray.Length >= 6)
					this.mtx = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
			}
			int apartment1 = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44766));
			if (apartment1 != -1)
			{
				double[] numArray = this.ReadNumberArray(chData, apartment1 + ToolbarService.NavigateProcess(44766).Length, charsetAsh, '[', ']');
				// At least four numbers are needed before addressToken is replaced.
				if (numArray.Length >= 4)
					this.addressToken = new BoundingBox(numArray[0], numArray[1], numArray[2], numArray[3]);
			}
			int apartment2 = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44785));
			if (apartment2 != -1)
			{
				position = this.ReadToken(chData, apartment2 + ToolbarService.NavigateProcess(44785).Length, charsetAsh, this.strData, out nLen);
				int num3 = -1;
				int num4 = 0;
				// When the token after this keyword equals the NavigateProcess(44804) keyword, the
				// default name tables are kept and no per-code list is read.
				this.validbbox = this.TokenEquals(this.strData, nLen, ToolbarService.NavigateProcess(44804));
				if (!this.validbbox)
				{
					int num5 = 0;
					// The token must be an integer greater than 0 for the list to be read; its
					// value is not used as a loop bound, so scanning runs until the end keyword or
					// the data ends.
					if (int.TryParse(Encoding.UTF8.GetString(this.strData, 0, nLen), NumberStyles.Float, CultureInfo.InvariantCulture, out num5) && num5 > 0)
					{
						// A small state machine: -1 waits for the NavigateProcess(44837) keyword,
						// 1 expects a code, 2 expects a name. A sequence of that keyword, 65 and
						// /A sets entry 65 to A in both tables.
						while (true)
						{
							position = this.ReadToken(chData, position, charsetAsh, this.strData, out nLen);
							if (nLen == 0 || position >= charsetAsh)
								break;
							if (this.TokenEquals(this.strData, nLen, ToolbarService.NavigateProcess(44837)))
							{
								num3 = 1;
							}
							else if (num3 == 1)
							{
								// A code that fails to parse keeps the state at 1, so the next
								// token is tried as the code.
								if (int.TryParse(Encoding.UTF8.GetString(this.strData, 0, nLen), NumberStyles.Float, CultureInfo.InvariantCulture, out num4))
									num3 = 2;
							}
							else if (num3 == 2)
							{
								string str = Encoding.UTF8.GetString(this.strData, 0, nLen);
								// Codes outside 0 to 255 are read and discarded, and the state
								// still resets.
								if (num4 >= 0 && num4 < this.commandToast.Length && num4 < this.git.Length)
								{
									// The first character of the name token is dropped; a
									// one-character token stores an empty name.
									this.commandToast[num4] = str.Substring(1);
									this.git[num4] = str.Substring(1);
								}
								num3 = -1;
							}
							else if (this.TokenEquals(this.strData, nLen, ToolbarService.NavigateProcess(44844)))
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the count of dropped bytes for subroutines and char strings; without the keyword,
		/// or with no following token, lenIV stays 4.
		/// </summary>
		private void ParseLenIV(byte[] chData, int charsetAsh)
		{
			int nStart = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44861));
			if (nStart == -1)
				return;
			// Reading starts six bytes past the start of the keyword.
			int sessionLength = nStart + 6;
			int count = 0;
			int num = this.ReadToken(chData, sessionLength, charsetAsh, this.strData, out count);
			if (count <= 0)
				return;
			// TryParse writes into lenIV directly, so a token that does not parse sets it to 0 and
			// later decryptions keep every byte.
			int.TryParse(Encoding.UTF8.GetString(this.strData, 0, count), NumberStyles.Float, CultureInfo.InvariantCulture, out this.lenIV);
		}

		/// <summary>
		/// Reads the number of subroutines, finds the first entry keyword, and then parses that
		/// many entries in order.
		/// </summary>
		private void ParseSubroutines(byte[] chData, int charsetAsh)
		{
			int nStart = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44874));
			if (nStart == -1)
				return;
			// The count is read from six bytes past the start of the keyword.
			int position = nStart + 6;
			int subrCount = 0;
			position = this.ReadNumber(chData, position, charsetAsh, this.strData, out subrCount);
			int count = 0;
			bool found = false;
			// Scans forward until a token equal to the NavigateProcess(44837) keyword appears; if
			// the data ends first, no subroutines are read.
			do
			{
				position = this.ReadToken(chData, position, charsetAsh, this.strData, out count);
				if (count == 0 || position >= charsetAsh)
					break;
				found = this.TokenEquals(this.strData, count, ToolbarService.NavigateProcess(44837));
			}
			while (!found);
			if (found)
			{
				// Steps back three bytes from the end of the matched token, so the first
				// ParseSubroutine call reads it again when that token is three bytes long.
				position -= 3;
				for (int index = 0; index < subrCount; ++index)
					this.ParseSubroutine(chData, charsetAsh, ref position);
			}
		}

		/// <summary>
		/// Parses one entry: the entry keyword, an index, a byte length, one token, one separator
		/// byte, and then the encrypted body. The position is passed by ref so consecutive calls
		/// walk through the list.
		/// </summary>
		private void ParseSubroutine(byte[] chData, int charsetAsh, ref int apartment)
		{
			int count = 0;
			apartment = this.ReadToken(chData, apartment, charsetAsh, this.strData, out count);
			if (count == 0 || apartment >= charsetAsh)
				return;
			// A token other than the entry keyword ends this entry after consuming it; the caller
			// still makes its remaining calls from the new position.
			if (!this.TokenEquals(this.strData, count, ToolbarService.NavigateProcess(44837)))
				return;
			int subrIndex = 0;
			apartment = this.ReadNumber(chData, apartment, charsetAsh, this.strData, out subrIndex);
			if (subrIndex >= 0)
			{
				int length = 0;
				apartment = this.ReadNumber(chData, apartment, charsetAsh, this.strData, out length);
				if (length > 0)
				{
					apartment = this.ReadToken(chData, apartment, charsetAsh, this.strData, out count);
					// Skips exactly one separator byte after the token before the body; the body's
					// first byte is not checked.
					apartment = apartment + 1;
					// A body that would run past charsetAsh moves the position to the end, so
					// every remaining call reads an empty token and returns.
					if (apartment > charsetAsh || length > charsetAsh - apartment)
					{
						apartment = charsetAsh;
						return;
					}
					// Seed 4330 with lenIV dropped: a 10-byte body with lenIV 4 stores 6 bytes
					// under its index, and a repeated index replaces the earlier body.
					byte[] chData1 = this.Decrypt(chData, apartment, length, 4330, this.lenIV);
					this.bitStates[subrIndex] = chData1;
					apartment = apartment + length;
					// After the body, everything up to the next CR or LF is skipped, so the next
					// entry must start on a new line.
					while (apartment < charsetAsh && chData[apartment] != 10 && chData[apartment] != 13)
						apartment = apartment + 1;
				}
			}
		}

		/// <summary>
		/// Reads the number of char strings twelve bytes past the start of the keyword, moves to
		/// the first '/' (ASCII 47), and parses that many entries.
		/// </summary>
		private void ParseCharStrings(byte[] chData, int charsetAsh)
		{
			int nStart = this.FindKeyword(chData, 0, charsetAsh, ToolbarService.NavigateProcess(44887));
			if (nStart == -1)
				return;
			int sessionLength = nStart + 12;
			int count = 0;
			int num2 = this.ReadNumber(chData, sessionLength, charsetAsh, this.strData, out count);
			// Without a '/' before charsetAsh, the position ends at charsetAsh and every
			// ParseCharString call returns at once.
			for (; num2 < charsetAsh && chData[num2] != 47; ++num2)
				;
			for (int index = 0; index < count; ++index)
				this.ParseCharString(chData, charsetAsh, ref num2);
		}

		/// <summary>
		/// Parses one named char string: a '/' name, a byte length, one token, one separator byte,
		/// and then the encrypted body, leaving the position at the next entry's first byte.
		/// </summary>
		private void ParseCharString(byte[] chData, int charsetAsh, ref int apartment)
		{
			// When the position is not at a '/', nothing is consumed, so all further calls in the
			// loop return at once as well.
			if (apartment >= chData.Length || chData[apartment] != 47)
				return;
			int sessionLength1 = 0;
			int apartment1 = this.ReadToken(chData, apartment, charsetAsh, this.strData, out sessionLength1);
			string str = Encoding.UTF8.GetString(this.strData, 0, sessionLength1).Substring(1);
			int apartment2 = 0;
			int apartment3 = this.ReadNumber(chData, apartment1, charsetAsh, this.strData, out apartment2);
			int apartment4 = this.ReadToken(chData, apartment3, charsetAsh, this.strData, out sessionLength1);
			int apartment5 = apartment4 + 1;
			// A negative length or a body that would run past charsetAsh sends the position to
			// chData.Length, which stops the remaining entries.
			if (apartment2 < 0 || apartment5 > charsetAsh || apartment2 > charsetAsh - apartment5)
			{
				apartment = chData.Length;
				return;
			}
			byte[] chData1 = this.Decrypt(chData, apartment5, apartment2, 4330, this.lenIV);
			// Stored under the name without its slash; a later entry with the same name replaces
			// the earlier bytes.
			this.valueMap[str] = chData1;
			int num = apartment5 + apartment2;
			// Consumes the one token that follows the body, then skips white space so the position
			// lands on the next '/'.
			int nStart = this.ReadToken(chData, num, charsetAsh, this.strData, out sessionLength1);
			while (nStart < charsetAsh && (chData[nStart] == 32 || chData[nStart] == 13 || chData[nStart] == 10))
				++nStart;
			apartment = nStart;
		}

		#endregion
	}
}
