/*
 * Loads a font program from a stream and indexes its encrypted per-index and per-name data blocks
 * for later glyph building. OrderTreeNode drives the load: it reads the clear-text header up to a
 * marker, reads the rest of the stream, unwraps a 6-byte segment header or hex text, decrypts the
 * body with key 55665, and then runs the header, skip-count, index-block and name-block parsers in
 * that order. Every parser splits tokens on space, CR and LF and copies each token into one shared
 * 1024-byte scratch buffer. The results land in activeCancel, filterCount and two 256-entry
 * code-to-name tables, which FindMethod, FindIcon and AllocateDomain read afterwards, so the load
 * must run before those lookups return anything.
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
	internal class GroupSerializer : TreeNodeInvoker
	{
		/// <summary>
		/// Set by ExitResource when the encoding token equals one fixed marker; the code-to-name
		/// tables then keep their built-in contents.
		/// </summary>
		private bool dataList;

		/// <summary>
		/// Six-number matrix parsed from the header; OrderTreeNode derives nextManager from its
		/// M11.
		/// </summary>
		private PdfMatrix generatorToken;

		/// <summary>
		/// Shared token scratch buffer; each RegisterOptions or ResolveStream call overwrites it,
		/// so a token's bytes must be consumed before the next read. Tokens longer than 1024 bytes
		/// are cut short.
		/// </summary>
		private byte[] parentOptions;

		private string[] idPosition;

		private string[] uriHeader;

		/// <summary>
		/// Number of leading bytes dropped from each decrypted block. It defaults to 4 and
		/// JoinPackage may replace it.
		/// </summary>
		private int lastLine;

		/// <summary>
		/// Skip table rebuilt by every FindActivity call, one entry per byte value.
		/// </summary>
		private int[] wrapperSet;

		/// <summary>
		/// Decrypted blocks keyed by the index that HideProject reads; a repeated index overwrites
		/// the earlier block.
		/// </summary>
		private Dictionary<int, byte[]> activeCancel;

		/// <summary>
		/// Decrypted blocks keyed by name without its leading slash, filled by ProcessIcon.
		/// </summary>
		private Dictionary<string, byte[]> filterCount;

		private OtfEncodingRecordTable[] syncObjectPosition;

		/// <summary>
		/// The lengths of the scratch buffers and the default skip count are set before the two
		/// name tables are built, so a later load starts from the built-in names.
		/// </summary>
		internal GroupSerializer()
		{
			generatorToken = new PdfMatrix();
			parentOptions = new byte[1024];
			wrapperSet = new int[256];
			lastLine = 4;
			activeCancel = new Dictionary<int, byte[]>();
			filterCount = new Dictionary<string, byte[]>();
			lineInitialized = PartitionType.valuesPosition;
			UncheckOptions();
			DeployBitmap();
		}

		internal bool ListPane
		{
			get
			{
				return dataList;
			}
		}

		internal override string[] HideMenu
		{
			get
			{
				return uriHeader;
			}
		}

		internal override OtfEncodingRecordTable[] UncheckTreeNode
		{
			get
			{
				return syncObjectPosition;
			}
		}

		/// <summary>
		/// Reads up to 24 bytes, decodes them as UTF-8 and reports whether either of two fixed
		/// markers appears. The stream is left advanced past whatever was read.
		/// </summary>
		internal static bool IncreaseEditor(Stream parentOptions)
		{
			byte[] array = new byte[24];
			int count = parentOptions.Read(array, 0, array.Length);
			string text = Encoding.UTF8.GetString(array, 0, array.Length);
			if (text.IndexOf(StubType.CleanVector(43046)) == -1)
			{
				return text.IndexOf(StubType.CleanVector(43067)) != -1;
			}
			return true;
		}

		/// <summary>
		/// Fills a 256-entry code-to-name table: every code defaults to ".notdef" and the listed
		/// codes get fixed names. HideMenu exposes this table.
		/// </summary>
		private void UncheckOptions()
		{
			uriHeader = new string[256];
			for (int i = 0; i < uriHeader.Length; i++)
			{
				uriHeader[i] = ".notdef";
			}
			uriHeader[32] = "space";
			uriHeader[33] = "exclam";
			uriHeader[34] = "quotedbl";
			uriHeader[35] = "numbersign";
			uriHeader[36] = "dollar";
			uriHeader[37] = "percent";
			uriHeader[38] = "ampersand";
			uriHeader[39] = "quotesingle";
			uriHeader[40] = "parenleft";
			uriHeader[41] = "parenright";
			uriHeader[42] = "asterisk";
			uriHeader[43] = "plus";
			uriHeader[44] = "comma";
			uriHeader[45] = "hyphen";
			uriHeader[46] = "period";
			uriHeader[47] = "slash";
			uriHeader[48] = "zero";
			uriHeader[49] = "one";
			uriHeader[50] = "two";
			uriHeader[51] = "three";
			uriHeader[52] = "four";
			uriHeader[53] = "five";
			uriHeader[54] = "six";
			uriHeader[55] = "seven";
			uriHeader[56] = "eight";
			uriHeader[57] = "nine";
			uriHeader[58] = "colon";
			uriHeader[59] = "semicolon";
			uriHeader[60] = "less";
			uriHeader[61] = "equal";
			uriHeader[62] = "greater";
			uriHeader[63] = "question";
			uriHeader[64] = "at";
			uriHeader[65] = "A";
			uriHeader[66] = "B";
			uriHeader[67] = "C";
			uriHeader[68] = "D";
			uriHeader[69] = "E";
			uriHeader[70] = "F";
			uriHeader[71] = "G";
			uriHeader[72] = "H";
			uriHeader[73] = "I";
			uriHeader[74] = "J";
			uriHeader[75] = "K";
			uriHeader[76] = "L";
			uriHeader[77] = "M";
			uriHeader[78] = "N";
			uriHeader[79] = "O";
			uriHeader[80] = "P";
			uriHeader[81] = "Q";
			uriHeader[82] = "R";
			uriHeader[83] = "S";
			uriHeader[84] = "T";
			uriHeader[85] = "U";
			uriHeader[86] = "V";
			uriHeader[87] = "W";
			uriHeader[88] = "X";
			uriHeader[89] = "Y";
			uriHeader[90] = "Z";
			uriHeader[91] = "bracketleft";
			uriHeader[92] = "backslash";
			uriHeader[93] = "bracketright";
			uriHeader[94] = "asciicircum";
			uriHeader[95] = "underscore";
			uriHeader[96] = "grave";
			uriHeader[97] = "a";
			uriHeader[98] = "b";
			uriHeader[99] = "c";
			uriHeader[100] = "d";
			uriHeader[101] = "e";
			uriHeader[102] = "f";
			uriHeader[103] = "g";
			uriHeader[104] = "h";
			uriHeader[105] = "i";
			uriHeader[106] = "j";
			uriHeader[107] = "k";
			uriHeader[108] = "l";
			uriHeader[109] = "m";
			uriHeader[110] = "n";
			uriHeader[111] = "o";
			uriHeader[112] = "p";
			uriHeader[113] = "q";
			uriHeader[114] = "r";
			uriHeader[115] = "s";
			uriHeader[116] = "t";
			uriHeader[117] = "u";
			uriHeader[118] = "v";
			uriHeader[119] = "w";
			uriHeader[120] = "x";
			uriHeader[121] = "y";
			uriHeader[122] = "z";
			uriHeader[123] = "braceleft";
			uriHeader[124] = "bar";
			uriHeader[125] = "braceright";
			uriHeader[126] = "asciitilde";
			uriHeader[161] = "exclamdown";
			uriHeader[162] = "cent";
			uriHeader[163] = "sterling";
			uriHeader[164] = "fraction";
			uriHeader[165] = "yen";
			uriHeader[166] = "florin";
			uriHeader[167] = "section";
			uriHeader[168] = StubType.CleanVector(43096);
			uriHeader[169] = "quotesingle";
			uriHeader[170] = "quotedblleft";
			uriHeader[171] = "guillemotleft";
			uriHeader[172] = "guilsinglleft";
			uriHeader[173] = "guilsinglright";
			uriHeader[174] = "fi";
			uriHeader[175] = "fl";
			uriHeader[177] = "endash";
			uriHeader[178] = "dagger";
			uriHeader[179] = "daggerdbl";
			uriHeader[180] = "periodcentered";
			uriHeader[182] = "paragraph";
			uriHeader[183] = "bullet";
			uriHeader[184] = "quotesinglbase";
			uriHeader[185] = "quotedblbase";
			uriHeader[186] = "quotedblright";
			uriHeader[187] = "guillemotright";
			uriHeader[188] = "ellipsis";
			uriHeader[189] = "perthousand";
			uriHeader[191] = "questiondown";
			uriHeader[193] = "grave";
			uriHeader[194] = "acute";
			uriHeader[195] = "circumflex";
			uriHeader[196] = "tilde";
			uriHeader[197] = "macron";
			uriHeader[198] = "breve";
			uriHeader[199] = "dotaccent";
			uriHeader[200] = "dieresis";
			uriHeader[202] = "ring";
			uriHeader[203] = "cedilla";
			uriHeader[205] = "hungarumlaut";
			uriHeader[206] = "ogonek";
			uriHeader[207] = "caron";
			uriHeader[208] = "emdash";
			uriHeader[225] = "AE";
			uriHeader[227] = "ordfeminine";
			uriHeader[232] = "Lslash";
			uriHeader[233] = "Oslash";
			uriHeader[234] = "OE";
			uriHeader[235] = "ordmasculine";
			uriHeader[241] = "ae";
			uriHeader[245] = "dotlessi";
			uriHeader[248] = "lslash";
			uriHeader[249] = "oslash";
			uriHeader[250] = "oe";
			uriHeader[251] = "germandbls";
		}

		/// <summary>
		/// Builds a second table with the same contents as the first. FindMethod reads this one,
		/// and ExitResource updates both together so they stay in step.
		/// </summary>
		private void DeployBitmap()
		{
			idPosition = new string[256];
			for (int i = 0; i < idPosition.Length; i++)
			{
				idPosition[i] = ".notdef";
			}
			idPosition[32] = "space";
			idPosition[33] = "exclam";
			idPosition[34] = "quotedbl";
			idPosition[35] = "numbersign";
			idPosition[36] = "dollar";
			idPosition[37] = "percent";
			idPosition[38] = "ampersand";
			idPosition[39] = "quotesingle";
			idPosition[40] = "parenleft";
			idPosition[41] = "parenright";
			idPosition[42] = "asterisk";
			idPosition[43] = "plus";
			idPosition[44] = "comma";
			idPosition[45] = "hyphen";
			idPosition[46] = "period";
			idPosition[47] = "slash";
			idPosition[48] = "zero";
			idPosition[49] = "one";
			idPosition[50] = "two";
			idPosition[51] = "three";
			idPosition[52] = "four";
			idPosition[53] = "five";
			idPosition[54] = "six";
			idPosition[55] = "seven";
			idPosition[56] = "eight";
			idPosition[57] = "nine";
			idPosition[58] = "colon";
			idPosition[59] = "semicolon";
			idPosition[60] = "less";
			idPosition[61] = "equal";
			idPosition[62] = "greater";
			idPosition[63] = "question";
			idPosition[64] = "at";
			idPosition[65] = "A";
			idPosition[66] = "B";
			idPosition[67] = "C";
			idPosition[68] = "D";
			idPosition[69] = "E";
			idPosition[70] = "F";
			idPosition[71] = "G";
			idPosition[72] = "H";
			idPosition[73] = "I";
			idPosition[74] = "J";
			idPosition[75] = "K";
			idPosition[76] = "L";
			idPosition[77] = "M";
			idPosition[78] = "N";
			idPosition[79] = "O";
			idPosition[80] = "P";
			idPosition[81] = "Q";
			idPosition[82] = "R";
			idPosition[83] = "S";
			idPosition[84] = "T";
			idPosition[85] = "U";
			idPosition[86] = "V";
			idPosition[87] = "W";
			idPosition[88] = "X";
			idPosition[89] = "Y";
			idPosition[90] = "Z";
			idPosition[91] = "bracketleft";
			idPosition[92] = "backslash";
			idPosition[93] = "bracketright";
			idPosition[94] = "asciicircum";
			idPosition[95] = "underscore";
			idPosition[96] = "grave";
			idPosition[97] = "a";
			idPosition[98] = "b";
			idPosition[99] = "c";
			idPosition[100] = "d";
			idPosition[101] = "e";
			idPosition[102] = "f";
			idPosition[103] = "g";
			idPosition[104] = "h";
			idPosition[105] = "i";
			idPosition[106] = "j";
			idPosition[107] = "k";
			idPosition[108] = "l";
			idPosition[109] = "m";
			idPosition[110] = "n";
			idPosition[111] = "o";
			idPosition[112] = "p";
			idPosition[113] = "q";
			idPosition[114] = "r";
			idPosition[115] = "s";
			idPosition[116] = "t";
			idPosition[117] = "u";
			idPosition[118] = "v";
			idPosition[119] = "w";
			idPosition[120] = "x";
			idPosition[121] = "y";
			idPosition[122] = "z";
			idPosition[123] = "braceleft";
			idPosition[124] = "bar";
			idPosition[125] = "braceright";
			idPosition[126] = "asciitilde";
			idPosition[161] = "exclamdown";
			idPosition[162] = "cent";
			idPosition[163] = "sterling";
			idPosition[164] = "fraction";
			idPosition[165] = "yen";
			idPosition[166] = "florin";
			idPosition[167] = "section";
			idPosition[168] = StubType.CleanVector(43096);
			idPosition[169] = "quotesingle";
			idPosition[170] = "quotedblleft";
			idPosition[171] = "guillemotleft";
			idPosition[172] = "guilsinglleft";
			idPosition[173] = "guilsinglright";
			idPosition[174] = "fi";
			idPosition[175] = "fl";
			idPosition[177] = "endash";
			idPosition[178] = "dagger";
			idPosition[179] = "daggerdbl";
			idPosition[180] = "periodcentered";
			idPosition[182] = "paragraph";
			idPosition[183] = "bullet";
			idPosition[184] = "quotesinglbase";
			idPosition[185] = "quotedblbase";
			idPosition[186] = "quotedblright";
			idPosition[187] = "guillemotright";
			idPosition[188] = "ellipsis";
			idPosition[189] = "perthousand";
			idPosition[191] = "questiondown";
			idPosition[193] = "grave";
			idPosition[194] = "acute";
			idPosition[195] = "circumflex";
			idPosition[196] = "tilde";
			idPosition[197] = "macron";
			idPosition[198] = "breve";
			idPosition[199] = "dotaccent";
			idPosition[200] = "dieresis";
			idPosition[202] = "ring";
			idPosition[203] = "cedilla";
			idPosition[205] = "hungarumlaut";
			idPosition[206] = "ogonek";
			idPosition[207] = "caron";
			idPosition[208] = "emdash";
			idPosition[225] = "AE";
			idPosition[227] = "ordfeminine";
			idPosition[232] = "Lslash";
			idPosition[233] = "Oslash";
			idPosition[234] = "OE";
			idPosition[235] = "ordmasculine";
			idPosition[241] = "ae";
			idPosition[245] = "dotlessi";
			idPosition[248] = "lslash";
			idPosition[249] = "oslash";
			idPosition[250] = "oe";
			idPosition[251] = "germandbls";
		}

		/// <summary>
		/// Identity mapping: the code is returned unchanged as the index.
		/// </summary>
		internal override int BatchBuildDirectory(int parentOptions)
		{
			return parentOptions;
		}

		/// <summary>
		/// Hands the glyph build to a new ImageInvoker over this serializer; the double argument is
		/// not passed on.
		/// </summary>
		protected override GlyphDefinition CheckDirectory(int parentOptions, double valuesPosition, ExtensibleGraphicPath addressCollection)
		{
			ImageInvoker imageInvoker = new ImageInvoker(this);
			return imageInvoker.SelectClient(parentOptions, addressCollection);
		}

		/// <summary>
		/// Linear search of userDataInstance for an exact string match. If nothing matches the
		/// result is 0, which looks the same as a match at index 0.
		/// </summary>
		internal override int UnregisterIcon(string parentOptions)
		{
			int result = 0;
			for (int i = 0; i < userDataInstance.Length; i++)
			{
				if (userDataInstance[i] == parentOptions)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a code in 0..255 to its name through userDataInstance, then to the decrypted block
		/// in filterCount. Returns null when the code is out of range, the name is null or no block
		/// has that name.
		/// </summary>
		internal byte[] FindIcon(int parentOptions)
		{
			byte[] value = null;
			if (parentOptions >= 0 && parentOptions < 256 && parentOptions < userDataInstance.Length)
			{
				string text = userDataInstance[parentOptions];
				if (text != null)
				{
					filterCount.TryGetValue(text, out value);
				}
			}
			return value;
		}

		/// <summary>
		/// Same as FindIcon, but the name comes from the built-in or header-updated idPosition
		/// table.
		/// </summary>
		internal byte[] FindMethod(int parentOptions)
		{
			byte[] value = null;
			if (parentOptions >= 0 && parentOptions < 256)
			{
				string text = idPosition[parentOptions];
				if (text != null)
				{
					filterCount.TryGetValue(text, out value);
				}
			}
			return value;
		}

		/// <summary>
		/// Returns the block stored by HideProject for this index, or null if there is none.
		/// </summary>
		internal byte[] AllocateDomain(int parentOptions)
		{
			byte[] value = null;
			activeCancel.TryGetValue(parentOptions, out value);
			return value;
		}

		/// <summary>
		/// The header is read first and stops at the marker, which leaves the stream positioned for
		/// HideConnection to read the body.
		/// </summary>
		internal void OrderTreeNode(Stream parentOptions)
		{
			byte[] array = new byte[16384];
			int num = DisableAssistant(parentOptions, array);
			byte[] array2 = new byte[256000];
			int num2 = HideConnection(parentOptions, array2);
			int num3 = 0;
			// A body that begins with byte 128 followed by 1 or 2 has a 6-byte segment header,
			// which is skipped through the decryption offset rather than removed.
			if (array2[0] == 128 && (array2[1] == 1 || array2[1] == 2))
			{
				num3 = 6;
			}
			else if (num2 >= 4 && HexDigit(array2[0]) >= 0 && HexDigit(array2[1]) >= 0 && HexDigit(array2[2]) >= 0 && HexDigit(array2[3]) >= 0)
			{
				// A body that begins with four hex digits is treated as hex text and packed into
				// binary before decryption.
				array2 = DecodeHexText(array2, num2, out num2);
			}
			// Decrypts with key 55665 and drops the first 4 decrypted bytes; the length is reduced
			// by 4 to match.
			array2 = OrderAssistant(array2, num3, num2, 55665, 4);
			num2 -= 4;
			// The parsers must run in this order: JoinPackage sets lastLine before FindCommand and
			// ExtractDockingPane decrypt blocks with it.
			ExitResource(array, num);
			JoinPackage(array2, num2);
			FindCommand(array2, num2);
			ExtractDockingPane(array2, num2);
			ExitProcess = filterCount.Count;
			if ((object)generatorToken == null)
			{
				nextManager = 1000;
			}
			else
			{
				// Rounds the reciprocal of M11 to the nearest integer. For example, M11 = 0.001
				// gives 1000 + 0.5, which truncates to 1000.
				nextManager = (ushort)(1.0 / generatorToken.M11 + 0.5);
			}
			// Publishes a single encoding record (platform 3, encoding 1, Unicode) and makes it
			// the current one.
			syncObjectPosition = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.Unicode;
			syncObjectPosition[0] = otfEncodingRecordTable;
			categorySet = otfEncodingRecordTable;
		}

		/// <summary>
		/// Copies the stream into the buffer byte by byte and stops at end of stream or once the
		/// marker ends at the byte just read. The returned count excludes that final byte.
		/// </summary>
		private int DisableAssistant(Stream parentOptions, byte[] valuesPosition)
		{
			int i = 0;
			while (i < valuesPosition.Length)
			{
				int num3 = parentOptions.ReadByte();
				if (num3 == -1)
				{
					break;
				}
				valuesPosition[i] = (byte)num3;
				// Byte 99 is the last character the marker can end with, so the backward
				// comparison runs only then. It matches the previous five bytes against marker
				// characters 4 down to 0.
				if (valuesPosition[i] == 99)
				{
					string text = StubType.CleanVector(43115);
					int num = 4;
					int num2 = i;
					bool flag = true;
					for (; num2 >= 0 && num >= 0; num2--, num--)
					{
						if (valuesPosition[num2] != text[num])
						{
							flag = false;
							break;
						}
					}
					if (num > 0)
					{
						flag = false;
					}
					if (flag)
					{
						break;
					}
				}
				i++;
			}
			return i;
		}

		/// <summary>
		/// Skips space, CR and LF, then steps back one position to return the first other byte to
		/// the stream. This needs a seekable stream. It then reads the rest of the stream, up to
		/// the buffer size.
		/// </summary>
		private int HideConnection(Stream parentOptions, byte[] valuesPosition)
		{
			int num = parentOptions.ReadByte();
			while (num == 32 || num == 10 || num == 13)
			{
				int num2 = parentOptions.ReadByte();
				num = num2;
			}
			parentOptions.Position--;
			int num3 = (int)(parentOptions.Length - parentOptions.Position);
			return parentOptions.Read(valuesPosition, 0, Math.Min(num3, valuesPosition.Length));
		}

		/// <summary>
		/// Value of one ASCII hex digit in either case, or -1. For example, 66 ('B') gives 66 - 55
		/// = 11.
		/// </summary>
		private static int HexDigit(byte parentOptions)
		{
			if (parentOptions >= 48 && parentOptions <= 57)
			{
				return parentOptions - 48;
			}
			if (parentOptions >= 65 && parentOptions <= 70)
			{
				return parentOptions - 55;
			}
			if (parentOptions >= 97 && parentOptions <= 102)
			{
				return parentOptions - 87;
			}
			return -1;
		}

		/// <summary>
		/// Packs pairs of hex digits into bytes, ignoring whitespace, and stops at the first
		/// non-hex byte. For example, "4 1" gives a single byte 0x41. A trailing lone digit is
		/// dropped. The out value is the count of bytes written.
		/// </summary>
		private static byte[] DecodeHexText(byte[] parentOptions, int valuesPosition, out int addressCollection)
		{
			byte[] array = new byte[valuesPosition / 2 + 1];
			int num = 0;
			int num2 = -1;
			for (int i = 0; i < valuesPosition; i++)
			{
				byte b = parentOptions[i];
				if (b == 32 || b == 9 || b == 10 || b == 13)
				{
					continue;
				}
				int num3 = HexDigit(b);
				if (num3 < 0)
				{
					break;
				}
				if (num2 < 0)
				{
					num2 = num3;
				}
				else
				{
					array[num++] = (byte)((num2 << 4) | num3);
					num2 = -1;
				}
			}
			addressCollection = num;
			return array;
		}

		private byte[] OrderAssistant(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache)
		{
			byte[] array = null;
			// Clamps the length so the slice starting at the offset stays inside the array, and
			// never below zero.
			addressCollection = Math.Max(0, Math.Min(addressCollection, parentOptions.Length - valuesPosition));
			// A non-negative skip count means decrypt and drop that many leading bytes; a negative
			// count means a plain copy.
			if (reasonCache >= 0)
			{
				array = new byte[Math.Max(0, addressCollection - reasonCache)];
				int num = 22719;
				long num2 = fontMap;
				for (int i = valuesPosition; i < valuesPosition + addressCollection; i++)
				{
					if (i - valuesPosition >= reasonCache)
					{
						// Each output byte is the cipher byte XOR bits 8-15 of the running key.
						// With key 55665 the first mask is 55665 >> 8 = 217.
						array[i - valuesPosition - reasonCache] = (byte)(parentOptions[i] ^ (num2 >> 8));
					}
					// The key is updated from the cipher byte, not the output byte. It is held in
					// a long and never masked, but wrapping arithmetic keeps its low 16 bits
					// exact, so the result matches a 16-bit key.
					num2 = (parentOptions[i] + num2) * 52845 + num;
				}
			}
			else
			{
				array = new byte[addressCollection];
				Buffer.BlockCopy(parentOptions, valuesPosition, array, 0, addressCollection);
			}
			return array;
		}

		/// <summary>
		/// Right-to-left pattern search over the whole array; the start and count arguments are not
		/// read. Returns the index where the match starts, or -1.
		/// </summary>
		private int FindActivity(byte[] parentOptions, int valuesPosition, int addressCollection, string fontMap)
		{
			for (int i = 0; i < 256; i++)
			{
				wrapperSet[i] = fontMap.Length;
			}
			// Every byte value shifts by the full pattern length, except bytes in the pattern,
			// which shift by their distance from its end. For example, with "ab": 'a' shifts 1,
			// 'b' shifts 0, others shift 2.
			for (int i = 1; i <= fontMap.Length; i++)
			{
				wrapperSet[(int)fontMap[i - 1]] = fontMap.Length - i;
			}
			int jumpPosition = fontMap.Length;
			int childCache = parentOptions.Length;
			if (jumpPosition > childCache)
			{
				return -1;
			}
			int num = jumpPosition;
			int num2 = jumpPosition;
			do
			{
				if (parentOptions[num - 1] == fontMap[num2 - 1])
				{
					num--;
					num2--;
				}
				else
				{
					// On a mismatch, the window moves by the larger of the skip-table value and
					// the number of characters already matched plus one. The comparison then
					// restarts from the last pattern character.
					num += ((jumpPosition - num2 + 1 > wrapperSet[parentOptions[num - 1]]) ? (jumpPosition - num2 + 1) : wrapperSet[(int)parentOptions[num - 1]]);
					num2 = jumpPosition;
				}
			}
			while (num2 >= 1 && num <= childCache);
			// After a full match the position has stepped back to the first matched byte, which is
			// the index returned.
			return (num < childCache) ? num : (-1);
		}

		/// <summary>
		/// Skips leading space, CR and LF, then copies bytes up to the next such byte, the limit or
		/// a full buffer. Delimiters such as '/' or ']' stay part of the token. Returns the
		/// position after the token and its length through the out parameter.
		/// </summary>
		private int RegisterOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, out int reasonCache)
		{
			int num = 0;
			addressCollection = Math.Min(addressCollection, parentOptions.Length);
			while (valuesPosition < addressCollection && (parentOptions[valuesPosition] == 32 || parentOptions[valuesPosition] == 13 || parentOptions[valuesPosition] == 10))
			{
				valuesPosition++;
			}
			while (valuesPosition < addressCollection && num < fontMap.Length && parentOptions[valuesPosition] != 32 && parentOptions[valuesPosition] != 13 && parentOptions[valuesPosition] != 10)
			{
				fontMap[num] = parentOptions[valuesPosition];
				valuesPosition++;
				num++;
			}
			reasonCache = num;
			return valuesPosition;
		}

		/// <summary>
		/// Reads a token the same way, then turns it into a decimal number digit by digit from the
		/// right. For example, "123" gives 3*1 + 2*10 + 1*100 = 123. Non-digit bytes are not
		/// rejected, and an empty token gives 0.
		/// </summary>
		private int ResolveStream(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, out int reasonCache)
		{
			int num = 0;
			addressCollection = Math.Min(addressCollection, parentOptions.Length);
			while (valuesPosition < addressCollection && (parentOptions[valuesPosition] == 32 || parentOptions[valuesPosition] == 13 || parentOptions[valuesPosition] == 10))
			{
				valuesPosition++;
			}
			while (valuesPosition < addressCollection && num < fontMap.Length && parentOptions[valuesPosition] != 32 && parentOptions[valuesPosition] != 13 && parentOptions[valuesPosition] != 10)
			{
				fontMap[num] = parentOptions[valuesPosition];
				valuesPosition++;
				num++;
			}
			reasonCache = 0;
			num--;
			int num2 = 1;
			for (; num >= 0; num--)
			{
				reasonCache += (fontMap[num] - 48) * num2;
				num2 *= 10;
			}
			return valuesPosition;
		}

		/// <summary>
		/// Collects numbers from a bracketed list. The opening character is skipped; a '{' instead
		/// switches the closing character to '}'.
		/// </summary>
		private double[] ExitActivator(byte[] parentOptions, int valuesPosition, int addressCollection, char fontMap, char reasonCache)
		{
			List<double> list = new List<double>();
			int reasonCache2 = 0;
			double number = 0.0;
			bool flag = false;
			for (; valuesPosition < addressCollection && (parentOptions[valuesPosition] == 32 || parentOptions[valuesPosition] == 13 || parentOptions[valuesPosition] == 10); valuesPosition++)
			{
			}
			if (valuesPosition < addressCollection)
			{
				if (parentOptions[valuesPosition] == fontMap)
				{
					valuesPosition++;
				}
				else if (parentOptions[valuesPosition] == '{')
				{
					valuesPosition++;
					reasonCache = '}';
				}
				do
				{
					valuesPosition = RegisterOptions(parentOptions, valuesPosition, addressCollection, this.parentOptions, out reasonCache2);
					if (reasonCache2 == 0 || valuesPosition >= addressCollection)
					{
						break;
					}
					// A token ending in the closer gives its last number and then ends the loop. A
					// token that is only the closer ends the loop without adding anything. For
					// example, "[1 0 0 1 0 0]" yields six values, the last taken from "0]".
					if (this.parentOptions[reasonCache2 - 1] == reasonCache)
					{
						reasonCache2--;
						if (reasonCache2 == 0)
						{
							break;
						}
						flag = true;
					}
					// A token that fails to parse is added as 0, because TryParse sets its out
					// value to 0 on failure.
					double.TryParse(Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache2), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
					list.Add(number);
				}
				while (!flag);
			}
			return list.ToArray();
		}

		/// <summary>
		/// True only if the token length equals the string length and each byte equals the matching
		/// character.
		/// </summary>
		private bool ProcessQueue(byte[] parentOptions, int valuesPosition, string addressCollection)
		{
			if (valuesPosition != addressCollection.Length)
			{
				return false;
			}
			for (int i = 0; i < valuesPosition; i++)
			{
				if (parentOptions[i] != addressCollection[i])
				{
					return false;
				}
			}
			return true;
		}

		private void ExitResource(byte[] parentOptions, int valuesPosition)
		{
			int reasonCache = 0;
			int reasonCache2 = 0;
			// Each key found is followed by a value list; fewer than 6 matrix numbers or 4 box
			// numbers leaves the old value in place.
			int num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43126));
			if (num != -1)
			{
				double[] array = ExitActivator(parentOptions, num + StubType.CleanVector(43126).Length, valuesPosition, '[', ']');
				if (array.Length >= 6)
				{
					generatorToken = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				}
			}
			num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43149));
			if (num != -1)
			{
				double[] array2 = ExitActivator(parentOptions, num + StubType.CleanVector(43149).Length, valuesPosition, '[', ']');
				if (array2.Length >= 4)
				{
					rootUri = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
				}
			}
			num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43168));
			if (num == -1)
			{
				return;
			}
			reasonCache2 = RegisterOptions(parentOptions, num + StubType.CleanVector(43168).Length, valuesPosition, this.parentOptions, out reasonCache);
			int num2 = -1;
			int num3 = 0;
			// When the encoding token is this marker, the built-in names are kept and the rest of
			// the header is not scanned.
			dataList = ProcessQueue(this.parentOptions, reasonCache, StubType.CleanVector(43187));
			if (dataList)
			{
				return;
			}
			int num4 = 0;
			int.TryParse(Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache), NumberStyles.Float, CultureInfo.InvariantCulture, out num4);
			if (num4 > 0)
			{
				// The scan is a small state machine. State -1 waits for the entry marker, 1
				// expects a code in 0..255, and 2 takes the name. For example, the marker followed
				// by "65 /A" stores "A" at code 65 in both tables. The stop marker is checked only
				// in state -1.
				while (true)
				{
					reasonCache2 = RegisterOptions(parentOptions, reasonCache2, valuesPosition, this.parentOptions, out reasonCache);
					if (reasonCache == 0 || reasonCache2 >= valuesPosition)
					{
						break;
					}
					if (ProcessQueue(this.parentOptions, reasonCache, StubType.CleanVector(43220)))
					{
						num2 = 1;
					}
					else if (num2 == 1)
					{
						// A code that fails to parse or is out of range leaves the state at 1, so
						// the next token is tried as the code.
						if (int.TryParse(Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache), NumberStyles.Float, CultureInfo.InvariantCulture, out num3) && num3 >= 0 && num3 < uriHeader.Length && num3 < idPosition.Length)
						{
							num2 = 2;
						}
					}
					else if (num2 == 2)
					{
						string text = Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache);
						uriHeader[num3] = text.Substring(1);
						idPosition[num3] = text.Substring(1);
						num2 = -1;
					}
					else if (ProcessQueue(this.parentOptions, reasonCache, StubType.CleanVector(43227)))
					{
						break;
					}
				}
			}
		}

		private void JoinPackage(byte[] parentOptions, int valuesPosition)
		{
			int num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43244));
			if (num != -1)
			{
				// The value token is read from 6 bytes past the start of the match.
				num += 6;
				int reasonCache = 0;
				num = RegisterOptions(parentOptions, num, valuesPosition, this.parentOptions, out reasonCache);
				if (reasonCache > 0)
				{
					// A token that is not an integer sets lastLine to 0, since TryParse writes 0
					// on failure. No leading bytes are then dropped from later blocks.
					int.TryParse(Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache), NumberStyles.Float, CultureInfo.InvariantCulture, out lastLine);
				}
			}
		}

		private void FindCommand(byte[] parentOptions, int valuesPosition)
		{
			int num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43257));
			if (num == -1)
			{
				return;
			}
			num += 6;
			int reasonCache = 0;
			// The count read here bounds how many HideProject calls follow. The token scan after
			// it stops at the first entry marker or at the end of the data.
			num = ResolveStream(parentOptions, num, valuesPosition, this.parentOptions, out reasonCache);
			int num2 = 0;
			bool flag = false;
			do
			{
				num = RegisterOptions(parentOptions, num, valuesPosition, this.parentOptions, out num2);
				if (num2 == 0 || num >= valuesPosition)
				{
					break;
				}
				flag = ProcessQueue(this.parentOptions, num2, StubType.CleanVector(43220));
			}
			while (!flag);
			if (!flag)
			{
				return;
			}
			// Moves back three bytes so the first HideProject call reads the marker token again,
			// which it requires as its first token.
			num -= 3;
			for (int i = 0; i < reasonCache; i++)
			{
				HideProject(parentOptions, valuesPosition, ref num);
			}
		}

		/// <summary>
		/// Reads the marker, an index and a byte length. It then skips the next token and one
		/// separator byte, decrypts that many bytes with key 4330 and stores them under the index.
		/// Finally it advances past the data and on to the next line break.
		/// </summary>
		private void HideProject(byte[] parentOptions, int valuesPosition, ref int addressCollection)
		{
			int reasonCache = 0;
			addressCollection = RegisterOptions(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache);
			if (reasonCache == 0 || addressCollection >= valuesPosition || !ProcessQueue(this.parentOptions, reasonCache, StubType.CleanVector(43220)))
			{
				return;
			}
			int reasonCache2 = 0;
			addressCollection = ResolveStream(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache2);
			if (reasonCache2 >= 0)
			{
				int reasonCache3 = 0;
				addressCollection = ResolveStream(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache3);
				if (reasonCache3 > 0)
				{
					addressCollection = RegisterOptions(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache);
					addressCollection++;
					byte[] value = OrderAssistant(parentOptions, addressCollection, reasonCache3, 4330, lastLine);
					activeCancel[reasonCache2] = value;
					// Advances by the block length, clamped so the position never runs beyond the
					// data.
					addressCollection += Math.Max(0, Math.Min(reasonCache3, valuesPosition - addressCollection));
					while (addressCollection < valuesPosition && addressCollection < parentOptions.Length && parentOptions[addressCollection] != 10 && parentOptions[addressCollection] != 13)
					{
						addressCollection++;
					}
				}
			}
		}

		/// <summary>
		/// Reads the count 12 bytes past the start of the match, then moves to the first '/' so
		/// that each ProcessIcon call starts on a name.
		/// </summary>
		private void ExtractDockingPane(byte[] parentOptions, int valuesPosition)
		{
			int num = FindActivity(parentOptions, 0, valuesPosition, StubType.CleanVector(43270));
			if (num != -1)
			{
				num += 12;
				int reasonCache = 0;
				num = ResolveStream(parentOptions, num, valuesPosition, this.parentOptions, out reasonCache);
				for (; num < valuesPosition && num < parentOptions.Length && parentOptions[num] != 47; num++)
				{
				}
				for (int i = 0; i < reasonCache; i++)
				{
					ProcessIcon(parentOptions, valuesPosition, ref num);
				}
			}
		}

		/// <summary>
		/// Reads one named block: the '/' name, the byte length, one skipped token and a separator
		/// byte, then the data decrypted with key 4330 minus lastLine leading bytes. If the current
		/// byte is not '/', nothing is consumed, so all the remaining iterations return at once.
		/// </summary>
		private void ProcessIcon(byte[] parentOptions, int valuesPosition, ref int addressCollection)
		{
			if (addressCollection >= parentOptions.Length || parentOptions[addressCollection] != 47)
			{
				return;
			}
			int reasonCache = 0;
			addressCollection = RegisterOptions(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache);
			if (reasonCache == 0)
			{
				return;
			}
			string @string = Encoding.UTF8.GetString(this.parentOptions, 0, reasonCache);
			@string = @string.Substring(1);
			int reasonCache2 = 0;
			addressCollection = ResolveStream(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache2);
			addressCollection = RegisterOptions(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache);
			addressCollection++;
			byte[] value = OrderAssistant(parentOptions, addressCollection, reasonCache2, 4330, lastLine);
			filterCount[@string] = value;
			addressCollection += Math.Max(0, Math.Min(reasonCache2, valuesPosition - addressCollection));
			// Skips the token that follows the data and any whitespace after it, which leaves the
			// position at the next entry.
			addressCollection = RegisterOptions(parentOptions, addressCollection, valuesPosition, this.parentOptions, out reasonCache);
			while (addressCollection < valuesPosition && addressCollection < parentOptions.Length && (parentOptions[addressCollection] == 32 || parentOptions[addressCollection] == 13 || parentOptions[addressCollection] == 10))
			{
				addressCollection++;
			}
		}
	}
}
