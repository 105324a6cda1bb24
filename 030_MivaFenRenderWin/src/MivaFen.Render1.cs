/*
 * Loads a font program from a stream that has a clear-text header followed by an encrypted
 * section, and serves the name tables and decrypted entries it extracts to the DatabaseSerializer
 * base. ViewMenuItem drives the load: it reads the clear text up to a keyword, reads the rest,
 * decrypts it with a running key, then passes the clear text to ViewAssistant and the decrypted
 * bytes to AttachContext, GenerateProcess and ConnectEmulator in that order. These parsers share
 * one whitespace tokenizer, one keyword search, a shift table and a 1024-byte scratch buffer held
 * in fields, so calls on one instance must not overlap. Entries decrypted a second time land in
 * pathHandle by number and in parentOutput by name, which the lookup methods read afterward.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds one loaded font: construct it, then call ViewMenuItem with the font stream before
	/// using the lookups, since the byte tables, matrix and encoding records are filled only there.
	/// </summary>
	internal class StubCollection : DatabaseSerializer
	{
		/// <summary>
		/// Set by ViewAssistant when the token after its third header keyword equals one fixed
		/// string; in that case no code-to-name entries are read from the header.
		/// </summary>
		private bool nextCancel;
		/// <summary>
		/// Number of leading bytes dropped from each entry after its second decryption. It starts
		/// at 4 and is replaced by the number AttachContext parses, or by 0 if that token is not a
		/// number, because int.TryParse writes 0 on failure.
		/// </summary>
		private int fontToken;

		/// <summary>
		/// Six-number matrix read from the header; its M11 sets previousLine at the end of
		/// ViewMenuItem.
		/// </summary>
		private PdfMatrix parentWindow;
		/// <summary>
		/// Scratch buffer that every tokenizer call writes into. Method parameters with the same
		/// name shadow it, so the code reaches it through this.versionAvailable; tokens longer than
		/// 1024 bytes are cut to that length.
		/// </summary>
		private byte[] versionAvailable;
		/// <summary>
		/// Shift table indexed by byte value, rebuilt on every SelectTeltanex call.
		/// </summary>
		private int[] keywordsSet;
		/// <summary>
		/// Code-to-name table for codes 0–255 read by ViewDeployment; it gets the same strings as
		/// fontHeader and is updated in step with it.
		/// </summary>
		private string[] propStoreHandle;
		private string[] fontHeader;
		/// <summary>
		/// Decrypted entries from GenerateProcess, keyed by the index written before each entry; a
		/// repeated index overwrites the earlier bytes.
		/// </summary>
		private Dictionary<int, byte[]> pathHandle;
		/// <summary>
		/// Decrypted entries from ConnectEmulator, keyed by name without its leading character; the
		/// entry count becomes DisposePlugin.
		/// </summary>
		private Dictionary<string, byte[]> parentOutput;
		/// <summary>
		/// One encoding record built at the end of ViewMenuItem; null until then.
		/// </summary>
		private OtfEncodingRecordTable[] fontHandle;
		internal StubCollection()
		{
			parentWindow = new PdfMatrix();
			versionAvailable = new byte[1024];
			keywordsSet = new int[256];
			// Skip count used when the decrypted data holds no number for AttachContext to parse.
			fontToken = 4;
			pathHandle = new Dictionary<int, byte[]>();
			parentOutput = new Dictionary<string, byte[]>();
			generatorHeader = DatabaseSet.generator;
			// Both default code-to-name tables are built here; ViewAssistant may later overwrite
			// entries in both.
			ChangeContext();
			ShowAssembly();
		}

		internal bool SplitQueue
		{
			get { return nextCancel; }
		}

		internal override string[] CopyOptions
		{
			get
			{
				return fontHeader;
			}
		}

		internal override OtfEncodingRecordTable[] EditContext
		{
			get
			{
				return fontHandle;
			}
		}

		/// <summary>
		/// Checks the format by reading the first 24 bytes, decoding them as UTF-8 and looking for
		/// either of two marker strings. The stream is left up to 24 bytes further on, so callers
		/// must rewind before loading. If Read returns fewer bytes, the unread tail stays zero and
		/// decodes as NUL characters, which cannot take part in a match.
		/// </summary>
		internal static bool SortPlugin(Stream versionAvailable)
		{
			byte[] generator = new byte[24];
			versionAvailable.Read(generator, 0, generator.Length);
			string parentCaption = Encoding.UTF8.GetString(generator, 0, generator.Length);
			return (parentCaption.IndexOf(ProjectList.DeployAspect(44335)) != -1) || (parentCaption.IndexOf(ProjectList.DeployAspect(44356)) != -1);
		}

		/// <summary>
		/// Fills fontHeader with one default name for all 256 codes, then overwrites printable
		/// codes 32–126 and selected codes from 161 to 251 with individual names; codes not listed
		/// keep the default.
		/// </summary>
		private void ChangeContext()
		{
			fontHeader = new string[256];
			for (int i = 0; i < fontHeader.Length; i++)
			{
				fontHeader[i] = ProjectList.DeployAspect(30054);
			}
			fontHeader[32] = ProjectList.DeployAspect(30069);
			fontHeader[33] = ProjectList.DeployAspect(30080);
			fontHeader[34] = ProjectList.DeployAspect(30093);
			fontHeader[35] = ProjectList.DeployAspect(30110);
			fontHeader[36] = ProjectList.DeployAspect(30131);
			fontHeader[37] = ProjectList.DeployAspect(30144);
			fontHeader[38] = ProjectList.DeployAspect(30159);
			fontHeader[39] = ProjectList.DeployAspect(30178);
			fontHeader[40] = ProjectList.DeployAspect(30199);
			fontHeader[41] = ProjectList.DeployAspect(30218);
			fontHeader[42] = ProjectList.DeployAspect(30239);
			fontHeader[43] = ProjectList.DeployAspect(30256);
			fontHeader[44] = ProjectList.DeployAspect(30265);
			fontHeader[45] = ProjectList.DeployAspect(30276);
			fontHeader[46] = ProjectList.DeployAspect(30289);
			fontHeader[47] = ProjectList.DeployAspect(30302);
			fontHeader[48] = ProjectList.DeployAspect(30313);
			fontHeader[49] = ProjectList.DeployAspect(30322);
			fontHeader[50] = ProjectList.DeployAspect(30329);
			fontHeader[51] = ProjectList.DeployAspect(30336);
			fontHeader[52] = ProjectList.DeployAspect(30347);
			fontHeader[53] = ProjectList.DeployAspect(30356);
			fontHeader[54] = ProjectList.DeployAspect(30365);
			fontHeader[55] = ProjectList.DeployAspect(30372);
			fontHeader[56] = ProjectList.DeployAspect(30383);
			fontHeader[57] = ProjectList.DeployAspect(30394);
			fontHeader[58] = ProjectList.DeployAspect(30403);
			fontHeader[59] = ProjectList.DeployAspect(30414);
			fontHeader[60] = ProjectList.DeployAspect(30433);
			fontHeader[61] = ProjectList.DeployAspect(30442);
			fontHeader[62] = ProjectList.DeployAspect(30453);
			fontHeader[63] = ProjectList.DeployAspect(30468);
			fontHeader[64] = ProjectList.DeployAspect(30485);
			fontHeader[65] = ProjectList.DeployAspect(30490);
			fontHeader[66] = ProjectList.DeployAspect(30493);
			fontHeader[67] = ProjectList.DeployAspect(30496);
			fontHeader[68] = ProjectList.DeployAspect(30499);
			fontHeader[69] = ProjectList.DeployAspect(30502);
			fontHeader[70] = ProjectList.DeployAspect(30505);
			fontHeader[71] = ProjectList.DeployAspect(30508);
			fontHeader[72] = ProjectList.DeployAspect(30511);
			fontHeader[73] = ProjectList.DeployAspect(30514);
			fontHeader[74] = ProjectList.DeployAspect(30517);
			fontHeader[75] = ProjectList.DeployAspect(30520);
			fontHeader[76] = ProjectList.DeployAspect(30523);
			fontHeader[77] = ProjectList.DeployAspect(30526);
			fontHeader[78] = ProjectList.DeployAspect(30529);
			fontHeader[79] = ProjectList.DeployAspect(30532);
			fontHeader[80] = ProjectList.DeployAspect(30535);
			fontHeader[81] = ProjectList.DeployAspect(30538);
			fontHeader[82] = ProjectList.DeployAspect(30541);
			fontHeader[83] = ProjectList.DeployAspect(30544);
			fontHeader[84] = ProjectList.DeployAspect(30547);
			fontHeader[85] = ProjectList.DeployAspect(30550);
			fontHeader[86] = ProjectList.DeployAspect(30553);
			fontHeader[87] = ProjectList.DeployAspect(30556);
			fontHeader[88] = ProjectList.DeployAspect(30559);
			fontHeader[89] = ProjectList.DeployAspect(30562);
			fontHeader[90] = ProjectList.DeployAspect(30565);
			fontHeader[91] = ProjectList.DeployAspect(30568);
			fontHeader[92] = ProjectList.DeployAspect(30591);
			fontHeader[93] = ProjectList.DeployAspect(30610);
			fontHeader[94] = ProjectList.DeployAspect(30635);
			fontHeader[95] = ProjectList.DeployAspect(30658);
			fontHeader[96] = ProjectList.DeployAspect(30679);
			fontHeader[97] = ProjectList.DeployAspect(30698);
			fontHeader[98] = ProjectList.DeployAspect(30701);
			fontHeader[99] = ProjectList.DeployAspect(30704);
			fontHeader[100] = ProjectList.DeployAspect(28812);
			fontHeader[101] = ProjectList.DeployAspect(30707);
			fontHeader[102] = ProjectList.DeployAspect(30710);
			fontHeader[103] = ProjectList.DeployAspect(29210);
			fontHeader[104] = ProjectList.DeployAspect(30713);
			fontHeader[105] = ProjectList.DeployAspect(30716);
			fontHeader[106] = ProjectList.DeployAspect(30719);
			fontHeader[107] = ProjectList.DeployAspect(30722);
			fontHeader[108] = ProjectList.DeployAspect(30725);
			fontHeader[109] = ProjectList.DeployAspect(30728);
			fontHeader[110] = ProjectList.DeployAspect(30731);
			fontHeader[111] = ProjectList.DeployAspect(30734);
			fontHeader[112] = ProjectList.DeployAspect(30737);
			fontHeader[113] = ProjectList.DeployAspect(30740);
			fontHeader[114] = ProjectList.DeployAspect(30743);
			fontHeader[115] = ProjectList.DeployAspect(30746);
			fontHeader[116] = ProjectList.DeployAspect(30749);
			fontHeader[117] = ProjectList.DeployAspect(30752);
			fontHeader[118] = ProjectList.DeployAspect(30755);
			fontHeader[119] = ProjectList.DeployAspect(30758);
			fontHeader[120] = ProjectList.DeployAspect(30761);
			fontHeader[121] = ProjectList.DeployAspect(30764);
			fontHeader[122] = ProjectList.DeployAspect(30767);
			fontHeader[123] = ProjectList.DeployAspect(30770);
			fontHeader[124] = ProjectList.DeployAspect(30789);
			fontHeader[125] = ProjectList.DeployAspect(30796);
			fontHeader[126] = ProjectList.DeployAspect(30817);
			fontHeader[161] = ProjectList.DeployAspect(30838);
			fontHeader[162] = ProjectList.DeployAspect(30859);
			fontHeader[163] = ProjectList.DeployAspect(30868);
			fontHeader[164] = ProjectList.DeployAspect(30885);
			fontHeader[165] = ProjectList.DeployAspect(30902);
			fontHeader[166] = ProjectList.DeployAspect(30909);
			fontHeader[167] = ProjectList.DeployAspect(30922);
			fontHeader[168] = ProjectList.DeployAspect(44385);
			fontHeader[169] = ProjectList.DeployAspect(30954);
			fontHeader[170] = ProjectList.DeployAspect(30977);
			fontHeader[171] = ProjectList.DeployAspect(31002);
			fontHeader[172] = ProjectList.DeployAspect(31029);
			fontHeader[173] = ProjectList.DeployAspect(31056);
			fontHeader[174] = ProjectList.DeployAspect(31085);
			fontHeader[175] = ProjectList.DeployAspect(31090);
			fontHeader[177] = ProjectList.DeployAspect(31095);
			fontHeader[178] = ProjectList.DeployAspect(31108);
			fontHeader[179] = ProjectList.DeployAspect(31121);
			fontHeader[180] = ProjectList.DeployAspect(31140);
			fontHeader[182] = ProjectList.DeployAspect(31169);
			fontHeader[183] = ProjectList.DeployAspect(31188);
			fontHeader[184] = ProjectList.DeployAspect(31201);
			fontHeader[185] = ProjectList.DeployAspect(31230);
			fontHeader[186] = ProjectList.DeployAspect(31255);
			fontHeader[187] = ProjectList.DeployAspect(31282);
			fontHeader[188] = ProjectList.DeployAspect(31311);
			fontHeader[189] = ProjectList.DeployAspect(31328);
			fontHeader[191] = ProjectList.DeployAspect(31351);
			fontHeader[193] = ProjectList.DeployAspect(31376);
			fontHeader[194] = ProjectList.DeployAspect(31387);
			fontHeader[195] = ProjectList.DeployAspect(31398);
			fontHeader[196] = ProjectList.DeployAspect(31419);
			fontHeader[197] = ProjectList.DeployAspect(31430);
			fontHeader[198] = ProjectList.DeployAspect(31443);
			fontHeader[199] = ProjectList.DeployAspect(31454);
			fontHeader[200] = ProjectList.DeployAspect(31473);
			fontHeader[202] = ProjectList.DeployAspect(31490);
			fontHeader[203] = ProjectList.DeployAspect(31499);
			fontHeader[205] = ProjectList.DeployAspect(31514);
			fontHeader[206] = ProjectList.DeployAspect(31539);
			fontHeader[207] = ProjectList.DeployAspect(31552);
			fontHeader[208] = ProjectList.DeployAspect(31563);
			fontHeader[225] = ProjectList.DeployAspect(31576);
			fontHeader[227] = ProjectList.DeployAspect(31581);
			fontHeader[232] = ProjectList.DeployAspect(31604);
			fontHeader[233] = ProjectList.DeployAspect(31617);
			fontHeader[234] = ProjectList.DeployAspect(31630);
			fontHeader[235] = ProjectList.DeployAspect(31635);
			fontHeader[241] = ProjectList.DeployAspect(31660);
			fontHeader[245] = ProjectList.DeployAspect(31665);
			fontHeader[248] = ProjectList.DeployAspect(31682);
			fontHeader[249] = ProjectList.DeployAspect(31695);
			fontHeader[250] = ProjectList.DeployAspect(31708);
			fontHeader[251] = ProjectList.DeployAspect(31713);
		}

		/// <summary>
		/// Builds propStoreHandle with exactly the same assignments as ChangeContext, so the two
		/// tables start identical; a change to one list must be mirrored in the other to keep them
		/// in step.
		/// </summary>
		private void ShowAssembly()
		{
			propStoreHandle = new string[256];
			for (int i = 0; i < propStoreHandle.Length; i++)
			{
				propStoreHandle[i] = ProjectList.DeployAspect(30054);
			}
			propStoreHandle[32] = ProjectList.DeployAspect(30069);
			propStoreHandle[33] = ProjectList.DeployAspect(30080);
			propStoreHandle[34] = ProjectList.DeployAspect(30093);
			propStoreHandle[35] = ProjectList.DeployAspect(30110);
			propStoreHandle[36] = ProjectList.DeployAspect(30131);
			propStoreHandle[37] = ProjectList.DeployAspect(30144);
			propStoreHandle[38] = ProjectList.DeployAspect(30159);
			propStoreHandle[39] = ProjectList.DeployAspect(30178);
			propStoreHandle[40] = ProjectList.DeployAspect(30199);
			propStoreHandle[41] = ProjectList.DeployAspect(30218);
			propStoreHandle[42] = ProjectList.DeployAspect(30239);
			propStoreHandle[43] = ProjectList.DeployAspect(30256);
			propStoreHandle[44] = ProjectList.DeployAspect(30265);
			propStoreHandle[45] = ProjectList.DeployAspect(30276);
			propStoreHandle[46] = ProjectList.DeployAspect(30289);
			propStoreHandle[47] = ProjectList.DeployAspect(30302);
			propStoreHandle[48] = ProjectList.DeployAspect(30313);
			propStoreHandle[49] = ProjectList.DeployAspect(30322);
			propStoreHandle[50] = ProjectList.DeployAspect(30329);
			propStoreHandle[51] = ProjectList.DeployAspect(30336);
			propStoreHandle[52] = ProjectList.DeployAspect(30347);
			propStoreHandle[53] = ProjectList.DeployAspect(30356);
			propStoreHandle[54] = ProjectList.DeployAspect(30365);
			propStoreHandle[55] = ProjectList.DeployAspect(30372);
			propStoreHandle[56] = ProjectList.DeployAspect(30383);
			propStoreHandle[57] = ProjectList.DeployAspect(30394);
			propStoreHandle[58] = ProjectList.DeployAspect(30403);
			propStoreHandle[59] = ProjectList.DeployAspect(30414);
			propStoreHandle[60] = ProjectList.DeployAspect(30433);
			propStoreHandle[61] = ProjectList.DeployAspect(30442);
			propStoreHandle[62] = ProjectList.DeployAspect(30453);
			propStoreHandle[63] = ProjectList.DeployAspect(30468);
			propStoreHandle[64] = ProjectList.DeployAspect(30485);
			propStoreHandle[65] = ProjectList.DeployAspect(30490);
			propStoreHandle[66] = ProjectList.DeployAspect(30493);
			propStoreHandle[67] = ProjectList.DeployAspect(30496);
			propStoreHandle[68] = ProjectList.DeployAspect(30499);
			propStoreHandle[69] = ProjectList.DeployAspect(30502);
			propStoreHandle[70] = ProjectList.DeployAspect(30505);
			propStoreHandle[71] = ProjectList.DeployAspect(30508);
			propStoreHandle[72] = ProjectList.DeployAspect(30511);
			propStoreHandle[73] = ProjectList.DeployAspect(30514);
			propStoreHandle[74] = ProjectList.DeployAspect(30517);
			propStoreHandle[75] = ProjectList.DeployAspect(30520);
			propStoreHandle[76] = ProjectList.DeployAspect(30523);
			propStoreHandle[77] = ProjectList.DeployAspect(30526);
			propStoreHandle[78] = ProjectList.DeployAspect(30529);
			propStoreHandle[79] = ProjectList.DeployAspect(30532);
			propStoreHandle[80] = ProjectList.DeployAspect(30535);
			propStoreHandle[81] = ProjectList.DeployAspect(30538);
			propStoreHandle[82] = ProjectList.DeployAspect(30541);
			propStoreHandle[83] = ProjectList.DeployAspect(30544);
			propStoreHandle[84] = ProjectList.DeployAspect(30547);
			propStoreHandle[85] = ProjectList.DeployAspect(30550);
			propStoreHandle[86] = ProjectList.DeployAspect(30553);
			propStoreHandle[87] = ProjectList.DeployAspect(30556);
			propStoreHandle[88] = ProjectList.DeployAspect(30559);
			propStoreHandle[89] = ProjectList.DeployAspect(30562);
			propStoreHandle[90] = ProjectList.DeployAspect(30565);
			propStoreHandle[91] = ProjectList.DeployAspect(30568);
			propStoreHandle[92] = ProjectList.DeployAspect(30591);
			propStoreHandle[93] = ProjectList.DeployAspect(30610);
			propStoreHandle[94] = ProjectList.DeployAspect(30635);
			propStoreHandle[95] = ProjectList.DeployAspect(30658);
			propStoreHandle[96] = ProjectList.DeployAspect(30679);
			propStoreHandle[97] = ProjectList.DeployAspect(30698);
			propStoreHandle[98] = ProjectList.DeployAspect(30701);
			propStoreHandle[99] = ProjectList.DeployAspect(30704);
			propStoreHandle[100] = ProjectList.DeployAspect(28812);
			propStoreHandle[101] = ProjectList.DeployAspect(30707);
			propStoreHandle[102] = ProjectList.DeployAspect(30710);
			propStoreHandle[103] = ProjectList.DeployAspect(29210);
			propStoreHandle[104] = ProjectList.DeployAspect(30713);
			propStoreHandle[105] = ProjectList.DeployAspect(30716);
			propStoreHandle[106] = ProjectList.DeployAspect(30719);
			propStoreHandle[107] = ProjectList.DeployAspect(30722);
			propStoreHandle[108] = ProjectList.DeployAspect(30725);
			propStoreHandle[109] = ProjectList.DeployAspect(30728);
			propStoreHandle[110] = ProjectList.DeployAspect(30731);
			propStoreHandle[111] = ProjectList.DeployAspect(30734);
			propStoreHandle[112] = ProjectList.DeployAspect(30737);
			propStoreHandle[113] = ProjectList.DeployAspect(30740);
			propStoreHandle[114] = ProjectList.DeployAspect(30743);
			propStoreHandle[115] = ProjectList.DeployAspect(30746);
			propStoreHandle[116] = ProjectList.DeployAspect(30749);
			propStoreHandle[117] = ProjectList.DeployAspect(30752);
			propStoreHandle[118] = ProjectList.DeployAspect(30755);
			propStoreHandle[119] = ProjectList.DeployAspect(30758);
			propStoreHandle[120] = ProjectList.DeployAspect(30761);
			propStoreHandle[121] = ProjectList.DeployAspect(30764);
			propStoreHandle[122] = ProjectList.DeployAspect(30767);
			propStoreHandle[123] = ProjectList.DeployAspect(30770);
			propStoreHandle[124] = ProjectList.DeployAspect(30789);
			propStoreHandle[125] = ProjectList.DeployAspect(30796);
			propStoreHandle[126] = ProjectList.DeployAspect(30817);
			propStoreHandle[161] = ProjectList.DeployAspect(30838);
			propStoreHandle[162] = ProjectList.DeployAspect(30859);
			propStoreHandle[163] = ProjectList.DeployAspect(30868);
			propStoreHandle[164] = ProjectList.DeployAspect(30885);
			propStoreHandle[165] = ProjectList.DeployAspect(30902);
			propStoreHandle[166] = ProjectList.DeployAspect(30909);
			propStoreHandle[167] = ProjectList.DeployAspect(30922);
			propStoreHandle[168] = ProjectList.DeployAspect(44385);
			propStoreHandle[169] = ProjectList.DeployAspect(30954);
			propStoreHandle[170] = ProjectList.DeployAspect(30977);
			propStoreHandle[171] = ProjectList.DeployAspect(31002);
			propStoreHandle[172] = ProjectList.DeployAspect(31029);
			propStoreHandle[173] = ProjectList.DeployAspect(31056);
			propStoreHandle[174] = ProjectList.DeployAspect(31085);
			propStoreHandle[175] = ProjectList.DeployAspect(31090);
			propStoreHandle[177] = ProjectList.DeployAspect(31095);
			propStoreHandle[178] = ProjectList.DeployAspect(31108);
			propStoreHandle[179] = ProjectList.DeployAspect(31121);
			propStoreHandle[180] = ProjectList.DeployAspect(31140);
			propStoreHandle[182] = ProjectList.DeployAspect(31169);
			propStoreHandle[183] = ProjectList.DeployAspect(31188);
			propStoreHandle[184] = ProjectList.DeployAspect(31201);
			propStoreHandle[185] = ProjectList.DeployAspect(31230);
			propStoreHandle[186] = ProjectList.DeployAspect(31255);
			propStoreHandle[187] = ProjectList.DeployAspect(31282);
			propStoreHandle[188] = ProjectList.DeployAspect(31311);
			propStoreHandle[189] = ProjectList.DeployAspect(31328);
			propStoreHandle[191] = ProjectList.DeployAspect(31351);
			propStoreHandle[193] = ProjectList.DeployAspect(31376);
			propStoreHandle[194] = ProjectList.DeployAspect(31387);
			propStoreHandle[195] = ProjectList.DeployAspect(31398);
			propStoreHandle[196] = ProjectList.DeployAspect(31419);
			propStoreHandle[197] = ProjectList.DeployAspect(31430);
			propStoreHandle[198] = ProjectList.DeployAspect(31443);
			propStoreHandle[199] = ProjectList.DeployAspect(31454);
			propStoreHandle[200] = ProjectList.DeployAspect(31473);
			propStoreHandle[202] = ProjectList.DeployAspect(31490);
			propStoreHandle[203] = ProjectList.DeployAspect(31499);
			propStoreHandle[205] = ProjectList.DeployAspect(31514);
			propStoreHandle[206] = ProjectList.DeployAspect(31539);
			propStoreHandle[207] = ProjectList.DeployAspect(31552);
			propStoreHandle[208] = ProjectList.DeployAspect(31563);
			propStoreHandle[225] = ProjectList.DeployAspect(31576);
			propStoreHandle[227] = ProjectList.DeployAspect(31581);
			propStoreHandle[232] = ProjectList.DeployAspect(31604);
			propStoreHandle[233] = ProjectList.DeployAspect(31617);
			propStoreHandle[234] = ProjectList.DeployAspect(31630);
			propStoreHandle[235] = ProjectList.DeployAspect(31635);
			propStoreHandle[241] = ProjectList.DeployAspect(31660);
			propStoreHandle[245] = ProjectList.DeployAspect(31665);
			propStoreHandle[248] = ProjectList.DeployAspect(31682);
			propStoreHandle[249] = ProjectList.DeployAspect(31695);
			propStoreHandle[250] = ProjectList.DeployAspect(31708);
			propStoreHandle[251] = ProjectList.DeployAspect(31713);
		}

		/// <summary>
		/// Identity mapping: the given value is returned unchanged.
		/// </summary>
		internal override int RegisterToolbox(int versionAvailable)
		{
			return versionAvailable;
		}

		/// <summary>
		/// Builds the glyph through a new StreamSet bound to this instance; the double argument is
		/// not passed on.
		/// </summary>
		protected override GlyphDefinition CleanDatabase(int versionAvailable, double generator, ExtensibleGraphicPath parentCaption)
		{
			StreamSet handlerEnabled = new StreamSet(this);
			return handlerEnabled.FormatBookmark(versionAvailable, parentCaption);
		}

		/// <summary>
		/// Linear search of the inherited lastPropStore for an exact name match, returning the
		/// first matching index. A name that is not present also yields 0, so a result of 0 does
		/// not show whether the name sits at index 0.
		/// </summary>
		internal override int HideWindow(string versionAvailable)
		{
			int generator = default(int);
			for (int i = 0; i < lastPropStore.Length; i++)
			{
				if (lastPropStore[i] == versionAvailable)
				{
					generator = i;
					break;
				}
			}
			return generator;
		}

		/// <summary>
		/// Maps a code to its name through lastPropStore and then to decrypted bytes in
		/// parentOutput. It returns null for codes of 256 and above, for a null name, or when no
		/// entry has that name.
		/// </summary>
		internal byte[] ReduceDatabase(int versionAvailable)
		{
			byte[] generator = null;
			if (versionAvailable < 256)
			{
				string parentCaption = lastPropStore[versionAvailable];
				if (parentCaption != null)
				{
					bool handlerEnabled = parentOutput.TryGetValue(parentCaption, out generator);
				}
			}
			return generator;
		}

		/// <summary>
		/// Same lookup as ReduceDatabase, but through propStoreHandle, which is the table
		/// ViewAssistant updates from the header.
		/// </summary>
		internal byte[] ViewDeployment(int versionAvailable)
		{
			byte[] generator = null;
			if (versionAvailable < 256)
			{
				string parentCaption = propStoreHandle[versionAvailable];
				if (parentCaption != null)
				{
					parentOutput.TryGetValue(parentCaption, out generator);
				}
			}
			return generator;
		}

		/// <summary>
		/// Returns the GenerateProcess entry stored under that index, or null when none was read.
		/// </summary>
		internal byte[] PublishDockingPane(int versionAvailable)
		{
			byte[] generator = null;
			bool parentCaption = pathHandle.TryGetValue(versionAvailable, out generator);
			return generator;
		}

		/// <summary>
		/// Loads the font. The clear text up to the keyword found by UncheckDisk goes into a
		/// 16384-byte buffer, and the rest, at most 256000 bytes, goes into a second buffer.
		/// AttachContext runs before GenerateProcess and ConnectEmulator because both of those
		/// decrypt with the skip count it stores in fontToken.
		/// </summary>
		internal void ViewMenuItem(Stream versionAvailable)
		{
			byte[] generator = new byte[16384];
			int parentCaption = UncheckDisk(versionAvailable, generator);
			byte[] handlerEnabled = new byte[256000];
			int urlInitialized = DeploySelection(versionAvailable, handlerEnabled);
			int chartCaption = 0;
			// A leading byte 128 followed by 1 or 2 marks a six-byte segment header, which is
			// skipped before decryption.
			if (handlerEnabled[0] == 128 && (handlerEnabled[1] == 1 || handlerEnabled[1] == 2))
			{
				chartCaption = 6;
			}
			// Decrypts from the chosen offset with starting key 55665 and drops the first 4 output
			// bytes.
			handlerEnabled = DetachEmulator(handlerEnabled, chartCaption, urlInitialized, 55665, 4);
			// The limit passed to the parsers is the count read minus those 4 dropped bytes.
			urlInitialized -= 4;
			ViewAssistant(generator, parentCaption);
			AttachContext(handlerEnabled, urlInitialized);
			GenerateProcess(handlerEnabled, urlInitialized);
			ConnectEmulator(handlerEnabled, urlInitialized);
			DisposePlugin = parentOutput.Count;
			if (ReferenceEquals(parentWindow, null))
			{
				previousLine = 1000;
			}
			else
			{
				// Rounds the reciprocal of the matrix scale: M11 = 0.001 gives 1/0.001 + 0.5 =
				// 1000.5, which the cast turns into 1000.
				previousLine = (ushort)(1.0 / parentWindow.M11 + 0.5);
			}
			// Publishes one encoding record, platform 3 with encoding 1, marked Unicode; the same
			// object is also assigned to uriCollection.
			fontHandle = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable serverHandle = new OtfEncodingRecordTable();
			serverHandle.PlatformID = 3;
			serverHandle.EncodingID = 1;
			serverHandle.Encoding = PdfFontEncoding.Unicode;
			fontHandle[0] = serverHandle;
			uriCollection = serverHandle;
		}

		/// <summary>
		/// Copies bytes from the stream into the buffer one at a time until the stream ends, the
		/// buffer fills, or a keyword ending in 'c' has just been read. Each time a 'c' arrives,
		/// the bytes ending there are compared backwards with the keyword's first five characters.
		/// The returned count is the index of that final 'c', so a keyword in bytes 10–14 gives 14.
		/// At end of stream or with a full buffer, the count is the number of bytes stored.
		/// </summary>
		private int UncheckDisk(Stream versionAvailable, byte[] generator)
		{
			int i = 0;
			while (i < generator.Length)
			{
				int current = versionAvailable.ReadByte();
				if (current == -1)
				{
					break;
				}
				generator[i] = (byte)current;
				if (generator[i] == 'c')
				{
					string parentCaption = ProjectList.DeployAspect(44404);
					int j = 4;
					int k = i;
					bool matched = true;
					// k walks back from the current byte while j walks the keyword from its fifth
					// character to its first.
					for (; k >= 0 && j >= 0; k--, j--)
					{
						if (generator[k] != parentCaption[j])
						{
							matched = false;
							break;
						}
					}
					// A j still above zero means the start of the buffer was reached before enough
					// bytes were compared.
					if (j > 0)
					{
						matched = false;
					}
					if (matched)
					{
						break;
					}
				}
				i++;
			}
			return i;
		}

		/// <summary>
		/// Skips spaces, CRs and LFs, then steps the stream back one byte so the first other byte
		/// is read again, which needs a seekable stream. It reads as many of the remaining bytes as
		/// fit into the buffer in a single Read call and returns how many arrived, which may be
		/// fewer than requested.
		/// </summary>
		private int DeploySelection(Stream versionAvailable, byte[] generator)
		{
			for (int current = versionAvailable.ReadByte(); current == ' ' || current == '\n' || current == '\r'; current = versionAvailable.ReadByte())
			{
			}
			versionAvailable.Position = (versionAvailable.Position - 1);
			int parentCaption = (int)(versionAvailable.Length - versionAvailable.Position);
			return versionAvailable.Read(generator, 0, Math.Min(parentCaption, generator.Length));
		}

		/// <summary>
		/// Decrypts a byte range with a running key. Each output byte is the input XOR bits 8–15 of
		/// the key, and the key then becomes (encrypted byte + key) * 52845 + 22719. The first
		/// urlInitialized outputs are dropped, so the result is that many bytes shorter than the
		/// range. A negative skip count copies the range unchanged instead.
		/// </summary>
		private byte[] DetachEmulator(byte[] versionAvailable, int generator, int parentCaption, int handlerEnabled, int urlInitialized)
		{
			byte[] chartCaption = null;
			// Clamps the length to at most what the array holds after the offset, and to at least
			// zero.
			parentCaption = Math.Max(0, Math.Min(parentCaption, versionAvailable.Length - generator));
			if (urlInitialized >= 0)
			{
				// Math.Max keeps the array size at zero when the skip count exceeds the range.
				chartCaption = new byte[Math.Max(0, parentCaption - urlInitialized)];
				int audienceCaption = 0xce6d;
				int charsetCaption = 0x58bf;
				long emitterCaption = (long)handlerEnabled;
				for (int launchCaption = generator; launchCaption < generator + parentCaption; launchCaption++)
				{
					if (launchCaption - generator >= urlInitialized)
					{
						// With starting key 55665, the first byte is XORed with 55665 >> 8 = 217.
						chartCaption[launchCaption - generator - urlInitialized] = (byte)((long)(versionAvailable[launchCaption] ^ (uint)(emitterCaption >> 8)));
					}
					// Only bits 8–15 of the key reach the output. Because addition and
					// multiplication carry only upward, those bits equal the ones a key kept to 16
					// bits would have, even though the long is never masked.
					emitterCaption = (versionAvailable[launchCaption] + emitterCaption) * audienceCaption + charsetCaption;
				}
			}
			else
			{
				chartCaption = new byte[parentCaption];
				Buffer.BlockCopy(versionAvailable, generator, chartCaption, 0, parentCaption);
			}
			return chartCaption;
		}

		/// <summary>
		/// Searches the whole byte array for the keyword with a bad-character shift table,
		/// comparing from the end of the pattern backwards; the offset and limit parameters are not
		/// used. It returns the index of the first byte of the earliest match, or -1. Example: for
		/// "ab" in "xab", 'a' at index 1 fails against 'b', so the window shifts by max(1,
		/// table['a'] = 1). Then 'b' and 'a' match backwards and 1 is returned.
		/// </summary>
		private int SelectTeltanex(byte[] versionAvailable, int generator, int parentCaption, string handlerEnabled)
		{
			// Every byte value defaults to a shift of the whole pattern length. Each pattern
			// character then gets its distance from the pattern's end, and later occurrences
			// overwrite earlier ones with smaller shifts.
			for (int i = 0; i < 256; i++)
			{
				keywordsSet[i] = handlerEnabled.Length;
			}
			for (int j = 1; j <= handlerEnabled.Length; j++)
			{
				keywordsSet[(int)handlerEnabled[j - 1]] = handlerEnabled.Length - j;
			}
			int urlInitialized = handlerEnabled.Length;
			int chartCaption = versionAvailable.Length;
			if (urlInitialized > chartCaption)
			{
				return -1;
			}
			int position = (urlInitialized);
			int patternIndex = (position);
			do
			{
				if (versionAvailable[position - 1] == handlerEnabled[patternIndex - 1])
				{
					position--;
					patternIndex--;
				}
				else
				{
					// On a mismatch the window moves by the larger of the matched-suffix length
					// plus one and the table shift for the text byte, and comparison restarts at
					// the pattern's end.
					if (urlInitialized - patternIndex + 1 > keywordsSet[(int)versionAvailable[position - 1]])
					{
						position += urlInitialized - patternIndex + 1;
					}
					else
					{
						position += keywordsSet[(int)versionAvailable[position - 1]];
					}
					patternIndex = urlInitialized;
				}
			} while (patternIndex >= 1 && position <= chartCaption);
			// A position that has run to the array length means no full match was found.
			if (position >= chartCaption)
			{
				return -1;
			}
			return position;
		}

		/// <summary>
		/// Skips spaces, CRs and LFs from the start offset, then copies bytes up to the next such
		/// byte into the buffer, stopping at the limit. Bytes beyond the buffer's size are consumed
		/// but not stored. It returns the offset just past the token and the stored length, which
		/// is 0 when the limit comes first. Tabs count as token bytes.
		/// </summary>
		private int EnableAspect(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, out int urlInitialized)
		{
			int audienceCaption = 0;
			while (generator < parentCaption && (versionAvailable[generator] == ' ' || versionAvailable[generator] == '\r' || versionAvailable[generator] == '\n'))
			{
				generator++;
			}
			while (generator < parentCaption && versionAvailable[generator] != ' ' && versionAvailable[generator] != '\r' && versionAvailable[generator] != '\n')
			{
				if (audienceCaption < handlerEnabled.Length)
				{
					handlerEnabled[audienceCaption] = versionAvailable[generator];
					audienceCaption++;
				}
				generator++;
			}
			urlInitialized = audienceCaption;
			return generator;
		}

		/// <summary>
		/// Reads a token the same way as EnableAspect and converts it as unsigned decimal digits,
		/// lowest digit first: "123" gives 3*1 + 2*10 + 1*100 = 123. An empty token yields 0. A
		/// non-digit byte adds its code minus 48 at its place, so there is no sign handling and no
		/// error detection.
		/// </summary>
		private int CloneContext(byte[] versionAvailable, int generator, int parentCaption, byte[] handlerEnabled, out int urlInitialized)
		{
			int audienceCaption = 0;
			while (generator < parentCaption && (versionAvailable[generator] == ' ' || versionAvailable[generator] == '\r' || versionAvailable[generator] == '\n'))
			{
				generator++;
			}
			while (generator < parentCaption && versionAvailable[generator] != ' ' && versionAvailable[generator] != '\r' && versionAvailable[generator] != '\n')
			{
				if (audienceCaption < handlerEnabled.Length)
				{
					handlerEnabled[audienceCaption] = versionAvailable[generator];
					audienceCaption++;
				}
				generator++;
			}
			urlInitialized = 0;
			audienceCaption--;
			int charsetCaption = 1;
			for (; audienceCaption >= 0; audienceCaption--)
			{
				urlInitialized = urlInitialized + (handlerEnabled[audienceCaption] - 48) * charsetCaption;
				charsetCaption *= 10;
			}
			return generator;
		}

		/// <summary>
		/// Reads a bracketed list of numbers. It skips whitespace, steps over the opening character
		/// if present, then takes tokens until one ends in the closing character, which is removed
		/// before that last value is added. A token that fails to parse adds 0, because
		/// double.TryParse writes 0. Example: "[1 2 3]" gives the tokens "1", "2" and "3]",
		/// producing {1, 2, 3}.
		/// </summary>
		private double[] AllocateView(byte[] versionAvailable, int generator, int parentCaption, char handlerEnabled, char urlInitialized)
		{
			List<double> audienceCaption = new List<double>();
			int charsetCaption = 0;
			double emitterCaption = 0.0;
			bool launchCaption = false;
			while (generator < parentCaption && (versionAvailable[generator] == ' ' || versionAvailable[generator] == '\r' || versionAvailable[generator] == '\n'))
			{
				generator++;
			}
			if (generator < parentCaption)
			{
				if (versionAvailable[generator] == handlerEnabled)
				{
					generator++;
				}
				while (true)
				{
					generator = EnableAspect(versionAvailable, generator, parentCaption, this.versionAvailable, out charsetCaption);
					// A token that ends exactly at the limit, or an empty token, ends the list
					// without being added.
					if (charsetCaption == 0 || generator >= parentCaption)
					{
						break;
					}
					if (this.versionAvailable[charsetCaption - 1] == urlInitialized)
					{
						charsetCaption--;
						// A closing character standing alone adds nothing.
						if (charsetCaption == 0)
						{
							break;
						}
						launchCaption = true;
					}
					double.TryParse(Encoding.UTF8.GetString(this.versionAvailable, 0, charsetCaption), NumberStyles.Float, CultureInfo.InvariantCulture, out emitterCaption);
					audienceCaption.Add(emitterCaption);
					if (launchCaption)
					{
						break;
					}
				}
			}
			return audienceCaption.ToArray();
		}

		/// <summary>
		/// True when the first generator bytes of the buffer equal the string character by
		/// character and the lengths agree; each byte is compared with a UTF-16 code unit of the
		/// string.
		/// </summary>
		private bool AllocateXmlFile(byte[] versionAvailable, int generator, string parentCaption)
		{
			if (generator != parentCaption.Length)
			{
				return false;
			}
			for (int charsetCaption = 0; charsetCaption < generator; charsetCaption++)
			{
				if (versionAvailable[charsetCaption] != parentCaption[charsetCaption])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Parses the clear-text header with three independent keyword lookups. Six numbers become
		/// parentWindow and four numbers become the bounding box addressList. The token after the
		/// third keyword decides the code-to-name tables: if it equals one fixed string, nextCancel
		/// is set and the defaults stay, and otherwise a positive number there starts a scan of the
		/// entries.
		/// </summary>
		private void ViewAssistant(byte[] versionAvailable, int generator)
		{
			int parentCaption = 0;
			int handlerEnabled = 0;
			int urlInitialized = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44415));
			if (urlInitialized != -1)
			{
				// Parsing starts right after the keyword; fewer than six numbers leave the matrix
				// created by the constructor.
				double[] charsetCaption = AllocateView(versionAvailable, urlInitialized + ProjectList.DeployAspect(44415).Length, generator, '[', ']');
				if (charsetCaption.Length >= 6)
				{
					parentWindow = new PdfMatrix(charsetCaption[0], charsetCaption[1], charsetCaption[2], charsetCaption[3], charsetCaption[4], charsetCaption[5]);
				}
			}
			urlInitialized = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44438));
			if (urlInitialized != -1)
			{
				double[] emitterCaption = AllocateView(versionAvailable, urlInitialized + ProjectList.DeployAspect(44438).Length, generator, '[', ']');
				if (emitterCaption.Length >= 4)
				{
					addressList = new BoundingBox(emitterCaption[0], emitterCaption[1], emitterCaption[2], emitterCaption[3]);
				}
			}
			urlInitialized = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44457));
			if (urlInitialized != -1)
			{
				handlerEnabled = EnableAspect(versionAvailable, urlInitialized + ProjectList.DeployAspect(44457).Length, generator, this.versionAvailable, out parentCaption);
				int launchCaption = -1;
				int audienceCaption = 0;
				nextCancel = AllocateXmlFile(this.versionAvailable, parentCaption, ProjectList.DeployAspect(44476));
				if (!nextCancel)
				{
					int charsetCaption = 0;
					// The parsed count only has to be positive; the loop below is bounded by the
					// limit and the closing keyword, not by this count.
					int.TryParse(Encoding.UTF8.GetString(this.versionAvailable, 0, parentCaption), NumberStyles.Float, CultureInfo.InvariantCulture, out charsetCaption);
					if (charsetCaption > 0)
					{
						// State machine over tokens: -1 waits for the marker keyword, 1 expects a
						// code and 2 expects a name. A complete marker, code and name stores the
						// name without its first character at that code in both tables, if the
						// code is 0–255. The closing keyword is only checked when the state is -1
						// and the token is not the marker.
						for (; ; )
						{
							handlerEnabled = EnableAspect(versionAvailable, handlerEnabled, generator, this.versionAvailable, out parentCaption);
							if (parentCaption == 0 || handlerEnabled >= generator)
							{
								break;
							}
							if (AllocateXmlFile(this.versionAvailable, parentCaption, ProjectList.DeployAspect(44509)))
							{
								launchCaption = 1;
							}
							else if (launchCaption == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.versionAvailable, 0, parentCaption), NumberStyles.Float, CultureInfo.InvariantCulture, out audienceCaption))
								{
									launchCaption = 2;
								}
							}
							else if (launchCaption == 2)
							{
								if (audienceCaption >= 0 && audienceCaption < fontHeader.Length && audienceCaption < propStoreHandle.Length)
								{
									string glyphName = Encoding.UTF8.GetString(this.versionAvailable, 0, parentCaption);
									fontHeader[audienceCaption] = glyphName.Substring(1);
									propStoreHandle[audienceCaption] = glyphName.Substring(1);
								}
								launchCaption = -1;
							}
							else if (AllocateXmlFile(this.versionAvailable, parentCaption, ProjectList.DeployAspect(44516)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds a keyword, reads the token six bytes past the start of the match, and parses it
		/// into fontToken. A missing keyword or an empty token leaves the current value.
		/// </summary>
		private void AttachContext(byte[] versionAvailable, int generator)
		{
			int parentCaption = 0;
			int handlerEnabled = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44533));
			if (handlerEnabled == -1)
			{
				return;
			}
			handlerEnabled = handlerEnabled + 6;
			handlerEnabled = EnableAspect(versionAvailable, handlerEnabled, generator, this.versionAvailable, out parentCaption);
			if (parentCaption > 0)
			{
				bool urlInitialized = int.TryParse(Encoding.UTF8.GetString(this.versionAvailable, 0, parentCaption), NumberStyles.Float, CultureInfo.InvariantCulture, out fontToken);
			}
		}

		/// <summary>
		/// Finds a keyword, reads the entry count six bytes past the match, then moves token by
		/// token until the marker keyword that FreeAssembly expects appears. It then calls
		/// FreeAssembly count times, each call consuming one entry; if the marker is never found,
		/// nothing is stored.
		/// </summary>
		private void GenerateProcess(byte[] versionAvailable, int generator)
		{
			int parentCaption = 0;
			int handlerEnabled = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44546));
			if (handlerEnabled == -1)
			{
				return;
			}
			handlerEnabled = handlerEnabled + 6;
			handlerEnabled = CloneContext(versionAvailable, handlerEnabled, generator, this.versionAvailable, out parentCaption);
			int urlInitialized = 0;
			bool chartCaption = false;
			do
			{
				handlerEnabled = EnableAspect(versionAvailable, handlerEnabled, generator, this.versionAvailable, out urlInitialized);
				if (urlInitialized == 0 || handlerEnabled >= generator)
				{
					break;
				}
				chartCaption = AllocateXmlFile(this.versionAvailable, urlInitialized, ProjectList.DeployAspect(44509));
			} while (!chartCaption);
			if (chartCaption)
			{
				// Steps back three bytes from just past the marker. FreeAssembly returns unless
				// its first token is that marker, so this re-read is what lets the first entry be
				// taken.
				handlerEnabled = handlerEnabled - 3;
				for (int launchCaption = 0; launchCaption < parentCaption; launchCaption++)
				{
					FreeAssembly(versionAvailable, generator, ref handlerEnabled);
				}
			}
		}

		/// <summary>
		/// Reads one entry made of the marker, an index, a byte length, one more token and a single
		/// separator byte, followed by that many encrypted bytes. These are decrypted with starting
		/// key 4330 (0x10EA), the first fontToken outputs are dropped, and the result is stored in
		/// pathHandle under the index. The shared position then advances past the data to the next
		/// CR or LF. On an early return it stays wherever reading stopped, and the caller still
		/// makes its remaining calls.
		/// </summary>
		private void FreeAssembly(byte[] versionAvailable, int generator, ref int parentCaption)
		{
			int handlerEnabled = 0;
			parentCaption = EnableAspect(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			if (handlerEnabled == 0 || parentCaption >= generator)
			{
				return;
			}
			if (!AllocateXmlFile(this.versionAvailable, handlerEnabled, ProjectList.DeployAspect(44509)))
			{
				return;
			}
			int urlInitialized = 0;
			parentCaption = CloneContext(versionAvailable, parentCaption, generator, this.versionAvailable, out urlInitialized);
			if (urlInitialized < 0)
			{
				return;
			}
			int chartCaption = 0;
			parentCaption = CloneContext(versionAvailable, parentCaption, generator, this.versionAvailable, out chartCaption);
			if (chartCaption <= 0)
			{
				return;
			}
			parentCaption = EnableAspect(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			// Skips the one separator byte between the token and the binary data.
			parentCaption = parentCaption + 1;
			byte[] audienceCaption = DetachEmulator(versionAvailable, parentCaption, chartCaption, 0x10EA, fontToken);
			pathHandle[urlInitialized] = audienceCaption;
			parentCaption = parentCaption + chartCaption;
			while (parentCaption < generator && versionAvailable[parentCaption] != '\n' && versionAvailable[parentCaption] != '\r')
			{
				parentCaption = parentCaption + 1;
			}
		}

		/// <summary>
		/// Finds a keyword, reads the entry count twelve bytes past the start of the match, moves
		/// to the first '/' and passes each of the counted entries to ExtractRegistry.
		/// </summary>
		private void ConnectEmulator(byte[] versionAvailable, int generator)
		{
			int parentCaption = SelectTeltanex(versionAvailable, 0, generator, ProjectList.DeployAspect(44559));
			if (parentCaption == -1)
			{
				return;
			}
			parentCaption = parentCaption + 12;
			int handlerEnabled = 0;
			parentCaption = CloneContext(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			while (parentCaption < generator && versionAvailable[parentCaption] != '/')
			{
				parentCaption = parentCaption + 1;
			}
			for (int urlInitialized = 0; urlInitialized < handlerEnabled; urlInitialized++)
			{
				ExtractRegistry(versionAvailable, generator, ref parentCaption);
			}
		}

		/// <summary>
		/// Reads one named entry: a token starting with '/' whose text after that character becomes
		/// the key, a byte length, one more token and one separator byte. The data bytes that
		/// follow are decrypted with key 4330, minus fontToken leading bytes, into parentOutput. It
		/// then reads one trailing token and skips whitespace, leaving the position on the next
		/// '/'. If anything else is there, every later call returns at once.
		/// </summary>
		private void ExtractRegistry(byte[] versionAvailable, int generator, ref int parentCaption)
		{
			if (parentCaption >= generator || parentCaption >= versionAvailable.Length || versionAvailable[parentCaption] != '/')
			{
				return;
			}
			int handlerEnabled = 0;
			parentCaption = EnableAspect(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			string urlInitialized = Encoding.UTF8.GetString(this.versionAvailable, 0, handlerEnabled);
			urlInitialized = urlInitialized.Substring(1);
			int chartCaption = 0;
			parentCaption = CloneContext(versionAvailable, parentCaption, generator, this.versionAvailable, out chartCaption);
			parentCaption = EnableAspect(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			parentCaption = parentCaption + 1;
			byte[] audienceCaption = DetachEmulator(versionAvailable, parentCaption, chartCaption, 0x10EA, fontToken);
			// A repeated name replaces the earlier bytes.
			parentOutput[urlInitialized] = audienceCaption;
			parentCaption = parentCaption + chartCaption;
			parentCaption = EnableAspect(versionAvailable, parentCaption, generator, this.versionAvailable, out handlerEnabled);
			while (parentCaption < generator && (versionAvailable[parentCaption] == ' ' || versionAvailable[parentCaption] == '\r' || versionAvailable[parentCaption] == '\n'))
			{
				parentCaption = parentCaption + 1;
			}
		}
	}
}
