using System;

namespace MivaFen.NetCore
{
	/// <summary>
	/// SHA-256 over a single buffer; every call to ComputeHash resets the state first, so one
	/// instance can be reused.
	/// </summary>
	internal class Sha256Digest : MessageDigest
	{
		const int DigestLength = 32;
		readonly static uint[] RoundConstants = new uint[]
		{
		   1116352408, 1899447441, 3049323471, 3921009573, 961987163, 1508970993, 2453635748, 2870763221,
		   3624381080, 310598401, 607225278, 1426881987, 1925078388, 2162078206, 2614888103, 3248222580,
		   3835390401, 4022224774, 264347078, 604807628, 770255983, 1249150122, 1555081692, 1996064986,
		   2554220882, 2821834349, 2952996808, 3210313671, 3336571891, 3584528711, 113926993, 338241895,
		   666307205, 773529912, 1294757372, 1396182291, 1695183700, 1986661051, 2177026350, 2456956037,
		   2730485921, 2820302411, 3259730800, 3345764771, 3516065817, 3600352804, 4094571909, 275423344,
		   430227734, 506948616, 659060556, 883997877, 958139571, 1322822218, 1537002063, 1747873779,
		   1955562222, 2024104815, 2227730452, 2361852424, 2428436474, 2756734187, 3204031479, 3329325298
		};

		uint state0;
		uint state1;
		uint state2;
		uint state3;
		uint state4;
		uint state5;
		uint state6;
		uint state7;
		uint[] schedule;
		int scheduleIndex;
		byte[] wordBuffer;
		int wordBufferOffset;
		long byteCount;


		internal Sha256Digest()
		{
			Reset();
		}


		/// <summary>
		/// The state starts at the standard SHA-256 initial hash values; the round constants above
		/// are that algorithm's 64 K values.
		/// </summary>
		void Reset()
		{
			wordBuffer = new byte[4];
			schedule = new uint[64];

			state0 = 0x6A09E667;
			state1 = 0xBB67AE85;
			state2 = 0x3C6EF372;
			state3 = 0xA54FF53A;
			state4 = 0x510E527F;
			state5 = 0x9B05688C;
			state6 = 0x1F83D9AB;
			state7 = 0x5BE0CD19;
			scheduleIndex = 0;
			wordBufferOffset = 0;
			byteCount = 0L;
		}


		internal override byte[] ComputeHash(byte[] data, int offset, int length)
		{
			byte[] hash = new byte[DigestLength];
			Reset();
			Update(data, offset, length);
			DoFinal(hash, 0);
			return hash;
		}


		uint ReadUInt32BigEndian(byte[] data, int offset)
		{
			return (uint)data[offset] << 24 | (uint)data[offset + 1] << 16 | (uint)data[offset + 2] << 8 | data[offset + 3];
		}


		internal void WriteUInt32BigEndian(uint value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}


		void Update(byte value)
		{
			wordBuffer[wordBufferOffset++] = value;
			if (wordBufferOffset == wordBuffer.Length)
			{
				ProcessWord(wordBuffer, 0);
				wordBufferOffset = 0;
			}
			byteCount += 1L;
		}


		/// <summary>
		/// Fills any partially filled word byte by byte, then feeds whole words directly. The
		/// strict "&gt;" leaves at least one trailing byte for the byte path.
		/// </summary>
		void Update(byte[] data, int offset, int length)
		{
			while (wordBufferOffset != 0 && length > 0)
			{
				Update(data[offset]);
				offset++;
				length--;
			}
			while (length > wordBuffer.Length)
			{
				ProcessWord(data, offset);
				offset += wordBuffer.Length;
				length -= wordBuffer.Length;
				byteCount += wordBuffer.Length;
			}
			while (length > 0)
			{
				Update(data[offset]);
				offset++;
				length--;
			}
		}


		/// <summary>
		/// Padding is the 0x80 byte, then zeros up to a word boundary, then the 64-bit bit length
		/// in words 14 and 15. The length must be captured before the padding changes byteCount.
		/// </summary>
		void Finish()
		{
			long bitLength = byteCount << 3;
			Update((byte)128);
			while (wordBufferOffset != 0)
			{
				Update((byte)0);
			}
			ProcessLength(bitLength);
			ProcessBlock();
		}


