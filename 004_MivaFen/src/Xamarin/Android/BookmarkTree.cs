/*
 * Decodes prefix-coded integers from a byte array. A cursor created by AttachStream supplies bits
 * to the reader methods, and each of them refreshes its two 32-bit words from the array as it
 * advances. A table of (prefix length, range bit count, range low) lines is either built in as a
 * static array or parsed from segment data by SortEmulator. SearchPlugin expands such a table into
 * a direct lookup array, and CleanPane then uses that array to decode one value at a time.
 * UncheckSolution is a separate bit reader that works straight on a byte array and a bit position.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class BookmarkTree
	{
		/// <summary>
		/// Width cap for the lookup array: a line whose prefix plus range bits exceed 16 is not
		/// expanded per range value. Its entry keeps the range bits to be read afterwards in
		/// CleanPane.
		/// </summary>
		private const int uriList = 16;

		public BookmarkTree()
		{
		}

		/// <summary>
		/// Each line is (prefix length, range bit count, range low), as SearchPlugin reads
		/// firstWindow, currentSession and valuesMap. A line with prefix length 0 never receives a
		/// code, because codeLengthCount[0] is reset before codes are assigned.
		/// </summary>
		internal static ConnectionQueue[] firstWindow = new ConnectionQueue[] {
			new ConnectionQueue(1, 4, 0),
			new ConnectionQueue(2, 8, 16),
			new ConnectionQueue(3, 16, 272),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(3, 32, 65808),
		};

		/// <summary>
		/// The arguments follow the fields that SortEmulator fills: an out-of-band flag, the line
		/// count and the lines. With the flag set, SearchPlugin marks the last line with flag 1 and
		/// the third-to-last line as the lower range.
		/// </summary>
		internal static OutlineOptions currentSession = new OutlineOptions(false, firstWindow.Length, firstWindow);

		internal static ConnectionQueue[] valuesMap = new ConnectionQueue[] {
			new ConnectionQueue(1, 0, 0),
			new ConnectionQueue(2, 0, 1),
			new ConnectionQueue(3, 0, 2),
			new ConnectionQueue(4, 3, 3),
			new ConnectionQueue(5, 6, 11),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(6, 32, 75),
			new ConnectionQueue(6, 0, 0),
		};

		/// <summary>
		/// The flag is true here, so the final (6, 0, 0) line becomes the out-of-band code and the
		/// (0, 32, -1) line becomes the lower range.
		/// </summary>
		internal static OutlineOptions valuesToken = new OutlineOptions(true, valuesMap.Length, valuesMap);

		internal static ConnectionQueue[] queryInitialized = new ConnectionQueue[] {
			new ConnectionQueue(8, 8, -256),
			new ConnectionQueue(1, 0, 0),
			new ConnectionQueue(2, 0, 1),
			new ConnectionQueue(3, 0, 2),
			new ConnectionQueue(4, 3, 3),
			new ConnectionQueue(5, 6, 11),
			new ConnectionQueue(8, 32, -257),
			new ConnectionQueue(7, 32, 75),
			new ConnectionQueue(6, 0, 0),
		};

		internal static OutlineOptions propStoreHeader = new OutlineOptions(true, queryInitialized.Length, queryInitialized);

		internal static ConnectionQueue[] childWrapper = new ConnectionQueue[] {
			new ConnectionQueue(1, 0, 1),
			new ConnectionQueue(2, 0, 2),
			new ConnectionQueue(3, 0, 3),
			new ConnectionQueue(4, 3, 4),
			new ConnectionQueue(5, 6, 12),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(5, 32, 76),
		};

		internal static OutlineOptions childColor = new OutlineOptions(false, childWrapper.Length, childWrapper);

		internal static ConnectionQueue[] nameEnabled = new ConnectionQueue[] {
			new ConnectionQueue(7, 8, -255),
			new ConnectionQueue(1, 0, 1),
			new ConnectionQueue(2, 0, 2),
			new ConnectionQueue(3, 0, 3),
			new ConnectionQueue(4, 3, 4),
			new ConnectionQueue(5, 6, 12),
			new ConnectionQueue(7, 32, -256),
			new ConnectionQueue(6, 32, 76),
		};

		internal static OutlineOptions managerHeader = new OutlineOptions(false, nameEnabled.Length, nameEnabled);

		/// <summary>
		/// With no out-of-band flag, the second-to-last line (6, 32, -2049) is the lower range,
		/// whose 32 raw bits are subtracted from its low value.
		/// </summary>
		internal static ConnectionQueue[] previousUrl = new ConnectionQueue[] {
			new ConnectionQueue(5, 10, -2048),
			new ConnectionQueue(4, 9, -1024),
			new ConnectionQueue(4, 8, -512),
			new ConnectionQueue(4, 7, -256),
			new ConnectionQueue(5, 6, -128),
			new ConnectionQueue(5, 5, -64),
			new ConnectionQueue(4, 5, -32),
			new ConnectionQueue(2, 7, 0),
			new ConnectionQueue(3, 7, 128),
			new ConnectionQueue(3, 8, 256),
			new ConnectionQueue(4, 9, 512),
			new ConnectionQueue(4, 10, 1024),
			new ConnectionQueue(6, 32, -2049),
			new ConnectionQueue(6, 32, 2048),
		};

		internal static OutlineOptions containerAvailable = new OutlineOptions(false, previousUrl.Length, previousUrl);

		internal static ConnectionQueue[] activeAddress = new ConnectionQueue[] {
			new ConnectionQueue(4, 9, -1024),
			new ConnectionQueue(3, 8, -512),
			new ConnectionQueue(4, 7, -256),
			new ConnectionQueue(5, 6, -128),
			new ConnectionQueue(5, 5, -64),
			new ConnectionQueue(4, 5, -32),
			new ConnectionQueue(4, 5, 0),
			new ConnectionQueue(5, 5, 32),
			new ConnectionQueue(5, 6, 64),
			new ConnectionQueue(4, 7, 128),
			new ConnectionQueue(3, 8, 256),
			new ConnectionQueue(3, 9, 512),
			new ConnectionQueue(3, 10, 1024),
			new ConnectionQueue(5, 32, -1025),
			new ConnectionQueue(5, 32, 2048),
		};

		internal static OutlineOptions colorSet = new OutlineOptions(false, activeAddress.Length, activeAddress);

		/// <summary>
		/// The flag is true, so the closing (2, 0, 0) line is the out-of-band code and the (9, 32,
		/// -16) line, third from the end, counts downward.
		/// </summary>
		internal static ConnectionQueue[] uriDisposed = new ConnectionQueue[] {
			new ConnectionQueue(8, 3, -15),
			new ConnectionQueue(9, 1, -7),
			new ConnectionQueue(8, 1, -5),
			new ConnectionQueue(9, 0, -3),
			new ConnectionQueue(7, 0, -2),
			new ConnectionQueue(4, 0, -1),
			new ConnectionQueue(2, 1, 0),
			new ConnectionQueue(5, 0, 2),
			new ConnectionQueue(6, 0, 3),
			new ConnectionQueue(3, 4, 4),
			new ConnectionQueue(6, 1, 20),
			new ConnectionQueue(4, 4, 22),
			new ConnectionQueue(4, 5, 38),
			new ConnectionQueue(5, 6, 70),
			new ConnectionQueue(5, 7, 134),
			new ConnectionQueue(6, 7, 262),
			new ConnectionQueue(7, 8, 390),
			new ConnectionQueue(6, 10, 646),
			new ConnectionQueue(9, 32, -16),
			new ConnectionQueue(9, 32, 1670),
			new ConnectionQueue(2, 0, 0),
		};

		internal static OutlineOptions lineToken = new OutlineOptions(true, uriDisposed.Length, uriDisposed);

		internal static ConnectionQueue[] rootKeywords = new ConnectionQueue[] {
			new ConnectionQueue(8, 4, -31),
			new ConnectionQueue(9, 2, -15),
			new ConnectionQueue(8, 2, -11),
			new ConnectionQueue(9, 1, -7),
			new ConnectionQueue(7, 1, -5),
			new ConnectionQueue(4, 1, -3),
			new ConnectionQueue(3, 1, -1),
			new ConnectionQueue(3, 1, 1),
			new ConnectionQueue(5, 1, 3),
			new ConnectionQueue(6, 1, 5),
			new ConnectionQueue(3, 5, 7),
			new ConnectionQueue(6, 2, 39),
			new ConnectionQueue(4, 5, 43),
			new ConnectionQueue(4, 6, 75),
			new ConnectionQueue(5, 7, 139),
			new ConnectionQueue(5, 8, 267),
			new ConnectionQueue(6, 8, 523),
			new ConnectionQueue(7, 9, 779),
			new ConnectionQueue(6, 11, 1291),
			new ConnectionQueue(9, 32, -32),
			new ConnectionQueue(9, 32, 3339),
			new ConnectionQueue(2, 0, 0),
		};

		internal static OutlineOptions rootWindow = new OutlineOptions(true, rootKeywords.Length, rootKeywords);

		internal static ConnectionQueue[] lineMap = new ConnectionQueue[] {
			new ConnectionQueue(7, 4, -21),
			new ConnectionQueue(8, 0, -5),
			new ConnectionQueue(7, 0, -4),
			new ConnectionQueue(5, 0, -3),
			new ConnectionQueue(2, 2, -2),
			new ConnectionQueue(5, 0, 2),
			new ConnectionQueue(6, 0, 3),
			new ConnectionQueue(7, 0, 4),
			new ConnectionQueue(8, 0, 5),
			new ConnectionQueue(2, 6, 6),
			new ConnectionQueue(5, 5, 70),
			new ConnectionQueue(6, 5, 102),
			new ConnectionQueue(6, 6, 134),
			new ConnectionQueue(6, 7, 198),
			new ConnectionQueue(6, 8, 326),
			new ConnectionQueue(6, 9, 582),
			new ConnectionQueue(6, 10, 1094),
			new ConnectionQueue(7, 11, 2118),
			new ConnectionQueue(8, 32, -22),
			new ConnectionQueue(8, 32, 4166),
			new ConnectionQueue(2, 0, 0),
		};

		internal static OutlineOptions rootColor = new OutlineOptions(true, lineMap.Length, lineMap);

		internal static ConnectionQueue[] firstLine = new ConnectionQueue[] {
			new ConnectionQueue(1, 0, 1),
			new ConnectionQueue(2, 1, 2),
			new ConnectionQueue(4, 0, 4),
			new ConnectionQueue(4, 1, 5),
			new ConnectionQueue(5, 1, 7),
			new ConnectionQueue(5, 2, 9),
			new ConnectionQueue(6, 2, 13),
			new ConnectionQueue(7, 2, 17),
			new ConnectionQueue(7, 3, 21),
			new ConnectionQueue(7, 4, 29),
			new ConnectionQueue(7, 5, 45),
			new ConnectionQueue(7, 6, 77),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(7, 32, 141),
		};

		internal static OutlineOptions reasonLength = new OutlineOptions(false, firstLine.Length, firstLine);

		internal static ConnectionQueue[] generatorCache = new ConnectionQueue[] {
			new ConnectionQueue(1, 0, 1),
			new ConnectionQueue(2, 0, 2),
			new ConnectionQueue(3, 1, 3),
			new ConnectionQueue(5, 0, 5),
			new ConnectionQueue(5, 1, 6),
			new ConnectionQueue(6, 1, 8),
			new ConnectionQueue(7, 0, 10),
			new ConnectionQueue(7, 1, 11),
			new ConnectionQueue(7, 2, 13),
			new ConnectionQueue(7, 3, 17),
			new ConnectionQueue(7, 4, 25),
			new ConnectionQueue(8, 5, 41),
			new ConnectionQueue(8, 32, 73),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(0, 32, 0),
		};

		internal static OutlineOptions handlerDisposed = new OutlineOptions(false, generatorCache.Length, generatorCache);

		internal static ConnectionQueue[] nameAvailable = new ConnectionQueue[] {
			new ConnectionQueue(1, 0, 1),
			new ConnectionQueue(3, 0, 2),
			new ConnectionQueue(4, 0, 3),
			new ConnectionQueue(5, 0, 4),
			new ConnectionQueue(4, 1, 5),
			new ConnectionQueue(3, 3, 7),
			new ConnectionQueue(6, 1, 15),
			new ConnectionQueue(6, 2, 17),
			new ConnectionQueue(6, 3, 21),
			new ConnectionQueue(6, 4, 29),
			new ConnectionQueue(6, 5, 45),
			new ConnectionQueue(7, 6, 77),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(7, 32, 141),
		};

		internal static OutlineOptions managerSet = new OutlineOptions(false, nameAvailable.Length, nameAvailable);

		internal static ConnectionQueue[] lineLength = new ConnectionQueue[] {
			new ConnectionQueue(3, 0, -2),
			new ConnectionQueue(3, 0, -1),
			new ConnectionQueue(1, 0, 0),
			new ConnectionQueue(3, 0, 1),
			new ConnectionQueue(3, 0, 2),
			new ConnectionQueue(0, 32, -1),
			new ConnectionQueue(0, 32, 3),
		};

		internal static OutlineOptions nextUserData = new OutlineOptions(false, lineLength.Length, lineLength);

		internal static ConnectionQueue[] currentName = new ConnectionQueue[] {
			new ConnectionQueue(7, 4, -24),
			new ConnectionQueue(6, 2, -8),
			new ConnectionQueue(5, 1, -4),
			new ConnectionQueue(4, 0, -2),
			new ConnectionQueue(3, 0, -1),
			new ConnectionQueue(1, 0, 0),
			new ConnectionQueue(3, 0, 1),
			new ConnectionQueue(4, 0, 2),
			new ConnectionQueue(5, 1, 3),
			new ConnectionQueue(6, 2, 5),
			new ConnectionQueue(7, 4, 9),
			new ConnectionQueue(7, 32, -25),
			new ConnectionQueue(7, 32, 25),
		};

		internal static OutlineOptions namesHeader = new OutlineOptions(false, currentName.Length, currentName);

		/// <summary>
		/// Starts a cursor at byte offset currentSession with bit position 0. It preloads the
		/// current window from that offset and the next word from offset + 4, so bit reads can
		/// shift bits across the word boundary.
		/// </summary>
		internal static BitmapType AttachStream(byte[] firstWindow , int currentSession)
		{
			BitmapType bitmapType = new BitmapType();
			bitmapType.valuesToken = currentSession;
			bitmapType.valuesMap = 0;
			bitmapType.firstWindow = (uint)NetworkEditor.OpenDisk(firstWindow, currentSession);
			bitmapType.currentSession = (uint)NetworkEditor.OpenDisk(firstWindow, currentSession + 4);
			bitmapType.queryInitialized = firstWindow;

			return bitmapType;
		}

		/// <summary>
		/// Moves the cursor to the next byte boundary. For example, bit position 13 gives i = 5, so
		/// 3 bits are skipped and the position becomes 16; a position that is already a multiple of
		/// 8 is left as it is.
		/// </summary>
		internal static void ReplaceResource(BitmapType firstWindow)
		{
			int i = firstWindow.valuesMap & 7;
			if(i != 0)
			{
				i = 8 - i;
				firstWindow.valuesMap += i;
				firstWindow.firstWindow = firstWindow.firstWindow << i | firstWindow.currentSession >> (32 - firstWindow.valuesMap);
			}
			// Reaching 32 bits means the whole current word has been used, so the next word is
			// promoted and a new one is read four bytes further on.
			if(firstWindow.valuesMap >= 32)
			{
				byte[] byteStream = firstWindow.queryInitialized;
				firstWindow.firstWindow = firstWindow.currentSession;
				firstWindow.valuesToken += 4;
				firstWindow.currentSession = (uint)NetworkEditor.OpenDisk(byteStream, firstWindow.valuesToken + 4);
				firstWindow.valuesMap -= 32;
				if(firstWindow.valuesMap != 0)
				{
					firstWindow.firstWindow = firstWindow.firstWindow << firstWindow.valuesMap | firstWindow.currentSession >> (32 - firstWindow.valuesMap);
				}
			}
		}

		/// <summary>
		/// Skips currentSession bytes. Whole groups of four advance the word offset, and the
		/// remaining 0 to 3 bytes become bit position; for example, skipping 6 bytes at bit 16 adds
		/// 4 to the offset and 16 bits, which overflows to the next word at bit 0. Both words are
		/// then reloaded from the array.
		/// </summary>
		internal static void FreeMemory(BitmapType firstWindow, int currentSession)
		{
			byte[] byteStream = firstWindow.queryInitialized;
			firstWindow.valuesToken += currentSession & (~3);
			firstWindow.valuesMap += (currentSession & 3) << 3;
			if (firstWindow.valuesMap >= 32)
			{
				firstWindow.valuesToken += 4;
				firstWindow.valuesMap -= 32;
			}
			firstWindow.firstWindow = (uint)NetworkEditor.OpenDisk(byteStream , firstWindow.valuesToken);
			firstWindow.currentSession = (uint)NetworkEditor.OpenDisk(byteStream , firstWindow.valuesToken + 4);
			if (firstWindow.valuesMap > 0)
			{
				firstWindow.firstWindow = firstWindow.firstWindow << firstWindow.valuesMap | firstWindow.currentSession >> (32 - firstWindow.valuesMap);
			}
		}

		/// <summary>
		/// The byte position of the cursor: word offset 8 at bit position 13 gives 9.
		/// </summary>
		internal static int LoadAssembly(BitmapType firstWindow)
		{
			return firstWindow.valuesToken + (firstWindow.valuesMap >> 3);
		}

		/// <summary>
		/// Returns the next currentSession bits as an unsigned number, most significant bit first,
		/// and advances the cursor. For example, with a window of 0xA0000000 and a count of 3, the
		/// result is 5.
		/// </summary>
		internal static int RebuildDatabase(BitmapType firstWindow, int currentSession)
		{
			uint shifted = firstWindow.firstWindow;
			int returnValue = (int)(shifted >> (32 - currentSession));
			firstWindow.valuesMap += currentSession;
			
			if (firstWindow.valuesMap >= 32)
			{
				firstWindow.valuesToken += 4;
				firstWindow.valuesMap -= 32;
				firstWindow.firstWindow = firstWindow.currentSession;
				firstWindow.currentSession = (uint)NetworkEditor.OpenDisk(firstWindow.queryInitialized, firstWindow.valuesToken + 4);
				if (firstWindow.valuesMap != 0)
				{
					firstWindow.firstWindow = firstWindow.firstWindow << firstWindow.valuesMap | firstWindow.currentSession >> (32 - firstWindow.valuesMap);
				}
				else
				{
					firstWindow.firstWindow = firstWindow.firstWindow << firstWindow.valuesMap;
				}
			}
			else	
			{
				// The count stays below 32 in this branch, so the window keeps its unread bits and
				// is refilled at the bottom from the next word.
				firstWindow.firstWindow = shifted << currentSession | firstWindow.currentSession >> (32 - firstWindow.valuesMap);
			}

			return returnValue;
		}

		/// <summary>
		/// Decodes one value by indexing the table with the top peekByte bits of the window. An
		/// entry flagged 4 sends the lookup on to its sub-table. Once a final entry is reached, any
		/// raw range bits it still needs are read, and they are subtracted when the entry is
		/// flagged 2. The cursor is written back only at the end, so the local copies peekWord and
		/// shifted are the live state.
		/// </summary>
		internal static int CleanPane(BitmapType firstWindow, SolutionContext currentSession, ref int valuesMap)
		{
			int peekWord = firstWindow.valuesMap;
			uint shifted = firstWindow.firstWindow;
			FunctionSerializer currentEntry;
			byte flags;
			uint nextInt;
	
			for (;;)
			{
				int peekByte = currentSession.firstWindow;
				currentEntry = currentSession.currentSession[(int)(shifted >> (32 - peekByte))];
				flags = currentEntry.queryInitialized;
				int requiredBits = currentEntry.valuesMap;
				nextInt = firstWindow.currentSession;
				peekWord += requiredBits;
				// When the consumed bits cross a word boundary, the next word becomes the window
				// and requiredBits is reset to the leftover count, so the shift below takes only
				// the bits past the boundary.
				if (peekWord >= 32)
				{
					byte[] byteStream = firstWindow.queryInitialized;
					shifted = nextInt;
					firstWindow.valuesToken += 4;
					nextInt = (uint)NetworkEditor.OpenDisk(byteStream, firstWindow.valuesToken + 4);
					peekWord -= 32;
					firstWindow.currentSession = nextInt;
					requiredBits = peekWord;
				}
				if (requiredBits != 0)
				{
					shifted = shifted << requiredBits | nextInt >> (32 - peekWord);
				}
				if ((flags & 4) == 0)
					break;
				currentSession = currentEntry.currentSession;
			}
			// For entries that SearchPlugin fully expanded, retVal already holds the final value
			// and rawBits is 0.
			int retVal = currentEntry.firstWindow;
			int rawBits = currentEntry.valuesToken;
	
			if (rawBits > 0)
			{
				int extraBits = (int)(shifted >> (32 - rawBits));
	
				if ((flags & 2) != 0)
				{
					retVal -= extraBits;
				}
				else
				{
					retVal += extraBits;
				}
				peekWord += rawBits;
				if (peekWord >= 32)
				{
					byte[] byteStream = firstWindow.queryInitialized;
					shifted = nextInt;
					firstWindow.valuesToken += 4;
					nextInt = (uint)NetworkEditor.OpenDisk(byteStream, firstWindow.valuesToken + 4);
					peekWord -= 32;
					firstWindow.currentSession = nextInt;
					rawBits = peekWord;
				}
				if (rawBits != 0)
				{
					shifted = shifted << rawBits | nextInt >> (32 - peekWord);
				}
			}

			firstWindow.firstWindow = shifted;
			firstWindow.valuesMap = peekWord;
	
			// Passing -1 means the caller does not need the out-of-band result. Any other value
			// receives flag bit 1, which SearchPlugin sets only on the out-of-band line.
			if (valuesMap != -1)
			{
				valuesMap = flags & 1;
			}
	
			return retVal;
		}

		/// <summary>
		/// Builds a lookup array indexed by numStaticBits leading bits. Each line's canonical code
		/// fills every index that starts with it. Lines that fit within uriList bits also bake
		/// their range bits into the index, so most values decode with one lookup.
		/// </summary>
		internal static SolutionContext SearchPlugin(OutlineOptions firstWindow)
		{
			int[] codeLengthCount;
			int maxCodeLength = -1;
			int maxArrayLength = 256;
			List<ConnectionQueue> translations = firstWindow.valuesMap;
			int numTranslations = firstWindow.currentSession;
			int numStaticBits = 0, i, 
				tableSize, currentHuffmanCode;
			SolutionContext huffmanTable;
			FunctionSerializer[] tableEntries;
			int lengthOfCode, codeValue = 0;
			codeLengthCount = new int[maxArrayLength];

			int position;
			// Counts the lines of each prefix length and tracks the longest one. Counters are
			// cleared only up to the new maximum, and that clearing is all the zeroing the loop
			// does.
			for (i = 0; i < firstWindow.currentSession; ++i)
			{
				int codeLength = translations[i].firstWindow;
				if (codeLength > maxCodeLength)
				{
					for (position = maxCodeLength + 1; position < codeLength + 1; position++)
					{
						codeLengthCount[position] = 0;
					}
					maxCodeLength = codeLength;
				}
				codeLengthCount[codeLength]++;

				int effectiveCodeLength = codeLength + 
					translations[i].currentSession;

				// A line that is too wide to expand counts only its prefix bits toward the width
				// of the array.
				if (effectiveCodeLength > uriList)
				{
					effectiveCodeLength = codeLength;
				}

				if (effectiveCodeLength <= uriList && numStaticBits < effectiveCodeLength)
				{
					numStaticBits = effectiveCodeLength;
				}
			}

			// For the table firstWindow, the widths are 1+4, 2+8, 3, 0 and 3, so numStaticBits is
			// 10 and the array has 1024 entries.
			tableSize = 1 << numStaticBits;

			huffmanTable = new SolutionContext();
			huffmanTable.firstWindow = numStaticBits;
			tableEntries = new FunctionSerializer[tableSize];
			huffmanTable.currentSession = tableEntries;
			// Zero-length lines must not shift the first codes of longer lengths, so their count
			// is dropped.
			codeLengthCount[0] = 0;

			for (lengthOfCode = 1; lengthOfCode <= maxCodeLength; ++lengthOfCode)
			{
				int lengthDifference = numStaticBits - lengthOfCode;

				// The expression parses as (codeValue + count[len-1]) << 1, the canonical
				// first-code rule. For firstWindow this gives code 0 for length 1, code 2 for
				// length 2, and code 6 for length 3, followed by code 7 for the next line of
				// length 3.
				codeValue = codeValue + codeLengthCount[lengthOfCode - 1] << 1;
				currentHuffmanCode = codeValue;
				for (position = 0; position < numTranslations; ++position)
				{
					int codeLength = translations[position].firstWindow;
					if (codeLength == lengthOfCode)
					{
						int numExtraBits = translations[position].currentSession;
						// The code fills indexes code << lengthDifference up to (code + 1) <<
						// lengthDifference, exclusive. For example, length-2 code 2 in a 10-bit
						// array covers indexes 512 to 767.
						int base_ = currentHuffmanCode << lengthDifference;
						int end = currentHuffmanCode + 1 << lengthDifference;
						byte flags = 0;

						if (end > tableSize)
						{
							throw new BookmarkFactory(string.Format(ReferenceTable.OpenDisk(519149), end, tableSize));
						}

						if (firstWindow.firstWindow && position == numTranslations - 1)
						{
							flags |= 1;
						}

						// The lower-range line sits just before the upper-range line, and also
						// before the out-of-band line when there is one.
						if (position == numTranslations - (firstWindow.firstWindow ? 3 : 2))
						{
							flags |= 2;
						}

						// Entries for wide lines keep the range low and the count of raw bits,
						// which CleanPane reads after consuming only the prefix.
						if (codeLength + numExtraBits > uriList)
						{
							for (i = base_; i < end; ++i)
							{
								tableEntries[i].firstWindow = translations[position].valuesMap;
								tableEntries[i].valuesMap = (byte)codeLength;
								tableEntries[i].valuesToken = (byte)numExtraBits;
								tableEntries[i].queryInitialized = flags;
							}
						}
						else
						{
							for (i = base_; i < end; ++i)
							{
								// The expression parses as (i >> (lengthDifference -
								// numExtraBits)) & mask, which takes the range bits directly after
								// the code. For line (1, 4, 0) at index 320, the range bits are
								// (320 >> 5) & 15 = 10, so the entry holds value 10 and consumes 5
								// bits.
								int extraBits = i >> lengthDifference - 
									numExtraBits & (1 << numExtraBits) - 1;
								if ((flags & 2) != 0)
								{
									tableEntries[i].firstWindow = translations[position].valuesMap - extraBits;
								}
								else
								{
									tableEntries[i].firstWindow = translations[position].valuesMap + extraBits;
								}
								tableEntries[i].valuesMap = (byte)(codeLength + numExtraBits);
								tableEntries[i].valuesToken = 0;
								tableEntries[i].queryInitialized = flags;
							}
						}
						++currentHuffmanCode;
					}
				}
			}

			return huffmanTable;
		}

		/// <summary>
		/// Reads valuesMap bits most significant first, starting at bit position currentSession,
		/// and advances the position. For example, position 5 and count 6 touch two bytes with
		/// overshift 5: byte 0 is shifted left 3, byte 1 is shifted right 5, and the result is
		/// masked to 6 bits.
		/// </summary>
		internal static uint UncheckSolution(byte[] firstWindow , ref int currentSession, int valuesMap)
		{
			uint returnValue = 0;
			uint byteOffset = (uint)currentSession / 8;
			int bitOffset = (currentSession & 7) + valuesMap;
			int currentShift = (bitOffset + 7) / 8;
			int overshift = currentShift * 8 - bitOffset;
			for (int i = currentShift - 1; i >= 0; i--)
			{
				uint peekShort = firstWindow[byteOffset++];
				int shiftDistance = i * 8 - overshift;
				if (shiftDistance > 0)
				{
					peekShort <<= shiftDistance;
				}
				else if (shiftDistance < 0)
				{
					peekShort >>= -shiftDistance;
				}
				returnValue |= peekShort;
			}

			returnValue = (uint)((uint)returnValue & ~(-1 << valuesMap));
			currentSession += valuesMap;
			return returnValue;
		}

		/// <summary>
		/// Parses a table from the segment data at valuesToken: one flags byte, two 4-byte values
		/// read by NetworkEditor.OpenDisk, and then a bit stream of line fields. The result goes
		/// into currentSession.childWrapper, which is cleared first so that a failure leaves it
		/// null. The method returns -1 when the bits run out at most checks, but it throws at
		/// others.
		/// </summary>
		internal static int SortEmulator(TextFileScope firstWindow, ComponentSettings currentSession, byte[] valuesMap, int valuesToken)
		{
			OutlineOptions header = null;
			System.Collections.Generic.List<ConnectionQueue> translations = null;

			currentSession.childWrapper = null;

			if (currentSession.valuesToken < 10)
			{
				throw new BookmarkFactory(string.Format(ReferenceTable.OpenDisk(519236), currentSession.firstWindow));
			}

			// encoding flag length numLiteralCodes numDistances
			int encodingFlags = (int)(valuesMap[valuesToken]); // 1 byte
			int encoding = encodingFlags & 1;
			int numLiteralCodes = ((encodingFlags >> 1) & 7) + 1; // 3 bits
			int numDistanceCodes = ((encodingFlags >> 4) & 7) + 1; // 3 bits
			int literalTableStart = NetworkEditor.OpenDisk(valuesMap, valuesToken + 1);
			int distanceTableStart = NetworkEditor.OpenDisk(valuesMap, valuesToken + 5);

			// Estimate size of the translation table.
			int numCodes = (int)(((currentSession.valuesToken * 8) - 
				(((encoding == 0 ? 2 : 3) * numLiteralCodes))) / 
				(numLiteralCodes + numDistanceCodes) +
				(encoding != 0 ? 3 : 2));

			// The bit stream is the segment length minus the 9 header bytes.
			byte[] byteStream = new byte[currentSession.valuesToken - 1 - 8];

			System.Buffer.BlockCopy(valuesMap, valuesToken + 9, byteStream, 0, byteStream.Length);

			int bitStreamSize = ((int)currentSession.valuesToken - 9) * 8;
			int bitOffset = 0;
			int offset = literalTableStart;
			int i = 0;
			header = new OutlineOptions();
			translations = new List<ConnectionQueue>();
			
			for (int q = 0; q < numCodes; q++)
			{
				translations.Add(new ConnectionQueue());
			}

			// Each range line covers 2^rangeBits values starting at the running offset. Lines are
			// read until the offset reaches distanceTableStart.
			while (offset < distanceTableStart)
			{
				if (bitOffset + numLiteralCodes >= bitStreamSize)
				{
					return -1;
				}
				translations[i].firstWindow = (int)UncheckSolution(byteStream , ref bitOffset, numLiteralCodes);
				if (bitOffset + numDistanceCodes >= bitStreamSize)
				{
					return -1;
				}
				translations[i].currentSession = (int)UncheckSolution(byteStream, ref bitOffset, numDistanceCodes);

				translations[i].valuesMap = offset;
				offset += 1 << translations[i].currentSession;
				i++;
			}

			if (bitOffset + numLiteralCodes >= bitStreamSize)
			{
				throw new BookmarkFactory(string.Format(ReferenceTable.OpenDisk(519236), currentSession.firstWindow));
			}
			// This is the lower-range line: 32 raw bits counting down from one below the first
			// range.
			translations[i].firstWindow = (int)UncheckSolution(byteStream, ref bitOffset, numLiteralCodes);
			translations[i].currentSession = 32;
			translations[i].valuesMap = literalTableStart - 1;
			i++;

			if (bitOffset + numLiteralCodes >= bitStreamSize)
			{
				return -1;
			}
			// This is the upper-range line, whose 32 raw bits count up from distanceTableStart.
			translations[i].firstWindow = (int)UncheckSolution(byteStream, ref bitOffset, numLiteralCodes);
			translations[i].currentSession = 32;
			translations[i].valuesMap = distanceTableStart;
			i++;
			// The out-of-band line has no range bits, and it comes last, where SearchPlugin
			// expects it.
			if (encoding != 0)
			{
				if (bitOffset + numLiteralCodes >= bitStreamSize)
				{
					throw new BookmarkFactory(string.Format(ReferenceTable.OpenDisk(519236), currentSession.firstWindow));
				}
				translations[i].firstWindow = (int)UncheckSolution(byteStream, ref bitOffset, numLiteralCodes);
				translations[i].currentSession = 0;
				translations[i].valuesMap = 0;
				i++;
			}

			if (i != numCodes)
			{
				translations.Add(new ConnectionQueue());
			}

			header.firstWindow = encoding != 0;
			header.currentSession = i;
			header.valuesMap = translations;
			currentSession.childWrapper = header;

			return 0;
		}

		/// <summary>
		/// Scans the segments that currentSession refers to and returns the table parsed for the
		/// valuesMap-th one whose low six type bits equal 53. It returns null when there are fewer
		/// such segments.
		/// </summary>
		internal static OutlineOptions OrderMenu(TextFileScope firstWindow, ComponentSettings currentSession, int valuesMap)
		{
			for (int i = 0; i < currentSession.queryInitialized; i++)
			{
				ComponentSettings next = ComponentSettings.OpenTextFile(firstWindow, currentSession.propStoreHeader[i]);
				if (next != null)
				{
					if ((next.currentSession & 63) == 53)
					{
						if (valuesMap == 0)
						{
							return (OutlineOptions)next.childWrapper;
						}
						valuesMap--;
					}
				}
			}
			return null;
		}
	}
}
