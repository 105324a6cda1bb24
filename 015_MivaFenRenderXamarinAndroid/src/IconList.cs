/*
 * Parses a font program read from a stream: a clear-text part up to a keyword, then an encrypted
 * part that is decrypted with a running-key cipher. The clear text yields the font matrix, the
 * bounding box and a code-to-glyph-name encoding. The decrypted part yields the charstring header
 * length and two charstring tables, one keyed by entry index and one by glyph name, and each
 * charstring is decrypted again with its own key. ExitDirectory must run after construction and
 * before the lookup methods, which otherwise return null or default names. HideClient is a static
 * probe that reads the first 24 bytes of a stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// The SearchToken, ReadToken and ReadNumberArray helpers share _tokenBuffer and _skipTable, so
	/// the parsing methods of one instance must not run concurrently.
	/// </summary>
	class IconList : ControlHelper
	{

		#region Private Members vals
		/// <summary>
		/// Set only by GetFontMatrix, from the token that follows the third keyword it searches
		/// for.
		/// </summary>
		bool _fontEmbedded;
		/// <summary>
		/// Starts as a default PdfMatrix and is replaced only when the clear text has at least six
		/// numbers after the matrix keyword.
		/// </summary>
		PdfMatrix _fontMatrix;
		/// <summary>
		/// Scratch buffer for every token read; a token's bytes stay valid only until the next read
		/// call.
		/// </summary>
		byte[] _tokenBuffer;
		/// <summary>
		/// Both 256-entry tables map a character code to a glyph name. They start identical and are
		/// both updated by the encoding entries found in GetFontMatrix.
		/// </summary>
		string[] _glyphName;
		string[] _glyphNamebuiltIn;
		/// <summary>
		/// Number of leading bytes dropped from each decrypted charstring; it keeps its default of
		/// 4 unless ProcessEncSection finds a value.
		/// </summary>
		int _headerLength;
		/// <summary>
		/// Shift per byte value for SearchToken, rebuilt from the search string on every call.
		/// </summary>
		int[] _skipTable;
		/// <summary>
		/// Filled by ReadIndexedCharString; a repeated index overwrites the earlier entry.
		/// </summary>
		Dictionary<int, byte[]> _indexedCharStrings;
		/// <summary>
		/// Filled by BinSection; a repeated glyph name overwrites the earlier entry.
		/// </summary>
		Dictionary<string, byte[]> _namedCharStrings;
		/// <summary>
		/// Null until ExitDirectory builds its single record.
		/// </summary>
		OtfEncodingRecordTable[] _availableEncodingRecords;
		#endregion
		/// <summary>
		/// Allocates the working buffers and fills both name tables with their defaults, so the
		/// lookups work even before a font is parsed.
		/// </summary>
		internal IconList()
		{
			_fontMatrix = new PdfMatrix();
			_tokenBuffer = new byte[1024];
			_skipTable = new int[256];
			// Default used when the encrypted section has no header-length keyword.
			_headerLength = 4;
			_indexedCharStrings = new Dictionary<int, byte[]>();
			_namedCharStrings = new Dictionary<string, byte[]>();

			valuesHeader = ControlSerializer.logSet;
			// The two Init calls do not depend on each other; both set all 256 entries.
			InitBuiltInGlyphNames();
			InitGlyphNames();
		}

		/// <summary>
		/// Exposes the flag set by GetFontMatrix; it is false until ExitDirectory has run.
		/// </summary>
		internal bool ExtractPlugin
		{
			get { return _fontEmbedded; }
		}
		internal override string[] DisposeBuilder
		{
		get { return _glyphNamebuiltIn; }
		}
		internal override OtfEncodingRecordTable[] ResolveEmulator
		{
		get { return _availableEncodingRecords; }
		}

		/// <summary>
		/// Returns true when either of two marker strings appears in the first 24 bytes. The stream
		/// is left advanced by the bytes read and is not sought back, so a caller that parses the
		/// same stream afterwards must reset its position.
		/// </summary>
		internal static bool HideClient(Stream stream)
		{
			byte[] buf = new byte[24];
			int len = stream.Read(buf,0,buf.Length);
			// The whole 24-byte buffer is decoded, so any bytes not filled by the read stay zero.
			string check = System.Text.Encoding.UTF8.GetString(buf,0,buf.Length);
			if(check.IndexOf(ConditionResolver.PrintDevice(44467))==-1){
				if(check.IndexOf(ConditionResolver.PrintDevice(44488))==-1){
					return false;
				}
				else{
					return true;
				}
			}
			else{
				return true;
			}
		}

		/// <summary>
		/// Every code gets the default name first, then only the listed codes in the ranges 32–126
		/// and 161–251 get their own names; codes not listed, such as 0–31, 127–160 and 176, keep
		/// the default.
		/// </summary>
		private void InitBuiltInGlyphNames()
		{
			_glyphNamebuiltIn = new string[256];
			for (int i = 0; i < _glyphNamebuiltIn.Length; i++)
			{
				_glyphNamebuiltIn[i] = ConditionResolver.PrintDevice(30735);
			}

			_glyphNamebuiltIn[32] = ConditionResolver.PrintDevice(30750);
			_glyphNamebuiltIn[33] = ConditionResolver.PrintDevice(30761);
			_glyphNamebuiltIn[34] = ConditionResolver.PrintDevice(30774);
			_glyphNamebuiltIn[35] = ConditionResolver.PrintDevice(30791);
			_glyphNamebuiltIn[36] = ConditionResolver.PrintDevice(30812);
			_glyphNamebuiltIn[37] = ConditionResolver.PrintDevice(30825);
			_glyphNamebuiltIn[38] = ConditionResolver.PrintDevice(30840);
			_glyphNamebuiltIn[39] = ConditionResolver.PrintDevice(30859);
			_glyphNamebuiltIn[40] = ConditionResolver.PrintDevice(30880);
			_glyphNamebuiltIn[41] = ConditionResolver.PrintDevice(30899);
			_glyphNamebuiltIn[42] = ConditionResolver.PrintDevice(30920);
			_glyphNamebuiltIn[43] = ConditionResolver.PrintDevice(30937);
			_glyphNamebuiltIn[44] = ConditionResolver.PrintDevice(30946);
			_glyphNamebuiltIn[45] = ConditionResolver.PrintDevice(30957);
			_glyphNamebuiltIn[46] = ConditionResolver.PrintDevice(30970);
			_glyphNamebuiltIn[47] = ConditionResolver.PrintDevice(30983);
			_glyphNamebuiltIn[48] = ConditionResolver.PrintDevice(30994);
			_glyphNamebuiltIn[49] = ConditionResolver.PrintDevice(31003);
			_glyphNamebuiltIn[50] = ConditionResolver.PrintDevice(31010);
			_glyphNamebuiltIn[51] = ConditionResolver.PrintDevice(31017);
			_glyphNamebuiltIn[52] = ConditionResolver.PrintDevice(31028);
			_glyphNamebuiltIn[53] = ConditionResolver.PrintDevice(31037);
			_glyphNamebuiltIn[54] = ConditionResolver.PrintDevice(31046);
			_glyphNamebuiltIn[55] = ConditionResolver.PrintDevice(31053);
			_glyphNamebuiltIn[56] = ConditionResolver.PrintDevice(31064);
			_glyphNamebuiltIn[57] = ConditionResolver.PrintDevice(31075);
			_glyphNamebuiltIn[58] = ConditionResolver.PrintDevice(31084);
			_glyphNamebuiltIn[59] = ConditionResolver.PrintDevice(31095);
			_glyphNamebuiltIn[60] = ConditionResolver.PrintDevice(31114);
			_glyphNamebuiltIn[61] = ConditionResolver.PrintDevice(31123);
			_glyphNamebuiltIn[62] = ConditionResolver.PrintDevice(31134);
			_glyphNamebuiltIn[63] = ConditionResolver.PrintDevice(31149);
			_glyphNamebuiltIn[64] = ConditionResolver.PrintDevice(31166);
			_glyphNamebuiltIn[65] = ConditionResolver.PrintDevice(31171);
			_glyphNamebuiltIn[66] = ConditionResolver.PrintDevice(31174);
			_glyphNamebuiltIn[67] = ConditionResolver.PrintDevice(31177);
			_glyphNamebuiltIn[68] = ConditionResolver.PrintDevice(31180);
			_glyphNamebuiltIn[69] = ConditionResolver.PrintDevice(31183);
			_glyphNamebuiltIn[70] = ConditionResolver.PrintDevice(31186);
			_glyphNamebuiltIn[71] = ConditionResolver.PrintDevice(31189);
			_glyphNamebuiltIn[72] = ConditionResolver.PrintDevice(166);
			_glyphNamebuiltIn[73] = ConditionResolver.PrintDevice(31192);
			_glyphNamebuiltIn[74] = ConditionResolver.PrintDevice(31195);
			_glyphNamebuiltIn[75] = ConditionResolver.PrintDevice(31198);
			_glyphNamebuiltIn[76] = ConditionResolver.PrintDevice(31201);
			_glyphNamebuiltIn[77] = ConditionResolver.PrintDevice(31204);
			_glyphNamebuiltIn[78] = ConditionResolver.PrintDevice(31207);
			_glyphNamebuiltIn[79] = ConditionResolver.PrintDevice(31210);
			_glyphNamebuiltIn[80] = ConditionResolver.PrintDevice(31213);
			_glyphNamebuiltIn[81] = ConditionResolver.PrintDevice(31216);
			_glyphNamebuiltIn[82] = ConditionResolver.PrintDevice(31219);
			_glyphNamebuiltIn[83] = ConditionResolver.PrintDevice(31222);
			_glyphNamebuiltIn[84] = ConditionResolver.PrintDevice(31225);
			_glyphNamebuiltIn[85] = ConditionResolver.PrintDevice(31228);
			_glyphNamebuiltIn[86] = ConditionResolver.PrintDevice(163);
			_glyphNamebuiltIn[87] = ConditionResolver.PrintDevice(31231);
			_glyphNamebuiltIn[88] = ConditionResolver.PrintDevice(30680);
			_glyphNamebuiltIn[89] = ConditionResolver.PrintDevice(31234);
			_glyphNamebuiltIn[90] = ConditionResolver.PrintDevice(31237);
			_glyphNamebuiltIn[91] = ConditionResolver.PrintDevice(31240);
			_glyphNamebuiltIn[92] = ConditionResolver.PrintDevice(31263);
			_glyphNamebuiltIn[93] = ConditionResolver.PrintDevice(31282);
			_glyphNamebuiltIn[94] = ConditionResolver.PrintDevice(31307);
			_glyphNamebuiltIn[95] = ConditionResolver.PrintDevice(31330);
			_glyphNamebuiltIn[96] = ConditionResolver.PrintDevice(31351);
			_glyphNamebuiltIn[97] = ConditionResolver.PrintDevice(31370);
			_glyphNamebuiltIn[98] = ConditionResolver.PrintDevice(31373);
			_glyphNamebuiltIn[99] = ConditionResolver.PrintDevice(30689);
			_glyphNamebuiltIn[100] = ConditionResolver.PrintDevice(31376);
			_glyphNamebuiltIn[101] = ConditionResolver.PrintDevice(31379);
			_glyphNamebuiltIn[102] = ConditionResolver.PrintDevice(31382);
			_glyphNamebuiltIn[103] = ConditionResolver.PrintDevice(31385);
			_glyphNamebuiltIn[104] = ConditionResolver.PrintDevice(30698);
			_glyphNamebuiltIn[105] = ConditionResolver.PrintDevice(31388);
			_glyphNamebuiltIn[106] = ConditionResolver.PrintDevice(31391);
			_glyphNamebuiltIn[107] = ConditionResolver.PrintDevice(31394);
			_glyphNamebuiltIn[108] = ConditionResolver.PrintDevice(30686);
			_glyphNamebuiltIn[109] = ConditionResolver.PrintDevice(30683);
			_glyphNamebuiltIn[110] = ConditionResolver.PrintDevice(31397);
			_glyphNamebuiltIn[111] = ConditionResolver.PrintDevice(31400);
			_glyphNamebuiltIn[112] = ConditionResolver.PrintDevice(31403);
			_glyphNamebuiltIn[113] = ConditionResolver.PrintDevice(31406);
			_glyphNamebuiltIn[114] = ConditionResolver.PrintDevice(31409);
			_glyphNamebuiltIn[115] = ConditionResolver.PrintDevice(31412);
			_glyphNamebuiltIn[116] = ConditionResolver.PrintDevice(31415);
			_glyphNamebuiltIn[117] = ConditionResolver.PrintDevice(31418);
			_glyphNamebuiltIn[118] = ConditionResolver.PrintDevice(30692);
			_glyphNamebuiltIn[119] = ConditionResolver.PrintDevice(31421);
			_glyphNamebuiltIn[120] = ConditionResolver.PrintDevice(31424);
			_glyphNamebuiltIn[121] = ConditionResolver.PrintDevice(30695);
			_glyphNamebuiltIn[122] = ConditionResolver.PrintDevice(31427);
			_glyphNamebuiltIn[123] = ConditionResolver.PrintDevice(31430);
			_glyphNamebuiltIn[124] = ConditionResolver.PrintDevice(31449);
			_glyphNamebuiltIn[125] = ConditionResolver.PrintDevice(31456);
			_glyphNamebuiltIn[126] = ConditionResolver.PrintDevice(31477);
			// Codes 127 to 160 are skipped here, so they keep the default name.
			_glyphNamebuiltIn[161] = ConditionResolver.PrintDevice(31498);
			_glyphNamebuiltIn[162] = ConditionResolver.PrintDevice(31519);
			_glyphNamebuiltIn[163] = ConditionResolver.PrintDevice(31528);
			_glyphNamebuiltIn[164] = ConditionResolver.PrintDevice(31545);
			_glyphNamebuiltIn[165] = ConditionResolver.PrintDevice(31562);
			_glyphNamebuiltIn[166] = ConditionResolver.PrintDevice(31569);
			_glyphNamebuiltIn[167] = ConditionResolver.PrintDevice(31582);
			_glyphNamebuiltIn[168] = ConditionResolver.PrintDevice(44517);
			_glyphNamebuiltIn[169] = ConditionResolver.PrintDevice(31614);
			_glyphNamebuiltIn[170] = ConditionResolver.PrintDevice(31637);
			_glyphNamebuiltIn[171] = ConditionResolver.PrintDevice(31662);
			_glyphNamebuiltIn[172] = ConditionResolver.PrintDevice(31689);
			_glyphNamebuiltIn[173] = ConditionResolver.PrintDevice(31716);
			_glyphNamebuiltIn[174] = ConditionResolver.PrintDevice(31745);
			_glyphNamebuiltIn[175] = ConditionResolver.PrintDevice(31750);
			_glyphNamebuiltIn[177] = ConditionResolver.PrintDevice(31755);
			_glyphNamebuiltIn[178] = ConditionResolver.PrintDevice(31768);
			_glyphNamebuiltIn[179] = ConditionResolver.PrintDevice(31781);
			_glyphNamebuiltIn[180] = ConditionResolver.PrintDevice(31800);
			_glyphNamebuiltIn[182] = ConditionResolver.PrintDevice(31829);
			_glyphNamebuiltIn[183] = ConditionResolver.PrintDevice(31848);
			_glyphNamebuiltIn[184] = ConditionResolver.PrintDevice(31861);
			_glyphNamebuiltIn[185] = ConditionResolver.PrintDevice(31890);
			_glyphNamebuiltIn[186] = ConditionResolver.PrintDevice(31915);
			_glyphNamebuiltIn[187] = ConditionResolver.PrintDevice(31942);
			_glyphNamebuiltIn[188] = ConditionResolver.PrintDevice(31971);
			_glyphNamebuiltIn[189] = ConditionResolver.PrintDevice(31988);
			_glyphNamebuiltIn[191] = ConditionResolver.PrintDevice(32011);
			_glyphNamebuiltIn[193] = ConditionResolver.PrintDevice(32036);
			_glyphNamebuiltIn[194] = ConditionResolver.PrintDevice(32047);
			_glyphNamebuiltIn[195] = ConditionResolver.PrintDevice(32058);
			_glyphNamebuiltIn[196] = ConditionResolver.PrintDevice(32079);
			_glyphNamebuiltIn[197] = ConditionResolver.PrintDevice(32090);
			_glyphNamebuiltIn[198] = ConditionResolver.PrintDevice(32103);
			_glyphNamebuiltIn[199] = ConditionResolver.PrintDevice(32114);
			_glyphNamebuiltIn[200] = ConditionResolver.PrintDevice(32133);
			_glyphNamebuiltIn[202] = ConditionResolver.PrintDevice(32150);
			_glyphNamebuiltIn[203] = ConditionResolver.PrintDevice(32159);
			_glyphNamebuiltIn[205] = ConditionResolver.PrintDevice(32174);
			_glyphNamebuiltIn[206] = ConditionResolver.PrintDevice(32199);
			_glyphNamebuiltIn[207] = ConditionResolver.PrintDevice(32212);
			_glyphNamebuiltIn[208] = ConditionResolver.PrintDevice(32223);
			_glyphNamebuiltIn[225] = ConditionResolver.PrintDevice(32236);
			_glyphNamebuiltIn[227] = ConditionResolver.PrintDevice(32241);
			_glyphNamebuiltIn[232] = ConditionResolver.PrintDevice(32264);
			_glyphNamebuiltIn[233] = ConditionResolver.PrintDevice(32277);
			_glyphNamebuiltIn[234] = ConditionResolver.PrintDevice(32290);
			_glyphNamebuiltIn[235] = ConditionResolver.PrintDevice(32295);
			_glyphNamebuiltIn[241] = ConditionResolver.PrintDevice(32320);
			_glyphNamebuiltIn[245] = ConditionResolver.PrintDevice(32325);
			_glyphNamebuiltIn[248] = ConditionResolver.PrintDevice(32342);
			_glyphNamebuiltIn[249] = ConditionResolver.PrintDevice(32355);
			_glyphNamebuiltIn[250] = ConditionResolver.PrintDevice(32368);
			_glyphNamebuiltIn[251] = ConditionResolver.PrintDevice(32373);
		}

		/// <summary>
		/// Builds the same table as InitBuiltInGlyphNames. The two are kept separate so that each
		/// array can be read or changed on its own; GetFontMatrix always writes to both.
		/// </summary>
		private void InitGlyphNames()
		{
			_glyphName = new string[256];
			for (int i = 0; i < _glyphName.Length; i++)
			{
				_glyphName[i] = ConditionResolver.PrintDevice(30735);
			}

			_glyphName[32] = ConditionResolver.PrintDevice(30750);
			_glyphName[33] = ConditionResolver.PrintDevice(30761);
			_glyphName[34] = ConditionResolver.PrintDevice(30774);
			_glyphName[35] = ConditionResolver.PrintDevice(30791);
			_glyphName[36] = ConditionResolver.PrintDevice(30812);
			_glyphName[37] = ConditionResolver.PrintDevice(30825);
			_glyphName[38] = ConditionResolver.PrintDevice(30840);
			_glyphName[39] = ConditionResolver.PrintDevice(30859);
			_glyphName[40] = ConditionResolver.PrintDevice(30880);
			_glyphName[41] = ConditionResolver.PrintDevice(30899);
			_glyphName[42] = ConditionResolver.PrintDevice(30920);
			_glyphName[43] = ConditionResolver.PrintDevice(30937);
			_glyphName[44] = ConditionResolver.PrintDevice(30946);
			_glyphName[45] = ConditionResolver.PrintDevice(30957);
			_glyphName[46] = ConditionResolver.PrintDevice(30970);
			_glyphName[47] = ConditionResolver.PrintDevice(30983);
			_glyphName[48] = ConditionResolver.PrintDevice(30994);
			_glyphName[49] = ConditionResolver.PrintDevice(31003);
			_glyphName[50] = ConditionResolver.PrintDevice(31010);
			_glyphName[51] = ConditionResolver.PrintDevice(31017);
			_glyphName[52] = ConditionResolver.PrintDevice(31028);
			_glyphName[53] = ConditionResolver.PrintDevice(31037);
			_glyphName[54] = ConditionResolver.PrintDevice(31046);
			_glyphName[55] = ConditionResolver.PrintDevice(31053);
			_glyphName[56] = ConditionResolver.PrintDevice(31064);
			_glyphName[57] = ConditionResolver.PrintDevice(31075);
			_glyphName[58] = ConditionResolver.PrintDevice(31084);
			_glyphName[59] = ConditionResolver.PrintDevice(31095);
			_glyphName[60] = ConditionResolver.PrintDevice(31114);
			_glyphName[61] = ConditionResolver.PrintDevice(31123);
			_glyphName[62] = ConditionResolver.PrintDevice(31134);
			_glyphName[63] = ConditionResolver.PrintDevice(31149);
			_glyphName[64] = ConditionResolver.PrintDevice(31166);
			_glyphName[65] = ConditionResolver.PrintDevice(31171);
			_glyphName[66] = ConditionResolver.PrintDevice(31174);
			_glyphName[67] = ConditionResolver.PrintDevice(31177);
			_glyphName[68] = ConditionResolver.PrintDevice(31180);
			_glyphName[69] = ConditionResolver.PrintDevice(31183);
			_glyphName[70] = ConditionResolver.PrintDevice(31186);
			_glyphName[71] = ConditionResolver.PrintDevice(31189);
			_glyphName[72] = ConditionResolver.PrintDevice(166);
			_glyphName[73] = ConditionResolver.PrintDevice(31192);
			_glyphName[74] = ConditionResolver.PrintDevice(31195);
			_glyphName[75] = ConditionResolver.PrintDevice(31198);
			_glyphName[76] = ConditionResolver.PrintDevice(31201);
			_glyphName[77] = ConditionResolver.PrintDevice(31204);
			_glyphName[78] = ConditionResolver.PrintDevice(31207);
			_glyphName[79] = ConditionResolver.PrintDevice(31210);
			_glyphName[80] = ConditionResolver.PrintDevice(31213);
			_glyphName[81] = ConditionResolver.PrintDevice(31216);
			_glyphName[82] = ConditionResolver.PrintDevice(31219);
			_glyphName[83] = ConditionResolver.PrintDevice(31222);
			_glyphName[84] = ConditionResolver.PrintDevice(31225);
			_glyphName[85] = ConditionResolver.PrintDevice(31228);
			_glyphName[86] = ConditionResolver.PrintDevice(163);
			_glyphName[87] = ConditionResolver.PrintDevice(31231);
			_glyphName[88] = ConditionResolver.PrintDevice(30680);
			_glyphName[89] = ConditionResolver.PrintDevice(31234);
			_glyphName[90] = ConditionResolver.PrintDevice(31237);
			_glyphName[91] = ConditionResolver.PrintDevice(31240);
			_glyphName[92] = ConditionResolver.PrintDevice(31263);
			_glyphName[93] = ConditionResolver.PrintDevice(31282);
			_glyphName[94] = ConditionResolver.PrintDevice(31307);
			_glyphName[95] = ConditionResolver.PrintDevice(31330);
			_glyphName[96] = ConditionResolver.PrintDevice(31351);
			_glyphName[97] = ConditionResolver.PrintDevice(31370);
			_glyphName[98] = ConditionResolver.PrintDevice(31373);
			_glyphName[99] = ConditionResolver.PrintDevice(30689);
			_glyphName[100] = ConditionResolver.PrintDevice(31376);
			_glyphName[101] = ConditionResolver.PrintDevice(31379);
			_glyphName[102] = ConditionResolver.PrintDevice(31382);
			_glyphName[103] = ConditionResolver.PrintDevice(31385);
			_glyphName[104] = ConditionResolver.PrintDevice(30698);
			_glyphName[105] = ConditionResolver.PrintDevice(31388);
			_glyphName[106] = ConditionResolver.PrintDevice(31391);
			_glyphName[107] = ConditionResolver.PrintDevice(31394);
			_glyphName[108] = ConditionResolver.PrintDevice(30686);
			_glyphName[109] = ConditionResolver.PrintDevice(30683);
			_glyphName[110] = ConditionResolver.PrintDevice(31397);
			_glyphName[111] = ConditionResolver.PrintDevice(31400);
			_glyphName[112] = ConditionResolver.PrintDevice(31403);
			_glyphName[113] = ConditionResolver.PrintDevice(31406);
			_glyphName[114] = ConditionResolver.PrintDevice(31409);
			_glyphName[115] = ConditionResolver.PrintDevice(31412);
			_glyphName[116] = ConditionResolver.PrintDevice(31415);
			_glyphName[117] = ConditionResolver.PrintDevice(31418);
			_glyphName[118] = ConditionResolver.PrintDevice(30692);
			_glyphName[119] = ConditionResolver.PrintDevice(31421);
			_glyphName[120] = ConditionResolver.PrintDevice(31424);
			_glyphName[121] = ConditionResolver.PrintDevice(30695);
			_glyphName[122] = ConditionResolver.PrintDevice(31427);
			_glyphName[123] = ConditionResolver.PrintDevice(31430);
			_glyphName[124] = ConditionResolver.PrintDevice(31449);
			_glyphName[125] = ConditionResolver.PrintDevice(31456);
			_glyphName[126] = ConditionResolver.PrintDevice(31477);
			_glyphName[161] = ConditionResolver.PrintDevice(31498);
			_glyphName[162] = ConditionResolver.PrintDevice(31519);
			_glyphName[163] = ConditionResolver.PrintDevice(31528);
			_glyphName[164] = ConditionResolver.PrintDevice(31545);
			_glyphName[165] = ConditionResolver.PrintDevice(31562);
			_glyphName[166] = ConditionResolver.PrintDevice(31569);
			_glyphName[167] = ConditionResolver.PrintDevice(31582);
			_glyphName[168] = ConditionResolver.PrintDevice(44517);
			_glyphName[169] = ConditionResolver.PrintDevice(31614);
			_glyphName[170] = ConditionResolver.PrintDevice(31637);
			_glyphName[171] = ConditionResolver.PrintDevice(31662);
			_glyphName[172] = ConditionResolver.PrintDevice(31689);
			_glyphName[173] = ConditionResolver.PrintDevice(31716);
			_glyphName[174] = ConditionResolver.PrintDevice(31745);
			_glyphName[175] = ConditionResolver.PrintDevice(31750);
			_glyphName[177] = ConditionResolver.PrintDevice(31755);
			_glyphName[178] = ConditionResolver.PrintDevice(31768);
			_glyphName[179] = ConditionResolver.PrintDevice(31781);
			_glyphName[180] = ConditionResolver.PrintDevice(31800);
			_glyphName[182] = ConditionResolver.PrintDevice(31829);
			_glyphName[183] = ConditionResolver.PrintDevice(31848);
			_glyphName[184] = ConditionResolver.PrintDevice(31861);
			_glyphName[185] = ConditionResolver.PrintDevice(31890);
			_glyphName[186] = ConditionResolver.PrintDevice(31915);
			_glyphName[187] = ConditionResolver.PrintDevice(31942);
			_glyphName[188] = ConditionResolver.PrintDevice(31971);
			_glyphName[189] = ConditionResolver.PrintDevice(31988);
			_glyphName[191] = ConditionResolver.PrintDevice(32011);
			_glyphName[193] = ConditionResolver.PrintDevice(32036);
			_glyphName[194] = ConditionResolver.PrintDevice(32047);
			_glyphName[195] = ConditionResolver.PrintDevice(32058);
			_glyphName[196] = ConditionResolver.PrintDevice(32079);
			_glyphName[197] = ConditionResolver.PrintDevice(32090);
			_glyphName[198] = ConditionResolver.PrintDevice(32103);
			_glyphName[199] = ConditionResolver.PrintDevice(32114);
			_glyphName[200] = ConditionResolver.PrintDevice(32133);
			_glyphName[202] = ConditionResolver.PrintDevice(32150);
			_glyphName[203] = ConditionResolver.PrintDevice(32159);
			_glyphName[205] = ConditionResolver.PrintDevice(32174);
			_glyphName[206] = ConditionResolver.PrintDevice(32199);
			_glyphName[207] = ConditionResolver.PrintDevice(32212);
			_glyphName[208] = ConditionResolver.PrintDevice(32223);
			_glyphName[225] = ConditionResolver.PrintDevice(32236);
			_glyphName[227] = ConditionResolver.PrintDevice(32241);
			_glyphName[232] = ConditionResolver.PrintDevice(32264);
			_glyphName[233] = ConditionResolver.PrintDevice(32277);
			_glyphName[234] = ConditionResolver.PrintDevice(32290);
			_glyphName[235] = ConditionResolver.PrintDevice(32295);
			_glyphName[241] = ConditionResolver.PrintDevice(32320);
			_glyphName[245] = ConditionResolver.PrintDevice(32325);
			_glyphName[248] = ConditionResolver.PrintDevice(32342);
			_glyphName[249] = ConditionResolver.PrintDevice(32355);
			_glyphName[250] = ConditionResolver.PrintDevice(32368);
			_glyphName[251] = ConditionResolver.PrintDevice(32373);

		}

		/// <summary>
		/// Character codes are used unchanged as glyph codes.
		/// </summary>
		internal override int BuildBuilder(int characterCode)
		{
			return characterCode;
		}

		/// <summary>
		/// The height argument is not used; only the width reaches DeleteDockingPane.
		/// </summary>
		protected override GlyphDefinition BatchBuildCondition(int width, double height)
		{
			SymbolProvider _symbol = new SymbolProvider(this);
			GlyphDefinition _glyphDef = _symbol.DeleteDockingPane(width);
			return _glyphDef;
		}


		/// <summary>
		/// Linear search that returns the first code whose name in dataID equals glyphName. An
		/// unknown name returns 0, so it cannot be told apart from a real match at code 0.
		/// </summary>
		internal override int IncreaseAddin(string glyphName)
		{
			int characterCode = 0;

            for (int i = 0; i < dataID.Length; i++)
            {
                if (dataID[i] == glyphName)
                {
                    characterCode = i;
                    break;
                }
            } 

		return characterCode;
		}
		/// <summary>
		/// Maps a code to a name through dataID and then looks up the named charstring. It returns
		/// null when the code is 256 or more, when the name is null or when no charstring has that
		/// name.
		/// </summary>
		internal byte[] CheckIcon(int charCode)
		{
			byte[] property = null;
			if (charCode < 256)
			{
				// charstrings are looked up by glyph name.
				string glyphName = dataID[charCode];

				if (glyphName != null)
				{
					bool ok = _namedCharStrings.TryGetValue(glyphName, out property);
				}
			}
			return property;
		}
		/// <summary>
		/// Same lookup as CheckIcon, but the name comes from _glyphName, the table that
		/// GetFontMatrix updates from the font's own encoding.
		/// </summary>
		internal byte[] DisposeGroup(int charCode)
		{
			byte[] property = null;
			if (charCode < 256)
			{
				// charstrings are looked up by glyph name.
				string glyphName = _glyphName[charCode];

				if (glyphName != null)
				{
					bool ok = _namedCharStrings.TryGetValue(glyphName, out property);
				}
			}
			return property;
		}
		/// <summary>
		/// Returns the charstring stored under that entry index by CodingSection, or null when
		/// there is none.
		/// </summary>
		internal byte[] AddConnection(int glyphId)
		{
			byte[] property = null;
			bool ok = _indexedCharStrings.TryGetValue(glyphId, out property);
			return property;
		}
		/// <summary>
		/// Runs the whole parse. It reads the clear text, reads the rest of the stream, decrypts it
		/// and extracts fields in a fixed order. ProcessEncSection must come before CodingSection
		/// and IndiceSection, because both decrypt charstrings with the _headerLength it sets.
		/// </summary>
		internal void ExitDirectory(Stream stream)
		{

			// read the clear-text part
			byte[] buf = new byte[16384];
			// lastIndex is the position in buf of the last byte of the keyword that ends the clear
			// text; it serves as the byte count for GetFontMatrix.
			int lastIndex = ReadUntilKeyword(stream, buf);

			byte[] postScriptSectionData = new byte[256000];

			// read the encrypted part
			int num4 = ReadEncryptedSection(stream, postScriptSectionData);

			int num = 0;
			// When the data starts with byte 128 followed by 1 or 2, decryption begins 6 bytes in
			// rather than at 0.
			if (postScriptSectionData[0] == 128)
			{
				if (postScriptSectionData[1] == 1 || postScriptSectionData[1] == 2)
				{
					num = 6;
				}
			}

			// Decrypts num4 bytes from the start offset with key 55665 and drops the first 4
			// plaintext bytes, so the result is 4 bytes shorter than num4.
			postScriptSectionData = Decrypt(postScriptSectionData, num,num4,55665, 4);
			// Keeps num4 equal to the length of the decrypted array that the section parsers scan.
			num4 = num4 - 4;

			// The matrix, box and encoding come from the clear-text buffer; everything after this
			// reads the decrypted data.
			GetFontMatrix(buf, lastIndex);
			ProcessEncSection(postScriptSectionData, num4);
			CodingSection(postScriptSectionData, num4);
			IndiceSection(postScriptSectionData, num4);

			CloseMemory = _namedCharStrings.Count;
			if (_fontMatrix == null)
			{
				line = 1000;
			}
			else
			{
				// Takes the reciprocal of the matrix's horizontal scale and rounds it; for example
				// M11 = 0.001 gives 1/0.001 + 0.5 = 1000.5, which becomes 1000.
				line = (ushort)(1 / _fontMatrix.M11 + 0.5);
			}

			_availableEncodingRecords = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();

			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode, and it is
			// always the only record offered.
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = PdfFontEncoding.Unicode;

			_availableEncodingRecords[0] = encodingRecord;

			messageInitialized = encodingRecord;
		}

		/// <summary>
		/// Reads the stream one byte at a time into the buffer. Each time a 'c' byte arrives, it
		/// compares the last five bytes backwards against characters 4 down to 0 of the keyword. It
		/// returns the index of that final byte, with the stream positioned just after it.
		/// </summary>
		private int ReadUntilKeyword(Stream stream, byte[] postScriptSectionData)
		{
			int j = 0;
			while (true)
			{
				postScriptSectionData[j] = (byte)stream.ReadByte();
				if (postScriptSectionData[j] == 'c')
				{
					string word = ConditionResolver.PrintDevice(44536);
					int words = 4;
					int endLocation = j;
					bool match = true;
					// On a full match the loop runs out with words at -1; it stops early only on a
					// mismatch or at the start of the buffer.
					for (; endLocation >= 0 && words >= 0; endLocation--, words--)
					{
						if (postScriptSectionData[endLocation] != word[words])
						{
							match = false;
							break;
						}
					}

					// Rejects a partial match near the buffer start, where endLocation ran out
					// before all five characters were checked.
					if (words > 0)
					{
						match = false;
					}
					
					if (match)
					{
						break;
					}
				}
				j++;

			}
			return j;
		}

		/// <summary>
		/// Skips the spaces, CRs and LFs after the keyword, then reads as much of the remaining
		/// stream as fits in the buffer. It returns the number of bytes read.
		/// </summary>
		private int ReadEncryptedSection(Stream stream, byte[] postScriptSectionData)
		{
			// this process should be started after ReadUntilKeyword() call.

			// skip white-space
			int firstCharByte = stream.ReadByte();
			
			while (firstCharByte == 32 || firstCharByte == 10 || firstCharByte == 13)
			{
				firstCharByte = stream.ReadByte();
			}
			// Steps back one byte so that the first non-whitespace byte, already consumed by
			// ReadByte, is included in the read.
			stream.Position = stream.Position - 1;

			// The stream must support Length and Position, because the remaining size is computed
			// from them.
			int count = (int)(stream.Length - stream.Position);
			int useCount = stream.Read(postScriptSectionData, 0, System.Math.Min(count, postScriptSectionData.Length));

			return useCount;
		}

		/// <summary>
		/// Decrypts count bytes starting at startIndex with a running key. Each output byte is the
		/// cipher byte XOR bits 8–15 of r, and r is then advanced using the cipher byte, not the
		/// plaintext byte. The first skipCount plaintext bytes are dropped; for example count 10
		/// with skipCount 4 returns 6 bytes. A negative skipCount returns a plain copy with no
		/// decryption.
		/// </summary>
		private byte[] Decrypt(byte[] data, int startIndex, int count, int key, int skipCount)
		{
			byte[] bytes = null;
			if (skipCount >= 0)
			{
				// Max guards against a count smaller than skipCount, which would otherwise give a
				// negative array size.
				bytes = new byte[System.Math.Max(count - skipCount, 0)];
				int c1 = 52845, c2 = 22719;
				// r is a long and is never masked. Only bits 8–15 reach the output, and in the
				// default unchecked context those bits depend only on r's low 16 bits, so the
				// bytes match those of a 16-bit key register.
				long r = key;
				for (int i = startIndex; i < startIndex + count; i++)
				{
					if (i - startIndex >= skipCount)
					{
						bytes[i - startIndex - skipCount] = (byte)((data[i] ^ r >> 8));
					}

					r = (data[i] + r) * c1 + c2;
				}
			}
			else
			{
				bytes = new byte[count];
				System.Buffer.BlockCopy(data, startIndex, bytes, 0, count);
			}

			return bytes;
		}

		/// <summary>
		/// Finds searchString in buffer by comparing from the right end of the pattern and shifting
		/// with a per-byte skip table. It returns the index of the first byte of the match, or -1
		/// if there is none. Callers add an offset to this index to move past the keyword.
		/// </summary>
		private int SearchToken(byte[] buffer, int startIndex, int count, string searchString)
		{
			int k;
			int i = 0;
			// Bytes that do not occur in the pattern shift by the full pattern length.
			for (; i < 256; i++)
			{
				_skipTable[i] = searchString.Length;
			}

			// A pattern character at 1-based position i gets the shift length - i. Later
			// occurrences overwrite earlier ones, so the last character of the pattern gets 0.
			i = 1;
			while (i <= searchString.Length)
			{
				_skipTable[searchString[i - 1]] = searchString.Length - i;
				i++;
			}

			int stratIndex = searchString.Length;

			int lastIndex = buffer.Length;

			k = stratIndex;

			i = k;
			// k is a 1-based end position in the buffer and i a 1-based position in the pattern.
			// Each matching pair moves both left; when i reaches 0, k has moved back by the full
			// pattern length and is the 0-based start of the match.
			do
			{
				if (buffer[k - 1] == searchString[i - 1])
				{
					k--;
					i--;
					// move backword
				}
				else
				{
					// On a mismatch the window moves by the larger of the table shift and the
					// number of characters already compared plus one. For example, with a 5-byte
					// pattern and a first-compare mismatch on a byte not in the pattern, k moves
					// forward by 5.
					if (stratIndex - i + 1 > _skipTable[buffer[k - 1]])
					{
						k += stratIndex - i + 1; // max skip value
					}
					else
					{
						k += _skipTable[buffer[k - 1]];
					}

					i = stratIndex;

				}
			} while (i >= 1 && k <= lastIndex);

			// Running past the end without i reaching 0 means there is no match.
			if (k >= lastIndex)
			{
				return -1;
			}

			return k;
		}

		/// <summary>
		/// Skips spaces, CRs and LFs, then copies bytes up to the next such byte or up to count. It
		/// returns the index just after the token; for example "  /abc def" from index 0 gives
		/// "/abc", length 4, and returns 6. Tabs are not treated as separators.
		/// </summary>
		private int ReadToken(byte[] buffer, int startIndex, int count, byte[] token, out int tokenLength)
		{
			int j = 0;
			while (startIndex < count)
			{
				if (buffer[startIndex] == 32 || buffer[startIndex] == 13 || buffer[startIndex] == 10)
				{
					startIndex++;
				}
				else
				{
					break;
				}
			}
			while (startIndex < count && (buffer[startIndex] != 32 && buffer[startIndex] != 13 && buffer[startIndex] != 10))
			{
				token[j] = buffer[startIndex];
				startIndex++;
				j++;
			}
			// tokenLength is 0 when only whitespace remained before count; callers treat this as
			// the end of the data.
			tokenLength = j;
			return startIndex;
		}

		/// <summary>
		/// Reads a whitespace-delimited run of digits and builds its decimal value from the last
		/// digit backwards.
		/// </summary>
		private int ReadInteger(byte[] buffer, int startIndex, int count, byte[] token, out int value)
		{
			int j = 0;
			while (buffer[startIndex] == 32 || buffer[startIndex] == 13 || buffer[startIndex] == 10)
			{
				if (startIndex >= count)
				{
					break;
				}
				startIndex++;
			}

			while (buffer[startIndex] != 32 && (buffer[startIndex] != 13 && (buffer[startIndex] != 10 && startIndex < count)))
			{
				token[j] = buffer[startIndex];
				startIndex++;
				j++;
			}
			value = 0;

			// For the token "123": 3×1 + 2×10 + 1×100 = 123. Characters are not checked to be
			// digits.
			j--;
			int f = 1;
			for (; j >= 0; j--)
			{
				value += (token[j] - 48) * f; // 0x30 == '0'
				f *= 10;
			}

			return startIndex;
		}

		/// <summary>
		/// Reads numbers after an optional opening character until a token contains the closing
		/// character. For example, "[0.001 0 0 0.001 0 0]" gives six values, because the last token
		/// "0]" is cut at the bracket.
		/// </summary>
		private double[] ReadNumberArray(byte[] buffer, int startIndex, int count, char openChar, char closeChar)
		{
			List<double> doubleTokens = new List<double>();

			int i = 0;
			double d = 0;
			bool stop = false;

			for (; (buffer[startIndex] == 32 || (buffer[startIndex] == 13 || buffer[startIndex] == 10)) && startIndex < count; startIndex++)
			{

			}

			if (startIndex < count)
			{
				// The opening character is skipped only when it is the first non-whitespace byte;
				// when it is attached to the first number, as in "[0.001", the number is still
				// read on its own.
				if (buffer[startIndex] == openChar)
				{
					startIndex++;
				}

				do
				{
					startIndex = ReadToken(buffer, startIndex, count, _tokenBuffer, out i);
					if (i == 0 || startIndex >= count)
					{
						break;
					}

					// A token holding the closing character is cut at it and ends the loop after
					// this value; a bare closing character ends the loop without adding anything.
					int close = Array.IndexOf(_tokenBuffer, (byte)closeChar, 0, i);
					if (close >= 0)
					{
						i = close;
						if (i == 0)
						{
							break;
						}
						stop = true;
					}


					// When parsing fails, TryParse leaves d at 0, and that 0 is still added, so
					// bad tokens keep the array length but read as zero.
					bool ok = double.TryParse(System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, i),
					System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);


					doubleTokens.Add(d);

				} while (!stop);
			}

			return doubleTokens.ToArray();
		}


		/// <summary>
		/// Compares a raw byte token with a string character by character; the lengths must match
		/// exactly, so a prefix never counts as equal.
		/// </summary>
		private bool isEqualsSearchBytes(byte[] buffer, int count, string searchStr)
		{
			// compare to target bytes.
			if (count != searchStr.Length)
			{
				return false;
			}

			for (int i = 0; i < count; i++)
			{

				if (buffer[i] != searchStr[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Scans the clear text for three keywords. The first is followed by the matrix array of
		/// six numbers, the second by the bounding box in braces or brackets, and the third by a
		/// token that either sets _fontEmbedded or starts the encoding entries. Each keyword is
		/// optional; a missing one leaves its field unchanged.
		/// </summary>
		private void GetFontMatrix(byte[] buffer, int count)
		{
			int gt = 0, stTo = 0;
			int startIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44547));

			if (startIndex != -1)
			{
				// The array is read from just after the keyword; fewer than six numbers keep the
				// previous matrix.
				double[] fmds = ReadNumberArray(buffer, startIndex + ConditionResolver.PrintDevice(44547).Length, count, '[', ']');
				if (fmds.Length >= 6)
				{
					_fontMatrix = new PdfMatrix(fmds[0], fmds[1], fmds[2], fmds[3], fmds[4], fmds[5]);
				}
			}

			startIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44570));
			
			if (startIndex != -1)
			{
				int boxStart = startIndex + ConditionResolver.PrintDevice(44570).Length;
				while (boxStart < count && (buffer[boxStart] == 32 || buffer[boxStart] == 13 || buffer[boxStart] == 10))
				{
					boxStart++;
				}
				// The box may be written with braces or brackets, so the closing character is
				// chosen from the first non-whitespace byte.
				bool braces = boxStart < count && buffer[boxStart] == '{';
				double[] fmds = ReadNumberArray(buffer, boxStart, count, braces ? '{' : '[', braces ? '}' : ']');
				if (fmds.Length >= 4)
				{
					dataCollection = new BoundingBox(fmds[0], fmds[1], fmds[2], fmds[3]);
				}
			}

			startIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44589));
			
			if (startIndex != -1)
			{
				stTo = ReadToken(buffer, startIndex + ConditionResolver.PrintDevice(44589).Length, count, _tokenBuffer, out gt);

				bool Encodingcheck = false;
				int glyphIndex = -1;
				bool getInt = false;
				int i = 0;

				// When the token equals this keyword, the encoding loop below is skipped and both
				// name tables keep their defaults.
				_fontEmbedded = isEqualsSearchBytes(_tokenBuffer, gt, ConditionResolver.PrintDevice(44608));
				if (!_fontEmbedded)
				{
					// The parsed count only decides whether the loop runs; entries are read until
					// the stop keyword or the end of the clear text, whatever the count.
					int lineCount = 0;
					bool ok = int.TryParse(System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, gt), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out lineCount);
					if (lineCount > 0)
					{
						while (true)
						{
							stTo = ReadToken(buffer, stTo, count, _tokenBuffer, out gt);
							if (gt == 0 || stTo >= count)
							{
								break;
							}
							// A small state machine: the entry keyword sets state 1, an integer in
							// state 1 becomes the code and sets state 2, and the next token in
							// state 2 is the name. For example, the tokens keyword, 65, "/A" set
							// entry 65 of both tables to "A".
							Encodingcheck = isEqualsSearchBytes(_tokenBuffer, gt, ConditionResolver.PrintDevice(44641));

							if (Encodingcheck)
							{
								glyphIndex = 1;
								continue;

							}
							else if (glyphIndex == 1)
							{
								// If the token after the entry keyword is not an integer, the
								// state stays 1 and the next token is tried as the code.
								getInt = int.TryParse(System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, gt), System.Globalization.NumberStyles.Float,
								System.Globalization.CultureInfo.InvariantCulture, out i);

								if (getInt)
								{
									glyphIndex = 2;
								}
							}
							else if (glyphIndex == 2)
							{
								string strCache0 = System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, gt);
								// The first character is dropped, as BinSection does with the
								// slash. Codes outside 0–255 and empty names are ignored, but the
								// state still resets.
								if (i >= 0 && i < _glyphName.Length && i < _glyphNamebuiltIn.Length && strCache0.Length > 0)
								{
									_glyphNamebuiltIn[i] = strCache0.Substring(1);
									_glyphName[i] = strCache0.Substring(1);
								}
								glyphIndex = -1;
							}
							else if (isEqualsSearchBytes(_tokenBuffer, gt, ConditionResolver.PrintDevice(44648)))
							{
								// The stop keyword is checked only while no entry is in progress,
								// so a token in state 1 or 2 is never taken as the stop.
								break;
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the header-length keyword in the decrypted data and reads the integer after it
		/// into _headerLength.
		/// </summary>
		private void ProcessEncSection(byte[] buffer, int count)
		{
			int lastIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44665));
			if (lastIndex == -1)
			{
				return;
			}

			// The value token is read from 6 bytes past the start of the match.
			lastIndex = lastIndex + 6;
			int gt = 0;
			int index = ReadToken(buffer, lastIndex, count, _tokenBuffer, out gt);

			if (gt > 0)
			{
				// When the token is present but is not an integer, TryParse sets _headerLength to
				// 0, and charstrings are then kept without dropping any leading bytes.
				bool ok = int.TryParse(System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, gt), System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out _headerLength);
			}
		}

		/// <summary>
		/// Reads the count of indexed entries, moves to the first entry keyword, then calls
		/// ReadIndexedCharString once per entry. A missing section leaves _indexedCharStrings
		/// empty.
		/// </summary>
		private void CodingSection(byte[] buffer, int count)
		{
			int i = 0;
			int gt = 0;

			int lastIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44678));
			if (lastIndex == -1)
			{
				return;
			}

			// Reading starts 6 bytes past the start of the match; the integer read next is the
			// entry count.
			lastIndex = lastIndex + 6;

			// read the number of entries
			lastIndex = ReadInteger(buffer, lastIndex, count, _tokenBuffer, out gt);

			int numtokens = 0;
			bool isDie = false;
			// Tokens before the first entry keyword are skipped; reaching the end of the data
			// first means no entries are read.
			do
			{
				lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out numtokens);
				if (numtokens == 0 || lastIndex >= count)
				{
					break;
				}

				isDie = isEqualsSearchBytes(_tokenBuffer, numtokens, ConditionResolver.PrintDevice(44641));
			} while (!isDie);

			if (isDie)
			{
				// Steps back 3 bytes because ReadIndexedCharString reads an entry only when the
				// first token it reads is that same entry keyword.
				lastIndex = lastIndex - 3;

				// Exactly gt calls are made, even when some of them stop early without storing an
				// entry.
				for (; i < gt; i++)
				{
					ReadIndexedCharString(buffer, count, ref lastIndex);
				}
			}
		}

		/// <summary>
		/// Reads one entry of the form: keyword, index, length, marker token, one separator byte,
		/// then that many encrypted bytes. The bytes are decrypted with key 4330, dropping
		/// _headerLength bytes, and stored under the index. lastIndex is left at the end of the
		/// line so the next call starts at the following entry.
		/// </summary>
		private void ReadIndexedCharString(byte[] buffer, int count, ref int lastIndex)
		{
			int tokenLength = 0;

			lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out tokenLength);

			if (tokenLength == 0 || lastIndex >= count)
			{
				return;
			}

			// Any other first token ends this entry without storing anything; lastIndex has still
			// moved past that token.
			bool die = isEqualsSearchBytes(_tokenBuffer, tokenLength, ConditionResolver.PrintDevice(44641));
			if (!die)
			{
				return;
			}


			// read entry index
			int i = 0;
			// A negative index or a length of zero or less skips storing and leaves lastIndex just
			// after the numbers read.
			lastIndex = ReadInteger(buffer, lastIndex, count, _tokenBuffer, out i);

			if (i >= 0)
			{
				// read charstring bytes length
				int binDataLength = 0;
				lastIndex = ReadInteger(buffer, lastIndex, count, _tokenBuffer, out binDataLength);

				if (binDataLength > 0)
				{

					lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out tokenLength);
					lastIndex = lastIndex + 1; // skip a white-space

					// A length that runs past the data moves lastIndex to count, so every
					// remaining call returns at once.
					if (binDataLength > count - lastIndex)
					{
						lastIndex = count;
						return;
					}

					// For example, a 23-byte charstring with _headerLength 4 is stored as 19
					// bytes.
					byte[] charStrings = Decrypt(buffer, lastIndex, binDataLength, 4330, _headerLength);

					_indexedCharStrings[i] = charStrings;

					// set position to the end of a charstring.
					lastIndex = lastIndex + binDataLength;

					// skip to the next line
					while (lastIndex < count && buffer[lastIndex] != 10 && buffer[lastIndex] != 13)
					{
						lastIndex = lastIndex + 1;
					}
				}
			}
		}

		/// <summary>
		/// Reads the count of named charstrings, moves to the first '/', then calls BinSection once
		/// per count. A missing section leaves _namedCharStrings empty.
		/// </summary>
		private void IndiceSection(byte[] buffer, int count)
		{
			int lastIndex = SearchToken(buffer, 0, count, ConditionResolver.PrintDevice(44691));
			if (lastIndex == -1)
			{
				return;
			}

			// Reading starts 12 bytes past the start of the match.
			lastIndex = lastIndex + 12;

			int tokenCount = 0;
			lastIndex = ReadInteger(buffer, lastIndex, count, _tokenBuffer, out tokenCount);
			// Moves to the first glyph name, because BinSection returns unless it starts on a '/'.
			for (; buffer[lastIndex] != '/' && lastIndex < count; lastIndex++)
			{

			}

			// BinSection does not move lastIndex when it does not start on a '/', so after one bad
			// entry every remaining iteration returns without reading.
			for (int i = 0; i < tokenCount; i++)
			{
				BinSection(buffer, count, ref lastIndex);
			}
		}

		/// <summary>
		/// Reads one entry of the form: /name, length, marker token, one separator byte, then the
		/// encrypted bytes. The bytes are decrypted with key 4330, dropping _headerLength bytes,
		/// and stored under the name. lastIndex is left on the next entry's '/'.
		/// </summary>
		private void BinSection(byte[] buffer, int count, ref int lastIndex)
		{
			if (lastIndex >= buffer.Length || buffer[lastIndex] != '/')
			{
				return;
			}

			// read glyph name
			int strLength = 0;
			lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out strLength);
			string glyphName = System.Text.Encoding.UTF8.GetString(_tokenBuffer, 0, strLength);
			glyphName = glyphName.Substring(1); // slash is not required

			// read a charsting length
			int glyphBinIndicesLength = 0;
			lastIndex = ReadInteger(buffer, lastIndex, count, _tokenBuffer, out glyphBinIndicesLength);

			// read the token before the charstring
			lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out strLength);
			lastIndex = lastIndex + 1; // skip a white-space

			// A negative length, or one past the end of the data, stops the section by setting
			// lastIndex to count.
			if (glyphBinIndicesLength < 0 || glyphBinIndicesLength > count - lastIndex)
			{
				lastIndex = count;
				return;
			}

			byte[] glyphBinIndices = Decrypt(buffer, lastIndex, glyphBinIndicesLength, 4330, _headerLength);
			// The name is stored without its slash, as CheckIcon and DisposeGroup look it up.
			_namedCharStrings[glyphName] = glyphBinIndices;

			// move to after charstring indice
			lastIndex = lastIndex + glyphBinIndicesLength;

			// move to next
			lastIndex = ReadToken(buffer, lastIndex, count, _tokenBuffer, out strLength);
			// Skips the whitespace after the trailing token so that the next call starts exactly
			// on the following '/'.
			while (lastIndex < count && ((buffer[lastIndex] == 32) || (buffer[lastIndex] == 13) || (buffer[lastIndex] == 10)))
			{
				lastIndex = lastIndex + 1;
			}
		}


	}
}
