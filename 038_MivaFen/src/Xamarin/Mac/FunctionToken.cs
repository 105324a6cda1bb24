/*
 * Implements LZW-style dictionary compression and decompression over the shared buffer of an
 * ActionContext. It uses 9- to 12-bit codes, with 256 as the clear code, 257 as the end code and
 * 258 as the first free code. The encoder (CloseQueue, then ShowToolbox per chunk, then
 * RebuildEditor) packs codes most significant bit first into context.previousFilter at lockHandle
 * and flushes through DeleteNetwork before the buffer overflows. The decoder (FreeServer, then
 * Decode) reads codes from the same buffer, limited to nextPath bytes, in either bit order. Both
 * halves share codeLength, bitBuffer and bitCount, so an instance works in one direction at a
 * time.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class FunctionToken
	{
		private ActionContext context;
		/// <summary>
		/// Number of bytes of pendingCode's string already written when an earlier Decode ran out
		/// of output room. Zero means nothing is pending.
		/// </summary>
		private int pendingLength;
		/// <summary>
		/// While true, ReadCode stops at the bit budget in bitsAvailable and returns the end code
		/// instead of reading further.
		/// </summary>
		private bool limitInput = true;

		/// <summary>
		/// Encoder dictionary slot. Key packs the next byte and the prefix code as (byte &lt;&lt;
		/// 12) + prefix, and Code is the code given to that pair. A Key of -1 marks an empty slot.
		/// </summary>
		private struct HashEntry
		{
			internal int Key;
			internal short Code;
		}
		private const short MinCodeLength = 9;
		private const short MaxCodeLength = 12;
		private const short ClearCode = 256;
		private const short EndCode = 257;
		private const short FirstCode = 258;
		private const short MaxCode = 4095;
		private const short InitialCodeMask = 511;
		/// <summary>
		/// 9001 is prime, so any nonzero probe step in ShowToolbox visits every slot. It also
		/// exceeds the at most 3836 entries stored between resets, so probing always finds an empty
		/// slot.
		/// </summary>
		private const int HashSize = 9001;
		private const int SafetyMargin = 5;
		/// <summary>
		/// Larger than the 4096 values a 12-bit code can hold. Decode also rejects a nextFreeCode
		/// at or beyond it.
		/// </summary>
		private const int TableSize = 5119;
		private const int CheckInterval = 10000;
		private short codeLength;
		private short encoderMaxCode;
		private short nextEncoderCode;
		/// <summary>
		/// Decoder dictionary indexed by code. An entry's string is its Prefix entry's string plus
		/// Suffix, Length is its byte count and First its first byte. A Prefix of -1 ends the
		/// chain.
		/// </summary>
		private TableEntry[] decoderTable;
		private int bitBuffer;
		private int bitCount;
		private int codeMask;
		/// <summary>
		/// Input bits not yet read, counted down by ReadCode.
		/// </summary>
		private long bitsAvailable;
		private bool headerDetected;
		private int pendingCode;
		private int previousCode;
		private int nextFreeCode;
		private int maxFreeCode;
		private int prefixCode;
		private int nextCheckpoint;
		private int lastRatio;
		private int bytesIn;
		private int bitsOut;
		/// <summary>
		/// Once the buffer position passes this value, ShowToolbox flushes the buffer before
		/// writing more codes.
		/// </summary>
		private int flushThreshold;
		private HashEntry[] hashTable;

		private struct TableEntry
		{
			internal int Prefix;
			internal short Length;
			internal byte Suffix;
			internal byte First;
		}

		internal FunctionToken(ActionContext context, string name)
		{
			this.context = context;
		}

		/// <summary>
		/// Drops both tables and the header flag, so the next FreeServer or CloseQueue rebuilds
		/// them.
		/// </summary>
		internal bool IncreaseDockingPane()
		{
			this.decoderTable = null;
			this.headerDetected = false;
			this.hashTable = null;
			return true;
		}

		internal bool FreeServer(short code)
		{
			return this.InitializeDecoder(code);
		}

		internal bool CloseQueue()
		{
			return this.InitializeEncoder();
		}

		internal bool RebuildEditor()
		{
			return this.FinishEncoder();
		}

		internal void DisableTreeNode()
		{
			this.ReleaseTables();
		}

		/// <summary>
		/// Builds the fixed entries only once. Codes 0 to 255 stand for the single byte of the same
		/// value, with no prefix. Entries 256 and 257 stay zeroed for the control codes. Later
		/// resets clear only from 258 up, so these entries survive.
		/// </summary>
		private bool InitializeTable()
		{
			if (this.decoderTable == null)
			{
				this.decoderTable = new TableEntry[TableSize];
				// Counts down from 255. c holds the index just written, so the loop ends after
				// entry 0.
				int i = 255;
				int c;
				do
				{
					this.decoderTable[i].Suffix = (byte)i; 
					this.decoderTable[i].First = (byte)i;
					this.decoderTable[i].Length = 1;
					this.decoderTable[i].Prefix = -1;
					c = i;
					i = c - 1;
				}
				while (c != 0);
				Array.Clear(this.decoderTable, 256, 2);
			}

			return true;
		}

		private bool InitializeDecoder(short code)
		{
			if (this.decoderTable == null)
			{
				this.InitializeTable();
			}

			// Tests the first two bytes already in the buffer. When byte 0 is zero and bit 0 of
			// byte 1 is set, the table is rebuilt once, and the flag stays set until a buffer
			// fails the test.
			if (this.context.previousFilter[0] == 0 && (this.context.previousFilter[1] & 0x01) != 0)
			{
				if (!this.headerDetected)
				{
					this.InitializeTable();
					this.headerDetected = true;
				}

				this.encoderMaxCode = InitialCodeMask;
			}
			else
			{
				this.encoderMaxCode = 510;
				this.headerDetected = false;
			}

			this.codeLength = MinCodeLength;
			this.bitCount = 0;
			this.bitBuffer = 0;
			this.pendingLength = 0;
			this.codeMask = InitialCodeMask;
			// Bit budget for ReadCode. For example, 100 valid bytes give 800 bits.
			this.bitsAvailable = ((long)this.context.nextPath) << 3;
			this.nextFreeCode = FirstCode;
			Array.Clear(this.decoderTable, nextFreeCode, TableSize - nextFreeCode);

			previousCode = -1;
			// 510 here, so in MSB mode the width grows when nextFreeCode reaches 511, one code
			// before the 9-bit limit.
			this.maxFreeCode = this.codeMask - 1;
			return true;
		}

		private bool DecodeMsb(byte[] buffer, int offset, int length)
		{
			return this.Decode(buffer, offset, length, false, MemoryContext.AttachToolbar(507075));
		}

		private bool DecodeLsb(byte[] buffer, int offset, int length)
		{
			return this.Decode(buffer, offset, length, true, MemoryContext.AttachToolbar(507094));
		}

		/// <summary>
		/// Fills dLen bytes at d. It first finishes a string left over from the previous call, then
		/// reads codes, grows the table and expands each code by walking its Prefix chain. LSB bit
		/// order (true from DecodeLsb) widens codes one entry later than MSB order.
		/// </summary>
		private bool Decode(byte[] dstBuf, int d, int dLen, bool isBufAlloc, string translatorObject)
		{
			short code;
			if (this.pendingLength != 0)
			{
				int lastCode = this.pendingCode;
				// Bytes of the pending string still to be written.
				int cnt = this.decoderTable[lastCode].Length - this.pendingLength;

				// The remainder still does not fit. The code walks back along the chain past the
				// bytes that must wait, then writes the next dLen bytes back to front.
				if (cnt > dLen)
				{
					this.pendingLength += dLen;

					do
					{
						lastCode = this.decoderTable[lastCode].Prefix;
					}
					while (--cnt > dLen && lastCode != -1);

					if (isBufAlloc || lastCode != -1)
					{
						int index = dLen;
						while (--index >= 0 && (isBufAlloc || lastCode != -1))
						{
							dstBuf[d + index] = this.decoderTable[lastCode].Suffix;
							lastCode = this.decoderTable[lastCode].Prefix;
						}
					}
					return true;
				}
				// The remainder fits. d moves past it, and the bytes are filled in backwards from
				// there.
				d += cnt;
				dLen -= cnt;
				int index2 = 0;
				do
				{
					index2--;
					dstBuf[d + index2] = this.decoderTable[lastCode].Suffix;
					lastCode = this.decoderTable[lastCode].Prefix;
				}
				while (--cnt != 0 && (isBufAlloc || lastCode != -1));
				
				this.pendingLength = 0;
			}
			
			code = 0;
			while (dLen > 0)
			{
				this.ReadCode(out code, isBufAlloc);
				
				if (code == 257)
				{
					break;
				}
				// Clear code: resets the table and the width to 9 bits and skips repeated clear
				// codes. The code that follows must be a literal byte.
				if (code == 256)
				{
					while (true)
					{
						this.nextFreeCode = 258;
						Array.Clear(this.decoderTable, nextFreeCode, TableSize - nextFreeCode);
						this.codeLength = MinCodeLength;
						this.codeMask = InitialCodeMask;
						this.maxFreeCode = this.codeMask - (isBufAlloc? 0 : 1);
						this.ReadCode(out code, isBufAlloc);

						if (code != 256)
						{
							break;
						}
					}
					if (code == 257)
					{
						break;
					}
					if (code > 256)
					{
						return false;
					}

					dstBuf[d] = (byte)code;
					
					d++;
					dLen--;
					this.previousCode = code;
				}
				else
				{
					// Any other code defines a new entry: the previous code's string plus the
					// first byte of this code's string.
					int lastCode = code;
					if (this.nextFreeCode < 0 || this.nextFreeCode >= TableSize)
					{
						return false;
					}

					this.decoderTable[this.nextFreeCode].Prefix = this.previousCode;

					if (this.decoderTable[this.nextFreeCode].Prefix < 0 || this.decoderTable[this.nextFreeCode].Prefix >= TableSize)
					{
						return false;
					}

					this.decoderTable[this.nextFreeCode].First = this.decoderTable[this.decoderTable[this.nextFreeCode].Prefix].First;
					this.decoderTable[this.nextFreeCode].Length = (short)(this.decoderTable[this.decoderTable[this.nextFreeCode].Prefix].Length + 1);
					// If the code is the entry being defined right now, its first byte comes from
					// the entry itself. For example, previous code 65 followed by code 258 while
					// 258 is next free makes 258 the bytes 65, 65.
					this.decoderTable[this.nextFreeCode].Suffix = (lastCode < this.nextFreeCode)? this.decoderTable[lastCode].First : this.decoderTable[this.nextFreeCode].First;

					// For example, at 9 bits, reaching 511 (MSB) or 512 (LSB) moves to 10 bits
					// with mask 1023. The width is capped at 12.
					if (++this.nextFreeCode > this.maxFreeCode)
					{

						if (++this.codeLength > MaxCodeLength)
						{
							this.codeLength = MaxCodeLength;
						}

						this.codeMask = GetMask(this.codeLength);

						this.maxFreeCode = this.codeMask - (isBufAlloc? 0 : 1);
					}

					this.previousCode = code;
					// Codes 256 and 257 were handled above, so these are table strings. Each is
					// written from its last byte backwards along Prefix.
					if (code >= 256)
					{
						int d1 = d;
						if (this.decoderTable[lastCode].Length == 0)
						{
							return false;
						}

						if (isBufAlloc)
						{
							// The string is longer than the room left. The code keeps pendingCode,
							// writes its first dLen bytes and records that count in pendingLength,
							// and the next call resumes it at the top.
							if (this.decoderTable[lastCode].Length > dLen)
							{
								this.pendingCode = code;

								while (this.decoderTable[lastCode].Length > dLen)
								{
									lastCode = this.decoderTable[lastCode].Prefix;
								}

								this.pendingLength = dLen;
								int index3 = dLen;

								do
								{
									index3--;
									dstBuf[d + index3] = this.decoderTable[lastCode].Suffix;
									lastCode = this.decoderTable[lastCode].Prefix;
								}
								while (--dLen != 0);
								
								break;
							}
							// d jumps past the whole string, then the bytes are filled backwards
							// until index4 is back at the start, d1.
							d += this.decoderTable[lastCode].Length;
							dLen -= this.decoderTable[lastCode].Length;
							int index4 = d;
							do
							{
								index4--;
								dstBuf[index4] = this.decoderTable[lastCode].Suffix;
								lastCode = this.decoderTable[lastCode].Prefix;

								if (lastCode == -1)
								{
									break;
								}
							}
							while (index4 > d1);
						}
						else
						{
							if (this.decoderTable[lastCode].Length > dLen)
							{
								this.pendingCode = code;
								while (lastCode != -1 && this.decoderTable[lastCode].Length > dLen)
								{
									lastCode = this.decoderTable[lastCode].Prefix;
								}
								if (lastCode == -1)
								{
									break;
								}
								this.pendingLength = dLen;
								int index5 = dLen;
								do
								{
									index5--;
									dstBuf[d + index5] = this.decoderTable[lastCode].Suffix;
									lastCode = this.decoderTable[lastCode].Prefix;
								}
								while (--dLen != 0 && lastCode != -1);
								
								if (lastCode == -1)
								{
									break;
								}
																
								this.OnIncompleteCode();
								break;
							}
							// Writes Length bytes back to front. If the chain ends early, the loop
							// stops.
							int index6 = this.decoderTable[lastCode].Length;
							int i = index6;
							while (--i >= 0)
							{
								int d2 = this.decoderTable[lastCode].Suffix;
								lastCode = this.decoderTable[lastCode].Prefix;
								dstBuf[d + i] = ((byte)d2);
								if (lastCode == -1)
								{
									break;
								}
							}
							if (lastCode != -1)
							{
								this.OnIncompleteCode();
								break;
							}
							d += index6;
							dLen -= index6;
						}
					}
					else
					{
						dstBuf[d] = (byte)code;
						d++;
						dLen--;
					}
				}
			}
			// True when the request was filled or the end code was read. ReadCode also returns the
			// end code when input bits run out.
			if (dLen <= 0)
			{
				return true;
			}
			if (code == 257)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// New slots have Key 0, which would match byte 0 after prefix 0. ClearHashTable must run
		/// before encoding, as InitializeEncoder does.
		/// </summary>
		internal bool ViewResource()
		{
			this.hashTable = new HashEntry[HashSize];
			return true;

		}

		private bool InitializeEncoder()
		{
			if (this.hashTable == null)
			{
				this.ViewResource();
			}

			this.codeLength = MinCodeLength;
			this.encoderMaxCode = InitialCodeMask;
			this.nextEncoderCode = FirstCode;
			this.bitCount = 0;
			this.bitBuffer = 0;
			this.nextCheckpoint = CheckInterval;
			this.lastRatio = 0;
			this.bytesIn = 0;
			this.bitsOut = 0;
			// With the 65536-byte buffer this is 65531. Two WriteCode calls after a check (the
			// prefix code plus a clear code) add at most four bytes, so writes stay inside the
			// buffer.
			this.flushThreshold = this.context.firstValues - 1 - 4;

			this.ClearHashTable();

			// -1 means no string is open. The next ShowToolbox call writes a clear code and starts
			// a string with its first byte.
			this.prefixCode = -1;

			return true;
		}

		/// <summary>
		/// Flushes buffered bytes, emits the open prefix code and the end code, and pads the last
		/// bits to a byte.
		/// </summary>
		private bool FinishEncoder()
		{
			if (this.context.lockHandle > 0)
			{
				this.context.nextPath = this.context.lockHandle;
				this.context.DeleteNetwork();
				this.context.lockHandle = 0;
			}

			if (this.prefixCode != -1)
			{
				this.WriteCode(this.prefixCode);
				this.prefixCode = -1;
			}

			this.WriteCode(EndCode);

			if (this.bitCount > 0)
			{
				// Leftover bits are left-aligned and zero-filled. For example, 3 bits abc become
				// abc00000.
				context.previousFilter[context.lockHandle] = (byte)(this.bitBuffer << (8 - this.bitCount));
				context.lockHandle++;
			}

			// The tail stays in the buffer. nextPath tells a later DeleteNetwork how much of it to
			// write.
			context.nextPath = context.lockHandle;
			return true;
		}

		internal bool ShowToolbox(byte[] b, int o, int len)
		{
			if (this.prefixCode == -1 && len > 0)
			{
				this.WriteCode(ClearCode);
				this.prefixCode = b[o];
				o++;
				len--;
				this.bytesIn++;
			}

			while (len > 0)
			{
				int i = b[o];
				o++;
				len--;
				this.bytesIn++;
				// For example, byte 65 after prefix 66 gives key 65 * 4096 + 66 = 266306.
				int code = (i << 12) + this.prefixCode;

				// For the same pair, (65 << 5) ^ 66 = 2080 ^ 66 = 2146, which is already below
				// HashSize.
				int transFactor = (i << 5) ^ this.prefixCode;
				if (transFactor >= HashSize)
				{
					transFactor -= HashSize;
				}

				if (this.hashTable[transFactor].Key == code)
				{
					this.prefixCode = this.hashTable[transFactor].Code;
				}
				else
				{
					bool found = false;
					if (this.hashTable[transFactor].Key >= 0)
					{
						// Secondary probe. The code steps back by HashSize minus the first slot,
						// wrapping around. For example, from 2146 it moves back 6855, which wraps
						// to 4292.
						int step = HashSize - transFactor;
						if (transFactor == 0)
						{
							step = 1;
						}
						do
						{
							transFactor -= step;
							if (transFactor < 0)
							{
								transFactor += HashSize;
							}
							if (this.hashTable[transFactor].Key == code)
							{
								this.prefixCode = this.hashTable[transFactor].Code;
								found = true;
								break;
							}
						}
						while (this.hashTable[transFactor].Key >= 0);
					}

					if (!found)
					{
						if (this.context.lockHandle > this.flushThreshold)
						{
							this.context.nextPath = this.context.lockHandle;
							this.context.DeleteNetwork();

							this.context.lockHandle = 0;
						}

						// No entry for prefix plus byte: the prefix code goes out, the byte starts
						// the next string, and the pair gets the next code.
						this.WriteCode(this.prefixCode);

						this.prefixCode = i;

						this.hashTable[transFactor].Code = this.nextEncoderCode;

						this.nextEncoderCode++;
						this.hashTable[transFactor].Key = code;

						// At 4094 the dictionary is reset. The clear code is written at the
						// current width before codeLength drops to 9, so the decoder reads it at
						// the width it expects.
						if (this.nextEncoderCode == MaxCode - 1)
						{
							this.ClearHashTable();
							this.lastRatio = 0;
							this.bytesIn = 0;
							this.bitsOut = 0;
							this.nextEncoderCode = 258;
							this.WriteCode(256);
							this.codeLength = MinCodeLength;
							this.encoderMaxCode = InitialCodeMask;
						}
						else if (this.nextEncoderCode > this.encoderMaxCode)
						{
							this.codeLength += 1;
							this.encoderMaxCode = (short)GetMask(this.codeLength);
						}
						else if (this.bytesIn >= this.nextCheckpoint)
						{
							this.nextCheckpoint = this.bytesIn + CheckInterval;

							int num2;
							// bytesIn << 8 fits an int only up to 8388607. Larger counts divide by
							// bitsOut >> 8 instead, and both give about 256 * bytes in / bits out.
							// For example, 20000 bytes in over 100000 bits out gives 51.
							if (this.bytesIn > 8388607)
							{
								num2 = this.bitsOut >> 8;
								if (num2 == 0)
								{
									num2 = int.MaxValue;
								}
								else
								{
									num2 = this.bytesIn / num2;
								}
							}
							else
							{
								num2 = (this.bytesIn << 8) / this.bitsOut;
							}

							// If the ratio has not improved since the last check, the dictionary
							// is reset just as when it is full.
							if (num2 <= this.lastRatio)
							{
								this.ClearHashTable();
								this.lastRatio = 0;
								this.bytesIn = 0;
								this.bitsOut = 0;
								this.nextEncoderCode = 258;
								this.WriteCode(256);
								this.codeLength = MinCodeLength;
								this.encoderMaxCode = InitialCodeMask;
							}
							else
							{
								this.lastRatio = num2;
							}
						}
					}
				}
			}
			return true;

		}

		private void ReleaseTables()
		{
			this.decoderTable = null;
			this.hashTable = null;
		}

		/// <summary>
		/// For example, 9 gives 511 and 12 gives 4095.
		/// </summary>
		private static int GetMask(int bitCount)
		{
			return (1 << bitCount) - 1;
		}

		/// <summary>
		/// Appends codeLength bits under the bits already held and emits whole bytes from the top.
		/// Fewer than 8 bits are held before a call and a code has at most 12, so at most 19 bits
		/// are present, two bytes go out and at most 3 bits remain.
		/// </summary>
		private void WriteCode(int data)
		{
			this.bitBuffer = (this.bitBuffer << this.codeLength | data);

			this.bitCount += this.codeLength;

			this.context.previousFilter[this.context.lockHandle] = (byte)(this.bitBuffer >> (this.bitCount - 8));
			this.context.lockHandle += 1;
			this.bitCount -= 8;
			if (this.bitCount >= 8)
			{
				this.context.previousFilter[this.context.lockHandle] = (byte)(this.bitBuffer >> (this.bitCount - 8));
				this.context.lockHandle += 1;
				this.bitCount -= 8;
			}
			// Running output bit count used by the compression-ratio check.
			this.bitsOut += this.codeLength;
		}

		/// <summary>
		/// Clears eight slots per pass. code falls from 8993 until it goes negative after 1125
		/// passes, which clears indices 9000 down to 1. It then ends at -7, and adding 8 leaves 1
		/// for the tail loop, which clears slot 0.
		/// </summary>
		private void ClearHashTable()
		{
			int i = HashSize - 1; 
			int code = 8993;
			do
			{
				code -= 8;
				this.hashTable[i - 7].Key = -1;
				this.hashTable[i - 6].Key = -1;
				this.hashTable[i - 5].Key = -1;
				this.hashTable[i - 4].Key = -1;
				this.hashTable[i - 3].Key = -1;
				this.hashTable[i - 2].Key = -1;
				this.hashTable[i - 1].Key = -1;
				this.hashTable[i].Key = -1;
				i -= 8;
			}
			while (code >= 0);
			code += 8;
			while (code > 0)
			{
				this.hashTable[i].Key = -1;
				code--;
				i--;
			}
		}

		/// <summary>
		/// Picks the bit order from the flag. With limitInput set, fewer bits left than the code
		/// width returns the end code. For example, 3 bits left with 9-bit codes ends the input.
		/// </summary>
		private void ReadCode(out short code, bool isBufAlloc)
		{
			if (this.limitInput)
			{
				if (this.bitsAvailable < (long)this.codeLength)
				{
					code = EndCode;
					return;
				}
				
				if (isBufAlloc)
				{
					this.ReadCodeLsb(out code);
				}
				else
				{
					this.ReadCodeMsb(out code);
				}
								
				this.bitsAvailable -= codeLength;
			}
			else
			{
				if (isBufAlloc)
				{
					this.ReadCodeLsb(out code);
					return;
				}
				
				this.ReadCodeMsb(out code);
			}
		}

		/// <summary>
		/// Shifts in whole bytes below the held bits and takes the top codeLength of them. For
		/// example, with 9-bit codes from empty, it loads two bytes (16 bits), takes bits 15..7 and
		/// keeps 7.
		/// </summary>
		private void ReadCodeMsb(out short code)
		{
			this.bitBuffer = (this.bitBuffer << 8 | (this.context.previousFilter[this.context.lockHandle] & 0xff));
			this.context.lockHandle++;
			this.bitCount += 8;
			if (this.bitCount < codeLength)
			{
				this.bitBuffer = (this.bitBuffer << 8 | (this.context.previousFilter[this.context.lockHandle] & 0xff));
				this.context.lockHandle++;
				this.bitCount += 8;
			}
			code = (short)(this.bitBuffer >> this.bitCount - this.codeLength & this.codeMask);
			this.bitCount -= this.codeLength;
		}

		/// <summary>
		/// Adds bytes above the held bits and takes the lowest codeLength, then shifts them out.
		/// </summary>
		private void ReadCodeLsb(out short code)
		{
			this.bitBuffer |= ((this.context.previousFilter[this.context.lockHandle] & 0xff) << this.bitCount);
			this.context.lockHandle++;
			this.bitCount += 8;
			if (this.bitCount < this.codeLength)
			{
				this.bitBuffer |= ((this.context.previousFilter[this.context.lockHandle] & 0xff) << this.bitCount);
				this.context.lockHandle++;
				this.bitCount += 8;
			}
			code = (short)(this.bitBuffer & this.codeMask);
			this.bitBuffer >>= this.codeLength;
			this.bitCount -= this.codeLength;
		}

		private void OnIncompleteCode()
		{
		}
	}
}
