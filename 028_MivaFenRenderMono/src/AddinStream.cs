/*
 * Parses a font program made of a clear-text dictionary followed by an encrypted section, and
 * serves the glyph and subroutine programs it contains. SaveAspect drives the whole load: it reads
 * the clear text up to a marker, reads the rest of the stream, and decrypts that rest with key
 * 55665, dropping 4 leading bytes. It then reads the font matrix, bounding box and encoding from
 * the clear text, and reads the skip count, subroutines and charstrings from the decrypted bytes,
 * decrypting each entry again with key 4330. JoinView, EditSymbol and OrderNode return nothing
 * useful until SaveAspect has run. The parsing helpers share tokenBuffer and shiftTable, so one
 * instance can only parse one font at a time.
 */
namespace MivaFen.Render.Mono
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Globalization;
	using System.IO;

	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Graphics;


	/// <summary>
	/// Loads a Type 1 font program and provides its glyph programs.
	/// </summary>
    internal class AddinStream : MenuStack
    {
		/// <summary>
		/// Set by ReadFontDictionary when the token after the encoding keyword equals the
		/// FindBuilder(43187) string; when true, the built-in name tables are left as the
		/// constructor filled them.
		/// </summary>
		private bool usesStandardEncoding;
        /// <summary>
        /// Starts as a default PdfMatrix and is replaced only when at least six numbers follow the
        /// matrix keyword; SaveAspect derives timerInstance from its M11 entry.
        /// </summary>
        private PdfMatrix fontMatrix;

        /// <summary>
        /// Scratch buffer shared by every token read; each read overwrites it, so a token must be
        /// decoded before the next read. A token longer than 1024 bytes is split across reads.
        /// </summary>
        private byte[] tokenBuffer;
        /// <summary>
        /// Filled with the same entries as glyphNames, and changed in step with it by
        /// ReadFontDictionary; EditSymbol maps codes to names through this table.
        /// </summary>
        private string[] encodingNames;
        /// <summary>
        /// Code-to-name table of 256 entries, handed out as is through SplitMenu.
        /// </summary>
        private string[] glyphNames;

        /// <summary>
        /// Leading bytes dropped from each decrypted subroutine and charstring; stays 4 unless
        /// ReadSkipBytes finds a value in the decrypted data.
        /// </summary>
        private int skipBytesCount;
        /// <summary>
        /// Bad-character shift table for FindKeyword, indexed by byte value and rebuilt on every
        /// call.
        /// </summary>
        private int[] shiftTable;
		/// <summary>
		/// Decrypted subroutine programs keyed by the index written in the data; a repeated index
		/// overwrites the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Decrypted glyph programs keyed by glyph name with its leading character removed; a
		/// repeated name overwrites the earlier entry.
		/// </summary>
		private Dictionary<string, byte[]> charStrings;
		/// <summary>
		/// Null until SaveAspect runs, which sets it to a single record.
		/// </summary>
		private OtfEncodingRecordTable[] encodingRecords;

		/// <summary>
		/// Initializes a new instance of the AddinStream class.
		/// </summary>
        internal AddinStream()
        {
            this.fontMatrix = new PdfMatrix();
            this.tokenBuffer = new byte[1024];
            this.shiftTable = new int[256];
            this.skipBytesCount = 4;
            this.subroutines = new Dictionary<int, byte[]>();
            this.charStrings = new Dictionary<string, byte[]>();
            this.urlInitialized = DockingPaneLayout.captionCollection;

            // Both name tables must exist before ReadFontDictionary can write encoding overrides
            // into them.
            this.InitializeGlyphNames();
            this.InitializeEncodingNames();
        }
		/// <summary>
		/// Gets a value indicating whether the font program uses the standard encoding.
		/// </summary>
		/// <value><c>true</c> if the font program uses the standard encoding; otherwise, <c>false</c>.</value>
		internal bool CloseServer
		{
			get
			{
				// Stays false until SaveAspect has read the encoding entry, and stays false when
				// that entry is not the standard marker.
				return this.usesStandardEncoding;
			}
		}

		internal override string[] SplitMenu
		{
			get
			{
				// Returns the same array instance, with no copy, so overrides that
				// ReadFontDictionary writes later still show through a reference taken earlier.
				return this.glyphNames;
			}
		}

		internal override OtfEncodingRecordTable[] ConnectClient
		{
			get
			{
				// Null before SaveAspect; afterwards it holds the one record SaveAspect builds.
				return this.encodingRecords;
			}
		}

		/// <summary>
		/// Determines whether the stream starts with a recognized font program header.
		/// </summary>
		/// <param name="stream">The font program stream.</param>
		/// <returns>True if the header is recognized otherwise false.</returns>
		internal static bool ReplaceDatabase(Stream stream)
		{
			// Consumes up to 24 bytes from the stream and does not rewind, so a caller that loads
			// the same stream afterwards must reset its position first.
			byte[] header = new byte[24];
			int bytesRead = stream.Read(header, 0, header.Length);
			// All 24 bytes are decoded whatever the read returned; on a shorter stream the unread
			// tail is zero and decodes to NUL characters, which cannot match either marker.
			string headerText = Encoding.UTF8.GetString(header, 0, header.Length);

			// Two header markers are accepted: the FindBuilder(43046) string first, then the
			// FindBuilder(43067) string; a match anywhere in the 24 characters counts.
			if (headerText.IndexOf(PartitionStream.FindBuilder(43046)) == -1)
			{
				return headerText.IndexOf(PartitionStream.FindBuilder(43067)) != -1;
			}
			return true;
		}
		/// <summary>
		/// Initializes the character code to glyph name table.
		/// </summary>
		private void InitializeGlyphNames()
		{
            // Every code starts with the FindBuilder(29085) entry, so any code not assigned below,
            // such as 0 to 31, 127 to 160 or 176, keeps that default.
            this.glyphNames = new string[256];
            for (int i = 0; i < this.glyphNames.Length; i++)
            {
                this.glyphNames[i] = PartitionStream.FindBuilder(29085);
            }

			// Codes 32 to 126 each get their own entry from a run of resource ids.
			this.glyphNames[32] = PartitionStream.FindBuilder(29100);
			this.glyphNames[33] = PartitionStream.FindBuilder(29111);
			this.glyphNames[34] = PartitionStream.FindBuilder(29124);
			this.glyphNames[35] = PartitionStream.FindBuilder(29141);
			this.glyphNames[36] = PartitionStream.FindBuilder(29162);
			this.glyphNames[37] = PartitionStream.FindBuilder(29175);
			this.glyphNames[38] = PartitionStream.FindBuilder(29190);
			this.glyphNames[39] = PartitionStream.FindBuilder(29209);
			this.glyphNames[40] = PartitionStream.FindBuilder(29230);
			this.glyphNames[41] = PartitionStream.FindBuilder(29249);
			this.glyphNames[42] = PartitionStream.FindBuilder(29270);
			this.glyphNames[43] = PartitionStream.FindBuilder(29287);
			this.glyphNames[44] = PartitionStream.FindBuilder(29296);
			this.glyphNames[45] = PartitionStream.FindBuilder(29307);
			this.glyphNames[46] = PartitionStream.FindBuilder(29320);
			this.glyphNames[47] = PartitionStream.FindBuilder(29333);
			this.glyphNames[48] = PartitionStream.FindBuilder(29344);
			this.glyphNames[49] = PartitionStream.FindBuilder(29353);
			this.glyphNames[50] = PartitionStream.FindBuilder(29360);
			this.glyphNames[51] = PartitionStream.FindBuilder(29367);
			this.glyphNames[52] = PartitionStream.FindBuilder(29378);
			this.glyphNames[53] = PartitionStream.FindBuilder(29387);
			this.glyphNames[54] = PartitionStream.FindBuilder(29396);
			this.glyphNames[55] = PartitionStream.FindBuilder(29403);
			this.glyphNames[56] = PartitionStream.FindBuilder(29414);
			this.glyphNames[57] = PartitionStream.FindBuilder(29425);
			this.glyphNames[58] = PartitionStream.FindBuilder(29434);
			this.glyphNames[59] = PartitionStream.FindBuilder(29445);
			this.glyphNames[60] = PartitionStream.FindBuilder(29464);
			this.glyphNames[61] = PartitionStream.FindBuilder(29473);
			this.glyphNames[62] = PartitionStream.FindBuilder(29484);
			this.glyphNames[63] = PartitionStream.FindBuilder(29499);
			this.glyphNames[64] = PartitionStream.FindBuilder(29516);
			this.glyphNames[65] = PartitionStream.FindBuilder(29521);
			this.glyphNames[66] = PartitionStream.FindBuilder(29524);
			this.glyphNames[67] = PartitionStream.FindBuilder(29527);
			this.glyphNames[68] = PartitionStream.FindBuilder(29530);
			this.glyphNames[69] = PartitionStream.FindBuilder(29533);
			this.glyphNames[70] = PartitionStream.FindBuilder(29536);
			this.glyphNames[71] = PartitionStream.FindBuilder(29539);
			this.glyphNames[72] = PartitionStream.FindBuilder(29542);
			this.glyphNames[73] = PartitionStream.FindBuilder(29545);
			this.glyphNames[74] = PartitionStream.FindBuilder(29548);
			this.glyphNames[75] = PartitionStream.FindBuilder(29551);
			this.glyphNames[76] = PartitionStream.FindBuilder(29554);
			this.glyphNames[77] = PartitionStream.FindBuilder(29557);
			this.glyphNames[78] = PartitionStream.FindBuilder(29560);
			this.glyphNames[79] = PartitionStream.FindBuilder(29563);
			this.glyphNames[80] = PartitionStream.FindBuilder(29566);
			this.glyphNames[81] = PartitionStream.FindBuilder(29569);
			this.glyphNames[82] = PartitionStream.FindBuilder(29572);
			this.glyphNames[83] = PartitionStream.FindBuilder(29575);
			this.glyphNames[84] = PartitionStream.FindBuilder(29578);
			this.glyphNames[85] = PartitionStream.FindBuilder(29581);
			this.glyphNames[86] = PartitionStream.FindBuilder(29584);
			this.glyphNames[87] = PartitionStream.FindBuilder(29587);
			this.glyphNames[88] = PartitionStream.FindBuilder(29590);
			this.glyphNames[89] = PartitionStream.FindBuilder(29593);
			this.glyphNames[90] = PartitionStream.FindBuilder(29596);
			this.glyphNames[91] = PartitionStream.FindBuilder(29599);
			this.glyphNames[92] = PartitionStream.FindBuilder(29622);
			this.glyphNames[93] = PartitionStream.FindBuilder(29641);
			this.glyphNames[94] = PartitionStream.FindBuilder(29666);
			this.glyphNames[95] = PartitionStream.FindBuilder(29689);
			this.glyphNames[96] = PartitionStream.FindBuilder(29710);
			this.glyphNames[97] = PartitionStream.FindBuilder(29729);
			this.glyphNames[98] = PartitionStream.FindBuilder(29732);
			this.glyphNames[99] = PartitionStream.FindBuilder(29735);
			this.glyphNames[100] = PartitionStream.FindBuilder(29738);
			this.glyphNames[101] = PartitionStream.FindBuilder(29741);
			this.glyphNames[102] = PartitionStream.FindBuilder(29744);
			this.glyphNames[103] = PartitionStream.FindBuilder(29747);
			this.glyphNames[104] = PartitionStream.FindBuilder(29750);
			this.glyphNames[105] = PartitionStream.FindBuilder(29753);
			this.glyphNames[106] = PartitionStream.FindBuilder(29756);
			this.glyphNames[107] = PartitionStream.FindBuilder(29759);
			this.glyphNames[108] = PartitionStream.FindBuilder(29762);
			this.glyphNames[109] = PartitionStream.FindBuilder(29765);
			this.glyphNames[110] = PartitionStream.FindBuilder(29768);
			this.glyphNames[111] = PartitionStream.FindBuilder(29771);
			this.glyphNames[112] = PartitionStream.FindBuilder(29774);
			this.glyphNames[113] = PartitionStream.FindBuilder(29777);
			this.glyphNames[114] = PartitionStream.FindBuilder(29780);
			this.glyphNames[115] = PartitionStream.FindBuilder(29783);
			this.glyphNames[116] = PartitionStream.FindBuilder(29786);
			this.glyphNames[117] = PartitionStream.FindBuilder(29789);
			this.glyphNames[118] = PartitionStream.FindBuilder(29792);
			this.glyphNames[119] = PartitionStream.FindBuilder(29795);
			this.glyphNames[120] = PartitionStream.FindBuilder(29798);
			this.glyphNames[121] = PartitionStream.FindBuilder(29801);
			this.glyphNames[122] = PartitionStream.FindBuilder(29804);
			this.glyphNames[123] = PartitionStream.FindBuilder(29807);
			this.glyphNames[124] = PartitionStream.FindBuilder(29826);
			this.glyphNames[125] = PartitionStream.FindBuilder(29833);
			this.glyphNames[126] = PartitionStream.FindBuilder(29854);

			// Upper codes are assigned only where listed; the gaps (176, 181, 190, 192, 201, 204,
			// 209 to 224 and others) keep the default entry.
			this.glyphNames[161] = PartitionStream.FindBuilder(29875);
			this.glyphNames[162] = PartitionStream.FindBuilder(29896);
			this.glyphNames[163] = PartitionStream.FindBuilder(29905);
			this.glyphNames[164] = PartitionStream.FindBuilder(29922);
			this.glyphNames[165] = PartitionStream.FindBuilder(29939);
			this.glyphNames[166] = PartitionStream.FindBuilder(29946);
			this.glyphNames[167] = PartitionStream.FindBuilder(29959);
			this.glyphNames[168] = PartitionStream.FindBuilder(43096);
			this.glyphNames[169] = PartitionStream.FindBuilder(29991);
			this.glyphNames[170] = PartitionStream.FindBuilder(30014);
			this.glyphNames[171] = PartitionStream.FindBuilder(30039);
			this.glyphNames[172] = PartitionStream.FindBuilder(30066);
			this.glyphNames[173] = PartitionStream.FindBuilder(30093);
			this.glyphNames[174] = PartitionStream.FindBuilder(30122);
			this.glyphNames[175] = PartitionStream.FindBuilder(30127);

			this.glyphNames[177] = PartitionStream.FindBuilder(30132);
			this.glyphNames[178] = PartitionStream.FindBuilder(30145);
			this.glyphNames[179] = PartitionStream.FindBuilder(30158);
			this.glyphNames[180] = PartitionStream.FindBuilder(30177);

			this.glyphNames[182] = PartitionStream.FindBuilder(30206);
			this.glyphNames[183] = PartitionStream.FindBuilder(30225);
			this.glyphNames[184] = PartitionStream.FindBuilder(30238);
			this.glyphNames[185] = PartitionStream.FindBuilder(30267);
			this.glyphNames[186] = PartitionStream.FindBuilder(30292);
			this.glyphNames[187] = PartitionStream.FindBuilder(30319);
			this.glyphNames[188] = PartitionStream.FindBuilder(30348);
			this.glyphNames[189] = PartitionStream.FindBuilder(30365);

			this.glyphNames[191] = PartitionStream.FindBuilder(30388);

			this.glyphNames[193] = PartitionStream.FindBuilder(30413);
			this.glyphNames[194] = PartitionStream.FindBuilder(30424);
			this.glyphNames[195] = PartitionStream.FindBuilder(30435);
			this.glyphNames[196] = PartitionStream.FindBuilder(30456);
			this.glyphNames[197] = PartitionStream.FindBuilder(30467);
			this.glyphNames[198] = PartitionStream.FindBuilder(30480);
			this.glyphNames[199] = PartitionStream.FindBuilder(30491);
			this.glyphNames[200] = PartitionStream.FindBuilder(30510);

			this.glyphNames[202] = PartitionStream.FindBuilder(30527);

			this.glyphNames[203] = PartitionStream.FindBuilder(30536);

			this.glyphNames[205] = PartitionStream.FindBuilder(30551);
			this.glyphNames[206] = PartitionStream.FindBuilder(30576);
			this.glyphNames[207] = PartitionStream.FindBuilder(30589);
			this.glyphNames[208] = PartitionStream.FindBuilder(30600);

			this.glyphNames[225] = PartitionStream.FindBuilder(30613);

			this.glyphNames[227] = PartitionStream.FindBuilder(30618);

			this.glyphNames[232] = PartitionStream.FindBuilder(30641);
			this.glyphNames[233] = PartitionStream.FindBuilder(30654);
			this.glyphNames[234] = PartitionStream.FindBuilder(30667);
			this.glyphNames[235] = PartitionStream.FindBuilder(30672);

			this.glyphNames[241] = PartitionStream.FindBuilder(30697);

			this.glyphNames[245] = PartitionStream.FindBuilder(30702);

			this.glyphNames[248] = PartitionStream.FindBuilder(30719);
			this.glyphNames[249] = PartitionStream.FindBuilder(30732);
			this.glyphNames[250] = PartitionStream.FindBuilder(30745);
			this.glyphNames[251] = PartitionStream.FindBuilder(30750);
		}
		/// <summary>
		/// Initializes the encoding character code to glyph name table.
		/// </summary>
		private void InitializeEncodingNames()
		{
			// Uses exactly the same resource ids as InitializeGlyphNames, so the two tables start
			// out identical.
			this.encodingNames = new string[256];
			for (int i = 0; i < this.encodingNames.Length; i++)
			{
				this.encodingNames[i] = PartitionStream.FindBuilder(29085);
			}

			this.encodingNames[32] = PartitionStream.FindBuilder(29100);
			this.encodingNames[33] = PartitionStream.FindBuilder(29111);
			this.encodingNames[34] = PartitionStream.FindBuilder(29124);
			this.encodingNames[35] = PartitionStream.FindBuilder(29141);
			this.encodingNames[36] = PartitionStream.FindBuilder(29162);
			this.encodingNames[37] = PartitionStream.FindBuilder(29175);
			this.encodingNames[38] = PartitionStream.FindBuilder(29190);
			this.encodingNames[39] = PartitionStream.FindBuilder(29209);
			this.encodingNames[40] = PartitionStream.FindBuilder(29230);
			this.encodingNames[41] = PartitionStream.FindBuilder(29249);
			this.encodingNames[42] = PartitionStream.FindBuilder(29270);
			this.encodingNames[43] = PartitionStream.FindBuilder(29287);
			this.encodingNames[44] = PartitionStream.FindBuilder(29296);
			this.encodingNames[45] = PartitionStream.FindBuilder(29307);
			this.encodingNames[46] = PartitionStream.FindBuilder(29320);
			this.encodingNames[47] = PartitionStream.FindBuilder(29333);
			this.encodingNames[48] = PartitionStream.FindBuilder(29344);
			this.encodingNames[49] = PartitionStream.FindBuilder(29353);
			this.encodingNames[50] = PartitionStream.FindBuilder(29360);
			this.encodingNames[51] = PartitionStream.FindBuilder(29367);
			this.encodingNames[52] = PartitionStream.FindBuilder(29378);
			this.encodingNames[53] = PartitionStream.FindBuilder(29387);
			this.encodingNames[54] = PartitionStream.FindBuilder(29396);
			this.encodingNames[55] = PartitionStream.FindBuilder(29403);
			this.encodingNames[56] = PartitionStream.FindBuilder(29414);
			this.encodingNames[57] = PartitionStream.FindBuilder(29425);
			this.encodingNames[58] = PartitionStream.FindBuilder(29434);
			this.encodingNames[59] = PartitionStream.FindBuilder(29445);
			this.encodingNames[60] = PartitionStream.FindBuilder(29464);
			this.encodingNames[61] = PartitionStream.FindBuilder(29473);
			this.encodingNames[62] = PartitionStream.FindBuilder(29484);
			this.encodingNames[63] = PartitionStream.FindBuilder(29499);
			this.encodingNames[64] = PartitionStream.FindBuilder(29516);
			this.encodingNames[65] = PartitionStream.FindBuilder(29521);
			this.encodingNames[66] = PartitionStream.FindBuilder(29524);
			this.encodingNames[67] = PartitionStream.FindBuilder(29527);
			this.encodingNames[68] = PartitionStream.FindBuilder(29530);
			this.encodingNames[69] = PartitionStream.FindBuilder(29533);
			this.encodingNames[70] = PartitionStream.FindBuilder(29536);
			this.encodingNames[71] = PartitionStream.FindBuilder(29539);
			this.encodingNames[72] = PartitionStream.FindBuilder(29542);
			this.encodingNames[73] = PartitionStream.FindBuilder(29545);
			this.encodingNames[74] = PartitionStream.FindBuilder(29548);
			this.encodingNames[75] = PartitionStream.FindBuilder(29551);
			this.encodingNames[76] = PartitionStream.FindBuilder(29554);
			this.encodingNames[77] = PartitionStream.FindBuilder(29557);
			this.encodingNames[78] = PartitionStream.FindBuilder(29560);
			this.encodingNames[79] = PartitionStream.FindBuilder(29563);
			this.encodingNames[80] = PartitionStream.FindBuilder(29566);
			this.encodingNames[81] = PartitionStream.FindBuilder(29569);
			this.encodingNames[82] = PartitionStream.FindBuilder(29572);
			this.encodingNames[83] = PartitionStream.FindBuilder(29575);
			this.encodingNames[84] = PartitionStream.FindBuilder(29578);
			this.encodingNames[85] = PartitionStream.FindBuilder(29581);
			this.encodingNames[86] = PartitionStream.FindBuilder(29584);
			this.encodingNames[87] = PartitionStream.FindBuilder(29587);
			this.encodingNames[88] = PartitionStream.FindBuilder(29590);
			this.encodingNames[89] = PartitionStream.FindBuilder(29593);
			this.encodingNames[90] = PartitionStream.FindBuilder(29596);
			this.encodingNames[91] = PartitionStream.FindBuilder(29599);
			this.encodingNames[92] = PartitionStream.FindBuilder(29622);
			this.encodingNames[93] = PartitionStream.FindBuilder(29641);
			this.encodingNames[94] = PartitionStream.FindBuilder(29666);
			this.encodingNames[95] = PartitionStream.FindBuilder(29689);
			this.encodingNames[96] = PartitionStream.FindBuilder(29710);
			this.encodingNames[97] = PartitionStream.FindBuilder(29729);
			this.encodingNames[98] = PartitionStream.FindBuilder(29732);
			this.encodingNames[99] = PartitionStream.FindBuilder(29735);
			this.encodingNames[100] = PartitionStream.FindBuilder(29738);
			this.encodingNames[101] = PartitionStream.FindBuilder(29741);
			this.encodingNames[102] = PartitionStream.FindBuilder(29744);
			this.encodingNames[103] = PartitionStream.FindBuilder(29747);
			this.encodingNames[104] = PartitionStream.FindBuilder(29750);
			this.encodingNames[105] = PartitionStream.FindBuilder(29753);
			this.encodingNames[106] = PartitionStream.FindBuilder(29756);
			this.encodingNames[107] = PartitionStream.FindBuilder(29759);
			this.encodingNames[108] = PartitionStream.FindBuilder(29762);
			this.encodingNames[109] = PartitionStream.FindBuilder(29765);
			this.encodingNames[110] = PartitionStream.FindBuilder(29768);
			this.encodingNames[111] = PartitionStream.FindBuilder(29771);
			this.encodingNames[112] = PartitionStream.FindBuilder(29774);
			this.encodingNames[113] = PartitionStream.FindBuilder(29777);
			this.encodingNames[114] = PartitionStream.FindBuilder(29780);
			this.encodingNames[115] = PartitionStream.FindBuilder(29783);
			this.encodingNames[116] = PartitionStream.FindBuilder(29786);
			this.encodingNames[117] = PartitionStream.FindBuilder(29789);
			this.encodingNames[118] = PartitionStream.FindBuilder(29792);
			this.encodingNames[119] = PartitionStream.FindBuilder(29795);
			this.encodingNames[120] = PartitionStream.FindBuilder(29798);
			this.encodingNames[121] = PartitionStream.FindBuilder(29801);
			this.encodingNames[122] = PartitionStream.FindBuilder(29804);
			this.encodingNames[123] = PartitionStream.FindBuilder(29807);
			this.encodingNames[124] = PartitionStream.FindBuilder(29826);
			this.encodingNames[125] = PartitionStream.FindBuilder(29833);
			this.encodingNames[126] = PartitionStream.FindBuilder(29854);

			this.encodingNames[161] = PartitionStream.FindBuilder(29875);
			this.encodingNames[162] = PartitionStream.FindBuilder(29896);
			this.encodingNames[163] = PartitionStream.FindBuilder(29905);
			this.encodingNames[164] = PartitionStream.FindBuilder(29922);
			this.encodingNames[165] = PartitionStream.FindBuilder(29939);
			this.encodingNames[166] = PartitionStream.FindBuilder(29946);
			this.encodingNames[167] = PartitionStream.FindBuilder(29959);
			this.encodingNames[168] = PartitionStream.FindBuilder(43096);
			this.encodingNames[169] = PartitionStream.FindBuilder(29991);
			this.encodingNames[170] = PartitionStream.FindBuilder(30014);
			this.encodingNames[171] = PartitionStream.FindBuilder(30039);
			this.encodingNames[172] = PartitionStream.FindBuilder(30066);
			this.encodingNames[173] = PartitionStream.FindBuilder(30093);
			this.encodingNames[174] = PartitionStream.FindBuilder(30122);
			this.encodingNames[175] = PartitionStream.FindBuilder(30127);

			this.encodingNames[177] = PartitionStream.FindBuilder(30132);
			this.encodingNames[178] = PartitionStream.FindBuilder(30145);
			this.encodingNames[179] = PartitionStream.FindBuilder(30158);
			this.encodingNames[180] = PartitionStream.FindBuilder(30177);

			this.encodingNames[182] = PartitionStream.FindBuilder(30206);
			this.encodingNames[183] = PartitionStream.FindBuilder(30225);
			this.encodingNames[184] = PartitionStream.FindBuilder(30238);
			this.encodingNames[185] = PartitionStream.FindBuilder(30267);
			this.encodingNames[186] = PartitionStream.FindBuilder(30292);
			this.encodingNames[187] = PartitionStream.FindBuilder(30319);
			this.encodingNames[188] = PartitionStream.FindBuilder(30348);
			this.encodingNames[189] = PartitionStream.FindBuilder(30365);

			this.encodingNames[191] = PartitionStream.FindBuilder(30388);

			this.encodingNames[193] = PartitionStream.FindBuilder(30413);
			this.encodingNames[194] = PartitionStream.FindBuilder(30424);
			this.encodingNames[195] = PartitionStream.FindBuilder(30435);
			this.encodingNames[196] = PartitionStream.FindBuilder(30456);
			this.encodingNames[197] = PartitionStream.FindBuilder(30467);
			this.encodingNames[198] = PartitionStream.FindBuilder(30480);
			this.encodingNames[199] = PartitionStream.FindBuilder(30491);
			this.encodingNames[200] = PartitionStream.FindBuilder(30510);

			this.encodingNames[202] = PartitionStream.FindBuilder(30527);
			this.encodingNames[203] = PartitionStream.FindBuilder(30536);

			this.encodingNames[205] = PartitionStream.FindBuilder(30551);
			this.encodingNames[206] = PartitionStream.FindBuilder(30576);
			this.encodingNames[207] = PartitionStream.FindBuilder(30589);
			this.encodingNames[208] = PartitionStream.FindBuilder(30600);

			this.encodingNames[225] = PartitionStream.FindBuilder(30613);

			this.encodingNames[227] = PartitionStream.FindBuilder(30618);

			this.encodingNames[232] = PartitionStream.FindBuilder(30641);
			this.encodingNames[233] = PartitionStream.FindBuilder(30654);
			this.encodingNames[234] = PartitionStream.FindBuilder(30667);
			this.encodingNames[235] = PartitionStream.FindBuilder(30672);

			this.encodingNames[241] = PartitionStream.FindBuilder(30697);

			this.encodingNames[245] = PartitionStream.FindBuilder(30702);

			this.encodingNames[248] = PartitionStream.FindBuilder(30719);
			this.encodingNames[249] = PartitionStream.FindBuilder(30732);
			this.encodingNames[250] = PartitionStream.FindBuilder(30745);
			this.encodingNames[251] = PartitionStream.FindBuilder(30750);
		}
		/// <summary>
		/// Get the character code for the font.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The font character code.</returns>
		internal override int LoadMemory(int characterCode)
		{
			// Character codes pass through unchanged, so a code is used directly as an index into
			// the name tables.
			return characterCode;
		}
		/// <summary>
		/// Render glyph path.
		/// </summary>
		/// <param name="glyphIndex">The glyph index.</param>
		/// <param name="fontSize">Font size.</param>
		/// <param name="characterPath">The character path.</param>
		/// <returns>The glyph definition.</returns>
		protected override GlyphDefinition ShowBookmark(int glyphIndex, double fontSize, ExtensibleGraphicPath characterPath)
		{
			// A new ComponentSerializer is built on this instance for every glyph, and fontSize is
			// not passed on.
			ComponentSerializer glyphRenderer = new ComponentSerializer(this);
			return glyphRenderer.SearchBitmap(glyphIndex, characterPath);
		}
		/// <summary>
		/// Gets the font program character code for the specified character name.
		/// </summary>
		/// <param name="characterName">The character name.</param>
		/// <returns>Character code if found otherwise 0.</returns>
		internal override int ChangeNode(string characterName)
		{
			// Zero is returned both when the name is not found and when it is found at index 0, so
			// callers cannot tell those cases apart.
			int characterCode = 0;

			// Scans the inherited cancelHeader array, not the glyphNames this class fills, and
			// stops at the first matching entry.
			for (int i = 0; i < this.cancelHeader.Length; i++)
			{
				if (this.cancelHeader[i] == characterName)
				{
					characterCode = i;
					break;
				}
			}
			return characterCode;
		}

		/// <summary>
		/// Gets the glyph program for the specified character code.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The glyph program.</returns>
		internal byte[] JoinView(int characterCode)
		{
			byte[] glyphProgram = null;

			// Codes outside 0 to 255 return null without touching cancelHeader.
			if (characterCode >= 0 && characterCode < 256)
			{
				// The name comes from the inherited cancelHeader table; a null entry, or a name
				// with no stored charstring, also yields null.
				string glyphName = this.cancelHeader[characterCode];

				if (glyphName != null)
				{
					this.charStrings.TryGetValue(glyphName, out glyphProgram);
				}
			}

			return glyphProgram;
		}

		/// <summary>
		/// Gets the glyph program for the specified character code of the font program encoding.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The glyph program.</returns>
		internal byte[] EditSymbol(int characterCode)
		{
			byte[] glyphProgram = null;

			if (characterCode >= 0 && characterCode < 256)
			{
				// Same lookup as JoinView but through encodingNames, which ReadFontDictionary
				// keeps filled.
				string glyphName = this.encodingNames[characterCode];

				if (glyphName != null)
				{
					this.charStrings.TryGetValue(glyphName, out glyphProgram);
				}
			}
			return glyphProgram;
		}
		/// <summary>
		/// Gets the subroutine program for the specified index.
		/// </summary>
		/// <param name="subroutineIndex">The subroutine index.</param>
		/// <returns>The subroutine program.</returns>
		internal byte[] OrderNode(int subroutineIndex)
		{
			byte[] subroutineProgram = null;

			// TryGetValue leaves the result null when no subroutine was stored under that index.
			this.subroutines.TryGetValue(subroutineIndex, out subroutineProgram);

			return subroutineProgram;
		}
		/// <summary>
		/// Loads the font program from the stream.
		/// </summary>
		/// <param name="stream">The embedded font program stream.</param>
		internal void SaveAspect(Stream stream)
		{
			// The clear text is capped at 16384 bytes; ReadClearText leaves the stream just past
			// its end marker, where ReadEncryptedPart begins.
			byte[] clearText = new byte[16384];
			int clearTextLength = this.ReadClearText(stream, clearText);

			// At most 256000 bytes of the encrypted part are read.
			byte[] readBuffer = new byte[256000];
			int readLength = this.ReadEncryptedPart(stream, readBuffer);

			int dataStart = 0;
			// A leading 0x80 byte followed by a type byte of 1 or 2 is taken as a six-byte segment
			// header (marker, type, four length bytes), and decryption starts after it.
			if (readBuffer[0] == (byte)0x80)
			{
				if (readBuffer[1] == 1 || readBuffer[1] == 2)
				{
					dataStart = 6;
				}
			}

			// Key 55665 decrypts the whole section and the first 4 plain bytes are dropped. For
			// example, 100 read bytes with dataStart 0 yield 96 decrypted bytes.
			byte[] decryptedData = this.Decrypt(readBuffer, dataStart, readLength, 55665, 4);

			readLength = decryptedData.Length;

			// ReadSkipBytes must run before ReadSubroutines and ReadCharStrings, because both
			// decrypt their entries with skipBytesCount.
			this.ReadFontDictionary(clearText, clearTextLength);
			this.ReadSkipBytes(decryptedData, readLength);
			this.ReadSubroutines(decryptedData, readLength);
			this.ReadCharStrings(decryptedData, readLength);

			// The glyph count is the number of distinct charstring names stored.
			this.ReduceCondition = this.charStrings.Count;

			if (this.fontMatrix == null)
			{
				this.timerInstance = 1000;
			}
			else
			{
				// Units come from the reciprocal of M11, rounded by adding 0.5 and truncating. For
				// example, M11 = 0.001 gives 1000.5, which becomes 1000.
				this.timerInstance = (ushort)((1 / this.fontMatrix.M11) + 0.5);
			}

			this.encodingRecords = new OtfEncodingRecordTable[1];

			// The single encoding record gets platform 3, encoding 1 and Symbol encoding, whatever
			// encoding the dictionary declared.
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = PdfFontEncoding.Symbol;

			this.encodingRecords[0] = encodingRecord;

			// managerAvailable refers to the same record instance stored in encodingRecords[0].
			this.managerAvailable = encodingRecord;
		}
		/// <summary>
		/// Read bytes of the clear text part up to and including the end keyword.
		/// </summary>
		/// <param name="stream">The font program stream.</param>
		/// <param name="buffer">The data buffer.</param>
		/// <returns>Count of valid bytes in the buffer.</returns>
		private int ReadClearText(Stream stream, byte[] buffer)
		{
			// Reads one byte at a time so that the stream is left exactly after the end marker; it
			// also stops at end of stream or when the buffer is full.
			int clearTextLength = 0;

			while (clearTextLength < buffer.Length)
			{
				int value = stream.ReadByte();
				if (value == -1)
				{
					break;
				}
				buffer[clearTextLength] = (byte)value;

				// A match is only tried when the current byte is 'c', which must be keyword[4] for
				// the backward comparison to succeed.
				if (buffer[clearTextLength] == (byte)'c')
				{
					// The five bytes ending at the current position are compared with
					// keyword[0..4], walking backward from keyword[4].
					string keyword = PartitionStream.FindBuilder(43115);

					int i = 4;
					int j = clearTextLength;
					bool isKeyword = true;

					// After a full match, i ends at -1. If the buffer start is reached first, i
					// stays above 0, so a partial match near the beginning is rejected by the next
					// check.
					for (; (j >= 0 && i >= 0); --j, --i)
					{
						if (buffer[j] != keyword[i])
						{
							isKeyword = false;
							break;
						}
					}

					// For example, with the marker bytes at 10 to 14 the loop compares indices 14
					// down to 10 and ends with i = -1, so isKeyword stays true.
					if (i > 0)
					{
						isKeyword = false;
					}

					if (isKeyword == true)
					{
						// Breaks before the increment, so the returned count stops at the marker's
						// last byte. That byte is stored but not counted (14 in the example
						// above).
						break;
					}
				}
				clearTextLength++;
			}
			return clearTextLength;
		}
		/// <summary>
		/// Read all remaining bytes of the font program after the clear text part.
		/// </summary>
		/// <param name="stream">The font program stream.</param>
		/// <param name="buffer">The data buffer.</param>
		/// <returns>Count of valid bytes in the buffer.</returns>
		private int ReadEncryptedPart(Stream stream, byte[] buffer)
		{
			int b;
			// Skips spaces, line feeds and carriage returns between the clear text and the
			// encrypted bytes.
			for (b = stream.ReadByte(); b == 0x20 || b == 0xA || b == 0xD; b = stream.ReadByte())
			{
			}

			// Steps back over the first non-whitespace byte so it is included in the read; this
			// needs a seekable stream.
			stream.Position -= 1;

			int bytesLeftInStream = (int)(stream.Length - stream.Position);

			// A single Read call is made, and its return value, which may be less than requested,
			// is the count that callers use.
			return stream.Read(buffer, 0, Math.Min(bytesLeftInStream, buffer.Length));
		}
		/// <summary>
		/// Decrypt data with the specified key and skip the leading bytes.
		/// </summary>
		/// <param name="encryptedData">The encrypted data.</param>
		/// <param name="start">The data start offset.</param>
		/// <param name="length">The data length.</param>
		/// <param name="key">The encryption key.</param>
		/// <param name="skipBytes">The skip bytes count; when negative the data is copied as is.</param>
		/// <returns>Decrypted data.</returns>
		private byte[] Decrypt(byte[] encryptedData, int start, int length, int key, int skipBytes)
		{
			byte[] decryptedData = null;

			// An out-of-range start is moved to the array end, and length is clamped to the bytes
			// that remain, so the loop never reads past encryptedData.
			if (start < 0 || start > encryptedData.Length)
			{
				start = encryptedData.Length;
			}
			length = Math.Max(0, Math.Min(length, encryptedData.Length - start));

			// A negative skipBytes copies the bytes unchanged, with no decryption.
			if (skipBytes >= 0)
			{
				// The output holds length minus skipBytes bytes, never fewer than zero. For
				// example, length 10 with skipBytes 4 gives 6 bytes.
				decryptedData = new byte[Math.Max(0, length - skipBytes)];

				int c1 = 52845;
				int c2 = 22719;

				// r starts at the key. With key 55665, r >> 8 is 217, so the first plain byte is
				// the cipher byte XOR 217.
				long r = key;

				for (int i = start; i < start + length; i++)
				{
					if (i - start >= skipBytes)
					{
						// Shift binds tighter than XOR, so this is cipher ^ (r >> 8), and the byte
						// cast keeps only bits 8 to 15 of r.
						decryptedData[i - start - skipBytes] = (byte)(encryptedData[i] ^ r >> 8);
					}
					// The next key state uses the cipher byte, not the plain byte, and it advances
					// for the skipped bytes too. r is never masked, but the low 16 bits of sums
					// and products depend only on the low 16 bits of their operands, so the bits
					// that reach the output are the same as with 16-bit arithmetic.
					r = (encryptedData[i] + r) * c1 + c2;
				}
			}
			else
			{
				decryptedData = new byte[length];

				Buffer.BlockCopy(encryptedData, start, decryptedData, 0, length);
			}

			return decryptedData;
		}
		/// <summary>
		/// String searching algorithm.
		/// </summary>
		/// <param name="data">The font program data.</param>
		/// <param name="start">The starting search offset.</param>
		/// <param name="length">Data valid byte count.</param>
		/// <param name="keyword">The search keyword.</param>
		/// <returns>The first index of the keyword or -1 if keyword is not found.</returns>
		private int FindKeyword(byte[] data, int start, int length, string keyword)
		{
			int keywordIndex;

			// An empty keyword, or one longer than the whole array, is reported as not found.
			if (keyword.Length == 0 || keyword.Length > data.Length)
			{
				return -1;
			}

			// Each byte not in the keyword shifts the window by the full keyword length.
			for (int a = 0; a < 256; a++)
			{
				this.shiftTable[a] = keyword.Length;
			}

			// Each keyword character maps to its distance from the keyword's end, taking its last
			// occurrence; the final character gets 0. Characters are used as indexes, so the
			// keyword must stay within byte values.
			for (int j = 1; j <= keyword.Length; j++)
			{
				this.shiftTable[keyword[j - 1]] = keyword.Length - j;
			}

			int m = keyword.Length;
			// The search bound is data.Length, and start and length do not narrow it, so the scan
			// covers the whole array from index 0.
			int p = data.Length;
			// keywordIndex is a 1-based data position and j1 a 1-based keyword position;
			// comparison runs right to left.
			keywordIndex = m;
			int j1 = keywordIndex;

			do
			{
				if (data[keywordIndex - 1] == keyword[j1 - 1])
				{
					--keywordIndex;
					--j1;
				}
				else
				{
					// On a mismatch the window moves by the larger of the bad-character shift and
					// the count of characters already matched plus one, so it always advances at
					// least one position; j1 then restarts at the keyword's end.
					if (m - j1 + 1 > this.shiftTable[data[keywordIndex - 1]])
					{
						keywordIndex += m - j1 + 1;
					}
					else
					{
						keywordIndex += this.shiftTable[data[keywordIndex - 1]];
					}

					j1 = m;
				}
			}
			while (j1 >= 1 && keywordIndex <= p);

			// When j1 reaches 0, keywordIndex is the 0-based match start. For example, with "ab"
			// in "xxab": 'x' mismatches at position 2 and shifts by 2 to 4, then 'b' and 'a'
			// match, and the result is 2.
			return keywordIndex < p ? keywordIndex : -1;
		}
		/// <summary>
		/// Find space separated token starting from the specified index. 
		/// Skips leading white space characters (32, 10, 13).
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="start">The start index.</param>
		/// <param name="length">The subject length.</param>
		/// <param name="token">Subject token.</param>
		/// <param name="tokenLength">The subject token length.</param>
		/// <returns>New position in the data array.</returns>
		private int ReadToken(byte[] data, int start, int length, byte[] token, out int tokenLength)
		{
			tokenLength = 0;

			while (start < length)
			{
				// Only space, carriage return and line feed count as separators; tabs and other
				// bytes are part of the token.
				if (data[start] == 32 || data[start] == 13 || data[start] == 10)
				{
					start++;
				}
				else
				{
					break;
				}
			}

			// Copying stops at a separator, at length, or when the token buffer is full; the
			// returned position is just past the copied bytes, and tokenLength is 0 when only
			// whitespace remained.
			while (start < length && data[start] != 32 && data[start] != 13 && data[start] != 10 && tokenLength < token.Length)
			{
				token[tokenLength] = data[start];
				start++;
				tokenLength++;
			}

			return start;
		}
		/// <summary>
		/// Find space delimited decimal number starting from the specified index.
		/// (Delimiter characters are (32, 10, 13))
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="start">The start index.</param>
		/// <param name="length">The subject length.</param>
		/// <param name="token">Subject token.</param>
		/// <param name="value">The number value.</param>
		/// <returns>New position in the data array.</returns>
		private int ReadNumber(byte[] data, int start, int length, byte[] token, out int value)
		{
			int tokenLength = 0;

			while (start < length && (data[start] == 32 || data[start] == 13 || data[start] == 10))
			{
				start++;
			}

			// Reads a token the same way as ReadToken, then converts it without any validation.
			while (start < length && data[start] != 32 && data[start] != 13 && data[start] != 10 && tokenLength < token.Length)
			{
				token[tokenLength] = data[start];
				start++;
				tokenLength++;
			}

			value = 0;

			// The digits are summed from the last one backward with growing powers of ten. For
			// example, "123" gives 3 + 20 + 100 = 123.
			tokenLength--;

			int m = 1;

			for (; tokenLength >= 0; tokenLength--)
			{
				// There is no sign or digit check. A non-digit adds (byte - 48) times its place
				// value, so "-5" gives 5 + (45 - 48) * 10 = -25, and an empty token gives 0.
				value += (token[tokenLength] - 48) * m;
				m *= 10;
			}

			return start;
		}
		/// <summary>
		/// Find double array of values delimited by array brackets starting from the specified index.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="start">The start index.</param>
		/// <param name="length">The subject length.</param>
		/// <param name="arrayStart">The array start bracket.</param>
		/// <param name="arrayEnd">The array end bracket.</param>
		/// <returns>Array of doubles.</returns>
		private double[] ReadNumberArray(byte[] data, int start, int length, char arrayStart, char arrayEnd)
		{
			List<double> doubles = new List<double>();

			int tokenLength = 0;
			double v = 0.0;
			bool arrayEnded = false;

			// Leading whitespace is skipped so that an opening bracket written before the first
			// number is found.
			while (start < length && (data[start] == 32 || data[start] == 13 || data[start] == 10))
			{
				start++;
			}

			if (start < length)
			{
				// The opening bracket is optional, and it may be directly attached to the first
				// number, as in "[0.001 0 0 0.001 0 0]".
				if (data[start] == arrayStart)
				{
					start++; // skip '['
				}

				do
				{
					start = this.ReadToken(data, start, length, this.tokenBuffer, out tokenLength);

					// Reading ends on an empty token or when the token reaches the data end, so a
					// final token that touches the end of the data is dropped.
					if (tokenLength <= 0 || start >= length)
					{
						break;
					}

					// A token ending in the closing bracket is the last value. For example, "0]"
					// is read as 0 and ends the array, while a lone "]" ends it without adding
					// anything.
					if (this.tokenBuffer[tokenLength - 1] == arrayEnd)
					{
						tokenLength--; // ignore ']'

						if (tokenLength == 0)
						{
							break;
						}

						arrayEnded = true;
					}

					// A token that does not parse leaves v at 0 and is still added, so the value
					// count follows the token count.
					double.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out v);

					doubles.Add(v);
				}
				while (arrayEnded == false);
			}

			return doubles.ToArray();
		}
		/// <summary>
		/// Check whether the token bytes match the specified string.
		/// </summary>
		/// <param name="token">The token bytes.</param>
		/// <param name="tokenLength">The token length.</param>
		/// <param name="value">The string to compare with.</param>
		/// <returns>True if the token matches the string otherwise false.</returns>
		private bool TokenEquals(byte[] token, int tokenLength, string value)
		{
			// Compares bytes with chars ordinally and requires equal length, so a token that only
			// starts with the value does not match.
			if (tokenLength != value.Length)
			{
				return false;
			}

			for (int i = 0; i < tokenLength; i++)
			{
				if (token[i] != value[i])
				{
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Read the clear text font dictionary and retrieve font matrix, font bounding box and encoding.
		/// </summary>
		/// <param name="data">The clear text data.</param>
		/// <param name="length">Data length.</param>
		private void ReadFontDictionary(byte[] data, int length)
		{
			int tokenLength = 0;
			int position = 0;

			// The matrix keyword is the FindBuilder(43126) string; the numbers start just past it.
			int index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43126));

			if (index != -1)
			{
				double[] m = this.ReadNumberArray(data, index + PartitionStream.FindBuilder(43126).Length, length, '[', ']');

				// With fewer than six numbers the default matrix is kept.
				if (m.Length >= 6)
				{
					this.fontMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
				}
			}

			// The bounding box keyword is the FindBuilder(43149) string.
			index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43149));

			if (index != -1)
			{
				int boxStart = index + PartitionStream.FindBuilder(43149).Length;
				while (boxStart < length && (data[boxStart] == 32 || data[boxStart] == 13 || data[boxStart] == 10))
				{
					boxStart++;
				}
				// The bounding box may be written in braces instead of square brackets.
				bool inBraces = boxStart < length && data[boxStart] == (byte)'{';
				double[] b = this.ReadNumberArray(data, boxStart, length, inBraces ? '{' : '[', inBraces ? '}' : ']');

				// With fewer than four numbers, activeCategory is not set.
				if (b.Length >= 4)
				{
					this.activeCategory = new BoundingBox(b[0], b[1], b[2], b[3]);
				}
			}

			index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43168));

			if (index != -1)
			{
				// The token right after the encoding keyword decides the mode: the standard
				// marker, or a count of entries.
				position = this.ReadToken(data, index + PartitionStream.FindBuilder(43168).Length, length, this.tokenBuffer, out tokenLength);

				int state = -1;
				int code = 0;
				this.usesStandardEncoding = this.TokenEquals(this.tokenBuffer, tokenLength, PartitionStream.FindBuilder(43187));

				if (!this.usesStandardEncoding)
				{
					string value;
					int valueCount = 0;
					// A count that does not parse, or is zero, leaves both name tables unchanged.
					// The count is only tested for being positive and does not limit the loop
					// below.
					int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out valueCount);

					if (valueCount > 0)
					{
						while (true)
						{
							position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);

							// The loop ends on an empty token, at the data end, or at the
							// FindBuilder(43227) token.
							if (tokenLength == 0 || position >= length)
							{
								break;
							}

							// Entries are read by a small state machine: the FindBuilder(43220)
							// token sets state 1, a valid code then sets state 2, and the
							// following name token is stored and resets the state.
							if (this.TokenEquals(this.tokenBuffer, tokenLength, PartitionStream.FindBuilder(43220)) == true)
							{
								state = 1; // next token is the character code
							}
							else if (state == 1)
							{
								// An unparsable or out-of-range code keeps state 1, so the next
								// token is tried as the code.
								if (int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code)
									&& code >= 0 && code < this.glyphNames.Length && code < this.encodingNames.Length)
								{
									state = 2; // next token is the glyph name
								}
							}
							else if (state == 2)
							{
								value = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);

								// The name's first character is dropped. For example, code token
								// "65" followed by name token "/A" stores "A" at index 65 in both
								// tables.
								this.glyphNames[code] = value.Substring(1);

								this.encodingNames[code] = value.Substring(1);

								state = -1;
							}
							else if (this.TokenEquals(this.tokenBuffer, tokenLength, PartitionStream.FindBuilder(43227)) == true)
							{
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Read the count of leading bytes to skip in decrypted charstrings.
		/// </summary>
		/// <param name="data">The decrypted data.</param>
		/// <param name="length">Data length.</param>
		private void ReadSkipBytes(byte[] data, int length)
		{
			// The skip count keyword is the FindBuilder(43244) string; without it the default of 4
			// stays.
			int index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43244));
			if (index == -1)
			{
				return;
			}
			// The value is read from 6 bytes past the start of the keyword.
			index = index + 6;

			int tokenLength = 0;

			this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			if (tokenLength > 0)
			{
				// If the token does not parse, int.TryParse writes 0, so no bytes are skipped from
				// then on.
				int.TryParse(Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out this.skipBytesCount);
			}
		}
		/// <summary>
		/// Read the subroutine array.
		/// </summary>
		/// <param name="data">The decrypted data.</param>
		/// <param name="length">Data length.</param>
		private void ReadSubroutines(byte[] data, int length)
		{
			// The subroutine keyword is the FindBuilder(43257) string; without it no subroutines
			// are loaded.
			int index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43257));
			if (index == -1)
			{
				return;
			}

			// The count is read from 6 bytes past the start of the keyword.
			index = index + 6;

			int subroutineCount = 0;

			// get subroutine count
			index = this.ReadNumber(data, index, length, this.tokenBuffer, out subroutineCount);

			// find the first subroutine entry
			int tokenLength = 0;
			bool entriesStarted = false;

			do
			{
				// Tokens are skipped until the first entry marker, the FindBuilder(43220) string,
				// or the data end.
				index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

				if (tokenLength == 0 || index >= length)
				{
					break;
				}

				entriesStarted = this.TokenEquals(this.tokenBuffer, tokenLength, PartitionStream.FindBuilder(43220));
			}
			while (entriesStarted == false);

			if (entriesStarted)
			{
				// Steps back so that the first ReadSubroutine call reads the entry marker that
				// this search loop just consumed, because each entry is expected to start with it.
				index = index - 3;

				// Exactly the declared count of entries is attempted. A failed entry returns
				// early, and the next attempt starts from wherever the index was left.
				for (int i = 0; i < subroutineCount; i++)
				{
					this.ReadSubroutine(data, length, ref index);
				}
			}
		}
		/// <summary>
		/// Read a single subroutine index-data pair.
		/// </summary>
		/// <param name="data">The decrypted data.</param>
		/// <param name="length">Data length.</param>
		/// <param name="index">The index in the data where to start search.</param>
		private void ReadSubroutine(byte[] data, int length, ref int index)
		{
			int tokenLength = 0;
			index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);
			if (tokenLength == 0 || index >= length)
			{
				return;
			}

			// Each entry must begin with the marker token; otherwise the entry is skipped and the
			// index stays just past the token that was read.
			if (!this.TokenEquals(this.tokenBuffer, tokenLength, PartitionStream.FindBuilder(43220)))
			{
				return;
			}

			int subroutineIndex = 0;

			index = this.ReadNumber(data, index, length, this.tokenBuffer, out subroutineIndex);
			if (subroutineIndex < 0)
			{
				return;
			}

			int subroutineDataLength = 0;

			index = this.ReadNumber(data, index, length, this.tokenBuffer, out subroutineDataLength);
			// A zero or negative data length (including an unparsable one, which reads as 0) ends
			// this entry.
			if (subroutineDataLength <= 0)
			{
				return;
			}

			// Consumes the token between the length and the binary data, then steps over exactly
			// one separator byte, because the binary data may itself begin with a whitespace byte.
			index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			index = index + 1; // skip single space

			// Data that would run past the valid length is rejected, which keeps Decrypt within
			// the bytes read.
			if (subroutineDataLength > length - index)
			{
				return;
			}

			// Each subroutine is decrypted again with key 4330 and loses skipBytesCount leading
			// bytes. For example, 20 bytes with the default count of 4 yield 16.
			byte[] subroutineData = this.Decrypt(data, index, subroutineDataLength, 4330, this.skipBytesCount);

			this.subroutines[subroutineIndex] = subroutineData;

			// skip subroutine data and ensure that we will be at the start of the next line
			index = index + subroutineDataLength;

			// The index stops at the first carriage return or line feed after the data; the next
			// ReadToken skips it.
			while (index < length && data[index] != 0xA && data[index] != 0xD)
			{
				index = index + 1;
			}
		}
		/// <summary>
		/// Read the glyph charstrings.
		/// </summary>
		/// <param name="data">The decrypted data.</param>
		/// <param name="length">Data length.</param>
		private void ReadCharStrings(byte[] data, int length)
		{
			// The charstring keyword is the FindBuilder(43270) string; without it no glyphs are
			// loaded.
			int index = this.FindKeyword(data, 0, length, PartitionStream.FindBuilder(43270));
			if (index == -1)
			{
				return;
			}

			// The glyph count is read from 12 bytes past the start of the keyword.
			index = index + 12;

			int charStringCount = 0;

			index = this.ReadNumber(data, index, length, this.tokenBuffer, out charStringCount);

			// Moves to the first name token, which must start with '/' for ReadCharString to
			// accept it.
			while (index < length && data[index] != (byte)'/')
			{
				index++;
			}

			// If an entry fails the '/' check, the index does not move, so every remaining
			// iteration also returns at once.
			for (int i = 0; i < charStringCount; i++)
			{
				this.ReadCharString(data, length, ref index);
			}
		}
		/// <summary>
		/// Read a single glyph name-charstring pair.
		/// </summary>
		/// <param name="data">The decrypted data.</param>
		/// <param name="length">Data length.</param>
		/// <param name="index">The index in the data where to start search.</param>
		private void ReadCharString(byte[] data, int length, ref int index)
		{
			// This bound uses data.Length rather than length.
			if (index >= data.Length || data[index] != (byte)'/')
			{
				return;
			}

			int tokenLength = 0;

			index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			string glyphName = Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
			// The leading '/' is removed, so the stored key is the bare name, matching what the
			// encoding tables hold.
			glyphName = glyphName.Substring(1);

			int charStringDataLength = 0;

			index = this.ReadNumber(data, index, length, this.tokenBuffer, out charStringDataLength);

			// Consumes the token between the length and the binary data, then steps over one
			// separator byte, as ReadSubroutine does.
			index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			index = index + 1; // skip single space

			// A negative length, or data running past the valid length, skips the glyph. A zero
			// length stores an empty program.
			if (charStringDataLength < 0 || charStringDataLength > length - index)
			{
				return;
			}

			// Same per-entry decryption as subroutines: key 4330, dropping skipBytesCount leading
			// bytes.
			byte[] charStringData = this.Decrypt(data, index, charStringDataLength, 4330, this.skipBytesCount);
			this.charStrings[glyphName] = charStringData;

			// skip charstring data and ensure that we will be at the start of the next line
			index = index + charStringDataLength;

			// Consumes the token that follows the binary data, then skips whitespace so the index
			// lands on the next '/' name.
			index = this.ReadToken(data, index, length, this.tokenBuffer, out tokenLength);

			while (index < length && (data[index] == 32 || data[index] == 13 || data[index] == 10))
			{
				index++;
			}
		}
    }
}
