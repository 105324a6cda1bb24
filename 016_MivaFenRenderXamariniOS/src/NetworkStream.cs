/*
 * Parses a font program whose text part is followed by an encrypted binary part, and keeps its
 * code-to-name tables, numbered subroutines and per-name charstrings. The constructor fills both
 * 256-entry name tables with defaults. UpdateReference then reads the text part up to a marker,
 * decrypts the rest, and fills the shared maps: matrix, bounding box and encoding from the text
 * part, then lenIV, subroutines and charstrings from the decrypted part. Lookups go from a code to
 * a name through glyphNames or the inherited nodeDisposed, then from the name to bytes through
 * charStrings. All token readers share one scratch buffer and advance a single cursor, so each
 * parse step must resume exactly where the previous one stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Per-font parser state; one instance is built per font program, and its tables are only
	/// complete after UpdateReference has run.
	/// </summary>
	internal class NetworkStream : RegistryCollection
	{
		#region Fields

		/// <summary>
		/// Code-to-name table used by DisposeServer, 256 entries. IdentifyFirstList overwrites it
		/// together with encodingNames, so the two stay identical.
		/// </summary>
		private string[] glyphNames;
		/// <summary>
		/// Code-to-name table exposed through ReplaceCondition; the same values as glyphNames, but
		/// kept in a separate array.
		/// </summary>
		private string[] encodingNames;
		/// <summary>
		/// Decrypted subroutine bytes keyed by the index given in the font; a repeated index keeps
		/// the last one read.
		/// </summary>
		private Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Decrypted charstring bytes keyed by glyph name without its leading slash; a repeated
		/// name keeps the last one read.
		/// </summary>
		private Dictionary<string, byte[]> charStrings;
		private PdfMatrix fontMatrix = new PdfMatrix();
		/// <summary>
		/// Scratch space shared by GetKeyBegin, GetValueBegin and GetValues; every call overwrites
		/// it, so a token must be used before the next read. A token longer than 1024 bytes throws.
		/// </summary>
		private byte[] tokenBuffer;
		/// <summary>
		/// Number of leading decrypted bytes dropped from each subroutine and charstring. It starts
		/// at 4 and can be replaced by GetMaximumLength; a negative value makes GetDataBegin copy
		/// the bytes without decrypting them.
		/// </summary>
		private int lenIV;
		private bool usesBuiltInEncoding;
		/// <summary>
		/// Bad-character shift table for IndexOf, rebuilt on every search and indexed by byte
		/// value.
		/// </summary>
		private int[] skipTable;
		private OtfEncodingRecordTable[] encodingRecordTables;

		#endregion

		#region Constructor

		internal NetworkStream()
		{
			// Token buffer and skip table are allocated once and reused across every parse step.
			this.tokenBuffer = new byte[1024];
			this.skipTable = new int[256];
			// Default used when the font does not set its own value through the key that
			// GetMaximumLength searches for.
			this.lenIV = 4;

			this.subroutines = new Dictionary<int, byte[]>();
			this.charStrings = new Dictionary<string, byte[]>();

			outputID = TextFileAttribute.keywordsInstance;

			// Both tables are filled here, before any parsing, so codes that the font's own
			// encoding does not cover keep these defaults.
			MapNameToEncoding();
			MapCharCodesToGids();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Becomes true only when IdentifyFirstList found the ShowForm(44804) token after the
		/// encoding key; in that case the default tables from the constructor are left unchanged.
		/// </summary>
		internal bool Test
		{
			get { return usesBuiltInEncoding; }
		}

		/// <summary>
		/// Returns the live encodingNames array, so changes made later by IdentifyFirstList are
		/// visible through any reference obtained earlier.
		/// </summary>
		internal override string[] ReplaceCondition
		{
			get { return encodingNames; }
		}

		internal override OtfEncodingRecordTable[] OpenProcess
		{
			get { return encodingRecordTables; }
		}
		#endregion

		/// <summary>
		/// Tells whether a stream starts like this kind of font by looking for either of two marker
		/// strings within its first 24 bytes. Reading advances the stream, so the caller must reset
		/// its position before parsing.
		/// </summary>
		internal static bool PublishAddin(Stream stream)
		{
			byte[] bytes = new byte[24];
			int count = stream.Read(bytes, 0, bytes.Length);

			// All 24 bytes are decoded even when Read returned fewer, so the positions that were
			// not filled stay zero and cannot match a marker.
			string content = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

			return content.IndexOf(XmlFileSet.ShowForm(44663)) != -1
			|| content.IndexOf(XmlFileSet.ShowForm(44684)) != -1;
		}

		/// <summary>
		/// Fills encodingNames with the ShowForm(30907) entry for every code, then sets the codes
		/// listed below. Codes 0–31, 127–160 and the other unlisted codes keep the default entry.
		/// </summary>
		private void MapNameToEncoding()
		{
			encodingNames = new string[256];

			for (int i = 0; i < encodingNames.Length; i++)
			{
				encodingNames[i] = XmlFileSet.ShowForm(30907);
			}

			encodingNames[32] = XmlFileSet.ShowForm(30922);
			encodingNames[33] = XmlFileSet.ShowForm(30933);
			encodingNames[34] = XmlFileSet.ShowForm(30946);
			encodingNames[35] = XmlFileSet.ShowForm(30963);
			encodingNames[36] = XmlFileSet.ShowForm(30984);
			encodingNames[37] = XmlFileSet.ShowForm(30997);
			encodingNames[38] = XmlFileSet.ShowForm(31012);
			encodingNames[39] = XmlFileSet.ShowForm(31031);
			encodingNames[40] = XmlFileSet.ShowForm(31052);
			encodingNames[41] = XmlFileSet.ShowForm(31071);
			encodingNames[42] = XmlFileSet.ShowForm(31092);
			encodingNames[43] = XmlFileSet.ShowForm(31109);
			encodingNames[44] = XmlFileSet.ShowForm(31118);
			encodingNames[45] = XmlFileSet.ShowForm(31129);
			encodingNames[46] = XmlFileSet.ShowForm(31142);
			encodingNames[47] = XmlFileSet.ShowForm(31155);
			encodingNames[48] = XmlFileSet.ShowForm(31166);
			encodingNames[49] = XmlFileSet.ShowForm(31175);
			encodingNames[50] = XmlFileSet.ShowForm(31182);
			encodingNames[51] = XmlFileSet.ShowForm(31189);
			encodingNames[52] = XmlFileSet.ShowForm(31200);
			encodingNames[53] = XmlFileSet.ShowForm(31209);
			encodingNames[54] = XmlFileSet.ShowForm(31218);
			encodingNames[55] = XmlFileSet.ShowForm(31225);
			encodingNames[56] = XmlFileSet.ShowForm(31236);
			encodingNames[57] = XmlFileSet.ShowForm(31247);
			encodingNames[58] = XmlFileSet.ShowForm(31256);
			encodingNames[59] = XmlFileSet.ShowForm(31267);
			encodingNames[60] = XmlFileSet.ShowForm(31286);
			encodingNames[61] = XmlFileSet.ShowForm(31295);
			encodingNames[62] = XmlFileSet.ShowForm(31306);
			encodingNames[63] = XmlFileSet.ShowForm(31321);
			encodingNames[64] = XmlFileSet.ShowForm(31338);
			encodingNames[65] = XmlFileSet.ShowForm(31343);
			encodingNames[66] = XmlFileSet.ShowForm(31346);
			encodingNames[67] = XmlFileSet.ShowForm(31349);
			encodingNames[68] = XmlFileSet.ShowForm(31352);
			encodingNames[69] = XmlFileSet.ShowForm(31355);
			encodingNames[70] = XmlFileSet.ShowForm(31358);
			encodingNames[71] = XmlFileSet.ShowForm(31361);
			encodingNames[72] = XmlFileSet.ShowForm(166);
			encodingNames[73] = XmlFileSet.ShowForm(31364);
			encodingNames[74] = XmlFileSet.ShowForm(31367);
			encodingNames[75] = XmlFileSet.ShowForm(31370);
			encodingNames[76] = XmlFileSet.ShowForm(31373);
			encodingNames[77] = XmlFileSet.ShowForm(31376);
			encodingNames[78] = XmlFileSet.ShowForm(31379);
			encodingNames[79] = XmlFileSet.ShowForm(31382);
			encodingNames[80] = XmlFileSet.ShowForm(31385);
			encodingNames[81] = XmlFileSet.ShowForm(31388);
			encodingNames[82] = XmlFileSet.ShowForm(31391);
			encodingNames[83] = XmlFileSet.ShowForm(31394);
			encodingNames[84] = XmlFileSet.ShowForm(31397);
			encodingNames[85] = XmlFileSet.ShowForm(31400);
			encodingNames[86] = XmlFileSet.ShowForm(163);
			encodingNames[87] = XmlFileSet.ShowForm(31403);
			encodingNames[88] = XmlFileSet.ShowForm(31406);
			encodingNames[89] = XmlFileSet.ShowForm(31409);
			encodingNames[90] = XmlFileSet.ShowForm(31412);
			encodingNames[91] = XmlFileSet.ShowForm(31415);
			encodingNames[92] = XmlFileSet.ShowForm(31438);
			encodingNames[93] = XmlFileSet.ShowForm(31457);
			encodingNames[94] = XmlFileSet.ShowForm(31482);
			encodingNames[95] = XmlFileSet.ShowForm(31505);
			encodingNames[96] = XmlFileSet.ShowForm(31526);
			encodingNames[97] = XmlFileSet.ShowForm(31545);
			encodingNames[98] = XmlFileSet.ShowForm(31548);
			encodingNames[99] = XmlFileSet.ShowForm(31551);
			encodingNames[100] = XmlFileSet.ShowForm(31554);
			encodingNames[101] = XmlFileSet.ShowForm(31557);
			encodingNames[102] = XmlFileSet.ShowForm(31560);
			encodingNames[103] = XmlFileSet.ShowForm(31563);
			encodingNames[104] = XmlFileSet.ShowForm(31566);
			encodingNames[105] = XmlFileSet.ShowForm(31569);
			encodingNames[106] = XmlFileSet.ShowForm(31572);
			encodingNames[107] = XmlFileSet.ShowForm(31575);
			encodingNames[108] = XmlFileSet.ShowForm(31578);
			encodingNames[109] = XmlFileSet.ShowForm(31581);
			encodingNames[110] = XmlFileSet.ShowForm(31584);
			encodingNames[111] = XmlFileSet.ShowForm(31587);
			encodingNames[112] = XmlFileSet.ShowForm(31590);
			encodingNames[113] = XmlFileSet.ShowForm(31593);
			encodingNames[114] = XmlFileSet.ShowForm(31596);
			encodingNames[115] = XmlFileSet.ShowForm(31599);
			encodingNames[116] = XmlFileSet.ShowForm(31602);
			encodingNames[117] = XmlFileSet.ShowForm(31605);
			encodingNames[118] = XmlFileSet.ShowForm(31608);
			encodingNames[119] = XmlFileSet.ShowForm(31611);
			encodingNames[120] = XmlFileSet.ShowForm(31614);
			encodingNames[121] = XmlFileSet.ShowForm(31617);
			encodingNames[122] = XmlFileSet.ShowForm(31620);
			encodingNames[123] = XmlFileSet.ShowForm(31623);
			encodingNames[124] = XmlFileSet.ShowForm(31642);
			encodingNames[125] = XmlFileSet.ShowForm(31649);
			encodingNames[126] = XmlFileSet.ShowForm(31670);
			encodingNames[161] = XmlFileSet.ShowForm(31691);
			encodingNames[162] = XmlFileSet.ShowForm(31712);
			encodingNames[163] = XmlFileSet.ShowForm(31721);
			encodingNames[164] = XmlFileSet.ShowForm(31738);
			encodingNames[165] = XmlFileSet.ShowForm(31755);
			encodingNames[166] = XmlFileSet.ShowForm(31762);
			encodingNames[167] = XmlFileSet.ShowForm(31775);
			encodingNames[168] = XmlFileSet.ShowForm(44713);
			encodingNames[169] = XmlFileSet.ShowForm(31807);
			encodingNames[170] = XmlFileSet.ShowForm(31830);
			encodingNames[171] = XmlFileSet.ShowForm(31855);
			encodingNames[172] = XmlFileSet.ShowForm(31882);
			encodingNames[173] = XmlFileSet.ShowForm(31909);
			encodingNames[174] = XmlFileSet.ShowForm(31938);
			encodingNames[175] = XmlFileSet.ShowForm(31943);
			encodingNames[177] = XmlFileSet.ShowForm(31948);
			encodingNames[178] = XmlFileSet.ShowForm(31961);
			encodingNames[179] = XmlFileSet.ShowForm(31974);
			encodingNames[180] = XmlFileSet.ShowForm(31993);
			encodingNames[182] = XmlFileSet.ShowForm(32022);
			encodingNames[183] = XmlFileSet.ShowForm(32041);
			encodingNames[184] = XmlFileSet.ShowForm(32054);
			encodingNames[185] = XmlFileSet.ShowForm(32083);
			encodingNames[186] = XmlFileSet.ShowForm(32108);
			encodingNames[187] = XmlFileSet.ShowForm(32135);
			encodingNames[188] = XmlFileSet.ShowForm(32164);
			encodingNames[189] = XmlFileSet.ShowForm(32181);
			encodingNames[191] = XmlFileSet.ShowForm(32204);
			encodingNames[193] = XmlFileSet.ShowForm(32229);
			encodingNames[194] = XmlFileSet.ShowForm(32240);
			encodingNames[195] = XmlFileSet.ShowForm(32251);
			encodingNames[196] = XmlFileSet.ShowForm(32272);
			encodingNames[197] = XmlFileSet.ShowForm(32283);
			encodingNames[198] = XmlFileSet.ShowForm(32296);
			encodingNames[199] = XmlFileSet.ShowForm(32307);
			encodingNames[200] = XmlFileSet.ShowForm(32326);
			encodingNames[202] = XmlFileSet.ShowForm(32343);
			encodingNames[203] = XmlFileSet.ShowForm(32352);
			encodingNames[205] = XmlFileSet.ShowForm(32367);
			encodingNames[206] = XmlFileSet.ShowForm(32392);
			encodingNames[207] = XmlFileSet.ShowForm(32405);
			encodingNames[208] = XmlFileSet.ShowForm(32416);
			encodingNames[225] = XmlFileSet.ShowForm(32429);
			encodingNames[227] = XmlFileSet.ShowForm(32434);
			encodingNames[232] = XmlFileSet.ShowForm(32457);
			encodingNames[233] = XmlFileSet.ShowForm(32470);
			encodingNames[234] = XmlFileSet.ShowForm(32483);
			encodingNames[235] = XmlFileSet.ShowForm(32488);
			encodingNames[241] = XmlFileSet.ShowForm(32513);
			encodingNames[245] = XmlFileSet.ShowForm(32518);
			encodingNames[248] = XmlFileSet.ShowForm(32535);
			encodingNames[249] = XmlFileSet.ShowForm(32548);
			encodingNames[250] = XmlFileSet.ShowForm(32561);
			encodingNames[251] = XmlFileSet.ShowForm(32566);
		}

		/// <summary>
		/// Builds the same table as MapNameToEncoding, entry for entry, in a separate array, so the
		/// two lookups can be changed independently later.
		/// </summary>
		private void MapCharCodesToGids()
		{
			glyphNames = new string[256];

			for (int i = 0; i < glyphNames.Length; i++)
			{
				glyphNames[i] = XmlFileSet.ShowForm(30907);
			}

			glyphNames[32] = XmlFileSet.ShowForm(30922);
			glyphNames[33] = XmlFileSet.ShowForm(30933);
			glyphNames[34] = XmlFileSet.ShowForm(30946);
			glyphNames[35] = XmlFileSet.ShowForm(30963);
			glyphNames[36] = XmlFileSet.ShowForm(30984);
			glyphNames[37] = XmlFileSet.ShowForm(30997);
			glyphNames[38] = XmlFileSet.ShowForm(31012);
			glyphNames[39] = XmlFileSet.ShowForm(31031);
			glyphNames[40] = XmlFileSet.ShowForm(31052);
			glyphNames[41] = XmlFileSet.ShowForm(31071);
			glyphNames[42] = XmlFileSet.ShowForm(31092);
			glyphNames[43] = XmlFileSet.ShowForm(31109);
			glyphNames[44] = XmlFileSet.ShowForm(31118);
			glyphNames[45] = XmlFileSet.ShowForm(31129);
			glyphNames[46] = XmlFileSet.ShowForm(31142);
			glyphNames[47] = XmlFileSet.ShowForm(31155);
			glyphNames[48] = XmlFileSet.ShowForm(31166);
			glyphNames[49] = XmlFileSet.ShowForm(31175);
			glyphNames[50] = XmlFileSet.ShowForm(31182);
			glyphNames[51] = XmlFileSet.ShowForm(31189);
			glyphNames[52] = XmlFileSet.ShowForm(31200);
			glyphNames[53] = XmlFileSet.ShowForm(31209);
			glyphNames[54] = XmlFileSet.ShowForm(31218);
			glyphNames[55] = XmlFileSet.ShowForm(31225);
			glyphNames[56] = XmlFileSet.ShowForm(31236);
			glyphNames[57] = XmlFileSet.ShowForm(31247);
			glyphNames[58] = XmlFileSet.ShowForm(31256);
			glyphNames[59] = XmlFileSet.ShowForm(31267);
			glyphNames[60] = XmlFileSet.ShowForm(31286);
			glyphNames[61] = XmlFileSet.ShowForm(31295);
			glyphNames[62] = XmlFileSet.ShowForm(31306);
			glyphNames[63] = XmlFileSet.ShowForm(31321);
			glyphNames[64] = XmlFileSet.ShowForm(31338);
			glyphNames[65] = XmlFileSet.ShowForm(31343);
			glyphNames[66] = XmlFileSet.ShowForm(31346);
			glyphNames[67] = XmlFileSet.ShowForm(31349);
			glyphNames[68] = XmlFileSet.ShowForm(31352);
			glyphNames[69] = XmlFileSet.ShowForm(31355);
			glyphNames[70] = XmlFileSet.ShowForm(31358);
			glyphNames[71] = XmlFileSet.ShowForm(31361);
			glyphNames[72] = XmlFileSet.ShowForm(166);
			glyphNames[73] = XmlFileSet.ShowForm(31364);
			glyphNames[74] = XmlFileSet.ShowForm(31367);
			glyphNames[75] = XmlFileSet.ShowForm(31370);
			glyphNames[76] = XmlFileSet.ShowForm(31373);
			glyphNames[77] = XmlFileSet.ShowForm(31376);
			glyphNames[78] = XmlFileSet.ShowForm(31379);
			glyphNames[79] = XmlFileSet.ShowForm(31382);
			glyphNames[80] = XmlFileSet.ShowForm(31385);
			glyphNames[81] = XmlFileSet.ShowForm(31388);
			glyphNames[82] = XmlFileSet.ShowForm(31391);
			glyphNames[83] = XmlFileSet.ShowForm(31394);
			glyphNames[84] = XmlFileSet.ShowForm(31397);
			glyphNames[85] = XmlFileSet.ShowForm(31400);
			glyphNames[86] = XmlFileSet.ShowForm(163);
			glyphNames[87] = XmlFileSet.ShowForm(31403);
			glyphNames[88] = XmlFileSet.ShowForm(31406);
			glyphNames[89] = XmlFileSet.ShowForm(31409);
			glyphNames[90] = XmlFileSet.ShowForm(31412);
			glyphNames[91] = XmlFileSet.ShowForm(31415);
			glyphNames[92] = XmlFileSet.ShowForm(31438);
			glyphNames[93] = XmlFileSet.ShowForm(31457);
			glyphNames[94] = XmlFileSet.ShowForm(31482);
			glyphNames[95] = XmlFileSet.ShowForm(31505);
			glyphNames[96] = XmlFileSet.ShowForm(31526);
			glyphNames[97] = XmlFileSet.ShowForm(31545);
			glyphNames[98] = XmlFileSet.ShowForm(31548);
			glyphNames[99] = XmlFileSet.ShowForm(31551);
			glyphNames[100] = XmlFileSet.ShowForm(31554);
			glyphNames[101] = XmlFileSet.ShowForm(31557);
			glyphNames[102] = XmlFileSet.ShowForm(31560);
			glyphNames[103] = XmlFileSet.ShowForm(31563);
			glyphNames[104] = XmlFileSet.ShowForm(31566);
			glyphNames[105] = XmlFileSet.ShowForm(31569);
			glyphNames[106] = XmlFileSet.ShowForm(31572);
			glyphNames[107] = XmlFileSet.ShowForm(31575);
			glyphNames[108] = XmlFileSet.ShowForm(31578);
			glyphNames[109] = XmlFileSet.ShowForm(31581);
			glyphNames[110] = XmlFileSet.ShowForm(31584);
			glyphNames[111] = XmlFileSet.ShowForm(31587);
			glyphNames[112] = XmlFileSet.ShowForm(31590);
			glyphNames[113] = XmlFileSet.ShowForm(31593);
			glyphNames[114] = XmlFileSet.ShowForm(31596);
			glyphNames[115] = XmlFileSet.ShowForm(31599);
			glyphNames[116] = XmlFileSet.ShowForm(31602);
			glyphNames[117] = XmlFileSet.ShowForm(31605);
			glyphNames[118] = XmlFileSet.ShowForm(31608);
			glyphNames[119] = XmlFileSet.ShowForm(31611);
			glyphNames[120] = XmlFileSet.ShowForm(31614);
			glyphNames[121] = XmlFileSet.ShowForm(31617);
			glyphNames[122] = XmlFileSet.ShowForm(31620);
			glyphNames[123] = XmlFileSet.ShowForm(31623);
			glyphNames[124] = XmlFileSet.ShowForm(31642);
			glyphNames[125] = XmlFileSet.ShowForm(31649);
			glyphNames[126] = XmlFileSet.ShowForm(31670);
			glyphNames[161] = XmlFileSet.ShowForm(31691);
			glyphNames[162] = XmlFileSet.ShowForm(31712);
			glyphNames[163] = XmlFileSet.ShowForm(31721);
			glyphNames[164] = XmlFileSet.ShowForm(31738);
			glyphNames[165] = XmlFileSet.ShowForm(31755);
			glyphNames[166] = XmlFileSet.ShowForm(31762);
			glyphNames[167] = XmlFileSet.ShowForm(31775);
			glyphNames[168] = XmlFileSet.ShowForm(44713);
			glyphNames[169] = XmlFileSet.ShowForm(31807);
			glyphNames[170] = XmlFileSet.ShowForm(31830);
			glyphNames[171] = XmlFileSet.ShowForm(31855);
			glyphNames[172] = XmlFileSet.ShowForm(31882);
			glyphNames[173] = XmlFileSet.ShowForm(31909);
			glyphNames[174] = XmlFileSet.ShowForm(31938);
			glyphNames[175] = XmlFileSet.ShowForm(31943);
			glyphNames[177] = XmlFileSet.ShowForm(31948);
			glyphNames[178] = XmlFileSet.ShowForm(31961);
			glyphNames[179] = XmlFileSet.ShowForm(31974);
			glyphNames[180] = XmlFileSet.ShowForm(31993);
			glyphNames[182] = XmlFileSet.ShowForm(32022);
			glyphNames[183] = XmlFileSet.ShowForm(32041);
			glyphNames[184] = XmlFileSet.ShowForm(32054);
			glyphNames[185] = XmlFileSet.ShowForm(32083);
			glyphNames[186] = XmlFileSet.ShowForm(32108);
			glyphNames[187] = XmlFileSet.ShowForm(32135);
			glyphNames[188] = XmlFileSet.ShowForm(32164);
			glyphNames[189] = XmlFileSet.ShowForm(32181);
			glyphNames[191] = XmlFileSet.ShowForm(32204);
			glyphNames[193] = XmlFileSet.ShowForm(32229);
			glyphNames[194] = XmlFileSet.ShowForm(32240);
			glyphNames[195] = XmlFileSet.ShowForm(32251);
			glyphNames[196] = XmlFileSet.ShowForm(32272);
			glyphNames[197] = XmlFileSet.ShowForm(32283);
			glyphNames[198] = XmlFileSet.ShowForm(32296);
			glyphNames[199] = XmlFileSet.ShowForm(32307);
			glyphNames[200] = XmlFileSet.ShowForm(32326);
			glyphNames[202] = XmlFileSet.ShowForm(32343);
			glyphNames[203] = XmlFileSet.ShowForm(32352);
			glyphNames[205] = XmlFileSet.ShowForm(32367);
			glyphNames[206] = XmlFileSet.ShowForm(32392);
			glyphNames[207] = XmlFileSet.ShowForm(32405);
			glyphNames[208] = XmlFileSet.ShowForm(32416);
			glyphNames[225] = XmlFileSet.ShowForm(32429);
			glyphNames[227] = XmlFileSet.ShowForm(32434);
			glyphNames[232] = XmlFileSet.ShowForm(32457);
			glyphNames[233] = XmlFileSet.ShowForm(32470);
			glyphNames[234] = XmlFileSet.ShowForm(32483);
			glyphNames[235] = XmlFileSet.ShowForm(32488);
			glyphNames[241] = XmlFileSet.ShowForm(32513);
			glyphNames[245] = XmlFileSet.ShowForm(32518);
			glyphNames[248] = XmlFileSet.ShowForm(32535);
			glyphNames[249] = XmlFileSet.ShowForm(32548);
			glyphNames[250] = XmlFileSet.ShowForm(32561);
			glyphNames[251] = XmlFileSet.ShowForm(32566);
		}

		/// <summary>
		/// Glyph ids are used unchanged as references here; there is no extra mapping layer.
		/// </summary>
		internal override int RebuildReference(int gid)
		{
			return gid;
		}

		/// <summary>
		/// Builds each glyph on demand by handing this parser, together with its decrypted
		/// subroutines and charstrings, to a new VectorSite.
		/// </summary>
		protected override GlyphDefinition DeployPackage(int gid, double width, ExtensibleGraphicPath targetPath)
		{
			VectorSite converter = new VectorSite(this);
			return converter.CleanDrive(gid, targetPath);
		}

		/// <summary>
		/// Linear search of the inherited nodeDisposed names. A name that is not found returns 0,
		/// which is the same result as a match at index 0.
		/// </summary>
		internal override int ConnectPane(string name)
		{
			int glyphIndex = 0;

			for (int i = 0; i < nodeDisposed.Length; i++)
			{
				if (nodeDisposed[i] == name)
				{
					glyphIndex = i;
					break;
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// Looks up a code through nodeDisposed and then charStrings. Returns null for codes of 256
		/// or more, for a null name, or for a name that has no charstring.
		/// </summary>
		internal byte[] ConnectPath(int code)
		{
			byte[] data = null;

			//Handle cases where the encoding assigns these higher
			//values outside 256 range. 
			if (code < 256)
			{
				string glyphName = nodeDisposed[code];

				if (glyphName != null)
				{
					charStrings.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Same lookup as ConnectPath, but through glyphNames, which is either the defaults or the
		/// font's own encoding.
		/// </summary>
		internal byte[] DisposeServer(int code)
		{
			byte[] data = null;

			//Handle cases where the encoding assigns these higher
			//values outside 256 range. 
			if (code < 256)
			{
				string glyphName = glyphNames[code];

				if (glyphName != null)
				{
					charStrings.TryGetValue(glyphName, out data);
				}
			}

			return data;
		}

		/// <summary>
		/// Returns null when the font defined no subroutine with that index.
		/// </summary>
		internal byte[] RebuildMemory(int index)
		{
			byte[] data = null;
			subroutines.TryGetValue(index, out data);
			return data;
		}

		/// <summary>
		/// Parsing must happen in this order. The text part is read first so the stream stops just
		/// after the marker. The encrypted rest is then decrypted. GetMaximumLength has to run
		/// before GetInitialOffset and ExtractTypeface, because both decrypt their entries using
		/// lenIV.
		/// </summary>
		internal void UpdateReference(Stream stream)
		{
			byte[] buffer = new byte[16384];
			int lengthValueIndex = GetBufferOffsetAfterDash(stream, buffer);

			byte[] buffer2 = new byte[256000];
			int length = GetInitialWindow(stream, buffer2);
			int offset = 0;
			// A first byte of 0x80 followed by 1 or 2 means the data starts with a six-byte
			// segment header, which is skipped before decryption.
			if (buffer2[0] == 0x80)
			{
				if (buffer2[1] == 1 || buffer2[1] == 2)
				{
					offset = 6;
				}
			}
			// Decrypts with the starting key 55665 and drops the first four plain bytes. The
			// length is reduced by the same four bytes so later scans stay inside the data that
			// was produced.
			buffer2 = GetDataBegin(buffer2, offset, length, 55665, 4);
			length -= 4;

			IdentifyFirstList(buffer, lengthValueIndex);
			GetMaximumLength(buffer2, length);
			GetInitialOffset(buffer2, length);
			ExtractTypeface(buffer2, length);
			QuoteAction = this.charStrings.Count;

			if (fontMatrix == null)
			{
				currentOutput = 1000;
			}
			else
			{
				// Worked example: a matrix whose M11 is 0.001 gives 1 / 0.001 + 0.5 = 1000.5,
				// which the cast truncates to 1000.
				currentOutput = (ushort)((1 / fontMatrix.M11) + 0.5);
			}

			// Exactly one encoding record is published, platform 3 and encoding 1 with WinAnsi,
			// and it is also stored as the parentContainer.
			encodingRecordTables = new OtfEncodingRecordTable[1];
			var pdfEncodingRecordTable = new OtfEncodingRecordTable();
			pdfEncodingRecordTable.PlatformID = 3;
			pdfEncodingRecordTable.EncodingID = 1;
			pdfEncodingRecordTable.Encoding = PdfFontEncoding.WinAnsiEncoding;
			encodingRecordTables[0] = pdfEncodingRecordTable;
			parentContainer = pdfEncodingRecordTable;
		}

		/// <summary>
		/// Reads the stream one byte at a time into buffer. Each time byte 99 arrives, it compares
		/// up to five trailing bytes, backwards, with the ShowForm(44732) marker. It returns the
		/// index of that final byte, so the stream is left on the byte just after the marker.
		/// </summary>
		private int GetBufferOffsetAfterDash(Stream stream, byte[] buffer)
		{
			int lengthValueIndex = 0;

			while (true)
			{
				buffer[lengthValueIndex] = (byte)stream.ReadByte();
				if (buffer[lengthValueIndex] == 99)
				{
					string marker = XmlFileSet.ShowForm(44732);
					int j = 4;
					int i = lengthValueIndex;
					bool found = true;
					for (; i >= 0 && j >= 0; i--, j--)
					{
						if (buffer[i] != marker[j])
						{
							found = false;
							break;
						}
					}
					// The match is rejected when the start of the buffer was reached before most
					// of the marker had been compared.
					if (j > 0)
					{
						found = false;
					}
					if (found)
					{
						break;
					}
				}
				lengthValueIndex++;
			}

			return lengthValueIndex;
		}

		/// <summary>
		/// Skips spaces, CR and LF, steps back one byte so the first real byte is included, then
		/// reads as much of the remainder as fits in the buffer. The step back requires a seekable
		/// stream, and a single Read may return fewer bytes than requested.
		/// </summary>
		private int GetInitialWindow(Stream stream, byte[] buffer)
		{
			int current = stream.ReadByte();
			while (current == 32 || current == 10 || current == 13)
			{
				current = stream.ReadByte();
			}
			stream.Position = stream.Position - 1;
			int remainingSpace = (int)(stream.Length - stream.Position);
			return stream.Read(buffer, 0, Math.Min(remainingSpace, buffer.Length));
		}

		/// <summary>
		/// Decrypts dataLength bytes starting at begin and drops the first `discard` plain bytes.
		/// Dropped bytes still move the key forward, so the output stays in step with the input. A
		/// negative discard means a plain copy with no decryption.
		/// </summary>
		private byte[] GetDataBegin(byte[] buffer, int begin, int dataLength, int cipher, int discard)
		{
			byte[] data = null;

			if (discard >= 0)
			{
				data = new byte[Math.Max(dataLength - discard, 0)];
				int c1 = 52845;
				int c2 = 22719;
				long key = cipher;
				for (int i = begin; i < begin + dataLength; i++)
				{
					if (i - begin >= discard)
					{
						// Only bits 8 to 15 of key are used here. The low bits of a sum or a
						// product depend only on the low bits of its operands, so key needs no
						// 16-bit mask, and wrapping of the long does not change these bits.
						data[i - begin - discard] = (byte)(buffer[i] ^ ((key >> 8)));
					}
					// The key advances using the encrypted input byte, not the decrypted output.
					// That is why decryption has to run strictly from the first byte to the last.
					key = ((byte)buffer[i] + key) * c1 + c2;
				}
			}
			else
			{
				data = new byte[dataLength];
				Buffer.BlockCopy(buffer, begin, data, 0, dataLength);
			}

			return data;
		}

		/// <summary>
		/// Boyer–Moore-style search for needle across the whole buffer array. It returns the index
		/// where the match starts, or -1. The skip table holds, for each byte, its distance from
		/// the end of needle; bytes that are not in needle get needle.Length.
		/// </summary>
		private int IndexOf(byte[] buffer, int begin, int length, string needle)
		{
			for (var i = 0; i < 0x100; i++)
			{
				skipTable[i] = needle.Length;
			}

			for (var i = 1; i <= needle.Length; i++)
				skipTable[needle[i - 1]] = needle.Length - i;

			//Boyer-Moore algorithm
			int n = needle.Length;
			int h = buffer.Length;
			var i1 = n;
			int pos = i1;
			do
			{
				// Characters are compared from right to left. After a full match, pos reaches 0
				// and i1 has stepped back to the first byte of the match.
				if (buffer[i1 - 1] == needle[pos - 1])
				{
					i1--;
					pos--;
				}
				else
				{
					// After a mismatch, the window moves by the larger of two shifts: the
					// characters already matched plus one, or the skip-table entry. pos then
					// restarts at the end of needle.
					if (n - pos + 1 > skipTable[buffer[i1 - 1]])
					{
						i1 = i1 + (n - pos + 1);
					}
					else
					{
						i1 = i1 + skipTable[buffer[i1 - 1]];
					}
					pos = n;
				}
			} while (pos >= 1 && i1 <= h);

			if (i1 >= h)
				return -1;

			return i1;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies the next run of other bytes into key. It returns
		/// the position just after that run, with its length in tokenLength; the length is 0 when
		/// the data ends first.
		/// </summary>
		private int GetKeyBegin(byte[] buffer, int begin, int length, byte[] key, out int tokenLength)
		{
			int keyLength = 0;

			while (begin < length && (buffer[begin] == 32 || buffer[begin] == 13 || buffer[begin] == 10))
			{
				begin++;
			}
			while (begin < length && !(buffer[begin] == 32 || buffer[begin] == 13 || buffer[begin] == 10))
			{
				key[keyLength] = buffer[begin];
				begin++;
				keyLength++;
			}

			tokenLength = keyLength;
			return begin;
		}

		/// <summary>
		/// Reads the next run of bytes as an unsigned decimal, working from the last digit.
		/// Example: "123" gives 3·1 + 2·10 + 1·100 = 123. The cursor ends just after the digits.
		/// </summary>
		private int GetValueBegin(byte[] buffer, int begin, int length, byte[] key, out int value)
		{
			int valueLength = 0;

			while ((buffer[begin] == 32 || buffer[begin] == 13 || buffer[begin] == 10))
			{
				if (begin >= length)
				{
					break;
				}

				begin++;
			}
			while (!(buffer[begin] == 32 || buffer[begin] == 13 || buffer[begin] == 10 || begin >= length))
			{
				key[valueLength] = buffer[begin];
				begin++;
				valueLength++;
			}

			value = 0;
			for (int i = valueLength - 1, l = 1; i >= 0; i--, l *= 10)
			{
				value += (key[i] - '0') * l;
			}

			return begin;
		}

		/// <summary>
		/// Reads numbers up to the closing bracket. Example: "[0.001 0 0 0.001 0 0]" gives six
		/// values, because the last token "0]" has its bracket stripped and ends the loop. If the
		/// block opens with '{', the block is closed by '}' instead.
		/// </summary>
		private double[] GetValues(byte[] buffer, int begin, int length, char openBracket, char closeBracket)
		{
			var values = new List<double>();
			int valueLength = 0;
			double value = 0;

			bool breakLoop = false;

			while ((buffer[begin] == 32 || buffer[begin] == 13 || buffer[begin] == 10) && begin < length)
			{
				begin++;
			}

			if (begin < length)
			{
				if (buffer[begin] == openBracket || buffer[begin] == '{')
				{
					closeBracket = buffer[begin] == '{' ? '}' : closeBracket;
					begin++;
				}
				do
				{
					begin = GetKeyBegin(buffer, begin, length, this.tokenBuffer, out valueLength);

					if (valueLength == 0 || begin >= length)
					{
						break;
					}

					if (this.tokenBuffer[valueLength - 1] == closeBracket)
					{
						valueLength--;

						// A bracket standing alone as its own token, as in "0 ]", leaves nothing
						// to parse and ends the list.
						if (valueLength == 0)
						{
							break;
						}

						breakLoop = true;
					}

					// A token that does not parse adds 0, because TryParse sets its output to 0 on
					// failure.
					double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, valueLength), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					values.Add(value);
				}
				while (!breakLoop);
			}

			return values.ToArray();
		}

		/// <summary>
		/// Compares byte by byte with the characters of needle, so only single-byte characters can
		/// match.
		/// </summary>
		private bool CompareStrings(byte[] buffer, int valueLength, string needle)
		{
			if (valueLength != needle.Length)
			{
				return false;
			}

			for (int i = 0; i < valueLength; i++)
			{
				if (buffer[i] != needle[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Scans the plain text part for three keys. The first gives the six-value font matrix. The
		/// second gives the four-value bounding box stored in lockInitialized. The third gives
		/// either the built-in marker or the font's own list of code-to-name entries.
		/// </summary>
		private void IdentifyFirstList(byte[] buffer, int length)
		{
			int tokenLength = 0;

			int start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44743));
			if (start != -1)
			{
				var values = this.GetValues(buffer, start + XmlFileSet.ShowForm(44743).Length, length, '[', ']');

				if (values.Length >= 6)
				{
					this.fontMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44766));
			if (start != -1)
			{
				var values = this.GetValues(buffer, start + XmlFileSet.ShowForm(44766).Length, length, '[', ']');

				if (values.Length >= 4)
				{
					this.lockInitialized = new BoundingBox(values[0], values[1], values[2], values[3]);
				}
			}

			start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44785));
			if (start != -1)
			{
				int end = this.GetKeyBegin(buffer, start + XmlFileSet.ShowForm(44785).Length, length, this.tokenBuffer, out tokenLength);

				int state = -1;
				int encoding = 0;
				usesBuiltInEncoding = CompareStrings(this.tokenBuffer, tokenLength, XmlFileSet.ShowForm(44804));

				if (!usesBuiltInEncoding)
				{
					int numIndices = 0;
					// The token after the encoding key is treated as an entry count. Only a
					// positive count starts reading entries; the count itself does not limit the
					// loop.
					int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out numIndices);
					if (numIndices > 0)
					{
						while (true)
						{
							end = this.GetKeyBegin(buffer, end, length, this.tokenBuffer, out tokenLength);

							if (tokenLength == 0 || end >= length)
							{
								break;
							}

							// Entries are read with a small state machine. A ShowForm(44837) token
							// moves to state 1. An integer in state 1 becomes the code and moves
							// to state 2. The next token is the name, which is stored and resets
							// the state. A ShowForm(44844) token ends the loop, but only while no
							// entry is half-read.
							if (this.CompareStrings(this.tokenBuffer, tokenLength, XmlFileSet.ShowForm(44837)))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out encoding))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

								// Codes outside 0–255 and empty names are ignored. Substring(1)
								// drops the name's leading character, for example "/A" becomes
								// "A".
								if (encoding >= 0 && encoding < encodingNames.Length && encoding < glyphNames.Length && glyphName.Length > 0)
								{
									encodingNames[encoding] = glyphName.Substring(1);
									glyphNames[encoding] = glyphName.Substring(1);
								}

								state = -1;
							}
							else if (this.CompareStrings(this.tokenBuffer, tokenLength, XmlFileSet.ShowForm(44844)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the value that follows the ShowForm(44861) key into lenIV. If that token is not a
		/// number, lenIV becomes 0, so no leading bytes are dropped.
		/// </summary>
		private void GetMaximumLength(byte[] buffer, int length)
		{
			int start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44861));

			//If the result is greater than or equal to zero, then the value exists.
			if (start == -1)
			{
				return;
			}

			// Moves the cursor six bytes past the start of the match, so it lands after the key
			// before the value token is read.
			start += 6;

			int tokenLength = 0;

			this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);
			if (tokenLength > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
			}
		}

		/// <summary>
		/// Reads how many subroutines there are, skips tokens up to the first ShowForm(44837)
		/// marker, and then reads that many entries.
		/// </summary>
		private void GetInitialOffset(byte[] buffer, int length)
		{
			int start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44874));

			//If the result is greater than or equal to zero, then the value exists.
			if (start == -1)
			{
				return;
			}

			start += 6;

			int count = 0;

			start = this.GetValueBegin(buffer, start, length, this.tokenBuffer, out count);

			var breakLoop = false;

			int tokenLength = 0;

			do
			{
				start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

				if (tokenLength == 0 || start >= length)
				{
					break;
				}

				breakLoop = this.CompareStrings(this.tokenBuffer, tokenLength, XmlFileSet.ShowForm(44837));
			}
			while (!breakLoop);

			if (breakLoop)
			{
				// GetKeyBegin left the cursor just past the marker. Stepping back puts it inside
				// the marker again, so that SetSubroutineGroup reads the marker as the first token
				// of the first entry.
				start -= 3;
				for (int i = 0; i < count; i++)
				{
					SetSubroutineGroup(buffer, length, ref start);
				}
			}
		}

		/// <summary>
		/// Reads one entry: the marker, the index, the byte size, one more token, then the binary
		/// data itself. The data is decrypted with key 4330 and lenIV, and the cursor is left at
		/// the next line break.
		/// </summary>
		private void SetSubroutineGroup(byte[] buffer, int length, ref int start)
		{
			int tokenLength = 0;

			start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

			if (tokenLength == 0 || start >= length)
			{
				return;
			}
			if (!this.CompareStrings(this.tokenBuffer, tokenLength, XmlFileSet.ShowForm(44837)))
			{
				return;
			}

			var number = 0;
			start = this.GetValueBegin(buffer, start, length, this.tokenBuffer, out number);
			if (number >= 0)
			{
				var size = 0;
				start = this.GetValueBegin(buffer, start, length, this.tokenBuffer, out size);
				if (size > 0)
				{
					start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

					// Skips exactly one separator byte rather than all whitespace, because the
					// binary data can itself begin with bytes that look like spaces or line
					// breaks.
					start = start + 1;

					// If the data would run past the end, the cursor is moved to the end. The
					// remaining calls from GetInitialOffset then read an empty token and return at
					// once.
					if (start < 0 || start > length || size > length - start)
					{
						start = length;
						return;
					}

					var data = this.GetDataBegin(buffer, start, size, 4330, lenIV);
					subroutines[number] = data;

					start = start + size;

					while (!(buffer[start] == 10 || buffer[start] == 13 || start >= length))
					{
						start = start + 1;
					}
				}
			}
		}

		/// <summary>
		/// Finds the ShowForm(44887) key, reads the charstring count, moves to the first '/' (byte
		/// 47), and then reads that many named entries in sequence.
		/// </summary>
		private void ExtractTypeface(byte[] buffer, int length)
		{
			int start = this.IndexOf(buffer, 0, length, XmlFileSet.ShowForm(44887));

			//If the result is greater than or equal to zero, then the value exists.
			if (start == -1)
			{
				return;
			}

			start += 12;

			int count = 0;

			start = this.GetValueBegin(buffer, start, length, this.tokenBuffer, out count);

			while (!(buffer[start] == 47 || start >= length))
			{
				start++;
			}
			for (var i = 0; i < count; i++)
			{
				this.ReadCharString(buffer, length, ref start);
			}
		}

		private void ReadCharString(byte[] buffer, int length, ref int start)
		{

			// Every entry must start with '/'. Otherwise nothing is read and start does not move,
			// so every later call in the loop returns here as well.
			if (start >= buffer.Length || buffer[start] != 47)
				return;

			int tokenLength = 0;

			start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

			string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
			// Drops the leading '/' so that names match the table entries set by
			// IdentifyFirstList.
			glyphName = glyphName.Substring(1);

			var dataSize = 0;
			start = this.GetValueBegin(buffer, start, length, this.tokenBuffer, out dataSize);

			start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

			// As in SetSubroutineGroup, only one separator byte is skipped before the binary data.
			start = start + 1;

			if (dataSize < 0 || start > length || dataSize > length - start)
			{
				start = length;
				return;
			}

			var data = this.GetDataBegin(buffer, start, dataSize, 4330, this.lenIV);
			this.charStrings[glyphName] = data;

			start = start + dataSize;

			// Skips the token that closes the entry and the whitespace after it, so that start
			// lands on the next entry's '/'.
			start = this.GetKeyBegin(buffer, start, length, this.tokenBuffer, out tokenLength);

			while ((buffer[start] == 32 || buffer[start] == 13 || buffer[start] == 10) && start < length)
			{
				start = start + 1;
			}
		}
	}
}
