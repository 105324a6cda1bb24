using System;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Provides methods and properties for SHA-256 hashing.
	/// </summary>
	internal class ProjectToken : CommandList
	{
		/// <summary>
		/// The digest is eight 32-bit words of 4 bytes each.
		/// </summary>
		const int DigestLength = 32;

		//
		// Initial hash value
		//
		uint h0;
		uint h1;
		uint h2;
		uint h3;
		uint h4;
		uint h5;
		uint h6;
		uint h7;

		/// <summary>
		/// Entries 0-15 take the input words of a block, and ProcessBlock expands entries 16-63
		/// from them.
		/// </summary>
		uint[] words;
		int wordOffset;

		/// <summary>
		/// Input bytes gather here until four make one big-endian word. byteCount counts every
		/// message byte for the final length field.
		/// </summary>
		byte[] wordBuffer;
		int wordBufferOffset;
		long byteCount;

		/// <summary>
		/// Initializes new instance of ProjectToken class.
		/// </summary>
		internal ProjectToken()
		{
			Reset();
		}

		// 32bit cube roots for first 64 primes.
		static readonly uint[] childLine = new uint[]
		{
			0x428A2F98, 0x71374491, 0xB5C0FBCF, 0xE9B5DBA5, 0x3956C25B,
			0x59F111F1, 0x923F82A4, 0xAB1C5ED5, 0xD807AA98, 0x12835B01,
			0x243185BE, 0x550C7DC3, 0x72BE5D74, 0x80DEB1FE, 0x9BDC06A7,
			0xC19BF174, 0xE49B69C1, 0xEFBE4786, 0x0FC19DC6, 0x240CA1CC,
			0x2DE92C6F, 0x4A7484AA, 0x5CB0A9DC, 0x76F988DA, 0x983E5152,
			0xA831C66D, 0xB00327C8, 0xBF597FC7, 0xC6E00BF3, 0xD5A79147,
			0x06CA6351, 0x14292967, 0x27B70A85, 0x2E1B2138, 0x4D2C6DFC,
			0x53380D13, 0x650A7354, 0x766A0ABB, 0x81C2C92E, 0x92722C85,
			0xA2BFE8A1, 0xA81A664B, 0xC24B8B70, 0xC76C51A3, 0xD192E819,
			0xD6990624, 0xF40E3585, 0x106AA070, 0x19A4C116, 0x1E376C08,
			0x2748774C, 0x34B0BCB5, 0x391C0CB3, 0x4ED8AA4A, 0x5B9CCA4F,
			0x682E6FF3, 0x748F82EE, 0x78A5636F, 0x84C87814, 0x8CC70208,
			0x90BEFFFA, 0xA4506CEB, 0xBEF9A3F7, 0xC67178F2
		};

		/// <summary>
		/// Initilizes algorithm variables.
		/// </summary>
		private void Reset()
		{
			wordBuffer = new byte[4];
			words = new uint[64];

			// These are the standard SHA-256 initial hash values.
			h0 = 0x6A09E667;
			h1 = 0xBB67AE85;
			h2 = 0x3C6EF372;
			h3 = 0xA54FF53A;
			h4 = 0x510E527F;
			h5 = 0x9B05688C;
			h6 = 0x1F83D9AB;
			h7 = 0x5BE0CD19;

			wordOffset = 0;
			wordBufferOffset = 0;
			byteCount = 0;
		}

		/// <summary>
		/// Performs a HASH operation on a block of bytes using explicit range.
		/// </summary>
		/// <param name="data">Block of bytes to hash.</param>
		/// <param name="offset">Zero-based byte offset in data at which to begin.</param>
		/// <param name="count">The number of bytes to hash beginning at offset.</param>
		/// <returns>An array of 32 bytes representing hashed data.</returns>
		internal override byte[] ShowBitmap(byte[] data, int offset, int count)
		{
			var msgDigest = new byte[DigestLength];
			// Reset runs first so each call hashes only its own range. Calls on one instance share
			// these fields and must not overlap.
			Reset();
			Update(data, offset, count);
			var chars = DoFinal(msgDigest, 0);
			return msgDigest;
		}

		/// <summary>
		/// Converter function from byte to unit.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		private uint ReadUInt32(byte[] data, int offset)
		{
			// This reads big-endian. Example: bytes 01 02 03 04 give 0x01020304.
			return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | (data[offset + 3]);
		}

		/// <summary>
		/// Converter function from uint to byte[].
		/// </summary>
		/// <param name="value"></param>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		internal void EditDevice(uint value, byte[] data, int offset)
		{
			data[offset] = (byte)(value >> 24);
			data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8);
			data[offset + 3] = (byte)value;
		}

		/// <summary>
		/// Processes one character.
		/// </summary>
		/// <param name="c">Character.</param>
		private void Update(byte c)
		{
			wordBuffer[wordBufferOffset++] = c;
			if (wordBufferOffset == wordBuffer.Length)
			{
				ProcessWord(wordBuffer, 0);
				wordBufferOffset = 0;
			}
			byteCount++;
		}

		/// <summary>
		/// Processes range.
		/// </summary>
		/// <param name="inputBuffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		private void Update(byte[] inputBuffer, int offset, int count)
		{
			// A partial word is completed byte by byte first, so the direct word reads below start
			// on a word boundary.
			while (wordBufferOffset != 0 && count > 0)
			{
				Update(inputBuffer[offset]);
				offset++;
				count--;
			}

			// ProcessWord does not count bytes, so byteCount is advanced here. Because the test is
			// strict, a final exact word goes through the byte path with the same result.
			while (count > wordBuffer.Length)
			{
				ProcessWord(inputBuffer, offset);
				offset += wordBuffer.Length;
				count -= wordBuffer.Length;
				byteCount += wordBuffer.Length;
			}

			while (count > 0)
			{
				Update(inputBuffer[offset]);
				offset++;
				count--;
			}
		}

		/// <summary>
		/// Adds padding.
		/// </summary>
		private void Finish()
		{
			// The length is captured before padding bytes raise byteCount. Example: 3 bytes give
			// 24 bits.
			var lengthBits = byteCount << 3;
			// 0x80 is the single 1 bit that must follow the message.
			Update((byte)128);

			// Zero bytes fill up to a word boundary. A full word can complete a block and process
			// it.
			while (wordBufferOffset != 0)
			{
				Update((byte)0);
			}

			ProcessLength(lengthBits);

			ProcessBlock();
		}

		/// <summary>
		/// Processes one 32-bit word.
		/// </summary>
		/// <param name="inputBuffer"></param>
		/// <param name="offset"></param>
		private void ProcessWord(byte[] inputBuffer, int offset)
		{
			words[wordOffset++] = ReadUInt32(inputBuffer, offset);

			if (wordOffset == 16)
			{
				ProcessBlock();
			}
		}

		/// <summary>
		/// Adds 64-bit value as big, endian.
		/// </summary>
		/// <param name="value">Value.</param>
		private void ProcessLength(long value)
		{
			// With more than 14 words used, the 64-bit length does not fit. The block is processed
			// and the length goes into a fresh block, which is already zero because ProcessBlock
			// clears words 0-15. Example: a 56-byte message reaches wordOffset 15 and needs an
			// extra block.
			if (wordOffset > 14)
			{
				ProcessBlock();
			}

			// The high 32 bits go first, then the low 32 bits.
			words[14] = (uint)(value >> 32);
			words[15] = (uint)value;
		}

		/// <summary>
		/// Copies the hash bytes to the byte array.
		/// </summary>
		/// <param name="output"></param>
		/// <param name="outOff"></param>
		/// <returns></returns>
		private int DoFinal(byte[] output, int outOff)
		{
			Finish();
			// Each hash word is written big-endian in order h0 to h7, giving 32 bytes.
			EditDevice(h0, output, outOff);
			EditDevice(h1, output, outOff + 4);
			EditDevice(h2, output, outOff + 8);
			EditDevice(h3, output, outOff + 12);
			EditDevice(h4, output, outOff + 16);
			EditDevice(h5, output, outOff + 20);
			EditDevice(h6, output, outOff + 24);
			EditDevice(h7, output, outOff + 28);
			return DigestLength;
		}

		/// <summary>
		/// Processes the 16 word block from message directly into the word array.
		/// </summary>
		private void ProcessBlock()
		{
			//
			// expand 16 word block into 64 word blocks.
			//
			for (int counter = 16; counter <= 63; counter++)
			{
				words[counter] = Sigma1(words[counter - 2]) + words[counter - 7]
					+ Sigma0(words[counter - 15]) + words[counter - 16];
			}

			//
			// set up working variables.
			//
			uint aA = h0;
			uint aB = h1;
			uint aC = h2;
			uint aD = h3;
			uint aE = h4;
			uint aF = h5;
			uint aG = h6;
			uint aH = h7;
			int i = 0;

			// There are 8 passes of 8 rounds, 64 rounds in all. The variables rotate roles instead
			// of moving values between them.
			for (int j = 0; j < 8; j++)
			{
				aH += Sum1Ch(aE, aF, aG) + childLine[i] + words[i];
				aD += aH;
				aH += Sum0Maj(aA, aB, aC);
				i++;

				aG += Sum1Ch(aD, aE, aF) + childLine[i] + words[i];
				aC += aG;
				aG += Sum0Maj(aH, aA, aB);
				i++;

				aF += Sum1Ch(aC, aD, aE) + childLine[i] + words[i];
				aB += aF;
				aF += Sum0Maj(aG, aH, aA);
				i++;

				aE += Sum1Ch(aB, aC, aD) + childLine[i] + words[i];
				aA += aE;
				aE += Sum0Maj(aF, aG, aH);
				i++;

				aD += Sum1Ch(aA, aB, aC) + childLine[i] + words[i];
				aH += aD;
				aD += Sum0Maj(aE, aF, aG);
				i++;

				aC += Sum1Ch(aH, aA, aB) + childLine[i] + words[i];
				aG += aC;
				aC += Sum0Maj(aD, aE, aF);
				i++;

				aB += Sum1Ch(aG, aH, aA) + childLine[i] + words[i];
				aF += aB;
				aB += Sum0Maj(aC, aD, aE);
				i++;

				aA += Sum1Ch(aF, aG, aH) + childLine[i] + words[i];
				aE += aA;
				aA += Sum0Maj(aB, aC, aD);
				i++;
			}

			//
			// add the working vars back into context.
			//
			h0 += aA;
			h1 += aB;
			h2 += aC;
			h3 += aD;
			h4 += aE;
			h5 += aF;
			h6 += aG;
			h7 += aH;
			//
			// reset the wordOffset back to 0
			//
			wordOffset = 0;

			// reset the offset and clean out the word array.
			Array.Clear(words, 0, 16);
		}

		/// <summary>
		/// This is Sigma1(e) with rotations 6, 11 and 25, plus Ch(e, f, g).
		/// </summary>
		private static uint Sum1Ch(uint x, uint y, uint z)
		{
			return (((x >> 6) | (x << 26)) ^ ((x >> 11) | (x << 21)) ^
				((x >> 25) | (x << 7))) + ((x & y) ^ ((~x) & z));
		}

		/// <summary>
		/// This is Sigma0(a) with rotations 2, 13 and 22, plus Maj(a, b, c).
		/// </summary>
		private static uint Sum0Maj(uint x, uint y, uint z)
		{
			return (((x >> 2) | (x << 30)) ^ ((x >> 13) | (x << 19)) ^
				((x >> 22) | (x << 10))) + ((x & y) ^ (x & z) ^ (y & z));
		}

		/// <summary>
		/// It rotates by 7 and 18 and shifts by 3; the shift is not a rotation.
		/// </summary>
		private static uint Sigma0(uint x)
		{
			return ((x >> 7) | (x << 25)) ^ ((x >> 18) | (x << 14)) ^ (x >> 3);
		}

		private static uint Sigma1(uint x)
		{
			return ((x >> 17) | (x << 15)) ^ ((x >> 19) | (x << 13)) ^ (x >> 10);
		}
	}
}
