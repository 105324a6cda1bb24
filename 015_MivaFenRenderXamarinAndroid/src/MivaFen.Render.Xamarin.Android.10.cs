/*
 * Loads a Type 1 font program from a stream and serves its decrypted glyph programs by character
 * code or glyph name. ReplaceBitmap drives the load: ReadHeader collects the clear-text part up to
 * the eexec marker, ReadBody takes the rest, and Decrypt removes the outer encryption.
 * ParseHeader, ReadSkipLength, ReadSubroutines and ReadCharStrings then fill the font matrix,
 * bounding box, encoding tables, subroutine map and char string map. All parsing shares the
 * tokenBuffer and skipTable scratch fields through FindPattern, ReadToken, ReadInteger and
 * ReadNumberArray, so these calls must not overlap. Once loaded, UncheckGroup, BuildPane and
 * QuoteClient return the stored byte programs, and DeleteEmulator hands each glyph to a new
 * SolutionType bound to this instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PartitionInvoker : WindowCollection
	{
		/// <summary>
		/// True only after ParseHeader finds the token StandardEncoding right after /Encoding; in
		/// that case the two name tables keep their built-in contents.
		/// </summary>
		private bool isStandardEncoding;

		/// <summary>
		/// Replaced by ParseHeader only when at least six numbers follow /FontMatrix; ReplaceBitmap
		/// derives syncObjectHandle from its M11.
		/// </summary>
		private PdfMatrix fontMatrix;
		/// <summary>
		/// Scratch space shared by ReadToken, ReadInteger and ReadNumberArray; every read
		/// overwrites it, so a token's bytes are valid only until the next read.
		/// </summary>
		private byte[] tokenBuffer;
		/// <summary>
		/// 256 slots indexed by byte code; BuildPane looks glyph names up here, and ParseHeader
		/// overwrites a slot together with the same slot of encodingNames.
		/// </summary>
		private string[] glyphNames;
		/// <summary>
		/// Exposed through ReplaceGroup; starts with the same contents as glyphNames and receives
		/// the same overrides from the font's own encoding.
		/// </summary>
		private string[] encodingNames;
		/// <summary>
		/// Number of leading decrypted bytes dropped from each subroutine and char string; stays 4
		/// unless ReadSkipLength finds a lenIV entry.
		/// </summary>
		private int skipLength;
		/// <summary>
		/// Bad-byte shift table for FindPattern, one entry per byte value; it is rebuilt on every
		/// call.
		/// </summary>
		private int[] skipTable;
		/// <summary>
		/// Decrypted subroutines keyed by the index written after each dup; a repeated index
		/// replaces the earlier entry.
		/// </summary>
		private Dictionary<int, byte[]> subroutines;
		/// <summary>
		/// Decrypted char strings keyed by glyph name without its leading slash; a repeated name
		/// replaces the earlier entry.
		/// </summary>
		private Dictionary<string, byte[]> charStrings;
		/// <summary>
		/// Stays null until ReplaceBitmap builds its single record.
		/// </summary>
		private OtfEncodingRecordTable[] encodingRecords;

		internal PartitionInvoker()
		{
			// Specify data default values.

			fontMatrix = new PdfMatrix();
			// Tokens longer than 1024 bytes do not fit this buffer.
			tokenBuffer = new byte[1024];
			skipTable = new int[0x100];
			// Default leading-byte count, used when the font has no lenIV entry.
			skipLength = 4;
			subroutines = new Dictionary<int, byte[]>();
			charStrings = new Dictionary<string, byte[]>();

			// Specify required data values to render text.

			childCategory = VectorTable.firstOutput;

			// Both tables must exist before ParseHeader runs, because it writes font-specific
			// names into them.
			InitializeEncodingNames();
			InitializeGlyphNames();
		}

		internal bool InsertReference
		{
			get
			{
				// Reflects only the last ParseHeader call; it is false before any font is loaded.
				return isStandardEncoding;
			}
		}

		internal override string[] ReplaceGroup
		{
			get
			{
				// Returns the live array, so overrides written by ParseHeader are visible to
				// callers.
				return encodingNames;
			}
		}

		internal override OtfEncodingRecordTable[] SelectPath
		{
			get
			{
				// Null until ReplaceBitmap has run.
				return encodingRecords;
			}
		}

		// Checks the header of the given font file.
		internal static bool ResolveAssembly(Stream stream)
		{
			// Only the first 24 bytes are inspected, and the stream is left advanced past whatever
			// Read consumed.
			byte[] header = new byte[24];

			stream.Read(header, 0, header.Length);

			string text = Encoding.UTF8.GetString(header, 0, header.Length);

			// Either tag found anywhere in those bytes is enough; its position is not checked, so
			// "true" at offset 10 also yields true.
			if (text.IndexOf("OTTO") == -1 &&
				text.IndexOf("true") == -1)
			{
				return false;
			}

			return true;
		}

		private void InitializeEncodingNames()
		{
			// Every code first maps to .notdef, so a code not assigned below has no char string
			// unless the font defines one by that name.
			encodingNames = new string[0x100];
			for (int index = 0; index < encodingNames.Length; index++)
			{
				encodingNames[index] = ".notdef";
			}

			// Assigns a glyph name to each printable code, so code 0x41 later finds the char
			// string named A.
			encodingNames[0x20] = "space";
			encodingNames[0x21] = "exclam";
			encodingNames[0x22] = "quotedbl";
			encodingNames[0x23] = "numbersign";
			encodingNames[0x24] = "dollar";
			encodingNames[0x25] = "percent";
			encodingNames[0x26] = "ampersand";
			encodingNames[0x27] = "quotesingle";
			encodingNames[0x28] = "parenleft";
			encodingNames[0x29] = "parenright";
			encodingNames[0x2A] = "asterisk";
			encodingNames[0x2B] = "plus";
			encodingNames[0x2C] = "comma";
			encodingNames[0x2D] = "hyphen";
			encodingNames[0x2E] = "period";
			encodingNames[0x2F] = "slash";
			encodingNames[0x30] = "zero";
			encodingNames[0x31] = "one";
			encodingNames[0x32] = "two";
			encodingNames[0x33] = "three";
			encodingNames[0x34] = "four";
			encodingNames[0x35] = "five";
			encodingNames[0x36] = "six";
			encodingNames[0x37] = "seven";
			encodingNames[0x38] = "eight";
			encodingNames[0x39] = "nine";
			encodingNames[0x3A] = "colon";
			encodingNames[0x3B] = "semicolon";
			encodingNames[0x3C] = "less";
			encodingNames[0x3D] = "equal";
			encodingNames[0x3E] = "greater";
			encodingNames[0x3F] = "question";
			encodingNames[0x40] = "at";
			encodingNames[0x41] = "A";
			encodingNames[0x42] = "B";
			encodingNames[0x43] = "C";
			encodingNames[0x44] = "D";
			encodingNames[0x45] = "E";
			encodingNames[0x46] = "F";
			encodingNames[0x47] = "G";
			encodingNames[0x48] = "H";
			encodingNames[0x49] = "I";
			encodingNames[0x4A] = "J";
			encodingNames[0x4B] = "K";
			encodingNames[0x4C] = "L";
			encodingNames[0x4D] = "M";
			encodingNames[0x4E] = "N";
			encodingNames[0x4F] = "O";
			encodingNames[0x50] = "P";
			encodingNames[0x51] = "Q";
			encodingNames[0x52] = "R";
			encodingNames[0x53] = "S";
			encodingNames[0x54] = "T";
			encodingNames[0x55] = "U";
			encodingNames[0x56] = "V";
			encodingNames[0x57] = "W";
			encodingNames[0x58] = "X";
			encodingNames[0x59] = "Y";
			encodingNames[0x5A] = "Z";
			encodingNames[0x5B] = "bracketleft";
			encodingNames[0x5C] = "backslash";
			encodingNames[0x5D] = "bracketright";
			encodingNames[0x5E] = "asciicircum";
			encodingNames[0x5F] = "underscore";
			encodingNames[0x60] = "grave";
			encodingNames[0x61] = "a";
			encodingNames[0x62] = "b";
			encodingNames[0x63] = "c";
			encodingNames[100] = "d";
			encodingNames[0x65] = "e";
			encodingNames[0x66] = "f";
			encodingNames[0x67] = "g";
			encodingNames[0x68] = "h";
			encodingNames[0x69] = "i";
			encodingNames[0x6A] = "j";
			encodingNames[0x6B] = "k";
			encodingNames[0x6C] = "l";
			encodingNames[0x6D] = "m";
			encodingNames[110] = "n";
			encodingNames[0x6F] = "o";
			encodingNames[0x70] = "p";
			encodingNames[0x71] = "q";
			encodingNames[0x72] = "r";
			encodingNames[0x73] = "s";
			encodingNames[0x74] = "t";
			encodingNames[0x75] = "u";
			encodingNames[0x76] = "v";
			encodingNames[0x77] = "w";
			encodingNames[120] = "x";
			encodingNames[0x79] = "y";
			encodingNames[0x7A] = "z";
			encodingNames[0x7B] = "braceleft";
			encodingNames[0x7C] = "bar";
			encodingNames[0x7D] = "braceright";
			encodingNames[0x7E] = "asciitilde";
			encodingNames[0xA1] = "exclamdown";
			encodingNames[0xA2] = "cent";
			encodingNames[0xA3] = "sterling";
			encodingNames[0xA4] = "fraction";
			encodingNames[0xA5] = "yen";
			encodingNames[0xA6] = "florin";
			encodingNames[0xA7] = "section";
			encodingNames[0xA8] = "currency";
			encodingNames[0xA9] = "quotesingle";
			encodingNames[170] = "quotedblleft";
			encodingNames[0xAB] = "guillemotleft";
			encodingNames[0xAC] = "guilsinglleft";
			encodingNames[0xAD] = "guilsinglright";
			encodingNames[0xAE] = "fi";
			encodingNames[0xAF] = "fl";
			encodingNames[0xB1] = "endash";
			encodingNames[0xB2] = "dagger";
			encodingNames[0xB3] = "daggerdbl";
			encodingNames[180] = "periodcentered";
			encodingNames[0xB6] = "paragraph";
			encodingNames[0xB7] = "bullet";
			encodingNames[0xB8] = "quotesinglbase";
			encodingNames[0xB9] = "quotedblbase";
			encodingNames[0xBA] = "quotedblright";
			encodingNames[0xBB] = "guillemotright";
			encodingNames[0xBC] = "ellipsis";
			encodingNames[0xBD] = "perthousand";
			encodingNames[0xBF] = "questiondown";
			encodingNames[0xC1] = "grave";
			encodingNames[0xC2] = "acute";
			encodingNames[0xC3] = "circumflex";
			encodingNames[0xC4] = "tilde";
			encodingNames[0xC5] = "macron";
			encodingNames[0xC6] = "breve";
			encodingNames[0xC7] = "dotaccent";
			encodingNames[200] = "dieresis";
			encodingNames[0xCA] = "ring";
			encodingNames[0xCB] = "cedilla";
			encodingNames[0xCD] = "hungarumlaut";
			encodingNames[0xCE] = "ogonek";
			encodingNames[0xCF] = "caron";
			encodingNames[0xD0] = "emdash";
			encodingNames[0xE1] = "AE";
			encodingNames[0xE3] = "ordfeminine";
			encodingNames[0xE8] = "Lslash";
			encodingNames[0xE9] = "Oslash";
			encodingNames[0xEA] = "OE";
			encodingNames[0xEB] = "ordmasculine";
			encodingNames[0xF1] = "ae";
			encodingNames[0xF5] = "dotlessi";
			encodingNames[0xF8] = "lslash";
			encodingNames[0xF9] = "oslash";
			encodingNames[250] = "oe";
			encodingNames[0xFB] = "germandbls";
		}

		private void InitializeGlyphNames()
		{
			// Same defaults and assignments as InitializeEncodingNames; the two tables diverge
			// only if something other than ParseHeader changes one of them.
			glyphNames = new string[0x100];
			for (int index = 0; index < glyphNames.Length; index++)
			{
				glyphNames[index] = ".notdef";
			}

			glyphNames[0x20] = "space";
			glyphNames[0x21] = "exclam";
			glyphNames[0x22] = "quotedbl";
			glyphNames[0x23] = "numbersign";
			glyphNames[0x24] = "dollar";
			glyphNames[0x25] = "percent";
			glyphNames[0x26] = "ampersand";
			glyphNames[0x27] = "quotesingle";
			glyphNames[0x28] = "parenleft";
			glyphNames[0x29] = "parenright";
			glyphNames[0x2A] = "asterisk";
			glyphNames[0x2B] = "plus";
			glyphNames[0x2C] = "comma";
			glyphNames[0x2D] = "hyphen";
			glyphNames[0x2E] = "period";
			glyphNames[0x2F] = "slash";
			glyphNames[0x30] = "zero";
			glyphNames[0x31] = "one";
			glyphNames[0x32] = "two";
			glyphNames[0x33] = "three";
			glyphNames[0x34] = "four";
			glyphNames[0x35] = "five";
			glyphNames[0x36] = "six";
			glyphNames[0x37] = "seven";
			glyphNames[0x38] = "eight";
			glyphNames[0x39] = "nine";
			glyphNames[0x3A] = "colon";
			glyphNames[0x3B] = "semicolon";
			glyphNames[0x3C] = "less";
			glyphNames[0x3D] = "equal";
			glyphNames[0x3E] = "greater";
			glyphNames[0x3F] = "question";
			glyphNames[0x40] = "at";
			glyphNames[0x41] = "A";
			glyphNames[0x42] = "B";
			glyphNames[0x43] = "C";
			glyphNames[0x44] = "D";
			glyphNames[0x45] = "E";
			glyphNames[0x46] = "F";
			glyphNames[0x47] = "G";
			glyphNames[0x48] = "H";
			glyphNames[0x49] = "I";
			glyphNames[0x4A] = "J";
			glyphNames[0x4B] = "K";
			glyphNames[0x4C] = "L";
			glyphNames[0x4D] = "M";
			glyphNames[0x4E] = "N";
			glyphNames[0x4F] = "O";
			glyphNames[0x50] = "P";
			glyphNames[0x51] = "Q";
			glyphNames[0x52] = "R";
			glyphNames[0x53] = "S";
			glyphNames[0x54] = "T";
			glyphNames[0x55] = "U";
			glyphNames[0x56] = "V";
			glyphNames[0x57] = "W";
			glyphNames[0x58] = "X";
			glyphNames[0x59] = "Y";
			glyphNames[0x5A] = "Z";
			glyphNames[0x5B] = "bracketleft";
			glyphNames[0x5C] = "backslash";
			glyphNames[0x5D] = "bracketright";
			glyphNames[0x5E] = "asciicircum";
			glyphNames[0x5F] = "underscore";
			glyphNames[0x60] = "grave";
			glyphNames[0x61] = "a";
			glyphNames[0x62] = "b";
			glyphNames[0x63] = "c";
			glyphNames[100] = "d";
			glyphNames[0x65] = "e";
			glyphNames[0x66] = "f";
			glyphNames[0x67] = "g";
			glyphNames[0x68] = "h";
			glyphNames[0x69] = "i";
			glyphNames[0x6A] = "j";
			glyphNames[0x6B] = "k";
			glyphNames[0x6C] = "l";
			glyphNames[0x6D] = "m";
			glyphNames[110] = "n";
			glyphNames[0x6F] = "o";
			glyphNames[0x70] = "p";
			glyphNames[0x71] = "q";
			glyphNames[0x72] = "r";
			glyphNames[0x73] = "s";
			glyphNames[0x74] = "t";
			glyphNames[0x75] = "u";
			glyphNames[0x76] = "v";
			glyphNames[0x77] = "w";
			glyphNames[120] = "x";
			glyphNames[0x79] = "y";
			glyphNames[0x7A] = "z";
			glyphNames[0x7B] = "braceleft";
			glyphNames[0x7C] = "bar";
			glyphNames[0x7D] = "braceright";
			glyphNames[0x7E] = "asciitilde";
			glyphNames[0xA1] = "exclamdown";
			glyphNames[0xA2] = "cent";
			glyphNames[0xA3] = "sterling";
			glyphNames[0xA4] = "fraction";
			glyphNames[0xA5] = "yen";
			glyphNames[0xA6] = "florin";
			glyphNames[0xA7] = "section";
			glyphNames[0xA8] = "currency";
			glyphNames[0xA9] = "quotesingle";
			glyphNames[170] = "quotedblleft";
			glyphNames[0xAB] = "guillemotleft";
			glyphNames[0xAC] = "guilsinglleft";
			glyphNames[0xAD] = "guilsinglright";
			glyphNames[0xAE] = "fi";
			glyphNames[0xAF] = "fl";
			glyphNames[0xB1] = "endash";
			glyphNames[0xB2] = "dagger";
			glyphNames[0xB3] = "daggerdbl";
			glyphNames[180] = "periodcentered";
			glyphNames[0xB6] = "paragraph";
			glyphNames[0xB7] = "bullet";
			glyphNames[0xB8] = "quotesinglbase";
			glyphNames[0xB9] = "quotedblbase";
			glyphNames[0xBA] = "quotedblright";
			glyphNames[0xBB] = "guillemotright";
			glyphNames[0xBC] = "ellipsis";
			glyphNames[0xBD] = "perthousand";
			glyphNames[0xBF] = "questiondown";
			glyphNames[0xC1] = "grave";
			glyphNames[0xC2] = "acute";
			glyphNames[0xC3] = "circumflex";
			glyphNames[0xC4] = "tilde";
			glyphNames[0xC5] = "macron";
			glyphNames[0xC6] = "breve";
			glyphNames[0xC7] = "dotaccent";
			glyphNames[200] = "dieresis";
			glyphNames[0xCA] = "ring";
			glyphNames[0xCB] = "cedilla";
			glyphNames[0xCD] = "hungarumlaut";
			glyphNames[0xCE] = "ogonek";
			glyphNames[0xCF] = "caron";
			glyphNames[0xD0] = "emdash";
			glyphNames[0xE1] = "AE";
			glyphNames[0xE3] = "ordfeminine";
			glyphNames[0xE8] = "Lslash";
			glyphNames[0xE9] = "Oslash";
			glyphNames[0xEA] = "OE";
			glyphNames[0xEB] = "ordmasculine";
			glyphNames[0xF1] = "ae";
			glyphNames[0xF5] = "dotlessi";
			glyphNames[0xF8] = "lslash";
			glyphNames[0xF9] = "oslash";
			glyphNames[250] = "oe";
			glyphNames[0xFB] = "germandbls";
		}

		// The glyph code is used as the glyph index.
		internal override int DisableVector(int code)
		{
			// Glyph codes and glyph indices are identical for this font kind, so no table lookup
			// is needed.
			return code;
		}

		/// <summary>
		/// A new SolutionType is created for every glyph, so this method keeps no interpreter state
		/// between glyphs.
		/// </summary>
		protected override GlyphDefinition DeleteEmulator(
			int code,
			double size,
			ExtensibleGraphicPath path)
		{
			// Initialize the execution arguments.
			SolutionType processor = new SolutionType(this);

			// Invoke function to convert glyph code to glyph definition.
			GlyphDefinition glyph = processor.ProcessCommand(code, path);

			return glyph;
		}

		// Converts a glyph name to its code in the font encoding.
		internal override int TestAssembly(string glyphName)
		{
			// Lookup the required glyph name and return the code.
			int code = 0;
			// Linear scan of the inherited namesLength; the first match wins, and an unknown name
			// yields 0, the same result as a match at slot 0.
			for (int i = 0; i < namesLength.Length; i++)
			{
				if (namesLength[i] == glyphName)
				{
					code = i;
					break;
				}
			}

			return code;
		}

		// This function retrieves the char string
		// associated with the given character code.
		internal byte[] UncheckGroup(int code)
		{
			// Initialize the required variables.
			byte[] result = null;

			// Codes of 256 and above always give null, as does a name with no char string stored
			// under it.
			if (code < 0x100)
			{
				// Specify the required glyph name.
				string name = namesLength[code];

				// Return the char string to the calling function.
				if (name != null)
				{
					charStrings.TryGetValue(name, out result);
				}
			}

			return result;
		}

		// This function retrieves the char string
		// associated with the given character code.
		internal byte[] BuildPane(int code)
		{
			// Initialize the required variables.
			byte[] result = null;

			// Same lookup as UncheckGroup but through glyphNames; a negative code is not guarded
			// and indexes the array directly.
			if (code < 0x100)
			{
				// Specify the required glyph name.
				string name = glyphNames[code];

				// Return the char string to the calling function.
				if (name != null)
				{
					charStrings.TryGetValue(name, out result);
				}
			}

			return result;
		}

		// This function retrieves the subroutine
		// associated with the given index.
		internal byte[] QuoteClient(int index)
		{
			// Initialize the required variables.
			byte[] result = null;

			// Return the subroutine to the calling function.
			subroutines.TryGetValue(index, out result);

			// Null when no subroutine was read for this index.
			return result;
		}

		// Reads the required properties from the
		// given Type1 font file.
		internal void ReplaceBitmap(Stream stream)
		{
			// Clear-text part; ReadHeader fills it until it sees eexec, so the header must fit in
			// 16384 bytes.
			byte[] header = new byte[0x4000];
			int headerLength = ReadHeader(stream, header);
			// Encrypted part, capped at 256000 bytes; anything beyond is not read.
			byte[] body = new byte[0x3e800];
			int bodyLength = ReadBody(stream, body);
			int start = 0;
			// A body starting with 0x80 followed by 1 or 2 is taken as a segmented file, and its
			// first six bytes (the two checked bytes and the four after them) are excluded from
			// decryption.
			if (body[0] == 0x80)
			{
				if (body[1] == 0x01 ||
					body[1] == 0x02)
				{
					// We assume a PFB file.
					start = 6;
				}
			}

			// Removes the outer layer with key 55665 and drops four leading bytes. For example,
			// with 1000 bytes read and start 0, the decrypted body has 996 bytes.
			body = Decrypt(body, start, bodyLength, 55665, 0x0004);
			bodyLength = body.Length;

			// ParseHeader reads only the clear-text part; the three readers after it scan the
			// decrypted body. ReadSkipLength must come before the other two because they decrypt
			// each entry with skipLength.
			ParseHeader(header, headerLength);
			ReadSkipLength(body, bodyLength);
			ReadSubroutines(body, bodyLength);
			ReadCharStrings(body, bodyLength);

			ConnectRegistry = charStrings.Count;

			if (fontMatrix == null)
			{
				syncObjectHandle = 1000;
			}
			else
			{
				// Rounds the reciprocal of the horizontal scale. For example, an M11 of 0.001
				// gives 1000.5, which truncates to 1000.
				syncObjectHandle = (ushort)(1.0 / fontMatrix.M11 + 0.5);
			}

			// One record with platform 3, encoding 1 and WinAnsi encoding; the same object is also
			// stored in the inherited filterAvailable.
			encodingRecords = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.WinAnsiEncoding;
			encodingRecords[0] = record;

			filterAvailable = record;
		}

		// This function reads the clear text part of the
		// font file up to 'eexec' and returns its position.
		private int ReadHeader(Stream stream, byte[] buffer)
		{
			int position = 0;
			while (true)
			{
				// Reads one byte at a time, so the stream stops exactly after the marker and
				// ReadBody begins at the first byte following it.
				buffer[position] = (byte)stream.ReadByte();

				// Checks only on the last letter of the marker, comparing the five bytes that end
				// here against eexec from back to front.
				if (buffer[position] == 'c')
				{
					string marker = "eexec";
					int markerIndex = 4;
					int bufferIndex = position;
					bool found = true;

					for (; bufferIndex >= 0 && markerIndex >= 0;
						bufferIndex--, markerIndex--)
					{
						if (buffer[bufferIndex] !=
							marker[markerIndex])
						{
							found = false;
							break;
						}
					}

					// A partial match that ran off the start of the buffer is rejected. For
					// example, "xec" read at position 2 matches three letters, then leaves
					// markerIndex at 1.
					if (markerIndex > 0)
					{
						found = false;
					}

					if (found)
					{
						break;
					}
				}

				position++;
			}

			// The index of the final 'c', which is the number of bytes before it; ParseHeader uses
			// this as the header length.
			return position;
		}

		// Read the given file and write the content to
		// a .NET byte array after skipping the extra
		// leading white spaces.
		private int ReadBody(Stream stream, byte[] buffer)
		{
			// Skips only spaces, CR and LF between the marker and the encrypted data.
			int value = stream.ReadByte();
			while (value == ' ' ||
					value == '\n' ||
					value == '\r')
			{
				value = stream.ReadByte();
			}

			// Steps back one byte so the first non-whitespace byte, already consumed by ReadByte,
			// becomes part of the body; this requires a seekable stream.
			stream.Position =
				stream.Position - 1;

			int remaining =
				(int)(stream.Length - stream.Position);

			// A single Read call; the returned count, not the buffer size, is the body length used
			// afterwards.
			int count =
				stream.Read(buffer, 0,
					Math.Min(remaining, buffer.Length));

			return count;
		}

		// This function decrypts the input .NET byte array
		// `data` from the specified `start` position to
		// a newly allocated .NET byte array.
		private byte[] Decrypt(
			byte[] data,
			int start,
			int length,
			int key,
			int skip)
		{
			// Initialize the required variables.
			byte[] result = null;
			// Clamps the length to the bytes that exist after start. For example, start 6 in a
			// 256000-byte array allows at most 255994 bytes.
			length = Math.Max(0, Math.Min(length, data.Length - start));
			if (skip >= 0)
			{
				// Output is shorter than the input by skip bytes; the skipped bytes still advance
				// the key below.
				result = new byte[Math.Max(0, length - skip)];
				int c1 = 52845, c2 = 22719;
				long r = key;
				for (int i = start; i < start + length; i++)
				{
					if (i - start >= skip)
					{
						// Each plain byte is the cipher byte XORed with bits 8 to 15 of the
						// running key.
						result[i - start - skip] = (byte)(data[i] ^ (r >> 8));
					}

					// The key advances from the cipher byte, not the plain byte, so every byte
					// depends on all bytes before it.
					r = ((data[i] + r) * c1 + c2);
				}
			}
			else
			{
				result = new byte[length];
				// A negative skip means no decryption: the range is copied as is.
				Buffer.BlockCopy(data, start, result, 0, length);
			}

			return result;
		}

		// Boyer-Moore search for the given pattern.
		private int FindPattern(byte[] data, int start, int end, string pattern)
		{
			// Initialize the required variables.

			int i;

			// Preprocess the pattern.
			for (i = 0; i < 0x100; ++i)
			{
				// Bytes absent from the pattern allow a shift by the full pattern length.
				skipTable[i] = pattern.Length;
			}

			i = 1;
			while (i <= pattern.Length)
			{
				// A byte found in the pattern shifts by its distance from the pattern's end, and
				// later occurrences win. For "lenIV": l→4, e→3, n→2, I→1, V→0.
				skipTable[(int)pattern[i - 1]] = pattern.Length - i;
				++i;
			}

			// Search for pattern in source.
			int m = pattern.Length;
			int n = data.Length;
			int j = m;
			int k = j;
			do
			{
				if (data[j - 1] == pattern[k - 1])
				{
					--j;
					--k;
				}
				else
				{
					// Takes whichever shift is larger: the bad-byte entry or one past the portion
					// already matched.
					if ((m - k + 1) > skipTable[(int)data[j - 1]])
					{
						j += m - k + 1;
					}
					else
					{
						j += skipTable[(int)data[j - 1]];
					}

					k = m;
				}
			} while (k >= 1 && j <= n);

			// After a full match, j has moved back to the pattern's first byte, so the returned
			// value is the pattern's start index in data.
			if (j >= n)
			{
				// Pattern not found
				return -1;
			}
			else
			{
				// Pattern found
				return j;
			}
		}
		// Read the next token at `position` and save it to `token`.
		private int ReadToken(byte[] data, int position, int end, byte[] token, out int length)
		{
			int count = 0;
			// Only spaces, CR and LF count as separators; tabs and delimiters such as brackets
			// stay inside tokens.
			while (position < end &&
			(data[position] == ' ' ||
				data[position] == '\r' ||
				data[position] == '\n'))
			{
				position++;
			}
			while (position < end &&
			data[position] != ' ' &&
			data[position] != '\r' &&
			data[position] != '\n')
			{
				token[count] = data[position];
				position++;
				count++;
			}
			// pass out the number of bytes associated with the value
			length = count;
			// Returns the position just after the token, so the next call continues from there; at
			// the end of data the length is 0.
			return position;
		}
		// copy the next token to a byte buffer, convert it to
		// a number and return the position after the token
		private int ReadInteger(
			byte[] data,
			int position,
			int end,
			byte[] token,
			out int value)
		{
			int count = 0;
			while (
				data[position] == ' ' ||
				data[position] == '\r' ||
				data[position] == '\n')
			{
				if (position < end)
				{ position++; }
				else
				{ break; }
			}
			while (
				data[position] != ' ' &&
				data[position] != '\r' &&
				data[position] != '\n' &&
				position < end)
			{
				token[count] = data[position];
				position++;
				count++;
			}
			// convert associated "ascii" value to number
			value = 0;
			// Digits are summed from the last one up, with a factor growing by ten each time. For
			// "123": 3×1 + 2×10 + 1×100 = 123. An empty token gives 0.
			count--;
			int factor = 1;
			for (; count >= 0; count--)
			{
				value += (token[count] - '0') * factor;
				factor *= 10;
			}

			return position;
		}
		// Read the numbers of a delimited array at `position`
		// and save them in an array.
		private double[] ReadNumberArray(byte[] data, int position, int end, char open, char close)
		{
			List<double> values = new List<double>();
			int length = 0;
			double number = 0;
			bool closed = false;


			while ((data[position] == ' ' ||
				data[position] == '\r' ||
				data[position] == '\n') &&
			position < end)
			{
				position++;
			}

			if (position < end)
			{
				// An opening delimiter attached to the first number, as in "[0.001", is stepped
				// over so that the number parses.
				if (data[position] == open)
				{
					position++;
				}

				do
				{
					position = ReadToken(data, position, end, tokenBuffer, out length);
					if (length == 0 || position >= end)
					{
						break;
					}

					// A closing delimiter anywhere in the token ends the array after this value.
					// "0]" yields 0, while a standalone "]" ends the array without adding a value.
					int closeAt = Array.IndexOf(tokenBuffer, (byte)close, 0, length);
					if (closeAt >= 0)
					{
						// there is a closing delimiter, cut it and any word stuck to it (as in
						// "898}readonly") for our value conversion
						length = closeAt;
						if (length == 0)
						{
							break;
						}

						closed = true;
					}

					// A token that fails to parse is added as 0, because TryParse sets the output
					// to 0 on failure.
					double.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
					values.Add(number);
				} while (!closed);
			}

			return values.ToArray();
		}

		private bool TokenEquals(byte[] token, int length, string text)
		{
			// Compares byte by byte against the characters of text, so it matches only ASCII text
			// exactly.
			if (length != text.Length)
			{
				return false;
			}

			for (int i = 0; i < length; i++)
			{
				if (token[i] != text[i])
				{
					return false;
				}
			}

			return true;
		}

		// This function reads the font matrix, the
		// bounding box and the encoding from the clear
		// text part of the `Type1` font file.
		private void ParseHeader(byte[] data, int length)
		{
			// Initialize the required variables.

			int tokenLength = 0;
			int position = 0;

			// Look for the list of optional character name/label
			// pairs to be redefined inside the current subset.
			//
			// Example for that type of character name/label pairs:
			//
			// dup 96 /grave put
			// dup 97 /a put
			// dup 98 /b put
			// dup 99 /c put
			// dup 100 /d put
			// dup 101 /e put

			// Look for the required `FontMatrix`.
			int index = FindPattern(data, 0, length, "/FontMatrix");
			if (index != -1)
			{
				// For "/FontMatrix [0.001 0 0 0.001 0 0]", this yields six values, and M11 becomes
				// 0.001.
				double[] values = ReadNumberArray(data, index + "/FontMatrix".Length, length, '[', ']');

				// Validate for `FontMatrix` length.
				if (values.Length >= 6)
				{
					fontMatrix = new PdfMatrix(
						values[0],
						values[1],
						values[2],
						values[3],
						values[4],
						values[5]);
				}
			}

			// Look for the required `FontBBox`.
			index = FindPattern(data, 0, length, "/FontBBox");
			if (index != -1)
			{
				// Reads the box with braces as delimiters; fewer than four numbers leave
				// namesHeader unchanged.
				double[] values = ReadNumberArray(data, index + "/FontBBox".Length, length, '{', '}');

				// Validate for `FontBBox` length.
				if (values.Length >= 4)
				{
					namesHeader = new BoundingBox(
						values[0],
						values[1],
						values[2],
						values[3]);
				}
			}

			// Parse the required `Encoding` information.
			index = FindPattern(data, 0, length, "/Encoding");
			if (index != -1)
			{
				position = ReadToken(
						data,
						index + "/Encoding".Length,
						length,
						tokenBuffer,
						out tokenLength);

				bool isDup = false;
				int state = -1;
				bool parsed = false;
				int code = 0;

				// Look for the required `StandardEncoding` keyword.
				isStandardEncoding = TokenEquals(tokenBuffer, tokenLength, "StandardEncoding");

				// Parse the array of character name/label pairs
				// if `StandardEncoding` keyword could NOT be found.
				if (!isStandardEncoding)
				{
					string name;

					// Check if the font encoding has characters to be redefined.
					int count = 0;
					// If the count does not parse, count is 0, and the loop below never runs.
					int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out count);

					if (count > 0)
					{
						while (true)
						{
							position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
							if (tokenLength == 0 || position >= length)
							{
								break;
							}

							// Each entry is read as a small state machine: dup sets state 1, the
							// code sets state 2, and the name completes the entry. For example,
							// "dup 65 /A put" writes A to slot 65.
							isDup = TokenEquals(tokenBuffer, tokenLength, "dup");
							if (isDup)
							{
								state = 1;
							}
							else if (state == 1)
							{
								parsed = int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out code);
								if (parsed)
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								name = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
								if (code >= 0 &&
									code < encodingNames.Length &&
									code < glyphNames.Length &&
									name.Length > 0)
								{
									// Drops the leading slash of the name literal; codes outside 0
									// to 255 are ignored.
									encodingNames[code] = name.Substring(1);
									glyphNames[code] = name.Substring(1);
								}
								state = -1;
							}
							// there is usually a def at the end of the list, but if we've reach the
							// number of values, stop
							else if (TokenEquals(tokenBuffer, tokenLength, count.ToString()))
							{
								break;
							}
						}
					}
				}
			}
		}

		// This function reads the number of leading bytes
		// to skip when decrypting char strings.
		private void ReadSkipLength(byte[] data, int length)
		{
			int index = FindPattern(data, 0, length, "lenIV");
			if (index == -1)
			{
				return;
			}

			// Steps past "lenIV" and one more byte; ReadToken skips any further whitespace.
			index += 6;
			// Read the variables.
			int tokenLength = 0;
			int position = ReadToken(data, index, length, tokenBuffer, out tokenLength);
			if (tokenLength > 0)
			{
				// A value that fails to parse sets skipLength to 0, since TryParse writes 0 on
				// failure.
				int.TryParse(Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out skipLength);
			}
		}

		// This function reads the array of local
		// subroutines of the `Type1` font file.
		private void ReadSubroutines(byte[] data, int length)
		{
			// Look for the array of local subroutines.
			int index = FindPattern(data, 0, length, "/Subrs");
			if (index == -1)
			{
				return;
			}

			// Steps past the six characters of "/Subrs" to the entry count.
			index += 6;

			// Read the variables.
			int count = 0;
			index = ReadInteger(
						data,
						index,
						length,
						tokenBuffer,
						out count);

			int tokenLength = 0;
			bool isDup = false;
			do
			{
				// Skips tokens between the count and the first dup, for example a word that
				// creates the array.
				index = ReadToken(data, index, length, tokenBuffer, out tokenLength);

				if (tokenLength == 0 || index >= length)
				{
					break;
				}

				isDup = TokenEquals(tokenBuffer, tokenLength, "dup");
			} while (!isDup);

			if (isDup)
			{
				// Moves back over the three letters of dup so that ReadSubroutine reads it again
				// as the start of the first entry.
				index -= 3;

				for (int n = 0; n < count; n++)
				{
					// Reads exactly count entries; an entry that fails its checks leaves the
					// position where the following entries also stop.
					ReadSubroutine(data, length, ref index);
				}
			}
		}

		private void ReadSubroutine(byte[] data, int length, ref int position)
		{
			int tokenLength = 0;
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			if (tokenLength == 0 || position >= length)
			{
				return;
			}

			// Each subroutine entry starts with the relevant token.
			bool isDup = TokenEquals(tokenBuffer, tokenLength, "dup");
			if (!isDup)
			{
				return;
			}

			// Read the variables.

			int code = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out code);
			if (code >= 0)
			{
				int size = 0;
				position = ReadInteger(data, position, length, tokenBuffer, out size);
				if (size > 0)
				{
					// Consumes the marker token before the binary data; the +1 then skips the
					// single space separating it from the first binary byte.
					position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
					position = position + 1;
					// A size longer than the remaining data moves the position to the end, so
					// every later call returns at once.
					if (size > length - position)
					{
						position = length;
						return;
					}

					// Each subroutine is decrypted separately with key 4330, dropping skipLength
					// leading bytes.
					byte[] subroutine = Decrypt(data, position, size, 4330, skipLength);
					subroutines[code] = subroutine;
					position = position + size;

					// Move the position over the rest of the line.
					while (position < length && data[position] != 0xa && data[position] != 0xd)
					{
						position++;
					}
				}
			}
		}

		// This function reads the char strings
		// of the `Type1` font file.
		private void ReadCharStrings(byte[] data, int length)
		{
			int index = FindPattern(data, 0, length, "/CharStrings");
			if (index == -1)
			{
				return;
			}

			// Steps past the twelve characters of "/CharStrings" to the entry count.
			index += 12;
			// Read the variables.
			int count = 0;
			index = ReadInteger(data, index, length, tokenBuffer, out count);

			// Move the position to the first glyph name.
			while (data[index] != '/' && index < length)
			{
				index++;
			}

			for (int n = 0; n < count; n++)
			{
				ReadCharString(data, length, ref index);
			}
		}

		private void ReadCharString(byte[] data, int length, ref int position)
		{
			int tokenLength = 0;

			if (position >= data.Length)
			{
				return;
			}

			// An entry that does not start with '/' is not consumed, so all remaining iterations
			// in ReadCharStrings return at once.
			if (data[position] != '/')
			{
				return;
			}

			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			string name = Encoding.UTF8.GetString(tokenBuffer, 0, tokenLength);
			// skip the "/"
			name = name.Substring(1);

			// convert the accompanying definition length (ascii string) into an int
			int size = 0;
			position = ReadInteger(data, position, length, tokenBuffer, out size);

			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			// Steps over the single space after the marker token to the first binary byte.
			position++;
			// A negative or overlong size moves the position to the end, stopping all later
			// entries.
			if (size < 0 || size > length - position)
			{
				position = length;
				return;
			}

			// read the data in to a byte array
			byte[] charString = Decrypt(data, position, size, 4330, skipLength);
			// add the new definition to our collection
			charStrings[name] = charString;

			position = position + size;

			// Move the position over the rest of the definition.
			position = ReadToken(data, position, length, tokenBuffer, out tokenLength);
			while (position < length &&
				(data[position] == ' ' ||
					data[position] == '\r' ||
					data[position] == '\n'))
			{
				position++;
			}
		}
	}
}
