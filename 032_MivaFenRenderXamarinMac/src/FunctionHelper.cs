/*
 * Parses a Type 1 font program in two parts: a clear-text header up to the "eexec" marker, and an
 * encrypted section that is decrypted and then scanned for lenIV, the Subrs subroutines and the
 * CharStrings glyph programs. ViewActivator runs the whole load and must be called before the
 * lookup methods. Those methods then return decrypted charstrings by character code, going through
 * the inherited parentFont names or through alternateGlyphNames, and return subroutines by index.
 * Parsing shares the scratch state tokenBuffer, skipTable and lenIV, so an instance handles one
 * load at a time. After loading, the glyph count, bounding box, a scale taken from FontMatrix and
 * one encoding record are passed to inherited members.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Keeps the parsed font state between ViewActivator and the later glyph lookups, and passes
	/// the derived values to the base class through inherited members.
	/// </summary>
	internal class FunctionHelper : PluginOptions
	{
		/// <summary>
		/// True only when the token after /Encoding was StandardEncoding. In that case the
		/// code-to-name tables keep their defaults.
		/// </summary>
		private bool isStandardEncoding;
		/// <summary>
		/// Replaced only when a FontMatrix array of exactly six numbers is found; ViewActivator
		/// derives nextCaption from its M11.
		/// </summary>
		private PdfMatrix fontMatrix;
		/// <summary>
		/// Scratch buffer for every token that is read. Input bytes beyond its 1024 are consumed
		/// but dropped, so longer tokens are truncated.
		/// </summary>
		private byte[] tokenBuffer;
		/// <summary>
		/// Code-to-name table used by RemoveTeltanex. It starts equal to glyphNames and receives
		/// the same custom encoding entries.
		/// </summary>
		private string[] alternateGlyphNames;
		private string[] glyphNames;
		/// <summary>
		/// Number of leading bytes dropped after decrypting each charstring or subroutine, and also
		/// the minimum length an entry must have. It stays 4 unless ParseLenIV finds a value.
		/// </summary>
		private int lenIV;
		/// <summary>
		/// Bad-character shift table that each FindKeyword call rebuilds. It is indexed by byte
		/// value, so keyword characters must be below 256.
		/// </summary>
		private int[] skipTable;
		/// <summary>
		/// Decrypted subroutines keyed by index; a repeated index overwrites the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Decrypted charstrings keyed by glyph name without its leading slash; a repeated name
		/// overwrites.
		/// </summary>
		private Dictionary<string, byte[]> charStrings;
		private OtfEncodingRecordTable[] encodingRecords;

		internal FunctionHelper()
		{
			fontMatrix = new PdfMatrix();
			tokenBuffer = new byte[1024];
			skipTable = new int[256];
			lenIV = 4;
			subroutines = new Dictionary<int, byte[]>();
			charStrings = new Dictionary<string, byte[]>();
			previousHandler = CommandTree.activeUrl;
			// Both tables must exist before ViewActivator, because ParseClearText writes custom
			// encoding entries into them.
			InitializeGlyphNames();
			InitializeAlternateGlyphNames();
		}

		/// <summary>
		/// Reflects isStandardEncoding after ViewActivator and is false before any load.
		/// </summary>
		internal bool SplitMethod
		{
			get { return isStandardEncoding; }
		}

		internal override string[] PublishAssembly
		{
			get { return glyphNames; }
		}

		/// <summary>
		/// Null until ViewActivator builds the record.
		/// </summary>
		internal override OtfEncodingRecordTable[] DeleteServer
		{
			get { return encodingRecords; }
		}

		/// <summary>
		/// Reads up to 24 bytes from the stream's current position and decodes all 24 as UTF-8.
		/// Returns true when either of two marker strings appears anywhere in them. The stream is
		/// left advanced past the bytes read.
		/// </summary>
		internal static bool CopyMenu(Stream stream)
		{
			byte[] array = new byte[24];
			int bytesRead = stream.Read(array, 0, array.Length);
			string header = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
			if (header.IndexOf("60.06") == -1)
			{
				return !(header.IndexOf("73.03") == -1);
			}
			return true;
		}

		/// <summary>
		/// Fills a 256-entry code-to-name table. Every code not assigned below keeps ".notdef", and
		/// the table stays this way unless a custom /Encoding overwrites entries.
		/// </summary>
		private void InitializeGlyphNames()
		{
			glyphNames = new string[256];
			for (int i = 0; i < glyphNames.Length; i++)
			{
				glyphNames[i] = ".notdef";
			}
			glyphNames[32] = "space";
			glyphNames[33] = "exclam";
			glyphNames[34] = "quotedbl";
			glyphNames[35] = "numbersign";
			glyphNames[36] = "dollar";
			glyphNames[37] = "percent";
			glyphNames[38] = "ampersand";
			glyphNames[39] = "quotesingle";
			glyphNames[40] = "parenleft";
			glyphNames[41] = "parenright";
			glyphNames[42] = "asterisk";
			glyphNames[43] = "plus";
			glyphNames[44] = "comma";
			glyphNames[45] = "hyphen";
			glyphNames[46] = "period";
			glyphNames[47] = "slash";
			glyphNames[48] = "zero";
			glyphNames[49] = "one";
			glyphNames[50] = "two";
			glyphNames[51] = "three";
			glyphNames[52] = "four";
			glyphNames[53] = "five";
			glyphNames[54] = "six";
			glyphNames[55] = "seven";
			glyphNames[56] = "eight";
			glyphNames[57] = "nine";
			glyphNames[58] = "colon";
			glyphNames[59] = "semicolon";
			glyphNames[60] = "less";
			glyphNames[61] = "equal";
			glyphNames[62] = "greater";
			glyphNames[63] = "question";
			glyphNames[64] = "at";
			glyphNames[65] = "A";
			glyphNames[66] = "B";
			glyphNames[67] = "C";
			glyphNames[68] = "D";
			glyphNames[69] = "E";
			glyphNames[70] = "F";
			glyphNames[71] = "G";
			glyphNames[72] = "H";
			glyphNames[73] = "I";
			glyphNames[74] = "J";
			glyphNames[75] = "K";
			glyphNames[76] = "L";
			glyphNames[77] = "M";
			glyphNames[78] = "N";
			glyphNames[79] = "O";
			glyphNames[80] = "P";
			glyphNames[81] = "Q";
			glyphNames[82] = "R";
			glyphNames[83] = "S";
			glyphNames[84] = "T";
			glyphNames[85] = "U";
			glyphNames[86] = "V";
			glyphNames[87] = "W";
			glyphNames[88] = "X";
			glyphNames[89] = "Y";
			glyphNames[90] = "Z";
			glyphNames[91] = "bracketleft";
			glyphNames[92] = "backslash";
			glyphNames[93] = "bracketright";
			glyphNames[94] = "asciicircum";
			glyphNames[95] = "underscore";
			glyphNames[96] = "grave";
			glyphNames[97] = "a";
			glyphNames[98] = "b";
			glyphNames[99] = "c";
			glyphNames[100] = "d";
			glyphNames[101] = "e";
			glyphNames[102] = "f";
			glyphNames[103] = "g";
			glyphNames[104] = "h";
			glyphNames[105] = "i";
			glyphNames[106] = "j";
			glyphNames[107] = "k";
			glyphNames[108] = "l";
			glyphNames[109] = "m";
			glyphNames[110] = "n";
			glyphNames[111] = "o";
			glyphNames[112] = "p";
			glyphNames[113] = "q";
			glyphNames[114] = "r";
			glyphNames[115] = "s";
			glyphNames[116] = "t";
			glyphNames[117] = "u";
			glyphNames[118] = "v";
			glyphNames[119] = "w";
			glyphNames[120] = "x";
			glyphNames[121] = "y";
			glyphNames[122] = "z";
			glyphNames[123] = "braceleft";
			glyphNames[124] = "bar";
			glyphNames[125] = "braceright";
			glyphNames[126] = "asciitilde";
			glyphNames[161] = "exclamdown";
			glyphNames[162] = "cent";
			glyphNames[163] = "sterling";
			glyphNames[164] = "currency";
			glyphNames[165] = "yen";
			glyphNames[166] = "brokenbar";
			glyphNames[167] = "section";
			glyphNames[168] = "dieresis";
			glyphNames[169] = "angle";
			glyphNames[170] = "ordfeminine";
			glyphNames[171] = "guillemotleft";
			glyphNames[172] = "logicalnot";
			glyphNames[173] = "hyphen";
			glyphNames[174] = "degree";
			glyphNames[175] = "macron";
			glyphNames[177] = "plusminus";
			glyphNames[178] = "twosuperior";
			glyphNames[179] = "threesuperior";
			glyphNames[180] = "acute";
			glyphNames[182] = "paragraph";
			glyphNames[183] = "periodcentered";
			glyphNames[184] = "cedilla";
			glyphNames[185] = "onesuperior";
			glyphNames[186] = "ordmasculine";
			glyphNames[187] = "guillemotright";
			glyphNames[188] = "onequarter";
			glyphNames[189] = "onehalf";
			glyphNames[191] = "less";
			glyphNames[193] = "greater";
			glyphNames[194] = "percent";
			glyphNames[195] = "sterling";
			glyphNames[196] = "multiply";
			glyphNames[197] = "divide";
			glyphNames[198] = "seven";
			glyphNames[199] = "eight";
			glyphNames[200] = "nine";
			glyphNames[202] = "six";
			glyphNames[203] = "zero";
			glyphNames[205] = "I";
			glyphNames[206] = "P";
			glyphNames[207] = "caron";
			glyphNames[208] = "N";
			glyphNames[225] = "plus";
			glyphNames[227] = "period";
			glyphNames[232] = "a";
			glyphNames[233] = "b";
			glyphNames[234] = "d";
			glyphNames[235] = "asterisk";
			glyphNames[241] = "space";
			glyphNames[245] = "slash";
			glyphNames[248] = "k";
			glyphNames[249] = "u";
			glyphNames[250] = "v";
			glyphNames[251] = "semicolon";
		}

		/// <summary>
		/// Builds a second array with the same initial content, so RemoveTeltanex works from its
		/// own copy.
		/// </summary>
		private void InitializeAlternateGlyphNames()
		{
			alternateGlyphNames = new string[256];
			for (int i = 0; i < alternateGlyphNames.Length; i++)
			{
				alternateGlyphNames[i] = ".notdef";
			}
			alternateGlyphNames[32] = "space";
			alternateGlyphNames[33] = "exclam";
			alternateGlyphNames[34] = "quotedbl";
			alternateGlyphNames[35] = "numbersign";
			alternateGlyphNames[36] = "dollar";
			alternateGlyphNames[37] = "percent";
			alternateGlyphNames[38] = "ampersand";
			alternateGlyphNames[39] = "quotesingle";
			alternateGlyphNames[40] = "parenleft";
			alternateGlyphNames[41] = "parenright";
			alternateGlyphNames[42] = "asterisk";
			alternateGlyphNames[43] = "plus";
			alternateGlyphNames[44] = "comma";
			alternateGlyphNames[45] = "hyphen";
			alternateGlyphNames[46] = "period";
			alternateGlyphNames[47] = "slash";
			alternateGlyphNames[48] = "zero";
			alternateGlyphNames[49] = "one";
			alternateGlyphNames[50] = "two";
			alternateGlyphNames[51] = "three";
			alternateGlyphNames[52] = "four";
			alternateGlyphNames[53] = "five";
			alternateGlyphNames[54] = "six";
			alternateGlyphNames[55] = "seven";
			alternateGlyphNames[56] = "eight";
			alternateGlyphNames[57] = "nine";
			alternateGlyphNames[58] = "colon";
			alternateGlyphNames[59] = "semicolon";
			alternateGlyphNames[60] = "less";
			alternateGlyphNames[61] = "equal";
			alternateGlyphNames[62] = "greater";
			alternateGlyphNames[63] = "question";
			alternateGlyphNames[64] = "at";
			alternateGlyphNames[65] = "A";
			alternateGlyphNames[66] = "B";
			alternateGlyphNames[67] = "C";
			alternateGlyphNames[68] = "D";
			alternateGlyphNames[69] = "E";
			alternateGlyphNames[70] = "F";
			alternateGlyphNames[71] = "G";
			alternateGlyphNames[72] = "H";
			alternateGlyphNames[73] = "I";
			alternateGlyphNames[74] = "J";
			alternateGlyphNames[75] = "K";
			alternateGlyphNames[76] = "L";
			alternateGlyphNames[77] = "M";
			alternateGlyphNames[78] = "N";
			alternateGlyphNames[79] = "O";
			alternateGlyphNames[80] = "P";
			alternateGlyphNames[81] = "Q";
			alternateGlyphNames[82] = "R";
			alternateGlyphNames[83] = "S";
			alternateGlyphNames[84] = "T";
			alternateGlyphNames[85] = "U";
			alternateGlyphNames[86] = "V";
			alternateGlyphNames[87] = "W";
			alternateGlyphNames[88] = "X";
			alternateGlyphNames[89] = "Y";
			alternateGlyphNames[90] = "Z";
			alternateGlyphNames[91] = "bracketleft";
			alternateGlyphNames[92] = "backslash";
			alternateGlyphNames[93] = "bracketright";
			alternateGlyphNames[94] = "asciicircum";
			alternateGlyphNames[95] = "underscore";
			alternateGlyphNames[96] = "grave";
			alternateGlyphNames[97] = "a";
			alternateGlyphNames[98] = "b";
			alternateGlyphNames[99] = "c";
			alternateGlyphNames[100] = "d";
			alternateGlyphNames[101] = "e";
			alternateGlyphNames[102] = "f";
			alternateGlyphNames[103] = "g";
			alternateGlyphNames[104] = "h";
			alternateGlyphNames[105] = "i";
			alternateGlyphNames[106] = "j";
			alternateGlyphNames[107] = "k";
			alternateGlyphNames[108] = "l";
			alternateGlyphNames[109] = "m";
			alternateGlyphNames[110] = "n";
			alternateGlyphNames[111] = "o";
			alternateGlyphNames[112] = "p";
			alternateGlyphNames[113] = "q";
			alternateGlyphNames[114] = "r";
			alternateGlyphNames[115] = "s";
			alternateGlyphNames[116] = "t";
			alternateGlyphNames[117] = "u";
			alternateGlyphNames[118] = "v";
			alternateGlyphNames[119] = "w";
			alternateGlyphNames[120] = "x";
			alternateGlyphNames[121] = "y";
			alternateGlyphNames[122] = "z";
			alternateGlyphNames[123] = "braceleft";
			alternateGlyphNames[124] = "bar";
			alternateGlyphNames[125] = "braceright";
			alternateGlyphNames[126] = "asciitilde";
			alternateGlyphNames[161] = "exclamdown";
			alternateGlyphNames[162] = "cent";
			alternateGlyphNames[163] = "sterling";
			alternateGlyphNames[164] = "currency";
			alternateGlyphNames[165] = "yen";
			alternateGlyphNames[166] = "brokenbar";
			alternateGlyphNames[167] = "section";
			alternateGlyphNames[168] = "dieresis";
			alternateGlyphNames[169] = "angle";
			alternateGlyphNames[170] = "ordfeminine";
			alternateGlyphNames[171] = "guillemotleft";
			alternateGlyphNames[172] = "logicalnot";
			alternateGlyphNames[173] = "hyphen";
			alternateGlyphNames[174] = "degree";
			alternateGlyphNames[175] = "macron";
			alternateGlyphNames[177] = "plusminus";
			alternateGlyphNames[178] = "twosuperior";
			alternateGlyphNames[179] = "threesuperior";
			alternateGlyphNames[180] = "acute";
			alternateGlyphNames[182] = "paragraph";
			alternateGlyphNames[183] = "periodcentered";
			alternateGlyphNames[184] = "cedilla";
			alternateGlyphNames[185] = "onesuperior";
			alternateGlyphNames[186] = "ordmasculine";
			alternateGlyphNames[187] = "guillemotright";
			alternateGlyphNames[188] = "onequarter";
			alternateGlyphNames[189] = "onehalf";
			alternateGlyphNames[191] = "less";
			alternateGlyphNames[193] = "greater";
			alternateGlyphNames[194] = "percent";
			alternateGlyphNames[195] = "sterling";
			alternateGlyphNames[196] = "multiply";
			alternateGlyphNames[197] = "divide";
			alternateGlyphNames[198] = "seven";
			alternateGlyphNames[199] = "eight";
			alternateGlyphNames[200] = "nine";
			alternateGlyphNames[202] = "six";
			alternateGlyphNames[203] = "zero";
			alternateGlyphNames[205] = "I";
			alternateGlyphNames[206] = "P";
			alternateGlyphNames[207] = "caron";
			alternateGlyphNames[208] = "N";
			alternateGlyphNames[225] = "plus";
			alternateGlyphNames[227] = "period";
			alternateGlyphNames[232] = "a";
			alternateGlyphNames[233] = "b";
			alternateGlyphNames[234] = "d";
			alternateGlyphNames[235] = "asterisk";
			alternateGlyphNames[241] = "space";
			alternateGlyphNames[245] = "slash";
			alternateGlyphNames[248] = "k";
			alternateGlyphNames[249] = "u";
			alternateGlyphNames[250] = "v";
			alternateGlyphNames[251] = "semicolon";
		}

		/// <summary>
		/// Character codes pass through unchanged.
		/// </summary>
		internal override int EnableAssistant(int character)
		{
			return character;
		}

		/// <summary>
		/// A new AssistantSite is built around this instance for each glyph, so it can read the
		/// charstrings and subroutines loaded here. The size argument is not used.
		/// </summary>
		protected override GlyphDefinition CleanPlugin(int character, double size, ExtensibleGraphicPath path)
		{
			AssistantSite builder = new AssistantSite(this);
			return builder.SortProject(character, path);
		}

		/// <summary>
		/// Searches parentFont linearly for the first exact name match. An unknown name returns 0,
		/// the same result as a match at index 0.
		/// </summary>
		internal override int AllocateEmulator(string glyphName)
		{
			int result = 0;
			for (int i = 0; i < parentFont.Length; i++)
			{
				if (parentFont[i] == glyphName)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a code in 0..255 to a name through parentFont, then to its decrypted charstring.
		/// Returns null for an out-of-range code, a null name, or a name with no charstring.
		/// </summary>
		internal byte[] QuoteControl(int character)
		{
			byte[] data = null;
			if (character >= 0 && character < 256)
			{
				string text = parentFont[character];
				if (text != null)
				{
					bool found = charStrings.TryGetValue(text, out data);
				}
			}
			return data;
		}

		/// <summary>
		/// Does the same lookup through alternateGlyphNames, which ParseClearText fills from the
		/// font's own /Encoding.
		/// </summary>
		internal byte[] RemoveTeltanex(int character)
		{
			byte[] data = null;
			if (character >= 0 && character < alternateGlyphNames.Length)
			{
				string text = alternateGlyphNames[character];
				if (text != null)
				{
					bool found = charStrings.TryGetValue(text, out data);
				}
			}
			return data;
		}

		/// <summary>
		/// Returns the decrypted subroutine stored at that index, or null when none was read.
		/// </summary>
		internal byte[] SaveIcon(int character)
		{
			byte[] data = null;
			subroutines.TryGetValue(character, out data);
			return data;
		}

		/// <summary>
		/// Loads a whole font from the stream. The stream must be seekable, because
		/// ReadEncryptedPart uses Position and Length. Clear text is capped at 16384 bytes and the
		/// encrypted part at 256000 bytes.
		/// </summary>
		internal void ViewActivator(Stream stream)
		{
			byte[] clearText = new byte[16384];
			int clearTextLength = ReadClearText(stream, clearText);
			byte[] encrypted = new byte[256000];
			int encryptedLength = ReadEncryptedPart(stream, encrypted);
			int start = 0;
			// When the encrypted data starts with 128 followed by 1 or 2, the first six bytes are
			// a segment header and decryption starts after them.
			if (encrypted[0] == 128)
			{
				if (encrypted[1] == 1 || encrypted[1] == 2)
				{
					start = 6;
				}
			}
			// Decrypts the whole section and drops its first four plain bytes. lenIV cannot be
			// used here, because its value is only known after this step.
			encrypted = Decrypt(encrypted, start, encryptedLength, 55665, 4);
			encryptedLength = encrypted.Length;
			// ParseLenIV must run before subroutines and charstrings are parsed, because both use
			// lenIV as the skip count and as the minimum entry length.
			ParseClearText(clearText, clearTextLength);
			ParseLenIV(encrypted, encryptedLength);
			ParseSubroutines(encrypted, encryptedLength);
			ParseCharStrings(encrypted, encryptedLength);
			// The glyph count is the number of distinct charstring names stored.
			AddView = charStrings.Count;
			if (fontMatrix == null)
			{
				nextCaption = 1000;
			}
			else
			{
				// Rounds 1/M11 to the nearest integer. For example, a FontMatrix of [0.001 0 0
				// 0.001 0 0] gives 1/0.001 + 0.5 = 1000.5, which the cast turns into 1000.
				nextCaption = (ushort)(1.0/ fontMatrix.M11 +0.5);
			}

			// A single record for platform 3, encoding 1, mapped to the Win encoding; it also
			// becomes parentUrl.
			encodingRecords = new OtfEncodingRecordTable[] {

			new OtfEncodingRecordTable()
			{
				PlatformID = (ushort)3,
				EncodingID = (ushort)1,
				Encoding = PdfFontEncoding.Win

			}};

			parentUrl = encodingRecords[0];
		}

		/// <summary>
		/// Copies bytes until the stream ends, the buffer is full, or the marker "eexec" is
		/// complete. On a match, the returned length stops before the final 'c', and the stream is
		/// left just after the marker.
		/// </summary>
		private int ReadClearText(Stream stream, byte[] buffer)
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
				// Only a 'c' byte (99) can end the marker, so the backward comparison runs only
				// there.
				if (buffer[position] == 99)
				{
					string marker = "eexec";
					int markerIndex = 4;
					int bufferIndex = position;
					bool matched = true;
					while (bufferIndex >= 0 && markerIndex >= 0)
					{
						if (buffer[bufferIndex] != marker[markerIndex])
						{
							matched = false;
							break;
						}
						bufferIndex--;
						markerIndex--;
					}
					// A markerIndex above 0 means the buffer start was reached before all five
					// marker bytes matched, as with a 'c' at position 2.
					if (markerIndex > 0)
					{
						matched = false;
					}
					if (matched)
					{
						break;
					}
				}
				position++;
			}
			return position;
		}

		/// <summary>
		/// Skips spaces, CR and LF after the marker, then steps back one byte so the first other
		/// byte is kept. It then does a single Read of the rest, up to the buffer size, and returns
		/// what that Read delivered.
		/// </summary>
		private int ReadEncryptedPart(Stream stream, byte[] buffer)
		{
			int value = stream.ReadByte();
			while (value == 32 || value == 10 || value == 13)
			{
				value = stream.ReadByte();
			}
			stream.Position -= 1;
			int remaining = (int)(stream.Length - stream.Position);
			return stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
		}

		/// <summary>
		/// Each plain byte is the cipher byte XOR the high byte of the running key r, and r then
		/// advances from the cipher byte. The first skipCount plain bytes still advance r but are
		/// dropped, so 10 input bytes with skipCount 4 give 6 bytes. A negative skipCount copies
		/// the range unchanged. start and length are clamped to the array first.
		/// </summary>
		private byte[] Decrypt(byte[] data, int start, int length, int key, int skipCount)
		{
			byte[] result = null;
			if (start < 0 || start > data.Length)
			{
				start = data.Length;
			}
			length = Math.Max(0, Math.Min(length, data.Length - start));
			if (skipCount >= 0)
			{
				result = new byte[Math.Max(0, length - skipCount)];
				int c1 = 52845, c2 = 22719;
				int r = key;
				for (int i = start; i < start + length; i++)
				{
					if (i - start >= skipCount)
					{
						// Shift binds tighter than XOR, so this computes data[i] ^ (r >> 8). The
						// byte cast keeps only bits 8 to 15 of r.
						result[i - start - skipCount] = (byte)((int)data[i] ^ r >> 8);
					}
					// r is never masked, so it wraps under the default unchecked arithmetic. Only
					// the low 16 bits of r ever reach an output byte, so the result matches 16-bit
					// arithmetic.
					r = (data[i] + r) * c1 + c2;
				}
			}
			else
			{
				result = new byte[length];
				Buffer.BlockCopy(data, start, result, 0, length);
			}
			return result;
		}

		/// <summary>
		/// Searches with a bad-character shift table over data.Length; start and length are not
		/// consulted. Returns the zero-based index of the keyword's first byte, or -1. Example: for
		/// "ab" in "xab", a mismatch at index 1 moves j from 2 to 3, then two matches bring j down
		/// to 1, which is returned.
		/// </summary>
		private int FindKeyword(byte[] data, int start, int length, string keyword)
		{
			int i;
			for (i = 0; i < 256; i++)
			{
				skipTable[i] = keyword.Length;
			}
			int j;
			// Each keyword byte's shift is its distance from the end of the keyword, so the last
			// byte gets 0.
			for (j = 1; j <= keyword.Length; j++)
			{
				skipTable[(int)keyword[j - 1]] = keyword.Length - j;
			}
			int keywordLength = keyword.Length;
			int dataLength = data.Length;
			if (dataLength < keywordLength)
			{
				return -1;
			}
			j = keywordLength;
			i = j;
			while (true)
			{
				if (data[j - 1] == keyword[i - 1])
				{
					j--;
					i--;
				}
				else
				{
					// Shifts by the larger of the table value and the number of bytes already
					// matched plus one, so j always advances by at least one, even when the table
					// gives 0.
					if (keywordLength - i + 1 > skipTable[(int)data[j - 1]])
					{
						j += keywordLength - i + 1;
					}
					else
					{
						j += skipTable[(int)data[j - 1]];
					}
					i = keywordLength;
				}
				if (i < 1)
				{
					break;
				}
				if (j > dataLength)
				{
					break;
				}
			}
			// Reaching or passing the end of the data counts as not found.
			if (j >= dataLength)
			{
				return -1;
			}
			return j;
		}

		/// <summary>
		/// Skips spaces, CR and LF, then copies bytes up to the next of those delimiters; tabs are
		/// not delimiters. Returns the delimiter's position, or length if none follows, with
		/// tokenLength 0 when only whitespace remained.
		/// </summary>
		private int ReadToken(byte[] data, int position, int length, byte[] token, out int tokenLength)
		{
			int count = 0;
			while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
			{
				position++;
			}
			while (position < length && data[position] != 32 && data[position] != 13 && data[position] != 10)
			{
				if (count < token.Length)
				{
					token[count] = data[position];
					count++;
				}
				position++;
			}
			tokenLength = count;
			return position;
		}

		/// <summary>
		/// Tokenizes like ReadToken, then builds the value from the last byte backward, each byte
		/// minus 48 times a power of ten: "123" gives 3 + 20 + 100. There is no sign or digit
		/// check, and an empty token yields 0.
		/// </summary>
		private int ReadInteger(byte[] data, int position, int length, byte[] token, out int value)
		{
			int i = 0;
			while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
			{
				position++;
			}
			while (position < length && data[position] != 32 && data[position] != 13 && data[position] != 10)
			{
				if (i < token.Length)
				{
					token[i] = data[position];
					i++;
				}
				position++;
			}
			value = 0;
			i--;
			int factor = 1;
			for (; i >= 0; i--)
			{
				value += ((int)token[i] - 48) * factor;
				factor *= 10;
			}
			return position;
		}

		/// <summary>
		/// Skips whitespace and an optional opening character, then parses tokens until one ends
		/// with closeChar, so "[0.001 0 0 0.001 0 0]" yields six values. A token that fails to
		/// parse adds 0. A closing character standing alone ends the array without adding a value.
		/// A token that reaches length stops the loop before it is added.
		/// </summary>
		private double[] ReadNumberArray(byte[] data, int position, int length, char openChar, char closeChar)
		{
			List<double> list = new List<double>();

			Int32 tokenLength = 0;
			double number = 0.0;
			bool closed = false;

			while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
			{
				position++;
			}
			if (position < length)
			{
				if (data[position] == openChar)
				{
					position++;
				}

				do
				{
					position = ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
					if (tokenLength == 0 || position >= length)
					{
						break;
					}
					if (this.tokenBuffer[tokenLength - 1] == closeChar)
					{
						tokenLength--;
						if (tokenLength == 0)
						{
							break;
						}
						closed = true;
					}
					bool parsed = Double.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out number);
					list.Add(number);
				}
				while (!closed);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Compares bytes to chars by ordinal value, which is exact for ASCII text.
		/// </summary>
		private bool TokenEquals(byte[] token, int tokenLength, string text)
		{
			if (tokenLength != text.Length)
			{
				return false;
			}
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
		/// Reads FontMatrix, FontBBox and /Encoding from the header, searching for each keyword
		/// independently from the start. An array with the wrong number of values is ignored,
		/// leaving the earlier state.
		/// </summary>
		private void ParseClearText(byte[] data, int length)
		{
			int tokenLength = 0;
			int position = 0;
			int keywordPosition = FindKeyword(data, 0, length, "FontMatrix");
			if (keywordPosition != -1)
			{
				double[] array = ReadNumberArray(data, keywordPosition + "FontMatrix".Length, length, '[', ']');
				if (array.Length == 6)
				{
					fontMatrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				}
			}
			keywordPosition = FindKeyword(data, 0, length, "FontBBox");
			if (keywordPosition != -1)
			{
				double[] array2 = ReadNumberArray(data, keywordPosition + "FontBBox".Length, length, '[', ']');
				if (array2.Length == 4)
				{
					pathPosition = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
				}
			}
			keywordPosition = FindKeyword(data, 0, length, "/Encoding");
			if (keywordPosition != -1)
			{
				position = ReadToken(data, keywordPosition + "/Encoding".Length, length, this.tokenBuffer, out tokenLength);
				int state = -1;
				int code = 0;
				this.isStandardEncoding = TokenEquals(this.tokenBuffer, tokenLength, "StandardEncoding");
				if (!this.isStandardEncoding)
				{
					int entryCount = 0;
					int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out entryCount);
					if (entryCount > 0)
					{
						// Runs a small state machine over entries like "dup 65 /A put". "dup" sets
						// state 1, a parsable integer sets the code and state 2, and the next
						// token is the name, stored without its slash into both tables at that
						// code. "readonly" stops the loop only when no entry is half-read, and
						// other tokens are ignored.
						while (true)
						{
							position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
							if (tokenLength == 0 || position >= length)
							{
								break;
							}
							if (this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
							{
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out code))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								string name = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
								// Codes outside 0..255 are dropped but still reset the state.
								if (code >= 0 && code < glyphNames.Length && code < alternateGlyphNames.Length)
								{
									glyphNames[code] = name.Substring(1);
									alternateGlyphNames[code] = name.Substring(1);
								}
								state = -1;
							}
							else if (this.TokenEquals(this.tokenBuffer, tokenLength, "readonly"))
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adding 6 to the keyword index passes "lenIV" and one more byte, and ReadToken skips any
		/// further whitespace. A value that fails to parse sets lenIV to 0, because TryParse always
		/// writes its out argument.
		/// </summary>
		private void ParseLenIV(byte[] data, int length)
		{
			int position = this.FindKeyword(data, 0, length, "lenIV");
			if (position == -1)
			{
				return;
			}
			position += 6;
			int tokenLength = 0;
			int end = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			if (tokenLength > 0)
			{
				int.TryParse(System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.lenIV);
			}
		}

		/// <summary>
		/// Reads the count after "/Subrs", scans forward to the first "dup", then steps back three
		/// bytes so ReadSubroutine reads that "dup" again. Exactly count entries are attempted, and
		/// an entry that ends early just leaves fewer subroutines.
		/// </summary>
		private void ParseSubroutines(byte[] data, int length)
		{
			int position = this.FindKeyword(data, 0, length, "/Subrs");
			if (position == -1)
			{
				return;
			}
			position += 6;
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
				found = this.TokenEquals(this.tokenBuffer, tokenLength, "dup");
			} while (!found);
			if (!found)
			{
				return;
			}
			position -= 3;
			for (int i = 0; i < count; i++)
			{
				this.ReadSubroutine(data, length, ref position);
			}
		}

		/// <summary>
		/// Reads one "dup index length RD &lt;binary&gt; NP" entry. The token after the length is
		/// not checked, and the single byte after it is skipped as the separator before the binary.
		/// Example: "dup 0 15 RD" followed by 15 bytes, with lenIV 4, stores 11 decrypted bytes at
		/// index 0.
		/// </summary>
		private void ReadSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength = 0;
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			if (tokenLength == 0 || position >= length)
			{
				return;
			}
			if (!this.TokenEquals(this.tokenBuffer, tokenLength, "dup"))
			{
				return;
			}
			int index = 0;
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out index);
			if (index < 0)
			{
				return;
			}
			int dataLength = 0;
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out dataLength);
			if (dataLength <= 0)
			{
				return;
			}
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			position++;
			// When the binary would run past the end or is shorter than lenIV, position jumps to
			// length, so every later call returns at once.
			if (position > length || dataLength > length - position || dataLength < this.lenIV)
			{
				position = length;
				return;
			}
			byte[] value = this.Decrypt(data, position, dataLength, 4330, this.lenIV);
			this.subroutines[index] = value;
			position += dataLength;
			// Skips to the end of the line, passing whatever follows the binary data.
			while (position < length && data[position] != 10 && data[position] != 13)
			{
				position++;
			}
		}

		/// <summary>
		/// Adding 12 to the index passes "CharStrings" and one byte. After the count, position
		/// moves to the first '/' (47), which ReadCharString needs to start an entry.
		/// </summary>
		private void ParseCharStrings(byte[] data, int length)
		{
			int position = this.FindKeyword(data, 0, length, "CharStrings");
			if (position == -1)
			{
				return;
			}
			position += 12;
			int count = 0;
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out count);
			while (position < length && data[position] != 47)
			{
				position++;
			}
			for (int i = 0; i < count; i++)
			{
				this.ReadCharString(data, length, ref position);
			}
		}

		/// <summary>
		/// Reads one "/name length RD &lt;binary&gt; ND" entry and stores its decrypted bytes under
		/// the name without the slash. If position is not on a '/', it returns without moving, so
		/// the remaining calls also do nothing.
		/// </summary>
		private void ReadCharString(byte[] data, int length, ref int position)
		{
			if (position >= data.Length || data[position] != 47)
			{
				return;
			}
			int tokenLength = 0;
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			string key = System.Text.Encoding.UTF8.GetString(this.tokenBuffer, 0, tokenLength);
			key = key.Substring(1);
			int dataLength = 0;
			position = this.ReadInteger(data, position, length, this.tokenBuffer, out dataLength);
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			position++;
			if (dataLength < 0 || position > length || dataLength > length - position || dataLength < this.lenIV)
			{
				position = length;
				return;
			}
			byte[] value = this.Decrypt(data, position, dataLength, 4330, this.lenIV);
			this.charStrings[key] = value;
			position += dataLength;
			// Consumes exactly one trailing token and the whitespace after it. This leaves
			// position on the next entry's '/' only when the entry ends with a single token.
			position = this.ReadToken(data, position, length, this.tokenBuffer, out tokenLength);
			while (position < length && (data[position] == 32 || data[position] == 13 || data[position] == 10))
			{
				position++;
			}
		}
	}
}
