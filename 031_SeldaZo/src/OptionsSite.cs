/*
 * Parses a font program held in a stream: a readable first section up to a marker token, and an
 * encrypted rest that is decrypted and scanned for glyph programs and subroutines. FreeConnection
 * checks the stream's first bytes. RegisterMemory then reads both sections in order, decrypts the
 * second with key 55665, and fills the font matrix, bounding box, glyph name table, lenIV,
 * subroutines and per-glyph data. The lookup methods read from those tables by character code,
 * glyph name or subroutine index. Every token reader writes into the shared streamData buffer, so
 * each token must be used before the next read.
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

namespace SeldaZo
{
	internal class OptionsSite : SolutionOptions
	{
		/// <summary>
		/// Starting key for decrypting each subroutine and glyph program. The whole encrypted
		/// section uses 55665 instead.
		/// </summary>
		const int CharStringKey = 4330;

		// character code and string id of each named entry of the default glyph name table
		static readonly int[,] StandardNameTable =
		{
			{ 32, 31891 }, { 33, 31902 }, { 34, 31915 }, { 35, 31932 }, { 36, 31953 }, { 37, 31966 }, { 38, 31981 }, { 39, 32000 },
			{ 40, 32021 }, { 41, 32040 }, { 42, 32061 }, { 43, 32078 }, { 44, 32087 }, { 45, 32098 }, { 46, 32111 }, { 47, 32124 },
			{ 48, 32135 }, { 49, 32144 }, { 50, 32151 }, { 51, 32158 }, { 52, 32169 }, { 53, 32178 }, { 54, 32187 }, { 55, 32194 },
			{ 56, 32205 }, { 57, 32216 }, { 58, 32225 }, { 59, 32236 }, { 60, 32255 }, { 61, 32264 }, { 62, 32275 }, { 63, 32290 },
			{ 64, 32307 }, { 65, 32312 }, { 66, 32315 }, { 67, 32318 }, { 68, 32321 }, { 69, 32324 }, { 70, 32327 }, { 71, 32330 },
			{ 72, 166 }, { 73, 32333 }, { 74, 32336 }, { 75, 32339 }, { 76, 32342 }, { 77, 32345 }, { 78, 32348 }, { 79, 32351 },
			{ 80, 32354 }, { 81, 32357 }, { 82, 32360 }, { 83, 32363 }, { 84, 32366 }, { 85, 32369 }, { 86, 163 }, { 87, 32372 },
			{ 88, 32375 }, { 89, 32378 }, { 90, 32381 }, { 91, 32384 }, { 92, 32407 }, { 93, 32426 }, { 94, 32451 }, { 95, 32474 },
			{ 96, 32495 }, { 97, 32514 }, { 98, 32517 }, { 99, 32520 }, { 100, 30634 }, { 101, 32523 }, { 102, 32526 }, { 103, 31032 },
			{ 104, 32529 }, { 105, 32532 }, { 106, 32535 }, { 107, 32538 }, { 108, 32541 }, { 109, 32544 }, { 110, 32547 }, { 111, 32550 },
			{ 112, 32553 }, { 113, 32556 }, { 114, 32559 }, { 115, 32562 }, { 116, 32565 }, { 117, 32568 }, { 118, 32571 }, { 119, 32574 },
			{ 120, 32577 }, { 121, 32580 }, { 122, 32583 }, { 123, 32586 }, { 124, 32605 }, { 125, 32612 }, { 126, 32633 },
			{ 161, 32654 }, { 162, 32675 }, { 163, 32684 }, { 164, 32701 }, { 165, 32718 }, { 166, 32725 }, { 167, 32738 }, { 168, 45853 },
			{ 169, 32770 }, { 170, 32793 }, { 171, 32818 }, { 172, 32845 }, { 173, 32872 }, { 174, 32901 }, { 175, 32906 },
			{ 177, 32911 }, { 178, 32924 }, { 179, 32937 }, { 180, 32956 }, { 182, 32985 }, { 183, 33004 }, { 184, 33017 }, { 185, 33046 },
			{ 186, 33071 }, { 187, 33098 }, { 188, 33127 }, { 189, 33144 }, { 191, 33167 }, { 193, 33192 }, { 194, 33203 }, { 195, 33214 },
			{ 196, 33235 }, { 197, 33246 }, { 198, 33259 }, { 199, 33270 }, { 200, 33289 }, { 202, 33306 }, { 203, 33315 }, { 205, 33330 },
			{ 206, 33355 }, { 207, 33368 }, { 208, 33379 }, { 225, 33392 }, { 227, 33397 }, { 232, 33420 }, { 233, 33433 }, { 234, 33446 },
			{ 235, 33451 }, { 241, 33476 }, { 245, 33481 }, { 248, 33498 }, { 249, 33511 }, { 250, 33524 }, { 251, 33529 }
		};

		/// <summary>
		/// Set while parsing the readable section when the token after the encoding marker equals
		/// the predefined-encoding string. When set, the standard names are kept unchanged.
		/// </summary>
		bool isPredefinedEncoding;

		/// <summary>
		/// Replaced only when the readable section yields at least six numbers for it. Its M11 then
		/// sets currentPropStore in RegisterMemory.
		/// </summary>
		PdfMatrix fontMatrix;

		/// <summary>
		/// Shared 1024-byte scratch buffer for tokens. Tokens longer than this are cut to 1024
		/// bytes but are still skipped in full.
		/// </summary>
		byte[] streamData;

		/// <summary>
		/// Glyph name for each of the 256 character codes, exposed through ConnectSymbol. Encoding
		/// entries overwrite slots here and in parentGlyphNames together.
		/// </summary>
		string[] names;

		/// <summary>
		/// Separate copy of the same name table, used by AddStream for its lookups.
		/// </summary>
		string[] parentGlyphNames;

		/// <summary>
		/// Number of leading decrypted bytes dropped from every subroutine and glyph program. The
		/// default is 4, and ParseLenIV may replace it. A negative value makes CopyBytes copy the
		/// bytes without decrypting them.
		/// </summary>
		int lenIV;

		/// <summary>
		/// Byte shift table for SearchByteArray, rebuilt on every search.
		/// </summary>
		int[] skipDistance;

		/// <summary>
		/// Decrypted subroutines keyed by their index. A repeated index overwrites the earlier
		/// entry.
		/// </summary>
		Dictionary<int, byte[]> indexedGlyphData;

		/// <summary>
		/// Decrypted glyph programs keyed by glyph name without the leading slash. A repeated name
		/// overwrites the earlier entry.
		/// </summary>
		Dictionary<string, byte[]> glyphData;

		OtfEncodingRecordTable[] encodingRecordTables;

		internal OptionsSite() : base()
		{
			fontMatrix = new PdfMatrix();
			streamData = new byte[1024];
			skipDistance = new int[256];
			lenIV = 4;
			indexedGlyphData = new Dictionary<int, byte[]>();
			glyphData = new Dictionary<string, byte[]>();
			versionAvailable = FunctionLoader.dataInitialized;
			// Both name tables are built by separate calls, so each is its own array.
			InitializeNames();
			InitializeParentGlyphNames();
		}

		/// <summary>
		/// Gets whether the font program refers to a predefined encoding
		/// </summary>
		internal bool SelectFunction
		{
			get { return isPredefinedEncoding; }
		}

		#region SolutionOptions Members

		/// <summary>
		/// glyph name array with indecies corresponding to character code
		/// </summary>
		internal override string[] ConnectSymbol
		{
			get { return names; }
		}

		/// <summary>
		/// Filled only by RegisterMemory, so it stays null until that has run.
		/// </summary>
		internal override OtfEncodingRecordTable[] ReducePath
		{
			get { return encodingRecordTables; }
		}

		#endregion

		/// <summary>
		/// verify embeded stream is Type1 stream
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		internal static bool FreeConnection(Stream data)
		{
			// Reads at most 24 bytes and advances the stream by that amount. A short read leaves
			// the rest of the array as zeros.
			byte[] checkData = new byte[24];
			data.Read(checkData, 0, checkData.Length);
			var verification = Encoding.UTF8.GetString(checkData, 0, checkData.Length);

			// True when the first marker string appears, or else when the second one does.
			return verification.IndexOf(DockingPaneService.DeleteMenu(45803)) == -1 ? verification.IndexOf(DockingPaneService.DeleteMenu(45824)) != -1 : true;
		}

		static string[] CreateStandardNames()
		{
			// Every one of the 256 codes first gets the default name. Only the codes listed in
			// StandardNameTable are then given their own names.
			var result = new string[256];
			for (var i = 0; i < result.Length; i++)
			{
				result[i] = DockingPaneService.DeleteMenu(31876);
			}

			for (var i = 0; i < StandardNameTable.GetLength(0); i++)
			{
				result[StandardNameTable[i, 0]] = DockingPaneService.DeleteMenu(StandardNameTable[i, 1]);
			}

			return result;
		}

		void InitializeNames()
		{
			names = CreateStandardNames();
		}

		void InitializeParentGlyphNames()
		{
			parentGlyphNames = CreateStandardNames();
		}

		internal override int ExtractWindow(int charCode)
		{
			// Character codes map to themselves.
			return charCode;
		}

		protected override GlyphDefinition AttachMethod(int index, double glyphWidth, ExtensibleGraphicPath glyphPath)
		{
			// glyphPath is handed on with the index to ResourceLayout, which receives this
			// instance so it can reach the glyph tables.
			var glyphLayout = new ResourceLayout(this);

			return glyphLayout.DeployCommand(index, glyphPath);
		}

		internal override int UpdateAddin(string glyphName)
		{
			int charCode = 0;

			// Returns the first code whose name matches. A missing name also yields 0, the same
			// result as a match at code 0.
			for (int i = 0; i < optionsCount.Length; i++)
			{
				if (optionsCount[i] == glyphName)
				{
					charCode = i;
					break;
				}
			}

			return charCode;
		}

		internal byte[] ReplaceQueue(int index)
		{
			byte[] result = null;
			// Codes of 256 or more return null. A name with no parsed glyph program also returns
			// null.
			if (index < 256)
			{
				var glyphName = optionsCount[index];
				if (glyphName != null)
				{
					var cached = glyphData.TryGetValue(glyphName, out result);
				}
			}

			return result;
		}

		internal byte[] AddStream(int index)
		{
			byte[] result = null;
			if (index < 256)
			{
				// Same lookup as ReplaceQueue, but the name comes from parentGlyphNames instead of
				// optionsCount.
				var glyphName = parentGlyphNames[index];
				if (glyphName != null)
				{
					var cached = glyphData.TryGetValue(glyphName, out result);
				}
			}

			return result;
		}

		internal byte[] JoinNode(int index)
		{
			byte[] result = null;
			// Returns null when no subroutine was stored under this index.
			var cached = indexedGlyphData.TryGetValue(index, out result);

			return result;
		}

		/// <summary>
		/// reads the font program of the embedded stream
		/// </summary>
		/// <param name="data"></param>
		internal void RegisterMemory(Stream data)
		{
			byte[] streamDataBytes = new byte[0x4000];
			// The stream is left just after the marker's final byte, so the next read starts at
			// the encrypted section.
			int lastReadDataByteIndex = ReadLengthOneToToken(data, streamDataBytes);

			byte[] encryptedData = new byte[0x3e800];
			// The remaining bytes are read whole, up to 0x3e800 bytes.
			int encryptedDataBytesCount = ReadLengthTwoBeforeToken(data, encryptedData);
			int skip = 0;
			// A six-byte header that starts with 0x80 followed by 0x01 or 0x02 is skipped before
			// decrypting.
			if (encryptedData[0] == 0x80)
			{
				switch (encryptedData[1])
				{
					case 0x01:
					case 0x02:
						skip = 6;
						break;

					default:
						break;
				}
			}

			// Example: 1000 bytes read with a header present gives decryptedCount 1000. Dropping
			// the first 4 decrypted bytes then leaves 996 bytes to parse.
			int decryptedCount = Math.Min(encryptedDataBytesCount, encryptedData.Length - skip);
			encryptedData = CopyBytes(encryptedData, skip, decryptedCount, 55665, 4);
			encryptedDataBytesCount = decryptedCount - 4;

			// The readable section must be parsed first. The encoding it reads fills the name
			// tables, while the later steps use lenIV, which ParseLenIV sets before the
			// subroutines and glyphs are decrypted.
			ParseLengthOneSection(streamDataBytes, lastReadDataByteIndex);
			ParseLenIV(encryptedData, encryptedDataBytesCount);
			ParseSubroutines(encryptedData, encryptedDataBytesCount);
			ParseCharStrings(encryptedData, encryptedDataBytesCount);

			BuildTextFile = glyphData.Count;

			if (fontMatrix == null)
			{
				currentPropStore = 1000;
			}
			else
			{
				// Units per em come from the matrix. Example: M11 = 0.001 gives 1/0.001 + 0.5 =
				// 1000.5, which truncates to 1000.
				currentPropStore = (ushort)(1.0 / fontMatrix.M11 + 0.5);
			}

			// A single encoding record, platform 3 and encoding 1, is published with WinAnsi
			// encoding and also stored in dataHandle.
			encodingRecordTables = new OtfEncodingRecordTable[1];
			var encodingRecordTable = new OtfEncodingRecordTable();
			encodingRecordTable.PlatformID = 3;
			encodingRecordTable.EncodingID = 1;
			encodingRecordTable.Encoding = PdfFontEncoding.WinAnsiEncoding;

			encodingRecordTables[0] = encodingRecordTable;
			dataHandle = encodingRecordTable;
		}

		/// <summary>
		/// read the clear text part up to the start of the encrypted part
		/// </summary>
		/// <param name="data"></param>
		/// <param name="dataBytes"></param>
		/// <returns></returns>
		int ReadLengthOneToToken(Stream data, byte[] dataBytes)
		{
			int currentIndex = 0;
			while (currentIndex < dataBytes.Length)
			{
				int value = data.ReadByte();
				if (value == -1)
				{
					break;
				}

				dataBytes[currentIndex] = (byte)value;
				// Each 'c' byte triggers a backward comparison of the bytes ending here against
				// marker characters 4 down to 0.
				if (dataBytes[currentIndex] == 'c')
				{
					string marker = DockingPaneService.DeleteMenu(45872);
					int j = 4;
					int i = currentIndex;
					bool isMarker = true;
					for (; i >= 0 && j >= 0; i--, j--)
					{
						if (dataBytes[i] != marker[j])
						{
							isMarker = false;
							break;
						}
					}

					if (j > 0)
					{
						isMarker = false;
					}

					// On a match, the loop breaks before currentIndex++. The returned count
					// therefore excludes the final marker byte, though the stream has already
					// consumed it.
					if (isMarker)
					{
						break;
					}
				}

				currentIndex++;
			}

			return currentIndex;
		}

		/// <summary>
		/// read the rest of the stream, starting at the first non whitespace byte
		/// </summary>
		/// <param name="data"></param>
		/// <param name="resultBytes"></param>
		/// <returns></returns>
		int ReadLengthTwoBeforeToken(Stream data, byte[] resultBytes)
		{
			int oneByte = data.ReadByte();
			// Only space, CR and LF are skipped. The Position step below needs a seekable stream
			// with a known Length.
			while (oneByte == 32 || oneByte == 10 || oneByte == 13)
			{
				oneByte = data.ReadByte();
			}

			// Steps back so that the first non-whitespace byte, already consumed by ReadByte, is
			// included in the read.
			data.Position = data.Position - 1;

			int count = (int)(data.Length - data.Position);

			int lengthBytesRead = data.Read(resultBytes, 0, Math.Min(count, resultBytes.Length));

			return lengthBytesRead;
		}

		/// <summary>
		/// remove encryption from section
		/// </summary>
		/// <param name="src"></param>
		/// <param name="srcOffset"></param>
		/// <param name="srcCount"></param>
		/// <param name="key"></param>
		/// <param name="leadingDataLength"></param>
		/// <returns></returns>
		byte[] CopyBytes(byte[] src, int srcOffset, int srcCount, int key, int leadingDataLength)
		{
			byte[] dst = null;
			if (leadingDataLength >= 0)
			{
				dst = new byte[srcCount - leadingDataLength];
				int C1 = 52845;
				int C2 = 22719;
				long r = key;
				for (int i = srcOffset; i < srcOffset + srcCount; i++)
				{
					// The first leadingDataLength decrypted bytes still advance the key but are
					// not stored. The result is therefore srcCount minus leadingDataLength bytes
					// long.
					if (i - srcOffset >= leadingDataLength)
					{
						dst[i - srcOffset - leadingDataLength] = (byte)(src[i] ^ (r >> 8));
					}

					r = (((src[i] + r) * C1) + C2);
				}
			}
			else
			{
				dst = new byte[srcCount];
				Buffer.BlockCopy(src, srcOffset, dst, 0, srcCount);
			}

			return dst;
		}

		int SearchByteArray(byte[] bytes, int start, int end, string stringToSearch)
		{
			int firstSearchIndex;

			// Every byte value shifts by the full pattern length unless the pattern contains it.
			// For a byte in the pattern, the shift is its distance from the pattern's last
			// character, using the rightmost occurrence.
			for (int i = 0; i < 256; i++)
			{
				skipDistance[i] = stringToSearch.Length;
			}

			for (int i = 1; i <= stringToSearch.Length; i++)
			{
				skipDistance[(int)stringToSearch[i - 1]] = stringToSearch.Length - i;
			}

			int search_pos = stringToSearch.Length;
			int bytes_length = bytes.Length;

			firstSearchIndex = search_pos;
			int k = firstSearchIndex;
			do
			{
				// Compares from the pattern's end backward. When k reaches 0, firstSearchIndex
				// points at the first byte of the match, and that is what callers receive.
				if (bytes[firstSearchIndex - 1] == stringToSearch[k - 1])
				{
					firstSearchIndex--;
					k--;
				}
				else
				{
					// On a mismatch, the window shifts by the larger of the matched length plus
					// one and the table shift. Example: a 4-character pattern, a mismatch on the
					// first compare, and a byte absent from the pattern gives max(1, 4) = 4.
					if (((search_pos - k) + 1) > skipDistance[bytes[firstSearchIndex - 1]])
					{
						firstSearchIndex += (search_pos - k) + 1;
					}
					else
					{
						firstSearchIndex += skipDistance[bytes[firstSearchIndex - 1]];
					}

					k = search_pos;
				}
			}
			while ((k >= 1) && (firstSearchIndex <= bytes_length));

			if (firstSearchIndex >= bytes_length)
			{
				// Not Found.
				return -1;
			}

			// Found.
			return firstSearchIndex;
		}

		int ReadTokenAndValue(byte[] bytes, int offset, int end, byte[] buffer, out int value)
		{
			int length = 0;

			// remove whitespace
			for (; offset < end && (bytes[offset] == 32 || bytes[offset] == 13 || bytes[offset] == 10); offset++)
			{
			}

			// parse token
			for (; offset < end && bytes[offset] != 32 && bytes[offset] != 13 && bytes[offset] != 10; offset++)
			{
				// Digits beyond the buffer size are dropped, but the offset still moves past them.
				if (length < buffer.Length)
				{
					buffer[length] = bytes[offset];
					length++;
				}
			}

			// convert to int
			value = 0;
			// Builds the value from the last digit back. Example: "123" gives 3*1 + 2*10 + 1*100 =
			// 123. An empty token gives 0, and any non-digit byte adds its own offset from '0'.
			length--;
			int fact = 1;
			for (; length >= 0; length--)
			{
				value = value + ((buffer[length] - 48) * fact);
				fact *= 10;
			}

			return offset;
		}

		double[] ReadPreciseNumbers(byte[] bytes, int offset, int end, char section, char bulkheadToken)
		{
			var array = new List<double>();
			int length = 0;
			double value = 0;
			bool isBulkheadTerminated = false;

			for (; offset < end && (bytes[offset] == 32 || bytes[offset] == 13 || bytes[offset] == 10); offset++)
			{
			}

			if (offset < end)
			{
				// The opening bracket is skipped whether it stands alone or is attached to the
				// first number.
				if (bytes[offset] == section)
				{
					++offset;
				}

				do
				{
					offset = ReadUntilNextToken(bytes, offset, end, streamData, out length);

					if (length == 0)
					{
						break;
					}

					// A token that ends exactly at the end of the input is not added.
					if (offset >= end)
					{
						break;
					}

					// A number with the closing token attached, such as "0]", is read and ends the
					// list. A closing token standing alone ends the list without adding a value.
					if (streamData[length - 1] == bulkheadToken)
					{
						--length;
						if (length == 0)
						{
							break;
						}

						isBulkheadTerminated = true;
					}

					// A token that fails to parse is added as 0.
					double.TryParse(Encoding.UTF8.GetString(streamData, 0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

					array.Add(value);
				}
				while (!isBulkheadTerminated);
			}

			return array.ToArray();
		}

		bool VerifyBytesAndIsEqualTo(byte[] bytes, int length, string stringToVerify)
		{
			// Compares byte values with string characters one by one, so a longer or shorter token
			// never matches.
			if (length != stringToVerify.Length)
			{
				return false;
			}

			for (int i = 0; i < length; i++)
			{
				if (bytes[i] != stringToVerify[i])
				{
					return false;
				}
			}

			return true;
		}

		void ParseLengthOneSection(byte[] lengthOneToken, int count)
		{
			int tokenLength = 0;
			int scanIndex = 0;

			int offset = SearchByteArray(lengthOneToken, 0, count, DockingPaneService.DeleteMenu(45883));

			if (offset != -1)
			{
				// Numbers start right after the matched marker. Example: "[0.001 0 0 0.001 0 0]"
				// yields six values, which is enough to set fontMatrix.
				double[] transformToOutline = ReadPreciseNumbers(lengthOneToken, offset + DockingPaneService.DeleteMenu(45883).Length, count, '[', ']');

				if (transformToOutline.Length >= 6)
				{
					fontMatrix = new PdfMatrix(transformToOutline[0], transformToOutline[1], transformToOutline[2], transformToOutline[3], transformToOutline[4], transformToOutline[5]);
				}
			}

			offset = SearchByteArray(lengthOneToken, 0, count, DockingPaneService.DeleteMenu(45906));

			if (offset != -1)
			{
				double[] data = ReadPreciseNumbers(lengthOneToken, offset + DockingPaneService.DeleteMenu(45906).Length, count, '[', ']');

				if (data.Length >= 4)
				{
					parentHandler = new BoundingBox(data[0], data[1], data[2], data[3]);
				}
			}

			offset = SearchByteArray(lengthOneToken, 0, count, DockingPaneService.DeleteMenu(45925));
			if (offset != -1)
			{
				scanIndex = ReadUntilNextToken(lengthOneToken, offset + DockingPaneService.DeleteMenu(45925).Length, count, streamData, out tokenLength);
				int state = -1;
				int charCode = 0;

				// The first token after the encoding marker is either the predefined-encoding
				// string or an entry count. Only a positive count starts the entry scan.
				isPredefinedEncoding = VerifyBytesAndIsEqualTo(streamData, tokenLength, DockingPaneService.DeleteMenu(45944));

				if (!isPredefinedEncoding)
				{
					string glyphName;
					int encodingSize = 0;
					int.TryParse(Encoding.UTF8.GetString(streamData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out encodingSize);

					if (encodingSize > 0)
					{
						while (true)
						{
							scanIndex = ReadUntilNextToken(lengthOneToken, scanIndex, count, streamData, out tokenLength);
							if (tokenLength == 0 || scanIndex >= count)
							{
								break;
							}

							// entries are written as: <keyword> {CharCode} /{GlyphName} put
							if (VerifyBytesAndIsEqualTo(streamData, tokenLength, DockingPaneService.DeleteMenu(45977)))
							{
								// A state machine moves from -1 to 1 on the entry keyword, to 2 on
								// a number, and back to -1 on the name. A non-numeric token in
								// state 1 leaves the state unchanged.
								state = 1;
							}
							else if (state == 1)
							{
								if (int.TryParse(Encoding.UTF8.GetString(streamData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out charCode))
								{
									state = 2;
								}
							}
							else if (state == 2)
							{
								glyphName = Encoding.UTF8.GetString(streamData, 0, tokenLength);
								// Example: tokens <keyword>, "65", "/A" store "A" at code 65 in
								// both tables. Codes outside 0 to 255 are read but dropped.
								if (charCode >= 0 && charCode < names.Length && charCode < parentGlyphNames.Length)
								{
									names[charCode] = glyphName.Substring(1);
									parentGlyphNames[charCode] = glyphName.Substring(1);
								}

								state = -1;
							}
							else if (VerifyBytesAndIsEqualTo(streamData, tokenLength, DockingPaneService.DeleteMenu(45984)))
							{
								break;
							}
						}
					}
				}
			}
		}

		void ParseLenIV(byte[] lengthTwoToken, int count)
		{
			int offset = SearchByteArray(lengthTwoToken, 0, count, DockingPaneService.DeleteMenu(46001));
			if (offset == -1)
			{
				return;
			}

			// Moves six bytes past the start of the match before reading the number.
			offset += 6;
			int tokenLength = 0;
			offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
			if (tokenLength > 0)
			{
				int.TryParse(Encoding.UTF8.GetString(streamData, 0, tokenLength), NumberStyles.Float, CultureInfo.InvariantCulture, out lenIV);
			}
		}

		void ParseSubroutines(byte[] lengthTwoToken, int count)
		{
			int offset = SearchByteArray(lengthTwoToken, 0, count, DockingPaneService.DeleteMenu(46014));
			if (offset == -1)
			{
				return;
			}

			// Moves six bytes past the start of the match. The next token is read as the
			// subroutine count.
			offset += 6;
			int subrsCount = 0;
			offset = ReadTokenAndValue(lengthTwoToken, offset, count, streamData, out subrsCount);

			int tokenLength = 0;
			bool isEntryFound = false;
			do
			{
				offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
				if (tokenLength == 0 || offset >= count)
				{
					break;
				}

				isEntryFound = VerifyBytesAndIsEqualTo(streamData, tokenLength, DockingPaneService.DeleteMenu(45977));
			}
			while (!isEntryFound);

			if (isEntryFound)
			{
				// step back to the start of the first entry
				offset -= 3;
				for (int i = 0; i < subrsCount && offset < count; i++)
				{
					ReadSubroutine(lengthTwoToken, count, ref offset);
				}
			}
		}

		void ReadSubroutine(byte[] lengthTwoToken, int count, ref int offset)
		{
			int tokenLength = 0;
			offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
			if (tokenLength == 0 || offset >= count)
			{
				return;
			}

			// An entry that does not start with the keyword stops reading at this offset. The
			// outer loop then keeps calling until the count is used up.
			if (!VerifyBytesAndIsEqualTo(streamData, tokenLength, DockingPaneService.DeleteMenu(45977)))
			{
				return;
			}

			int subrIndex = 0;
			offset = ReadTokenAndValue(lengthTwoToken, offset, count, streamData, out subrIndex);
			if (subrIndex >= 0)
			{
				int subrLength = 0;
				offset = ReadTokenAndValue(lengthTwoToken, offset, count, streamData, out subrLength);
				if (subrLength > 0)
				{
					// skip the token that introduces the binary data and the single space after it
					offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
					offset = offset + 1;
					// A length shorter than the dropped prefix, or longer than the bytes that
					// remain, sets the offset to count. That ends the outer loop.
					if (subrLength < Math.Max(lenIV, 0) || subrLength > count - offset)
					{
						offset = count;
						return;
					}

					// Example: with lenIV 4, a 20-byte entry is stored as 16 decrypted bytes.
					byte[] subroutine = CopyBytes(lengthTwoToken, offset, subrLength, CharStringKey, lenIV);
					indexedGlyphData[subrIndex] = subroutine;
					offset = offset + subrLength;
					// Skips the rest of the entry line so the next read starts on a new line.
					while (offset < count && lengthTwoToken[offset] != 10 && lengthTwoToken[offset] != 13)
					{
						offset = offset + 1;
					}
				}
			}
		}

		void ParseCharStrings(byte[] lengthTwoToken, int count)
		{
			int offset = SearchByteArray(lengthTwoToken, 0, count, DockingPaneService.DeleteMenu(46027));
			if (offset == -1)
			{
				return;
			}

			// Moves twelve bytes past the start of the match. The next token is read as the glyph
			// count.
			offset += 12;
			int charStringsCount = 0;
			offset = ReadTokenAndValue(lengthTwoToken, offset, count, streamData, out charStringsCount);

			// Advances to the first '/' (byte 47), where the first glyph entry begins.
			for (; offset < count && lengthTwoToken[offset] != 47; offset++)
			{
			}

			for (int i = 0; i < charStringsCount && offset < count; i++)
			{
				ReadCharString(lengthTwoToken, count, ref offset);
			}
		}

		void ReadCharString(byte[] lengthTwoToken, int count, ref int offset)
		{
			// An entry that does not start with '/' leaves the offset unchanged, so each remaining
			// loop pass returns at once.
			if (offset >= lengthTwoToken.Length || lengthTwoToken[offset] != 47)
			{
				return;
			}

			int tokenLength = 0;
			offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
			string glyphName = Encoding.UTF8.GetString(streamData, 0, tokenLength);
			glyphName = glyphName.Substring(1);

			int glyphDataLength = 0;
			offset = ReadTokenAndValue(lengthTwoToken, offset, count, streamData, out glyphDataLength);

			// skip the token that introduces the binary data and the single space after it
			offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
			offset = offset + 1;
			// Uses the same bounds rule as subroutines. A failed check sets the offset to count
			// and stops all further glyphs.
			if (glyphDataLength < Math.Max(lenIV, 0) || glyphDataLength > count - offset)
			{
				offset = count;
				return;
			}

			byte[] glyphDescription = CopyBytes(lengthTwoToken, offset, glyphDataLength, CharStringKey, lenIV);
			glyphData[glyphName] = glyphDescription;
			offset = offset + glyphDataLength;

			// skip the token that ends the entry
			offset = ReadUntilNextToken(lengthTwoToken, offset, count, streamData, out tokenLength);
			// Skips trailing whitespace so the next entry starts on its '/'.
			while (offset < count && (lengthTwoToken[offset] == 32 || lengthTwoToken[offset] == 13 || lengthTwoToken[offset] == 10))
			{
				offset = offset + 1;
			}
		}

		/// <summary>
		/// reads the next whitespace separated token into the buffer.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="offset"></param>
		/// <param name="end"></param>
		/// <param name="buffer"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		int ReadUntilNextToken(byte[] bytes, int offset, int end, byte[] buffer, out int length)
		{
			// skip leading whitespace
			for (int lookAhead = offset; lookAhead < end; lookAhead++)
			{
				// Only space, CR and LF count as separators. Tabs and other bytes become part of a
				// token.
				if (bytes[lookAhead] == 32 || bytes[lookAhead] == 13 || bytes[lookAhead] == 10)
				{
					++offset;
				}
				else
				{
					break;
				}
			}

			// get token characters
			length = 0;

			for (int lookAhead = offset; lookAhead < end; lookAhead++)
			{
				if (bytes[lookAhead] == 32 || bytes[lookAhead] == 13 || bytes[lookAhead] == 10)
				{
					break;
				}
				else
				{
					if (length < buffer.Length)
					{
						// Bytes beyond the buffer are not stored, so the returned length is at
						// most buffer.Length, while the offset still moves past them.
						buffer[length] = bytes[lookAhead];
						length++;
					}

					offset++;
				}
			}

			return offset;
		}
	}
}
