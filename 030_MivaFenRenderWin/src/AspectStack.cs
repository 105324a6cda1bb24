/*
 * Parses a Type 1 font read from a seekable stream into glyph, subroutine and encoding tables for
 * the rendering base class. OrderAction drives the work. It reads the clear-text header up to a
 * marker, then reads the remaining binary body and decrypts it with seed 55665. ExtractEditor,
 * UpdateAspect, DisposeImage and ClearPlugin then scan the two buffers by token for the matrix,
 * bounding box, encoding, skip count, subroutines and named glyph programs. UpdateAspect must run
 * before the two decrypting passes, because versionID sets how many leading bytes they drop. The
 * results are kept in childVariable and valuesID, and the lookup methods read them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds per-font parse state. The shared 1024-byte dataSet buffer is overwritten by every
	/// token read, so a token's bytes stay valid only until the next read.
	/// </summary>
	class AspectStack : ProcessSet
	{
		/// <summary>
		/// True when the token after the encoding marker equals the string for id 44476, instead of
		/// giving a custom entry count. Exposed as RemoveDevice.
		/// </summary>
		bool categoryList;
		/// <summary>
		/// Font matrix. It starts as a default PdfMatrix and is replaced only when at least six
		/// numbers follow the matrix marker. OrderAction derives generatorList from its M11.
		/// </summary>
		PdfMatrix nextMessage = new PdfMatrix();
		/// <summary>
		/// Scratch buffer that receives each whitespace-delimited token. Tokens longer than 1024
		/// bytes are truncated to fit.
		/// </summary>
		byte[] dataSet = new byte[1024];
		/// <summary>
		/// Code-to-name table with the same initial contents as dataLength. ReduceTeltanex looks
		/// glyph programs up through it.
		/// </summary>
		string[] captionToken;
		/// <summary>
		/// Code-to-name table of 256 entries. Custom encoding entries overwrite it together with
		/// captionToken, and RebuildBuilder exposes it.
		/// </summary>
		string[] dataLength;
		/// <summary>
		/// Number of leading bytes dropped from each decrypted subroutine or glyph program. It
		/// stays 4 unless UpdateAspect parses a value, and it becomes 0 if that parse fails.
		/// </summary>
		int versionID = 4;
		/// <summary>
		/// Bad-character skip table for QuoteBitmap, indexed by character code. It is rebuilt on
		/// every search.
		/// </summary>
		int[] queryAvailable = new int[256];
		/// <summary>
		/// Decrypted subroutine bytes keyed by their index. A repeated index overwrites the earlier
		/// entry.
		/// </summary>
		Dictionary<int, byte[]> childVariable = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted glyph programs keyed by name without the leading slash. Its count becomes
		/// EditPane.
		/// </summary>
		Dictionary<string, byte[]> valuesID = new Dictionary<string, byte[]>();
		/// <summary>
		/// Encoding records, set by OrderAction to a single Windows (3, 1) WinAnsi record.
		/// </summary>
		OtfEncodingRecordTable[] pathPosition;

		/// <summary>
		/// Both name tables are filled before any stream is parsed, so fonts without a custom
		/// encoding still map codes to names.
		/// </summary>
		internal AspectStack()
		{
			this.activeColor = VectorStack.keywordsList;
			this.IncreaseAspect();
			this.UpdatePackage();
		}

		/// <summary>
		/// Reports whether the encoding token matched the id 44476 string rather than giving a
		/// numeric count.
		/// </summary>
		internal bool RemoveDevice => this.categoryList;

		internal override string[] RebuildBuilder => this.dataLength;

		internal override OtfEncodingRecordTable[] ReplacePane => this.pathPosition;

		/// <summary>
		/// Reads the first 24 bytes and reports whether either marker string appears in them. If
		/// fewer bytes are read, the zeros left in the buffer are decoded as well. The stream is
		/// left advanced, so callers must reposition it before parsing.
		/// </summary>
		internal static bool ReplaceVector(Stream dataSet)
		{
			byte[] data = new byte[24];
			int bytesRead = dataSet.Read(data, 0, data.Length);
			string dataString = Encoding.UTF8.GetString(data, 0, data.Length);

			if (dataString.IndexOf(Addin.NavigateActivity(44335)) == -1 && dataString.IndexOf(Addin.NavigateActivity(44356)) == -1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Resets all 256 entries to the default name, then assigns specific names to printable
		/// codes 32–126 and to chosen codes between 161 and 251. Codes not listed keep the default.
		/// </summary>
		void IncreaseAspect()
		{
			this.dataLength = new string[256];
			for (int i = 0; i < this.dataLength.Length; i++)
			{
				this.dataLength[i] = Addin.NavigateActivity(30054);
			}
			this.dataLength[32] = Addin.NavigateActivity(30069);
			this.dataLength[33] = Addin.NavigateActivity(30080);
			this.dataLength[34] = Addin.NavigateActivity(30093);
			this.dataLength[35] = Addin.NavigateActivity(30110);
			this.dataLength[36] = Addin.NavigateActivity(30131);
			this.dataLength[37] = Addin.NavigateActivity(30144);
			this.dataLength[38] = Addin.NavigateActivity(30159);
			this.dataLength[39] = Addin.NavigateActivity(30178);
			this.dataLength[40] = Addin.NavigateActivity(30199);
			this.dataLength[41] = Addin.NavigateActivity(30218);
			this.dataLength[42] = Addin.NavigateActivity(30239);
			this.dataLength[43] = Addin.NavigateActivity(30256);
			this.dataLength[44] = Addin.NavigateActivity(30265);
			this.dataLength[45] = Addin.NavigateActivity(30276);
			this.dataLength[46] = Addin.NavigateActivity(30289);
			this.dataLength[47] = Addin.NavigateActivity(30302);
			this.dataLength[48] = Addin.NavigateActivity(30313);
			this.dataLength[49] = Addin.NavigateActivity(30322);
			this.dataLength[50] = Addin.NavigateActivity(30329);
			this.dataLength[51] = Addin.NavigateActivity(30336);
			this.dataLength[52] = Addin.NavigateActivity(30347);
			this.dataLength[53] = Addin.NavigateActivity(30356);
			this.dataLength[54] = Addin.NavigateActivity(30365);
			this.dataLength[55] = Addin.NavigateActivity(30372);
			this.dataLength[56] = Addin.NavigateActivity(30383);
			this.dataLength[57] = Addin.NavigateActivity(30394);
			this.dataLength[58] = Addin.NavigateActivity(30403);
			this.dataLength[59] = Addin.NavigateActivity(30414);
			this.dataLength[60] = Addin.NavigateActivity(30433);
			this.dataLength[61] = Addin.NavigateActivity(30442);
			this.dataLength[62] = Addin.NavigateActivity(30453);
			this.dataLength[63] = Addin.NavigateActivity(30468);
			this.dataLength[64] = Addin.NavigateActivity(30485);
			this.dataLength[65] = Addin.NavigateActivity(30490);
			this.dataLength[66] = Addin.NavigateActivity(30493);
			this.dataLength[67] = Addin.NavigateActivity(30496);
			this.dataLength[68] = Addin.NavigateActivity(30499);
			this.dataLength[69] = Addin.NavigateActivity(30502);
			this.dataLength[70] = Addin.NavigateActivity(30505);
			this.dataLength[71] = Addin.NavigateActivity(30508);
			this.dataLength[72] = Addin.NavigateActivity(30511);
			this.dataLength[73] = Addin.NavigateActivity(30514);
			this.dataLength[74] = Addin.NavigateActivity(30517);
			this.dataLength[75] = Addin.NavigateActivity(30520);
			this.dataLength[76] = Addin.NavigateActivity(30523);
			this.dataLength[77] = Addin.NavigateActivity(30526);
			this.dataLength[78] = Addin.NavigateActivity(30529);
			this.dataLength[79] = Addin.NavigateActivity(30532);
			this.dataLength[80] = Addin.NavigateActivity(30535);
			this.dataLength[81] = Addin.NavigateActivity(30538);
			this.dataLength[82] = Addin.NavigateActivity(30541);
			this.dataLength[83] = Addin.NavigateActivity(30544);
			this.dataLength[84] = Addin.NavigateActivity(30547);
			this.dataLength[85] = Addin.NavigateActivity(30550);
			this.dataLength[86] = Addin.NavigateActivity(30553);
			this.dataLength[87] = Addin.NavigateActivity(30556);
			this.dataLength[88] = Addin.NavigateActivity(30559);
			this.dataLength[89] = Addin.NavigateActivity(30562);
			this.dataLength[90] = Addin.NavigateActivity(30565);
			this.dataLength[91] = Addin.NavigateActivity(30568);
			this.dataLength[92] = Addin.NavigateActivity(30591);
			this.dataLength[93] = Addin.NavigateActivity(30610);
			this.dataLength[94] = Addin.NavigateActivity(30635);
			this.dataLength[95] = Addin.NavigateActivity(30658);
			this.dataLength[96] = Addin.NavigateActivity(30679);
			this.dataLength[97] = Addin.NavigateActivity(30698);
			this.dataLength[98] = Addin.NavigateActivity(30701);
			this.dataLength[99] = Addin.NavigateActivity(30704);
			this.dataLength[100] = Addin.NavigateActivity(28812);
			this.dataLength[101] = Addin.NavigateActivity(30707);
			this.dataLength[102] = Addin.NavigateActivity(30710);
			this.dataLength[103] = Addin.NavigateActivity(29210);
			this.dataLength[104] = Addin.NavigateActivity(30713);
			this.dataLength[105] = Addin.NavigateActivity(30716);
			this.dataLength[106] = Addin.NavigateActivity(30719);
			this.dataLength[107] = Addin.NavigateActivity(30722);
			this.dataLength[108] = Addin.NavigateActivity(30725);
			this.dataLength[109] = Addin.NavigateActivity(30728);
			this.dataLength[110] = Addin.NavigateActivity(30731);
			this.dataLength[111] = Addin.NavigateActivity(30734);
			this.dataLength[112] = Addin.NavigateActivity(30737);
			this.dataLength[113] = Addin.NavigateActivity(30740);
			this.dataLength[114] = Addin.NavigateActivity(30743);
			this.dataLength[115] = Addin.NavigateActivity(30746);
			this.dataLength[116] = Addin.NavigateActivity(30749);
			this.dataLength[117] = Addin.NavigateActivity(30752);
			this.dataLength[118] = Addin.NavigateActivity(30755);
			this.dataLength[119] = Addin.NavigateActivity(30758);
			this.dataLength[120] = Addin.NavigateActivity(30761);
			this.dataLength[121] = Addin.NavigateActivity(30764);
			this.dataLength[122] = Addin.NavigateActivity(30767);
			this.dataLength[123] = Addin.NavigateActivity(30770);
			this.dataLength[124] = Addin.NavigateActivity(30789);
			this.dataLength[125] = Addin.NavigateActivity(30796);
			this.dataLength[126] = Addin.NavigateActivity(30817);
			this.dataLength[161] = Addin.NavigateActivity(30838);
			this.dataLength[162] = Addin.NavigateActivity(30859);
			this.dataLength[163] = Addin.NavigateActivity(30868);
			this.dataLength[164] = Addin.NavigateActivity(30885);
			this.dataLength[165] = Addin.NavigateActivity(30902);
			this.dataLength[166] = Addin.NavigateActivity(30909);
			this.dataLength[167] = Addin.NavigateActivity(30922);
			this.dataLength[168] = Addin.NavigateActivity(44385);
			this.dataLength[169] = Addin.NavigateActivity(30954);
			this.dataLength[170] = Addin.NavigateActivity(30977);
			this.dataLength[171] = Addin.NavigateActivity(31002);
			this.dataLength[172] = Addin.NavigateActivity(31029);
			this.dataLength[173] = Addin.NavigateActivity(31056);
			this.dataLength[174] = Addin.NavigateActivity(31085);
			this.dataLength[175] = Addin.NavigateActivity(31090);
			this.dataLength[177] = Addin.NavigateActivity(31095);
			this.dataLength[178] = Addin.NavigateActivity(31108);
			this.dataLength[179] = Addin.NavigateActivity(31121);
			this.dataLength[180] = Addin.NavigateActivity(31140);
			this.dataLength[182] = Addin.NavigateActivity(31169);
			this.dataLength[183] = Addin.NavigateActivity(31188);
			this.dataLength[184] = Addin.NavigateActivity(31201);
			this.dataLength[185] = Addin.NavigateActivity(31230);
			this.dataLength[186] = Addin.NavigateActivity(31255);
			this.dataLength[187] = Addin.NavigateActivity(31282);
			this.dataLength[188] = Addin.NavigateActivity(31311);
			this.dataLength[189] = Addin.NavigateActivity(31328);
			this.dataLength[191] = Addin.NavigateActivity(31351);
			this.dataLength[193] = Addin.NavigateActivity(31376);
			this.dataLength[194] = Addin.NavigateActivity(31387);
			this.dataLength[195] = Addin.NavigateActivity(31398);
			this.dataLength[196] = Addin.NavigateActivity(31419);
			this.dataLength[197] = Addin.NavigateActivity(31430);
			this.dataLength[198] = Addin.NavigateActivity(31443);
			this.dataLength[199] = Addin.NavigateActivity(31454);
			this.dataLength[200] = Addin.NavigateActivity(31473);
			this.dataLength[202] = Addin.NavigateActivity(31490);
			this.dataLength[203] = Addin.NavigateActivity(31499);
			this.dataLength[205] = Addin.NavigateActivity(31514);
			this.dataLength[206] = Addin.NavigateActivity(31539);
			this.dataLength[207] = Addin.NavigateActivity(31552);
			this.dataLength[208] = Addin.NavigateActivity(31563);
			this.dataLength[225] = Addin.NavigateActivity(31576);
			this.dataLength[227] = Addin.NavigateActivity(31581);
			this.dataLength[232] = Addin.NavigateActivity(31604);
			this.dataLength[233] = Addin.NavigateActivity(31617);
			this.dataLength[234] = Addin.NavigateActivity(31630);
			this.dataLength[235] = Addin.NavigateActivity(31635);
			this.dataLength[241] = Addin.NavigateActivity(31660);
			this.dataLength[245] = Addin.NavigateActivity(31665);
			this.dataLength[248] = Addin.NavigateActivity(31682);
			this.dataLength[249] = Addin.NavigateActivity(31695);
			this.dataLength[250] = Addin.NavigateActivity(31708);
			this.dataLength[251] = Addin.NavigateActivity(31713);
		}

		/// <summary>
		/// Builds captionToken with exactly the same assignments as IncreaseAspect. The two tables
		/// only diverge if later code changes one of them alone.
		/// </summary>
		void UpdatePackage()
		{
			this.captionToken = new string[256];
			for (int i = 0; i < this.captionToken.Length; i++)
			{
				this.captionToken[i] = Addin.NavigateActivity(30054);
			}
			this.captionToken[32] = Addin.NavigateActivity(30069);
			this.captionToken[33] = Addin.NavigateActivity(30080);
			this.captionToken[34] = Addin.NavigateActivity(30093);
			this.captionToken[35] = Addin.NavigateActivity(30110);
			this.captionToken[36] = Addin.NavigateActivity(30131);
			this.captionToken[37] = Addin.NavigateActivity(30144);
			this.captionToken[38] = Addin.NavigateActivity(30159);
			this.captionToken[39] = Addin.NavigateActivity(30178);
			this.captionToken[40] = Addin.NavigateActivity(30199);
			this.captionToken[41] = Addin.NavigateActivity(30218);
			this.captionToken[42] = Addin.NavigateActivity(30239);
			this.captionToken[43] = Addin.NavigateActivity(30256);
			this.captionToken[44] = Addin.NavigateActivity(30265);
			this.captionToken[45] = Addin.NavigateActivity(30276);
			this.captionToken[46] = Addin.NavigateActivity(30289);
			this.captionToken[47] = Addin.NavigateActivity(30302);
			this.captionToken[48] = Addin.NavigateActivity(30313);
			this.captionToken[49] = Addin.NavigateActivity(30322);
			this.captionToken[50] = Addin.NavigateActivity(30329);
			this.captionToken[51] = Addin.NavigateActivity(30336);
			this.captionToken[52] = Addin.NavigateActivity(30347);
			this.captionToken[53] = Addin.NavigateActivity(30356);
			this.captionToken[54] = Addin.NavigateActivity(30365);
			this.captionToken[55] = Addin.NavigateActivity(30372);
			this.captionToken[56] = Addin.NavigateActivity(30383);
			this.captionToken[57] = Addin.NavigateActivity(30394);
			this.captionToken[58] = Addin.NavigateActivity(30403);
			this.captionToken[59] = Addin.NavigateActivity(30414);
			this.captionToken[60] = Addin.NavigateActivity(30433);
			this.captionToken[61] = Addin.NavigateActivity(30442);
			this.captionToken[62] = Addin.NavigateActivity(30453);
			this.captionToken[63] = Addin.NavigateActivity(30468);
			this.captionToken[64] = Addin.NavigateActivity(30485);
			this.captionToken[65] = Addin.NavigateActivity(30490);
			this.captionToken[66] = Addin.NavigateActivity(30493);
			this.captionToken[67] = Addin.NavigateActivity(30496);
			this.captionToken[68] = Addin.NavigateActivity(30499);
			this.captionToken[69] = Addin.NavigateActivity(30502);
			this.captionToken[70] = Addin.NavigateActivity(30505);
			this.captionToken[71] = Addin.NavigateActivity(30508);
			this.captionToken[72] = Addin.NavigateActivity(30511);
			this.captionToken[73] = Addin.NavigateActivity(30514);
			this.captionToken[74] = Addin.NavigateActivity(30517);
			this.captionToken[75] = Addin.NavigateActivity(30520);
			this.captionToken[76] = Addin.NavigateActivity(30523);
			this.captionToken[77] = Addin.NavigateActivity(30526);
			this.captionToken[78] = Addin.NavigateActivity(30529);
			this.captionToken[79] = Addin.NavigateActivity(30532);
			this.captionToken[80] = Addin.NavigateActivity(30535);
			this.captionToken[81] = Addin.NavigateActivity(30538);
			this.captionToken[82] = Addin.NavigateActivity(30541);
			this.captionToken[83] = Addin.NavigateActivity(30544);
			this.captionToken[84] = Addin.NavigateActivity(30547);
			this.captionToken[85] = Addin.NavigateActivity(30550);
			this.captionToken[86] = Addin.NavigateActivity(30553);
			this.captionToken[87] = Addin.NavigateActivity(30556);
			this.captionToken[88] = Addin.NavigateActivity(30559);
			this.captionToken[89] = Addin.NavigateActivity(30562);
			this.captionToken[90] = Addin.NavigateActivity(30565);
			this.captionToken[91] = Addin.NavigateActivity(30568);
			this.captionToken[92] = Addin.NavigateActivity(30591);
			this.captionToken[93] = Addin.NavigateActivity(30610);
			this.captionToken[94] = Addin.NavigateActivity(30635);
			this.captionToken[95] = Addin.NavigateActivity(30658);
			this.captionToken[96] = Addin.NavigateActivity(30679);
			this.captionToken[97] = Addin.NavigateActivity(30698);
			this.captionToken[98] = Addin.NavigateActivity(30701);
			this.captionToken[99] = Addin.NavigateActivity(30704);
			this.captionToken[100] = Addin.NavigateActivity(28812);
			this.captionToken[101] = Addin.NavigateActivity(30707);
			this.captionToken[102] = Addin.NavigateActivity(30710);
			this.captionToken[103] = Addin.NavigateActivity(29210);
			this.captionToken[104] = Addin.NavigateActivity(30713);
			this.captionToken[105] = Addin.NavigateActivity(30716);
			this.captionToken[106] = Addin.NavigateActivity(30719);
			this.captionToken[107] = Addin.NavigateActivity(30722);
			this.captionToken[108] = Addin.NavigateActivity(30725);
			this.captionToken[109] = Addin.NavigateActivity(30728);
			this.captionToken[110] = Addin.NavigateActivity(30731);
			this.captionToken[111] = Addin.NavigateActivity(30734);
			this.captionToken[112] = Addin.NavigateActivity(30737);
			this.captionToken[113] = Addin.NavigateActivity(30740);
			this.captionToken[114] = Addin.NavigateActivity(30743);
			this.captionToken[115] = Addin.NavigateActivity(30746);
			this.captionToken[116] = Addin.NavigateActivity(30749);
			this.captionToken[117] = Addin.NavigateActivity(30752);
			this.captionToken[118] = Addin.NavigateActivity(30755);
			this.captionToken[119] = Addin.NavigateActivity(30758);
			this.captionToken[120] = Addin.NavigateActivity(30761);
			this.captionToken[121] = Addin.NavigateActivity(30764);
			this.captionToken[122] = Addin.NavigateActivity(30767);
			this.captionToken[123] = Addin.NavigateActivity(30770);
			this.captionToken[124] = Addin.NavigateActivity(30789);
			this.captionToken[125] = Addin.NavigateActivity(30796);
			this.captionToken[126] = Addin.NavigateActivity(30817);
			this.captionToken[161] = Addin.NavigateActivity(30838);
			this.captionToken[162] = Addin.NavigateActivity(30859);
			this.captionToken[163] = Addin.NavigateActivity(30868);
			this.captionToken[164] = Addin.NavigateActivity(30885);
			this.captionToken[165] = Addin.NavigateActivity(30902);
			this.captionToken[166] = Addin.NavigateActivity(30909);
			this.captionToken[167] = Addin.NavigateActivity(30922);
			this.captionToken[168] = Addin.NavigateActivity(44385);
			this.captionToken[169] = Addin.NavigateActivity(30954);
			this.captionToken[170] = Addin.NavigateActivity(30977);
			this.captionToken[171] = Addin.NavigateActivity(31002);
			this.captionToken[172] = Addin.NavigateActivity(31029);
			this.captionToken[173] = Addin.NavigateActivity(31056);
			this.captionToken[174] = Addin.NavigateActivity(31085);
			this.captionToken[175] = Addin.NavigateActivity(31090);
			this.captionToken[177] = Addin.NavigateActivity(31095);
			this.captionToken[178] = Addin.NavigateActivity(31108);
			this.captionToken[179] = Addin.NavigateActivity(31121);
			this.captionToken[180] = Addin.NavigateActivity(31140);
			this.captionToken[182] = Addin.NavigateActivity(31169);
			this.captionToken[183] = Addin.NavigateActivity(31188);
			this.captionToken[184] = Addin.NavigateActivity(31201);
			this.captionToken[185] = Addin.NavigateActivity(31230);
			this.captionToken[186] = Addin.NavigateActivity(31255);
			this.captionToken[187] = Addin.NavigateActivity(31282);
			this.captionToken[188] = Addin.NavigateActivity(31311);
			this.captionToken[189] = Addin.NavigateActivity(31328);
			this.captionToken[191] = Addin.NavigateActivity(31351);
			this.captionToken[193] = Addin.NavigateActivity(31376);
			this.captionToken[194] = Addin.NavigateActivity(31387);
			this.captionToken[195] = Addin.NavigateActivity(31398);
			this.captionToken[196] = Addin.NavigateActivity(31419);
			this.captionToken[197] = Addin.NavigateActivity(31430);
			this.captionToken[198] = Addin.NavigateActivity(31443);
			this.captionToken[199] = Addin.NavigateActivity(31454);
			this.captionToken[200] = Addin.NavigateActivity(31473);
			this.captionToken[202] = Addin.NavigateActivity(31490);
			this.captionToken[203] = Addin.NavigateActivity(31499);
			this.captionToken[205] = Addin.NavigateActivity(31514);
			this.captionToken[206] = Addin.NavigateActivity(31539);
			this.captionToken[207] = Addin.NavigateActivity(31552);
			this.captionToken[208] = Addin.NavigateActivity(31563);
			this.captionToken[225] = Addin.NavigateActivity(31576);
			this.captionToken[227] = Addin.NavigateActivity(31581);
			this.captionToken[232] = Addin.NavigateActivity(31604);
			this.captionToken[233] = Addin.NavigateActivity(31617);
			this.captionToken[234] = Addin.NavigateActivity(31630);
			this.captionToken[235] = Addin.NavigateActivity(31635);
			this.captionToken[241] = Addin.NavigateActivity(31660);
			this.captionToken[245] = Addin.NavigateActivity(31665);
			this.captionToken[248] = Addin.NavigateActivity(31682);
			this.captionToken[249] = Addin.NavigateActivity(31695);
			this.captionToken[250] = Addin.NavigateActivity(31708);
			this.captionToken[251] = Addin.NavigateActivity(31713);
		}

		/// <summary>
		/// Character codes are passed through unchanged, so a code is its own glyph index here.
		/// </summary>
		internal override int DeleteBitmap(int dataSet)
		{
			return dataSet;
		}

		/// <summary>
		/// Glyph outlines are built by a BuilderLoader bound to this parser, which gives it access
		/// to the decrypted tables. The keywordsList argument is not passed on.
		/// </summary>
		protected override GlyphDefinition DisableFile(int dataSet, double keywordsList, ExtensibleGraphicPath lineList)
		{
			BuilderLoader builderLoader = new BuilderLoader(this);
			return builderLoader.ReduceMemory(dataSet, lineList);
		}

		/// <summary>
		/// Linear search of the inherited messageLength names. It returns the first matching index,
		/// and 0 when nothing matches, so a missing name cannot be told apart from code 0.
		/// </summary>
		internal override int ViewGroup(string dataSet)
		{
			int result = 0;
			for (int i = 0; i < this.messageLength.Length; i++)
			{
				if (this.messageLength[i] == dataSet)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a code through the inherited messageLength names to a glyph program. It returns
		/// null for codes outside 0–255, for null names, and for names with no stored program.
		/// </summary>
		internal byte[] UnregisterLine(int dataSet)
		{
			byte[] glyphPath = null;

			if (dataSet >= 0 && dataSet < 256)
			{
				string glyphName = this.messageLength[dataSet];

				if (glyphName != null)
				{
					this.valuesID.TryGetValue(glyphName, out glyphPath);
				}
			}
			return glyphPath;
		}

		/// <summary>
		/// Same lookup as UnregisterLine, but through captionToken, so custom encoding entries read
		/// from the font header apply.
		/// </summary>
		internal byte[] ReduceTeltanex(int dataSet)
		{
			byte[] glyphPath = null;

			if (dataSet >= 0 && dataSet < this.captionToken.Length)
			{
				string glyphName = this.captionToken[dataSet];

				if (glyphName != null)
				{
					this.valuesID.TryGetValue(glyphName, out glyphPath);
				}
			}
			return glyphPath;
		}

		/// <summary>
		/// Returns the decrypted subroutine for an index, or null if none was stored.
		/// </summary>
		internal byte[] DisconnectToolbar(int dataSet)
		{
			byte[] glyphPath = null;

			this.childVariable.TryGetValue(dataSet, out glyphPath);
			return glyphPath;
		}

		/// <summary>
		/// The order matters. ListAssembly leaves the stream just past the clear-text marker, so
		/// RebuildPage reads only the binary part that follows.
		/// </summary>
		internal void OrderAction(Stream dataSet)
		{
			byte[] fontFileData = new byte[16384];
			int readLength = this.ListAssembly(dataSet, fontFileData);


			byte[] data = new byte[1024 * 250];
			// The 250 KB buffer caps the body. Any bytes beyond that are never read.
			int dataSetLength = this.RebuildPage(dataSet, data);

			int lenIV = 0;
			// A leading byte of 128 followed by type 1 or 2 marks a six-byte binary segment
			// header. Decryption then starts after it.
			if (data[0] == 128)
			{
				if (data[1] == 1 || data[1] == 2)
				{
					lenIV = 6;
				}
			}

			// Decrypts with seed 55665 and drops the first four plaintext bytes. For example, 1000
			// body bytes after a six-byte header yield 990 bytes.
			data = this.SelectVector(data, lenIV, dataSetLength, 55665, 4);
			dataSetLength = data.Length;


			// The header is parsed first so that a custom encoding overwrites the name tables
			// before any lookup.
			this.ExtractEditor(fontFileData, readLength);
			this.UpdateAspect(data, dataSetLength);
			this.DisposeImage(data, dataSetLength);
			this.ClearPlugin(data, dataSetLength);
			this.EditPane = valuesID.Count;

			if (this.nextMessage != null)
			{
				// Units per em come from the matrix scale, rounded to nearest. For example, M11 =
				// 0.001 gives 1000.5, which the cast truncates to 1000. A zero M11 makes the
				// division infinite.
				this.generatorList = (ushort)(1 / this.nextMessage.M11 + 0.5);
			}
			else
			{
				this.generatorList = 1000;
			}

			this.pathPosition = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
			encodingRecordTable.PlatformID = 3;
			encodingRecordTable.EncodingID = 1;
			encodingRecordTable.Encoding = PdfFontEncoding.WinAnsiEncoding;
			this.pathPosition[0] = encodingRecordTable;
			this.pathMap = encodingRecordTable;
		}

		/// <summary>
		/// Copies bytes one at a time until a 'c' completes the five-byte marker (id 44404) when
		/// compared backwards, or until the stream or the 16 KB buffer ends. It returns the index
		/// of that final 'c', so the count excludes it, and the stream is left right after the
		/// marker.
		/// </summary>
		int ListAssembly(Stream dataSet, byte[] keywordsList)
		{
			int currentPosition = 0;

			while (currentPosition < keywordsList.Length)
			{
				int nextByte = dataSet.ReadByte();
				if (nextByte == -1)
				{
					break;
				}

				keywordsList[currentPosition] = (byte)nextByte;

				if (keywordsList[currentPosition] == 'c')
				{
					string token = Addin.NavigateActivity(44404);
					// Index 4 means the comparison covers exactly five bytes ending at the current
					// 'c'.
					int tokenIdx = 4;
					int fontFileIdx = currentPosition;
					bool found = true;

					for (; fontFileIdx >= 0 && tokenIdx >= 0; fontFileIdx--, tokenIdx--)
					{
						if (keywordsList[fontFileIdx] != token[tokenIdx])
						{
							found = false;
							break;
						}
					}

					// Rejects a match cut short because the buffer start was reached before the
					// whole marker was checked.
					if (tokenIdx > 0)
					{
						found = false;
					}

					if (found)
					{
						break;
					}
				}

				currentPosition++;
			}

			return currentPosition;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then steps back one byte so the first real byte is read too. It
		/// fills as much of the buffer as the remaining stream allows. The stream must support
		/// Position, Length and seeking.
		/// </summary>
		int RebuildPage(Stream dataSet, byte[] keywordsList)
		{
			int first = dataSet.ReadByte();

			while (first == 32 || first == '\n' || first == '\r')
			{
				first = dataSet.ReadByte();
			}

			dataSet.Position -= 1;

			int dataSetLength = (int)(dataSet.Length - dataSet.Position);

			return dataSet.Read(keywordsList, 0, Math.Min(dataSetLength, keywordsList.Length));
		}

		/// <summary>
		/// Decrypts lineList bytes starting at keywordsList with the given seed and drops the first
		/// previousQuery plaintext bytes. A negative previousQuery means a plain copy. The start is
		/// clamped to the array length and the count to the bytes available, so bad bounds give a
		/// shorter or empty result instead of an exception.
		/// </summary>
		byte[] SelectVector(byte[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
		{
			byte[] result = null;

			if (keywordsList < 0 || keywordsList > dataSet.Length)
			{
				keywordsList = dataSet.Length;
			}

			if (lineList < 0)
			{
				lineList = 0;
			}

			if (lineList > dataSet.Length - keywordsList)
			{
				lineList = dataSet.Length - keywordsList;
			}

			if (previousQuery >= 0)
			{
				// The key stream still advances over the dropped bytes. Only their output is
				// discarded, for example 10 input bytes with previousQuery 4 give 6 output bytes.
				result = new byte[Math.Max(0, lineList - previousQuery)];

				int c1 = 52845;
				int c2 = 22719;
				long r = (long)valuesHandle;

				for (int i = keywordsList; i < (keywordsList + lineList); i++)
				{
					if (i - keywordsList >= previousQuery)
					{
						// Each plaintext byte is the cipher byte XOR the high byte of the running
						// key.
						result[i - keywordsList - previousQuery] = (byte)(dataSet[i] ^ (r >> 8));
					}

					// The key is updated from the cipher byte, not the plain byte, so decryption
					// must process bytes in order from the true start of the block.
					r = ((dataSet[i] + r) * c1 + c2);
				}
			}
			else
			{
				result = new byte[lineList];
				Buffer.BlockCopy(dataSet, keywordsList, result, 0, lineList);
			}

			return result;
		}

		/// <summary>
		/// Horspool-style search over the whole array. The start and end arguments are not used,
		/// and every caller searches from 0. It returns the match's start index, or -1. For
		/// example, pattern "ab" in "xab" shifts once from k = 2 to 3, matches backwards down to k
		/// = 1, and returns 1.
		/// </summary>
		int QuoteBitmap(byte[] dataSet, int keywordsList, int lineList, string valuesHandle)
		{
			// Initialize the bad match table.	
			for (int i = 0; i < 256; i++)
			{
				// Characters absent from the pattern shift by its full length.
				this.queryAvailable[i] = valuesHandle.Length;
			}

			for (int i = 1; i <= valuesHandle.Length; i++)
			{
				// Each pattern character shifts by its distance from the end. The last character
				// gets 0, so a mismatch there relies on the j - t + 1 minimum shift.
				this.queryAvailable[valuesHandle[i - 1]] = valuesHandle.Length - i;
			}

			// Begin Search
			int j = valuesHandle.Length;
			// ksl is the full array length, not the caller's length, so a match may be found in
			// stale bytes past the valid data.
			int ksl = dataSet.Length;
			int k = j;

			int t = k;
			do
			{
				// Compares right to left. k and t move back together while bytes match, and t
				// reaching 0 ends the loop with k at the match start.
				if (dataSet[k - 1] == valuesHandle[t - 1])
				{
					--k;
					--t;
				}
				else
				{
					// Takes the larger of the table shift and the count of characters already
					// matched plus one, which guarantees progress.
					if (j - t + 1 > this.queryAvailable[dataSet[k - 1]])
					{
						k += j - t + 1;
					}
					else
					{
						k += this.queryAvailable[dataSet[k - 1]];
					}

					t = j;
				}
			}
			while (t >= 1 && k <= ksl);


			// A match whose start lies at or past the array end means the search ran off the end.
			if (k >= ksl)
			{
				return -1;
			}
			else
			{
				return k;
			}
		}

		/// <summary>
		/// Skips whitespace, copies the next token into valuesHandle, and returns the position just
		/// after it. The out length counts only the bytes stored, so a token longer than the buffer
		/// is truncated but still fully consumed. It yields 0 at the end of the data.
		/// </summary>
		int ReplaceTemplate(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, out int previousQuery)
		{
			int dataIdx = 0;

			while (keywordsList < lineList && (dataSet[keywordsList] == 32 || dataSet[keywordsList] == '\r' || dataSet[keywordsList] == '\n'))
			{
				++keywordsList;
			}

			while (keywordsList < lineList && dataSet[keywordsList] != 32 && dataSet[keywordsList] != '\r' && dataSet[keywordsList] != '\n')
			{
				if (dataIdx < valuesHandle.Length)
				{
					valuesHandle[dataIdx] = dataSet[keywordsList];
					dataIdx++;
				}
				++keywordsList;
			}

			previousQuery = dataIdx;
			return keywordsList;
		}

		/// <summary>
		/// Reads a token like ReplaceTemplate, then converts it as unsigned decimal by subtracting
		/// '0' from each byte. For example, "123" gives 3·1 + 2·10 + 1·100 = 123. An empty token
		/// gives 0, and no sign or non-digit handling is done.
		/// </summary>
		int ConnectServer(byte[] dataSet, int keywordsList, int lineList, byte[] valuesHandle, out int previousQuery)
		{
			int dataIdx = 0;

			while (keywordsList < lineList && (dataSet[keywordsList] == 32 || dataSet[keywordsList] == '\r' || dataSet[keywordsList] == '\n'))
			{
				++keywordsList;
			}

			while (keywordsList < lineList && dataSet[keywordsList] != 32 && dataSet[keywordsList] != '\r' && dataSet[keywordsList] != '\n')
			{
				if (dataIdx < valuesHandle.Length)
				{
					valuesHandle[dataIdx] = dataSet[keywordsList];
					dataIdx++;
				}
				++keywordsList;
			}

			previousQuery = 0;
			dataIdx--;
			int factor = 1;

			while (dataIdx >= 0)
			{
				previousQuery += (valuesHandle[dataIdx] - 48) * factor;
				factor *= 10;
				dataIdx--;
			}

			return keywordsList;
		}

		/// <summary>
		/// Reads numbers enclosed by the given open and close characters. The open character is
		/// skipped only when it is the first non-space byte. Tokens are read until one ends with
		/// the close character. For example, "[0.001 0 0 0.001 0 0]" yields six values. A failed
		/// parse adds 0.
		/// </summary>
		double[] ListStub(byte[] dataSet, int keywordsList, int lineList, char valuesHandle, char previousQuery)
		{
			List<double> values = new List<double>();
			int dataIdx = 0;
			double result = 0;

			// Jump spaces, end of lines
			while (keywordsList < lineList && (dataSet[keywordsList] == 32 || dataSet[keywordsList] == '\r' || dataSet[keywordsList] == '\n'))
			{
				++keywordsList;
			}

			if (keywordsList < lineList)
			{
				if (dataSet[keywordsList] == valuesHandle)
				{
					++keywordsList;
				}

				bool finished = false;

				do
				{
					keywordsList = this.ReplaceTemplate(dataSet, keywordsList, lineList, this.dataSet, out dataIdx);

					// An empty token, or a token reaching the end of the data, ends the list
					// without adding that token.
					if (dataIdx == 0 || keywordsList >= lineList)
					{
						break;
					}

					// A close character glued to the last number is stripped. A close character
					// standing alone leaves an empty token, which stops the loop without adding a
					// value.
					if (this.dataSet[dataIdx - 1] == previousQuery)
					{
						dataIdx--;
						if (dataIdx == 0)
						{
							break;
						}
						finished = true;
					}

					double.TryParse(Encoding.UTF8.GetString(this.dataSet, 0, dataIdx), NumberStyles.Float, CultureInfo.InvariantCulture, out result);

					values.Add(result);
				}
				while (finished == false);
			}

			return values.ToArray();
		}

		/// <summary>
		/// Byte-to-character equality between the token's first keywordsList bytes and lineList.
		/// Any length difference fails at once.
		/// </summary>
		bool ProcessFile(byte[] dataSet, int keywordsList, string lineList)
		{
			if (keywordsList != lineList.Length)
			{
				return false;
			}

			for (int i = 0; i < keywordsList; i++)
			{
				if (dataSet[i] != lineList[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Runs three independent searches over the clear-text header. They find the matrix, the
		/// bounding box (inside braces or brackets) and the encoding. A missing marker leaves the
		/// earlier defaults.
		/// </summary>
		void ExtractEditor(byte[] dataSet, int keywordsList)
		{
			int dataIdx = 0;
			int lineIdx = 0;

			lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44415));

			if (lineIdx != -1)
			{
				double[] values = this.ListStub(dataSet, lineIdx + Addin.NavigateActivity(44415).Length, keywordsList, '[', ']');
				if (values.Length >= 6)
				{
					this.nextMessage = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44438));
			if (lineIdx != -1)
			{
				int bboxStart = lineIdx + Addin.NavigateActivity(44438).Length;
				while (bboxStart < keywordsList && (dataSet[bboxStart] == 32 || dataSet[bboxStart] == '\r' || dataSet[bboxStart] == '\n'))
				{
					++bboxStart;
				}
				// The bounding box may be written with either braces or brackets, so the delimiter
				// pair is chosen from the first non-space byte.
				bool braces = bboxStart < keywordsList && dataSet[bboxStart] == '{';
				double[] values = this.ListStub(dataSet, bboxStart, keywordsList, braces ? '{' : '[', braces ? '}' : ']');
				if (values.Length >= 4)
				{
					logCollection = new BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44457));
			if (lineIdx != -1)
			{
				lineIdx = this.ReplaceTemplate(dataSet, lineIdx + Addin.NavigateActivity(44457).Length, keywordsList, this.dataSet, out dataIdx);
				int fontBBoxState = -1;
				int fontBBox = 0;

				// When the encoding token is not a number, the id 44476 comparison decides
				// RemoveDevice and the default name tables stay as built.
				this.categoryList = this.ProcessFile(this.dataSet, dataIdx, Addin.NavigateActivity(44476));

				if (!this.categoryList)
				{
					int count2;
					if (int.TryParse(Encoding.UTF8.GetString(this.dataSet, 0, dataIdx), NumberStyles.Float, CultureInfo.InvariantCulture, out count2))
					{
						if (count2 > 0)
						{
							// Three-state scan. The id 44509 token arms state 1, a numeric code
							// moves to state 2, and the next token supplies the name. The id 44516
							// token, or the data end, stops the scan.
							while (true)
							{
								lineIdx = this.ReplaceTemplate(dataSet, lineIdx, keywordsList, this.dataSet, out dataIdx);
								if (dataIdx == 0 || lineIdx >= keywordsList)
								{
									break;
								}

								if (this.ProcessFile(this.dataSet, dataIdx, Addin.NavigateActivity(44509)))
								{
									fontBBoxState = 1;
								}
								else if (fontBBoxState == 1)
								{
									if (int.TryParse(Encoding.UTF8.GetString(this.dataSet, 0, dataIdx), NumberStyles.Float, CultureInfo.InvariantCulture, out fontBBox))
									{
										fontBBoxState = 2;
									}
								}
								else if (fontBBoxState == 2)
								{
									string value = Encoding.UTF8.GetString(this.dataSet, 0, dataIdx);
									// The code must index both tables. The first character of the
									// name token is dropped before it is stored in both.
									if (fontBBox >= 0 && fontBBox < this.dataLength.Length && fontBBox < this.captionToken.Length && value.Length > 0)
									{
										this.dataLength[fontBBox] = value.Substring(1);
										this.captionToken[fontBBox] = value.Substring(1);
									}
									fontBBoxState = -1;
								}
								else if (this.ProcessFile(this.dataSet, dataIdx, Addin.NavigateActivity(44516)))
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
		/// Finds the id 44533 marker in the decrypted body and reads the number after it into
		/// versionID. The +6 advance starts the token read just past the first six bytes of the
		/// match.
		/// </summary>
		void UpdateAspect(byte[] dataSet, int keywordsList)
		{
			int lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44533));

			if (lineIdx == -1)
			{
				return;
			}

			lineIdx += 6;
			int previousQuery = 0;
			lineIdx = this.ReplaceTemplate(dataSet, lineIdx, keywordsList, this.dataSet, out previousQuery);

			if (previousQuery > 0)
			{
				// int.TryParse writes 0 to the field when parsing fails, so a bad value makes
				// later decryption keep every byte.
				int.TryParse(Encoding.UTF8.GetString(this.dataSet, 0, previousQuery), NumberStyles.Float, CultureInfo.InvariantCulture, out this.versionID);
			}
		}

		/// <summary>
		/// Finds the id 44546 marker and reads the entry count. It then scans forward to the first
		/// id 44509 token and decrypts up to that many subroutines, stopping early at the data end.
		/// </summary>
		void DisposeImage(byte[] dataSet, int keywordsList)
		{
			int lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44546));

			if (lineIdx == -1)
			{
				return;
			}

			lineIdx += 6;
			int numSubrs = 0;

			lineIdx = this.ConnectServer(dataSet, lineIdx, keywordsList, this.dataSet, out numSubrs);

			int dataIdx = 0;
			bool found = false;

			do
			{
				lineIdx = this.ReplaceTemplate(dataSet, lineIdx, keywordsList, this.dataSet, out dataIdx);

				if (dataIdx == 0 || lineIdx >= keywordsList)
				{
					break;
				}

				found = this.ProcessFile(this.dataSet, dataIdx, Addin.NavigateActivity(44509));
			}
			while (!found);

			if (found)
			{
				// Steps back three bytes so the first UnregisterDomain call re-reads the marker
				// token it requires at the start of each entry.
				lineIdx -= 3;

				for (int i = 0; i < numSubrs && lineIdx < keywordsList; i++)
				{
					this.UnregisterDomain(dataSet, keywordsList, ref lineIdx);
				}
			}
		}

		/// <summary>
		/// Parses one entry: the id 44509 marker, an index, a byte length and a keyword, then one
		/// separator byte and the raw bytes. It advances lineList past the line. A wrong marker
		/// returns without advancing past that token.
		/// </summary>
		void UnregisterDomain(byte[] dataSet, int keywordsList, ref int lineList)
		{
			int dataIdx = 0;
			lineList = this.ReplaceTemplate(dataSet, lineList, keywordsList, this.dataSet, out dataIdx);

			if (dataIdx == 0 || lineList >= keywordsList)
			{
				return;
			}

			if (!this.ProcessFile(this.dataSet, dataIdx, Addin.NavigateActivity(44509)))
			{
				return;
			}

			int index;

			lineList = this.ConnectServer(dataSet, lineList, keywordsList, this.dataSet, out index);

			if (index >= 0)
			{
				int length;
				lineList = this.ConnectServer(dataSet, lineList, keywordsList, this.dataSet, out length);

				if (length > 0)
				{
					lineList = this.ReplaceTemplate(dataSet, lineList, keywordsList, this.dataSet, out dataIdx);

					// Exactly one separator byte follows the keyword. The binary data starts after
					// it and may itself contain whitespace bytes.
					lineList += 1;

					// A length running past the data end stops all further entries by moving to
					// the end.
					if (length > keywordsList - lineList)
					{
						lineList = keywordsList;
						return;
					}

					// Entry data uses seed 4330 and drops versionID leading bytes, so UpdateAspect
					// must already have run.
					byte[] value = this.SelectVector(dataSet, lineList, length, 4330, this.versionID);
					this.childVariable[index] = value;

					lineList += length;

					// Skips to the next line break so the following entry's marker is read
					// cleanly.
					while (lineList < keywordsList && (dataSet[lineList] != '\n' && dataSet[lineList] != '\r'))
					{
						lineList += 1;
					}
				}
			}
		}

		/// <summary>
		/// Finds the id 44559 marker and reads the glyph count that starts 12 bytes into the match.
		/// It then advances to the first '/' and decodes up to that many named glyph programs.
		/// </summary>
		void ClearPlugin(byte[] dataSet, int keywordsList)
		{
			int lineIdx = this.QuoteBitmap(dataSet, 0, keywordsList, Addin.NavigateActivity(44559));

			if (lineIdx == -1)
			{
				return;
			}

			lineIdx += 12;
			int numGlyphs = 0;

			lineIdx = this.ConnectServer(dataSet, lineIdx, keywordsList, this.dataSet, out numGlyphs);

			for (; lineIdx < keywordsList && dataSet[lineIdx] != '/'; lineIdx++)
			{
			}

			for (int i = 0; i < numGlyphs && lineIdx < keywordsList; i++)
			{
				this.ResolveTreeNode(dataSet, keywordsList, ref lineIdx);
			}
		}

		/// <summary>
		/// Decodes one "/name length keyword &lt;bytes&gt; keyword" entry into valuesID. If the
		/// current byte is not '/', it returns without moving, so the remaining loop iterations in
		/// ClearPlugin do nothing.
		/// </summary>
		void ResolveTreeNode(byte[] dataSet, int keywordsList, ref int lineList)
		{
			if (lineList >= dataSet.Length || dataSet[lineList] != '/')
			{
				return;
			}

			int dataIdx = 0;

			lineList = this.ReplaceTemplate(dataSet, lineList, keywordsList, this.dataSet, out dataIdx);
			if (dataIdx == 0)
			{
				return;
			}

			string name = Encoding.UTF8.GetString(this.dataSet, 0, dataIdx);
			// The token starts at the '/' checked above, so dropping one character leaves the bare
			// name.
			name = name.Substring(1);

			int streamLength = 0;
			lineList = this.ConnectServer(dataSet, lineList, keywordsList, this.dataSet, out streamLength);

			// get whitespace after 'RD'
			lineList = this.ReplaceTemplate(dataSet, lineList, keywordsList, this.dataSet, out dataIdx);

			// Skips the single separator byte between the keyword and the binary data.
			lineList += 1;

			// A negative or oversized length ends glyph parsing by moving to the data end.
			if (streamLength < 0 || streamLength > keywordsList - lineList)
			{
				lineList = keywordsList;
				return;
			}

			byte[] data = this.SelectVector(dataSet, lineList, streamLength, 4330, this.versionID);

			// A repeated name overwrites the earlier program.
			this.valuesID[name] = data;

			lineList += streamLength;

			// Consumes the closing keyword after the data, then skips whitespace so the next
			// entry's '/' is at lineList.
			lineList = this.ReplaceTemplate(dataSet, lineList, keywordsList, this.dataSet, out dataIdx);

			while (lineList < keywordsList && (dataSet[lineList] == 32 || dataSet[lineList] == '\r' || dataSet[lineList] == '\n'))
			{
				lineList += 1;
			}
		}
	}
}
