/*
 * Loads a font from a stream in two parts: a readable header, read byte by byte up to a
 * five-character marker ending in 'c', and a body that is decrypted as a whole with a rolling-key
 * cipher. SaveDisk runs the steps in a fixed order: ReadHeader, ReadBody and Decrypt, then
 * ParseHeader for the matrix, bounding box and code-to-name encoding, then ParseSkipLength,
 * ParseSubroutines and ParseCharStrings over the decrypted body. The last two decrypt each entry a
 * second time, with a different key. All parsers share tokenBuffer and skipTable as scratch space,
 * so one instance must not parse on two threads at once. After loading, glyph data is found by
 * code through a name table into charStrings, and subroutines are found by number.
 */
#region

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

#endregion

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds the parsed font state: two 256-entry code-to-name tables, decrypted char strings keyed
	/// by name, and decrypted subroutines keyed by number. It exposes these through the overridden
	/// members of ToolbarSettings.
	/// </summary>
	internal class StoreTree : ToolbarSettings
	{
		/// <summary>
		/// Replaced in ParseHeader only when the header array has at least six numbers. SaveDisk
		/// later derives colorID from its M11 entry.
		/// </summary>
		private PdfMatrix fontMatrix;
		/// <summary>
		/// Shared scratch space for every token read. Tokens longer than 1024 bytes are cut at that
		/// length.
		/// </summary>
		private readonly byte[] tokenBuffer;

		/// <summary>
		/// Set by ParseHeader when the token after the encoding keyword matches the named form. In
		/// that case no per-code entries are read from the header.
		/// </summary>
		private bool namedEncoding;
		/// <summary>
		/// Starts as the same built-in table as glyphNames. ParseHeader writes every encoding entry
		/// into both tables, and TestActivator reads from this one.
		/// </summary>
		private string[] alternateGlyphNames;
		private string[] glyphNames;
		/// <summary>
		/// Number of leading bytes dropped from each decrypted subroutine and char string. It
		/// defaults to 4 and can be replaced by a value read from the body.
		/// </summary>
		private int skipLength;
		/// <summary>
		/// Rebuilt on every FindPattern call. Each entry is indexed by a byte value and holds the
		/// shift used when that byte causes a mismatch.
		/// </summary>
		private readonly int[] skipTable;
		/// <summary>
		/// Keyed by the number read in front of each subroutine entry. A repeated number overwrites
		/// the earlier entry.
		/// </summary>
		private readonly Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Keyed by glyph name with its leading '/' removed. A repeated name overwrites the earlier
		/// entry.
		/// </summary>
		private readonly Dictionary<string, byte[]> charStrings;
		/// <summary>
		/// Null until SaveDisk runs; after that it holds exactly one record.
		/// </summary>
		private OtfEncodingRecordTable[] encodingRecords;

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreTree"/> class.
		/// </summary>
		internal StoreTree()
		{
			// The constructor fills both name tables before any parsing, so code lookups return
			// the built-in names even if the font has no encoding entries.
			this.fontMatrix = new PdfMatrix();
			this.tokenBuffer = new byte[1024];
			this.skipTable = new int[256];
			// This default holds when the body gives no skip value. It must be set before any
			// subroutine or char string is decrypted.
			this.skipLength = 4;
			this.subroutines = new Dictionary<int, byte[]>();
			this.charStrings = new Dictionary<string, byte[]>();
			this.generatorEnabled = DriveHelper.rootContainer;
			this.InitializeGlyphNames();
			this.InitializeAlternateGlyphNames();
		}

		/// <summary>
		/// Only meaningful after SaveDisk has run ParseHeader; before that it is false.
		/// </summary>
		internal bool RegisterFunction
		{
			get
			{
				return this.namedEncoding;
			}
		}

		/// <summary>
		/// Returns the live array, so updates that ParseHeader makes to it are visible through this
		/// property.
		/// </summary>
		internal override string[] PublishAction
		{
			get
			{
				return this.glyphNames;
			}
		}

		/// <summary>
		/// Null until SaveDisk has been called.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisableStream
		{
			get
			{
				return this.encodingRecords;
			}
		}

		/// <summary>
		/// Detects the format by reading up to 24 bytes and checking whether their UTF-8 text
		/// contains either of two markers. The whole 24-byte buffer is decoded even when fewer
		/// bytes were read; unread bytes stay zero. The stream position moves forward by the bytes
		/// read.
		/// </summary>
		internal static bool FormatBitmap(Stream stream)
		{
			byte[] header = new byte[24];
			int read = stream.Read(header, 0, header.Length);

			string text = Encoding.UTF8.GetString(header, 0, header.Length);

			// The second marker is tried only when the first is absent; either one is enough to
			// return true.
			if (text.IndexOf(TemplateDesigner.OpenNode(44663)) == -1)
			{
				return (text.IndexOf(TemplateDesigner.OpenNode(44684)) != -1);
			}

			return true;
		}

		/// <summary>
		/// Builds the default code-to-name table. Every slot first gets the same default name, then
		/// specific codes are overwritten. Codes not listed below, such as 0 to 31, 127 to 160 and
		/// the gaps above 160, keep that default.
		/// </summary>
		private void InitializeGlyphNames()
		{
			this.glyphNames = new String[256];

			for (int i = 0; i < this.glyphNames.Length; i++)
			{
				this.glyphNames[i] = TemplateDesigner.OpenNode(30907);
			}

			this.glyphNames[32] = TemplateDesigner.OpenNode(30922);

			this.glyphNames[33] = TemplateDesigner.OpenNode(30933);
			this.glyphNames[34] = TemplateDesigner.OpenNode(30946);
			this.glyphNames[35] = TemplateDesigner.OpenNode(30963);
			this.glyphNames[36] = TemplateDesigner.OpenNode(30984);
			this.glyphNames[37] = TemplateDesigner.OpenNode(30997);
			this.glyphNames[38] = TemplateDesigner.OpenNode(31012);
			this.glyphNames[39] = TemplateDesigner.OpenNode(31031);
			this.glyphNames[40] = TemplateDesigner.OpenNode(31052);
			this.glyphNames[41] = TemplateDesigner.OpenNode(31071);

			this.glyphNames[42] = TemplateDesigner.OpenNode(31092);
			this.glyphNames[43] = TemplateDesigner.OpenNode(31109);
			this.glyphNames[44] = TemplateDesigner.OpenNode(31118);
			this.glyphNames[45] = TemplateDesigner.OpenNode(31129);
			this.glyphNames[46] = TemplateDesigner.OpenNode(31142);
			this.glyphNames[47] = TemplateDesigner.OpenNode(31155);

			this.glyphNames[48] = TemplateDesigner.OpenNode(31166);
			this.glyphNames[49] = TemplateDesigner.OpenNode(31175);
			this.glyphNames[50] = TemplateDesigner.OpenNode(31182);
			this.glyphNames[51] = TemplateDesigner.OpenNode(31189);
			this.glyphNames[52] = TemplateDesigner.OpenNode(31200);
			this.glyphNames[53] = TemplateDesigner.OpenNode(31209);
			this.glyphNames[54] = TemplateDesigner.OpenNode(31218);
			this.glyphNames[55] = TemplateDesigner.OpenNode(31225);
			this.glyphNames[56] = TemplateDesigner.OpenNode(31236);
			this.glyphNames[57] = TemplateDesigner.OpenNode(31247);

			this.glyphNames[58] = TemplateDesigner.OpenNode(31256);
			this.glyphNames[59] = TemplateDesigner.OpenNode(31267);
			this.glyphNames[60] = TemplateDesigner.OpenNode(31286);
			this.glyphNames[61] = TemplateDesigner.OpenNode(31295);
			this.glyphNames[62] = TemplateDesigner.OpenNode(31306);
			this.glyphNames[63] = TemplateDesigner.OpenNode(31321);
			this.glyphNames[64] = TemplateDesigner.OpenNode(31338);

			this.glyphNames[65] = TemplateDesigner.OpenNode(31343);
			this.glyphNames[66] = TemplateDesigner.OpenNode(31346);
			this.glyphNames[67] = TemplateDesigner.OpenNode(31349);
			this.glyphNames[68] = TemplateDesigner.OpenNode(31352);
			this.glyphNames[69] = TemplateDesigner.OpenNode(31355);
			this.glyphNames[70] = TemplateDesigner.OpenNode(31358);
			this.glyphNames[71] = TemplateDesigner.OpenNode(31361);
			this.glyphNames[72] = TemplateDesigner.OpenNode(166);
			this.glyphNames[73] = TemplateDesigner.OpenNode(31364);
			this.glyphNames[74] = TemplateDesigner.OpenNode(31367);
			this.glyphNames[75] = TemplateDesigner.OpenNode(31370);
			this.glyphNames[76] = TemplateDesigner.OpenNode(31373);
			this.glyphNames[77] = TemplateDesigner.OpenNode(31376);
			this.glyphNames[78] = TemplateDesigner.OpenNode(31379);
			this.glyphNames[79] = TemplateDesigner.OpenNode(31382);
			this.glyphNames[80] = TemplateDesigner.OpenNode(31385);
			this.glyphNames[81] = TemplateDesigner.OpenNode(31388);
			this.glyphNames[82] = TemplateDesigner.OpenNode(31391);
			this.glyphNames[83] = TemplateDesigner.OpenNode(31394);
			this.glyphNames[84] = TemplateDesigner.OpenNode(31397);
			this.glyphNames[85] = TemplateDesigner.OpenNode(31400);
			this.glyphNames[86] = TemplateDesigner.OpenNode(163);
			this.glyphNames[87] = TemplateDesigner.OpenNode(31403);
			this.glyphNames[88] = TemplateDesigner.OpenNode(31406);
			this.glyphNames[89] = TemplateDesigner.OpenNode(31409);
			this.glyphNames[90] = TemplateDesigner.OpenNode(31412);

			this.glyphNames[91] = TemplateDesigner.OpenNode(31415);
			this.glyphNames[92] = TemplateDesigner.OpenNode(31438);
			this.glyphNames[93] = TemplateDesigner.OpenNode(31457);
			this.glyphNames[94] = TemplateDesigner.OpenNode(31482);
			this.glyphNames[95] = TemplateDesigner.OpenNode(31505);
			this.glyphNames[96] = TemplateDesigner.OpenNode(31526);

			this.glyphNames[97] = TemplateDesigner.OpenNode(31545);
			this.glyphNames[98] = TemplateDesigner.OpenNode(31548);
			this.glyphNames[99] = TemplateDesigner.OpenNode(31551);
			this.glyphNames[100] = TemplateDesigner.OpenNode(31554);
			this.glyphNames[101] = TemplateDesigner.OpenNode(31557);
			this.glyphNames[102] = TemplateDesigner.OpenNode(31560);
			this.glyphNames[103] = TemplateDesigner.OpenNode(31563);
			this.glyphNames[104] = TemplateDesigner.OpenNode(31566);
			this.glyphNames[105] = TemplateDesigner.OpenNode(31569);
			this.glyphNames[106] = TemplateDesigner.OpenNode(31572);
			this.glyphNames[107] = TemplateDesigner.OpenNode(31575);
			this.glyphNames[108] = TemplateDesigner.OpenNode(31578);
			this.glyphNames[109] = TemplateDesigner.OpenNode(31581);
			this.glyphNames[110] = TemplateDesigner.OpenNode(31584);
			this.glyphNames[111] = TemplateDesigner.OpenNode(31587);
			this.glyphNames[112] = TemplateDesigner.OpenNode(31590);
			this.glyphNames[113] = TemplateDesigner.OpenNode(31593);
			this.glyphNames[114] = TemplateDesigner.OpenNode(31596);
			this.glyphNames[115] = TemplateDesigner.OpenNode(31599);
			this.glyphNames[116] = TemplateDesigner.OpenNode(31602);
			this.glyphNames[117] = TemplateDesigner.OpenNode(31605);
			this.glyphNames[118] = TemplateDesigner.OpenNode(31608);
			this.glyphNames[119] = TemplateDesigner.OpenNode(31611);
			this.glyphNames[120] = TemplateDesigner.OpenNode(31614);
			this.glyphNames[121] = TemplateDesigner.OpenNode(31617);
			this.glyphNames[122] = TemplateDesigner.OpenNode(31620);

			this.glyphNames[123] = TemplateDesigner.OpenNode(31623);
			this.glyphNames[124] = TemplateDesigner.OpenNode(31642);
			this.glyphNames[125] = TemplateDesigner.OpenNode(31649);
			this.glyphNames[126] = TemplateDesigner.OpenNode(31670);

			this.glyphNames[161] = TemplateDesigner.OpenNode(31691);
			this.glyphNames[162] = TemplateDesigner.OpenNode(31712);
			this.glyphNames[163] = TemplateDesigner.OpenNode(31721);
			this.glyphNames[164] = TemplateDesigner.OpenNode(31738);
			this.glyphNames[165] = TemplateDesigner.OpenNode(31755);
			this.glyphNames[166] = TemplateDesigner.OpenNode(31762);
			this.glyphNames[167] = TemplateDesigner.OpenNode(31775);
			this.glyphNames[168] = TemplateDesigner.OpenNode(44713);
			this.glyphNames[169] = TemplateDesigner.OpenNode(31807);
			this.glyphNames[170] = TemplateDesigner.OpenNode(31830);
			this.glyphNames[171] = TemplateDesigner.OpenNode(31855);
			this.glyphNames[172] = TemplateDesigner.OpenNode(31882);
			this.glyphNames[173] = TemplateDesigner.OpenNode(31909);
			this.glyphNames[174] = TemplateDesigner.OpenNode(31938);
			this.glyphNames[175] = TemplateDesigner.OpenNode(31943);
			this.glyphNames[177] = TemplateDesigner.OpenNode(31948);
			this.glyphNames[178] = TemplateDesigner.OpenNode(31961);
			this.glyphNames[179] = TemplateDesigner.OpenNode(31974);
			this.glyphNames[180] = TemplateDesigner.OpenNode(31993);
			this.glyphNames[182] = TemplateDesigner.OpenNode(32022);
			this.glyphNames[183] = TemplateDesigner.OpenNode(32041);
			this.glyphNames[184] = TemplateDesigner.OpenNode(32054);
			this.glyphNames[185] = TemplateDesigner.OpenNode(32083);
			this.glyphNames[186] = TemplateDesigner.OpenNode(32108);
			this.glyphNames[187] = TemplateDesigner.OpenNode(32135);
			this.glyphNames[188] = TemplateDesigner.OpenNode(32164);
			this.glyphNames[189] = TemplateDesigner.OpenNode(32181);
			this.glyphNames[191] = TemplateDesigner.OpenNode(32204);
			this.glyphNames[193] = TemplateDesigner.OpenNode(32229);
			this.glyphNames[194] = TemplateDesigner.OpenNode(32240);
			this.glyphNames[195] = TemplateDesigner.OpenNode(32251);
			this.glyphNames[196] = TemplateDesigner.OpenNode(32272);
			this.glyphNames[197] = TemplateDesigner.OpenNode(32283);
			this.glyphNames[198] = TemplateDesigner.OpenNode(32296);
			this.glyphNames[199] = TemplateDesigner.OpenNode(32307);
			this.glyphNames[200] = TemplateDesigner.OpenNode(32326);
			this.glyphNames[202] = TemplateDesigner.OpenNode(32343);
			this.glyphNames[203] = TemplateDesigner.OpenNode(32352);
			this.glyphNames[205] = TemplateDesigner.OpenNode(32367);
			this.glyphNames[206] = TemplateDesigner.OpenNode(32392);
			this.glyphNames[207] = TemplateDesigner.OpenNode(32405);
			this.glyphNames[208] = TemplateDesigner.OpenNode(32416);
			this.glyphNames[225] = TemplateDesigner.OpenNode(32429);
			this.glyphNames[227] = TemplateDesigner.OpenNode(32434);
			this.glyphNames[232] = TemplateDesigner.OpenNode(32457);
			this.glyphNames[233] = TemplateDesigner.OpenNode(32470);
			this.glyphNames[234] = TemplateDesigner.OpenNode(32483);
			this.glyphNames[235] = TemplateDesigner.OpenNode(32488);
			this.glyphNames[241] = TemplateDesigner.OpenNode(32513);
			this.glyphNames[245] = TemplateDesigner.OpenNode(32518);
			this.glyphNames[248] = TemplateDesigner.OpenNode(32535);
			this.glyphNames[249] = TemplateDesigner.OpenNode(32548);
			this.glyphNames[250] = TemplateDesigner.OpenNode(32561);
			this.glyphNames[251] = TemplateDesigner.OpenNode(32566);
		}

		private void InitializeAlternateGlyphNames()
		{
			// Uses exactly the same assignments as InitializeGlyphNames but in a separate array,
			// so later writes to one table never alias the other.
			this.alternateGlyphNames = new String[256];

			for (int i = 0; i < this.alternateGlyphNames.Length; i++)
			{
				this.alternateGlyphNames[i] = TemplateDesigner.OpenNode(30907);
			}

			this.alternateGlyphNames[32] = TemplateDesigner.OpenNode(30922);

			this.alternateGlyphNames[33] = TemplateDesigner.OpenNode(30933);
			this.alternateGlyphNames[34] = TemplateDesigner.OpenNode(30946);
			this.alternateGlyphNames[35] = TemplateDesigner.OpenNode(30963);
			this.alternateGlyphNames[36] = TemplateDesigner.OpenNode(30984);
			this.alternateGlyphNames[37] = TemplateDesigner.OpenNode(30997);
			this.alternateGlyphNames[38] = TemplateDesigner.OpenNode(31012);
			this.alternateGlyphNames[39] = TemplateDesigner.OpenNode(31031);
			this.alternateGlyphNames[40] = TemplateDesigner.OpenNode(31052);
			this.alternateGlyphNames[41] = TemplateDesigner.OpenNode(31071);

			this.alternateGlyphNames[42] = TemplateDesigner.OpenNode(31092);
			this.alternateGlyphNames[43] = TemplateDesigner.OpenNode(31109);
			this.alternateGlyphNames[44] = TemplateDesigner.OpenNode(31118);
			this.alternateGlyphNames[45] = TemplateDesigner.OpenNode(31129);
			this.alternateGlyphNames[46] = TemplateDesigner.OpenNode(31142);
			this.alternateGlyphNames[47] = TemplateDesigner.OpenNode(31155);

			this.alternateGlyphNames[48] = TemplateDesigner.OpenNode(31166);
			this.alternateGlyphNames[49] = TemplateDesigner.OpenNode(31175);
			this.alternateGlyphNames[50] = TemplateDesigner.OpenNode(31182);
			this.alternateGlyphNames[51] = TemplateDesigner.OpenNode(31189);
			this.alternateGlyphNames[52] = TemplateDesigner.OpenNode(31200);
			this.alternateGlyphNames[53] = TemplateDesigner.OpenNode(31209);
			this.alternateGlyphNames[54] = TemplateDesigner.OpenNode(31218);
			this.alternateGlyphNames[55] = TemplateDesigner.OpenNode(31225);
			this.alternateGlyphNames[56] = TemplateDesigner.OpenNode(31236);
			this.alternateGlyphNames[57] = TemplateDesigner.OpenNode(31247);

			this.alternateGlyphNames[58] = TemplateDesigner.OpenNode(31256);
			this.alternateGlyphNames[59] = TemplateDesigner.OpenNode(31267);
			this.alternateGlyphNames[60] = TemplateDesigner.OpenNode(31286);
			this.alternateGlyphNames[61] = TemplateDesigner.OpenNode(31295);
			this.alternateGlyphNames[62] = TemplateDesigner.OpenNode(31306);
			this.alternateGlyphNames[63] = TemplateDesigner.OpenNode(31321);
			this.alternateGlyphNames[64] = TemplateDesigner.OpenNode(31338);

			this.alternateGlyphNames[65] = TemplateDesigner.OpenNode(31343);
			this.alternateGlyphNames[66] = TemplateDesigner.OpenNode(31346);
			this.alternateGlyphNames[67] = TemplateDesigner.OpenNode(31349);
			this.alternateGlyphNames[68] = TemplateDesigner.OpenNode(31352);
			this.alternateGlyphNames[69] = TemplateDesigner.OpenNode(31355);
			this.alternateGlyphNames[70] = TemplateDesigner.OpenNode(31358);
			this.alternateGlyphNames[71] = TemplateDesigner.OpenNode(31361);
			this.alternateGlyphNames[72] = TemplateDesigner.OpenNode(166);
			this.alternateGlyphNames[73] = TemplateDesigner.OpenNode(31364);
			this.alternateGlyphNames[74] = TemplateDesigner.OpenNode(31367);
			this.alternateGlyphNames[75] = TemplateDesigner.OpenNode(31370);
			this.alternateGlyphNames[76] = TemplateDesigner.OpenNode(31373);
			this.alternateGlyphNames[77] = TemplateDesigner.OpenNode(31376);
			this.alternateGlyphNames[78] = TemplateDesigner.OpenNode(31379);
			this.alternateGlyphNames[79] = TemplateDesigner.OpenNode(31382);
			this.alternateGlyphNames[80] = TemplateDesigner.OpenNode(31385);
			this.alternateGlyphNames[81] = TemplateDesigner.OpenNode(31388);
			this.alternateGlyphNames[82] = TemplateDesigner.OpenNode(31391);
			this.alternateGlyphNames[83] = TemplateDesigner.OpenNode(31394);
			this.alternateGlyphNames[84] = TemplateDesigner.OpenNode(31397);
			this.alternateGlyphNames[85] = TemplateDesigner.OpenNode(31400);
			this.alternateGlyphNames[86] = TemplateDesigner.OpenNode(163);
			this.alternateGlyphNames[87] = TemplateDesigner.OpenNode(31403);
			this.alternateGlyphNames[88] = TemplateDesigner.OpenNode(31406);
			this.alternateGlyphNames[89] = TemplateDesigner.OpenNode(31409);
			this.alternateGlyphNames[90] = TemplateDesigner.OpenNode(31412);

			this.alternateGlyphNames[91] = TemplateDesigner.OpenNode(31415);
			this.alternateGlyphNames[92] = TemplateDesigner.OpenNode(31438);
			this.alternateGlyphNames[93] = TemplateDesigner.OpenNode(31457);
			this.alternateGlyphNames[94] = TemplateDesigner.OpenNode(31482);
			this.alternateGlyphNames[95] = TemplateDesigner.OpenNode(31505);
			this.alternateGlyphNames[96] = TemplateDesigner.OpenNode(31526);

			this.alternateGlyphNames[97] = TemplateDesigner.OpenNode(31545);
			this.alternateGlyphNames[98] = TemplateDesigner.OpenNode(31548);
			this.alternateGlyphNames[99] = TemplateDesigner.OpenNode(31551);
			this.alternateGlyphNames[100] = TemplateDesigner.OpenNode(31554);
			this.alternateGlyphNames[101] = TemplateDesigner.OpenNode(31557);
			this.alternateGlyphNames[102] = TemplateDesigner.OpenNode(31560);
			this.alternateGlyphNames[103] = TemplateDesigner.OpenNode(31563);
			this.alternateGlyphNames[104] = TemplateDesigner.OpenNode(31566);
			this.alternateGlyphNames[105] = TemplateDesigner.OpenNode(31569);
			this.alternateGlyphNames[106] = TemplateDesigner.OpenNode(31572);
			this.alternateGlyphNames[107] = TemplateDesigner.OpenNode(31575);
			this.alternateGlyphNames[108] = TemplateDesigner.OpenNode(31578);
			this.alternateGlyphNames[109] = TemplateDesigner.OpenNode(31581);
			this.alternateGlyphNames[110] = TemplateDesigner.OpenNode(31584);
			this.alternateGlyphNames[111] = TemplateDesigner.OpenNode(31587);
			this.alternateGlyphNames[112] = TemplateDesigner.OpenNode(31590);
			this.alternateGlyphNames[113] = TemplateDesigner.OpenNode(31593);
			this.alternateGlyphNames[114] = TemplateDesigner.OpenNode(31596);
			this.alternateGlyphNames[115] = TemplateDesigner.OpenNode(31599);
			this.alternateGlyphNames[116] = TemplateDesigner.OpenNode(31602);
			this.alternateGlyphNames[117] = TemplateDesigner.OpenNode(31605);
			this.alternateGlyphNames[118] = TemplateDesigner.OpenNode(31608);
			this.alternateGlyphNames[119] = TemplateDesigner.OpenNode(31611);
			this.alternateGlyphNames[120] = TemplateDesigner.OpenNode(31614);
			this.alternateGlyphNames[121] = TemplateDesigner.OpenNode(31617);
			this.alternateGlyphNames[122] = TemplateDesigner.OpenNode(31620);

			this.alternateGlyphNames[123] = TemplateDesigner.OpenNode(31623);
			this.alternateGlyphNames[124] = TemplateDesigner.OpenNode(31642);
			this.alternateGlyphNames[125] = TemplateDesigner.OpenNode(31649);
			this.alternateGlyphNames[126] = TemplateDesigner.OpenNode(31670);

			this.alternateGlyphNames[161] = TemplateDesigner.OpenNode(31691);
			this.alternateGlyphNames[162] = TemplateDesigner.OpenNode(31712);
			this.alternateGlyphNames[163] = TemplateDesigner.OpenNode(31721);
			this.alternateGlyphNames[164] = TemplateDesigner.OpenNode(31738);
			this.alternateGlyphNames[165] = TemplateDesigner.OpenNode(31755);
			this.alternateGlyphNames[166] = TemplateDesigner.OpenNode(31762);
			this.alternateGlyphNames[167] = TemplateDesigner.OpenNode(31775);
			this.alternateGlyphNames[168] = TemplateDesigner.OpenNode(44713);
			this.alternateGlyphNames[169] = TemplateDesigner.OpenNode(31807);
			this.alternateGlyphNames[170] = TemplateDesigner.OpenNode(31830);
			this.alternateGlyphNames[171] = TemplateDesigner.OpenNode(31855);
			this.alternateGlyphNames[172] = TemplateDesigner.OpenNode(31882);
			this.alternateGlyphNames[173] = TemplateDesigner.OpenNode(31909);
			this.alternateGlyphNames[174] = TemplateDesigner.OpenNode(31938);
			this.alternateGlyphNames[175] = TemplateDesigner.OpenNode(31943);
			this.alternateGlyphNames[177] = TemplateDesigner.OpenNode(31948);
			this.alternateGlyphNames[178] = TemplateDesigner.OpenNode(31961);
			this.alternateGlyphNames[179] = TemplateDesigner.OpenNode(31974);
			this.alternateGlyphNames[180] = TemplateDesigner.OpenNode(31993);
			this.alternateGlyphNames[182] = TemplateDesigner.OpenNode(32022);
			this.alternateGlyphNames[183] = TemplateDesigner.OpenNode(32041);
			this.alternateGlyphNames[184] = TemplateDesigner.OpenNode(32054);
			this.alternateGlyphNames[185] = TemplateDesigner.OpenNode(32083);
			this.alternateGlyphNames[186] = TemplateDesigner.OpenNode(32108);
			this.alternateGlyphNames[187] = TemplateDesigner.OpenNode(32135);
			this.alternateGlyphNames[188] = TemplateDesigner.OpenNode(32164);
			this.alternateGlyphNames[189] = TemplateDesigner.OpenNode(32181);
			this.alternateGlyphNames[191] = TemplateDesigner.OpenNode(32204);
			this.alternateGlyphNames[193] = TemplateDesigner.OpenNode(32229);
			this.alternateGlyphNames[194] = TemplateDesigner.OpenNode(32240);
			this.alternateGlyphNames[195] = TemplateDesigner.OpenNode(32251);
			this.alternateGlyphNames[196] = TemplateDesigner.OpenNode(32272);
			this.alternateGlyphNames[197] = TemplateDesigner.OpenNode(32283);
			this.alternateGlyphNames[198] = TemplateDesigner.OpenNode(32296);
			this.alternateGlyphNames[199] = TemplateDesigner.OpenNode(32307);
			this.alternateGlyphNames[200] = TemplateDesigner.OpenNode(32326);
			this.alternateGlyphNames[202] = TemplateDesigner.OpenNode(32343);
			this.alternateGlyphNames[203] = TemplateDesigner.OpenNode(32352);
			this.alternateGlyphNames[205] = TemplateDesigner.OpenNode(32367);
			this.alternateGlyphNames[206] = TemplateDesigner.OpenNode(32392);
			this.alternateGlyphNames[207] = TemplateDesigner.OpenNode(32405);
			this.alternateGlyphNames[208] = TemplateDesigner.OpenNode(32416);
			this.alternateGlyphNames[225] = TemplateDesigner.OpenNode(32429);
			this.alternateGlyphNames[227] = TemplateDesigner.OpenNode(32434);
			this.alternateGlyphNames[232] = TemplateDesigner.OpenNode(32457);
			this.alternateGlyphNames[233] = TemplateDesigner.OpenNode(32470);
			this.alternateGlyphNames[234] = TemplateDesigner.OpenNode(32483);
			this.alternateGlyphNames[235] = TemplateDesigner.OpenNode(32488);
			this.alternateGlyphNames[241] = TemplateDesigner.OpenNode(32513);
			this.alternateGlyphNames[245] = TemplateDesigner.OpenNode(32518);
			this.alternateGlyphNames[248] = TemplateDesigner.OpenNode(32535);
			this.alternateGlyphNames[249] = TemplateDesigner.OpenNode(32548);
			this.alternateGlyphNames[250] = TemplateDesigner.OpenNode(32561);
			this.alternateGlyphNames[251] = TemplateDesigner.OpenNode(32566);
		}

		/// <summary>
		/// Identity mapping: a character code is used unchanged as the glyph code.
		/// </summary>
		internal override int InsertOutline(int code)
		{
			return code;
		}

		/// <summary>
		/// A new ProcessEditor is created on each call and bound to this instance. The glyph is
		/// whatever NavigateRegistry builds for the index into the given path.
		/// </summary>
		protected override GlyphDefinition PrintDevice(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			ProcessEditor editor = new ProcessEditor(this);
			GlyphDefinition glyph = editor.NavigateRegistry(glyphIndex, path);

			return glyph;
		}

		/// <summary>
		/// Linear search that returns the first index whose name equals glyphName. When there is no
		/// match it returns 0, which cannot be told apart from a match at index 0.
		/// </summary>
		internal override int EnableFile(string glyphName)
		{
			int index = 0;

			for (int i = 0; i < this.cancelLength.Length; i++)
			{
				if (this.cancelLength[i] == glyphName)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Returns null for codes outside 0 to 255, for a null name, or when no char string has
		/// that name. Otherwise it returns the decrypted bytes stored by ParseCharString.
		/// </summary>
		internal byte[] UncheckCondition(int code)
		{
			byte[] data = null;

			if (code >= 0 && code < 256)
			{
				string name = this.cancelLength[code];

				if (name != null)
				{
					bool found = this.charStrings.TryGetValue(name, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Same lookup as UncheckCondition, but the name comes from alternateGlyphNames.
		/// </summary>
		internal byte[] TestActivator(int code)
		{
			byte[] data = null;

			if (code >= 0 && code < 256)
			{
				string name = this.alternateGlyphNames[code];

				if (name != null)
				{
					bool found = this.charStrings.TryGetValue(name, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Returns null when no subroutine with that number was parsed.
		/// </summary>
		internal byte[] InsertView(int index)
		{
			byte[] data = null;
			bool found = this.subroutines.TryGetValue(index, out data);

			return data;
		}

		/// <summary>
		/// Must run before any lookup. It fills the name tables, char strings and subroutines, and
		/// then sets ResolveStub, colorID and the single encoding record.
		/// </summary>
		internal void SaveDisk(Stream stream)
		{
			// The header is limited to 16384 bytes. ReadHeader stops at that size even if the
			// marker was not found, and the body then starts wherever the stream was left.
			byte[] header = new byte[16384];

			int headerLength = this.ReadHeader(stream, header);

			// Sized to at least 256000 bytes and never smaller than what remains in the stream, so
			// ReadBody can read the rest in one call.
			byte[] body = new byte[Math.Max(256000, (int)(stream.Length - stream.Position))];

			int bodyLength = this.ReadBody(stream, body);

			int offset = 0;
			// A body that starts with byte 128 followed by 1 or 2 carries a six-byte segment
			// prefix, which is skipped before decrypting.
			if (body[0] == 128)
			{
				if (body[1] == 1 || body[1] == 2)
				{
					offset = 6;
				}
			}

			// After decryption the body is shorter by the prefix and the four dropped bytes. For
			// example, 1000 bytes read with a six-byte prefix give 994 bytes decrypted and 990
			// kept.
			body = this.Decrypt(body, offset, bodyLength - offset, 55665, 4);
			bodyLength -= offset + 4;

			// The header is parsed only now, although it was read first. Every body step below
			// depends only on skipLength and the body itself, not on the header.
			this.ParseHeader(header, headerLength);

			// Must come before the two calls below, because both use skipLength to trim each
			// decrypted entry.
			this.ParseSkipLength(body, bodyLength);

			this.ParseSubroutines(body, bodyLength);

			this.ParseCharStrings(body, bodyLength);

			this.ResolveStub = this.charStrings.Count;

			if (this.fontMatrix == null)
			{
				this.colorID = 1000;
			}
			else
			{
				// Rounds the reciprocal of the matrix's horizontal scale. For example, M11 = 0.001
				// gives 1000 + 0.5, which truncates to 1000.
				this.colorID = (ushort)((1.0 / this.fontMatrix.M11) + 0.5);
			}

			// One fixed record is always built, platform 3 with encoding 1 and WinAnsi encoding,
			// whatever encoding the header declared. The same record is also stored in
			// propStoreEnabled.
			this.encodingRecords = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.WinAnsiEncoding;
			this.encodingRecords[0] = record;

			this.propStoreEnabled = record;
		}

		/// <summary>
		/// Copies bytes until the buffer is full, the stream ends, or the five bytes ending at a
		/// just-read 'c' equal the marker. The return value is the index of that 'c', so the 'c' is
		/// not counted in the length, but the stream is left just past it.
		/// </summary>
		private int ReadHeader(Stream stream, byte[] buffer)
		{
			int position = 0;

			while (position < buffer.Length)
			{
				int value = stream.ReadByte();

				if (value == -1)
				{
					break;
				}

				buffer[position] = (byte)value;

				if (buffer[position] == 'c')
				{
					// The marker is compared backwards from its fifth character against the bytes
					// ending at the current 'c'.
					string marker = TemplateDesigner.OpenNode(44732);
					int markerIndex = 4;

					int index = position;

					bool matched = true;

					for (; index >= 0 && markerIndex >= 0; --index, --markerIndex)
					{
						if (buffer[index] != marker[markerIndex])
						{
							matched = false;
							break;
						}
					}

					// markerIndex is still positive when the start of the buffer was reached
					// first. That case is treated as no match.
					if (markerIndex > 0)
					{
						matched = false;
					}

					if (matched)
					{
						break;
					}
				}

				++position;
			}

			return position;
		}

		/// <summary>
		/// Skips spaces, CR and LF after the header, then steps back one byte so the first other
		/// byte becomes the start of the body. The read is limited by both the buffer size and the
		/// bytes left in the stream.
		/// </summary>
		private int ReadBody(Stream stream, byte[] buffer)
		{
			int value = stream.ReadByte();

			while (value == ' ' || value == '\n' || value == '\r')
			{
				value = stream.ReadByte();
			}

			stream.Position = stream.Position - 1;

			int remaining = (int)(stream.Length - stream.Position);

			int read = stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));

			return read;
		}

		/// <summary>
		/// Rolling-key decryption. Each output byte is the input byte XOR bits 8 to 15 of state,
		/// and state is then updated to (input byte + state) * 52845 + 22719. Only the low 16 bits
		/// of state affect the output, because the update's low 16 bits depend only on the old low
		/// 16 bits.
		/// </summary>
		private byte[] Decrypt(byte[] data, int offset, int length, int key, int skip)
		{
			byte[] result = null;

			// A non-negative skip drops that many leading decrypted bytes. For example, length 10
			// with skip 4 gives a 6-byte result whose first byte comes from data[offset + 4]. A
			// negative skip copies the bytes without decrypting.
			if (skip >= 0)
			{
				result = new byte[length - skip];

				int multiplier = 52845;
				int increment = 22719;

				long state = key;

				for (int i = offset; i < offset + length; i++)
				{
					if (i - offset >= skip)
					{
						result[i - offset - skip] = (byte)(data[i] ^ (state >> 8));
					}

					// The state update uses the encrypted input byte, not the decrypted one, so
					// every input byte advances the key, including the skipped ones.
					state = ((data[i] + state) * multiplier) + increment;
				}
			}
			else
			{
				result = new byte[length];

				System.Buffer.BlockCopy(data, offset, result, 0, length);
			}

			return result;
		}

		/// <summary>
		/// Horspool-style search for pattern that starts at index 0 and runs to data.Length. It
		/// returns the index of the first character of the first match, or -1.
		/// </summary>
		private int FindPattern(byte[] data, int start, int end, string pattern)
		{
			int position;

			int i = 0;
			// Every byte value starts with a shift of the full pattern length.
			for (; i < 256; i++)
			{
				this.skipTable[i] = pattern.Length;
			}

			i = 1;
			// Each pattern character gets its distance from the end of the pattern; a later
			// occurrence overwrites an earlier one. For a three-character pattern xyz the shifts
			// are x=2, y=1, z=0.
			while (i <= pattern.Length)
			{
				this.skipTable[pattern[i - 1]] = pattern.Length - i;

				i++;
			}

			int patternLength = pattern.Length;
			int dataLength = data.Length;

			position = patternLength;
			i = position;

			do
			{
				// Compares from the end of the pattern backwards. When all characters match, i
				// reaches 0 and position has moved back to the start of the match.
				if (data[position - 1] == pattern[i - 1])
				{
					--position;
					--i;
				}
				else
				{
					// On a mismatch the window moves by the larger of the table shift for the data
					// byte and the number of characters already compared plus one, and the
					// comparison restarts from the last pattern character.
					if (patternLength - i + 1 > this.skipTable[data[position - 1]])
					{
						position += (patternLength - i + 1);
					}
					else
					{
						position += this.skipTable[data[position - 1]];
					}

					i = patternLength;
				}

			} while (i >= 1 && position <= dataLength);

			// A window that has run to or past the end of data counts as not found.
			if (position >= dataLength)
			{
				return -1;
			}

			return position;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies bytes up to the next such byte, the end, or the
		/// buffer size. It returns the position just after the copied bytes and reports the byte
		/// count in length, which is 0 when nothing is left.
		/// </summary>
		private int ReadToken(byte[] data, int position, int end, byte[] token, out int length)
		{
			int count = 0;

			for (; position < end && (data[position] == 32 || data[position] == 13 || data[position] == 10); position++)
			{
			}

			for (; position < end && count < token.Length && (data[position] != 32 && data[position] != 13 && data[position] != 10); position++, count++)
			{
				token[count] = data[position];
			}

			length = count;

			return position;
		}

		/// <summary>
		/// Reads one whitespace-separated token and converts it as unsigned decimal digits. There
		/// is no sign handling, and each byte contributes its value minus 48 as a digit. An empty
		/// token gives 0.
		/// </summary>
		private int ReadInteger(byte[] data, int position, int end, byte[] token, out int value)
		{
			int count = 0;

			for (; data[position] == 32 || data[position] == 13 || data[position] == 10; position++)
			{
				if (position >= end)
					break;
			}

			for (; position < end && count < token.Length && data[position] != 32 && data[position] != 13 && data[position] != 10; position++, count++)
			{
				token[count] = data[position];
			}

			value = 0;
			count--;

			// Digits are summed from the last one, with the multiplier growing tenfold. For
			// example, "123" gives 3*1 + 2*10 + 1*100 = 123.
			for (int multiplier = 1; count >= 0; --count)
			{
				value += ((token[count]) - (byte)48) * multiplier;
				multiplier *= 10;
			}

			return position;
		}

		/// <summary>
		/// Reads numbers between the open and close characters. For example, "[0.001 0 0 0.001 0
		/// 0]" yields six values. The open character may be attached to the first number and the
		/// close character to the last.
		/// </summary>
		private double[] ReadArray(byte[] data, int position, int end, char open, char close)
		{
			List<double> values = new List<double>();
			int length = 0;
			double value = 0.0;

			bool last = false;

			for (; (data[position] == 32 || data[position] == 13 || data[position] == 10) && position < end; position++)
			{
			}

			if (position < end)
			{
				if (data[position] == open)
				{
					position++;
				}

				do
				{
					position = this.ReadToken(data, position, end, this.tokenBuffer, out length);

					// Reading stops on an empty token or when the token reaches end. A number that
					// ends exactly at end is therefore not added.
					if (length == 0 || position >= end)
					{
						break;
					}

					// A trailing close character ends the array after this value. A token that is
					// only the close character ends it without adding a value.
					if (this.tokenBuffer[length - 1] == close)
					{
						length--;
						if (length == 0)
						{
							break;
						}

						last = true;
					}

					// When parsing fails, TryParse leaves value at 0, and that 0 is still added,
					// so a malformed entry keeps its place in the array.
					bool parsed = double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

					values.Add(value);

					if (last)
					{
						break;
					}
				}
				while (true);
			}

			return values.ToArray();
		}

		/// <summary>
		/// Compares raw bytes with the string's characters one by one; the lengths must be equal.
		/// </summary>
		private bool TokenEquals(byte[] token, int length, string text)
		{
			if (length != text.Length)
			{
				return false;
			}

			for (int i = 0; i < length; i++)
			{
				if (token[i] != text[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Pulls three things from the readable header: the font matrix, the bounding box and the
		/// code-to-name encoding. Each is found by its own keyword search, and a missing keyword
		/// leaves the current value unchanged.
		/// </summary>
		private void ParseHeader(byte[] header, int length)
		{
			int tokenLength = 0;
			int position = 0;

			int index = this.FindPattern(header, 0, length, TemplateDesigner.OpenNode(44743));
			if (index != -1)
			{
				double[] values = this.ReadArray(header, index + TemplateDesigner.OpenNode(44743).Length, length, '[', ']');
				if (values.Length >= 6)
				{
					this.fontMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			index = this.FindPattern(header, 0, length, TemplateDesigner.OpenNode(44766));

			if (index != -1)
			{
				int boxStart = index + TemplateDesigner.OpenNode(44766).Length;
				while (boxStart < length && (header[boxStart] == 32 || header[boxStart] == 13 || header[boxStart] == 10))
				{
					boxStart++;
				}

				// The bounding box may be written with braces or with brackets, so the close
				// character is chosen to match whichever opener is found.
				bool braces = boxStart < length && header[boxStart] == '{';
				double[] values = this.ReadArray(header, boxStart, length, braces ? '{' : '[', braces ? '}' : ']');

				if (values.Length >= 4)
				{
					this.urlDisposed = new BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			index = this.FindPattern(header, 0, length, TemplateDesigner.OpenNode(44785));
			if (index != -1)
			{
				position = this.ReadToken(header, index + TemplateDesigner.OpenNode(44785).Length, length, this.tokenBuffer, out tokenLength);

				bool isEntry = false;
				int state = -1;
				bool parsed = false;
				int code = 0;

				// A named encoding has no per-code entries, so the built-in tables are kept as
				// they are.
				this.namedEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, TemplateDesigner.OpenNode(44804));

				if (!this.namedEncoding)
				{
					int count = 0;
					bool countParsed = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Any, CultureInfo.InvariantCulture, out count);

					// The count only decides whether entries are read at all. It does not limit
					// how many entries are processed.
					if (count > 0)
					{
						// Small state machine: the entry token sets state 1, a following integer
						// code moves it to 2, and the next token is taken as the name. For
						// example, the entry token followed by 65 and /A stores "A" at code 65 in
						// both tables.
						do
						{

							position = this.ReadToken(header, position, length, this.tokenBuffer, out tokenLength);

							if (tokenLength == 0 || position >= length)
							{
								break;
							}

							isEntry = this.TokenEquals(this.tokenBuffer, tokenLength, TemplateDesigner.OpenNode(44837));

							// The entry token restarts an entry even in the middle of a previous
							// one.
							if (isEntry)
							{
								state = 1;

							}
							else if (state == 1)
							{

								parsed = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Any, CultureInfo.InvariantCulture, out code);

								// If the code fails to parse, the state stays 1 and the next token
								// is tried as the code.
								if (parsed)
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								string name = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

								if (code >= 0 && code < this.glyphNames.Length && code < this.alternateGlyphNames.Length)
								{
									// Remove '/' character index 0
									this.glyphNames[code] = name.Substring(1);
									// Codes outside 0 to 255 are parsed but ignored. The state is
									// reset in either case.
									this.alternateGlyphNames[code] = name.Substring(1);
								}

								state = -1;
							}
							else
							{
								// Outside an entry, this terminator token ends the encoding.
								if (this.TokenEquals(this.tokenBuffer, tokenLength, TemplateDesigner.OpenNode(44844)))
								{
									break;
								}
							}
						}
						while (true);
					}
				}
			}
		}

		/// <summary>
		/// Reads the number that follows the keyword, starting six bytes past the match start.
		/// int.TryParse writes 0 on failure, so a non-numeric value sets skipLength to 0 and
		/// nothing is dropped after decrypting.
		/// </summary>
		private void ParseSkipLength(byte[] data, int length)
		{
			int index = this.FindPattern(data, 0, length, TemplateDesigner.OpenNode(44861));

			if (index == -1)
			{
				return;
			}

			index = index + 6;

			int tokenLength = 0;

			this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			if (tokenLength > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out this.skipLength);
			}

		}

		/// <summary>
		/// Reads the subroutine count, advances to the first entry token, and then parses that many
		/// entries in order. Each ParseSubroutine call continues from where the previous one
		/// stopped.
		/// </summary>
		private void ParseSubroutines(byte[] data, int length)
		{
			int position = this.FindPattern(data, 0, length, TemplateDesigner.OpenNode(44874));

			if (position == -1)
			{
				return;
			}

			position = position + 6;

			int count = 0;

			position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);

			int tokenLength = 0;
			bool found = false;

			do
			{
				position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

				if (tokenLength == 0 || position >= length)
				{
					break;
				}

				found = this.TokenEquals(this.tokenBuffer, tokenLength, TemplateDesigner.OpenNode(44837));

			}
			while (!found);

			if (found)
			{
				// ParseSubroutine expects the entry token as its first token, so the position
				// moves back three bytes into the token just matched so that it is read again.
				position -= 3;

				// Exactly count calls are made. A call that returns early still counts, and the
				// next call continues from wherever that one stopped.
				for (int i = 0; i < count; i++)
				{
					this.ParseSubroutine(data, length, ref position);
				}
			}
		}

		/// <summary>
		/// One entry is: the entry token, the subroutine number, the byte size, one more token, a
		/// single separator byte, then size encrypted bytes. The entry is skipped if the token does
		/// not match, the number is negative or the size is not positive.
		/// </summary>
		private void ParseSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength = 0;

			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			if (tokenLength == 0 || position >= length)
			{
				return;
			}

			bool isEntry = this.TokenEquals(this.tokenBuffer, tokenLength, TemplateDesigner.OpenNode(44837));

			if (!isEntry)
			{
				return;
			}

			int index = 0;

			position = this.ReadInteger(data, position, length, this.tokenBuffer, out index);

			if (index < 0)
			{
				return;
			}

			int size = 0;

			position = this.ReadInteger(data, position, length, this.tokenBuffer, out size);

			if (size <= 0)
			{
				return;
			}

			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			// Skips the single byte between the token and the encrypted data; whitespace is not
			// skipped here, because the data may begin with a whitespace byte value.
			position = position + 1;

			// The stored bytes are size minus skipLength long. For example, size 20 with the
			// default skip of 4 stores 16 bytes.
			byte[] subroutine = this.Decrypt(data, position, size, 4330, this.skipLength);

			this.subroutines[index] = subroutine;
			position = position + size;

			// Moves on to the next CR or LF so the next entry starts on a new line.
			for (; data[position] != 10 && data[position] != 13 && position < length; ++position)
			{
			}
		}

		/// <summary>
		/// Reads the char string count twelve bytes past the keyword match, moves to the first '/',
		/// and then parses that many named entries.
		/// </summary>
		private void ParseCharStrings(byte[] data, int length)
		{
			int position = this.FindPattern(data, 0, length, TemplateDesigner.OpenNode(44887));

			if (position == -1)
			{
				return;
			}

			position = position + 12;

			int count = 0;

			position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);

			for (; data[position] != '/' && position < length; ++position)
			{

			}

			for (int i = 0; i < count; i++)
			{
				this.ParseCharString(data, length, ref position);
			}
		}

		/// <summary>
		/// Each entry is a '/'-prefixed name, a byte size, one token, a separator byte, then size
		/// encrypted bytes. If the position is not on a '/', the call returns without moving, so
		/// every remaining call in the loop also returns at once.
		/// </summary>
		private void ParseCharString(byte[] data, int length, ref int position)
		{
			if (position >= data.Length || data[position] != '/')
				return;

			int tokenLength = 0;

			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			string name = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
			// The key is stored without its leading '/', which matches the form used in the name
			// tables, so UncheckCondition and TestActivator can find it.
			name = name.Substring(1);

			int size = 0;

			position = this.ReadInteger(data, position, length, this.tokenBuffer, out size);

			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			position = position + 1;

			byte[] charString = this.Decrypt(data, position, size, 4330, this.skipLength);
			this.charStrings[name] = charString;

			// Moves past the encrypted bytes and the token that follows them. The whitespace skip
			// below then leaves the position on the next entry's '/'.
			position = position + size;

			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

			for (; (data[position] == ' ' || data[position] == '\n' || data[position] == '\r') && position < length; ++position)
			{

			}
		}
	}
}
