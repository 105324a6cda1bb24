using System;

namespace MivaFen.NetCore
{
	internal class Sha512Digest : MessageDigest
	{
		#region constructors

		/// <summary>
		/// byteCount selects the digest size, 384 or 512, and sets both the initial state and the
		/// output length.
		/// </summary>
		internal Sha512Digest(int byteCount)
			: base()
		{
			this.digestBits = byteCount;

			this.dataQueue = new byte[8];

			this.Reset();
		}

		#endregion

		#region fields

		protected int digestBits;
		private int wordOffset;
		/// <summary>
		/// The 80-entry message schedule: the first 16 entries are the current block's words, and
		/// the rest are derived in ProcessBlock.
		/// </summary>
		private ulong[] schedule = new ulong[80];

		private byte[] dataQueue;
		private int dataQueueUsedElems;
		private long totalByteLength;
		private long lengthHigh;

		internal ulong hash_A;
		internal ulong hash_B;
		internal ulong hash_C;
		internal ulong hash_D;
		internal ulong hash_E;
		internal ulong hash_F;
		internal ulong hash_G;
		internal ulong hash_H;

		private static readonly ulong[] sha512Constants = new ulong[]
		{
			0x428a2f98d728ae22ul, 0x7137449123ef65cdul, 0xb5c0fbcfec4d3b2ful, 0xe9b5dba58189dbbcul, 0x3956c25bf348b538ul,
			0x59f111f1b605d019ul, 0x923f82a4af194f9bul, 0xab1c5ed5da6d8118ul, 0xd807aa98a3030242ul, 0x12835b0145706fbeul,
			0x243185be4ee4b28cul, 0x550c7dc3d5ffb4e2ul, 0x72be5d74f27b896ful, 0x80deb1fe3b1696b1ul, 0x9bdc06a725c71235ul,
			0xc19bf174cf692694ul, 0xe49b69c19ef14ad2ul, 0xefbe4786384f25e3ul, 0x0fc19dc68b8cd5b5ul, 0x240ca1cc77ac9c65ul,
			0x2de92c6f592b0275ul, 0x4a7484aa6ea6e483ul, 0x5cb0a9dcbd41fbd4ul, 0x76f988da831153b5ul, 0x983e5152ee66dfabul,
			0xa831c66d2db43210ul, 0xb00327c898fb213ful, 0xbf597fc7beef0ee4ul, 0xc6e00bf33da88fc2ul, 0xd5a79147930aa725ul,
			0x06ca6351e003826ful, 0x142929670a0e6e70ul, 0x27b70a8546d22ffcul, 0x2e1b21385c26c926ul, 0x4d2c6dfc5ac42aedul,
			0x53380d139d95b3dful, 0x650a73548baf63deul, 0x766a0abb3c77b2a8ul, 0x81c2c92e47edaee6ul, 0x92722c851482353bul,
			0xa2bfe8a14cf10364ul, 0xa81a664bbc423001ul, 0xc24b8b70d0f89791ul, 0xc76c51a30654be30ul, 0xd192e819d6ef5218ul,
			0xd69906245565a910ul, 0xf40e35855771202aul, 0x106aa07032bbd1b8ul, 0x19a4c116b8d2d0c8ul, 0x1e376c085141ab53ul,
			0x2748774cdf8eeb99ul, 0x34b0bcb5e19b48a8ul, 0x391c0cb3c5c95a63ul, 0x4ed8aa4ae3418acbul, 0x5b9cca4f7763e373ul,
			0x682e6ff3d6b2b8a3ul, 0x748f82ee5defb2fcul, 0x78a5636f43172f60ul, 0x84c87814a1f0ab72ul, 0x8cc702081a6439ecul,
			0x90befffa23631e28ul, 0xa4506cebde82bde9ul, 0xbef9a3f7b2c67915ul, 0xc67178f2e372532bul, 0xca273eceea26619cul,
			0xd186b8c721c0c207ul, 0xeada7dd6cde0eb1eul, 0xf57d4f7fee6ed178ul, 0x06f067aa72176fbaul, 0x0a637dc5a2c898a6ul,
			0x113f9804bef90daeul, 0x1b710b35131c471bul, 0x28db77f523047d84ul, 0x32caab7b40c72493ul, 0x3c9ebe0a15c9bebcul,
			0x431d67c49c100d4cul, 0x4cc5d4becb3e42b6ul, 0x597f299cfc657e2aul, 0x5fcb6fab3ad6faecul, 0x6c44198c4a475817ul
		};

		#endregion

		#region method overrides

