/*
 * Compresses and decompresses bytes with LZW, using codes that grow from 9 to 12 bits, 256 as
 * clear code and 257 as end code, through one shared SelectionSerializer buffer. Encoding runs
 * UpdateMethod to reset, then ReduceAction to match strings in a hash table and pack codes
 * MSB-first into versionCache, flushing via ExtractDisk near full, then OrderTeltanex for the
 * final codes. For decoding, SearchAction resets the string table and takes cancelEnabled buffered
 * bytes as input, and Decode rebuilds strings from prefix chains in MSB or LSB bit order.
 * IncreaseDeployment and TestActivity drop the tables so the next reset reallocates them.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ToolboxTable
	{
		/// <summary>
		/// Encoder hash slot: key packs the input byte and prefix code as (byte &lt;&lt; 12) +
		/// prefix, and a key of -1 marks the slot empty after ClearHashTable.
		/// </summary>
		private struct HashEntry
		{
			internal int key;

			internal short code;
		}

		/// <summary>
		/// One decoded string, stored as a link to its prefix entry plus its last byte; length and
		/// firstByte describe the whole string, so neither needs a chain walk. Roots 0-255 have
		/// prefix -1.
		/// </summary>
		private struct DecodeEntry
		{
			internal int prefix;

			internal short length;

			internal byte suffix;

			internal byte firstByte;
		}

		private const short InitialCodeLength = 9;

		private const short MaxCodeLength = 12;

		private const short ClearCode = 256;

		private const short EndOfData = 257;

		private const short FirstFreeCode = 258;

		private const short MaxCode = 4095;

		private const short InitialMaxCode = 511;

		private const int HashTableSize = 9001;

		private const int HashShift = 5;

		/// <summary>
		/// ResetDecoder and the clear-code path wipe 4861 entries from 258, and 258 + 4861 = 5119,
		/// so every non-root entry is cleared.
		/// </summary>
		private const int DecodeTableSize = 5119;

		/// <summary>
		/// Input bytes between compression-ratio checks in ReduceAction.
		/// </summary>
		private const int CheckInterval = 10000;

		private short codeLength;

		private short encoderMaxCode;

		private short nextCode;

		private int bitBuffer;

		private int bitCount;

		private int codeMask;

		/// <summary>
		/// Leading bytes of pendingEntry's string already written when an earlier Decode call ran
		/// out of output space; 0 means nothing is pending.
		/// </summary>
		private int pendingLength;

		/// <summary>
		/// Input bits not yet read; ReadCode reports the end code once fewer than codeLength
		/// remain.
		/// </summary>
		private long bitsRemaining;

		private bool checkInputLength = true;

		private bool alternateMode;

		private int pendingEntry;

		private int previousCode;

		private int nextEntry;

		private int entryLimit;

		private DecodeEntry[] decodeTable;

		/// <summary>
		/// Code of the string matched so far while encoding, or -1 before the first byte.
		/// </summary>
		private int currentPrefix;

		private int nextCheckpoint;

		/// <summary>
		/// lastRatio, bytesIn and bitsOut compare input bytes with output code bits since the last
		/// clear, for the reset decision in ReduceAction.
		/// </summary>
		private int lastRatio;

		private int bytesIn;

		private int bitsOut;

		private int flushThreshold;

		private HashEntry[] hashTable;

		private SelectionSerializer buffer;

		/// <summary>
		/// The name argument is not stored; tables are allocated by the reset methods when first
		/// needed.
		/// </summary>
		internal ToolboxTable(SelectionSerializer buffer, string name)
		{
			this.buffer = buffer;
		}

		internal bool IncreaseDeployment()
		{
			decodeTable = null;
			alternateMode = false;
			hashTable = null;
			return true;
		}

		internal bool SearchAction(short value)
		{
			return ResetDecoder(value);
		}

		internal bool UpdateMethod()
		{
			return ResetEncoder();
		}

		internal bool OrderTeltanex()
		{
			return FinishEncoding();
		}

		internal void TestActivity()
		{
			ReleaseTables();
		}

		/// <summary>
		/// Builds the 256 single-byte root strings, counting index down from 255 to 0, then zeroes
		/// entries 256 and 257 because the clear and end codes stand for no string.
		/// </summary>
		private bool InitializeDecodeTable()
		{
			if (decodeTable == null)
			{
				decodeTable = new DecodeEntry[DecodeTableSize];
				int index = 255;
				int current;
				do
				{
					decodeTable[index].suffix = (byte)index;
					decodeTable[index].firstByte = (byte)index;
					decodeTable[index].length = 1;
					decodeTable[index].prefix = -1;
					current = index;
					index = current - 1;
				}
				while (current != 0);
				System.Array.Clear(decodeTable, 256, 2);
			}
			return true;
		}

		/// <summary>
		/// Input is read from versionCache starting at buffer.containerCache, which this method
		/// leaves as it is.
		/// </summary>
		private bool ResetDecoder(short value)
		{
			if (decodeTable == null)
			{
				_ = InitializeDecodeTable();
			}
			// A first byte of 0 with the low bit of the second byte set selects the alternate
			// mode; the table is rebuilt on entering it.
			if (buffer.versionCache[0] == 0 && (buffer.versionCache[1] & 1) != 0)
			{
				if (!alternateMode)
				{
					_ = InitializeDecodeTable();
					alternateMode = true;
				}
				encoderMaxCode = 511;
			}
			else
			{
				encoderMaxCode = 510;
				alternateMode = false;
			}
			codeLength = 9;
			bitCount = 0;
			bitBuffer = 0;
			pendingLength = 0;
			codeMask = 511;
			// Input size in bits, e.g. 100 buffered bytes give 800 bits.
			bitsRemaining = (long)buffer.cancelEnabled << 3;
			nextEntry = 258;
			System.Array.Clear(decodeTable, nextEntry, 4861);
			previousCode = -1;
			// Starts at 510; the clear-code path in Decode later uses 511 for LSB order and 510
			// for MSB order.
			entryLimit = codeMask - 1;
			return true;
		}

		private bool DecodeMsb(byte[] output, int offset, int count)
		{
			return Decode(output, offset, count, false, FunctionResolver.OpenNode(507261));
		}

		private bool DecodeLsb(byte[] output, int offset, int count)
		{
			return Decode(output, offset, count, true, FunctionResolver.OpenNode(507280));
		}

		/// <summary>
		/// Fills count bytes of output and returns true when full or when the end code comes first;
		/// false means a malformed code or input that ran out without an end code. Strings are
		/// written back to front by following prefix links.
		/// </summary>
		private bool Decode(byte[] output, int offset, int count, bool lsbFirst, string description)
		{
			if (pendingLength != 0)
			{
				int entry = pendingEntry;
				// remaining is the unwritten tail, e.g. length 10 with 4 already written leaves 6.
				int remaining = decodeTable[entry].length - pendingLength;
				// If the tail still doesn't fit, step back (remaining - count) links from the end
				// so the next count bytes can be written backwards; the string stays pending.
				if (remaining > count)
				{
					pendingLength += count;
					do
					{
						entry = decodeTable[entry].prefix;
						remaining--;
					}
					while (remaining > count && entry != -1);
					if (lsbFirst || entry != -1)
					{
						int index = count;
						do
						{
							index--;
							output[offset + index] = decodeTable[entry].suffix;
							entry = decodeTable[entry].prefix;
							count--;
						}
						while (count != 0 && (lsbFirst || entry != -1));
					}
					return true;
				}
				offset += remaining;
				count -= remaining;
				int back = 0;
				do
				{
					back--;
					output[offset + back] = decodeTable[entry].suffix;
					entry = decodeTable[entry].prefix;
					remaining--;
				}
				while (remaining != 0 && (lsbFirst || entry != -1));
				pendingLength = 0;
			}
			short code = 0;
			while (count > 0)
			{
				ReadCode(out code, lsbFirst);
				if (code == 257)
				{
					break;
				}
				// Clear code: reset table and width, skip repeated clears, then the next code must
				// be a literal byte, which starts the new sequence without adding an entry.
				if (code == 256)
				{
					do
					{
						nextEntry = 258;
						System.Array.Clear(decodeTable, nextEntry, 4861);
						codeLength = 9;
						codeMask = 511;
						entryLimit = codeMask - (!lsbFirst ? 1 : 0);
						ReadCode(out code, lsbFirst);
					}
					while (code == 256);
					if (code == 257)
					{
						break;
					}
					if (code > 256)
					{
						return false;
					}
					output[offset] = (byte)code;
					offset++;
					count--;
					previousCode = code;
					continue;
				}
				int entryIndex = code;
				if (nextEntry < 0 || nextEntry >= DecodeTableSize)
				{
					return false;
				}
				decodeTable[nextEntry].prefix = previousCode;
				// previousCode is -1 until a clear code has been read, so a stream that doesn't
				// open with a clear code is rejected here.
				if (decodeTable[nextEntry].prefix < 0 || decodeTable[nextEntry].prefix >= DecodeTableSize)
				{
					return false;
				}
				decodeTable[nextEntry].firstByte = decodeTable[decodeTable[nextEntry].prefix].firstByte;
				decodeTable[nextEntry].length = (short)(decodeTable[decodeTable[nextEntry].prefix].length + 1);
				// A code equal to nextEntry is not defined yet, so its first byte is the previous
				// string's first byte; e.g. previous "ab" and code == nextEntry give "aba".
				decodeTable[nextEntry].suffix = ((entryIndex < nextEntry) ? decodeTable[entryIndex].firstByte : decodeTable[nextEntry].firstByte);
				// Widen after the table passes entryLimit, e.g. in MSB order entry 511 moves 9-bit
				// codes to 10 bits with limit 1022; width stops at 12.
				if (++nextEntry > entryLimit)
				{
					if (++codeLength > 12)
					{
						codeLength = (short)12;
					}
					codeMask = MaskForLength(codeLength);
					entryLimit = codeMask - (!lsbFirst ? 1 : 0);
				}
				previousCode = code;
				if (code >= 256)
				{
					int start = offset;
					// Length 0 marks an entry not built yet, so the code is invalid.
					if (decodeTable[entryIndex].length == 0)
					{
						return false;
					}
					if (lsbFirst)
					{
						// String longer than the space left: remember it, walk to its prefix of
						// exactly count bytes, write that, and resume from pendingLength on the
						// next call.
						if (decodeTable[entryIndex].length > count)
						{
							pendingEntry = code;
							do
							{
								entryIndex = decodeTable[entryIndex].prefix;
							}
							while (decodeTable[entryIndex].length > count);
							pendingLength = count;
							int index = count;
							do
							{
								index--;
								output[offset + index] = decodeTable[entryIndex].suffix;
								entryIndex = decodeTable[entryIndex].prefix;
								count--;
							}
							while (count != 0);
							break;
						}
						offset += decodeTable[entryIndex].length;
						count -= decodeTable[entryIndex].length;
						int position = offset;
						do
						{
							position--;
							output[position] = decodeTable[entryIndex].suffix;
							entryIndex = decodeTable[entryIndex].prefix;
							if (entryIndex == -1)
							{
								break;
							}
						}
						while (position > start);
						continue;
					}
					if (decodeTable[entryIndex].length > count)
					{
						pendingEntry = code;
						do
						{
							entryIndex = decodeTable[entryIndex].prefix;
						}
						while (entryIndex != -1 && decodeTable[entryIndex].length > count);
						if (entryIndex == -1)
						{
							break;
						}
						pendingLength = count;
						int index = count;
						do
						{
							index--;
							output[offset + index] = decodeTable[entryIndex].suffix;
							entryIndex = decodeTable[entryIndex].prefix;
							count--;
						}
						while (count != 0 && entryIndex != -1);
						if (entryIndex == -1)
						{
							break;
						}
						OnTruncatedSequence();
						break;
					}
					// The whole string fits: write it right to left from offset + length - 1.
					int length = decodeTable[entryIndex].length;
					int position2 = length;
					do
					{
						position2--;
						int suffix = decodeTable[entryIndex].suffix;
						entryIndex = decodeTable[entryIndex].prefix;
						output[offset + position2] = (byte)suffix;
					}
					while (entryIndex != -1 && position2 > 0);
					if (entryIndex != -1)
					{
						OnTruncatedSequence();
						break;
					}
					offset += length;
					count -= length;
				}
				else
				{
					output[offset] = (byte)code;
					offset++;
					count--;
				}
			}
			// Unfilled output is acceptable only when decoding stopped at the end code.
			if (count > 0)
			{
				if (code == 257)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		internal bool SortProject()
		{
			hashTable = new HashEntry[HashTableSize];
			return true;
		}

		private bool ResetEncoder()
		{
			if (hashTable == null)
			{
				SortProject();
			}
			codeLength = 9;
			encoderMaxCode = 511;
			nextCode = 258;
			bitCount = 0;
			bitBuffer = 0;
			nextCheckpoint = CheckInterval;
			lastRatio = 0;
			bytesIn = 0;
			bitsOut = 0;
			// Leaves 5 bytes of headroom: with the 65536-byte buffer, ReduceAction flushes once
			// more than 65531 bytes are pending, and each WriteCode adds at most two bytes.
			flushThreshold = buffer.rootContainer - 1 - 4;
			ClearHashTable();
			currentPrefix = -1;
			return true;
		}

		/// <summary>
		/// Flushes pending bytes, writes the last matched string and the end code, then pads
		/// leftover bits into one final byte; that tail stays in versionCache with cancelEnabled
		/// set, for a later ExtractDisk.
		/// </summary>
		private bool FinishEncoding()
		{
			if (buffer.containerCache > 0)
			{
				buffer.cancelEnabled = buffer.containerCache;
				_ = buffer.ExtractDisk();
				buffer.containerCache = 0;
			}
			if (currentPrefix != -1)
			{
				WriteCode(currentPrefix);
				currentPrefix = -1;
			}
			WriteCode(257);
			if (bitCount > 0)
			{
				// Leftover bits are left-aligned, e.g. 3 bits are shifted up by 5.
				buffer.versionCache[buffer.containerCache] = (byte)(bitBuffer << 8 - bitCount);
				buffer.containerCache++;
			}
			buffer.cancelEnabled = buffer.containerCache;
			return true;
		}

		/// <summary>
		/// ResetEncoder must have run first, so the hash table exists and currentPrefix is -1.
		/// </summary>
		internal bool ReduceAction(byte[] data, int offset, int count)
		{
			// The first byte of a run emits a clear code and becomes the initial prefix.
			if (currentPrefix == -1 && count > 0)
			{
				WriteCode(256);
				currentPrefix = data[offset];
				offset++;
				count--;
				bytesIn++;
			}
			while (count > 0)
			{
				int inputByte = data[offset];
				offset++;
				count--;
				bytesIn++;
				// prefix stays below 4096, so each pair gets its own key; e.g. byte 65 with prefix
				// 300 gives key 266540 and slot 2080 ^ 300 = 2316.
				int key = (inputByte << 12) + currentPrefix;
				int slot = (inputByte << 5) ^ currentPrefix;
				if (slot >= HashTableSize)
				{
					slot -= HashTableSize;
				}
				if (hashTable[slot].key == key)
				{
					currentPrefix = hashTable[slot].code;
				}
				else
				{
					bool found = false;
					if (hashTable[slot].key >= 0)
					{
						// On collision, probe backwards by (9001 - slot), or by 1 for slot 0,
						// wrapping around, until the key or an empty slot turns up.
						int step = HashTableSize - slot;
						if (slot == 0)
						{
							step = 1;
						}
						do
						{
							if ((slot -= step) < 0)
							{
								slot += HashTableSize;
							}
							if (hashTable[slot].key == key)
							{
								currentPrefix = hashTable[slot].code;
								found = true;
								break;
							}
						}
						while (hashTable[slot].key >= 0);
					}
					// No match: emit the prefix code, start a new string at this byte and store
					// the new code in the empty slot where probing stopped.
					if (!found)
					{
						if (buffer.containerCache > flushThreshold)
						{
							buffer.cancelEnabled = buffer.containerCache;
							_ = buffer.ExtractDisk();
							buffer.containerCache = 0;
						}
						WriteCode(currentPrefix);
						currentPrefix = inputByte;
						hashTable[slot].code = nextCode;
						nextCode++;
						hashTable[slot].key = key;
						// Near the 12-bit limit everything restarts; the clear code goes out at
						// the current width before codeLength drops back to 9, since the reader
						// still expects that width.
						if (nextCode == 4094)
						{
							ClearHashTable();
							lastRatio = 0;
							bytesIn = 0;
							bitsOut = 0;
							nextCode = 258;
							WriteCode(256);
							codeLength = 9;
							encoderMaxCode = 511;
						}
						else if (nextCode > encoderMaxCode)
						{
							codeLength++;
							encoderMaxCode = (short)MaskForLength(codeLength);
						}
						else if (bytesIn >= nextCheckpoint)
						{
							nextCheckpoint = bytesIn + CheckInterval;
							int ratio;
							// Above 8388607 bytes, shifting bytesIn left by 8 would overflow int,
							// so bitsOut is scaled down instead.
							if (bytesIn > 8388607)
							{
								ratio = bitsOut >> 8;
								ratio = ((ratio == 0) ? int.MaxValue : (bytesIn / ratio));
							}
							else
							{
								ratio = (bytesIn << 8) / bitsOut;
							}
							if (ratio <= lastRatio)
							{
								ClearHashTable();
								lastRatio = 0;
								bytesIn = 0;
								bitsOut = 0;
								nextCode = 258;
								WriteCode(256);
								codeLength = 9;
								encoderMaxCode = 511;
							}
							else
							{
								lastRatio = ratio;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Unlike IncreaseDeployment, leaves alternateMode as it is.
		/// </summary>
		private void ReleaseTables()
		{
			decodeTable = null;
			hashTable = null;
		}

		private static int MaskForLength(int length)
		{
			return (1 << length) - 1;
		}

		/// <summary>
		/// Appends codeLength bits below the pending ones and emits whole bytes MSB-first; e.g.
		/// from an empty buffer, 9-bit code 256 writes byte 128 and keeps 1 bit pending.
		/// </summary>
		private void WriteCode(int code)
		{
			bitBuffer = (bitBuffer << (int)codeLength) | code;
			bitCount += (int)codeLength;
			buffer.versionCache[buffer.containerCache] = (byte)(bitBuffer >> bitCount - 8);
			buffer.containerCache++;
			bitCount -= 8;
			if (bitCount >= 8)
			{
				buffer.versionCache[buffer.containerCache] = (byte)(bitBuffer >> bitCount - 8);
				buffer.containerCache++;
				bitCount -= 8;
			}
			bitsOut += (int)codeLength;
		}

		/// <summary>
		/// Sets all 9001 keys to -1: 1125 unrolled passes cover indices 9000 down to 1, then the
		/// tail loop covers index 0.
		/// </summary>
		private void ClearHashTable()
		{
			int index = 9000;
			int remaining = 8993;
			do
			{
				remaining -= 8;
				hashTable[index - 7].key = -1;
				hashTable[index - 6].key = -1;
				hashTable[index - 5].key = -1;
				hashTable[index - 4].key = -1;
				hashTable[index - 3].key = -1;
				hashTable[index - 2].key = -1;
				hashTable[index - 1].key = -1;
				hashTable[index].key = -1;
				index -= 8;
			}
			while (remaining >= 0);
			for (remaining += 8; remaining > 0; remaining--)
			{
				hashTable[index].key = -1;
				index--;
			}
		}

		/// <summary>
		/// With fewer bits left than the current width, e.g. 3 bits and 9-bit codes, it reports the
		/// end code instead of reading past the input.
		/// </summary>
		private void ReadCode(out short code, bool lsbFirst)
		{
			if (this.checkInputLength)
			{
				if (bitsRemaining < codeLength)
				{
					code = 257;
					return;
				}
				if (lsbFirst)
				{
					ReadCodeLsb(out code);
				}
				else
				{
					ReadCodeMsb(out code);
				}
				bitsRemaining -= codeLength;
			}
			else if (lsbFirst)
			{
				ReadCodeLsb(out code);
			}
			else
			{
				ReadCodeMsb(out code);
			}
		}

		/// <summary>
		/// Shifts in one byte, or two when one is not enough, and takes the top codeLength bits;
		/// e.g. from empty with 9-bit codes, two bytes are read and 7 bits stay pending.
		/// </summary>
		private void ReadCodeMsb(out short code)
		{
			bitBuffer = ((bitBuffer << 8) | buffer.versionCache[buffer.containerCache]);
			buffer.containerCache++;
			bitCount += 8;
			if (bitCount < codeLength)
			{
				bitBuffer = ((bitBuffer << 8) | buffer.versionCache[buffer.containerCache]);
				buffer.containerCache++;
				bitCount += 8;
			}
			code = (short)(bitBuffer >> bitCount - codeLength & codeMask);
			bitCount -= codeLength;
		}

		/// <summary>
		/// New bytes go above the pending bits; the code comes from the low end and is then shifted
		/// out.
		/// </summary>
		private void ReadCodeLsb(out short code)
		{
			bitBuffer |= buffer.versionCache[buffer.containerCache] << bitCount;
			buffer.containerCache++;
			bitCount += 8;
			if (bitCount < codeLength)
			{
				bitBuffer |= buffer.versionCache[buffer.containerCache] << bitCount;
				buffer.containerCache++;
				bitCount += 8;
			}
			code = (short)(bitBuffer & codeMask);
			bitBuffer >>= codeLength;
			bitCount -= codeLength;
		}

		/// <summary>
		/// Called when an MSB-order string can be copied only in part; its body is empty, so
		/// decoding just stops there.
		/// </summary>
		private void OnTruncatedSequence()
		{
		}
	}
}