		void ProcessWord(byte[] data, int offset)
		{
			schedule[scheduleIndex] = ReadUInt32BigEndian(data, offset);
			Sha256Digest vectorContext = this;
			int next = vectorContext.scheduleIndex + 1;
			vectorContext.scheduleIndex = next;
			if (next == 16)
			{
				ProcessBlock();
			}
		}


		void ProcessLength(long bitLength)
		{
			// Once more than 14 words are filled, the length does not fit, so the current block is
			// processed first with zeros in the rest.
			if (scheduleIndex > 14)
			{
				ProcessBlock();
			}
			schedule[14] = (uint)((ulong)bitLength >> 32);
			schedule[15] = (uint)bitLength;
		}


		int DoFinal(byte[] output, int offset)
		{
			Finish();
			WriteUInt32BigEndian(state0, output, offset);
			WriteUInt32BigEndian(state1, output, offset + 4);
			WriteUInt32BigEndian(state2, output, offset + 8);
			WriteUInt32BigEndian(state3, output, offset + 12);
			WriteUInt32BigEndian(state4, output, offset + 16);
			WriteUInt32BigEndian(state5, output, offset + 20);
			WriteUInt32BigEndian(state6, output, offset + 24);
			WriteUInt32BigEndian(state7, output, offset + 28);
			return DigestLength;
		}


		void ProcessBlock()
		{
			for (int i = 16; i <= 63; i++)
			{
				// Message schedule expansion; words 0 to 15 hold the block and words 16 to 63 are
				// derived from them.
				schedule[i] = Sigma1(schedule[i - 2]) + schedule[i - 7] + Sigma0(schedule[i - 15]) + schedule[i - 16];
			}
			uint a = state0;
			uint b = state1;
			uint c = state2;
			uint d = state3;
			uint e = state4;
			uint f = state5;
			uint g = state6;
			uint h = state7;
			int index = 0;
			// Eight unrolled passes of eight rounds cover all 64 rounds; the rotation of variable
			// roles replaces the usual shifting of a through h.
			for (int i = 0; i < 8; i++)
			{
				h += Sum1Choose(e, f, g) + RoundConstants[index] + schedule[index];
				d += h;
				h += Sum0Majority(a, b, c);
				index++;
				g += Sum1Choose(d, e, f) + RoundConstants[index] + schedule[index];
				c += g;
				g += Sum0Majority(h, a, b);
				index++;
				f += Sum1Choose(c, d, e) + RoundConstants[index] + schedule[index];
				b += f;
				f += Sum0Majority(g, h, a);
				index++;
				e += Sum1Choose(b, c, d) + RoundConstants[index] + schedule[index];
				a += e;
				e += Sum0Majority(f, g, h);
				index++;
				d += Sum1Choose(a, b, c) + RoundConstants[index] + schedule[index];
				h += d;
				d += Sum0Majority(e, f, g);
				index++;
				c += Sum1Choose(h, a, b) + RoundConstants[index] + schedule[index];
				g += c;
				c += Sum0Majority(d, e, f);
				index++;
				b += Sum1Choose(g, h, a) + RoundConstants[index] + schedule[index];
				f += b;
				b += Sum0Majority(c, d, e);
				index++;
				a += Sum1Choose(f, g, h) + RoundConstants[index] + schedule[index];
				e += a;
				a += Sum0Majority(b, c, d);
				index++;
			}
			state0 += a;
			state1 += b;
			state2 += c;
			state3 += d;
			state4 += e;
			state5 += f;
			state6 += g;
			state7 += h;
			scheduleIndex = 0;
			// Only the first 16 words need clearing, because words 16 to 63 are recomputed for
			// every block.
			Array.Clear(schedule, 0, 16);
		}


		static uint Sum1Choose(uint x, uint y, uint z)
		{
			return ((x >> 6 | x << 26) ^ (x >> 11 | x << 21) ^ (x >> 25 | x << 7)) + (x & y ^ ~x & z);
		}


		static uint Sum0Majority(uint x, uint y, uint z)
		{
			return ((x >> 2 | x << 30) ^ (x >> 13 | x << 19) ^ (x >> 22 | x << 10)) + (x & y ^ x & z ^ y & z);
		}


		static uint Sigma0(uint x)
		{
			return (x >> 7 | x << 25) ^ (x >> 18 | x << 14) ^ x >> 3;
		}


		static uint Sigma1(uint x)
		{
			return (x >> 17 | x << 15) ^ (x >> 19 | x << 13) ^ x >> 10;
		}
	}
}