		/// <summary>
		/// Hashes the data in one step and resets, so the instance can be reused. The output is 48
		/// or 64 bytes.
		/// </summary>
		internal override byte[] ComputeHash(byte[] data, int offset, int count)
		{
			byte[] hash = new byte[this.digestBits / 8];

			this.Update(data, offset, count);
			this.DoFinal(hash, 0);

			return hash;
		}

		#endregion

		#region methods

		internal ulong ReadUInt64BigEndian(byte[] data, int count)
		{
			// Reads 8 bytes big-endian. The sign of the upper int does not matter, because the
			// shift by 32 pushes any sign extension out.
			int msbr = (data[count] << 24) | (data[count + 1] << 16) | (data[count + 2] << 8) | (data[count + 3]);
			uint lsbr = ((uint)data[count + 4] << 24);
			lsbr |= ((uint)data[count + 5] << 16);
			lsbr |= ((uint)data[count + 6] << 8);
			lsbr |= data[count + 7];

			return (((ulong)msbr) << 32) | lsbr;
		}

		internal void WriteUInt64BigEndian(ulong v, byte[] h, int offset)
		{
			h[offset] = (byte)(v >> 56);
			h[offset + 1] = (byte)(v >> 48);
			h[offset + 2] = (byte)(v >> 40);
			h[offset + 3] = (byte)(v >> 32);
			h[offset + 4] = (byte)(v >> 24);
			h[offset + 5] = (byte)(v >> 16);
			h[offset + 6] = (byte)(v >> 8);
			h[offset + 7] = (byte)v;
		}

		/// <summary>
		/// First completes a partially filled word byte by byte, then takes whole 8-byte words
		/// directly, and finally buffers any tail.
		/// </summary>
		internal void Update(byte[] source, int offset, int count)
		{
			while (count > 0 && this.dataQueueUsedElems > 0)
			{
				dataQueue[this.dataQueueUsedElems++] = source[offset];

				if (this.dataQueueUsedElems == this.dataQueue.Length)
				{
					this.schedule[this.wordOffset] = this.ReadUInt64BigEndian(this.dataQueue, 0);

					// Sixteen words make one 128-byte block, and a full block is compressed at
					// once.
					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}

					this.dataQueueUsedElems = 0;
				}

				this.totalByteLength++;
				offset++;
				count--;
			}

			while (count >= this.dataQueue.Length)
			{
				this.schedule[this.wordOffset] = this.ReadUInt64BigEndian(source, offset);

				if (++this.wordOffset == 16)
				{
					this.ProcessBlock();
				}

				offset += this.dataQueue.Length;
				count -= this.dataQueue.Length;
				this.totalByteLength += this.dataQueue.Length;
			}

			while (count > 0)
			{
				this.dataQueue[this.dataQueueUsedElems++] = source[offset];

				if (this.dataQueueUsedElems == this.dataQueue.Length)
				{
					this.schedule[this.wordOffset] = this.ReadUInt64BigEndian(this.dataQueue, 0);

					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}

					this.dataQueueUsedElems = 0;
				}

