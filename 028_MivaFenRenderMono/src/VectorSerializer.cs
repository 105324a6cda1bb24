/*
 * Parses a font program read from a seekable stream: a cleartext header runs up to a marker, and
 * the rest is decrypted with a running-key cipher and scanned for numbered and named binary blobs,
 * each decrypted again and stored in a dictionary. AttachSolution drives the whole parse. It reads
 * the header into one buffer and the remainder into another, then calls the extractors in a fixed
 * order. The two 256-entry name tables start from built-in defaults in the constructor, and
 * encoding entries found in the header overwrite them. The lookup members only return parsed data
 * after AttachSolution has run. The tokenizer helpers all share the scratch fields namesAvailable
 * and currentName, so calls on one instance must not overlap.
 */
using MivaFen.Graphics.Fonts.Otf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Parses one font program and answers code, name and index lookups from its tables;
	/// BitmapHelper receives this instance to build glyphs.
	/// </summary>
	internal class VectorSerializer : ToolbarProvider
	{
		/// <summary>
		/// Set by AllocateReference when the first token after the encoding marker equals the
		/// ShowConfig(43187) string; while true, the per-code names are never read from the font.
		/// </summary>
		private bool urlSet;
		/// <summary>
		/// Starts as a default PdfMatrix and is replaced only when the header gives at least six
		/// numbers; AttachSolution derives childNames from its M11.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix querySet;
		/// <summary>
		/// 1024-byte scratch buffer that receives every token read by InsertStore and
		/// DisableResource; longer tokens are cut to 1024 bytes, but the read position still moves
		/// past the whole token.
		/// </summary>
		private byte[] namesAvailable;
		/// <summary>
		/// Second per-code name table, kept in step with firstFont by AllocateReference; JoinClient
		/// resolves codes through it.
		/// </summary>
		private string[] childValues;
		/// <summary>
		/// Per-code name table indexed 0..255, exposed through DisposeQueue.
		/// </summary>
		private string[] firstFont;
		/// <summary>
		/// Number of leading decrypted bytes dropped from each blob; defaults to 4 and may be
		/// replaced by UncheckPane before any blob is decrypted.
		/// </summary>
		private int outputInitialized;
		/// <summary>
		/// Shift table for ListPlugin, rebuilt on every search, so a value left here is only valid
		/// during one search.
		/// </summary>
		private int[] currentName;
		/// <summary>
		/// Decrypted blobs keyed by the integer index that RegisterToolbar reads; a repeated index
		/// keeps the last blob.
		/// </summary>
		private Dictionary<int, byte[]> messageToken;
		/// <summary>
		/// Decrypted blobs keyed by name, filled by DeployForm; a repeated name keeps the last
		/// blob, and the count becomes FormatAspect.
		/// </summary>
		private Dictionary<string, byte[]> logInstance;
		/// <summary>
		/// Null until AttachSolution builds the single encoding record.
		/// </summary>
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] reasonInstance;

		/// <summary>
		/// Creates the scratch buffers and default state, then fills both name tables so that
		/// lookups work even before a font is attached.
		/// </summary>
		internal VectorSerializer()
		{
			querySet = new MivaFen.Graphics.PdfMatrix();
			namesAvailable = new byte[1024];
			currentName = new int[256];
			outputInitialized = 4;
			messageToken = new Dictionary<int, byte[]>();
			logInstance = new Dictionary<string, byte[]>();

			lineCache = ServerSet.captionCache;

			// Both tables must be filled here, because AllocateReference only overwrites
			// individual slots and never allocates them.
			OrderEmulator();
			PublishFile();
		}

		/// <summary>
		/// Fills every one of the 256 slots with the ShowConfig(29085) default, then gives each
		/// printable ASCII code 32..126 and a chosen subset of codes 161..251 its own name. Codes
		/// 0..31, 127..160 and the skipped upper codes (for example 176, 181, 190, 192) keep the
		/// default.
		/// </summary>
		private void OrderEmulator()
		{
			firstFont = new string[256];
			for (int i = 0; i < firstFont.Length; i++)
			{
				firstFont[i] = ServerEventArgs.ShowConfig(29085);
			}

			firstFont[' '] = ServerEventArgs.ShowConfig(29100);
			firstFont['!'] = ServerEventArgs.ShowConfig(29111);
			firstFont['"'] = ServerEventArgs.ShowConfig(29124);
			firstFont['#'] = ServerEventArgs.ShowConfig(29141);
			firstFont['$'] = ServerEventArgs.ShowConfig(29162);
			firstFont['%'] = ServerEventArgs.ShowConfig(29175);
			firstFont['&'] = ServerEventArgs.ShowConfig(29190);
			firstFont['\''] = ServerEventArgs.ShowConfig(29209);
			firstFont['('] = ServerEventArgs.ShowConfig(29230);
			firstFont[')'] = ServerEventArgs.ShowConfig(29249);
			firstFont['*'] = ServerEventArgs.ShowConfig(29270);
			firstFont['+'] = ServerEventArgs.ShowConfig(29287);
			firstFont[','] = ServerEventArgs.ShowConfig(29296);
			firstFont['-'] = ServerEventArgs.ShowConfig(29307);
			firstFont['.'] = ServerEventArgs.ShowConfig(29320);
			firstFont['/'] = ServerEventArgs.ShowConfig(29333);
			firstFont['0'] = ServerEventArgs.ShowConfig(29344);
			firstFont['1'] = ServerEventArgs.ShowConfig(29353);
			firstFont['2'] = ServerEventArgs.ShowConfig(29360);
			firstFont['3'] = ServerEventArgs.ShowConfig(29367);
			firstFont['4'] = ServerEventArgs.ShowConfig(29378);
			firstFont['5'] = ServerEventArgs.ShowConfig(29387);
			firstFont['6'] = ServerEventArgs.ShowConfig(29396);
			firstFont['7'] = ServerEventArgs.ShowConfig(29403);
			firstFont['8'] = ServerEventArgs.ShowConfig(29414);
			firstFont['9'] = ServerEventArgs.ShowConfig(29425);
			firstFont[':'] = ServerEventArgs.ShowConfig(29434);
			firstFont[';'] = ServerEventArgs.ShowConfig(29445);
			firstFont['<'] = ServerEventArgs.ShowConfig(29464);
			firstFont['='] = ServerEventArgs.ShowConfig(29473);
			firstFont['>'] = ServerEventArgs.ShowConfig(29484);
			firstFont['?'] = ServerEventArgs.ShowConfig(29499);
			firstFont['@'] = ServerEventArgs.ShowConfig(29516);
			firstFont['A'] = ServerEventArgs.ShowConfig(29521);
			firstFont['B'] = ServerEventArgs.ShowConfig(29524);
			firstFont['C'] = ServerEventArgs.ShowConfig(29527);
			firstFont['D'] = ServerEventArgs.ShowConfig(29530);
			firstFont['E'] = ServerEventArgs.ShowConfig(29533);
			firstFont['F'] = ServerEventArgs.ShowConfig(29536);
			firstFont['G'] = ServerEventArgs.ShowConfig(29539);
			firstFont['H'] = ServerEventArgs.ShowConfig(29542);
			firstFont['I'] = ServerEventArgs.ShowConfig(29545);
			firstFont['J'] = ServerEventArgs.ShowConfig(29548);
			firstFont['K'] = ServerEventArgs.ShowConfig(29551);
			firstFont['L'] = ServerEventArgs.ShowConfig(29554);
			firstFont['M'] = ServerEventArgs.ShowConfig(29557);
			firstFont['N'] = ServerEventArgs.ShowConfig(29560);
			firstFont['O'] = ServerEventArgs.ShowConfig(29563);
			firstFont['P'] = ServerEventArgs.ShowConfig(29566);
			firstFont['Q'] = ServerEventArgs.ShowConfig(29569);
			firstFont['R'] = ServerEventArgs.ShowConfig(29572);
			firstFont['S'] = ServerEventArgs.ShowConfig(29575);
			firstFont['T'] = ServerEventArgs.ShowConfig(29578);
			firstFont['U'] = ServerEventArgs.ShowConfig(29581);
			firstFont['V'] = ServerEventArgs.ShowConfig(29584);
			firstFont['W'] = ServerEventArgs.ShowConfig(29587);
			firstFont['X'] = ServerEventArgs.ShowConfig(29590);
			firstFont['Y'] = ServerEventArgs.ShowConfig(29593);
			firstFont['Z'] = ServerEventArgs.ShowConfig(29596);
			firstFont['['] = ServerEventArgs.ShowConfig(29599);
			firstFont['\\'] = ServerEventArgs.ShowConfig(29622);
			firstFont[']'] = ServerEventArgs.ShowConfig(29641);
			firstFont['^'] = ServerEventArgs.ShowConfig(29666);
			firstFont['_'] = ServerEventArgs.ShowConfig(29689);
			firstFont['`'] = ServerEventArgs.ShowConfig(29710);
			firstFont['a'] = ServerEventArgs.ShowConfig(29729);
			firstFont['b'] = ServerEventArgs.ShowConfig(29732);
			firstFont['c'] = ServerEventArgs.ShowConfig(29735);
			firstFont['d'] = ServerEventArgs.ShowConfig(29738);
			firstFont['e'] = ServerEventArgs.ShowConfig(29741);
			firstFont['f'] = ServerEventArgs.ShowConfig(29744);
			firstFont['g'] = ServerEventArgs.ShowConfig(29747);
			firstFont['h'] = ServerEventArgs.ShowConfig(29750);
			firstFont['i'] = ServerEventArgs.ShowConfig(29753);
			firstFont['j'] = ServerEventArgs.ShowConfig(29756);
			firstFont['k'] = ServerEventArgs.ShowConfig(29759);
			firstFont['l'] = ServerEventArgs.ShowConfig(29762);
			firstFont['m'] = ServerEventArgs.ShowConfig(29765);
			firstFont['n'] = ServerEventArgs.ShowConfig(29768);
			firstFont['o'] = ServerEventArgs.ShowConfig(29771);
			firstFont['p'] = ServerEventArgs.ShowConfig(29774);
			firstFont['q'] = ServerEventArgs.ShowConfig(29777);
			firstFont['r'] = ServerEventArgs.ShowConfig(29780);
			firstFont['s'] = ServerEventArgs.ShowConfig(29783);
			firstFont['t'] = ServerEventArgs.ShowConfig(29786);
			firstFont['u'] = ServerEventArgs.ShowConfig(29789);
			firstFont['v'] = ServerEventArgs.ShowConfig(29792);
			firstFont['w'] = ServerEventArgs.ShowConfig(29795);
			firstFont['x'] = ServerEventArgs.ShowConfig(29798);
			firstFont['y'] = ServerEventArgs.ShowConfig(29801);
			firstFont['z'] = ServerEventArgs.ShowConfig(29804);
			firstFont['{'] = ServerEventArgs.ShowConfig(29807);
			firstFont['|'] = ServerEventArgs.ShowConfig(29826);
			firstFont['}'] = ServerEventArgs.ShowConfig(29833);
			firstFont['~'] = ServerEventArgs.ShowConfig(29854);
			// Upper-range assignments skip some codes, so those codes fall back to the default set
			// by the loop.
			firstFont[161] = ServerEventArgs.ShowConfig(29875);
			firstFont[162] = ServerEventArgs.ShowConfig(29896);
			firstFont[163] = ServerEventArgs.ShowConfig(29905);
			firstFont[164] = ServerEventArgs.ShowConfig(29922);
			firstFont[165] = ServerEventArgs.ShowConfig(29939);
			firstFont[166] = ServerEventArgs.ShowConfig(29946);
			firstFont[167] = ServerEventArgs.ShowConfig(29959);
			firstFont[168] = ServerEventArgs.ShowConfig(43096);
			firstFont[169] = ServerEventArgs.ShowConfig(29991);
			firstFont[170] = ServerEventArgs.ShowConfig(30014);
			firstFont[171] = ServerEventArgs.ShowConfig(30039);
			firstFont[172] = ServerEventArgs.ShowConfig(30066);
			firstFont[173] = ServerEventArgs.ShowConfig(30093);
			firstFont[174] = ServerEventArgs.ShowConfig(30122);
			firstFont[175] = ServerEventArgs.ShowConfig(30127);
			firstFont[177] = ServerEventArgs.ShowConfig(30132);
			firstFont[178] = ServerEventArgs.ShowConfig(30145);
			firstFont[179] = ServerEventArgs.ShowConfig(30158);
			firstFont[180] = ServerEventArgs.ShowConfig(30177);
			firstFont[182] = ServerEventArgs.ShowConfig(30206);
			firstFont[183] = ServerEventArgs.ShowConfig(30225);
			firstFont[184] = ServerEventArgs.ShowConfig(30238);
			firstFont[185] = ServerEventArgs.ShowConfig(30267);
			firstFont[186] = ServerEventArgs.ShowConfig(30292);
			firstFont[187] = ServerEventArgs.ShowConfig(30319);
			firstFont[188] = ServerEventArgs.ShowConfig(30348);
			firstFont[189] = ServerEventArgs.ShowConfig(30365);
			firstFont[191] = ServerEventArgs.ShowConfig(30388);
			firstFont[193] = ServerEventArgs.ShowConfig(30413);
			firstFont[194] = ServerEventArgs.ShowConfig(30424);
			firstFont[195] = ServerEventArgs.ShowConfig(30435);
			firstFont[196] = ServerEventArgs.ShowConfig(30456);
			firstFont[197] = ServerEventArgs.ShowConfig(30467);
			firstFont[198] = ServerEventArgs.ShowConfig(30480);
			firstFont[199] = ServerEventArgs.ShowConfig(30491);
			firstFont[200] = ServerEventArgs.ShowConfig(30510);
			firstFont[202] = ServerEventArgs.ShowConfig(30527);
			firstFont[203] = ServerEventArgs.ShowConfig(30536);
			firstFont[205] = ServerEventArgs.ShowConfig(30551);
			firstFont[206] = ServerEventArgs.ShowConfig(30576);
			firstFont[207] = ServerEventArgs.ShowConfig(30589);
			firstFont[208] = ServerEventArgs.ShowConfig(30600);
			firstFont[225] = ServerEventArgs.ShowConfig(30613);
			firstFont[227] = ServerEventArgs.ShowConfig(30618);
			firstFont[232] = ServerEventArgs.ShowConfig(30641);
			firstFont[233] = ServerEventArgs.ShowConfig(30654);
			firstFont[234] = ServerEventArgs.ShowConfig(30667);
			firstFont[235] = ServerEventArgs.ShowConfig(30672);
			firstFont[241] = ServerEventArgs.ShowConfig(30697);
			firstFont[245] = ServerEventArgs.ShowConfig(30702);
			firstFont[248] = ServerEventArgs.ShowConfig(30719);
			firstFont[249] = ServerEventArgs.ShowConfig(30732);
			firstFont[250] = ServerEventArgs.ShowConfig(30745);
			firstFont[251] = ServerEventArgs.ShowConfig(30750);
		}

		/// <summary>
		/// Builds the same default mapping as OrderEmulator, but into childValues, so both tables
		/// begin identical until a font's encoding entries change them together.
		/// </summary>
		private void PublishFile()
		{
			childValues = new string[256];
			for (int i = 0; i < childValues.Length; i++)
			{
				childValues[i] = ServerEventArgs.ShowConfig(29085);
			}

			childValues[' '] = ServerEventArgs.ShowConfig(29100);
			childValues['!'] = ServerEventArgs.ShowConfig(29111);
			childValues['"'] = ServerEventArgs.ShowConfig(29124);
			childValues['#'] = ServerEventArgs.ShowConfig(29141);
			childValues['$'] = ServerEventArgs.ShowConfig(29162);
			childValues['%'] = ServerEventArgs.ShowConfig(29175);
			childValues['&'] = ServerEventArgs.ShowConfig(29190);
			childValues['\''] = ServerEventArgs.ShowConfig(29209);
			childValues['('] = ServerEventArgs.ShowConfig(29230);
			childValues[')'] = ServerEventArgs.ShowConfig(29249);
			childValues['*'] = ServerEventArgs.ShowConfig(29270);
			childValues['+'] = ServerEventArgs.ShowConfig(29287);
			childValues[','] = ServerEventArgs.ShowConfig(29296);
			childValues['-'] = ServerEventArgs.ShowConfig(29307);
			childValues['.'] = ServerEventArgs.ShowConfig(29320);
			childValues['/'] = ServerEventArgs.ShowConfig(29333);
			childValues['0'] = ServerEventArgs.ShowConfig(29344);
			childValues['1'] = ServerEventArgs.ShowConfig(29353);
			childValues['2'] = ServerEventArgs.ShowConfig(29360);
			childValues['3'] = ServerEventArgs.ShowConfig(29367);
			childValues['4'] = ServerEventArgs.ShowConfig(29378);
			childValues['5'] = ServerEventArgs.ShowConfig(29387);
			childValues['6'] = ServerEventArgs.ShowConfig(29396);
			childValues['7'] = ServerEventArgs.ShowConfig(29403);
			childValues['8'] = ServerEventArgs.ShowConfig(29414);
			childValues['9'] = ServerEventArgs.ShowConfig(29425);
			childValues[':'] = ServerEventArgs.ShowConfig(29434);
			childValues[';'] = ServerEventArgs.ShowConfig(29445);
			childValues['<'] = ServerEventArgs.ShowConfig(29464);
			childValues['='] = ServerEventArgs.ShowConfig(29473);
			childValues['>'] = ServerEventArgs.ShowConfig(29484);
			childValues['?'] = ServerEventArgs.ShowConfig(29499);
			childValues['@'] = ServerEventArgs.ShowConfig(29516);
			childValues['A'] = ServerEventArgs.ShowConfig(29521);
			childValues['B'] = ServerEventArgs.ShowConfig(29524);
			childValues['C'] = ServerEventArgs.ShowConfig(29527);
			childValues['D'] = ServerEventArgs.ShowConfig(29530);
			childValues['E'] = ServerEventArgs.ShowConfig(29533);
			childValues['F'] = ServerEventArgs.ShowConfig(29536);
			childValues['G'] = ServerEventArgs.ShowConfig(29539);
			childValues['H'] = ServerEventArgs.ShowConfig(29542);
			childValues['I'] = ServerEventArgs.ShowConfig(29545);
			childValues['J'] = ServerEventArgs.ShowConfig(29548);
			childValues['K'] = ServerEventArgs.ShowConfig(29551);
			childValues['L'] = ServerEventArgs.ShowConfig(29554);
			childValues['M'] = ServerEventArgs.ShowConfig(29557);
			childValues['N'] = ServerEventArgs.ShowConfig(29560);
			childValues['O'] = ServerEventArgs.ShowConfig(29563);
			childValues['P'] = ServerEventArgs.ShowConfig(29566);
			childValues['Q'] = ServerEventArgs.ShowConfig(29569);
			childValues['R'] = ServerEventArgs.ShowConfig(29572);
			childValues['S'] = ServerEventArgs.ShowConfig(29575);
			childValues['T'] = ServerEventArgs.ShowConfig(29578);
			childValues['U'] = ServerEventArgs.ShowConfig(29581);
			childValues['V'] = ServerEventArgs.ShowConfig(29584);
			childValues['W'] = ServerEventArgs.ShowConfig(29587);
			childValues['X'] = ServerEventArgs.ShowConfig(29590);
			childValues['Y'] = ServerEventArgs.ShowConfig(29593);
			childValues['Z'] = ServerEventArgs.ShowConfig(29596);
			childValues['['] = ServerEventArgs.ShowConfig(29599);
			childValues['\\'] = ServerEventArgs.ShowConfig(29622);
			childValues[']'] = ServerEventArgs.ShowConfig(29641);
			childValues['^'] = ServerEventArgs.ShowConfig(29666);
			childValues['_'] = ServerEventArgs.ShowConfig(29689);
			childValues['`'] = ServerEventArgs.ShowConfig(29710);
			childValues['a'] = ServerEventArgs.ShowConfig(29729);
			childValues['b'] = ServerEventArgs.ShowConfig(29732);
			childValues['c'] = ServerEventArgs.ShowConfig(29735);
			childValues['d'] = ServerEventArgs.ShowConfig(29738);
			childValues['e'] = ServerEventArgs.ShowConfig(29741);
			childValues['f'] = ServerEventArgs.ShowConfig(29744);
			childValues['g'] = ServerEventArgs.ShowConfig(29747);
			childValues['h'] = ServerEventArgs.ShowConfig(29750);
			childValues['i'] = ServerEventArgs.ShowConfig(29753);
			childValues['j'] = ServerEventArgs.ShowConfig(29756);
			childValues['k'] = ServerEventArgs.ShowConfig(29759);
			childValues['l'] = ServerEventArgs.ShowConfig(29762);
			childValues['m'] = ServerEventArgs.ShowConfig(29765);
			childValues['n'] = ServerEventArgs.ShowConfig(29768);
			childValues['o'] = ServerEventArgs.ShowConfig(29771);
			childValues['p'] = ServerEventArgs.ShowConfig(29774);
			childValues['q'] = ServerEventArgs.ShowConfig(29777);
			childValues['r'] = ServerEventArgs.ShowConfig(29780);
			childValues['s'] = ServerEventArgs.ShowConfig(29783);
			childValues['t'] = ServerEventArgs.ShowConfig(29786);
			childValues['u'] = ServerEventArgs.ShowConfig(29789);
			childValues['v'] = ServerEventArgs.ShowConfig(29792);
			childValues['w'] = ServerEventArgs.ShowConfig(29795);
			childValues['x'] = ServerEventArgs.ShowConfig(29798);
			childValues['y'] = ServerEventArgs.ShowConfig(29801);
			childValues['z'] = ServerEventArgs.ShowConfig(29804);
			childValues['{'] = ServerEventArgs.ShowConfig(29807);
			childValues['|'] = ServerEventArgs.ShowConfig(29826);
			childValues['}'] = ServerEventArgs.ShowConfig(29833);
			childValues['~'] = ServerEventArgs.ShowConfig(29854);
			childValues[161] = ServerEventArgs.ShowConfig(29875);
			childValues[162] = ServerEventArgs.ShowConfig(29896);
			childValues[163] = ServerEventArgs.ShowConfig(29905);
			childValues[164] = ServerEventArgs.ShowConfig(29922);
			childValues[165] = ServerEventArgs.ShowConfig(29939);
			childValues[166] = ServerEventArgs.ShowConfig(29946);
			childValues[167] = ServerEventArgs.ShowConfig(29959);
			childValues[168] = ServerEventArgs.ShowConfig(43096);
			childValues[169] = ServerEventArgs.ShowConfig(29991);
			childValues[170] = ServerEventArgs.ShowConfig(30014);
			childValues[171] = ServerEventArgs.ShowConfig(30039);
			childValues[172] = ServerEventArgs.ShowConfig(30066);
			childValues[173] = ServerEventArgs.ShowConfig(30093);
			childValues[174] = ServerEventArgs.ShowConfig(30122);
			childValues[175] = ServerEventArgs.ShowConfig(30127);
			childValues[177] = ServerEventArgs.ShowConfig(30132);
			childValues[178] = ServerEventArgs.ShowConfig(30145);
			childValues[179] = ServerEventArgs.ShowConfig(30158);
			childValues[180] = ServerEventArgs.ShowConfig(30177);
			childValues[182] = ServerEventArgs.ShowConfig(30206);
			childValues[183] = ServerEventArgs.ShowConfig(30225);
			childValues[184] = ServerEventArgs.ShowConfig(30238);
			childValues[185] = ServerEventArgs.ShowConfig(30267);
			childValues[186] = ServerEventArgs.ShowConfig(30292);
			childValues[187] = ServerEventArgs.ShowConfig(30319);
			childValues[188] = ServerEventArgs.ShowConfig(30348);
			childValues[189] = ServerEventArgs.ShowConfig(30365);
			childValues[191] = ServerEventArgs.ShowConfig(30388);
			childValues[193] = ServerEventArgs.ShowConfig(30413);
			childValues[194] = ServerEventArgs.ShowConfig(30424);
			childValues[195] = ServerEventArgs.ShowConfig(30435);
			childValues[196] = ServerEventArgs.ShowConfig(30456);
			childValues[197] = ServerEventArgs.ShowConfig(30467);
			childValues[198] = ServerEventArgs.ShowConfig(30480);
			childValues[199] = ServerEventArgs.ShowConfig(30491);
			childValues[200] = ServerEventArgs.ShowConfig(30510);
			childValues[202] = ServerEventArgs.ShowConfig(30527);
			childValues[203] = ServerEventArgs.ShowConfig(30536);
			childValues[205] = ServerEventArgs.ShowConfig(30551);
			childValues[206] = ServerEventArgs.ShowConfig(30576);
			childValues[207] = ServerEventArgs.ShowConfig(30589);
			childValues[208] = ServerEventArgs.ShowConfig(30600);
			childValues[225] = ServerEventArgs.ShowConfig(30613);
			childValues[227] = ServerEventArgs.ShowConfig(30618);
			childValues[232] = ServerEventArgs.ShowConfig(30641);
			childValues[233] = ServerEventArgs.ShowConfig(30654);
			childValues[234] = ServerEventArgs.ShowConfig(30667);
			childValues[235] = ServerEventArgs.ShowConfig(30672);
			childValues[241] = ServerEventArgs.ShowConfig(30697);
			childValues[245] = ServerEventArgs.ShowConfig(30702);
			childValues[248] = ServerEventArgs.ShowConfig(30719);
			childValues[249] = ServerEventArgs.ShowConfig(30732);
			childValues[250] = ServerEventArgs.ShowConfig(30745);
			childValues[251] = ServerEventArgs.ShowConfig(30750);
		}

		#region [.override.]

        /// <summary>
        /// Returns false until AttachSolution has matched the ShowConfig(43187) encoding token.
        /// </summary>
        internal bool DeployAddin
        {
            get { return urlSet; }
        }

        /// <summary>
        /// Maps every code to itself, so a character code is used directly as the glyph index.
        /// </summary>
        internal override int ShowForm(int length)
		{
			return length;
		}

		/// <summary>
		/// Creates a new BitmapHelper for each call and gives it this instance, so glyph building
		/// reads the tables that AttachSolution filled; the captionCache argument is not passed on.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition TestDeployment(int length, double captionCache, MivaFen.Rendering.Core.ExtensibleGraphicPath namesID)
		{
			BitmapHelper bmp = new BitmapHelper(this);
            return bmp.RebuildTextFile(length, namesID);
		}

		/// <summary>
		/// Linear search of captionSet for an exact, case-sensitive match that returns the first
		/// matching index. When nothing matches it returns 0, which looks the same as a match at
		/// index 0.
		/// </summary>
		internal override int HideNode(string name)
		{
			int length = 0;
			for (int u = 0; u < captionSet.Length; u++)
			{
				if (captionSet[u] == name)
				{
					length = u;
					break;
				}
			}

			return length;
		}

		/// <summary>
		/// Returns the firstFont array itself rather than a copy, so a caller that writes into it
		/// changes this instance's table.
		/// </summary>
		internal override string[] DisposeQueue
		{
			get { return firstFont; }
		}

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ResolveVector
        {
            get { return reasonInstance; }
        }

		/// <summary>
		/// Maps a code through captionSet to a name and then looks that name up among the named
		/// blobs. Returns null for codes outside 0..255, for a null name, or when no blob has that
		/// name.
		/// </summary>
		internal byte[] PrintDockingPane(int length)
        {
			byte[] result = null;
			if (length >= 0 && length < 256)
			{
				var name = captionSet[length];
				if (name != null)
				{
					var found = logInstance.TryGetValue(name, out result);
				}
			}

			return result;
		}

        /// <summary>
        /// Same lookup as PrintDockingPane, but the name comes from childValues, which reflects any
        /// encoding entries read from the font.
        /// </summary>
        internal byte[] JoinClient(int length)
        {
			byte[] result = null;
			if (length >= 0 && length < 256)
            {
				var name = childValues[length];
				if (name != null)
				{
					logInstance.TryGetValue(name, out result);
				}
			}

			return result;
		}

        /// <summary>
        /// Looks up a blob stored by RegisterToolbar under its integer index; returns null when
        /// there is none.
        /// </summary>
        internal byte[] DisableNetwork(int length)
        {
			byte[] result = null;
			var found = messageToken.TryGetValue(length, out result);

			return result;
		}

        #endregion

        /// <summary>
        /// Peeks at the first 24 bytes, decodes them as UTF-8 and checks for either of two marker
        /// strings. The stream moves forward by up to 24 bytes, so a caller must rewind it before
        /// AttachSolution. On a short read the unfilled bytes stay zero and decode as NUL
        /// characters.
        /// </summary>
        internal static bool ShowNode(Stream foundPrinters)
		{
			byte[] buffer = new byte[24];
			int r = foundPrinters.Read(buffer, 0, buffer.Length);
			String values = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
			return values.IndexOf(ServerEventArgs.ShowConfig(43046)) != -1 || values.IndexOf(ServerEventArgs.ShowConfig(43067)) != -1;
		}

		/// <summary>
		/// Drives the parse from the stream's current position: header, then the decrypted
		/// remainder, then the blob extractors. Finally it records the blob count, the scale value
		/// and a single encoding record.
		/// </summary>
		internal void AttachSolution(Stream authorized)
		{
            // 16 KiB header buffer; ReduceAction stops at the end marker or when the buffer is
            // full.
            byte[] buffer = new byte[1 << 14];
			int validateGroup = ReduceAction(authorized, buffer);

			// The rest of the stream is read into this fixed 256000-byte buffer, so anything
			// beyond that size is not parsed.
			byte[] pkResult = new byte[256000];
			int fragment = CloseDisk(authorized, pkResult);

			int processId = 0;

			// When the data starts with 0x80 followed by 0x01 or 0x02, decryption starts six bytes
			// in, so those six prefix bytes are not deciphered.
			if (pkResult[0] == 0x80)
			{
				if (pkResult[1] == 0x01 || pkResult[1] == 0x2)
				{
					processId = 6;
				}
			}

			// Decrypts with seed 55665 and drops the first four output bytes. For example,
			// fragment 1000 with processId 0 gives a 996-byte array, and fragment then becomes 996
			// to match it.
			pkResult = GenerateBookmark(pkResult, processId, fragment, 55665, 4);
			fragment -= 4;

            // The header is parsed first. UncheckPane must run before SaveReference and
            // DetachBuilder, because it sets outputInitialized, which both of them use to decrypt
            // every blob.
            AllocateReference(buffer, validateGroup);
			UncheckPane(pkResult, fragment);
			SaveReference(pkResult, fragment);
			DetachBuilder(pkResult, fragment);

            FormatAspect = logInstance.Count;

			if (querySet == null)
            {
				childNames = 1000;
			}
            else
            {
                // Rounds the reciprocal of the horizontal scale to the nearest whole number; for
                // example, M11 = 0.001 gives 1000 + 0.5, which truncates to 1000.
                childNames = (ushort)((1.0 / querySet.M11) + 0.5);
            }

			// Builds one encoding record (platform 3, encoding 1, symbol encoding) and shares it
			// through both reasonInstance and lineInstance.
			reasonInstance = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Symbols;
			reasonInstance[0] = encodingRecord;
			lineInstance = encodingRecord;
		}

		/// <summary>
		/// Copies bytes one at a time until end of stream, until the buffer is full, or until the
		/// last five bytes match the first five characters of the ShowConfig(43115) marker. On a
		/// match it returns the index of the final 'c', so that byte is stored but not counted, and
		/// the stream is left just past the marker.
		/// </summary>
		private int ReduceAction(Stream authorized, byte[] captionCache)
		{
            int _buffer = 0;

            while (_buffer < captionCache.Length)
            {
                int byteVal = authorized.ReadByte();
                if (byteVal < 0)
                {
                    break;
                }

                captionCache[_buffer] = (byte)byteVal;
				// The backward comparison only starts on a 'c' byte, so the marker's fifth
				// character (index 4) must be 'c' for a match to be possible.
				if (captionCache[_buffer] == 'c')
                {
					string _glength = ServerEventArgs.ShowConfig(43115);
					int glength = 4;
					int _grp = _buffer;
					bool _ugroup = true;

                    // Walks backwards from the current byte while walking backwards through marker
                    // characters 4..0, and stops at the first difference.
                    for (; _grp >= 0 && glength >= 0; _grp--, glength--)
                    {
						if (captionCache[_grp] != _glength[glength])
                        {
							_ugroup = false;
							break;
						}
					}

					if (glength > 0)
					{
						_ugroup = false;
					}

					if (_ugroup)
					{
						break;
					}
				}

                _buffer++;
            }

			return _buffer;
		}

		/// <summary>
		/// Skips spaces, CR and LF after the header, then steps back one byte so the first
		/// non-whitespace byte is kept. It reads the rest of the stream, up to the buffer size, in
		/// a single Read call. Needs a stream that supports Position and Length.
		/// </summary>
		private int CloseDisk(Stream authorized, byte[] captionCache)
		{
			int byteVal = authorized.ReadByte();
			while (byteVal == 32 || byteVal == 10 || byteVal == 13)
			{
				byteVal = authorized.ReadByte();
			}

			authorized.Position--;
			int fragment = (int)(authorized.Length - authorized.Position);
            // Returns the byte count that this one Read call reports.
            int index = authorized.Read(captionCache, 0, Math.Min(fragment, captionCache.Length));

			return index;
		}

		/// <summary>
		/// Running-key decryption: each output byte is the input byte XOR bits 8..15 of the key,
		/// and the key then becomes (input + key) * 52845 + 22719 with the input byte as read. The
		/// start offset is clamped into the array and the length to the bytes available. The first
		/// _mode output bytes are dropped; a negative _mode gives a plain copy.
		/// </summary>
		private byte[] GenerateBookmark(byte[] captionCache, int authorized, int _length, int _hash, int _mode)
		{
			byte[] validateGroup = null;
			if (authorized < 0 || authorized > captionCache.Length)
			{
				authorized = captionCache.Length;
			}

			_length = Math.Max(0, Math.Min(_length, captionCache.Length - authorized));
			if (_mode >= 0)
            {
				// For example, _length 10 with _mode 4 gives a 6-byte result; a length shorter
				// than _mode gives an empty array.
				validateGroup = new byte[Math.Max(0, _length - _mode)];
				int _bkp = 52845;
				int _group = 22719;
				long proxyThis = _hash;
				for (int i = authorized; i < authorized + _length; i++)
				{
					if (i - authorized >= _mode)
					{
						validateGroup[i - authorized - _mode] = (byte)(captionCache[i] ^ (proxyThis >> 8));
					}

					// The key is updated from the input byte, not the output byte, so every output
					// depends on all the input bytes before it.
					proxyThis = (captionCache[i] + proxyThis) * _bkp + _group;
				}
			}
			else
			{
				validateGroup = new byte[_length];
				Buffer.BlockCopy(captionCache, authorized, validateGroup, 0, _length);
			}

			return validateGroup;
		}

		/// <summary>
		/// Horspool-style search for the first occurrence of _Find anywhere in buffer. The index
		/// and length arguments are not used; the search always starts at 0 and covers
		/// buffer.Length. Returns the 0-based start of the match, or -1 when the pattern is longer
		/// than the buffer or not found. Every pattern character must be below 256 to index the
		/// shift table.
		/// </summary>
		private int ListPlugin(byte[] buffer, int index, int length, string _Find)
		{
			int _group = 0;

			// Bad character shift table.
			for (_group = 0; _group < 256; _group++)
			{
				// A byte that does not occur in the pattern shifts the window by the full pattern
				// length.
				currentName[_group] = _Find.Length;
			}

			_group = 1;
			while (_group <= _Find.Length)
			{
				// A byte's shift is its distance from its last occurrence to the pattern's end;
				// for pattern "abc" this gives a=2, b=1, c=0 and 3 for any other byte.
				currentName[_Find[_group - 1]] = _Find.Length - _group;
				_group++;
			}

			int activeBuffer = _Find.Length;
			int exceptionStore = buffer.Length;
			if (activeBuffer > exceptionStore)
			{
				return -1;
			}
			
			// index is a 1-based end position of the window, and _group counts pattern characters
			// still to compare from the right.
			index = activeBuffer;
			_group = index;
			do
			{
				if (buffer[index - 1] == _Find[_group - 1])
				{
					// On a full match both counters step down until _group reaches 0, which leaves
					// index at the match's 0-based start.
					index--;
					_group--;
					continue;
				}
				else
				{
					// Shifts by the larger of the bad-byte shift and the matched length plus one,
					// so the window always moves forward even when the table gives 0.
					if (activeBuffer - _group + 1 > currentName[buffer[index - 1]])
                    {
						index = index + activeBuffer - _group + 1;
					}
                    else
                    {
						index = index + currentName[buffer[index - 1]];
					}

					_group = activeBuffer;
				}
			}
			while (_group >= 1 && index <= exceptionStore);
			if (index >= exceptionStore)
			{
				return -1;
			}

			return index;
		}

		/// <summary>
		/// Whitespace-delimited tokenizer in which only space, CR and LF count as separators. It
		/// returns the position just after the token and reports in _length how many bytes were
		/// copied. A _length of 0 means no token was left before length. The caller must keep
		/// length within buffer.Length, because only length is checked.
		/// </summary>
		private int InsertStore(byte[] buffer, int index, int length, byte[] result, out int _length)
		{
			// Skip separator.
			_length = 0;
			while (index < length && (buffer[index] == 32 || buffer[index] == 13 || buffer[index] == 10))
			{
				index++;
			}
			
			// Copy value.
			while (index < length && buffer[index] != 32 && buffer[index] != 13 && buffer[index] != 10)
			{
				if (_length < result.Length)
				{
					result[_length] = buffer[index];
					_length++;
				}
				index++;
			}

			return index;
		}

		/// <summary>
		/// Reads the next token like InsertStore, with buffer.Length also checked, and returns its
		/// decimal value in _length. There is no sign handling and no digit check. An empty token
		/// leaves _length at -1, so the loop below does not run and the value is 0.
		/// </summary>
		private int DisableResource(byte[] buffer, int index, int length, byte[] result, out int _length)
		{
			// Skip separator.
			_length = 0;
			while (index < length && index < buffer.Length && (buffer[index] == 32 || buffer[index] == 13 || buffer[index] == 10))
			{
				index++;
			}
			
			// Copy value.
			while (index < length && index < buffer.Length && buffer[index] != 32 && buffer[index] != 13 && buffer[index] != 10)
			{
				if (_length < result.Length)
				{
					result[_length] = buffer[index];
					_length++;
				}
				index++;
			}

			_length--;

			// Parse value to int.
			int _value = 0;
			int _position = 1;
            // Sums digits from right to left with rising powers of ten; for token "123": 3*1 +
            // 2*10 + 1*100 = 123.
            for (int i = _length; i >= 0; i--)
            {
				_value += (result[i] - '0') * _position;
				_position *= 10;
			}

			_length = _value;

			return index;
		}

		/// <summary>
		/// Reads a bracketed list of numbers, for example "[0.001 0 0 0.001 0 0]". It skips leading
		/// whitespace and the opening character op, or a '{', which switches the closer to '}'. It
		/// then parses whitespace-separated tokens as invariant-culture doubles until a token ends
		/// with the closer.
		/// </summary>
		private double[] BuildReference(byte[] buffer, int index, int length, char op, char kl)
		{
			List<double> FmtBuffer = new List<double>();
			int _group = 0;
			double _item = 0.0d;
			bool _index = false;

			// Skip separator.
			for (; index < length && index < buffer.Length && (buffer[index] == 32 || buffer[index] == 13 || buffer[index] == 10); index++)
			{
			}

			if (index < length)
			{
				// Skip open character.
				if (buffer[index] == op)
				{
					index++;
				}
				else if (buffer[index] == '{')
				{
					index++;
					kl = '}';
				}

				// Read.
				do
				{
					index = InsertStore(buffer, index, length, namesAvailable, out _group);
					if (_group == 0 || index >= length)
					{
						break;
					}

					// A token such as "0]" has its closer cut off and still counts as a value, and
					// reading ends after it. A lone "]" token leaves nothing to parse and ends the
					// list without adding a value.
					if (namesAvailable[_group - 1] == kl)
					{
						_group--;
						if (_group == 0)
						{
							break;
						}

						_index = true;
					}

					// Parse value to double.
					double.TryParse(Encoding.UTF8.GetString(namesAvailable, 0, _group), NumberStyles.Float, CultureInfo.InvariantCulture, out _item);
					FmtBuffer.Add(_item);
				}
				while (!_index);
			}

			return FmtBuffer.ToArray();
		}

		/// <summary>
		/// True only when the token length index equals the name's length and every byte equals the
		/// matching character code.
		/// </summary>
		private bool ResolveAction(byte[] buffer, int index, string _name)
		{
			// Check length.
			if (index != _name.Length)
			{
				return false;
			}

			// Check string.
			for (int i = 0; i < index; i++)
			{
				if (buffer[i] != _name[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads header values in three independent searches: the font matrix, the bounding box and
		/// the encoding. When a marker is missing, or a list has too few numbers, that value stays
		/// at its default.
		/// </summary>
		private void AllocateReference(byte[] buffer, int index)
        {
			int _group = 0;
			int _value = 0;

			// Font matrix.
			int n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43126));
			if (n != -1)
			{
				double[] _name = BuildReference(buffer, n + ServerEventArgs.ShowConfig(43126).Length, index, '[', ']');
				if (_name.Length >= 6)
				{
					querySet = new MivaFen.Graphics.PdfMatrix(_name[0], _name[1], _name[2], _name[3], _name[4], _name[5]);
				}
			}

			// Font bounding box.
			n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43149));
			if (n != -1)
			{
				double[] boxes = BuildReference(buffer, n + ServerEventArgs.ShowConfig(43149).Length, index, '[', ']');
				if (boxes.Length >= 4)
				{
					previousFont = new MivaFen.Rendering.Core.BoundingBox(boxes[0], boxes[1], boxes[2], boxes[3]);
				}
			}

			// Encoding.
			n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43168)); 
			if (n != -1)
			{
				_value = InsertStore(buffer, n + ServerEventArgs.ShowConfig(43168).Length, index, namesAvailable, out _group);
				int _n = -1;
				int _key = 0;
				// When the encoding token equals the ShowConfig(43187) string, no per-code names
				// are read and the default tables stay in place.
				urlSet = ResolveAction(namesAvailable, _group, ServerEventArgs.ShowConfig(43187));
				if (!urlSet)
				{
					int _number = 0;
					var parsed = int.TryParse(Encoding.UTF8.GetString(namesAvailable, 0, _group), NumberStyles.Float, CultureInfo.InvariantCulture, out _number);
					// Otherwise the token must parse as an integer greater than 0; if it does not,
					// parsing fails to 0 and the tables stay as they are.
					if (_number > 0)
					{
						// Small state machine over tokens: _n = -1 is idle, 1 means the
						// ShowConfig(43220) token was just seen, and 2 means a code was read. In
						// state 2 the next token is the name. The ShowConfig(43227) token only
						// ends the loop while idle, because the earlier branches are tested first.
						while (true)
						{
							_value = InsertStore(buffer, _value, index, namesAvailable, out _group);
							if (_group == 0 || _value >= index)
							{
								break;
							}
							if (ResolveAction(namesAvailable, _group, ServerEventArgs.ShowConfig(43220)))
							{
								_n = 1;
							}
							else if (_n == 1)
							{
								// In state 1 a token that is not an integer leaves the state
								// unchanged, so the code is taken from the next integer token.
								var isKey = int.TryParse(Encoding.UTF8.GetString(namesAvailable, 0, _group), NumberStyles.Float, CultureInfo.InvariantCulture, out _key);
								if (isKey)
								{
									_n = 2;
								}
							}
							else if (_n == 2)
							{
								string _null = Encoding.UTF8.GetString(namesAvailable, 0, _group);
								if (_key >= 0 && _key < firstFont.Length && _key < childValues.Length)
								{
									// Drops the token's first character, and writes to both tables
									// only for codes 0..255; any other code is ignored.
									firstFont[_key] = _null.Substring(1);
									childValues[_key] = _null.Substring(1);
								}
								_n = -1;
							}
							else if (ResolveAction(namesAvailable, _group, ServerEventArgs.ShowConfig(43227)))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Searches the decrypted data for the ShowConfig(43244) marker and reads the token that
		/// follows as the number of bytes to drop from each blob. When the marker is missing,
		/// outputInitialized keeps its value.
		/// </summary>
		private void UncheckPane(byte[] buffer, int index)
        {
			int n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43244));
			if (n == -1)
			{
				return;
			}

			// Moves a fixed six bytes past the start of the match, not the marker's own length.
			n += 6;
			int _group = 0;
			n = InsertStore(buffer, n, index, namesAvailable, out _group);

			if (_group > 0)
			{
				// A failed parse sets outputInitialized to 0, because TryParse writes its out
				// value on failure, and later blobs are then decrypted with nothing dropped.
				var parsed = int.TryParse(Encoding.UTF8.GetString(namesAvailable, 0, _group), NumberStyles.Float, CultureInfo.InvariantCulture, out outputInitialized);
			}
        }

		/// <summary>
		/// Finds the ShowConfig(43257) marker, jumps six bytes, reads an entry count and skips
		/// tokens up to the first ShowConfig(43220) token. It then calls RegisterToolbar once per
		/// entry, stopping early at the end of the data.
		/// </summary>
		private void SaveReference(byte[] buffer, int index)
        {
			int n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43257));
			if (n == -1)
            {
                return;
            }

			n += 6;
			int _key = 0;
			n = DisableResource(buffer, n, index, namesAvailable, out _key);
			int _group = 0;
			bool _N = false;

			do
			{
				n = InsertStore(buffer, n, index, namesAvailable, out _group);
				if (_group == 0 || n >= index)
				{
					break;
				}

				_N = ResolveAction(namesAvailable, _group, ServerEventArgs.ShowConfig(43220));
			}
			while (!_N);

			if (_N) 
			{
				// Moves back three bytes so that the first RegisterToolbar call starts inside the
				// token just matched and reads it again as its entry start.
				n -= 3;

				for (int i = 0; i < _key && n < index; i++)
				{
					RegisterToolbar(buffer, index, ref n);
				}
			}
		}

		/// <summary>
		/// Reads one numbered entry: the ShowConfig(43220) token, an integer index, a byte count
		/// and one more token, then one separator byte and the raw bytes. The bytes are decrypted
		/// with seed 0x10EA and stored under the index. When the first token is anything else it
		/// returns after consuming that token, so each SaveReference iteration consumes at least
		/// one token.
		/// </summary>
		private void RegisterToolbar(byte[] buffer, int index, ref int _Dictionary)
		{
            int _group = 0;
			_Dictionary = InsertStore(buffer, _Dictionary, index, namesAvailable, out _group);
			if (_group == 0 || _Dictionary >= index)
            {
                return;
            }

            if (!ResolveAction(namesAvailable, _group, ServerEventArgs.ShowConfig(43220)))
            {
                return;
            }

            int _key = 0;
			int _name = 0;
			_Dictionary = DisableResource(buffer, _Dictionary, index, namesAvailable, out _key);
			if (_key >= 0)
			{
				_Dictionary = DisableResource(buffer, _Dictionary, index, namesAvailable, out _name);
				if (_name > 0)
				{
					_Dictionary = InsertStore(buffer, _Dictionary, index, namesAvailable, out _group);
					// Skips exactly one separator byte, because the binary data may begin with
					// bytes equal to space, CR or LF, which the tokenizer would otherwise skip.
					_Dictionary = _Dictionary + 1;
					// When the declared size runs past the data, the position is set to the end,
					// which makes SaveReference's loop condition stop further entries.
					if (_Dictionary > index || _name > index - _Dictionary)
					{
						_Dictionary = index;
						return;
					}

					byte[] stream = GenerateBookmark(buffer, _Dictionary, _name, 0x10eA, outputInitialized);
					messageToken[_key] = stream;
					_Dictionary = _Dictionary + _name;
					// Skips whatever else follows on the entry's line, so the next entry's tokens
					// are read from the following line.
					while (_Dictionary < index && _Dictionary < buffer.Length && buffer[_Dictionary] != '\n' && buffer[_Dictionary] != '\r')
					{
						_Dictionary++;
					}
				}
			}
		}

		/// <summary>
		/// Finds the ShowConfig(43270) marker, jumps a fixed twelve bytes, reads an entry count,
		/// moves to the first '/' byte and reads that many named entries.
		/// </summary>
		private void DetachBuilder(byte[] buffer, int index)
		{
			int n = ListPlugin(buffer, 0, index, ServerEventArgs.ShowConfig(43270));
			if (n == -1)
            {
                return;
            }

			n += 12;
			int _group = 0;
			n = DisableResource(buffer, n, index, namesAvailable, out _group);

			while (n < index && n < buffer.Length && buffer[n] != '/')
			{
				n++;
			}
			
			for (int i = 0; i < _group && n < index; i++)
			{
				DeployForm(buffer, index, ref n);
			}
		}

		/// <summary>
		/// Reads one named entry: a name token starting with '/', a byte count and one more token,
		/// then one separator byte and the raw bytes. The bytes are decrypted with seed 0x10EA and
		/// stored under the name without its first character. When the position is not at '/', it
		/// returns without moving, so the caller's remaining iterations also do nothing.
		/// </summary>
		private void DeployForm(byte[] buffer, int index, ref int _layer)
        {
			if (_layer >= buffer.Length || buffer[_layer] != '/')
            {
                return;
            }

            // Name copy.
            int _group = 0;
			_layer = InsertStore(buffer, _layer, index, namesAvailable, out _group);
			string _subscription = Encoding.UTF8.GetString(namesAvailable, 0, _group);
			_subscription = _subscription.Substring(1);

			// Length copy.
			int _key = 0;
			_layer = DisableResource(buffer, _layer, index, namesAvailable, out _key);

			// Bytes copy.
			_layer = InsertStore(buffer, _layer, index, namesAvailable, out _group);
			// Skips exactly one separator byte before the binary data, for the same reason as in
			// RegisterToolbar: data bytes may look like whitespace.
			_layer = _layer + 1;
			// A negative size, or one that runs past the data, moves the position to the end and
			// stores nothing.
			if (_key < 0 || _layer > index || _key > index - _layer)
			{
				_layer = index;
				return;
			}

			byte[] stream = GenerateBookmark(buffer, _layer, _key, 0x10eA, outputInitialized);
			logInstance[_subscription] = stream;
			_layer = _layer + _key;

			// Skips the token after the data and the whitespace that follows it, leaving the
			// position at the next entry's '/'.
			_layer = InsertStore(buffer, _layer, index, namesAvailable, out _group);
			while (_layer < index && _layer < buffer.Length && (buffer[_layer] == 32 || buffer[_layer] == 13 || buffer[_layer] == 10))
			{
				_layer++;
			}
		}
	}
}
