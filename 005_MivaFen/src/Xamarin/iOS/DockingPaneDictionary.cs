/*
 * Implements an LZW codec with 9- to 12-bit codes, clear code 256 and end code 257. It reads and
 * writes bytes through the shared state object: activeValues is the buffer, keywordsMap the
 * position in it and versionSet the byte count. Decoding runs InitializeDecoder (through
 * ReplaceReference) and then DecodeMsb or DecodeLsb; strings are rebuilt from a prefix-chained
 * table, and a string that did not fit is carried into the next call. Encoding runs
 * InitializeEncoder (through BuildAction), then SaveTeltanex for each input block, then
 * FinishEncoder (through UpdateMethod), using an open-addressed hash of prefix and byte pairs.
 * ExitDrive and ChangePane drop the tables, so the next initialisation allocates them again.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class DockingPaneDictionary
	{
		/// <summary>
		/// One decoded string is stored as its last byte (value) plus the index of the entry for
		/// the string without that byte (prefix, -1 ends the chain). length is the total byte count
		/// and first is the string's first byte, which the next new entry needs.
		/// </summary>
		private struct DecodeEntry
		{
			internal int prefix;

			internal short length;

			internal byte value;

			internal byte first;
		}

		/// <summary>
		/// key packs the appended byte and the prefix code, and -1 marks a free slot. code is the
		/// code assigned to that pair.
		/// </summary>
		private struct HashEntry
		{
			internal int key;

			internal short code;
		}

		private const short InitialCodeBits = 9;

		private const short MaxCodeBits = 12;

		private const short ClearCode = 256;

		private const short EndCode = 257;

		private const short FirstFreeCode = 258;

		private const short MaxCode = 4095;

		private const short InitialCodeMask = 511;

		/// <summary>
		/// Probing stops at a key below zero, so the table must keep free slots; at most 4094 - 258
		/// = 3836 pairs are inserted before a reset clears it.
		/// </summary>
		private const int HashSize = 9001;

		private const int OutputReserve = 5;

		/// <summary>
		/// The Array.Clear calls that clear 4861 entries from index 258 cover exactly the rest of
		/// this table.
		/// </summary>
		private const int DecodeTableSize = 5119;

		private const int CheckInterval = 10000;

		private short codeBits;

		private short codeLimit;

		private short nextCode;

		private int bitBuffer;

		private int bitCount;

		private int codeMask;

		/// <summary>
		/// The number of bytes of pendingCode's string already delivered. A nonzero value means the
		/// next Decode call must finish that string first.
		/// </summary>
		private int pendingLength;

		/// <summary>
		/// Unread input bits. ReadCode reports the end code once fewer than one code width remain.
		/// </summary>
		private long bitsRemaining;

		private bool limitToInput = true;

		private bool compatibilityMode;

		private int pendingCode;

		private int previousCode;

		private int freeEntry;

		private int entryLimit;

		private DecodeEntry[] decodeTable;

		private int prefixCode;

		private int nextCheckpoint;

		private int lastRatio;

		private int bytesIn;

		private int bitsOut;

		/// <summary>
		/// Output position beyond which the encoder hands the buffer to state.TestIcon before
		/// writing more.
		/// </summary>
		private int flushThreshold;

		private HashEntry[] hashTable;

		private TreeNodeEventArgs state;

		internal DockingPaneDictionary(TreeNodeEventArgs state, string name)
		{
			this.state = state;
		}

		internal bool ExitDrive()
		{
			decodeTable = null;
			compatibilityMode = false;
			hashTable = null;
			return true;
		}

		internal bool ReplaceReference(short mode)
		{
			return InitializeDecoder(mode);
		}

		internal bool BuildAction()
		{
			return InitializeEncoder();
		}

		internal bool UpdateMethod()
		{
			return FinishEncoder();
		}

		internal void ChangePane()
		{
			ReleaseTables();
		}

		/// <summary>
		/// The do-while with a post-decrement runs the body for indexes 255 down to 0 inclusive,
		/// making each byte its own one-byte string.
		/// </summary>
		private bool InitializeDecodeTable()
		{
			if (decodeTable == null)
			{
				decodeTable = new DecodeEntry[DecodeTableSize];
				int index = 255;
				do
				{
					decodeTable[index].value = (byte)index;
					decodeTable[index].first = (byte)index;
					decodeTable[index].length = 1;
					decodeTable[index].prefix = -1;
				}
				while (0 < index--);
				// Entries 256 and 257 get length 0, so Decode rejects them as string codes.
				Array.Clear(decodeTable, 256, 2);
			}
			return true;
		}

		private bool InitializeDecoder(short mode)
		{
			if (decodeTable == null)
			{
				InitializeDecodeTable();
			}
			// A zero first byte with the low bit of the second set selects compatibility mode.
			// That mode keeps the table if it is already active and sets codeLimit to 511 instead
			// of 510.
			if (state.activeValues[0] == 0 && (state.activeValues[1] & 1) != 0)
			{
				if (!compatibilityMode)
				{
					InitializeDecodeTable();
					compatibilityMode = true;
				}
				codeLimit = 511;
			}
			else
			{
				codeLimit = 510;
				compatibilityMode = false;
			}
			codeBits = 9;
			bitCount = 0;
			bitBuffer = 0;
			pendingLength = 0;
			codeMask = 511;
			// Converts the input byte count to bits, for example 100 bytes gives 800 bits.
			bitsRemaining = (long)state.versionSet << 3;
			freeEntry = 258;
			Array.Clear(decodeTable, freeEntry, 4861);
			previousCode = -1;
			// With entryLimit at 510, the width grows when the table reaches 511 entries rather
			// than 512. The clear path in Decode uses 511 for LSB streams and 510 for MSB streams.
			entryLimit = codeMask - 1;
			return true;
		}

		private bool DecodeMsb(byte[] buffer, int offset, int count)
		{
			return Decode(buffer, offset, count, lsbFirst: false, SolutionQueue.TestLine(507075));
		}

		private bool DecodeLsb(byte[] buffer, int offset, int count)
		{
			return Decode(buffer, offset, count, lsbFirst: true, SolutionQueue.TestLine(507094));
		}

		private bool Decode(byte[] buffer, int offset, int count, bool lsbFirst, string name)
		{
			if (pendingLength != 0)
			{
				int entry = pendingCode;
				// Example: a 10-byte string with 4 bytes sent and count 3 leaves remaining 6. The
				// loop steps 3 links back to byte 7, writes bytes 5 to 7 into buffer slots 0 to 2,
				// and sets pendingLength to 7.
				int remaining = decodeTable[entry].length - pendingLength;
				if (remaining > count)
				{
					pendingLength += count;
					while (remaining-- > count && entry != -1)
					{
						entry = decodeTable[entry].prefix;
					}
					if (!lsbFirst && entry == -1)
					{
						return true;
					}
					for (int index = count; index-- != 0 && (lsbFirst || entry != -1); count = index)
					{
						buffer[offset + index] = decodeTable[entry].value;
						entry = decodeTable[entry].prefix;
					}
					return true;
				}
				// The rest of the string fits, so offset moves past it and the bytes are written
				// backward from offset-1, since the chain yields the last byte first.
				offset += remaining;
				count -= remaining;
				int back = 0;
				do
				{
					back--;
					buffer[offset + back] = decodeTable[entry].value;
					entry = decodeTable[entry].prefix;
				}
				while (--remaining != 0 && (lsbFirst || entry != -1));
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
				// Repeated clear codes are skipped. The first code after a clear must be a
				// literal, because the table holds nothing else.
				if (code == 256)
				{
					do
					{
						freeEntry = 258;
						Array.Clear(decodeTable, freeEntry, 4861);
						codeBits = 9;
						codeMask = 511;
						entryLimit = codeMask;
						if (!lsbFirst)
						{
							entryLimit--;
						}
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
					buffer[offset] = (byte)code;
					offset++;
					count--;
					previousCode = code;
				}
				else
				{
					int entry = code;
					// Each non-clear code adds the previous string plus one byte. The bounds
					// checks reject indexes that would fall outside the table.
					if (freeEntry < 0 || freeEntry >= DecodeTableSize)
					{
						return false;
					}
					decodeTable[freeEntry].prefix = previousCode;
					if (decodeTable[freeEntry].prefix < 0 || decodeTable[freeEntry].prefix >= DecodeTableSize)
					{
						return false;
					}
					decodeTable[freeEntry].first = decodeTable[decodeTable[freeEntry].prefix].first;
					decodeTable[freeEntry].length = (short)(decodeTable[decodeTable[freeEntry].prefix].length + 1);
					// A code equal to freeEntry names the entry being defined now. Its last byte
					// is then its own first byte, which comes from the previous string.
					decodeTable[freeEntry].value = ((entry >= freeEntry) ? decodeTable[freeEntry].first : decodeTable[entry].first);
					int newEntry = ++freeEntry;
					// The width is capped at 12 bits. After that entryLimit no longer matters,
					// because the encoder resets before codes run out.
					if (newEntry > entryLimit)
					{
						short bits = (codeBits = (short)(codeBits + 1));
						if (bits > 12)
						{
							codeBits = 12;
						}
						codeMask = MaskForBits(codeBits);
						entryLimit = codeMask;
						if (!lsbFirst)
						{
							entryLimit--;
						}
					}
					previousCode = code;
					if (code >= 256)
					{
						int start = offset;
						if (decodeTable[entry].length == 0)
						{
							return false;
						}
						if (lsbFirst)
						{
							// If the string is longer than the space left, the chain is walked
							// back to the entry whose length equals count. Only those leading
							// bytes are written, and pendingCode and pendingLength record the
							// rest.
							if (decodeTable[entry].length > count)
							{
								pendingCode = code;
								do
								{
									entry = decodeTable[entry].prefix;
								}
								while (decodeTable[entry].length > count);
								pendingLength = count;
								int tail = count;
								while (tail-- != 0)
								{
									buffer[offset + tail] = decodeTable[entry].value;
									entry = decodeTable[entry].prefix;
									count--;
								}
								break;
							}
							// The string is written backward from its end, stopping at the chain's
							// end or at the starting offset.
							offset += decodeTable[entry].length;
							count -= decodeTable[entry].length;
							int position = offset;
							while (position-- != 0)
							{
								buffer[position] = decodeTable[entry].value;
								entry = decodeTable[entry].prefix;
								if (entry == -1 || position <= start)
								{
									break;
								}
							}
						}
						else
						{
							// MSB path with the same split, but with checks for -1 so that a
							// broken chain stops output instead of indexing at -1.
							if (decodeTable[entry].length > count)
							{
								pendingCode = code;
								while (entry != -1 && decodeTable[entry].length > count)
								{
									entry = decodeTable[entry].prefix;
								}
								if (entry == -1)
								{
									break;
								}
								pendingLength = count;
								int part = count;
								while (part-- != 0 && entry != -1)
								{
									buffer[offset + part] = decodeTable[entry].value;
									entry = decodeTable[entry].prefix;
									count--;
								}
								if (entry == -1)
								{
									break;
								}
								OnPartialSequence();
								break;
							}
							int length = decodeTable[entry].length;
							int pos = length;
							while (pos-- != 0)
							{
								int value = decodeTable[entry].value;
								entry = decodeTable[entry].prefix;
								buffer[offset + pos] = (byte)value;
								if (entry == -1 || pos <= 0)
								{
									break;
								}
							}
							if (entry != -1)
							{
								OnPartialSequence();
								break;
							}
							offset += length;
							count -= length;
						}
					}
					else
					{
						buffer[offset] = (byte)code;
						offset++;
						count--;
					}
				}
			}
			// Unfilled output counts as success only if decoding stopped on the end code; running
			// out of input also produces that code.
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

		internal bool DisconnectPlugin()
		{
			// A new array has keys of 0, not -1. InitializeEncoder therefore runs ClearHashTable
			// before any lookup.
			hashTable = new HashEntry[HashSize];
			return true;
		}

		private bool InitializeEncoder()
		{
			if (hashTable == null)
			{
				DisconnectPlugin();
			}
			codeBits = 9;
			codeLimit = 511;
			nextCode = 258;
			bitCount = 0;
			bitBuffer = 0;
			nextCheckpoint = CheckInterval;
			lastRatio = 0;
			bytesIn = 0;
			bitsOut = 0;
			// Leaves 5 bytes of headroom; each WriteCode emits at most 2 bytes.
			flushThreshold = state.urlDisposed - 1 - 4;
			ClearHashTable();
			prefixCode = -1;
			return true;
		}

		private bool FinishEncoder()
		{
			// Pending output is flushed first so the final codes cannot overrun the buffer.
			if (state.keywordsMap > 0)
			{
				state.versionSet = state.keywordsMap;
				state.TestIcon();
				state.keywordsMap = 0;
			}
			if (prefixCode != -1)
			{
				WriteCode(prefixCode);
				prefixCode = -1;
			}
			WriteCode(257);
			if (bitCount > 0)
			{
				// Leftover bits are moved to the top of one last byte. For example, with 3 bits
				// left they are shifted left by 5.
				state.activeValues[state.keywordsMap] = (byte)(bitBuffer << 8 - bitCount);
				state.keywordsMap++;
			}
			state.versionSet = state.keywordsMap;
			return true;
		}

		internal bool SaveTeltanex(byte[] buffer, int offset, int count)
		{
			// The stream opens with a clear code, and the first byte becomes the current prefix
			// with no lookup.
			if (prefixCode == -1 && count > 0)
			{
				WriteCode(256);
				prefixCode = buffer[offset];
				offset++;
				count--;
				bytesIn++;
			}
			while (count > 0)
			{
				int value = buffer[offset];
				offset++;
				count--;
				bytesIn++;
				// Example: byte 65 after prefix 66 gives key 65*4096+66 = 266306 and slot 2080^66
				// = 2146.
				int key = (value << 12) + prefixCode;
				int slot = (value << 5) ^ prefixCode;
				if (slot >= HashSize)
				{
					slot -= HashSize;
				}
				if (hashTable[slot].key == key)
				{
					prefixCode = hashTable[slot].code;
					continue;
				}
				bool found = false;
				if (hashTable[slot].key >= 0)
				{
					// Secondary probing steps back by HashSize - slot and wraps at zero. For
					// example, from 2146 the step is 6855 and the next slot is 4292.
					int step = HashSize - slot;
					if (slot == 0)
					{
						step = 1;
					}
					do
					{
						if ((slot -= step) < 0)
						{
							slot += HashSize;
						}
						if (hashTable[slot].key == key)
						{
							prefixCode = hashTable[slot].code;
							found = true;
							break;
						}
					}
					while (hashTable[slot].key >= 0);
				}
				if (found)
				{
					continue;
				}
				// A miss emits the current prefix, starts a new string at this byte and stores the
				// pair under nextCode.
				if (state.keywordsMap > flushThreshold)
				{
					state.versionSet = state.keywordsMap;
					state.TestIcon();
					state.keywordsMap = 0;
				}
				WriteCode(prefixCode);
				prefixCode = value;
				hashTable[slot].code = nextCode;
				nextCode++;
				hashTable[slot].key = key;
				// The table is full. The clear code is written at the current width before
				// codeBits drops back to 9, since the decoder reads it at that width.
				if (nextCode == 4094)
				{
					ClearHashTable();
					lastRatio = 0;
					bytesIn = 0;
					bitsOut = 0;
					nextCode = 258;
					WriteCode(256);
					codeBits = 9;
					codeLimit = 511;
				}
				else if (nextCode > codeLimit)
				{
					codeBits++;
					codeLimit = (short)MaskForBits(codeBits);
				}
				else if (bytesIn >= nextCheckpoint)
				{
					nextCheckpoint = bytesIn + CheckInterval;
					int ratio;
					// bytesIn << 8 would overflow int above 8388607, so the ratio is computed as
					// bytesIn / (bitsOut >> 8) instead. Example: 10000 bytes and 40000 bits give a
					// ratio of 64.
					if (bytesIn > 8388607)
					{
						ratio = bitsOut >> 8;
						ratio = ((ratio == 0) ? int.MaxValue : (bytesIn / ratio));
					}
					else
					{
						ratio = (bytesIn << 8) / bitsOut;
					}
					// If compression has not improved since the last check, the table is reset the
					// same way as when it is full.
					if (ratio <= lastRatio)
					{
						ClearHashTable();
						lastRatio = 0;
						bytesIn = 0;
						bitsOut = 0;
						nextCode = 258;
						WriteCode(256);
						codeBits = 9;
						codeLimit = 511;
					}
					else
					{
						lastRatio = ratio;
					}
				}
			}
			return true;
		}

		private void ReleaseTables()
		{
			decodeTable = null;
			hashTable = null;
		}

		private static int MaskForBits(int bits)
		{
			return (1 << bits) - 1;
		}

		private void WriteCode(int code)
		{
			// Codes are packed MSB-first. bitCount is under 8 on entry, so adding 9 to 12 bits
			// always gives one byte and at most two: 7+12 = 19 gives two bytes and leaves 3 bits.
			bitBuffer = (bitBuffer << codeBits) | code;
			bitCount += codeBits;
			state.activeValues[state.keywordsMap] = (byte)(bitBuffer >> bitCount - 8);
			state.keywordsMap++;
			bitCount -= 8;
			if (bitCount >= 8)
			{
				state.activeValues[state.keywordsMap] = (byte)(bitBuffer >> bitCount - 8);
				state.keywordsMap++;
				bitCount -= 8;
			}
			bitsOut += codeBits;
		}

		private void ClearHashTable()
		{
			// Clears 8 keys per pass from the top. For 9001 slots, 1125 passes clear indexes 9000
			// down to 1, and the tail loop clears index 0.
			int index = HashSize - 1;
			int remaining = HashSize - 8;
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
			remaining += 8;
			while (remaining > 0)
			{
				hashTable[index].key = -1;
				remaining--;
				index--;
			}
		}

		private void ReadCode(out short code, bool lsbFirst)
		{
			if (limitToInput)
			{
				// Input that is too short for one more code becomes the end code, which ends
				// decoding cleanly.
				if (bitsRemaining < codeBits)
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
				bitsRemaining -= codeBits;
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

		private void ReadCodeMsb(out short code)
		{
			// Appends one or two input bytes below the held bits and takes the top codeBits bits.
			bitBuffer = (bitBuffer << 8) | state.activeValues[state.keywordsMap];
			state.keywordsMap++;
			bitCount += 8;
			if (bitCount < codeBits)
			{
				bitBuffer = (bitBuffer << 8) | state.activeValues[state.keywordsMap];
				state.keywordsMap++;
				bitCount += 8;
			}
			code = (short)(bitBuffer >> bitCount - codeBits & codeMask);
			bitCount -= codeBits;
		}

		private void ReadCodeLsb(out short code)
		{
			// Puts new bytes above the held bits, takes the low codeBits bits and shifts them out.
			bitBuffer |= state.activeValues[state.keywordsMap] << bitCount;
			state.keywordsMap++;
			bitCount += 8;
			if (bitCount < codeBits)
			{
				bitBuffer |= state.activeValues[state.keywordsMap] << bitCount;
				state.keywordsMap++;
				bitCount += 8;
			}
			code = (short)(bitBuffer & codeMask);
			bitBuffer >>= codeBits;
			bitCount -= codeBits;
		}

		private void OnPartialSequence()
		{
		}
	}
}