				this.totalByteLength++;
				offset++;
				count--;
			}
		}

		/// <summary>
		/// Applies the final padding: a 0x80 byte, zero bytes up to the word boundary, and then a
		/// 128-bit bit-length in words 14 and 15.
		/// </summary>
		internal void Finish()
		{
			// Keeps the byte count below 2^61 so that the shift by 3 cannot overflow. The overflow
			// moves into lengthHigh.
			if (this.totalByteLength > 2305843009213693951L)
			{
				this.lengthHigh += (this.totalByteLength >> 61);
				this.totalByteLength &= 0x1FFFFFFFFFFFFFFF;
			}

			// The length is stored in bits; 100 bytes gives 800.
			long lsl = this.totalByteLength << 3;
			long msl = this.lengthHigh;

			this.dataQueue[this.dataQueueUsedElems++] = 0x80;

			if (this.dataQueueUsedElems == this.dataQueue.Length)
			{
				this.schedule[this.wordOffset] = this.ReadUInt64BigEndian(this.dataQueue, 0);

				if (++this.wordOffset == 16)
				{
					this.ProcessBlock();
				}

				this.dataQueueUsedElems = 0;
			}

			this.totalByteLength++;

			while (this.dataQueueUsedElems != 0)
			{
				this.dataQueue[this.dataQueueUsedElems++] = 0;

				if (this.dataQueueUsedElems == this.dataQueue.Length)
				{
					this.schedule[this.wordOffset] = this.ReadUInt64BigEndian(this.dataQueue, 0);

					if (++this.wordOffset == 16)
					{
						this.ProcessBlock();
					}

					this.dataQueueUsedElems = 0;
				}

				this.totalByteLength++;
			}

			// If the length words would overlap message words already written, the block is
			// compressed first and the length goes into a fresh block.
			if (this.wordOffset > 14)
			{
				this.ProcessBlock();
			}

			this.schedule[14] = (ulong)msl;
			this.schedule[15] = (ulong)lsl;

			this.ProcessBlock();
		}

		internal void Reset()
		{
			this.wordOffset = 0;

			Array.Clear(this.schedule, 0, this.schedule.Length);

			this.totalByteLength = 0L;
			this.lengthHigh = 0L;

			this.dataQueueUsedElems = 0;

			Array.Clear(this.dataQueue, 0, this.dataQueue.Length);

			// Any size other than 384 or 512 leaves the state unset.
			if (this.digestBits == 384)
			{
				this.hash_A = 0xCBBB9D5DC1059ED8ul;
				this.hash_B = 0x629A292A367CD507ul;
				this.hash_C = 0x9159015A3070DD17ul;
				this.hash_D = 0x152FECD8F70E5939ul;
				this.hash_E = 0x67332667FFC00B31ul;
				this.hash_F = 0x8EB44A8768581511ul;
				this.hash_G = 0xDB0C2E0D64F98FA7ul;
				this.hash_H = 0x47B5481DBEFA4FA4ul;
			}

			if (this.digestBits == 512)
			{
				this.hash_A = 0x6A09E667F3BCC908ul;
				this.hash_B = 0xBB67AE8584CAA73Bul;
				this.hash_C = 0x3C6EF372FE94F82Bul;
				this.hash_D = 0xA54FF53A5F1D36F1ul;
				this.hash_E = 0x510E527FADE682D1ul;
				this.hash_F = 0x9B05688C2B3E6C1Ful;
				this.hash_G = 0x1F83D9ABFB41BD6Bul;
				this.hash_H = 0x5BE0CD19137E2179ul;
			}
		}

		private void ProcessBlock()
		{
			// Same carry as in the final padding, so the counter does not overflow on very long
			// input.
			if (this.totalByteLength > 2305843009213693951L)
			{
				this.lengthHigh += (this.totalByteLength >> 61);
				this.totalByteLength &= 0x1FFFFFFFFFFFFFFF;
			}

			int t;

			for (t = 16; t <= 79; t++)
			{
				this.schedule[t] = ((((this.schedule[t - 2] << 45) | (this.schedule[t - 2] >> 19)) ^
					((this.schedule[t - 2] << 3) | (this.schedule[t - 2] >> 61)) ^ (this.schedule[t - 2] >> 6)) + this.schedule[t - 7] +
					(((this.schedule[t - 15] << 63) | (this.schedule[t - 15] >> 1)) ^ ((this.schedule[t - 15] << 56) |
					(this.schedule[t - 15] >> 8)) ^ (this.schedule[t - 15] >> 7)) + this.schedule[t - 16]);
			}

			ulong arr = this.hash_A;
			ulong brr = this.hash_B;
			ulong crr = this.hash_C;
			ulong drr = this.hash_D;
			ulong err = this.hash_E;
			ulong frr = this.hash_F;
			ulong grr = this.hash_G;
			ulong hrr = this.hash_H;

			int u = 0;

			// Ten passes of eight rounds give the 80 rounds. The working variables rotate roles
			// instead of being shifted.
			for (int i = 0; i < 10; i++)
			{
				hrr += (((err << 50) | (err >> 14)) ^ ((err << 46) | (err >> 18)) ^ ((err << 23) | (err >> 41))) + ((err & frr) ^ (~err & grr)) + sha512Constants[u] + this.schedule[u++];
				drr += hrr;
				hrr += (((arr << 36) | (arr >> 28)) ^ ((arr << 30) | (arr >> 34)) ^ ((arr << 25) | (arr >> 39))) + ((arr & brr) ^ (arr & crr) ^ (brr & crr));

				grr += (((drr << 50) | (drr >> 14)) ^ ((drr << 46) | (drr >> 18)) ^ ((drr << 23) | (drr >> 41))) + ((drr & err) ^ (~drr & frr)) + sha512Constants[u] + this.schedule[u++];
				crr += grr;
				grr += (((hrr << 36) | (hrr >> 28)) ^ ((hrr << 30) | (hrr >> 34)) ^ ((hrr << 25) | (hrr >> 39))) + ((hrr & arr) ^ (hrr & brr) ^ (arr & brr));

				frr += (((crr << 50) | (crr >> 14)) ^ ((crr << 46) | (crr >> 18)) ^ ((crr << 23) | (crr >> 41))) + ((crr & drr) ^ (~crr & err)) + sha512Constants[u] + this.schedule[u++];
				brr += frr;
				frr += (((grr << 36) | (grr >> 28)) ^ ((grr << 30) | (grr >> 34)) ^ ((grr << 25) | (grr >> 39))) + ((grr & hrr) ^ (grr & arr) ^ (hrr & arr));

				err += (((brr << 50) | (brr >> 14)) ^ ((brr << 46) | (brr >> 18)) ^ ((brr << 23) | (brr >> 41))) + ((brr & crr) ^ (~brr & drr)) + sha512Constants[u] + this.schedule[u++];
				arr += err;
				err += (((frr << 36) | (frr >> 28)) ^ ((frr << 30) | (frr >> 34)) ^ ((frr << 25) | (frr >> 39))) + ((frr & grr) ^ (frr & hrr) ^ (grr & hrr));

				drr += (((arr << 50) | (arr >> 14)) ^ ((arr << 46) | (arr >> 18)) ^ ((arr << 23) | (arr >> 41))) + ((arr & brr) ^ (~arr & crr)) + sha512Constants[u] + this.schedule[u++];
				hrr += drr;
				drr += (((err << 36) | (err >> 28)) ^ ((err << 30) | (err >> 34)) ^ ((err << 25) | (err >> 39))) + ((err & frr) ^ (err & grr) ^ (frr & grr));

				crr += (((hrr << 50) | (hrr >> 14)) ^ ((hrr << 46) | (hrr >> 18)) ^ ((hrr << 23) | (hrr >> 41))) + ((hrr & arr) ^ (~hrr & brr)) + sha512Constants[u] + this.schedule[u++];
				grr += crr;
				crr += (((drr << 36) | (drr >> 28)) ^ ((drr << 30) | (drr >> 34)) ^ ((drr << 25) | (drr >> 39))) + ((drr & err) ^ (drr & frr) ^ (err & frr));

				brr += (((grr << 50) | (grr >> 14)) ^ ((grr << 46) | (grr >> 18)) ^ ((grr << 23) | (grr >> 41))) + ((grr & hrr) ^ (~grr & arr)) + sha512Constants[u] + this.schedule[u++];
				frr += brr;
				brr += (((crr << 36) | (crr >> 28)) ^ ((crr << 30) | (crr >> 34)) ^ ((crr << 25) | (crr >> 39))) + ((crr & drr) ^ (crr & err) ^ (drr & err));

				arr += (((frr << 50) | (frr >> 14)) ^ ((frr << 46) | (frr >> 18)) ^ ((frr << 23) | (frr >> 41))) + ((frr & grr) ^ (~frr & hrr)) + sha512Constants[u] + this.schedule[u++];
				err += arr;
				arr += (((brr << 36) | (brr >> 28)) ^ ((brr << 30) | (brr >> 34)) ^ ((brr << 25) | (brr >> 39))) + ((brr & crr) ^ (brr & drr) ^ (crr & drr));
			}

			this.hash_A += arr;
			this.hash_B += brr;
			this.hash_C += crr;
			this.hash_D += drr;
			this.hash_E += err;
			this.hash_F += frr;
			this.hash_G += grr;
			this.hash_H += hrr;

			this.wordOffset = 0;
			// Only the 16 input words need clearing; entries 16 to 79 are rewritten on every
			// block.
			Array.Clear(this.schedule, 0, 16);
		}

		internal void DoFinal(byte[] hash, int offset)
		{
			this.Finish();

			this.WriteUInt64BigEndian(this.hash_A, hash, offset);
			this.WriteUInt64BigEndian(this.hash_B, hash, offset + 8);
			this.WriteUInt64BigEndian(this.hash_C, hash, offset + 16);
			this.WriteUInt64BigEndian(this.hash_D, hash, offset + 24);
			this.WriteUInt64BigEndian(this.hash_E, hash, offset + 32);
			this.WriteUInt64BigEndian(this.hash_F, hash, offset + 40);

			// The 384-bit digest is truncated to the first six state words.
			if (this.digestBits == 512)
			{
				this.WriteUInt64BigEndian(this.hash_G, hash, offset + 48);
				this.WriteUInt64BigEndian(this.hash_H, hash, offset + 56);
			}

			// Resets to the initial state, so the next hash starts fresh.
			this.Reset();
		}

		#endregion
	}
}
