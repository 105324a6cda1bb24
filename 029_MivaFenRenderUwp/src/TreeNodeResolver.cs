/*
 * Loads a Type 1 font program from a stream and serves its glyph outlines by character code, glyph
 * name or subroutine index. UpdateSymbol drives the load. It splits the clear-text header from the
 * encrypted part at "eexec" and decrypts that part. It then reads the font matrix, bounding box
 * and encoding from the header, and lenIV, Subrs and CharStrings from the decrypted text. Each key
 * is found by a substring search and read token by token through the shared nameMap buffer.
 * Decrypted charstrings land in currentQuery keyed by name, subroutines in rootLine keyed by
 * index, and two 256-entry code-to-name tables built in the constructor link character codes to
 * those names.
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
using MivaFen.Rendering.Core.Text;

namespace MivaFen.Render.Uwp
{
	internal class TreeNodeResolver : DeviceProvider
	{
		/// <summary>
		/// Set by ConnectProject: true when the token after /Encoding is exactly StandardEncoding,
		/// in which case no dup entries are parsed and the default tables stay as built.
		/// </summary>
		private bool uriCount;
		/// <summary>
		/// Font matrix, replaced only when /FontMatrix yields at least six numbers; its M11 sets
		/// lineCache in UpdateSymbol.
		/// </summary>
		private PdfMatrix filterCollection;
		/// <summary>
		/// Scratch buffer shared by every tokenizer call; each token read overwrites it, so a
		/// token's bytes must be used before the next read. Tokens longer than 1024 bytes are
		/// truncated here while the offset still moves past them.
		/// </summary>
		private byte[] nameMap;
		/// <summary>
		/// Code-to-name table read by ReduceServer; filled like lockCollection and updated together
		/// with it when the font defines its own encoding.
		/// </summary>
		private string[] previousNode;
		/// <summary>
		/// Code-to-name table exposed through ResolveView; the index is the character code 0–255
		/// and unassigned codes hold ".notdef".
		/// </summary>
		private string[] lockCollection;
		/// <summary>
		/// Number of leading plaintext bytes dropped from each decrypted charstring and subroutine;
		/// 4 unless /lenIV gives another value.
		/// </summary>
		private int addressLength;
		/// <summary>
		/// Skip table for UpdateCommand, indexed by byte value and rebuilt at the start of every
		/// search.
		/// </summary>
		private int[] pathHandle;
		/// <summary>
		/// Decrypted subroutines keyed by the index that follows each dup in /Subrs.
		/// </summary>
		private Dictionary<int, byte[]> rootLine;
		/// <summary>
		/// Decrypted charstrings keyed by glyph name without the leading slash; its count becomes
		/// AddPackage.
		/// </summary>
		private Dictionary<string, byte[]> currentQuery;
		/// <summary>
		/// Single encoding record built at the end of UpdateSymbol; null until then.
		/// </summary>
		private OtfEncodingRecordTable[] namesCollection;

		internal TreeNodeResolver()
		{
			filterCollection = new PdfMatrix();
			nameMap = new byte[1024];
			pathHandle = new int[256];
			addressLength = 4;
			rootLine = new Dictionary<int, byte[]>();
			currentQuery = new Dictionary<string, byte[]>();

			outputEnabled = ActivatorProvider.currentHandler;
			// Both tables are filled here, before any font is loaded, so ConnectProject can later
			// overwrite single entries.
			ResolvePage();
			BatchBuildEditor();
		}

		/// <summary>
		/// True after loading when the font declares StandardEncoding.
		/// </summary>
		internal bool ViewPane
		{
			get
			{
				return uriCount;
			}
		}

		internal override string[] ResolveView
		{
			get
			{
				return lockCollection;
			}
		}

		internal override OtfEncodingRecordTable[] GenerateMenuItem
		{
			get
			{
				return namesCollection;
			}
		}

		/// <summary>
		/// Sniffs a stream for a Type 1 font by decoding its first 24 bytes as UTF-8 and looking
		/// for either PostScript font marker anywhere in them, so a marker behind a short binary
		/// prefix is still found. The stream is left up to 24 bytes further on and is not rewound;
		/// bytes past a short stream's end stay zero in the buffer.
		/// </summary>
		internal static bool DeployNode(Stream nameMap)
		{
			byte[] header = new byte[0x18]; //24 bytes

			int bytesRead = nameMap.Read(header, 0, header.Length);
			string headerText = Encoding.UTF8.GetString(header, 0, header.Length);

			return ((headerText.IndexOf("%!FontType") != -1) || (headerText.IndexOf("%!PS-AdobeFont") != -1));
		}

		/// <summary>
		/// Fills lockCollection with the default mapping: every slot starts as ".notdef", then
		/// printable ASCII 32–126 and selected codes from 161 to 251 get names, while gaps such as
		/// 176, 181 and 190 keep ".notdef".
		/// </summary>
		private void ResolvePage()
		{
			//Build font encoding table             
			lockCollection = new string[256];
			for (int i = 0; i < lockCollection.Length; i++)
			{
				lockCollection[i] = ".notdef";
			}


			lockCollection[32] = "space";
			lockCollection[33] = "exclam";
			lockCollection[34] = "quotedbl";
			lockCollection[35] = "numbersign";
			lockCollection[36] = "dollar";
			lockCollection[37] = "percent";
			lockCollection[38] = "ampersand";
			lockCollection[39] = "quoteright";
			lockCollection[40] = "parenleft";
			lockCollection[41] = "parenright";
			lockCollection[42] = "asterisk";
			lockCollection[43] = "plus";
			lockCollection[44] = "comma";
			lockCollection[45] = "hyphen";
			lockCollection[46] = "period";
			lockCollection[47] = "slash";
			lockCollection[48] = "zero";
			lockCollection[49] = "one";
			lockCollection[50] = "two";
			lockCollection[51] = "three";
			lockCollection[52] = "four";
			lockCollection[53] = "five";
			lockCollection[54] = "six";
			lockCollection[55] = "seven";
			lockCollection[56] = "eight";
			lockCollection[57] = "nine";
			lockCollection[58] = "colon";
			lockCollection[59] = "semicolon";
			lockCollection[60] = "less";
			lockCollection[61] = "equal";
			lockCollection[62] = "greater";
			lockCollection[63] = "question";
			lockCollection[64] = "at";
			lockCollection[65] = "A";
			lockCollection[66] = "B";
			lockCollection[67] = "C";
			lockCollection[68] = "D";
			lockCollection[69] = "E";
			lockCollection[70] = "F";
			lockCollection[71] = "G";
			lockCollection[72] = "H";
			lockCollection[73] = "I";
			lockCollection[74] = "J";
			lockCollection[75] = "K";
			lockCollection[76] = "L";
			lockCollection[77] = "M";
			lockCollection[78] = "N";
			lockCollection[79] = "O";
			lockCollection[80] = "P";
			lockCollection[81] = "Q";
			lockCollection[82] = "R";
			lockCollection[83] = "S";
			lockCollection[84] = "T";
			lockCollection[85] = "U";
			lockCollection[86] = "V";
			lockCollection[87] = "W";
			lockCollection[88] = "X";
			lockCollection[89] = "Y";
			lockCollection[90] = "Z";
			lockCollection[91] = "bracketleft";
			lockCollection[92] = "backslash";
			lockCollection[93] = "bracketright";
			lockCollection[94] = "asciicircum";
			lockCollection[95] = "underscore";
			lockCollection[96] = "quoteleft";
			lockCollection[97] = "a";
			lockCollection[98] = "b";
			lockCollection[99] = "c";
			lockCollection[100] = "d";
			lockCollection[101] = "e";
			lockCollection[102] = "f";
			lockCollection[103] = "g";
			lockCollection[104] = "h";
			lockCollection[105] = "i";
			lockCollection[106] = "j";
			lockCollection[107] = "k";
			lockCollection[108] = "l";
			lockCollection[109] = "m";
			lockCollection[110] = "n";
			lockCollection[111] = "o";
			lockCollection[112] = "p";
			lockCollection[113] = "q";
			lockCollection[114] = "r";
			lockCollection[115] = "s";
			lockCollection[116] = "t";
			lockCollection[117] = "u";
			lockCollection[118] = "v";
			lockCollection[119] = "w";
			lockCollection[120] = "x";
			lockCollection[121] = "y";
			lockCollection[122] = "z";
			lockCollection[123] = "braceleft";
			lockCollection[124] = "bar";
			lockCollection[125] = "braceright";
			lockCollection[126] = "asciitilde";

			lockCollection[161] = "exclamdown";
			lockCollection[162] = "cent";
			lockCollection[163] = "sterling";
			lockCollection[164] = "fraction";
			lockCollection[165] = "yen";
			lockCollection[166] = "florin";
			lockCollection[167] = "section";
			lockCollection[168] = "currency1";
			lockCollection[169] = "quotesingle";
			lockCollection[170] = "quotedblleft";
			lockCollection[171] = "guillemotleft";
			lockCollection[172] = "guilsinglleft";
			lockCollection[173] = "guilsinglright";
			lockCollection[174] = "fi";
			lockCollection[175] = "fl";
			lockCollection[177] = "endash";
			lockCollection[178] = "dagger";
			lockCollection[179] = "daggerdbl";
			lockCollection[180] = "periodcentered";
			lockCollection[182] = "paragraph";
			lockCollection[183] = "bullet";
			lockCollection[184] = "quotesinglbase";
			lockCollection[185] = "quotedblbase";
			lockCollection[186] = "quotedblright";
			lockCollection[187] = "guillemotright";
			lockCollection[188] = "ellipsis";
			lockCollection[189] = "perthousand";

			lockCollection[191] = "questiondown";
			lockCollection[193] = "grave";
			lockCollection[194] = "acute";
			lockCollection[195] = "circumflex";
			lockCollection[196] = "tilde";
			lockCollection[197] = "macron";
			lockCollection[198] = "breve";
			lockCollection[199] = "dotaccent";
			lockCollection[200] = "dieresis";

			lockCollection[202] = "ring";
			lockCollection[203] = "cedilla";

			lockCollection[205] = "hungarumlaut";
			lockCollection[206] = "ogonek";
			lockCollection[207] = "caron";
			lockCollection[208] = "emdash";

			lockCollection[225] = "AE";

			lockCollection[227] = "ordfeminine";

			lockCollection[232] = "Lslash";
			lockCollection[233] = "Oslash";
			lockCollection[234] = "OE";
			lockCollection[235] = "ordmasculine";

			lockCollection[241] = "ae";

			lockCollection[245] = "dotlessi";

			lockCollection[248] = "lslash";
			lockCollection[249] = "oslash";
			lockCollection[250] = "oe";
			lockCollection[251] = "germandbls";
		}

		/// <summary>
		/// Builds previousNode with the same assignments as ResolvePage but as a separate array;
		/// ConnectProject writes the same custom entries into both.
		/// </summary>
		private void BatchBuildEditor()
		{
			previousNode = new string[256];
			for (int i = 0; i < previousNode.Length; i++)
			{
				previousNode[i] = ".notdef";
			}

			previousNode[32] = "space";
			previousNode[33] = "exclam";
			previousNode[34] = "quotedbl";
			previousNode[35] = "numbersign";
			previousNode[36] = "dollar";
			previousNode[37] = "percent";
			previousNode[38] = "ampersand";
			previousNode[39] = "quoteright";
			previousNode[40] = "parenleft";
			previousNode[41] = "parenright";
			previousNode[42] = "asterisk";
			previousNode[43] = "plus";
			previousNode[44] = "comma";
			previousNode[45] = "hyphen";
			previousNode[46] = "period";
			previousNode[47] = "slash";
			previousNode[48] = "zero";
			previousNode[49] = "one";
			previousNode[50] = "two";
			previousNode[51] = "three";
			previousNode[52] = "four";
			previousNode[53] = "five";
			previousNode[54] = "six";
			previousNode[55] = "seven";
			previousNode[56] = "eight";
			previousNode[57] = "nine";
			previousNode[58] = "colon";
			previousNode[59] = "semicolon";
			previousNode[60] = "less";
			previousNode[61] = "equal";
			previousNode[62] = "greater";
			previousNode[63] = "question";
			previousNode[64] = "at";
			previousNode[65] = "A";
			previousNode[66] = "B";
			previousNode[67] = "C";
			previousNode[68] = "D";
			previousNode[69] = "E";
			previousNode[70] = "F";
			previousNode[71] = "G";
			previousNode[72] = "H";
			previousNode[73] = "I";
			previousNode[74] = "J";
			previousNode[75] = "K";
			previousNode[76] = "L";
			previousNode[77] = "M";
			previousNode[78] = "N";
			previousNode[79] = "O";
			previousNode[80] = "P";
			previousNode[81] = "Q";
			previousNode[82] = "R";
			previousNode[83] = "S";
			previousNode[84] = "T";
			previousNode[85] = "U";
			previousNode[86] = "V";
			previousNode[87] = "W";
			previousNode[88] = "X";
			previousNode[89] = "Y";
			previousNode[90] = "Z";
			previousNode[91] = "bracketleft";
			previousNode[92] = "backslash";
			previousNode[93] = "bracketright";
			previousNode[94] = "asciicircum";
			previousNode[95] = "underscore";
			previousNode[96] = "quoteleft";
			previousNode[97] = "a";
			previousNode[98] = "b";
			previousNode[99] = "c";
			previousNode[100] = "d";
			previousNode[101] = "e";
			previousNode[102] = "f";
			previousNode[103] = "g";
			previousNode[104] = "h";
			previousNode[105] = "i";
			previousNode[106] = "j";
			previousNode[107] = "k";
			previousNode[108] = "l";
			previousNode[109] = "m";
			previousNode[110] = "n";
			previousNode[111] = "o";
			previousNode[112] = "p";
			previousNode[113] = "q";
			previousNode[114] = "r";
			previousNode[115] = "s";
			previousNode[116] = "t";
			previousNode[117] = "u";
			previousNode[118] = "v";
			previousNode[119] = "w";
			previousNode[120] = "x";
			previousNode[121] = "y";
			previousNode[122] = "z";
			previousNode[123] = "braceleft";
			previousNode[124] = "bar";
			previousNode[125] = "braceright";
			previousNode[126] = "asciitilde";

			previousNode[161] = "exclamdown";
			previousNode[162] = "cent";
			previousNode[163] = "sterling";
			previousNode[164] = "fraction";
			previousNode[165] = "yen";
			previousNode[166] = "florin";
			previousNode[167] = "section";
			previousNode[168] = "currency1";
			previousNode[169] = "quotesingle";
			previousNode[170] = "quotedblleft";
			previousNode[171] = "guillemotleft";
			previousNode[172] = "guilsinglleft";
			previousNode[173] = "guilsinglright";
			previousNode[174] = "fi";
			previousNode[175] = "fl";
			previousNode[177] = "endash";
			previousNode[178] = "dagger";
			previousNode[179] = "daggerdbl";
			previousNode[180] = "periodcentered";
			previousNode[182] = "paragraph";
			previousNode[183] = "bullet";
			previousNode[184] = "quotesinglbase";
			previousNode[185] = "quotedblbase";
			previousNode[186] = "quotedblright";
			previousNode[187] = "guillemotright";
			previousNode[188] = "ellipsis";
			previousNode[189] = "perthousand";
			previousNode[191] = "questiondown";
			previousNode[193] = "grave";
			previousNode[194] = "acute";
			previousNode[195] = "circumflex";
			previousNode[196] = "tilde";
			previousNode[197] = "macron";
			previousNode[198] = "breve";
			previousNode[199] = "dotaccent";
			previousNode[200] = "dieresis";
			previousNode[202] = "ring";
			previousNode[203] = "cedilla";
			previousNode[205] = "hungarumlaut";
			previousNode[206] = "ogonek";
			previousNode[207] = "caron";
			previousNode[208] = "emdash";
			previousNode[225] = "AE";
			previousNode[227] = "ordfeminine";
			previousNode[232] = "Lslash";
			previousNode[233] = "Oslash";
			previousNode[234] = "OE";
			previousNode[235] = "ordmasculine";
			previousNode[241] = "ae";
			previousNode[245] = "dotlessi";
			previousNode[248] = "lslash";
			previousNode[249] = "oslash";
			previousNode[250] = "oe";
			previousNode[251] = "germandbls";
		}

		/// <summary>
		/// Character codes map to themselves.
		/// </summary>
		internal override int CheckQueue(int character)
		{
			return character;
		}

		/// <summary>
		/// Each call makes a new FormList over this resolver and delegates to its LoadRegistry with
		/// the character and path; size is not used here.
		/// </summary>
		protected override GlyphDefinition NavigateDeployment(int character, double size, ExtensibleGraphicPath types)
		{
			FormList fontGlyphReader = new FormList(this);
			return fontGlyphReader.LoadRegistry(character, types);
		}

		/// <summary>
		/// Linear search of nodeCount for an exact name match, returning the first matching index.
		/// An absent name yields 0, the same as a match at index 0.
		/// </summary>
		internal override int AttachClient(string characterString)
		{
			int result = 0;
			for (int i = 0; i < nodeCount.Length; i++)
			{
				if (nodeCount[i] == characterString)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves a code to its charstring through nodeCount and then currentQuery. It returns
		/// null when the code is 256 or above, the name slot is null, or no charstring has that
		/// name, since TryGetValue leaves the out value null.
		/// </summary>
		internal byte[] GeneratePlugin(int character)
		{
			byte[] glyphOutlineChar = null;
			if (character < 256)
			{
				string glyphName = nodeCount[character];
				if (glyphName != null)
				{
					bool hasGylph = currentQuery.TryGetValue(glyphName, out glyphOutlineChar);
				}
			}

			return glyphOutlineChar;
		}

		/// <summary>
		/// Same lookup as GeneratePlugin, but the name comes from previousNode.
		/// </summary>
		internal byte[] ReduceServer(int character)
		{
			byte[] glyphOutlineChar = null;
			if (character < 256)
			{
				string glyphName = previousNode[character];
				if (glyphName != null)
				{
					bool hasGylph = currentQuery.TryGetValue(glyphName, out glyphOutlineChar);
				}
			}

			return glyphOutlineChar;
		}

		/// <summary>
		/// Returns the decrypted subroutine stored under that index, or null when none was parsed.
		/// </summary>
		internal byte[] SearchToolbox(int character)
		{
			byte[] glyphOutlineChar;
			bool hasGylph = rootLine.TryGetValue(character, out glyphOutlineChar);

			return glyphOutlineChar;
		}

		internal void UpdateSymbol(Stream symbolData)
		{
			// Reads the clear-text part byte by byte up to the "eexec" keyword into a 16 KB
			// buffer; a header that does not end within 16 KB is cut there.
			byte[] header = new byte[0x4000]; //16 kb
			int headerLen = ReduceGroup(symbolData, header);

			// Everything after the keyword and its following whitespace is read in one call,
			// capped at 256000 bytes.
			byte[] encryptedCharset = new byte[256000];
			int encryptedCharsetLen = RegisterSymbol(symbolData, encryptedCharset);

			// A leading 0x80 followed by 1 or 2 marks a six-byte prefix ahead of the encrypted
			// bytes; decryption then starts at offset 6.
			int offset = 0;
			if (encryptedCharset[0] == 0x80)
			{
				if ((encryptedCharset[1] == 0x01) || (encryptedCharset[1] == 0x02))
				{
					offset = 6;
				}
			}

			// Keeps offset plus length inside the buffer: with 256000 bytes read and offset 6, the
			// length drops to 255994.
			encryptedCharsetLen = Math.Min(encryptedCharsetLen, encryptedCharset.Length - offset);
			// Decrypts with key 55665 and drops the first 4 plaintext bytes, so the usable length
			// is 4 less than the encrypted length.
			byte[] decryptedCharset = EnableTextFile(encryptedCharset, offset, encryptedCharsetLen, 55665, 4);
			int decryptedCharsetLen = encryptedCharsetLen - 4;

			// FontMatrix, FontBBox and Encoding are read from the clear-text header, not from the
			// decrypted part.
			ConnectProject(header, headerLen);
			// lenIV must be parsed before the Subrs and CharStrings passes below, because both
			// decrypt each entry using addressLength.
			UncheckTextFile(decryptedCharset, decryptedCharsetLen);

			JoinActivity(decryptedCharset, decryptedCharsetLen);
			NavigateOutline(decryptedCharset, decryptedCharsetLen);

			AddPackage = currentQuery.Count;

			if (filterCollection == null)
			{
				lineCache = 1000;
			}
			else
			{
				// lineCache is the reciprocal of M11 rounded to nearest: with M11 = 0.001, 1 /
				// 0.001 + 0.5 = 1000.5, which the ushort cast truncates to 1000.
				lineCache = (ushort)(1 / filterCollection.M11 + 0.5);
			}

			// One record with platform 3, encoding 1 and standard encoding is published through
			// both GenerateMenuItem and parentLock.
			namesCollection = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.StandardEncoding;
			namesCollection[0] = record;
			parentLock = record;
		}

		/// <summary>
		/// Copies bytes into startAddress until the buffer fills, the stream ends, or the last
		/// bytes read spell "eexec". The check runs only when a 'c' arrives and compares backwards
		/// from it. The returned count is the index of that 'c', so the final 'c' is not counted.
		/// With no keyword it is the number of bytes stored. The stream is left right after the
		/// keyword.
		/// </summary>
		private int ReduceGroup(Stream symbolData, byte[] startAddress)
		{
			int currentPosition = 0;
			while (currentPosition < startAddress.Length)
			{
				int value = symbolData.ReadByte();
				if (value == -1)
				{
					break;
				}

				startAddress[currentPosition] = (byte)value;
				if (startAddress[currentPosition] == 'c') //possible 'eexec' start
				{
					string terminator = "eexec";
					int terminatorPos = terminator.Length - 1;
					int startPos = currentPosition;
					bool startFound = true;
					for (; (startPos >= 0) && (terminatorPos >= 0); --startPos, --terminatorPos)
					{
						if (startAddress[startPos] != terminator[terminatorPos])
						{
							startFound = false;
							break;
						}
					}

					// Set when the backward walk ran off the buffer start before matching enough
					// letters, as when the 'c' arrives at index 2.
					if (terminatorPos > 0)
						startFound = false;

					if (startFound)
					{
						break;
					}
				}
				++currentPosition;
			}

			return currentPosition;
		}

		/// <summary>
		/// Skips spaces, LF and CR after the keyword, steps the position back one so the first
		/// non-whitespace byte is included, then reads the rest of the stream up to the buffer
		/// size. The stream must be seekable with a known Length.
		/// </summary>
		private int RegisterSymbol(Stream symbolData, byte[] pathNode)
		{
			int currentByte = symbolData.ReadByte();

			while ((currentByte == (byte)'\x20') || (currentByte == (byte)'\n') || (currentByte == (byte)'\r')) //skip whitespaces
			{
				currentByte = symbolData.ReadByte();
			}

			symbolData.Position = symbolData.Position - 1;
			int bytesRemaining = (int)(symbolData.Length - symbolData.Position);

			return symbolData.Read(pathNode, 0, Math.Min(bytesRemaining, pathNode.Length));
		}

		/// <summary>
		/// Decrypts count bytes from offset with a running key r: each output byte is the cipher
		/// byte XOR bits 8–15 of r, and r then becomes (cipher + r) * 52845 + 22719. Carries only
		/// move upward, so the unmasked ulong gives the same low 16 bits as a 16-bit key. The first
		/// ignore plaintext bytes are dropped, and a negative ignore copies bytes unchanged.
		/// Example: r = 4330 (0x10EA) and cipher 0x25 give 0x25 ^ 0x10 = 0x35.
		/// </summary>
		private byte[] EnableTextFile(byte[] pathNode, int offset, int count, int key, int ignore)
		{
			byte[] decryptedData = null;
			if (ignore >= 0)
			{
				decryptedData = new byte[count - ignore];
				int c1 = 52845;
				int c2 = 22719;
				ulong r = (ulong)key;

				for (int i = offset; i < (offset + count); ++i)
				{
					if ((i - offset) >= ignore)
					{
						decryptedData[i - offset - ignore] = (byte)(pathNode[i] ^ (r >> 8));
					}

					r = (ulong)((pathNode[i] + r) * (ulong)c1 + (ulong)c2);
				}
			}
			else
			{
				decryptedData = new byte[count];
				Buffer.BlockCopy(pathNode, offset, decryptedData, 0, count);
			}

			return decryptedData;
		}

		/// <summary>
		/// Finds the first occurrence of searchTerm by comparing right to left with a bad-character
		/// skip table in pathHandle, returning the 0-based index where the match starts, or -1.
		/// Each table entry defaults to the term length, and a byte in the term gets its distance
		/// from the term's end. For "/Subrs", 's' maps to 0 and '/' to 5. The scan is bounded by
		/// startAddress.Length.
		/// </summary>
		private int UpdateCommand(byte[] startAddress, int offset, int count, string searchTerm)
		{
			int resultPosition;
			int wordLow;
			int lowPos;
			int srcPos;

			int currentPosition = 0;

			while (currentPosition < 256)
			{
				pathHandle[currentPosition] = searchTerm.Length;
				++currentPosition;
			}

			currentPosition = 1;
			while (currentPosition <= searchTerm.Length)
			{
				pathHandle[searchTerm[currentPosition - 1]] = (searchTerm.Length - currentPosition);
				++currentPosition;
			}

			srcPos = searchTerm.Length;
			lowPos = (int)startAddress.Length;

			resultPosition = srcPos;
			wordLow = resultPosition;
			do
			{
				// On a match both cursors step left; when wordLow reaches 0 the whole term matched
				// and resultPosition is the start of the match.
				if (startAddress[resultPosition - 1] == searchTerm[wordLow - 1])
				{
					--resultPosition;
					--wordLow;
				}
				else
				{
					// On a mismatch the window moves right by the larger of the skip distance for
					// the mismatched byte and the count of matched characters plus one. Comparison
					// then restarts from the term's last character.
					if (((srcPos - wordLow + 1) > pathHandle[startAddress[resultPosition - 1]]))
					{
						resultPosition = resultPosition + srcPos - wordLow + 1;
					}
					else
					{
						resultPosition = resultPosition + pathHandle[startAddress[resultPosition - 1]];
					}

					wordLow = srcPos;
				}
			} while ((wordLow >= 1) && (resultPosition <= lowPos));

			if (resultPosition >= lowPos)
			{
				return -1;
			}
			else
			{
				return resultPosition;
			}
		}

		/// <summary>
		/// Reads one token delimited by space, CR or LF. It skips leading delimiters, copies the
		/// token into pathNode up to its capacity, and returns the offset just past the token, with
		/// length set to the bytes copied. Tabs are not delimiters, and an offset equal to count
		/// gives an empty token.
		/// </summary>
		private int HideServer(byte[] startAddress, int offset, int count, byte[] pathNode, out int length)
		{
			int c, i;
			i = 0;

			while((offset < count ) && ((startAddress[offset] == 0x20) || (startAddress[offset] == 0x0D) || (startAddress[offset] == 0x0A)))
			{
				++offset; //skip whitespaces
			}

			while ((offset < count ) && (startAddress[offset] != 0x20) && (startAddress[offset] != 0x0D) && (startAddress[offset] != 0x0A))
			{
				c = startAddress[offset];
				if (i < pathNode.Length)
				{
					pathNode[i] = (byte)c;
					++i;
				}
				++offset;
			};

			length = i;
			return offset; //new offset
		}

		/// <summary>
		/// Performs the same token read as HideServer, also bounded by startAddress.Length, then
		/// parses the copied bytes right to left as decimal digits with no sign handling. "123"
		/// gives 3 + 2*10 + 1*100 = 123, and an empty token gives 0.
		/// </summary>
		private int InsertDomain(byte[] startAddress, int offset, int count, byte[] pathNode, out int resultLength)
		{
			int c;
			int i = 0;
			while ((offset < count) && (offset < startAddress.Length) && ((startAddress[offset] == 0x20) || (startAddress[offset] == 0x0D) || (startAddress[offset] == 0x0A)))
			{
				++offset; //skip whitespaces
			}

			while ((offset < count) && (offset < startAddress.Length) && (startAddress[offset] != 0x20) && (startAddress[offset] != 0x0D) && (startAddress[offset] != 0x0A))
			{
				c = startAddress[offset];
				if (i < pathNode.Length)
				{
					pathNode[i] = (byte)c;
					++i;
				}
				++offset;
			};

			resultLength = 0;
			--i;
			int ord = 1;
			while (i >= 0)
			{
				resultLength = resultLength + ((int)pathNode[i] - 0x30) * ord;
				ord = ord * 10;
				--i;
			}

			return offset; //new offset
		}

		/// <summary>
		/// Reads a bracketed number list such as "[0.001 0 0 0.001 0 0]". An opening startToken or
		/// '{' is consumed, and '{' switches the end token to '}'. Reading ends with a token ending
		/// in the end token, which is stripped: "0]" adds 0 and stops, a lone "]" stops adding
		/// nothing. Unparsable tokens add 0; an empty token or one ending at count also stops.
		/// </summary>
		private double[] CleanIcon(byte[] startAddress, int offset, int count, char startToken, char endToken)
		{
			List<double> list = new List<double>();
			int length = 0;
			double item = 0;
			bool endFound = false;

			while (offset < count && offset < startAddress.Length && ((startAddress[offset] == 0x20) || (startAddress[offset] == 0x0D) || (startAddress[offset] == 0x0A)))  //skip whitespaces
			{
				++offset;
			}

			if (offset < count)
			{
				if (startAddress[offset] == startToken || startAddress[offset] == '{')
				{
					endToken = startAddress[offset] == '{' ? '}' : endToken;
					++offset;
				}

				do
				{
					offset = HideServer(startAddress, offset, count, nameMap, out length);
					if ((length == 0) || (offset >= count))
					{
						break;
					}

					if (nameMap[length - 1] == endToken)
					{
						--length;
						if (length == 0)
						{
							break;
						}
						endFound = true;
					}

					double.TryParse(Encoding.UTF8.GetString(nameMap, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out item);
					list.Add(item);
				}
				while (!endFound);
			}

			return list.ToArray();
		}

		/// <summary>
		/// True only when the lengths match and the first count bytes equal textData character for
		/// character, so "dup" does not match "dupe".
		/// </summary>
		private bool ExtractGroup(byte[] byteData, int count, string textData)
		{
			if (count != textData.Length)
			{
				return false;
			}

			for (int i = 0; i < count; i++)
			{
				if (byteData[i] != textData[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// UpdateSymbol passes the clear-text header here. Each key is located by its own search
		/// from the buffer start.
		/// </summary>
		private void ConnectProject(byte[] decryptedCharset, int decryptedCharsetLen)
		{
			int length;
			int c;

			c = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/FontMatrix");
			if (c != -1)
			{
				// The numbers begin right after the key name; a matrix with fewer than six numbers
				// keeps the previous one.
				double[] items = CleanIcon(decryptedCharset, c + "/FontMatrix".Length, decryptedCharsetLen, '[', ']');
				if (items.Length >= 6)
				{
					filterCollection = new PdfMatrix(items[0], items[1], items[2], items[3], items[4], items[5]);
				}
			}

			c = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/FontBBox");
			if (c != -1)
			{
				double[] items = CleanIcon(decryptedCharset, c + "/FontBBox".Length, decryptedCharsetLen, '[', ']');
				if (items.Length >= 4)
				{
					optionsToken = new BoundingBox(items[0], items[1], items[2], items[3]);
				}
			}

			c = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/Encoding");
			if (c != -1)
			{
				// The token after /Encoding is either the name StandardEncoding or an entry count.
				int position = HideServer(decryptedCharset, c + "/Encoding".Length, decryptedCharsetLen, nameMap, out length);

				int state = -1;
				int num = 0;

				uriCount = ExtractGroup(nameMap, length, "StandardEncoding");

				if (!uriCount)
				{
					int dictSize = 0;
					// For a custom encoding only the count being positive matters, since entries
					// are read until readonly rather than counted. A token that fails to parse
					// leaves dictSize 0 and no entries are read.
					int.TryParse(Encoding.UTF8.GetString(nameMap, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out dictSize);

					if (dictSize > 0)
					{
						string glyphName;
						// State machine over "dup <code> /<name> put": dup sets state 1, a
						// parsable integer then sets state 2, and the next token is taken as the
						// name. For "dup 65 /A put", code 65 becomes "A" in both tables. Tokens
						// such as put are ignored, and readonly ends the scan only when no entry
						// is half read.
						while (true)
						{
							position = HideServer(decryptedCharset, position, decryptedCharsetLen, nameMap, out length);
							if ((length == 0) || (position >= decryptedCharsetLen))
							{
								break;
							}

							if (ExtractGroup(nameMap, length, "dup"))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(nameMap, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out num))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								glyphName = Encoding.UTF8.GetString(nameMap, 0, length);
								if ((num >= 0) && (num < lockCollection.Length) && (num < previousNode.Length) && (glyphName.Length > 0))
								{
									// Strips the first character as the slash; codes outside 0–255
									// are skipped.
									lockCollection[num] = glyphName.Substring(1); //remove leading '/'
									previousNode[num] = glyphName.Substring(1); //remove leading '/'
								}
								state = -1;
							}
							else if (ExtractGroup(nameMap, length, "readonly"))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the integer after /lenIV into addressLength; skipping 6 bytes passes over the key
		/// itself. Without the key the default of 4 stays, and a token that does not parse sets
		/// addressLength to 0, because TryParse writes 0 on failure.
		/// </summary>
		private void UncheckTextFile(byte[] decryptedCharset, int decryptedCharsetLen)
		{
			int length = 0;
			int startPosition = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/lenIV");
			if (startPosition == -1)
			{
				return;
			}

			startPosition += 6;
			startPosition = HideServer(decryptedCharset, startPosition, decryptedCharsetLen, nameMap, out length);
			if (length > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(nameMap, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out addressLength);
			}
		}

		/// <summary>
		/// Parses /Subrs: reads the count after the key, skips tokens up to the first dup, then
		/// reads that many entries with DisposeAspect.
		/// </summary>
		private void JoinActivity(byte[] decryptedCharset, int decryptedCharsetLen)
		{
			int dictSize = 0;
			int startPosition = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/Subrs");
			if (startPosition == -1)
			{
				return;
			}

			startPosition += 6;
			startPosition = InsertDomain(decryptedCharset, startPosition, decryptedCharsetLen, nameMap, out dictSize);

			int length = 0;
			bool dupFound = false;
			do
			{
				startPosition = HideServer(decryptedCharset, startPosition, decryptedCharsetLen, nameMap, out length);
				if ((length == 0) || (startPosition >= decryptedCharsetLen))
				{
					break;
				}

				dupFound = ExtractGroup(nameMap, length, "dup");
			} while (!dupFound);

			if (dupFound)
			{
				// HideServer left the offset just past "dup", so stepping back 3 lets
				// DisposeAspect read that dup again as the start of the first entry.
				startPosition -= 3;
				for (int i = 0; i < dictSize; i++)
				{
					DisposeAspect(decryptedCharset, decryptedCharsetLen, ref startPosition);
				}
			}
		}

		/// <summary>
		/// Parses one entry of the form "dup &lt;index&gt; &lt;length&gt; &lt;token&gt;
		/// &lt;bytes&gt;". The token after the length and one separator byte are skipped before the
		/// binary data. The entry is dropped when it lacks dup, or its length is not positive, is
		/// below addressLength or runs past count or the buffer. Otherwise it is decrypted with key
		/// 4330 and stored under the index, and the offset moves to the line end.
		/// </summary>
		private void DisposeAspect(byte[] data, int count, ref int offset)
		{
			int length = 0;
			offset = HideServer(data, offset, count, nameMap, out length);
			if ((length == 0) || (offset >= count))
			{
				return;
			}

			if (!ExtractGroup(nameMap, length, "dup"))
			{
				return;
			}

			int id = 0;
			offset = InsertDomain(data, offset, count, nameMap, out id);
			if (id < 0)
			{
				return;
			}

			int length1 = 0;
			offset = InsertDomain(data, offset, count, nameMap, out length1);
			if (length1 <= 0)
			{
				return;
			}

			offset = HideServer(data, offset, count, nameMap, out length);
			offset = offset + 1;
			// Example: with offset 100, count 500 and addressLength 4, lengths 4 through 400 pass,
			// while 3 or 401 are rejected.
			if ((offset > count) || (length1 > count - offset) || (length1 > data.Length - offset) || (length1 < addressLength))
			{
				return;
			}

			byte[] glyphData = EnableTextFile(data, offset, length1, 4330, addressLength);
			rootLine[id] = glyphData;
			offset = offset + length1;

			while ((offset < count) && (offset < data.Length) && (data[offset] != '\n') && (data[offset] != '\r'))
			{
				offset = offset + 1;
			}
		}

		/// <summary>
		/// Parses /CharStrings: skipping 12 bytes passes over the key, then the entry count is read
		/// and the offset moved to the first '/'. SortConnection then runs once per counted entry.
		/// </summary>
		private void NavigateOutline(byte[] decryptedCharset, int decryptedCharsetLen)
		{
			int dictSize = 0;
			int startPosition = UpdateCommand(decryptedCharset, 0, decryptedCharsetLen, "/CharStrings");
			if (startPosition == -1)
			{
				return;
			}

			startPosition += 12;
			startPosition = InsertDomain(decryptedCharset, startPosition, decryptedCharsetLen, nameMap, out dictSize);

			while ((startPosition < decryptedCharsetLen) && (startPosition < decryptedCharset.Length) && (decryptedCharset[startPosition] != '/')) //Seek to first '/'
			{
				++startPosition;
			}

			for (int i = 0; i < dictSize; i++)
			{
				SortConnection(decryptedCharset, decryptedCharsetLen, ref startPosition);
			}
		}

		/// <summary>
		/// Parses one "/&lt;name&gt; &lt;length&gt; &lt;token&gt; &lt;bytes&gt; &lt;token&gt;"
		/// entry into currentQuery under the name without its slash, decrypted with key 4330 and
		/// addressLength bytes dropped. It returns at once when the offset is not on a '/', so
		/// after an entry fails to parse the remaining calls from NavigateOutline do nothing.
		/// </summary>
		private void SortConnection(byte[] data, int count, ref int offset)
		{
			if (offset >= data.Length || data[offset] != '/')
			{
				return;
			}

			int length = 0;
			offset = HideServer(data, offset, count, nameMap, out length);
			if (length == 0)
			{
				return;
			}

			string glyphName = Encoding.UTF8.GetString(nameMap, 0, length);
			glyphName = glyphName.Substring(1); //Remove leading '/'

			int length1 = 0;
			offset = InsertDomain(data, offset, count, nameMap, out length1);
			offset = HideServer(data, offset, count, nameMap, out length);
			// Skips the single byte that separates the token from the binary data.
			offset = offset + 1;
			if ((length1 < 0) || (offset > count) || (length1 > count - offset) || (length1 > data.Length - offset) || (length1 < addressLength))
			{
				return;
			}

			byte[] glyphData = EnableTextFile(data, offset, length1, 4330, addressLength);
			currentQuery[glyphName] = glyphData;
			offset = offset + length1;

			// Reads the closing token after the data and skips whitespace so the offset lands on
			// the next entry's slash.
			offset = HideServer(data, offset, count, nameMap, out length);
			while ((offset < count) && (offset < data.Length) && ((data[offset] == ' ') || (data[offset] == '\r') || (data[offset] == '\n'))) //skip whitespaces
			{
				offset = offset + 1;
			}
		}
	}
}
