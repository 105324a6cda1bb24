/*
 * Loads a Type 1 style font from a stream and exposes its glyph names, encoding tables and
 * decrypted glyph programs to the inherited DiskTable machinery. CheckAssembly is the entry point:
 * it splits the stream into a clear-text header and an encrypted body, decrypts the body, and then
 * parses the font matrix, bounding box, encoding, lenIV, subroutines and char strings in that
 * order. The parsers share a scratch token buffer, a search shift table and the lenIV value, so
 * they are not safe to run concurrently on one instance. After loading, glyph data is fetched by
 * code, by name or by subroutine index, and HideAddin hands this object to a glyph builder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds the per-font state that CheckAssembly fills in. The lookup methods return null until
	/// it has run.
	/// </summary>
	class OptionsSettings : DiskTable
	{
		/// <summary>
		/// Set by ParseClearText when the encoding token matches the fixed name it checks for;
		/// stays false otherwise.
		/// </summary>
		bool standardEncoding;
		/// <summary>
		/// Starts as a default matrix and is replaced only when a six-number matrix array is
		/// parsed. Its M11 element drives the units-per-em value computed in CheckAssembly.
		/// </summary>
		PdfMatrix fontMatrix = new PdfMatrix();

		/// <summary>
		/// Scratch buffer shared by every tokenizer call. Tokens longer than 1024 bytes are
		/// silently truncated, and each call overwrites the previous token.
		/// </summary>
		byte[] tokenBuffer = new byte[1024];
		/// <summary>
		/// Code-to-name table used by DeleteFile. It is built with the same defaults as glyphNames,
		/// and ParseClearText writes the same overrides into both.
		/// </summary>
		string[] codeNames;
		/// <summary>
		/// Code-to-name table exposed through AddQueue.
		/// </summary>
		string[] glyphNames;
		/// <summary>
		/// Number of leading plaintext bytes dropped from each decrypted subroutine and char
		/// string. It defaults to 4 and ParseLenIV may replace it. A negative value makes Decrypt
		/// copy the bytes unchanged.
		/// </summary>
		int lenIV = 4;
		/// <summary>
		/// Skip table rebuilt by every FindPattern call. It is indexed by pattern character, so
		/// pattern characters must be below 256.
		/// </summary>
		int[] shiftTable = new int[256];
		/// <summary>
		/// Decrypted subroutines keyed by their declared index. A repeated index overwrites the
		/// earlier entry.
		/// </summary>
		Dictionary<int, byte[]> subroutines = new Dictionary<int, byte[]>();
		/// <summary>
		/// Decrypted char strings keyed by glyph name with its first character removed. A duplicate
		/// name overwrites, so the count stored in QuoteDialog is the number of distinct names.
		/// </summary>
		Dictionary<string, byte[]> charStrings = new Dictionary<string, byte[]>();
		OtfEncodingRecordTable[] encodingRecords;

		/// <summary>
		/// Builds both 256-entry name tables with identical defaults. The parsed data arrives only
		/// when CheckAssembly is called afterwards.
		/// </summary>
		internal OptionsSettings() : base()
		{
			handlerInitialized = BookmarkInfo.lastSession;
			InitializeGlyphNames();
			InitializeCodeNames();
		}

		/// <summary>
		/// Reports whether the parsed encoding token matched the fixed name, in which case the name
		/// tables keep their built-in values.
		/// </summary>
		internal bool UncheckGroup { get { return standardEncoding; } }
		/// <summary>
		/// Exposes the code-to-name table, including any entries overridden by ParseClearText.
		/// </summary>
		internal override string[] AddQueue { get { return glyphNames; } }
		internal override OtfEncodingRecordTable[] RemoveActivity { get { return encodingRecords; } }


		/// <summary>
		/// Sniffs the first 24 bytes of the stream as UTF-8 and returns true if either of two
		/// marker strings appears anywhere in them. The stream is left advanced by the bytes read;
		/// its position is not restored.
		/// </summary>
		internal static bool QuoteStub(Stream stream)
		{
			byte[] header = new byte[24];

			// A short read leaves the rest of the 24-byte header zeroed. The full array is still
			// decoded, so the trailing zeros become NUL characters that cannot match a marker.
			int bytesRead = stream.Read(header, 0, header.Length);

			string headerText = System.Text.Encoding.UTF8.GetString(header, 0, header.Length);

			// The two IndexOf checks are alternatives: finding either marker is enough to return
			// true.
			if (headerText.IndexOf(VectorSite.IncreaseView(44663)) == -1 && headerText.IndexOf(VectorSite.IncreaseView(44684)) == -1) return false; else return true;
		}

        /// <summary>
        /// Fills a 256-entry code-to-name table. Every slot first gets a common default name, then
        /// the printable codes 32–126 and a sparse set of codes from 161 to 251 get individual
        /// names. Any code not listed keeps the default.
        /// </summary>
        private void InitializeGlyphNames()
		{
			glyphNames = new string[256];

            // The default applies to all control codes, to 127–160, and to the gaps in the upper
            // range such as 176, 181 and 190.
            for (int i = 0; i < glyphNames.Length; i++) glyphNames[i] = VectorSite.IncreaseView(30907);

            // Each of the following assignments overrides the default for a single code.
            glyphNames[32] = VectorSite.IncreaseView(30922);
            glyphNames[33] = VectorSite.IncreaseView(30933);
            glyphNames[34] = VectorSite.IncreaseView(30946);
            glyphNames[35] = VectorSite.IncreaseView(30963);
            glyphNames[36] = VectorSite.IncreaseView(30984);
            glyphNames[37] = VectorSite.IncreaseView(30997);
            glyphNames[38] = VectorSite.IncreaseView(31012);
            glyphNames[39] = VectorSite.IncreaseView(31031);
            glyphNames[40] = VectorSite.IncreaseView(31052);
            glyphNames[41] = VectorSite.IncreaseView(31071);
            glyphNames[42] = VectorSite.IncreaseView(31092);
            glyphNames[43] = VectorSite.IncreaseView(31109);
            glyphNames[44] = VectorSite.IncreaseView(31118);
            glyphNames[45] = VectorSite.IncreaseView(31129);
            glyphNames[46] = VectorSite.IncreaseView(31142);
            glyphNames[47] = VectorSite.IncreaseView(31155);
            glyphNames[48] = VectorSite.IncreaseView(31166);
            glyphNames[49] = VectorSite.IncreaseView(31175);
            glyphNames[50] = VectorSite.IncreaseView(31182);
            glyphNames[51] = VectorSite.IncreaseView(31189);
            glyphNames[52] = VectorSite.IncreaseView(31200);
            glyphNames[53] = VectorSite.IncreaseView(31209);
            glyphNames[54] = VectorSite.IncreaseView(31218);
            glyphNames[55] = VectorSite.IncreaseView(31225);
            glyphNames[56] = VectorSite.IncreaseView(31236);
            glyphNames[57] = VectorSite.IncreaseView(31247);
            glyphNames[58] = VectorSite.IncreaseView(31256);
            glyphNames[59] = VectorSite.IncreaseView(31267);
            glyphNames[60] = VectorSite.IncreaseView(31286);
            glyphNames[61] = VectorSite.IncreaseView(31295);
            glyphNames[62] = VectorSite.IncreaseView(31306);
            glyphNames[63] = VectorSite.IncreaseView(31321);
            glyphNames[64] = VectorSite.IncreaseView(31338);
            glyphNames[65] = VectorSite.IncreaseView(31343);
            glyphNames[66] = VectorSite.IncreaseView(31346);
            glyphNames[67] = VectorSite.IncreaseView(31349);
            glyphNames[68] = VectorSite.IncreaseView(31352);
            glyphNames[69] = VectorSite.IncreaseView(31355);
            glyphNames[70] = VectorSite.IncreaseView(31358);
            glyphNames[71] = VectorSite.IncreaseView(31361);
            glyphNames[72] = VectorSite.IncreaseView(166);
            glyphNames[73] = VectorSite.IncreaseView(31364);
            glyphNames[74] = VectorSite.IncreaseView(31367);
            glyphNames[75] = VectorSite.IncreaseView(31370);
            glyphNames[76] = VectorSite.IncreaseView(31373);
            glyphNames[77] = VectorSite.IncreaseView(31376);
            glyphNames[78] = VectorSite.IncreaseView(31379);
            glyphNames[79] = VectorSite.IncreaseView(31382);
            glyphNames[80] = VectorSite.IncreaseView(31385);
            glyphNames[81] = VectorSite.IncreaseView(31388);
            glyphNames[82] = VectorSite.IncreaseView(31391);
            glyphNames[83] = VectorSite.IncreaseView(31394);
            glyphNames[84] = VectorSite.IncreaseView(31397);
            glyphNames[85] = VectorSite.IncreaseView(31400);
            glyphNames[86] = VectorSite.IncreaseView(163);
            glyphNames[87] = VectorSite.IncreaseView(31403);
            glyphNames[88] = VectorSite.IncreaseView(31406);
            glyphNames[89] = VectorSite.IncreaseView(31409);
            glyphNames[90] = VectorSite.IncreaseView(31412);
            glyphNames[91] = VectorSite.IncreaseView(31415);
            glyphNames[92] = VectorSite.IncreaseView(31438);
            glyphNames[93] = VectorSite.IncreaseView(31457);
            glyphNames[94] = VectorSite.IncreaseView(31482);
            glyphNames[95] = VectorSite.IncreaseView(31505);
            glyphNames[96] = VectorSite.IncreaseView(31526);
            glyphNames[97] = VectorSite.IncreaseView(31545);
            glyphNames[98] = VectorSite.IncreaseView(31548);
            glyphNames[99] = VectorSite.IncreaseView(31551);
            glyphNames[100] = VectorSite.IncreaseView(31554);
            glyphNames[101] = VectorSite.IncreaseView(31557);
            glyphNames[102] = VectorSite.IncreaseView(31560);
            glyphNames[103] = VectorSite.IncreaseView(31563);
            glyphNames[104] = VectorSite.IncreaseView(31566);
            glyphNames[105] = VectorSite.IncreaseView(31569);
            glyphNames[106] = VectorSite.IncreaseView(31572);
            glyphNames[107] = VectorSite.IncreaseView(31575);
            glyphNames[108] = VectorSite.IncreaseView(31578);
            glyphNames[109] = VectorSite.IncreaseView(31581);
            glyphNames[110] = VectorSite.IncreaseView(31584);
            glyphNames[111] = VectorSite.IncreaseView(31587);
            glyphNames[112] = VectorSite.IncreaseView(31590);
            glyphNames[113] = VectorSite.IncreaseView(31593);
            glyphNames[114] = VectorSite.IncreaseView(31596);
            glyphNames[115] = VectorSite.IncreaseView(31599);
            glyphNames[116] = VectorSite.IncreaseView(31602);
            glyphNames[117] = VectorSite.IncreaseView(31605);
            glyphNames[118] = VectorSite.IncreaseView(31608);
            glyphNames[119] = VectorSite.IncreaseView(31611);
            glyphNames[120] = VectorSite.IncreaseView(31614);
            glyphNames[121] = VectorSite.IncreaseView(31617);
            glyphNames[122] = VectorSite.IncreaseView(31620);
            glyphNames[123] = VectorSite.IncreaseView(31623);
            glyphNames[124] = VectorSite.IncreaseView(31642);
            glyphNames[125] = VectorSite.IncreaseView(31649);
            glyphNames[126] = VectorSite.IncreaseView(31670);
            // Codes 127–160 are skipped, so they keep the default name.
            glyphNames[161] = VectorSite.IncreaseView(31691);
            glyphNames[162] = VectorSite.IncreaseView(31712);
            glyphNames[163] = VectorSite.IncreaseView(31721);
            glyphNames[164] = VectorSite.IncreaseView(31738);
            glyphNames[165] = VectorSite.IncreaseView(31755);
            glyphNames[166] = VectorSite.IncreaseView(31762);
            glyphNames[167] = VectorSite.IncreaseView(31775);
            glyphNames[168] = VectorSite.IncreaseView(44713);
            glyphNames[169] = VectorSite.IncreaseView(31807);
            glyphNames[170] = VectorSite.IncreaseView(31830);
            glyphNames[171] = VectorSite.IncreaseView(31855);
            glyphNames[172] = VectorSite.IncreaseView(31882);
            glyphNames[173] = VectorSite.IncreaseView(31909);
            glyphNames[174] = VectorSite.IncreaseView(31938);
            glyphNames[175] = VectorSite.IncreaseView(31943);
            glyphNames[177] = VectorSite.IncreaseView(31948);
            glyphNames[178] = VectorSite.IncreaseView(31961);
            glyphNames[179] = VectorSite.IncreaseView(31974);
            glyphNames[180] = VectorSite.IncreaseView(31993);
            glyphNames[182] = VectorSite.IncreaseView(32022);
            glyphNames[183] = VectorSite.IncreaseView(32041);
            glyphNames[184] = VectorSite.IncreaseView(32054);
            glyphNames[185] = VectorSite.IncreaseView(32083);
            glyphNames[186] = VectorSite.IncreaseView(32108);
            glyphNames[187] = VectorSite.IncreaseView(32135);
            glyphNames[188] = VectorSite.IncreaseView(32164);
            glyphNames[189] = VectorSite.IncreaseView(32181);
            glyphNames[191] = VectorSite.IncreaseView(32204);
            glyphNames[193] = VectorSite.IncreaseView(32229);
            glyphNames[194] = VectorSite.IncreaseView(32240);
            glyphNames[195] = VectorSite.IncreaseView(32251);
            glyphNames[196] = VectorSite.IncreaseView(32272);
            glyphNames[197] = VectorSite.IncreaseView(32283);
            glyphNames[198] = VectorSite.IncreaseView(32296);
            glyphNames[199] = VectorSite.IncreaseView(32307);
            glyphNames[200] = VectorSite.IncreaseView(32326);
            glyphNames[202] = VectorSite.IncreaseView(32343);
            glyphNames[203] = VectorSite.IncreaseView(32352);
            glyphNames[205] = VectorSite.IncreaseView(32367);
            glyphNames[206] = VectorSite.IncreaseView(32392);
            glyphNames[207] = VectorSite.IncreaseView(32405);
            glyphNames[208] = VectorSite.IncreaseView(32416);
            glyphNames[225] = VectorSite.IncreaseView(32429);
            glyphNames[227] = VectorSite.IncreaseView(32434);
            glyphNames[232] = VectorSite.IncreaseView(32457);
            glyphNames[233] = VectorSite.IncreaseView(32470);
            glyphNames[234] = VectorSite.IncreaseView(32483);
            glyphNames[235] = VectorSite.IncreaseView(32488);
            glyphNames[241] = VectorSite.IncreaseView(32513);
            glyphNames[245] = VectorSite.IncreaseView(32518);
            glyphNames[248] = VectorSite.IncreaseView(32535);
            glyphNames[249] = VectorSite.IncreaseView(32548);
            glyphNames[250] = VectorSite.IncreaseView(32561);
            glyphNames[251] = VectorSite.IncreaseView(32566);
        }

		/// <summary>
		/// Builds the second table with exactly the same entries as InitializeGlyphNames. The two
		/// arrays are separate, so each can be changed without affecting the other.
		/// </summary>
		private void InitializeCodeNames()
		{
			codeNames = new string[256];

            for (int i = 0; i < codeNames.Length; i++) codeNames[i] = VectorSite.IncreaseView(30907);

            codeNames[32] = VectorSite.IncreaseView(30922);
            codeNames[33] = VectorSite.IncreaseView(30933);
            codeNames[34] = VectorSite.IncreaseView(30946);
            codeNames[35] = VectorSite.IncreaseView(30963);
            codeNames[36] = VectorSite.IncreaseView(30984);
            codeNames[37] = VectorSite.IncreaseView(30997);
            codeNames[38] = VectorSite.IncreaseView(31012);
            codeNames[39] = VectorSite.IncreaseView(31031);
            codeNames[40] = VectorSite.IncreaseView(31052);
            codeNames[41] = VectorSite.IncreaseView(31071);
            codeNames[42] = VectorSite.IncreaseView(31092);
            codeNames[43] = VectorSite.IncreaseView(31109);
            codeNames[44] = VectorSite.IncreaseView(31118);
            codeNames[45] = VectorSite.IncreaseView(31129);
            codeNames[46] = VectorSite.IncreaseView(31142);
            codeNames[47] = VectorSite.IncreaseView(31155);
            codeNames[48] = VectorSite.IncreaseView(31166);
            codeNames[49] = VectorSite.IncreaseView(31175);
            codeNames[50] = VectorSite.IncreaseView(31182);
            codeNames[51] = VectorSite.IncreaseView(31189);
            codeNames[52] = VectorSite.IncreaseView(31200);
            codeNames[53] = VectorSite.IncreaseView(31209);
            codeNames[54] = VectorSite.IncreaseView(31218);
            codeNames[55] = VectorSite.IncreaseView(31225);
            codeNames[56] = VectorSite.IncreaseView(31236);
            codeNames[57] = VectorSite.IncreaseView(31247);
            codeNames[58] = VectorSite.IncreaseView(31256);
            codeNames[59] = VectorSite.IncreaseView(31267);
            codeNames[60] = VectorSite.IncreaseView(31286);
            codeNames[61] = VectorSite.IncreaseView(31295);
            codeNames[62] = VectorSite.IncreaseView(31306);
            codeNames[63] = VectorSite.IncreaseView(31321);
            codeNames[64] = VectorSite.IncreaseView(31338);
            codeNames[65] = VectorSite.IncreaseView(31343);
            codeNames[66] = VectorSite.IncreaseView(31346);
            codeNames[67] = VectorSite.IncreaseView(31349);
            codeNames[68] = VectorSite.IncreaseView(31352);
            codeNames[69] = VectorSite.IncreaseView(31355);
            codeNames[70] = VectorSite.IncreaseView(31358);
            codeNames[71] = VectorSite.IncreaseView(31361);
            codeNames[72] = VectorSite.IncreaseView(166);
            codeNames[73] = VectorSite.IncreaseView(31364);
            codeNames[74] = VectorSite.IncreaseView(31367);
            codeNames[75] = VectorSite.IncreaseView(31370);
            codeNames[76] = VectorSite.IncreaseView(31373);
            codeNames[77] = VectorSite.IncreaseView(31376);
            codeNames[78] = VectorSite.IncreaseView(31379);
            codeNames[79] = VectorSite.IncreaseView(31382);
            codeNames[80] = VectorSite.IncreaseView(31385);
            codeNames[81] = VectorSite.IncreaseView(31388);
            codeNames[82] = VectorSite.IncreaseView(31391);
            codeNames[83] = VectorSite.IncreaseView(31394);
            codeNames[84] = VectorSite.IncreaseView(31397);
            codeNames[85] = VectorSite.IncreaseView(31400);
            codeNames[86] = VectorSite.IncreaseView(163);
            codeNames[87] = VectorSite.IncreaseView(31403);
            codeNames[88] = VectorSite.IncreaseView(31406);
            codeNames[89] = VectorSite.IncreaseView(31409);
            codeNames[90] = VectorSite.IncreaseView(31412);
            codeNames[91] = VectorSite.IncreaseView(31415);
            codeNames[92] = VectorSite.IncreaseView(31438);
            codeNames[93] = VectorSite.IncreaseView(31457);
            codeNames[94] = VectorSite.IncreaseView(31482);
            codeNames[95] = VectorSite.IncreaseView(31505);
            codeNames[96] = VectorSite.IncreaseView(31526);
            codeNames[97] = VectorSite.IncreaseView(31545);
            codeNames[98] = VectorSite.IncreaseView(31548);
            codeNames[99] = VectorSite.IncreaseView(31551);
            codeNames[100] = VectorSite.IncreaseView(31554);
            codeNames[101] = VectorSite.IncreaseView(31557);
            codeNames[102] = VectorSite.IncreaseView(31560);
            codeNames[103] = VectorSite.IncreaseView(31563);
            codeNames[104] = VectorSite.IncreaseView(31566);
            codeNames[105] = VectorSite.IncreaseView(31569);
            codeNames[106] = VectorSite.IncreaseView(31572);
            codeNames[107] = VectorSite.IncreaseView(31575);
            codeNames[108] = VectorSite.IncreaseView(31578);
            codeNames[109] = VectorSite.IncreaseView(31581);
            codeNames[110] = VectorSite.IncreaseView(31584);
            codeNames[111] = VectorSite.IncreaseView(31587);
            codeNames[112] = VectorSite.IncreaseView(31590);
            codeNames[113] = VectorSite.IncreaseView(31593);
            codeNames[114] = VectorSite.IncreaseView(31596);
            codeNames[115] = VectorSite.IncreaseView(31599);
            codeNames[116] = VectorSite.IncreaseView(31602);
            codeNames[117] = VectorSite.IncreaseView(31605);
            codeNames[118] = VectorSite.IncreaseView(31608);
            codeNames[119] = VectorSite.IncreaseView(31611);
            codeNames[120] = VectorSite.IncreaseView(31614);
            codeNames[121] = VectorSite.IncreaseView(31617);
            codeNames[122] = VectorSite.IncreaseView(31620);
            codeNames[123] = VectorSite.IncreaseView(31623);
            codeNames[124] = VectorSite.IncreaseView(31642);
            codeNames[125] = VectorSite.IncreaseView(31649);
            codeNames[126] = VectorSite.IncreaseView(31670);
            codeNames[161] = VectorSite.IncreaseView(31691);
            codeNames[162] = VectorSite.IncreaseView(31712);
            codeNames[163] = VectorSite.IncreaseView(31721);
            codeNames[164] = VectorSite.IncreaseView(31738);
            codeNames[165] = VectorSite.IncreaseView(31755);
            codeNames[166] = VectorSite.IncreaseView(31762);
            codeNames[167] = VectorSite.IncreaseView(31775);
            codeNames[168] = VectorSite.IncreaseView(44713);
            codeNames[169] = VectorSite.IncreaseView(31807);
            codeNames[170] = VectorSite.IncreaseView(31830);
            codeNames[171] = VectorSite.IncreaseView(31855);
            codeNames[172] = VectorSite.IncreaseView(31882);
            codeNames[173] = VectorSite.IncreaseView(31909);
            codeNames[174] = VectorSite.IncreaseView(31938);
            codeNames[175] = VectorSite.IncreaseView(31943);
            codeNames[177] = VectorSite.IncreaseView(31948);
            codeNames[178] = VectorSite.IncreaseView(31961);
            codeNames[179] = VectorSite.IncreaseView(31974);
            codeNames[180] = VectorSite.IncreaseView(31993);
            codeNames[182] = VectorSite.IncreaseView(32022);
            codeNames[183] = VectorSite.IncreaseView(32041);
            codeNames[184] = VectorSite.IncreaseView(32054);
            codeNames[185] = VectorSite.IncreaseView(32083);
            codeNames[186] = VectorSite.IncreaseView(32108);
            codeNames[187] = VectorSite.IncreaseView(32135);
            codeNames[188] = VectorSite.IncreaseView(32164);
            codeNames[189] = VectorSite.IncreaseView(32181);
            codeNames[191] = VectorSite.IncreaseView(32204);
            codeNames[193] = VectorSite.IncreaseView(32229);
            codeNames[194] = VectorSite.IncreaseView(32240);
            codeNames[195] = VectorSite.IncreaseView(32251);
            codeNames[196] = VectorSite.IncreaseView(32272);
            codeNames[197] = VectorSite.IncreaseView(32283);
            codeNames[198] = VectorSite.IncreaseView(32296);
            codeNames[199] = VectorSite.IncreaseView(32307);
            codeNames[200] = VectorSite.IncreaseView(32326);
            codeNames[202] = VectorSite.IncreaseView(32343);
            codeNames[203] = VectorSite.IncreaseView(32352);
            codeNames[205] = VectorSite.IncreaseView(32367);
            codeNames[206] = VectorSite.IncreaseView(32392);
            codeNames[207] = VectorSite.IncreaseView(32405);
            codeNames[208] = VectorSite.IncreaseView(32416);
            codeNames[225] = VectorSite.IncreaseView(32429);
            codeNames[227] = VectorSite.IncreaseView(32434);
            codeNames[232] = VectorSite.IncreaseView(32457);
            codeNames[233] = VectorSite.IncreaseView(32470);
            codeNames[234] = VectorSite.IncreaseView(32483);
            codeNames[235] = VectorSite.IncreaseView(32488);
            codeNames[241] = VectorSite.IncreaseView(32513);
            codeNames[245] = VectorSite.IncreaseView(32518);
            codeNames[248] = VectorSite.IncreaseView(32535);
            codeNames[249] = VectorSite.IncreaseView(32548);
            codeNames[250] = VectorSite.IncreaseView(32561);
            codeNames[251] = VectorSite.IncreaseView(32566);
		}

        /// <summary>
        /// The identity mapping: the character code is used directly as the glyph code.
        /// </summary>
        internal override int OpenPage(int code)
		{
			return code;
		}

		/// <summary>
		/// Creates a new TreeNodeHelper over this font for each call and returns whatever glyph
		/// definition it builds for the code into the given path.
		/// </summary>
		protected override GlyphDefinition HideAddin(int glyphCode, double fontSize, ExtensibleGraphicPath path)
		{
			TreeNodeHelper blackTextGlyphBuilder = new TreeNodeHelper(this);
			GlyphDefinition result = blackTextGlyphBuilder.ReduceVector(glyphCode, path);
			
			return result;
		}

		/// <summary>
		/// Linear search of the inherited propStoreDisposed table for an exact name match. It
		/// returns the first matching index. The result is 0 both when the name sits at index 0 and
		/// when it is not found at all, so callers cannot tell those two cases apart.
		/// </summary>
		internal override int RemoveOptions(string glyphName)
		{
			int index = 0;
			
            for (int i = 0; i < propStoreDisposed.Length; i++)
			{
				if (propStoreDisposed[i] == glyphName)
				{
					index = i;
					break;
				}
			}
			
            // Without a match, index keeps its initial value of 0.
            return index;
		}

		/// <summary>
		/// Resolves the code to a name through propStoreDisposed and then looks that name up in
		/// charStrings. It returns null when the code is out of range, when the slot is null, or
		/// when no char string has that name.
		/// </summary>
		internal byte[] CopyProject(int code)
		{
			byte[] result = null;

			// The code must be below 256 and also below the table's actual length, so a shorter
			// table is still indexed safely.
			if (code >= 0 && code < 256 && code < propStoreDisposed.Length)
			{
				string glyphName = propStoreDisposed[code];
				
                if (glyphName != null) charStrings.TryGetValue(glyphName, out result);
			}

			return result;
		}

		/// <summary>
		/// Same lookup as CopyProject, but the name comes from codeNames, which ParseClearText
		/// overrides from the font's own encoding. Codes outside 0–255 return null.
		/// </summary>
		internal byte[] DeleteFile(int code)
		{
			byte[] result = null;

			if (code >= 0 && code < 256)
			{
				string glyphName = codeNames[code];

				if (glyphName != null) charStrings.TryGetValue(glyphName, out result);
			}

			return result;
		}

		/// <summary>
		/// Returns the decrypted subroutine stored under the index, or null when none was parsed
		/// for it.
		/// </summary>
		internal byte[] HideDirectory(int index)
		{
			byte[] result = null;
			bool shown = subroutines.TryGetValue(index, out result);

			return result;
		}

		/// <summary>
		/// Main loading sequence. It reads up to 16384 bytes of clear text, then up to 256000 bytes
		/// of the encrypted body. It decrypts the body and parses the header and body in a fixed
		/// order, and finally publishes a single Unicode encoding record.
		/// </summary>
		internal void CheckAssembly(Stream stream)
		{	
			byte[] clearText = new byte[16384];
			// Stops right after the marker that ends the clear part, so the stream is left at the
			// start of the encrypted part.
			int clearTextLength = ReadClearText(stream, clearText);
			byte[] encrypted = new byte[256000];
			// Bytes beyond the 256000-byte buffer are not read, so entries past that point are
			// never parsed.
			int encryptedLength = ReadEncryptedPart(stream, encrypted);


			int encryptedOffset = 0;

			// A body that begins with byte 0x80 followed by a type byte of 1 or 2 carries a
			// six-byte binary segment header. That header is skipped before decryption.
			if (encrypted[0] == 128)
			{
				if (encrypted[1] == 1 || encrypted[1] == 2)
				{
					encryptedOffset = 6;
				}
			}

			// Whole-body decryption with key 55665, dropping the first 4 plaintext bytes. The
			// returned array is shorter by those 4 bytes plus any header offset, so the length is
			// refreshed from it.
			encrypted = Decrypt(encrypted, encryptedOffset, encryptedLength, 55665, 4);
			encryptedLength = encrypted.Length;

			// The clear text is parsed only now, but it does not depend on the encrypted data.
			ParseClearText(clearText, clearTextLength);
			
			// lenIV has to be read before ParseSubroutines and ParseCharStrings, because each of
			// them passes lenIV as the skip count to Decrypt.
			ParseLenIV(encrypted, encryptedLength);

			ParseSubroutines(encrypted, encryptedLength);
			ParseCharStrings(encrypted, encryptedLength);
			// QuoteDialog receives the number of distinct char string names that were parsed.
			QuoteDialog = charStrings.Count;

			if (fontMatrix == null)
			{
				lockID = 1000;
			}
			else
			{
				// Derives units per em from the matrix scale, rounding half up. For example, M11 =
				// 0.001 gives 1/0.001 + 0.5 = 1000.5, which truncates to 1000, and M11 = 0.0005
				// gives 2000.
				lockID = (ushort)(1.0 / fontMatrix.M11 + .5);
			}

			// Exactly one encoding record is exposed, regardless of what encoding the font
			// declared.
			encodingRecords = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable unicodeEnconding = new OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the cmap pairing for Unicode BMP.
			unicodeEnconding.PlatformID = 0x0003;
			unicodeEnconding.EncodingID = 0x0001;

			unicodeEnconding.Encoding = Core.Encodings.PdfFontEncoding.Unicode;
			encodingRecords[0] = unicodeEnconding;

			// The same record object is also stored in the inherited parentAddress field.
			parentAddress = unicodeEnconding;
		}
    
        /// <summary>
        /// Copies bytes one at a time until the buffer is full, the stream ends, or a
        /// five-character marker ending in byte 0x63 has just been read. After each 0x63 the last
        /// five stored bytes are compared backwards against the marker.
        /// </summary>
        private int ReadClearText(Stream stream, byte[] buffer)
		{
			int pos = 0;
			
            while (pos < buffer.Length)
			{
				int next = stream.ReadByte();

				if (next == -1) break;

				buffer[pos] = (byte)next;
				
                // Only a byte equal to the marker's last character can complete it, so the
                // backwards check runs only then.
                if (buffer[pos] == 0x63)
				{
					string marker = VectorSite.IncreaseView(44732);

					int markerPos = 4;
					int cur = pos;
					bool found = true;

					// Walks the buffer backwards from the current byte while walking the marker
					// from its fifth character down to its first.
					for (; cur >= 0 && markerPos >= 0; cur--, markerPos--)
					{
						if (buffer[cur] != marker[markerPos])
						{
							found = false;
							break;
						}
					}

					// If the buffer start was reached before markerPos fell to zero, the match is
					// rejected.
					if (markerPos > 0) found = false;

					if (found) break;
				}

				pos++;
			}

			// On a match, pos still points at the final marker byte, which has been stored and
			// consumed but is excluded from the returned length.
			return pos;

		}
		
        /// <summary>
        /// Positions the stream on the first byte after any spaces, CR or LF, then reads the rest
        /// of the stream into the buffer, capped at its size. The stream must be seekable, because
        /// Position and Length are used.
        /// </summary>
        private int ReadEncryptedPart(Stream stream, byte[] buffer)
		{
			int cur = stream.ReadByte();
			
			// Only space, LF and CR are skipped; tabs and other bytes stop the loop.
			while (cur == 0x20 || cur == 0x0A || cur == 0x0D)
			{
				cur = stream.ReadByte();
			}
			
            // The loop has already consumed the first non-whitespace byte, so stepping back one
            // byte puts it back in front of the read.
            stream.Position = stream.Position - 1;
			
            int len = (int)(stream.Length - stream.Position);
			// A single Read call supplies the data, and its return value is what the caller uses
			// as the length.
			int bytesRead = stream.Read(buffer, 0, Math.Min(len, buffer.Length));

			return bytesRead;
		}

        /// <summary>
        /// Applies the Type 1 decryption stream cipher to length bytes from offset. Each plaintext
        /// byte is cipher XOR (r &gt;&gt; 8), then r = (cipher + r) * 52845 + 22719. The first skip
        /// plaintext bytes are discarded, and a negative skip means a plain copy.
        /// </summary>
        private byte[] Decrypt(byte[] data, int offset, int length, int key, int skip)
		{
			byte[] result = null;

			// Clamps the length so it never runs past the end of data and is never negative.
			length = Math.Max(0, Math.Min(length, data.Length - offset));
			
            // A negative skip, as with lenIV = -1, selects the unencrypted copy branch below.
            if (skip >= 0)
			{
				result = new byte[Math.Max(0, length - skip)];
				int c1 = 52845;
				int c2 = 22719;
				long r = key;

				for (int i = offset; i < offset + length; i++)
				{
					// Worked example: with key 55665, r >> 8 is 217, so the first output byte is
					// cipher XOR 217. That byte is discarded when it falls inside skip.
					if (i - offset >= skip) result[i - offset - skip] = (byte)(data[i] ^ (r >> 8));
					// r is not masked to 16 bits. Only bits 8–15 are used, and the low 16 bits of
					// sums and products depend only on the low 16 bits of their inputs, so
					// wrapping arithmetic still gives the right key stream.
					r = ((data[i] + r) * c1 + c2);
				}
			}
			else
			{
				// The bytes are copied unchanged and nothing is skipped.
				result = new byte[length];
				Buffer.BlockCopy(data, offset, result, 0, length);
			}

			return result;
		}

		/// <summary>
		/// Right-to-left pattern search using a bad-character shift table. It returns the 0-based
		/// index where the pattern starts, or -1. Example: searching for "ab" in "xab" gives a
		/// mismatch at index 1 with a shift of 1, then matches at indexes 2 and 1, and returns 1.
		/// </summary>
		private int FindPattern(byte[] data, int start, int end, string pattern)
		{
			int i, j;

			// Characters absent from the pattern allow a shift of the full pattern length.
			for (j = 0; j < 256; j++)
			{
				shiftTable[j] = pattern.Length;
			}

			// A later occurrence of a character overwrites an earlier one, so each character maps
			// to its distance from the end of the pattern at its rightmost position.
			for (j = 1; j <= pattern.Length; j++)
			{
				shiftTable[pattern[j - 1]] = pattern.Length - j;
			}

			int m = pattern.Length;
			int n = data.Length;
			
            i = m;
			
            j = i;
			
            // i and j are 1-based positions into data and pattern. A match moves both left; a
            // mismatch advances i by the larger of the table shift and the amount already matched
            // plus one, then restarts j at the pattern's end.
            do
			{
				if (data[i - 1] == pattern[j - 1]) { i--; j--; }
				else
				{
					if (m - j + 1 > shiftTable[data[i - 1]])i = i + m - j + 1;
					else i = i + shiftTable[data[i - 1]];

					j = m;
				}
			}
			while (j >= 1 && i <= n);

			// The loop ending with i past the data means no match was found. After a full match, i
			// is the start index, which is always below n.
			if (i >= n) return -1;

			// Callers add the marker length to this start index to reach the value that follows
			// it.
			return i;
		}
		
        /// <summary>
        /// Skips spaces, CR and LF, then copies bytes up to the next such delimiter into token. It
        /// returns the position of that delimiter, or end. Tabs are treated as part of a token.
        /// </summary>
        private int ReadToken(byte[] data, int pos, int end, byte[] token, out int tokenLength)
		{
			int index = 0;

			while (pos < end && (data[pos] == 0x20 || data[pos] == 0x0D || data[pos] == 0x0A)) pos++;

			// pos advances over the whole token even when it is longer than the buffer, so later
			// parsing stays aligned.
			while (pos < end && data[pos] != 0x20 && data[pos] != 0x0D && data[pos] != 0x0A)
			{
				// Bytes beyond the buffer size are dropped, and tokenLength reports only the bytes
				// actually kept.
				if (index < token.Length)
				{
					token[index] = data[pos];
					index++;
				}
				pos++;
			}


			tokenLength = index;

			// The returned position is the delimiter itself, not the byte after it.
			return pos;
		}

		/// <summary>
		/// Tokenizes like ReadToken, then converts the token to a decimal value from right to left.
		/// Example: "123" gives 3*1 + 2*10 + 1*100 = 123. An empty token yields 0.
		/// </summary>
		private int ReadInteger(byte[] data, int pos, int end, byte[] token, out int value)
		{
			int index = 0;

			while (pos < end && (data[pos] == 0x20 || data[pos] == 0x0D || data[pos] == 0x0A)) pos++;

			while (pos < end && data[pos] != 0x20 && data[pos] != 0x0D && data[pos] != 0x0A)
			{
				if (index < token.Length)
				{
					token[index] = data[pos];
					index++;
				}
				pos++;
			}
			
            // Characters are not validated: each byte contributes its offset from '0', whatever it
            // is.
            value = 0;
			
            index--;
			
            int c = 1;
			
            // Runs from the last digit down to the first, and the place value c grows tenfold each
            // step.
            for (; index >= 0; index--)
			{
				value = value + (token[index] - 0x30) * c;
				c = c * 10;
			}

			return pos;
		}
		
        /// <summary>
        /// Reads numbers from a bracketed list such as "[0.001 0 0 0.001 0 0]". An optional opening
        /// character is skipped, and reading stops at the token that ends with the closing
        /// character.
        /// </summary>
        private double[] ReadNumberArray(byte[] data, int pos, int end, char openChar, char closeChar)
		{
			List<double> result = new List<double>();
			int length = 0;
			double x = 0.0;
			bool done = false;

			while (pos < end && pos < data.Length && (data[pos] == 0x20 || data[pos] == 0x0D || data[pos] == 0x0A)) pos++;

			if (pos < end && pos < data.Length)
			{
				// The opening character is skipped only when it is the first non-whitespace byte,
				// so "[0.001" and "[ 0.001" both work.
				if (data[pos] == openChar)
				{
					pos++;
				}

				do
				{
					pos = ReadToken(data, pos, end, this.tokenBuffer, out length);

					if (length == 0 || pos >= end)
					{
						break;
					}

					// A closing character glued to a number, as in "0]", is stripped and ends the
					// list after that number. A bare "]" token ends the list without adding a
					// value.
					if (this.tokenBuffer[length - 1] == closeChar)
					{
						length--;

						if (length == 0)
						{
							break;
						}

						done = true;
					}

					// A token that fails to parse still adds 0, because TryParse sets x to 0 on
					// failure. InvariantCulture makes '.' the decimal separator on every device
					// locale.
					bool success = double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, length),
												   NumberStyles.Float,
												   CultureInfo.InvariantCulture, out x);

					result.Add(x);
				}
				while (!done);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Compares a byte token with a string character by character. The lengths must match
		/// exactly, so a prefix is not a match.
		/// </summary>
		private bool TokenEquals(byte[] token, int tokenLength, string text)
		{
			if (tokenLength != text.Length) return false;
			
            for (int i = 0; i < tokenLength; i++)
			{
				if (token[i] != text[i])
				{
					return false;
				}
			}
			
            return true;
		}

		/// <summary>
		/// Scans the clear-text header for three independent markers. The first is followed by six
		/// numbers that become fontMatrix. The second is followed by four numbers that become the
		/// inherited bounding box. The third is followed by the encoding, whose explicit entries
		/// override both name tables. Each marker is optional, and a missing one leaves the
		/// previous value in place.
		/// </summary>
		private void ParseClearText(byte[] data, int dataLength)
		{
			int length = 0;
			int index = 0;
			// The matrix is replaced only when at least six numbers are read, so a short array
			// keeps the default matrix.
			int cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44743));

			if (cur != -1)
			{
				double[] m = ReadNumberArray(data, cur + VectorSite.IncreaseView(44743).Length, dataLength, '[', ']');

				if (m.Length >= 6)
				{
					fontMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
				}
			}

			// The bounding box is set only when at least four numbers are present.
			cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44766));

			if (cur != -1)
			{
				double[] bbox = ReadNumberArray(data, cur + VectorSite.IncreaseView(44766).Length, dataLength, '[', ']');

				if (bbox.Length >= 4)
				{
					activeCaption = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
				}
			}

			// The token right after the encoding marker is either the fixed name that sets
			// standardEncoding, or a count that starts explicit entries.
			cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44785));

			if (cur != -1)
			{
				index = ReadToken(data, cur + VectorSite.IncreaseView(44785).Length, dataLength, this.tokenBuffer, out length);
				bool startFlag = false;
				int loadingMode = -1;
				bool parsed = false;
				int s = 0;

				// When this matches, the built-in name tables are used unchanged.
				standardEncoding = TokenEquals(this.tokenBuffer, length, VectorSite.IncreaseView(44804));

				if (!standardEncoding)
				{
					string text;
					int n = 0;
					
                    // n only gates the loop below. A non-numeric token leaves n at 0 and no
                    // entries are read. Entries are read until the terminator token or the end of
                    // data, not until n of them have been read.
                    int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, length), NumberStyles.Integer , CultureInfo.InvariantCulture, out n);

					if (n > 0)
					{
						// A small state machine runs here. The entry token sets mode 1, an integer
						// in mode 1 sets the code and mode 2, and the next token in mode 2 is the
						// glyph name. Example: the entry token, then "65", then "/A" gives
						// glyphNames[65] = "A".
						while (true)
						{
							index = ReadToken(data, index, dataLength, this.tokenBuffer, out length);

							if (length == 0 || index >= dataLength)
							{
								break;
							}

							startFlag = TokenEquals(this.tokenBuffer, length, VectorSite.IncreaseView(44837));

							// The entry token is tested first, so it always restarts an entry,
							// even in the middle of one.
							if (startFlag) loadingMode = 1;
                            
                            else if (loadingMode == 1)
							{
								parsed = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, length),
												NumberStyles.Integer ,
												CultureInfo.InvariantCulture, out s);
					
								if (parsed) loadingMode = 2;
							}

							else if (loadingMode == 2)
							{
								// Codes outside 0–255 are ignored, but the state still resets so
								// the next entry parses normally.
								if (s >= 0 && s < glyphNames.Length && s < codeNames.Length)
								{
									text = Encoding.UTF8.GetString(this.tokenBuffer, 0, length);
									// The first character of the name token is removed, and the
									// rest is stored in both tables.
									glyphNames[s] = text.Substring(1);
									codeNames[s] = text.Substring(1);
								}
								loadingMode = -1;
							}


							else if (TokenEquals(this.tokenBuffer, length, VectorSite.IncreaseView(44844)))
							{
								break;
							}
						}
					}
				}
			}
		}
		
        /// <summary>
        /// Looks for a marker in the decrypted body and parses the token six bytes after its start
        /// as the new lenIV. Without the marker, or with an empty token, lenIV stays at 4.
        /// </summary>
        private void ParseLenIV(byte[] data, int dataLength)
		{

			int cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44861));

			if (cur == -1) return;

			// The skip is a fixed six bytes, so the value is read from the byte following the
			// first six of the match.
			cur += 6; 

			int length = 0;
			int index = ReadToken(data, cur, dataLength, this.tokenBuffer, out length);

			if (length > 0)
			{
				// lenIV is the out argument, so a token that fails to parse sets it to 0 rather
				// than leaving 4.
				bool success = int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, length),
											   NumberStyles.Float,
											   CultureInfo.InvariantCulture, out lenIV);
			}
		}

		/// <summary>
		/// Finds the subroutine section, reads its entry count, moves forward to the first entry
		/// token, and then parses at most that many entries. Parsing stops early when an entry
		/// makes no progress or reaches the end of data.
		/// </summary>
		private void ParseSubroutines(byte[] data, int dataLength)
		{
			int cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44874));

			if (cur == -1) return;

			cur += 6;

			int numOfKeys = 0;

			// The count is read from the token starting six bytes after the match start.
			cur = ReadInteger(data, cur, dataLength, this.tokenBuffer, out numOfKeys);

			int length = 0;

			bool done = false;

			// Skips tokens until the first entry token, or stops when data runs out.
			do
			{
				cur = ReadToken(data, cur, dataLength, this.tokenBuffer, out length);

				if (length == 0 || cur >= dataLength)
				{
					break;
				}

				done = TokenEquals(this.tokenBuffer, length, VectorSite.IncreaseView(44837));
			}
			while (!done);

			if (done)
			{
				// ReadToken stops on the delimiter right after the three-byte entry token, so
				// stepping back three bytes lets ParseSubroutine read that token again.
				cur = cur - 3; 

				// The start check stops the loop when an entry consumes nothing, which prevents
				// spinning on malformed data.
				for (int i = 0; i < numOfKeys; i++)
				{
					int start = cur;
					ParseSubroutine(data, dataLength, ref cur);
					if (cur == start || cur >= dataLength) break;
				}
			}
		}

		/// <summary>
		/// Parses one entry: the entry token, an integer index, a byte length, a keyword, and one
		/// separator byte, followed by that many encrypted bytes. It stores the result decrypted
		/// with key 4330 and lenIV, then moves pos to the end of the line.
		/// </summary>
		private void ParseSubroutine(byte[] data, int dataLength, ref int pos)
		{
			int length = 0;
			pos = ReadToken(data, pos, dataLength, this.tokenBuffer, out length);

			if (length == 0 || pos >= dataLength)
			{
				return;
			}

			// Anything other than the entry token leaves pos after that token and stores nothing.
			bool done = TokenEquals(this.tokenBuffer, length, VectorSite.IncreaseView(44837));

			if (!done) return;

			int index = 0;

			pos = ReadInteger(data, pos, dataLength, this.tokenBuffer, out index);

			// A negative index is rejected before the length is read.
			if (index < 0)
			{
				return;
			}

			int fontLength = 0;

			pos = ReadInteger(data, pos, dataLength, this.tokenBuffer, out fontLength);

			// The length must be positive and fit in the remaining data. Otherwise nothing is
			// stored and pos stays after the length token.
			if (fontLength > 0 && fontLength <= dataLength - pos)
			{
				pos = ReadToken(data, pos, dataLength, this.tokenBuffer, out length);

				// Exactly one byte separates the keyword from the binary data, so it is skipped
				// without tokenizing. The binary bytes may contain any value.
				pos = pos + 1;

				// The stored array is shorter than fontLength by lenIV bytes, or equal in length
				// when lenIV is negative.
				byte[] fontData = Decrypt(data, pos, fontLength, 4330, lenIV);
				subroutines[index] = fontData;
				pos = pos + fontLength;

				while (pos < dataLength && pos < data.Length && data[pos] != 0x0A && data[pos] != 0x0D) pos++;
			}
		}

		/// <summary>
		/// Finds the char string section and reads its entry count twelve bytes past the match
		/// start. It then moves to the first '/' and parses at most that many named entries,
		/// stopping early on no progress or end of data.
		/// </summary>
		private void ParseCharStrings(byte[] data, int dataLength)
		{
			int cur = FindPattern(data, 0, dataLength, VectorSite.IncreaseView(44887));

			if (cur == -1) return;

			// Twelve bytes are skipped to get past the matched text before the count token.
			cur += 12;

			int numOfKeys = 0;
			cur = ReadInteger(data, cur, dataLength, this.tokenBuffer, out numOfKeys);

			// The entries begin with '/' (0x2F), so any bytes in between are skipped.
			while (cur < dataLength && cur < data.Length && data[cur] != 0x2F)
			{
				cur++;
			}

			// The loop stops when ParseCharString leaves pos unchanged, for example when no '/' is
			// found.
			for (int i = 0; i < numOfKeys; i++)
			{
				int start = cur;
				ParseCharString(data, dataLength, ref cur);
				if (cur == start || cur >= dataLength) break;
			}

		}

        /// <summary>
        /// Parses one entry of the form /name, length, keyword, one separator byte, then the
        /// encrypted bytes and a trailing token. It stores the decrypted data under the name and
        /// leaves pos on the next entry's '/'.
        /// </summary>
        private void ParseCharString(byte[] data, int dataLength, ref int pos)
        {
            // The entry must start exactly at '/'. This also guarantees the name token is at least
            // one byte long before Substring(1).
            if (pos >= data.Length || data[pos] != 0x2F) return;

            int length = 0;

            pos = ReadToken(data, pos, dataLength, this.tokenBuffer, out length);

            string fileName = Encoding.UTF8.GetString(this.tokenBuffer, 0, length);
            // The leading '/' is removed, so names are stored bare.
            fileName = fileName.Substring(1);

            int fileLength = 0;

            pos = ReadInteger(data, pos, dataLength, this.tokenBuffer, out fileLength);

            // A negative length or one that overruns the data stops parsing, and pos then equals
            // the position after the length. Callers see progress and continue, but the next entry
            // will fail the '/' check.
            if (fileLength < 0 || fileLength > dataLength - pos) return;

            pos = ReadToken(data, pos, dataLength, this.tokenBuffer, out length);

            // Exactly one separator byte follows the keyword and is skipped, as in
            // ParseSubroutine.
            pos = pos + 1;

            // Each char string is decrypted independently with key 4330, and its first lenIV
            // plaintext bytes are dropped.
            byte[] fileData = Decrypt(data, pos, fileLength, 4330, lenIV);
            // A repeated name replaces the earlier data.
            charStrings[fileName] = fileData;
            pos = pos + fileLength;

            // The token after the binary data is consumed, and the whitespace that follows is
            // skipped so the next call finds its '/' at pos.
            pos = ReadToken(data, pos, dataLength, this.tokenBuffer, out length);

            while (pos < dataLength && pos < data.Length && (data[pos] == 0x20 || data[pos] == 0x0D || data[pos] == 0x0A)) pos++;
        }
	}
}
