/*
 * Parses a Type 1 font program: DeletePackage splits a stream into clear text up to an end marker
 * and an encrypted remainder, decrypts the remainder with the eexec key, reads the font matrix,
 * bounding box and encoding from the clear text, then lenIV, subroutines and glyph programs from
 * the decrypted bytes. Order matters, because subroutines and glyph programs are decrypted with
 * lenIV leading bytes dropped, so lenIV must be read first. Two 256-entry name tables start with
 * the same defaults in the constructor and are patched together by the encoding parser; lookup
 * methods turn a character code into a decrypted glyph program through these names.
 * DisableSolution hands glyph drawing to a DeviceResolver built over this parser. All tokenizing
 * helpers share one 1024-byte token buffer, and pattern search uses a skip table held on the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Globalization;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Represents a parser for encrypted Type 1 font programs.
	/// </summary>
	internal class FormOptions : MenuScope
	{
		/// <summary>
		/// Starting register for decrypting the whole encrypted section after the clear text;
		/// passed to Decrypt as its key.
		/// </summary>
		private const int EexecKey = 55665;
		/// <summary>
		/// Starting register used for each subroutine and glyph program, each of which is decrypted
		/// separately from its own first byte.
		/// </summary>
		private const int CharStringKey = 4330;

		/// <summary>
		/// Stays false unless ExtractTextFile finds the standard-encoding keyword as the first
		/// token of the encoding entry.
		/// </summary>
		private bool isStandardEncoding;
		/// <summary>
		/// Replaced only when the clear text holds a matrix of at least six numbers; its M11 sets
		/// optionsHeader in DeletePackage.
		/// </summary>
		private PdfMatrix fontMatrix;
		/// <summary>
		/// Shared scratch for every token read; a token longer than 1024 bytes is truncated here,
		/// although the read position still moves past all of it.
		/// </summary>
		private byte[] tokenBuffer;
		/// <summary>
		/// Code-to-name table used by OrderPackage; filled with defaults by
		/// LoadSystemFontInformation and patched by ExtractTextFile.
		/// </summary>
		private string[] fontGlyphNames;
		/// <summary>
		/// Code-to-name table exposed through DetachEmulator; kept in step with fontGlyphNames by
		/// ExtractTextFile.
		/// </summary>
		private string[] encodingGlyphNames;
		/// <summary>
		/// Number of leading decrypted bytes dropped from each subroutine and glyph program.
		/// </summary>
		private int lenIV;
		/// <summary>
		/// Bad-character shift table for FindPattern, indexed by byte value and rebuilt on every
		/// call, so it holds nothing between searches.
		/// </summary>
		private int[] skipTable;
		/// <summary>
		/// Decrypted subroutines keyed by the index written in the font; an index that appears
		/// twice keeps the later entry.
		/// </summary>
		private Dictionary<Int32, byte[]> subroutines;
		/// <summary>
		/// Decrypted glyph programs keyed by glyph name with its leading '/' removed.
		/// </summary>
		private Dictionary<String, byte[]> charStrings;
		/// <summary>
		/// Null until DeletePackage runs, then a one-element array.
		/// </summary>
		private OtfEncodingRecordTable[] encodingRecords;

		/// <summary>
		/// Constructs new instance of the font program parser.
		/// </summary>
		internal FormOptions()
		{
			fontMatrix = new PdfMatrix();
			tokenBuffer = new byte[1024];
			skipTable = new int[256];
			// Default used when the decrypted part has no lenIV entry; ReadLenIV replaces it when
			// one is present.
			lenIV = 4;
			subroutines = new Dictionary<Int32, byte[]>();
			charStrings = new Dictionary<String, byte[]>();

			base.dataToken = BuilderProvider.containerCache;
			// Both name tables are separate arrays filled with identical defaults here, before any
			// font data is read.
			ReadDescriptorFile();
			LoadSystemFontInformation();
		}

		#region "Properties"

		/// <summary>
		/// Gets a value indicating whether the font uses the standard encoding.
		/// </summary>
		internal bool ConnectXmlFile
		{
			get
			{
				// Only meaningful after DeletePackage; before that it is false.
				return isStandardEncoding;
			}
		}

		/// <summary>
		/// Gets the glyph names of the font encoding.
		/// </summary>
		internal override string[] DetachEmulator
		{
			get
			{
				// Holds the defaults from ReadDescriptorFile until ExtractTextFile overwrites the
				// codes listed in the font's own encoding.
				return encodingGlyphNames;
			}
		}

		/// <summary>
		/// Gets the encoding records of the font.
		/// </summary>
		internal override OtfEncodingRecordTable[] ExitControl
		{
			get
			{
				// Null until DeletePackage has installed the single encoding record.
				return encodingRecords;
			}
		}

		#endregion

		#region "Methods"

		/// <summary>
		/// Checks whether the stream begins with a recognized font program header.
		/// </summary>
		internal static bool SplitReference(Stream stream)
		{
			// Only the first 24 bytes are checked, and a stream shorter than that leaves the rest
			// of the buffer as zero bytes.
			byte[] header = new byte[24];
			stream.Read(header, 0, header.Length);
			string headerText = Encoding.UTF8.GetString(header, 0, header.Length);
			// Matches when either of two header strings appears anywhere in those bytes. The
			// stream is left advanced by the bytes read, so a caller has to reposition it before
			// passing it to DeletePackage.
			return headerText.IndexOf(PackageProvider.CheckConnection(44663)) != -1 ||
				headerText.IndexOf(PackageProvider.CheckConnection(44684)) != -1;
		}

		/// <summary>
		/// Initializes the glyph names of the font encoding with the default names.
		/// </summary>
		private void ReadDescriptorFile()
		{
			// Every code first gets the default name, so codes with no specific entry never hold
			// null.
			this.encodingGlyphNames = new string[256];
			for (int i = 0; i < this.encodingGlyphNames.Length; i++)
			{
				this.encodingGlyphNames[i] = PackageProvider.CheckConnection(30907);
			}
			// Codes 32 through 126 each get a name; codes 127 to 160 and the gaps between the
			// later assignments keep the default.
			this.encodingGlyphNames[32] = PackageProvider.CheckConnection(30922);
			this.encodingGlyphNames[33] = PackageProvider.CheckConnection(30933);
			this.encodingGlyphNames[34] = PackageProvider.CheckConnection(30946);
			this.encodingGlyphNames[35] = PackageProvider.CheckConnection(30963);
			this.encodingGlyphNames[36] = PackageProvider.CheckConnection(30984);
			this.encodingGlyphNames[37] = PackageProvider.CheckConnection(30997);
			this.encodingGlyphNames[38] = PackageProvider.CheckConnection(31012);
			this.encodingGlyphNames[39] = PackageProvider.CheckConnection(31031);
			this.encodingGlyphNames[40] = PackageProvider.CheckConnection(31052);
			this.encodingGlyphNames[41] = PackageProvider.CheckConnection(31071);
			this.encodingGlyphNames[42] = PackageProvider.CheckConnection(31092);
			this.encodingGlyphNames[43] = PackageProvider.CheckConnection(31109);
			this.encodingGlyphNames[44] = PackageProvider.CheckConnection(31118);
			this.encodingGlyphNames[45] = PackageProvider.CheckConnection(31129);
			this.encodingGlyphNames[46] = PackageProvider.CheckConnection(31142);
			this.encodingGlyphNames[47] = PackageProvider.CheckConnection(31155);
			this.encodingGlyphNames[48] = PackageProvider.CheckConnection(31166);
			this.encodingGlyphNames[49] = PackageProvider.CheckConnection(31175);
			this.encodingGlyphNames[50] = PackageProvider.CheckConnection(31182);
			this.encodingGlyphNames[51] = PackageProvider.CheckConnection(31189);
			this.encodingGlyphNames[52] = PackageProvider.CheckConnection(31200);
			this.encodingGlyphNames[53] = PackageProvider.CheckConnection(31209);
			this.encodingGlyphNames[54] = PackageProvider.CheckConnection(31218);
			this.encodingGlyphNames[55] = PackageProvider.CheckConnection(31225);
			this.encodingGlyphNames[56] = PackageProvider.CheckConnection(31236);
			this.encodingGlyphNames[57] = PackageProvider.CheckConnection(31247);
			this.encodingGlyphNames[58] = PackageProvider.CheckConnection(31256);
			this.encodingGlyphNames[59] = PackageProvider.CheckConnection(31267);
			this.encodingGlyphNames[60] = PackageProvider.CheckConnection(31286);
			this.encodingGlyphNames[61] = PackageProvider.CheckConnection(31295);
			this.encodingGlyphNames[62] = PackageProvider.CheckConnection(31306);
			this.encodingGlyphNames[63] = PackageProvider.CheckConnection(31321);
			this.encodingGlyphNames[64] = PackageProvider.CheckConnection(31338);
			this.encodingGlyphNames[65] = PackageProvider.CheckConnection(31343);
			this.encodingGlyphNames[66] = PackageProvider.CheckConnection(31346);
			this.encodingGlyphNames[67] = PackageProvider.CheckConnection(31349);
			this.encodingGlyphNames[68] = PackageProvider.CheckConnection(31352);
			this.encodingGlyphNames[69] = PackageProvider.CheckConnection(31355);
			this.encodingGlyphNames[70] = PackageProvider.CheckConnection(31358);
			this.encodingGlyphNames[71] = PackageProvider.CheckConnection(31361);
			this.encodingGlyphNames[72] = PackageProvider.CheckConnection(166);
			this.encodingGlyphNames[73] = PackageProvider.CheckConnection(31364);
			this.encodingGlyphNames[74] = PackageProvider.CheckConnection(31367);
			this.encodingGlyphNames[75] = PackageProvider.CheckConnection(31370);
			this.encodingGlyphNames[76] = PackageProvider.CheckConnection(31373);
			this.encodingGlyphNames[77] = PackageProvider.CheckConnection(31376);
			this.encodingGlyphNames[78] = PackageProvider.CheckConnection(31379);
			this.encodingGlyphNames[79] = PackageProvider.CheckConnection(31382);
			this.encodingGlyphNames[80] = PackageProvider.CheckConnection(31385);
			this.encodingGlyphNames[81] = PackageProvider.CheckConnection(31388);
			this.encodingGlyphNames[82] = PackageProvider.CheckConnection(31391);
			this.encodingGlyphNames[83] = PackageProvider.CheckConnection(31394);
			this.encodingGlyphNames[84] = PackageProvider.CheckConnection(31397);
			this.encodingGlyphNames[85] = PackageProvider.CheckConnection(31400);
			this.encodingGlyphNames[86] = PackageProvider.CheckConnection(163);
			this.encodingGlyphNames[87] = PackageProvider.CheckConnection(31403);
			this.encodingGlyphNames[88] = PackageProvider.CheckConnection(31406);
			this.encodingGlyphNames[89] = PackageProvider.CheckConnection(31409);
			this.encodingGlyphNames[90] = PackageProvider.CheckConnection(31412);
			this.encodingGlyphNames[91] = PackageProvider.CheckConnection(31415);
			this.encodingGlyphNames[92] = PackageProvider.CheckConnection(31438);
			this.encodingGlyphNames[93] = PackageProvider.CheckConnection(31457);
			this.encodingGlyphNames[94] = PackageProvider.CheckConnection(31482);
			this.encodingGlyphNames[95] = PackageProvider.CheckConnection(31505);
			this.encodingGlyphNames[96] = PackageProvider.CheckConnection(31526);
			this.encodingGlyphNames[97] = PackageProvider.CheckConnection(31545);
			this.encodingGlyphNames[98] = PackageProvider.CheckConnection(31548);
			this.encodingGlyphNames[99] = PackageProvider.CheckConnection(31551);
			this.encodingGlyphNames[100] = PackageProvider.CheckConnection(31554);
			this.encodingGlyphNames[101] = PackageProvider.CheckConnection(31557);
			this.encodingGlyphNames[102] = PackageProvider.CheckConnection(31560);
			this.encodingGlyphNames[103] = PackageProvider.CheckConnection(31563);
			this.encodingGlyphNames[104] = PackageProvider.CheckConnection(31566);
			this.encodingGlyphNames[105] = PackageProvider.CheckConnection(31569);
			this.encodingGlyphNames[106] = PackageProvider.CheckConnection(31572);
			this.encodingGlyphNames[107] = PackageProvider.CheckConnection(31575);
			this.encodingGlyphNames[108] = PackageProvider.CheckConnection(31578);
			this.encodingGlyphNames[109] = PackageProvider.CheckConnection(31581);
			this.encodingGlyphNames[110] = PackageProvider.CheckConnection(31584);
			this.encodingGlyphNames[111] = PackageProvider.CheckConnection(31587);
			this.encodingGlyphNames[112] = PackageProvider.CheckConnection(31590);
			this.encodingGlyphNames[113] = PackageProvider.CheckConnection(31593);
			this.encodingGlyphNames[114] = PackageProvider.CheckConnection(31596);
			this.encodingGlyphNames[115] = PackageProvider.CheckConnection(31599);
			this.encodingGlyphNames[116] = PackageProvider.CheckConnection(31602);
			this.encodingGlyphNames[117] = PackageProvider.CheckConnection(31605);
			this.encodingGlyphNames[118] = PackageProvider.CheckConnection(31608);
			this.encodingGlyphNames[119] = PackageProvider.CheckConnection(31611);
			this.encodingGlyphNames[120] = PackageProvider.CheckConnection(31614);
			this.encodingGlyphNames[121] = PackageProvider.CheckConnection(31617);
			this.encodingGlyphNames[122] = PackageProvider.CheckConnection(31620);
			this.encodingGlyphNames[123] = PackageProvider.CheckConnection(31623);
			this.encodingGlyphNames[124] = PackageProvider.CheckConnection(31642);
			this.encodingGlyphNames[125] = PackageProvider.CheckConnection(31649);
			this.encodingGlyphNames[126] = PackageProvider.CheckConnection(31670);
			this.encodingGlyphNames[161] = PackageProvider.CheckConnection(31691);
			this.encodingGlyphNames[162] = PackageProvider.CheckConnection(31712);
			this.encodingGlyphNames[163] = PackageProvider.CheckConnection(31721);
			this.encodingGlyphNames[164] = PackageProvider.CheckConnection(31738);
			this.encodingGlyphNames[165] = PackageProvider.CheckConnection(31755);
			this.encodingGlyphNames[166] = PackageProvider.CheckConnection(31762);
			this.encodingGlyphNames[167] = PackageProvider.CheckConnection(31775);
			this.encodingGlyphNames[168] = PackageProvider.CheckConnection(44713);
			this.encodingGlyphNames[169] = PackageProvider.CheckConnection(31807);
			this.encodingGlyphNames[170] = PackageProvider.CheckConnection(31830);
			this.encodingGlyphNames[171] = PackageProvider.CheckConnection(31855);
			this.encodingGlyphNames[172] = PackageProvider.CheckConnection(31882);
			this.encodingGlyphNames[173] = PackageProvider.CheckConnection(31909);
			this.encodingGlyphNames[174] = PackageProvider.CheckConnection(31938);
			this.encodingGlyphNames[175] = PackageProvider.CheckConnection(31943);
			this.encodingGlyphNames[177] = PackageProvider.CheckConnection(31948);
			this.encodingGlyphNames[178] = PackageProvider.CheckConnection(31961);
			this.encodingGlyphNames[179] = PackageProvider.CheckConnection(31974);
			this.encodingGlyphNames[180] = PackageProvider.CheckConnection(31993);
			this.encodingGlyphNames[182] = PackageProvider.CheckConnection(32022);
			this.encodingGlyphNames[183] = PackageProvider.CheckConnection(32041);
			this.encodingGlyphNames[184] = PackageProvider.CheckConnection(32054);
			this.encodingGlyphNames[185] = PackageProvider.CheckConnection(32083);
			this.encodingGlyphNames[186] = PackageProvider.CheckConnection(32108);
			this.encodingGlyphNames[187] = PackageProvider.CheckConnection(32135);
			this.encodingGlyphNames[188] = PackageProvider.CheckConnection(32164);
			this.encodingGlyphNames[189] = PackageProvider.CheckConnection(32181);
			this.encodingGlyphNames[191] = PackageProvider.CheckConnection(32204);
			this.encodingGlyphNames[193] = PackageProvider.CheckConnection(32229);
			this.encodingGlyphNames[194] = PackageProvider.CheckConnection(32240);
			this.encodingGlyphNames[195] = PackageProvider.CheckConnection(32251);
			this.encodingGlyphNames[196] = PackageProvider.CheckConnection(32272);
			this.encodingGlyphNames[197] = PackageProvider.CheckConnection(32283);
			this.encodingGlyphNames[198] = PackageProvider.CheckConnection(32296);
			this.encodingGlyphNames[199] = PackageProvider.CheckConnection(32307);
			this.encodingGlyphNames[200] = PackageProvider.CheckConnection(32326);
			this.encodingGlyphNames[202] = PackageProvider.CheckConnection(32343);
			this.encodingGlyphNames[203] = PackageProvider.CheckConnection(32352);
			this.encodingGlyphNames[205] = PackageProvider.CheckConnection(32367);
			this.encodingGlyphNames[206] = PackageProvider.CheckConnection(32392);
			this.encodingGlyphNames[207] = PackageProvider.CheckConnection(32405);
			this.encodingGlyphNames[208] = PackageProvider.CheckConnection(32416);
			this.encodingGlyphNames[225] = PackageProvider.CheckConnection(32429);
			this.encodingGlyphNames[227] = PackageProvider.CheckConnection(32434);
			this.encodingGlyphNames[232] = PackageProvider.CheckConnection(32457);
			this.encodingGlyphNames[233] = PackageProvider.CheckConnection(32470);
			this.encodingGlyphNames[234] = PackageProvider.CheckConnection(32483);
			this.encodingGlyphNames[235] = PackageProvider.CheckConnection(32488);
			this.encodingGlyphNames[241] = PackageProvider.CheckConnection(32513);
			this.encodingGlyphNames[245] = PackageProvider.CheckConnection(32518);
			this.encodingGlyphNames[248] = PackageProvider.CheckConnection(32535);
			this.encodingGlyphNames[249] = PackageProvider.CheckConnection(32548);
			this.encodingGlyphNames[250] = PackageProvider.CheckConnection(32561);
			this.encodingGlyphNames[251] = PackageProvider.CheckConnection(32566);
		}

		/// <summary>
		/// Initializes the glyph names of the font with the default names.
		/// </summary>
		private void LoadSystemFontInformation()
		{
			// A separate array from encodingGlyphNames, filled with the same values, so each table
			// can be read independently.
			this.fontGlyphNames = new string[256];
			for (int i = 0; i < this.fontGlyphNames.Length; i++)
			{
				this.fontGlyphNames[i] = PackageProvider.CheckConnection(30907);
			}
			this.fontGlyphNames[32] = PackageProvider.CheckConnection(30922);
			this.fontGlyphNames[33] = PackageProvider.CheckConnection(30933);
			this.fontGlyphNames[34] = PackageProvider.CheckConnection(30946);
			this.fontGlyphNames[35] = PackageProvider.CheckConnection(30963);
			this.fontGlyphNames[36] = PackageProvider.CheckConnection(30984);
			this.fontGlyphNames[37] = PackageProvider.CheckConnection(30997);
			this.fontGlyphNames[38] = PackageProvider.CheckConnection(31012);
			this.fontGlyphNames[39] = PackageProvider.CheckConnection(31031);
			this.fontGlyphNames[40] = PackageProvider.CheckConnection(31052);
			this.fontGlyphNames[41] = PackageProvider.CheckConnection(31071);
			this.fontGlyphNames[42] = PackageProvider.CheckConnection(31092);
			this.fontGlyphNames[43] = PackageProvider.CheckConnection(31109);
			this.fontGlyphNames[44] = PackageProvider.CheckConnection(31118);
			this.fontGlyphNames[45] = PackageProvider.CheckConnection(31129);
			this.fontGlyphNames[46] = PackageProvider.CheckConnection(31142);
			this.fontGlyphNames[47] = PackageProvider.CheckConnection(31155);
			this.fontGlyphNames[48] = PackageProvider.CheckConnection(31166);
			this.fontGlyphNames[49] = PackageProvider.CheckConnection(31175);
			this.fontGlyphNames[50] = PackageProvider.CheckConnection(31182);
			this.fontGlyphNames[51] = PackageProvider.CheckConnection(31189);
			this.fontGlyphNames[52] = PackageProvider.CheckConnection(31200);
			this.fontGlyphNames[53] = PackageProvider.CheckConnection(31209);
			this.fontGlyphNames[54] = PackageProvider.CheckConnection(31218);
			this.fontGlyphNames[55] = PackageProvider.CheckConnection(31225);
			this.fontGlyphNames[56] = PackageProvider.CheckConnection(31236);
			this.fontGlyphNames[57] = PackageProvider.CheckConnection(31247);
			this.fontGlyphNames[58] = PackageProvider.CheckConnection(31256);
			this.fontGlyphNames[59] = PackageProvider.CheckConnection(31267);
			this.fontGlyphNames[60] = PackageProvider.CheckConnection(31286);
			this.fontGlyphNames[61] = PackageProvider.CheckConnection(31295);
			this.fontGlyphNames[62] = PackageProvider.CheckConnection(31306);
			this.fontGlyphNames[63] = PackageProvider.CheckConnection(31321);
			this.fontGlyphNames[64] = PackageProvider.CheckConnection(31338);
			this.fontGlyphNames[65] = PackageProvider.CheckConnection(31343);
			this.fontGlyphNames[66] = PackageProvider.CheckConnection(31346);
			this.fontGlyphNames[67] = PackageProvider.CheckConnection(31349);
			this.fontGlyphNames[68] = PackageProvider.CheckConnection(31352);
			this.fontGlyphNames[69] = PackageProvider.CheckConnection(31355);
			this.fontGlyphNames[70] = PackageProvider.CheckConnection(31358);
			this.fontGlyphNames[71] = PackageProvider.CheckConnection(31361);
			this.fontGlyphNames[72] = PackageProvider.CheckConnection(166);
			this.fontGlyphNames[73] = PackageProvider.CheckConnection(31364);
			this.fontGlyphNames[74] = PackageProvider.CheckConnection(31367);
			this.fontGlyphNames[75] = PackageProvider.CheckConnection(31370);
			this.fontGlyphNames[76] = PackageProvider.CheckConnection(31373);
			this.fontGlyphNames[77] = PackageProvider.CheckConnection(31376);
			this.fontGlyphNames[78] = PackageProvider.CheckConnection(31379);
			this.fontGlyphNames[79] = PackageProvider.CheckConnection(31382);
			this.fontGlyphNames[80] = PackageProvider.CheckConnection(31385);
			this.fontGlyphNames[81] = PackageProvider.CheckConnection(31388);
			this.fontGlyphNames[82] = PackageProvider.CheckConnection(31391);
			this.fontGlyphNames[83] = PackageProvider.CheckConnection(31394);
			this.fontGlyphNames[84] = PackageProvider.CheckConnection(31397);
			this.fontGlyphNames[85] = PackageProvider.CheckConnection(31400);
			this.fontGlyphNames[86] = PackageProvider.CheckConnection(163);
			this.fontGlyphNames[87] = PackageProvider.CheckConnection(31403);
			this.fontGlyphNames[88] = PackageProvider.CheckConnection(31406);
			this.fontGlyphNames[89] = PackageProvider.CheckConnection(31409);
			this.fontGlyphNames[90] = PackageProvider.CheckConnection(31412);
			this.fontGlyphNames[91] = PackageProvider.CheckConnection(31415);
			this.fontGlyphNames[92] = PackageProvider.CheckConnection(31438);
			this.fontGlyphNames[93] = PackageProvider.CheckConnection(31457);
			this.fontGlyphNames[94] = PackageProvider.CheckConnection(31482);
			this.fontGlyphNames[95] = PackageProvider.CheckConnection(31505);
			this.fontGlyphNames[96] = PackageProvider.CheckConnection(31526);
			this.fontGlyphNames[97] = PackageProvider.CheckConnection(31545);
			this.fontGlyphNames[98] = PackageProvider.CheckConnection(31548);
			this.fontGlyphNames[99] = PackageProvider.CheckConnection(31551);
			this.fontGlyphNames[100] = PackageProvider.CheckConnection(31554);
			this.fontGlyphNames[101] = PackageProvider.CheckConnection(31557);
			this.fontGlyphNames[102] = PackageProvider.CheckConnection(31560);
			this.fontGlyphNames[103] = PackageProvider.CheckConnection(31563);
			this.fontGlyphNames[104] = PackageProvider.CheckConnection(31566);
			this.fontGlyphNames[105] = PackageProvider.CheckConnection(31569);
			this.fontGlyphNames[106] = PackageProvider.CheckConnection(31572);
			this.fontGlyphNames[107] = PackageProvider.CheckConnection(31575);
			this.fontGlyphNames[108] = PackageProvider.CheckConnection(31578);
			this.fontGlyphNames[109] = PackageProvider.CheckConnection(31581);
			this.fontGlyphNames[110] = PackageProvider.CheckConnection(31584);
			this.fontGlyphNames[111] = PackageProvider.CheckConnection(31587);
			this.fontGlyphNames[112] = PackageProvider.CheckConnection(31590);
			this.fontGlyphNames[113] = PackageProvider.CheckConnection(31593);
			this.fontGlyphNames[114] = PackageProvider.CheckConnection(31596);
			this.fontGlyphNames[115] = PackageProvider.CheckConnection(31599);
			this.fontGlyphNames[116] = PackageProvider.CheckConnection(31602);
			this.fontGlyphNames[117] = PackageProvider.CheckConnection(31605);
			this.fontGlyphNames[118] = PackageProvider.CheckConnection(31608);
			this.fontGlyphNames[119] = PackageProvider.CheckConnection(31611);
			this.fontGlyphNames[120] = PackageProvider.CheckConnection(31614);
			this.fontGlyphNames[121] = PackageProvider.CheckConnection(31617);
			this.fontGlyphNames[122] = PackageProvider.CheckConnection(31620);
			this.fontGlyphNames[123] = PackageProvider.CheckConnection(31623);
			this.fontGlyphNames[124] = PackageProvider.CheckConnection(31642);
			this.fontGlyphNames[125] = PackageProvider.CheckConnection(31649);
			this.fontGlyphNames[126] = PackageProvider.CheckConnection(31670);
			this.fontGlyphNames[161] = PackageProvider.CheckConnection(31691);
			this.fontGlyphNames[162] = PackageProvider.CheckConnection(31712);
			this.fontGlyphNames[163] = PackageProvider.CheckConnection(31721);
			this.fontGlyphNames[164] = PackageProvider.CheckConnection(31738);
			this.fontGlyphNames[165] = PackageProvider.CheckConnection(31755);
			this.fontGlyphNames[166] = PackageProvider.CheckConnection(31762);
			this.fontGlyphNames[167] = PackageProvider.CheckConnection(31775);
			this.fontGlyphNames[168] = PackageProvider.CheckConnection(44713);
			this.fontGlyphNames[169] = PackageProvider.CheckConnection(31807);
			this.fontGlyphNames[170] = PackageProvider.CheckConnection(31830);
			this.fontGlyphNames[171] = PackageProvider.CheckConnection(31855);
			this.fontGlyphNames[172] = PackageProvider.CheckConnection(31882);
			this.fontGlyphNames[173] = PackageProvider.CheckConnection(31909);
			this.fontGlyphNames[174] = PackageProvider.CheckConnection(31938);
			this.fontGlyphNames[175] = PackageProvider.CheckConnection(31943);
			this.fontGlyphNames[177] = PackageProvider.CheckConnection(31948);
			this.fontGlyphNames[178] = PackageProvider.CheckConnection(31961);
			this.fontGlyphNames[179] = PackageProvider.CheckConnection(31974);
			this.fontGlyphNames[180] = PackageProvider.CheckConnection(31993);
			this.fontGlyphNames[182] = PackageProvider.CheckConnection(32022);
			this.fontGlyphNames[183] = PackageProvider.CheckConnection(32041);
			this.fontGlyphNames[184] = PackageProvider.CheckConnection(32054);
			this.fontGlyphNames[185] = PackageProvider.CheckConnection(32083);
			this.fontGlyphNames[186] = PackageProvider.CheckConnection(32108);
			this.fontGlyphNames[187] = PackageProvider.CheckConnection(32135);
			this.fontGlyphNames[188] = PackageProvider.CheckConnection(32164);
			this.fontGlyphNames[189] = PackageProvider.CheckConnection(32181);
			this.fontGlyphNames[191] = PackageProvider.CheckConnection(32204);
			this.fontGlyphNames[193] = PackageProvider.CheckConnection(32229);
			this.fontGlyphNames[194] = PackageProvider.CheckConnection(32240);
			this.fontGlyphNames[195] = PackageProvider.CheckConnection(32251);
			this.fontGlyphNames[196] = PackageProvider.CheckConnection(32272);
			this.fontGlyphNames[197] = PackageProvider.CheckConnection(32283);
			this.fontGlyphNames[198] = PackageProvider.CheckConnection(32296);
			this.fontGlyphNames[199] = PackageProvider.CheckConnection(32307);
			this.fontGlyphNames[200] = PackageProvider.CheckConnection(32326);
			this.fontGlyphNames[202] = PackageProvider.CheckConnection(32343);
			this.fontGlyphNames[203] = PackageProvider.CheckConnection(32352);
			this.fontGlyphNames[205] = PackageProvider.CheckConnection(32367);
			this.fontGlyphNames[206] = PackageProvider.CheckConnection(32392);
			this.fontGlyphNames[207] = PackageProvider.CheckConnection(32405);
			this.fontGlyphNames[208] = PackageProvider.CheckConnection(32416);
			this.fontGlyphNames[225] = PackageProvider.CheckConnection(32429);
			this.fontGlyphNames[227] = PackageProvider.CheckConnection(32434);
			this.fontGlyphNames[232] = PackageProvider.CheckConnection(32457);
			this.fontGlyphNames[233] = PackageProvider.CheckConnection(32470);
			this.fontGlyphNames[234] = PackageProvider.CheckConnection(32483);
			this.fontGlyphNames[235] = PackageProvider.CheckConnection(32488);
			this.fontGlyphNames[241] = PackageProvider.CheckConnection(32513);
			this.fontGlyphNames[245] = PackageProvider.CheckConnection(32518);
			this.fontGlyphNames[248] = PackageProvider.CheckConnection(32535);
			this.fontGlyphNames[249] = PackageProvider.CheckConnection(32548);
			this.fontGlyphNames[250] = PackageProvider.CheckConnection(32561);
			this.fontGlyphNames[251] = PackageProvider.CheckConnection(32566);
		}

		/// <summary>
		/// Identity mapping: the character code is used directly as the glyph code.
		/// </summary>
		internal override int CheckPane(int code)
		{
			return code;
		}

		protected override GlyphDefinition DisableSolution(int glyphCode, double size, ExtensibleGraphicPath path)
		{
			// A new DeviceResolver is built over this parser on every call; only the glyph code
			// and the path go to SearchTreeNode.
			DeviceResolver engine = new DeviceResolver(this);
			return engine.SearchTreeNode(glyphCode, path);
		}

		/// <summary>
		/// Returns the character code of the specified glyph name, or 0 when the name is not found.
		/// </summary>
		internal override int AllocateLine(string glyphName)
		{
			int code = 0;
			// Linear scan of the inherited namePosition table. The first match wins, so a
			// duplicated name returns its lowest code, and an absent name also returns 0, the same
			// result as a match at code 0.
			for (int i = 0; i < namePosition.Length; i++)
			{
				if (namePosition[i] == glyphName)
				{
					code = i;
					break;
				}
			}
			return code;
		}

		/// <summary>
		/// Returns the glyph program for the specified character code using the current glyph names.
		/// </summary>
		internal byte[] DisableBookmark(int code)
		{
			byte[] glyphProgram = null;
			// Codes outside 0 to 255 and null names give null; a name with no program also gives
			// null, since TryGetValue sets the out value to null on a miss.
			if (code >= 0 && code < 256)
			{
				// Names come from the inherited namePosition table, whereas OrderPackage uses
				// fontGlyphNames.
				string glyphName = namePosition[code];
				if (glyphName != null)
				{
					charStrings.TryGetValue(glyphName, out glyphProgram);
				}
			}
			return glyphProgram;
		}

		/// <summary>
		/// Returns the glyph program for the specified character code using the font glyph names.
		/// </summary>
		internal byte[] OrderPackage(int code)
		{
			byte[] glyphProgram = null;
			if (code >= 0 && code < 256)
			{
				// Same bounds and null rules as DisableBookmark, but the names come from
				// fontGlyphNames as patched by ExtractTextFile.
				string glyphName = fontGlyphNames[code];
				if (glyphName != null)
				{
					charStrings.TryGetValue(glyphName, out glyphProgram);
				}
			}
			return glyphProgram;
		}

		/// <summary>
		/// Returns the subroutine with the specified index.
		/// </summary>
		internal byte[] CopyEditor(int index)
		{
			byte[] subroutine = null;
			// Returns null for any index that ReadSubroutine never stored.
			subroutines.TryGetValue(index, out subroutine);
			return subroutine;
		}

		/// <summary>
		/// Reads the font program from the specified stream.
		/// </summary>
		internal void DeletePackage(Stream stream)
		{
			// Clear text is capped at 16384 bytes; ReadClearText stops at the marker or when this
			// buffer is full.
			byte[] clearText = new byte[16384];
			int clearTextLength = ReadClearText(stream, clearText);
			// The encrypted part is read into a fixed 256000-byte buffer; stream bytes beyond that
			// are not read.
			byte[] encryptedData = new byte[256000];
			int encryptedLength = ReadEncryptedData(stream, encryptedData);
			int offset = 0;
			// A leading 128 followed by 1 or 2 is treated as a six-byte segment header (marker
			// byte, type byte and four length bytes), so decryption starts after it.
			if (encryptedData[0] == 128)
			{
				if (encryptedData[1] == 1 || encryptedData[1] == 2)
				{
					offset = 6;
				}
			}
			// Drops the first four plaintext bytes while still advancing the register over them.
			// For example, 1000 bytes read after a six-byte header give 994 ciphertext bytes and a
			// 990-byte result.
			encryptedData = Decrypt(encryptedData, offset, encryptedLength, EexecKey, 4);
			encryptedLength = encryptedData.Length;
			// ExtractTextFile needs only the clear text. ReadLenIV must run before ReadSubroutines
			// and ReadCharStrings, because both drop lenIV leading bytes when they decrypt.
			ExtractTextFile(clearText, clearTextLength);
			ReadLenIV(encryptedData, encryptedLength);
			ReadSubroutines(encryptedData, encryptedLength);
			ReadCharStrings(encryptedData, encryptedLength);
			// FindStream gets the number of distinct glyph names stored, not the count the font
			// declared.
			FindStream = charStrings.Count;
			if (object.ReferenceEquals(fontMatrix, null))
			{
				optionsHeader = 1000;
			}
			else
			{
				// Units per em derived from the matrix scale and rounded: an M11 of 0.001 gives
				// 1/0.001 + 0.5 = 1000.5, which is stored as 1000.
				optionsHeader = (ushort)(1d / fontMatrix.M11 + 0.5);
			}
			// Each call installs one encoding record with platform 3 and encoding 1, and keeps
			// that same object in dataCache.
			encodingRecords = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = PdfFontEncoding.Unicode;
			encodingRecords[0] = encodingRecord;
			dataCache = encodingRecord;
		}

		/// <summary>
		/// Reads the clear text part of the font program up to the end of the encryption marker.
		/// </summary>
		private int ReadClearText(Stream stream, byte[] buffer)
		{
			int position = 0;
			// Reads one byte at a time so the stream stops just after the marker, where
			// ReadEncryptedData carries on. At end of stream, ReadByte's -1 is stored as 255 and
			// the loop goes on until the buffer is full.
			while (position < buffer.Length)
			{
				buffer[position] = (byte)stream.ReadByte();
				// The backward comparison runs only when the byte just read is 'c'. It then checks
				// the bytes read so far, newest first, against marker characters 4 down to 0.
				if (buffer[position] == 'c')
				{
					string marker = PackageProvider.CheckConnection(44732);
					int markerIndex = 4;
					int bufferIndex = position;
					bool markerFound = true;
					while (bufferIndex >= 0 && markerIndex >= 0)
					{
						if (buffer[bufferIndex] != marker[markerIndex])
						{
							markerFound = false;
							break;
						}
						bufferIndex--;
						markerIndex--;
					}
					// Rejects a comparison cut short by the start of the buffer while marker
					// characters at index 1 or higher are still unchecked.
					if (markerIndex > 0)
					{
						markerFound = false;
					}
					if (markerFound)
					{
						break;
					}
				}
				position++;
			}
			// The returned length is the index of the byte that completed the match, so that byte
			// is not counted in the clear text.
			return position;
		}

		/// <summary>
		/// Reads the encrypted part of the font program.
		/// </summary>
		private int ReadEncryptedData(Stream stream, byte[] buffer)
		{
			int value = stream.ReadByte();
			// Only spaces, CR and LF are skipped between the marker and the encrypted bytes.
			while (value == ' ' || value == '\n' || value == '\r')
			{
				value = stream.ReadByte();
			}
			// ReadByte already consumed the first non-separator byte, so the position steps back
			// one to include it; this needs a seekable stream.
			stream.Position = stream.Position - 1;
			int remaining = (int)(stream.Length - stream.Position);
			// One Read call is made. The count it returns, not the remaining length, becomes the
			// encrypted length used by DeletePackage.
			return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
		}

		/// <summary>
		/// Decrypts a block of data and drops the leading random bytes.
		/// </summary>
		private byte[] Decrypt(byte[] data, int offset, int length, int key, int skipCount)
		{
			byte[] result = null;
			// Clamps length so that offset plus length never passes the end of data, with a floor
			// of 0. For example, 100 bytes of data, offset 6 and length 200 give a length of 94.
			length = Math.Max(0, Math.Min(length, data.Length - offset));
			// A negative skipCount means a plain copy with no decryption at all.
			if (skipCount >= 0)
			{
				// The output is shorter by skipCount; with length 3 and skipCount 4 it is empty.
				result = new byte[Math.Max(length - skipCount, 0)];
				int multiplier = 52845;
				int increment = 22719;
				// The register is a long and is never masked. Only bits 8 to 15 reach the output,
				// and higher bits never affect lower ones under addition and multiplication, so
				// the low 16 bits behave exactly as in 16-bit arithmetic.
				long register = key;
				for (int i = offset; i < offset + length; i++)
				{
					if (i - offset >= skipCount)
					{
						// Each kept plaintext byte is the ciphertext byte XOR bits 8 to 15 of the
						// register.
						result[i - offset - skipCount] = (byte)(data[i] ^ (register >> 8));
					}
					// The register advances on the ciphertext byte, not the plaintext, so the
					// skipped leading bytes still shape the key stream for every later byte.
					register = (data[i] + register) * multiplier + increment;
				}
			}
			else
			{
				result = new byte[length];
				Buffer.BlockCopy(data, offset, result, 0, length);
			}
			return result;
		}

		/// <summary>
		/// Searches the data for the specified text and returns its position, or -1 when it is not found.
		/// </summary>
		private int FindPattern(byte[] data, int start, int length, string pattern)
		{
			// Bad-character table: any byte value that does not occur in the pattern shifts the
			// window by the full pattern length.
			for (int i = 0; i < 256; i++)
			{
				skipTable[i] = pattern.Length;
			}
			// Each pattern character's shift is its distance from the pattern end; later
			// occurrences overwrite earlier ones, so the last character gets 0.
			for (int i = 1; i <= pattern.Length; i++)
			{
				skipTable[pattern[i - 1]] = pattern.Length - i;
			}
			int patternLength = pattern.Length;
			int dataLength = data.Length;
			// dataIndex is one past the data byte being compared, and it starts aligned so the
			// pattern's last character is compared first.
			int dataIndex = patternLength;
			int patternIndex = dataIndex;
			do
			{
				// Comparison runs right to left; each matching byte moves both indexes one step
				// back.
				if (data[dataIndex - 1] == pattern[patternIndex - 1])
				{
					dataIndex--;
					patternIndex--;
				}
				else
				{
					// On a mismatch the window moves right by the larger of the matched-suffix
					// shift and the table shift for the mismatched data byte, and comparison
					// restarts from the pattern end.
					int shift = patternLength - patternIndex + 1;
					if (shift > skipTable[data[dataIndex - 1]])
					{
						dataIndex += shift;
					}
					else
					{
						dataIndex += skipTable[data[dataIndex - 1]];
					}
					patternIndex = patternLength;
				}
			}
			while (patternIndex >= 1 && dataIndex <= dataLength);
			// When patternIndex reaches 0, dataIndex has walked back to the match start. For
			// example, "ab" in "xab": 'a' against 'b' fails, the shift is max(1, 1), so dataIndex
			// becomes 3; then 'b' and 'a' match, and dataIndex ends at 1. A window that runs off
			// the end gives -1.
			if (dataIndex >= dataLength)
			{
				return -1;
			}
			return dataIndex;
		}

		/// <summary>
		/// Reads the next white space separated token and returns the position after it.
		/// </summary>
		private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
		{
			int count = 0;
			// Only space, CR and LF separate tokens; tabs and bracket characters stay part of the
			// token.
			while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'))
			{
				position++;
			}
			while (position < length && data[position] != ' ' && data[position] != '\r' && data[position] != '\n')
			{
				// Bytes beyond the buffer length are left out of the token, but position still
				// moves past the whole token.
				if (count < token.Length)
				{
					token[count] = data[position];
					count++;
				}
				position++;
			}
			// tokenLength is 0 only when the end was reached before any non-separator byte.
			tokenLength = count;
			return position;
		}

		/// <summary>
		/// Reads the next token as a decimal integer and returns the position after it.
		/// </summary>
		private int ReadInteger(byte[] data, int position, int length, byte[] token, out int value)
		{
			int count = 0;
			while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'))
			{
				position++;
			}
			while (position < length && data[position] != ' ' && data[position] != '\r' && data[position] != '\n')
			{
				if (count < token.Length)
				{
					token[count] = data[position];
					count++;
				}
				position++;
			}
			// Digits are converted right to left with growing place values: "123" gives 3*1 + 2*10
			// + 1*100 = 123. There is no sign or digit check, since every byte adds its offset
			// from '0', and an empty token gives 0.
			value = 0;
			count--;
			int multiplier = 1;
			while (count >= 0)
			{
				value = value + (token[count] - '0') * multiplier;
				multiplier *= 10;
				count--;
			}
			return position;
		}

		/// <summary>
		/// Reads an array of numbers delimited by the specified characters.
		/// </summary>
		private double[] ReadNumberArray(byte[] data, int position, int length, char openChar, char closeChar)
		{
			List<double> values = new List<double>();
			int tokenLength = 0;
			double value = 0d;
			bool arrayClosed = false;
			while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'))
			{
				position++;
			}
			if (position < length)
			{
				// Consumes an opening openChar or '{', and a '{' switches the expected close to
				// '}'. Without either, reading starts at the first number.
				if (data[position] == openChar || data[position] == '{')
				{
					closeChar = data[position] == '{' ? '}' : closeChar;
					position++;
				}
				do
				{
					position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
					// A token that ends exactly at the data end is not parsed, which also ends the
					// array.
					if (tokenLength == 0 || position >= length)
					{
						break;
					}
					// A trailing close character is stripped and ends the loop after this value; a
					// token made only of the close character ends it with no value added. For
					// example, "[0.001 0 0 0.001 0 0]" yields six values, the last taken from
					// "0]".
					if (tokenBuffer[tokenLength - 1] == closeChar)
					{
						tokenLength--;
						if (tokenLength == 0)
						{
							break;
						}
						arrayClosed = true;
					}
					// Parsed with the invariant culture; a token that fails to parse still adds 0,
					// because TryParse sets the out value to 0.
					double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					values.Add(value);
				}
				while (!arrayClosed);
			}
			return values.ToArray();
		}

		/// <summary>
		/// Checks whether the token equals the specified text.
		/// </summary>
		private bool TokenEquals(byte[] token, int tokenLength, string text)
		{
			if (tokenLength != text.Length)
			{
				return false;
			}
			for (int i = 0; i < tokenLength; i++)
			{
				// Each byte is compared with the character's code, so characters at 256 or above
				// can never match.
				if (token[i] != text[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the font matrix, the bounding box and the encoding from the clear text part.
		/// </summary>
		private void ExtractTextFile(byte[] data, int length)
		{
			int tokenLength = 0;
			int position = 0;
			// Each search starts from the beginning of the clear text, so the order of the three
			// entries in the font does not matter.
			int index = FindPattern(data, 0, length, PackageProvider.CheckConnection(44743));
			if (index != -1)
			{
				double[] matrix = ReadNumberArray(data, index + PackageProvider.CheckConnection(44743).Length, length, '[', ']');
				// A matrix with fewer than six numbers leaves the constructor's default matrix in
				// place.
				if (matrix.Length >= 6)
				{
					fontMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}
			index = FindPattern(data, 0, length, PackageProvider.CheckConnection(44766));
			if (index != -1)
			{
				double[] box = ReadNumberArray(data, index + PackageProvider.CheckConnection(44766).Length, length, '[', ']');
				// rootId is set only when at least four numbers were read.
				if (box.Length >= 4)
				{
					rootId = new BoundingBox(box[0], box[1], box[2], box[3]);
				}
			}
			index = FindPattern(data, 0, length, PackageProvider.CheckConnection(44785));
			if (index != -1)
			{
				// The first token after the encoding entry decides its form: either the
				// standard-encoding keyword or an array size.
				position = ReadToken(data, index + PackageProvider.CheckConnection(44785).Length, length, tokenBuffer, out tokenLength);
				int state = -1;
				int code = 0;
				// With the keyword, the default name tables are kept as they are.
				isStandardEncoding = TokenEquals(tokenBuffer, tokenLength, PackageProvider.CheckConnection(44804));
				if (!isStandardEncoding)
				{
					string glyphName;
					int encodingSize = 0;
					// A size that fails to parse, or is 0 or less, skips the per-code entries
					// entirely.
					int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out encodingSize);
					if (encodingSize > 0)
					{
						// State machine: the entry keyword sets state 1, then an integer token
						// records the code and sets state 2, and the next token is the glyph name,
						// after which state returns to -1.
						while (true)
						{
							position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
							if (tokenLength == 0 || position >= length)
							{
								break;
							}
							if (TokenEquals(tokenBuffer, tokenLength, PackageProvider.CheckConnection(44837)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								// A token that is not an integer leaves state at 1, so the search
								// for the code goes on with the next token.
								if (int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								glyphName = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
								if (code >= 0 && code < encodingGlyphNames.Length && code < fontGlyphNames.Length)
								{
									// The name's first character is dropped, matching the '/'
									// removal in ReadCharString. Both tables get the same name,
									// and codes outside 0 to 255 are ignored.
									encodingGlyphNames[code] = glyphName.Substring(1);
									fontGlyphNames[code] = glyphName.Substring(1);
								}
								state = -1;
							}
							else if (TokenEquals(tokenBuffer, tokenLength, PackageProvider.CheckConnection(44844)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the number of leading random bytes in the glyph programs.
		/// </summary>
		private void ReadLenIV(byte[] data, int length)
		{
			int position = FindPattern(data, 0, length, PackageProvider.CheckConnection(44861));
			if (position == -1)
			{
				return;
			}
			// Skips six bytes from the match start before reading the value token.
			position += 6;
			int tokenLength = 0;
			ReadToken(data, position, length, tokenBuffer, out tokenLength);
			if (tokenLength > 0)
			{
				// If the token does not parse, TryParse writes 0 into lenIV and the default of 4
				// is lost; if the entry is absent, the default stays.
				int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
			}
		}

		/// <summary>
		/// Reads the subroutines of the font program.
		/// </summary>
		private void ReadSubroutines(byte[] data, int length)
		{
			int position = FindPattern(data, 0, length, PackageProvider.CheckConnection(44874));
			if (position == -1)
			{
				return;
			}
			// Skips six bytes from the match start, then reads the number of subroutines.
			position += 6;
			int subroutineCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out subroutineCount);
			int tokenLength = 0;
			bool entryFound = false;
			// Scans forward token by token to the first entry keyword, or stops at the end of
			// data.
			do
			{
				position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
				if (tokenLength == 0 || position >= length)
				{
					break;
				}
				entryFound = TokenEquals(tokenBuffer, tokenLength, PackageProvider.CheckConnection(44837));
			}
			while (!entryFound);
			if (entryFound)
			{
				// Steps back three bytes from the end of that keyword so ReadSubroutine, which
				// starts by reading the keyword, sees it again.
				position -= 3;
				// Exactly subroutineCount entries are attempted. One that fails leaves position
				// where it stopped, and the next attempt carries on from there.
				for (int i = 0; i < subroutineCount; i++)
				{
					ReadSubroutine(data, length, ref position);
				}
			}
		}

		/// <summary>
		/// Reads a single subroutine starting at the specified position.
		/// </summary>
		private void ReadSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength = 0;
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			if (tokenLength == 0 || position >= length)
			{
				return;
			}
			// Entries must begin with the same keyword that ReadSubroutines searched for; any
			// other token ends this entry.
			if (!TokenEquals(tokenBuffer, tokenLength, PackageProvider.CheckConnection(44837)))
			{
				return;
			}
			int subroutineIndex = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out subroutineIndex);
			// A negative index returns without reading the size.
			if (subroutineIndex >= 0)
			{
				int subroutineSize = 0;
				position = ReadInteger(data, position, length, tokenBuffer, out subroutineSize);
				if (subroutineSize > 0)
				{
					// Skips the token between the size and the binary data, then the single
					// separator byte after it, where the binary data begins.
					position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
					position = position + 1;
					// The check is written as a subtraction so position plus size cannot overflow.
					// For example, length 1000, position 990 and size 20 fail, since 20 > 10.
					if (position > length || subroutineSize > length - position)
					{
						return;
					}
					// Each subroutine is decrypted on its own with the charstring key, dropping
					// lenIV leading bytes.
					byte[] subroutine = Decrypt(data, position, subroutineSize, CharStringKey, lenIV);
					subroutines[subroutineIndex] = subroutine;
					position = position + subroutineSize;
					// Skips the rest of the entry's line so the next entry keyword is read from
					// the following line.
					while (position < length && data[position] != '\n' && data[position] != '\r')
					{
						position = position + 1;
					}
				}
			}
		}

		/// <summary>
		/// Reads the glyph programs of the font.
		/// </summary>
		private void ReadCharStrings(byte[] data, int length)
		{
			int position = FindPattern(data, 0, length, PackageProvider.CheckConnection(44887));
			if (position == -1)
			{
				return;
			}
			// Skips twelve bytes from the match start, reads the glyph count, then moves to the
			// first '/' that starts a glyph name.
			position += 12;
			int glyphCount = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out glyphCount);
			while (position < length && data[position] != '/')
			{
				position++;
			}
			// If an entry fails the '/' check, position is not moved, so every remaining iteration
			// also returns at once.
			for (int i = 0; i < glyphCount; i++)
			{
				ReadCharString(data, length, ref position);
			}
		}

		/// <summary>
		/// Reads a single named glyph program starting at the specified position.
		/// </summary>
		private void ReadCharString(byte[] data, int length, ref int position)
		{
			// Bounds are checked against data.Length here, while later reads are limited by
			// length.
			if (position >= data.Length || data[position] != '/')
			{
				return;
			}
			int tokenLength = 0;
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			string glyphName = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
			// The leading '/' is dropped, so keys are bare names to match the entries in the name
			// tables.
			glyphName = glyphName.Substring(1);
			int glyphSize = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out glyphSize);
			// Skips the token after the size; the +1 then skips the one separator byte before the
			// binary data.
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			position = position + 1;
			// Negative sizes and programs that would run past length are skipped without storing
			// anything.
			if (glyphSize < 0 || position > length || glyphSize > length - position)
			{
				return;
			}
			byte[] glyphProgram = Decrypt(data, position, glyphSize, CharStringKey, lenIV);
			// If two entries share a glyph name, the later one replaces the earlier one.
			charStrings[glyphName] = glyphProgram;
			position = position + glyphSize;
			// Reads the token after the binary data, then skips separators so position lands on
			// the next name's '/'.
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			while (position < length && (data[position] == ' ' || data[position] == '\r' || data[position] == '\n'))
			{
				position = position + 1;
			}
		}

		#endregion
	}
}
