/*
 * Loads a font program whose cleartext header is followed by an encrypted body, and serves the
 * decrypted pieces to glyph extraction. ResolveAssistant drives the load: it reads the header up
 * to a marker, decrypts the rest, then fills the font matrix, bounding box, two 256-entry name
 * tables and two dictionaries of decrypted streams, one keyed by number and one by name.
 * GenerateToolbar, CloneTemplate and CheckEmulator read those dictionaries, so they return null
 * until ResolveAssistant has run. Parsing shares the scratch buffers _wordBuffer and _skipTable
 * through the helpers ReadWord, EatWord, ReadArray and FindOne, which work on byte arrays bounded
 * by an explicit count.
 */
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

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Resolver for one loaded font; each instance holds the parsed tables of a single stream
	/// passed to ResolveAssistant.
	/// </summary>
	internal class FormStack : PluginResolver
	{
		/// <summary>
		/// Matrix read from the header; ResolveAssistant derives the design units per em from its
		/// M11 entry.
		/// </summary>
		PdfMatrix _fontMatrix;
		/// <summary>
		/// True when the header's encoding entry matched the predefined keyword, meaning the
		/// built-in name tables were left as they were.
		/// </summary>
		bool _predefinedEncoding;
		/// <summary>
		/// Scratch space for the current token; tokens longer than 1024 bytes are cut to that
		/// length by ReadWord and EatWord.
		/// </summary>
		byte[] _wordBuffer;
		/// <summary>
		/// Per-code glyph names used by CloneTemplate; set up and updated together with
		/// _encodingNames but held in a separate array.
		/// </summary>
		string[] _codeNames;
		string[] _encodingNames;
		/// <summary>
		/// Number of leading bytes dropped from every decrypted stream; stays 4 unless
		/// ParseExtraBytes finds a value in the body.
		/// </summary>
		int _extraBytes;
		/// <summary>
		/// Skip distances for FindOne, rebuilt for each needle on every call.
		/// </summary>
		int[] _skipTable;
		/// <summary>
		/// Decrypted streams keyed by the number that precedes them in the body; a repeated number
		/// keeps the last stream read.
		/// </summary>
		Dictionary<int, byte[]> _indexedStreams;
		/// <summary>
		/// Decrypted streams keyed by their name without the leading slash; a repeated name keeps
		/// the last stream read.
		/// </summary>
		Dictionary<string, byte[]> _namedStreams;
		OtfEncodingRecordTable[] _encodingRecords;
		/// <summary>
		/// Allocates the scratch buffers and dictionaries and fills both name tables with their
		/// defaults, so the lookups work before any font is loaded.
		/// </summary>
		internal FormStack()
			: base()
		{
			_fontMatrix = new PdfMatrix();
			_wordBuffer = new byte[1024];
			_skipTable = new int[256];
			_extraBytes = 4;
			_indexedStreams = new Dictionary<int, byte[]>();
			_namedStreams = new Dictionary<string, byte[]>();
			base.propStoreCollection = FormFactory.firstNode;

			// Both tables start with the same content; ParseHeader later overwrites entries in
			// both at once.
			InitEncodingNames();

			InitCodeNames();
		}
		/// <summary>
		/// Exposes whether the header used the predefined encoding instead of an explicit list of
		/// codes.
		/// </summary>
		internal bool CheckAspect
		{
			get
			{
				return _predefinedEncoding;
			}
		}

		/// <summary>
		/// Returns the live encoding-name array itself, so entries later written by ParseHeader are
		/// visible through it.
		/// </summary>
		internal override string[] GenerateEditor
		{
			get
			{
				return _encodingNames;
			}
		}

		/// <summary>
		/// Null until ResolveAssistant creates the single encoding record.
		/// </summary>
		internal override OtfEncodingRecordTable[] ReplaceOptions
		{
			get
			{
				return _encodingRecords;
			}
		}

		/// <summary>
		/// Checks whether a stream starts with one of two signatures by reading its first 24 bytes.
		/// The read advances the stream, so a caller that then parses the same stream has to move
		/// its position back first.
		/// </summary>
		internal static bool ExitCommand(Stream stream)
		{
			var buffer = new byte[24];

			int readed = stream.Read(buffer, 0, buffer.Length);

			// The whole 24-byte buffer is decoded, so for a shorter stream the unread tail stays
			// as zero bytes and cannot match.
			string str = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

			if (str.IndexOf(PaneStack.CloneDirectory(43046)) != -1 || str.IndexOf(PaneStack.CloneDirectory(43067)) != -1)
				return true;

			return false;
		}

		/// <summary>
		/// Builds the 256-entry table of names for single-byte codes. Every slot first gets one
		/// default name; codes 32 to 126 and a selected set above 160 then get their own names, and
		/// the remaining codes keep the default.
		/// </summary>
		void InitEncodingNames()
		{
			_encodingNames = new string[256];

			// Filling every slot first means no code from 0 to 255 maps to null.
			for (int i = 0; i < _encodingNames.Length; i++)
				_encodingNames[i] = PaneStack.CloneDirectory(29085);

			_encodingNames[32] = PaneStack.CloneDirectory(29100);
			_encodingNames[33] = PaneStack.CloneDirectory(29111);
			_encodingNames[34] = PaneStack.CloneDirectory(29124);
			_encodingNames[35] = PaneStack.CloneDirectory(29141);
			_encodingNames[36] = PaneStack.CloneDirectory(29162);
			_encodingNames[37] = PaneStack.CloneDirectory(29175);
			_encodingNames[38] = PaneStack.CloneDirectory(29190);
			_encodingNames[39] = PaneStack.CloneDirectory(29209);
			_encodingNames[40] = PaneStack.CloneDirectory(29230);
			_encodingNames[41] = PaneStack.CloneDirectory(29249);
			_encodingNames[42] = PaneStack.CloneDirectory(29270);
			_encodingNames[43] = PaneStack.CloneDirectory(29287);
			_encodingNames[44] = PaneStack.CloneDirectory(29296);
			_encodingNames[45] = PaneStack.CloneDirectory(29307);
			_encodingNames[46] = PaneStack.CloneDirectory(29320);
			_encodingNames[47] = PaneStack.CloneDirectory(29333);
			_encodingNames[48] = PaneStack.CloneDirectory(29344);
			_encodingNames[49] = PaneStack.CloneDirectory(29353);
			_encodingNames[50] = PaneStack.CloneDirectory(29360);
			_encodingNames[51] = PaneStack.CloneDirectory(29367);
			_encodingNames[52] = PaneStack.CloneDirectory(29378);
			_encodingNames[53] = PaneStack.CloneDirectory(29387);
			_encodingNames[54] = PaneStack.CloneDirectory(29396);
			_encodingNames[55] = PaneStack.CloneDirectory(29403);
			_encodingNames[56] = PaneStack.CloneDirectory(29414);
			_encodingNames[57] = PaneStack.CloneDirectory(29425);
			_encodingNames[58] = PaneStack.CloneDirectory(29434);
			_encodingNames[59] = PaneStack.CloneDirectory(29445);
			_encodingNames[60] = PaneStack.CloneDirectory(29464);
			_encodingNames[61] = PaneStack.CloneDirectory(29473);
			_encodingNames[62] = PaneStack.CloneDirectory(29484);
			_encodingNames[63] = PaneStack.CloneDirectory(29499);
			_encodingNames[64] = PaneStack.CloneDirectory(29516);
			_encodingNames[65] = PaneStack.CloneDirectory(29521);
			_encodingNames[66] = PaneStack.CloneDirectory(29524);
			_encodingNames[67] = PaneStack.CloneDirectory(29527);
			_encodingNames[68] = PaneStack.CloneDirectory(29530);
			_encodingNames[69] = PaneStack.CloneDirectory(29533);
			_encodingNames[70] = PaneStack.CloneDirectory(29536);
			_encodingNames[71] = PaneStack.CloneDirectory(29539);
			_encodingNames[72] = PaneStack.CloneDirectory(29542);
			_encodingNames[73] = PaneStack.CloneDirectory(29545);
			_encodingNames[74] = PaneStack.CloneDirectory(29548);
			_encodingNames[75] = PaneStack.CloneDirectory(29551);
			_encodingNames[76] = PaneStack.CloneDirectory(29554);
			_encodingNames[77] = PaneStack.CloneDirectory(29557);
			_encodingNames[78] = PaneStack.CloneDirectory(29560);
			_encodingNames[79] = PaneStack.CloneDirectory(29563);
			_encodingNames[80] = PaneStack.CloneDirectory(29566);
			_encodingNames[81] = PaneStack.CloneDirectory(29569);
			_encodingNames[82] = PaneStack.CloneDirectory(29572);
			_encodingNames[83] = PaneStack.CloneDirectory(29575);
			_encodingNames[84] = PaneStack.CloneDirectory(29578);
			_encodingNames[85] = PaneStack.CloneDirectory(29581);
			_encodingNames[86] = PaneStack.CloneDirectory(29584);
			_encodingNames[87] = PaneStack.CloneDirectory(29587);
			_encodingNames[88] = PaneStack.CloneDirectory(29590);
			_encodingNames[89] = PaneStack.CloneDirectory(29593);
			_encodingNames[90] = PaneStack.CloneDirectory(29596);
			_encodingNames[91] = PaneStack.CloneDirectory(29599);
			_encodingNames[92] = PaneStack.CloneDirectory(29622);
			_encodingNames[93] = PaneStack.CloneDirectory(29641);
			_encodingNames[94] = PaneStack.CloneDirectory(29666);
			_encodingNames[95] = PaneStack.CloneDirectory(29689);
			_encodingNames[96] = PaneStack.CloneDirectory(29710);
			_encodingNames[97] = PaneStack.CloneDirectory(29729);
			_encodingNames[98] = PaneStack.CloneDirectory(29732);
			_encodingNames[99] = PaneStack.CloneDirectory(29735);
			_encodingNames[100] = PaneStack.CloneDirectory(29738);
			_encodingNames[101] = PaneStack.CloneDirectory(29741);
			_encodingNames[102] = PaneStack.CloneDirectory(29744);
			_encodingNames[103] = PaneStack.CloneDirectory(29747);
			_encodingNames[104] = PaneStack.CloneDirectory(29750);
			_encodingNames[105] = PaneStack.CloneDirectory(29753);
			_encodingNames[106] = PaneStack.CloneDirectory(29756);
			_encodingNames[107] = PaneStack.CloneDirectory(29759);
			_encodingNames[108] = PaneStack.CloneDirectory(29762);
			_encodingNames[109] = PaneStack.CloneDirectory(29765);
			_encodingNames[110] = PaneStack.CloneDirectory(29768);
			_encodingNames[111] = PaneStack.CloneDirectory(29771);
			_encodingNames[112] = PaneStack.CloneDirectory(29774);
			_encodingNames[113] = PaneStack.CloneDirectory(29777);
			_encodingNames[114] = PaneStack.CloneDirectory(29780);
			_encodingNames[115] = PaneStack.CloneDirectory(29783);
			_encodingNames[116] = PaneStack.CloneDirectory(29786);
			_encodingNames[117] = PaneStack.CloneDirectory(29789);
			_encodingNames[118] = PaneStack.CloneDirectory(29792);
			_encodingNames[119] = PaneStack.CloneDirectory(29795);
			_encodingNames[120] = PaneStack.CloneDirectory(29798);
			_encodingNames[121] = PaneStack.CloneDirectory(29801);
			_encodingNames[122] = PaneStack.CloneDirectory(29804);
			_encodingNames[123] = PaneStack.CloneDirectory(29807);
			_encodingNames[124] = PaneStack.CloneDirectory(29826);
			_encodingNames[125] = PaneStack.CloneDirectory(29833);
			_encodingNames[126] = PaneStack.CloneDirectory(29854);
			// Codes 127 to 160, and the gaps in the upper range, keep the default name from the
			// loop above.
			_encodingNames[161] = PaneStack.CloneDirectory(29875);
			_encodingNames[162] = PaneStack.CloneDirectory(29896);
			_encodingNames[163] = PaneStack.CloneDirectory(29905);
			_encodingNames[164] = PaneStack.CloneDirectory(29922);
			_encodingNames[165] = PaneStack.CloneDirectory(29939);
			_encodingNames[166] = PaneStack.CloneDirectory(29946);
			_encodingNames[167] = PaneStack.CloneDirectory(29959);
			_encodingNames[168] = PaneStack.CloneDirectory(43096);
			_encodingNames[169] = PaneStack.CloneDirectory(29991);
			_encodingNames[170] = PaneStack.CloneDirectory(30014);
			_encodingNames[171] = PaneStack.CloneDirectory(30039);
			_encodingNames[172] = PaneStack.CloneDirectory(30066);
			_encodingNames[173] = PaneStack.CloneDirectory(30093);
			_encodingNames[174] = PaneStack.CloneDirectory(30122);
			_encodingNames[175] = PaneStack.CloneDirectory(30127);
			_encodingNames[177] = PaneStack.CloneDirectory(30132);
			_encodingNames[178] = PaneStack.CloneDirectory(30145);
			_encodingNames[179] = PaneStack.CloneDirectory(30158);
			_encodingNames[180] = PaneStack.CloneDirectory(30177);
			_encodingNames[182] = PaneStack.CloneDirectory(30206);
			_encodingNames[183] = PaneStack.CloneDirectory(30225);
			_encodingNames[184] = PaneStack.CloneDirectory(30238);
			_encodingNames[185] = PaneStack.CloneDirectory(30267);
			_encodingNames[186] = PaneStack.CloneDirectory(30292);
			_encodingNames[187] = PaneStack.CloneDirectory(30319);
			_encodingNames[188] = PaneStack.CloneDirectory(30348);
			_encodingNames[189] = PaneStack.CloneDirectory(30365);
			_encodingNames[191] = PaneStack.CloneDirectory(30388);
			_encodingNames[193] = PaneStack.CloneDirectory(30413);
			_encodingNames[194] = PaneStack.CloneDirectory(30424);
			_encodingNames[195] = PaneStack.CloneDirectory(30435);
			_encodingNames[196] = PaneStack.CloneDirectory(30456);
			_encodingNames[197] = PaneStack.CloneDirectory(30467);
			_encodingNames[198] = PaneStack.CloneDirectory(30480);
			_encodingNames[199] = PaneStack.CloneDirectory(30491);
			_encodingNames[200] = PaneStack.CloneDirectory(30510);
			_encodingNames[202] = PaneStack.CloneDirectory(30527);
			_encodingNames[203] = PaneStack.CloneDirectory(30536);
			_encodingNames[205] = PaneStack.CloneDirectory(30551);
			_encodingNames[206] = PaneStack.CloneDirectory(30576);
			_encodingNames[207] = PaneStack.CloneDirectory(30589);
			_encodingNames[208] = PaneStack.CloneDirectory(30600);
			_encodingNames[225] = PaneStack.CloneDirectory(30613);
			_encodingNames[227] = PaneStack.CloneDirectory(30618);
			_encodingNames[232] = PaneStack.CloneDirectory(30641);
			_encodingNames[233] = PaneStack.CloneDirectory(30654);
			_encodingNames[234] = PaneStack.CloneDirectory(30667);
			_encodingNames[235] = PaneStack.CloneDirectory(30672);
			_encodingNames[241] = PaneStack.CloneDirectory(30697);
			_encodingNames[245] = PaneStack.CloneDirectory(30702);
			_encodingNames[248] = PaneStack.CloneDirectory(30719);
			_encodingNames[249] = PaneStack.CloneDirectory(30732);
			_encodingNames[250] = PaneStack.CloneDirectory(30745);
			_encodingNames[251] = PaneStack.CloneDirectory(30750);
		}

		/// <summary>
		/// Builds a second table with the same entries as InitEncodingNames, so CloneTemplate has
		/// its own copy instead of sharing the array returned by GenerateEditor.
		/// </summary>
		void InitCodeNames()
		{
			_codeNames = new string[256];

			for (int i = 0; i < _codeNames.Length; i++)
				_codeNames[i] = PaneStack.CloneDirectory(29085);

			_codeNames[32] = PaneStack.CloneDirectory(29100);
			_codeNames[33] = PaneStack.CloneDirectory(29111);
			_codeNames[34] = PaneStack.CloneDirectory(29124);
			_codeNames[35] = PaneStack.CloneDirectory(29141);
			_codeNames[36] = PaneStack.CloneDirectory(29162);
			_codeNames[37] = PaneStack.CloneDirectory(29175);
			_codeNames[38] = PaneStack.CloneDirectory(29190);
			_codeNames[39] = PaneStack.CloneDirectory(29209);
			_codeNames[40] = PaneStack.CloneDirectory(29230);
			_codeNames[41] = PaneStack.CloneDirectory(29249);
			_codeNames[42] = PaneStack.CloneDirectory(29270);
			_codeNames[43] = PaneStack.CloneDirectory(29287);
			_codeNames[44] = PaneStack.CloneDirectory(29296);
			_codeNames[45] = PaneStack.CloneDirectory(29307);
			_codeNames[46] = PaneStack.CloneDirectory(29320);
			_codeNames[47] = PaneStack.CloneDirectory(29333);
			_codeNames[48] = PaneStack.CloneDirectory(29344);
			_codeNames[49] = PaneStack.CloneDirectory(29353);
			_codeNames[50] = PaneStack.CloneDirectory(29360);
			_codeNames[51] = PaneStack.CloneDirectory(29367);
			_codeNames[52] = PaneStack.CloneDirectory(29378);
			_codeNames[53] = PaneStack.CloneDirectory(29387);
			_codeNames[54] = PaneStack.CloneDirectory(29396);
			_codeNames[55] = PaneStack.CloneDirectory(29403);
			_codeNames[56] = PaneStack.CloneDirectory(29414);
			_codeNames[57] = PaneStack.CloneDirectory(29425);
			_codeNames[58] = PaneStack.CloneDirectory(29434);
			_codeNames[59] = PaneStack.CloneDirectory(29445);
			_codeNames[60] = PaneStack.CloneDirectory(29464);
			_codeNames[61] = PaneStack.CloneDirectory(29473);
			_codeNames[62] = PaneStack.CloneDirectory(29484);
			_codeNames[63] = PaneStack.CloneDirectory(29499);
			_codeNames[64] = PaneStack.CloneDirectory(29516);
			_codeNames[65] = PaneStack.CloneDirectory(29521);
			_codeNames[66] = PaneStack.CloneDirectory(29524);
			_codeNames[67] = PaneStack.CloneDirectory(29527);
			_codeNames[68] = PaneStack.CloneDirectory(29530);
			_codeNames[69] = PaneStack.CloneDirectory(29533);
			_codeNames[70] = PaneStack.CloneDirectory(29536);
			_codeNames[71] = PaneStack.CloneDirectory(29539);
			_codeNames[72] = PaneStack.CloneDirectory(29542);
			_codeNames[73] = PaneStack.CloneDirectory(29545);
			_codeNames[74] = PaneStack.CloneDirectory(29548);
			_codeNames[75] = PaneStack.CloneDirectory(29551);
			_codeNames[76] = PaneStack.CloneDirectory(29554);
			_codeNames[77] = PaneStack.CloneDirectory(29557);
			_codeNames[78] = PaneStack.CloneDirectory(29560);
			_codeNames[79] = PaneStack.CloneDirectory(29563);
			_codeNames[80] = PaneStack.CloneDirectory(29566);
			_codeNames[81] = PaneStack.CloneDirectory(29569);
			_codeNames[82] = PaneStack.CloneDirectory(29572);
			_codeNames[83] = PaneStack.CloneDirectory(29575);
			_codeNames[84] = PaneStack.CloneDirectory(29578);
			_codeNames[85] = PaneStack.CloneDirectory(29581);
			_codeNames[86] = PaneStack.CloneDirectory(29584);
			_codeNames[87] = PaneStack.CloneDirectory(29587);
			_codeNames[88] = PaneStack.CloneDirectory(29590);
			_codeNames[89] = PaneStack.CloneDirectory(29593);
			_codeNames[90] = PaneStack.CloneDirectory(29596);
			_codeNames[91] = PaneStack.CloneDirectory(29599);
			_codeNames[92] = PaneStack.CloneDirectory(29622);
			_codeNames[93] = PaneStack.CloneDirectory(29641);
			_codeNames[94] = PaneStack.CloneDirectory(29666);
			_codeNames[95] = PaneStack.CloneDirectory(29689);
			_codeNames[96] = PaneStack.CloneDirectory(29710);
			_codeNames[97] = PaneStack.CloneDirectory(29729);
			_codeNames[98] = PaneStack.CloneDirectory(29732);
			_codeNames[99] = PaneStack.CloneDirectory(29735);
			_codeNames[100] = PaneStack.CloneDirectory(29738);
			_codeNames[101] = PaneStack.CloneDirectory(29741);
			_codeNames[102] = PaneStack.CloneDirectory(29744);
			_codeNames[103] = PaneStack.CloneDirectory(29747);
			_codeNames[104] = PaneStack.CloneDirectory(29750);
			_codeNames[105] = PaneStack.CloneDirectory(29753);
			_codeNames[106] = PaneStack.CloneDirectory(29756);
			_codeNames[107] = PaneStack.CloneDirectory(29759);
			_codeNames[108] = PaneStack.CloneDirectory(29762);
			_codeNames[109] = PaneStack.CloneDirectory(29765);
			_codeNames[110] = PaneStack.CloneDirectory(29768);
			_codeNames[111] = PaneStack.CloneDirectory(29771);
			_codeNames[112] = PaneStack.CloneDirectory(29774);
			_codeNames[113] = PaneStack.CloneDirectory(29777);
			_codeNames[114] = PaneStack.CloneDirectory(29780);
			_codeNames[115] = PaneStack.CloneDirectory(29783);
			_codeNames[116] = PaneStack.CloneDirectory(29786);
			_codeNames[117] = PaneStack.CloneDirectory(29789);
			_codeNames[118] = PaneStack.CloneDirectory(29792);
			_codeNames[119] = PaneStack.CloneDirectory(29795);
			_codeNames[120] = PaneStack.CloneDirectory(29798);
			_codeNames[121] = PaneStack.CloneDirectory(29801);
			_codeNames[122] = PaneStack.CloneDirectory(29804);
			_codeNames[123] = PaneStack.CloneDirectory(29807);
			_codeNames[124] = PaneStack.CloneDirectory(29826);
			_codeNames[125] = PaneStack.CloneDirectory(29833);
			_codeNames[126] = PaneStack.CloneDirectory(29854);
			_codeNames[161] = PaneStack.CloneDirectory(29875);
			_codeNames[162] = PaneStack.CloneDirectory(29896);
			_codeNames[163] = PaneStack.CloneDirectory(29905);
			_codeNames[164] = PaneStack.CloneDirectory(29922);
			_codeNames[165] = PaneStack.CloneDirectory(29939);
			_codeNames[166] = PaneStack.CloneDirectory(29946);
			_codeNames[167] = PaneStack.CloneDirectory(29959);
			_codeNames[168] = PaneStack.CloneDirectory(43096);
			_codeNames[169] = PaneStack.CloneDirectory(29991);
			_codeNames[170] = PaneStack.CloneDirectory(30014);
			_codeNames[171] = PaneStack.CloneDirectory(30039);
			_codeNames[172] = PaneStack.CloneDirectory(30066);
			_codeNames[173] = PaneStack.CloneDirectory(30093);
			_codeNames[174] = PaneStack.CloneDirectory(30122);
			_codeNames[175] = PaneStack.CloneDirectory(30127);
			_codeNames[177] = PaneStack.CloneDirectory(30132);
			_codeNames[178] = PaneStack.CloneDirectory(30145);
			_codeNames[179] = PaneStack.CloneDirectory(30158);
			_codeNames[180] = PaneStack.CloneDirectory(30177);
			_codeNames[182] = PaneStack.CloneDirectory(30206);
			_codeNames[183] = PaneStack.CloneDirectory(30225);
			_codeNames[184] = PaneStack.CloneDirectory(30238);
			_codeNames[185] = PaneStack.CloneDirectory(30267);
			_codeNames[186] = PaneStack.CloneDirectory(30292);
			_codeNames[187] = PaneStack.CloneDirectory(30319);
			_codeNames[188] = PaneStack.CloneDirectory(30348);
			_codeNames[189] = PaneStack.CloneDirectory(30365);
			_codeNames[191] = PaneStack.CloneDirectory(30388);
			_codeNames[193] = PaneStack.CloneDirectory(30413);
			_codeNames[194] = PaneStack.CloneDirectory(30424);
			_codeNames[195] = PaneStack.CloneDirectory(30435);
			_codeNames[196] = PaneStack.CloneDirectory(30456);
			_codeNames[197] = PaneStack.CloneDirectory(30467);
			_codeNames[198] = PaneStack.CloneDirectory(30480);
			_codeNames[199] = PaneStack.CloneDirectory(30491);
			_codeNames[200] = PaneStack.CloneDirectory(30510);
			_codeNames[202] = PaneStack.CloneDirectory(30527);
			_codeNames[203] = PaneStack.CloneDirectory(30536);
			_codeNames[205] = PaneStack.CloneDirectory(30551);
			_codeNames[206] = PaneStack.CloneDirectory(30576);
			_codeNames[207] = PaneStack.CloneDirectory(30589);
			_codeNames[208] = PaneStack.CloneDirectory(30600);
			_codeNames[225] = PaneStack.CloneDirectory(30613);
			_codeNames[227] = PaneStack.CloneDirectory(30618);
			_codeNames[232] = PaneStack.CloneDirectory(30641);
			_codeNames[233] = PaneStack.CloneDirectory(30654);
			_codeNames[234] = PaneStack.CloneDirectory(30667);
			_codeNames[235] = PaneStack.CloneDirectory(30672);
			_codeNames[241] = PaneStack.CloneDirectory(30697);
			_codeNames[245] = PaneStack.CloneDirectory(30702);
			_codeNames[248] = PaneStack.CloneDirectory(30719);
			_codeNames[249] = PaneStack.CloneDirectory(30732);
			_codeNames[250] = PaneStack.CloneDirectory(30745);
			_codeNames[251] = PaneStack.CloneDirectory(30750);
		}

		/// <summary>
		/// Codes pass through unchanged; no remapping happens at this level.
		/// </summary>
		internal override int DetachView(int code)
		{
			return code;
		}

		/// <summary>
		/// Creates a fresh DriveStack bound to this resolver for each glyph, so the extractor can
		/// reach the decrypted streams held here.
		/// </summary>
		protected override GlyphDefinition ClearReference(int codePoint, double fontSize, ExtensibleGraphicPath glyphPath)
		{
			DriveStack glyphExtractor = new DriveStack(this);

			return glyphExtractor.DisposeMethod(codePoint, glyphPath);
		}

		/// <summary>
		/// Linear search of sessionMap for a glyph name that returns the first matching index. A
		/// name that is not found also yields 0, so the caller cannot tell a miss from a match at
		/// code 0.
		/// </summary>
		internal override int ConnectDrive(string glyphName)
		{
			int result = 0;

			for (int i = 0; i < sessionMap.Length; i++)
			{
				if (sessionMap[i] == glyphName)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Looks up the named stream for a code through sessionMap. A code outside 0 to 255, a null
		/// name or a name with no stream gives null.
		/// </summary>
		internal byte[] GenerateToolbar(int code)
		{
			byte[] result = null;

			if (code >= 0 && code < 256)
			{
				var name = sessionMap[code];
				if (name != null)
					_namedStreams.TryGetValue(name, out result);
			}

			return result;
		}

		/// <summary>
		/// Same lookup as GenerateToolbar but through _codeNames, which ParseHeader fills from the
		/// font's own encoding list.
		/// </summary>
		internal byte[] CloneTemplate(int code)
		{
			byte[] result = null;

			if (code >= 0 && code < 256)
			{
				var name = _codeNames[code];
				if (name != null)
					_namedStreams.TryGetValue(name, out result);
			}

			return result;
		}

		/// <summary>
		/// Returns the decrypted stream stored under this number, or null when there is none.
		/// </summary>
		internal byte[] CheckEmulator(int glyphId)
		{
			byte[] result = null;

			_indexedStreams.TryGetValue(glyphId, out result);

			return result;
		}

		/// <summary>
		/// Loads the font. The order matters: the header must be read before the body is decrypted,
		/// and ParseExtraBytes must run before the two stream parsers, because both use _extraBytes
		/// to trim each decrypted stream.
		/// </summary>
		internal void ResolveAssistant(Stream stream)
		{
			var buffer = new byte[16384];

			// Reads the cleartext header byte by byte into the 16 KB buffer and stops at the
			// marker, leaving the stream positioned just after it.
			int objStrIndex = SeekTable(stream, buffer);

			// The body is read in one pass into a fixed 256,000-byte array; anything beyond that
			// is not read.
			byte[] bytes = new byte[256000];
			int readed = ReadFont(stream, bytes);

			int objStrStart = 0;

			// A body that starts with 0x80 followed by type 1 or 2 carries a six-byte segment
			// header (marker, type and a four-byte length), which is skipped before decryption.
			if (bytes[0] == 0x80 && (bytes[1] == 0x01 || bytes[1] == 0x02))
			{
				objStrStart = 6;
			}

			// Decrypts the body with the body key and drops its first 4 bytes. The result is
			// trimmed to exactly the decrypted length, so readed is reset from it.
			bytes = Decrypt(bytes, objStrStart, readed, 55665, 4);
			readed = bytes.Length;

			// Header fields are parsed only from the cleartext read by SeekTable; objStrIndex is
			// the number of bytes stored before the marker's last byte.
			ParseHeader(buffer, objStrIndex);

			ParseExtraBytes(bytes, readed);

			ParseIndexedStreams(bytes, readed);

			ParseNamedStreams(bytes, readed);

			// The number of named streams is published as the count.
			CheckFunction = _namedStreams.Count;

			// set font design units per em
			if (_fontMatrix == null)
				childFont = 1000;
			else
				childFont = (ushort)(1 / _fontMatrix.M11 + 0.5);

			// set default platform id, encoding id and encoding
			_encodingRecords = new OtfEncodingRecordTable[1];
			// A single record with platform 3 and encoding 1, which is the Windows Unicode pair in
			// OpenType cmap terms, is set up and also made the active record.
			var encodingTable = new OtfEncodingRecordTable();
			encodingTable.PlatformID = 3;
			encodingTable.EncodingID = 1;
			encodingTable.Encoding = PdfFontEncoding.Unicode;
			_encodingRecords[0] = encodingTable;
			firstManager = encodingTable;

		}

		/// <summary>
		/// Stores stream bytes in buffer until it reads a 'c' that ends the five-character marker,
		/// compared backwards against the stored bytes. It returns the index of that 'c', or the
		/// number of bytes read if the stream ends or the buffer fills first.
		/// </summary>
		int SeekTable(Stream stream, byte[] buffer)
		{
			int i = 0;

			while (i < buffer.Length)
			{
				int c = stream.ReadByte();
				if (c == -1)
					break;

				buffer[i] = (byte)c;

				if (buffer[i] == 'c')
				{
					var str = PaneStack.CloneDirectory(43115);

					int j = 4;
					int k = i;
					bool found = true;
					for ( ; j >= 0 && k >= 0; j--, k--) 
					{
						if(buffer[k] != str[j])
						{
							found = false;
							break;
						}
					}

					// When the comparison runs out of stored bytes before all five characters were
					// checked, the result is not counted as a match.
					if (j > 0)
						found = false;

					if (found)
						break;
				}

				i++;
			}

			return i;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then reads the rest of the stream into buffer, capped at the
		/// buffer size. The stream must be seekable, because both Position and Length are used.
		/// </summary>
		int ReadFont(Stream stream, byte[] buffer)
		{
			int c;
			while ((c = stream.ReadByte()) == 32 || c == 10 || c == 13); // skip white spaces

			// Moves back one byte so the first non-whitespace byte, already consumed by the loop,
			// is read again.
			stream.Position -= 1;

			int remaining = (int)(stream.Length - stream.Position);

			return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
		}

		/// <summary>
		/// Rolling-key stream cipher. Each output byte is the input byte XOR the key shifted right
		/// by 8, and the key then becomes (input + key) * 52845 + 22719. The first extraBytes
		/// outputs are dropped but still advance the key. Example: count 10 and extraBytes 4 give a
		/// 6-byte result. A negative extraBytes means the data is copied as it is.
		/// </summary>
		byte[] Decrypt(byte[] buffer, int offset, int count, int key, int extraBytes)
		{
			byte[] decrypted = null;

			// The clamp keeps the loop inside the buffer: a count that runs past the end is cut to
			// the bytes available, and a negative count becomes 0.
			count = Math.Max(0, Math.Min(count, buffer.Length - offset));

			if (extraBytes >= 0)
			{
				decrypted = new byte[Math.Max(0, count - extraBytes)];

				var c1 = 52845;
				var c2 = 22719;

				long r = key;

				for (int i = offset; i < offset + count; i++)
				{
					if (i - offset >= extraBytes)
						decrypted[i - offset - extraBytes] = (byte)(buffer[i] ^ (r >> 8));

					// The key is updated from the ciphertext byte, not from the output, so each
					// byte's key depends on the bytes encrypted before it.
					r = (buffer[i] + r) * c1 + c2;
				}
			}
			else // no encryption
			{
				// A plain copy of the count bytes starting at offset.
				decrypted = new byte[count];
				// we could also use existing buffer, but that can increase memory usage
				if (count > 0)
					Buffer.BlockCopy(buffer, offset, decrypted, 0, count);
			}

			return decrypted;
		}

		/// <summary>
		/// Skip-table substring search over the whole haystack that returns the index where the
		/// needle starts, or -1. Example: for needle "ab" in "xxab", the first check at index 1
		/// fails and skips by 2, then indexes 3 and 2 match, and the result is 2. Callers add the
		/// marker length to step past it.
		/// </summary>
		int FindOne(byte[] haystack, int start, int end, string needle)
		{
			int i;
			for (i = 0; i < 256; i++)
				_skipTable[i] = needle.Length;

			// Each needle character gets its distance from the needle's end; characters not in the
			// needle keep the full length. Needle characters must be below 256 to index the table.
			for (i = 1; i <= needle.Length; i++)
				_skipTable[needle[i - 1]] = needle.Length - i;

			int j = needle.Length;
			int n = haystack.Length;
			i = j;
			int k = i;
			do
			{
				if (haystack[i - 1] == needle[k - 1])
				{
					i--;
					k--;
				}
				else
				{
					// After a partial match, the shift is the larger of the bytes already matched
					// plus one and the table distance for the mismatched byte.
					if (j - k + 1 > _skipTable[haystack[i - 1]])
					{
						i = i + j - k + 1;
					}
					else
						i = i + _skipTable[haystack[i - 1]];

					k = j;
				}
			}
			while (k >= 1 && i <= n);

			// A result at or beyond the haystack length, including running off the end without a
			// full match, is reported as not found.
			if (i >= n)
				return -1;
			else
				return i;
		}

		/// <summary>
		/// Reads one token delimited by space, CR or LF, not tabs. It returns the offset just after
		/// the token; strLen is capped at the size of str, while the offset still moves past the
		/// whole token. An empty result means count was reached.
		/// </summary>
		int ReadWord(byte[] buffer, int offset, int count, byte[] str, out int strLen)
		{
			int i = 0;

			// skip white spapaces
			while (offset < count && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
				offset++;

			while (offset < count && buffer[offset] != ' ' && buffer[offset] != '\r' && buffer[offset] != '\n')
			{
				if (i < str.Length)
					str[i] = buffer[offset];
				offset++;
				i++;
			}

			// A token that was too long reports only the bytes that were stored.
			strLen = Math.Min(i, str.Length);

			return offset;
		}

		/// <summary>
		/// Same token scan as ReadWord, but strLen receives the token's decimal value instead of
		/// its length. Example: "123" gives 3*1 + 2*10 + 1*100 = 123. Only the digits 0 to 9 give a
		/// meaningful value, and an empty token gives 0.
		/// </summary>
		int EatWord(byte[] buffer, int offset, int count, byte[] str, out int strLen)
		{
			int i = 0;

			// skip white spapaces
			while (offset < count && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
				offset++;

			while (offset < count && buffer[offset] != ' ' && buffer[offset] != '\r' && buffer[offset] != '\n')
			{
				if (i < str.Length)
					str[i] = buffer[offset];
				offset++;
				i++;
			}

			strLen = 0;
			i = Math.Min(i, str.Length) - 1;

			// Digits are summed from the last one backwards, with the place value growing tenfold
			// at each step.
			int mul = 1;
			while (i >= 0)
			{
				strLen += (str[i] - (byte)'0') * mul;
				mul = mul * 10;
				i--;
			}

			return offset;
		}

		/// <summary>
		/// Reads whitespace-separated numbers between the given brackets, or between braces when
		/// the first byte is '{', and stops at the token that ends with the closing character. A
		/// token that does not parse adds 0, because TryParse sets the value to 0 when it fails.
		/// </summary>
		double[] ReadArray(byte[] buffer, int offset, int count, char open, char close)
		{
			var result = new List<double>();
			int floatStrLen = 0;
			double value = 0;
			bool lastValue = false;

			while (offset < count && (buffer[offset] == ' ' || buffer[offset] == '\r' || buffer[offset] == '\n'))
				offset++;

			if (offset < count)
			{
				// When no opening bracket is present, numbers are read straight from the current
				// position.
				if (buffer[offset] == open)
					offset += 1;
				else if (buffer[offset] == '{')
				{
					offset += 1;
					close = '}';
				}

				do
				{
					offset = ReadWord(buffer, offset, count, _wordBuffer, out floatStrLen);
					// Also stops when a token reaches count, so a number that ends exactly at the
					// buffer end is not added.
					if (floatStrLen == 0 || offset >= count)
						break;

					// A closing bracket stuck to the last number is stripped off; a bracket that
					// stands alone as its own token ends the array with nothing added.
					if (_wordBuffer[floatStrLen - 1] == close)
					{
						floatStrLen--;
						if (floatStrLen == 0)
							break;

						lastValue = true;
					}

                    double.TryParse(Encoding.UTF8.GetString(_wordBuffer, 0, floatStrLen), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
					result.Add(value);

				}
				while (!lastValue);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Compares a byte token with an ASCII string one character at a time; tokens that were
		/// truncated can only match strings of the truncated length.
		/// </summary>
		bool WordEquals(byte[] wordStr, int wordLen, string str)
		{
			if (wordLen != str.Length)
				return false;
			
			for (int i = 0; i < wordLen; i++)
			{
				if (wordStr[i] != str[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// Reads three header entries by searching for their keywords: a matrix of at least six
		/// numbers, a box of at least four numbers, and the encoding. When the encoding is not the
		/// predefined keyword, it is read as a count followed by a sequence of marker, code and
		/// name, ending at a closing keyword.
		/// </summary>
		void ParseHeader(byte[] buffer, int count)
		{
			int i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43126));
			if (i != -1)
			{
				// The array is read from just past the keyword; arrays with too few values leave
				// the current matrix or box unchanged.
				var matrix = ReadArray(buffer, i + PaneStack.CloneDirectory(43126).Length, count, '[', ']');
				if (matrix.Length >= 6)
				{
					_fontMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}
			i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43149));
			if (i != -1)
			{
				var bbox = ReadArray(buffer, i + PaneStack.CloneDirectory(43149).Length, count, '[', ']');
				if (bbox.Length >= 4)
				{
					parentFilter = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
				}
			}

			i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43168));
			if (i != -1)
			{
				int wordLen = 0;
				int j = ReadWord(buffer, i + PaneStack.CloneDirectory(43168).Length, count, _wordBuffer, out wordLen);

				int ctrl = -1;
				int key = 0;
				// A predefined encoding keeps both name tables exactly as set up by
				// InitEncodingNames and InitCodeNames.
				_predefinedEncoding = WordEquals(_wordBuffer, wordLen, PaneStack.CloneDirectory(43187));
				if (!_predefinedEncoding)
				{
					int entryCount = 0;
					Int32.TryParse(Encoding.UTF8.GetString(_wordBuffer, 0, wordLen), NumberStyles.Float, CultureInfo.InvariantCulture, out entryCount);
					if (entryCount > 0)
					{
						// State machine over the tokens: ctrl 1 follows a marker word, ctrl 2
						// follows a code that parsed, and the next token is taken as that code's
						// name. The count only decides whether the loop runs at all, not how many
						// entries are read.
						while (true)
						{
							j = ReadWord(buffer, j, count, _wordBuffer, out wordLen);
							if (wordLen == 0 || j >= count)
								break;

							if (WordEquals(_wordBuffer, wordLen, PaneStack.CloneDirectory(43220)))
							{
								ctrl = 1;
							}
							else if (ctrl == 1)
							{
								if (Int32.TryParse(Encoding.UTF8.GetString(_wordBuffer, 0, wordLen), NumberStyles.Float, CultureInfo.InvariantCulture, out key))
								{
									ctrl = 2;
								}
							}
							else if (ctrl == 2)
							{
								// Codes outside 0 to 255 are read but discarded, and the state
								// resets either way.
								if (key >= 0 && key < _encodingNames.Length && key < _codeNames.Length)
								{
									string iname = Encoding.UTF8.GetString(_wordBuffer, 0, wordLen);
									// The name's first character is dropped before it is stored in
									// both tables.
									_encodingNames[key] = iname.Substring(1);
									_codeNames[key] = iname.Substring(1);
								}
								ctrl = -1;
							}
							else if (WordEquals(_wordBuffer, wordLen, PaneStack.CloneDirectory(43227)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds a keyword in the decrypted body and reads the integer after it into _extraBytes.
		/// If the keyword or the number is missing, or the number does not parse, the default of 4
		/// is kept or replaced with 0 respectively, because TryParse writes 0 when it fails.
		/// </summary>
		void ParseExtraBytes(byte[] buffer, int count)
		{
			int i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43244));

			if (i == -1)
				return;

			// Moves six bytes past the start of the match before reading the number.
			i += 6;

			int wordLen;
			int j = ReadWord(buffer, i, count, _wordBuffer, out wordLen);
			if (wordLen > 0)
				Int32.TryParse(Encoding.UTF8.GetString(_wordBuffer, 0, wordLen), NumberStyles.Float, CultureInfo.InvariantCulture, out _extraBytes);
		}

		/// <summary>
		/// Finds the numbered-stream section, reads how many entries it holds, moves forward to the
		/// first entry marker and then parses that many entries or stops at the end of the buffer.
		/// </summary>
		void ParseIndexedStreams(byte[] buffer, int count)
		{
			int i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43257));

			if (i == -1)
				return;

			i += 6;

			int listCount;
			// The entry count is parsed by EatWord; a count that is not a number gives an
			// unreliable loop bound.
			i = EatWord(buffer, i, count, _wordBuffer, out listCount);

			int wordLen;
			bool streamnameFound = false;
			do
			{
				i = ReadWord(buffer, i, count, _wordBuffer, out wordLen);
				if (wordLen == 0 || i >= count)
					break;

				streamnameFound = WordEquals(_wordBuffer, wordLen, PaneStack.CloneDirectory(43220));
			}
			while (!streamnameFound);

			if (streamnameFound)
			{
				// Moves back three bytes so that the marker word just matched is read again by
				// ParseIndexedStream as the start of its first entry.
				i -= 3;

				for (int x = 0; x < listCount && i < count; x++)
					ParseIndexedStream(buffer, count, ref i);
			}
		}

		/// <summary>
		/// Parses one entry made of a marker, a number, a byte length and a token, followed by that
		/// many encrypted bytes, which are decrypted with the stream key. A missing marker or a
		/// length of 0 leaves the entry unstored; the position has still moved past whatever was
		/// read.
		/// </summary>
		void ParseIndexedStream(byte[] buffer, int count, ref int i)
		{
			int streamnameLen;
			i = ReadWord(buffer, i, count, _wordBuffer, out streamnameLen);
			if (streamnameLen == 0 || i >= count)
				return;

			if (!WordEquals(_wordBuffer, streamnameLen, PaneStack.CloneDirectory(43220)))
				return;

			int key = 0;
			i = EatWord(buffer, i, count, _wordBuffer, out key);

			if (key >= 0)
			{
				int value = 0;
				i = EatWord(buffer, i, count, _wordBuffer, out value);
				if (value > 0)
				{
					// The token before the data is consumed, and the ++i in the next call then
					// skips the single separator byte so that decryption starts on the first data
					// byte.
					i = ReadWord(buffer, i, count, _wordBuffer, out streamnameLen);

					// decrypt streamData
					var decryptedStreamData = Decrypt(buffer, ++i, value, 4330, _extraBytes);
					_indexedStreams[key] = decryptedStreamData;

					// Advances past the data, clamped to count when the stated length runs beyond
					// the buffer.
					i = value > count - i ? count : i + value;

					// skip to end of line
					while (i < count && buffer[i] != '\n' && buffer[i] != '\r')
						i++;
				}
			}
		}

		/// <summary>
		/// Finds the named-stream section, moves twelve bytes past the start of the match, reads
		/// the entry count and moves to the first '/' before parsing that many entries.
		/// </summary>
		void ParseNamedStreams(byte[] buffer, int count)
		{
			int i = FindOne(buffer, 0, count, PaneStack.CloneDirectory(43270));

			if (i == -1)
				return;

			i += 12;

			int wordLen;
			i = EatWord(buffer, i, count, _wordBuffer, out wordLen);

			// skip to slash (/)
			while (i < count && buffer[i] != '/')
				i++;

			// Stops early at the end of the buffer; if an entry does not leave the position on a
			// '/', every remaining call returns without advancing.
			for (int x = 0; x < wordLen && i < count; x++)
				ParseNamedStream(buffer, count, ref i);
		}

		/// <summary>
		/// Parses one entry made of a slash-prefixed name, a byte length and a token, followed by
		/// that many encrypted bytes. The entry is stored under the name without its slash, and the
		/// position is left on the next entry.
		/// </summary>
		void ParseNamedStream(byte[] buffer, int count, ref int i)
		{
			if (i >= buffer.Length || buffer[i] != '/')
				return;

			int wordLen;
			i = ReadWord(buffer, i, count, _wordBuffer, out wordLen);
			string streamName = Encoding.UTF8.GetString(_wordBuffer, 0, wordLen);
			// skip slash (/)
			streamName = streamName.Substring(1);

			int streamLen;
			i = EatWord(buffer, i, count, _wordBuffer, out streamLen);

			// The token before the data is consumed, and exactly one separator byte is skipped
			// after it.
			i = ReadWord(buffer, i, count, _wordBuffer, out wordLen);
			i = i + 1; // skip NL

			// decrypt streamData
			var decryptedStreamData = Decrypt(buffer, i, streamLen, 4330, _extraBytes);
			_namedStreams[streamName] = decryptedStreamData;

			// A negative length or one that runs past count moves the position to the end, which
			// ends the loop in ParseNamedStreams.
			i = (streamLen < 0 || streamLen > count - i) ? count : i + streamLen;

			// Consumes the token that follows the data so that, after the whitespace skip below,
			// the position rests on the next entry's '/'.
			i = ReadWord(buffer, i, count, _wordBuffer, out wordLen);

			// skip white spaces
			while (i < count && (buffer[i] == ' ' || buffer[i] == '\r' || buffer[i] == '\n'))
				i++;
		}	
	}
}
